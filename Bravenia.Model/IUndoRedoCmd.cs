namespace Bravenia.Model
{
	/// <summary>An entry of the undo history: the edit it runs and what kind of edit it is.</summary>
	public interface IUndoRedoCmd
	{
		void Do();
		void Undo();
		UndoRedoType GetCmdType();
		IOperator GetOperator();
	}
}
