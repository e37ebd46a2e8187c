/*
 * Checks the values on this SAP Business One form before its record is saved, and handles
 * deleting, storno and journal processing for that record. The check methods read form items by
 * key, show a localized message from CALLAZA_Lang through the application's MessageBox for each
 * failure, and return false instead of throwing. CALLAZA_m_TestUdajovNaZaradeni calls
 * CALLAZA_m_TestCasovychObdobi for some COM and CUP combinations. SQL text is built by replacing
 * callaza_parameterN placeholders in template strings held in instance fields, then run through
 * CALLAZA_p_Bussiness. CALLAZA_m_SpracujZauctovanie does its writes inside a company transaction
 * that is committed on success and rolled back in its finally block otherwise.
 */
using System;

using SAPbouiCOM;
using SAPbobsCOM;

using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA_Form
    {
        #region [TEST]

        /// <summary>
        /// Testovanie udajov pred zaradenim
        /// </summary>
        /// <returns>True - udaje mozu byt zaradene</returns>
        private bool CALLAZA_m_TestUdajovNaZaradeni(string callaza_a_sStatusPohybu)
        {
            // Starts true and is only ever set to false, so a failing check shows its message
            // while the checks after it in the same branch still run. Several messages can appear
            // in one call, and the method returns false if any of them failed.
            bool callaza_l_bRet = true;
            // Declared outside the try so the finally block can dispose it. It is only assigned
            // when HCZ1 is Y and the status argument is also Y.
            CALLAZA_DataSupply callaza_l_dtPohyby = null;

            try
            {
                string callaza_l_sSposobOdpisovania = this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value;
                string callaza_l_sCiselnaRadakaOperacii = this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value;
                // CALLAZA_m_ParseDecimal turns the converted EVCMD text into a decimal. The result
                // is compared with EOCM for CUP 2 and for COM U, and must be above zero for every
                // COM except N.
                decimal callaza_l_dMnozstvo = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueConverted);
                decimal callaza_l_dSpotrebovaneMnozstvo = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted);

                //stavova oprava je dostupna iba pre tradicny sposob odpisovania - CUP = 7, COM = Z
                if (callaza_l_sCiselnaRadakaOperacii == "7" && (callaza_l_sSposobOdpisovania != "Z"))
                {
                    // The first three checks form one else-if chain ahead of the switch. Only the
                    // first one that matches reports, and when any of them matches, the switch and
                    // the HCZ1 checks are skipped entirely. Example: CUP 7 with COM R fails here
                    // with _10, and nothing else is tested.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_10");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    callaza_l_bRet = false;
                }
                //pri CUP = 2 a ide o zostatkovy koeficient musi byt mnozstvo rovne spotrebovanemu mnozstvu
                else if (callaza_l_sCiselnaRadakaOperacii == "2" && (callaza_l_dMnozstvo != callaza_l_dSpotrebovaneMnozstvo))
                {
                    // Decimals compare by value, so EVCMD 10.5 against EOCM 10.50 passes, while 10
                    // against 9 fails with _11.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_11");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    callaza_l_bRet = false;
                }
                else if (callaza_l_sSposobOdpisovania != "N" && callaza_l_dMnozstvo <= 0)
                {
                    // Zero or a negative EVCMD fails with _12 for any COM other than N. COM N may
                    // carry zero, and its CUP is checked in the switch below.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_12");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    callaza_l_bRet = false;
                }
                else
                {
                    // Checks that depend on COM. Cases R, J, A, B, E and Z each reject CUP 5 with
                    // their own message, and A, B and E also reject some COS values. Cases N, C
                    // and U instead list the CUP values they accept. Any other COM only runs the
                    // period check for CUP 3.
                    switch (callaza_l_sSposobOdpisovania)
                    {
                        //DP
                        case "R":
                            if (callaza_l_sCiselnaRadakaOperacii == "5")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_01");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRet = false;
                            }
                            break;
                        //DE
                        case "J":
                            if (callaza_l_sCiselnaRadakaOperacii == "5")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_09");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRet = false;
                            }
                            break;

                        //Degresivne
                        case "A":
                            if (callaza_l_sCiselnaRadakaOperacii == "5")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_02");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRet = false;
                            }
                            else
                            {
                                // COS is read only when CUP is not 5. COS 4, 5 or 6 fail here with
                                // _03.
                                String callaza_l_sCiselnaRacadaOSobitnehoOdpisu = this.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value;

                                if (callaza_l_sCiselnaRacadaOSobitnehoOdpisu == "4" || callaza_l_sCiselnaRacadaOSobitnehoOdpisu == "5"
                                    || callaza_l_sCiselnaRacadaOSobitnehoOdpisu == "6")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_03");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    callaza_l_bRet = false;
                                }
                            }
                            break;

                        //Degresivne DE
                        case "B":
                        case "E":
                            // This text goes into the %par1% token of messages _04 and _05: 15%
                            // for B and 20% for E. Only B and E reach this case, so the starting
                            // value is always overwritten.
                            string callaza_l_sPercentoDP = "";
                            if (callaza_l_sSposobOdpisovania == "B")
                                callaza_l_sPercentoDP = "15%";
                            else if (callaza_l_sSposobOdpisovania == "E")
                                callaza_l_sPercentoDP = "20%";

                            if (callaza_l_sCiselnaRadakaOperacii == "5")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_04");
                                // Replace fills every %par1% token in the loaded text. If the text
                                // has no such token, it is shown unchanged.
                                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sPercentoDP);
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRet = false;
                            }
                            else
                            {
                                String callaza_l_sCiselnaRacadaOSobitnehoOdpisu = this.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value;

                                // For B and E the rejected COS list also includes 11. Example: COM
                                // E with CUP 1 and COS 11 fails with _05 and shows 20% in the
                                // text.
                                if (callaza_l_sCiselnaRacadaOSobitnehoOdpisu == "4" ||
                                    callaza_l_sCiselnaRacadaOSobitnehoOdpisu == "5" ||
                                    callaza_l_sCiselnaRacadaOSobitnehoOdpisu == "6" ||
                                    callaza_l_sCiselnaRacadaOSobitnehoOdpisu == "11")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_05");
                                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sPercentoDP);
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    callaza_l_bRet = false;
                                }
                            }
                            break;

                        //rychly
                        case "Z":
                            if (callaza_l_sCiselnaRadakaOperacii == "5")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_06");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRet = false;
                            }
                            break;

                        //bez odpisov
                        case "N":
                            // COM N accepts only CUP 1, 3, 4 or 5. Example: CUP 2 fails with _07.
                            if (callaza_l_sCiselnaRadakaOperacii != "5" && callaza_l_sCiselnaRadakaOperacii != "4" &&
                                callaza_l_sCiselnaRadakaOperacii != "1" && callaza_l_sCiselnaRadakaOperacii != "3")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_07");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRet = false;
                            }
                            break;

                        //od casu obstarania odpisovat zostatkovu cenu v pevnych castkach podla doby aplik
                        case "C":
                            // COM C accepts CUP 1, 2, 3 or 4 and only then runs
                            // CALLAZA_m_TestCasovychObdobi. That method shows its own messages, so
                            // no message is added here when it fails.
                            if (callaza_l_sCiselnaRadakaOperacii != "3" && callaza_l_sCiselnaRadakaOperacii != "4" &&
                                callaza_l_sCiselnaRadakaOperacii != "1" && callaza_l_sCiselnaRadakaOperacii != "2")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_08");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRet = false;
                            }
                            else if (!this.CALLAZA_m_TestCasovychObdobi())
                            {
                                callaza_l_bRet = false;
                            }
                            break;

                        //od casu obstarania pri ostatnych osobitne odpisovacie koeficienty v %
                        case "U":
                            // COM U accepts CUP 1, 3 or 4 and, like CUP 2 in the chain above, also
                            // needs EVCMD exactly equal to EOCM (message _19).
                            if (callaza_l_sCiselnaRadakaOperacii != "1" && callaza_l_sCiselnaRadakaOperacii != "3" &&
                                callaza_l_sCiselnaRadakaOperacii != "4")
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_18");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRet = false;
                            }
                            else if (callaza_l_dMnozstvo != callaza_l_dSpotrebovaneMnozstvo)
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_19");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRet = false;
                            }
                            break;

                        default:
                            // For any COM not listed above, only CUP 3 triggers the period check.
                            // The && skips the call for every other CUP value.
                            if (callaza_l_sCiselnaRadakaOperacii == "3" && (!this.CALLAZA_m_TestCasovychObdobi()))
                            {
                                callaza_l_bRet = false;
                            }
                            break;
                    }



                    //prejdeme hodnoty pre Casove platne zmeny
                    if (this.CALLAZA_p_Items["CALLAZA_HCZ1"].CALLAZA_p_Value == "Y")
                    {
                        // When CALLAZA_HCZ1 is on, only methods R, A, B, E, Z, F, G and H are
                        // allowed, and only with COS "1" or "2". Any other method always fails
                        // with the same message _13.
                        switch (callaza_l_sSposobOdpisovania)
                        {
                            //odpisuje sa rovnomerne, degresivne
                            case "R":
                            case "A":
                            case "B":
                            case "E":
                            case "Z":
                            case "F":
                            case "G":
                            case "H":
                                // COS is read again here, independently of the switch above.
                                // Example: COM B with CUP 1 and COS 4 fails both there with _05
                                // and here with _13, so two messages appear. COM B with COS 1
                                // passes here.
                                string callaza_l_sCiselnaRadaOSobitnehoOdpisu = this.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value;
                                if (callaza_l_sCiselnaRadaOSobitnehoOdpisu != "1" && callaza_l_sCiselnaRadaOSobitnehoOdpisu != "2")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_13");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    callaza_l_bRet = false;
                                }
                                break;

                            default:
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_13");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                callaza_l_bRet = false;
                                break;
                        }

                        //kontrola, ci datum zaradenia nie je mensi nez datum obstarania
                        callaza_i_sDM_SelectCZZDP30aKontrolaDatumuObstarania = callaza_i_sDM_SelectCZZDP30aKontrolaDatumuObstarania.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        // The query's first value must be exactly the text 1, otherwise the check
                        // fails with _14.
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectCZZDP30aKontrolaDatumuObstarania) != "1")
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_14");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            callaza_l_bRet = false;
                        }

                        //kontrola neskorsich odpisovacich pohybov
                        string callaza_l_sCMD_SelectExistujuNeskorsiePohybyPOpravovanemPohybu = this.callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        // Placeholder 1 takes the first foreign key, 2 the primary key and 3 the
                        // converted EDZM value. The result goes into a local, so the template
                        // field keeps its placeholders for CALLAZA_m_StornoPohybu, which builds
                        // the same query.
                        callaza_l_sCMD_SelectExistujuNeskorsiePohybyPOpravovanemPohybu = callaza_l_sCMD_SelectExistujuNeskorsiePohybyPOpravovanemPohybu.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        callaza_l_sCMD_SelectExistujuNeskorsiePohybyPOpravovanemPohybu = callaza_l_sCMD_SelectExistujuNeskorsiePohybyPOpravovanemPohybu.Replace("callaza_parameter3", this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted);
                        // Any first value other than 0 fails with _15. CALLAZA_m_StornoPohybu
                        // requires the same query to return 0 before it proceeds.
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sCMD_SelectExistujuNeskorsiePohybyPOpravovanemPohybu) != "0")
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_15");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            callaza_l_bRet = false;
                        }

                        //Kontrola existencie nezauctovanych pohybov v pripade, ze bude pohyb zaradeny ako zauctovany
                        if (callaza_a_sStatusPohybu == "Y")
                        {
                            // Runs only when the caller passes Y as the status argument. Any other
                            // value skips these two checks.
                            this.callaza_i_sDM_SelectExistenciaNezauctOdpisovVAktFiskRoku = this.callaza_i_sDM_SelectExistenciaNezauctOdpisovVAktFiskRoku.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                            // The returned data supply is disposed in the finally block, on
                            // success and on exception alike.
                            callaza_l_dtPohyby = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sDM_SelectExistenciaNezauctOdpisovVAktFiskRoku);

                            // With no rows nothing is checked here. PocetUPU is tested before
                            // PocetUPD, so when both are 0 only _16 is shown.
                            if (callaza_l_dtPohyby.CALLAZA_p_Rows.Count > 0)
                            {
                                if (callaza_l_dtPohyby.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetUPU"].CALLAZA_p_Value == "0")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_16");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    callaza_l_bRet = false;
                                }
                                else if (callaza_l_dtPohyby.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetUPD"].CALLAZA_p_Value == "0")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovNaZaradeni_17");
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    callaza_l_bRet = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception counts as a failed check. Its message is shown with the form and
                // method name in front instead of being rethrown.
                callaza_l_bRet = false;
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TestUdajovNaZaradeni: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                if (callaza_l_dtPohyby != null)
                {
                    callaza_l_dtPohyby.Dispose();
                }
            }

            return callaza_l_bRet;
        }

        /// <summary>
        /// Runs up to two count checks against the callaza_i_sDM_SelectPocetCasovychObdobi
        /// template: one for CUP 3 using ECOOD and ECODO, one for COM C using EDCOO and EDCOD. A
        /// check that does not apply counts as passed. The result is true only if both pass, and
        /// each failure shows message _01 or _02 here.
        /// </summary>
        private bool CALLAZA_m_TestCasovychObdobi()
        {
            // Both flags start false and become true only on success or when their check does not
            // apply. An exception therefore leaves at least one flag false, and the method returns
            // false.
            bool callaza_l_bTestCOOD = false;
            bool callaza_l_bTestCODI = false;
            String callaza_l_sDO = "";
            String callaza_l_sOD = "";
            int callaza_l_iPocetCO = 0;
            String callaza_l_sCMD_SelectPocetCasovychObdobi;

            // Declared outside the try so the finally block can dispose it.
            CALLAZA_DataSupply callaza_l_dsPocetCO = null;

            try
            {
                // Only CUP 3 is checked here. Any other CUP value marks this half as passed.
                if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
                {
                    callaza_l_sOD = this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted;
                    callaza_l_sDO = this.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_ValueConverted;

                    callaza_l_iPocetCO = 1;
                    // Each call builds from the unchanged template field. Placeholder 2 gets the
                    // ECODO value and placeholder 3 the ECOOD value, in that order.
                    callaza_l_sCMD_SelectPocetCasovychObdobi = this.callaza_i_sDM_SelectPocetCasovychObdobi.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                    callaza_l_sCMD_SelectPocetCasovychObdobi = callaza_l_sCMD_SelectPocetCasovychObdobi.Replace("callaza_parameter2", callaza_l_sDO);
                    callaza_l_sCMD_SelectPocetCasovychObdobi = callaza_l_sCMD_SelectPocetCasovychObdobi.Replace("callaza_parameter3", callaza_l_sOD);
                    callaza_l_dsPocetCO = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sCMD_SelectPocetCasovychObdobi);

                    // If the query returns no rows, the flag stays false and no message is shown,
                    // so the method returns false without any message.
                    if (callaza_l_dsPocetCO.CALLAZA_p_Rows.Count > 0)
                    {
                        // At least one period (callaza_l_iPocetCO = 1) must fall within the range.
                        // For example, a count of 0 shows _01 and fails, while a count of 2
                        // passes.
                        if (this.CALLAZA_m_ParseInt(callaza_l_dsPocetCO.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value) >= callaza_l_iPocetCO)
                        {
                            callaza_l_bTestCOOD = true;
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestCasovychObdobi_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
                else
                {
                    callaza_l_bTestCOOD = true;
                }

                // This runs independently of the CUP 3 check. With CUP 3 and COM C both checks
                // apply, and both can show a message.
                if (this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "C")
                {
                    callaza_l_sOD = this.CALLAZA_p_Items["CALLAZA_EDCOO"].CALLAZA_p_ValueConverted;
                    callaza_l_sDO = this.CALLAZA_p_Items["CALLAZA_EDCOD"].CALLAZA_p_ValueConverted;

                    callaza_l_iPocetCO = 1;
                    callaza_l_sCMD_SelectPocetCasovychObdobi = this.callaza_i_sDM_SelectPocetCasovychObdobi.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                    callaza_l_sCMD_SelectPocetCasovychObdobi = callaza_l_sCMD_SelectPocetCasovychObdobi.Replace("callaza_parameter2", callaza_l_sDO);
                    callaza_l_sCMD_SelectPocetCasovychObdobi = callaza_l_sCMD_SelectPocetCasovychObdobi.Replace("callaza_parameter3", callaza_l_sOD);
                    callaza_l_dsPocetCO = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sCMD_SelectPocetCasovychObdobi);

                    if (callaza_l_dsPocetCO.CALLAZA_p_Rows.Count > 0)
                    {
                        // Same threshold of one as the CUP 3 check. A count of 0 shows _02 and
                        // leaves this flag false.
                        if (this.CALLAZA_m_ParseInt(callaza_l_dsPocetCO.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value) >= callaza_l_iPocetCO)
                        {
                            callaza_l_bTestCODI = true;
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestCasovychObdobi_02");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
                else
                {
                    callaza_l_bTestCODI = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is shown, not rethrown. The flags reached so far decide the
                // result.
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TestCasovychObdobi: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                if (callaza_l_dsPocetCO != null)
                {
                    callaza_l_dsPocetCO.Dispose();
                }
            }

            return callaza_l_bTestCOOD && callaza_l_bTestCODI;
        }

        /// <summary>
        /// Applies only when CUP is 1: EPDR must hold a nonzero value. Both a value that parses to
        /// zero and empty raw text fail with _01. Every other CUP value passes.
        /// </summary>
        private bool CALLAZA_m_TestPercentaRocnehoOdpisu()
        {
            bool callaza_l_bRet = true;

            if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "1")
            {
                // The zero test uses the converted value, while the emptiness test uses the raw
                // item value.
                if (this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EPDR"].CALLAZA_p_ValueConverted) == 0 || this.CALLAZA_p_Items["CALLAZA_EPDR"].CALLAZA_p_Value == "")
                {
                    callaza_l_bRet = false;
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestPercentaRocnehoOdpisu_01");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }

            return callaza_l_bRet;
        }
        #endregion  

        #region [EVENTS]

        /// <summary>
        /// Deletes the current record only when CALLAZA_m_GetStatusPohybu returns N for its primary
        /// key. Any other status shows _02 and nothing is deleted. The user confirms in a
        /// two-button box whose captions are cut from the message text.
        /// </summary>
        private void CALLAZA_m_VymazPohybZaradenie()
        {
            if (this.CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazPohybZaradenie_01");

                String callaza_l_sBtn2 = "";
                String callaza_l_sBtn1 = "";

                // The loaded text holds the message followed by two captions, each after a % sign:
                // the last segment is button 2 and the one before it is button 1. Example:
                // "Delete?%#Yes%#No" gives "Delete?", button 1 "&Yes" and button 2 "&No". The text
                // needs at least two % signs, or Substring(0, -1) throws.
                callaza_l_sBtn2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf('%') + 1).Replace('#', '&');
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf('%'));

                callaza_l_sBtn1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf('%') + 1).Replace('#', '&');
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf('%'));

                // MessageBox returns the number of the pressed button. Only button 1 leads to the
                // delete.
                if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_l_sBtn1, callaza_l_sBtn2, "") == 1)
                {
                    // The primary key goes first and the first foreign key second, both parsed to
                    // int.
                    this.CALLAZA_m_DeleteZaradenieDM(this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));   
                    
                    // Only one parent form is refreshed, and FDPDM takes precedence over FDPPM.
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                    }

                    // The form closes only after a confirmed delete. On any other button it stays
                    // open unchanged.
                    this.CALLAZA_p_SboForm.Close();
                }                
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazPohybZaradenie_02");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Opens the CALLAZA_FDPUC form with CALLAZA_p_Storno set, but only after checks pass in
        /// this order: CALLAZA_m_JeZauctovanieZaradenie, CALLAZA_m_KontrolaDatumuZaradenia with
        /// argument 1, a zero count from the later-records query, a zero count from the second
        /// query, and the oJournalEntries permission. A failed permission check shows no message
        /// here.
        /// </summary>
        private void CALLAZA_m_StornoPohybu()
        {
            string callaza_l_sSQL = "";
            string callaza_l_sMsg = "";
            try
            {
                if (this.CALLAZA_m_JeZauctovanieZaradenie(out callaza_l_sMsg))
                {
                    // Reached only when the first check passed. If this check fails, the message
                    // it returned through its out argument is shown. If the first check fails, _03
                    // is shown and its out text is not used.
                    if (this.CALLAZA_m_KontrolaDatumuZaradenia(out callaza_l_sMsg, 1))
                    {
                        //kontrola, ci neexistuje novsi nez opravovany pohyb
                        callaza_l_sSQL = this.callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        callaza_l_sSQL = callaza_l_sSQL.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        callaza_l_sSQL = callaza_l_sSQL.Replace("callaza_parameter3", this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted);

                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQL) == "0")
                        {
                            // This template gets placeholder 2 (primary key), and placeholder 4 is
                            // replaced by --, which starts a SQL line comment. Whatever follows it
                            // on that line of the template is therefore ignored. Placeholders 1
                            // and 3 are not replaced here.
                            callaza_l_sSQL = this.callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            callaza_l_sSQL = callaza_l_sSQL.Replace("callaza_parameter4", "--");
                            if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQL) == "0")
                            {
                                if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    // The freeze is lifted and the form updated in the finally
                                    // block on every path, including those that never froze it.
                                    this.CALLAZA_p_SboForm.Freeze(true);
                                    // The new form is created with this form passed in, and kept
                                    // in callaza_i_clsFDPUC. Its storno flag is set only after
                                    // creation.
                                    this.callaza_i_clsFDPUC = (CALLAZA_FDPUC)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                                    callaza_i_clsFDPUC.CALLAZA_p_Storno = true;
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_02");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sMsg, 1, "", "", "");
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                // Unlike the check methods, exceptions here are wrapped with the form and method
                // name and rethrown to the caller.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }

        #endregion        

        /// <summary>
        /// Fills form items from the first row of the query for the given ID. Each column of that
        /// row is written to the item whose key equals the column name, and a value of exactly 0
        /// becomes empty text. When the query returns no rows, no item changes.
        /// </summary>
        private void CALLAZA_m_VyplnSablonuPredkontacie(String callaza_a_sTriedaID)
        {
            // The account segment separator is removed first. Example: with separator "-", the ID
            // 501-00 becomes 50100 before it goes into the query.
            callaza_a_sTriedaID = callaza_a_sTriedaID.Replace(this.CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator, "");

            // Single quotes are doubled so the ID stays inside a SQL string literal. Example: O'K
            // becomes O''K.
            String callaza_l_sCMD_SelectPredkontacia = this.callaza_i_sDM_SelectPredkontacia.Replace("callaza_parameter", callaza_a_sTriedaID.Replace("'", "''"));

            CALLAZA_DataSupply callaza_l_dtPredkontacie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sCMD_SelectPredkontacia);

            if (callaza_l_dtPredkontacie.CALLAZA_p_Rows.Count > 0)
            {
                CALLAZA_Row callaza_l_oRow = callaza_l_dtPredkontacie.CALLAZA_p_Rows[0];
                String callaza_l_sHodnota;

                // Each column name is used as an item key, so the query's columns decide which
                // items are filled.
                foreach (CALLAZA_Column callaza_l_oColumn in callaza_l_oRow.CALLAZA_p_Columns)
                {
                    callaza_l_sHodnota = callaza_l_oRow.CALLAZA_p_Columns[callaza_l_oColumn].CALLAZA_p_Value;

                    // Only the exact text 0 is blanked. Values such as 0.00 or 00 are written as
                    // they are.
                    if (callaza_l_sHodnota == "0")
                        callaza_l_sHodnota = String.Empty;

                    this.CALLAZA_p_Items[callaza_l_oColumn.CALLAZA_p_Name].CALLAZA_p_Value = callaza_l_sHodnota;
                }
            }

            callaza_l_dtPredkontacie.Dispose();
        }

        /// <summary>
        /// Sets EMD, EDAL, EMDO and EDO to empty text. No other item is touched.
        /// </summary>
        private void CALLAZA_m_VymazPredkontacie()
        {
            this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = String.Empty;
            this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = String.Empty;
            this.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value = String.Empty;
            this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = String.Empty;
        }

        /// <summary>
        /// Marks EMD and EDAL mandatory, runs CALLAZA_m_NastavenieUctov, then works inside a
        /// company transaction. On the normal path it sets the flag and lock and commits. When
        /// callaza_a_bStorno is true it runs CALLAZA_m_KopirujDoStornovanych, and only if that
        /// returns true deletes the record and commits. It returns true only after one of these two
        /// commits.
        /// </summary>
        public bool CALLAZA_m_SpracujZauctovanie(Boolean callaza_a_bCostingCodeMD, Boolean callaza_a_bCostingCodeDAL, Boolean callaza_a_bProjectCodeMD, Boolean callaza_a_bProjectCodeDAL, String callaza_a_sRef1, Boolean callaza_a_bStorno, int callaza_a_iSeries, String callaza_a_sDatum, String callaza_a_sRef3)
        {
            bool callaza_l_bRes = false;

            try
            {
                // These stay mandatory after the method returns, whatever the outcome.
                this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
                this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;

                if (this.CALLAZA_m_NastavenieUctov(out this.callaza_i_sErrMsg))
                {
                    // From here on, every path without a commit ends in the rollback in the
                    // finally block.
                    this.CALLAZA_p_SboCompany.StartTransaction();          

                    // The journal step runs only when callaza_i_sDM_ObstaravaciaCena parses to a
                    // nonzero value. With zero, the flag and lock updates still run. Date and Ref3
                    // are passed by ref, but their changed values are not read again here.
                    if (this.CALLAZA_m_ParseDecimal(this.callaza_i_sDM_ObstaravaciaCena) != 0)
                    {
                        this.CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD, callaza_a_bCostingCodeDAL, callaza_a_bProjectCodeMD, callaza_a_bProjectCodeDAL, callaza_a_sRef1, callaza_a_bStorno, callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);
                    }               

                    if (!callaza_a_bStorno)
                    {
                        if (this.CALLAZA_p_AddOn.CALLAZA_p_Riesenie2039)
                        {
                            this.CALLAZA_m_UpdatePriznakZauctovania();
                        }
                        else
                        {
                            this.CALLAZA_m_NastavPriznakZauctovania();
                        }                    

                        this.CALLAZA_m_UpdateLockObstaranie();

                        // The commit comes before the form updates, so an exception while updating
                        // the form no longer undoes the saved data. It still reaches the caller as
                        // a wrapped exception.
                        if (this.CALLAZA_p_SboCompany.InTransaction)
                        {
                            this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        }

                        callaza_l_bRes = true;

                        // The check box takes "Y" (its val_on).
                        this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";

                        // After the commit the items switch to their posted state and the form is
                        // put in OK mode.
                        this.CALLAZA_m_SetItemsEnableZauctovane();

                        this.CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;

                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                        {
                            this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        }
                        else if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                        }
                    }
                    else
                    {
                        //sktopirujem udaje o pohybe a ulozim do tabulky stornovane zaradenia
                        if (this.CALLAZA_m_KopirujDoStornovanych(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
                        {
                            //vymazem povodny pohyb
                            this.CALLAZA_m_DeleteZaradenieDM(this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

                            // The commit happens only when the copy returned true. If it returned
                            // false, nothing is deleted or committed, the method returns false,
                            // and the finally block rolls back everything since StartTransaction,
                            // including the journal step.
                            if (this.CALLAZA_p_SboCompany.InTransaction)
                            {
                                this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                            }

                            callaza_l_bRes = true;

                            if (this.CALLAZA_p_ParentFormFDPDM != null)
                            {
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            }
                            else if (this.CALLAZA_p_ParentFormFDPPM != null)
                            {
                                this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                            }

                            // The form closes after a successful storno, once the parent has been
                            // refreshed.
                            this.CALLAZA_p_SboForm.Close();
                        }
                    }
                }
                else
                {
                    // The account settings failed. The message comes from
                    // CALLAZA_m_NastavenieUctov and no transaction has been started.
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

            }
            catch (Exception ex)
            {
                // The finally block still runs before this exception leaves, rolling back any
                // transaction that is still open.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + ex.Message);
            }
            finally
            {
                // Rolls back whenever a transaction is still open: after an exception, or when the
                // storno copy did not succeed.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return callaza_l_bRes;
        }
    }
}
