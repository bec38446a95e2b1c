/*
 * Tests string helpers: digit filtering, uppercase SHA-1 hex, and the natural-order comparer that
 * splits strings into digit and text chunks.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;

namespace Telvinex.UtilsManaged.Tests
{
    public class StringTests
    {
        [Fact]
        public void RemoveNonDigitsKeepsWhatIsAsked()
        {
            // By default the point is kept. Passing false as the second argument drops it as well.
            Assert.Equal("12.3", "12a.3b".RemoveNonDigits());
            Assert.Equal("123", "12a.3b".RemoveNonDigits(null, false));
            // Extra characters are kept in addition to the default ones, which here include the
            // comma.
            Assert.Equal("1-2,3", "1-2,3x".RemoveNonDigits(new[] { '-' }));
        }

        [Fact]
        public void Sha1IsUppercaseHex()
        {
            // The expected value is the standard SHA-1 digest of "abc".
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", "abc".CalculateSHA1(Encoding.UTF8));
        }

        [Fact]
        public void NaturalSortComparesDigitAndTextChunks()
        {
            string[] sorted = new[] { "file10", "file9", "b1", "file1", "10", "2", "1,5", null }
                .OrderBy(s => s, StringNumericComparator.Instance).ToArray();
            // Null sorts first, and numbers sort by value, so "2" comes before "10". Digit-led
            // strings come before letter-led ones.
            Assert.Equal(new[] { null, "1,5", "2", "10", "b1", "file1", "file9", "file10" }, sorted);
            // Leading zeros do not change a number chunk's value, so these compare equal.
            Assert.Equal(0, StringNumericComparator.Instance.Compare("a007", "a7"));
            Assert.True(StringNumericComparator.Instance.Compare((object)"a1", (object)"a1b") < 0);
            // A string compared with a non-string object is expected to sort after it.
            Assert.True(StringNumericComparator.Instance.Compare((object)"a", 5) > 0);
        }
    }
}
