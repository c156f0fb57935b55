/*
 * Simple IUploadInfo data holder: every property reads and writes its own backing field without
 * checks, with strings starting empty and the numeric values starting at zero.
 */
using System;

using Poolbar.HelperFacade;

namespace Briradex.Export
{
    public class UploadInfo : IUploadInfo
    {
        private string m_ServiceId = String.Empty;
        private string m_FileName = String.Empty;
        private double m_Duration = 0;
        private uint m_AspectX = 0;
        private uint m_AspectY = 0;
        /// <summary>
        /// This is a double, not a System.DateTime, and the shown code gives it no unit.
        /// </summary>
        private double m_DateTime = 0;

        #region "IUploadInfo Member"

        public string ServiceId
        {
            get { return m_ServiceId; }
            set { m_ServiceId = value; }
        }

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public double Duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public uint AspectX
        {
            get { return m_AspectX; }
            set { m_AspectX = value; }
        }

        public uint AspectY
        {
            get { return m_AspectY; }
            set { m_AspectY = value; }
        }

        public double DateTime
        {
            get { return m_DateTime; }
            set { m_DateTime = value; }
        }
        #endregion "IUploadInfo Member"
    }
}
