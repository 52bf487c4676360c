// Stand-in for the editor component's path helpers (Veldevik.Common).
using System;
using System.IO;

namespace Veldevik.Common
{
    public static class PathUtilities
    {
        /// <summary>
        /// Returns the path of a file relative to the folder of another file, e.g. "Src\App.csproj" for
        /// "C:\Work\All.sln" and "C:\Work\Src\App.csproj"; an empty from path gives the to path unchanged.
        /// </summary>
        public static string MakeRelativePath(string fromPath, string toPath)
        {
            if (string.IsNullOrEmpty(fromPath) || string.IsNullOrEmpty(toPath))
                return toPath;
            Uri fromUri = new Uri(Path.GetFullPath(fromPath));
            Uri toUri = new Uri(Path.GetFullPath(toPath));
            return Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
