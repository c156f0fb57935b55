/*
 * Loads thumbnails for media items on two background task queues and stores them on each item's
 * ThumbNail property. A single shared instance is created through Instance, which also picks up
 * the file cache. Initialize must then run once to obtain the content editor, capture the
 * dispatcher and create the queues before GetThumbnail is used. GetThumbnail sends items already
 * in the cache to the cache queue and all other items to the SDK queue. SDK results are cropped
 * for 3D, rotated and assigned at once, while the raw image goes to the cache; cache results wait
 * in a buffer and are only cropped and rotated when it is flushed.
 */
#region using

using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Bravenia.Logic;
using Bravenia.Logic.TemujinApp;
using Temujin.Model;
using Bravenia.UI.ThumbnailCache;
using System.Windows.Threading;
using Bravenia.Model;

#endregion

namespace Bravenia.UI.Base
{
    internal class ThumbnailMgr : System.IDisposable
    {
        /// <summary>
        /// The buffer is flushed once it holds more than this many entries, that is, on the
        /// eleventh distinct item.
        /// </summary>
        private const int BUFFER_SIZE = 10;
        #region プロパティ

        /// <summary>
        /// インスタンスを返す
        /// </summary>
        public static ThumbnailMgr Instance
        {
            get
            {
                // The cache is reacquired on any access where it is null, including after Dispose
                // has cleared it.
                if (_cache == null)
                {
                    _cache = CacheFile.Instance;
                }

                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test keeps two threads from both creating it. Dispose does not
                // clear this field, so the same instance is reused.
                if (m_instance == null)
                {
                    lock (m_instanceLocker)
                    {
                        if (m_instance == null)
                        {
                            m_instance = new ThumbnailMgr();
                        }
                    }
                }
                return m_instance;
            }
        }

        #endregion

        #region インスタンスの初期化

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="temujinApp"></param>
        public void Initialize(TemujinApp temujinApp)
        {
            lock (m_instanceLocker)
            {
                // Repeat calls do nothing until Dispose resets the flag.
                if (!m_bIsInitialized)
                {
                    // temujinAppの取得
                    m_temujinApp = temujinApp;

                    // The field keeps the argument exactly as passed, and the fallback app is only
                    // used to fetch the content editor. If no app is found, m_contentEditor stays
                    // null and SDK loads fail inside their try block.
                    if (temujinApp == null)
                    {
                        temujinApp = TemujinEntrance.GetTJApp();
                    }

                    if (temujinApp != null)
                    {
                        m_contentEditor = temujinApp.GetContentsEditorInterface();
                    }

                    //スレッドのDispatcherを受け取る
                    m_diapatcher = Dispatcher.CurrentDispatcher;

                    // スレッドの生成
                    GetImageThumbnailThread = new ThreadedTaskQueue();
                    // The dispatcher of the thread that calls Initialize is captured just above
                    // and handed to every command, so the calling thread matters.
                    GetCacheThumbnailThread = new ThreadedTaskQueue();

                    // キューの最後の処理が終わったときに、呼ばれる
                    GetImageThumbnailThread.AllCommandCompleted += GetImageThumbnailThread_AllCommandCompleted;
                    // Only the cache queue's completion does work. When it reports all commands
                    // done, the buffer is flushed, so a batch of fewer than eleven cached items is
                    // still applied.
                    GetCacheThumbnailThread.AllCommandCompleted += GetCacheThumbnailThread_AllCommandCompleted;
                }

                m_bIsInitialized = true;
            }

        }
        #endregion

        #region 外部メソッド

        /// <summary>
        /// サムネイルの取得を行う
        /// マルチスレッドの処理が終わると、イベントが呼ばれて、サムネイルが更新される
        /// </summary>
        /// <param name="contentData"></param>
        public void GetThumbnail(MediaFileProperty contentData)
        {
            //スレッドコマンドを生成
            ThreadCommand command = new ThreadCommand();

            //サムネイル取得
            command.CommandID = THREAD_COMMAND_ID.GET_THUMBNAIL;
            command.CallBackDispather = m_diapatcher;

            // Every command is allowed to run; visibility is checked later, inside the handlers.
            command.CanExecuted += delegate(object o) { return true; };
            command.Parameter = contentData;

            // The cache key is the item's ID as a string. Without a cache object, every item goes
            // to the SDK queue.
            if (IsInCache(contentData))
            {
                command.CommandID = THREAD_COMMAND_ID.GET_THUMBNAIL;
                command.Executed += GetImageFromCache;
                GetCacheThumbnailThread.Enqueue(command);
            }
            else
            {
                command.CommandID = THREAD_COMMAND_ID.GET_THUMBNAIL;
                command.Executed += GetImageFromSDK;
                GetImageThumbnailThread.Enqueue(command);
            }
        }

        /// <summary>
        /// マテリアルトレイから実行される処理
        /// </summary>
        /// <param name="contentData"></param>
        public void MaterialTrayGetThumbnail(MediaFileProperty contentData)
        {
            this.GetThumbnail(contentData);
        }

        #endregion

        #region プライベートメソッド

        private bool Write2Cache(MediaFileProperty contentData, System.Windows.Media.Imaging.BitmapSource bs)
        {
            if (_cache != null)
            {
                _cache.WriteToCache(contentData.ID.ToString(), bs);
                return true;
            }
            return false;
        }

        private bool ReadFromCache(MediaFileProperty contentData, out System.Windows.Media.Imaging.BitmapSource source)
        {
            source = null;
            // The result reports only that a cache object exists, not whether the read produced a
            // bitmap.
            if (_cache != null)
            {
                _cache.ReadFromCache(contentData.ID.ToString(), ref source);
                return true;
            }
            return false;
        }

        private bool IsInCache(MediaFileProperty contentData)
        {
            if (_cache != null)
            {
                return _cache.IsInCache(contentData.ID.ToString());
            }
            return false;
        }

        private bool NeedExcute(object item)
        {
            MediaFileProperty _item = item as MediaFileProperty;
            if (_item != null && _item.IsThumbnailVisible)
            {
                return true;
            }
            return false;
        }

        private void GetImageFromCache(object content)
        {
            try
            {
                // Exceptions, including the one thrown for an argument that is not a
                // MediaFileProperty, are swallowed, and the item is left without a new thumbnail.
                MediaFileProperty contentData = content as MediaFileProperty;
                if (contentData != null)
                {
                    System.Windows.Media.Imaging.BitmapSource bs = null;

                    ReadFromCache(contentData, out bs);

                    //描画前に画像を回転させてbitmapを更新する
                    if (!contentData.IsSetTo3D)
                    {
                        // Non-3D items show the raw cached image right away and are assigned
                        // again, rotated, at flush time. 3D items wait for the flush, which crops
                        // them first.
                        contentData.ThumbNail = bs;
                    }
                    FillInImageBuffer(contentData, bs);
                }
                else throw new System.Exception();
            }
            catch { }
        }

        private void GetImageFromSDK(object content)
        {
            try
            {
                MediaFileProperty contentData = content as MediaFileProperty;
                if (contentData != null)
                {
                    // Hidden items are skipped before the SDK call.
                    if (!contentData.IsThumbnailVisible)
                    {
                        return;
                    }

                    BitmapSource bs = null;
                    BitmapSource cacheSource = null;


                    bs = m_contentEditor.GetImageThumbnailNoThread(contentData.FileFullPath, 0);

                    // cacheSource keeps the uncropped, unrotated image, because
                    // FixContent3DThumbnail replaces bs through its ref parameter. The cache
                    // therefore holds raw thumbnails, and the cache path redoes cropping and
                    // rotation on each load.
                    cacheSource = bs;

                    // 左右画像はサムネイルを切り出す
                    FixContent3DThumbnail(contentData, ref bs);

                    //描画前に画像を回転させてbitmapを更新する
                    FixPictureRotation(contentData, bs);

                    //ファイルキャッシュに保存する
                    Write2Cache(contentData, cacheSource);
                }
                else throw new System.Exception();
            }
            catch { }
        }

        private void FillInImageBuffer(MediaFileProperty content, BitmapSource bs)
        {
            lock (m_imageBufferLocker)
            {
                // Keyed by the item, so a second request for the same item before a flush keeps
                // the first bitmap.
                if (!m_imageBuffer.ContainsKey(content))
                {
                    m_imageBuffer.Add(content, bs);
                }

                //サムネイル処理数が一定数に達したら、
                //バッファに溜まっているので、UIにフィードバックする。
                if (m_imageBuffer.Count > BUFFER_SIZE)
                {
                    // Monitor locks are re-entrant, so taking m_imageBufferLocker again inside
                    // FlushImageBuffer on the same thread does not block.
                    FlushImageBuffer();
                }
            }
        }

        private void FlushImageBuffer()
        {
            lock (m_imageBufferLocker)
            {
                // Items that are hidden by the time of the flush are dropped without being
                // assigned.
                foreach (MediaFileProperty content in m_imageBuffer.Keys)
                {
                    if (content.IsThumbnailVisible)
                    {
                        if (m_imageBuffer.ContainsKey(content))
                        {
                            BitmapSource bs = null;
                            bs = m_imageBuffer[content];
                            // Cropping must come before rotation, because only FixPictureRotation
                            // writes ThumbNail; FixContent3DThumbnail just replaces the local
                            // bitmap.
                            FixContent3DThumbnail(content, ref bs);
                            FixPictureRotation(content, bs);
                        }
                    }
                }

                // Cleared under the same lock, so a new fill cannot land between the loop and the
                // clear.
                m_imageBuffer.Clear();
            }
        }

        /// <summary>
        /// 描画前に画像を回転させる
        /// </summary>
        /// <param name="content"></param>
        /// <param name="bs"></param>
        private void FixPictureRotation(MediaFileProperty content, BitmapSource bs)
        {
            if (content != null)
            {
                if (!content.IsThumbnailVisible)
                {
                    return;
                }

                // Only 90, 180 and 270 rotate; 0 and any other value assign the bitmap unchanged,
                // and hidden items are not assigned at all. Freeze makes each rotated bitmap
                // read-only and usable from threads other than the one that built it.
                switch (content.Direction)
                {
                    case 270:
                        {
                            TransformedBitmap transformBm = new TransformedBitmap();

                            transformBm.BeginInit();
                            transformBm.Source = bs;
                            transformBm.Transform = new RotateTransform(270);
                            transformBm.EndInit();
                            transformBm.Freeze();
                            content.ThumbNail = transformBm;
                        }
                        break;

                    case 180:
                        {
                            TransformedBitmap transformBm = new TransformedBitmap();

                            transformBm.BeginInit();
                            transformBm.Source = bs;
                            transformBm.Transform = new RotateTransform(180);
                            transformBm.EndInit();
                            transformBm.Freeze();
                            content.ThumbNail = transformBm;
                        }
                        break;

                    case 90:
                        {
                            TransformedBitmap transformBm = new TransformedBitmap();

                            transformBm.BeginInit();
                            transformBm.Source = bs;
                            transformBm.Transform = new RotateTransform(90);
                            transformBm.EndInit();
                            transformBm.Freeze();
                            content.ThumbNail = transformBm;

                        }
                        break;

                    case 0:
                    default:
                        content.ThumbNail = bs;
                        break;


                }   // switch end

            }

        }   // method end

        /// <summary>
        /// 左右画像専用のサムネイル画像を修正する
        /// </summary>
        /// <param name="content"></param>
        /// <param name="bs"></param>
        private void FixContent3DThumbnail(MediaFileProperty content, ref BitmapSource bs)
        {
            //    取得したサムネイルを左右分割
            if (content != null)
            {
                if (!content.IsThumbnailVisible)
                {
                    return;
                }

                // Only 3D items are changed; other items keep bs as it is.
                if (content.IsSetTo3D)
                {
                    // For video, the left half is stretched 2x horizontally, so a 1920x1080 frame
                    // becomes 960x1080 and then 1920x1080 again. Other types keep the right half
                    // at 1x scale, so 1920x1080 becomes 960x1080.
                    if (content.Type == FileType.Video)
                    {
                        // 感じ半分より左
                        // 横は2倍に引き伸ばす
                        GetHalfThumbNail(ref bs, true);
                        StretchThumbNail(ref bs, 2, 1);
                    }
                    else
                    {
                        // 感じ半分より右
                        GetHalfThumbNail(ref bs, false);
                        StretchThumbNail(ref bs, 1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// サムネイルの画像を半分取得する
        /// </summary>
        /// <param name="bs"></param>
        /// <param name="bLeft"></param>
        /// <returns></returns>
        private bool GetHalfThumbNail(ref BitmapSource bs, bool bLeft)
        {
            bool result = false;

            try
            {
                if (bs != null)
                {
                    BitmapSource source = bs;
                    int height = source.PixelHeight;
                    int width = source.PixelWidth;
                    int bpp = source.Format.BitsPerPixel;
                    double dpiX = source.DpiX;
                    double dpiY = source.DpiY;

                    // Worked numbers for a 1920x1080 32-bit image: the stride is (1920*32+3)/4 =
                    // 15360 bytes, and the buffer is 1080*1920*32/2 = 33,177,600 bytes, which
                    // covers 1080 rows of that stride. The same stride is given to CopyPixels and
                    // BitmapSource.Create, so rows are read and written with matching layout.
                    byte[] pixelBuffer = new byte[height * width * bpp / 2]; //50%切り取るので、Widthの値はこの値の2倍になる→再描画時にアスペクト比が破錠するので、巾は1/2
                    int stride = (width * bpp + 3) / 4; //画像のStride値を調整

                    //ピクセル値（実体）を取得
                    if (bLeft)
                    {
                        source.CopyPixels(new Int32Rect(0, 0, width / 2, height), pixelBuffer, stride, 0);
                    }
                    else
                    {
                        // The right half starts at column width / 2. With an odd width such as
                        // 1921, the last column falls in neither half.
                        source.CopyPixels(new Int32Rect(width / 2, 0, width / 2, height), pixelBuffer, stride, 0);
                    }

                    //bitmap frame再生成
                    bs = BitmapSource.Create((width / 2), height, dpiX, dpiY, source.Format, null, pixelBuffer, stride);

                    // bs is replaced only after Create succeeds. Any exception returns false and
                    // leaves the caller's bitmap untouched.
                    result = true;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 指定されたサムネイルを拡大する
        /// </summary>
        /// <param name="bs"></param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <returns></returns>
        private bool StretchThumbNail(ref BitmapSource bs, uint scaleX, uint scaleY)
        {
            bool result = false;

            try
            {
                BitmapSource bitmapSource = null;
                bitmapSource = bs;
                TransformedBitmap transformBm = new TransformedBitmap();

                transformBm.BeginInit();
                transformBm.Source = bitmapSource;
                // A scale of 1,1 leaves the size unchanged but still yields a new frozen
                // TransformedBitmap. On an exception, bs is not reassigned and false is returned.
                transformBm.Transform = new ScaleTransform(scaleX, scaleY);
                transformBm.EndInit();
                transformBm.Freeze();

                bs = transformBm;

                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        private void GetCacheThumbnailThread_AllCommandCompleted(object parameter)
        {
            FlushImageBuffer();
        }

        /// <summary>
        /// Empty, because the SDK path assigns thumbnails directly and puts nothing in the buffer.
        /// </summary>
        private void GetImageThumbnailThread_AllCommandCompleted(object parameter)
        {

        }

        #endregion

        #region 破棄処理

        /// <summary>
        /// リソースの開放
        /// </summary>
        public void Dispose()
        {
            // Handlers are detached before the queues are disposed. Resetting the flag lets
            // Initialize build new queues on the same instance.
            if (m_bIsInitialized)
            {
                GetImageThumbnailThread.AllCommandCompleted -= GetImageThumbnailThread_AllCommandCompleted;
                GetCacheThumbnailThread.AllCommandCompleted -= GetCacheThumbnailThread_AllCommandCompleted;

                GetImageThumbnailThread.Dispose();
                GetCacheThumbnailThread.Dispose();
                m_bIsInitialized = false;

                // The next Instance access reloads CacheFile.Instance.
                ThumbnailMgr._cache = null;
            }
        }

        #endregion

        #region メンバ変数

        private static ThumbnailMgr m_instance = null;
        private static object m_instanceLocker = new object();

        //スレッド
        private ThreadedTaskQueue GetImageThumbnailThread;
        private ThreadedTaskQueue GetCacheThumbnailThread;

        //Instanceのプロパティ
        private static CacheFile _cache = null;

        //資料
        private static bool m_bIsInitialized = false;
        private TemujinApp m_temujinApp;
        /// <summary>
        /// The source of SDK thumbnails; it is set only in Initialize.
        /// </summary>
        private IContentsEditor m_contentEditor;

        //スレッド実行用のDispatcher
        private Dispatcher m_diapatcher;

        /// <summary>
        /// Holds cache-path bitmaps until a flush, and is touched only under m_imageBufferLocker.
        /// </summary>
        private Dictionary<MediaFileProperty, BitmapSource> m_imageBuffer = new Dictionary<MediaFileProperty, BitmapSource>();
        private object m_imageBufferLocker = new object();

        #endregion


    }   // class end

}   // namespace end
