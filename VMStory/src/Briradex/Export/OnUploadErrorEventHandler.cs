/*
 * Handler signature for an upload error; plain EventArgs carry no detail.
 */
using System;

namespace Briradex.Export
{
    public delegate void OnUploadErrorEventHandler(object sender, EventArgs e);
}
