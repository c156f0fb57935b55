using System;
using System.Collections.Generic;
using System.Text;
using Poolbar.EngineFacade;
using PbCore;
using System.IO;
using PbApplication;
using System.Windows;
using Poolbar.DataSource.WebData;
using Poolbar.DataSource.RenderData;
using System.Diagnostics;//5_5_40_1要検討対応

namespace Briradex.Export
{
    /// <summary>
    /// WebUpload用Exportクラス
    /// </summary>
    /// <since>5_5_37_3(PreRelease_1)</since>
    public class WebUploadExporter : ExporterBase
    {
        /// <summary>
        /// 映像タイプ
        /// </summary>
        private const String VIDEOTYPE = "video";
        /// <summary>
        /// MP4のビデオのビットレート 9M
        /// </summary>
        private const UInt32 MP4_VIDEO_BITRATE_9M = 1125000;
        /// <summary>
        /// MP4のビデオのビットレート 3M
        /// </summary>
        private const UInt32 MP4_VIDEO_BITRATE_3M = 375000;
        /// <summary>
        /// MP4のビデオのビットレート 768
        /// </summary>
        private const UInt32 MP4_VIDEO_BITRATE_768 = 96000;
        /// <summary>
        /// MP4のビデオのビットレート 384
        /// </summary>
        private const UInt32 MP4_VIDEO_BITRATE_384 = 48000;
        /// <summary>
        /// MP4のオーディオのビットレート 16000
        /// </summary>
        private const UInt32 MP4_AUDIO_BITRATE = 16000;
        
        /// <summary>
        /// Milliseconds per second: MaxDuration is multiplied by this before it is compared with
        /// CurrentMovieLength, and the frame formula divides by it.
        /// </summary>
        private const UInt32 MESC = 1000;//変更 5_5_77_7

        /// <summary>
        /// With FRAMERATE this gives 30000/1001 frames per second; a length in milliseconds becomes
        /// frames as ms * FRAMERATE / (FRAMERATEBASE * MESC).
        /// </summary>
        private const UInt32 FRAMERATEBASE = 1001;//変更 5_5_77_7
        private const UInt32 FRAMERATE = 30000;//変更 5_5_77_7

        //5_5_51_15 1秒だけ動画を書き出している不具合の対策
        private const UInt32 TEN_MINUTE = 600000;

        /// <summary>
        /// MP4のビデオの最大の高さ
        /// </summary>
        private const UInt32 MP4_VIDEO_HD_HEIGHT = 720;
        /// <summary>
        /// MP4のビデオの最大の幅
        /// </summary>
        private const UInt32 MP4_VIDEO_HD_WIDTH = 1280;

        /// <summary>
        /// Folder name appended to the system temp path; BeforeExport, CreateRandomFileName and
        /// DeleteTempFolder all build the same path from it, so each export file lands in one
        /// folder that is emptied before the next upload.
        /// </summary>
        private const String VMSFIXEDFOLDER = "VMSWebUpload";

        //youtube
        private const String YOUTUBE = "youtube";

        /// <summary>
        /// 選択したサービスの情報
        /// </summary>
        private IServicesInfo m_ServicesInfo;

        /// <summary>
        /// ファイルアップロードの進度表示ダイアログ
        /// </summary>
        private FileUploadProgressDlg m_FileUploadProgress = null;


        /// <summary>
        /// 出力前の処理
        /// </summary>
        /// <returns>成功場合はEr_Succeeded, 失敗場合はEr_Error</returns>
        protected override ExportResult BeforeExport()
        {
            //TempUploadフォルダを削除
            String dir;
            // Leftovers from an earlier upload are removed first; any failure here is ignored so
            // the export still goes on.
            try
            {
                dir = System.IO.Path.GetTempPath() + VMSFIXEDFOLDER + "\\";
                if (System.IO.Directory.Exists(dir))
                {
                    //テンポラリフォルダの削除
                    DeleteTempFolder();
                }
            }
            catch
            {
            }

            // Every early return below reports ErError; only a successful PrepareUpload turns the
            // result into ErSucceeded.
            ExportResult ret = ExportResult.ErError;

            //著作権についての警告
            Boolean doNotRemind = false; 
            //5_4_52_1不具合対応
            PbMessageBox.ShowUploadCautionMessage(OwnerWindow as IMessageBoxParent, ref doNotRemind);

            //選択した情報を取得
            IList<IServicesInfo> serviceInfoList;
            serviceInfoList = PbFacadeManager.CreateHelperFacde().GetAllServiceInfo();
            String id = PbExportManager.SelectedServiceType;
            // If no service matches the selected id, m_ServicesInfo stays null and the export
            // returns ErError.
            m_ServicesInfo = null;
            // Takes the first service whose ServiceId == id; later entries with the same id are
            // ignored.
            foreach (IServicesInfo info in serviceInfoList)
            {
                if (info.ServiceId == id)
                {
                    m_ServicesInfo = info;
                    break;
                }
            }

            if (m_ServicesInfo == null)
            {
                return ret;
            }

            // 動画時間がサービスの最大時間を超えている場合は警告出す
            if (m_ServicesInfo.MaxDuration >= 0
                && PbProjectMgr.CurrentMovieLength > (Int64)(UInt64)(m_ServicesInfo.MaxDuration * MESC))
            {
                // Reached only when MaxDuration is non-negative and the movie is longer than
                // MaxDuration * MESC; the warning gets MaxDuration/60, e.g. 900 gives 15, and any
                // answer but Yes cancels the export.
                if (MessageBoxResult.Yes
                    != PbMessageBox.ShowUploadWarningMessage(OwnerWindow as IMessageBoxParent, (Int32)m_ServicesInfo.MaxDuration/60))
                {
                    return ret;
                }
            }

            //サービスを選択したか
            if (!String.IsNullOrEmpty(PbExportManager.SelectedServiceType))
            {
                // The selected service type is copied into PBEnvironment before PrepareUpload
                // runs, which receives an empty title and the dialog name from resource
                // D_OPT_STR_13.
                PBEnvironment.ServiceType = PbExportManager.SelectedServiceType;

                String uploadServiceType = PbExportManager.SelectedServiceType;
                String title = String.Empty;
                String dlgName = PbResource.StringLoader.GlobalStringLoader.GetString("D_OPT_STR_13");

                Boolean ret1 = PbFacadeManager.CreateHelperFacde().
                    PrepareUpload(uploadServiceType, title, dlgName);

                // A false result from PrepareUpload falls through to ErError.
                if (ret1)
                {
                    return ExportResult.ErSucceeded;
                }
            }

            return ret;
        }

        /// <summary>
        /// 実際出力するの
        /// </summary>
        protected override void DoExport()
        {
            //ファイルサイズ計算
            CaculateFileSize();

            //テンポラリーフォルダの作成
            if (CreateRandomFileName())
            {
                // ファイルアップロードの進度表示ダイアログ初期化)
                m_FileUploadProgress = new FileUploadProgressDlg();
                //ダイアログの親となるウィンドウを指定
                m_FileUploadProgress.Owner = OwnerWindow;

                // The dialog is hooked to the finish handling and registered as
                // ExportProgressWindow before ShowDialog blocks; the registration is cleared once
                // it closes. If CreateRandomFileName failed, no dialog is shown at all.
                AttachFinishHandler(m_FileUploadProgress);

                // エクスポートウィンドウを実行中ウィンドウに設定
                AppManager.CurrentApp.ExportProgressWindow = m_FileUploadProgress;
                // エクスポートウィンドウを表示
                m_FileUploadProgress.ShowDialog();
                // エクスポートウィンドウを解除
                AppManager.CurrentApp.ExportProgressWindow = null;
            }
        }

        /// <summary>
        /// 後処理
        /// </summary>
        /// <returns>成功場合はEr_Succeeded, 失敗場合はEr_Error</returns>
        protected override ExportResult AfterExport()
        {
            // FilePath is static on FileUploadProgressDlg; the file is deleted if present, errors
            // are ignored, and the path is reset to empty below.
            if (File.Exists(FileUploadProgressDlg.FilePath))
            {
                try
                {
                    File.Delete(FileUploadProgressDlg.FilePath);
                }
                catch
                {
                }

            }

            // Directory.Delete without the recursive flag only removes an empty folder; if files
            // remain, the exception is swallowed and the folder stays until DeleteTempFolder runs
            // in the next BeforeExport.
            if (Directory.Exists(PbExportManager.WebExportMp4FileDir))
            {
                try
                {
                    Directory.Delete(PbExportManager.WebExportMp4FileDir);
                }
                catch
                {
                }
            }
            FileUploadProgressDlg.FilePath = string.Empty;

            // リソースの解放
            PbExportManager.ReleaseResources(); //5_4_45_12不具合対応

            // Clean-up failures never change the result; AfterExport always reports success.
            return ExportResult.ErSucceeded;
        }

        /// <summary>
        /// 変換出力可能かどうかを返す
        /// </summary>
        /// <returns>可能ならtrueが戻る</returns>
        /// <since>5_5_42_2又取得した情報(X_SizeをxMaxXSizeに)を変更(Pre_Public)</since>
        public override Boolean IsAvailable()
        {
            // Web export is offered only when at least one service's ContentType contains
            // VIDEOTYPE; a null service list yields false.
            Boolean validVideoServiceExists = false;

            // 有効なサービス一覧取得
            IList<IServicesInfo> serviceInfoList = PbFacadeManager.CreateHelperFacde().GetAllServiceInfo();
            if (serviceInfoList != null)
            {
                // 有効なサービス一覧内の各サービス情報オブジェクトに対して
                foreach (IServicesInfo info in serviceInfoList)
                {
                    // 動画にアップロードするサービスがあるか
                    if (info.ContentType.Contains(VIDEOTYPE))
                    {
                        validVideoServiceExists = true;
                        break;
                    }
                }
            }

            // 戻り地を返す
            return validVideoServiceExists;
        }

        /// <summary>
        /// ファイルサイズの計算
        /// </summary>
        /// <returns></returns>
        private Boolean CaculateFileSize()
        {
            // Quality is chosen by comparing MaxSize with what each tier needs for the length:
            // each threshold is a per-second rate from the tier constants plus MP4_AUDIO_BITRATE,
            // divided by 1000 and multiplied by maxDuration in milliseconds.
            Double serviceSize = m_ServicesInfo.MaxSize;

            // サービスの最大時間を上限としてアウトポイントを計算する
            Int64 maxDuration = Math.Min(PbProjectMgr.CurrentMovieLength, m_ServicesInfo.MaxDuration * 1000L);
            //サービス側からMaxDurationが提供されない場合は-1が判定されて設定しないプログラムになり、今の試供品が0を受け取るとエラー
            if (maxDuration < 0)
            {
                // A negative MaxDuration makes the Min negative, so the whole movie length is used
                // instead.
                maxDuration = PbProjectMgr.CurrentMovieLength;
            }
            // Covers both no limit and a limit at least as long as the movie; -1 is then written
            // instead of a frame number.
            if (maxDuration == PbProjectMgr.CurrentMovieLength)
            {
                PbExportManager.WebExportMp4OutPoint = -1;
            }
            else
            {
                // Clips to the service limit in frames, e.g. 600,000 ms gives 600000 * 30000 /
                // 1001000 = 17982 with integer division.
                PbExportManager.WebExportMp4OutPoint = (Int32)(maxDuration * FRAMERATE / (FRAMERATEBASE * MESC));
            }

            Boolean isVideoBit = false;

            //5_5_50_5 1秒だけ動画を書き出している不具合修正
            //ＨＤ・非ＨＤモード
            if (serviceSize > maxDuration * 1141000 / 1000)//(MP4_VIDEO_BITRATE_9M + 16000)
            {//サービス予期最大値が(1141 * maxDuration)より大きい場合
                // Top tier, e.g. MaxSize above 68,460,000 for a 60,000 ms length. Here the service
                // decides: the YOUTUBE id (case-insensitive) with WebUploadHD off, or a service
                // reporting positive limits below 720 in height or 1280 in width, gets
                // WebUpload_MODE; any other service gets WebUpload_HD_MODE.
                if (String.Compare(PbExportManager.SelectedServiceType, YOUTUBE, StringComparison.OrdinalIgnoreCase) == 0
                    && !PBEnvironment.WebUploadHD)
                {//youtubeの非HDの場合
                    PbExportManager.WebMP4AVCQuality = RenderMP4AVCQuality.WebUpload_MODE;
                    isVideoBit = true;
                }
                else if (m_ServicesInfo.MaxHeight > 0 && m_ServicesInfo.MaxWidth > 0
                    && (m_ServicesInfo.MaxHeight < MP4_VIDEO_HD_HEIGHT
                        || m_ServicesInfo.MaxWidth < MP4_VIDEO_HD_WIDTH))
                {
                    //nonHDモード
                    PbExportManager.WebMP4AVCQuality = RenderMP4AVCQuality.WebUpload_MODE;
                    isVideoBit = true;
                }
                else
                {
                    //HDモード
                  PbExportManager.WebMP4AVCQuality = RenderMP4AVCQuality.WebUpload_HD_MODE;
                  isVideoBit = true;
                }
            }
            else if (serviceSize > maxDuration * 391000 / 1000)//(MP4_VIDEO_BITRATE_3M + 16000)
            {//サービス予期最大値が(391 * maxDuration)より大きい場合
                // Second tier, more than 391 per millisecond: WebUpload_MODE, whatever the
                // service's HD settings.
                PbExportManager.WebMP4AVCQuality = RenderMP4AVCQuality.WebUpload_MODE;
                isVideoBit = true;
            }
            else if (serviceSize > maxDuration * 112000 / 1000)//(MP4_VIDEO_BITRATE_768 + 16000)
            {//サービス予期最大値が(112 * maxDuration)より大きい場合
                // Third tier, more than 112 per millisecond: Download_HG_MODE.
                PbExportManager.WebMP4AVCQuality = RenderMP4AVCQuality.Download_HG_MODE;
                isVideoBit = true;
            }
            else if (serviceSize > maxDuration * 64000 / 1000)//(MP4_VIDEO_BITRATE_384 + 16000)
            {//サービス予期最大値が(64 * maxDuration)より大きい場合
                // Fourth tier, more than 64 per millisecond: Download_MODE with the out point left
                // as computed above.
                PbExportManager.WebMP4AVCQuality = RenderMP4AVCQuality.Download_MODE;
                isVideoBit = true;
            }
            else
            {//サービス予期最大値が(64 * maxDuration)以下の場合
                // Below the lowest tier Download_MODE is still used, but the length is shortened
                // in whole seconds until 64 per millisecond fits MaxSize, overwriting the out
                // point set above.
                PbExportManager.WebMP4AVCQuality = RenderMP4AVCQuality.Download_MODE;

                Int64 serviceDuration = maxDuration;//(64 * serviceDuration)がサービス予期最大値を超えていたら，アウトポイントを小さくする
                Double filesize = 64 * serviceDuration;
                // Example: MaxSize 1,000,000 and 20,000 ms give 1,280,000; the loop steps to
                // 19,000, 18,000 and stops at 15,000 ms (960,000), so the out point becomes 15000
                // * 30000 / 1001000 = 449 frames.
                while (filesize - serviceSize > 0)
                {
                    serviceDuration -= MESC;
                    filesize = 64 * serviceDuration;
                }

                PbExportManager.WebExportMp4OutPoint = (Int32)(serviceDuration * FRAMERATE / (FRAMERATEBASE * MESC));
            }

            // isVideoBit is true on every branch except the last.
            return isVideoBit;
        }

        /// <summary>
        /// FileUploadProgress を取得
        /// </summary>
        /// <since>5_5_40_1要検討対応</since>
        public FileUploadProgressDlg FileUploadProgress
        {
            get
            {
                // Null until DoExport creates the dialog.
                return m_FileUploadProgress;
            }
        }

        #region テンポラリファイルの作成

        /// <summary>
        /// ランダム生成だファイル名を創って
        /// </summary>
        /// <returns>成功場合はtrue, 失敗場合はfalse</returns>
        public Boolean CreateRandomFileName()
        {
            Boolean ret = true;

            //テンポラリフォルダのファイル名を作る
            try
            {
                // The MP4 path is the temp folder plus a fresh GUID and m_FileExtense, so each
                // call names a new file in the same folder; AfterExport later reads the folder
                // back from PbExportManager.
                String tempDir = System.IO.Path.GetTempPath() + VMSFIXEDFOLDER + "\\";
                // Creating a folder that already exists is not an error, so repeated exports reuse
                // it.
                Directory.CreateDirectory(tempDir);

                // tempフォルダを保存する
                PbExportManager.WebExportMp4FileDir = tempDir;
                // mp4ファイル名を作る
                PbExportManager.WebExportMp4FileName = tempDir + MakFileName + m_FileExtense;

            }
            catch
            {
                // Any failure shows a generic error with no owner window and returns false, which
                // makes DoExport skip the progress dialog.
                PbMessageBox.ShowUnKnownErrorInfo(null);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// テンポラリフォルダを削除する
        /// </summary>
        public void DeleteTempFolder()
        {
            try
            {
                //テンポラリフォルダのパスとファイル一覧
                String tempDir = System.IO.Path.GetTempPath() + VMSFIXEDFOLDER + "\\";
                if (System.IO.Directory.Exists(tempDir))
                {
                    //指定したフォルダを含む下位フォルダとファイルを削除する
                    DirectoryInfo dirInfo = new DirectoryInfo(tempDir);
                    // A recursive Directory.Delete fails on read-only files, so ReadOnly is
                    // cleared throughout the tree first; any failure in the whole method is
                    // ignored.
                    RemoveReadonlyAttribute(dirInfo);
                    //臨時ファイルを削除
                    Directory.Delete(tempDir, true);
                }
            }
                //特に処理不要
            catch
            {
            }
        }
        /// <summary>
        /// 指定フォルダ以下の全てのファイル・フォルダのReadOnly属性を除去する
        /// </summary>
        /// <param name="dirInfo"></param>
        //5_1_34_20 パブリケーション対応
        public void RemoveReadonlyAttribute(DirectoryInfo dirInfo)
        {
            //基のフォルダの属性をFileAttributes.Normalに設定
            if ((dirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // Assigning Normal replaces every attribute, not just ReadOnly, so other flags on
                // read-only entries are dropped as well.
                dirInfo.Attributes = FileAttributes.Normal;
            }
            //フォルダ以下のすべてのファイル、フォルダの属性を削除
            foreach (FileInfo fi in dirInfo.GetFiles())
            {
                if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fi.Attributes = FileAttributes.Normal;
                }
            }
            //再帰を使って、すべてのフォルダにも同じ処理を行う
            foreach (DirectoryInfo di in dirInfo.GetDirectories())
            {
                // Depth-first recursion into each subfolder, as deep as the folder tree goes.
                RemoveReadonlyAttribute(di);
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ファイル名を取得
        /// </summary>
        /// <returns>作った文字列</returns>
        private String MakFileName
        {
            get
            {
                Guid g;
                g = new Guid();
                // Each read returns a different GUID string in the default hyphenated 36-character
                // form.
                g = Guid.NewGuid();

                return g.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Appended after the GUID in CreateRandomFileName.
        /// </summary>
        private String m_FileExtense = ".mp4";
    }
}
