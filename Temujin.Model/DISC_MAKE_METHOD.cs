namespace Temujin.Model
{
	/// <summary>
	/// How the disc is made. The detail settings show FIRST_BOOT_TIME as the button they save as
	/// ONLY_DVD, so the two are one value.
	/// </summary>
	public enum DISC_MAKE_METHOD
	{
		ONLY_DVD = 0,
		ONLY_BMV = 1,
		FIRST_BOOT_TIME = ONLY_DVD
	}
}
