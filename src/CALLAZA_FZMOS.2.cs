/*
 * Shows a single-selection list in matrix CALLAZA_MMOS and writes the chosen row back to the form
 * that opened it. The constructor records which of four known parent types opened the form and
 * loads the list query only for those types. On form load the matrix is filled from that query. A
 * double-click on the matrix, or pressing item 1 with a row selected, runs the hand-back. The
 * hand-back copies columns of the selected row into the parent's items, switches the parent to
 * update mode and closes this form. With any other parent the list is neither filled nor handed
 * back.
 */
using System;
using System.Collections;
using System.Data;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Control;
using CALLAZA.Base.Form;
using CALLAZA.Base.SBO_UDO;
using CALLAZA.Base.SBO_UDT;
using CALLAZA.Base.SBO_UserQueries;

using SAPbouiCOM;
using SAPbobsCOM;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Class : Majetok - Stredisko
	/// </summary>
	public partial class CALLAZA_FZMOS : CALLAZA_Form
	{
		public CALLAZA_FZMOS (CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
		  : base (callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_sErrMsg = "";
			// The query stays empty unless CALLAZA_m_SettingFormSelects recognises the parent
			// type.
			callaza_i_sSelectPolozka_KP = "";

			// This must come before the lines below, because CALLAZA_p_AddOn and
			// CALLAZA_p_Bussiness read this field for the language lookup and the query load.
			this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The list title comes from the language table under the key CALLAZA_FZMOS_01.
            callaza_i_sNazovCislenika = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FZMOS_01");
            CALLAZA_m_SettingParentObjects(); // nastevit premnenné pre Reference object 
			CALLAZA_m_SettingFormSelects(); // nastavi selecty formu
			return;
		}
		#region "Setting APP/Form variables"

		/// <summary>
		/// Matches the parent's exact runtime type name, so a subclass of one of these types is not
		/// recognised. Only one of the four parent fields is assigned here.
		/// </summary>
		private void CALLAZA_m_SettingParentObjects()
		{
			// With a null parent no parent field is assigned, and the load and hand-back both
			// treat that as having no caller.
			if(this.CALLAZA_p_ParentObject != null)
				switch(this.CALLAZA_p_ParentObject.GetType().FullName)
				{
                    case "CALLAZA.MAJETOK.CALLAZA_SAPMENU": this.callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)this.CALLAZA_p_ParentObject; break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ": this.callaza_i_clsFDPDMZ = (CALLAZA_FDPDMZ)this.CALLAZA_p_ParentObject; break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDVDM": this.callaza_i_clsFDVDM = (CALLAZA_FDVDM)this.CALLAZA_p_ParentObject; break;
                    case "CALLAZA.MAJETOK.CALLAZA_FVINVZ": this.callaza_i_clsFVINVZ = (CALLAZA_FVINVZ)this.CALLAZA_p_ParentObject; break;
                    default:
                        return;      
                }
		}

		/// <summary>
		/// Uses the same four type names as CALLAZA_m_SettingParentObjects. A new parent type needs
		/// both switches, a field, a getter, a load check and a branch in the hand-back.
		/// </summary>
		private void CALLAZA_m_SettingFormSelects()
		{
			if(this.CALLAZA_p_ParentObject != null)
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_SAPMENU":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
                    case "CALLAZA.MAJETOK.CALLAZA_FDVDM":        
                    case "CALLAZA.MAJETOK.CALLAZA_FVINVZ":       
                        // Takes the first query (index 0) from the form's SQL source file, so
                        // every recognised parent shares this one list.
                        callaza_i_sSelectPolozka_KP = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 0);
                        break;
                    default:
                        return; 
                }
		}
		#endregion
		#region "Getters and Setters"
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{ get { return this.callaza_i_clsAddOn; } }

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{ get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; } }

		public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
		{ get { return this.callaza_i_clsSAPMENU; } }

		public CALLAZA_FDPDMZ CALLAZA_p_ParentFormFDPDMZ
        { get { return this.callaza_i_clsFDPDMZ; } }

        public CALLAZA_FDVDM CALLAZA_p_ParentFormFDVDM
        { get { return this.callaza_i_clsFDVDM; } }

        public CALLAZA_FVINVZ CALLAZA_p_ParentFormFVINVZ
        { get { return this.callaza_i_clsFVINVZ; } }

		#endregion

       #region "Setting Form Events"

		/// <summary>
		/// Override of Events
		/// </summary>
		
		protected override void CALLAZA_m_FormLoadEvent()
		{ CALLAZA_m_LoadForm(); base.CALLAZA_m_FormLoadEvent(); }

		/// <summary>
		/// Runs the hand-back only for double-clicks on the list matrix; other items go straight to
		/// the base handler.
		/// </summary>
		protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			if (pVal.ItemUID == "CALLAZA_MMOS")
			{
				this.CALLAZA_m_HandleMatrixDoubleClick ();
			}
			base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE (ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE (ref ItemEvent pVal, out bool BubbleEvent)
		{
			// Item "1" is the standard OK button of an SAP Business One form. With no selected row
			// it only warns, using a message keyed under this method's name, and in both cases the
			// base handler still runs afterwards.
			if(pVal.ItemUID == "1")
			{
				if(this.CALLAZA_p_Matrixes.Item ("CALLAZA_MMOS").CALLAZA_m_GetSelectedRows ().Count == 0)
				{
					this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01"), 1, "", "", "");
				}
				else
				{
					this.CALLAZA_m_HandleMatrixDoubleClick ();
				}
			}
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE (ref pVal, out BubbleEvent);
		}
		
		#endregion

       #region "METODY"

		private void CALLAZA_m_LoadForm()
		{
			try
			{
                // Same parent check as the hand-back: nothing is filled unless a known parent was
                // recorded.
                if (this.CALLAZA_p_ParentObjectSAPMENU != null || this.CALLAZA_p_ParentFormFDPDMZ != null || this.CALLAZA_p_ParentFormFDVDM != null || this.CALLAZA_p_ParentFormFVINVZ != null)
				{
					this.CALLAZA_p_Items.Item("CALLAZA_ENAZ").CALLAZA_p_Value = callaza_i_sNazovCislenika;

					CALLAZA_Matrix callaza_l_MMOS = this.CALLAZA_p_Matrixes.Item ("CALLAZA_MMOS");
					// Freezing stops the form from redrawing while the matrix is refilled. It is
					// lifted only after CALLAZA_m_Update.
					this.CALLAZA_p_SboForm.Freeze (true);
					callaza_l_MMOS.CALLAZA_m_SetMatrixFromDataSupply (callaza_i_sSelectPolozka_KP);
					// Single selection leaves the hand-back at most one row to read, which it
					// takes as index 0 of the selected rows.
					callaza_l_MMOS.CALLAZA_m_SelectionModeSingle ();
					callaza_l_MMOS.CALLAZA_m_Update();
					this.CALLAZA_p_SboForm.Freeze (false);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Checks the parents in a fixed order and serves only the first one set; since only one is
		/// ever assigned, one branch runs for a known parent. Every branch closes the form, even
		/// when no row was selected.
		/// </summary>
		private void CALLAZA_m_HandleMatrixDoubleClick()
		{                     
            if (this.CALLAZA_p_ParentFormFDPDMZ != null)
			{
				ArrayList callaza_l_alSelectedRows =  this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(this.CALLAZA_p_SboForm, "CALLAZA_MMOS");
				if(callaza_l_alSelectedRows.Count > 0)
				{
					// Reads the selected matrix row back as a record. Columns are addressed by
					// position 1, 2 and 3 and also by the name Col8, so changing the column order
					// of the list query changes which values reach the parent.
					DataRow callaza_l_Row = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixRecord (this.CALLAZA_p_SboForm, "CALLAZA_MMOS", (int)callaza_l_alSelectedRows[0]).Rows[0];
					int resultType = 1;
					// Column 1 goes into CALLAZA_COS through the parent's own setter, which
					// returns false and an error text when it refuses the value.
					if (!this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_NastavItemValue("CALLAZA_COS", callaza_l_Row[1].ToString (), false, out callaza_i_sErrMsg))
					{
						// The message box offers OK and No and returns the number of the pressed
						// button. Example: the setter fails and the user presses No, so resultType
						// becomes 2. EPOS and EKPOS then stay unchanged, but the form still closes
						// below.
						resultType = this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "");
					}
					if (resultType == 1)
					{
                        this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items.Item("CALLAZA_EPOS").CALLAZA_p_Value = callaza_l_Row[2].ToString();
                        this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items.Item("CALLAZA_EKPOS").CALLAZA_p_Value = callaza_l_Row[3].ToString();
                        // The result of this setter is not checked, and it overwrites
                        // callaza_i_sErrMsg.
                        this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_NastavItemValue("CALLAZA_EOSOD", callaza_l_Row["Col8"].ToString(), false, out callaza_i_sErrMsg);
                        this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_DobaOdpisovania(false);
                        // Called last, after all items of the parent have been written.
                        this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_ModeUpdate();
					}
				}
				this.CALLAZA_p_SboForm.Close();
				return;
			}
            // Unlike the first branch, this one copies only columns 2 and 3 and sets no other
            // item.
            if (this.CALLAZA_p_ParentFormFDVDM != null)
            {
                ArrayList callaza_l_alSelectedRows = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(this.CALLAZA_p_SboForm, "CALLAZA_MMOS");
                if (callaza_l_alSelectedRows.Count > 0)
                {
                    DataRow callaza_l_Row = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixRecord(this.CALLAZA_p_SboForm, "CALLAZA_MMOS", (int)callaza_l_alSelectedRows[0]).Rows[0];
                    this.CALLAZA_p_ParentFormFDVDM.CALLAZA_p_Items.Item("CALLAZA_EPOS").CALLAZA_p_Value = callaza_l_Row[2].ToString();
                    this.CALLAZA_p_ParentFormFDVDM.CALLAZA_p_Items.Item("CALLAZA_EKPOS").CALLAZA_p_Value = callaza_l_Row[3].ToString();
                    this.CALLAZA_p_ParentFormFDVDM.CALLAZA_m_ModeUpdate();
                }
                this.CALLAZA_p_SboForm.Close();
                return;
            }
            // Same copy as the previous branch; as the last branch it needs no return.
            if (this.CALLAZA_p_ParentFormFVINVZ != null)
            {
                ArrayList callaza_l_alSelectedRows = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixSelectedRows(this.CALLAZA_p_SboForm, "CALLAZA_MMOS");
                if (callaza_l_alSelectedRows.Count > 0)
                {
                    DataRow callaza_l_Row = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixRecord(this.CALLAZA_p_SboForm, "CALLAZA_MMOS", (int)callaza_l_alSelectedRows[0]).Rows[0];
                    this.CALLAZA_p_ParentFormFVINVZ.CALLAZA_p_Items.Item("CALLAZA_EPOS").CALLAZA_p_Value = callaza_l_Row[2].ToString();
                    this.CALLAZA_p_ParentFormFVINVZ.CALLAZA_p_Items.Item("CALLAZA_EKPOS").CALLAZA_p_Value = callaza_l_Row[3].ToString();
                    this.CALLAZA_p_ParentFormFVINVZ.CALLAZA_m_ModeUpdate();
                }
                this.CALLAZA_p_SboForm.Close();
            }
		}

		#endregion
	}
}
