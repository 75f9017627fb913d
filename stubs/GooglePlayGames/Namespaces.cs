// Stand-in for the namespaces that only `using` lines name (Google Play Games for Unity and
// Unity's standard assets); nothing in them is called.
namespace GooglePlayGames.BasicApi { }
namespace GooglePlayGames.BasicApi.SavedGame { }
namespace UnityEngine.SocialPlatforms { }
namespace UnityStandardAssets.CrossPlatformInput { }
