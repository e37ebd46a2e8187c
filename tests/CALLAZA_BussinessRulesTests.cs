/*
 * Checks helpers of the add-on's business object, taken from the shared fixture: converting dates
 * between the compact SAP form and the SQL form, rounding and zero padding of amounts, and the
 * text given when a localized message is missing.
 */
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>Rules of the business layer that the postings and the movement forms rest on.</summary>
    [Collection("AddOn")]
    public class CALLAZA_BussinessRulesTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        private readonly CALLAZA_Bussiness callaza_i_clsBussiness;

        public CALLAZA_BussinessRulesTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsBussiness = callaza_a_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
        }

        [Fact]
        public void CALLAZA_m_DatesConvertBetweenSapAndSql()
        {
            // The separator argument goes between year, month and day.
            Assert.Equal("2026-12-14", callaza_i_clsBussiness.CALLAZA_m_ConvertDateSapToSql("20261214", "-", null));
            // A blank SAP date gives an empty string, not an error.
            Assert.Equal("", callaza_i_clsBussiness.CALLAZA_m_ConvertDateSapToSql(" ", "-", null));
            // This is compared with the DateTime conversion rather than a literal, so it holds
            // whatever compact form the SAP side uses.
            Assert.Equal(callaza_i_clsBussiness.CALLAZA_m_ConvertDateTimeToSap(new System.DateTime(2026, 12, 14)), callaza_i_clsBussiness.CALLAZA_m_ConvertDateSqlToSap("2026-12-14"));
        }

        [Fact]
        public void CALLAZA_m_AmountsRoundHalfAwayFromZero()
        {
            // 0.125 goes up to 0.13 and -2.5 goes to -3; decimal's default banker's rounding would
            // give 0.12 and -2.
            Assert.Equal(0.13m, callaza_i_clsBussiness.CALLAZA_m_ZaokruhliMatematicky(0.125m, 2));
            Assert.Equal(-3m, callaza_i_clsBussiness.CALLAZA_m_ZaokruhliMatematicky(-2.5m, 0));
            Assert.Equal("000042", callaza_i_clsBussiness.CALLAZA_m_DoplnNaPocetZnakov(42, 6));
            // the client's Slovak culture writes a decimal comma; the amount keeps its dot
            System.Globalization.CultureInfo callaza_loc_Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // sk-SK writes decimals with a comma, so a result built through the current culture
            // would read 1500,50.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("sk-SK");
            try
            {
                Assert.Equal("1500.50", callaza_i_clsBussiness.CALLAZA_m_ZaokruhliADoplnDesatinneMiesta("1500.5", 2));
            }
            finally
            {
                // The culture belongs to the thread, so it is put back in finally or later tests
                // on the thread would see sk-SK.
                System.Threading.Thread.CurrentThread.CurrentCulture = callaza_loc_Culture;
            }
        }

        [Fact]
        public void CALLAZA_m_MissingMessageShowsItsKey()
        {
            // An unknown key comes back as the form name and the key joined by a dot.
            Assert.Equal("CALLAZA_FZCIS.CALLAZA_m_Nothing_01", CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm("MJ", "CALLAZA_FZCIS", "CALLAZA_m_Nothing_01"));
        }
    }
}
