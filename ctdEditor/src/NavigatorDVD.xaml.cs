/*
 * Start-page control that turns button clicks into a selection result. The new-DVD and
 * open-project handlers write the chosen MTrayQuitMode into SelectInfo and then raise TypeSelected
 * with null event arguments, so listeners must read SelectInfo from the control rather than from
 * the arguments. In disc-type-select mode the open-project button can be disabled, but only when
 * the caller sets IsDiscTypeSelectMode and then calls SetOpenPrjBtnStates.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Bravenia.Logic;
using Bravenia.UI.ctdeDefinition;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// NavigatorDVD.xaml の相互作用ロジック
    /// </summary>
    public partial class NavigatorDVD : UserControl, INavigator
    {
        #region コンストラクタ

        public NavigatorDVD()
        {
            InitializeComponent();
            m_newStringLoader = new StringLoader();
            // Created here so NotifySelection can set Mode without a null check.
            SelectInfo = new MTrayQuitInfo();
        }
        #endregion

        /// <summary>
        /// [新規DVD]ボタンをクリックした場合に呼ばれる
        /// </summary>
        private void OnDVDNew(object sender, RoutedEventArgs e)
        {
			NotifySelection(MTrayQuitMode.DiscNew);
        }

        /// <summary>
        /// [プロジェクトを開く]ボタンをクリックした場合に呼ばれる
        /// </summary>
        private void OnProjectOpen(object sender, RoutedEventArgs e)
        {
            NotifySelection(MTrayQuitMode.ProjectOpen);
        }

        /// <summary>
        /// [ヘルプ]ボタンをクリックした場合に呼ばれる
        /// </summary>
        private void OnHelpLink(object sender, RoutedEventArgs e)
        {
            try
            {
                m_newStringLoader.ShowHelpDocument(IDH_ADD_DATA);
            }
            catch { }
        }

        /// <summary>
        /// メディアトレー終了時の遷移先持たせ
        /// </summary>
        /// <param name="mode"></param>
        private void NotifySelection(MTrayQuitMode mode)
        {
            try
            {
                // Mode is set before the event is raised, so handlers see the new choice. Any
                // exception, including one thrown by a handler, is swallowed.
                SelectInfo.Mode = mode;

                if (TypeSelected != null)
                {
                    TypeSelected(this, null);
                }
            }
            catch { }
        }

        /// <summary>
        /// 戻り情報
        /// </summary>
        public MTrayQuitInfo SelectInfo
        {
            get;
            set;
        }

        public event OnTypeSelected TypeSelected;
        private const string IDH_ADD_DATA = "031";
        private StringLoader m_newStringLoader;
        public bool IsDiscTypeSelectMode
        {
            get;
            set;
        }

        public void SetOpenPrjBtnStates()
        {
            // Nothing changes if the named button field is not assigned.
            if (CommandLinkButton2 != null)
            {
                CommandLinkButton2.IsValid = !IsDiscTypeSelectMode;
                CommandLinkButton2.IsEnabled = !IsDiscTypeSelectMode;
            }
        }
    }
}
