/*
 * Shows the documents linked to an asset record opened from a parent CALLAZA_FDPKM form, and the
 * line items of a selected document. The constructor stores the add-on, detects the parent form
 * and loads two SQL select templates. On load, the asset ID, inventory number and acquisition date
 * are copied from the parent, and the document matrix is filled, but only when the parent's
 * add-document flag is set. Clicking a document row records its Col3 identifier and fills the
 * items matrix. The delete button sends that identifier to a stored procedure and reloads the
 * list. The add button opens CALLAZA_FZDOK with this form as its parent.
 */
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;
using SAPbouiCOM;
using System.Collections;
using System;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FDPKMD : CALLAZA_Form
    {
        #region *** class instances and other variables ***

        //class instance variables
        private new CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// This is set only when the parent is a CALLAZA_FDPKM and stays null otherwise; refresh
        /// and delete then do nothing.
        /// </summary>
        private CALLAZA_FDPKM callaza_i_clsFDPKM;

        //another variables
        private string callaza_i_sIdentifikatorMDOK;
        private string callaza_i_sIDMajetok;
        private string callaza_i_sDatumObstarania;
        /// <summary>
        /// Both select templates contain the placeholder text callaza_parameter, which is replaced
        /// at run time; they stay empty when the parent is not a CALLAZA_FDPKM.
        /// </summary>
        private string callaza_i_sKM_SelectDoklady;
        private string callaza_i_sKM_SelectPolozky;
        /// <summary>
        /// This flag is set by the add button and exposed with CALLAZA_p_IDMajetok, the same pair
        /// this form reads from its own parent in CALLAZA_m_LoadForm.
        /// </summary>
        private bool callaza_i_bPressedPridajDoklad;

        #endregion

        #region *** constructor ***

        public CALLAZA_FDPKMD(
            CALLAZA_AddOn callaza_a_clsAddOn,
                string callaza_a_sFormName,
                    object callaza_a_ParentObject)

            : base(callaza_a_clsAddOn,
                callaza_a_sFormName,
                    callaza_a_ParentObject)
        {
            this.callaza_i_sIdentifikatorMDOK = "";

            this.callaza_i_sIDMajetok = "";
            this.callaza_i_sDatumObstarania = "";

            this.callaza_i_sKM_SelectDoklady = "";
            this.callaza_i_sKM_SelectPolozky = "";

            // This must be assigned before the calls below, because CALLAZA_m_SettingFormSelects
            // reaches the business object through CALLAZA_p_AddOn, which returns this field.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            //setting of parent form
            this.CALLAZA_m_SettingParentForms();
            //setting of form selects
            this.CALLAZA_m_SettingFormSelects();
        }

        #endregion

        #region *** set up procedures before execute ***
        /// <summary>
        /// The parent is matched by its full type name, so a subclass of CALLAZA_FDPKM would not be
        /// recognised.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if((this.CALLAZA_p_ParentObject != null) &&
                (this.CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPKM"))
            {
                this.callaza_i_clsFDPKM = (CALLAZA_FDPKM)this.CALLAZA_p_ParentObject;
            }
        }
        /// <summary>
        /// Indexes 4 and 5 pick the document select and the item select from the add-on's SQL
        /// source file.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if ((this.CALLAZA_p_ParentObject != null) &&
                (this.CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPKM"))
            {
                this.callaza_i_sKM_SelectDoklady =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);

                this.callaza_i_sKM_SelectPolozky =
                    this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
            }
        }
        #endregion

        #region *** define new properties ***

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        /// <summary>
        /// This resolves through the add-on field, so it fails if read before the constructor
        /// assigns that field.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        public CALLAZA_FDPKM CALLAZA_p_ParentFormFDPKM
        {
            get { return this.callaza_i_clsFDPKM; }
        }

        public bool CALLAZA_p_PressedPridajDoklad
        {
            set { this.callaza_i_bPressedPridajDoklad = value; }
            get { return this.callaza_i_bPressedPridajDoklad; }
        }

        public string CALLAZA_p_IDMajetok
        {
            set { this.callaza_i_sIDMajetok = value; }
            get { return this.callaza_i_sIDMajetok; }
        }

        public string CALLAZA_p_DatumObstarania
        {
            get { return this.callaza_i_sDatumObstarania; }
        }

        #endregion

        #region *** base events - after ***

        /// <summary>
        /// The form's own fields and matrix are filled before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            //load form method
            this.CALLAZA_m_LoadForm();

            //call base method
            base.CALLAZA_m_FormLoadEvent();
        }

        #endregion

        #region *** base events - before ***

        /// <summary>
        /// Exceptions from adding or deleting are shown in a message box instead of propagating,
        /// and the finally block makes sure the base handler always runs and sets BubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    //add doklad
                    case "CALLAZA_BPD":
                        this.CALLAZA_m_PridajDoklad();
                        break;
                    //delete doklad
                    case "CALLAZA_BVD":
                        this.CALLAZA_m_VymazDoklad();
                        break;
                }
            }
            catch (Exception ex_CALLAZA_ITEM_PRESSED)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex_CALLAZA_ITEM_PRESSED.Message);
            }
            finally { base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent); }
        }

        /// <summary>
        /// The items matrix is cleared before the new select runs, so it never mixes rows from two
        /// documents. Any single quote in the identifier is doubled before it goes into the query;
        /// for example, A'1 becomes A''1.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //click of dokladh matrix
            if (pVal.ItemUID == "CALLAZA_MDOK")
            {
                //get var. with strukture of doklad polozky and clearing it
                CALLAZA_Matrix mtrx_CALLAZA_MDOKP = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                mtrx_CALLAZA_MDOKP.CALLAZA_m_Clear();

                //freeze others screen
                this.CALLAZA_p_SboForm.Freeze(true);

                //get identifikator of klik row
                this.callaza_i_sIdentifikatorMDOK =
                    this.CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetCellValue("Col3", pVal.Row);

                //complete select of knih. polozky
                string sSelect = this.callaza_i_sKM_SelectPolozky.Replace(
                    "callaza_parameter", (this.callaza_i_sIdentifikatorMDOK ?? "").Replace("'", "''"));

                //fill matrix od knih. polozky
                mtrx_CALLAZA_MDOKP.CALLAZA_m_SetMatrixFromDataSupply(sSelect);

                //set auto selection mode in matrix
                mtrx_CALLAZA_MDOKP.CALLAZA_m_SelectionModeAuto();

                //update matrix
                mtrx_CALLAZA_MDOKP.CALLAZA_m_Update();

                //unfreeze others screen
                this.CALLAZA_p_SboForm.Freeze(false);
                
            }
            // This base call runs for every click, whether or not it was on the document matrix.
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Marks the validated item as changed so the base form can detect edits; the item UID
            // must exist in CALLAZA_p_Items.
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Combo selections set the same changed flag as validated edits.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region *** common methods ***
        /// <summary>
        /// All six toolbar icons are disabled. Values are copied only when a CALLAZA_FDPKM parent
        /// exists and its add-document flag is true; otherwise the fields stay empty and no
        /// documents are loaded.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                //enable item depending on mode
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                //set item values in dependence on section parent form
                if((this.CALLAZA_p_ParentFormFDPKM != null) && 
                        (this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_PressedPridajDoklad == true))
                {
                    this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_IDMajetok;
                    this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_InventarneCislo;
                    // The parent's converted acquisition date is stored here and read back through
                    // CALLAZA_p_DatumObstarania.
                    this.callaza_i_sDatumObstarania = this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;

                    this.CALLAZA_m_RefreshDoklady();
                }
            }
            catch (Exception ex_CALLAZA_LDOK)
            {
                throw ex_CALLAZA_LDOK;
            }
        }

        /// <summary>
        /// The stored procedure sp_&lt;prefix&gt;&lt;add-on code&gt;_DeleteKartaMajetku receives
        /// positional arguments: the asset ID, the literal "3", the document ID and an empty
        /// string. A procedure error is shown in a message box rather than thrown, so the caller
        /// still refreshes.
        /// </summary>
        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
        {
            try
            {
                //Fill the parameters for delete stored proc. 
                ArrayList arl_CALLAZA_DEL_PRM = new ArrayList();
                arl_CALLAZA_DEL_PRM.Add(callaza_a_iMajetokID);
                arl_CALLAZA_DEL_PRM.Add("3");
                arl_CALLAZA_DEL_PRM.Add(callaza_a_iDokladID);
                arl_CALLAZA_DEL_PRM.Add("");

                //Call delete stored proc.
                CALLAZA_ResultSP res_CALLAZA_DEL = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace +
                        this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", arl_CALLAZA_DEL_PRM);

                //show error of stored proc.
                if (res_CALLAZA_DEL.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(res_CALLAZA_DEL.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception ex_CALLAZA_DDOK)
            {
                throw ex_CALLAZA_DDOK;
            }
        }

        /// <summary>
        /// The asset ID comes from this form's first foreign-key item, not from the parent, and it
        /// is set before the child form is created so the child can read it.
        /// </summary>
        private void CALLAZA_m_PridajDoklad()
        {
            //set value for pressed add doc.
            this.callaza_i_bPressedPridajDoklad = true;

            //get id majtetku and open form
            this.callaza_i_sIDMajetok = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);
        }

        /// <summary>
        /// Nothing happens without a CALLAZA_FDPKM parent. Both IDs are parsed from strings, and
        /// the document ID is the one from the last clicked row.
        /// </summary>
        private void CALLAZA_m_VymazDoklad()
        {
            if (this.CALLAZA_p_ParentFormFDPKM != null)
            {
                this.CALLAZA_m_DeleteDoklad(this.CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), 
                    this.CALLAZA_m_ParseInt(this.callaza_i_sIdentifikatorMDOK));
                this.CALLAZA_m_RefreshDoklady();
            }
        }

        /// <summary>
        /// This method is public so other forms can reload the list. The asset ID is taken from the
        /// parent form, not from this form's own field.
        /// </summary>
        public void CALLAZA_m_RefreshDoklady()
        {
            if (this.CALLAZA_p_ParentFormFDPKM != null)
            {
                //get structure of doklady matrixes
                CALLAZA_Matrix mtrx_CALLAZA_MDOK = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                CALLAZA_Matrix mtrx_CALLAZA_MDOKP = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

                //freeze sap screen
                this.CALLAZA_p_SboForm.Freeze(true);

                //clearing of matrix data
                mtrx_CALLAZA_MDOKP.CALLAZA_m_Clear();
                // The items matrix is cleared as well, because its rows belonged to a document row
                // that no longer exists after the reload.
                mtrx_CALLAZA_MDOK.CALLAZA_m_Clear();

                //complete select for doklady
                string sSelect = this.callaza_i_sKM_SelectDoklady.Replace(
                    "callaza_parameter", (this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_IDMajetok ?? "").Replace("'", "''"));

                //fill matrix od doklady
                mtrx_CALLAZA_MDOK.CALLAZA_m_SetMatrixFromDataSupply(sSelect);

                //set auto selection mode in matrix
                mtrx_CALLAZA_MDOK.CALLAZA_m_SelectionModeAuto();

                //update matrix
                mtrx_CALLAZA_MDOK.CALLAZA_m_Update();

                //unfreeze sap screen
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }
        #endregion
    }
}
