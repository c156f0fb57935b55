using ASProxy;

namespace Bravenia.Logic.DiscExportor
{
    /// <summary>
    /// The disc exporter as the editor's start sees it: it starts the authoring server in the
    /// program's language, tells whether it runs, hands it to the disc editor and shuts it down.
    /// (The disc creation members are added by the disc creation work.)
    /// </summary>
    public interface IDiscExport
    {
        bool CreateAuthoringServer2(LangType langType);

        AuthoringServerResult CheckAuthoringServerStatus();

        IAuthoringServerProxy GetAuthoringServerInterface();

        void Destroy();
    }
}
