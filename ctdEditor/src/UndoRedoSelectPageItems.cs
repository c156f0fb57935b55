using Bravenia.Model;

namespace Bravenia.UI.Base
{
    // After an undo or a redo the content edit windows show the edited contents afresh: nothing
    // stays selected, and turned pictures are drawn again.
    public partial class ContentEditDialog
    {
        private void UndoRedoSelectPageItems(bool isRedo)
        {
            ContentEditBase.GetEditBase().ShowUndoneContents(lstImageView, UndoRedo);
        }
    }

    public partial class BDJContentEditDialog
    {
        private void UndoRedoSelectPageItems(bool isRedo)
        {
            ContentEditBase.GetEditBase().ShowUndoneContents(lstImageView, UndoRedo);
        }
    }

    public partial class ContentEditUI
    {
        private void UndoRedoSelectPageItems(bool isRedo)
        {
            ContentEditBase.GetEditBase().ShowUndoneContents(lstImageView, UndoRedo);
        }
    }

    public partial class BDJContentEditUI
    {
        private void UndoRedoSelectPageItems(bool isRedo)
        {
            ContentEditBase.GetEditBase().ShowUndoneContents(lstImageView, UndoRedo);
        }
    }
}
