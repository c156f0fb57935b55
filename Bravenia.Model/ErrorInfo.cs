using System.Collections;

namespace Bravenia.Model
{
	/// <summary>
	/// One error met while adding files, with the files (or the numbers) it concerns.
	/// </summary>
	public class ErrorInfo
	{
		public SourceAddError Error { get; set; } = SourceAddError.None;

		public ArrayList RelateFiles { get; set; } = new ArrayList();
	}
}
