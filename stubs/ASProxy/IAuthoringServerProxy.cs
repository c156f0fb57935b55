// Stand-in for the authoring server's proxy library (ASProxy): the server's entry interface.
namespace ASProxy
{
    public interface IAuthoringServerProxy
    {
        ITemplateProxy GetTemplateInterface();
        IDiscImageProxy GetDiscImageProxyInterface();
        IPreviewProxy GetPreviewInterface();
        /// <summary>A bit set of the disc types that have templates: 1 DVD, 2 HDMV, 4 BD-J.</summary>
        AuthoringServerResult GetUsableThemes(ref uint usableThemes);
        AuthoringServerResult SetWorkFolder(string workFolder);
    }
}
