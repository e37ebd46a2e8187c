/*
 * Shows a code table as a read-only list when the form is opened from a CALLAZA_SAPMENU parent.
 * The constructor stores the add-on and checks the parent's runtime type. On load, the name field
 * and the CALLAZA_MCIS matrix are filled from that parent's name and select, and row selection is
 * turned off. With any other parent, or none, nothing is loaded and the form stays empty.
 */
using System;
using CALLAZA.Base;
using CALLAZA.Base.Record;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Forma pre zobrazenie ciselnika na text
    /// </summary>
    public class CALLAZA_FZCIS : CALLAZA_Form
    {
        private CALLAZA_SAPMENU callaza_i_clsSAPMENU;
        private CALLAZA_AddOn callaza_i_clsAddOn;

        public CALLAZA_FZCIS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The parent check runs in the constructor, so CALLAZA_p_ParentObjectSAPMENU is
            // already settled when CALLAZA_m_LoadForm reads it during the load event.
            this.CALLAZA_m_SettingParentObjects();
        }

        #region Metody...
            private void CALLAZA_m_SettingParentObjects()
            {
                if (this.CALLAZA_p_ParentObject != null)
                {
                    string lv_sFullName = this.CALLAZA_p_ParentObject.GetType().FullName;

                    // Only a CALLAZA_SAPMENU parent is taken, matched by full type name. Otherwise
                    // the name and the matrix stay empty.
                    if (lv_sFullName == "CALLAZA.MAJETOK.CALLAZA_SAPMENU")                    
                        this.callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)this.CALLAZA_p_ParentObject;
                    
                }
            }
        #endregion

        #region Properties...
            public CALLAZA_AddOn CALLAZA_p_AddOn
            {
                get { return this.callaza_i_clsAddOn; }
            }

            public CALLAZA_Bussiness CALLAZA_p_Bussiness
            {
                get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
            }

            public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
            {
                get { return this.callaza_i_clsSAPMENU; }
            }
        #endregion

        #region Udalosti formy...

            /// <summary>
            /// Metodu zabezpecuje udalost pri nacitani formy.
            /// </summary>
            protected override void CALLAZA_m_FormLoadEvent()
            {
                CALLAZA_m_LoadForm();

                base.CALLAZA_m_FormLoadEvent();
            }
        #endregion

        #region Procedury...
            private void CALLAZA_m_LoadForm()
            {                
                try
                {
                    // A null parent reference skips the whole fill, so no freeze is started and
                    // the matrix keeps its empty state.
                    if (this.CALLAZA_p_ParentObjectSAPMENU != null)
                    {
                        this.CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = this.CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_NazovCiselnika;
                        CALLAZA_Matrix lv_matrix = (CALLAZA_Matrix)this.CALLAZA_p_Matrixes["CALLAZA_MCIS"];

                        ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).Freeze(true);

                        // Unlike CALLAZA_FZCEN.CALLAZA_m_Refresh, the matrix is not cleared first;
                        // here it is filled only from the load event.
                        lv_matrix.CALLAZA_m_SetMatrixFromDataSupply(this.CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_SelectZCiselnika);
                        // Selection mode none keeps the list view-only, since this form handles no
                        // row actions.
                        lv_matrix.CALLAZA_m_SelectionModeNone();
                        lv_matrix.CALLAZA_m_Update();

                        ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).Freeze(false);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        #endregion
    }
}
