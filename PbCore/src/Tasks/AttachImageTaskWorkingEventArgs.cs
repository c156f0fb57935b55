/*
 * Carries one finished thumbnail from the background thumbnail task, together with the material it
 * was made for.
 */
using System.Windows.Media;

namespace PbCore
{
    /// <summary>The thumbnail made for one material.</summary>
    public class AttachImageTaskWorkingEventArgs : TaskWorkingEventArgs
    {
        private readonly MaterialAdvanceBase m_Material;
        /// <summary>
        /// Either a frozen picture decoded on the worker thread, or the picture the material
        /// already had.
        /// </summary>
        private readonly ImageSource m_ImageSource;

        public AttachImageTaskWorkingEventArgs(MaterialAdvanceBase material, ImageSource imageSource)
        {
            m_Material = material;
            m_ImageSource = imageSource;
        }

        public MaterialAdvanceBase Material
        {
            get { return m_Material; }
        }

        public ImageSource ImageSource
        {
            get { return m_ImageSource; }
        }
    }
}
