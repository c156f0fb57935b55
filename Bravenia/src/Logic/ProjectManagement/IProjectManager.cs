using System.Collections;
using Bravenia;
using Temujin.Model;
using System.Windows.Threading;

namespace Bravenia.Logic.ProjectManagement
{
	/// <summary>
	/// プロジェクトサービス提供者インターフェース
	/// </summary>
	public interface IProjectManager
	{
		/// <summary>
		/// Read Project
		/// </summary>
		/// <param name="filePath">「TemujinPrj」</param>
		/// <param name="needConvertedFileList">「ファイルトブル」</param>
		PROJECT_ERROR ReadOnimushaProject(string filePath, ref ArrayList needConvertedFileList);

		/// <summary>
		/// Read Project
		/// </summary>
		/// <param name="filePath">「TemujinPrj」</param>
		/// <param name="needConvertedFileList">「ファイルトブル」</param>
		PROJECT_ERROR ReadCtdeProject(string filePath, ref ArrayList needConvertedFileList);

        /// <summary>
        /// Read Project
        /// </summary>
        /// <param name="filePath">「TemujinPrj」</param>
        /// <param name="needConvertedFileList">「ファイルトブル」</param>
        PROJECT_ERROR ReadCtdProject(string filePath, ref ArrayList needConvertedFileList);


        /// <summary>
		/// CreateAnotherProject
		/// </summary>
		void CreateAnotherProject();


		/// <summary>
		/// Save Project
		/// </summary>
		/// <param name="filePath">「TemujinPrj」</param>
		PROJECT_ERROR SaveProject(string filePath);


		/// <summary>
		/// プロジェクトデータを返す
		/// </summary>
		/// <returns>「プロジェクトデータ」</returns>
		TemujinProjectData GetProjectData();


		/// <summary>
		/// メニューデータを返す
		/// </summary>
		/// <returns>「メニューデータ」</returns>
		ContentsModel GetContentsModel();

		/// <summary>
		/// Cancels (or lets go on) the reading of the project under way.
		/// </summary>
		void SetReadState(bool isCancel);

		/// <summary>
		/// ディックデータを返す
		/// </summary>
		/// <returns>「ディックデータ」</returns>
		DiscModel GetDiscModel();


		/// <summary>
		/// IfHavingProjectDataMethod
		/// </summary>
		bool IsHavingProjectData();

		/// <summary>
		/// ManageConvertedFile
		/// </summary>
		/// <param name="fileTable">「ファイルトブル」</param>
		bool ManageConvertedFile(Hashtable fileTable);

		/// <summary>
		/// IfVecFile
		/// </summary>
		/// <param name="filePath">「ファイルのパス」</param>
		bool IfVecFile(string filePath);

		/// <summary>
		/// プロジェクトファイルのタイプを判別（追加メソッド）
		/// </summary>
		/// <param name="filePath">ファイルのパス</param>
		/// <param name="flag">前の古いプロジェクトがすでに変換済みかどうかのフラグ</param>
		PROJECT_TYPE IfOnimushaFile(string filePath, ref bool flag);

		/// <summary>
		/// UIスレッドのあるDispatcherを設定
		/// </summary>
		bool SetDispatcher(Dispatcher uiDispatcher);

        /// <summary>
        /// Classifies the file at filePath as one of the PROJECT_TYPE values, so callers can handle
        /// a missing or damaged file (FILE_NOT_EXIST, FILE_RUINED) before choosing a Read method.
        /// flag is passed by ref because its value is set by the implementation, alongside the
        /// return value, rather than only read.
        /// </summary>
        PROJECT_TYPE JudgeProjectType(string filePath, ref bool flag);

		/// <summary>
		/// JudgeProjectType as the editor's main window asks it: also tells how many converted
		/// files of an older project are listed but no longer edited (their caches are dropped
		/// before the read).
		/// </summary>
		PROJECT_TYPE JudgeProjectType(string filePath, ref bool flag, ref int unEditedConvertedFileCount);

		/// <summary>Reports the progress of the next project read to the dialog.</summary>
		void AttachProgressObj(Bravenia.Model.ProgressInfo progress);

		/// <summary>Appends the web album playlists (OnlinePlayList) of the project read last.</summary>
		void GetOnlinePlaylist(ArrayList onlinePlaylists);

		/// <summary>Adds the files of a ClickToDvd project into a playlist of the open project.</summary>
		PROJECT_ERROR ReadCtdProjectVEC(string filePath, Bravenia.Model.PlaylistData playlistData, ref ArrayList needConvertedFileList);

		/// <summary>The files read by the last ReadCtdProjectVEC.</summary>
		ArrayList GetVECData();
	}

	/// <summary>
	/// プロジェクトエラー
	/// </summary>
	public enum PROJECT_ERROR
	{
		/// <summary>成功</summary>
		SUCCESS = 0,
		NO_ERROR = SUCCESS,

		/// <summary>ファイルを作れない</summary>
		CANT_ACCESS_AND_WRITE_FOLDER = 1,
		/// <summary>Diskの空き容量が足りない </summary>
		NOT_ENOUGH_SPACE_FOR_PROJECT_FILE = 2,

		/// <summary>プロジェクトファイルが開けない </summary>
		CANT_OPEN_PROJECT_FILE = 3,

		/// <summary>ファイルが探せない</summary>
		CANT_FIND_FILES = 4,

		/// <summary>PALとNTSCが異なる旧プロジェクトファイル</summary>
		DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN = 5,
		PROJECT_DIFFERENT_NTSC_PAL = DIFFERENT_NTSC_PAL_OLD_PROJECT_FILE_OPEN,

		/// <summary>テンプレートのパスが合わないの旧プロジェクトファイル</summary>
		NOT_FIND_TEMPLATE_OLD_PROJECT_FILE_OPEN = 6,

		/// <summary>なんかエラってる</summary>
		PROJECT_ERROR_UNKNOWN = 7,
		UNKNOWN_ERROR = PROJECT_ERROR_UNKNOWN,

		/// <summary>Names of the playlist import (008)</summary>
		PTE_ERR_NONE = SUCCESS,
		PTE_ERR_CORRUPTED_FILES = CANT_OPEN_PROJECT_FILE,
		PTE_ERR_GENERALERROR = PROJECT_ERROR_UNKNOWN,

		/// <summary>Names the editor's main window and material tray (010) use</summary>
		FILE_LIST_IS_NOT_EXIST = CANT_FIND_FILES,
		INVALID_PROJECT = CANT_OPEN_PROJECT_FILE,
		PROJECT_INCORRECT_FORMAT = CANT_OPEN_PROJECT_FILE,
		/// <summary>Read, but some of its files could not be taken in</summary>
		PARTIAL_SUCCESS = 8,
		/// <summary>Saved by a newer version this one cannot read</summary>
		VERSION_NOT_SURPPORT = 9,
		/// <summary>The version written in the project cannot be told</summary>
		VERSION_ERROR = 10,
		/// <summary>Saved by a newer version; read after taking its settings down to this one's</summary>
		VERSION_CHANGEADJUST = 11
	}

	/// <summary>
	/// プロジェクトのタイプ（追加）
	/// </summary>
	public enum PROJECT_TYPE
	{
		/// <summary>
		/// テムジン保存のファイル
		/// </summary>
		TEMUJIN = 0,
		CTDEPROJECT = TEMUJIN,

		/// <summary>
		/// オニムシャDVD RECORDE保存のファイル
		/// </summary>
		ONIMUSHA = 1,
		ONIMUSHAPROJECT = ONIMUSHA,

		/// <summary>
		/// クリックトゥーDVD保存のファイル
		/// </summary>
		CLICKTODVD = 2,
		/// <summary>A ClickToDvd project: it names no disc type, the user chooses one (010)</summary>
		DISCPROJECT = CLICKTODVD,

		/// <summary>
		/// 上記以外のファイル
		/// </summary>
		OTHER = 3,

		/// <summary>
		/// ファイルが存在しない
		/// </summary>
		FILE_NOT_EXIST = 4,

		/// <summary>
		/// ファイルが壊れている場合
		/// </summary>
		FILE_RUINED = 5,

		/// <summary>
		/// A project of the online disc service (010 keeps the preview open for it); this program
		/// makes none, so JudgeProjectType never returns it
		/// </summary>
		ONLINEDISCPROJECT = 6
	}

    /// <summary>
    /// Internal, so only code in this assembly can use it, unlike the public PROJECT_TYPE. Its
    /// values overlap PROJECT_TYPE numerically (0 and 1), so the two enums must not be cast into
    /// each other; ClickToDvdProject is 0 here while TEMUJIN is 0 there.
    /// </summary>
    internal enum ProjectType
    {
        /// <summary>
        /// CtdeProject
        /// </summary>
        ClickToDvdProject = 0,

        /// <summary>
        /// CtdeProject(for HDV, 2.8)
        /// </summary>
        ClickToDvdHdvProject = 1
    }
}
