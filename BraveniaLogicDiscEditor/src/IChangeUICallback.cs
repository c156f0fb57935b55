/*
 * Receives loaded pictures by index, the loading thread, and a completion signal.
 */
using System.Windows.Media.Imaging;
using System.Threading;
namespace Bravenia.Logic.DiscEditor
{
    public interface IChangeUICallback
    {
        void LoadPicture(int i,BitmapSource bitmapImage);
        void BeginLoad(Thread p);
        void LoadPictureFinish();
    }
}
