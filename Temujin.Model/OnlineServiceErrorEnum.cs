namespace Temujin.Model
{
    /// <summary>
    /// The errors that the online album service reports for an album.
    /// </summary>
    public enum OnlineServiceErrorEnum
    {
        Unknown,
        NetworkConnectionFailure,
        NetworkConnectionTimeout,
        ServerServiceNotSupported,
        ServerUnreachable,
        ServerInternalError,
        MediaNotFound,
        AlbumAlreadyExists,
        DeviceNotConnected,
        DeviceTransferFailure,
        PackageExceedsLimit,
        AccessTokenRevoked,
        ServerAuthentication,
        StorageFull,
        StorageQuotaExceeded,
        MediaLocked,
        CompositionExceedsSupportedSize
    }
}
