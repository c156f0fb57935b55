/*
 * The handler that hears each step of a background task.
 */
namespace PbCore
{
    public delegate void TaskWorkingEventHandler(object sender, TaskWorkingEventArgs e);
}
