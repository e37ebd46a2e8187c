/*
 * Keeps the values on this form consistent and archives its record. A stored procedure archives
 * the record, and one price is converted into another using a rate item. Incoming values for three
 * date items and the CALLAZA_COS combo are checked before they are stored, and a helper stores a
 * value and can mark it changed. For the "SK" code, a depreciation period is looked up from a
 * query template. The price conversion and the period lookup share the
 * callaza_i_bVypocetNevyhnutny and callaza_i_bDoodpisNevyrad flags with the CALLAZA_COS path, and
 * once callaza_i_bVypocetNevyhnutny is set, CALLAZA_HBPO is forced to "N" and disabled.
 */
using System;
using System.Collections;
using System.Drawing;

using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA_Form
    {
        /// <summary>
        /// Runs the archive stored procedure for this form's record. Returns true only when the
        /// procedure reports no error. A procedure error is shown in a message box and gives false,
        /// while an exception is rethrown with the form and method name in front of it.
        /// </summary>
        private bool CALLAZA_m_ArchivaciaUdajov()
        {
            bool result = false;

            try
            {
                // The parameters are passed by position, so their count and order here decide what
                // the procedure receives in each of its parameters.
                ArrayList alValues = new ArrayList();
                // The value of the first foreign key item is parsed to an int and sent as the
                // first parameter.
                alValues.Add(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));  //callaza_a_iDocEntry
                alValues.Add("1");                                                              //callaza_a_iSourceType  0-AP, 1-AR, 2-DL
                // The third parameter is always sent as an empty string.
                alValues.Add("");
                // The fourth parameter is one comma-separated string: the company user signature,
                // the primary key item's value, and a literal U wrapped in doubled single quotes.
                alValues.Add(this.CALLAZA_p_SboCompany.UserSignature + "," + this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ",''U''");


                // The procedure name is built from the add-on's namespace prefix and add-on code,
                // so a change to either of them calls a different procedure.
                CALLAZA_ResultSP result_SP = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", alValues);
                
                // A procedure error is reported to the user here instead of being thrown, so the
                // caller only sees false.
                if (result_SP.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(result_SP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception exc)
            {
                // The new exception carries only the original message with a prefix, not the
                // original exception type.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_ArchivaciaUdajov :: " + exc.Message);
            }

            return result;
        }

        /// <summary>
        /// Converts the entry price in one direction only. "FM" fills CALLAZA_EVCDS from
        /// CALLAZA_EVCMD, "SM" fills CALLAZA_EVCMD from CALLAZA_EVCDS, and any other code changes
        /// nothing.
        /// </summary>
        private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena)
        {
            try
            {
                // The rate is read once and used for both directions, so both conversions see the
                // same CALLAZA_EKURZ value.
                decimal ekurz = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted);
                decimal dCena = 0, dPrepocitanaCena = 0;

                switch (callaza_a_sVstupnaCena)
                {
                    //fMena
                    case "FM":
                        dCena = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueConverted);

                        // A zero rate leaves dPrepocitanaCena at 0, so CALLAZA_EVCDS is set to 0 rather than
                        // dividing by zero. For example, 100 at a rate of 25 gives 4, rounded to
                        // callaza_i_iAccuracy places.
                        if (ekurz != 0)
                        {
                            dPrepocitanaCena = dCena / ekurz;
                            dPrepocitanaCena = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(dPrepocitanaCena, callaza_i_iAccuracy);
                        }
                        this.CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_ValueConverted = dPrepocitanaCena.ToString();
                        break;

                    //SysMena
                    case "SM":
                        dCena = this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_ValueConverted);
                        // Multiplying needs no zero check, and a zero rate stores 0 in
                        // CALLAZA_EVCMD. For example, 4 at a rate of 25 gives 100, rounded to
                        // callaza_i_iAccuracy places.
                        dPrepocitanaCena = dCena * ekurz;
                        dPrepocitanaCena = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(dPrepocitanaCena, callaza_i_iAccuracy);
                        // decimal.ToString() formats the number with the current culture, and that
                        // text is what the item receives.
                        this.CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueConverted = dPrepocitanaCena.ToString();
                        break;
                }
            }
            catch (Exception exc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + exc.Message);
            }
        }

        /// <summary>
        /// Validates and stores a value for one item. The return value is true only when a
        /// CALLAZA_COS value is accepted; the date items always return false even when they store a
        /// value, so callers should read callaza_a_sErrMsg rather than the result for those items.
        /// </summary>
        public bool CALLAZA_m_NastavItemValue(string callaza_a_sItemUID, string callaza_a_sValueConvert, bool callaza_a_bConverted, out string callaza_a_sErrMsg)
        {
            bool result = false;
            // The message is cleared first, so it is only non-empty after a rejected CALLAZA_COS
            // value.
            callaza_a_sErrMsg = "";

            try
            {
                // Item UIDs with no case here store nothing, keep the message empty and return
                // false.
                switch (callaza_a_sItemUID)
                {
                    //skutocne ukoncenie odpisovania
                    case "CALLAZA_EOSOD":
                        // When CALLAZA_HPZAU is "Y", the entered date is kept unless it is earlier
                        // than CALLAZA_EDZM, in which case it is raised to CALLAZA_EDZM. Otherwise
                        // the entered value is ignored and CALLAZA_EDZM is stored.
                        if (this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
                        {
                            string sDocDate = "";

                            // When callaza_a_bConverted is true, the value passes through
                            // CALLAZA_m_ConvertDateSapToSql before parsing. The string that is
                            // finally stored is this converted text, or the CALLAZA_EDZM text if
                            // that replaces it.
                            if (callaza_a_bConverted) { callaza_a_sValueConvert = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sValueConvert, "", this.CALLAZA_p_SboCompany); }

                            DateTime dtValue = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(callaza_a_sValueConvert);

                            sDocDate = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;
                            DateTime dtDocDate = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(sDocDate);

                            // Only a strictly earlier date is replaced. A date equal to or later
                            // than CALLAZA_EDZM is kept as entered.
                            if (dtValue < dtDocDate)
                            {
                                callaza_a_sValueConvert = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;
                            }
                        }
                        else
                        {
                            callaza_a_sValueConvert = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;
                        }

                        this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted = callaza_a_sValueConvert;
                        break;

                    //ukoncenie uctovania odpisov
                    case "CALLAZA_EUPOD":
                        // Same rule as CALLAZA_EOSOD: with CALLAZA_HPZAU "Y", a date earlier than
                        // CALLAZA_EDZM is raised to it, and otherwise CALLAZA_EDZM is stored.
                        if (this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
                        {
                            string sDocDate = "";

                            if (callaza_a_bConverted) { callaza_a_sValueConvert = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sValueConvert, "", this.CALLAZA_p_SboCompany); }

                            DateTime dtValue = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(callaza_a_sValueConvert);

                            sDocDate = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;
                            DateTime dtDocDate = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(sDocDate);

                            if (dtValue < dtDocDate)
                            {
                                callaza_a_sValueConvert = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;
                            }
                        }
                        else
                        {
                            callaza_a_sValueConvert = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;
                        }

                        this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted = callaza_a_sValueConvert;
                        break;

                    //sposob odpisovania
                    case "CALLAZA_COS":
                        // A value is accepted only if it exactly equals the Value of one of the
                        // combo box's ValidValues. The loop stops at the first match.
                        for (int i = 0;
                            i < this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_SboComboBox.ValidValues.Count;
                            i++)
                        {
                            if (this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_SboComboBox.ValidValues.Item(i).Value == callaza_a_sValueConvert)
                            {
                                result = true;
                                break;
                            }
                        }

                        if (result)
                        {
                            // Only for code "CZ" does accepting a value affect CALLAZA_HBPO and
                            // callaza_i_bVypocetNevyhnutny. For any other code, the accepted value
                            // is just stored.
                            if (callaza_i_sKodStatu == "CZ")
                            {
                                // For CZ, choosing the current value again enables CALLAZA_HBPO
                                // and sets it to true, unless callaza_i_bDoodpisNevyrad is set. A
                                // different value sets callaza_i_bVypocetNevyhnutny, and nothing
                                // here clears that flag, so CALLAZA_HBPO then stays disabled.
                                if ((!callaza_i_bVypocetNevyhnutny) && (this.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value == callaza_a_sValueConvert))
                                {
                                    if (!callaza_i_bDoodpisNevyrad)
                                    {
                                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", true);
                                        this.CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = "Y";
                                    }
                                }
                                else
                                {
                                    if (!callaza_i_bVypocetNevyhnutny)
                                    {
                                        callaza_i_bVypocetNevyhnutny = true;
                                        this.CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = "N";
                                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", false);
                                    }
                                }
                            }

                            // This break leaves the switch, so the error message below is built
                            // only when no valid value matched.
                            this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted = callaza_a_sValueConvert;
                            break;
                        }

                        // A rejected value is not stored. The message text is looked up by add-on
                        // code, form name and key, and its %par1% placeholder is turned into a
                        // line break.
                        callaza_a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastavItemValue_01");
                        callaza_a_sErrMsg = callaza_a_sErrMsg.Replace("%par1%", "\r\n");
                        break;

                    //odpisovany mesiac
                    case "CALLAZA_EOMOD":
                        // Same date rule as the other two date items, applied to CALLAZA_EOMOD.
                        if (this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
                        {
                            string sDocDate = "";

                            if (callaza_a_bConverted) { callaza_a_sValueConvert = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sValueConvert, "", this.CALLAZA_p_SboCompany); }

                            DateTime dtValue = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(callaza_a_sValueConvert);

                            sDocDate = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;
                            DateTime dtDocDate = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDateTime(sDocDate);

                            if (dtValue < dtDocDate)
                            {
                                callaza_a_sValueConvert = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;
                            }
                        }
                        else
                        {
                            callaza_a_sValueConvert = this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted;
                        }

                        this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted = callaza_a_sValueConvert;
                        break;
                }

            }
            catch (Exception exc)
            {
                // Exceptions reach the caller without the form and method prefix that the other
                // methods here add.
                throw exc;
            }

            return result;
        }

        /// <summary>
        /// Compares against ValueConverted first, so storing the same value again neither marks the
        /// item changed nor calls CALLAZA_m_ModeUpdate.
        /// </summary>
        public void CALLAZA_m_NastavItemValueANDChanged(string callaza_a_sItemUID, string callaza_a_sValue, bool callaza_a_bValueChanged)
        {
            if (this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted != callaza_a_sValue)
            {
                this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted = callaza_a_sValue;

                // With the flag false, a new value is still written but the item is not marked
                // changed and the mode is not updated.
                if (callaza_a_bValueChanged)
                {
                    this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueChanged = true;
                    this.CALLAZA_m_ModeUpdate();
                }
            }
        }

        /// <summary>
        /// Works only for code "SK"; for any other code the method does nothing. With
        /// callaza_a_bLoad true it flags a missing or differing period on screen. Otherwise it
        /// stores the period it finds and updates CALLAZA_HBPO.
        /// </summary>
        public void CALLAZA_m_DobaOdpisovania(bool callaza_a_bLoad)
        {
            try
            {
                if (this.callaza_i_sKodStatu == "SK")
                {
                    // The combo's description is used in messages, and the raw combo value is used
                    // when the description is empty.
                    string sSkupina = this.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_ComboDescription;

                    if (sSkupina == "")
                    {
                        sSkupina = this.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value;
                    }

                    string sMessage = "";


                    string sOdpisovanie = this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value;

                    switch (sOdpisovanie)
                    {
                        case "C":
                            // Mode "C" does no lookup. It acts only when callaza_i_sDruhMajetku is
                            // "1" and a parent form is set; otherwise nothing changes.
                            if ((this.callaza_i_sDruhMajetku == "1") && (CALLAZA_p_ParentFormFDPDM != null))
                            {
                                if (callaza_a_bLoad)
                                {
                                    // On load, "C" always shows "?" and the message with its
                                    // placeholder left blank.
                                    this.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboStaticText.Caption = "?";

                                    sMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_02");
                                    sMessage = sMessage.Replace("%par1%", "");
                                    this.CALLAZA_p_Items["CALLAZA_LDOR3"].CALLAZA_p_SboStaticText.Caption = sMessage;

                                    this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_SboItem.ForeColor = Color.Red.R | Color.Red.G | Color.Red.B;
                                }
                                else
                                {
                                    // Outside of load, "C" clears the stored period and both
                                    // labels.
                                    this.CALLAZA_p_Items["CALLAZA_EDOR"].CALLAZA_p_Value = "";
                                    this.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboStaticText.Caption = "";
                                    this.CALLAZA_p_Items["CALLAZA_LDOR3"].CALLAZA_p_SboStaticText.Caption = "";
                                }
                            }
                            break;

                        default:
                            // The placeholders in the query template are replaced by plain text
                            // with the CALLAZA_COS value and the CALLAZA_COM value.
                            string sSelect = this.callaza_i_sSelectDobaOdpisovaniaRoky.Replace("callaza_OdpisSkupina", this.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value);
                            sSelect = sSelect.Replace("callaza_OdpisSposob", sOdpisovanie);

                            // The code treats an empty result as no period found.
                            string sDobaOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelect);


                            if (callaza_a_bLoad)
                            {
                                // On load, a missing period shows "?" and a period that differs
                                // from the stored one shows "!". Either case then clears
                                // CALLAZA_COS and marks it changed, which switches the form into
                                // update mode.
                                if ((sDobaOdpisov == "") || (this.CALLAZA_p_Items["CALLAZA_EDOR"].CALLAZA_p_Value != sDobaOdpisov))
                                {
                                    if (sDobaOdpisov == "")
                                    {
                                        sMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_02");
                                        sMessage = sMessage.Replace("%par1%", sSkupina);

                                        this.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboStaticText.Caption = "?";
                                        this.CALLAZA_p_Items["CALLAZA_LDOR3"].CALLAZA_p_SboStaticText.Caption = sMessage;
                                    }
                                    else
                                    {
                                        sMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_01");
                                        sMessage = sMessage.Replace("%par1%", sSkupina);

                                        this.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboStaticText.Caption = "!";
                                        this.CALLAZA_p_Items["CALLAZA_LDOR3"].CALLAZA_p_SboStaticText.Caption = sMessage;
                                    }

                                    // Passing true marks CALLAZA_COS changed and updates the form
                                    // mode, but only if CALLAZA_COS was not already empty.
                                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_COS", string.Empty, true);

                                    this.CALLAZA_p_Items["CALLAZA_EDOR"].CALLAZA_p_SboItem.ForeColor = Color.Red.R | Color.Red.G | Color.Red.B;

                                    // CALLAZA_COM is highlighted only for mode "Z". CALLAZA_EDOR
                                    // is highlighted for every mode that reaches this branch.
                                    if (sOdpisovanie == "Z")
                                    {
                                        this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_SboItem.ForeColor = Color.Red.R | Color.Red.G | Color.Red.B;
                                    }
                                }
                            }
                            else
                            {
                                // Outside of load, the period found is always written to
                                // CALLAZA_EDOR. CALLAZA_HBPO is kept enabled only while no
                                // recalculation has been flagged and the period is unchanged.
                                if ((!callaza_i_bVypocetNevyhnutny) && (this.CALLAZA_p_Items["CALLAZA_EDOR"].CALLAZA_p_Value == sDobaOdpisov))
                                {
                                    // callaza_i_bDoodpisNevyrad blocks re-enabling CALLAZA_HBPO
                                    // even when nothing has changed.
                                    if (!callaza_i_bDoodpisNevyrad)
                                    {
                                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", true);
                                        this.CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = "Y";
                                    }
                                }
                                else
                                {
                                    // The flag is set only once, so later calls skip this branch
                                    // and leave CALLAZA_HBPO as it already is.
                                    if (!callaza_i_bVypocetNevyhnutny)
                                    {
                                        callaza_i_bVypocetNevyhnutny = true;
                                        this.CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = "N";
                                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", false);
                                    }
                                }

                                // The period is written after the comparison above, so that
                                // comparison still sees the previous CALLAZA_EDOR value.
                                this.CALLAZA_p_Items["CALLAZA_EDOR"].CALLAZA_p_Value = sDobaOdpisov;

                                this.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboStaticText.Caption = "";
                                this.CALLAZA_p_Items["CALLAZA_LDOR3"].CALLAZA_p_SboStaticText.Caption = "";
                            }
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                // Unlike the other methods, errors here are shown to the user and not rethrown, so
                // the caller carries on.
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_DobaOdpisovania :: " + exc.Message, 1, "", "", "");
            }
        }
    }
}
