// Stands in for the security library that ties the program to the user who first ran it: the
// user's SID from Windows, kept in the settings in a plain encoded form.
using System;
using System.Security.Principal;
using System.Text;

namespace PbCore
{
    public interface ISecurityPrincipal
    {
        string UserSID { get; }

        string Encryption();

        string Decryption(string value);
    }

    public class SecurityPrincipal : ISecurityPrincipal
    {
        public string UserSID
        {
            get { return WindowsIdentity.GetCurrent().User.Value; }
        }

        public string Encryption()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(UserSID));
        }

        public string Decryption(string value)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
    }
}
