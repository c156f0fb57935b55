/*
 * Loads an external utility DLL through DllProxyObjectMgr and calls its Setting method by name,
 * passing one, two or three arguments. The DLL path is read from the registry. The constructor
 * runs InitializeRef and records success in a flag. Each Setting overload returns StartUpFail if
 * that failed or if the call throws; otherwise it converts the returned int into
 * PELVOVANOriginalResault. Dispose releases the proxy once.
 */
using System;
using Bravenia.Utility;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// PELVOVAN ORIGINAL統合ユーティリティのSettingWizardクラスを参照するクラス
    /// </summary>
    public class SettingWizardRef : IDisposable
    {
        /// <summary>
        /// SettingWizardを参照するクラスのnamespace
        /// </summary>
        private const string NAMESPACE = "Sony.PELVOVAN.Utility.Entertainment.SettingWizard";

        /// <summary>
        /// SettingWizardを参照するクラス名
        /// </summary>
        private const string CLASSNAME = "SettingWizard";

        /// <summary>
        /// SettingWizardのメソッド名
        /// </summary>
        private const string SETTINGWIZARD_METHOD_NAME = "Setting";

        /// <summary>
        /// ダブルクォート
        /// </summary>
        private const string DOUBLE_QUOTES = "\"";

        /// <summary>
        /// 空文字列
        /// </summary>
        private const string BLANK_SPACE = "";

        /// <summary>
        /// DLLを参照するクラスのオブジェクト
        /// </summary>
        private IDllObjectProxyResult m_proxyObj;

        /// <summary>
        /// 初期化が完了したかどうか
        /// </summary>
        private bool m_InitIsSuccussed;

        /// <summary>
        /// 構造化関数
        /// </summary>
        public SettingWizardRef()
        {
            // Initialization happens here, so a failed load shows up only as StartUpFail from
            // later Setting calls, not as a constructor exception.
            this.InitializeRef();
        }

        /// <summary>
        /// UI表示
        /// </summary>
        /// <param name="strApplicationName">アプリケーション名</param>
        /// <returns>起動結果</returns>
        public PELVOVANOriginalResault Setting(string strApplicationName)
        {
            try
            {
                if (this.m_InitIsSuccussed != true)
                {
                    return PELVOVANOriginalResault.StartUpFail;
                }

                // The parameter type array picks the overload of the target method by name; the
                // result must be a boxed int, or the cast throws and the catch returns
                // StartUpFail.
                int iResault = (int)m_proxyObj.Excute(SETTINGWIZARD_METHOD_NAME,
                                                    new Type[] {typeof(string)},
                                                    new object[] {strApplicationName});

                // Enum.Parse accepts a numeric string, so a code with no named member becomes an
                // unnamed enum value rather than an exception.
                return (PELVOVANOriginalResault)Enum.Parse(typeof(PELVOVANOriginalResault), iResault.ToString());
            }
            catch
            {
                return PELVOVANOriginalResault.StartUpFail;
            }
        }

        /// <summary>
        /// UI表示
        /// </summary>
        /// <param name="strApplicationName">アプリケーション名</param>
        /// <param name="displayPage">初期表示するページ番号</param>
        /// <returns>起動結果</returns>
        public PELVOVANOriginalResault Setting(string strApplicationName,int displayPage)
        {
            try
            {
                if (this.m_InitIsSuccussed != true)
                {
                    return PELVOVANOriginalResault.StartUpFail;
                }

                // Same call as the one-argument overload, but it selects the target's (string,
                // int) signature.
                int iResault = (int)m_proxyObj.Excute(SETTINGWIZARD_METHOD_NAME,
                                                        new Type[] { typeof(string), typeof(int) },
                                                        new object[] { strApplicationName,displayPage });

                return (PELVOVANOriginalResault)Enum.Parse(typeof(PELVOVANOriginalResault), iResault.ToString());
            }
            catch
            {
                return PELVOVANOriginalResault.StartUpFail;
            }
        }

        /// <summary>
        /// UI表示
        /// </summary>
        /// <param name="strApplicationName">アプリケーション名</param>
        /// <param name="displayPage">初期表示するページ番号</param>
        /// <param name="forcePage">初期表示するページを固定するかどうか</param>
        /// <returns>起動結果</returns>
        public PELVOVANOriginalResault Setting(string strApplicationName, int displayPage,int forcePage)
        {
            try
            {
                if (this.m_InitIsSuccussed != true)
                {
                    return PELVOVANOriginalResault.StartUpFail;
                }

                // Selects the target's (string, int, int) signature; the extra int is passed
                // through unchanged.
                int iResault = (int)m_proxyObj.Excute(SETTINGWIZARD_METHOD_NAME,
                                                        new Type[] { typeof(string), typeof(int),typeof(int)},
                                                        new object[] { strApplicationName, displayPage, forcePage });

                return (PELVOVANOriginalResault)Enum.Parse(typeof(PELVOVANOriginalResault), iResault.ToString());
            }
            catch
            {
                return PELVOVANOriginalResault.StartUpFail;
            }
        }

        /// <summary>
        /// VAIO統合ユーティリティDLLのフルパスを取得
        /// </summary>
        /// <returns>VAIO統合ユーティリティのフルパス</returns>
        private string GetPELVOVANOriginalDllPath()
        {
            // Returns whatever OnimushaSetOptions reads for that key; quotes are stripped by the
            // caller.
            string path = OnimushaSetOptions.Read("SOFTWARE\\Sony Corporation\\PELVOVAN Original Function Setting", "DllName");

            return path;
        }

        /// <summary>
        /// PELVOVAN ORIGINAL統合ユーティリティのSettingWizardクラスを参照
        /// </summary>
        private void InitializeRef()
        {
            try
            {
                string path = this.GetPELVOVANOriginalDllPath();
                // Double quotes around the stored path are removed before loading. A null path
                // makes Replace throw, which the catch records as a failed init.
                this.m_proxyObj = DllProxyObjectMgr.CreateInstance(path.Replace(DOUBLE_QUOTES,BLANK_SPACE), NAMESPACE, CLASSNAME);
                this.m_InitIsSuccussed = true;
            }
            catch
            {
                this.m_InitIsSuccussed = false;
            }
        }

        /// <summary>
        /// 破棄済みかどうか
        /// </summary>
        private bool m_dispose;

        /// <summary>
        /// オブジェクトの破棄
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// オブジェクトの破棄
        /// </summary>
        /// <param name="disposing">破棄する</param>
        private void Dispose(bool disposing)
        {
            // The flag makes a second Dispose a no-op, so ReleaseInstance runs at most once.
            if (!this.m_dispose)
            {
                if (disposing)
                {
                    // Passes whatever m_proxyObj holds, which is null when InitializeRef failed
                    // before assigning it.
                    DllProxyObjectMgr.ReleaseInstance(m_proxyObj); // free managed resources
                }
                this.m_dispose = true;
            }
        }
    }
}
