/*
 * Edits one movement record of an asset in the CALLAZA_MPOH user table, opened as a child of
 * CALLAZA_FDPDM and reading that parent's items throughout. The constructor resolves the parent
 * and loads numbered SQL templates. Their callaza_parameter placeholders are later filled by
 * string replacement. The load either establishes a new record or fills the items from an existing
 * one. Button presses route to save, delete, posting, reversal and document add or remove, each
 * guarded by date and status checks. Several methods share the company's single open transaction:
 * one may start it while another commits or rolls it back, so their call order matters.
 */
using System;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Detail form for one value increase or decrease on an asset, stored in the CALLAZA_MPOH user
    /// table. It can be opened only from CALLAZA_FDPDM. With any other parent, the selects stay
    /// empty and the load does almost nothing.
    /// </summary>
    public class CALLAZA_FDPDMD : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region COMPONENT_MEMBERS

        /// <summary>
        /// Name of the user table used for every record establish, update and delete in this form,
        /// and for the additive values written on save and posting.
        /// </summary>
        string callaza_i_sUserTableName;
        /// <summary>
        /// Shared scratch text for messages. VymazPohyb, StornoPohybu, PridajDoklad,
        /// HandleUctovnictvo, PrepocetCasovehoPlanu, Oznam, SpracujZauctovanie and
        /// RefreshSumaPohybu overwrite it before showing it, so it holds no lasting state between
        /// calls.
        /// </summary>
        string callaza_i_sErrMsg;

        /// <summary>
        /// Memo text read from the language resources in the constructor. ZauctujJournalEntries
        /// puts it into the header memo and both line memos, after any reversal prefix and before
        /// the CALLAZA_EIC value.
        /// </summary>
        string callaza_i_sMemoJE;
        /// <summary>
        /// Flag handed to the _GetINVCislo procedure whenever a posting asks for an internal
        /// number. The constructor sets it, and nothing else in this class reassigns it.
        /// </summary>
        string callaza_i_sMajetok_Flag;
        /// <summary>
        /// Internal number for the posting in progress. ZauctujJournalEntries fetches it and writes
        /// it into the entry references. NastavPriznakZauctovania or UpdatePriznakZauctovania then
        /// stores it on the record and resets it to an empty string.
        /// </summary>
        string callaza_i_sInternyDoklad;

        /// <summary>
        /// Set to true by PridajDoklad just before CALLAZA_FZDOK is opened; nothing in this class
        /// sets it back to false.
        /// </summary>
        bool callaza_i_bPressedPridajDoklad; //pouzivam to vo FDPDM

        /// <summary>
        /// Key of the document row last clicked in CALLAZA_MDOK. VymazDoklad deletes that document
        /// and then clears the key, and the retry loop in RefreshSumaPohybu reuses it to repeat the
        /// delete inside a new transaction.
        /// </summary>
        string callaza_i_sIdentifikatorMDOK;//pouzivam to vo FDPDM
        /// <summary>
        /// Asset key taken from the first foreign key item at load and substituted into the
        /// depreciation check selects and the account select.
        /// </summary>
        string callaza_i_sIDMajetok;
        /// <summary>
        /// Movement key. It is copied from the parent at load, or set to the primary key after a
        /// save or before CALLAZA_FZDOK opens. An empty value means no movement yet: RefreshDoklady
        /// then does nothing, and OverenieDatumovPohybov sends -1 instead.
        /// </summary>
        string callaza_i_sIDPohyb;
        /// <summary>
        /// Document key written only through the CALLAZA_p_IDDokladu setter. RefreshSumaPohybu("P")
        /// reads it to look up the added document's amount and then clears it.
        /// </summary>
        string callaza_i_sIDDokladu;
        /// <summary>
        /// Account codes and their formatted forms from the single row of the ZaradenieUcty select.
        /// They remain empty when that select returns zero or several rows, and HandleComboCPSP
        /// then writes empty values into the account items.
        /// </summary>
        string callaza_i_sZaradenieMD;
        string callaza_i_sZaradenieMDFormat;
        string callaza_i_sZaradenieDAL;
        string callaza_i_sZaradenieDALFormat;

        /// <summary>
        /// Set to true by HandleUctovnictvo for the button pressed, before CALLAZA_FZUO opens; read
        /// through the public properties and not reset in this class.
        /// </summary>
        bool callaza_i_bPressed_ZnizenieCenyUctujMD;
        bool callaza_i_bPressed_ZnizenieCenyUctujDAL;

        /// <summary>
        /// Outcome of the last save in the before-action press handler: true unless AktualizujPohyb
        /// failed. The after-action handler for item "1" reads it to decide whether to stop the
        /// event.
        /// </summary>
        bool callaza_i_bBubbleEvent;

        /// <summary>
        /// Column rows passed by reference to the currency column helpers. Each row names a matrix
        /// UID, two column UIDs, a type letter and a fifth value that starts empty.
        /// </summary>
        string[,] callaza_i_aCols;

        /// <summary>
        /// Amount of the document most recently removed, read by DeleteDoklad from the SumaDokladu
        /// select. RefreshSumaPohybu("V") subtracts it from CALLAZA_ESUMA, and it is set to 0 when
        /// the movement is reported as posted.
        /// </summary>
        decimal callaza_i_dZmenaSumyPohybu;

        #region SQL
        /// <summary>
        /// Query templates filled in by CALLAZA_m_SettingFormSelects; all stay empty strings when
        /// the parent is not CALLAZA_FDPDM. Each one becomes runnable SQL once its
        /// callaza_parameter placeholders are replaced with string Replace, usually on a local
        /// copy.
        /// </summary>
        string callaza_i_sDM_SelectZnizenieCeny;
        string callaza_i_sDM_SelectSatusZnizenieCeny;
        string callaza_i_sDM_SelectDoklady;
        string callaza_i_sDM_SelectPolozky;
        string callaza_i_sDM_SelectSumaDokladu;
        string callaza_i_sDM_SelectOverenieDatumu;
        string callaza_i_sDM_SelectKontrolaZnizenia;
        string callaza_i_sDM_SelectKontrolaZauctovaniaZnizenia;
        string callaza_i_sDM_SelectMaximalnyDatumPohybov;
        string callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom;
        string callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom;
        /// <summary>
        /// Template with the callaza_ActSep, callaza_ItemINValue and callaza_ItemUIDOut
        /// placeholders. NastavenieUctov replaces the separator in this field itself on its first
        /// run with segmentation, and fills the other two per account in a copy.
        /// </summary>
        string callaza_i_sDM_SelectAcctCodePreSegmentovane;
        /// <summary>
        /// Card data select. LoadForm replaces its placeholder with the parent's asset key in this
        /// field, and ZmenaUdajov reruns the substituted text.
        /// </summary>
        string callaza_i_sDM_SelectUdajeKarty;
        /// <summary>
        /// These two templates and the account select get callaza_parameter1 replaced in place by
        /// LoadForm, so KontrolaDatumuOdpisov runs them as stored with no further substitution.
        /// </summary>
        string callaza_i_sSelectKontrolaDanovychOdpisov;
        string callaza_i_sSelectKontrolaUctovnychOdpisov;
        string callaza_i_sSelectZaradenieUcty;
        string callaza_i_sSelectPocetObdobiZostavajucich;
        /// <summary>
        /// Update statement for the posted flag, loaded like the selects and run through
        /// CALLAZA_m_GetDataSupply by UpdatePriznakZauctovania.
        /// </summary>
        string callaza_i_sDM_UpdatePriznakZauctovania;
        #endregion

        /// <summary>
        /// Row count of the card data select at load. ArchivaciaUdajov returns false when it is 0,
        /// which stops every save of the movement.
        /// </summary>
        int callaza_i_iUdajeKartyCount;
        /// <summary>
        /// Posting form created by StornoPohybu; its storno flag is set right after creation.
        /// </summary>
        CALLAZA_FDPUC callaza_i_clsFDPUC;

        int callaza_i_iRateAccuracy;
        /// <summary>
        /// Copied from the add-on in the constructor. The currency flag and the accuracy feed the
        /// currency column helpers, and the accuracy also sets the rounding in VypocitajCenu.
        /// </summary>
        bool callaza_i_bDisplayCurrencyontheRight;
        int callaza_i_iAccuracy;

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Parent form. It is set only when the parent's runtime type name matches CALLAZA_FDPDM
        /// and is null otherwise; LoadForm, RefreshDoklady and VymazDoklad check it before use.
        /// </summary>
        CALLAZA_FDPDM callaza_i_clsFDPDM;
        /// <summary>
        /// Add-on instance from the constructor; the hiding properties CALLAZA_p_AddOn and
        /// CALLAZA_p_Bussiness both read through it.
        /// </summary>
        CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Sets all state before any selects or admin info are read. The steps after the base
        /// constructor run in a fixed order, because later ones read properties backed by fields
        /// set earlier.
        /// </summary>
        public CALLAZA_FDPDMD(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_sUserTableName = "CALLAZA_MPOH";
            this.callaza_i_sErrMsg = string.Empty;

            this.callaza_i_sMajetok_Flag = "I";//je nastaveny ak je vyber majetku zauctovany do INVENTARIZACIE (Dodatok12)
            this.callaza_i_sInternyDoklad = "";

            //Udaje pre formular CALLAZA_FDPDM
            this.callaza_i_sIdentifikatorMDOK = "";//vzdy ked je vyplnene je to zaroven WinID prevzateho dokladu !

            this.callaza_i_sIDMajetok = "";
            this.callaza_i_sIDPohyb = "";
            this.callaza_i_sIDDokladu = "";
            this.callaza_i_sZaradenieMD = "";
            this.callaza_i_sZaradenieMDFormat = "";
            this.callaza_i_sZaradenieDAL = "";
            this.callaza_i_sZaradenieDALFormat = "";

            this.callaza_i_bBubbleEvent = true;

            // Three rows, one per currency column pair: two for the document matrix CALLAZA_MDOK
            // and one for the item matrix CALLAZA_MDOKP.
            this.callaza_i_aCols = new string[,]
            { 
                {"CALLAZA_MDOK", "Col92", "Col93", "S", ""},//Kniha Y/n
                {"CALLAZA_MDOK", "Col102", "Col103", "S", ""},//Kniha za minuly rok
                {"CALLAZA_MDOKP", "Col192", "Col193", "S", ""}//Debet=ucet majetku
            };

            this.callaza_i_sDM_SelectZnizenieCeny = "";
            this.callaza_i_sDM_SelectSatusZnizenieCeny = "";
            this.callaza_i_sDM_SelectDoklady = "";
            this.callaza_i_sDM_SelectPolozky = "";
            this.callaza_i_sDM_SelectSumaDokladu = "";
            this.callaza_i_sDM_SelectOverenieDatumu = "";
            this.callaza_i_sDM_SelectKontrolaZnizenia = "";
            this.callaza_i_sDM_SelectKontrolaZauctovaniaZnizenia = "";
            this.callaza_i_sDM_SelectMaximalnyDatumPohybov = "";
            this.callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = "";
            this.callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = "";
            this.callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
            this.callaza_i_sDM_SelectUdajeKarty = "";
            this.callaza_i_sSelectKontrolaDanovychOdpisov = "";
            this.callaza_i_sSelectKontrolaUctovnychOdpisov = "";
            this.callaza_i_sSelectZaradenieUcty = "";
            this.callaza_i_sSelectPocetObdobiZostavajucich = "";
            this.callaza_i_sDM_UpdatePriznakZauctovania = "";

            // Must be assigned before the memo, the selects and the admin info below.
            // CALLAZA_p_AddOn returns this field, and CALLAZA_p_Bussiness reads it through
            // CALLAZA_p_AddOn, so an earlier call would meet a null add-on.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Loads the memo text stored under key CALLAZA_FDPDMD_01 for this form name.
            this.callaza_i_sMemoJE = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName,
                "CALLAZA_FDPDMD_01");

            // Resolves the typed parent for use after construction. SettingFormSelects does its
            // own type check and does not depend on this call.
            this.CALLAZA_m_SettingParentForms();

            this.CALLAZA_m_SettingFormSelects();

            string l_sRateAccuracy = "";
            this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref l_sRateAccuracy);
            // Int32.Parse throws when the admin value is empty or not a whole number, and that
            // exception leaves the constructor.
            this.callaza_i_iRateAccuracy = Int32.Parse(l_sRateAccuracy);
            this.callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            this.callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        /// <summary>
        /// The type's full name is compared exactly, so only a parent whose runtime type is
        /// CALLAZA.MAJETOK.CALLAZA_FDPDM is kept. A null parent or any other type leaves the field
        /// null.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                string l_sParentFormName = this.CALLAZA_p_ParentObject.GetType().FullName;

                if (l_sParentFormName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
                {
                    this.callaza_i_clsFDPDM = (CALLAZA_FDPDM)this.CALLAZA_p_ParentObject;
                }
            }
        }

        /// <summary>
        /// Reads each template by its index in the form's SQL source file. The index decides which
        /// query a field holds, so renumbering the source means changing these calls. With any
        /// other parent, the fields keep the empty strings set in the constructor.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                string l_sParentFormName = this.CALLAZA_p_ParentObject.GetType().FullName;

                if (l_sParentFormName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
                {
                    this.callaza_i_sDM_SelectZnizenieCeny = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                    this.callaza_i_sDM_SelectSatusZnizenieCeny = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                    this.callaza_i_sDM_SelectDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
                    this.callaza_i_sDM_SelectPolozky = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                    this.callaza_i_sDM_SelectSumaDokladu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
                    this.callaza_i_sDM_SelectOverenieDatumu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
                    this.callaza_i_sDM_SelectKontrolaZnizenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                    this.callaza_i_sDM_SelectKontrolaZauctovaniaZnizenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
                    this.callaza_i_sDM_SelectMaximalnyDatumPohybov = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
                    this.callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
                    this.callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);

                    this.callaza_i_sDM_SelectAcctCodePreSegmentovane = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
                    this.callaza_i_sDM_SelectUdajeKarty = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
                    this.callaza_i_sSelectKontrolaDanovychOdpisov = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 17);
                    this.callaza_i_sSelectKontrolaUctovnychOdpisov = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
                    this.callaza_i_sSelectZaradenieUcty = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);
                    this.callaza_i_sSelectPocetObdobiZostavajucich = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 20);
                    this.callaza_i_sDM_UpdatePriznakZauctovania = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);
                }
            }
        }
        #endregion

        #region COMPONENT_PROPERTIES

        /// <summary>
        /// Hides the base property with new, so this form gets the derived add-on type; it returns
        /// the field set in the constructor.
        /// </summary>
        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Reached through the hiding CALLAZA_p_AddOn property, so it depends on callaza_i_clsAddOn
        /// being set.
        /// </summary>
        public new CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// Typed parent; null unless the form was opened from CALLAZA_FDPDM.
        /// </summary>
        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get
            {
                return this.callaza_i_clsFDPDM;
            }
        }

        public bool CALLAZA_p_PressedPridajDoklad
        {
            //Privatna vlastnost, ale z nejakeho dovodu je nutne ju mat verejnu (ked som ju prepol na privtanu to nefunguje)
            get { return callaza_i_bPressedPridajDoklad; }
            set { callaza_i_bPressedPridajDoklad = value; }
        }

        public string CALLAZA_p_IDMajetok
        {
            get { return this.callaza_i_sIDMajetok; }
            set { this.callaza_i_sIDMajetok = value; }
        }

        /// <summary>
        /// Movement key read by RefreshDoklady, the CALLAZA_MDOK click handler and the guard in
        /// RefreshSumaPohybu.
        /// </summary>
        public string CALLAZA_p_IDPohyb
        {
            get { return this.callaza_i_sIDPohyb; }
            set { this.callaza_i_sIDPohyb = value; }
        }

        /// <summary>
        /// Write-only. The value is read only inside this class, by RefreshSumaPohybu("P"), which
        /// clears it after each call.
        /// </summary>
        public string CALLAZA_p_IDDokladu
        {
            set { this.callaza_i_sIDDokladu = value; }
        }
        #endregion

        #region COMPONENT_BUSSINESS_PROPERTIES

        /// <summary>
        /// These two flags tell which account button opened CALLAZA_FZUO; HandleUctovnictvo sets
        /// the matching one to true.
        /// </summary>
        public bool CALLAZA_p_PressedZnizenieCenyUctujMD
        {
            get
            {
                return this.callaza_i_bPressed_ZnizenieCenyUctujMD;
            }
            set
            {
                this.callaza_i_bPressed_ZnizenieCenyUctujMD = value;
            }
        }

        public bool CALLAZA_p_PressedZnizenieCenyUctujDAL
        {
            get
            {
                return this.callaza_i_bPressed_ZnizenieCenyUctujDAL;
            }
            set
            {
                this.callaza_i_bPressed_ZnizenieCenyUctujDAL = value;
            }
        }

        /// <summary>
        /// Memo text for journal entries, loaded once in the constructor.
        /// </summary>
        public string CALLAZA_p_MemoJE
        {
            get
            {
                return this.callaza_i_sMemoJE;
            }
        }

        /// <summary>
        /// Converted value of CALLAZA_EDPOH; OverenieRozne substitutes it into the remaining
        /// periods select.
        /// </summary>
        public string CALLAZA_p_DatumPohybu
        {
            get
            {
                return this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
            }
        }
        #endregion

        #region COMPONENT_EVENTS

        /// <summary>
        /// Fills the items with LoadForm before the base load handler runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// When CALLAZA_p_RecordOnlyEstablished is true, the record under the primary key is
        /// deleted before the base close handler runs. LoadForm establishes such a record for a new
        /// movement.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName,
                    this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Before-action press handler. callaza_i_bBubbleEvent is reset on every press and set to
        /// false only by a failed save. Any exception from a branch is shown in a message box, and
        /// the base handler runs in finally, so BubbleEvent is always assigned.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            this.callaza_i_bBubbleEvent = true;
            try
            {
                switch (pVal.ItemUID)
                {
                    case "1":
                        // The save chain runs only in update mode; pressing "1" in any other mode
                        // goes straight to the base handler.
                        if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                        {
                            // A failed save is only recorded here; the after-action handler stops
                            // the event later.
                            if (!this.CALLAZA_m_AktualizujPohyb())
                            {
                                this.callaza_i_bBubbleEvent = false;
                            }
                        }

                        break;
                    case "CALLAZA_BVP":
                        this.CALLAZA_m_VymazPohyb();
                        break;
                    case "CALLAZA_BPD"://Pridaj doklad
                        this.CALLAZA_m_PridajDoklad();
                        break;
                    case "CALLAZA_BVD"://Vymaz doklad
                        this.CALLAZA_m_VymazDoklad();
                        break;
                    // Both account buttons open the account form and then switch to update mode,
                    // so a later press of "1" runs AktualizujPohyb.
                    case "CALLAZA_BMD":
                    case "CALLAZA_BDAL":
                        this.CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);

                        this.CALLAZA_m_ModeUpdate();

                        break;
                    // Posting is allowed only in OK mode, that is with no unsaved changes;
                    // otherwise the message under key CALLAZA_m_Oznam_01 is shown.
                    case "CALLAZA_BZP":
                        if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            this.CALLAZA_m_ZauctujPohyb();
                        }
                        else
                        {
                            this.CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        }

                        break;
                    case "CALLAZA_BSP":
                        this.CALLAZA_m_StornoPohybu();

                        break;
                    case "CALLAZA_F1":
                        this.CALLAZA_p_SboForm.PaneLevel = 1;

                        break;
                    case "CALLAZA_F2":
                        this.CALLAZA_p_SboForm.PaneLevel = 2;

                        break;
                    // Updates the detail fields and marks the checkbox as changed, so its value
                    // goes into the next record update.
                    case "CALLAZA_HNND":
                        this.CALLAZA_m_HandleHNND(false);

                        this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

                        break;
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                    ex.Message, 1, "", "", "");
            }
            finally
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// After-action press handler. Its own cases may set BubbleEvent to false, and the base
        /// handler is then skipped.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                // Toggling the checkbox enables or resets CALLAZA_EUPR2 and marks the checkbox
                // changed for the next update.
                case "CALLAZA_HZPO":
                    this.CALLAZA_m_SetItemsEnablePocetObdobi();
                    this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                    break;
                case "1":
                    // If the before-action save failed but the event reports OK mode, the event is
                    // stopped and the form is set back to update mode, so the edits can be
                    // corrected and saved again.
                    if (!this.callaza_i_bBubbleEvent && pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        BubbleEvent = false;
                        this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
                    }
                    break;
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MDOK":
                    // Row 0 is skipped; only a data row loads its items into CALLAZA_MDOKP.
                    if (pVal.Row > 0)
                    {
                        CALLAZA.Base.Form.CALLAZA_Matrix l_clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                        l_clsMatrix.CALLAZA_m_Clear();
                        this.CALLAZA_p_SboForm.Freeze(true);

                        // The clicked document id is kept for CALLAZA_m_VymazDoklad, which deletes
                        // this document.
                        this.callaza_i_sIdentifikatorMDOK = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetCellValue("Col3",
                            pVal.Row);

                        // callaza_parameter1 takes the clicked document key and callaza_parameter2
                        // the movement key.
                        string l_sSelect = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", this.callaza_i_sIdentifikatorMDOK);
                        l_sSelect = l_sSelect.Replace("callaza_parameter2", this.CALLAZA_p_IDPohyb);
                        l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(l_sSelect);

                        // Adds the currency code columns for the item matrix, with the same
                        // accuracy and currency side as the document matrix.
                        this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", this.CALLAZA_p_Matrixes,
                            ref this.callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);

                        l_clsMatrix.CALLAZA_m_SelectionModeAuto();

                        l_clsMatrix.CALLAZA_m_Update();
                        this.CALLAZA_p_SboForm.Freeze(false);
                    }
                    break;
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Working values for the difference fields; each branch reads them fresh from the
            // items.
            decimal l_dSumaPohybu = 0;
            decimal l_dOpravnyUcet = 0;

            switch (pVal.ItemUID)
            {
                // Editing either amount recalculates the other through CALLAZA_EKURZ:
                // CALLAZA_ESUMA is converted with "FM" into CALLAZA_ESUMSM, and CALLAZA_ESUMSM
                // with "SM" into CALLAZA_ESUMA.
                case "CALLAZA_ESUMA":
                    if (pVal.ItemChanged)
                    {
                        this.CALLAZA_m_VypocitajCenu("FM", pVal.ItemUID, "CALLAZA_ESUMSM");
                    }

                    break;
                case "CALLAZA_ESUMSM":
                    if (pVal.ItemChanged)
                    {
                        this.CALLAZA_m_VypocitajCenu("SM", pVal.ItemUID, "CALLAZA_ESUMA");
                    }

                    break;
                // A changed movement date is copied into CALLAZA_EUPOD. When CALLAZA_CUP is "3",
                // the period dates are also recalculated.
                case "CALLAZA_EDPOH":
                    if (pVal.ItemChanged)
                    {
                        this.CALLAZA_m_NastavDatumUplatnenia(pVal.ItemUID, false);

                        if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
                        {
                            this.CALLAZA_m_PrepocetCasovehoPlanu("U", true);
                        }
                    }
                    break;
                case "CALLAZA_EUPR2":
                    if (pVal.ItemChanged)
                    {
                        this.CALLAZA_m_PrepocetCasovehoPlanu("U", false);
                    }

                    break;
                // CALLAZA_ECV is set to ERUO minus EDD, then the field that changed is converted
                // into the item with "S" appended. Example: ERUO 1000, EDD 200 and rate 25 give
                // ECV 800; if EDD changed, EDDS becomes 200 / 25 = 8.
                case "CALLAZA_ERUO":
                case "CALLAZA_EDD":
                    if (pVal.ItemChanged)
                    {
                        l_dSumaPohybu = CALLAZA_m_ParseDecimal(
                            this.CALLAZA_p_Items["CALLAZA_ERUO"].CALLAZA_p_ValueConverted);

                        l_dOpravnyUcet = CALLAZA_m_ParseDecimal(
                            this.CALLAZA_p_Items["CALLAZA_EDD"].CALLAZA_p_ValueConverted);

                        this.CALLAZA_p_Items["CALLAZA_ECV"].CALLAZA_p_ValueConverted =
                            (l_dSumaPohybu - l_dOpravnyUcet).ToString();

                        this.CALLAZA_m_VypocitajCenu("FM", pVal.ItemUID, pVal.ItemUID + "S");
                    }

                    break;
                // Mirror of the case above for the fields ending in "S". CALLAZA_ECVS gets their
                // difference, and the changed field is converted with "SM" into the UID without
                // its last character, so CALLAZA_EDDS writes CALLAZA_EDD.
                case "CALLAZA_ERUOS":
                case "CALLAZA_EDDS":
                    if (pVal.ItemChanged)
                    {
                        l_dSumaPohybu = CALLAZA_m_ParseDecimal(
                            this.CALLAZA_p_Items["CALLAZA_ERUOS"].CALLAZA_p_ValueConverted);

                        l_dOpravnyUcet = CALLAZA_m_ParseDecimal(
                            this.CALLAZA_p_Items["CALLAZA_EDDS"].CALLAZA_p_ValueConverted);

                        this.CALLAZA_p_Items["CALLAZA_ECVS"].CALLAZA_p_ValueConverted =
                            (l_dSumaPohybu - l_dOpravnyUcet).ToString();

                        this.CALLAZA_m_VypocitajCenu("SM", pVal.ItemUID, pVal.ItemUID.Substring(0, pVal.ItemUID.Length - 1));
                    }

                    break;
            }

            // Marks the validated item as changed for every item UID, including items without a
            // case above and events where ItemChanged is false.
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Marks the combo as changed after any account reset, so its value is saved with the next
        /// update.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_CPSP":
                    this.CALLAZA_m_HandleComboCPSP(pVal);
                    break;
            }

            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Skips the item lookup while the item collection is still empty.
            if (this.CALLAZA_p_Items.Count > 0)
            {
                this.CALLAZA_p_FocusedItem = this.CALLAZA_p_Items[pVal.ItemUID];
            }

            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region BUSSINESS_METHODS

        /// <summary>
        /// Loads the form in one of two ways. With the parent's add flag set, it copies values from
        /// the parent and establishes a new record; otherwise it reads the existing movement, its
        /// documents and its lock state. Both paths then set currency and time plan visibility and
        /// OK mode. Afterwards, for any parent, the asset key is substituted into the check selects
        /// and the account assignment is read.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;

            try
            {
                // Turns off all six toolbar icon switches while this form is loaded.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    // The placeholder is replaced once in the stored select, so
                    // CALLAZA_m_ZmenaUdajov later reuses it for the same asset.
                    this.callaza_i_sDM_SelectUdajeKarty = this.callaza_i_sDM_SelectUdajeKarty.Replace(
                        "callaza_parameter", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);

                    l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sDM_SelectUdajeKarty);

                    // Kept for ArchivaciaUdajov, which refuses a save when the card select found
                    // no rows.
                    this.callaza_i_iUdajeKartyCount = l_clsDS.CALLAZA_p_Rows.Count;

                    // The parent's flag decides between a new movement (true) and editing the
                    // movement whose key the parent holds (false).
                    if (this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value;
                        // EUPR1 keeps the parent's value as loaded, and EUPR2 is the editable
                        // copy. Archiving and the data change run only when the two differ.
                        this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EMNS"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                        // The rate is taken from the first card row; with no rows, CALLAZA_EKURZ
                        // keeps its value.
                        if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                        {
                            this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted =
                                l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
                        }

                        // Establishes the record now, so the form has a primary key for document
                        // and check queries. On error the key item stays unset and only a message
                        // is shown.
                        string l_sPrimaryKey = "";
                        CALLAZA.Base.Record.CALLAZA_RecordResult l_clsRecordResult =
                            this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(
                            this.callaza_i_sUserTableName, out l_sPrimaryKey, null, null);

                        if (!l_clsRecordResult.CALLAZA_p_IsError)
                        {
                            this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = l_sPrimaryKey;
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }

                        // Cleared so that the next opening from the parent loads an existing
                        // movement, unless the parent sets the flag again.
                        this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov = false;
                    }
                    else
                    {
                        this.CALLAZA_p_IDPohyb = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;

                        // callaza_parameter1 takes the movement key and callaza_parameter2 the
                        // parent's asset key.
                        string l_sSelect = this.callaza_i_sDM_SelectZnizenieCeny.Replace(
                            "callaza_parameter1", this.CALLAZA_p_IDPohyb);

                        l_sSelect = l_sSelect.Replace(
                            "callaza_parameter2", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);

                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(l_sSelect);

                        this.CALLAZA_m_RefreshDoklady();

                        // Disables the editable fields when the loaded record carries the posted
                        // marker "Y".
                        this.CALLAZA_m_SetItemsEnableZauctovane();

                        // With load set, the date is only parsed, so CALLAZA_EUPOD keeps the value
                        // read from the record.
                        this.CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", true);
                    }

                    // The system currency fields and extra columns are shown only when local and
                    // system currency differ and SM records are enabled. NastavViditelnostStlpcov
                    // gets true and 80 in that case, false and 0 otherwise.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency &&
                        this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LSUMSM"].CALLAZA_p_SboItem).Visible = true;
                        ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_SboItem).Visible = true;
                        ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_SboItem).Visible = true;
                        this.CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                        ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem).Visible = true;

                        this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes,
                            ref this.callaza_i_aCols, true, 80);
                    }
                    else
                    {
                        this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes,
                            ref this.callaza_i_aCols, false, 0);
                    }

                    // Syncs CALLAZA_EUPR2 with the checkbox; when the checkbox is not "Y", EUPR2
                    // is reset to EUPR1 and disabled.
                    this.CALLAZA_m_SetItemsEnablePocetObdobi();

                    bool l_bCasovyPlan = false;
                    // The time plan labels and fields are visible only when CALLAZA_CUP is "3".
                    if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3")
                    {
                        l_bCasovyPlan = true;
                    }

                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LUP"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LUPR"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LCOD"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LCDO"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LUPOD"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_SboItem).Visible = l_bCasovyPlan;

                    // The form starts in OK mode, so the save chain in the press handler runs only
                    // after an edit or CALLAZA_m_ModeUpdate switches it to update mode.
                    this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                }

                // Runs for every parent type. With a parent other than CALLAZA_FDPDM, the
                // templates below are still the empty strings from the constructor.
                this.callaza_i_sIDMajetok = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;

                // Replaced in the stored fields, so this happens once per form;
                // KontrolaDatumuOdpisov and the account select below use the substituted text.
                this.callaza_i_sSelectKontrolaDanovychOdpisov = this.callaza_i_sSelectKontrolaDanovychOdpisov.Replace(
                    "callaza_parameter1", this.callaza_i_sIDMajetok);

                this.callaza_i_sSelectKontrolaUctovnychOdpisov = this.callaza_i_sSelectKontrolaUctovnychOdpisov.Replace(
                    "callaza_parameter1", this.callaza_i_sIDMajetok);

                this.callaza_i_sSelectZaradenieUcty = this.callaza_i_sSelectZaradenieUcty.Replace(
                    "callaza_parameter1", this.callaza_i_sIDMajetok);

                System.Data.DataTable l_tbZaradenie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectZaradenieUcty);

                // Accounts are read only when exactly one row comes back.
                if (l_tbZaradenie.Rows.Count == 1)
                {
                    this.callaza_i_sZaradenieMD = l_tbZaradenie.Rows[0]["U_CALLAZA_MD"].ToString();
                    this.callaza_i_sZaradenieMDFormat = l_tbZaradenie.Rows[0]["U_CALLAZA_MD_Format"].ToString();
                    this.callaza_i_sZaradenieDAL = l_tbZaradenie.Rows[0]["U_CALLAZA_DAL"].ToString();
                    this.callaza_i_sZaradenieDALFormat = l_tbZaradenie.Rows[0]["U_CALLAZA_DAL_Format"].ToString();
                }

                ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_F2"].CALLAZA_p_SboItem).Visible = false;
                this.CALLAZA_p_SboForm.PaneLevel = 1;
            }
            catch (System.Exception ex)
            {
                // Rethrows as a new exception whose message starts with the form name and method.
                // Most methods below wrap their errors the same way.
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message);
            }
            finally
            {
                // Disposes the card data supply on both success and failure.
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }
        }

        /// <summary>
        /// Reloads the document matrix for the current movement and clears the item matrix, which
        /// fills again only when a document row is clicked. It does nothing without a parent or a
        /// movement key. In this class, LoadForm and VymazDoklad call it.
        /// </summary>
        public void CALLAZA_m_RefreshDoklady()
        {
            if (this.CALLAZA_p_ParentFormFDPDM != null && this.CALLAZA_p_IDPohyb != "")
            {
                CALLAZA.Base.Form.CALLAZA_Matrix l_clsMatrixHeader = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                CALLAZA.Base.Form.CALLAZA_Matrix l_clsMatrixPolozka = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                this.CALLAZA_p_SboForm.Freeze(true);
                l_clsMatrixPolozka.CALLAZA_m_Clear();
                l_clsMatrixHeader.CALLAZA_m_Clear();

                // Substitutes the movement key into callaza_parameter, then adds the currency code
                // columns for CALLAZA_MDOK.
                string l_sSelect = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", this.CALLAZA_p_IDPohyb);
                l_clsMatrixHeader.CALLAZA_m_SetMatrixFromDataSupply(l_sSelect);

                this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", this.CALLAZA_p_Matrixes,
                    ref this.callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);

                l_clsMatrixHeader.CALLAZA_m_SelectionModeAuto();
                l_clsMatrixHeader.CALLAZA_m_Update();

                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        #region NASTAVENIE SAPBOBSCOM OBJEKTOV (Doplnok)

        /// <summary>
        /// Runs the _GetINVCislo procedure with the flag and returns the third column of its first
        /// row. On an error or an empty result, it shows the error description and returns an empty
        /// string, which the caller uses as the number.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string l_sINV_Cislo = "";
            try
            {
                System.Collections.ArrayList l_clsInParameters = new System.Collections.ArrayList();
                l_clsInParameters.Add(callaza_a_sDM_Flag);
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsResult =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo",
                    l_clsInParameters);
                if (!l_clsResult.CALLAZA_p_IsError && !l_clsResult.CALLAZA_p_IsResultTableNullRows)
                {
                    l_sINV_Cislo = l_clsResult.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                        l_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (System.Exception l_clsError)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + l_clsError.Message);
            }

            return l_sINV_Cislo;
        }

        /// <summary>
        /// Deletes the movement through the _DeleteZhodnotenieDM procedure, then recalculates the
        /// asset card with "Y". VymazPohyb passes "V" and the reversal path passes "S".
        /// </summary>
        private void CALLAZA_m_DeleteZnizenieCeny(int callaza_a_iPohybID, int callaza_a_iMajetokID, string callaza_a_sPriznak)
        {
            // True when no transaction was open on entry. Only in that case does this method
            // commit, and only then does finally roll back.
            bool l_bVlastnaTransakcia = !this.CALLAZA_p_SboCompany.InTransaction;
            try
            {
                System.Collections.ArrayList l_clsInParameters = new System.Collections.ArrayList();
                l_clsInParameters.Add(callaza_a_iPohybID);
                l_clsInParameters.Add(callaza_a_iMajetokID);
                l_clsInParameters.Add(callaza_a_sPriznak);

                // Joins the caller's transaction when one is open, as in the storno path of
                // CALLAZA_m_SpracujZauctovanie: a failure rolls it back, a success leaves it open
                // for the caller's commit.
                if (l_bVlastnaTransakcia)
                {
                    this.CALLAZA_p_SboCompany.StartTransaction();
                }

                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsResult =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZhodnotenieDM",
                    l_clsInParameters);

                if (l_clsResult.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                        l_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    // The recalculation takes the asset key from the first foreign key item, not
                    // from callaza_a_iMajetokID; both callers shown pass that same item.
                    l_clsResult = this.CALLAZA_m_VypocetNaKarte(
                        this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");

                    if (l_clsResult.CALLAZA_p_IsError)
                    {
                        this.CALLAZA_p_SboCompany.EndTransaction(
                            SAPbobsCOM.BoWfTransOpt.wf_RollBack);

                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                            l_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else if (l_bVlastnaTransakcia)
                    {
                        this.CALLAZA_p_SboCompany.EndTransaction(
                            SAPbobsCOM.BoWfTransOpt.wf_Commit);
                    }
                }

            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteZnizenieCeny :: " + ex.Message);
            }
            finally
            {
                // A transaction this method opened and did not finish, for example after an
                // exception, is rolled back here.
                if (this.CALLAZA_p_SboCompany.InTransaction && l_bVlastnaTransakcia)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
        }

        /// <summary>
        /// Deletes one document of the movement through the _DeleteKartaMajetku procedure with code
        /// "3", after reading its amount. It opens no transaction and throws on a procedure error,
        /// so the caller's catch decides about rollback.
        /// </summary>
        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;

            try
            {
                // callaza_parameter1 takes the movement key from the CALLAZA_EPOH@ item, and
                // callaza_parameter2 the document key.
                string l_sSelect = this.callaza_i_sDM_SelectSumaDokladu.Replace(
                    "callaza_parameter1", this.CALLAZA_p_Items["CALLAZA_EPOH@"].CALLAZA_p_Value);

                l_sSelect = l_sSelect.Replace(
                    "callaza_parameter2", callaza_a_iDokladID.ToString());

                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSelect);

                if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                {
                    // Remembers the removed document's amount for
                    // CALLAZA_m_RefreshSumaPohybu("V"). When the query returns no row, the value
                    // from an earlier removal stays.
                    callaza_i_dZmenaSumyPohybu = CALLAZA_m_ParseDecimal(l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                }

                System.Collections.ArrayList l_clsInParameters = new System.Collections.ArrayList();
                l_clsInParameters.Add(callaza_a_iMajetokID);
                l_clsInParameters.Add("3");
                l_clsInParameters.Add(callaza_a_iDokladID);
                l_clsInParameters.Add("");

                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsResult =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku",
                    l_clsInParameters);

                // A procedure error becomes an exception, so VymazDoklad and RefreshSumaPohybu
                // roll their transaction back in their catch.
                if (l_clsResult.CALLAZA_p_IsError)
                {
                    throw new System.Exception(l_clsResult.CALLAZA_p_ErrorDescription);
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + ex.Message);
            }
            finally
            {
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies the movement to the cancelled records through the _StornoKartaMajetku procedure
        /// with code "2" and the user signature. It returns false after showing the error;
        /// SpracujZauctovanie then skips the delete, and its finally rolls back the reversal entry
        /// already added.
        /// </summary>
        private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            bool l_bCopyMPOH = false;
            try
            {
                System.Collections.ArrayList l_clsInParameters = new System.Collections.ArrayList();
                l_clsInParameters.Add(callaza_a_iMajetokID);
                l_clsInParameters.Add("2");
                l_clsInParameters.Add(callaza_a_iPohybID);
                l_clsInParameters.Add(this.CALLAZA_p_SboCompany.UserSignature);

                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsResult =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku",
                    l_clsInParameters);

                if (l_clsResult.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                        l_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    l_bCopyMPOH = true;
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + ex.Message);
            }

            return l_bCopyMPOH;
        }

        /// <summary>
        /// Recalculates the asset card through the _VypocetNaKarte procedure with the asset key,
        /// add-on code, movement date, recalculation flag and movement key. It starts a transaction
        /// when none is open and leaves it open, so the caller commits or rolls back.
        /// </summary>
        private CALLAZA.Base.StoredProcs.CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsResult;

            try
            {
                if (!this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                }

                System.Collections.ArrayList l_clsInParameters = new System.Collections.ArrayList();
                l_clsInParameters.Add(callaza_a_iMajetokID);
                l_clsInParameters.Add(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                l_clsInParameters.Add(this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted);
                l_clsInParameters.Add(callaza_a_sPrepocetOdpisov);
                // The movement key is passed as an int. An empty key passes whatever
                // CALLAZA_m_ParseInt returns for an empty string.
                l_clsInParameters.Add(CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));

                l_clsResult = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte",
                    l_clsInParameters);
            }
            catch (System.Exception ex)
            {
                // An exception is turned into a result carrying its message, so callers check the
                // result instead of catching.
                l_clsResult = new CALLAZA.Base.StoredProcs.CALLAZA_ResultSP();
                l_clsResult.CALLAZA_p_ErrorMsg = ex.Message;
            }

            return l_clsResult;
        }

        /// <summary>
        /// Returns the first value of the status select for the given key, or an empty string when
        /// no row matches. VymazPohyb requires "N", and PridajDoklad requires any non-empty value.
        /// </summary>
        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string l_sStatusPohybu = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;
            try
            {
                string l_sSelect = callaza_i_sDM_SelectSatusZnizenieCeny.Replace(
                    "callaza_parameter", callaza_a_sUserTablePrimaryKey);

                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSelect);

                if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                {
                    l_sStatusPohybu = l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + ex.Message);
            }
            finally
            {
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }

            return l_sStatusPohybu;
        }

        #endregion

        /// <summary>
        /// Saves the movement after seven checks in a fixed order: mandatory items, period, account
        /// resolution, other movements' dates, acquisition period, depreciation dates and remaining
        /// periods. The first failure shows its message and nothing is written. The write,
        /// archiving, data change and recalculation then share one transaction, committed only when
        /// all of them succeed.
        /// </summary>
        private bool CALLAZA_m_AktualizujPohyb()
        {
            bool l_bUpdate = false;
            string l_sErrorMessage = "";

            try
            {
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref l_sErrorMessage))
                {
                    //Overenie nastavenia datumu (Dodatok25)
                    if (this.CALLAZA_m_OvereniePlatnostiDatumu(out l_sErrorMessage))
                    {
                        if (this.CALLAZA_m_NastavenieUctov(out l_sErrorMessage))
                        {
                            if (this.CALLAZA_m_OverenieDatumovPohybov(out l_sErrorMessage, true))
                            {
                                if (CALLAZA_m_OverenieDatumuNaRokObstarania(out l_sErrorMessage))
                                {
                                    if (this.CALLAZA_m_KontrolaDatumuOdpisov(out l_sErrorMessage))
                                    {
                                        if (this.CALLAZA_m_OverenieRozne(out l_sErrorMessage, "PocetObdobiZostavajucich"))
                                        {
                                            // Opened here and ended only below or in finally;
                                            // ArchivaciaUdajov and the record update both run
                                            // inside it.
                                            this.CALLAZA_p_SboCompany.StartTransaction();

                                            // A false result, including the case of an empty card,
                                            // leaves the transaction open for finally to roll
                                            // back, with no update.
                                            if (this.CALLAZA_m_ArchivaciaUdajov())
                                            {
                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(
                                                    "CALLAZA_PPOH", this.callaza_i_sUserTableName, "U_CALLAZA_PPOH", "D");

                                                // Only an unposted movement gets PZAU and LOCK reset
                                                // to "N"; a posted one keeps its flags.
                                                if (!this.CALLAZA_m_JeZauctovanieZnizenie(out l_sErrorMessage))
                                                {
                                                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(
                                                        "CALLAZA_PZAU", this.callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");

                                                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(
                                                        "CALLAZA_LOCK", this.callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                                                }

                                                // CALLAZA_p_OpakujPar is the number of attempts, and
                                                // the update runs only when it is at least 1. An
                                                // error whose description contains -2039 is retried
                                                // after a growing pause: with 3 attempts the waits
                                                // are 2, 4 and 6 seconds, and the last error is
                                                // kept.
                                                int l_iOpakujPar = this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                                CALLAZA.Base.Record.CALLAZA_RecordResult l_clsRecordResult = null;
                                                while (l_iOpakujPar > 0)
                                                {
                                                    // If the failed update ended the transaction, a new
                                                    // one is opened and archiving is repeated, so
                                                    // archive and update stay in the same transaction. A
                                                    // failed archive ends the loop with the previous
                                                    // error.
                                                    if (!this.CALLAZA_p_SboCompany.InTransaction)
                                                    {
                                                        this.CALLAZA_p_SboCompany.StartTransaction();

                                                        if (!this.CALLAZA_m_ArchivaciaUdajov())
                                                        {
                                                            break;
                                                        }
                                                    }

                                                    l_clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                                        this.callaza_i_sUserTableName,
                                                        this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                        this.CALLAZA_p_Items.CALLAZA_p_ItemsChanged,
                                                        this.CALLAZA_p_AdditiveValues);

                                                    // Only an error mentioning -2039 is retried; success
                                                    // or any other error ends the loop.
                                                    if (l_clsRecordResult.CALLAZA_p_IsError &&
                                                        l_clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                                    {
                                                        l_iOpakujPar--;
                                                        System.Threading.Thread.Sleep(
                                                            (this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - l_iOpakujPar) * 2000);
                                                    }
                                                    else
                                                    {
                                                        l_iOpakujPar = 0;
                                                    }
                                                }

                                                // Cleared so these values do not ride along with a
                                                // later update such as NastavPriznakZauctovania.
                                                this.CALLAZA_p_AdditiveValues.Clear();

                                                if (l_clsRecordResult.CALLAZA_p_IsError)
                                                {
                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                                        this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " +
                                                        l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                }
                                                else
                                                {
                                                    l_bUpdate = true;

                                                    // From here on, the movement key is the saved
                                                    // primary key, used by OverenieDatumovPohybov and
                                                    // the document handling.
                                                    this.callaza_i_sIDPohyb = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                                                    // A false result from ZmenaUdajov skips the commit,
                                                    // so finally rolls back and the method returns
                                                    // false.
                                                    if (this.CALLAZA_m_ZmenaUdajov())//aktualizacia udajov v SAP objektoch
                                                    {
                                                        // EUPR1 takes the new value, so the next save sees
                                                        // no difference and does not archive again.
                                                        this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value;

                                                        // A posted movement is committed without
                                                        // recalculation. An unposted one first recalculates
                                                        // the card with "Y" and rolls back on its error.
                                                        if (this.CALLAZA_m_JeZauctovanieZnizenie(out l_sErrorMessage))
                                                        {
                                                            this.CALLAZA_p_SboCompany.EndTransaction(
                                                                SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                                        }
                                                        else
                                                        {
                                                            CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsSP =
                                                                this.CALLAZA_m_VypocetNaKarte(
                                                                this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");

                                                            if (l_clsSP.CALLAZA_p_IsError)
                                                            {
                                                                l_bUpdate = false;

                                                                this.CALLAZA_p_SboCompany.EndTransaction(
                                                                SAPbobsCOM.BoWfTransOpt.wf_RollBack);

                                                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                                                    l_clsSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                            }
                                                            else
                                                            {
                                                                this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                                            }
                                                        }
                                                    }

                                                    if (l_bUpdate)
                                                    {
                                                        // The parent is refreshed only after a commit.
                                                        this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                                l_sErrorMessage, 1, "", "", "");
                                        }
                                    }
                                    else
                                    {
                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                            l_sErrorMessage, 1, "", "", "");
                                    }
                                }
                                else
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                    l_sErrorMessage, 1, "", "", "");
                                }

                            }
                            else
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                l_sErrorMessage, 1, "", "", "");
                            }
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                    l_sErrorMessage, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                    l_sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                    l_sErrorMessage, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                    this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                // Any transaction still open here, after a failed step or an exception, is rolled
                // back and the result is forced to false.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    l_bUpdate = false;
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }

            return l_bUpdate;
        }

        /// <summary>
        /// Deletes an unposted movement (status "N") after the period, later movement and
        /// depreciation date checks, then refreshes the parent and closes. The later movement check
        /// runs with callaza_a_bOverDatumPohybu false, so only the lower bound applies. Other
        /// statuses get message CALLAZA_m_VymazPohyb_01.
        /// </summary>
        private void CALLAZA_m_VymazPohyb()
        {
            if (CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                //Overenie nastavenia datumu (Dodatok25/15)
                if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg))
                {
                    if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false))
                    {
                        if (this.CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg))
                        {
                            // The movement and asset keys are parsed to ints, and "V" is passed as
                            // the delete flag.
                            this.CALLAZA_m_DeleteZnizenieCeny(
                                CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value),
                                CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "V");

                            // Refreshes the parent and closes this form after the delete returns.
                            this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            this.CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                        callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                        callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                    this.CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");

                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                this.callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Starts a reversal of a posted movement. It requires a valid period, a zero count of
        /// later movements, a zero count of later posted depreciation and journal entry permission;
        /// the posting form then opens in storno mode. Finally always unfreezes and updates the
        /// form, even on paths where it was never frozen.
        /// </summary>
        private void CALLAZA_m_StornoPohybu()
        {
            string l_sErrorMessage = "";
            string l_sSelect = "";
            try
            {
                // Unlike the posting path, a reversal needs JeZauctovanieZnizenie to report the
                // movement as posted.
                if (CALLAZA_m_JeZauctovanieZnizenie(out l_sErrorMessage))
                {
                    if (CALLAZA_m_OvereniePlatnostiDatumu(out l_sErrorMessage))
                    {
                        // callaza_parameter1 takes the asset key and callaza_parameter2 the
                        // movement key; the first value returned must be "0".
                        l_sSelect = this.callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom.Replace(
                            "callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                        l_sSelect = l_sSelect.Replace(
                            "callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(l_sSelect) == "0")
                        {
                            // Only callaza_parameter2 is replaced in this select. The movement key
                            // alone identifies the later posted depreciation.
                            l_sSelect = this.callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom.Replace(
                                "callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                            if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(l_sSelect) == "0")
                            {
                                if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    this.CALLAZA_p_SboForm.Freeze(true);
                                    // The posting form is opened in storno mode. It later calls
                                    // CALLAZA_m_SpracujZauctovanie with the storno flag set.
                                    this.callaza_i_clsFDPUC = (CALLAZA.MAJETOK.CALLAZA_FDPUC)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                                    this.callaza_i_clsFDPUC.CALLAZA_p_Storno = true;
                                }
                            }
                            else
                            {
                                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                                this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                "CALLAZA_m_StornoPohybu_02");

                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                this.callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                                this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                "CALLAZA_m_StornoPohybu_01");

                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                this.callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                            l_sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                        this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                        "CALLAZA_m_StornoPohybu_03");

                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                        this.callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Opens CALLAZA_FZDOK with this form as parent, but only when the movement exists in the
        /// table, that is when its status is not empty. The movement key is first stored in
        /// callaza_i_sIDPohyb, which CALLAZA_p_IDPohyb exposes.
        /// </summary>
        private void CALLAZA_m_PridajDoklad()
        {
            if (this.CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) != "")
            {
                this.callaza_i_bPressedPridajDoklad = true;

                this.callaza_i_sIDPohyb = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                // The add-on creates the document form with this form as its parent.
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);
            }
            else
            {
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                    this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                    "CALLAZA_m_PridajDoklad_01");

                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                    callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        private void CALLAZA_m_VymazDoklad()
        {
            try
            {
                // Needs a parent and a document row clicked in CALLAZA_MDOK; otherwise nothing
                // happens.
                if (this.CALLAZA_p_ParentFormFDPDM != null && this.callaza_i_sIdentifikatorMDOK != "")
                {
                    // The transaction opened here is ended by CALLAZA_m_RefreshSumaPohybu, which
                    // commits or rolls back the delete together with the sum update.
                    this.CALLAZA_p_SboCompany.StartTransaction();

                    this.CALLAZA_m_DeleteDoklad(
                    this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),
                    this.CALLAZA_m_ParseInt(this.callaza_i_sIdentifikatorMDOK));

                    // Subtracts the removed amount and ends the transaction. When the movement is
                    // posted, RefreshSumaPohybu leaves the amount unchanged, and its finally
                    // commits the delete alone.
                    this.CALLAZA_m_RefreshSumaPohybu("V");

                    // Cleared only after the sum update, because the retry loop there may repeat
                    // the delete with this key.
                    this.callaza_i_sIdentifikatorMDOK = "";

                    // Reloads the documents, clears the item matrix, and then refreshes the
                    // parent.
                    this.CALLAZA_m_RefreshDoklady();

                    this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                }
            }
            catch (System.Exception ex)
            {
                // An exception from the delete or the sum update rolls back whatever transaction
                // is still open.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VymazDoklad :: " + ex.Message);
            }
        }

        /// <summary>
        /// Checks the movement date against the period select: "1" passes, and "0" fails with
        /// message 01. No row or any other value fails with an empty message, and an exception
        /// fails with a message naming this method.
        /// </summary>
        private bool CALLAZA_m_OvereniePlatnostiDatumu(out string callaza_a_sErrorMessage)
        {
            //Obdobie nie je otvorene v FM (Dodatok25)

            bool l_bDatePosted = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;

            try
            {
                string l_sDate = this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                // The converted CALLAZA_EDPOH value replaces callaza_parameter.
                string l_sSelect = this.callaza_i_sDM_SelectOverenieDatumu.Replace("callaza_parameter", l_sDate);

                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSelect);

                if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                {
                    string l_sResult = l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    if (l_sResult == "0")
                    {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                            this.CALLAZA_p_FormName, "CALLAZA_m_OvereniePlatnostiDatumu_01");
                    }
                    else if (l_sResult == "1")
                    {
                        l_bDatePosted = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu :: " + ex.Message;
            }
            finally
            {
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }

            return l_bDatePosted;
        }

        /// <summary>
        /// The date must be on or after MaxDatum; with callaza_a_bOverDatumPohybu true and a
        /// non-empty DatumPohybu, also on or before DatumPohybu. Example: MaxDatum on the 5th and
        /// DatumPohybu on the 20th of one month; a movement on the 10th passes, the 25th fails with
        /// message 02, the 3rd with message 01. No row fails with an empty message.
        /// </summary>
        private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu)
        {
            //(Dodatok25/43)Datum pohybu nesmie byt mensi ako datumy ostatnych pohybov (vyrad, zhodnoti,zapozicka...)
            //Okrem DMPOHU, ktory musi nadvazovat, t.j. musi byt rovnaky alebo mensi za vyradenim, za zhodnotenim... 

            bool l_bDateSetCorect = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;

            try
            {
                string l_sDate = this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                string l_sSelect = this.callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace(
                    "callaza_parameter1", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok.ToString());

                // A movement without a key sends -1 as callaza_parameter2.
                l_sSelect = l_sSelect.Replace("callaza_parameter2",
                    this.callaza_i_sIDPohyb.ToString() != "" ? this.callaza_i_sIDPohyb.ToString() : "-1");

                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSelect);

                if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                {
                    DateTime l_dtDMPOH = CALLAZA_m_ParseDateTime(
                        this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_sDate));

                    DateTime l_dtMaxDatumPohybu = CALLAZA_m_ParseDateTime(
                        this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));

                    string l_sDatumPohybu = l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;

                    if (l_dtDMPOH >= l_dtMaxDatumPohybu)
                    {
                        // The non-short-circuit & evaluates both sides. When either side is false,
                        // the upper bound is not checked and the date passes.
                        if (l_sDatumPohybu != "" & callaza_a_bOverDatumPohybu)
                        {
                            DateTime l_dtDatumPohybu = CALLAZA_m_ParseDateTime(
                            this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_sDatumPohybu));

                            if (l_dtDMPOH <= l_dtDatumPohybu)
                            {
                                l_bDateSetCorect = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                "CALLAZA_m_OverenieDatumovPohybov_02");
                            }
                        }
                        else
                        {
                            l_bDateSetCorect = true;
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                            "CALLAZA_m_OverenieDatumovPohybov_01");
                    }


                }
            }
            catch (System.Exception ex)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + ex.Message;
            }
            finally
            {
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }

            return l_bDateSetCorect;
        }

        /// <summary>
        /// Checks the movement date against the parent's CALLAZA_EDOM and the period end that
        /// _DajUdaje returns for it. A date before EDOM fails with message 03. After the period
        /// end, any CPSP value except "W" passes (else 01); on or before it, only "W" or "AA"
        /// passes (else 02). When the procedure fails, its error is shown here and false returns
        /// with an empty message.
        /// </summary>
        private bool CALLAZA_m_OverenieDatumuNaRokObstarania(out string callaza_a_sErrorMessage)
        {
            //V roku obstarania sa da robit zhodnotenie alebo znizenie v pocitanom, hoc inak
            //Dodatok46, komentar 30
            bool l_bVyhodnotenie = false;
            callaza_a_sErrorMessage = "";

            try
            {
                string l_sDatumObstaraniaFromDMOM = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
                string l_sDatumObstaraniaFromDMPOH = this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                string l_sPriznakZnizenia = this.CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_Value;

                DateTime l_dtDatumObstaraniaFromDMOM = CALLAZA_m_ParseDateTime(
                    this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_sDatumObstaraniaFromDMOM));

                DateTime l_dtDatumObstaraniaFromDMPOH = CALLAZA_m_ParseDateTime(
                    this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_sDatumObstaraniaFromDMPOH));

                DateTime l_dtDatumKonObdobia;
                System.Collections.ArrayList l_clsInParameters = new System.Collections.ArrayList();
                l_clsInParameters.Add(l_sDatumObstaraniaFromDMOM);
                l_clsInParameters.Add("1"); //Byt lub.pre typ odpisu nieje podstatny

                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsResult =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode +
                    "_DajUdaje", l_clsInParameters);

                if (!l_clsResult.CALLAZA_p_IsError && !l_clsResult.CALLAZA_p_IsResultTableNullRows)
                {
                    l_dtDatumKonObdobia = CALLAZA_m_ParseDateTime(
                    this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(
                    l_clsResult.CALLAZA_p_ResultTable.Rows[0]["DatumKonObdobia"].ToString()));
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                l_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");

                    return false;//Skonci
                }

                if (l_dtDatumObstaraniaFromDMPOH < l_dtDatumObstaraniaFromDMOM)
                {
                    callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                "CALLAZA_m_OverenieDatumuNaRokObstarania_03");
                }
                else if (l_dtDatumObstaraniaFromDMPOH > l_dtDatumKonObdobia)
                {
                    if (l_sPriznakZnizenia != "W")
                    {
                        l_bVyhodnotenie = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                "CALLAZA_m_OverenieDatumuNaRokObstarania_01");
                    }
                }
                else if (l_dtDatumObstaraniaFromDMPOH <= l_dtDatumKonObdobia)
                {
                    if (l_sPriznakZnizenia == "W" || l_sPriznakZnizenia == "AA")
                    {
                        l_bVyhodnotenie = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                "CALLAZA_m_OverenieDatumuNaRokObstarania_02");
                    }
                }
            }
            catch (System.Exception ex)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumuNaRokObstarania :: " + ex.Message;
            }

            return l_bVyhodnotenie;
        }

        /// <summary>
        /// Runs the named extra check; only "PocetObdobiZostavajucich" is handled, and any other
        /// type returns false. Unlike the other checks, an exception is rethrown instead of being
        /// returned as a message.
        /// </summary>
        private bool CALLAZA_m_OverenieRozne(out string callaza_a_sErrorMessage, string callaza_a_sTyp)
        {
            bool l_bVyhodnotenie = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;

            try
            {
                if (callaza_a_sTyp == "PocetObdobiZostavajucich")
                {
                    // With CALLAZA_HZPO other than "Y" the check passes. Otherwise EUPR2 must be
                    // at least PocetObdobiZost from the select built from CALLAZA_ECOOD and the
                    // movement date. Example: PocetObdobiZost 24 with EUPR2 18 fails with "24" in
                    // %par1%, while EUPR2 24 passes; no row fails with an empty message.
                    if (this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y")
                    {
                        string l_sSelect = callaza_i_sSelectPocetObdobiZostavajucich.Replace(
                            "callaza_parameter1", this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted);

                        l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(
                            l_sSelect.Replace("callaza_parameter2", CALLAZA_p_DatumPohybu));

                        if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                        {
                            //esli je 0 v SELECT-e, davam to na 1, PocetObdobiZost > 0
                            if (CALLAZA_m_ParseInt(
                                this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_ValueConverted)
                                < CALLAZA_m_ParseInt(
                                l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value))
                            {
                                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                    "CALLAZA_m_OverenieRozne_01");

                                callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace(
                                    "%par1%", l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value);
                            }
                            else
                            {
                                l_bVyhodnotenie = true;
                            }
                        }
                    }
                    else
                    {
                        l_bVyhodnotenie = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieRozne:: " + ex.Message);
            }
            finally
            {
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }

            return l_bVyhodnotenie;
        }

        /// <summary>
        /// Opens CALLAZA_FZUO with this form as parent once a CPSP value is chosen, after setting
        /// the pressed button's flag. Without a CPSP value, only message 01 is shown.
        /// </summary>
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
        {
            if (this.CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_Value != string.Empty)
            {
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_BMD":
                        this.callaza_i_bPressed_ZnizenieCenyUctujMD = true;
                        break;
                    case "CALLAZA_BDAL":
                        this.callaza_i_bPressed_ZnizenieCenyUctujDAL = true;
                        break;
                }

                this.CALLAZA_p_SboForm.Freeze(true);
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
                this.CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                    this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                    "CALLAZA_m_HandleUctovnictvo_01");

                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                    callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Public entry point for the posting form. It resolves the accounts, opens a transaction
        /// and adds the journal entry, then either marks the movement posted or, for a reversal,
        /// copies it to the cancelled records and deletes it. It returns true only after a commit.
        /// Because finally rolls back any open transaction, a failed step after the entry was added
        /// undoes the entry too.
        /// </summary>
        public bool CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, string callaza_a_sDatum, string callaza_a_sRef3)
        {

            bool bLocked = false;

            try
            {
                if (this.CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                {
                    // The journal entry and the flag or reversal steps below all run inside this
                    // transaction.
                    this.CALLAZA_p_SboCompany.StartTransaction();

                    this.CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD, callaza_a_bCostingCodeDAL, callaza_a_bProjectCodeMD, callaza_a_bProjectCodeDAL, callaza_a_sRef1, callaza_a_bStorno, callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);

                    if (!callaza_a_bStorno)
                    {
                        // CALLAZA_p_Riesenie2039 selects the flag update through the SQL template
                        // instead of the record update; both store the internal number and then
                        // reset it.
                        if (this.CALLAZA_p_AddOn.CALLAZA_p_Riesenie2039)
                        {
                            this.CALLAZA_m_UpdatePriznakZauctovania();
                        }
                        else
                        {
                            this.CALLAZA_m_NastavPriznakZauctovania();
                        }

                        // A failed flag update rolls the transaction back: nothing is reported as
                        // posted.
                        if (!this.CALLAZA_p_SboCompany.InTransaction)
                        {
                            return bLocked;
                        }
                        if (this.CALLAZA_p_SboCompany.InTransaction)
                        {
                            this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                        }

                        // Reached only after the commit.
                        bLocked = true;

                        // Sets the posted marker shown on the form.
                        // CALLAZA_m_SetItemsEnableZauctovane locks the fields only when it reads
                        // "Y".
                        this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";
                        this.CALLAZA_m_SetItemsEnableZauctovane();
                        // The form returns to OK mode and the parent is refreshed after the posted
                        // marker is set.
                        this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    }
                    else if (this.CALLAZA_m_KopirujDoStornovanych(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),
                            this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
                    {
                        // A reversal copies the movement to the cancelled records first, then
                        // deletes it with "S". DeleteZnizenieCeny rolls the shared transaction back
                        // on failure and leaves it open for the commit below on success.
                        this.CALLAZA_m_DeleteZnizenieCeny(
                            this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value),
                            this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),
                            "S");
                        // A false InTransaction here means the delete rolled back, so false is
                        // returned.
                        if (!this.CALLAZA_p_SboCompany.InTransaction)
                        {
                            return bLocked;
                        }

                        if (this.CALLAZA_p_SboCompany.InTransaction)
                        {
                            this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                        }

                        bLocked = true;
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        // The movement was deleted by the reversal, so the form closes.
                        this.CALLAZA_p_SboForm.Close();
                    }

                }
                else
                {
                    // An unresolved account shows the error from NastavenieUctov and returns false
                    // without opening a transaction.
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + ex.Message);
            }
            finally
            {
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }

            return bLocked;
        }

        /// <summary>
        /// Opens the posting form for a saved, existing and unposted movement. CALLAZA_TPOZN is
        /// clicked before the checks. The form stays frozen during the checks and is unfrozen and
        /// updated in finally.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        {
            string l_sErrorMessage = "";
            try
            {
                this.CALLAZA_p_Items["CALLAZA_TPOZN"].CALLAZA_m_Click();
                this.CALLAZA_p_SboForm.Freeze(true);

                // ExistPohybZnizenie must find a non-zero count, and JeZauctovanieZnizenie must
                // report not posted; each failure shows its message.
                if (this.CALLAZA_m_ExistPohybZnizenie(out l_sErrorMessage))
                {
                    if (!this.CALLAZA_m_JeZauctovanieZnizenie(out l_sErrorMessage))
                    {
                        // When SM records are enabled and system currency editing is blocked,
                        // posting from this form is refused with message 01.
                        if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && this.CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                        {
                            this.CALLAZA_p_SboApplication.MessageBox(
                                                CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                                "CALLAZA_m_ZauctujPohyb_01"), 1, "", "", "");
                        }
                        else
                        {
                            if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                            {
                                // The posting form is created with this form as parent and without
                                // the storno flag that StornoPohybu sets.
                                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                            }
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                            l_sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                        l_sErrorMessage, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Writes PZAU and LOCK as "Y", plus the internal number, through a record update with no
        /// changed items, so only these additive values are written. On error it rolls back the
        /// open transaction, and SpracujZauctovanie returns false when it then finds none open.
        /// </summary>
        private void CALLAZA_m_NastavPriznakZauctovania()
        {
            CALLAZA.Base.Record.CALLAZA_RecordResult l_clsRecordResult = null;

            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(
                "PZAU", this.callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");

            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(
                "LOCK", this.callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");

            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(
                "IDOK", this.callaza_i_sUserTableName, "U_CALLAZA_IDOK",
                this.callaza_i_sInternyDoklad);

            l_clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                   this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                   null, this.CALLAZA_p_AdditiveValues);

            // The additive values and the internal number are reset whether or not the update
            // succeeded.
            this.CALLAZA_p_AdditiveValues.Clear();
            this.callaza_i_sInternyDoklad = "";

            if (l_clsRecordResult.CALLAZA_p_IsError)
            {
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                this.CALLAZA_p_FormName + ".CALLAZA_m_NastavPriznakZauctovania MPOH:: " +
                    l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
            }
        }

        /// <summary>
        /// Runs the update template with the primary key as callaza_parameter1 and the internal
        /// number as callaza_parameter2. The result is not inspected; only an exception, rethrown
        /// here, makes SpracujZauctovanie roll back.
        /// </summary>
        private void CALLAZA_m_UpdatePriznakZauctovania()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;
            try
            {
                string l_sSelect = this.callaza_i_sDM_UpdatePriznakZauctovania.Replace(
                    "callaza_parameter1", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                l_sSelect = l_sSelect.Replace(
                    "callaza_parameter2", this.callaza_i_sInternyDoklad);

                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSelect);

                this.callaza_i_sInternyDoklad = "";

            }
            catch (System.Exception ex)
            {
                throw new System.Exception("CALLAZA_m_UpdatePriznakZauctovania :: " + ex.Message);
            }
            finally
            {
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds and adds a two-line journal entry for the movement amount. The debit goes to
        /// CALLAZA_EMD1 against CALLAZA_EDAL1, and the credit to CALLAZA_EDAL1 against
        /// CALLAZA_EMD1. Cost and project codes come from the parent per side. It runs inside the
        /// transaction opened by SpracujZauctovanie.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3)
        {
            // A new internal number is fetched on every call, reversals included, and is used as
            // the second reference on both lines and the header.
            this.callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(this.callaza_i_sMajetok_Flag);
            string l_sMemoStorno = "";

            double l_dSUMA = CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);
            double l_dSUMASM = CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);
            // A reversal keeps the same accounts on the same sides with negative amounts: ESUMA
            // 500 gives a debit of -500 on EMD1 and a credit of -500 on EDAL1. The reversal memo
            // text is put in front of every memo.
            if (callaza_a_bStorno)
            {
                l_dSUMA = -l_dSUMA;
                l_dSUMASM = -l_dSUMASM;
                l_sMemoStorno = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                    this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                "CALLAZA_m_ZauctujJournalEntries_01");
            }

            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine l_clsJournalEntriesLineDebit = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(
                    CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);

            l_clsJournalEntriesLineDebit.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
            l_clsJournalEntriesLineDebit.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
            l_clsJournalEntriesLineDebit.CALLAZA_p_Debit = l_dSUMA;
            // System currency amounts are set only when SM records are enabled; otherwise the
            // lines carry only the local amount.
            if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                l_clsJournalEntriesLineDebit.CALLAZA_p_DebitSys = l_dSUMASM;
            }
            // With the flag set, all five cost codes come from the parent's CALLAZA_EKST1 to
            // CALLAZA_EKST5; without it, they are set to empty strings.
            if (callaza_a_bCostingCodeMD)
            {
                l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
            }
            else
            {
                l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode = "";
                l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode2 = "";
                l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode3 = "";
                l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode4 = "";
                l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode5 = "";
            }
            if (callaza_a_bProjectCodeMD)
            {
                l_clsJournalEntriesLineDebit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
            }
            else
            {
                l_clsJournalEntriesLineDebit.CALLAZA_p_ProjectCode = "";
            }
            l_clsJournalEntriesLineDebit.CALLAZA_p_Reference1 = callaza_a_sRef1;
            l_clsJournalEntriesLineDebit.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
            l_clsJournalEntriesLineDebit.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            l_clsJournalEntriesLineDebit.CALLAZA_p_LineMemo = l_sMemoStorno + this.callaza_i_sMemoJE + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            // With branches enabled, the branch comes from the parent's CALLAZA_CBPL, parsed to an
            // int.
            if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() && this.CALLAZA_p_ParentFormFDPDM != null)
            {
                l_clsJournalEntriesLineDebit.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
            }


            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine l_clsJournalEntriesLineCredit = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(
                    CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
            l_clsJournalEntriesLineCredit.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
            l_clsJournalEntriesLineCredit.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
            l_clsJournalEntriesLineCredit.CALLAZA_p_Credit = l_dSUMA;
            if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                l_clsJournalEntriesLineCredit.CALLAZA_p_CreditSys = l_dSUMASM;
            }
            if (callaza_a_bCostingCodeDAL)
            {
                l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
            }
            else
            {
                l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode = "";
                l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode2 = "";
                l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode3 = "";
                l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode4 = "";
                l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode5 = "";
            }
            if (callaza_a_bProjectCodeDAL)
            {
                l_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
            }
            else
            {
                l_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode = "";
            }
            l_clsJournalEntriesLineCredit.CALLAZA_p_Reference1 = callaza_a_sRef1;
            l_clsJournalEntriesLineCredit.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
            l_clsJournalEntriesLineCredit.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            l_clsJournalEntriesLineCredit.CALLAZA_p_LineMemo = l_sMemoStorno + this.callaza_i_sMemoJE + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    l_clsJournalEntriesLineCredit.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                }
            }
            else
            {
                if (!callaza_a_bProjectCodeMD) l_clsJournalEntriesLineDebit.CALLAZA_p_ProjectCode = "";
            }

            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries l_clsJournalEntries = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);

            // Reference date and tax date both come from the date passed by the posting form.
            l_clsJournalEntries.CALLAZA_p_ReferenceDate = this.CALLAZA_m_ParseDateTime(callaza_a_sDatum);
            l_clsJournalEntries.CALLAZA_p_TaxDate = l_clsJournalEntries.CALLAZA_p_ReferenceDate;
            // Series 0 leaves the entry's series unset.
            if (callaza_a_iSeries != 0)
            {
                l_clsJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
            }
            l_clsJournalEntries.CALLAZA_p_Reference2 = this.callaza_i_sInternyDoklad;
            // The header project code is set when either side uses it.
            if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
            {
                l_clsJournalEntries.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
            }
            else
            {
                l_clsJournalEntries.CALLAZA_p_ProjectCode = "";
            }
            l_clsJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
            l_clsJournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;
            l_clsJournalEntries.CALLAZA_p_Memo = l_sMemoStorno + this.callaza_i_sMemoJE + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

            l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(l_clsJournalEntriesLineDebit);
            l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(l_clsJournalEntriesLineCredit);

            // Adds the entry inside the open transaction. Any exception propagates to
            // SpracujZauctovanie, whose finally rolls back.
            l_clsJournalEntries.CALLAZA_m_JournalEntriesAdd(l_clsJournalEntries);
        }

        /// <summary>
        /// Returns true when the first value of the check select for the asset is not "0". No row
        /// or an exception returns false; only a "0" sets message 01.
        /// </summary>
        private bool CALLAZA_m_ExistPohybZnizenie(out string callaza_a_sErrorMessage)
        {
            bool l_bConfirmed = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;

            try
            {
                string l_sSelect = this.callaza_i_sDM_SelectKontrolaZnizenia.Replace(
                    "callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSelect);

                if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                {
                    string l_sResult = l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    if (l_sResult != "0")
                    {
                        l_bConfirmed = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                            this.CALLAZA_p_FormName, "CALLAZA_m_ExistPohybZnizenie_01");
                    }
                }
            }
            catch (System.Exception ex)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybZnizenie :: " + ex.Message;
            }
            finally
            {
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }

            return l_bConfirmed;
        }

        /// <summary>
        /// Starts from true, so only a first value of "0" counts as not posted; no row or an
        /// exception leaves it true. AktualizujPohyb, ZauctujPohyb, StornoPohybu and
        /// RefreshSumaPohybu rely on this outcome.
        /// </summary>
        private bool CALLAZA_m_JeZauctovanieZnizenie(out string callaza_a_sErrorMessage)
        {
            bool l_bJeZauctovany = true;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;

            try
            {
                // callaza_parameter1 takes the asset key and callaza_parameter2 the movement key.
                string l_sSelect = this.callaza_i_sDM_SelectKontrolaZauctovaniaZnizenia.Replace(
                    "callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                l_sSelect = l_sSelect.Replace(
                    "callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSelect);

                if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                {
                    string l_sResult = l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    if (l_sResult == "0")
                    {
                        l_bJeZauctovany = false;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                            this.CALLAZA_p_FormName, "CALLAZA_m_JeZauctovanieZnizenie_01");
                    }
                }
            }
            catch (System.Exception ex)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieZnizenie :: " + ex.Message;
            }
            finally
            {
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }

            return l_bJeZauctovany;
        }

        /// <summary>
        /// On a changed CPSP value, the account items are refilled crosswise from the stored
        /// assignment: the DAL codes go into the MD items and the MD codes into the DAL items.
        /// Example: with assigned MD code A and DAL code B, CALLAZA_EMD1 becomes B and
        /// CALLAZA_EDAL1 becomes A.
        /// </summary>
        private void CALLAZA_m_HandleComboCPSP(SAPbouiCOM.ItemEvent pVal)
        {
            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                if (pVal.ItemChanged)
                {
                    // The formatted items are cleared before they are filled.
                    this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;

                    this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = string.Empty;

                    this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = this.callaza_i_sZaradenieDAL;

                    this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = this.callaza_i_sZaradenieDALFormat;

                    this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value = this.callaza_i_sZaradenieMD;

                    this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = this.callaza_i_sZaradenieMDFormat;
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleComboCPSP :: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Only disables. Nothing here enables these items again, so once CALLAZA_HPZAU reads "Y"
        /// they stay disabled for the life of the form.
        /// </summary>
        private void CALLAZA_m_SetItemsEnableZauctovane()
        {
            //Hlava dokladu nemoze byt znormalna po zauctovani MD,DAL
            if (this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
            {
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_CPSP", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_EDPOH", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMA", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMSM", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);
            }
        }

        /// <summary>
        /// Fills the plain account items CALLAZA_EMD1 and CALLAZA_EDAL1 from the formatted items
        /// CALLAZA_EMD and CALLAZA_EDAL. Both plain items are cleared first, and only mandatory
        /// formatted items are resolved. With none mandatory, it returns true and leaves them
        /// empty.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool l_bOK = false;
            callaza_a_sErrorMessage = "";

            string[,] l_aAccts = new string[,]
            {
                {"CALLAZA_EMD1", "CALLAZA_EMD"},
                {"CALLAZA_EDAL1", "CALLAZA_EDAL"}
            };

            System.Collections.Hashtable l_hAccts = new System.Collections.Hashtable();

            try
            {
                //Ucty nesegmentovane nastavam tu pazde pre istotu...
                for (int i = 0; i < l_aAccts.Length / 2; i++)
                {
                    this.CALLAZA_p_Items[l_aAccts[i, 0]].CALLAZA_p_Value = "";

                    if (this.CALLAZA_p_Items[l_aAccts[i, 1]].CALLAZA_p_Mandatory)
                    {
                        l_hAccts.Add(l_aAccts[i, 1], "");//Zaznacim ucty,ktore su zasegmentovane
                    }
                }

                //Segmentovane, ostatne je skip-ovane
                if (l_hAccts.Count > 0)
                {
                    // With segmentation, one select per mandatory account is joined with UNION,
                    // and the result must hold exactly one row per account. Example: with both
                    // mandatory, the text is part(EMD1) UNION part(EDAL1), which needs 2 rows;
                    // fewer rows fail with message 01.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        // Replaced in the stored field, so the separator is substituted on the
                        // first run only.
                        this.callaza_i_sDM_SelectAcctCodePreSegmentovane = this.callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace(
                            "callaza_ActSep", this.CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);


                        string l_sSelect = "";

                        string l_sSelectPart = "";
                        string l_sUnionP = "";
                        for (int i = 0; i < l_aAccts.Length / 2; i++)
                        {
                            if (l_hAccts.ContainsKey(l_aAccts[i, 1]))
                            {
                                //callaza_ItemINValue = CALLAZA_MJET.AssetAccount
                                l_sSelectPart = l_sUnionP + this.callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace(
                                        "callaza_ItemINValue", this.CALLAZA_p_Items[l_aAccts[i, 1]].CALLAZA_p_Value.Replace("'", "''"));

                                l_sSelectPart = l_sSelectPart.Replace(
                                        "callaza_ItemUIDOut", l_aAccts[i, 0]);

                                l_sSelect += l_sSelectPart;
                                l_sUnionP = " UNION ";
                            }
                        }

                        // The combined select runs once for all mandatory accounts.
                        System.Data.DataTable l_tbAcctCode = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(l_sSelect);


                        if (l_tbAcctCode != null)
                        {
                            if (l_tbAcctCode.Rows.Count == l_hAccts.Count)
                            {
                                for (int i = 0; i < l_aAccts.Length / 2; i++)
                                {
                                    if (l_hAccts.ContainsKey(l_aAccts[i, 1]))
                                    {
                                        // Each plain item gets AcctCode from the row whose ItemUID
                                        // equals that item's UID.
                                        this.CALLAZA_p_Items[l_aAccts[i, 0]].CALLAZA_p_Value = l_tbAcctCode.Select(
                                            "ItemUID='" + l_aAccts[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }

                                l_bOK = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                    "CALLAZA_m_NastavenieUctov_01");
                            }
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                    "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
                    else
                    {
                        // Without segmentation, both plain items copy their formatted items,
                        // mandatory or not.
                        for (int i = 0; i < l_aAccts.Length / 2; i++)
                        {
                            this.CALLAZA_p_Items[l_aAccts[i, 0]].CALLAZA_p_Value =
                                this.CALLAZA_p_Items[l_aAccts[i, 1]].CALLAZA_p_Value;
                        }

                        l_bOK = true;
                    }
                }
                else
                {
                    l_bOK = true;
                }
            }
            catch (System.Exception ex)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov :: " + ex.Message;
            }

            return l_bOK;
        }

        /// <summary>
        /// Shows the language message stored under the given key for this form.
        /// </summary>
        private void CALLAZA_m_Oznam(string callaza_a_sMsg)
        {
            try
            {
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                    this.CALLAZA_p_FormName, callaza_a_sMsg);

                this.CALLAZA_p_SboApplication.MessageBox(
                    this.callaza_i_sErrMsg, 1, "", "", "");

            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the date in the given item into CALLAZA_EUPOD through
        /// CALLAZA_m_ConvertDateTimeToSap, except at load, where the date is only parsed. An empty
        /// date does nothing.
        /// </summary>
        private void CALLAZA_m_NastavDatumUplatnenia(string callaza_a_sItemUID, bool callaza_a_bLoad)
        {
            try
            {
                if (this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted != "")
                {
                    DateTime l_dtDatumPohybu = CALLAZA_m_ParseDateTime(
                        this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(
                        this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted));

                    if (!callaza_a_bLoad)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_Value =
                            this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSap(l_dtDatumPohybu);
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_NastavDatumUplatnenia :: " + ex.Message);
            }
        }

        /// <summary>
        /// Because EUPR2 is reset to EUPR1 whenever CALLAZA_HZPO is not "Y", the two can differ
        /// only while it is "Y", which is when archiving and the data change act.
        /// </summary>
        private void CALLAZA_m_SetItemsEnablePocetObdobi()
        {
            if (this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y")
            {
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", true);
            }
            else
            {
                this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value;
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
            }
        }

        /// <summary>
        /// Recalculates the period dates from CALLAZA_ECOOD and the count in CALLAZA_EUPR2, then
        /// switches to update mode. The minimum count is 1 for "U" and 12 otherwise, and both
        /// callers in this class pass "U". A missing start date, an unreadable count or a count
        /// below the minimum shows a message and changes nothing.
        /// </summary>
        private void CALLAZA_m_PrepocetCasovehoPlanu(string callaza_a_sOdpisy, bool callaza_a_bZmenaDatumuPohybu)
        {
            string l_sPocetOdpisovychObdobi = "";
            string l_sDatumOd = "";

            try
            {
                l_sDatumOd = this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted;

                if (l_sDatumOd != string.Empty)
                {
                    int l_iPocetOdpisovychPoziadavka = 0;

                    try
                    {
                        l_sPocetOdpisovychObdobi = this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value;
                        l_iPocetOdpisovychPoziadavka = this.CALLAZA_m_ParseInt(l_sPocetOdpisovychObdobi);
                    }
                    catch (System.Exception)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                "CALLAZA_m_PrepocetCasovehoPlanu_01"), 1, "", "", "");

                        return;
                    }

                    int l_iPosadavkaMinimum = callaza_a_sOdpisy == "U" ? 1 : 12;//Rast alebo znizenie sa davkuje na 1

                    if (l_iPocetOdpisovychPoziadavka >= l_iPosadavkaMinimum)
                    {
                        string l_sDatumDo = "";
                        if (callaza_a_sOdpisy == "U")
                        {
                            // Both new dates are computed from the same start value: ECODO from
                            // the count, then ECOOD from 1. Each call starts from the ECOOD that
                            // the previous call wrote.
                            l_sDatumDo = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(l_sDatumOd,
                                l_iPocetOdpisovychPoziadavka, false);

                            l_sDatumOd = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(l_sDatumOd, 1, false);

                            // Writes the recalculated dates back into the period items.
                            this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted = l_sDatumOd;
                            this.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_ValueConverted = l_sDatumDo;
                        }

                        // Switches to update mode so the recalculated dates can be saved.
                        this.CALLAZA_m_ModeUpdate();
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                        this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_02");

                        // The minimum count is put into %par1% of the message.
                        this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%",
                            l_iPosadavkaMinimum.ToString());

                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                            this.callaza_i_sErrMsg, 1, "", "", "");

                        return;
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                    "CALLAZA_m_PrepocetCasovehoPlanu_03"), 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_PrepocetCasovehoPlanu :: " + ex.Message);
            }
        }

        /// <summary>
        /// Converts one amount into the other currency with the rate in CALLAZA_EKURZ, rounded to
        /// the totals accuracy. "FM" divides and "SM" multiplies: rate 25 turns 1000 into 40 with
        /// "FM" and 40 into 1000 with "SM". A rate of 0 writes 0 in both modes; "FM" skips the
        /// division to do so.
        /// </summary>
        private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena, string callaza_a_sItemIn, string callaza_a_sItemOut)
        {
            try
            {
                decimal l_dKurz = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted);
                decimal l_dVstupCena = 0;
                decimal l_dVystupCena = 0;

                switch (callaza_a_sVstupnaCena)
                {
                    case "FM":
                        l_dVstupCena = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items[callaza_a_sItemIn].CALLAZA_p_ValueConverted);
                        if (l_dKurz != 0)
                        {
                            l_dVystupCena = l_dVstupCena / l_dKurz;
                            l_dVystupCena = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(l_dVystupCena, this.callaza_i_iAccuracy);
                        }

                        this.CALLAZA_p_Items[callaza_a_sItemOut].CALLAZA_p_ValueConverted = l_dVystupCena.ToString();

                        break;
                    case "SM":
                        l_dVstupCena = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items[callaza_a_sItemIn].CALLAZA_p_ValueConverted);
                        l_dVystupCena = l_dVstupCena * l_dKurz;
                        l_dVystupCena = this.CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(l_dVystupCena, this.callaza_i_iAccuracy);

                        this.CALLAZA_p_Items[callaza_a_sItemOut].CALLAZA_p_ValueConverted = l_dVystupCena.ToString();

                        break;
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + ex.Message);
            }
        }

        /// <summary>
        /// Requires the movement date to fall after both the last accounting and the last tax
        /// depreciation posting, by year and month. Each failure appends its message with the
        /// months and years filled in.
        /// </summary>
        private bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage)
        {
            bool l_bUctovnaUvolnena = false;
            bool l_bDanovaUvolnena = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;
            string l_sDalsaChyba = "";
            string l_sDoubleN = "";

            try
            {
                //Ak je kratsi a odpisany rok ako len zvisly (posledny datum uctovania je menejako datum zmeny majetku)
                string l_sDatumNoveho_Pohybu = this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                string l_sNovyCela;
                string l_sNovyMesiac;
                string l_sPoslRok;
                string l_sPoslMesiac;

                // The converted date must start with a four-digit year and a two-digit month. A
                // leading zero is dropped from the month, so "05" becomes "5" while "10" stays.
                l_sNovyCela = l_sDatumNoveho_Pohybu.Substring(0, 4);
                l_sNovyMesiac = l_sDatumNoveho_Pohybu.Substring(4, 2);
                if (l_sNovyMesiac.LastIndexOf("0") == 0)
                {
                    l_sNovyMesiac = l_sNovyMesiac.Replace("0", "");
                }

                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(
                    this.callaza_i_sSelectKontrolaUctovnychOdpisov);

                if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                {
                    l_sPoslRok = l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslUcto"].CALLAZA_p_Value;
                    l_sPoslMesiac = l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslUcto"].CALLAZA_p_Value;

                    // An empty or zero last posting year or month makes that check pass without
                    // comparison.
                    if (l_sPoslMesiac != "" && l_sPoslMesiac != "0" &&
                            l_sPoslRok != "" && l_sPoslRok != "0")
                    {
                        // && binds tighter than ||, so this passes when the year is the same and
                        // the month earlier, or when the year is earlier. Example: last month 5
                        // and movement month 6 of the same year passes; month 5 of the same year
                        // fails.
                        if (l_sPoslRok == l_sNovyCela &&
                            Convert.ToInt16(l_sPoslMesiac) <
                            Convert.ToInt16(l_sNovyMesiac) ||
                            Convert.ToInt16(l_sPoslRok) <
                            Convert.ToInt16(l_sNovyCela))
                        {
                            l_bUctovnaUvolnena = true;

                        }
                        else
                        {
                            l_sDalsaChyba = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                                this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                "CALLAZA_m_KontrolaDatumuOdpisov_01");

                            // The movement month and year fill %par1% and %par2%, the last posting
                            // month and year %par3% and %par4%.
                            l_sDalsaChyba = l_sDalsaChyba.Replace("%par1%", l_sNovyMesiac);
                            l_sDalsaChyba = l_sDalsaChyba.Replace("%par2%", l_sNovyCela);
                            l_sDalsaChyba = l_sDalsaChyba.Replace("%par3%", l_sPoslMesiac);
                            l_sDalsaChyba = l_sDalsaChyba.Replace("%par4%", l_sPoslRok);

                            // The first message is appended with no separator; every later one
                            // gets a blank line in front of it.
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + l_sDoubleN + l_sDalsaChyba;

                            l_sDoubleN = "\r\n\r\n";

                        }
                    }
                    else
                    {//nastavit na TRUE kedze nie je poziadavka na kontrolu datumu
                        l_bUctovnaUvolnena = true;
                    }
                }

                // No row from either select leaves that flag false, so the method fails, with an
                // empty message if no other check failed.
                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(
                    this.callaza_i_sSelectKontrolaDanovychOdpisov);

                if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                {
                    l_sPoslRok = l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslDan"].CALLAZA_p_Value;
                    l_sPoslMesiac = l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslDan"].CALLAZA_p_Value;

                    if (l_sPoslMesiac != "" && l_sPoslMesiac != "0" &&
                            l_sPoslRok != "" && l_sPoslRok != "0")
                    {
                        if (l_sPoslRok == l_sNovyCela &&
                            Convert.ToInt16(l_sPoslMesiac) <
                            Convert.ToInt16(l_sNovyMesiac) ||
                            Convert.ToInt16(l_sPoslRok) <
                            Convert.ToInt16(l_sNovyCela))
                        {
                            l_bDanovaUvolnena = true;

                        }
                        else
                        {
                            l_sDalsaChyba = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                                this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                                "CALLAZA_m_KontrolaDatumuOdpisov_02");

                            l_sDalsaChyba = l_sDalsaChyba.Replace("%par1%", l_sNovyMesiac);
                            l_sDalsaChyba = l_sDalsaChyba.Replace("%par2%", l_sNovyCela);
                            l_sDalsaChyba = l_sDalsaChyba.Replace("%par3%", l_sPoslMesiac);
                            l_sDalsaChyba = l_sDalsaChyba.Replace("%par4%", l_sPoslRok);

                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + l_sDoubleN + l_sDalsaChyba;

                            l_sDoubleN = "\r\n\r\n";
                        }
                    }
                    else
                    {//nastavit na TRUE kedze nie je poziadavka na kontrolu datumu
                        l_bDanovaUvolnena = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov :: " + ex.Message;
            }
            finally
            {
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }


            // Non-short-circuit & of both flags; if either is false, the whole check fails.
            return (l_bUctovnaUvolnena & l_bDanovaUvolnena);
        }

        /// <summary>
        /// Runs the _Archivacia procedure only when CALLAZA_CUP is "3", CALLAZA_HZPO is "Y" and
        /// EUPR1 differs from EUPR2, and passes otherwise. It returns false when the card select
        /// found no rows at load.
        /// </summary>
        private bool CALLAZA_m_ArchivaciaUdajov()
        {
            bool l_bOK = false;
            try
            {
                // An empty card select at load makes every save fail here, with no message.
                if (this.callaza_i_iUdajeKartyCount > 0)
                {
                    //Je "Casovy plan" a je zmena strategie uplatnenia ZP a nieje osetrene v IC
                    if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3" &&
                        this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y" &&
                        this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value != this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value)
                    {
                        System.Collections.ArrayList l_clsInParameters = new System.Collections.ArrayList();
                        l_clsInParameters.Add(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                        l_clsInParameters.Add("1");
                        l_clsInParameters.Add("");
                        // The fourth parameter joins the user signature, the primary key and ''A''
                        // with commas, the A wrapped in doubled single quotes.
                        l_clsInParameters.Add(
                            this.CALLAZA_p_SboCompany.UserSignature + ","
                            + this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ",''A''");

                        CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsResult =
                           this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                           "sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia",
                           l_clsInParameters);

                        if (l_clsResult.CALLAZA_p_IsError)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                l_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            l_bOK = true;
                        }
                    }
                    else
                    {//je 2,3 ale nemenila sa zadana ekonomicka zivotnost
                        l_bOK = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_ArchivaciaUdajov :: " + ex.Message);
            }

            return l_bOK;


        }

        /// <summary>
        /// Sends the changed number of periods to the _ZmenUdaje procedure, under the same
        /// condition as ArchivaciaUdajov. It reruns the card select, whose asset key was
        /// substituted at load, and returns false when it finds no rows, which makes
        /// AktualizujPohyb roll back.
        /// </summary>
        private bool CALLAZA_m_ZmenaUdajov()
        {
            bool l_bOK = false;
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;
            try
            {
                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(
                    this.callaza_i_sDM_SelectUdajeKarty);

                if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                {
                    System.Collections.ArrayList l_clsInParameters = new System.Collections.ArrayList();
                    l_clsInParameters.Add(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                    l_clsInParameters.Add("1");
                    l_clsInParameters.Add(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                    if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3" &&
                        this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y" &&
                        this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value != this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value)
                    {
                        l_clsInParameters.Add("2");
                        // The parameter joins EUPR2, EUPOD and the primary key with semicolons and
                        // ends with A; EUPR2 36 and key 15 give "36;<EUPOD>;15;A".
                        l_clsInParameters.Add(this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_ValueConverted + ";"
                                                + this.CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_ValueConverted + ";"
                                                + this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ";A");

                        CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsResult =
                        this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                        "sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_ZmenUdaje",
                        l_clsInParameters);

                        if (l_clsResult.CALLAZA_p_IsError)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                l_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            l_bOK = true;
                        }
                    }
                    else
                    {
                        l_bOK = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_ZmenaUdajov:: " + ex.Message);
            }
            finally
            {
                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }

            return l_bOK;
        }

        #region HNND


        /// <summary>
        /// Shows or hides the detail amount fields and sets which of them are mandatory. Example:
        /// with CPSP "AA" and CALLAZA_HNND "Y", the detail fields show, EDO hides, and ERDO, ERUO,
        /// EDD, ECV, EMDO, EU1DO and EU2DO become mandatory. With HNND not "Y", only EDO shows and
        /// is mandatory. With any other CPSP, all are optional.
        /// </summary>
        private void CALLAZA_m_HandleHNND(bool callaza_a_bLoad)
        {
            bool l_bDetailVisible = false;

            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                // l_bAA is true only for the exact CPSP value "AA"; visibility changes only then
                // or at load.
                bool l_bAA = this.CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_Value == "AA";

                if (l_bAA | callaza_a_bLoad)
                {
                    if (this.CALLAZA_p_Items["CALLAZA_HNND"].CALLAZA_p_Value == "Y")
                    {
                        l_bDetailVisible = true;
                    }

                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LDD"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EDD"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EDDM"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LCV"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_ECV"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_ECVM"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;

                    // The system currency detail fields follow the same flag only when local and
                    // system currency differ and SM records are enabled.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency &&
                        this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LDDS"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                        ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EDDS"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                        ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EDDSM"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                        ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LCVS"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                        ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_ECVS"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                        ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_ECVSM"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    }

                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_NDO"].CALLAZA_p_SboItem).Visible = !l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_SboItem).Visible = !l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LU1DO"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_NU1DO"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EU1DO"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_LU2DO"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_NU2DO"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                    ((SAPbouiCOM.IItem)this.CALLAZA_p_Items["CALLAZA_EU2DO"].CALLAZA_p_SboItem).Visible = l_bDetailVisible;
                }

                // At load, the mandatory error texts are taken from the label captions, some
                // joined with a second label. Only the false form of this call appears in this
                // class.
                if (callaza_a_bLoad)
                {
                    this.CALLAZA_p_Items["CALLAZA_ERDO"].CALLAZA_p_MandatoryErrMsg =
                        ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LRDO"].CALLAZA_p_SboStaticText).Caption;

                    this.CALLAZA_p_Items["CALLAZA_ERUO"].CALLAZA_p_MandatoryErrMsg =
                        ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LRUO"].CALLAZA_p_SboStaticText).Caption;

                    this.CALLAZA_p_Items["CALLAZA_EDD"].CALLAZA_p_MandatoryErrMsg =
                        ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LDD"].CALLAZA_p_SboStaticText).Caption;

                    this.CALLAZA_p_Items["CALLAZA_ECV"].CALLAZA_p_MandatoryErrMsg =
                        ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LCV"].CALLAZA_p_SboStaticText).Caption;

                    this.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_MandatoryErrMsg =
                        ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LO"].CALLAZA_p_SboStaticText).Caption
                        + " " + ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LMDO"].CALLAZA_p_SboStaticText).Caption;

                    this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_MandatoryErrMsg =
                        ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LO"].CALLAZA_p_SboStaticText).Caption
                        + " " + ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LDALO"].CALLAZA_p_SboStaticText).Caption;

                    this.CALLAZA_p_Items["CALLAZA_EU1DO"].CALLAZA_p_MandatoryErrMsg =
                        ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LU1DO"].CALLAZA_p_SboStaticText).Caption
                        + " " + ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LDALO"].CALLAZA_p_SboStaticText).Caption;

                    this.CALLAZA_p_Items["CALLAZA_EU2DO"].CALLAZA_p_MandatoryErrMsg =
                        ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LU2DO"].CALLAZA_p_SboStaticText).Caption
                        + " " + ((SAPbouiCOM.IStaticText)this.CALLAZA_p_Items["CALLAZA_LDALO"].CALLAZA_p_SboStaticText).Caption;
                }

                // Mandatory flags are set on every call, even when visibility was left unchanged.
                this.CALLAZA_p_Items["CALLAZA_ERDO"].CALLAZA_p_Mandatory = l_bDetailVisible & l_bAA;
                this.CALLAZA_p_Items["CALLAZA_ERUO"].CALLAZA_p_Mandatory = l_bDetailVisible & l_bAA;
                this.CALLAZA_p_Items["CALLAZA_EDD"].CALLAZA_p_Mandatory = l_bDetailVisible & l_bAA;
                this.CALLAZA_p_Items["CALLAZA_ECV"].CALLAZA_p_Mandatory = l_bDetailVisible & l_bAA;
                this.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = l_bDetailVisible & l_bAA;
                this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = l_bAA & !l_bDetailVisible;
                this.CALLAZA_p_Items["CALLAZA_EU1DO"].CALLAZA_p_Mandatory = l_bDetailVisible & l_bAA;
                this.CALLAZA_p_Items["CALLAZA_EU2DO"].CALLAZA_p_Mandatory = l_bDetailVisible & l_bAA;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleHNND: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }
        #endregion HNND

        /// <summary>
        /// Adjusts the movement amount after a document is added ("P") or removed ("V"), then
        /// recalculates the card. Only an unposted movement changes, and the new amount must stay
        /// above 0, otherwise message 01 and a rollback. Example: ESUMA 1000 and a removed document
        /// of 300 write 700; removing 1000 gives 0, so nothing is written and the delete rolls
        /// back.
        /// </summary>
        public void CALLAZA_m_RefreshSumaPohybu(string callaza_a_sZmena)
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;
            decimal l_dSuma = 0;

            try
            {
                if (!this.CALLAZA_m_JeZauctovanieZnizenie(out callaza_i_sErrMsg))
                {
                    switch (callaza_a_sZmena)
                    {
                        case "P":
                            // The added document's amount is looked up by the movement and
                            // document keys and added to ESUMA. Without a parent, movement or
                            // document key, the sum stays 0 and message 01 follows.
                            if (this.CALLAZA_p_ParentFormFDPDM != null && this.CALLAZA_p_IDPohyb != ""
                            && this.callaza_i_sIDDokladu != "")
                            {
                                string l_sSelect = this.callaza_i_sDM_SelectSumaDokladu.Replace(
                                    "callaza_parameter1", this.callaza_i_sIDPohyb);

                                l_sSelect = l_sSelect.Replace(
                                    "callaza_parameter2", this.callaza_i_sIDDokladu);

                                l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSelect);

                                if (l_clsDS.CALLAZA_p_Rows.Count > 0)
                                {
                                    l_dSuma = this.CALLAZA_m_ParseDecimal(
                                        this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) +
                                        this.CALLAZA_m_ParseDecimal(l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);

                                    // A new sum of 0 or less is not written to the items.
                                    if (l_dSuma > 0)
                                    {
                                        this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = l_dSuma.ToString();
                                        this.CALLAZA_m_VypocitajCenu(
                                                    "FM", "CALLAZA_ESUMA", "CALLAZA_ESUMSM");
                                    }
                                }
                            }

                            // The document key is cleared on every "P" call, whether or not the
                            // sum changed.
                            this.CALLAZA_p_IDDokladu = "";

                            break;
                        case "V":
                            l_dSuma = this.CALLAZA_m_ParseDecimal(
                                        this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) -
                                        this.callaza_i_dZmenaSumyPohybu;

                            // For "V", the amount is written only when the result stays above 0.
                            if (l_dSuma > 0)
                            {
                                this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = l_dSuma.ToString();
                                this.CALLAZA_m_VypocitajCenu(
                                            "FM", "CALLAZA_ESUMA", "CALLAZA_ESUMSM");
                            }

                            break;
                    }

                    if (l_dSuma > 0)
                    {
                        // Both the local amount and the converted system amount are written as
                        // additive values.
                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMA", this.callaza_i_sUserTableName,
                                "U_CALLAZA_SUMA", l_dSuma.ToString());

                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMSM", this.callaza_i_sUserTableName,
                            "U_CALLAZA_SUMSM", this.CALLAZA_m_ParseDecimal(
                                this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted).ToString());

                        CALLAZA.Base.Record.CALLAZA_RecordResult l_clsRecordResult = null;

                        int l_iOpakujPar = this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;

                        // An added document updates once, without retry. A removal retries like
                        // AktualizujPohyb; if the failed update ended the transaction, a new one
                        // is opened and the document delete repeated, so both stay in one
                        // transaction.
                        if (callaza_a_sZmena == "P")
                        {
                            l_clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                 this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                 null, this.CALLAZA_p_AdditiveValues);
                        }
                        else
                        {
                            while (l_iOpakujPar > 0)
                            {
                                if (!this.CALLAZA_p_SboCompany.InTransaction)
                                {
                                    this.CALLAZA_p_SboCompany.StartTransaction();

                                    this.CALLAZA_m_DeleteDoklad(
                                    this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),
                                    this.CALLAZA_m_ParseInt(this.callaza_i_sIdentifikatorMDOK));
                                }

                                l_clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                 this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                 null, this.CALLAZA_p_AdditiveValues);

                                if (l_clsRecordResult.CALLAZA_p_IsError &&
                                        l_clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                {
                                    l_iOpakujPar--;
                                    System.Threading.Thread.Sleep(
                                        (this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - l_iOpakujPar) * 2000);
                                }
                                else
                                {
                                    l_iOpakujPar = 0;
                                }
                            }
                        }

                        // Cleared after the update so these values are not reused.
                        this.CALLAZA_p_AdditiveValues.Clear();

                        if (l_clsRecordResult.CALLAZA_p_IsError)
                        {
                            if (this.CALLAZA_p_SboCompany.InTransaction)
                            {
                                this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                            }
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                this.CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu MPOH:: " +
                                l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            // After the write, the card is recalculated with "Y". VypocetNaKarte
                            // opens a transaction when none is open, which is committed on success
                            // or rolled back on error.
                            CALLAZA.Base.StoredProcs.CALLAZA_ResultSP l_clsSP =
                                this.CALLAZA_m_VypocetNaKarte(
                                this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");

                            if (l_clsSP.CALLAZA_p_IsError)
                            {
                                if (this.CALLAZA_p_SboCompany.InTransaction)
                                {
                                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                                }

                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                    l_clsSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                            }
                            else if (this.CALLAZA_p_SboCompany.InTransaction)
                            {
                                this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                            }
                        }

                        // The form returns to OK mode after the write, whether or not it
                        // succeeded.
                        this.CALLAZA_m_ModeOk();
                    }
                    else
                    {
                        if (this.CALLAZA_p_SboCompany.InTransaction)
                        {
                            this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                        }

                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                            this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName,
                            "CALLAZA_m_RefreshSumaPohybu_01");

                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                            callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    // A posted movement keeps its amount, and the stored removal amount is reset
                    // to 0.
                    callaza_i_dZmenaSumyPohybu = 0;
                }
            }
            catch (System.Exception ex)
            {
                // An exception rolls back any open transaction before rethrowing, so the finally
                // commit finds none.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }

                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu :: " + ex.Message);
            }
            finally
            {
                // Any transaction still open at the end is committed, not rolled back. This
                // includes the one opened by CALLAZA_m_VymazDoklad.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                }

                if (l_clsDS != null)
                {
                    l_clsDS.Dispose();
                }
            }
        }

        #endregion
    }
}
