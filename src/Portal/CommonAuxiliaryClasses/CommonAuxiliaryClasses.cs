using System.Collections.Generic;

namespace dalraRa.Common.Portal.CommonAuxiliaryClasses
  {
    /// <summary>
    /// Field names match the item JSON keys and must stay in lower case for deserialization.
    /// </summary>
    public class UserItem
      {
        public string    id;

        public string    owner;

        public string    type;

        public string[]  typeKeywords;

        public string    title;

        public string    name;

        public string    created;

        public string    modified;

        public Dictionary<string, string>    properties;  // Item's additional properties.

        /// <summary>
        /// The admin operations in FeatureServices rely on this URL containing "/rest/".
        /// </summary>
        public string    url;  // This property is read-only but can be set at item creation time for certain item types such as maps.

        public string    ownerFolder;
      }


    public class SearchResult
      {
        /// <summary>
        /// The total count of matches, which can be larger than the number of entries in results.
        /// </summary>
        public int               total;

        public UserItem[]  results;
      }
  }
