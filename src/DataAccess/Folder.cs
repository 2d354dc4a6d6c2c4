/*
 * Wraps one folder of the project's data-access layer, opened by its type string, and exposes its
 * items through a nested collection. Lookups by name and enumeration go through a weak cache that
 * builds item wrappers on demand from the folder's item names. Contains and Count ask the
 * underlying folder directly. Adding an item raises PropertyChanged for Items. Name helpers clean
 * invalid file-name characters and add a numbered suffix to avoid clashes.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using BADataAccessInterfacesLib;
using ESRI.ArcGIS.Geodatabase;

#endregion

namespace dalraRa.Common.DataAccess
{
    public class Folder : INotifyPropertyChanged
    {
        public const string ItemsProperty = "Items";
        private static readonly StringComparer namesComparer = StringComparer.OrdinalIgnoreCase;
        /// <summary>
        /// Holds the characters validateName replaces; the set comes from the platform's invalid
        /// file-name characters.
        /// </summary>
        private static readonly HashSet<char> invalidCharacters = new HashSet<char> (Path.GetInvalidFileNameChars ());

        internal Folder (Project project, string type)
        {
            DataAccessFolder = project.DataAccessProject.OpenFolder (FolderTypes.Convert (type));

            Items = new ItemCollection (this);

            Project = project;

            Type = type;
        }

        internal IFolder DataAccessFolder { get; private set; }

        public ItemCollection Items { get; private set; }

        public Project Project { get; private set; }

        public string Type { get; private set; }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public IDatasetName GetUnusedFeatureClassName (string itemName)
        {
            return DataAccessFolder.GetUnusedFeatureClassName (itemName, FolderTypes.GetDefaultFeatureClassName (Type));
        }

        internal void OnPropertyChanged (string propertyName)
        {
            if (PropertyChanged != null) {
                PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
            }
        }

        /// <summary>
        /// First cleans the name, then returns it unchanged if it is free. Otherwise it tries "Name
        /// (2)", "Name (3)" and so on, and returns the first one Contains rejects. The exception is
        /// thrown only if every suffix up to int.MaxValue is taken.
        /// </summary>
        public string GetUnusedItemName (string baseName)
        {
            baseName = validateName (baseName);

            if (Items.Contains (baseName)) {
                for (int i = 2;  i < int.MaxValue;  i++) {
                    var s = string.Format ("{0} ({1})", baseName, i);
                    if (!Items.Contains (s)) {
                        return s;
                    }
                }
                throw new ArgumentException ("Failed to get unused name for '" + baseName + "'");
            }

            return baseName;
        }

        private static string validateName (string name)
        {
            // Both null and empty input fall back to the fixed default name.
            if (string.IsNullOrEmpty (name)) {
                return "noname";
            }

            var chars = name.ToCharArray ();

            for (int i = 0;  i < chars.Length;  i++) {
                if (invalidCharacters.Contains (chars [i])) {
                    // Each invalid character becomes a space rather than being removed, so "a?b"
                    // gives "a b" where '?' is invalid. Trailing spaces are trimmed afterwards;
                    // leading ones stay.
                    chars [i] = ' ';
                }
            }
            var cleanName = new string (chars).TrimEnd ();
            // A name made only of invalid characters trims to empty and also falls back to the
            // default.
            if (cleanName == string.Empty) {
                return "noname";
            }

            return cleanName;
        }

        #region Nested type: ItemCollection

        public class ItemCollection : IEnumerable<FolderItem>, CachedEnumerator<string, FolderItem>.IKeyFactory
        {
            private WeakCachedEnumerator<string, FolderItem> items;

            private Folder folder;

            internal ItemCollection (Folder folder)
            {
                this.folder = folder;
                // Names in the cache are matched case-insensitively, so "Roads" and "roads" share
                // one cached wrapper.
                items = new WeakCachedEnumerator<string, FolderItem> (this, StringComparer.OrdinalIgnoreCase);
            }

            public FolderItem this [string name]
            {
                get { return items [name]; }
            }

            public int Count
            {
                // Counts the underlying folder's item names, not the cached wrappers.
                get { return folder.DataAccessFolder.Items.Length; }
            }

            public FolderItem Add (string name)
            {
                // Drops any cached wrapper under this name so the newly created item's wrapper
                // takes its place.
                items.Remove (name);
                var item = FolderTypes.CreateItemWrapper (folder, folder.DataAccessFolder.CreateItem (name));
                items.Add (name, item);
                folder.OnPropertyChanged (ItemsProperty);
                return item;
            }

            public bool Contains (string name)
            {
                return folder.DataAccessFolder.ItemExist (name);
            }

            public IEnumerator<FolderItem> GetEnumerator ()
            {
                return items.Values.GetEnumerator ();
            }

            IEnumerator IEnumerable.GetEnumerator ()
            {
                return GetEnumerator ();
            }

            /// <summary>
            /// Gives the cache the current item names from the underlying folder, which serve as
            /// the keys it enumerates.
            /// </summary>
            string[] CachedEnumerator<string, FolderItem>.IKeyFactory.Items
            {
                get { return folder.DataAccessFolder.Items; }
            }

            /// <summary>
            /// Called by the cache to build a wrapper from a name alone when no live cached wrapper
            /// exists.
            /// </summary>
            FolderItem CachedEnumerator<string, FolderItem>.IKeyFactory.Create (string key)
            {
                return FolderTypes.CreateItemWrapper (folder, key);
            }
        }

        #endregion
    }
}
