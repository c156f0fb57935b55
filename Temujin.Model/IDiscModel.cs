using Bravenia.Model;

namespace Temujin.Model
{
	/// <summary>
	/// The disc settings of the project as the disc editor logic (part 007) reads and changes
	/// them: format, state, title, template, detail settings, slideshow and opening movie.
	/// </summary>
	public interface IDiscModel
	{
		string PlugGuid { get; set; }
		DiscFormatSelect GetDiscFormat();
		bool SetDiscFormat(DiscFormatSelect discFormat);
		DISC_STATE GetDiscState();
		void SetDiscState(DISC_STATE state);
		string GetDiscTitle();
		bool SetDiscTitle(string title);
		DiscTemplate GetDiscTemplate();
		/// <summary>Reads the default template and category saved for the format.</summary>
		void LoadDefaultDiscTemplateInfo(DISC_FORMAT discFormat, ref string templateID, ref string categoryID);
		DetailSettingInfo GetDetailSetting();
		bool SetDetailSetting(DetailSettingInfo detailSetting);
		/// <summary>
		/// Reads the detail settings saved for the current format and returns those never saved
		/// (the flag of DiscEditorManager.LoadSystemSettingForDetailSetting).
		/// </summary>
		ushort LoadDefaultDetailSettingInfo();
		/// <summary>Saves the region defaults of the detail settings.</summary>
		void SaveSystemSettingForDetailSetting();
		SlideShowInfo GetSlideShow();
		bool SetSlideShow(SlideShowInfo slideShow);
		OpenningMovieInfo GetOpenningMovie();
		bool SetOpenningMovie(OpenningMovieInfo openningMovie);
		TemplateDetailSetting GetTemplateDetailSetting();
		bool SetTemplateDetailSetting(TemplateDetailSetting templateDetailSetting);
		bool GetAdjustBitrate();
		void SetAdjustBitrate(bool flag);
	}
}
