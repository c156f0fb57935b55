using System;
using System.Collections;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PbCore
{
    /// <summary>
    /// Makes the thumbnails of materials: a still picture is decoded small from its file (frozen,
    /// so that the UI thread can use it), a video keeps the picture it already has. Each
    /// thumbnail is reported with its material.
    /// </summary>
    public class AttachImageTaskCommand : TaskCommand
    {
        private const int THUMBNAIL_WIDTH = 160;

        private readonly ArrayList m_AttachImageMaterialList = new ArrayList();

        /// <summary>The materials to make thumbnails for.</summary>
        public ArrayList AttachImageMaterialList
        {
            get { return m_AttachImageMaterialList; }
        }

        protected override void Execute()
        {
            foreach (object item in m_AttachImageMaterialList.ToArray())
            {
                if (IsStopped)
                {
                    return;
                }
                MaterialAdvanceBase material = item as MaterialAdvanceBase;
                if (material == null)
                {
                    continue;
                }
                OnTaskWorking(new AttachImageTaskWorkingEventArgs(material, MakeThumbnail(material)));
            }
        }

        private static ImageSource MakeThumbnail(MaterialAdvanceBase material)
        {
            if (material.Type == MaterialType.Picture)
            {
                try
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.DecodePixelWidth = THUMBNAIL_WIDTH;
                    image.UriSource = new Uri(material.Filename, UriKind.Absolute);
                    image.EndInit();
                    image.Freeze();
                    return image;
                }
                catch (Exception)
                {
                    // A picture that cannot be decoded keeps the picture it has.
                }
            }
            // Any other material keeps the picture it has (handed back untouched: it belongs to
            // the UI thread).
            return material.ImageSource;
        }
    }
}
