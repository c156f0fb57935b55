/*
 * Keeps a bounded list of undo commands with the newest at index 0, plus a cursor, m_curPosition,
 * that counts how many of the newest commands are currently undone. Undo reverts the command at
 * the cursor and moves the cursor toward older entries; Do reapplies the next newer command and
 * moves it back. Before AddIUndoRedoCmd, ClearRedoCmd has to run, because it drops the undone
 * entries and sets the cursor to 0; ContentsEditor does this before each push.
 */
using System;
using Bravenia.Model;
using System.Collections.ObjectModel;
using Bravenia.Utility;

namespace Bravenia.Logic
{
    #region UndoRedo
    public class UndoRedo : IUndoRedo
    {
        private const string Begin = "Begin";
        private const string End = "End";
        /// <summary>
        /// A cursor of -1 means no command can be undone until ClearRedoCmd sets it to 0.
        /// </summary>
        private const int InitValue = -1;
        /// <summary>
        /// Default cap; AddIUndoRedoCmd trims only when Count exceeds it, so up to 257 commands
        /// stay.
        /// </summary>
        private const int UndoRedoLevel = 256;

        public UndoRedo()
        {
            this.m_cmd = new Collection<IUndoRedoCmd>();
            m_curPosition = InitValue;
        }

        public virtual int Undo()
        {
            IUndoRedoCmd undoCmd = null;
            int cmdPosition = 0;
            int undoRedoNum = 0;

            LogWrite.GetLogWrite().Log(".\\UndoRedo.cpp", "?Undo@UndoRedo@Logic@Bravenia@@$$FU$AAMHXZ", 38, Begin, "", "");
            
            cmdPosition = m_curPosition;
            // Example with commands C, B, A (newest first) and the cursor at 0: Undo reverts C,
            // the cursor becomes 1 and 3 - 1 = 2 is returned.
            if (0 <= cmdPosition && cmdPosition < m_cmd.Count)
            {
                undoCmd = m_cmd[cmdPosition]; 

                m_curCmd = undoCmd; 
                this.m_cmdType = undoCmd.GetCmdType();
                this.m_ope = this.m_curCmd.GetOperator(); 
                this.m_curCmd.Undo();
                this.m_curPosition = this.m_curPosition + 1;

                // The number of steps that can still be undone; it stays 0 when nothing was
                // undone.
                undoRedoNum = this.m_cmd.Count - m_curPosition;
            }

            LogWrite.GetLogWrite().Log(".\\UndoRedo.cpp", "?Undo@UndoRedo@Logic@Bravenia@@$$FU$AAMHXZ", 49, End, "", "");
            return undoRedoNum;
        }

        public virtual int Do()
        {
            IUndoRedoCmd redoCmd = null;
            int cmdPosition = 0;
            int undoRedoNum = 0;

            LogWrite.GetLogWrite().Log(".\\UndoRedo.cpp", "?Do@UndoRedo@Logic@Bravenia@@$$FU$AAMHXZ", 59, Begin, "", "");

            cmdPosition = m_curPosition;
            // Continuing the example with the cursor at 2: the cursor becomes 1, B at index 1 is
            // redone, and 1 is returned as the steps left to redo.
            if (cmdPosition > 0)
            {
                this.m_curPosition = cmdPosition - 1;

                redoCmd = m_cmd[cmdPosition - 1]; 
                m_curCmd = redoCmd; 
                this.m_cmdType = redoCmd.GetCmdType();
                this.m_ope = this.m_curCmd.GetOperator(); 
                this.m_curCmd.Do();

                undoRedoNum = this.m_curPosition;
            }

            LogWrite.GetLogWrite().Log(".\\UndoRedo.cpp", "?Do@UndoRedo@Logic@Bravenia@@$$FU$AAMHXZ", 70, End, "", "");
            return undoRedoNum;
        }

        /// <summary>
        /// Changes only future trimming; commands already stored are kept.
        /// </summary>
        public void SetUndoLevels(int undoLevel)
        {
            m_undoLevel = undoLevel;
        }

        public virtual void AddIUndoRedoCmd(IUndoRedoCmd cmd)
        {
            LogWrite.GetLogWrite().Log(".\\UndoRedo.cpp", "?AddIUndoRedoCmd@UndoRedo@Logic@Bravenia@@$$FU$AAMXP$AAUIUndoRedoCmd@23@@Z", 99, Begin, "", "");

            // Drops the oldest command at the end before inserting at the front.
            if (this.m_cmd.Count > m_undoLevel)
            {
                m_cmd.RemoveAt(m_cmd.Count - 1);
            }
            m_cmd.Insert(0, cmd);

            LogWrite.GetLogWrite().Log(".\\UndoRedo.cpp", "?AddIUndoRedoCmd@UndoRedo@Logic@Bravenia@@$$FU$AAMXP$AAUIUndoRedoCmd@23@@Z", 105, End, "", "");
        }

        public virtual void ClearRedoCmd()
        {
            int itmnum = 0;

            LogWrite.GetLogWrite().Log(".\\UndoRedo.cpp", "?ClearRedoCmd@UndoRedo@Logic@Bravenia@@$$FU$AAMXXZ", 114, Begin, "", "");

            itmnum = 0;
            // With the cursor at 1 over C, B, A, this removes C and leaves B, A. A cursor of -1 or
            // 0 removes nothing.
            if (0 < m_curPosition)
            {
                do
                {
                    m_cmd.RemoveAt(0);
                    itmnum += 1;
                } while (itmnum < m_curPosition);
            }
            m_curPosition = 0;

            LogWrite.GetLogWrite().Log(".\\UndoRedo.cpp", "?ClearRedoCmd@UndoRedo@Logic@Bravenia@@$$FU$AAMXXZ", 120, End, "", "");
        }

        public virtual void ClearUndoRedoCmd()
        {
            m_cmd.Clear();
            // Back to the initial state, so Undo does nothing until ClearRedoCmd runs again.
            m_curPosition = -1;
        }

        public virtual UndoRedoType GetCmdType()
        {
            return m_cmdType;
        }

        public virtual IOperator GetOperator()
        {
            return m_ope;
        }

        private bool CheckLevel()
        {
            return false;
        }

        private bool CanUndo()
        {
            return false;
        }

        private bool CanRedo()
        {
            return false;
        }

        private int m_curPosition;
        private IUndoRedoCmd m_curCmd;
        private IOperator m_ope;
        private Collection<IUndoRedoCmd> m_cmd;
        private UndoRedoType m_cmdType;
        private int m_undoLevel = UndoRedoLevel;
    }
    #endregion//UndoRedo
}
