// Stand-in for the GIS host's ESRI.ArcGIS.Display namespace, which can't be had here: the colour
// and style-item enumerators, kept apart from Display.cs (other owner).
using ESRI.ArcGIS.Carto;

namespace ESRI.ArcGIS.Display
{
    public interface IEnumColors
    {
        IColor Next();
        void Reset();
    }

    public interface IEnumStyleGalleryItem
    {
        IStyleGalleryItem Next();
        void Reset();
    }
}
