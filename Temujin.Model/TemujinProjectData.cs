using System;
using Bravenia.Model;

namespace Temujin.Model
{
	/// <summary>
	/// The open project: its contents (media files and playlists) and its disc settings.
	/// The two models live as long as the project data; clearing resets them in place.
	/// </summary>
	public class TemujinProjectData : IDisposable
	{
		private ContentsModel m_contentsModel;
		private DiscModel m_discModel;

		public void InitializeTemujinProjectData()
		{
			m_contentsModel = new ContentsModel();
			m_discModel = new DiscModel();
		}

		public ContentsModel GetContentsModel()
		{
			return m_contentsModel;
		}

		public DiscModel GetDiscModel()
		{
			return m_discModel;
		}

		/// <summary>True when the project holds any media file or playlist.</summary>
		public bool IfContainsData()
		{
			return m_contentsModel.GetTrayBindingData().Count > 0 || m_contentsModel.GetPlaylistData(new System.Collections.ObjectModel.Collection<PlaylistData>()) > 0;
		}

		/// <summary>
		/// Empties the project before another project file is read into it: the media files,
		/// playlists and the disc title and menu go; the disc format and the detail settings
		/// (video standard) stay, as the readers of older files check them.
		/// </summary>
		public void ClearCurrentProjectData()
		{
			m_contentsModel.ClearContents();
			m_discModel.SetDiscTitle(string.Empty);
			m_discModel.SetDiscTemplate(new DiscTemplate());
			m_discModel.SetTemplateDetailSetting(new TemplateDetailSetting());
			m_discModel.SetOpenningMovie(new OpenningMovieInfo());
			m_discModel.SetSlideShow(new SlideShowInfo());
		}

		/// <summary>Empties the project and puts every disc setting back to its default (a new project).</summary>
		public void ClearProjectDataAndSetDefault()
		{
			ClearCurrentProjectData();
			m_discModel.SetDiscFormat(new DiscFormatSelect());
			m_discModel.SetDiscState(DISC_STATE.DT_MEDIA_ONLY);
			m_discModel.SetAdjustBitrate(false);
			m_discModel.SetDetailSetting(new DetailSettingInfo());
			m_discModel.DiscLetter = null;
		}

		public void Dispose()
		{
			if (m_contentsModel != null)
			{
				m_contentsModel.ClearContents();
			}
		}
	}
}
