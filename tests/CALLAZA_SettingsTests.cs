using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    [Collection("AddOn")]
    public class CALLAZA_SettingsTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        public CALLAZA_SettingsTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        [Fact]
        public void CALLAZA_m_SettingsSaveWritesThePeriod()
        {
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS"
                , "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "click CALLAZA_FDMJNAS 1"
                , "close CALLAZA_FDMJNAS");
            SAPbobsCOM.Recordset callaza_loc_rs = (SAPbobsCOM.Recordset)callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            callaza_loc_rs.DoQuery("SELECT CAST(\"U_CALLAZA_OD\" AS TEXT), CAST(\"U_CALLAZA_DO\" AS TEXT) FROM \"@CALLAZA_MNAS\"");
            Assert.Equal("20260101", callaza_loc_rs.Fields.Item(0).Value.ToString());
            Assert.Equal("20261231", callaza_loc_rs.Fields.Item(1).Value.ToString());
        }
    }
}
