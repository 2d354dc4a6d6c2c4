// Stand-in for the GIS host's ESRI.ArcGIS.NetworkAnalyst namespace, which can't be had here:
// declarations of the solver settings the library uses.
using System;

namespace ESRI.ArcGIS.NetworkAnalyst
{
    public interface INASolver
    {
    }

    public enum esriNALocationAllocationProblemType
    {
        esriNALAMinimizeImpedance,
        esriNALAMaximizeCoverage,
        esriNALAMinimizeFacilities,
        esriNALAMaximizeAttendance,
        esriNALAMaximizeMarketShare,
        esriNALATargetMarketShare,
        esriNALAMaximizeCapacitatedCoverage,
    }

    public enum esriNATravelDirection
    {
        esriNATravelDirectionToFacility,
        esriNATravelDirectionFromFacility,
    }

    public enum esriNAImpedanceTransformationType
    {
        esriNAImpedanceTransformationLinear,
        esriNAImpedanceTransformationPower,
        esriNAImpedanceTransformationExponential,
    }

    public enum esriNAOutputLineType
    {
        esriNAOutputLineStraight,
    }
}
