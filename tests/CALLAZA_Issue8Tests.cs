using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>Issue 8: settings and code lists, driven by typed lines from the program's start.</summary>
    [Collection("AddOn")]
    public class CALLAZA_Issue8Tests
    {
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        public CALLAZA_Issue8Tests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        #region | Helpers |

        private string CALLAZA_m_Scalar(string callaza_a_sSql)
        {
            SAPbobsCOM.Recordset callaza_loc_rs = (SAPbobsCOM.Recordset)callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            callaza_loc_rs.DoQuery(callaza_a_sSql);
            return callaza_loc_rs.RecordCount == 0 ? null : callaza_loc_rs.Fields.Item(0).Value.ToString();
        }

        #endregion

        #region | FDMJNAS |

        [Fact]
        public void CALLAZA_m_SettingsRefuseNegativeLimitThenSaveOneMandatoryRowPerField()
        {
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS"
                , "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "set CALLAZA_FDMJNAS CALLAZA_EHDM -1700"
                , "click CALLAZA_FDMJNAS 1");
            Assert.Contains("must not be negative", callaza_loc_sOut);

            callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("set CALLAZA_FDMJNAS CALLAZA_EHDM 1700"
                , "set CALLAZA_FDMJNAS CALLAZA_HDKUM Y"
                , "click CALLAZA_FDMJNAS 1"
                , "close CALLAZA_FDMJNAS");
            Assert.DoesNotContain("msgbox", callaza_loc_sOut);
            Assert.Equal("1700", CALLAZA_m_Scalar("SELECT CAST(\"U_CALLAZA_HDM\" AS TEXT) FROM \"@CALLAZA_MNAS\""));
            Assert.Equal("19", CALLAZA_m_Scalar("SELECT COUNT(*) FROM \"@CALLAZA_MKONF\" WHERE \"U_CALLAZA_PAR\" = 'MANDATORY'"));
            Assert.Equal("A_HDKUM:Y", CALLAZA_m_Scalar("SELECT \"U_CALLAZA_HOD\" FROM \"@CALLAZA_MKONF\" WHERE \"U_CALLAZA_HOD\" LIKE 'A_HDKUM:%'"));
        }

        #endregion
    }
}
