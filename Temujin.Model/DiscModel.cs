using System;
using System.Collections.Generic;
using Bravenia.Model;
using Bravenia.Utility;

namespace Temujin.Model
{
	/// <summary>
	/// The disc settings of the project: format, title, how the disc is written, the menu
	/// template with its detail settings, the opening movie, the slideshow and the detail settings.
	/// </summary>
	public class DiscModel : IDiscModel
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

		#region IDiscModel (the disc editor logic of part 007)
		/// <summary>Plugin GUID of the slideshow transition, upper case</summary>
		public string PlugGuid { get; set; } = string.Empty;

		bool IDiscModel.SetDiscFormat(DiscFormatSelect format) { SetDiscFormat(format); return true; }
		bool IDiscModel.SetDiscTitle(string title) { SetDiscTitle(title); return true; }
		bool IDiscModel.SetDetailSetting(DetailSettingInfo setting) { SetDetailSetting(setting); return true; }
		bool IDiscModel.SetSlideShow(SlideShowInfo slideShow) { SetSlideShow(slideShow); return true; }
		bool IDiscModel.SetOpenningMovie(OpenningMovieInfo movie) { SetOpenningMovie(movie); return true; }
		bool IDiscModel.SetTemplateDetailSetting(TemplateDetailSetting setting) { SetTemplateDetailSetting(setting); return true; }

		private const string REG_CATEGORY_ID = "CategoryID";
		private const string REG_TEMPLATE_ID = "TemplateID";
		private const string REG_VIDEO_SYSTEM = "VideoSystem";
		private const string REG_FIRST_DAY = "FirstDayOfWeek";
		private const string REG_DATE_FORMAT = "DateFormat";

		/// <summary>
		/// Reads the default template of the format from the editor's registry key (DvdTheme for
		/// DVD, HdTheme for HDMV, BD-J for BD-J); both stay empty when none is saved.
		/// </summary>
		public void LoadDefaultDiscTemplateInfo(DISC_FORMAT format, ref string templateID, ref string categoryID)
		{
			TemujinModule module = format == DISC_FORMAT.DVD ? TemujinModule.DvdTheme : format == DISC_FORMAT.HDMVRECBD ? TemujinModule.HdTheme : TemujinModule.BD_J;
			RegistryEditor registry = new RegistryEditor();
			templateID = registry.ReadValue(PelvovanProject.Click_to_Disc_Editor, module, REG_TEMPLATE_ID);
			categoryID = registry.ReadValue(PelvovanProject.Click_to_Disc_Editor, module, REG_CATEGORY_ID);
		}

		private TemujinModule DetailSettingModule()
		{
			DISC_FORMAT format = m_discFormat.GetDiscFormat();
			return format == DISC_FORMAT.DVD ? TemujinModule.DVD_Video : format == DISC_FORMAT.HDMVRECBD ? TemujinModule.HDMV : TemujinModule.BD_J;
		}

		/// <summary>
		/// Reads the video system, first day of the week and date format saved for the current
		/// format; a value never saved is left as it is. Returns the values never saved: 1 the
		/// video system, 2 the first day of the week, 4 the date format.
		/// </summary>
		public ushort LoadDefaultDetailSettingInfo()
		{
			RegistryEditor registry = new RegistryEditor();
			ushort unsaved = 0;
			int value;
			if (int.TryParse(registry.ReadValue(PelvovanProject.Click_to_Disc_Editor, DetailSettingModule(), REG_VIDEO_SYSTEM), out value))
			{
				m_detailSetting.SetVideoSystemModel((VIDEO_SYSTEM_MODEL)value);
			}
			else
			{
				unsaved |= 1;
			}
			if (int.TryParse(registry.ReadValue(PelvovanProject.Click_to_Disc_Editor, DetailSettingModule(), REG_FIRST_DAY), out value))
			{
				m_detailSetting.SetFirstDayForOneweek((FIRSTDAY_FOR_ONEWEEK)value);
			}
			else
			{
				unsaved |= 2;
			}
			if (int.TryParse(registry.ReadValue(PelvovanProject.Click_to_Disc_Editor, DetailSettingModule(), REG_DATE_FORMAT), out value))
			{
				m_detailSetting.SetBDJDateFormat((DATE_FORMAT)value);
			}
			else
			{
				unsaved |= 4;
			}
			return unsaved;
		}

		/// <summary>
		/// Saves the video system, first day of the week and date format for the current format.
		/// </summary>
		public void SaveSystemSettingForDetailSetting()
		{
			RegistryEditor registry = new RegistryEditor();
			registry.WriteValue(PelvovanProject.Click_to_Disc_Editor, DetailSettingModule(), REG_VIDEO_SYSTEM, (int)m_detailSetting.GetVideoSystemModel());
			registry.WriteValue(PelvovanProject.Click_to_Disc_Editor, DetailSettingModule(), REG_FIRST_DAY, (int)m_detailSetting.GetFirstDayForOneweek());
			registry.WriteValue(PelvovanProject.Click_to_Disc_Editor, DetailSettingModule(), REG_DATE_FORMAT, (int)m_detailSetting.GetBDJDateFormat());
		}
		#endregion
	}
}
