/*
 * Lists why a project's file needs attention: conversion, missing video, missing template BGM or
 * missing material music; each value carries several alias names.
 */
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
		/// Aliases share value 0, so switch cases on two of these names would be duplicate labels.
		/// </summary>
		NotSupported = NEED_CONVERTED,
		FT_Convert = NEED_CONVERTED,
		CONVERTEDFILE = NEED_CONVERTED,
        /// <summary>
        /// 映像ファイルが存在しない
        /// </summary>
        CONTENT_NOT_EXIST = 1,
		Content = CONTENT_NOT_EXIST,
		FT_Lost = CONTENT_NOT_EXIST,
		NOTEXIST = CONTENT_NOT_EXIST,
        /// <summary>
        /// テンプレートのBGMが存在しない
        /// </summary>
		TEMPLATE_BGM_NOT_EXIST = 2,
		MenuMusic = TEMPLATE_BGM_NOT_EXIST,
		MENU_MUSIC_PATH_NOT_FIND = TEMPLATE_BGM_NOT_EXIST,
        /// <summary>
        /// 素材音楽が存在しない
        /// </summary>
		MUSIC_NOT_EXIST = 3,
		SlideMusic = MUSIC_NOT_EXIST,
		SLIDESHOW_MUSIC_PATH_NOT_FIND = MUSIC_NOT_EXIST
	}
}
