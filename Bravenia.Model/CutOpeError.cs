namespace Bravenia.Model
{
	/// <summary>Result of changing the scenes (cuts) of a movie.</summary>
	public enum CutOpeError
	{
		NoError = 0,
		PlayListOverMoreThan99,
		MovieOverMoreThan99,
		AllPlayListOverMoreThan500,
		AllMovieOverMoreThan1000,
		MovieAndPlayListOverMoreThan99
	}
}
