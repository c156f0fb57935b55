namespace PbApplication
{
	/// <summary>
	/// Summary description for DirectoryCommand.
	/// </summary>
	public class DirectoryCommand : ICommandLineCmd
	{
		DirectoryParameter m_Parameter;

		/// <summary>
		/// DirectoryCommand の新しいインスタンスを初期化します。
		/// </summary>
		public DirectoryCommand( DirectoryParameter param )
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
		/// Fixed to Directory whatever the parameter holds, so callers can branch on this value
		/// alone.
		/// </summary>
		public CommandOption CommandOption
		{
			get{ return CommandOption.Directory; }
		}
	}
}
