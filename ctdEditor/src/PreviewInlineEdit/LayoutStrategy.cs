/*
 * Builds the WPF controls that overlay a menu preview, for inline editing or for clicking through,
 * from a tree of Parts. GetLayoutStrategy keeps one shared instance and stores its arguments in
 * static fields. ProcessLayout then walks the Parts tree in PrepareCommandInfoCollection,
 * flattening it into a collection of CommandInformation entries, and BuildeUILayout turns each
 * entry into a control through CreateDynamicControl, which recurses through CreateSubControls for
 * child entries. The static Editable flag decides which command types get a control, so it must be
 * set before ProcessLayout runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using Bravenia.Utility;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// 实现菜单编辑状态的处理
    /// </summary>
    internal class LayoutStrategy : ILayoutStrategy
    {
        #region privated fields

        /// <summary>
        /// 保存的菜单元素
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        private static System.Windows.FrameworkElement m_bImage = null;


        /// <summary>
        /// Passed together with m_bImage to every height, width and margin helper built in
        /// CreateDynamicControl.
        /// </summary>
        private static System.Windows.FrameworkElement m_bGrid = null;

        /// <summary>
        /// 菜单描述对象
        /// </summary>
        private static Parts m_parts = null;
        
        /// <summary>
        /// 保存一个类的实例，用于实现一个单态
        /// </summary>
        private static ILayoutStrategy m_layoutStrategy = null;

        /// <summary>
        /// Read only while controls are built, so a change takes effect at the next ProcessLayout.
        /// </summary>
        private static bool _isEditable = true;
        #endregion

        #region properties

        /// <summary>
        /// Static, so it applies to the single shared instance and to every caller at once.
        /// </summary>
        public static bool Editable
        {
            set { LayoutStrategy._isEditable = value; }
            get { return _isEditable; }
        }


        #endregion

        #region public methods
        /// <summary>
        /// 得到一个layout的实例
        /// </summary>
        /// <param name="bImage"></param>
        /// <param name="bGrid"></param>
        /// <param name="parts"></param>
        /// <param name="pType"></param>
        /// <param name="folderID"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static ILayoutStrategy GetLayoutStrategy(FrameworkElement bImage, FrameworkElement bGrid, Parts parts, PreviewType pType, UInt32 folderID, System.Windows.Controls.Page page)
        {
            // The first call runs the private constructor; later calls keep the same instance and
            // overwrite the static fields, so the latest arguments drive the next ProcessLayout.
            if (m_layoutStrategy == null)
            {
                m_layoutStrategy = new LayoutStrategy(bImage, bGrid, parts, pType, folderID, page);
            }
            else
            {
                m_bImage = bImage;
                m_bGrid = bGrid;
                m_parts = parts;
                m_previewType = pType;
                m_folderID = folderID;
                m_operatePage = page;
            }
            // The same instance is returned on every call.
            return m_layoutStrategy;
        }
        #endregion

        #region internal fields
        /// <summary> 
        /// collect all the command menu inf from Part object 
        /// </summary>
        private Collection<CommandInformation> m_commandinfoCollection = new Collection<CommandInformation>();
        /// <summary>
        /// Static so GetLayoutStrategy can replace them without reaching into the instance; they
        /// are handed to each operation information object built in PrepareCommandInfoCollection.
        /// </summary>
        private static PreviewType m_previewType;
        private static UInt32 m_folderID;
        /// <summary>
        /// Recomputed on each ProcessLayout and passed down unchanged to every ControlInformation
        /// in the tree.
        /// </summary>
        private Size m_rootSize;
        private static Page m_operatePage;
        #endregion

        #region constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parts"></param>
        /// <param name="bImage"></param>
        /// <param name="bGrid"></param>
        /// <param name="pType"></param>
        /// <param name="folderID"></param>
        /// <param name="page"></param>
        private LayoutStrategy(FrameworkElement bImage, FrameworkElement bGrid, Parts parts, PreviewType pType, UInt32 folderID, Page page)
        {
            m_bImage = bImage;
            m_bGrid = bGrid;
            m_parts = parts;
            m_previewType = pType;
            m_folderID = folderID;
            m_operatePage = page;
        }
        #endregion 

        #region implementation of ILayoutStrategy
        /// <summary>
        /// 分析菜单编辑状态的情报，生成用于做相应操作的Control集合
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public Collection<IDynamicControl> ProcessLayout()
        {
            try
            {
                // The instance is reused across calls, so entries from the previous layout must be
                // dropped before the tree is walked again.
                m_commandinfoCollection.Clear();
                m_rootSize = GetRootSize(m_parts);
                PrepareCommandInfoCollection(m_parts, m_rootSize, null, true);
                // Callers get null, not an empty collection, when the tree holds no entries.
                if (m_commandinfoCollection.Count != 0)
                {
                    return BuildeUILayout();
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                // Any exception while walking the tree or building controls also yields null.
                return null;
            }
        }

        /// <summary>
        /// 获得Root Node的菜单直角坐标系
        /// </summary>
        /// <param name="parts"></param>
        /// <returns></returns>
        private Size GetRootSize(Parts parts)
        {
            // A node counts as the root when none of its five commands is set; its rect extents
            // then give the size, so left 0, right 720, top 0, bottom 480 yield 720 by 480. A node
            // with any command yields 0 by 0.
            Size tmp = new Size(0, 0);
            //判断是不是root节点
            if (parts.commandData.discTitleEditCommand == null 
                && parts.commandData.playCommand == null 
                && parts.commandData.thumbnailEditCommand == null 
                && parts.commandData.titleEditCommand == null 
                && parts.commandData.transitCommand == null)
            {
                tmp.Width = parts.rect.right - parts.rect.left;
                tmp.Height = parts.rect.bottom - parts.rect.top;
            }
            return tmp;
        }

        /// <summary>
        /// Parts结构体转换为便于绘图的结构体
        /// </summary>
        /// <param name="parts"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void PrepareCommandInfoCollection(Parts parts, Size rootSize, CommandInformation parent, bool isRoot)
        {
            ControlInformation contorlInf = null;

            OperationInformation commandInf = null;
            CommandInformation cmdInf = null;
            bool enable = false;
            // Only the first command found counts, checked in the order play, disc title,
            // thumbnail, title, transit; a node carrying several commands is treated as the first
            // one.
            if(parts.commandData != null)
            {
                if (parts.commandData.playCommand != null)
                {
                    // Play entries carry the command's type, caption, contents and slide-show
                    // values, thumbnail and title entries its matching id, title entries also its
                    // current value, and transit entries the linked menu folder id; all get the
                    // folder id, preview type and page from the static fields.
                    commandInf = new PlayOptInformation(OperationType.PlayCommand, parts.commandData.playCommand.type, parts.commandData.playCommand.caption, parts.commandData.playCommand.playContents,  parts.commandData.playCommand.slideShow, m_folderID, m_previewType, m_operatePage);
                    enable = parts.commandData.playCommand.enable;
                }
                else if (parts.commandData.discTitleEditCommand != null)
                {
                    commandInf = new DiscTitleEditOptInformation(OperationType.DiscTitleEditCommand, m_folderID, m_previewType, m_operatePage);
                    enable = parts.commandData.discTitleEditCommand.enable;
                }
                else if (parts.commandData.thumbnailEditCommand != null)
                {
                    commandInf = new ThumbnailEditOptInformation(parts.commandData.thumbnailEditCommand.matchingId, OperationType.ThumbnailEditCommand, m_folderID, m_previewType,m_operatePage);
                    enable = parts.commandData.thumbnailEditCommand.enable;
                }
                else if (parts.commandData.titleEditCommand != null)
                {
                    commandInf = new TitleEditOptInformation(parts.commandData.titleEditCommand.matchingId, OperationType.TitleEditCommand, m_folderID, m_previewType, m_operatePage, parts.commandData.titleEditCommand.currentValue);
                    enable = parts.commandData.titleEditCommand.enable;
                }
                else if (parts.commandData.transitCommand != null)
                {
                    commandInf = new TransitOptInformation(parts.commandData.transitCommand.linkedMenuFolderID, OperationType.TransitCOmmand, m_folderID, m_previewType, m_operatePage);
                    enable = parts.commandData.transitCommand.enable;
                }

                if (commandInf != null)
                {
                    if (parent != null)
                    {
                        // The two branches differ only in whether the parent's ControlInformation
                        // is passed; the enable flag comes from the chosen command.
                        contorlInf = new ControlInformation(parts.rect.left, parts.rect.top, parts.rect.right, parts.rect.bottom, enable, rootSize, parent.ContorlInfo);
                    }
                    else
                    {
                        contorlInf = new ControlInformation(parts.rect.left, parts.rect.top, parts.rect.right, parts.rect.bottom, enable, rootSize, null);
                    }
                    //构造命令菜单
                    cmdInf = new CommandInformation(contorlInf, commandInf, parent);
                    // Command entries always go into the top-level collection, even when they have
                    // a parent; the parent is only passed to the CommandInformation constructor.
                    m_commandinfoCollection.Add(cmdInf);
                }
            }

            if (parts.partsList != null)
            {
                // A non-root node without a command but with exactly one child becomes a wrapper
                // entry with no operation; the wrapper is added to its parent's children or,
                // without a parent, to the top-level collection. Nodes with no command and zero or
                // several children produce no entry.
                if (!isRoot && cmdInf == null && parts.partsList.Count == 1)
                {
                    if (parent != null)
                    {
                        // Wrapper entries are always enabled, whatever their child's state.
                        contorlInf = new ControlInformation(parts.rect.left, parts.rect.top, parts.rect.right, parts.rect.bottom, true, rootSize, parent.ContorlInfo);
                    }
                    else
                    {
                        contorlInf = new ControlInformation(parts.rect.left, parts.rect.top, parts.rect.right, parts.rect.bottom, true, rootSize, null);
                    }
                    //构造命令菜单
                    cmdInf = new CommandInformation(contorlInf, null, parent);
                    if (parent != null)
                    {
                        parent.AddChildren(cmdInf);
                    }
                    else
                    {
                        m_commandinfoCollection.Add(cmdInf);
                    }
                }
                // Children receive this node's entry, command or wrapper, as their parent; when
                // the node produced none they get null rather than an older ancestor, and the walk
                // continues through every level with isRoot false.
                foreach (Parts p in parts.partsList)
                {
                    PrepareCommandInfoCollection(p, rootSize, cmdInf, false);
                }
            }
        }

        /// <summary>
        /// 由于设计上只会有真正有命令情报的菜单对象才是可编辑的，也就是说菜单
        /// 的层级关系上只会有叶子节点是可编辑状态，所以这个做处理的方法，同时
        /// 也真对此情况进行了优化
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        private Collection<IDynamicControl> BuildeUILayout()
        {
            try
            {
                Collection<IDynamicControl> contorlCollection = new Collection<IDynamicControl>();
                IDynamicControl dynControl;
                // Each top-level entry yields at most one control; entries whose type has no
                // control in the current mode come back null and are skipped.
                foreach (CommandInformation commandInf in m_commandinfoCollection)
                {
                    dynControl = CreateDynamicControl(commandInf);
                    
                    if (dynControl != null)
                    {
                        contorlCollection.Add(dynControl);
                    }
                }
                return contorlCollection;
            }
            catch
            {
                // Any failure while creating controls discards the whole collection.
                return null;
            }
        }

        /// <summary>
        /// 按照命令类型创建对应的DynamicControl控件
        /// </summary>
        /// <param name="cmdInfo"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private IDynamicControl CreateDynamicControl(CommandInformation cmdInfo)
        {
            IDynamicControl dynamicControl = null;
            // Entries with an operation are dispatched by command type; wrapper entries, which
            // have none, get a plain button in the else branch.
            if (cmdInfo.OperationInfo != null)
            {
                switch (cmdInfo.OperationInfo.CommandType)
                {
                    // Editable mode shows text boxes for disc and menu titles and buttons for
                    // thumbnails; read-only mode shows buttons for transit. Play and wrapper
                    // entries get a button in both modes.
                    case OperationType.DiscTitleEditCommand:
                        if (_isEditable)
                        {
                            // The helper objects below are not kept in fields; the size-changed
                            // helpers, for one, register themselves with the view through
                            // AddControlOperation in their constructors, which keeps them
                            // reachable through the view.
                            LayoutDiscTitleTextBox dtView = new LayoutDiscTitleTextBox(cmdInfo, 40);

                            DiscTitleTextBoxHeightProperty dttbProp1 = new DiscTitleTextBoxHeightProperty(m_bImage, m_bGrid, dtView);

                            DiscTitleTextBoxWidthProperty dttbProp2 = new DiscTitleTextBoxWidthProperty(m_bImage, m_bGrid, dtView);

                            DiscTitleTextBoxMarginProperty dttbProp3 = new DiscTitleTextBoxMarginProperty(m_bImage, m_bGrid, dtView);

                            DiscTitleTextBoxPreMLBtnDownOpt dttbOpt1 = new DiscTitleTextBoxPreMLBtnDownOpt(dtView);

                            DiscTitleTextBoxSizeChangedOpt dttbOpt2 = new DiscTitleTextBoxSizeChangedOpt(dtView);

                            DiscTitleTextBoxLostfocusOpt dttbOpt3 = new DiscTitleTextBoxLostfocusOpt(dtView);

                            DiscTitleTextBoxGotFocusOpt dttbOpt4 = new DiscTitleTextBoxGotFocusOpt(dtView);

                            DiscTitleTextBoxTextChangedOpt dttbOpt5 = new DiscTitleTextBoxTextChangedOpt(dtView);

                            DiscTitleTextBoxKeyDownOpt dttbOpt6 = new DiscTitleTextBoxKeyDownOpt(dtView);

                            dynamicControl = dtView;
                        }
                        break;
                    case OperationType.TitleEditCommand:
                        if (_isEditable)
                        {
                            LayoutTitleTextBox tView = new LayoutTitleTextBox(cmdInfo, 40);

                            TitleTextBoxHeightProperty ttbProp1 = new TitleTextBoxHeightProperty(m_bImage, m_bGrid, tView);

                            TitleTextBoxWidthProperty ttbProp2 = new TitleTextBoxWidthProperty(m_bImage, m_bGrid, tView);

                            TitleTextBoxMarginProperty ttbProp3 = new TitleTextBoxMarginProperty(m_bImage, m_bGrid, tView);


                            TitleTextBoxPreMLBtnDownOpt ttbOpt1 = new TitleTextBoxPreMLBtnDownOpt(tView);

                            TitleTextBoxSizeChangedOpt ttbOpt2 = new TitleTextBoxSizeChangedOpt(tView);

                            TitleTextBoxLostfocusOpt ttbOpt3 = new TitleTextBoxLostfocusOpt(tView);

                            TitleTextBoxGotFocusOpt ttbOpt4 = new TitleTextBoxGotFocusOpt(tView);

                            TitleTextBoxTextChangedOpt ttbOpt5 = new TitleTextBoxTextChangedOpt(tView);

                            TitleTextBoxKeyDownOpt ttbOpt6 = new TitleTextBoxKeyDownOpt(tView);

                            dynamicControl = tView;
                        }
                        break;
                    case OperationType.ThumbnailEditCommand:

                        if (_isEditable)
                        {
                            LayoutButton btnView4 = new LayoutButton(cmdInfo);
                            ButtonHeightProperty btnhp41 = new ButtonHeightProperty(m_bImage, m_bGrid, btnView4);
                            ButtonWidthProperty btnhp42 = new ButtonWidthProperty(m_bImage, m_bGrid, btnView4);
                            ButtonMarginProperty btnhp43 = new ButtonMarginProperty(m_bImage, m_bGrid, btnView4);
                            ButtonClickOperation btnClickOp4 = new ButtonClickOperation(btnView4);
                            // A thumbnail under a play entry gets a second click operation built
                            // with the editable flag, which is always true inside this branch.
                            if (cmdInfo.Parent != null)
                            {
                                CommandInformation parentCmdInfo = cmdInfo.Parent;
                                if (parentCmdInfo.OperationInfo is PlayOptInformation)
                                {
                                    ButtonClickOperation btnClickThumOp = new ButtonClickOperation(btnView4, _isEditable);
                                }
                            }
                            dynamicControl = btnView4;
                            
                        }
                        break;
                    // Transit entries produce a button only in read-only mode; in editable mode
                    // they get no control.
                    case OperationType.TransitCOmmand:
                        if (!_isEditable)
                        {

                            LayoutButton btnView5 = new LayoutButton(cmdInfo);
                            ButtonHeightProperty btnhp51 = new ButtonHeightProperty(m_bImage, m_bGrid, btnView5);
                            ButtonWidthProperty btnhp52 = new ButtonWidthProperty(m_bImage, m_bGrid, btnView5);
                            ButtonMarginProperty btnhp63 = new ButtonMarginProperty(m_bImage, m_bGrid, btnView5);
                            ButtonClickOperation btnClickOp5 = new ButtonClickOperation(btnView5);
                            dynamicControl = btnView5;
                        }
                        break;
                    case OperationType.PlayCommand:
                        if (!_isEditable)
                        {
                            LayoutButton btnView6 = new LayoutButton(cmdInfo);
                            ButtonHeightProperty btnhp61 = new ButtonHeightProperty(m_bImage, m_bGrid, btnView6);
                            ButtonWidthProperty btnhp62 = new ButtonWidthProperty(m_bImage, m_bGrid, btnView6);
                            ButtonMarginProperty btnhp63 = new ButtonMarginProperty(m_bImage, m_bGrid, btnView6);
                            ButtonClickOperation btnClickOp6 = new ButtonClickOperation(btnView6);
                            dynamicControl = btnView6;
                        }
                        else
                        {
                            // In editable mode the play button is built with the editable flag and
                            // gets one extra click operation when any child is a thumbnail edit
                            // entry; the break keeps it to one.
                            LayoutButton btnView7 = new LayoutButton(cmdInfo, _isEditable);
                            ButtonHeightProperty btnhp61 = new ButtonHeightProperty(m_bImage, m_bGrid, btnView7);
                            ButtonWidthProperty btnhp62 = new ButtonWidthProperty(m_bImage, m_bGrid, btnView7);
                            ButtonMarginProperty btnhp63 = new ButtonMarginProperty(m_bImage, m_bGrid, btnView7);

                            if (cmdInfo.ChildCollection != null)
                            {
                                foreach (CommandInformation sCmdInfo in cmdInfo.ChildCollection)
                                {
                                    // A child wrapper with no command has no OperationInfo and is
                                    // skipped here.
                                    if (sCmdInfo.OperationInfo != null && sCmdInfo.OperationInfo.CommandType == OperationType.ThumbnailEditCommand)
                                    {
                                        ButtonClickOperation btnClickThumOp = new ButtonClickOperation(btnView7, _isEditable);
                                        break;
                                    }
                                }

                            }
                            dynamicControl = btnView7;
                        }

                        break;
                    // Any other command type yields no control.
                    default:
                        break;
                }
            }
            else
            {
                // Wrapper buttons follow the same pattern as play, except that the read-only
                // button gets no click operation at all.
                if (!_isEditable)
                {
                    LayoutButton btnView8 = new LayoutButton(cmdInfo);
                    ButtonHeightProperty btnhp81 = new ButtonHeightProperty(m_bImage, m_bGrid, btnView8);
                    ButtonWidthProperty btnhp82 = new ButtonWidthProperty(m_bImage, m_bGrid, btnView8);
                    ButtonMarginProperty btnhp83 = new ButtonMarginProperty(m_bImage, m_bGrid, btnView8);
                    dynamicControl = btnView8;

                }
                else
                {
                    LayoutButton btnView9 = new LayoutButton(cmdInfo, _isEditable);
                    ButtonHeightProperty btnhp91 = new ButtonHeightProperty(m_bImage, m_bGrid, btnView9);
                    ButtonWidthProperty btnhp92 = new ButtonWidthProperty(m_bImage, m_bGrid, btnView9);
                    ButtonMarginProperty btnhp93 = new ButtonMarginProperty(m_bImage, m_bGrid, btnView9);

                    // As for play, one extra click operation is added if any child is a thumbnail
                    // edit entry.
                    if (cmdInfo.ChildCollection != null)
                    {
                        foreach (CommandInformation sCmdInfo in cmdInfo.ChildCollection)
                        {
                            if (sCmdInfo.OperationInfo != null && sCmdInfo.OperationInfo.CommandType == OperationType.ThumbnailEditCommand)
                            {
                                ButtonClickOperation btnClickThumOp = new ButtonClickOperation(btnView9, _isEditable);
                                break;
                            }
                        }

                    }
                    dynamicControl = btnView9;
                }
            }

            // Entries with a child collection get their sub controls built here, which recurses
            // through CreateDynamicControl for each level.
            if (dynamicControl != null && dynamicControl.CommandInformation.ChildCollection != null)
            {
                CreateSubControls(dynamicControl);
            }
            return dynamicControl;
        }

        /// <summary>
        /// Sets each non-thumbnail child's control as the Content of the parent; Content holds one
        /// object, so every assignment replaces the last and only the final such child stays, as
        /// null when its type has no control in the current mode. Thumbnail children are left to
        /// the parent's extra click operation, and controls that are not ContentControls get no sub
        /// controls.
        /// </summary>
        private void CreateSubControls(IDynamicControl dynamicControl)
        {
            if (dynamicControl == null)
            {
                return;
            }

            ContentControl cContol = dynamicControl as ContentControl;


            if (cContol != null)
            {
                IDynamicControl subControl;
                foreach (CommandInformation subCmd in dynamicControl.CommandInformation.ChildCollection)
                {
                    if (subCmd.OperationInfo == null || subCmd.OperationInfo.CommandType != OperationType.ThumbnailEditCommand)
                    {
                        subControl = CreateDynamicControl(subCmd);
                        cContol.Content = subControl;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps every non-thumbnail child by adding their controls to a Grid set as Content,
        /// creating the Grid through CreateContentControl when none is in place.
        /// </summary>
        private void CreateMutiSubControls(IDynamicControl dynamicControl)
        {
            if (dynamicControl == null)
            {
                return;
            }

            ContentControl cContol = dynamicControl as ContentControl;


            if (cContol != null)
            {
                // An existing Grid content is reused, so repeated calls add to it instead of
                // replacing earlier children.
                Grid contentGrid = cContol.Content as Grid;
                if (contentGrid == null)
                {
                    contentGrid = CreateContentControl(dynamicControl);
                    cContol.Content = contentGrid;
                }

                IDynamicControl subControl;
                foreach (CommandInformation subCmd in dynamicControl.CommandInformation.ChildCollection)
                {
                    if (subCmd.OperationInfo.CommandType != OperationType.ThumbnailEditCommand)
                    {
                        subControl = CreateDynamicControl(subCmd);
                        contentGrid.Children.Add(subControl as UIElement);
                    }
                }
            }
        }

        /// <summary>
        /// The Grid is pinned to the top left with zero margin and sized by bindings to the parent
        /// control's ActualHeight and ActualWidth through GridSizeConverter, so it follows the
        /// parent as it resizes; a Transparent background, unlike a null one, lets the Grid receive
        /// mouse hit tests over its whole area.
        /// </summary>
        private Grid CreateContentControl(IDynamicControl parentControl)
        {
            Grid gCotrol = new Grid();
            // Keeps the Grid's edges on whole device pixels.
            gCotrol.SnapsToDevicePixels = true;
            gCotrol.Margin = new Thickness(0, 0, 0, 0);
            gCotrol.VerticalAlignment = VerticalAlignment.Top;
            gCotrol.HorizontalAlignment = HorizontalAlignment.Left;
            gCotrol.Background = Brushes.Transparent;

            Binding bindHeight = new Binding();
            bindHeight.Path = new PropertyPath(Control.ActualHeightProperty.Name);
            bindHeight.Source = (Control)parentControl;
            bindHeight.Converter = new GridSizeConverter();
            gCotrol.SetBinding(Control.HeightProperty, bindHeight);

            Binding bindWidth = new Binding();
            bindWidth.Path = new PropertyPath(Control.ActualWidthProperty.Name);
            bindWidth.Source = (Control)parentControl;
            bindWidth.Converter = new GridSizeConverter();
            gCotrol.SetBinding(Control.WidthProperty, bindWidth);
            return gCotrol;
        }
        #endregion
    }
}
