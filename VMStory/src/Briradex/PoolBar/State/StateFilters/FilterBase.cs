/*
 * Base for state filters that subscribe to the static StateManager's StateChanging and StateChange
 * events in Install and unsubscribe in UnInstall. Installed records which of the two was called
 * last.
 */
namespace Briradex.PoolBar.State.StateFilters
{
    public abstract class FilterBase
    {
        private bool m_installed;

        protected abstract void OnStateChanging(object sender, StateChangeEventArgs e);
        protected abstract void OnStateChange(object sender, StateChangeEventArgs e);

        public bool Installed
        {
            get
            {
                return m_installed;
            }
        }
        
        /// <summary>
        /// Install does not check Installed, so a second call subscribes both handlers twice;
        /// StateFilterManager checks the flag before calling it.
        /// </summary>
        public void Install()
        {
            StateManager.StateChanging += this.OnStateChanging;
            StateManager.StateChange += this.OnStateChange;
            m_installed = true;
        }

        public void UnInstall()
        {
            // Removing a handler that was never added changes nothing, so on an uninstalled filter
            // this only resets the flag.
            StateManager.StateChanging -= this.OnStateChanging;
            StateManager.StateChange -= this.OnStateChange;
            m_installed = false;
        }
    }
}
