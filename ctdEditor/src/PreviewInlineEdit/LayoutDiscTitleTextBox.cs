/*
 * A text box for inline disc-title editing, whose letter limit is passed to the base TitleTextBox.
 * It keeps the command information it was built from and a command processer created around
 * itself. Its style and enabled state come from cmdinfo.ContorlInfo.IsEnable at construction, and
 * its tooltip comes from a fixed ID. Binding properties and operations are attached as they are
 * added and kept in two collections, so the Clear methods can detach each one before emptying the
 * list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    class LayoutDiscTitleTextBox : TitleTextBox, IDynamicControl
    {
        private const string D_EDIT_TIP_9_1 = "D_EDIT_TIP_9_1";

        CommandInformation m_commandInformation;
        bool m_isSunControl;
        CommandProcesser m_commandProcesser;
        Collection<IControlMBingdingProperty> m_PropertysCollection = new Collection<IControlMBingdingProperty>();
        Collection<IControlOperation> m_OperationsCollection = new Collection<IControlOperation>();

        public LayoutDiscTitleTextBox(CommandInformation cmdinfo, int maxLetterNum)
            : base(maxLetterNum)
        {
            this.VerticalAlignment = VerticalAlignment.Top;
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.VerticalContentAlignment = VerticalAlignment.Center;
            this.HorizontalContentAlignment = HorizontalAlignment.Left;
            this.SnapsToDevicePixels = true;

            m_commandInformation = cmdinfo;
            // Any non-null Parent marks this box as a sub control; IsSubControl reports that flag,
            // which is never changed after construction.
            if (cmdinfo.Parent != null)
            {
                m_isSunControl = true;
            }

            // The processer receives this box, and the same instance is returned through
            // CommandProcesser for the box's lifetime.
            m_commandProcesser = new DiscTitleEditCommandProcesser(cmdinfo, this);



            // Enabled boxes get DiscTitleEditTextBox_Style and disabled ones get the AddMode
            // style; FindResource throws if the key cannot be found.
            if (cmdinfo.ContorlInfo.IsEnable)
            {
                this.Style = (Style)this.FindResource("DiscTitleEditTextBox_Style");
            }
            else
            {
                this.Style = (Style)this.FindResource("DiscTitleEditTextBox_Style_AddMode");
            }

            this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;

            this.ToolTip = TooltipGenerator.GetTooltipByID(D_EDIT_TIP_9_1);
        }
        #region IDynamicControl src
        /// <summary>
        /// AttachMBinding runs before the property is stored, so a property that throws there is
        /// never kept and ClearControlPropertys will not detach it.
        /// </summary>
        public void AddControlProperty(IControlMBingdingProperty controlProperty)
        {
            controlProperty.AttachMBinding();
            m_PropertysCollection.Add(controlProperty);
        }


        /// <summary>
        /// Each stored property is detached once before the list is emptied; calling this again on
        /// an empty list does nothing.
        /// </summary>
        public void ClearControlPropertys()
        {
            foreach (var item in m_PropertysCollection)
            {
                item.DetachMBinding();
            }
            m_PropertysCollection.Clear();
        }

        /// <summary>
        /// Operations follow the same pattern: the event is attached before storing, and
        /// ClearControlOperations detaches each one before clearing.
        /// </summary>
        public void AddControlOperation(IControlOperation controlOperation)
        {
            controlOperation.AttachEvent();
            m_OperationsCollection.Add(controlOperation);
        }

        public void ClearControlOperations()
        {
            foreach (var item in m_OperationsCollection)
            {
                item.DetachEvent();
            }
            m_OperationsCollection.Clear();
        }
        #endregion

        public CommandInformation CommandInformation
        {
            get { return m_commandInformation; }
        }

        public bool IsSubControl
        {
            get { return m_isSunControl; }
        }


        public CommandProcesser CommandProcesser
        {
            get { return m_commandProcesser; }
        }
    }
}
