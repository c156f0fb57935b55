using System.Collections;
using Bravenia.Model;

namespace Temujin.Model
{
	/// <summary>Slideshow settings of the disc: timing, transitions, captions and music.</summary>
	public class SlideShowInfo
	{
		private bool m_showingCaption = false;
		private bool m_autoAdjust = false;
		private uint m_showPictureSpan = 5;
		private bool m_randomTransition = false;
		private string m_transitionID = string.Empty;
		private string m_pluginID = string.Empty;
		private ArrayList m_audioFile = new ArrayList();

		/// <summary>Whether the shooting date is shown as a caption</summary>
		public bool GetShowingCaptionCase() { return m_showingCaption; }
		public void SetShowingCaptionCase(bool flag) { m_showingCaption = flag; }

		/// <summary>Whether the slideshow length follows the music</summary>
		public bool GetAutoAdjustFlag() { return m_autoAdjust; }
		public void SetAutoAdjustFlag(bool flag) { m_autoAdjust = flag; }

		/// <summary>Seconds each picture is shown</summary>
		public uint GetShowPictureSpan() { return m_showPictureSpan; }
		public void SetShowPictureSpan(uint span) { m_showPictureSpan = span; }

		public bool GetRandomtransitionUseCase() { return m_randomTransition; }
		public void SetRandomtransitionUseCase(bool flag) { m_randomTransition = flag; }

		public string GetTransitionID() { return m_transitionID; }
		public void SetTransitionID(string id) { m_transitionID = id ?? string.Empty; }

		public string GetPluginID() { return m_pluginID; }
		public void SetPluginID(string id) { m_pluginID = id ?? string.Empty; }

		/// <summary>Name of the transition</summary>
		public string GetName() { return m_name; }
		public void SetName(string name) { m_name = name ?? string.Empty; }
		private string m_name = string.Empty;

		/// <summary>Preview movie of the transition</summary>
		public string GetTransitionFilePath() { return m_transitionFilePath; }
		public void SetTransitionFilePath(string path) { m_transitionFilePath = path ?? string.Empty; }
		private string m_transitionFilePath = string.Empty;

		/// <summary>The music files (MusicInfo)</summary>
		public ArrayList GetAudioFile() { return m_audioFile; }
		public void SetAudioFile(ArrayList files) { m_audioFile = files ?? new ArrayList(); }

		/// <summary>The music files with their properties (MediaFileProperty), files that are gone left out.</summary>
		public ArrayList GetAudioFileAndProperty()
		{
			ArrayList list = new ArrayList();
			foreach (MusicInfo music in m_audioFile)
			{
				MediaFileProperty prop = new MediaFileProperty();
				if (MediaFileManager.GetInstance().GetMediaFileProperty(music.MusicPath, prop, false))
				{
					list.Add(prop);
				}
			}
			return list;
		}
	}
}
