/*
 * An abstract read-only view over an observable list of channels that is itself a channel, so a
 * list can sit in a channel tree as a node whose Children is the list itself. Subclasses fix
 * ListType. Name and Type are plain settable values, and only ImageSource raises a change
 * notification.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Bravenia.UI.MusicBox
{
	public abstract class ChannelAdvanceList : ReadOnlyObservableCollection<IChannelAdvance>, IChannelAdvance, INotifyPropertyChanged, IHasChildChannel
	{
		private ChannalEnum m_type = ChannalEnum.APP_AND_MCC;

		private string m_Name = string.Empty;

		private ImageSource m_ImageSource;

		public virtual ChannalEnum Type
		{
			get
			{
				return this.m_type;
			}
			set
			{
				this.m_type = value;
			}
		}

		public virtual string Name
		{
			get
			{
				return this.m_Name;
			}
			set
			{
				this.m_Name = value;
			}
		}

		public virtual ChannelAdvanceList Children
		{
			get
			{
				return this;
			}
		}

		public abstract ChannelListEnum ListType
		{
			get;
		}

		public ImageSource ImageSource
		{
			get
			{
				return this.m_ImageSource;
			}
			set
			{
				this.m_ImageSource = value;
				PropertyChangedEventArgs e = new PropertyChangedEventArgs("ImageSource");
				this.OnPropertyChanged(e);
			}
		}

		/// <summary>
		/// The caller keeps the wrapped list, and items added to it later show through this
		/// read-only view.
		/// </summary>
		protected ChannelAdvanceList(ObservableCollection<IChannelAdvance> list) : base(list)
		{
		}
	}
}
