/*
 * Drives a form opened from a CALLAZA_FDPDM parent that loads one record for the parent's
 * CALLAZA_p_IDMajetok and CALLAZA_p_IDPohyb. The user can re-pick accounts from CTU templates and
 * OcrCode values. On the CALLAZA_BPAP button the changes are written to the CALLAZA_MPOH,
 * CALLAZA_MEM and CALLAZA_MPP user tables, and balancing journal entries are posted, all inside
 * one company transaction. The constructor takes CALLAZA_p_TypPohybu from the parent and picks SQL
 * texts by index from the form's XML source; later methods fill their placeholders. Form load
 * establishes a CALLAZA_MPP row that closing deletes while CALLAZA_p_RecordOnlyEstablished is
 * still true. Suffixed items such as CALLAZA_EKST1, CALLAZA_EKST2 hold the parts of a
 * semicolon-joined OcrCode string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.El_Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.Form.FormDataSupply;
using CALLAZA.Base.Form.FormDataProcess;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using SAPbobsCOM;
using SAPbouiCOM;

using System.Drawing;


namespace CALLAZA.MAJETOK
{
	public partial class CALLAZA_FDPDMP : CALLAZA_Form
	{
		/// <summary>
		/// Sets every working field to a known start value, then reads the parent and loads the SQL
		/// texts. The select strings start empty, so a CALLAZA_p_TypPohybu value that none of the
		/// branches in CALLAZA_m_SettingFormSelects knows leaves the type-specific ones empty.
		/// </summary>
		public CALLAZA_FDPDMP(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
		: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			// Flag passed as the only parameter to the stored procedure in
			// CALLAZA_m_GetInventarneCislo each time a journal entry pair is posted.
			this.callaza_i_sMajetok_Flag = "I";
			this.callaza_i_sInternyDoklad = "";
			// Collects, in posting order, every number returned by CALLAZA_m_GetInventarneCislo;
			// the update writes them to U_CALLAZA_IDOK1, U_CALLAZA_IDOK2 and so on.
			this.callaza_i_alInternyDoklad = new ArrayList();
			// CALLAZA_MPP is the table for this form's own record (established on load, updated
			// last, deleted on an unconfirmed close), CALLAZA_MPOH is updated with the parent's
			// second foreign key and CALLAZA_MEM with the first.
			this.callaza_i_sUserTableName = "CALLAZA_MPP";
			this.callaza_i_sUserTableNameMPOH = "CALLAZA_MPOH";
			this.callaza_i_sUserTableNameForeign = "CALLAZA_MEM";
			this.callaza_i_sErrMsg = string.Empty;
			this.callaza_i_sValueOfAccount = "";
			this.callaza_i_sSumaCena = "";
			this.callaza_i_sSumaOpravky = "";
			this.callaza_i_sSumaCenaSM = "";
			this.callaza_i_sSumaOpravkySM = "";
			this.callaza_i_sRef1Poh = string.Empty;
			this.callaza_i_sRef1O = string.Empty;
			this.callaza_i_sStrediskoOld = string.Empty;
			this.callaza_i_sProjekt = string.Empty;
			this.callaza_i_sTypPohybu = "";
			this.callaza_i_sStrediskoNew = string.Empty;
			this.callaza_i_sItemKST = string.Empty;
			// Stays -1 until CALLAZA_m_GetNastaveniaPohybu reads the BPL column; it is copied to
			// both journal lines only when branches are enabled.
			this.callaza_i_iPobocka = -1;
			this.callaza_i_sSelectUdaje = "";
			this.callaza_i_sSelectSumy = "";
			this.callaza_i_sSelectNastaveniaPohybu = "";
			this.callaza_i_sSelectKontrolaDatumuPreradenia = "";
			this.callaza_i_sSelectPredkontacia = "";
			this.callaza_i_sSelectAcctCodePreSegmentovane = "";
			this.callaza_i_sSelectCTUValidValuesDB = "";
			this.callaza_i_sSelectSeries = "";
			
			// Must be assigned before the two calls below, because CALLAZA_p_Bussiness reads its
			// business object through this field and CALLAZA_m_SettingFormSelects uses it for
			// every select.
			this.callaza_i_clsAddOn = callaza_a_clsAddOn;
			
			// Order matters: the parent supplies callaza_i_sTypPohybu, and
			// CALLAZA_m_SettingFormSelects branches on that value to choose the select indexes.
			CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }


        #region PRIVATE METHODS

        #region CALLAZA_m_SettingParentForms

        /// <summary>
        /// Accepts the parent only when its runtime type's full name is exactly
        /// CALLAZA.MAJETOK.CALLAZA_FDPDM. For any other parent, or none, callaza_i_clsFDPDM stays
        /// unset and callaza_i_sTypPohybu stays empty. The CALLAZA_BPAP handler checks for that
        /// unset parent before updating.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (base.CALLAZA_p_ParentObject != null)
            {
                if (base.CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
                {
                    this.callaza_i_clsFDPDM = (CALLAZA_FDPDM)((object)base.CALLAZA_p_ParentObject);
                    this.callaza_i_sTypPohybu = this.callaza_i_clsFDPDM.CALLAZA_p_TypPohybu;
                }
            }
        }



        #endregion

        /// <summary>
        /// Reads numbered SQL texts from the form's XML source. Indexes 5, 7, 8 and 9 (date check,
        /// segmented account lookup, CTU combo values, series) are loaded for every type. For "Z"
        /// the udaje, sumy, nastavenia and predkontacia selects are 1, 2, 4 and 6; for "W" they are
        /// 10, 3, 13 and 17. "T", "I" and "D" share 11 and 12 and differ only in the nastavenia
        /// select, which is 14, 15 or 16. Those three types load no predkontacia select, and
        /// CALLAZA_m_LoadForm disables CALLAZA_CTU for them.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            this.callaza_i_sSelectKontrolaDatumuPreradenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 5);
            this.callaza_i_sSelectAcctCodePreSegmentovane = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 7);
            this.callaza_i_sSelectCTUValidValuesDB = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 8);
            this.callaza_i_sSelectSeries = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 9);
            // Each branch returns so that only one set of type-specific selects is ever loaded;
            // the values are raw texts whose placeholders are replaced later.
            if (this.callaza_i_sTypPohybu == "Z")
            {
                this.callaza_i_sSelectUdaje = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
                this.callaza_i_sSelectSumy = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
                this.callaza_i_sSelectNastaveniaPohybu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 4);
                this.callaza_i_sSelectPredkontacia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 6);
                return;
            }
            if (this.callaza_i_sTypPohybu == "W")
            {
                this.callaza_i_sSelectUdaje = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 10);
                this.callaza_i_sSelectSumy = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 3);
                this.callaza_i_sSelectNastaveniaPohybu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 13);
                this.callaza_i_sSelectPredkontacia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 17);
                return;
            }
            // "T", "I" and "D" share the data and sums selects; the switch below only picks which
            // settings select to use.
            if (this.callaza_i_sTypPohybu == "T" || this.callaza_i_sTypPohybu == "I" || this.callaza_i_sTypPohybu == "D")
            {
                this.callaza_i_sSelectUdaje = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 11);
                this.callaza_i_sSelectSumy = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 12);

                switch (this.callaza_i_sTypPohybu)
                {
                    case "T":
                        this.callaza_i_sSelectNastaveniaPohybu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 14);
                        break;
                    case "I":
                        this.callaza_i_sSelectNastaveniaPohybu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 15);
                        break;
                    case "D":
                        this.callaza_i_sSelectNastaveniaPohybu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 16);
                        break;
                }
            }
        }

        #region PROPERTIES

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Resolved on every access through the add-on object, so it needs callaza_i_clsAddOn to be
        /// set first; the constructor does that.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// Null when the form was not opened from a CALLAZA_FDPDM. CALLAZA_m_LoadUdaje,
        /// CALLAZA_m_LoadPopisy and CALLAZA_m_VyplnSablonuPredkontacie read it without a check.
        /// </summary>
        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get
            {
                return this.callaza_i_clsFDPDM;
            }
        }

        /// <summary>
        /// Set to true only in CALLAZA_m_HandleValueOfAccount, just before the CALLAZA_FZUO form
        /// opens for the CALLAZA_BMD button; the setter lets other code holding this form reset it.
        /// </summary>
        public bool CALLAZA_p_PressedPohybUctujMD
        {
            set
            {
                this.callaza_i_bPressedPohybUctujMD = value;
            }
            get
            {
                return this.callaza_i_bPressedPohybUctujMD;
            }
        }

        public bool CALLAZA_p_PressedPohybUctujDAL
        {
            set
            {
                this.callaza_i_bPressedPohybUctujDAL = value;
            }
            get
            {
                return this.callaza_i_bPressedPohybUctujDAL;
            }
        }

        public bool CALLAZA_p_PressedOdpisyUctujMD
        {
            set
            {
                this.callaza_i_bPressedOdpisyUctujMD = value;
            }
            get
            {
                return this.callaza_i_bPressedOdpisyUctujMD;
            }
        }

        public bool CALLAZA_p_PressedOdpisyUctujDAL
        {
            set
            {
                this.callaza_i_bPressedOdpisyUctujDAL = value;
            }
            get
            {
                return this.callaza_i_bPressedOdpisyUctujDAL;
            }
        }

        /// <summary>
        /// Holds the account text that CALLAZA_m_HandleUctovnictvo chose for the pressed button;
        /// CALLAZA_m_HandleValueOfAccount opens CALLAZA_FZUO only when it is non-empty.
        /// </summary>
        public string CALLAZA_p_ValueOfAccount
        {
            set
            {
                this.callaza_i_sValueOfAccount = value;
            }
            get
            {
                return this.callaza_i_sValueOfAccount;
            }
        }

        /// <summary>
        /// The items with suffix 3 hold the account values as loaded. These four getters supply the
        /// "old" side of each pair posted in CALLAZA_m_AktualizujPohyb, while the items with suffix
        /// 2 hold the new, resolved accounts.
        /// </summary>
        private string CALLAZA_p_PohybUctujMDold
        {
            get
            {
                return base.CALLAZA_p_Items["CALLAZA_EMD3"].CALLAZA_p_ValueConverted;
            }
        }

        private string CALLAZA_p_PohybUctujDALold
        {
            get
            {
                return base.CALLAZA_p_Items["CALLAZA_EDAL3"].CALLAZA_p_ValueConverted;
            }
        }

        private string CALLAZA_p_OdpisyUctujDALold
        {
            get
            {
                return base.CALLAZA_p_Items["CALLAZA_EDO3"].CALLAZA_p_ValueConverted;
            }
        }

        private string CALLAZA_p_OdpisyUctujMDold
        {
            get
            {
                return base.CALLAZA_p_Items["CALLAZA_EMDO3"].CALLAZA_p_ValueConverted;
            }
        }

        public string CALLAZA_p_TypPohybu
        {
            get
            {
                return this.callaza_i_sTypPohybu;
            }
        }

        /// <summary>
        /// UID of the OcrCode edit that a CALLAZA_FZSODIM form started from this form should fill:
        /// CALLAZA_EKST or CALLAZA_EPKST.
        /// </summary>
        public string CALLAZA_p_ItemKST
        {
            get
            {
                return this.callaza_i_sItemKST;
            }
        }

        #endregion
		#endregion PRIVATE METHODS
		
		
		#region EVENT HANDLERS

		#region FORM DLL_EVENTS
		/// <summary>
		/// Loads the form's data and layout before the base handler runs, so the base sees the
		/// finished layout.
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();
			
			base.CALLAZA_m_FormLoadEvent();
		}
		
		/// <summary>
		/// CALLAZA_m_LoadForm establishes a placeholder CALLAZA_MPP row on every open. If the form
		/// closes while that row is still only established, it is deleted by the primary key value
		/// so no empty record is left behind.
		/// </summary>
		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			if(CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
			{
				CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			}

			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		#endregion FORM DLL_EVENTS
		
		#region CONTROL DLL_EVENTS
		/// <summary>
		/// Items can be empty while the form is still being built, and the indexer would then have
		/// nothing to find for the focused UID.
		/// </summary>
		protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			if(base.CALLAZA_p_Items.Count > 0) base.CALLAZA_p_FocusedItem = base.CALLAZA_p_Items[pVal.ItemUID];

			base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		
		/// <summary>
		/// Handles the form's buttons. Any exception from these actions is shown in a message box
		/// instead of escaping, and the base handler runs in every case.
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			try
			{
                switch (pVal.ItemUID)
                {
                    // The update runs only when at least one item has changed and a parent form
                    // exists. Only after a successful transaction does the parent refresh and this
                    // form close. On failure the form stays open with the user's entries.
                    case "CALLAZA_BPAP":
                        {
                            if (base.CALLAZA_p_ItemsChanged.Count > 0)
                            {
                                if (this.callaza_i_clsFDPDM != null)
                                {
                                    CALLAZA_m_AktualizujPohyb();

                                    if (this.callaza_i_bAktualizujPohybOK) //ak je vsetko OK
                                    {
                                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm(); //obnovim form 

                                        base.CALLAZA_p_SboForm.Close(); //zatvorim tento formular 
                                    }
                                }
                            }
                            else
                            {
                                // Nothing has changed, so the user gets a message from the
                                // language resources and no update is attempted.
                                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            }

                            break;
                        }
                    // The four account buttons share one handler, which picks the template or old
                    // account for the button and opens the selection form.
                    case "CALLAZA_BMD":
                    case "CALLAZA_BDAL":
                    case "CALLAZA_BMDO":
                    case "CALLAZA_BDO":
                        {
                            CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);

                            break;
                        }
                    case "CALLAZA_BKST":
                    case "CALLAZA_BPKST":
                        {
                            // Maps the button to its edit by swapping the prefix, for example
                            // CALLAZA_BKST becomes CALLAZA_EKST and CALLAZA_BPKST becomes
                            // CALLAZA_EPKST. CALLAZA_FZSODIM is then created with this form as its
                            // parent object.
                            this.callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);

                            break;
                        }
                }
			}
			catch(Exception err)
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(err.Message, 1, "", "", "");
			}
			
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}
		
		/// <summary>
		/// A selection in CALLAZA_CTU reloads the account templates and marks the combo as changed.
		/// Templates therefore follow the combo immediately, not when the form is saved.
		/// </summary>
		protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
            if (pVal.ItemUID == "CALLAZA_CTU")
            {
                base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                CALLAZA_m_HandleComboCTU(pVal.ItemUID);
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		
		/// <summary>
		/// Runs after validation. Only the date and the two OcrCode edits need extra handling.
		/// </summary>
		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			switch(pVal.ItemUID)
			{
                // A new date can change which journal series are valid, so the series combo is
                // reloaded. Outside form load, when more than one series is offered, the combo is
                // clicked so the user sees the choice.
                case "CALLAZA_EDP":
                    {
                        if (pVal.ItemChanged)
                        {
                            CALLAZA_m_NacitanieSeries();

                            if (!this.callaza_i_bLoadForm)
                            {
                                if (base.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues.Count > 1)
                                {
                                    base.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_m_Click();
                                }
                            }
                        }

                        break;
                    }
                // The edit UID is stored even when nothing changed. It is split into its suffixed
                // items only after a successful validation that changed the value.
                case "CALLAZA_EKST":
                case "CALLAZA_EPKST":
                    {
                        this.callaza_i_sItemKST = pVal.ItemUID;

                        if (pVal.ActionSuccess && pVal.ItemChanged)
                        {
                            CALLAZA_m_HandleStrediska(this.callaza_i_sItemKST, true);
                        }

                        break;
                    }
			}

			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		
		/// <summary>
		/// Takes the OcrCode of the first selected row into the edit that opened the list, then
		/// splits it into the suffixed items. When FormMode equals 1 the form is switched to update
		/// mode so the change can be saved. Errors on this path are swallowed silently, and the
		/// base handler still runs.
		/// </summary>
		protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
            IChooseFromListEvent chooseFromListEvent = (IChooseFromListEvent)pVal;
            string chooseFromListUID = chooseFromListEvent.ChooseFromListUID;
            SAPbouiCOM.DataTable selectedObjects = chooseFromListEvent.SelectedObjects;

            try
            {
                if (chooseFromListUID == "CALLAZA_EKST" || chooseFromListUID == "CALLAZA_EPKST")
                {
                    if (selectedObjects != null)
                    {
                        try
                        {
                            CALLAZA_Item callaZa_Item = base.CALLAZA_p_Items[chooseFromListUID];
							callaZa_Item.CALLAZA_p_Value = selectedObjects.GetValue("OcrCode", 0).ToString();
                           
                            CALLAZA_m_HandleStrediska(chooseFromListUID, true);

                            if (pVal.FormMode == 1)
                            {
                                CALLAZA_m_ModeUpdate();
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		#endregion CONTROL DLL_EVENTS
		#endregion EVENT HANDLERS


		#region METHODS

        #region CALLAZA_m_LoadForm
        /// <summary>
        /// Builds the form in a fixed order. Toolbar icons are disabled and the form frozen, then
        /// record values, descriptions and sums are loaded. Next come the CTU combo, the OcrCode
        /// lists and the layout for the current type. Series and update mode follow, and last a
        /// CALLAZA_MPP row is established whose key goes into the primary key item. The finally
        /// block always unfreezes and clears callaza_i_bLoadForm, even when an exception is
        /// rethrown.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // While this flag is true, the date validation handler reloads series but does not
                // click the series combo. Changes made during loading therefore do not open the
                // combo.
                callaza_i_bLoadForm = true;

                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                base.CALLAZA_p_SboForm.Freeze(true);

                CALLAZA_m_LoadUdaje();
                CALLAZA_m_LoadPopisy();
                CALLAZA_m_GetSumy();

                // One list is reused to hide or disable groups of controls for the current type.
                ArrayList arrayList = new ArrayList();

                base.CALLAZA_p_SboForm.PaneLevel = 1;
                base.CALLAZA_m_SetItemValidValuesDB(base.CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_SboComboBox,
                                                this.callaza_i_sSelectCTUValidValuesDB,
                                                true);
                
                base.CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";
                base.CALLAZA_p_Items["CALLAZA_BPKST"].CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

                string str;
                CALLAZA_RecordResult rslt;

                // The company setting UseMltDims decides the OcrCode lists. "Y" gives lists
                // filtered to active codes with the button enabled. "N" gives the same filter but
                // disables CALLAZA_BKST. Any other value gives unfiltered lists and also disables
                // CALLAZA_BKST.
                string useMltDims = this.CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims");
                switch (useMltDims)
                {
                    case "N":
                       {
                            CALLAZA_m_HandleStredisko(true);
                            base.CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                            break;
                        }
                    case "Y":
                        {
                            CALLAZA_m_HandleStredisko(true);
                            break;
                        }
                    default:
                        {
                            CALLAZA_m_HandleStredisko(false);                            
                            base.CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                            break;
                        }
                }

                // Joins the loaded suffixed CALLAZA_EKST values into CALLAZA_EKST, copies that
                // text to CALLAZA_EPKST and splits it into the CALLAZA_EPKST items. Both sets
                // start equal, and CALLAZA_m_ZauctujJournalEntries later posts only when they or
                // the accounts differ.
                CALLAZA_m_HandleStrediska("CALLAZA_EKST", false);
                base.CALLAZA_p_Items["CALLAZA_EPKST"].CALLAZA_p_Value = base.CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value;
                CALLAZA_m_HandleStrediska("CALLAZA_EPKST", true);


                // For "Z" the templates are loaded from the current CTU. The DAL controls and the
                // CALLAZA_EPKST group are then disabled and hidden. CALLAZA_LPKST is added after
                // the disable call, so it is only hidden. Three suffix-2 items lose their
                // CALLAZA_MPOH mapping.
                if (this.callaza_i_sTypPohybu == "Z")
                {
                    CALLAZA_m_HandleComboCTU("CALLAZA_CTU");

                    arrayList.Add("CALLAZA_NDAL");
                    arrayList.Add("CALLAZA_EDAL");
                    arrayList.Add("CALLAZA_BDAL");

                    arrayList.Add("CALLAZA_EPKST");
                    arrayList.Add("CALLAZA_BPKST");
                    base.CALLAZA_m_SwitchItemsEnable(arrayList, false);

                    arrayList.Add("CALLAZA_LPKST");

                    foreach (object item in arrayList)
                    {
                        base.CALLAZA_p_Items[item.ToString()].CALLAZA_p_SboItem.Visible = false;
                    }

                    CALLAZA_p_Items["CALLAZA_EDAL2"].CALLAZA_p_Mapping.CALLAZA_m_Remove("CALLAZA_MPOH");
                    CALLAZA_p_Items["CALLAZA_EMDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove("CALLAZA_MPOH");
                    CALLAZA_p_Items["CALLAZA_EDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove("CALLAZA_MPOH");
                }
                else if (this.callaza_i_sTypPohybu == "W")
                {
                    CALLAZA_m_HandleComboCTU("CALLAZA_CTU");

					arrayList.Add("CALLAZA_CTU");
                    arrayList.Add("CALLAZA_EKST");
                    arrayList.Add("CALLAZA_BKST");
                    
					base.CALLAZA_m_SwitchItemsEnable(arrayList, false);

                    CALLAZA_p_Items["CALLAZA_EMDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove("CALLAZA_MEM");
                    CALLAZA_p_Items["CALLAZA_EDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove("CALLAZA_MEM");
                }
                else
                {
                    // "T", "I" and "D" use pane 2. "T" and "I" hide the DAL account group and "D"
                    // hides the MD group, each made optional and removed from the CALLAZA_MPOH
                    // mapping. After that, CTU and the CALLAZA_EKST group are disabled, and the
                    // two odpisy accounts become optional.
                    CALLAZA_p_SboForm.PaneLevel = 2;

                    switch (this.callaza_i_sTypPohybu)
                    {
                        case "T":
                        case "I":
                        {
                            arrayList.Add("CALLAZA_NDAL");
                            arrayList.Add("CALLAZA_EDAL");
                            arrayList.Add("CALLAZA_BDAL");

                            base.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
                            CALLAZA_p_Items["CALLAZA_EDAL2"].CALLAZA_p_Mapping.CALLAZA_m_Remove("CALLAZA_MPOH");

                            break;
                        }
                        case "D":
                        {
                            arrayList.Add("CALLAZA_NMD");
                            arrayList.Add("CALLAZA_EMD");
                            arrayList.Add("CALLAZA_BMD");

                            base.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
                            CALLAZA_p_Items["CALLAZA_EMD2"].CALLAZA_p_Mapping.CALLAZA_m_Remove("CALLAZA_MPOH");

                            break;
                        }
                    }

                    this.CALLAZA_m_SwitchItemsEnable(arrayList, false);

                    foreach (object item in arrayList)
                    {
                        base.CALLAZA_p_Items[item.ToString()].CALLAZA_p_SboItem.Visible = false;
                    }

                    // The list is cleared because the hidden group must not also receive the
                    // second enable switch; the controls added next are disabled but stay visible.
                    arrayList.Clear();

                    arrayList.Add("CALLAZA_CTU");
                    arrayList.Add("CALLAZA_EKST");
                    arrayList.Add("CALLAZA_BKST");
                    
					base.CALLAZA_m_SwitchItemsEnable(arrayList, false);

                    CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EMDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove("CALLAZA_MEM");
                    CALLAZA_p_Items["CALLAZA_EDO2"].CALLAZA_p_Mapping.CALLAZA_m_Remove("CALLAZA_MEM");
                }
                                               
                // Series are loaded after the layout because the query depends on the CALLAZA_EDP
                // date already filled by CALLAZA_m_LoadUdaje.
                CALLAZA_m_NacitanieSeries();
                
                base.CALLAZA_m_ModeUpdate();

                str = "";

                // Creates the CALLAZA_MPP row and returns its key in str. On success the key
                // becomes the primary key value used by the later update and by the delete on
                // close. On failure only a message is shown and the key is not set.
                rslt = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out str);
                // Cleared so that no values left over from loading are sent with the establish
                // step to the later CALLAZA_MPOH update.
                base.CALLAZA_p_AdditiveValues.Clear();

                if (!rslt.CALLAZA_p_IsError)
                {
                    base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = str;
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(rslt.CALLAZA_p_ErrorDescription, 
                                                                1, 
                                                                "", 
                                                                "", 
                                                                "");
                }
            }
            catch (Exception err)
            {
                throw (err);
            }
            finally
            {
                this.callaza_i_bLoadForm = false;
                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_p_SboForm.Update();
            }
        }
        #endregion

        #region CALLAZA_m_LoadUdaje
        /// <summary>
        /// Fills the placeholders of the data select from the parent form, then lets the data
        /// supply set item values from the result. "Z" needs only the majetok ID, while other types
        /// also need the pohyb ID. Replace overwrites the field, so a second call would find no
        /// placeholders left.
        /// </summary>
        private void CALLAZA_m_LoadUdaje()
		{
			if(this.callaza_i_sTypPohybu == "Z")
			{
				this.callaza_i_sSelectUdaje = this.callaza_i_sSelectUdaje.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);	
			}
			else
			{
				this.callaza_i_sSelectUdaje = this.callaza_i_sSelectUdaje.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);	
				this.callaza_i_sSelectUdaje = this.callaza_i_sSelectUdaje.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb);					
			}
			
			base.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(this.callaza_i_sSelectUdaje);

		}
		#endregion

		#region CALLAZA_m_LoadPopisy
		/// <summary>
		/// Picks the movement memo text by type from the language resources and a common memo for
		/// the odpisy entries. It then appends the parent's type description to the window title.
		/// An unknown type leaves the movement memo unchanged.
		/// </summary>
		private void CALLAZA_m_LoadPopisy()
		{
			switch(this.callaza_i_sTypPohybu)
			{
				case "Z":
	              	this.callaza_i_sMemoJEPohyb = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FDPDMP_01");
				break;
				case "T":
	           		this.callaza_i_sMemoJEPohyb = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FDPDMP_03");
				break;
				case "I":
	                this.callaza_i_sMemoJEPohyb = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FDPDMP_04");
				break;
				case "D":
	                this.callaza_i_sMemoJEPohyb = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FDPDMP_05");
				break;
                case "W":
                    this.callaza_i_sMemoJEPohyb = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FDPDMP_06");
                    break;
            }
			
			this.callaza_i_sMemoJEOdpisy = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FDPDMP_02");
			
			base.CALLAZA_p_SboForm.Title = base.CALLAZA_p_SboForm.Title + " " + CALLAZA_p_ParentFormFDPDM.CALLAZA_p_TypPohybuPopis;
		}
		#endregion

        #region CALLAZA_m_GetInventarneCislo
        /// <summary>
        /// Runs the stored procedure whose name is built as "sp_" plus the add-on namespace prefix,
        /// the add-on code and "_GetINVCislo", with the flag as its only parameter. The value of
        /// the third column of the first result row is returned. On an error or an empty result a
        /// message is shown and an empty string is returned, so the journal entry then carries an
        /// empty reference.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string temp = "";
            try
            {
                CALLAZA_StoredProc clsStoredProcedure = new CALLAZA_StoredProc(this.CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList alParameters = new ArrayList();

                alParameters.Add(callaza_a_sDM_Flag);

                CALLAZA_ResultSP clsResultSP = clsStoredProcedure.CALLAZA_m_RunSP("sp_" +
                    CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode +
                    "_GetINVCislo",
                    alParameters);

                if (!clsResultSP.CALLAZA_p_IsError &&
                    !clsResultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    temp = clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                        clsResultSP.CALLAZA_p_ErrorDescription,
                        1,
                        "",
                        "",
                        "");
                }
            }
            catch (Exception err)
            {
                throw (err);
            }

            return temp;
        }
        #endregion

        #region CALLAZA_m_GetSumy
        /// <summary>
        /// Loads the four totals as strings from the first result row. "Z" fills callaza_parameter1
        /// with the first foreign key, while other types fill callaza_parameter2 with the second.
        /// With no rows the totals keep their empty start values. Errors are rethrown with the form
        /// and method name in front.
        /// </summary>
        private void CALLAZA_m_GetSumy()
		{
			CALLAZA_DataSupply clsDataSupply = null;
			
			try
			{				
				if(this.callaza_i_sTypPohybu == "Z")
				{
					this.callaza_i_sSelectSumy = this.callaza_i_sSelectSumy.Replace("callaza_parameter1", base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
				}
				else
				{
					this.callaza_i_sSelectSumy = this.callaza_i_sSelectSumy.Replace("callaza_parameter2", base.CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_Value);
				}

                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectSumy);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_i_sSumaCena = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaCena"].CALLAZA_p_Value;
                    callaza_i_sSumaCenaSM = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaCenaSM"].CALLAZA_p_Value;
                    callaza_i_sSumaOpravky = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaOpravky"].CALLAZA_p_Value;
                    callaza_i_sSumaOpravkySM = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SumaOpravkySM"].CALLAZA_p_Value;
                }
            }
            catch (Exception err)
            {
                throw (new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetSumy :: " + err.Message));
            }
            finally
            {
                if (clsDataSupply != null) clsDataSupply.Dispose();
            }
        }
        #endregion

        #region CALLAZA_m_GetNastaveniaPohybu
        /// <summary>
        /// Replaces into a local string, so the field keeps its placeholder and the method can run
        /// again. From the first row, "Y" switches on the OcrCode and project flags for each side
        /// and the references are read. Odpisy flags and reference are read only for "Z" and "W".
        /// The project and the BPL branch are also stored.
        /// </summary>
        private void CALLAZA_m_GetNastaveniaPohybu()
		{
			CALLAZA_DataSupply clsDataSupply = null;
			
			try
			{							
				string sSql = this.callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter1", base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSql);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_i_bCostingCodeMDPoh = (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSMP"].CALLAZA_p_Value == "Y" ? true : false);
                    callaza_i_bCostingCodeDALPoh = (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSDP"].CALLAZA_p_Value == "Y" ? true : false);
                    callaza_i_bProjectCodeMDPoh = (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPMP"].CALLAZA_p_Value == "Y" ? true : false);
                    callaza_i_bProjectCodeDALPoh = (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPDP"].CALLAZA_p_Value == "Y" ? true : false);                    
                    callaza_i_sRef1Poh = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ER1P"].CALLAZA_p_Value;

					if (callaza_i_sTypPohybu == "Z" || callaza_i_sTypPohybu == "W")
					{                    
						callaza_i_bCostingCodeMDO = (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSMO"].CALLAZA_p_Value == "Y" ? true : false);
						callaza_i_bCostingCodeDALO = (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSDO"].CALLAZA_p_Value == "Y" ? true : false);
						callaza_i_bProjectCodeMDO = (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPMO"].CALLAZA_p_Value == "Y" ? true : false);
						callaza_i_bProjectCodeDALO = (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPDO"].CALLAZA_p_Value == "Y" ? true : false);                  
						callaza_i_sRef1O = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ER1O"].CALLAZA_p_Value;
					}

                    // The old OcrCode group is always CALLAZA_EPKST. It is set only when the
                    // settings row exists; CALLAZA_m_AktualizujPohyb calls this method before
                    // posting.
                    callaza_i_sStrediskoOld = "CALLAZA_EPKST";

                    callaza_i_sProjekt = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    callaza_i_iPobocka = base.CALLAZA_m_ParseInt(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["BPL"].CALLAZA_p_Value);
                }
            }
            catch (Exception err)
			{
				throw (new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetNastaveniaPohybu :: " +  err.Message));
			}
			finally
			{
				if (clsDataSupply != null) clsDataSupply.Dispose();
			}
		}
		#endregion
		
		#region CALLAZA_m_AktualizujPohyb
		/// <summary>
		/// Runs the update behind a chain of checks. Mandatory items, the CALLAZA_EKST check, the
		/// date check, account resolution and permission for oJournalEntries each stop the process
		/// with a message on failure. After the user confirms, CALLAZA_MPOH is written with
		/// retries, then CALLAZA_MEM for "Z", then the journal entries and finally CALLAZA_MPP, all
		/// in one transaction. callaza_i_bAktualizujPohybOK turns true only after commit.
		/// </summary>
		private void CALLAZA_m_AktualizujPohyb()
		{
			this.callaza_i_bAktualizujPohybOK = false;
			
			CALLAZA_RecordResult rslt = null;
			string sErrorMsg = "";
			
			try
			{				
				if(this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrorMsg))
				{
                    if (this.CALLAZA_m_PrazdneHodnoty())
                    {
                        if (this.CALLAZA_m_KontrolaDatumuPreradenia(out sErrorMsg))
                        {
                            if (this.CALLAZA_m_NastavenieUctov(out sErrorMsg))
                            {
                                if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    string sErrMsg;

                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_01");
                                    // The resource text holds the question and two button captions
                                    // separated by '%', with '#' standing for '&'. For "Q%A%B",
                                    // btn1Caption is "B", sErrMsg becomes "A" and the message "Q".
                                    // The box shows "A" as its first button and "B" as the second,
                                    // with the second as default. Only a return of 1, the "A"
                                    // button, continues.
                                    string btn1Caption = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf('%') + 1).Replace("#", "&");
                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf('%'));
                                    sErrMsg = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf('%') + 1).Replace("#", "&");
                                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf('%'));
                                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, sErrMsg, btn1Caption, "") == 1)
                                    {
                                        // With both EnableEvidenciaSM and
                                        // BlockSystemCurrencyEditing on, the update is refused
                                        // with a message and nothing is written.
                                        if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && this.CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                                        {
                                            string sErrMsgF = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_05");
                                            this.CALLAZA_p_SboApplication.MessageBox(sErrMsgF, 1, "", "", "");
                                        }
                                        else
                                        {
                                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_02");
                                            base.CALLAZA_m_LoadingBegin(this.callaza_i_sErrMsg);

                                            // Settings are read before the transaction starts; the
                                            // OcrCode group names and account flags they set are
                                            // needed by the posting calls below.
                                            CALLAZA_m_GetNastaveniaPohybu();
                                            CALLAZA_p_SboCompany.StartTransaction(); //zacat transakciu 

                                            // Retries the CALLAZA_MPOH update while the error text
                                            // contains "-2039", waiting longer each time. With
                                            // OpakujPar 3, the first such failure sleeps 2000 ms,
                                            // the second 4000 ms and the third 6000 ms before the
                                            // loop ends with that error. Any other result ends the
                                            // loop at once. The check after the loop needs at
                                            // least one attempt, so OpakujPar must be one or more.
                                            int iCount = this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                            while (iCount > 0)
                                            {
                                                rslt = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameMPOH,
                                                                                                     base.CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_Value,
                                                                                                     base.CALLAZA_p_ItemsChanged,
                                                                                                     base.CALLAZA_p_AdditiveValues);
                                                // ak je chyba tak vyhledni opakovani
                                                if (rslt.CALLAZA_p_IsError && rslt.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                                {
                                                    iCount -= 1;
                                                    Thread.Sleep((this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - iCount) * 2000);
                                                }
                                                else
                                                {
                                                    iCount = 0;
                                                }

                                            }

                                            if (rslt.CALLAZA_p_IsError)
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + rslt.CALLAZA_p_ErrorDescription, 1, "", "", ""); //ERROR: nepodarilo sa 
                                            }
                                            else
                                            {
                                                // Only "Z" also writes the changed items to
                                                // CALLAZA_MEM, keyed by the first foreign key and
                                                // with no additive values.
                                                if (callaza_i_sTypPohybu == "Z")
                                                {
                                                    rslt = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameForeign,
                                                                                                         base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value,
                                                                                                         base.CALLAZA_p_ItemsChanged,
                                                                                                         null);
                                                    if (rslt.CALLAZA_p_IsError)
                                                    {
                                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MEM:: " + rslt.CALLAZA_p_ErrorDescription, 1, "", "", ""); //ERROR: nepodarilo sa 								
                                                    }
                                                }
                                            }

                                            // Covers a failure in either table: the transaction is
                                            // rolled back and nothing else is written.
                                            if (rslt.CALLAZA_p_IsError)
                                            {
                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                base.CALLAZA_m_LoadingEnd();
                                                return;
                                            }

                                            // Journal entries are posted only when one of the four
                                            // account edits changed. The single '|' evaluates all
                                            // four checks, which gives the same result as '||'.
                                            // CALLAZA_EKST is the new OcrCode group and
                                            // CALLAZA_EPKST the old one set by the settings.
                                            if (base.CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EMD") |
                                                base.CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EDO") |
                                                base.CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EDAL") |
                                                base.CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EMDO"))
                                            {
                                                this.callaza_i_sStrediskoNew = "CALLAZA_EKST";

                                                // Movement MD pair: debit the new account in
                                                // CALLAZA_EMD2 and credit the loaded account, using
                                                // the price totals. The new OcrCode group goes on
                                                // the debit line and the old group on the credit
                                                // line.
                                                if (base.CALLAZA_p_Items["CALLAZA_EMD2"].CALLAZA_p_Value != "")
                                                {
                                                    CALLAZA_m_ZauctujJournalEntries(base.CALLAZA_p_Items["CALLAZA_EMD2"].CALLAZA_p_Value,
                                                                                CALLAZA_p_PohybUctujMDold,
                                                                                base.CALLAZA_m_ParseDouble(callaza_i_sSumaCena),
                                                                                base.CALLAZA_m_ParseDouble(callaza_i_sSumaCenaSM),
                                                                                callaza_i_sMemoJEPohyb,
                                                                                callaza_i_bCostingCodeMDPoh,
                                                                                callaza_i_bCostingCodeMDPoh,
                                                                                callaza_i_bProjectCodeMDPoh,
                                                                                callaza_i_bProjectCodeMDPoh,
                                                                                callaza_i_sRef1Poh,
                                                                                callaza_i_sStrediskoNew,
                                                                                callaza_i_sStrediskoOld);
                                                }

                                                // Movement DAL pair, reversed: debit the loaded
                                                // account and credit the new one, with the old
                                                // OcrCode group on the debit line.
                                                if (base.CALLAZA_p_Items["CALLAZA_EDAL2"].CALLAZA_p_Value != "")
                                                {
                                                    CALLAZA_m_ZauctujJournalEntries(CALLAZA_p_PohybUctujDALold,
                                                                                base.CALLAZA_p_Items["CALLAZA_EDAL2"].CALLAZA_p_Value,
                                                                                base.CALLAZA_m_ParseDouble(callaza_i_sSumaCena),
                                                                                base.CALLAZA_m_ParseDouble(callaza_i_sSumaCenaSM),
                                                                                callaza_i_sMemoJEPohyb,
                                                                                callaza_i_bCostingCodeDALPoh,
                                                                                callaza_i_bCostingCodeDALPoh,
                                                                                callaza_i_bProjectCodeDALPoh,
                                                                                callaza_i_bProjectCodeDALPoh,
                                                                                callaza_i_sRef1Poh,
                                                                                callaza_i_sStrediskoOld,
                                                                                callaza_i_sStrediskoNew);
                                                }

                                                // Odpisy DAL pair with the odpisy totals and memo:
                                                // debit the loaded account and credit the new
                                                // account in CALLAZA_EDO2.
                                                if (base.CALLAZA_p_Items["CALLAZA_EDO2"].CALLAZA_p_Value != "")
                                                {
                                                    CALLAZA_m_ZauctujJournalEntries(CALLAZA_p_OdpisyUctujDALold,
                                                                                base.CALLAZA_p_Items["CALLAZA_EDO2"].CALLAZA_p_Value,
                                                                                base.CALLAZA_m_ParseDouble(callaza_i_sSumaOpravky),
                                                                                base.CALLAZA_m_ParseDouble(callaza_i_sSumaOpravkySM),
                                                                                callaza_i_sMemoJEOdpisy,
                                                                                callaza_i_bCostingCodeDALO,
                                                                                callaza_i_bCostingCodeDALO,
                                                                                callaza_i_bProjectCodeDALO,
                                                                                callaza_i_bProjectCodeDALO,
                                                                                callaza_i_sRef1O,
                                                                                callaza_i_sStrediskoOld,
                                                                                callaza_i_sStrediskoNew);
                                                }

                                                // The odpisy MD pair is never posted for "Z", even
                                                // when CALLAZA_EMDO2 has a value.
                                                if (base.CALLAZA_p_Items["CALLAZA_EMDO2"].CALLAZA_p_Value != "" && callaza_i_sTypPohybu != "Z")
                                                {
                                                    CALLAZA_m_ZauctujJournalEntries(base.CALLAZA_p_Items["CALLAZA_EMDO2"].CALLAZA_p_Value,
                                                                                CALLAZA_p_OdpisyUctujMDold,
                                                                                base.CALLAZA_m_ParseDouble(callaza_i_sSumaOpravky),
                                                                                base.CALLAZA_m_ParseDouble(callaza_i_sSumaOpravkySM),
                                                                                callaza_i_sMemoJEOdpisy,
                                                                                callaza_i_bCostingCodeMDO,
                                                                                callaza_i_bCostingCodeMDO,
                                                                                callaza_i_bProjectCodeMDO,
                                                                                callaza_i_bProjectCodeMDO,
                                                                                callaza_i_sRef1O,
                                                                                callaza_i_sStrediskoNew,
                                                                                callaza_i_sStrediskoOld);
                                                }
                                            }

                                            // Extra CALLAZA_MPP columns added to the changed
                                            // items: movement, record and date values from the
                                            // form, the add-on version, and one U_CALLAZA_IDOK
                                            // column per posted entry. With two posted pairs,
                                            // U_CALLAZA_IDOK1 and U_CALLAZA_IDOK2 get the numbers
                                            // in posting order.
                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_POH", this.callaza_i_sUserTableName, "U_CALLAZA_POH", base.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value);
                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_EM", this.callaza_i_sUserTableName, "U_CALLAZA_EM", base.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value);
                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_DPP", this.callaza_i_sUserTableName, "U_CALLAZA_DPP", base.CALLAZA_p_Items["CALLAZA_EDP"].CALLAZA_p_Value);

											base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("VSG", this.callaza_i_sUserTableName, "U_CALLAZA_VSG", this.CALLAZA_p_AddOn.CALLAZA_p_AddOnVersion);										
											
                                            for (int i = 1; i <= callaza_i_alInternyDoklad.Count; i++)
                                            {
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_IDOK" + i.ToString(), this.callaza_i_sUserTableName, "U_CALLAZA_IDOK" + i.ToString(), this.callaza_i_alInternyDoklad[i - 1].ToString());
                                            }

                                            // Last write in the transaction: updates this form's
                                            // CALLAZA_MPP row by the key from CALLAZA_m_LoadForm.
                                            // The additive values are cleared right after so that
                                            // no later update sends them again.
                                            rslt = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName,
                                                                                                 base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                                                                 base.CALLAZA_p_Items.CALLAZA_p_ItemsChanged,
                                                                                                 base.CALLAZA_p_AdditiveValues);
                                            base.CALLAZA_p_AdditiveValues.Clear();

                                            if (rslt.CALLAZA_p_IsError)
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(rslt.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                base.CALLAZA_m_LoadingEnd();
                                                return;
                                            }

                                            // Commit happens only after all writes and postings
                                            // returned without error; the success flag is set only
                                            // after it.
                                            CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                            this.callaza_i_bAktualizujPohybOK = true;

                                            base.CALLAZA_m_LoadingEnd();
                                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_03");
                                            CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                        }
                                    }
                                }
                            }
                            else CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMsg, 1, "", "", "");
                        }
                        else CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMsg, 1, "", "", "");
                    }
				}
				else CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrorMsg, 1, "", "", "");
			}
			catch (Exception err)
			{
                // Any exception ends the loading display and shows a message with the error text.
                // An open transaction is rolled back, which also covers journal entries posted
                // before the failure.
                CALLAZA_m_LoadingEnd();
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_04");
                CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg + err.Message, 1, "", "", "");
                
				if(this.CALLAZA_p_SboCompany.InTransaction)
				{
					this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
				}
			}
		}
		#endregion

        #region CALLAZA_m_KontrolaDatumuPreradenia
        /// <summary>
        /// Puts the converted CALLAZA_EDP date into the check select. The date is valid only when
        /// the first column of the first row is "1". Any other value returns false with the
        /// resource message, while an empty result returns false with an empty message. Errors are
        /// rethrown with the method name.
        /// </summary>
        private bool CALLAZA_m_KontrolaDatumuPreradenia(out string callaza_a_sErrrorMessage)
		{
			bool blValid = false;
			string sSql = "";
            callaza_a_sErrrorMessage = "";

            CALLAZA_DataSupply clsDataSupply = null;
			
			try
			{				
				sSql = this.callaza_i_sSelectKontrolaDatumuPreradenia.Replace("callaza_parameter", base.CALLAZA_p_Items["CALLAZA_EDP"].CALLAZA_p_ValueConverted);
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSql);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                    {
                        blValid = true;
                    }
                    else
                    {
                        //DATUM PRERADENIA je mimo platneho obdobia, skontrolujte 
                        callaza_a_sErrrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuPreradenia_01");
                    }
                }                
            }
            catch (Exception err)
            {
                throw (new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuPreradenia :: " + err.Message));
            }
            finally
            {
                if (clsDataSupply != null) clsDataSupply.Dispose();
            }
            
            return blValid;
            }
        #endregion

        #region CALLAZA_m_ZauctujJournalEntries
        /// <summary>
        /// Posts one balancing journal entry of two lines, a debit on callaza_a_sShortName and a
        /// credit on callaza_a_sContraAccount. It posts only when something really changed and the
        /// amount is not zero. Each posted entry first gets a number from
        /// CALLAZA_m_GetInventarneCislo, stored as Reference2 and collected for CALLAZA_MPP. The
        /// two OcrCode group names point to suffixed items 1 to 5, which must exist when the
        /// matching costing flag is set.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntries(string callaza_a_sShortName,
			                                     string callaza_a_sContraAccount,
			                                     double callaza_a_dSum,
                                                 double callaza_a_dSumSM,
                                                 string callaza_a_sLineMemo,
			                                     bool callaza_a_bCostingCodeMD,
			                                     bool callaza_a_bCostingCodeDAL,
			                                     bool callaza_a_bProjectCodeMD,
			                                     bool callaza_a_bProjectCodeDAL,
			                                     string callaza_a_sRef1,
			                                     string callaza_a_sStrediskoShortName,
                                                 string callaza_a_sStrediskoContraAccount)
		{
			bool blStreDitFound = false;
			
			// Compares the suffixed items of both OcrCode groups pair by pair until a suffix is
			// missing. A single difference sets the flag, for example CALLAZA_EKST2 "B" against
			// CALLAZA_EPKST2 "C".
			sbyte bySffx = 1;
			while (base.CALLAZA_p_Items.CALLAZA_m_Contains(callaza_a_sStrediskoShortName + bySffx.ToString()))
			{
				if (base.CALLAZA_p_Items[callaza_a_sStrediskoShortName + bySffx.ToString()].CALLAZA_p_Value != base.CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + bySffx.ToString()].CALLAZA_p_Value)
				{
						blStreDitFound = true;
				}
											
				bySffx += 1;
			}
			
			// Posts when the accounts differ or any OcrCode part differs, and the amount is not
			// zero. Same accounts with the same parts post nothing.
			if ((callaza_a_sShortName != callaza_a_sContraAccount || blStreDitFound) && (callaza_a_dSum != 0))
			{
                // '&&' binds tighter than '||'. Without EnableEvidenciaSM any amount passes; with
                // it, the system-currency amount must also be non-zero.
                if (!this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM || this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && callaza_a_dSumSM != 0)
                {
                    callaza_i_sInternyDoklad = this.CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
                    callaza_i_alInternyDoklad.Add(callaza_i_sInternyDoklad);

                    CALLAZA_JournalEntriesLine clsJournalEntriesLine1 = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Add);
                    clsJournalEntriesLine1.CALLAZA_p_ShortName = callaza_a_sShortName;
                    clsJournalEntriesLine1.CALLAZA_p_ContraAccount = callaza_a_sContraAccount;
                    clsJournalEntriesLine1.CALLAZA_p_Debit = callaza_a_dSum;

                    // System-currency amounts are set only with EnableEvidenciaSM; otherwise only
                    // the local amount is passed.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        clsJournalEntriesLine1.CALLAZA_p_DebitSys = callaza_a_dSumSM;
                    }

                    // OcrCode parts come from the first group's items 1 to 5 when the flag is set;
                    // otherwise all five are set empty.
                    if (callaza_a_bCostingCodeMD)
                    {
                        clsJournalEntriesLine1.CALLAZA_p_CostingCode = base.CALLAZA_p_Items[callaza_a_sStrediskoShortName + "1"].CALLAZA_p_Value;
                        clsJournalEntriesLine1.CALLAZA_p_CostingCode2 = base.CALLAZA_p_Items[callaza_a_sStrediskoShortName + "2"].CALLAZA_p_Value;
                        clsJournalEntriesLine1.CALLAZA_p_CostingCode3 = base.CALLAZA_p_Items[callaza_a_sStrediskoShortName + "3"].CALLAZA_p_Value;
                        clsJournalEntriesLine1.CALLAZA_p_CostingCode4 = base.CALLAZA_p_Items[callaza_a_sStrediskoShortName + "4"].CALLAZA_p_Value;
                        clsJournalEntriesLine1.CALLAZA_p_CostingCode5 = base.CALLAZA_p_Items[callaza_a_sStrediskoShortName + "5"].CALLAZA_p_Value;
                    }
                    else
                    {
                        clsJournalEntriesLine1.CALLAZA_p_CostingCode = "";
                        clsJournalEntriesLine1.CALLAZA_p_CostingCode2 = "";
                        clsJournalEntriesLine1.CALLAZA_p_CostingCode3 = "";
                        clsJournalEntriesLine1.CALLAZA_p_CostingCode4 = "";
                        clsJournalEntriesLine1.CALLAZA_p_CostingCode5 = "";
                    }

                    if (callaza_a_bProjectCodeMD)
                    {
                        clsJournalEntriesLine1.CALLAZA_p_ProjectCode = this.callaza_i_sProjekt;
                    }
                    else
                    {
                        clsJournalEntriesLine1.CALLAZA_p_ProjectCode = "";
                    }

                    clsJournalEntriesLine1.CALLAZA_p_Reference1 = callaza_a_sRef1;
                    clsJournalEntriesLine1.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                    // The memo is the chosen memo text followed by the CALLAZA_EIC value. The same
                    // text is used on both lines and as the entry memo.
                    clsJournalEntriesLine1.CALLAZA_p_LineMemo = callaza_a_sLineMemo + base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        clsJournalEntriesLine1.CALLAZA_p_BPLID = this.callaza_i_iPobocka;
                    }


                    // The credit line mirrors the debit line with accounts swapped and the same
                    // amounts, so the entry always balances.
                    CALLAZA_JournalEntriesLine clsJournalEntriesLine2 = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Subtract);
                    clsJournalEntriesLine2.CALLAZA_p_ShortName = callaza_a_sContraAccount;
                    clsJournalEntriesLine2.CALLAZA_p_ContraAccount = callaza_a_sShortName;
                    clsJournalEntriesLine2.CALLAZA_p_Credit = callaza_a_dSum;

                    if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        clsJournalEntriesLine2.CALLAZA_p_CreditSys = callaza_a_dSumSM;
                    }

                    if (callaza_a_bCostingCodeDAL)
                    {
                        clsJournalEntriesLine2.CALLAZA_p_CostingCode = base.CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + "1"].CALLAZA_p_Value;
                        clsJournalEntriesLine2.CALLAZA_p_CostingCode2 = base.CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + "2"].CALLAZA_p_Value;
                        clsJournalEntriesLine2.CALLAZA_p_CostingCode3 = base.CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + "3"].CALLAZA_p_Value;
                        clsJournalEntriesLine2.CALLAZA_p_CostingCode4 = base.CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + "4"].CALLAZA_p_Value;
                        clsJournalEntriesLine2.CALLAZA_p_CostingCode5 = base.CALLAZA_p_Items[callaza_a_sStrediskoContraAccount + "5"].CALLAZA_p_Value;
                    }
                    else
                    {
                        clsJournalEntriesLine2.CALLAZA_p_CostingCode = "";
                        clsJournalEntriesLine2.CALLAZA_p_CostingCode2 = "";
                        clsJournalEntriesLine2.CALLAZA_p_CostingCode3 = "";
                        clsJournalEntriesLine2.CALLAZA_p_CostingCode4 = "";
                        clsJournalEntriesLine2.CALLAZA_p_CostingCode5 = "";
                    }

                    if (callaza_a_bProjectCodeDAL)
                    {
                        clsJournalEntriesLine2.CALLAZA_p_ProjectCode = this.callaza_i_sProjekt;
                    }
                    else
                    {
                        clsJournalEntriesLine2.CALLAZA_p_ProjectCode = "";
                    }

                    clsJournalEntriesLine2.CALLAZA_p_Reference1 = callaza_a_sRef1;
                    clsJournalEntriesLine2.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                    clsJournalEntriesLine2.CALLAZA_p_LineMemo = callaza_a_sLineMemo + base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        clsJournalEntriesLine2.CALLAZA_p_BPLID = this.callaza_i_iPobocka;
                    }


                    CALLAZA_JournalEntries clsJournalEntries = new CALLAZA_JournalEntries(base.CALLAZA_p_SboCompany);
                    // Reference and tax date both come from CALLAZA_EDP, the date that
                    // CALLAZA_m_KontrolaDatumuPreradenia already accepted.
                    clsJournalEntries.CALLAZA_p_ReferenceDate = base.CALLAZA_m_ParseDateTime(base.CALLAZA_p_Items["CALLAZA_EDP"].CALLAZA_m_ValueDateConverted(true));
                    clsJournalEntries.CALLAZA_p_TaxDate = clsJournalEntries.CALLAZA_p_ReferenceDate;
                    
					// The series is set only when the combo has a value; CALLAZA_m_NacitanieSeries
					// sets that value whenever it runs.
					if (CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted != "")
                    {
                        clsJournalEntries.CALLAZA_p_Series = base.CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted);
                    }
                               
                    clsJournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;

                    // The header takes the project when either line uses it; both lines carry the
                    // same project text.
                    if (callaza_a_bProjectCodeMD || callaza_a_bProjectCodeDAL)
                    {
                        clsJournalEntries.CALLAZA_p_ProjectCode = this.callaza_i_sProjekt;
                    }
                    else
                    {
                        clsJournalEntries.CALLAZA_p_ProjectCode = "";
                    }
					
                    clsJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
                    clsJournalEntries.CALLAZA_p_Memo = callaza_a_sLineMemo + base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
					clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(clsJournalEntriesLine1);
                    clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(clsJournalEntriesLine2);
                    // The entry is handed to its own add method after both lines have been
                    // attached.
                    clsJournalEntries.CALLAZA_m_JournalEntriesAdd(clsJournalEntries);
                }
            }
		}
		#endregion
		
		#region CALLAZA_m_HandleUctovnictvo
		/// <summary>
		/// Chooses the account for an account button. The template item comes first (CALLAZA_EUP1
		/// to CALLAZA_EUP4 for CALLAZA_BMD, CALLAZA_BDAL, CALLAZA_BMDO and CALLAZA_BDO). For "T",
		/// "I" and "D" the loaded account with suffix 3 is used in its place. The chosen value goes
		/// into callaza_i_sValueOfAccount before the selection form opens.
		/// </summary>
		private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
		{
			switch(callaza_a_sItemUID)
			{
				case "CALLAZA_BMD":
					this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value;
                    
                    if (this.callaza_i_sTypPohybu == "T" || this.callaza_i_sTypPohybu == "I" || this.callaza_i_sTypPohybu == "D")
					{						
                        this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EMD3"].CALLAZA_p_Value;
                    }

					CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);				
				break;
				case "CALLAZA_BDAL":
					this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value;
					
                    if (this.callaza_i_sTypPohybu == "T" || this.callaza_i_sTypPohybu == "I" || this.callaza_i_sTypPohybu == "D")
					{						
                        this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EDAL3"].CALLAZA_p_Value;
                    }

					CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);			
				break;
				case "CALLAZA_BMDO":
					this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value;
					 
                    if (this.callaza_i_sTypPohybu == "T" || this.callaza_i_sTypPohybu == "I" || this.callaza_i_sTypPohybu == "D")
					{						
                        this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EMDO3"].CALLAZA_p_Value;
                    }

					CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);			
				break;
				case "CALLAZA_BDO":
					this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value;
					
                    if (this.callaza_i_sTypPohybu == "T" || this.callaza_i_sTypPohybu == "I" || this.callaza_i_sTypPohybu == "D")
					{						
                        this.callaza_i_sValueOfAccount = base.CALLAZA_p_Items["CALLAZA_EDO3"].CALLAZA_p_Value;
                    }

					CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);			
				break;
			}
		}
		#endregion
		
		#region CALLAZA_m_HandleValueOfAccount
		/// <summary>
		/// With an empty account the user gets a message and no form opens. Otherwise the pressed
		/// flag for the button is set and CALLAZA_FZUO is created with this form as parent while
		/// this form is frozen. The pressed flags are never set back to false here.
		/// </summary>
		private void CALLAZA_m_HandleValueOfAccount(string callaza_a_sItemUID)
		{ 
			if (this.callaza_i_sValueOfAccount != string.Empty)
			{				
				switch (callaza_a_sItemUID)
				{
					case "CALLAZA_BMD":
						this.callaza_i_bPressedPohybUctujMD = true;
					break;
					case "CALLAZA_BDAL":
						this.callaza_i_bPressedPohybUctujDAL = true;
					break;
					case "CALLAZA_BMDO":
						this.callaza_i_bPressedOdpisyUctujMD = true;
					break;
					case "CALLAZA_BDO":
						this.callaza_i_bPressedOdpisyUctujDAL = true;
					break;
				}
				
				base.CALLAZA_p_SboForm.Freeze(true);
				CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
				base.CALLAZA_p_SboForm.Freeze(false);
			}
			else
			{
				this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleValueOfAccount_01");
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
			}
		}
		#endregion

        #region CALLAZA_m_HandlePredkontacieButtons
        /// <summary>
        /// Each account button is enabled only when its template item has a value: CALLAZA_EUP1 for
        /// CALLAZA_BMD, CALLAZA_EUP2 for CALLAZA_BDAL, CALLAZA_EUP3 for CALLAZA_BMDO and
        /// CALLAZA_EUP4 for CALLAZA_BDO.
        /// </summary>
        private void CALLAZA_m_HandlePredkontacieButtons()
		{
			try
			{                
                if (base.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
				{
					base.CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", true);
				}
				else
				{
					base.CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
				}
				  
				if (base.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
				{
					base.CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", true);
				}
				else
				{
					base.CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
				}
                 
				if (base.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
				{
					base.CALLAZA_m_SwitchItemEnable("CALLAZA_BMDO", true);
				}
				else
				{ 
					base.CALLAZA_m_SwitchItemEnable("CALLAZA_BMDO", false);
				}
                
				if (base.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
				{
					base.CALLAZA_m_SwitchItemEnable("CALLAZA_BDO", true);
				}
				else
				{ 
					base.CALLAZA_m_SwitchItemEnable("CALLAZA_BDO", false);
				}
			}
			catch(Exception err)
			{
				throw (err);
			}
		}
		#endregion
		
		#region CALLAZA_m_HandleComboCTU
		/// <summary>
		/// Reloads the templates for the selected CTU value, clears earlier account picks, then
		/// sets button state and mandatory flags from the new templates. An account edit is
		/// mandatory exactly when its template has a value, which decides which accounts
		/// CALLAZA_m_NastavenieUctov resolves later. The finally block unfreezes and redraws the
		/// form even after an error.
		/// </summary>
		private void CALLAZA_m_HandleComboCTU(string callaza_a_sItemUID)
		{
			try
			{
				this.CALLAZA_p_SboForm.Freeze(true);
				
				// Must run before the button and mandatory checks, which read the CALLAZA_EUP
				// items this call fills.
				CALLAZA_m_VyplnSablonuPredkontacie(base.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_Value);

				CALLAZA_m_VymazPredkontacie();						
				
				CALLAZA_m_HandlePredkontacieButtons();
				
				if (base.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
				{
					base.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
				}
				else
				{
					base.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
				}
                                
				if (base.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
				{
					base.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;
				}
				else
				{
					base.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
				}
                
				if (base.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
				{
					base.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = true;
				}
				else
				{
					base.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = false;
				}
				        
				if (base.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
				{
					base.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = true;
				}
				else
				{
					base.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = false;
				}
			}
			catch(Exception err)
			{
				throw (err);
			}
			finally
			{
				base.CALLAZA_p_SboForm.Freeze(false);
				base.CALLAZA_p_SboForm.Update();
			}
		}
		#endregion

        #region CALLAZA_m_VyplnSablonuPredkontacie
        /// <summary>
        /// Removes the account-segment separator from the CTU value, then fills the template
        /// select's placeholders into a local copy. Each column of the first result row is written
        /// to the item with the same name, so the select's column names must match item UIDs. A
        /// value of "0" is stored as empty, which later disables the matching button. With no rows
        /// the items keep their old values.
        /// </summary>
        private void CALLAZA_m_VyplnSablonuPredkontacie(string callaza_a_sTriedaID)
		{
			CALLAZA_DataSupply clsDataSupply = null;
			
			try
			{				
				callaza_a_sTriedaID = callaza_a_sTriedaID.Replace(CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator, "");
				string sSql = this.callaza_i_sSelectPredkontacia.Replace("callaza_parameterKTU", callaza_a_sTriedaID);
				
				sSql = sSql.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
				sSql = sSql.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb);
								
				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSql);

                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    CALLAZA_Row row = clsDataSupply.CALLAZA_p_Rows[0];

                    foreach (CALLAZA_Column column in row.CALLAZA_p_Columns)
                    {
                        string value = row.CALLAZA_p_Columns[column].CALLAZA_p_Value;

                        if (value == "0")
                        {
                            value = string.Empty;
                        }

                        base.CALLAZA_p_Items[column.CALLAZA_p_Name].CALLAZA_p_Value = value;
                    }
                }
            }
            catch (Exception err)
            {
                throw (new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VyplnSablonuPredkontacie :: " + err.Message));
            }
            finally
            {
                if (clsDataSupply != null) clsDataSupply.Dispose();
            }
        }
        #endregion

        #region CALLAZA_m_VymazPredkontacie
        /// <summary>
        /// Clears the chosen MD, MDO and DO accounts after a CTU change; CALLAZA_EDAL is not
        /// cleared here.
        /// </summary>
        private void CALLAZA_m_VymazPredkontacie()
		{
            base.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;
            base.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value = string.Empty;
			base.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = string.Empty;
		}
		#endregion

        #region CALLAZA_m_NastavenieUctov
        /// <summary>
        /// Resolves the final accounts into the suffix-2 items from their source edits and
        /// CALLAZA_CTU into CALLAZA_ETU1. All five targets are emptied first. With no mandatory
        /// source the result is true with every target empty. Any exception becomes the error
        /// message with a false result.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
		{
            bool blNastavenieUctov = false;
			
			callaza_a_sErrorMessage = "";

            // Each row pairs a target item with its source; source.Length is 10, so the loops
            // below run over the five rows.
            string[,] source =
            {
                {"CALLAZA_EMD2", "CALLAZA_EMD"},
                {"CALLAZA_EDAL2", "CALLAZA_EDAL"},
                {"CALLAZA_EMDO2", "CALLAZA_EMDO"},
                {"CALLAZA_EDO2", "CALLAZA_EDO"},
				{"CALLAZA_ETU1", "CALLAZA_CTU"}
            };

			// Holds only the sources marked mandatory; its count is the number of rows the
			// segmented lookup must return.
			Hashtable callaza_i_htUctujKTU = new Hashtable();

			try
			{
                for (int i = 0; i < source.Length / 2; i++)
				{
					base.CALLAZA_p_Items[source[i, 0]].CALLAZA_p_Value = "";

					if (base.CALLAZA_p_Items[source[i, 1]].CALLAZA_p_Mandatory)
					{
						callaza_i_htUctujKTU.Add(source[i, 1], "");
					}
				}

				if (callaza_i_htUctujKTU.Count > 0)
				{
					// With segmentation, one query is built from per-item parts joined by UNION.
					// Each part carries the source value, with quotes doubled, and the target UID
					// as its ItemUID. Example: with CALLAZA_EMD and CALLAZA_EDAL mandatory, two
					// parts are joined and exactly two rows must come back, or the resource error
					// is returned and the targets stay empty.
					if(CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
					{
                        // Replace overwrites the field, so the separator is filled only once;
                        // later calls find no placeholder and keep the same text.
                        callaza_i_sSelectAcctCodePreSegmentovane = callaza_i_sSelectAcctCodePreSegmentovane.Replace(@"callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);

						string sSql = "";
						string sSqlPridaj = "";
						string sSqlUnion  = "";

						for (int i = 0; i < source.Length / 2; i++)
						{
                            if (callaza_i_htUctujKTU.ContainsKey(source[i,1]))
                            {
                                string sItemValue = (base.CALLAZA_p_Items[source[i, 1]].CALLAZA_p_Value ?? "").Replace("'", "''");

                                sSqlPridaj = sSqlUnion + callaza_i_sSelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", sItemValue);

                                sSqlPridaj = sSqlPridaj.Replace("callaza_ItemUIDOut", source[i, 0]);

                                sSql += sSqlPridaj;

                                sSqlUnion = " UNION ";
                            }
						}

                        System.Data.DataTable dtAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSql);

						if (dtAcctCodePreSegmentovane != null)
						{
							if (dtAcctCodePreSegmentovane.Rows.Count == callaza_i_htUctujKTU.Count)
							{
								for (int i = 0; i < source.Length / 2; i++)
								{
                                    if (callaza_i_htUctujKTU.ContainsKey(source[i, 1]))
                                    {

                                        // Each target takes AcctCode from the row whose ItemUID
                                        // equals the target UID.
                                        base.CALLAZA_p_Items[source[i, 0]].CALLAZA_p_Value = dtAcctCodePreSegmentovane.Select("ItemUID='" + source[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
								}

                                blNastavenieUctov = true;
                            }
							else
							{
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                            }
                        }
                        else
						{
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
					else
					{
                        // Without segmentation all five targets are copied from their sources,
                        // mandatory or not.
                        for (int i = 0; i < source.Length / 2; i++)
						{
							base.CALLAZA_p_Items[source[i,0]].CALLAZA_p_Value = base.CALLAZA_p_Items[source[i,1]].CALLAZA_p_Value;
						}

                        blNastavenieUctov = true;
                    }
                }
                else
                {
                    blNastavenieUctov = true;
                }
            }
            catch(Exception err)
			{
                callaza_a_sErrorMessage =  this.CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov: " +  err.Message;
			}
			
			return blNastavenieUctov;
		}
		#endregion

        #region CALLAZA_m_PrazdneHodnoty
        /// <summary>
        /// Checks only CALLAZA_EKST. When it is empty, the message gets the label caption for
        /// %par1% and a line break for %par2%, and the user may continue by choosing the first
        /// (Yes) button. A filled edit returns true without asking.
        /// </summary>
        private bool CALLAZA_m_PrazdneHodnoty()
		{
            bool blOK = false;
			string sPrazdnePole = "";
			
			try
			{				
				this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PrazdneHodnoty_01");

                if (base.CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value == "")
				{
					sPrazdnePole += " " + base.CALLAZA_p_Items["CALLAZA_LKST"].CALLAZA_p_SboStaticText.Caption;
				}
				else
				{
					blOK = true;
				}

                if (!blOK)
				{
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", sPrazdnePole);
                    this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par2%", "\r\n");

                    if (base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                    {
                        blOK = true;
                    }
                }
            }
            catch (Exception err)
            {
                throw(new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PrazdneHodnoty :: " + err.Message));
            }

			return blOK;
		}
		#endregion

        #region CALLAZA_m_NacitanieSeries
        /// <summary>
        /// Fills the series combo for the CALLAZA_EDP date and keeps the current series when it is
        /// still among the new values. Otherwise the combo is set to "0". Example: series "5" stays
        /// only if the reloaded list still contains "5".
        /// </summary>
        private void CALLAZA_m_NacitanieSeries()
        {
            try
            {
                string sSql = callaza_i_sSelectSeries.Replace("callaza_parameter", base.CALLAZA_p_Items["CALLAZA_EDP"].CALLAZA_p_ValueConverted);
                base.CALLAZA_m_SetItemValidValuesDB(base.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox, sSql, true);

                string sSeria = "0";
                foreach (ValidValue item in base.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                {
                    if (item.Value == CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value)
                    {
                        sSeria = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;
                    }
                }
                base.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = sSeria;
            }
            catch (Exception err)
            {
                throw (new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + err.Message));
            }
        }
        #endregion

        #region CALLAZA_m_HandleStredisko
        /// <summary>
        /// Enables both OcrCode edits and sets their choose-from-lists on OcrCode. With
        /// callaza_a_bActive the lists are limited to rows where Active equals "Y"; otherwise the
        /// condition is on OcrCode itself with co_NOT_EQUAL. CALLAZA_m_LoadForm may disable the
        /// CALLAZA_BKST button afterwards.
        /// </summary>
        private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
        {
            try
            {
                //Stredisko
                base.CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);

                if (callaza_a_bActive)
                {
                    base.CALLAZA_m_SetCFL_Item(base.CALLAZA_p_SboForm,
                                                           "CALLAZA_EKST",
                                                           "CALLAZA_EKST",
                                                           "62",
                                                           "OcrCode",
                                                           BoConditionOperation.co_EQUAL,
                                                           "Active",
                                                           "Y");
                }
                else
                {
                    base.CALLAZA_m_SetCFL_Item(base.CALLAZA_p_SboForm,
                                                           "CALLAZA_EKST",
                                                           "CALLAZA_EKST",
                                                           "62",
                                                           "OcrCode",
                                                           BoConditionOperation.co_NOT_EQUAL,
                                                           "OcrCode",
                                                           "");
                }
                
                base.CALLAZA_m_SwitchItemEnable("CALLAZA_EPKST", true);

                if (callaza_a_bActive)
                {
                    base.CALLAZA_m_SetCFL_Item(base.CALLAZA_p_SboForm,
                                                           "CALLAZA_EPKST",
                                                           "CALLAZA_EPKST",
                                                           "62",
                                                           "OcrCode",
                                                           BoConditionOperation.co_EQUAL,
                                                           "Active",
                                                           "Y");
                }
                else
                {
                    base.CALLAZA_m_SetCFL_Item(base.CALLAZA_p_SboForm,
                                                           "CALLAZA_EPKST",
                                                           "CALLAZA_EPKST",
                                                           "62",
                                                           "OcrCode",
                                                           BoConditionOperation.co_NOT_EQUAL,
                                                           "OcrCode",
                                                           "");
                }
            }
            catch (Exception err)
            {
                throw (new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + err.Message));
            }
        }
        #endregion

        #region CALLAZA_m_HandleStrediska
        /// <summary>
        /// Keeps a joined OcrCode edit and its suffixed items in step. Splitting walks the items
        /// from suffix 1 until one is missing and gives each the next ';' part. "A;B" with five
        /// items gives "A", "B", "", "", "". Joining adds each item and ';', then trims trailing
        /// ';'. "A", "", "C", "", "" gives "A;;C". Errors are rethrown with the method name.
        /// </summary>
        public void CALLAZA_m_HandleStrediska(string callaza_a_sItemKST, bool callaza_a_sRozdelenie)
        {
            try
            {
                string sStredisko = "";
                sbyte bySffx = 1;

                if (callaza_a_sRozdelenie)
                {
                    sStredisko = base.CALLAZA_p_Items[callaza_a_sItemKST].CALLAZA_p_Value;

                    bySffx = 1;
                    while (base.CALLAZA_p_Items.CALLAZA_m_Contains(callaza_a_sItemKST + bySffx.ToString()))
                    {
                        int idx = sStredisko.IndexOf(";");
                        // When no ';' is left, the whole rest is taken as the last part, and after
                        // that the string is empty, so later items get empty values.
                        idx = (idx < 0) ? sStredisko.Length : idx;

                        base.CALLAZA_p_Items[callaza_a_sItemKST + bySffx.ToString()].CALLAZA_p_Value = sStredisko.Substring(0, idx);
                        sStredisko = sStredisko.Remove(0, idx);
                        if (sStredisko != "")
                        {
                            // Drops the ';' that separated the part just taken; skipped once the
                            // string is used up.
                            sStredisko = sStredisko.Remove(0, 1);
                        }

                        bySffx += 1;
                    }
                }
                else
                {
                    bySffx = 1;
                    while (base.CALLAZA_p_Items.CALLAZA_m_Contains(callaza_a_sItemKST + bySffx.ToString()))
                    {
                        sStredisko += base.CALLAZA_p_Items[callaza_a_sItemKST + bySffx.ToString()].CALLAZA_p_Value + ";";

                        bySffx += 1;
                    }

                    base.CALLAZA_p_Items[callaza_a_sItemKST].CALLAZA_p_Value = sStredisko.TrimEnd(new char[] { ';' }); ;
                }

            }
            catch (Exception err)
            {
                throw (new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStrediska:: " + err.Message));
            }
        }
        #endregion
		
		#endregion METHODS
		
	}
}
