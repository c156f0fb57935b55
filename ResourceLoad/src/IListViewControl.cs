/*
 * Declares two parameterless callbacks, BindDataCompleted and ChangeDisplayModelCompleted, for
 * list view controls.
 */
namespace Bravenia.UI.ResourceLoad
{
    public interface IListViewControl
    {
        void BindDataCompleted();
        void ChangeDisplayModelCompleted();
    }
}
