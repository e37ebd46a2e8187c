/*
 * Checks the add-on start through the shared fixture: the company table can be queried, the menu
 * is present in the client with demo mode on, and a code-list menu opens its form filled from SQL.
 */
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    [Collection("AddOn")]
    public class CALLAZA_StartTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        public CALLAZA_StartTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        [Fact]
        public void CALLAZA_m_StartCreatesTablesThenBuildsTheMenuInDemoMode()
        {
            // first start: the company's tables are created, the add-on waits for a restart
            Assert.False(callaza_i_clsFixture.CALLAZA_p_FirstStartActive);
            // A recordset from the company connection queries the table directly; COUNT(*) always
            // returns exactly one row, so RecordCount is 1 whenever the query runs.
            SAPbobsCOM.Recordset callaza_loc_rs = (SAPbobsCOM.Recordset)callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            callaza_loc_rs.DoQuery("SELECT COUNT(*) FROM \"@CALLAZA_MEM\"");
            Assert.Equal(1, callaza_loc_rs.RecordCount);

            // second start: the tables are found, the menu stands in the client, the licence is refused
            Assert.True(callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_AddOnActive);
            Assert.True(callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Menus.Exists("CALLAZA_MJ_KartaDM"));
            Assert.True(CALLAZA.CALLAZA_DEMO.CALLAZA_p_UseDemo);
        }

        [Fact]
        public void CALLAZA_m_MenuOpensTheCodeListFilledFromItsSql()
        {
            // The code list is shown so its rows reach the output, then closed so that the close
            // is logged as well.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_SystCLUctovnyPlan", "show CALLAZA_FZCIS", "close CALLAZA_FZCIS");
            Assert.Contains("form opened: CALLAZA_FZCIS", callaza_loc_sOut);
            // A row with 013000 in its first column proves the grid was filled by its query.
            Assert.Contains("Col1=013000", callaza_loc_sOut);
            Assert.Contains("form closed: CALLAZA_FZCIS", callaza_loc_sOut);
        }
    }
}
