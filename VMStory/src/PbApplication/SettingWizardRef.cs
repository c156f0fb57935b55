/*
 * Wraps a class loaded from an external DLL through PbCore.DllProxyObjectMgr and exposes its
 * Setting method. The constructor creates the proxy from PBEnvironment.PELVOVANOriginalDllPath and
 * records whether that worked. Each Setting overload invokes the method by name, with a
 * parameter-type list matching its own arguments, and maps the returned Int32 to
 * PELVOVANOriginalResault. Every failure, a failed load included, returns StartUpFail instead of
 * throwing, and Dispose releases the proxy once.
 */
using System;
using PbCore;

namespace PbApplication
{
    /// <summary>
    /// SettingWizard.dllのラッパークラス
    /// メソッドは下記に対応 
    /// BOOL Setting(WCHAR* strApplicationName);  
    /// BOOL Setting(WCHAR* strApplicationName,int displayPage);
    /// BOOL Setting(WCHAR* strApplicationName,int displayPage,int forcePage);
    /// </summary>
    public class SettingWizardRef : IDisposable
    {
        /// <summary>
        /// クラスの名前空間
        /// </summary>
        private const String NAMESPACE = "Sony.PELVOVAN.Utility.Entertainment.SettingWizard";

        /// <summary>
        /// クラスの名前
        /// </summary>
        private const String CLASSNAME = "SettingWizard";

        /// <summary>
        /// Settingメソッド
        /// </summary>
        private const String SETTINGWIZARD_METHOD_NAME = "Setting";

        /// <summary>
        /// Each double quote in the configured DLL path is replaced with BLANK_SPACE before
        /// loading.
        /// </summary>
        private const String DOUBLE_QUOTES = "\"";//ダブルクォート
        private const String BLANK_SPACE = "";//空白


        /// <summary>
        /// オブジェクトプロキシインスタンス
        /// </summary>
        private IDllObjectProxyResult m_proxyObj;
        /// <summary>
        /// リソース初期化が成功したか判定する変数
        /// </summary>
        private Boolean m_InitIsSuccussed = false;
        /// <summary>
        /// インスタンスが既に破棄されたかどうかを判定
        /// </summary>
        private Boolean m_dispose = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingWizardRef()
        {
            InitializeRef();
        }

        /// <summary>
        /// Settingメソッドの呼び出しを行う。
        /// </summary>
        /// <param name="strApplicationName">下記のPBStarterでアプリケーションに付けたパラメータ</param>
        /// <returns> Vaio原有機能呼び出し結果</returns>
        public PELVOVANOriginalResault Setting(String strApplicationName)
        {
            try
            {
                if (!m_InitIsSuccussed)
                {
                    // Without a loaded proxy the DLL call is not attempted.
                    return PELVOVANOriginalResault.StartUpFail;
                }

                // The type array selects the one-string overload on the loaded class; the returned
                // object must be exactly a boxed Int32, or the cast throws and is caught as
                // StartUpFail.
                Int32 obj = (Int32)m_proxyObj.Excute(SETTINGWIZARD_METHOD_NAME,
                                                    new Type[] { typeof(String) },
                                                    new Object[] { strApplicationName });
                // Enum.Parse gets the number's decimal text, e.g. 1 becomes "1", and accepts it as
                // that numeric value even if no named member has it.
                return (PELVOVANOriginalResault)Enum.Parse(typeof(PELVOVANOriginalResault), obj.ToString());
            }
            catch
            {
                return PELVOVANOriginalResault.StartUpFail;
            }
        }

        /// <summary>
        /// Settingメソッドの呼び出しを行う。
        /// </summary>
        /// <param name="strApplicationName">下記のPBStarterでアプリケーションに付けたパラメータ</param>
        /// <param name="displayPage">表示したいウィンドウ</param>
        /// <returns>Vaio原有機能呼び出し結果</returns>
        public PELVOVANOriginalResault Setting(String strApplicationName, int displayPage)
        {
            try
            {

                if (!m_InitIsSuccussed)
                {
                    return PELVOVANOriginalResault.StartUpFail;
                }
                // Same flow as the one-argument form; the type list String, int picks the
                // two-parameter overload.
                Int32 obj = (Int32)m_proxyObj.Excute(SETTINGWIZARD_METHOD_NAME,
                                                    new Type[] { typeof(String), typeof(int) },
                                                    new Object[] { strApplicationName, displayPage });
                return (PELVOVANOriginalResault)Enum.Parse(typeof(PELVOVANOriginalResault), obj.ToString());
            }
            catch
            {
                return PELVOVANOriginalResault.StartUpFail;
            }
        }

        /// <summary>
        /// Settingメソッドの呼び出しを行う。
        /// </summary>
        /// <param name="strApplicationName">下記のPBStarterでアプリケーションに付けたパラメータ</param>
        /// <param name="displayPage">表示したいウィンドウ</param>
        /// <param name="forcePage">MusicTransferningWindowのみ、表示したいウィンドウ</param>
        /// <returns>Vaio原有機能呼び出し結果</returns>
        public PELVOVANOriginalResault Setting(String strApplicationName, int displayPage,int forcePage)
        {
            try
            {
                if (!m_InitIsSuccussed)
                { 
                    return PELVOVANOriginalResault.StartUpFail;
                }

                // Three-parameter overload; forcePage goes as the second int.
                Int32 obj = (Int32)m_proxyObj.Excute(SETTINGWIZARD_METHOD_NAME,
                                                    new Type[] { typeof(String), typeof(int), typeof(int) },
                                                    new Object[] { strApplicationName, displayPage, forcePage });
                return (PELVOVANOriginalResault)Enum.Parse(typeof(PELVOVANOriginalResault), obj.ToString());
            }
            catch
            {
                return PELVOVANOriginalResault.StartUpFail;
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void InitializeRef()
        {
            try
            {
                //DLLのオブジェクトのインスタンスを取得する
                m_proxyObj = PbCore.DllProxyObjectMgr.CreateInstance(
                                                            PbCore.PBEnvironment.PELVOVANOriginalDllPath.Replace(DOUBLE_QUOTES, BLANK_SPACE),
                                                            NAMESPACE,CLASSNAME);
                // Set only after CreateInstance returns; any exception leaves it false, so every
                // Setting call returns StartUpFail at once.
                m_InitIsSuccussed = true;
            }
            catch
            {
                m_InitIsSuccussed = false;
            }

        }

        #region IDisposable メンバ

        /// <summary>
        /// 破棄メソッド
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // GC.SuppressFinalize tells the runtime that no finalizer needs to run for this object
            // once it is disposed.
            GC.SuppressFinalize(this);
        }

        private void Dispose(Boolean disposing)
        {
            // m_dispose makes repeated Dispose calls release the proxy only once; with disposing
            // false nothing is released, and the only caller, the public Dispose, always passes
            // true.
            if (!this.m_dispose)
            {
                //アプリケーション終了時
                if (disposing)
                {
                    //オブジェクトのインスタンスを開放
                    PbCore.DllProxyObjectMgr.ReleaseInstance(m_proxyObj);
                }

                this.m_dispose = true;
            }
        }

        #endregion

    }
}
