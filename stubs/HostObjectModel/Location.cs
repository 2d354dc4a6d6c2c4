// Stand-in for the GIS host's ESRI.ArcGIS.Location namespace, which can't be had here:
// declarations of what the library uses.
using System;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Location
{
    /// <summary>Turns a text into the name of the object it stands for, when it can.</summary>
    public interface IParseNameString
    {
        bool CanParse(string nameString);
        IName Parse(string nameString);
    }
}
