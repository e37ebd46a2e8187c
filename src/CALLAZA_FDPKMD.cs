/*
 * Implements an SAP Business One add-on form that lists documents linked to an asset and, for the
 * selected document, its items. It is normally opened from a CALLAZA_FDPKM form, which it finds by
 * the parent's runtime type name. That parent supplies the asset id, inventory number and
 * acquisition date, and it also enables the SQL selects the matrices are filled from. Clicking a
 * document row loads its items and remembers its id, which the delete button later uses. The add
 * button records the asset id on this form and opens CALLAZA_FZDOK with this form as its parent.
 */
using System;
using SAPbouiCOM;


namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FDPKMD:CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Set to true by CALLAZA_m_PridajDoklad just before CALLAZA_FZDOK is opened, and exposed
        /// through CALLAZA_p_PressedPridajDoklad.
        /// </summary>
        private bool callaza_i_bPressedPridajDoklad;

        /// <summary>
        /// Stays null unless the parent is exactly a CALLAZA_FDPKM; while null, loading, deleting
        /// and refreshing all do nothing.
        /// </summary>
        private CALLAZA_FDPKM callaza_i_clsFDPKM;
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Holds the Col3 value of the document row clicked most recently; it stays empty until a
        /// row in CALLAZA_MDOK has been clicked.
        /// </summary>
        private string callaza_i_sIdentifikatorMDOK = "";
        private string callaza_i_sIDMajetok = "";
        private string callaza_i_sDatumObstarania = "";
        /// <summary>
        /// Both selects hold the placeholder "callaza_parameter", which is replaced by a number
        /// before they run; they stay empty when the parent is not CALLAZA_FDPKM.
        /// </summary>
        private string callaza_i_sKM_SelectDoklady = "";
        private string callaza_i_sKM_SelectPolozky = "";

        /// <summary>
        /// The base constructor must run first because both helpers read CALLAZA_p_ParentObject,
        /// which is handed to it.
        /// </summary>
        public CALLAZA_FDPKMD(CALLAZA_AddOn callaza_a_clsAddOn,string callaza_a_sFormName,object callaza_a_ParentObject):base(callaza_a_clsAddOn,callaza_a_sFormName,callaza_a_ParentObject) {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }

        private void CALLAZA_m_SettingParentForms() {
            if(CALLAZA_p_ParentObject != null) {
                string sFullName = CALLAZA_p_ParentObject.GetType().FullName;

                // This compares the full type name exactly, so a subclass of CALLAZA_FDPKM would
                // not be recognised as the parent.
                if(sFullName == "CALLAZA.MAJETOK.CALLAZA_FDPKM") {
                    callaza_i_clsFDPKM = (CALLAZA_FDPKM)CALLAZA_p_ParentObject;
                }
            }
        }

        private void CALLAZA_m_SettingFormSelects() {
            if(CALLAZA_p_ParentObject != null) {
                string sFullName = CALLAZA_p_ParentObject.GetType().FullName;

                if(sFullName == "CALLAZA.MAJETOK.CALLAZA_FDPKM") {
                    // Reads entries 4 and 5 of the form's SQL source file: the first lists the
                    // documents and the second lists the items of one document.
                    callaza_i_sKM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
                    callaza_i_sKM_SelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                }
            }
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        public CALLAZA_FDPKM CALLAZA_p_ParentFormFDPKM {
            get { return callaza_i_clsFDPKM; }
        }

        public bool CALLAZA_p_PressedPridajDoklad { 
            get { return callaza_i_bPressedPridajDoklad;  } 
            set { callaza_i_bPressedPridajDoklad = value; } 
        }
    
        public string CALLAZA_p_IDMajetok {
            get { return callaza_i_sIDMajetok; }
            set { callaza_i_sIDMajetok = value; }
        }

        public string CALLAZA_p_DatumObstarania {
            get { return callaza_i_sDatumObstarania; }
        }

        /// <summary>
        /// The form is filled before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent() {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Because of the finally block, the base handler always runs and sets BubbleEvent, even
        /// when an action throws; the exception's message is shown in a message box instead of
        /// being passed on.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal,out bool BubbleEvent) {
            try {
                switch(pVal.ItemUID) {
                    case "CALLAZA_BPD": CALLAZA_m_PridajDoklad(); break;
                    case "CALLAZA_BVD": CALLAZA_m_VymazDoklad(); break;
                }
            }
            catch(Exception ex) {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
            }
            finally {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal,out BubbleEvent);
            }
        }

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal,out bool BubbleEvent) {
            switch(pVal.ItemUID) {
                case "CALLAZA_MDOK":
                    // The item matrix is cleared before the new query runs, so items from the
                    // previous row disappear even if loading fails.
                    CALLAZA.Base.Form.CALLAZA_Matrix oMatrixDOKP = CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                    oMatrixDOKP.CALLAZA_m_Clear();

                    // Freeze is turned off in the finally block, so an exception in the
                    // query or update does not leave the form frozen.
                    CALLAZA_p_SboForm.Freeze(true);
                    try {
                    // pVal.Row is the clicked row, and Col3 of that row holds the document id used
                    // both here and for deletion.
                    callaza_i_sIdentifikatorMDOK = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetCellValue("Col3",pVal.Row);

                    // The selected document id is parsed to an int before being spliced in, so
                    // only a number ever replaces "callaza_parameter" in the SQL text.
                    string queryMDOKP = callaza_i_sKM_SelectPolozky.Replace("callaza_parameter",CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK).ToString());
                    oMatrixDOKP.CALLAZA_m_SetMatrixFromDataSupply(queryMDOKP);
                    oMatrixDOKP.CALLAZA_m_SelectionModeAuto();
                    oMatrixDOKP.CALLAZA_m_Update();
                    }
                    finally {
                        CALLAZA_p_SboForm.Freeze(false);
                    }

                break;
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal,out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal,out bool BubbleEvent) {
            // Marks the edited item as changed on its wrapper before the base validate handling
            // runs.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal,out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal,out bool BubbleEvent) {
            // Does the same for combo boxes, marking the item as changed when a value is selected.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal,out BubbleEvent);
        }

        private void CALLAZA_m_LoadForm() {
            try {
                // All six toolbar icons are switched off for this form.
                CALLAZA_m_SwitchToolBarIcons(false,false,false,false,false,false);

                if(CALLAZA_p_ParentFormFDPKM != null) {
                    // Fields are copied from the parent only while its
                    // CALLAZA_p_PressedPridajDoklad flag is set.
                    if(CALLAZA_p_ParentFormFDPKM.CALLAZA_p_PressedPridajDoklad) {
                        CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPKM.CALLAZA_p_IDMajetok;
                        CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPKM.CALLAZA_p_InventarneCislo;

                        // The acquisition date is taken from the parent's CALLAZA_EDOM item in
                        // converted form and is exposed read-only through
                        // CALLAZA_p_DatumObstarania.
                        callaza_i_sDatumObstarania = CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;

                        CALLAZA_m_RefreshDoklady();
                    }
                }
            }
            catch(Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Parameters are passed by position: asset id, the operation code, document id and an
        /// empty string. An error reported by the procedure is shown in a message box and does not
        /// throw, so the caller refreshes either way.
        /// </summary>
        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID,int callaza_a_iDokladID) {
            try {
                System.Collections.ArrayList oParameters = new System.Collections.ArrayList();
                oParameters.Add(callaza_a_iMajetokID);
                oParameters.Add("3"); //vymaz
                oParameters.Add(callaza_a_iDokladID);
                oParameters.Add("");

                // The procedure name is assembled from the add-on's prefix and code; for example,
                // prefix "P" and code "C" give "sp_PC_DeleteKartaMajetku".
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP oResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku",oParameters);

                if(oResult.CALLAZA_p_IsError) {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResult.CALLAZA_p_ErrorDescription,1,"","","");
                }
            }
            catch(Exception ex) {
                throw ex;
            }
        }

        private void CALLAZA_m_PridajDoklad() {
            callaza_i_bPressedPridajDoklad = true;
            // The asset id comes from the first foreign-key item.
            callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;

            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK",this);
        }

        private void CALLAZA_m_VymazDoklad() {
            if(CALLAZA_p_ParentFormFDPKM != null) {
                // The asset id comes from the first foreign-key item and the document id from the
                // row clicked last; the refresh that follows reloads the document list.
                CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value),CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));
                CALLAZA_m_RefreshDoklady();
            }
        }

        public void CALLAZA_m_RefreshDoklady() {
            if(CALLAZA_p_ParentFormFDPKM != null) {
                CALLAZA.Base.Form.CALLAZA_Matrix oMatrixDOK = CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                CALLAZA.Base.Form.CALLAZA_Matrix oMatrixDOKP = CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

                // Both matrices are cleared because the items belonged to the previously selected
                // document, which may no longer exist.
                CALLAZA_p_SboForm.Freeze(true);
                oMatrixDOKP.CALLAZA_m_Clear();
                oMatrixDOK.CALLAZA_m_Clear();

                // The asset id is read from the parent form's CALLAZA_p_IDMajetok, not from this
                // form's own field, and is parsed to an int before it is put into the SQL text.
                string queryMDOK = callaza_i_sKM_SelectDoklady.Replace("callaza_parameter",CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPKM.CALLAZA_p_IDMajetok).ToString());
                oMatrixDOK.CALLAZA_m_SetMatrixFromDataSupply(queryMDOK);
                oMatrixDOK.CALLAZA_m_SelectionModeAuto();
                oMatrixDOK.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
        }
    }
}
