/*
 * Resolves a path inside Unity's persistentDataPath, dropping one leading slash or backslash so
 * Combine does not treat it as rooted.
 */
using System;
using System.IO;

namespace UnifiedIO.SystemIO
{
    public class Path
    {
        public static string GetFullPath(string path)
        {
            if (path.StartsWith("/") || path.StartsWith("\\"))
            {
                path = path.Substring(1);
            }

            return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, path);
        }
    }
}
