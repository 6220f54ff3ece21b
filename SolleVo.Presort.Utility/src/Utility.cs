/*
 * Picks a copy of a resource file that matches a drop date, and computes a weighted modulus-10
 * check digit.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace SolleVo.Presort.Utility
{
    public static class Utility
    {
        /// <summary>
        /// Searches the eight-digit yyyyMMdd folders beside the file, newest first, for the latest
        /// one not after the drop date; blank input returns an empty string.
        /// </summary>
        public static string DropDateSubversion(string resourceFile, DateTime dropDate)
        {
            if (String.IsNullOrWhiteSpace(resourceFile))
                return "";
            var dir = Path.GetDirectoryName(resourceFile);
            var name = Path.GetFileName(resourceFile);
            var compare = dropDate.ToString("yyyyMMdd");
            var subdirs = Directory.EnumerateDirectories(dir, "????????", SearchOption.TopDirectoryOnly).ToList();
            subdirs.Sort();
            for (int isub = subdirs.Count - 1; 0 <= isub; --isub)
            {
                var sub = Path.GetFileName(subdirs[isub]);
                if (sub.Length != 8)
                    continue;
                if (!sub.All(Char.IsDigit))
                    continue;
                if (0 < sub.CompareTo(compare))
                    continue;

                sub = Path.Combine(dir, sub, name);
                // Only the newest qualifying folder is tried. If it lacks the file, older folders
                // aren't searched and the original path is returned.
                if (!File.Exists(sub))
                    break;

                return sub;
            }
            return resourceFile;
        }

        public static char Mod10WeightedCheckDigit(string s)
        {
            var weightedSum = 0;
            for (var U = s.Length; --U >= 0;)
            {
                // from the right 1 relative to the input string
                int fromRightPlus1 = s.Length - U;
                // fromRightPlus1 : number of digits from the check digit plus 1
                if (0 == (fromRightPlus1 % 2))
                    weightedSum += (int)Char.GetNumericValue(s[U]);
                else
                    weightedSum += (int)Char.GetNumericValue(s[U]) * 3;
            }

            // From the right, digits weigh 3, 1, 3 and so on. For "12" the sum is 2*3 + 1 = 7, so
            // M is 3. A sum ending in 0 gives an M of 10, which becomes '0'.
            var M = 10 + (-weightedSum % 10);
            return M == 10 ? '0' : (char)('0' + M);
        }
    }
}
