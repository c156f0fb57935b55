using System.Windows.Controls;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    public class TooltipGenerator
    {

        #region static method

        /// <summary>
        /// One loader shared by all calls and created when the class is first used.
        /// </summary>
        static StringLoader strLoader = new StringLoader();
        /// <summary>
        /// String resource 로부터 해당하는 ID의 문자열을 읽어 tooltip을 생성하는 메서드
        /// </summary>
        /// <param name="strID"></param>
        /// <returns></returns>
        public static ToolTip GetTooltipByID(string strID)
        {
            try
            {
                string strToolTip = strLoader.GetString(strID);
                return new ToolTip() { Content = strToolTip };

            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
