/*
 * Runs the external settings dialog once through SettingWizardRef and keeps the outcome. The
 * parameterless constructor uses the PB_CMMN_PROGRAM_NAME resource and DisplayPage.All. Start
 * creates the wrapper, calls Setting with the app name and the page as an int, disposes the
 * wrapper, stores the result in Resault, and swallows any exception.
 */
using System;

namespace PbApplication
{
    /// <summary>
    /// Vaio原有ダイアログ表示（開始）クラス
    /// </summary>
    public class PELVOVANOriginalStarttor
    {
        //起動成功ならばTrue それ以外はfalse
        private Boolean m_IsStartUp;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PELVOVANOriginalStarttor()
            : this(PbResource.StringLoader.GlobalStringLoader.GetString("PB_CMMN_PROGRAM_NAME"), DisplayPage.All)
        {

        }

        //アプリケーション名
        private String m_AppName = String.Empty;
        //ページ
        private DisplayPage m_displayPage = DisplayPage.All;

        /// <summary>
        /// Stays StartUpFail until Start gets a result back.
        /// </summary>
        private PELVOVANOriginalResault m_Resault = PELVOVANOriginalResault.StartUpFail; 

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="displayPage"></param>
        public PELVOVANOriginalStarttor(String appName, DisplayPage displayPage)
        {
            this.m_AppName = appName;
            this.m_displayPage = displayPage;
        }

        /// <summary>
        /// Vaio原有ダイアログ表示（開始）
        /// </summary>
        public void Start()
        {
            // IsStartUp turns true once the wrapper is constructed, before Setting runs; the
            // wrapper catches its own load failure, so in that case IsStartUp is still set and
            // Resault stays StartUpFail.
            try
            {
                //Vaio原有ダイアログ実行インスタンスを作成する
                using (SettingWizardRef settingHelper = new SettingWizardRef())
                {
                    //起動した
                    m_IsStartUp = true;

                    //ダイアログを表示する
                    this.m_Resault = settingHelper.Setting(this.m_AppName,(int)this.m_displayPage);
                }
            }
            catch
            {//起動失敗の場合は何もしない

            }
        }

        //起動成功ならばTrue それ以外はfalse
        public Boolean IsStartUp
        {
            get
            {
                return m_IsStartUp;
            }
        }

        //アプリケーション名
        public String AppName
        {
            get
            {
                return m_AppName;
            }
        }

        //表示するページ
        public DisplayPage DisplayPage
        {
            get
            {
                return m_displayPage;
            }
        }

        //Vaio原有ダイアログ表示結果
        public PELVOVANOriginalResault Resault
        {
            get
            {
                return m_Resault;
            }
        }


    }
}
