// Stand-in for the VOFS helper service (the virtual file system service that the editor starts
// and releases at its start). The real one is a Windows service reached through a native proxy;
// this one only keeps whether it was started, under which caption and for which Windows.
namespace Bravenia.Utility
{
    public class VOFSProxy
    {
        public bool IsStarted { get; private set; }
        public string Caption { get; private set; }
        public bool IsWindows7 { get; private set; }

        public bool Start(string caption, bool isWindows7)
        {
            Caption = caption;
            IsWindows7 = isWindows7;
            IsStarted = true;
            return true;
        }

        public void Release()
        {
            IsStarted = false;
        }
    }
}
