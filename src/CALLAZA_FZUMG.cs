/*
 * Builds an SAP Business One form around a grid of asset locations, and either edits those
 * locations or hands one of them back to the object that opened the form. The constructor decides
 * which parent it serves from the parent's runtime type name. It then loads four SQL texts from an
 * XML source and reads the caption rows. The load event fills the grid and prepares the
 * movement-date field. Header double-clicks and the sort dialog reorder the grid, and B5 deletes
 * rows that are not in use. Double-clicks and button B1 send the chosen row to
 * CALLAZA_m_HandleButton1, which writes it into whichever parent reference is set and closes the
 * form.
 */
namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// This form lists the asset locations from the CALLAZA_MUM user table. It is opened from the
    /// menu to maintain locations, or from a record form to pick a location, with a movement date,
    /// for that record.
    /// </summary>
    public class CALLAZA_FZUMG : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Set to true only on a data-row double-click when the menu object is the parent, just
        /// before CALLAZA_FDUM is created with this form as its parent. It is exposed through
        /// CALLAZA_p_Aktualizuj.
        /// </summary>
        private System.Boolean callaza_i_bAktualizuj;
        /// <summary>
        /// Bound in CALLAZA_m_NaplnGrid(true) during the form load event. Every handler that
        /// touches the grid depends on that load having run first.
        /// </summary>
        private SAPbouiCOM.Grid callaza_i_sboGridMTU;
        /// <summary>
        /// Caption rows for this form and language. Each row is matched on U_CALLAZA_ITM and
        /// U_CALLAZA_COL and gives its text in U_CALLAZA_OBS. CALLAZA_m_NaplnGrid uses them for the
        /// column titles.
        /// </summary>
        private System.Data.DataTable callaza_i_dtPopisy;
        /// <summary>
        /// These six parent references are filled by CALLAZA_m_SettingParentForms, and one instance
        /// sets at most one of them. The handlers test which one is non-null to choose what a
        /// picked row does.
        /// </summary>
        private CALLAZA_FDPKM callaza_i_clsFDPKM;
        private CALLAZA_FDPDM callaza_i_clsFDPDM;
        private CALLAZA_FDPPM callaza_i_clsFDPPM;
        private CALLAZA_SAPMENU callaza_i_clsSAPMENU;
        private CALLAZA_FVINVIMP callaza_i_clsFVINVIMP;
        private CALLAZA_FVTE callaza_i_clsFVTE;
        /// <summary>
        /// Assigned in the constructor body. CALLAZA_p_AddOn and CALLAZA_p_Bussiness read through
        /// this field, so they only work once that assignment has run.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn = null;
        /// <summary>
        /// User table whose records CALLAZA_m_DeleteSelectedUmiestnenie removes.
        /// </summary>
        private System.String callaza_i_sUserTableName = "CALLAZA_MUM";
        /// <summary>
        /// Shared message buffer. Localized texts are loaded into it before being shown, and
        /// CALLAZA_m_TestMandatoryItems fills it by ref when a mandatory field is missing.
        /// </summary>
        private System.String callaza_i_sErrMsg = System.String.Empty;
        /// <summary>
        /// Holds the hidden Col7 value after a menu double-click. For an FVTE parent it holds the
        /// Col1 code after a pick. Other objects read and set it through CALLAZA_p_IDUmiestnenia.
        /// </summary>
        private System.String callaza_i_sIDUmiestnenia = System.String.Empty;
        /// <summary>
        /// Starts true and is cleared only when the caption query returns no rows.
        /// CALLAZA_m_LoadForm checks it before building the grid.
        /// </summary>
        private System.Boolean callaza_i_bSettingFormParams = true;
        /// <summary>
        /// Maps each grid column UniqueID to the direction it was last sorted by a header
        /// double-click. CALLAZA_m_NaplnGrid rebuilds it with every column ascending on each
        /// refresh.
        /// </summary>
        private System.Collections.Hashtable callaza_i_htMtxSort = new System.Collections.Hashtable();
        /// <summary>
        /// Column that the last header double-click sorted. It is reset to Col1 on each grid
        /// refresh, so that column counts as already sorted ascending.
        /// </summary>
        private System.String callaza_i_sSortedCol = "";
        /// <summary>
        /// ORDER BY text that replaces callaza_parameter1 in the grid query. It starts as one
        /// column and is replaced by the list CALLAZA_m_SortTable996 builds. Every later refresh
        /// reuses it.
        /// </summary>
        private System.String callaza_i_sSort = "U_CALLAZA_KUM";
        /// <summary>
        /// Grid query. Like the three SQL texts below, it stays empty when the form has no parent
        /// object, because CALLAZA_m_SettingFormSelects then loads nothing.
        /// </summary>
        private System.String callaza_i_sSelectUmiestnenieMajetku = "";
        /// <summary>
        /// Query whose first value counts how often a location code is used. Its callaza_parameter
        /// placeholder is filled per code in CALLAZA_m_ExistPouzitieUmiestnenia.
        /// </summary>
        private System.String callaza_i_sSelectOvereniePouzitiaUmiestnenia = "";
        /// <summary>
        /// Caption query, with the language and form name already substituted by
        /// CALLAZA_m_SettingFormSelects.
        /// </summary>
        private System.String callaza_i_sSelectPopisy = System.String.Empty;
        /// <summary>
        /// Last-change-date query. Its callaza_parameter placeholder is replaced once in
        /// CALLAZA_m_LoadForm with the parent record key, for FDPDM and FDPKM parents only.
        /// </summary>
        private System.String callaza_i_sSelectDatumPoslednejZmeny = System.String.Empty;

        /// <summary>
        /// Runs three setup steps in an order that matters. The parent must be known before the SQL
        /// texts are loaded, because that step checks for a parent. The caption query must exist
        /// before CALLAZA_m_SettingFormParams executes it.
        /// </summary>
        public CALLAZA_FZUMG(CALLAZA_AddOn callaza_a_clsAddOn, System.String callaza_a_sFormName, System.Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            #region Nastavitelne globalnych premennych formulara

            // Must come before the setup calls below, because they reach the business layer and
            // SQL paths through CALLAZA_p_AddOn.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            #endregion

            #region Nastavenie rodicovskych formularov

            this.CALLAZA_m_SettingParentForms();

            #endregion

            #region Nastavenie globalnych SQL prikazov

            this.CALLAZA_m_SettingFormSelects();

            #endregion

            #region Nastavenie parametrov formulara

            this.CALLAZA_m_SettingFormParams();

            #endregion
        }

        #region Nastavenie rodicovskych formularov

        /// <summary>
        /// Compares the parent's full type name with six known classes and stores the cast parent
        /// in the matching field. A null parent, or any other type, leaves all six fields null. In
        /// that case B1 only closes the form and data-row double-clicks do nothing beyond the base
        /// handling.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                // The match is on the exact full type name, so a subclass of one of these forms
                // would match no case and leave every field null.
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        this.callaza_i_clsFDPDM = ((CALLAZA_FDPDM)this.CALLAZA_p_ParentObject);
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        this.callaza_i_clsFDPKM = ((CALLAZA_FDPKM)this.CALLAZA_p_ParentObject);
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
                        this.callaza_i_clsFDPPM = ((CALLAZA_FDPPM)this.CALLAZA_p_ParentObject);
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_SAPMENU":
                        this.callaza_i_clsSAPMENU = ((CALLAZA_SAPMENU)this.CALLAZA_p_ParentObject);
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FVINVIMP":
                        this.callaza_i_clsFVINVIMP = ((CALLAZA_FVINVIMP)this.CALLAZA_p_ParentObject);
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FVTE":
                        this.callaza_i_clsFVTE = ((CALLAZA_FVTE)this.CALLAZA_p_ParentObject);
                        break;
                }
            }
        }

        #endregion

        #region Nastavenie globalnych SQL prikazov

        /// <summary>
        /// Builds the SQL source path from the add-on directory, the name CALLAZA_CLSQL and the
        /// configured extension. It then reads four statements from that file by index. Nothing is
        /// loaded without a parent, and the four texts then stay empty.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                System.String callaza_l_sSQLSourceFilePath = this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;
                this.callaza_i_sSelectUmiestnenieMajetku = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_l_sSQLSourceFilePath, 8);
                this.callaza_i_sSelectOvereniePouzitiaUmiestnenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_l_sSQLSourceFilePath, 11);
                this.callaza_i_sSelectPopisy = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_l_sSQLSourceFilePath, 14);
                // Splicing in the message language and this form's name limits the caption rows to
                // the current language and this form.
                this.callaza_i_sSelectPopisy = this.callaza_i_sSelectPopisy.Replace("callaza_parameter1", CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng);
                this.callaza_i_sSelectPopisy = this.callaza_i_sSelectPopisy.Replace("callaza_parameter2", this.CALLAZA_p_FormName);
                // Its placeholder is left in place here, because the parent key is only read
                // later, in CALLAZA_m_LoadForm.
                this.callaza_i_sSelectDatumPoslednejZmeny = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(callaza_l_sSQLSourceFilePath, 15);
            }
        }

        #endregion

        #region Nastavenie parametrov formulara

        /// <summary>
        /// Runs the caption query into callaza_i_dtPopisy. An empty result warns the user and
        /// clears callaza_i_bSettingFormParams instead of throwing, so the form still opens but
        /// without a built grid. Any exception is rethrown with the form and method name prepended
        /// to its message.
        /// </summary>
        private void CALLAZA_m_SettingFormParams()
        {
            try
            {
                this.callaza_i_bSettingFormParams = true;

                this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectPopisy, ref this.callaza_i_dtPopisy);

                // An empty caption table flags the form as unusable, and CALLAZA_m_LoadForm then
                // skips building the grid.
                if (this.callaza_i_dtPopisy.Rows.Count == 0)
                {
                    this.callaza_i_bSettingFormParams = false;
                    // The localized message is looked up by form name and key. Its %par1%
                    // placeholder is then filled with the form name before display.
                    this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_SettingFormParams_01");
                    this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_FormName), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK);
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_SettingFormParams :: " + ex.Message);
            }
        }

        #endregion

        #region Aliasy

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Resolved through the add-on on every access, so it always returns the business object
        /// the add-on holds at that moment.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get
            {
                return this.callaza_i_clsFDPDM;
            }
        }

        public CALLAZA_FDPKM CALLAZA_p_ParentFormFDPKM
        {
            get
            {
                return this.callaza_i_clsFDPKM;
            }
        }

        public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
        {
            get
            {
                return this.callaza_i_clsSAPMENU;
            }
        }

        /// <summary>
        /// Set by a menu double-click (Col7 value) or an FVTE pick (Col1 code). The setter lets
        /// other objects change it directly.
        /// </summary>
        public System.String CALLAZA_p_IDUmiestnenia
        {
            get
            {
                return this.callaza_i_sIDUmiestnenia;
            }
            set
            {
                this.callaza_i_sIDUmiestnenia = value;
            }
        }

        /// <summary>
        /// Plain accessor for the flag set before CALLAZA_FDUM is opened from a menu double-click.
        /// </summary>
        public System.Boolean CALLAZA_p_Aktualizuj
        {
            get
            {
                return this.callaza_i_bAktualizuj;
            }
            set
            {
                this.callaza_i_bAktualizuj = value;
            }
        }

        public CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
        {
            get
            {
                return this.callaza_i_clsFDPPM;
            }
        }

        #endregion

        #region Udalosti SAP formulara

        /// <summary>
        /// Builds the grid and the date fields before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            #region Inicializacia premennych listu

            this.CALLAZA_m_LoadForm();

            #endregion

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Sort menu handler. With rows present, it makes this form the caller and creates the
        /// CALLAZA_FD996 form with this form as its parent. With an empty grid, the event is
        /// stopped and the base handler is skipped.
        /// </summary>
        protected override void CALLAZA_m_SortTable_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out System.Boolean BubbleEvent)
        {
            BubbleEvent = true;

            if (this.callaza_i_sboGridMTU.Rows.Count > 0)
            {
                // Assigned before the form is created, so the caller is already in place while the
                // new form is being set up.
                this.CALLAZA_p_CallerForm = this;
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FD996", this, true);
            }
            else
            {
                BubbleEvent = false;
            }
            // The base handler runs only while BubbleEvent is still true, and it may set
            // BubbleEvent again itself.
            if (BubbleEvent) base.CALLAZA_m_SortTable_BeforeActionFALSE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Reacts only to the CALLAZA_GMTU grid. A negative row means the column header, which
        /// toggles the client-side sort. A data row either opens the location for editing (menu
        /// parent) or picks it for a record parent. The base handler runs for every item.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out System.Boolean BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_GMTU")
            {
                #region 01 - sortovanie

                if (pVal.Row < 0)
                {
                    this.CALLAZA_m_SortTable(ref pVal);
                }

                #endregion

                #region 02 - editovanie hodnoty

                else
                {
                    if (this.callaza_i_clsSAPMENU != null && pVal.Row > -1)
                    {
                        // GetDataTableRowIndex turns the visible row into the data-table row. A
                        // header sort reorders the display, so reading the data table by the
                        // visible index would return the wrong location.
                        this.callaza_i_sIDUmiestnenia = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col7", this.callaza_i_sboGridMTU.GetDataTableRowIndex(pVal.Row)));
                        this.callaza_i_bAktualizuj = true;
                        // The third argument is true here but is left out on the B6 path.
                        this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDUM", this, true);
                    }
                    else
                    {
                        // The double-clicked row is passed on as it is, even when it differs from
                        // the selected row that CALLAZA_m_HandleButton1 checks.
                        if (this.CALLAZA_p_ParentFormFDPKM != null || this.CALLAZA_p_ParentFormFDPDM != null
                            || this.callaza_i_clsFVINVIMP != null || this.callaza_i_clsFVTE != null
                            || this.callaza_i_clsFDPPM != null)
                        {
                            this.CALLAZA_m_HandleButton1(pVal.Row);
                        }
                    }
                }

                #endregion
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// B1 picks the selected row, or shows a message when nothing is selected. B5 deletes the
        /// selected rows. B6 opens CALLAZA_FDUM without setting the location ID or the update flag
        /// first. The base handler runs afterwards for every item.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out System.Boolean BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_B1":
                    if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                    {
                        // With ot_RowOrder, item 0 is the first selected row in grid order. For a
                        // multi-row selection, only that one row is picked.
                        System.Int32 callaza_l_iSelectedRow = this.callaza_i_sboGridMTU.Rows.SelectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_RowOrder);
                        this.CALLAZA_m_HandleButton1(callaza_l_iSelectedRow);
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                        this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK);
                    }
                    break;
                case "CALLAZA_B5":
                    this.CALLAZA_m_DeleteSelectedUmiestnenie();
                    break;
                case "CALLAZA_B6":
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDUM", this);
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Empties the MTU data table before the base close handling runs.
        /// </summary>
        protected override void CALLAZA_m_Close_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out System.Boolean BubbleEvent)
        {
            this.CALLAZA_p_SboForm.DataSources.DataTables.Item("MTU").Clear();
            base.CALLAZA_m_Close_BeforeActionFALSE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        #endregion

        #region Pomocne metody

        /// <summary>
        /// Prepares the visible form. It builds the grid only when captions were found, sets up the
        /// movement date according to the parent type, and picks the pane. Failures are rethrown to
        /// the load event.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                #region Navestavenie casti

                // When the caption table came back empty, the grid is not built, because the
                // caption lookups in CALLAZA_m_NaplnGrid would index an empty result.
                if (this.callaza_i_bSettingFormParams)
                {
                    // All six toolbar icon flags are switched off, and the menu with UID 4869 is
                    // enabled for this form.
                    this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                    this.CALLAZA_p_SboForm.EnableMenu("4869", true);
                    // Fills CALLAZA_ENAZ with a localized text looked up under the key
                    // CALLAZA_m_LoadForm_01.
                    this.CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01"); ;

                    this.CALLAZA_m_NaplnGrid(true);
                }
                #endregion

                #region Ziskanie datumu poslednej zmeny, vyplnenie datumu pohybu

                // For FDPDM and FDPKM parents, the parent key is spliced into the last-change-date
                // query with single quotes doubled, and the movement date defaults to the current
                // date in SAP format. For every other parent, the date label and field are hidden
                // and the field is disabled, so no date is asked for.
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        this.callaza_i_sSelectDatumPoslednejZmeny = this.callaza_i_sSelectDatumPoslednejZmeny.Replace("callaza_parameter", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value.Replace("'", "''"));
                        this.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value = this.CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSAP();
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        this.callaza_i_sSelectDatumPoslednejZmeny = this.callaza_i_sSelectDatumPoslednejZmeny.Replace("callaza_parameter", this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value.Replace("'", "''"));
                        this.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value = this.CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSAP();
                        break;

                    default:
                        this.CALLAZA_p_Items["CALLAZA_LIADZ"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_EIADZ", false);
                        this.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_SboItem.Visible = false;
                        break;
                }
                #endregion

                #region Zobrazenie relevantneho zalozky editovacej casti

                // The menu parent gets pane level 1. Every picking parent gets pane level 2.
                if (this.callaza_i_clsSAPMENU != null)
                {
                    this.CALLAZA_p_SboForm.PaneLevel = 1;
                }
                else
                {
                    this.CALLAZA_p_SboForm.PaneLevel = 2;
                }

                #endregion
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the grid query and applies the layout. A true argument is passed only on the first
        /// build, from CALLAZA_m_LoadForm, where it binds the grid item and adds the MTU data
        /// table. Later refreshes, after deletes and dialog sorts, pass false and reuse both. The
        /// form stays frozen throughout and is unfrozen in finally, even when an error is rethrown.
        /// </summary>
        public void CALLAZA_m_NaplnGrid(System.Boolean callaza_a_bLoad)
        {
            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                SAPbouiCOM.Item callaza_l_sboItem;
                System.String callaza_l_sSelectQuery;
                if (callaza_a_bLoad)
                {
                    callaza_l_sboItem = this.CALLAZA_p_SboForm.Items.Item("CALLAZA_GMTU");
                    this.callaza_i_sboGridMTU = ((SAPbouiCOM.Grid)(callaza_l_sboItem.Specific));
                    this.CALLAZA_p_SboForm.DataSources.DataTables.Add("MTU");
                }
                // The current ORDER BY text, which starts as U_CALLAZA_KUM and is later set by
                // CALLAZA_m_SortTable996, is substituted into the query.
                callaza_l_sSelectQuery = this.callaza_i_sSelectUmiestnenieMajetku.Replace("callaza_parameter1", this.callaza_i_sSort);
                // Re-executing the query discards any client-side header sort. The rows come back
                // in the order of callaza_i_sSort.
                this.CALLAZA_p_SboForm.DataSources.DataTables.Item("MTU").ExecuteQuery(callaza_l_sSelectQuery);
                this.callaza_i_sboGridMTU.DataTable = this.CALLAZA_p_SboForm.DataSources.DataTables.Item("MTU");

                // Makes every column, including the hidden ones, read-only, so a double-click
                // picks or edits the row instead of editing a cell.
                for (System.Int32 ri = 0; ri < this.callaza_i_sboGridMTU.Columns.Count; ri++)//nastavenie vsetkych stlpcov na needitovatelne
                {
                    this.callaza_i_sboGridMTU.Columns.Item(ri).Editable = false;
                }

                #region predvyplnenie hodnoty a oznacenie radku

                // Preselects the row that the parent already links to. The first row whose Col1
                // equals the parent's ValueOfLinkedTo is selected, and that value is then cleared,
                // so later refreshes do not select it again. For example, with the linked value
                // A01 in row 3, row 3 is selected and the parent's value becomes empty. No match
                // leaves nothing selected and keeps the parent's value.
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo != "")
                    {
                        for (System.Int32 ri = 0; ri < this.callaza_i_sboGridMTU.Rows.Count; ri++)
                        {
                            if (this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo == this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", ri).ToString())
                            {
                                this.callaza_i_sboGridMTU.Rows.SelectedRows.Add(ri);
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo = "";
                                break;
                            }
                        }
                    }
                }
                else if (this.CALLAZA_p_ParentFormFDPKM != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo != "")
                    {
                        for (System.Int32 ri = 0; ri < this.callaza_i_sboGridMTU.Rows.Count; ri++)
                        {
                            if (this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo == this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", ri).ToString())
                            {
                                this.callaza_i_sboGridMTU.Rows.SelectedRows.Add(ri);
                                this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo = "";
                                break;
                            }
                        }
                    }
                }
                else if (this.callaza_i_clsFDPPM != null)
                {
                    if (this.callaza_i_clsFDPPM.CALLAZA_p_ValueOfLinkedTo != "")
                    {
                        for (System.Int32 ri = 0; ri < this.callaza_i_sboGridMTU.Rows.Count; ri++)
                        {
                            if (this.callaza_i_clsFDPPM.CALLAZA_p_ValueOfLinkedTo == this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", ri).ToString())
                            {
                                this.callaza_i_sboGridMTU.Rows.SelectedRows.Add(ri);
                                this.callaza_i_clsFDPPM.CALLAZA_p_ValueOfLinkedTo = "";

                                break;
                            }
                        }
                    }
                }
                #endregion

                #region nastavenie stlpcov a velkosti

                // Col7 holds the record ID that edits and deletes use. Col81 to Col85 hold the
                // extra cost fields that CALLAZA_m_HandleButton1 copies. They are hidden but stay
                // in the data table.
                this.callaza_i_sboGridMTU.Columns.Item("Col7").Visible = false;
                this.callaza_i_sboGridMTU.Columns.Item("Col81").Visible = false;
                this.callaza_i_sboGridMTU.Columns.Item("Col82").Visible = false;
                this.callaza_i_sboGridMTU.Columns.Item("Col83").Visible = false;
                this.callaza_i_sboGridMTU.Columns.Item("Col84").Visible = false;
                this.callaza_i_sboGridMTU.Columns.Item("Col85").Visible = false;
                // Each title is the first caption row matching the item and column. If a column
                // has no caption row, indexing [0] throws, and the catch rethrows the error with
                // this method's name.
                this.callaza_i_sboGridMTU.Columns.Item("Col1").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col1'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col2").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col2'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col3").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col3'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col4").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col4'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col5").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col5'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col6").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col6'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col8").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col8'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col1").Width = 60;
                this.callaza_i_sboGridMTU.Columns.Item("Col2").Width = 125;
                this.callaza_i_sboGridMTU.Columns.Item("Col3").Width = 60;
                this.callaza_i_sboGridMTU.Columns.Item("Col4").Width = 65;
                this.callaza_i_sboGridMTU.Columns.Item("Col5").Width = 65;
                this.callaza_i_sboGridMTU.Columns.Item("Col6").Width = 75;
                this.callaza_i_sboGridMTU.Columns.Item("Col8").Width = 85;
                #endregion

                #region Nastavenie moznosti sortovania pre funkcie na sortovanie

                // The table is cleared first, because Hashtable.Add throws on a key that is
                // already present and this method runs on every refresh.
                this.callaza_i_htMtxSort.Clear();

                foreach (SAPbouiCOM.GridColumn callaza_l_sboGridColumn in this.callaza_i_sboGridMTU.Columns)
                {
                    this.callaza_i_sboGridMTU.Columns.Item(callaza_l_sboGridColumn.UniqueID).TitleObject.Sortable = true;
                    this.callaza_i_htMtxSort.Add(callaza_l_sboGridColumn.UniqueID, SAPbouiCOM.BoGridSortType.gst_Ascending);
                }
                this.callaza_i_sSortedCol = "Col1";

                #endregion
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_NaplnGrid :: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Deletes the selected rows one by one in grid order, using the hidden Col7 ID. A row
        /// whose Col1 code is in use shows a message and ends the loop. Earlier rows stay deleted
        /// and later ones are not touched. For example, if rows 1, 2 and 3 are selected and row 2
        /// is in use, row 1 is deleted, row 2 is reported and row 3 remains. A failed record delete
        /// is reported, but the loop goes on. With no selection, nothing happens.
        /// </summary>
        private void CALLAZA_m_DeleteSelectedUmiestnenie()
        {
            try
            {
                System.String callaza_l_sIDUmiestneniaMajetku = "";
                System.String callaza_l_skodPol = "";
                System.Int32 callaza_l_iSelectedRow = 0;
                if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                {
                    this.callaza_i_sboGridMTU.Rows.SelectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_RowOrder);
                    for (System.Int32 li = 0; li < this.callaza_i_sboGridMTU.Rows.SelectedRows.Count; li++)
                    {
                        callaza_l_iSelectedRow = this.callaza_i_sboGridMTU.Rows.SelectedRows.Item(li, SAPbouiCOM.BoOrderType.ot_RowOrder);
                        callaza_l_sIDUmiestneniaMajetku = "";
                        // The data-table index is looked up for each row, because the grid may be
                        // displayed in a sorted order.
                        callaza_l_sIDUmiestneniaMajetku = this.callaza_i_sboGridMTU.DataTable.GetValue("Col7", this.callaza_i_sboGridMTU.GetDataTableRowIndex(callaza_l_iSelectedRow)).ToString();
                        callaza_l_skodPol = "";
                        callaza_l_skodPol = this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", this.callaza_i_sboGridMTU.GetDataTableRowIndex(callaza_l_iSelectedRow)).ToString();

                        if (this.CALLAZA_m_ExistPouzitieUmiestnenia(callaza_l_skodPol))
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_DeleteSelectedUmiestnenie_01");
                            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", callaza_l_skodPol);
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            break;
                        }

                        // The ID is passed through CALLAZA_m_DoplnNaPocetZnakov with 8 before it
                        // is used as the record key.
                        callaza_l_sIDUmiestneniaMajetku = this.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_sIDUmiestneniaMajetku, 8);
                        CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, callaza_l_sIDUmiestneniaMajetku);

                        if (callaza_l_clsRecordResult.CALLAZA_p_IsError)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                    }
                    // Refreshed once after the loop, including when the loop stopped early, so
                    // rows that were already deleted disappear from the grid.
                    this.CALLAZA_m_NaplnGrid(false);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Tells whether a location code is in use by running the usage query for it. A null code
        /// is treated as empty, and single quotes are doubled before splicing. Only the first
        /// column of the first row counts. Any value other than the text 0 means in use, and no
        /// rows means not in use. A returned 3 gives true; a returned 0 gives false.
        /// </summary>
        private System.Boolean CALLAZA_m_ExistPouzitieUmiestnenia(System.String callaza_a_sKodUmiest)
        {
            System.Boolean callaza_l_bExistuje = false;

            System.String callaza_l_SQLText = this.callaza_i_sSelectOvereniePouzitiaUmiestnenia.Replace("callaza_parameter", (callaza_a_sKodUmiest ?? "").Replace("'", "''"));

            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_SQLText);

            if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
            {
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                {
                    callaza_l_bExistuje = true;
                }
            }

            callaza_l_clsDataSupply.Dispose();

            return callaza_l_bExistuje;
        }

        /// <summary>
        /// Writes the location in the given grid row into the parent's fields and closes this form.
        /// For FDPKM and FDPDM parents, the mandatory fields must be filled and the movement date
        /// must not be earlier than the last change first. A failed check shows a message and keeps
        /// the form open. Any exception is shown as a message, and the form also stays open.
        /// </summary>
        private void CALLAZA_m_HandleButton1(System.Int32 callaza_a_iRow)
        {
            try
            {
                // The grid row is converted once, and every value read below comes from this
                // data-table row.
                System.Int32 callaza_l_iRow = this.callaza_i_sboGridMTU.GetDataTableRowIndex(callaza_a_iRow);

                #region Validacia DatumuPohybu

                System.Boolean callaza_l_bIsValid = true;
                System.String callaza_l_sDatumPoslednejZmeny = null;

                if (this.CALLAZA_p_ParentFormFDPKM != null || this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_i_sErrMsg))
                    {
                        // This query had its parameter filled with the parent record's key in
                        // CALLAZA_m_LoadForm, so it only makes sense for the FDPKM and FDPDM
                        // parents that this branch checks.
                        callaza_l_sDatumPoslednejZmeny = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectDatumPoslednejZmeny);
                        // Both values are parsed with Int32.Parse and compared as numbers. An
                        // equal value passes, and only a strictly smaller movement date is
                        // rejected. A value that is not an integer string throws and ends in the
                        // catch below, with the form left open.
                        if (System.Int32.Parse(this.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_ValueConverted) < System.Int32.Parse(callaza_l_sDatumPoslednejZmeny))
                        {
                            callaza_l_bIsValid = false;
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleButton1_01");
                            // The message shows the last change date converted from SQL to SAP
                            // format in place of %par1%.
                            this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_l_sDatumPoslednejZmeny)), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK);
                        }
                    }
                    else
                    {
                        callaza_l_bIsValid = false;
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }

                #endregion

                // Each parent has its own branch. With a selected row, the code from Col1 is
                // copied into the parent's CALLAZA_EKUM field. Without a selection, the parent's
                // field is cleared, which lets the user unlink a location. The menu parent matches
                // no branch, so it only closes the form.
                if (callaza_l_bIsValid)
                {
                    if (callaza_i_clsFDPKM != null)
                    {
                        if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                        {
                            // Copies the movement date chosen on this form into the parent before
                            // the location code.
                            callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value;
                            System.String callaza_l_KodUmiest = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", callaza_l_iRow));
                            callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = callaza_l_KodUmiest;

                            #region Previazane UaS

                            // When linked cost fields are enabled, visible Col8 goes to
                            // CALLAZA_EKST and hidden Col81 to Col85 go to CALLAZA_EKST1 to
                            // CALLAZA_EKST5, in that order.
                            if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                            {
                                callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col8", callaza_l_iRow));
                                callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col81", callaza_l_iRow));
                                callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col82", callaza_l_iRow));
                                callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col83", callaza_l_iRow));
                                callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col84", callaza_l_iRow));
                                callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col85", callaza_l_iRow));
                            }
                            #endregion

                            // The parent is switched to update mode unless it is adding a new
                            // record, so the change shows as pending on the parent form.
                            if (this.callaza_i_clsFDPKM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                            {
                                this.callaza_i_clsFDPKM.CALLAZA_m_ModeUpdate();
                            }
                        }
                        else
                        {
                            // Cleared only when a code is present. If the field is already empty,
                            // the parent's mode is left as it is.
                            if (callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value != "")
                            {
                                callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = "";

                                #region Previazane UaS

                                if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                                {
                                    this.callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = "";
                                    this.callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value = "";
                                    this.callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value = "";
                                    this.callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value = "";
                                    this.callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value = "";
                                    this.callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value = "";
                                }
                                #endregion

                                if (this.callaza_i_clsFDPKM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                {
                                    this.callaza_i_clsFDPKM.CALLAZA_m_ModeUpdate();
                                }
                            }
                        }
                    }
                    else if (this.callaza_i_clsFDPDM != null)
                    {
                        // Same steps as the FDPKM branch, applied to the FDPDM parent.
                        if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                        {
                            callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_EIADZ"].CALLAZA_p_Value;
                            System.String callaza_l_KodUmiest = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", callaza_l_iRow));
                            callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = callaza_l_KodUmiest;

                            #region Previazane UaS

                            if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                            {
                                callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col8", callaza_l_iRow));
                                callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col81", callaza_l_iRow));
                                callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col82", callaza_l_iRow));
                                callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col83", callaza_l_iRow));
                                callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col84", callaza_l_iRow));
                                callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col85", callaza_l_iRow));
                            }
                            #endregion

                            if (this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                            {
                                this.callaza_i_clsFDPDM.CALLAZA_m_ModeUpdate();
                            }
                        }
                        else
                        {
                            if (callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value != "")
                            {
                                callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = "";

                                #region Previazane UaS

                                if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                                {
                                    this.callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = "";
                                    this.callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value = "";
                                    this.callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value = "";
                                    this.callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value = "";
                                    this.callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value = "";
                                    this.callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value = "";
                                }
                                #endregion

                                if (this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                {
                                    this.callaza_i_clsFDPDM.CALLAZA_m_ModeUpdate();
                                }
                            }
                        }
                    }
                    else if (this.callaza_i_clsFVINVIMP != null)
                    {
                        // This parent gets only the code. Its CALLAZA_EKOZ field is emptied, and
                        // its form mode is not changed.
                        if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                        {
                            System.String callaza_l_KodUmiest = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", callaza_l_iRow));
                            callaza_i_clsFVINVIMP.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = callaza_l_KodUmiest;
                            callaza_i_clsFVINVIMP.CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = "";
                        }
                        else
                        {
                            callaza_i_clsFVINVIMP.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = "";
                        }
                    }
                    else if (this.callaza_i_clsFVTE != null)
                    {
                        // The picked code is also kept in callaza_i_sIDUmiestnenia. No form mode
                        // is changed here.
                        if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                        {

                            this.callaza_i_sIDUmiestnenia = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", callaza_l_iRow));
                            callaza_i_clsFVTE.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = this.callaza_i_sIDUmiestnenia;
                        }
                        else
                        {
                            callaza_i_clsFVTE.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = "";
                        }
                    }
                    else if (this.callaza_i_clsFDPPM != null)
                    {
                        if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                        {
                            System.String callaza_l_KodUmiest = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", callaza_l_iRow));
                            callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = callaza_l_KodUmiest;
                            #region Previazane UaS

                            // Only the single field CALLAZA_CKST is filled, from Col8, and only
                            // when the company setting UseMltDims read from OADM is N.
                            if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                            {
                                if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims") == "N")
                                {
                                    callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value = ((System.String)this.callaza_i_sboGridMTU.DataTable.GetValue("Col8", callaza_l_iRow));
                                }
                            }
                            #endregion

                            if (this.callaza_i_clsFDPPM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                            {
                                this.callaza_i_clsFDPPM.CALLAZA_m_ModeUpdate();
                            }
                        }
                        else
                        {
                            if (callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value != "")
                            {
                                callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = "";


                                #region Previazane UaS

                                if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                                {
                                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims") == "N")
                                    {
                                        this.callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value = "";
                                    }
                                }
                                #endregion

                                if (this.callaza_i_clsFDPPM.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                {
                                    this.callaza_i_clsFDPPM.CALLAZA_m_ModeUpdate();
                                }
                            }
                        }
                    }

                    // Reached only after the checks have passed. A failed date check skips this,
                    // so the user can correct the date and try again.
                    this.CALLAZA_p_SboForm.Close();
                }
            }
            catch (System.Exception ex)
            {
                // Errors are shown instead of rethrown, and this form stays open.
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleButton1 :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
        }

        /// <summary>
        /// Toggles the client-side sort for a header double-click on a known column. The column
        /// last sorted flips between ascending and descending. Any other column starts descending.
        /// Right after a refresh, Col1 is stored as ascending and marked as sorted, so its first
        /// double-click also gives descending. Errors are shown and make the method return false.
        /// </summary>
        private System.Boolean CALLAZA_m_SortTable(ref SAPbouiCOM.ItemEvent pVal)
        {
            System.Boolean callaza_l_result = true;

            try
            {
                if (this.callaza_i_htMtxSort.ContainsKey(pVal.ColUID))
                {
                    SAPbouiCOM.BoGridSortType callaza_l_sortType;
                    if (pVal.ColUID == this.callaza_i_sSortedCol)
                    {
                        callaza_l_sortType = ((SAPbouiCOM.BoGridSortType)this.callaza_i_htMtxSort[pVal.ColUID]);
                        if (callaza_l_sortType == SAPbouiCOM.BoGridSortType.gst_Ascending)
                        {
                            callaza_l_sortType = SAPbouiCOM.BoGridSortType.gst_Descending;
                        }
                        else
                        {
                            callaza_l_sortType = SAPbouiCOM.BoGridSortType.gst_Ascending;
                        }
                    }
                    else
                    {
                        callaza_l_sortType = SAPbouiCOM.BoGridSortType.gst_Descending;
                    }
                    // This sorts the displayed rows only. The next refresh requeries in the order
                    // of callaza_i_sSort.
                    this.callaza_i_sboGridMTU.Columns.Item(pVal.ColUID).TitleObject.Sort(callaza_l_sortType);
                    this.callaza_i_htMtxSort[pVal.ColUID] = callaza_l_sortType;
                    this.callaza_i_sSortedCol = pVal.ColUID;
                }
            }
            catch (System.Exception ex)
            {
                callaza_l_result = false;
                this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_SortTable :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }

            return callaza_l_result;
        }

        /// <summary>
        /// Builds a new ORDER BY list from the sort dialog's matrix and requeries the grid with it.
        /// GetLineData copies each line into the two user data sources. The first holds a grid
        /// column key, and the second holds 2 for descending or anything else for ascending. Empty
        /// lines and lines holding the first valid value are skipped. For example, Col2 with 2 and
        /// then Col1 with 1 give Col2 DESC,Col1 ASC.
        /// </summary>
        public void CALLAZA_m_SortTable996(SAPbouiCOM.Matrix callaza_a_sboMatrix996, SAPbouiCOM.UserDataSource callaza_a_sboUDS1, SAPbouiCOM.UserDataSource callaza_a_sboUDS2)
        {
            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                System.String callaza_l_sSort = "";
                SAPbouiCOM.ValidValues callaza_l_sboValidValues = callaza_a_sboMatrix996.Columns.Item(1).ValidValues;

                #region sortovanie tabulky

                // The matrix lines are read from 1 up to RowCount, because matrix line numbers
                // start at 1.
                for (int ri = 1, rc = callaza_a_sboMatrix996.RowCount; ri <= rc; ri++)
                {
                    callaza_a_sboMatrix996.GetLineData(ri);

                    #region Zoradenie

                    if (callaza_a_sboUDS1.ValueEx != "" && callaza_a_sboUDS1.ValueEx != callaza_l_sboValidValues.Item(0).Value)
                    {
                        // The key from the dialog is resolved through the grid's column
                        // collection, and that column's UniqueID is what goes into the list.
                        System.String callaza_l_sItem = this.callaza_i_sboGridMTU.Columns.Item(callaza_a_sboUDS1.ValueEx).UniqueID;

                        System.String callaza_l_sSortType = callaza_a_sboUDS2.ValueEx == "2" ? "DESC" : "ASC";

                        // The result is spliced raw into the grid query in place of
                        // callaza_parameter1, so each key must be a column name the query accepts.
                        callaza_l_sSort += callaza_l_sItem + " " + callaza_l_sSortType + ",";
                    }

                    #endregion
                }

                // Removes the trailing comma. When no line adds a column, the empty string makes
                // Substring throw, the catch shows the message, and callaza_i_sSort keeps its
                // previous value.
                callaza_i_sSort = callaza_l_sSort.Substring(0, callaza_l_sSort.Length - 1);

                // The requery also resets the header-sort table, so the next header double-click
                // starts from the default directions.
                this.CALLAZA_m_NaplnGrid(false);
                #endregion
            }
            catch (System.Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_SortTable996 :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
            finally
            {
                // Unfreezes and redraws the form even after an error, so the form does not stay
                // frozen.
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }
        #endregion
    }
}
