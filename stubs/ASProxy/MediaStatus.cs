// Stand-in for the authoring server's proxy library (ASProxy): the state of the disc in the drive.
namespace ASProxy
{
    public enum MediaStatus
    {
        MEDIA_NOTREADY = 0,
        Unknown = MEDIA_NOTREADY,
        MEDIA_EMPTY,
        BLANK = MEDIA_EMPTY,
        MEDIA_APPENDABLE,
        FORMATTED,
        BLANKFORMAT,
    }
}
