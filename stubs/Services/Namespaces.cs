// Stand-in for namespaces the game imports but never uses: PathologicalGames (PoolManager) and UnityEngine.UI.
namespace PathologicalGames
{
	internal static class ServicesNamespaceMarker {}
}

namespace UnityEngine.UI
{
	internal static class ServicesNamespaceMarker {}
}
