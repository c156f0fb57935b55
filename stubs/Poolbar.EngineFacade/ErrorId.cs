// Stands in for the render engine's error codes.
namespace Poolbar.EngineFacade
{
    public enum ErrorId
    {
        MaybeGoodEnough = 0,
        FAILED_TO_INIT_JENGINE,
        ID_SRC_NOT_FOUND,
        FILE_NOT_EXSIT,
        PRJ_MAT_AREADY_EXIST,
        PRJ_MAT_DURATION_ZERO,
        PRJ_MAT_TOO_LONG,
        PRJ_MAT_FILE_TYPE_NO_SUPPORT,
        LaunchProjectHasUnfoundMediaError,
        MixAudioFailed,
        ErInsertMaterialFailBGM,
        /// <summary>The Win32 code for a full disk.</summary>
        ERR_DISKFULL = 112,
    }
}
