// Stands in for the system volume control that the program holds open while it runs; there is
// nothing to hold here.
using System;

namespace PbCore
{
    public class VolumeControl : IDisposable
    {
        private static VolumeControl m_Instance = new VolumeControl();

        public static VolumeControl Instance
        {
            get { return m_Instance; }
        }

        public void Dispose()
        {
        }
    }
}
