/*
 * Holds one video source's file path and its playback start and end points.
 */
using System;

namespace Bravenia.Logic.ProjectManagement
{
    /*ビデオ素材の情報*/
    public class EstimateVideoData
    {
        public String sourcePath;               // ファイルパス
        public long inPoint;                    // 再生開始ポイント
        public long outPoint;                    // 再生終了ポイント

        public EstimateVideoData( )
        {
            this.sourcePath = String.Empty;
            // Both points start at zero.
            this.inPoint = 0;
            this.outPoint = 0;
        }
    }
}
