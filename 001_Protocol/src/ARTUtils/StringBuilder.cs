using System.Globalization;

namespace ARTUtils
{
    /// <summary>
    /// Text formatting shared by the loaders, with the invariant culture so that a path never
    /// takes the machine's number format.
    /// </summary>
    public static class StringBuilder
    {
        public static string StringFormat(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
