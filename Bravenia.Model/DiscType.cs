namespace Bravenia.Model
{
	/// <summary>
	/// The disc kind the contents model checks its files against; each value matches the
	/// DISC_FORMAT value of the same number (see ProjectFileReader.GetDiscType).
	/// </summary>
	public enum DiscType
	{
		NONE_TYPE = 0,

		DT_DVDVIDEO = 1,
		DVD_R = DT_DVDVIDEO,
		DVD = DT_DVDVIDEO,

		DT_HDMV = 2,
		DVD_RW = DT_HDMV,
		BDR = DT_HDMV,

		DT_BLURAY = 3,
		DVD_DL = DT_BLURAY,
		/// <summary>The playlist import's (008) name, given for DISC_FORMAT.DVDVIDEOR (= BD)</summary>
		DVDR = DT_BLURAY,

		DT_AVCHD = 4,
		/// <summary>The playlist import's (008) name for the formats with no disc of their own</summary>
		HardDrive = DT_AVCHD
	}
}
