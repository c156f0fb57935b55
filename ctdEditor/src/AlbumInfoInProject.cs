using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>A web album named by an opened project, to be read again from its service.</summary>
    public class AlbumInfoInProject
    {
        public string AlbumID { get; set; }
        public string AlbumName { get; set; }
        public ServiceType Type { get; set; }
        public AlbumLoadType LoadType { get; set; }
    }
}
