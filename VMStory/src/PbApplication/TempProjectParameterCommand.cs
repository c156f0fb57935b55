/*
 * Pairs a TempProjectParameter with the TempProject option as an ICommandLineCmd. Parameter
 * returns the exact instance given to the constructor, null included, and CommandOption is
 * TempProject for every instance.
 */
namespace PbApplication
{
    ///<summary>カレントフォルダ情報格納クラスを提供します</summary>
	public class TempProjectParameterCommand : PbApplication.ICommandLineCmd
	{
		#region private member
		TempProjectParameter m_Parameter;
		#endregion
        ///<summary>引数<paramref name="param"/>でインスタンスを初期化して提供します</summary>
        public TempProjectParameterCommand(TempProjectParameter param)
        {
            m_Parameter = param;
        }
		#region ICommandLineCmd Member
        ///<summary>パラメタを提供します</summary>
		public PbApplication.ICommandLineParameter Parameter
		{
			get { return m_Parameter; }
		}

        ///<summary>オプションを提供します</summary>
        public PbApplication.CommandOption CommandOption
		{
			get { return PbApplication.CommandOption.TempProject; }
		}
		#endregion
	}
}
