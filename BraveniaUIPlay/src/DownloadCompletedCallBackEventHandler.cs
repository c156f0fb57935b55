/*
 * Handler signature for an image's DownloadCompleted event, with empty event data.
 */
using System;

namespace Bravenia.UI.Play
{
    public delegate void DownloadCompletedCallBackEventHandler(object sender, EventArgs e);
}
