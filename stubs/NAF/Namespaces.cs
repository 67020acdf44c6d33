// Stands in for the host application's plug-in framework (NAF): namespaces that the plug-in
// imports but uses nothing from. Each needs one type to exist.
namespace NAF.Busines.Model.Request
{
    internal static class NamespaceMarker
    {
    }
}

namespace NAF.Localization
{
    internal static class NamespaceMarker
    {
    }
}

namespace NAF.Plugin.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace NAF.Plugin.Core.BLO
{
    internal static class NamespaceMarker
    {
    }
}

namespace NAF.Logging
{
    internal static class NamespaceMarker
    {
    }
}
