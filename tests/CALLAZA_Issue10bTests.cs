using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>
    /// Issue 10 (disposal FDPDMV, partial disposal FDPDMCV): the card opens them only for a card with a posted
    /// placement into use (BAV, BCV) or from a saved disposal row; the placement save needs the stored procedure
    /// sp_..._VypocetNaKarte, absent on the stand-in, so here the card's own refusal is what runs.
    /// </summary>
    [Collection("AddOn")]
    public class CALLAZA_Issue10bTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        public CALLAZA_Issue10bTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        [Fact]
        public void CALLAZA_m_DisposalRefusedWithoutPostedPlacement()
        {
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS"
                , "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "click CALLAZA_FDMJNAS 1"
                , "close CALLAZA_FDMJNAS"
                , "menu CALLAZA_MJ_NastavenieUctovania"
                , "set CALLAZA_FDMNUC CALLAZA_E5D 022"
                , "set CALLAZA_FDMNUC CALLAZA_E6D 541"
                , "click CALLAZA_FDMNUC 1"
                , "close CALLAZA_FDMNUC"
                , "menu CALLAZA_MJ_KartaDM"
                , "menu 1282"
                , "set CALLAZA_FDPDM CALLAZA_EIC INV10V"
                , "set CALLAZA_FDPDM CALLAZA_ENM Lis INV10V"
                , "select CALLAZA_FDPDM CALLAZA_COS 2"
                , "select CALLAZA_FDPDM CALLAZA_COM R"
                , "click CALLAZA_FDPDM 1"
                , "click CALLAZA_FDPDM CALLAZA_BAV"             // disposal: no acquisition yet
                , "click CALLAZA_FDPDM CALLAZA_BCV"             // partial disposal: the same check, its own text
                , "forms"
                , "close CALLAZA_FDPDM");

            Assert.Contains("msgbox: The card has no acquisition movement yet.", callaza_loc_sOut);
            Assert.Contains("msgbox: Partial disposal cannot be added:the card has no acquisition movement.", callaza_loc_sOut);
            Assert.DoesNotContain("(CALLAZA_FDPDMV)", callaza_loc_sOut);
            Assert.DoesNotContain("(CALLAZA_FDPDMCV)", callaza_loc_sOut);
            Assert.DoesNotContain("error:", callaza_loc_sOut);
        }
    }
}
