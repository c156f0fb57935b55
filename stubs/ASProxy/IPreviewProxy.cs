// Stand-in for the authoring server's proxy library (ASProxy): the server's disc menu preview. The
// server is handed the authoring definition of the project, builds the disc menu from it and
// describes the menu in files: a definition file (the menu tree) and, for each menu folder, a
// details file (the contents, the folder and its play commands).
namespace ASProxy
{
    public interface IPreviewProxy
    {
        AuthoringServerResult SetContentsList(string authoringDefinitionFile);
        AuthoringServerResult GetPreviewDefinitionFile(ref string definitionFile);
        AuthoringServerResult GetDetailsFile(uint menuFolderID, ref string detailsFile);
        AuthoringServerResult GetDetailsFileAsync(uint menuFolderID, IPreviewCallbackRef callback);
        AuthoringServerResult CancelGetDetailsFile();
    }
}
