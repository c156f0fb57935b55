/*
 * Builds the bar in code and turns each user action into a PlayCotrolerEventArgs raised through
 * Execute, always with the current slider volume and mute state. _isPlaying is set only by
 * SetState and decides whether a play click asks for Play or Pause, so the owner has to report the
 * player's state back after acting on a request. SetControlerState enables or disables the whole
 * control, its buttons included.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Bravenia.UI.ctdeControls
{
    /// <summary>
    /// The play controller under the disc preview: previous / play-pause / stop / next, a volume
    /// slider and mute. Execute tells the owner which button was pressed; SetState shows the
    /// player's state and SetControlerState enables or disables the whole bar.
    /// </summary>
    public class TemujinPlayControler : UserControl
    {
        private readonly Button _previous = new Button { Content = "|<" };
        private readonly Button _play = new Button { Content = ">" };
        private readonly Button _stop = new Button { Content = "[]" };
        private readonly Button _next = new Button { Content = ">|" };
        private readonly ToggleButton _mute = new ToggleButton { Content = "M" };
        /// <summary>
        /// Range 0 to 100, starting at 50; the value is passed on unscaled in every request.
        /// </summary>
        private readonly Slider _volume = new Slider { Minimum = 0, Maximum = 100, Value = 50, Width = 80 };
        private bool _isPlaying;

        public event PlayCotrolerEventHandler Execute;

        public TemujinPlayControler()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (UIElement e in new UIElement[] { _previous, _play, _stop, _next, _mute, _volume })
            {
                panel.Children.Add(e);
            }
            Content = panel;

            _previous.Click += (s, e) => Raise(PlayControlButton.Previous);
            // Chosen at click time from the last reported state, so two clicks before SetState
            // runs both send the same request.
            _play.Click += (s, e) => Raise(_isPlaying ? PlayControlButton.Pause : PlayControlButton.Play);
            _stop.Click += (s, e) => Raise(PlayControlButton.Stop);
            _next.Click += (s, e) => Raise(PlayControlButton.Next);
            // The toggle has already flipped IsChecked when Click fires, so the request carries
            // the new mute state.
            _mute.Click += (s, e) => Raise(PlayControlButton.Mute);
            // Fires on every change during a drag. The initial 50 is set before this handler is
            // attached, so no request is sent at construction.
            _volume.ValueChanged += (s, e) => Raise(PlayControlButton.Volume);
        }

        public void SetState(PlayerStateEventArgs playState)
        {
            if (playState == null)
            {
                return;
            }
            _isPlaying = playState.IsPlaying;
            // The glyph shows what the next click will ask for.
            _play.Content = _isPlaying ? "||" : ">";
            _previous.IsEnabled = playState.CanPrevious;
            _next.IsEnabled = playState.CanNext;
        }

        public void SetControlerState(bool state)
        {
            IsEnabled = state;
        }

        private void Raise(PlayControlButton button)
        {
            // Copied to a local so that a handler removed between the check and the call cannot
            // leave a null delegate.
            PlayCotrolerEventHandler handler = Execute;
            if (handler != null)
            {
                handler(new PlayCotrolerEventArgs(button, _volume.Value, _mute.IsChecked == true));
            }
        }
    }
}
