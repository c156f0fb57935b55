using System;
using Bravenia.Model;

namespace Bravenia.Logic
{
    /// <summary>
    /// The undo history of the content edits, as the editor's windows use it.
    /// </summary>
    public interface IUndoRedo
    {
        int Undo();
        int Do();
        void SetUndoLevels(int undoLevel);
        void AddIUndoRedoCmd(IUndoRedoCmd cmd);
        void ClearRedoCmd();
        void ClearUndoRedoCmd();
        UndoRedoType GetCmdType();
        IOperator GetOperator();
    }
}
