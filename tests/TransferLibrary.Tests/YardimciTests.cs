/*
 * These tests call helper methods on tQuick and tOrient directly. They check date reformatting,
 * including a too-short input, and amount parsing, including text that does not parse.
 */
using System;
using TransferLibrary;
using Xunit;

namespace TransferLibrary.Tests
{
    public class YardimciTests
    {
        [Fact]
        public void TarihFormatDuzenle_pads_month_and_day_and_reverses_the_parts()
        {
            // Only the first 10 characters are read, so the one-digit day needs op after it.
            Assert.Equal("05.03.2024", new tQuick().TarihFormatDuzenle("2024/3/5/12:30", '/'));
        }

        [Fact]
        public void TarihFormatDuzenle_throws_on_a_string_shorter_than_10_characters()
        {
            // "2024-3-5" has 8 characters, fewer than the 10 the method reads, so it throws
            // instead of returning.
            Assert.Throws<ArgumentOutOfRangeException>(() => new tQuick().TarihFormatDuzenle("2024-3-5"));
        }

        [Fact]
        public void primDuzenle_reads_the_amount_in_the_table_culture()
        {
            // The input uses a dot for thousands and a comma for decimals; the expected 1234.56
            // shows they are read that way.
            Assert.Equal(1234.56m, new tOrient().primDuzenle("1.234,56"));
        }

        [Fact]
        public void primDuzenle_gives_0_for_text_that_does_not_parse()
        {
            // Unparseable text yields 0 rather than an exception.
            Assert.Equal(0m, new tOrient().primDuzenle("bin lira"));
        }
    }
}
