using System.Collections.Generic;
using System.Windows.Controls;

namespace PbControls
{
    /// <summary>
    /// The pages of the movie setting dialog. The values they edit are held here, shared by all
    /// pages: the caller sets them before the dialog opens, and every change made on a page is
    /// reported through MovieConfigureValueChanged.
    /// </summary>
    public class MovieConfigureBasePage : UserControl
    {
        private static readonly Dictionary<MovieConfigureValueOption, object> s_Values = new Dictionary<MovieConfigureValueOption, object>();

        public static event MovieConfigureValueChangedEventHandler MovieConfigureValueChanged;

        /// <summary>Sets a value without reporting it (the value the dialog opens with).</summary>
        public static void SetValue(MovieConfigureValueOption option, object value)
        {
            s_Values[option] = value;
        }

        public static object GetValue(MovieConfigureValueOption option)
        {
            object value;
            return s_Values.TryGetValue(option, out value) ? value : null;
        }

        /// <summary>Sets a value edited on a page and reports the change.</summary>
        protected void ChangeValue(MovieConfigureValueOption option, object value)
        {
            object old = GetValue(option);
            if (object.Equals(old, value))
            {
                return;
            }
            s_Values[option] = value;
            MovieConfigureValueChangedEventHandler handler = MovieConfigureValueChanged;
            if (handler != null)
            {
                handler(this, new MovieConfigureValueChangedEventArgs(option, value));
            }
        }
    }
}
