/*
 * A window that lets the user pick between a comment option and a date-time option, plus an
 * application-scope checkbox. Callers read the outcome through InputterPMBType, AppScope and
 * IsClickOK after the window closes. OK records the checked radio button as a PMBType and sets the
 * OK flag before closing. Cancel closes without touching either value. Arrow keys on either radio
 * button move the check to the other one. Once loading is done, the Checked handlers keep only the
 * checked button as a tab stop. On load, the checkbox is forced off and disabled if the facade
 * reports that getting comments is not finished.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using PbResource;

namespace Briradex.PoolBar.Dialog.Preview.TXTDialog
{
    /// <summary>
    /// D_TXTBDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class D_TXTBDlg : Window
    {
        /// <summary>
        /// This keeps its default enum value until OK is pressed with a radio button checked.
        /// Callers should check IsClickOK before relying on it.
        /// </summary>
        PMBType m_PMBType;
        bool m_IsClickOK = false;
        /// <summary>
        /// Stays true until OnLoaded runs, so Checked events raised while the markup initialises
        /// the radio buttons leave the tab stops alone.
        /// </summary>
        bool m_IsLoadedState = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public D_TXTBDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 選択されたPMBの種類
        /// </summary>
        public PMBType InputterPMBType
        {
            get
            {
                return m_PMBType;
            }
        }

        /// <summary>
        /// 適用範囲のチェック状態
        /// </summary>
        public bool AppScope
        {
            get
            {
                // Reads the nullable IsChecked through .Value, so the checkbox must stay
                // two-state. After OnLoaded has disabled it, this always returns false.
                return cbAppScope.IsChecked.Value;
            }

        }

        /// <summary>
        /// OKボタンが押されたか
        /// </summary>
        public bool IsClickOK
        {
            get
            {
                return m_IsClickOK;
            }
        }


        /// <summary>
        /// ロード時の処理
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            m_IsLoadedState = false;

            // When comment loading is unfinished, the scope checkbox is unchecked, disabled and
            // its description drawn in the system grey-text brush.
            if (!PbCore.PbFacadeManager.CreateFacade().IsGetCommentsFinished())
            {
                cbAppScope.IsChecked = false;
                cbAppScope.IsEnabled = false;
                txtAppScopeDes.Foreground = SystemColors.GrayTextBrush;
            }
        }

        /// <summary>
        /// コメントラジオボタン
        /// </summary>
        private void OnRbMenu1(object sender, RoutedEventArgs e)
        {
            // Making only the checked button a tab stop means Tab enters the pair on the current
            // choice rather than stopping on both buttons.
            if (!m_IsLoadedState)
            {
                commentRadio.IsTabStop = true;
                datetimeRadio.IsTabStop = false;
            }
        }

        /// <summary>
        /// 日時ラジオボタン
        /// </summary>
        private void OnRbMenu2(object sender, RoutedEventArgs e)
        {
            if (!m_IsLoadedState)
            {
                datetimeRadio.IsTabStop = true;
                commentRadio.IsTabStop = false;
            }
        }

        /// <summary>
        /// ラジオボタンにてカーソルキー入力
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void OnRadioButtonKeyDown(object sender, KeyEventArgs e)
        {
            RadioButton btn = sender as RadioButton;
            if (btn != null)
            {
              // 上下左右(HotKey)
                if (e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Right || e.Key == Key.Down)
                {
                    // The pair has exactly two buttons, so every arrow direction means "the other
                    // one". Marking the event handled stops the default arrow-key focus
                    // navigation.
                    if (btn == datetimeRadio)
                    {
                        commentRadio.IsChecked = true;
                        commentRadio.Focus();
                    }
                    else if (btn == commentRadio)
                    {
                        datetimeRadio.IsChecked = true;
                        datetimeRadio.Focus();
                    }
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// OKボタンが押されたときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void OnOK(object sender, RoutedEventArgs e)
        {
            // If neither button is checked, m_PMBType keeps its previous value, yet IsClickOK
            // still becomes true.
            if (commentRadio.IsChecked == true)
            {
                m_PMBType = PMBType.Comment;
            }
            else if (datetimeRadio.IsChecked.Value == true)
            {
                m_PMBType = PMBType.Datetime;
            }
            // The flag is set before Close, so it already reads true when the caller resumes after
            // the window closes.
            m_IsClickOK = true;

            this.Close();
        }

        /// <summary>
        /// キャンセルボタンが押されたときの処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            // Closing here, or through the title bar, leaves m_IsClickOK false, which is how
            // callers tell a cancel apart from OK.
            this.Close();
        }

    }
}
