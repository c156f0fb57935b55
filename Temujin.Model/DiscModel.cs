using System;
using System.Collections.Generic;
using Bravenia.Model;

namespace Temujin.Model
{
	/// <summary>
	/// The disc settings of the project: format, title, how the disc is written, the menu
	/// template with its detail settings, the opening movie, the slideshow and the detail settings.
	/// </summary>
	public class DiscModel
	{
		private DiscFormatSelect m_discFormat = new DiscFormatSelect();
		private string m_discTitle = string.Empty;
		private DISC_STATE m_discState = DISC_STATE.DT_MEDIA_ONLY;
		private bool m_adjustBitrate = false;
		private DiscTemplate m_discTemplate = new DiscTemplate();
		private TemplateDetailSetting m_templateDetailSetting = new TemplateDetailSetting();
		private OpenningMovieInfo m_openningMovie = new OpenningMovieInfo();
		private SlideShowInfo m_slideShow = new SlideShowInfo();
		private DetailSettingInfo m_detailSetting = new DetailSettingInfo();

		/// <summary>Drive letter of the burner the disc is written with</summary>
		public string DiscLetter { get; set; }

		public DiscFormatSelect GetDiscFormat() { return m_discFormat; }
		public void SetDiscFormat(DiscFormatSelect format) { m_discFormat = format; }

		public string GetDiscTitle() { return m_discTitle; }
		public void SetDiscTitle(string title) { m_discTitle = title; }

		public DISC_STATE GetDiscState() { return m_discState; }
		public void SetDiscState(DISC_STATE state) { m_discState = state; }

		public bool GetAdjustBitrate() { return m_adjustBitrate; }
		public void SetAdjustBitrate(bool adjust) { m_adjustBitrate = adjust; }

		public DiscTemplate GetDiscTemplate() { return m_discTemplate; }
		public void SetDiscTemplate(DiscTemplate template) { m_discTemplate = template; }

		public TemplateDetailSetting GetTemplateDetailSetting() { return m_templateDetailSetting; }
		public void SetTemplateDetailSetting(TemplateDetailSetting setting) { m_templateDetailSetting = setting; }

		public OpenningMovieInfo GetOpenningMovie() { return m_openningMovie; }
		public void SetOpenningMovie(OpenningMovieInfo movie) { m_openningMovie = movie; }

		public SlideShowInfo GetSlideShow() { return m_slideShow; }
		public void SetSlideShow(SlideShowInfo slideShow) { m_slideShow = slideShow; }

		public DetailSettingInfo GetDetailSetting() { return m_detailSetting; }
		public void SetDetailSetting(DetailSettingInfo setting) { m_detailSetting = setting; }
	}
}
