/*
 * Lists fixed asset cards in a grid and opens the detail form for a card when its link is clicked.
 * The constructor reads the list select from the form's SQL source file. Load and the CALLAZA_BOBN
 * button both run that select into the form data table CALLAZA_G1 and bind it to the grid, and
 * load also creates the table. A link click checks the settings and accounting rules, reuses or
 * creates one CALLAZA_FDPDM form, then finds the clicked card among that form's loaded rows by its
 * EEM key and shows it there.
 */
using System;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using SAPbobsCOM;
using SAPbouiCOM;
using System.Data;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Forma pre zoznam dlhodobeho majetku
    /// </summary>
    public partial class CALLAZA_FZDKM2015SK : CALLAZA_Form
    {
        #region Class Variables...
            private CALLAZA_AddOn callaza_i_clsAddOn;
            /// <summary>
            /// The detail form kept between link clicks. It stays null until the first click that
            /// passes both checks, and it is replaced when a test click on its CALLAZA_ENM item
            /// throws.
            /// </summary>
            private CALLAZA_FDPDM callaza_i_clsFDPDM;
            private string callaza_i_sErrMsg = string.Empty;
            /// <summary>
            /// One UID names both the grid item and the data table behind it; the link handler
            /// finds the table through pVal.ItemUID and depends on this match.
            /// </summary>
            private string callaza_i_sGridName = "CALLAZA_G1";
            private string callaza_i_sPrimaryKey = string.Empty;
            private string callaza_i_sSelectZoznamKariet = "";
        #endregion

        public CALLAZA_FZDKM2015SK(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Select number 1 of the form's SQL source, run unchanged on every refresh with no
            // placeholders replaced.
            this.callaza_i_sSelectZoznamKariet = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
        }

        #region Properties...
            public CALLAZA_AddOn CALLAZA_p_AddOn
            {
                get { return this.callaza_i_clsAddOn; }
            }

            public CALLAZA_Bussiness CALLAZA_p_Bussiness
            {
                get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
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
            /// Metodu zabezpecuje udalost pre touto forme kedy bolo stlacene tlacitko v po spracovani udalosti.
            /// </summary>
            /// <param name="pVal">Parameter typu SAPbouiCOM.ItemEvent, ktory nesie informacie o tejto udalosti.</param>
            /// <param name="BubbleEvent">TRUE ak udalost bude propagovana dalej co davkove UI framework, inac FALSE.</param>
            protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_BOBN":
                        // Passes false because the data table was already added at load; passing
                        // true would call Add again for the same UID.
                        this.CALLAZA_m_RefreshForm(false);
                        break;                
                }
                
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }

            /// <summary>
            /// Metoda ktora zabezpecuje zachytenie udalosti kliknutia na hypertextovy link v bunke matrixu.
            /// </summary>
            /// <param name="pVal">Parameter, ktory predstavuje informacie o vzniknutej udalosti.</param>
            /// <param name="BubbleEvent">TRUE ak udalost bude propagovana dalej co davkove UI framework, inac FALSE.</param>
            protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
            {
                // Returning false stops the framework's own handling of the link, so only the
                // detail form handling below reacts to the click.
                BubbleEvent = false;

                this.CALLAZA_m_HandleMATRIX_LINK_PRESSED(pVal);

                if (BubbleEvent)
                    base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        #endregion

        #region Procedury...
            /// <summary>
            /// Procedura, ktora zabezpecuje nacitanie formy.
            /// </summary>
            private void CALLAZA_m_LoadForm()
            {
                // Set only when the first refresh throws; the finally block then closes the form,
                // so a form whose grid could not be filled is not left open.
                bool lv_bRenowving = false;
                try
                {
                    this.CALLAZA_m_RefreshForm(true);
                }
                catch (Exception ex)
                {
                    lv_bRenowving = true;
                    this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                }
                finally
                {
                    if (lv_bRenowving)
                    {
                        ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).Close();
                    }
                }
            }

		private void CALLAZA_m_RefreshForm(bool callaza_a_bLoad)
		{
			Item callaza_sbo_item = null;
			Grid callaza_sbo_grid = null;

			try
			{
				this.CALLAZA_p_SboForm.Freeze(true);
				callaza_sbo_item = this.CALLAZA_p_SboForm.Items.Item(this.callaza_i_sGridName);
				callaza_sbo_grid = (Grid)((dynamic)callaza_sbo_item).Specific;
				// Only the load call adds the data table; later refreshes reuse it and just rerun
				// the query.
				if (callaza_a_bLoad == true) this.CALLAZA_p_SboForm.DataSources.DataTables.Add(this.callaza_i_sGridName);
				this.CALLAZA_p_SboForm.DataSources.DataTables.Item(this.callaza_i_sGridName).ExecuteQuery(this.callaza_i_sSelectZoznamKariet);
				callaza_sbo_grid.DataTable = this.CALLAZA_p_SboForm.DataSources.DataTables.Item(this.callaza_i_sGridName);
				// Column positions depend on the select's column order. Column 0 and the last
				// column are hidden, the two before the last are right-aligned, and column 1 gets
				// a link of object type "1". For a select with 8 columns, indexes 0 and 7 are
				// hidden and 5 and 6 right-aligned.
				callaza_sbo_grid.Columns.Item(0).Visible = false;
				callaza_sbo_grid.Columns.Item(callaza_sbo_grid.Columns.Count - 1).Visible = false;
				callaza_sbo_grid.Columns.Item(callaza_sbo_grid.Columns.Count - 2).RightJustified = true;
				callaza_sbo_grid.Columns.Item(callaza_sbo_grid.Columns.Count - 3).RightJustified = true;
				((EditTextColumn)callaza_sbo_grid.Columns.Item(1)).LinkedObjectType = "1";
				this.CALLAZA_p_SboForm.Freeze(false);
				this.CALLAZA_p_SboForm.Update();
			}
			catch (Exception ex) { throw ex; }
		}

            private void CALLAZA_m_HandleMATRIX_LINK_PRESSED(SAPbouiCOM.ItemEvent pVal)
            {
                try
                {
                    // When either check fails, no form is created or tested here, but a detail
                    // form kept from an earlier click is still searched below.
                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaNastavenia("") == true)
                    {
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaUctPredpisov() == true)
                        {
                            if (this.callaza_i_clsFDPDM == null)
                            {
                                this.callaza_i_clsFDPDM = (CALLAZA_FDPDM)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDM", this);
                            }
                            else
                            {
                                // Clicking CALLAZA_ENM on the stored form is used as a probe: if
                                // it throws, the stored reference is treated as unusable and a new
                                // CALLAZA_FDPDM is created.
                                bool lv_bUpravovatelna = true;
                                try
                                {
                                    this.callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_ENM"].CALLAZA_m_Click();
                                }
                                catch
                                {
                                    lv_bUpravovatelna = false;
                                }
                                if (lv_bUpravovatelna == false)
                                {
                                    this.callaza_i_clsFDPDM = (CALLAZA_FDPDM)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDM", this);
                                }
                            }
                        }
                    }
                    

                    // pVal.ItemUID selects the data table of the same name and pVal.Row the
                    // clicked row; its EEM value is compared with the detail form's primary key
                    // item.
                    this.callaza_i_sPrimaryKey = ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).DataSources.DataTables.Item(pVal.ItemUID).GetValue("EEM", pVal.Row).ToString();
                    if (this.callaza_i_clsFDPDM != null)
                    {
                        if (this.callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null)
                        {
                            // Only rows already loaded in the detail form's data supply are
                            // searched; a key not found among them leaves the detail form
                            // unchanged.
                            foreach (CALLAZA_Row lv_row in this.callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
                            {
                                if (lv_row.CALLAZA_p_Columns[this.callaza_i_clsFDPDM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == this.callaza_i_sPrimaryKey)
                                {
                                    ((SAPbouiCOM.Form)this.callaza_i_clsFDPDM.CALLAZA_p_SboForm).Freeze(true);

                                    // The item values are refreshed from the matched row first, so
                                    // the calls that follow run on the detail form with that
                                    // card's values in place, all inside one freeze.
                                    this.callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(lv_row.CALLAZA_p_Index);
                                    this.callaza_i_clsFDPDM.CALLAZA_m_PridajKodMenyItems();
                                    this.callaza_i_clsFDPDM.CALLAZA_m_HandleStrediska(false);
                                    this.callaza_i_clsFDPDM.CALLAZA_m_DobaOdpisovania();
                                    this.callaza_i_clsFDPDM.CALLAZA_m_ResetMatrixes();

                                    ((SAPbouiCOM.Form)this.callaza_i_clsFDPDM.CALLAZA_p_SboForm).Freeze(false);
                                    ((SAPbouiCOM.Form)this.callaza_i_clsFDPDM.CALLAZA_p_SboForm).Update();
                                    if (((SAPbouiCOM.Form)this.callaza_i_clsFDPDM.CALLAZA_p_SboForm).Selected == false)
                                    {
                                        ((SAPbouiCOM.Form)this.callaza_i_clsFDPDM.CALLAZA_p_SboForm).Select();
                                    }

                                    // The search stops at the first match; any later row with the
                                    // same key is ignored.
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are shown in a message box and not rethrown, so a failed link click
                    // leaves this list form open.
                    this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleMATRIX_LINK_PRESSED :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                }
            }
        #endregion
    }
}
