// Stand-in for the Play Games plug-in: empty types that src/GooglePlayGames/BasicApi/Achievements.cs
// names in its interfaces. Nothing in the game calls them.
namespace GooglePlayGames.BasicApi.Video
{
    public class VideoCapabilities { }
    public class VideoCaptureState { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public class EndpointDetails { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public class SavedGameMetadataUpdate { }
}
