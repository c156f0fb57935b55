// Stand-in for the authoring server's proxy library (ASProxy): one burner drive of the machine as
// the drive list gives it (the drive letter as a signed byte, and the name shown for it).
namespace ASProxy
{
    public class DriverInfo
    {
        public sbyte drive;
        public string dispName;
    }
}
