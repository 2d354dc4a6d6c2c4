using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using BACommonInterfacesLib;
using BDSLib;
using Interop.TerritoryDesign;

namespace BABusinessObjectsLib
{
    /// <summary>
    /// The desktop side of the extension: the document, its layers and windows.
    /// </summary>
    public interface IBADesktopUtilities
    {
        object DockableBAWindowObject { get; }
        object GetDockableWindowUserData(object dockableWindow);
        object GetMxDocumentProperty(object document, string propertyName);
        object FindLayerInDocByName(string layerName, object document);
        void AddLayerToDocument(ILayer layer, object document, bool zoomToLayer);
        ISymbol GetDocumentDefaultFillSymbol(object document);
        ISymbol GetDocumentDefaultLineSymbol(object document);
        ISymbol GetDocumentDefaultMarkerSymbol(object document);
        ILocator GetLocatorFromDocument(string locatorString);
        ITrackCancel CreateStepProgressor(object application, string message, int minRange, int maxRange);
        void RefreshFolder(string folderPath);
    }

    public interface IBAWindow2
    {
        object ProjectExplorer { get; }
    }

    public interface IBAStudyAreaItem
    {
    }

    /// <summary>
    /// What the extension knows of a territory-design layer.
    /// </summary>
    public interface IBATDLayerInfo
    {
        bool IsTerritoryLayer { get; }
        string Datasource { get; }
        ITDLayer TerritoryExtension { get; }
        void Save();
    }

    public interface IBAServiceAreaSolver5
    {
    }

    public interface IBATravelMode
    {
        string ID { get; }
        string Name { get; }
    }

    public enum esriBAServiceAreaCalcMethod
    {
        esriBAServiceAreaByDistance,
        esriBAServiceAreaByTime,
        esriBAServiceAreaByTravelMode,
    }

    /// <summary>
    /// Base values of index summarizations, found by summarization or field name.
    /// </summary>
    public interface IIndexBaseValueProvider
    {
        /// <summary>
        /// Throws when no base value has the name.
        /// </summary>
        int Find(string name);
        double get_BaseValueValue(int index);
    }

    /// <summary>
    /// The folders the host's search indexes.
    /// </summary>
    public interface IIndexingConfiguration2
    {
        IList<string> Paths { get; }
        void LoadConfigFile();
        void ResetConfigFile();
    }

    /// <summary>
    /// Demographic-calculation settings held for the session, in use while UseIt is true.
    /// </summary>
    public interface IScratchDemoCalcSettings
    {
        bool UseIt { get; }
        string MethodSelectionMode { get; }
        int ThresholdsCount { get; }
        object GetCascadingToleraceProperty(string name);
        void GetAllCascadingToleraceProperties(out object names, out object values);
    }

    /// <summary>
    /// The result of a demographic calculation for one area: a value per summarization.
    /// </summary>
    public interface IBADemoCalcSummary
    {
        int SummarizationsCount { get; }
        string get_SummarizationName(int index);
        double get_Value(string summName);

        /// <summary>
        /// The values by summarization name, as get_Value gives them.
        /// </summary>
        SummaryValues Value { get; }
    }

    public interface IBADemoCalcSummary2
    {
    }

    public interface IBADemoCalcSummary7 : IBADemoCalcSummary
    {
    }

    /// <summary>
    /// The values of a summary by summarization name.
    /// </summary>
    public class SummaryValues
    {
        private readonly IBADemoCalcSummary m_summary;

        public SummaryValues(IBADemoCalcSummary summary)
        {
            m_summary = summary;
        }

        public double this[string summName]
        {
            get { return m_summary.get_Value(summName); }
        }
    }

    /// <summary>
    /// Base of summaries: it offers the values by name. A summary lists IBADemoCalcSummary7 among
    /// its interfaces and supplies the values and names itself.
    /// </summary>
    public abstract class BADemoCalcSummary : IBADemoCalcSummary
    {
        public SummaryValues Value
        {
            get { return new SummaryValues(this); }
        }

        int IBADemoCalcSummary.SummarizationsCount
        {
            get { throw new NotSupportedException(); }
        }

        string IBADemoCalcSummary.get_SummarizationName(int index)
        {
            throw new NotSupportedException();
        }

        double IBADemoCalcSummary.get_Value(string summName)
        {
            throw new NotSupportedException();
        }
    }

    public interface IBADemoCalcMethodGE
    {
    }

    public enum esriBADemoCalcMethods
    {
        BADemoCalcCostGE,
    }

    /// <summary>
    /// A demographic layer: the hierarchy and dataset layer under a data-set feature class.
    /// </summary>
    public interface IBADemoLayerInfo4
    {
        void Init3(IFields fields, IFeatureClass featureClass, IDSDataset dataset, IDataQuery dataQuery, ITrackCancel trackCancel);
        IBDSHierarchy UnderlyingHierarchy { get; }
        string UnderlyingLayerID { get; }
    }

    public interface BADemoLayerInfo : IBADemoLayerInfo4
    {
    }

    /// <summary>
    /// Sets an index builder up for a custom data-set layer.
    /// </summary>
    public interface IBADemoCalcIndexBuilderInitializer
    {
        IDataQuery dataQuery { get; set; }
        IDSDataset Dataset { get; set; }
        void InitCustom(IFeatureClass featureClass, BADemoCalcDataReaderLib.BADemoCalcIndexBuilder builder, string folderName, string tableName);
    }
}
