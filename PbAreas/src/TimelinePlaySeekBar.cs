using System.Windows;
using System.Windows.Controls;

namespace PbAreas
{
    public class TimelinePlaySeekBar : UserControl
    {
    }
}
