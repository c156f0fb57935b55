namespace Temujin.Model
{
	/// <summary>What dragging material does, in the order of the detail settings' list.</summary>
	public enum DRAG_TYPE
	{
		MENU_DRAG = 0,
		MOVE_DRAG = 1
	}
}
