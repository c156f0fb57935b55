using System;
using System.Collections;
using System.Collections.ObjectModel;
using Bravenia.Model;
using Bravenia.Utility;
using Chapter = Bravenia.Model.Chapter;

namespace Bravenia.UI.Base.DiscPreviewData
{
    /// <summary>
    /// The contents of a preview's play command as the files the players play (the preview pages'
    /// BDJSettingDiscPreviewContenDef / HDMVSettingDiscPreviewContenDef): each content's source
    /// file; a movie with its chapters, each running from its start frame to one frame before the
    /// next (the last to the out point), all shifted by the in point, or as one chapter from the in
    /// to the out point when the menu gives none; a picture with its rotation.
    /// </summary>
    internal static class DiscPreviewContents
    {
        public static ArrayList ToMediaFiles(Collection<PartsContenDef> contentDefs)
        {
            if (contentDefs == null || contentDefs.Count == 0)
            {
                return null;
            }
            ArrayList mediaFiles = new ArrayList();
            foreach (PartsContenDef contentDef in contentDefs)
            {
                MediaFileProperty file = new MediaFileProperty();
                file.ID = (int)contentDef.ContentID;
                file.FileFullPath = contentDef.SourcePath;
                file.InPointFrame = contentDef.InPointFrame;
                file.OutPointFrame = contentDef.OutPointFrame;
                file.IsSetTo3D = contentDef.IsSetTo3D;
                file.ManualSet3DType = contentDef.ManualSet3DType;
                PartsContenDefMovie movie = contentDef as PartsContenDefMovie;
                if (contentDef.ResourceType == SourceType.Movie)
                {
                    file.Type = FileType.Movie;
                    if (movie != null && movie.ChaptersList.Count > 0)
                    {
                        for (int i = 0; i < movie.ChaptersList.Count; i++)
                        {
                            Chapter chapter = new Chapter();
                            chapter.StartPosition = Convert.ToInt64(movie.ChaptersList[i].startFrame) + contentDef.InPointFrame;
                            chapter.EndPosition = (i == movie.ChaptersList.Count - 1)
                                ? contentDef.OutPointFrame
                                : Convert.ToInt64(movie.ChaptersList[i + 1].startFrame) - 1 + contentDef.InPointFrame;
                            chapter.ThumbnailFrameNum = movie.ChaptersList[i].thumbnailFrame;
                            chapter.CutState = true;
                            file.ChapterList.Add(chapter);
                        }
                    }
                    else
                    {
                        Chapter chapter = new Chapter();
                        chapter.StartPosition = contentDef.InPointFrame;
                        chapter.EndPosition = contentDef.OutPointFrame;
                        chapter.CutState = true;
                        file.ChapterList.Add(chapter);
                    }
                }
                else
                {
                    file.Type = FileType.Still;
                    PartsContenDefStill still = contentDef as PartsContenDefStill;
                    if (still != null)
                    {
                        file.Direction = still.RotatePic;
                    }
                }
                mediaFiles.Add(file);
            }
            return mediaFiles;
        }
    }
}
