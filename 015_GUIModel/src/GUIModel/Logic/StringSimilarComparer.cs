/*
 * Case-insensitive fuzzy string equality used by search. AreSimilar accepts at once when the
 * smaller string occurs whole in the larger. Otherwise it repeatedly cuts the longest common
 * substring out of both strings, sums the cut lengths, and accepts when that total reaches about
 * sixty percent of either original length.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GUIModel.Logic
{
    public class StringSimilarComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return AreSimilar(x, y);
        }

        public int GetHashCode(string obj)
        {
            return obj.GetHashCode();
        }

        private static bool AreSimilar(string s1, string s2)
        {
            if (string.IsNullOrEmpty(s1) || string.IsNullOrEmpty(s2))
            {
                return false;
            }

            StringBuilder largeString, smallString;

            if (s1.Length >= s2.Length)
            {
                largeString = new StringBuilder(s1);
                smallString = new StringBuilder(s2);
            }
            else
            {
                largeString = new StringBuilder(s2);
                smallString = new StringBuilder(s1);
            }

            int largeStringOffset, smallStringOffset;
            int commonLength = LongestCommonSubstring(largeString, smallString, out largeStringOffset, out smallStringOffset);

            if (commonLength <= 0)
                return false;

            // The smaller string occurs whole in the larger, ignoring case, as "ab" does in
            // "cabd".
            if (commonLength >= smallString.Length)
                return true;

            int totalCommonLength = 0;

            // The first run is always counted. Later runs count only while they are at least three
            // characters long or start with a digit, so one- or two-letter coincidences are
            // ignored.
            do
            {
                totalCommonLength += commonLength;

                largeString.Remove(largeStringOffset, commonLength);
                smallString.Remove(smallStringOffset, commonLength);

                commonLength = LongestCommonSubstring(largeString, smallString, out largeStringOffset, out smallStringOffset);
            } while (commonLength >= 3 || (commonLength > 0 && Char.IsDigit(largeString[largeStringOffset])));

            var s1Length = s1.Length;
            var s2Length = s2.Length;

            // smallMinLen is computed from s1 and largeMinLen from s2, whatever their sizes. A
            // string of length n needs n - floor(0.4n) + 1 common characters: length 10 needs 7,
            // length 5 needs 4, and meeting either bound is enough.
            var smallMinLen = (int)(s1Length*0.4f);
            var largeMinLen = (int)(s2Length*0.4f);

            return (s1Length - smallMinLen + 1 <= totalCommonLength || s2Length - largeMinLen + 1 <= totalCommonLength);
        }

        /// <summary>
        /// cnt[i, j] holds the length of the common case-insensitive run ending at str1[i] and
        /// str2[j]. The first longest run is kept and its start offsets returned; for "abcd" and
        /// "xbcy" the result is 2 with offsets 1 and 1. Empty input gives 0 with offsets -1.
        /// </summary>
        private static int LongestCommonSubstring(StringBuilder str1, StringBuilder str2, out int str1Offset, out int str2Offset)
        {
            if (str1 == null)
                throw new ArgumentNullException("str1");

            if (str2 == null)
                throw new ArgumentNullException("str2");

            if (str1.Length <= 0 || str2.Length <= 0)
            {
                str1Offset = -1;
                str2Offset = -1;

                return 0;
            }

            int[,] cnt = new int[str1.Length, str2.Length];
            int maxLen = 0;
            int lastCharInStr1 = 0;
            int lastCharInStr2 = 0;
            for (int i = 0; i < str1.Length; i++)
            {
                for (int j = 0; j < str2.Length; j++)
                {
                    if (Char.ToLower(str1[i]) != Char.ToLower(str2[j]))
                    {
                        cnt[i, j] = 0;
                    }
                    else
                    {
                        if (i == 0 || j == 0)
                            cnt[i, j] = 1;
                        else
                            cnt[i, j] = 1 + cnt[i - 1, j - 1];

                        if (cnt[i, j] > maxLen)
                        {
                            maxLen = cnt[i, j];
                            lastCharInStr1 = i;
                            lastCharInStr2 = j;
                        }
                    }
                }
            }

            str1Offset = lastCharInStr1 - maxLen + 1;
            str2Offset = lastCharInStr2 - maxLen + 1;

            return maxLen;
        }
    }
}
