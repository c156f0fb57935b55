/*
 * The list whose type is ALL, named at construction from a localized string resource.
 */
using System.Collections.ObjectModel;

namespace Bravenia.UI.MusicBox
{
	public class MusicAllList : ChannelAdvanceList
	{
		public override ChannelListEnum ListType
		{
			get
			{
				return ChannelListEnum.ALL;
			}
		}

		public MusicAllList(ObservableCollection<IChannelAdvance> list) : base(list)
		{
			base.Name = StringLoader.GetString("Scr_BGMsel_STR_2-ch-1");
		}
	}
}
