// Stand-in for the video import engine (the VI engine): the work items the editor asks of it.
namespace Bravenia.Model
{
    public enum VIFUNENUM
    {
        VIF_CREATE,
        VIF_INITIALIZE,
        VIF_GETINFO,
        VIF_RELEASE,
        VIF_DELETE,
        VIF_DELLIST,
        FUNC_INITIALIZE,
        VI_FUN_DECIDE_CAPA_TEMPLATE,
    }
}
