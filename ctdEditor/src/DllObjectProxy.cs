/*
 * Loads an assembly from a file path, looks up a type by its namespace and class name, and creates
 * an instance of it with the type's parameterless constructor. It derives from MarshalByRefObject
 * so that it can be called across AppDomain boundaries.
 */
using System;
using System.Runtime.Remoting;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;

namespace Bravenia.UI.Base
{
    sealed internal class DllObjectProxy : MarshalByRefObject
    {
        internal IDllObjectProxyResult LoadAssembly(string dllName, string nameSpace, string className)
        {
            DllObjectProxyResult result = new DllObjectProxyResult();

            if (result != null)
            {
                // Assembly.LoadFile expects an absolute path.
                result.TargetAssembly = Assembly.LoadFile(dllName);
                // GetType returns null for an unknown name, and CreateInstance then throws
                // ArgumentNullException.
                result.TargetType = result.TargetAssembly.GetType(nameSpace + "." + className);
                result.Target = Activator.CreateInstance(result.TargetType);
            }

            return result;
        }

        public override object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();

            if (lease.CurrentState == LeaseState.Initial)
            {
                // A zero initial lease time makes the remoting lease never expire, so the proxy is
                // not collected while another domain holds it.
                lease.InitialLeaseTime = TimeSpan.Zero;
            }

            return lease;
        }
    }
}
