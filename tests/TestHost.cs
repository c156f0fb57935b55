using System;
using System.Reflection;
using System.Runtime.CompilerServices;

// The program's code shares fixed temporary files, registry keys and singletons between the
// areas under test, so the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Tests
{
    /// <summary>
    /// The program's code joins AppDomain.BaseDirectory with file names directly, as Windows gives
    /// it with a trailing separator; Mono's test host gives it without one. Set it as Windows does.
    /// </summary>
    internal static class TestHost
    {
        [ModuleInitializer]
        internal static void SetApplicationBase()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            if (domain.BaseDirectory.EndsWith("/") || domain.BaseDirectory.EndsWith("\\"))
            {
                return;
            }
            PropertyInfo setup = typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance);
            if (setup != null)
            {
                ((AppDomainSetup)setup.GetValue(domain)).ApplicationBase = domain.BaseDirectory + "/";
            }
        }
    }
}
