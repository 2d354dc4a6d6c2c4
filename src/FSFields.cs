/*
 * Describes one field or sum that can be chosen for analysis, with its display data, layer kind
 * and keywords, and converts it to and from a pipe-delimited string. GetStringFromObject writes
 * the layout that the string constructor and RestoreObjectFromString read back. GetKey gives an
 * identifier that keeps the same name apart on the two layer kinds.
 */
using System.Text;

using dalraRa.Shared;

namespace dalraRa.Common
{
    public class FSFields : IFilterInfo
    {
        #region Filter Info Members
        public static string ANALYSIS_DATA_LAYER = "ANALYSIS_DATA_LAYER";
        public static string TARGET_LAYER = "TARGET_LAYER";
        public string DisplayName;
        public enumLayerType LayerType;
        public int FieldOrSumIndex;
        public int FieldIndexMasterSite; // field index in master site corresponding to this field.
        public double Prc; // percentage for default selection

        public string Name { get; set; }

        public string Alias { get; set; }

        public string Category { get; set; }

        public string DatasetID { get; set; }

        public bool IsDemoField;

        public FSFields(string s)
        {
            RestoreObjectFromString(s);
        }

        public FSFields() { }

        #endregion

        /// <summary>
        /// Prefixes the name with 1 for ADDITIONAL layers and 0 for any other, so POP yields 1POP
        /// or 0POP.
        /// </summary>
        public string GetKey()
        {
            if (LayerType == enumLayerType.ADDITIONAL) return "1" + this.Name;
            return "0" + this.Name;
        }


        #region ICombinable2 Members

        public string[] Keywords { get; set; }

        #endregion

        #region IToStringConvertible Members
        public override string ToString()
        {
            if (Alias != null && Alias != "") return Alias;
            return Name;
        }


        /// <summary>
        /// Any text other than ANALYSIS_DATA_LAYER maps to PRIMARY, including TARGET_LAYER and
        /// unknown values; any layer type other than ADDITIONAL is written as TARGET_LAYER.
        /// </summary>
        public enumLayerType StringToLayerType(string type)
        {
            if (type == ANALYSIS_DATA_LAYER) return enumLayerType.ADDITIONAL;
            return enumLayerType.PRIMARY;
        }

        public string LayerTypeToString()
        {
            if (LayerType == enumLayerType.ADDITIONAL) return ANALYSIS_DATA_LAYER;
            return TARGET_LAYER;
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Parts are joined in the order RestoreObjectFromString reads them. For example, Name POP,
        /// Alias Population, Category Demo, index 3, Prc 0.5, a demo field on a PRIMARY layer, and
        /// keywords a and b give POP|Population|Demo|3|0.5|1|TARGET_LAYER|a, b.
        /// </summary>
        public string GetStringFromObject()
        {
            string res = Name + "|" + Alias + "|" + Category + "|" + FieldOrSumIndex.ToString() + "|" + Prc.ToString() + "|" +   //5
                (IsDemoField ? "1" : "0")  + "|" + LayerTypeToString() + "|";                                                   //7
            if (Keywords != null && Keywords.Length > 0)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(Keywords[0]);
                for (int i = 1; i < Keywords.Length; i++)
                {
                    sb.Append(", ");
                    sb.Append(Keywords[i]);
                }
                res += sb.ToString();
            }
            return res;
        }

        public void RestoreObjectFromString(string s)
        {
            string[] fields = s.Split(new char[] { '|' });
            // A string with fewer than six parts leaves the object unchanged. Six parts keep the
            // current LayerType and Keywords, and a seventh part also sets the layer type.
            if (fields.Length < 6) return;

            Name = fields[0];
            Alias = fields[1];
            Category = fields[2];
            FieldOrSumIndex = int.Parse(fields[3]);
            Prc = double.Parse(fields[4]);
            if (fields[5] == "1") IsDemoField = true;
            else IsDemoField = false;
            if (fields.Length > 6) LayerType = StringToLayerType(fields[6]);
            if (fields.Length > 7) Keywords = fields[7].Split(new char[] { ',' });
        }

        #endregion
    }
}
