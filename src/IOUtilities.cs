using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Permissions;
using dalraRa;
using System.Text.RegularExpressions;
using esriBA.BACommonInterfaces;
using esriBA.BADatasetsManager;
using Microsoft.Win32;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using dalraRa.Metadata.Constants;


/// <summary>
/// This namespace contains some common IO utilities for Business Analyst
/// </summary>
namespace dalraRa.Common
{
    public class IOUtilities
    {
        /// <summary>
        /// Root key for the extension's settings, read below under HKEY_CURRENT_USER. Each dataset
        /// has a subkey under REG_PATH_BA_DATASETS named by the dataset.
        /// </summary>
        public static string REG_PATH_BA = @"Software\ESRI\BusinessAnalyst";
        public static string REG_PATH_BA_DATASETS = REG_PATH_BA + @"\Datasets";

        /// <summary>
        /// Filled on first use by IsValidFileNameChar and kept for the life of the process.
        /// </summary>
        private static HashSet<char> invalidFileNameChars = null;

        /// <summary>
        /// Gets the file base from a full path
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        static public string GetFileBase(string fullPath)
        {
            // Despite the name, this returns the containing folder, e.g. "C:\a\b.shp" gives
            // "C:\a".
            return Path.GetDirectoryName(fullPath);
        }

        // get the filename from a full path
        static public string GetFileName(string fullPath)
        {
            return Path.GetFileName(fullPath);
        }
        /// <summary>
        /// Looks for a name for a class that is not yet used in any containers. If the file is
        /// a datasource file, the file name will be different from the class name.
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        static public string GetFreeClassFileName(string parentFolder, string className)
        {
            // The path shape depends on the workspace type. For geodatabases the class lives
            // inside a container file or folder, so only the container name is made unique.
            DBUtilities.WorkspaceType workspaceType = DBUtilities.GetCurrentWorkspaceType();
            if (workspaceType == DBUtilities.WorkspaceType.PersonalGeodatabase)
            {
                string mdbFolder = IOUtilities.GetFreeFilename(parentFolder, className + ".mdb");
                return Path.Combine(mdbFolder, className);
            }
            else if (workspaceType == DBUtilities.WorkspaceType.Shapefile)
            {
                // A shapefile spans several sibling files. The base name is taken only when none
                // of these extensions exist, so a leftover .dbf or .prj also blocks it.
                return IOUtilities.GetFreeFilenameNoExtension(parentFolder, className, new string[] { ".shp", ".dbf", ".sbn", ".prj", ".shx", ".lyr" }) + ".shp";
            }
            else if (workspaceType == DBUtilities.WorkspaceType.FileBasedGeodatabase)
            {
                string gdbFolder = IOUtilities.GetFreeFilename(parentFolder, className + ".gdb");
                return Path.Combine(gdbFolder, className);
            }
            // Any other workspace type gives an empty string, so callers must check for it.
            return string.Empty;
        }

        /// <summary>
        /// Looks for a free filename or dir name resembling the provided template and returns the full path. Files with exactly the same name are also checked
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="templateFilename"></param>
        /// <returns></returns>
        static public string GetFreeFilename(string parentFolder, string templateFilename) 
        {
            return GetFreeFilename(parentFolder, templateFilename, "_");
        }


        /// <summary>
        /// Looks for a free filename or dir name resembling the provided template and returns the full path. Files with exactly the same name are also checked
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="templateFilename"></param>
        /// <param name="prefixBeforeNumber"></param>
        /// <returns></returns>
        static public string GetFreeFilename(string parentFolder, string templateFilename, string prefixBeforeNumber)
        {
            string extension = Path.GetExtension(templateFilename);
            // Only the last extension counts here. "a.b.mdb" checks "a.b" + ".mdb", and the result
            // keeps the parent folder, e.g. "C:\x\a_2.mdb".
            string justName = GetFreeFilenameNoExtension(parentFolder, Path.GetFileNameWithoutExtension(templateFilename), new string[] { extension }, prefixBeforeNumber);
            return justName + extension;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="templateFilename"></param>
        /// <returns></returns>
        static public string GetFreeFilenameWithoutPath(string parentFolder, string templateFilename)
        {
            return GetFreeFilenameWithoutPath(parentFolder, templateFilename, "_");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="templateFilename"></param>
        /// <param name="prefixBeforeNumber"></param>
        /// <returns></returns>
        static public string GetFreeFilenameWithoutPath(string parentFolder, string templateFilename, string prefixBeforeNumber)
        {
            // Strips the folder from the full path, e.g. "C:\x\a_2.mdb" gives "a_2.mdb".
            return Path.GetFileName(GetFreeFilename(parentFolder, templateFilename, prefixBeforeNumber));
        }

        static public string GetNameTemplate(string name)
        {
            return GetNameTemplate(name, "_");
        }

        static public string GetNameTemplate(string name, string prefixBeforeNumber) 
        {
            string nameNoExtension = GetFileNameWithoutExtension(name);
            try
            {
                // Removes a trailing number suffix, so "Trade Area _3.shp" gives "Trade Area.shp".
                // The prefix is used as a regex pattern, so metacharacters in it change the match.
                // A malformed pattern throws, and the catch then returns the input unchanged.
                return Regex.Replace(nameNoExtension, @"\s*" + prefixBeforeNumber + @"\d+$", "") + GetFileExtension(name);
            }
            catch 
            {
                return name;
            }
        }

        static public bool IsOneOfExtensions(string extension, string[] extensions)
        {
            if (extensions == null)
                return false;

            // Matching ignores a leading dot and letter case, so "SHP" matches ".shp". A null
            // extension throws, but a null list gives false.
            string ext = extension.StartsWith(".") ? extension.Substring(1) : extension;

            foreach (string str in extensions)
            {
                string ext1 = str.StartsWith(".") ? str.Substring(1) : str;
                if (ext.ToLower() == ext1.ToLower())
                    return true;
            }

            return false;
        }

        static public string GetFileNameWithoutExtension(string filePath)
        {
            // A trailing separator is dropped first, so "C:\d\x.gdb\" still yields a name.
            string filename =
                filePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ||
                filePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()) ?
                filePath.Substring(0, filePath.Length - 1) : 
                filePath;
            
            string fnameNoCD = Path.GetFileName(filename);
            // The split is at the first dot, not the last. "a.b.mdb" gives "a" here, while
            // GetFileExtension gives ".b.mdb". Path.GetExtension would give ".mdb".
            int dotIdx = fnameNoCD.IndexOf('.');
            if (dotIdx < 0)
                return fnameNoCD;

            return fnameNoCD.Substring(0, dotIdx);
        }

        static public string GetFileExtension(string filePath)
        {
            string filename =
                filePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ||
                filePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()) ?
                filePath.Substring(0, filePath.Length - 1) : 
                filePath;
            
            string fnameNoCD = Path.GetFileName(filename);
            int dotIdx = fnameNoCD.IndexOf('.');
            if (dotIdx < 0)
                return "";

            return fnameNoCD.Substring(dotIdx);
        }

        /// <summary>
        /// Looks for a folder resembling the template that does not exist yet or contains no files
        /// </summary>
        /// <param name="parentFolder">Absolute path to parent folder</param>
        /// <param name="templateFolderName">The new folder's name</param>
        /// <returns>absolute path to directory</returns>
        static public string GetFreeEmptyFolder(string parentFolder, string templateFolderName)
        {
            return GetFreeEmptyFolder(parentFolder, templateFolderName, null);
        }


        /// <summary>
        /// Looks for a folder resembling the template that does not exist yet or contains no files
        /// </summary>
        /// <param name="parentFolder">Absolute path to parent folder</param>
        /// <param name="templateFolderName">The new folder's name</param>
        /// <param name="ignoreFile">Name of file can be in folder and it will be ignored during check</param>
        /// <returns>absolute path to directory</returns>
        static public string GetFreeEmptyFolder(string parentFolder, string templateFolderName, string ignoreFile)
        {
            string fullTemplateFolderName = Path.Combine(parentFolder, templateFolderName);
            if (!Directory.Exists(fullTemplateFolderName))
                return fullTemplateFolderName;

            // An existing folder counts as free when it holds no files. Subfolders are not
            // checked, and ignoreFile is not applied to the template folder itself.
            if (Directory.GetFiles(fullTemplateFolderName).Length == 0)
                return fullTemplateFolderName;

            // Numbered candidates start at "_0", unlike GetFreeFilenameNoExtension, which starts
            // at 2.
            string prefixBeforeNumber = fullTemplateFolderName + @"_";
            int count = 0;
            string nextCheckedFolder;
            string[] files;
            do
            {
                nextCheckedFolder = prefixBeforeNumber + count;
                count++;
                if (!Directory.Exists(nextCheckedFolder))
                    return nextCheckedFolder;

                files = Directory.GetFiles(nextCheckedFolder);
            } while (files.Length != 0 && !(files.Length == 1 && Path.GetFileName(files[0]) == ignoreFile));

            return nextCheckedFolder;
        }

        /// <summary>
        /// Looks for a free filename or dir name resembling the provided template and returns the full
        /// path. Files with exactly the same name are also checked
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="templateFilenameNoExtension"></param>
        /// <returns></returns>
        static public string GetFreeFilenameNoExtension(string parentFolder, string templateFilenameNoExtension, string[] extensions)
        {
            return GetFreeFilenameNoExtension(parentFolder, templateFilenameNoExtension, extensions, "_");
        }

        /// <summary>
        /// Looks for a free filename or dir name resembling the provided template and returns the full
        /// path. Files with exactly the same name are also checked
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <param name="templateFilenameNoExtension"></param>
        /// <param name="prefixBeforeNumber"></param>
        /// <returns></returns>
        static public string GetFreeFilenameNoExtension(string parentFolder, string templateFilenameNoExtension, string[] extensions, string prefixBeforeNumber)
        {
            string fnTemplate = Path.Combine(parentFolder, templateFilenameNoExtension);
            // The bare template is returned when no file or folder exists with any of the given
            // extensions.
            if (!FilesExist(fnTemplate, extensions))
                return fnTemplate;

            string prefixBN = fnTemplate + prefixBeforeNumber;
            // Suffixes start at 2, e.g. "Sites", then "Sites_2", then "Sites_3".
            int num = 2; //use 2 instead 1,just because it's more user friendly
            string fn;
            do 
            {
                fn = prefixBN + num;
                num++;
            }
            while (FilesExist(fn, extensions));
            return fn;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="extensions"> array of extensions including a point at the beginning</param>
        /// <returns></returns>
        static public bool FilesExist(string filePathNoExtension, string[] extensions)
        {
            // A directory with the same name also counts as taken, which covers .gdb folders. The
            // extensions must include the leading dot. A null array throws.
            for (int i = 0; i < extensions.Length; i++)
                if (File.Exists(filePathNoExtension + extensions[i]) || Directory.Exists(filePathNoExtension + extensions[i]))
                    return true;

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="folder"></param>
        static public void CreateFoldersChain(string folder)
        {
            // Each prefix ending in a separator is created in turn. For "C:\a\b" this creates
            // "C:\", then "C:\a\", then the full path. Only '\' is scanned, so '/' is never split
            // on. A leading separator (index 0) stops the loop at once.
            int dsIdx = folder.IndexOf(Path.DirectorySeparatorChar);
            int prevDsIdx = 0;
            while (dsIdx > 0)
            {
                string path = folder.Substring(0, dsIdx + 1);
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                prevDsIdx = dsIdx;
                dsIdx = folder.IndexOf(Path.DirectorySeparatorChar, dsIdx + 1);
            }

            // Creates the last segment when the path does not end with a separator.
            if (prevDsIdx < folder.Length - 1)
            {
                string path = folder;
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
        }


        /// <summary>
        /// Returns name as a valid folder name by replacing invalid characters with spaces
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        static public string MakeValidFolderName(string name)
        {
            // Null and all-invalid input both end up as "noname", so the result is never empty.
            if (name == null)
                name = ""; //TRICK TRICK: file name cannot be null - use empty string;

            int length = name.Length;

            StringBuilder sb = new StringBuilder(name);
            for (int i = 0; i < length; i++)
                if (!IsValidFileNameChar(name[i]))
                    sb[i] = ' '; //TRICK TRICK: instead of throwing an exception

            // remove wailling whitespaces
            while (length > 0 && Char.IsWhiteSpace(sb[length - 1]))
                length--;

            sb.Length = length;

            name = sb.ToString();

            if (name == "")
                name = "noname";

            return name;
        }

        ///<summary>
        /// Method to copy files and directories from one location to another
        /// Returns true if successful otherwise false
        ///</summary>
        static public bool DirectoryCopy(string src, string dst)
        {
            try
            {
                if (!Directory.Exists(dst))
                    Directory.CreateDirectory(dst);

                foreach (string dir in Directory.GetDirectories(src))
                    DirectoryCopy(dir, System.IO.Path.Combine(dst, System.IO.Path.GetFileName(dir)));

                foreach (string file in Directory.GetFiles(src))
                    File.Copy(file, System.IO.Path.Combine(dst, System.IO.Path.GetFileName(file)));

            }
            catch (Exception ex)
            {
                Logger.Trace(ex.ToString(), TraceLevel.Error);
                return false;
            }
            return true;
        }

 
        /// <summary>
        /// Method to copy files and directories from one location to another
        /// Returns true if successful otherwise false
        /// </summary>
        /// <param name="Src"></param>
        /// <param name="Dst"></param>
        /// <param name="isReadOnly"></param>
        /// <returns></returns>
        static public bool DirectoryCopy(string Src, string Dst, bool isReadOnly)
        {
            string[] Files;

            try
            {
                // An empty Dst throws here, and the catch reports it as false.
                if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
                    Dst += Path.DirectorySeparatorChar;

                if (!Directory.Exists(Dst))
                    Directory.CreateDirectory(Dst);

                Files = Directory.GetFileSystemEntries(Src);

                foreach (string Element in Files)
                {
                    if (Directory.Exists(Element))
                    {
                        String subdir = Dst + Path.GetFileName(Element);
                        // Subfolders go through the two-argument overload, so isReadOnly applies
                        // only to files at the top level.
                        DirectoryCopy(Element, subdir);
                    }
                    else
                    {
                        String m_Target = Dst + Path.GetFileName(Element);
                        if (File.Exists(m_Target))
                        {
                            FileInfo m_FileInfo = new FileInfo(m_Target);
                            // ANDing with Normal clears every flag except Normal. This does not
                            // strip ReadOnly from an existing target.
                            m_FileInfo.Attributes &= FileAttributes.Normal;
                        }

                        if (isReadOnly == false)
                        {
                            File.Copy(Element, m_Target, true);
                            FileInfo m_FileInfo = new FileInfo(m_Target);
                            // Clears these flags, so the copy is writable.
                            m_FileInfo.Attributes &= ~FileAttributes.ReadOnly;
                            m_FileInfo.Attributes &= ~FileAttributes.Archive;                            
                        }
                        else
                        {
                            File.Copy(Element, m_Target, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Trace(ex.ToString(), TraceLevel.Error);
                return false;
            }
            return true;

        }

        /// <summary>
        /// clear directory
        /// </summary>
        /// <param name="path">Absolute path to folder</param>
        static public void ClearDirectory(string path)
        {
            string[] files = Directory.GetFiles(path);

            // delete all the files
            for (int i = 0; i < files.Length; i++)
            {
                // Read-only files make File.Delete throw, so attributes are reset first. Any
                // failure propagates and can leave the folder partly cleared.
                File.SetAttributes(files[i], FileAttributes.Normal);
                File.Delete(files[i]);
            }

            foreach (string dir in Directory.GetDirectories(path))
                DeleteDirectory(dir);            
        }

        /// <summary>
        /// delete directory
        /// </summary>
        /// <param name="path">Absolute path to folder</param>
        static public void DeleteDirectory(string path)
        {
            string[] files = Directory.GetFiles(path);

            // delete all the files
            for (int i = 0; i < files.Length; i++)
            {
                File.SetAttributes(files[i], FileAttributes.Normal);
                File.Delete(files[i]);
            }

            foreach (string dir in Directory.GetDirectories(path))
            {
                DeleteDirectory(dir);
            }
            // Files and subfolders are removed first, because Directory.Delete without recursion
            // needs an empty folder.
            File.SetAttributes(path, FileAttributes.Normal);
            Directory.Delete(path);
        }

        /// <summary>
        /// Copy a directory
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="destination"></param>
        /// <param name="sp"></param>
        static public void CopyDirectory(string origin, string destination, ESRI.ArcGIS.esriSystem.IStepProgressor sp)
        {
            if (!Directory.Exists(destination))
                Directory.CreateDirectory(destination);
            string[] files = Directory.GetFiles(origin);
            for (int i = 0; i < files.Length; i++)
            {
                string filename = Path.GetFileName(files[i]);
                // Advances once per file attempted, including files whose copy then fails. Setting
                // the progressor's range with FileCount matches this.
                if (sp != null) sp.Step();
                string destinationFilename = Path.Combine(destination, filename);
                try
                {
                    if (File.Exists(destinationFilename))
                    {
                        // Clears read-only before deleting an existing target. Per-file errors are
                        // swallowed, so one bad file does not stop the copy.
                        File.SetAttributes(destinationFilename, FileAttributes.Normal);
                        File.Delete(destinationFilename);
                    }
                    File.Copy(files[i], destinationFilename);
                }
                catch 
                {}
            }

            // copy subfolders one by one
            string[] dirs = Directory.GetDirectories(origin);
            for (int i = 0; i < dirs.Length; i++)
            {
                string dirname = Path.GetFileName(dirs[i]);
                CopyDirectory(dirs[i], Path.Combine(destination, dirname), sp);
            }
        }

        static public int FileCount(string folder)
        {
            int count = Directory.GetFiles(folder).Length;
            string[] dirs = Directory.GetDirectories(folder);

            for (int i = 0; i < dirs.Length; i++)
                count += FileCount(dirs[i]);
           
            return count;
        }

        /// <summary>
        /// this function remove the attributes from a folder and subfolders
        /// </summary>
        /// <param name="origin"></param>
        static public void TakeOffReadOnlyAttribyte(string origin)
        {
            try
            {
                string[] files = Directory.GetFiles(origin);
                for (int i = 0; i < files.Length; i++)
                {
                    FileInfo fi = new FileInfo(files[i]);
                    // The &= ~ form clears only these two flags and leaves the others unchanged.
                    fi.Attributes &= ~FileAttributes.ReadOnly;
                    fi.Attributes &= ~FileAttributes.Archive;
                }

                // process subfolders one by one
                string[] dirs = Directory.GetDirectories(origin);
                for (int i = 0; i < dirs.Length; i++)
                {
                    TakeOffReadOnlyAttribyte(dirs[i]);
                }
            }
            catch (Exception ex)
            {
                Logger.Trace(ex.ToString());
            }
        }

        /// <summary>
        /// Returns a name as a valid file name (trailing spaces are removed); returns an empty string if the name is invalid
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        static public string CheckValidFileName(string name)
        {
            if (name == null)
                return "";

            // Trailing spaces are dropped before validation, so "abc " returns "abc".
            // GetFileNameErrorProviderString relies on this when it compares against TrimEnd.
            name = name.TrimEnd(); // do not allow trailing spaces

            if (
                name == "" || 
                name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
                name.IndexOf(Path.DirectorySeparatorChar) >= 0 || name.IndexOf(Path.AltDirectorySeparatorChar) >= 0)
                return "";

            try
            {
                string path = Path.Combine(Path.GetTempPath(), name);

                // The constructor is used only to validate the path syntax. It throws on malformed
                // names, and the object is thrown away.
                new FileIOPermission(FileIOPermissionAccess.PathDiscovery, path);
                return name;
            }
            catch
            {
                return "";
            }
        }

        static public string FixFileName(string fileName, char replacement)
        {
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            foreach (char invalidChar in invalidFileNameChars)
            {
                fileName = fileName.Replace(invalidChar, replacement);
            }
            return fileName;
        }
        /// <summary>
        /// check filename is valid or not
        /// </summary>
        /// <param name="name">filename</param>
        /// <returns></returns>
        static public bool IsValidFileName(string name)
        {
          return CheckValidFileName(name) != "";
        }

        /// <summary>
        /// check whether a charatcter is a valid for use in a file name
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        static public bool IsValidFileNameChar (char c)
        {
            if (invalidFileNameChars == null)
                invalidFileNameChars = new HashSet<char>(Path.GetInvalidFileNameChars());

            return !invalidFileNameChars.Contains(c);
        }

        /// <summary>
        /// check path is valid or not
        /// </summary>
        /// <param name="path">path of file</param>
        /// <returns></returns>
        static public bool IsValidPath(string path)
        {
            try
            {
                new FileIOPermission(FileIOPermissionAccess.PathDiscovery, path);

                return true;
            }    
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// return a message that can be used as an error provider tool tip when an invalid file name was typed in a TextEdit
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        static public string GetFileNameErrorProviderString(string name)
        {
            // The name is reported as valid only when validation leaves it unchanged apart from
            // trailing spaces. A null name throws at TrimEnd.
            if (IOUtilities.CheckValidFileName(name) == name.TrimEnd())
                return "";
            
            return RMW.GetStr("IDS_ERR_INVALID_SYMBOL", typeof(IOUtilities));
        }

        /// <summary>
        /// Check if the directory is an archive as well as hidden. both are to be distinguishable to switch to a dataset while viewing the project/dataset essentials
        /// </summary>
        /// <param name="dirPath">Absolute path to folder</param>
        /// <returns>true if directory is Archive+Hidden</returns>
        static public bool IsHiddenArchiveDirectory(string dirPath)
        {
            if (Directory.Exists(dirPath))
            {
                DirectoryInfo info = new DirectoryInfo(dirPath);
                if (info != null && ((info.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    && ((info.Attributes & FileAttributes.Archive) == FileAttributes.Archive))
                    return true;
            }
            return false;
        }

        static public bool SetDirectoryToArchiveHidden(string dirPath)
        {
            try
            {
                DirectoryInfo info = new DirectoryInfo(dirPath);
                if (info != null)
                {
                    // The AND with Normal first clears every existing flag, so only the flags
                    // added below remain.
                    info.Attributes = info.Attributes & FileAttributes.Normal;
                    info.Attributes = info.Attributes | FileAttributes.Archive;
                    info.Attributes = info.Attributes | FileAttributes.Hidden;
                    info.Attributes = info.Attributes | FileAttributes.Directory;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        static public bool SetDirectoryToNormal(string dirPath)
        {
            try
            {
                DirectoryInfo info = new DirectoryInfo(dirPath);
                if (info != null)
                {
                    info.Attributes = info.Attributes & FileAttributes.Normal;
                    info.Attributes = info.Attributes | FileAttributes.Directory;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static IEnumerable<string> DemographyDataDirectories(string datasetName)
        {
            string key = REG_PATH_BA_DATASETS + "\\" + datasetName;
            // OpenSubKey returns null when the dataset key is missing, and then GetValueNames
            // throws.
            RegistryKey ba = Registry.CurrentUser.OpenSubKey(key);

            HashSet<string> demoDirList = new HashSet<string>();
            int i;
            foreach (string valueName in ba.GetValueNames())
            {
                // This matches "DemographyDataDir" followed only by digits, e.g.
                // "DemographyDataDir2", and skips "DemographyDataDirName2". Duplicate paths
                // collapse, because the set drops repeats. Enumeration order is not guaranteed.
                if (valueName.StartsWith("DemographyDataDir") && int.TryParse(valueName.Substring("DemographyDataDir".Length), out i))
                    demoDirList.Add(ba.GetValue(valueName).ToString());
            }
            return demoDirList;
        }

        public class DemoDirInfo
        {
            public int Number { get; set; }
            public string Name { get; set; }
            public string Path { get; set; }
        }

        public static IEnumerable<DemoDirInfo> DemographyDataDirectoriesInfo(string datasetName)
        {
            Dictionary<int, DemoDirInfo> dirs = new Dictionary<int, DemoDirInfo>();

            string key = REG_PATH_BA_DATASETS + "\\" + datasetName;
            RegistryKey ba = Registry.CurrentUser.OpenSubKey(key);

            int number = 0;
            string value;
            foreach (string valueName in ba.GetValueNames())
            {
                value = ba.GetValue(valueName) as string;
                // The "Name" prefix is tested first, because it also starts with
                // "DemographyDataDir". The name entry and the path entry for the same number merge
                // into one record. A missing half stays null.
                if (valueName.StartsWith("DemographyDataDirName"))
                {
                    if (Int32.TryParse(valueName.Substring("DemographyDataDirName".Length), out number))
                    {
                        if (!dirs.ContainsKey(number))
                        {
                            dirs[number] = new DemoDirInfo() { Number = number };
                        }
                        dirs[number].Name = value;
                    }
                }

                else if (valueName.StartsWith("DemographyDataDir") && Int32.TryParse(valueName.Substring("DemographyDataDir".Length), out number))
                {
                    if (!dirs.ContainsKey(number))
                    {
                        dirs[number] = new DemoDirInfo() { Number = number };
                    }
                    dirs[number].Path = value;
                }
            }

            return dirs.Values;
        }

        // with special folders support, ie. if an attributes folder is registered first, all shapefiles are
        // taken from this folder if the file was not found, then others are taken that are registered after it.
        public static string GetRegisteredFilePath(string fName, string datasetName)
        {
            string regFilePath = string.Empty;

            // The first registered folder holding the file wins. An empty string means it was not
            // found.
            foreach (string demoDir in IOUtilities.DemographyDataDirectories(datasetName))
            {
                string filePath = Path.Combine(demoDir, fName);

                if (File.Exists(filePath))
                {
                    regFilePath = filePath;
                    break;
                }
            }

            return regFilePath;
        }

        // nameBase could contain invalid characters that will be replaced
        public static string GetDefaultName(string folderPath, string nameBase)
        {
            if (String.IsNullOrEmpty(folderPath))
                return "";

            nameBase = MakeValidFolderName(nameBase);

            string fullFolderPath = Path.Combine(folderPath, nameBase);

            if (!Directory.Exists(fullFolderPath))
                return nameBase;

            // Tries "name 1" through "name 9999". If all are taken, the base name is returned even
            // though it exists.
            for (int num = 1; num < 10000; num++)
            {
                fullFolderPath = Path.Combine(folderPath, nameBase + " " + num.ToString());
                if (!Directory.Exists(fullFolderPath))
                    return nameBase + " " + num.ToString();
            }
            return nameBase;
        }
    }
}
