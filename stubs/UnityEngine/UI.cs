// Stand-in for the Unity engine: the UnityEngine.UI namespace, which a script names in a using but does not use.
namespace UnityEngine.UI
{
	internal static class UIPlaceholder
	{
	}
}
