using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Shared
{
    /// <summary>A reference to a data set (.bds) file, as text.</summary>
    public interface IBdsReference
    {
        string BdsFile { get; }
        string Text { get; }
    }

    /// <summary>A reference to a layer, as text.</summary>
    public interface ILayerReference
    {
        string Text { get; }
    }

    /// <summary>A reference to a layer by its Uri, with the layer and feature class it resolved to.</summary>
    public class LayerReference : ILayerReference
    {
        public string Uri { get; set; }
        public IFeatureLayer FeatureLayer { get; set; }
        public IFeatureClass FeatureClass { get; set; }

        public string Text
        {
            get { return Uri; }
        }

        public string GetName()
        {
            return FeatureLayer != null ? FeatureLayer.Name : Uri;
        }
    }

    /// <summary>The current dataset's "Segmentation" task (null without one) and the segmentation system it names.</summary>
    public class SegmentationTask
    {
        public static BACommonInterfacesLib.IDSTask CurrentDSTask
        {
            get
            {
                var dataset = dalraRa.Common.DatasetUtilities.CurrentDataset;
                return dataset == null ? null : dataset.Tasks.FindTaskByID("Segmentation");
            }
        }

        public static string SegmentationSystem
        {
            get
            {
                var task = CurrentDSTask;
                return task == null ? null : task.SimpleProperties.GetValueByName("SegmentationSystem");
            }
        }
    }
}
