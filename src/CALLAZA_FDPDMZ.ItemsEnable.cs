/*
 * Decides which fields of the form may be edited for the record keyed by the first foreign key. It
 * does this by running SQL templates through the business object's data supply and checking the
 * first returned row. CALLAZA_m_SetItemsEnableTrue enables groups of items, sets permission flags
 * and records each affected item's current value under its item name.
 * CALLAZA_m_GetObstaravaciaCena caches one value in callaza_i_sDM_ObstaravaciaCena, which
 * CALLAZA_m_UctyMandatory later reads to decide whether four fields stop being mandatory. Every
 * value substituted into SQL first passes through CALLAZA_m_EscapeSqlHodnota.
 */
#region Using
using System;
using System.Windows.Forms;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
#endregion

namespace CALLAZA.MAJETOK
{
	public partial class CALLAZA_FDPDMZ : CALLAZA_Form
    {
        #region init
        /// <summary>
        /// Fetches the first column of the first row returned for the current foreign key and
        /// stores it in callaza_i_sDM_ObstaravaciaCena.
        /// </summary>
        private void CALLAZA_m_GetObstaravaciaCena()
        {
            CALLAZA_DataSupply callaza_loc_oDataSupply = null;
            string callaza_loc_sSqlQuery;
            try
            {
                // Replace substitutes every occurrence of the marker. A null key makes
                // CALLAZA_m_EscapeSqlHodnota return null, and String.Replace with a null
                // replacement removes the marker instead.
                callaza_loc_sSqlQuery = callaza_i_sDM_SelectObstaravaciaCena.Replace("callaza_parameter", CALLAZA_m_EscapeSqlHodnota(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                callaza_loc_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSqlQuery);
               
                // With no rows the field is left unchanged, so it keeps whatever value an earlier
                // call stored.
                if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_i_sDM_ObstaravaciaCena = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }
            }
            catch (Exception callaza_loc_oEx)
            {
                throw (callaza_loc_oEx);
            }
            finally
            {
                // Disposal sits in finally so the data supply is released whether the query
                // succeeds or throws.
                if (callaza_loc_oDataSupply != null)
                {
                    callaza_loc_oDataSupply.Dispose();
                }
            }
        }

        /// <summary>
        /// Each argument independently allows one group of items to be unlocked, and each group has
        /// its own database check. Nothing here disables items; this method only switches them on
        /// and sets the matching flags.
        /// </summary>
        private void CALLAZA_m_SetItemsEnableTrue(bool callaza_a_bPovolitUctPlan, bool callaza_a_bPovolitPolKPaOS)
        {
            CALLAZA_DataSupply callaza_loc_oDataSupply = null;

            int callaza_loc_iIndex;
            string callaza_loc_sItem;
            string callaza_loc_sSqlQuery;
            try
            {
                // Both checks are skipped unless HPZAU holds "Y"; the COM handling at the end runs
                // either way.
                if (CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
                {
                    if (callaza_a_bPovolitUctPlan)
                    {
                        // The parameter is substituted into a local copy, so the template field
                        // keeps its "callaza_parameter1" marker for later calls.
                        callaza_loc_sSqlQuery = callaza_i_sDM_SelectKontrolaPrePovolenieZmenyUctovnehoPlanu.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlHodnota(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                        callaza_loc_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSqlQuery);
                        // All four conditions must hold on the first row: both counts exactly "0",
                        // Vyradeny "N" and NulovaUZC "N". An empty result leaves the plan items
                        // untouched.
                        if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count > 0 &&
                            callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetNeZauctUPU"].CALLAZA_p_Value == "0" &&
                            callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetZauctUPU"].CALLAZA_p_Value == "0" &&
                            callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Vyradeny"].CALLAZA_p_Value == "N" &&
                            callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["NulovaUZC"].CALLAZA_p_Value == "N"
                           )
                        {
                            callaza_i_bPovolitUctPlan = true;
                            CALLAZA_m_SwitchItemEnable("CALLAZA_CUP", true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_EPDR", true); 
                            CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR", true); 
                            CALLAZA_m_SwitchItemEnable("CALLAZA_BPCP", true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_BRO", true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_EPV", true);
                            // HZPO is set only when the commissioning-date check with mode 1 fails
                            // and CUP is "3"; the message it returns is stored in
                            // callaza_i_sErrMsg.
                            if (!(CALLAZA_m_KontrolaDatumuZaradenia(out callaza_i_sErrMsg, 1)) && CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
                            {
                                CALLAZA_m_SetHZPO(true);
                            }

                            // Records, under each listed item name, the item's current value at
                            // the moment of unlocking.
                            for (callaza_loc_iIndex = 0; callaza_loc_iIndex < callaza_i_alPovolitUctPlanItemsChange.Count; callaza_loc_iIndex++)
                            {
                                callaza_loc_sItem = callaza_i_alPovolitUctPlanItemsChange[callaza_loc_iIndex].ToString();
                                callaza_i_htPovolitUctPlanItemsPovodneHodnoty.Add(callaza_loc_sItem, CALLAZA_p_Items[callaza_loc_sItem].CALLAZA_p_Value);
                            }
                        }
                    }
                    if (callaza_a_bPovolitPolKPaOS)
                    {
                        // Same as the plan query: the parameter is substituted into a local copy.
                        callaza_loc_sSqlQuery = callaza_i_sDM_SelectKontrolaPrePovolenieZmenyPolKPaOS.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlHodnota(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                        callaza_loc_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSqlQuery);

                        if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            // callaza_i_bDoodpisNevyrad is only ever set to true here, never
                            // reset, so a true value from an earlier call still applies.
                            if (callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Vyradeny"].CALLAZA_p_Value == "N" &&
                                callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["NulovaDZC"].CALLAZA_p_Value == "Y")
                            {
                                callaza_i_bDoodpisNevyrad = true;
                            }

                            // The && chain binds tighter than ||, so this passes when all of its
                            // left-hand checks hold or when callaza_i_bDoodpisNevyrad is true; in
                            // that case the open-count checks above are not applied.
                            if (callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetNeUzavrUPDDo"].CALLAZA_p_Value == "0" &&
                                callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetUzavrUPD"].CALLAZA_p_Value == "0" &&
                                callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetNeZauctUPUDo"].CALLAZA_p_Value == "0" &&
                                ((Int32.Parse(callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetNeZauctUPU"].CALLAZA_p_Value) > 0) ||
                                  callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["UctovnyPlan"].CALLAZA_p_Value != "2") &&
                                (callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Vyradeny"].CALLAZA_p_Value == "N" && 
                                 callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["NulovaDZC"].CALLAZA_p_Value == "N") ||
                                callaza_i_bDoodpisNevyrad
                                )
                            {
                                // Worked case: with the three open counts all "0", PocetNeZauctUPU
                                // "3", Vyradeny "N" and NulovaDZC "N", the chain passes. If
                                // PocetNeZauctUPU is "0" and UctovnyPlan is "2", it passes only
                                // through callaza_i_bDoodpisNevyrad. A non-numeric PocetNeZauctUPU
                                // makes Int32.Parse throw, which ends the method in the empty
                                // catch.
                                callaza_i_bPovolitPolKPaOS = true;
                                CALLAZA_m_SwitchItemEnable("CALLAZA_BPOS", true);
                                CALLAZA_m_SwitchItemEnable("CALLAZA_EKPOS", true);
                                CALLAZA_m_SwitchItemEnable("CALLAZA_EPOS", true);
                                CALLAZA_m_SwitchItemEnable("CALLAZA_COS", true);

                                // The stored original for COS is this value, read once before the
                                // COM-specific changes below.
                                string callaza_loc_sCOS = CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value;

                                // Applies only for the SK state code, and only when the LDOR2
                                // caption contains a '!' or a '?'.
                                if (callaza_i_sKodStatu == "SK" && (CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboStaticText.Caption.IndexOfAny(new char[2]{'!', '?'}) >= 0))
                                {
                                    // IndexOfAny matches single characters, so any COM value
                                    // containing 'Z' or 'C' anywhere qualifies.
                                    if (CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value.IndexOfAny(new char[2] { 'Z', 'C' }) >= 0)
                                    {
                                        CALLAZA_m_SwitchItemEnable("CALLAZA_COM", true);
                                        // Adding COM to the change list makes the loop below
                                        // record its current value alongside the other items.
                                        callaza_i_alPovolitPolKPaOSItemsChange.Add("CALLAZA_COM");
                                    }
                                    // Any COM value other than exactly "C" sets this flag,
                                    // including values for which COM was not enabled above.
                                    if (CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value != "C")
                                    {
                                        callaza_i_bPonechajAktualizacia = true;
                                    }
                                }

                                for (callaza_loc_iIndex = 0; callaza_loc_iIndex < callaza_i_alPovolitPolKPaOSItemsChange.Count; callaza_loc_iIndex++)
                                {
                                    callaza_loc_sItem = callaza_i_alPovolitPolKPaOSItemsChange[callaza_loc_iIndex].ToString();
                                    if (callaza_loc_sItem == "CALLAZA_COS") 
                                    {
                                        callaza_i_htPovolitPolKPaOSItemsPovodneHodnoty.Add(callaza_loc_sItem, callaza_loc_sCOS);
                                    }
                                    else
                                    {
                                        callaza_i_htPovolitPolKPaOSItemsPovodneHodnoty.Add(callaza_loc_sItem, CALLAZA_p_Items[callaza_loc_sItem].CALLAZA_p_Value);
                                    }
                                }
                                // Tax write-off editing needs the SK state code, a parent FDPPM
                                // form, COM exactly "C" and EDPR already enabled on the screen.
                                if (callaza_i_sKodStatu == "SK"  && CALLAZA_p_ParentFormFDPPM != null &&
                                    CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "C" && 
                                    CALLAZA_p_Items["CALLAZA_EDPR"].CALLAZA_p_SboItem.Enabled)
                                {
                                    callaza_i_bPovolitDanOdpis = true;
                                    for (callaza_loc_iIndex = 0; callaza_loc_iIndex < callaza_i_alPovolitDanOdpisItemsChange.Count; callaza_loc_iIndex++)
                                    {
                                        callaza_loc_sItem = callaza_i_alPovolitDanOdpisItemsChange[callaza_loc_iIndex].ToString();
                                        callaza_i_htPovolitDanOdpisItemsPovodneHodnoty.Add(callaza_loc_sItem, CALLAZA_p_Items[callaza_loc_sItem].CALLAZA_p_Value);
                                    }
                                    CALLAZA_m_SetHZPOD(true);
                                }
                            }
                        }
                    }
                }

                // This call runs whenever no earlier step has thrown, whether or not anything was
                // unlocked.
                CALLAZA_m_HandleComboCOM("CALLAZA_COM", true);
            }
            catch
            { }
            finally
            {
                if (callaza_loc_oDataSupply != null)
                {
                    callaza_loc_oDataSupply.Dispose();
                }
            }
        }
        #endregion

        #region ostatne metody

        /// <summary>
        /// Clears the mandatory flag on EMD, EDAL, EMDO and EDO but never sets it, so passing true
        /// leaves the fields as they are.
        /// </summary>
        private void CALLAZA_m_UctyMandatory(bool callaza_a_bMandatory)
        {
         try 
            {
                
                // The == comparison binds tighter than &, and & evaluates both sides. For example,
                // false with a cached value "0" clears all four flags, while false with "1500"
                // changes nothing. The value read is the one left by the last
                // CALLAZA_m_GetObstaravaciaCena call.
                if (!callaza_a_bMandatory & CALLAZA_m_ParseDecimal(callaza_i_sDM_ObstaravaciaCena) == 0)
                {
                    CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false ;
                    CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory= false; 
                }
            }
              catch (Exception callaza_loc_oEx)
            {
                throw (callaza_loc_oEx);
            }

        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal, for example
        /// a'b becomes a''b. Null passes through unchanged.
        /// </summary>
        private static string CALLAZA_m_EscapeSqlHodnota(string callaza_a_sHodnota)
        {
            if (callaza_a_sHodnota == null)
            {
                return null;
            }
            return callaza_a_sHodnota.Replace("'", "''");
        }
        #endregion

    }
}
