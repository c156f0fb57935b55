/*
 * Wraps an object loaded from an external DLL so it can be called across AppDomain boundaries.
 * Internal setters fill in the target, its type, assembly and load domain, and Excute looks up a
 * public method by name and parameter types and invokes it on the target by reflection.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;

namespace Bravenia.UI.Base {
    // external dllオブジェクトのProxy戻り値クラス
    public sealed class DllObjectProxyResult : MarshalByRefObject, IDllObjectProxyResult
    {
        internal object Target
        {
            get { return m_Target; }
            set { m_Target = value; }
        }
        internal Type TargetType
        {
            get { return m_targetType; }
            set { m_targetType = value; }
        }
        internal Assembly TargetAssembly
        {
            get { return m_targetAssembly; }
            set { m_targetAssembly = value; }
        }

        public AppDomain LoadDllDomain
        {
            get
            {
                return m_loadDllDomain;
            }
            set
            {
                m_loadDllDomain = value;
            }
        }
        private object m_Target;
        private Type m_targetType;
        private Assembly m_targetAssembly;
        private AppDomain m_loadDllDomain;

        public object Excute(string methodName,Type[] paramTypes, object[] paramList)
        {
            try
            {
                MethodInfo method = this.TargetType.GetMethod(methodName, paramTypes);
                object o = method.Invoke(this.Target, paramList);
                return o;
            }
            catch
            {
                // Any failure, such as no matching method or an exception from the target, returns
                // the boxed int -1, which callers cannot tell apart from a real result of -1.
                return -1;
            }
        }
        //初期化
        public override object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == LeaseState.Initial)
            {
                // A zero initial lease time set while the lease is still Initial gives the proxy
                // an infinite lease, so remoting does not discard it.
                lease.InitialLeaseTime = TimeSpan.Zero;
            }
            return lease;
        }
    }
}
