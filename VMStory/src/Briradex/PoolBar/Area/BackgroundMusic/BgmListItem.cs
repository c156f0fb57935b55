/*
 * Holds one background-music entry for a WPF list and raises PropertyChanged so bound views
 * refresh. The getters do the display work: names fall back to the file name or to resource
 * strings, and the stored length in milliseconds is formatted as minutes and seconds. New items
 * start as RecommendedMusic. While an item has that type, the artist shown is a fixed resource
 * string, whatever was stored.
 */
namespace Briradex.PoolBar.Area.BackgroundMusic
{
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using PbResource;
    using System.Windows.Media.Imaging;

    public class BgmListItem : INotifyPropertyChanged
    {
        #region Constructor

        /// <summary>
        /// Sets the defaults every item starts with: the RecommendedMusic type and the length
        /// format read once from the global string loader.
        /// </summary>
        public BgmListItem()
        {
            musicType = MusicType.RecommendedMusic;
            // The format is applied in MusicLength with minutes and seconds as its two arguments,
            // in that order.
            MusicLengthFormat = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_10");

        }

        #endregion

        #region Member variable declaration

        private string musicName;
        private string artistName;
        private BitmapImage thumbImage;
        private long length;
        private MusicType musicType;

        private string filePath;
        
        /// <summary>
        /// Only stored and returned here; nothing in this class reads it or raises a change
        /// notification for it.
        /// </summary>
        private FadePlayData musicFadePlayData;

        /// <summary>
        /// 音楽の長さのフォーマット
        /// </summary>
        private readonly string MusicLengthFormat;

        #endregion
        /// <summary>
        /// 値が変更されたときに呼ばれるイベント。
        /// プロパティ値の変更通知を実現するために実装しています。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 音楽名プロパティ
        /// </summary>
        public string MusicName
        {
            get
            {
                // When no name has been set (null or empty), the file name without its extension
                // is shown instead, e.g. "C:\bgm\song.mp3" gives "song".
                string retstr = musicName;
                if (string.IsNullOrEmpty(musicName))
                {
                    retstr = Path.GetFileNameWithoutExtension(this.filePath);
                }

                return retstr;
            }
            set
            {
                musicName = value;
                OnPropertyChanged("MusicName");
            }
        }

        /// <summary>
        /// アーティスト名プロパティ
        /// </summary>
        public string ArtistName
        {
            get
            {
                string retstr = artistName;
                // The type is checked before the stored name, so a RecommendedMusic item shows the
                // resource string even when an artist name was set. Other types use the stored
                // name, or a second resource string when it is empty.
                if (this.musicType == MusicType.RecommendedMusic)
                {
                    retstr = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_9");
                }
                else if (string.IsNullOrEmpty(retstr))
                {
                    retstr = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_13_1");
                }

                return retstr;
            }
            set
            {
                artistName = value;
                OnPropertyChanged("ArtistName");
            }
        }

        /// <summary>
        /// サムネール画像プロパティ
        /// </summary>
        public BitmapImage ThumbImage
        {
            get
            {
                return thumbImage;
            }
            set
            {
                thumbImage = value;
                OnPropertyChanged("ThumbImage");
            }
        }

        /// <summary>
        /// 音楽の長さプロパティ
        /// </summary>
        public long Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
                // Raises "MusicLength", not "Length", so bindings to the formatted text are
                // refreshed when the raw value changes.
                OnPropertyChanged("MusicLength");
            }
        }


        /// <summary>
        /// 音楽の長さ取得プロパティ
        /// </summary>
        public string MusicLength
        {
            get
            {
                string retstr;

                // With no file path the length text is empty, whatever the stored length is.
                if (string.IsNullOrEmpty(this.filePath))
                {
                    return string.Empty;
                }

                // Integer division truncates. For example, 185999 ms gives 185 s, which becomes 3
                // min and 5 s. Minutes are not wrapped at an hour, so 3720000 ms shows 62 min 0 s.
                long sec = this.length / 1000;
                long min = sec / 60;
                sec = sec % 60;

                retstr =
                    string.Format(CultureInfo.CurrentUICulture, this.MusicLengthFormat, min, sec);

                return retstr;
            }
        }

        public MusicType MusicType
        {
            get
            {
                return musicType;
            }
            // Raises no change notification, although ArtistName depends on this value.
            set 
            {
                musicType = value;
            }
        }

        /// <summary>
        /// ファイルパスを取得・セットするプロパティ
        /// </summary>
        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            set
            {
                this.filePath = value;
                this.OnPropertyChanged("FilePath");
            }
        }

        public FadePlayData MusicFadePlayData
        {
            get
            {
                return this.musicFadePlayData;
            }
            set
            {
                this.musicFadePlayData = value;
            }
        }
        /// <summary>
        /// このインスタンス自身のプロパティ値が変更されたときの処理です。
        /// </summary>
        /// <param name="e">引数情報</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The check avoids a null invocation when no view has subscribed yet.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// プロパティ値を変更した時に呼び出されるメソッドです。
        /// </summary>
        /// <param name="propertyName">プロパティ値</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Null or empty names are dropped silently, so no event with a blank property name is
            // raised.
            if (!string.IsNullOrEmpty(propertyName))
            {
                this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
