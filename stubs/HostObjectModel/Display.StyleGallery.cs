// Stand-in for the GIS host's server style gallery (ESRI.ArcGIS.Display), which can't be had here.
// It keeps the list of style files it is given; reading a style file is the host's, so it finds no
// items in them.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Display
{
    public class ServerStyleGalleryClass : IStyleGallery, IStyleGalleryStorage
    {
        private readonly List<string> _files = new List<string>();

        public int FileCount { get { return _files.Count; } }

        public string get_File(int index) { return _files[index]; }

        public void AddFile(string path) { _files.Add(path); }

        public void RemoveFile(string path) { _files.Remove(path); }

        /// <summary>No items: the style files are not read here.</summary>
        public IEnumStyleGalleryItem get_Items(string className, string styleSet, string category)
        {
            return new NoItems();
        }

        private sealed class NoItems : IEnumStyleGalleryItem
        {
            public IStyleGalleryItem Next() { return null; }
            public void Reset() { }
        }
    }
}
