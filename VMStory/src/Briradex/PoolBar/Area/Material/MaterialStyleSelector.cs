/*
 * Chooses a list item style from static styles on MaterialArea. Still pictures get
 * StillPictureStyle. Any other item is treated as an animation and gets the header style when its
 * extend type is header, or the expanded style otherwise.
 */
using System.Windows.Controls;
using System.Windows;
using PbResource;
using Poolbar.DataSource.ProjectData;
using PbCore;
using Poolbar.DataSource;


namespace Briradex.PoolBar.Area.Material
{
    /// <summary>
    /// 动态加载MaterialList的项Style
    /// </summary>
    public class MaterialStyleSelector : StyleSelector
    {
        #region StyleSelector Members

        public override Style SelectStyle(object item, DependencyObject container)
        {
            Style template = null;

            IStillPicture picture = item as IStillPicture;
            if (picture != null)
            {
                template = MaterialArea.StillPictureStyle;
            }
            else
            {
                // Items that are not still pictures are expected to be IAnimation, because the
                // cast result is used directly.
                IAnimation animation = item as IAnimation;
                if (animation.AnimationExtendType == PbCore.AnimationExtendType.ANIMATIONEXTENDTYPE_HEADER)
                {
                    template = MaterialArea.AnimationHeaderStyle;
                }
                else
                {
                    template = MaterialArea.AnimationExpandedStyle;
                }
            }

            return template;
        }
        #endregion
    }
}
