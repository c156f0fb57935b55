/*
 * Wraps a channel as a command parameter whose option is preset to Body_ChangeChannel, so
 * receivers that switch on the option can read Channel.
 */
namespace Bravenia.UI.MusicBox
{
	public class ChangeChannelCommandParam : MusicBoxCommandParamBase
	{
		private IChannelAdvance m_channel;

		public IChannelAdvance Channel
		{
			get
			{
				return this.m_channel;
			}
		}

		public ChangeChannelCommandParam(IChannelAdvance channel)
		{
			this.m_channel = channel;
			base.OptionCore = MusicBoxCommandEnum.Body_ChangeChannel;
		}
	}
}
