/*
 * Runs a settings form for the add-on. It loads one row of the CALLAZA_MNAS user table, lets the
 * user edit it across three panes, and saves it together with related rows in CALLAZA_MKONF. The
 * constructor reads SQL texts by index from the form's XML source, and the load event fills the
 * items, creating the settings row when none exists yet. Item events mark edited controls as
 * changed. Pressing button 1 in update mode runs CALLAZA_m_AktualizujNastavenie, and its result
 * decides whether the update goes on. Folder and file pickers run on separate STA threads that set
 * a shared flag, which stops the form from closing until the dialog ends.
 */
using System;
using System.Data;
using System.Collections;
using CALLAZA.Base.Record;
using CALLAZA.Base.Form;
using SAPbouiCOM;
using CALLAZA.Base.Report;
using SAPbobsCOM;
using System.Threading;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Each event override below does its own work first and then hands the event to the base
    /// version, unless it has cancelled the event by setting BubbleEvent to false.
    /// </summary>
    public class CALLAZA_FDMJNAS : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region AddOn
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Shortcut to the business helper of the add-on, which runs every query, SQL command and
        /// settings lookup in this form.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }
        #endregion AddOn

        /// <summary>
        /// The add-on reference is stored before anything else, because CALLAZA_p_Bussiness and
        /// CALLAZA_p_AddOn read it in the very next statements.
        /// </summary>
        public CALLAZA_FDMJNAS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) :
            base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Every query text is fetched once by its index in the form's SQL source file and kept
            // in a field. Several of these texts hold placeholders that later methods replace
            // before running them.
            callaza_i_sSelectNastavenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectKontrolaDni = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectDlzka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectMigraciaADN = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectSeries = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sInsertInventurneSablony = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sSelectPovinnePoliaZoznam = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
            callaza_i_sSelectPovinnePoliaOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);

            // These two localized texts are the success and failure suffixes that
            // CALLAZA_m_MigraciaADN appends to its result message.
            callaza_i_sResultOK = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FDMJNAS_01");
            callaza_i_sResultChyba = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FDMJNAS_02");
        }

        #region Udalosti
        /// <summary>
        /// Udalost nacitania FORM.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's own items are filled before the base load handler runs, so the base
            // handler sees the loaded values.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Udalost zatvorenia FORM ked bola udalost kanonisovana.
        /// </summary>
        /// <param name="pVal">ItemEvent - udaje o udalosti</param>
        /// <param name="BubbleEvent">Rozhodnutie, ci sa bude udalost preberat.</param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // When the record is only in the established state, the row under the current primary
            // key is deleted before the close goes on. CALLAZA_m_LoadForm creates that state
            // through CALLAZA_m_RecordEstablish when no settings row exists, so a row the user
            // never saved does not stay behind.
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The default is to let the event continue; only the update branch can turn it to
            // false.
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                //UPDATE
                case "1":
                    // The save logic runs only in update mode. If CALLAZA_m_AktualizujNastavenie
                    // returns false, BubbleEvent stays false, the base handler is skipped and the
                    // button press is cancelled. In any other mode the press passes through
                    // unchanged.
                    if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                        BubbleEvent = CALLAZA_m_AktualizujNastavenie();

                    break;

                case "CALLAZA_BSAP":
                    CALLAZA_m_CommonSettings();
                    break;

                case "CALLAZA_BMIG":
                    {
                        // The migration runs in two steps. Action 4 checks whether it may start,
                        // and it shows its own message when it may not. Only if that check passes
                        // does action 1 run. Its result table and message go into a new
                        // CALLAZA_FTEXT form that writes to MigADN.txt, and that form's next
                        // button is enabled only when action 1 succeeded.
                        bool vbMigracia = false;
                        System.Data.DataTable dtVypisHodnot;
                        if (CALLAZA_m_MigraciaADN("4", out dtVypisHodnot, out callaza_i_sErrMsg))
                        {
                            vbMigracia = CALLAZA_m_MigraciaADN("1", out dtVypisHodnot, out callaza_i_sErrMsg);
                            callaza_i_clsFTEXT = (CALLAZA_FTEXT)callaza_i_clsAddOn.CALLAZA_m_CreateForm("CALLAZA_FTEXT", this);
                            callaza_i_clsFTEXT.CALLAZA_p_FileNameOut = "MigADN.txt";
                            callaza_i_clsFTEXT.CALLAZA_m_NaplnPS(dtVypisHodnot, false, callaza_i_sErrMsg, true);
                            callaza_i_clsFTEXT.CALLAZA_m_EnableBNEXT(vbMigracia);
                        }
                    }
                    break;

                // These check boxes are flagged as changed before the press is processed. The save
                // path reads the flag directly, for example to decide whether to ask about HEDM or
                // whether to run the template insert for HPCK. It also covers every entry of
                // callaza_i_aPovinnePolia.
                case "CALLAZA_HEDM":
                case "CALLAZA_HIUO":
                case "CALLAZA_HSMD":
                case "CALLAZA_HPUS":
                case "CALLAZA_HPCK":
                case "CALLAZA_HTCKA":
                case "CALLAZA_HZIIC":
                case "CALLAZA_HZZM":
                case "CALLAZA_HZPZ":
                case "CALLAZA_HNZC":
                case "CALLAZA_HDCK":
                case "CALLAZA_HDKUM":
                case "CALLAZA_HDKOZ":
                case "CALLAZA_HDKST":
                case "CALLAZA_HDPRJ":
                case "CALLAZA_HDIIC":
                case "CALLAZA_HDDM":
                case "CALLAZA_HDVCM":
                case "CALLAZA_HDRVM":
                case "CALLAZA_HDVM":
                case "CALLAZA_HKKUM":
                case "CALLAZA_HKKOZ":
                case "CALLAZA_HKKST":
                case "CALLAZA_HKPRJ":
                case "CALLAZA_HKIIC":
                case "CALLAZA_HKDM":
                case "CALLAZA_HKVCM":
                case "CALLAZA_HKRVM":
                case "CALLAZA_HKVM":
                    CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                    break;

                case "CALLAZA_BOUT":
                    CALLAZA_m_SetFolder();
                    break;

                case "CALLAZA_BTCKE":
                    CALLAZA_m_SetFile();
                    break;
            }

            // The base handler is reached only while BubbleEvent is still true, so a failed save
            // is never passed on.
            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// This handler runs with BeforeAction false, after SAP Business One has applied the press.
        /// The tab buttons switch the visible pane to 1, 2 or 3.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_F1":
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    break;

                case "CALLAZA_F2":
                    CALLAZA_p_SboForm.PaneLevel = 2;
                    break;

                case "CALLAZA_F3":
                    CALLAZA_p_SboForm.PaneLevel = 3;
                    break;

                // HPCK was already flagged as changed in the before-action handler, so this check
                // is true after any press of HPCK. CALLAZA_m_HandleHTCKA then enables HTCKA or
                // resets it according to the new HPCK value.
                case "CALLAZA_HPCK":
                    if (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged)
                        CALLAZA_m_HandleHTCKA();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        /// <summary>
        /// Every validated item is flagged as changed, even when pVal.ItemChanged is false. The
        /// save path tests this flag on items such as CALLAZA_EOUT, whose value is written from a
        /// dialog thread.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //Nastavenie pre pripad zmeny FolderBrowserDialog
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            // A new date in CALLAZA_EOD reloads the series combo for that date. Outside form
            // loading, and when the combo offers more than one value, the combo is clicked so the
            // user can pick one.
            if (pVal.ItemUID == "CALLAZA_EOD" && pVal.ItemChanged)
            {
                CALLAZA_m_NacitanieSeries();
                if (!callaza_i_bLoadForm && CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues.Count > 1)
                {
                    CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_m_Click();
                }
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// As on validate, the item is flagged as changed first. Only a real change of
        /// CALLAZA_CTSCK then updates HTCKA and clears the chosen file.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //Nastavenie pre pripad zmeny FolderBrowserDialog
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            if (pVal.ItemChanged)
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_CTSCK":
                        CALLAZA_m_HandleCTSCK();
                        break;
                }
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// While a folder or file dialog thread has callaza_i_bThread set, the close is refused and
        /// the base handler is not called. The dialog thread writes back into this form's items
        /// when it finishes.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                if (callaza_i_bThread)
                {
                    BubbleEvent = false;
                }
            }
            catch { }

            if (BubbleEvent)
            {
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        #endregion Udalosti

        /// <summary>
        /// Nacitanie dat na obrazovku.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // Loads the stored settings into the items, then adjusts visibility, enablement and
            // mandatory flags. callaza_i_bLoadForm is true for the whole run so that event
            // handlers fired by these changes can tell they come from loading. The finally block
            // resets the flag and disposes the count query result on every path, including when an
            // exception is rethrown.
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply clsDataSupply = null;

            try
            {
                callaza_i_bLoadForm = true;

                // All toolbar icons are switched off because the form edits a single settings row.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastavenia);

                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectOverenieZaznamu);
                // The count query returns one row holding the number of settings rows. A count of
                // 0 means nothing is stored, so a new row is established and its key becomes the
                // form's primary key. Any other count loads the first data row into the items.
                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value) == 0)
                    {
                        string vsPrmaryKey = "";

                        CALLAZA_RecordResult vclsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out vsPrmaryKey);

                        if (!vclsRecordResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = vsPrmaryKey;
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(vclsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
                    }

                    // The series combo needs the date loaded just above, so it is filled only
                    // after the values are in place. The click on CALLAZA_EOD then puts focus on
                    // the date field.
                    CALLAZA_m_NacitanieSeries();

                    CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_SboItem.Click(BoCellClickType.ct_Regular);

                    // The form is set to OK mode after the values have been written, so the update
                    // button only turns to update mode after a later user edit.
                    CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                }

                // The placeholder is replaced inside the field itself, so the query text keeps the
                // add-on code from here on.
                callaza_i_sSelectKodStatu = callaza_i_sSelectKodStatu.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                callaza_i_sKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectKodStatu);

                // The state code decides which country-specific items stay visible. CALLAZA_LZO1,
                // CALLAZA_CZO and CALLAZA_LZO2 are shown only for SK, and CALLAZA_LHMXO and
                // CALLAZA_EHMXO only for CZ. Any other code, including an empty one, hides all
                // five.
                if (callaza_i_sKodStatu != "SK")
                {
                    CALLAZA_p_Items["CALLAZA_LZO1"].CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items["CALLAZA_CZO"].CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items["CALLAZA_LZO2"].CALLAZA_p_SboItem.Visible = false;
                }

                if (callaza_i_sKodStatu != "CZ")
                {
                    CALLAZA_p_Items["CALLAZA_LHMXO"].CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items["CALLAZA_EHMXO"].CALLAZA_p_SboItem.Visible = false;
                }

                // HEDM is locked when the local and system currencies are the same, or when it is
                // already Y. Once it has been saved as Y, it cannot be turned back from this form.
                if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency == CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency || CALLAZA_p_Items["CALLAZA_HEDM"].CALLAZA_p_Value == "Y")
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HEDM", false);
                }

                //Doplnene o nastavenie neviditelnosti zalozky F2 
                if (!CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ", false, false))
                {
                    CALLAZA_p_Items["CALLAZA_F2"].CALLAZA_p_SboItem.Visible = false;

                    foreach (CALLAZA_Item foPolozka in CALLAZA_p_Items)
                    {
                        //Vymazanie poloziek z kolekcie na kontrolu povinnych poli
                        if (foPolozka.CALLAZA_p_SboItem.FromPane == 2)
                        {
                            foPolozka.CALLAZA_p_Mandatory = false;
                        }
                    }
                }

                //naplnenie poloziek

                System.Data.DataTable dtOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectPovinnePoliaZoznam);

                foreach (System.Data.DataRow foRow in dtOverenie.Rows)
                {
                    CALLAZA_p_Items[foRow["Item"].ToString()].CALLAZA_p_Value = foRow["Value"].ToString();
                }

                // Both handlers are called in load mode. HTCKA is then enabled only if HPCK is
                // already Y, and the file path in CALLAZA_ETCKE is kept rather than cleared.
                CALLAZA_m_HandleHTCKA(true);
                CALLAZA_m_HandleCTSCK(true);
            }
            catch (Exception loEx)
            {
                throw loEx;
            }
            finally
            {
                callaza_i_bLoadForm = false;
                if (clsDataSupply != null) clsDataSupply.Dispose();
            }
        }

        /// <summary>
        /// Only warns: a failed day count shows a message but does not undo or block the save that
        /// called it.
        /// </summary>
        private void CALLAZA_m_TestPoctuDni()
        {
            if (!CALLAZA_m_KontrolaPoctuDni())
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestPoctuDni_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Saves the form and returns true only when the whole transaction was committed. The steps
        /// run in order, and any failure before the transaction leaves nothing saved: the mandatory
        /// items, then the non-negative amounts, then the HEDM confirmation, then the template
        /// insert for HPCK. Exceptions are caught here. They clear the additive values, roll back
        /// an open transaction and show the message, and the method then returns false.
        /// </summary>
        private bool CALLAZA_m_AktualizujNastavenie()
        {
            bool vbUpdate = false;
            string vsChybyPovinnosti = "";
            bool bMigracia = false;

            try
            {
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out vsChybyPovinnosti))
                {
                    if (CALLAZA_m_TestZapornostiItemu())
                    {
                        // The user is asked to confirm only when HEDM has just been switched to Y.
                        // Answering no leaves bMigracia false, so nothing is written and the
                        // update is cancelled. In every other case the save goes ahead without a
                        // question.
                        if (CALLAZA_p_Items["CALLAZA_HEDM"].CALLAZA_p_Value == "Y" && CALLAZA_p_Items["CALLAZA_HEDM"].CALLAZA_p_ValueChanged)
                        {
                            if (CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujNastavenie_01"), 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                            {
                                bMigracia = true;
                            }
                        }
                        else
                        {
                            bMigracia = true;
                        }

                        // The insert command runs only when HPCK has just been switched to Y. It
                        // runs outside the transaction, so it is not undone by a later rollback.
                        // If it fails, the error is shown and the save stops.
                        if (bMigracia && CALLAZA_p_Items["CALLAZA_HPCK"].CALLAZA_p_Value == "Y" && CALLAZA_p_Items["CALLAZA_HPCK"].CALLAZA_p_ValueChanged)
                        {
                            if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sInsertInventurneSablony.Replace("callaza_parameter", CALLAZA_p_AddOn.CALLAZA_p_CLCEx), ref callaza_i_sErrMsg))
                            {
                                bMigracia = false;
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }

                        if (bMigracia)
                        {
                            // Everything from the settings update to the CALLAZA_MKONF writes
                            // shares one company transaction. It is committed below, or rolled
                            // back in the else branch or in the catch block.
                            CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                            CALLAZA_RecordResult vclsRecordResult;

                            //Aktualizacia udajov o NAS
                            vclsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged);
                            if (vclsRecordResult.CALLAZA_p_IsError)
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(vclsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                            }
                            else if (CALLAZA_p_Items["CALLAZA_EOUT"].CALLAZA_p_ValueChanged)
                            {
                                CALLAZA_p_AddOn.CALLAZA_m_HandleUserReports();
                            }

                            // The length check runs after the settings update, inside the same
                            // transaction, so a failure here undoes that update as well; a failed
                            // update rolls back without it.
                            if (!vclsRecordResult.CALLAZA_p_IsError && CALLAZA_m_SetLenght())
                            {
                                string vsHodnota = "";
                                string vsPrimaryKey = "";

                                DataRow[] dtRows = null;
                                // The check query lists the mandatory-field rows that already
                                // exist in CALLAZA_MKONF, with Item, Value and PK columns. Each of
                                // the 19 names in callaza_i_aPovinnePolia is then either updated
                                // in its existing row or inserted as a new row.
                                System.Data.DataTable dtOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectPovinnePoliaOverenie);

                                //Aktualizacia atributov na zaznamom o povinnych poliach
                                CALLAZA_p_AdditiveValues.Clear();

                                for (int i = 0; i < callaza_i_aPovinnePolia.Length; i++)
                                {
                                    vsHodnota = callaza_i_aPovinnePolia[i];

                                    dtRows = dtOverenie.Select("Item='" + vsHodnota + "'");

                                    // For an existing row, the stored HOD text is rebuilt from the
                                    // row's Value column, a colon and the item's current flag. For
                                    // example, Value X with the item set to N gives X:N.
                                    if (dtRows.Length > 0)
                                    {
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("HOD", callaza_i_sUserTableNameMKONF, "U_CALLAZA_HOD", dtRows[0]["Value"].ToString() + ":" + CALLAZA_p_Items[vsHodnota].CALLAZA_p_Value);

                                        vclsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameMKONF, dtRows[0]["PK"].ToString(), null, CALLAZA_p_AdditiveValues);
                                    }
                                    else
                                    {
                                        // Items starting with CALLAZA_HD belong to one form code
                                        // (CALLAZA_FDPDM) and all others to the second
                                        // (CALLAZA_FDPKM).
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("KOD", callaza_i_sUserTableNameMKONF, "U_CALLAZA_KOD", ((vsHodnota.StartsWith("CALLAZA_HD")) ? "CALLAZA_FDPDM" : "CALLAZA_FDPKM"));
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PAR", callaza_i_sUserTableNameMKONF, "U_CALLAZA_PAR", "MANDATORY");
                                        // The value is the item name without its first six
                                        // characters, a colon, and the flag. For example,
                                        // CALLAZA_HDCK set to Y gives O_HDCK:Y.
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("HOD", callaza_i_sUserTableNameMKONF, "U_CALLAZA_HOD", vsHodnota.Substring(6, vsHodnota.Length - 6) + ":" + CALLAZA_p_Items[vsHodnota].CALLAZA_p_Value);

                                        vclsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableNameMKONF, out vsPrimaryKey, null, CALLAZA_p_AdditiveValues);
                                    }

                                    // An error on one row is only shown. The loop continues with
                                    // the next name, and the commit below still runs.
                                    if (vclsRecordResult.CALLAZA_p_IsError)
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(vclsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                    }
                                    // The additive values are cleared after each row so that
                                    // fields from one row are not sent with the next.
                                    CALLAZA_p_AdditiveValues.Clear();
                                }

                                CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

                                #region Ulozenie globalnych premennych
                                // The add-on-wide properties below are refreshed right after the
                                // commit. Each Boolean is true only when its stored setting is
                                // exactly Y; any other text, including an empty one, gives false.
                                vbUpdate = true;

                                if (CALLAZA_p_Items["CALLAZA_HEDM"].CALLAZA_p_Value == "Y")
                                {
                                    CALLAZA_m_SwitchItemEnable("CALLAZA_HEDM", false);
                                }

                                if (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("EvidenciaSM") == "Y")
                                    CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM = true;
                                else
                                    CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM = false;

                                if (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("PreviazaneUaS") == "Y")
                                    CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS = true;
                                else
                                    CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS = false;

                                if (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("PodporaCK") == "Y")
                                    CALLAZA_p_AddOn.CALLAZA_p_PodporaCK = true;
                                else
                                    CALLAZA_p_AddOn.CALLAZA_p_PodporaCK = false;

                                if (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("TlacEtiketuCKautomaticky") == "Y")
                                    CALLAZA_p_AddOn.CALLAZA_p_TlacEtiketuCKautomaticky = true;
                                else
                                    CALLAZA_p_AddOn.CALLAZA_p_TlacEtiketuCKautomaticky = false;

                                // These two settings are copied as text, with no check on their
                                // value.
                                CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("EtiketaPreTCK");
                                CALLAZA_p_AddOn.CALLAZA_p_TypSablonyTCK = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("TypSablonyTCK");

                                if (CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("ZaznamenavatZmeny") == "Y")
                                    CALLAZA_p_AddOn.CALLAZA_p_ZaznamenavatZmeny = true;
                                else
                                    CALLAZA_p_AddOn.CALLAZA_p_ZaznamenavatZmeny = false;
                                #endregion Ulozenie globalnych premennych
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            }

                            // The form data and item values are reloaded from the settings query
                            // whether the transaction was committed or rolled back. The day-count
                            // warning follows.
                            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);

                            CALLAZA_m_TestPoctuDni();
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(vsChybyPovinnosti, 1, "", "", "");
                }
            }
            catch (Exception loEx)
            {
                CALLAZA_p_AdditiveValues.Clear();
                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(loEx.Message, 1, "", "", "");
            }

            return vbUpdate;
        }

        /// <summary>
        /// Checks seven amount fields in a fixed order. At the first value that parses below zero,
        /// it shows one message and returns false; zero and positive values pass.
        /// </summary>
        private bool CALLAZA_m_TestZapornostiItemu()
        {
            string vsHodnota = "";
            bool vbVratenaHodnota = true;

            try
            {
                ArrayList aoItems = new ArrayList();
                aoItems.Add("CALLAZA_EDI");
                aoItems.Add("CALLAZA_EKI");
                aoItems.Add("CALLAZA_ECI");
                aoItems.Add("CALLAZA_EOI");
                aoItems.Add("CALLAZA_EHDM");
                aoItems.Add("CALLAZA_EHTZ");
                aoItems.Add("CALLAZA_ENDM");

                foreach (string vsItem in aoItems)
                {
                    vsHodnota = CALLAZA_p_Items[vsItem].CALLAZA_p_ValueConverted;
                    if (CALLAZA_m_ParseDecimal(vsHodnota) < 0)
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestZapornostiItemu_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        vbVratenaHodnota = false;
                        break;
                    }
                }
            }
            catch (Exception loEx)
            {
                throw loEx;
            }

            return vbVratenaHodnota;
        }

        /// <summary>
        /// Writes the changed items mapped to CALLAZA_MNAS into one record, then stores the
        /// measured length of four column groups in their C fields; a fifth group is added when
        /// PREMAJ is permitted. It returns false only when a measured length is over 20, and the
        /// caller then rolls back. An error from the record update itself is shown, and the method
        /// still returns true. The record is disposed in finally on every path.
        /// </summary>
        private bool CALLAZA_m_SetLenght()
        {
            int vlLen = 0;
            bool vbVratenaHodnota = true;
            CALLAZA.Base.Record.CALLAZA_Record clsRecord = null;

            try
            {
                clsRecord = new CALLAZA.Base.Record.CALLAZA_Record(CALLAZA_p_AddOn.CALLAZA_p_SboCompany, callaza_i_sUserTableName);

                foreach (CALLAZA_Item foItem in CALLAZA_p_ItemsChanged)
                {
                    string vsItemUID = foItem.CALLAZA_p_ItemUID;

                    if (foItem.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableName))
                    {
                        string vsFieldName = foItem.CALLAZA_p_Mapping[callaza_i_sUserTableName].CALLAZA_p_FieldName;
                        string vsValue;
                        // Date items are written in the converted form that
                        // CALLAZA_m_ValueDateConverted(true) returns; all other items are written
                        // as their converted value.
                        if (foItem.CALLAZA_p_SboUserDataSource.DataType == BoDataType.dt_DATE)
                        {
                            vsValue = foItem.CALLAZA_m_ValueDateConverted(true);
                        }
                        else
                        {
                            vsValue = foItem.CALLAZA_p_ValueConverted;
                        }
                        clsRecord.CALLAZA_m_SetUserFieldAndValue(vsFieldName, vsValue);
                    }
                }

                // The record key comes from the business helper applied to 1 with the width 8.
                clsRecord.CALLAZA_p_Code = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov("1", 8);

                // Each measured length is checked against the limit of 20 and stored as text in
                // the matching C field. For example, parts of 3, 10 and 5 characters give 18,
                // which is stored. Parts of 3, 10 and 8 give 21, which shows the message and stops
                // the save.
                vlLen = CALLAZA_m_GetLenght("U_CALLAZA_D");
                if (vlLen <= 20)
                {
                    clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_DC", vlLen.ToString());
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SetLenght_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    return false;
                }

                vlLen = CALLAZA_m_GetLenght("U_CALLAZA_K");
                if (vlLen <= 20)
                {
                    clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_KC", vlLen.ToString());
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SetLenght_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    return false;
                }

                vlLen = CALLAZA_m_GetLenght("U_CALLAZA_C");
                if (vlLen <= 20)
                {
                    clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_CC", vlLen.ToString());
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SetLenght_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    return false;
                }

                vlLen = CALLAZA_m_GetLenght("U_CALLAZA_O");
                if (vlLen <= 20)
                {
                    clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_OC", vlLen.ToString());
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SetLenght_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    return false;
                }

                // The P group is measured and stored only when the PREMAJ module is permitted, the
                // same condition that hides pane 2 during load.
                if (CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ", false, false))
                {
                    vlLen = CALLAZA_m_GetLenght("U_CALLAZA_P");
                    if (vlLen <= 20)
                    {
                        clsRecord.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_PC", vlLen.ToString());
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SetLenght_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        return false;
                    }
                }
                CALLAZA_RecordResult clsErrorResult = clsRecord.CALLAZA_m_Update();

                if (clsErrorResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsErrorResult.CALLAZA_p_ErrorCode + clsErrorResult.CALLAZA_p_ErrorMsg, 1, "", "", "");
                }
            }
            catch (Exception loEx)
            {
                throw loEx;
            }
            finally
            {
                if (clsRecord != null) clsRecord.Dispose();
            }

            return vbVratenaHodnota;
        }

        /// <summary>
        /// Replaces XXXXX in the length query with the column prefix. It then adds up the string
        /// lengths of the lp, lv and li columns in the first result row. For example, values AB,
        /// 2024 and X give 2 + 4 + 1 = 7.
        /// </summary>
        private int CALLAZA_m_GetLenght(string callaza_a_sColumn)
        {
            string vsSelect = "";
            int vlLen = 0;
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply clsDataSupply = null;

            try
            {
                vsSelect = callaza_i_sSelectDlzka;
                vsSelect = vsSelect.Replace("XXXXX", callaza_a_sColumn);

                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vsSelect);

                Int32 vlLp = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["lp"].CALLAZA_p_Value.Length;
                Int32 vlLv = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["lv"].CALLAZA_p_Value.Length;
                Int32 vlLi = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["li"].CALLAZA_p_Value.Length;

                vlLen = vlLp + vlLv + vlLi;
            }
            catch (Exception loEx)
            {
                throw loEx;
            }
            finally
            {
                if (clsDataSupply != null) clsDataSupply.Dispose();
            }

            return vlLen;
        }

        /// <summary>
        /// Returns true only when the first column of the first row is exactly 364 or 365. No rows,
        /// or any other value, gives false.
        /// </summary>
        private bool CALLAZA_m_KontrolaPoctuDni()
        {
            bool vbVratenaHodnota = false;
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply clsDataSupply = null;

            try
            {
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDni);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string vsPocetDni = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                    if (vsPocetDni == "364" || vsPocetDni == "365")
                    {
                        vbVratenaHodnota = true;
                    }
                }
            }
            catch (Exception loEx)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KontrolaPoctuDni :: " + loEx.Message);
            }
            finally
            {
                if (clsDataSupply != null) clsDataSupply.Dispose();
            }

            return vbVratenaHodnota;
        }

        private void CALLAZA_m_CommonSettings()
        {
            // Opens an application menu item by its menu ID.
            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("1596");
        }

        /// <summary>
        /// The folder dialog runs on its own thread set to the single-threaded apartment state,
        /// which Windows dialog boxes require. The event handler returns at once, and the close
        /// handler holds the form open until the thread clears callaza_i_bThread.
        /// </summary>
        private void CALLAZA_m_SetFolder()
        {
            try
            {
                Thread loThread = new Thread(CALLAZA_m_ThreadSetFolder);
                loThread.SetApartmentState(ApartmentState.STA);
                loThread.Start();
            }
            catch (Exception loEx)
            {
                throw loEx;
            }
        }

        private void CALLAZA_m_ThreadSetFolder()
        {
            try
            {
                callaza_i_bThread = true;
                // The dialog starts at the desktop and uses the caption of CALLAZA_LOUT as its
                // title. The chosen path is written into CALLAZA_EOUT through the business helper.
                string vsFolderPath = CALLAZA_p_AddOn.CALLAZA_m_FolderBrowserDialog(Environment.SpecialFolder.Desktop, CALLAZA_p_Items["CALLAZA_LOUT"].CALLAZA_p_SboStaticText.Caption);
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EOUT", vsFolderPath);
            }
            catch (Exception loEx)
            {
                try
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFolder :: " + loEx.Message, 1, "", "", "");
                }
                catch { }
            }
            finally
            {
                callaza_i_bThread = false;
            }
        }

        /// <summary>
        /// Refills the series combo for the date in CALLAZA_EOD. Single quotes in the date are
        /// doubled before the date goes into the SQL text. A null date makes String.Replace remove
        /// the placeholder.
        /// </summary>
        private void CALLAZA_m_NacitanieSeries()
        {
            try
            {
                string vsDatum = CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                string vsSelect = callaza_i_sSelectSeries.Replace("callaza_parameter", vsDatum == null ? null : vsDatum.Replace("'", "''"));
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox, vsSelect, true);

                // The current series is kept only if it appears among the new valid values;
                // otherwise it falls back to 0. For example, a current value of 5 with new values
                // 3 and 4 becomes 0.
                string vsHodnota = "0";
                foreach (ValidValue foValidValue in CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                {
                    if (foValidValue.Value == CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value)
                        vsHodnota = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;
                }
                CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = vsHodnota;
            }
            catch (Exception loEx)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + loEx.Message);
            }
        }

        /// <summary>
        /// HTCKA is enabled only when HPCK is Y and either was just changed or the form is loading.
        /// In every other case HTCKA is set to N, flagged as changed so that the reset is saved,
        /// and disabled.
        /// </summary>
        private void CALLAZA_m_HandleHTCKA(bool callaza_a_bLoad = false)
        {
            try
            {
                if (CALLAZA_p_Items["CALLAZA_HPCK"].CALLAZA_p_Value == "Y" && (CALLAZA_p_Items["CALLAZA_HPCK"].CALLAZA_p_ValueChanged || callaza_a_bLoad))
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HTCKA", true);
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_HTCKA"].CALLAZA_p_Value = "N";
                    CALLAZA_p_Items["CALLAZA_HTCKA"].CALLAZA_p_ValueChanged = true;
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HTCKA", false);
                }
            }
            catch (Exception loEx)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleHTCKA :: " + loEx.Message);
            }
        }

        private void CALLAZA_m_SetFile()
        {
            try
            {
                // Runs the file dialog on a single-threaded apartment thread, in the same way and
                // under the same close guard as the folder dialog.
                Thread loThread = new Thread(CALLAZA_m_ThreadSetFile);
                loThread.SetApartmentState(ApartmentState.STA);
                loThread.Start();
            }
            catch (Exception loEx)
            {
                throw loEx;
            }
        }

        private void CALLAZA_m_ThreadSetFile()
        {
            try
            {
                callaza_i_bThread = true;
                string vsFilter;
                vsFilter = string.Empty;

                // The value of CALLAZA_CTSCK picks the dialog. Value 1 opens the templates
                // directory for prn files and value 2 opens the report directory for rpt files.
                // For any other value the dialog is skipped, and CALLAZA_ETCKE is set to an empty
                // string.
                switch (CALLAZA_p_Items["CALLAZA_CTSCK"].CALLAZA_p_Value)
                {
                    case "1":
                        vsFilter = CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath, CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_01") + ".prn", "prn", null);
                        break;
                    case "2":
                        vsFilter = CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath, CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_01") + ".rpt", "rpt", null);
                        break;
                }

                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ETCKE", vsFilter);
            }
            catch (Exception loEx)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFile :: " + loEx.Message, 1, "", "", "");
            }
            finally
            {
                callaza_i_bThread = false;
            }
        }

        /// <summary>
        /// Value 1 of CALLAZA_CTSCK enables HTCKA. Value 2 forces HTCKA to N and disables it. Any
        /// other value leaves HTCKA as it is.
        /// </summary>
        private void CALLAZA_m_HandleCTSCK(bool callaza_a_bLoad = false)
        {
            switch (CALLAZA_p_Items["CALLAZA_CTSCK"].CALLAZA_p_Value)
            {
                case "1":
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HTCKA", true);
                    break;

                case "2":
                    CALLAZA_p_Items["CALLAZA_HTCKA"].CALLAZA_p_Value = "N";
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HTCKA", false);
                    break;
            }

            // Outside form loading, a change of file type clears the chosen file path, because a
            // path picked for the other type no longer fits.
            if (!callaza_a_bLoad)
            {
                CALLAZA_p_Items["CALLAZA_ETCKE"].CALLAZA_p_Value = "";
            }
        }

        /// <summary>
        /// Runs the migration query with the action code substituted into it and returns whether
        /// the action succeeded. Both out values are set to null and empty first, so they have
        /// defined values even for an unknown action, which returns false.
        /// </summary>
        public bool CALLAZA_m_MigraciaADN(string callaza_a_sAkcia, out System.Data.DataTable callaza_a_dtHodnoty, out string callaza_a_sMessage)
        {
            bool callaza_l_bMigracia = false;

            try
            {
                string vsSelect = "";
                callaza_a_dtHodnoty = null;
                callaza_a_sMessage = "";

                vsSelect = callaza_i_sSelectMigraciaADN.Replace("callaza_Akcia", callaza_a_sAkcia);
                vsSelect = vsSelect.Replace("callaza_KodStatu", callaza_i_sMigraciaADNKodStatu);

                switch (callaza_a_sAkcia)
                {
                    //Kontrola stavu priznaku poradia pri zmene pocitadla
                    case "4":
                        string vsSpustenie = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(vsSelect);
                        if (vsSpustenie == "1")
                        {
                            callaza_l_bMigracia = true;
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_MigraciaADN_01");
                            base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;

                    case "1":
                        callaza_a_sMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_MigraciaADN_02");

                        // Actions 1 and 2 succeed only when the returned table has a row whose
                        // Col1 holds the expected label and whose Col2 is OK. The message is a
                        // localized prefix followed by the OK text or the error text from the
                        // constructor.
                        callaza_a_dtHodnoty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(vsSelect);
                        if (callaza_a_dtHodnoty.Select("Col1='Kontrola tabuliek:' AND Col2='OK'").Length > 0)
                        {
                            callaza_a_sMessage = callaza_a_sMessage + callaza_i_sResultOK;
                            callaza_l_bMigracia = true;
                        }
                        else
                        {
                            callaza_a_sMessage = callaza_a_sMessage + callaza_i_sResultChyba;
                        }

                        break;

                    case "2":
                        callaza_a_sMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_MigraciaADN_03");

                        callaza_a_dtHodnoty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(vsSelect);

                        if (callaza_a_dtHodnoty.Select("Col1='Migracia:' AND Col2='OK'").Length > 0)
                        {
                            callaza_a_sMessage = callaza_a_sMessage + callaza_i_sResultOK;
                            callaza_l_bMigracia = true;
                        }
                        else
                        {
                            callaza_a_sMessage = callaza_a_sMessage + callaza_i_sResultChyba;
                        }

                        break;
                }
            }
            catch (Exception loEx)
            {
                throw loEx;
            }

            return callaza_l_bMigracia;
        }

        #region Premenne
        /// <summary>
        /// The add-on instance passed to the constructor; both region properties read it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Holds the text form opened for the migration results, so the form stays referenced after
        /// the button handler returns.
        /// </summary>
        private CALLAZA_FTEXT callaza_i_clsFTEXT;
        /// <summary>
        /// True only while CALLAZA_m_LoadForm runs. The validate handler reads it so that loading
        /// does not click the series combo.
        /// </summary>
        private bool callaza_i_bLoadForm;
        /// <summary>
        /// Written by the dialog threads and read by the close handler on the UI thread. While it
        /// is true, the form cannot be closed.
        /// </summary>
        private bool callaza_i_bThread;
        /// <summary>
        /// This field hides the base class table name, so all record operations here go to
        /// CALLAZA_MNAS.
        /// </summary>
        private new string callaza_i_sUserTableName = "CALLAZA_MNAS";
        /// <summary>
        /// Shared message buffer that several methods overwrite before showing it; it is also
        /// passed as an out argument to the migration calls.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        private string callaza_i_sUserTableNameMKONF = "CALLAZA_MKONF";
        /// <summary>
        /// The 19 mandatory-flag check boxes saved to CALLAZA_MKONF. Names starting with CALLAZA_HD
        /// are stored under one form code and the others under the second.
        /// </summary>
        private string[] callaza_i_aPovinnePolia = { "CALLAZA_HDCK", "CALLAZA_HDKUM", "CALLAZA_HDKOZ", "CALLAZA_HDKST", "CALLAZA_HDPRJ", "CALLAZA_HDIIC", "CALLAZA_HDDM", "CALLAZA_HDVCM", "CALLAZA_HDRVM", "CALLAZA_HDVM", "CALLAZA_HKKUM", "CALLAZA_HKKOZ", "CALLAZA_HKKST", "CALLAZA_HKPRJ", "CALLAZA_HKIIC", "CALLAZA_HKDM", "CALLAZA_HKVCM", "CALLAZA_HKRVM", "CALLAZA_HKVM" };
        #endregion Premenne

        #region Selecty
        private string callaza_i_sSelectNastavenia = "";
        private string callaza_i_sSelectKontrolaDni = "";
        /// <summary>
        /// Counts the settings rows. CALLAZA_m_LoadForm uses the count to decide between
        /// establishing a new row and loading the stored one.
        /// </summary>
        private string callaza_i_sSelectOverenieZaznamu = "SELECT COUNT(\"U_CALLAZA_NAS\") FROM \"@CALLAZA_MNAS\"";
        private string callaza_i_sSelectDlzka = "";
        private string callaza_i_sSelectMigraciaADN = "";
        private string callaza_i_sMigraciaADNKodStatu = "";
        private string callaza_i_sMigraciaADNPovolena = "";
        private string callaza_i_sResultOK = "";
        private string callaza_i_sResultChyba = "";
        private string callaza_i_sKodStatu = "";
        private string callaza_i_sSelectKodStatu = "";
        private string callaza_i_sSelectSeries = "";
        private string callaza_i_sInsertInventurneSablony = "";
        private string callaza_i_sSelectPovinnePoliaZoznam = "";
        private string callaza_i_sSelectPovinnePoliaOverenie = "";
        #endregion Selecty
    }
}
