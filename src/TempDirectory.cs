using System;
using System.IO;


namespace dalraRa.Common
{
    /// <summary>
    /// Temporary directory can be disposed quietly.
    /// </summary>
    public class TempDirectory : IDisposable
    {
        /// <summary>
        /// Special temporary directory name in the repository.
        /// </summary>
        private const string TEMP_FOLDER_NAME = "Temp";

        private TempDirectory() { }

        /// <summary>
        /// Create a uniquely named temporary subdirecotry in the given path.
        /// </summary>
        public TempDirectory(string basePath)
        {
            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);
            }

            // Always uses the full random name in this constructor.
            this.Create(basePath, false);
        }

        /// <summary>
        /// Create the temporary directory.
        /// </summary>
        public TempDirectory(bool useShortPath = false)
        {
            // Hidden is set only when the base folder is first created, not on a folder that
            // already exists.
            string basePath = System.IO.Path.Combine(GlobalProperties.RepositoryFolder, TEMP_FOLDER_NAME);
            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);

                // make the temp base folder hidden:
                System.IO.DirectoryInfo info = new DirectoryInfo(basePath);
                info.Attributes = info.Attributes | System.IO.FileAttributes.Hidden;
            }

            Create(basePath, useShortPath);
        }

        private void Create(string basePath, bool useShortPath)
        {
            // Create new directory:
            string randomFileName = System.IO.Path.GetRandomFileName();
            if (useShortPath)
            {
                // The short form keeps two characters, so clashes are likely and a number is
                // added, for example "ab", "ab0", "ab1".
                randomFileName = randomFileName.Substring(0, 2);
            }

            this.Path = System.IO.Path.Combine(basePath, randomFileName);
            int i = 0;
            // Exists followed by Create is not atomic, so two processes can still pick the same
            // name.
            while (Directory.Exists(this.Path))
            {
                this.Path = System.IO.Path.Combine(basePath, randomFileName + i);
                i++;
            }
            Directory.CreateDirectory(this.Path);
        }

        /// <summary>
        /// Directory location.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Quietly remove this directory.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(this.Path))
            {
                try
                {
                    // Only IOException is caught; other errors, such as access denied, still
                    // propagate.
                    IOUtilities.DeleteDirectory(this.Path);
                }
                catch (IOException) { }
            }
        }
    }
}
