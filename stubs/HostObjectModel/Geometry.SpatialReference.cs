// Stand-in for the GIS host's spatial reference environment (ESRI.ArcGIS.Geometry), which can't be
// had here. A coordinate system keeps its factory code and what is set on it; the definitions
// behind the codes (datums, projections, parameters) are the host's and are not known here.
using System.Threading;

namespace ESRI.ArcGIS.Geometry
{
    public class SpatialReferenceEnvironmentClass : ISpatialReferenceFactory2
    {
        public IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType)
        {
            return new GeographicCoordinateSystem(gcsType);
        }

        public IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int pcsType)
        {
            return new ProjectedCoordinateSystem(pcsType);
        }

        /// <summary>
        /// Codes 4000 to 4999 give a geographic system (the range well-known geographic IDs use),
        /// 0 an unknown one, any other code a projected one.
        /// </summary>
        public ISpatialReference CreateSpatialReference(int srID)
        {
            if (srID >= 4000 && srID <= 4999)
                return new GeographicCoordinateSystem(srID);
            if (srID == 0)
                return new UnknownCoordinateSystem();
            return new ProjectedCoordinateSystem(srID);
        }
    }

    internal abstract class SpatialReference : ISpatialReference, ICompareCoordinateSystems
    {
        private static int lastImpl;
        private readonly int impl = Interlocked.Increment(ref lastImpl);

        protected SpatialReference(int factoryCode)
        {
            FactoryCode = factoryCode;
        }

        public int FactoryCode { get; private set; }
        public int SpatialReferenceImpl { get { return impl; } }
        public string Name { get; protected set; }
        public double FalseOriginX { get; private set; }
        public double FalseOriginY { get; private set; }
        public double XYUnits { get; private set; }

        public void SetFalseOriginAndUnits(double falseX, double falseY, double xyUnits)
        {
            FalseOriginX = falseX;
            FalseOriginY = falseY;
            XYUnits = xyUnits;
        }

        /// <summary>The same kind of system with the same code and name.</summary>
        public virtual bool IsEqualNoVCS(ISpatialReference other)
        {
            return other != null && other.GetType() == GetType() && other.FactoryCode == FactoryCode
                && ((SpatialReference)other).Name == Name;
        }

        protected void DefineName(object name)
        {
            string text = name as string;
            if (text != null)
                Name = text;
        }
    }

    internal sealed class UnknownCoordinateSystem : SpatialReference
    {
        public UnknownCoordinateSystem() : base(0) { }
    }

    internal sealed class GeographicCoordinateSystem : SpatialReference, IGeographicCoordinateSystem, IGeographicCoordinateSystemEdit
    {
        public GeographicCoordinateSystem(int factoryCode) : base(factoryCode) { }

        public void Define(ref object name, ref object alias, ref object abbreviation, ref object remarks, ref object usage,
            ref object datum, ref object primeMeridian, ref object angularUnit)
        {
            DefineName(name);
        }
    }

    internal sealed class ProjectedCoordinateSystem : SpatialReference, IProjectedCoordinateSystem, IProjectedCoordinateSystemEdit
    {
        public ProjectedCoordinateSystem(int factoryCode) : base(factoryCode)
        {
            // Which geographic system and unit a projected code is built on is the host's
            // knowledge; WGS 1984 and metres are given here.
            GeographicCoordinateSystem = new GeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            CoordinateUnit = new Meter();
        }

        public IGeographicCoordinateSystem GeographicCoordinateSystem { get; private set; }
        public ILinearUnit CoordinateUnit { get; private set; }
        public double CentralMeridian { get; private set; }
        public double StandardParallel1 { get; set; }
        public double StandardParallel2 { get; set; }

        /// <summary>The meridian is kept as given, in degrees or in the system's angular unit.</summary>
        public void set_CentralMeridian(bool inDegrees, double Meridian)
        {
            CentralMeridian = Meridian;
        }

        public void Define(ref object name, ref object alias, ref object abbreviation, ref object remarks, ref object usage,
            ref object geographicCoordinateSystem, ref object projectedUnit, ref object projection, ref object parameters)
        {
            DefineName(name);
        }

        /// <summary>Also the same central meridian and standard parallels.</summary>
        public override bool IsEqualNoVCS(ISpatialReference other)
        {
            var system = other as ProjectedCoordinateSystem;
            return base.IsEqualNoVCS(other) && system.CentralMeridian == CentralMeridian
                && system.StandardParallel1 == StandardParallel1 && system.StandardParallel2 == StandardParallel2;
        }

        private sealed class Meter : ILinearUnit
        {
            public double MetersPerUnit { get { return 1.0; } }
        }
    }
}
