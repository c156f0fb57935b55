namespace Temujin.Model
{
	/// <summary>
	/// Date format of the BD-J menu calendar. The first nine follow the order of the detail
	/// settings' date format list (its index is cast to this type); the F_ names are the region
	/// defaults of vmpRegionConf.xml, the same value where the format is the same.
	/// </summary>
	public enum DATE_FORMAT
	{
		YYYY_MM_DD = 0,
		MM_DD_YYYY = 1,
		DD_MM_YYYY = 2,
		YYYY_DOT_MM_DOT_DD = 3,
		MM_DOT_DD_DOT_YYYY = 4,
		DD_DOT_MM_DOT_YYYY = 5,
		YYYY_SLASH_MM_SLASH_DD = 6,
		MM_SLASH_DD_SLASH_YYYY = 7,
		DD_SLASH_MM_SLASH_YYYY = 8,
		YYYY_MM = 9,

		F_YYYY_MM_DD = YYYY_MM_DD,
		F_MM_DD_YYYY = MM_DD_YYYY,
		F_DD_MM_YYYY = DD_MM_YYYY,
		F_MM_DD__YY = 10,
		F_YYYY_M_DD = 11,
		F_MM_DD_YYYYX = 12,
		F_DD_MM_YYYYX = 13,
		F_YYYY_G_DD = 14,
		F_YYYY_DD_G = 15
	}
}
