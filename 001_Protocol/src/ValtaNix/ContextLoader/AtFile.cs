using System.IO;
using System.Text;

namespace ValtaNix.ContextLoader
{
    /// <summary>
    /// Loads a text from a file on disk, the path taken as it is given.
    /// </summary>
    public class AtFile : IContextLoader
    {
        public bool Load(string path, out string context)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                context = string.Empty;
                return false;
            }

            context = File.ReadAllText(path, Encoding.UTF8);
            return true;
        }
    }
}
