/*
 * A command whose only setting is the Foot_ChaneFileFiilter option; MusicBoxFoot dispatches it on
 * filter changes.
 */
namespace Bravenia.UI.MusicBox
{
	public class ChangeFilterCommand : MusicBoxCommandBase
	{
		public ChangeFilterCommand()
		{
			base.OptionCore = MusicBoxCommandEnum.Foot_ChaneFileFiilter;
		}
	}
}
