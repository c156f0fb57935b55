/*
 * A user control exposing left, centre and right images as dependency properties that its XAML can
 * bind to. Each property starts as null, and each CLR setter writes only when the new value
 * differs from the current one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Bravenia.UI.Base
{
#warning Surpress Wza CA 1063 and Re1001 for generated class due to bug
#pragma warning disable 1001
#pragma warning disable 1063
    public partial class BackgroundRectangle : System.Windows.Controls.UserControl
    {

        public BackgroundRectangle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered under the name LeftImage with a null default, so the left slot shows nothing
        /// until an image is assigned.
        /// </summary>
        private static readonly DependencyProperty LeftImageProperty = DependencyProperty.Register("LeftImage", typeof(ImageSource), typeof(BackgroundRectangle), new PropertyMetadata(null));

        public ImageSource LeftImage
        {
            get
            {
                return (ImageSource)GetValue(LeftImageProperty);
            }

            set
            {
                // The comparison is by reference: assigning the same ImageSource instance again
                // skips SetValue. Bindings and XAML set the value through SetValue directly, so
                // this check applies only to assignments made in code.
                if ((ImageSource)GetValue(LeftImageProperty) != value)
                {
                    SetValue(LeftImageProperty, value);
                }
            }
        }

        /// <summary>
        /// Same pattern as LeftImage for the centre image.
        /// </summary>
        private static readonly DependencyProperty CenterImageProperty = DependencyProperty.Register("CenterImage", typeof(ImageSource), typeof(BackgroundRectangle), new PropertyMetadata(null));

        public ImageSource CenterImage
        {
            get
            {
                return (ImageSource)GetValue(CenterImageProperty);
            }

            set
            {
                if ((ImageSource)GetValue(CenterImageProperty) != value)
                {
                    SetValue(CenterImageProperty, value);
                }
            }
        }

        /// <summary>
        /// Same pattern as LeftImage for the right image.
        /// </summary>
        private static readonly DependencyProperty RightImageProperty = DependencyProperty.Register("RightImage", typeof(ImageSource), typeof(BackgroundRectangle), new PropertyMetadata(null));

        public ImageSource RightImage
        {
            get
            {
                return (ImageSource)GetValue(RightImageProperty);

            }

            set
            {
                if ((ImageSource)GetValue(RightImageProperty) != value)
                {
                    SetValue(RightImageProperty, value);
                }
            }
        }
        
    }
}
#pragma warning restore
