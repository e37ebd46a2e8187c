/*
 * Lists depreciation rows for a month or a fiscal year in a summary matrix and a detail matrix,
 * and posts the summary rows as journal entries. The constructor loads SQL templates by index from
 * an XML source. Form load then fills their placeholders once, from the parent CALLAZA_FDSO form
 * and the posting settings, and writes the results back into the same fields. The CALLAZA_HZ
 * checkbox switches the matrices between posted and unposted queries. The posting button confirms,
 * fetches a document number, posts inside company transactions, flags the rows as posted,
 * recalculates asset prices and refreshes both forms.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.StoredProcs;
using SAPbouiCOM;
using SAPbobsCOM;


using CALLAZA.MAJETOK;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZSO : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// The steps run in a fixed order. Every query and text field is set to empty, the add-on
        /// is stored, and two posting settings are read; together they select the grouped
        /// per-cost-centre path. Then the memo text is loaded, the parent link is set and the SQL
        /// templates are read. The templates still contain their placeholders until the form load
        /// event runs CALLAZA_m_LoadForm.
        /// </summary>
        public CALLAZA_FZSO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Nastavenia objektu formulara
            callaza_i_sErrMsg = string.Empty;
            // This flag is the only parameter of the stored procedure in
            // CALLAZA_m_GetInventarneCislo, and nothing else in this form changes it after
            // construction.
            callaza_i_sDM_Flag = "I"; //default pre tvorbu cisla dokladu
            callaza_i_sSumarnyPrehlad = "";
            callaza_i_sRozpisPoloziek = "";
            callaza_i_sCelkovySumar = "";
            callaza_i_sRef1 = "";
            callaza_i_sMena = "";
            // Only the finally block of CALLAZA_m_LoadForm clears this flag. While load writes
            // CALLAZA_EDU, validation events therefore neither reload the matrices nor click the
            // series combo.
            callaza_i_bLoadForm = true; //sluzi na blokovanie fromvalidate v pripade, ked formular este neni nacitaty
            // Copied from the parent form only when both the cost-centre settings are on. It is
            // then substituted into the month queries and into the cost-centre insert command.
            callaza_i_sCasovaZnacka = "";
            // The query fields from here on stay empty unless the parent is CALLAZA_FDSO.
            // CALLAZA_m_SettingFormSelects fills them with templates, and CALLAZA_m_LoadForm then
            // overwrites most of them with the substituted text.
            callaza_i_sSelectOdpisyZauctovaneRokMesiac = "";
            callaza_i_sSelectOdpisyNezauctovaneRokMesiac = "";
            callaza_i_sSelectOdpisyZauctovaneRokFiskal = "";
            callaza_i_sSelectOdpisyNezauctovaneRokFiskal = "";
            callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = "";
            callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = "";
            callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = "";
            callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = "";
            callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = "";
            callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = "";
            callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal = "";
            callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal = "";
            callaza_i_sSelectPovolenyRocnyOdpis = "";
            callaza_i_sSelectPovolenyMesacnyOdpis = "";
            // The first two update templates mark rows as posted, and the next two record the
            // posted period. Year and month are filled into the stored fields during load.
            // Document, accounts, transaction ID and asset value are filled per entry in
            // CALLAZA_m_NastavPriznakZauctovania.
            callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = "";
            callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = "";
            callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac = "";
            callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokFiskal = "";
            callaza_i_sSelectNastaveniaPohybu = "";
            callaza_i_sSelectMena = "";
            callaza_i_sSelectSeries = "";
            callaza_i_sSelectNastavenaSeria = "";
            callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = "";
            // Branch list query; load uses it for the branch combo columns of both matrices.
            callaza_i_sSelectZoznamPobociek = "";

            // Zapisanie odkazu na AddOn objekt
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Načítanie nastavení účtovania
            callaza_i_bPomerneUctovanieSTR = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaUctovania("PomerneUctovanieSTR") == "Y" ? true : false;
            // Like the line before, this goes through CALLAZA_p_Bussiness, which reads
            // callaza_i_clsAddOn through CALLAZA_p_AddOn. The assignment of that field just above
            // must therefore come first. Only when both values are "Y" does the form take the
            // grouped cost-centre path for queries and posting.
            callaza_i_bOdpisyStredisko = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaUctovania("OdpisyStredisko") == "Y" ? true : false;

            // Načítanie MemoJE
            callaza_i_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FZSO_01");

            //Nastavenie Parent Forms
            CALLAZA_m_SettingParentForms();

            // Runs after the parent link is set, although it tests the parent object directly
            // rather than callaza_i_clsFDSO. The templates it stores are consumed by
            // CALLAZA_m_LoadForm when the form load event fires.
            CALLAZA_m_SettingFormSelects();
        }

        #region -------------- Inicializácia formulára --------------

        /// <summary>
        /// Nastavenie rodičovského formulára
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {

            // Without a parent, the field stays null. CALLAZA_m_LoadForm and
            // CALLAZA_m_HandleZauctovane test CALLAZA_p_ParentFormFDSO and then skip all their
            // work.
            if (CALLAZA_p_ParentObject != null)
            {

                // The type is matched by its full name string, so the cast runs only for exactly
                // that class. Any other parent type leaves callaza_i_clsFDSO null.
                if (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDSO")
                    callaza_i_clsFDSO = (CALLAZA_FDSO)CALLAZA_p_ParentObject;



            }
        }


        /// <summary>
        /// Loads each SQL template by numeric index from the add-on's XML source file into its
        /// field. When CALLAZA_i_bOdpisyStredisko and callaza_i_bPomerneUctovanieSTR are both on,
        /// the month detail, month sum and month total queries come from alternate indexes. The
        /// fiscal-year queries, the update commands and the currency, series and branch queries use
        /// the same index in both modes.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDSO")
            {
                // With both cost-centre settings on, the posted month detail query is taken from
                // the alternate entry 101, otherwise from entry 1.
                if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {
                    callaza_i_sSelectOdpisyZauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 101);
                }
                else
                {
                    callaza_i_sSelectOdpisyZauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
                }


                // The unposted month detail query follows the same switch as the posted one,
                // between entries 201 and 2.
                if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {
                    callaza_i_sSelectOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 201);    
                }
                else
                {
                    callaza_i_sSelectOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                }

                // The fiscal-year detail queries, posted and unposted, are not switched by the
                // cost-centre settings.
                callaza_i_sSelectOdpisyZauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);

                callaza_i_sSelectOdpisyNezauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);

                // In the grouped mode, the unposted month sum must deliver the Col10, Col9, Col5_0
                // and Col8_0 columns that CALLAZA_m_ZauctujJournalEntriesPomerne reads, so it
                // comes from its own entry.
                if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {
                    callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 501);
                }
                else
                {
                    callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                }


                // The month total query feeds CALLAZA_ESUM and CALLAZA_ESUMSM, so it must return
                // columns with those exact names.
                if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {
                    callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 181);
                }
                else
                {
                    callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
                }

                // The fiscal unposted sum and total queries are the same in both modes.
                callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);

                callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);

                

                // In the grouped mode this loads entry 501, the same entry as the unposted month
                // sum above, so both fields start from identical text. Likewise, both month total
                // fields load entry 181 in this mode.
                if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {
                    callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 501);
                }
                else
                {
                    callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                }

                if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {
                    callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 181);
                }
                else
                {
                    callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 20);
                }
                    

                // The fiscal posted sum and total queries are used later without any year, month
                // or date substitution.
                callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);

                callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);

                // The two permission queries are each run once in CALLAZA_m_LoadForm. The yearly
                // one gets only the asset kind substituted; the monthly one gets year and month.
                callaza_i_sSelectPovolenyRocnyOdpis = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);

                callaza_i_sSelectPovolenyMesacnyOdpis = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);

                // Posted-flag updates for month and fiscal mode. Their per-entry placeholders are
                // filled in CALLAZA_m_NastavPriznakZauctovania each time an entry is posted.
                callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);

                callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);

                // Period commands, run after every posted-flag update. The monthly one gets year
                // and month during load; the fiscal one is run exactly as loaded.
                callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);

                callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);

                // Movement settings query. Its first row decides the costing-code and project
                // markers and provides the Ref1 value.
                callaza_i_sSelectNastaveniaPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);

                // Load fills callaza_parameter1 and callaza_parameter2 in this query. Its first
                // value is kept in callaza_i_sMena, which is passed only to the printout.
                callaza_i_sSelectMena = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 22);

                // Series list query. CALLAZA_m_NacitanieSeries runs it again with the posting date
                // each time the list is rebuilt.
                callaza_i_sSelectSeries = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 23);

                // Returns the series preselected in monthly mode before the date-filtered list is
                // loaded.
                callaza_i_sSelectNastavenaSeria = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 24);

                // Command run only after a successful grouped posting, by
                // CALLAZA_m_NastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.
                callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 25);

                callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 26);
            }
        }


        #endregion

        #region -------------- Properties --------------

        /// <summary>
        /// Returns the add-on stored in the constructor. CALLAZA_p_Bussiness, the company objects
        /// and every message box in this form are reached through it.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            // CALLAZA_AddOn objekt - zapúzdrenie
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Delegates to the add-on, so it can be used only after callaza_i_clsAddOn has been
        /// assigned in the constructor.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// Null unless the parent object was a CALLAZA_FDSO. The load, reload and posting code
        /// tests it or reads period data from it, such as year, month, interval and prescribed
        /// period.
        /// </summary>
        public CALLAZA_FDSO CALLAZA_p_ParentFormFDSO
        {
            get
            {
                return callaza_i_clsFDSO;
            }
        }

        /// <summary>
        /// Holds the last summary-matrix query that load or reload built, exactly as it was run,
        /// and hands it to the printout.
        /// </summary>
        public string CALLAZA_p_SumarnyPrehlad
        {
            set
            {
                callaza_i_sSumarnyPrehlad = value;
            }
            get
            {
                return callaza_i_sSumarnyPrehlad;
            }
        }

        /// <summary>
        /// The setter stores the detail query, which may still contain the posting-date
        /// placeholder. The getter replaces that placeholder with the current CALLAZA_EDU value on
        /// every read, so the printout follows a date changed after load.
        /// </summary>
        public string CALLAZA_p_RozpisPoloziek
        {
            set
            {
                callaza_i_sRozpisPoloziek = value;
            }
            get
            {
                return callaza_i_sRozpisPoloziek.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);
            }
        }

        /// <summary>
        /// Holds the last totals query, so the printout receives the same text that filled
        /// CALLAZA_ESUM and CALLAZA_ESUMSM.
        /// </summary>
        public string CALLAZA_p_CelkovySumar
        {
            set
            {
                callaza_i_sCelkovySumar = value;
            }
            get
            {
                return callaza_i_sCelkovySumar;
            }
        }
        #endregion

        #region -------------- Events --------------
        /// <summary>
        /// Matrices and fields are filled before the base handling runs. CALLAZA_m_LoadForm has
        /// also cleared callaza_i_bLoadForm by then, whether it succeeded or threw.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Nacitanie formulara
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        #region Item Pressed
        /// <summary>
        /// Routes button presses after the default action has run. CALLAZA_BZO posts, CALLAZA_HZ
        /// reloads posted or unposted rows, and CALLAZA_BTP prints. Any exception is shown in a
        /// message box, and the base handler still runs; that call is the only place where
        /// BubbleEvent is assigned.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_BZO":
                        // Posting is skipped without a message when the summary matrix has no
                        // rows, so no confirmation is shown and no document number is requested.
                        if (CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_RowsCount() > 0)
                        {
                            CALLAZA_m_HandleZauctujOdpisy();
                        }
                        break;
                    // CALLAZA_m_HandleZauctujOdpisy2 also calls CALLAZA_m_Click on this item after
                    // posting, and a press of it is handled here by reloading the matrices.
                    case "CALLAZA_HZ":
                        CALLAZA_m_HandleZauctovane();
                        break;
                    case "CALLAZA_BTP":
                        CALLAZA_m_HandleTlacPrehladu();
                        break;
                }

            }
            catch (Exception e)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message);
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Validate
        /// <summary>
        /// Acts only when CALLAZA_EDU has changed. That value is substituted into the unposted
        /// queries and the series query, so both may need rebuilding.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_EDU" && pVal.ItemChanged )
            {
                // Matrices are reloaded only when load has finished, the unposted view is shown
                // and both cost-centre settings are on. For example, a date change with CALLAZA_HZ
                // checked leaves the posted rows as they are.
                if ((!callaza_i_bLoadForm && ((bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HZ")) == false) && callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {                   
                        CALLAZA_m_HandleZauctovane();   
                }

                // The series list is rebuilt even during load, and the previous series is kept
                // only if it is still valid for the new date.
                CALLAZA_m_NacitanieSeries();
                // The series combo is clicked only after load and only when more than one valid
                // value remains. With one or none, the value chosen by CALLAZA_m_NacitanieSeries
                // stands.
                if (!callaza_i_bLoadForm && CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues.Count > 1 )
                    CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_m_Click();
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion



        #endregion

        #region -------------- Methods --------------

        /// <summary>
        /// Nacitanie dialogu
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // These three locals become the summary, detail and totals queries. They stay empty
            // when the parent's interval is neither "1" nor "2", and they are still passed to the
            // matrix fill further down.
            string sSQL = "";
            string sSQLP = "";
            string sSQLCPI = "";

            // Reused for both permission queries and disposed in the finally block, whichever
            // interval branch assigned it.
            CALLAZA_DataSupply odsMena = null;

            // Any failure is rethrown to the caller. The finally block still clears
            // callaza_i_bLoadForm, disposes the data supply and unfreezes the form, even when
            // Freeze(true) was never reached.
            try
            {
                // Vykonáva sa iba pri vstupe z CALLAZA_FDSO formulára
                if (CALLAZA_p_ParentFormFDSO != null)
                {
                    // Nacitanie udajov o mene v ktorej sa vedie evidencia
                    callaza_i_sSelectMena = callaza_i_sSelectMena.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                    callaza_i_sSelectMena = callaza_i_sSelectMena.Replace("callaza_parameter2", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                    // Only the first value of the first record is kept. callaza_i_sMena is used
                    // nowhere except as the currency argument of the printout.
                    callaza_i_sMena = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectMena);

                    // Vymazanie udajov z matice
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(CALLAZA_p_SboForm, "CALLAZA_MDOK");
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(CALLAZA_p_SboForm, "CALLAZA_MDOKP");

                    // Zamrazi UI
                    CALLAZA_p_SboForm.Freeze(true);

                    // Nastavenie validných hodnôt pre konfigurovateľné stĺpce matice
                    CALLAZA_m_SetColumnValidValuesDB((Matrix)CALLAZA_p_SboForm.Items.Item("CALLAZA_MDOK").Specific, "ColBPL", callaza_i_sSelectZoznamPobociek, true);
                    // Both branch columns are filled from the one branch-list query, so a branch
                    // value has the same choices in summary and detail rows.
                    CALLAZA_m_SetColumnValidValuesDB((Matrix)CALLAZA_p_SboForm.Items.Item("CALLAZA_MDOKP").Specific, "ColBPLP", callaza_i_sSelectZoznamPobociek, true);

                    // Načítanie nastavení zobrazenia pohybov
                    CALLAZA_DataSupply odsNastaveniaPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaPohybu);
                    // Nastavenie polí pre zadávanie účtovných predpísov
                    if (odsNastaveniaPohybu.CALLAZA_p_Rows.Count > 0)
                    {
                        // Call center a Projekty
                        if (odsNastaveniaPohybu.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSM"].CALLAZA_p_Value == "Y")
                            callaza_i_bCostingCodeMD = true;
                        if (odsNastaveniaPohybu.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSD"].CALLAZA_p_Value == "Y")
                            callaza_i_bCostingCodeDAL = true;
                        // These markers go into the templates as SQL line comments. An empty
                        // string leaves the marked line active, and "--" comments out the rest of
                        // that line. For example, with neither costing-code flag set, sPovolit is
                        // "--", so every line tagged callaza_povolitKST is disabled. sPovolit1 is
                        // then empty, so the alternate lines tagged callaza_povolit1KST stay
                        // active.
                        string sPovolit = (callaza_i_bCostingCodeMD || callaza_i_bCostingCodeDAL) ? "" : "--";
                        string sPovolit1 = (callaza_i_bCostingCodeMD || callaza_i_bCostingCodeDAL) ? "--" : "";                         
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolitKST", sPovolit);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolit1KST", sPovolit1);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolitKST", sPovolit);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolit1KST", sPovolit1);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolitKST", sPovolit);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolit1KST", sPovolit1);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolitKST", sPovolit);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolit1KST", sPovolit1);
                        // The update commands and the cost-centre insert receive only the first
                        // marker of each pair, never the alternate one.
                        callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_povolitKST", sPovolit);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_povolitKST", sPovolit);
                        callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_povolitKST", sPovolit);

                        //aplikuje rovnake povolenia pre country functions
                        callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_FUNCTION88", sPovolit);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_FUNCTION88", sPovolit);
                        

                        if (odsNastaveniaPohybu.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPM"].CALLAZA_p_Value == "Y")
                            callaza_i_bProjectCodeMD = true;
                        if (odsNastaveniaPohybu.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPD"].CALLAZA_p_Value == "Y")
                            callaza_i_bProjectCodeDAL = true;
                        // Project markers follow the same scheme, with either project flag from
                        // the settings row enabling the tagged lines.
                        sPovolit = (callaza_i_bProjectCodeMD || callaza_i_bProjectCodeDAL) ? "" : "--";
                        sPovolit1 = (callaza_i_bProjectCodeMD || callaza_i_bProjectCodeDAL) ? "--" : "";
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolitPRJ", sPovolit);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolit1PRJ", sPovolit1);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolitPRJ", sPovolit);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolit1PRJ", sPovolit1);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolitPRJ", sPovolit);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolit1PRJ", sPovolit1);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolitPRJ", sPovolit);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolit1PRJ", sPovolit1);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_povolitPRJ", sPovolit);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_povolitPRJ", sPovolit);
                        callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_povolitPRJ", sPovolit);

                        // Branch markers depend on what CALLAZA_m_EnableBranches reports, not on
                        // the movement settings row. They follow the same empty-or-"--" scheme.
                        sPovolit = CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() ? "" : "--";
                        sPovolit1 = CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() ? "--" : "";
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolitBPL", sPovolit);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolit1BPL", sPovolit1);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolitBPL", sPovolit);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolit1BPL", sPovolit1);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolitBPL", sPovolit);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolit1BPL", sPovolit1);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolitBPL", sPovolit);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolit1BPL", sPovolit1);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_povolitBPL", sPovolit);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_povolitBPL", sPovolit);
                        callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_povolitBPL", sPovolit);

                        // This Ref1 value becomes Reference1 of every journal line and Reference
                        // of every journal entry header.
                        callaza_i_sRef1 = odsNastaveniaPohybu.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ER1"].CALLAZA_p_Value;
                        // With no settings row, none of the KST, PRJ or BPL markers are replaced,
                        // all four flags keep their values, and callaza_i_sRef1 stays empty.
                        odsNastaveniaPohybu.Dispose();
                    }

                    // Obmedzenie na vybrane karty majetku
                    string sVybraneKarty = "";
                    // An empty card selection from the parent comments out the lines tagged
                    // callaza_vybraneKarty1. A non-empty selection sets option CALLAZA_OV2 and
                    // writes the selection into callaza_vybraneKarty2. callaza_vybraneKarty1 then
                    // becomes empty, so its line stays active. The permission queries and the
                    // cost-centre insert are not given this restriction.
                    if (callaza_i_clsFDSO.CALLAZA_p_VybraneKarty == "")
                    {
                        sVybraneKarty = "--";
                    }
                    else
                    {
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_OV2", "Y");
                        callaza_i_sSelectOdpisyNezauctovaneRokFiskal = callaza_i_sSelectOdpisyNezauctovaneRokFiskal.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectOdpisyNezauctovaneRokMesiac = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectOdpisyZauctovaneRokFiskal = callaza_i_sSelectOdpisyZauctovaneRokFiskal.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectOdpisyZauctovaneRokMesiac = callaza_i_sSelectOdpisyZauctovaneRokMesiac.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_vybraneKarty2", callaza_i_clsFDSO.CALLAZA_p_VybraneKarty);
                    }

                    callaza_i_sSelectOdpisyNezauctovaneRokFiskal = callaza_i_sSelectOdpisyNezauctovaneRokFiskal.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectOdpisyNezauctovaneRokMesiac = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectOdpisyZauctovaneRokFiskal = callaza_i_sSelectOdpisyZauctovaneRokFiskal.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectOdpisyZauctovaneRokMesiac = callaza_i_sSelectOdpisyZauctovaneRokMesiac.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_vybraneKarty1", sVybraneKarty);
                    
                    // Nastavenie operácií s majetkom
                    if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku == 'D')
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ODM", "Y");
                    else CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_OPM", "Y");

                    // The asset-kind character from the parent is written as a one-character
                    // string into every callaza_majetok placeholder, including the yearly
                    // permission query. The monthly permission query does not receive it.
                    callaza_i_sSelectOdpisyZauctovaneRokMesiac = callaza_i_sSelectOdpisyZauctovaneRokMesiac.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectOdpisyNezauctovaneRokMesiac = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectOdpisyZauctovaneRokFiskal = callaza_i_sSelectOdpisyZauctovaneRokFiskal.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectOdpisyNezauctovaneRokFiskal = callaza_i_sSelectOdpisyNezauctovaneRokFiskal.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sSelectPovolenyRocnyOdpis = callaza_i_sSelectPovolenyRocnyOdpis.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                    callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_majetok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());

                    // In the grouped mode, the user cannot change the background option. The
                    // parent's timestamp and form number are written into the month queries only;
                    // the fiscal queries get neither.
                    if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                    {
                        CALLAZA_p_Items["CALLAZA_HUO"].CALLAZA_p_SboItem.Enabled = false;
                        callaza_i_sCasovaZnacka = CALLAZA_p_ParentFormFDSO.CALLAZA_p_CasovaZnacka;
                        callaza_i_iFormNumber = CALLAZA_p_ParentFormFDSO.CALLAZA_p_FormNumber;

                        callaza_i_sSelectOdpisyNezauctovaneRokMesiac = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectOdpisyNezauctovaneRokMesiac = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_FormNumber", Convert.ToString(callaza_i_iFormNumber));

                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_FormNumber", Convert.ToString(callaza_i_iFormNumber));

                        callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_FormNumber", Convert.ToString(callaza_i_iFormNumber));

                        callaza_i_sSelectOdpisyZauctovaneRokMesiac = callaza_i_sSelectOdpisyZauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectOdpisyZauctovaneRokMesiac = callaza_i_sSelectOdpisyZauctovaneRokMesiac.Replace("callaza_FormNumber", Convert.ToString(callaza_i_iFormNumber));

                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_FormNumber", Convert.ToString(callaza_i_iFormNumber));

                        callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac.Replace("callaza_FormNumber", Convert.ToString(callaza_i_iFormNumber));
                    }

                    // Ak nikto nema prava na fixne aktiva casto nema prava ani na listinny majetok,
                    //kedze sa su oba moduly na jednom a to ten isty ,
                    //Status bar bude teda vizualne presnejsi , pri pritomnosti oboch modulov pre jedneho usera 
                    if (!CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ",false,false))
                    {
                        // When the "PREMAJ" module check fails, the asset-kind label and both kind
                        // options are hidden. The kind was already set above, so the queries are
                        // unaffected.
                        CALLAZA_p_Items["CALLAZA_LM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_ODM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_OPM"].CALLAZA_p_SboItem.Visible = false;
                    }

                    // Priprava na mesacne uctovanie
                    if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "1")
                    {
                        // Pridanie výberu obdobia do titulku
                        CALLAZA_p_SboForm.Title += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");
                        // Nastavenie aktualneho obdobia
                        CALLAZA_p_Items["CALLAZA_EV1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac;
                        CALLAZA_p_Items["CALLAZA_EV2"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok;
                        // The parent derives the posting date from the month and year just
                        // written. It must be set before the series list and the queries below,
                        // because they substitute it.
                        CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted = callaza_i_clsFDSO.CALLAZA_m_NastavDatumUctovaniaMesacny(CALLAZA_p_Items["CALLAZA_EV1"].CALLAZA_p_Value, CALLAZA_p_Items["CALLAZA_EV2"].CALLAZA_p_Value);
                        // The configured series is preselected before the list is loaded.
                        // CALLAZA_m_NacitanieSeries keeps it only if the date-filtered list
                        // contains it; otherwise the value becomes "0".
                        CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectNastavenaSeria);

                        CALLAZA_m_NacitanieSeries();

                        // Vytvor SQL dotaz na povolenie účtovania
                        string sPovolenyOdpis = "";
                        // Monthly posting starts as allowed only when the shown year and month
                        // equal the parent's prescribed ones. For example, if the shown month is
                        // one behind the prescribed month, this line does not set the flag.
                        if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok == CALLAZA_p_ParentFormFDSO.CALLAZA_p_PredpisanyRok && CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac == CALLAZA_p_ParentFormFDSO.CALLAZA_p_PredpisanyMesiac)
                            callaza_i_bSpracovaniePovolene = true;

                        // Runs the monthly permission query for the shown year and month. A first
                        // column of "0" vetoes posting even for the prescribed period and shows a
                        // message. No row, or any other value, keeps the outcome of the period
                        // check.
                        sSQLP = callaza_i_sSelectPovolenyMesacnyOdpis.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        sSQLP = sSQLP.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        odsMena = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQLP);
                        if (odsMena.CALLAZA_p_Rows.Count > 0)
                            sPovolenyOdpis = odsMena.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                        if (sPovolenyOdpis == "0")
                        {
                            callaza_i_bSpracovaniePovolene = false;
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }

                        // CALLAZA_m_HandleZauctujOdpisy reads this flag before posting.
                        // CALLAZA_m_HandleZauctovane sets it again from
                        // callaza_i_bSpracovaniePovolene whenever the unposted view returns.
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSP", callaza_i_bSpracovaniePovolene);

                        // Vytvor SQL pre načítanie rozpisu poloziek do matice
                        sSQL = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        // Summary and totals get the posting date here. The detail query keeps its
                        // date placeholder until it is filled into the matrix or read through
                        // CALLAZA_p_RozpisPoloziek.
                        sSQL = sSQL.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        sSQL = sSQL.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        sSQLP = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        sSQLP = sSQLP.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                          
                        // Vytvor SQL pre načítanie sumarizacie odpisov
                        sSQLCPI = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        sSQLCPI = sSQLCPI.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        sSQLCPI = sSQLCPI.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        CALLAZA_p_SumarnyPrehlad = sSQL;
                        CALLAZA_p_RozpisPoloziek = sSQLP;
                        CALLAZA_p_CelkovySumar = sSQLCPI;
                    }
                    // Priprava na uctovanie na konci fiskalneho roka
                    else if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "2")
                    {
                        string sPovolenyOdpis;
                        // Pridanie výberu obdobia do titulku
                        CALLAZA_p_SboForm.Title += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_03");
                        // Nastavenie aktualneho obdobia
                        CALLAZA_p_Items["CALLAZA_EV1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDSO.CALLAZA_p_FiskalnyRokOd;
                        // In fiscal mode, EV1 and EV2 hold the fiscal-year bounds instead of month
                        // and year. The journal memo and the printout period text use them in the
                        // same way.
                        CALLAZA_p_Items["CALLAZA_EV2"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDSO.CALLAZA_p_FiskalnyRokDo;

                        // The yearly permission query has only the asset kind filled in, so it is
                        // not tied to any specific period shown on the form.
                        odsMena = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectPovolenyRocnyOdpis);
                        if (odsMena.CALLAZA_p_Rows.Count > 0)
                            sPovolenyOdpis = odsMena.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                        else
                            sPovolenyOdpis = "0";

                        // The logic is the reverse of the monthly check. A first column of "0", or
                        // no row at all, allows posting. Any other value shows a message and
                        // leaves the flag as it was.
                        if (sPovolenyOdpis == "0")
                        {
                            callaza_i_bSpracovaniePovolene = true;
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSP", true);
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_04");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }

                        // Vytvor SQL pre načítanie rozpisu poloziek do matice
                        sSQL = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal;
                        // The fiscal queries get no year or month. Summary, detail and totals
                        // receive the CALLAZA_EDU value as it stands, since this branch does not
                        // set the posting date itself.
                        sSQL = sSQL.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        sSQLP = callaza_i_sSelectOdpisyNezauctovaneRokFiskal;
                        sSQLP = sSQLP.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        // Vytvor SQL pre načítanie suumarizacie odpisov
                        sSQLCPI = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal;
                        sSQLCPI = sSQLCPI.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        CALLAZA_p_SumarnyPrehlad = sSQL;
                        CALLAZA_p_RozpisPoloziek = sSQLP;
                        CALLAZA_p_CelkovySumar = sSQLCPI;
                    }

                    // Doplnenie obdobia do prikazov na nastavenie priznaku zauctovania
                    callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                    // The monthly update and period commands get year and month in their stored
                    // fields even in fiscal mode. Later posts then fill only the per-entry
                    // placeholders.
                    callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                    callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac = callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                    callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac = callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);

                    // Vypln datovu cast formulára
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MDOKP", sSQLP.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted));
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MDOK", sSQL);

                    // Nacitanie sumar odpisov
                    CALLAZA_DataSupply odsSumarOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQLCPI);
                    // Only the first totals row is used. With no row, CALLAZA_ESUM and
                    // CALLAZA_ESUMSM keep whatever they held before.
                    if (odsSumarOdpisov.CALLAZA_p_Rows.Count > 0)
                    {
                        CALLAZA_p_Items["CALLAZA_ESUM"].CALLAZA_p_ValueConverted = odsSumarOdpisov.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESUM"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted = odsSumarOdpisov.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESUMSM"].CALLAZA_p_Value;
                    }

                    // Komplexne spracovanie evidencie suumy v sucastnej a sekundarnej mene
                    // Pri zapnutej sekundarnej mene
                    // stlpce SUM, SST maju samostatnu sirku, ked sa povypinaju tak sa to zluci do jedneho

                    CALLAZA_p_Items["CALLAZA_EMENA"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                    int iNewSize = 0;
                    // The secondary-currency label, field and currency code are shown only when
                    // the local and system currencies differ and secondary tracking is enabled.
                    if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        CALLAZA_p_Items["CALLAZA_LSUMSM"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_SboItem.Visible = true;

                        CALLAZA_p_Items["CALLAZA_EMENAS"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_EMENAS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;


                        iNewSize = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.Columns.Item("Col5").Width;
                        iNewSize = iNewSize + CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.Columns.Item("Col8").Width;
                        // The combined width of the two amount columns is split evenly. For
                        // example, Col5 at 80 and Col8 at 40 give 120, so each becomes 60. If both
                        // were 0, the fallback of 60 gives 30 each.
                        if (iNewSize == 0) iNewSize = 60;
                        CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.Columns.Item("Col5").Width = iNewSize / 2;
                        CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.Columns.Item("Col8").Width = iNewSize / 2;


                        iNewSize = CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix.Columns.Item("Col18").Width;
                        iNewSize = iNewSize + CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix.Columns.Item("Col21").Width;
                        // The detail matrix columns Col18 and Col21 are split the same way, with
                        // the same fallback of 60.
                        if (iNewSize == 0) iNewSize = 60;
                        CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix.Columns.Item("Col18").Width = iNewSize / 2;
                        CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix.Columns.Item("Col21").Width = iNewSize / 2;

                    }
                    else
                    {
                        // Without the secondary currency, Col5 takes the combined width and Col8
                        // is set to 0. If both are 0, Col5 gets the fallback of 120.
                        iNewSize = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.Columns.Item("Col5").Width + CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.Columns.Item("Col8").Width;
                        if (iNewSize == 0) iNewSize = 120;
                        CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.Columns.Item("Col5").Width = iNewSize;
                        CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix.Columns.Item("Col8").Width = 0;


                        // The detail matrix does the same with Col18 and Col21, hiding Col21 by
                        // giving it zero width.
                        iNewSize = CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix.Columns.Item("Col18").Width + CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix.Columns.Item("Col21").Width;
                        if (iNewSize == 0) iNewSize = 120;
                        CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix.Columns.Item("Col18").Width = iNewSize;
                        CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix.Columns.Item("Col21").Width = 0;


                    }
                }
            }
            catch (Exception err)
            {
                throw (err);
            }
            finally
            {
                // Cleared here so that CALLAZA_EDU validation starts reloading only after the
                // first load, whether that load succeeded or threw.
                callaza_i_bLoadForm = false;
                if (odsMena != null)
                    odsMena.Dispose();

                // The form is always unfrozen, matching the Freeze(true) above whenever it ran,
                // and then repainted.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        #region Inventarne cislo
        /// <summary>
        /// Nacitanie inventarneho cisla podla po z tabulky majetoku
        /// </summary>
        /// <param name="callaza_a_sDM_Flag">Typ inventarneho cisla</param>
        /// <returns>Vrati pr. MEM/67</returns>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            // Stays empty when the procedure reports an error or returns no rows. The error
            // description is then shown, and the empty value still goes to CALLAZA_EID and from
            // there into the posting references.
            string sResult = "";

            try
            {
                CALLAZA_StoredProc clsStoredProcedure = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList arParametre = new ArrayList();

                arParametre.Add(callaza_a_sDM_Flag);
                // The procedure name is "sp_" followed by the add-on's namespace prefix, its code
                // and "_GetINVCislo". The flag is the only parameter.
                CALLAZA_ResultSP clsResultSP = clsStoredProcedure.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", arParametre);

                // The number is taken from the third column of the first result row.
                if (!clsResultSP.CALLAZA_p_IsError && !clsResultSP.CALLAZA_p_IsResultTableNullRows)
                    sResult = clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                else CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription);
            }
            catch (Exception err)
            {
                throw (err);
            }
            return sResult;
        }
        #endregion

        /// <summary>
        /// Prepočet cien majetku pre už zaúčtované odpisy
        /// </summary>
        private void CALLAZA_m_PrepocetCien(string callaza_a_sMajetokID)
        {
            // Runs the "_GetCenyDM" procedure, named by the same prefix rule, for one asset ID.
            // Only an error is reported, and any result table is ignored.
            try
            {
                ArrayList arParametre = new ArrayList();

                arParametre.Add(callaza_a_sMajetokID);
                CALLAZA_ResultSP clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetCenyDM", arParametre);

                if (clsResultSP.CALLAZA_p_IsError)
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorDescription);
            }
            catch (Exception err)
            {
                throw (err);
            }
        }

        #region Tvorba účtovných dokladov
        /// <summary>
        /// Načítanie zaúčtovaných alebo nezaúčtovaných odpisov
        /// </summary>
        private void CALLAZA_m_HandleZauctovane()
        {
            string sSQL = "";
            string sSQLP = "";
            string sSQLCPI = "";

            // The checkbox value decides which query family is used. Checked shows rows already
            // posted; unchecked shows the unposted ones.
            bool bZauctovane = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HZ");

            CALLAZA_DataSupply odsSumarOdpisov = null;
            // Does nothing without the CALLAZA_FDSO parent, and in that case the form is not
            // frozen either.
            if (CALLAZA_p_ParentFormFDSO != null)
            {

                CALLAZA_p_SboForm.Freeze(true);

                // Vymazanie udajov z matice
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(CALLAZA_p_SboForm, "CALLAZA_MDOK");
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(CALLAZA_p_SboForm, "CALLAZA_MDOKP");

                // Vynulovanie sumy
                CALLAZA_p_Items["CALLAZA_ESUM"].CALLAZA_p_Value = "";

                // Zaúčtované odpisy
                if (bZauctovane)
                {
                    // Posting is disabled while posted rows are shown. The unposted branch below
                    // restores the flag from callaza_i_bSpracovaniePovolene, so switching back
                    // cannot enable posting that load refused.
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSP", false);

                    // The posted month queries get year and month but no posting date.
                    if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "1")
                    {
                        // Vytvor SQL pre načítanie rozpisu poloziek do matice
                        sSQL = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        sSQL = sSQL.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);

                        sSQLP = callaza_i_sSelectOdpisyZauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        sSQLP = sSQLP.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);

                        // Vytvor SQL pre načítanie suumarizacie odpisov
                        sSQLCPI = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        sSQLCPI = sSQLCPI.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);

                        CALLAZA_p_SumarnyPrehlad = sSQL;
                        CALLAZA_p_RozpisPoloziek = sSQLP;
                        CALLAZA_p_CelkovySumar = sSQLCPI;
                    }
                    // Priprava na uctovanie na konci fiskalneho roka
                    else if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "2")
                    {
                        // Vytvor SQL pre načítanie rozpisu poloziek do matice
                        sSQL = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal;

                        // The posted fiscal queries are used exactly as stored, with no
                        // substitution at all.
                        sSQLP = callaza_i_sSelectOdpisyZauctovaneRokFiskal;

                        // Vytvor SQL pre načítanie suumarizacie odpisov
                        sSQLCPI = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal;

                        CALLAZA_p_SumarnyPrehlad = sSQL;
                        CALLAZA_p_RozpisPoloziek = sSQLP;
                        CALLAZA_p_CelkovySumar = sSQLCPI;
                    }
                }
                else
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSP", callaza_i_bSpracovaniePovolene);

                    if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "1")
                    {
                        // Vytvor SQL pre načítanie rozpisu poloziek do matice
                        sSQL = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        sSQL = sSQL.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        // The unposted month summary and totals receive the current CALLAZA_EDU.
                        // This is why a date change triggers this reload in the grouped mode.
                        sSQL = sSQL.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        sSQLP = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        sSQLP = sSQLP.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);

                        // Vytvor SQL pre načítanie suumarizacie odpisov
                        sSQLCPI = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        sSQLCPI = sSQLCPI.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        sSQLCPI = sSQLCPI.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        CALLAZA_p_SumarnyPrehlad = sSQL;
                        CALLAZA_p_RozpisPoloziek = sSQLP;
                        CALLAZA_p_CelkovySumar = sSQLCPI;
                    }

                    // Priprava na uctovanie na konci fiskalneho roka
                    else if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "2")
                    {

                        // Vytvor SQL pre načítanie rozpisu poloziek do matice
                        sSQL = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal;
                        sSQL = sSQL.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        // The fiscal detail query keeps its date placeholder here. It is replaced
                        // when the detail matrix is filled below and whenever
                        // CALLAZA_p_RozpisPoloziek is read.
                        sSQLP = callaza_i_sSelectOdpisyNezauctovaneRokFiskal;

                        // Vytvor SQL pre načítanie suumarizacie odpisov
                        sSQLCPI = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal;
                        sSQLCPI = sSQLCPI.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        CALLAZA_p_SumarnyPrehlad = sSQL;
                        CALLAZA_p_RozpisPoloziek = sSQLP;
                        CALLAZA_p_CelkovySumar = sSQLCPI;
                    }
                }

                // Vypln datovu cast formulára
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MDOKP", sSQLP.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted));
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MDOK", sSQL);
                // The form is unfrozen and repainted before the totals query runs, so the matrices
                // are visible while the totals are read.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();


                // Nacitanie sumar odpisov
                odsSumarOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQLCPI);
                // Only the first totals row is used. CALLAZA_ESUM was cleared above, so it stays
                // empty when the totals query returns nothing.
                if (odsSumarOdpisov.CALLAZA_p_Rows.Count > 0)
                {
                    CALLAZA_p_Items["CALLAZA_ESUM"].CALLAZA_p_ValueConverted = odsSumarOdpisov.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESUM"].CALLAZA_p_Value;
                    CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted = odsSumarOdpisov.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESUMSM"].CALLAZA_p_Value;
                    
                }
                    
                odsSumarOdpisov.Dispose();

            }
        }


        /// <summary>
        /// Checks run in this order before posting: demo check, view and permission flags,
        /// journal-entry permission, currency block and a confirmation. Posting then runs either on
        /// a new thread or inline, depending on CALLAZA_HUO.
        /// </summary>
        private void CALLAZA_m_HandleZauctujOdpisy()
        {
            string sErrMsg = "";
            bool bSpracovaniePovolene;
            try
            {
                // A failed demo check puts the form in OK mode, shows the returned text and
                // returns before any posting check.
                if (!CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out sErrMsg))
                {
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg);
                    return;
                }
                bool bZauctovane = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HZ");

                bSpracovaniePovolene = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSP");

                // Posting needs the unposted view and CALLAZA_HSP set to true; if either fails,
                // message _04 is shown. Without journal-entry permission nothing further happens
                // here. With secondary-currency tracking and blocked system-currency editing, only
                // message _06 is shown.
                if (bZauctovane == false && bSpracovaniePovolene == true)
                {
                    // Zisti, či použivatel má prava na tvorbu účtovných dokladov
                    if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                    {
                        // Poziadavok na multimenove riesenie
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_06"));
                        else
                        {
                            // Priprava spravy o udalosti a provedenie leho
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_01");

                            // Ziskanie tlacidiel z spravy
                            string sBtn1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                            // The message text carries two button captions after its last two "%"
                            // signs, with "#" standing for "&". For the text "Q%A%B", the first
                            // cut gives sBtn1 "B" and leaves "Q%A". The second cut gives sBtn2 "A"
                            // and leaves "Q" as the prompt.
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                            string sBtn2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                            // sBtn2 is passed as the first button, with the second button as the
                            // default. A return value of 1 therefore means the caption cut second
                            // from the text was pressed, and only that continues to posting.
                            if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sBtn2, sBtn1) == 1)
                            {
                                // When CALLAZA_HUO is "Y", the four controls that start a post, a
                                // printout or a view switch are disabled. The background run
                                // re-enables them at its end.
                                callaza_i_bUctovatVPozadi = (CALLAZA_p_Items["CALLAZA_HUO"].CALLAZA_p_Value == "Y") ? true : false;
                                if (callaza_i_bUctovatVPozadi)
                                {
                                    CALLAZA_p_Items["CALLAZA_HUO"].CALLAZA_p_SboItem.Enabled = false;
                                    CALLAZA_p_Items["CALLAZA_BTP"].CALLAZA_p_SboItem.Enabled = false;
                                    CALLAZA_p_Items["CALLAZA_HZ"].CALLAZA_p_SboItem.Enabled = false;
                                    CALLAZA_p_Items["CALLAZA_BZO"].CALLAZA_p_SboItem.Enabled = false;

                                    CALLAZA_m_HandleZauctujOdpisy20();
                                }

                                else
                                    CALLAZA_m_HandleZauctujOdpisy2();
                            }
                        }
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_04");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception err)
            {
                // Exceptions from the checks or from starting the thread end here. Errors inside
                // the posting itself are caught within CALLAZA_m_HandleZauctujOdpisy2.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_05");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + err.Message);
            }
        }

        private void CALLAZA_m_HandleZauctujOdpisy20()
        {
            try
            {
                // Starts the posting on a new thread and returns at once. The apartment state must
                // be set before Start, and the thread's own errors are handled inside
                // CALLAZA_m_HandleZauctujOdpisy2.
                Thread newThread = new Thread(new ThreadStart(CALLAZA_m_HandleZauctujOdpisy2));
                newThread.SetApartmentState(ApartmentState.STA);
                newThread.Start();
            }
            catch (Exception err)
            { throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleZauctujOdpisy20 :: " + err.Message); }
        }

        private void CALLAZA_m_HandleZauctujOdpisy2()
        {
            try
            {
                // Sprava o procese
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy2_02"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

                // Zobrazenie hodnoty inventarneho cisla dokladu
                string sInventarneCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sDM_Flag);
                // The number must be in CALLAZA_EID before posting. Both posting methods read it
                // as Reference2, and the cost-centre insert uses it as the document value.
                CALLAZA_p_Items["CALLAZA_EID"].CALLAZA_p_Value = sInventarneCislo;

                bool bUspesneZauctovane = false;
                // With both settings on, the grouped per-cost-centre posting runs. The cost-centre
                // insert runs only when that posting returned true, after its transaction has been
                // committed.
                if (callaza_i_bPomerneUctovanieSTR && callaza_i_bOdpisyStredisko) 
                {
                    //Zauctovanie podla zvolenej strediska
                    bUspesneZauctovane = CALLAZA_m_ZauctujJournalEntriesPomerne(callaza_i_bCostingCodeMD, callaza_i_bCostingCodeDAL, callaza_i_bProjectCodeMD, callaza_i_bProjectCodeDAL, callaza_i_sRef1);
                    if (bUspesneZauctovane)
                        CALLAZA_m_NastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska();
                }
                else
                {
                    bUspesneZauctovane = CALLAZA_m_ZauctujJournalEntries(callaza_i_bCostingCodeMD, callaza_i_bCostingCodeDAL, callaza_i_bProjectCodeMD, callaza_i_bProjectCodeDAL, callaza_i_sRef1);
                }

                //v tomto bode prepocitame ceny v DM ktore boli zauctovane
                System.Data.DataTable odtPolozky = CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_m_GetRecords();
                // Prices are recalculated for every detail-matrix row, with the asset ID taken
                // from column index 1. This happens whether or not the posting succeeded.
                if (odtPolozky.Rows.Count > 0)
                {
                    foreach (DataRow drPolozka in odtPolozky.Rows)
                    {
                        string sMajetok = drPolozka[1].ToString();
                        CALLAZA_m_PrepocetCien(sMajetok);
                    }
                }
                // Re-enables the four controls that were disabled for a background run.
                if (callaza_i_bUctovatVPozadi)
                {
                    CALLAZA_p_Items["CALLAZA_HUO"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_BTP"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_HZ"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_BZO"].CALLAZA_p_SboItem.Enabled = true;
                }
                // The flag is cleared so that returning to the unposted view keeps posting
                // disabled. Its string form is written to CALLAZA_HZ, and CALLAZA_m_Click is then
                // called on that item; this form handles a press of it by reloading the matrices.
                callaza_i_bSpracovaniePovolene = false;
                //prenast priznak zauctovania do formulara na zobrazenie spravneho priznaku zauctovane po uctoavni
                CALLAZA_p_Items["CALLAZA_HZ"].CALLAZA_p_Value = callaza_i_bSpracovaniePovolene.ToString();
                CALLAZA_p_Items["CALLAZA_HZ"].CALLAZA_m_Click();

                // The parent form is refreshed before the result message, in both outcomes.
                CALLAZA_p_ParentFormFDSO.CALLAZA_m_RefreshForm();
                if (bUspesneZauctovane)
                {
                    // Príprava výstupnej správy o úspešnom zaúčtovaní
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy2_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy2_04");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception err)
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_05");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + err.Message);
            }
            finally
            {
                // Clears the status text set at the start, in every outcome.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }

        /// <summary>
        /// Tvorba účtovných dokladov podla pokynu usera
        /// </summary>
        /// <param name="callaza_a_bCostingCodeMD"></param>
        /// <param name="callaza_a_bCostingCodeDAL"></param>
        /// <param name="callaza_a_bProjectCodeMD"></param>
        /// <param name="callaza_a_bProjectCodeDAL"></param>
        /// <param name="callaza_a_sRef1"></param>
        /// <returns></returns>
        private bool CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1)
        {
            // Stays true unless an exception is caught, so an empty summary matrix also returns
            // true without posting anything.
            bool bUspesneZauctovane = true; //zkontroluje ci stihol prebehnut cely proces zauctovania bez chyby 
            try
            {
                System.Data.DataTable odtPolozky = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetRecords();

                if (odtPolozky.Rows.Count > 0)
                {
                    // Vyplnenie extra užívateľských polí Váš doklad
                    string sYourReference = CALLAZA_p_Items["CALLAZA_EID"].CALLAZA_p_Value;
                    // The memo suffix is the EV1 and EV2 values joined by "/". It is appended to
                    // the memo text loaded in the constructor, for the header and both lines.
                    string sMemoRozpisPredpisu = CALLAZA_p_Items["CALLAZA_EV1"].CALLAZA_p_Value + "/" + CALLAZA_p_Items["CALLAZA_EV2"].CALLAZA_p_Value;

                    // Premenne pre prácu s údajmi znamych ohladom matice
                    string sFANazov, sKUZMD;
                    string sSUM, sSST;
                    double fSUM, fSST;
                    string sProject;
                    int iPobocka;
                    string sMajetok;

                    // Creates one journal entry per summary row. Col1 is debited and Col2 credited
                    // with the same Col5 amount, so each entry balances on its own. For example, a
                    // row with Col5 of 100 posts a debit of 100 and a credit of 100. Col8 goes to
                    // the system-currency side only with secondary tracking on.
                    foreach (DataRow drPolozka in odtPolozky.Rows)
                    {
                        //údaje o odpise
                        sFANazov = drPolozka["Col1"].ToString();
                        sKUZMD = drPolozka["Col2"].ToString();
                        // The matrix text is converted from the form's number format before
                        // parsing.
                        sSUM = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drPolozka["Col5"].ToString());
                        fSUM = base.CALLAZA_m_ParseDouble(sSUM);
                        sSST = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drPolozka["Col8"].ToString());
                        fSST = base.CALLAZA_m_ParseDouble(sSST);
                        // Col7 supplies the project for both lines and the header, subject to the
                        // project flags.
                        sProject = drPolozka["Col7"].ToString();
                        // The branch ID parsed from ColBPL is set on both lines only when branches
                        // are enabled.
                        iPobocka = base.CALLAZA_m_ParseInt(drPolozka["ColBPL"].ToString());
                        // Col3 is not posted; it goes only to the posted-flag update, as its last
                        // argument.
                        sMajetok = drPolozka["Col3"].ToString();

                        // Správa do riadku JE
                        CALLAZA_JournalEntriesLine clsJournalEntriesLine1 = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                        clsJournalEntriesLine1.CALLAZA_p_ShortName = sFANazov;
                        clsJournalEntriesLine1.CALLAZA_p_ContraAccount = sKUZMD;
                        clsJournalEntriesLine1.CALLAZA_p_Debit = fSUM;
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                            clsJournalEntriesLine1.CALLAZA_p_DebitSys = fSST;

                        // Costing codes Col61 to Col65 go on the debit line only when
                        // callaza_a_bCostingCodeMD is true. Otherwise all five are set to empty.
                        if (callaza_a_bCostingCodeMD == true)
                        {
                            clsJournalEntriesLine1.CALLAZA_p_CostingCode = drPolozka["Col61"].ToString();
                            clsJournalEntriesLine1.CALLAZA_p_CostingCode2 = drPolozka["Col62"].ToString();
                            clsJournalEntriesLine1.CALLAZA_p_CostingCode3 = drPolozka["Col63"].ToString();
                            clsJournalEntriesLine1.CALLAZA_p_CostingCode4 = drPolozka["Col64"].ToString();
                            clsJournalEntriesLine1.CALLAZA_p_CostingCode5 = drPolozka["Col65"].ToString();
                        }
                        else
                        {
                            clsJournalEntriesLine1.CALLAZA_p_CostingCode = "";
                            clsJournalEntriesLine1.CALLAZA_p_CostingCode2 = "";
                            clsJournalEntriesLine1.CALLAZA_p_CostingCode3 = "";
                            clsJournalEntriesLine1.CALLAZA_p_CostingCode4 = "";
                            clsJournalEntriesLine1.CALLAZA_p_CostingCode5 = "";
                        }

                        if (callaza_a_bProjectCodeMD == true)
                        {
                            clsJournalEntriesLine1.CALLAZA_p_ProjectCode = sProject;
                        }
                        else
                        { clsJournalEntriesLine1.CALLAZA_p_ProjectCode = ""; }

                        // Ref1 from the movement settings and the document number from CALLAZA_EID
                        // go on both lines and on the header.
                        clsJournalEntriesLine1.CALLAZA_p_Reference1 = callaza_a_sRef1;
                        clsJournalEntriesLine1.CALLAZA_p_Reference2 = sYourReference;
                        clsJournalEntriesLine1.CALLAZA_p_LineMemo = callaza_i_sMemoJE + sMemoRozpisPredpisu;

                        // Poboèky
                        if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                            clsJournalEntriesLine1.CALLAZA_p_BPLID = iPobocka;

                        // Správa do riadku JE
                        CALLAZA_JournalEntriesLine clsJournalEntriesLine2 = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
                        clsJournalEntriesLine2.CALLAZA_p_ShortName = sKUZMD;
                        clsJournalEntriesLine2.CALLAZA_p_ContraAccount = sFANazov;
                        clsJournalEntriesLine2.CALLAZA_p_Credit = fSUM;
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                            clsJournalEntriesLine2.CALLAZA_p_CreditSys = fSST;

                        // The credit line takes the same five costing codes only when
                        // callaza_a_bCostingCodeDAL is true.
                        if (callaza_a_bCostingCodeDAL == true)
                        {
                            clsJournalEntriesLine2.CALLAZA_p_CostingCode = drPolozka["Col61"].ToString();
                            clsJournalEntriesLine2.CALLAZA_p_CostingCode2 = drPolozka["Col62"].ToString();
                            clsJournalEntriesLine2.CALLAZA_p_CostingCode3 = drPolozka["Col63"].ToString();
                            clsJournalEntriesLine2.CALLAZA_p_CostingCode4 = drPolozka["Col64"].ToString();
                            clsJournalEntriesLine2.CALLAZA_p_CostingCode5 = drPolozka["Col65"].ToString();
                        }
                        else
                        {
                            clsJournalEntriesLine2.CALLAZA_p_CostingCode = "";
                            clsJournalEntriesLine2.CALLAZA_p_CostingCode2 = "";
                            clsJournalEntriesLine2.CALLAZA_p_CostingCode3 = "";
                            clsJournalEntriesLine2.CALLAZA_p_CostingCode4 = "";
                            clsJournalEntriesLine2.CALLAZA_p_CostingCode5 = "";
                        }

                        if (callaza_a_bProjectCodeDAL == true)
                        {
                            clsJournalEntriesLine2.CALLAZA_p_ProjectCode = sProject;
                        }
                        else
                        { clsJournalEntriesLine2.CALLAZA_p_ProjectCode = ""; }

                        clsJournalEntriesLine2.CALLAZA_p_Reference1 = callaza_a_sRef1;
                        clsJournalEntriesLine2.CALLAZA_p_Reference2 = sYourReference;
                        clsJournalEntriesLine2.CALLAZA_p_LineMemo = callaza_i_sMemoJE + sMemoRozpisPredpisu;

                        // Poboèky
                        if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                            clsJournalEntriesLine2.CALLAZA_p_BPLID = iPobocka;

                        // Vytvorenie účtovného dokladu
                        CALLAZA_JournalEntries clsJournalEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);
                        // Reference date and tax date both come from CALLAZA_EDU. The series is
                        // set only when CALLAZA_CSER is non-empty; otherwise it is not set here.
                        clsJournalEntries.CALLAZA_p_ReferenceDate = base.CALLAZA_m_ParseDateTime(CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true));
                        clsJournalEntries.CALLAZA_p_TaxDate = clsJournalEntries.CALLAZA_p_ReferenceDate;
                        if (CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted != "")
                            clsJournalEntries.CALLAZA_p_Series = base.CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted);

                        // Vyplnenie extra užívateľských polí základnej časti dokladu
                        clsJournalEntries.CALLAZA_p_Reference2 = sYourReference;

                        // The header gets the row's project when either side carries projects.
                        if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
                        {
                            clsJournalEntries.CALLAZA_p_ProjectCode = sProject;
                        }
                        else
                        { clsJournalEntries.CALLAZA_p_ProjectCode = ""; }

                        clsJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
                        clsJournalEntries.CALLAZA_p_Memo = callaza_i_sMemoJE + sMemoRozpisPredpisu;

                        // Inicializacia JE
                        clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(clsJournalEntriesLine1);
                        clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(clsJournalEntriesLine2);

                        //startujem transakciu, aby som mohol rollbacknut v pripade neuspechu pri zauctovani
                        CALLAZA_p_SboCompany.StartTransaction();

                        //podarilo sa zauctovat
                        string sTransId = clsJournalEntries.CALLAZA_m_JournalEntriesAdd(clsJournalEntries);
                        //nastav priznak zauctovania na IS
                        CALLAZA_m_NastavPriznakZauctovania(sYourReference, sFANazov, sKUZMD, sTransId, sMajetok);
                        // Each row gets its own transaction: the entry is added, the row is
                        // flagged as posted, and only then is the transaction committed. If
                        // flagging throws, the entry is rolled back with it. Rows committed before
                        // a failing row stay posted, and the loop stops at the first failure.
                        CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                    }
                }
            }
            catch (Exception err)
            {
                bUspesneZauctovane = false;
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_05");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + err.Message + " (CALLAZA_m_ZauctujJournalEntries)");

                // Rolls back only a transaction that is still open, which is the one for the
                // failing row.
                if (CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
            }
            return bUspesneZauctovane;
        }

        /// <summary>
        /// Tvorba účtovných dokladov podla pokynu usera
        /// </summary>
        /// <param name="callaza_a_bCostingCodeMD"></param>
        /// <param name="callaza_a_bCostingCodeDAL"></param>
        /// <param name="callaza_a_bProjectCodeMD"></param>
        /// <param name="callaza_a_bProjectCodeDAL"></param>
        /// <param name="callaza_a_sRef1"></param>
        /// <returns></returns>
        private bool CALLAZA_m_ZauctujJournalEntriesPomerne(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1)
        {
            // Stays true unless an exception is caught, so an empty summary matrix returns true
            // without opening a transaction.
            bool bUspesneZauctovane = true; //zkontroluje ci stihol prebehnut cely proces zauctovania bez chyby 
            try
            {
                System.Data.DataTable odtPolozky = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetRecords();

                if (odtPolozky.Rows.Count > 0)
                {
                    // Vyplnenie extra užívateľských polí Váš doklad
                    string sYourReference = CALLAZA_p_Items["CALLAZA_EID"].CALLAZA_p_Value;
                    string sMemoRozpisPredpisu = CALLAZA_p_Items["CALLAZA_EV1"].CALLAZA_p_Value + "/" + CALLAZA_p_Items["CALLAZA_EV2"].CALLAZA_p_Value;

                    // Premenne pre prácu s údajmi znamych ohladom matice
                    string sFANazov, sKUZMD;
                    string sSUM, sSST;
                    double fSUM, fSST;
                    string sProject;
                    int iPobocka;
                    string sMajetok;
                    string sCostingCode;
                    // "-1" marks that no cost-centre group has started yet, so the first row opens
                    // a new entry without adding one.
                    string sTemp_CPI = "-1";

                    //zatiaLpodla toho proceduru vraciam takto v order by spomenutom pocproStr aby som nemusel prerabat proceduru,
                    //pretoze v tomto prepade by sa pouzilo group by aj v bunkach a bolo by to velmy zlozitejsie 
                    CALLAZA_JournalEntries odJournelEntries = null;
                    CALLAZA_JournalEntriesLine odJournalEntriesLineMD = null;
                    CALLAZA_JournalEntriesLine odJournalEntriesLineDA = null;

                    // A single transaction covers every entry in this method, so any failure rolls
                    // back all of them.
                    CALLAZA_p_SboCompany.StartTransaction();

                    foreach (DataRow drPolozka in odtPolozky.Rows)
                    {

                        sCostingCode = drPolozka["Col10"].ToString(); //stredisko tohto odpisu

                        // Rows must arrive with equal Col10 values next to each other, because an
                        // entry is closed only when Col10 differs from the previous row. For Col10
                        // values S1, S1, S2, the third row adds the S1 entry before the S2 entry
                        // is started.
                        if (sTemp_CPI != "-1" && sCostingCode != sTemp_CPI)
                        {
                            //Vytvorenie dokladu pre predchadzajuce stredisko
                            odJournelEntries.CALLAZA_m_JournalEntriesAdd(odJournelEntries);
                        }

                        //údaje o odpise
                        sFANazov = drPolozka["Col1"].ToString();
                        sKUZMD = drPolozka["Col2"].ToString();
                        sProject = drPolozka["Col7"].ToString();
                        iPobocka = base.CALLAZA_m_ParseInt(drPolozka["ColBPL"].ToString());

                        // A new group starts with the header and one credit line on Col2. Its
                        // amount is the group total in Col5_0 and Col8_0 from the group's first
                        // row, and the header project also comes from that row.
                        if (sCostingCode != sTemp_CPI)
                        {
                            odJournelEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);
                            odJournelEntries.CALLAZA_p_ReferenceDate = base.CALLAZA_m_ParseDateTime(CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true));
                            odJournelEntries.CALLAZA_p_TaxDate = odJournelEntries.CALLAZA_p_ReferenceDate;
                            if (CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted != "")
                                odJournelEntries.CALLAZA_p_Series = base.CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted);

                            // Vyplnenie extra užívateľských polí základnej časti dokladu
                            odJournelEntries.CALLAZA_p_Reference2 = sYourReference;

                            if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
                            {
                                odJournelEntries.CALLAZA_p_ProjectCode = sProject;
                            }
                            else
                            { odJournelEntries.CALLAZA_p_ProjectCode = ""; }

                            odJournelEntries.CALLAZA_p_Reference = callaza_a_sRef1;
                            odJournelEntries.CALLAZA_p_Memo = callaza_i_sMemoJE + sMemoRozpisPredpisu;

                            // An entry balances only if Col5_0 equals the sum of Col5 over the
                            // group's rows. For example, debits of 30 and 70 need a Col5_0 of 100
                            // on the first row.
                            sSUM = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drPolozka["Col5_0"].ToString());
                            fSUM = base.CALLAZA_m_ParseDouble(sSUM);
                            sSST = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drPolozka["Col8_0"].ToString());
                            fSST = base.CALLAZA_m_ParseDouble(sSST);

                            // Správa do riadku JE
                            odJournalEntriesLineDA = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
                            odJournalEntriesLineDA.CALLAZA_p_ShortName = sKUZMD;
                            odJournalEntriesLineDA.CALLAZA_p_ContraAccount = sFANazov;
                            odJournalEntriesLineDA.CALLAZA_p_Credit = fSUM;
                            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                                odJournalEntriesLineDA.CALLAZA_p_CreditSys = fSST;

                            if (callaza_a_bCostingCodeDAL == true)
                            {
                                // When Col9 has a value, only the first costing code of the credit
                                // line is set, from Col9. Otherwise all five codes come from Col61
                                // to Col65.
                                sMajetok = drPolozka["Col9"].ToString();
                                if (sMajetok != "")
                                    odJournalEntriesLineDA.CALLAZA_p_CostingCode = sMajetok;
                                else
                                {
                                    odJournalEntriesLineDA.CALLAZA_p_CostingCode = drPolozka["Col61"].ToString();
                                    odJournalEntriesLineDA.CALLAZA_p_CostingCode2 = drPolozka["Col62"].ToString();
                                    odJournalEntriesLineDA.CALLAZA_p_CostingCode3 = drPolozka["Col63"].ToString();
                                    odJournalEntriesLineDA.CALLAZA_p_CostingCode4 = drPolozka["Col64"].ToString();
                                    odJournalEntriesLineDA.CALLAZA_p_CostingCode5 = drPolozka["Col65"].ToString();
                                }
                            }
                            else
                            {
                                odJournalEntriesLineDA.CALLAZA_p_CostingCode = "";
                                odJournalEntriesLineDA.CALLAZA_p_CostingCode2 = "";
                                odJournalEntriesLineDA.CALLAZA_p_CostingCode3 = "";
                                odJournalEntriesLineDA.CALLAZA_p_CostingCode4 = "";
                                odJournalEntriesLineDA.CALLAZA_p_CostingCode5 = "";
                            }

                            if (callaza_a_bProjectCodeDAL == true)
                            {
                                odJournalEntriesLineDA.CALLAZA_p_ProjectCode = sProject;
                            }
                            else
                            { odJournalEntriesLineDA.CALLAZA_p_ProjectCode = ""; }

                            odJournalEntriesLineDA.CALLAZA_p_Reference1 = callaza_a_sRef1;
                            odJournalEntriesLineDA.CALLAZA_p_Reference2 = sYourReference;
                            odJournalEntriesLineDA.CALLAZA_p_LineMemo = callaza_i_sMemoJE + sMemoRozpisPredpisu;

                            // Poboèky
                            if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                                odJournalEntriesLineDA.CALLAZA_p_BPLID = iPobocka;

                            odJournelEntries.CALLAZA_m_JournalEntriesLineAdd(odJournalEntriesLineDA);
                        }

                        // Správa do riadku JE
                        sSUM = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drPolozka["Col5"].ToString());
                        // Every row, including the first of its group, adds its own debit line on
                        // Col1 with its Col5 and Col8 amounts.
                        fSUM = base.CALLAZA_m_ParseDouble(sSUM);
                        sSST = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drPolozka["Col8"].ToString());
                        fSST = base.CALLAZA_m_ParseDouble(sSST);

                        odJournalEntriesLineMD = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                        odJournalEntriesLineMD.CALLAZA_p_ShortName = sFANazov;
                        odJournalEntriesLineMD.CALLAZA_p_ContraAccount = sKUZMD;
                        odJournalEntriesLineMD.CALLAZA_p_Debit = fSUM;
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                            odJournalEntriesLineMD.CALLAZA_p_DebitSys = fSST;

                        if (callaza_a_bCostingCodeMD == true)
                        {
                            odJournalEntriesLineMD.CALLAZA_p_CostingCode = drPolozka["Col61"].ToString();
                            odJournalEntriesLineMD.CALLAZA_p_CostingCode2 = drPolozka["Col62"].ToString();
                            odJournalEntriesLineMD.CALLAZA_p_CostingCode3 = drPolozka["Col63"].ToString();
                            odJournalEntriesLineMD.CALLAZA_p_CostingCode4 = drPolozka["Col64"].ToString();
                            odJournalEntriesLineMD.CALLAZA_p_CostingCode5 = drPolozka["Col65"].ToString();
                        }
                        else
                        {
                            odJournalEntriesLineMD.CALLAZA_p_CostingCode = "";
                            odJournalEntriesLineMD.CALLAZA_p_CostingCode2 = "";
                            odJournalEntriesLineMD.CALLAZA_p_CostingCode3 = "";
                            odJournalEntriesLineMD.CALLAZA_p_CostingCode4 = "";
                            odJournalEntriesLineMD.CALLAZA_p_CostingCode5 = "";
                        }

                        if (callaza_a_bProjectCodeMD == true)
                        {
                            odJournalEntriesLineMD.CALLAZA_p_ProjectCode = sProject;
                        }
                        else
                        { odJournalEntriesLineMD.CALLAZA_p_ProjectCode = ""; }

                        odJournalEntriesLineMD.CALLAZA_p_Reference1 = callaza_a_sRef1;
                        odJournalEntriesLineMD.CALLAZA_p_Reference2 = sYourReference;
                        odJournalEntriesLineMD.CALLAZA_p_LineMemo = callaza_i_sMemoJE + sMemoRozpisPredpisu;

                        // Poboèky
                        if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                            odJournalEntriesLineMD.CALLAZA_p_BPLID = iPobocka;

                        odJournelEntries.CALLAZA_m_JournalEntriesLineAdd(odJournalEntriesLineMD);


                        // Remembered so that the next row can tell whether the cost-centre group
                        // has changed.
                        sTemp_CPI = sCostingCode;

                    }

                    // After the loop, the last group's entry is added and the whole batch is
                    // committed. No row is flagged in this method; CALLAZA_m_HandleZauctujOdpisy2
                    // runs the cost-centre insert afterwards.
                    if(!odJournelEntries.Equals(null))
                    //vytvorenie posledneho dokladu
                        odJournelEntries.CALLAZA_m_JournalEntriesAdd(odJournelEntries);
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);



                }
            }
            catch (Exception err)
            {
                bUspesneZauctovane = false;
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_05");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + err.Message+ " (CALLAZA_m_ZauctujJournalEntriesPomerne)");
                // Rolls back every entry added so far, since they all share the one transaction.
                if (CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
            }
            return bUspesneZauctovane;
        }

        /// <summary>
        /// Flags the rows of one posted entry. In month mode the update gets document, posting
        /// date, transaction ID, both accounts and the asset value, and the period command then
        /// runs as prepared at load. In fiscal mode, date and transaction ID are not substituted.
        /// Both commands run through CALLAZA_m_GetDataSupply, and their results are ignored.
        /// </summary>
        private void CALLAZA_m_NastavPriznakZauctovania(string callaza_a_sReference, string callaza_a_sUcetMDO, string callaza_a_sUcetDO, string callaza_a_sTransId, string callaza_a_sTrieda)
        {
            string sSQL;
            string sSQL2;
            try
            {
                // Vytvor SQL na nastavenie príznaku účtovania
                if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "1")
                {
                    // callaza_a_sUcetMDO receives the debit account from Col1 and
                    // callaza_a_sUcetDO the credit account from Col2, as the caller passes them.
                    sSQL = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_doklad", callaza_a_sReference);
                    sSQL = sSQL.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);
                    sSQL = sSQL.Replace("callaza_TransId", callaza_a_sTransId);
                    sSQL = sSQL.Replace("callaza_ucetMDO", callaza_a_sUcetMDO);
                    sSQL = sSQL.Replace("callaza_ucetDO", callaza_a_sUcetDO);
                    sSQL = sSQL.Replace("callaza_Trieda", callaza_a_sTrieda);


                    sSQL2 = callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac;
                    CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQL);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQL2);
                }

                else if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "2")
                {
                    sSQL = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_doklad", callaza_a_sReference);
                    sSQL = sSQL.Replace("callaza_ucetMDO", callaza_a_sUcetMDO);
                    sSQL = sSQL.Replace("callaza_ucetDO", callaza_a_sUcetDO);
                    sSQL = sSQL.Replace("callaza_Trieda", callaza_a_sTrieda);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSQL);

                    CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokFiskal);
                }
            }
            catch (Exception err)
            {
                // Rethrown so that the caller's catch rolls back the open transaction together
                // with its journal entry.
                throw (err);
            }
        }
        #endregion



        /// <summary>
        /// Builds the period text as EV1, " - ", EV2 and passes it, with the three current queries
        /// and the currency, to the print class. The detail query is read through its property, so
        /// the current posting date is already substituted.
        /// </summary>
        private void CALLAZA_m_HandleTlacPrehladu()
        {
            try
            {
                string sObdobie = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EV1").ToString();
                sObdobie = sObdobie + " - " + CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EV2").ToString();

                CALLAZA_TlacSpracovanieUctOdpisov tlac = new CALLAZA_TlacSpracovanieUctOdpisov(CALLAZA_p_Bussiness);
                tlac.CALLAZA_m_TlacSpracovanieUctOdpisov(sObdobie, CALLAZA_p_SumarnyPrehlad, CALLAZA_p_RozpisPoloziek, CALLAZA_p_CelkovySumar, callaza_i_sMena);
            }
            catch (Exception err)
            {
                throw (err);
            }
        }

        /// <summary>
        /// Rebuilds the series combo for the current posting date and keeps the previous choice
        /// only if it is still among the new values. For example, a previous value missing from the
        /// new list becomes "0".
        /// </summary>
        private void CALLAZA_m_NacitanieSeries()
        {
            try
            {
                // Saved before the valid values are reloaded, so that it can be matched against
                // the new list.
                string temp = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;

                string sSQL = callaza_i_sSelectSeries.Replace("callaza_parameter", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox, sSQL, true);
                string value = "0";

                foreach (ValidValue clsValidValue in CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                {
                    if (clsValidValue.Value == temp)
                    {
                        value = temp;
                    }
                }
                CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = value;

            }
            catch (Exception err)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + err.Message);
            }
        }

        /// <summary>
        /// Nastav priznak zauctovania odpisov DM
        /// </summary>
        private void CALLAZA_m_NastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska()
        {

            try
            {
                // Fills the document from CALLAZA_EID and the timestamp and form number taken from
                // the parent at load. The command runs after the grouped posting has committed,
                // outside its transaction.
                callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_doklad", CALLAZA_p_Items["CALLAZA_EID"].CALLAZA_p_Value);
                callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_FormNumber", Convert.ToString(callaza_i_iFormNumber));

                // Executed through CALLAZA_m_ExecSQLCommand, unlike the posted-flag updates, which
                // run through CALLAZA_m_GetDataSupply.
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska);

            }
            catch (Exception err)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska :: " + err.Message);
            }
        }




        #endregion

    }
}
