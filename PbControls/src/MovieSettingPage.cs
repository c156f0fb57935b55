/*
 * Builds its controls in code. Each one starts from the shared static value read with GetValue,
 * and each edit goes back through ChangeValue, which reports it. Opening values are set before any
 * change handler is attached, so they are not reported. Length is stored in milliseconds but shown
 * and typed in whole seconds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Poolbar.DataSource.ProjectData;

namespace PbControls
{
    /// <summary>The one page of the movie setting dialog: aspect, length, music voice, order of the materials and music mix rate.</summary>
    internal class MovieSettingPage : MovieConfigureBasePage
    {
        public MovieSettingPage(bool isTemplateView)
        {
            StackPanel panel = new StackPanel();
            panel.Margin = new Thickness(10);

            ComboBox aspect = AddCombo(panel, "Aspect", MovieAspectConverter.Names, GetValue(MovieConfigureValueOption.MovieAspect));
            // Outside template view the aspect is shown but cannot be changed.
            aspect.IsEnabled = isTemplateView;
            // Reports the selected name string, such as "4:3", not an AspectType.
            aspect.SelectionChanged += delegate { ChangeValue(MovieConfigureValueOption.MovieAspect, aspect.SelectedItem); };

            TextBox length = new TextBox();
            object lengthValue = GetValue(MovieConfigureValueOption.MovieLength);
            // Stored milliseconds are shown as whole seconds: 95500 shows "95", since integer
            // division drops the rest. A missing value shows "0".
            length.Text = lengthValue == null ? "0" : (Convert.ToInt64(lengthValue) / 1000).ToString();
            length.TextChanged += delegate
            {
                long seconds;
                // Text that is not a number, or is negative, is not reported; the stored value
                // keeps the last valid entry. For example, "12" stores 12000.
                if (long.TryParse(length.Text, out seconds) && seconds >= 0)
                {
                    ChangeValue(MovieConfigureValueOption.MovieLength, seconds * 1000);
                }
            };
            panel.Children.Add(new Label { Content = "Length (seconds)" });
            panel.Children.Add(length);

            ComboBox voice = AddCombo(panel, "Music", Enum.GetValues(typeof(VoiceType)), GetValue(MovieConfigureValueOption.MusicVoice));
            voice.SelectionChanged += delegate { ChangeValue(MovieConfigureValueOption.MusicVoice, voice.SelectedItem); };

            ComboBox order = AddCombo(panel, "Order", Enum.GetValues(typeof(TacticOrderOfMaterials)), GetValue(MovieConfigureValueOption.TacticOrder));
            order.SelectionChanged += delegate { ChangeValue(MovieConfigureValueOption.TacticOrder, order.SelectedItem); };

            Slider mix = new Slider();
            mix.Minimum = 0;
            mix.Maximum = 100;
            // Snapping to ticks of 1 keeps the value a whole number from 0 to 100, so the uint
            // cast at the ValueChanged handler drops nothing.
            mix.IsSnapToTickEnabled = true;
            mix.TickFrequency = 1;
            object mixValue = GetValue(MovieConfigureValueOption.MixRate);
            mix.Value = mixValue == null ? 0 : Convert.ToDouble(mixValue);
            mix.ValueChanged += delegate { ChangeValue(MovieConfigureValueOption.MixRate, (uint)mix.Value); };
            panel.Children.Add(new Label { Content = "Music mix rate" });
            panel.Children.Add(mix);

            Content = panel;
        }

        private static ComboBox AddCombo(Panel panel, string label, System.Collections.IEnumerable items, object selected)
        {
            ComboBox box = new ComboBox();
            box.ItemsSource = items;
            // The selection is set before the caller attaches SelectionChanged, so the opening
            // choice is not reported.
            box.SelectedItem = selected;
            panel.Children.Add(new Label { Content = label });
            panel.Children.Add(box);
            return box;
        }
    }
}
