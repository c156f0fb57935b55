using System.Collections.Generic;
using Poolbar.DataSource.PMBData;
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.TemplateData;

namespace PbCore
{
    /// <summary>
    /// The scenes of the made timeline for the comment and scene screens: the scene picked, the
    /// comments (titles) with the copies that undo their changes, and the comments and dates
    /// read from the photo manager.
    /// </summary>
    public static class PbSourceMgr
    {
        private static SourceAdvanceCollection m_Sources;
        private static int m_CurrentIndex;

        /// <summary>
        /// The titles as they were when the comment screen opened, by scene.
        /// </summary>
        private static Dictionary<int, Title> m_OriginalTitles = new Dictionary<int, Title>();

        /// <summary>
        /// The scene whose copy CloneComment made last, after its title had changed; -1 for none.
        /// </summary>
        private static int m_ClonedAfterChange = -1;

        public static bool IsClosedTxtDlg { get; set; }

        /// <summary>
        /// The scenes of the project's timeline (empty before it is made).
        /// </summary>
        public static SourceAdvanceCollection GetSourceCollection()
        {
            if (null == m_Sources)
            {
                m_Sources = new SourceAdvanceCollection();
                IProject project = PbProjectMgr.CurrentProject;
                if (null != project && null != project.TimelineObject)
                {
                    for (int i = 0; i < project.TimelineObject.Count; i++)
                    {
                        ISource source = project.TimelineObject[i];
                        IMaterialAdvanceBase material = PbMaterialMgr.GetMaterialCollection().FindMaterial(source.VedioFile);
                        SourceType type = (null != material && MaterialType.Picture == material.Type) ? SourceType.PICTURE : SourceType.MOVIE;
                        m_Sources.Add(new SourceAdvance(source, i, type, material));
                    }
                }
            }
            return m_Sources;
        }

        /// <summary>
        /// Lets go of the scenes, so that they are read again from the next timeline.
        /// </summary>
        public static void ClearOldCollection()
        {
            m_Sources = null;
            m_CurrentIndex = 0;
            m_OriginalTitles.Clear();
        }

        /// <summary>
        /// No scene is playing or picked any more.
        /// </summary>
        public static void Clear()
        {
            if (null != m_Sources)
            {
                m_Sources.ClearPlayList();
            }
            m_CurrentIndex = 0;
        }

        public static SourceAdvance GetCurrentSource()
        {
            SourceAdvanceCollection sources = GetSourceCollection();
            return (m_CurrentIndex >= 0 && m_CurrentIndex < sources.Count) ? sources[m_CurrentIndex] : null;
        }

        public static int GetCurrentSourceIndex()
        {
            return m_CurrentIndex;
        }

        public static void SetCurrentSource(int index)
        {
            m_CurrentIndex = index;
        }

        /// <summary>
        /// Puts the material into the project's scene, shown from the given frame on.
        /// </summary>
        public static void ReplaceSource(IMaterialAdvanceBase material, SourceAdvance source, ulong startFrame, IMaterialAdvanceBase oldMaterial)
        {
            source.Source.VedioFile = material.Filename;
            source.Material = material;
            source.Type = (MaterialType.Picture == material.Type) ? SourceType.PICTURE : SourceType.MOVIE;
            source.ActiveRange = new ActiveRange(startFrame, startFrame * 1000 / Poolbar.EngineFacade.EngineFacade.FRAME_RATE);
        }

        #region thumbnails

        /// <summary>
        /// The engine draws the scenes' thumbnails; it draws none here, so there is nothing to
        /// start, hold or stop.
        /// </summary>
        public static void AttachImage(int start, int count)
        {
        }

        public static void SuspendAttachImage()
        {
        }

        public static void ResumeAttachImage()
        {
        }

        public static void StopAttachImage()
        {
        }

        #endregion

        #region comments

        /// <summary>
        /// Keeps a copy of the scene's title as it is now, unless one is kept already.
        /// </summary>
        public static void CloneComment(int index)
        {
            SourceAdvanceCollection sources = GetSourceCollection();
            if (index >= 0 && index < sources.Count)
            {
                m_ClonedAfterChange = m_OriginalTitles.ContainsKey(index) ? -1 : index;
                CloneTitleCollection(sources[index].Title, index, false);
            }
        }

        public static void CloneTitleCollection(ITitle title, int index)
        {
            CloneTitleCollection(title, index, false);
        }

        /// <summary>
        /// Keeps a copy of the title for the scene; with overwrite a kept copy is replaced.
        /// </summary>
        public static void CloneTitleCollection(ITitle title, int index, bool overwrite)
        {
            Title copy = title as Title;
            if (null != copy && (overwrite || !m_OriginalTitles.ContainsKey(index)))
            {
                m_OriginalTitles[index] = copy.Clone();
            }
        }

        /// <summary>
        /// The copy that CloneComment has just made of the changed title takes the size the title
        /// had; a copy kept from before the change already has it.
        /// </summary>
        public static void SetOriginalTextSize(int index, ulong size)
        {
            Title original;
            if (index == m_ClonedAfterChange && m_OriginalTitles.TryGetValue(index, out original))
            {
                original.TitleEx.TextSize = size;
            }
        }

        /// <summary>
        /// The changes stay: the kept copies become the titles as they now stand.
        /// </summary>
        public static void SaveTitleCollection()
        {
            KeepTitles();
        }

        /// <summary>
        /// The scenes get their kept titles back.
        /// </summary>
        public static void UndoTitleCollection()
        {
            SourceAdvanceCollection sources = GetSourceCollection();
            foreach (KeyValuePair<int, Title> original in m_OriginalTitles)
            {
                if (original.Key >= 0 && original.Key < sources.Count)
                {
                    sources[original.Key].Title = original.Value;
                }
            }
            KeepTitles();
        }

        /// <summary>
        /// Keeps a copy of each scene's title as it now stands, which the next opening of the
        /// comment screen gives back on cancel.
        /// </summary>
        private static void KeepTitles()
        {
            m_OriginalTitles.Clear();
            foreach (SourceAdvance source in GetSourceCollection())
            {
                CloneTitleCollection(source.Title, source.Index, true);
            }
        }

        /// <summary>
        /// Gives the other scenes of the same clip (same in and out points) the changed part of
        /// the scene's comment.
        /// </summary>
        public static void UpdateSameComment(int index, FontInfoType type)
        {
            SourceAdvanceCollection sources = GetSourceCollection();
            if (index < 0 || index >= sources.Count || null == sources[index].Title)
            {
                return;
            }
            ITitle title = sources[index].Title;
            for (int i = 0; i < sources.Count; i++)
            {
                ITitle other = sources[i].Title;
                if (i == index || null == other
                    || other.TitleEx.InOut.InPoint != title.TitleEx.InOut.InPoint
                    || other.TitleEx.InOut.OutPoint != title.TitleEx.InOut.OutPoint)
                {
                    continue;
                }
                switch (type)
                {
                    case FontInfoType.Font:
                        other.Font = title.Font;
                        break;
                    case FontInfoType.FontBlod:
                        other.TitleEx.IsBold = title.TitleEx.IsBold;
                        break;
                    case FontInfoType.FontItalic:
                        other.TitleEx.IsItalic = title.TitleEx.IsItalic;
                        break;
                    case FontInfoType.FontSize:
                        other.TitleEx.TextSize = title.TitleEx.TextSize;
                        break;
                    case FontInfoType.FontColor:
                        other.TitleEx.TextColor = title.TitleEx.TextColor;
                        break;
                    case FontInfoType.FontShadow:
                        other.TitleEx.ShadowColor = title.TitleEx.ShadowColor;
                        break;
                    default:
                        other.Description = title.Description;
                        sources[i].CommentInfo = sources[index].CommentInfo;
                        break;
                }
            }
        }

        /// <summary>
        /// Asks the engine for the photo manager's comments of every scene.
        /// </summary>
        public static void GetCommentFromPMB()
        {
            PbFacadeManager.CreateFacade().GetComments(PbProjectMgr.CurrentProject);
        }

        /// <summary>
        /// The engine reads the comments of every scene at once.
        /// </summary>
        public static void GetCurrentCommentFromPMB()
        {
            GetCommentFromPMB();
        }

        /// <summary>
        /// Every scene's comment becomes the date its file was shot, as the photo manager knows it.
        /// </summary>
        public static void GetDateTimeFromPMB()
        {
            foreach (SourceAdvance source in GetSourceCollection())
            {
                SetDateTimeFromPMB(source);
            }
        }

        public static void GetCurrentDateTimeFromPMB()
        {
            SourceAdvance source = GetCurrentSource();
            if (null != source)
            {
                SetDateTimeFromPMB(source);
            }
        }

        #endregion

        private static void SetDateTimeFromPMB(SourceAdvance source)
        {
            IPMBInfo info = PbFacadeManager.CreateHelperFacde().GetInfoFromPMB(source.VedioFile);
            if (null != info && !string.IsNullOrEmpty(info.DateTime))
            {
                source.CommentInfo = info.DateTime;
                source.Source.Title.Description = info.DateTime;
                source.Type = SourceType.PMB;
            }
        }
    }
}
