// Stands in for the Org.Json namespace of Xamarin.Android. 003 imports it but uses none of its
// types, so this only keeps the namespace in existence.
namespace Org.Json
{
    internal static class NamespaceMarker
    {
    }
}
