/*
 * Holds every export setting as static state and hands the actual export off to one cached
 * exporter object per export option type. Initialize fills the settings in a fixed order from the
 * environment and the current project. Most steps keep a value that is already set and only fill
 * in ones still at their NONE default. Output dimensions are derived last, from the file type and
 * quality chosen before them. IsFilePathValid checks a target path and rewrites the stored path
 * and name to a free numbered variant. The checked-label properties work with the labels object,
 * the installed check and the label-naming helper to pick a label name when none has been chosen.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO;
using PbCore;
using PbControls;
using Poolbar.DataSource.TemplateData;
using Poolbar.DataSource.RenderData;
using Poolbar.DataSource.PMBData;
using Poolbar.HelperFacade;

namespace Briradex.Export
{
    public class PbExportManager
    {
        /// <summary>
        /// Regex character class matching carriage return, line feed, backslash, slash, colon,
        /// asterisk, question mark, angle brackets, double quote and pipe. It is used both to
        /// reject names and to strip characters from titles.
        /// </summary>
        private const string INVALIDFILENAMECHAR = @"[\r\n\\/:*?<>""|]";
        /// <summary>
        /// Added to a path's length before comparing with MAXPATHLENGHT. A 255-character path gives
        /// 259 and passes, while a 256-character path gives 260 and is rejected.
        /// </summary>
        private const int TMPPATHLENGTH = 4;
        private const int MAXPATHLENGHT = 259;
        /// <summary>
        /// Upper bound on a file name taken from a template title; longer cleaned titles are cut to
        /// their first 50 characters.
        /// </summary>
        private const int MAXFILENAMELENGHT = 50;

        private const string MPEG2EXTENSION = ".mpg";
        private const string MP4EXTENSION = ".mp4";
        private const string HDVEXTENSION = ".m2t";
        private const string AVCHDEXTENSION = ".m2ts";

        private const Int64 TITLETYPE_MAINTITLE = 0;

        /// <summary>
        /// Template id compared case-insensitively in InitializeFilePath; a template with this id
        /// always keeps its template name as the file name.
        /// </summary>
        private const string TEMPLATEID = "68994e2c-05b0-4a9c-8b9d-89f73facf313";

        private PbExportManager()
        {
        }

        /// <summary>
        /// Call order matters. InitializeWidthAndHeight reads the file type and the AVCHD and MP4
        /// qualities, so it must run after the initializers that fill them in.
        /// </summary>
        public static void Initialize()
        {
            // Keeps an already chosen MP4, MPEG2 or AVCHD 1080i/1080p type and derives one from
            // the environment only when none of these is set.
            InitializeExportFileType();
            InitializeFilePath();
            InitializeAVCHDQuality();
            InitializeMPEG2Quality();
            InitializeMP4AVCQuality();

            InitializeAspectType();
            InitializeVideoMode();
            InitializeEnhanceVideo();
            InitializeWidthAndHeight();

            InitializePMBCheckedLabel();

            InitializeIsExportFolderRegistered();
        }

        /// <summary>
        /// An unknown type still reaches GetExporter, whose switch has no exporter for it and
        /// returns null, so the result stays false. For known types the answer is whatever the
        /// exporter's IsAvailable reports.
        /// </summary>
        public static bool ExporterAvailable(ExportOptionType enExportOptionType)
        {
            bool bRes = false;
            if (ExportOptionType.EotUnknown == enExportOptionType)
            {
                bRes = false;
            }

            ExporterBase exporter = GetExporter(enExportOptionType);
            if (null != exporter)
            {
                bRes = exporter.IsAvailable();
            }

            return bRes;
        }

        /// <summary>
        /// Clearing the cache means the next GetExporter call builds fresh exporter instances.
        /// </summary>
        public static void ReleaseResources()
        {
            m_ExporterTable.Clear();

            ExportOptionPageFactory.ReleaseResources();
        }

        /// <summary>
        /// Does nothing when CurrentExportType is EotUnknown. Otherwise it runs the matching cached
        /// exporter, passing the owner window through.
        /// </summary>
        public static void Export(Window ownerWindow)
        {
            if (ExportOptionType.EotUnknown != CurrentExportType)
            {
                ExporterBase exporter = GetExporter(CurrentExportType);
                if (null != exporter)
                {
                    exporter.Export(ownerWindow);

                    // The pause happens only after a web upload while the project manager is
                    // executing a quit command. It blocks the calling thread for 1500 ms before
                    // Export returns.
                    if (ExportOptionType.EotWebUpload == CurrentExportType
                        && PbProjectMgr.IsExecuteQuitCommand)
                    {
                        Thread.Sleep(1500);
                    }
                }
            }
        }

        /// <summary>
        /// The movie-creating message is shown only while IsCanOuterErrorShow is true, and
        /// ExportProgressDalog is used as its parent.
        /// </summary>
        public static void RaiseTimelineOuterError()
        {
            if (m_bIsCanOuterErrorShow)
            {
                PbMessageBox.ShowMovieCreatingInfo(m_imExportProgressDlg);
            }
        }


        /// <summary>
        /// Lazily creates and caches one exporter per option type. The Hashtable indexer yields
        /// null for a missing key, which triggers creation. Only non-null exporters are stored, so
        /// an unsupported type is looked up again on every call.
        /// </summary>
        private static ExporterBase GetExporter(ExportOptionType enExportOptionType)
        {
            ExporterBase exporter = m_ExporterTable[enExportOptionType] as ExporterBase;
            if (null == exporter)
            {
                switch (enExportOptionType)
                {
                    case ExportOptionType.EotExportFile:
                        exporter = new FileExporter();
                        break;

                    case ExportOptionType.EotWebUpload:
                        exporter = new WebUploadExporter();
                        break;

                    case ExportOptionType.EotExportToDisc:
                        exporter = new DiscExporter();
                        break;

                    default:
                        exporter = null;
                        break;
                }

                if (null != exporter)
                {
                    m_ExporterTable[enExportOptionType] = exporter;
                }
            }

            return exporter;
        }

        /// <summary>
        /// On success this returns true and leaves FilePath and FileName pointing at a path that
        /// does not yet exist. A message box is shown, with Parent as owner, for each failure. Any
        /// exception is turned into the unknown-error message and a false result.
        /// </summary>
        public static bool IsFilePathValid(string strFilePath)
        {
            bool bResult = false;
            try
            {
                // The do/while(false) lets a null or empty path break out to return false without
                // showing a message.
                do
                {
                    if (string.IsNullOrEmpty(strFilePath))
                    {
                        break;
                    }

                    if (Regex.IsMatch(m_strFileName, INVALIDFILENAMECHAR))
                    {
                        PbMessageBox.ShowInvalidFileNameInputInfo(m_imParent);
                        return false;
                    }                    

                    string strDirPath = Path.GetDirectoryName(strFilePath);
                    string strFileName = Path.GetFileNameWithoutExtension(strFilePath);
                    string strFileExt = Path.GetExtension(strFilePath);

                    // The stored path and name are overwritten before the length check, so they
                    // keep the new values even when the path is then rejected.
                    m_strFilePath = strFilePath;
                    m_strFileName = strFileName;

                    if (strFilePath.Length + TMPPATHLENGTH > MAXPATHLENGHT)
                    {
                        PbMessageBox.ShowMaxPathOverInfo(m_imParent);
                        return false;
                    }

                    const string APPENDFORMAT = "({0})";
                    string strOldFileName = strFileName;
                    // Builds a template such as C:\Out\{0}.mp4, so only the name part changes
                    // between candidates.
                    string strFormat = strDirPath + @"\{0}" + strFileExt;
                    string strValidPath = string.Format(strFormat, strOldFileName);
                    // Example: if C:\Out\Movie.mp4 and C:\Out\Movie(1).mp4 both exist, the loop
                    // tries Movie(1), then Movie(2), and stops at C:\Out\Movie(2).mp4. The suffix
                    // is always added to the original name, never stacked.
                    if (File.Exists(strValidPath))
                    {
                        int iAppendIndex = 1;
                        do
                        {
                            strOldFileName = strFileName + string.Format(APPENDFORMAT, iAppendIndex);
                            strValidPath = string.Format(strFormat, strOldFileName);
                            if (!File.Exists(strValidPath))
                            {
                                break;
                            }

                            ++iAppendIndex;
                        } while (true);
                    }

                    bResult = true;
                    // A renumbered path differs from the input, so it is stored and checked again.
                    // The suffix makes the path longer and can push it past the limit even though
                    // the original passed.
                    if (!m_strFilePath.Equals(strValidPath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        m_strFilePath = strValidPath;
                        m_strFileName = strOldFileName;

                        if (strValidPath.Length + TMPPATHLENGTH > MAXPATHLENGHT)
                        {
                            PbMessageBox.ShowMaxPathOverInfo(m_imParent);
                            bResult = false;
                        }
                        else if (Regex.IsMatch(m_strFileName, INVALIDFILENAMECHAR))
                        {
                            PbMessageBox.ShowInvalidFileNameInputInfo(m_imParent);
                            bResult = false;
                        }
                    }
                } while (false);
            }
            catch
            {
                PbMessageBox.ShowUnKnownErrorInfo(m_imParent);
                bResult = false;
            }

            return bResult;
        }

        private static void InitializeExportFileType()
        {
            // Any value outside these four, including the initial MEDIA_NONE, is replaced from
            // PBEnvironment.UseFor. Unrecognized UseFor values fall back to the HD choice.
            if (m_enExportFileType != PbCore.Define.MEDIA_MP4
             && m_enExportFileType != PbCore.Define.MEDIA_MPEG2
             && m_enExportFileType != PbCore.Define.MEDIA_AVCHD_1080P
             && m_enExportFileType != PbCore.Define.MEDIA_AVCHD_1080I)
            {
                switch (PBEnvironment.UseFor)
                {
                    case (int)Define.ExportUseFor.ExportUseForHD:
                        InitializeExportFileTypeHD();
                        break;
                    case (int)Define.ExportUseFor.ExportUseForSD:
                        InitializeExportFileTypeSD();
                        break;
                    case (int)Define.ExportUseFor.ExportUseForWeb:
                        InitializeExportFileTypeWeb();
                        break;
                    default:
                        InitializeExportFileTypeHD();
                        break;
                }
            }
        }

        private static void InitializeExportFileTypeHD()
        {
            // Only an environment HD type equal to Type1080I selects 1080i; every other value
            // gives 1080p.
            if (Convert.ToInt32(Define.HDType.Type1080I) == PbCore.PBEnvironment.HDType)
            {
                m_enExportFileType = PbCore.Define.MEDIA_AVCHD_1080I;
            }
            else
            {
                m_enExportFileType = PbCore.Define.MEDIA_AVCHD_1080P;
            }
        }

        private static void InitializeExportFileTypeSD()
        {
            m_enExportFileType = PbCore.Define.MEDIA_MPEG2;
        }

        private static void InitializeExportFileTypeWeb()
        {
            m_enExportFileType = PbCore.Define.MEDIA_MP4;
        }

        /// <summary>
        /// Builds ExporteFolder + "\" + name + extension. The name defaults to the template name
        /// and is replaced by the template's main title when one is usable. This is public and can
        /// be called again to reset the path from the current template.
        /// </summary>
        public static void InitializeFilePath()
        {
            string strFilePath = PbCore.PBEnvironment.ExporteFolder;
            strFilePath += "\\";

            Template template = PbTemplateMgr.GetCurrentTemplate();
            m_strFileName = template.Name;

            // Skipped for the fixed template id and for templates with no titles.
            if (!string.Equals(template.Id, TEMPLATEID, StringComparison.CurrentCultureIgnoreCase)
             && 0 < template.Count)
            {
                string strTitle = string.Empty;
                // There is no break, so when several titles have the main-title type, the last
                // one's description wins.
                foreach (ITitle titleItem in template)
                {
                    if (titleItem.TitleType == TITLETYPE_MAINTITLE)
                    {
                        strTitle = titleItem.Description;
                    }
                }

                if (!string.IsNullOrEmpty(strTitle))
                {
                    // Example: a title "  My:Trip?  " becomes "MyTrip" after stripping and
                    // trimming. A title made only of invalid characters or spaces ends up empty
                    // and falls back to the template name.
                    m_strFileName = Regex.Replace(strTitle, INVALIDFILENAMECHAR, string.Empty).Trim();
                    if (!string.IsNullOrEmpty(m_strFileName))
                    {
                        if (m_strFileName.Length > MAXFILENAMELENGHT)
                        {
                            m_strFileName = m_strFileName.Substring(0, MAXFILENAMELENGHT);
                        }
                    }
                    else
                    {
                        m_strFileName = template.Name;
                    }
                }
            }
            strFilePath += m_strFileName;

            // The extension comes from MovieUseFor and HDTypeExportMgr, the values captured from
            // the environment when the class was first used, not from ExportFileType. An HD type
            // of 0 gives .m2ts, and any other HD type gives .m2t.
            switch (m_iMovieUseFor)
            {
                case (int)Define.ExportUseFor.ExportUseForHD:
                    if (0 == HDTypeExportMgr)
                    {
                        strFilePath += AVCHDEXTENSION;
                    }
                    else
                    {
                        strFilePath += HDVEXTENSION;
                    }
                    break;
                case (int)Define.ExportUseFor.ExportUseForSD:
                    strFilePath += MPEG2EXTENSION;
                    break;
                case (int)Define.ExportUseFor.ExportUseForWeb:
                    strFilePath += MP4EXTENSION;
                    break;
                default:
                    strFilePath += AVCHDEXTENSION;
                    break;
            }

            m_strFilePath = strFilePath;
        }

        private static void InitializeAVCHDQuality()
        {
            // A quality already set, for example through the AVCHDQuality property, is kept. Only
            // the NONE default is filled from the environment, and unknown environment values map
            // to high.
            if (PbCore.Define.RENDER_AVCHD_NONE == m_enAVCHDQuality)
            {
                switch (PBEnvironment.AVCHDQuality)
                {
                    case (int)Define.AVCHDQuality.QualityHigh:
                        m_enAVCHDQuality = PbCore.Define.RENDER_AVCHD_HIGH;
                        break;
                    case (int)Define.AVCHDQuality.QualityNormal:
                        m_enAVCHDQuality = PbCore.Define.RENDER_AVCHD_NORMAL;
                        break;
                    case (int)Define.AVCHDQuality.QualityLow:
                        m_enAVCHDQuality = PbCore.Define.RENDER_AVCHD_LOW;
                        break;
                    default:
                        m_enAVCHDQuality = PbCore.Define.RENDER_AVCHD_HIGH;
                        break;
                }
            }
        }

        private static void InitializeMPEG2Quality()
        {
            // Same pattern as the AVCHD quality: only a NONE value is replaced, and unrecognized
            // environment values become high.
            if (PbCore.Define.RENDER_MPEG2_NONE == m_enMPEG2Quality)
            {
                switch (PBEnvironment.MPEG2Quality)
                {
                    case (int)Define.MPEG2Quality.QualityHigh:
                        m_enMPEG2Quality = PbCore.Define.RENDER_MPEG2_HIGH;
                        break;
                    case (int)Define.MPEG2Quality.QualityNormal:
                        m_enMPEG2Quality = PbCore.Define.RENDER_MPEG2_NORMAL;
                        break;
                    case (int)Define.MPEG2Quality.QualityLow:
                        m_enMPEG2Quality = PbCore.Define.RENDER_MPEG2_LOW;
                        break;
                    default:
                        m_enMPEG2Quality = PbCore.Define.RENDER_MPEG2_HIGH;
                        break;
                }
            }
        }

        private static void InitializeMP4AVCQuality()
        {
            // The environment value selects either a fixed-resolution MP4 preset or a PC cinema
            // preset. Only a NONE value is replaced, and unknown values become PC cinema normal.
            if (PbCore.Define.RENDER_MP4AVC_NONE == m_enMP4AVCQuality)
            {
                switch (PBEnvironment.MP4Quality)
                {
                    case (int)Define.WebMP4Quality.QualityWeb1080:
                        m_enMP4AVCQuality = PbCore.Define.RENDER_MP4AVC_MP4_1080P;
                        break;
                    case (int)Define.WebMP4Quality.QualityWeb720:
                        m_enMP4AVCQuality = PbCore.Define.RENDER_MP4AVC_MP4_720P;
                        break;
                    case (int)Define.WebMP4Quality.QualityWeb480:                        
                        m_enMP4AVCQuality = PbCore.Define.RENDER_MP4AVC_MP4_480P;
                        break;
                    #region PC Cinema
                    case (int)Define.WebMP4Quality.QualityPccHigh:
                        m_enMP4AVCQuality = PbCore.Define.RENDER_MP4AVC_PC_CINEMA_HIGH;
                        break;
                    case (int)Define.WebMP4Quality.QualityPccNormal:
                        m_enMP4AVCQuality = PbCore.Define.RENDER_MP4AVC_PC_CINEMA_NORMAL;
                        break;
                    case (int)Define.WebMP4Quality.QualityPccLow:
                        m_enMP4AVCQuality = PbCore.Define.RENDER_MP4AVC_PC_CINEMA_LOW;
                        break;
                    #endregion
                    default: 
                        m_enMP4AVCQuality = PbCore.Define.RENDER_MP4AVC_PC_CINEMA_NORMAL;
                        break;
                }
            }
        }

        /// <summary>
        /// Runs on every read of VideoAspectType, so a value set through that property is
        /// overwritten whenever the project aspect is one of these three. Any other aspect keeps
        /// the current value, which starts as wide.
        /// </summary>
        private static void InitializeAspectType()
        {
            if (PbCore.Define.ProjectAspect.NTSC43 == PbProjectMgr.CurrentProject.Aspect)
            {
                m_enAspectType = PbCore.Define.RENDER_ASPECT_STANDARD;
            }
            else if (PbCore.Define.ProjectAspect.NTSC169 == PbProjectMgr.CurrentProject.Aspect)
            {
                m_enAspectType = PbCore.Define.RENDER_ASPECT_WIDE;
            }
            else if (PbCore.Define.ProjectAspect.PAL43 == PbProjectMgr.CurrentProject.Aspect)
            {
                m_enAspectType = PbCore.Define.RENDER_ASPECT_STANDARD_PAL;
            }
        }

        private static void InitializeVideoMode()
        {
            // Filled only while NONE. Any environment format other than PAL gives NTSC.
            if (m_enVideoMode == PbCore.Define.RENDER_STANDARD_NONE)
            {
                if (PBEnvironment.Format == (int)Define.Standar.StandarPal)
                {
                    m_enVideoMode = PbCore.Define.RENDER_STANDARD_PAL;
                }
                else
                {
                    m_enVideoMode = PbCore.Define.RENDER_STANDARD_NTSC;
                }
            }
        }

        /// <summary>
        /// Recomputed on every call, unlike the quality settings. Only the Standard optimize value
        /// disables enhancement.
        /// </summary>
        private static void InitializeEnhanceVideo()
        {
            if (PBEnvironment.Optimize == (int)Define.Optimize.Standard)
            {
                m_enEnhanceVideo = PbCore.Define.RENDER_ENHANCEVIDEO_NONE;
            }
            else
            {
                m_enEnhanceVideo = PbCore.Define.RENDER_ENHANCEVIDEO_ENABLE;
            }
        }

        /// <summary>
        /// Must run after the file type and quality initializers, because it reads their results.
        /// It is public so it can be rerun after those values change.
        /// </summary>
        public static void InitializeWidthAndHeight()
        {
            switch (PBEnvironment.UseFor)
            {
                case (int)Define.ExportUseFor.ExportUseForSD:
                    // SD always uses 720x480, whatever the PAL or NTSC video mode.
                    m_uiWidth = 720;
                    m_uiHeight = 480;
                    break;
                case (int)Define.ExportUseFor.ExportUseForHD:
                    {
                        m_uiHeight = 1080;
                        // 1080i output is 1440 wide. For 1080p, high, normal and unrecognized
                        // qualities are 1920 wide and low is 1440, always at height 1080.
                        if (PbCore.Define.MEDIA_AVCHD_1080I == m_enExportFileType)
                        {
                            m_uiWidth = 1440;
                        }
                        else
                        {
                            switch (m_enAVCHDQuality)
                            {
                                case PbCore.Define.RENDER_AVCHD_HIGH:
                                    m_uiWidth = 1920;
                                    break;

                                case PbCore.Define.RENDER_AVCHD_NORMAL:
                                    m_uiWidth = 1920;
                                    break;

                                case PbCore.Define.RENDER_AVCHD_LOW:
                                    m_uiWidth = 1440;
                                    break;

                                default:
                                    m_uiWidth = 1920;
                                    break;
                            }
                        }

                        break;
                    }
                case (int)Define.ExportUseFor.ExportUseForWeb:
                    // 320x240 is the fallback and is kept for the PC cinema qualities. Only the
                    // three fixed MP4 presets override it, for example 720P gives 1280x720.
                    m_uiWidth = 320;
                    m_uiHeight = 240;
                    switch (m_enMP4AVCQuality)
                    {
                        case PbCore.Define.RENDER_MP4AVC_MP4_1080P:
                            m_uiWidth = 1920;
                            m_uiHeight = 1080;
                            break;
                        case PbCore.Define.RENDER_MP4AVC_MP4_720P:
                            m_uiWidth = 1280;
                            m_uiHeight = 720;
                            break;
                        case PbCore.Define.RENDER_MP4AVC_MP4_480P:
                            m_uiWidth = 640;
                            m_uiHeight = 480;
                            break;
                        default:
                            break;
                    }

                    break;
                // An unrecognized use leaves the previous width and height untouched, which are 0
                // and 0 if never set.
                default:
                    break;
            }
        }

        public static ExportOptionType CurrentExportType 
        {
            get { return m_CurrentExportType; }
            set { m_CurrentExportType = value; }
        }

        public static string ExportFolderExportMgr
        {
            get { return m_strExportFolder; }
            set { m_strExportFolder = value; }
        }

        public static string FileName 
        {
            get { return m_strFileName; }
            set { m_strFileName = value; }
        }

        public static string FilePath 
        {
            get { return m_strFilePath; }
            set { m_strFilePath = value; }
        }

        public static Poolbar.DataSource.RenderData.ExportMediaType ExportFileType 
        {
            get { return m_enExportFileType; }
            set { m_enExportFileType = value; }
        }

        public static int MovieUseFor
        {
            get { return m_iMovieUseFor; }
            set { m_iMovieUseFor = value; }
        }

        /// <summary>
        /// Read by InitializeFilePath to choose between the .m2ts and .m2t extensions. It starts as
        /// the environment HD type.
        /// </summary>
        public static int HDTypeExportMgr
        {
            get { return m_iHDType; }
            set { m_iHDType = value; }
        }

        public static RenderAVCHDQuality AVCHDQuality 
        {
            get { return m_enAVCHDQuality; }
            set { m_enAVCHDQuality = value; }
        }

        /// <summary>
        /// Raw integer taken from the environment when the class is first used. The Initialize
        /// methods read PBEnvironment directly and do not read this value.
        /// </summary>
        public static int AVCHDQualityExportMgr
        {
            get { return m_iAVCHDQuality; }
            set { m_iAVCHDQuality = value; }
        }

        public static RenderMPEG2Quality MPEG2Quality 
        {
            get { return m_enMPEG2Quality; }
            set { m_enMPEG2Quality = value; }
        }

        public static int MPEG2QualityExportMgr
        {
            get { return m_iMPEG2Quality; }
            set { m_iMPEG2Quality = value; }
        }

        public static RenderMP4AVCQuality MP4AVCQuality 
        {
            get { return m_enMP4AVCQuality; }
            set { m_enMP4AVCQuality = value; }
        }

        public static int MP4QualityExportMgr
        {
            get { return m_iMP4Quality; }
            set { m_iMP4Quality = value; }
        }

        /// <summary>
        /// The getter re-derives the aspect from the current project before returning it, see
        /// InitializeAspectType.
        /// </summary>
        public static RenderAspectType VideoAspectType 
        {
            get
            {
                InitializeAspectType();
                return m_enAspectType;
            }
            set { m_enAspectType = value; }
        }

        public static ExportStandar VideoMode
        {
            get { return m_enVideoMode; }
            set { m_enVideoMode = value; }
        }

        public static int VideoFormatExportMgr
        {
            get { return m_iVideoFormat; }
            set { m_iVideoFormat = value; }
        }

        public static RenderEnhanceVideo EnhanceVideo 
        {
            get { return m_enEnhanceVideo; }
            set { m_enEnhanceVideo = value; }
        }

        public static int OptimizeExportMgr
        {
            get { return m_iOptimize; }
            set { m_iOptimize = value; }
        }

        public static uint VideoWidth 
        {
            get { return m_uiWidth; }
            set { m_uiWidth = value; }
        }

        public static uint VideoHeight
        {
            get { return m_uiHeight; }
            set { m_uiHeight = value; }
        }

        /// <summary>
        /// Lazily creates a PMBLabels instance on first read. Initialize replaces it through
        /// InitializePMBCheckedLabel.
        /// </summary>
        public static PMBLabels AllPMBLabels
        {
            get 
            {
                if (null == m_allPMBLabels)
                {
                    m_allPMBLabels = new PMBLabels();
                }

                return m_allPMBLabels;
            }

            set { m_allPMBLabels = value; }
        }

        /// <summary>
        /// Falls back to the root label of AllPMBLabels the first time it is read while unset.
        /// </summary>
        public static IPMBLabel PMBLabelParent
        {
            get 
            {
                if (null == m_PMBLabelParent)
                {
                    m_PMBLabelParent = AllPMBLabels.PMBLabelRoot;
                }

                return m_PMBLabelParent;
            }

            set { m_PMBLabelParent = value; }
        }

        public static IList<IPMBLabel> PMBLabelList
        {
            get { return m_PMBLabelList; }
            set { m_PMBLabelList = value; }
        }

        public static string PMBNewLabelName 
        {
            get { return m_strNewLabelName; }
            set { m_strNewLabelName = value; }
        }

        public static bool IsPMBInstalled
        {
            get { return m_bIsPMBInstalled; }
            set { m_bIsPMBInstalled = value; }
        }

        /// <summary>
        /// Returns true only when the configured path is non-empty, names an existing file after
        /// trimming, and the helper facade reports availability. Any exception from the file check
        /// counts as not installed. The helper is queried even when the path check has already
        /// failed. The result is also stored in IsPMBInstalled.
        /// </summary>
        private static bool CheckedPMBInstalled()
        {
            bool bResult = true;

            do
            {
                if (string.IsNullOrEmpty(PBEnvironment.PMBPath))
                {
                    bResult = false;
                    break;
                }

                try
                {
                    if (!File.Exists(PBEnvironment.PMBPath.Trim()))
                    {
                        bResult = false;
                        break;
                    }
                }
                catch
                {
                    bResult = false;
                    break;
                }
            } while (false);

            IHelperFacade helper = PbFacadeManager.CreateHelperFacde();
            bool pmbAvailable = false;
            if (null != helper)
            {
                pmbAvailable = helper.PmbCheckAvailable();
            }

            if (bResult
             && !pmbAvailable)
            {
                bResult = false;
            }

            m_bIsPMBInstalled = bResult;
            return bResult;
        }

        /// <summary>
        /// Replaces the cached labels object and copies its checked label names and checked label
        /// list into the static state. CheckedLabelNames reads that state.
        /// </summary>
        private static void InitializePMBCheckedLabel()
        {
            PMBLabels labels = new PMBLabels();
            if (null != labels)
            {
                AllPMBLabels = labels;

                m_strCheckedLabelNames = labels.CheckedLabelsNames;
                m_PMBLabelList = labels.PMBCheckedLabelList;
            }
        }

        public static int WithLabels 
        {
            get { return m_iWithLabels; }
            set { m_iWithLabels = value; }
        }

        /// <summary>
        /// When labels are turned off, the getter clears the stored names and returns empty. When
        /// labels are on and the installed check passed, it fills an empty name. If no new label
        /// name exists, no GUIDs are checked and the checked list is empty, it uses a resource
        /// string made unique. If a new label name exists, it uses that name.
        /// </summary>
        public static string CheckedLabelNames
        {
            get 
            {
                if ((int)Define.ChangeExportOption.NoneLabel == m_iWithLabels)
                {
                    m_strCheckedLabelNames = string.Empty;
                }
                else if(m_bIsPMBInstalled)
                { 
                    if (string.IsNullOrEmpty(m_strCheckedLabelNames)
                     && string.IsNullOrEmpty(m_strNewLabelName))
                    {
                        if ((null == m_CheckedLabelsGUID
                          || 0 == m_CheckedLabelsGUID.Length)
                         && 0 == m_PMBLabelList.Count)
                        {
                            m_strCheckedLabelNames = PbResource.StringLoader.GlobalStringLoader.GetString("D_OPT_STR_13");
                            // CheckLabelNameUnique also stores its result in PMBNewLabelName, so
                            // later reads take the second branch instead of generating a name
                            // again.
                            m_strCheckedLabelNames = CheckLabelNameUnique(m_strCheckedLabelNames);
                        }
                    }
                    else if (string.IsNullOrEmpty(m_strCheckedLabelNames))
                    {
                        m_strCheckedLabelNames = m_strNewLabelName;
                    }
                }
               
                return m_strCheckedLabelNames; 
            }

            set { m_strCheckedLabelNames = value; }
        }

        /// <summary>
        /// Example: with existing labels "Label" and "Label(1)", the result is "Label(2)". A name
        /// not already used is returned unchanged. Comparison is exact and case-sensitive, and
        /// labels with empty names are ignored.
        /// </summary>
        private static string CheckLabelNameUnique(string labelName)
        {
            List<string> labelNameList = new List<string>();

            if (AllPMBLabels.PMBLabelList != null)
            {
                foreach (IPMBLabel label in AllPMBLabels.PMBLabelList)
                {
                    if (!string.IsNullOrEmpty(label.LabelName))
                    {
                        labelNameList.Add(label.LabelName);
                    }
                }
            }

            // PredicateCondition compares against this static field, so it must hold the current
            // candidate before each Exists call.
            m_strNewLabelName = labelName;
            int count = 1;
            if (labelNameList.Exists(PredicateCondition))
            {
                while (true)
                {
                    m_strNewLabelName = string.Format(labelName + "({0})", count);
                    if (!labelNameList.Exists(PredicateCondition))
                    {
                        break;
                    }
                    count++;
                }
            }
            
            return m_strNewLabelName;
        }

        /// <summary>
        /// Predicate for List.Exists that matches a name equal to the static candidate
        /// m_strNewLabelName, not to a value passed in.
        /// </summary>
        private static bool PredicateCondition(string strLableName)
        {
            if (m_strNewLabelName.Equals(strLableName))
            {
                return true;
            }

            return false;
        }
        public static string[] CheckedLabelsGUID 
        {
            get { return m_CheckedLabelsGUID; }
            set { m_CheckedLabelsGUID = value; }
        }

        public static bool IsCanOuterErrorShow
        {
            get { return m_bIsCanOuterErrorShow; }
            set { m_bIsCanOuterErrorShow = value; }
        }

        public static IMessageBoxParent ExportProgressDalog
        {
            get { return m_imExportProgressDlg; }
            set { m_imExportProgressDlg = value; }
        }

        public static IMessageBoxParent Parent {
            get { return m_imParent; }
            set { m_imParent = value; }
        }

        public static bool IsMemoryEnough
        {
            get { return m_bIsMemoryEnough; }
            set { m_bIsMemoryEnough = value; }
        }


        public static bool IsDiscSpaceLess
        {
            get { return m_bIsDiscSpaceLess; }
            set { m_bIsDiscSpaceLess = value; }
        }

        /// <summary>
        /// Checks the export folder held in ExportFolderExportMgr. The force-register flag starts
        /// equal to the registered state.
        /// </summary>
        private static void InitializeIsExportFolderRegistered()
        {
            IHelperFacade helper = PbFacadeManager.CreateHelperFacde();
            m_bIsRegisteredFolder = helper.IsRegisteredPath(m_strExportFolder);

            m_bIsForceToRegisterFolder = m_bIsRegisteredFolder;
        }

        public static bool IsRegisteredFolder
        {
            get { return m_bIsRegisteredFolder; }
            set { m_bIsRegisteredFolder = value; }
        }

        public static bool IsForceToRegisterFolder
        {
            get { return m_bIsForceToRegisterFolder; }
            set { m_bIsForceToRegisterFolder = value; }
        }

        public static string SelectedServiceType
        {
            get { return m_SelectedServiceType; }
            set { m_SelectedServiceType = value; }
        }

        public static RenderMP4AVCQuality WebMP4AVCQuality
        {
            get { return m_enWebMP4AVCQuality; }
            set { m_enWebMP4AVCQuality = value; }
        }

        public static string WebExportMp4FileName
        {
            get { return m_WebExportMp4FileName; }
            set { m_WebExportMp4FileName = value; }
        }

        public static string WebExportMp4FileDir
        {
            get { return m_WebExportMp4FileDir; }
            set { m_WebExportMp4FileDir = value; }
        }

        public static int WebExportMp4OutPoint
        {
            get { return m_WebExportMp4OutPoint; }
            set { m_WebExportMp4OutPoint = value; }
        }

        /// <summary>
        /// Cache of exporters keyed by ExportOptionType, filled by GetExporter and emptied by
        /// ReleaseResources.
        /// </summary>
        private static Hashtable m_ExporterTable = new Hashtable();
        private static ExportOptionType m_CurrentExportType = ExportOptionType.EotUnknown;

        /// <summary>
        /// Static initializers run in textual order the first time the class is used. The fields
        /// set from PBEnvironment therefore hold the environment values from that moment, not later
        /// changes.
        /// </summary>
        private static string m_strExportFolder = PBEnvironment.ExporteFolder;
        private static string m_strFileName = string.Empty;
        private static string m_strFilePath = string.Empty;
        /// <summary>
        /// The NONE values on this and the following enum fields are what the Initialize steps test
        /// for, before replacing them with values from the environment.
        /// </summary>
        private static Poolbar.DataSource.RenderData.ExportMediaType m_enExportFileType = Define.MEDIA_NONE;
        private static int m_iMovieUseFor = PBEnvironment.UseFor;
        private static int m_iHDType = PBEnvironment.HDType;
        private static RenderAVCHDQuality m_enAVCHDQuality = Define.RENDER_AVCHD_NONE;
        private static int m_iAVCHDQuality = PBEnvironment.AVCHDQuality;
        private static RenderMPEG2Quality m_enMPEG2Quality = Define.RENDER_MPEG2_NONE;
        private static int m_iMPEG2Quality = PBEnvironment.MPEG2Quality;
        private static RenderMP4AVCQuality m_enMP4AVCQuality = Define.RENDER_MP4AVC_NONE;
        private static int m_iMP4Quality = PBEnvironment.MP4Quality;
        private static RenderAspectType m_enAspectType = Define.RENDER_ASPECT_WIDE;
        private static ExportStandar m_enVideoMode = Define.RENDER_STANDARD_NONE;
        private static int m_iVideoFormat = PBEnvironment.Format;
        private static RenderEnhanceVideo m_enEnhanceVideo = Define.RENDER_ENHANCEVIDEO_NONE;
        private static int m_iOptimize = PBEnvironment.Optimize;
        private static uint m_uiWidth = 0;
        private static uint m_uiHeight = 0;

        private static PMBLabels m_allPMBLabels = null;
        private static IPMBLabel m_PMBLabelParent = null;
        private static IList<IPMBLabel> m_PMBLabelList = null;
        private static string m_strNewLabelName = string.Empty;
        /// <summary>
        /// Runs the file, exception and helper checks once, at type initialization.
        /// </summary>
        private static bool m_bIsPMBInstalled = CheckedPMBInstalled();
        private static int m_iWithLabels = PBEnvironment.WithLabels;
        private static string m_strCheckedLabelNames = string.Empty;
        private static string[] m_CheckedLabelsGUID = PBEnvironment.CheckedLabelsGUID;

        private static bool m_bIsCanOuterErrorShow = true;
        private static IMessageBoxParent m_imExportProgressDlg = null;
        private static IMessageBoxParent m_imParent = null;
        private static bool m_bIsMemoryEnough = true;
        private static bool m_bIsDiscSpaceLess = false;

        private static bool m_bIsRegisteredFolder = false;
        private static bool m_bIsForceToRegisterFolder = false;

        private static string m_SelectedServiceType = string.Empty; 

        private static RenderMP4AVCQuality m_enWebMP4AVCQuality = Define.RENDER_MP4AVC_NONE;

        private static string m_WebExportMp4FileName = string.Empty;
        private static string m_WebExportMp4FileDir = string.Empty;
        /// <summary>
        /// -1 is the initial out point for web MP4 export.
        /// </summary>
        private static int m_WebExportMp4OutPoint = -1;
    }
}
