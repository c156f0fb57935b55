namespace Temujin.Model
{
	/// <summary>
	/// First day of the week in the BD-J menu calendar, in the order of the detail settings' list
	/// (Monday first; its index is cast to this type).
	/// </summary>
	public enum FIRSTDAY_FOR_ONEWEEK
	{
		MONDAY = 0,
		TUESDAY,
		WEDNESDAY,
		THURSDAY,
		FRIDAY,
		SATURDAY,
		SUNDAY
	}
}
