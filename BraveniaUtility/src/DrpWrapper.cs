/*
 * Wraps a native media-object creation call in a managed method that returns a success flag
 * instead of a result code. CreateMediaObject passes fixed extra arguments: 0, no frame-rate mode
 * and no 24p repeat pattern. Disposal follows the standard pattern, but the base Dispose(bool)
 * releases nothing in either path.
 */
using System;
using System.Runtime.InteropServices;

namespace Bravenia.Utility
{
    /// <summary>
    /// DRPライブラリ C# ラッパー
    /// </summary>
    public class DrpWrapper : IDisposable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DrpWrapper()
        {
        }

        /// <summary>
        /// DRPメディアオブジェクトを作成する
        /// </summary>
        /// <param name="lpszFileName">[in]ファイル名</param>
        /// <param name="ppMediaObject">[out]取得したDRPメディアオブジェクト</param>
        /// <returns>結果コード</returns>
        /// <remarks>
        /// [DLL]DrpCreateMediaObjectW
        /// </remarks>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean CreateMediaObject(ushort* lpszFileName, IDrpMediaObject** ppMediaObject)
        {
            // Null pointers are rejected before the native call, so false means either bad
            // arguments or a nonzero native result; the caller cannot tell which.
            if (lpszFileName == null || ppMediaObject == null)
            {
                // 引数が不正
                return false;
            }

            // OK
            return (Module1.DrpCreateMediaObjectW(lpszFileName,
                                                  ppMediaObject,
                                                  0,
                                                  DRP_FRAMERATE_MODE.DRP_FRAMERATE_MODE_NONE,
                                                  DRP_REPEAT_PATTERN_24P.DRP_REPEAT_PATTERN_24P_NONE) == 0u);
        }


        #region Dispose

        /// <summary>
        /// Disposeメソッドから呼ばれるメイン処理
        /// </summary>
        /// <param name="h">False:デストラクタからの呼び出し</param>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean h)
        {
            // With false the method returns at once; with true it falls through, with nothing to
            // free.
            if (!h)
            {
                // デストラクタからの呼び出しはここまで
                return;
            }
        }

        /// <summary>
        /// リソースを解放
        /// </summary>
        public void Dispose()
        {
            // True marks an explicit call, unlike the false a destructor would pass.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion // Dispose

    }
}
