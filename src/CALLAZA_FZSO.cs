/*
 * Lists asset depreciation for a period chosen on a parent CALLAZA_FDSO form, either the rows
 * still to be posted or the rows already posted, and posts the unposted rows as journal entries.
 * The constructor loads SQL templates by entry number from the add-on's XML source.
 * CALLAZA_m_LoadForm then fills most of their text markers in place, from settings and from the
 * parent form, but leaves the year, month and posting-date markers so the queries can be rebuilt
 * later. The button handlers reload the two matrices, print the overview, or post. Posting gets a
 * document number from a stored procedure, adds entries inside company transactions, runs flag
 * updates, then recalculates asset prices and refreshes the parent form.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.JournalEntries;
using SAPbouiCOM;
using SAPbobsCOM;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Form class whose state is mostly SQL template strings edited in place. Each marker in a
    /// field can be replaced only once, so the call order matters: the constructor first, then
    /// CALLAZA_m_FormLoadEvent, then the button and validate handlers.
    /// </summary>
    public class CALLAZA_FZSO : CALLAZA_Form
    {
        /// <summary>
        /// Scratch holder for the last localized message. Several handlers fill it just before
        /// showing a message box, so its value between calls carries no meaning.
        /// </summary>
        private string callaza_i_sErrMsg = String.Empty;
        /// <summary>
        /// Fixed argument passed to the _GetINVCislo stored procedure in
        /// CALLAZA_m_GetInventarneCislo. It is never changed in this class.
        /// </summary>
        private string callaza_i_sDM_Flag = "I";
        /// <summary>
        /// Query text now shown in the summary matrix CALLAZA_MDOK. It is replaced on every load or
        /// reload and handed to the print routine by CALLAZA_m_HandleTlacPrehladu.
        /// </summary>
        private string callaza_i_sSumarnyPrehlad = "";
        /// <summary>
        /// Detail query text for matrix CALLAZA_MDOKP. It may still contain the
        /// callaza_DatumUctovania marker, which the property getter replaces on every read.
        /// </summary>
        private string callaza_i_sRozpisPoloziek = "";
        /// <summary>
        /// Totals query text. The same query fills CALLAZA_ESUM and CALLAZA_ESUMSM and is passed to
        /// the print routine.
        /// </summary>
        private string callaza_i_sCelkovySumar = "";
        /// <summary>
        /// Reference read from column CALLAZA_ER1 of the movement settings row. It becomes
        /// Reference on every journal entry header and Reference1 on every line. It stays empty
        /// when the settings query returns no rows.
        /// </summary>
        private string callaza_i_sRef1 = "";
        /// <summary>
        /// Currency value from the currency query, filled in CALLAZA_m_LoadForm. It is used only as
        /// the last argument of the print routine.
        /// </summary>
        private string callaza_i_sMena = "";
        /// <summary>
        /// True until the first CALLAZA_m_LoadForm finishes; its finally block clears it even on
        /// failure. While it is true, the validate handler skips the reload and the series combo
        /// click.
        /// </summary>
        private bool callaza_i_bLoadForm = true;
        /// <summary>
        /// Copied from the parent form only when both split-posting settings are on. It is
        /// substituted for callaza_Znacka in the monthly selects and later in the split statement,
        /// so both refer to the same parent run.
        /// </summary>
        private string callaza_i_sCasovaZnacka = "";
        /// <summary>
        /// Whether posting is allowed for the loaded period. It is computed in CALLAZA_m_LoadForm
        /// and mirrored into item CALLAZA_HSP, which CALLAZA_m_HandleZauctujOdpisy checks. It is
        /// reset to false after every posting run.
        /// </summary>
        private bool callaza_i_bSpracovaniePovolene = false;
        /// <summary>
        /// Prefix of every journal entry memo and line memo, read from localized message
        /// CALLAZA_FZSO_01 in the constructor. The period text from EV1 and EV2 is appended to it
        /// at posting time.
        /// </summary>
        private string callaza_i_sMemoJE;
        /// <summary>
        /// Set from columns CALLAZA_HSM and CALLAZA_HSD of the movement settings. They decide
        /// whether costing codes from Col61 to Col65 go on the debit and credit lines, and whether
        /// the KST markers in the queries stay active.
        /// </summary>
        private bool callaza_i_bCostingCodeMD = false;
        private bool callaza_i_bCostingCodeDAL = false;
        /// <summary>
        /// Set from columns CALLAZA_HPM and CALLAZA_HPD. Each one decides whether that side's line
        /// carries the row's Col7 as project code. Either one set puts Col7 on the entry header.
        /// </summary>
        private bool callaza_i_bProjectCodeMD = false;
        private bool callaza_i_bProjectCodeDAL = false;
        /// <summary>
        /// Both are read as 'Y' from the posting settings in the constructor. Only when both are
        /// true does the form use the split template entries, the grouped posting per Col10 value,
        /// the time-stamp and form-number markers, and the split statement.
        /// </summary>
        private bool callaza_i_bPomerneUctovanieSTR = false;
        private bool callaza_i_bOdpisyStredisko = false;
        /// <summary>
        /// SQL templates loaded by entry number from the XML source. Until CALLAZA_m_LoadForm and
        /// the handlers replace them, they hold markers such as callaza_rok, callaza_mesiac,
        /// callaza_majetok and callaza_vybraneKarty1.
        /// </summary>
        private string callaza_i_sSelectOdpisyZauctovaneRokMesiac = "";
        private string callaza_i_sSelectOdpisyNezauctovaneRokMesiac = "";
        private string callaza_i_sSelectOdpisyZauctovaneRokFiskal = "";
        private string callaza_i_sSelectOdpisyNezauctovaneRokFiskal = "";
        private string callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = "";
        private string callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = "";
        private string callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = "";
        private string callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = "";
        private string callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = "";
        private string callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = "";
        private string callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal = "";
        private string callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal = "";
        /// <summary>
        /// Templates asking whether annual or monthly processing is allowed. CALLAZA_m_LoadForm
        /// reads only the first column of the first row of their result.
        /// </summary>
        private string callaza_i_sSelectPovolenyRocnyOdpis = "";
        private string callaza_i_sSelectPovolenyMesacnyOdpis = "";
        /// <summary>
        /// Statements run per posted entry by CALLAZA_m_NastavPriznakZauctovania, for the monthly
        /// and the fiscal interval. They are loaded through the same select loader as the queries.
        /// </summary>
        private string callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = "";
        private string callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = "";
        /// <summary>
        /// Period statements that run right after each flag update. The monthly one gets its year
        /// and month in place during CALLAZA_m_LoadForm.
        /// </summary>
        private string callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac = "";
        private string callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokFiskal = "";
        /// <summary>
        /// Movement settings query. Its first row supplies the four code flags and Ref1.
        /// </summary>
        private string callaza_i_sSelectNastaveniaPohybu = "";
        /// <summary>
        /// Currency query. It takes the parent's current year and the add-on code at
        /// callaza_parameter1 and callaza_parameter2.
        /// </summary>
        private string callaza_i_sSelectMena = "";
        /// <summary>
        /// Series list query, which takes the posting date at callaza_parameter, and the query
        /// giving the default series selected on a monthly load.
        /// </summary>
        private string callaza_i_sSelectSeries = "";
        private string callaza_i_sSelectNastavenaSeria = "";
        /// <summary>
        /// Statement run once after a successful split posting. It takes the document number, time
        /// stamp and form number.
        /// </summary>
        private string callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = "";
        /// <summary>
        /// Branch list used as valid values of the ColBPL and ColBPLP matrix columns.
        /// </summary>
        private string callaza_i_sSelectZoznamPobociek = "";
        /// <summary>
        /// Form number copied from the parent together with the time stamp. It is used only in
        /// split mode.
        /// </summary>
        private int callaza_i_iFormNumber;
        /// <summary>
        /// Set from CALLAZA_HUO when the user confirms posting. It decides whether posting runs on
        /// a separate thread and whether the controls are re-enabled afterwards.
        /// </summary>
        private bool callaza_i_bUctovatVPozadi = false;

        /// <summary>
        /// Parent form as CALLAZA_FDSO. It is null unless the parent's full type name matches
        /// exactly; while it is null, CALLAZA_m_LoadForm and CALLAZA_m_HandleZauctovane do nothing.
        /// </summary>
        private CALLAZA_FDSO callaza_i_clsFDSO;
        private CALLAZA_AddOn callaza_i_clsAddOn;


        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="callaza_a_clsAddOn">Instancia triedy AddOnu</param>
        /// <param name="callaza_a_sFormName">Nazov formulara</param>
        public CALLAZA_FZSO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Stored before anything else. CALLAZA_p_AddOn, and through it CALLAZA_p_Bussiness,
            // read this field, so the following lines depend on it.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Both flags must be known before CALLAZA_m_SettingFormSelects, which picks template
            // entries from them. Any setting value other than 'Y' gives false.
            callaza_i_bPomerneUctovanieSTR = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaUctovania("PomerneUctovanieSTR") == "Y" ? true : false;
            callaza_i_bOdpisyStredisko = CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaUctovania("OdpisyStredisko") == "Y" ? true : false;
            // Memo prefix comes from the localized message table for this form name.
            callaza_i_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FZSO_01");
            // The parent reference is resolved first, then the templates are chosen. Both steps
            // run before the form load event can use either of them.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }

        /// <summary>
        /// Keeps a typed reference only when the parent's runtime full name is exactly
        /// CALLAZA.MAJETOK.CALLAZA_FDSO. A null parent, a subclass or any other parent leaves
        /// callaza_i_clsFDSO null.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                string callaza_l_sClass = CALLAZA_p_ParentObject.GetType().FullName;
                if (callaza_l_sClass == "CALLAZA.MAJETOK.CALLAZA_FDSO")
                {
                    callaza_i_clsFDSO = (CALLAZA_FDSO)CALLAZA_p_ParentObject;
                }
            }
        }
        /// <summary>
        /// Loads the templates only for a CALLAZA_FDSO parent; for any other parent every template
        /// stays an empty string. GetType is called on the parent directly, so this method expects
        /// a non-null parent object.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            string callaza_l_sClass = CALLAZA_p_ParentObject.GetType().FullName;
            if (callaza_l_sClass == "CALLAZA.MAJETOK.CALLAZA_FDSO")
            {

                // When both split settings are on, entries 101, 201, 501 and 181 are used in place
                // of 1, 2, 5 and 18. The posted summary and posted total also switch, from 8 and
                // 20 to the same 501 and 181.
                if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {
                    callaza_i_sSelectOdpisyZauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 101);
                }
                else
                {
                    callaza_i_sSelectOdpisyZauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
                }

                if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {
                    callaza_i_sSelectOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 201);
                }
                else
                {
                    callaza_i_sSelectOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                }

                // The detail, summary and total templates for the fiscal interval have no split
                // variant and are loaded the same way in both modes.
                callaza_i_sSelectOdpisyZauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                callaza_i_sSelectOdpisyNezauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);

                // Unposted monthly summary, with the split or the plain entry chosen by the same
                // two flags.
                if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {
                    callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 501);
                }
                else
                {
                    callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                }
                if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                {
                    callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 181);
                }
                else
                {
                    callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
                }
                // Unposted fiscal summary and total. The same fiscal entries serve both modes.
                callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
                callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);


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

                callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
                callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);

                // Permission templates. The annual one later gets callaza_majetok replaced; the
                // monthly one gets year and month replaced in a local copy.
                callaza_i_sSelectPovolenyRocnyOdpis = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
                callaza_i_sSelectPovolenyMesacnyOdpis = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);

                // Flag and period statements for both intervals, run per posted entry.
                callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
                callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
                callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
                callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokFiskal = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
                // Settings, currency, series and branch queries are independent of the split mode.
                callaza_i_sSelectNastaveniaPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
                callaza_i_sSelectMena = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 22);
                callaza_i_sSelectSeries = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 23);
                callaza_i_sSelectNastavenaSeria = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 24);
                // Split statement, run by
                // CALLAZA_m_NastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska after a
                // successful split posting.
                callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 25);
                callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 26);
            }
        }

        #region Properties

        /// <summary>
        /// Add-on instance passed to the constructor. The business helper and the application
        /// object are reached through it.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        /// <summary>
        /// Business helper taken from the add-on instance. It is usable only after the constructor
        /// has stored callaza_i_clsAddOn.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// Typed parent, or null when the parent is not a CALLAZA_FDSO.
        /// </summary>
        public CALLAZA_FDSO CALLAZA_p_ParentFormFDSO
        {
            get { return callaza_i_clsFDSO; }
        }

        /// <summary>
        /// Summary query text, replaced on each load and reload and passed to printing.
        /// </summary>
        public string CALLAZA_p_SumarnyPrehlad
        {
            get { return callaza_i_sSumarnyPrehlad; }
            set { callaza_i_sSumarnyPrehlad = value; }
        }

        /// <summary>
        /// The getter replaces callaza_DatumUctovania with the current value of CALLAZA_EDU on
        /// every read, so printing uses the posting date shown at that moment. The setter stores
        /// the text unchanged, marker included.
        /// </summary>
        public string CALLAZA_p_RozpisPoloziek
        {
            get
            {
                {
                    return callaza_i_sRozpisPoloziek.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);
                }
            }
            set { callaza_i_sRozpisPoloziek = value; }
        }

        /// <summary>
        /// Totals query text, with the posting date already substituted where the query uses it.
        /// </summary>
        public string CALLAZA_p_CelkovySumar
        {
            get { return callaza_i_sCelkovySumar; }
            set { callaza_i_sCelkovySumar = value; }
        }

        #endregion

        #region Event metody
        /// <summary>
        /// Metoda volana po uspesnom nacitani formulara z XML suboru.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form is filled before the base load handling runs.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Metoda sa vola po kliknuti kurzorom mysi na polozku formulara.
        /// </summary>
        /// <param name="pVal">Informacie o eventu, ktory nastal v aplikacii SAP Business One.</param>
        /// <param name="BubbleEvent">Priznak informujuci ci developer chce dovolit spustenie SAP eventu.</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Any exception from the three button handlers is shown in a message box and not
            // rethrown, so the base handler below always runs and sets BubbleEvent.
            try
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_BZO":
                        // Posting starts only when the summary matrix CALLAZA_MDOK has rows. An
                        // empty list does nothing and shows no message.
                        if (CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_RowsCount() > 0)
                        {
                            CALLAZA_m_HandleZauctujOdpisy();
                        }
                        break;
                    case "CALLAZA_HZ":
                        // CALLAZA_HZ switches between the posted and unposted view. The reload
                        // reads the checkbox state itself.
                        CALLAZA_m_HandleZauctovane();
                        break;
                    case "CALLAZA_BTP":
                        // Printing uses whatever query texts the last load or reload stored.
                        CALLAZA_m_HandleTlacPrehladu();
                        break;
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message);
            }

            // The base handler runs for every item, including the ones handled above.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Metoda sa vola pri validacii polozky formulara.
        /// </summary>
        /// <param name="pVal">Informacie o eventu, ktory nastal v aplikacii SAP Business One.</param>
        /// <param name="BubbleEvent">Priznak informujuci ci developer chce dovolit spustenie SAP eventu.</param>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Only the posting date item is handled; every validation then goes to the base class.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_EDU":
                    // Only a real change of the posting date triggers work, because the date feeds
                    // the series query and the unposted queries.
                    if (pVal.ItemChanged)
                    {
                        // The matrices are reloaded only after the initial load, only while the
                        // unposted view is shown and only with both split settings on, so the
                        // unposted rows are read again with the new date.
                        if (!callaza_i_bLoadForm && !(bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HZ") && callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                        {
                            CALLAZA_m_HandleZauctovane();
                        }

                        // The series list is rebuilt on every date change, even during loading,
                        // because the series query takes the date as its parameter.
                        CALLAZA_m_NacitanieSeries();

                        // After loading, the series combo is clicked when the rebuilt list has
                        // more than one entry.
                        if (!callaza_i_bLoadForm && CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues.Count > 1)
                        {
                            CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_m_Click();
                        }
                    }
                    break;
            }
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region Private Metody

        /// <summary>
        /// Nacita udaje do formulara.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            string callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed = "";        /*Variavle pro prepsany string slouzi k tomu aby preveden select po parsovani zustal v originalni podobe
                                                                                  a na nej se mohlo iterovat v ostatnich case-ach*/
            string callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed = "";
            string callaza_l_sSelectOdpisyNezauctovaneRokMesiacParsed = "";
            
            // Declared outside the try so that the finally block can dispose whichever data supply
            // was assigned last.
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            try
            {
                // Without a CALLAZA_FDSO parent the whole body is skipped. The finally block still
                // clears callaza_i_bLoadForm and unfreezes and updates the form.
                if (CALLAZA_p_ParentFormFDSO != null)
                {
                    // Changes the field itself: the year and the add-on code replace their markers
                    // for good. A second load would find no markers left to replace.
                    callaza_i_sSelectMena = callaza_i_sSelectMena.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                    callaza_i_sSelectMena = callaza_i_sSelectMena.Replace("callaza_parameter2", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                    callaza_i_sMena = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectMena);

                    // Both matrices are emptied before branch values and data are set.
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(this.CALLAZA_p_SboForm, "CALLAZA_MDOK");
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(this.CALLAZA_p_SboForm, "CALLAZA_MDOKP");

                    // Frozen so the many item changes below are not redrawn one by one. The
                    // finally block always unfreezes.
                    this.CALLAZA_p_SboForm.Freeze(true);

                    //Naplnenie comboboxu pobocky
                    CALLAZA_m_SetColumnValidValuesDB((Matrix)CALLAZA_p_SboForm.Items.Item("CALLAZA_MDOK").Specific, "ColBPL", callaza_i_sSelectZoznamPobociek, true);
                    // Both matrices get the same branch list, in ColBPL and ColBPLP. The true
                    // argument is passed through to the helper unchanged.
                    CALLAZA_m_SetColumnValidValuesDB((Matrix)CALLAZA_p_SboForm.Items.Item("CALLAZA_MDOKP").Specific, "ColBPLP", callaza_i_sSelectZoznamPobociek, true);

                    /*** Nastavenia pro kombinovane ucetnictvi MD/DAL, ***/
                    callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaPohybu);
                    // If the settings query returns no rows, all four code flags stay false and
                    // Ref1 stays empty. The KST, PRJ, BPL and callaza_FUNCTION88 markers are then
                    // never replaced and remain in the SQL text.
                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                    {

                        // A costing code is used on the debit or credit side only when the
                        // matching settings column is exactly 'Y'.
                        if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSM"].CALLAZA_p_Value == "Y")
                        {
                            callaza_i_bCostingCodeMD = true;
                        }
                        if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSD"].CALLAZA_p_Value == "Y")
                        {
                            callaza_i_bCostingCodeDAL = true;
                        }
                        // The markers switch SQL lines on and off. The active marker becomes an
                        // empty string, and the inactive one becomes '--', which comments out the
                        // rest of its SQL line. Example: with costing on the debit side,
                        // callaza_povolitKST becomes '' and callaza_povolit1KST becomes '--'. The
                        // line with the first marker then runs and its alternative is ignored;
                        // with both flags off it is the reverse.
                        string callaza_l_sSTRactive = ((callaza_i_bCostingCodeMD) || (callaza_i_bCostingCodeDAL)) ? "" : "--";
                        string callaza_l_sSTRnotactive = ((callaza_i_bCostingCodeMD) || (callaza_i_bCostingCodeDAL)) ? "--" : "";
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolitKST", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolit1KST", callaza_l_sSTRnotactive);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolitKST", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolit1KST", callaza_l_sSTRnotactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolitKST", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolit1KST", callaza_l_sSTRnotactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolitKST", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolit1KST", callaza_l_sSTRnotactive);

                        // The flag and split statements carry only the active variant, so with
                        // costing codes off their marked lines are commented out.
                        callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_povolitKST", callaza_l_sSTRactive);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_povolitKST", callaza_l_sSTRactive);
                        callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_povolitKST", callaza_l_sSTRactive);

                        // callaza_FUNCTION88 in both flag statements follows the same costing-code
                        // switch as callaza_povolitKST.
                        callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_FUNCTION88", callaza_l_sSTRactive);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_FUNCTION88", callaza_l_sSTRactive);


                        // The project flags come from the same settings row and work like the
                        // costing flags.
                        if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPM"].CALLAZA_p_Value == "Y")
                        {
                            callaza_i_bProjectCodeMD = true;
                        }
                        if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPD"].CALLAZA_p_Value == "Y")
                        {
                            callaza_i_bProjectCodeDAL = true;
                        }
                        // The two local switch strings are reused for the PRJ markers, so they
                        // must be reassigned before the replacements below.
                        callaza_l_sSTRactive = ((callaza_i_bProjectCodeMD) || (callaza_i_bProjectCodeDAL)) ? "" : "--";
                        callaza_l_sSTRnotactive = ((callaza_i_bProjectCodeMD) || (callaza_i_bProjectCodeDAL)) ? "--" : "";
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolitPRJ", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolit1PRJ", callaza_l_sSTRnotactive);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolitPRJ", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolit1PRJ", callaza_l_sSTRnotactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolitPRJ", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolit1PRJ", callaza_l_sSTRnotactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolitPRJ", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolit1PRJ", callaza_l_sSTRnotactive);

                        callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_povolitPRJ", callaza_l_sSTRactive);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_povolitPRJ", callaza_l_sSTRactive);
                        callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_povolitPRJ", callaza_l_sSTRactive);

                        // Aktivita BPL
                        callaza_l_sSTRactive = CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() ? "" : "--";
                        // The branch markers follow whether branches are enabled for the company,
                        // not the movement settings. The same check decides whether the journal
                        // lines get BPLID.
                        callaza_l_sSTRnotactive = CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() ? "--" : "";
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolitBPL", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_povolit1BPL", callaza_l_sSTRnotactive);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolitBPL", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_povolit1BPL", callaza_l_sSTRnotactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolitBPL", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_povolit1BPL", callaza_l_sSTRnotactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolitBPL", callaza_l_sSTRactive);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_povolit1BPL", callaza_l_sSTRnotactive);

                        callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_povolitBPL", callaza_l_sSTRactive);
                        callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_povolitBPL", callaza_l_sSTRactive);
                        callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_povolitBPL", callaza_l_sSTRactive);

                        // Ref1 is read from the same first settings row.
                        callaza_i_sRef1 = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ER1"].CALLAZA_p_Value;

                        // Released once the settings are read. The variable is reassigned by the
                        // later queries.
                        callaza_l_clsDataSupply.Dispose();

                    }

                    /*** Selecty pro vymezeny vyber majetku ***/
                    string callaza_l_sSelect2 = "";
                    // An empty card selection turns callaza_vybraneKarty1 into '--', which
                    // disables the line carrying it. A non-empty selection checks option
                    // CALLAZA_OV2, puts the selection text in place of callaza_vybraneKarty2, and
                    // turns callaza_vybraneKarty1 into an empty string.
                    if (callaza_i_clsFDSO.CALLAZA_p_VybraneKarty == "")
                    {
                        callaza_l_sSelect2 = "--";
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
                    // callaza_l_sSelect2 is '--' or '' from the branch above, so
                    // callaza_vybraneKarty1 is replaced in every listed template in both cases.
                    callaza_i_sSelectOdpisyNezauctovaneRokFiskal = callaza_i_sSelectOdpisyNezauctovaneRokFiskal.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sSelectOdpisyNezauctovaneRokMesiac = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);

                    callaza_i_sSelectOdpisyZauctovaneRokFiskal = callaza_i_sSelectOdpisyZauctovaneRokFiskal.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sSelectOdpisyZauctovaneRokMesiac = callaza_i_sSelectOdpisyZauctovaneRokMesiac.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);
                    callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_vybraneKarty1", callaza_l_sSelect2);

                    /*** Nastaveni cisla majetku ***/

                    if (callaza_i_clsFDSO.CALLAZA_p_DruhMajetku == 'D')
                    {
                        // Asset kind 'D' checks option CALLAZA_ODM; any other kind checks
                        // CALLAZA_OPM.
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_ODM", "Y");
                    }
                    else
                    {
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_OPM", "Y");
                    }

                    // The same asset kind character replaces callaza_majetok in the data
                    // templates, the annual permission template and both flag statements. The
                    // monthly permission template is not among them.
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

                    /*** Ak sa pouzivaju pomerne odpisy na strediska tak sa zakaze zauctovanie v pozadi  ***/

                    if (callaza_i_bOdpisyStredisko && callaza_i_bPomerneUctovanieSTR)
                    {
                        // Besides blocking background posting, this mode ties the monthly selects
                        // to the parent run. The parent's time stamp and form number replace
                        // callaza_Znacka and callaza_FormNumber, while the fiscal templates are
                        // left untouched.
                        CALLAZA_p_Items["CALLAZA_HUO"].CALLAZA_p_SboItem.Enabled = false;
                        callaza_i_sCasovaZnacka = CALLAZA_p_ParentFormFDSO.CALLAZA_p_CasovaZnacka;
                        callaza_i_iFormNumber = CALLAZA_p_ParentFormFDSO.CALLAZA_p_FormNumber;
                        callaza_i_sSelectOdpisyNezauctovaneRokMesiac = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectOdpisyNezauctovaneRokMesiac = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_FormNumber", callaza_i_iFormNumber.ToString());
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_FormNumber", callaza_i_iFormNumber.ToString());
                        callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_FormNumber", callaza_i_iFormNumber.ToString());

                        callaza_i_sSelectOdpisyZauctovaneRokMesiac = callaza_i_sSelectOdpisyZauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectOdpisyZauctovaneRokMesiac = callaza_i_sSelectOdpisyZauctovaneRokMesiac.Replace("callaza_FormNumber", callaza_i_iFormNumber.ToString());
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_FormNumber", callaza_i_iFormNumber.ToString());
                        callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                        callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac.Replace("callaza_FormNumber", callaza_i_iFormNumber.ToString());
                    }


                    // Without permission for module PREMAJ, the label and both asset-kind options
                    // are hidden. The options were still set above.
                    if (!CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ", false, false))
                    {
                        CALLAZA_p_Items["CALLAZA_LM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_ODM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_OPM"].CALLAZA_p_SboItem.Visible = false;
                    }

                    // Interval '1' works on one month. EV1 and EV2 show the parent's current month
                    // and year, and the parent form derives the posting date from them.
                    if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "1")
                    {
                        CALLAZA_p_SboForm.Title = CALLAZA_p_SboForm.Title + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                        // EV1 and EV2 also form the memo suffix and the printed period, so they
                        // must be set before any posting.
                        CALLAZA_p_Items["CALLAZA_EV1"].CALLAZA_p_Value = (CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        CALLAZA_p_Items["CALLAZA_EV2"].CALLAZA_p_Value = (CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);

                        CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted = callaza_i_clsFDSO.CALLAZA_m_NastavDatumUctovaniaMesacny(CALLAZA_p_Items["CALLAZA_EV1"].CALLAZA_p_Value, CALLAZA_p_Items["CALLAZA_EV2"].CALLAZA_p_Value);
                        // The default series comes from the configured-series query.
                        // CALLAZA_m_NacitanieSeries then rebuilds the list for the new date and
                        // keeps that default only if the list still contains it.
                        CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectNastavenaSeria);
                        CALLAZA_m_NacitanieSeries();
                        string callaza_l_sPovolitOdpis = "";
                        // Posting is allowed only when the current year and month match the
                        // prescribed ones. Example: with the same year but current month 5 and
                        // prescribed month 6, the flag stays false.
                        if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok == CALLAZA_p_ParentFormFDSO.CALLAZA_p_PredpisanyRok)
                        {
                            if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac == CALLAZA_p_ParentFormFDSO.CALLAZA_p_PredpisanyMesiac)
                            {
                                callaza_i_bSpracovaniePovolene = true;
                            }
                        }

                        // Year and month go into a local copy, so the monthly permission field
                        // keeps its markers.
                        string callaza_l_sSelect = callaza_i_sSelectPovolenyMesacnyOdpis.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                        if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_l_sPovolitOdpis = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                        }
                        // A first value of '0' blocks posting and shows message _02. With no rows
                        // the text stays empty, so the year and month comparison alone decides.
                        if (callaza_l_sPovolitOdpis == "0")
                        {
                            callaza_i_bSpracovaniePovolene = false;
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        // CALLAZA_HSP mirrors the final decision. CALLAZA_m_HandleZauctujOdpisy
                        // reads it before posting.
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSP", callaza_i_bSpracovaniePovolene);
                        // Local copies get year, month and, where used, the posting date, so the
                        // stored templates keep their markers for the reloads in
                        // CALLAZA_m_HandleZauctovane. The detail copy keeps
                        // callaza_DatumUctovania; it is replaced when the matrix is filled and
                        // again by the CALLAZA_p_RozpisPoloziek getter.
                        callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed = callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed = callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        callaza_l_sSelectOdpisyNezauctovaneRokMesiacParsed = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        callaza_l_sSelectOdpisyNezauctovaneRokMesiacParsed = callaza_l_sSelectOdpisyNezauctovaneRokMesiacParsed.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);

                        callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed = callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed = callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);
                        // The printable texts are the same ones used to fill the matrices below.
                        CALLAZA_p_SumarnyPrehlad = callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed;
                        CALLAZA_p_RozpisPoloziek = callaza_l_sSelectOdpisyNezauctovaneRokMesiacParsed;
                        CALLAZA_p_CelkovySumar = callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed;



                    }
                    else if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "2")
                    {
                        // Interval '2' works on a fiscal-year span taken from the parent. The
                        // fiscal templates need no year or month.
                        string callaza_l_sSelectPovolenyOdpis = "";
                        CALLAZA_p_SboForm.Title = CALLAZA_p_SboForm.Title + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_03");

                        CALLAZA_p_Items["CALLAZA_EV1"].CALLAZA_p_Value = (CALLAZA_p_ParentFormFDSO.CALLAZA_p_FiskalnyRokOd);
                        CALLAZA_p_Items["CALLAZA_EV2"].CALLAZA_p_Value = (CALLAZA_p_ParentFormFDSO.CALLAZA_p_FiskalnyRokDo);

                        // Here the meaning of '0' is the reverse of the monthly case. A '0', or no
                        // rows at all, allows posting and checks CALLAZA_HSP; any other value
                        // shows message _04 and leaves processing disallowed.
                        callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectPovolenyRocnyOdpis);
                        if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_l_sSelectPovolenyOdpis = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                        }
                        else
                        {
                            callaza_l_sSelectPovolenyOdpis = "0";
                        }

                        if (callaza_l_sSelectPovolenyOdpis == "0")
                        {
                            callaza_i_bSpracovaniePovolene = true;
                            CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSP", true);
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_04");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        // Despite the local names, the fiscal templates are used here, with only
                        // the posting date substituted.
                        callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal;
                        callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed = callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        callaza_l_sSelectOdpisyNezauctovaneRokMesiacParsed = callaza_i_sSelectOdpisyNezauctovaneRokFiskal;
                        callaza_l_sSelectOdpisyNezauctovaneRokMesiacParsed = callaza_l_sSelectOdpisyNezauctovaneRokMesiacParsed.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal; //Celkovy sumar 
                        callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed = callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);
                        CALLAZA_p_SumarnyPrehlad = callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed;
                        CALLAZA_p_RozpisPoloziek = callaza_l_sSelectOdpisyNezauctovaneRokMesiacParsed;
                        CALLAZA_p_CelkovySumar = callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed;


                    }
                    //Nacitanie mesacnych a rocnych odpisov, suma, velka mena
                    callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                    callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                    callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac = callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                    callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac = callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);

                    // The detail matrix is filled first, then the summary matrix. Posting reads
                    // CALLAZA_MDOK, and the price recalculation reads column index 1 of
                    // CALLAZA_MDOKP.
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MDOKP", callaza_l_sSelectOdpisyNezauctovaneRokMesiacParsed.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted));
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MDOK", callaza_l_sSelectSumarOdpisyNezauctovaneRokMesiacParsed);

                    // The totals query fills the sum and the system-currency sum. With no rows
                    // both items keep their earlier values.
                    callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelectCelkovySumarOdpisyNezauctovaneRokMesiacParsed);
                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                    {
                        CALLAZA_p_Items["CALLAZA_ESUM"].CALLAZA_p_ValueConverted = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESUM"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESUMSM"].CALLAZA_p_Value;
                    }
                    // The main currency label always shows the local currency.
                    CALLAZA_p_Items["CALLAZA_EMENA"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;


                    //# Druhá mena

                    int callaza_l_iSirkaVelkaMena = 0;

                    // The second-currency items are shown only when local and system currency
                    // differ and system-currency evidence is enabled.
                    if ((CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency) && (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM))
                    {
                        CALLAZA_p_Items["CALLAZA_LSUMSM"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_EMENAS"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_EMENAS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                        // The combined width of the two amount columns is split evenly. Example:
                        // widths 80 and 40 give 120, so each becomes 60. When both are 0 the total
                        // falls back to 60, giving 30 each.
                        callaza_l_iSirkaVelkaMena = ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix).Columns.Item("Col5")).Width;
                        callaza_l_iSirkaVelkaMena += ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix).Columns.Item("Col8")).Width;
                        if (callaza_l_iSirkaVelkaMena == 0) callaza_l_iSirkaVelkaMena = 60;
                        ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix).Columns.Item("Col5")).Width = callaza_l_iSirkaVelkaMena/2;
                        ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix).Columns.Item("Col8")).Width = callaza_l_iSirkaVelkaMena/2;

                        // The detail matrix splits Col18 and Col21 the same way.
                        callaza_l_iSirkaVelkaMena = ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix).Columns.Item("Col18")).Width;
                        callaza_l_iSirkaVelkaMena += ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix).Columns.Item("Col21")).Width;
                        if (callaza_l_iSirkaVelkaMena == 0) callaza_l_iSirkaVelkaMena = 60;
                        ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix).Columns.Item("Col18")).Width = callaza_l_iSirkaVelkaMena/2;
                        ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix).Columns.Item("Col21")).Width = callaza_l_iSirkaVelkaMena/2;

                    }
                    else
                    {
                        // Without the second currency, the local amount column takes the combined
                        // width and the system column shrinks to 0. Example: 80 and 40 give Col5
                        // 120 and Col8 0; when both are 0, 120 is used.
                        callaza_l_iSirkaVelkaMena = ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix).Columns.Item("Col5")).Width + ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix).Columns.Item("Col8")).Width;
                        if (callaza_l_iSirkaVelkaMena == 0) callaza_l_iSirkaVelkaMena = 120;
                        ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix).Columns.Item("Col5")).Width = callaza_l_iSirkaVelkaMena;
                        ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_p_SboMatrix).Columns.Item("Col8")).Width = 0;

                        callaza_l_iSirkaVelkaMena = ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix).Columns.Item("Col18")).Width + ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix).Columns.Item("Col21")).Width;
                        if (callaza_l_iSirkaVelkaMena == 0) callaza_l_iSirkaVelkaMena = 120;
                        ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix).Columns.Item("Col18")).Width = callaza_l_iSirkaVelkaMena;
                        ((Column)((Matrix)CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_p_SboMatrix).Columns.Item("Col21")).Width = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrown to the caller once the finally block below has run.
                throw ex;
            }
            finally
            {
                // Cleared even after a failure, so later date validations behave as they do after
                // a normal load.
                callaza_i_bLoadForm = false;
                if (callaza_l_clsDataSupply != null) callaza_l_clsDataSupply.Dispose();

                // Always unfrozen, whether or not the body ran, then redrawn.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Metoda vrati nasledujuce inventarne cislo.
        /// </summary>
        /// <param name="callaza_a_sDM_Flag">Povodne cislo inventarizacie.</param>
        /// <returns>Nasledujuce cislo inventarizacie.</returns>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string callaza_l_sReference = "";                       //cislo dokladu
            ArrayList callaza_l_oPars = null;                       //parameter procedury
            CALLAZA_StoredProc callaza_l_clsStoredProc = null;          //uloz. procedura
            try
            {
                // Calls the procedure named sp_, then the namespace prefix, the add-on code and
                // _GetINVCislo, with the single flag argument. For example, prefix P and code C
                // give sp_PC_GetINVCislo.
                callaza_l_clsStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                callaza_l_oPars = new ArrayList();
                callaza_l_oPars.Add(callaza_a_sDM_Flag);
                CALLAZA_ResultSP callaza_l_clsResultSP = callaza_l_clsStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_l_oPars);
                // The number is read from the third column, index 2, of the first result row. On
                // an error or an empty result the error description is shown and an empty string
                // is returned, and posting goes on with that empty document number.
                if (!callaza_l_clsResultSP.CALLAZA_p_IsError && !callaza_l_clsResultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    callaza_l_sReference = callaza_l_clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The caller shows this value in CALLAZA_EID, where both posting methods read it as
            // Reference2.
            return callaza_l_sReference;
        }

        private void CALLAZA_m_PrepocetCien(string callaza_a_sMajetokID)
        {
            try
            {
                ArrayList callaza_l_oPars = new ArrayList();
                callaza_l_oPars.Add(callaza_a_sMajetokID);
                // Runs _GetCenyDM for one asset ID through the business helper. An error result is
                // only shown in a message box and not thrown, so the loop in
                // CALLAZA_m_HandleZauctujOdpisy2 continues with the next asset.
                CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetCenyDM", callaza_l_oPars);
                if (callaza_l_clsResultSP.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Nacita sumarne + detailne udaje.
        /// </summary>
        private void CALLAZA_m_HandleZauctovane()
        {
            string callaza_l_sSelectSumarOdpisyZauctovane = "";
            string callaza_l_sSelectOdpisyZauctovane = "";
            // The choice between the posted and unposted view comes from checkbox CALLAZA_HZ at
            // call time.
            string callaza_l_sSelectCelkovySumarOdpisyZauctovane = ""; bool callaza_l_bZauctovane = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HZ");
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            // Nothing happens without a CALLAZA_FDSO parent.
            if (CALLAZA_p_ParentFormFDSO != null)
            {

                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(CALLAZA_p_SboForm, "CALLAZA_MDOK");
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(CALLAZA_p_SboForm, "CALLAZA_MDOKP");
                // The sum is cleared first, so a totals query that returns no rows does not leave
                // the previous figure showing.
                CALLAZA_p_Items["CALLAZA_ESUM"].CALLAZA_p_Value = "";
                // Posted view: CALLAZA_HSP is forced off, so the posting button refuses rows that
                // are already posted. The posted monthly templates take only year and month.
                if (callaza_l_bZauctovane)
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSP", false);
                    if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "1")
                    {
                        callaza_l_sSelectSumarOdpisyZauctovane = callaza_i_sSelectSumarOdpisyZauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        callaza_l_sSelectSumarOdpisyZauctovane = callaza_l_sSelectSumarOdpisyZauctovane.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        callaza_l_sSelectOdpisyZauctovane = callaza_i_sSelectOdpisyZauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        callaza_l_sSelectOdpisyZauctovane = callaza_l_sSelectOdpisyZauctovane.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        callaza_l_sSelectCelkovySumarOdpisyZauctovane = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        callaza_l_sSelectCelkovySumarOdpisyZauctovane = callaza_l_sSelectCelkovySumarOdpisyZauctovane.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        CALLAZA_p_SumarnyPrehlad = callaza_l_sSelectSumarOdpisyZauctovane;
                        CALLAZA_p_RozpisPoloziek = callaza_l_sSelectOdpisyZauctovane;
                        CALLAZA_p_CelkovySumar = callaza_l_sSelectCelkovySumarOdpisyZauctovane;
                    }
                    else if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "2")
                    {
                        callaza_l_sSelectSumarOdpisyZauctovane = callaza_i_sSelectSumarOdpisyZauctovaneRokFiskal;
                        callaza_l_sSelectOdpisyZauctovane = callaza_i_sSelectOdpisyZauctovaneRokFiskal;
                        callaza_l_sSelectCelkovySumarOdpisyZauctovane = callaza_i_sSelectCelkovySumarOdpisyZauctovaneRokFiskal;
                        CALLAZA_p_SumarnyPrehlad = callaza_l_sSelectSumarOdpisyZauctovane;
                        CALLAZA_p_RozpisPoloziek = callaza_l_sSelectOdpisyZauctovane;
                        CALLAZA_p_CelkovySumar = callaza_l_sSelectCelkovySumarOdpisyZauctovane;


                    }
                }
                else
                {
                    // Unposted view: CALLAZA_HSP goes back to the value computed on load. Local
                    // copies of the unposted templates get year, month and the current posting
                    // date.
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSP", callaza_i_bSpracovaniePovolene);
                    if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "1")
                    {
                        callaza_l_sSelectSumarOdpisyZauctovane = callaza_i_sSelectSumarOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        callaza_l_sSelectSumarOdpisyZauctovane = callaza_l_sSelectSumarOdpisyZauctovane.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        callaza_l_sSelectSumarOdpisyZauctovane = callaza_l_sSelectSumarOdpisyZauctovane.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        // The detail query keeps callaza_DatumUctovania here. It is replaced below
                        // when the matrix is filled, and by the CALLAZA_p_RozpisPoloziek getter
                        // when printing.
                        callaza_l_sSelectOdpisyZauctovane = callaza_i_sSelectOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        callaza_l_sSelectOdpisyZauctovane = callaza_l_sSelectOdpisyZauctovane.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);

                        callaza_l_sSelectCelkovySumarOdpisyZauctovane = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokMesiac.Replace("callaza_rok", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyRok);
                        callaza_l_sSelectCelkovySumarOdpisyZauctovane = callaza_l_sSelectCelkovySumarOdpisyZauctovane.Replace("callaza_mesiac", CALLAZA_p_ParentFormFDSO.CALLAZA_p_AktualnyMesiac);
                        callaza_l_sSelectCelkovySumarOdpisyZauctovane = callaza_l_sSelectCelkovySumarOdpisyZauctovane.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);
                        CALLAZA_p_SumarnyPrehlad = callaza_l_sSelectSumarOdpisyZauctovane;
                        CALLAZA_p_RozpisPoloziek = callaza_l_sSelectOdpisyZauctovane;
                        CALLAZA_p_CelkovySumar = callaza_l_sSelectCelkovySumarOdpisyZauctovane;
                    }
                    else if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "2")
                    {
                        callaza_l_sSelectSumarOdpisyZauctovane = callaza_i_sSelectSumarOdpisyNezauctovaneRokFiskal;
                        callaza_l_sSelectSumarOdpisyZauctovane = callaza_l_sSelectSumarOdpisyZauctovane.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                        callaza_l_sSelectOdpisyZauctovane = callaza_i_sSelectOdpisyNezauctovaneRokFiskal;

                        callaza_l_sSelectCelkovySumarOdpisyZauctovane = callaza_i_sSelectCelkovySumarOdpisyNezauctovaneRokFiskal;
                        callaza_l_sSelectCelkovySumarOdpisyZauctovane = callaza_l_sSelectCelkovySumarOdpisyZauctovane.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);
                        CALLAZA_p_SumarnyPrehlad = callaza_l_sSelectSumarOdpisyZauctovane;
                        CALLAZA_p_RozpisPoloziek = callaza_l_sSelectOdpisyZauctovane;
                        CALLAZA_p_CelkovySumar = callaza_l_sSelectCelkovySumarOdpisyZauctovane;


                    }
                }
                // The detail matrix gets the posting date substituted at fill time; the summary
                // text already has it where needed.
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MDOKP", callaza_l_sSelectOdpisyZauctovane.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted));
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MDOK", callaza_l_sSelectSumarOdpisyZauctovane);
                // The form is unfrozen before the totals query runs.
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();

                // The sum and system sum are set only when the totals query returns a row.
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelectCelkovySumarOdpisyZauctovane);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    CALLAZA_p_Items["CALLAZA_ESUM"].CALLAZA_p_ValueConverted = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESUM"].CALLAZA_p_Value;
                    CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ESUMSM"].CALLAZA_p_Value;
                }

                callaza_l_clsDataSupply.Dispose();
            }
        }

        /// <summary>
        /// Metoda zauctuje odpisy.
        /// </summary>
        private void CALLAZA_m_HandleZauctujOdpisy()
        {
            string callaza_l_sSql = "";
            try
            {
                // When the demo check returns false, the form is set to OK mode and the text
                // returned through callaza_l_sSql is shown instead of posting.
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out callaza_l_sSql))
                {
                    bool callaza_l_TotoJeZauctovane = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HZ");
                    bool callaza_l_bSpracovatJe = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_HSP");
                    // Posting requires the unposted view, with CALLAZA_HZ off, and CALLAZA_HSP on.
                    // Otherwise message _04 is shown.
                    if (callaza_l_TotoJeZauctovane == false && callaza_l_bSpracovatJe == true)
                    {
                        // Permission for journal entries is checked next. A false result ends the
                        // handler with no message from this code.
                        if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                        {
                            // With system-currency evidence on and system-currency editing
                            // blocked, message _06 is shown and nothing is posted.
                            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                            {
                                this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_06"), 1, "", "", "");
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_01");

                                // Message _01 carries its two button captions after '%' signs,
                                // with '#' turned into '&'. Example: 'Q%#Yes%#No' gives the no
                                // caption '&No', then the yes caption '&Yes', leaving the question
                                // 'Q'. The text needs two '%' signs; with fewer, Substring
                                // receives -1 and throws, and the catch below reports it.
                                string callaza_l_sBtnNo = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                                string callaza_l_sBtnYes = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");

                                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                                // The first caption passed is the yes text, so a return value of 1
                                // means the user confirmed.
                                if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_l_sBtnYes, callaza_l_sBtnNo) == 1)
                                {
                                    // Background posting is requested when CALLAZA_HUO holds 'Y'.
                                    // In split mode that item was disabled on load.
                                    callaza_i_bUctovatVPozadi = CALLAZA_p_Items["CALLAZA_HUO"].CALLAZA_p_Value == "Y" ? true : false; //nacita priznak zauctovat v pozadi
                                    if (callaza_i_bUctovatVPozadi)
                                    {
                                        //nastavenie formulara pocas pocitania. formular je neaktivny
                                        CALLAZA_p_Items["CALLAZA_HUO"].CALLAZA_p_SboItem.Enabled = false;
                                        // The controls that could start another action are
                                        // disabled before the thread starts.
                                        // CALLAZA_m_HandleZauctujOdpisy2 enables them again after
                                        // posting.
                                        CALLAZA_p_Items["CALLAZA_BTP"].CALLAZA_p_SboItem.Enabled = false;
                                        CALLAZA_p_Items["CALLAZA_HZ"].CALLAZA_p_SboItem.Enabled = false;
                                        CALLAZA_p_Items["CALLAZA_BZO"].CALLAZA_p_SboItem.Enabled = false;
                                        CALLAZA_m_HandleZauctujOdpisy20();
                                    }
                                    else
                                    {
                                        CALLAZA_m_HandleZauctujOdpisy2();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_04");
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sSql);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the checks, or from posting on this thread, are shown with
                // message _05 prepended.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_05");
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + ex.Message);
            }
        }

        /// <summary>
        /// Metoda zauctuje odpisy v novom threade.
        /// </summary>
        private void CALLAZA_m_HandleZauctujOdpisy20()
        {
            try
            {
                //vytvor novy thread
                Thread callaza_l_thUctovanie = new Thread(new ThreadStart(CALLAZA_m_HandleZauctujOdpisy2));
                // SetApartmentState must be called before Start. The new thread runs
                // CALLAZA_m_HandleZauctujOdpisy2 as a single-threaded apartment, and this method
                // returns at once. Exceptions raised inside the thread are caught there, not by
                // the catch below.
                callaza_l_thUctovanie.SetApartmentState(ApartmentState.STA);
                callaza_l_thUctovanie.Start();
            }
            catch (Exception ex)
            {
                // Only errors in creating or starting the thread reach here. They are wrapped with
                // the form and method name.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleZauctujOdpisy20 :: " + ex.Message);
            }
        }
        /// <summary>
        /// Zauctuje odpisy.
        /// </summary>
        private void CALLAZA_m_HandleZauctujOdpisy2()
        {
            bool callaza_l_bZauctovane = false;
            try
            {
                // The status bar tells the user posting is under way. The finally block clears it.
                CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy2_02"), SAPbouiCOM.BoMessageTime.bmt_Short, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
                // Every run fetches a new document number and shows it in CALLAZA_EID. Both
                // posting methods read it there as Reference2, and the split statement reads it as
                // callaza_doklad.
                string callaza_l_sReference = CALLAZA_m_GetInventarneCislo(callaza_i_sDM_Flag);
                CALLAZA_p_Items["CALLAZA_EID"].CALLAZA_p_Value = callaza_l_sReference;
                // In split mode the entries are grouped per Col10 value in one transaction, and
                // the split statement runs once after they all succeed. Otherwise each summary row
                // is posted and flagged in its own transaction.
                if (callaza_i_bPomerneUctovanieSTR && callaza_i_bOdpisyStredisko)
                {
                    callaza_l_bZauctovane = CALLAZA_m_ZauctujJournalEntriesPomerne(callaza_i_bCostingCodeMD, callaza_i_bCostingCodeDAL, callaza_i_bProjectCodeMD, callaza_i_bProjectCodeDAL, callaza_i_sRef1);
                    if (callaza_l_bZauctovane) CALLAZA_m_NastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska();
                }
                else
                {
                    callaza_l_bZauctovane = CALLAZA_m_ZauctujJournalEntries(callaza_i_bCostingCodeMD, callaza_i_bCostingCodeDAL, callaza_i_bProjectCodeMD, callaza_i_bProjectCodeDAL, callaza_i_sRef1);
                }

                //prepocet ceny v DM po odpisoch
                System.Data.DataTable callaza_l_oMajetokID = CALLAZA_p_Matrixes["CALLAZA_MDOKP"].CALLAZA_m_GetRecords();
                // Prices are recalculated for every detail row, keyed by the value in column index
                // 1, whether or not posting succeeded.
                if (callaza_l_oMajetokID.Rows.Count > 0)
                {
                    foreach (DataRow callaza_l_dr in callaza_l_oMajetokID.Rows)
                    {
                        string callaza_l_sMajetokID = callaza_l_dr[1].ToString();
                        CALLAZA_m_PrepocetCien(callaza_l_sMajetokID);
                    }
                }
                //odblokovanie formulara
                if (callaza_i_bUctovatVPozadi)
                {
                    // Re-enables the four items that CALLAZA_m_HandleZauctujOdpisy disabled before
                    // starting the thread.
                    CALLAZA_p_Items["CALLAZA_HUO"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_BTP"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_HZ"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_BZO"].CALLAZA_p_SboItem.Enabled = true;
                }
                // Processing is disallowed after a run, so posting again needs a new load.
                // CALLAZA_HZ is set to the string 'False' and clicked; the item-pressed handler
                // routes CALLAZA_HZ to CALLAZA_m_HandleZauctovane.
                callaza_i_bSpracovaniePovolene = false;
                CALLAZA_p_Items["CALLAZA_HZ"].CALLAZA_p_Value = callaza_i_bSpracovaniePovolene.ToString();
                CALLAZA_p_Items["CALLAZA_HZ"].CALLAZA_m_Click();

                // The parent form is asked to refresh after every run.
                CALLAZA_p_ParentFormFDSO.CALLAZA_m_RefreshForm();

                // The final message reports the boolean result from the posting method. That
                // method has already shown its own error text on failure.
                if (callaza_l_bZauctovane)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy2_03");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy2_04");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }

            }
            catch (Exception ex)
            {
                // Errors outside the posting methods, such as in the price loop or the refresh,
                // are shown with message _05.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_05");
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + ex.Message);
            }
            finally
            {
                // Clears the status text in every case.
                CALLAZA_p_SboApplication.StatusBar.SetText("");

            }
        }

        /// <summary>
        /// Metoda zauctuje jednotlive zaznamy v matici DM do Journal Entries.
        /// </summary>
        /// <param name="callaza_a_bCostingCodeMD">Priznak oznacujuci ci aktivne pouzitie costing code MD.</param>
        /// <param name="callaza_a_bCostingCodeDAL">Priznak oznacujuci ci aktivne pouzitie costing code DAL.</param>
        /// <param name="callaza_a_bProjectCodeMD">Priznak oznacujuci ci aktivne pouzitie project code MD.</param>
        /// <param name="callaza_a_bProjectCodeDAL">Priznak oznacujuci ci aktivne pouzitie project code DAL.</param>
        /// <returns>True ak uspesne zauctovane.</returns>
        private bool CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1)
        {
            // Starts as true, so an empty summary matrix counts as success with nothing posted.
            bool callaza_l_bZauctovane = true;
            try
            {
                // Reads every row of the summary matrix. Each row becomes one journal entry with
                // one debit line and one credit line of the same amount.
                System.Data.DataTable callaza_l_oDM = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetRecords();
                if (callaza_l_oDM.Rows.Count > 0)
                {
                    //#Hlavicka pohybu
                    string callaza_l_sRef2 = CALLAZA_p_Items["CALLAZA_EID"].CALLAZA_p_Value;
                    // The memo suffix is EV1 and EV2 joined by '/'. It is appended to the
                    // localized prefix on the header and on both lines.
                    string callaza_l_sMemoJournalEntries = CALLAZA_p_Items["CALLAZA_EV1"].CALLAZA_p_Value + "/" + CALLAZA_p_Items["CALLAZA_EV2"].CALLAZA_p_Value;

                    //#Riadky pohybu
                    string callaza_l_sUcetMD = "";                                                      //Ucet/MD
                    string callaza_l_sUcetDAL = "";                                                     //Ucet/DAL
                    string callaza_l_sSumaDM = "";                                                      //Suma mesacneho odpisu/Debit
                    double callaza_l_dSumaDM = 0;
                    string callaza_l_sSystemSumaDM = "";                                                      //Suma mesacneho odpisu/Debit/SYS
                    double callaza_l_dSystemSumaDM = 0;
                    string callaza_l_sTrieda = "";
                    int callaza_l_sBranch = -1;                                                         // Pobocka
                    string callaza_l_sMajetokID = "";

                    // The same local variables are overwritten on each row; nothing carries over
                    // between entries except Ref2 and the memo.
                    foreach (DataRow callaza_l_drRowDM in callaza_l_oDM.Rows)
                    {
                        callaza_l_sUcetMD = callaza_l_drRowDM["Col1"].ToString();
                        callaza_l_sUcetDAL = callaza_l_drRowDM["Col2"].ToString();
                        // The amounts in Col5 (local) and Col8 (system) are converted from the
                        // displayed number format before parsing.
                        callaza_l_sSumaDM = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRowDM["Col5"].ToString());
                        callaza_l_dSumaDM = CALLAZA_m_ParseDouble(callaza_l_sSumaDM);
                        callaza_l_sSystemSumaDM = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRowDM["Col8"].ToString());
                        callaza_l_dSystemSumaDM = CALLAZA_m_ParseDouble(callaza_l_sSystemSumaDM);
                        callaza_l_sTrieda = callaza_l_drRowDM["Col7"].ToString();
                        // ColBPL gives the branch ID. It is applied to the lines only when
                        // branches are enabled.
                        callaza_l_sBranch = CALLAZA_m_ParseInt(callaza_l_drRowDM["ColBPL"].ToString());
                        callaza_l_sMajetokID = callaza_l_drRowDM["Col3"].ToString();

                        //Radek pohybu pro zauctovani
                        CALLAZA_JournalEntriesLine callaza_l_clsJournalEntriesLineDebit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                        // The debit line posts to the MD account from Col1, with the DAL account
                        // from Col2 as contra account. The credit line below mirrors it.
                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_ShortName = callaza_l_sUcetMD;              //Ucet (MD)
                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_ContraAccount = callaza_l_sUcetDAL;         //Protiucet (DAL)
                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_Debit = callaza_l_dSumaDM;                 //Suma za mesiac v MD
                        // The system-currency amount is set only when that evidence is enabled.
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_DebitSys = callaza_l_dSystemSumaDM;
                        // Costing codes from Col61 to Col65 go on the debit line only when the MD
                        // costing flag is on; otherwise all five are set to empty strings.
                        if (callaza_a_bCostingCodeMD)
                        {
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode = callaza_l_drRowDM["Col61"].ToString();
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode2 = callaza_l_drRowDM["Col62"].ToString();
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode3 = callaza_l_drRowDM["Col63"].ToString();
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode4 = callaza_l_drRowDM["Col64"].ToString();
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode5 = callaza_l_drRowDM["Col65"].ToString();
                        }
                        else
                        {
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode = "";
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode2 = "";
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode3 = "";
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode4 = "";
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode5 = "";
                        }

                        // Each side gets the row's Col7 as project code only when that side's
                        // project flag is on.
                        if (callaza_a_bProjectCodeMD)
                        {
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_ProjectCode = callaza_l_sTrieda;        //Trieda
                        }
                        else
                        {
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_ProjectCode = "";
                        }

                        // Reference1 is the settings Ref1, and Reference2 is the document number
                        // from CALLAZA_EID.
                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_Reference1 = callaza_a_sRef1;

                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_Reference2 = callaza_l_sRef2;            //Cislo dokladu
                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_LineMemo = callaza_i_sMemoJE + callaza_l_sMemoJournalEntries;
                        if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                        {
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_BPLID = callaza_l_sBranch;          //#SAP ID pobocky
                        }

                        //Radek pohybu pro zauctovani
                        CALLAZA_JournalEntriesLine callaza_l_clsJournalEntriesLineCredit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
                        // Credit line on the DAL account, with the MD account as contra, for the
                        // same amounts. This keeps the entry balanced.
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ShortName = callaza_l_sUcetDAL;            //Ucet (DAL)
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ContraAccount = callaza_l_sUcetMD;         //Protiucet (MD)
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_Credit = callaza_l_dSumaDM;               //Suma za mesiac v DAL
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CreditSys = callaza_l_dSystemSumaDM;

                        if (callaza_a_bCostingCodeDAL)
                        {
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode = callaza_l_drRowDM["Col61"].ToString();
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode2 = callaza_l_drRowDM["Col62"].ToString();
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode3 = callaza_l_drRowDM["Col63"].ToString();
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode4 = callaza_l_drRowDM["Col64"].ToString();
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode5 = callaza_l_drRowDM["Col65"].ToString();
                        }
                        else
                        {
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode = "";
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode2 = "";
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode3 = "";
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode4 = "";
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode5 = "";
                        }
                        if (callaza_a_bProjectCodeDAL)
                        {
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode = callaza_l_sTrieda;        //Trieda
                        }
                        else
                        {
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode = "";
                        }

                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_Reference1 = callaza_a_sRef1;

                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_Reference2 = callaza_l_sRef2;            //Cislo dokladu
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_LineMemo = callaza_i_sMemoJE + callaza_l_sMemoJournalEntries;
                        if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                        {
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_BPLID = callaza_l_sBranch;          //#SAP ID pobocky
                        }


                        //Hlavicka pohybu
                        CALLAZA_JournalEntries callaza_l_clsJournalEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);
                        // The reference date and the tax date both come from the posting date in
                        // CALLAZA_EDU.
                        callaza_l_clsJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true));
                        callaza_l_clsJournalEntries.CALLAZA_p_TaxDate = callaza_l_clsJournalEntries.CALLAZA_p_ReferenceDate;
                        // The series is set only when the combo's converted value is not empty.
                        if (CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted != "")
                            callaza_l_clsJournalEntries.CALLAZA_p_Series = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted);   //Series

                        callaza_l_clsJournalEntries.CALLAZA_p_Reference2 = callaza_l_sRef2;                              //Reference2
                        // The header gets the row's Col7 as project code when either side uses
                        // project codes.
                        if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
                        {
                            callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = callaza_l_sTrieda;        //Trieda
                        }
                        else
                        {
                            callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = "";
                        }

                        callaza_l_clsJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;        //Reference
                        callaza_l_clsJournalEntries.CALLAZA_p_Memo = callaza_i_sMemoJE + callaza_l_sMemoJournalEntries;                       //Memo

                        //Pridanie riadkov pohybu
                        callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLineDebit);
                        // Debit first, then credit.
                        callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLineCredit);

                        // A transaction wraps each single entry and its flag update. A failing row
                        // rolls back only its own work; the rows before it stay committed, and the
                        // rows after it are not attempted.
                        CALLAZA_p_SboCompany.StartTransaction();

                        //Zauctovanie
                        string callaza_l_sTransId = callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_clsJournalEntries);

                        //Nastavenie priznaku zauctovania na matriciach
                        CALLAZA_m_NastavPriznakZauctovania(callaza_l_sRef2, callaza_l_sUcetMD, callaza_l_sUcetDAL, callaza_l_sTransId, callaza_l_sMajetokID);

                        // The commit comes after the flag update, so the entry and its flags are
                        // written in the same transaction window.
                        CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the loop, marks the run unsuccessful, shows the message and
                // rolls back the open transaction if there is one.
                callaza_l_bZauctovane = false;
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_05");
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + ex.Message + " (CALLAZA_m_ZauctujJournalEntries)");
                if (CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
            }
            return callaza_l_bZauctovane;
        }
        //pomerne uctovanie
        private bool CALLAZA_m_ZauctujJournalEntriesPomerne(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1)
        {
            // Split-mode posting. It takes the same flags and Ref1 as
            // CALLAZA_m_ZauctujJournalEntries but reads more columns of CALLAZA_MDOK.
            bool callaza_l_bZauctovane = true;
            try
            {
                // Rows are grouped by consecutive equal Col10 values. Each group becomes one
                // entry, with one credit line from its first row's Col5_0 and Col8_0 and one debit
                // line per row from Col5 and Col8. Example: Col10 values A, A, B give entry A with
                // one credit and two debits, then entry B with one credit and one debit. Rows with
                // the same value must be adjacent; a value seen again later opens a second entry.
                System.Data.DataTable callaza_l_oDM = CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetRecords();
                if (callaza_l_oDM.Rows.Count > 0)
                {
                    //#Hlavicka pohybu
                    string callaza_l_sRef2 = CALLAZA_p_Items["CALLAZA_EID"].CALLAZA_p_Value;
                    string callaza_l_sMemoJournalEntries = CALLAZA_p_Items["CALLAZA_EV1"].CALLAZA_p_Value + "/" + CALLAZA_p_Items["CALLAZA_EV2"].CALLAZA_p_Value;

                    //#Riadky pohybu
                    string callaza_l_sUcetMD = "";                                                      //Ucet/MD
                    string callaza_l_sUcetDALparne = "";                                                //Ucet/DAL pri pomernom uctovani
                    string callaza_l_sUcetDAL = "";                                                     //Ucet/DAL
                    string callaza_l_sSumaDM = "";                                                      //Suma mesacneho odpisu/Debit
                    double callaza_l_dSumaDM = 0;
                    string callaza_l_sSystemSumaDM = "";                                                      //Suma mesacneho odpisu/Debit/SYS
                    double callaza_l_dSystemSumaDM = 0;
                    string callaza_l_sTrieda = "";
                    int callaza_l_sBranch = -1;                                                         // Pobocka
                    string callaza_l_sMajetokID = "";
                    // '-1' marks that no group has started yet, so the first row starts one
                    // without adding anything.
                    string callaza_l_sMajetokIDprevious = "-1";
                    CALLAZA_JournalEntries callaza_l_clsJournalEntries = null;
                    CALLAZA_JournalEntriesLine callaza_l_clsJournalEntriesLineCredit = null;
                    CALLAZA_JournalEntriesLine callaza_l_clsJournalEntriesLineDebit = null;

                    // One transaction covers every entry. Any exception rolls back everything
                    // posted in this run.
                    CALLAZA_p_SboCompany.StartTransaction();

                    foreach (DataRow callaza_l_drRowDM in callaza_l_oDM.Rows)
                    {
                        callaza_l_sMajetokID = callaza_l_drRowDM["Col10"].ToString();
                        // When Col10 changes, the previous group's entry is added before a new one
                        // is started.
                        if (callaza_l_sMajetokIDprevious != "-1")
                        {
                            if (callaza_l_sMajetokID != callaza_l_sMajetokIDprevious)
                            {
                                callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_clsJournalEntries);

                            }
                        }
                        callaza_l_sUcetMD = callaza_l_drRowDM["Col1"].ToString();
                        callaza_l_sUcetDAL = callaza_l_drRowDM["Col2"].ToString();
                        callaza_l_sTrieda = callaza_l_drRowDM["Col7"].ToString();
                        callaza_l_sBranch = CALLAZA_m_ParseInt(callaza_l_drRowDM["ColBPL"].ToString());
                        // On the first row of a group, a new header is built and the credit line
                        // is created from this row.
                        if (callaza_l_sMajetokIDprevious != callaza_l_sMajetokID)
                        {
                            callaza_l_clsJournalEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);
                            callaza_l_clsJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true));
                            callaza_l_clsJournalEntries.CALLAZA_p_TaxDate = callaza_l_clsJournalEntries.CALLAZA_p_ReferenceDate;
                            if (CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted != "")
                                callaza_l_clsJournalEntries.CALLAZA_p_Series = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted);   //Series

                            callaza_l_clsJournalEntries.CALLAZA_p_Reference2 = callaza_l_sRef2;                              //Reference2
                            if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
                            {
                                callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = callaza_l_sTrieda;        //Trieda
                            }
                            else
                            {
                                callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = "";
                            }

                            callaza_l_clsJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;        //Reference
                            callaza_l_clsJournalEntries.CALLAZA_p_Memo = callaza_i_sMemoJE + callaza_l_sMemoJournalEntries;                       //Memo

                            //JE pri odpisoch
                            callaza_l_sSumaDM = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRowDM["Col5_0"].ToString());
                            // The credit amount comes from the _0 columns of the group's first
                            // row, not from Col5 and Col8.
                            callaza_l_dSumaDM = CALLAZA_m_ParseDouble(callaza_l_sSumaDM);
                            callaza_l_sSystemSumaDM = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRowDM["Col8_0"].ToString());
                            callaza_l_dSystemSumaDM = CALLAZA_m_ParseDouble(callaza_l_sSystemSumaDM);
                            callaza_l_clsJournalEntriesLineCredit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ShortName = callaza_l_sUcetDAL;            //Ucet (DAL)
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ContraAccount = callaza_l_sUcetMD;         //Protiucet (MD)
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_Credit = callaza_l_dSumaDM;               //Suma za mesiac v DAL
                            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CreditSys = callaza_l_dSystemSumaDM;
                            if (callaza_a_bCostingCodeDAL)
                            {

                                // With DAL costing codes on, a non-empty Col9 becomes the only
                                // costing code on the credit line. Otherwise Col61 to Col65 are
                                // used.
                                callaza_l_sUcetDALparne = callaza_l_drRowDM["Col9"].ToString();
                                if (callaza_l_sUcetDALparne != "")
                                { callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode = callaza_l_sUcetDALparne; }
                                else
                                {
                                    callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode = callaza_l_drRowDM["Col61"].ToString();
                                    callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode2 = callaza_l_drRowDM["Col62"].ToString();
                                    callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode3 = callaza_l_drRowDM["Col63"].ToString();
                                    callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode4 = callaza_l_drRowDM["Col64"].ToString();
                                    callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode5 = callaza_l_drRowDM["Col65"].ToString();
                                }
                            }
                            else
                            {
                                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode = "";
                                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode2 = "";
                                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode3 = "";
                                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode4 = "";
                                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode5 = "";
                            }
                            if (callaza_a_bProjectCodeDAL)
                            {
                                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode = callaza_l_sTrieda;        //Trieda
                            }
                            else
                            {
                                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode = "";
                            }

                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_Reference1 = callaza_a_sRef1;

                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_Reference2 = callaza_l_sRef2;            //Cislo dokladu
                            callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_LineMemo = callaza_i_sMemoJE + callaza_l_sMemoJournalEntries;
                            if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                            {
                                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_BPLID = callaza_l_sBranch;          //#SAP ID pobocky
                            }
                            callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLineCredit);
                        }
                        // Every row, the first of a group included, adds one debit line from Col5
                        // and Col8 to the current entry.
                        callaza_l_sSumaDM = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRowDM["Col5"].ToString());
                        callaza_l_dSumaDM = CALLAZA_m_ParseDouble(callaza_l_sSumaDM);
                        callaza_l_sSystemSumaDM = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drRowDM["Col8"].ToString());
                        callaza_l_dSystemSumaDM = CALLAZA_m_ParseDouble(callaza_l_sSystemSumaDM);

                        //Radek pohybu pro MD
                        callaza_l_clsJournalEntriesLineDebit = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                        // The debit line mirrors the plain posting: MD account with DAL contra,
                        // and costing and project codes from the MD flags.
                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_ShortName = callaza_l_sUcetMD;              //Ucet (MD)
                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_ContraAccount = callaza_l_sUcetDAL;         //Protiucet (DAL)
                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_Debit = callaza_l_dSumaDM;                 //Suma za mesiac v MD
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_DebitSys = callaza_l_dSystemSumaDM;
                        if (callaza_a_bCostingCodeMD)
                        {
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode = callaza_l_drRowDM["Col61"].ToString();
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode2 = callaza_l_drRowDM["Col62"].ToString();
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode3 = callaza_l_drRowDM["Col63"].ToString();
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode4 = callaza_l_drRowDM["Col64"].ToString();
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode5 = callaza_l_drRowDM["Col65"].ToString();
                        }
                        else
                        {
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode = "";
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode2 = "";
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode3 = "";
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode4 = "";
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_CostingCode5 = "";
                        }

                        if (callaza_a_bProjectCodeMD)
                        {
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_ProjectCode = callaza_l_sTrieda;        //Trieda
                        }
                        else
                        {
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_ProjectCode = "";
                        }

                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_Reference1 = callaza_a_sRef1;

                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_Reference2 = callaza_l_sRef2;            //Cislo dokladu
                        callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_LineMemo = callaza_i_sMemoJE + callaza_l_sMemoJournalEntries;
                        if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                        {
                            callaza_l_clsJournalEntriesLineDebit.CALLAZA_p_BPLID = callaza_l_sBranch;          //#SAP ID pobocky
                        }

                        callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLineDebit);

                        // Remembering this row's Col10 lets the next row detect the end of the
                        // group.
                        callaza_l_sMajetokIDprevious = callaza_l_sMajetokID;

                    }
                    // The last group's entry is added after the loop, because no later row
                    // triggers it.
                    if (callaza_l_clsJournalEntries.Equals(null))
                    {
                    }
                    else
                    {
                        callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_clsJournalEntries);
                    }
                    // A single commit covers every entry. The flags are set afterwards by the
                    // split statement.
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }
            }
            catch (Exception ex)
            {
                // Any failure marks the run unsuccessful, shows the message and rolls back all
                // entries of this run if the transaction is still open.
                callaza_l_bZauctovane = false;
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleZauctujOdpisy_05");
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + ex.Message + " (CALLAZA_m_ZauctujJournalEntriesPomerne)");
                if (CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
            }
            return callaza_l_bZauctovane;
        }
        /// <summary>
        /// Nastavi priznak zauctovania na matricach.
        /// </summary>
        /// <param name="callaza_a_sUcetMDO">Ucet MD.</param>
        /// <param name="callaza_a_sUcetDO">Ucet DAL.</param>
        /// <param name="callaza_a_sTransId">TransId.</param>
        /// <param name="callaza_a_sTrieda">Trieda.</param>
        /// <param name="callaza_a_sReference">Interne cislo ukazovatela</param>
        private void CALLAZA_m_NastavPriznakZauctovania(string callaza_a_sReference, string callaza_a_sUcetMDO, string callaza_a_sUcetDO, string callaza_a_sTransId, string callaza_a_sTrieda)
        {
            string callaza_l_sUpdate = "";
            string callaza_l_sUpdateObdobia = "";
            try
            {
                // Monthly interval: a local copy of the flag statement gets the document number,
                // posting date, transaction ID, both accounts and the last argument. The period
                // statement, whose year and month were set on load, runs next. Both go through the
                // data-supply helper after every posted entry.
                if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "1")
                {
                    callaza_l_sUpdate = callaza_i_sUpdateNastavPriznakZauctovaneRokMesiac.Replace("callaza_doklad", callaza_a_sReference);
                    callaza_l_sUpdate = callaza_l_sUpdate.Replace("callaza_DatumUctovania", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);
                    callaza_l_sUpdate = callaza_l_sUpdate.Replace("callaza_TransId", callaza_a_sTransId);
                    callaza_l_sUpdate = callaza_l_sUpdate.Replace("callaza_ucetMDO", callaza_a_sUcetMDO);
                    callaza_l_sUpdate = callaza_l_sUpdate.Replace("callaza_ucetDO", callaza_a_sUcetDO);
                    callaza_l_sUpdate = callaza_l_sUpdate.Replace("callaza_Trieda", callaza_a_sTrieda);

                    callaza_l_sUpdateObdobia = callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokMesiac;

                    CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sUpdate);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sUpdateObdobia);
                }
                else if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_IntervalSpracovania == "2")
                {
                    // Fiscal interval: only the document number, the accounts and the last
                    // argument are substituted. The posting date and transaction ID markers are
                    // left as they are.
                    callaza_l_sUpdate = callaza_i_sUpdateNastavPriznakZauctovaneRokFiskal.Replace("callaza_doklad", callaza_a_sReference);
                    callaza_l_sUpdate = callaza_l_sUpdate.Replace("callaza_ucetMDO", callaza_a_sUcetMDO);
                    callaza_l_sUpdate = callaza_l_sUpdate.Replace("callaza_ucetDO", callaza_a_sUcetDO);
                    callaza_l_sUpdate = callaza_l_sUpdate.Replace("callaza_Trieda", callaza_a_sTrieda);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sUpdate);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sUpdateNastavenieZauctovanehoObdobiaRokFiskal);

                }
            }
            catch (Exception ex)
            {
                // Rethrown, so the exception rolls back the transaction of the calling posting
                // method.
                throw ex;
            }
        }
        /// <summary>
        /// Metoda vytlaci prehlad zauctovania odpisov.
        /// </summary>
        private void CALLAZA_m_HandleTlacPrehladu()
        {
            try
            {
                // The period text is EV1 and EV2 joined by ' - '. The query texts come from the
                // properties, so the detail query gets the current posting date through the
                // CALLAZA_p_RozpisPoloziek getter.
                string callaza_l_sTrvanie = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EV1").ToString();
                callaza_l_sTrvanie = callaza_l_sTrvanie + " - " + CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EV2").ToString();
                CALLAZA_TlacSpracovanieUctOdpisov callaza_l_clsTlacOdpisy = new CALLAZA_TlacSpracovanieUctOdpisov(this.CALLAZA_p_Bussiness);
                // The currency from callaza_i_sMena is passed last.
                callaza_l_clsTlacOdpisy.CALLAZA_m_TlacSpracovanieUctOdpisov(callaza_l_sTrvanie, CALLAZA_p_SumarnyPrehlad, CALLAZA_p_RozpisPoloziek, CALLAZA_p_CelkovySumar, callaza_i_sMena);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Metoda nastavy combo Serie +/- a defaultnu hodnotu.
        /// </summary>
        private void CALLAZA_m_NacitanieSeries()
        {
            try
            {
                // Remembers the selected series before the list is rebuilt for the posting date.
                string callaza_l_sAktValue = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;
                // The series query takes the posting date at the callaza_parameter marker.
                string callaza_l_sSelectSeries2 = callaza_i_sSelectSeries.Replace("callaza_parameter", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox, callaza_l_sSelectSeries2, true);
                // The old selection is kept only if the new list still contains it; otherwise the
                // combo is set to '0'. Example: an old value '15' found in the new list stays
                // '15'.
                string callaza_l_sValidValue = "0";
                foreach (ValidValue callaza_l_vvValidValue in CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                {
                    if (callaza_l_vvValidValue.Value == callaza_l_sAktValue)
                    {
                        callaza_l_sValidValue = callaza_l_sAktValue;
                    }
                }
                CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = callaza_l_sValidValue;

            }
            catch (Exception ex)
            {
                // Errors are wrapped with the form and method name.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + ex.Message);
            }
        }

        /// <summary>
        /// Zauctuje zmenu odpisov do stredisk
        /// </summary>
        private void CALLAZA_m_NastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska()
        {
            try
            {
                // Fills in the document number, the parent's time stamp and the form number, and
                // stores the result back in the field before running it. It is called only after a
                // successful split posting.
                callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_doklad", CALLAZA_p_Items["CALLAZA_EID"].CALLAZA_p_Value);
                callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_Znacka", callaza_i_sCasovaZnacka);
                callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska = callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska.Replace("callaza_FormNumber", callaza_i_iFormNumber.ToString());
                // Runs as a plain command. Errors are wrapped with the method name and handled by
                // CALLAZA_m_HandleZauctujOdpisy2.
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sNastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska);
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NastavPriznakZauctovaniaInsertRozpisUctovaniaNaStrediska :: " + ex.Message);
            }
        }
        #endregion
    }
}
