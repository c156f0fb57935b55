/*
 * Handler for MovieConfigureBasePage.MovieConfigureValueChanged.
 */
namespace PbControls
{
    public delegate void MovieConfigureValueChangedEventHandler(object sender, MovieConfigureValueChangedEventArgs e);
}
