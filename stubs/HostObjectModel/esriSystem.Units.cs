// Stand-in for the GIS host's units of measure and unit converter (ESRI.ArcGIS.esriSystem), which
// can't be had here: converts lengths through their size in metres and names the units.
using System;

namespace ESRI.ArcGIS.esriSystem
{
    /// <summary>Units of measure; the numbers are stored in settings and sent to services, so they are fixed.</summary>
    public enum esriUnits
    {
        esriUnknownUnits = 0,
        esriFeet = 3,
        esriYards = 4,
        esriMiles = 5,
        esriNauticalMiles = 6,
        esriMillimeters = 7,
        esriCentimeters = 8,
        esriMeters = 9,
        esriKilometers = 10,
        esriDecimalDegrees = 11,
        esriDecimeters = 12,
        esriUnitsLast = 13,
    }

    public enum esriCaseAppearance
    {
        esriCaseAppearanceUnchanged,
        esriCaseAppearanceLower,
    }

    public interface IUnitConverter
    {
        double ConvertUnits(double dValue, esriUnits inUnits, esriUnits outUnits);
        string EsriUnitsAsString(esriUnits units, esriCaseAppearance appearance, bool bPlural);
    }

    public class UnitConverterClass : IUnitConverter
    {
        /// <summary>Metres in one degree of arc on the equator of the WGS 1984 spheroid (radius 6378137 m).</summary>
        private const double MetersPerDegree = 2 * Math.PI * 6378137.0 / 360.0;

        public double ConvertUnits(double dValue, esriUnits inUnits, esriUnits outUnits)
        {
            if (inUnits == outUnits)
                return dValue;
            return dValue * MetersPerUnit(inUnits) / MetersPerUnit(outUnits);
        }

        /// <summary>E.g. esriFeet gives "Feet" (plural) or "Foot"; esriCaseAppearanceLower gives "feet".</summary>
        public string EsriUnitsAsString(esriUnits units, esriCaseAppearance appearance, bool bPlural)
        {
            string name = bPlural ? PluralName(units) : SingularName(units);
            return appearance == esriCaseAppearance.esriCaseAppearanceLower ? name.ToLowerInvariant() : name;
        }

        private static double MetersPerUnit(esriUnits units)
        {
            switch (units)
            {
                case esriUnits.esriFeet: return 0.3048;
                case esriUnits.esriYards: return 0.9144;
                case esriUnits.esriMiles: return 1609.344;
                case esriUnits.esriNauticalMiles: return 1852.0;
                case esriUnits.esriMillimeters: return 0.001;
                case esriUnits.esriCentimeters: return 0.01;
                case esriUnits.esriDecimeters: return 0.1;
                case esriUnits.esriMeters: return 1.0;
                case esriUnits.esriKilometers: return 1000.0;
                case esriUnits.esriDecimalDegrees: return MetersPerDegree;
                default: throw new ArgumentException("Units " + units + " have no length.", "units");
            }
        }

        private static string SingularName(esriUnits units)
        {
            switch (units)
            {
                case esriUnits.esriFeet: return "Foot";
                case esriUnits.esriYards: return "Yard";
                case esriUnits.esriMiles: return "Mile";
                case esriUnits.esriNauticalMiles: return "Nautical Mile";
                case esriUnits.esriMillimeters: return "Millimeter";
                case esriUnits.esriCentimeters: return "Centimeter";
                case esriUnits.esriDecimeters: return "Decimeter";
                case esriUnits.esriMeters: return "Meter";
                case esriUnits.esriKilometers: return "Kilometer";
                case esriUnits.esriDecimalDegrees: return "Decimal Degree";
                default: return "Unknown Unit";
            }
        }

        private static string PluralName(esriUnits units)
        {
            return units == esriUnits.esriFeet ? "Feet" : SingularName(units) + "s";
        }
    }
}
