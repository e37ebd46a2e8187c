/*
 * Drives a SAP Business One form for cards kept in the user table CALLAZA_MEM. Event handlers
 * switch panes, fill the movement, depreciation, document and parts matrices from stored SQL keyed
 * by the primary key, add or update the card, and open child forms only after query checks pass.
 * The click handler stores the form mode, and the pressed handler consumes it and resets it. The
 * right-click handler stores a row and a matrix UID, which the row-delete handler then reverses.
 * Public ID and flag properties are set just before a child form is created with this form as
 * parent, and reversals run inside a company transaction that the catch rolls back.
 */
namespace CALLAZA.MAJETOK
{
	using System;
	using System.Collections;
	using System.Data;

	/// <summary>
	/// Summary description for CALLAZA_FDPPM.
	/// </summary>
	public partial class CALLAZA_FDPPM : CALLAZA.Base.Form.CALLAZA_Form
	{
		#region Constructors

		/// <summary>
		/// The form works only on asset cards with flag "P" in the user table CALLAZA_MEM. All
		/// statements are loaded once from the SQL source file by index, and indexes 16 and 17 are
		/// never read. Every later query fills "callaza_parameter" placeholders by plain string
		/// replacement.
		/// </summary>
		public CALLAZA_FDPPM(CALLAZA_AddOn callaza_a_clsAddOn, String callaza_a_sFormName, Object callaza_a_ParentObject) :
			base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			// The flag is reused for new cards. The add path writes it to U_CALLAZA_PEM and passes
			// it to the inventory-number procedure, and two of the print paths also pass it on.
			// The find dialog filters on a literal "P" instead of this field, so the two values
			// must be changed together.
			callaza_i_sMajetok_Flag = "P";
			// Table name passed to every record establish, update and delete call in this form.
			// The find dialog addresses the same table with a leading "@".
			callaza_i_sUserTableName = "CALLAZA_MEM";
			callaza_i_sErrMsg = String.Empty;
			callaza_i_sIDMajetok = "";
			callaza_i_sIDPohyb = "";
			callaza_i_sInventarneCislo = "";
			callaza_i_sValueOfLinkedTo = "";

			// Starts true so that a close which never runs an update is not blocked. The update
			// and add paths set it to false first and back to true only after a successful write.
			// The close handler reads it right after clicking item "1".
			callaza_loc_bUpdateOK = true;
			// -1 means no mode has been captured. The click handler stores the form mode here, and
			// the pressed after-action handler compares it with fm_OK_MODE and then sets it back
			// to -1.
			callaza_i_iFormMode = -1;
			// Filled at the end of the constructor from the first value returned by
			// callaza_i_sDM_SelectKodStatu, and not reassigned afterwards in this form.
			callaza_i_sKodStatu = "";
			// Holds "DO" or "UO", set by the right-click and reversal handlers. Column UIDs are
			// built as prefix plus a column name, so "UO" with "Col2" addresses column UOCol2 of
			// the accounting matrix.
			callaza_i_sPrefix = "";
			// Set to the Col1 value of the row being reversed and exposed read-only through
			// CALLAZA_p_IDOdpis.
			callaza_i_sIDOdpis = "";

			// Every statement field starts empty and is overwritten below from the SQL source
			// file, so a field stays empty only if its load call returns empty text.
			callaza_i_sDM_SelectKartyMajetku = "";
			callaza_i_sDM_SelectPohybyNaKarte = "";
			callaza_i_sDM_SelectDanoveOdpisy = "";
			callaza_i_sDM_SelectUctovneOdpisy = "";
			callaza_i_sDM_SelectDoklady = "";
			callaza_i_sDM_SelectSucasti = "";
			callaza_i_sDM_SelectAktivaciaObstarania = "";
			callaza_i_sDM_SelectAktivaciaZaradenia = "";
			callaza_i_sDM_SelectAktivaciaVyradenia = "";
			callaza_i_sDM_SelectPreVymazanieKarty = "";
			callaza_i_sDM_SelectExistObstaranieZaradenie = "";
			callaza_i_sDM_SelectExistVyradenie = "";
			callaza_i_sDM_SelectZauctovaneZaradenie = "";
			callaza_i_sDM_SelectZauctovaneVyradenie = "";
			callaza_i_sDM_SelectHeader = "";
			callaza_i_sDM_SelectObstaravaciaCena = "";
			callaza_i_sDM_SelectTechZhodUzavretyRok = "";
			callaza_i_sDM_SelectStornoUOOdpisUcty = "";
			callaza_i_sDM_SelectStornoUONasledujuce = "";
			callaza_i_sDM_SelectStornoUODatumOverenie = "";
			callaza_i_sDM_SelectStornoUONastavNezauctovane = "";
			callaza_i_sSelectParametreUctovania = "";
			callaza_i_sDM_SelectStornoDONasledujuce = "";
			callaza_i_sDM_SelectStornoDODatumOverenie = "";
			callaza_i_sDM_SelectStornoDONastavNezauctovane = "";
			callaza_i_sDM_SelectKodStatu = "";
			callaza_i_sDM_SelectCTUValidValuesDB = "";

            // The add-on must be stored before CALLAZA_p_Bussiness is used below, because that
            // property reads through it.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The three activation button UIDs are kept as a list on the instance. LoadForm
            // separately hides CALLAZA_BAO and CALLAZA_BAZ and leaves CALLAZA_BAV visible.
            callaza_i_alButtonsPohyby = new ArrayList();
            callaza_i_alButtonsPohyby.Add("CALLAZA_BAO");
            callaza_i_alButtonsPohyby.Add("CALLAZA_BAZ");
            callaza_i_alButtonsPohyby.Add("CALLAZA_BAV");

            // Each field is bound to a fixed index in the SQL source file, and the index order
            // does not follow the field order: callaza_i_sDM_SelectSucasti comes from 28 and
            // callaza_i_sDM_SelectPreVymazanieKarty from 5. If the file is reordered, each query
            // silently receives another statement's text and no error is raised here.
            callaza_i_sDM_SelectKartyMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 0);
            callaza_i_sDM_SelectPohybyNaKarte = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sDM_SelectDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sDM_SelectUctovneOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sDM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sDM_SelectPreVymazanieKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sDM_SelectAktivaciaObstarania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sDM_SelectAktivaciaZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sDM_SelectExistObstaranieZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sDM_SelectExistVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
            callaza_i_sDM_SelectZauctovaneZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
            callaza_i_sDM_SelectHeader = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
            callaza_i_sDM_SelectObstaravaciaCena = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
            callaza_i_sDM_SelectZauctovaneVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
            callaza_i_sDM_SelectAktivaciaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
            callaza_i_sDM_SelectTechZhodUzavretyRok = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
            callaza_i_sDM_SelectStornoUOOdpisUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
            callaza_i_sDM_SelectStornoUONasledujuce = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);
            callaza_i_sDM_SelectStornoUODatumOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 20);
            callaza_i_sDM_SelectStornoUONastavNezauctovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);
            callaza_i_sSelectParametreUctovania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 22);
            callaza_i_sDM_SelectStornoDONasledujuce = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 23);
            callaza_i_sDM_SelectStornoDODatumOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 24);
            callaza_i_sDM_SelectStornoDONastavNezauctovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 25);
            callaza_i_sDM_SelectKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 26);
            callaza_i_sDM_SelectCTUValidValuesDB = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 27);
            callaza_i_sDM_SelectSucasti = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 28);

            // Numbered placeholders are filled by their full names. A statement that uses
            // "callaza_parameter1" must never be filled with a bare Replace of
            // "callaza_parameter", because that also matches the prefix: with key 42,
            // "callaza_parameter1" would become "421". The reversal code always replaces
            // "callaza_parameter1" and "callaza_parameter2" explicitly.
            callaza_i_sDM_SelectKodStatu = callaza_i_sDM_SelectKodStatu.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
            // Runs once per form instance. callaza_i_sKodStatu then keeps this first value for as
            // long as the form exists.
            callaza_i_sKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectKodStatu);

        }

        #endregion

        #region Public properties

        /// <summary>
        /// Returns the add-on given to the constructor. Message boxes, form creation, and the
        /// add-on code used in message lookups and procedure names all go through it.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get {return callaza_i_clsAddOn;}
		}

		/// <summary>
		/// Not cached. Each access reads the business object from the add-on again, so it always
		/// reflects whatever the add-on holds at that moment.
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get {return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;}			
		}
		
		/// <summary>
		/// Within this form it is only ever set to true, by CALLAZA_m_AktivujObstaranie right
		/// before CALLAZA_FDPDMO is created with this form as parent. Outside the class, the public
		/// setter is the only way to clear it.
		/// </summary>
		public bool CALLAZA_p_AktivujPohybObstaranie
		{
			set {callaza_i_bPressed_AktivujPohybObstaranie=value;}
			get {return callaza_i_bPressed_AktivujPohybObstaranie;}
		}
		
		/// <summary>
		/// Set to true only by CALLAZA_m_AktivujZaradenie, right before CALLAZA_FDPDMZ is created.
		/// This form never sets it back to false.
		/// </summary>
		public bool CALLAZA_p_AktivujPohybZaradenie
		{
			set {callaza_i_bPressed_AktivujPohybZaradenie=value;}
			get {return callaza_i_bPressed_AktivujPohybZaradenie;}
		}
		
		/// <summary>
		/// Set to true only by CALLAZA_m_AktivujVyradenie, right before CALLAZA_FDPDMV is created.
		/// This form never sets it back to false.
		/// </summary>
		public bool CALLAZA_p_AktivujPohybVyradenie
		{
			set {callaza_i_bPressed_AktivujPohybVyradenie=value;}
			get {return callaza_i_bPressed_AktivujPohybVyradenie;}
		}

		/// <summary>
		/// Set to true only by CALLAZA_m_PridajCiastocneVyradenie, right before CALLAZA_FDPDMCV is
		/// created. This form never sets it back to false.
		/// </summary>
		public bool CALLAZA_p_PridajPohybCiastocneVyradenie
		{
			set {callaza_i_bPressed_PridajPohybCiastocneVyradenie=value;}
			get {return callaza_i_bPressed_PridajPohybCiastocneVyradenie;}
		}

		/// <summary>
		/// Backed by callaza_i_bPressed_Pridaj, whose name differs from the property's. Nothing in
		/// this form writes that field directly.
		/// </summary>
		public bool CALLAZA_p_PridajOvplyvnenieOdpisov
		{
			set {callaza_i_bPressed_Pridaj=value;}
			get {return callaza_i_bPressed_Pridaj;}
		}
		
		/// <summary>
		/// Set to true by the CALLAZA_BUM button handler before CALLAZA_FZUMG opens. The link route
		/// to the same form leaves this flag untouched and sets callaza_i_sValueOfLinkedTo instead.
		/// </summary>
		public bool CALLAZA_p_PressedUmiestnenie
		{
			set {callaza_i_bPressed_Umiestnenie=value;}
			get {return callaza_i_bPressed_Umiestnenie;}
		}
		
		/// <summary>
		/// Set to true by the CALLAZA_BOZ button handler before CALLAZA_FZOZ opens. The link route
		/// to the same form leaves this flag untouched and sets callaza_i_sValueOfLinkedTo instead.
		/// </summary>
		public bool CALLAZA_p_PressedZodpovednaOsoba
		{
			set {callaza_i_bPressed_ZodpovednaOsoba=value;}
			get {return callaza_i_bPressed_ZodpovednaOsoba;}
		}
		
		/// <summary>
		/// Written from several places. LoadForm copies the one-shot ID from the add-on. The
		/// activation and reversal paths copy the primary key value. A double-click on the
		/// movements matrix takes column PCol2 of the selected row.
		/// </summary>
		public String CALLAZA_p_IDMajetok
		{
			set {callaza_i_sIDMajetok=value;}
			get {return callaza_i_sIDMajetok;}
		}

		/// <summary>
		/// Taken from the add-on in LoadForm, where a non-empty value selects and double-clicks
		/// that movement. It is overwritten with PCol1 on each double-click of a selected movements
		/// row.
		/// </summary>
		public String CALLAZA_p_IDPohyb
		{
			set {callaza_i_sIDPohyb=value;}
			get {return callaza_i_sIDPohyb;}
		}

		/// <summary>
		/// Holds the CALLAZA_EIC value, copied by each activation path before its child form is
		/// created. Nothing else in this form writes it.
		/// </summary>
		public String CALLAZA_p_InventarneCislo
		{
			set {callaza_i_sInventarneCislo=value;}
			get {return callaza_i_sInventarneCislo;}
		}

		/// <summary>
		/// Receives the value of the item that a link button points to. Only the two link handlers
		/// write it.
		/// </summary>
		public String CALLAZA_p_ValueOfLinkedTo
		{
			set {callaza_i_sValueOfLinkedTo=value;}
			get {return callaza_i_sValueOfLinkedTo;}
		}

		/// <summary>
		/// Assigned from the add-on during LoadForm. The public setter lets other code replace it
		/// later.
		/// </summary>
		public CALLAZA_FVPPMCV CALLAZA_p_FormFVPPMCV
		{
			set {callaza_i_clsFVPPMCV=value;}
			get {return callaza_i_clsFVPPMCV;}
		}

		/// <summary>
		/// It is emptied at the start of every reversal call and set only when a "D" or "U" row
		/// passes the Col2 and Col10 checks.
		/// </summary>
		public String CALLAZA_p_IDOdpis
		{
			get {return callaza_i_sIDOdpis;}
		}

		/// <summary>
		/// Exposes the UID of the accounting depreciation matrix. Because that UID is used as a
		/// case label, it is a compile-time constant.
		/// </summary>
		public String CALLAZA_p_MatrixPUUO
		{
			get {return callaza_i_sMatrixPUUO;}
		}		

        #endregion
        #region Overriden methods

        /// <summary>
        /// LoadForm runs first, so the base load handler is reached only after the matrices, data
        /// supply and panes are set up. If LoadForm throws, the base handler is not reached at all.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Records the mode the form had when a tab or option item was clicked. The pressed
        /// after-action handler uses it to decide whether to call CALLAZA_m_ModeOk, so a form that
        /// was in update mode before the click stays in update mode.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_FO":
                case "CALLAZA_FZ":
                case "CALLAZA_FV":
                case "CALLAZA_FT":
                case "CALLAZA_FS":
                case "CALLAZA_FSU":
                case "CALLAZA_OP":
                case "CALLAZA_OD":
                case "CALLAZA_OPDO":
                case "CALLAZA_OPUO":
                    callaza_i_iFormMode = pVal.FormMode;
                    break;
            }
            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Cancel form close event.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // BubbleEvent starts true, so any return value of CALLAZA_m_TestDataBeforeClose other
            // than 1, 2 or 3 lets the form close.
            BubbleEvent = true;
            switch (CALLAZA_m_TestDataBeforeClose())
            {
                // Case 1 saves by clicking item "1". The flag is read right after that click, so
                // the close is cancelled when the save path run by the click left
                // callaza_loc_bUpdateOK false, for example after a failed mandatory-item check.
                case 1:
                    CALLAZA_p_Items.get_Item("1").CALLAZA_m_Click();
                    if (!callaza_loc_bUpdateOK)
                    {
                        BubbleEvent = false;
                    }
                    break;
                case 2:
                    BubbleEvent = true;
                    break;
                // Case 3 cancels the close without saving, while case 2 closes without saving.
                case 3:
                    BubbleEvent = false;
                    break;
            }

            // The base close handler is reached only when the close goes ahead. Otherwise
            // BubbleEvent stays false as set by the switch.
            if (BubbleEvent)
            {
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// After the form closes, a card whose record is still only established is removed when the
        /// query on callaza_i_sDM_SelectAktivaciaObstarania returns exactly "0". Any other answer,
        /// including an empty one, keeps the row and shows message _01. The add path establishes
        /// rows with U_CALLAZA_STAT "0", and CALLAZA_m_PridajKartuMajetku later writes "1".
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                String callaza_loc_sSelect;
                callaza_loc_sSelect = callaza_i_sDM_SelectAktivaciaObstarania.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect) == "0")
                {
                    // The delete targets the key still held by the primary key item, so it must
                    // run before anything clears that item.
                    CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_FORM_CLOSE_BeforeActionFALSE_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Tab buttons map to pane levels one to six in order: CALLAZA_FO is 1, CALLAZA_FZ 2,
            // CALLAZA_FV 3, CALLAZA_FT 4, CALLAZA_FS 5 and CALLAZA_FSU 6. CALLAZA_m_ResetMatrixes
            // treats pane 6 specially, so that number and CALLAZA_FSU must stay paired.
            switch (pVal.ItemUID)
            {
                //pracovné módy karty majetku
                case "CALLAZA_FO":
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    break;
                case "CALLAZA_FZ":
                    CALLAZA_p_SboForm.PaneLevel = 2;
                    break;
                case "CALLAZA_FV":
                    CALLAZA_p_SboForm.PaneLevel = 3;
                    break;
                case "CALLAZA_FT":
                    CALLAZA_p_SboForm.PaneLevel = 4;
                    break;
                case "CALLAZA_FS":
                    CALLAZA_p_SboForm.PaneLevel = 5;
                    break;
                case "CALLAZA_FSU":
                    CALLAZA_p_SboForm.PaneLevel = 6;
                    break;
                //aktualizácia karty majetku
                case "1":
                    // Item "1" saves here, before the action, only in update mode. In add mode the
                    // card is written in the after-action handler instead, so each mode has
                    // exactly one write path.
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                    {
                        CALLAZA_m_AktualizujKartuMajetku();
                    }
                    break;
                //button umiestnenia
                case "CALLAZA_BUM":
                    CALLAZA_m_HandleUmiestnenie();
                    break;
                //button zodpovednej osoby
                case "CALLAZA_BOZ":
                    CALLAZA_m_HandleZodpovednaOsoba();
                    break;
                //button protokolu o zaradeni
                case "CALLAZA_BZP":
                    CALLAZA_m_TlacZaradovaciProtokolDM();
                    break;
                //button protokolu o vyradeni
                case "CALLAZA_BVP":
                    CALLAZA_m_TlacVyradovaciProtokolDM();
                    break;
                //button protokolu o castocnom vyradeni
                case "CALLAZA_BPCV":
                    CALLAZA_m_TlacProtokolCiastocVyradenia();
                    break;
                //tlač karty dlhodobého majetku
                case "CALLAZA_BKDM":
                    CALLAZA_m_TlacKartaDlhodobehoMajetku();
                    break;
                //vymazanie karty majetku
                case "5":
                    CALLAZA_m_VymazanieKartyMajetku();
                    break;
                //aktivácia obstarania
                case "CALLAZA_BAO":
                    CALLAZA_m_AktivujObstaranie();
                    break;
                //aktivácia vyradenia
                case "CALLAZA_BAV":
                    CALLAZA_m_AktivujVyradenie();
                    break;
                //aktivácia zarádenia
                case "CALLAZA_BAZ":
                    CALLAZA_m_AktivujZaradenie();
                    break;
                //aktivácia preradenia
                case "CALLAZA_BPR":
                    CALLAZA_m_AktivujPreradenie();
                    break;
                //pridanie pohybu castocneho vyradenia
                case "CALLAZA_BCV":
                    CALLAZA_m_PridajCiastocneVyradenie();
                    break;
                //aktivacia importu majetku
                case "CALLAZA_BAIM":
                    // Import activation always acts on the card currently shown, using the primary
                    // key item's value at press time.
                    CALLAZA_m_AktivaciaImportMajetku(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    break;
                //link umiestnenia
                case "CALLAZA_NKUM":
                    // Link buttons pass their own UID. The handler then finds the item the link
                    // points to through CALLAZA_p_LinkTo.
                    CALLAZA_m_HandleLinkUmiestnenie(pVal.ItemUID);
                    break;
                //link zodpovednej osoby
                case "CALLAZA_NKOZ":
                    CALLAZA_m_HandleLinkZodpovednaOsoba(pVal.ItemUID);
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// After-action handler. It writes a new card, fills the matrix of an option item outside
        /// add mode, and restores OK mode for tabs. The fill handlers also skip their work when the
        /// primary key item is empty.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                //pridanie karty majetku
                case "1":
                    // The new card is written here, after the press, by updating the row that the
                    // add-record handler has already established.
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        CALLAZA_m_PridajKartuMajetku();
                    }
                    break;
                case "CALLAZA_OP":
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        // CALLAZA_m_ModeOk is called only when the form was in OK mode at click
                        // time. A form with pending edits is in update mode and is left as it is
                        // while the matrix loads.
                        if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeOk();
                        }

                        // Reloads the movements matrix on every press, clearing it first, so the
                        // list always shows the current card.
                        CALLAZA_m_HandlePohybyNaKarte();
                    }
                    break;
                case "CALLAZA_OPDO":
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeOk();
                        }

                        CALLAZA_m_HandleDanoveOdpisy();
                    }
                    break;
                case "CALLAZA_OPUO":
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeOk();
                        }

                        CALLAZA_m_HandleUctovneOdpisy();
                    }
                    break;
                case "CALLAZA_OD":
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeOk();
                        }

                        CALLAZA_m_HandleDoklady();
                    }
                    break;
                //pracovné módy
                case "CALLAZA_FO":
                case "CALLAZA_FZ":
                case "CALLAZA_FV":
                case "CALLAZA_FT":
                case "CALLAZA_FS":
                    // Tabs one to five load nothing here. They only restore OK mode under the same
                    // captured-mode rule.
                    if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_ModeOk();
                    }
                    break;
                // The parts tab calls CALLAZA_m_ModeOk without checking the captured mode, then
                // reloads the parts matrix.
                case "CALLAZA_FSU":
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        CALLAZA_m_ModeOk();
                        CALLAZA_m_HandleSucasti();
                    }
                    break;
            }
            // Reset so a stale mode from an earlier click cannot trigger CALLAZA_m_ModeOk on a
            // later one.
            callaza_i_iFormMode = -1;
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Double-clicking the movements matrix opens the detail form for the movement type in
        /// column PCol12. Nothing happens unless the double-clicked row is itself selected, and the
        /// row read is the first selected row, not pVal.Row. Example: a selected row with PCol12
        /// "T" stores its PCol1 and PCol2 in callaza_i_sIDPohyb and callaza_i_sIDMajetok, then
        /// opens CALLAZA_FDPDMT.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == callaza_i_sMatrixPOH)
            {
                if (CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPOH).CALLAZA_p_SboMatrix.IsRowSelected(pVal.Row))
                {
                    int i;
                    // The index comes from the matrix helper's selected-row list and is cast to
                    // int before the cell reads.
                    i = (int)CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPOH).CALLAZA_m_GetSelectedRows()[0];
                    callaza_i_sIDPohyb = CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPOH).CALLAZA_m_GetCellValue("PCol1", i);
                    callaza_i_sIDMajetok = CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPOH).CALLAZA_m_GetCellValue("PCol2", i);

                    // Codes "W" and "C" share one detail form. An unlisted code opens nothing, but
                    // the two IDs above have already been overwritten by then.
                    switch (CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPOH).CALLAZA_m_GetCellValue("PCol12", i))
                    {
                        case "O":
                            //otvorenie detailu pohybu obstarania
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMO", this);
                            break;
                        case "Z":
                            //otvorenie detailu pohybu zaradenia
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMZ", this);
                            break;
                        case "T":
                            //otvorenie detailu pohybu technickeho zhodnotenia
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMT", this);
                            break;
                        case "V":
                            //otvorenie detailu pohybu vyradenia
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMV", this);
                            break;
                        case "N":
                            //otvorenie detailu pohybu neprevzateho majetku
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMN", this);
                            break;
                        case "I":
                            //otvorenie detailu pohybu importu majetku
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMI", this);
                            break;
                        case "D":
                            //otvorenie detailu pohybu dodatocneho obstarania
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMD", this);
                            break;
                        case "W":
                        case "C":
                            //otvorenie detailu castocneho vyradenia
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMCV", this);
                            break;
                    }
                }
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Marks the validated item as changed. The update and add paths hand the changed items
            // to the data process.
            CALLAZA_p_Items.get_Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Prepares the reversal of a depreciation row. Outside find mode, a right-click on
        /// callaza_i_sMatrixPUDO or callaza_i_sMatrixPUUO stores the clicked row for that matrix,
        /// even when no menu is added. The menu CALLAZA_1293 is added only when the click is on the
        /// prefix's Col0 column, the matrix has rows, the row is within RowCount and its Col2 cell
        /// is not empty. Example: a right-click on UOCol0 of row 3 in a five-row matrix stores 3 in
        /// callaza_i_iMatrixRowPUUO and checks UOCol2 of row 3.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            SAPbouiCOM.Matrix callaza_loc_sboMatrix = null;

            if (CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_FIND_MODE)
            {
                switch (ContextMenuInfo.ItemUID)
                {
                    case callaza_i_sMatrixPUDO:
                        callaza_loc_sboMatrix = callaza_i_sboMatrixPUDO;
                        callaza_i_iMatrixRowPUDO = ContextMenuInfo.Row;
                        break;
                    case callaza_i_sMatrixPUUO:
                        callaza_loc_sboMatrix = callaza_i_sboMatrixPUUO;
                        callaza_i_iMatrixRowPUUO = ContextMenuInfo.Row;
                        break;
                }

                switch (ContextMenuInfo.ItemUID)
                {
                    case callaza_i_sMatrixPUDO:
                    case callaza_i_sMatrixPUUO:
                        callaza_i_sPrefix = (ContextMenuInfo.ItemUID == callaza_i_sMatrixPUDO) ? "DO" : "UO";
                        //storno odpisu
                        if (ContextMenuInfo.ColUID ==(callaza_i_sPrefix + "Col0") && callaza_loc_sboMatrix.RowCount > 0 && ContextMenuInfo.Row <= callaza_loc_sboMatrix.RowCount)
                        {
                            if (CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, (callaza_i_sPrefix + "Col2"), ContextMenuInfo.Row) != "")
                            {
                                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_01");
                                CALLAZA_m_CreateContextMenu("CALLAZA_1293", callaza_i_sErrMsg, true);
                                // Settings.MatrixUID is what the row-delete handler switches on,
                                // so it is set together with the menu.
                                CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                            }
                        }
                        break;

                }
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }

        /// <summary>
        /// Removes CALLAZA_1293 in the after-action of the same right-click, so the menu is added
        /// afresh on each right-click only when the conditions hold.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            switch (ContextMenuInfo.ItemUID)
            {
                case callaza_i_sMatrixPUDO:
                case callaza_i_sMatrixPUUO:
                    CALLAZA_m_RemoveContextMenu("CALLAZA_1293");
                    break;
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }

        /// <summary>
        /// Row delete on a depreciation matrix becomes a reversal of the row stored by the
        /// right-click handler. The accounting matrix starts the first pass with callaza_a_bUctovat
        /// false. The tax matrix passes true, but the "D" branch never reads that flag. Both pass
        /// an empty date and series 0. The base handler runs afterwards, whatever the reversal's
        /// result.
        /// </summary>
        protected override void CALLAZA_m_RowDelete_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            switch (callaza_a_sboForm.Settings.MatrixUID)
            {
                case callaza_i_sMatrixPUUO:
                    CALLAZA_m_HandleStornoOdpisu(callaza_a_sboForm.Settings.MatrixUID, "U", true, "",0,false);
                    break;
                case callaza_i_sMatrixPUDO:
                    CALLAZA_m_HandleStornoOdpisu(callaza_a_sboForm.Settings.MatrixUID, "D", true, "",0,true);
                    break;
            }

            base.CALLAZA_m_RowDelete_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// A link press on column DCol2 of CALLAZA_MDOK with a row above zero builds the text "60-"
        /// followed by the cell value and hands it to CALLAZA_m_LinkToDocumentsSpec.
        /// </summary>
        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            String callaza_loc_sDocEntry;
            try
            {
                if (pVal.ItemUID == "CALLAZA_MDOK" && pVal.Row > 0 && pVal.ColUID == "DCol2")
                {
                    // Any exception from the lookup or the link is swallowed, so a failed link
                    // shows nothing, and the base handler still runs.
                    callaza_loc_sDocEntry = "60-" + CALLAZA_p_Matrixes.get_Item("CALLAZA_MDOK").CALLAZA_m_GetCellValue("DCol2", pVal.Row);
                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(callaza_loc_sDocEntry);
                }
            }
            catch
            {
            }
            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Starts a new card by creating its row at once. Once the demo check passes, every item is
        /// blanked, changed flags and matrices are reset, and a fresh inventory number goes into
        /// CALLAZA_EIC. A record is then established with U_CALLAZA_PEM set to the card flag and
        /// U_CALLAZA_STAT set to "0". The returned key goes into the primary key item, which the
        /// add path later updates to U_CALLAZA_STAT "1". If the establish fails, the error is shown
        /// but BubbleEvent stays true.
        /// </summary>
        protected override void CALLAZA_m_RecordAdd_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            String callaza_loc_sDemoMessage;
            try
            {
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out callaza_loc_sDemoMessage))
                {
                    // The form stays frozen while items are rewritten. The finally block unfreezes
                    // it on every path, including the demo refusal and exceptions.
                    CALLAZA_p_SboForm.Freeze(true);
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);
                    CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();

                    foreach (CALLAZA.Base.Form.CALLAZA_Item callaza_loc_Item in CALLAZA_p_Items)
                    {
                        callaza_loc_Item.CALLAZA_p_Value = "";
                    }
                    // Changed flags are reset after the blanking. This happens before CALLAZA_EIC
                    // is filled and before the establish call receives CALLAZA_p_ItemsChanged.
                    CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
                    CALLAZA_m_ResetMatrixes();
                    // The inventory number must be generated after the blanking loop, which would
                    // otherwise erase it. An empty string comes back when the procedure fails or
                    // returns no rows.
                    String callaza_loc_sInvNum = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
                    CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value = callaza_loc_sInvNum;
                    // Additive values carry the columns written besides the items: the card flag
                    // and the initial status "0".
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableName, "U_CALLAZA_PEM", callaza_i_sMajetok_Flag);
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");
                    String callaza_loc_sPrimaryKey = "";
                    CALLAZA.Base.Record.CALLAZA_RecordResult callaza_loc_callaza_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName,out callaza_loc_sPrimaryKey, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                    if (!callaza_loc_callaza_RecordResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_loc_sPrimaryKey;
                        // Cleared on success so that the flag and the status "0" are not sent
                        // again. The later update and add calls both pass
                        // CALLAZA_p_AdditiveValues.
                        CALLAZA_p_AdditiveValues.Clear();
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_callaza_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    BubbleEvent = true;

                }
                else
                {
                    // A refused demo check cancels the add, restores the toolbar state that
                    // LoadForm sets and returns the form to OK mode before the message is shown.
                    BubbleEvent = false;
                    CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sDemoMessage, 1, "", "", "");
                }
                if (BubbleEvent)
                {
                    base.CALLAZA_m_RecordAdd_BeforeActionTRUE(ref pVal, out BubbleEvent);
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure with the form and handler name. Only the message text of the
                // inner exception is kept.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_RecordAdd_BeforeActionTRUE :: " + ex.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Record navigation, shared by first, previous, next and last. The move happens only if
        /// CALLAZA_m_TestDataBeforeMoveRecord agrees. Matrices are reset before the move so no rows
        /// of the old card remain. The form then returns to OK mode and is redrawn, and only after
        /// that is the base handler called. A refusal sets BubbleEvent false and skips the base
        /// handler.
        /// </summary>
        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            { 
                BubbleEvent=false;
            }
        }

        /// <summary>
        /// Same sequence as the first-record handler, moving to the previous row of the data
        /// supply.
        /// </summary>
        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            { 
                BubbleEvent=false;
            }
            
        }

        /// <summary>
        /// Same sequence as the first-record handler, moving to the next row of the data supply.
        /// </summary>
        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveNext();
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            { 
                BubbleEvent=false;
            }
        }

        /// <summary>
        /// Same sequence as the first-record handler, moving to the last row of the data supply.
        /// </summary>
        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Update();
                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            { 
                BubbleEvent=false;
            }
        }

        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            CALLAZA_m_ModeOk();
            CALLAZA_FIND callaza_loc_Form = (CALLAZA_FIND)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND", this);
            callaza_loc_Form.CALLAZA_p_fndColNamePrimaryKey = "ID";
            callaza_loc_Form.CALLAZA_p_fndColName2 = "Inv.Cislo";
            callaza_loc_Form.CALLAZA_p_fndColName3 = "Nazov majetku";
            callaza_loc_Form.CALLAZA_p_fndColName4 = "Inter. inv. cislo";
            callaza_loc_Form.CALLAZA_p_fndColName5 = "Popis majetku";

            // Captions and column mappings are paired by number. The "ID" caption goes through
            // grid column Col1 to U_CALLAZA_EM, which holds the key used to find the chosen card.
            callaza_loc_Form.CALLAZA_p_fndColPrimaryKey = "Col1";
            callaza_loc_Form.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_EM";
            callaza_loc_Form.CALLAZA_p_fndColMapping2 = "U_CALLAZA_IC";
            callaza_loc_Form.CALLAZA_p_fndColMapping3 = "U_CALLAZA_NM";
            callaza_loc_Form.CALLAZA_p_fndColMapping4 = "U_CALLAZA_IIC";
            callaza_loc_Form.CALLAZA_p_fndColMapping5 = "U_CALLAZA_PPM";

            callaza_loc_Form.CALLAZA_p_fndTableName = "@CALLAZA_MEM";
            callaza_loc_Form.CALLAZA_p_fndConditionField = "U_CALLAZA_PEM";
            callaza_loc_Form.CALLAZA_p_fndConditionValue = "P";

            callaza_loc_Form.CALLAZA_m_fndLoadRecords();

            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Handles only the CALLAZA_EPRJ list. A cancelled list has no data table and changes
        /// nothing. Every exception is swallowed, and the base handler runs in all cases.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            SAPbouiCOM.IChooseFromListEvent clsCFLEvent;
            SAPbouiCOM.DataTable clsDataTable;
            String sItemUID;

            clsCFLEvent = (SAPbouiCOM.IChooseFromListEvent)pVal;
            sItemUID = clsCFLEvent.ChooseFromListUID;
            clsDataTable = clsCFLEvent.SelectedObjects;
            try
            {
                if (sItemUID == "CALLAZA_EPRJ")
                {
                    if (clsDataTable != null)
                    {
                        try
                        {
                            CALLAZA.Base.Form.CALLAZA_Item callaza_loc_callaza_Item = this.CALLAZA_p_Items.get_Item(sItemUID);
                            // Takes PrjCode from the first selected row, index 0, even if several
                            // rows were chosen.
                            callaza_loc_callaza_Item.CALLAZA_p_Value = clsDataTable.GetValue("PrjCode", 0).ToString();
                            // A form in OK mode is switched to update mode so the new project code
                            // can be saved with item "1".
                            if(pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                            {
                                CALLAZA_m_ModeUpdate();                                
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Only selections that the event reports as changes mark the item as changed.
            if (pVal.ItemChanged)
            {
                CALLAZA_p_Items.get_Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            }
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Refresh record.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // Refresh is allowed only when CALLAZA_m_TestDataBeforeMoveRecord agrees. It reloads
            // the data supply, resets the matrices, rereads the current row's values and returns
            // to OK mode.
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_m_RefreshForm();
                CALLAZA_m_ModeOk();
                base.CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets the form up once on load. The three native matrices are cached for the right-click
        /// and reversal code. The card list is loaded from statement 0 and the CALLAZA_CTU combo
        /// from statement 27. CALLAZA_FZ and CALLAZA_FV are clicked before their buttons are
        /// hidden, and CALLAZA_FO is clicked last so that the first pane is current.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                callaza_i_sboMatrixPUDO = (SAPbouiCOM.Matrix)CALLAZA_p_SboForm.Items.Item(callaza_i_sMatrixPUDO).Specific;
                callaza_i_sboMatrixPUUO = (SAPbouiCOM.Matrix)CALLAZA_p_SboForm.Items.Item(callaza_i_sMatrixPUUO).Specific;
                callaza_i_sboMatrixPOH = (SAPbouiCOM.Matrix)CALLAZA_p_SboForm.Items.Item(callaza_i_sMatrixPOH).Specific;

                CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectKartyMajetku);
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items.get_Item("CALLAZA_CTU").CALLAZA_p_SboComboBox, callaza_i_sDM_SelectCTUValidValuesDB, true);

                CALLAZA_p_Items.get_Item("CALLAZA_BAO").CALLAZA_p_SboItem.Visible = false;

                CALLAZA_p_Items.get_Item("CALLAZA_FZ").CALLAZA_m_Click();
                CALLAZA_p_Items.get_Item("CALLAZA_BAZ").CALLAZA_p_SboItem.Visible = false;
                CALLAZA_p_Items.get_Item("CALLAZA_BPR").CALLAZA_p_SboItem.Visible = false;

                CALLAZA_p_Items.get_Item("CALLAZA_FV").CALLAZA_m_Click();
                CALLAZA_p_Items.get_Item("CALLAZA_BCV").CALLAZA_p_SboItem.Visible = false;

                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();

                // CALLAZA_FV and CALLAZA_BVP start disabled, and nothing in this form enables them
                // again.
                CALLAZA_m_SwitchItemEnable("CALLAZA_FV", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BVP", false);

                callaza_i_clsFVPPMCV = callaza_i_clsAddOn.CALLAZA_p_FormFVPPMCV;

                // The card and movement IDs on the add-on are one-shot. They are copied here and
                // cleared at once, so a later opening of this form does not jump to them again.
                CALLAZA_p_IDMajetok = CALLAZA_p_AddOn.CALLAZA_p_IDMajetok;
                CALLAZA_p_AddOn.CALLAZA_p_IDMajetok = "";

                callaza_i_sIDPohyb = CALLAZA_p_AddOn.CALLAZA_p_MajetokIDPohyb;
                CALLAZA_p_AddOn.CALLAZA_p_MajetokIDPohyb = "";

                //ak file programu bol spusteny pre specificky majetok, tak prejdi na zadany majetok, inak zostan na poslednom ako doteraz
                if (CALLAZA_p_IDMajetok != "" && CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null)
                {
                    // Scans every loaded row for the one whose primary key column equals the
                    // requested ID. The loop does not stop after a match.
                    foreach (CALLAZA.Base.DataSupply.CALLAZA_Row callaza_loc_Row in CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
                    {
                        if (callaza_loc_Row.CALLAZA_p_Columns[CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == CALLAZA_p_IDMajetok)
                        {
                            CALLAZA_p_SboForm.Freeze(true);
                            // Moves the items to that row, then clicks CALLAZA_OP so the movements
                            // matrix is filled before a movement is looked up in it.
                            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(callaza_loc_Row.CALLAZA_p_Index);
                            CALLAZA_p_Items.get_Item("CALLAZA_OP").CALLAZA_m_Click();
                            CALLAZA_p_SboForm.Freeze(false);
                            CALLAZA_p_SboForm.Update();
                            // With a movement ID, the row holding it in PCol1 is selected first
                            // and then its cell is double-clicked. The double-click handler acts
                            // only on a selected row, so the selection must come first.
                            if (callaza_i_sIDPohyb != "")
                            {
                                int callaza_loc_iRow = CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPOH).CALLAZA_m_GetRowContainValue("PCol1", callaza_i_sIDPohyb);
                                CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPOH).CALLAZA_m_SelectRowContainValue("PCol1", callaza_i_sIDPohyb);
                                //spusti vstup do detailu
                                CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPOH).CALLAZA_p_SboMatrix.Columns.Item("PCol1").Cells.Item(callaza_loc_iRow).Click(SAPbouiCOM.BoCellClickType.ct_Double);
                            }
                        }
                    }
                }

                // Attaches a choose-from-list to CALLAZA_EPRJ on PrjCode, with the condition that
                // PrjCode is not an empty string. The chosen value is written by the
                // choose-from-list after-action handler.
                CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", SAPbouiCOM.BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");

                CALLAZA_m_ModeOk();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Prints the card for the shown primary key, passing the card flag. The loading indicator
        /// is ended in the finally block even when printing throws.
        /// </summary>
        private void CALLAZA_m_TlacKartaDlhodobehoMajetku()
        {
            try
            {
                CALLAZA_m_LoadingBegin("Generujem tlačovú zostavu");
                CALLAZA_TlacKartaDlhodobehoMajetku callaza_loc_clsTlac = new CALLAZA_TlacKartaDlhodobehoMajetku(this.CALLAZA_p_Bussiness);
                callaza_loc_clsTlac.CALLAZA_m_TlacKartuDlhodobehoMajetku(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, callaza_i_sMajetok_Flag);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                CALLAZA_m_LoadingEnd();
            }
        }

        /// <summary>
        /// Prints through CALLAZA_TlacZaradovaciProtokolDM for the shown card with the card flag,
        /// using the same loading-indicator pattern.
        /// </summary>
        private void CALLAZA_m_TlacZaradovaciProtokolDM()
        {
            try
            {
                CALLAZA_m_LoadingBegin("Generujem tlačovú zostavu");
                CALLAZA_TlacZaradovaciProtokolDM callaza_loc_clsTlac = new CALLAZA_TlacZaradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                callaza_loc_clsTlac.CALLAZA_m_TlacZaradovaciProtokolDM(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, callaza_i_sMajetok_Flag);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                CALLAZA_m_LoadingEnd();
            }
        }

        /// <summary>
        /// Uses the same print class as the partial-removal print below, but passes an empty second
        /// argument where that method passes a movement ID from PCol1.
        /// </summary>
        private void CALLAZA_m_TlacVyradovaciProtokolDM()
        {
            try
            {
                CALLAZA_m_LoadingBegin("Generujem tlačovú zostavu");
                CALLAZA_TlacVyradovaciProtokolDM callaza_loc_clsTlac = new CALLAZA_TlacVyradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                callaza_loc_clsTlac.CALLAZA_m_TlacVyradovaciProtokolDM(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,"");
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                CALLAZA_m_LoadingEnd();
            }
        }

        /// <summary>
        /// Prints one protocol for each selected movements row whose PCol12 is "W" or "C", and only
        /// when CALLAZA_OP holds "1". Example: with rows 2 ("C") and 5 ("Z") selected, a single
        /// print runs, using the PCol1 value of row 2.
        /// </summary>
        private void CALLAZA_m_TlacProtokolCiastocVyradenia()
        {
            try
            {
                if (CALLAZA_p_Items.get_Item("CALLAZA_OP").CALLAZA_p_Value == "1")
                {
                    ArrayList callaza_loc_alMatrixCol = new ArrayList();
                    callaza_loc_alMatrixCol.Add("PCol1");
                    callaza_loc_alMatrixCol.Add("PCol12");

                    SAPbouiCOM.IStatusBar callaza_loc_StatusBar = CALLAZA_p_SboApplication.StatusBar;
                    // GetNextSelectedRow walks the selection in row order and returns -1 once no
                    // selected row follows, which ends the loop.
                    int callaza_loc_iRow = this.callaza_i_sboMatrixPOH.GetNextSelectedRow(0, SAPbouiCOM.BoOrderType.ot_RowOrder);
                    ArrayList callaza_loc_alMatrixValues;
                    while (callaza_loc_iRow > -1)
                    {
                        // The code reads index 0 as PCol1 and index 1 as PCol12, the order of
                        // callaza_loc_alMatrixCol.
                        callaza_loc_alMatrixValues = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellsValues(CALLAZA_p_SboForm, this.callaza_i_sboMatrixPOH, callaza_loc_alMatrixCol, callaza_loc_iRow);
                        if (callaza_loc_alMatrixValues[1].ToString() == "W" || callaza_loc_alMatrixValues[1].ToString() == "C")
                        {
                            callaza_loc_StatusBar.SetText("Generujem tlačovú zostavu ...", SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
                            CALLAZA_TlacVyradovaciProtokolDM callaza_loc_clsTlac = new CALLAZA_TlacVyradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                            callaza_loc_clsTlac.CALLAZA_m_TlacVyradovaciProtokolDM(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, callaza_loc_alMatrixValues[0].ToString());
                        }
                        callaza_loc_iRow = this.callaza_i_sboMatrixPOH.GetNextSelectedRow(callaza_loc_iRow, SAPbouiCOM.BoOrderType.ot_RowOrder);
                    }

                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The status text set during printing is cleared on every exit.
                CALLAZA_p_SboApplication.StatusBar.SetText("", SAPbouiCOM.BoMessageTime.bmt_Short, SAPbouiCOM.BoStatusBarMessageType.smt_None);
            }
        }
        /// <summary>
        /// vrati vygenerovane inv cislo
        /// </summary>
        /// <param name="callaza_a_sDM_Flag"></param>
        /// <returns></returns>
        private String CALLAZA_m_GetInventarneCislo(String callaza_a_sDM_Flag)
        {
            // Calls the procedure named "sp_" + CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOnCode +
            // "_GetINVCislo" with the flag as its only parameter. On an error or an empty result,
            // the error description is shown and an empty string is returned, so the add path then
            // writes an empty CALLAZA_EIC.
            String callaza_loc_sInvCislo = "";
            CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_loc_resultSP=null;
            try
            {
                ArrayList arrPars = new ArrayList();
                arrPars.Add(callaza_a_sDM_Flag);
                callaza_loc_resultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo"), arrPars);
                if (!callaza_loc_resultSP.CALLAZA_p_IsError && !callaza_loc_resultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    // The number is taken from the third column of the first result row.
                    callaza_loc_sInvCislo = callaza_loc_resultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_resultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return callaza_loc_sInvCislo;
        }

        /// <summary>
        /// Asks for confirmation, then runs "_AktivaciaImportMajetku" for the given card with the
        /// add-on code. On success the form is refreshed and message _02 is shown. On a procedure
        /// error only the error is shown and the form is not refreshed.
        /// </summary>
        private void CALLAZA_m_AktivaciaImportMajetku(String callaza_a_sMajetokID)
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_01");
                String callaza_loc_sTitle;
                String callaza_loc_sCancel;
                // The resource text is split from the end at "%". The last part becomes the second
                // button caption, the part before it the first button caption, and the rest the
                // message, with "#" turned into "&" in the captions. Example: "Text%Yes%No" gives
                // captions "Yes" and "No" and the message "Text". The text needs at least two "%"
                // signs, because with fewer Substring(0, -1) throws.
                callaza_loc_sCancel         = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg           = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                callaza_loc_sTitle          = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg           = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                // Button 2 is the default, and only a return of 1, the first button, goes on.
                int callaza_loc_iRetMsgRes = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_loc_sTitle, callaza_loc_sCancel, "");
                if (callaza_loc_iRetMsgRes==1)
                {
                    ArrayList arrPars = new ArrayList();
                    arrPars.Add(callaza_a_sMajetokID);
                    arrPars.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                    CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_loc_resultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_AktivaciaImportMajetku"), arrPars);
                    if (callaza_loc_resultSP.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_resultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        CALLAZA_m_RefreshForm();
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_02");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }

                }

            }
            catch(Exception e)
            {
                throw e;
            }           
        }

        /// <summary>
        /// Runs "_DeleteKartaMajetku" with the card ID as an int, the level text, the int third
        /// value and an empty fourth parameter. It returns message _01 only on success. On a
        /// procedure error it returns an empty string and shows nothing itself.
        /// </summary>
        private string CALLAZA_m_VymazKartuMajetku(int callaza_a_sMajetokID, String callaza_a_sLevel,int callaza_loc_sFK)
        {
            String callaza_loc_sRetMSG = "";
            try
            {
                ArrayList arrPars = new ArrayList();
                arrPars.Add(callaza_a_sMajetokID);
                arrPars.Add(callaza_a_sLevel);
                arrPars.Add(callaza_loc_sFK);
                arrPars.Add("");
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_loc_resultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku"), arrPars);
                if (!callaza_loc_resultSP.CALLAZA_p_IsError)
                {
                    callaza_loc_sRetMSG = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazKartuMajetku_01");        
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return callaza_loc_sRetMSG;
        }

        /// <summary>
        /// Runs "_GetCenyDM" for the card. A procedure error is only shown, not thrown, so inside a
        /// reversal the transaction is still committed afterwards.
        /// </summary>
        private void CALLAZA_m_PrepocetCien(string callaza_a_sMajetokID)
        {
            try
            {
                ArrayList arrPars = new ArrayList();
                arrPars.Add(callaza_a_sMajetokID);

                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_loc_resultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetCenyDM"), arrPars);
                if (callaza_loc_resultSP.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_resultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// metodka nastavi ps na mod pridavania pre prve 2 zalozky
        /// </summary>
        private void CALLAZA_m_SetEnabledAddMode()
        {
            // The exception list is disabled first and the item list enabled second. CALLAZA_EIC
            // therefore stays disabled while CALLAZA_ENM, CALLAZA_TPPM, CALLAZA_BUM and
            // CALLAZA_CKST are enabled.
            ArrayList callaza_loc_alItems;
            ArrayList callaza_loc_alExceptions;

            callaza_loc_alExceptions = new ArrayList();
            callaza_loc_alItems = new ArrayList();
            callaza_loc_alItems.Add("CALLAZA_ENM");
            callaza_loc_alItems.Add("CALLAZA_TPPM");
            callaza_loc_alItems.Add("CALLAZA_BUM");
            callaza_loc_alItems.Add("CALLAZA_CKST");

            callaza_loc_alExceptions.Add("CALLAZA_EIC");
            CALLAZA_m_SwitchItemsEnable(callaza_loc_alExceptions, false);
            CALLAZA_m_SwitchItemsEnable(callaza_loc_alItems, true);
        }
        /// <summary>
        /// metoda na vymazanirie karty majetku a vsetkych naviazych info
        /// </summary>
        private void CALLAZA_m_VymazanieKartyMajetku()
        {
            // Deletes the card only when a primary key exists and the query on
            // callaza_i_sDM_SelectAktivaciaObstarania returns exactly "0". Otherwise message _02
            // is shown. After a confirmed delete the data supply is reloaded, the matrices are
            // reset and the form moves to the previous row.
            String callaza_loc_sErrorMessage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMessage))
            {
                String callaza_loc_sSelect;
                callaza_loc_sSelect = callaza_i_sDM_SelectAktivaciaObstarania.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect) == "0")
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazanieKartyMajetku_01");
                    // Splits the resource text at "%" into message, first caption and second
                    // caption, the same way as the import activation prompt.
                    String callaza_loc_sCancel = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    String callaza_loc_sTitle = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    int callaza_loc_iRetMsgRes = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_loc_sTitle, callaza_loc_sCancel, "");
                    if (callaza_loc_iRetMsgRes==1)
                    {
                        // Deletion runs with level "1" and a third value of 0. The returned text
                        // is shown even when it is empty.
                        String callaza_loc_sMSG = CALLAZA_m_VymazKartuMajetku(CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), "1",0);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sMSG, 1, "", "", "");
                        // The data supply is reloaded after the delete and before MovePrevious, so
                        // the move works on the reloaded list.
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        CALLAZA_m_ResetMatrixes();
                        CALLAZA_p_SboForm.Freeze(true);
                        CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                        CALLAZA_p_SboForm.Freeze(false);
                        CALLAZA_p_SboForm.Update();

                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazanieKartyMajetku_02");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMessage, 1, "", "", "");
            }
        }
        /// <summary>
        /// Metóda overí či je uvedenný hlavný dokum. obst. ceny a dátum obstarania
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns></returns>
        private Boolean CALLAZA_m_ExistHeader(out string callaza_a_sErrorMessage)
        {
            // Reads the first cell of callaza_i_sDM_SelectHeader for the card. "1" returns true,
            // "0" sets message _01, and any other text sets message _02. With no rows it returns
            // false and leaves the message empty.
            Boolean callaza_loc_bExistHeader = false;
            callaza_a_sErrorMessage = "";
            String callaza_loc_sSelect;
            callaza_loc_sSelect = callaza_i_sDM_SelectHeader.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
            if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count > 0)
            {
                String callaza_loc_sValue = callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                if (callaza_loc_sValue == "0")
                {
                    callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistHeader_01");
                }
                else if (callaza_loc_sValue == "1")
                {
                    callaza_loc_bExistHeader = true;
                }
                else if (callaza_loc_sValue != "1" || callaza_loc_sValue != "0")
                {
                    callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistHeader_02");
                }
            }
            callaza_loc_DataSupply.Dispose();
            return callaza_loc_bExistHeader;
        }

        /// <summary>
        /// Counts as existing whenever the first cell holds anything other than "0", so "2" or an
        /// empty cell both return true. Only a missing row or "0" returns false.
        /// </summary>
        private Boolean CALLAZA_m_ExistPohybObstaranie()
        {
            Boolean callaza_loc_bExist = false;

            String callaza_loc_sSelect;
            callaza_loc_sSelect = callaza_i_sDM_SelectAktivaciaObstarania.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
            if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count > 0)
            {
                if (callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                {
                    callaza_loc_bExist = true;
                }
            }
            callaza_loc_DataSupply.Dispose();
            return callaza_loc_bExist;
        }

        /// <summary>
        /// Same rule as CALLAZA_m_ExistPohybObstaranie, applied to
        /// callaza_i_sDM_SelectAktivaciaZaradenia.
        /// </summary>
        private Boolean CALLAZA_m_ExistPohybZaradenie()
        {
            Boolean callaza_loc_bExist = false;

            String callaza_loc_sSelect;
            callaza_loc_sSelect = callaza_i_sDM_SelectAktivaciaZaradenia.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
            if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count > 0)
            {
                if (callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                {
                    callaza_loc_bExist = true;
                }
            }
            callaza_loc_DataSupply.Dispose();
            return callaza_loc_bExist;
        }

        /// <summary>
        /// Same rule as CALLAZA_m_ExistPohybObstaranie, applied to
        /// callaza_i_sDM_SelectAktivaciaVyradenia.
        /// </summary>
        private Boolean CALLAZA_m_ExistPohybVyradenie()
        {
            Boolean callaza_loc_bExist = false;

            String callaza_loc_sSelect;
            callaza_loc_sSelect = callaza_i_sDM_SelectAktivaciaVyradenia.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
            if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count > 0)
            {
                if (callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                {
                    callaza_loc_bExist = true;
                }
            }
            callaza_loc_DataSupply.Dispose();
            return callaza_loc_bExist;
        }
        /// <summary>
        /// metoda overi ci existuje zauctovany pohyb zaradenie
        /// </summary>
        /// <returns></returns>
        private Boolean CALLAZA_m_ExistZauctovaneZaradenie()
        {
            // Stricter than the activation checks: only a first cell of exactly "1" counts, so "2"
            // returns false here. The data supply is disposed in the finally block on every path.
            Boolean callaza_loc_bExist = false;
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_DataSupply = null;
            try
            {
                String callaza_loc_sSelect;
                callaza_loc_sSelect = callaza_i_sDM_SelectZauctovaneZaradenie.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_loc_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
                if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                    {
                        callaza_loc_bExist = true;
                    }
                }
                return callaza_loc_bExist;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (callaza_loc_DataSupply != null)
                {
                    callaza_loc_DataSupply.Dispose();
                }
            }

        }
        /// <summary>
        /// metoda overi ci existuje zauctovany pohyb vyradenia
        /// </summary>
        /// <returns></returns>
        private Boolean CALLAZA_m_ExistZauctovaneVyradenie()
        {
            // Same exact-"1" rule as the posted check above, applied to
            // callaza_i_sDM_SelectZauctovaneVyradenie.
            Boolean callaza_loc_bExist = false;
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_DataSupply = null;
            try
            {
                String callaza_loc_sSelect;
                callaza_loc_sSelect = callaza_i_sDM_SelectZauctovaneVyradenie.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_loc_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
                if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                    {
                        callaza_loc_bExist = true;
                    }
                }
                return callaza_loc_bExist;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (callaza_loc_DataSupply != null)
                {
                    callaza_loc_DataSupply.Dispose();
                }
            }

        }
        /// <summary>
        /// metoda vrati obstaravaciu cenu majetku z pohybu aktivacia obstarania
        /// </summary>
        /// <returns></returns>
        private float CALLAZA_m_GetObstaravaciaCena()
        {
            // Parses the first cell of callaza_i_sDM_SelectObstaravaciaCena as a float and returns
            // 0 when the query yields no row.
            float callaza_loc_dObstCena = 0f;
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_DataSupply = null;
            try
            {
                String callaza_loc_sSelect;
                
                callaza_loc_sSelect     = callaza_i_sDM_SelectObstaravaciaCena.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_loc_DataSupply  = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
                if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    String callaza_loc_sValue   = callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    callaza_loc_dObstCena       = CALLAZA_m_ParseFloat(callaza_loc_sValue);
                }
                return callaza_loc_dObstCena;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (callaza_loc_DataSupply != null)
                {
                    callaza_loc_DataSupply.Dispose();
                }
            }
        }
        /// <summary>
        /// metoda aktualizuje kartu majetku
        /// </summary>
        private void CALLAZA_m_AktualizujKartuMajetku()
        {
            //test ci je mozne aktualizovat data (povinne polozky a pod.)
            callaza_loc_bUpdateOK = false;
            // Updates the shown card. The flag is cleared before anything else, so the close
            // handler cancels a close unless this method reaches its successful end. A failed
            // mandatory check or a failed write shows its message and returns with the flag still
            // false. Success reloads the data supply and enables all toolbar icons.
            String callaza_loc_sMessage = "";
            if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_loc_sMessage))
            {
                // The update writes the items marked as changed plus any additive values for the
                // current key.
                CALLAZA.Base.Record.CALLAZA_RecordResult callaza_loc_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                if (callaza_loc_clsRecordResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    return;
                }
                callaza_loc_bUpdateOK = true;
                CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
            }
            else
            {
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sMessage, 1, "", "", "");
                }
            }
        }
        /// <summary>
        /// metoda prida novu kartu majetku so vsetkymi udajmi
        /// </summary>
        private void CALLAZA_m_PridajKartuMajetku()
        {
            //test ci je mozne aktualizovat data (povinne polozky a pod.)
            callaza_loc_bUpdateOK = false;
            // Completes a card created by the add-record handler. The row already exists, so it is
            // written with CALLAZA_m_RecordUpdate under the established key, adding U_CALLAZA_STAT
            // "1". On success the additive values are cleared, the form returns to OK mode, the
            // data supply is reloaded and the form moves to its last row. The update flag follows
            // the same rule as in the update method.
            String callaza_loc_sMessage = "";
            if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_loc_sMessage))
            {
                String callaza_loc_sOCM = CALLAZA_p_Items.get_Item("CALLAZA_EOCM").CALLAZA_p_ValueConverted;
                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "1");
                //vracia CALLAZA_RecordResult
                CALLAZA.Base.Record.CALLAZA_RecordResult callaza_loc_clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                // On failure the additive values, including the status "1", are kept and the form
                // stays in add mode.
                if (callaza_loc_clsRecordResult.CALLAZA_p_IsError)
                {
                     CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    return;


                }
                callaza_loc_bUpdateOK = true;
                CALLAZA_p_AdditiveValues.Clear();
                CALLAZA_m_ModeOk();
                CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                CALLAZA_p_SboForm.Freeze(true);
                // The move runs frozen and is followed by a single redraw.
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sMessage, 1, "", "", "");
            }
        }
        /// <summary>
        /// naplni tabulky pri prechode sa zalozky s pohybmi na mieste
        /// </summary>
        private void CALLAZA_m_HandlePohybyNaKarte()
        {
            // Reloads the movements matrix for the shown card, and does nothing when the primary
            // key item is empty. The matrix is cleared and its enable state switched. The pane
            // level is saved before CALLAZA_MSUC is made visible and written back afterwards, so
            // the user stays on the same pane. The fill query then runs with the form frozen, and
            // the matrix gets automatic selection mode.
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA.Base.Form.CALLAZA_Matrix callaza_loc_Matrix = CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPOH);
                //vycisti prvu tabulku
                callaza_loc_Matrix.CALLAZA_m_Clear();
                CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_Matrix);
                //se zvyazana subtabulka :(
                int callaza_loc_iRow = CALLAZA_p_SboForm.PaneLevel;
                CALLAZA_p_Matrixes.get_Item("CALLAZA_MSUC").CALLAZA_p_SboItem.Visible = true;
                CALLAZA_p_SboForm.PaneLevel = callaza_loc_iRow;
                CALLAZA_p_SboForm.Freeze(true);
                // The statement uses the bare placeholder, so it is filled with a plain Replace of
                // the key.
                String callaza_loc_sSelect = callaza_i_sDM_SelectPohybyNaKarte.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_loc_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_sSelect);
                callaza_loc_Matrix.CALLAZA_m_SelectionModeAuto();
                callaza_loc_Matrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Same steps as the movements loader, applied to callaza_i_sMatrixPUDO with
        /// callaza_i_sDM_SelectDanoveOdpisy. The right-click and reversal code address these loaded
        /// rows by row number.
        /// </summary>
        private void CALLAZA_m_HandleDanoveOdpisy()
        {
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA.Base.Form.CALLAZA_Matrix callaza_loc_Matrix = CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPUDO);
                //vycisti prvu tabulku
                callaza_loc_Matrix.CALLAZA_m_Clear();
                CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_Matrix);
                //se zvyazana subtabulka :(
                int callaza_loc_iRow = CALLAZA_p_SboForm.PaneLevel;
                CALLAZA_p_Matrixes.get_Item("CALLAZA_MSUC").CALLAZA_p_SboItem.Visible = true;
                CALLAZA_p_SboForm.PaneLevel = callaza_loc_iRow;
                CALLAZA_p_SboForm.Freeze(true);
                String callaza_loc_sSelect = callaza_i_sDM_SelectDanoveOdpisy.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_loc_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_sSelect);
                callaza_loc_Matrix.CALLAZA_m_SelectionModeAuto();
                callaza_loc_Matrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }     
        }

        /// <summary>
        /// Same steps as the movements loader, applied to callaza_i_sMatrixPUUO with
        /// callaza_i_sDM_SelectUctovneOdpisy.
        /// </summary>
        private void CALLAZA_m_HandleUctovneOdpisy()
        {
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA.Base.Form.CALLAZA_Matrix callaza_loc_Matrix = CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPUUO);
                //vycisti prvu tabulku
                callaza_loc_Matrix.CALLAZA_m_Clear();
                CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_Matrix);
                //se zvyazana subtabulka :(
                int callaza_loc_iRow = CALLAZA_p_SboForm.PaneLevel;
                CALLAZA_p_Matrixes.get_Item("CALLAZA_MSUC").CALLAZA_p_SboItem.Visible = true;
                CALLAZA_p_SboForm.PaneLevel = callaza_loc_iRow;
                CALLAZA_p_SboForm.Freeze(true);
                String callaza_loc_sSelect = callaza_i_sDM_SelectUctovneOdpisy.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_loc_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_sSelect);
                callaza_loc_Matrix.CALLAZA_m_SelectionModeAuto();
                callaza_loc_Matrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }     
        }

        /// <summary>
        /// Same steps as the movements loader, applied to CALLAZA_MDOK with
        /// callaza_i_sDM_SelectDoklady. Its DCol2 column is the one the link handler opens.
        /// </summary>
        private void CALLAZA_m_HandleDoklady()
        {
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA.Base.Form.CALLAZA_Matrix callaza_loc_Matrix = CALLAZA_p_Matrixes.get_Item("CALLAZA_MDOK");
                //vycisti prvu tabulku
                callaza_loc_Matrix.CALLAZA_m_Clear();
                CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_Matrix);
                //se zvyazana subtabulka :(
                int callaza_loc_iRow = CALLAZA_p_SboForm.PaneLevel;
                CALLAZA_p_Matrixes.get_Item("CALLAZA_MSUC").CALLAZA_p_SboItem.Visible = true;
                CALLAZA_p_SboForm.PaneLevel = callaza_loc_iRow;
                CALLAZA_p_SboForm.Freeze(true);
                String callaza_loc_sSelect = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_loc_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_sSelect);
                callaza_loc_Matrix.CALLAZA_m_SelectionModeAuto();
                callaza_loc_Matrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Lighter variant for CALLAZA_MSUC: it only clears and fills, with no enable switching,
        /// pane restore or selection mode.
        /// </summary>
        private void CALLAZA_m_HandleSucasti()
        {
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA.Base.Form.CALLAZA_Matrix callaza_loc_Matrix = CALLAZA_p_Matrixes.get_Item("CALLAZA_MSUC");
                //vycisti prvu tabulku
                callaza_loc_Matrix.CALLAZA_m_Clear();
                CALLAZA_p_SboForm.Freeze(true);
                String callaza_loc_sSelect = callaza_i_sDM_SelectSucasti.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_loc_Matrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_sSelect);
                callaza_loc_Matrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// aktivacia pohybu obstarania
        /// </summary>
        private void CALLAZA_m_AktivujObstaranie()
        {
            // Opens the first movement form only when the card has a key, the header check returns
            // "1" and no such movement exists yet. The pressed flag, card ID and inventory number
            // are all set before CALLAZA_FDPDMO is created with this form as parent.
            String callaza_loc_sErrorMesage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMesage))
            {
                if (CALLAZA_m_ExistHeader(out callaza_loc_sErrorMesage))
                {
                    if (!CALLAZA_m_ExistPohybObstaranie())
                    {
                        callaza_i_bPressed_AktivujPohybObstaranie = true;
                        callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                        this.callaza_i_sInventarneCislo = this.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMO", this);
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivujObstaranie_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMesage, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMesage, 1, "", "", "");
            }
        }
        /// <summary>
        /// aktivazia pohybu zaradenia
        /// </summary>
        private void CALLAZA_m_AktivujZaradenie()
        {
            // Requires a key, an existing movement from callaza_i_sDM_SelectAktivaciaObstarania,
            // and no existing one from callaza_i_sDM_SelectAktivaciaZaradenia before
            // CALLAZA_FDPDMZ opens. A missing first movement shows message _03, and an existing
            // second one shows message _01.
            String callaza_loc_sErrorMesage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMesage))
            {
                if (CALLAZA_m_ExistPohybObstaranie())
                {
                    CALLAZA_m_GetObstaravaciaCena();

                        if (!CALLAZA_m_ExistPohybZaradenie())
                        {
                            callaza_i_bPressed_AktivujPohybZaradenie = true;
                            callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                            this.callaza_i_sInventarneCislo = this.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value;
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMZ", this);
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivujZaradenie_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivujZaradenie_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMesage, 1, "", "", "");
            }
        }
        /// <summary>
        /// aktivujem pohyb preradenia
        /// </summary>
        private void CALLAZA_m_AktivujPreradenie()
        {
            // Needs only a key and a posted result of exactly "1" from
            // callaza_i_sDM_SelectZauctovaneZaradenie. Unlike the other activations, it sets no
            // pressed flag before CALLAZA_FDPDMP is created.
            String callaza_loc_sErrorMesage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMesage))
            {
                if (CALLAZA_m_ExistZauctovaneZaradenie())
                {
                    callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    this.callaza_i_sInventarneCislo = this.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value;
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMP", this);
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivujPreradenie_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMesage, 1, "", "", "");
            }
        }
        /// <summary>
        /// aktivacia pohybu vyradenia
        /// </summary>
        private void CALLAZA_m_AktivujVyradenie()
        {
            // The checks run in a fixed order, and the first failure decides the message. No first
            // movement gives _04, no second movement _03, an unposted second movement _02, and an
            // existing removal movement _01. Example: if both movements exist but the posted check
            // returns "0", message _02 is shown and CALLAZA_FDPDMV does not open.
            String callaza_loc_sErrorMesage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMesage))
            {
                if (CALLAZA_m_ExistPohybObstaranie())
                {
                    if (CALLAZA_m_ExistPohybZaradenie())
                    {
                        if (CALLAZA_m_ExistZauctovaneZaradenie())
                        {
                            if (!CALLAZA_m_ExistPohybVyradenie())
                            {
                                callaza_i_bPressed_AktivujPohybVyradenie = true;
                                callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                this.callaza_i_sInventarneCislo = this.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value;
                                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMV", this);
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_01");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }                            
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_03");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_04");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMesage, 1, "", "", "");
            }
        }

        /// <summary>
        /// touch na link umiestnenie
        /// </summary>
        /// <param name="callaza_a_sItemUID"></param>
        private void CALLAZA_m_HandleLinkUmiestnenie(String callaza_a_sItemUID)
        {
            // Opens CALLAZA_FZUMG after copying the value of the item this link button points to.
            // Unlike the CALLAZA_BUM button path, it leaves the pressed flag unchanged.
            String callaza_loc_sLinkTo;
            String callaza_loc_sValue;
            callaza_loc_sLinkTo = CALLAZA_p_Items.get_Item(callaza_a_sItemUID).CALLAZA_p_LinkTo;
            callaza_loc_sValue = CALLAZA_p_Items.get_Item(callaza_loc_sLinkTo).CALLAZA_p_Value;
            callaza_i_sValueOfLinkedTo = callaza_loc_sValue;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }

        /// <summary>
        /// touch na link zodpovedna osoba
        /// </summary>
        /// <param name="callaza_a_sItemUID"></param>
        private void CALLAZA_m_HandleLinkZodpovednaOsoba(String callaza_a_sItemUID)
        {
            // Opens CALLAZA_FZOZ after copying the value of the linked item. Unlike the
            // CALLAZA_BOZ button path, it leaves the pressed flag unchanged.
            String callaza_loc_sLinkTo;
            String callaza_loc_sValue;
            callaza_loc_sLinkTo = CALLAZA_p_Items.get_Item(callaza_a_sItemUID).CALLAZA_p_LinkTo;
            callaza_loc_sValue = CALLAZA_p_Items.get_Item(callaza_loc_sLinkTo).CALLAZA_p_Value;
            callaza_i_sValueOfLinkedTo = callaza_loc_sValue;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }
        /// <summary>
        /// touch na button umiestnenie
        /// </summary>
        private void CALLAZA_m_HandleUmiestnenie()
        {
            // The button path only sets the pressed flag, so callaza_i_sValueOfLinkedTo keeps
            // whatever value it last had.
            CALLAZA_p_PressedUmiestnenie = true;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }
        /// <summary>
        /// touch na zodpovednu osobu
        /// </summary>
        private void CALLAZA_m_HandleZodpovednaOsoba()
        {
            // Same as the location button, for CALLAZA_FZOZ and its own pressed flag.
            CALLAZA_p_PressedZodpovednaOsoba=true;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);   
        }

        /// <summary>
        /// Blanks the four option items, clears the movements and parts matrices and restores the
        /// pane. Only those two matrices are cleared here; the depreciation and document matrices
        /// are cleared when their loaders run again. Because CALLAZA_OP is blanked, the
        /// partial-removal print does nothing until CALLAZA_OP holds "1" again.
        /// </summary>
        public void CALLAZA_m_ResetMatrixes()
        {
            CALLAZA_p_Items.get_Item("CALLAZA_OP").CALLAZA_p_Value = "";
            CALLAZA_p_Items.get_Item("CALLAZA_OPDO").CALLAZA_p_Value = "";
            CALLAZA_p_Items.get_Item("CALLAZA_OPUO").CALLAZA_p_Value = "";
            CALLAZA_p_Items.get_Item("CALLAZA_OD").CALLAZA_p_Value = "";
            //vymaz tabulky
            CALLAZA_p_Matrixes.get_Item(callaza_i_sMatrixPOH).CALLAZA_m_Clear();
            CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_i_sMatrixPOH);
            //se zvyazana subtabulka :(
            int callaza_loc_iRow = CALLAZA_p_SboForm.PaneLevel;
            CALLAZA_p_Matrixes.get_Item("CALLAZA_MSUC").CALLAZA_p_SboItem.Visible = true;

            CALLAZA_p_Matrixes.get_Item("CALLAZA_MSUC").CALLAZA_m_Clear();
            // Pane 6 shows the parts matrix that was just cleared, so the form goes back to the
            // first tab. Any other pane is restored as it was read before CALLAZA_MSUC was made
            // visible.
            if (callaza_loc_iRow == 6)
            {
                //prepni sa na prvu zalozku
                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();
            }
            else
            {
                CALLAZA_p_SboForm.PaneLevel = callaza_loc_iRow;
            }

        }

        /// <summary>
        /// The order matters. The data supply is reloaded first, then the matrices are reset, then
        /// the current row's values are reread while frozen, so the items show data from the fresh
        /// supply.
        /// </summary>
        public void CALLAZA_m_RefreshForm()
        {
            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
            CALLAZA_m_ResetMatrixes();
            CALLAZA_p_SboForm.Freeze(true);
            CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
            CALLAZA_p_SboForm.Freeze(false);
            CALLAZA_p_SboForm.Update();
        }

        /// <summary>
        /// overi ci je zadany primarny kluc karty majetku
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns></returns>
        private Boolean CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            Boolean callaza_loc_bExist = false;
            // Only an empty string counts as missing. The out message is always assigned, and it
            // is empty when a key exists.
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistPrimaryKey_01");
            }
            else
            {
                callaza_loc_bExist = true;
                callaza_a_sErrorMessage = "";
            }
            return callaza_loc_bExist;
        }

        /// <summary>
        /// Povoli pridanie pohubu castocneho vyradenia
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns></returns>
        private Boolean CALLAZA_m_PovolitCiastocneVyradenie(out string callaza_a_sErrorMessage)
        {
            // Allows a partial removal only when the whole chain of answers passes. The first
            // query must return "2", the removal query "0" and the posted query "1". In addition,
            // CALLAZA_EZCM must be zero or CALLAZA_CUP must differ from "2". Earlier answers each
            // pick their own message: _01 for "0", _02 for "1", _03 for an existing removal, _04
            // for an unposted entry. Any unlisted answer returns false with no message.
            Boolean pbRes = false;
            callaza_a_sErrorMessage = "";
            String callaza_loc_sSelect;
            String callaza_loc_sSelect2;
            String callaza_loc_sSelect3;
            String callaza_loc_sSelect4;
            callaza_loc_sSelect  = callaza_i_sDM_SelectExistObstaranieZaradenie.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            callaza_loc_sSelect2 = callaza_i_sDM_SelectExistVyradenie.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            callaza_loc_sSelect3 = callaza_i_sDM_SelectZauctovaneZaradenie.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            callaza_loc_sSelect4 = callaza_i_sDM_SelectTechZhodUzavretyRok.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
            if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count > 0)
            {
                //sem by mal pride 0 = nema aktivovany obstaravanie
                //1 ak je aktovovane obstaravanie
                //2 ak obstaravanie aj zaradenie
                String callaza_loc_sValue = callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                if (callaza_loc_sValue == "0")
                {
                    callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_01");
                }
                else if (callaza_loc_sValue == "1")
                {
                    callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_02");
                }
                else if (callaza_loc_sValue == "2")
                {
                    //test ci uz nie je aktivovane vyradenie
                    callaza_loc_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect2);
                    // Reached only when the first query returned "2".
                    if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count > 0)
                    {
                        //sem by mal pride 0 = nema aktivovane vyradenie
                        //1 ak je aktovovane vyradenie
                        callaza_loc_sValue = callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                        if (callaza_loc_sValue == "1")
                        {
                            callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_03");
                        }
                        else if (callaza_loc_sValue == "0")
                        {
                            // Reached only when the removal query returned "0". The posted check
                            // reuses the same local, replacing the previous data supply.
                            callaza_loc_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect3);
                            if (callaza_loc_DataSupply.CALLAZA_p_Rows.Count > 0)
                            {
                                callaza_loc_sValue = callaza_loc_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                                if (callaza_loc_sValue == "0")
                                {
                                    callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_04");
                                }
                                else if (callaza_loc_sValue == "1")
                                {
                                    // Example: with CALLAZA_EZCM "150" and CALLAZA_CUP "2",
                                    // message _05 is chosen. With CALLAZA_EZCM "0", or any other
                                    // CALLAZA_CUP value, the method returns true. This message is
                                    // looked up under the form name CALLAZA_FDPDM, not this form's
                                    // name.
                                    if ((this.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items.get_Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted) != 0m) && this.CALLAZA_p_Items.get_Item("CALLAZA_CUP").CALLAZA_p_Value == "2")
                                    {
                                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPDM", "CALLAZA_m_PovolitCiastocneVyradenie_05");
                                    }
                                    else
                                    {
                                        pbRes = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Any chosen message gets message _07 as a prefix, so callers show one combined text.
            if (callaza_a_sErrorMessage != "")
            {
                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_07") + callaza_a_sErrorMessage;
            }
            callaza_loc_DataSupply.Dispose();
            return pbRes;
        }

        /// <summary>
        /// Opens CALLAZA_FDPDMCV, the same form that a double-click on a "W" or "C" movement opens,
        /// after setting the pressed flag, card ID and inventory number.
        /// </summary>
        private void CALLAZA_m_PridajCiastocneVyradenie()
        {
            String callaza_loc_sErrorMesage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMesage))
            {
                if (CALLAZA_m_PovolitCiastocneVyradenie(out callaza_loc_sErrorMesage))
                {
                    callaza_i_bPressed_PridajPohybCiastocneVyradenie = true;
                    callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    this.callaza_i_sInventarneCislo = this.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value;
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMCV", this);
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMesage, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMesage, 1, "", "", "");
            }
        }

		/// <summary>
		/// Reverses one tax ("D") or accounting ("U") depreciation row, using the row remembered
		/// from the last right-click on the matching matrix. The row must have a value in Col2 and
		/// a Col10 flag of "TRUE". The reversal is allowed only when the follow-up query returns
		/// "0" and the verification-date query returns "1". For "U", a journal entry is posted only
		/// when callaza_a_bUctovat is true. When it is false, the user confirms and CALLAZA_FDSTO
		/// opens instead, and it is expected to call back in with the posting date and series.
		/// </summary>
		public void CALLAZA_m_HandleStornoOdpisu(String callaza_a_sItemUID, String callaza_a_sOdpisTyp, bool callaza_a_bPrepocetCien,string callaza_a_sDatumUctovania,int callaza_a_iSeries,bool callaza_a_bUctovat)
		{
			// The native matrix and row come from the fields the right-click handler filled for
			// the given matrix UID. An unknown UID leaves the row at 0.
			SAPbouiCOM.Matrix	callaza_loc_sboMatrix = null;
			int					callaza_loc_iRowId = 0;
			CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_loc_dsPars = null;
			// The reversed row's ID is cleared first, so CALLAZA_p_IDOdpis stays empty whenever no
			// row ends up being processed.
			this.callaza_i_sIDOdpis = "";
			
			try
			{
				// The prefix is reset so that an unknown UID cannot reuse the one left by an
				// earlier call.
				this.callaza_i_sPrefix = "";
				switch (callaza_a_sItemUID)
				{
					case callaza_i_sMatrixPUDO:
						callaza_loc_sboMatrix	= this.callaza_i_sboMatrixPUDO;
						callaza_loc_iRowId		= this.callaza_i_iMatrixRowPUDO;
						this.callaza_i_sPrefix = "DO";
						break;
					case callaza_i_sMatrixPUUO:
						callaza_loc_sboMatrix	= this.callaza_i_sboMatrixPUUO;
						callaza_loc_iRowId		= this.callaza_i_iMatrixRowPUUO;
                        this.callaza_i_sPrefix = "UO";						
						break;
				}
				// Row 0 means no row is remembered, for example after an earlier call cleared it.
				// A second delete without a new right-click therefore ends in message _02.
				if (callaza_loc_iRowId > 0)
				{
                    // The row must have a Col2 value, the same test the right-click handler
                    // applies before offering the menu.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, (callaza_i_sPrefix + "Col2"), callaza_loc_iRowId) != "")
					{
						// The Col10 check ignores case, so "true" and "True" pass. Any other text
						// goes to the type-specific message further down.
						if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, (callaza_i_sPrefix + "Col10"), callaza_loc_iRowId).ToUpper()=="TRUE")
						{
							Boolean callaza_loc_bYES;
							String callaza_loc_sSelect;
							String callaza_loc_sDatUctDM;
							DateTime callaza_loc_dtDatUctDM;
							switch (callaza_a_sOdpisTyp)
							{
								case "D":
									// For "D" no journal entry is made. The follow-up query on
									// callaza_i_sDM_SelectStornoDONasledujuce must return "0"
									// (otherwise _10), and the date query must return "1"
									// (otherwise _11). Both fill parameter1 with the card ID and
									// parameter2 with the row ID from Col1.
									this.callaza_i_sIDOdpis = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, (callaza_i_sPrefix + "Col1"), callaza_loc_iRowId);
									this.callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
									//over ci existuje posledny pohyb pre storno
									callaza_loc_sSelect = this.callaza_i_sDM_SelectStornoDONasledujuce.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
									callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", this.callaza_i_sIDOdpis);
									if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect) == "0")
									{
										//over ci existuje datum overenia pre storno.
										callaza_loc_sSelect = this.callaza_i_sDM_SelectStornoDODatumOverenie.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
										callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", this.callaza_i_sIDOdpis);
										if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect) == "1")
										{
											this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_01");
                                            // Only a return of 1 from this confirmation goes on.
                                            // Any other answer leaves the data unchanged.
                                            callaza_loc_bYES = this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "") == 1;
                                            if (callaza_loc_bYES)
											{
												//startovanie transakcie
												//aktualizacia udajov v tabulkach
												//aktualizacia udajov vo formulari
												this.CALLAZA_p_SboCompany.StartTransaction();
												// The transaction covers the marker statement and
												// the price procedure. An exception in either
												// reaches the catch, which rolls it back.
												this.CALLAZA_m_NastavPriznakNEZauctovane(this.callaza_i_sIDMajetok, this.callaza_i_sIDOdpis, callaza_a_sOdpisTyp);
                                                if (callaza_a_bPrepocetCien)
                                                {
                                                    this.CALLAZA_m_PrepocetCien(this.callaza_i_sIDMajetok);
                                                }
												this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_07");
												this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
												this.CALLAZA_m_RefreshForm();
											}
										}
										else
										{
											this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_11");
											this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
										}
									}
									else
									{
										this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_10");
										this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
									}
									break;
								case "U":
									this.callaza_i_sIDOdpis = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, (callaza_i_sPrefix + "Col1"), callaza_loc_iRowId);
									this.callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                    // Without a date from the caller, the posting date comes from
                                    // the row's Col3, converted from the SAP form to the SQL form
                                    // and then to the separated form before parsing. A date passed
                                    // by the caller skips the first conversion, so it must already
                                    // be in the SQL form that CALLAZA_m_ConvertDateSapToSql
                                    // produces.
                                    if (callaza_a_sDatumUctovania == "")
                                    {
                                        callaza_loc_sDatUctDM = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, (callaza_i_sPrefix + "Col3"), callaza_loc_iRowId), "", this.CALLAZA_p_SboCompany);
                                        callaza_loc_dtDatUctDM = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(callaza_loc_sDatUctDM));
                                    }
                                    else
                                    {
                                        callaza_loc_sDatUctDM = callaza_a_sDatumUctovania;
                                        callaza_loc_dtDatUctDM = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(callaza_loc_sDatUctDM));
                                    }
									//over ci existuje posledny pohyb pre storno
									callaza_loc_sSelect = this.callaza_i_sDM_SelectStornoUONasledujuce.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
									// The same two checks as for "D", run on the accounting
									// statements. The follow-up query must return "0" (otherwise
									// _04) and the date query "1" (otherwise _05).
									callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", this.callaza_i_sIDOdpis);
									if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect) == "0")
									{
										//over ci existuje datum overenia pre storno.
										callaza_loc_sSelect = this.callaza_i_sDM_SelectStornoUODatumOverenie.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
										callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", this.callaza_i_sIDOdpis);
                                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect) == "1")
                                        {
                                            //over ci bolo zatovane prepojenie jpurnal entries
                                            if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                            {
                                                // This point is reached only when the journal-entry
                                                // permission check returns true. When it returns
                                                // false, nothing below runs and no message appears.
                                                if (!callaza_a_bUctovat)
                                                {
                                                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_01");
                                                    callaza_loc_bYES = this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "") == 1;
                                                }
                                                else
                                                {
                                                    callaza_loc_bYES = true;
                                                }
                                                // Posting happens only on the second pass, when
                                                // callaza_a_bUctovat is true. The first pass from
                                                // the context menu passes false and only opens
                                                // CALLAZA_FDSTO.
                                                if (callaza_loc_bYES && callaza_a_bUctovat)
                                                {
                                                    //startovanie transakcie
                                                    //aktualizacia udajov v tabulkach
                                                    //aktualizacia udajov vo formulari
                                                    callaza_loc_sSelect = this.callaza_i_sDM_SelectStornoUOOdpisUcty.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
                                                    callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", this.callaza_i_sIDOdpis);
                                                    // The account rows are fetched before the
                                                    // transaction starts, but Rows[0] is read only in
                                                    // the posting call inside it. With no rows that read
                                                    // throws, and the catch rolls back and shows _09.
                                                    DataTable callaza_loc_dt = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_loc_sSelect);

                                                    // All four flags default to false, so a missing
                                                    // parameter row posts both lines without costing or
                                                    // project codes.
                                                    bool callaza_loc_HSM = false;
                                                    bool callaza_loc_HSD = false;
                                                    bool callaza_loc_HPM = false;
                                                    bool callaza_loc_HPD = false;
                                                    String callaza_loc_sER1 = "";


                                                    // Reads the accounting parameters. Each H* flag is
                                                    // true only for an exact "Y". ER1 becomes
                                                    // Reference1. A series of -1 from the caller means
                                                    // the series is taken from the "Seria" column. If no
                                                    // parameter row exists, the flags stay false and
                                                    // callaza_loc_iSeries keeps its previous value.
                                                    callaza_loc_dsPars = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectParametreUctovania);
                                                    if (callaza_loc_dsPars.CALLAZA_p_Rows.Count > 0)
                                                    {
                                                        if (callaza_loc_dsPars.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSM"].CALLAZA_p_Value == "Y")
                                                        {
                                                            callaza_loc_HSM = true;
                                                        }
                                                        if (callaza_loc_dsPars.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSD"].CALLAZA_p_Value == "Y")
                                                        {
                                                            callaza_loc_HSD = true;
                                                        }
                                                        if (callaza_loc_dsPars.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPM"].CALLAZA_p_Value == "Y")
                                                        {
                                                            callaza_loc_HPM = true;
                                                        }
                                                        if (callaza_loc_dsPars.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPD"].CALLAZA_p_Value == "Y")
                                                        {
                                                            callaza_loc_HPD = true;
                                                        }
                                                        // Reference1 of both lines and of the header comes
                                                        // from this column.
                                                        callaza_loc_sER1 = callaza_loc_dsPars.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ER1"].CALLAZA_p_Value;
                                                        if (callaza_a_iSeries == -1)
                                                        {
                                                            this.callaza_loc_iSeries = CALLAZA_m_ParseInt(callaza_loc_dsPars.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Seria"].CALLAZA_p_Value);
                                                        }
                                                        else
                                                        {
                                                            this.callaza_loc_iSeries = callaza_a_iSeries;
                                                        }
                                                    }

                                                    // The memo is the inventory number, then " - Storno:
                                                    // ", then the row's Col5 text. Example: "A-1" and
                                                    // "May" give "A-1 - Storno: May", 17 characters. The
                                                    // journal entry keeps at most 50 characters.
                                                    String callaza_loc_sPoznamka = this.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value + " - Storno: " + this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, (callaza_i_sPrefix + "Col5"), callaza_loc_iRowId);
                                                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_06");
                                                    this.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
                                                    // Order inside the transaction: the reversing entry
                                                    // is added first, then the posted marker is cleared,
                                                    // then prices are recomputed when requested, and the
                                                    // commit comes last. An exception anywhere before
                                                    // the commit rolls all of it back in the catch.
                                                    this.CALLAZA_p_SboCompany.StartTransaction();
                                                    this.CALLAZA_m_ZauctujJournalEntriesStorno(callaza_loc_HSM, callaza_loc_HSD, callaza_loc_HPM, callaza_loc_HPD, callaza_loc_sER1, callaza_loc_dt.Rows[0], callaza_loc_dtDatUctDM, callaza_loc_sPoznamka, callaza_loc_iSeries);
                                                    this.CALLAZA_m_NastavPriznakNEZauctovane(this.callaza_i_sIDMajetok, this.callaza_i_sIDOdpis, callaza_a_sOdpisTyp);
                                                    if (callaza_a_bPrepocetCien)
                                                    {
                                                        this.CALLAZA_m_PrepocetCien(this.callaza_i_sIDMajetok);
                                                    }
                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_07");
                                                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                                    this.CALLAZA_m_RefreshForm();
                                                }
                                                else if (callaza_loc_bYES && !callaza_a_bUctovat)
                                                {
                                                    // CALLAZA_FDSTO is created with this form as parent
                                                    // and a third argument of true. Nothing is written
                                                    // on this pass.
                                                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDSTO", this,true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_05");
                                            this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                        }
									}
									else
									{
										this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_04");
										this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
									}
									break;
							}
						}
						else
						{
							// A row whose Col10 is not "TRUE" gets message _08 for "D" and message
							// _03 for "U".
							switch (callaza_a_sOdpisTyp)
							{
								case "D":
									this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_08");
									break;
								case "U":
									this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_03");
									break;
							}
							this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
						}
					}
					else
					{
						this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_02");
						this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
					}
				}
				else
				{
					this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_02");
					this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
				}
				// Clears the remembered selection so a repeated delete cannot reverse the same row
				// twice. The accounting matrix keeps its row when callaza_a_bUctovat is false,
				// because CALLAZA_FDSTO still needs it for the posting pass.
				switch (callaza_a_sItemUID)
				{
					// The tax matrix selection and remembered row are always cleared after the
					// attempt, whatever its outcome.
					case callaza_i_sMatrixPUDO:
						callaza_i_sboMatrixPUDO.ClearSelections();
						callaza_i_iMatrixRowPUDO = 0;
						break;
					case callaza_i_sMatrixPUUO:
                        if (callaza_a_bUctovat)
                        {
                            callaza_i_sboMatrixPUUO.ClearSelections();
                            callaza_i_iMatrixRowPUUO = 0;
                        }
						break;
				}
			}
			catch (Exception e)
			{
				// Any exception shows message _09 followed by the exception text. The rollback
				// runs only if a transaction is open, so a failure before StartTransaction, such
				// as a failing account query, only shows the message.
				this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_09");
				this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg + e.Message, 1, "", "", "");
				if (this.CALLAZA_p_SboCompany.InTransaction)
				{
					this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
				}
			}
			finally
			{
				// The parameter data supply is disposed and the status text cleared on every exit,
				// including the message-only branches.
				if (callaza_loc_dsPars != null)
				{
					callaza_loc_dsPars.Dispose();
				}
				this.CALLAZA_p_SboApplication.StatusBar.SetText("", SAPbouiCOM.BoMessageTime.bmt_Short, SAPbouiCOM.BoStatusBarMessageType.smt_None);
			}
		}

        /// <summary>
        /// Builds a two-line reversing entry from the account row. Line one debits MD with DAL as
        /// contra account, and line two credits DAL with MD as contra account. Both use the negated
        /// Suma. Example: Suma "1200.5" gives -1200.5 on both lines, so the entry balances with
        /// negative amounts. Costing and project codes are copied to a line only when that line's
        /// flag is set.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntriesStorno(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, System.Data.DataRow callaza_a_drHodnoty, System.DateTime callaza_a_dtDatumUctovania, string callaza_a_sPoznamka,int callaza_a_iSeries)
        {
            string callaza_loc_sRef2 = "";
            string callaza_loc_sShortNameMD = callaza_a_drHodnoty["MD"].ToString();
            string callaza_loc_sShortNameDAL = callaza_a_drHodnoty["DAL"].ToString();
            string callaza_loc_sDebit1 = callaza_a_drHodnoty["Suma"].ToString();
            // Negated once here, and the same value is used for both the debit and the credit
            // line.
            double callaza_loc_dbDebit = -1.0 * this.CALLAZA_m_ParseDouble(callaza_loc_sDebit1);
            String callaza_loc_sCostingCode = callaza_a_drHodnoty["CostingCode"].ToString();
            String callaza_loc_sProjectCode = callaza_a_drHodnoty["ProjectCode"].ToString();


            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine callaza_loc_clsJEL1 = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.CALLAZA_JELOperationDebit);
            // The flag pairs map by side: callaza_a_bCostingCodeMD and callaza_a_bProjectCodeMD
            // control this line, and the DAL flags control the second line.
            callaza_loc_clsJEL1.CALLAZA_p_ShortName         = callaza_loc_sShortNameMD;
            callaza_loc_clsJEL1.CALLAZA_p_ContraAccount     = callaza_loc_sShortNameDAL; 
            callaza_loc_clsJEL1.CALLAZA_p_Debit             = callaza_loc_dbDebit;
            if (callaza_a_bCostingCodeMD)
            {
                callaza_loc_clsJEL1.CALLAZA_p_CostingCode = callaza_loc_sCostingCode;
            }
            else
            {
                callaza_loc_clsJEL1.CALLAZA_p_CostingCode = "";
            }
            if (callaza_a_bProjectCodeMD)
            {
                callaza_loc_clsJEL1.CALLAZA_p_ProjectCode = callaza_loc_sProjectCode;
            }
            else
            {
                callaza_loc_clsJEL1.CALLAZA_p_ProjectCode = "";
            }
            callaza_loc_clsJEL1.CALLAZA_p_Reference1        = callaza_a_sRef1;
            callaza_loc_clsJEL1.CALLAZA_p_Reference2        = callaza_loc_sRef2;
            // Line memos and the header memo are cut to their first 50 characters, and shorter
            // text is kept whole.
            callaza_loc_clsJEL1.CALLAZA_p_LineMemo          = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);

            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine callaza_loc_clsJEL2 = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.CALLAZA_JELOperationCredit);
            callaza_loc_clsJEL2.CALLAZA_p_ShortName         = callaza_loc_sShortNameDAL;
            callaza_loc_clsJEL2.CALLAZA_p_ContraAccount     = callaza_loc_sShortNameMD;
            callaza_loc_clsJEL2.CALLAZA_p_Credit            = callaza_loc_dbDebit;
            if (callaza_a_bCostingCodeDAL)
            {
                callaza_loc_clsJEL2.CALLAZA_p_CostingCode = callaza_loc_sCostingCode;
            }
            else
            {
                callaza_loc_clsJEL2.CALLAZA_p_CostingCode = "";
            }
            if (callaza_a_bProjectCodeDAL)
            {
                callaza_loc_clsJEL2.CALLAZA_p_ProjectCode = callaza_loc_sProjectCode;
            }
            else
            {
                callaza_loc_clsJEL2.CALLAZA_p_ProjectCode = "";
            }
            callaza_loc_clsJEL2.CALLAZA_p_Reference1        = callaza_a_sRef1;
            callaza_loc_clsJEL2.CALLAZA_p_Reference2        = callaza_loc_sRef2;
            callaza_loc_clsJEL2.CALLAZA_p_LineMemo          = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);

            // The entry is built on this form's company object, the same one the reversal method
            // starts its transaction on.
            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries callaza_loc_clsJE = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);
            callaza_loc_clsJE.CALLAZA_p_ReferenceDate   = callaza_a_dtDatumUctovania;
            // The tax date is set equal to the reference date, which is the posting date chosen by
            // the reversal method.
            callaza_loc_clsJE.CALLAZA_p_TaxDate         = callaza_loc_clsJE.CALLAZA_p_ReferenceDate;
            // Series 0 leaves the series unset. The reversal method passes either the caller's
            // series or the one from the parameter row.
            if (callaza_a_iSeries != 0)
            {
                callaza_loc_clsJE.CALLAZA_p_Series = callaza_a_iSeries;    
            }
            callaza_loc_clsJE.CALLAZA_p_Reference2 = callaza_loc_sRef2;

            // The header gets the project code when either side's flag is set. The
            // non-short-circuit | gives the same result as || for two bools.
            if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
            {
                callaza_loc_clsJE.CALLAZA_p_ProjectCode = callaza_loc_sProjectCode;
            }
            else
            {
                callaza_loc_clsJE.CALLAZA_p_ProjectCode = "";
            }
            callaza_loc_clsJE.CALLAZA_p_Reference   = callaza_a_sRef1;
            callaza_loc_clsJE.CALLAZA_p_Memo        = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);
            callaza_loc_clsJE.CALLAZA_m_JournalEntriesLineAdd(callaza_loc_clsJEL1);
            callaza_loc_clsJE.CALLAZA_m_JournalEntriesLineAdd(callaza_loc_clsJEL2);
            // Both lines are added before CALLAZA_m_JournalEntriesAdd is called with the entry
            // itself as its argument.
            callaza_loc_clsJE.CALLAZA_m_JournalEntriesAdd(callaza_loc_clsJE);
        }

        /// <summary>
        /// Chooses the statement by type, fills parameter1 with the card ID and parameter2 with the
        /// row ID, and runs it through CALLAZA_m_GetDataSupply. For a type other than "U" or "D",
        /// the statement stays empty and is passed as it is. Exceptions are rethrown, so inside a
        /// reversal they reach the rollback in the caller's catch.
        /// </summary>
        private void CALLAZA_m_NastavPriznakNEZauctovane(String callaza_a_sMajetokID, String callaza_a_sOdpisID, String callaza_a_sOdpisTyp)
        {
            String callaza_loc_sSelect="";
            try
            {
                switch (callaza_a_sOdpisTyp)
                {
                    case "U":
                        callaza_loc_sSelect = this.callaza_i_sDM_SelectStornoUONastavNezauctovane.Replace("callaza_parameter1", callaza_a_sMajetokID);
                        callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", callaza_a_sOdpisID);
                        break;
                    case "D":
                       // The "D" statement takes the same two placeholders as the "U" one, filled
                       // by their full names.
                       callaza_loc_sSelect = this.callaza_i_sDM_SelectStornoDONastavNezauctovane.Replace("callaza_parameter1", callaza_a_sMajetokID);
                       callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", callaza_a_sOdpisID);
                        break;
                }
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion
    }
}
