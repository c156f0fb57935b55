using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Poolbar.DataSource.ProjectData;
using Poolbar.EngineFacade;

namespace PbCore
{
    /// <summary>
    /// The material tray: the material added to the project, in the tray's order, with movies that
    /// can be split into scenes of a set length.
    /// </summary>
    public static class PbMaterialMgr
    {
        /// <summary>
        /// The most thumbnails the tray shows.
        /// </summary>
        private const int THUMBNAIL_MAX = 1000;

        private static MaterialCollection m_Materials = new MaterialCollection();

        private static event ExtendIntervalChangedEventHandler ExtendIntervalChanged;

        /// <summary>
        /// The material the preview plays.
        /// </summary>
        public static IMaterialAdvanceBase CurrentPlayMaterial { get; private set; }

        /// <summary>
        /// Set when 3D (MVC) material was added.
        /// </summary>
        private static bool IsMVC;

        /// <summary>
        /// True while the tray does not follow the thumbnails drawn.
        /// </summary>
        private static bool IsPtListenPaused;

        public static MaterialCollection GetMaterialCollection()
        {
            return m_Materials;
        }

        public static int GetMaterialNum()
        {
            return m_Materials.Count;
        }

        /// <summary>
        /// Adds the file to the project; null with the engine's error when it cannot be added.
        /// The item is not put into the tray.
        /// </summary>
        public static MaterialAdvanceBase AddMaterial(string fileName, out FacadeException exception)
        {
            exception = null;
            IMaterial material = PbFacadeManager.CreateFacade().AddMaterial(PbProjectMgr.CurrentProject, fileName);
            if (null == material)
            {
                exception = new FacadeException(ErrorId.FILE_NOT_EXSIT);
                return null;
            }
            return CreateMaterialAdvance(material);
        }

        /// <summary>
        /// The tray's item for the material: a photo or a movie.
        /// </summary>
        public static MaterialAdvanceBase CreateMaterialAdvance(IMaterial material)
        {
            if (FileChecker.CheckFile(material.Filename, FileType.Material) && IsPicture(material.Filename))
            {
                return new StillPicture(material);
            }
            return new Animation(material);
        }

        public static void RemoveMaterial(IMaterialAdvanceBase material)
        {
            if (null == material)
            {
                return;
            }
            IAnimation animation = material as IAnimation;
            if (null != animation && animation.IsExtend)
            {
                CloseOneAnimation(animation, PBEnvironment.AnimationExtendInterval);
            }
            m_Materials.Remove(material);
            PbFacadeManager.CreateFacade().RemoveMaterial(PbProjectMgr.CurrentProject, material.Material);
        }

        /// <summary>
        /// Empties the tray and the project's material.
        /// </summary>
        public static void RemoveClearMaterial()
        {
            foreach (IMaterialAdvanceBase material in new List<IMaterialAdvanceBase>(m_Materials))
            {
                if (null != PbProjectMgr.CurrentProject)
                {
                    PbFacadeManager.CreateFacade().RemoveMaterial(PbProjectMgr.CurrentProject, material.Material);
                }
            }
            m_Materials.Clear();
            CurrentPlayMaterial = null;
        }

        public static void BindingItemsControl(ItemsControl control)
        {
            if (null != control)
            {
                control.ItemsSource = m_Materials;
            }
        }

        public static void SortMaterial(string propertyName, ItemCollection items, MaterialSortMode mode)
        {
            items.SortDescriptions.Clear();
            items.SortDescriptions.Add(new SortDescription(propertyName, ListSortDirection.Descending));
        }

        public static void SetCurrentPlayMaterial(IMaterialAdvanceBase material)
        {
            CurrentPlayMaterial = material;
        }

        /// <summary>
        /// Gives the project its material in the tray's order, the scenes of split movies left out.
        /// </summary>
        public static void SaveAllPriority()
        {
            Poolbar.EngineFacade.Project project = PbProjectMgr.CurrentProject as Poolbar.EngineFacade.Project;
            if (null == project)
            {
                return;
            }
            project.Materials.Clear();
            foreach (IMaterialAdvanceBase material in m_Materials)
            {
                IAnimation animation = material as IAnimation;
                if (null == animation || ReferenceEquals(animation.Header, animation))
                {
                    project.Materials.Add(material.Material);
                }
            }
        }

        public static void TurnLeft(IStillPicture picture)
        {
            Turn(picture, 270);
        }

        public static void TrunRight(IStillPicture picture)
        {
            Turn(picture, 90);
        }

        public static void ResetIsMVC()
        {
            IsMVC = false;
        }

        public static void PauseMateralPtListen(bool pause)
        {
            IsPtListenPaused = pause;
        }

        /// <summary>
        /// The analysis of the added material (faces, motion) comes from the engine; it gives
        /// none here, so there is nothing to fill.
        /// </summary>
        public static void FillSamuraiDataAfterAdd(IMaterialAdvanceBase material)
        {
        }

        #region split movies

        /// <summary>
        /// Sets the scene length of split movies, in milliseconds.
        /// </summary>
        public static void SetExtendInternal(ulong milliseconds)
        {
            ulong old = PBEnvironment.AnimationExtendInterval;
            PBEnvironment.AnimationExtendInterval = milliseconds;
            ExtendIntervalChangedEventHandler handler = ExtendIntervalChanged;
            if (null != handler)
            {
                handler(new ExtendIntervalChangedEventArgs(old));
            }
        }

        public static void RegisteExtendIntervalChanged(ExtendIntervalChangedEventHandler handler)
        {
            ExtendIntervalChanged += handler;
        }

        public static void UnRegisteExtendIntervalChanged(ExtendIntervalChangedEventHandler handler)
        {
            ExtendIntervalChanged -= handler;
        }

        /// <summary>
        /// True when splitting the movie would put more thumbnails in the tray than it shows.
        /// </summary>
        public static bool IsBeyondThumbnailMax(IAnimation animation)
        {
            return m_Materials.Count + SceneSplitter.Split(animation.Timelength, PBEnvironment.AnimationExtendInterval).Count > THUMBNAIL_MAX;
        }

        /// <summary>
        /// Shows the movie split into scenes of the given length, right after it.
        /// </summary>
        public static void ExtendOneAnimation(IAnimation animation, ulong milliseconds)
        {
            Animation header = animation.Header as Animation;
            if (null == header || header.IsExtend)
            {
                return;
            }
            int at = m_Materials.IndexOf(header);
            List<IRange> scenes = SceneSplitter.Split(header.Timelength, milliseconds);
            for (int i = 0; i < scenes.Count; i++)
            {
                m_Materials.Insert(at + 1 + i, new Animation(header, scenes[i], i == scenes.Count - 1));
            }
            header.IsExtend = true;
            header.AnimationExtendType = AnimationExtendType.ANIMATIONEXTENDTYPE_HEADER;
        }

        /// <summary>
        /// Shows the movie as one item again.
        /// </summary>
        public static void CloseOneAnimation(IAnimation animation, ulong milliseconds)
        {
            Animation header = animation.Header as Animation;
            if (null == header)
            {
                return;
            }
            foreach (IMaterialAdvanceBase material in new List<IMaterialAdvanceBase>(m_Materials))
            {
                IAnimation scene = material as IAnimation;
                if (null != scene && !ReferenceEquals(scene, header) && ReferenceEquals(scene.Header, header))
                {
                    m_Materials.Remove(scene);
                }
            }
            header.IsExtend = false;
            header.AnimationExtendType = AnimationExtendType.EXTEND_OFF;
        }

        public static void CloseAllExtendWhenExitApp()
        {
            foreach (IMaterialAdvanceBase material in new List<IMaterialAdvanceBase>(m_Materials))
            {
                IAnimation animation = material as IAnimation;
                if (null != animation && ReferenceEquals(animation.Header, animation) && animation.IsExtend)
                {
                    CloseOneAnimation(animation, PBEnvironment.AnimationExtendInterval);
                }
            }
        }

        #endregion

        private static bool IsPicture(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            return ".jpg" == extension || ".jpeg" == extension || ".png" == extension || ".bmp" == extension
                || ".gif" == extension || ".tif" == extension || ".tiff" == extension;
        }

        private static void Turn(IStillPicture picture, int degrees)
        {
            StillPicture still = picture as StillPicture;
            if (null == still)
            {
                return;
            }
            still.Rotation = (still.Rotation + degrees) % 360;
            BitmapSource image = still.ImageSource as BitmapSource;
            if (null != image)
            {
                still.ThumbnailImage = new TransformedBitmap(image, new RotateTransform(degrees));
            }
        }
    }
}
