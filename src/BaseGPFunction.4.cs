using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;

namespace dalraRa.Common
{
public abstract partial class BaseGPFunction
{
    public partial class GPParametersSupport
    {
        public void Dispose() { throw new NotImplementedException(); }
    }

    public IArray ParameterInfo { get { throw new NotImplementedException(); } }
    public void Execute(IArray array, object value, object value2, IGPMessages gPMessages) { throw new NotImplementedException(); }
    public IGPMessages Validate(IArray array, bool flag, object value) { throw new NotImplementedException(); }
    public virtual bool IsLicensed() { throw new NotImplementedException(); }
}
}
