/*
 * Runs a pick-list form that fills the matrix CALLAZA_MCIS from an SQL query and writes the chosen
 * row's Col01 value into an edit item on the form that opened it. The constructor finds which of
 * nine parent form types opened it by exact runtime type name. It then loads from the SQL source
 * file, by index, only the query texts that this parent's branch needs. On form load,
 * CALLAZA_m_LoadForm picks a query by parent type, by the parent's Pressed... flags and, for some
 * parents, by a movement or acquisition type; it then fills the matrix and preselects the row
 * matching the parent's current value. Pressing item "1" in OK mode, or double-clicking the
 * matrix, calls CALLAZA_m_NastavUcet, which writes the value into the parent item for the first
 * true flag and clears that flag; closing the form clears that flag without writing anything. The
 * two forms share the parent's Pressed... flags and its CALLAZA_p_ValueOfAccount, which are read
 * here to decide what to load and reset here once used.
 */
using System;
using System.Collections;
using SAPbouiCOM;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// With a parent of another type, or none, no parent field and no query is set, so after
	/// loading the matrix stays cleared and choosing or closing changes nothing on any parent.
	/// </summary>
	public class CALLAZA_FZUO : CALLAZA.Base.Form.CALLAZA_Form
	{
		/// <summary>
		/// At most one of these nine parent references is non-null: the one whose class name equals
		/// the parent's runtime FullName. Every branch below tests them in turn with null checks,
		/// so their order there does not change the result.
		/// </summary>
		private CALLAZA_FDPDMZ  callaza_i_clsFDPDMZ;
		private CALLAZA_FDPDMP  callaza_i_clsFDPDMP;
		private CALLAZA_FDPDMV  callaza_i_clsFDPDMV;
		private CALLAZA_FDPDMO  callaza_i_clsFDPDMO;
		private CALLAZA_FDPDMT  callaza_i_clsFDPDMT;
		private CALLAZA_FDPDMI  callaza_i_clsFDPDMI;
		private CALLAZA_FDPDMD  callaza_i_clsFDPDMD;
		private CALLAZA_FDVDM   callaza_i_clsFDVDM;
		private CALLAZA_FDPDMCV callaza_i_clsFDPDMCV;

		/// <summary>
		/// CALLAZA_p_AddOn returns this field and CALLAZA_p_Bussiness reaches the business layer
		/// through it, so it must be set before any query text is loaded.
		/// </summary>
		private CALLAZA_AddOn  callaza_i_clsAddOn;

		/// <summary>
		/// Starts with two null elements, because a new string array is not filled with empty
		/// strings like the fields below; only CALLAZA_m_SettingFormSelects assigns them, from
		/// source indices 7 and 8.
		/// </summary>
		private string[] callaza_i_sSelect = new string[2];
		/// <summary>
		/// Template query in which every occurrence of callaza_parameter is replaced with the
		/// parent's CALLAZA_p_ValueOfAccount before it runs; loaded for the FDPDMZ, FDPDMP, FDPDMV
		/// and FDPDMCV parents. An empty string in any of these fields means the query was not
		/// loaded for the current parent.
		/// </summary>
		private string callaza_i_sDM_SelectUctovnaOsnova               = "";
		/// <summary>
		/// Queries for a CALLAZA_FDPDMO parent: the MD one serves the MD flag, and one of the four
		/// DAL ones is picked by the parent's callaza_p_sSetSposobObstarania value B, C, D or E.
		/// </summary>
		private string callaza_i_sDM_SelectUOObstaranieMD              = "";
		private string callaza_i_sDM_SelectUOObstaranieBDAL            = "";
		private string callaza_i_sDM_SelectUOObstaranieCDAL            = "";
		private string callaza_i_sDM_SelectUOObstaranieDDAL            = "";
		private string callaza_i_sDM_SelectUOObstaranieEDAL            = "";
		/// <summary>
		/// Pair shared by the FDPDMP, FDPDMT, FDPDMI and FDPDMD parents; the source index placed in
		/// each field depends on the parent, so MD can hold index 5 or index 6.
		/// </summary>
		private string callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD  = "";
		private string callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = "";

		public CALLAZA_FZUO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) 
			: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			// Must come before CALLAZA_m_SettingFormSelects, which calls CALLAZA_p_Bussiness and
			// so reads this field through CALLAZA_p_AddOn; if it were still null there, that call
			// would throw a NullReferenceException.
			callaza_i_clsAddOn = callaza_a_clsAddOn;

			// The parent fields must be set first, because CALLAZA_m_SettingFormSelects reads
			// callaza_i_clsFDPDMP to choose its queries.
			CALLAZA_m_SettingParentForms();
			CALLAZA_m_SettingFormSelects();
		}

		/// <summary>
		/// Assigns the parent object to the one typed field whose class name equals its runtime
		/// FullName. The match is exact, so an object of a class derived from one of these types
		/// matches no case and leaves all nine fields null; a null parent does the same.
		/// </summary>
		private void CALLAZA_m_SettingParentForms()
		{
			if (CALLAZA_p_ParentObject != null)
			{
				switch((CALLAZA_p_ParentObject).GetType().FullName)
				{
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
						callaza_i_clsFDPDMZ = (CALLAZA_FDPDMZ)CALLAZA_p_ParentObject;
						return;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMP":
						callaza_i_clsFDPDMP = (CALLAZA_FDPDMP)CALLAZA_p_ParentObject;
						return;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
						callaza_i_clsFDPDMV = (CALLAZA_FDPDMV)CALLAZA_p_ParentObject;
						return;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":
						callaza_i_clsFDPDMO = (CALLAZA_FDPDMO)CALLAZA_p_ParentObject;
						return;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
						callaza_i_clsFDPDMT = (CALLAZA_FDPDMT)CALLAZA_p_ParentObject;
						return;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":
						callaza_i_clsFDPDMI = (CALLAZA_FDPDMI)CALLAZA_p_ParentObject;
						return;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":
						callaza_i_clsFDPDMD = (CALLAZA_FDPDMD)CALLAZA_p_ParentObject;
						return;
					case "CALLAZA.MAJETOK.CALLAZA_FDVDM":
						callaza_i_clsFDVDM = (CALLAZA_FDVDM)CALLAZA_p_ParentObject;
						return;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":
						callaza_i_clsFDPDMCV = (CALLAZA_FDPDMCV)CALLAZA_p_ParentObject;
						return;
				}
           }
		}

		/// <summary>
		/// Loads the query texts from the form's SQL source by index. Each parent type gets only
		/// the queries its branch in CALLAZA_m_LoadForm uses, and the others stay empty strings.
		/// </summary>
		private void CALLAZA_m_SettingFormSelects()
		{
			if (CALLAZA_p_ParentObject != null)
			{
				switch((CALLAZA_p_ParentObject).GetType().FullName)
				{
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMP":
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":
						// Index 1 is the template with the callaza_parameter placeholder, loaded
						// for the four parent types whose load path substitutes the account into
						// it.
						callaza_i_sDM_SelectUctovnaOsnova   = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
						// callaza_i_clsFDPDMP is non-null only when the parent is CALLAZA_FDPDMP.
						// It was set by CALLAZA_m_SettingParentForms, which is why that method has
						// to run first in the constructor.
						if (callaza_i_clsFDPDMP != null)
						{
							switch (callaza_i_clsFDPDMP.CALLAZA_p_TypPohybu)
							{
								case "T":
								case "I":
									callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD   = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
									callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL  = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
									break;
								case "D":
									callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD   = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
									callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL  = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
									break;
							}
						}
						break;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":
						// Each DAL index serves one acquisition type in CALLAZA_m_LoadForm: 9 for
						// B, 4 for C, 10 for D and 11 for E; index 2 serves the MD flag.
						callaza_i_sDM_SelectUOObstaranieMD   = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName,  2);
						callaza_i_sDM_SelectUOObstaranieBDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName,  9);
						callaza_i_sDM_SelectUOObstaranieCDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName,  4);
						callaza_i_sDM_SelectUOObstaranieDDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
						callaza_i_sDM_SelectUOObstaranieEDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
						break;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
						callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD   = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
						callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL  = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
						break;
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":
						callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD   = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
						callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL  = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
						break;
					// Same two indices as the FDPDMT and FDPDMI cases but swapped, so for this
					// parent MD holds index 6 and DAL index 5, as for an FDPDMP parent with
					// movement type D.
					case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":
						callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD   = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
						callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL  = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
						break;
					case "CALLAZA.MAJETOK.CALLAZA_FDVDM":
						// These two queries are loaded only for a CALLAZA_FDVDM parent.
						callaza_i_sSelect[0]     = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
						callaza_i_sSelect[1]     = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
						break;
				}
			}
		}

		#region "CALLAZA_AddOn"

		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get { return callaza_i_clsAddOn; }
		}

		#endregion

		#region "CALLAZA_Bussines"

		/// <summary>
		/// Delegates to the add-on's business object on every access; nothing is cached in this
		/// form.
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
		}

		#endregion

		#region "CALLAZA_ParentForm"

		/// <summary>
		/// Like the seven parent properties below, returns null unless CALLAZA_m_SettingParentForms
		/// matched the parent's runtime type to this class.
		/// </summary>
		public CALLAZA_FDPDMO CALLAZA_p_ParentFormFDPDMO
		{
			get { return callaza_i_clsFDPDMO; }
		}

		#endregion

		#region "CALLAZA_ParentForm"

		public CALLAZA_FDPDMZ CALLAZA_p_ParentFormFDPDMZ
		{
			get { return callaza_i_clsFDPDMZ; }
		}

		#endregion

		#region "CALLAZA_ParentForm"

		public CALLAZA_FDPDMP CALLAZA_p_ParentFormFDPDMP
		{
			get { return callaza_i_clsFDPDMP; }
		}

		#endregion

		#region "CALLAZA_ParentForm"

		public CALLAZA_FDPDMV CALLAZA_p_ParentFormFDPDMV
		{
			get { return callaza_i_clsFDPDMV; }
		}

		#endregion

		#region "CALLAZA_ParentForm"

		public CALLAZA_FDPDMT CALLAZA_p_ParentFormFDPDMT
		{
			get { return callaza_i_clsFDPDMT; }
		}

		#endregion

		#region "CALLAZA_ParentForm"

		public CALLAZA_FDPDMI CALLAZA_p_ParentFormFDPDMI
		{
			get { return callaza_i_clsFDPDMI; }
		}

		#endregion

		#region "CALLAZA_ParentForm"

		public CALLAZA_FDPDMD CALLAZA_p_ParentFormFDPDMD
		{
			get { return callaza_i_clsFDPDMD; }
		}

		#endregion

		#region "CALLAZA_ParentForm"

		public CALLAZA_FDPDMCV CALLAZA_p_ParentFormFDPDMCV
		{
			get { return callaza_i_clsFDPDMCV; }
		}

		#endregion

		/// <summary>
		/// Fills the matrix before the base load handling runs; if CALLAZA_m_LoadForm throws, the
		/// exception leaves this method and the base handler is not reached.
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}

		/// <summary>
		/// Runs before the press is processed. The base call must stay last, because it is the only
		/// statement that assigns the out parameter BubbleEvent, which C# requires before the
		/// method returns.
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				// Item "1" writes the choice back only in OK mode; in any other mode the press
				// goes to the base handler without touching the parent.
				case "1":
					if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
					{
						CALLAZA_m_NastavUcet();
					}
					break;
			}
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref  pVal, out BubbleEvent);
		}

		/// <summary>
		/// A double-click on the matrix writes the selected row's Col01 back and closes this form
		/// in one step, with no press of item "1".
		/// </summary>
		protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				case "CALLAZA_MCIS":
					CALLAZA_m_NastavUcet();
					// Close comes after the write, and the write clears the flag it used, so the
					// close handler finds that flag already false.
					CALLAZA_p_SboForm.Close();
					break;
			}
			// As in the item-press handler, this base call is what assigns BubbleEvent.
			base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref  pVal, out BubbleEvent);
		}

		/// <summary>
		/// Closing without a choice still resets the parent's state: for the one parent that is
		/// set, the first true flag in the order tested goes back to false and no item value is
		/// written. Because of the else-if chains, one close clears at most one flag. The parents
		/// and flags are tested in the same order as in CALLAZA_m_NastavUcet.
		/// </summary>
		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			if (CALLAZA_p_ParentFormFDPDMZ != null)
			{
				if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD     = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL    = false;
				}
			}
			else if (CALLAZA_p_ParentFormFDPDMP != null)
			{
				if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL = false;
				}
			}
			else if (CALLAZA_p_ParentFormFDPDMV != null)
			{
				if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD     = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL    = false;
				}
			}
			else if (CALLAZA_p_ParentFormFDPDMO != null)
			{
				if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL = false;
				}
			}
			else if (CALLAZA_p_ParentFormFDPDMT != null)
			{
				if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL = false;
				}
			}
			else if (CALLAZA_p_ParentFormFDPDMI != null)
			{
				if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL = false;
				}
			}
			else if (CALLAZA_p_ParentFormFDPDMD != null)
			{
				if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL = false;
				}
			}
			else if (CALLAZA_p_ParentFormFDPDMCV != null)
			{
				if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD     = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL    = false;
				}
			}
			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// Writes the chosen value into the parent item for the parent's first true flag, clears
		/// that flag and refreshes the parent form. The flag order and item names match
		/// CALLAZA_m_LoadForm, so the item read there for preselection is the one written here.
		/// With no selected row the value is an empty string and is still written; with no flag set
		/// nothing is written, but the parent form is still refreshed.
		/// </summary>
		private void CALLAZA_m_NastavUcet()
		{
			string callaza_l_sUcet;

			// Reads Col01, the column CALLAZA_m_LoadForm matches when preselecting, not the Col1
			// column that CALLAZA_m_GetUcet reads.
			callaza_l_sUcet = CALLAZA_m_GetUcet01();

			if (CALLAZA_p_ParentFormFDPDMZ != null)
			{
				if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD)
				{
					// Example: with PressedZaradenieUctujMD true and a selected row whose Col01 is
					// "0123", the parent's CALLAZA_EMD becomes "0123", that flag turns false, and
					// the other three flags keep their values.
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value       = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD     = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value       = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL    = false;
				}
				// Refresh redraws the parent so the written value shows; it runs whether or not a
				// flag was set.
				CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_SboForm.Refresh();
			}
			else if (CALLAZA_p_ParentFormFDPDMP != null)
			{
				if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value       = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD     = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value       = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL    = false;
				}
				CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_SboForm.Refresh();
			}
			else if (CALLAZA_p_ParentFormFDPDMV != null)
			{
				if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value       = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD)
				{
					// FDPDMV, like FDPDMCV, writes the two depreciation values to CALLAZA_EPMD and
					// CALLAZA_EPDL, where FDPDMZ and FDPDMP use CALLAZA_EMDO and CALLAZA_EDO.
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD     = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL    = false;
				}
				CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_SboForm.Refresh();
			}
			else if (CALLAZA_p_ParentFormFDPDMO != null)
			{
				// An FDPDMO parent is tested for the two acquisition flags only, so just
				// CALLAZA_EMD or CALLAZA_EDAL can receive the value; the FDPDMT, FDPDMI and FDPDMD
				// branches below work the same way.
				if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value       = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL = false;
				}
				CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_SboForm.Refresh();
			}
			else if (CALLAZA_p_ParentFormFDPDMT != null)
			{
				if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value       = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL = false;
				}
				CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_SboForm.Refresh();
			}
			else if (CALLAZA_p_ParentFormFDPDMI != null)
			{
				if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value       = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL = false;
				}
				CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_SboForm.Refresh();
			}
			else if (CALLAZA_p_ParentFormFDPDMD != null)
			{
				if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value       = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL = false;
				}
				CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_SboForm.Refresh();
			}
			else if (CALLAZA_p_ParentFormFDPDMCV != null)
			{
				if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value       = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD  = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD)
				{
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD     = false;
				}
				else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL)
				{
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value      = callaza_l_sUcet;
					CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL    = false;
				}
				CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_SboForm.Refresh();
			}
		}

		/// <summary>
		/// Returns the Col1 cell of the first entry in the matrix's selected-row list, or an empty
		/// string when the list is empty.
		/// </summary>
		private string  CALLAZA_m_GetUcet()
		{
			CALLAZA.Base.Form.CALLAZA_Matrix callaza_l_clsMatrix = CALLAZA_p_Matrixes[ "CALLAZA_MCIS" ];
			ArrayList  callaza_l_arrRows  = null ;
			string callaza_l_sUcet = "";
			int callaza_l_iRow = 0 ;

			callaza_l_arrRows = callaza_l_clsMatrix.CALLAZA_m_GetSelectedRows();
			if (callaza_l_arrRows.Count > 0)
			{
				// The (int) cast unboxes the list element, so it throws InvalidCastException if
				// that element is not a boxed int.
				callaza_l_iRow            = ( int )callaza_l_arrRows[0];
				callaza_l_sUcet        = callaza_l_clsMatrix.CALLAZA_m_GetCellValue( "Col1", callaza_l_iRow );
			}
			return callaza_l_sUcet;
		}

		/// <summary>
		/// Returns the Col01 value of the first selected row, or an empty string when nothing is
		/// selected. Col01 is the column used for preselection in CALLAZA_m_LoadForm.
		/// </summary>
		private string  CALLAZA_m_GetUcet01()
		{
			CALLAZA.Base.Form.CALLAZA_Matrix callaza_l_clsMatrix = CALLAZA_p_Matrixes[ "CALLAZA_MCIS" ];
			ArrayList  callaza_l_arrRows  = null ;
			string callaza_l_sUcet = "";
			int callaza_l_iRow = 0 ;

			callaza_l_arrRows = callaza_l_clsMatrix.CALLAZA_m_GetSelectedRows();
			if (callaza_l_arrRows.Count > 0)
			{
				// Only the first entry of the selection list is used; any further selected rows
				// are ignored.
				callaza_l_iRow            = ( int )callaza_l_arrRows[0];
				callaza_l_sUcet        = callaza_l_clsMatrix.CALLAZA_m_GetCellValue( "Col01", callaza_l_iRow );
			}
			return callaza_l_sUcet;
		}

		/// <summary>
		/// Fills CALLAZA_MCIS for the current parent and preselects one account. The parent item
		/// tied to the first true flag gives the value to preselect when it is not empty. Otherwise
		/// the value is the parent's CALLAZA_p_ValueOfAccount, or, for parents whose branch has no
		/// such gate, an empty string.
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{
			CALLAZA.Base.Form.CALLAZA_Matrix callaza_l_clsMatrix;
			string   callaza_l_sSelectReplace;
			string   callaza_l_sValueOfAccount = "";
			string   callaza_l_sTypPohybu;

			string  callaza_l_sSelectMD  = "";
			string  callaza_l_sSelectDAL = "";
			string  callaza_l_sValue     = "";
			try
			{
				// Switches off all six toolbar options that the base helper controls for this
				// form.
				CALLAZA_m_SwitchToolBarIcons( false, false, false, false, false, false);      
				// Item CALLAZA_ENAZ gets a language text looked up by add-on code, form name and
				// the key CALLAZA_m_LoadForm_01.
				CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
					CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

				callaza_l_clsMatrix = CALLAZA_p_Matrixes[ "CALLAZA_MCIS" ];
				// Clearing first means that every branch below that runs no query leaves an empty
				// matrix rather than any rows already in it.
				callaza_l_clsMatrix.CALLAZA_m_Clear();

				if (CALLAZA_p_ParentFormFDPDMZ != null)
				{
					callaza_l_sValueOfAccount = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount;
					// The whole FDPDMZ branch, query included, runs only when the parent's
					// CALLAZA_p_ValueOfAccount is non-empty; otherwise the matrix stays empty and
					// nothing is preselected.
					if (callaza_l_sValueOfAccount != string.Empty)
					{
						// Freeze wraps the fill, update and selection-mode change so the form
						// redraws once; CALLAZA_m_GetUctovnaOsnova runs the same sequence.
						CALLAZA_p_SboForm.Freeze( true );
						// Single quotes in the account are doubled so the value stays one SQL
						// string literal. Replace substitutes every occurrence of
						// callaza_parameter in the query text.
						callaza_l_sSelectReplace = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", callaza_l_sValueOfAccount.Replace("'", "''"));
						callaza_l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelectReplace);
						callaza_l_clsMatrix.CALLAZA_m_SelectionModeAuto();
						callaza_l_clsMatrix.CALLAZA_m_Update();
						CALLAZA_p_SboForm.Freeze( false );

						// When the parent's current item value is not empty, it replaces
						// CALLAZA_p_ValueOfAccount for preselection. Example:
						// CALLAZA_p_ValueOfAccount "012" goes into the query; with
						// PressedZaradenieUctujMD true and CALLAZA_EMD holding "0123", the row
						// whose Col01 is "0123" is selected.
						if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						if (callaza_l_sValueOfAccount == string.Empty)
						{
							callaza_l_sValueOfAccount =  CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount;
						}
						// Selects the rows whose Col01 equals the chosen value, the same column
						// CALLAZA_m_GetUcet01 reads back.
						callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01" , callaza_l_sValueOfAccount);
						// After this reset, the next load for this parent fills the matrix only if
						// CALLAZA_p_ValueOfAccount is set again, because an empty value skips the
						// whole branch.
						CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount = string.Empty;
					}
				}
				else if (CALLAZA_p_ParentFormFDPDMP != null)
				{

					callaza_l_sValueOfAccount = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount;
					// As for FDPDMZ, this branch runs only with a non-empty
					// CALLAZA_p_ValueOfAccount. For movement types D, T and I, though, the account
					// is used only for preselection and not in the query.
					if (callaza_l_sValueOfAccount != string.Empty)
					{
						callaza_l_sSelectReplace = "";
						// callaza_i_clsFDPDMP and CALLAZA_p_ParentFormFDPDMP refer to the same
						// parent object.
						callaza_l_sTypPohybu     = callaza_i_clsFDPDMP.CALLAZA_p_TypPohybu;
						switch (callaza_l_sTypPohybu)
						{
							case "D":
							case "T":
							case "I":
								if (callaza_i_clsFDPDMP.CALLAZA_p_PressedPohybUctujMD)
								{
									callaza_l_sSelectMD = callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD;
									CALLAZA_m_GetUctovnaOsnova( callaza_l_sSelectMD, callaza_l_clsMatrix );
								} 
								else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
								{
									callaza_l_sSelectDAL = callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL;
									CALLAZA_m_GetUctovnaOsnova( callaza_l_sSelectDAL, callaza_l_clsMatrix );
								} 
								break;
  						    // Any other movement type, including an empty one, runs the template
  						    // query with the account substituted and quotes doubled.
  						    default:
								callaza_l_sSelectReplace = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", callaza_l_sValueOfAccount.Replace("'", "''"));
								CALLAZA_m_GetUctovnaOsnova( callaza_l_sSelectReplace, callaza_l_clsMatrix );
								break;
						}

						// Preselection follows the same first-true-flag order that
						// CALLAZA_m_NastavUcet uses for writing.
						if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						if (callaza_l_sValueOfAccount == string.Empty)
						{
							callaza_l_sValueOfAccount =  CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount;
						}

						callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01" , callaza_l_sValueOfAccount);
						CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount = string.Empty;
					}
				}
				else if (CALLAZA_p_ParentFormFDPDMV != null)
				{
					// Same steps as the FDPDMZ branch, except that the depreciation flags read
					// CALLAZA_EPMD and CALLAZA_EPDL.
					callaza_l_sValueOfAccount = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount;
					if (callaza_l_sValueOfAccount != string.Empty)
					{
						CALLAZA_p_SboForm.Freeze( true );
						callaza_l_sSelectReplace = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", callaza_l_sValueOfAccount.Replace("'", "''"));
						callaza_l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelectReplace);
						callaza_l_clsMatrix.CALLAZA_m_SelectionModeAuto();
						callaza_l_clsMatrix.CALLAZA_m_Update();
						CALLAZA_p_SboForm.Freeze( false );

						if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						if (callaza_l_sValueOfAccount == string.Empty)
						{
							callaza_l_sValueOfAccount =  CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount;
						}
						callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01" , callaza_l_sValueOfAccount);
						CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount = string.Empty;
					}
				}
				else if (CALLAZA_p_ParentFormFDPDMCV != null)
				{
					// Same form as the FDPDMV branch, with the same item names and the same reset
					// of CALLAZA_p_ValueOfAccount at the end.
					callaza_l_sValueOfAccount = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount;
					if (callaza_l_sValueOfAccount != string.Empty)
					{
						CALLAZA_p_SboForm.Freeze( true );
						callaza_l_sSelectReplace = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", callaza_l_sValueOfAccount.Replace("'", "''"));
						callaza_l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelectReplace);
						callaza_l_clsMatrix.CALLAZA_m_SelectionModeAuto();
						callaza_l_clsMatrix.CALLAZA_m_Update();
						CALLAZA_p_SboForm.Freeze( false );

						if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL)
						{
							callaza_l_sValue = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value;
							if (callaza_l_sValue != string.Empty)
							{
								callaza_l_sValueOfAccount = callaza_l_sValue;
							}
						}
						if (callaza_l_sValueOfAccount == string.Empty)
						{
							callaza_l_sValueOfAccount =  CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount;
						}
						callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01" , callaza_l_sValueOfAccount);
						CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount = string.Empty;
					}
				}
				else if (CALLAZA_p_ParentFormFDPDMO != null)
				{
					// This branch has no CALLAZA_p_ValueOfAccount gate and never clears that
					// property. The query is chosen by the flag alone, and the preselection value
					// starts as an empty string, replaced only by a non-empty parent item.
					if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD)
					{
						CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectUOObstaranieMD, callaza_l_clsMatrix );

						callaza_l_sValue = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
						if (callaza_l_sValue != string.Empty)
						{
							callaza_l_sValueOfAccount = callaza_l_sValue;
						}
					}
					else if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL)
					{
						string callaza_l_sSposobObstarania;

						// Acquisition type B, C, D or E picks the DAL query. Any other value runs
						// no query, so the matrix stays empty and only the selection call below
						// runs.
						callaza_l_sSposobObstarania = CALLAZA_p_ParentFormFDPDMO.callaza_p_sSetSposobObstarania;
						switch (callaza_l_sSposobObstarania)
						{
							case "B":
								CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectUOObstaranieBDAL, callaza_l_clsMatrix );
								callaza_l_sValue = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
								if (callaza_l_sValue != string.Empty)
								{
									callaza_l_sValueOfAccount = callaza_l_sValue;
								}
							    break;
							case "C":
								CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectUOObstaranieCDAL, callaza_l_clsMatrix );
								callaza_l_sValue = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
								if (callaza_l_sValue != string.Empty)
								{
									callaza_l_sValueOfAccount = callaza_l_sValue;
								}
							    break;
							case "D":
								CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectUOObstaranieDDAL, callaza_l_clsMatrix );
								callaza_l_sValue = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
								if (callaza_l_sValue != string.Empty)
								{
									callaza_l_sValueOfAccount = callaza_l_sValue;
								}
							    break;
							case "E":
								CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectUOObstaranieEDAL, callaza_l_clsMatrix );
								callaza_l_sValue = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
								if (callaza_l_sValue != string.Empty)
								{
									callaza_l_sValueOfAccount = callaza_l_sValue;
								}
							    break;
						}
					}
					// Runs even when no flag is set, and then receives an empty string; the
					// FDPDMT, FDPDMI and FDPDMD branches below do the same.
					callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01" , callaza_l_sValueOfAccount);
				}
				else if (CALLAZA_p_ParentFormFDPDMT != null)
				{
					// The technical-improvement, increase and decrease parents share the two
					// queries set in CALLAZA_m_SettingFormSelects. Which query each of them gets
					// was fixed there by the parent type.
					if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD)
					{
						CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, callaza_l_clsMatrix );

						callaza_l_sValue = CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
						if (callaza_l_sValue != string.Empty)
						{
							callaza_l_sValueOfAccount = callaza_l_sValue;
						}
					}
					else if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL)
					{
						CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, callaza_l_clsMatrix );
						callaza_l_sValue = CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
						if (callaza_l_sValue != string.Empty)
						{
							callaza_l_sValueOfAccount = callaza_l_sValue;
						}
					}
					callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01" , callaza_l_sValueOfAccount);
				}
				else if (CALLAZA_p_ParentFormFDPDMI != null)
				{
					// Same flow as the FDPDMT branch, using the price-increase flags; for this
					// parent the MD field holds index 5 and the DAL field index 6.
					if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD)
					{
						CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, callaza_l_clsMatrix );

						callaza_l_sValue = CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
						if (callaza_l_sValue != string.Empty)
						{
							callaza_l_sValueOfAccount = callaza_l_sValue;
						}
					}
					else if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL)
					{
						CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, callaza_l_clsMatrix );
						callaza_l_sValue = CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
						if (callaza_l_sValue != string.Empty)
						{
							callaza_l_sValueOfAccount = callaza_l_sValue;
						}
					}
					callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01" , callaza_l_sValueOfAccount);
				}
				else if (CALLAZA_p_ParentFormFDPDMD != null)
				{
					// For this parent the MD field holds index 6 and the DAL field index 5, the
					// reverse of the FDPDMI branch above.
					if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD)
					{
						CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, callaza_l_clsMatrix );

						callaza_l_sValue = CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
						if (callaza_l_sValue != string.Empty)
						{
							callaza_l_sValueOfAccount = callaza_l_sValue;
						}
					}
					else if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL)
					{
						CALLAZA_m_GetUctovnaOsnova( callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, callaza_l_clsMatrix );
						callaza_l_sValue = CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
						if (callaza_l_sValue != string.Empty)
						{
							callaza_l_sValueOfAccount = callaza_l_sValue;
						}
					}
					callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01" , callaza_l_sValueOfAccount);
				}
			}
			catch(Exception exc)
			{
				// Passes any exception on to CALLAZA_m_FormLoadEvent, the caller of this method.
				throw(exc);
			}
		}

		/// <summary>
		/// Fills the given matrix from one complete query text, switches it to automatic selection
		/// mode and updates it, all between Freeze(true) and Freeze(false) so the form redraws
		/// once. No placeholder substitution happens here, so a text that still contains
		/// callaza_parameter is run as it is.
		/// </summary>
		private void CALLAZA_m_GetUctovnaOsnova(string callaza_a_sSelectUctovnaOsnova, CALLAZA.Base.Form.CALLAZA_Matrix callaza_a_clsMatrix)
		{
			CALLAZA_p_SboForm.Freeze( true );
			callaza_a_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_a_sSelectUctovnaOsnova);
			callaza_a_clsMatrix.CALLAZA_m_SelectionModeAuto();
			callaza_a_clsMatrix.CALLAZA_m_Update();
			CALLAZA_p_SboForm.Freeze( false );
		}
	}
}
