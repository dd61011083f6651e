// Namespaces of plug-ins that the game imports and uses nothing of (Boomlagoon JSON, Arabic
// support, Smooth, the tk2d tile map, Google Play Games' basic API, scene management). A namespace
// is only seen from another assembly when it holds a type, so each holds an empty marker.
namespace Boomlagoon.JSON { public static class Marker { } }
namespace ArabicSupport { public static class Marker { } }
namespace Smooth { public static class Marker { } }
namespace tk2dRuntime.TileMap { public static class Marker { } }
namespace GooglePlayGames.BasicApi { public static class Marker { } }
namespace GooglePlayGames.BasicApi.SavedGame { public static class Marker { } }
namespace UnityEngine.SceneManagement { public static class Marker { } }
