using System;
using System.Windows;
using PbCore;
using System.Windows.Controls;

namespace Briradex.PoolBar.Area.Material
{
    public partial class ProjectArea : System.Windows.Controls.UserControl
    {
        #region "Ctor"

        public ProjectArea()
        {
            // 该调用是设计器所必需的。
            InitializeComponent();
        }
        #endregion

        #region "Field"

        private EventHandler onNewProject;
        private EventHandler onOpenProject;

        #endregion

        #region "Properties"

        public EventHandler OnNewProject
        {
            get
            {
                return onNewProject;
            }
            set
            {
                onNewProject = value;
            }
        }
        public EventHandler OnOpenProject
        {
            get
            {
                return onOpenProject;
            }
            set
            {
                onOpenProject = value;
            }
        }

        #endregion

        #region "Event Handles"

        /// <summary>
        /// The new-project handler is raised with this control as sender. Nothing happens when no
        /// handler is set.
        /// </summary>
        private void MakeMovie_Click(object sender, EventArgs e)
        {
            if (onNewProject != null)
            {
                onNewProject(this, e);
            }
        }

        private void OnLinkClick(object sender, RoutedEventArgs e)
        {
            PbCore.ICHMHelp help = PbCore.CHMHelpManager.GetVMStoryHelpCHM();
            if (help != null)
            {
                // The help is shown with a zero caller handle, so it opens without an owner
                // window.
                help.CallerHwnd = IntPtr.Zero;

                help.ContextID = (HTMLHelpContextID)ApplicationContextID.EditingPhotoMovie;

                help.Show();
            }
        }

        private void OpenMovie_Click(object sender, EventArgs e)
        {
            if (onOpenProject != null)
            {
                onOpenProject(this, e);
            }

            // The file pick and load always run here, whether or not an OnOpenProject handler is
            // attached, and they run after that handler has returned.
            Window win = GetTopParent();
            PbApplication.AppManager.CurrentApp.Commander.SelectAndLoadProjectFile(win);
        }
        #endregion

        #region "Private Method"

        /// <summary>
        /// 获取top---Window
        /// </summary>
        /// <returns>window</returns>
        private Window GetTopParent()
        {
            // The walk starts from this control and stops at the first ancestor that is a Window,
            // or at the top of the logical tree.
            DependencyObject obj = this;

            do
            {
                // If the walk reaches the top without finding a window, GetParent returns null
                // and the window hosting this control is used instead.
                obj = System.Windows.LogicalTreeHelper.GetParent(obj);
            } while (obj != null && !(obj is Window));

            return (obj as Window) ?? Window.GetWindow(this);
        }

        #endregion
    }
}
