/*
 * Subclasses TextBlock without adding any members, so it behaves like one.
 */
using System.Windows;
using System.Windows.Controls;

namespace PbControls
{
    public class EnhancedTextBlock : TextBlock
    {
    }
}
