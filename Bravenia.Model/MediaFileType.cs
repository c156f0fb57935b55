namespace Bravenia.Model
{
	/// <summary>The format of a media file, as the editor's views tell files apart.</summary>
	public enum MediaFileType
	{
		unknown = 0,
		UnSupportFormat,
		miscMPEG0,
		miscMPEG1,
		miscH264,
		miscMP4,
		miscVC1,
		miscVC1HD,
		miscSD,
		miscAVCHD,
		FT_AVCHD,
		Movie,
		Video_4_3,
		MTV,
		IFile,
		ReMultiplex,
		Optimium,
		OpenningMovie,
		PictureOnly,
		JPEG_CAROUSEL,
		SlideShowMusic,
		BDJ,
		VMP,
		VMP_LINK
	}
}
