/*
 * Provides a table of XML tag, attribute and value strings, file suffixes, temp file names,
 * version strings and numeric constants. A small disposable class converts a millisecond time to a
 * frame count. The converter takes its thousand, one-half and tolerance constants from the table,
 * so changing those constants changes its rounding and its zero check. The converter holds no
 * state, and disposing it releases nothing.
 */
using System;


using System.IO;
using System.Xml;

namespace Bravenia.Logic.ProjectManagement
{
	/// <summary>
	/// XMLファイルで使用する文字列テーブル
	/// </summary>
	class XMLSTRINGTBL
	{
		/// <summary>
		/// The class has no access modifier, so it is internal to its assembly. THOUSAND,
		/// ZERO_POINT_FIVE and SMALL feed ConvertMsecToFrame as milliseconds per second, the
		/// rounding offset, and the tolerance below which a frame rate counts as zero.
		/// </summary>
		public const int THOUSAND               =				1000;
		public const int FIFTY                  =				50;
		public const float ZERO_POINT_FIVE      =				0.5f;
		public const double SMALL				=				0.00000001;

		/// <summary>
		/// XML names are case-sensitive, so entries that differ only in case refer to different
		/// tags and must not be merged. Examples are TITLE "Title" against MUSICTITLE "title", and
		/// MEDIAFORMAT against MEDIAFORMAT_BDJ.
		/// </summary>
		public const string SOURCEPATH			     =				"sourcePath";
		public const string INPOINT				     =				"inPoint";
		public const string OUTPOINT			     =				"outPoint";
		public const string STATE				     =				"state";
		/// <summary>
		/// ZERO is the text "0", not a number, for writing or comparing string values.
		/// </summary>
		public const string ZERO				     =				"0";
		//Xml element
		public const string VERSION				     =				"Version";
		public const string CONTENTTRAY			     =				"ContentTray";
		public const string PLAYLISTDATA			 =				"PlayListData";//1.1
		public const string MENUFOLDER			     =				"MenuFolder";
		//attribute
		public const string ID					     =				"id";
		public const string TYPE				     =				"type";
		public const string VISIBLE				     =				"visible";
		public const string YES					     =				"Yes";
		public const string SELECTABLE			     =				"selectable";
		//element
		public const string CAPTION				     =				"caption";
		public const string IMAGE				     =				"Image";
		public const string OPTION				     =				"Option";

		//PlayListData verion 1.1
		public const string CONTENTID			     =				"contentId";
		public const string INPOINTFRAME		     =				"inPointFrame";
		public const string OUTPOINTFRAME		     =				"outPointFrame";
		public const string SOURCE			 	     =				"Source";
		/// <summary>
		/// CHAPTERLIST and ChapterList hold the same text "ChapterList", as do CONTENTTRAY and
		/// ContentTray, and playTime and playtime, so either name of a pair yields the same tag.
		/// </summary>
		public const string CHAPTERLIST			     =				"ChapterList";
		public const string FILEPATH			     =				"filePath";
		public const string STARTFRAME			     =				"startFrame";
		public const string SUBOPTION			     =				"SubOption";
		//ContentTray
		public const string COMMAND				     =				"Command";
		//MenuFolder
		public const string PLAYLISTS			     =				"playlists";
		//***********************
		// バージョン固定値>
		//***********************
		public const string PATH				     =				"Path";
		/// <summary>
		/// Three version strings are defined: "1.0" here, "1.1" in VERSION_1 and "2.0" in VERSION_2
		/// further down. The names don't follow the numbers, so check the value before choosing
		/// one.
		/// </summary>
		public const string VERSION_NUM		    	 =				"1.0";
		public const string VERSION_1		    	 =				"1.1";
		public const string FILE		    		 =				"File";
		/// <summary>
		/// Both suffixes include the leading dot, so they append directly to a base name, e.g.
		/// "project" + XML_SUFFIX gives "project.xml".
		/// </summary>
		public const string TMP_SUFFIX		    	 =				".tmp";
		public const string XML_SUFFIX		    	 =				".xml";
		//***********************
		// <バージョン固定値
		//***********************

		//***********************
		//作成時利用するタグへの参照
		//***********************
		public const string DISCINFORMATION			 =				"DiscInformation";
		public const string MEDIAFORMAT		 		 =				"MediaFormat";
		/// <summary>
		/// Same text as MEDIAFORMAT except for a lowercase first letter, which makes it a distinct
		/// XML name.
		/// </summary>
		public const string MEDIAFORMAT_BDJ	 		 =				"mediaFormat";
		public const string ADD				 		 =				"Add";
		public const string BLANKONLY		 		 =				"BlankOnly";
		public const string FORMAT			 		 =				"Format";
		public const string ADJUSTBITRATE			 =				"AdjustBitrate";
		public const string CBR				 		 =				"CBR";
		public const string NO				 		 =				"No";
		public const string SYSTEMINFORMATION		 =				"SystemInformation";
		public const string NTSC			 		 =				"NTSC";
		public const string PAL				 		 =				"PAL";
		public const string FIRSTPLAY		 		 =				"FirstPlay";
		public const string PLAYALL			 		 =				"PlayAll";
		public const string ROOTMENU		 		 =				"RootMenu";
		public const string BURNINGONEMOREDISCQUICKLY=				"BurningOneMoreDiscQuickly";
		public const string MenuInformation		 	 =				"MenuInformation";
		public const string THEMEID			 		 =				"ThemeID";
		public const string BGM				 		 =				"BGM";
		public const string BGMPATH			 		 =				"bgmPath";
		public const string FONTFACENAME		 	 =				"fontFaceName";
		public const string UseMotionMenuIfPossible  =				"UseMotionMenuIfPossible";
		/// <summary>
		/// ON/OFF ("On"/"Off") and on/off further down ("on"/"off") differ in case, so they don't
		/// match each other in an exact string comparison.
		/// </summary>
		public const string ON				 		 =				"On";
		public const string OFF				 		 =				"Off";
		public const string CONTENTLIST		 		 =				"ContentList";
		public const string TITLE			 		 =				"Title";
		public const string MUSICTITLE		 		 =				"title";
		public const string USEMAXCUTCOUNTTOONEFOLDER=				"UseMaxCutCountToOneFolder";
		public const string MOVIEFOLDERMAKEMODE		 =				"MovieFolderMakeMode";
		public const string AUTO					 =				"Auto";
		//ProgramInformation
		public const string VIDEOCONTENT			 =				"VideoContent";
		public const string RECORDINGDATETIME		 =				"RecordingDateTime";
		public const string CHANNELNAME				 =				"ChannelName";
		public const string PROGRAMINFORMATION		 =				"ProgramInformation";
		public const string ThumbnailFrame			 =				"ThumbnailFrame";
		public const string FORCEREENCODEIFMPEG		 =				"ForceReEncodeIfMPEG";
		public const string DURATIONMILLISEC		 =				"DurationMilliSec";
		public const string CREATENEWMOVIEFOLDER	 =				"CreateNewMovieFolder";
		//************
		//estimate
		//************
		public const string ESTIMATEINFORMATION		 =				"EstimateInformation";
		public const string SPANMODE				 =				"SpanMode";
		public const string InPointFrame			 =				"InPointFrame";
		public const string OutPointFrame			 =				"OutPointFrame";
		public const string Bitrate					 =				"Bitrate";
		//************
		//burning
		//************
		public const string BurnInformation			 =				"BurnInformation";
		//discpreview
		public const string StillContent			 =				"StillContent";
		public const string FilePath			     =				"FilePath";
		public const string ChapterList				 =				"ChapterList";
		public const string Chapter				   	 =				"Chapter";
		public const string StartFrame			     =				"StartFrame";
		public const string ShowLinkInMenu			 =				"ShowLinkInMenu";
		//Source
		public const string AudioMode				 =				"AudioMode";
		//AudioMode要素値
		public const string Stereo					 =				"Original";
		public const string Mono					 =				"Mono";
		public const string Bilingual				 =				"Bilingual";

		/*****スライドショー****/
		//スライドショー
		public const string SlideShowInformation	 =				"SlideShowInformation";
		//属性
		public const string calculate_mode			 =				"calculate_mode";
		public const string by_bgm					 =				"by_bgm";
		public const string by_time					 =				"by_time";
		//element
		public const string play_time				 =				"play_time";
		/// <summary>
		/// play_time/playTime, transition_duration/transitionDuration and
		/// use_transition/useTransition differ only in spelling; each is a separate name in the
		/// XML.
		/// </summary>
		public const string playTime				 =				"playTime";
		public const string transition_duration		 =				"transition_duration";
		public const string transitionDuration		 =				"transitionDuration";
		public const string use_bgm					 =				"use_bgm";//on/off
		public const string use_transition 			 =				"use_transition";
		public const string useTransition 			 =				"useTransition";
		public const string on						 =				"on";
		public const string off						 =				"off";
		public const string transition_mode_random	 =				"transition_mode_random";
		public const string view_name_into_subtitle	 =				"view_name_into_subtitle";//on/off
		public const string date_time_into_subtitle	 =				"date_time_into_subtitle";//on/off

		/***BGMPlaylist***/		
		public const string Audio					 =				"Audio";
		//属性
		public const string source					 =				"source";
		public const string in_point				 =				"in_point";
		public const string out_point				 =				"out_point";

		/***Transition***/
		public const string TransitionUnit			 =				"TransitionUnit";
		//属性
		public const string plugin_guid				 =				"plugin_guid";
		public const string transition_guid			 =				"transition_guid";

		public const string TransitionSourceList	 =				"TransitionSourceList";

		/***SlideShowの下層***/
		public const string Video					 =				"Video";
		public const string mask					 =				"mask";//on/off
		public const string mpeg_conversion_state	 =				"mpeg_conversion_state";
		public const string Picture					 =				"Picture";
		public const string InOut					 =				"InOut";
		public const string Duration				 =				"Duration";

		/***ContentTray***/
		public const string ContentTray				 =				"ContentTray";

		/***BackgroundMovie***/
		public const string title					 =				"title";
		public const string useCalendarView			 =				"useCalendarView";
		public const string useMixPlay				 =				"useMixPlay";
		public const string BackgroundMovieList		 =				"BackgroundMovieList";
		public const string useAutoCreation			 =				"useAutoCreation";
		public const string DateTimeInformation		 =				"DateTimeInformation";
		public const string dateFormat				 =				"dateFormat";
		public const string Sun						 =				"Sun";
		public const string Mon						 =				"Mon";
		public const string Tue						 =				"Tue";
		public const string Wed						 =				"Wed";
		public const string Thu						 =				"Thu";
		public const string Fri						 =				"Fri";
		public const string Sat						 =				"Sat";
		public const string BackgroundMovie			 =				"BackgroundMovie";
		public const string ContentDef				 =				"ContentDef";
		public const string Movie					 =				"Movie";
		public const string Still					 =				"Still";
		public const string Metadata				 =				"Metadata";
		public const string recordedDateTime		 =				"recordedDateTime";
		public const string recordingUnit			 =				"recordingUnit";
		public const string duration				 =				"duration";
		public const string thumbnailFrame			 =				"thumbnailFrame";
		public const string rotate					 =				"rotate";
		public const string durationMilliSec		 =				"durationMilliSec";
		public const string bitrate					 =				"bitrate";

		/***PlayList***/
		public const string PlayList				 =				"PlayList";
		//属性
		public const string matchingId				 =				"matchingId";

		/***ContentTray***/
		public const string Content					 =				"Content";

		//ContentData
		public const string importList				 =				"importList";
		public const string sceneList				 =				"sceneList";
		//属性
		public const string unit					 =				"unit";
		public const string msec					 =				"msec";
		public const string item					 =				"item";
		public const string scene					 =				"scene";
		public const string version					 =				"version";
		//Preview
		public const string PreviewDefinition		 =				"PreviewDefinition";
		//素材取得、playlist取得で使う文字列		
		public const string START					 =				"start";
		public const string END						 =				"end";
		public const string ERROR					 =				"error";
		public const string FALSE					 =				"false";
		public const string TRUE					 =				"true";
		public const string ONE						 =				"1";
		public const string NINE					 =				"9";
		public const string TW						 =				"12";
		public const string NULLPTR					 =				"nullptr";
		public const string PlaybackSlideShow		 =				"PlaybackSlideShow";
		//属性
		//スライドショー再生時間
		public const string playtime				 =				"playTime";
		//NTSCとPALのフレームレート
		public const int NTSC_FRAMERATE				 =				30000;
		public const int PAL_FRAMERATE				 =				25000;
		public const int NTSC_FRAMERATEBASE			 =				1001;
		public const int PAL_FRAMERATEBASE			 =				1000;
        //バックグラウンド再生
		public const string language               = "language";
		public const string usageType              = "usageType";
		public const string Main                   = "Main";
		public const string Background             = "Background";
		public const string CONTENTS               = "contents";
		public const string CONTENT                = "content";
		public const string GROUPGUID              = "groupGuid";
		public const string import                 = "import";
		public const string playlistId             = "playlistId";
		public const string from                   = "from";
		public const string count                  = "count";
		public const string PlayContents           = "PlayContents";
		public const string movie                  = "movie";
		public const string frame                  = "frame";
		public const string image                  = "image";
		public const string movieAndImage          = "movieAndImage";
		public const string name				     = "name";
		public const string importError			 = "importError";
		public const string errorType			     = "errorType";
		public const string Manual                 = "Manual";
		public const string useDefaultBgm          = "useDefaultBgm";
		public const string beginningDayOfWeek     = "beginningDayOfWeek";

		/// <summary>
		/// Fixed temporary file names for estimate, burning and disc preview XML; every use of one
		/// of them refers to the same file name.
		/// </summary>
		public const string ESTIMATE_STR			 =				"estimate-temp.xml";
		public const string BURNING_STR			     =				"burning-temp.xml";
		public const string DISPREVIEW_STR			 =				"discpreview-temp.xml";
		//************ver2での追加
		public const string VERSION_2		    	 =				"2.0";
		public const string VideoContentList		 =				"VideoContentList";
		public const string StillContentList		 =				"StillContentList";
		public const string Description			     =				"Description";
		public const string IsRegal			    	 =				"IsRegal";
		public const string Original		    	 =				"Original";
		public const string CategoryID		    	 =				"CategoryID";
		//追加ここまで
		public const string systemInformation		 =				"systemInformation";
		public const string themeId					 =				"themeId";
		public const string TEMPLATEFONT	    	 =				"TemplateFont";
	}









	/// <summary>
	/// The class has no fields and its constructor does nothing. Its conversion method is static,
	/// so it can be called without creating or disposing an instance.
	/// </summary>
	public class DivisionFormatConverter : IDisposable
	{
		public DivisionFormatConverter()
		{ 
		}

		private void di()
		{
		}

		#region [減秒でのフレーム計算]
		/// <summary>
		/// 減秒でフレーム数を入手
		/// </summary>
		/// <param name="msec">ミリ秒</param>
		/// <returns>フレーム数</returns>
		static public UInt32 ConvertMsecToFrame(Int64 msec, float framerate)
		{
			// Uses a tolerance rather than an exact test, so rates such as 1e-9 also give 0. A
			// negative rate whose magnitude exceeds SMALL passes the test.
			if(Math.Abs(framerate - 0) > XMLSTRINGTBL.SMALL){
				// Computes msec / (1000 / framerate), i.e. msec × framerate / 1000, in double,
				// narrows it to float, adds 0.5 and truncates to UInt32; for non-negative results
				// this rounds to the nearest frame. For example, 1000 ms at 29.97 gives ≈29.97,
				// plus 0.5 is 30.47, which truncates to 30. 20 ms at 25 gives 0.5 + 0.5 = 1.0, so
				// an exact half rounds up to 1. Float has a 24-bit significand, so above
				// 16,777,216 frames not every count can be represented.
				return(UInt32)((float)((float)msec /((double)XMLSTRINGTBL.THOUSAND / framerate)) + XMLSTRINGTBL.ZERO_POINT_FIVE);
			}
			return 0;
			//ゼロ除算が発生したら0で
		}
		#endregion

		#region IDisposable メンバ

		/// <summary>
		/// Empty virtual hook of the standard dispose pattern. The class owns nothing to release; a
		/// subclass can override it to free its own resources when the flag is true.
		/// </summary>
		protected virtual void Dispose(bool t)
		{
		}

		public void Dispose()
		{
			// Passes true to mark a call from Dispose rather than from a finalizer.
			// SuppressFinalize then tells the runtime to skip finalization for this object, which
			// matters only if a subclass adds a finalizer, since none is declared here.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
