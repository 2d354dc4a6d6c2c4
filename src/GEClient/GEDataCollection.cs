/*
 * Exposes the online geoenrichment service as a COM-visible data collection for the default
 * country. The collection name falls back to the default country's id. Availability checks and
 * variable listings look that id up in Geoenrichment.Countries through GetCountryInfo.
 * CalculateFeatures reads every feature out of the cursor and passes them to the retrying
 * calculator, which reports through GP messages. It then releases those COM objects in a finally
 * block, whatever the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geoprocessing;
using System.Runtime.InteropServices;
using dalraRa.Common.GERetries;
using dalraRa.Common.GEClient;
using esriBABusinessLogic;
using System.Linq.Expressions;

namespace dalraRa.Common.GEClient
{
    /// <summary>
    /// GetClassID reads this attribute through Type.GUID, so persisted references identify the
    /// class by this value.
    /// </summary>
    [Guid("9730A2A9-2FD8-4112-846D-388C56687596")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class GEDataCollection : IDataCollection, ESRI.ArcGIS.esriSystem.IPersist
    {
        /// <summary>
        /// Backing value for CollectionName; null or empty means the default country is used
        /// instead.
        /// </summary>
        private string collectionName;

        /// <summary>
        /// Linear search of the country list by exact, case-sensitive id; returns null when nothing
        /// matches.
        /// </summary>
        protected CountryInfo GetCountryInfo(string countryID)
        {
            CountryInfo result = null;

            foreach (CountryInfo countryInfo in Geoenrichment.Countries)
            {
                if (countryInfo.id == countryID)
                {
                    result = countryInfo;
                    break;
                }
            }

            return result;
        }

        #region IDataCollection Members

        public string GetDefaultCollectionName()
        {
            CountryInfo country = Geoenrichment.DefaultCountryInfo;

            if (country == null) return null;

            return country.id;
        }

        public string CollectionName
        {
            get
            {
                // An unset or empty name falls back to the default country id, so assigning an
                // empty string reverts to the default; the getter returns null only when there is
                // no default country.
                if (string.IsNullOrEmpty(collectionName)) return GetDefaultCollectionName();

                return collectionName;
            }
            set
            {
                collectionName = value;
            }
        }

        public void CheckDataAvailable()
        {
            // CollectionName is null only when no default country exists, and then both name
            // checks are skipped and only credentials are checked.
            if (CollectionName != null)
            {
                CountryInfo defaultCountry = Geoenrichment.DefaultCountryInfo;

                // Only the default country is accepted: a collection set to any other existing
                // country id still fails here.
                if (defaultCountry == null || defaultCountry.id != CollectionName)
                {
                    throw new COMException("", -2147220139);  //DataCollection not available
                }
            }   

            // The credential check comes after the name match and before the country lookup, so a
            // mismatched name throws without touching credentials.
            Geoenrichment.CheckCredentials();
            if (CollectionName != null && GetCountryInfo(CollectionName) == null)
            {
                throw new Exception();      //The Data Collection is not available
            }
       }

        public IArray GetListOfVariables()
        {
            IEnumerable<Variable> variables = null;
            CountryInfo ci = null;
            if (CollectionName != null)
            {
                ci = GetCountryInfo(CollectionName);
            }
            // Also throws when CollectionName is null, that is, when no default country exists.
            if (ci == null) throw new Exception();   //The Data Collection is not available

            // Only the id, alias and hideInDataBrowser fields are requested for each variable.
            variables = Geoenrichment.GetAllCountrySummarizations(
                ci,
                new string[] { "id", "alias", "hideInDataBrowser" },
                false,
                true);

            // The variables are copied into an ESRI array so COM callers receive an IArray.
            IArray result = new ESRI.ArcGIS.esriSystem.ArrayClass();
            foreach (Variable var in variables)
            {
                result.Add(var);
            }

            return result;
        }

        public IDataCollectionCalcResults CalculateFeatures(IFeatureCursor featureCursor, IArray variables, ITrackCancel tracker, IGPMessages messages)
        {
            IFeature[] features = null;

            try
            {

                IEnumerable<IFeature> wrapper = new FeatureCursorWrapper(featureCursor);

                // The whole cursor is read up front, giving the calculator a count and leaving a
                // fixed list of features to release afterwards.
                features = wrapper.ToArray();

                // A fresh message container is used when the caller passes none, so the display
                // always has a target.
                if (messages == null) messages = new ESRI.ArcGIS.Geodatabase.GPMessages() as IGPMessages;

                DisplayOfGPMessages display = new DisplayOfGPMessages(messages);

                GeoenrichmentDemoCalcWithRetries geCalcs = new GeoenrichmentDemoCalcWithRetries(display);

                IDataCollectionCalcResults result = new BADataCollectionCalcResults(
                    geCalcs.CalculateFeatures(features, features.Length, variables.ToEnumerable<Variable>(), false),
                    tracker);

                display.DisplayFinalMessage(geCalcs); // We must get the information at the end of a request, not before

                return result;
            }
            finally
            {
                // Runs on success and on exceptions: every feature and the cursor are fully
                // released, so the caller must not use the cursor or its features after this call.
                if (features != null)
                {
                    foreach (var feature in features)
                    {
                        if (Marshal.IsComObject(feature)) Marshal.FinalReleaseComObject(feature);
                    }
                }

                if (featureCursor != null && Marshal.IsComObject(featureCursor))
                {
                    Marshal.FinalReleaseComObject(featureCursor);
                }
            }
        }


        #endregion

        #region IPersist Members

        public void GetClassID(out Guid pClassID)
        {
            pClassID = typeof(GEDataCollection).GUID;
        }

        #endregion
    }
}
