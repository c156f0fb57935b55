// Stand-in for the authoring server's proxy library (ASProxy): the kind of disc in the drive.
namespace ASProxy
{
    public enum MediaType
    {
        MEDIA_NONE = 0,
        Unknown = MEDIA_NONE,
        DVD5_DVDM_R,
        DVD5_DVDM_RW,
        DVD9_DVDP_R,
        DVD9_DVDP_RW,
        BD25_BD_R,
        BD25_BD_RE,
        MEDIA_BD_SRM,
        MEDIA_BD_SRM_POW,
    }
}
