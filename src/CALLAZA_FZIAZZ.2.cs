/*
 * Fills a display-only matrix from query 1 of the form's SQL source file, keyed by the primary key
 * of the form that opened it. The constructor first records which of two parent form types opened
 * it. It then builds the query and puts that parent's key, with single quotes doubled, in place of
 * callaza_parameter1. On form load, all toolbar icons are switched off and the CALLAZA_MZZ matrix
 * is cleared and refilled from that query while the form is frozen. The parent must be detected
 * before the query is built, because the query step reads the parent references.
 */
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.Form.Item;
using System;
using System.Diagnostics.CodeAnalysis;

using SAPbouiCOM;
using SAPbobsCOM;


namespace CALLAZA.MAJETOK
{
    // CALLAZA_FZIAZZ (Zobrazenie formulára pre prehliadanie zmien)
    //==================================================
    public partial class CALLAZA_FZIAZZ : CALLAZA_Form
    {
        // Konštruktor triedy CALLAZA_FZIAZZ
        //----------------------------
        public CALLAZA_FZIAZZ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Cleared so the field starts with no message from earlier work.
            callaza_i_sErrMsg = string.Empty;
            callaza_i_bSettingFormParams = true;
            callaza_i_sSelectZoznamZmien = "";

            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The order is required: CALLAZA_m_SettingFormSelects reads the parent references that
            // this call sets.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }

        // CALLAZA_m_SettingParentForms ()
        //---------------------------------
        private void CALLAZA_m_SettingParentForms ()
        {
            string callaza_l_sParentObject;
            
            
            if ((base.CALLAZA_p_ParentObject != null))
            {
                // Matches on the runtime type's full name. Any parent of another type leaves both
                // references null, so the query built later keeps its placeholder text.
                callaza_l_sParentObject = CALLAZA_p_ParentObject.GetType().FullName;
                switch (callaza_l_sParentObject)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        callaza_i_clsFDPKM = (CALLAZA_FDPKM)CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        // CALLAZA_m_SettingFormSelects ()
        //---------------------------------
        private void CALLAZA_m_SettingFormSelects()
        {
            // Without a parent object, the query text stays the empty string set in the
            // constructor.
            if ((base.CALLAZA_p_ParentObject != null))
            {
                // Select 1 comes from the form's SQL source file; its callaza_parameter1
                // placeholder is replaced with the parent's primary key.
                callaza_i_sSelectZoznamZmien = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
                // The switch sets at most one parent reference, so at most one of these branches
                // fills the placeholder.
                if ((CALLAZA_p_ParentFormFDPDM != null))
                {
                    callaza_i_sSelectZoznamZmien = callaza_i_sSelectZoznamZmien.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                }
                else if ((CALLAZA_p_ParentFormFDPKM != null))
                {
                    callaza_i_sSelectZoznamZmien = callaza_i_sSelectZoznamZmien.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPKM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                }
            }
        }

        // CALLAZA_m_EscapeSqlValue ()
        //---------------------------------
        private static string CALLAZA_m_EscapeSqlValue(string callaza_a_sValue)
        {
            // Doubles each single quote so the key can sit inside a quoted SQL literal; for
            // example, AB'1 becomes AB''1. A null value passes through as null, and String.Replace
            // with a null replacement removes the placeholder.
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }

        // Vlastnosti
        //===========

        // CALLAZA_p_AddOn () As CALLAZA_AddOn
        //----------------------------
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        // CALLAZA_p_Bussiness () As CALLAZA_Bussiness
        //------------------------------------
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get { return callaza_i_clsFDPDM; }
        }

        public CALLAZA_FDPKM CALLAZA_p_ParentFormFDPKM
        {  
            get { return callaza_i_clsFDPKM; }
        }


        // Metódy a udalosti
        //==================

        // CALLAZA_m_FormLoadEvent ()
        //-----------------------
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }


        // Privátne procedúry a funkcie
        //=============================

        // CALLAZA_m_LoadForm ()
        //------------------
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA_Matrix callaza_l_clsMatrix;


            try
            {
                // All six flags are false, which turns off those toolbar actions for this view.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                callaza_l_clsMatrix = CALLAZA_p_Matrixes.get_Item("CALLAZA_MZZ");
                // Freezing stops the form from redrawing while the matrix is cleared, refilled and
                // updated.
                CALLAZA_p_SboForm.Freeze(true);
                // Clearing first means rows from an earlier load are not kept alongside the new
                // result.
                callaza_l_clsMatrix.CALLAZA_m_Clear();
                // Fills the matrix from the query text prepared in the constructor.
                callaza_l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectZoznamZmien);
                callaza_l_clsMatrix.CALLAZA_m_SelectionModeAuto();
                callaza_l_clsMatrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        } // Koniec procedúry CALLAZA_m_LoadForm

    } // Koniec triedy CALLAZA_FZIAZZ
} // Koniec namespace
