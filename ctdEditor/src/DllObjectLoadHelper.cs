/*
 * Loads a class from a dll into a new AppDomain created for each request, so the dll can be
 * dropped later by unloading that domain. DllObjectProxyParam carries the dll, namespace and class
 * names. CreateInstance builds a domain named from a fixed prefix plus the namespace, creates a
 * DllObjectProxy inside it from the module that defines that type, and passes the three names to
 * the proxy's LoadAssembly. It then records the domain on the returned result. ReleaseInstance
 * unloads the domain stored on a result, so that property must stay set for the release to have
 * any effect.
 */
using System;
using System.IO;

namespace Bravenia.UI.Base
{
    #region 独自ドメイン下でのdllロードのための型定義
    /// <summary>
    /// dllロードのオブジェクトパラメータ
    /// </summary>
    public class DllObjectProxyParam:IDllObjectProxyParam
    {
        /// <summary>
        /// Set only by the constructor and exposed through read-only properties, so a parameter
        /// object cannot change after it is built.
        /// </summary>
        private string m_dllName = string.Empty;
        private string m_nameSpace = string.Empty;
        private string m_className = string.Empty;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dllName">dll名</param>
        /// <param name="nameSpace">名前空間名</param>
        /// <param name="className">クラス名</param>
        public DllObjectProxyParam(string dllName,string nameSpace,string className)
        {
            m_dllName = dllName;
            m_nameSpace = nameSpace;
            m_className = className;
        }

        /// <summary>
        /// dll名
        /// </summary>
        public string DllName{ get{ return m_dllName; } }

        /// <summary>
        /// 名前空間名
        /// </summary>
        public string NameSpace{ get{ return m_nameSpace; } }

        /// <summary>
        /// クラス名
        /// </summary>
        public string ClassName{ get{ return m_className; } }
    }
    #endregion
    /// <summary>
    /// dllファイルのプロキシオブジェクト管理を行う
    /// </summary>
    public static class DllProxyObjectMgr
    {
        /// <summary>
        /// Joined directly with the namespace, so "A.B" gives a domain named "ProxyObject_LoadA.B".
        /// </summary>
        private const string PREFIX_PROXYOBJECT_LOAD_DOMAIN_NAME = "ProxyObject_Load";

        /// <summary>
        /// DLLロードのためのdomainを新たに作成し、プロキシ経由でインスタンスを作成する
        /// </summary>
        /// <param name="param">dllロードのオブジェクトパラメータ</param>
        /// <returns>dllをロードする為のプロキシオブジェクト</returns>
        public static IDllObjectProxyResult CreateInstance(IDllObjectProxyParam param)
        {
            //プロキシオブジェクトを取得するためのオブジェクトを作成
            AppDomain LoadDomain = AppDomain.CreateDomain(PREFIX_PROXYOBJECT_LOAD_DOMAIN_NAME + param.NameSpace, null);
            // The proxy type is created from its own module file, looked up by name in the current
            // domain's base directory, so that file must sit in that directory.
            Type ProxyType = typeof(DllObjectProxy);
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProxyType.Module.Name);
            //プロキシオブジェクトを作成
            DllObjectProxy objectProxy = (DllObjectProxy)LoadDomain.CreateInstanceFromAndUnwrap(filePath, ProxyType.FullName);
            //dllをロードし、dll下のオブジェクトを取得
            IDllObjectProxyResult result = objectProxy.LoadAssembly(param.DllName, param.NameSpace, param.ClassName);
            // Storing the domain on the result is what lets ReleaseInstance find and unload it
            // later.
            result.LoadDllDomain = LoadDomain;
            return result;
        }

        /// <summary>
        /// DLLロードのためのdomainを新たに作成し、プロキシ経由でインスタンスを作成する
        /// </summary>
        /// <param name="dllName">dll名</param>
        /// <param name="nameSpace">名前空間名</param>
        /// <param name="className">クラス名</param>
        /// <returns>dllをロードする為のプロキシオブジェクト</returns>
        public static IDllObjectProxyResult CreateInstance(string dllName,string nameSpace,string className)
        {
            // Wraps the three names in a parameter object and takes the same path as the other
            // overload.
            IDllObjectProxyParam param = new DllObjectProxyParam(dllName, nameSpace, className);
            return CreateInstance(param);
        }

        /// <summary>
        /// 指定されたdllプロキシオブジェクトが属するドメインを破棄
        /// </summary>
        /// <param name="obj">指定のdllプロキシオブジェ</param>
        public static void ReleaseInstance(IDllObjectProxyResult obj)
        {
            try
            {
                // A null result or one without a recorded domain is ignored.
                if ((obj != null) && (obj.LoadDllDomain != null))
                {
                    // Unloading the domain discards the assemblies loaded into it. Any exception
                    // is swallowed by the empty catch, so the caller cannot tell whether the
                    // unload succeeded.
                    AppDomain.Unload(obj.LoadDllDomain);
                    obj = null;
                }
            }
            catch
            {
            }
        }
    }
}
