using System;
using System.Linq;
using ESRI.ArcGIS.esriSystem;

namespace dalraRa.Common
{
    public abstract class UnitConverterUtil
    {
        /// <summary>
        /// One shared converter instance serves all calls.
        /// </summary>
        private static IUnitConverter m_esriUnitConverter = new ESRI.ArcGIS.esriSystem.UnitConverterClass();

        /// <summary>
        /// The private constructor together with abstract keeps the class static-only.
        /// </summary>
        private UnitConverterUtil() { }

        /// <summary>
        /// Converts units of measure using ESRI.ArcGIS.esriSystem.IUnitConverter interface
        /// </summary>
        /// <param name="what">Measure that needs to be converted</param>
        /// <param name="from">Original units of measure</param>
        /// <param name="to">To which units of measure measure should be converted</param>
        /// <returns></returns>
        public static double Convert(double what, esriUnits from, esriUnits to)
        {

            return m_esriUnitConverter.ConvertUnits(what, from, to);
        }

        public static string EsriUnitsAsString(esriUnits units, esriCaseAppearance caseAppear, bool bPlural)
        {
            return m_esriUnitConverter.EsriUnitsAsString(units, caseAppear, bPlural);
        }

    }
}
