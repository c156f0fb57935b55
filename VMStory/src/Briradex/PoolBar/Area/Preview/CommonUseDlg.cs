/*
 * Builds its whole layout in code when loaded: one check box per entry of s_Settings, three radio
 * buttons for the bulk setting, then OK and Cancel. A box is enabled only when the dialog type is
 * not NONE and its setting is not in existEditFlag. It starts checked when it is enabled and its
 * setting is in editFlag. OK joins the checked settings into one flag value and reads the radio
 * choice. Cancel leaves CurrentUserSetting at NONE and ApplyFontType at TitleComment.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using PbControls;
using PbCore;
using Poolbar.DataSource.ProjectData;

namespace Briradex.PoolBar.Area.Preview
{
    /// <summary>
    /// The dialog of the font setting area's "use for all" link: it lists the font settings
    /// that were edited (less those that cannot be applied) to choose which to apply, and, for
    /// the bulk setting, to which texts. CurrentUserSetting stays NONE when it is cancelled.
    /// </summary>
    public class CommonUseDlg : Window
    {
        /// <summary>
        /// Settings offered, in display order; each is tested with &amp; against the constructor's
        /// masks and joined with |.
        /// </summary>
        private static readonly CommonUseEnum[] s_Settings =
        {
            CommonUseEnum.FONTFAMILY, CommonUseEnum.FONTWEIGHT, CommonUseEnum.FONTSTYLE, CommonUseEnum.FONTSIZE,
            CommonUseEnum.ISOVERFONTSIZE, CommonUseEnum.FONTCOLOR, CommonUseEnum.BORDERCOLOR, CommonUseEnum.SHADOWCOLOR,
        };

        private readonly CommonUseEnum m_EditFlag;
        private readonly CommonUseDlgType m_DlgType;
        /// <summary>
        /// Settings that cannot be applied; their boxes are shown disabled and unchecked.
        /// </summary>
        private readonly CommonUseEnum m_ExistEditFlag;
        /// <summary>
        /// One box per setting, read back by OnOK.
        /// </summary>
        private readonly Dictionary<CommonUseEnum, CheckBox> m_Boxes = new Dictionary<CommonUseEnum, CheckBox>();
        private CommonUseEnum m_CurrentUserSetting = CommonUseEnum.NONE;
        private FontApplyType m_ApplyFontType = FontApplyType.TitleComment;
        private SourceType m_SetSourceType;
        /// <summary>
        /// These stay null unless the dialog is a bulk setting; OnOK checks for null.
        /// </summary>
        private RadioButton m_TitleOnly;
        private RadioButton m_CommentOnly;

        public CommonUseDlg(CommonUseEnum editFlag, CommonUseDlgType dlgType, CommonUseEnum existEditFlag)
        {
            m_EditFlag = editFlag;
            m_DlgType = dlgType;
            m_ExistEditFlag = existEditFlag;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Loaded += OnLoaded;
        }

        /// <summary>The kind of text the font area edits now (title or comment).</summary>
        public SourceType SetSourceType
        {
            get { return m_SetSourceType; }
            set { m_SetSourceType = value; }
        }

        /// <summary>The settings chosen to apply; NONE when cancelled or nothing was chosen.</summary>
        public CommonUseEnum CurrentUserSetting
        {
            get { return m_CurrentUserSetting; }
        }

        public FontApplyType ApplyFontType
        {
            get { return m_ApplyFontType; }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            StackPanel panel = new StackPanel();
            panel.Margin = new Thickness(10);
            foreach (CommonUseEnum setting in s_Settings)
            {
                CheckBox box = new CheckBox();
                box.Content = setting.ToString();
                // Example: with editFlag FONTFAMILY|FONTSIZE and existEditFlag FONTSIZE, the
                // family box is enabled and checked, the size box disabled and unchecked, and the
                // others enabled and unchecked.
                box.IsEnabled = m_DlgType != CommonUseDlgType.NONE && (m_ExistEditFlag & setting) == 0;
                box.IsChecked = box.IsEnabled && (m_EditFlag & setting) != 0;
                m_Boxes[setting] = box;
                panel.Children.Add(box);
            }

            if (m_DlgType == CommonUseDlgType.BulkSetting)
            {
                m_TitleOnly = new RadioButton { Content = "Titles" };
                m_CommentOnly = new RadioButton { Content = "Comments" };
                // The "both" button is not kept; when neither other button is checked,
                // ApplyFontType keeps TitleComment.
                RadioButton both = new RadioButton { Content = "Titles and comments", IsChecked = true };
                panel.Children.Add(m_TitleOnly);
                panel.Children.Add(m_CommentOnly);
                panel.Children.Add(both);
            }

            StackPanel buttons = new StackPanel();
            buttons.Orientation = Orientation.Horizontal;
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            // Enter presses OK. The Cancel button, with IsCancel, closes a dialog shown with
            // ShowDialog and returns false without a handler.
            Button ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += OnOK;
            Button cancel = new Button { Content = "Cancel", IsCancel = true };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            panel.Children.Add(buttons);
            Content = panel;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Example: checking family and color gives FONTFAMILY|FONTCOLOR, while checking
            // nothing gives NONE, the same as a cancel.
            CommonUseEnum chosen = CommonUseEnum.NONE;
            foreach (KeyValuePair<CommonUseEnum, CheckBox> pair in m_Boxes)
            {
                if (pair.Value.IsChecked == true)
                {
                    chosen |= pair.Key;
                }
            }
            m_CurrentUserSetting = chosen;
            if (m_TitleOnly != null && m_TitleOnly.IsChecked == true)
            {
                m_ApplyFontType = FontApplyType.TitleOnly;
            }
            else if (m_CommentOnly != null && m_CommentOnly.IsChecked == true)
            {
                m_ApplyFontType = FontApplyType.CommentOnly;
            }
            // Closes a dialog shown with ShowDialog, which then returns true.
            DialogResult = true;
        }
    }
}
