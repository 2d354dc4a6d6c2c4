// Stand-in for the GIS host's ESRI.ArcGIS.Search namespace, which can't be had here: declarations of what the library uses.
using System;

namespace ESRI.ArcGIS.Search
{

    // The files import this namespace but use none of its types; a namespace of a referenced
    // assembly exists only through a type declared in it.
    internal static class NamespaceMarker
    {
    }
}
