/*
 * Lets the user pick a document and some of its item lines and attach them to an asset movement,
 * opened from one of seven parent form types. The constructor finds the parent by its exact type
 * name. It keeps a typed reference and a starting date range, and loads the SQL select templates
 * by numeric index. Form load puts the parent's ids into the header items and the
 * assigned-documents select. Buttons CALLAZA_OP and CALLAZA_ON reload the document matrix.
 * Clicking a document loads its lines, and clicking a line arms callaza_i_bAdd. Item "1" then
 * writes the header to CALLAZA_MHD and the lines to CALLAZA_MPD, updates the parent and closes the
 * form.
 */
using System;
using System.Collections;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FZDOK : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// The parent object drives all setup. If it is null or its type matches none of the seven
        /// names, every typed parent field stays null and every select and date stays "". The load
        /// then fills nothing parent-specific, and both reload methods return without touching the
        /// matrices.
        /// </summary>
        public CALLAZA_FZDOK(CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // CALLAZA_m_PridajDokladPolozky inserts the selected document rows of CALLAZA_MDOK
            // into this table and the selected item rows of CALLAZA_MDOKP into the foreign table
            // below.
            this.callaza_i_sUserTableName = "CALLAZA_MHD";
            this.callaza_i_sUserTableNameForeign = "CALLAZA_MPD";
            // Stays empty until CALLAZA_m_PridajDokladPolozky copies column Col3 of the selected
            // document into it.
            this.callaza_i_sCisloDokladu = "";
            this.callaza_i_sErrMsg = string.Empty;

            // This pair and callaza_i_sPriradene are substituted into the item select for FDPDMV
            // and FDPDMCV parents. One holds "" and the other "--", so exactly one of the two
            // template fragments is switched off. The starting values match the unassigned view.
            this.callaza_i_sNepriradene = "";
            this.callaza_i_sPriradene = "--";

            // Each row gives a matrix UID, two column UIDs, "S" and an empty fifth entry. Col92
            // and Col102 are also mapped to U_CALLAZA_DPHSM and U_CALLAZA_SUMSM on insert, and
            // Col192 to U_CALLAZA_SSSM. The array is passed by ref to the column-visibility and
            // currency-column calls, so those calls may replace it and later calls see the change.
            this.callaza_i_aCols = new string[,] { 
                {"CALLAZA_MDOK", "Col92", "Col93", "S",""}, 
                {"CALLAZA_MDOK", "Col102", "Col103", "S",""}, 
                {"CALLAZA_MDOKP", "Col192", "Col193", "S",""},
                {"CALLAZA_MDOK", "Col253", "Col253", "S",""}
            };

            // An empty date means the parent gave no value. CALLAZA_m_LoadForm copies a date into
            // its filter field only when it is non-empty.
            this.callaza_i_sDatumOd = "";
            this.callaza_i_sDatumDo = "";
            // "" marks a select as not loaded. Both reload methods test for it and skip all work
            // when a select is empty.
            this.callaza_i_sSelectPriradeneDoklady = ""; this.callaza_i_sSelectNePriradeneDoklady = ""; this.callaza_i_sSelectOvereniePriradenychDokladov = "";
            this.callaza_i_sSelectPolozky = ""; this.callaza_i_sSelectPolozkyPriradene = ""; this.callaza_i_sSelectPolozkyNePriradene = "";

            // Stored before the setup calls because CALLAZA_p_AddOn returns this field and
            // CALLAZA_p_Bussiness goes through it. CALLAZA_m_SettingFormSelects needs
            // CALLAZA_p_Bussiness to read the templates.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            // This must run before CALLAZA_m_SettingFormSelects. That method reads
            // CALLAZA_p_IDMajetok through the parent-form properties this call fills, and they
            // stay null until then.
            this.CALLAZA_m_SettingParentForms();            
            this.CALLAZA_m_SettingFormSelects();

            // Both values are read once here and passed to CALLAZA_m_PridajKodMenyColumns every
            // time a matrix is refilled.
            this.callaza_i_bDisplayCurrencyontheRight = this.CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            this.callaza_i_iAccuracy = this.CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        /// <summary>
        /// Matches on the exact full type name, so a subclass of a parent form falls through here,
        /// although the `is` tests elsewhere would accept it. Each matching case stores the cast
        /// parent in its own field, so at most one of the seven typed fields is non-null. The cast
        /// cannot fail because the name was matched first.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":
                        this.callaza_i_clsFDPDMO = (CALLAZA.MAJETOK.CALLAZA_FDPDMO)this.CALLAZA_p_ParentObject;
                        // Both date bounds take the same parent field, so the range starts as one
                        // day. The user can widen it in CALLAZA_EDUOD / CALLAZA_EDUDO.
                        this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
                        this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
                        break;
                    // FDPDMT, FDPDMI and FDPDMD all take their date from the parent item
                    // CALLAZA_EDPOH. FDPDMV and FDPDMCV take it from CALLAZA_EDVM.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
                        this.callaza_i_clsFDPDMT = (CALLAZA.MAJETOK.CALLAZA_FDPDMT)this.CALLAZA_p_ParentObject;
                        this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                        this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":
                        this.callaza_i_clsFDPDMI = (CALLAZA.MAJETOK.CALLAZA_FDPDMI)this.CALLAZA_p_ParentObject;
                        this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                        this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":
                        this.callaza_i_clsFDPDMD = (CALLAZA.MAJETOK.CALLAZA_FDPDMD)this.CALLAZA_p_ParentObject;
                        this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                        this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
                        this.callaza_i_clsFDPDMV = (CALLAZA.MAJETOK.CALLAZA_FDPDMV)this.CALLAZA_p_ParentObject;
                        this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted;
                        this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted;
                        break;
                    // This parent gives its date through the CALLAZA_p_DatumObstarania property
                    // instead of a form item.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPKMD":
                        this.callaza_i_clsFDPKMD = (CALLAZA.MAJETOK.CALLAZA_FDPKMD)this.CALLAZA_p_ParentObject;
                        this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_DatumObstarania;
                        this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_DatumObstarania;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":
                        this.callaza_i_clsFDPDMCV = (CALLAZA.MAJETOK.CALLAZA_FDPDMCV)this.CALLAZA_p_ParentObject;
                        this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted;
                        this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted;
                        break;
                }
            }
        }

        //---------------
        //SelectCommands
        //---------------

        private void CALLAZA_m_SettingFormSelects()
        {
            // Each template is read from CALLAZA_p_SqlSourceFileName by numeric index. Some
            // placeholders stay in the stored strings and are filled later. callaza_parameter1 of
            // the assigned select is filled in CALLAZA_m_LoadForm. callaza_parameter4 and
            // callaza_parameter5 of the unassigned select are filled on each reload, and
            // callaza_parameter1 and callaza_parameter2 of the item select on each document click.
            if (this.CALLAZA_p_ParentObject != null)
            {
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":
                        // For FDPDMO the asset id goes into the unassigned select once, here. The
                        // stored string then keeps only the date placeholders for later reloads.
                        this.callaza_i_sSelectPriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
                        this.callaza_i_sSelectNePriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                        this.callaza_i_sSelectNePriradeneDoklady = this.callaza_i_sSelectNePriradeneDoklady.Replace("callaza_parameter6", this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDMajetok);

                        // Templates 14 and 15 are only held here.
                        // CALLAZA_m_AktualizujPriradeneDoklady or
                        // CALLAZA_m_AktualizujNePriradeneDoklady copies one of them into
                        // callaza_i_sSelectPolozky when the matrix is reloaded.
                        this.callaza_i_sSelectPolozkyPriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 14);
                        this.callaza_i_sSelectPolozkyNePriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 15);
                        break;
                    // These three parent kinds share templates 8 and 7. No asset id is substituted
                    // for them.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":
                        this.callaza_i_sSelectPriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
                        this.callaza_i_sSelectNePriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);

                        this.callaza_i_sSelectPolozkyPriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 14);
                        this.callaza_i_sSelectPolozkyNePriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 15);
                        break;
                    // For FDPDMV the single item template 11 goes straight into
                    // callaza_i_sSelectPolozky. The reload methods never swap it. The
                    // assigned/unassigned choice comes from the callaza_priradene /
                    // callaza_nepriradene substitution in the document click handler.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
                        this.callaza_i_sSelectPriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);
                        this.callaza_i_sSelectNePriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);

                        this.callaza_i_sSelectPolozky = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 11);
                        break;
                    // Like FDPDMO, this parent puts its asset id into callaza_parameter6 of the
                    // unassigned select here.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPKMD":
                        this.callaza_i_sSelectPriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 13);
                        this.callaza_i_sSelectNePriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 12);
                        this.callaza_i_sSelectNePriradeneDoklady = this.callaza_i_sSelectNePriradeneDoklady.Replace("callaza_parameter6", this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_IDMajetok);

                        this.callaza_i_sSelectPolozkyPriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 14);
                        this.callaza_i_sSelectPolozkyNePriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 15);
                        break;
                    // Same templates and handling as FDPDMV.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":
                        this.callaza_i_sSelectPriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);
                        this.callaza_i_sSelectNePriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);

                        this.callaza_i_sSelectPolozky = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 11);
                        break;
                }
                // The same verification select is used for every parent kind. Its parameters are
                // filled in CALLAZA_m_ExistDokladPrePohyb.
                this.callaza_i_sSelectOvereniePriradenychDokladov = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
            }
        }

        //----------
        //Properties
        //----------

        public CALLAZA.MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get 
            {
                // Returns the add-on stored by the constructor. It is null until the constructor
                // assigns it.
                return this.callaza_i_clsAddOn;
            }
        }

        public CALLAZA.MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                // Not cached. Each access goes through the add-on, so it always returns whatever
                // business object the add-on currently holds.
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMO CALLAZA_p_ParentFormFDPDMO
        {
            get 
            {
                // Each parent-form property returns its field. The field is non-null only when the
                // parent's exact type matched in CALLAZA_m_SettingParentForms. CALLAZA_m_LoadForm
                // relies on that in its else-if chain.
                return this.callaza_i_clsFDPDMO;
            }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMT CALLAZA_p_ParentFormFDPDMT
        {
            get
            {
                return this.callaza_i_clsFDPDMT;
            }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMI CALLAZA_p_ParentFormFDPDMI
        {
            get
            {
                return this.callaza_i_clsFDPDMI;
            }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMD CALLAZA_p_ParentFormFDPDMD
        {
            get
            {
                return this.callaza_i_clsFDPDMD;
            }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMV CALLAZA_p_ParentFormFDPDMV
        {
            get
            {
                return this.callaza_i_clsFDPDMV;
            }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMCV CALLAZA_p_ParentFormFDPDMCV
        {
            get
            {
                return this.callaza_i_clsFDPDMCV;
            }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPKMD CALLAZA_p_ParentFormFDPKMD
        {
            get 
            {
                return this.callaza_i_clsFDPKMD;
            }
        }

        //------------
        //Events Form
        //------------

        protected override void CALLAZA_m_FormLoadEvent()
        { 
            // The form's own setup runs before the base load handler.
            this.CALLAZA_m_LoadForm();
    
            base.CALLAZA_m_FormLoadEvent();
        }

        //----------
        //Events VALIDATE
        //----------

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_EDUOD":
                    // ItemChanged is false when the user leaves the field without editing it, so
                    // the stored date and the button state stay as they were.
                    if (pVal.ItemChanged)
                    {
                        // The converted value is stored. It is put into the unassigned select as
                        // callaza_parameter4 on the next reload.
                        this.callaza_i_sDatumOd = this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted;

                        // This tests the to-date, not the from-date just entered. So editing the
                        // from-date enables CALLAZA_BAZ only when a to-date is already set.
                        if(this.callaza_i_sDatumDo != "")
                        {   
                            this.CALLAZA_m_SwitchItemEnable("CALLAZA_BAZ", true);
                        }
                    }
                    break;
                case "CALLAZA_EDUDO":
                    if (pVal.ItemChanged)
                    {
                        // A non-empty to-date enables CALLAZA_BAZ.
                        // CALLAZA_m_AktualizujNePriradeneDoklady disables it again after each
                        // reload.
                        this.callaza_i_sDatumDo = this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted;

                        if (this.callaza_i_sDatumDo != "")
                        {   
                            this.CALLAZA_m_SwitchItemEnable("CALLAZA_BAZ", true);
                        }
                    }
                    break;
            }

            // Runs for every validated item, not only the two date fields, and also when
            // ItemChanged is false.
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        //------------
        //Events Click
        //------------

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MDOK":
                    {
                        this.CALLAZA_m_ModeOk();

                        CALLAZA.Base.Form.CALLAZA_Matrix clsMatrixDokladov = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                        // CALLAZA_m_LoadForm makes this matrix single-select, so index 0 is the
                        // one chosen document.
                        ArrayList aVybrane = clsMatrixDokladov.CALLAZA_m_GetSelectedRows();
                        if (aVybrane.Count > 0)
                        {
                            CALLAZA.Base.Form.CALLAZA_Matrix clsMatrixDokladovPolozky = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                            // The detail matrix is cleared only when a document is selected. A
                            // click that leaves no selection keeps the previous lines on screen.
                            clsMatrixDokladovPolozky.CALLAZA_m_Clear();

                            this.CALLAZA_p_SboForm.Freeze(true);

                            // Col3 is the same value that CALLAZA_m_ExistDokladPrePohyb checks and
                            // CALLAZA_m_PridajDokladPolozky stores as the document number. Col4 is
                            // the column mapped to U_CALLAZA_KT in the header insert.
                            string sCislo = clsMatrixDokladov.CALLAZA_m_GetCellValue("Col3", (int)aVybrane[0]);
                            string sKod = clsMatrixDokladov.CALLAZA_m_GetCellValue("Col4", (int)aVybrane[0]);

                            // For FDPDMV and FDPDMCV this select is set in the constructor. For
                            // the other five parents it holds the item template chosen by the last
                            // CALLAZA_OP or CALLAZA_ON reload, and it is empty before any reload.
                            string sSelect = this.callaza_i_sSelectPolozky.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(sCislo));
                            sSelect = sSelect.Replace("callaza_parameter2", CALLAZA_m_EscapeSql(sKod));

                            // Only these two parents get the toggle pair substituted. The other
                            // five choose between two separate item templates instead.
                            if (this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPDMV ||
                                this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPDMCV)
                            {
                                sSelect = sSelect.Replace("callaza_priradene", this.callaza_i_sPriradene);
                                sSelect = sSelect.Replace("callaza_nepriradene", this.callaza_i_sNepriradene);
                            }                            

                            clsMatrixDokladovPolozky.CALLAZA_m_SetMatrixFromDataSupply(sSelect);

                            // Currency code columns are added after the data is loaded, so they
                            // apply to the rows just filled.
                            this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", this.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);

                            clsMatrixDokladovPolozky.CALLAZA_m_SelectionModeAuto();
                            clsMatrixDokladovPolozky.CALLAZA_m_Update();

                            this.CALLAZA_p_SboForm.Freeze(false);
                        }

                        // Any document click disarms the add flag, so the user must click an item
                        // line of the new document before "1" writes anything.
                        this.callaza_i_bAdd = false;
                    }
    
                    break;
                case "CALLAZA_MDOKP":

                    // Only clicks with a positive row number arm the add. Clicks that report row 0
                    // leave the flag unchanged.
                    if (pVal.Row > 0)
			        {
				        this.callaza_i_bAdd = true;
			        }
			
			        break;
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        //-------------
        //Events Keboard
        //-------------

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "1":
                    // When the flag is false, pressing "1" writes nothing here and only the base
                    // handler runs.
                    if (this.callaza_i_bAdd)
                    {                        
                        ArrayList aPriradene = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetSelectedRows();
                        // CALLAZA_m_ExistDokladPrePohyb and CALLAZA_m_PridajDokladPolozky read
                        // selected row 0. This check keeps them from running with no document
                        // selected.
                        if (aPriradene.Count == 0)
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01"));
                            // The break only leaves the switch. The base handler still runs and
                            // sets BubbleEvent, so this branch shows the message but does not
                            // cancel the press itself.
                            break;
                        }
                        else
                        {
                            this.CALLAZA_m_HandlePridajDokladPolozky();
                        }
                    }
                    break;
                // The assigned documents are reloaded first, then the toggles are set for the
                // assigned view. The next document click therefore loads item lines with the
                // assigned fragment switched on.
                case "CALLAZA_OP":
                    this.callaza_i_bAdd = false;
                    this.CALLAZA_m_AktualizujPriradeneDoklady();
                    this.callaza_i_sNepriradene = "--";
                    this.callaza_i_sPriradene = "";
                    break;
                // The reverse of CALLAZA_OP: unassigned documents are reloaded and the toggles go
                // back to their starting state.
                case "CALLAZA_ON":
                    this.callaza_i_bAdd = false;
                    this.CALLAZA_m_AktualizujNePriradeneDoklady();
                    this.callaza_i_sNepriradene = "";
                    this.callaza_i_sPriradene = "--";
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Pressing CALLAZA_BAZ simulates a click on CALLAZA_ON. That runs the CALLAZA_ON
                // branch above, which reloads unassigned documents with the current date range and
                // disables CALLAZA_BAZ again.
                case "CALLAZA_BAZ":
                    this.CALLAZA_p_Items["CALLAZA_ON"].CALLAZA_m_Click();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }      

        //------------
        //Procedures
        //------------ 

        private static string CALLAZA_m_EscapeSql(string sValue)
        {
            // Doubles each single quote so a cell value can sit inside a quoted SQL literal. For
            // example, O'Neil becomes O''Neil. A null input is returned as null.
            return sValue == null ? sValue : sValue.Replace("'", "''");
        }

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Writes the localized text keyed "CALLAZA_m_LoadForm_01" into CALLAZA_ENAZ.
                this.CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                #region "DOKLAD K MAJETKU"

                // Only one parent field is ever set, by CALLAZA_m_SettingParentForms, so at most
                // one branch of this chain runs.
                if (this.CALLAZA_p_ParentFormFDPDMO != null)
                {
                    // The parent's PressedPridajDoklad flag is read and then reset to false. Only
                    // the first load after the parent sets it fills the header items and puts the
                    // movement id into the assigned select. When the flag is false,
                    // callaza_parameter1 stays unreplaced.
                    if (this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedPridajDoklad)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDPohyb;
                        this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDPohyb);
                    }
                }
                #endregion

                #region "DOKLAD K ZMENE MAJETKU"

                else if (this.CALLAZA_p_ParentFormFDPDMT != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedPridajDoklad)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_IDPohyb;
                        this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_IDPohyb);
                    }
                }
                #endregion

                #region "DOKLAD K PRISPEVKU MAJETKU"

                else if (this.CALLAZA_p_ParentFormFDPDMI != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedPridajDoklad)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_IDPohyb;
                        this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_IDPohyb);
                    }
                }
                #endregion

                #region "DOKLAD K ODPISU MAJETKU"

                else if (this.CALLAZA_p_ParentFormFDPDMD != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedPridajDoklad)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_IDPohyb;
                        this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_IDPohyb);
                    }
                }
                #endregion

                #region "DOKLAD K VYRADENIU MAJETKU"

                else if (this.CALLAZA_p_ParentFormFDPDMV != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedPridajDoklad)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_IDPohyb;
                        this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_IDPohyb);
                    }
                }
                #endregion

                #region "DOKLAD KOMPLETNEJ ZMENY MAJETKU"

                else if (this.CALLAZA_p_ParentFormFDPKMD != null)
                {
                    // For this parent only the asset item is filled, with no movement item. The
                    // asset id, not a movement id, is substituted into the assigned select.
                    if (this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_PressedPridajDoklad)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter", this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_IDMajetok);
                    }
                }
                #endregion

                #region "DOKLAD CENY OCENENIA OBSTARANIA"

                else if (this.CALLAZA_p_ParentFormFDPDMCV != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedPridajDoklad)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_IDPohyb;
                        this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_IDPohyb);
                    }
                }
                #endregion

                // When local and system currency differ and the EvidenciaSM setting is on, the
                // columns listed in callaza_i_aCols are switched with true and 80. Otherwise they
                // are switched with false and 0.
                if ((this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency) && this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, true, 80);
                }
                else
                {
                    this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, false, 0);
                }                

                this.CALLAZA_p_SboForm.PaneLevel = 1;
                
                // Copies the parent's date into the filter fields, so the first CALLAZA_ON reload
                // uses the one-day range set by CALLAZA_m_SettingParentForms.
                if(this.callaza_i_sDatumOd != "")
                {
                    this.CALLAZA_p_Items["CALLAZA_EDUOD"].CALLAZA_p_ValueConverted = this.callaza_i_sDatumOd;
                }

                if (this.callaza_i_sDatumDo != "")
                {
                    this.CALLAZA_p_Items["CALLAZA_EDUDO"].CALLAZA_p_ValueConverted = this.callaza_i_sDatumDo;
                }

                // Single selection makes index 0 of the selected rows the only document. The click
                // handler, the existence check and the insert all read just that one.
                this.CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Single;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Most branches follow the same path. If the existence check finds no earlier record, they
        /// insert, copy the ids back to the parent, refresh it and close this form. If it finds
        /// one, they show a localized message and keep the form open. FDPDMT, FDPDMI, FDPDMD and
        /// FDPDMCV also need at least one selected item line, and silently do nothing without one.
        /// FDPKMD skips the existence check.
        /// </summary>
        private void CALLAZA_m_HandlePridajDokladPolozky()
        {
            // Only the FDPDMCV branch passes this total on to the parent.
            decimal mSuma = 0;

            if (this.CALLAZA_p_ParentObject != null)
            {
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    #region "DOKLAD K MAJETKU"
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":
                        if (!this.CALLAZA_m_ExistDokladPrePohyb())
                        {
                            this.CALLAZA_m_PridajDokladPolozky();

                            // ForeignKeysItems[0] holds the movement id and [1] the asset id. That
                            // matches the U_CALLAZA_POH and U_CALLAZA_EM mappings in
                            // CALLAZA_m_PridajDokladPolozky.
                            this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDPohyb = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;

                            // Must come after CALLAZA_m_PridajDokladPolozky, which sets
                            // callaza_i_sCisloDokladu from Col3 of the selected document.
                            this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDDokladu = this.callaza_i_sCisloDokladu;

                            // The parent refreshes in this order: its document list, then its
                            // acquisition price with "P", then its own parent form. This form
                            // closes last.
                            this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_m_RefreshDoklady();
                            this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_m_RefreshCenaObstarania("P");
                            this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            this.CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                        }
                        break;
                    #endregion

                    #region "DOKLAD K ZMENE MAJETKU"
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
                        if (!this.CALLAZA_m_ExistDokladPrePohyb())
                        {
                            CALLAZA.Base.Form.CALLAZA_Matrix clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                            // Item lines are read from the detail matrix. Without a selected line
                            // this branch writes nothing and gives no message.
                            ArrayList aVybrane = clsMatrix.CALLAZA_m_GetSelectedRows();

                            if (aVybrane.Count > 0)
                            {
                                for (int j = 0; j < aVybrane.Count; j++)
                                {
                                    // The selected-row entries are turned into int through their
                                    // string form before reading Col19.
                                    string sOstatnaSuma = clsMatrix.CALLAZA_m_GetCellValueConverted("Col19", int.Parse(aVybrane[j].ToString()));
                                    mSuma = this.CALLAZA_m_ParseDecimal(sOstatnaSuma);
                                }

                                // A transaction is started only when none is open. An outer
                                // transaction already running is reused.
                                if (!this.CALLAZA_p_SboCompany.InTransaction)
                                {
                                    this.CALLAZA_p_SboCompany.StartTransaction();
                                }

                                this.CALLAZA_m_PridajDokladPolozky();

                                // After the insert, the parent receives the movement id from
                                // foreign key item 0 and the document number.
                                this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_IDPohyb = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                                this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_IDDokladu = this.callaza_i_sCisloDokladu;

                                this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_m_RefreshDoklady();                                
                                this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_m_RefreshSumaPohybu("P");
                                this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                this.CALLAZA_p_SboForm.Close();
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                        }
                        break;
                    #endregion

                    #region "DOKLAD K PRISPEVKU MAJETKU"
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":
                        // Same path as the FDPDMT branch, with the FDPDMI parent receiving the ids
                        // and refreshes.
                        if (!this.CALLAZA_m_ExistDokladPrePohyb())
                        {
                            CALLAZA.Base.Form.CALLAZA_Matrix clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                            ArrayList aVybrane = clsMatrix.CALLAZA_m_GetSelectedRows();

                            if (aVybrane.Count > 0)
                            {
                                for (int j = 0; j < aVybrane.Count; j++)
                                {
                                    string sOstatnaSuma = clsMatrix.CALLAZA_m_GetCellValueConverted("Col19", int.Parse(aVybrane[j].ToString()));
                                    mSuma = this.CALLAZA_m_ParseDecimal(sOstatnaSuma);
                                }

                                if (!this.CALLAZA_p_SboCompany.InTransaction)
                                {
                                    this.CALLAZA_p_SboCompany.StartTransaction();
                                }

                                this.CALLAZA_m_PridajDokladPolozky();

                                this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_IDPohyb = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                                this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_IDDokladu = this.callaza_i_sCisloDokladu;

                                this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_m_RefreshDoklady();                                
                                this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_m_RefreshSumaPohybu("P");
                                this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                this.CALLAZA_p_SboForm.Close();
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                        }
                        break;
                    #endregion

                    #region "DOKLAD K ODPISU MAJETKU"
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":
                        // Same path as the FDPDMT branch, with the FDPDMD parent receiving the ids
                        // and refreshes.
                        if (!this.CALLAZA_m_ExistDokladPrePohyb())
                        {
                            CALLAZA.Base.Form.CALLAZA_Matrix clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                            ArrayList aVybrane = clsMatrix.CALLAZA_m_GetSelectedRows();

                            if (aVybrane.Count > 0)
                            {
                                for (int j = 0; j < aVybrane.Count; j++)
                                {
                                    string sOstatnaSuma = clsMatrix.CALLAZA_m_GetCellValueConverted("Col19", int.Parse(aVybrane[j].ToString()));
                                    mSuma = this.CALLAZA_m_ParseDecimal(sOstatnaSuma);
                                }

                                if (!this.CALLAZA_p_SboCompany.InTransaction)
                                {
                                    this.CALLAZA_p_SboCompany.StartTransaction();
                                }

                                this.CALLAZA_m_PridajDokladPolozky();

                                this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_IDPohyb = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                                this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_IDDokladu = this.callaza_i_sCisloDokladu;

                                this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_m_RefreshDoklady();                                
                                this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_m_RefreshSumaPohybu("P");
                                this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                this.CALLAZA_p_SboForm.Close();
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                        }
                        break;
                    #endregion

                    #region "DOKLAD K VYRADENIU MAJETKU"
                    // This parent needs no item line selection and starts no transaction. It
                    // receives only the movement id, not the document number, and gets no sum
                    // refresh.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
                        if (!this.CALLAZA_m_ExistDokladPrePohyb())
                        {
                            this.CALLAZA_m_PridajDokladPolozky();

                            this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_IDPohyb = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;

                            this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_m_RefreshDoklady();
                            this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            this.CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                        }
                        break;
                    #endregion

                    #region "DOKLAD KOMPLETNEJ ZMENY MAJETKU"
                    // No existence check runs here, so each press of "1" with an armed flag
                    // inserts again. Only the parent's document list is refreshed. No ids are
                    // copied back.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPKMD":
                        this.CALLAZA_m_PridajDokladPolozky();

                        this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_m_RefreshDoklady();
                        this.CALLAZA_p_SboForm.Close();
                        break;
                    #endregion

                    #region "DOKLAD CENY OCENENIA OBSTARANIA"
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":
                        if (!this.CALLAZA_m_ExistDokladPrePohyb())
                        {
                            CALLAZA.Base.Form.CALLAZA_Matrix clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                            ArrayList aVybrane = clsMatrix.CALLAZA_m_GetSelectedRows();

                            if (aVybrane.Count > 0)
                            {
                                for (int j = 0; j < aVybrane.Count; j++)
                                {
                                    string sOstatnaSuma = clsMatrix.CALLAZA_m_GetCellValueConverted("Col19", int.Parse(aVybrane[j].ToString()));
                                    // Unlike the other branches, this one adds up the lines. For
                                    // example, two selected lines whose Col19 parse to 100.50 and
                                    // 20 give mSuma 120.50, which is checked against
                                    // CALLAZA_ESUMA.
                                    mSuma += this.CALLAZA_m_ParseDecimal(sOstatnaSuma);
                                }

                                // For FDPDMCV, the parent's value check on CALLAZA_ESUMA decides
                                // whether to insert. If it fails, nothing is written and the form
                                // stays open.
                                if (this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_m_KontrolaHodnoty("CALLAZA_ESUMA", mSuma))
                                {
                                    if (!this.CALLAZA_p_SboCompany.InTransaction)
                                    {   
                                        this.CALLAZA_p_SboCompany.StartTransaction();
                                    }

                                    this.CALLAZA_m_PridajDokladPolozky();

                                    this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_IDPohyb = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                                    this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_IDDokladu = this.callaza_i_sCisloDokladu;

                                    this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_m_RefreshDoklady();                                    
                                    this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_m_RefreshSumaPohybu("P");
                                    this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                    this.CALLAZA_p_SboForm.Close();
                                }
                            }
                        }
                        else
                        {
                            this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                        }
                        break;
                    #endregion
                }
            }
            // Runs on every path, including a rejected duplicate or a failed value check. The user
            // must click an item line again before the next attempt.
            this.callaza_i_bAdd = false;
        }

        /// <summary>
        /// Fills the verification select with the asset id from foreign key item 1, the movement id
        /// from item 0 and the escaped document number. It returns true when the first column of
        /// the first row is anything but "0". For example, "0" gives false and "2" gives true. An
        /// empty result gives false.
        /// </summary>
        private bool CALLAZA_m_ExistDokladPrePohyb()
        {
            bool bExist = false;

            string sSelect = this.callaza_i_sSelectOvereniePriradenychDokladov.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_Value);
            sSelect = sSelect.Replace("callaza_parameter2", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

            CALLAZA.Base.Form.CALLAZA_Matrix clsMatrixDokladov = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
            ArrayList aVybrane = clsMatrixDokladov.CALLAZA_m_GetSelectedRows();

            string sPoradoveCislo = clsMatrixDokladov.CALLAZA_m_GetCellValue("Col3", (int)aVybrane[0]);

            sSelect = sSelect.Replace("callaza_parameter3", CALLAZA_m_EscapeSql(sPoradoveCislo));

            CALLAZA.Base.DataSupply.CALLAZA_DataSupply clsDatasupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

            if (clsDatasupply.CALLAZA_p_Rows.Count > 0)
            {
                if (clsDatasupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                {
                    bExist = true;
                }
            }

            // The result is read into bExist before the data supply is disposed, so disposing does
            // not affect the return value.
            clsDatasupply.Dispose();

            return bExist;
        }

        /// <summary>
        /// Writes one header row for the selected document, then one row per selected item line.
        /// The two inserts are separate calls, so the header is written even when no item line is
        /// selected.
        /// </summary>
        private void CALLAZA_m_PridajDokladPolozky()
        {
            CALLAZA.Base.Form.CALLAZA_Matrix clsMatrixDokladov = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
            ArrayList aVybrane = clsMatrixDokladov.CALLAZA_m_GetSelectedRows();

            if (aVybrane.Count > 0)
            {
                // The number is kept in a field so callers can pass it to the parent as
                // CALLAZA_p_IDDokladu after the insert.
                this.callaza_i_sCisloDokladu = clsMatrixDokladov.CALLAZA_m_GetCellValue("Col3", (int)aVybrane[0]);

                #region "VLOZENIE RIADKA DOKLADU DO DB"

                // The business object's mapping is shared and reused for both inserts, so it is
                // cleared before each set of mappings is built.
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_ClearMapping();
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValuesPK("Col1", "U_CALLAZA_HD");
                // The asset id and, further down, the movement id are passed as explicit values of
                // type SQL rather than as plain column-to-field pairs.
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col2", "U_CALLAZA_EM", this.CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_Value, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.SQL);

                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col3", "U_CALLAZA_CD");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col4", "U_CALLAZA_KT");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col5", "U_CALLAZA_ND");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col6", "U_CALLAZA_DV");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col7", "U_CALLAZA_KD");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col8", "U_CALLAZA_MD");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col9", "U_CALLAZA_DPH");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col92", "U_CALLAZA_DPHSM");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col10", "U_CALLAZA_SUMA");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col102", "U_CALLAZA_SUMSM");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col11", "U_CALLAZA_MENA");
		        this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col22", "U_CALLAZA_POH", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.SQL);

                // Only the rows in aVybrane are inserted, so only the one selected document is
                // written.
                this.CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixToCompany(this.CALLAZA_p_SboForm, "CALLAZA_MDOK", this.callaza_i_sUserTableName, aVybrane, this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixOperation.INSERT);

                #endregion

                #region "VLOZENIE RIADKOV POLOZIEK DOKLADU DO DB"

                CALLAZA.Base.Form.CALLAZA_Matrix clsMatrixDokladovPolozky = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                ArrayList aVybranePolozky = clsMatrixDokladovPolozky.CALLAZA_m_GetSelectedRows();
                                
                // With no item lines selected, only the header row has been written.
                if (aVybranePolozky.Count > 0)
                {
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_ClearMapping();
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValuesPK("Col13", "U_CALLAZA_PD");
                    // The item key column receives the document number captured above, not a cell
                    // of the item matrix.
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col14", "U_CALLAZA_KT", this.callaza_i_sCisloDokladu, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.SQL);

                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col15", "U_CALLAZA_CPD");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col16", "U_CALLAZA_PPD");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col17", "U_CALLAZA_DV");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col18", "U_CALLAZA_JC");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col19", "U_CALLAZA_SS");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col192", "U_CALLAZA_SSSM");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col20", "U_CALLAZA_SPDH");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col21", "U_CALLAZA_UCET");

                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col23", "U_CALLAZA_EM", this.CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_Value, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.SQL);
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col24", "U_CALLAZA_POH", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.SQL);

                    // Item rows go into the foreign table, with the asset and movement ids passed
                    // as values like in the header insert.
                    this.CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixToCompany(this.CALLAZA_p_SboForm, "CALLAZA_MDOKP", this.callaza_i_sUserTableNameForeign, aVybranePolozky, this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixOperation.INSERT);
                }

                #endregion
            }
        }

        /// <summary>
        /// Reloads the document matrix with the assigned select that CALLAZA_m_LoadForm prepared.
        /// For the five parent kinds with two item templates, it also makes the assigned item
        /// template current for later document clicks.
        /// </summary>
        private void CALLAZA_m_AktualizujPriradeneDoklady()
        {
            this.CALLAZA_m_ModeOk();

            // An empty select means no known parent was found in the constructor. Nothing is
            // reloaded and the matrices keep their content.
            if (this.callaza_i_sSelectPriradeneDoklady != "")
            {
                if (this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPDMO ||
                    this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPKMD ||
                    this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPDMT ||
                    this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPDMI ||
                    this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPDMD)
                {
                    this.callaza_i_sSelectPolozky = this.callaza_i_sSelectPolozkyPriradene;
                }
                
                CALLAZA.Base.Form.CALLAZA_Matrix clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                CALLAZA.Base.Form.CALLAZA_Matrix clsMatrixDetail = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];

                this.CALLAZA_p_SboForm.Freeze(true);

                // The detail matrix is cleared together with the document matrix, so no item lines
                // of a document that is no longer listed stay on screen.
                clsMatrixDetail.CALLAZA_m_Clear();
                clsMatrix.CALLAZA_m_Clear();

                clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(this.callaza_i_sSelectPriradeneDoklady);                
                this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", this.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);

                clsMatrix.CALLAZA_m_Update();

                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Reloads the document matrix with unassigned documents for the current date range. For
        /// the five parent kinds with two item templates, it also makes the unassigned item
        /// template current.
        /// </summary>
        private void CALLAZA_m_AktualizujNePriradeneDoklady()
        {
            try
            {
                this.CALLAZA_m_ModeOk();

                if (this.callaza_i_sSelectNePriradeneDoklady != "")
                {
                    if (this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPDMO || 
                        this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPKMD ||
                        this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPDMT ||
                        this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPDMI ||
                        this.CALLAZA_p_ParentObject is CALLAZA.MAJETOK.CALLAZA_FDPDMD)
                    {
                        this.callaza_i_sSelectPolozky = this.callaza_i_sSelectPolozkyNePriradene;
                    }

                    CALLAZA.Base.Form.CALLAZA_Matrix clsMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                    CALLAZA.Base.Form.CALLAZA_Matrix clsMatrixDetail = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                    
                    // A localized loading notice stays in the status bar until the finally block
                    // clears it.
                    this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
  
                    clsMatrixDetail.CALLAZA_m_Clear(); 
                    clsMatrix.CALLAZA_m_Clear();

                    this.CALLAZA_p_SboForm.Freeze(true);

                    // The date placeholders are replaced in a local copy on every call. The stored
                    // template keeps them for the next reload with new dates.
                    string sSelect = this.callaza_i_sSelectNePriradeneDoklady.Replace("callaza_parameter4", CALLAZA_m_EscapeSql(this.callaza_i_sDatumOd));
                    sSelect = sSelect.Replace("callaza_parameter5", CALLAZA_m_EscapeSql(this.callaza_i_sDatumDo));

                    clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(sSelect);
                    // Disabled after every reload. Validating a non-empty date in CALLAZA_EDUOD or
                    // CALLAZA_EDUDO enables it again.
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_BAZ", false);   

                    this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", this.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);
                    clsMatrix.CALLAZA_m_Update();
                }
            }
            catch (Exception exc)
            {
                // Errors from the reload are shown as a message prefixed with the form and method
                // name and are not rethrown.
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujNePriradeneDoklady: " + exc.Message);
            }
            finally
            {
                // Runs on every path, so the form is unfrozen and the status text cleared even
                // after an error.
                this.CALLAZA_p_SboForm.Freeze(false); 
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", SAPbouiCOM.BoMessageTime.bmt_Short, SAPbouiCOM.BoStatusBarMessageType.smt_None);
            }
        }
    }
}
