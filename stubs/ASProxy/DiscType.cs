// Stand-in for the authoring server's proxy library (ASProxy): the kind of disc the server is
// started for.
namespace ASProxy
{
    public enum DiscType
    {
        DVD_VIDEO = 0,
        BDMV,
        BDJ,
        DT_BD25,
    }
}
