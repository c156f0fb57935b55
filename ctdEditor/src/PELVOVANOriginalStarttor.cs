using Bravenia.Utility;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// PELVOVAN Original統合ユーティリティのini設定使用クラス
    /// </summary>
    public class PELVOVANOriginalStarttor
    {

        /// <summary>
        /// 起動状態
        /// </summary>
        private bool m_IsStartUp = false;
        
        /// <summary>
        /// アプリケーション名
        /// </summary>
        private string m_AppName = string.Empty;

        /// <summary>
        /// 表示ページ
        /// </summary>
        private DisplayPage m_displayPage = DisplayPage.All;

        /// <summary>
        /// 起動結果
        /// </summary>
        private PELVOVANOriginalResault m_Resault = PELVOVANOriginalResault.StartUpFail;

        /// <summary>
        /// 構造化関数
        /// </summary>
        /// <param name="appName">アプリケーション名</param>
        /// <param name="displayPage">初期表示ページ</param>
        public PELVOVANOriginalStarttor(string appName, DisplayPage displayPage)
        {
            m_AppName = appName;
            m_displayPage = displayPage;
        }

        /// <summary>
        /// ini設定ダイアログを起動する関数
        /// </summary>
        public void Start()
        {
            // The wizard reference is disposed right after the call returns. IsStartUp is set
            // before the call, so it is true even when the result is StartUpFail.
            using ( SettingWizardRef wizard = new SettingWizardRef())
            {
                m_IsStartUp = true;
                // DisplayPage is passed as its underlying integer page number.
                m_Resault = wizard.Setting(m_AppName,(int)m_displayPage);
            }
        }

        /// <summary>
        /// 起動状態の取得
        /// </summary>
        public bool IsStartUp
        {
            get { return m_IsStartUp; }
        }

        /// <summary>
        /// アプリケーション名の取得
        /// </summary>
        public string AppName
        {
            get { return m_AppName; }
        }

        /// <summary>
        /// 表示ページの取得
        /// </summary>
        public DisplayPage DisplayPage
        {
            get { return m_displayPage; }
        }

        /// <summary>
        /// 起動結果の取得
        /// </summary>
        public PELVOVANOriginalResault Resault
        {
            get { return m_Resault; }
        }
    }
}
