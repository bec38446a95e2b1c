/*
 * Orders strings so that embedded numbers compare by value. Compare first tries to parse both
 * whole strings as doubles and compares those. Otherwise it walks both strings in alternating runs
 * of digits and non-digits, compares digit runs as 64-bit integers and other runs as strings, and
 * returns at the first difference. The generic overload forwards to the object one, and Instance
 * hands out one lazily created shared object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Telvinex.UtilsManaged
{
    /// <summary>
    /// Skaitiniu duomenu lyginimui
    /// </summary>
    public class StringNumericComparator : IComparer, IComparer<string>
    {
        enum ChunkType { Alphanumeric, Numeric };

        private static StringNumericComparator _instance;

        public static StringNumericComparator Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new StringNumericComparator();
                return _instance;
            }
        }


        /// <summary>
        /// True when ch is the same kind, digit or non-digit, as otherCh, which is the first
        /// character of the run being built.
        /// </summary>
        private bool InChunk(char ch, char otherCh)
        {
            ChunkType type = ChunkType.Alphanumeric;
            if (char.IsDigit(otherCh))
            {
                type = ChunkType.Numeric;
            }
            if ((type == ChunkType.Alphanumeric && char.IsDigit(ch))
                || (type == ChunkType.Numeric && !char.IsDigit(ch)))
            {
                return false;
            }
            return true;
        }

        public int Compare(object x, object y)
        {
            string s1 = x as string;
            string s2 = y as string;
            // Null sorts before any string and two nulls are equal. A non-string object becomes
            // null through the as cast.
            if (s1 == null || s2 == null)
            {
                if (s1 == s2)
                    return 0;
                if (s1 == null)
                    return -1;
                return 1;
            }
            double d1, d2;
            // "2.5" against "10" compares 2.5 with 10, and "1,5" equals "1.5" because commas are
            // read as points.
            if (NumericHelper.TryParse(s1, out d1) && NumericHelper.TryParse(s2, out d2))
                return d1.CompareTo(d2);

            int thisMarker = 0;
            int thatMarker = 0;

            while ((thisMarker < s1.Length) || (thatMarker < s2.Length))
            {
                // When one string is used up while the other still has characters, the shorter one
                // sorts first, so "file" precedes "file2".
                if (thisMarker >= s1.Length)
                {
                    return -1;
                }
                else if (thatMarker >= s2.Length)
                {
                    return 1;
                }
                char thisCh = s1[thisMarker];
                char thatCh = s2[thatMarker];

                StringBuilder thisChunk = new StringBuilder();
                StringBuilder thatChunk = new StringBuilder();

                while ((thisMarker < s1.Length) && (thisChunk.Length == 0 || InChunk(thisCh, thisChunk[0])))
                {
                    thisChunk.Append(thisCh);
                    thisMarker++;

                    if (thisMarker < s1.Length)
                    {
                        thisCh = s1[thisMarker];
                    }
                }

                while ((thatMarker < s2.Length) && (thatChunk.Length == 0 || InChunk(thatCh, thatChunk[0])))
                {
                    thatChunk.Append(thatCh);
                    thatMarker++;

                    if (thatMarker < s2.Length)
                    {
                        thatCh = s2[thatMarker];
                    }
                }

                int result = 0;
                // If both chunks contain numeric characters, sort them numerically
                if (Char.IsDigit(thisChunk[0]) && Char.IsDigit(thatChunk[0]))
                {

                    // "file10" against "file9" reaches 10 and 9 here and returns 1. A digit run
                    // too long for a long makes Convert.ToInt64 throw OverflowException.
                    Int64 thisNumericChunk = Convert.ToInt64(thisChunk.ToString());
                    Int64 thatNumericChunk = Convert.ToInt64(thatChunk.ToString());
                    if (thisNumericChunk < thatNumericChunk)
                    {
                        result = -1;
                    }

                    if (thisNumericChunk > thatNumericChunk)
                    {
                        result = 1;
                    }
                }
                else
                {
                    // A digit run against a non-digit run, or two non-digit runs, are compared
                    // with String.CompareTo, which uses the current culture.
                    result = thisChunk.ToString().CompareTo(thatChunk.ToString());
                }

                if (result != 0)
                {
                    return result;
                }
            }

            return 0;

        }

        public int Compare(string x, string y)
        {
            return this.Compare((object)x, (object)y);
        }

    }
}
