/*
 * A user control that exposes three image slots (left, centre and right) as dependency properties,
 * so XAML can bind and style them. Each slot defaults to null. Each slot is read and written
 * through a CLR wrapper that skips SetValue when the new image is the same object as the current
 * one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Briradex.PoolBar.Area.Preview
{
    /// <summary>
    /// BackgroundRectangle.xaml の相互作用ロジック
    /// </summary>
    public partial class BackgroundRectangle : UserControl
    {
        public BackgroundRectangle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The registered name "LeftImage" must match the wrapper property below for XAML to
        /// resolve it. The owner type ties the property to this control, and the metadata sets the
        /// default to null.
        /// </summary>
        private static DependencyProperty LeftImageProperty = DependencyProperty.Register(
            "LeftImage" , 
            typeof( ImageSource ),
            typeof( BackgroundRectangle ),
            new PropertyMetadata( null )
        );

        private static DependencyProperty CenterImageProperty = DependencyProperty.Register(
            "CenterImage" ,
            typeof( ImageSource ),
            typeof( BackgroundRectangle ),
            new PropertyMetadata( null )
        );

        private static DependencyProperty RightImageProperty = DependencyProperty.Register(
            "RightImage" ,
            typeof( ImageSource ),
            typeof( BackgroundRectangle ),
            new PropertyMetadata( null )
        );

        /// <summary>
        /// WPF bindings, styles and animations set the value through the DependencyProperty
        /// directly. So this wrapper's setter, including its equality check, runs only when code
        /// assigns the property.
        /// </summary>
        public ImageSource LeftImage
        {
            get { return (ImageSource)GetValue(LeftImageProperty); }
            set
            {
                // The comparison is by reference, since ImageSource does not redefine !=.
                // Reassigning the same image therefore skips SetValue and raises no change
                // notification.
                if ( (ImageSource)GetValue(LeftImageProperty) != value )
                {
                    SetValue( LeftImageProperty, value );
                }
            }
        }
        public ImageSource CenterImage
        {
            get { return (ImageSource)GetValue(CenterImageProperty); }
            set
            {
                if ( (ImageSource)GetValue(CenterImageProperty) != value )
                {
                    SetValue( CenterImageProperty, value );
                }
            }
        }
        public ImageSource RightImage
        {
            get { return (ImageSource)GetValue(RightImageProperty); }
            set 
            {
                if ( (ImageSource)GetValue(RightImageProperty) != value )
                {
                    SetValue( RightImageProperty, value );
                }
            }
        }
    }
}
