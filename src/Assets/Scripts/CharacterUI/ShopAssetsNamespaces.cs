// Namespaces the shop scripts import but take nothing from.
namespace ArrayAssetsParameter
{
	internal static class ArrayAssetsNamespaceMarker {}
}

namespace SkillAssetsParameter
{
	internal static class SkillAssetsNamespaceMarker {}
}
