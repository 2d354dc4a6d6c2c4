/*
 * Holds a table or feature class in load-only mode under an exclusive schema lock for the life of
 * the object, and on Dispose returns it to normal mode and a shared lock; it is meant for a using
 * block.
 */
using System;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common
{
    public class FeatureClassLoadMode : IDisposable
    {
        private IFeatureClassLoad _fcLoad;

        public FeatureClassLoadMode(IFeatureClass fc)
            : this(fc as IFeatureClassLoad)
        {
        }

        public FeatureClassLoadMode(ITable table)
            : this(table as IFeatureClassLoad)
        {
        }

        /// <summary>
        /// Objects that do not implement IFeatureClassLoad arrive as null and are left untouched,
        /// both here and in Dispose.
        /// </summary>
        public FeatureClassLoadMode(IFeatureClassLoad fcLoad)
        {
            _fcLoad = fcLoad;
            if (_fcLoad != null)
            {
                (_fcLoad as ISchemaLock).ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                _fcLoad.LoadOnlyMode = true;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Load-only mode is switched off before the lock drops back to shared, which reverses the
        /// order used in the constructor.
        /// </summary>
        public void Dispose()
        {
            if (_fcLoad != null)
            {
                _fcLoad.LoadOnlyMode = false;
                (_fcLoad as ISchemaLock).ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
            }
        }

        #endregion
    }
}
