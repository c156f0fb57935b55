/*
 * A Button subclass that adds no members of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace PbControls
{
    public class LinkButton : Button
    {
    }
}
