namespace Bravenia.Model
{
	/// <summary>The kind of edit an undo history entry holds.</summary>
	public enum UndoRedoType
	{
		Add = 0,
		PictureRotate,
		AutoSort,
		Evc
	}
}
