/*
 * Installs or uninstalls the state filters from a fixed list, skipping any filter whose Installed
 * flag already matches the wanted state.
 */
using System.Collections.Generic;

namespace Briradex.PoolBar.State.StateFilters
{
    internal class StateFilterManager
    {
        public static void InstallStateFilters()
        {
            IList<FilterBase> allFilter = GetAllFilters();
            foreach (FilterBase filter in allFilter)
            {
                if (!filter.Installed)
                {
                    filter.Install();
                }
            }
        }

        public static void UnInstallStateFilters()
        {
            IList<FilterBase> allFilter = GetAllFilters();
            foreach (FilterBase filter in allFilter)
            {
                if (filter.Installed)
                {
                    filter.UnInstall();
                }
            }
        }

        /// <summary>
        /// Builds a new list of newly constructed filters on every call; it holds one
        /// VcmControlFilter.
        /// </summary>
        private static IList<FilterBase> GetAllFilters()
        {
            return new List<FilterBase>() 
            {
                new VcmControlFilter()
            };
        }
    }
}
