/*
 * The handler that hears a background task has ended.
 */
namespace PbCore
{
    public delegate void TaskWorkEndedEventHandler(object sender, TaskWorkEndedEventArgs e);
}
