// Stands in for the helper service's upload events.
using System;

namespace Poolbar.HelperFacade
{
    /// <summary>
    /// What is being uploaded: the movie file, its service and its shape.
    /// </summary>
    public interface IUploadInfo
    {
        string ServiceId { get; set; }

        string FileName { get; set; }

        double Duration { get; set; }

        uint AspectX { get; set; }

        uint AspectY { get; set; }

        /// <summary>
        /// When it was shot, in days since 1899-12-30.
        /// </summary>
        double DateTime { get; set; }
    }

    /// <summary>
    /// The progress of an upload. Current and Total are in thousandths of a percent
    /// (100000 is done).
    /// </summary>
    public interface IUploadEventArgs
    {
        long Current { get; }

        long Total { get; }

        bool BNeedTrim { get; }

        /// <summary>
        /// Where the uploaded movie can be seen; set when it is done.
        /// </summary>
        string Url { get; }
    }

    public delegate void UploadStartHandler(object Sender, IUploadEventArgs Param);

    public delegate void UploadingHandler(object Sender, IUploadEventArgs Param);

    public delegate void UploadEndHandler(object Sender, IUploadEventArgs Param);

    public delegate void UploadErrorHandler(object Sender, IUploadEventArgs Param);

    public delegate void UploadCancelHandler(object Sender);

    /// <summary>
    /// The events of one upload.
    /// </summary>
    public class UploadHandler : IDisposable
    {
        public event UploadStartHandler OnUploadStart;
        public event UploadingHandler OnUploading;
        public event UploadEndHandler OnUploadEnd;
        public event UploadErrorHandler OnUploadError;
        public event UploadCancelHandler OnUploadCanceled;

        public void RaiseUploadStart(object sender, IUploadEventArgs param)
        {
            UploadStartHandler handler = OnUploadStart;
            if (handler != null) handler(sender, param);
        }

        public void RaiseUploading(object sender, IUploadEventArgs param)
        {
            UploadingHandler handler = OnUploading;
            if (handler != null) handler(sender, param);
        }

        public void RaiseUploadEnd(object sender, IUploadEventArgs param)
        {
            UploadEndHandler handler = OnUploadEnd;
            if (handler != null) handler(sender, param);
        }

        public void RaiseUploadError(object sender, IUploadEventArgs param)
        {
            UploadErrorHandler handler = OnUploadError;
            if (handler != null) handler(sender, param);
        }

        public void RaiseUploadCanceled(object sender)
        {
            UploadCancelHandler handler = OnUploadCanceled;
            if (handler != null) handler(sender);
        }

        public void Dispose()
        {
            OnUploadStart = null;
            OnUploading = null;
            OnUploadEnd = null;
            OnUploadError = null;
            OnUploadCanceled = null;
        }
    }

    /// <summary>
    /// The receiver of an upload's events.
    /// </summary>
    public interface IUploadTrack
    {
        UploadHandler UploadEvent { get; }
    }
}
