/*
 * Decides whether the application may run by comparing the current user with an encrypted user id
 * stored in PBEnvironment. Check passes at once when the guest check fails. Otherwise it accepts a
 * stored id that decrypts to the current SID, or else asks the helper facade and, if that accepts,
 * stores a newly encrypted id.
 */
using System;
using PbCore;

namespace PbApplication
{
    public class PELVOVANChecker : IAppChecker
    {
        PbCore.ISecurityPrincipal m_principal;

        public PELVOVANChecker()
        {
            Initialize();
        }

        public bool Check()
        {
            if (!new GuestChecker().Check()) return true;

            if (!ReadSID())
            {
                if (!PbFacadeManager.CreateHelperFacde().IsSonyPelvovan())
                {
                    return false;
                }

                // The write result is ignored, so Check returns true even when storing the id
                // fails.
                WriteSID();

            }

            return true;
        }

        public bool WriteSID()
        {
            try
            {
                // Any exception from encrypting or storing is reported as false.
                PBEnvironment.UserID = m_principal.Encryption();
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }

        public bool ReadSID()
        {
            try
            {
                if (null == PBEnvironment.UserID)
                {
                    return false;
                }

                // A missing, mismatching or undecryptable stored id gives false.
                if (m_principal.UserSID.Equals(m_principal.Decryption(PBEnvironment.UserID)))
                {
                    return true;
                }
            }
            catch (System.Exception e)
            {
                return false;
            }

            return false;
        }

        private void Initialize()
        {
            if (null == m_principal)
            {
                m_principal = new PbCore.SecurityPrincipal();
            }
        }

        #region IAppChecker Members

        public CheckerType CheckerType
        {
            get { return CheckerType.PELVOVANChecker; }
        }

        #endregion
    }
}
