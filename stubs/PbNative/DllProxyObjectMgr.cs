// Stands in for the proxy library that runs a class of an outside .NET library: the library is
// loaded from its file and its methods are called by reflection.
using System;
using System.Reflection;

namespace PbCore
{
    public interface IDllObjectProxyResult
    {
        object Excute(string methodName, Type[] parameterTypes, object[] parameters);
    }

    public static class DllProxyObjectMgr
    {
        public static IDllObjectProxyResult CreateInstance(string dllPath, string nameSpace, string className)
        {
            Assembly assembly = Assembly.LoadFrom(dllPath.Trim());
            Type type = assembly.GetType(nameSpace + "." + className, true);
            return new DllObjectProxy(Activator.CreateInstance(type));
        }

        public static void ReleaseInstance(IDllObjectProxyResult proxy)
        {
            DllObjectProxy objectProxy = proxy as DllObjectProxy;
            if (objectProxy != null)
            {
                objectProxy.Release();
            }
        }

        private sealed class DllObjectProxy : IDllObjectProxyResult
        {
            private object m_Target;

            public DllObjectProxy(object target)
            {
                m_Target = target;
            }

            public object Excute(string methodName, Type[] parameterTypes, object[] parameters)
            {
                MethodInfo method = m_Target.GetType().GetMethod(methodName, parameterTypes);
                return method.Invoke(m_Target, parameters);
            }

            public void Release()
            {
                IDisposable disposable = m_Target as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                m_Target = null;
            }
        }
    }
}
