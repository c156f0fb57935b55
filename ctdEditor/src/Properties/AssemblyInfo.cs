using System.Runtime.CompilerServices;

// The tests reach the editor's internal classes (CommandLineManager).
[assembly: InternalsVisibleTo("Tests")]
