using System.Collections;
using Bravenia;
using Temujin.Model;
using System.Windows.Markup;
using System.Windows;

namespace Bravenia.Logic.ProjectManagement
{
    /// <summary>
    /// 旧プロジェクトコンバーターインターフェース
    /// </summary>
    public interface IProjectConverter
    {
        /// <summary>
        /// プロジェクトデータを設定
        /// </summary>
        /// <param name="projectData">「TemujinProjectData」</param>
        void SetProjectData(TemujinProjectData projectData);


        /// <summary>
        /// ビデオのリストを取得
        /// </summary>
        /// <param name="videoList">「ビデオのリスト」</param>
        /// <returns>「false」：取得不成功　「true」：取得成功</returns>
        bool GetVideoList(ArrayList videoList);

        /// <summary>
        /// ビデオのリストを設定
        /// </summary>
        /// <param name="videoList">「ビデオのリスト」</param>
        /// <returns>「false」：設定不成功　「true」：設定成功</returns>
        bool SetVideoList(ArrayList videoList);

        /// <summary>
        /// ディクのデータを取得
        /// </summary>
        /// <param name="format">「DISCのフォーマット」</param>
        /// <param name="IfNtsc">「NTSC:true,PAL:false」</param>
        /// <param name="onlyOne">「デュアルレイヤーディスクかどうかのフラグ」</param>
        void GetDiscData(ref DISC_FORMAT format, ref bool IfNtsc, ref bool onlyOne);


        /// <summary>
        /// プレビューファイルを作り、そのファイルパスを「filePath」に入れ、このファイルパスを返します
        /// </summary>
        /// <param name="filePath">「プレビューファイルのパス」</param>
        bool MakePreviewFile(ref string filePath);

        /// <summary>
        /// エクスポートファイルを作り、そのファイルパスを「filePath」に入れ、このファイルパスを返します
        /// </summary>
        /// <param name="filePath">「エクスポートファイルのパス」</param>
        bool MakeExporterFile(ref string filePath);

        /// <summary>
        /// 容量見積りファイルを作り、そのファイルパスを「filePath」に入れ、このファイルパスを返します
        /// </summary>
        /// <param name="filePath">「容量見積りファイル」</param>
        bool MakeEstimationFile(ref string filePath);

        /// <summary>
        /// 更新ファイルを作り、そのファイルパスを「filePath」に入れ、このファイルパスを返します
        /// </summary>
        /// <param name="filePath">「更新ファイル」</param>
        bool MakeUpdateFile(ref string filePath);

        /// <summary>
        /// 容量見積り用のビデオと画像データを取得
        /// </summary>
        /// <param name="videoData">「ビデオと画像データ」</param>
        /// <returns>「false」：取得不成功　「true」：取得成功</returns>
        bool GetEstimateData(ArrayList videoData, ArrayList pictureData);
    }
}
