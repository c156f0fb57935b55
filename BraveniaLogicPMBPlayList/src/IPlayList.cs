/*
 * Declares a parsed playlist's setup and two data steps: PrepareData fills the contents tray,
 * media IDs and files to convert through ref lists, and CreatePlayList takes the first two with a
 * PlaylistData; both return PROJECT_ERROR.
 */
using System.Collections;
using System.Windows.Threading;

using Bravenia.Logic.ProjectManagement;
using Temujin.Model;

namespace Bravenia.Logic.PMBPlayList
{
    /// <summary>
    /// 解析したPMBのプレイリスト
    /// </summary>
    public interface IPlayList
    {
        void SetProjectManager(IProjectManager pProjectManager);

        void SetDispatcher(Dispatcher dispatcher);

        void SetIsCancel(bool isCancel);

        PROJECT_ERROR PrepareData(ref ArrayList contentsTray, ref ArrayList mediaId, ref ArrayList needConvertFileList);

        PROJECT_ERROR CreatePlayList(ArrayList contentsTray, ArrayList mediaId, PlaylistData pPlaylistData);

        bool GetDataList(out ArrayList dataList);
    }
}
