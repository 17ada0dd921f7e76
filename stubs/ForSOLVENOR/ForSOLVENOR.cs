// Stand-in for the ForSOLVENOR library: only makes the namespace exist, since src imports it and uses nothing from it.
namespace ForSOLVENOR
{
	internal static class NamespaceMarker
	{
	}
}
