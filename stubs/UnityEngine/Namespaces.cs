// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems): named only in the game's using lines.
namespace UnityEngine.UI { internal static class NamespaceHolder { } }
namespace UnityEngine.EventSystems { internal static class NamespaceHolder { } }
