namespace BAAlgorithmsLib
{
    public static class Constants
    {
        /// <summary>
        /// The file extension of personal geodatabases.
        /// </summary>
        public const string DEF_MDB_EXTENSION = ".mdb";
    }
}
