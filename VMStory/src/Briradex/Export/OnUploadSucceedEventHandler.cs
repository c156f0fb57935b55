/*
 * Handler signature for a finished upload, taking plain EventArgs.
 */
using System;

namespace Briradex.Export
{
    public delegate void OnUploadSucceedEventHandler(object sender, EventArgs e);
}
