using System;
using System.Collections.ObjectModel;

namespace PbCore
{
    /// <summary>
    /// The material in the tray, in its order.
    /// </summary>
    public class MaterialAdvanceCollection : ObservableCollection<IMaterialAdvanceBase>
    {
        /// <summary>
        /// The movies in the tray (their scenes not counted).
        /// </summary>
        public int AnimationCount
        {
            get
            {
                int count = 0;
                foreach (IMaterialAdvanceBase material in this)
                {
                    IAnimation animation = material as IAnimation;
                    if (null != animation && ReferenceEquals(animation.Header, animation))
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// The movies shown split into scenes.
        /// </summary>
        public int ExpandAnimationCount
        {
            get
            {
                int count = 0;
                foreach (IMaterialAdvanceBase material in this)
                {
                    IAnimation animation = material as IAnimation;
                    if (null != animation && ReferenceEquals(animation.Header, animation) && animation.IsExtend)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public bool CheckMaterialExist(string fileName)
        {
            return null != FindMaterial(fileName);
        }

        /// <summary>
        /// The tray's item of the file (the movie itself for a split movie); null when it is not
        /// in the tray.
        /// </summary>
        public IMaterialAdvanceBase FindMaterial(string fileName)
        {
            foreach (IMaterialAdvanceBase material in this)
            {
                IAnimation animation = material as IAnimation;
                bool isScene = null != animation && !ReferenceEquals(animation.Header, animation);
                if (!isScene && string.Equals(material.Filename, fileName, StringComparison.OrdinalIgnoreCase))
                {
                    return material;
                }
            }
            return null;
        }
    }
}
