namespace Briradex.PoolBar.Area.BackgroundMusic
{
    #region Using

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    #endregion Using

    /// <summary>
    /// BGMРЧ ХыУљ ЙЎБИИИ КЏАц
    /// </summary>
    public class ToolTipConverter : IMultiValueConverter
    {
        /// <summary>
        /// БтКЛ ЙшАц РНОЧРЧ ХыУљ ЙЎБИ
        /// {0}ПЁЕЕ МБХУЕШ ЙшАц РНОЧ РчОЦРЬХлРЛ ЧЅНУ ЧбДй.
        /// </summary>
        private const string DefaultMusicToolTip = "M_BGM_TIP_18_1";

        /// <summary>
        /// УпУЕ ЙшАц РНОЧРЧ ХыУљ ЙЎБИ.
        ///{0}ПЁДТ КИЦл РчОЦРЬХлРЬ ЕщОюАЁДТАд ЙоРЛ КЏМіИІ {1} ПЁДТ КИЦл ЧУИЕРЬ ЕщОюАЁДТАд ЙоРЛ КЏМіИІ ГжОюСиДй.
        /// </summary>
        private const string RecommendedMusicToolTip = "M_BGM_TIP_18_2";

        /// <summary>
        /// PoolBarAreaРЧ ХыУљ ЙЎБИИІ МГСЄЧиСиДй.
        /// </summary>
        /// <param name="values"> FilterPathПЭ PoolBarDataRecordЗЮ До­Аэ Бз ИЎНКЦЎস­ЛѓРЛ ЙоОЦПТДй</param>
        /// <param name="targetType">ЛчПыЧвХИРд</param>
        /// <param name="parameter">ЙЎБИГЛУМ.</param>
        /// <param name="culture">ЙЎШ­СЄКИ</param>
        /// <returns>ЙЎРкП­ ХыУљ</returns>
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string toolTipDefault = string.Empty;
            string resultTooltip = string.Empty;
            // values[0] is the music kind, compared by its string form against MusicType names, so
            // any value other than DefaultMusic's name takes the recommended branch.
            string type = values[0].ToString();

            // Чб Рх РЬЛѓ ГЊПТДйИщ БтКЛРЛ ЙАОюОп Чбд.
            if (type.Equals(MusicType.DefaultMusic.ToString()))
            {
                // The resource key, not the text, is stored here; the text comes from the global
                // string loader at conversion time, so it follows the loaded language.
                toolTipDefault = PbResource.StringLoader.GlobalStringLoader.GetString(ToolTipConverter.DefaultMusicToolTip);

                // The default tip has one placeholder, filled from values[1]; extra entries in
                // values are ignored.
                resultTooltip = string.Format(System.Globalization.CultureInfo.CurrentUICulture, toolTipDefault, values[1]);
            }
            else
            {
                toolTipDefault = PbResource.StringLoader.GlobalStringLoader.GetString(ToolTipConverter.RecommendedMusicToolTip);
                // The recommended tip takes two placeholders, so this branch needs at least three
                // values or indexing throws.
                resultTooltip = string.Format(System.Globalization.CultureInfo.CurrentUICulture, toolTipDefault, values[1], values[2]);
            }

            return resultTooltip;
        }

        /// <summary>
        /// БИЧіЧЯСі ОЪДТ ЧдМіРдДЯДй.
        /// </summary>
        /// <param name="value">ЙЋНУЕЪ</param>
        /// <param name="targetTypes">ЙЋНУЕЪ</param>
        /// <param name="parameter"> ЙЋНУ</param>
        /// <param name="culture">ЙЋНУЕЪ</param>
        /// <returns>НКЧФППРп</returns>
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Tooltips are display-only; converting back always throws.
            throw new System.NotImplementedException();
        }
    }

    /// <summary>
    /// BGM ОЦРЬХлРЧ ХИРдПЁ ЕћЗЮ БзИЎДТ ХлЧУИД МОЗКХЭРдДЯДй.
    /// </summary>
    public class BgmTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Item ТЪПЁ ЕћЗЮ БзИЎДТ ХлЧУИДРЛ МБХУЧиСиДй.
        /// </summary>
        /// <param name="item"> ЧіРч РЬ ParentРЧControlРЛ БзИЎДТ ЕЅРЬХЭ. </param>
        /// <param name="container"> ЧіРч РЬ ParentРЧ Control</param>
        /// <returns> ЕћЗЮ БзИЎДТ ХлЧУИД</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;
            BgmListItem listItem = item as BgmListItem;

            if (listItem != null)
            {
                // ИИОр БтКЛ ШЄРК УпУЕЙшАцРЬИщ БтКЛ ХлЧУИД
                switch (listItem.MusicType)
                {
                    // Default and recommended entries share one template; only selected music gets
                    // its own.
                    case MusicType.DefaultMusic:
                    case MusicType.RecommendedMusic:
                        template = BgmListView.DefaultMusicDataTemplate;
                        break;

                    // ИИОр РЏРњАЁ МБХУЧЯЕЧ, МБХУЕЧИщ ОшРЛ ЙйВлДй.
                    case MusicType.SelectedMusic:
                        template = BgmListView.SelectedMusicDataTemplate;
                        break;
                }
            }

            //itemTemplateРЬ, nullРЬ ОЦДЯИщ,  itemРЬ ЕШДй. ЛЉОп ЧбДй.
            if (template == null)
            {
                template = base.SelectTemplate(item, container);
            }

            return template;
        }
    }

    /// <summary>
    /// BgmТЪРЧ ХИРд.
    /// </summary>
    internal class BgmStyleSelector : StyleSelector
    {
        /// <summary>
        /// Style КЏАц РЬКЅЦЎ.
        /// </summary>
        /// <param name="item">ЧіРч ГЊРЧ item.</param>
        /// <param name="container">ЧіРч ГЊРЧ ДыЛѓ.</param>
        /// <returns>Style.</returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            Style style = null;
            BgmListItem listItem = item as BgmListItem;

            if (listItem != null)
            {
                switch (listItem.MusicType)
                {
                    // This grouping mirrors BgmTemplateSelector, so a new MusicType must be added
                    // to both switches to keep template and style in step.
                    case MusicType.DefaultMusic:
                    case MusicType.RecommendedMusic:
                        style = BgmListView.DefaultBgmStyle;
                        break;
                    case MusicType.SelectedMusic:
                        style = BgmListView.SelectedBgmStyle;
                        break;
                }
            }

            // Falling back to the base selector leaves unmatched items with whatever style the
            // container would otherwise get.
            if (style == null)
            {
                style = base.SelectStyle(item, container);
            }

            return style;
        }
    }
}
