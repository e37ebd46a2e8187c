/*
 * Drives a settings form whose values live in one record of the CALLAZA_MNAS user table, and
 * pushes part of them into CALLAZA_MKONF and into the add-on's runtime flags. Loading creates that
 * record on first use, or reads it back, then shows or hides items by country code, by module
 * permission and by the migration query. Pressing "1" in update mode validates the form and saves
 * inside one company transaction: first the changed MNAS fields, then the computed length fields,
 * then one MKONF row per name in the mandatory-field list. Folder and file pickers run on separate
 * STA threads, and a shared flag keeps the form from closing while one is open. The migration
 * button runs a check action and then a run action of one query, and shows the result table in a
 * CALLAZA_FTEXT form.
 */
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using SAPbobsCOM;
using SAPbouiCOM;
using System;
using System.Collections;
using System.Data;
using System.Threading;
using DataTable = System.Data.DataTable;
using DataRow = System.Data.DataRow;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Class that manages events on CALLAZA_FDMJNAS form
    /// </summary>
    public class CALLAZA_FDMJNAS : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region ------------------------------- Private variables ---------------------------------
        /// <summary>
        /// Add-on instance passed to the constructor; the CALLAZA_p_AddOn and CALLAZA_p_Bussiness
        /// properties both read through it.
        /// </summary>
        CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Result window created by the migration button; each press replaces the reference with a
        /// new form.
        /// </summary>
        CALLAZA_FTEXT callaza_i_clsFTEXT;


        /// <summary>
        /// True while a folder or file dialog thread is running;
        /// CALLAZA_m_FORM_CLOSE_BeforeActionTRUE cancels the close while it is set.
        /// </summary>
        bool callaza_i_bThread;
        /// <summary>
        /// True only while CALLAZA_m_LoadForm runs; the VALIDATE handler checks it so the series
        /// combo is not clicked during loading.
        /// </summary>
        bool callaza_i_bLoadForm;

        /// <summary>
        /// Table that holds the single settings record this form edits; it is used for establish,
        /// update, delete and the length record.
        /// </summary>
        string callaza_i_sUserTableName = "CALLAZA_MNAS";
        string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Filled at load from migration action "5" and later put in place of the
        /// "callaza_KodStatu" placeholder in every migration action.
        /// </summary>
        string callaza_i_sMigraciaADNKodStatu = "";
        /// <summary>
        /// Filled at load from migration action "3"; only the value "1" makes the migration button
        /// visible.
        /// </summary>
        string callaza_i_sMigraciaADNPovolena = "";

        /// <summary>
        /// Localized texts appended to the migration message, one for a passed check and one for a
        /// failed check.
        /// </summary>
        string callaza_i_sResultOK = "";
        string callaza_i_sResultChyba = "";
        /// <summary>
        /// Country code read at load; "SK" keeps the CALLAZA_LZO1/CZO/LZO2 items and "CZ" keeps the
        /// CALLAZA_LHMXO/EHMXO items, while any other code hides both groups.
        /// </summary>
        string callaza_i_sKodStatu = "";

        /// <summary>
        /// Table that receives one parameter row per entry of callaza_i_aPovinnePolia when settings
        /// are saved.
        /// </summary>
        string callaza_i_sUserTableNameMKONF = "CALLAZA_MKONF";
        /// <summary>
        /// The 19 item UIDs copied into CALLAZA_MKONF on save. Each is also listed in the
        /// ITEM_PRESSED switch, so a click flags it as changed. The "CALLAZA_HD" prefix decides
        /// which form code a newly inserted row gets.
        /// </summary>
        string[] callaza_i_aPovinnePolia = new string[] {"CALLAZA_HDCK", "CALLAZA_HDKUM", "CALLAZA_HDKOZ", "CALLAZA_HDKST", "CALLAZA_HDPRJ", "CALLAZA_HDIIC",
            "CALLAZA_HDDM", "CALLAZA_HDVCM", "CALLAZA_HDRVM", "CALLAZA_HDVM", 
            "CALLAZA_HKKUM", "CALLAZA_HKKOZ", "CALLAZA_HKKST", "CALLAZA_HKPRJ", "CALLAZA_HKIIC", "CALLAZA_HKDM", 
            "CALLAZA_HKVCM", "CALLAZA_HKRVM", "CALLAZA_HKVM"};

        #endregion


        #region ------------------------------ SQL prikazy ---------------------------------

        /// <summary>
        /// SQL texts filled in the constructor from the form's SQL source by index. Placeholders
        /// inside them ("callaza_parameter", "callaza_Akcia", "callaza_KodStatu", "XXXXX") are
        /// replaced with Replace before each query runs.
        /// </summary>
        string callaza_i_sSelectNastavenia = "";
        string callaza_i_sSelectKontrolaDni = "";
        string callaza_i_sSelectOverenieZaznamu = @"SELECT COUNT(""U_CALLAZA_NAS"") FROM ""@CALLAZA_MNAS""";
        /// <summary>
        /// Its "XXXXX" placeholder is replaced with a column name in CALLAZA_m_GetLenght, and it
        /// must return the columns lp, lv and li.
        /// </summary>
        string callaza_i_sSelectDlzka = "";
        /// <summary>
        /// One query shared by all migration actions; the action number and the country code are
        /// put in by text replacement.
        /// </summary>
        string callaza_i_sSelectMigraciaADN = "";
        string callaza_i_sSelectKodStatu = "";
        /// <summary>
        /// Fills the series combo; its placeholder receives the value of the CALLAZA_EOD item with
        /// single quotes doubled.
        /// </summary>
        string callaza_i_sSelectSeries = "";
        /// <summary>
        /// Run only when the inventory barcode checkbox is newly switched to "Y"; its placeholder
        /// receives the add-on's CLCEx value.
        /// </summary>
        string callaza_i_sInsertInventurneSablony = "";
        /// <summary>
        /// The first query returns Item/Value rows that are written into form items at load. The
        /// second also returns PK, so a save can tell an MKONF update from an insert.
        /// </summary>
        string callaza_i_sSelectPovinnePoliaZoznam = "";
        string callaza_i_sSelectPovinnePoliaOverenie = "";
        #endregion


        #region ------------------- Constructor, Destructor, Finalizer -------------------

        /// <summary>
        /// Explicit constructor
        /// </summary>
        /// <param name="callaza_a_clsAddOn">AddOn class</param>
        /// <param name="callaza_a_sFormName">Form name</param>
        /// <param name="callaza_a_ParentObject">Parent object</param>
        public CALLAZA_FDMJNAS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base((CALLAZA_AddOn)callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {

            // Stored before the SQL texts are read, because CALLAZA_p_Bussiness reads through this
            // field and would fail while it is still null.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Each call reads one SQL text by its index from the file named by
            // CALLAZA_p_SqlSourceFileName; the indexes here are the only ones this form reads.
            callaza_i_sSelectNastavenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectKontrolaDni = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectDlzka = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectMigraciaADN = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectSeries = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sInsertInventurneSablony = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sSelectPovinnePoliaZoznam = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
            callaza_i_sSelectPovinnePoliaOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);

            // Both texts are looked up once, under the keys CALLAZA_FDMJNAS_01 and
            // CALLAZA_FDMJNAS_02, and reused by every migration action that returns a table.
            callaza_i_sResultOK = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName, "CALLAZA_FDMJNAS_01");
            callaza_i_sResultChyba = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_FDMJNAS_02");
        }
        #endregion


        #region ------------------ Public properties, methods and fields -----------------

        /// <summary>
        /// Reference to AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            // Returns the instance given to the constructor and not the base class's own
            // reference.
            get { return callaza_i_clsAddOn; }
        }


        /// <summary>
        /// Reference to Bussiness
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Read through on each access, so it always follows the add-on's current business
            // object.
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }


        #endregion


        #region ------------------ Form events methods ------------------
        /// <summary>
        /// Form load event
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The items are filled before the base load runs, so the base handler sees the loaded
            // values and the mode already set to OK.
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }


        /// <summary>
        /// Method implements FORM_CLOSE event logic with action = false
        /// </summary>
        /// <param name="pVal">ItemEvent data</param>
        /// <param name="BubbleEvent">Parameter that model bubblle event when SBO raise event</param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region ------------ Local variables ------------
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // CALLAZA_m_LoadForm establishes a record when MNAS had none. If the form data
                // process still marks that record as only established, closing deletes it by the
                // primary key item, so an unsaved new record is not left behind.
                if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
                {
                    // The deletion runs before the base close logic, while
                    // CALLAZA_p_PrimaryKeyItem still holds the key.
                    CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                }

                // The base close logic runs after the deletion whether or not a record was
                // deleted.
                base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }




        /// <summary>
        /// Method implements ITEM_PRESSED event logic that raise when user push button with action = TRUE
        /// </summary>
        /// <param name="pVal">ItemEvent data</param>
        /// <param name="BubbleEvent">Parameter that model bubblle event when SBO raise event</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region ------------ Local variables ------------
            DataTable dtMigraciaADN;
            bool bErr;
            #endregion
            
            
            #region ------------ Memory initialization and preset ------------
            // Starts as true so that every case except a failed save lets the base handler and SAP
            // continue.
            BubbleEvent = true;
            #endregion
            

            switch (pVal.ItemUID)
            {
                case "1":
                    // The save logic runs only in update mode; in any other mode "1" passes
                    // straight to the base handler.
                    if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                    {
                        // A false result cancels the event, so SAP does not finish its own
                        // handling of the button and the form stays in update mode with the user's
                        // values.
                        BubbleEvent = CALLAZA_m_AktualizujNastavenie();
                    }
                    break;

                // Opens a main menu entry by its fixed ID through CALLAZA_m_CommonSettings.
                case "CALLAZA_BSAP":
                    CALLAZA_m_CommonSettings();
                    break;

                // Migrácia dát AddOn ADN
                case "CALLAZA_BMIG":
                    // Action "4" is only a gate: it shows its own message and returns false when
                    // the query does not return "1". Action "1" then runs the check and returns
                    // its table and message.
                    if (CALLAZA_m_MigraciaADN("4", out dtMigraciaADN, out callaza_i_sErrMsg))
                    {
                        // Here bErr is true when the table has a "Kontrola tabuliek:" row with
                        // "OK"; that value enables or disables the next button in the result
                        // window.
                        bErr = CALLAZA_m_MigraciaADN("1", out dtMigraciaADN, out callaza_i_sErrMsg);

                        // A new CALLAZA_FTEXT form is created on every press that passes the gate,
                        // with this form as its parent.
                        callaza_i_clsFTEXT = (CALLAZA_FTEXT)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FTEXT", this);
                        callaza_i_clsFTEXT.CALLAZA_p_FileNameOut = "MigADN.txt";
                        callaza_i_clsFTEXT.CALLAZA_m_NaplnPS(dtMigraciaADN, false, callaza_i_sErrMsg, true);
                        callaza_i_clsFTEXT.CALLAZA_m_EnableBNEXT(bErr);
                    }
                    break;

                // Change item value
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
                case "CALLAZA_HR2039":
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
                    // Clicking any of these items only sets its changed flag; the value is written
                    // on save, because CALLAZA_p_ItemsChanged and CALLAZA_m_SetLenght only take
                    // flagged items.
                    CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                    break;

                // Výstupný adresár
                case "CALLAZA_BOUT":
                    // Both picker methods start a thread and return at once; the chosen path is
                    // written to the form later by that thread.
                    CALLAZA_m_SetFolder();
                    break;

                // Šablóna pre tlač etikety pre TČK
                case "CALLAZA_BTCKE":
                    CALLAZA_m_SetFile();
                    break;
            }

            // When the save returned false, the base ITEM_PRESSED logic is skipped as well as
            // SAP's own handling.
            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }


        /// <summary>
        /// Method implements ITEM_PRESSED event logic that raise when user push button with action = FALSE
        /// </summary>
        /// <param name="pVal">ItemEvent data</param>
        /// <param name="BubbleEvent">Parameter that model bubblle event when SBO raise event</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region ------------ Local variables ------------
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                switch (pVal.ItemUID)
                {
                    // The three tab items set the pane level to 1, 2 or 3; pane 2 belongs to the
                    // tab hidden at load when the PREMAJ module is not permitted.
                    case "CALLAZA_F1":
                        CALLAZA_p_SboForm.PaneLevel = 1;
                        break;

                    case "CALLAZA_F2":
                        CALLAZA_p_SboForm.PaneLevel = 2;
                        break;

                    case "CALLAZA_F3":
                        CALLAZA_p_SboForm.PaneLevel = 3;
                        break;

                    // Checkbox používať inventúrne čiarové kódy
                    case "CALLAZA_HPCK":
                        // The before-action handler has already flagged CALLAZA_HPCK on this
                        // click, so the flag is set here whenever a click reaches this case.
                        if (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged)
                        {
                            CALLAZA_m_HandleHTCKA(false);
                        }
                        break;
                }

                // Runs after the switch in every case, including tab clicks.
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }

        /// <summary>
        /// Method implements VALIDATE event logic with action = false
        /// </summary>
        /// <param name="pVal">ItemEvent data</param>
        /// <param name="BubbleEvent">Parameter that model bubblle event when SBO raise event</param>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region ------------ Local variables ------------
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // Flags every validated item as changed, even when pVal.ItemChanged is false, so
                // the item is included in the next save.
                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

                switch (pVal.ItemUID)
                {
                    case "CALLAZA_EOD":
                        // The series list is reloaded only when the order item's value really
                        // changed, so leaving the field without editing does not rebuild the
                        // combo.
                        if (pVal.ItemChanged)
                        {
                            CALLAZA_m_NacitanieSeries();
                            // During CALLAZA_m_LoadForm the series value loaded from the record is
                            // kept; the click is only wanted after a user edit.
                            if (!callaza_i_bLoadForm)
                            {
                                // Ak je v druhej kombinácií viac ako jedna hodnota tak sa nastaví na prvú
                                if (CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues.Count > 1)
                                {
                                    CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_m_Click();
                                }
                            }
                        }
                        break;
                }

                // The base VALIDATE logic runs after the series combo has been refilled.
                base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }

        /// <summary>
        /// Method implements COMBO_SELECT event logic with action = false
        /// </summary>
        /// <param name="pVal">ItemEvent data</param>
        /// <param name="BubbleEvent">Parameter that model bubblle event when SBO raise event</param>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region ------------ Local variables ------------
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // Every combo selection marks its item as changed before any check of
                // pVal.ItemChanged.
                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

                // A change of CALLAZA_CTSCK calls CALLAZA_m_HandleCTSCK with load set to false,
                // which also clears the template path.
                if (pVal.ItemChanged)
                {
                    switch (pVal.ItemUID)
                    {
                        case "CALLAZA_CTSCK":
                            CALLAZA_m_HandleCTSCK(false);
                            break;
                    }
                }


                base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }
        #endregion


        /// <summary>
        /// Method implements FORM_CLOSE event logic with action = true
        /// </summary>
        /// <param name="pVal">ItemEvent data</param>
        /// <param name="BubbleEvent">Parameter that model bubblle event when SBO raise event</param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region ------------ Local variables ------------
            #endregion


            #region ------------ Memory initialization and preset ------------
            BubbleEvent = true;
            #endregion


            try
            {
                // While a picker thread has its dialog open the close is refused, so the thread
                // does not write into a form that no longer exists.
                if (callaza_i_bThread)
                {
                    BubbleEvent = false;
                }

                if (BubbleEvent)
                {
                    base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
                }
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }



        #region ------------------ Private methods ------------------
        /// <summary>
        /// Metóda pre načítanie dát na obrazovku
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            #region ------------ Local variables ------------
            CALLAZA_DataSupply callaza_l_dsDataSupply = null;
            string callaza_l_sRecordKeyId = "";
            string callaza_l_sSelect;
            #endregion
            
            
            #region ------------ Memory initialization and preset ------------
            // Set before the try and reset in finally, so an exception during loading cannot leave
            // the flag set.
            callaza_i_bLoadForm = true;
            #endregion
            
            
            try
            {
                // All six toolbar switches are turned off for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastavenia);

                // The count query gives one row without GROUP BY; its first column decides whether
                // the settings record must be created.
                callaza_l_dsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectOverenieZaznamu);
                if (callaza_l_dsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    // Count 0: a new MNAS record is established and its key becomes the form's
                    // primary key. A count above 0 refreshes the items from the data supply row at
                    // index 0.
                    if (CALLAZA_m_ParseInt(callaza_l_dsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value) == 0)
                    {
                        // Nothing is saved here; a record left only established is deleted in
                        // CALLAZA_m_FORM_CLOSE_BeforeActionFALSE.
                        CALLAZA_RecordResult callaza_l_clsRR = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_sRecordKeyId, null, null);
                        if (!callaza_l_clsRR.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sRecordKeyId;
                        }
                        else
                        {
                            CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRR.CALLAZA_p_ErrorDescription);
                        }
                    }
                    else
                    {
                        #region -- data refreshing --
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
                        #endregion
                    }

                    // The series list is filled with the loaded order value, and CALLAZA_EOD is
                    // then clicked to give it focus. The validate handler that follows this click
                    // skips the automatic combo click, because callaza_i_bLoadForm is still true.
                    CALLAZA_m_NacitanieSeries();
                    CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_SboItem.Click();

                    // Set last so that the value changes made while loading do not leave the form
                    // in update mode.
                    CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                }


                // The field itself is rewritten, so the placeholder is already gone if this method
                // runs again for the same form instance.
                callaza_i_sSelectKodStatu = callaza_i_sSelectKodStatu.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                callaza_i_sKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectKodStatu);
                
                // With country code "SK" only the LHMXO/EHMXO pair is hidden; with "CZ" only the
                // ZO group is hidden; any other code hides both groups.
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
                
                
                // Action "5" and action "3" run with an empty country code. The code returned by
                // "5" is then used by the later actions "4" and "1".
                callaza_l_sSelect = callaza_i_sSelectMigraciaADN.Replace("callaza_Akcia", "5");
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_KodStatu", "");
                callaza_i_sMigraciaADNKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect);

                callaza_l_sSelect = callaza_i_sSelectMigraciaADN.Replace("callaza_Akcia", "3");
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_KodStatu", "");
                callaza_i_sMigraciaADNPovolena = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect);

                // The migration button is only made visible here, so it stays in whatever state
                // the form definition gives it unless action "3" returns "1".
                if (callaza_i_sMigraciaADNPovolena == "1")
                {
                    CALLAZA_p_Items["CALLAZA_BMIG"].CALLAZA_p_SboItem.Visible = true;
                }


                // The item is disabled when local and system currency are the same, or once its
                // value is already "Y"; after that it cannot be unset from this form.
                if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency == CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency
                    || CALLAZA_p_Items["CALLAZA_HEDM"].CALLAZA_p_Value == "Y")
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HEDM", false);
                }

                // Without the PREMAJ module the second tab is hidden and every item on pane 2
                // stops being mandatory, so CALLAZA_m_TestMandatoryItems does not fail on fields
                // the user cannot see. The same check decides in CALLAZA_m_SetLenght whether the P
                // length is written.
                if (!CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ", false, false))
                {
                    CALLAZA_p_Items["CALLAZA_F2"].CALLAZA_p_SboItem.Visible = false;

                    foreach (CALLAZA_Item callaza_l_diTemp in CALLAZA_p_Items)
                    {
                        if (callaza_l_diTemp.CALLAZA_p_SboItem.FromPane == 2)
                        {
                            callaza_l_diTemp.CALLAZA_p_Mandatory = false;
                        }
                    }
                }

                // Each row's Item column must name an existing form item; its Value column
                // overwrites that item, so these values take the place of any loaded earlier.
                var dtPovinne = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectPovinnePoliaZoznam);

                foreach (DataRow myRow in dtPovinne.Rows)
                {
                    CALLAZA_p_Items[myRow["Item"].ToString()].CALLAZA_p_Value = myRow["Value"].ToString();
                }
                
                
                // HTCKA is handled before CTSCK, so on load a CTSCK value of "2" disables and
                // clears HTCKA even when HPCK has just enabled it.
                CALLAZA_m_HandleHTCKA(true);
                CALLAZA_m_HandleCTSCK(true);
            }
            catch (Exception callaza_l_ex)
            {
                throw callaza_l_ex;
            }
            finally
            {
                // Reset even when loading throws, so later VALIDATE events of CALLAZA_EOD can
                // click the series combo again.
                callaza_i_bLoadForm = false;

                #region ------------ Memory cleaning ------------
                if (callaza_l_dsDataSupply != null)
                {
                    callaza_l_dsDataSupply.Dispose();
                }
                #endregion
            }
        }


        /// <summary>
        /// Only warns: it runs after a save has been committed or rolled back and never blocks it.
        /// </summary>
        private void CALLAZA_m_TestPoctuDni()
        {
            // Shows the localized text CALLAZA_m_TestPoctuDni_01 when the day check fails.
            if (!CALLAZA_m_KontrolaPoctuDni())
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName, "CALLAZA_m_TestPoctuDni_01");
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        }


        /// <summary>
        /// Returns true only when the first column of the first row is exactly the text "364" or
        /// "365"; no rows or any other value gives false.
        /// </summary>
        private bool CALLAZA_m_KontrolaPoctuDni()
        {
            #region ------------ Local variables ------------
            bool callaza_l_bOK = false;
            CALLAZA_DataSupply callaza_l_dsData = null;
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // The query text is used as loaded in the constructor, with no placeholder
                // replaced.
                callaza_l_dsData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDni);
                if(callaza_l_dsData.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sPocetDni = callaza_l_dsData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    if(callaza_l_sPocetDni == "364" || callaza_l_sPocetDni == "365")
                    {
                        callaza_l_bOK = true;
                    }
                }

                return callaza_l_bOK;
            }
            catch (Exception callaza_l_ex)
            {
                // The original message is kept, prefixed with the form and method name.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KontrolaPoctuDni :: " + callaza_l_ex.Message);
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                if(callaza_l_dsData != null)
                {
                    callaza_l_dsData.Dispose();
                }
                #endregion
            }
        }


        /// <summary>
        /// Metóda pre aktualizáciu nastavení AddOnu v MENAS
        /// </summary>
        /// <returns></returns>
        private bool CALLAZA_m_AktualizujNastavenie()
        {
            #region ------------ Local variables ------------
            bool callaza_l_bOK = false;
            string callaza_l_sMsg = "";
            CALLAZA_RecordResult callaza_l_clsRR;
            string callaza_l_sRecordKeyId = "";
            #endregion


            #region ------------ Memory initialization and preset ------------
            // Becomes true only when the save may continue; the currency confirmation and the
            // inventory template insert can each set it or clear it.
            bool callaza_l_bInicializacia = false;
            #endregion


            try
            {
                // The first check fills callaza_l_sMsg with the missing mandatory items, and that
                // message is shown from the final else.
                if(CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_l_sMsg))
                {
                    if (CALLAZA_m_TestZapornostiItemu())
                    {
                        // The confirmation is asked only when CALLAZA_HEDM is "Y" and was changed
                        // in this editing session; in every other case the save continues without
                        // asking.
                        if (CALLAZA_p_Items["CALLAZA_HEDM"].CALLAZA_p_Value == "Y" && CALLAZA_p_Items["CALLAZA_HEDM"].CALLAZA_p_ValueChanged)
                        {
                            // Answer 1 is the first button, the Yes text; choosing No stops the
                            // save, and the method then returns false.
                            if (CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujNastavenie_01"),
                                    2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1)
                            {
                                callaza_l_bInicializacia = true;
                            }
                        }
                        else
                        {
                            callaza_l_bInicializacia = true;
                        }

                        if (callaza_l_bInicializacia)
                        {
                            // The template insert runs only when the barcode checkbox is "Y" and
                            // changed, before the transaction starts. A failure shows the SQL
                            // error and stops the save.
                            if (CALLAZA_p_Items["CALLAZA_HPCK"].CALLAZA_p_Value == "Y" && CALLAZA_p_Items["CALLAZA_HPCK"].CALLAZA_p_ValueChanged)
                            {
                                if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sInsertInventurneSablony.Replace("callaza_parameter", CALLAZA_p_AddOn.CALLAZA_p_CLCEx), out callaza_i_sErrMsg))
                                {
                                    callaza_l_bInicializacia = false;

                                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                }
                            }
                        }

                        if (callaza_l_bInicializacia)
                        {
                            // All MNAS and MKONF writes below run in one company transaction; it
                            // ends with a commit, with a rollback, or with a rollback in the
                            // catch.
                            CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                            // Only items flagged as changed are written to the MNAS record given
                            // by the primary key item.
                            callaza_l_clsRR = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, null);
                            // An error in the record update is shown, and the save rolls back below.
                            if (callaza_l_clsRR.CALLAZA_p_IsError)
                            {
                                CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRR.CALLAZA_p_ErrorDescription);
                            }
                            else
                            {
                                // When the output folder item changed, the add-on handles its user
                                // reports again after the record was written.
                                if (CALLAZA_p_Items["CALLAZA_EOUT"].CALLAZA_p_ValueChanged)
                                {
                                    CALLAZA_p_AddOn.CALLAZA_m_HandleUserReports();
                                }
                            }

                            // update parametrov do MKONFu
                            if (!callaza_l_clsRR.CALLAZA_p_IsError && CALLAZA_m_SetLenght())
                            {
                                string callaza_l_sNazov;

                                DataRow[] callaza_l_dRow;
                                // Holds one row per existing MKONF setting; the loop filters it
                                // with the DataTable.Select expression syntax, and its PK column
                                // is the key for updates. This block runs only when the MNAS
                                // update had no error and CALLAZA_m_SetLenght returned true, so
                                // the length record is written first.
                                DataTable callaza_l_dtValidation = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectPovinnePoliaOverenie);

                                // check if CALLAZA_MKONF contains mandatory settings
                                // if not, insert to db
                                // if yes, update
                                CALLAZA_p_AdditiveValues.Clear();
                                // Each of the 19 names is handled on its own: an error shows a
                                // message and the loop goes on to the next name.
                                for (int i = 0; i < callaza_i_aPovinnePolia.Length; i++)
                                {
                                    callaza_l_sNazov = callaza_i_aPovinnePolia[i];

                                    // The name is put between single quotes in the filter, so only
                                    // a row whose Item equals that UID matches.
                                    callaza_l_dRow = callaza_l_dtValidation.Select("Item='" + callaza_l_sNazov + "'");

                                    if (callaza_l_dRow.Length > 0)
                                    {
                                        // For an existing row the HOD value is the stored Value, a
                                        // colon and the item's current value, e.g. a stored "X"
                                        // and an item value "Y" give "X:Y".
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("HOD", callaza_i_sUserTableNameMKONF, "U_CALLAZA_HOD", callaza_l_dRow[0]["Value"].ToString() + ":" + CALLAZA_p_Items[callaza_l_sNazov].CALLAZA_p_Value);
                                        // Only the additive values are passed here, no form items,
                                        // so just U_CALLAZA_HOD is written to the matched row.
                                        callaza_l_clsRR = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameMKONF, callaza_l_dRow[0]["PK"].ToString(), null, CALLAZA_p_AdditiveValues);
                                    }
                                    else
                                    {
                                        // Names starting with "CALLAZA_HD" belong to the first
                                        // posting form code, all others to the second.
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("KOD", callaza_i_sUserTableNameMKONF, "U_CALLAZA_KOD", callaza_l_sNazov.StartsWith("CALLAZA_HD") ? "CALLAZA_FDPDM" : "CALLAZA_FDPKM");
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PAR", callaza_i_sUserTableNameMKONF, "U_CALLAZA_PAR", "MANDATORY");
                                        // The first 6 characters are cut off, so "CALLAZA_HDCK" is
                                        // stored as "O_HDCK:" plus the item value.
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("HOD", callaza_i_sUserTableNameMKONF, "U_CALLAZA_HOD", callaza_l_sNazov.Substring(6, callaza_l_sNazov.Length-6) + ":" + CALLAZA_p_Items[callaza_l_sNazov].CALLAZA_p_Value);
                                        // The key is cleared before each insert because it is
                                        // passed by ref and would still hold the key of the
                                        // previous insert.
                                        callaza_l_sRecordKeyId = "";
                                        callaza_l_clsRR = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableNameMKONF, ref callaza_l_sRecordKeyId, null, CALLAZA_p_AdditiveValues);
                                    }
                                    
                                    // Tests the result of this row's update or insert.
                                    if (callaza_l_clsRR.CALLAZA_p_IsError)
                                    {
                                        CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRR.CALLAZA_p_ErrorDescription);
                                    }

                                    // Cleared after every name, so values of one row are not sent
                                    // with the next update or insert.
                                    CALLAZA_p_AdditiveValues.Clear();
                                }

                                // Reached after every name has been handled; the commit is not
                                // conditional on the rows written in the loop.
                                CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                callaza_l_bOK = true;

                                // After a committed save with HEDM set to "Y", the item is
                                // disabled, as at load.
                                if (CALLAZA_p_Items["CALLAZA_HEDM"].CALLAZA_p_Value == "Y")
                                {
                                    CALLAZA_m_SwitchItemEnable("CALLAZA_HEDM", false);
                                }


                                // These add-on flags are read back from the saved settings after
                                // the commit; for each flag only the value "Y" gives true.
                                CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("EvidenciaSM") == "Y" ? true : false;
                                CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("PreviazaneUaS") == "Y" ? true : false;
                                CALLAZA_p_AddOn.CALLAZA_p_PodporaCK = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("PodporaCK") == "Y" ? true : false;
                                CALLAZA_p_AddOn.CALLAZA_p_TlacEtiketuCKautomaticky = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("TlacEtiketuCKautomaticky") == "Y" ? true : false;

                                // These two are copied as text, without the "Y" test.
                                CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("EtiketaPreTCK");
                                CALLAZA_p_AddOn.CALLAZA_p_TypSablonyTCK = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("TypSablonyTCK");
                                CALLAZA_p_AddOn.CALLAZA_p_ZaznamenavatZmeny = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("ZaznamenavatZmeny") == "Y" ? true : false;
                                CALLAZA_p_AddOn.CALLAZA_p_Riesenie2039 = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaAddonu("Riesenie2039") == "Y" ? true : false;
                            }
                            else
                            {
                                // Reached when the MNAS update failed or CALLAZA_m_SetLenght
                                // returned false, and undoes the MNAS update.
                                CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            }
                            // The refresh runs after both commit and rollback, so the items show
                            // what is now in the database.
                            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(0);
                            // The day check runs after every save attempt that reached the
                            // transaction, including a rolled-back one.
                            CALLAZA_m_TestPoctuDni();
                        }
                    }
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(callaza_l_sMsg);
                }
            }
            catch (Exception callaza_l_e)
            {
                // Clears values that the loop may have left, so a later save does not start with
                // them.
                CALLAZA_p_AdditiveValues.Clear();

                // The rollback is tried only if the exception came while the transaction was open;
                // an exception earlier has no transaction to end.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                
                CALLAZA_p_SboApplication.MessageBox(callaza_l_e.Message);
            }

            // True only after the commit; the ITEM_PRESSED handler uses it as BubbleEvent.
            return callaza_l_bOK;
        }


        /// <summary>
        /// Metóda pre testovanie zápornosti itemu
        /// </summary>
        /// <returns></returns>
        private bool CALLAZA_m_TestZapornostiItemu()
        {
            #region ------------ Local variables ------------
            string callaza_l_sValueFormated;
            bool callaza_l_bOK = true;
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // The seven items that may not hold a negative number; they are checked in this
                // order.
                ArrayList callaza_l_arZapornosti = new ArrayList();
                callaza_l_arZapornosti.Add("CALLAZA_EDI");
                callaza_l_arZapornosti.Add("CALLAZA_EKI");
                callaza_l_arZapornosti.Add("CALLAZA_ECI");
                callaza_l_arZapornosti.Add("CALLAZA_EOI");
                callaza_l_arZapornosti.Add("CALLAZA_EHDM");
                callaza_l_arZapornosti.Add("CALLAZA_EHTZ");
                callaza_l_arZapornosti.Add("CALLAZA_ENDM");

                foreach (string callaza_l_sItemUID in callaza_l_arZapornosti)
                {
                    // The converted value is parsed as a decimal; the first value below 0 shows
                    // the message and ends the loop, so only one message appears.
                    callaza_l_sValueFormated = CALLAZA_p_Items[callaza_l_sItemUID].CALLAZA_p_ValueConverted;
                    if (CALLAZA_m_ParseDecimal(callaza_l_sValueFormated) < 0)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestZapornostiItemu_01");
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        callaza_l_bOK = false;
                        break;
                    }
                }

                return callaza_l_bOK;
            }
            catch (Exception callaza_l_ex)
            {
                throw callaza_l_ex;
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }


        /// <summary>
        /// Metóda pre uloženie dĺžok záznamov do MNAS
        /// </summary>
        /// <returns></returns>
        private bool CALLAZA_m_SetLenght()
        {
            #region ------------ Local variables ------------
            int callaza_l_iLength = 0;
            CALLAZA_Record callaza_l_clsRC = null;
            bool callaza_l_bResult = true;
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // Builds a second MNAS record for the key made from "1" and 8 by
                // CALLAZA_m_DoplnNaPocetZnakov. It receives the changed mapped fields and the
                // computed length fields in one update.
                callaza_l_clsRC = new CALLAZA_Record(CALLAZA_p_AddOn.CALLAZA_p_SboCompany, callaza_i_sUserTableName);

                // Only items flagged as changed are copied, and only those mapped to a field of
                // CALLAZA_MNAS.
                foreach (CALLAZA_Item callaza_l_diTemp in CALLAZA_p_ItemsChanged)
                {
                    if (callaza_l_diTemp.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableName))
                    {
                        string callaza_l_sUserFieldName = callaza_l_diTemp.CALLAZA_p_Mapping[callaza_i_sUserTableName].CALLAZA_p_FieldName;
                        string callaza_l_sValue;
                        // Date fields are converted with CALLAZA_m_ValueDateConverted(true); all
                        // other types use CALLAZA_p_ValueConverted.
                        if (callaza_l_diTemp.CALLAZA_p_SboUserDataSource.DataType == SAPbouiCOM.BoDataType.dt_DATE)
                        {
                            callaza_l_sValue = callaza_l_diTemp.CALLAZA_m_ValueDateConverted(true);
                        }
                        else
                        {
                            callaza_l_sValue = callaza_l_diTemp.CALLAZA_p_ValueConverted;
                        }

                        callaza_l_clsRC.CALLAZA_m_SetUserFieldAndValue(callaza_l_sUserFieldName, callaza_l_sValue);
                    }
                }
                callaza_l_clsRC.CALLAZA_p_Code = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov("1", 8);

                // Each length must be 20 or less to be stored in its "C" field. For example, lp
                // "ABCDE", lv "123456" and li "XYZ" give 5+6+3 = 14, which is stored; 21 stops the
                // whole method with a message, before the update.
                callaza_l_iLength = CALLAZA_m_GetLenght("U_CALLAZA_D");
                if (callaza_l_iLength <= 20)
                {
                    callaza_l_clsRC.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_DC", callaza_l_iLength.ToString());
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SetLenght_01");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    return false;
                }

                callaza_l_iLength = CALLAZA_m_GetLenght("U_CALLAZA_K");
                if (callaza_l_iLength <= 20)
                {
                    callaza_l_clsRC.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_KC", callaza_l_iLength.ToString());
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SetLenght_01");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    return false;
                }

                callaza_l_iLength = CALLAZA_m_GetLenght("U_CALLAZA_C");
                if (callaza_l_iLength <= 20)
                {
                    callaza_l_clsRC.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_CC", callaza_l_iLength.ToString());
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SetLenght_01");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    return false;
                }

                callaza_l_iLength = CALLAZA_m_GetLenght("U_CALLAZA_O");
                if (callaza_l_iLength <= 20)
                {
                    callaza_l_clsRC.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_OC", callaza_l_iLength.ToString());
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SetLenght_01");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    return false;
                }

                // The P length is only checked and written with the PREMAJ module, the same check
                // that hides pane 2 at load.
                if (CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ", false, false))
                {
                    callaza_l_iLength = CALLAZA_m_GetLenght("U_CALLAZA_P");
                    if (callaza_l_iLength <= 20)
                    {
                        callaza_l_clsRC.CALLAZA_m_SetUserFieldAndValue("U_CALLAZA_PC", callaza_l_iLength.ToString());
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_SetLenght_01");
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        return false;
                    }
                }

                // The single update writes the copied fields and the lengths together; an error
                // shows the error code and message and gives false.
                CALLAZA_RecordResult callaza_l_clsRR = callaza_l_clsRC.CALLAZA_m_Update();
                if (callaza_l_clsRR.CALLAZA_p_IsError)
                {
                    CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRR.CALLAZA_p_ErrorCode + callaza_l_clsRR.CALLAZA_p_ErrorMsg);
                    callaza_l_bResult = false;
                }

                return callaza_l_bResult;
            }
            catch (Exception callaza_l_ex)
            {
                throw callaza_l_ex;
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                // Disposed in finally, whether the method returns early, ends normally or throws.
                if (callaza_l_clsRC != null)
                {
                    callaza_l_clsRC.Dispose();
                }
                #endregion
            }
        }


        /// <summary>
        /// Metóda pre získanie dĺžky pre daný stĺpec
        /// </summary>
        /// <param name="callaza_a_sColumn">Stĺpec</param>
        /// <returns></returns>
        private int CALLAZA_m_GetLenght(string callaza_a_sColumn)
        {
            #region ------------ Local variables ------------
            int callaza_l_iLength = 0;
            string callaza_l_sSelect = "";
            CALLAZA_DataSupply callaza_l_dsData = null;
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // The query is copied from the shared text and only the "XXXXX" placeholder is
                // replaced, so the stored query keeps its placeholder for later columns.
                callaza_l_sSelect = callaza_i_sSelectDlzka;
                callaza_l_sSelect = callaza_l_sSelect.Replace("XXXXX", callaza_a_sColumn);
                callaza_l_dsData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                // Only the first row is read, and the result is the sum of the text lengths of its
                // lp, lv and li values, not their numeric values.
                int callaza_l_iLenPlatne = callaza_l_dsData.CALLAZA_p_Rows[0].CALLAZA_p_Columns["lp"].CALLAZA_p_Value.Length;
                int callaza_l_iLenVzory = callaza_l_dsData.CALLAZA_p_Rows[0].CALLAZA_p_Columns["lv"].CALLAZA_p_Value.Length;
                int callaza_l_iLenIstota = callaza_l_dsData.CALLAZA_p_Rows[0].CALLAZA_p_Columns["li"].CALLAZA_p_Value.Length;
                callaza_l_iLength = callaza_l_iLenPlatne + callaza_l_iLenVzory + callaza_l_iLenIstota;

                return callaza_l_iLength;
            }
            catch (Exception callaza_l_ex)
            {
                throw callaza_l_ex;
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                if (callaza_l_dsData != null)
                {
                    callaza_l_dsData.Dispose();
                }
                #endregion
            }
        }


        /// <summary>
        /// Metóda pre nastavenie hlavných nastavení
        /// </summary>
        private void CALLAZA_m_CommonSettings()
        {
            // Activates a fixed SAP menu item through the application; nothing else on the form
            // changes.
            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("1596");
        }


        /// <summary>
        /// Metóda pre nastavenie adresára
        /// </summary>
        private void CALLAZA_m_SetFolder()
        {
            #region ------------ Local variables ------------
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // The dialog runs on its own thread set to STA, the apartment state that Windows
                // dialogs need. Start returns at once, so the button event ends before a folder is
                // chosen.
                Thread callaza_l_thOpenFolder = new Thread(new ThreadStart(CALLAZA_m_ThreadSetFolder));
                callaza_l_thOpenFolder.SetApartmentState(ApartmentState.STA);
                callaza_l_thOpenFolder.Start();
            }
            catch (Exception callaza_l_ex)
            {
                throw callaza_l_ex;
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }

        /// <summary>
        /// Metóda pre vytvorenie threadu pre dialóg pre nastavenie výstupného adresára
        /// </summary>
        private void CALLAZA_m_ThreadSetFolder()
        {
            #region ------------ Local variables ------------
            #endregion


            #region ------------ Memory initialization and preset ------------
            // The flag is set on the new thread, so a close can come in the short time between
            // Start and this line.
            callaza_i_bThread = true;
            #endregion


            try
            {
                // The static text of CALLAZA_LOUT is passed as the dialog's caption, and the
                // dialog starts at the desktop.
                string callaza_l_sPath = CALLAZA_p_AddOn.CALLAZA_m_FolderBrowserDialog(Environment.SpecialFolder.Desktop,
                                                            CALLAZA_p_Items["CALLAZA_LOUT"].CALLAZA_p_SboStaticText.Caption);

                // Written through the business object into the form's CALLAZA_EOUT item; saving
                // later sees it as changed, which makes the add-on handle its user reports.
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EOUT", callaza_l_sPath);
            }
            catch (Exception callaza_l_ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFolder :: " + callaza_l_ex.Message);
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                // Cleared in finally, so a failed dialog still lets the form close.
                callaza_i_bThread = false;
                #endregion
            }
        }

        /// <summary>
        /// Metóda pre načítanie hodnôt do pozdui dokladových sérii
        /// </summary>
        private void CALLAZA_m_NacitanieSeries()
        {
            #region ------------ Local variables ------------
            string callaza_l_sValue;
            string callaza_l_sSelect;
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // Single quotes in the order value are doubled before they go into the SQL text; a
                // null value becomes an empty string. For example O'1 becomes O''1.
                callaza_l_sSelect = callaza_i_sSelectSeries.Replace("callaza_parameter", (CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted ?? "").Replace("'", "''"));
                // Replaces the combo's valid values with the query result.
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox, callaza_l_sSelect, true);

                // The current value is kept only if it is among the new valid values; otherwise
                // the combo is set to "0". Example: the current value "7" with valid values "3"
                // and "7" stays "7", with "3" alone it becomes "0".
                callaza_l_sValue = "0";
                foreach (object callaza_l_oTemp in CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                {
                    if (((SAPbouiCOM.ValidValue)callaza_l_oTemp).Value == CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value)
                    {
                        callaza_l_sValue = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;
                    }
                }

                CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = callaza_l_sValue;
            }
            catch (Exception callaza_l_ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + callaza_l_ex.Message);
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }

        /// <summary>
        /// Riešenie HTCKA
        /// </summary>
        private void CALLAZA_m_HandleHTCKA(bool callaza_a_bLoad)
        {
            try
            {
                // HTCKA is enabled when HPCK is "Y" and was changed or the form is loading.
                // Otherwise it is set to "N", flagged as changed so the "N" is saved, and
                // disabled.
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
            catch (Exception callaza_l_ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleHTCKA :: " + callaza_l_ex.Message);
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }


        /// <summary>
        /// Metóda pre vytvorenie threadu pre dialóg pre otvorenie
        /// </summary>
        private void CALLAZA_m_SetFile()
        {
            #region ------------ Local variables ------------
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // Same pattern as CALLAZA_m_SetFolder: an STA thread opens the file dialog and the
                // button event returns at once.
                Thread callaza_l_thOpenFolder = new Thread(new ThreadStart(CALLAZA_m_ThreadSetFile));
                callaza_l_thOpenFolder.SetApartmentState(ApartmentState.STA);
                callaza_l_thOpenFolder.Start();
            }
            catch (Exception callaza_l_ex)
            {
                throw callaza_l_ex;
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }

        /// <summary>
        /// Metóda pre vytvorenie threadu pre dialóg pre otvorenie súboru
        /// </summary>
        private void CALLAZA_m_ThreadSetFile()
        {
            #region ------------ Local variables ------------
            string callaza_l_sFilePath = string.Empty;
            #endregion


            #region ------------ Memory initialization and preset ------------
            callaza_i_bThread = true;
            #endregion


            try
            {
                // The template type decides the folder and extension: "1" opens a .prn from the
                // templates folder and "2" an .rpt from the report folder. Any other value opens
                // no dialog and writes an empty path to CALLAZA_ETCKE.
                switch (CALLAZA_p_Items["CALLAZA_CTSCK"].CALLAZA_p_Value)
                {
                    case "1":
                        callaza_l_sFilePath = CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath, CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_01") + ".prn", "prn");
                        break;
                    case "2":
                        callaza_l_sFilePath = CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath, CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_01") + ".rpt", "rpt");
                        break;
                }

                // The chosen path is written even when it is empty.
                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ETCKE", callaza_l_sFilePath);
            }
            catch (Exception callaza_l_ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFile :: " + callaza_l_ex.Message);
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                // Cleared in finally, as in CALLAZA_m_ThreadSetFolder, so a failed dialog does not
                // block closing.
                callaza_i_bThread = false;
                #endregion
            }
        }


        /// <summary>
        /// Riešenie TČK
        /// </summary>
        private void CALLAZA_m_HandleCTSCK(bool callaza_a_bLoad)
        {
            #region ------------ Local variables ------------
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            // Value "1" enables HTCKA. Value "2" forces it to "N", flags it as changed and
            // disables it. Any other value leaves HTCKA as it is.
            switch (CALLAZA_p_Items["CALLAZA_CTSCK"].CALLAZA_p_Value)
            {
                case "1":
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HTCKA", true);
                    break;
                case "2":
                    CALLAZA_p_Items["CALLAZA_HTCKA"].CALLAZA_p_Value = "N";
                    CALLAZA_p_Items["CALLAZA_HTCKA"].CALLAZA_p_ValueChanged = true;
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HTCKA", false);
                    break;
            }

            // After a user changes the type, the template path is cleared, because a path chosen
            // for one file type does not match the other; at load the saved path is kept.
            if (!callaza_a_bLoad)
            {
                CALLAZA_p_Items["CALLAZA_ETCKE"].CALLAZA_p_Value = "";
            }
        }
        
        
        /// <summary>
        /// Runs one migration action of the shared query, with the action number and the stored
        /// country code filled in. Action "4" checks whether migration may run, "1" returns the
        /// check table and "2" returns the migration table. Any other action returns false with a
        /// null table and an empty message.
        /// </summary>
        public bool CALLAZA_m_MigraciaADN(string callaza_a_sAkcia, out DataTable callaza_a_dtHodnoty, out string callaza_a_sMessage)
        {
            #region ------------ Local variables ------------
            string callaza_l_sSelect = "";
            bool bResult = false;
            #endregion


            #region ------------ Memory initialization and preset ------------
            #endregion


            try
            {
                // Both out values are set first, so callers get a null table and an empty message
                // for action "4" and for unknown actions.
                callaza_a_dtHodnoty = null;
                callaza_a_sMessage = "";

                callaza_l_sSelect = callaza_i_sSelectMigraciaADN.Replace("callaza_Akcia", callaza_a_sAkcia);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_KodStatu", callaza_i_sMigraciaADNKodStatu);

                switch (callaza_a_sAkcia)
                {
                    case "4":
                        {
                            // Only a first value of exactly "1" passes; otherwise the localized
                            // text CALLAZA_m_MigraciaADN_01 is shown here and the out message
                            // stays empty.
                            if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "1")
                            {
                                bResult = true;
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_MigraciaADN_01");
                                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                            
                            break;
                        }
                    case "1":
                        {
                            callaza_a_sMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName, "CALLAZA_m_MigraciaADN_02");

                            callaza_a_dtHodnoty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                            
                            // Success needs a row whose Col1 is exactly 'Kontrola tabuliek:' and
                            // whose Col2 is 'OK'. The message is the localized heading with the OK
                            // or error text appended.
                            if (callaza_a_dtHodnoty.Select("Col1='Kontrola tabuliek:' AND Col2='OK'").Length > 0)
                            {
                                callaza_a_sMessage = callaza_a_sMessage + callaza_i_sResultOK;
                                bResult = true;
                            }
                            else
                            {
                                callaza_a_sMessage = callaza_a_sMessage + callaza_i_sResultChyba;
                            }
                            
                            break;
                        }
                    case "2":
                        {
                            callaza_a_sMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_MigraciaADN_03");
                            callaza_a_dtHodnoty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);

                            // Same rule as action "1", but the row searched for has Col1
                            // 'Migracia:'.
                            if (callaza_a_dtHodnoty.Select("Col1='Migracia:' AND Col2='OK'").Length > 0)
                            {
                                callaza_a_sMessage = callaza_a_sMessage + callaza_i_sResultOK;
                                bResult = true;
                            }
                            else
                            {
                                callaza_a_sMessage = callaza_a_sMessage + callaza_i_sResultChyba;
                            }

                            break;
                        }
                }

                // False unless the case for the given action found its success row or value.
                return bResult;
            }
            catch (Exception callaza_l_ex)
            {
                throw callaza_l_ex;
            }
            finally
            {
                #region ------------ Memory cleaning ------------
                #endregion
            }
        }
        #endregion
    }
}
