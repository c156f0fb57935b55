using Poolbar.DataSource.ProjectData;

namespace PbCore
{
    public class StillPicture : MaterialAdvanceBase, IStillPicture
    {
        public StillPicture(IMaterial material)
            : base(material)
        {
        }

        /// <summary>
        /// How far the photo is turned clockwise, in degrees (0, 90, 180 or 270).
        /// </summary>
        public int Rotation { get; set; }

        public override MaterialType Type
        {
            get { return MaterialType.Picture; }
        }
    }
}
