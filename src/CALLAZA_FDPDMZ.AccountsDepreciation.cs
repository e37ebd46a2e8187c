/*
 * Form logic for a partial form class built on the SAP Business One UI and DI APIs. It enables,
 * disables, shows, hides and clears form items according to a combo value. It opens the FZUO form
 * from four posting buttons and copies account codes into hidden item pairs, either directly or
 * through a UNION query when account segmentation is on. It also runs a recalculation stored
 * procedure inside a company transaction after two database checks and a Yes/No prompt. Several
 * methods share instance fields: callaza_i_sErrMsg carries message text, and
 * callaza_i_sValueOfAccount must be set before CALLAZA_m_HandleValueOfAccount reads it.
 */
using SAPbobsCOM;
using SAPbouiCOM;
using System;
using System.Collections;
using System.Data;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Reconfigures the form for the code selected in the given combo item. callaza_a_bLoad is
        /// true when the form is filling from stored data: in that case the COS list is not
        /// refilled, the recalculation flag is kept in the "C" branch, and the closing CZ message
        /// depends on the EDZM date. A value that matches none of the four branches changes no
        /// items and goes straight to the closing check.
        /// </summary>
        private void CALLAZA_m_HandleComboCOM(string callaza_a_sItemUID, bool callaza_a_bLoad)
        {
            string callaza_loc_sSposobOdpisovania = base.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_Value;
            // Nine codes share one layout: COS becomes mandatory and editable, EPOS/EKPOS/BPOS are
            // enabled, the tax schedule fields are cleared, and the EDPR/BDPCP pair is locked.
            if (callaza_loc_sSposobOdpisovania == "R" || callaza_loc_sSposobOdpisovania == "Z" || callaza_loc_sSposobOdpisovania == "A" || callaza_loc_sSposobOdpisovania == "B" || callaza_loc_sSposobOdpisovania == "E" || callaza_loc_sSposobOdpisovania == "F" || callaza_loc_sSposobOdpisovania == "G" || callaza_loc_sSposobOdpisovania == "H" || callaza_loc_sSposobOdpisovania == "J")
            {
                base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Mandatory = true;
                if (!callaza_a_bLoad)
                {
                    // The COS valid values depend on the COM value, so they are refetched only on
                    // a user change; on load the stored list is kept.
                    this.CALLAZA_m_OdpisoveSkupiny();
                }

                this.CALLAZA_m_DobaOdpisovania(callaza_a_bLoad);
                base.CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_SboItem.Enabled = true;
                base.CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_SboItem.Enabled = true;
                base.CALLAZA_p_Items["CALLAZA_BPOS"].CALLAZA_p_SboItem.Enabled = true;
                base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_SboItem.Enabled = true;
                // Only the tax schedule fields are emptied here (EDCOO, EDCOD, EDPR). The
                // accounting schedule and HZPO are left as they are.
                this.CALLAZA_m_VyprazdniCasovyPlan(true, false);
                base.CALLAZA_p_Items["CALLAZA_EDPR"].CALLAZA_p_SboItem.Enabled = false;
                base.CALLAZA_p_Items["CALLAZA_BDPCP"].CALLAZA_p_SboItem.Enabled = false;
                // Setting this flag to true here and in the "N" and "U" branches is the opposite
                // of the "C" branch, where it becomes false on user change.
                this.callaza_i_bPrepocetCasovehoPlanuDan = true;
                base.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_SboItem.Visible = true;
                // Passing false hides and disables HZPOD, whatever the date check returns.
                this.CALLAZA_m_SetHZPOD(false);
                base.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_SboItem.Enabled = true;
                base.CALLAZA_p_Items["CALLAZA_BPCP"].CALLAZA_p_SboItem.Enabled = true;
                base.CALLAZA_p_Items["CALLAZA_EPDR"].CALLAZA_p_SboItem.Enabled = true;
                base.CALLAZA_p_Items["CALLAZA_BRO"].CALLAZA_p_SboItem.Enabled = true;
            }
            else
            {
                // "N" clears and locks every field tied to COS, sets EPDR to "0", and empties both
                // the tax and the accounting schedule. The accounting side also resets HZPO to
                // "N".
                if (callaza_loc_sSposobOdpisovania == "N")
                {
                    base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Mandatory = false;
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPOS", string.Empty, true);
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EKPOS", string.Empty, true);
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_COS", string.Empty, true);
                    // The EDOR field and the LDOR2/LDOR3 captions are cleared only when the state
                    // code is "SK".
                    if (this.callaza_i_sKodStatu == "SK")
                    {
                        this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EDOR", string.Empty, true);
                        base.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboStaticText.Caption = "";
                        base.CALLAZA_p_Items["CALLAZA_LDOR3"].CALLAZA_p_SboStaticText.Caption = "";
                    }

                    base.CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_SboItem.Enabled = false;
                    base.CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_SboItem.Enabled = false;
                    base.CALLAZA_p_Items["CALLAZA_BPOS"].CALLAZA_p_SboItem.Enabled = false;
                    base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_SboItem.Enabled = false;
                    base.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);
                    // With both flags true, six schedule fields are cleared and HZPO is set to
                    // "N".
                    this.CALLAZA_m_VyprazdniCasovyPlan(true, true);
                    base.CALLAZA_p_Items["CALLAZA_EDPR"].CALLAZA_p_SboItem.Enabled = false;
                    base.CALLAZA_p_Items["CALLAZA_BDPCP"].CALLAZA_p_SboItem.Enabled = false;
                    this.callaza_i_bPrepocetCasovehoPlanuDan = true;
                    this.CALLAZA_m_SetHZPOD(false);
                    base.CALLAZA_p_Items["CALLAZA_BRO"].CALLAZA_p_SboItem.Enabled = true;
                }
                else
                {
                    // "U" clears and locks the same fields as "N" but hides HPUO instead of
                    // showing it. It clears only the tax schedule and leaves EPDR as it is.
                    if (callaza_loc_sSposobOdpisovania == "U")
                    {
                        base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Mandatory = false;
                        this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_COS", string.Empty, true);
                        this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPOS", string.Empty, true);
                        this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EKPOS", string.Empty, true);
                        if (this.callaza_i_sKodStatu == "SK")
                        {
                            this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EDOR", string.Empty, true);
                            base.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboStaticText.Caption = "";
                            base.CALLAZA_p_Items["CALLAZA_LDOR3"].CALLAZA_p_SboStaticText.Caption = "";
                        }
                        base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_SboItem.Enabled = false;
                        base.CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_SboItem.Enabled = false;
                        base.CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_SboItem.Enabled = false;
                        base.CALLAZA_p_Items["CALLAZA_BPOS"].CALLAZA_p_SboItem.Enabled = false;
                        base.CALLAZA_p_Items["CALLAZA_EDPR"].CALLAZA_p_SboItem.Enabled = false;
                        base.CALLAZA_p_Items["CALLAZA_BDPCP"].CALLAZA_p_SboItem.Enabled = false;
                        this.CALLAZA_m_VyprazdniCasovyPlan(true, false);
                        this.callaza_i_bPrepocetCasovehoPlanuDan = true;
                        base.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_m_SetHZPOD(false);
                        base.CALLAZA_p_Items["CALLAZA_BRO"].CALLAZA_p_SboItem.Enabled = true;
                    }
                    else
                    {
                        // "C" leaves COS optional and empty but unlocks EDPR/BDPCP, which the
                        // other branches disable. It also clears EOSOD and lets SetHZPOD decide
                        // whether HZPOD is shown.
                        if (callaza_loc_sSposobOdpisovania == "C")
                        {
                            base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Mandatory = false;
                            // DobaOdpisovania is called here and in the first branch, but not for
                            // "N" or "U".
                            this.CALLAZA_m_DobaOdpisovania(callaza_a_bLoad);
                            this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPOS", string.Empty, true);
                            this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EKPOS", string.Empty, true);
                            this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_COS", string.Empty, true);
                            this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EOSOD", string.Empty, true);
                            if (this.callaza_i_sKodStatu == "SK")
                            {
                                this.CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EDOR", string.Empty, true);
                            }

                            base.CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_SboItem.Enabled = false;
                            base.CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_SboItem.Enabled = false;
                            base.CALLAZA_p_Items["CALLAZA_BPOS"].CALLAZA_p_SboItem.Enabled = false;
                            base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_SboItem.Enabled = false;
                            base.CALLAZA_p_Items["CALLAZA_EDPR"].CALLAZA_p_SboItem.Enabled = true;
                            base.CALLAZA_p_Items["CALLAZA_BDPCP"].CALLAZA_p_SboItem.Enabled = true;
                            // On load the flag keeps its current value; only a user change to "C"
                            // sets it to false.
                            if (!callaza_a_bLoad)
                            {
                                this.callaza_i_bPrepocetCasovehoPlanuDan = false;
                            }

                            base.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_SboItem.Visible = true;
                            this.CALLAZA_m_SetHZPOD(true);
                            base.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_SboItem.Enabled = true;
                            base.CALLAZA_p_Items["CALLAZA_BPCP"].CALLAZA_p_SboItem.Enabled = true;
                            base.CALLAZA_p_Items["CALLAZA_EPDR"].CALLAZA_p_SboItem.Enabled = true;
                            base.CALLAZA_p_Items["CALLAZA_BRO"].CALLAZA_p_SboItem.Enabled = true;
                        }
                    }
                }
            }

            // During load the check runs only for cards whose EDZM value, read as a yyyymmdd
            // integer, is on or after 20200101; for example 20191231 skips it and 20200315 runs
            // it. Outside load it always runs. An empty or non-numeric value skips it during load.
            int callaza_loc_iDatumZaradenia;
            if (!callaza_a_bLoad || (int.TryParse(base.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted, out callaza_loc_iDatumZaradenia) && callaza_loc_iDatumZaradenia >= 20200101))
            {
                // The three comparisons use the non-short-circuit &, so all of them are evaluated.
                // The message appears for a CZ card of kind "2" with any code except "N",
                // including codes that match no branch above.
                if (this.callaza_i_sKodStatu == "CZ" & this.callaza_i_sDruhMajetku == "2" & callaza_loc_sSposobOdpisovania != "N")
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleComboCOM_01", null), 1, "", "", "");
                }
            }
        }

        /// <summary>
        /// Empties the schedule fields of the tax side, the accounting side, or both.
        /// callaza_a_bDanovy adds EDCOO, EDCOD and EDPR to the list, and callaza_a_bUctovny adds
        /// ECOOD, ECODO and EUPR. With both flags false, nothing changes.
        /// </summary>
        private void CALLAZA_m_VyprazdniCasovyPlan(bool callaza_a_bDanovy, bool callaza_a_bUctovny)
        {
            ArrayList callaza_loc_alItems = new ArrayList();
            try
            {
                if (callaza_a_bDanovy)
                {
                    callaza_loc_alItems.Add("CALLAZA_EDCOO");
                    callaza_loc_alItems.Add("CALLAZA_EDCOD");
                    callaza_loc_alItems.Add("CALLAZA_EDPR");
                }

                if (callaza_a_bUctovny)
                {
                    callaza_loc_alItems.Add("CALLAZA_ECOOD");
                    callaza_loc_alItems.Add("CALLAZA_ECODO");
                    callaza_loc_alItems.Add("CALLAZA_EUPR");
                    // HZPO is written directly and is not marked as changed, unlike the fields
                    // cleared in the loop below.
                    base.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value = "N";
                }

                checked
                {
                    for (int i = 0; i < callaza_loc_alItems.Count; i++)
                    {
                        // Items that are already empty are skipped, so they are not flagged as
                        // changed. For example, if EDPR is "" and EDCOO is "5", only EDCOO is
                        // cleared and marked.
                        if (base.CALLAZA_p_Items[callaza_loc_alItems[i].ToString()].CALLAZA_p_Value != string.Empty)
                        {
                            base.CALLAZA_p_Items[callaza_loc_alItems[i].ToString()].CALLAZA_p_Value = string.Empty;
                            base.CALLAZA_p_Items[callaza_loc_alItems[i].ToString()].CALLAZA_p_ValueChanged = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reaching an item is passed to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Maps a posting button to the item that holds its account. BMD reads EUP1, BDAL reads
        /// EUP2, BMDO reads EUP3 and BDO reads EUP4. Any other UID returns without touching state.
        /// The value goes into the shared field before CALLAZA_m_HandleValueOfAccount runs, because
        /// that method reads the field rather than a parameter.
        /// </summary>
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
        {
            if (callaza_a_sItemUID != "CALLAZA_BMD")
            {
                if (callaza_a_sItemUID != "CALLAZA_BDAL")
                {
                    if (callaza_a_sItemUID != "CALLAZA_BMDO")
                    {
                        if (callaza_a_sItemUID != "CALLAZA_BDO")
                        {
                            // Falling past this return means the UID is CALLAZA_BDO, which
                            // continues to the EUP4 lookup below.
                            return;
                        }
                    }
                    else
                    {
                        this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value;
                        this.CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                        return;
                    }

                    this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value;
                    this.CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    return;
                }
            }
            else
            {
                this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value;
                this.CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                return;
            }

            // Reached only for CALLAZA_BDAL, because BMD returns above and the other UIDs either
            // return or take the EUP4 path.
            this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value;
            this.CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
        }

        /// <summary>
        /// Relies on callaza_i_sValueOfAccount having been set by the caller. An empty value shows
        /// error _01 and sets no flag. Otherwise it sets the one pressed flag that matches the
        /// button and opens FZUO with this form as the second argument. None of the four flags is
        /// reset in this method.
        /// </summary>
        private void CALLAZA_m_HandleValueOfAccount(string callaza_a_sItemUID)
        {
            if (this.callaza_i_sValueOfAccount != string.Empty)
            {
                if (callaza_a_sItemUID != "CALLAZA_BMD")
                {
                    if (callaza_a_sItemUID != "CALLAZA_BDAL")
                    {
                        if (callaza_a_sItemUID != "CALLAZA_BMDO")
                        {
                            if (callaza_a_sItemUID == "CALLAZA_BDO")
                            {
                                this.callaza_i_bPressed_OdpisyUctujDAL = true;
                            }
                        }
                        else
                        {
                            this.callaza_i_bPressed_OdpisyUctujMD = true;
                        }
                    }
                    else
                    {
                        this.callaza_i_bPressed_ZaradenieUctujDAL = true;
                    }
                }
                else
                {
                    this.callaza_i_bPressed_ZaradenieUctujMD = true;
                }

                // The form is frozen while FZUO is created and unfrozen afterwards. If creation
                // throws, Freeze(false) is not reached in this method.
                base.CALLAZA_p_SboForm.Freeze(true);
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this, null);
                base.CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleValueOfAccount_01", null);
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Enables each posting button only when its source item has a value. The pairs are EUP1
        /// with BMD, EUP2 with BDAL, EUP3 with BMDO and EUP4 with BDO, the same pairs
        /// CALLAZA_m_HandleUctovnictvo uses. An enabled button therefore never reaches the
        /// empty-value error.
        /// </summary>
        private void CALLAZA_m_HandlePredkontacieButtons()
        {
            try
            {
                if (base.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", true);
                }
                else
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                }

                if (base.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", true);
                }
                else
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                }

                if (base.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BMDO", true);
                }
                else
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BMDO", false);
                }

                if (base.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BDO", true);
                }
                else
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BDO", false);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fills the first item of each pair (the "...1" UID, or ETU1) from the second item (the
        /// visible account field, or CTU). Returns true on success. On failure it returns false and
        /// fills callaza_a_sErrorMessage. Every target is emptied first, so a failed run leaves the
        /// targets blank.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool result = false;
            callaza_a_sErrorMessage = "";
            // Five rows of target/source UID pairs. Column 0 is written and column 1 is read.
            string[,] callaza_loc_aUcty = new string[,]
            {
            {
                "CALLAZA_EMD1",
                "CALLAZA_EMD"
            },
            {
                "CALLAZA_EDAL1",
                "CALLAZA_EDAL"
            },
            {
                "CALLAZA_EMDO1",
                "CALLAZA_EMDO"
            },
            {
                "CALLAZA_EDO1",
                "CALLAZA_EDO"
            },
            {
                "CALLAZA_ETU1",
                "CALLAZA_CTU"
            }
            };
            Hashtable callaza_loc_htPovinneUcty = new Hashtable();
            checked
            {
                try
                {
                    // For a 5×2 array, Length is 10, so the bound is 10 / 2 - 1 = 4 and the loop
                    // visits rows 0 to 4.
                    for (int i = 0; i <= callaza_loc_aUcty.Length / 2 - 1; i++)
                    {
                        base.CALLAZA_p_Items[callaza_loc_aUcty[i, 0]].CALLAZA_p_Value = "";
                        if (base.CALLAZA_p_Items[callaza_loc_aUcty[i, 1]].CALLAZA_p_Mandatory)
                        {
                            // The keys are the five distinct column-1 UIDs, so Hashtable.Add never
                            // receives a duplicate key in this loop.
                            callaza_loc_htPovinneUcty.Add(callaza_loc_aUcty[i, 1], "");
                        }
                    }

                    // When no source item is mandatory, the method ends with true at the outer
                    // else, and every target stays empty.
                    if (callaza_loc_htPovinneUcty.Count > 0)
                    {
                        if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                        {
                            // The separator is substituted into the field itself, so on later
                            // calls the placeholder is already gone and the Replace does nothing.
                            this.callaza_i_sDM_SelectAcctCodePreSegmentovane = this.callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", this.CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);
                            string callaza_loc_sSelect = "";
                            string callaza_loc_sSelectUctu = "";
                            string callaza_loc_sUnion = "";
                            // Builds one query per mandatory account and joins them with UNION.
                            // For example, with EMD and EDO mandatory the text becomes the
                            // template for EMD's value with ItemUIDOut set to EMD1, then " UNION
                            // ", then the same for EDO's value with EDO1. The first part has no
                            // leading UNION because sUnion starts empty.
                            for (int i = 0; i <= callaza_loc_aUcty.Length / 2 - 1; i++)
                            {
                                if (callaza_loc_htPovinneUcty.ContainsKey(callaza_loc_aUcty[i, 1]))
                                {
                                    callaza_loc_sSelectUctu = callaza_loc_sUnion + this.callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", CALLAZA_m_SqlText(base.CALLAZA_p_Items[callaza_loc_aUcty[i, 1]].CALLAZA_p_Value));
                                    callaza_loc_sSelectUctu = callaza_loc_sSelectUctu.Replace("callaza_ItemUIDOut", callaza_loc_aUcty[i, 0]);
                                    callaza_loc_sSelect += callaza_loc_sSelectUctu;
                                    callaza_loc_sUnion = " UNION ";
                                }
                            }

                            System.Data.DataTable callaza_loc_dtUcty = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_loc_sSelect, null);
                            if (callaza_loc_dtUcty != null)
                            {
                                // Each mandatory account must produce exactly one row. For
                                // example, three mandatory accounts need three rows; if a code
                                // resolves to nothing, the count is two and error _01 is returned.
                                if (callaza_loc_dtUcty.Rows.Count == callaza_loc_htPovinneUcty.Count)
                                {
                                    for (int i = 0; i <= callaza_loc_aUcty.Length / 2 - 1; i++)
                                    {
                                        if (callaza_loc_htPovinneUcty.ContainsKey(callaza_loc_aUcty[i, 1]))
                                        {
                                            // Each row is tagged in its ItemUID column with the
                                            // target UID that was substituted for
                                            // callaza_ItemUIDOut. The AcctCode of the row with the
                                            // matching tag is copied into that target.
                                            base.CALLAZA_p_Items[callaza_loc_aUcty[i, 0]].CALLAZA_p_Value = callaza_loc_dtUcty.Select("ItemUID='" + callaza_loc_aUcty[i, 0] + "'")[0]["AcctCode"].ToString();
                                        }
                                    }

                                    result = true;
                                }
                                else
                                {
                                    callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01", null);
                                }
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01", null);
                            }
                        }
                        else
                        {
                            // Without segmentation, all five sources are copied into their targets
                            // directly, whether they are mandatory or not, and no query runs.
                            for (int i = 0; i <= callaza_loc_aUcty.Length / 2 - 1; i++)
                            {
                                base.CALLAZA_p_Items[callaza_loc_aUcty[i, 0]].CALLAZA_p_Value = base.CALLAZA_p_Items[callaza_loc_aUcty[i, 1]].CALLAZA_p_Value;
                            }

                            result = true;
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    // On an exception, result stays false. The message is prefixed with the form
                    // and method name.
                    callaza_a_sErrorMessage = base.CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov :: " + ex.Message;
                }

                return result;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can be placed inside a quoted SQL literal, for
        /// example O'Brien becomes O''Brien. A null input returns null.
        /// </summary>
        private static string CALLAZA_m_SqlText(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }

        /// <summary>
        /// Looks up the text for the given message key, shows it in a one-button message box and
        /// keeps the text in callaza_i_sErrMsg. A failure in the lookup or the box is rethrown with
        /// the form and method name in front.
        /// </summary>
        private void CALLAZA_m_Oznam(string callaza_a_sMsg)
        {
            try
            {
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, callaza_a_sMsg, null);
                this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + ex.Message);
            }
        }

        /// <summary>
        /// Recalculates values for the card in a fixed order. First the date check must pass. Then
        /// a count of movements for the foreign and primary key with a date later than EDZM must be
        /// "0", and a count of posted entries with a later date for the primary key must also be
        /// "0". After that the user must answer Yes before the stored procedure runs in a
        /// transaction. Each failed step shows its own message.
        /// </summary>
        private void CALLAZA_m_PrepocetOdpisov()
        {
            string callaza_loc_sSelect = "";
            bool callaza_loc_bPrepocetOK = false;
            bool callaza_loc_bOdmietnute = false;
            try
            {
                // The check must return true to continue. On failure it fills callaza_i_sErrMsg,
                // which is shown in the else branch.
                if (this.CALLAZA_m_KontrolaDatumuZaradenia(out this.callaza_i_sErrMsg, 1))
                {
                    // The first foreign-key item and the primary-key item identify the card. EDZM
                    // is passed in its converted form, the same text the HandleComboCOM load check
                    // parses.
                    callaza_loc_sSelect = this.callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1", CALLAZA_m_SqlText(base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                    callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", CALLAZA_m_SqlText(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                    callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter3", CALLAZA_m_SqlText(base.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted));
                    // The query's first value is compared as text, so only the exact string "0"
                    // counts as no later movements.
                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect, null) == "0")
                    {
                        callaza_loc_sSelect = this.callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", CALLAZA_m_SqlText(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                        // callaza_parameter4 is replaced with an empty string, so that part of the
                        // template is removed.
                        callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter4", "");
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect, null) == "0")
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_03", null);
                            // Button 1 is the Yes caption. Any other answer marks the run as
                            // declined, which suppresses the closing failure message.
                            if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, "&" + this.CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, "&" + this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                            {
                                this.CALLAZA_p_SboCompany.StartTransaction();
                                // The foreign key is parsed to an integer and passed with "Y" and
                                // an empty string. The stored procedure's result object reports
                                // errors through CALLAZA_p_IsError instead of throwing.
                                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_loc_oResult = this.CALLAZA_m_VypocetNaKarte(base.CALLAZA_m_ParseInt(base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y", "");
                                if (callaza_loc_oResult.CALLAZA_p_IsError)
                                {
                                    callaza_loc_bPrepocetOK = false;
                                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_oResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                }
                                else
                                {
                                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                    callaza_loc_bPrepocetOK = true;
                                }

                                // The FDPDM parent takes precedence. FDPPM is refreshed only when
                                // there is no FDPDM parent, and neither is refreshed after a
                                // failed run.
                                if (this.CALLAZA_p_ParentFormFDPDM != null & callaza_loc_bPrepocetOK)
                                {
                                    this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                }
                                else
                                {
                                    if (this.CALLAZA_p_ParentFormFDPPM != null & callaza_loc_bPrepocetOK)
                                    {
                                        this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                    }
                                }
                            }
                            else
                            {
                                callaza_loc_bOdmietnute = true;
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_02", null);
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_01", null);
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised after StartTransaction, is shown here. The
                // finally block then rolls back the open transaction.
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_PrepocetOdpisov :: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                // A transaction still open at this point means the commit and rollback above were
                // not reached, so it is rolled back and the run counts as failed.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    callaza_loc_bPrepocetOK = false;
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }

                // Unfreezes and redraws the form whichever path ran, and does so before the
                // closing message box.
                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_p_SboForm.Update();
                if (callaza_loc_bPrepocetOK)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_04", null), 1, "", "", "");
                }
                else
                {
                    // Every outcome except success and a No answer ends with message _05. This
                    // includes the paths that already showed their own error above, so the user
                    // sees two boxes in a row.
                    if (!callaza_loc_bOdmietnute)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_05", null), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                    }
                }
            }
        }

        /// <summary>
        /// Refills the COS combo's valid values from callaza_i_sSelectOdpisoveSkupiny, with
        /// callaza_OdpisSposob replaced by the quoted COM value. Errors are shown in a message box
        /// and not rethrown, so COS keeps its previous list.
        /// </summary>
        private void CALLAZA_m_OdpisoveSkupiny()
        {
            try
            {
                base.CALLAZA_m_SetItemValidValuesDB(base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectOdpisoveSkupiny.Replace("callaza_OdpisSposob", CALLAZA_m_SqlText(base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value)), true);
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_OdpisoveSkupiny :: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Shows HZPO only when CALLAZA_m_KontrolaDatumuZaradenia returns false and
        /// callaza_i_bPovolitUctPlan is set. It is enabled only when the argument is true and its
        /// converted value is not "Y". For example, an argument of true with HZPO already "Y" gives
        /// a visible but disabled box. Every other case hides and disables it. The date check also
        /// overwrites callaza_i_sErrMsg.
        /// </summary>
        private void CALLAZA_m_SetHZPO(bool callaza_a_bValue)
        {
            try
            {
                if (!this.CALLAZA_m_KontrolaDatumuZaradenia(out this.callaza_i_sErrMsg, 1) && this.callaza_i_bPovolitUctPlan)
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", base.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_ValueConverted != "Y" && callaza_a_bValue);
                    base.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_SboItem.Visible = callaza_a_bValue;
                }
                else
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);
                    base.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_SboItem.Visible = false;
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_SetHZPO :: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Same rule as CALLAZA_m_SetHZPO, applied to HZPOD and gated by callaza_i_bPovolitDanOdpis
        /// instead. HandleComboCOM passes true only in the "C" branch, so the other codes always
        /// hide it.
        /// </summary>
        private void CALLAZA_m_SetHZPOD(bool callaza_a_bValue)
        {
            try
            {
                if (!this.CALLAZA_m_KontrolaDatumuZaradenia(out this.callaza_i_sErrMsg, 1) && this.callaza_i_bPovolitDanOdpis)
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HZPOD", base.CALLAZA_p_Items["CALLAZA_HZPOD"].CALLAZA_p_ValueConverted != "Y" && callaza_a_bValue);
                    base.CALLAZA_p_Items["CALLAZA_HZPOD"].CALLAZA_p_SboItem.Visible = callaza_a_bValue;
                }
                else
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HZPOD", false);
                    base.CALLAZA_p_Items["CALLAZA_HZPOD"].CALLAZA_p_SboItem.Visible = false;
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_SetHZPOD :: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Locks HPUO while HCZ1 is "Y" and unlocks it otherwise. Only a user change also clears
        /// HPUO and marks it changed, so a stored "Y" in HPUO survives loading.
        /// </summary>
        private void CALLAZA_m_HandleHCZ1(bool callaza_a_bLoad)
        {
            try
            {
                if (base.CALLAZA_p_Items["CALLAZA_HCZ1"].CALLAZA_p_Value == "Y")
                {
                    if (!callaza_a_bLoad)
                    {
                        // "N" unticks HPUO. HPUO is forced off only on
                        // user change, not on load.
                        base.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value = "N";
                        base.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_ValueChanged = true;
                    }

                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                }
                else
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", true);
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleHCZ1: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// For each of EUP1 to EUP4 that has a value, runs callaza_i_sDM_SelectUctovnaOsnova with
        /// that value. When the query returns exactly one row, its S_Col01 value is copied into
        /// EMD, EDAL, EMDO or EDO. Zero rows leave the target unchanged.
        /// </summary>
        private void CALLAZA_m_SetValueOfAccountPoCTU()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_oDataSupply = null;
            string callaza_loc_sSelect = "";
            try
            {
                if (base.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
                {
                    callaza_loc_sSelect = this.callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_SqlText(base.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value));
                    callaza_loc_oDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
                    if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        base.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                    else
                    {
                        // Only the EUP1 lookup handles several rows. It keeps the row whose
                        // S_Col01 equals CTU's value, and if none matches, EMD keeps its current
                        // value.
                        if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count > 1)
                        {
                            checked
                            {
                                for (int i = 0; i < callaza_loc_oDataSupply.CALLAZA_p_Rows.Count; i++)
                                {
                                    if (callaza_loc_oDataSupply.CALLAZA_p_Rows[i].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value == base.CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_Value)
                                    {
                                        base.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_loc_oDataSupply.CALLAZA_p_Rows[i].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                                    }
                                }
                            }
                        }
                    }
                }

                // From here the EUP2 to EUP4 lookups accept only a single-row result. With several
                // rows, EDAL, EMDO and EDO are left unchanged.
                if (base.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
                {
                    callaza_loc_sSelect = this.callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_SqlText(base.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value));
                    callaza_loc_oDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
                    if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        base.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }

                if (base.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
                {
                    callaza_loc_sSelect = this.callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_SqlText(base.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value));
                    callaza_loc_oDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
                    if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        base.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }

                if (base.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
                {
                    callaza_loc_sSelect = this.callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_SqlText(base.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value));
                    callaza_loc_oDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
                    if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        base.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The variable holds the data supply from the last lookup that ran, or null if all
                // four source items were empty.
                if (callaza_loc_oDataSupply != null)
                {
                    callaza_loc_oDataSupply.Dispose();
                }
            }
        }
    }
}
