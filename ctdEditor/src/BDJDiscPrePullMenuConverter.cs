/*
 * Turns a disc preview command into the text shown in a pull-down. It picks one of two localized
 * format strings by the command's type and passes the command's caption to it as the single format
 * argument. The format strings are read from the string resources once, when the converter is
 * constructed, and every later conversion reuses them. Conversion back is not supported, so the
 * converter only fits one-way bindings.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Bravenia.Logic.DiscPreview;

namespace Bravenia.UI.Base
{
    public class BDJDiscPrePullMenuConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Command type values compared with DiscPreviewCommand.CommandType; only the
        /// synchronized-play and digest types select the second format string, while these first
        /// two, like any other type, fall to the first.
        /// </summary>
        const string DISCPREVIEW_COMMANDTPYE_IMAGE = "PlaybackSlideShow";       /* 画像 */
        const string DISCPREVIEW_COMMANDTPYE_ALL = "PlaybackAll";               /* リストガイド（全て） */
        const string DISCPREVIEW_COMMANDTPYE_SYS = "PlaybackSynchronizedPlay";  /* リストガイド（同一画質）*/
        const string DISCPREVIEW_COMMANDTPYE_DIS = "PlaybackDigest";            /* リストガイド（ダイジェスト）*/

        StringLoader m_ResourceStringLoader = null;
        string m_Tree_TopmenuLabel = null;
        string m_DiscPreView_PullDownCaption_m1 = null;
        string m_DiscPreView_PullDownCaption_m2 = null;


        /// <summary>
        /// Construct function
        /// </summary>
        public BDJDiscPrePullMenuConverter()
        {
            LoadStringForResource();
        }
        #region - IValueConverter -

        /// <summary>
        ///  多言語対応を行う機能
        ///  DiscPreviewCommand->string
        ///  
        ///  コマンドのキャプションを、多言語対応リソースの書式で整形する
        /// </summary>
        /// <param name="value">DiscPreviewCommand</param>
        /// <param name="targetType">targettype</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>プルダウンの文字列</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DiscPreviewCommand oDiscPreviewCommand = new DiscPreviewCommand();
            oDiscPreviewCommand = value as DiscPreviewCommand;
            // A value that is null or not a DiscPreviewCommand gives null, so no formatting is
            // attempted.
            if (oDiscPreviewCommand == null)
            {
                return null;
            }

            String commandType = oDiscPreviewCommand.CommandType;
            String caption = oDiscPreviewCommand.CommandCaption;

            string PullDownCaptionWithResourceString;

            // Example: a command of type PlaybackDigest with caption X is formatted with the
            // second resource string and X as argument {0}; a PlaybackSlideShow or PlaybackAll
            // command with the same caption uses the first resource string.
            if (commandType == DISCPREVIEW_COMMANDTPYE_SYS || commandType == DISCPREVIEW_COMMANDTPYE_DIS)
            {
                PullDownCaptionWithResourceString = string.Format(m_DiscPreView_PullDownCaption_m2,
                                                          caption);
                return PullDownCaptionWithResourceString;
            }
            else
            {
                PullDownCaptionWithResourceString = string.Format(m_DiscPreView_PullDownCaption_m1, 
                                                          caption);
                return PullDownCaptionWithResourceString;
            }
        }

        /// <summary>
        /// Any attempt to push a value back from the target throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
        #endregion - IValueConverter -



        /// <summary>
        /// マルチリソースを読み込む機能
        /// 多言語対応リソースを読み込む
        /// </summary>
        private void LoadStringForResource()
        {
            // Called from the constructor, so the format strings are filled before any Convert
            // call reads them.
            m_ResourceStringLoader = new StringLoader();
            m_Tree_TopmenuLabel = m_ResourceStringLoader.GetString("Scr-1_STR3-2");
            m_DiscPreView_PullDownCaption_m1 = m_ResourceStringLoader.GetString("Scr-1_STR_5-m1");
            m_DiscPreView_PullDownCaption_m2 = m_ResourceStringLoader.GetString("Scr-1_STR_5-m2");
        }
    }
}
