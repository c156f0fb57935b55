/*
 * Shows the shell folder-browse dialog through Win32API interop and reports the chosen folder.
 * ShowDialog turns StartLocation into a root item ID list, opens the dialog with BFFCALLBACK
 * attached, converts the selected ID list to a path stored in DirectoryPath, and frees both ID
 * lists with the shell allocator. While the user browses, the callback preselects the ForderPath
 * folder and enables OK only for folders that pass CanSelecte, recording that verdict in
 * IsEnableFolder. Callers set ForderPath before ShowDialog and read DirectoryPath and
 * IsEnableFolder after it returns OK.
 */
using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;


namespace Bravenia.UI.DiscDetailSetting
{
    public sealed class FolderBrowser
    {
        private const string FILE_SEPERATOR = "\\";
        private const string TEMP_FILENAME = "temp.tmp";

        #region FolderUI
        /// <summary>
        /// 	<para>Folder to be selected.</para>
        /// </summary>
        public enum FolderID
        {
            /// <summary>
            /// Each value is cast to int and passed to SHGetSpecialFolderLocation as the browse
            /// root.
            /// </summary>
            Desktop = 0x0000,	// <desktop>
            Printers = 0x0004,
            MyDocuments = 0x0005,
            Favorites = 0x0006,
            Recent = 0x0008,		// <user name>\Recent
            SendTo = 0x0009,		// <user name>\SendTo
            StartMenu = 0x000b,		// <user name>\Start Menu
            MyComputer = 0x0011,		// <desktop>\::{20d04fe0-3aea-1069-a2d8-08002b30309d}
            NetworkNeighborhood = 0x0012,		// <desktop>\::{208D2C60-3AEA-1069-A2D7-08002B30309D}
            Templates = 0x0015,		// <user name>\Templates
            MyPictures = 0x0027,		// <user name>\My Documents\My Pictures
            NetAndDialUpConnections = 0x0031		// <desktop>\::{992CFFA0-F557-101A-88EC-00DD010CCC48}
        }
        #endregion

        /// <summary>
        /// 	<para>Default options.</para>
        /// </summary>
        private int publicOptions = 3;
        private int privateOptions = 0x0040;
        private string descriptionText = string.Empty;
        private string directoryPath = string.Empty;
        
        /// <summary>
        /// Used to size the path buffers; 260 is the Windows path-length limit.
        /// </summary>
        static readonly int MAX_PATH = 260;

        #region FolderBrowser
        public FolderBrowser()
        {
        }

        /// <summary>
        /// Gets the shell allocator, the only allocator ShowDialog uses to free the ID lists the
        /// shell hands back.
        /// </summary>
        private static Win32API.IMalloc GetSHMalloc()
        {
            Win32API.IMalloc malloc;
            Win32API.Shell32.SHGetMalloc(out malloc);
            return malloc;
        }
        #endregion

        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>
        /// Returns OK only when the user picked a folder that maps to a file-system path; every
        /// other outcome returns Cancel and leaves DirectoryPath unchanged.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            IntPtr pidlRoot = IntPtr.Zero;
            IntPtr hwndOwner;
            if (owner != null)
            {
                hwndOwner = owner.Handle;
            }
            else
            {
                // With no owner, the active window becomes the dialog's parent.
                hwndOwner = Win32API.GetActiveWindow();
            }
            Win32API.Shell32.SHGetSpecialFolderLocation(hwndOwner, (int)startLocation, out pidlRoot);

            // An unresolved start location returns Cancel before any dialog is shown and before
            // the try block, so nothing is freed.
            if (pidlRoot == IntPtr.Zero)
            {
                return DialogResult.Cancel;
            }

            int num = publicOptions | privateOptions;
            if (((num & 0x0040) != 0) && ((Application.OleRequired()) == System.Threading.ApartmentState.MTA))
            {
                num &= ~0x0040;
            }

            IntPtr pidlSelected = IntPtr.Zero;
            try
            {
                Win32API.Shell32.BROWSEINFO bi = new Win32API.Shell32.BROWSEINFO();
                // Receives the selected item's display name; it is freed right after
                // SHBrowseForFolder returns, because only the ID list is read later.
                IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(MAX_PATH);

                bi.pidlRoot = pidlRoot;
                bi.hwndOwner = hwndOwner;
                bi.pszDisplayName = buffer;
                bi.lpszTitle = descriptionText;
                bi.ulFlags = 3;
                // Routes the shell's initialization and selection-change notifications into this
                // instance, which is how ForderPath and the CanSelecte checks reach the dialog.
                bi.lpfn = new Win32API.Shell32.BFFCALLBACK(BFFCALLBACK);

                pidlSelected = Win32API.Shell32.SHBrowseForFolder(ref bi);

                System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);

                // A zero ID list means the user closed the dialog without choosing.
                if (pidlSelected == IntPtr.Zero)
                {
                    return DialogResult.Cancel;
                }
                StringBuilder path = new StringBuilder(MAX_PATH);
                // A selected item that has no file-system path makes the conversion return 0 and
                // is reported as Cancel.
                if (Win32API.Shell32.SHGetPathFromIDList(pidlSelected, path) == 0)
                {
                    return DialogResult.Cancel;
                }
                directoryPath = path.ToString();
            }
            finally
            {
                // Runs on every exit from the try block, including the early Cancel returns, so
                // the root and any selected ID list are always released.
                Win32API.IMalloc malloc = GetSHMalloc();
                malloc.Free(pidlRoot);
                if (pidlSelected != IntPtr.Zero)
                {
                    malloc.Free(pidlSelected);
                }
            }

            return DialogResult.OK;
        }

        #region StringBuilder m_Path: HostのPathを入れる
        /// <summary>
        /// Read only inside the callback; when it is null, the dialog opens without a preselected
        /// folder.
        /// </summary>
        private StringBuilder m_path;
        public StringBuilder ForderPath
        {
            set
            {
                m_path = value;
            }
        }
        #endregion

        #region string MessageErrorを作る
        private string m_errorMessage = "";
        public string ErrorMessage
        {
            set
            {
                m_errorMessage = value;
            }
        }
        #endregion

        #region string m_ApplicationTitle 
        private string m_ApplicationTitle = "";
        public string ApplicationTitle
        {
            set
            {
                m_ApplicationTitle = value;
            }
        }
        #endregion

        #region bool m_isEnableFolder: Check folder is selectable by user
        private bool m_isEnableFolder = false;
        /// <summary>
        /// Keeps the CanSelecte result for the most recent selection change; if no selection change
        /// is reported, it keeps its initial false.
        /// </summary>
        public bool IsEnableFolder
        {
            get
            {
                return m_isEnableFolder;
            }
            set
            {
                m_isEnableFolder = value;
            }
        }
        #endregion
            

        #region BFFCALLBACK()
        // intptr hwnd, int uMsg, intptr lParam, intptr lpData
        private int BFFCALLBACK(IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData)
        {
            //  In case of setting the  selected folder manaully.
            if (uMsg == Win32API.Shell32.BFFM_INITIALIZED)
            {
                // On initialization, the 1 sent as the third argument marks the last argument as a
                // path string rather than an ID list.
                if (m_path != null)
                {
                    // BFFM_SETSELECTIONW
                    Win32API.SendMessage(hwnd, 0x0467u, (IntPtr)1, m_path);
                }
            }

            // lParam here is the ID list of the newly selected item, converted to a path and then
            // checked.
            if (uMsg == Win32API.Shell32.BFFM_SELCHANGED)
            {
                System.Text.StringBuilder NewSelectedDir = new System.Text.StringBuilder(MAX_PATH);
                Win32API.Shell32.SHGetPathFromIDList(lParam, NewSelectedDir);
                IntPtr okButton = Win32API.GetDlgItem(hwnd, Win32API.Shell32.IDOK);
                
                if (CanSelecte(NewSelectedDir.ToString()))
                {
                    m_isEnableFolder = true;
                    // OK is enabled only while the current selection passes CanSelecte.
                    Win32API.EnableWindow(okButton, true);
                }
                else
                {
                    m_isEnableFolder = false;
                    Win32API.EnableWindow(okButton, false);
                }
            }

            // Every notification gets the same return value, whatever the message.
            return 1;
        }
        #endregion

        #region bool CanSelecte()
        /// <summary>
        /// Checks run in order and stop at the first failure. For example, "C:\" fails because it
        /// equals its own root, a folder on a removable drive fails the fixed-drive test, and one
        /// on a FAT32 disk fails the NTFS test. Any exception from these file-system calls also
        /// returns false.
        /// </summary>
        private bool CanSelecte(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                return false;
            }
            try
            {
                // Is path in the destination or is not directory
                if (!Directory.Exists(folderPath))
                {
                    return false;
                }

                // Do not create  folder as root folder A:
                if (folderPath.ToUpper().Contains("A:"))
                {
                    
                    return false;
                }

                if (folderPath.Equals(Directory.GetDirectoryRoot(folderPath)))
                {
                    return false;
                }

                // Check drive type
                DriveType type = new DriveInfo(folderPath).DriveType;
                if (type != DriveType.Fixed)
                {
                    return false;
                }

                // Format must be NTFS
                string DriveFormat = new DriveInfo(folderPath).DriveFormat;
                if (DriveFormat.CompareTo("NTFS") != 0)
                {
                    return false;
                }

                // Free space or free sapce available to the current user 
                long AvailableFreeSpace = new DriveInfo(folderPath).AvailableFreeSpace;
                if (AvailableFreeSpace <= 0)
                {
                    return false;
                }

                if (!CheckRightsTOFolder(folderPath))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region CheckRightsTOFolder()
        /// <summary>
        /// Tests write access by creating and deleting a file. For "C:\Work" it tries
        /// "C:\Work\temp.tmp0", then "temp.tmp1", and so on until a name is free, so no existing
        /// file is overwritten. Any exception, access-denied included, returns false.
        /// </summary>
        private bool CheckRightsTOFolder(string folderPath)
        {
            bool bCheck = true;
            try
            {
                string strBase = folderPath + FILE_SEPERATOR + TEMP_FILENAME;
                //make the file unquie
                int count = 0;
                string strTemp = strBase;
                do
                {
                    strTemp = strBase + count.ToString();
                    count++;
                }
                while (File.Exists(strTemp));
                FileStream tempFile = File.Create(strTemp);
                tempFile.Close();
                File.Delete(strTemp);
            }
            catch (UnauthorizedAccessException)
            {
                bCheck = false;
            }
            catch (Exception)
            {
                bCheck = false;
            }
            return bCheck;
        }
        #endregion

        /// <summary>
        /// Sets or clears the mask bits in publicOptions, for example BIF_RETURNONLYFSDIRS through
        /// OnlyFilesystem.
        /// </summary>
        private void SetOptionField(int mask, bool turnOn)
        {
            if (turnOn)
            {
                this.publicOptions = this.publicOptions | mask;
            }
            else
            {
                this.publicOptions = this.publicOptions & ~mask;
            }
        }

        #region Properties
        /// <devdoc>
        ///    <para>
        ///       Gets or sets a value indicating whether the dialog box accepts only file system directories.
        ///    </para>
        /// </devdoc>
        [
        Description("Only return file system directories. If the user selects folders that are not part of the file system, the OK button is unavailable."),
        DefaultValue(true),
        Category("Navigation")
        ]
        public bool OnlyFilesystem
        {
            get
            {
                return (publicOptions & Win32API.Shell32.BIF_RETURNONLYFSDIRS) != 0;
            }
            set
            {
                SetOptionField(Win32API.Shell32.BIF_RETURNONLYFSDIRS, value);
            }
        }

        /// <devdoc>
        ///	 <para>Gets or sets the root folder where the browsing starts from.</para>
        /// </devdoc>
        [
        DefaultValue(FolderID.Desktop),
        Description("Location of the root folder from which to start browsing. Only the specified folder and any folders beneath it in the namespace hierarchy appear in the dialog box."),
        Category("Navigation")
        ]
        public FolderID StartLocation
        {
            set
            {
                // Demands permission for all windows before storing the value; if the demand
                // fails, it throws and startLocation keeps its old value.
                new UIPermission(UIPermissionWindow.AllWindows).Demand();
                startLocation = value;
            }
            get
            {
                return startLocation;
            }
        }

        /// <devdoc>
        ///    <para>Gets the path selected by the user.</para>
        /// </devdoc>
        [
        Description("Full path to the folder slected by the user."),
        Category("Navigation")
        ]
        public String DirectoryPath
        {
            // Holds string.Empty until a ShowDialog call returns OK.
            get
            {
                return directoryPath;
            }
        }
        #endregion
        #region private FolderID startLocation: Save the start folder
        /// <summary>
        /// Zero is FolderID.Desktop, so browsing starts at the desktop unless StartLocation is set.
        /// </summary>
        private FolderID startLocation = 0;
        #endregion
    }
}
