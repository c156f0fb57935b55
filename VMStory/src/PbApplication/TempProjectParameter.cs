/*
 * Read-only ICommandLineParameter for a temporary project's folder: each property returns its
 * private field, and the class offers no way to set them.
 */
namespace PbApplication
{
    ///<summary>テンポラリプロジェクト用にカレントフォルダ情報を提供するクラスです</summary>
	public class TempProjectParameter : ICommandLineParameter
	{
        ///<summary>テンポラリフォルダの存在を提供します</summary>
		public bool CurrentDirectoryExists
		{
			get { return m_CurrentDirectoryExists; }			
		}

        ///<summary>テンポラリフォルダのドライブ名を提供します</summary>
		public string DriveName
		{
			get { return m_DriveName; }
		}

        ///<summary>テンポラリフォルダに書き込み可能かどうか</summary>
		public bool IsWritable
		{
			get { return m_IsWritable; }
		}
		
		#region private member
		private bool m_CurrentDirectoryExists;
		private string m_DriveName;
		private bool m_IsWritable;
		#endregion
	}
}
