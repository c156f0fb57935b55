/*
 * A bundle of settings passed into the music box and read back out: start path, tab, channel,
 * selected files, player, window state, volume, mute and the result. The defaults are tab index 1,
 * volume 100, mute off and a Cancel result, so Result stays Cancel unless something sets it.
 */
using System.Collections.Generic;
using System.Windows;
using Bravenia.Logic.Player;

namespace Bravenia.UI.MusicBox
{
	public class MusicBoxInitializeParam
	{
		private string m_PathLocation = string.Empty;

		private int m_SelectedTabIndex = 1;

		private int m_SelectedChannelNum;

		private bool m_IsPlaySabi;

		/// <summary>
		/// Null until assigned; there is no default empty list.
		/// </summary>
		private List<string> m_SelectedFiles;

		private PlayerWrapper m_pPlayer;

		/// <summary>
		/// Created with the object, so it is non-null unless a caller assigns null.
		/// </summary>
		private WindowStates m_windowstates = new WindowStates();

		private MusicBoxResult m_musicBoxResult = MusicBoxResult.Cancel;

		private double m_soundValue = 100.0;

		private bool m_isMute;

		public string PathLocation
		{
			get
			{
				return this.m_PathLocation;
			}
			set
			{
				this.m_PathLocation = value;
			}
		}

		public int SelectedTabIndex
		{
			get
			{
				return this.m_SelectedTabIndex;
			}
			set
			{
				this.m_SelectedTabIndex = value;
			}
		}

		public int SelectedChannelNum
		{
			get
			{
				return this.m_SelectedChannelNum;
			}
			set
			{
				this.m_SelectedChannelNum = value;
			}
		}

		public bool IsPlaySabi
		{
			get
			{
				return this.m_IsPlaySabi;
			}
			set
			{
				this.m_IsPlaySabi = value;
			}
		}

		public List<string> SelectedFiles
		{
			get
			{
				return this.m_SelectedFiles;
			}
			set
			{
				this.m_SelectedFiles = value;
			}
		}

		public PlayerWrapper PlayerObject
		{
			get
			{
				return this.m_pPlayer;
			}
			set
			{
				this.m_pPlayer = value;
			}
		}

		public WindowStates WindowStates
		{
			get
			{
				return this.m_windowstates;
			}
			set
			{
				this.m_windowstates = value;
			}
		}

		public MusicBoxResult Result
		{
			get
			{
				return this.m_musicBoxResult;
			}
			set
			{
				this.m_musicBoxResult = value;
			}
		}

		public double SoundValue
		{
			get
			{
				return this.m_soundValue;
			}
			set
			{
				this.m_soundValue = value;
			}
		}

		public bool IsMute
		{
			get
			{
				return this.m_isMute;
			}
			set
			{
				this.m_isMute = value;
			}
		}
	}
}
