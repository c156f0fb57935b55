/*
 * Three sort states, None, Up and Down, with values 0, 1 and 2.
 */
namespace Bravenia.UI.ResourceLoad
{
    public enum GridViewSortMode :int
    {
        None = 0,
        Up = 1,
        Down = 2
    }
}
