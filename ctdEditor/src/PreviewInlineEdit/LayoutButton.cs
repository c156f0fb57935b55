/*
 * Defines a button that stands for one command of the editing preview. Its style comes from the
 * command's operation type and its enabled state from the command's control information. The
 * constructors read the CommandInformation once to pick a style resource and set IsEnabled, and
 * the editable constructor can walk a disc play command's child commands to do so. The button also
 * keeps the property bindings and operations attached to it: each is attached as it is added, and
 * all are detached on clear, so callers pair each Add method with the matching Clear method.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Bravenia.UI.Base;
using Bravenia.Model;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    #region LayoutButton Class

    /// <summary>
    /// 编辑界面中实现点击按钮的基类
    /// </summary>
    class LayoutButton : Button, IDynamicControl
    {
        #region Field

        /// <summary>
        /// True when the command has a parent; exposed as IsSubControl.
        /// </summary>
        private bool m_isSunControl;

        private CommandInformation m_commandInformation;

        /// <summary>
        /// Bindings and operations attached through the Add methods, kept so the Clear methods can
        /// detach them.
        /// </summary>
        private Collection<IControlMBingdingProperty> m_PropertysCollection = new Collection<IControlMBingdingProperty>();

        private Collection<IControlOperation> m_OperationsCollection = new Collection<IControlOperation>();

        /// <summary>
        /// Set only by the two-argument constructor; it chooses the editable styles.
        /// </summary>
        private bool _isEditable;

        #endregion

        #region Constructor

        public LayoutButton(CommandInformation cmdinfo)
        {
            this.VerticalAlignment = VerticalAlignment.Top;
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.SnapsToDevicePixels = true;

            m_commandInformation = cmdinfo;

            if (cmdinfo.Parent != null)
            {
                m_isSunControl = true;
            }

            // Without operation information the play style is used. A command type other than the
            // three below keeps the default button style.
            if (cmdinfo.OperationInfo != null)
            {
                if (cmdinfo.OperationInfo.CommandType == OperationType.DiscPlayCommand)
                {
                    // FindResource throws if the named style is not found in the resource lookup
                    // chain.
                    this.Style = (Style)this.FindResource("PlayButton_Style");
                }
                else if (cmdinfo.OperationInfo.CommandType == OperationType.ThumbnailEditCommand)
                {
                    this.Style = (Style)this.FindResource("ThumbnailEditButton_Style");
                }
                else if (cmdinfo.OperationInfo.CommandType == OperationType.TransitCOmmand)
                {
                    this.Style = (Style)this.FindResource("TransitButton_Style");
                }
            }
            else
            {
                this.Style = (Style)this.FindResource("PlayButton_Style");
            }

            // Applied after styling for every command, whatever its type.
            this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;

        }

        public LayoutButton(CommandInformation cmdinfo, bool isEditable)
        {
            _isEditable = isEditable;

            this.VerticalAlignment = VerticalAlignment.Top;
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.SnapsToDevicePixels = true;

            m_commandInformation = cmdinfo;

            if (cmdinfo.Parent != null)
            {
                m_isSunControl = true;
            }

            // Each branch below returns right after styling, and IsEnabled is copied only in the
            // branches that set a style here. A TitleEditCommand, for example, keeps the default
            // style and enabled state.
            if (cmdinfo.OperationInfo != null)
            {
                if (cmdinfo.OperationInfo.CommandType == OperationType.DiscPlayCommand)
                {
                    // An editable disc play command takes its style from CreateLayoutButton, and
                    // its children may change that style.
                    if (_isEditable)
                    {
                        CreateLayoutButton(cmdinfo);
                    }
                    else
                    {
                        this.Style = (Style)this.FindResource("PlayButton_Style");
                        this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;
                    }

                    return;
                }
                else if (cmdinfo.OperationInfo.CommandType == OperationType.ThumbnailEditCommand)
                {
                    this.Style = (Style)this.FindResource("ThumbnailEditButton_Style");
                    this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;
                    return;
                }
                else if (cmdinfo.OperationInfo.CommandType == OperationType.TransitCOmmand)
                {
                    // In editable mode a transit command looks like an editable play button.
                    if (_isEditable)
                    {
                        this.Style = (Style)this.FindResource("PlayButton_StyleII");
                        this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;

                    }
                    else
                    {
                        this.Style = (Style)this.FindResource("TransitButton_Style");
                        this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;
                    }
                    return;

                }
            }
            else
            {

                // Commands without operation information follow the same editable or read-only
                // choice of play style.
                if (isEditable)
                {
                    this.Style = (Style)this.FindResource("PlayButton_StyleII");
                    this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;
                }
                else
                {
                    this.Style = (Style)this.FindResource("PlayButton_Style");
                    this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;
                }
            }
        }

        /// <summary>
        /// Applies the style and enabled state for one command, all on this same button. For a disc
        /// play command it also recurses into the children, so the last child visited sets the
        /// final state. For a play command with children [enabled thumbnail edit, title edit], the
        /// style goes PlayButton_StyleII, then ThumbnailEditButton_Style, then PlayButton_StyleII.
        /// </summary>
        private void CreateLayoutButton(CommandInformation cmdInfo)
        {
            if (cmdInfo == null || cmdInfo.OperationInfo == null)
                return;

            // OperationInfo is checked above. Children with no OperationInfo are skipped.
            if (cmdInfo.OperationInfo.CommandType == OperationType.ThumbnailEditCommand)
            {
                // An enabled thumbnail child copies the root command's state. A disabled one
                // copies its own false and shows the add-mode style, which disables the button
                // unless a later child resets the state from the root.
                if (cmdInfo.ContorlInfo.IsEnable)
                {
                    this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;
                    this.Style = (Style)this.FindResource("ThumbnailEditButton_Style");
                }
                else
                {
                    this.IsEnabled = cmdInfo.ContorlInfo.IsEnable;
                    this.Style = (Style)this.FindResource("ThumbnailEditButton_Style_AddMode");
                }
              
            }
            else if (cmdInfo.OperationInfo.CommandType == OperationType.TitleEditCommand)
            {
                // Title edit and disc play both copy the root command's enabled state, not their
                // own.
                this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;
                this.Style = (Style)this.FindResource("PlayButton_StyleII");
            }
            else if (cmdInfo.OperationInfo.CommandType == OperationType.DiscPlayCommand)
            {
                this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;
                this.Style = (Style)this.FindResource("PlayButton_StyleII");

                if (cmdInfo.ChildCollection != null)
                {
                    foreach (CommandInformation info in cmdInfo.ChildCollection)
                    {
                        CreateLayoutButton(info);
                    }
                }
            }
        }

        #endregion

        #region method AddControlProperty

        /// <summary>
        /// 添加属性绑定
        /// </summary>
        /// <param name="controlProperty"></param>
        public void AddControlProperty(IControlMBingdingProperty controlProperty)
        {
            // 绑定属性
            controlProperty.AttachMBinding();

            // 添加到地址记录器
            m_PropertysCollection.Add(controlProperty);
        }
        #endregion

        #region method ClearControlPropertys

        /// <summary>
        /// 清空属性绑定
        /// </summary>
        public void ClearControlPropertys()
        {
            // 解释属性绑定

            foreach (IControlMBingdingProperty controlProperty in m_PropertysCollection)
            {
                // 注销
                controlProperty.DetachMBinding();
            }
            // Each binding was detached above in the order it was added. Clearing afterwards means
            // a second Clear call finds nothing to detach.
            m_PropertysCollection.Clear();
        }

        #endregion

        #region method AddControlOperation

        /// <summary>
        /// 添加动作绑定
        /// </summary>
        /// <param name="controlOperation"></param>
        public void AddControlOperation(IControlOperation controlOperation)
        {
            // 绑定属性
            controlOperation.AttachEvent();

            // 添加到地址记录器
            m_OperationsCollection.Add(controlOperation);
        }

        #endregion

        #region method ClearControlOperations

        /// <summary>
        /// 清空动作绑定
        /// </summary>
        public void ClearControlOperations()
        {
            // 解释属性绑定

            foreach (IControlOperation controlOperation in m_OperationsCollection)
            {
                // 注销
                controlOperation.DetachEvent();
            }
            // As with properties, operations are detached first and then forgotten, so repeated
            // clears do nothing.
            m_OperationsCollection.Clear();
        }

        #endregion

        #region Properties

        /// <summary>
        /// 获取控件对应的信息对象，其中包括控件注册、操作、界面特性等信息。
        /// </summary>
        public CommandInformation CommandInformation
        {
            get
            {
                // 获取值
                return m_commandInformation;
            }
        }

        /// <summary>
        /// 获取一个值，该值指示控件是否为一个子控件。
        /// </summary>
        public bool IsSubControl
        {
            get
            {
                // 获取值
                return m_isSunControl;
            }
        }
        #endregion
    }

    #endregion
}
