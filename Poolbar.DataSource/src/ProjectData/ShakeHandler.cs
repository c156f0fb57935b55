/*
 * Declares the callbacks of making a timeline, the progress object they carry, and ShakeHandler,
 * which holds one event per callback and a Raise method for each that the maker calls. Each Raise
 * method copies the delegate to a local before the null check, so an unsubscribe on another thread
 * between the check and the call cannot cause a null invocation. With no subscribers nothing
 * happens.
 */
using System;

namespace Poolbar.DataSource.ProjectData
{
    /// <summary>
    /// Start and progress callbacks get an extra boxed isCancel value alongside the progress
    /// object; the Raise methods pass it through without reading it.
    /// </summary>
    public delegate void ShakeStartHandler(object Sender, IShakeEventArgs Param, ValueType IsCancel);

    public delegate void ShakingHandler(object Sender, IShakeEventArgs Param, ValueType IsCancel);

    public delegate void ShakeEndHandler(object Sender, IShakeEventArgs Param);

    /// <summary>
    /// Errors reuse the progress object, whose ErrorCode holds the code.
    /// </summary>
    public delegate void ShakeErrorHandler(object Sender, IShakeEventArgs Param);

    /// <summary>
    /// Cancellation reports only the sender.
    /// </summary>
    public delegate void ShakeCanceledHandler(object Sender);

    /// <summary>
    /// The progress of making ("shaking") a timeline out of the material.
    /// </summary>
    public interface IShakeEventArgs
    {
        /// <summary>
        /// 0 to 100.
        /// </summary>
        int Percent { get; }

        long RemainTimelength { get; }

        int ErrorCode { get; }

        /// <summary>
        /// Set by a listener to stop the making.
        /// </summary>
        bool IsCancel { get; set; }

        /// <summary>
        /// Lets a listener suspend, resume or cancel the running job directly, besides setting
        /// IsCancel.
        /// </summary>
        IProcessControl ProcessControl { get; }
    }

    /// <summary>
    /// The events of one timeline making; the maker raises them.
    /// </summary>
    public class ShakeHandler
    {
        public event ShakeStartHandler OnShakeStart;
        public event ShakingHandler OnShaking;
        public event ShakeEndHandler OnShakeEnd;
        public event ShakeErrorHandler OnShakeError;
        public event ShakeCanceledHandler OnShakeCanceled;

        public void RaiseShakeStart(object sender, IShakeEventArgs param, ValueType isCancel)
        {
            ShakeStartHandler handler = OnShakeStart;
            if (handler != null)
            {
                handler(sender, param, isCancel);
            }
        }

        public void RaiseShaking(object sender, IShakeEventArgs param, ValueType isCancel)
        {
            ShakingHandler handler = OnShaking;
            if (handler != null)
            {
                handler(sender, param, isCancel);
            }
        }

        public void RaiseShakeEnd(object sender, IShakeEventArgs param)
        {
            ShakeEndHandler handler = OnShakeEnd;
            if (handler != null)
            {
                handler(sender, param);
            }
        }

        public void RaiseShakeError(object sender, IShakeEventArgs param)
        {
            ShakeErrorHandler handler = OnShakeError;
            if (handler != null)
            {
                handler(sender, param);
            }
        }

        public void RaiseShakeCanceled(object sender)
        {
            ShakeCanceledHandler handler = OnShakeCanceled;
            if (handler != null)
            {
                handler(sender);
            }
        }
    }
}
