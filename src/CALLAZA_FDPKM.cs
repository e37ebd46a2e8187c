/*
 * Runs an SAP Business One form that creates, edits, copies and deletes rows of the user table
 * CALLAZA_MEM marked with the U_CALLAZA_PEM flag "K", and shows related lists, documents and
 * attachments on six panes. The constructor reads ten SQL statements from the add-on's SQL source
 * file. The event overrides send button presses, menu commands and chooser results to private
 * handlers, and most of them pass the event on to the base class at the end. A new or copied
 * record is first established in the table with status "0", so it has a key at once. Pressing "1"
 * in add mode then validates it and updates it to status "1", while closing the form when the data
 * process reports the record as only established deletes it again. Saves report their outcome
 * through the shared flag callaza_i_bUpdateOK, and child forms opened with this form as parent
 * find the key, inventory number or target field stored beforehand in fields exposed by public
 * properties.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Record;
using CALLAZA_Lang = CALLAZA.Base.CALLAZA_Lang;
using Item = SAPbouiCOM.Item;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FDPKM : CALLAZA_Form
    {
        /// <summary>
        /// Flags exposed through the CALLAZA_p_Pressed properties. Within this class only
        /// callaza_i_bPressed_PridajDoklad is set, to true, by CALLAZA_m_HandlePridajDoklad just
        /// before it opens CALLAZA_FDPKMD. The other three change only through their property
        /// setters.
        /// </summary>
        private bool callaza_i_bPressed_Umiestnenie = false;
        private bool callaza_i_bPressed_Vyrobca = false;
        private bool callaza_i_bPressed_Dodavatel = false;
        private bool callaza_i_bPressed_PridajDoklad = false;
        /// <summary>
        /// Kept apart from the base class so that CALLAZA_p_AddOn and, through it,
        /// CALLAZA_p_Bussiness can reach the add-on. The constructor must set it before it loads
        /// any SQL statement.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn = null;
        /// <summary>
        /// Flag written to U_CALLAZA_PEM whenever a record is established or copied, and passed to
        /// the inventory number procedure. The find dialog filters on the same letter, but as a
        /// literal rather than through this field.
        /// </summary>
        private string callaza_i_sMajetok_Flag = "K";
        private string callaza_i_sUserTableName = "CALLAZA_MEM";
        /// <summary>
        /// Working buffer for localized texts. The confirm dialogs and the find setup cut it apart
        /// on "%", so after such a call it holds only the remaining prompt and not the full text
        /// that was loaded.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        private string callaza_i_sIDMajetok = "";
        private string callaza_i_sInventarneCislo = "";
        private string callaza_i_sValueOfLinkedTo = "";
        /// <summary>
        /// Result of the last save attempt. CALLAZA_m_PridajKartuMajetku and
        /// CALLAZA_m_AktualizujKartuMajetku set it to false first and back to true only after the
        /// record update succeeds. The press handlers and the close handler read it to decide
        /// whether to cancel the event.
        /// </summary>
        private bool callaza_i_bUpdateOK = true;
        /// <summary>
        /// -1 means that no tab click is pending. CALLAZA_m_CLICK_BeforeActionTRUE stores the form
        /// mode for the four main tabs, and the ITEM_PRESSED after-action handler reads it and
        /// resets it to -1.
        /// </summary>
        private int callaza_i_iFormMode = -1;
        /// <summary>
        /// UID of the edit field that the CALLAZA_FZSODIM form opened from the CALLAZA_BKST button
        /// fills. It is set to CALLAZA_EKST just before that form is created.
        /// </summary>
        private string callaza_i_sItemKST = string.Empty;
        /// <summary>
        /// Report name, location and parameters are stored in fields because CALLAZA_m_ThreadTlac
        /// runs on its own thread without arguments and reads them there.
        /// </summary>
        private string callaza_i_sNameRpt = "";
        private string callaza_i_sLocation = "";
        private System.Collections.Hashtable callaza_i_htParams = new System.Collections.Hashtable();
        /// <summary>
        /// Statements loaded once by the constructor. The record select holds the placeholders
        /// callaza_parameter1, callaza_parameter2 and callaza_parameter3. The document and
        /// attachment selects hold callaza_parameter, which is replaced by the record key.
        /// </summary>
        private string callaza_i_sKM_SelectKartaMajetku = "";
        private string callaza_i_sKM_SelectAktivny = "";
        private string callaza_i_sKM_SelectVyradeny = "";
        private string callaza_i_sKM_SelectVsetok = "";
        private string callaza_i_sKM_SelectDoklady = "";
        private string callaza_i_sSelectCTUValidValuesDB = "";
        /// <summary>
        /// This statement is rewritten in place by CALLAZA_m_NastavenieUctov. The callaza_ActSep
        /// token is replaced on the first call, so later calls find no token left to replace.
        /// </summary>
        private string callaza_i_sSelectAcctCodePreSegmentovane = "";
        private string callaza_i_sSelectKartaKMPovinnePoliaZoznam = "";
        private string callaza_i_sSelectPrilohy = "";
        private string callaza_i_sSelectZoznamPobociek = "";
        
        public CALLAZA_FDPKM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // This must come before the selects below. CALLAZA_p_Bussiness reaches the business
            // object through CALLAZA_p_AddOn, which returns this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Statement indexes in the source file: 0 is the record select, 1 the CALLAZA_MDOK
            // documents, 2, 3 and 4 the CALLAZA_MPMX, CALLAZA_MPMA and CALLAZA_MPMV lists, 5 the
            // segmented account lookup, 6 the CALLAZA_CTU combo values, 7 the mandatory field
            // list, 8 the CALLAZA_MPR attachments and 9 the branch combo values.
            callaza_i_sKM_SelectKartaMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 0);
            callaza_i_sKM_SelectAktivny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sKM_SelectVyradeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sKM_SelectVsetok = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sKM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectCTUValidValuesDB = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectKartaKMPovinnePoliaZoznam = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sSelectPrilohy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
        }

        /// <summary>
        /// CALLAZA_p_AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// CALLAZA_p_Bussiness
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Goes through the add-on on every read, so it returns whatever business object the
            // add-on holds at that moment.
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// CALLAZA_p_PressedUmiestnenie
        /// </summary>
        public bool CALLAZA_p_PressedUmiestnenie
        {
            get { return this.callaza_i_bPressed_Umiestnenie; }
            set { this.callaza_i_bPressed_Umiestnenie = value; }
        }

        /// <summary>
        /// CALLAZA_p_IDMajetok
        /// </summary>
        public string CALLAZA_p_IDMajetok
        {
            get { return this.callaza_i_sIDMajetok; }
            set { this.callaza_i_sIDMajetok = value; }
        }

        /// <summary>
        /// CALLAZA_p_InventarneCislo
        /// </summary>
        public string CALLAZA_p_InventarneCislo
        {
            get { return this.callaza_i_sInventarneCislo; }
            set { this.callaza_i_sInventarneCislo = value; }
        }

        /// <summary>
        /// CALLAZA_p_PressedVyrobca
        /// </summary>
        public bool CALLAZA_p_PressedVyrobca
        {
            get { return this.callaza_i_bPressed_Vyrobca; }
            set { this.callaza_i_bPressed_Vyrobca = value; }
        }

        /// <summary>
        /// CALLAZA_p_PressedDodavatel
        /// </summary>
        public bool CALLAZA_p_PressedDodavatel
        {
            get { return this.callaza_i_bPressed_Dodavatel; }
            set { this.callaza_i_bPressed_Dodavatel = value; }
        }

        /// <summary>
        /// koli medzioknam
        /// </summary>
        public bool CALLAZA_p_PressedPridajDoklad
        {
            get { return this.callaza_i_bPressed_PridajDoklad; }
            set { this.callaza_i_bPressed_PridajDoklad = value; }
        }

        /// <summary>
        /// Filled by CALLAZA_m_HandleLinkedButtons with the value of the field a link button points
        /// to, before it opens CALLAZA_FZUMG or CALLAZA_FZOZ.
        /// </summary>
        public string CALLAZA_p_ValueOfLinkedTo
        {
            get { return this.callaza_i_sValueOfLinkedTo; }
            set { this.callaza_i_sValueOfLinkedTo = value; }
        }

        /// <summary>
        /// Read-only here. It is written only when CALLAZA_BKST is pressed.
        /// </summary>
        public string CALLAZA_p_ItemKST
        {
            get { return this.callaza_i_sItemKST; }
        }
        #region Form Event Methods
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's own setup runs first, so the base load event sees the data supply, the
            // choosers and the mandatory flags already in place.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            string callaza_loc_sItemUID = pVal.ItemUID;
            // The mode is taken before the click changes anything. Only these four tabs are
            // recorded, because only they are handled in CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE,
            // which puts a form that was in OK mode back into OK mode.
            if (callaza_loc_sItemUID == "CALLAZA_FO" || callaza_loc_sItemUID == "CALLAZA_FZ" || callaza_loc_sItemUID == "CALLAZA_FV" || callaza_loc_sItemUID == "CALLAZA_FD")
            {
                this.callaza_i_iFormMode = pVal.FormMode;
            }
            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            switch (base.CALLAZA_m_TestDataBeforeClose())
            {
                case 1: //ModeAdd or ModeUpdate

                    // Saving goes through the normal click on button "1", so the add and update
                    // checks run here as well. The close goes ahead only when that save set
                    // callaza_i_bUpdateOK.
                    CALLAZA_p_Items["1"].CALLAZA_m_Click();
                    if (!this.callaza_i_bUpdateOK)
                    {
                        BubbleEvent = false;
                    }
                    break;
                case 2: //ModeOk
                    BubbleEvent = true;
                    break;
                case 3: //Cancel
                    BubbleEvent = false;
                    break;
            }
            // The base close handler runs only when the close goes ahead, whether after a
            // successful save or straight from OK mode.
            if (BubbleEvent)
            {
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Removes the row that CALLAZA_m_RecordEstablish created for an add or copy. The key
            // comes from the primary key item, so it must still hold the code that was
            // established.
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                string callaza_loc_sItemUID = pVal.ItemUID;
                switch (callaza_loc_sItemUID)
                {
                    case "1":
                        {
                            // Only update mode is handled before the default action. When
                            // validation or the save fails, BubbleEvent becomes false, and the
                            // form stays in update mode with the user's edits. On success the
                            // delete button "5" and the copy button CALLAZA_BKK are enabled again.
                            if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                            {
                                this.CALLAZA_m_AktualizujKartuMajetku();
                                if (!this.callaza_i_bUpdateOK)
                                {
                                    BubbleEvent = false;
                                }
                                else
                                {
                                    CALLAZA_m_SwitchItemEnable("5", true);
                                    CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                                }
                            }
                            break;
                        }
                    // Each tab sets its pane: CALLAZA_FO 1, CALLAZA_FZ 2, CALLAZA_FV 3, CALLAZA_FD
                    // 4, CALLAZA_FPR 5 and CALLAZA_FT 6. The document and attachment tabs also
                    // reload their matrix on every press.
                    case "CALLAZA_FO":
                        {
                            CALLAZA_p_SboForm.PaneLevel = 1;
                            break;
                        }
                    case "CALLAZA_FZ":
                        {
                            CALLAZA_p_SboForm.PaneLevel = 2;
                            break;
                        }
                    case "CALLAZA_FV":
                        {
                            CALLAZA_p_SboForm.PaneLevel = 3;
                            break;
                        }
                    case "CALLAZA_FD":
                        {
                            CALLAZA_p_SboForm.PaneLevel = 4;
                            this.CALLAZA_m_HandleDoklady();
                            break;
                        }
                    case "CALLAZA_FPR":
                        {
                            CALLAZA_p_SboForm.PaneLevel = 5;
                            this.CALLAZA_m_HandlePrilohy();
                            break;
                        }
                    case "CALLAZA_FT":
                        {
                            CALLAZA_p_SboForm.PaneLevel = 6;
                            break;
                        }
                    case "CALLAZA_BCDO":
                        {
                            this.CALLAZA_m_HandlePridajDoklad();
                            break;
                        }
                    case "CALLAZA_BUM":
                        {
                            this.CALLAZA_m_HandleUmiestnenie();
                            break;
                        }
                    // These three option buttons each clear and reload their own list matrix from
                    // its statement. A double click on a row in any of them later loads that
                    // record into the form.
                    case "CALLAZA_OPMA":
                        {
                            this.CALLAZA_m_HandleAktivnyMajetok();
                            break;
                        }
                    case "CALLAZA_OPMV":
                        {
                            this.CALLAZA_m_HandleVyradenyMajetok();
                            break;
                        }
                    case "CALLAZA_OPMX":
                        {
                            this.CALLAZA_m_HandleVsetokMajetok();
                            break;
                        }
                    // Both link buttons share one handler, which picks the form to open from the
                    // UID it is given.
                    case "CALLAZA_NKUM":
                    case "CALLAZA_NKOZ":
                        {
                            this.CALLAZA_m_HandleLinkedButtons(pVal.ItemUID);
                            break;
                        }
                    case "CALLAZA_BAIM":
                        {
                            // Runs the activation for the current key with no empty-key test here.
                            // An empty key reaches the procedure only if the user confirms.
                            this.CALLAZA_m_AktivaciaImportMajetku(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            break;
                        }
                    case "CALLAZA_BOZ":
                        {
                            this.CALLAZA_m_HandleZodpovednaOsoba();
                            break;
                        }
                    case "CALLAZA_BKST":
                        {
                            // Maps the button UID to its edit field, CALLAZA_BKST to CALLAZA_EKST.
                            // The form opened next reads that field name through
                            // CALLAZA_p_ItemKST.
                            callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);
                            break;
                        }
                    // The delete button. CALLAZA_m_VymazanieKartyMajetku tests the key itself and
                    // shows a message when the key is empty.
                    case "5":
                        {
                            CALLAZA_m_VymazanieKartyMajetku();
                            break;
                        }
                    case "CALLAZA_BTZMP":
                        {
                            // The print and form buttons do nothing on an empty form, so no report
                            // or child form is opened without a record key.
                            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                                this.CALLAZA_m_TlacZmenovyProtokol();
                            break;
                        }
                    case "CALLAZA_BKKM":
                        {
                            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                                this.CALLAZA_m_TlacKartaKM();
                            break;
                        }
                    case "CALLAZA_BIAZZ":
                        {
                            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZIAZZ", this, true);
                            break;
                        }
                    case "CALLAZA_BKK":
                        {
                            // The message text holds the prompt and two button captions, separated
                            // by "%". The last segment goes to callaza_loc_sOk and the one before
                            // it to callaza_loc_sCancel. "#" becomes "&", which marks the
                            // accelerator letter. Example: "Copy?%Cancel%#Yes" gives prompt
                            // "Copy?", callaza_loc_sCancel "Cancel" and callaza_loc_sOk "&Yes".
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KopiaKartyMajetku_01");
                            string callaza_loc_sOk = this.callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                            string callaza_loc_sCancel = this.callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                            // MessageBox returns 1 when the first button is pressed, and that
                            // button carries callaza_loc_sCancel.
                            if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, callaza_loc_sCancel, callaza_loc_sOk) == 1)
                            {
                                // BubbleEvent takes the copy result. It is false only when the
                                // demo check fails, and then the finally block skips the base
                                // handler.
                                BubbleEvent = CALLAZA_m_DuplikaciaKopia();
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown as a message, and BubbleEvent keeps whatever value it had
                // when the error happened.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "");
            }
            finally
            {
                // The finally block unfreezes the form and calls the base handler even after an
                // exception, so a freeze left by a handler that failed part way is lifted.
                CALLAZA_p_SboForm.Freeze(false);
                if (BubbleEvent)
                {
                    base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
                }
            }
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            switch (pVal.ItemUID)
            {
                case "1":
                    // Mode 3 is add mode. The new record is completed after the default action,
                    // because the row already exists from CALLAZA_m_RecordEstablish.
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        // Add mode is handled after the default action, once SAP has processed the
                        // press. A failed save sets BubbleEvent to false, which also keeps the
                        // base after-action handler from running.
                        this.CALLAZA_m_PridajKartuMajetku();
                        if (!this.callaza_i_bUpdateOK)
                        {
                            BubbleEvent = false;
                        }
                        else
                        {
                            CALLAZA_m_SwitchItemEnable("5", true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                        }
                    }
                    break;
                case "CALLAZA_FO":
                case "CALLAZA_FZ":
                case "CALLAZA_FV":
                case "CALLAZA_FD":
                    {
                        // This restores OK mode only when the stored mode was OK before the tab
                        // press, so a form already in add or update mode keeps that mode.
                        if (this.callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeOk();
                        }
                        break;
                    }
            }
            // The stored mode is reset for every press, including presses of other items, so a
            // stale value cannot affect a later tab press.
            callaza_i_iFormMode = -1;
            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // A double click on a list row loads that record into the form. A double click on the
            // attachments matrix opens the file of the clicked row.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MPMA":
                case "CALLAZA_MPMV":
                case "CALLAZA_MPMX":
                    {
                        CALLAZA_m_HandleMatrixSelection(pVal);
                        break;
                    }
                case "CALLAZA_MPR":
                    {
                        CALLAZA_m_OtvorPrilohu(pVal.Row);
                        break;
                    }
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Any validated item counts as changed, even when its value is the same, so it goes
            // into CALLAZA_p_ItemsChanged for the next save.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            switch (pVal.ItemUID)
            {
                case "CALLAZA_EKST":
                    // Dlhe strediska
                    if (pVal.ActionSuccess == true && pVal.ItemChanged == true)
                    {
                        this.CALLAZA_m_HandleStrediska(true);
                    }
                    break;
            }
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // The item event is cast to its chooser form to reach the chooser UID and the selected
            // rows. Each case tests for null, so a chooser closed without a selection changes
            // nothing.
            SAPbouiCOM.IChooseFromListEvent callaza_loc_oCFLEvent = ((SAPbouiCOM.IChooseFromListEvent)(pVal));
            string sCFL_ID = callaza_loc_oCFLEvent.ChooseFromListUID;
            SAPbouiCOM.DataTable oDataTable = callaza_loc_oCFLEvent.SelectedObjects;
            try
            {
                switch (sCFL_ID)
                {
                    case "CALLAZA_EKST":
                        if (oDataTable != null)
                        {
                            try
                            {
                                // Only the first selected row is used. The code goes into
                                // CALLAZA_EKST, is then split into the CALLAZA_EKST1,
                                // CALLAZA_EKST2 and further fields, and a form in OK mode is
                                // switched to update mode so the change can be saved.
                                CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = oDataTable.GetValue("OcrCode", 0).ToString();
                                this.CALLAZA_m_HandleStrediska(true);
                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch { }
                        }
                        break;
                    case "CALLAZA_EDM":
                    case "CALLAZA_EVM":
                        if (oDataTable != null)
                        {
                            try
                            {
                                // Dodavatel / Vyrobca
                                CALLAZA_p_Items[sCFL_ID].CALLAZA_p_Value = oDataTable.GetValue("CardCode", 0).ToString();
                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch { }
                        }
                        break;
                    case "CALLAZA_EPRJ":
                        if (oDataTable != null)
                        {
                            try
                            {
                                //Projekt
                                CALLAZA_p_Items[sCFL_ID].CALLAZA_p_Value = oDataTable.GetValue("PrjCode", 0).ToString();
                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch { }
                        }
                        break;
                }
            }
            catch
            {
            }
            // Errors while reading a selection are ignored by the empty catch blocks, and the base
            // chooser handler still runs.
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            // Context menus are offered only for a saved record. The key item CALLAZA_EEM@ must
            // hold a value and the form must not be in add mode.
            if (CALLAZA_p_Items["CALLAZA_EEM@"].CALLAZA_p_Value != "" && CALLAZA_p_SboForm.Mode != BoFormMode.fm_ADD_MODE)
            {
                switch (ContextMenuInfo.ItemUID)
                {
                    case "CALLAZA_MPR":
                        {
                            if (ContextMenuInfo.ColUID == "PRCol0")
                            {
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_04");
                                CALLAZA_m_CreateContextMenu("CALLAZA_1292", this.callaza_i_sErrMsg, true);
                                // The matrix UID is stored on the form settings.
                                // CALLAZA_m_RowAdd_BeforeActionTRUE reads it back to know that the
                                // row-add request belongs to the attachments matrix.
                                CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                            }
                            break;
                        }
                    case "":
                        {
                            // An empty item UID means the click was on the form itself. That menu
                            // is added only in OK mode, so it never appears over unsaved changes.
                            if (CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                            {
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_05");
                                CALLAZA_m_CreateContextMenu("CALLAZA_1287", this.callaza_i_sErrMsg, true);
                            }
                            break;
                        }
                }
            }
            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }

        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            switch (ContextMenuInfo.ItemUID)
            {
                case "CALLAZA_MPR":
                    {
                        // The removal repeats the conditions used when the menu was added, so only
                        // a menu that was actually created is removed.
                        if (CALLAZA_p_Items["CALLAZA_EEM@"].CALLAZA_p_Value != "" &&
                            CALLAZA_p_SboForm.Mode != BoFormMode.fm_ADD_MODE &&
                            ContextMenuInfo.ColUID == "PRCol0")
                        {
                            CALLAZA_m_RemoveContextMenu("CALLAZA_1292");
                        }
                        break;
                    }
                case "":
                    {
                        if (CALLAZA_p_Items["CALLAZA_EEM@"].CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_RemoveContextMenu("CALLAZA_1287");
                        }
                        break;
                    }
            }
            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }
        #endregion

        #region Menu Event Methods
        protected override void CALLAZA_m_RowAdd_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // Uses the matrix UID stored by the right-click handler. For the attachments matrix,
            // the row-add request opens the CALLAZA_FZPR form instead of adding a row directly.
            string callaza_loc_sMatrixUID = callaza_a_sboForm.Settings.MatrixUID;
            switch (callaza_loc_sMatrixUID)
            {
                case "CALLAZA_MPR":
                    {
                        this.CALLAZA_m_PridajPrilohu();
                        break;
                    }
            }
            base.CALLAZA_m_RowAdd_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_Duplicate_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                // The Duplicate menu runs the same copy routine as the CALLAZA_BKK button. When
                // the copy goes ahead, the base add-record handler runs as well, and the base
                // duplicate handler is then called in every case that does not throw.
                BubbleEvent = CALLAZA_m_DuplikaciaKopia();
                if (BubbleEvent)
                {
                    base.CALLAZA_m_RecordAdd_BeforeActionFALSE(ref pVal, out BubbleEvent);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat(CALLAZA_p_FormName, ".CALLAZA_m_Duplicate_BeforeActionTRUE :: ", ex.Message));
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }
            base.CALLAZA_m_Duplicate_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RecordAdd_BeforeActionFALSE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            string callaza_loc_sErrorDescription = "";

            try
            {
                // The demo check decides whether a new record may be created. On failure the event
                // is cancelled, the toolbar is restored and the form returns to OK mode.
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out callaza_loc_sErrorDescription))
                {
                    CALLAZA_p_SboForm.Freeze(true);
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    CALLAZA_m_SwitchItemEnable("5", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", false);
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);

                    // Every item is blanked, and the changed flags are cleared after the blanking,
                    // so the values shown before do not count as edits of the new record.
                    foreach (CALLAZA_Item callaza_loc_Item in CALLAZA_p_Items)
                    {
                        callaza_loc_Item.CALLAZA_p_Value = "";
                    }
                    CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
                    // The quantity starts at 1, which already passes the greater-than-zero test
                    // done on save.
                    CALLAZA_p_Items["CALLAZA_EMNOZ"].CALLAZA_p_ValueConverted = "1";
                    CALLAZA_m_ResetMatrixes();

                    // The inventory number is requested before the row is established, so it is
                    // already in CALLAZA_EIC when CALLAZA_m_RecordEstablish runs. If the procedure
                    // fails, the field is left empty.
                    string callaza_loc_sInventoryNo = CALLAZA_m_GetInventarneCislo(this.callaza_i_sMajetok_Flag);
                    CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = callaza_loc_sInventoryNo;

                    // Status "0" marks a record that has been established but not yet saved.
                    // Saving in CALLAZA_m_PridajKartuMajetku sets it to "1".
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", this.callaza_i_sUserTableName, "U_CALLAZA_PEM", this.callaza_i_sMajetok_Flag);
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", this.callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");

                    string callaza_loc_sCode = "";
                    // Writes the row at once with the changed items and the additive values PEM
                    // "K" and STAT "0", and returns its code through callaza_loc_sCode. That code
                    // becomes the form's key before anything else runs.
                    CALLAZA_RecordResult callaza_loc_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out callaza_loc_sCode, this.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                    if (!callaza_loc_clsRecordResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_loc_sCode;
                        // The additive values are cleared after use so the STAT "0" entry is not
                        // written again by a later update.
                        CALLAZA_p_AdditiveValues.Clear();
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        // Clicking the first tab goes through the normal tab handling and shows
                        // pane 1 for the new record.
                        CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "");
                    }

                    // If establishing failed, the key stays empty and pressing "1" later updates
                    // no record created here.
                    CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");
                    BubbleEvent = true;
                }
                else
                {
                    BubbleEvent = false;
                    CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorDescription, 1, "", "");
                }

                if (BubbleEvent)
                {
                    base.CALLAZA_m_RecordAdd_BeforeActionFALSE(ref pVal, out BubbleEvent);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat(CALLAZA_p_FormName, ".CALLAZA_m_RecordAdd_BeforeActionTRUE :: ", ex.Message));
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // CALLAZA_m_TestDataBeforeMoveRecord decides whether the move may go ahead. When it
            // returns false, BubbleEvent is false and the record stays where it is.
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                // The first tab is shown before the move, so every navigation lands on pane 1
                // whatever pane was open.
                CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                // After the move, CALLAZA_EKST is rebuilt by joining the values of CALLAZA_EKST1,
                // CALLAZA_EKST2 and so on that are now in the form.
                this.CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                // The CALLAZA_LVK label is shown only when CALLAZA_EDVM has a value. It is set
                // again after every load.
                CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");
                CALLAZA_p_SboForm.Freeze(false);

                base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                this.CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");
                CALLAZA_p_SboForm.Freeze(false);

                base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                this.CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");
                CALLAZA_p_SboForm.Freeze(false);

                base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveNext();
                this.CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");
                CALLAZA_p_SboForm.Freeze(false);

                base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_m_ModeOk();

            // Opens the find form with this form as parent and configures it before loading its
            // rows.
            CALLAZA_FIND callaza_loc_frmFind = (CALLAZA_FIND)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND", this);

            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RecordFind_BeforeActionFALSE_01");
            // The localized text carries five column captions separated by "%". The first four are
            // cut off in turn with IndexOf, and the rest is the fifth. Example: "A%B%C%D%E" gives
            // A, B, C, D and E.
            callaza_loc_frmFind.CALLAZA_p_fndColNamePrimaryKey = this.callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.IndexOf("%"));
            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.IndexOf("%") + 1);
            callaza_loc_frmFind.CALLAZA_p_fndColName2 = this.callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.IndexOf("%"));
            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.IndexOf("%") + 1);
            callaza_loc_frmFind.CALLAZA_p_fndColName3 = this.callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.IndexOf("%"));
            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.IndexOf("%") + 1);
            callaza_loc_frmFind.CALLAZA_p_fndColName4 = this.callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.IndexOf("%"));
            callaza_loc_frmFind.CALLAZA_p_fndColName5 = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.IndexOf("%") + 1);

            // The search grid's Col1 maps to U_CALLAZA_EM, the column used as the key. The other
            // four columns map to the further table fields in the same order as the captions.
            callaza_loc_frmFind.CALLAZA_p_fndColPrimaryKey = "Col1";
            callaza_loc_frmFind.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_EM";
            callaza_loc_frmFind.CALLAZA_p_fndColMapping2 = "U_CALLAZA_IC";
            callaza_loc_frmFind.CALLAZA_p_fndColMapping3 = "U_CALLAZA_NM";
            callaza_loc_frmFind.CALLAZA_p_fndColMapping4 = "U_CALLAZA_IIC";
            callaza_loc_frmFind.CALLAZA_p_fndColMapping5 = "U_CALLAZA_PPM";
            callaza_loc_frmFind.CALLAZA_p_fndTableName = "@CALLAZA_MEM";
            callaza_loc_frmFind.CALLAZA_p_fndConditionField = "U_CALLAZA_PEM";
            // The search is limited to rows with the same flag this form writes,
            // callaza_i_sMajetok_Flag "K".
            callaza_loc_frmFind.CALLAZA_p_fndConditionValue = "K";
            callaza_loc_frmFind.CALLAZA_m_fndLoadRecords();

            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // A refresh reloads the data supply and the current record only when the pending data
            // test allows it, and then returns the form to OK mode.
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                BubbleEvent = true;
                CALLAZA_m_RefreshForm();
                CALLAZA_m_ModeOk();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
            }
            else
            {
                BubbleEvent = false;
            }

            // The base handler is called only when BubbleEvent is still true.
            if (BubbleEvent)
            {
                base.CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }
        #endregion

        #region Procedures

        /// <summary>
        /// Procedure zavola sa pri nacitani Formu
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All toolbar icons are switched on at load. Add and copy later turn them off
                // until the new record is saved.
                CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);

                // Clears the option items and the active list matrix before the data supply is
                // loaded.
                this.CALLAZA_m_ResetMatrixes();

                // In the card select, "callaza_parameter1" becomes the SQL comment "--" and
                // "callaza_parameter3" is removed. The copy in CALLAZA_m_DuplikaciaKopia swaps
                // these two, so the same statement loads all cards here and one card there.
                CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(this.callaza_i_sKM_SelectKartaMajetku.Replace("callaza_parameter1", "--").Replace("callaza_parameter3", ""));

                // The quantity default is set after the data supply is loaded.
                CALLAZA_p_Items["CALLAZA_EMNOZ"].CALLAZA_p_ValueConverted = "1";
                ((SAPbouiCOM.Button)CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton).Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

                // The company setting UseMltDims decides the CALLAZA_EKST chooser. "N" uses the
                // filtered chooser and disables CALLAZA_BKST, "Y" uses the filtered chooser and
                // leaves CALLAZA_BKST enabled, and any other value uses the unfiltered chooser
                // with CALLAZA_BKST disabled.
                switch (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims"))
                {
                    case "N":
                        {
                            this.CALLAZA_m_HandleStredisko(true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                            break;
                        }
                    case "Y":
                        {
                            this.CALLAZA_m_HandleStredisko(true);
                            break;
                        }
                    default:
                        {
                            this.CALLAZA_m_HandleStredisko(false);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                            break;
                        }
                }

                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_SboComboBox, callaza_i_sSelectCTUValidValuesDB, true);

                // Both CALLAZA_EDM and CALLAZA_EVM get the same business partner chooser. The
                // chooser handler writes the selected CardCode into whichever of them raised the
                // event.
                this.CALLAZA_m_HandleDodavatelVyrobca("CALLAZA_EDM");
                this.CALLAZA_m_HandleDodavatelVyrobca("CALLAZA_EVM");

                // The project chooser condition PrjCode not equal to "" keeps rows with a project
                // code.
                CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");

                System.Data.DataTable callaza_loc_ZoznamPovinnychPoli = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectKartaKMPovinnePoliaZoznam);
                Boolean callaza_loc_bPovinne = false;
                string callaza_loc_sItemName = "";
                string callaza_loc_sTempItemName = "";
                // Each row names an edit item and whether it is required. Its label item has the
                // same UID with CALLAZA_E changed to CALLAZA_L and must exist.
                foreach (DataRow callaza_loc_RowPovinnePolia in callaza_loc_ZoznamPovinnychPoli.Rows)
                {
                    // Boolean.Parse accepts only the texts "True" and "False", in any case. A row
                    // with any other text throws, and the error leaves this method through the
                    // catch below. Rows set to false are skipped.
                    callaza_loc_bPovinne = Boolean.Parse(callaza_loc_RowPovinnePolia["Value"].ToString());
                    if (callaza_loc_bPovinne == true)
                    {
                        callaza_loc_sItemName = callaza_loc_RowPovinnePolia["Item"].ToString();
                        // Example: a row with Item CALLAZA_ENM reads the label CALLAZA_LNM. If its
                        // caption is "Name", the label becomes "Name*" and the mandatory message
                        // becomes "Name:".
                        callaza_loc_sTempItemName = CALLAZA_p_Items[callaza_loc_sItemName.Replace("CALLAZA_E", "CALLAZA_L")].CALLAZA_p_SboStaticText.Caption;
                        CALLAZA_p_Items[callaza_loc_sItemName].CALLAZA_p_Mandatory = callaza_loc_bPovinne;
                        CALLAZA_p_Items[callaza_loc_sItemName].CALLAZA_p_MandatoryErrMsg = callaza_loc_sTempItemName + ":";
                        CALLAZA_p_Items[callaza_loc_sItemName.Replace("CALLAZA_E", "CALLAZA_L")].CALLAZA_p_SboStaticText.Caption = callaza_loc_sTempItemName + "*";
                    }
                }

                // The branch fields are set after the mandatory list, so when branches are off,
                // the hidden combo is made optional again even if the list marked it mandatory.
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;

                    CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false);
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;

                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_MandatoryErrMsg = "";
                }

                // Color.Red has R 255, G 0 and B 0, so the OR gives 255, and that integer is what
                // the SAP item receives as its colour.
                CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.ForeColor = Color.Red.R | Color.Red.G | Color.Red.B;
                CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");

                // The form ends its setup in OK mode, so loading values does not leave it in
                // update mode.
                CALLAZA_m_ModeOk();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns "" when the procedure reports an error or returns no rows, after showing the
        /// procedure's error text. The callers then put that empty string into CALLAZA_EIC.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sKM_Flag)
        {
            string callaza_loc_sInventoryNo = "";
            try
            {
                ArrayList callaza_loc_alParameters = new ArrayList();
                callaza_loc_alParameters.Add(callaza_a_sKM_Flag);
                // The procedure name is "sp_" followed by the add-on prefix, the add-on code and
                // "_GetINVCislo", and its only parameter is the record flag.
                CALLAZA_ResultSP callaza_loc_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_loc_alParameters);
                if (!callaza_loc_clsResultSP.CALLAZA_p_IsError && !callaza_loc_clsResultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    // The number is read from the third column of the first row.
                    callaza_loc_sInventoryNo = callaza_loc_clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return callaza_loc_sInventoryNo;
        }

        /// <summary>
        /// The save step for add mode. Before CALLAZA_m_RecordUpdate runs, checks run in this
        /// order: account resolution, mandatory items, CALLAZA_EOCM not negative and CALLAZA_EMNOZ
        /// above zero. The first check that fails shows its message and ends the save with
        /// callaza_i_bUpdateOK still false.
        /// </summary>
        private void CALLAZA_m_PridajKartuMajetku()
        {
            this.callaza_i_bUpdateOK = false;
            string callaza_loc_sErrorDescription = "";

            // The account combo is treated as mandatory only when it has a value.
            // CALLAZA_m_NastavenieUctov resolves an account only for mandatory source fields.
            CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_Mandatory = (CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_ValueConverted != "");

            if (this.CALLAZA_m_NastavenieUctov(out callaza_loc_sErrorDescription))
            {
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_loc_sErrorDescription))
                {
                    // Zero passes this check, and only a negative value is refused.
                    if (this.CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted) >= 0)
                    {
                        // The quantity must be at least 1, so both 0 and negative values stop the
                        // save.
                        if (this.CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EMNOZ"].CALLAZA_p_ValueConverted) > 0)
                        {
                            // STAT "1" replaces the "0" written when the record was established,
                            // and marks the record as saved.
                            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", this.callaza_i_sUserTableName, "U_CALLAZA_STAT", "1");
                            // This is an update rather than an insert, because the row already
                            // exists with the key from CALLAZA_m_RecordEstablish. Only the changed
                            // items and the additive values are written.
                            CALLAZA_RecordResult callaza_loc_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                this.callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                            if (callaza_loc_clsRecordResult.CALLAZA_p_IsError)
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "");
                                return;
                            }
                            this.callaza_i_bUpdateOK = true;
                            CALLAZA_p_AdditiveValues.Clear();
                            CALLAZA_m_ModeOk();
                            CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                            // After the save the data supply is reloaded and the form moves to its
                            // last row.
                            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                            CALLAZA_p_SboForm.Freeze(true);
                            CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                            CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");
                            CALLAZA_p_SboForm.Freeze(false);
                            CALLAZA_p_SboForm.Update();
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PridajKartuMajetku_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                        }
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PridajKartuMajetku_02");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorDescription, 1, "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorDescription, 1, "", "");
            }
        }

        /// <summary>
        /// Does nothing on a form without a key. Otherwise it reloads CALLAZA_MDOK for the current
        /// record inside a freeze.
        /// </summary>
        private void CALLAZA_m_HandleDoklady()
        {
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                clsMatrix.CALLAZA_m_Clear();
                CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(clsMatrix);
                this.CALLAZA_p_SboForm.Freeze(true);
                // Single quotes in the key are doubled before it is placed into the SQL text, so a
                // quote ends up as a literal character rather than closing the string.
                string callaza_loc_sSelectMatrix = this.callaza_i_sKM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value.Replace("'", "''"));
                clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_sSelectMatrix);
                clsMatrix.CALLAZA_m_SelectionModeAuto();
                clsMatrix.CALLAZA_m_Update();
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        private void CALLAZA_m_HandleAktivnyMajetok()
        {
            // The three list handlers share one pattern: clear the matrix, set its enable state,
            // fill it from a fixed statement, switch on automatic selection and update it, all
            // inside a freeze.
            CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MPMA"];
            clsMatrix.CALLAZA_m_Clear();
            CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(clsMatrix);
            this.CALLAZA_p_SboForm.Freeze(true);
            clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(this.callaza_i_sKM_SelectAktivny);
            clsMatrix.CALLAZA_m_SelectionModeAuto();
            clsMatrix.CALLAZA_m_Update();
            this.CALLAZA_p_SboForm.Freeze(false);
        }

        private void CALLAZA_m_HandleVyradenyMajetok()
        {
            CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MPMV"];
            clsMatrix.CALLAZA_m_Clear();
            CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(clsMatrix);
            this.CALLAZA_p_SboForm.Freeze(true);
            clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(this.callaza_i_sKM_SelectVyradeny);
            clsMatrix.CALLAZA_m_SelectionModeAuto();
            clsMatrix.CALLAZA_m_Update();
            this.CALLAZA_p_SboForm.Freeze(false);
        }

        private void CALLAZA_m_HandleVsetokMajetok()
        {
            CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MPMX"];
            clsMatrix.CALLAZA_m_Clear();
            CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(clsMatrix);
            this.CALLAZA_p_SboForm.Freeze(true);
            clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(this.callaza_i_sKM_SelectVsetok);
            clsMatrix.CALLAZA_m_SelectionModeAuto();
            clsMatrix.CALLAZA_m_Update();
            this.CALLAZA_p_SboForm.Freeze(false);
        }

        /// <summary>
        /// Stores the value of the field the link button points to. The opened form reads it
        /// through CALLAZA_p_ValueOfLinkedTo.
        /// </summary>
        private void CALLAZA_m_HandleLinkedButtons(string callaza_a_sItemUID)
        {
            // The link button's LinkTo property names the field it belongs to, and that field's
            // value is stored for the form opened next.
            string callaza_loc_sLinkedItemUID = CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;
            this.callaza_i_sValueOfLinkedTo = CALLAZA_p_Items[callaza_loc_sLinkedItemUID].CALLAZA_p_Value;

            if (callaza_a_sItemUID == "CALLAZA_NKUM")
            {
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
            }
            else if (callaza_a_sItemUID == "CALLAZA_NKOZ")
            {
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
            }
        }

        /// <summary>
        /// Update path. Changes to location (CALLAZA_EKUM) or responsible person (CALLAZA_EKOZ) are
        /// archived in a company transaction before the record update, when change logging is
        /// switched on.
        /// </summary>
        private void CALLAZA_m_AktualizujKartuMajetku()
        {
            try
            {
                this.callaza_i_bUpdateOK = false;
                string callaza_loc_sErrorDescription = "";

                CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_Mandatory = (CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_ValueConverted != "");

                if (this.CALLAZA_m_NastavenieUctov(out callaza_loc_sErrorDescription))
                {
                    if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_loc_sErrorDescription))
                    {
                        if (this.CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted) >= 0)
                        {
                            if (this.CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_EMNOZ"].CALLAZA_p_ValueConverted) > 0)
                            {

                                // Set when archiving or the record update fails. It blocks the
                                // update after a failed archive, blocks the commit, and leaves the
                                // open transaction to the rollback in the finally block.
                                bool callaza_loc_bRollBackTrans = false;

                                if (CALLAZA_p_AddOn.CALLAZA_p_ZaznamenavatZmeny)
                                {
                                    string callaza_loc_sFlag_IAKC = "";
                                    ArrayList callaza_loc_alParameters = new ArrayList();

                                    // The change code records which tracked fields changed: 3 for
                                    // both CALLAZA_EKUM and CALLAZA_EKOZ, 2 for CALLAZA_EKOZ alone
                                    // and 1 for CALLAZA_EKUM alone. When neither changed, no
                                    // archive runs and no transaction is started.
                                    if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKUM") && CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKOZ"))
                                    {
                                        callaza_loc_sFlag_IAKC = "3";
                                    }
                                    else if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKOZ"))
                                    {
                                        callaza_loc_sFlag_IAKC = "2";
                                    }
                                    else if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKUM"))
                                    {
                                        callaza_loc_sFlag_IAKC = "1";
                                    }

                                    if (callaza_loc_sFlag_IAKC != "")
                                    {
                                        // The archive parameters are the key as an integer, "1",
                                        // an empty string, and the user signature followed by
                                        // ",U_CALLAZA_POH,U_CALLAZA_PPRIZN" in one comma-separated
                                        // text.
                                        callaza_loc_alParameters.Add(this.CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                                        callaza_loc_alParameters.Add("1");
                                        callaza_loc_alParameters.Add("");
                                        callaza_loc_alParameters.Add(CALLAZA_p_SboCompany.UserSignature + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");

                                        // The additive values are cleared first, so the following
                                        // update writes only the change code U_CALLAZA_IAKC beside
                                        // the changed items.
                                        CALLAZA_p_AdditiveValues.Clear();
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC", this.callaza_i_sUserTableName, "U_CALLAZA_IAKC", callaza_loc_sFlag_IAKC);

                                        // The transaction opens before the archive procedure, so
                                        // the archive and the record update are committed together
                                        // or rolled back together.
                                        CALLAZA_p_SboCompany.StartTransaction();

                                        CALLAZA_ResultSP callaza_loc_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                                        "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", callaza_loc_alParameters);

                                        if (callaza_loc_clsResultSP.CALLAZA_p_IsError)
                                        {
                                            callaza_loc_bRollBackTrans = true;
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "");
                                        }
                                    }
                                }
                                // When logging is off or no tracked field changed, the update runs
                                // without a transaction.
                                if (!callaza_loc_bRollBackTrans)
                                {
                                    CALLAZA_RecordResult callaza_loc_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName,
                                                                                                                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                                                                                        CALLAZA_p_Items.CALLAZA_p_ItemsChanged,
                                                                                                                        CALLAZA_p_AdditiveValues);
                                    if (callaza_loc_clsRecordResult.CALLAZA_p_IsError)
                                    {
                                        callaza_loc_bRollBackTrans = true;
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "");
                                    }
                                    else
                                    {
                                        this.callaza_i_bUpdateOK = true;
                                    }
                                }

                                // A commit happens only when a transaction is open and nothing
                                // failed. Without archiving there is no transaction and nothing to
                                // commit.
                                if (CALLAZA_p_SboCompany.InTransaction && !callaza_loc_bRollBackTrans)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                }

                                if (!callaza_loc_bRollBackTrans)
                                {
                                    // The current record is reread after the save, so computed
                                    // columns and the CALLAZA_LVK visibility reflect the stored
                                    // row.
                                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                                    CALLAZA_p_SboForm.Freeze(true);
                                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
                                    CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");
                                    CALLAZA_p_SboForm.Freeze(false);
                                    CALLAZA_p_SboForm.Update();
                                    CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                                }
                            }
                            else
                            {
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujKartuMajetku_01");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujKartuMajetku_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorDescription, 1, "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorDescription, 1, "", "");
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(string.Concat(CALLAZA_p_FormName, ".CALLAZA_m_AktualizujKartuMajetku():: ", ex.Message), 1);
            }
            finally
            {
                // Any transaction still open at this point is rolled back. This covers a failed
                // archive, a failed update and an exception.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
        }

        private void CALLAZA_m_HandleUmiestnenie()
        {
            // The form is opened with this form as parent, which gives it access to the public
            // properties set here.
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }

        private void CALLAZA_m_HandleZodpovednaOsoba()
        {
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }

        private void CALLAZA_m_HandlePridajDoklad()
        {
            // The key and inventory number are stored, and the flag is set, before CALLAZA_FDPKMD
            // is created, so that form finds them when it opens.
            this.callaza_i_sIDMajetok = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
            this.callaza_i_sInventarneCislo = CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
            this.CALLAZA_p_PressedPridajDoklad = true;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPKMD", this);
        }

        private void CALLAZA_m_HandleMatrixSelection(ItemEvent pVal)
        {
            // Takes the first entry of the selected rows and reads the key from column Col6. At
            // least one row must be selected.
            int callaza_loc_iSelectedRow = (int)CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(CALLAZA_p_SboForm, pVal.ItemUID)[0];
            this.callaza_i_sIDMajetok = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(CALLAZA_p_SboForm, pVal.ItemUID, "Col6", callaza_loc_iSelectedRow);

            foreach (CALLAZA_Row callaza_loc_Row in CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
            {
                // Searches the loaded data supply for the row with that key and shows it. If no
                // row matches, the form keeps its current record.
                if (callaza_loc_Row.CALLAZA_p_Columns[CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == this.callaza_i_sIDMajetok)
                {
                    this.CALLAZA_p_SboForm.Freeze(true);
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(callaza_loc_Row.CALLAZA_p_Index);
                    this.CALLAZA_p_SboForm.Freeze(false);
                    this.CALLAZA_p_SboForm.Update();
                    break;
                }
            }
        }

        /// <summary>
        /// Clears the three option items but only the CALLAZA_MPMA matrix. The other list matrices
        /// are cleared by their own handlers each time their option is pressed.
        /// </summary>
        public void CALLAZA_m_ResetMatrixes()
        {
            CALLAZA_p_Items["CALLAZA_OPMA"].CALLAZA_p_Value = "";
            CALLAZA_p_Items["CALLAZA_OPMV"].CALLAZA_p_Value = "";
            CALLAZA_p_Items["CALLAZA_OPMX"].CALLAZA_p_Value = "";
            CALLAZA_p_Matrixes["CALLAZA_MPMA"].CALLAZA_m_Clear();
            CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable("CALLAZA_MPMA");
        }

        private void CALLAZA_m_AktivaciaImportMajetku(string callaza_a_sMajetokID)
        {
            try
            {
                // Asks for confirmation in the same way as the CALLAZA_BKK case: the text is split
                // on "%" into prompt, cancel caption and OK caption, and a return of 1 means the
                // first button was pressed.
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_01");
                string callaza_loc_sOk = this.callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                string callaza_loc_sCancel = this.callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, callaza_loc_sCancel, callaza_loc_sOk) == 1)
                {
                    ArrayList callaza_loc_alParameters = new ArrayList();
                    callaza_loc_alParameters.Add(callaza_a_sMajetokID);
                    callaza_loc_alParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                    // The procedure receives the record key and the add-on code.
                    CALLAZA_ResultSP callaza_loc_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_AktivaciaImportMajetku", callaza_loc_alParameters);
                    if (callaza_loc_clsResultSP.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "");
                    }
                    else
                    {
                        // On success the form is reloaded before the success message, so the
                        // message appears over the updated values.
                        CALLAZA_m_RefreshForm();
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_02");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reloads the data supply and refreshes the item values of the current record without
        /// moving to another row. CALLAZA_EKST is then joined from its parts again.
        /// </summary>
        private void CALLAZA_m_RefreshForm()
        {
            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
            CALLAZA_m_ResetMatrixes();
            CALLAZA_p_SboForm.Freeze(true);
            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
            this.CALLAZA_m_HandleStrediska(false);
            CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");
            CALLAZA_p_SboForm.Freeze(false);
            CALLAZA_p_SboForm.Update();
        }

        private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
        {
            try
            {
                // CALLAZA_EKST is enabled in every case. Only the chooser condition depends on the
                // flag.
                CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);
                if (callaza_a_bActive)
                {
                    // With true the chooser lists only codes whose Active column is "Y". With
                    // false its condition OcrCode not equal to "" keeps every row that has a code.
                    CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode",
                                        BoConditionOperation.co_EQUAL, "Active",
                                        "Y");
                }
                else
                {
                    CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode",
                                        BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + ex.Message);
            }
        }

        /// <summary>
        /// true splits CALLAZA_EKST on ";" into CALLAZA_EKST1, CALLAZA_EKST2, and so on, for as
        /// long as such items exist. false joins them back. Example: "A;B" with three fields gives
        /// "A", "B" and "". Joining "A", "B", "" gives "A;B;;", and TrimEnd leaves "A;B".
        /// </summary>
        public void CALLAZA_m_HandleStrediska(bool callaza_a_sRozdelenie)
        {
            try
            {
                string callaza_loc_sDims = "";
                sbyte callaza_loc_iItem = 1;
                if (callaza_a_sRozdelenie)
                {
                    callaza_loc_sDims = CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value;
                    // The loop runs while an item CALLAZA_EKST plus the counter exists, so the
                    // number of parts follows the form layout and not the number of values.
                    for (callaza_loc_iItem = 1; CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + callaza_loc_iItem.ToString()); callaza_loc_iItem++)
                    {
                        int callaza_loc_iIndex = callaza_loc_sDims.IndexOf(";");
                        // When no ";" is left, the whole remainder is taken. Example: with "A;B",
                        // the first pass takes "A" and leaves ";B", and the second pass finds no
                        // ";" and takes "B".
                        callaza_loc_iIndex = (callaza_loc_iIndex < 0) ? (callaza_loc_sDims.Length) : (callaza_loc_iIndex);
                        CALLAZA_p_Items["CALLAZA_EKST" + callaza_loc_iItem.ToString()].CALLAZA_p_Value = callaza_loc_sDims.Substring(0, callaza_loc_iIndex);
                        callaza_loc_sDims = callaza_loc_sDims.Remove(0, callaza_loc_iIndex);
                        if (callaza_loc_sDims != "")
                        {
                            // Drops the ";" that followed the part just taken, but only if text
                            // remains. Once the text is empty, later fields receive "".
                            callaza_loc_sDims = callaza_loc_sDims.Remove(0, 1);
                        }
                    }
                }
                else
                {
                    // Every existing part is joined with ";". Empty parts in the middle keep their
                    // separators, so "A", "", "C" gives "A;;C".
                    for (callaza_loc_iItem = 1; CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + callaza_loc_iItem.ToString()); callaza_loc_iItem++)
                    {
                        callaza_loc_sDims = callaza_loc_sDims + CALLAZA_p_Items["CALLAZA_EKST" + callaza_loc_iItem.ToString()].CALLAZA_p_Value + ";";
                    }
                    CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = callaza_loc_sDims.TrimEnd(new char[] { ';' });
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PridajKodMenyItems:: " + ex.Message);
            }
        }

        /// <summary>
        /// Procedura je zodpovedna za spravny vyber uctu pre uzivatela (pre k.u. a segmentovane)
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns></returns>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            // Returns false and fills the error text when an account cannot be resolved. Pairs
            // whose source is not mandatory are skipped, and with no such pairs the method returns
            // true and only clears the target.
            bool callaza_loc_bOk = false;
            callaza_a_sErrorMessage = "";
            // nastavenei dat do query
            string[,] callaza_loc_items_CTU_CUCT = {
                                                { "CALLAZA_ETU1",   "CALLAZA_CTU" } 
                                               };
            // Holds only the source fields that are mandatory. Their count is the number of
            // account rows the lookup must return.
            Hashtable callaza_loc_ht_CTU_CUCT = new Hashtable();
            try
            {
                //vyprazdnenie cieľových polí
                for (int i = 0; i < callaza_loc_items_CTU_CUCT.Length / 2; i++)
                {
                    // The array is 1 by 2, so Length / 2 is 1 and the loop handles the single pair
                    // CALLAZA_ETU1 and CALLAZA_CTU. The target is cleared before any lookup.
                    CALLAZA_p_Items[callaza_loc_items_CTU_CUCT[i, 0]].CALLAZA_p_Value = "";
                    // pridanie zdrojových polí 
                    if (CALLAZA_p_Items[callaza_loc_items_CTU_CUCT[i, 1]].CALLAZA_p_Mandatory)
                    {
                        callaza_loc_ht_CTU_CUCT.Add(callaza_loc_items_CTU_CUCT[i, 1], "");
                    }
                }

                // Because the save methods set CALLAZA_CTU mandatory only when it holds a value,
                // an empty combo gives a count of 0, and the method returns true without any
                // lookup.
                if (callaza_loc_ht_CTU_CUCT.Count > 0)
                { //ak sa nasli povinne polia v itemoch
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        callaza_i_sSelectAcctCodePreSegmentovane = callaza_i_sSelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);

                        string callaza_loc_sSelect = "";
                        string callaza_loc_sItem = "";
                        string callaza_loc_sUnionAll = "";
                        for (int i = 0; i < callaza_loc_items_CTU_CUCT.Length / 2; i++)  // dlžka poľa / 2
                        {
                            if (callaza_loc_ht_CTU_CUCT.ContainsKey(callaza_loc_items_CTU_CUCT[i, 1]))
                            {
                                // For each mandatory source, the statement is copied with its
                                // value (single quotes doubled) and the target UID inserted.
                                // Copies after the first are prefixed with " UNION ".
                                callaza_loc_sItem = callaza_loc_sUnionAll + callaza_i_sSelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", CALLAZA_p_Items[callaza_loc_items_CTU_CUCT[i, 1]].CALLAZA_p_Value.Replace("'", "''"));
                                callaza_loc_sItem = callaza_loc_sItem.Replace("callaza_ItemUIDOut", callaza_loc_items_CTU_CUCT[i, 0]);
                                callaza_loc_sSelect = callaza_loc_sSelect + callaza_loc_sItem;
                                callaza_loc_sUnionAll = " UNION ";
                            }
                        }

                        // A null table, or a row count that differs from the number of mandatory
                        // sources, gives the same error text.
                        System.Data.DataTable callaza_loc_dtAcctCode = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_loc_sSelect);
                        if (callaza_loc_dtAcctCode != null)
                        {
                            if (callaza_loc_dtAcctCode.Rows.Count == callaza_loc_ht_CTU_CUCT.Count)
                            {
                                for (int i = 0; i < callaza_loc_items_CTU_CUCT.Length / 2; i++)  // dlžka poľa / 2  
                                {
                                    if (callaza_loc_ht_CTU_CUCT.ContainsKey(callaza_loc_items_CTU_CUCT[i, 1]))
                                    {
                                        // The account is taken from the AcctCode of the first
                                        // result row whose ItemUID column equals the target UID.
                                        CALLAZA_p_Items[callaza_loc_items_CTU_CUCT[i, 0]].CALLAZA_p_Value = callaza_loc_dtAcctCode.Select("ItemUID='" + callaza_loc_items_CTU_CUCT[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }
                                callaza_loc_bOk = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                                    CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                            }
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                                            CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
                    else
                    {// ak je nastavenie kont in item - bez segmentacie
                        for (int i = 0; i < callaza_loc_items_CTU_CUCT.Length / 2; i++)  // dlžka poľa / 2  
                        {
                            // Without segmentation, each source value is copied to its target as
                            // it stands, for every pair.
                            CALLAZA_p_Items[callaza_loc_items_CTU_CUCT[i, 0]].CALLAZA_p_Value = CALLAZA_p_Items[callaza_loc_items_CTU_CUCT[i, 1]].CALLAZA_p_Value;
                        }
                        callaza_loc_bOk = true;
                    }
                }
                else //ak sa nenašli povinne polia v itemoch
                {
                    // No mandatory source means nothing to resolve, so the result is true.
                    callaza_loc_bOk = true;
                }
            }
            catch (Exception ex)
            {
                // An exception does not leave the method. It becomes the error text, and the
                // result stays false.
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov: " + ex.Message;
            }
            return callaza_loc_bOk;
        }

        private void CALLAZA_m_HandleDodavatelVyrobca(string callaza_a_sItem)
        {
            try
            {
                // The business partner chooser. Its condition uses the CardType column with the
                // value "S".
                CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, callaza_a_sItem, callaza_a_sItem, "2", "CardCode",
                                   BoConditionOperation.co_NOT_NULL, "CardType", "S");
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleDodavatelVyrobca:: " + ex.Message);
            }
        }

        private void CALLAZA_m_HandlePrilohy()
        {
            // Same pattern as the document list: nothing happens on an empty key, and otherwise
            // CALLAZA_MPR is refilled for the current key with single quotes doubled.
            if (this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_Matrix clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MPR"];
                clsMatrix.CALLAZA_m_Clear();
                CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(clsMatrix);
                this.CALLAZA_p_SboForm.Freeze(true);
                string callaza_loc_sSelectMatrix = this.callaza_i_sSelectPrilohy.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value.Replace("'", "''"));
                clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_sSelectMatrix);
                clsMatrix.CALLAZA_m_SelectionModeAuto();
                clsMatrix.CALLAZA_m_Update();
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        private void CALLAZA_m_PridajPrilohu()
        {
            try
            {
                // The key is stored before CALLAZA_FZPR is created, so the new form can read it
                // through CALLAZA_p_IDMajetok.
                this.callaza_i_sIDMajetok = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPR", this);
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PridajPrilohu :: " + ex.Message);
            }
        }

        private void CALLAZA_m_OtvorPrilohu(int callaza_a_iRow)
        {
            try
            {
                CALLAZA_Matrix callaza_loc_clsPrilohy = CALLAZA_p_Matrixes["CALLAZA_MPR"];
                // PRCol4 holds the file path and PRCol5 its type. The type is upper-cased, so
                // "pdf" and "PDF" match the same case.
                string callaza_loc_sCesta = callaza_loc_clsPrilohy.CALLAZA_m_GetCellValue("PRCol4", callaza_a_iRow);
                switch (callaza_loc_clsPrilohy.CALLAZA_m_GetCellValue("PRCol5", callaza_a_iRow).ToUpper())
                {
                    case "PDF":
                        try
                        {
                            // The path is wrapped in double quotes so that a path with spaces
                            // reaches the program as one argument. For PDF a second program is
                            // tried when the first cannot be started.
                            System.Diagnostics.Process.Start("AcroRd32.exe", "\"" + callaza_loc_sCesta + "\"");
                        }
                        catch
                        {
                            try
                            {
                                System.Diagnostics.Process.Start("Acrobat.exe", "\"" + callaza_loc_sCesta + "\"");
                            }
                            catch
                            {
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_01");
                                CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                            }
                        }
                        break;

                    case "XLS":
                    case "XLSX":
                        try
                        {
                            System.Diagnostics.Process.Start("EXCEL.exe", "\"" + callaza_loc_sCesta + "\"");
                        }
                        catch
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_02");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                        }
                        break;

                    case "TXT":
                        try
                        {
                            System.Diagnostics.Process.Start("notepad.exe", "\"" + callaza_loc_sCesta + "\"");
                        }
                        catch
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_03");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                        }
                        break;

                    case "JPG":
                    case "JPEG":
                    case "GIF":
                    case "BMP":
                    case "PNG":
                    case "TIF":
                        try
                        {
                            System.Diagnostics.Process.Start("mspaint.exe", "\"" + callaza_loc_sCesta + "\"");
                        }
                        catch
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_04");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                        }
                        break;

                    case "DOC":
                    case "DOCX":
                        try
                        {
                            System.Diagnostics.Process.Start("WINWORD.exe", "\"" + callaza_loc_sCesta + "\"");
                        }
                        catch
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_05");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                        }
                        break;

                    // A type not listed here shows a message and starts nothing.
                    default:
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_06");
                        CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "");
                        break;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_OtvorPrilohu:: " + ex.Message);
            }
        }
        #endregion

        #region funckie
        /// <summary>
        /// funkcia kontroluje či existuje kód záznamu, aby nedoslo k vymazaniu prazdneho formu
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns></returns>
        private bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            // Returns true with an empty message when the key has a value, and false with the
            // localized text when it is empty.
            bool callaza_loc_bOK = false;
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                        CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistPrimaryKey_01");
            }
            else
            {
                callaza_loc_bOK = true;
                callaza_a_sErrorMessage = "";
            }
            return callaza_loc_bOK;
        }

        /// <summary>
        /// Funkcia vyvola sp pre vymazanie záznamu
        /// </summary>
        /// <param name="callaza_a_sMajetokID"></param>
        /// <param name="callaza_a_sLevel"></param>
        /// <param name="callaza_loc_sFK"></param>
        /// <returns></returns>
        private string CALLAZA_m_VymazKartuMajetku(int callaza_a_sMajetokID, string callaza_a_sLevel, int callaza_loc_sFK)
        {
            string callaza_loc_sErrorMessage = "";
            try
            {
                ArrayList callaza_loc_alParameters = new ArrayList();
                // The procedure receives the key as an integer, a level, a foreign key and an
                // empty string, in this order.
                callaza_loc_alParameters.Add(callaza_a_sMajetokID);
                callaza_loc_alParameters.Add(callaza_a_sLevel);
                callaza_loc_alParameters.Add(callaza_loc_sFK);
                callaza_loc_alParameters.Add("");
                CALLAZA_ResultSP callaza_loc_RecordResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", callaza_loc_alParameters);
                // Either outcome returns text: the localized success message, or the error from
                // the procedure. The caller shows it in both cases.
                if (!callaza_loc_RecordResult.CALLAZA_p_IsError)
                {
                    callaza_loc_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazKartuMajetku_01");
                }
                else
                {
                    callaza_loc_sErrorMessage = callaza_loc_RecordResult.CALLAZA_p_ErrorDescription;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return callaza_loc_sErrorMessage;
        }
        #endregion

        #region CALLAZA_m_VymazanieKartyMajetku
        private void CALLAZA_m_VymazanieKartyMajetku()
        {
            string callaza_loc_sErrorDescription = "";
            if (this.CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorDescription))
            {
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazanieKartyMajetku_01");
                string callaza_loc_sOk = this.callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                string callaza_loc_sCancel = this.callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                // The confirmation works as in the CALLAZA_BKK case, and the delete runs only when
                // the first button returns 1.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, callaza_loc_sCancel, callaza_loc_sOk) == 1)
                {
                    // Deletes with level "1" and foreign key 0.
                    string callaza_loc_sResult = CALLAZA_m_VymazKartuMajetku(this.CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), "1", 0);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sResult, 1, "", "");
                    // After a delete the data supply is reloaded and the form moves to the
                    // previous row, then gets the same setup as after navigation.
                    CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    CALLAZA_m_ResetMatrixes();
                    CALLAZA_p_SboForm.Freeze(true);
                    CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                    CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                    this.CALLAZA_m_HandleStrediska(false);
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_SboForm.Update();
                    CALLAZA_m_SwitchItemEnable("5", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                    CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");
                    CALLAZA_p_SboForm.Freeze(false);
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorDescription, 1, "", "");
            }
        }
        #endregion





        private void CALLAZA_m_TlacZmenovyProtokol()
        {
            try
            {
                callaza_i_sNameRpt = "InventuraZmenovyProtokol";
                callaza_i_sLocation = "InventuraZmenovyProtokol";
                // A new table replaces the previous parameters, so the running report receives
                // only @EM, the current key, and @Jazyk, the message language.
                callaza_i_htParams = new Hashtable();

                callaza_i_htParams.Add("@EM", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_i_htParams.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);
                // The report runs on its own thread set to single-threaded apartment, as COM and
                // Windows Forms components require, so the form's event handler returns at once.
                Thread callaza_loc_otTlac = new Thread(new ThreadStart(CALLAZA_m_ThreadTlac));
                callaza_loc_otTlac.SetApartmentState(ApartmentState.STA);
                callaza_loc_otTlac.Start();
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_TlacZmenovyProtokol: " + ex.Message, 1, "", "");
            }
        }

        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                // Runs on the report thread and reads the fields set by
                // CALLAZA_m_TlacZmenovyProtokol. Errors are shown as a message from this thread.
                CALLAZA_ReportView callaza_loc_frmReportView = new CALLAZA_ReportView(CALLAZA_p_AddOn);
                callaza_loc_frmReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt,
                                                callaza_i_sLocation,
                                                callaza_i_htParams);
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message, 1, "", "");
            }
        }

        private void CALLAZA_m_TlacKartaKM()
        {
            try
            {
                // A short warning shows on the status bar while the print runs, and the finally
                // block clears it whether or not the print succeeds.
                this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacKartaKM_01"), BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Warning);
                CALLAZA_TlacKartaKM callaza_loc_TlacKartaKM = new CALLAZA_TlacKartaKM(this.CALLAZA_p_Bussiness);
                callaza_loc_TlacKartaKM.CALLAZA_m_TlacKartuKM(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.CALLAZA_p_SboApplication.StatusBar.SetText("");
            }
        }

        /// <summary>
        /// Funkcia vyvola sp pre kopiu záznamu
        /// </summary>
        /// <returns></returns>
        private bool CALLAZA_m_DuplikaciaKopia()
        {
            // Returns false only when the demo check fails. When the check passes it returns true,
            // even if establishing the copy failed and only a message was shown.
            bool callaza_loc_bPokracovat = false;
            string callaza_loc_sErrorDescription = "";

            try
            {
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out callaza_loc_sErrorDescription))
                {
                    CALLAZA_p_SboForm.Freeze(true);
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    CALLAZA_m_SwitchItemEnable("5", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", false);
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);

                    // The source key is saved before the items are blanked, because the key item
                    // is cleared with them.
                    String callaza_loc_sPrimaryKey = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                    foreach (CALLAZA_Item callaza_loc_Item in CALLAZA_p_Items)
                    {
                        callaza_loc_Item.CALLAZA_p_Value = "";
                    }
                    CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
                    CALLAZA_p_Items["CALLAZA_EMNOZ"].CALLAZA_p_ValueConverted = "1";
                    CALLAZA_m_ResetMatrixes();

                    string callaza_loc_sInventoryNo = CALLAZA_m_GetInventarneCislo(this.callaza_i_sMajetok_Flag);
                    CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = callaza_loc_sInventoryNo;

                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", this.callaza_i_sUserTableName, "U_CALLAZA_PEM", this.callaza_i_sMajetok_Flag);
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", this.callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");

                    string callaza_loc_sCode = "";
                    //proces kopirovania - v procese sa vytvára novy záznam v tabulke
                    CALLAZA_RecordResult callaza_loc_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out callaza_loc_sCode, this.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                    if (!callaza_loc_clsRecordResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_loc_sCode;
                        CALLAZA_p_AdditiveValues.Clear();
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        //nastavenie parametrov pre nacitanie dat povodneho zaznamu z db
                        string callaza_loc_sSelect = callaza_i_sKM_SelectKartaMajetku.Replace("callaza_parameter1", "");
                        callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", callaza_loc_sPrimaryKey.Replace("'", "''"));
                        callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter3", "--");

                        CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_loc_sSelect);
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_loc_sCode; // the select also returns the copied card's key
                        CALLAZA_m_HandleStrediska(false);

                        // Every item mapped to CALLAZA_MEM is marked changed, so the save writes
                        // all copied values. The key CALLAZA_EEM@ and the inventory number
                        // CALLAZA_EIC are left out.
                        foreach (CALLAZA_Item callaza_loc_Item in CALLAZA_p_Items)
                        {
                            if (callaza_loc_Item.CALLAZA_p_Mapping.CALLAZA_m_Contains(this.callaza_i_sUserTableName) &&
                                callaza_loc_Item.CALLAZA_p_ItemUID != "CALLAZA_EEM@" && callaza_loc_Item.CALLAZA_p_ItemUID != "CALLAZA_EIC")
                            {
                                callaza_loc_Item.CALLAZA_p_ValueChanged = true;
                            }
                        }

                        // The form goes into add mode, so pressing "1" runs
                        // CALLAZA_m_PridajKartuMajetku, which stores the copy with STAT "1".
                        CALLAZA_m_ModeAdd();
                        CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "");
                    }

                    CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "");
                    callaza_loc_bPokracovat = true;
                }
                else
                {
                    callaza_loc_bPokracovat = false;
                    CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorDescription, 1, "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DuplikaciaKopia :: " + ex.Message);
            }
            return callaza_loc_bPokracovat;
        }
    }
}
