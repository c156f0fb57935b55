using System;
using System.Collections.ObjectModel;

namespace Bravenia.Utility
{
    /// <summary>
    /// 「再生」情報
    /// </summary>
    /// <remarks>TS出力メソッドで利用する</remarks>
    public class PlayCommand
    {
        /// <summary>
        /// ボタンのキャプション
        /// </summary>
        private String m_caption;
        /// <summary>
        /// ボタンの種別
        /// </summary>
        private String m_type;
        /// <summary>
        /// スライドショー
        /// </summary>
        private SlideShowInformation m_slideShow;
        /// <summary>
        /// プレイコンテンツリスト
        /// </summary>
        private Collection<PlayContents> m_playContents;
        /// <summary>
        /// イネーブル
        /// </summary>
        private Boolean m_enable;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PlayCommand()
        {
            // Only enable has a non-null default. playContents and slideShow stay null until they
            // are assigned, so readers must check them for null.
            m_caption = null;
            m_type = null;
            m_slideShow = null;
            m_playContents = null;
            // A play button is enabled from the moment it is created.
            m_enable = true;
        }
        /// <summary>
        /// キャプション
        /// </summary>
        public String caption
        {
            get { return m_caption; }
            set { m_caption = value; }
        }
        /// <summary>
        /// ボタンの種別
        /// </summary>
        public String type
        {
            get { return m_type; }
            set { m_type = value; }
        }
        /// <summary>
        /// プレイコンテンツリスト
        /// </summary>
        public Collection<PlayContents> playContents
        {
            get { return m_playContents; }
            set { m_playContents = value; }
        }
        /// <summary>
        /// スライドショー
        /// </summary>
        public SlideShowInformation slideShow
        {
            get { return m_slideShow; }
            set { m_slideShow = value; }
        }

        /// <summary>
        /// イネーブル
        /// </summary>
        public Boolean enable
        {
            get { return m_enable; }
            set { m_enable = value; }
        }
    }

    /// <summary>
    /// 「タイトル文字編集」情報
    /// </summary>
    /// <remarks>TS出力メソッドで利用する</remarks>
    public class TitleEditCommand
    {
        /// <summary>
        /// マッチングID(文字列特定用)
        /// </summary>
        private int m_matchingId;
        /// <summary>
        /// 文字列
        /// </summary>
        private String m_currentValue;
        /// <summary>
        /// イネーブル
        /// </summary>
        private Boolean m_enable;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TitleEditCommand()
        {
            // A matchingId of 0 is the unset value, and the text starts as null rather than empty.
            m_matchingId = 0;
            m_currentValue = null;
            // Title editing is enabled by default.
            m_enable = true;
        }

        /// <summary>
        /// マッチングID
        /// </summary>
        public int matchingId
        {
            get { return m_matchingId; }
            set { m_matchingId = value; }
        }
        /// <summary>
        /// 文字列
        /// </summary>
        public String currentValue
        {
            get { return m_currentValue; }
            set { m_currentValue = value; }
        }

        /// <summary>
        /// イネーブル
        /// </summary>
        public Boolean enable
        {
            get { return m_enable; }
            set { m_enable = value; }
        }
    }

    /// <summary>
    /// 「ディスクタイトル文字編集」情報
    /// </summary>
    /// <remarks>TS出力メソッドで利用する</remarks>
    public class DiscTitleEditCommand
    {
        /// <summary>
        /// イネーブル
        /// </summary>
        private Boolean m_Enable;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DiscTitleEditCommand()
        {
            // Unlike the other command classes, disc title editing starts disabled and must be
            // turned on explicitly.
            m_Enable = false;
        }

        /// <summary>
        /// イネーブル
        /// </summary>
        public Boolean enable
        {
            get { return m_Enable; }
            set { m_Enable = value; }
        }
    }

    /// <summary>
    /// 「サムネイル編集」情報
    /// </summary>
    /// <remarks>TS出力メソッドで利用する</remarks>
    public class ThumbnailEditCommand
    {
        /// <summary>
        /// マッチングID(Iメソッドコレクション検索用)
        /// </summary>
        private int m_MatchingId;
        /// <summary>
        /// イネーブル
        /// </summary>
        private Boolean m_Enable;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ThumbnailEditCommand()
        {
            // The matchingId is 0 until it is assigned, and the command is enabled by default.
            m_MatchingId = 0;
            m_Enable = true;
        }

        /// <summary>
        /// マッチングID
        /// </summary>
        public int matchingId
        {
            get { return m_MatchingId; }
            set { m_MatchingId = value; }
        }
        /// <summary>
        /// イネーブル
        /// </summary>
        public Boolean enable
        {
            get { return m_Enable; }
            set { m_Enable = value; }
        }
    }

    /// <summary>
    /// 「トランジットボタン」情報
    /// </summary>
    /// <remarks>TSファイル生成時、TSストリームの出力メソッドを定義するクラスで使用するためのもの</remarks>
    public class TransitCommand
    {
        /// <summary>
        /// メニューフォルダID
        /// </summary>
        private int m_linkedMenuFolderID;
        /// <summary>
        /// イネーブル
        /// </summary>
        private Boolean m_enable;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TransitCommand()
        {
            // A linked menu folder ID of 0 is the unset value, and the transition is enabled by
            // default.
            m_linkedMenuFolderID = 0;
            m_enable = true;
        }

        /// <summary>
        /// メニューフォルダID
        /// </summary>
        public int linkedMenuFolderID
        {
            get { return m_linkedMenuFolderID; }
            set { m_linkedMenuFolderID = value; }
        }

        /// <summary>
        /// イネーブル
        /// </summary>
        public Boolean enable
        {
            get { return m_enable; }
            set { m_enable = value; }
        }
    }

    /// <summary>
    /// コマンド操作情報
    /// </summary>
    public class CommandData
    {
        /// <summary>
        /// 「再生」情報
        /// </summary>
        private PlayCommand m_playCommand;
        /// <summary>
        /// 「タイトル文字編集」情報
        /// </summary>
        private TitleEditCommand m_titleEditCommand;
        /// <summary>
        /// 「ディスクタイトル文字編集」情報
        /// </summary>
        private DiscTitleEditCommand m_discTitleEditCommand;
        /// <summary>
        /// 「サムネイル編集」情報
        /// </summary>
        private ThumbnailEditCommand m_thumbnailEditCommand;
        /// <summary>
        /// 「トランジットボタン」情報
        /// </summary>
        private TransitCommand m_transitCommand;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandData()
        {
            // Every command slot starts as null. Usually only the slots that apply to a given
            // button are filled, so each one must be null-checked before use.
            m_playCommand = null;
            m_titleEditCommand = null;
            m_discTitleEditCommand = null;
            m_thumbnailEditCommand = null;
            m_transitCommand = null;
        }

        /// <summary>
        /// 「再生」情報
        /// </summary>
        public PlayCommand playCommand
        {
            // Typed as PlayCommand, so only play-button information can be stored here.
            get { return m_playCommand; }
            set { m_playCommand = value; }
        }
        /// <summary>
        /// 「タイトル文字編集」情報
        /// </summary>
        public TitleEditCommand titleEditCommand
        {
            get { return m_titleEditCommand; }
            set { m_titleEditCommand = value; }
        }
        /// <summary>
        /// 「ディスクタイトル文字編集」情報
        /// </summary>
        public DiscTitleEditCommand discTitleEditCommand
        {
            get { return m_discTitleEditCommand; }
            set { m_discTitleEditCommand = value; }
        }
        /// <summary>
        /// 「サムネイル編集」情報
        /// </summary>
        public ThumbnailEditCommand thumbnailEditCommand
        {
            get { return m_thumbnailEditCommand; }
            set { m_thumbnailEditCommand = value; }
        }
        /// <summary>
        /// 「トランジットボタン」情報
        /// </summary>
        public TransitCommand transitCommand
        {
            get { return m_transitCommand; }
            set { m_transitCommand = value; }
        }
    }

    /// <summary>
    /// 方形情報を定義
    /// </summary>
    public class Rects
    {
        /// <summary>
        /// Topプロパティ
        /// </summary>
        private int m_Top;
        /// <summary>
        /// Bottomプロパティ
        /// </summary>
        private int m_Bottom;
        /// <summary>
        /// Leftプロパティ
        /// </summary>
        private int m_Left;
        /// <summary>
        /// Rightプロパティ
        /// </summary>
        private int m_Right;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Rects()
        {
            // Every edge starts at 0. Nothing enforces that left is at most right or that top is
            // at most bottom.
            m_Top = 0;
            m_Bottom = 0;
            m_Left = 0;
            m_Right = 0;
        }

        /// <summary>
        /// Topプロパティ
        /// </summary>
        public int top
        {
            get { return m_Top; }
            set { m_Top = value; }
        }
        /// <summary>
        /// Bottomプロパティ
        /// </summary>
        public int bottom
        {
            get { return m_Bottom; }
            set { m_Bottom = value; }
        }
        /// <summary>
        /// Leftプロパティ
        /// </summary>
        public int left
        {
            get { return m_Left; }
            set { m_Left = value; }
        }
        /// <summary>
        /// Rightプロパティ
        /// </summary>
        public int right
        {
            get { return m_Right; }
            set { m_Right = value; }
        }
    }

    /// <summary>
    /// パーツ
    /// </summary>
    public class Parts
    {
        /// <summary>
        /// 方形情報
        /// </summary>
        private Rects m_Rect;
        /// <summary>
        /// コマンド操作情報
        /// </summary>
        private CommandData m_CommandData;
        /// <summary>
        /// パーツリスト
        /// </summary>
        private Collection<Parts> m_PartsList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Parts()
        {
            // The rectangle, command data and child list all start as null. A part without
            // children keeps partsList as null, not as an empty collection.
            m_Rect = null;
            m_CommandData = null;
            m_PartsList = null;
        }

        /// <summary>
        /// 方形情報
        /// </summary>
        public Rects rect
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }
        /// <summary>
        /// コマンド操作情報
        /// </summary>
        public CommandData commandData
        {
            get { return m_CommandData; }
            set { m_CommandData = value; }
        }
        /// <summary>
        /// パーツリスト
        /// </summary>
        public Collection<Parts> partsList
        {
            // The collection is shared by reference, so a part could list itself or an ancestor.
            // Walking the tree recursively then would not end.
            get { return m_PartsList; }
            set { m_PartsList = value; }
        }
    }
}
