using System;

namespace PbControls
{
    /// <summary>Raised by a progress window that closes because of an error.</summary>
    public delegate void OnErrorExit(object sender, EventArgs e);
}
