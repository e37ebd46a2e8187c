/*
 * Manages one record of the user table CALLAZA_MPOH and its asset row in CALLAZA_MEM. The form is
 * opened from a CALLAZA_FDPDM or CALLAZA_FDPPM parent, and the parent's type picks the SQL
 * templates, matrices, pane and IDs used. The constructor resolves the parent and loads numbered
 * SQL templates from the form's source file. The load event then establishes a new record,
 * optionally copied, or reads an existing one with its document list. Button presses route to
 * saving, deleting, document handling, account selection, posting and reversal. Posting ends in
 * CALLAZA_m_SpracujZauctovanie, which writes a two-line journal entry and the flags in one company
 * transaction.
 */
using System;
using System.Collections;
using System.Data;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Obstaranie.
	/// </summary>
	public class CALLAZA_FDPDMO : CALLAZA.Base.Form.CALLAZA_Form
	{
		#region CONSTRUCTOR
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="callaza_a_clsAddOn">AddOn object</param>
		/// <param name="callaza_a_sFormName">Form name</param>
		/// <param name="callaza_a_ParentObject">Object that launched current form</param>
		public CALLAZA_FDPDMO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) :
			base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			// flag for management of fixed assets
			callaza_i_sMajetok_Flag = "I";

			// internal document 
			callaza_i_sInternyDoklad = "";

			// User Table Name
			callaza_i_sUserTableName = "CALLAZA_MPOH";

			// User Table Name Foreign - DocumentEntry
			callaza_i_sUserTableNameForeign = "CALLAZA_MEM";

			// The error text field is shared scratch space. Most handlers overwrite it with a
			// localized message just before showing it. The save and delete paths also cut it at
			// its '%' marks to get button captions, so its contents never outlive the call that
			// set them.
			callaza_i_sErrMsg = string.Empty;

			// Stays empty until a row of a document matrix is clicked. The click handler stores
			// the clicked document identifier here, and CALLAZA_m_VymazDoklad does nothing while
			// the value is still empty.
			callaza_i_sIdentifikatorMDOK = "";

			// Exposed through CALLAZA_p_IDMajetok. CALLAZA_m_PridajDoklad fills it from the first
			// foreign key item just before it creates CALLAZA_FZDOK with this form as parent.
			callaza_i_sIDMajetok = "";

			// CALLAZA_m_LoadObstaranie copies the parent's CALLAZA_p_IDPohyb into this field
			// through the property. CALLAZA_m_RefreshDoklady skips its work entirely while the
			// value is empty, and the 'P' branch of CALLAZA_m_RefreshCenaObstarania needs it to be
			// non-empty.
			callaza_i_sIDPohyb = "";

			// Written only from outside, through the write-only CALLAZA_p_IDDokladu. The 'P'
			// branch of CALLAZA_m_RefreshCenaObstarania reads it as the document to add and then
			// clears it.
			callaza_i_sIDDokladu = "";

			// Kept as text in the item's converted format. Every comparison with zero goes through
			// CALLAZA_m_ParseDecimal first, as in the posting button handler and in
			// CALLAZA_m_SpracujZauctovanie.
			callaza_i_sObstaravaciaCena = "0";

			// Carries the outcome of the update-mode save from the before-action handler of item
			// '1' to its after-action handler. It starts true so that an after-action with no
			// earlier check lets the press through.
			callaza_i_bBubbleEvent = true;

			// [0,0] - Table / [0,1] - Non-display column / [0,2] - Display column / [0,3] - Price? / [0,4] - Identifikátor položky
			callaza_i_aCols = new string[,]{{"CALLAZA_MDOK", "Col92", "Col93","S",""},
                                            {"CALLAZA_MDOK", "Col102","Col103", "S",""},
                                            {"CALLAZA_MDOKP", "Col192", "Col193","S",""}};

			// initialize Select
			callaza_i_sDM_SelectObstaranie = "";
			// Each template starts empty, and CALLAZA_m_SettingFormSelects fills them only for the
			// two known parent types. A form opened from any other parent therefore holds empty
			// strings rather than null, and Replace on them returns empty query text.
			callaza_i_sDM_SelectSatusObstaranie = "";
			callaza_i_sDM_SelectDoklady = "";
			callaza_i_sDM_SelectPolozky = "";
			callaza_i_sDM_SelectCenaObstarania = "";
			callaza_i_sDM_SelectPorovnanieCeny = "";
			callaza_i_sDM_SelectDatumNajstarsiehoDokladu = "";
			callaza_i_sDM_SelectZauctovaneZaradenie = "";
			callaza_i_sDM_SelectAktivaciaZaradenia = "";
			callaza_i_sDM_SelectKontrolaObstarania = "";
			callaza_i_sDM_SelectKontrolaZauctovaniaObstarania = "";
			callaza_i_sDM_UpdateLockObstaranie = "";
			callaza_i_sDM_SelectStornoPohybZaradenie = "";
			callaza_i_sDM_SelectOverenieDatumu = "";
			// Unlike the other templates, this one is also rewritten in place later.
			// CALLAZA_m_NastavenieUctov replaces its separator placeholder with the add-on's
			// account separator.
			callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
			// The PM templates serve the CALLAZA_FDPPM parent's document and line lists. Several
			// DM templates, such as the main record select, are used for both parent types.
			callaza_i_sPM_SelectDoklady = "";
			callaza_i_sPM_SelectPolozky = "";
			callaza_i_sDM_UpdatePriznakZauctovania = "";

			// Must be assigned before the memo and admin lookups below. CALLAZA_p_AddOn returns
			// this field and CALLAZA_p_Bussiness goes through it, so both would be null until this
			// line runs.
			callaza_i_clsAddOn = callaza_a_clsAddOn;

			//default.memo for JE
			callaza_i_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
					CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
					callaza_a_sFormName,
					"CALLAZA_FDPDMO_01");

			// setting parent forms according to what Form I am called from
			CALLAZA_m_SettingParentForms();

			// initialize Selects from file
			CALLAZA_m_SettingFormSelects();

			// rounding amount in FormDataSUpply
			string callaza_attr_sRateAccuracy = "";

			// The admin setting comes back as text through the ref argument. Int32.Parse on the
			// next line throws on a non-numeric value, and then the form is not constructed.
			CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref callaza_attr_sRateAccuracy);
			// CALLAZA_m_VypocitajKurz later uses this value as the accuracy passed to the rounding
			// call when it computes the exchange rate.
			callaza_i_iRateAccuracy = Int32.Parse(callaza_attr_sRateAccuracy);

			//display currency on the right of the value
			callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;

			//accuracy
			callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
		}
		#endregion

		#region FIELDS
		/// <summary>
		/// Flag for management of fixed assets, is managed depending what internal document will create (aktivation - flag = 'I'
		/// or asset deactivation - flag = 'O'.
		/// </summary>
		private string callaza_i_sMajetok_Flag;

		/// <summary>
		/// internal document 
		/// It is an identification number of document, not transaction!!!
		/// </summary>
		private string callaza_i_sInternyDoklad;

		// callaza_i_bPressedObstaranieUctujMD
		private bool callaza_i_bPressed_ObstaranieUctujMD = false;

		// callaza_i_bPressedObstaranieUctujDAL
		private bool callaza_i_bPressed_ObstaranieUctujDAL = false;

		/// <summary>
		/// pressed button - PridajDoklad
		/// </summary>
		private bool callaza_i_bPressedPridajDoklad = false;

		/// <summary>
		/// User table name for  - CALLAZA_MPOH
		/// </summary>
		private string callaza_i_sUserTableName;

		/// <summary>
		/// User table name for foreign keys - CALLAZA_MEM
		/// </summary>
		private string callaza_i_sUserTableNameForeign;

		/// <summary>
		/// error message as text
		/// </summary>
		private string callaza_i_sErrMsg;

		/// <summary>
		/// Value of changed cumulated price
		/// </summary>
		private decimal callaza_i_dZmenaCenyObstarania = 0;

		/// <summary>
		/// Value of changed cumulated price
		/// </summary>
		private decimal callaza_i_dZmenaCenyObstaraniaSM = 0;

		/// <summary>
		/// Identifikátor položky pohľadávky, resp. záväzku
		/// </summary>
		private string callaza_i_sIdentifikatorMDOK;

		/// <summary>
		/// ID majetku
		/// </summary>
		private string callaza_i_sIDMajetok;

		/// <summary>
		/// ID pohybu
		/// </summary>
		private string callaza_i_sIDPohyb;

		/// <summary>
		/// ID dokladu
		/// </summary>
		private string callaza_i_sIDDokladu;

		/// <summary>
		/// Obstaravacia cena
		/// </summary>
		private string callaza_i_sObstaravaciaCena;

		/// <summary>
		/// Chyba posledneho zapisu
		/// </summary>
		private bool callaza_i_bChybaZapisu = false;

		/// <summary>
		/// Memo for Journal Entries
		/// </summary>
		private string callaza_i_sMemoJE;

		/// <summary>
		/// Parent form CALLAZA_FDPUC
		/// </summary>
		private CALLAZA_FDPUC callaza_i_clsFDPUC = null;

		/// <summary>
		/// Accuracy for currency rate
		/// </summary>
		private Int32 callaza_i_iRateAccuracy;

		/// <summary>
		/// Vysledok aktualizacie pohybu
		/// </summary>
		private bool callaza_i_bBubbleEvent;

		/// <summary>
		/// array of column identification for display
		/// </summary>
		private string[,] callaza_i_aCols = null;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectObstaranie;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectSatusObstaranie;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectDoklady;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectPolozky;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectCenaObstarania;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectPorovnanieCeny;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectDatumNajstarsiehoDokladu;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectZauctovaneZaradenie;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectAktivaciaZaradenia;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectKontrolaObstarania;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectKontrolaZauctovaniaObstarania;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_UpdateLockObstaranie;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectStornoPohybZaradenie;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_SelectOverenieDatumu;

		/// <summary>
		/// SQL template used to resolve segmented account codes. CALLAZA_m_NastavenieUctov replaces
		/// its placeholders callaza_ActSep, callaza_ItemINValue and callaza_ItemUIDOut.
		/// </summary>
		private string callaza_i_sDM_SelectAcctCodePreSegmentovane;

		/// <summary>
		/// Select pre PM
		/// </summary>
		private string callaza_i_sPM_SelectDoklady;

		/// <summary>
		/// Select pre PM
		/// </summary>
		private string callaza_i_sPM_SelectPolozky;

		/// <summary>
		/// Select pre DM
		/// </summary>
		private string callaza_i_sDM_UpdatePriznakZauctovania;

		/// <summary>
		/// Parent form CALLAZA_FDPDM
		/// </summary>
		private CALLAZA_FDPDM callaza_i_clsFDPDM = null;

		/// <summary>
		/// Parent form CALLAZA_FDPPM
		/// </summary>
		private CALLAZA_FDPPM callaza_i_clsFDPPM = null;

		/// <summary>
		/// AddOn
		/// </summary>
		private CALLAZA_AddOn callaza_i_clsAddOn = null;

		/// <summary>
		/// display currency on the right
		/// </summary>
		private bool callaza_i_bDisplayCurrencyontheRight;

		/// <summary>
		/// accuracy
		/// </summary>
		private Int32 callaza_i_iAccuracy;
		#endregion

		#region CALLAZA METHODS
		/// <summary>
		/// Setting parent forms
		/// </summary>
		private void CALLAZA_m_SettingParentForms()
		{
			// At most one parent field is set, chosen by the parent's full type name. Any other
			// parent type, or no parent, leaves both fields null, and later branches that test the
			// two parents then take neither path.
			if (base.CALLAZA_p_ParentObject != null)
			{
				switch (base.CALLAZA_p_ParentObject.GetType().FullName)
				{
					// The match is on the exact full type name string, so a type derived from
					// either parent class would not match these cases.
					case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
						callaza_i_clsFDPDM = (CALLAZA_FDPDM)base.CALLAZA_p_ParentObject;
						break;
					case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
						callaza_i_clsFDPPM = (CALLAZA_FDPPM)base.CALLAZA_p_ParentObject;
						break;
				}
			}
		}

		/// <summary>
		/// Settingn form Selects from file
		/// </summary>
		private void CALLAZA_m_SettingFormSelects()
		{
			// Both known parent types load the same set of templates. Each number passed selects
			// one entry of the form's SQL source file, and the entries 2 through 19 are read, each
			// exactly once.
			if (base.CALLAZA_p_ParentObject != null)
			{
				switch (base.CALLAZA_p_ParentObject.GetType().FullName)
				{
					case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
					case "CALLAZA.MAJETOK.CALLAZA_FDPPM":

						// vyber Obstarania majetku
						callaza_i_sDM_SelectObstaranie =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								2);

						// vyber Statusu obstarania majetku
						callaza_i_sDM_SelectSatusObstaranie =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								3);

						// vyber dokladov
						callaza_i_sDM_SelectDoklady =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								4);

						// vyber polozky dokladu
						callaza_i_sDM_SelectPolozky =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								5);

						// vyber ceny obstarania
						callaza_i_sDM_SelectCenaObstarania =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								13);

						// vyber porovnania ceny
						callaza_i_sDM_SelectPorovnanieCeny =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								6);

						// vyber datumu najstarsieho dokladu
						callaza_i_sDM_SelectDatumNajstarsiehoDokladu =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								7);

						// vyber kontroly zauctovaneho zaradenia
						callaza_i_sDM_SelectZauctovaneZaradenie =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								8);

						// vyber kontroly aktivacie zaradenia
						callaza_i_sDM_SelectAktivaciaZaradenia =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								9);

						// Takes the asset key as callaza_parameter. CALLAZA_m_ExistPohybObstaranie
						// treats any first value other than '0' as proof that a record exists.
						callaza_i_sDM_SelectKontrolaObstarania =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								10);

						// Takes the asset key and a second value that callers pass as '--' or as
						// an empty string. CALLAZA_m_JeZauctovanieObstaranie reads a first value
						// of '0' as not posted.
						callaza_i_sDM_SelectKontrolaZauctovaniaObstarania =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								11);

						// Run with the asset key by CALLAZA_m_UpdateLockObstaranie during posting,
						// after the flag update and before the commit.
						callaza_i_sDM_UpdateLockObstaranie =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								12);

						// Takes the asset key and the record key. CALLAZA_m_StornoPohybu continues
						// with a reversal only when the first value it returns is '0'.
						callaza_i_sDM_SelectStornoPohybZaradenie =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								14);

						// Takes the date from CALLAZA_EDOM with its apostrophes doubled. A result
						// of '1' passes the check, and '0' produces a localized refusal message.
						callaza_i_sDM_SelectOverenieDatumu =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								15);

						// Holds the placeholders for the account separator, the entered account
						// value and the output item UID. It is expanded into a UNION query per
						// call.
						callaza_i_sDM_SelectAcctCodePreSegmentovane =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								16);

						// Document header list used when the parent is CALLAZA_FDPPM. It is keyed
						// by that parent's CALLAZA_p_IDPohyb.
						callaza_i_sPM_SelectDoklady =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								17);

						// Document line list used when the parent is CALLAZA_FDPPM. It takes the
						// clicked PCol1 value and the parent's asset ID.
						callaza_i_sPM_SelectPolozky =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								18);

						// Takes the record key and the internal document number. It runs instead
						// of the record update when the add-on's CALLAZA_p_Riesenie2039 is on.
						callaza_i_sDM_UpdatePriznakZauctovania =
							CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(
								base.CALLAZA_p_SqlSourceFileName,
								19);

						// An unrecognized parent type skips every assignment above, so all the
						// templates keep their empty initial values.
						break;
				}
			}
		}

		/// <summary>
		/// AddOn
		/// </summary>
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get
			{
				return callaza_i_clsAddOn;
			}
		}

		/// <summary>
		/// Bussiness
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get
			{
				// Resolved through the add-on on every read. It can be used only after the
				// constructor has assigned callaza_i_clsAddOn.
				return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
			}
		}

		/// <summary>
		/// Parent form CALLAZA_FDPDM
		/// </summary>
		public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
		{
			get
			{
				return callaza_i_clsFDPDM;
			}
		}

		/// <summary>
		/// Parent form CALLAZA_FDPPM
		/// </summary>
		public CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
		{
			get
			{
				return callaza_i_clsFDPPM;
			}
		}

		/// <summary>
		/// is the PridajDoklad button pressed
		/// </summary>
		public bool CALLAZA_p_PressedPridajDoklad
		{
			set
			{
				callaza_i_bPressedPridajDoklad = value;
			}

			get
			{
				return callaza_i_bPressedPridajDoklad;
			}
		}

		/// <summary>
		/// ID majetku
		/// </summary>
		public string CALLAZA_p_IDMajetok
		{
			// Filled by CALLAZA_m_PridajDoklad from the first foreign key item just before
			// CALLAZA_FZDOK is created with this form as parent.
			set
			{
				callaza_i_sIDMajetok = value;
			}

			get
			{
				return callaza_i_sIDMajetok;
			}
		}

		/// <summary>
		/// ID pohybu
		/// </summary>
		public string CALLAZA_p_IDPohyb
		{
			// CALLAZA_m_LoadObstaranie sets this from the parent. The document list refresh and
			// the price refresh then read it to key their queries.
			set
			{
				callaza_i_sIDPohyb = value;
			}

			get
			{
				return callaza_i_sIDPohyb;
			}
		}

		/// <summary>
		/// Pressed Obstaranie-UctujMD
		/// </summary>
		public bool CALLAZA_p_PressedObstaranieUctujMD
		{
			// Set true by CALLAZA_m_HandleUctovnictvo just before CALLAZA_FZUO is created. Nothing
			// in this class sets it back to false, so it stays true unless a caller resets it
			// through this setter.
			set
			{
				callaza_i_bPressed_ObstaranieUctujMD = value;
			}

			get
			{
				return callaza_i_bPressed_ObstaranieUctujMD;
			}
		}

		/// <summary>
		/// Pressed Obstaranie-UctujDAL
		/// </summary>
		public bool CALLAZA_p_PressedObstaranieUctujDAL
		{
			// Mirrors the debit flag for the credit button. CALLAZA_m_HandleUctovnictvo sets it
			// when CALLAZA_BDAL is pressed, and only this public setter can clear it.
			set
			{
				callaza_i_bPressed_ObstaranieUctujDAL = value;
			}

			get
			{
				return callaza_i_bPressed_ObstaranieUctujDAL;
			}
		}

		/// <summary>
		/// Memo for JE lines
		/// </summary>
		public string CALLAZA_p_MemoJE
		{
			get
			{
				// Loaded once in the constructor from the localized text CALLAZA_FDPDMO_01. The
				// journal entry memo places it after the reversal prefix and before the
				// CALLAZA_EIC value.
				return callaza_i_sMemoJE;
			}
		}

		/// <summary>
		/// Get value from ComboBox "CSOM" (Sposob obstarania)
		/// </summary>
		public string callaza_p_sSetSposobObstarania
		{
			get
			{
				// Reads the CALLAZA_CSOM combo. Throughout this class the value 'A' is the case
				// with no mandatory accounts, no posting buttons and enabled document buttons.
				return CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value;
			}
		}

		/// <summary>
		/// ID dokladu
		/// </summary>
		public string CALLAZA_p_IDDokladu
		{
			set
			{
				// Write-only. CALLAZA_m_RefreshCenaObstarania reads the backing field in its 'P'
				// branch and then clears it through this setter.
				callaza_i_sIDDokladu = value;
			}
		}

		/// <summary>
		/// Datum Pohybu
		/// </summary>
		public string CALLAZA_p_DatumPohybu
		{
			get
			{
				// Returns the converted value of CALLAZA_EDOM. This is the same date item that the
				// save, posting and date checks read directly.
				return CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
			}
		}
		#endregion

		#region OVERRIDED METHODS
		/// <summary>
		/// CALLAZA_m_FormLoadEvent
		/// </summary>
		override protected void CALLAZA_m_FormLoadEvent()
		{
			// The form content is loaded first, so the base load handler runs only after the items
			// and matrices have been filled.
			CALLAZA_m_LoadForm();

			base.CALLAZA_m_FormLoadEvent();
		}

		/// <summary>
		/// CALLAZA_m_FORM_CLOSE_BeforeActionFALSE
		/// </summary>
		override protected void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(
				ref SAPbouiCOM.ItemEvent pVal,
				out bool BubbleEvent)
		{
			// A record that was only established, on the new-record path of
			// CALLAZA_m_LoadAktivaciaObstaranie, and never saved is deleted on close. A pending
			// copy flag on the FDPDM parent is cleared as well, so that parent no longer reports a
			// copy in progress.
			if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
			{
				CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(
					callaza_i_sUserTableName,
					CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
					{
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia = false;
					}
				}
			}

			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// CALLAZA_m_GOT_FOCUS_BeforeActionFALSE
		/// </summary>
		override protected void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(
				ref SAPbouiCOM.ItemEvent pVal,
				out bool BubbleEvent)
		{
			// With an empty item collection the focused item is left as it was, instead of being
			// looked up by the event's item UID.
			if (CALLAZA_p_Items.Count > 0)
			{
				CALLAZA_p_FocusedItem = CALLAZA_p_Items[pVal.ItemUID];
			}

			base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE
		/// </summary>
		override protected void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(
				ref SAPbouiCOM.ItemEvent pVal,
				out bool BubbleEvent)
		{
			// Reset on every press, so a failed save from an earlier press cannot make the
			// after-action handler veto a later press of item '1'.
			callaza_i_bBubbleEvent = true;

			switch (pVal.ItemUID)
			{
				case ("1"):
					// Only update mode runs the save checks. In add or OK mode the press of item
					// '1' passes through with the field still true.
					if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
					{
						// A false result is kept in the field. The after-action handler then
						// vetoes the press and switches the form back to update mode.
						if (!CALLAZA_m_AktualizujPohyb())
						{
							callaza_i_bBubbleEvent = false;
						}
					}
					break;

				case ("CALLAZA_BVP"): // Vymaz obstarania
					CALLAZA_m_VymazPohybObstaranie();
					break;

				case ("CALLAZA_BPD"): // Pridaj doklad
					CALLAZA_m_PridajDoklad();
					break;

				case ("CALLAZA_BVD"): // vymaz doklad/faktura prijata
					CALLAZA_m_VymazDoklad();
					break;

				case ("CALLAZA_BMD"): // uctuj MD
				case ("CALLAZA_BDAL"): // uctuj DAL
					// Both account buttons open the same picker, and the item UID tells
					// CALLAZA_m_HandleUctovnictvo which pressed flag to set. The form is then
					// switched to update mode.
					CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
					CALLAZA_m_ModeUpdate();
					break;

				case ("CALLAZA_BZP"): // zauctuj pohyb
					// Posting is accepted only in OK mode, where the form holds no unsaved edits.
					// In any other mode the notice CALLAZA_m_Oznam_01 is shown and nothing is
					// posted.
					if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
					{
						callaza_i_sObstaravaciaCena = CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;

						// A non-zero price opens the posting dialog through
						// CALLAZA_m_ZauctujPohyb. A zero price calls CALLAZA_m_SpracujZauctovanie
						// at once with no dimensions, series 0, no references and the CALLAZA_EDOM
						// date. That call then writes no journal entry and only sets the flags.
						if (CALLAZA_m_ParseDecimal(callaza_i_sObstaravaciaCena) != 0)
						{
							CALLAZA_m_ZauctujPohyb();
						}
						else
						{
							CALLAZA_m_SpracujZauctovanie(
								false,
								false,
								false,
								false,
								"",
								false,
								0,
								CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_m_ValueDateConverted(true),
								"");
						}
					}
					else
					{
						CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
					}
					break;

				case ("CALLAZA_BSP"): // stornuj pohyb
					CALLAZA_m_StornoPohybu();
					break;
			}

			// The base handler runs for every item after the switch, whichever case above was
			// taken.
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE
		/// </summary>
		override protected void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(
				ref SAPbouiCOM.ItemEvent pVal,
				out bool BubbleEvent)
		{
			// Starts true, and only the item '1' case below can veto the press.
			BubbleEvent = true;

			switch (pVal.ItemUID)
			{
				case ("1"):
					// When the before-action save failed and the form now reports OK mode, the
					// press is vetoed and the form is forced back to update mode, so the edits
					// stay pending instead of appearing saved.
					if (!callaza_i_bBubbleEvent)
					{
						if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
						{
							BubbleEvent = false;
							CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
						}
					}

					if (callaza_i_bBubbleEvent)
					{
						if (CALLAZA_p_ParentFormFDPDM != null)
						{
							if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
							{
								// After a successful save of a record copied under FDPDM, the
								// parent's activation runs when CALLAZA_BZP is disabled.
								// CALLAZA_BZP is disabled for a record flagged 'Y' or for method
								// 'A'. An enabled button only clears the copy flag.
								if (!CALLAZA_p_Items["CALLAZA_BZP"].CALLAZA_p_SboItem.Enabled)
								{
									CALLAZA_p_ParentFormFDPDM.CALLAZA_m_AktivujZaradenie();
								}
								else
								{
									if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
									{
										CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia = false;
									}
								}
							}
						}
					}
					break;
			}

			// The base after-action handler is skipped whenever this press was vetoed above.
			if (BubbleEvent)
			{
				base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
			}
		}

		/// <summary>
		/// CALLAZA_m_CLICK_BeforeActionFALSE
		/// </summary>
		override protected void CALLAZA_m_CLICK_BeforeActionFALSE(
				ref SAPbouiCOM.ItemEvent pVal,
				out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				// A click on either document header matrix refills the matching line matrix for
				// the clicked row. The clicked identifier is kept in callaza_i_sIdentifikatorMDOK
				// for a later CALLAZA_m_VymazDoklad.
				case ("CALLAZA_MDOK"):
				case ("CALLAZA_MPDOK"):
					string callaza_attr_sSqlSource = "";

					CALLAZA_Matrix callaza_attr_clsMatrix = null;

					CALLAZA_p_SboForm.Freeze(true);

					// The parent type, not the clicked matrix, chooses the source column and the
					// template. Under FDPDM the identifier comes from Col3 and is paired with this
					// form's movement ID. Under FDPPM it comes from PCol1 and is paired with the
					// parent's asset ID.
					if (CALLAZA_p_ParentFormFDPDM != null)
					{
						callaza_attr_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

						callaza_i_sIdentifikatorMDOK = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetCellValue("Col3", pVal.Row);

						// poloziek
						callaza_attr_sSqlSource = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", callaza_i_sIdentifikatorMDOK);

						callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter2", CALLAZA_p_IDPohyb);
					}
					else if (CALLAZA_p_ParentFormFDPPM != null)
					{
						// polozky
						callaza_attr_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MPDOKP"];

						callaza_i_sIdentifikatorMDOK = CALLAZA_p_Matrixes["CALLAZA_MPDOK"].CALLAZA_m_GetCellValue("PCol1", pVal.Row);

						// poloziek
						callaza_attr_sSqlSource = callaza_i_sPM_SelectPolozky.Replace("callaza_parameter1", callaza_i_sIdentifikatorMDOK);

						callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
					}

					// The target matrix is assigned only inside the two parent branches above, so
					// this refill needs one of the two parents to be set.
					callaza_attr_clsMatrix.CALLAZA_m_Clear();

					callaza_attr_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_attr_sSqlSource);

					// if polozky dokladu
					if (pVal.ItemUID == "CALLAZA_MDOK")
					{
						// Currency code columns are added only for FDPDM line clicks. The helper
						// receives the column table set in the constructor, whose third row names
						// CALLAZA_MDOKP.
						CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
					}

					callaza_attr_clsMatrix.CALLAZA_m_SelectionModeAuto();

					callaza_attr_clsMatrix.CALLAZA_m_Update();

					// The form is frozen for the whole clear and refill, and unfrozen here so it
					// is redrawn once.
					CALLAZA_p_SboForm.Freeze(false);

					break;
			}

			base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// CALLAZA_m_VALIDATE_BeforeActionFALSE
		/// </summary>
		override protected void CALLAZA_m_VALIDATE_BeforeActionFALSE(
				ref SAPbouiCOM.ItemEvent pVal,
				out bool BubbleEvent)
		{
			// remember sender for identification when canceled
			CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

			switch (pVal.ItemUID)
			{
				// A validated change in either price copies both prices into their cancel items
				// and recomputes the rate from the new pair of values.
				case ("CALLAZA_EOCM"):
					if (pVal.ItemChanged)
					{
						CALLAZA_m_HandleObstCeny();

						// Example: 1,000 in CALLAZA_EOCM and 40 in CALLAZA_EOCSM give a rate of
						// 25, rounded with the admin rate accuracy.
						CALLAZA_m_VypocitajKurz();
					}
					break;

				case ("CALLAZA_EOCSM"):
					if (pVal.ItemChanged)
					{
						CALLAZA_m_HandleObstCeny();

						CALLAZA_m_VypocitajKurz();
					}
					break;
			}

			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// CALLAZA_m_COMBO_SELECT_BeforeActionFALSE
		/// </summary>
		override protected void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(
				ref SAPbouiCOM.ItemEvent pVal,
				out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				case ("CALLAZA_CSOM"):
					// CALLAZA_m_HandleComboCSOM checks pVal.ItemChanged itself, so reselecting the
					// same value leaves the account fields as they are.
					CALLAZA_m_HandleComboCSOM(pVal);
					break;
			}

			// The combo is flagged changed after the handler runs, whatever pVal.ItemChanged
			// reports.
			CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

			base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE
		/// </summary>
		override protected void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(
				ref SAPbouiCOM.ItemEvent pVal,
				out bool BubbleEvent)
		{
			// Any exception raised while opening the linked document is swallowed, so the base
			// handler below still runs.
			try
			{
				switch (pVal.ItemUID)
				{
					case ("CALLAZA_MPDOK"):
						if (pVal.Row > 0)
						{
							if (pVal.ColUID == "PCol3")
							{
								// Only a link in column PCol3 of a data row is handled. The cell
								// value is prefixed with the fixed text '60-' and passed on to the
								// link call as the document key.
								string callaza_attr_sDocNum = "60-" +
									CALLAZA_p_Matrixes["CALLAZA_MPDOK"].CALLAZA_m_GetCellValue("PCol3", pVal.Row);

								CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(callaza_attr_sDocNum);
							}
						}
						break;
				}
			}
			catch
			{
			}

			base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		#endregion

		#region LOCAL METHODS
		/// <summary>
		/// CALLAZA_m_LoadForm
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{
			try
			{
				// All six toolbar icons are switched off before any content is loaded.
				CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

				bool callaza_attr_bLoadAktivaciaObstaranie = false;

				// The parent's CALLAZA_p_AktivujPohybObstaranie chooses between establishing a new
				// record and loading the existing one.
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					callaza_attr_bLoadAktivaciaObstaranie = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybObstaranie;
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					callaza_attr_bLoadAktivaciaObstaranie = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybObstaranie;
				}

				// After a new record has been set up, the flag is reset on the parent, so the next
				// open from that parent loads an existing record.
				if (callaza_attr_bLoadAktivaciaObstaranie)
				{
					CALLAZA_m_LoadAktivaciaObstaranie();

					if (CALLAZA_p_ParentFormFDPDM != null)
					{
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybObstaranie = false;
					}
					else if (CALLAZA_p_ParentFormFDPPM != null)
					{
						CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybObstaranie = false;
					}
				}
				else
				{
					// An existing record is loaded, its posted state is applied to the controls,
					// and the method combo is locked, matching the lock applied after a successful
					// save.
					CALLAZA_m_LoadObstaranie();

					CALLAZA_m_SetItemsEnableZauctovane();

					CALLAZA_m_SwitchItemEnable("CALLAZA_CSOM", false);
				}

				// The second-currency items appear only when local and system currency differ and
				// CALLAZA_p_EnableEvidenciaSM is on. The system currency code is then shown and
				// the currency columns are switched with the value 80; otherwise they are switched
				// off with 0.
				if ((CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency) &&
					CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
				{
					CALLAZA_p_Items["CALLAZA_LOCSM"].CALLAZA_p_SboItem.Visible = true;
					CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_SboItem.Visible = true;
					CALLAZA_p_Items["CALLAZA_EMENAS"].CALLAZA_p_SboItem.Visible = true;
					CALLAZA_p_Items["CALLAZA_EMENAS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
					CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem.Visible = true;

					CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 80);
				}
				else
				{
					CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
				}

				// FDPDM uses pane 1. FDPPM uses pane 2 and hides the add and remove document
				// buttons, so documents are managed only on the FDPDM path.
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					CALLAZA_p_SboForm.PaneLevel = 1;
				}
				if (CALLAZA_p_ParentFormFDPPM != null)
				{
					CALLAZA_p_SboForm.PaneLevel = 2;
					CALLAZA_p_Items["CALLAZA_BPD"].CALLAZA_p_SboItem.Visible = false;
					CALLAZA_p_Items["CALLAZA_BVD"].CALLAZA_p_SboItem.Visible = false;
				}
				// The form opens in OK mode. A copy from FDPDM is then switched to update mode, so
				// the copied values are saved with item '1'.
				CALLAZA_m_ModeOk();

				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
					{
						CALLAZA_m_ModeUpdate();
					}
				}
			}
			catch (Exception exc)
			{
				// The exception is rewrapped with the form and method names, so only the message
				// text of the original survives, not its type or stack.
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm" + " :: " + exc.Message);
			}
		}

		/// <summary>
		/// CALLAZA_m_LoadAktivaciaObstaranie
		/// Zalozenie noveho pohybu obstarania
		/// </summary>
		private void CALLAZA_m_LoadAktivaciaObstaranie()
		{
			// The new record takes the asset ID and CALLAZA_p_InventarneCislo from whichever
			// parent is set.
			if (CALLAZA_p_ParentFormFDPDM != null)
			{
				CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
				CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_InventarneCislo;
			}
			else if (CALLAZA_p_ParentFormFDPPM != null)
			{
				CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok;
				CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_InventarneCislo;
			}

			CALLAZA_p_Items["CALLAZA_EMENA"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

			string callaza_attr_sPrimaryKey = "";

			// Establishes a new CALLAZA_MPOH record and returns its key through the out parameter.
			// The key goes into the primary key item, which the close handler deletes if the
			// record is never saved.
			CALLAZA_RecordResult callaza_attr_clsRecordResult =
				CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(
					callaza_i_sUserTableName,
					out callaza_attr_sPrimaryKey,
					null,
					null);

			if (!callaza_attr_clsRecordResult.CALLAZA_p_IsError)
			{
				CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_attr_sPrimaryKey;

				// For a copy, the items are filled from the source record named by the parent's
				// copy IDs. The third placeholder gets '--' here, where the load of an existing
				// record passes an empty string.
				if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
				{
					string callaza_attr_sSqlSource = "";

					// kopia obstarania
					callaza_attr_sSqlSource = callaza_i_sDM_SelectObstaranie.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_KopiaIDPohybObstaranie);

					callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_KopiaIDMajetok);

					callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter3", "--");

					CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_attr_sSqlSource);

					// Reapplied after the fill, because the copied CALLAZA_CSOM value decides
					// which buttons are enabled and which accounts are mandatory.
					CALLAZA_m_HandleSposobObstarania();

					foreach (CALLAZA_Item callaza_attr_clsItem in CALLAZA_p_Items)
					{
						if (callaza_attr_clsItem.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableName) ||
							callaza_attr_clsItem.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableNameForeign))
						{
							// Every item mapped to either user table is flagged changed, so the
							// first save writes all the copied values. The only exception is
							// CALLAZA_EPOH@, which is not rewritten from the copy.
							if (callaza_attr_clsItem.CALLAZA_p_ItemUID != "CALLAZA_EPOH@")
							{
								callaza_attr_clsItem.CALLAZA_p_ValueChanged = true;
							}
						}
					}
				}
			}
			else
			{
				// A failed establish only shows the error. The primary key item is left unset and
				// the form stays open.
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_clsRecordResult.CALLAZA_p_ErrorDescription);
			}
		}

		/// <summary>
		/// CALLAZA_m_LoadObstaranie
		/// Nacitanie existujuceho pohybu obstarania
		/// </summary>
		private void CALLAZA_m_LoadObstaranie()
		{
			string callaza_attr_sSqlSource = "";

			if (CALLAZA_p_ParentFormFDPDM != null)
			{
				// The parent's movement and asset IDs fill the template, and the movement ID is
				// also kept in this form for the later refreshes.
				CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;

				callaza_attr_sSqlSource = callaza_i_sDM_SelectObstaranie.Replace("callaza_parameter1", CALLAZA_p_IDPohyb);

				callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);

				callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter3", "");
			}
			else if (CALLAZA_p_ParentFormFDPPM != null)
			{
				CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDPohyb;

				callaza_attr_sSqlSource = callaza_i_sDM_SelectObstaranie.Replace("callaza_parameter1", CALLAZA_p_IDPohyb);

				callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);

				callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter3", "");
			}

			CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_attr_sSqlSource);

			CALLAZA_m_HandleSposobObstarania();

			CALLAZA_Matrix callaza_attr_clsMatrix = null;

			CALLAZA_p_SboForm.Freeze(true);

			string callaza_attr_sSqlSourceDoklady = "";

			// FDPDM reads documents into CALLAZA_MDOK with the DM template. FDPPM reads them into
			// CALLAZA_MPDOK with the PM template. Both are keyed by the parent's movement ID.
			if (CALLAZA_p_ParentFormFDPDM != null)
			{
				// doklady
				callaza_attr_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MDOK"];

				callaza_attr_sSqlSourceDoklady = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb);
			}
			else if (CALLAZA_p_ParentFormFDPPM != null)
			{
				// doklady
				callaza_attr_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MPDOK"];

				callaza_attr_sSqlSourceDoklady = callaza_i_sPM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDPohyb);
			}

			callaza_attr_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_attr_sSqlSourceDoklady);

			// hlavicka dokladov Obstarania
			if (callaza_attr_clsMatrix.CALLAZA_p_MatrixUID == "CALLAZA_MDOK")
			{
				// Currency code columns are added only when the filled matrix is CALLAZA_MDOK.
				CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
			}

			callaza_attr_clsMatrix.CALLAZA_m_SelectionModeAuto();

			callaza_attr_clsMatrix.CALLAZA_m_Update();

			CALLAZA_p_SboForm.Freeze(false);
		}

		/// <summary>
		/// CALLAZA_m_GetStatusPohybu
		/// </summary>
		private string CALLAZA_m_GetStatusPohybu(
				string callaza_a_sUserTablePrimaryKey)
		{
			string callaza_attr_sRetVal = "";

			string callaza_attr_sSqlSource = "";

			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			try
			{
				// Returns the first column of the first row for the given key. When no row comes
				// back it returns an empty string, which CALLAZA_m_PridajDoklad treats as no
				// status.
				callaza_attr_sSqlSource = callaza_i_sDM_SelectSatusObstaranie.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);

				callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);

				if (callaza_attr_clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					callaza_attr_sRetVal = callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
				}
			}
			catch (Exception exc)
			{
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu" + " :: " + exc.Message);
			}
			finally
			{
				// The data supply is disposed whether or not the query threw.
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}

			return callaza_attr_sRetVal;
		}

		/// <summary>
		/// CALLAZA_m_DeleteObstaranieDM
		/// Odstranenie pohybu obstarania
		/// </summary>
		private void CALLAZA_m_DeleteObstaranieDM(int callaza_a_iPohybID, int callaza_a_iMajetokID)
		{
			try
			{
				ArrayList callaza_attr_clsParameters = new ArrayList();

				callaza_attr_clsParameters.Add(callaza_a_iPohybID);

				callaza_attr_clsParameters.Add(callaza_a_iMajetokID);

				// Runs the delete procedure, whose name is built from the namespace prefix and the
				// add-on code, with the record key and then the asset key. The error flag is
				// stored in callaza_i_bChybaZapisu so callers can stop before refreshing or
				// closing.
				CALLAZA_ResultSP callaza_attr_clsResultSP =
					CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
					"sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteObstaranieDM",
					callaza_attr_clsParameters);

				callaza_i_bChybaZapisu = callaza_attr_clsResultSP.CALLAZA_p_IsError;

				if (callaza_attr_clsResultSP.CALLAZA_p_IsError)
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_clsResultSP.CALLAZA_p_ErrorDescription);
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// CALLAZA_m_DeleteDoklad
		/// </summary>
		private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
		{
			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			try
			{
				// vzatie ceny dokladu
				string callaza_attr_sSqlSource = callaza_i_sDM_SelectCenaObstarania.Replace(
					"callaza_parameter1", CALLAZA_p_Items["CALLAZA_EPOH@"].CALLAZA_p_Value);
				callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter2", callaza_a_iDokladID.ToString());

				callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);

				if (callaza_attr_clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					callaza_i_dZmenaCenyObstarania =
						CALLAZA_m_ParseDecimal(callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Suma"].CALLAZA_p_Value);

					callaza_i_dZmenaCenyObstaraniaSM =
						CALLAZA_m_ParseDecimal(callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaSM"].CALLAZA_p_Value);
				}

				// The procedure receives the asset key, the fixed code '3', the document key and
				// an empty string, in that order.
				ArrayList callaza_attr_clsParameters = new ArrayList();

				callaza_attr_clsParameters.Add(callaza_a_iMajetokID);

				// akvizicie majmeku
				callaza_attr_clsParameters.Add("3");

				callaza_attr_clsParameters.Add(callaza_a_iDokladID);

				callaza_attr_clsParameters.Add("");

				CALLAZA_ResultSP callaza_attr_clsResultSP =
					CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
					"sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku",
					callaza_attr_clsParameters);

				// A procedure error is shown but not thrown, so CALLAZA_m_VymazDoklad still
				// reloads the lists and the price afterwards.
				if (callaza_attr_clsResultSP.CALLAZA_p_IsError)
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_clsResultSP.CALLAZA_p_ErrorDescription);
				}
			}
			catch (Exception exc)
			{
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad" + " :: " + exc.Message);
			}
			finally
			{
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}
		}

		/// <summary>
		/// CALLAZA_m_KopirujDoStornovanych
		/// Kopirovanie akejkolvek KM do stornovaych
		/// </summary>
		private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
		{
			bool callaza_attr_bRetVal = false;

			try
			{
				// Passes the asset key, the fixed code '2', the record key and the current user
				// signature to the reversal copy procedure. The method returns true only when the
				// procedure reports no error.
				ArrayList callaza_attr_clsParameters = new ArrayList();

				callaza_attr_clsParameters.Add(callaza_a_iMajetokID);

				callaza_attr_clsParameters.Add("2");

				callaza_attr_clsParameters.Add(callaza_a_iPohybID);

				callaza_attr_clsParameters.Add(CALLAZA_p_SboCompany.UserSignature);

				CALLAZA_ResultSP callaza_attr_clsResultSP =
					CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
					"sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku",
					callaza_attr_clsParameters);

				if (callaza_attr_clsResultSP.CALLAZA_p_IsError)
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_clsResultSP.CALLAZA_p_ErrorDescription);
				}
				else
				{
					callaza_attr_bRetVal = true;
				}
			}
			catch (Exception exc)
			{
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych" + " :: " + exc.Message);
			}

			return callaza_attr_bRetVal;
		}

		/// <summary>
		/// CALLAZA_m_VypocetNaKarte
		/// </summary>
		private void CALLAZA_m_VypocetNaKarte(
				int callaza_a_iMajetokID,
				string callaza_a_sPrepocetOdpisov)
		{
			try
			{
				// Uses a new CALLAZA_StoredProc directly instead of CALLAZA_p_Bussiness. The
				// arguments are the asset key, the add-on code, an empty string and the flag
				// passed in; CALLAZA_m_AktualizujPohyb passes 'Y' as that flag.
				CALLAZA_StoredProc callaza_attr_clsSP = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

				ArrayList callaza_attr_clsParameters = new ArrayList();

				callaza_attr_clsParameters.Add(callaza_a_iMajetokID);

				callaza_attr_clsParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);

				callaza_attr_clsParameters.Add("");

				callaza_attr_clsParameters.Add(callaza_a_sPrepocetOdpisov);

				CALLAZA_ResultSP callaza_attr_clsResultSP =
					callaza_attr_clsSP.CALLAZA_m_RunSP(
					"sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte",
					callaza_attr_clsParameters);

				if (callaza_attr_clsResultSP.CALLAZA_p_IsError)
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_clsResultSP.CALLAZA_p_ErrorDescription);
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// CALLAZA_m_GetInventarneCislo
		/// </summary>
		private string CALLAZA_m_GetInventarneCislo(
				string callaza_a_sDM_Flag)
		{
			string callaza_attr_sRetVal = "";

			try
			{
				CALLAZA_StoredProc callaza_attr_clsSP = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

				ArrayList callaza_attr_clsParameters = new ArrayList();

				// Returns the third column of the first result row. An error or an empty result
				// shows the error description and returns an empty string, which then becomes the
				// journal entry's Reference2.
				callaza_attr_clsParameters.Add(callaza_a_sDM_Flag);

				CALLAZA_ResultSP callaza_attr_clsResultSP =
					callaza_attr_clsSP.CALLAZA_m_RunSP(
					"sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo",
					callaza_attr_clsParameters);

				if (!callaza_attr_clsResultSP.CALLAZA_p_IsError
					&& !callaza_attr_clsResultSP.CALLAZA_p_IsResultTableNullRows)
				{
					callaza_attr_sRetVal = callaza_attr_clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_clsResultSP.CALLAZA_p_ErrorDescription);
				}
			}
			catch (Exception exc)
			{
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo" + " :: " + exc.Message);
			}

			return callaza_attr_sRetVal;
		}

		/// <summary>
		/// CALLAZA_m_PrepocetCien
		/// </summary>
		private void CALLAZA_m_PrepocetCien(string callaza_a_sMajetokID)
		{
			try
			{
				CALLAZA_StoredProc callaza_attr_clsSP = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

				ArrayList callaza_attr_clsParameters = new ArrayList();

				// Takes the asset key as a string, unlike the int keys of the other procedure
				// wrappers. Errors are only shown, not thrown.
				callaza_attr_clsParameters.Add(callaza_a_sMajetokID);

				CALLAZA_ResultSP callaza_attr_clsResultSP =
					callaza_attr_clsSP.CALLAZA_m_RunSP 
					("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetCenyDM",
					callaza_attr_clsParameters);

				if (callaza_attr_clsResultSP.CALLAZA_p_IsError)
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_clsResultSP.CALLAZA_p_ErrorDescription);
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// CALLAZA_m_AktualizujPohyb
		/// </summary>
		private bool CALLAZA_m_AktualizujPohyb()
		{
			bool callaza_attr_bRetVal = true;

			try
			{
				CALLAZA_RecordResult callaza_attr_clsRecordResult = null;

				string callaza_attr_sErrJOrgMsg = "";

				// The account items stop being mandatory when the price is zero, so the mandatory
				// test below lets a zero-price record pass without accounts. The finally block
				// restores them.
				CALLAZA_m_UctyMandatory(false);

				// The mandatory test writes its message into the same string that later receives
				// the date and price messages.
				if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_attr_sErrJOrgMsg))
				{
					string callaza_attr_sObstaravaciaCena = CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;

					string callaza_attr_sObstaravaciaCenaSM = CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted;

					string callaza_attr_sDatumObstarania = CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;

					// Dashes are removed so the value compares with the oldest document date
					// returned by the template. For example, YYYY-MM-DD becomes YYYYMMDD.
					callaza_attr_sDatumObstarania = callaza_attr_sDatumObstarania.Replace("-", "");

					if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
					{
						// With second-currency tracking, both prices must be positive or neither.
						// Example: 500 and 0 is rejected with CALLAZA_m_AktualizujPohyb_02, while
						// 0 and 0 passes on to the next check.
						if (
							(CALLAZA_m_ParseDecimal(callaza_attr_sObstaravaciaCena) > 0) ||
							(CALLAZA_m_ParseDecimal(callaza_attr_sObstaravaciaCenaSM) > 0))
						{
							if (
								(CALLAZA_m_ParseDecimal(callaza_attr_sObstaravaciaCena) <= 0) ||
								(CALLAZA_m_ParseDecimal(callaza_attr_sObstaravaciaCenaSM) <= 0))
							{
								callaza_attr_bRetVal = false;

								CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
								CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
								CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
								base.CALLAZA_p_FormName,
								"CALLAZA_m_AktualizujPohyb_02"));

								return callaza_attr_bRetVal;
							}
						}
					}

					// CALLAZA_m_TestDatumCena can return true and still set a message. Such a
					// message is turned into a confirmation box before anything is written.
					if (CALLAZA_m_TestDatumCena(
						callaza_attr_sDatumObstarania,
						callaza_attr_sObstaravaciaCena,
						out callaza_attr_sErrJOrgMsg))
					{
						int callaza_attr_iResult = 1; // no error

						if (callaza_attr_sErrJOrgMsg != "")
						{
							callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
									CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
									base.CALLAZA_p_FormName,
									"CALLAZA_m_AktualizujPohyb_01");

							string callaza_attr_sMessageOK;
							string callaza_attr_sMessageFailed;

							// The localized text ends with two parts separated by '%'. The last
							// part becomes the second button caption and the part before it the
							// first, with '#' turned into '&'. Example: 'Text%Yes%No' gives the
							// body 'Text' and the captions 'Yes' and 'No'.
							callaza_attr_sMessageFailed = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
							callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

							callaza_attr_sMessageOK = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");

							callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

							// The message from the test is placed in front of the remaining body
							// text.
							callaza_i_sErrMsg = callaza_attr_sErrJOrgMsg + callaza_i_sErrMsg;

							callaza_attr_iResult = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1,
								callaza_attr_sMessageOK, callaza_attr_sMessageFailed, "");
						}

						// Result 1 is the first button, so the save continues only when the first
						// caption is chosen or when no message was needed.
						if (callaza_attr_iResult == 1)
						{
							// The account items are resolved first. A failure ends the save with
							// its message before any transaction starts.
							if (CALLAZA_m_NastavenieUctov(out callaza_attr_sErrJOrgMsg))
							{
								// nastav prislusnu transakiu
								if (!CALLAZA_p_SboCompany.InTransaction)
								{
									// A transaction opened here, or one already open, is either
									// committed after both updates succeed or rolled back in the
									// finally block.
									CALLAZA_p_SboCompany.StartTransaction();
								}

								// pohyb obstarania
								CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName, "U_CALLAZA_PPOH", "O");

								// Method 'A' is flagged posted at once. Any other method is
								// flagged 'N' only when CALLAZA_m_JeZauctovanieObstaranie reports
								// it unposted. The lock field is written 'N' only when
								// CALLAZA_m_ExistZauctovaneZaradenie is false.
								if (CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value == "A")
								{
									CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
								}
								else if (!CALLAZA_m_JeZauctovanieObstaranie(out callaza_attr_sErrJOrgMsg, "--"))
								{
									CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
								}

								if (!CALLAZA_m_ExistZauctovaneZaradenie())
								{
									CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
								}

								// riesenie 2039
								int iRepeat = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;

								// Retries the header update only while the error text contains
								// "-2039", and at most CALLAZA_p_OpakujPar times. Any other
								// outcome, success or a different error, ends the loop at once. If
								// the repeat count is zero or less, the loop never runs and the
								// result stays null.
								while (iRepeat > 0)
								{
									if (!CALLAZA_p_SboCompany.InTransaction)
									{
										CALLAZA_p_SboCompany.StartTransaction();
									}

									callaza_attr_clsRecordResult =
									CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
									callaza_i_sUserTableName,
									CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
									CALLAZA_p_Items.CALLAZA_p_ItemsChanged,
									CALLAZA_p_AdditiveValues);

									if (callaza_attr_clsRecordResult.CALLAZA_p_IsError &&
										callaza_attr_clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
									{
										iRepeat--;
										// Each retry waits longer than the one before. With
										// CALLAZA_p_OpakujPar set to 3, the waits are 2, 4 and 6
										// seconds, and the third failure still waits before the
										// loop ends.
										System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - iRepeat) * 2000);
									}
									else
									{
										iRepeat = 0;
									}
								}

								// The additive values are cleared whatever the outcome, so they
								// are not carried into the CALLAZA_MEM update or a later call.
								CALLAZA_p_AdditiveValues.Clear();

								if (callaza_attr_clsRecordResult.CALLAZA_p_IsError)
								{
									callaza_attr_bRetVal = false;

									CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
										base.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " +
										callaza_attr_clsRecordResult.CALLAZA_p_ErrorDescription);
								}
								else
								{
									// dopocitanie hodnot
									callaza_attr_clsRecordResult =
										CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
											callaza_i_sUserTableNameForeign,
											CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value,
											CALLAZA_p_Items.CALLAZA_p_ItemsChanged,
											null);

									// The CALLAZA_MEM row, keyed by the first foreign key item,
									// receives the changed items without additive values. A
									// failure here also leaves the transaction for the finally
									// block to roll back.
									if (callaza_attr_clsRecordResult.CALLAZA_p_IsError)
									{
										callaza_attr_bRetVal = false;

										CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
											base.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MEM:: " +
											callaza_attr_clsRecordResult.CALLAZA_p_ErrorDescription);
									}
									else
									{
										// The card and price procedures run only when
										// CALLAZA_m_ExistPohybZaradenie is true while the other
										// two checks are false. Both procedures run inside the
										// same transaction, before the commit.
										if (CALLAZA_m_ExistPohybZaradenie() && !CALLAZA_m_ExistZauctovaneZaradenie()
											&& !CALLAZA_m_JeZauctovanieObstaranie(out callaza_attr_sErrJOrgMsg, "--"))
										{
											CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");

											CALLAZA_m_PrepocetCien(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
										}

										if (CALLAZA_p_SboCompany.InTransaction)
										{
											CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
										}

										// zakazanie Sposobu obstarania
										string callaza_attr_sPohyb = CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value;

										// After the commit the method combo is locked. For 'A',
										// CALLAZA_HPZAU is set to 'Y' to match the 'Y' written to
										// the record.
										CALLAZA_m_SwitchItemEnable("CALLAZA_CSOM", false);

										if (callaza_attr_sPohyb == "A")
										{
											CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";
										}

										// aktualizuje sa samotny form
										CALLAZA_p_SboForm.Update();

										// The parent form is refreshed only after the commit has
										// succeeded.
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
							}
							else
							{
								callaza_attr_bRetVal = false;

								CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_sErrJOrgMsg);
							}
						}
						else
						{
							callaza_attr_bRetVal = false;
						}
					}
					else
					{
						callaza_attr_bRetVal = false;

						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_sErrJOrgMsg);
					}
				}
				else
				{
					callaza_attr_bRetVal = false;

					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_sErrJOrgMsg);
				}
			}
			catch (Exception exc)
			{
				// The false value is not returned, because the exception is rethrown. The finally
				// block still rolls back and restores the mandatory accounts.
				callaza_attr_bRetVal = false;

				throw exc;
			}
			finally
			{
				// Any transaction still open after an error path is rolled back here. After a
				// commit InTransaction is false, so nothing happens.
				if (CALLAZA_p_SboCompany.InTransaction)
				{
					CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
				}

				CALLAZA_m_UctyMandatory(true);
			}

			return callaza_attr_bRetVal;
		}

		/// <summary>
		/// CALLAZA_m_VymazPohybObstaranie
		/// </summary>
		private void CALLAZA_m_VymazPohybObstaranie()
		{
			// Deleting is allowed only while CALLAZA_m_ExistPohybZaradenie is false. Otherwise
			// message _02 is shown and nothing is deleted.
			if (!CALLAZA_m_ExistPohybZaradenie())
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
						CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
						base.CALLAZA_p_FormName,
						"CALLAZA_m_VymazPohybObstaranie_01");

				string callaza_attr_sMessageOK;
				string callaza_attr_sMessageFailed;

				// The button captions are cut from the end of the localized text in the same way
				// as in CALLAZA_m_AktualizujPohyb.
				callaza_attr_sMessageFailed = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
				callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

				callaza_attr_sMessageOK = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
				callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

				// The second argument makes the second button the default, so deletion runs only
				// when the first button is chosen.
				if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
					callaza_i_sErrMsg, 2, callaza_attr_sMessageOK, callaza_attr_sMessageFailed, "") == 1)
				{
					// No transaction is started here. On a procedure error the method returns with
					// the form left open and nothing refreshed.
					CALLAZA_m_DeleteObstaranieDM(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

					if (callaza_i_bChybaZapisu)
					{
						return;
					}

					if (CALLAZA_p_ParentFormFDPDM != null)
					{
						CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
					}
					else if (CALLAZA_p_ParentFormFDPPM != null)
					{
						CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
					}

					CALLAZA_p_SboForm.Close();
				}
			}
			else
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
						CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
						base.CALLAZA_p_FormName,
						"CALLAZA_m_VymazPohybObstaranie_02");

				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
			}
		}

		/// <summary>
		/// CALLAZA_m_StornoPohybu
		/// </summary>
		private void CALLAZA_m_StornoPohybu()
		{
			string callaza_attr_sErrorMessage = "";

			string callaza_attr_sSqlSource = "";

			bool callaza_attr_bStorno = false;

			try
			{
				// A reversal needs a posted record, a passing date check and a '0' from the
				// reversal template. Each failed condition shows its own message.
				if (CALLAZA_m_JeZauctovanieObstaranie(out callaza_attr_sErrorMessage, "--"))
				{
					if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_attr_sErrorMessage))
					{
						callaza_attr_sSqlSource = callaza_i_sDM_SelectStornoPohybZaradenie.Replace(
							"callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

						callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace(
							"callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

						if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_attr_sSqlSource) == "0")
						{
							if (CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value != "A")
							{
								// For any method other than 'A', the CALLAZA_FDPUC dialog is
								// opened in reversal mode, but only if the user may create journal
								// entries. The finally block lifts the freeze again, because
								// callaza_attr_bStorno stays false on this path.
								if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
								{
									CALLAZA_p_SboForm.Freeze(true);

									// The dialog is kept in callaza_i_clsFDPUC, and its
									// CALLAZA_p_Storno is set only after it has been created.
									callaza_i_clsFDPUC = (CALLAZA_FDPUC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);

									callaza_i_clsFDPUC.CALLAZA_p_Storno = true;
								}
							}
							else
							{
								// For method 'A' no dialog opens. After a yes/no confirmation
								// whose default is the second button, the record is copied and
								// then deleted inside one transaction.
								callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
									CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
									base.CALLAZA_p_FormName,
									"CALLAZA_m_StornoPohybu_04");

								if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2,
									CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
								{
									// nastav prislusnu transakiu
									CALLAZA_p_SboCompany.StartTransaction();

									if (CALLAZA_m_KopirujDoStornovanych(
										CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),
										CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
									{
										CALLAZA_m_DeleteObstaranieDM(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value),
											CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

										// On a delete error the method returns, and the finally
										// block rolls back the copy as well.
										if (callaza_i_bChybaZapisu)
										{
											return;
										}

										if (CALLAZA_p_ParentFormFDPDM != null)
										{
											CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
										}
										else if (CALLAZA_p_ParentFormFDPPM != null)
										{
											CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
										}

										// The form is closed before the commit.
										// callaza_attr_bStorno then keeps the finally block from
										// touching the closed form.
										CALLAZA_p_SboForm.Close();

										callaza_attr_bStorno = true;

										CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
									}
								}
							}
						}
						else
						{
							callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
								CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
								base.CALLAZA_p_FormName,
								"CALLAZA_m_StornoPohybu_01");

							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
						}
					}
					else
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_sErrorMessage);
					}
				}
				else
				{
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
						CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
						base.CALLAZA_p_FormName,
						"CALLAZA_m_StornoPohybu_03");

					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
				}
			}
			catch (Exception exc)
			{
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu" + " :: " + exc.Message);
			}
			finally
			{
				if (CALLAZA_p_SboCompany.InTransaction)
				{
					CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
				}

				if (!callaza_attr_bStorno)
				{
					CALLAZA_p_SboForm.Freeze(false);

					CALLAZA_p_SboForm.Update();
				}
			}
		}

		/// <summary>
		/// CALLAZA_m_OvereniePlatnostiDatumu
		/// </summary>
		private bool CALLAZA_m_OvereniePlatnostiDatumu(out string callaza_a_sErrorMessage)
		{
			bool callaza_attr_bRetVal = false;

			string callaza_attr_sSqlSource = "";

			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			try
			{
				string callaza_attr_sDatumPohybu = CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;

				// The date is passed through CALLAZA_m_EscapeSql before it goes into the template.
				callaza_attr_sSqlSource =
					callaza_i_sDM_SelectOverenieDatumu.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_attr_sDatumPohybu));

				callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);

				// Only '1' returns true. '0' sets a localized message, while no row or any other
				// value returns false with an empty message, which the caller still shows.
				if (callaza_attr_clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					string callaza_attr_sRetVal = callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

					if (callaza_attr_sRetVal == "0")
					{
						callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
							CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
							base.CALLAZA_p_FormName,
							"CALLAZA_m_OvereniePlatnostiDatumu_01");
					}
					else if (callaza_attr_sRetVal == "1")
					{
						callaza_attr_bRetVal = true;
					}
				}
			}
			catch (Exception exc)
			{
				// An exception becomes the message text and a false result instead of being
				// thrown.
				callaza_a_sErrorMessage = base.CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu" + " :: " + exc.Message;
			}
			finally
			{
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}

			return callaza_attr_bRetVal;
		}

		/// <summary>
		/// CALLAZA_m_PridajDoklad
		/// </summary>
		private void CALLAZA_m_PridajDoklad()
		{
			string callaza_attr_sStatus = CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

			// Any non-empty status lets documents be added. An empty status, for a key with no
			// row, shows message _01.
			if (callaza_attr_sStatus != "")
			{
				// The pressed flag and both IDs are set before CALLAZA_FZDOK is created with this
				// form as parent.
				callaza_i_bPressedPridajDoklad = true;

				callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

				callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;

				CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);

				// The parent is refreshed as soon as the creating call returns.
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
				}
			}
			else
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
						CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
						base.CALLAZA_p_FormName,
						"CALLAZA_m_PridajDoklad_01");

				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
			}
		}

		/// <summary>
		/// CALLAZA_m_VymazDoklad
		/// </summary>
		private void CALLAZA_m_VymazDoklad()
		{
			// Does nothing until a document row has been clicked and its identifier stored.
			if (callaza_i_sIdentifikatorMDOK != "")
			{
				// The transaction started here is closed inside CALLAZA_m_RefreshCenaObstarania.
				// Its finally block commits, and its error paths roll back.
				CALLAZA_p_SboCompany.StartTransaction();

				// The delete also fills the price change fields that the 'V' refresh below
				// subtracts, so it must run first.
				CALLAZA_m_DeleteDoklad(
						CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),
						CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));

				// The lists are reloaded before the price is adjusted.
				CALLAZA_m_RefreshDoklady();

				CALLAZA_m_RefreshCenaObstarania("V");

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

		/// <summary>
		/// CALLAZA_m_PorovnajCenu
		/// Porovnanie ceny ako celok
		/// </summary>
		private void CALLAZA_m_PorovnajCenu()
		{
			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			try
			{
				// Any first value other than '0' replaces %par1% in message _01 and is shown. A
				// '0' or no row shows nothing.
				string callaza_attr_sSqlSource = callaza_i_sDM_SelectPorovnanieCeny.Replace(
					"callaza_parameter1", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter2", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

				callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);

				if (callaza_attr_clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					string callaza_attr_sJOField = callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

					if (callaza_attr_sJOField != "0")
					{
						callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
							CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
							base.CALLAZA_p_FormName,
							"CALLAZA_m_PorovnajCenu_01");

						callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_attr_sJOField);

						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
					}
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}
		}

		/// <summary>
		/// CALLAZA_m_RefreshDoklady
		/// </summary>
		public void CALLAZA_m_RefreshDoklady()
		{
			// Both matrices are cleared, but only the document matrix is refilled. The line matrix
			// stays empty until a document row is clicked again.
			if (CALLAZA_p_IDPohyb != "")
			{
				CALLAZA_Matrix callaza_attr_clsMatrixDoklady = null;
				CALLAZA_Matrix callaza_attr_clsMatrixPolozky = null;

				string callaza_attr_sSqlSource = "";

				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					// doklady
					callaza_attr_clsMatrixDoklady = base.CALLAZA_p_Matrixes["CALLAZA_MDOK"];

					// polozky
					callaza_attr_clsMatrixPolozky = base.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

					callaza_attr_sSqlSource =	callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_IDPohyb);
				}
				if (CALLAZA_p_ParentFormFDPPM != null)
				{
					// doklady
					callaza_attr_clsMatrixDoklady = CALLAZA_p_Matrixes["CALLAZA_MPDOK"];

					// polozky
					callaza_attr_clsMatrixPolozky = CALLAZA_p_Matrixes["CALLAZA_MPDOKP"];

					callaza_attr_sSqlSource = callaza_i_sPM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_IDPohyb);
				}

				CALLAZA_p_SboForm.Freeze(true);

				callaza_attr_clsMatrixPolozky.CALLAZA_m_Clear();

				callaza_attr_clsMatrixDoklady.CALLAZA_m_Clear();

				// doklady
				callaza_attr_clsMatrixDoklady.CALLAZA_m_SetMatrixFromDataSupply(callaza_attr_sSqlSource);

				// hlavicka dokladov Obstarania
				if (callaza_attr_clsMatrixDoklady.CALLAZA_p_MatrixUID == "CALLAZA_MDOK")
				{
					CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
				}

				callaza_attr_clsMatrixDoklady.CALLAZA_m_SelectionModeAuto();

				callaza_attr_clsMatrixDoklady.CALLAZA_m_Update();

				CALLAZA_p_SboForm.Freeze(false);
			}
		}

		/// <summary>
		/// CALLAZA_m_RefreshCenaObstarania
		/// </summary>
		public void CALLAZA_m_RefreshCenaObstarania(
				string callaza_a_sZmena)
		{
			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			decimal callaza_attr_dObstaravaciaCena = 0;

			decimal callaza_attr_dObstaravaciaCenaSM = 0;

			try
			{
				// Nothing is recalculated once the record is posted. The price change fields are
				// still reset to zero further down.
				if (!CALLAZA_m_JeZauctovanieObstaranie(out callaza_i_sErrMsg, ""))
				{
					decimal callaza_attr_dKurz = 0;

					// 'P' adds a document's amounts to both prices. 'V' subtracts the amounts
					// saved by CALLAZA_m_DeleteDoklad, clamped at zero. Example for 'V': a price
					// of 1,000 minus 1,200 gives 0, not -200.
					if (callaza_a_sZmena == "P")
					{
						callaza_attr_dObstaravaciaCena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted);

						callaza_attr_dObstaravaciaCenaSM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted);

						if (CALLAZA_p_ParentFormFDPDM != null || CALLAZA_p_ParentFormFDPPM != null)
						{
							// Addition needs a movement ID and a document ID set through
							// CALLAZA_p_IDDokladu. Without them the prices stay as read, and only
							// the rate and the stored values are refreshed.
							if ((CALLAZA_p_IDPohyb != "") && (callaza_i_sIDDokladu != ""))
							{
								string callaza_attr_sSqlSource = callaza_i_sDM_SelectCenaObstarania.Replace(
									"callaza_parameter1", callaza_i_sIDPohyb);

								callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter2", callaza_i_sIDDokladu);

								callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);

								if (callaza_attr_clsDataSupply.CALLAZA_p_Rows.Count > 0)
								{
									// Example: 1,000 on the form plus a document Suma of 250 gives
									// 1,250. The sum is written to both the price item and its
									// cancel copy.
									callaza_attr_dObstaravaciaCena =
										CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted)
										+
										CALLAZA_m_ParseDecimal(callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Suma"].CALLAZA_p_Value);

									CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted = callaza_attr_dObstaravaciaCena.ToString();

									CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueConverted = callaza_attr_dObstaravaciaCena.ToString();

									callaza_attr_dObstaravaciaCenaSM =
										CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted)
										+
										CALLAZA_m_ParseDecimal(callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaSM"].CALLAZA_p_Value);

									CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted = callaza_attr_dObstaravaciaCenaSM.ToString();

									CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_ValueConverted = callaza_attr_dObstaravaciaCenaSM.ToString();
								}
							}
						}

						// Cleared after use, so a repeated 'P' call with no new ID adds nothing.
						CALLAZA_p_IDDokladu = "";
					}
					else if (callaza_a_sZmena == "V")
					{
						callaza_attr_dObstaravaciaCena =
							CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted)
							- callaza_i_dZmenaCenyObstarania;

						if (callaza_attr_dObstaravaciaCena < 0)
						{
							callaza_attr_dObstaravaciaCena = 0;
						}

						CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted = callaza_attr_dObstaravaciaCena.ToString();

						CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueConverted = callaza_attr_dObstaravaciaCena.ToString();

						callaza_attr_dObstaravaciaCenaSM =
							CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted)
							- callaza_i_dZmenaCenyObstaraniaSM;

						if (callaza_attr_dObstaravaciaCenaSM < 0)
						{
							callaza_attr_dObstaravaciaCenaSM = 0;
						}

						CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted = callaza_attr_dObstaravaciaCenaSM.ToString();

						CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_ValueConverted = callaza_attr_dObstaravaciaCenaSM.ToString();
					}

					CALLAZA_m_VypocitajKurz();

					// A zero price after the change shows message _01 but does not stop the
					// update.
					if (callaza_attr_dObstaravaciaCena == 0)
					{
						callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
							CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
							base.CALLAZA_p_FormName,
							"CALLAZA_m_RefreshCenaObstarania_01");

						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
					}

					// Both prices and the rate read back from CALLAZA_EKURZ are queued for the
					// CALLAZA_MEM row.
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("OCM", callaza_i_sUserTableNameForeign, "U_CALLAZA_OCM", callaza_attr_dObstaravaciaCena.ToString());
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("OCMSM", callaza_i_sUserTableNameForeign, "U_CALLAZA_OCMSM", callaza_attr_dObstaravaciaCenaSM.ToString());
					callaza_attr_dKurz = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted);
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("KSM", callaza_i_sUserTableNameForeign, "U_CALLAZA_KSM", callaza_attr_dKurz.ToString());

					CALLAZA_RecordResult callaza_attr_clsRecordResult = null;

					// riesenie 2039
					int iRepeat = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;

					// 'P' updates the asset row once, with no retry and no transaction of its own.
					// Other codes retry on '-2039' as the save does.
					if (callaza_a_sZmena == "P")
					{
						if (CALLAZA_p_ParentFormFDPDM != null)
						{
							callaza_attr_clsRecordResult =
							CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
							callaza_i_sUserTableNameForeign,
							CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok,
							null,
							CALLAZA_p_AdditiveValues);
						}
						else if (CALLAZA_p_ParentFormFDPPM != null)
						{
							callaza_attr_clsRecordResult =
							CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
							callaza_i_sUserTableNameForeign,
							CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok,
							null,
							CALLAZA_p_AdditiveValues);
						}
					}
					else
					{
						while (iRepeat > 0)
						{
							// A transaction is started only when none is open, and only then is
							// the document deleted here. From CALLAZA_m_VymazDoklad a transaction
							// is already open, so the delete is not repeated.
							if (!CALLAZA_p_SboCompany.InTransaction)
							{
								CALLAZA_p_SboCompany.StartTransaction();

								CALLAZA_m_DeleteDoklad(
									CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),
									CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));
							}

							if (CALLAZA_p_ParentFormFDPDM != null)
							{
								callaza_attr_clsRecordResult =
								CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
								callaza_i_sUserTableNameForeign,
								CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok,
								null,
								CALLAZA_p_AdditiveValues);
							}
							else if (CALLAZA_p_ParentFormFDPPM != null)
							{
								callaza_attr_clsRecordResult =
								CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
								callaza_i_sUserTableNameForeign,
								CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok,
								null,
								CALLAZA_p_AdditiveValues);
							}

							if (callaza_attr_clsRecordResult.CALLAZA_p_IsError &&
								callaza_attr_clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
							{
								iRepeat--;
								// Waits grow the same way as in the save: 2 seconds times the
								// number of failed attempts so far.
								System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - iRepeat) * 2000);
							}
							else
							{
								iRepeat = 0;
							}
						}
					}

					CALLAZA_p_AdditiveValues.Clear();

					// A CALLAZA_MEM failure is shown and rolled back, and CALLAZA_MPOH is not
					// touched.
					if (callaza_attr_clsRecordResult.CALLAZA_p_IsError)
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
							base.CALLAZA_p_FormName + ".CALLAZA_m_RefreshCenaObstarania MEM:: " +
							callaza_attr_clsRecordResult.CALLAZA_p_ErrorDescription);

						if (CALLAZA_p_SboCompany.InTransaction)
						{
							CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
						}
					}
					else
					{
						// After the asset row, the record's own sums are written to CALLAZA_MPOH.
						// A failure is shown and rolled back; success is committed.
						CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMA", callaza_i_sUserTableName, "U_CALLAZA_SUMA", callaza_attr_dObstaravaciaCena.ToString());
						CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMSM", callaza_i_sUserTableName, "U_CALLAZA_SUMSM", callaza_attr_dObstaravaciaCenaSM.ToString());

						callaza_attr_clsRecordResult =
						CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
						callaza_i_sUserTableName,
						CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
						null,
						CALLAZA_p_AdditiveValues);

						CALLAZA_p_AdditiveValues.Clear();

						if (callaza_attr_clsRecordResult.CALLAZA_p_IsError)
						{
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
								base.CALLAZA_p_FormName + ".CALLAZA_m_RefreshCenaObstarania MPOH:: " +
								callaza_attr_clsRecordResult.CALLAZA_p_ErrorDescription);

							if (CALLAZA_p_SboCompany.InTransaction)
							{
								CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
							}
						}
						else
						{
							if (CALLAZA_p_SboCompany.InTransaction)
							{
								CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
							}
						}
					}

					// The form is left in update mode after any recalculation.
					CALLAZA_m_ModeUpdate();
				}

				// Reset on every call, posted or not, so a later 'V' never subtracts amounts left
				// over from an earlier delete.
				callaza_i_dZmenaCenyObstarania = 0;
				callaza_i_dZmenaCenyObstaraniaSM = 0;
			}
			catch (Exception exc)
			{
				// An exception rolls back before it is rewrapped, so the commit in the finally
				// block finds no transaction.
				if (CALLAZA_p_SboCompany.InTransaction)
				{
					CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
				}

				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_RefreshCenaObstarania" + " :: " + exc.Message);
			}
			finally
			{
				// The finally block commits any transaction still open. The MEM or MPOH update
				// errors above and the catch block roll back before this point.
				if (CALLAZA_p_SboCompany.InTransaction)
				{
					CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
				}

				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}
		}

		/// <summary>
		/// CALLAZA_m_TestDatumCena
		/// </summary>
		private bool CALLAZA_m_TestDatumCena(
				string callaza_a_sDatumObstarania,
				string callaza_a_sObstaravaciaCena,
				out string callaza_a_sErrorMessage)
		{
			callaza_a_sErrorMessage = "";

			string sDatumPartnerskehoDokladu = "";

			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			bool callaza_attr_bRetVal = false;

			string callaza_attr_sSposobObstarania = CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value;

			try
			{
				// The branch depends on whether the document matrix for the current parent has any
				// rows.
				int iCount = 0;

				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					iCount = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.RowCount;
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					iCount = CALLAZA_p_Matrixes["CALLAZA_MPDOK"].CALLAZA_p_SboMatrix.RowCount;
				}

				if (iCount > 0)
				{
					// With documents, the oldest document date must equal the record date,
					// compared as text. A mismatch sets message _01, but the price checks below
					// can still make the result true, and the caller then asks for confirmation.
					string callaza_attr_sSqlSource = callaza_i_sDM_SelectDatumNajstarsiehoDokladu.Replace(
						"callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

					callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);
	
					if (callaza_attr_clsDataSupply.CALLAZA_p_Rows.Count > 0)
					{
						sDatumPartnerskehoDokladu = callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

						if (sDatumPartnerskehoDokladu == callaza_a_sDatumObstarania)
						{
							callaza_attr_bRetVal = true;
						}
						else
						{
							callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
								CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
								base.CALLAZA_p_FormName,
								"CALLAZA_m_TestDatumCena_01");
						}
					}

					// Example with tracking on: a price of 500 and a second price of 0 append
					// message _02 and leave the result as the date check set it.
					if (CALLAZA_m_ParseDecimal(callaza_a_sObstaravaciaCena) > 0)
					{
						if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
						{
							if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted) > 0)
							{
								callaza_attr_bRetVal = true;
							}
							else
							{
								callaza_a_sErrorMessage = callaza_a_sErrorMessage + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
								CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
								base.CALLAZA_p_FormName,
								"CALLAZA_m_TestDatumCena_02");
							}
						}
						else
						{
							callaza_attr_bRetVal = true;
						}
					}
					else
					{
							callaza_a_sErrorMessage = callaza_a_sErrorMessage + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
							CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
							base.CALLAZA_p_FormName,
							"CALLAZA_m_TestDatumCena_02");
					}

				}
				else
				{

					// Without documents, every path ends with true; only the messages differ. A
					// missing price or second price adds _03, and an empty date adds _04, so the
					// caller asks for confirmation.
					if (CALLAZA_m_ParseDecimal(callaza_a_sObstaravaciaCena) > 0)
					{
						if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
						{
							if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted) > 0)
							{
								callaza_attr_bRetVal = true;
							}
							else
							{
								callaza_a_sErrorMessage = callaza_a_sErrorMessage + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
								CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
								base.CALLAZA_p_FormName,
								"CALLAZA_m_TestDatumCena_03");
							}
						}
						else
						{
							callaza_attr_bRetVal = true;
						}
					}
					else
					{
						callaza_attr_bRetVal = true;

							// Here the message is assigned rather than appended.
							callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
						CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
						base.CALLAZA_p_FormName,
							"CALLAZA_m_TestDatumCena_03");
					}

					if (callaza_a_sDatumObstarania != "")
					{
						callaza_attr_bRetVal = true;
					}
					else
					{
						callaza_attr_bRetVal = true;

						callaza_a_sErrorMessage = callaza_a_sErrorMessage + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
						CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
						base.CALLAZA_p_FormName,
						"CALLAZA_m_TestDatumCena_04");
					}
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}

			return callaza_attr_bRetVal;
		}

		/// <summary>
		/// CALLAZA_m_ExistPohybZaradenie
		/// </summary>
		private bool CALLAZA_m_ExistPohybZaradenie()
		{
			bool callaza_attr_bRetVal = false;

			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			try
			{
				// Queries the template read from entry 9 with the asset key. Any first value other
				// than '0' counts as existing.
				string callaza_attr_sSqlSource = callaza_i_sDM_SelectAktivaciaZaradenia.Replace(
					"callaza_parameter", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

				callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(
					callaza_attr_sSqlSource);

				if (callaza_attr_clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
					{
						callaza_attr_bRetVal = true;
					}
				}
			}
			catch (Exception exc)
			{
				// Errors are shown and false is returned, so a failed query reads as nothing
				// existing.
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
					base.CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybZaradenie: " +
					exc.Message);
			}
			finally
			{
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}

			return callaza_attr_bRetVal;
		}

		/// <summary>
		/// CALLAZA_m_ExistZauctovaneZaradenie
		/// </summary>
		private bool CALLAZA_m_ExistZauctovaneZaradenie()
		{
			bool callaza_attr_bRetVal = false;

			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			try
			{
				string callaza_attr_sSqlSource = "";

				// Uses the parent's asset ID rather than this form's foreign key. With no parent
				// set, the query text stays empty.
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					callaza_attr_sSqlSource = callaza_i_sDM_SelectZauctovaneZaradenie.Replace(
						"callaza_parameter", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					callaza_attr_sSqlSource = callaza_i_sDM_SelectZauctovaneZaradenie.Replace(
						"callaza_parameter", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
				}

				callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);

				if (callaza_attr_clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					// Only exactly '1' counts as true. '2', or any other value, returns false.
					if (callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
					{
						callaza_attr_bRetVal = true;
					}
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}

			return callaza_attr_bRetVal;
		}

		/// <summary>
		/// CALLAZA_m_HandleSposobObstarania
		/// </summary>
		private void CALLAZA_m_HandleSposobObstarania()
		{
			try
			{
				CALLAZA_p_SboForm.Freeze(true);

				// 'A' drops the mandatory accounts, disables the account and posting buttons and
				// enables the document buttons. Any other value, including empty, does the
				// reverse.
				if (CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value == "A")
				{
					CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
					CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;

					CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);

					CALLAZA_m_SwitchItemEnable("CALLAZA_BPD", true);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BVD", true);
				}
				else
				{
					CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
					CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;

					CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", true);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", true);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", true);

					CALLAZA_m_SwitchItemEnable("CALLAZA_BPD", false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BVD", false);
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				// The form is unfrozen and redrawn even when a switch throws.
				CALLAZA_p_SboForm.Freeze(false);
				CALLAZA_p_SboForm.Update();
			}
		}

		/// <summary>
		/// CALLAZA_m_UctyMandatory
		/// </summary>
		private void CALLAZA_m_UctyMandatory(bool callaza_a_bMandatory)
		{
			try
			{
				string callaza_attr_sObstCena = CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;

				// Called with false before the mandatory test and with true afterwards. False
				// clears the mandatory flags only for a zero price; true restores them only for
				// methods other than 'A'. False with a non-zero price changes nothing.
				if (!callaza_a_bMandatory & CALLAZA_m_ParseDecimal(callaza_attr_sObstCena) == 0)
				{
					CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
					CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
				}
				else if (callaza_a_bMandatory && CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value != "A")
				{
					CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
					CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// CALLAZA_m_HandleComboCSOM
		/// </summary>
		private void CALLAZA_m_HandleComboCSOM(SAPbouiCOM.ItemEvent pVal)
		{
			if (pVal.ItemChanged)
			{
				// A new method clears both account items and sets CALLAZA_HPZAU to 'N' before the
				// buttons and mandatory flags are reconfigured.
				CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;
				CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = string.Empty;
				CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "N";

				CALLAZA_m_HandleSposobObstarania();
			}
		}

		/// <summary>
		/// CALLAZA_m_HandleObstCeny
		/// </summary>
		private void CALLAZA_m_HandleObstCeny()
		{
			try
			{
				// for canceling
				CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_Value;
				// Flagged changed so the copied value is written with the next save.
				CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueChanged = true;

				// for canceling
				CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_Value;
				CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_ValueChanged = true;
			}
			catch (Exception exc)
			{
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_HandleObstCeny" + " :: " + exc.Message);
			}
		}

		/// <summary>
		/// CALLAZA_m_VypocitajKurz
		/// </summary>
		private void CALLAZA_m_VypocitajKurz()
		{
			try
			{
				decimal callaza_attr_dObstaravaciaCena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted);
				decimal callaza_attr_dObstaravaciaCenaSM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted);

				decimal callaza_attr_dKurz = 0;

				// The rate is the local price divided by the second price, rounded with the admin
				// rate accuracy. A zero second price leaves the rate at 0 instead of dividing.
				// Example: 1,000 / 3 is about 333.33 before rounding.
				if (callaza_attr_dObstaravaciaCenaSM != 0)
				{
					callaza_attr_dKurz = callaza_attr_dObstaravaciaCena / callaza_attr_dObstaravaciaCenaSM;

					callaza_attr_dKurz = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_attr_dKurz, callaza_i_iRateAccuracy);
				}

				CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted = callaza_attr_dKurz.ToString();
			}
			catch (Exception exc)
			{
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_VypocitajKurz" + " :: " + exc.Message);
			}
		}

		/// <summary>
		/// CALLAZA_m_HandleUctovnictvo
		/// </summary>
		private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
		{
			// An empty method blocks account selection with message _01. Otherwise the matching
			// pressed flag is set before CALLAZA_FZUO is created with this form as parent.
			if (CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value != string.Empty)
			{
				switch (callaza_a_sItemUID)
				{
					case ("CALLAZA_BMD"):
						callaza_i_bPressed_ObstaranieUctujMD = true;
						break;

					case ("CALLAZA_BDAL"):
						callaza_i_bPressed_ObstaranieUctujDAL = true;
						break;
				}

				CALLAZA_p_SboForm.Freeze(true);

				CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);

				CALLAZA_p_SboForm.Freeze(false);
			}
			else
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
					CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
					base.CALLAZA_p_FormName,
					"CALLAZA_m_HandleUctovnictvo_01");

				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
			}
		}

		/// <summary>
		/// CALLAZA_m_SetItemsEnableZauctovane
		/// </summary>
		private void CALLAZA_m_SetItemsEnableZauctovane()
		{
			// Acts only on a record flagged 'Y'. The posting and account buttons are always
			// disabled. The date, method, CALLAZA_CDRM and price items are locked too, unless the
			// method is 'A' and CALLAZA_m_ExistZauctovaneZaradenie is false.
			if (CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
			{
				if (CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value != "A" || CALLAZA_m_ExistZauctovaneZaradenie())
				{
					CALLAZA_m_SwitchItemEnable("CALLAZA_EDOM", false);

					CALLAZA_m_SwitchItemEnable("CALLAZA_CSOM", false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_CDRM", false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_EOCM", false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_EOCSM", false);
				}	
				
				CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
				CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
				CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
			}
		}

		#region CALLAZA_m_SpracujZauctovanie
		/// <summary>
		/// CALLAZA_m_SpracujZauctovanie
		/// </summary>
		public bool CALLAZA_m_SpracujZauctovanie(
						bool callaza_a_bCostingCodeMD,
						bool callaza_a_bCostingCodeDAL,
						bool callaza_a_bProjectCodeMD,
						bool callaza_a_bProjectCodeDAL,
						string callaza_a_sRef1,
						bool callaza_a_bStorno,
						int callaza_a_iSeries, // JE documents series number
						string callaza_a_sDatum, // posting date
						string callaza_a_sRef3)
		{
			bool callaza_attr_bRetVal = false;

			try
			{
				// The accounts are resolved before the transaction starts, so a failed resolution
				// opens none and only shows its message.
				if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
				{
					// One transaction covers the journal entry, the flag updates and, for a
					// reversal, the copy and the delete. The finally block rolls back whatever was
					// not committed.
					CALLAZA_p_SboCompany.StartTransaction();

					// Cleared so an error flag left by an earlier call does not stop this one.
					callaza_i_bChybaZapisu = false;

					callaza_i_sObstaravaciaCena = CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;

					// u CIN je mozne aj nulove obstaranie
					if (CALLAZA_m_ParseDecimal(callaza_i_sObstaravaciaCena) != 0)
					{
						// The entry fills callaza_i_sInternyDoklad. With a zero price no entry is
						// made, and the number keeps its previous value, which is empty after any
						// earlier flag update.
						CALLAZA_m_ZauctujJournalEntries(
							callaza_a_bCostingCodeMD,
							callaza_a_bCostingCodeDAL,
							callaza_a_bProjectCodeMD,
							callaza_a_bProjectCodeDAL,
							callaza_a_sRef1,
							callaza_a_bStorno,
							callaza_a_iSeries,
							ref callaza_a_sDatum,
							ref callaza_a_sRef3);
					}

					if (!callaza_a_bStorno)
					{
						// CALLAZA_p_Riesenie2039 picks the direct SQL update, which leaves
						// callaza_i_bChybaZapisu unchanged. Otherwise the record update runs,
						// which sets that flag.
						if (CALLAZA_p_AddOn.CALLAZA_p_Riesenie2039)
						{
							// update pohybu
							CALLAZA_m_UpdatePriznakZauctovania();
						}
						else
						{
							CALLAZA_m_NastavPriznakZauctovania();
						}

						if (callaza_i_bChybaZapisu)
						{
							// Returning here leaves the open transaction for the finally block to
							// roll back, so the journal entry is undone as well.
							return callaza_attr_bRetVal;
						}

						// The lock template runs after the flag update and before the commit.
						CALLAZA_m_UpdateLockObstaranie();

						if (CALLAZA_p_SboCompany.InTransaction)
						{
							CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
						}

						callaza_attr_bRetVal = true;

						// The form state changes only after the commit: the flag item, the locked
						// controls and OK mode.
						CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";

						CALLAZA_m_SetItemsEnableZauctovane();

						CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

						if (CALLAZA_p_ParentFormFDPDM != null)
						{
							// Zmena statusu na Zauctovane
							CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
						}
						else if (CALLAZA_p_ParentFormFDPPM != null)
						{
							// Zmena statusu na Zauctovane
							CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
						}
					}
					else
					{
						// A reversal posts the negated entry, then copies and deletes the record
						// in the same transaction, and closes the form after the commit. A failed
						// copy returns false, and the finally block rolls everything back.
						if (CALLAZA_m_KopirujDoStornovanych(
							CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),
							CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
						{
							CALLAZA_m_DeleteObstaranieDM(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value),
								CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

							if (callaza_i_bChybaZapisu)
							{
								return callaza_attr_bRetVal;
							}

							if (CALLAZA_p_SboCompany.InTransaction)
							{
								CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
							}

							callaza_attr_bRetVal = true;

							if (CALLAZA_p_ParentFormFDPDM != null)
							{
								CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
							}
							else if (CALLAZA_p_ParentFormFDPPM != null)
							{
								CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
							}

							CALLAZA_p_SboForm.Close();
						}
					}
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
				}
			}
			catch (Exception exc)
			{
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie" + " :: " + exc.Message);
			}
			finally
			{
				if (CALLAZA_p_SboCompany.InTransaction)
				{
					CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
				}
			}

			return callaza_attr_bRetVal;
		}
		#endregion

		/// <summary>
		/// CALLAZA_m_ZauctujPohyb
		/// </summary>
		private void CALLAZA_m_ZauctujPohyb()
		{
			string callaza_attr_sErrMsg = "";

			try
			{
				CALLAZA_p_Items["CALLAZA_TPOZN"].CALLAZA_m_Click();

				CALLAZA_p_SboForm.Freeze(true);

				// The posting dialog opens only when a record exists for the asset and it is not
				// yet posted. The add-on must also not combine second-currency tracking with
				// blocked system-currency editing, and the user must be allowed to add journal
				// entries.
				if (CALLAZA_m_ExistPohybObstaranie(out callaza_attr_sErrMsg))
				{
					if (!CALLAZA_m_JeZauctovanieObstaranie(out callaza_attr_sErrMsg, "--"))
					{
						if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
						{
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
								CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
								CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
								base.CALLAZA_p_FormName,
								"CALLAZA_m_ZauctujPohyb_01"));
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
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_sErrMsg);
					}
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_attr_sErrMsg);
				}
			}
			catch (Exception exc)
			{
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb" + " :: " + exc.Message);
			}
			finally
			{
				// The form is unfrozen and redrawn whether or not a check failed or threw.
				CALLAZA_p_SboForm.Freeze(false);
				CALLAZA_p_SboForm.Update();
			}
		}

		/// <summary>
		/// CALLAZA_m_UpdateLockObstaranie
		/// </summary>
		private void CALLAZA_m_UpdateLockObstaranie()
		{
			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			try
			{
				// The update is run through the data-supply query call and its result is
				// discarded; the supply is only disposed.
				string callaza_attr_sSqlSource = callaza_i_sDM_UpdateLockObstaranie.Replace(
					"callaza_parameter", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

				callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}
		}

		/// <summary>
		/// CALLAZA_m_NastavPriznakZauctovania
		/// </summary>
		private void CALLAZA_m_NastavPriznakZauctovania()
		{
			CALLAZA_RecordResult callaza_attr_clsRecordResult = null;

			// Posted 'Y', lock 'Y' and the internal document number are written to CALLAZA_MPOH in
			// one record update. The number is then cleared.
			CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");

			CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");

			CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName, "U_CALLAZA_IDOK", callaza_i_sInternyDoklad);

			callaza_attr_clsRecordResult =
			CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
				callaza_i_sUserTableName,
				CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
				null,
				CALLAZA_p_AdditiveValues);

			CALLAZA_p_AdditiveValues.Clear();

			callaza_i_sInternyDoklad = "";

			// This error flag is what CALLAZA_m_SpracujZauctovanie checks before it commits.
			callaza_i_bChybaZapisu = callaza_attr_clsRecordResult.CALLAZA_p_IsError;

			if (callaza_attr_clsRecordResult.CALLAZA_p_IsError)
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
					base.CALLAZA_p_FormName + ".CALLAZA_m_NastavPriznakZauctovania MPOH:: " +
					callaza_attr_clsRecordResult.CALLAZA_p_ErrorDescription);
			}
		}

		/// <summary>
		/// CALLAZA_m_UpdatePriznakZauctovania
		/// </summary>
		private void CALLAZA_m_UpdatePriznakZauctovania()
		{
			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			try
			{
				string callaza_attr_sSqlSource = callaza_i_sDM_UpdatePriznakZauctovania.Replace(
					"callaza_parameter1", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

				// Fills the record key and the internal document number into the template, then
				// clears the number once the query has run.
				callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter2", callaza_i_sInternyDoklad);

				callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);

				callaza_i_sInternyDoklad = "";
			}
			catch (Exception exc)
			{
				// Unlike the other wrappers, this message carries no form name.
				throw new Exception("CALLAZA_m_UpdatePriznakZauctovania" + " :: " + exc.Message);
			}
			finally
			{
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}
		}

		/// <summary>
		/// CALLAZA_m_ZauctujJournalEntries
		/// </summary>
		private void CALLAZA_m_ZauctujJournalEntries(
				bool callaza_a_bCostingCodeMD,
				bool callaza_a_bCostingCodeDAL,
				bool callaza_a_bProjectCodeMD,
				bool callaza_a_bProjectCodeDAL,
				string callaza_a_sRef1,
				bool callaza_a_bStorno,
				int callaza_a_iSeries, // JE documents series number
				ref string callaza_a_sDatum, // posting date
				ref string callaza_a_sRef3)
		{
			// A new internal document number is fetched with flag 'I', set in the constructor. It
			// is used as Reference2 on both lines and on the header.
			callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(
					callaza_i_sMajetok_Flag);

			string sMemoStorno = "";
			// The prices are parsed as double for the entry. A reversal negates both, so a price
			// of 1,200 posts -1,200 on the debit and on the credit line.
			double dObstarCena = CALLAZA_m_ParseDouble(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted);
			double dObstarCenaSM = CALLAZA_m_ParseDouble(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted);

			if (callaza_a_bStorno)	// JE je stornujuca, cena je zaporna
			{
				dObstarCena = -1 * dObstarCena;
				dObstarCenaSM = -1 * dObstarCenaSM;
				sMemoStorno = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
					base.CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01");
			}

			// create line for debet account
			CALLAZA_JournalEntriesLine callaza_attr_clsJournalEntriesLineDebit =
				new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);

			// The debit goes to the resolved CALLAZA_EMD1 account with CALLAZA_EDAL1 as contra
			// account; the credit line mirrors this.
			callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_ShortName = CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;

			callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_ContraAccount = CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;

			callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_Debit = dObstarCena;

			// System-currency amounts are set only with second-currency tracking on; otherwise
			// these properties are not set.
			if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
			{
				callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_DebitSys = dObstarCenaSM;
			}

			// Under FDPDM all five costing codes come from the parent's CALLAZA_EKST1 to
			// CALLAZA_EKST5. Under FDPPM only the first is set, from CALLAZA_CKST. Without the
			// flag all five are set empty.
			if (callaza_a_bCostingCodeMD)
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					// calculate costing codes for debit
					callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
					callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode2 =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
					callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode3 =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
					callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode4 =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
					callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode5 =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode =
						CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
				}
			}
			else
			{
				callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode = "";
				callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode2 = "";
				callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode3 = "";
				callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode4 = "";
				callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode5 = "";
			}

			// The project code comes from the parent's CALLAZA_EPRJ item when requested, and is
			// set empty otherwise.
			if (callaza_a_bProjectCodeMD)
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					// calculate project code for debit
					callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_ProjectCode =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_ProjectCode =
						CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
				}
			}
			else
			{
				callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_ProjectCode = "";
			}

			callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_Reference1 = callaza_a_sRef1;

			callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

			callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

			// The memo is the reversal prefix, which is empty unless reversing, then the default
			// memo, then the CALLAZA_EIC value.
			callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_LineMemo = sMemoStorno + callaza_i_sMemoJE
				+ CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

			// Branch IDs come from the parent's CALLAZA_CBPL, and only when branches are enabled.
			if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					callaza_attr_clsJournalEntriesLineDebit.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
				}
			}

			// create line for credit account
			CALLAZA_JournalEntriesLine callaza_attr_clsJournalEntriesLineCredit =
				new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);

			callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_ShortName = CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;

			callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_ContraAccount = CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;

			// The credit line carries the same amount as the debit, so the two-line entry
			// balances.
			callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_Credit = dObstarCena;

			if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
			{
				callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CreditSys = dObstarCenaSM;
			}

			// CC pre kredi polozku
			if (callaza_a_bCostingCodeDAL)
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
					callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode2 =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
					callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode3 =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
					callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode4 =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
					callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode5 =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode =
						CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
				}
			}
			else
			{
				callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode = "";
				callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode2 = "";
				callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode3 = "";
				callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode4 = "";
				callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode5 = "";
			}

			if (callaza_a_bProjectCodeDAL)
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					// calculate project code for credit
					callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode =
						CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
				}
			}
			else
			{
				callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode = "";
			}

			callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_Reference1 = callaza_a_sRef1;

			callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

			callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

			callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_LineMemo = sMemoStorno + callaza_i_sMemoJE
				+ CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

			if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					callaza_attr_clsJournalEntriesLineCredit.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
				}
			}

			CALLAZA_JournalEntries callaza_attr_clsJournalEntries =
				new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);

			// The reference and tax dates both take the posting date passed in. Series 0 sets no
			// series.
			callaza_attr_clsJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);

			callaza_attr_clsJournalEntries.CALLAZA_p_TaxDate = callaza_attr_clsJournalEntries.CALLAZA_p_ReferenceDate;

			if (callaza_a_iSeries != 0)
			{
				callaza_attr_clsJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
			}

			callaza_attr_clsJournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

			// The header project is set when either line requested a project code.
			if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					callaza_attr_clsJournalEntries.CALLAZA_p_ProjectCode =
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					callaza_attr_clsJournalEntries.CALLAZA_p_ProjectCode =
						CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
				}
			}
			else
			{
				callaza_attr_clsJournalEntries.CALLAZA_p_ProjectCode = "";
			}

			callaza_attr_clsJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;

			callaza_attr_clsJournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;

			callaza_attr_clsJournalEntries.CALLAZA_p_Memo = sMemoStorno + callaza_i_sMemoJE
				+ CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

			// The debit line is added first, then the credit line, and the entry is then added
			// through its own CALLAZA_m_JournalEntriesAdd.
			callaza_attr_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_attr_clsJournalEntriesLineDebit);

			callaza_attr_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_attr_clsJournalEntriesLineCredit);

			callaza_attr_clsJournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_attr_clsJournalEntries);
		}

		/// <summary>
		/// CALLAZA_m_ExistPohybObstaranie
		/// </summary>
		private bool CALLAZA_m_ExistPohybObstaranie(out string callaza_a_sErrorMessage)
		{
			bool callaza_attr_bRetVal = false;

			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			try
			{
				string callaza_attr_sSqlSource = callaza_i_sDM_SelectKontrolaObstarania.Replace(
					"callaza_parameter", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

				callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);

				// No row returns false with an empty message, which the caller still shows.
				if (callaza_attr_clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
					{
						callaza_attr_bRetVal = true;
					}
					else
					{
						callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
							CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
							base.CALLAZA_p_FormName,
							"CALLAZA_m_ExistPohybObstaranie_01");
					}
				}
			}
			catch (Exception exc)
			{
				callaza_a_sErrorMessage = base.CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybObstaranie: " + exc.Message;
			}
			finally
			{
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}

			return callaza_attr_bRetVal;
		}

		/// <summary>
		/// CALLAZA_m_JeZauctovanieObstaranie
		/// </summary>
		private bool CALLAZA_m_JeZauctovanieObstaranie(
				out string callaza_a_sErrorMessage,
				string callaza_a_sParameter2)
		{
			// Starts true, and only a first value of '0' makes it false. No row, or a query error,
			// therefore also counts as posted.
			bool callaza_attr_bRetVal = true;

			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply callaza_attr_clsDataSupply = null;

			try
			{
				string callaza_attr_sSqlSource = callaza_i_sDM_SelectKontrolaZauctovaniaObstarania.Replace(
					"callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

				// Callers pass '--' or an empty string for the second placeholder.
				callaza_attr_sSqlSource = callaza_attr_sSqlSource.Replace("callaza_parameter2", callaza_a_sParameter2);

				callaza_attr_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_attr_sSqlSource);

				if (callaza_attr_clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (callaza_attr_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
					{
						callaza_attr_bRetVal = false;
					}
					else
					{
						callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
							CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
							base.CALLAZA_p_FormName,
							"CALLAZA_m_JeZauctovanieObstaranie_01");
					}
				}
			}
			catch (Exception exc)
			{
				callaza_a_sErrorMessage = base.CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieObstaranie" + " :: " + exc.Message;
			}
			finally
			{
				if (callaza_attr_clsDataSupply != null)
				{
					callaza_attr_clsDataSupply.Dispose();
				}
			}

			return callaza_attr_bRetVal;
		}

		/// <summary>
		/// CALLAZA_m_NastavenieUctov
		/// </summary>
		private bool CALLAZA_m_NastavenieUctov(
				out string callaza_a_sErrorMessage)
		{
			bool callaza_attr_bRetVal = false;

			callaza_a_sErrorMessage = "";

			// Pairs each resolved account item with its source: CALLAZA_EMD1 from CALLAZA_EMD, and
			// CALLAZA_EDAL1 from CALLAZA_EDAL. Length / 2 gives the 2 rows of this 2-column array.
			string[,] callaza_attr_aUcty = new string[,] {{"CALLAZA_EMD1", "CALLAZA_EMD"},
														{"CALLAZA_EDAL1","CALLAZA_EDAL"}};

			Hashtable callaza_attr_clsHashtable = new Hashtable();

			try
			{
				for (int i = 0; i < (callaza_attr_aUcty.Length / 2); i++)
				{
					// Resolved items are cleared first, and only mandatory sources are queued.
					// With neither mandatory, the method returns true with both resolved accounts
					// empty.
					CALLAZA_p_Items[callaza_attr_aUcty[i, 0]].CALLAZA_p_Value = "";

					if (CALLAZA_p_Items[callaza_attr_aUcty[i, 1]].CALLAZA_p_Mandatory)
					{
						callaza_attr_clsHashtable.Add(callaza_attr_aUcty[i, 1], "");
					}
				}

				if (callaza_attr_clsHashtable.Count > 0)
				{
					if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
					{
						// The separator placeholder is replaced in the stored template itself.
						// After the first call the placeholder is gone, so later calls keep the
						// first separator.
						callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep",
							 CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);

						string callaza_attr_sSelect = "";
						string callaza_attr_sQuery = "";
						string callaza_attr_sUnion = "";

						for (int j = 0; j < (callaza_attr_aUcty.Length / 2); j++)
						{
							if (callaza_attr_clsHashtable.ContainsKey(callaza_attr_aUcty[j, 1]))
							{
								// Each mandatory account adds one SELECT with its value escaped
								// and its output tagged with the resolved item UID. Example: with
								// both accounts mandatory, two SELECTs are joined by ' UNION '.
								callaza_attr_sQuery = callaza_attr_sUnion + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace(
									"callaza_ItemINValue", CALLAZA_m_EscapeSql(CALLAZA_p_Items[callaza_attr_aUcty[j, 1]].CALLAZA_p_Value));

								callaza_attr_sQuery = callaza_attr_sQuery.Replace("callaza_ItemUIDOut", callaza_attr_aUcty[j, 0]);

								callaza_attr_sSelect += callaza_attr_sQuery;

								callaza_attr_sUnion = " UNION ";
							}
						}

						// vyber vyskladanych uctov
						DataTable callaza_attr_clsDataTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_attr_sSelect);

						if (callaza_attr_clsDataTable != null)
						{
							// Success needs exactly one row per queued account. Any other row
							// count gives message _01 and leaves the resolved items empty.
							if (callaza_attr_clsDataTable.Rows.Count == callaza_attr_clsHashtable.Count)
							{
								for (int i = 0; i < (callaza_attr_aUcty.Length / 2); i++)
								{
									if (callaza_attr_clsHashtable.ContainsKey(callaza_attr_aUcty[i, 1]))
									{
										// Each code is located by the ItemUID column and read from
										// the AcctCode column.
										CALLAZA_p_Items[callaza_attr_aUcty[i, 0]].CALLAZA_p_Value =
											callaza_attr_clsDataTable.Select("ItemUID='" + callaza_attr_aUcty[i, 0] + "'")[0]["AcctCode"].ToString();
									}
								}

								callaza_attr_bRetVal = true;
							}
							else
							{
								callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
									CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
									base.CALLAZA_p_FormName,
									"CALLAZA_m_NastavenieUctov_01");
							}
						}
						else
						{
							callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
								CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
								base.CALLAZA_p_FormName,
								"CALLAZA_m_NastavenieUctov_01");
						}
					}
					else
					{
						// Without segmentation, both resolved items copy their source values,
						// mandatory or not.
						for (int i = 0; i < (callaza_attr_aUcty.Length / 2); i++)
						{
							CALLAZA_p_Items[callaza_attr_aUcty[i, 0]].CALLAZA_p_Value = CALLAZA_p_Items[callaza_attr_aUcty[i, 1]].CALLAZA_p_Value;
						}

						callaza_attr_bRetVal = true;
					}
				}
				else
				{
					callaza_attr_bRetVal = true;
				}
			}
			catch (Exception exc)
			{
				// Exceptions become the message text and a false result instead of being thrown.
				callaza_a_sErrorMessage = base.CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov: " + exc.Message;
			}

			return callaza_attr_bRetVal;
		}

		/// <summary>
		/// CALLAZA_m_EscapeSql
		/// Zdvojenie apostrofov v hodnote vkladanej do SQL
		/// </summary>
		private static string CALLAZA_m_EscapeSql(string callaza_a_sValue)
		{
			// Doubles each apostrophe, so it's becomes it''s; null stays null.
			return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
		}

		/// <summary>
		/// CALLAZA_m_Oznam
		/// Zobraz ozanmovaciu hlasku podla kodu hlasky
		/// </summary>
		private void CALLAZA_m_Oznam(string callaza_a_sMsg)
		{
			try
			{
				// Looks up the localized text by the code passed in, keeps it in the shared error
				// field and shows it.
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
					CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
					base.CALLAZA_p_FormName,
					callaza_a_sMsg);

				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
			}
			catch (Exception exc)
			{
				throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_Oznam" + " :: " + exc.Message);
			}
		}
		#endregion	
	}
}
