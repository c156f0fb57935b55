/*
 * Holds the full path of a temporary project to delete; CommandBuilder builds it for the /delete
 * option, and the path is read back through ICommandLineParameter.CommandValue.
 */
using System;

namespace PbApplication
{
    /// <summary>
    /// 非同期削除コマンドのパラメータクラス
    /// </summary>
    public class DeleteProjectParameter : ICommandLineParameter
    {
        // 削除テンポラリプロジェクトのフルパス
        private String m_Patameter;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="deleteProjectParameter">削除テンポラリプロジェクトのフルパス</param>
        public DeleteProjectParameter(String deleteProjectParameter)
        {
            m_Patameter = deleteProjectParameter;
        }

        // 削除テンポラリプロジェクトのフルパス
        public Object CommandValue
        {
            get
            {
                // The stored string is returned typed as Object, so readers must cast it back.
                return m_Patameter;
            }
        }
    }
}
