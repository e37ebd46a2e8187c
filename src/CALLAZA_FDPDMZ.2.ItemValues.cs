/*
 * Keeps price, date, group and depreciation-period fields on this form consistent with each other.
 * Prices move between the EVCMD and EVCDS fields through the EKURZ rate. The EOSOD, EUPOD and
 * EOMOD dates are tied to EDZM, and a COS group value is checked against the combo's valid values.
 * The depreciation period in EDOR is looked up from the COS and COM values. The group and period
 * paths share callaza_i_bVypocetNevyhnutny, a flag that, once set, keeps HBPO unchecked and
 * disabled. It is never cleared here.
 */
using SAPbobsCOM;
using SAPbouiCOM;
using System;
using System.Data.SqlClient;
using System.Drawing;
using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Prepočíta cenu zo vstupnej ceny
        /// </summary>
        /// <param name="callaza_a_sVstupnaCena">Hodnota vstupnej ceny</param>
        private void CALLAZA_m_VypocitajCenu(String callaza_a_sVstupnaCena)
        {
            // Any failure in parsing, rounding or writing a field is rethrown with the message
            // text only, prefixed by the form name and method name so the caller can see where it
            // arose.
            try
            {
                // The EKURZ rate is parsed once and used as the divisor in the FM direction and as
                // the multiplier in the SM direction.
                Decimal callaza_v_dPocetMI = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted);
                Decimal callaza_v_dVcm = 0;

                Decimal callaza_v_dVysledok = 0;

                // The argument picks the direction. FM derives EVCDS from EVCMD, and SM derives
                // EVCMD from EVCDS. Any other value leaves both fields untouched.
                switch (callaza_a_sVstupnaCena)
                {
                    case "FM"://Vstupná cena MENA
                        callaza_v_dVcm = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EVCMD").CALLAZA_p_ValueConverted);

                        //Vstupná cena Kč = Vstupná cena MENA / Kurz
                        if (callaza_v_dPocetMI != Decimal.Zero)
                        {
                            // The division happens only for a nonzero rate. With a zero rate,
                            // EVCDS is set to 0 instead of throwing DivideByZeroException. For
                            // example, 1000 / 25 = 40, which is then rounded to
                            // callaza_i_iAccuracy places.
                            callaza_v_dVysledok = callaza_v_dVcm / callaza_v_dPocetMI;
                            callaza_v_dVysledok = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_v_dVysledok, callaza_i_iAccuracy);
                        }

                        // The result is written with Decimal.ToString, so its text follows the
                        // current culture's number format before the item converts it.
                        CALLAZA_p_Items.Item("CALLAZA_EVCDS").CALLAZA_p_ValueConverted = callaza_v_dVysledok.ToString();

                        break;
                    case "SM"://Vstupná cena Kč
                        callaza_v_dVcm = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EVCDS").CALLAZA_p_ValueConverted);

                        //Vstupná cena MENA = Vstupná cena Kč * Kurz
                        callaza_v_dVysledok = callaza_v_dVcm * callaza_v_dPocetMI;
                        callaza_v_dVysledok = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_v_dVysledok, callaza_i_iAccuracy);

                        // This writes the source field's opposite number, so calling with FM and
                        // then SM reproduces EVCMD only up to the rounding done in each step.
                        CALLAZA_p_Items.Item("CALLAZA_EVCMD").CALLAZA_p_ValueConverted = callaza_v_dVysledok.ToString();

                        break;
                    default:
                        break;
                }
            }
            catch (Exception callaza_v_Exc)
            {
                // Only the inner message is carried into the new exception, together with the
                // location prefix.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + callaza_v_Exc.Message);
            }
        }

        /// <summary>
        /// Nastaví hodnotu item položky
        /// </summary>
        /// <param name="callaza_a_sItemUID">Položka, ktorej hodnota sa má nastaviť</param>
        /// <param name="callaza_a_sValueConvert">Textová hodnota konvertovaná</param>
        /// <param name="callaza_a_bConverted">TRUE = zabezpečí konvertovanie hodnoty z SAP formátu</param>
        /// <param name="callaza_a_sErrMsg">Chybová hodnota v prípade chyby</param>
        /// <returns>TRUE ak bola hodnota skupiny platná</returns>
        public bool CALLAZA_m_NastavItemValue(String callaza_a_sItemUID, String callaza_a_sValueConvert, bool callaza_a_bConverted, out String callaza_a_sErrMsg)
        {
            // The flag becomes true only in the COS branch when the value is found. The date
            // branches and unknown item IDs return false even after writing a value.
            bool callaza_v_bIsValid = false;
            // The out message stays empty on every path except an invalid COS value.
            callaza_a_sErrMsg = "";
            String callaza_v_sDm;
            String callaza_v_sPzaU;
            DateTime callaza_v_DatumUzivatel;
            try
            {
                switch (callaza_a_sItemUID)
                {
                    // When HPZAU is "Y", the given date is kept unless it is earlier than EDZM, in
                    // which case EDZM's text replaces it. When HPZAU is anything else, EDZM is
                    // copied and the given value is ignored. The EUPOD and EOMOD branches follow
                    // the same steps.
                    case "CALLAZA_EOSOD":
                        if (CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value == "Y")
                        {
                            callaza_v_sPzaU = "";
                            // The value must be in SQL format before CALLAZA_m_ParseDateTime runs.
                            // Callers passing SAP-formatted text need callaza_a_bConverted set to
                            // true.
                            if (callaza_a_bConverted)//zabezpeci konvertovanie hodnoty z SAP formatu
                            {
                                callaza_a_sValueConvert = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sValueConvert, "", CALLAZA_p_SboCompany);
                            }

                            DateTime callaza_v_DatumSystem = CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(callaza_a_sValueConvert);
                            // EDZM's converted value is parsed without the SAP-to-SQL step, so it
                            // must already be in a form CALLAZA_m_ParseDateTime accepts.
                            callaza_v_sPzaU = CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted;
                            callaza_v_DatumUzivatel = CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(callaza_v_sPzaU);

                            // With equal dates the given value is kept. Only a strictly earlier
                            // date is raised to EDZM.
                            if (callaza_v_DatumSystem < callaza_v_DatumUzivatel)
                            {
                                // The item receives EDZM's text as stored, not a reformatted
                                // DateTime.
                                callaza_a_sValueConvert = CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted;
                            }
                        }
                        else
                        {
                            // With HPZAU not "Y", the argument is discarded, so the item ends up
                            // equal to EDZM.
                            callaza_a_sValueConvert = CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted;
                        }
                        // The write happens on both paths, so this item always ends up holding
                        // either the checked value or EDZM.
                        CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted = callaza_a_sValueConvert;
                        break;
                    // This branch is the same as the EOSOD one, applied to EUPOD.
                    case "CALLAZA_EUPOD":
                        if (CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value == "Y")
                        {
                            callaza_v_sDm = "";
                            if (callaza_a_bConverted)//zabezpeci konvertovanie hodnoty z SAP formatu
                            {
                                callaza_a_sValueConvert = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sValueConvert, "", CALLAZA_p_SboCompany);
                            }

                            DateTime callaza_v_DatumSystem = CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(callaza_a_sValueConvert);
                            callaza_v_sDm = CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted;
                            callaza_v_DatumUzivatel = CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(callaza_v_sDm);

                            if (callaza_v_DatumSystem < callaza_v_DatumUzivatel)
                            {
                                callaza_a_sValueConvert = CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted;
                            }
                        }
                        else
                        {
                            callaza_a_sValueConvert = CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted;
                        }
                        CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted = callaza_a_sValueConvert;
                        break;
                    case "CALLAZA_COS": //skupina
                        // The loop looks at every valid value, and a match does not stop it. The
                        // result only records whether the value appears at least once.
                        for (int i = 0; i < CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_SboComboBox.ValidValues.Count; i++)
                        {
                            if (CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_SboComboBox.ValidValues.Item(i).Value == callaza_a_sValueConvert)
                            {
                                callaza_v_bIsValid = true;
                            }
                        }

                        if (callaza_v_bIsValid)
                        {
                            // The recalculation latch runs only for state code "CZ". For other
                            // codes, a valid value is written without touching HBPO.
                            if (callaza_i_sKodStatu == "CZ")
                            {
                                // Recalculation is required once a different group is chosen. If
                                // the group is unchanged and no recalculation is pending yet, HBPO
                                // can be enabled and checked. The callaza_i_bDoodpisNevyrad flag
                                // can suppress this.
                                if (callaza_i_bVypocetNevyhnutny == false //ak je zmenený druh majetku, je povinný prepocet nad originálnymi hodnotami
                                    && CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_Value == callaza_a_sValueConvert)
                                {
                                    // When callaza_i_bDoodpisNevyrad is true, HBPO is left as it
                                    // is even though the group did not change.
                                    if (callaza_i_bDoodpisNevyrad == false)
                                    {
                                        CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", true);
                                        CALLAZA_p_Items.Item("CALLAZA_HBPO").CALLAZA_p_Value = true.ToString();
                                    }
                                }
                                else if (callaza_i_bVypocetNevyhnutny == false)
                                {
                                    // After this is set, later calls fail both conditions, so HBPO
                                    // stays unchecked and disabled for the rest of the form's
                                    // life. Unchecking comes before disabling.
                                    callaza_i_bVypocetNevyhnutny = true;
                                    CALLAZA_p_Items.Item("CALLAZA_HBPO").CALLAZA_p_Value = false.ToString();
                                    CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", false);
                                }
                            }
                            // The combo is written only after the validity check passes. An
                            // unknown value never reaches the item.
                            CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted = callaza_a_sValueConvert;
                        }
                        else
                        {
                            // For an unknown value nothing is written. The message is fetched by
                            // key from the language resources, and its %par1% placeholder becomes
                            // a line break.
                            callaza_a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavItemValue_01");
                            callaza_a_sErrMsg = callaza_a_sErrMsg.Replace("%par1%", "" + Environment.NewLine);
                        }
                        break;
                    // This branch is the same as the EOSOD one, applied to EOMOD.
                    case "CALLAZA_EOMOD":
                        if (CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value == "Y")
                        {
                            String callaza_v_sUatum2 = "";
                            if (callaza_a_bConverted)//zabezpeci konvertovanie hodnoty z SAP formatu
                            {
                                callaza_a_sValueConvert = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sValueConvert, "", CALLAZA_p_SboCompany);
                            }

                            DateTime callaza_v_DatumSystem = CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(callaza_a_sValueConvert);
                            callaza_v_sUatum2 = CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted;
                            callaza_v_DatumUzivatel = CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(callaza_v_sUatum2);

                            if (callaza_v_DatumSystem < callaza_v_DatumUzivatel)
                            {
                                callaza_a_sValueConvert = CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted;
                            }
                        }
                        else
                        {
                            callaza_a_sValueConvert = CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted;
                        }
                        CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted = callaza_a_sValueConvert;
                        break;
                    // Unlisted item IDs are ignored and return false with an empty message.
                    default:
                        break;
                }
            }
            catch (Exception callaza_v_Exc)
            {
                throw callaza_v_Exc;
            }
            return callaza_v_bIsValid;
        }

        /// <summary>
        /// The write is skipped when the converted value already equals the new one. The item is
        /// flagged as changed and the form is switched to update mode only if the caller asks for
        /// it. Setting an unchanged value never dirties the form.
        /// </summary>
        public void CALLAZA_m_NastavItemValueANDChanged(String callaza_a_sItemUID, String callaza_a_sValue, bool callaza_a_bValueChanged)
        {
            if (CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted != callaza_a_sValue)
            {
                CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted = callaza_a_sValue;
                if (callaza_a_bValueChanged)
                {
                    CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueChanged = true;
                    CALLAZA_m_ModeUpdate();
                }
            }
        }

        /// <summary>
        /// Nastaví dobu odpisovania podľa odpisovej skupiny a spôsobu odpisovania a upozorní na nesúlad
        /// </summary>
        /// <param name="callaza_a_bLoad">TRUE = kontrola pri prepnutí formy</param>
        public void CALLAZA_m_DobaOdpisovania(bool callaza_a_bLoad)
        {
            // Unlike the other methods here, errors are shown in an application message box rather
            // than thrown, so callers continue after a failed lookup.
            try
            {
                // The period is handled only for state code "SK". For any other code, the method
                // does nothing.
                if (callaza_i_sKodStatu == "SK")
                {
                    // The group label used in messages is the combo description, falling back to
                    // the raw COS value when the description is empty.
                    String callaza_v_pom = CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_ComboDescription;
                    if (callaza_v_pom == "")
                    {
                     callaza_v_pom = CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_Value;
                    }

                    String callaza_v_spom = "";
                    String callaza_v_sDruhMajetku = CALLAZA_p_Items.Item("CALLAZA_COM").CALLAZA_p_Value;

                    // "C" does not use the depreciation table. The warning is shown only when
                    // callaza_i_sDruhMajetku is "1" and a parent form exists.
                    if (callaza_v_sDruhMajetku == "C")//iny ako odpisovaný majetok
                    {
                        if (callaza_i_sDruhMajetku == "1" && CALLAZA_p_ParentFormFDPDM != null)
                        {
                            // During a form switch, the user is warned with "?" and the message
                            // text, and COM is highlighted. Outside a switch, EDOR and both labels
                            // are cleared instead.
                            if (callaza_a_bLoad)
                            {
                                CALLAZA_p_Items.Item("CALLAZA_LDOR2").CALLAZA_p_SboStaticText.Caption = "?";
                                callaza_v_spom = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_02");
                                callaza_v_spom = callaza_v_spom.Replace("%par1%", "");
                                CALLAZA_p_Items.Item("CALLAZA_LDOR3").CALLAZA_p_SboStaticText.Caption = callaza_v_spom;
                                // The colour number is the bitwise OR of Color.Red's channels, 255
                                // | 0 | 0 = 255.
                                CALLAZA_p_Items.Item("CALLAZA_COM").CALLAZA_p_SboItem.ForeColor = Color.Red.R | Color.Red.G | Color.Red.B;
                            }
                            else//ak to nieje prepnutie formy
                            {
                                CALLAZA_p_Items.Item("CALLAZA_EDOR").CALLAZA_p_Value = "";
                                CALLAZA_p_Items.Item("CALLAZA_LDOR2").CALLAZA_p_SboStaticText.Caption = ""; 
                                CALLAZA_p_Items.Item("CALLAZA_LDOR3").CALLAZA_p_SboStaticText.Caption = "";
                            }
                        }
                    }
                    else
                    {
                        // The lookup query is built by textual replacement of two placeholder
                        // words with the raw COS and COM values, so those values become part of
                        // the SQL text exactly as they are.
                        String callaza_v_sSelectDobaOdpisovaniaRoky = callaza_i_sSelectDobaOdpisovaniaRoky.Replace("callaza_OdpisSkupina",
                        CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_Value);
                        callaza_v_sSelectDobaOdpisovaniaRoky = callaza_v_sSelectDobaOdpisovaniaRoky.Replace("callaza_OdpisSposob", callaza_v_sDruhMajetku);

                        // An empty result is treated as "no period defined for this group and
                        // method".
                        String callaza_v_sDobaOdpisovania = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_v_sSelectDobaOdpisovaniaRoky);

                        if (callaza_a_bLoad)//prepneme idem kontrolovat
                        {
                            // During a form switch, EDOR is only checked, never overwritten. A
                            // missing or different period produces a warning.
                            if (callaza_v_sDobaOdpisovania == "" || CALLAZA_p_Items.Item("CALLAZA_EDOR").CALLAZA_p_Value != callaza_v_sDobaOdpisovania)
                            {
                                // A missing table row gives marker "?" with message 02. A period
                                // that differs from EDOR gives "!" with message 01. Both messages
                                // include the group label.
                                if (callaza_v_sDobaOdpisovania == "")
                                {
                                    callaza_v_spom = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_02");
                                    callaza_v_spom = callaza_v_spom.Replace("%par1%", callaza_v_pom);
                                    CALLAZA_p_Items.Item("CALLAZA_LDOR2").CALLAZA_p_SboStaticText.Caption = "?";
                                    CALLAZA_p_Items.Item("CALLAZA_LDOR3").CALLAZA_p_SboStaticText.Caption = callaza_v_spom;
                                }
                                else
                                {
                                    callaza_v_spom = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_01");
                                    callaza_v_spom = callaza_v_spom.Replace("%par1%", callaza_v_pom);
                                    CALLAZA_p_Items.Item("CALLAZA_LDOR2").CALLAZA_p_SboStaticText.Caption = "!";
                                    CALLAZA_p_Items.Item("CALLAZA_LDOR3").CALLAZA_p_SboStaticText.Caption = callaza_v_spom;
                                }

                                // Clearing COS through this helper marks it changed and puts the
                                // form into update mode. If COS is already empty, nothing happens.
                                CALLAZA_m_NastavItemValueANDChanged("CALLAZA_COS", String.Empty, true);
                                CALLAZA_p_Items.Item("CALLAZA_EDOR").CALLAZA_p_SboItem.ForeColor = Color.Red.R | Color.Red.G | Color.Red.B;
                                // Method "Z" also highlights COM, alongside EDOR.
                                if (callaza_v_sDruhMajetku == "Z")//ak je samostatny zapisany
                                {
                                    CALLAZA_p_Items.Item("CALLAZA_COM").CALLAZA_p_SboItem.ForeColor = Color.Red.R | Color.Red.G | Color.Red.B;
                                }
                            }
                        }
                        else//ak to nieje prepnutie formy
                        {
                            // This latch works like the one in CALLAZA_m_NastavItemValue. A period
                            // read from the table that differs from EDOR forces a recalculation
                            // once, and that state persists.
                            if (callaza_i_bVypocetNevyhnutny == false //ak je zmenený druh majetku, je povinný prepocet nad originálnymi hodnotami
                                && CALLAZA_p_Items.Item("CALLAZA_EDOR").CALLAZA_p_Value == callaza_v_sDobaOdpisovania)
                            {
                                // When callaza_i_bDoodpisNevyrad is true, HBPO keeps its current
                                // state even though the period matches.
                                if (callaza_i_bDoodpisNevyrad == false)
                                {
                                    CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", true);
                                    CALLAZA_p_Items.Item("CALLAZA_HBPO").CALLAZA_p_Value = true.ToString();
                                }
                            }
                            else if (callaza_i_bVypocetNevyhnutny == false)
                            {
                                callaza_i_bVypocetNevyhnutny = true;
                                CALLAZA_p_Items.Item("CALLAZA_HBPO").CALLAZA_p_Value = false.ToString();
                                CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", false);
                            }
                            // EDOR takes the looked-up period even when it is empty, so a missing
                            // table row clears it. The warning labels are reset because the fields
                            // now agree.
                            CALLAZA_p_Items.Item("CALLAZA_EDOR").CALLAZA_p_Value = callaza_v_sDobaOdpisovania;
                            CALLAZA_p_Items.Item("CALLAZA_LDOR2").CALLAZA_p_SboStaticText.Caption = "";
                            CALLAZA_p_Items.Item("CALLAZA_LDOR3").CALLAZA_p_SboStaticText.Caption = "";
                        }
                    }
                }
            }
            catch (Exception callaza_v_Exc)
            {
                // The message box shows the form and method prefix with the exception message, and
                // the form is left in whatever state the failed step reached.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_DobaOdpisovania :: " + callaza_v_Exc.Message, 1, "", "", "");
            }
        }
    }
}
