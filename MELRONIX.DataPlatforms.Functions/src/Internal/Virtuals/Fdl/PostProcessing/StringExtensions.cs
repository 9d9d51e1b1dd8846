/*
 * Provides a string extension that removes every whitespace character in a fixed list from
 * anywhere in a string, not just from its ends.
 */
namespace MELRONIX.DataPlatforms.Functions.Internal.Virtuals.Fdl.PostProcessing
{
    internal static class StringExtensions
    {
        // Trim all culture whitespace characters (including UTF-16).
        // In place character array manipulation is used for maximum efficiency.
        public static string TrimAllWithInPlaceCharArray(this string str)
        {
            // A null string throws NullReferenceException here, since the method reads its length
            // straight away.
            var len = str.Length;
            var src = str.ToCharArray();
            var dstIdx = 0;

            // Characters that stay are copied left into the same array; dstIdx never passes i, so
            // each write lands on a slot already read.
            for (var i = 0; i < len; i++)
            {
                var ch = src[i];

                // Listed characters are skipped, so "a b\tc" becomes "abc".
                switch (ch)
                {
                    case '\u0020':
                    case '\u00A0':
                    case '\u1680':
                    case '\u2000':
                    case '\u2001':
                    case '\u2002':
                    case '\u2003':
                    case '\u2004':
                    case '\u2005':
                    case '\u2006':
                    case '\u2007':
                    case '\u2008':
                    case '\u2009':
                    case '\u200A':
                    case '\u202F':
                    case '\u205F':
                    case '\u3000':
                    case '\u2028':
                    case '\u2029':
                    case '\u0009':
                    case '\u000A':
                    case '\u000B':
                    case '\u000C':
                    case '\u000D':
                    case '\u0085':
                    case '\u200B':
                        continue;
                    default:
                        src[dstIdx++] = ch;
                        break;
                }
            }

            // Only the first dstIdx characters are kept, dropping whatever is left over at the
            // tail.
            return new string(src, 0, dstIdx);
        }

    }
}
