using System;
using CALLAZA.Base;

namespace CALLAZA
{
    /// <summary>
    /// Demo rezim (bez licencie): add-on eviduje najviac CALLAZA_c_iMaxKarty kariet majetku; nova karta,
    /// pohyb a uctovanie su povolene, len kym evidencia (tabulka kariet) tento pocet neprekroci.
    /// </summary>
    public static class CALLAZA_DEMO
    {
        /// <summary>najvyssi pocet kariet majetku v demo rezime</summary>
        public const int CALLAZA_c_iMaxKarty = 20;

        private static bool callaza_i_bUseDemo = true;

        /// <summary>true = add-on bezi v demo rezime (licencia nebola overena)</summary>
        public static bool CALLAZA_p_UseDemo
        {
            get { return callaza_i_bUseDemo; }
            set { callaza_i_bUseDemo = value; }
        }

        /// <summary>
        /// true = akcia je povolena (nie je demo, alebo evidencia ma menej kariet nez je hranica demo);
        /// inak false a text spravy v callaza_a_sMessage.
        /// </summary>
        public static bool CALLAZA_m_CheckDemo(object callaza_a_oCaller, CALLAZA.Base.Bussiness.CALLAZA_Bussiness callaza_a_clsBussiness, out string callaza_a_sMessage)
        {
            callaza_a_sMessage = "";
            if (!callaza_i_bUseDemo) return true;

            int callaza_loc_iPocet = CALLAZA_m_PocetKariet(callaza_a_clsBussiness);
            if (callaza_loc_iPocet < CALLAZA_c_iMaxKarty) return true;

            // spravu ukazuje volajuci
            callaza_a_sMessage = CALLAZA_m_Message(callaza_a_clsBussiness);
            return false;
        }

        /// <summary>
        /// callaza_a_bInfo = true: len informacia o rezime: vrati true v demo rezime (s textom spravy),
        /// callaza_a_iPocetLicencii = pocet kariet, s ktorymi demo pracuje (-1 mimo demo).
        /// callaza_a_bInfo = false: ako CALLAZA_m_CheckDemo(caller, bussiness, out message).
        /// </summary>
        public static bool CALLAZA_m_CheckDemo(object callaza_a_oCaller, CALLAZA.Base.Bussiness.CALLAZA_Bussiness callaza_a_clsBussiness, out string callaza_a_sMessage,
            bool callaza_a_bInfo, string callaza_a_sModul, out int callaza_a_iPocetLicencii)
        {
            callaza_a_iPocetLicencii = callaza_i_bUseDemo ? CALLAZA_c_iMaxKarty : -1;
            if (!callaza_a_bInfo) return CALLAZA_m_CheckDemo(callaza_a_oCaller, callaza_a_clsBussiness, out callaza_a_sMessage);
            callaza_a_sMessage = callaza_i_bUseDemo ? CALLAZA_m_Message(callaza_a_clsBussiness) : "";
            return callaza_i_bUseDemo;
        }

        private static int CALLAZA_m_PocetKariet(CALLAZA.Base.Bussiness.CALLAZA_Bussiness callaza_a_clsBussiness)
        {
            string callaza_loc_sTable = callaza_a_clsBussiness.CALLAZA_p_BaseAddOn.CALLAZA_p_PrefixNamespace + "MEM";
            string callaza_loc_sPocet = callaza_a_clsBussiness.CALLAZA_m_GetFirstValueFromRecord("SELECT COUNT(*) FROM \"@" + callaza_loc_sTable + "\"");
            int callaza_loc_iPocet;
            return int.TryParse(callaza_loc_sPocet, out callaza_loc_iPocet) ? callaza_loc_iPocet : 0;
        }

        private static string CALLAZA_m_Message(CALLAZA.Base.Bussiness.CALLAZA_Bussiness callaza_a_clsBussiness)
        {
            return CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness("CALLAZA_DEMO", "CALLAZA_m_CheckDemo_01")
                .Replace("%par1%", CALLAZA_c_iMaxKarty.ToString())
                .Replace("%par2%", callaza_a_clsBussiness.CALLAZA_p_BaseAddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnName);
        }
    }
}
