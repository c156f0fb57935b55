using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Poolbar.DataSource.PreviewData;
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.TemplateData;
using Poolbar.EngineFacade;

namespace PbCore
{
    /// <summary>
    /// Keeps the open project: creating, loading and saving it, making its timeline, its music,
    /// and the players and preview settings of its movie. Everything is static; MgrInstance
    /// hands out the engine the project lives in.
    /// </summary>
    public class PbProjectMgr
    {
        /// <summary>
        /// The key the timeline player is kept under in the preview manager, followed by the
        /// project's UUID.
        /// </summary>
        private const string TIMELINE_PLAYER_KEY = "timeline:";

        private static readonly PbProjectMgr m_MgrInstance = new PbProjectMgr();

        private static IProject m_CurrentProject;
        private static IMaterial m_AudioMaterial;
        private static Border m_PlayHost;
        private static MoviePreviewWindow m_MoviePreviewWindow;
        private static PreviewSizeOption m_PreviewSize = PreviewSizeOption.FitToWindow;
        private static TimelinePreviewQuality m_PreviewQuality = TimelinePreviewQuality.Standard;
        private static IntPtr m_PowerManageWindow;
        private static IntPtr m_PopupHwnd;

        private static event CreateProjectEventHandler ProjectCreated;
        private static event SaveProjectEventHandler ProjectSaved;
        private static event LoadProjectBeginEventHandler ProjectLoadBegin;
        private static event LoadProjectEndEventHandler ProjectLoadEnd;
        private static event LoadProjectErrorEventHander ProjectLoadError;
        private static event TimelinePreviewQualityChangedEventHandler TimelinePreviewQualityChanging;
        private static event TimelinePreviewQualityChangedEventHandler TimelinePreviewQualityChanged;
        private static event PreviewSizeOptionChangedEventHandler MoviePreviewSizeOptionChanged;

        private PbProjectMgr()
        {
        }

        public static PbProjectMgr MgrInstance
        {
            get { return m_MgrInstance; }
        }

        public EngineFacade EngineFacade
        {
            get { return PbFacadeManager.CreateFacade(); }
        }

        #region project

        public static IProject CurrentProject
        {
            get { return m_CurrentProject; }
        }

        /// <summary>
        /// Counts the projects made in this run; the save dialog offers a name with it.
        /// </summary>
        public static int ProjectIndex { get; private set; }

        /// <summary>
        /// True while the project has changes that are not saved.
        /// </summary>
        public static bool IsChanged { get; private set; }

        /// <summary>
        /// True until the project is saved to a file of its own.
        /// </summary>
        public static bool IsNeverSaved { get; private set; }

        /// <summary>
        /// Set when the project changed in a way that the comment screen must read again.
        /// </summary>
        public static bool IsProjectChanged { get; set; }

        public static string LastProjectUuid { get; set; }

        public static bool IsTempProject { get; set; }

        public static bool IsExecuteQuitCommand { get; set; }

        public static bool IsProjectFileReadOnly { get; set; }

        public static bool IsLoadingProjectHasTimeline { get; set; }

        public static string NewProjectFilePathToLoad { get; set; }

        public static bool IsNewProjectForLoadBGM { get; set; }

        public static bool IsLoadMissMaterialMusic { get; set; }

        public static bool IsLoadProjectMissAudio { get; set; }

        public static bool IsFileExporting { get; set; }

        public static bool IsMP4Exporting { get; set; }

        public static bool IsPreviewQualityWarningShowed { get; set; }

        public static void CreateProject()
        {
            m_CurrentProject = PbFacadeManager.CreateFacade().CreateProject();
            m_AudioMaterial = null;
            ProjectIndex++;
            IsChanged = false;
            IsNeverSaved = true;
            IsTimelineMaked = false;
            CreateProjectEventHandler handler = ProjectCreated;
            if (handler != null)
            {
                handler(new CreateProjectEventArgs());
            }
        }

        public static void SetProjectChanged(IntPtr hwnd)
        {
            IsChanged = true;
        }

        public static bool SaveProject(string fileName, bool isTemporary, IntPtr hwnd)
        {
            PbFacadeManager.CreateFacade().SaveProject(m_CurrentProject, fileName);
            if (!isTemporary)
            {
                IsChanged = false;
                IsNeverSaved = false;
                IsTempProject = false;
                SaveProjectEventHandler handler = ProjectSaved;
                if (handler != null)
                {
                    handler(new SaveProjectEventArgs());
                }
            }
            return true;
        }

        /// <summary>
        /// Saves a copy of the project to the file; the project keeps its own file and state.
        /// False when the file cannot be written. The project's changed state is left as it is,
        /// whatever the flag says.
        /// </summary>
        public static bool SaveTempProject(string fileName, bool isChanged)
        {
            string ownFile = m_CurrentProject.Filename;
            try
            {
                PbFacadeManager.CreateFacade().SaveProject(m_CurrentProject, fileName);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            finally
            {
                m_CurrentProject.Filename = ownFile;
            }
        }

        public static bool CheckHasTimeline(string fileName)
        {
            try
            {
                return PbFacadeManager.CreateFacade().HasTimeline(fileName);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static ErrorMessager CreateProjectTrack()
        {
            return new ErrorMessager();
        }

        /// <summary>
        /// Loads the project file on the calling (worker) thread, reporting through the track; each
        /// material's tray item goes out through OnLoading (the loading window puts it in the tray). A file that cannot be read
        /// raises the load error event.
        /// </summary>
        public static void LoadProject(string fileName, IProjectTrack track)
        {
            LoadHandler events = track.LoadEvent;
            IProject project;
            string templateUuid;
            try
            {
                project = PbFacadeManager.CreateFacade().LoadProject(fileName, out templateUuid);
            }
            catch (Exception)
            {
                LoadProjectErrorEventHander handler = ProjectLoadError;
                if (handler != null)
                {
                    handler(new LoadProjectErrorEventArgs(new FacadeException(ErrorId.FILE_NOT_EXSIT)));
                }
                return;
            }

            m_CurrentProject = project;
            m_AudioMaterial = null;
            IsChanged = false;
            IsNeverSaved = false;
            project.TemplateObject = PbTemplateMgr.FindTemplate(templateUuid);

            Poolbar.EngineFacade.Project engineProject = (Poolbar.EngineFacade.Project)project;
            long total = engineProject.Materials.Count;
            events.RaiseLoadStart(project, new LoadEventArgs(null, 0, total));
            long loaded = 0;
            foreach (IMaterial material in engineProject.Materials.ToArray())
            {
                loaded++;
                MaterialAdvanceBase item = PbMaterialMgr.CreateMaterialAdvance(material);
                events.RaiseLoading(project, new LoadEventArgs(item, loaded, total));
            }
            if (project.TimelineObject != null)
            {
                events.RaiseLoadTimelineStart(project, new LoadEventArgs(null, 0, total));
                events.RaiseLoadTimelineEnd(project, new LoadEventArgs(null, total, total));
            }
            events.RaiseLoadEnd(project, new LoadEventArgs(null, loaded, total));
        }

        /// <summary>
        /// Tells the listeners that a project starts loading; the answer is whether a quit command
        /// came in meanwhile.
        /// </summary>
        public static bool RaiseProjectLoadedBegin()
        {
            LoadProjectBeginEventHandler handler = ProjectLoadBegin;
            if (handler != null)
            {
                handler(new LoadProjectBeginEventArgs());
            }
            return IsExecuteQuitCommand;
        }

        public static void RaiseProjectLoadedEnd(bool success)
        {
            LoadProjectEndEventHandler handler = ProjectLoadEnd;
            if (handler != null)
            {
                handler(new LoadProjectEndEventArgs(success));
            }
        }

        public static void RegistProjectCreateEvent(CreateProjectEventHandler handler)
        {
            ProjectCreated += handler;
        }

        public static void RegistProjectSaveEvent(SaveProjectEventHandler handler)
        {
            ProjectSaved += handler;
        }

        public static void RegisteProjectLoadBeginEvent(LoadProjectBeginEventHandler handler)
        {
            ProjectLoadBegin += handler;
        }

        public static void RegisteProjectLoadEndEvent(LoadProjectEndEventHandler handler)
        {
            ProjectLoadEnd += handler;
        }

        public static void RegisteProjectLoadErrorEvent(LoadProjectErrorEventHander handler)
        {
            ProjectLoadError += handler;
        }

        public static void UnRegisteProjectLoadErrorEvent(LoadProjectErrorEventHander handler)
        {
            ProjectLoadError -= handler;
        }

        #endregion

        #region template, music and timeline

        /// <summary>
        /// Gives the project the template picked in the template manager; false when none is.
        /// </summary>
        public static bool SetTemplate()
        {
            ITemplate template = PbTemplateMgr.GetCurrentTemplate();
            if (null == template || null == m_CurrentProject)
            {
                return false;
            }
            m_CurrentProject.TemplateObject = template;
            return true;
        }

        /// <summary>
        /// Adds the project's music (the template's own for a template music project). With
        /// keepCurrent, music already added stays.
        /// </summary>
        public static IMaterial AddAudio(bool keepCurrent)
        {
            if (keepCurrent && null != m_AudioMaterial)
            {
                return m_AudioMaterial;
            }
            string file = m_CurrentProject.AudioFile;
            if (UserAudioType.Template == m_CurrentProject.AudioType && null != m_CurrentProject.TemplateObject)
            {
                file = m_CurrentProject.TemplateObject.AudioFile;
            }
            return AddAudio(file);
        }

        /// <summary>
        /// Adds the music file to the project; null when there is no such file.
        /// </summary>
        public static IMaterial AddAudio(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return null;
            }
            m_AudioMaterial = new Poolbar.EngineFacade.Material(fileName);
            return m_AudioMaterial;
        }

        public static void RemoveAudio(IMaterial audio)
        {
            if (m_AudioMaterial == audio)
            {
                m_AudioMaterial = null;
            }
        }

        public static bool IsMakingTimeline { get; set; }

        public static bool IsMakeTimelineOK { get; set; }

        public static bool IsTimelineMaked { get; private set; }

        /// <summary>
        /// The length of the made movie in milliseconds.
        /// </summary>
        public static long CurrentMovieLength { get; set; }

        /// <summary>
        /// Starts making the timeline; the project's TimelineHander reports how it goes.
        /// </summary>
        public static void MakeTimeline()
        {
            IsMakingTimeline = true;
            PbFacadeManager.CreateFacade().MakeTimeline(m_CurrentProject);
        }

        public static void MakeTimelineFinished()
        {
            IsMakingTimeline = false;
            IsTimelineMaked = true;
        }

        public static void DestroyTimeline()
        {
            PbFacadeManager.CreateFacade().DestroyTimeline(m_CurrentProject);
            IsTimelineMaked = false;
        }

        #endregion

        #region windows

        /// <summary>
        /// The handle of the window that shows over the last window asked about.
        /// </summary>
        public static IntPtr PopupHwnd
        {
            get { return m_PopupHwnd; }
        }

        /// <summary>
        /// Tells whether a window owned by the given window is showing; PopupHwnd is then that
        /// window.
        /// </summary>
        public static bool isHasChildWindowShowing(IntPtr handle)
        {
            m_PopupHwnd = IntPtr.Zero;
            if (null == Application.Current)
            {
                return false;
            }
            foreach (Window window in Application.Current.Windows)
            {
                if (new WindowInteropHelper(window).Handle != handle)
                {
                    continue;
                }
                foreach (Window owned in window.OwnedWindows)
                {
                    if (owned.IsVisible)
                    {
                        m_PopupHwnd = new WindowInteropHelper(owned).Handle;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The window that is told about the computer's power state.
        /// </summary>
        public static void SetPowerManageWindow(IntPtr hwnd)
        {
            m_PowerManageWindow = hwnd;
        }

        public static void DettachPowerManageWindow(IntPtr hwnd)
        {
            if (m_PowerManageWindow == hwnd)
            {
                m_PowerManageWindow = IntPtr.Zero;
            }
        }

        #endregion

        #region preview

        public static MoviePreviewWindow MoviePreviewWindow
        {
            get { return m_MoviePreviewWindow; }
        }

        /// <summary>
        /// What the timeline player reported when it was bound: its length in frames and time.
        /// </summary>
        public static IPreviewEventArgs PreviewArgs { get; private set; }

        /// <summary>
        /// The border the next player is shown in.
        /// </summary>
        public static void BindPlayWindow(Border host)
        {
            m_PlayHost = host;
            double aspect = (null != m_CurrentProject && AspectType.V16x9 == m_CurrentProject.Aspect) ? 16.0 / 9.0 : 4.0 / 3.0;
            m_MoviePreviewWindow = new MoviePreviewWindow(host, aspect);
        }

        /// <summary>
        /// The player of the project's timeline; NullParam when no timeline is made.
        /// </summary>
        public static BindingType GetCurrentProjectPlay(PlayerWindType windType, out PreviewCommand command, out PreviewHandler handler)
        {
            command = null;
            handler = null;
            if (null == m_CurrentProject || null == m_CurrentProject.TimelineObject)
            {
                return BindingType.NullParam;
            }
            ITimeline timeline = m_CurrentProject.TimelineObject;
            ulong frames = 0;
            for (int i = 0; i < timeline.Count; i++)
            {
                frames += timeline[i].TimelineRange.FrameDuration;
            }
            PreviewEventArgs args = new PreviewEventArgs();
            args.PreviewFrames = frames;
            args.TotalTimelength = frames * 1000 / Poolbar.EngineFacade.EngineFacade.FRAME_RATE;
            PreviewArgs = args;
            BindPlayer(PbPreviewMgr.GetFilePlayer(TIMELINE_PLAYER_KEY + m_CurrentProject.Uuid), out command, out handler);
            return BindingType.TimelinPlay;
        }

        public static void GetMp4Play(string fileName, out PreviewCommand command, out PreviewHandler handler)
        {
            BindPlayer(PbPreviewMgr.GetFilePlayer(fileName), out command, out handler);
        }

        /// <summary>
        /// Takes the player's picture out of the bound border.
        /// </summary>
        public static void ReleasePlayWindow(PreviewCommand command, PreviewHandler handler)
        {
            if (null != m_PlayHost)
            {
                m_PlayHost.Child = null;
            }
        }

        public static void DestroyMp4Player(string fileName)
        {
            PbPreviewMgr.DestroyMp4Player(fileName);
        }

        /// <summary>
        /// The picture fills the bound border, so there is nothing to move.
        /// </summary>
        public static void SetPreviewPostion()
        {
        }

        public static PreviewSizeOption GetPreviewSize()
        {
            return m_PreviewSize;
        }

        public static void SetPreviewSize(PreviewSizeOption option)
        {
            m_PreviewSize = option;
            PreviewSizeOptionChangedEventHandler handler = MoviePreviewSizeOptionChanged;
            if (handler != null)
            {
                handler(new PreviewSizeOptionChangedEventArgs(option));
            }
        }

        public static TimelinePreviewQuality GetTimelinePreviewQuality()
        {
            return m_PreviewQuality;
        }

        /// <summary>
        /// Changes the preview quality; with raiseChanging the change is announced first.
        /// </summary>
        public static void ChangeQuality(TimelinePreviewQuality quality, bool raiseChanging)
        {
            TimelinePreviewQualityChangedEventArgs args = new TimelinePreviewQualityChangedEventArgs(quality, raiseChanging);
            TimelinePreviewQualityChangedEventHandler changing = TimelinePreviewQualityChanging;
            if (raiseChanging && changing != null)
            {
                changing(args);
            }
            m_PreviewQuality = quality;
            TimelinePreviewQualityChangedEventHandler changed = TimelinePreviewQualityChanged;
            if (changed != null)
            {
                changed(args);
            }
        }

        public static void RegisteTimelinePreviewQualityChanging(TimelinePreviewQualityChangedEventHandler handler)
        {
            TimelinePreviewQualityChanging += handler;
        }

        public static void UnRegisteTimelinePreviewQualityChanging(TimelinePreviewQualityChangedEventHandler handler)
        {
            TimelinePreviewQualityChanging -= handler;
        }

        public static void RegisteTimelinePreviewQualityChanged(TimelinePreviewQualityChangedEventHandler handler)
        {
            TimelinePreviewQualityChanged += handler;
        }

        public static void UnRegisteTimelinePreviewQualityChanged(TimelinePreviewQualityChangedEventHandler handler)
        {
            TimelinePreviewQualityChanged -= handler;
        }

        public static void RegisteMoviePreviewSizeOptionChanged(PreviewSizeOptionChangedEventHandler handler)
        {
            MoviePreviewSizeOptionChanged += handler;
        }

        public static void UnRegisteMoviePreviewSizeOptionChanged(PreviewSizeOptionChangedEventHandler handler)
        {
            MoviePreviewSizeOptionChanged -= handler;
        }

        #endregion

        private static void BindPlayer(IPreviewOperator player, out PreviewCommand command, out PreviewHandler handler)
        {
            command = player.Operate;
            handler = player.PlayHandler;
            UIElement picture = player.Window as UIElement;
            if (null != m_PlayHost && null != picture && !ReferenceEquals(m_PlayHost.Child, picture))
            {
                Border oldHost = LogicalTreeHelper.GetParent(picture) as Border;
                if (null != oldHost)
                {
                    oldHost.Child = null;
                }
                m_PlayHost.Child = picture;
            }
        }

        private sealed class LoadEventArgs : ILoadEventArgs
        {
            public LoadEventArgs(IMaterial material, long percent, long total)
            {
                Material = material;
                Percent = percent;
                TotalTimelength = total;
            }

            public IMaterial Material { get; private set; }

            public long Percent { get; private set; }

            public long TotalTimelength { get; private set; }
        }
    }
}
