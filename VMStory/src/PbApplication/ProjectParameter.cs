/*
 * Carries the path of a timeline file for the project command; CommandBuilder builds it from the
 * validated token, and the path is read back as Object through ICommandLineParameter.CommandValue.
 */
using System;

namespace PbApplication
{
    /// <summary>
    /// タイムラインファイルコマンドの引き数クラス
    /// </summary>
    public class ProjectParameter : ICommandLineParameter
    {
        /// <summary>
        /// タイムラインファイルコマンドの引き数
        /// </summary>
        private String m_ProjectFile = String.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="projectFile">タイムラインファイル</param>
        public ProjectParameter(String projectFile)
        {
            this.m_ProjectFile = projectFile;
        }

        // タイムラインファイル
        public Object CommandValue
        {
            get
            {
                return m_ProjectFile;
            }
        }
        
    }
}
