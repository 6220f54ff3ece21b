/*
 * Checks, quotes and cleans file-system paths at three restriction levels. Loose rejects the
 * platform's invalid file-name characters, while Strict and PosixPortable accept only a fixed
 * whitelist. PathIsValid splits a path on the volume and directory separators and passes each
 * piece to FileNameIsValid. CleanPath collects the characters that break the level's rule,
 * replaces or removes them, then runs PathIsValid again and throws if the result still fails.
 * StandardizeDirectoryName resolves a full path and drops a trailing separator, returning an empty
 * string on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SolleVo.Utility.FileSystem
{
    /// <summary>
    /// A value outside the three named members, such as a cast 1, reaches the default branches:
    /// FileNameIsValid returns false and the character-list methods throw.
    /// </summary>
    public enum PathRestrictionLevel
    {
        Loose = 0,
        Strict = 2,
        PosixPortable = 3
    }

    /// <summary>
    /// ReplaceBlank deletes offending characters; each other rule maps to the replacement character
    /// chosen in CleanPath.
    /// </summary>
    public enum PathCleanupRule
    {
        ReplaceBlank = 0,
        ReplaceUnderscore = 1,
        ReplaceDash = 2,
        ReplaceSpace = 3
    }

    public static class FileSystemPath
    {
        public static bool FileNameIsValid(string filename, PathRestrictionLevel level)
        {
            //Quick exit for blank or null
            if (String.IsNullOrWhiteSpace(filename))
                return false;

            //Non-valid chars on this level
            switch (level)
            {
                case PathRestrictionLevel.Loose:
                    // Any character from the platform's invalid list fails the name.
                    if (filename.ToArray().Intersect(GetInvalidFileNameChars(level)).Count() > 0)
                        return false;
                    // The 255 limit applies to each component, because PathIsValid calls this
                    // method once per piece.
                    if (filename.Length > 255)
						return false;
                    break;
                case PathRestrictionLevel.Strict:
                case PathRestrictionLevel.PosixPortable:
                    // Except leaves the characters missing from the whitelist. For example, "my
                    // file.txt" passes Strict, which allows space, but fails PosixPortable, whose
                    // list has no space.
                    if (filename.ToArray().Except(GetValidFileNameChars(level)).Count() > 0)
                        return false;
                    if (filename.Length > 255)
                        return false;
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Where the volume and directory separators differ, a second volume separator fails the
        /// path, as does a directory separator before the volume separator. For example, on Windows
        /// "dir\C:" fails because '\' at index 3 comes before ':' at index 5.
        /// </summary>
        public static bool PathIsValid(string path, PathRestrictionLevel level)
        {
            //Check for weird stuff
            if (string.IsNullOrWhiteSpace(path))
                return false;

            //Handle case where volume and directory are the same char
            if (Path.VolumeSeparatorChar != Path.DirectorySeparatorChar)
                if ( path.Count(chr => chr == Path.VolumeSeparatorChar) > 1)
                    return false;

            //No directory chars before volume char, if any
            if (path.Contains(Path.DirectorySeparatorChar) && path.IndexOf(Path.DirectorySeparatorChar) < path.IndexOf(Path.VolumeSeparatorChar))
                return false;

            //Check all path components
            foreach (string pathComponent in path.Split(new char[] { Path.VolumeSeparatorChar, Path.DirectorySeparatorChar }))
            {
                // Empty pieces come from leading or doubled separators or from "C:\", where ':'
                // and '\' sit side by side; they are skipped, so "C:\\dir" still passes.
                if (pathComponent.Length == 0)
                    continue;

                if (!FileNameIsValid(pathComponent, level))
                    return false;
            }

            //Done
            return true;
        }

        public static bool PathMustBeQuoted(string path)
        {
            // One match is enough; for example, a single space makes the path need quotes.
            return path.Intersect("&()[]{}^=; !'+,`~".ToArray()).Any();
        }

        public static string QuotedPath(string path, PathRestrictionLevel level)
        {
            // Every quote is removed, inner ones included, so an already quoted path is not quoted
            // twice.
            path = FileSystemPath.RemoveQuotesFromPath(path, false);

            //Check for weird stuff
            if (!PathIsValid(path, level))
                throw new Exception("Invalid path, cannot apply quotes: " + path);

            return "\"" + path + "\"";
        }

        public static string RemoveQuotesFromPath(string path, bool outerQuotesOnly)
        {
            if (!outerQuotesOnly)
                return path.Replace("\"", "").Trim();
            else
            {
                // At most one leading and one trailing quote are removed, and whitespace is
                // trimmed before and after.
                path = path.Trim();
                if (path.StartsWith("\""))
                    path = path.Substring(1);
                if (path.EndsWith("\""))
                    path = path.Substring(0, path.Length - 1);
                return path.Trim();
            }
        }

        public static string CleanPath(string path, PathRestrictionLevel level, PathCleanupRule cleanupRule)
        {
            //Strip outer quotes to simplify logic
            string cleanPath = RemoveQuotesFromPath(path, true);

            //Find and replace all invalid files chars across path components
            string[] pathComponents = path.Split(new char[] { Path.VolumeSeparatorChar, Path.DirectorySeparatorChar });
            List<char> badChars = new List<char>();
            // Bad characters are gathered from the path as passed in, then replaced in the copy
            // stripped of outer quotes.
            foreach (string pathCompoent in pathComponents)
            {
                // Levels without a case add nothing here, and cleanPath is left unchanged.
                switch (level)
                {
                    case PathRestrictionLevel.Loose:
                        badChars.AddRange(pathCompoent.Intersect(GetInvalidFileNameChars(level)));
                        break;
                    case PathRestrictionLevel.Strict:
                    case PathRestrictionLevel.PosixPortable:
                        badChars.AddRange(pathCompoent.Except(GetValidFileNameChars(level)));
                        break;
                }
            }

            //Choose replacement value
            char replacementChar = '_';
            switch (cleanupRule)
            {
                case PathCleanupRule.ReplaceDash:
                    replacementChar = '-';
                    break;
                // A space is valid under Strict but not under PosixPortable, so this rule at that
                // level yields a path that fails the final check and throws.
                case PathCleanupRule.ReplaceSpace:
                    replacementChar = ' ';
                    break;
                case PathCleanupRule.ReplaceUnderscore:
                    replacementChar = '_';
                    break;
                default:
                    replacementChar = '_';
                    break;
            }

            //Apply replacement
            foreach (char badChar in badChars)
            {
                // Example under Strict: "a*b" becomes "ab" with ReplaceBlank and "a-b" with
                // ReplaceDash, because '*' is not in the Strict whitelist.
                if (cleanupRule == PathCleanupRule.ReplaceBlank)
                    cleanPath = cleanPath.Replace(new string(badChar, 1), "");
                else
                    cleanPath = cleanPath.Replace(badChar, replacementChar);
            }

            //Confirm all looks good
            if (!PathIsValid(cleanPath, level))
                throw new Exception("Unable to clean path: " + path);

            //Done
            return cleanPath;
        }

        /// <summary>
        /// Only Loose has an invalid list, so callers use this method only for Loose.
        /// </summary>
        internal static char[] GetInvalidFileNameChars(PathRestrictionLevel level)
        {
            switch (level)
            {
                case PathRestrictionLevel.Loose:
                    return Path.GetInvalidFileNameChars();
                default:
                    throw new Exception(String.Format("Invalid characters list not supported for this PathRestrictionLevel: {0}", level));
            }
        }

        /// <summary>
        /// Only Strict and PosixPortable have whitelists; PosixPortable adds no punctuation beyond
        /// '.', '_' and '-'.
        /// </summary>
        internal static char[] GetValidFileNameChars(PathRestrictionLevel level)
        {
            switch (level)
            {
                case PathRestrictionLevel.Strict:
                    return "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890._- !#$%&'()+,;=@[]^`{}~".ToCharArray();
                case PathRestrictionLevel.PosixPortable:
                    return "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890._-".ToCharArray();
                default:
                    throw new Exception(String.Format("Valid characters list not supported for this PathRestrictionLevel: {0}", level));
            }
        }

        public static string StandardizeDirectoryName(string directoryName)
        {
            try
            {
                // Check for an empty directory name
                if (string.IsNullOrWhiteSpace(directoryName))
                    return "";

                // Remove a trailing separator unless the path is just a volume root
                directoryName = Path.GetFullPath(directoryName);
                // Example: "C:\data\" ends in a separator and is not a root, so it becomes
                // "C:\data"; "C:\" matches the volume-plus-separator test and stays as it is.
                if (directoryName.EndsWith(new string(Path.DirectorySeparatorChar, 1), StringComparison.Ordinal)
                    && !directoryName.EndsWith(new string(Path.VolumeSeparatorChar, 1) + Path.DirectorySeparatorChar, StringComparison.Ordinal)
                    && !string.Equals(directoryName, Path.GetPathRoot(directoryName), StringComparison.Ordinal))
                {
                    directoryName = Path.GetDirectoryName(directoryName);
                }
            }
            catch
            {
                // Any failure, such as GetFullPath rejecting the input, gives the same empty
                // string as a blank name.
                return "";
            }

            return directoryName;
        }
    }
}
