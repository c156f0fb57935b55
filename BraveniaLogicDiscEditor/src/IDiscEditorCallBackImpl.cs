/*
 * Defines the stop modes and the callback through which a stop request is reported.
 */
namespace Bravenia.Logic.DiscEditor
{
    public enum StopProgram
    {
        STOP_CURRENT,
        STOP_PROGRAM     //程序停止
    }

    public interface IDiscEditorCallBackImpl
    {
        void NotifyStopProgram(StopProgram method);  //method是表示程序停止的方式,
    }
}
