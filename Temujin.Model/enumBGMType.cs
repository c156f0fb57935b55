namespace Temujin.Model
{
	/// <summary>Background music kinds as the project file tells them; see TEMPLATE_BACKGROUND_MUSIC.</summary>
	public enum enumBGMType
	{
		EBT_Template = 0,
		EBT_None = 1,
		EBT_UserSelected = 2
	}
}
