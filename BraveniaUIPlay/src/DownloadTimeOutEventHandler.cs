/*
 * Handler signature for a download time-out event, carrying plain EventArgs.
 */
using System;

namespace Bravenia.UI.Play
{
    public delegate void DownloadTimeOutEventHandler(object sender, EventArgs e);
}
