/*
 * Helpers that turn backslashes into forward slashes and remove every occurrence of a substring,
 * including occurrences formed by earlier removals.
 */
using System;

namespace Hydra.HydraCommon.Utils
{
    public static class StringUtils
    {
        public static string ToUnixPath(string path)
        {
            return path.Replace("\\", "/");
        }

        public static string RemoveSubstring(string source, string remove)
        {
            var index = source.IndexOf(remove);
            string result = index < 0 ? source : source.Remove(index, remove.Length);
            // Repeats until nothing changes. For example, removing "ab" from "aabb" gives "ab",
            // then "". An empty remove changes nothing and stops at once.
            return result.Length != source.Length ? RemoveSubstring(result, remove) : result;
        }
    }
}
