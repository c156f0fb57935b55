/*
 * Handler signature for an image's DownloadFailed event, with empty event data.
 */
using System;

namespace Bravenia.UI.Play
{
    public delegate void DownloadFailedCallBackEventHandler(object sender, EventArgs e);
}
