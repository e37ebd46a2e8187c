/*
 * Lets the user pick a document row and some of its item rows in a child dialog, then writes them
 * into the CALLAZA_MHD and CALLAZA_MPD user tables, tagged with the dialog's two foreign key
 * values. The constructor looks at the parent object's runtime type and keeps a typed reference to
 * it. It also copies one date from that parent into both date bounds and loads the matching SQL
 * templates from the XML source by index. The CALLAZA_OP and CALLAZA_ON buttons refill the
 * CALLAZA_MDOK matrix from the PriradeneDoklady or NePriradeneDoklady select, and a click on a
 * document row fills CALLAZA_MDOKP with that document's items. Button "1" checks for an existing
 * link, saves, refreshes the parent forms and closes. Before each query runs, placeholders named
 * callaza_parameterN and two marker words are replaced in the templates, with single quotes
 * doubled.
 */
namespace CALLAZA.MAJETOK
{
    using CALLAZA.Base.Form;
    using SAPbouiCOM;
    using System;
    using System.Collections;

    /// <summary>
    /// Each overridden event handler here does its own work first and calls the base version last,
    /// so its changes are in place before the default handling runs.
    /// </summary>
    public class CALLAZA_FZDOK : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Set to true by a click on a data row of CALLAZA_MDOKP. Reset to false by a click on
        /// CALLAZA_MDOK, by either refresh button (CALLAZA_OP, CALLAZA_ON) and at the end of every
        /// save attempt.
        /// </summary>
        private bool callaza_i_bAdd;
        /// <summary>
        /// Both values are read once from the add-on in the constructor and passed on to
        /// CALLAZA_m_PridajKodMenyColumns each time a matrix is refilled.
        /// </summary>
        private bool callaza_i_bDisplayCurrencyontheRight;
        private int callaza_i_iAccuracy;
        /// <summary>
        /// CALLAZA_m_SettingParentForms sets at most one of these parent references, chosen by the
        /// parent object's type, and the rest stay null. CALLAZA_m_LoadForm finds the parent by
        /// testing them for null in turn.
        /// </summary>
        private CALLAZA_FDPDMO callaza_i_clsFDPDMO;
        private CALLAZA_FDPDMT callaza_i_clsFDPDMT;
        private CALLAZA_FDPDMI callaza_i_clsFDPDMI;
        private CALLAZA_FDPDMD callaza_i_clsFDPDMD;
        private CALLAZA_FDPDMV callaza_i_clsFDPDMV;
        private CALLAZA_FDPKMD callaza_i_clsFDPKMD;
        private CALLAZA_FDPDMCV callaza_i_clsFDPDMCV;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Target table for the document rows from CALLAZA_MDOK; the next field names the table
        /// that takes the item rows from CALLAZA_MDOKP.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_MHD";
        private string callaza_i_sUserTableNameForeign = "CALLAZA_MPD";
        /// <summary>
        /// Document number of the last save, taken from Col3 of the first selected CALLAZA_MDOK
        /// row. After writing it is handed to the parent as CALLAZA_p_IDDokladu.
        /// </summary>
        private string callaza_i_sCisloDokladu = "";
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Marker values substituted into the FDPDMV and FDPDMCV item select. The initial pair
        /// (empty here, "--" below) equals the state the CALLAZA_ON button sets.
        /// </summary>
        private string callaza_i_sNepriradene = "";
        private string callaza_i_sPriradene = "--";
        /// <summary>
        /// Column table shared by the column-visibility and currency-code helpers, and always
        /// passed by reference. Each row holds a matrix ID, two column IDs, "S" and an empty
        /// string. Col92, Col102 and Col192 are the same columns that the save mappings send to
        /// U_CALLAZA_DPHSM, U_CALLAZA_SUMSM and U_CALLAZA_SSSM.
        /// </summary>
        private string[,] callaza_i_aCols = new string[,] { { "CALLAZA_MDOK", "Col92", "Col93", "S", "" }, { "CALLAZA_MDOK", "Col102", "Col103", "S", "" }, { "CALLAZA_MDOKP", "Col192", "Col193", "S", "" }, { "CALLAZA_MDOK", "Col253", "Col253", "S", "" } };
        /// <summary>
        /// Date bounds substituted for callaza_parameter4 and callaza_parameter5 in the
        /// NePriradeneDoklady select. They are seeded from the parent and updated when
        /// CALLAZA_EDUOD or CALLAZA_EDUDO is validated with a change.
        /// </summary>
        private string callaza_i_sDatumOd = "";
        private string callaza_i_sDatumDo = "";
        /// <summary>
        /// SQL templates read from the XML source. They stay empty when the parent type is none of
        /// the handled ones, and the refresh methods then do nothing. When the parent's flag is
        /// set, CALLAZA_m_LoadForm rewrites the PriradeneDoklady template in place. The
        /// NePriradeneDoklady template keeps its date placeholders and is copied on each refresh.
        /// </summary>
        private string callaza_i_sSelectPriradeneDoklady = "";
        private string callaza_i_sSelectNePriradeneDoklady = "";
        private string callaza_i_sSelectOvereniePriradenychDokladov = "";
        /// <summary>
        /// Item select run when a document row is clicked. For FDPDMV and FDPDMCV it is loaded
        /// directly. For the other parents it stays empty until CALLAZA_OP or CALLAZA_ON copies one
        /// of the two variants below into it.
        /// </summary>
        private string callaza_i_sSelectPolozky = "";
        private string callaza_i_sSelectPolozkyPriradene = "";
        private string callaza_i_sSelectPolozkyNePriradene = "";

        public CALLAZA_FZDOK(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // The add-on must be stored first, because CALLAZA_p_Bussiness and CALLAZA_p_AddOn
            // read through this field in the calls that follow.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The parent references must be set before the selects are loaded. The FDPDMO and
            // FDPKMD branches of CALLAZA_m_SettingFormSelects read CALLAZA_p_IDMajetok through
            // these references.
            this.CALLAZA_m_SettingParentForms();
            this.CALLAZA_m_SettingFormSelects();
            // Display side and accuracy are read once here, so later changes to these add-on
            // settings do not reach an already open form.
            this.callaza_i_bDisplayCurrencyontheRight = this.CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            this.callaza_i_iAccuracy = this.CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for
        /// example, a'b becomes a''b. Null is returned unchanged, and String.Replace with a null
        /// replacement removes the placeholder instead of inserting text.
        /// </summary>
        private string CALLAZA_m_SqlValue(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Picks the parent by its full type name, stores it in the matching typed field and seeds
        /// both date bounds with the same value read from it. FDPDMO uses CALLAZA_EDOM; FDPDMT,
        /// FDPDMI and FDPDMD use CALLAZA_EDPOH; FDPDMV and FDPDMCV use CALLAZA_EDVM; FDPKMD uses
        /// CALLAZA_p_DatumObstarania. Any other type leaves all references null and both dates
        /// empty.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (base.CALLAZA_p_ParentObject != null)
            {
                string fullName = base.CALLAZA_p_ParentObject.GetType().FullName;
                if (fullName != null)
                {
                    if (!(fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMO"))
                    {
                        if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMT")
                        {
                            // The typed field is assigned before the next lines, which read the
                            // parent back through the property that returns this field.
                            this.callaza_i_clsFDPDMT = (CALLAZA_FDPDMT)base.CALLAZA_p_ParentObject;
                            this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                            this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                            return;
                        }
                        else
                        {
                            if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMI")
                            {
                                this.callaza_i_clsFDPDMI = (CALLAZA_FDPDMI)base.CALLAZA_p_ParentObject;
                                this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                                this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                                return;
                            }
                            else
                            {
                                if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMD")
                                {
                                    this.callaza_i_clsFDPDMD = (CALLAZA_FDPDMD)base.CALLAZA_p_ParentObject;
                                    this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                                    this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
                                    return;
                                }
                                else
                                {
                                    if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMV")
                                    {
                                        this.callaza_i_clsFDPDMV = (CALLAZA_FDPDMV)base.CALLAZA_p_ParentObject;
                                        this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted;
                                        this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted;
                                        return;
                                    }
                                    else
                                    {
                                        if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPKMD")
                                        {
                                            this.callaza_i_clsFDPKMD = (CALLAZA_FDPKMD)base.CALLAZA_p_ParentObject;
                                            this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_DatumObstarania;
                                            this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_DatumObstarania;
                                            return;
                                        }
                                        else
                                        {
                                            if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMCV")
                                            {
                                                this.callaza_i_clsFDPDMCV = (CALLAZA_FDPDMCV)base.CALLAZA_p_ParentObject;
                                                this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted;
                                                this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted;
                                                return;
                                            }
                                            else
                                            {
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        this.callaza_i_clsFDPDMO = (CALLAZA_FDPDMO)base.CALLAZA_p_ParentObject;
                        this.callaza_i_sDatumOd = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
                        this.callaza_i_sDatumDo = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Loads select templates by their index in the XML source named by
        /// CALLAZA_p_SqlSourceFileName. FDPDMT, FDPDMI and FDPDMD share one index set, and FDPDMV
        /// and FDPDMCV share another. A parent type that matches no branch gets no document or item
        /// selects.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (base.CALLAZA_p_ParentObject != null)
            {
                string fullName = base.CALLAZA_p_ParentObject.GetType().FullName;
                if (fullName != null)
                {
                    if (!(fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMO"))
                    {
                        if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMT" || fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMI" || fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMD")
                        {
                            this.callaza_i_sSelectPriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
                            this.callaza_i_sSelectNePriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
                            this.callaza_i_sSelectPolozkyPriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 14);
                            this.callaza_i_sSelectPolozkyNePriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 15);
                        }
                        else
                        {
                            if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMV")
                            {
                                this.callaza_i_sSelectPriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);
                                this.callaza_i_sSelectNePriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
                                // These two parents use one item select that carries both marker
                                // words, instead of separate PolozkyPriradene and
                                // PolozkyNePriradene variants.
                                this.callaza_i_sSelectPolozky = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 11);
                            }
                            else
                            {
                                if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPKMD")
                                {
                                    this.callaza_i_sSelectPriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 13);
                                    this.callaza_i_sSelectNePriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 12);
                                    // callaza_parameter6 is filled once here with the parent's
                                    // CALLAZA_p_IDMajetok, so the stored template afterwards keeps
                                    // only its date placeholders.
                                    this.callaza_i_sSelectNePriradeneDoklady = this.callaza_i_sSelectNePriradeneDoklady.Replace("callaza_parameter6", this.CALLAZA_m_SqlValue(this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_IDMajetok));
                                    this.callaza_i_sSelectPolozkyPriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 14);
                                    this.callaza_i_sSelectPolozkyNePriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 15);
                                }
                                else
                                {
                                    if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMCV")
                                    {
                                        this.callaza_i_sSelectPriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);
                                        this.callaza_i_sSelectNePriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
                                        this.callaza_i_sSelectPolozky = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 11);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // FDPDMO uses its own index set and, like FDPKMD, gets callaza_parameter6
                        // of its NePriradeneDoklady select replaced right away.
                        this.callaza_i_sSelectPriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
                        this.callaza_i_sSelectNePriradeneDoklady = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                        this.callaza_i_sSelectNePriradeneDoklady = this.callaza_i_sSelectNePriradeneDoklady.Replace("callaza_parameter6", this.CALLAZA_m_SqlValue(this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDMajetok));
                        this.callaza_i_sSelectPolozkyPriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 14);
                        this.callaza_i_sSelectPolozkyNePriradene = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 15);
                    }
                }
                // Read by CALLAZA_m_ExistDokladPrePohyb before a save. It is loaded for every
                // non-null parent, including a type that matched no branch above.
                this.callaza_i_sSelectOvereniePriradenychDokladov = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
            }
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public CALLAZA_FDPDMO CALLAZA_p_ParentFormFDPDMO
        {
            get
            {
                return this.callaza_i_clsFDPDMO;
            }
        }

        public CALLAZA_FDPDMT CALLAZA_p_ParentFormFDPDMT
        {
            get
            {
                return this.callaza_i_clsFDPDMT;
            }
        }

        public CALLAZA_FDPDMI CALLAZA_p_ParentFormFDPDMI
        {
            get
            {
                return this.callaza_i_clsFDPDMI;
            }
        }

        public CALLAZA_FDPDMD CALLAZA_p_ParentFormFDPDMD
        {
            get
            {
                return this.callaza_i_clsFDPDMD;
            }
        }

        public CALLAZA_FDPDMV CALLAZA_p_ParentFormFDPDMV
        {
            get
            {
                return this.callaza_i_clsFDPDMV;
            }
        }

        public CALLAZA_FDPDMCV CALLAZA_p_ParentFormFDPDMCV
        {
            get
            {
                return this.callaza_i_clsFDPDMCV;
            }
        }

        public CALLAZA_FDPKMD CALLAZA_p_ParentFormFDPKMD
        {
            get
            {
                return this.callaza_i_clsFDPKMD;
            }
        }

        /// <summary>
        /// The form is filled from the parent before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Records a changed date bound and enables CALLAZA_BAZ so the list can be reloaded with
        /// it. Every validated item is then flagged as changed before the base handler runs.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_EDUOD":
                    if (pVal.ItemChanged)
                    {
                        // The converted value, not the displayed text, is what
                        // CALLAZA_m_AktualizujNePriradeneDoklady later substitutes into the
                        // select.
                        this.callaza_i_sDatumOd = base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted;
                        // In both cases the button is enabled only when the upper bound is
                        // non-empty. Editing CALLAZA_EDUOD therefore leaves the button as it is
                        // while CALLAZA_EDUDO is still empty.
                        if (this.callaza_i_sDatumDo != "")
                        {
                            base.CALLAZA_m_SwitchItemEnable("CALLAZA_BAZ", true);
                        }
                    }
                    break;
                case "CALLAZA_EDUDO":
                    if (pVal.ItemChanged)
                    {
                        this.callaza_i_sDatumDo = base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted;
                        if (this.callaza_i_sDatumDo != "")
                        {
                            base.CALLAZA_m_SwitchItemEnable("CALLAZA_BAZ", true);
                        }
                    }
                    break;
            }
            // Runs for any validated item, not just the two date fields handled above.
            base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// A click on CALLAZA_MDOK reloads CALLAZA_MDOKP with the items of the first selected
        /// document. A click on a CALLAZA_MDOKP data row sets callaza_i_bAdd.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string itemUID = pVal.ItemUID;
            if (itemUID == "CALLAZA_MDOK")
            {
                base.CALLAZA_m_ModeOk();
                CALLAZA_Matrix clsMaster = base.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                ArrayList selectedRows = clsMaster.CALLAZA_m_GetSelectedRows();
                // With no selected row the item matrix keeps its previous content, but
                // callaza_i_bAdd is still reset.
                if (selectedRows.Count > 0)
                {
                    CALLAZA_Matrix clsDetail = base.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                    // Cleared before the form is frozen and filled, so rows of the previously
                    // clicked document never mix with the new ones.
                    clsDetail.CALLAZA_m_Clear();
                    base.CALLAZA_p_SboForm.Freeze(true);
                    // Col3 and Col4 of the first selected row fill callaza_parameter1 and
                    // callaza_parameter2; any further selected rows are ignored here.
                    string documentNumber = clsMaster.CALLAZA_m_GetCellValue("Col3", (int)selectedRows[0]);
                    string documentCode = clsMaster.CALLAZA_m_GetCellValue("Col4", (int)selectedRows[0]);
                    string sqlSelect = this.callaza_i_sSelectPolozky.Replace("callaza_parameter1", this.CALLAZA_m_SqlValue(documentNumber));
                    sqlSelect = sqlSelect.Replace("callaza_parameter2", this.CALLAZA_m_SqlValue(documentCode));
                    // Only the FDPDMV and FDPDMCV item selects contain the assigned and unassigned
                    // markers; each is replaced by either an empty string or "--", switched by the
                    // CALLAZA_OP and CALLAZA_ON buttons.
                    if ((base.CALLAZA_p_ParentObject is CALLAZA_FDPDMV) || (base.CALLAZA_p_ParentObject is CALLAZA_FDPDMCV))
                    {
                        sqlSelect = sqlSelect.Replace("callaza_priradene", this.callaza_i_sPriradene);
                        sqlSelect = sqlSelect.Replace("callaza_nepriradene", this.callaza_i_sNepriradene);
                    }
                    clsDetail.CALLAZA_m_SetMatrixFromDataSupply(sqlSelect);
                    // The currency code columns listed in callaza_i_aCols are rebuilt after each
                    // fill, because the fill replaces the matrix content.
                    this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", base.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);
                    // Item rows become selectable, and the save code reads that selection through
                    // CALLAZA_m_GetSelectedRows.
                    clsDetail.CALLAZA_m_SelectionModeAuto();
                    clsDetail.CALLAZA_m_Update();
                    base.CALLAZA_p_SboForm.Freeze(false);
                }
                this.callaza_i_bAdd = false;
            }
            else if (itemUID == "CALLAZA_MDOKP")
            {
                // Row 0 is excluded, so only clicks with a positive row index set the flag.
                if (pVal.Row > 0)
                {
                    this.callaza_i_bAdd = true;
                }
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Button "1" saves the selected rows. CALLAZA_OP and CALLAZA_ON reload the document list
        /// and set the marker pair that the next item query on a row click will use.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string itemUID = pVal.ItemUID;
            if (itemUID != null)
            {
                if (itemUID == "1")
                {
                    // When no document row is selected, a message is shown and nothing is saved.
                    if (base.CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetSelectedRows().Count == 0)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE_01"), 1, "", "", "");
                    }
                    else
                    {
                        // Only reached with at least one CALLAZA_MDOK row selected.
                        // CALLAZA_m_ExistDokladPrePohyb needs this, because it reads index 0 of
                        // the selection without checking.
                        this.CALLAZA_m_HandlePridajDokladPolozky();
                    }
                }
                else if (itemUID == "CALLAZA_OP")
                {
                    this.callaza_i_bAdd = false;
                    // The list is reloaded before the markers change, and the markers take effect
                    // at the next document row click. Because "--" starts a SQL line comment, the
                    // text after the callaza_nepriradene marker up to the end of its line is
                    // disabled. The callaza_priradene text stays active.
                    this.CALLAZA_m_AktualizujPriradeneDoklady();
                    this.callaza_i_sNepriradene = "--";
                    this.callaza_i_sPriradene = "";
                }
                else if (itemUID == "CALLAZA_ON")
                {
                    this.callaza_i_bAdd = false;
                    // The reverse of the CALLAZA_OP case: text after callaza_priradene becomes a
                    // SQL comment, and the callaza_nepriradene text stays active in the item
                    // select.
                    this.CALLAZA_m_AktualizujNePriradeneDoklady();
                    this.callaza_i_sNepriradene = "";
                    this.callaza_i_sPriradene = "--";
                }
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// A press on CALLAZA_BAZ is forwarded, after SBO has handled it, as a click on CALLAZA_ON.
        /// The NePriradeneDoklady list then reloads with the current date bounds, and the markers
        /// move to the CALLAZA_ON state.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string itemUID = pVal.ItemUID;
            if (itemUID == "CALLAZA_BAZ")
            {
                base.CALLAZA_p_Items["CALLAZA_ON"].CALLAZA_m_Click();
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Fills the form from the parent in this order: a label text, the two key fields and the
        /// PriradeneDoklady select, then column visibility, pane, date fields and matrix selection
        /// mode.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // CALLAZA_ENAZ gets a language-dependent text, looked up by add-on code, form name
                // and key.
                base.CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");
                // Only the first non-null parent reference is used, and only when its
                // CALLAZA_p_PressedPridajDoklad flag is set. The flag is cleared here, so the
                // values are taken once per press. Without the flag, CALLAZA_EPOH and CALLAZA_EEM
                // keep their values and the template keeps callaza_parameter1.
                if (this.CALLAZA_p_ParentFormFDPDMO != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedPridajDoklad)
                    {
                        base.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDPohyb;
                        base.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedPridajDoklad = false;
                        // The stored template itself is rewritten, so every later reload by
                        // CALLAZA_OP reuses the substituted text without going back to the parent.
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_m_SqlValue(this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDPohyb));
                    }
                }
                else if (this.CALLAZA_p_ParentFormFDPDMT != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedPridajDoklad)
                    {
                        base.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_IDPohyb;
                        base.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_m_SqlValue(this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_IDPohyb));
                    }
                }
                else if (this.CALLAZA_p_ParentFormFDPDMI != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedPridajDoklad)
                    {
                        base.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_IDPohyb;
                        base.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_m_SqlValue(this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_IDPohyb));
                    }
                }
                else if (this.CALLAZA_p_ParentFormFDPDMD != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedPridajDoklad)
                    {
                        base.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_IDPohyb;
                        base.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_m_SqlValue(this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_IDPohyb));
                    }
                }
                else if (this.CALLAZA_p_ParentFormFDPDMV != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedPridajDoklad)
                    {
                        base.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_IDPohyb;
                        base.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_m_SqlValue(this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_IDPohyb));
                    }
                }
                else if (this.CALLAZA_p_ParentFormFDPKMD != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_PressedPridajDoklad)
                    {
                        // This parent supplies no CALLAZA_p_IDPohyb, so CALLAZA_EPOH is left
                        // untouched. The replacement below targets the bare prefix
                        // callaza_parameter, which matches every placeholder beginning with it.
                        base.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_IDMajetok;
                        this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_PressedPridajDoklad = false;
                        this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter", this.CALLAZA_m_SqlValue(this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_p_IDMajetok));
                    }
                }
                else if ((this.CALLAZA_p_ParentFormFDPDMCV != null) && this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedPridajDoklad)
                {
                    base.CALLAZA_p_Items["CALLAZA_EPOH"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_IDPohyb;
                    base.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_IDMajetok;
                    this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedPridajDoklad = false;
                    this.callaza_i_sSelectPriradeneDoklady = this.callaza_i_sSelectPriradeneDoklady.Replace("callaza_parameter1", this.CALLAZA_m_SqlValue(this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_IDPohyb));
                }
                // The columns listed in callaza_i_aCols are shown only when the local and system
                // currencies differ and CALLAZA_p_EnableEvidenciaSM is on; otherwise they are
                // hidden.
                if ((this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency) && this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(base.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, true, 80);
                }
                else
                {
                    this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(base.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, false, 0);
                }
                base.CALLAZA_p_SboForm.PaneLevel = 1;
                // Empty date bounds are not written, so the date fields keep their defaults when
                // the parent gave no date.
                if (this.callaza_i_sDatumOd != "")
                {
                    base.CALLAZA_p_Items["CALLAZA_EDUOD"].CALLAZA_p_ValueConverted = this.callaza_i_sDatumOd;
                }
                if (this.callaza_i_sDatumDo != "")
                {
                    base.CALLAZA_p_Items["CALLAZA_EDUDO"].CALLAZA_p_ValueConverted = this.callaza_i_sDatumDo;
                }
                // Rows of the document matrix become selectable by click. The item load, the
                // existence check and the save all read that selection.
                base.CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.SelectionMode = BoMatrixSelect.ms_Auto;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Dispatches on the parent type, and every branch except FDPKMD first asks
        /// CALLAZA_m_ExistDokladPrePohyb. When a link already exists, the _01 message is shown
        /// instead of saving. FDPDMT, FDPDMI, FDPDMD and FDPDMCV also need at least one selected
        /// item row and begin a transaction. callaza_i_bAdd is cleared at the end, whichever branch
        /// ran.
        /// </summary>
        private void CALLAZA_m_HandlePridajDokladPolozky()
        {
            string itemAmount = "";
            decimal itemsSum = 0m;
            if (base.CALLAZA_p_ParentObject != null)
            {
                string fullName = base.CALLAZA_p_ParentObject.GetType().FullName;
                if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMO")
                {
                    if (!this.CALLAZA_m_ExistDokladPrePohyb())
                    {
                        this.CALLAZA_m_PridajDokladPolozky();
                        // Foreign key item 0 is the value written to U_CALLAZA_POH, and
                        // callaza_i_sCisloDokladu is set during the write. These assignments must
                        // therefore follow CALLAZA_m_PridajDokladPolozky.
                        this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDPohyb = base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                        this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_IDDokladu = this.callaza_i_sCisloDokladu;
                        this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_m_RefreshDoklady();
                        this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_m_RefreshCenaObstarania("P");
                        // The parent's own CALLAZA_p_ParentFormFDPDM is refreshed too, and closing
                        // this form is the last step of the branch.
                        this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        base.CALLAZA_p_SboForm.Close();
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMT")
                {
                    if (!this.CALLAZA_m_ExistDokladPrePohyb())
                    {
                        CALLAZA_Matrix clsDetail = base.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                        ArrayList selectedItems = clsDetail.CALLAZA_m_GetSelectedRows();
                        // With no item row selected, nothing is written and the form stays open,
                        // with no message shown.
                        if (selectedItems.Count > 0)
                        {
                            // Sums the converted Col19 text of each selected item row. The row
                            // indexes come back as objects and are turned into int through their
                            // string form.
                            for (int i = 0; i < selectedItems.Count; i++)
                            {
                                itemAmount = clsDetail.CALLAZA_m_GetCellValueConverted("Col19", int.Parse(selectedItems[i].ToString()));
                                itemsSum += base.CALLAZA_m_ParseDecimal(itemAmount);
                            }
                            // A transaction is begun only if the company connection has none open,
                            // so one started earlier is reused rather than begun twice.
                            if (!base.CALLAZA_p_SboCompany.InTransaction)
                            {
                                base.CALLAZA_p_SboCompany.StartTransaction();
                            }
                            this.CALLAZA_m_PridajDokladPolozky();
                            this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_IDPohyb = base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                            this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_IDDokladu = this.callaza_i_sCisloDokladu;
                            this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_m_RefreshDoklady();
                            this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_m_RefreshSumaPohybu("P");
                            this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            base.CALLAZA_p_SboForm.Close();
                        }
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMI")
                {
                    if (!this.CALLAZA_m_ExistDokladPrePohyb())
                    {
                        CALLAZA_Matrix clsDetail = base.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                        ArrayList selectedItems = clsDetail.CALLAZA_m_GetSelectedRows();
                        if (selectedItems.Count > 0)
                        {
                            for (int i = 0; i < selectedItems.Count; i++)
                            {
                                itemAmount = clsDetail.CALLAZA_m_GetCellValueConverted("Col19", int.Parse(selectedItems[i].ToString()));
                                itemsSum += base.CALLAZA_m_ParseDecimal(itemAmount);
                            }
                            if (!base.CALLAZA_p_SboCompany.InTransaction)
                            {
                                base.CALLAZA_p_SboCompany.StartTransaction();
                            }
                            this.CALLAZA_m_PridajDokladPolozky();
                            this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_IDPohyb = base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                            this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_IDDokladu = this.callaza_i_sCisloDokladu;
                            this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_m_RefreshDoklady();
                            this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_m_RefreshSumaPohybu("P");
                            this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            base.CALLAZA_p_SboForm.Close();
                        }
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMD")
                {
                    if (!this.CALLAZA_m_ExistDokladPrePohyb())
                    {
                        CALLAZA_Matrix clsDetail = base.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                        ArrayList selectedItems = clsDetail.CALLAZA_m_GetSelectedRows();
                        if (selectedItems.Count > 0)
                        {
                            for (int i = 0; i < selectedItems.Count; i++)
                            {
                                itemAmount = clsDetail.CALLAZA_m_GetCellValueConverted("Col19", int.Parse(selectedItems[i].ToString()));
                                itemsSum += base.CALLAZA_m_ParseDecimal(itemAmount);
                            }
                            if (!base.CALLAZA_p_SboCompany.InTransaction)
                            {
                                base.CALLAZA_p_SboCompany.StartTransaction();
                            }
                            this.CALLAZA_m_PridajDokladPolozky();
                            this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_IDPohyb = base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                            this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_IDDokladu = this.callaza_i_sCisloDokladu;
                            this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_m_RefreshDoklady();
                            this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_m_RefreshSumaPohybu("P");
                            this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            base.CALLAZA_p_SboForm.Close();
                        }
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMV")
                {
                    // FDPDMV needs no item selection and no transaction, and passes only
                    // CALLAZA_p_IDPohyb back before refreshing.
                    if (!this.CALLAZA_m_ExistDokladPrePohyb())
                    {
                        this.CALLAZA_m_PridajDokladPolozky();
                        this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_IDPohyb = base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                        this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_m_RefreshDoklady();
                        this.CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        base.CALLAZA_p_SboForm.Close();
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPKMD")
                {
                    // FDPKMD skips the existence check and the item-selection requirement. It
                    // writes, refreshes only the parent's document list and closes, without
                    // passing keys back.
                    this.CALLAZA_m_PridajDokladPolozky();
                    this.CALLAZA_p_ParentFormFDPKMD.CALLAZA_m_RefreshDoklady();
                    base.CALLAZA_p_SboForm.Close();
                }
                else if (fullName == "CALLAZA.MAJETOK.CALLAZA_FDPDMCV")
                {
                    if (!this.CALLAZA_m_ExistDokladPrePohyb())
                    {
                        CALLAZA_Matrix clsDetail = base.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                        ArrayList selectedItems = clsDetail.CALLAZA_m_GetSelectedRows();
                        if (selectedItems.Count > 0)
                        {
                            // Example: selected rows 2 and 5 with Col19 values 100.50 and 20.00
                            // give itemsSum 120.50, which the parent's check below receives.
                            for (int i = 0; i < selectedItems.Count; i++)
                            {
                                itemAmount = clsDetail.CALLAZA_m_GetCellValueConverted("Col19", int.Parse(selectedItems[i].ToString()));
                                itemsSum += base.CALLAZA_m_ParseDecimal(itemAmount);
                            }
                            // Saving goes ahead only if the parent accepts the summed item amount
                            // for its CALLAZA_ESUMA field; otherwise nothing is written and the
                            // form stays open.
                            if (this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_m_KontrolaHodnoty("CALLAZA_ESUMA", itemsSum))
                            {
                                if (!base.CALLAZA_p_SboCompany.InTransaction)
                                {
                                    base.CALLAZA_p_SboCompany.StartTransaction();
                                }
                                this.CALLAZA_m_PridajDokladPolozky();
                                this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_IDPohyb = base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                                this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_IDDokladu = this.callaza_i_sCisloDokladu;
                                this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_m_RefreshDoklady();
                                this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_m_RefreshSumaPohybu("P");
                                this.CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                base.CALLAZA_p_SboForm.Close();
                            }
                        }
                    }
                    else
                    {
                        this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandlePridajDokladPolozky_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
            }
            // Reset after every attempt, whether or not anything was saved.
            this.callaza_i_bAdd = false;
        }

        /// <summary>
        /// Returns true when the verification select reports a non-zero first value for the two
        /// foreign key values and the document number in Col3 of the first selected CALLAZA_MDOK
        /// row. Example: a first cell of "0", or no rows at all, gives false, while "1" gives true.
        /// A row must be selected beforehand.
        /// </summary>
        private bool CALLAZA_m_ExistDokladPrePohyb()
        {
            bool exists = false;
            // Foreign key item 1 fills callaza_parameter1 and item 0 fills callaza_parameter2.
            // These are the same values the save writes to U_CALLAZA_EM and U_CALLAZA_POH.
            string sqlSelectFromSelect = this.callaza_i_sSelectOvereniePriradenychDokladov.Replace("callaza_parameter1", this.CALLAZA_m_SqlValue(base.CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_Value));
            sqlSelectFromSelect = sqlSelectFromSelect.Replace("callaza_parameter2", this.CALLAZA_m_SqlValue(base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
            CALLAZA_Matrix clsMaster = base.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
            ArrayList selectedRows = clsMaster.CALLAZA_m_GetSelectedRows();
            string documentNumber = clsMaster.CALLAZA_m_GetCellValue("Col3", (int)selectedRows[0]);
            sqlSelectFromSelect = sqlSelectFromSelect.Replace("callaza_parameter3", this.CALLAZA_m_SqlValue(documentNumber));
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply dataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sqlSelectFromSelect);
            // The first cell is compared as text, so any value other than the exact string "0"
            // counts as existing.
            if ((dataSupply.CALLAZA_p_Rows.Count > 0) && (dataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0"))
            {
                exists = true;
            }
            // The data supply is disposed on both outcomes before the result is returned.
            dataSupply.Dispose();
            return exists;
        }

        /// <summary>
        /// Fills the shared CALLAZA_p_MatrixCompanyMapping, adds the selected CALLAZA_MDOK rows to
        /// CALLAZA_MHD, then rebuilds the mapping and adds the selected CALLAZA_MDOKP rows to
        /// CALLAZA_MPD. Each block clears the mapping first, and it must be complete before its
        /// CALLAZA_m_FillMatrixToCompany call. Nothing is written without a selected document row.
        /// </summary>
        private void CALLAZA_m_PridajDokladPolozky()
        {
            CALLAZA_Matrix clsMaster = base.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
            ArrayList selectedRows = clsMaster.CALLAZA_m_GetSelectedRows();
            if (selectedRows.Count > 0)
            {
                // Taken from the first selected row. It becomes the fixed U_CALLAZA_KT value of
                // every item row below, and the caller reads it afterwards.
                this.callaza_i_sCisloDokladu = clsMaster.CALLAZA_m_GetCellValue("Col3", (int)selectedRows[0]);
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_ClearMapping();
                // Col1 is registered as the key column for U_CALLAZA_HD, and the other columns are
                // mapped per row. The two mvt_ValueFixed entries carry a value of their own:
                // foreign key item 1 for U_CALLAZA_EM and item 0 for U_CALLAZA_POH.
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValuesPK("Col1", "U_CALLAZA_HD");
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col2", "U_CALLAZA_EM", base.CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_Value, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.mvt_ValueFixed);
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
                this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col22", "U_CALLAZA_POH", base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.mvt_ValueFixed);
                // Document rows go to CALLAZA_MHD first; item rows go to CALLAZA_MPD afterwards,
                // keyed to the document number stored above.
                this.CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixToCompany(base.CALLAZA_p_SboForm, "CALLAZA_MDOK", this.callaza_i_sUserTableName, selectedRows, this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixOperation.mo_Add);
                ArrayList selectedItems = base.CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_m_GetSelectedRows();
                // Without selected item rows only the document rows are written. FDPDMO, FDPDMV
                // and FDPKMD reach this point without an item-selection check.
                if (selectedItems.Count > 0)
                {
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_ClearMapping();
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValuesPK("Col13", "U_CALLAZA_PD");
                    // Every item row gets the document number stored above, so the item rows in
                    // CALLAZA_MPD point to the document just written.
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col14", "U_CALLAZA_KT", this.callaza_i_sCisloDokladu, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.mvt_ValueFixed);
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col15", "U_CALLAZA_CPD");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col16", "U_CALLAZA_PPD");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col17", "U_CALLAZA_DV");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col18", "U_CALLAZA_JC");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col19", "U_CALLAZA_SS");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col192", "U_CALLAZA_SSSM");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col20", "U_CALLAZA_SPDH");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col21", "U_CALLAZA_UCET");
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col23", "U_CALLAZA_EM", base.CALLAZA_p_ForeignKeysItems[1].CALLAZA_p_Value, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.mvt_ValueFixed);
                    this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping.CALLAZA_m_AddMappingValues("Col24", "U_CALLAZA_POH", base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixValueType.mvt_ValueFixed);
                    this.CALLAZA_p_Bussiness.CALLAZA_m_FillMatrixToCompany(base.CALLAZA_p_SboForm, "CALLAZA_MDOKP", this.callaza_i_sUserTableNameForeign, selectedItems, this.CALLAZA_p_Bussiness.CALLAZA_p_MatrixCompanyMapping, CALLAZA.Base.Bussiness.CALLAZA_Bussiness.callaza_enum_MatrixOperation.mo_Add);
                }
            }
        }

        /// <summary>
        /// Reloads CALLAZA_MDOK from the PriradeneDoklady select and empties CALLAZA_MDOKP. For
        /// FDPDMO, FDPKMD, FDPDMT, FDPDMI and FDPDMD it also switches the item select to the
        /// PolozkyPriradene variant. FDPDMV and FDPDMCV keep their single marker-driven select. An
        /// empty template makes the method do nothing beyond setting OK mode.
        /// </summary>
        private void CALLAZA_m_AktualizujPriradeneDoklady()
        {
            base.CALLAZA_m_ModeOk();
            if (this.callaza_i_sSelectPriradeneDoklady != "")
            {
                if (((base.CALLAZA_p_ParentObject is CALLAZA_FDPDMO) || (base.CALLAZA_p_ParentObject is CALLAZA_FDPKMD)) || (((base.CALLAZA_p_ParentObject is CALLAZA_FDPDMT) || (base.CALLAZA_p_ParentObject is CALLAZA_FDPDMI)) || (base.CALLAZA_p_ParentObject is CALLAZA_FDPDMD)))
                {
                    this.callaza_i_sSelectPolozky = this.callaza_i_sSelectPolozkyPriradene;
                }
                CALLAZA_Matrix clsMaster = base.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                CALLAZA_Matrix clsDetail = base.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                base.CALLAZA_p_SboForm.Freeze(true);
                // Both matrices are cleared, so no item rows from a document of the previous list
                // remain visible.
                clsDetail.CALLAZA_m_Clear();
                clsMaster.CALLAZA_m_Clear();
                clsMaster.CALLAZA_m_SetMatrixFromDataSupply(this.callaza_i_sSelectPriradeneDoklady);
                this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", base.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);
                clsMaster.CALLAZA_m_Update();
                base.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Works like the PriradeneDoklady reload, but uses the NePriradeneDoklady select with the
        /// current date bounds and shows a status bar notice while loading. Errors appear in a
        /// message box prefixed with the form and method name instead of being thrown.
        /// </summary>
        private void CALLAZA_m_AktualizujNePriradeneDoklady()
        {
            try
            {
                base.CALLAZA_m_ModeOk();
                if (this.callaza_i_sSelectNePriradeneDoklady != "")
                {
                    if (((base.CALLAZA_p_ParentObject is CALLAZA_FDPDMO) || (base.CALLAZA_p_ParentObject is CALLAZA_FDPKMD)) || (((base.CALLAZA_p_ParentObject is CALLAZA_FDPDMT) || (base.CALLAZA_p_ParentObject is CALLAZA_FDPDMI)) || (base.CALLAZA_p_ParentObject is CALLAZA_FDPDMD)))
                    {
                        this.callaza_i_sSelectPolozky = this.callaza_i_sSelectPolozkyNePriradene;
                    }
                    CALLAZA_Matrix clsMaster = base.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                    CALLAZA_Matrix clsDetail = base.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                    base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Warning);
                    clsDetail.CALLAZA_m_Clear();
                    clsMaster.CALLAZA_m_Clear();
                    base.CALLAZA_p_SboForm.Freeze(true);
                    // The placeholders are replaced in a copy, so the stored template keeps
                    // callaza_parameter4 and callaza_parameter5. Each reload therefore uses the
                    // dates current at that moment, and bounds changed after one reload are picked
                    // up by the next CALLAZA_BAZ press.
                    string sqlSelect = this.callaza_i_sSelectNePriradeneDoklady.Replace("callaza_parameter4", this.CALLAZA_m_SqlValue(this.callaza_i_sDatumOd));
                    sqlSelect = sqlSelect.Replace("callaza_parameter5", this.CALLAZA_m_SqlValue(this.callaza_i_sDatumDo));
                    clsMaster.CALLAZA_m_SetMatrixFromDataSupply(sqlSelect);
                    // CALLAZA_BAZ is disabled after each reload and is enabled again only by a
                    // changed date field.
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BAZ", false);
                    this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", base.CALLAZA_p_Matrixes, ref this.callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);
                    clsMaster.CALLAZA_m_Update();
                }
            }
            catch (Exception exception)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujNePriradeneDoklady: " + exception.Message, 1, "", "", "");
            }
            finally
            {
                // Runs even when the template was empty and Freeze(true) was never called, so the
                // form is always left unfrozen and the loading notice is replaced by an empty
                // text.
                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }
    }
}
