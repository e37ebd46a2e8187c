using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    [Collection("AddOn")]
    public class CALLAZA_StartTests
    {
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        public CALLAZA_StartTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        [Fact]
        public void CALLAZA_m_StartBuildsTheMenuInTheClient()
        {
            Assert.False(callaza_i_clsFixture.CALLAZA_p_FirstStartActive);
            Assert.True(callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_AddOnActive);
            Assert.Contains("menu: CALLAZA_MJ_KartaDM", callaza_i_clsFixture.CALLAZA_p_StartOutput);
            Assert.True(callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Menus.Exists("CALLAZA_MJ_KartaDM"));
        }
    }
}
