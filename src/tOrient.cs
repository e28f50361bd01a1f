/*
 * Converts a text amount to a decimal, allowing surrounding spaces, a sign on either side,
 * thousands separators, a decimal point and a currency symbol, under a culture named by a
 * string-table entry.
 */
using System;
using System.Web;
using TBLibrary;
using HtmlAgilityPack;
using ExcelDataReader;

namespace TransferLibrary 
{
    public partial class tOrient
    {
        //decimal : primDuzenle
        public decimal primDuzenle(string deger)
        {
            decimal sonuc;
            System.Globalization.NumberStyles styles = System.Globalization.NumberStyles.AllowLeadingWhite |
                System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign |
                System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowDecimalPoint |
                System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowCurrencySymbol;

            // This culture supplies the separator and currency symbols that are accepted.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CreateSpecificCulture(StringTable.Decrypt(364770151));
            // The parse result is ignored: null or unparsable input leaves sonuc at zero, so the
            // method returns 0 rather than throwing.
            Decimal.TryParse(deger, styles, culture, out sonuc);

            return sonuc;
        }
    }
}
