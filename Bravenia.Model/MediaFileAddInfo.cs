using System.Collections.ObjectModel;

namespace Bravenia.Model
{
	/// <summary>
	/// A view that registers with the contents model (SetFileAddInfoIf) while files are added to
	/// the project; it is dropped again with DelFileAddInfoIf. The model tells it, on the thread
	/// of the add, the errors of each add and its end.
	/// </summary>
	public interface MediaFileAddInfo
	{
		/// <summary>The errors of the add: one entry for each error, with the files it concerns.</summary>
		void SourceAddErrorInfo(Collection<ErrorInfo> info);

		/// <summary>The add has ended.</summary>
		void FinishedAddingFile();
	}
}
