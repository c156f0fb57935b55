using System.Windows;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// An attached flag whose every change makes the element measure its layout again; a window
    /// flips it to force a new layout pass (after maximize or restore).
    /// </summary>
    public static class InvalidateMeasurePropertyManager
    {
        public static readonly DependencyProperty InvalidateMeasureProperty =
            DependencyProperty.RegisterAttached("InvalidateMeasure", typeof(bool), typeof(InvalidateMeasurePropertyManager),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static bool GetInvalidateMeasure(DependencyObject element)
        {
            return (bool)element.GetValue(InvalidateMeasureProperty);
        }

        public static void SetInvalidateMeasure(DependencyObject element, bool value)
        {
            element.SetValue(InvalidateMeasureProperty, value);
        }
    }
}
