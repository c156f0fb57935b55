namespace Bravenia.Model
{
	/// <summary>One undoable edit: Do applies it (again), Undo takes it back.</summary>
	public interface IOperator
	{
		void Do();
		void Undo();
	}
}
