/*
 * App checker that passes unless the current Windows account holds only the Guest role.
 */
namespace PbApplication
{
    using System;
    using System.Security.Principal;

    public class GuestChecker : IAppChecker
    {
        /// <summary>
        /// Returns true, meaning the check passes, when the account is not treated as a guest.
        /// </summary>
        public bool Check()
        {
            return !CheckGuest();
        }

        public CheckerType CheckerType
        {
            get
            {
                return CheckerType.GuestChecker;
            }
        }

        bool CheckGuest()
        {
            bool bResult = false;

            try
            {
                WindowsIdentity currentIdentify = WindowsIdentity.GetCurrent();
                if (currentIdentify != null)
                {
                    WindowsPrincipal wp = new WindowsPrincipal(currentIdentify);

                    if (wp != null)
                    {
                        bool OtherRolesInCurrentSid = false;
                        // Tests every built-in role except Guest and User. Membership in any of
                        // them marks the account as having other roles.
                        Array rolesEnum = Enum.GetValues(typeof(WindowsBuiltInRole));

                        for (int i = 0; i < rolesEnum.Length; i++)
                        {
                            WindowsBuiltInRole wbRole = (WindowsBuiltInRole)rolesEnum.GetValue(i);

                            if (wbRole != WindowsBuiltInRole.Guest && wbRole != WindowsBuiltInRole.User)
                            {
                                OtherRolesInCurrentSid = OtherRolesInCurrentSid || wp.IsInRole(wbRole);
                            }
                        }

                        // Guest counts only when no other role was found, so a guest who is also
                        // in another role such as Administrators still passes.
                        if (!OtherRolesInCurrentSid)
                        {
                            bResult = wp.IsInRole(WindowsBuiltInRole.Guest);
                        }
                    }
                }
            }
            catch
            {
                // Any exception while reading the identity or roles is treated as not a guest, so
                // Check then returns true.
                bResult = false;
            }

            return bResult;
        }
    }
}
