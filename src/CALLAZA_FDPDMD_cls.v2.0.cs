/*
 * Drives a SAP Business One form that shows and edits one row of the user table CALLAZA_MPOH for
 * an asset, opened from a CALLAZA_FDPDM parent whose items, IDs and refresh method it uses
 * throughout. The constructor loads numbered SQL texts from the XML source, and methods replace
 * placeholders such as callaza_parameter1 before running them; a few texts are rewritten in place
 * and keep their first substitution. Loading either establishes a new row with values copied from
 * the parent or fills the items and document matrices from an existing row. Item presses lead to
 * saving, deleting, adding and removing documents, choosing accounts, posting a journal entry and
 * reversing it, and saving runs a chain of checks before the record update and stored procedures.
 * Several methods share the company transaction: one opens it, another commits or rolls it back,
 * and several finally blocks end whatever is still open.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using SAPbobsCOM;
using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Record;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Each instance keeps the IDs, SQL texts, flags and currency settings below for one open form,
	/// reaches the database through CALLAZA_p_SboCompany and the business helper, and reaches the
	/// add-on through CALLAZA_p_AddOn.
	/// </summary>
	public class CALLAZA_FDPDMD : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Members

        /// <summary>
        /// The add-on that created this form; CALLAZA_p_AddOn returns it, and the business helper,
        /// currency settings and most message boxes are reached through it, so it must be set
        /// before either property is read.
        /// </summary>
        CALLAZA.MAJETOK.CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Parent form, set by CALLAZA_m_SettingParentForms only when the parent object's full type
        /// name is CALLAZA.MAJETOK.CALLAZA_FDPDM; otherwise it stays null and the null checks in
        /// CALLAZA_m_LoadForm, CALLAZA_m_RefreshDoklady and CALLAZA_m_VymazDoklad skip their work.
        /// </summary>
        CALLAZA.MAJETOK.CALLAZA_FDPDM callaza_i_clsFDPDM;
        /// <summary>
        /// Posting form opened for a reversal in CALLAZA_m_StornoPohybu; it is kept so its
        /// CALLAZA_p_Storno flag can be set after creation. The normal posting path in
        /// CALLAZA_m_ZauctujPohyb creates the same form type without storing it.
        /// </summary>
        CALLAZA.MAJETOK.CALLAZA_FDPUC callaza_i_clsFDPUC;

        /// <summary>
        /// Set to true just before the CALLAZA_FZDOK form is created in CALLAZA_m_PridajDoklad and
        /// exposed through CALLAZA_p_PressedPridajDoklad, whose setter lets other code reset it;
        /// this class itself never sets it back to false.
        /// </summary>
        bool callaza_i_bPressedPridajDoklad = false;
        /// <summary>
        /// These two flags record whether the CALLAZA_BMD or the CALLAZA_BDAL button opened the
        /// CALLAZA_FZUO form and are exposed through public properties; this class only ever sets
        /// them to true.
        /// </summary>
        bool callaza_i_bPressed_ZnizenieCenyUctujMD = false;
        bool callaza_i_bPressed_ZnizenieCenyUctujDAL = false;

        /// <summary>
        /// Shared message buffer. Several checks write into it through out parameters and button
        /// handlers put language texts into it, so its content is meaningful only right after the
        /// call that filled it.
        /// </summary>
        string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Name of the user table whose row this form edits; the constructor sets it to
        /// CALLAZA_MPOH, and it is used for establishing, deleting and updating that row and as the
        /// table of every additive value queued in this class.
        /// </summary>
        string callaza_i_sUserTableName;
        /// <summary>
        /// Flag passed as the only argument to the _GetINVCislo stored procedure when a journal
        /// entry is built; nothing in this class changes it from its initial value.
        /// </summary>
        string callaza_i_sMajetok_Flag = "I";
        /// <summary>
        /// Number returned by _GetINVCislo. It is fetched at the start of
        /// CALLAZA_m_ZauctujJournalEntries, goes into Reference2 of the entry and both lines, and
        /// on the normal posting path is written to U_CALLAZA_IDOK and then reset to empty; the
        /// reversal path neither writes nor clears it.
        /// </summary>
        string callaza_i_sInternyDoklad = "";
        /// <summary>
        /// Col3 value of the row last clicked in CALLAZA_MDOK. CALLAZA_m_VymazDoklad does nothing
        /// while it is empty and clears it after deleting, so a document row must be clicked again
        /// before the next deletion.
        /// </summary>
        string callaza_i_sIdentifikatorMDOK = "";
        /// <summary>
        /// Memo text read once from the language resource under key CALLAZA_FDPDMD_01; in every
        /// memo of the journal entry it follows the optional reversal text and precedes the
        /// CALLAZA_EIC value.
        /// </summary>
        string callaza_i_sMemoJE;
        /// <summary>
        /// Asset ID read from the first foreign-key item at the end of load; it is substituted into
        /// the two period-check selects and the account select, which are then kept in their
        /// substituted form.
        /// </summary>
        string callaza_i_sIDMajetok = "";
        /// <summary>
        /// ID of the movement row. Load copies it from the parent for an existing movement, and a
        /// successful save or a document add sets it to the primary key value; the date check sends
        /// "-1" instead when it is empty.
        /// </summary>
        string callaza_i_sIDPohyb = "";
        /// <summary>
        /// Document ID supplied through the set-only CALLAZA_p_IDDokladu;
        /// CALLAZA_m_RefreshSumaPohybu with "P" uses it to read the added document's amount and
        /// then empties it.
        /// </summary>
        string callaza_i_sIDDokladu = "";
        /// <summary>
        /// Account codes read at load from the account select when it returns exactly one row; with
        /// any other row count they stay empty. CALLAZA_m_HandleComboCPSP copies them crosswise
        /// into the debit and credit items, and the Format variants hold the displayed form of each
        /// code.
        /// </summary>
        string callaza_i_sZaradenieMD = "";
        string callaza_i_sZaradenieMDFormat = "";
        string callaza_i_sZaradenieDAL = "";
        string callaza_i_sZaradenieDALFormat = "";
        
        /// <summary>
        /// Result of the last ITEM_PRESSED before-action: false when the save behind item "1"
        /// failed. The after-action reads it to cancel the event and keep the form in update mode.
        /// </summary>
        bool callaza_i_bBubbleEvent = true;

        //Matrix handling
        string[,] callaza_i_aCols = new string[,] {{"CALLAZA_MDOK","Col92","Col93","S",""},
                                               {"CALLAZA_MDOK","Col102","Col103","S",""},
                                               {"CALLAZA_MDOKP","Col192","Col193","S",""}};

		/// <summary>
		/// Row count of the card-data select at load. CALLAZA_m_ArchivaciaUdajov returns false when
		/// it is zero, so the save stops after opening its transaction and the finally block of
		/// CALLAZA_m_AktualizujPohyb rolls that transaction back without a message.
		/// </summary>
		int callaza_i_iUdajeKartyCount;

        //SQL selects
        string callaza_i_sDM_SelectZnizenieCeny;
        /// <summary>
        /// SQL texts loaded in CALLAZA_m_SettingFormSelects by entry number; all stay empty when
        /// the parent is not a CALLAZA_FDPDM. Most are copied before their placeholders are
        /// replaced, but the card-data, account, period-check and segmented-account texts are
        /// overwritten in place and so keep their first substitution.
        /// </summary>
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
        string callaza_i_sDM_SelectAcctCodePreSegmentovane;
        string callaza_i_sDM_SelectUdajeKarty;
        string callaza_i_sSelectKontrolaDanovychOdpisov;
        string callaza_i_sSelectKontrolaUctovnychOdpisov;
        string callaza_i_sSelectZaradenieUcty;
        string callaza_i_sSelectPocetObdobiZostavajucich;        

        //Currency
        decimal callaza_i_dZmenaSumyPohybu = 0;
		/// <summary>
		/// Rate accuracy parsed from the company admin setting in the constructor; int.Parse throws
		/// a FormatException when the setting text is not an integer, which aborts the constructor.
		/// </summary>
		int callaza_i_iRateAccuracy;
        /// <summary>
        /// Decimal places for totals, taken from the add-on; CALLAZA_m_VypocitajCenu rounds to it,
        /// and the currency-code column helper receives it together with the right-side display
        /// flag below.
        /// </summary>
        int callaza_i_iAccuracy;
        bool callaza_i_bDisplayCurrencyontheRight;
        #endregion

        #region Constructor
        /// <summary>
        /// The add-on field is assigned before anything reads CALLAZA_p_AddOn or
        /// CALLAZA_p_Bussiness, since both properties go through it, and the parent form is
        /// resolved before the SQL texts are loaded; both steps repeat the same parent-type test.
        /// The field values set by the initializers above are assigned again here.
        /// </summary>
        public CALLAZA_FDPDMD(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sUserTableName = "CALLAZA_MPOH";
            callaza_i_sErrMsg = string.Empty;
            callaza_i_sMajetok_Flag = "I";
            callaza_i_sInternyDoklad = "";
            callaza_i_sIdentifikatorMDOK = "";
            callaza_i_sIDMajetok = "";
            callaza_i_sIDPohyb = "";
            callaza_i_sIDDokladu = "";
            callaza_i_sZaradenieMD = "";
            callaza_i_sZaradenieMDFormat = "";
            callaza_i_sZaradenieDAL = "";
            callaza_i_sZaradenieDALFormat = "";

            callaza_i_bBubbleEvent = true;

            //Matrix handling
            callaza_i_aCols = new string[,] {{"CALLAZA_MDOK","Col92","Col93","S",""},
                                         {"CALLAZA_MDOK","Col102","Col103","S",""},
                                         {"CALLAZA_MDOKP","Col192","Col193","S",""}};

            //SQL selects
            callaza_i_sDM_SelectZnizenieCeny = ""; callaza_i_sDM_SelectSatusZnizenieCeny = "";
            callaza_i_sDM_SelectDoklady = ""; callaza_i_sDM_SelectPolozky = "";
            callaza_i_sDM_SelectSumaDokladu = ""; callaza_i_sDM_SelectOverenieDatumu = "";
            callaza_i_sDM_SelectKontrolaZnizenia = ""; callaza_i_sDM_SelectKontrolaZauctovaniaZnizenia = "";
            callaza_i_sDM_SelectMaximalnyDatumPohybov = ""; callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = "";
            callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = "";
            callaza_i_sDM_SelectAcctCodePreSegmentovane = ""; callaza_i_sDM_SelectUdajeKarty = "";
            callaza_i_sSelectKontrolaDanovychOdpisov = ""; callaza_i_sSelectKontrolaUctovnychOdpisov = ""; callaza_i_sSelectZaradenieUcty = "";
            callaza_i_sSelectPocetObdobiZostavajucich = "";

			//currency
			string tempStr = string.Empty;

			callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Reads the memo prefix through CALLAZA_p_AddOn, which is why callaza_i_clsAddOn is
            // assigned on the line before.
            callaza_i_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMD_01");

            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();



			// The admin value comes back through the ref string, which starts empty; int.Parse on
			// the next line throws if the string is still empty or not a whole number.
			CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref tempStr);

			callaza_i_iRateAccuracy = int.Parse(tempStr);
            callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
		}
		#endregion

		#region Methods
		#region Setting form selects
		/// <summary>
		/// Casts the parent object to CALLAZA_FDPDM only when its runtime type's full name matches
		/// exactly; a derived type or any other parent leaves the field null.
		/// </summary>
		private void CALLAZA_m_SettingParentForms()
        {
            if ((CALLAZA_p_ParentObject != null) && (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM"))
            {
                callaza_i_clsFDPDM = (CALLAZA.MAJETOK.CALLAZA_FDPDM)CALLAZA_p_ParentObject;
            }
        }
        /// <summary>
        /// Loads the SQL texts by their entry number in the XML file named by
        /// CALLAZA_p_SqlSourceFileName; the numbers, not the field names, decide which text each
        /// field holds. With any other parent every field keeps its empty string.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if ((CALLAZA_p_ParentObject != null) && (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM"))
            {
                callaza_i_sDM_SelectZnizenieCeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                callaza_i_sDM_SelectSatusZnizenieCeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                callaza_i_sDM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
                callaza_i_sDM_SelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                callaza_i_sDM_SelectSumaDokladu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
                callaza_i_sDM_SelectOverenieDatumu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
                callaza_i_sDM_SelectKontrolaZnizenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                callaza_i_sDM_SelectKontrolaZauctovaniaZnizenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
                callaza_i_sDM_SelectMaximalnyDatumPohybov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
                callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
                callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
                callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
                callaza_i_sDM_SelectUdajeKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
                callaza_i_sSelectKontrolaDanovychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 17);
                callaza_i_sSelectKontrolaUctovnychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
                callaza_i_sSelectZaradenieUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);
                callaza_i_sSelectPocetObdobiZostavajucich = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 20);
            }
        }
        #endregion

		#region Public properties
		public CALLAZA.MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        /// <summary>
        /// Business helper reached through the add-on; it supplies data supplies, data tables,
        /// stored procedure calls, date conversion, rounding and permission checks used below.
        /// </summary>
        public CALLAZA.MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        public CALLAZA.MAJETOK.CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get { return callaza_i_clsFDPDM; }
        }
        /// <summary>
        /// Public flags and IDs below let the child forms created with this form as parent read or
        /// set state; their setters and getters only copy the backing fields.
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
        public string CALLAZA_p_IDPohyb
        {
            set { callaza_i_sIDPohyb = value; }
            get { return callaza_i_sIDPohyb; }
        }
        /// <summary>
        /// Set-only; the value is read and then cleared by CALLAZA_m_RefreshSumaPohybu case "P".
        /// </summary>
        public string CALLAZA_p_IDDokladu
        {
            set { callaza_i_sIDDokladu = value; }
        }
        public bool CALLAZA_p_PressedZnizenieCenyUctujMD
        {
            set { callaza_i_bPressed_ZnizenieCenyUctujMD = value; }
            get { return callaza_i_bPressed_ZnizenieCenyUctujMD; }
        }
        public bool CALLAZA_p_PressedZnizenieCenyUctujDAL
        {
            set { callaza_i_bPressed_ZnizenieCenyUctujDAL = value; }
            get { return callaza_i_bPressed_ZnizenieCenyUctujDAL; }
        }
        public string CALLAZA_p_MemoJE
        {
            get { return callaza_i_sMemoJE; }
        }
        /// <summary>
        /// Movement date in its converted text form, whose first four characters are the year and
        /// the next two the month, as CALLAZA_m_KontrolaDatumuOdpisov reads it;
        /// CALLAZA_m_OverenieRozne passes it as the second placeholder.
        /// </summary>
        public string CALLAZA_p_DatumPohybu
        {
            get { return CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted; }
        }
		#endregion
		#endregion

		#region Event methods
		#region CALLAZA_m_FormLoadEvent
		/// <summary>
		/// Fills the form before the base load handler runs, so the base sees the items, record and
		/// mode already set up.
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }
        #endregion

        #region CALLAZA_m_FORM_CLOSE_BeforeActionFALSE
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {

            // A row established at load but never saved is deleted on close, so closing a new,
            // unsaved form leaves no empty row in CALLAZA_MPOH.
            if(CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished == true)
            {
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }            

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Reset on each press, so a failure from an earlier save does not carry into this one;
            // only item "1" in update mode can set it to false.
            callaza_i_bBubbleEvent = true;

            try
            {
                switch (pVal.ItemUID)
                {
                    // Item "1" runs the save only in update mode; in other modes nothing happens
                    // here and the press goes on to the base handler.
                    case "1":
                        if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                        {
                            // A failed save is recorded in the field rather than in BubbleEvent,
                            // because the base call in finally assigns BubbleEvent; the
                            // after-action for the same press reads the field.
                            if (!CALLAZA_m_AktualizujPohyb())
                            {
                                callaza_i_bBubbleEvent = false;
                            }
                        }
                        break;
                    // Buttons CALLAZA_BVP, CALLAZA_BPD and CALLAZA_BVD delete the movement, add a
                    // document and delete the selected document; each does its own checks and
                    // messages.
                    case "CALLAZA_BVP":
                        CALLAZA_m_VymazPohyb();
                        break;
                    case "CALLAZA_BPD":
                        CALLAZA_m_PridajDoklad();
                        break;
                    case "CALLAZA_BVD":
                        CALLAZA_m_VymazDoklad();
                        break;
                    // Both account buttons share one handler that opens the CALLAZA_FZUO form,
                    // then put the form into update mode so the next press of item "1" runs the
                    // save.
                    case "CALLAZA_BMD":
                    case "CALLAZA_BDAL":
                        CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
                        CALLAZA_m_ModeUpdate();
                        break;
                    // Posting is allowed only from OK mode, so a movement with unsaved edits
                    // cannot be posted; in any other mode the CALLAZA_m_Oznam_01 message is shown
                    // instead.
                    case "CALLAZA_BZP":
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ZauctujPohyb();
                        }
                        else
                        {
                            CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        }
                        break;
                    case "CALLAZA_BSP":
                        CALLAZA_m_StornoPohybu();
                        break;
                    // Tabs CALLAZA_F1 and CALLAZA_F2 switch the pane level; load hides CALLAZA_F2
                    // and starts on pane 1.
                    case "CALLAZA_F1":
                        CALLAZA_p_SboForm.PaneLevel = 1;
                        break;
                    case "CALLAZA_F2":
                        CALLAZA_p_SboForm.PaneLevel = 2;
                        break;
                    // Applies the CALLAZA_HNND checkbox to the extra fields, then marks the
                    // checkbox changed so its value is included in the changed items written by
                    // the next save.
                    case "CALLAZA_HNND":
                        CALLAZA_m_HandleHNND(false);
                        // Any exception from these handlers is shown in a message box, and the
                        // base handler still runs from the finally block.
                        CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }
        #endregion
        
        #region CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // BubbleEvent starts true and the base is called only while it stays true, so
            // cancelling item "1" here also skips the base after-action.
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                // Switching CALLAZA_HZPO enables the period count or resets it to the original
                // value; marking the checkbox changed makes the save include it.
                case "CALLAZA_HZPO":
                    CALLAZA_m_SetItemsEnablePocetObdobi();
                    CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
                    break;
                case "1":
                    // When the before-action save failed but the form has already dropped to OK
                    // mode, the event is cancelled and update mode is restored, so the user's
                    // edits stay pending and can be saved again.
                    if (callaza_i_bBubbleEvent == false)
                    {
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            BubbleEvent = false;
                            CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
                        }
                    }
                    break;
            }

            if (BubbleEvent == true)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }
        #endregion

        #region CALLAZA_m_CLICK_BeforeActionFALSE
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Only clicks on data rows of CALLAZA_MDOK load the detail matrix; a row value of zero
            // or less is skipped and the base still runs.
            if (pVal.ItemUID == "CALLAZA_MDOK" && pVal.Row > 0)
            {
                CALLAZA_Matrix callaza_l_clsMatrixDetail = CALLAZA_p_Matrixes.Item("CALLAZA_MDOKP");
                callaza_l_clsMatrixDetail.CALLAZA_m_Clear();

                CALLAZA_p_SboForm.Freeze(true);
                // The clicked row's Col3 becomes the selected document, which
                // CALLAZA_m_VymazDoklad later deletes.
                callaza_i_sIdentifikatorMDOK = CALLAZA_p_Matrixes.Item("CALLAZA_MDOK").CALLAZA_m_GetCellValue("Col3", pVal.Row);
                // The document identifier fills callaza_parameter1 and the movement ID fills
                // callaza_parameter2 in a copy of the item select, leaving the stored text
                // reusable for the next click.
                string callaza_l_sSelect = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", callaza_i_sIdentifikatorMDOK);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_IDPohyb);

                
                callaza_l_clsMatrixDetail.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);
                // Adds currency-code columns to the detail matrix using callaza_i_aCols, the
                // column table shared with the master matrix and the visibility helper; it is
                // passed by ref, so the helper may change it.
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

                callaza_l_clsMatrixDetail.CALLAZA_m_SelectionModeAuto();
                callaza_l_clsMatrixDetail.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region CALLAZA_m_VALIDATE_BeforeActionFALSE
        /// <summary>
        /// Recomputes linked amounts when a field is validated after a change; unchanged fields
        /// skip the work but are still marked changed at the end.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            decimal callaza_l_dValOne = 0; decimal callaza_l_dValTwo = 0;
            switch (pVal.ItemUID)
            {
                // A changed local total recomputes its system-currency twin by dividing by the
                // rate; a changed system total does the reverse by multiplying.
                case "CALLAZA_ESUMA":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("FM", "CALLAZA_ESUMA", "CALLAZA_ESUMSM");
                    }
                    break;
                case "CALLAZA_ESUMSM":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("SM", "CALLAZA_ESUMSM", "CALLAZA_ESUMA");
                    }
                    break;
                // A new movement date is copied into CALLAZA_EUPOD and, when CALLAZA_CUP is "3",
                // CALLAZA_ECOOD and CALLAZA_ECODO are recalculated through
                // CALLAZA_m_PrepocetCasovehoPlanu.
                case "CALLAZA_EDPOH":
                     if(pVal.ItemChanged)
                    {
                        CALLAZA_m_NastavDatumUplatnenia(pVal.ItemUID, false);

                        if (CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value == "3")
                        {
                            CALLAZA_m_PrepocetCasovehoPlanu("U", true);
                        }
                    }
                    break;
                // A new period count recalculates the same two dates whatever the value of
                // CALLAZA_CUP.
                case "CALLAZA_EUPR2":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_PrepocetCasovehoPlanu("U", false);
                    }
                    break;
                // CALLAZA_ECV becomes CALLAZA_ERUO minus CALLAZA_EDD, for example 1000 and 250
                // give 750. The changed field is then converted into its system-currency twin,
                // whose UID is the same with "S" appended, so CALLAZA_EDD feeds CALLAZA_EDDS.
                case "CALLAZA_ERUO":
                case "CALLAZA_EDD":
                    if (pVal.ItemChanged)
                    {
                        callaza_l_dValOne = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ERUO").CALLAZA_p_ValueConverted);
                        callaza_l_dValTwo = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EDD").CALLAZA_p_ValueConverted);

                        CALLAZA_p_Items.Item("CALLAZA_ECV").CALLAZA_p_ValueConverted = (callaza_l_dValOne - callaza_l_dValTwo).ToString();
                        CALLAZA_m_VypocitajCenu("FM", pVal.ItemUID, pVal.ItemUID + "S");
                    }
                    break;
                case "CALLAZA_ERUOS":
                case "CALLAZA_EDDS":
                    if (pVal.ItemChanged)
                    {
                        callaza_l_dValOne = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ERUOS").CALLAZA_p_ValueConverted);
                        callaza_l_dValTwo = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EDDS").CALLAZA_p_ValueConverted);

                        // The system-currency difference is computed the same way, for example 40
                        // minus 10 puts 30 into CALLAZA_ECVS.
                        CALLAZA_p_Items.Item("CALLAZA_ECVS").CALLAZA_p_ValueConverted = (callaza_l_dValOne - callaza_l_dValTwo).ToString();
                        // Dropping the last character of the UID turns an "S" item back into its
                        // local-currency twin. For example, CALLAZA_EDDS becomes CALLAZA_EDD.
                        CALLAZA_m_VypocitajCenu("SM", pVal.ItemUID, pVal.ItemUID.Substring(0, pVal.ItemUID.Length - 1));
                    }
                    break;
            }
            // Every validated item is marked changed, even when pVal.ItemChanged is false, so it
            // is included in the items written by the next save.
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region CALLAZA_m_COMBO_SELECT_BeforeActionFALSE
        /// <summary>
        /// A selection in CALLAZA_CPSP refills the account items; every combo that raises the event
        /// is marked changed for the next save.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_CPSP")
            {
                CALLAZA_m_HandleComboCPSP(pVal);
            }
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region CALLAZA_m_GOT_FOCUS_BeforeActionFALSE
        /// <summary>
        /// Records the focused item in CALLAZA_p_FocusedItem; the count check skips focus events
        /// that arrive while the items collection is still empty.
        /// </summary>
        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_Items.Count > 0)
            {
                CALLAZA_p_FocusedItem = CALLAZA_p_Items.Item(pVal.ItemUID);
            }
            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #endregion

        #region Methods
        #region Load form
        /// <summary>
        /// Prepares the form in one of two ways, chosen by the parent's
        /// CALLAZA_p_PridajOvplyvnenieOdpisov flag: a new row is established with values copied
        /// from the parent, or an existing movement is loaded with its documents. Both then set
        /// currency and plan-field visibility and OK mode; after that the asset ID is bound into
        /// three selects and the account pair is read. Errors are rethrown with the form and method
        /// name prefixed, and the data supply is disposed in every case.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            try
            {
                // All six toolbar icons are switched off for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    // The asset ID replaces the placeholder in the field itself.
                    // CALLAZA_m_ZmenaUdajov later reuses this substituted query.
                    callaza_i_sDM_SelectUdajeKarty = callaza_i_sDM_SelectUdajeKarty.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
                    // One card-data query serves two purposes: its row count is kept for the
                    // archive step of the save, and its first row supplies the exchange rate for a
                    // new movement.
                    callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectUdajeKarty);
                    callaza_i_iUdajeKartyCount = callaza_l_clsDataSupply.CALLAZA_p_Rows.Count;

                    // New movement: identifying values, CALLAZA_CUP, the period count and both
                    // plan dates are copied from the parent. The period count goes into both
                    // CALLAZA_EUPR1 and CALLAZA_EUPR2, so the save sees no changed count until the
                    // user edits CALLAZA_EUPR2.
                    if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                        CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EUPR").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EUPR").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_ECODO").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_ECODO").CALLAZA_p_Value;
                        // The local currency code is shown next to the local amount; the rate is
                        // copied only when the card-data query returned a row, otherwise
                        // CALLAZA_EKURZ keeps its value and conversions by a zero rate write 0.
                        CALLAZA_p_Items.Item("CALLAZA_EMNS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
                        }

                        string callaza_l_sPrimaryKeyValue = "";
                        // Establishes the row now to obtain its primary key. An error shows the
                        // description and leaves the key item unchanged. The row counts as only
                        // established until saved, which is what the close handler checks before
                        // deleting it.
                        CALLAZA_RecordResult callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_sPrimaryKeyValue);
                        if (!callaza_l_clsRecordResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sPrimaryKeyValue;
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        // The parent's flag is cleared so the next form opened from it loads an
                        // existing movement instead of establishing another row.
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov = false;
                    }
                    else
                    {
                        // Existing movement: the movement ID comes from the parent and, with the
                        // parent's asset ID, fills a copy of the movement select whose first
                        // record sets the item values.
                        CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
                        string callaza_l_callaza_i_sDM_SelectZnizenieCeny = callaza_i_sDM_SelectZnizenieCeny.Replace("callaza_parameter1", CALLAZA_p_IDPohyb);
                        callaza_l_callaza_i_sDM_SelectZnizenieCeny = callaza_l_callaza_i_sDM_SelectZnizenieCeny.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);

                        CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_callaza_i_sDM_SelectZnizenieCeny);
                        // Reloads the document matrix, then locks the fields of a posted movement,
                        // then parses the movement date without overwriting CALLAZA_EUPOD, because
                        // the load flag is set.
                        CALLAZA_m_RefreshDoklady();
                        CALLAZA_m_SetItemsEnableZauctovane();
                        CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", true);
                    }

                    //handling currency extended evidence
                    if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        // System-currency fields and matrix columns are shown only when the
                        // company's local and system currencies differ and the add-on's
                        // system-currency evidence is enabled; otherwise the matrix columns are
                        // hidden.
                        CALLAZA_p_Items.Item("CALLAZA_LSUMSM").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_EMNSS").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_EMNSS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                        CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 80);
                    } else
                    {
                        CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
                    }
                    // Decides from CALLAZA_HZPO whether CALLAZA_EUPR2 is editable; this runs after
                    // the posted-field lock, so it can enable CALLAZA_EUPR2 again when
                    // CALLAZA_HZPO is "Y".
                    CALLAZA_m_SetItemsEnablePocetObdobi();

                    bool callaza_l_bVisible = false;
                    // The plan fields, the period checkbox and CALLAZA_EUPOD are shown only when
                    // CALLAZA_CUP is "3"; for any other value they are all hidden together.
                    if (CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value == "3")
                    {
                        callaza_l_bVisible = true;
                    }

                    CALLAZA_p_Items.Item("CALLAZA_LUP").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LUPR").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LCOD").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LCDO").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_ECODO").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LUPOD").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EUPOD").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    // The form starts in OK mode, so posting is available at once and the save
                    // runs only after the form reaches update mode.
                    CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                }

                // This part runs even without a CALLAZA_FDPDM parent. The asset ID from the first
                // foreign key is written into the stored texts themselves, so later calls reuse
                // the substituted text and never see the placeholder again.
                callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value;
                callaza_i_sSelectKontrolaDanovychOdpisov = callaza_i_sSelectKontrolaDanovychOdpisov.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                callaza_i_sSelectKontrolaUctovnychOdpisov = callaza_i_sSelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                callaza_i_sSelectZaradenieUcty = callaza_i_sSelectZaradenieUcty.Replace("callaza_parameter1", callaza_i_sIDMajetok);

                System.Data.DataTable callaza_l_tDataTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectZaradenieUcty);
                // The account pair is taken only when the select returns exactly one row; zero or
                // several rows leave the four account fields empty, and CALLAZA_m_HandleComboCPSP
                // then fills the account items with empty values.
                if (callaza_l_tDataTable.Rows.Count == 1)
                {
                    callaza_i_sZaradenieMD = callaza_l_tDataTable.Rows[0]["U_CALLAZA_MD"].ToString();
                    callaza_i_sZaradenieMDFormat = callaza_l_tDataTable.Rows[0]["U_CALLAZA_MD_Format"].ToString();
                    callaza_i_sZaradenieDAL = callaza_l_tDataTable.Rows[0]["U_CALLAZA_DAL"].ToString();
                    callaza_i_sZaradenieDALFormat = callaza_l_tDataTable.Rows[0]["U_CALLAZA_DAL_Format"].ToString();
                }

                // The second tab is hidden and pane 1 is shown, whichever branch ran above.
                CALLAZA_p_Items.Item("CALLAZA_F2").CALLAZA_p_SboItem.Visible = false; 
				CALLAZA_p_SboForm.PaneLevel = 1;
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }
        }
        #endregion

        #region Medzne inventarne cislo
        /// <summary>
        /// Fetches the next internal document number from the _GetINVCislo procedure for the given
        /// flag, returning the third column of the first result row. An error or an empty result
        /// shows the procedure's error text and returns an empty string, which then becomes the
        /// references of the entry; exceptions are rethrown with a prefix.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string callaza_l_sDM_IntCislo = "";

			try
			{
				ArrayList callaza_l_clsArrayList = new ArrayList();
				callaza_l_clsArrayList.Add(callaza_a_sDM_Flag);
				// The procedure name is built as sp_ plus the namespace prefix, the add-on code
				// and a suffix; every stored procedure call in this form follows the same pattern.
				CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_l_clsArrayList);

				if ((!callaza_l_clsResultSP.CALLAZA_p_IsError) && (!callaza_l_clsResultSP.CALLAZA_p_IsResultTableNullRows))
				{
					callaza_l_sDM_IntCislo = callaza_l_clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
				}
			}
			catch (Exception callaza_l_clsException)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + callaza_l_clsException.Message);
			}
            return callaza_l_sDM_IntCislo;
        }
        #endregion

        #region Znizenie ceny
        /// <summary>
        /// Runs the _DeleteZhodnotenieDM procedure for the movement, asset and mark (callers pass
        /// "V" for deletion and "S" for reversal) and then recalculates the card. It opens a
        /// transaction only when none is open and commits only one it opened; on either procedure
        /// error it rolls back whatever transaction is open, including a caller's, and shows the
        /// error.
        /// </summary>
        private void CALLAZA_m_DeleteZnizenieCeny(int callaza_a_iPohybID, int callaza_a_iMajetokID, string callaza_a_sPriznak)
        {
            // Records whether this call owns the transaction; both the commit and the rollback in
            // finally depend on it.
            bool callaza_l_bVlastnaTransakcia = !CALLAZA_p_SboCompany.InTransaction;
            try
            {
                ArrayList callaza_l_clsArrayList = new ArrayList();
                callaza_l_clsArrayList.Add(callaza_a_iPohybID);
                callaza_l_clsArrayList.Add(callaza_a_iMajetokID);
                callaza_l_clsArrayList.Add(callaza_a_sPriznak);

                if (callaza_l_bVlastnaTransakcia)
                    CALLAZA_p_SboCompany.StartTransaction();

                CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZhodnotenieDM", callaza_l_clsArrayList);
                
                if (!callaza_l_clsResultSP.CALLAZA_p_IsError)
                {
                    // The card is recalculated with "Y" inside the same transaction, so the
                    // procedure's changes and the recalculation are kept or discarded together.
                    callaza_l_clsResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");
                    if (callaza_l_clsResultSP.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else if (callaza_l_bVlastnaTransakcia)
                    {
                        // When a caller owns the transaction, success leaves it open for that
                        // caller to commit.
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                    }
                }
                else
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteZnizenieCeny :: " + ex.Message);
            }
            finally
            {
                // A transaction this method opened and did not finish, for example after an
                // exception, is rolled back here.
                if (CALLAZA_p_SboCompany.InTransaction && callaza_l_bVlastnaTransakcia)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
        }
        #endregion

        #region Doklad
        /// <summary>
        /// Removes one document from the movement: it first reads that document's amount into
        /// callaza_i_dZmenaSumyPohybu, then calls the _DeleteKartaMajetku procedure with the asset
        /// ID, "3", the document ID and an empty string. A procedure error is thrown, so
        /// CALLAZA_m_VymazDoklad rolls back its transaction. CALLAZA_m_RefreshSumaPohybu("V") must
        /// follow to subtract the amount.
        /// </summary>
        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                // The amount is read before the procedure runs; the movement ID here comes from
                // the CALLAZA_EPOH@ item and the document ID fills callaza_parameter2.
                string callaza_l_sSelect = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", CALLAZA_p_Items.Item("CALLAZA_EPOH@").CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_a_iDokladID.ToString());
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                // When the select returns no row, callaza_i_dZmenaSumyPohybu keeps the value from
                // an earlier call.
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_i_dZmenaSumyPohybu = CALLAZA_m_ParseDecimal(callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                }

                ArrayList callaza_l_clsArrayList = new ArrayList();
                callaza_l_clsArrayList.Add(callaza_a_iMajetokID);
                callaza_l_clsArrayList.Add("3");
                callaza_l_clsArrayList.Add(callaza_a_iDokladID);
                callaza_l_clsArrayList.Add("");

                CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", callaza_l_clsArrayList);


                if (callaza_l_clsResultSP.CALLAZA_p_IsError)
                {
                    throw new Exception(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }
        }
        #endregion

        #region Storno
        /// <summary>
        /// Runs the _StornoKartaMajetku procedure with the asset ID, "2", the movement ID and the
        /// current user's signature. Returns true on success; on a procedure error it shows the
        /// message and returns false, which makes CALLAZA_m_SpracujZauctovanie skip the deletion
        /// and commit.
        /// </summary>
        bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            bool callaza_l_bStorno = false;

            try
            {
                ArrayList callaza_l_clsArrayList = new ArrayList();
                callaza_l_clsArrayList.Add(callaza_a_iMajetokID);
                callaza_l_clsArrayList.Add("2");
                callaza_l_clsArrayList.Add(callaza_a_iPohybID);
                callaza_l_clsArrayList.Add(CALLAZA_p_SboCompany.UserSignature);
                CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", callaza_l_clsArrayList);

                if (callaza_l_clsResultSP.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    callaza_l_bStorno = true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + ex.Message);
            }

            return callaza_l_bStorno;
        }
        #endregion

        #region Vypocet na karte
        /// <summary>
        /// Runs the _VypocetNaKarte procedure with the asset ID, the add-on code, the movement
        /// date, the recalculation flag and the movement's primary key. It starts a transaction
        /// when none is open and never ends one, so the caller must commit or roll back. Any
        /// exception is caught and returned inside a new result carrying its message, so callers
        /// inspect the result instead of catching.
        /// </summary>
        private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            CALLAZA_ResultSP callaza_l_clsResultSP;
            try
            {
                if (!CALLAZA_p_SboCompany.InTransaction)
                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();

                ArrayList callaza_l_clsArrayListNaKartu = new ArrayList();
                callaza_l_clsArrayListNaKartu.Add(callaza_a_iMajetokID);
                callaza_l_clsArrayListNaKartu.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                callaza_l_clsArrayListNaKartu.Add(CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted);
                callaza_l_clsArrayListNaKartu.Add(callaza_a_sPrepocetOdpisov);
                callaza_l_clsArrayListNaKartu.Add(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", callaza_l_clsArrayListNaKartu);
            }
            catch (Exception ex)
            {
                callaza_l_clsResultSP = new CALLAZA_ResultSP();
                callaza_l_clsResultSP.CALLAZA_p_ErrorMsg = ex.Message;
            }
            return callaza_l_clsResultSP;
        }
        #endregion

        #region Ostatne
        #region CALLAZA_m_GetStatusPohybu
        /// <summary>
        /// Reads the movement's status from the status select for the given primary key: the first
        /// column of the first row, or an empty string when no row matches. CALLAZA_m_VymazPohyb
        /// requires "N", and CALLAZA_m_PridajDoklad only requires a non-empty value.
        /// </summary>
        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string callaza_l_sStatus = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            try
            {
                string callaza_l_sSelect = callaza_i_sDM_SelectSatusZnizenieCeny.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_l_sStatus = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_sStatus;
        }
        #endregion

        #region CALLAZA_m_AktualizujPohyb
        /// <summary>
        /// Saves the movement: runs seven checks in a fixed order, each stopping the save with its
        /// own message, then inside one transaction archives data when needed, updates the record
        /// with retries, changes card data, recalculates the card when the movement is not posted,
        /// and commits. Returns true only after that commit; the finally block rolls back and
        /// returns false on any path that left the transaction open.
        /// </summary>
        private bool CALLAZA_m_AktualizujPohyb()
        {
            bool callaza_l_bSuccess = false;

            try
            {
                string callaza_l_sErrorMessage = "";

                // Mandatory items are tested first; CALLAZA_m_HandleHNND changes which items are
                // mandatory, so its last run decides part of this test.
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrorMessage))
                {
                    if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_l_sErrorMessage))
                    {
                        // Fills CALLAZA_EMD1 and CALLAZA_EDAL1 from the displayed accounts before
                        // anything is written, so the later steps see the resolved account codes.
                        if(CALLAZA_m_NastavenieUctov(out callaza_l_sErrorMessage))
                        {
                            // Passing true adds the upper bound: the movement date must also not
                            // be later than the last movement date when the select returns one;
                            // deletion passes false.
                            if (CALLAZA_m_OverenieDatumovPohybov(out callaza_l_sErrorMessage, true))
                            {
                                if (CALLAZA_m_OverenieDatumuNaRokObstarania(out callaza_l_sErrorMessage))
                                {
                                    if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_l_sErrorMessage))
                                    {
                                        // Checks that the edited period count is not below the
                                        // remaining periods; this check only applies when
                                        // CALLAZA_HZPO is "Y".
                                        if (CALLAZA_m_OverenieRozne(out callaza_l_sErrorMessage, "PocetObdobiZostavajucich"))
                                        {
                                            // The transaction is opened only after every check has
                                            // passed, so a failed check leaves nothing to roll
                                            // back.
                                            CALLAZA_p_SboCompany.StartTransaction();

                                            // Archiving must succeed before the update; when it
                                            // returns false the update is skipped and the finally
                                            // block rolls back.
                                            if (CALLAZA_m_ArchivaciaUdajov())
                                            {
                                                // Queues U_CALLAZA_PPOH with "D" to be written
                                                // together with the changed items.
                                                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName, "U_CALLAZA_PPOH", "D");

                                                // A movement that is not posted is written as
                                                // unposted and unlocked; for a posted one these two
                                                // fields are left as they are.
                                                if (!CALLAZA_m_JeZauctovanieZnizenie(out callaza_l_sErrorMessage))
                                                {
                                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N"); //pohyb nezauctovany
                                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N"); //pohyb nezamknuty 
                                                }

                                                // The counter starts at the add-on's configured
                                                // repeat count. If that count is zero or less, the
                                                // loop never runs and callaza_l_clsRecordResult
                                                // stays null when it is read below.
                                                int callaza_l_callaza_a_iTryCount = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                                CALLAZA_RecordResult callaza_l_clsRecordResult = null;
                                                //update record
                                                while (callaza_l_callaza_a_iTryCount > 0)
                                                {
                                                    // Each attempt writes the items marked changed plus
                                                    // the queued additive values; only an error whose
                                                    // description contains "-2039" is retried, any other
                                                    // result ends the loop at once.
                                                    callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                                                    if (callaza_l_clsRecordResult.CALLAZA_p_IsError && callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                                    {
                                                        callaza_l_callaza_a_iTryCount = callaza_l_callaza_a_iTryCount - 1;
                                                        // The wait grows with each retry: the retries done
                                                        // so far are the configured count minus what is
                                                        // left, times 2000 ms. With CALLAZA_p_OpakujPar = 3,
                                                        // the first retry waits 2000 ms, the second 4000 ms
                                                        // and the third 6000 ms. After that the loop ends,
                                                        // and the last error result is the one reported
                                                        // below.
                                                        System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - callaza_l_callaza_a_iTryCount) * 2000);
                                                    }
                                                    else
                                                    {
                                                        callaza_l_callaza_a_iTryCount = 0;
                                                    }
                                                }
                                                // The additive values are cleared after every update
                                                // attempt. Without this, the flags queued above
                                                // would carry over into the next record write made
                                                // through CALLAZA_p_AdditiveValues.
                                                CALLAZA_p_AdditiveValues.Clear();

                                                if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                }
                                                else
                                                {
                                                    callaza_l_bSuccess = true;
                                                    // After a successful update the movement ID is taken
                                                    // from the primary key, which
                                                    // CALLAZA_m_OverenieDatumovPohybov uses on the next
                                                    // save.
                                                    callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                                                    // The card recalculation runs only when
                                                    // CALLAZA_m_ZmenaUdajov succeeds. If it fails, the
                                                    // record update stays inside the open transaction,
                                                    // and the finally block rolls it back and clears
                                                    // callaza_l_bSuccess.
                                                    if (CALLAZA_m_ZmenaUdajov())
                                                    {
                                                        //update combobox before write on card
                                                        CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value;

                                                        // CALLAZA_EUPR1 has just received CALLAZA_EUPR2, so
                                                        // the archive and data-change condition stays false
                                                        // until the count is edited again. A movement that
                                                        // is not posted has its card recalculated with "Y"
                                                        // before the commit; a posted one is committed
                                                        // without it.
                                                        if (!CALLAZA_m_JeZauctovanieZnizenie(out callaza_l_sErrorMessage))
                                                        {
                                                            CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");
                                                            if (callaza_l_clsResultSP.CALLAZA_p_IsError)
                                                            {
                                                                callaza_l_bSuccess = false;
                                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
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
                                                    }

                                                    // The parent is refreshed only after a commit, so it
                                                    // shows saved data.
                                                    if (callaza_l_bSuccess)
                                                    {
                                                        //refresh parent form
                                                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                                        }
                                    }
                                    else
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                                    }
                                }
                                else
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                                }
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown rather than rethrown, so the press handler receives false
                // and keeps the form in update mode.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                // Any transaction still open at this point means some path did not finish it. It
                // is rolled back, and the method reports failure even if callaza_l_bSuccess had
                // been set to true.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    callaza_l_bSuccess = false;
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return callaza_l_bSuccess;
        }
        #endregion

        #region CALLAZA_m_VymazPohyb
        /// <summary>
        /// Deletes the movement only when its status is "N"; then the date validity, the movement
        /// dates without the upper bound and the period checks must pass, each failure showing its
        /// own message.
        /// </summary>
        private void CALLAZA_m_VymazPohyb()
        {
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg))
                {
                    if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false))
                    {
                        if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg))
                        {
                            // Passes "V" as the mark; since no transaction is open here, the
                            // helper opens, commits or rolls back its own and reports errors only
                            // by message box.
                            CALLAZA_m_DeleteZnizenieCeny(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "V");
                            
                            // The parent is refreshed and this form closed right after the call,
                            // which returns no result to test.
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }
        #endregion

        #region CALLAZA_m_StornoPohybu
        /// <summary>
        /// Starts the reversal of a posted movement. The movement must be posted, its date valid,
        /// both count selects must return "0", and journal-entry permission must be granted; the
        /// posting form is then opened with CALLAZA_p_Storno set. Each failed condition except the
        /// permission check shows a message from this method. The finally block unfreezes and
        /// updates the form on every path.
        /// </summary>
        private void CALLAZA_m_StornoPohybu()
        {
            string callaza_l_sErrorMessage = "";
            string callaza_l_sSelect = "";

            try
            {
                // Only a posted movement can be reversed; one that is not posted gets message _03.
                if (CALLAZA_m_JeZauctovanieZnizenie(out callaza_l_sErrorMessage))
                {
                    if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_l_sErrorMessage))
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        
                        // The first count select is bound to the asset and this movement; any
                        // value other than "0" blocks the reversal with message _01.
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
                        {
                            // The second count select binds only callaza_parameter2, to the
                            // primary key; it too must return "0", otherwise message _02 is shown.
                            callaza_l_sSelect = callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                            if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
                            {
                                if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    // The form is frozen before the posting form is created; the
                                    // finally block releases the freeze.
                                    CALLAZA_p_SboForm.Freeze(true);

                                    callaza_i_clsFDPUC = (CALLAZA_FDPUC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                                    // The reversal itself runs when the posting form calls
                                    // CALLAZA_m_SpracujZauctovanie with callaza_a_bStorno set.
                                    callaza_i_clsFDPUC.CALLAZA_p_Storno = true;
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_02");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }
        #endregion

        #region CALLAZA_m_PridajDoklad
        /// <summary>
        /// Opens the document form CALLAZA_FZDOK with this form as parent, but only for a movement
        /// the status select finds; otherwise message _01 is shown. The flag and the movement ID
        /// are set before the form is created.
        /// </summary>
        private void CALLAZA_m_PridajDoklad()
        {
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) != "")
            {
                callaza_i_bPressedPridajDoklad = true;
                callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PridajDoklad_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }
        #endregion

        #region CALLAZA_m_VymazDoklad
        /// <summary>
        /// Deletes the document selected in CALLAZA_MDOK and subtracts its amount from the movement
        /// total in one transaction; it does nothing without a parent or a selected document.
        /// Afterwards it clears the selection, reloads the matrix and refreshes the parent. An
        /// exception rolls back any open transaction and is rethrown with a prefix.
        /// </summary>
        private void CALLAZA_m_VymazDoklad()
        {
            try
            {
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    if (callaza_i_sIdentifikatorMDOK != "")
                    {
                        // The transaction opened here is finished by CALLAZA_m_RefreshSumaPohybu.
                        // The document deletion and the new total are therefore committed or
                        // rolled back together.
                        CALLAZA_p_SboCompany.StartTransaction();
                        // The asset ID and the selected document ID are parsed as integers; the
                        // document's amount is captured before the procedure deletes it.
                        CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));
                        CALLAZA_m_RefreshSumaPohybu("V");
                        // Cleared so the next deletion needs a fresh row click; the detail matrix
                        // is emptied by the refresh that follows.
                        callaza_i_sIdentifikatorMDOK = "";

                        CALLAZA_m_RefreshDoklady();
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    }
                }
            }
            catch (Exception ex)
            {
                // Rolls back the transaction opened above when the deletion or the total update
                // threw before ending it.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VymazDoklad :: " + ex.Message);
            }
        }
        #endregion

        #region CALLAZA_m_OvereniePlatnostiDatumu
        /// <summary>
        /// Checks the movement date with the date-check select: a first value of "1" passes, "0"
        /// fails with message _01. Any other value or no row returns false with an empty message,
        /// and an exception returns false with its text.
        /// </summary>
        private bool CALLAZA_m_OvereniePlatnostiDatumu(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bPlatnostDatumu = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                string callaza_l_sDatum = CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;
                string callaza_l_sSelect = callaza_i_sDM_SelectOverenieDatumu.Replace("callaza_parameter", callaza_l_sDatum);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sOK = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                    if (callaza_l_sOK == "0")
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OvereniePlatnostiDatumu_01");
                    }
                    else if (callaza_l_sOK == "1")
                    {
                        callaza_l_bPlatnostDatumu = true;
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu :: " + ex.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bPlatnostDatumu;
        }
        #endregion
        
        #region CALLAZA_m_OverenieDatumovPohybov
        /// <summary>
        /// Checks the movement date against the asset's other movements: the select, bound to the
        /// parent's asset ID and to this movement's ID, returns MaxDatum and DatumPohybu. No row
        /// returns false with an empty message, and exceptions become the message.
        /// </summary>
        private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu)
        {
            bool callaza_l_bOvereniePohybu = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                string callaza_l_sDatumPohybu = CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;
                string callaza_l_sSelect = callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok.ToString());
                // An empty movement ID becomes "-1", so the second placeholder is never left empty
                // for a new movement.
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", (callaza_i_sIDPohyb.ToString() != "" ? callaza_i_sIDPohyb.ToString() : "-1"));

                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    DateTime callaza_l_dtDatPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumPohybu));
                    DateTime callaza_l_dtMaxDatum = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));
                    string callaza_l_sDatumPoslZahrPohybu = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;

                    // The movement date must not be earlier than the latest date of the asset's
                    // other movements. When callaza_a_bOverDatumPohybu is set and the last
                    // movement date is known, the movement date must also not be later than that
                    // date.
                    if (callaza_l_dtDatPohybu >= callaza_l_dtMaxDatum)
                    {
                        // For example, with MaxDatum on the 10th and the last movement date on the
                        // 20th of one month, a date on the 15th passes, the 5th fails with _01,
                        // and with the upper bound applied the 25th fails with _02.
                        if (callaza_l_sDatumPoslZahrPohybu != "" && callaza_a_bOverDatumPohybu)
                        {
                            DateTime callaza_l_dtPoslZahrDatum = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumPoslZahrPohybu));
                            if (callaza_l_dtDatPohybu <= callaza_l_dtPoslZahrDatum)
                            {
                                callaza_l_bOvereniePohybu = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_02");
                            }

                        }
                        else
                        {
                            callaza_l_bOvereniePohybu = true;
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_01");
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + ex.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }
            return callaza_l_bOvereniePohybu;
        }
        #endregion
        
        #region CALLAZA_m_OverenieDatumuNaRokObstarania
        /// <summary>
        /// Checks the movement date against the parent's CALLAZA_EDOM date and the period end date
        /// that the _DajUdaje procedure returns for that date with "1". A date before CALLAZA_EDOM
        /// fails; after the end date it passes unless CALLAZA_CPSP is "W"; up to the end date it
        /// passes only for "W" or "AA". A procedure error is shown here and false is returned with
        /// an empty message.
        /// </summary>
        private bool CALLAZA_m_OverenieDatumuNaRokObstarania(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bDatum = false;
            try
            {
                callaza_a_sErrorMessage = "";
                string callaza_l_sDatumPrvObdZahrMajetku = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EDOM").CALLAZA_p_ValueConverted;
                string callaza_l_sDatumPohybu = CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;
                string callaza_l_sUplatnovanie = CALLAZA_p_Items.Item("CALLAZA_CPSP").CALLAZA_p_Value;
                
                DateTime callaza_l_dtOdDatum = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumPrvObdZahrMajetku));
                DateTime callaza_l_dtDoDatum = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumPohybu));
                DateTime callaza_l_dtDoDatumKO;

                ArrayList callaza_l_clsArrayList = new ArrayList();
                callaza_l_clsArrayList.Add(callaza_l_sDatumPrvObdZahrMajetku);
                callaza_l_clsArrayList.Add("1");
                CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DajUdaje", callaza_l_clsArrayList);

                if ((!callaza_l_clsResultSP.CALLAZA_p_IsError) && (!callaza_l_clsResultSP.CALLAZA_p_IsResultTableNullRows))
                {
                    callaza_l_dtDoDatumKO = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_clsResultSP.CALLAZA_p_ResultTable.Rows[0]["DatumKonObdobia"].ToString()));

                    // For example, with the period ending in month 12 of the first year, a
                    // movement in month 6 of that year passes only for "W" or "AA", and one in the
                    // next year passes for any value except "W".
                    if (callaza_l_dtDoDatum < callaza_l_dtOdDatum)
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_03");
                    }
                    else
                    {
                        if (callaza_l_dtDoDatum > callaza_l_dtDoDatumKO)
                        {
                            if (callaza_l_sUplatnovanie != "W")
                            {
                                callaza_l_bDatum = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_01");
                            }
                        }
                        else if (callaza_l_dtDoDatum <= callaza_l_dtDoDatumKO)
                        {
                            if (callaza_l_sUplatnovanie == "W" || callaza_l_sUplatnovanie == "AA")
                            {
                                callaza_l_bDatum = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_02");
                            }
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumuNaRokObstarania :: " + ex.Message;
            }

            return callaza_l_bDatum;
        }
        #endregion

        #region CALLAZA_m_OverenieRozne
        /// <summary>
        /// Holds further checks chosen by name; only "PocetObdobiZostavajucich" is handled, and any
        /// other name returns false with an empty message.
        /// </summary>
        private bool CALLAZA_m_OverenieRozne(out string callaza_a_sErrorMessage, string callaza_a_sTyp)
        {
            bool callaza_l_bOverenie = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                if (callaza_a_sTyp == "PocetObdobiZostavajucich")
                {
                    // The check applies only when CALLAZA_HZPO is "Y"; otherwise it passes.
                    if (CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_Value == "Y")
                    {
                        // The select receives CALLAZA_ECOOD and the movement date and returns
                        // PocetObdobiZost; when it returns no row the check fails with an empty
                        // message.
                        callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectPocetObdobiZostavajucich.Replace("callaza_parameter1", CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_ValueConverted)
                                                                                                                       .Replace("callaza_parameter2", CALLAZA_p_DatumPohybu));

                        if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            // CALLAZA_EUPR2 must be at least PocetObdobiZost: for example 10
                            // against 12 fails with 12 placed into %par1%, while 12 or more
                            // passes.
                            if(CALLAZA_m_ParseInt(CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_ValueConverted) < CALLAZA_m_ParseInt(callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value))
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieRozne_01");
                                callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value);
                            }
                            else
                            {
                                callaza_l_bOverenie = true;
                            }
                        }
                    }
                    else
                    {
                        callaza_l_bOverenie = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_OverenieRozne:: " + ex.Message);
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }
            return callaza_l_bOverenie;

        }
        #endregion

        #region Uctovnictvo
        /// <summary>
        /// Opens the CALLAZA_FZUO form for the pressed account button, but only after CALLAZA_CPSP
        /// has a value; the flag for the pressed button is set first, and the form is frozen while
        /// the new form is created.
        /// </summary>
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
        {
            if (CALLAZA_p_Items.Item("CALLAZA_CPSP").CALLAZA_p_Value != string.Empty)
            {
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_BMD":
                        callaza_i_bPressed_ZnizenieCenyUctujMD = true;
                        break;
                    case "CALLAZA_BDAL":
                        callaza_i_bPressed_ZnizenieCenyUctujDAL = true;
                        break;
                }
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
                CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleUctovnictvo_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }

        /// <summary>
        /// Called from the posting form to book the movement or its reversal. It resolves the
        /// accounts, starts a transaction and posts the journal entry. A normal posting then marks
        /// the row posted and commits; a reversal runs _StornoKartaMajetku and the deletion with
        /// "S", commits and closes this form. Returns true only after a commit; the finally block
        /// rolls back anything left open, and exceptions are rethrown with a prefix.
        /// </summary>
        public bool CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD,
                                                   bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, 
                                                   int callaza_a_iSeries,  string callaza_a_sDatum, string callaza_a_sRef3)
        {
            bool callaza_l_bSuccess = false;

            try
            {
                if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                {
                    // This StartTransaction is unconditional, so the entry, the flags and, for a
                    // reversal, the deletion share one transaction.
                    CALLAZA_p_SboCompany.StartTransaction();
                    CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD, callaza_a_bCostingCodeDAL, callaza_a_bProjectCodeMD, callaza_a_bProjectCodeDAL, callaza_a_sRef1, callaza_a_bStorno, callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);

                    if (!callaza_a_bStorno)
                    {
                        CALLAZA_m_NastavPriznakZauctovania();
                        // When writing the flags failed, CALLAZA_m_NastavPriznakZauctovania has
                        // already rolled back, so no transaction is open and false is returned
                        // before the form is touched.
                        if (!CALLAZA_p_SboCompany.InTransaction)
                        {
                            return callaza_l_bSuccess;
                        }

                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        }
                        callaza_l_bSuccess = true;

                        // Marking the form posted lets CALLAZA_m_SetItemsEnableZauctovane lock the
                        // amount, date, account and posting controls.
                        CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value = "Y";
                        CALLAZA_m_SetItemsEnableZauctovane();
                        CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;

                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    }
                    else
                    {
                        // When the procedure fails, nothing more runs here and the finally block
                        // rolls back the journal entry, so false is returned.
                        if (CALLAZA_m_KopirujDoStornovanych(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
                        {
                            // CALLAZA_m_DeleteZnizenieCeny finds the transaction already open, so
                            // on failure it rolls back this whole reversal itself, and on success
                            // it leaves the transaction open for the commit below.
                            CALLAZA_m_DeleteZnizenieCeny(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "S");
                            if (!CALLAZA_p_SboCompany.InTransaction)
                            {
                                return callaza_l_bSuccess;
                            }

                            if (CALLAZA_p_SboCompany.InTransaction)
                            {
                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                            }
                            callaza_l_bSuccess = true;

                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            // The reversed movement's form is closed after the parent refresh.
                            CALLAZA_p_SboForm.Close();
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + ex.Message);
            }
            finally
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
            return callaza_l_bSuccess;
        }

        /// <summary>
        /// Starts a normal posting. The count select bound to the asset must not return "0", the
        /// movement must not be posted, system-currency editing must not be blocked while
        /// system-currency evidence is on, and journal-entry permission must be granted; then the
        /// posting form is opened. The form is frozen for the checks and unfrozen and updated in
        /// finally.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        {
            string callaza_l_sErrorMessage = "";

            try
            {
                CALLAZA_p_Items.Item("CALLAZA_TPOZN").CALLAZA_m_Click();
                CALLAZA_p_SboForm.Freeze(true);
                if (CALLAZA_m_ExistPohybZnizenie(out callaza_l_sErrorMessage))
                {
                    if (!CALLAZA_m_JeZauctovanieZnizenie(out callaza_l_sErrorMessage))
                    {
                        // When system-currency evidence is on and the add-on blocks
                        // system-currency editing, posting from here is refused with message _01.
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                        {
                            CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"), 1, "", "", "");
                        }
                        else
                        {
                            if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                            {
                                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                            }

                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Writes U_CALLAZA_PZAU and U_CALLAZA_LOCK as "Y" and the internal number into
        /// U_CALLAZA_IDOK. Passing null for the changed items means only these three queued values
        /// are written. The queue and the number are cleared whether or not the write worked; on
        /// failure the open transaction is rolled back, which is how the caller detects it.
        /// </summary>
        private void CALLAZA_m_NastavPriznakZauctovania()
        {
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y"); //pohyb zauctovany
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y"); //pohyb zamknuty 
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName, "U_CALLAZA_IDOK", callaza_i_sInternyDoklad); //interny doklad
            CALLAZA_RecordResult callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);
            CALLAZA_p_AdditiveValues.Clear();
            callaza_i_sInternyDoklad = "";
            if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
            }
        }

        /// <summary>
        /// Builds and posts one journal entry with a debit line on CALLAZA_EMD1 and a credit line
        /// on CALLAZA_EDAL1, each naming the other as contra account and carrying the same amount,
        /// so the entry balances. References, memos, cost and project codes and the branch come
        /// from the arguments, this form and the parent.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD,
                                   bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno,
                                   int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3)
        {

            // The internal document number is fetched before the lines are built, because both
            // lines and the header carry it as Reference2. CALLAZA_m_NastavPriznakZauctovania
            // later stores it on the record and then clears it.
            callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
            string callaza_l_sStorno = "";

            // Amounts are read as doubles from the local total CALLAZA_ESUMA and the system total
            // CALLAZA_ESUMSM.
            double callaza_l_sSuma = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted);
            double callaza_l_sSumaMS = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted);

            // A reversal posts the same lines with negated amounts, for example 500 becomes -500
            // on both lines, and prefixes every memo with the reversal text.
            if (callaza_a_bStorno)
            {
                callaza_l_sSuma = -1 * callaza_l_sSuma;
                callaza_l_sSumaMS = -1 * callaza_l_sSumaMS;
                callaza_l_sStorno = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01");
            }
            
            #region Riadok_MD
            CALLAZA_JournalEntriesLine callaza_l_clsJournalEntriesLineMD = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
            callaza_l_clsJournalEntriesLineMD.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EMD1").CALLAZA_p_Value;
            callaza_l_clsJournalEntriesLineMD.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value;
            callaza_l_clsJournalEntriesLineMD.CALLAZA_p_Debit = callaza_l_sSuma;
            // System-currency amounts are set only with system-currency evidence on; otherwise the
            // lines carry only the local amount.
            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_DebitSys = callaza_l_sSumaMS;
            }
            // Cost codes 1 to 5 are copied from the parent's CALLAZA_EKST1 to CALLAZA_EKST5 when
            // the caller asks for them; otherwise they are set to empty strings. The project code
            // follows the same rule with CALLAZA_EPRJ.
            if (callaza_a_bCostingCodeMD)
            {
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
            }
            else
            {
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_CostingCode = "";
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_CostingCode2 = "";
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_CostingCode3 = "";
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_CostingCode4 = "";
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_CostingCode5 = "";
            }

            if (callaza_a_bProjectCodeMD)
            {
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
            }
            else
            {
                callaza_l_clsJournalEntriesLineMD.CALLAZA_p_ProjectCode = "";
            }

            // The references repeat on both lines and the header: Reference1 from the caller,
            // Reference2 the internal number and the additional reference from callaza_a_sRef3.
            callaza_l_clsJournalEntriesLineMD.CALLAZA_p_Reference1 = callaza_a_sRef1;
            callaza_l_clsJournalEntriesLineMD.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            callaza_l_clsJournalEntriesLineMD.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            callaza_l_clsJournalEntriesLineMD.CALLAZA_p_LineMemo = callaza_l_sStorno + callaza_i_sMemoJE + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
            // The branch is set only when branches are enabled and the parent is present;
            // CALLAZA_CBPL is parsed as an integer.
            if(CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() && CALLAZA_p_ParentFormFDPDM != null) callaza_l_clsJournalEntriesLineMD.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
            #endregion
            #region Riadok_DAL
            // The credit line mirrors the debit line with the two accounts swapped and the amount
            // on the credit side.
            CALLAZA_JournalEntriesLine callaza_l_clsJournalEntriesLineDAL = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
            callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value;
            callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EMD1").CALLAZA_p_Value;
            callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_Credit = callaza_l_sSuma;
            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CreditSys = callaza_l_sSumaMS;
            }
            if (callaza_a_bCostingCodeDAL)
            {
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
            }
            else
            {
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CostingCode = "";
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CostingCode2 = "";
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CostingCode3 = "";
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CostingCode4 = "";
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_CostingCode5 = "";
            }

            if (callaza_a_bProjectCodeDAL)
            {
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
            }
            else
            {
                callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_ProjectCode = "";
            }

            callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_Reference1 = callaza_a_sRef1;
            callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_LineMemo = callaza_l_sStorno + callaza_i_sMemoJE + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
            // The credit line gets the branch under the same two conditions as the debit line.
            if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
            {
                if (CALLAZA_p_ParentFormFDPDM != null) callaza_l_clsJournalEntriesLineDAL.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
            }
            else
            {
                if (!callaza_a_bProjectCodeMD) callaza_l_clsJournalEntriesLineMD.CALLAZA_p_ProjectCode = "";
            }
            #endregion
            #region Zauctovanie JE
            CALLAZA_JournalEntries callaza_l_clsJournalEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);
            // The posting date from the caller becomes both the reference date and the tax date.
            callaza_l_clsJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
            callaza_l_clsJournalEntries.CALLAZA_p_TaxDate = callaza_l_clsJournalEntries.CALLAZA_p_ReferenceDate;
            // A series of 0 leaves CALLAZA_p_Series unset on the entry.
            if (callaza_a_iSeries != 0)
            {
                callaza_l_clsJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
            }
            callaza_l_clsJournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            // The header takes the parent's project when either line takes it.
            if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
            {
                callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
            }
            else
            {
                callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = "";
            }
            callaza_l_clsJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
            callaza_l_clsJournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;
            callaza_l_clsJournalEntries.CALLAZA_p_Memo = callaza_l_sStorno + callaza_i_sMemoJE + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
            // Lines are added debit first, then credit, and the entry is added through
            // CALLAZA_m_JournalEntriesAdd with itself as argument.
            callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLineMD);
            callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLineDAL);
            callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_clsJournalEntries);
            #endregion
        }

        /// <summary>
        /// Uses the count select bound to the asset ID: any first value other than "0" passes, "0"
        /// fails with message _01, and no row or an exception returns false.
        /// </summary>
        private bool CALLAZA_m_ExistPohybZnizenie(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bExist = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaZnizenia.Replace("callaza_parameter", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        callaza_l_bExist = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistPohybZnizenie_01");
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybZnizenie :: " + ex.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bExist;
        }

        /// <summary>
        /// Reports whether the movement is posted, using the select bound to the asset ID and
        /// primary key. It starts from true and turns false only when the first value is "0", so no
        /// row or an exception counts as posted; any other value also sets message _01.
        /// </summary>
        private bool CALLAZA_m_JeZauctovanieZnizenie(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bJe = true;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaZauctovaniaZnizenia.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                    {
                        callaza_l_bJe = false;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_JeZauctovanieZnizenie_01");
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieZnizenie :: " + ex.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bJe;
        }
        #endregion

        #region CALLAZA_m_HandleComboCPSP
        /// <summary>
        /// On a real change of CALLAZA_CPSP the account items are refilled crosswise from the pair
        /// read at load: the debit items CALLAZA_EMD1 and CALLAZA_EMD get the DAL account and its
        /// display form, the credit items CALLAZA_EDAL1 and CALLAZA_EDAL the MD account. The form
        /// is unfrozen and updated in finally.
        /// </summary>
        private void CALLAZA_m_HandleComboCPSP(ItemEvent pVal)
        {
            try
            {
                CALLAZA_p_SboForm.Freeze(true);

                if (pVal.ItemChanged)
                {
                    CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Value = string.Empty;
                    CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = string.Empty;

                    CALLAZA_p_Items.Item("CALLAZA_EMD1").CALLAZA_p_Value = callaza_i_sZaradenieDAL;
                    CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Value = callaza_i_sZaradenieDALFormat;

                    CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value = callaza_i_sZaradenieMD;
                    CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = callaza_i_sZaradenieMDFormat;
                }
            }
            catch (Exception callaza_l_clsException)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleComboCPSP :: " + callaza_l_clsException.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }
        #endregion
        
        #region CALLAZA_m_SetItemsEnableZauctovane
        /// <summary>
        /// Disables the posting-related fields and buttons when CALLAZA_HPZAU is "Y"; it never
        /// enables anything, and for any other value it changes nothing.
        /// </summary>
        private void CALLAZA_m_SetItemsEnableZauctovane()
        {
            if (CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value == "Y")
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_CPSP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EDPOH", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMA", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMSM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);
            }
        }
        #endregion

        #region Oprava v2.1 - 19.3.2013
        #region CALLAZA_m_RefreshDoklady
        /// <summary>
        /// Reloads the document master matrix from the documents select bound to the movement ID;
        /// both matrices are cleared first, so no detail rows remain from an earlier selection.
        /// Runs only with a parent and a movement ID.
        /// </summary>
        public void CALLAZA_m_RefreshDoklady()
        {
            if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_IDPohyb != "")
            {
                CALLAZA_Matrix callaza_l_clsMatrixMaster = CALLAZA_p_Matrixes.Item("CALLAZA_MDOK");
                CALLAZA_Matrix callaza_l_clsMatrixDetail = CALLAZA_p_Matrixes.Item("CALLAZA_MDOKP");
                CALLAZA_p_SboForm.Freeze(true);
                callaza_l_clsMatrixDetail.CALLAZA_m_Clear();
                callaza_l_clsMatrixMaster.CALLAZA_m_Clear();

                string callaza_l_sSelect = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_IDPohyb);
                callaza_l_clsMatrixMaster.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

                callaza_l_clsMatrixMaster.CALLAZA_m_SelectionModeAuto();
                callaza_l_clsMatrixMaster.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
        }
        #endregion
        #endregion

        #region CALLAZA_m_NastavenieUctov
        /// <summary>
        /// Resolves the account codes behind the displayed accounts: CALLAZA_EMD1 from CALLAZA_EMD
        /// and CALLAZA_EDAL1 from CALLAZA_EDAL, clearing both outputs first. With no mandatory
        /// input it returns true with both outputs empty; with account segmentation the mandatory
        /// inputs are looked up in one query; otherwise both inputs are copied as they are. A
        /// failed lookup or an exception returns false with a message.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bNastavenie = false;
            callaza_a_sErrorMessage = "";

            string[,] callaza_l_sItemsIN = new string[2, 2] { { "CALLAZA_EMD1", "CALLAZA_EMD" }, { "CALLAZA_EDAL1", "CALLAZA_EDAL" } };

            Hashtable callaza_l_clsHashtable = new Hashtable();

            try
            {
                // Length of the 2 by 2 array is 4, so each loop runs twice, once per pair.
                for (int i = 0; i < callaza_l_sItemsIN.Length / 2; i++)
                {
                    CALLAZA_p_Items.Item(callaza_l_sItemsIN[i, 0]).CALLAZA_p_Value = "";

                    if (CALLAZA_p_Items.Item(callaza_l_sItemsIN[i, 1]).CALLAZA_p_Mandatory)
                    {
                        callaza_l_clsHashtable.Add(callaza_l_sItemsIN[i, 1], "");
                    }
                }
                if (callaza_l_clsHashtable.Count > 0)
                {
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        // The separator placeholder is replaced in the stored text itself, so
                        // later calls find no placeholder left and reuse the result.
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);

                        string callaza_l_sSelect = "";
                        string callaza_l_sMerge = "";
                        string callaza_l_sUnion = "";

                        for (int i = 0; i < callaza_l_sItemsIN.Length / 2; i++)
                        {
                            if (callaza_l_clsHashtable.ContainsKey(callaza_l_sItemsIN[i, 1]))
                            {
                                // One select per mandatory input, joined with " UNION ": the first
                                // gets no prefix and later ones do. Each input is escaped as a SQL
                                // literal and the output item UID is written into the text, so
                                // result rows can be matched back to their item.
                                callaza_l_sMerge = callaza_l_sUnion + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", CALLAZA_m_SqlLiteralText(CALLAZA_p_Items.Item(callaza_l_sItemsIN[i, 1]).CALLAZA_p_Value));
                                callaza_l_sMerge = callaza_l_sMerge.Replace("callaza_ItemUIDOut", callaza_l_sItemsIN[i, 0]);
                                callaza_l_sSelect = callaza_l_sSelect + callaza_l_sMerge;
                                callaza_l_sUnion = " UNION ";
                            }
                        }

                        System.Data.DataTable callaza_l_tDataTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                        if (callaza_l_tDataTable != null)
                        {
                            // The row count must equal the number of mandatory inputs; for example
                            // two inputs returning one row, or three, fail with message _01.
                            if (callaza_l_tDataTable.Rows.Count == callaza_l_clsHashtable.Count)
                            {
                                for (int i = 0; i < callaza_l_sItemsIN.Length / 2; i++)
                                {
                                    if (callaza_l_clsHashtable.ContainsKey(callaza_l_sItemsIN[i, 1]))
                                    {
                                        // Rows are matched by their ItemUID column, and the
                                        // AcctCode of the first match is taken.
                                        CALLAZA_p_Items.Item(callaza_l_sItemsIN[i, 0]).CALLAZA_p_Value = callaza_l_tDataTable.Select("ItemUID='" + callaza_l_sItemsIN[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }
                                callaza_l_bNastavenie = true;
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
                        // Without segmentation both pairs are copied, including a non-mandatory
                        // input.
                        for (int i = 0; i < callaza_l_sItemsIN.Length / 2; i++)
                        {
                            CALLAZA_p_Items.Item(callaza_l_sItemsIN[i, 0]).CALLAZA_p_Value = CALLAZA_p_Items.Item(callaza_l_sItemsIN[i, 1]).CALLAZA_p_Value;
                        }
                        callaza_l_bNastavenie = true;
                    }
                }
                else
                {
                    callaza_l_bNastavenie = true;
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov :: " + ex.Message;
            }

            return callaza_l_bNastavenie;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; null
        /// becomes an empty string. For example a'b becomes a''b.
        /// </summary>
        private static string CALLAZA_m_SqlLiteralText(string callaza_a_sValue)
        {
            return (callaza_a_sValue ?? string.Empty).Replace("'", "''");
        }
        #endregion


        #region CALLAZA_m_Oznam
        /// <summary>
        /// Shows the language text stored under the given key for this form, keeping it in the
        /// shared message field; exceptions are rethrown with a prefix.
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
        #endregion

        #region CALLAZA_m_NastavDatumUplatnenia
        /// <summary>
        /// Parses the date in the given item and, unless called during load, writes it to
        /// CALLAZA_EUPOD in SAP format. An empty date does nothing; a parse failure is rethrown
        /// with a prefix.
        /// </summary>
        private void CALLAZA_m_NastavDatumUplatnenia(string callaza_a_sItemUID, bool callaza_a_bLoad)
        {
            try
            {
                if (CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted != "")
                {
                    DateTime callaza_l_dDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted));
                    if (!callaza_a_bLoad)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EUPOD").CALLAZA_p_Value = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSap(callaza_l_dDatumPohybu);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NastavDatumUplatnenia :: " + ex.Message);
            }
        }
        #endregion




        #region CALLAZA_m_SetItemsEnablePocetObdobi
        /// <summary>
        /// With CALLAZA_HZPO "Y" the period count CALLAZA_EUPR2 is editable; otherwise it is reset
        /// to the original CALLAZA_EUPR1 and locked, so an unchecked box discards any edit and the
        /// save sees no changed count.
        /// </summary>
        private void CALLAZA_m_SetItemsEnablePocetObdobi()
        {
            if (CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_Value =="Y")
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", true);
            }
            else
            {
                CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_Value;
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
            }
        }
        #endregion

        #region CALLAZA_m_PrepocetCasovehoPlanu
        /// <summary>
        /// Recalculates CALLAZA_ECOOD and CALLAZA_ECODO from CALLAZA_ECOOD and the period count
        /// CALLAZA_EUPR2, then puts the form into update mode. It needs a non-empty CALLAZA_ECOOD
        /// and a count of at least 1 for "U" or 12 otherwise, with a message for each failure. Only
        /// "U" changes the dates, and both callers in this class pass "U".
        /// </summary>
        private void CALLAZA_m_PrepocetCasovehoPlanu(string callaza_a_sOdpisy, bool callaza_a_bZmenaDatumuPohybu)
        {
            string callaza_l_sPocObd = "";
            string callaza_l_sOdpisOd = "";
            try
            {
                callaza_l_sOdpisOd = CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_ValueConverted;

                if (callaza_l_sOdpisOd != string.Empty)
                {
                    int callaza_l_iPocObd;
                    // If parsing the count throws, message _01 is shown and the dates are left
                    // unchanged.
                    try
                    {
                        callaza_l_sPocObd = CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value;
                        callaza_l_iPocObd = CALLAZA_m_ParseInt(callaza_l_sPocObd);
                    }
                    catch
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_01"), 1, "", "", "");
                        return;
                    }

                    // For example, "U" with a count of 0 shows message _02 with 1 in %par1%.
                    int callaza_l_iMinimum = (callaza_a_sOdpisy == "U") ? 1 : 12;

                    if (callaza_l_iPocObd >= callaza_l_iMinimum)
                    {
                        string callaza_l_sVystupDO = "";
                        if (callaza_a_sOdpisy == "U")
                        {
                            // The end date is computed from the original start date before the
                            // start date itself is replaced; swapping these two lines would base
                            // the end date on the new start.
                            callaza_l_sVystupDO = CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(callaza_l_sOdpisOd, callaza_l_iPocObd, false);
                            callaza_l_sOdpisOd = CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(callaza_l_sOdpisOd, 1, false);

                            CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_ValueConverted = callaza_l_sOdpisOd;
                            CALLAZA_p_Items.Item("CALLAZA_ECODO").CALLAZA_p_ValueConverted = callaza_l_sVystupDO;
                        }

                        CALLAZA_m_ModeUpdate();
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_02");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_iMinimum.ToString());
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_03"), 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PrepocetCasovehoPlanu :: " + ex.Message);
            }
        }
        #endregion
        #region CALLAZA_m_VypocitajCenu
        /// <summary>
        /// Converts an amount between local and system currency with the rate in CALLAZA_EKURZ,
        /// rounding to the totals accuracy. "FM" divides the input by the rate, for example 2500 at
        /// rate 25 gives 100, and a rate of 0 writes 0. "SM" multiplies, so 100 at rate 25 gives
        /// 2500. Any other code changes nothing.
        /// </summary>
        private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena, string callaza_a_sItemIn, string callaza_a_sItemOut)
        {
            try
            {
                decimal callaza_l_dMerna_Jedn = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted);
                decimal callaza_l_dVstupnaCena = 0;
                decimal callaza_l_dceVystupnaCena = 0;
                switch (callaza_a_sVstupnaCena)
                {
                    case "FM":
                        callaza_l_dVstupnaCena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item(callaza_a_sItemIn).CALLAZA_p_ValueConverted);
                        if (callaza_l_dMerna_Jedn != 0)
                        {
                            callaza_l_dceVystupnaCena = callaza_l_dVstupnaCena / callaza_l_dMerna_Jedn;
                            callaza_l_dceVystupnaCena = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dceVystupnaCena, callaza_i_iAccuracy);
                        }
                        CALLAZA_p_Items.Item(callaza_a_sItemOut).CALLAZA_p_ValueConverted = callaza_l_dceVystupnaCena.ToString();
                        break;
                    case "SM":
                        callaza_l_dVstupnaCena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item(callaza_a_sItemIn).CALLAZA_p_ValueConverted);
                        callaza_l_dceVystupnaCena = callaza_l_dVstupnaCena * callaza_l_dMerna_Jedn;
                        callaza_l_dceVystupnaCena = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dceVystupnaCena, callaza_i_iAccuracy);
                        CALLAZA_p_Items.Item(callaza_a_sItemOut).CALLAZA_p_ValueConverted = callaza_l_dceVystupnaCena.ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + ex.Message);
            }

        }
        #endregion





        #region CALLAZA_m_KontrolaDatumuOdpisov
        /// <summary>
        /// Kontrola datumu na pohybe a dokladu.
        /// </summary>
        /// <returns>bKontrola</returns>
        private bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage)
        {
            // Checks the movement's year and month against the periods read from two selects bound
            // to the asset, one giving RokPoslUcto and MesiacPoslUcto, the other RokPoslDan and
            // MesiacPoslDan. Each passes when its stored year is earlier, or the year is equal and
            // the stored month earlier; a stored value that is empty or 0 passes. A select with no
            // row leaves its flag false. Both must pass; failure messages are joined with a blank
            // line.
            bool callaza_l_bKontrola = false;
            bool callaza_l_bKontrolaDanOdp = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            string callaza_l_sKontrolaUctOdpisov = "";
            string callaza_l_sErrorMessageL = "";
            try
            {
                string callaza_l_sDatPohybu = CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;
                // The converted date is read as text whose first four characters are the year and
                // the next two the month.
                string callaza_l_sRokPohybu = callaza_l_sDatPohybu.Substring(0, 4);
                string callaza_l_sMesiacPohybu = callaza_l_sDatPohybu.Substring(4, 2);
                // A leading zero is dropped, for example "03" becomes "3"; "10" stays as it is
                // because its last zero is at index 1.
                if (callaza_l_sMesiacPohybu.LastIndexOf("0") == 0)
                {
                    callaza_l_sMesiacPohybu = callaza_l_sMesiacPohybu.Replace("0", "");
                }
                string callaza_l_sDB_Roky;
                string callaza_l_sDB_Mesiace;

                //kontrola uctovnych odpisov
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaUctovnychOdpisov);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_l_sDB_Roky = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslUcto"].CALLAZA_p_Value;
                    callaza_l_sDB_Mesiace = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslUcto"].CALLAZA_p_Value;

                    if (callaza_l_sDB_Mesiace != "" && callaza_l_sDB_Mesiace != "0" && callaza_l_sDB_Roky != "" && callaza_l_sDB_Roky != "0")
                    {
                        // For example, with the stored period at month 3 of the movement's year, a
                        // movement in month 4 passes and one in month 3 fails; a stored year
                        // earlier than the movement's year passes for any month.
                        if (((callaza_l_sDB_Roky == callaza_l_sRokPohybu) && (Convert.ToInt16(callaza_l_sDB_Mesiace) < Convert.ToInt16(callaza_l_sMesiacPohybu))) || (Convert.ToInt16(callaza_l_sDB_Roky) < Convert.ToInt16(callaza_l_sRokPohybu)))
                        {
                            callaza_l_bKontrola = true;
                        }
                        else
                        {
                            callaza_l_sErrorMessageL = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
                            callaza_l_sErrorMessageL = callaza_l_sErrorMessageL.Replace("%par1%", callaza_l_sMesiacPohybu);
                            callaza_l_sErrorMessageL = callaza_l_sErrorMessageL.Replace("%par2%", callaza_l_sRokPohybu);
                            callaza_l_sErrorMessageL = callaza_l_sErrorMessageL.Replace("%par3%", callaza_l_sDB_Mesiace);
                            callaza_l_sErrorMessageL = callaza_l_sErrorMessageL.Replace("%par4%", callaza_l_sDB_Roky);
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_l_sKontrolaUctOdpisov + callaza_l_sErrorMessageL;
                            // The separator starts empty and becomes a blank line after the first
                            // failure, so a second failure message follows the first after a blank
                            // line.
                            callaza_l_sKontrolaUctOdpisov = "\r\n\r\n";
                        }
                    }
                    else
                    {
                        callaza_l_bKontrola = true;
                    }
                }

                //kontrola danovych odpisov
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDanovychOdpisov);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_l_sDB_Roky = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslDan"].CALLAZA_p_Value;
                    callaza_l_sDB_Mesiace = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslDan"].CALLAZA_p_Value;

                    if (callaza_l_sDB_Mesiace != "" && callaza_l_sDB_Roky != "" && callaza_l_sDB_Mesiace != "0" && callaza_l_sDB_Roky != "0")
                    {
                        if (callaza_l_sDB_Roky == callaza_l_sRokPohybu && Convert.ToInt16(callaza_l_sDB_Mesiace) < Convert.ToInt16(callaza_l_sMesiacPohybu) ||
                            Convert.ToInt16(callaza_l_sDB_Roky) < Convert.ToInt16(callaza_l_sRokPohybu))
                        {
                            callaza_l_bKontrolaDanOdp = true;
                        }
                        else
                        {
                            callaza_l_sErrorMessageL = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
                            callaza_l_sErrorMessageL = callaza_l_sErrorMessageL.Replace("%par1%", callaza_l_sMesiacPohybu);
                            callaza_l_sErrorMessageL = callaza_l_sErrorMessageL.Replace("%par2%", callaza_l_sRokPohybu);
                            callaza_l_sErrorMessageL = callaza_l_sErrorMessageL.Replace("%par3%", callaza_l_sDB_Mesiace);
                            callaza_l_sErrorMessageL = callaza_l_sErrorMessageL.Replace("%par4%", callaza_l_sDB_Roky);
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_l_sKontrolaUctOdpisov + callaza_l_sErrorMessageL;
                            callaza_l_sKontrolaUctOdpisov = "\r\n\r\n";
                        }
                    }
                    else
                    {
                        callaza_l_bKontrolaDanOdp = true;
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov :: " + ex.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            // Both flags must be true; a select that returned no row keeps its flag false, so that
            // alone fails the check.
            return callaza_l_bKontrola && callaza_l_bKontrolaDanOdp;
        }
        #endregion

        #region CALLAZA_m_ArchivaciaUdajov
        /// <summary>
        /// Runs the _Archivacia procedure when CALLAZA_CUP is "3", CALLAZA_HZPO is "Y" and the
        /// period count differs from CALLAZA_EUPR1; otherwise it just returns true. It returns
        /// false when the card-data query at load found no rows or the procedure fails, which stops
        /// the save.
        /// </summary>
        private bool CALLAZA_m_ArchivaciaUdajov()
        {
            bool callaza_l_bSuccess = false;

            try
            {
                if (callaza_i_iUdajeKartyCount > 0)
                {
                    if (CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value == "3" && CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_Value == "Y" && CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_Value != CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value)
                    {
                        ArrayList callaza_l_clsArrayList = new ArrayList();
                        callaza_l_clsArrayList.Add(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value));
                        callaza_l_clsArrayList.Add("1");
                        callaza_l_clsArrayList.Add("");
                        // The last argument packs the user signature, the primary key and 'A' into
                        // one text, with the doubled quotes as part of the text, for example
                        // 5,57,''A''.
                        callaza_l_clsArrayList.Add(CALLAZA_p_SboCompany.UserSignature.ToString() + "," + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ",''A''");

                        CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", callaza_l_clsArrayList);

                        if (callaza_l_clsResultSP.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            callaza_l_bSuccess = true;
                        }
                    }
                    else
                    {
                        callaza_l_bSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ArchivaciaUdajov :: " + ex.Message);
            }

            return callaza_l_bSuccess;
        }
        #endregion

        #region CALLAZA_m_ZmenaUdajov
        /// <summary>
        /// Runs the card-data select again, already bound to the asset at load. With a row and the
        /// same condition as the archive step it runs _ZmenUdaje with the asset, "1", the primary
        /// key, "2" and a packed text; without the condition it returns true. No row returns false,
        /// so the save rolls back.
        /// </summary>
        private bool CALLAZA_m_ZmenaUdajov()
        {
            bool callaza_l_bSuccess = false;
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectUdajeKarty);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    ArrayList callaza_l_clsArrayList = new ArrayList();
                    callaza_l_clsArrayList.Add(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value));
                    callaza_l_clsArrayList.Add("1");
                    callaza_l_clsArrayList.Add(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);


                    // By the time this runs the record update has succeeded, but CALLAZA_EUPR1
                    // still holds the old count, since the save copies the new count into it only
                    // after this returns true.
                    if (CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value == "3" && CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_Value == "Y" && CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_Value != CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value)
                    {
                        callaza_l_clsArrayList.Add("2");
                        // Example of the packed argument: a period count of 24 and primary key 57
                        // give 24;, then the CALLAZA_EUPOD value, then ;57;A.
                        callaza_l_clsArrayList.Add(CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_ValueConverted + ";" + CALLAZA_p_Items.Item("CALLAZA_EUPOD").CALLAZA_p_ValueConverted + ";" + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ";A");
                        CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_ZmenUdaje", callaza_l_clsArrayList);

                        if (callaza_l_clsResultSP.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            callaza_l_bSuccess = true;
                        }
                    }
                    else
                    {
                        callaza_l_bSuccess = true;
                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZmenaUdajov:: " + ex.Message);
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bSuccess;

        }
        #endregion

        #region CALLAZA_m_HandleHNND
        /// <summary>
        /// Shows or hides the extra difference fields according to the CALLAZA_HNND checkbox and
        /// sets which of them are mandatory. Called with load false, it changes visibility only
        /// when CALLAZA_CPSP is "AA"; the mandatory flags are set on every call and are all false
        /// unless CALLAZA_CPSP is "AA".
        /// </summary>
        private void CALLAZA_m_HandleHNND(bool callaza_a_bLoad)
        {
            bool callaza_l_bVisible = false;
            try
            {
                CALLAZA_p_SboForm.Freeze(true);
                bool callaza_l_bZauctovaneAA = (CALLAZA_p_Items.Item("CALLAZA_CPSP").CALLAZA_p_Value == "AA"); //typ uplatnenia - zauctovane AA
                if (callaza_l_bZauctovaneAA || callaza_a_bLoad)
                {
                    // The extra fields are visible only when the checkbox is "Y", while
                    // CALLAZA_NDO and CALLAZA_EDO are shown in the opposite case; system-currency
                    // twins follow only when the currencies differ and the evidence is on.
                    if (CALLAZA_p_Items.Item("CALLAZA_HNND").CALLAZA_p_Value == "Y")
                        callaza_l_bVisible = true;

                    //Items initialization
                    CALLAZA_p_Items.Item("CALLAZA_LDD").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EDD").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EDDM").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LCV").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_ECV").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_ECVM").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    //handling currency extended evidence
                    if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_LDDS").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                        CALLAZA_p_Items.Item("CALLAZA_EDDS").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                        CALLAZA_p_Items.Item("CALLAZA_EDDSM").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                        CALLAZA_p_Items.Item("CALLAZA_LCVS").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                        CALLAZA_p_Items.Item("CALLAZA_ECVS").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                        CALLAZA_p_Items.Item("CALLAZA_ECVSM").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    }
                    CALLAZA_p_Items.Item("CALLAZA_NDO").CALLAZA_p_SboItem.Visible = !callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EDO").CALLAZA_p_SboItem.Visible = !callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LU1DO").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_NU1DO").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EU1DO").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LU2DO").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_NU2DO").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EU2DO").CALLAZA_p_SboItem.Visible = callaza_l_bVisible;
                }

                //mandatory message based on visibility of item (only first time)
                if (callaza_a_bLoad)
                {
                    // On load the mandatory messages are built from the labels' captions, so a
                    // missing mandatory field is reported by its label text.
                    CALLAZA_p_Items.Item("CALLAZA_ERDO").CALLAZA_p_MandatoryErrMsg = CALLAZA_p_Items.Item("CALLAZA_LRDO").CALLAZA_p_SboStaticText.Caption;
                    CALLAZA_p_Items.Item("CALLAZA_ERUO").CALLAZA_p_MandatoryErrMsg = CALLAZA_p_Items.Item("CALLAZA_LRUO").CALLAZA_p_SboStaticText.Caption;
                    CALLAZA_p_Items.Item("CALLAZA_EDD").CALLAZA_p_MandatoryErrMsg = CALLAZA_p_Items.Item("CALLAZA_LDD").CALLAZA_p_SboStaticText.Caption;
                    CALLAZA_p_Items.Item("CALLAZA_ECV").CALLAZA_p_MandatoryErrMsg = CALLAZA_p_Items.Item("CALLAZA_LCV").CALLAZA_p_SboStaticText.Caption;
                    CALLAZA_p_Items.Item("CALLAZA_EMDO").CALLAZA_p_MandatoryErrMsg = CALLAZA_p_Items.Item("CALLAZA_LO").CALLAZA_p_SboStaticText.Caption + " " + CALLAZA_p_Items.Item("CALLAZA_LMDO").CALLAZA_p_SboStaticText.Caption;
                    CALLAZA_p_Items.Item("CALLAZA_EDO").CALLAZA_p_MandatoryErrMsg = CALLAZA_p_Items.Item("CALLAZA_LO").CALLAZA_p_SboStaticText.Caption + " " + CALLAZA_p_Items.Item("CALLAZA_LDALO").CALLAZA_p_SboStaticText.Caption;
                    CALLAZA_p_Items.Item("CALLAZA_EU1DO").CALLAZA_p_MandatoryErrMsg = CALLAZA_p_Items.Item("CALLAZA_LU1DO").CALLAZA_p_SboStaticText.Caption + " " + CALLAZA_p_Items.Item("CALLAZA_LDALO").CALLAZA_p_SboStaticText.Caption;
                    CALLAZA_p_Items.Item("CALLAZA_EU2DO").CALLAZA_p_MandatoryErrMsg = CALLAZA_p_Items.Item("CALLAZA_LU2DO").CALLAZA_p_SboStaticText.Caption + " " + CALLAZA_p_Items.Item("CALLAZA_LDALO").CALLAZA_p_SboStaticText.Caption;
                }

                //set of mandatory items
                CALLAZA_p_Items.Item("CALLAZA_ERDO").CALLAZA_p_Mandatory = callaza_l_bZauctovaneAA && callaza_l_bVisible;
                CALLAZA_p_Items.Item("CALLAZA_ERUO").CALLAZA_p_Mandatory = callaza_l_bZauctovaneAA && callaza_l_bVisible;
                CALLAZA_p_Items.Item("CALLAZA_EDD").CALLAZA_p_Mandatory = callaza_l_bZauctovaneAA && callaza_l_bVisible;
                CALLAZA_p_Items.Item("CALLAZA_ECV").CALLAZA_p_Mandatory = callaza_l_bZauctovaneAA && callaza_l_bVisible;
                CALLAZA_p_Items.Item("CALLAZA_EMDO").CALLAZA_p_Mandatory = callaza_l_bZauctovaneAA && callaza_l_bVisible;
                // Under "AA", CALLAZA_EDO is mandatory only when the checkbox fields are hidden,
                // while the other seven items are mandatory only when they are shown.
                CALLAZA_p_Items.Item("CALLAZA_EDO").CALLAZA_p_Mandatory = callaza_l_bZauctovaneAA && !callaza_l_bVisible;
                CALLAZA_p_Items.Item("CALLAZA_EU1DO").CALLAZA_p_Mandatory = callaza_l_bZauctovaneAA && callaza_l_bVisible;
                CALLAZA_p_Items.Item("CALLAZA_EU2DO").CALLAZA_p_Mandatory = callaza_l_bZauctovaneAA && callaza_l_bVisible;
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleHNND: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }

        }
        #endregion

        #region CALLAZA_m_RefreshSumaPohybu
        /// <summary>
        /// Adjusts the stored movement total after a document was added ("P") or deleted ("V") and
        /// recalculates the card, unless the movement is posted. A positive new total is written to
        /// U_CALLAZA_SUMA and U_CALLAZA_SUMSM and the card recalculated, then committed or rolled
        /// back; a total of 0 or below rolls back and shows message _01.
        /// </summary>
        public void CALLAZA_m_RefreshSumaPohybu(string callaza_a_sZmena)
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            decimal callaza_l_dSuma = 0;

            try
			{

				// For a posted movement nothing is recalculated and only the pending deletion
				// amount is reset; the finally block still commits any open transaction.
				if (!CALLAZA_m_JeZauctovanieZnizenie(out callaza_i_sErrMsg))
				{
					switch (callaza_a_sZmena)
                    {
                        case "P":
                            if (CALLAZA_p_ParentFormFDPDM != null)
                            {
                                // Case "P" needs the movement and document IDs; without them, or
                                // without a row, the total stays 0 and the zero-total branch below
                                // rolls back and shows message _01.
                                if ((CALLAZA_p_IDPohyb != "") && (callaza_i_sIDDokladu != ""))
                                {
                                    string callaza_l_sSelect = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", callaza_i_sIDPohyb);
                                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_i_sIDDokladu);
                                    callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                                    {
                                        // The added document's amount is added to the current
                                        // total, for example 600 plus 300 gives 900; only a
                                        // positive result is written to CALLAZA_ESUMA and
                                        // converted.
                                        callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                                        if (callaza_l_dSuma > 0)
                                        {
                                            CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = callaza_l_dSuma.ToString();
                                            CALLAZA_m_VypocitajCenu("FM", "CALLAZA_ESUMA", "CALLAZA_ESUMSM");
                                        }
                                    }
                                }
                            }
                            // The document ID is cleared in every "P" call, whether or not the
                            // total changed.
                            CALLAZA_p_IDDokladu = "";
                            break;
                        case "V":
                            // The deleted document's amount is the one CALLAZA_m_DeleteDoklad
                            // stored just before this call. For example, a total of 900 minus a
                            // deleted 300 gives 600.
                            callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) - callaza_i_dZmenaSumyPohybu;
							if (callaza_l_dSuma > 0)
							{
								CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = callaza_l_dSuma.ToString();
								CALLAZA_m_VypocitajCenu("FM", "CALLAZA_ESUMA", "CALLAZA_ESUMSM");
							}
							break;
                    }
                    // Any value of callaza_a_sZmena other than "P" or "V" leaves the total at 0
                    // and ends in the rollback branch.
                    if (callaza_l_dSuma > 0)
                    {
                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMA", callaza_i_sUserTableName, "U_CALLAZA_SUMA", callaza_l_dSuma.ToString());
                        // The system-currency total is saved from the field that
                        // CALLAZA_m_VypocitajCenu has just recalculated, so both totals stay
                        // consistent.
                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMSM", callaza_i_sUserTableName, "U_CALLAZA_SUMSM", CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted).ToString());
                        // Passing null for the changed items writes only the two queued totals;
                        // the queue is cleared right after so they do not carry into another
                        // write.
                        CALLAZA_RecordResult callaza_l_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);
                        CALLAZA_p_AdditiveValues.Clear();

                        if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                        {
                            if (CALLAZA_p_SboCompany.InTransaction)
                            {
                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            }
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                        {
                            //update na karte
                            CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");

                            // The card recalculation runs inside the open transaction; failure
                            // rolls it back and success commits it.
                            if (callaza_l_clsResultSP.CALLAZA_p_IsError)
                            {
                                if (CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                }
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                            }
                            else
                            {
                                if (CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                }
                            }
                        }

                        // OK mode is set after the write attempt whether it succeeded or not.
                        CALLAZA_m_ModeOk();
                    }
                    else
                    {
                        // A total of 0 or below is not written: a deletion that brings 300 down to
                        // 0 is rolled back here, undoing the deletion started in
                        // CALLAZA_m_VymazDoklad.
                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        }
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RefreshSumaPohybu_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    callaza_i_dZmenaSumyPohybu = 0;
                }
            }
            catch (Exception ex)
            {
                // An exception rolls back before rethrowing, so the finally block finds no
                // transaction left to commit.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu :: " + ex.Message);
            }
            finally
            {
                // Any transaction still open, including the one started in CALLAZA_m_VymazDoklad,
                // is committed here.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

        }
        #endregion
        #endregion
        #endregion
    }
}
