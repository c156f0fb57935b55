/*
 * Enumerates the kinds of work a ThreadCommand can name.
 */
namespace Bravenia.UI.Base
{
    public enum THREAD_COMMAND_ID
    {
        NONE,
        GET_THUMBNAIL,
    }
}
