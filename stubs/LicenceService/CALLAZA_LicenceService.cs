// Stand-in for the licence service that CALLAZA_AddOn.CALLAZA_m_VerifyLicences asks whether the add-on
// is licensed for the company. It always refuses: no key, setting or date passes it, so the add-on
// runs in its demo mode (CALLAZA_DEMO.CALLAZA_p_UseDemo = true).
namespace CALLAZA.LicenceService
{
    public static class CALLAZA_LicenceService
    {
        /// <summary>Licence of one add-on segment for one company: always refused.</summary>
        public static bool CALLAZA_m_Verify(string callaza_a_sMainCode, string callaza_a_sAddOnCode, string callaza_a_sCompanyDB, out string callaza_a_sMessage)
        {
            callaza_a_sMessage = "No licence for " + callaza_a_sMainCode + "/" + callaza_a_sAddOnCode + " (" + callaza_a_sCompanyDB + ").";
            return false;
        }
    }
}
