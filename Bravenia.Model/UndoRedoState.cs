namespace Bravenia.Model
{
	/// <summary>An edit whose undo state is reset when the undo history is cleared.</summary>
	public interface UndoRedoState
	{
		void Reset();
	}
}
