/*
 * Reads the settings of the dataset's "RegionIDCalculation" task: the regions layer, the regions
 * data layer, the code and abbreviation field names, and the names of any higher levels. Init
 * fills the properties and returns false, leaving them unset, when the dataset has no such task.
 */
using esriBA;
using BACommonInterfacesLib;
using System;
using System.Collections.Generic;

namespace dalraRa.Common.Dataset
{
    public class BADSRegionIDCalculationTask : IBADatasetTask
    {
        public String DatasetID { get; protected set; }

        public bool Init(IDSDataset dataset)
        {
            var task = dataset.Tasks.FindTaskByID("RegionIDCalculation");

            // With no such task, every property keeps its previous value, so callers should check
            // the result before reading them.
            if (task == null) return false;

            DatasetID = dataset.ID;
            RegionsLayer = task.SimpleProperties.GetValueByName("RegionsLayer");
            RegionsDataLayer = task.SimpleProperties.GetValueByName("RegionsDataLayer");
            RegionCodeField = task.SimpleProperties.GetValueByName("RegionCodeField");
            RegionAbbreviationField = task.SimpleProperties.GetValueByName("RegionAbbreviationField");

            var higherLevels = new List<HigherLevel>();
            var higherLevelsProperty = task.ArrayProperties.GetPropertyByName("HigherLevels");
            // A missing HigherLevels property gives an empty list, not null.
            if (higherLevelsProperty != null)
            {
                for (int i = 0; i < higherLevelsProperty.Count; i++)
                {
                    // Only the name of each array entry is kept; the entry's own properties are
                    // not read.
                    higherLevels.Add(new HigherLevel() { Name = higherLevelsProperty.GetProperty(i).Name });
                }
            }
            HigherLevels = higherLevels;

            return true;
        }

        public string RegionsLayer { get; protected set; }

        public string RegionsDataLayer { get; protected set; }

        public string RegionCodeField { get; protected set; }

        public string RegionAbbreviationField { get; protected set; }

        public class HigherLevel
        {
            public String Name { get; internal set; }
        }

        /// <summary>
        /// Init always replaces this with a new list, so earlier levels do not carry over between
        /// calls.
        /// </summary>
        public IEnumerable<HigherLevel> HigherLevels { get; set; }
    }
}
