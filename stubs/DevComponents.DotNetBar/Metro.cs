// Stands in for DevComponents.DotNetBar.Metro: BTThemeParser imports the namespace and uses nothing from it.
namespace DevComponents.DotNetBar.Metro
{
    internal static class MetroNamespaceMarker
    {
    }
}
