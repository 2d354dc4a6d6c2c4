// Stand-in for the GIS host's ESRI.ArcGIS.Display namespace, which can't be had here: declarations of what the library uses.
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Display
{

    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface IRgbColor : IColor
    {
        int Blue { get; set; }
        int Green { get; set; }
        int Red { get; set; }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface IStyleGallery
    {
        IEnumStyleGalleryItem get_Items(string name, string name2, string name3);
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface IStyleGalleryItem
    {
        object Item { get; }
        string Name { get; }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface IStyleGalleryStorage
    {
        void AddFile(string name);
        int FileCount { get; }
        string get_File(int index);
        void RemoveFile(string name);
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public class RgbColorClass
    {
        public int Blue { get; set; }
        public int Green { get; set; }
        public int Red { get; set; }
        public bool UseWindowsDithering { get; set; }
    }
    /// <summary>Used by ImageCreator.cs.</summary>
    public struct tagRECT
    {
        public int bottom;
        public object left;
        public object right;
        public object top;
    }
}
