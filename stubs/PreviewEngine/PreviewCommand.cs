// Stands in for the command object of the preview engine: the caller sets the command code and
// its parameters and raises it; the engine's player listens to OnCommandChange.
using System;

namespace Poolbar.DataSource.PreviewData
{
    public delegate void CommandChangeHandler(object sender, PreviewCommand command);

    public class PreviewCommand
    {
        public PreviewCommandID Id { get; set; }
        public double wParam { get; set; }
        public double lParam { get; set; }
        public double exParam { get; set; }

        public event CommandChangeHandler OnCommandChange;

        public void raise_OnCommandChange(object sender)
        {
            CommandChangeHandler handler = OnCommandChange;
            if (handler != null)
            {
                handler(sender, this);
            }
        }
    }
}
