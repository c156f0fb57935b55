/*
 * A Button subclass adding three dependency properties that templates and styles can bind to: a
 * normal triangle image, a disabled triangle image and a context-menu-open flag. Each defaults to
 * null or false. The CLR setters write only when the new value differs from the current one.
 */
using System.Windows;
using System.Windows.Controls;

namespace Briradex.PoolBar.Area.Preview
{
    public class TriangleButton : Button
    {
        /// <summary>
        /// Registered under the name TriangleImage, which XAML bindings and setters use, so
        /// renaming the string breaks them.
        /// </summary>
        private static DependencyProperty TriangleImageProperty = DependencyProperty.Register(
            "TriangleImage",
            typeof(System.Windows.Media.ImageSource),
            typeof(TriangleButton),
            new PropertyMetadata(null));

        public System.Windows.Media.ImageSource TriangleImage
        {
            get
            {
                return (System.Windows.Media.ImageSource)GetValue(TriangleImageProperty);
            }
            set
            {
                // Images are compared by reference, so assigning the same image object again skips
                // SetValue; bindings and XAML setters call SetValue directly and bypass this
                // wrapper.
                if ((System.Windows.Media.ImageSource)GetValue(TriangleImageProperty) != value)
                {
                    SetValue(TriangleImageProperty, value);
                }
            }
        }

        private static DependencyProperty DisableTriangleImageProperty = DependencyProperty.Register(
            "DisableTriangleImage",
            typeof(System.Windows.Media.ImageSource),
            typeof(TriangleButton),
            new PropertyMetadata(null));

        public System.Windows.Media.ImageSource DisableTriangleImage
        {
            get
            {
                return (System.Windows.Media.ImageSource)GetValue(DisableTriangleImageProperty);
            }
            set
            {
                if ((System.Windows.Media.ImageSource)GetValue(DisableTriangleImageProperty) != value)
                {
                    SetValue(DisableTriangleImageProperty, value);
                }
            }
        }

        /// <summary>
        /// Uses FrameworkPropertyMetadata, unlike the image properties, but with only a false
        /// default and no extra flags.
        /// </summary>
        private static DependencyProperty IsContextMenuOpenProperty = DependencyProperty.Register(
            "IsContextMenuOpen",
            typeof(bool),
            typeof(TriangleButton),
            new FrameworkPropertyMetadata(false));

        public bool IsContextMenuOpen
        {
            get
            {
                return (bool)GetValue(IsContextMenuOpenProperty);
            }
            set
            {
                // A local value is set only when the flag actually changes.
                if ((bool)GetValue(IsContextMenuOpenProperty) != value)
                {
                    SetValue(IsContextMenuOpenProperty, value);
                }
            }
        }
    }

}
