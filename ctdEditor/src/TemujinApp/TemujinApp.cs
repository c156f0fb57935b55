using System;
using System.IO;
using System.Windows.Threading;
using ASProxy;
using Bravenia.Logic.DiscEditor;
using Bravenia.Logic.DiscPreview;
using Bravenia.Logic.DiscExportor;
using Bravenia.Logic.Player;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Model;
using Bravenia.Utility;

namespace Bravenia.Logic.TemujinApp
{
    /// <summary>
    /// The editor's logic, one object of each part, handed out through the Get*Interface calls:
    /// the project manager (016) owns the contents and disc models, the contents editor (011) edits
    /// the contents model with the undo history (011), the disc editor (007) edits the disc model
    /// over the authoring server that the disc exporter starts, and the disc menu preview (the
    /// DiscPreview library) reads the project through the same server.
    /// The constructor builds and joins them and starts the authoring server, so that the start
    /// screen can ask the disc editor which templates are usable; Initialize then loads the
    /// templates of the server (again after the server was restarted).
    /// </summary>
    public class TemujinApp
    {
        private const string COMMON_LIB_DIR = "ApplicationDir";
        private const int UNDO_LEVELS = 30;

        private readonly LangType m_langType;
        private readonly ProjectManager m_projectManager;
        private readonly UndoRedo m_undoRedo;
        private readonly ContentsEditor m_contentsEditor;
        private readonly DiscEditorManager m_discEditor;
        private readonly DiscExport m_discExport;
        private readonly DiscPreviewManager m_discPreview;
        private PlayerWrapper m_player;
        private bool m_isInitialize = false;

        public TemujinApp(LangType langType)
        {
            m_langType = langType;

            m_projectManager = new ProjectManager();
            m_projectManager.SetDispatcher(Dispatcher.CurrentDispatcher);

            m_undoRedo = new UndoRedo();
            m_undoRedo.SetUndoLevels(UNDO_LEVELS);

            m_contentsEditor = new ContentsEditor();
            m_contentsEditor.SetContentsModel(m_projectManager.GetContentsModel());
            m_contentsEditor.SetIUndoRedo(m_undoRedo);

            m_discEditor = new DiscEditorManager();
            m_discEditor.SetDiscModel(m_projectManager.GetDiscModel());

            m_discPreview = new DiscPreviewManager(m_projectManager);

            m_discExport = new DiscExport(m_projectManager);
            m_discExport.CreateAuthoringServer2(m_langType);
            m_discPreview.SetAuthoringServerInterface(m_discExport.GetAuthoringServerInterface());
            if (m_discEditor.SetAuthoringServerInterface(m_discExport.GetAuthoringServerInterface()))
            {
                m_discEditor.LoadUsableTemplates();
            }
        }

        /// <summary>
        /// Puts the folder of the shared libraries (from the registry) in front of the PATH, so
        /// that the native parts load from there.
        /// </summary>
        public static void AddCommonLibPath()
        {
            string commonDir = new RegistryEditor().ReadValue(PelvovanProject.PELVOVAN_VP_Common, TemujinModule.Common, COMMON_LIB_DIR);
            if (string.IsNullOrEmpty(commonDir) || !Directory.Exists(commonDir))
            {
                return;
            }
            string path = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            if (path.IndexOf(commonDir, StringComparison.OrdinalIgnoreCase) < 0)
            {
                Environment.SetEnvironmentVariable("PATH", commonDir + Path.PathSeparator + path);
            }
        }

        public bool IsInitialize()
        {
            return m_isInitialize;
        }

        public bool Initialize()
        {
            m_discExport.CreateAuthoringServer2(m_langType);
            m_discPreview.SetAuthoringServerInterface(m_discExport.GetAuthoringServerInterface());
            if (!m_discEditor.SetAuthoringServerInterface(m_discExport.GetAuthoringServerInterface()))
            {
                return false;
            }
            m_isInitialize = m_discEditor.Initialize();
            return m_isInitialize;
        }

        /// <summary>
        /// The contents editor checks added files against the chosen disc type; a format with no
        /// disc type of its own (all formats) checks against none.
        /// </summary>
        public void SetDiscType(DISC_FORMAT discFormat)
        {
            Bravenia.Model.DiscType discType = Enum.IsDefined(typeof(Bravenia.Model.DiscType), (int)discFormat) ? (Bravenia.Model.DiscType)(int)discFormat : Bravenia.Model.DiscType.NONE_TYPE;
            m_contentsEditor.SetDiscType(discType);
        }

        public IContentsEditor GetContentsEditorInterface()
        {
            return m_contentsEditor;
        }

        public IUndoRedo GetUndoRedoInterface()
        {
            return m_undoRedo;
        }

        public IDiscEditorManager GetDiscEditorInterface()
        {
            return m_discEditor;
        }

        public IProjectManager GetProjectManagerInterface()
        {
            return m_projectManager;
        }

        public IDiscExport GetDiscExporterInterface()
        {
            return m_discExport;
        }

        public IDiscPreview GetDiscPreviewInterface()
        {
            return m_discPreview;
        }

        public PlayerWrapper GetPlayerInterface()
        {
            if (m_player == null)
            {
                m_player = new PlayerWrapper();
            }
            return m_player;
        }
    }
}
