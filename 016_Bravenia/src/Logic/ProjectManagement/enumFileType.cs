namespace Bravenia.Logic.ProjectManagement
{
	/// <summary>
	/// enumFileTypeの概要の説明です。
	/// </summary>
	public enum enumFileType
    {
        /// <summary>
        /// 映像ファイルは変換が必要（素材aviとかm2vなど）
        /// </summary>
		NEED_CONVERTED = 0,
        /// <summary>
        /// 映像ファイルが存在しない
        /// </summary>
        CONTENT_NOT_EXIST = 1,
        /// <summary>
        /// テンプレートのBGMが存在しない
        /// </summary>
		TEMPLATE_BGM_NOT_EXIST = 2,
        /// <summary>
        /// 素材音楽が存在しない
        /// </summary>
		MUSIC_NOT_EXIST = 3
	}
}
