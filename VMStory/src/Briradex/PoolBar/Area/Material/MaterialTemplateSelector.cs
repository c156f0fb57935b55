/*
 * Chooses the data template for a material item from static templates held by MaterialArea: still
 * pictures get one template, animations get a simple or extended one by their style, and anything
 * else falls back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using PbCore;


namespace Briradex.PoolBar.Area.Material
{
    public class MaterialTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemp = null;

            // The still-picture test runs first, so an item implementing both interfaces gets the
            // still-picture template.
            if (item is IStillPicture)
            {
                dataTemp = MaterialArea.StillPictureTemplate;
            }
            else if (item is IAnimation)
            {
                if (((IAnimation)item).StyleEnum == AnimationStyleEnum.Simple)
                {
                    dataTemp = MaterialArea.AnimationTemplate;
                }
                else
                {
                    dataTemp = MaterialArea.AnimationExtendTemplate;
                }
            }

            // Also reached when the chosen static template is still null.
            if (null == dataTemp)
            {
                dataTemp = base.SelectTemplate(item, container);
            }
            return dataTemp;
        }
    }
}
