// Stand-in for the web album service's cancel requests: what a request to stop reading is about.
namespace Bravenia.Model
{
    public enum OnlineServiceCancel
    {
        /// <summary>Stop everything the service is doing</summary>
        SERVICECANCEL_SERVICE,
        /// <summary>Stop reading the album under way</summary>
        Album
    }
}
