namespace Bravenia.UI.Base.PreviewInlineEdit
{
	/// <summary>
	/// Common String Parameter
	/// </summary>
	internal static class CommonString
	{
		#region 定数

		/// <summary>
		/// Online作品にある場合の"PartOfOnlinePlayLists"文字列
		/// </summary>
		public const string PARTOFONLINEPLAYLISTS = "PartOfOnlinePlayLists";
		/// <summary>
		/// 通常作品にある場合の"PartOfPlayLists"文字列
		/// </summary>
		public const string PARTOFPLAYLISTS = "PartOfPlayLists";
		/// <summary>
		/// Online作品にある場合の"OnlineChapters"文字列
		/// </summary>
		public const string ONLINECHAPTERS = "OnlineChapters";
		/// <summary>
		/// 通常作品にある場合の"Chapters"文字列
		/// </summary>
		public const string CHAPTERS = "Chapters";

		/// <summary>
		/// ディスクトップ】コンテンツ選択時ポップアップ文言(初回起動時)
		/// </summary>
		public const string DISC_POPUP_STR_Scr_1_4_T_1 = "DISC_POPUP_STR_Scr-1_4-T-1";
		/// <summary>
		/// ディスクトップ】コンテンツ選択時ポップアップ文言（Onlineビューワレイアウトに切り替わった際）
		/// </summary>
		public const string DISC_POPUP_STR_Scr_1_4_C_1 = "DISC_POPUP_STR_Scr-1_4-C-1";
		/// <summary>
		/// ディスクトップ】OnlineチャプターList削除時ポップアップ文言
		/// </summary>
		public const string DISC_POPUP_STR_Scr_1_4_CT_1 = "DISC_POPUP_STR_Scr-1_4-CT-1";
		/// <summary>
		/// ディスクトップ】OnlineチャプターList削除時ポップアップ文言(Online作品)
		/// </summary>
		public const string DISC_POPUP_STR_Scr_1_4_CT_2 = "DISC_POPUP_STR_Scr-1_4-CT-2";
		/// <summary>
		/// ディスクトップ】チャプターListで削除時ポップアップ文言
		/// </summary>
		public const string DISC_POPUP_STR_Scr_1_4_CP_1 = "DISC_POPUP_STR_Scr-1_4-CP-1";
		/// <summary>
		/// ディスクトップ】チャプターListで削除時ポップアップ文言(単作品で削除時)
		/// </summary>
		public const string DISC_POPUP_STR_Scr_1_4_CP_2 = "DISC_POPUP_STR_Scr-1_4-CP-2";
		/// <summary>
		/// ディスクトップ】チャプターList削除時ポップアップ文言(ドキュメント追加可能数エラーの場合)
		/// </summary>
		public const string DISC_POPUP_STR_Scr_1_4_CP_3 = "DISC_POPUP_STR_Scr-1_4-CP-3";
		#endregion
	}
}
