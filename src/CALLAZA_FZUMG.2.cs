/*
 * Shows asset locations from the user table CALLAZA_MUM in a SAP Business One grid and hands the
 * chosen one back to the form that opened this one. The constructor finds the caller by its full
 * type name and stores it in one of six typed fields. It then loads numbered SQL statements from a
 * file and reads the grid captions, and the load event fills the grid and sets up the date field
 * and pane for that caller. A double click or CALLAZA_B1 goes through CALLAZA_m_HandleButton1,
 * which checks dates for FDPKM and FDPDM callers, copies the row into the caller's items and
 * closes the form. Header clicks sort the grid in place, while the CALLAZA_FD996 dialog calls
 * CALLAZA_m_SortTable996 to rebuild the ORDER BY and query again.
 */
namespace CALLAZA.MAJETOK
{
    #region class CALLAZA_FZUMG
    /// <summary>
    /// Výber umiestnenia majetku (callaza_f_zumg)
    /// </summary>
    public partial class CALLAZA_FZUMG : global::CALLAZA.Base.Form.CALLAZA_Form
    {
        #region constructor

        /// <summary>
        /// Konštruktor triedy
        /// </summary>
        /// <param name="callaza_a_clsAddOn">AddOn objekt</param>
        /// <param name="callaza_a_sFormName">Názov formulára</param>
        /// <param name="callaza_a_ParentObject">Odkaz na formulár volajúci tento formulár</param>
        public CALLAZA_FZUMG(global::CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // The user table name is the table CALLAZA_m_DeleteSelectedUmiestnenie deletes from.
            // The select strings start empty and are only filled by CALLAZA_m_SettingFormSelects,
            // and only when a parent object was passed.
            this.callaza_i_sUserTableName = "CALLAZA_MUM";
            this.callaza_i_sErrMsg = string.Empty;
            this.callaza_i_sIDUmiestnenia = string.Empty;
            // Starts true; CALLAZA_m_SettingFormParams sets it to false when no caption rows are
            // found, and CALLAZA_m_LoadForm then skips filling the grid.
            this.callaza_i_bSettingFormParams = true;
            // Maps each grid column UniqueID to the sort direction last applied by a header click.
            // It is cleared and refilled on every grid fill.
            this.callaza_i_htMtxSort = new global::System.Collections.Hashtable();
            this.callaza_i_sSortedCol = "";
            // Initial ORDER BY text that CALLAZA_m_NaplnGrid puts in place of callaza_parameter1
            // in select 8. CALLAZA_m_SortTable996 replaces it with the column list built from the
            // sort dialog.
            this.callaza_i_sSort = "U_CALLAZA_KUM";
            this.callaza_i_sSelectUmiestnenieMajetku = "";
            this.callaza_i_sSelectOvereniePouzitiaUmiestnenia = "";
            this.callaza_i_sSelectPopisy = string.Empty;
            // The three calls that follow must keep their order, because
            // CALLAZA_m_SettingFormParams runs callaza_i_sSelectPopisy, which
            // CALLAZA_m_SettingFormSelects fills.
            this.callaza_i_sSelectDatumPoslednejZmeny = string.Empty;

            // Set AddOn
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Nastavenie objektov volajúcich formulárov
            this.CALLAZA_m_SettingParentForms();

            // Nastavenie selectov konkrétneho formulára
            this.CALLAZA_m_SettingFormSelects();

            // Nastavenie základných parametrov formulára
            this.CALLAZA_m_SettingFormParams();
        }
        #endregion

        #region methods
        /// <summary>
        /// Nastavenie objektov formulárov z ktorých bol tento formulár zavolaný
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            // Exactly one of the six caller fields is set, or none when the parent is null or of
            // another type. Later code picks its branch by which field is non-null.
            if (this.CALLAZA_p_ParentObject != null)
            {
                // The match is on the exact namespace-qualified type name, so a subclass of one of
                // these forms, or a renamed class, matches no case and leaves every caller field
                // null.
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        this.callaza_i_clsFDPKM = (global::CALLAZA.MAJETOK.CALLAZA_FDPKM)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        this.callaza_i_clsFDPDM = (global::CALLAZA.MAJETOK.CALLAZA_FDPDM)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_SAPMENU":
                        this.callaza_i_clsSAPMENU = (global::CALLAZA.MAJETOK.CALLAZA_SAPMENU)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FVINVIMP":
                        this.callaza_i_clsFVINVIMP = (global::CALLAZA.MAJETOK.CALLAZA_FVINVIMP)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FVTE":
                        this.callaza_i_clsFVTE = (global::CALLAZA.MAJETOK.CALLAZA_FVTE)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
                        this.callaza_i_clsFDPPM = (global::CALLAZA.MAJETOK.CALLAZA_FDPPM)this.CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        /// <summary>
        /// Nastavenie selectov konkrétneho formulára
        /// </summary>
        /// <remarks>Selecty sa načitávajú zo súboru z adresára event</remarks>
        private void CALLAZA_m_SettingFormSelects()
        {
            // All four statements come from the same SQL source file, picked by number. Number 8
            // is the grid query, 11 the usage check, 14 the captions and 15 the last-change date.
            if (this.CALLAZA_p_ParentObject != null)
            {
                // Selecty
                this.callaza_i_sSelectUmiestnenieMajetku = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 8);
                // Keeps its callaza_parameter placeholder; CALLAZA_m_ExistPouzitieUmiestnenia
                // fills in the location code with single quotes doubled.
                this.callaza_i_sSelectOvereniePouzitiaUmiestnenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 11);
                this.callaza_i_sSelectPopisy = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 14);
                // The label query is parameterised by plain text replacement, so
                // "callaza_parameter1" must be replaced before "callaza_parameter2" is written
                // into the same string, and a placeholder that is a prefix of another would be
                // partly overwritten.
                this.callaza_i_sSelectPopisy = this.callaza_i_sSelectPopisy.Replace("callaza_parameter1", global::CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng);
                this.callaza_i_sSelectPopisy = this.callaza_i_sSelectPopisy.Replace("callaza_parameter2", this.CALLAZA_p_FormName);
                // Keeps its callaza_parameter placeholder until CALLAZA_m_LoadForm puts in the
                // primary key of an FDPDM or FDPKM caller. CALLAZA_m_HandleButton1 then reads the
                // first value this query returns.
                this.callaza_i_sSelectDatumPoslednejZmeny = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + this.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 15);
            }
        }

        /// <summary>
        /// Nastavenie základných parametrov formulára
        /// </summary>
        private void CALLAZA_m_SettingFormParams()
        {
            // The captions load once at construction, and CALLAZA_m_NaplnGrid reads them on every
            // fill. Any failure is rethrown as a new exception that keeps only the message text,
            // prefixed with the form name.
            try
            {
                this.callaza_i_bSettingFormParams = true;

                // Načítam popisy z UDO
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectPopisy, ref this.callaza_i_dtPopisy, false, this.CALLAZA_p_Bussiness.CALLAZA_p_GetDataTableAsXML);
                // An empty result only clears the flag and shows a message; construction still
                // finishes. A result that has rows but lacks one column's row passes this check
                // and fails later in CALLAZA_m_NaplnGrid.
                if (this.callaza_i_dtPopisy.Rows.Count == 0)
                {
                    this.callaza_i_bSettingFormParams = false;
                    this.callaza_i_sErrMsg = global::CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_SettingFormParams_01");
                    // The %par1% token in the language message is replaced with this form's name
                    // before the message is shown.
                    this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_FormName), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
                }
            }
            catch (global::System.Exception ex)
            {
                throw new global::System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SettingFormParams :: " + ex.Message);
            }
        }

        /// <summary>
        /// Metóda zavolaná v udalosti po načítaní formulára
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Runs the form setup before the base load handler, so the grid and caller-specific
            // items are ready when the base logic continues.
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Metóda sa zavolá pri triedení tabuľky v udalosti MenuEvent
        /// </summary>
        /// <param name="callaza_a_sboForm">Odkaz na objekt formulára</param>
        /// <param name="pVal">Parametre udalosti MenuEvent</param>
        /// <param name="BubbleEvent">Indikátor, či má byť nastavená udalosť skonzumovaná v éterickom prostredí alebo pokračovať ňalej (nepovinný parameter)</param>
        protected override void CALLAZA_m_SortTable_BeforeActionFALSE(ref global::SAPbouiCOM.Form callaza_a_sboForm, ref global::SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // Default setting
            BubbleEvent = true;

            // An empty grid has nothing to order, so the sort dialog is not opened and the menu
            // event is consumed; the dialog is opened with this form as caller so it can call back
            // into CALLAZA_m_SortTable996.
            if (this.callaza_i_sboGridMTU.Rows.Count > 0)
            {
                this.CALLAZA_p_CallerForm = (global::CALLAZA.Base.Form.CALLAZA_Form)this;
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FD996", this, true);
            }
            else
            {
                BubbleEvent = false;
            }

            // Zavolam triedenie povodne
            if (BubbleEvent)
            {
                // The base sort handler runs only when the dialog was opened; on an empty grid
                // BubbleEvent is already false and the base call is skipped.
                base.CALLAZA_m_SortTable_BeforeActionFALSE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Metóda zavolaná v udalosti DOUBLE_CLICK - ItemEvents, override metódou v derivovanom formulári
        /// </summary>
        /// <param name="pVal">Parametre udalosti ItemEvents</param>
        /// <param name="BubbleEvent">Indikátor, či má byť nastavená udalosť skonzumovaná v éterickom prostredí alebo pokračovať ňalej (nepovinný parameter)</param>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref global::SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // A row below zero means the column title was double-clicked, so the grid is sorted. A
            // real row either opens the CALLAZA_FDUM editor (SAPMENU caller) or takes the row as
            // the choice (any other known caller). In every case the base handler runs afterwards
            // and sets BubbleEvent.
            if (pVal.ItemUID == "CALLAZA_GMTU")
            {
                // Triedenie tabuľky
                if (pVal.Row < 0)
                {
                    this.CALLAZA_m_SortTable(ref pVal);
                }
                else if (this.callaza_i_clsSAPMENU != null && pVal.Row > -1)
                {
                    // GetDataTableRowIndex maps the displayed row to its DataTable row, which can
                    // differ once a header click has re-sorted the grid. Col7 is the same hidden
                    // key that deletion uses.
                    this.callaza_i_sIDUmiestnenia = this.callaza_i_sboGridMTU.DataTable.GetValue("Col7", this.callaza_i_sboGridMTU.GetDataTableRowIndex(pVal.Row)).ToString();

                    // Both the ID and this flag are exposed through CALLAZA_p_IDUmiestnenia and
                    // CALLAZA_p_Aktualizuj. CALLAZA_B6 opens the same editor without resetting
                    // either of them.
                    this.callaza_i_bAktualizuj = true;

                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDUM", this, true);
                }
                else if (this.CALLAZA_p_ParentFormFDPKM != null || this.CALLAZA_p_ParentFormFDPDM != null || this.callaza_i_clsFVINVIMP != null || this.callaza_i_clsFVTE != null || this.callaza_i_clsFDPPM != null)
                {
                    // Passes the displayed row index; CALLAZA_m_HandleButton1 maps it to the
                    // DataTable row itself.
                    this.CALLAZA_m_HandleButton1(pVal.Row);
                }
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Metóda sa zavolá po stlačení buttona v udalosti ItemEvent[ITEM_PRESSED] pred override metódou CALLAZA_m_ITEM_PRESSED_AfterActionFALSE
        /// </summary>
        /// <param name="pVal">Parametre udalosti ItemEvent</param>
        /// <param name="BubbleEvent">Indikátor, či má byť nastavená udalosť skonzumovaná v éterickom prostredí alebo pokračovať ňalej (parameter)</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref global::SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // The switch runs in the before-action phase, and the base handler is called for every
            // item afterwards, including item IDs this switch does not list.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_B1":
                    // Priradenie zvoleného umiestnenia k FD

                    // Len pre jeden zaznam
                    if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                    {
                        // Only the first selected row in row order is taken, even when several
                        // rows are selected.
                        int iSelectedRow = this.callaza_i_sboGridMTU.Rows.SelectedRows.Item(0, global::SAPbouiCOM.BoOrderType.ot_RowOrder);

                        this.CALLAZA_m_HandleButton1(iSelectedRow);
                    }
                    else
                    {
                        // Select row!
                        this.callaza_i_sErrMsg = global::CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01");
                        // The message text comes from the language table under this method's key,
                        // with no parameters filled in.
                        this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
                    }
                    break;
                case "CALLAZA_B5":
                    // Removes every selected location that is not in use and then queries the grid
                    // again. Details are at CALLAZA_m_DeleteSelectedUmiestnenie.
                    this.CALLAZA_m_DeleteSelectedUmiestnenie();
                    break;
                case "CALLAZA_B6":
                    // Opens the location editor without setting callaza_i_sIDUmiestnenia or
                    // callaza_i_bAktualizuj first, so they keep whatever a previous double click
                    // left there.
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDUM", this);
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Metóda sa zavolá pred zatvorením formulára v udalosti MenuEvents override metódou CALLAZA_m_Close_AfterActionFALSE
        /// </summary>
        /// <param name="callaza_a_sboForm">Odkaz na objekt formulára</param>
        /// <param name="pVal">Parametre udalosti MenuEvents</param>
        /// <param name="BubbleEvent">Indikátor, či má byť nastavená udalosť skonzumovaná v éterickom prostredí alebo pokračovať ňalej (nepovinný parameter)</param>
        protected override void CALLAZA_m_Close_BeforeActionFALSE(ref global::SAPbouiCOM.Form callaza_a_sboForm, ref global::SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // Vycistit data source
            this.CALLAZA_p_SboForm.DataSources.DataTables.Item("MTU").Clear();

            // The MTU data table is emptied before the base close logic runs, so the rows loaded
            // by CALLAZA_m_NaplnGrid are dropped with the form.
            base.CALLAZA_m_Close_BeforeActionFALSE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Natavenie parametrov formulára po jeho načítaní
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // When the caption query returned no rows, the toolbar, the CALLAZA_ENAZ text and
                // the grid are not set up. The caller-dependent part below still runs.
                if (this.callaza_i_bSettingFormParams)
                {
                    // Column toolbar
                    this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                    
                    // Firstr toolbar
                    this.CALLAZA_p_SboForm.EnableMenu("4869", true);
                    // The CALLAZA_ENAZ item shows a language text stored under the key
                    // CALLAZA_m_LoadForm_01.
                    this.CALLAZA_p_Items.Item("CALLAZA_ENAZ").CALLAZA_p_Value = global::CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                    //Plnenie 
                    this.CALLAZA_m_NaplnGrid(true);
                }

                // Only FDPDM and FDPKM callers use the transfer date. Other callers get the date
                // label and field hidden and disabled. This reads CALLAZA_p_ParentObject directly,
                // where the constructor methods first check it for null.
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        // The caller's primary key is put into the last-change query as SQL text,
                        // with a null key turned into an empty string and each single quote
                        // doubled, so A'1 becomes A''1. The replacement changes the stored string,
                        // so the placeholder is gone afterwards.
                        this.callaza_i_sSelectDatumPoslednejZmeny = this.callaza_i_sSelectDatumPoslednejZmeny.Replace("callaza_parameter", (this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value ?? "").Replace("'", "''"));

                        // Prefills the transfer date with today's date, as formatted by
                        // CALLAZA_m_GetCurrentDateForSAP; CALLAZA_m_HandleButton1 later compares
                        // it with the last change date.
                        this.CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value = this.CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSAP();
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        this.callaza_i_sSelectDatumPoslednejZmeny = this.callaza_i_sSelectDatumPoslednejZmeny.Replace("callaza_parameter", (this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value ?? "").Replace("'", "''"));

                        this.CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value = this.CALLAZA_p_Bussiness.CALLAZA_m_GetCurrentDateForSAP();
                        break;

                    default:
                        this.CALLAZA_p_Items.Item("CALLAZA_LIADZ").CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_EIADZ", false);
                        this.CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_SboItem.Visible = false;
                        break;
                }


                // A SAPMENU caller sees pane 1 and every other caller sees pane 2, so the items
                // shown depend on how the form opened.
                if (this.callaza_i_clsSAPMENU != null)
                {
                    this.CALLAZA_p_SboForm.PaneLevel = 1;
                }
                else
                {
                    this.CALLAZA_p_SboForm.PaneLevel = 2;
                }
            }
            catch(global::System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Plnenie údajov do grid-u
        /// </summary>
        public void CALLAZA_m_NaplnGrid(bool callaza_a_bLoad)
        {
            // Called with true only from CALLAZA_m_LoadForm, which binds the grid object and adds
            // the MTU data table once. Refills after a delete or a sort dialog pass false and
            // reuse both.
            try
            {
                // The form stays frozen while the grid is rebuilt; the finally block unfreezes it
                // even when a step throws.
                this.CALLAZA_p_SboForm.Freeze(true);
                
                string sSelect;

                if (callaza_a_bLoad)
                {
                    this.callaza_i_sboGridMTU = (global::SAPbouiCOM.Grid)this.CALLAZA_p_SboForm.Items.Item("CALLAZA_GMTU").Specific;
                    //'Pridám dátovú tabuľku k formuláru
                    this.CALLAZA_p_SboForm.DataSources.DataTables.Add("MTU");
                }

                // The sort text is spliced into the ORDER BY of the select as is, so it must be a
                // valid column list such as "U_CALLAZA_KUM" or "Col2 DESC,Col1 ASC".
                sSelect = this.callaza_i_sSelectUmiestnenieMajetku.Replace("callaza_parameter1", this.callaza_i_sSort);

                //'Do dátovej tabuľky uložím výsledok Query
                this.CALLAZA_p_SboForm.DataSources.DataTables.Item("MTU").ExecuteQuery(sSelect);

                //'Pripojenie DataTable na Grid
                this.callaza_i_sboGridMTU.DataTable = this.CALLAZA_p_SboForm.DataSources.DataTables.Item("MTU");

                // Every column is made read-only, so the grid serves only for choosing a row and
                // never for editing.
                for (int i = 0; i < this.callaza_i_sboGridMTU.Columns.Count; i++)
                {
                    this.callaza_i_sboGridMTU.Columns.Item(i).Editable = false;
                }


                // Preselects the row whose Col1 equals the caller's ValueOfLinkedTo, then clears
                // that value so later refills do not select it again. Only the first match is
                // taken, and only the first non-null caller among FDPDM, FDPKM and FDPPM is
                // checked. For example, a value of U05 with U05 in row 3 selects row 3 and leaves
                // the caller's value empty.
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    //'Nastavím wybrane unikatne cislo na základe primarneho klucza FDPDM
                    if (this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo != "")
                    {
                        for (int i = 0; i < this.callaza_i_sboGridMTU.Rows.Count; i++)
                        {
                            if (this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", i).ToString() == this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo)
                            {
                                this.callaza_i_sboGridMTU.Rows.SelectedRows.Add(i);
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_ValueOfLinkedTo = "";
                                break;
                            }
                        }
                    }
                }
                else if (this.CALLAZA_p_ParentFormFDPKM != null)
                {
                    //'Nastavím wybrane unikatne cislo na základe primarneho klucza FDPKM
                    if (this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo != "")
                    {
                        for (int i = 0; i < this.callaza_i_sboGridMTU.Rows.Count; i++)
                        {
                            if (this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", i).ToString() == this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo)
                            {
                                this.callaza_i_sboGridMTU.Rows.SelectedRows.Add(i);
                                this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_ValueOfLinkedTo = "";
                                break;
                            }
                        }
                    }
                }
                else if (this.callaza_i_clsFDPPM != null)
                {
                    // Nastavím wybrane unikatne cislo na základe primarneho klucza FDPPM
                    if (this.callaza_i_clsFDPPM.CALLAZA_p_ValueOfLinkedTo != "")
                    {
                        for (int i = 0; i < this.callaza_i_sboGridMTU.Rows.Count; i++)
                        {
                            if (this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", i).ToString() == this.callaza_i_clsFDPPM.CALLAZA_p_ValueOfLinkedTo)
                            {
                                this.callaza_i_sboGridMTU.Rows.SelectedRows.Add(i);
                                this.callaza_i_clsFDPPM.CALLAZA_p_ValueOfLinkedTo = "";
                                break;
                            }
                        }
                    }
                }

                //'Naplnenie tabuľky
                this.callaza_i_sboGridMTU.Columns.Item("Col7").Visible = false;

                // Col7 and Col81 to Col85 stay in the data table while hidden. Col7 is read as the
                // key for editing and deleting, and Col81 to Col85 are copied to the caller's
                // CALLAZA_EKST1 to CALLAZA_EKST5.
                this.callaza_i_sboGridMTU.Columns.Item("Col81").Visible = false;
                this.callaza_i_sboGridMTU.Columns.Item("Col82").Visible = false;
                this.callaza_i_sboGridMTU.Columns.Item("Col83").Visible = false;
                this.callaza_i_sboGridMTU.Columns.Item("Col84").Visible = false;
                this.callaza_i_sboGridMTU.Columns.Item("Col85").Visible = false;
                
                // Each caption is the U_CALLAZA_OBS value of the first matching row in
                // callaza_i_dtPopisy. A missing row makes the [0] index throw, which the catch
                // below rethrows with the form name.
                this.callaza_i_sboGridMTU.Columns.Item("Col1").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col1'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col2").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col2'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col3").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col3'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col4").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col4'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col5").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col5'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col6").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col6'")[0]["U_CALLAZA_OBS"].ToString();
                this.callaza_i_sboGridMTU.Columns.Item("Col8").TitleObject.Caption = this.callaza_i_dtPopisy.Select("U_CALLAZA_ITM='CALLAZA_GMTU' AND U_CALLAZA_COL='Col8'")[0]["U_CALLAZA_OBS"].ToString();
                
                // Widths are set only for the visible columns; the hidden Col7 and Col81 to Col85
                // get none.
                this.callaza_i_sboGridMTU.Columns.Item("Col1").Width = 60;
                this.callaza_i_sboGridMTU.Columns.Item("Col2").Width = 125;
                this.callaza_i_sboGridMTU.Columns.Item("Col3").Width = 60;
                this.callaza_i_sboGridMTU.Columns.Item("Col4").Width = 65;
                this.callaza_i_sboGridMTU.Columns.Item("Col5").Width = 65;
                this.callaza_i_sboGridMTU.Columns.Item("Col6").Width = 75;
                this.callaza_i_sboGridMTU.Columns.Item("Col8").Width = 85;

                //'Nastavenie možnosti triedenia za pomoci Hashtable
                this.callaza_i_htMtxSort.Clear();
                // The hashtable is cleared first because Hashtable.Add throws on a key that is
                // already present, and this block runs on every refill. Every column becomes
                // sortable and starts with a stored direction of descending.
                global::System.Collections.IEnumerator oEnumerator = this.callaza_i_sboGridMTU.Columns.GetEnumerator();
                while (oEnumerator.MoveNext())
                {
                    global::SAPbouiCOM.GridColumn column = (global::SAPbouiCOM.GridColumn)oEnumerator.Current;
                    this.callaza_i_sboGridMTU.Columns.Item(column.UniqueID).TitleObject.Sortable = true;
                    this.callaza_i_htMtxSort.Add(column.UniqueID, global::SAPbouiCOM.BoGridSortType.gst_Descending);
                }

                // After every fill Col1 counts as the column last sorted by header click, even
                // when callaza_i_sSort orders by other columns. A first click on Col1 therefore
                // flips its stored descending to ascending.
                this.callaza_i_sSortedCol = "Col1";
            }
            catch(global::System.Exception ex)
            {
                // Only the message text is kept, prefixed with the form and method name; the
                // finally block still unfreezes the form.
                throw new global::System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_NaplnGrid :: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }        
        }


        /// <summary>
        /// Odstránenie konkrétneho zvoleného umiestnenia majetku a uvolnenie záznamu
        /// </summary>
        private void CALLAZA_m_DeleteSelectedUmiestnenie()
        {
            // Selected rows are handled in row order. The first one still in use shows a message
            // and stops the loop, while rows deleted before it stay deleted. The grid is queried
            // again whenever any row was selected.
            try
            {
                int iRowIndex;
                
                // Len jeden záznam
                if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                {
                    this.callaza_i_sboGridMTU.Rows.SelectedRows.Item(0, global::SAPbouiCOM.BoOrderType.ot_RowOrder);

                    //'Môžem vymazať len nepoužité umiestnenia
                    for (int i = 0; i < this.callaza_i_sboGridMTU.Rows.SelectedRows.Count; i++)
                    {
                        // Each displayed row index goes through GetDataTableRowIndex below,
                        // because header sorting may have changed the display order.
                        iRowIndex = this.callaza_i_sboGridMTU.Rows.SelectedRows.Item(i, global::SAPbouiCOM.BoOrderType.ot_RowOrder);

                        // Overenie či sa umiestnenie nepoužíva vo fixnom majetku
                        string sPrimaryKeyValue = this.callaza_i_sboGridMTU.DataTable.GetValue("Col7", this.callaza_i_sboGridMTU.GetDataTableRowIndex(iRowIndex)).ToString();
                        // The usage check looks up the location code in Col1, while the delete
                        // uses the hidden key in Col7.
                        string sUmiest = this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", this.callaza_i_sboGridMTU.GetDataTableRowIndex(iRowIndex)).ToString();
                        // A location in use blocks its own deletion and ends the loop, so any
                        // selected rows after it are not processed.
                        if (this.CALLAZA_m_ExistPouzitieUmiestnenia(sUmiest))
                        {
                            this.callaza_i_sErrMsg = global::CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_DeleteSelectedUmiestnenie_01");
                            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", sUmiest);
                            // The %par1% token is replaced with the blocking location's Col1 code.
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                            break;
                        }
                        else
                        {
                            //'Vymazanie umiestnenia
                            sPrimaryKeyValue = this.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(sPrimaryKeyValue, 8);
                            global::CALLAZA.Base.Record.CALLAZA_RecordResult recordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, sPrimaryKeyValue);
                            // A failed delete only shows the error text from the record result and
                            // the loop goes on with the next selected row.
                            if (recordResult.CALLAZA_p_IsError)
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                            }
                        }
                    }

                    // Refilled with false, so the existing grid and MTU table are reused and the
                    // current callaza_i_sSort still applies.
                    this.CALLAZA_m_NaplnGrid(false);
                }
            }
            catch (global::System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Overenie či sa umiestnenie používa
        /// </summary>
        /// <param name="callaza_a_sKodUmiest">Hodnota primárneho kľúča</param>
        /// <returns>Použitý primárny kľúč - true</returns>
        private bool CALLAZA_m_ExistPouzitieUmiestnenia(string callaza_a_sKodUmiest)
        {
            // Returns true only when the usage query returns at least one row and its first column
            // is not the text "0". For example, "3" gives true, "0" gives false, and no rows gives
            // false.
            bool bIsUsed = false;

            // A null code is treated as empty, and single quotes are doubled before the code is
            // put into the SQL text, so A'B becomes A''B.
            string sSelect = this.callaza_i_sSelectOvereniePouzitiaUmiestnenia.Replace("callaza_parameter", (callaza_a_sKodUmiest ?? "").Replace("'", "''"));
            global::CALLAZA.Base.DataSupply.CALLAZA_DataSupply dataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
            if (dataSupply.CALLAZA_p_Rows.Count > 0 && dataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
            {
                bIsUsed = true;
            }
            // The data supply is disposed once the value has been read; the result is then
            // returned from the local flag.
            dataSupply.Dispose();

            return bIsUsed;
        }

        /// <summary>
        /// Prenesenie konkrétneho zvoleného umiestnenia majetku a uvolnenie záznamu
        /// </summary>
        /// <param name="callaza_a_iRow">Index riadku v gride</param>
        private void CALLAZA_m_HandleButton1(int callaza_a_iRow)
        {
            try
            {
                //'Vratím mapovani vnuorny index DataTable
                int iRowIndex = this.callaza_i_sboGridMTU.GetDataTableRowIndex(callaza_a_iRow);
                // bNext stays true unless a check for FDPKM and FDPDM callers fails. When it is
                // false the caller is not changed and this form stays open.
                bool bNext = true;
                string sLastDateOfChange = null;

                //Povinné položky
                if (this.CALLAZA_p_ParentFormFDPKM != null || this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    // The mandatory-item test writes its error text straight into
                    // callaza_i_sErrMsg, which the else branch shows when the test fails.
                    if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out this.callaza_i_sErrMsg))
                    {
                        //'Dátum prevodu na JNCM musí byť väčší ako Posledný dátum zmeny v katalógu F dát. Nezáleží na confige CALLAZA Doplnky!
                        sLastDateOfChange = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(this.callaza_i_sSelectDatumPoslednejZmeny);
                        // Both dates are compared as integers with int.Parse, so both must be
                        // digit strings. A value that is not numeric, or a null result, throws and
                        // is shown by the catch below. Only a strictly smaller transfer date is
                        // rejected; equal values pass.
                        if (int.Parse(this.CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_ValueConverted) < int.Parse(sLastDateOfChange))
                        {
                            bNext = false;

                            //'Dňa 12.4.2016 Dátum prevodu na JNCM musí byť väčší ako posledný dátum zmeny údajov v dát:  12.4.2016
                            this.callaza_i_sErrMsg = global::CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleButton1_01");
                            // The %par1% token is replaced with the last change date after
                            // CALLAZA_m_ConvertDateSqlToSap converts it from the SQL form to the
                            // SAP form.
                            this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(sLastDateOfChange)), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
                        }
                    }
                    else
                    {
                        bNext = false;
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }


                // Only the first non-null caller in the order FDPKM, FDPDM, FVINVIMP, FVTE, FDPPM
                // is updated, and the form closes at the end even when no caller matched. Values
                // are read from the row passed in, while SelectedRows.Count only decides between
                // copying and clearing.
                if (bNext)
                {
                    //'Mám vvybrany riadom?
                    if (this.CALLAZA_p_ParentFormFDPKM != null)
                    {
                        if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                        {
                            //'Presuniem unikátne číslo
                            this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value = this.CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value;
                            // The caller gets the transfer date and the Col1 location code; the
                            // Col8 and Col81 to Col85 values follow only when
                            // CALLAZA_p_PreviazaneUaS is set.
                            string sPrimaryKeyValue = this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", iRowIndex).ToString();
                            this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = sPrimaryKeyValue;

                            //'Presuniem aj ostatne polia. Tieto polia prenasam len vtedy ak su SAP-e vypnute odpisy. 
                            if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                            {
                                this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col8", iRowIndex).ToString();
                                this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col81", iRowIndex).ToString();
                                this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col82", iRowIndex).ToString();
                                this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col83", iRowIndex).ToString();
                                this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col84", iRowIndex).ToString();
                                this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col85", iRowIndex).ToString();
                            }

                            // Outside add mode, the caller's CALLAZA_m_ModeUpdate is called after
                            // the change; a caller in add mode keeps its mode.
                            if (this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_SboForm.Mode != global::SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                            {
                                this.CALLAZA_p_ParentFormFDPKM.CALLAZA_m_ModeUpdate();
                            }
                        }
                        else
                        {
                            //'ak mam zmazany vyber umiestnenia
                            if (this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value != "")
                            {
                                // The caller is only cleared when its location field is not
                                // already empty, so an empty field leaves the caller and its mode
                                // untouched.
                                this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = "";
                                if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                                {
                                    this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST").CALLAZA_p_Value = "";
                                    this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value = "";
                                    this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value = "";
                                    this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value = "";
                                    this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value = "";
                                    this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value = "";
                                }

                                if (this.CALLAZA_p_ParentFormFDPKM.CALLAZA_p_SboForm.Mode != global::SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                {
                                    this.CALLAZA_p_ParentFormFDPKM.CALLAZA_m_ModeUpdate();
                                }
                            }
                        }
                    }
                    else if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        // Follows the same steps as the FDPKM branch, with the same items and the
                        // same CALLAZA_p_PreviazaneUaS and add mode conditions, on the FDPDM
                        // caller.
                        if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                        {
                            //'Presuniem unikátne číslo
                            this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value = this.CALLAZA_p_Items.Item("CALLAZA_EIADZ").CALLAZA_p_Value;
                            string sPrimaryKeyValue = this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", iRowIndex).ToString();
                            this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = sPrimaryKeyValue;

                            //'Presuniem aj ostatne polia. Tieto polia prenasam len vtedy ak su SAP-e vypnute odpisy. 
                            if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                            {
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col8", iRowIndex).ToString();
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col81", iRowIndex).ToString();
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col82", iRowIndex).ToString();
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col83", iRowIndex).ToString();
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col84", iRowIndex).ToString();
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col85", iRowIndex).ToString();
                            }

                            if (this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_SboForm.Mode != global::SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                            {
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_ModeUpdate();
                            }
                        }
                        else
                        {
                            //'ak mam zmazany vyber umiestnenia
                            if (this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value != "")
                            {
                                // The location code is cleared first; the six CALLAZA_EKST fields
                                // follow only under CALLAZA_p_PreviazaneUaS, just as when they
                                // were copied.
                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = "";

                                if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                                {
                                    this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST").CALLAZA_p_Value = "";
                                    this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value = "";
                                    this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value = "";
                                    this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value = "";
                                    this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value = "";
                                    this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value = "";
                                }

                                if (this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_SboForm.Mode != global::SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                {
                                    this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_ModeUpdate();
                                }
                            }
                        }
                    }
                    else if (this.callaza_i_clsFVINVIMP != null)
                    {
                        //'Mám vybraný riadok?
                        if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                        {
                            // This caller gets the location code and has CALLAZA_EKOZ cleared. Its
                            // mode is never changed, and with no selection the code is cleared
                            // whether or not it was empty.
                            string primaryKeyValue = this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", iRowIndex).ToString();
                            this.callaza_i_clsFVINVIMP.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = primaryKeyValue;
                            this.callaza_i_clsFVINVIMP.CALLAZA_p_Items.Item("CALLAZA_EKOZ").CALLAZA_p_Value = "";
                        }
                        else
                        {
                            //'ak mam zmazany vyber umiestnenia
                            this.callaza_i_clsFVINVIMP.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = "";
                        }
                    }
                    else if (this.callaza_i_clsFVTE != null)
                    {
                        //'Mám vybraný riadok?
                        if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                        {
                            // The chosen code is also kept in callaza_i_sIDUmiestnenia, where
                            // CALLAZA_p_IDUmiestnenia can read it.
                            this.callaza_i_sIDUmiestnenia = this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", iRowIndex).ToString();
                            this.callaza_i_clsFVTE.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = this.callaza_i_sIDUmiestnenia;
                        }
                        else
                        {
                            //'ak mam zmazany vyber umiestnenia
                            this.callaza_i_clsFVTE.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = "";
                        }
                    }
                    else if (this.callaza_i_clsFDPPM != null)
                    {
                        // 'Mám vybraný riadok?
                        if (this.callaza_i_sboGridMTU.Rows.SelectedRows.Count > 0)
                        {
                            // This caller gets the code in CALLAZA_EKUM and, at most, Col8 in
                            // CALLAZA_CKST. That happens only when CALLAZA_p_PreviazaneUaS is set
                            // and CALLAZA_m_GetOADM("UseMltDims") returns "N".
                            string primaryKeyValue = this.callaza_i_sboGridMTU.DataTable.GetValue("Col1", iRowIndex).ToString();
                            this.callaza_i_clsFDPPM.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = primaryKeyValue;

                            //'Presuniem aj ostatne polia. Tieto polia prenasam len vtedy ak su SAP-e vypnute odpisy. 
                            if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS && this.CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims") == "N")
                            {
                                this.callaza_i_clsFDPPM.CALLAZA_p_Items.Item("CALLAZA_CKST").CALLAZA_p_Value = this.callaza_i_sboGridMTU.DataTable.GetValue("Col8", iRowIndex).ToString();
                            }

                            if (this.callaza_i_clsFDPPM.CALLAZA_p_SboForm.Mode != global::SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                            {
                                this.callaza_i_clsFDPPM.CALLAZA_m_ModeUpdate();
                            }
                        }
                        else
                        {
                            //'ak mam zmazany vyber umiestnenia
                            if (this.callaza_i_clsFDPPM.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value != "")
                            {
                                // Clearing repeats the same two conditions for CALLAZA_CKST and
                                // the same add mode check as copying.
                                this.callaza_i_clsFDPPM.CALLAZA_p_Items.Item("CALLAZA_EKUM").CALLAZA_p_Value = "";

                                if (this.CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS && this.CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims") == "N")
                                {
                                    this.callaza_i_clsFDPPM.CALLAZA_p_Items.Item("CALLAZA_CKST").CALLAZA_p_Value = "";
                                }

                                if (this.callaza_i_clsFDPPM.CALLAZA_p_SboForm.Mode != global::SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                                {
                                    this.callaza_i_clsFDPPM.CALLAZA_m_ModeUpdate();
                                }
                            }
                        }
                    }

                    //'Zavriet formu
                    this.CALLAZA_p_SboForm.Close();
                }
            }
            catch (global::System.Exception ex)
            {
                // Errors are shown in a message box and not rethrown. Because the Close call comes
                // last in the try block, the form stays open after a failure.
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleButton1 :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
        }


        /// <summary>
        /// Zoradenie tabuľky
        /// </summary>
        /// <param name="pVal">ItemEvent parameter</param>
        /// <returns>True - ak je uspšno usporiadaná </returns>
        private bool CALLAZA_m_SortTable(ref global::SAPbouiCOM.ItemEvent pVal)
        {
            // Returns false only when an exception was caught and shown. A ColUID that is not in
            // the hashtable does nothing and returns true.
            bool bReturn = true;
            
            try 
	        { //Triedenie Grid-u kliknutím na stĺpec
                if (this.callaza_i_htMtxSort.ContainsKey(pVal.ColUID))
		        {
                    global::SAPbouiCOM.BoGridSortType gridSortType;
			        // Clicking the column last sorted flips its stored direction, while any other
			        // column always starts ascending. For example, with Col1 stored as descending,
			        // clicks on Col1 give ascending, then descending. A click on Col2 then gives
			        // ascending, and going back to Col1 gives ascending again.
			        if (pVal.ColUID == this.callaza_i_sSortedCol)
                    {
                        gridSortType = (global::SAPbouiCOM.BoGridSortType)this.callaza_i_htMtxSort[pVal.ColUID];
                        if (gridSortType == global::SAPbouiCOM.BoGridSortType.gst_Ascending)
				        {
					        gridSortType = global::SAPbouiCOM.BoGridSortType.gst_Descending;
				        }
				        else
				        {
					        gridSortType = global::SAPbouiCOM.BoGridSortType.gst_Ascending;
				        }
			        }
			        else
			        {
				        gridSortType = global::SAPbouiCOM.BoGridSortType.gst_Ascending;
			        }
                    // Sorts only the grid display without running the query again or changing
                    // callaza_i_sSort, so the next refill returns to the ORDER BY order.
                    this.callaza_i_sboGridMTU.Columns.Item(pVal.ColUID).TitleObject.Sort(gridSortType);
                    this.callaza_i_htMtxSort[pVal.ColUID] = gridSortType;
                    this.callaza_i_sSortedCol = pVal.ColUID;
		        }
	        }
	        catch (global::System.Exception ex)
	        {
                bReturn = false;
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_SortTable :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
	        }

            return bReturn;
        }


        /// <summary>
        /// Triedenie podľa výberu v teple konkrétneho formulára
        /// </summary>
        /// <param name="callaza_a_sboMatrix996">Objekt matice</param>
        /// <param name="callaza_a_sboUDS1">UserDataSource 1</param>
        /// <param name="callaza_a_sboUDS2">UserDataSource 2</param>
        public void CALLAZA_m_SortTable996(global::SAPbouiCOM.Matrix callaza_a_sboMatrix996, global::SAPbouiCOM.UserDataSource callaza_a_sboUDS1, global::SAPbouiCOM.UserDataSource callaza_a_sboUDS2)
        {
            // Called back by the CALLAZA_FD996 dialog that CALLAZA_m_SortTable_BeforeActionFALSE
            // opens. It builds a new ORDER BY list from the dialog's matrix and queries the grid
            // again.
            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                //'Podľa atribútu
                string sSort = "";
                string sPole;
                string sTriedenie;

                // Matrix column 1's first valid value marks a row that adds nothing to the sort,
                // in the same way as an empty value.
                global::SAPbouiCOM.ValidValues oValValues = callaza_a_sboMatrix996.Columns.Item(1).ValidValues;

                // Matrix rows are 1-based, so the loop runs from 1 to RowCount inclusive.
                // GetLineData copies each row into the two user data sources before they are read.
                for (int iRow = 1, loopTo = callaza_a_sboMatrix996.RowCount; iRow <= loopTo; iRow++)
                {
                    callaza_a_sboMatrix996.GetLineData(iRow);
                    if (callaza_a_sboUDS1.ValueEx != "" && callaza_a_sboUDS1.ValueEx != oValValues.Item(0).Value)
                    {
                        // The dialog value is used as a grid column key and turned into that
                        // column's UniqueID. Column 2 holds the direction, where "2" means DESC
                        // and anything else means ASC.
                        sPole = this.callaza_i_sboGridMTU.Columns.Item(callaza_a_sboUDS1.ValueEx).UniqueID;
                        sTriedenie = callaza_a_sboUDS2.ValueEx == "2" ? "DESC" : "ASC";
                        sSort = sSort + sPole + " " + sTriedenie + ",";
                    }
                }
                // Cuts the trailing comma, so rows Col2 with "2" and Col1 with "1" give "Col2
                // DESC,Col1 ASC". If no row names a column, sSort is empty, Substring(0, -1)
                // throws, and the catch shows the message with callaza_i_sSort unchanged.
                this.callaza_i_sSort = sSort.Substring(0, sSort.Length - 1);

                // Refills with false, so the new sort text goes into select 8 and the MTU table is
                // queried again.
                this.CALLAZA_m_NaplnGrid(false);
            }
            catch (global::System.Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_SortTable996 :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                // The finally block unfreezes the form and calls Update, so the form redraws after
                // a successful refill and after an error alike.
                this.CALLAZA_p_SboForm.Update();
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Vráti referenciu na triedu CALLAZA_AddOn / AddOn manažér
        /// </summary>
        public global::CALLAZA.MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
        {
            // Casts the add-on object stored by the constructor to the CALLAZA.MAJETOK add-on type
            // that this form uses.
            get { return (global::CALLAZA.MAJETOK.CALLAZA_AddOn)this.callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Referencia na triedu CALLAZA_Bussiness / Biznis trieda
        /// </summary>
        public global::CALLAZA.MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // The business object is not stored here; it is read through the add-on on every
            // access and cast to this module's CALLAZA_Bussiness type.
            get { return (global::CALLAZA.MAJETOK.CALLAZA_Bussiness)this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// Získa objekt na formulár, ktorý otvoril tento formulár (CALLAZA_FDPDM)
        /// </summary>
        public global::CALLAZA.MAJETOK.CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            // Null unless CALLAZA_m_SettingParentForms matched the CALLAZA_FDPDM type name.
            get { return (global::CALLAZA.MAJETOK.CALLAZA_FDPDM)this.callaza_i_clsFDPDM; }
        }

        /// <summary>
        /// Získa objekt na formulár, ktorý otvoril tento formulár (CALLAZA_FDPKM)
        /// </summary>
        public global::CALLAZA.MAJETOK.CALLAZA_FDPKM CALLAZA_p_ParentFormFDPKM
        {
            // Null unless CALLAZA_m_SettingParentForms matched the CALLAZA_FDPKM type name.
            get { return (global::CALLAZA.MAJETOK.CALLAZA_FDPKM)this.callaza_i_clsFDPKM; }
        }

        /// <summary>
        /// Získa objekt na formulár, ktorý otvoril tento formulár (CALLAZA_SAPMENU)
        /// </summary>
        public global::CALLAZA.MAJETOK.CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
        {
            // Null unless the caller was CALLAZA_SAPMENU. Inside the class, that case is tested
            // through callaza_i_clsSAPMENU directly.
            get { return (global::CALLAZA.MAJETOK.CALLAZA_SAPMENU)this.callaza_i_clsSAPMENU; }
        }

        /// <summary>
        /// Príznak vybraného - prevzatého umiestnenia majetku
        /// </summary>
        public string CALLAZA_p_IDUmiestnenia
        {
            // Set from Col7 when a SAPMENU user double-clicks a row, and from Col1 when an FVTE
            // caller takes a location.
            set { this.callaza_i_sIDUmiestnenia = value; }
            get { return this.callaza_i_sIDUmiestnenia; }
        }

        /// <summary>
        /// Príznak aktualizovania umiestnenia
        /// </summary>
        public bool CALLAZA_p_Aktualizuj
        {
            // Set to true by a SAPMENU double click just before the CALLAZA_FDUM editor opens;
            // nothing shown here resets it.
            set { this.callaza_i_bAktualizuj = value; }
            get { return this.callaza_i_bAktualizuj; }
        }

        /// <summary>
        /// Získa objekt na formulár, ktorý otvoril tento formulár (CALLAZA_FDPPM)
        /// </summary>
        public global::CALLAZA.MAJETOK.CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
        {
            // Null unless CALLAZA_m_SettingParentForms matched the CALLAZA_FDPPM type name.
            get { return (global::CALLAZA.MAJETOK.CALLAZA_FDPPM)this.callaza_i_clsFDPPM; }
        }
        #endregion
    }
    #endregion
}
