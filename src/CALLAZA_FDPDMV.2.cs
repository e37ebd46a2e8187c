/*
 * Drives an SAP Business One add-on form that is opened from a CALLAZA_FDPDM or CALLAZA_FDPPM
 * parent. The form creates or edits one movement row in the CALLAZA_MPOH user table for the
 * CALLAZA_MEM record named by the first foreign key item, and then posts, reverses or deletes that
 * row. The constructor looks at the parent's type and loads every SQL template from the XML source
 * by index. Later methods fill the "callaza_parameter…" placeholders with keys, dates and account
 * values by plain string replacement. Saving runs a chain of date, account and depreciation checks
 * and then updates both tables inside a DI API transaction, retrying when needed. Posting builds
 * up to two journal entries, one for the total price and one for the residual price, and then
 * flags the row as posted. Reversal posts negated entries, copies the row by stored procedure and
 * deletes it. After every change that succeeds, the parent form is refreshed.
 */
using CALLAZA.Base;
using SAPbouiCOM;
using System;
using System.Collections;
using System.Data;
using System.Threading;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using SAPbobsCOM;

namespace CALLAZA.MAJETOK
{
	public partial class CALLAZA_FDPDMV : CALLAZA_Form
    {
        #region Constructors

        /// <summary>
        /// Every SQL template field starts as an empty string and is filled only by
        /// CALLAZA_m_SettingFormSelects. For a parent of any other type, or no parent at all, the
        /// templates stay empty, and every later Replace on them produces an empty query. The
        /// add-on is stored before the memo texts and the admin-info query are read, because
        /// CALLAZA_p_AddOn and CALLAZA_p_Bussiness both go through callaza_i_clsAddOn.
        /// </summary>
        public CALLAZA_FDPDMV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sErrMsg = string.Empty;
            // This flag is the only argument given to the stored procedure behind
            // CALLAZA_m_GetInventarneCislo. Its result becomes Reference2 on every journal line
            // and the U_CALLAZA_IDOK value written when the row is flagged as posted.
            callaza_i_sMajetok_Flag = "I";
            callaza_i_sInternyDoklad = "";
            // CALLAZA_MPOH is the table that holds the movement row behind the primary key item.
            // Record establish, update and delete, and the close handler all target it. The
            // foreign table below is updated once per save, keyed by the first foreign key item.
            callaza_i_sUserTableName = "CALLAZA_MPOH";
            callaza_i_sUserTableNameForeign = "CALLAZA_MEM";
            // This field holds the Col3 value of the last data row clicked in CALLAZA_MDOK. Until
            // a row is clicked it stays the empty string set here, and CALLAZA_m_VymazDoklad
            // parses whatever it holds as the document id to delete.
            callaza_i_sIdentifikatorMDOK = "";
            callaza_i_sIDMajetok = "";
            callaza_i_sIDPohyb = "";
            // The total price is kept as the converted text of CALLAZA_ECM. A value that parses to
            // zero makes the posting button skip journal entries entirely. It also makes
            // CALLAZA_m_UctyMandatory lift the mandatory flag on the four account fields.
            callaza_i_sDM_CelkovaCena = "";
            callaza_i_sZaradenieMD = "";
            callaza_i_sZaradenieMDFormat = "";
            callaza_i_sValueOfAccount = "";
            // The press handler resets this field to true before each button; a failed save of
            // button "1" sets it to false. The after-action handler reads it to decide whether to
            // stop the event and put the form back into update mode.
            callaza_i_bBubbleEvent = true;
            // Each row starts with the UID of the matrix it belongs to. The array is passed by
            // reference to the business helpers that add currency-code columns to CALLAZA_MDOK and
            // CALLAZA_MDOKP and that switch column visibility in CALLAZA_m_LoadForm.
            callaza_i_aCols = new string[,]
            {
                {"CALLAZA_MDOK", "Col92", "Col93", "S", ""},
                {"CALLAZA_MDOK", "Col102", "Col103", "S", ""},
                {"CALLAZA_MDOKP", "Col192", "Col193", "S", ""}
            };
            callaza_i_sDM_SelectVyradenie = "";
            callaza_i_sDM_SelectKontrolaVyradenia = "";
            callaza_i_sDM_SelectSatusVyradenie = "";
            callaza_i_sDM_SelectDoklady = "";
            callaza_i_sDM_SelectPolozky = "";
            callaza_i_sDM_SelectPorovnanieCeny = "";
            callaza_i_sDM_SelectCenyMajetku = "";
            callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia = "";
            callaza_i_sDM_SelectKontrolaDatumuVyradenia = "";
            callaza_i_sDM_SelectKontrolaUctovnychOdpisov = "";
            callaza_i_sDM_SelectKontrolaDatumuDanovychOdpisov = "";
            callaza_i_sDM_SelectMaximalnyDatumPohybov = "";
            callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = "";
            callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = "";
            callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
            callaza_i_sSelectKontrolaTU = "";
            callaza_i_sSelectZaradenieUcty = "";
            callaza_i_sSelectZostatkovaCenaPomerna = "";
            callaza_i_sInsertRozpisUctovaniaNaStrediska01 = "";
            callaza_i_sInsertRozpisUctovaniaNaStrediska02 = "";
            callaza_i_sDeleteRozpisUctovaniaNaStrediska = "";
            callaza_i_sDM_SelectPredkontaciaPredaj = "";
            callaza_i_sDM_SelectPredkontaciaLikvidacia = "";
            callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod = "";
            callaza_i_sDM_SelectPredkontaciaDarovanie = "";
            callaza_i_sDM_SelectPredkontaciaVecnyVklad = "";
            callaza_i_sDM_SelectPredkontaciaMankoSkody = "";
            callaza_i_sDM_SelectPredkontaciaSkody = "";
            callaza_i_sDM_SelectPredkontaciaDelimRestitucie = "";
            callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie = "";
            callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho = "";
            callaza_i_sDM_SelectUctovnaOsnova = "";

            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The two memo texts come from the language resources for this form. The first
            // prefixes the memo of the total-price entry and its lines, the second that of the
            // residual-price entry. During reversal a third text is put in front of both.
            callaza_i_sMemoJE1 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMV_01");
            callaza_i_sMemoJE2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMV_02");

            // Both helpers decide by the exact full type name of CALLAZA_p_ParentObject, so a
            // subclass of either parent form matches neither case.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();

            string strRateAccuracy = "";
            // int.Parse throws when the admin value is not a whole number, and such an exception
            // escapes the constructor, so the form object is never built.
            CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref strRateAccuracy);
            callaza_i_iRateAccuracy = int.Parse(strRateAccuracy);

            callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;

            // This accuracy drives the rounding in CALLAZA_m_VypocitajCenu and the formatting of
            // the currency-code columns that are added to both matrices.
            callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        /// <summary>
        /// Stores a typed reference to the parent form in one of two fields. At most one of them is
        /// ever set, and for a null or unknown parent both stay null. Nearly every later method
        /// tests CALLAZA_p_ParentFormFDPDM first and falls back to CALLAZA_p_ParentFormFDPPM, so
        /// the FDPDM parent wins wherever both checks appear.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    // Drzba majetku na karte majetku
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                        break;

                    // Drzba majetku priamo na pracovisku
                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
                        callaza_i_clsFDPPM = (CALLAZA_FDPPM)CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the SQL template fields by their index in this form's XML source. The same
        /// templates serve both parent types, and no query is run here. The placeholders left in
        /// each template are replaced later, usually into a local copy, but in a few places into
        /// the field itself.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    // Drzba majetku na karte majetku + drzba majetku priamo na pracovisku
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
                        callaza_i_sDM_SelectVyradenie =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                        callaza_i_sDM_SelectSatusVyradenie =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                        callaza_i_sDM_SelectDoklady =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
                        callaza_i_sDM_SelectPolozky =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                        callaza_i_sDM_SelectPorovnanieCeny =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
                        callaza_i_sDM_SelectCenyMajetku =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                        callaza_i_sDM_SelectKontrolaDatumuDanovychOdpisov =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
                        callaza_i_sDM_SelectKontrolaUctovnychOdpisov =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
                        callaza_i_sDM_SelectPredkontaciaPredaj =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
                        callaza_i_sDM_SelectPredkontaciaLikvidacia =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
                        callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
                        callaza_i_sDM_SelectPredkontaciaDarovanie =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
                        callaza_i_sDM_SelectPredkontaciaVecnyVklad =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
                        callaza_i_sDM_SelectPredkontaciaMankoSkody =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
                        callaza_i_sDM_SelectPredkontaciaSkody =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 17);
                        callaza_i_sDM_SelectPredkontaciaDelimRestitucie =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
                        callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);
                        callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 20);
                        callaza_i_sDM_SelectKontrolaVyradenia =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);
                        callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 22);
                        callaza_i_sDM_SelectKontrolaDatumuVyradenia =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 23);
                        callaza_i_sDM_SelectMaximalnyDatumPohybov =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 24);
                        callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 26);
                        callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 27);
                        callaza_i_sDM_SelectAcctCodePreSegmentovane =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 25);
                        callaza_i_sSelectKontrolaTU =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 28);
                        callaza_i_sSelectZaradenieUcty =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 29);
                        callaza_i_sSelectZostatkovaCenaPomerna =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 30);
                        callaza_i_sInsertRozpisUctovaniaNaStrediska01 =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 31);
                        callaza_i_sInsertRozpisUctovaniaNaStrediska02 =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 32);
                        callaza_i_sDeleteRozpisUctovaniaNaStrediska =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 33);

                        // The chart-of-accounts query is the only one read from another source
                        // file: index 1 of the CALLAZA_FZUO SQL file, built from the add-on's
                        // directory path and extension. CALLAZA_m_HandleUcet fills its placeholder
                        // with a template account value and accepts the result only when exactly
                        // one row comes back.
                        callaza_i_sDM_SelectUctovnaOsnova =
                            CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
                                CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_FZUO" +
                                CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);

                        break;
                }
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The add-on passed to the constructor. CALLAZA_p_Bussiness, the currency settings and the
        /// retry count are all read through it.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// These stay null unless the parent object had the matching type. Callers check both for
        /// null before they use either.
        /// </summary>
        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get { return callaza_i_clsFDPDM; }
        }

        public CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
        {
            get { return callaza_i_clsFDPPM; }
        }

        /// <summary>
        /// CALLAZA_m_HandleValueOfAccount sets the matching one of these four flags to true just
        /// before it opens CALLAZA_FZUO with this form as parent, which lets the opened form tell
        /// which posting-template button started it. This file only ever sets them to true.
        /// </summary>
        public bool CALLAZA_p_PressedVyradenieUctujMD
        {
            set { callaza_i_bPressed_VyradenieUctujMD = value; }
            get { return callaza_i_bPressed_VyradenieUctujMD; }
        }

        public bool CALLAZA_p_PressedVyradenieUctujDAL
        {
            set { callaza_i_bPressed_VyradenieUctujDAL = value; }
            get { return callaza_i_bPressed_VyradenieUctujDAL; }
        }

        public bool CALLAZA_p_PressedOdpisyUctujMD
        {
            set { callaza_i_bPressed_OdpisyUctujMD = value; }
            get { return callaza_i_bPressed_OdpisyUctujMD; }
        }

        public bool CALLAZA_p_PressedOdpisyUctujDAL
        {
            set { callaza_i_bPressed_OdpisyUctujDAL = value; }
            get { return callaza_i_bPressed_OdpisyUctujDAL; }
        }

        /// <summary>
        /// This holds the template value (CALLAZA_EUP1 to CALLAZA_EUP4) of the posting button that
        /// was pressed. An empty value stops CALLAZA_m_HandleValueOfAccount from opening the
        /// account chooser at all.
        /// </summary>
        public string CALLAZA_p_ValueOfAccount
        {
            set { callaza_i_sValueOfAccount = value; }
            get { return callaza_i_sValueOfAccount; }
        }

        /// <summary>
        /// Set to true by CALLAZA_m_PridajDoklad just before CALLAZA_FZDOK opens, at the same time
        /// as the movement id is copied from the primary key.
        /// </summary>
        public bool CALLAZA_p_PressedPridajDoklad
        {
            set { callaza_i_bPressedPridajDoklad = value; }
            get { return callaza_i_bPressedPridajDoklad; }
        }

        public string CALLAZA_p_IDMajetok
        {
            set { callaza_i_sIDMajetok = value; }
            get { return callaza_i_sIDMajetok; }
        }

        /// <summary>
        /// The movement id comes from the parent in CALLAZA_m_LoadVyradenie, or from the primary
        /// key after a save or before a document is added. While it is empty,
        /// CALLAZA_m_RefreshDoklady does nothing and CALLAZA_m_OverenieDatumovPohybov substitutes
        /// -1 in its query.
        /// </summary>
        public string CALLAZA_p_IDPohyb
        {
            set { callaza_i_sIDPohyb = value; }
            get { return callaza_i_sIDPohyb; }
        }

        public string CALLAZA_p_MemoJE1
        {
            get { return callaza_i_sMemoJE1; }
        }

        public string CALLAZA_p_MemoJE2
        {
            get { return callaza_i_sMemoJE2; }
        }

        /// <summary>
        /// The converted value of the date field CALLAZA_EDVM. CALLAZA_m_DatumUplatnenia reads its
        /// first six characters as year and month, and several templates receive it as plain text,
        /// so its converted format must stay stable.
        /// </summary>
        public string CALLAZA_p_DatumPohybu
        {
            get { return CALLAZA_p_Items.Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted; }
        }

        /// <summary>
        /// True only when both CALLAZA_EUP3 and CALLAZA_EUP4 hold a template value, as set by
        /// CALLAZA_m_NastavZauctovanie. It gates the whole residual-price entry and the
        /// per-cost-centre split.
        /// </summary>
        public bool CALLAZA_p_ZauctujZostatkovuCenu
        {
            get { return callaza_i_bZauctujZostatkovuCenu; }
        }

        #endregion Properties

        #region Protected Methods
        // LOAD - UDALOST
        
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Items, visibility and form mode are set up before the base load handler runs.
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        // CLOSE - ZRUSENIE VYRADENIA
        
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // A row that was only established by CALLAZA_m_LoadAktivaciaVyradenie and never saved
            // is deleted on close, so cancelling a new movement leaves no row in CALLAZA_MPOH.
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        // BUTTON CLICK - UDALOST

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Reset for every press, so a failure recorded for an earlier click of "1" cannot
            // block a later one.
            callaza_i_bBubbleEvent = true;

            try
            {
                switch (pVal.ItemUID)
                {
                    case "1": // tlacidlo Potvrdit vyradenie
                        // The save runs only when the form is in update mode; in any other mode
                        // button "1" passes straight through. A failed CALLAZA_m_AktualizujPohyb
                        // records false, and the after-action handler uses that to keep the form
                        // editable.
                        if ((pVal.FormMode == (int) BoFormMode.fm_UPDATE_MODE) && (!CALLAZA_m_AktualizujPohyb()))
                        {
                            callaza_i_bBubbleEvent = false;
                        }

                        break;

                    case "CALLAZA_BVP": // tlacidlo Vymazat vyradenie
                        CALLAZA_m_VymazPohyb();
                        break;

                    case "CALLAZA_BPD": // tlacidlo Pridaj doklad
                        CALLAZA_m_PridajDoklad();
                        break;

                    case "CALLAZA_BVD": // tlacidlo Vymaz doklad
                        CALLAZA_m_VymazDoklad();
                        break;

                    case "CALLAZA_BMD": // tlacidlo Uctuj vyradenie MD
                    case "CALLAZA_BDAL": // tlacidlo Uctuj vyradenie DAL
                    case "CALLAZA_BPMD": // tlacidlo Uctuj odpisy MD
                    case "CALLAZA_BPDL": // tlacidlo Uctuj odpisy DAL
                        // All four posting-template buttons share one handler, which opens the
                        // account chooser when the button's template is filled. The form is then
                        // put into update mode, so an account chosen there is saved by the next
                        // press of "1".
                        CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
                        CALLAZA_m_ModeUpdate();
                        break;

                    case "CALLAZA_BZP": // tlacidlo Zauctuj pohyb
                        // Posting requires OK mode, which means everything is saved. With a total
                        // price of zero no journal entry is built: CALLAZA_m_SpracujZauctovanie is
                        // called directly with every costing and project flag false, series 0, no
                        // references and the date from CALLAZA_EDVM, so only the posted flags are
                        // written. A non-zero price goes through the checks in
                        // CALLAZA_m_ZauctujPohyb.
                        if (pVal.FormMode == (int) BoFormMode.fm_OK_MODE)
                        {
                            if (CALLAZA_m_ParseDecimal(callaza_i_sDM_CelkovaCena) != 0)
                                CALLAZA_m_ZauctujPohyb();
                            else
                                CALLAZA_m_SpracujZauctovanie(false, false, false, false, "", false, false, false, false, "", false, 0, CALLAZA_p_Items.Item("CALLAZA_EDVM").CALLAZA_m_ValueDateConverted(true), "");
                        }
                        else
                        {
                            CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        }
                        break;

                    case "CALLAZA_HPOCZ":
                    case "CALLAZA_HPUO":
                    case "CALLAZA_HPCDO":
                        // Clicking these check items only marks them as changed, so their current
                        // value is included in the next record update even though no validate
                        // event fires for them.
                        CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
                        break;

                    case "CALLAZA_BSP": // tlacidlo Storno
                        // Reversal is checked and prepared in CALLAZA_m_StornoPohybu. The actual
                        // negated entries come from CALLAZA_FDPUCV, opened with its storno flag
                        // set.
                        CALLAZA_m_StornoPohybu();
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception from the handlers above is shown as a message and goes no further.
                // The base handler in finally still runs and sets BubbleEvent itself.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message);
            }
            finally
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // BubbleEvent defaults to true, so every item other than a failed "1" continues into
            // the base handler unchanged.
            BubbleEvent = true;

            // Only for "1" after a failed save, when the form reports OK mode: bubbling stops and
            // the form goes back to update mode. The user can then correct the input and press "1"
            // again, and the base after-action handler is skipped for this event.
            if (pVal.ItemUID == "1" && !callaza_i_bBubbleEvent && pVal.FormMode == (int) BoFormMode.fm_OK_MODE)
            {
                BubbleEvent = false;
                CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
            }

            if (BubbleEvent)
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Row 0 is the title row, so only a click on a data row of CALLAZA_MDOK reloads the
            // item matrix. Its Col3 value is kept in callaza_i_sIdentifikatorMDOK as the document
            // that "CALLAZA_BVD" will delete.
            if (((pVal.ItemUID == "CALLAZA_MDOK") && (pVal.Row > 0)))
            {
                CALLAZA_Matrix callaza_l_Matrix = CALLAZA_p_Matrixes.Item("CALLAZA_MDOKP");
                callaza_l_Matrix.CALLAZA_m_Clear();

                CALLAZA_p_SboForm.Freeze(true);

                // priram stlpec v matici vyberiem Identifikator, ktory je v matici CALLAZA_MDOK
                // na zaklade ID doklady vyberiem pre nu jednu z poloziek
                callaza_i_sIdentifikatorMDOK = CALLAZA_p_Matrixes.Item("CALLAZA_MDOK").CALLAZA_m_GetCellValue("Col3", pVal.Row);

                // The items query takes two values: the document id of the clicked row and the
                // current movement id. Both are placed into the SQL text as they are.
                string strSelect = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", callaza_i_sIdentifikatorMDOK);
                strSelect = strSelect.Replace("callaza_parameter2", CALLAZA_p_IDPohyb);

                callaza_l_Matrix.CALLAZA_m_SetMatrixFromDataSupply(strSelect);

                // The currency-code columns have to be added again after each reload, because the
                // matrix was cleared and refilled from the data supply.
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

                callaza_l_Matrix.CALLAZA_m_SelectionModeAuto();

                callaza_l_Matrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Entering a price in one currency recomputes the same price in the other currency
            // through the exchange rate in CALLAZA_EKURZ. This happens only when the user actually
            // changed the value.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_EPCM":
                    if (pVal.ItemChanged)
                        CALLAZA_m_VypocitajCenu("FM");
                    break;

                case "CALLAZA_EPCMSM":
                    if (pVal.ItemChanged)
                        CALLAZA_m_VypocitajCenu("SM");
                    break;
            }

            // Every validated item is marked as changed whether or not its value differs, so it
            // joins the item list written by the next record update.
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // UDALOSTI Z FORMULARA
            if (pVal.ItemUID == "CALLAZA_CSVM")
            {
                // spracuj Sposob vyradenia majetku
                CALLAZA_m_HandleComboCSVM();
            }

            // Every combo selection marks its item as changed, so it is written on the next save.
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion Protected Methods

        #region Private Methods

        // ZOBRAZENIE FORMULARA

        private void CALLAZA_m_LoadForm()
        {
            // The branch depends on the parent's activation flag. When it is set, a new
            // CALLAZA_MPOH row is created and filled with prices. Otherwise the existing movement
            // is loaded and controls are locked as its posted state requires. Shared steps follow:
            // account templates, country-specific check items, system-currency fields and the
            // final form mode.
            try
            {
                // vybrane toolbar icony
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // The activation flag is read from whichever parent exists, and the FDPDM parent
                // takes precedence.
                bool callaza_l_bAktivujPohybVyradenie = false;

                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_bAktivujPohybVyradenie = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybVyradenie;
                }
                else if (CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_bAktivujPohybVyradenie = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybVyradenie;
                }

                // The parent's flag is reset right after the new row is established, so the next
                // opening from that parent loads the saved movement instead of creating another
                // one.
                if (callaza_l_bAktivujPohybVyradenie)
                {
                    // aktivacia vyradenia
                    CALLAZA_m_LoadAktivaciaVyradenie();

                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybVyradenie = false;
                    }
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybVyradenie = false;
                    }
                }
                else
                {
                    // nacitaj polozky z pohybu
                    CALLAZA_m_LoadVyradenie();

                    // nastav editovatelnost pre polozky v zavislosti od zauctovania
                    CALLAZA_m_SetItemsEnableZauctovane();

                    // nemozem prepocitat odpisy v sucasnej verzii AddOn-u
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);

                    // For an existing movement, CALLAZA_HPCDO stays editable only while it already
                    // holds "Y". CALLAZA_HPUO is always disabled here.
                    if (CALLAZA_p_Items.Item("CALLAZA_HPCDO").CALLAZA_p_Value != "Y")
                    {
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HPCDO", false);
                    }
                }

                // The first foreign key item holds the CALLAZA_MEM key. Every query about the
                // parent record, the recalculation procedure and both delete procedures take it
                // from here.
                callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value;

                // The placeholder is replaced in the field itself. The first load consumes it, and
                // any later use runs the same query with the same id.
                callaza_i_sSelectZaradenieUcty = callaza_i_sSelectZaradenieUcty.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                DataTable mydt = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectZaradenieUcty);

                // The placement account and its formatted form are taken only when exactly one row
                // comes back. Otherwise both stay empty, and CALLAZA_m_HandleUcet then looks up
                // CALLAZA_EDAL from the chart of accounts instead.
                if (mydt.Rows.Count == 1)
                {
                    callaza_i_sZaradenieMD = mydt.Rows[0]["U_CALLAZA_MD"].ToString();
                    callaza_i_sZaradenieMDFormat = mydt.Rows[0]["U_CALLAZA_MD_Format"].ToString();
                }

                // Account fields are prefilled only for a new movement, after the placement
                // account is known, because CALLAZA_m_HandleUcet may copy that account into
                // CALLAZA_EDAL1 and CALLAZA_EDAL.
                if (callaza_l_bAktivujPohybVyradenie)
                {
                    CALLAZA_m_HandleUcet();
                }

                // With the "CZ" country requirement, CALLAZA_HPOCZ is shown only when the parent's
                // CALLAZA_COM is not "C", and for a new movement it is marked as changed so its
                // default is saved. With any other requirement, or with no parent, it stays
                // hidden.
                if (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ")
                {
                    CALLAZA_p_Items.Item("CALLAZA_HPOCZ").CALLAZA_p_SboItem.Visible = false;

                    if ((CALLAZA_p_ParentFormFDPDM != null)
                        && (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_COM").CALLAZA_p_Value != "C"))
                    {
                        CALLAZA_p_Items.Item("CALLAZA_HPOCZ").CALLAZA_p_SboItem.Visible = true;
                    }

                    if ((CALLAZA_p_ParentFormFDPPM != null)
                        && (CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_COM").CALLAZA_p_Value != "C"))
                    {
                        CALLAZA_p_Items.Item("CALLAZA_HPOCZ").CALLAZA_p_SboItem.Visible = true;
                    }

                    if (callaza_l_bAktivujPohybVyradenie)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_HPOCZ").CALLAZA_p_ValueChanged = true;
                    }
                }
                else
                {
                    CALLAZA_p_Items.Item("CALLAZA_HPOCZ").CALLAZA_p_SboItem.Visible = false;
                }

                // The system-currency price fields, the rate and the matching matrix columns
                // appear only when local and system currency differ and system-currency records
                // are enabled. The currency labels are then set to the system currency code.
                if ((CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency)
                    && (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM))
                {
                    CALLAZA_p_Items.Item("CALLAZA_LCMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_ECMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNCMS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNCMS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    CALLAZA_p_Items.Item("CALLAZA_LZCMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNZCS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNZCS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    CALLAZA_p_Items.Item("CALLAZA_LPCMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EPCMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNPCS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.Item("CALLAZA_EMNPCS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_SboItem.Visible = true;

                    CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 80);
                    
                }
                else
                {
                    // Otherwise the system-currency matrix columns are hidden through the same
                    // helper with the visibility flag false.
                    CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
                }

                // CALLAZA_m_HandlePCDO decides whether CALLAZA_HPCDO is visible. For a new
                // movement the item is marked as changed so its value reaches the first save.
                CALLAZA_m_HandlePCDO();
                if (callaza_l_bAktivujPohybVyradenie)
                {
                    CALLAZA_p_Items.Item("CALLAZA_HPCDO").CALLAZA_p_ValueChanged = true;
                }

                // Update mode is chosen when CALLAZA_EINVR is not "0" and CALLAZA_EINVRA is not
                // "Y", so pressing "1" runs the save right away. CALLAZA_m_AktualizujPohyb writes
                // U_CALLAZA_INVRA = "Y" under a similar test that compares CALLAZA_EINVR with ""
                // rather than "0".
                if ((CALLAZA_p_Items.Item("CALLAZA_EINVR").CALLAZA_p_Value != "0")
                    && (CALLAZA_p_Items.Item("CALLAZA_EINVRA").CALLAZA_p_Value != "Y"))
                {
                    CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
                }
                else
                {
                    CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                }
            }
            catch (Exception e)
            {
                // Load errors are rethrown with the form and method name in front, so the form
                // load event reports where the failure happened.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + e.Message);
            }
        }

        private void CALLAZA_m_LoadAktivaciaVyradenie()
        {
            // Creates the CALLAZA_MPOH row for a new movement and shows the parent record's
            // current prices. The id and CALLAZA_EIC are copied from the parent first, so they are
            // part of what the form's data process establishes.
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                    CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                }
                else if (CALLAZA_p_ParentFormFDPPM != null)
                {
                    CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok;
                    CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                }

                // vytvorm zaznam v DB
                string callaza_l_sUserTablePrimaryKey = "";
                // RecordEstablish inserts the row and returns its key. The additive values are
                // consumed and then cleared, so nothing queued here leaks into the next update.
                CALLAZA_RecordResult callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName,
                                                                                                      out callaza_l_sUserTablePrimaryKey,
                                                                                                      null,
                                                                                                      CALLAZA_p_AdditiveValues);
                CALLAZA_p_AdditiveValues.Clear();

                // When establishing fails, the description is shown and the primary key item stays
                // as it was. No prices are loaded in that case.
                if (!callaza_l_clsRecordResult.CALLAZA_p_IsError)
                {
                    // Once the new key is in the primary key item, later saves, the close
                    // handler's delete and the posting code all target the new row.
                    CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sUserTablePrimaryKey;


                    // nacitaj pohyby pre dany majetok
                    string callaza_saSelect =
                        callaza_i_sDM_SelectCenyMajetku.Replace("callaza_parameter",
                                                            CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    // Prices are taken only from the first row. If the query returns nothing, the
                    // price fields and the cached total and residual prices keep their earlier
                    // values.
                    callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_saSelect);

                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                    {
                        CALLAZA_Row callaza_l_clsFirstRow = callaza_l_clsDataSupply.CALLAZA_p_Rows[0];

                        CALLAZA_p_Items.Item("CALLAZA_ECM").CALLAZA_p_ValueConverted =
                            callaza_l_clsFirstRow.CALLAZA_p_Columns["CALLAZA_ECM"].CALLAZA_p_Value;
                        // The total price is cached from the item's converted text rather than
                        // from the raw column, so it has the same format that
                        // CALLAZA_m_ParseDecimal and CALLAZA_m_ParseDouble read later.
                        callaza_i_sDM_CelkovaCena = CALLAZA_p_Items.Item("CALLAZA_ECM").CALLAZA_p_ValueConverted;

                        CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted =
                            callaza_l_clsFirstRow.CALLAZA_p_Columns["CALLAZA_EZCM"].CALLAZA_p_Value;
                        // The residual price is cached as a double. It is the amount of the
                        // residual entry's balancing line and the value that
                        // CALLAZA_m_KontrolaZostatkovejCeny requires to be at least zero.
                        callaza_i_dZostCena = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted);

                        // The local-currency labels are set to the company's local currency code,
                        // whatever the parent shows.
                        CALLAZA_p_Items.Item("CALLAZA_EMNCM").CALLAZA_p_Value =
                            CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        CALLAZA_p_Items.Item("CALLAZA_ECMSM").CALLAZA_p_ValueConverted =
                            callaza_l_clsFirstRow.CALLAZA_p_Columns["CALLAZA_ECMSM"].CALLAZA_p_Value;

                        CALLAZA_p_Items.Item("CALLAZA_EMNZC").CALLAZA_p_Value =
                            CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                        CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted =
                            callaza_l_clsFirstRow.CALLAZA_p_Columns["CALLAZA_EZCMSM"].CALLAZA_p_Value;

                        CALLAZA_p_Items.Item("CALLAZA_EMNPC").CALLAZA_p_Value =
                            CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                        CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted =
                            callaza_l_clsFirstRow.CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                }

                return;
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadAktivaciaVyradenie :: " + e.Message);
            }
            finally
            {
                // The data supply is disposed on every path, including after an error.
                callaza_l_clsDataSupply?.Dispose();
            }
        }

        private void CALLAZA_m_LoadVyradenie()
        {
            try
            {
                string callaza_l_sSelect = "";

                // The movement id is taken from the parent and kept in CALLAZA_p_IDPohyb before
                // the query is built. CALLAZA_m_RefreshDoklady and the document queries read it
                // from there.
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
                    callaza_l_sSelect = callaza_i_sDM_SelectVyradenie.Replace("callaza_parameter1", CALLAZA_p_IDPohyb);
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
                }
                else if (CALLAZA_p_ParentFormFDPPM != null)
                {
                    CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDPohyb;
                    callaza_l_sSelect = callaza_i_sDM_SelectVyradenie.Replace("callaza_parameter1", CALLAZA_p_IDPohyb);
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
                }

                // All bound items are filled from the single record that this query returns.
                CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sSelect);

                // Passing true keeps the stored account fields. In this mode the combo handler
                // only applies the template, the button states and the mandatory flags, and does
                // not clear the accounts or look them up again.
                CALLAZA_m_HandleComboCSVM(true);

                CALLAZA_m_RefreshDoklady();

                CALLAZA_m_VyplnSablonuPredkontacie(CALLAZA_p_Items.Item("CALLAZA_CSVM").CALLAZA_p_Value);

                // The cached prices are read after the items are filled, so they reflect the saved
                // row and not the parent record's current values.
                callaza_i_sDM_CelkovaCena = CALLAZA_p_Items.Item("CALLAZA_ECM").CALLAZA_p_ValueConverted;
                callaza_i_dZostCena = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string callaza_l_sInventarneCislo = "";

            try
            {
                CALLAZA_StoredProc callaza_l_clsSp = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_l_aParams = new ArrayList {callaza_a_sDM_Flag};
                // Runs the add-on's "_GetINVCislo" procedure, whose name is built from the
                // namespace prefix and the add-on code, with the flag as its only parameter.
                CALLAZA_ResultSP callaza_l_resultSp = callaza_l_clsSp.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace +
                                                                  CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo",
                                                                  callaza_l_aParams);

                if ((!callaza_l_resultSp.CALLAZA_p_IsError) && (!callaza_l_resultSp.CALLAZA_p_IsResultTableNullRows))
                {
                    // The number is read from the third column of the first result row. On an
                    // error or an empty result the description is shown and "" is returned, so the
                    // journal lines and U_CALLAZA_IDOK get an empty internal reference.
                    callaza_l_sInventarneCislo = callaza_l_resultSp.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_resultSp.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + e.Message);
            }

            return callaza_l_sInventarneCislo;
        }

        private void CALLAZA_m_DeleteVyradenie(int callaza_a_iPohybID, int callaza_a_iMajetokID)
        {
            try
            {
                // Deletes the movement through a stored procedure and recalculates the parent
                // record, both in one DI API transaction. A failure in either step throws and
                // rolls back.
                CALLAZA_StoredProc callaza_l_clsSp = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_l_aParams = new ArrayList {callaza_a_iPohybID, callaza_a_iMajetokID};

                // When a transaction is already open, for example the one started by
                // CALLAZA_m_SpracujZauctovanie for a reversal, this method joins it. Its commit
                // then also commits everything the caller did since that transaction began.
                if (!CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.StartTransaction();
                }

                CALLAZA_ResultSP callaza_l_resultSp = callaza_l_clsSp.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace +
                                                                  CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteVyradenieDM",
                                                                  callaza_l_aParams);

                if (!callaza_l_resultSp.CALLAZA_p_IsError)
                {
                    // After the delete, the record is recalculated with "Y" as the fourth
                    // procedure parameter, inside the same transaction.
                    callaza_l_resultSp = CALLAZA_m_VypocetNaKarte(
                        CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");

                    if (callaza_l_resultSp.CALLAZA_p_IsError)
                    {
                        throw new Exception(callaza_l_resultSp.CALLAZA_p_ErrorDescription);
                    }
                    else
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                    }
                }
                else
                {
                    throw new Exception(callaza_l_resultSp.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteVyradenie :: " + e.Message);
            }
            finally
            {
                // After a commit nothing is left open here. After any throw, the rollback also
                // discards the caller's work in a shared transaction.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
        }

        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
        {
            try
            {
                CALLAZA_StoredProc callaza_l_clsSp = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                // The procedure gets the CALLAZA_MEM key, the fixed value "3", the document id and
                // an empty last parameter.
                ArrayList callaza_l_aParams = new ArrayList {callaza_a_iMajetokID, "3", callaza_a_iDokladID, ""};

                CALLAZA_ResultSP callaza_l_resultSp = callaza_l_clsSp.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace +
                                                                  CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku",
                                                                  callaza_l_aParams);

                // A failure is only shown, not thrown, so CALLAZA_m_VymazDoklad goes on to refresh
                // the matrices and the parent either way.
                if (callaza_l_resultSp.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_resultSp.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + e.Message);
            }
        }

        private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            bool callaza_l_bRet = false;

            try
            {
                // The procedure gets the CALLAZA_MEM key, the fixed value "2", the movement key
                // and the signature of the current company user. It returns true only when the
                // procedure reports no error.
                ArrayList callaza_l_aParams = new ArrayList { callaza_a_iMajetokID, "2", callaza_a_iPohybID, CALLAZA_p_SboCompany.UserSignature };

                CALLAZA_ResultSP callaza_l_resultSp = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", callaza_l_aParams);
                if (callaza_l_resultSp.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_resultSp.CALLAZA_p_ErrorDescription);
                }
                else
                {
                    callaza_l_bRet = true;
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + e.Message);
            }

            return callaza_l_bRet;
        }

        private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            CALLAZA_ResultSP callaza_l_clsResultParam;

            try
            {
                // The transaction is started when none is open and is left open. The caller must
                // commit or roll back, as CALLAZA_m_DeleteVyradenie and CALLAZA_m_AktualizujPohyb
                // do.
                if (!CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                }

                CALLAZA_StoredProc callaza_l_clsSp = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

                // The parameters are, in order: the CALLAZA_MEM key, the add-on code, the validity
                // date from CALLAZA_m_DatumUplatnenia, the flag passed in, and the movement key
                // parsed from the primary key item.
                ArrayList callaza_l_aParams = new ArrayList();
                callaza_l_aParams.Add(callaza_a_iMajetokID);
                callaza_l_aParams.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                string callaza_l_sUplatnyDatum = CALLAZA_m_DatumUplatnenia();
                callaza_l_aParams.Add(callaza_l_sUplatnyDatum);

                callaza_l_aParams.Add(callaza_a_sPrepocetOdpisov);
                callaza_l_aParams.Add(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));

                callaza_l_clsResultParam = callaza_l_clsSp.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace +
                                                               CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte",
                                                               callaza_l_aParams);
            }
            catch (Exception e)
            {
                // An exception is not thrown. It comes back as a result object that carries the
                // message, and callers read it the same way as a procedure error.
                callaza_l_clsResultParam = new CALLAZA_ResultSP {CALLAZA_p_ErrorMsg = e.Message};
            }

            return callaza_l_clsResultParam;
        }

        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string callaza_l_sRetVal = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                // The status is the first column of the first row, or "" when no row is returned.
                // Deleting a movement needs "N", and adding a document needs any non-empty value.
                string callaza_l_sSelect = callaza_i_sDM_SelectSatusVyradenie.Replace("callaza_parameter",
                                                                              callaza_a_sUserTablePrimaryKey);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_l_sRetVal = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + e.Message);
            }
            finally
            {
                callaza_l_clsDataSupply?.Dispose();
            }

            return callaza_l_sRetVal;
        }

        private bool CALLAZA_m_AktualizujPohyb()
        {
            // Saves the form into CALLAZA_MPOH and CALLAZA_MEM and returns true only when both
            // updates and the recalculation succeed. A false result keeps the form in update mode
            // through the after-action handler.
            bool callaza_l_bRetVal = false;

            try
            {
                string callaza_l_sErrorMessage = "";
                CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                // The checks run in order: validity date, account resolution, mandatory items,
                // movement dates (including the upper bound), and depreciation periods. The first
                // check that fails shows its message, and nothing is written.
                if (CALLAZA_m_KontrolaDatumuVyradenia(out callaza_l_sErrorMessage))
                {
                    if (CALLAZA_m_NastavenieUctov(out callaza_l_sErrorMessage))
                    {
                        // The mandatory flags are lifted only after CALLAZA_m_NastavenieUctov has
                        // used them to decide which accounts to convert. With a zero total price
                        // the mandatory test then passes even with empty account fields.
                        CALLAZA_m_UctyMandatory(false);

                        if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrorMessage))
                        {
                            if (CALLAZA_m_OverenieDatumovPohybov(out callaza_l_sErrorMessage, true))
                            {
                                if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_l_sErrorMessage))
                                {
                                    // The transaction is started without checking for one already
                                    // open. Each success path ends it explicitly, and the finally
                                    // block rolls back whatever is still open.
                                    CALLAZA_p_SboCompany.StartTransaction();
                                    // U_CALLAZA_PPOH is written as "V" on every save.
                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName, "U_CALLAZA_PPOH", "V");


                                    // While the movement is not posted, the posted and lock flags
                                    // are written back as "N". A posted movement keeps the "Y"
                                    // values written by CALLAZA_m_NastavPriznakZauctovania.
                                    if (!CALLAZA_m_JeZauctovanieVyradenie(out callaza_l_sErrorMessage))
                                    {
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");

                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                                    }
                                    // U_CALLAZA_INVRA is set to "Y" once CALLAZA_EINVR holds a
                                    // value and the flag is not set yet, which means later saves
                                    // leave it alone.
                                    if ((CALLAZA_p_Items.Item("CALLAZA_EINVR").CALLAZA_p_Value != "") && (CALLAZA_p_Items.Item("CALLAZA_EINVRA").CALLAZA_p_Value != "Y"))
                                    {
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_INVRA", callaza_i_sUserTableName, "U_CALLAZA_INVRA", "Y");
                                    }

                                    // The update is retried only while its error description
                                    // contains "-2039", sleeping 2000 ms times the attempt number
                                    // after each such failure. With CALLAZA_p_OpakujPar = 3 that
                                    // makes at most three attempts and waits of 2000, 4000 and
                                    // 6000 ms, the last one after the final failure. Any other
                                    // result ends the loop at once. The result is read after the
                                    // loop, so the setting must be at least 1.
                                    int opak = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                    CALLAZA_RecordResult callaza_l_clsRecordResult = null;

                                    while (opak > 0)
                                    {
                                        callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                            callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                            CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                                        if (callaza_l_clsRecordResult.CALLAZA_p_IsError &&
                                            callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                        {
                                            opak--;
                                            Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - opak)*2000);
                                        }
                                        else
                                        {
                                            opak = 0;
                                        }
                                    }

                                    // The additive values are cleared whatever the outcome, so
                                    // none of them carry over into a later update.
                                    CALLAZA_p_AdditiveValues.Clear();

                                    if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName +
                                                         ".CALLAZA_m_AktualizujPohyb MPOH:: " +
                                                         callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                    }
                                    else
                                    {
                                        // The second update writes to CALLAZA_MEM under the first
                                        // foreign key, using the form's own list of changed items.
                                        // It runs only after the CALLAZA_MPOH update succeeded,
                                        // and both are in the same transaction.
                                        callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                            callaza_i_sUserTableNameForeign, CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value,
                                            CALLAZA_p_ItemsChanged, null);

                                        if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                        {
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                                CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MEM:: " +
                                                callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
                                        }
                                        else
                                        {
                                            callaza_l_bRetVal = true;

                                            // The movement id is taken from the saved key, so
                                            // later document and date queries can identify this
                                            // movement.
                                            callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                                            // After a save, recalculating depreciation stays
                                            // disabled, and CALLAZA_HPCDO stays editable only
                                            // while it is "Y", matching an existing movement
                                            // loaded on open.
                                            CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                                            if (CALLAZA_p_Items.Item("CALLAZA_HPCDO").CALLAZA_p_Value != "Y")
                                            {
                                                CALLAZA_m_SwitchItemEnable("CALLAZA_HPCDO", false);
                                            }
                                            // Only a movement that is not yet posted triggers the
                                            // recalculation, with "N" as the flag. If that fails,
                                            // both table updates are rolled back with it and the
                                            // result turns false.
                                            if (!CALLAZA_m_JeZauctovanieVyradenie(out callaza_l_sErrorMessage))
                                            {
                                                CALLAZA_ResultSP callaza_l_clsRecordResult2 = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "N");

                                                if (callaza_l_clsRecordResult2.CALLAZA_p_IsError)
                                                {
                                                    callaza_l_bRetVal = false;
                                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRecordResult2.CALLAZA_p_ErrorDescription);
                                                }
                                                else
                                                {
                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                }
                                            }
                                            else
                                            {
                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                            }
                                            // The parent is refreshed only when the save fully
                                            // succeeded.
                                            if (CALLAZA_p_ParentFormFDPDM != null & (callaza_l_bRetVal))
                                            {
                                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                            }
                                            else if (CALLAZA_p_ParentFormFDPPM != null & (callaza_l_bRetVal))
                                            {
                                                CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                                }
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + e.Message);
            }
            finally
            {
                // A transaction still open at this point means a path failed after it started, for
                // example a failed update or an exception. It is rolled back and the result forced
                // to false. Success paths have already committed.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    callaza_l_bRetVal = false;
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return callaza_l_bRetVal;
        }

        private void CALLAZA_m_VymazPohyb()
        {
            // Deletion is allowed only while the status query returns "N". After the checks and
            // the delete, the parent is refreshed and this form closes. All messages go through
            // callaza_i_sErrMsg.
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                // The business helper's own date check is used here, with its mode argument 1, in
                // place of the validity-date query that the save path runs.
                if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out callaza_i_sErrMsg, 1, CALLAZA_p_DatumPohybu))
                {
                    // Passing false skips the upper-bound test against the movement-date column.
                    // Only the lower bound from the latest other movement applies to a delete.
                    if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false))
                    {
                        if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg))
                        {
                            // The delete commits its own transaction and throws on failure. The
                            // exception leaves this method, so the parent refresh and the close
                            // are skipped.
                            CALLAZA_m_DeleteVyradenie(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value),
                                          CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value));

                            if (CALLAZA_p_ParentFormFDPDM != null)
                            {
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            }
                            else if (CALLAZA_p_ParentFormFDPPM != null)
                            {
                                CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                            }

                            // The form closes only after a successful delete.
                            CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                     CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        }

        private void CALLAZA_m_StornoPohybu()
        {
            // Prepares a reversal. The movement must be posted, its date must pass the validity
            // check, no later movement may exist, and no posted depreciation may exist after the
            // validity date. Only then does CALLAZA_FDPUCV open in storno mode.
            string callaza_l_sErrorMessage = "";
            string callaza_l_sql;

            try
            {
                // kontrola na nezauctovanie
                if (CALLAZA_m_JeZauctovanieVyradenie(out callaza_l_sErrorMessage))
                {
                    // kontrola na datumy pohybov skor ako dat platnosti vyradenia
                    if (CALLAZA_m_KontrolaDatumuVyradenia(out callaza_l_sErrorMessage))
                    {
                        // The count of other movements with a later date is read from the first
                        // value and must be "0". Any other value shows message 01.
                        callaza_l_sql = callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom.Replace("callaza_parameter1",
                                                                               CALLAZA_p_ForeignKeysItems.Item(0).
                                                                                   CALLAZA_p_Value);
                        callaza_l_sql = callaza_l_sql.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sql) == "0")
                        {
                            // kontrola na zauctovane odpisy
                            callaza_l_sql = callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            // This query uses only the movement key and the validity date; the
                            // CALLAZA_MEM key is not substituted into it.
                            callaza_l_sql = callaza_l_sql.Replace("callaza_parameter3", CALLAZA_m_DatumUplatnenia());

                            if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sql) == "0")
                            {
                                // The form opens only for users allowed to create journal entries.
                                // The helper's second argument is true, so the permission check
                                // itself decides whether the user is informed.
                                if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    // Freeze is turned on only in this branch, but the finally
                                    // block always unfreezes and updates the form, so every other
                                    // branch also ends with a refresh.
                                    CALLAZA_p_SboForm.Freeze(true);
                                    callaza_i_clsFDPUCV =
                                        (CALLAZA_FDPUCV)
                                            (CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUCV", this, true));
                                    // The storno flag is set after the form is created, and the
                                    // opened form reads it from its own instance.
                                    callaza_i_clsFDPUCV.CALLAZA_p_Storno = true;
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                 CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_02");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                             CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                     CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + e.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        private void CALLAZA_m_PridajDoklad()
        {
            // A document can be added only while the status query finds the saved row. Before the
            // chooser opens, the movement id is taken from the primary key, so CALLAZA_FZDOK sees
            // the right movement.
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) != "")
            {
                callaza_i_bPressedPridajDoklad = true;

                callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                     CALLAZA_p_FormName, "CALLAZA_m_PridajDoklad_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        }

        private void CALLAZA_m_VymazDoklad()
        {
            try
            {
                // The document id is the one from the last click in CALLAZA_MDOK. Both matrices
                // and the parent are refreshed afterwards, even when the procedure reported an
                // error.
                CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));
                CALLAZA_m_RefreshDoklady();
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                }
                else if (CALLAZA_p_ParentFormFDPPM != null)
                {
                    CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VymazDoklad :: " + e.Message);
            }
        }

        private void CALLAZA_m_ZauctujPohyb()
        {
            string callaza_l_sErrorMessage = "";

            try
            {
                CALLAZA_p_Items.Item("CALLAZA_TPOZN").CALLAZA_m_Click();

                // The checks are: a movement must exist, it must not be posted yet, and the
                // residual price must be zero or more. Each failure shows the message that the
                // check returned.
                if (CALLAZA_m_ExistPohybVyradenie(out callaza_l_sErrorMessage))
                {
                    if (!CALLAZA_m_JeZauctovanieVyradenie(out callaza_l_sErrorMessage))
                    {
                        if (CALLAZA_m_KontrolaZostatkovejCeny(out callaza_l_sErrorMessage))
                        {
                            // When system-currency records are enabled and system-currency editing
                            // is blocked, posting is refused with a message and no form opens.
                            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                            {
                                CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"));
                            }
                            else if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                            {
                                // CALLAZA_FDPUCV opens with this form as parent.
                                // CALLAZA_m_SpracujZauctovanie is public and is the posting entry
                                // point that takes the costing, project, series, date and
                                // reference choices.
                                callaza_i_clsFDPUCV =
                                    (CALLAZA_FDPUCV)
                                        (CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUCV", this, true));
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + e.Message);
            }
        }

        private void CALLAZA_m_NastavPriznakZauctovania(ref bool callaza_a_bCostingCodeMD2)
        {
            // The posted flag, the lock flag and the internal document number from
            // CALLAZA_m_ZauctujJournalEntries are queued and written in one update. The number is
            // "" when no entry was built, as on the zero-price path.
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName, "U_CALLAZA_IDOK", callaza_i_sInternyDoklad);
            // The cost centre is written only under the same condition that split the residual
            // entry by cost centre. It is taken from the FDPDM parent's CALLAZA_EKST1.
            if (callaza_i_bZauctujZostatkovuCenu && callaza_i_clsFDPUCV != null && callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR && callaza_a_bCostingCodeMD2)
            {
                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PPR", callaza_i_sUserTableName, "U_CALLAZA_OCR", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value);
            }

            // Only the queued additive values are written here; no changed-items list is passed.
            CALLAZA_RecordResult callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);

            CALLAZA_p_AdditiveValues.Clear();
            // The internal number is cleared after the write, so the next posting requests a new
            // one.
            callaza_i_sInternyDoklad = "";

            // The error is thrown after the queue is cleared, so CALLAZA_m_SpracujZauctovanie's
            // finally block rolls back the whole posting transaction.
            if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
            {
                throw new Exception(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription);
            }
        }

        private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD1,
                                                 bool callaza_a_bCostingCodeDAL1,
                                                 bool callaza_a_bProjectCodeMD1,
                                                 bool callaza_a_bProjectCodeDAL1,
                                                 string callaza_a_sRef1_1,
                                                 bool callaza_a_bCostingCodeMD2,
                                                 bool callaza_a_bCostingCodeDAL2,
                                                 bool callaza_a_bProjectCodeMD2,
                                                 bool callaza_a_bProjectCodeDAL2,
                                                 string callaza_a_sRef1_2,
                                                 bool callaza_a_bStorno,
                                                 int callaza_a_iSeries,
                                                 ref string callaza_a_sDatum,
                                                 ref string callaza_a_sRef3)
        {
            // Builds the total-price entry and the residual-price entry as two-sided pairs of
            // lines. The internal number is requested first, because it is Reference2 on both
            // entries and every line.
            callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);

            string callaza_l_sPrefix = "";
            double callaza_l_dbCena;
            double callaza_l_dbCenaSystem;
            CALLAZA_JournalEntriesLine callaza_l_clsNewJELine;
            CALLAZA_JournalEntriesLine callaza_l_clsNewJELine1;
            CALLAZA_JournalEntries callaza_l_clsNewJE;

            // Both amounts are read once here. The total uses the cached local price and the
            // system value from CALLAZA_ECMSM.
            callaza_l_dbCena = CALLAZA_m_ParseDouble(callaza_i_sDM_CelkovaCena);
            callaza_l_dbCenaSystem = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ECMSM").CALLAZA_p_ValueConverted);

            // A reversal negates both amounts and puts a language text in front of every memo. For
            // a total of 1000 both lines then carry -1000, so the same accounts are used with the
            // opposite sign.
            if (callaza_a_bStorno)
            {
                callaza_l_dbCena *= -1;
                callaza_l_dbCenaSystem *= -1;

                callaza_l_sPrefix =
                    CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                        CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                        CALLAZA_p_FormName,
                        "CALLAZA_m_ZauctujJournalEntries_01");
            }

            // The total-price entry is built only when templates CALLAZA_EUP1 and CALLAZA_EUP2 are
            // both filled, as set by CALLAZA_m_NastavZauctovanie.
            if (callaza_i_bZauctujCelkovuCenu)
            {
                callaza_l_clsNewJE = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);

                // LINIA JOURNAL VOUCHER DOKLADU
                callaza_l_clsNewJELine =
                    new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.
                        callaza_enum_JournalEntriesLineCredit);

                // The first line posts the amount as Debit on CALLAZA_EMD1 with CALLAZA_EDAL1 as
                // contra account, and the second line mirrors it as Credit on CALLAZA_EDAL1. A
                // total of 1000 therefore gives Debit 1000 and Credit 1000, which balances.
                callaza_l_clsNewJELine.CALLAZA_p_ShortName =
                    CALLAZA_p_Items.Item("CALLAZA_EMD1").CALLAZA_p_Value;
                    // kredit uctu na celkovu cenu
                callaza_l_clsNewJELine.CALLAZA_p_ContraAccount =
                    CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value;
                    // kontrauct na erdit prveho uctu na celkovu cenu
                callaza_l_clsNewJELine.CALLAZA_p_Debit = callaza_l_dbCena;
                // odpisy musia byt v systemovej mene a nie v lokalnej mene SK
                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    // The system-currency amount is set only when system-currency records are
                    // enabled; otherwise this method does not set it.
                    callaza_l_clsNewJELine.CALLAZA_p_DebitSys = callaza_l_dbCenaSystem;
                }

                // With an FDPDM parent, all five cost dimensions come from CALLAZA_EKST1 to
                // CALLAZA_EKST5. With an FDPPM parent, only the first comes from CALLAZA_CKST.
                // When the flag is off, all five are set to "".
                if (callaza_a_bCostingCodeMD1)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;

                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode2 = 
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;

                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode3 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;

                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode4 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;

                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode5 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
                    }
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode =
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CKST").CALLAZA_p_Value;
                    }
                }
                else
                {
                    callaza_l_clsNewJELine.CALLAZA_p_CostingCode = "";
                    callaza_l_clsNewJELine.CALLAZA_p_CostingCode2 = "";
                    callaza_l_clsNewJELine.CALLAZA_p_CostingCode3 = "";
                    callaza_l_clsNewJELine.CALLAZA_p_CostingCode4 = "";
                    callaza_l_clsNewJELine.CALLAZA_p_CostingCode5 = "";
                }

                // The project code comes from the parent's CALLAZA_EPRJ only when the flag is set
                // for this line side; otherwise it is "".
                if (callaza_a_bProjectCodeMD1)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null) 
                        callaza_l_clsNewJELine.CALLAZA_p_ProjectCode =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                        callaza_l_clsNewJELine.CALLAZA_p_ProjectCode =
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                }
                else
                    callaza_l_clsNewJELine.CALLAZA_p_ProjectCode = "";

                // Reference1 is the value chosen for this entry, Reference2 the internal number
                // and the additional reference the shared Ref3. The memo joins the reversal
                // prefix, the memo text and CALLAZA_EIC.
                callaza_l_clsNewJELine.CALLAZA_p_Reference1 = callaza_a_sRef1_1;
                callaza_l_clsNewJELine.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_clsNewJELine.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
                callaza_l_clsNewJELine.CALLAZA_p_LineMemo = callaza_l_sPrefix + callaza_i_sMemoJE1 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;

                // A branch id is set only when the business helper reports branches as enabled. It
                // is parsed from the parent's CALLAZA_CBPL.
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsNewJELine.CALLAZA_p_BPLID =
                            CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                    }
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsNewJELine.CALLAZA_p_BPLID =
                            CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                    }
                }

                // LINIA JOURNAL VOUCHER DOKLADU
                callaza_l_clsNewJELine1 =
                    new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.
                        callaza_enum_JournalEntriesLineDebit);

                callaza_l_clsNewJELine1.CALLAZA_p_ShortName =
                    CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value;
                    // debet uctu na celkovu cenu
                callaza_l_clsNewJELine1.CALLAZA_p_ContraAccount =
                    CALLAZA_p_Items.Item("CALLAZA_EMD1").CALLAZA_p_Value;
                    // kontrauct na debet druheho uctu na celkovu cenu
                callaza_l_clsNewJELine1.CALLAZA_p_Credit = callaza_l_dbCena;
                // odpisy musia byt v systemovej mene a nie v lokalnej mene SK
                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    callaza_l_clsNewJELine1.CALLAZA_p_CreditSys = callaza_l_dbCenaSystem;
                }

                if (callaza_a_bCostingCodeDAL1)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;

                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode2 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;

                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode3 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;

                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode4 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;

                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode5 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
                    }
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode =
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CKST").CALLAZA_p_Value;
                    }
                }
                else
                {
                    callaza_l_clsNewJELine1.CALLAZA_p_CostingCode = "";
                    callaza_l_clsNewJELine1.CALLAZA_p_CostingCode2 = "";
                    callaza_l_clsNewJELine1.CALLAZA_p_CostingCode3 = "";
                    callaza_l_clsNewJELine1.CALLAZA_p_CostingCode4 = "";
                    callaza_l_clsNewJELine1.CALLAZA_p_CostingCode5 = "";
                }

                if (callaza_a_bProjectCodeDAL1)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null) 
                        callaza_l_clsNewJELine1.CALLAZA_p_ProjectCode =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                        callaza_l_clsNewJELine1.CALLAZA_p_ProjectCode =
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                }
                else
                    callaza_l_clsNewJELine1.CALLAZA_p_ProjectCode = "";

                callaza_l_clsNewJELine1.CALLAZA_p_Reference1 = callaza_a_sRef1_1;
                callaza_l_clsNewJELine1.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_clsNewJELine1.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
                callaza_l_clsNewJELine1.CALLAZA_p_LineMemo = callaza_l_sPrefix + callaza_i_sMemoJE1 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;

                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsNewJELine1.CALLAZA_p_BPLID =
                            CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                    }
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsNewJELine1.CALLAZA_p_BPLID =
                            CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                    }
                }

                // spolocne polozky pre JVch

                callaza_l_clsNewJE.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
                // The tax date is always the same as the reference date parsed from the date
                // argument.
                callaza_l_clsNewJE.CALLAZA_p_TaxDate = callaza_l_clsNewJE.CALLAZA_p_ReferenceDate;

                // A series of 0 leaves the entry's series unset. CALLAZA_m_ZauctujPohyb's
                // zero-price call always passes 0.
                if (callaza_a_iSeries != 0)
                {
                    callaza_l_clsNewJE.CALLAZA_p_Series = callaza_a_iSeries;
                }

                callaza_l_clsNewJE.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

                // The header gets the project code when either line of the pair uses it.
                if (callaza_a_bProjectCodeMD1 | callaza_a_bProjectCodeDAL1)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null) 
                        callaza_l_clsNewJE.CALLAZA_p_ProjectCode =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                        callaza_l_clsNewJE.CALLAZA_p_ProjectCode =
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                }
                else
                    callaza_l_clsNewJE.CALLAZA_p_ProjectCode = "";

                callaza_l_clsNewJE.CALLAZA_p_Reference = callaza_a_sRef1_1;
                callaza_l_clsNewJE.CALLAZA_p_Reference3 = callaza_a_sRef3;
                callaza_l_clsNewJE.CALLAZA_p_Memo = callaza_l_sPrefix + callaza_i_sMemoJE1 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;

                // nahrajem detaily pre JVch
                callaza_l_clsNewJE.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsNewJELine);
                // Both lines are attached before the entry is passed on.
                callaza_l_clsNewJE.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsNewJELine1);

                // pridam novu JVch do public klasy
                callaza_l_clsNewJE.CALLAZA_m_JournalEntriesAdd(callaza_l_clsNewJE);
            }

            // ZOSTATKOVA CENA Z=Z-O

            if (callaza_i_bZauctujZostatkovuCenu)
            {
                // The residual entry has one balancing Credit line on CALLAZA_EPDL1. Its Debit
                // side on CALLAZA_EPMD1 is either one line for the full residual price or one line
                // per cost centre row.
                callaza_l_clsNewJE = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);
                // The split is used when CALLAZA_FDPUCV reports its cost centre as PPR and costing
                // on the first residual line is requested. CALLAZA_m_SpracujZauctovanie loads
                // callaza_i_dtZostatkovaCenaPomerna under the same condition.
                if (callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR && callaza_a_bCostingCodeMD2)
                {
                    // Each row adds a Debit line with its own cost centre from "STR" and its own
                    // amounts. With rows of 600 and 300 and a residual of 900, the lines are 600
                    // and 300 Debit against one 900 Credit. The entry balances only when the
                    // "CiastkaZC_STR" values add up to the residual price.
                    foreach (DataRow dr in callaza_i_dtZostatkovaCenaPomerna.Rows)
                    {
                        callaza_l_dbCena = CALLAZA_m_ParseDouble(dr["CiastkaZC_STR"].ToString());
                        callaza_l_dbCenaSystem = CALLAZA_m_ParseDouble(dr["CiastkaZCSM_STR"].ToString());

                        if (callaza_a_bStorno)
                        {
                            callaza_l_dbCena *= -1;
                            callaza_l_dbCenaSystem *= -1;
                        }

                        callaza_l_clsNewJELine = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.callaza_enum_JournalEntriesLineCredit);

                        callaza_l_clsNewJELine.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EPMD1").CALLAZA_p_Value;
                        callaza_l_clsNewJELine.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EPDL1").CALLAZA_p_Value;
                        callaza_l_clsNewJELine.CALLAZA_p_Debit = callaza_l_dbCena;
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                        {
                            callaza_l_clsNewJELine.CALLAZA_p_DebitSys = callaza_l_dbCenaSystem;
                        }
                        // A split line carries only the first cost dimension, taken from the row's
                        // "STR"; the other dimensions are left unset.
                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode = dr["STR"].ToString();
                        if (callaza_a_bProjectCodeMD2)
                        {
                            if (CALLAZA_p_ParentFormFDPDM != null)
                                callaza_l_clsNewJELine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                            else if (CALLAZA_p_ParentFormFDPPM != null)
                                callaza_l_clsNewJELine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                        }
                        else
                            callaza_l_clsNewJELine.CALLAZA_p_ProjectCode = "";
                        callaza_l_clsNewJELine.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                        callaza_l_clsNewJELine.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                        callaza_l_clsNewJELine.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
                        callaza_l_clsNewJELine.CALLAZA_p_LineMemo = callaza_l_sPrefix + callaza_i_sMemoJE2 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                        if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                        {
                            if (CALLAZA_p_ParentFormFDPDM != null)
                            {
                                callaza_l_clsNewJELine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                            }
                            else if (CALLAZA_p_ParentFormFDPPM != null)
                            {
                                callaza_l_clsNewJELine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                            }
                        }

                        callaza_l_clsNewJE.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsNewJELine);
                    }

                    // After the loop, the amounts are reset to the full residual price for the
                    // balancing line, negated again for a reversal.
                    callaza_l_dbCena = callaza_i_dZostCena;
                    callaza_l_dbCenaSystem = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted);
                    if (callaza_a_bStorno)
                    {
                        callaza_l_dbCena *= -1;
                        callaza_l_dbCenaSystem *= -1;
                    }
                }
                else
                {
                    // Without the split, a single Debit line carries the whole residual price with
                    // the parent's cost dimensions.
                    callaza_l_dbCena = callaza_i_dZostCena;

                    callaza_l_dbCenaSystem = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_EZCMSM").CALLAZA_p_ValueConverted);
                    if (callaza_a_bStorno)
                    {
                        callaza_l_dbCena *= -1;
                        callaza_l_dbCenaSystem *= -1;
                    }

                    callaza_l_clsNewJELine = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.callaza_enum_JournalEntriesLineCredit);

                    callaza_l_clsNewJELine.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EPMD1").CALLAZA_p_Value;
                    callaza_l_clsNewJELine.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EPDL1").CALLAZA_p_Value;
                    callaza_l_clsNewJELine.CALLAZA_p_Debit = callaza_l_dbCena;
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        callaza_l_clsNewJELine.CALLAZA_p_DebitSys = callaza_l_dbCenaSystem;
                    }

                    if (callaza_a_bCostingCodeMD2)
                    {
                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            callaza_l_clsNewJELine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;
                            callaza_l_clsNewJELine.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;
                            callaza_l_clsNewJELine.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;
                            callaza_l_clsNewJELine.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;
                            callaza_l_clsNewJELine.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
                        }
                        else if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_clsNewJELine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CKST").CALLAZA_p_Value;
                        }
                    }
                    else
                    {
                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode = "";
                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode2 = "";
                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode3 = "";
                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode4 = "";
                        callaza_l_clsNewJELine.CALLAZA_p_CostingCode5 = "";
                    }

                    if (callaza_a_bProjectCodeMD2)
                    {
                        if (CALLAZA_p_ParentFormFDPDM != null)
                            callaza_l_clsNewJELine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                        else if (CALLAZA_p_ParentFormFDPPM != null)
                            callaza_l_clsNewJELine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    }
                    else
                        callaza_l_clsNewJELine.CALLAZA_p_ProjectCode = "";
                    callaza_l_clsNewJELine.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                    callaza_l_clsNewJELine.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                    callaza_l_clsNewJELine.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
                    callaza_l_clsNewJELine.CALLAZA_p_LineMemo = callaza_l_sPrefix + callaza_i_sMemoJE2 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            callaza_l_clsNewJELine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                        }
                        else if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_clsNewJELine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                        }
                    }

                    callaza_l_clsNewJE.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsNewJELine);
                }

                // The balancing line posts the full residual price as Credit on CALLAZA_EPDL1 with
                // CALLAZA_EPMD1 as contra, so it matches either form of the Debit side.
                callaza_l_clsNewJELine1 = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.callaza_enum_JournalEntriesLineDebit);

                callaza_l_clsNewJELine1.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EPDL1").CALLAZA_p_Value;
                    // debet uctu na zostatkovu cenu
                callaza_l_clsNewJELine1.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EPMD1").CALLAZA_p_Value;
                    // kontrauct na debet druheho uctu na zostatkovu cenu
                callaza_l_clsNewJELine1.CALLAZA_p_Credit = callaza_l_dbCena;
                // odpisy musia byt v systemovej mene a nie v lokalnej mene SK
                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    callaza_l_clsNewJELine1.CALLAZA_p_CreditSys = callaza_l_dbCenaSystem;
                }

                // The balancing line's cost dimensions follow the DAL2 flag alone, whichever form
                // the Debit side took.
                if (callaza_a_bCostingCodeDAL2)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;

                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode2 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;

                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode3 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;

                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode4 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;

                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode5 =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
                    }
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsNewJELine1.CALLAZA_p_CostingCode =
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CKST").CALLAZA_p_Value;
                    }
                }
                else
                {
                    callaza_l_clsNewJELine1.CALLAZA_p_CostingCode = "";
                    callaza_l_clsNewJELine1.CALLAZA_p_CostingCode2 = "";
                    callaza_l_clsNewJELine1.CALLAZA_p_CostingCode3 = "";
                    callaza_l_clsNewJELine1.CALLAZA_p_CostingCode4 = "";
                    callaza_l_clsNewJELine1.CALLAZA_p_CostingCode5 = "";
                }

                if (callaza_a_bProjectCodeDAL2)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null) 
                        callaza_l_clsNewJELine1.CALLAZA_p_ProjectCode =
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                        callaza_l_clsNewJELine1.CALLAZA_p_ProjectCode =
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                }
                else
                    callaza_l_clsNewJELine1.CALLAZA_p_ProjectCode = "";

                callaza_l_clsNewJELine1.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                callaza_l_clsNewJELine1.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_clsNewJELine1.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
                callaza_l_clsNewJELine1.CALLAZA_p_LineMemo = callaza_l_sPrefix + callaza_i_sMemoJE2 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;

                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsNewJELine1.CALLAZA_p_BPLID =
                            CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                    }
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsNewJELine1.CALLAZA_p_BPLID =
                            CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
                    }
                }

                // nahrajem detaily pre JVch
                callaza_l_clsNewJE.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsNewJELine1);

                // The residual entry gets the same date, series and Reference2 handling as the
                // total entry, but uses the second reference and the second memo text.
                callaza_l_clsNewJE.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
                callaza_l_clsNewJE.CALLAZA_p_TaxDate = callaza_l_clsNewJE.CALLAZA_p_ReferenceDate;

                if (callaza_a_iSeries != 0)
                {
                    callaza_l_clsNewJE.CALLAZA_p_Series = callaza_a_iSeries;
                }
                callaza_l_clsNewJE.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_clsNewJE.CALLAZA_p_Reference3 = callaza_a_sRef3;
                // The header project code is set when either side of the residual pair uses it.
                if (callaza_a_bProjectCodeMD2 | callaza_a_bProjectCodeDAL2)
                {
                    if (CALLAZA_p_ParentFormFDPDM != null)
                        callaza_l_clsNewJE.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                        callaza_l_clsNewJE.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
                }
                else
                    callaza_l_clsNewJE.CALLAZA_p_ProjectCode = "";

                callaza_l_clsNewJE.CALLAZA_p_Reference = callaza_a_sRef1_2;
                callaza_l_clsNewJE.CALLAZA_p_Memo = callaza_l_sPrefix + callaza_i_sMemoJE2 + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;

                // pridam novu JVch do public klasy
                callaza_l_clsNewJE.CALLAZA_m_JournalEntriesAdd(callaza_l_clsNewJE);
            }
        }

        /// <summary>
        /// Returns true when the control query for this CALLAZA_MEM key and movement key gives a
        /// non-zero first value. A "0" gives message 01, and an empty result gives false with no
        /// message.
        /// </summary>
        private bool CALLAZA_m_ExistPohybVyradenie(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bRetVal = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaVyradenia.Replace(
                    "callaza_parameter1", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        callaza_l_bRetVal = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage =
                            CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistPohybVyradenie_01");
                    }
                }
            }
            catch (Exception e)
            {
                // An exception is reported through the message and the result stays false.
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybVyradenie :: " + e.Message;
            }
            finally
            {
                callaza_l_clsDataSupply?.Dispose();
            }

            return callaza_l_bRetVal;
        }

        /// <summary>
        /// Accepts a residual price of zero or more and rejects a negative one with message 03. The
        /// cached value comes from load or from establishing the row, not from the current item
        /// text.
        /// </summary>
        private bool CALLAZA_m_KontrolaZostatkovejCeny(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bRetVal = false;
            callaza_a_sErrorMessage = "";

                string callaza_l_sValue = CALLAZA_p_Items.Item("CALLAZA_CSVM").CALLAZA_p_Value;

                if (callaza_i_dZostCena >= 0)
                {
                    callaza_l_bRetVal = true;
                }
                else
                {
                    callaza_a_sErrorMessage =
                        CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaZostatkovejCeny_03");
                }
            return callaza_l_bRetVal;
        }

        /// <summary>
        /// Returns true when the movement counts as posted. Only a first value of "0" gives false.
        /// An empty result, or an exception, leaves true, with the exception text as the message,
        /// so callers then treat the movement as posted.
        /// </summary>
        private bool CALLAZA_m_JeZauctovanieVyradenie(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bRetVal = true;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);

                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    // Any first value other than "0" fills message 01. The save and posting paths
                    // ignore that message when they use this as a plain check.
                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                    {
                        callaza_l_bRetVal = false;
                    }
                    else
                    {
                        callaza_a_sErrorMessage =
                            CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_JeZauctovanieVyradenie_01");
                    }
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieVyradenie :: " + e.Message;
            }
            finally
            {
                callaza_l_clsDataSupply?.Dispose();
            }

            return callaza_l_bRetVal;
        }

        /// <summary>
        /// Maps each posting-template button to its template item: CALLAZA_BMD to CALLAZA_EUP1,
        /// CALLAZA_BDAL to CALLAZA_EUP2, CALLAZA_BPMD to CALLAZA_EUP3 and CALLAZA_BPDL to
        /// CALLAZA_EUP4. The template value is stored before the chooser opens.
        /// </summary>
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
        {

            switch (callaza_a_sItemUID)
            {
                case "CALLAZA_BMD":
                    // poziadavka aby sa uctoval uct v stlpci CALLAZA_EDAL
                    callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value;
                    CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
                case "CALLAZA_BDAL":
                    // poziadavka aby sa uctoval uct v stlpci CALLAZA_EMD
                    callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value;
                    CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
                case "CALLAZA_BPMD":
                    // poziadavka aby sa uctoval uct v stlpci CALLAZA_EPDL
                    callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value;
                    CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
                case "CALLAZA_BPDL":
                    // poziadavka aby sa uctoval uct v stlpci CALLAZA_EPMD
                    callaza_i_sValueOfAccount = CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value;
                    CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                    break;
            }
        }

        private void CALLAZA_m_HandleValueOfAccount(string callaza_a_sItemUID)
        {
            // With an empty template no flag is set and the chooser does not open; a message
            // appears instead.
            if (callaza_i_sValueOfAccount != string.Empty)
            {
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_BMD":
                        // poziadavka aby sa uctoval uct v stlpci CALLAZA_EDAL
                        CALLAZA_p_PressedVyradenieUctujMD = true;
                        break;
                    case "CALLAZA_BDAL":
                        // poziadavka aby sa uctoval uct v stlpci CALLAZA_EMD
                        CALLAZA_p_PressedVyradenieUctujDAL = true;
                        break;
                    case "CALLAZA_BPMD":
                        // poziadavka aby sa uctoval uct v stlpci CALLAZA_EPDL
                        CALLAZA_p_PressedOdpisyUctujMD = true;
                        break;
                    case "CALLAZA_BPDL":
                        // poziadavka aby sa uctoval uct v stlpci CALLAZA_EPMD
                        CALLAZA_p_PressedOdpisyUctujDAL = true;
                        break;
                }

                CALLAZA_p_SboForm.Freeze(true);
                // The chooser opens with this form as parent while the form is frozen. It can then
                // read the pressed flag and CALLAZA_p_ValueOfAccount.
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
                CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleValueOfAccount_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        }

        /// <summary>
        /// Applies the template for the chosen CALLAZA_CSVM code. It checks that a template exists
        /// for the record, fills the template items, and unless loading, clears and looks up the
        /// account fields again. It then enables the buttons and sets the mandatory flags from the
        /// templates. Finally CALLAZA_m_NastavZauctovanie decides which entries will be built.
        /// </summary>
        private void CALLAZA_m_HandleComboCSVM(bool callaza_a_bLoadForm = false)
        {
            try
            {
                string callaza_l_sExistujeTU = "";

                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_sExistujeTU = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectKontrolaTU.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok));
                }
                else if (CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_sExistujeTU = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectKontrolaTU.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok));
                }

                // A "0" count disables posting and shows message 01, with "%par1%" turned into a
                // line break. Template handling still goes on.
                if (callaza_l_sExistujeTU == "0")
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);

                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleComboCSVM_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }

                string callaza_l_sSposobVyradenia = CALLAZA_p_Items.Item("CALLAZA_CSVM").CALLAZA_p_Value;
                CALLAZA_p_SboForm.Freeze(true);

                // vyplnim predkontacie
                CALLAZA_m_VyplnSablonuPredkontacie(callaza_l_sSposobVyradenia);

                // On a user selection, the old accounts are cleared and looked up again from the
                // new templates. On load, the stored accounts are kept.
                if (!callaza_a_bLoadForm)
                {
                    CALLAZA_m_VymazPredkontacie();

                    CALLAZA_m_HandleUcet();
                }

                CALLAZA_m_HandlePredkontacieButtons();

                // Each account field is mandatory exactly when its template is filled:
                // CALLAZA_EUP1 for CALLAZA_EMD, CALLAZA_EUP2 for CALLAZA_EDAL, CALLAZA_EUP3 for
                // CALLAZA_EPMD and CALLAZA_EUP4 for CALLAZA_EPDL. CALLAZA_m_NastavenieUctov later
                // converts only the mandatory ones.
                if (CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value != string.Empty)
                    CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Mandatory = true;
                else
                    CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Mandatory = false;

                if (CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != string.Empty)
                    CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Mandatory = true;
                else
                    CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Mandatory = false;

                if (CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value != string.Empty)
                    CALLAZA_p_Items.Item("CALLAZA_EPMD").CALLAZA_p_Mandatory = true;
                else
                    CALLAZA_p_Items.Item("CALLAZA_EPMD").CALLAZA_p_Mandatory = false;

                if (CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value != string.Empty)
                    CALLAZA_p_Items.Item("CALLAZA_EPDL").CALLAZA_p_Mandatory = true;
                else
                    CALLAZA_p_Items.Item("CALLAZA_EPDL").CALLAZA_p_Mandatory = false;

                CALLAZA_m_NastavZauctovanie();
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleComboCSVM :: " + e.Message);
            }
            finally
            {
                // Freeze is released and the form updated on every path, including after the
                // rethrow.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        private void CALLAZA_m_HandlePredkontacieButtons()
        {
            try
            {
                // Each posting button is enabled only when its template item holds a value, the
                // same pairing used by CALLAZA_m_HandleUctovnictvo.
                if (CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value != string.Empty)
                    CALLAZA_p_Items.Item("CALLAZA_BMD").CALLAZA_p_SboItem.Enabled = true;
                else
                    CALLAZA_p_Items.Item("CALLAZA_BMD").CALLAZA_p_SboItem.Enabled = false;

                if (CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != string.Empty)
                    CALLAZA_p_Items.Item("CALLAZA_BDAL").CALLAZA_p_SboItem.Enabled = true;
                else
                    CALLAZA_p_Items.Item("CALLAZA_BDAL").CALLAZA_p_SboItem.Enabled = false;

                if (CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value != string.Empty)
                    CALLAZA_p_Items.Item("CALLAZA_BPMD").CALLAZA_p_SboItem.Enabled = true;
                else
                    CALLAZA_p_Items.Item("CALLAZA_BPMD").CALLAZA_p_SboItem.Enabled = false;

                if (CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value != string.Empty)
                    CALLAZA_p_Items.Item("CALLAZA_BPDL").CALLAZA_p_SboItem.Enabled = true;
                else
                    CALLAZA_p_Items.Item("CALLAZA_BPDL").CALLAZA_p_SboItem.Enabled = false;
 
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandlePredkontacieButtons :: " + e.Message);
            }
        }

        private void CALLAZA_m_VyplnSablonuPredkontacie(string callaza_a_sSposobVyradenia)
        {
            string callaza_l_sSelect = "";

            // Each known CALLAZA_CSVM code selects one template query, with the CALLAZA_MEM key as
            // its parameter. Any other code leaves the query as "".
            switch (callaza_a_sSposobVyradenia)
            {
                // "prodat"
                case "E":
                    callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaPredaj.Replace("callaza_parameter",
                                                                       CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    break;
                // "zlikvidovat"
                case "F":
                    callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaLikvidacia.Replace("callaza_parameter",
                                                                           CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    break;
                // "vecny vklad"
                case "G":
                    callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaVecnyVklad.Replace("callaza_parameter",
                                                                           CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    break;
                // "bezodplatny prevod"
                case "H":
                    callaza_l_sSelect =
                        callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod.Replace("callaza_parameter",
                                                                      CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    break;
                // "darovanie"
                case "I":
                    callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaDarovanie.Replace("callaza_parameter",
                                                                          CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    break;
                // "manko a skody"
                case "J":
                    callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaMankoSkody.Replace("callaza_parameter",
                                                                           CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    break;
                // "ine"
                case "V":
                    callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaSkody.Replace("callaza_parameter",
                                                                      CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    break;
                // "delim. VH. vyklad"
                case "Z":
                    callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaDelimRestitucie.Replace("callaza_parameter",
                                                                        CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    break;
                // "prevod do osobneho uzivania"
                case "X":
                    callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie.Replace("callaza_parameter",
                                                                           CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    break;
                // "Vyradenie dospisovaneho"
                case "Y":
                    callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho.Replace("callaza_parameter",
                                                                           CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    break;

            }

            CALLAZA_DataSupply callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

            if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
            {
                CALLAZA_Row callaza_l_clsFirstRow = callaza_l_clsDataSupply.CALLAZA_p_Rows[0];

                // Each column of the first row is written into the form item that has the same
                // name as the column, so the query's column names must match item UIDs.
                foreach (CALLAZA_Column callaza_l_item in callaza_l_clsFirstRow.CALLAZA_p_Columns)
                {
                    string callaza_l_sValueIC = callaza_l_clsFirstRow.CALLAZA_p_Columns[callaza_l_item].CALLAZA_p_Value;
                    // A "0" is turned into "", so the empty-string tests on the template items
                    // treat it as "no template".
                    if (callaza_l_sValueIC == "0")
                    {
                        callaza_l_sValueIC = string.Empty;
                    }

                    CALLAZA_p_Items.Item(callaza_l_item.CALLAZA_p_Name).CALLAZA_p_Value = callaza_l_sValueIC;
                }
            }

            callaza_l_clsDataSupply?.Dispose();
        }

        /// <summary>
        /// Only the displayed account fields are cleared. The CALLAZA_EMD1-style fields used in the
        /// entries are rebuilt from them by CALLAZA_m_NastavenieUctov on the next save or posting.
        /// </summary>
        private void CALLAZA_m_VymazPredkontacie()
        {
            CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items.Item("CALLAZA_EPMD").CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items.Item("CALLAZA_EPDL").CALLAZA_p_Value = string.Empty;
        }

        private void CALLAZA_m_NastavZauctovanie()
        {
            // The total entry needs both CALLAZA_EUP1 and CALLAZA_EUP2, and the residual entry
            // needs both CALLAZA_EUP3 and CALLAZA_EUP4. With only one of a pair filled, that entry
            // is skipped.
            if ((CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value != string.Empty) && (CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != string.Empty))
                callaza_i_bZauctujCelkovuCenu = true;
            else
                callaza_i_bZauctujCelkovuCenu = false;

            if ((CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value != string.Empty) && (CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value != string.Empty))
                callaza_i_bZauctujZostatkovuCenu = true;
            else
                callaza_i_bZauctujZostatkovuCenu = false; 
        }

        private bool CALLAZA_m_KontrolaDatumuVyradenia(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bRetVal = false;
            string callaza_l_sSelect = "";
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                // The query receives the movement date as text. Only a first value of "1" passes;
                // any other value gives message 01, and an empty result gives false with no
                // message.
                callaza_l_sSelect = callaza_i_sDM_SelectKontrolaDatumuVyradenia.Replace("callaza_parameter", CALLAZA_p_DatumPohybu);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                    {
                        callaza_l_bRetVal = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage =
                           CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                               CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuVyradenia_01");
                    }
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuVyradenia: " + e.Message;
            }
            finally
            {
                callaza_l_clsDataSupply?.Dispose();
            }

            return callaza_l_bRetVal;            
        }


        /// <summary>
        /// Checks the movement date against the other movements of the record. It must not be
        /// earlier than "MaxDatum". When asked, and when the "DatumPohybu" column is not empty, it
        /// must also not be later than that column.
        /// </summary>
        private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu)
        {
            bool callaza_l_bRetVal = false;
            callaza_a_sErrorMessage = "";
            string callaza_l_sDatum = CALLAZA_p_DatumPohybu;
            string callaza_l_sSelect = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                // The query is built from the parent's record id. With neither parent, the
                // template is never copied and the query stays "".
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_sSelect = callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace("callaza_parameter1",
                                                                                 CALLAZA_p_ParentFormFDPDM.
                                                                                     CALLAZA_p_IDMajetok.ToString());
                }
                else if (CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_sSelect = callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace("callaza_parameter1",
                                                                                 CALLAZA_p_ParentFormFDPPM.
                                                                                     CALLAZA_p_IDMajetok.ToString());
                }

                // Without a movement id, "-1" is used, so the placeholder always gets a value.
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2",
                                                      callaza_i_sIDPohyb.ToString() != ""
                                                          ? callaza_i_sIDPohyb.ToString()
                                                          : "-1");
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                // An empty result leaves the check false with no message.
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    DateTime callaza_l_dtDatum =
                       CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatum));

                    DateTime callaza_l_dtMaxDatum = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));

                    string callaza_l_sMaxDatumPohybu = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;

                    // If the latest other movement is in month 5, a movement in month 4 fails with
                    // message 01 and one in month 5 or later passes this test. For a save, the
                    // date must then also be on or before "DatumPohybu", or message 02 follows.
                    if (callaza_l_dtDatum >= callaza_l_dtMaxDatum)
                    {
                        if (callaza_l_sMaxDatumPohybu != "" & callaza_a_bOverDatumPohybu)
                        {
                            DateTime callaza_l_dtMaxDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sMaxDatumPohybu));

                            if (callaza_l_dtDatum <= callaza_l_dtMaxDatumPohybu)
                            {
                                callaza_l_bRetVal = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_02");
                            }
                        }
                        else
                        {
                            callaza_l_bRetVal = true;
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_01");
                    }
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + e.Message;
            }
            finally
            {
                callaza_l_clsDataSupply?.Dispose();
            }

            return callaza_l_bRetVal;
        }

        private void CALLAZA_m_SetItemsEnableZauctovane()
        {
            // A posted movement has its type, date, recalculation items and all posting buttons
            // disabled, so only non-posting fields stay editable.
            if (CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value == "Y")
            {
                CALLAZA_p_Items.Item("CALLAZA_TPOZN").CALLAZA_m_Click();

                CALLAZA_m_SwitchItemEnable("CALLAZA_CSVM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EDVM", false);

                CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);

                CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BPMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BPDL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HPCDO", false);
            }
        }

        /// <summary>
        /// Fills the CALLAZA_EMD1, CALLAZA_EDAL1, CALLAZA_EPMD1 and CALLAZA_EPDL1 fields, which the
        /// entries use, from their displayed counterparts. With account segmentation, one query
        /// converts the formatted codes; otherwise they are copied as they are. Returns true with
        /// all four empty when no account field is mandatory.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bRetVal = false;
            callaza_a_sErrorMessage = "";
            // Each pair holds the field used in the entries first and the displayed, user-edited
            // field second.
            string[,] callaza_i_aItems = { { "CALLAZA_EMD1", "CALLAZA_EMD" }, { "CALLAZA_EDAL1", "CALLAZA_EDAL" }, { "CALLAZA_EPMD1", "CALLAZA_EPMD" }, { "CALLAZA_EPDL1", "CALLAZA_EPDL" } };
            Hashtable callaza_l_aAcctCodesToConvert = new Hashtable();
            try
            {
                for (int i = 0; i < callaza_i_aItems.Length / 2; i++)
                {
                    // All four entry fields are cleared first. Those whose displayed field is not
                    // mandatory stay empty on the segmented path.
                    CALLAZA_p_Items.Item(callaza_i_aItems[i, 0]).CALLAZA_p_Value = "";
                    if (CALLAZA_p_Items.Item(callaza_i_aItems[i, 1]).CALLAZA_p_Mandatory)
                    {
                        callaza_l_aAcctCodesToConvert.Add(callaza_i_aItems[i, 1], "");
                    }
                }

                // Only mandatory displayed fields are collected. Their count later decides whether
                // the converted result is complete.
                if (callaza_l_aAcctCodesToConvert.Count > 0)
                if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                {
                        // The separator is substituted into the field itself. The first call
                        // consumes the placeholder, and later calls find nothing to replace.
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);
                        string callaza_l_sSelect = "";
                        string callaza_l_sSelectUnionPart = "";
                        string callaza_l_sUnion = "";
                        for (int i = 0; i < callaza_i_aItems.Length / 2; i++)
                        {
                            if (callaza_l_aAcctCodesToConvert.ContainsKey(callaza_i_aItems[i, 1]))
                            {
                                // Single quotes in the entered value are doubled before it goes
                                // into the SQL text. Each part is tagged with the UID of its
                                // target field and joined to the previous part with " UNION ".
                                callaza_l_sSelectUnionPart = callaza_l_sUnion + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", CALLAZA_p_Items.Item(callaza_i_aItems[i, 1]).CALLAZA_p_Value.Replace("'", "''"));
                                callaza_l_sSelectUnionPart = callaza_l_sSelectUnionPart.Replace("callaza_ItemUIDOut", callaza_i_aItems[i, 0]);
                                callaza_l_sSelect = callaza_l_sSelect + callaza_l_sSelectUnionPart;
                                callaza_l_sUnion = " UNION ";
                            }
                        }

                        DataTable callaza_l_dtTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                        if (callaza_l_dtTable != null)
                        {
                            // Every mandatory field must come back converted. With CALLAZA_EMD and
                            // CALLAZA_EPMD mandatory, two parts are built and exactly two rows are
                            // needed; a missing code gives one row and message 01.
                            if (callaza_l_dtTable.Rows.Count == callaza_l_aAcctCodesToConvert.Count)
                            {
                        for (int i = 0; i < callaza_i_aItems.Length / 2; i++)
                            {
                                if (callaza_l_aAcctCodesToConvert.ContainsKey(callaza_i_aItems[i, 1]))
                                {
                                    // DataTable.Select picks each field's row by the "ItemUID"
                                    // tag, so row order in the union does not matter.
                                    CALLAZA_p_Items.Item(callaza_i_aItems[i, 0]).CALLAZA_p_Value = callaza_l_dtTable.Select("ItemUID='" + callaza_i_aItems[i, 0] + "'")[0]["AcctCode"].ToString();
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
                else
                {
                    // Without segmentation, all four fields are copied, mandatory or not, and the
                    // result is true.
                    for (int i = 0; i < callaza_i_aItems.Length / 2; i++)
                    {
                        CALLAZA_p_Items.Item(callaza_i_aItems[i, 0]).CALLAZA_p_Value = CALLAZA_p_Items.Item(callaza_i_aItems[i, 1]).CALLAZA_p_Value;
                    }
                    callaza_l_bRetVal = true;
                }
                else
                {
                    callaza_l_bRetVal = true;
                }
            }
            catch (Exception e)
            {
                // An exception becomes the message and the result stays false.
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov: " + e.Message;
            }
            return callaza_l_bRetVal;
        }

        /// <summary>
        /// Checks that the movement's validity month comes after the last posted accounting and tax
        /// depreciation, and that no unposted accounting depreciation remains. Messages from every
        /// failing part are joined with blank lines, and the result is true only when all three
        /// parts pass.
        /// </summary>
        private bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bRetVal1 = false;
            bool callaza_l_bRetVal2 = false;
            bool callaza_l_bRetVal3 = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            DataTable callaza_l_clsDataTable = null;
            string callaza_l_sErrMsg = "";
            string callaza_l_sSeparate = "";

            try
            {
                string callaza_l_sDatumUplatnenia = CALLAZA_m_DatumUplatnenia();
                // The year is read from the first four characters and the month from the next two.
                string callaza_l_sRok = callaza_l_sDatumUplatnenia.Substring(0, 4);
                string callaza_l_sMesiac = callaza_l_sDatumUplatnenia.Substring(4, 2);
                // A month with a leading zero loses it: "03" becomes "3". "10" is left alone,
                // because its only zero is not at the start.
                if (callaza_l_sMesiac.LastIndexOf("0") == 0)
                {
                    callaza_l_sMesiac = callaza_l_sMesiac.Replace("0", "");
                }

                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_l_sDatumUplatnenia);
                callaza_l_clsDataTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                if (callaza_l_clsDataTable != null)
                {
                    // The query must return exactly two rows, tagged "POSLEDNY" and "NEZAUC". With
                    // any other count the first two parts stay false, and the method returns false
                    // possibly with no message.
                    if (callaza_l_clsDataTable.Rows.Count == 2)
                    {
                        string callaza_l_sRokPoslUcto = callaza_l_clsDataTable.Select("Kontrola='POSLEDNY'")[0]["RokPoslUcto"].ToString();
                        string callaza_l_sMesiacPoslUcto = callaza_l_clsDataTable.Select("Kontrola='POSLEDNY'")[0]["MesiacPoslUcto"].ToString();
                        // A last posted year or month that is empty or "0" means nothing has been
                        // posted, and the part passes.
                        if (callaza_l_sMesiacPoslUcto != "" & callaza_l_sMesiacPoslUcto != "0" & callaza_l_sRokPoslUcto != "" & callaza_l_sRokPoslUcto != "0")
                        {
                            // The last posted period must be strictly before the validity month.
                            // With validity month 4, a last posted month 3 of the same year
                            // passes, and month 4 fails with message 01. Any earlier year passes.
                            if ((callaza_l_sRokPoslUcto == callaza_l_sRok && System.Convert.ToInt16(callaza_l_sMesiacPoslUcto) < System.Convert.ToInt16(callaza_l_sMesiac)) || System.Convert.ToInt16(callaza_l_sRokPoslUcto) < System.Convert.ToInt16(callaza_l_sRok))
                            {
                                callaza_l_bRetVal1 = true;
                            }
                            else
                            {
                                callaza_l_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
                                callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par1%", callaza_l_sMesiac);
                                callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par2%", callaza_l_sRok);
                                callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par3%", callaza_l_sMesiacPoslUcto);
                                callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par4%", callaza_l_sRokPoslUcto);
                                callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_l_sSeparate + callaza_l_sErrMsg;
                                callaza_l_sSeparate = "\r\n\r\n";
                            }
                        }
                        else
                        {
                            callaza_l_bRetVal1 = true;
                        }

                        // Any positive count of unposted depreciation fails with message 03, which
                        // carries the validity month and year.
                        if (int.Parse(callaza_l_clsDataTable.Select("Kontrola='NEZAUC'")[0]["PocetNezauct"].ToString()) > 0)
                        {
                            callaza_l_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_03");
                            callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par1%", callaza_l_sMesiac);
                            callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par2%", callaza_l_sRok);
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_l_sSeparate + callaza_l_sErrMsg;
                            callaza_l_sSeparate = "\r\n\r\n";
                        }
                        else
                        {
                            callaza_l_bRetVal2 = true;
                        }

                    }
                }

                // Tax depreciation follows the same rule, read by position: the first column is
                // the year and the second the month. An empty result leaves this part false.
                callaza_l_sSelect = callaza_i_sDM_SelectKontrolaDatumuDanovychOdpisov.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sRokPoslUcto = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    string callaza_l_sMesiacPoslUcto = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[1].CALLAZA_p_Value;
                    if (callaza_l_sMesiacPoslUcto != "" & callaza_l_sMesiacPoslUcto != "0" & callaza_l_sRokPoslUcto != "" & callaza_l_sRokPoslUcto != "0")
                    {
                        if ((callaza_l_sRokPoslUcto == callaza_l_sRok && System.Convert.ToInt16(callaza_l_sMesiacPoslUcto) < System.Convert.ToInt16(callaza_l_sMesiac)) || System.Convert.ToInt16(callaza_l_sRokPoslUcto) < System.Convert.ToInt16(callaza_l_sRok))
                        {
                            callaza_l_bRetVal3 = true;
                        }
                        else
                        {
                            callaza_l_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
                            callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par1%", callaza_l_sMesiac);
                            callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par2%", callaza_l_sRok);
                            callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par3%", callaza_l_sMesiacPoslUcto);
                            callaza_l_sErrMsg = callaza_l_sErrMsg.Replace("%par4%", callaza_l_sRokPoslUcto);
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_l_sSeparate + callaza_l_sErrMsg;
                            callaza_l_sSeparate = "\r\n\r\n";
                        }
                    }
                    else
                    {
                        callaza_l_bRetVal3 = true;
                    }
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov: " + e.Message;
            }
            finally
            {
                callaza_l_clsDataSupply?.Dispose();
            }

            return callaza_l_bRetVal1 & callaza_l_bRetVal2 & callaza_l_bRetVal3;
        }

        /// <summary>
        /// Returns the first day of the movement's month, moved one month further unless
        /// CALLAZA_HPUO is "Y". A movement in month 3 gives the first of month 4, or the first of
        /// month 3 when the item is "Y".
        /// </summary>
        private string CALLAZA_m_DatumUplatnenia()
        {
            string callaza_l_sRetVal = "";
            try
            {
                string callaza_l_sDMDate = CALLAZA_p_DatumPohybu;
                // The first six characters of the converted date are kept and the day is forced to
                // "01".
                callaza_l_sDMDate = callaza_l_sDMDate.Substring(0, 6) + "01";

                callaza_l_sDMDate = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDMDate);
                DateTime callaza_l_dtDatum = CALLAZA_m_ParseDateTime(callaza_l_sDMDate);

                if (CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_Value != "Y")
                    callaza_l_dtDatum = callaza_l_dtDatum.AddMonths(1);

                // The result is converted back to the SQL date text used by the depreciation
                // checks and the recalculation procedure.
                callaza_l_sRetVal = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(callaza_l_dtDatum);
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DatumUplatnenia :: " + e.Message);
            }

            return callaza_l_sRetVal;
        }

        /// <summary>
        /// Shows a message from this form's language resources by its key. Callers pass message
        /// keys, not message text.
        /// </summary>
        private void CALLAZA_m_Oznam(string callaza_a_sMsg)
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                     CALLAZA_p_FormName, callaza_a_sMsg);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + e.Message);
            }
        }

        /// <summary>
        /// Only lifting the flags is handled: false with a zero total price clears them, and true
        /// changes nothing.
        /// </summary>
        private void CALLAZA_m_UctyMandatory(bool callaza_a_bMandatory)
        {
            try
            {
                // zruseni mandatory, aby pri nulovej CelkovaCena nebolo nutne povinne vyberat ucty
                if ((callaza_a_bMandatory == false) && (CALLAZA_m_ParseDecimal(callaza_i_sDM_CelkovaCena) == 0))
                {
                    CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items.Item("CALLAZA_EPMD").CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items.Item("CALLAZA_EPDL").CALLAZA_p_Mandatory = false;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena)
        {
            try
            {
                // The rate is read once for either direction. "FM" divides the entered price by it
                // and "SM" multiplies by it, rounding to the totals accuracy.
                decimal callaza_l_dbKurz = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted);

                decimal callaza_l_dbZadanaCena = 0;
                decimal callaza_l_dbVypocitanaCena = 0;


                switch (callaza_a_sVstupnaCena)
                {
                    case "FM":
                        callaza_l_dbZadanaCena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EPCM").CALLAZA_p_ValueConverted);
                        // A rate of zero leaves the system price at 0 instead of dividing. With a
                        // price of 300 and a rate of 1.5, the system price becomes 200.
                        if (callaza_l_dbKurz != 0)
                        {
                            callaza_l_dbVypocitanaCena = callaza_l_dbZadanaCena / callaza_l_dbKurz;
                            callaza_l_dbVypocitanaCena = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dbVypocitanaCena, callaza_i_iAccuracy);
                        }
                        CALLAZA_p_Items.Item("CALLAZA_EPCMSM").CALLAZA_p_ValueConverted = callaza_l_dbVypocitanaCena.ToString();
                        break;
                    case "SM":
                        callaza_l_dbZadanaCena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EPCMSM").CALLAZA_p_ValueConverted);
                        // Going the other way, a system price of 200 at rate 1.5 gives 300. A zero
                        // rate makes the result 0.
                        callaza_l_dbVypocitanaCena = callaza_l_dbZadanaCena * callaza_l_dbKurz;
                        callaza_l_dbVypocitanaCena = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dbVypocitanaCena, callaza_i_iAccuracy);
                        CALLAZA_p_Items.Item("CALLAZA_EPCM").CALLAZA_p_ValueConverted = callaza_l_dbVypocitanaCena.ToString();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + e.Message);
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Posts or reverses the movement in one transaction and returns true on success. It
        /// resolves the accounts and builds the entries when the total price is not zero. A posting
        /// then writes the flags and the cost centre split. A reversal copies the row and deletes
        /// it. Parents are refreshed afterwards, and errors are rethrown with the method name.
        /// </summary>
        public bool CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD1,
                                               bool callaza_a_bCostingCodeDAL1,
                                               bool callaza_a_bProjectCodeMD1,
                                               bool callaza_a_bProjectCodeDAL1,
                                               string callaza_a_sRef1_1,
                                               bool callaza_a_bCostingCodeMD2,
                                               bool callaza_a_bCostingCodeDAL2,
                                               bool callaza_a_bProjectCodeMD2,
                                               bool callaza_a_bProjectCodeDAL2,
                                               string callaza_a_sRef1_2,
                                               bool callaza_a_bStorno,
                                               int callaza_a_iSeries,
                                               string callaza_a_sDatum,
                                               string callaza_a_sRef3)
        {
            bool retval = false;

            try
            {
                // Accounts are resolved before the transaction starts, so a conversion failure
                // only shows a message and writes nothing.
                if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                {
                    CALLAZA_p_SboCompany.StartTransaction();

                    if (CALLAZA_m_ParseDecimal(callaza_i_sDM_CelkovaCena) != 0)
                    {
                        // The split table is loaded with the movement id, the record id and the
                        // movement date, and is reused by
                        // CALLAZA_m_InsertRozpisUctovaniaNaStrediska for the same posting.
                        if (callaza_i_bZauctujZostatkovuCenu && callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR && callaza_a_bCostingCodeMD2)
                        {
                            string callaza_l_sSelect = callaza_i_sSelectZostatkovaCenaPomerna.Replace("callaza_IdPohybu", CALLAZA_p_IDPohyb);
                            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter", callaza_i_sIDMajetok);
                            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_DatumUctovania", CALLAZA_p_DatumPohybu);
                            callaza_i_dtZostatkovaCenaPomerna = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                        }
                        CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD1,
                                                  callaza_a_bCostingCodeDAL1,
                                                  callaza_a_bProjectCodeMD1,
                                                  callaza_a_bProjectCodeDAL1,
                                                  callaza_a_sRef1_1,
                                                  callaza_a_bCostingCodeMD2,
                                                  callaza_a_bCostingCodeDAL2,
                                                  callaza_a_bProjectCodeMD2,
                                                  callaza_a_bProjectCodeDAL2,
                                                  callaza_a_sRef1_2,
                                                  callaza_a_bStorno,
                                                  callaza_a_iSeries,
                                                  ref callaza_a_sDatum,
                                                  ref callaza_a_sRef3);
                    }

                    // A posting writes the flags, inserts the cost centre split rows, commits, and
                    // locks the posted controls.
                    if (!callaza_a_bStorno)
                    {
                        CALLAZA_m_NastavPriznakZauctovania(ref callaza_a_bCostingCodeMD2);
                        if (callaza_i_bZauctujZostatkovuCenu && callaza_i_clsFDPUCV != null && callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR && callaza_a_bCostingCodeMD2)
                        {
                            CALLAZA_m_InsertRozpisUctovaniaNaStrediska();
                        }
                            // The commit runs only while the transaction is still open.
                            if (CALLAZA_p_SboCompany.InTransaction)
                            {
                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                            }
                        retval = true;

                        // The posted flag is also set on the form, so
                        // CALLAZA_m_SetItemsEnableZauctovane can lock the controls without a
                        // reload.
                        CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value = "Y";

                        CALLAZA_m_SetItemsEnableZauctovane();

                        CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;

                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();

                        }
                        else if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                        }
                    }
                    else if (CALLAZA_m_KopirujDoStornovanych(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
                    {
                        // A reversal goes on only when the copy succeeded. The split rows are
                        // removed before the movement is deleted.
                        CALLAZA_m_DeleteRozpisUctovaniaNaStrediska();

                        // This delete commits the open transaction itself, so the check right
                        // after it usually finds none open.
                        CALLAZA_m_DeleteVyradenie(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value));
                            if (CALLAZA_p_SboCompany.InTransaction)
                            {
                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                            }
                        retval = true;
                        if (CALLAZA_p_ParentFormFDPDM != null)
                        {
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        }
                        else if (CALLAZA_p_ParentFormFDPPM != null)
                        {
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + e.Message);
            }
            finally
            {
                // Any transaction left open by a failure, including a failed copy, is rolled back
                // here.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return retval;
        }


        public void CALLAZA_m_RefreshDoklady()
        {
            // Doklady
            if (CALLAZA_p_IDPohyb != "")
            {
                // Both matrices are cleared, so no items of an earlier document remain. Only the
                // document matrix is filled again; the items appear after a row is clicked.
                CALLAZA_Matrix callaza_l_mDokMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MDOK");
                CALLAZA_Matrix callaza_l_mPolMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MDOKP");

                CALLAZA_p_SboForm.Freeze(true);

                // rusim zaznamy v oboch maticiach
                callaza_l_mPolMatrix.CALLAZA_m_Clear();
                callaza_l_mDokMatrix.CALLAZA_m_Clear();

                string callaza_l_sSelect = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_IDPohyb);

                callaza_l_mDokMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);

                // The currency-code columns are added to CALLAZA_MDOK after each refill.
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

                callaza_l_mDokMatrix.CALLAZA_m_SelectionModeAuto();

                callaza_l_mDokMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        private void CALLAZA_m_HandleUcet()
        {
            CALLAZA_DataSupply mRecordSet = null;
            string callaza_l_sSelect = "";
            try
            {
                // CALLAZA_EDAL is handled only while the movement is not posted ("N"). The other
                // three accounts are looked up whatever the posted state.
                if (CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value == "N")
                {
                    // When the placement account's formatted code starts with the CALLAZA_EUP2
                    // template, both the placement account and its format are used. A template
                    // "AB" with placement "AB1" takes "AB1". The non-empty test is needed because
                    // any string starts with "".
                    if ((callaza_i_sZaradenieMDFormat.StartsWith(CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value))
                        && (CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != ""))
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value = callaza_i_sZaradenieMD;
                        CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = callaza_i_sZaradenieMDFormat;
                    }
                    else if (CALLAZA_p_Items.Item("CALLAZA_EUP2").CALLAZA_p_Value != string.Empty)
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter",
                                                                              CALLAZA_p_Items.Item("CALLAZA_EUP2").
                                                                                  CALLAZA_p_Value);
                        mRecordSet = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                        // A chart lookup fills the field only when exactly one account matches the
                        // template. With no match or several, the field keeps its value.
                        if (mRecordSet.CALLAZA_p_Rows.Count == 1)
                        {
                            CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = mRecordSet.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].
                                                                           CALLAZA_p_Value;
                        }
                    }
                    else
                    {
                        // An empty CALLAZA_EUP2 template clears both CALLAZA_EDAL fields.
                        CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value = "";
                        CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = "";
                    }
                }

                if (CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter",
                                                                          CALLAZA_p_Items.Item("CALLAZA_EUP1").CALLAZA_p_Value);
                    mRecordSet = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                    if (mRecordSet.CALLAZA_p_Rows.Count == 1)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Value = mRecordSet.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].
                                                                      CALLAZA_p_Value;
                    }
                }


                if (CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter",
                                                                          CALLAZA_p_Items.Item("CALLAZA_EUP3").CALLAZA_p_Value);
                    mRecordSet = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                    if (mRecordSet.CALLAZA_p_Rows.Count == 1)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EPMD").CALLAZA_p_Value = mRecordSet.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].
                                                                       CALLAZA_p_Value;
                    }
                }

                if (CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter",
                                                                          CALLAZA_p_Items.Item("CALLAZA_EUP4").CALLAZA_p_Value);
                    mRecordSet = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                    if (mRecordSet.CALLAZA_p_Rows.Count == 1)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EPDL").CALLAZA_p_Value = mRecordSet.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].
                                                                       CALLAZA_p_Value;
                    }
                }                
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleUcet :: " + e.Message);
            }
            finally
            {
                mRecordSet?.Dispose();
            }
        }

        private void CALLAZA_m_InsertRozpisUctovaniaNaStrediska()
        {
            try
            {
                string callaza_l_sql = "";
                // For each split row, the row template is appended with its placeholders replaced.
                // Earlier rows are already filled in, so each Replace over the growing text
                // changes only the newly added part.
                foreach (DataRow dr in callaza_i_dtZostatkovaCenaPomerna.Rows)
                {
                    callaza_l_sql = callaza_l_sql + "\r\n" + callaza_i_sInsertRozpisUctovaniaNaStrediska02.Replace("callaza_IdKarty", callaza_i_sIDMajetok);
                    callaza_l_sql = callaza_l_sql.Replace("callaza_IdPohybu", callaza_i_sIDPohyb);
                    callaza_l_sql = callaza_l_sql.Replace("callaza_stredisko", dr["STR"].ToString());
                    // Numbers are written with the invariant culture, so the SQL always gets a dot
                    // as decimal separator, whatever the user's locale.
                    callaza_l_sql = callaza_l_sql.Replace("callaza_koeficient", System.Convert.ToString(dr["Koef"], System.Globalization.CultureInfo.InvariantCulture));
                    callaza_l_sql = callaza_l_sql.Replace("callaza_CiastkaZC_STR", System.Convert.ToString(dr["CiastkaZC_STR"], System.Globalization.CultureInfo.InvariantCulture));
                    callaza_l_sql = callaza_l_sql.Replace("callaza_CiastkaZCSM_STR", System.Convert.ToString(dr["CiastkaZCSM_STR"], System.Globalization.CultureInfo.InvariantCulture));
                }
                // The header template and all row parts run as one command, inside the posting
                // transaction started by CALLAZA_m_SpracujZauctovanie.
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sInsertRozpisUctovaniaNaStrediska01 + callaza_l_sql);

            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_InsertRozpisUctovaniaNaStrediska :: " + e.Message);
            }
        }
        private void CALLAZA_m_DeleteRozpisUctovaniaNaStrediska()
        {
            try
            {
                string callaza_l_sql = "";
                // The split rows are deleted by record id and movement id before a reversed
                // movement is removed.
                callaza_l_sql = callaza_i_sDeleteRozpisUctovaniaNaStrediska.Replace("callaza_IdKarty", callaza_i_sIDMajetok);
                callaza_l_sql = callaza_l_sql.Replace("callaza_IdPohybu", callaza_i_sIDPohyb);
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_l_sql);
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteRozpisUctovaniaNaStrediska :: " + e.Message);
            }
        }

        private void CALLAZA_m_HandlePCDO()
        {
            try
            {
                // With the "SK" country requirement, CALLAZA_HPCDO is shown only for an FDPDM
                // parent whose CALLAZA_COM is "R", "Z" or "U". With any other requirement it is
                // hidden.
                if (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "SK")
                {
                    CALLAZA_p_Items.Item("CALLAZA_HPCDO").CALLAZA_p_SboItem.Visible = false;
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        string callaza_l_sFormMode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_COM").CALLAZA_p_Value;
                        if (callaza_l_sFormMode == "R" || callaza_l_sFormMode == "Z" || callaza_l_sFormMode == "U")
                        {
                            CALLAZA_p_Items.Item("CALLAZA_HPCDO").CALLAZA_p_SboItem.Visible = true;
                        }
                    }
                }
                else
                {
                    CALLAZA_p_Items.Item("CALLAZA_HPCDO").CALLAZA_p_SboItem.Visible = false;
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandlePCDO :: " + e.Message);
            }
        }

        #endregion Public Methods
    }
}
