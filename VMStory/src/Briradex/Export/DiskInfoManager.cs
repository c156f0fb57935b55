/*
 * Groups static disk helpers: a kernel32 GetDiskFreeSpaceEx import that fills the caller's
 * user-available, total and free byte counts through out parameters and returns a success flag,
 * and a prefix test for UNC paths. The private constructor keeps the class from being created, so
 * each member is reached through the type name.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using Poolbar.DataSource.ProjectData;
using PbControls;
using PbResource;
using Briradex.PoolBar.Area;
using Briradex.PoolBar.Area.Preview;
using PbCore;

namespace Briradex.Export
{
    /// <summary>
    /// ディスク情報マネージャー
    /// </summary>
    public class DiskInfoManager
    {
        #region 定数定義

        // ファイルバイト単位
        private const String EXP_GENERAL_FILE_SIZE_GB = "GB";
        private const String EXP_GENERAL_FILE_SIZE_MB = "MB";
        private const String EXP_GENERAL_FILE_SIZE_KB = "KB";

        // UNCパスの長さ
        private const Int32 UNC_PREFIX_LENGTH = 2;
        // UNCパス
        private const String UNC_PREFIX = @"\\";

        // ディレクトリ終了記号長さ
        private const Int32 DIRECTORY_SUFFIX_LENGTH = 2;
        // ディレクトリ終了記号
        private const String DIRECTORY_SUFFIX = @"\";

        // 空きディスク容量算出サフィックス
        private const string CHECK_FILE_SUFFIX = "CheckFileSuffix";
        #endregion

        /// <summary>
        /// 空きディスク容量取得関数定義
        /// </summary>
        /// <param name="directoryName">ディレクトリ名</param>
        /// <param name="freeBytesForUser">ユーザー利用可能空き容量を受信するデータ</param>
        /// <param name="totalBytes">合計容量を受信するデータ</param>
        /// <param name="freeBytes">合計空き容量を受信するデータ</param>
        /// <returns>ture:成功、false:失敗</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool GetDiskFreeSpaceEx(string directoryName, out long freeBytesForUser, out long totalBytes, out long freeBytes);

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private DiskInfoManager()
        {
        }
        #endregion

        #region FileIOサービス

        /// <summary>
        /// UNCパスか
        /// </summary>
        public static bool IsUncPath(String path)
        {
            // The length test runs first so Substring never throws on a shorter string:
            // "\\srv\share" gives true, "C:\dir" gives false, and a lone "\" fails the length test
            // and gives false. A null path throws NullReferenceException.
            return path.Length >= UNC_PREFIX_LENGTH && path.Substring(0, UNC_PREFIX_LENGTH) == UNC_PREFIX;
        }

        #endregion
    }
}
