/*
 * Drives the depreciation-related controls of a form in the SAP Business One client and the
 * actions behind them. A combo value selects the visible pane. The chosen depreciation method
 * enables, clears or hides group, period and plan fields. Four posting buttons open a child form
 * for a prepared account value. Account codes are resolved from helper fields, through one
 * combined SQL query when account segmentation is on. A recalculation posts depreciation inside a
 * company transaction. State shared between methods includes callaza_i_sErrMsg,
 * callaza_i_sValueOfAccount, the four pressed flags and callaza_i_bPrepocetCasovehoPlanuDan, so
 * the field that one method writes must be set before the next method reads it.
 */
using System;
using System.Collections;
using System.Data;
using SAPbouiCOM;
using SAPbobsCOM;

using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA_Form
    {
        /// <summary>
        /// Maps the CALLAZA_CUP combo value to a pane level. Values "2" and "5" both give pane 0,
        /// and "6", "7" and "8" all give pane 3. Any other value, empty included, leaves the
        /// current PaneLevel as it is.
        /// </summary>
        private void CALLAZA_m_HandleComboCUPLoad()
        {
            // The match is an exact string compare, so a value with spaces or a different code
            // falls to the default branch and changes nothing.
            switch (CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value)
            {
                case  "1":
                    CALLAZA_p_SboForm.PaneLevel = 2;
                    break;
                case  "2":
                    CALLAZA_p_SboForm.PaneLevel = 0;
                    break;
                case  "3":
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    break;
                case  "4":
                    CALLAZA_p_SboForm.PaneLevel = 5;
                    break;
                case  "5":
                    CALLAZA_p_SboForm.PaneLevel = 0;
                    break;
                case  "6":
                   CALLAZA_p_SboForm.PaneLevel = 3;
                    break;
                case  "7":
                    CALLAZA_p_SboForm.PaneLevel = 3;
                    break;
                case  "8":
                    CALLAZA_p_SboForm.PaneLevel = 3;
                    break;
                case  "9":
                    CALLAZA_p_SboForm.PaneLevel = 4;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the depreciation group, period and plan controls to match the chosen method. On
        /// load (callaza_a_bLoad) the group list is not refilled, and the recalculation flag keeps
        /// its stored value for "C". An unlisted value changes no controls but still reaches the
        /// warning check below.
        /// </summary>
        private void CALLAZA_m_HandleComboCOM(string callaza_a_sItemUID, bool callaza_a_bLoad)
        {
           // The value is read once and kept so that the warning check after the switch tests the
           // same method code that chose the branch.
           string callaza_l_sValue = CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_Value;
           switch (callaza_l_sValue)
           {
                // Nine method codes share this branch: the group becomes mandatory, the group,
                // period and recalculation controls are enabled, and the tax plan is cleared while
                // the accounting plan keeps its values.
                case  "R": // Rovnomerne
                case "Z":
                case "A":
                case "B":
                case "E":
                case "F":
                case "G":
                case "H":
                case "J":
                    CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_Mandatory = true;
                    // CALLAZA_m_OdpisoveSkupiny builds the list from the CALLAZA_COM value and not
                    // from callaza_a_sItemUID, so the refill always follows that combo whichever
                    // item raised the call.
                    if (!callaza_a_bLoad) CALLAZA_m_OdpisoveSkupiny();
                    CALLAZA_m_DobaOdpisovania(callaza_a_bLoad);
                    CALLAZA_p_Items.Item("CALLAZA_EPOS").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_EKPOS").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_BPOS").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_SboItem.Enabled = true;

                    // With (true, false) only EDCOO, EDCOD and EDPR are emptied. The accounting
                    // plan fields and HZPO are left untouched.
                    CALLAZA_m_VyprazdniCasovyPlan(true, false);
                    CALLAZA_p_Items.Item("CALLAZA_EDPR").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_BDPCP").CALLAZA_p_SboItem.Enabled = false;
                    // This flag is set to true for the R group, N and U. Only C clears it, and
                    // only on a user change.
                    callaza_i_bPrepocetCasovehoPlanuDan = true;

                    CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_SboItem.Visible = true;
                    // Passing false hides and disables HZPOD for every method except C, whatever
                    // the date check or callaza_i_bPovolitDanOdpis say.
                    CALLAZA_m_SetHZPOD(false);
                    CALLAZA_p_Items.Item("CALLAZA_EUPR").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_BPCP").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_EPDR").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_BRO").CALLAZA_p_SboItem.Enabled = true;

                    break;

                // N clears the group and both period fields and sets EPDR to "0" rather than to
                // empty. It then empties both plans, which also sets HZPO to "N".
                case  "N": // Nepríde k odpisovaniu
                    CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_Mandatory = false;

                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPOS", string.Empty, true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EKPOS", string.Empty, true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_COS", string.Empty, true);
                    // The EDOR field and the two LDOR captions are reset only when
                    // callaza_i_sKodStatu is "SK". For other country codes they keep their
                    // content.
                    if (callaza_i_sKodStatu == "SK")
                    {
                        CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EDOR", string.Empty, true);
                        CALLAZA_p_Items.Item("CALLAZA_LDOR2").CALLAZA_p_SboStaticText.Caption = "";
                        CALLAZA_p_Items.Item("CALLAZA_LDOR3").CALLAZA_p_SboStaticText.Caption = "";
                    }
                    CALLAZA_p_Items.Item("CALLAZA_EPOS").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_EKPOS").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_BPOS").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_SboItem.Enabled = false;

                    CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_SboItem.Visible = true;
                    // CALLAZA_m_NastavItemValueANDChanged is passed true here, as in the other
                    // calls, so the value is written and the item is also flagged as changed.
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPDR", "0", true);

                    // Both flags are true, so the accounting fields ECOOD, ECODO and EUPR are
                    // emptied as well, and HZPO is forced to "N" without its changed flag being
                    // set.
                    CALLAZA_m_VyprazdniCasovyPlan(true, true);
                    CALLAZA_p_Items.Item("CALLAZA_EDPR").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_BDPCP").CALLAZA_p_SboItem.Enabled = false;
                    callaza_i_bPrepocetCasovehoPlanuDan = true;

                   CALLAZA_m_SetHZPOD(false);
                   CALLAZA_p_Items.Item("CALLAZA_BRO").CALLAZA_p_SboItem.Enabled = true;

                    break;

                // U clears the same group fields as N but keeps the accounting plan and does not
                // touch EPDR. It is the only branch that hides HPUO.
                case  "U":
                    CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_Mandatory = false;
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_COS", string.Empty, true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPOS", string.Empty, true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EKPOS", string.Empty, true);

                    if (callaza_i_sKodStatu == "SK")
                    {
                        CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EDOR", string.Empty, true);
                        CALLAZA_p_Items.Item("CALLAZA_LDOR2").CALLAZA_p_SboStaticText.Caption = "";
                        CALLAZA_p_Items.Item("CALLAZA_LDOR3").CALLAZA_p_SboStaticText.Caption = "";
                    }

                    CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_EPOS").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_EKPOS").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_BPOS").CALLAZA_p_SboItem.Enabled = false;

                    CALLAZA_p_Items.Item("CALLAZA_EDPR").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_BDPCP").CALLAZA_p_SboItem.Enabled = false;

                    CALLAZA_m_VyprazdniCasovyPlan(true, false);
                    callaza_i_bPrepocetCasovehoPlanuDan = true;

                    // Hiding HPUO here is undone only when another method is chosen, because every
                    // other branch sets it visible again.
                    CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_m_SetHZPOD(false);
                    CALLAZA_p_Items.Item("CALLAZA_BRO").CALLAZA_p_SboItem.Enabled = true;
                    break;

                // C keeps both plans and enables EDPR and BDPCP so the tax plan can be edited by
                // hand. It also clears EOSOD, which no other branch does.
                case  "C":
                    CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_Mandatory = false;
                    CALLAZA_m_DobaOdpisovania(callaza_a_bLoad);

                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EPOS", string.Empty, true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EKPOS", string.Empty, true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_COS", string.Empty, true);
                    CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EOSOD", string.Empty, true);
                    // Unlike N and U, only EDOR is cleared for "SK". The LDOR2 and LDOR3 captions
                    // keep their text.
                    if (callaza_i_sKodStatu == "SK")
                    {
                        CALLAZA_m_NastavItemValueANDChanged("CALLAZA_EDOR", string.Empty, true);
                    }

                    CALLAZA_p_Items.Item("CALLAZA_EPOS").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_EKPOS").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_BPOS").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_SboItem.Enabled = false;
                    CALLAZA_p_Items.Item("CALLAZA_EDPR").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_BDPCP").CALLAZA_p_SboItem.Enabled = true;
                    if (!callaza_a_bLoad) callaza_i_bPrepocetCasovehoPlanuDan = false;

                    CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_SboItem.Visible = true;
                    // This is the only branch that passes true. HZPOD still shows only if
                    // CALLAZA_m_KontrolaDatumuZaradenia returns false and
                    // callaza_i_bPovolitDanOdpis is set.
                    CALLAZA_m_SetHZPOD(true);
                    CALLAZA_p_Items.Item("CALLAZA_EUPR").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_BPCP").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_EPDR").CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items.Item("CALLAZA_BRO").CALLAZA_p_SboItem.Enabled = true;
                    break;

           }
                // The integer compare assumes ValueConverted is yyyymmdd, for example 20200101. On
                // load the warning appears only for placement dates from that day on. On a user
                // change it always appears. An empty or non-numeric value shows no warning on load.
                int callaza_l_iDatumZaradenia;
                if (!callaza_a_bLoad || (int.TryParse(CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted, out callaza_l_iDatumZaradenia) && callaza_l_iDatumZaradenia >= 20200101)) // v roku 2020
                {
                    // Example: with country "CZ", asset kind "2" and method "U", the message box
                    // appears. With method "N" it does not. Any code that is not "N", an unlisted
                    // one included, passes this test.
                    if (callaza_i_sKodStatu == "CZ"
                        && callaza_i_sDruhMajetku == "2"
                        && callaza_l_sValue != "N")
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleComboCOM_01"), 1, "", "", "");
                }
        }

        /// <summary>
        /// Empties the tax plan fields, the accounting plan fields, or both, according to the two
        /// flags. Only fields that hold a value are emptied and flagged as changed, so fields that
        /// are already empty do not raise change handling. Exceptions go back to the caller.
        /// </summary>
        private void CALLAZA_m_VyprazdniCasovyPlan(bool callaza_a_bDanovy, bool callaza_a_bUctovny)
        {
            ArrayList callaza_la_items = new ArrayList();
            try
            {
                if (callaza_a_bDanovy)
                {
                    callaza_la_items.Add("CALLAZA_EDCOO");
                    callaza_la_items.Add("CALLAZA_EDCOD");
                    callaza_la_items.Add("CALLAZA_EDPR");
                }
                if (callaza_a_bUctovny)
                {
                    callaza_la_items.Add("CALLAZA_ECOOD");
                    callaza_la_items.Add("CALLAZA_ECODO");
                    callaza_la_items.Add("CALLAZA_EUPR");
                    // HZPO is set to "N" directly and is not added to the list, so it is never
                    // flagged as changed.
                    CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_Value = "N";
                }
                // Example: with only the tax flag set, EDCOO = "5" and EDPR empty, EDCOO is
                // emptied and flagged, and EDPR is skipped.
                for (int x = 0; x < callaza_la_items.Count; x++)
                {
                    if (CALLAZA_p_Items.Item(callaza_la_items[x].ToString()).CALLAZA_p_Value != string.Empty)
                    {
                        CALLAZA_p_Items.Item(callaza_la_items[x].ToString()).CALLAZA_p_Value = string.Empty;
                        CALLAZA_p_Items.Item(callaza_la_items[x].ToString()).CALLAZA_p_ValueChanged = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Pairs each posting button with its helper field: BMD with EUP1, BDAL with EUP2, BMDO
        /// with EUP3 and BDO with EUP4. The helper value is stored in callaza_i_sValueOfAccount
        /// before CALLAZA_m_HandleValueOfAccount runs, because that method reads the field and not
        /// a parameter. An unknown UID does nothing and leaves the field as it was.
        /// </summary>
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID) 
        {
            if (callaza_a_sItemUID == "CALLAZA_BMD") {
                callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value;
                CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
            } else if (callaza_a_sItemUID == "CALLAZA_BDAL") {
                callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value;
                CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
            } else if (callaza_a_sItemUID == "CALLAZA_BMDO") {
                callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value;
                CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
            } else if (callaza_a_sItemUID == "CALLAZA_BDO") {
                callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value;
                CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
            }
        }

        /// <summary>
        /// With a non-empty callaza_i_sValueOfAccount, sets the pressed flag matching the button
        /// and opens form CALLAZA_FZUO with this form as its parent. With an empty value, shows the
        /// localized error instead and sets no flag.
        /// </summary>
        private void CALLAZA_m_HandleValueOfAccount(string callaza_a_sItemUID)
        {
            if (callaza_i_sValueOfAccount != string.Empty)
            {
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_BMD":
                        // The flags are only ever set to true in this method and are set before
                        // the child form is created.
                        callaza_i_bPressed_ZaradenieUctujMD = true;
                        break;
                    case "CALLAZA_BDAL":
                        callaza_i_bPressed_ZaradenieUctujDAL = true;
                        break;
                    case "CALLAZA_BMDO":
                        callaza_i_bPressed_OdpisyUctujMD = true;
                        break;
                    case "CALLAZA_BDO":
                        callaza_i_bPressed_OdpisyUctujDAL = true;
                        break;
                }
                // The form is frozen while the child form is created and unfrozen right after, so
                // an exception from CALLAZA_m_CreateForm would leave it frozen.
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this); 
                CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleValueOfAccount_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Enables each posting button exactly when its paired EUP field is non-empty, using the
        /// same pairs as CALLAZA_m_HandleUctovnictvo. An enabled button therefore never reaches the
        /// empty-value error branch, as long as both run on the same values. Exceptions go back to
        /// the caller.
        /// </summary>
        private void CALLAZA_m_HandlePredkontacieButtons()
        {
            try {
                if (CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value != string.Empty) {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", true);
                } else {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                }
                if (CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != string.Empty) {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", true);
                } else {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                }
                if (CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value != string.Empty) {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BMDO", true);
                } else {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BMDO", false);
                }
                if (CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value != string.Empty) {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BDO", true);
                } else {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BDO", false);
                }
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Copies account codes from the five source items (second column) into their target items
        /// (first column). Returns true with an empty message on success. On failure it returns
        /// false with callaza_a_sErrorMessage set, either to the localized text or to the form name
        /// plus the exception message. When no source item is mandatory, every target is left empty
        /// and the result is still true.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bRetVal = false;
            // Length counts all ten strings, so Length / 2 gives the five rows walked by every
            // loop below.
            string[,] callaza_la_Items = new string[5, 2] {{"CALLAZA_EMD1","CALLAZA_EMD"}
                                                       ,{"CALLAZA_EDAL1","CALLAZA_EDAL"}
                                                       ,{"CALLAZA_EMDO1","CALLAZA_EMDO"}
                                                       ,{"CALLAZA_EDO1","CALLAZA_EDO"}
                                                       ,{"CALLAZA_ETU1","CALLAZA_CTU"}};
            Hashtable callaza_l_htMandatoryItems = new Hashtable();
            callaza_a_sErrorMessage = "";
            try
            {
                // inicializácia hashtable s položkami ktoré sú povinné z pohľadu vyplnenia, ak sú vložené predkontácie do pomôcok
                for (int callaza_l_iAccount_cycle = 0; callaza_l_iAccount_cycle < callaza_la_Items.Length / 2; callaza_l_iAccount_cycle++)
                {
                    // Every target is emptied first, so in the segmented path the targets of
                    // non-mandatory sources stay empty.
                    CALLAZA_p_Items.Item(callaza_la_Items[callaza_l_iAccount_cycle, 0]).CALLAZA_p_Value = "";
                    if (CALLAZA_p_Items.Item(callaza_la_Items[callaza_l_iAccount_cycle, 1]).CALLAZA_p_Mandatory)
                    {
                        // Hashtable.Add throws on a duplicate key. The five source UIDs in the
                        // table are distinct, so each mandatory one is added once.
                        callaza_l_htMandatoryItems.Add(callaza_la_Items[callaza_l_iAccount_cycle, 1], "");
                    }
                }
                if (callaza_l_htMandatoryItems.Count > 0)
                {
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        // The result of Replace is written back into the shared template. The
                        // separator is therefore put in on the first call, and later calls find no
                        // placeholder left to replace.
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);
                        string callaza_l_sQuery = "";
                        string callaza_l_sQueryConnectionUnion = "";
                        string callaza_l_sCustomSqlWhere = "";
                        for (int callaza_l_iAccount_cycle = 0; callaza_l_iAccount_cycle < callaza_la_Items.Length / 2; callaza_l_iAccount_cycle++)
                        {
                            if (callaza_l_htMandatoryItems.ContainsKey(callaza_la_Items[callaza_l_iAccount_cycle, 1]))
                            {
                                // Each mandatory source adds one copy of the template, with its
                                // value (single quotes doubled) and its target UID filled in.
                                // Example: if EMD and EDO are mandatory, the query is "copy for
                                // EMD1 UNION copy for EDO1", with no UNION before the first copy.
                                callaza_l_sCustomSqlWhere = callaza_l_sQueryConnectionUnion + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", (CALLAZA_p_Items.Item(callaza_la_Items[callaza_l_iAccount_cycle, 1]).CALLAZA_p_Value ?? string.Empty).Replace("'", "''"));
                                callaza_l_sCustomSqlWhere = callaza_l_sCustomSqlWhere.Replace("callaza_ItemUIDOut", callaza_la_Items[callaza_l_iAccount_cycle, 0]);
                                callaza_l_sQuery += callaza_l_sCustomSqlWhere;
                                callaza_l_sQueryConnectionUnion = " UNION ";
                            }
                        }
                        // The result is expected to carry an ItemUID column holding the target UID
                        // and an AcctCode column holding the resolved account.
                        System.Data.DataTable callaza_la_Accounts = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sQuery);

                        if (callaza_la_Accounts != null)
                        {
                            // Exactly one row per mandatory item is required. Example: three
                            // mandatory sources but only two rows returned gives false with error
                            // message _01, and no target is filled.
                            if (callaza_la_Accounts.Rows.Count == callaza_l_htMandatoryItems.Count)
                            {
                                for (int callaza_l_iAccount_cycle = 0; callaza_l_iAccount_cycle < callaza_la_Items.Length / 2; callaza_l_iAccount_cycle++)
                                {
                                    if (callaza_l_htMandatoryItems.ContainsKey(callaza_la_Items[callaza_l_iAccount_cycle, 1]))
                                    {
                                        // Takes the first row whose ItemUID matches this target.
                                        // If a target has no row even though the counts match,
                                        // indexing [0] throws, and the outer catch turns that into
                                        // false with the exception text.
                                        CALLAZA_p_Items.Item(callaza_la_Items[callaza_l_iAccount_cycle, 0]).CALLAZA_p_Value = callaza_la_Accounts.Select("ItemUID='" + callaza_la_Items[callaza_l_iAccount_cycle, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }
                                callaza_l_bRetVal = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                            }
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
                    else // Nemám import SAP s nastavením segmentov účtovného rozvrhu.
                    {
                        // Without segmentation, all five source values are copied as they are,
                        // including those of non-mandatory sources.
                        for (int callaza_l_iAccount_cycle = 0; callaza_l_iAccount_cycle < callaza_la_Items.Length / 2; callaza_l_iAccount_cycle++)
                        {                            
                            CALLAZA_p_Items.Item(callaza_la_Items[callaza_l_iAccount_cycle, 0]).CALLAZA_p_Value = CALLAZA_p_Items.Item(callaza_la_Items[callaza_l_iAccount_cycle, 1]).CALLAZA_p_Value;
                        }
                        callaza_l_bRetVal = true;
                    }
                }
                else // žiadne povinné položky - preto vraciam True
                {
                    callaza_l_bRetVal = true;
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov :: " + ex.Message;
            }
            return callaza_l_bRetVal;
        }

        /// <summary>
        /// Looks up the localized message for the given key, stores it in callaza_i_sErrMsg and
        /// shows it. A failure is rethrown with the form name and method name prefixed.
        /// </summary>
        private void CALLAZA_m_Oznam(string callaza_a_sMsg)
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, callaza_a_sMsg);
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + ex.Message);
            }
        }

        /// <summary>
        /// Recalculates depreciation on the card up to the current day. The steps run in this
        /// order: the placement-date check, then two count queries that must each return "0", then
        /// a Yes/No confirmation, then the posting inside one company transaction. On success, the
        /// parent form that is set is refreshed. Exceptions are shown in a message box rather than
        /// thrown.
        /// </summary>
        private void CALLAZA_m_PrepocetOdpisov()
        {
            string callaza_l_sQuery = "";
            bool callaza_callaza_l_bDoTransAction = false;
            bool callaza_l_bUser_NotAccept = false;

            try
            {
                // The check writes its message into callaza_i_sErrMsg, which the else branch at
                // the end shows unchanged when the check fails.
                if (CALLAZA_m_KontrolaDatumuZaradenia(out callaza_i_sErrMsg, 1))
                {
                    // parameter1 is the first foreign key, parameter2 the primary key and
                    // parameter3 the converted placement date. Each value has its single quotes
                    // doubled before it is put into the query.
                    callaza_l_sQuery = callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1", (CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value ?? string.Empty).Replace("'", "''"));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter2", (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value ?? string.Empty).Replace("'", "''"));
                    callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter3", (CALLAZA_p_Items.Item("CALLAZA_EDZM").CALLAZA_p_ValueConverted ?? string.Empty).Replace("'", "''"));
                    // The first value of the result is compared as a string. Only the text "0"
                    // lets the flow continue; anything else shows message _01.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sQuery) == "0")
                    {
                        // The second template reuses parameter2 for the primary key and fills
                        // parameter4 with the literal "7".
                        callaza_l_sQuery = callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value ?? string.Empty).Replace("'", "''"));
                        callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_parameter4", "7");
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sQuery) == "0")
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_03");
                            // The return value 1 means the first button, Yes, was chosen. Any
                            // other answer only sets callaza_l_bUser_NotAccept, which suppresses
                            // the closing message in finally.
                            if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, "&" + CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, "&" + CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                            {
                                // The transaction covers only the stored-procedure call. The
                                // company object is committed or rolled back before the parent
                                // form is refreshed.
                                CALLAZA_p_SboCompany.StartTransaction();
                                // zaúčtovanie postupnými odpismi do aktuálneho dňa =================== START ================================
                                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_l_SPResult = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y", "");
                                if (callaza_l_SPResult.CALLAZA_p_IsError)
                                {
                                    callaza_callaza_l_bDoTransAction = false;
                                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_SPResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                }
                                else
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                    callaza_callaza_l_bDoTransAction = true;
                                }
                                // zaúčtovanie postupnými odpismi do aktuálneho dňa =================== KONIEC ================================
                                if (CALLAZA_p_ParentFormFDPDM != null && callaza_callaza_l_bDoTransAction)
                                {
                                    // Only one parent is refreshed. CALLAZA_p_ParentFormFDPDM wins
                                    // when both are set, and neither is refreshed after a
                                    // rollback.
                                    CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                }
                                else if (CALLAZA_p_ParentFormFDPPM != null && callaza_callaza_l_bDoTransAction)
                                {
                                    CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                }
                            }
                            else
                            {
                                callaza_l_bUser_NotAccept = true;
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_PrepocetOdpisov :: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                // InTransaction can still be true here only when an exception was thrown between
                // StartTransaction and EndTransaction. Rolling back then also marks the run as
                // failed.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    callaza_callaza_l_bDoTransAction = false;
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
                // Message _04 follows only a commit. Every other path shows message _05 after the
                // message already shown, except when the user declined: a failed date check, a
                // non-zero count, a procedure error and an exception all end here.
                if (callaza_callaza_l_bDoTransAction)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_04"), 1, "", "", "");
                }
                else if (!callaza_l_bUser_NotAccept)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetOdpisov_05"), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                }
            }
        }

        /// <summary>
        /// Refills the CALLAZA_COS valid values from callaza_i_sSelectOdpisoveSkupiny, with its
        /// placeholder replaced by the CALLAZA_COM value. Errors are shown in a message box and not
        /// passed on.
        /// </summary>
        private void CALLAZA_m_OdpisoveSkupiny()
        {
            try
            {
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_SboComboBox, callaza_i_sSelectOdpisoveSkupiny.Replace("callaza_OdpisSposob", CALLAZA_p_Items.Item("CALLAZA_COM").CALLAZA_p_Value), true);
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_OdpisoveSkupiny :: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Shows HZPO only when CALLAZA_m_KontrolaDatumuZaradenia returns false and
        /// callaza_i_bPovolitUctPlan is set. In every other case it is hidden and disabled. The
        /// call also overwrites callaza_i_sErrMsg.
        /// </summary>
        private void CALLAZA_m_SetHZPO(bool callaza_a_bValue)
        {
            try
            {
                if (!CALLAZA_m_KontrolaDatumuZaradenia(out callaza_i_sErrMsg, 1) && callaza_i_bPovolitUctPlan)
                {
                    // Once HZPO holds "Y" it can no longer be enabled. Example: value "Y" with
                    // callaza_a_bValue true leaves the box visible but disabled.
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_ValueConverted != "Y" ? callaza_a_bValue : false);
                    CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_SboItem.Visible = callaza_a_bValue;
                }
                else
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);
                    CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_SboItem.Visible = false;
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_SetHZPO :: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Tax counterpart of the method above, controlled by callaza_i_bPovolitDanOdpis.
        /// </summary>
        private void CALLAZA_m_SetHZPOD(bool callaza_a_bValue)
        {
            try
            {
                // Example: the date check returns false, callaza_i_bPovolitDanOdpis is true and
                // HZPOD is "N". Passing true then shows the box and enables it, and passing false
                // hides it.
                if (!CALLAZA_m_KontrolaDatumuZaradenia(out callaza_i_sErrMsg, 1) && callaza_i_bPovolitDanOdpis)
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HZPOD", CALLAZA_p_Items.Item("CALLAZA_HZPOD").CALLAZA_p_ValueConverted != "Y" ? callaza_a_bValue : false);
                    CALLAZA_p_Items.Item("CALLAZA_HZPOD").CALLAZA_p_SboItem.Visible = callaza_a_bValue;
                }
                else
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HZPOD", false);
                    CALLAZA_p_Items.Item("CALLAZA_HZPOD").CALLAZA_p_SboItem.Visible = false;
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_SetHZPOD :: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// When HCZ1 is "Y", HPUO is disabled. On a user change it is also reset to
        /// bool.FalseString and flagged as changed. On load its stored value is kept. When HCZ1 is
        /// anything but "Y", HPUO is enabled again without its value being touched.
        /// </summary>
        private void CALLAZA_m_HandleHCZ1(bool callaza_a_bLoad)
        {
            try
            {
                if (CALLAZA_p_Items.Item("CALLAZA_HCZ1").CALLAZA_p_Value == "Y")
                {
                    if (!callaza_a_bLoad)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_Value = bool.FalseString;
                        CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_ValueChanged = true;
                    }
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                }
                else
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", true);
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_HandleHCZ1: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// For each non-empty EUP field, runs the account chart query with that value and copies
        /// column S_Col01 into the paired target: EUP1 to EMD, EUP2 to EDAL, EUP3 to EMDO and EUP4
        /// to EDO. Exceptions are swallowed, so an error leaves the remaining targets unchanged.
        /// </summary>
        private void CALLAZA_m_SetValueOfAccountPoCTU()
        {
            CALLAZA_DataSupply callaza_l_DataSupply = null;
            string callaza_l_sQuery = "";
            try
            {                
                if (CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sQuery = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", (CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value ?? string.Empty).Replace("'", "''"));
                    callaza_l_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sQuery);
                    // A single row is taken directly. With no rows the target keeps its previous
                    // value.
                    if (callaza_l_DataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Value = callaza_l_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                    else if (callaza_l_DataSupply.CALLAZA_p_Rows.Count > 1)
                    {
                        // Only EUP1 handles several rows, by keeping the row whose S_Col01 equals
                        // the CALLAZA_CTU value. For EUP2 to EUP4, more than one row leaves the
                        // target unchanged.
                        for (int callaza_l_iRows = 0; callaza_l_iRows < callaza_l_DataSupply.CALLAZA_p_Rows.Count; callaza_l_iRows++)
                        {
                            // Because the compared column is the one assigned, a match writes the
                            // CALLAZA_CTU value itself into EMD. With no match, EMD keeps its
                            // previous value.
                            if (callaza_l_DataSupply.CALLAZA_p_Rows[callaza_l_iRows].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value == CALLAZA_p_Items.Item("CALLAZA_CTU").CALLAZA_p_Value)
                            {
                                CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Value = callaza_l_DataSupply.CALLAZA_p_Rows[callaza_l_iRows].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                            }
                        }
                    }
                }
                if (CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sQuery = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", (CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value ?? string.Empty).Replace("'", "''"));
                    callaza_l_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sQuery);
                    if (callaza_l_DataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = callaza_l_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
                if (CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sQuery = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", (CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value ?? string.Empty).Replace("'", "''"));
                    callaza_l_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sQuery);
                    if (callaza_l_DataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EMDO").CALLAZA_p_Value = callaza_l_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
                if (CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sQuery = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", (CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value ?? string.Empty).Replace("'", "''"));
                    callaza_l_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sQuery);
                    if (callaza_l_DataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EDO").CALLAZA_p_Value = callaza_l_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
            }
            catch
            {
            }
            finally { if (callaza_l_DataSupply != null) callaza_l_DataSupply.Dispose(); }
        }
    }
}
