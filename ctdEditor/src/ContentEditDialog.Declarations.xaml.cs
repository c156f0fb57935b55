/*
 * Declares the nested enums, static title text, a shared GridView slot, two static routed commands
 * and four delegate signatures held by this partial dialog class.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Interaction logic for ContentEditDialog.xaml
    /// </summary>
    public partial class ContentEditDialog : Window, MediaFileAddInfo, IListViewControl, IContentEditUI
    {
        // Constants
        public enum InvaidPlayNameType
        {
            /// <summary>
            /// Zero is the default value, so an unassigned field of this type reads as NoneName.
            /// </summary>
            NoneName = 0,
            EmptyNameTab = 5,
            ExistedNameNonTab = 15,
        }

        /// <summary>
        /// With no explicit values, members number 0, 1, 2 in order, so VideoList is the default.
        /// </summary>
        enum ListType
        {
            VideoList,
            PictureList,
            UnKnown
        }
        
        public enum RenameResult
        {
            /// <summary>
            /// Zero makes None the default; the other values are spaced apart, so casts from
            /// integers must use these exact numbers.
            /// </summary>
            None = 0,
            Empty = 10,
            NoChange = 20,
            Existed = 30,
            Succeed = 99,
        }

        // UI의 타이틀바에 표시되어야 하는 텍스트.
        private static string m_applicationTitle = "";
        // MessageBox의 타이틀바에 표시되어야 하는 텍스트
        private static string m_messageBoxTitle = string.Empty;

        // Field
        private static GridView m_GridViewStyle = null;
        // Commands
        public static RoutedCommand RenamePlayListItem = new RoutedCommand();
        /// <summary>
        /// Being static, one command object is shared by every dialog instance, and command
        /// bindings match on this object.
        /// </summary>
        public static RoutedCommand ClickPlayContent = new RoutedCommand();

        delegate bool delegateAddFileToLogic(ArrayList filelist, string playListName, bool isFromImporter, AddFileFromType fromtype);
        delegate void delegateChangeUI(TemujinChildrenUIType uitype, Object ob);
        delegate void delegateRefreshListBoxItem(PLListBox currentListBox);
        delegate void delegateFileDropOnDragArea(ArrayList filePathList);
    }
}
