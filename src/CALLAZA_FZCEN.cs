using System;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Record;
using CALLAZA.Base.Form;
using SAPbobsCOM;
using SAPbouiCOM;
using System.Collections;
using System.Data;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Forma pre spravu cenin k ciselniku DM.
    /// </summary>
    public class CALLAZA_FZCEN : CALLAZA_Form
    {
        private CALLAZA_SAPMENU callaza_i_clsSAPMENU;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// The user table that rows are deleted from. Keys are padded to 8 characters before
        /// deletion.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_MCEN";

        public CALLAZA_FZCEN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.CALLAZA_m_SettingParentObjects();
        }
        
        #region Metody...
            private void CALLAZA_m_SettingParentObjects()
            {
                if (this.CALLAZA_p_ParentObject != null)
                {
                    string lv_sFullName = this.CALLAZA_p_ParentObject.GetType().FullName;

                    // The parent is taken only when it is CALLAZA_SAPMENU, matched by full type
                    // name. For any other parent it stays null and the form loads without data.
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
                this.CALLAZA_m_LoadForm();

                base.CALLAZA_m_FormLoadEvent();
            }

            /// <summary>
            /// Metodu zabezpecuje udalost pre touto forme kedy bolo stlacene tlacitko v pred spracovani udalosti.
            /// </summary>
            /// <param name="pVal">Parameter typu SAPbouiCOM.ItemEvent, ktory nesie informacie o tejto udalosti.</param>
            /// <param name="BubbleEvent">TRUE ak udalost bude propagovana dalej co davkove UI framework, inac FALSE.</param>
            protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
            {
                switch (pVal.ItemUID)
                {
                    case "6":
                        this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDCEN", this);
                        break;

                    case "5":
                        this.CALLAZA_m_DeleteSelectedCeniny();
                        break;
                }

                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        #endregion

        #region Procedury...
            /// <summary>
            /// Procedura, ktora zabezpecuje nacitanie formy.
            /// </summary>
            private void CALLAZA_m_LoadForm()
            {
                // All six toolbar icons are turned off. Rows are added through CALLAZA_FDCEN and
                // removed with button 5.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                if (this.CALLAZA_p_ParentObjectSAPMENU != null)
                {
                    // The list is filled only when the parent is CALLAZA_SAPMENU.
                    // CALLAZA_m_Refresh reads its select and needs that parent.
                    this.CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = this.CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_NazovCiselnika;
                    this.CALLAZA_m_Refresh();
                }
            }

            private void CALLAZA_m_DeleteSelectedCeniny()
            {
                try
                {
                    CALLAZA_Matrix lv_matrix = (CALLAZA_Matrix)this.CALLAZA_p_Matrixes["CALLAZA_MCEN"];

                    ArrayList lv_zoznamOznacenychRiadkov = lv_matrix.CALLAZA_m_GetSelectedRows();

                    // Does nothing when no row is selected.
                    if (lv_zoznamOznacenychRiadkov.Count > 0)
                    {
                        System.Data.DataTable lv_vybraneCeniny = lv_matrix.CALLAZA_m_GetRecords(lv_zoznamOznacenychRiadkov);

                        foreach (DataRow lv_row in lv_vybraneCeniny.Rows)
                        {
                            string lv_sPrimaryKey = lv_row["Col1"].ToString();
                            // The key shown in Col1 is padded to 8 characters to match the stored
                            // key before deletion.
                            lv_sPrimaryKey = this.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(lv_sPrimaryKey, 8);

                            CALLAZA_RecordResult lv_zaznam = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, lv_sPrimaryKey);
                            // A failed delete shows its message and the loop goes on with the next
                            // row. Rows deleted before the failure stay deleted.
                            if (lv_zaznam.CALLAZA_p_IsError)
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_zaznam.CALLAZA_p_ErrorDescription);
                            }
                        }

                        // The list is refreshed once, after all deletes.
                        this.CALLAZA_m_Refresh();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// Procedura, ktora zabezpecuje refresh zoznamu cenin.
            /// </summary>
            public void CALLAZA_m_Refresh()
            {
                try
                {
                    CALLAZA_Matrix lv_matrix = (CALLAZA_Matrix)this.CALLAZA_p_Matrixes["CALLAZA_MCEN"];

                    ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).Freeze(true);

                    lv_matrix.CALLAZA_m_Clear();
                    lv_matrix.CALLAZA_m_SetMatrixFromDataSupply(this.CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_SelectZCiselnika);
                    // Automatic selection mode lets CALLAZA_m_GetSelectedRows return the rows the
                    // user has picked.
                    lv_matrix.CALLAZA_m_SelectionModeAuto();
                    lv_matrix.CALLAZA_m_Update();

                    ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).Freeze(false);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        #endregion
    }
}
