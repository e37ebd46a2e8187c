/*
 * Runs a SAP Business One form that edits one CALLAZA_MPOH row linked to an asset row in
 * CALLAZA_MEM. The form is opened from a CALLAZA_FDPDM or CALLAZA_FDPPM parent, which supplies
 * both ids. The constructor finds the parent by exact type name and loads SQL templates whose
 * callaza_parameter placeholders are later filled by string replacement. Load either establishes a
 * new row or reads an existing one with its documents. Buttons then save with retries, attach or
 * remove documents and recompute prices, post or storno a two-line journal entry, or delete the
 * row. Database writes share the AdditiveValues collection, which each writer clears after its
 * RecordUpdate, and multi-step writes run in a company transaction that finally blocks roll back
 * when not committed.
 */
using System;
using System.Collections;

using SAPbouiCOM;
using SAPbobsCOM;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;

using CALLAZA.Base.JournalEntries;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// FDPDMO - Obstaranie Datovej Poloziky Drobneho Majetku
	/// </summary>
	public partial class CALLAZA_FDPDMO : CALLAZA_Form
	{
		#region Constructor

		/// <summary>
		/// The add-on is stored in callaza_i_clsAddOn before the language lookup, the select
		/// loading and the admin query, because CALLAZA_p_AddOn and CALLAZA_p_Bussiness read that
		/// field. Moving the assignment below those calls would dereference null. Every template
		/// starts as an empty string, so a form with an unrecognised parent still holds non-null
		/// queries. Parent resolution runs before the selects are loaded.
		/// </summary>
		public CALLAZA_FDPDMO (CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base (callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			//--ZDROJE(tabulky, polia), ID a nazvy Items a Matrixov
			callaza_i_sMajetok_Flag 		= "I";
			// Holds the number returned by the GetINVCislo procedure during posting.
			// ZauctujJournalEntries places it into the entry references, and
			// NastavPriznakZauctovania writes it to U_CALLAZA_IDOK and then resets it to empty.
			callaza_i_sInternyDoklad 		= "";

			// MPOH holds this form's own row, keyed by the primary key item. MEM is reached
			// through CALLAZA_p_ForeignKeysItems[0] or the parent's asset id, and receives the
			// price and rate totals.
			callaza_i_sUserTableName 		= "CALLAZA_MPOH";
			callaza_i_sUserTableNameForeign = "CALLAZA_MEM";

			callaza_i_sErrMsg = string.Empty;
			callaza_i_sIdentifikatorMDOK	= "";
			
			callaza_i_sIDMajetok  	  		= "";
			callaza_i_sIDPohyb	  			= "";
			callaza_i_sIDDokladu			= "";
			// Defaults to "0", so a parse before the first posting attempt gives zero. The BZP
			// handler and SpracujZauctovanie overwrite it from EOCM.
			callaza_i_sObstaravaciaCena		= "0";

			// Carries the result of the before-action handling of button "1" into the after-action
			// handler, which has no other way to see what AktualizujPohyb returned. It is reset to
			// true on every press.
			callaza_i_bBubbleEvent			= true;

			// 2018-10-24
			callaza_i_aCols = new string [3,5]
			{	{ "CALLAZA_MDOK", 	"Col92", 	"Col93",	"S",  ""},
				{ "CALLAZA_MDOK", 	"Col102", 	"Col103",	"S",  ""},
				{ "CALLAZA_MDOKP",	"Col192",	"Col193",	"S",  ""}
			};

			//--SELECTY
			callaza_i_sDM_SelectObstaranie					= "";
			// These stay empty unless the parent is FDPDM or FDPPM. An empty template still
			// survives Replace and yields an empty query string.
			callaza_i_sDM_SelectSatusObstaranie 			= "";
			callaza_i_sDM_SelectDoklady 					= "";
			callaza_i_sDM_SelectPolozky 					= "";
			callaza_i_sDM_SelectCenaObstarania 				= "";
			callaza_i_sDM_SelectPorovnanieCeny 				= "";
			callaza_i_sDM_SelectDatumNajstarsiehoDokladu 	= "";
			callaza_i_sDM_SelectZauctovaneZaradenie 		= "";
			callaza_i_sDM_SelectAktivaciaZaradenia 			= "";
			callaza_i_sDM_SelectKontrolaObstarania 			= "";
			callaza_i_sDM_SelectKontrolaZauctovaniaObstarania=	"";
			callaza_i_sDM_UpdateLockObstaranie 				= "";
			callaza_i_sDM_SelectStornoPohybZaradenie 		= "";
			callaza_i_sDM_SelectOverenieDatumu 				= "";
			callaza_i_sDM_SelectAcctCodePreSegmentovane		= "";

			callaza_i_sPM_SelectDoklady						= "";
			callaza_i_sPM_SelectPolozky 					= "";

			callaza_i_clsAddOn = callaza_a_clsAddOn;

			// This text goes into both journal lines' memos and the entry header memo. It follows
			// an optional storno prefix and precedes the inventory number.
			callaza_i_sMemoJE						= CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMO_01");

			CALLAZA_m_SettingParentForms ();
			CALLAZA_m_SettingFormSelects ();

			// RateAccuracy is read from company admin data and parsed with int.Parse. An empty or
			// non-numeric value throws FormatException and stops construction. The number is the
			// rounding precision used for the exchange rate in VypocitajKurz.
			string sRateAccuracy = "";
			CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref sRateAccuracy);
			callaza_i_iRateAccuracy = int.Parse(sRateAccuracy);

			// Both settings are forwarded only to PridajKodMenyColumns when a document matrix is
			// filled.
			callaza_i_bDisplayCurrencyontheRight 	= CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
			callaza_i_iAccuracy 					= CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
		}

		/// <summary>
		/// Compares the full runtime type name, so only those two exact classes match and a derived
		/// class would leave both parent fields null. At most one field is set. Nearly every method
		/// branches on which one is non-null, testing FDPDM first.
		/// </summary>
		private void CALLAZA_m_SettingParentForms ()
		{
			if (CALLAZA_p_ParentObject != null)
			{
				string sParentName = CALLAZA_p_ParentObject.GetType().FullName;

				if (sParentName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
					callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
				else if (sParentName == "CALLAZA.MAJETOK.CALLAZA_FDPPM")
					callaza_i_clsFDPPM = (CALLAZA_FDPPM)CALLAZA_p_ParentObject;
			}
		}

		/// <summary>
		/// Templates are fetched by their index in CALLAZA_p_SqlSourceFileName, not by field order;
		/// the price query, for example, is index 13, placed between 5 and 6. Renumbering the XML
		/// therefore needs matching edits here. Both parent types load the same set, including the
		/// PM document queries 17 and 18.
		/// </summary>
		private void CALLAZA_m_SettingFormSelects ()
		{
			if (CALLAZA_p_ParentObject != null)
			{
				string sSelects = CALLAZA_p_ParentObject.GetType().FullName;

				if (sSelects == "CALLAZA.MAJETOK.CALLAZA_FDPDM" || sSelects == "CALLAZA.MAJETOK.CALLAZA_FDPPM")
				{
					callaza_i_sDM_SelectObstaranie 					= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
					callaza_i_sDM_SelectSatusObstaranie 			= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
					callaza_i_sDM_SelectDoklady 					= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
					callaza_i_sDM_SelectPolozky 					= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
					callaza_i_sDM_SelectCenaObstarania 				= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
					callaza_i_sDM_SelectPorovnanieCeny 				= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
					callaza_i_sDM_SelectDatumNajstarsiehoDokladu 	= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
					callaza_i_sDM_SelectZauctovaneZaradenie 		= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
					callaza_i_sDM_SelectAktivaciaZaradenia 			= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
					callaza_i_sDM_SelectKontrolaObstarania 			= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
					callaza_i_sDM_SelectKontrolaZauctovaniaObstarania=   CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
					callaza_i_sDM_UpdateLockObstaranie 				= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
					callaza_i_sDM_SelectStornoPohybZaradenie 		= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
					callaza_i_sDM_SelectOverenieDatumu 				= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
					callaza_i_sDM_SelectAcctCodePreSegmentovane		= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);

					callaza_i_sPM_SelectDoklady 					= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 17);
					callaza_i_sPM_SelectPolozky 					= CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
				}
			}
		}

		#endregion Constructor

		#region Public Property

		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get
			{
				return callaza_i_clsAddOn;
			}
		}

		/// <summary>
		/// Resolved through the add-on on every access rather than cached.
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get
			{
				return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
			}
		}

		public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
		{
			get
			{
				return callaza_i_clsFDPDM;
			}
		}

		public CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
		{
			get
			{
				return callaza_i_clsFDPPM;
			}
		}

		/// <summary>
		/// CALLAZA_m_PridajDoklad sets this to true just before creating CALLAZA_FZDOK with this
		/// form as parent. This class never sets it back to false.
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
		/// PridajDoklad fills this from the foreign key item, together with the movement id, before
		/// CALLAZA_FZDOK is created.
		/// </summary>
		public string CALLAZA_p_IDMajetok
		{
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
		/// Copied from the parent in LoadObstaranie and from the primary key in PridajDoklad.
		/// RefreshDoklady does nothing while it is empty, and the DM branch of the click handler
		/// uses it in the item-lines query.
		/// </summary>
		public string CALLAZA_p_IDPohyb
		{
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
		/// HandleUctovnictvo sets this flag for BMD, and the DAL flag below for BDAL, right before
		/// CALLAZA_FZUO is created. This class only ever sets them to true.
		/// </summary>
		public bool CALLAZA_p_PressedObstaranieUctujMD
		{
			set
			{
				callaza_i_bPressed_ObstaranieUctujMD = value;
			}
            get
			{
				return callaza_i_bPressed_ObstaranieUctujMD;
			}
		}

		public bool CALLAZA_p_PressedObstaranieUctujDAL
		{
			set
			{
				callaza_i_bPressed_ObstaranieUctujDAL = value;
			}
            get
			{
				return callaza_i_bPressed_ObstaranieUctujDAL;
			}
		}

		public string CALLAZA_p_MemoJE
		{
			get
			{
				return callaza_i_sMemoJE;
			}
		}

		/// <summary>
		/// Raw value of the CSOM combo. The value "A" switches the form to the mode where account
		/// fields are optional, posting buttons are off and documents can be attached.
		/// </summary>
		public string callaza_p_sSetSposobObstarania
		{
			get
			{
				return CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value;
			}
		}

		/// <summary>
		/// Write-only. RefreshCenaObstarania in mode "P" needs it to be non-empty to look up the
		/// added document's amounts, and clears it afterwards.
		/// </summary>
		public string CALLAZA_p_IDDokladu
		{
			set
			{
				callaza_i_sIDDokladu = value;
			}
		}

		public string CALLAZA_p_DatumPohybu
		{
			get
			{
				return CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
			}
		}

		#endregion Public Property

		#region Protected Event

		/// <summary>
		/// The form's items are loaded before the base load event runs.
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent ()
		{
			CALLAZA_m_LoadForm();

			base.CALLAZA_m_FormLoadEvent ();
		}

        /// <summary>
        /// A row that was only established, created on load but never saved, is deleted on close so
        /// no empty MPOH row remains. The parent's copy flag is also cleared so its next opening
        /// does not start another copy.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
			if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
			{
				CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

				if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
					CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia = false;
			}

			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

		/// <summary>
		/// Guards the item lookup while the items collection is still empty during form set-up.
		/// </summary>
		protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			if (CALLAZA_p_Items.Count > 0)
				CALLAZA_p_FocusedItem = CALLAZA_p_Items[pVal.ItemUID];

			base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// Handles presses before the platform acts. For button "1" in update mode, a failed
		/// AktualizujPohyb only sets callaza_i_bBubbleEvent to false; the platform event is not
		/// cancelled here. The after-action handler reads the flag and keeps the form in update
		/// mode.
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			callaza_i_bBubbleEvent = true;

			switch (pVal.ItemUID)
			{
				case "1" :
					if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
					{
						if (!CALLAZA_m_AktualizujPohyb())
							callaza_i_bBubbleEvent = false;
					}
					break;

				case "CALLAZA_BVP" :
					CALLAZA_m_VymazPohybObstaranie();	// 26.09.2016
					break;

				case "CALLAZA_BPD" :
					CALLAZA_m_PridajDoklad();
					break;

				case "CALLAZA_BVD" :
					CALLAZA_m_VymazDoklad();
					break;

				case "CALLAZA_BMD" :
				case "CALLAZA_BDAL" :
					// The two account buttons open the account picker form. Switching to update
					// mode afterwards lets button "1" save whatever account values it returns.
					CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
					CALLAZA_m_ModeUpdate();
					break;

				case "CALLAZA_BZP":
					// Posting is allowed only in OK mode. A non-zero price opens the journal
					// dialog through ZauctujPohyb. A zero price skips the dialog and calls
					// SpracujZauctovanie directly with no costing or project codes, empty
					// references, series 0 and the EDOM date; that marks the row posted without
					// creating an entry. Example: EOCM "0" parses to 0 and takes the direct path,
					// while "150" opens the dialog.
					if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
					{
						//--Zauctovanie pohybu
						callaza_i_sObstaravaciaCena = CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;

						if (CALLAZA_m_ParseDecimal(callaza_i_sObstaravaciaCena) != 0)
							CALLAZA_m_ZauctujPohyb();
						else
							CALLAZA_m_SpracujZauctovanie(false,false,false,false,"",false,0,CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_m_ValueDateConverted(true),"");					// 2015-12-15;
					}
					else
						CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");

					break;

				case "CALLAZA_BSP":
					CALLAZA_m_StornoPohybu();
					break;
			}

			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent = true;

			//--Reakcia na Pridanie nového zAIvidenie
			if (pVal.ItemUID == "1")
			{
				// If the form reads OK mode after a failed save, the event is cancelled and update
				// mode is forced, so the user's edits can still be saved. Example: AktualizujPohyb
				// returns false and the mode is OK, so BubbleEvent becomes false and the base
				// handler is skipped.
				if (!callaza_i_bBubbleEvent && pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
				{
					BubbleEvent = false;
					CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
				}

				// Applies after a successful save of a copy under FDPDM. If BZP is disabled (CSOM
				// "A" or already posted), the parent is asked to run CALLAZA_m_AktivujZaradenie.
				// Otherwise only the copy flag is cleared.
				if (callaza_i_bBubbleEvent && CALLAZA_p_ParentFormFDPDM != null)
				{
					if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia && !CALLAZA_p_Items["CALLAZA_BZP"].CALLAZA_p_SboItem.Enabled)
						CALLAZA_p_ParentFormFDPDM.CALLAZA_m_AktivujZaradenie();
					else if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia = false;
				}
			}

			if (BubbleEvent)
				base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// Clicking a document row loads that document's item lines into the detail matrix. Under
		/// FDPDM the identifier comes from MDOK column Col3 and is combined with the movement id.
		/// Under FDPPM it comes from MPDOK column PCol1 and is combined with the parent's asset id.
		/// Either matrix UID triggers this, but the branch follows the parent, not the clicked
		/// matrix.
		/// </summary>
		protected override void CALLAZA_m_CLICK_BeforeActionFALSE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			CALLAZA_Matrix clsMatrix = null;
			string sSelect 		 = "";

			switch (pVal.ItemUID)
			{
				case "CALLAZA_MDOK" :
				case "CALLAZA_MPDOK" :
					clsMatrix = null;

					CALLAZA_p_SboForm.Freeze(true);

					sSelect = "";

					if (CALLAZA_p_ParentFormFDPDM != null)
					{
						clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

						// The identifier is kept in callaza_i_sIdentifikatorMDOK because
						// VymazDoklad later removes exactly the last clicked document. No other
						// method assigns it.
						callaza_i_sIdentifikatorMDOK = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetCellValue("Col3",pVal.Row);

						sSelect = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1",callaza_i_sIdentifikatorMDOK);	// CALLAZA_MDOK.sINTKOD
						sSelect = sSelect.Replace("callaza_parameter2",CALLAZA_p_IDPohyb);
					}
					else if (CALLAZA_p_ParentFormFDPPM != null)
					{
						clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MPDOKP"];

						callaza_i_sIdentifikatorMDOK = CALLAZA_p_Matrixes["CALLAZA_MPDOK"].CALLAZA_m_GetCellValue("PCol1",pVal.Row);

						sSelect = callaza_i_sPM_SelectPolozky.Replace("callaza_parameter1",callaza_i_sIdentifikatorMDOK);	// CALLAZA_MDOK.sINTKOD
						sSelect = sSelect.Replace("callaza_parameter2",CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
					}

					clsMatrix.CALLAZA_m_Clear();
					clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(sSelect);

					// Currency-code columns are added only when MDOK was clicked, even though the
					// lines go into MDOKP.
					if (pVal.ItemUID == "CALLAZA_MDOK")
						CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

					clsMatrix.CALLAZA_m_SelectionModeAuto();
					clsMatrix.CALLAZA_m_Update();

					CALLAZA_p_SboForm.Freeze(false);
					break;
			}

			base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// Marking the item changed puts it into CALLAZA_p_ItemsChanged, which AktualizujPohyb
		/// passes to both RecordUpdate calls. Editing either price mirrors both prices into their
		/// display fields and recalculates the rate, so EKURZ follows the current pair.
		/// </summary>
		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			//--Nastavenie príznaku zmena položky
			CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

			switch (pVal.ItemUID)
			{
                case "CALLAZA_EOCM":
                    if (pVal.ItemChanged)
                    {
						CALLAZA_m_HandleObstCeny();

						CALLAZA_m_VypocitajKurz();
					}
                    break;

                case "CALLAZA_EOCSM":
                    if (pVal.ItemChanged)
					{
						CALLAZA_m_HandleObstCeny();

						CALLAZA_m_VypocitajKurz();
					}
                    break;
			}

			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			// The combo handler runs first and resets the account fields and HPZAU for the new
			// value. The combo itself is then marked changed.
			if (pVal.ItemUID == "CALLAZA_CSOM")
				CALLAZA_m_HandleComboCSOM(pVal);

			//--Nastavenie príznaku zmena položky
			CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

			base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// A link in PCol3 of the MPDOK matrix opens the referenced document. The key passed to
		/// LinkToDocumentsSpec is "60-" followed by the cell value. Any exception is swallowed, and
		/// the base handler always runs from finally.
		/// </summary>
		protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			try
			{
				//--Odkaz na doklad nakupu
				if (pVal.ItemUID == "CALLAZA_MPDOK")
				{
					if (pVal.Row > 0 && pVal.ColUID == "PCol3")
					{
						string sDocNumPerType = "60-" + CALLAZA_p_Matrixes["CALLAZA_MPDOK"].CALLAZA_m_GetCellValue("PCol3",pVal.Row);

						CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(sDocNumPerType);
					}
				}
			}
			catch { }
			finally
			{
				base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
			}
		}
		#endregion Protected Event

		#region Private methods

		private void CALLAZA_m_LoadForm ()
		{
			try
			{
				// All six toolbar icon switches are passed false.
				CALLAZA_m_SwitchToolBarIcons(false,false,false,false,false,false);

				//--Aktivacie
				bool bAktivuj = false;

				// The parent's AktivujPohybObstaranie flag chooses between establishing a new row
				// and showing an existing one. It is reset on the parent right after use, so it
				// acts once and the next opening loads the existing row.
				if (CALLAZA_p_ParentFormFDPDM != null)
					bAktivuj = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybObstaranie;
				else if (CALLAZA_p_ParentFormFDPPM != null)
					bAktivuj = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybObstaranie;

				if (bAktivuj)
				{
					CALLAZA_m_LoadAktivaciaObstaranie();

					if (CALLAZA_p_ParentFormFDPDM != null)
						CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybObstaranie = false;
					else if (CALLAZA_p_ParentFormFDPPM != null)
						CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybObstaranie = false;
				}
				else
				{
					CALLAZA_m_LoadObstaranie();

					// For an existing row, the posted state locks fields, and the CSOM value
					// cannot be changed once it has been saved.
					CALLAZA_m_SetItemsEnableZauctovane();

					CALLAZA_m_SwitchItemEnable("CALLAZA_CSOM",false);
				}

				//--Kontrola MCS evidencia v systemovej mene
				if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
				{
					CALLAZA_p_Items["CALLAZA_LOCSM"].CALLAZA_p_SboItem.Visible  = true;
					CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_SboItem.Visible  = true;
					CALLAZA_p_Items["CALLAZA_EMENAS"].CALLAZA_p_SboItem.Visible = true;
					CALLAZA_p_Items["CALLAZA_EMENAS"].CALLAZA_p_Value            = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
					CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem.Visible  = true;

					// 2018-10-24
					CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 80);
				}
				else
				{
					// 2018-10-24
					CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
				}

				// FDPDM uses pane 1 with MDOK/MDOKP, and FDPPM uses pane 2 with MPDOK/MPDOKP.
				// Under FDPPM the add and remove document buttons are hidden, so documents can
				// only be changed from the FDPDM path.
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

				// OK mode is the baseline. A copy under FDPDM is switched to update mode so that
				// button "1" saves the copied values into the newly established row.
				CALLAZA_m_ModeOk();

				if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
					CALLAZA_m_ModeUpdate();
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + e.Message);
			}
		}

		/// <summary>
		/// Fills the asset id and inventory number from the parent and the currency from the local
		/// currency, then establishes a new MPOH row and stores its key in the primary key item.
		/// When the FDPDM parent is copying, the source row's values are loaded into the items.
		/// Every item mapped to MPOH or MEM is then marked changed so the first save writes all of
		/// them, except EPOH@, whose value DeleteDoklad uses as the movement id. A failed establish
		/// only shows the error.
		/// </summary>
		private void CALLAZA_m_LoadAktivaciaObstaranie ()
		{
			//--Naplnenie klucovych poli vychodzieho formulara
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

			string sKeyFieldValue = "";
			CALLAZA_RecordResult clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sKeyFieldValue);

			if (!clsRecordResult.CALLAZA_p_IsError)
			{
				//--Nastavenie atributu KLUC
				CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sKeyFieldValue;

				//--Kopia pohybu obstarania
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
					{
						string sDM_SelectObstaranieCopy = "";

						// The copy query takes the source movement and asset ids from the parent
						// and gets "--" as parameter3, where the normal load passes an empty
						// string.
						sDM_SelectObstaranieCopy = callaza_i_sDM_SelectObstaranie.Replace("callaza_parameter1",CALLAZA_p_ParentFormFDPDM.CALLAZA_p_KopiaIDPohybObstaranie);
						sDM_SelectObstaranieCopy = sDM_SelectObstaranieCopy.Replace("callaza_parameter2",CALLAZA_p_ParentFormFDPDM.CALLAZA_p_KopiaIDMajetok);
						sDM_SelectObstaranieCopy = sDM_SelectObstaranieCopy.Replace("callaza_parameter3","--");

						CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sDM_SelectObstaranieCopy);

						CALLAZA_m_HandleSposobObstarania();

						foreach (CALLAZA_Item clsItem in CALLAZA_p_Items)
						{
							if (clsItem.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableName) || clsItem.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableNameForeign))
							{
								if (clsItem.CALLAZA_p_ItemUID != "CALLAZA_EPOH@")
									clsItem.CALLAZA_p_ValueChanged = true;
							}
						}
					}
				}
			}
			else
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsRecordResult.CALLAZA_p_ErrorDescription,1,"","","");
			}
		}

		/// <summary>
		/// Takes the movement id from whichever parent exists and fills the items from the movement
		/// query. It then applies the CSOM rules and fills the document matrix for that parent.
		/// Freeze(true) and Freeze(false) must stay paired here, because no finally block releases
		/// the freeze.
		/// </summary>
		private void CALLAZA_m_LoadObstaranie ()
		{
			string sDM_SelectObstaranie = "";

			if (CALLAZA_p_ParentFormFDPDM != null)
			{
				CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;

				sDM_SelectObstaranie = this.callaza_i_sDM_SelectObstaranie.Replace("callaza_parameter1",CALLAZA_p_IDPohyb);
				sDM_SelectObstaranie = sDM_SelectObstaranie.Replace("callaza_parameter2",CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
				sDM_SelectObstaranie = sDM_SelectObstaranie.Replace("callaza_parameter3","");
			}
			else if (CALLAZA_p_ParentFormFDPPM != null)
			{
				CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDPohyb;

				sDM_SelectObstaranie = this.callaza_i_sDM_SelectObstaranie.Replace("callaza_parameter1",CALLAZA_p_IDPohyb);
				sDM_SelectObstaranie = sDM_SelectObstaranie.Replace("callaza_parameter2",CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
				sDM_SelectObstaranie = sDM_SelectObstaranie.Replace("callaza_parameter3","");
			}

			//--CALLAZA_MPOH
			CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sDM_SelectObstaranie);
			CALLAZA_m_HandleSposobObstarania();

			//--Matrix DOKLADY OBSTARANIA;
			CALLAZA_Matrix clsMatrix = null;
			CALLAZA_p_SboForm.Freeze(true);

			string sSelect = "";
			if (CALLAZA_p_ParentFormFDPDM != null)
			{
				clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MDOK"];

				sSelect = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter",CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb);
			}
			else if (CALLAZA_p_ParentFormFDPPM != null)
			{
				clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MPDOK"];

				sSelect = callaza_i_sPM_SelectDoklady.Replace("callaza_parameter",CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDPohyb);
			}
			clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(sSelect);

			if (clsMatrix.CALLAZA_p_MatrixUID == "CALLAZA_MDOK")
				CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

			clsMatrix.CALLAZA_m_SelectionModeAuto();
			clsMatrix.CALLAZA_m_Update();

			CALLAZA_p_SboForm.Freeze(false);
		}

		/// <summary>
		/// Returns the first column of the first row of the status query for the given key, or ""
		/// when no row comes back. PridajDoklad treats "" as a row that is not yet saved. The data
		/// supply is disposed in finally on every path.
		/// </summary>
		private string CALLAZA_m_GetStatusPohybu (string callaza_a_sUserTablePrimaryKey)
		{
			string sStatus = "";
			CALLAZA_DataSupply clsDataSupply = null;

			try
			{
				string sSelect = callaza_i_sDM_SelectSatusObstaranie.Replace("callaza_parameter",callaza_a_sUserTablePrimaryKey);
				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
					sStatus = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + e.Message);
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}

			return sStatus;
		}

		/// <summary>
		/// Procedure names are built as "sp_" + namespace prefix + add-on code + suffix. A
		/// procedure error is shown to the user but not thrown, so callers continue after it.
		/// </summary>
		private void CALLAZA_m_DeleteObstaranieDM (int callaza_a_iPohybID, int callaza_a_iMajetokID)
		{
			try
			{
				ArrayList clsParamList = new ArrayList();
				clsParamList.Add(callaza_a_iPohybID);
				clsParamList.Add(callaza_a_iMajetokID);

				CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteObstaranieDM",clsParamList);
				if (clsResultSP.CALLAZA_p_IsError)
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Before deleting, the document's Suma and SumaSM are read for the movement in EPOH@ and
		/// kept in callaza_i_dZmenaCenyObstarania and its SM twin. RefreshCenaObstarania("V")
		/// subtracts them afterwards, which is why VymazDoklad deletes before refreshing prices. If
		/// the query returns no row, the previous values remain; RefreshCenaObstarania resets them
		/// to zero after each run. The procedure then receives the asset id, "3", the document id
		/// and "".
		/// </summary>
		private void CALLAZA_m_DeleteDoklad (int callaza_a_iMajetokID, int callaza_a_iDokladID)
		{
			CALLAZA_DataSupply clsDataSupply = null;

			try
			{
				string selectgetnewobst = this.callaza_i_sDM_SelectCenaObstarania.Replace("callaza_parameter1",CALLAZA_p_Items["CALLAZA_EPOH@"].CALLAZA_p_Value);	// DPOH
				selectgetnewobst= selectgetnewobst.Replace("callaza_parameter2",callaza_a_iDokladID.ToString());		// Doklad, ktory sa maze

				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(selectgetnewobst);

				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					callaza_i_dZmenaCenyObstarania		= CALLAZA_m_ParseDecimal(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Suma"].CALLAZA_p_Value);
					callaza_i_dZmenaCenyObstaraniaSM	= CALLAZA_m_ParseDecimal(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaSM"].CALLAZA_p_Value);
				}
				
				ArrayList clsParamList = new ArrayList();
				clsParamList.Add(callaza_a_iMajetokID);
				clsParamList.Add("3");
				clsParamList.Add(callaza_a_iDokladID);
				clsParamList.Add("");

				CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku",clsParamList);

				if (clsResultSP.CALLAZA_p_IsError)
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + e.Message);
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}
		}

		/// <summary>
		/// Runs the storno procedure with the asset id, "2", the movement id and the current user
		/// signature. It reports success only when the procedure returned no error. Both callers
		/// delete the row only after a true result, inside their transaction.
		/// </summary>
		private bool CALLAZA_m_KopirujDoStornovanych (int callaza_a_iMajetokID, int callaza_a_iPohybID)
		{
			bool bReturn = false;

			try
			{
				//--Nastavenie parametrov pre SP
				ArrayList clsParamList = new ArrayList();
				clsParamList.Add(callaza_a_iMajetokID);
				clsParamList.Add("2");
				clsParamList.Add(callaza_a_iPohybID);
				clsParamList.Add(CALLAZA_p_SboCompany.UserSignature);

				CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku",clsParamList);
				if (clsResultSP.CALLAZA_p_IsError)
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
				else
					bReturn = true;
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + e.Message);
			}

			return bReturn;
		}

		/// <summary>
		/// Recalculates the asset card through the VypocetNaKarte procedure with the asset id, the
		/// add-on code, an empty third argument and the caller's flag ("Y" from AktualizujPohyb).
		/// Errors are shown, not thrown.
		/// </summary>
		private void CALLAZA_m_VypocetNaKarte (int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
		{
			//--Prepocet pohybov na karte majetku
			try
			{
				CALLAZA_StoredProc clsStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

				ArrayList clsParamList = new ArrayList();
				clsParamList.Add(callaza_a_iMajetokID);
				clsParamList.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
				clsParamList.Add("");
				clsParamList.Add(callaza_a_sPrepocetOdpisov);

				CALLAZA_ResultSP clsResultSP = clsStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte",clsParamList);
				if (clsResultSP.CALLAZA_p_IsError)
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Returns the third column of the first result row of GetINVCislo. When the procedure
		/// fails or returns no rows, the error description is shown and "" is returned; posting
		/// then continues with an empty internal number.
		/// </summary>
		private string CALLAZA_m_GetInventarneCislo (string callaza_a_sDM_Flag)
		{
			string sInventarneCislo = "";

			try
			{
				CALLAZA_StoredProc clsStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

				ArrayList clsParamList = new ArrayList();

				clsParamList.Add(callaza_a_sDM_Flag);

				CALLAZA_ResultSP clsResultSP = clsStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo",clsParamList);

				if (!clsResultSP.CALLAZA_p_IsError && !clsResultSP.CALLAZA_p_IsResultTableNullRows)
				{
					sInventarneCislo = clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
				}
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + e.Message);
			}

			return sInventarneCislo;
		}

		/// <summary>
		/// Runs GetCenyDM for the asset, called right after VypocetNaKarte in AktualizujPohyb.
		/// Errors are only shown.
		/// </summary>
		private void CALLAZA_m_PrepocetCien (string callaza_a_sMajetokID)
		{
			//--Prepocet pohybov na karte majetku
			try
			{
				CALLAZA_StoredProc clsStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

				ArrayList clsParamList = new ArrayList();
				clsParamList.Add(callaza_a_sMajetokID);

				CALLAZA_ResultSP clsResultSP = clsStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetCenyDM",clsParamList);
				if (clsResultSP.CALLAZA_p_IsError)
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Saves the form when button "1" is pressed in update mode; returning false keeps the form
		/// in update mode. The steps run in this order: relax the account requirement for a zero
		/// price, test mandatory items, check the price pair, check date and price against the
		/// documents with an optional confirmation, and resolve the accounts. Then, in one
		/// transaction, it updates MPOH with retries, updates MEM, optionally recalculates the
		/// card, and commits. The finally block rolls back anything uncommitted and restores the
		/// account requirement.
		/// </summary>
		private bool CALLAZA_m_AktualizujPohyb ()
		{
			bool bReturn = true;

			try
			{
				CALLAZA_RecordResult clsRecordResult = null;

				string sErr = "";
				CALLAZA_m_UctyMandatory(false);

				// test na ZP len pri update
				if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErr))
				{
					string sCenaObstaravacia 	= CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;
					string sCenaObstaraviacaSM 	= CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted;
					string sDatumObstarania 	= CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
					// Dashes are removed so the date can be compared as text with the first column
					// of the oldest-document query in TestDatumCena.
					sDatumObstarania			= sDatumObstarania.Replace("-","");

					if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
					{
						// With system-currency tracking, the two prices must be both positive or
						// both zero. Example: EOCM 100 with EOCSM 0 fails here and nothing is
						// written, while 0 and 0 passes.
						if (CALLAZA_m_ParseDecimal(sCenaObstaravacia) > 0 || CALLAZA_m_ParseDecimal(sCenaObstaraviacaSM) > 0)
						{
							if (CALLAZA_m_ParseDecimal(sCenaObstaravacia) <= 0 || CALLAZA_m_ParseDecimal(sCenaObstaraviacaSM) <= 0)
							{
								bReturn = false;
								CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_02"), 1, "", "", "");
								return bReturn;
							}
						}
					}

					if (CALLAZA_m_TestDatumCena(sDatumObstarania, sCenaObstaravacia, out sErr))
					{
						int iResult = 1;

						if (sErr != "")
						{
							callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_01");	// Upozornenie#Sme si vedomí#

							// The resource text ends with two button captions separated by "%".
							// The last segment becomes button 2 and the one before it button 1,
							// and "#" in them becomes "&". Example: "Text%Yes%No" gives the
							// message "Text", sBtn1 "Yes" and sBtn2 "No". The text must contain at
							// least two "%"; otherwise Substring(0, -1) throws. The validation
							// warnings are placed in front of the message.
							string sBtn2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%")+1).Replace("#", "&");
							callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

							string sBtn1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%")+1).Replace("#", "&");
							callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

							callaza_i_sErrMsg = sErr + callaza_i_sErrMsg;

							// MessageBox returns the 1-based number of the pressed button, so only
							// the first caption continues the save. Any other answer returns false
							// without writing.
							iResult = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, sBtn1, sBtn2, "");
						}

						if (iResult == 1)
						{
							if (CALLAZA_m_NastavenieUctov(out sErr))
							{
								// If a transaction is already open, this method works inside it.
								// The transaction is committed only after both updates succeed;
								// otherwise the finally block rolls it back.
								if (!CALLAZA_p_SboCompany.InTransaction)
									CALLAZA_p_SboCompany.StartTransaction();

								// Adds extra column values to the MPOH update. PPOH is always "O".
								// PZAU is "Y" for CSOM "A", "N" when the row is not posted, and
								// left unchanged otherwise. LOCK becomes "N" only while
								// ExistZauctovaneZaradenie is false.
								CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName,  "U_CALLAZA_PPOH", "O");

								if (CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value == "A")
								{
									CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName,  "U_CALLAZA_PZAU", "Y");
								}
								else if (!CALLAZA_m_JeZauctovanieObstaranie(out sErr, "--"))
								{
									CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName,  "U_CALLAZA_PZAU", "N");
								}

								if (!CALLAZA_m_ExistZauctovaneZaradenie())
									CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName,  "U_CALLAZA_LOCK", "N");

								// Pocet opakovani na UPDATE v DB
								// cyklicky opakujeme UPDATE dokym nevyprsia pocet opakovani
								int iRetry = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
								// Repeats the MPOH update only while the error text contains
								// "-2039", waiting longer before each retry. Example with
								// OpakujPar 3: the first failure leaves 2 tries and sleeps 2000
								// ms, and the second sleeps 4000 ms. The third leaves 0, sleeps
								// 6000 ms and ends with the error. Any other result ends the loop
								// at once.
								while (iRetry > 0)
								{
									clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

									if (clsRecordResult.CALLAZA_p_IsError && clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
									{
										// vyskusaj znovu
										iRetry--;

										// pockaj na dalsi pokus
										System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - iRetry)* 2000);
									}
									else
									{
										// zavrieme cyklus
										iRetry = 0;
									}
								}

								// AdditiveValues is shared by every writer on this form. Emptying
								// it right after use keeps these values out of the next
								// RecordUpdate.
								CALLAZA_p_AdditiveValues.Clear();

								if (clsRecordResult.CALLAZA_p_IsError)
								{
									bReturn = false;
									CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + clsRecordResult.CALLAZA_p_ErrorDescription,1,"","","");
								}
								else
								{
									//--Update items CALLAZA_MEM.CALLAZA_MPOH
									clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameForeign,CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value,CALLAZA_p_Items.CALLAZA_p_ItemsChanged);

									if (clsRecordResult.CALLAZA_p_IsError)
									{
										bReturn = false;
										CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MEM:: " + clsRecordResult.CALLAZA_p_ErrorDescription,1,"","","");
									}
									else
									{
										// The card is recalculated only when ExistPohybZaradenie
										// is true, ExistZauctovaneZaradenie is false and this row
										// is not posted.
										if (CALLAZA_m_ExistPohybZaradenie() && !CALLAZA_m_ExistZauctovaneZaradenie() && !CALLAZA_m_JeZauctovanieObstaranie(out sErr, "--"))
										{
											CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");
											CALLAZA_m_PrepocetCien(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
										}

										if (CALLAZA_p_SboCompany.InTransaction)
											CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

										// After the commit, the CSOM combo is locked, and for "A"
										// HPZAU is set to "Y" to match the PZAU value written
										// above. The parent form is then refreshed.
										string sVybranySposobObstarania = CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value;
										CALLAZA_m_SwitchItemEnable("CALLAZA_CSOM",false);

										if (sVybranySposobObstarania == "A")
											CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";

										CALLAZA_p_SboForm.Update();

										//--refresh PM alebo DM
										if (CALLAZA_p_ParentFormFDPDM != null)
											CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
										else if (CALLAZA_p_ParentFormFDPPM != null)
											CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
									}
								}
							}
							else
							{
								bReturn = false;
								CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErr,1,"","","");
							}
						}
						else
						{
							bReturn = false;
						}
					}
					else
					{
						bReturn = false;
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErr,1,"","","");
					}
				}
				else
				{
					bReturn = false;
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErr,1,"","","");
				}

			}
			catch (Exception e)
			{
				bReturn = false;
				throw e;
			}
			finally
			{
				// Runs on every exit, including early returns and exceptions. A rollback happens
				// only if the commit did not.
				if (CALLAZA_p_SboCompany.InTransaction)
					CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);

				CALLAZA_m_UctyMandatory(true);

			}

			return bReturn;
		}

		/// <summary>
		/// Deletion is offered only while ExistPohybZaradenie is false. On confirmation, the
		/// DeleteObstaranieDM procedure removes the row, the parent refreshes and this form closes.
		/// The confirmation text uses the same "%"-separated caption format as in AktualizujPohyb.
		/// </summary>
		private void CALLAZA_m_VymazPohybObstaranie ()
		{
			if (!CALLAZA_m_ExistPohybZaradenie())
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VymazPohybObstaranie_01");
				string sBtn2  = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%")+1).Replace("#", "&");
				callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
				string sBtn1  = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%")+1).Replace("#", "&");
				callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

				if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sBtn1, sBtn2, "") == 1)
				{
					CALLAZA_m_DeleteObstaranieDM(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

					if (CALLAZA_p_ParentFormFDPDM != null)
						CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
					else if (CALLAZA_p_ParentFormFDPPM != null)
						CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();

					CALLAZA_p_SboForm.Close();
				}
			}
			else
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName,"CALLAZA_m_VymazPohybObstaranie_02");
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
			}
		}

		/// <summary>
		/// Stornos a posted row. It requires the row to be posted, its date to be valid, and the
		/// storno check query for this asset and movement to return "0". For CSOM values other than
		/// "A", given journal-entry permission, CALLAZA_FDPUC is created with CALLAZA_p_Storno set.
		/// For "A" no journal entry is made: after confirmation, the row is copied to storno and
		/// deleted inside one transaction.
		/// </summary>
		private void CALLAZA_m_StornoPohybu ()
		{
			string sErrorMessage = "";
			string sSelect = "";
			bool bRefresh = false;

            try
            {
				if (CALLAZA_m_JeZauctovanieObstaranie(out sErrorMessage, "--"))
				{
					//--Overenie platnosti datumu
					if (CALLAZA_m_OvereniePlatnostiDatumu(out sErrorMessage))
					{
						// testovat iba ak sa mozu stornovat
						sSelect = callaza_i_sDM_SelectStornoPohybZaradenie.Replace("callaza_parameter1",CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
						sSelect = sSelect.Replace("callaza_parameter2",CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

						if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelect) == "0")
						{
							#region Storno
							
							if (CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value != "A")
							{
								if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
								{
									CALLAZA_p_SboForm.Freeze(true);

									// The form stays frozen here. Because bRefresh remains false,
									// the finally block unfreezes and updates it.
									callaza_i_clsFDPUC = (CALLAZA_FDPUC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC",this);
									callaza_i_clsFDPUC.CALLAZA_p_Storno = true;
								}
							}
							else
							{
								//--Storno pohybu (auctovanie)bez UCT; kopia do stornov. pohybov + Del auct. pohybu in DB
								callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_04");
								// The dialog uses the business layer's yes and no captions, and
								// only the first button proceeds.
								if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
								{
									CALLAZA_p_SboCompany.StartTransaction();

									if (CALLAZA_m_KopirujDoStornovanych(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
									{
										CALLAZA_m_DeleteObstaranieDM(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

										if (CALLAZA_p_ParentFormFDPDM != null)
											CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
										else if (CALLAZA_p_ParentFormFDPPM != null)
											CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();

										// The form is closed before the commit. bRefresh then
										// skips the unfreeze and update in finally, since the form
										// is gone. If the copy fails, the transaction stays open
										// and finally rolls it back.
										CALLAZA_p_SboForm.Close();

										bRefresh = true;

										CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
									}
								}
							}
							
							#endregion Storno
						}
						else
						{
							callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
						}
					}
					else
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMessage, 1, "", "", "");
					}
				}
				else
				{
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
				}
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + e.Message);
			}
            finally
			{
				if (CALLAZA_p_SboCompany.InTransaction)
					CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);

				if (!bRefresh)
				{
					CALLAZA_p_SboForm.Freeze(false);
					CALLAZA_p_SboForm.Update();
				}
			}
		}

		/// <summary>
		/// Checks the EDOM date with the date-validity query. "1" returns true, and "0" returns
		/// false with a message. Any other value, or no row, returns false with an empty message.
		/// Exceptions become the message instead of being thrown.
		/// </summary>
		private bool CALLAZA_m_OvereniePlatnostiDatumu (out string callaza_a_sErrorMessage)
		{
			bool bReturn = false;
			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply clsDataSupply = null;

			try
			{
				string sDatumObstarania = CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;

				string sSelect = callaza_i_sDM_SelectOverenieDatumu.Replace("callaza_parameter",sDatumObstarania);
				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					string sRezult = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

					if (sRezult == "0")
						callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName,"CALLAZA_m_OvereniePlatnostiDatumu_01");
					else if (sRezult == "1")
						bReturn = true;
				}
			}
			catch (Exception e)
			{
				callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu :: " + e.Message;
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}

			return bReturn;
		}

		//--Spracovanie pripojenia dokladov
		private void CALLAZA_m_PridajDoklad ()
		{
			// A document can be attached only to a saved row, recognised by a non-empty status.
			// The ids are copied into the fields behind the public properties before CALLAZA_FZDOK
			// is created with this form as parent. The parent is refreshed afterwards.
			if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) != "")
			{
				callaza_i_bPressedPridajDoklad = true;

				callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
				callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;

				CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK",this);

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
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName,"CALLAZA_m_PridajDoklad_01");
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
			}
		}

		//--Vymazanie dokladu
		private void CALLAZA_m_VymazDoklad ()
		{
			// Does nothing until a document row has been clicked. The order matters: DeleteDoklad
			// captures the document's amounts and deletes it, RefreshDoklady reloads the matrices,
			// and RefreshCenaObstarania("V") subtracts the captured amounts from the prices.
			if (callaza_i_sIdentifikatorMDOK != "")
			{
				CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));

				CALLAZA_m_RefreshDoklady();
				CALLAZA_m_RefreshCenaObstarania("V");
				//--refresh PM alebo DM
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

		//--Porovnanie cien dokladov a obstaravacej ceny
		private void CALLAZA_m_PorovnajCenu ()
		{
			CALLAZA_DataSupply clsDataSupply = null;

			try
			{
				string sSelect = this.callaza_i_sDM_SelectPorovnanieCeny.Replace("callaza_parameter1",CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				sSelect = sSelect.Replace("callaza_parameter2",CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					string sRezult = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

					if (sRezult != "0")
					{
						callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName,"CALLAZA_m_PorovnajCenu_01");	// Suma dokladov je vacsia o %par1%,- eura.
						callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%",sRezult);

						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}
		}

		/// <summary>
		/// Reloads the document list for the current movement and empties the item-lines matrix, so
		/// no lines of a removed document stay on screen. It does nothing while CALLAZA_p_IDPohyb
		/// is empty.
		/// </summary>
		public void CALLAZA_m_RefreshDoklady ()
		{
			if (CALLAZA_p_IDPohyb != "" )
			{
				//--Select doklady DM
				CALLAZA_Matrix clsMatrix  = null;
				CALLAZA_Matrix clsMatrix2 = null;
				string sSelect = "";

				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					clsMatrix  = CALLAZA_p_Matrixes["CALLAZA_MDOK"];
					clsMatrix2 = CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
					sSelect = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter",CALLAZA_p_IDPohyb);
				}

				if (CALLAZA_p_ParentFormFDPPM != null)
				{
					clsMatrix  = CALLAZA_p_Matrixes["CALLAZA_MPDOK"];
					clsMatrix2 = CALLAZA_p_Matrixes["CALLAZA_MPDOKP"];
					sSelect = callaza_i_sPM_SelectDoklady.Replace("callaza_parameter",CALLAZA_p_IDPohyb);
				}

				CALLAZA_p_SboForm.Freeze(true);

				clsMatrix2.CALLAZA_m_Clear();
				clsMatrix.CALLAZA_m_Clear();

				clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(sSelect);

				if (clsMatrix.CALLAZA_p_MatrixUID == "CALLAZA_MDOK")
					CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

				clsMatrix.CALLAZA_m_SelectionModeAuto();
				clsMatrix.CALLAZA_m_Update();

				CALLAZA_p_SboForm.Freeze(false);
			}
		}

		//--Hodnota Obstaravacej ceny v procesoch Pridavania a mazania dokladu
		public void CALLAZA_m_RefreshCenaObstarania (string callaza_a_sZmena)
		{
			// Recomputes both prices after a document is added ("P") or removed ("V"), then writes
			// them to the form, MEM and MPOH; it is skipped entirely when the row is posted. "P"
			// adds the Suma and SumaSM of the document in callaza_i_sIDDokladu to the current
			// prices. "V" subtracts the amounts DeleteDoklad captured and floors the result at
			// zero. Example: a price of 500 minus a removed document of 650 gives -150, stored as
			// 0. Any other code leaves both totals at 0, which are then written. The captured
			// amounts are reset in every case.
			CALLAZA_DataSupply clsDataSupply = null;

			decimal dNovaCenaObstarania 	= 0;
			decimal dNovaCenaObstaraniaSM 	= 0;

			try
			{
				if (!CALLAZA_m_JeZauctovanieObstaranie(out callaza_i_sErrMsg,""))
				{
					//--Pridanie dokladu
					if (callaza_a_sZmena == "P")
					{
						// Starting from the current prices means that when no id or no row is
						// available, the unchanged prices are written back rather than zero.
						dNovaCenaObstarania 	= CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted);
						dNovaCenaObstaraniaSM 	= CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted);

						if (CALLAZA_p_ParentFormFDPDM != null || CALLAZA_p_ParentFormFDPPM != null)
						{
							if (CALLAZA_p_IDPohyb != "" && callaza_i_sIDDokladu != "")
							{
								string sSelect = this.callaza_i_sDM_SelectCenaObstarania.Replace("callaza_parameter1",this.callaza_i_sIDPohyb);
								sSelect = sSelect.Replace("callaza_parameter2",callaza_i_sIDDokladu);

								clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
								if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
								{
									//--Sučet obstarávacej ceny + suma Pridaného dokladu
									dNovaCenaObstarania = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted) + 
														  CALLAZA_m_ParseDecimal(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Suma"].CALLAZA_p_Value);

									CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted = dNovaCenaObstarania.ToString();
									CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueConverted = dNovaCenaObstarania.ToString();

									//--Sučet obstarávacej ceny + suma Pridaného dokladu
									dNovaCenaObstaraniaSM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted) + 
														  CALLAZA_m_ParseDecimal(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaSM"].CALLAZA_p_Value);

									CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted = dNovaCenaObstaraniaSM.ToString();
									CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_ValueConverted = dNovaCenaObstaraniaSM.ToString();
								}
							}
						}

						CALLAZA_p_IDDokladu = "";
					}
					else if (callaza_a_sZmena == "V")
					{
						//--Vymazanie dokladu
						dNovaCenaObstarania = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted) - callaza_i_dZmenaCenyObstarania;

						if (dNovaCenaObstarania < 0)
							dNovaCenaObstarania = 0;

						CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted = dNovaCenaObstarania.ToString();
						CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueConverted = dNovaCenaObstarania.ToString();


						dNovaCenaObstaraniaSM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted) - callaza_i_dZmenaCenyObstaraniaSM;

						if (dNovaCenaObstaraniaSM < 0)
							dNovaCenaObstaraniaSM = 0;

						CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted = dNovaCenaObstaraniaSM.ToString();
						CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_ValueConverted = dNovaCenaObstaraniaSM.ToString();
					}

					CALLAZA_m_VypocitajKurz();

					// A zero result warns the user, but the method continues and still writes the
					// zero.
					if (dNovaCenaObstarania == 0)
					{
						callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName,"CALLAZA_m_RefreshCenaObstarania_01");
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
					}

					//--Doplnenie UPDATE SQL pre MEM pri pridani AKTIVACIE
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("OCM", callaza_i_sUserTableNameForeign, "U_CALLAZA_OCM", dNovaCenaObstarania.ToString());
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("OCMSM", callaza_i_sUserTableNameForeign, "U_CALLAZA_OCMSM", dNovaCenaObstaraniaSM.ToString());

					decimal kurzObst = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted);
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("KSM", callaza_i_sUserTableNameForeign, "U_CALLAZA_KSM", kurzObst.ToString());

					CALLAZA_RecordResult clsResultSP = null;
					if (CALLAZA_p_ParentFormFDPDM != null)
					{
						clsResultSP = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameForeign, CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok, null, CALLAZA_p_AdditiveValues);
					}
					else if (CALLAZA_p_ParentFormFDPPM != null)
					{
						clsResultSP = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameForeign, CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok, null, CALLAZA_p_AdditiveValues);
					}

					CALLAZA_p_AdditiveValues.Clear();

					if (clsResultSP.CALLAZA_p_IsError)
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");

					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMA", callaza_i_sUserTableName, "U_CALLAZA_SUMA", dNovaCenaObstarania.ToString());
					CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMSM",callaza_i_sUserTableName, "U_CALLAZA_SUMSM", dNovaCenaObstaraniaSM.ToString());

					clsResultSP = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);

					CALLAZA_p_AdditiveValues.Clear();

					if (clsResultSP.CALLAZA_p_IsError)
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription,1,"","","");

					// Update mode lets button "1" save any other edits made on the form.
					CALLAZA_m_ModeUpdate();
				}

				callaza_i_dZmenaCenyObstarania		= 0;
				callaza_i_dZmenaCenyObstaraniaSM	= 0;
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}
		}

		//--Datum a obstaravacia cena dokladov a Obstarania
		private bool CALLAZA_m_TestDatumCena (string callaza_a_sDatumObstarania, string callaza_a_sObstaravaciaCena, out string callaza_a_sErrorMessage)
		{
			// Returns false only to block the save; warnings come back in the out message together
			// with true. With documents in the matrix, the date must equal the oldest document
			// date, and the price must be positive, with a positive system price when that is
			// tracked. Only a date mismatch (or no oldest-date row) combined with a failed price
			// check gives false. A matching date with a failed price still gives true plus a
			// warning. Without documents the result is always true.
			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply clsDataSupply = null;
			bool bReturn = false;

			string sTypObstarania 		= CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value;
			
			try
			{
				//--Datumum dokladu obstarania a datumom pohybu
				//--Test obstaravacej ceny
				int iPocetDokladov = 0;

				if (CALLAZA_p_ParentFormFDPDM != null)
					iPocetDokladov =  CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.RowCount;
				else if (CALLAZA_p_ParentFormFDPPM != null)
					iPocetDokladov =  CALLAZA_p_Matrixes["CALLAZA_MPDOK"].CALLAZA_p_SboMatrix.RowCount;

				if (iPocetDokladov > 0)
				{
					string sSelect = this.callaza_i_sDM_SelectDatumNajstarsiehoDokladu.Replace("callaza_parameter",CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
					clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

					if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
					{
						if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == callaza_a_sDatumObstarania)
							bReturn = true;
						else
							callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestDatumCena_01");
					}

					//--Obstaravacia cena
					if (CALLAZA_m_ParseDecimal(callaza_a_sObstaravaciaCena) > 0)
					{
						if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
						{
							if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted) > 0)
								bReturn = true;
							else
								callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestDatumCena_02");
						}
						else
						{
							bReturn = true;
						}
					}
					else
					{
						callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestDatumCena_02");
					}
				}
				else
				{
					//--Obstaravacia cena
					if (CALLAZA_m_ParseDecimal(callaza_a_sObstaravaciaCena) > 0)
					{
						if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
						{
							if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted) > 0)
								bReturn = true;
							else
								callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestDatumCena_03");
						}
						else
						{
							bReturn = true;
						}
					}
					else
					{
						bReturn = true;
						callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName,"CALLAZA_m_TestDatumCena_03");
					}

					if (callaza_a_sDatumObstarania != "")
						bReturn = true;
					else
					{
						bReturn = true;
						callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestDatumCena_04");
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}

			return bReturn;
		}

		//--Existencia Pohybu zaradenia
		private bool CALLAZA_m_ExistPohybZaradenie ()
		{
			// True when the query for the foreign-key asset returns a first column other than "0".
			// No row or an exception gives false, and the exception text is shown in a message
			// box.
			bool bReturn = false;
			CALLAZA_DataSupply clsDataSupply = null;

			try
			{
				string sSelect = callaza_i_sDM_SelectAktivaciaZaradenia.Replace("callaza_parameter",CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
						bReturn = true;
				}
			}
			catch (Exception e)
			{
				CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybZaradenie: " + e.Message,1,"","","");
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}

			return bReturn;
		}

		// Existencia priznaku zauctovania OC v PM alebo DM
		private bool CALLAZA_m_ExistZauctovaneZaradenie ()
		{
			// True only when the query returns exactly "1" for the parent's asset id. Exceptions
			// are rethrown.
			bool bReturn = false;
			CALLAZA_DataSupply clsDataSupply = null;

			try
			{
				string sSelect = "";

				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					sSelect = callaza_i_sDM_SelectZauctovaneZaradenie.Replace("callaza_parameter",CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					sSelect = callaza_i_sDM_SelectZauctovaneZaradenie.Replace("callaza_parameter",CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
				}

				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
						bReturn = true;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}

			return bReturn;
		}

		#region ItemHandles

		/// <summary>
		/// CSOM "A" makes the account fields optional, disables the account and posting buttons,
		/// and enables the document buttons. Every other value does the opposite. The freeze is
		/// released and the form updated in finally, even if an item lookup throws.
		/// </summary>
		private void CALLAZA_m_HandleSposobObstarania ()
		{
			try
			{
				CALLAZA_p_SboForm.Freeze(true);

				if (CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value == "A")	//--A - Aktivacia ZAIM
				{
					//--Ucty
					CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
					CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
					CALLAZA_m_SwitchItemEnable("CALLAZA_BMD",false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL",false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BZP",false);

					//--Doklady
					CALLAZA_m_SwitchItemEnable("CALLAZA_BPD",true);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BVD",true);
				}
				else
				{
					//--Ucty
					CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
					CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;
					CALLAZA_m_SwitchItemEnable("CALLAZA_BMD",true);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL",true);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BZP",true);

					//--Doklady
					CALLAZA_m_SwitchItemEnable("CALLAZA_BPD",false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_BVD",false);
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				CALLAZA_p_SboForm.Freeze(false);
				CALLAZA_p_SboForm.Update();
			}
		}

		/// <summary>
		/// Called in pairs around the save. false relaxes the account requirement only when the
		/// price parses to zero; true restores it only for CSOM values other than "A". Example:
		/// with price 0 and a non-"A" value, both fields are optional for the mandatory test and
		/// required again in finally. A price of 10 keeps them required throughout.
		/// </summary>
		private void CALLAZA_m_UctyMandatory (bool callaza_a_bMandatory)
		{
			try
			{
				string sCenaObstaravacia = CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;

				if (!callaza_a_bMandatory & (CALLAZA_m_ParseDecimal(sCenaObstaravacia) == 0))
				{
					CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory	= false;
					CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
				}

				if (callaza_a_bMandatory && CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value != "A")
				{
					CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory	= true;
					CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		#endregion ItemHandles

		#region ComboHandles

		/// <summary>
		/// On a real change, the account codes are blanked and HPZAU is set to "False".
		/// SetItemsEnableZauctovane tests for "Y", so this value counts as not posted. The enable
		/// and requirement rules for the new value are then applied.
		/// </summary>
		private void CALLAZA_m_HandleComboCSOM (ItemEvent pVal)
		{
			if (pVal.ItemChanged)
			{
				CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value     = string.Empty;
				CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value    = string.Empty;
				CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value	= false.ToString();

				CALLAZA_m_HandleSposobObstarania();
			}
		}
		#endregion ComboHandles

		#region EditTextHandles

		/// <summary>
		/// The display fields receive the entered values and are marked changed, so they are saved
		/// as well.
		/// </summary>
		private void CALLAZA_m_HandleObstCeny ()
		{
			try
			{
				CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_Value	= CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_Value;
				CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueChanged = true;

				CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_Value;
				CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_ValueChanged = true;
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleObstCeny :: " + e.Message);
			}
		}

		/// <summary>
		/// The rate is the local price divided by the system price, rounded to RateAccuracy places.
		/// It is 0 when the system price is zero, which avoids division by zero. Example: 1000 and
		/// 800 give 1.25.
		/// </summary>
		private void CALLAZA_m_VypocitajKurz ()
		{
			try
			{
				decimal dCenaDomacaMena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted);
				decimal dCenaSystemovaMena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted);
				decimal dKurz = 0;

				if (dCenaSystemovaMena != 0)
				{
					dKurz = dCenaDomacaMena / dCenaSystemovaMena;
					dKurz = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(dKurz, callaza_i_iRateAccuracy);
				}

				CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted = dKurz.ToString();
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocitajKurz :: " + e.Message);
			}
		}
		#endregion EditTextHandles

		#region ButtonHandles

		/// <summary>
		/// Requires a CSOM value to be chosen first. The matching pressed flag is set before
		/// CALLAZA_FZUO is created with this form as parent, and the form is frozen around the
		/// creation.
		/// </summary>
		private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
		{
			if (CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value != string.Empty)
			{
				switch (callaza_a_sItemUID)
				{
					case "CALLAZA_BMD":
						callaza_i_bPressed_ObstaranieUctujMD = true;
					break;
					case "CALLAZA_BDAL":
						callaza_i_bPressed_ObstaranieUctujDAL = true;
					break;
				}
				
				CALLAZA_p_SboForm.Freeze(true);

				CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO",this);

				CALLAZA_p_SboForm.Freeze(false);
			}
			else
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName,"CALLAZA_m_HandleUctovnictvo_01");
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
			}
		}
		#endregion ButtonHandles

		#region Nastavenie povolenia poloziek a tlacitiek
		/// <summary>
		/// Acts only when HPZAU is "Y". The account and posting buttons are then always disabled.
		/// The date, CSOM, CDRM and both price fields are locked too, except for CSOM "A" while
		/// ExistZauctovaneZaradenie is false.
		/// </summary>
		private void CALLAZA_m_SetItemsEnableZauctovane ()
		{
			if (CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
			{
				if (CALLAZA_p_Items["CALLAZA_CSOM"].CALLAZA_p_Value != "A" || CALLAZA_m_ExistZauctovaneZaradenie())
				{
					CALLAZA_m_SwitchItemEnable("CALLAZA_EDOM",false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_CSOM",false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_CDRM",false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_EOCM",false);
					CALLAZA_m_SwitchItemEnable("CALLAZA_EOCSM",false);
				}

				CALLAZA_m_SwitchItemEnable("CALLAZA_BMD",false);
				CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL",false);
				CALLAZA_m_SwitchItemEnable("CALLAZA_BZP",false);
			}
		}
		#endregion
		#endregion Private methods

		#region Public Methods

		/// <summary>
		/// Performs the posting or the storno. Account codes are resolved first. Then, in one
		/// transaction, a journal entry is created when the price is non-zero. Without storno, the
		/// row is flagged as posted with the internal number and locked, the transaction commits,
		/// and the form locks the posted fields and returns to OK mode. With storno, the row is
		/// copied to storno, deleted and committed, and the form closes. Any failure leaves the
		/// transaction to the finally rollback and is rethrown with the method name.
		/// </summary>
		public bool CALLAZA_m_SpracujZauctovanie (bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, string callaza_a_sDatum, string callaza_a_sRef3)
		{
			bool bReturn = false;

			try
			{
				if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
				{
					CALLAZA_p_SboCompany.StartTransaction();

					//--Zmena spôsobu auktovania
					callaza_i_sObstaravaciaCena = CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;

					// A zero price writes no entry; the BZP handler uses this path to flag a
					// zero-price row as posted.
					if (CALLAZA_m_ParseDecimal(callaza_i_sObstaravaciaCena) != 0)
						CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD, callaza_a_bCostingCodeDAL, callaza_a_bProjectCodeMD, callaza_a_bProjectCodeDAL, callaza_a_sRef1, callaza_a_bStorno, callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);

					//--Stornovanie
					if (!callaza_a_bStorno)
					{
						CALLAZA_m_NastavPriznakZauctovania();
						CALLAZA_m_UpdateLockObstaranie();

						if (CALLAZA_p_SboCompany.InTransaction)
							CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

						//--Aktualizacia Formulara CALLAZA_FDPDMO
						bReturn = true;
						CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";
						CALLAZA_m_SetItemsEnableZauctovane();
						CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;

						//--refresh PM alebo DM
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
						if (CALLAZA_m_KopirujDoStornovanych(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
						{
							CALLAZA_m_DeleteObstaranieDM(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));

							if (CALLAZA_p_SboCompany.InTransaction)
								CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

							bReturn = true;

							if (CALLAZA_p_ParentFormFDPDM != null)
								CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
							else if (CALLAZA_p_ParentFormFDPPM != null)
								CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();

							CALLAZA_p_SboForm.Close();
						}
					}
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
				}
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + e.Message);
			}
			finally
			{
				if (CALLAZA_p_SboCompany.InTransaction)
					CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
			}

			return bReturn;
		}

		#region Zauctovanie
		//--Samostatne z formulara
		private void CALLAZA_m_ZauctujPohyb ()
		{
			// Opens the posting dialog for a saved, unposted row. The TPOZN item is clicked before
			// the form is frozen. If system-currency tracking is on while system-currency editing
			// is blocked, posting is refused with a message. Otherwise, given journal-entry
			// permission, CALLAZA_FDPUC is created with this form as parent. The early returns
			// still pass through finally, which unfreezes the form.
			string sReturnMessage = "";

			try
			{
				CALLAZA_p_Items["CALLAZA_TPOZN"].CALLAZA_m_Click();

				CALLAZA_p_SboForm.Freeze(true);

				if (CALLAZA_m_ExistPohybObstaranie(out sReturnMessage))
				{
					if (!CALLAZA_m_JeZauctovanieObstaranie(out sReturnMessage, "--"))
					{
						//--Kontrola ak je MLC aj evidencia v sys. mene treba zadat v sys.mene ak je zadana v mistnej mene
						if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
						{
							CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"), 1, "", "", "");

							return;
						}
						else
						{
							if(CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
							{
								CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC",this);
							}
						}
					}
					else
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sReturnMessage,1,"","","");
					}
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sReturnMessage,1,"","","");

					return;
				}
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + e.Message);
			}
			finally
			{
				CALLAZA_p_SboForm.Freeze(false);
				CALLAZA_p_SboForm.Update();
			}
		}
		#endregion Zauctovanie

		//--Zauctovanie in the SAP Level
		#region Zauctovanie
		//--Aktualilizuj LOCK v CALLAZA_MPOH
		private void CALLAZA_m_UpdateLockObstaranie ()
		{
			// Runs the lock statement through GetDataSupply with the asset id from the foreign
			// key. The returned supply is only disposed.
			CALLAZA_DataSupply clsDataSupply = null;

			try
			{
				string sUpdate = callaza_i_sDM_UpdateLockObstaranie.Replace("callaza_parameter",CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sUpdate);
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}
		}

		//--Zmen priznak zauctovania na Y
		private void CALLAZA_m_NastavPriznakZauctovania ()
		{
			// Sets PZAU and LOCK to "Y" and writes the internal number to IDOK. The collection and
			// the internal number are cleared even when the update fails. A failure is shown and
			// then thrown, so SpracujZauctovanie rolls back the entry.
			CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName,  "U_CALLAZA_PZAU", "Y");
			CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName,  "U_CALLAZA_LOCK", "Y");
			CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName,  "U_CALLAZA_IDOK", callaza_i_sInternyDoklad);

			CALLAZA_RecordResult clsRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);

			CALLAZA_p_AdditiveValues.Clear();

			callaza_i_sInternyDoklad = "";

			if (clsRecordResult.CALLAZA_p_IsError)
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsRecordResult.CALLAZA_p_ErrorDescription,1,"","","");
				throw new Exception(clsRecordResult.CALLAZA_p_ErrorDescription);
			}
		}
		#endregion Zauctovanie

		#region Zauctovanie->Journal Entries
		//--Zauctuj v UCT
		private void CALLAZA_m_ZauctujJournalEntries (bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3)
		{
			// The internal number comes from GetINVCislo with the "I" flag set in the constructor,
			// and goes into both lines' Reference2 and the header. Two balanced lines are built
			// for the same amount: EMD1 debited against EDAL1, and EDAL1 credited against EMD1. A
			// storno negates both amounts and prefixes the memo. Example: a price of 250 gives a
			// debit of 250 and a credit of 250; in a storno both are -250.
			callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
			string sStorno = "";

			double dNakupnaCena   = CALLAZA_m_ParseDouble(CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted);
			double dNakupnaCenaSM = CALLAZA_m_ParseDouble(CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted);

			if (callaza_a_bStorno)
			{
				dNakupnaCena   = (-1) * dNakupnaCena;
				dNakupnaCenaSM = (-1) * dNakupnaCenaSM;

				sStorno = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01");
			}

			//--Land Line MD
			CALLAZA_JournalEntriesLine clsJEL = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.InitForAccountAsDebit);

			clsJEL.CALLAZA_p_ShortName       = CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
			clsJEL.CALLAZA_p_ContraAccount   = CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
			clsJEL.CALLAZA_p_Debit			 = dNakupnaCena;

			//--Evidencia v systemovej mene
			if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
				clsJEL.CALLAZA_p_DebitSys = dNakupnaCenaSM;

			// Under FDPDM all five cost dimensions come from the parent's EKST1 to EKST5. Under
			// FDPPM only the first is set, from CKST. When the flag is off, all five are blanked.
			if (callaza_a_bCostingCodeMD)
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					clsJEL.CALLAZA_p_CostingCode  = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
					clsJEL.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
					clsJEL.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
					clsJEL.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
					clsJEL.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
				{
					clsJEL.CALLAZA_p_CostingCode  = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
				}
			}
			else
			{
				clsJEL.CALLAZA_p_CostingCode  = "";
				clsJEL.CALLAZA_p_CostingCode2 = "";
				clsJEL.CALLAZA_p_CostingCode3 = "";
				clsJEL.CALLAZA_p_CostingCode4 = "";
				clsJEL.CALLAZA_p_CostingCode5 = "";
			}

			if (callaza_a_bProjectCodeMD)
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
					clsJEL.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
				else if (CALLAZA_p_ParentFormFDPPM != null)
					clsJEL.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
			}
			else
				clsJEL.CALLAZA_p_ProjectCode = "";

			clsJEL.CALLAZA_p_Reference1      = callaza_a_sRef1;
			clsJEL.CALLAZA_p_Reference2      = callaza_i_sInternyDoklad;
			clsJEL.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
			clsJEL.CALLAZA_p_LineMemo		 = sStorno + callaza_i_sMemoJE + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

			// With branches enabled, the branch id comes from the parent's CBPL item, parsed as an
			// integer.
			if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
					clsJEL.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
				else if (CALLAZA_p_ParentFormFDPPM != null)
					clsJEL.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
			}

			//--Land Line DAL
			CALLAZA_JournalEntriesLine clsJEL2 = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.InitForAccountAsCredit);

			clsJEL2.CALLAZA_p_ShortName		= CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
			clsJEL2.CALLAZA_p_ContraAccount = CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
			clsJEL2.CALLAZA_p_Credit		= dNakupnaCena;

			//--Evidencia v systemovej mene
			if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
				clsJEL2.CALLAZA_p_CreditSys = dNakupnaCenaSM;

			if (callaza_a_bCostingCodeDAL)
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					clsJEL2.CALLAZA_p_CostingCode  = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
					clsJEL2.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
					clsJEL2.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
					clsJEL2.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
					clsJEL2.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
				}
				else if (CALLAZA_p_ParentFormFDPPM != null)
					clsJEL2.CALLAZA_p_CostingCode  = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
			}
			else
			{
				clsJEL2.CALLAZA_p_CostingCode  = "";
				clsJEL2.CALLAZA_p_CostingCode2 = "";
				clsJEL2.CALLAZA_p_CostingCode3 = "";
				clsJEL2.CALLAZA_p_CostingCode4 = "";
				clsJEL2.CALLAZA_p_CostingCode5 = "";
			}

			if (callaza_a_bProjectCodeDAL)
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
					clsJEL2.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
				else if (CALLAZA_p_ParentFormFDPPM != null)
					clsJEL2.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
			}
			else
				clsJEL2.CALLAZA_p_ProjectCode = "";

			clsJEL2.CALLAZA_p_Reference1	 = callaza_a_sRef1;
			clsJEL2.CALLAZA_p_Reference2	 = callaza_i_sInternyDoklad;
			clsJEL2.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
			clsJEL2.CALLAZA_p_LineMemo		 = sStorno + callaza_i_sMemoJE + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

			if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
					clsJEL2.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
				else if (CALLAZA_p_ParentFormFDPPM != null)
					clsJEL2.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
			}

			//--Journal
			CALLAZA_JournalEntries clsJE = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);

			// Both the reference date and the tax date come from callaza_a_sDatum, and a series of
			// 0 leaves the series unset. The header project code is set when either line uses
			// project codes.
			clsJE.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
			clsJE.CALLAZA_p_TaxDate		= clsJE.CALLAZA_p_ReferenceDate;

			if (callaza_a_iSeries != 0)
				clsJE.CALLAZA_p_Series = callaza_a_iSeries;

			clsJE.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

			if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
			{
				if (CALLAZA_p_ParentFormFDPDM != null)
					clsJE.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
				else if (CALLAZA_p_ParentFormFDPPM != null)
					clsJE.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
			}
			else
				clsJE.CALLAZA_p_ProjectCode = "";

			clsJE.CALLAZA_p_Reference  = callaza_a_sRef1;
			clsJE.CALLAZA_p_Reference3 = callaza_a_sRef3;
			clsJE.CALLAZA_p_Memo       = sStorno + callaza_i_sMemoJE + CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

			clsJE.CALLAZA_m_JournalEntriesLineAdd(clsJEL);
			clsJE.CALLAZA_m_JournalEntriesLineAdd(clsJEL2);

			// Both lines are attached before the entry itself is added through the company object.
			clsJE.CALLAZA_m_JournalEntriesAdd(clsJE);
		}
		#endregion Zauctovanie->Journal Entries

		//--Pomocne funkcie pre zauctovanie
		#region Zauctovanie. Pomocne funkcie
		//--Obstaranie musi byt v stave Open
		private bool CALLAZA_m_ExistPohybObstaranie (out string callaza_a_sErrorMessage)
        {
			// True when the check query for the asset returns a first column other than "0". "0"
			// gives a message, and no row or an exception gives false, with the exception text
			// becoming the message.
			bool bReturn = false;
			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply clsDataSupply = null;

			try
			{
				string sSelect = callaza_i_sDM_SelectKontrolaObstarania.Replace("callaza_parameter",CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
						bReturn = true;
					else
						callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ExistPohybObstaranie_01");
				}
			}
			catch (Exception e)
			{
				callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybObstaranie: " + e.Message;
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}

			return bReturn;
		}

		/// <summary>
		/// Starts from true, so only an explicit "0" means not posted. No row or an exception makes
		/// callers behave as they do for a posted row. callaza_a_sParameter2 is substituted as
		/// given; callers pass "--" or "".
		/// </summary>
		private bool CALLAZA_m_JeZauctovanieObstaranie (out string callaza_a_sErrorMessage, string callaza_a_sParameter2)
		{
			bool bReturn = true;
			callaza_a_sErrorMessage = "";

			CALLAZA_DataSupply clsDataSupply = null;

			try
			{
				string sSelect = callaza_i_sDM_SelectKontrolaZauctovaniaObstarania.Replace("callaza_parameter1",CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
				sSelect = sSelect.Replace("callaza_parameter2",callaza_a_sParameter2);

				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
						bReturn = false;
					else
						callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_JeZauctovanieObstaranie_01");
				}
			}
			catch (Exception e)
			{
				callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieObstaranie :: " + e.Message;
			}
			finally
			{
				if (clsDataSupply != null)
					clsDataSupply.Dispose();
			}

			return bReturn;
		}

		//--Nastav ucty
		private bool CALLAZA_m_NastavenieUctov (out string callaza_a_sErrorMessage)
		{
			// Resolves the entered accounts EMD and EDAL into EMD1 and EDAL1, which the journal
			// lines use. Only mandatory fields are resolved. With none mandatory, as for CSOM "A"
			// or a relaxed zero price, the targets stay empty and true is returned. The loop bound
			// arInput.Length/2 is 4/2 = 2 rows.
			bool bReturn = false;
			callaza_a_sErrorMessage = "";

			string[,] arInput = new string[2,2]
			{
				{"CALLAZA_EMD1",	"CALLAZA_EMD"	},
				{"CALLAZA_EDAL1",	"CALLAZA_EDAL"	}
			};

			Hashtable hash  = new Hashtable();

			try
			{
				for (int i = 0; i < arInput.Length/2; i++)
				{
					CALLAZA_p_Items[arInput[i,0]].CALLAZA_p_Value = "";

					if (CALLAZA_p_Items[arInput[i,1]].CALLAZA_p_Mandatory)
						hash.Add(arInput[i,1],"");
				}

				if (hash.Count > 0)
				{
					//--Testuj ak je zadany kod doslovne, ak nie vyber odseknutim
					//--v tranzitnych ak je nastavena maska testuj ak je zadana v jednom segmente
					if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
					{
						// The separator placeholder is replaced in the template field itself, so
						// later calls find it already substituted.
						callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep",CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);

						string sSelect = "";
						string sUnion = "";
						string sSelectSegmenty = "";

						for (int i = 0; i < arInput.Length/2; i++)
						{
							if (hash.ContainsKey(arInput[i,1]))
							{
								// Single quotes in each account value are doubled before the value
								// enters the query. Each mandatory pair adds one query part,
								// tagged with its target item UID, and the parts are joined by
								// UNION.
								string sAcctValue = (CALLAZA_p_Items[arInput[i,1]].CALLAZA_p_Value ?? "").Replace("'", "''");

								sUnion  = sSelectSegmenty + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", sAcctValue);
								sUnion  = sUnion.Replace("callaza_ItemUIDOut", arInput[i,0]);

								sSelect += sUnion;
								sSelectSegmenty = " UNION ";
							}
						}

						System.Data.DataTable dtb = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);

						if (dtb != null)
						{
							// Exactly one row per mandatory account is required; any other row
							// count gives the error message. Values are then copied by matching
							// the ItemUID column.
							if (dtb.Rows.Count == hash.Count)
							{
								for (int i = 0; i < arInput.Length/2; i++)
								{
									if (hash.ContainsKey(arInput[i,1]))
										CALLAZA_p_Items[arInput[i,0]].CALLAZA_p_Value = dtb.Select("ItemUID='" + arInput[i,0] + "'")[0]["AcctCode"].ToString();
								}
								
								bReturn = true;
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
						// Without segmentation, both accounts are copied as entered, including any
						// that is not mandatory.
						for (int i = 0; i < arInput.Length/2; i++)
							CALLAZA_p_Items[arInput[i,0]].CALLAZA_p_Value = CALLAZA_p_Items[arInput[i,1]].CALLAZA_p_Value;

						bReturn = true;
					}
				}
				else
				{
					bReturn = true;
				}
			}
			catch (Exception e)
			{
				callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov: " + e.Message;
			}

			return bReturn;
		}

		//--Oznam
		private void CALLAZA_m_Oznam (string callaza_a_sMsg)
		{
			// Looks up the message by key in the form's language resources and shows it with a
			// single button.
			try
			{
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName,callaza_a_sMsg);
				CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg,1,"","","");
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + e.Message);
			}
		}
		#endregion Zauctovanie. Pomocne funkcie
		#endregion Public Methods
	}
}
