namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// iPhoneBDプロジェクト読み込み時の進捗値通知用コールバックインターフェース
    /// </summary>
    public interface IReadProjectCallBack
    {
        /// <summary>
        /// 進捗バー最大値
        /// </summary>
        /// <param name="maxValue">最大値</param>
        void SetMaxValue(
            int maxValue        //!< [i ] 最大値
            );

        /// <summary>
        /// 進捗状況通知用のメソッド
        /// </summary>
        /// <param name="progress">進捗値(0〜100)</param>
        void NotifyProgressValue(
            int progress        //!<[I ]  進捗値   
            );
    }
}
