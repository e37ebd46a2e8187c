/*
 * Fills the CALLAZA_MZZ matrix from query 1 of the form's SQL source file, with callaza_parameter1
 * bound to the parent form's primary key. The constructor first records the parent as an FDPDM or
 * FDPKM form by its runtime type name, then builds the query from whichever one was recorded, so
 * those two calls must run in that order. The query text is fixed at construction, and the load
 * event only clears the matrix and refills it with that text.
 */
using System;
using CALLAZA.Base.DataSupply;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Lists the change history of the asset document opened in the parent form (CALLAZA_FDPDM or
    /// CALLAZA_FDPKM).
    /// </summary>
    public class CALLAZA_FZIAZZ : Base.Form.CALLAZA_Form
    {
        private Grid callaza_i_sboGridZZ;
        private CALLAZA_FDPKM callaza_i_clsFDPKM;
        private CALLAZA_FDPDM callaza_i_clsFDPDM;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        private string callaza_i_sErrMsg = string.Empty;
        private bool callaza_i_bSettingFormParams = true;
        private string callaza_i_sSelectZoznamZmien = "";
 
        public CALLAZA_FZIAZZ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }

        /// <summary>
        /// Matches the exact full type name, so a subclass of either form falls to default. In that
        /// case neither field is set and both parent properties return null.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (base.CALLAZA_p_ParentObject != null)
            {
                switch (base.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        {
                            callaza_i_clsFDPDM = (CALLAZA_FDPDM)base.CALLAZA_p_ParentObject;
                        }
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        {
                            callaza_i_clsFDPKM = (CALLAZA_FDPKM)base.CALLAZA_p_ParentObject;
                        }
                        break;
                    default:
                        {
                            return;
                        }
                }
            }
        }

        /// <summary>
        /// With no parent the query stays empty. With a parent of another type, query 1 is kept but
        /// callaza_parameter1 stays in the text unreplaced.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (base.CALLAZA_p_ParentObject != null)
            {
                callaza_i_sSelectZoznamZmien = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);

                // At most one of the two parent fields is set, so only one branch can apply.
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    // Every occurrence of callaza_parameter1 is replaced with the escaped key
                    // value.
                    callaza_i_sSelectZoznamZmien = callaza_i_sSelectZoznamZmien.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                }
                else if (CALLAZA_p_ParentFormFDPKM != null)
                {
                    callaza_i_sSelectZoznamZmien = callaza_i_sSelectZoznamZmien.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(CALLAZA_p_ParentFormFDPKM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b. Null passes through as null.
        /// </summary>
        private static string CALLAZA_m_EscapeSql(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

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


        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Passes false for all six toolbar switches of the base form.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                Base.Form.CALLAZA_Matrix callaza_f_clsMatrix = base.CALLAZA_p_Matrixes["CALLAZA_MZZ"];

                // Freezing stops redraws while the matrix is cleared, refilled and updated.
                base.CALLAZA_p_SboForm.Freeze(true);

                // Clearing first keeps a reload from adding to rows left by an earlier load.
                callaza_f_clsMatrix.CALLAZA_m_Clear();
                // Gets the query text itself, not a prepared data supply.
                callaza_f_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectZoznamZmien);

                callaza_f_clsMatrix.CALLAZA_m_SelectionModeAuto();
                callaza_f_clsMatrix.CALLAZA_m_Update();

                base.CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception callaza_a_exErr)
            {
                // Passes the error on to the caller of the load event instead of handling it here.
                throw callaza_a_exErr;
            }
        }
    }
}
