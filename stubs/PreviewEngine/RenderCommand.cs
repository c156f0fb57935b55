// Stands in for the render engine's command object: the caller sets the code and raises it.
namespace Poolbar.DataSource.RenderData
{
    public delegate void RenderCommandChangeHandler(object sender, RenderCommand command);

    public class RenderCommand
    {
        public RenderCommandID Id { get; set; }

        public event RenderCommandChangeHandler OnCommandChange;

        public void raise_OnCommandChange(object sender)
        {
            RenderCommandChangeHandler handler = OnCommandChange;
            if (handler != null)
            {
                handler(sender, this);
            }
        }
    }
}
