namespace PbApplication
{
	/// <summary>
	/// Summary description for UnKnownCommand.
	/// </summary>
	public class UnKnownCommand : ICommandLineCmd
	{
		UnKnownParameter m_Parameter;

		/// <summary>
		/// UnKnownCommand の新しいインスタンスを初期化します。
		/// </summary>
		public UnKnownCommand( UnKnownParameter param )
		{
			// Stored without a null check; a null argument makes Parameter return null.
			m_Parameter = param;
		}

		/// <summary>
		/// 処理を実行するためのインターフェース
		/// </summary>
		public ICommandLineParameter Parameter
		{
			get{ return m_Parameter; }
		}

		/// <summary>
		/// Fixed to UnKnown whatever the parameter holds, so callers can branch on this value
		/// alone.
		/// </summary>
		public CommandOption CommandOption
		{
			get{ return CommandOption.UnKnown; }
		}
	}
}
