/*
 * Wraps an engine material for the tray: most properties read through to the wrapped material,
 * while the thumbnail is held here. Setting ThumbnailImage stores the picture and raises
 * PropertyChanged for ImageSource, so anything bound to ImageSource refreshes. Type is left to
 * subclasses. RecorderTicks turns the material's date text into a tick count.
 */
using System.ComponentModel;
using System.Windows.Media;
using Poolbar.DataSource.ProjectData;
using Poolbar.HelperFacade;

namespace PbCore
{
    /// <summary>
    /// The tray's item for one piece of material, carrying its thumbnail once it is drawn.
    /// </summary>
    public abstract class MaterialAdvanceBase : IMaterialAdvanceBase, ISamuraiItemBase, INotifyPropertyChanged
    {
        private IMaterial m_Material;
        private ImageSource m_ImageSource;

        protected MaterialAdvanceBase(IMaterial material)
        {
            m_Material = material;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IMaterial Material
        {
            get { return m_Material; }
        }

        public samurai_state SamuraiState { get; set; }

        public abstract MaterialType Type { get; }

        public ImageSource ImageSource
        {
            get { return m_ImageSource; }
        }

        /// <summary>
        /// Sets the thumbnail that ImageSource shows.
        /// </summary>
        public ImageSource ThumbnailImage
        {
            set
            {
                m_ImageSource = value;
                // The handler is copied first so that a subscriber leaving between the null check
                // and the call cannot make the call hit null.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    // The event names ImageSource rather than ThumbnailImage, because
                    // ThumbnailImage has no getter to bind to.
                    handler(this, new PropertyChangedEventArgs("ImageSource"));
                }
            }
        }

        public string Filename
        {
            get { return m_Material.Filename; }
        }

        public string DateTime
        {
            get { return m_Material.DateTime; }
            set { m_Material.DateTime = value; }
        }

        /// <summary>
        /// When it was shot, in ticks (0 when unknown); the tray sorts by it.
        /// </summary>
        public long RecorderTicks
        {
            get
            {
                System.DateTime shot;
                // The text is parsed with the invariant culture. Text that does not parse,
                // including a null date, gives 0 instead of throwing.
                return System.DateTime.TryParse(DateTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out shot) ? shot.Ticks : 0;
            }
        }

        public double Aspect
        {
            get { return m_Material.Aspect; }
        }

        public ulong Timelength
        {
            get { return m_Material.Timelength; }
        }
    }
}
