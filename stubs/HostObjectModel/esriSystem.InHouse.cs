// Not the GIS host's: types of the project's own (in-house) libraries that the first declarations
// placed in the host's ESRI.ArcGIS.esriSystem namespace, which every file that uses them imports.
// They stay here, as small as their users allow, until their owners declare them under src/. The
// OD matrix solver interfaces stay in this assembly for good, because ILocatorAnalysisParameters
// refers to them.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.esriSystem
{
    /// <summary>Computes distances from one point to others (e.g. along roads) for the host's locators.</summary>
    public interface IExternalODMatrixSolver
    {
        void Init(esriDistanceCalcType calc_type, esriUnits calcUnit);
        object CalculateDistances(IPoint from, IPointCollection to);
    }

    /// <summary>Computes a matrix of distances from many origins at once.</summary>
    public interface IExternalODMatrixSolver2
    {
        bool MultipleOriginsSupported { get; }
        void SetOrigins(IPointCollection ptOrigins);
        void SetDestinations(IPointCollection pDestinations);
        void Solve();
        object GetDistancesForOrigin(int originIndexInInputCollection);
    }

    public interface IDataCollection
    {
    }

    public interface IDataCollectionCalcResults
    {
    }

    public interface IDemoCalcSettingsInitializer
    {
    }

    public interface IProjectExplorer
    {
        void SwitchToActiveProject();
    }

    /// <summary>
    /// Captions for the buttons of the message boxes shown while registered. Replacing the
    /// captions needs a hook into the Windows message loop, which is not installed here, so the
    /// boxes keep their system captions.
    /// </summary>
    public static class MessageBoxManager
    {
        public static string OK { get; set; }
        public static string Cancel { get; set; }
        public static string Yes { get; set; }
        public static string No { get; set; }
        public static bool Registered { get; private set; }

        public static void Register()
        {
            Registered = true;
        }

        public static void Unregister()
        {
            Registered = false;
        }
    }
}
