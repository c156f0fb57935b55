/*
 * Copies editing state from parsed VEC entries onto the matching items of a playlist.
 * ModifyVECMaterials does nothing until SetVECContents has supplied a non-empty list, and then
 * pairs each playlist item with every parsed entry that has the same path. Matching uses
 * PreConvertedPath when the playlist item has one and FileFullPath otherwise. Errors are
 * swallowed, so a failure partway through leaves earlier items updated and the rest unchanged.
 */
using System.Collections;

using Bravenia.Logic;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using System.Collections.ObjectModel;
using Temujin.Model;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// This class is for add overwriting function to VEC file
    /// </summary>
    public class VECXmlAnalysis
    {
        private ArrayList _vecContents = null;
        private PlaylistData _playlistData;

        public VECXmlAnalysis(PlaylistData playlistData)
        {
            _playlistData = playlistData;
        }

        /// <summary>
        /// 获取vec xml解析数据的集合，用于更改对应素材
        /// </summary>
        /// <param name="vecContents"></param>
        public void SetVECContents(ArrayList vecContents)
        {
            _vecContents = vecContents;
        }

        /// <summary>
        /// 更改视频ICON、章节图片、慢动作图标、是否显示ICON图片、素材播放时间、素材开始结束时间及素材是否启用编辑进行更改
        /// </summary>
        public void ModifyVECMaterials()
        {
            try
            {
                ObservableCollection<MediaFileProperty> mpvFile = _playlistData.ContentsData;
                if (_vecContents != null && mpvFile != null && _vecContents.Count > 0 && mpvFile.Count > 0)
                {
                    MediaFileProperty vecData = null;

                    for (int j = 0; j < mpvFile.Count; j++)
                    {
                        for (int i = 0; i < _vecContents.Count; i++)
                        {
                            // An element that is not a MediaFileProperty becomes null here, and
                            // the property access below then throws, ending the whole run in the
                            // outer catch.
                            vecData = _vecContents[i] as MediaFileProperty;

                            // Every matching entry is applied in turn, so when two parsed entries
                            // share a path, the values of the later one remain.
                            if (mpvFile[j].PreConvertedPath != null)
                            {
                                if (mpvFile[j].PreConvertedPath == vecData.PreConvertedPath)
                                {
                                    UpdateVECMaterial(mpvFile[j], vecData);
                                }
                            }
                            else if (mpvFile[j].FileFullPath == vecData.FileFullPath)
                            {
                                UpdateVECMaterial(mpvFile[j], vecData);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void UpdateVECMaterial(MediaFileProperty target, MediaFileProperty source)
        {
            try
            {
                // Counts, state and durations are overwritten outright, whatever the target held
                // before.
                target.CutCount = source.CutCount;                          // cut count
                target.PreCutCount = source.PreCutCount;
                target.State = source.State;                                // enable state
                target.Duration = source.Duration;                          // cut duration
                target.OriDuration = source.OriDuration;                    // original duration
                
                target.OutPointFrame = source.OutPointFrame; //变速后最大可裁剪时间

                // 3D is only ever switched on: a 3D source makes a non-3D target 3D with
                // SideBySide_Half, and a non-3D source leaves the target as it was.
                if (source.IsSetTo3D && !target.IsSetTo3D)
                {
                    target.IsSetTo3D = source.IsSetTo3D;
                    target.ManualSet3DType = "SideBySide_Half";
                }

                // Icons and chapters are replaced, not merged, because the target's lists are
                // cleared before the source's entries are added.
                target.PlayListIcons.Clear();
                foreach (PlaylistIcon icon in source.PlayListIcons)
                {
                    target.AddPlaylistIcon(icon);                           // add playlist icon
                }

                target.ChapterList.Clear();

                // 添加章节信息
                target.AddChapter(source.ChapterList);
                // 获取拍摄时间
                if (!string.IsNullOrEmpty(source.TakenTime))
                {
                    // A null or empty TakenTime in the source keeps the target's existing value.
                    target.TakenTime = source.TakenTime;
                }
            }
            catch
            {
            }
        }
    }
}
