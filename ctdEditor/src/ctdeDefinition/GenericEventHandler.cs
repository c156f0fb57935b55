/*
 * A parameterless callback; SyncWindowStateMgr raises WindowStateUpdateEvent through it.
 */
namespace Bravenia.UI.ctdeDefinition
{
    public delegate void GenericEventHandler();
}
