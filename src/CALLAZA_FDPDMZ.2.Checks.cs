/*
 * Validates field combinations on this form and handles deleting a movement, reversing it and
 * filling template fields. The main check reads the COM and CUP values and two decimal amounts,
 * runs an ordered chain of rules and, for some branches, calls the period check, which counts rows
 * returned by a period query. Queries are built from SQL text held in instance fields by replacing
 * "callaza_parameterN" placeholders with form values, mostly the first foreign-key item and the
 * primary key. Each failed rule shows a localized message from CALLAZA_Lang and makes its method
 * return false. The delete and reversal methods first check the record's state through queries,
 * then delete it or open the posting form.
 */
using System;
using SAPbouiCOM;
using CALLAZA.DataTransfer;
using CALLAZA.Base;
using CALLAZA.GE;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA_Form
    {
        /// <summary>
        /// Returns true unless some rule fails. The first three rules form an else-if chain, so
        /// only the first match is reported and the switch on COM is skipped. After the switch, the
        /// HCZ1 block runs several independent checks, so one call can show several messages. The
        /// parameter adds the posting-count checks only when it is "Y".
        /// </summary>
        private bool CALLAZA_m_TestUdajovNaZaradeni(string callaza_a_sStatusPohybu)
        {
            // Starts true, and every failing branch sets it to false, so one failed rule anywhere
            // makes the result false even when later checks pass.
            bool callaza_l_bRV = true;
            // Declared outside the try so the finally block can dispose it. It stays null unless
            // HCZ1 is "Y" and the parameter is "Y".
            CALLAZA_DataSupply callaza_l_clsDSPocetUPU = null;
            try
            {
                string callaza_l_sZZ = CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value;
                string callaza_l_sSZ = CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value;
                // Both amounts are parsed from their converted values. They are compared for
                // equality in the CUP "2" and COM "U" rules, and EVCMD must be positive unless COM
                // is "N".
                decimal callaza_l_dEDZM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueConverted);
                decimal callaza_l_dODZM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted);

                // Example: CUP "2", COM "R", EVCMD 100 and EOCM 90 skip the first rule, match the
                // second, show message _11 and return false without reaching the switch or the
                // HCZ1 block.
                if (callaza_l_sSZ == "7" && callaza_l_sZZ != "Z")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_10");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    callaza_l_bRV = false;
                }
                else if (callaza_l_sSZ == "2" && callaza_l_dEDZM != callaza_l_dODZM)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_11");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    callaza_l_bRV = false;
                }
                else if (callaza_l_sZZ != "N" && callaza_l_dEDZM <= 0)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_12");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    callaza_l_bRV = false;
                }
                else
                {
                    // Each case allows or rejects CUP values for its COM. CUP "5" is rejected for
                    // R, J, A, B, E and Z. N accepts only 1, 3, 4 and 5, C accepts 1 to 4, and U
                    // accepts 1, 3 and 4. Every other COM value only runs the period check, and
                    // only when CUP is "3".
                    switch (callaza_l_sZZ)
                    {
                        case "R":
                            if (callaza_l_sSZ == "5")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_01");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRV = false;
                            }
                            break;
                        case "J":
                            if (callaza_l_sSZ == "5")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_09");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRV = false;
                            }
                            break;
                        case "A":
                            if (callaza_l_sSZ == "5")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_02");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRV = false;
                            }
                            else
                            {
                                // COS is read only when CUP is not "5". For A, the COS values 4, 5
                                // and 6 are rejected with message _03.
                                string callaza_l_sZOS = CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value;

                                if (callaza_l_sZOS == "4" || callaza_l_sZOS == "5" || callaza_l_sZOS == "6")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_03");
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    callaza_l_bRV = false;
                                }
                            }
                            break;
                        case "B":
                        case "E":
                            // B and E share one branch. The percentage text is substituted for
                            // %par1% in messages _04 and _05, so one template serves both.
                            // Example: COM "E" with CUP "5" shows _04 with "20%" in place of
                            // %par1%.
                            string callaza_l_sOdpisovanaVyska = "";
                            if (callaza_l_sZZ == "B")
                                callaza_l_sOdpisovanaVyska = "15%";
                            else if (callaza_l_sZZ == "E")
                                callaza_l_sOdpisovanaVyska = "20%";

                            if (callaza_l_sSZ == "5")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_04");
                                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sOdpisovanaVyska);
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRV = false;
                            }
                            else
                            {
                                string callaza_l_sZOS = CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value;

                                // Unlike the A case, B and E also reject COS "11".
                                if (callaza_l_sZOS == "4" || callaza_l_sZOS == "5" || callaza_l_sZOS == "6" || callaza_l_sZOS == "11")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_05");
                                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sOdpisovanaVyska);
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    callaza_l_bRV = false;
                                }
                            }
                            break;
                        case "Z":
                            if (callaza_l_sSZ == "5")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_06");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRV = false;
                            }
                            break;
                        case "N":
                            if (callaza_l_sSZ != "5" && callaza_l_sSZ != "4" && callaza_l_sSZ != "1" && callaza_l_sSZ != "3")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_07");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRV = false;
                            }
                            break;
                        case "C":
                            // For C the period check runs only after CUP passes. That check shows
                            // its own message, so none is added here.
                            if (callaza_l_sSZ != "3" && callaza_l_sSZ != "4" && callaza_l_sSZ != "1" && callaza_l_sSZ != "2")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_08");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRV = false;
                            }
                            else if (!CALLAZA_m_TestCasovychObdobi())
                                callaza_l_bRV = false;
                            break;
                        case "U":
                            if (callaza_l_sSZ != "1" && callaza_l_sSZ != "3" && callaza_l_sSZ != "4")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_18");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRV = false;
                            }
                            else if (callaza_l_dEDZM != callaza_l_dODZM)
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_19");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRV = false;
                            }
                            break;
                        default:
                            // Covers F, G, H and any other COM value. With CUP "3", the period
                            // check validates the ECOOD and ECODO range.
                            if (callaza_l_sSZ == "3")
                            {
                                if (!CALLAZA_m_TestCasovychObdobi())
                                    callaza_l_bRV = false;
                            }
                            break;
                    }

                    // Runs whatever the switch decided, so its messages add to any already shown.
                    // With HCZ1 "Y", COM must be one of the listed values and COS must be "1" or
                    // "2".
                    if (CALLAZA_p_Items["CALLAZA_HCZ1"].CALLAZA_p_Value == "Y")
                    {
                        switch (callaza_l_sZZ)
                        {
                            case "A":
                            case "B":
                            case "E":
                            case "F":
                            case "G":
                            case "H":
                            case "R":
                            case "Z":
                                string callaza_l_sZOS = CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value;

                                if (callaza_l_sZOS != "1" && callaza_l_sZOS != "2")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_13");
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    callaza_l_bRV = false;
                                }
                                break;
                            // Any COM outside the list, including C, J, N and U, always fails here
                            // with the same message _13.
                            default:
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_13");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRV = false;
                                break;
                        }

                        // The query is filled with the first foreign-key value, and its first
                        // value must be exactly "1"; anything else adds message _14.
                        callaza_i_sDM_SelectCZZDP30aKontrolaDatumuObstarania = callaza_i_sDM_SelectCZZDP30aKontrolaDatumuObstarania.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        string callaza_l_sRV = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectCZZDP30aKontrolaDatumuObstarania);

                        if(callaza_l_sRV!="1")
                        { 
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_14");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            callaza_l_bRV = false;
                        }

                        // Placeholders are filled on a local copy: 1 is the foreign key, 2 the
                        // primary key and 3 the converted EDZM value. A first value other than "0"
                        // fails with _15. The reversal method builds the same query the same way.
                        string callaza_l_sSD = callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        callaza_l_sSD = callaza_l_sSD.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        callaza_l_sSD = callaza_l_sSD.Replace("callaza_parameter3", CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted);
                        callaza_l_sRV = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSD);

                        if (callaza_l_sRV != "0")
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_15");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            callaza_l_bRV = false;
                        }

                        // Runs only when the caller passes "Y". It reads the first row's PocetUPU
                        // and then PocetUPD column. A "0" in PocetUPU gives _16, and PocetUPD is
                        // then not checked. When the query returns no rows, nothing is reported.
                        if (callaza_a_sStatusPohybu == "Y")
                        {
                            callaza_i_sDM_SelectExistenciaNezauctOdpisovVAktFiskRoku = callaza_i_sDM_SelectExistenciaNezauctOdpisovVAktFiskRoku.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                            callaza_l_clsDSPocetUPU = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectExistenciaNezauctOdpisovVAktFiskRoku);

                            if (callaza_l_clsDSPocetUPU.CALLAZA_p_Rows.Count > 0)
                            {
                                if (callaza_l_clsDSPocetUPU.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetUPU"].CALLAZA_p_Value == "0")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_16");
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    callaza_l_bRV = false;
                                }
                                else if (callaza_l_clsDSPocetUPU.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetUPD"].CALLAZA_p_Value == "0")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_17");
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    callaza_l_bRV = false;
                                }
                            }
                        }

                    }      
                }

                // Returning from inside the try still runs the finally block, so the data supply
                // is disposed on this path too.
                return callaza_l_bRV;
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing item or column key, becomes a message with the
                // form and method name and a false result, so callers treat it as a failed
                // validation.
                callaza_l_bRV = false;
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_TestUdajovNaZaradeni: " + ex.Message, 1, "", "", "");
                return callaza_l_bRV;
            }
            finally
            {
                if (callaza_l_clsDSPocetUPU != null)
                    callaza_l_clsDSPocetUPU.Dispose();
            }
        }

        /// <summary>
        /// Checks up to two date ranges with the same count query. The CUP "3" range uses ECOOD and
        /// ECODO, and the COM "C" range uses EDCOO and EDCOD. A range that does not apply counts as
        /// passed. For a range that applies, the first column of the first row must be at least 1.
        /// </summary>
        private bool CALLAZA_m_TestCasovychObdobi()
        {
            // Both flags start false. If a query for an applicable range returns no rows, its flag
            // stays false and no message is shown, so the method fails silently.
            bool callaza_l_bRV = false;
            bool callaza_l_bRVObstaravania = false;

            string callaza_l_sParDatumOd = "";
            string callaza_l_sParDatum1 = "";
            // The required minimum count. One counted row is enough for a range to pass.
            int callaza_l_iPocet = 1;
            string callaza_l_sDM = null;
            CALLAZA_DataSupply callaza_l_clsDS = null;

            try
            {
                if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
                {
                    callaza_l_sParDatumOd = CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted;
                    callaza_l_sParDatum1 = CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_ValueConverted;
                    callaza_l_iPocet = 1;

                    // Placeholder 2 receives the value in callaza_l_sParDatum1 and placeholder 3
                    // the value in callaza_l_sParDatumOd, with the foreign key as placeholder 1.
                    callaza_l_sDM = callaza_i_sDM_SelectPocetCasovychObdobi.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                    callaza_l_sDM = callaza_l_sDM.Replace("callaza_parameter2", callaza_l_sParDatum1);
                    callaza_l_sDM = callaza_l_sDM.Replace("callaza_parameter3", callaza_l_sParDatumOd);

                    callaza_l_clsDS = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sDM);

                    if (callaza_l_clsDS.CALLAZA_p_Rows.Count > 0)
                    {
                        // Example: a first column of "0" gives 0 < 1, so message _01 is shown and
                        // the flag stays false.
                        if (CALLAZA_m_ParseInt(callaza_l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value) >= callaza_l_iPocet)
                            callaza_l_bRV = true;
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestCasovychObdobi_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }

                    }
                }
                else
                    callaza_l_bRV = true;

                // This second range check runs even when the first one failed, so both messages
                // can appear in one call.
                if (CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "C")
                {
                    callaza_l_sParDatumOd = CALLAZA_p_Items["CALLAZA_EDCOO"].CALLAZA_p_ValueConverted;
                    callaza_l_sParDatum1 = CALLAZA_p_Items["CALLAZA_EDCOD"].CALLAZA_p_ValueConverted;
                    callaza_l_iPocet = 1;

                    callaza_l_sDM = callaza_i_sDM_SelectPocetCasovychObdobi.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                    callaza_l_sDM = callaza_l_sDM.Replace("callaza_parameter2", callaza_l_sParDatum1);
                    callaza_l_sDM = callaza_l_sDM.Replace("callaza_parameter3", callaza_l_sParDatumOd);

                    callaza_l_clsDS = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sDM);

                    if (callaza_l_clsDS.CALLAZA_p_Rows.Count > 0)
                    {
                        if (CALLAZA_m_ParseInt(callaza_l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value) >= callaza_l_iPocet)
                            callaza_l_bRVObstaravania = true;
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestCasovychObdobi_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
                else
                    callaza_l_bRVObstaravania = true;

                // Both flags are already computed, so the non-short-circuit & only combines them.
                // Example: the CUP "3" range passes and the COM "C" range fails, giving true &
                // false = false.
                return callaza_l_bRV & callaza_l_bRVObstaravania;
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_TestCasovychObdobi: " + ex.Message, 1, "", "", "");
                // The second flag is set only at the end of the try, so an exception almost always
                // produces false here.
                return callaza_l_bRV & callaza_l_bRVObstaravania;
            }
            finally
            {
                if(callaza_l_clsDS!=null)
                    callaza_l_clsDS.Dispose();
            }
        }

        /// <summary>
        /// Only CUP "1" requires a value in EPDR. The check fails when the parsed value is zero or
        /// the raw value is empty. Example: EPDR "0" shows message _01 and returns false; any other
        /// CUP returns true without checking.
        /// </summary>
        private bool CALLAZA_m_TestPercentaRocnehoOdpisu()
        {
            bool callaza_l_bRV = true;

            if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "1")
            {
                if ((CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPDR"].CALLAZA_p_ValueConverted) == 0) || (CALLAZA_p_Items["CALLAZA_EPDR"].CALLAZA_p_Value == ""))
                {
                    callaza_l_bRV = false;
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestPercentaRocnehoOdpisu_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            return callaza_l_bRV;
        }

        private void CALLAZA_m_VymazPohybZaradenie()
        {
            // Deletion is offered only when the status for this primary key is "N"; any other
            // status shows _02 instead.
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazPohybZaradenie_01");

                // The message text carries two button captions after "%" separators, and "#"
                // becomes "&" in each caption. Example: "Text%#Yes%#No" gives button 2 "&No",
                // button 1 "&Yes" and text "Text". The text needs at least two "%"; with none,
                // LastIndexOf returns -1 and Substring(0, -1) throws.
                string callaza_l_sButton2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));//odrezem         

                string callaza_l_sButton1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));//odrezem   

                // MessageBox returns 1 for the first button. Only that choice deletes the record,
                // using the primary key and the first foreign key parsed as integers.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_l_sButton1, callaza_l_sButton2, "") == 1)
                {
                    //Vymzanie
                    CALLAZA_m_DeleteZaradenieDM(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

                    // Only one parent is refreshed, and FDPDM takes precedence over FDPPM. The
                    // refresh happens before this form closes.
                    if (CALLAZA_p_ParentFormFDPDM != null)
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                        CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();

                    CALLAZA_p_SboForm.Close();
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazPohybZaradenie_02");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        private void CALLAZA_m_StornoPohybu()
        {
            string callaza_l_sChybaTEXT = "";

            string callaza_l_sDM = "";

            try
            {
                // The reversal passes through a chain of checks, each with its own message on
                // failure, before opening the posting form. The first out text is never shown;
                // message _03 is used instead.
                if (CALLAZA_m_JeZauctovanieZaradenie(out callaza_l_sChybaTEXT))
                {
                    // When the date check fails, its own out text is shown directly to the user.
                    if (CALLAZA_m_KontrolaDatumuZaradenia(out callaza_l_sChybaTEXT, 1))  //kontrola datumu (podla zauctovania zaradenia)
                    {
                        callaza_l_sDM = callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        callaza_l_sDM = callaza_l_sDM.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        callaza_l_sDM = callaza_l_sDM.Replace("callaza_parameter3", CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted);

                        // The same later-movements query as in the main check. Only "0", meaning
                        // none found, lets the reversal continue; otherwise message _01 is shown.
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sDM) == "0")
                        {
                            // This query uses only placeholders 2 and 4, with the posting type
                            // fixed at "5".
                            callaza_l_sDM = callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            callaza_l_sDM = callaza_l_sDM.Replace("callaza_parameter4", "5");//TypZauctovania

                            if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sDM) == "0")
                            {
                                // If the permission check returns false, this method shows nothing
                                // further and the form is not opened.
                                if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))//overenie opravnenia volat zauctovanie z prechodu z AZ
                                {
                                    // Freeze happens only on this path, but the finally block
                                    // always unfreezes and updates the form, including on paths
                                    // that never froze it.
                                    CALLAZA_p_SboForm.Freeze(true);

                                    // The posting form is created with this form as its parent,
                                    // and the reversal flag is set on it right after creation.
                                    callaza_i_clsFDPUC = (CALLAZA_FDPUC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                                    callaza_i_clsFDPUC.CALLAZA_p_Storno = true;
                                }
                            }
                            else
                            { 
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_02");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sChybaTEXT, 1, "", "", "");
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
                return;
            }
            catch (Exception ex)
            {
                // The exception is rethrown with the form and method name added. The finally block
                // still unfreezes the form first.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }


        /// <summary>
        /// Fills fields from the first row of the query for the given ID. The account-segment
        /// separator is removed from the ID before substitution. Each column name is used as an
        /// item key, and "0" is written as empty. When the query returns no rows, no field changes.
        /// </summary>
        private void CALLAZA_m_VyplnSablonuPredkontacie(string callaza_a_sTriedaID)
        {
            callaza_a_sTriedaID = callaza_a_sTriedaID.Replace(CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator, "");

            // The template has a single "callaza_parameter" placeholder. Example: with "-" as the
            // separator, the ID "5-01" becomes "501" before it goes into the query.
            string callaza_l_sDM = callaza_i_sDM_SelectPredkontacia.Replace("callaza_parameter", callaza_a_sTriedaID);
            CALLAZA_DataSupply callaza_l_clsDS = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sDM);

            if (callaza_l_clsDS.CALLAZA_p_Rows.Count > 0)
            {
                CALLAZA_Row callaza_l_clsRow = callaza_l_clsDS.CALLAZA_p_Rows[0];

                foreach (CALLAZA_Column callaza_l_clsColumn in callaza_l_clsRow.CALLAZA_p_Columns)
                {
                    string callaza_l_sZaznam = callaza_l_clsRow.CALLAZA_p_Columns[callaza_l_clsColumn].CALLAZA_p_Value;

                    if (callaza_l_sZaznam == "0")
                        callaza_l_sZaznam = string.Empty;

                    // Column names in the query result must match item IDs on this form for the
                    // values to land in the right fields.
                    CALLAZA_p_Items[callaza_l_clsColumn.CALLAZA_p_Name].CALLAZA_p_Value = callaza_l_sZaznam;
                }
            }

            // The data supply is disposed after the loop, whether or not a row was found.
            callaza_l_clsDS.Dispose();
        }

        private void CALLAZA_m_VymazPredkontacie()
        {
            // Resets the four fields to empty, the same value the fill method writes for zero
            // values.
            CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = string.Empty;
        }
    }
}
