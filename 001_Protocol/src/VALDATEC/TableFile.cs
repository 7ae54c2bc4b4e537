namespace VALDATEC
{
    /// <summary>
    /// Where a table's VALDATEC text lies: under the data root's "xml/" folder, at the table's
    /// path in lower case, with the ".valdatec" extension.
    /// </summary>
    public static class TableFile
    {
        public const string FOLDER = "xml/";
        public const string EXTENSION = ".valdatec";

        /// <summary>
        /// "customserialize/Item/item_rank" under "/data/" gives
        /// "/data/xml/customserialize/item/item_rank.valdatec". A path that already ends in the
        /// extension keeps it once.
        /// </summary>
        public static string GetPath(string strRootPath, string strTablePath)
        {
            string strPath = (strTablePath ?? string.Empty).Replace('\\', '/').ToLowerInvariant();
            if (!strPath.EndsWith(EXTENSION))
                strPath += EXTENSION;
            return (strRootPath ?? string.Empty) + FOLDER + strPath;
        }
    }
}
