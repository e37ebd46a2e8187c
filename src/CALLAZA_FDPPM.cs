/*
 * Runs an SAP Business One add-on form over records of the user table CALLAZA_MEM with type flag
 * "P". It overrides CALLAZA_Form event hooks for panes, record navigation, add, update, delete and
 * find. The constructor loads every SQL text by index from the form's XML source, and later calls
 * substitute "callaza_parameter" placeholders with the card key and run the result through
 * CALLAZA_p_Bussiness. Movement buttons check preconditions, store the key, inventory number and a
 * pressed flag, and then open a child form that reads them back through the public properties. A
 * right-click remembers a PUDO or PUUO row, which the row-delete menu later reverses in
 * CALLAZA_m_HandleStornoOdpisu.
 */
using System;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using System.Collections;
using System.Data;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.DataSupply;
using System.Data.SqlClient;
using SAPbouiCOM;
using SAPbobsCOM;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Keeps the state that one event leaves for a later one: the captured form mode, the
    /// remembered matrix rows and prefix, the IDs set before a child form opens, and the SQL texts
    /// read in the constructor. Showing another record does not reset any of this state. Only the
    /// methods that write a value clear it again.
    /// </summary>
    public class CALLAZA_FDPPM : Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Backing field of CALLAZA_p_PridajOvplyvnenieOdpisov. No method in this class writes it,
        /// so its value comes only from that property's setter.
        /// </summary>
        private bool callaza_i_bPressed_Pridaj = false;

        /// <summary>
        /// Each flag is set to true just before its child form is created: CALLAZA_FDPDMO,
        /// CALLAZA_FDPDMZ, CALLAZA_FDPDMV or CALLAZA_FDPDMCV. This class never sets them back to
        /// false; only the public setters can. Opening the same forms by double-clicking a movement
        /// row leaves these flags untouched, so a flag still true from an earlier button press
        /// stays true.
        /// </summary>
        private bool callaza_i_bPressed_AktivujPohybObstaranie = false;
        private bool callaza_i_bPressed_AktivujPohybZaradenie = false;
        private bool callaza_i_bPressed_AktivujPohybVyradenie = false;
        private bool callaza_i_bPressed_PridajPohybCiastocneVyradenie = false;

        /// <summary>
        /// Set to true by the CALLAZA_BUM and CALLAZA_BOZ buttons before CALLAZA_FZUMG or
        /// CALLAZA_FZOZ opens. The link buttons open the same forms without touching these flags
        /// and pass the linked item's value through callaza_i_sValueOfLinkedTo instead.
        /// </summary>
        private bool callaza_i_bPressed_Umiestnenie = false;
        private bool callaza_i_bPressed_ZodpovednaOsoba = false;

        /// <summary>
        /// The matrix item UIDs are const so that they can serve as case labels in the switch
        /// statements. The prefixes "DO" and "UO" that callaza_i_sPrefix picks for PUDO and PUUO
        /// must match those matrices' column UIDs, such as "DOCol2" or "UOCol10".
        /// </summary>
        private const string callaza_i_sMatrixPUDO = "CALLAZA_MPUDO";
        private const string callaza_i_sMatrixPUUO = "CALLAZA_MPUUO";
        private const string callaza_i_sMatrixPOH = "CALLAZA_MPOH";

        /// <summary>
        /// COM matrix objects fetched once in CALLAZA_m_LoadForm. They stay null until the form has
        /// loaded, so the right-click, printing and reversal code that reads them depends on that
        /// load having run first.
        /// </summary>
        private SAPbouiCOM.Matrix callaza_i_sboMatrixPOH = null;
        private SAPbouiCOM.Matrix callaza_i_sboMatrixPUDO = null;
        private SAPbouiCOM.Matrix callaza_i_sboMatrixPUUO = null;

        /// <summary>
        /// Rows remembered from the last right-click on PUDO and PUUO. 0 means no row, and
        /// CALLAZA_m_HandleStornoOdpisu refuses to work on 0. The right-click handler stores the
        /// row before any range check, so a click outside the filled rows still overwrites the
        /// value.
        /// </summary>
        private int callaza_i_iMatrixRowPUDO = 0;
        private int callaza_i_iMatrixRowPUUO = 0;
        /// <summary>
        /// Series number used for the reversal journal entry. It is a field rather than a local, so
        /// it keeps the value from the previous reversal whenever the posting-parameter query
        /// returns no rows. A value of 0 leaves the journal entry's series unset.
        /// </summary>
        private int callaza_loc_iSeries = 0;

        /// <summary>
        /// Type flag written to U_CALLAZA_PEM of new records and passed to the inventory-number
        /// procedure and to two print classes. The find form filters on the literal "P" rather than
        /// on this field. Changing the flag here alone would therefore leave new cards out of the
        /// find results.
        /// </summary>
        private string callaza_i_sMajetok_Flag = "P";
        private string callaza_i_sUserTableName = "CALLAZA_MEM";

        /// <summary>
        /// Scratch buffer for localized texts. Every message lookup overwrites it, including
        /// lookups inside called methods, so its value is only meaningful right after it is set.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Card ID, movement ID and inventory number handed to child forms. They are filled from
        /// the current record just before a form opens, or from the POH row on double-click. The
        /// card and movement IDs can also come from the add-on at load.
        /// </summary>
        private string callaza_i_sIDMajetok = "";
        private string callaza_i_sIDPohyb = "";
        private string callaza_i_sInventarneCislo = "";

        /// <summary>
        /// Value of the item a link button points to. The two link handlers store it just before
        /// they open CALLAZA_FZUMG or CALLAZA_FZOZ.
        /// </summary>
        private string callaza_i_sValueOfLinkedTo = "";

        private ArrayList callaza_i_alButtonsPohyby = null;

        private CALLAZA_FVPPMCV callaza_i_clsFVPPMCV;

        /// <summary>
        /// Outcome of the last save. It starts true and is set to false at the start of
        /// CALLAZA_m_AktualizujKartuMajetku and CALLAZA_m_PridajKartuMajetku. It becomes true again
        /// only after a successful update, so a failed mandatory-field check also counts as a
        /// failed save.
        /// </summary>
        private bool callaza_loc_bUpdateOK = true;

        private CALLAZA_AddOn callaza_i_clsAddOn = null;

        /// <summary>
        /// Form mode captured when a folder or option item is clicked, or -1 when none was
        /// captured. The ITEM_PRESSED after-action handler compares it with fm_OK_MODE and then
        /// resets it.
        /// </summary>
        private int callaza_i_iFormMode = -1;

        private string callaza_i_sKodStatu = "";

        /// <summary>
        /// Column prefix: "DO" for PUDO and "UO" for PUUO. Both the right-click handler and
        /// CALLAZA_m_HandleStornoOdpisu write it. Column names are built by joining it with a
        /// suffix, as in "UO" + "Col5".
        /// </summary>
        private string callaza_i_sPrefix = "";

        /// <summary>
        /// ID of the depreciation row being reversed, taken from column Col1 of the remembered row.
        /// Only CALLAZA_m_HandleStornoOdpisu writes it.
        /// </summary>
        private string callaza_i_sIDOdpis = "";

        /// <summary>
        /// SQL texts with placeholders, filled in the constructor. Apart from
        /// callaza_i_sDM_SelectKodStatu they are never changed afterwards. Methods substitute
        /// values into copies returned by Replace, so each query can be reused for every record.
        /// </summary>
        private string callaza_i_sDM_SelectKartyMajetku = "";
        private string callaza_i_sDM_SelectPohybyNaKarte = "";
        private string callaza_i_sDM_SelectDanoveOdpisy = "";
        private string callaza_i_sDM_SelectUctovneOdpisy = "";
        private string callaza_i_sDM_SelectDoklady = "";
        private string callaza_i_sDM_SelectSucasti = "";
        private string callaza_i_sDM_SelectAktivaciaObstarania = "";
        private string callaza_i_sDM_SelectAktivaciaZaradenia = "";
        private string callaza_i_sDM_SelectAktivaciaVyradenia = "";
        private string callaza_i_sDM_SelectPreVymazanieKarty = "";
        private string callaza_i_sDM_SelectExistObstaranieZaradenie = "";
        private string callaza_i_sDM_SelectExistVyradenie = "";
        private string callaza_i_sDM_SelectZauctovaneZaradenie = "";
        private string callaza_i_sDM_SelectZauctovaneVyradenie = "";
        private string callaza_i_sDM_SelectHeader = "";
        private string callaza_i_sDM_SelectObstaravaciaCena = "";
        private string callaza_i_sDM_SelectTechZhodUzavretyRok = "";
        private string callaza_i_sDM_SelectStornoUOOdpisUcty = "";
        private string callaza_i_sDM_SelectStornoUONasledujuce = "";
        private string callaza_i_sDM_SelectStornoUODatumOverenie = "";
        private string callaza_i_sDM_SelectStornoUONastavNezauctovane = "";
        private string callaza_i_sSelectParametreUctovania = "";
        private string callaza_i_sDM_SelectStornoDONasledujuce = "";
        private string callaza_i_sDM_SelectStornoDODatumOverenie = "";
        private string callaza_i_sDM_SelectStornoDONastavNezauctovane = "";
        private string callaza_i_sDM_SelectKodStatu = "";
        private string callaza_i_sDM_SelectCTUValidValuesDB = "";

        /// <summary>
        /// The base constructor runs first, so CALLAZA_p_SqlSourceFileName is already set when the
        /// queries are loaded. The status code is fetched with a database query here, so creating
        /// the form needs a working company connection.
        /// </summary>
        public CALLAZA_FDPPM(CALLAZA_AddOn callaza_a_clsAddOn
            , string callaza_a_sFormName
            , object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // This assignment must come before the query loading below. CALLAZA_p_Bussiness reads
            // callaza_i_clsAddOn, and while that field is still null every
            // CALLAZA_m_GetSelectFromXml call would throw NullReferenceException.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            callaza_i_alButtonsPohyby = new ArrayList();
            callaza_i_alButtonsPohyby.Add("CALLAZA_BAO");
            callaza_i_alButtonsPohyby.Add("CALLAZA_BAZ");
            callaza_i_alButtonsPohyby.Add("CALLAZA_BAV");

            // Each text is taken by its position in the SQL source file. Positions 16 and 17 are
            // not read here, and position 28 is loaded last. The numbers must follow the file's
            // order, so inserting a query into the file shifts every later index.
            callaza_i_sDM_SelectKartyMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 0);
            callaza_i_sDM_SelectPohybyNaKarte = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sDM_SelectDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sDM_SelectUctovneOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sDM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sDM_SelectPreVymazanieKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sDM_SelectAktivaciaObstarania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sDM_SelectAktivaciaZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sDM_SelectExistObstaranieZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sDM_SelectExistVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 9);
            callaza_i_sDM_SelectZauctovaneZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 10);
            callaza_i_sDM_SelectHeader = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 11);
            callaza_i_sDM_SelectObstaravaciaCena = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 12);
            callaza_i_sDM_SelectZauctovaneVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 13);
            callaza_i_sDM_SelectAktivaciaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 14);
            callaza_i_sDM_SelectTechZhodUzavretyRok = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 15);
            callaza_i_sDM_SelectStornoUOOdpisUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 18);
            callaza_i_sDM_SelectStornoUONasledujuce = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 19);
            callaza_i_sDM_SelectStornoUODatumOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 20);
            callaza_i_sDM_SelectStornoUONastavNezauctovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 21);
            callaza_i_sSelectParametreUctovania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 22);
            callaza_i_sDM_SelectStornoDONasledujuce = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 23);
            callaza_i_sDM_SelectStornoDODatumOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 24);
            callaza_i_sDM_SelectStornoDONastavNezauctovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 25);
            callaza_i_sDM_SelectKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 26);
            callaza_i_sDM_SelectCTUValidValuesDB = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 27);
            callaza_i_sDM_SelectSucasti = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 28);

            // The status-code query is the only one filled here, with the add-on code in place of
            // "callaza_parameter1". Single-key queries elsewhere use "callaza_parameter", and
            // two-key queries use "callaza_parameter1" and "callaza_parameter2". Replacing the
            // plain name in a numbered query would leave the digit behind: key "42" in place of
            // "callaza_parameter" inside "callaza_parameter1" gives "421".
            callaza_i_sDM_SelectKodStatu = callaza_i_sDM_SelectKodStatu.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);

            callaza_i_sKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectKodStatu);

        }

        /// <summary>
        /// Exposes the add-on passed to the constructor. CALLAZA_p_Bussiness goes through it on
        /// every access instead of caching its own reference.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// The pressed flags and handed-over IDs are public so that child forms, which receive this
        /// form as their parent, can read them and set them.
        /// </summary>
        public bool CALLAZA_p_AktivujPohybObstaranie
        {
            get { return callaza_i_bPressed_AktivujPohybObstaranie; }
            set { callaza_i_bPressed_AktivujPohybObstaranie = value; }
        }

        public bool CALLAZA_p_AktivujPohybZaradenie
        {
            get { return callaza_i_bPressed_AktivujPohybZaradenie; }
            set { callaza_i_bPressed_AktivujPohybZaradenie = value; }
        }

        public bool CALLAZA_p_AktivujPohybVyradenie
        {
            get { return callaza_i_bPressed_AktivujPohybVyradenie; }
            set { callaza_i_bPressed_AktivujPohybVyradenie = value; }
        }

        public bool CALLAZA_p_PridajPohybCiastocneVyradenie
        {
            get { return callaza_i_bPressed_PridajPohybCiastocneVyradenie; }
            set { callaza_i_bPressed_PridajPohybCiastocneVyradenie = value; }
        }

        public bool CALLAZA_p_PridajOvplyvnenieOdpisov
        {
            get { return callaza_i_bPressed_Pridaj; }
            set { callaza_i_bPressed_Pridaj = value; }
        }

        public bool CALLAZA_p_PressedUmiestnenie
        {
            get { return callaza_i_bPressed_Umiestnenie; }
            set { callaza_i_bPressed_Umiestnenie = value; }
        }

        public bool CALLAZA_p_PressedZodpovednaOsoba
        {
            get { return callaza_i_bPressed_ZodpovednaOsoba; }
            set { callaza_i_bPressed_ZodpovednaOsoba = value; }
        }

        public string CALLAZA_p_IDMajetok
        {
            get { return callaza_i_sIDMajetok; }
            set { callaza_i_sIDMajetok = value; }
        }

        public string CALLAZA_p_IDPohyb
        {
            get { return callaza_i_sIDPohyb; }
            set { callaza_i_sIDPohyb = value; }
        }

        public string CALLAZA_p_InventarneCislo
        {
            get { return callaza_i_sInventarneCislo; }
            set { callaza_i_sInventarneCislo = value; }
        }

        public string CALLAZA_p_ValueOfLinkedTo
        {
            get { return callaza_i_sValueOfLinkedTo; }
            set { callaza_i_sValueOfLinkedTo = value; }
        }

        public CALLAZA_FVPPMCV CALLAZA_p_FormFVPPMCV
        {
            get { return callaza_i_clsFVPPMCV; }
            set { callaza_i_clsFVPPMCV = value; }
        }

        /// <summary>
        /// Read-only: outside code can read the ID of the last reversed row but cannot change it.
        /// </summary>
        public string CALLAZA_p_IDOdpis
        {
            get { return callaza_i_sIDOdpis; }
        }

        /// <summary>
        /// Returns the PUUO matrix UID, the value CALLAZA_m_HandleStornoOdpisu expects as
        /// callaza_a_sItemUID for accounting rows.
        /// </summary>
        public string CALLAZA_p_MatrixPUUO 
        {
            get { return callaza_i_sMatrixPUUO; }
        }

        /// <summary>
        /// CALLAZA_m_LoadForm runs before the base load handler, so the matrices, the data supply
        /// and any record passed in are in place by the time the base code runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Only folders and option items record the mode. Any other click leaves
        /// callaza_i_iFormMode unchanged, and its value is -1 after the previous press was handled.
        /// The mode is taken here, before the action, because the after-action handler needs the
        /// mode from before the click.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_FS":
                case "CALLAZA_FT":
                case "CALLAZA_FV":
                case "CALLAZA_FO":
                case "CALLAZA_FZ":
                case "CALLAZA_FSU":
                case "CALLAZA_OP":
                case "CALLAZA_OD":
                case "CALLAZA_OPDO":
                case "CALLAZA_OPUO":
                    callaza_i_iFormMode = pVal.FormMode;
                    break;
            }

            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// The choice comes from CALLAZA_m_TestDataBeforeClose: 1 saves, 2 closes without saving, 3
        /// cancels. Any other result leaves BubbleEvent true, and the close goes on.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            switch (base.CALLAZA_m_TestDataBeforeClose())
            {
                case 1: //Yes -> Update record
                    // "Yes" saves by clicking the form's "1" button, which in update mode runs
                    // CALLAZA_m_AktualizujKartuMajetku and sets callaza_loc_bUpdateOK. A failed
                    // save keeps the form open.
                    base.CALLAZA_p_Items["1"].CALLAZA_m_Click();
                    if (!callaza_loc_bUpdateOK)
                    {
                        BubbleEvent = false;
                    }
                    break;
                case 2: //No
                    BubbleEvent = true;
                    break;
                case 3: //Cancel
                    BubbleEvent = false;
                    break;
            }

            // The base close handler runs only when the close goes on, so a cancelled or failed
            // save stops the close here.
            if (BubbleEvent)
            {
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Runs after the close. A record that the base still reports as only established is
        /// deleted from CALLAZA_MEM when SelectAktivaciaObstarania returns "0" for its key.
        /// Otherwise the row is kept and message _01 is shown, and the form closes anyway because
        /// this runs after the action.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (base.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                string Select = callaza_i_sDM_SelectAktivaciaObstarania.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(Select) == "0")
                {
                    // CALLAZA_m_RecordDelete removes the row from CALLAZA_MEM by the current
                    // primary key.
                    base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_FORM_CLOSE_BeforeActionFALSE_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Item presses before the action. "1" saves here only in update mode; in add mode the save
        /// runs in the after-action handler instead. Folder buttons set PaneLevel 1 to 6 in the
        /// order FO, FZ, FV, FT, FS, FSU, and CALLAZA_m_ResetMatrixes depends on pane 6 being
        /// CALLAZA_FSU.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "1":
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                    {
                        CALLAZA_m_AktualizujKartuMajetku();
                    }
                    break;
                case "CALLAZA_FO":
                    ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = 1;
                    break;
                case "CALLAZA_FZ":
                    ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = 2;
                    break;
                case "CALLAZA_FV":
                    ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = 3;
                    break;
                case "CALLAZA_FT":
                    ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = 4;
                    break;
                case "CALLAZA_FS":
                    ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = 5;
                    break;
                case "CALLAZA_FSU":
                    ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = 6;
                    break;
                case "CALLAZA_BUM":
                    CALLAZA_m_HandleUmiestnenie();
                    break;
                case "CALLAZA_BZP":
                    CALLAZA_m_TlacZaradovaciProtokolDM();
                    break;
                case "CALLAZA_BVP":
                    CALLAZA_m_TlacVyradovaciProtokolDM();
                    break;
                case "CALLAZA_BPCV":
                    CALLAZA_m_TlacProtokolCiastocVyradenia();
                    break;
                case "CALLAZA_BKDM":
                    CALLAZA_m_TlacKartaDlhodobehoMajetku();
                    break;
                // "5" is handled as record deletion through CALLAZA_m_VymazanieKartyMajetku, which
                // asks for confirmation itself.
                case "5": //Delete Record
                    CALLAZA_m_VymazanieKartyMajetku();
                    break;
                case "CALLAZA_BAO":
                    CALLAZA_m_AktivujObstaranie();
                    break;
                case "CALLAZA_BAV":
                    CALLAZA_m_AktivujVyradenie();
                    break;
                case "CALLAZA_BAZ":
                    CALLAZA_m_AktivujZaradenie();
                    break;
                case "CALLAZA_BPR":
                    CALLAZA_m_AktivujPreradenie();
                    break;
                case "CALLAZA_BCV":
                    CALLAZA_m_PridajCiastocneVyradenie();
                    break;
                case "CALLAZA_BAIM":
                    // Import activation works on the key currently shown in the primary key item.
                    CALLAZA_m_AktivaciaImportMajetku(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    break;
                case "CALLAZA_NKUM":
                    // Link buttons pass their own UID so the handler can look up the item they
                    // link to.
                    CALLAZA_m_HandleLinkUmiestnenie(pVal.ItemUID);
                    break;
                case "CALLAZA_NKOZ":
                    CALLAZA_m_HandleLinkZodpovednaOsoba(pVal.ItemUID);
                    break;
                case "CALLAZA_BOZ":
                    CALLAZA_m_HandleZodpovednaOsoba();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Option items reload their matrix each time they are pressed, except in add mode. The
        /// mode captured at the click decides whether OK mode is set again. Otherwise the form
        /// stays in the mode the press left it in.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "1":
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        // In add mode the save runs after the action and completes the row that
                        // was established when the add began.
                        CALLAZA_m_PridajKartuMajetku();
                    }
                    break;
                case "CALLAZA_OP":
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeOk();
                        }
                        // The loaders check the primary key again, so a press with an empty key
                        // neither clears nor loads anything.
                        CALLAZA_m_HandlePohybyNaKarte();
                    }
                    break;
                case "CALLAZA_OPDO":
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeOk();
                        }
                        CALLAZA_m_HandleDanoveOdpisy();
                    }
                    break;
                case "CALLAZA_OPUO":
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeOk();
                        }
                        CALLAZA_m_HandleUctovneOdpisy();
                    }
                    break;
                case "CALLAZA_OD":
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeOk();
                        }
                        CALLAZA_m_HandleDoklady();
                    }
                    break;
                // Plain folders reload nothing and only restore OK mode. CALLAZA_FSU also reloads
                // the MSUC matrix.
                case "CALLAZA_FO":
                case "CALLAZA_FZ":
                case "CALLAZA_FV":
                case "CALLAZA_FT":
                case "CALLAZA_FS":
                    if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        CALLAZA_m_ModeOk();
                    }
                    break;
                case "CALLAZA_FSU":
                    if (pVal.FormMode != (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeOk();
                        }
                        CALLAZA_m_HandleSucasti();
                    }
                    break;
            }

            // Reset after every press so that a stale mode from an earlier click never triggers
            // CALLAZA_m_ModeOk on the next one.
            callaza_i_iFormMode = -1;

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        /// <summary>
        /// A double-click on a selected POH row opens the movement form chosen by the type code in
        /// PCol12. Before that, it stores the movement ID from PCol1 and the card ID from PCol2 for
        /// the form to read. An unknown code opens nothing, but both IDs are still overwritten.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == callaza_i_sMatrixPOH && ((SAPbouiCOM.Matrix)base.CALLAZA_p_Matrixes[callaza_i_sMatrixPOH].CALLAZA_p_SboMatrix).IsRowSelected(pVal.Row))
            {
                // The row is taken from the matrix selection, not from pVal.Row. With several rows
                // selected, the first selected row wins.
                int Riadok = (int)base.CALLAZA_p_Matrixes[callaza_i_sMatrixPOH].CALLAZA_m_GetSelectedRows()[0];
                callaza_i_sIDPohyb = base.CALLAZA_p_Matrixes[callaza_i_sMatrixPOH].CALLAZA_m_GetCellValue("PCol1", Riadok);
                callaza_i_sIDMajetok = base.CALLAZA_p_Matrixes[callaza_i_sMatrixPOH].CALLAZA_m_GetCellValue("PCol2", Riadok);

                switch (base.CALLAZA_p_Matrixes[callaza_i_sMatrixPOH].CALLAZA_m_GetCellValue("PCol12", Riadok))
                {
                    case "O":
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMO", this);
                        break;
                    case "Z":
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMZ", this);
                        break;
                    case "T":
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMT", this);
                        break;
                    case "V":
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMV", this);
                        break;
                    case "N":
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMN", this);
                        break;
                    case "I":
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMI", this);
                        break;
                    case "D":
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMD", this);
                        break;
                    case "W": //ciastocne vyradenie w
                    case "C": //ciastocne vyradenie 
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMCV", this);
                        break;
                }
            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Every validate after-action marks the item as changed without checking pVal.ItemChanged,
        /// unlike the combo handler.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// The reversal menu entry CALLAZA_1293 is offered only outside find mode, on column Col0
        /// of an existing PUDO or PUUO row whose Col2 is not empty. Example: a right-click on row 3
        /// of PUUO in column "UOCol0" with "UOCol2" filled stores row 3 and adds the entry. The
        /// same click in column "UOCol4" stores row 3 but adds nothing.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            SAPbouiCOM.Matrix Matrix = null;

            if (CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_FIND_MODE)
            {
                switch (ContextMenuInfo.ItemUID)
                {
                    case CALLAZA_FDPPM.callaza_i_sMatrixPUDO:
                        Matrix = callaza_i_sboMatrixPUDO;
                        // The clicked row is remembered per matrix. CALLAZA_m_HandleStornoOdpisu
                        // reads it later, because the delete menu event carries no row.
                        callaza_i_iMatrixRowPUDO = ContextMenuInfo.Row;
                        break;
                    case CALLAZA_FDPPM.callaza_i_sMatrixPUUO:
                        Matrix = callaza_i_sboMatrixPUUO;
                        callaza_i_iMatrixRowPUUO = ContextMenuInfo.Row;
                        break;
                }

                switch (ContextMenuInfo.ItemUID)
                {
                    case CALLAZA_FDPPM.callaza_i_sMatrixPUDO:
                    case CALLAZA_FDPPM.callaza_i_sMatrixPUUO:

                        // The prefix is set even when no menu entry is added. callaza_i_sPrefix
                        // therefore follows the last PUDO or PUUO right-click until
                        // CALLAZA_m_HandleStornoOdpisu resets it.
                        callaza_i_sPrefix = ContextMenuInfo.ItemUID == CALLAZA_FDPPM.callaza_i_sMatrixPUDO ? "DO" : "UO";

                        // The conditions are evaluated left to right, and Matrix.RowCount is read
                        // only for PUDO or PUUO, where Matrix was assigned above. The non-empty
                        // Col2 test is the same one that CALLAZA_m_HandleStornoOdpisu repeats
                        // later.
                        if (ContextMenuInfo.ColUID == callaza_i_sPrefix + "Col0"
                            && Matrix.RowCount > 0
                            && ContextMenuInfo.Row <= Matrix.RowCount
                            && CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(Matrix, callaza_i_sPrefix + "Col2", ContextMenuInfo.Row) != "")
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_01");
                            // The entry's caption is the localized message _01 of this handler.
                            base.CALLAZA_m_CreateContextMenu("CALLAZA_1293", callaza_i_sErrMsg, true);
                            // The matrix is remembered in the form settings because the row-delete
                            // menu handler (CALLAZA_m_RowDelete_BeforeActionTRUE) reads MatrixUID
                            // to tell tax rows from accounting rows.
                            base.CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                        }
                        break;
                }
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }

        /// <summary>
        /// The entry is removed in the after-action phase for both matrices, whether or not it was
        /// added, so it is created fresh on each right-click that passes the checks.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            switch (ContextMenuInfo.ItemUID)
            {
                case CALLAZA_FDPPM.callaza_i_sMatrixPUDO:
                case CALLAZA_FDPPM.callaza_i_sMatrixPUUO:
                    base.CALLAZA_m_RemoveContextMenu("CALLAZA_1293");
                    break;
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }

        /// <summary>
        /// When the row-delete menu fires, the matrix stored at right-click time decides which
        /// reversal runs. Any other MatrixUID goes straight to the base handler, and the base
        /// handler also runs after a reversal.
        /// </summary>
        protected override void CALLAZA_m_RowDelete_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            switch (callaza_a_sboForm.Settings.MatrixUID)
            {
                case CALLAZA_FDPPM.callaza_i_sMatrixPUUO:
                    // Accounting reversal from the menu asks for confirmation and does not post
                    // (callaza_a_bUctovat false), with no date and series 0.
                    CALLAZA_m_HandleStornoOdpisu(callaza_a_sboForm.Settings.MatrixUID, "U", true, "", 0, false);
                    break;
                case CALLAZA_FDPPM.callaza_i_sMatrixPUDO:
                    // Tax reversal passes callaza_a_bUctovat true. The "D" branch never creates a
                    // journal entry, so the flag only controls the clean-up of the selection.
                    CALLAZA_m_HandleStornoOdpisu(callaza_a_sboForm.Settings.MatrixUID, "D", true, "", 0, true);
                    break;
            }

            base.CALLAZA_m_RowDelete_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// A link press in column DCol2 of MDOK, on a row above 0, opens the linked document. Any
        /// exception while building or opening the link is caught and ignored, and the base handler
        /// still runs.
        /// </summary>
        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string lv_matrixUID = pVal.ItemUID;

                if (lv_matrixUID == "CALLAZA_MDOK" && pVal.Row > 0 && pVal.ColUID == "DCol2")
                {
                    // The document number from DCol2 is prefixed with "60-" to form the object key
                    // passed to CALLAZA_m_LinkToDocumentsSpec.
                    string ObjectKeyCode = "60-" + base.CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetCellValue("DCol2", pVal.Row);

                    CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(ObjectKeyCode);
                }
            }
            catch { }

            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// An add is allowed only when CALLAZA_DEMO.CALLAZA_m_CheckDemo passes. In that case the
        /// form is cleared and a real row is created in CALLAZA_MEM at once, so the new card has a
        /// primary key before the user fills it in. When the check fails, the add is cancelled, the
        /// toolbar is reset, OK mode is set and the demo message is shown.
        /// </summary>
        protected override void CALLAZA_m_RecordAdd_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            string DemoMessage = "";
            try
            {
                // CALLAZA_m_CheckDemo returns true to allow the add and passes its reason out in
                // DemoMessage.
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out DemoMessage))
                {
                    CALLAZA_p_SboForm.Freeze(true);
                    base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);

                    // The first folder is clicked before the values are cleared, so a new card
                    // starts on pane 1.
                    base.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                    // Every item, including the primary key item, is blanked here. The key is
                    // filled again only when the establish call succeeds.
                    foreach (CALLAZA_Item LocItem in base.CALLAZA_p_Items)
                    {
                        LocItem.CALLAZA_p_Value = "";
                    }

                    // The changed flags are reset after the blanking loop, so they start fresh
                    // before the new inventory number is written into CALLAZA_EIC.
                    base.CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();

                    CALLAZA_m_ResetMatrixes();
                    // The inventory number comes from a stored procedure for the "P" flag. If the
                    // procedure reports an error, a message appears and CALLAZA_EIC is set to an
                    // empty string.
                    string lv_sINVCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
                    base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = lv_sINVCislo;
                    // A new card is stored at once with type flag "P" and status "0". The "Add"
                    // button later updates this same row and sets status to "1"
                    // (CALLAZA_m_PridajKartuMajetku).
                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableName, "U_CALLAZA_PEM", callaza_i_sMajetok_Flag);
                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");

                    string LocPrimaryKey = "";
                    // CALLAZA_m_RecordEstablish inserts the row with the changed items and the
                    // additive PEM and STAT values, and returns its key through LocPrimaryKey.
                    CALLAZA_RecordResult LocResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out LocPrimaryKey
                        , base.CALLAZA_p_ItemsChanged, base.CALLAZA_p_AdditiveValues);

                    if (!LocResult.CALLAZA_p_IsError)
                    {
                        // Clearing the additive values stops PEM and STAT "0" from being sent with
                        // later updates of this card.
                        base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = LocPrimaryKey;
                        base.CALLAZA_p_AdditiveValues.Clear();
                        base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    }
                    else
                    {
                        // On an establish error only a message is shown. BubbleEvent is still set
                        // to true below, so the base add handler runs with the primary key item
                        // left empty.
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(LocResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    BubbleEvent = true;
                }
                else
                {
                    BubbleEvent = false;
                    base.CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    base.CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(DemoMessage, 1, "", "", "");
                }

                if (BubbleEvent)
                {
                    base.CALLAZA_m_RecordAdd_BeforeActionTRUE(ref pVal, out BubbleEvent);
                }
            }
            catch (Exception e)
            {
                // Wraps the error with the form and method name. Only the message of the inner
                // exception is kept.
                throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_RecordAdd_BeforeActionTRUE :: " + e.Message);
            }
            finally
            {
                // Unfreezing sits in finally, so the form is unfrozen on the demo branch and after
                // an exception as well.
                base.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// A move to another record is allowed only when CALLAZA_m_TestDataBeforeMoveRecord agrees;
        /// otherwise the menu event is cancelled. The matrices and option items are reset before
        /// the move, so no rows of the previous card stay visible. OK mode is set after the move,
        /// before the base handler runs.
        /// </summary>
        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (base.CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);

                CALLAZA_m_ResetMatrixes();
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                base.CALLAZA_m_ModeOk();

                CALLAZA_p_SboForm.Update();
                CALLAZA_p_SboForm.Freeze(false);

                base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Same sequence as the first-record handler, moving one record back.
        /// </summary>
        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (base.CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);

                CALLAZA_m_ResetMatrixes();
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                base.CALLAZA_m_ModeOk();

                CALLAZA_p_SboForm.Update();
                CALLAZA_p_SboForm.Freeze(false);

                base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Same sequence as the first-record handler, moving one record forward.
        /// </summary>
        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (base.CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);

                CALLAZA_m_ResetMatrixes();
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveNext();
                base.CALLAZA_m_ModeOk();

                CALLAZA_p_SboForm.Update();
                CALLAZA_p_SboForm.Freeze(false);

                base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Same sequence as the first-record handler, moving to the last record.
        /// </summary>
        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (base.CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);

                CALLAZA_m_ResetMatrixes();
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                base.CALLAZA_m_ModeOk();

                CALLAZA_p_SboForm.Update();
                CALLAZA_p_SboForm.Freeze(false);

                base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_m_ModeOk();
            // CALLAZA_m_CreateForm returns the new form, which is cast to CALLAZA_FIND so it can
            // be configured. All settings must be in place before CALLAZA_m_fndLoadRecords fills
            // it.
            CALLAZA_FIND formFind = (CALLAZA_FIND)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND", this);
            formFind.CALLAZA_p_fndColNamePrimaryKey = "ID";
            formFind.CALLAZA_p_fndColName2 = "Inv.Cislo";
            formFind.CALLAZA_p_fndColName3 = "Nazov majetku";
            formFind.CALLAZA_p_fndColName4 = "Inter. inv. cislo";
            formFind.CALLAZA_p_fndColName5 = "Popis majetku";

            formFind.CALLAZA_p_fndColPrimaryKey = "Col1";
            formFind.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_EM";
            formFind.CALLAZA_p_fndColMapping2 = "U_CALLAZA_IC";
            formFind.CALLAZA_p_fndColMapping3 = "U_CALLAZA_NM";
            formFind.CALLAZA_p_fndColMapping4 = "U_CALLAZA_IIC";
            formFind.CALLAZA_p_fndColMapping5 = "U_CALLAZA_PPM";
            formFind.CALLAZA_p_fndTableName = "@CALLAZA_MEM";
            formFind.CALLAZA_p_fndConditionField = "U_CALLAZA_PEM";
            formFind.CALLAZA_p_fndConditionValue = "P";
            formFind.CALLAZA_m_fndLoadRecords();
            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Handles choose-from-list results for the project item CALLAZA_EPRJ only. The PrjCode of
        /// the first selected row goes into the item, and a form in OK mode switches to update mode
        /// so the change can be saved. A null table leaves the item as it was, and errors while
        /// reading the selection are ignored.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvento = (IChooseFromListEvent)pVal;
            string sCFL_ID = oCFLEvento.ChooseFromListUID;
            SAPbouiCOM.DataTable oDataTable = oCFLEvento.SelectedObjects;

            try
            {
                switch (sCFL_ID)
                {
                    case "CALLAZA_EPRJ":
                        if (oDataTable != null)
                        {
                            try
                            {
                                base.CALLAZA_p_Items[sCFL_ID].CALLAZA_p_Value = oDataTable.GetValue("PrjCode", 0).ToString();
                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    base.CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch { }
                        }
                        break;
                }
            }
            catch
            {
            }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Unlike validate, a combo selection marks the item as changed only when pVal.ItemChanged
        /// is true.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemChanged)
            {
                base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// A refresh is refused, like a record move, when CALLAZA_m_TestDataBeforeMoveRecord does
        /// not agree. Otherwise the data supply is reloaded, the current record's values are read
        /// again and the form is set to OK mode.
        /// </summary>
        protected override void CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (base.CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_m_RefreshForm();
                base.CALLAZA_m_ModeOk();

                base.CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        //********************************************************************
        // Load form
        //********************************************************************
        private void CALLAZA_m_LoadForm()
        {
            // Caches the three matrices and loads every card into the data supply. It fills the
            // CALLAZA_CTU combo from the database and hides the activation buttons on their
            // folders. It then opens any card and movement passed from the add-on, binds the
            // project choose-from-list and ends in OK mode.
            try
            {
                callaza_i_sboMatrixPUDO = (SAPbouiCOM.Matrix)CALLAZA_p_SboForm.Items.Item(CALLAZA_FDPPM.callaza_i_sMatrixPUDO).Specific;
                callaza_i_sboMatrixPUUO = (SAPbouiCOM.Matrix)CALLAZA_p_SboForm.Items.Item(CALLAZA_FDPPM.callaza_i_sMatrixPUUO).Specific;
                callaza_i_sboMatrixPOH = (SAPbouiCOM.Matrix)CALLAZA_p_SboForm.Items.Item(CALLAZA_FDPPM.callaza_i_sMatrixPOH).Specific;

                CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);

                CALLAZA_m_ResetMatrixes();
                // The data supply holds the result of SelectKartyMajetku. Record navigation and
                // the search for a passed card ID below work within these rows.
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectKartyMajetku);

                base.CALLAZA_m_SetItemValidValuesDB(base.CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_SboComboBox, callaza_i_sDM_SelectCTUValidValuesDB, true);

                // Each folder is clicked in turn so its buttons can be hidden. The form ends on
                // the first folder (CALLAZA_FO).
                CALLAZA_p_Items["CALLAZA_BAO"].CALLAZA_p_SboItem.Visible = false;
                CALLAZA_p_Items["CALLAZA_FZ"].CALLAZA_m_Click();
                CALLAZA_p_Items["CALLAZA_BAZ"].CALLAZA_p_SboItem.Visible = false;
                CALLAZA_p_Items["CALLAZA_BPR"].CALLAZA_p_SboItem.Visible = false;
                CALLAZA_p_Items["CALLAZA_FV"].CALLAZA_m_Click();
                CALLAZA_p_Items["CALLAZA_BCV"].CALLAZA_p_SboItem.Visible = false;
                CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                // The CALLAZA_FV folder and the CALLAZA_BVP print button start disabled.
                CALLAZA_m_SwitchItemEnable("CALLAZA_FV", false);

                CALLAZA_m_SwitchItemEnable("CALLAZA_BVP", false);

                // A reference to the partial-disposal form kept by the add-on, exposed through
                // CALLAZA_p_FormFVPPMCV.
                callaza_i_clsFVPPMCV = callaza_i_clsAddOn.CALLAZA_p_FormFVPPMCV;

                // The card and movement IDs left on the add-on are copied here and then cleared
                // there, so a later opening of this form does not jump to the same card again.
                CALLAZA_p_IDMajetok = CALLAZA_p_AddOn.CALLAZA_p_IDMajetok;
                CALLAZA_p_AddOn.CALLAZA_p_IDMajetok = "";

                callaza_i_sIDPohyb = CALLAZA_p_AddOn.CALLAZA_p_MajetokIDPohyb;
                CALLAZA_p_AddOn.CALLAZA_p_MajetokIDPohyb = "";

                // When a card ID was handed over, the data-supply rows are scanned for a primary
                // key equal to it. The matching row is shown, and CALLAZA_OP is clicked to fill
                // the movements matrix. If a movement ID was handed over too, its row in POH is
                // selected and its PCol1 cell clicked.
                if (CALLAZA_p_IDMajetok != "" && base.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null)
                {
                    foreach (CALLAZA_Row LocRow in base.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
                    {
                        if (LocRow.CALLAZA_p_Columns[base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == CALLAZA_p_IDMajetok)
                        {
                            CALLAZA_p_SboForm.Freeze(true);

                            // CALLAZA_m_RefreshItemsValues shows the data-supply row with the
                            // matching index in the form's items.
                            base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(LocRow.CALLAZA_p_Index);

                            // Clicking CALLAZA_OP runs the press handlers, which fill POH for the
                            // shown card. The movement lookup below needs those rows.
                            CALLAZA_p_Items["CALLAZA_OP"].CALLAZA_m_Click();
                            CALLAZA_p_SboForm.Freeze(false);
                            CALLAZA_p_SboForm.Update();

                            if (callaza_i_sIDPohyb != "")
                            {
                                // Row is the POH row whose PCol1 equals the movement ID. It is
                                // used to click that cell after the selection is set.
                                int Row = CALLAZA_p_Matrixes[CALLAZA_FDPPM.callaza_i_sMatrixPOH].CALLAZA_m_GetRowContainValue("PCol1", callaza_i_sIDPohyb);
                                CALLAZA_p_Matrixes[CALLAZA_FDPPM.callaza_i_sMatrixPOH].CALLAZA_m_SelectRowContainValue("PCol1", callaza_i_sIDPohyb);
                                ((SAPbouiCOM.Matrix)CALLAZA_p_Matrixes[CALLAZA_FDPPM.callaza_i_sMatrixPOH].CALLAZA_p_SboMatrix).Columns.Item("PCol1").Cells.Item(Row).Click(SAPbouiCOM.BoCellClickType.ct_Regular, 0);
                            }
                        }
                    }
                }
                // The project choose-from-list on CALLAZA_EPRJ is bound with object type "63" and
                // the condition that PrjCode is not an empty string, so blank project codes are
                // not offered.
                base.CALLAZA_m_SetCFL_Item(((SAPbouiCOM.Form)CALLAZA_p_SboForm), "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", SAPbouiCOM.BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");
                // Loading ends in OK mode, whether or not a card was opened above.
                base.CALLAZA_m_ModeOk();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //********************************************************************
        // Tlac Karty dlhodobeho MAJETKU "CALLAZA_BKDM"
        //********************************************************************
        private void CALLAZA_m_TlacKartaDlhodobehoMajetku()
        {
            try
            {
                // The loading indicator is ended in finally, so it closes even when printing
                // throws. The card print receives the primary key and the "P" flag.
                base.CALLAZA_m_LoadingBegin("Generujem tlačovú zostavu");
                CALLAZA_TlacKartaDlhodobehoMajetku lv_clsTKDM = new CALLAZA_TlacKartaDlhodobehoMajetku(this.CALLAZA_p_Bussiness);
                lv_clsTKDM.CALLAZA_m_TlacKartuDlhodobehoMajetku(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, callaza_i_sMajetok_Flag);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                base.CALLAZA_m_LoadingEnd();
            }
        }

        //********************************************************************
        // Tlac Zaradovaci protokol majetku "CALLAZA_BZP"
        //********************************************************************
        private void CALLAZA_m_TlacZaradovaciProtokolDM()
        {
            try
            {
                // The protocol print receives the primary key and the "P" flag, and the loading
                // indicator is again ended in finally.
                base.CALLAZA_m_LoadingBegin("Generujem tlačovú zostavu");
                CALLAZA_TlacZaradovaciProtokolDM lv_clsTZPDM = new CALLAZA_TlacZaradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                lv_clsTZPDM.CALLAZA_m_TlacZaradovaciProtokolDM(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, callaza_i_sMajetok_Flag);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                base.CALLAZA_m_LoadingEnd();
            }
        }

        //********************************************************************
        // Tlac Vyradovaci protokol majetku "CALLAZA_BVP"
        //********************************************************************
        private void CALLAZA_m_TlacVyradovaciProtokolDM()
        {
            try
            {
                // This print passes an empty string as the second argument.
                // CALLAZA_m_TlacProtokolCiastocVyradenia passes a movement ID to the same print
                // class instead.
                base.CALLAZA_m_LoadingBegin("Generujem tlačovú zostavu");
                CALLAZA_TlacVyradovaciProtokolDM lv_clsTVPDM = new CALLAZA_TlacVyradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                lv_clsTVPDM.CALLAZA_m_TlacVyradovaciProtokolDM(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, "");
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                base.CALLAZA_m_LoadingEnd();
            }
        }

        //********************************************************************
        // Tlac Protokol ciastocneho vyradenia majetku "CALLAZA_BPCV"
        //********************************************************************
        private void CALLAZA_m_TlacProtokolCiastocVyradenia()
        {
            try
            {
                // The movements matrix is filled only when the CALLAZA_OP option is "1", so
                // nothing is printed otherwise.
                if (base.CALLAZA_p_Items["CALLAZA_OP"].CALLAZA_p_Value == "1")
                {
                    ArrayList lv_sSelect = new ArrayList();
                    lv_sSelect.Add("PCol1");
                    lv_sSelect.Add("PCol12");

                    // Walks every selected POH row. GetNextSelectedRow starts from 0 and returns
                    // -1 after the last selected row. Only rows with type W or C in PCol12 are
                    // printed, each with its own PCol1 as the movement ID. Example: with rows 2
                    // and 5 selected, row 2 of type Z and row 5 of type C, one protocol is
                    // printed, for row 5.
                    int iSelectedRowIndex = callaza_i_sboMatrixPOH.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
                    while (iSelectedRowIndex > -1)
                    {
                        ArrayList lv_sValues = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellsValues(CALLAZA_p_SboForm, callaza_i_sboMatrixPOH, lv_sSelect, iSelectedRowIndex);

                        if (lv_sValues[1].ToString() == "W" || lv_sValues[1].ToString() == "C")
                        {
                            // The status text is set again for each row that is printed.
                            CALLAZA_p_SboApplication.StatusBar.SetText("Generujem tlačovú zostavu ...", SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                            CALLAZA_TlacVyradovaciProtokolDM lv_clsTVPDM = new CALLAZA_TlacVyradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                            lv_clsTVPDM.CALLAZA_m_TlacVyradovaciProtokolDM(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, lv_sValues[0].ToString());
                        }
                        iSelectedRowIndex = callaza_i_sboMatrixPOH.GetNextSelectedRow(iSelectedRowIndex, BoOrderType.ot_RowOrder);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The status text is cleared in finally, also when nothing was printed.
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }

        /// <summary>
        /// Gets the next inventory number for a type flag from the stored procedure named "sp_" +
        /// prefix namespace + add-on code + "_GetINVCislo". The number is read from the third
        /// column of the first result row. If the procedure reports an error or returns no rows,
        /// its error text is shown and an empty string is returned.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string lv_sINVCislo = "";
            CALLAZA_ResultSP lv_clsResultSP = null;

            try
            {
                ArrayList lv_sParameters = new ArrayList();
                lv_sParameters.Add(callaza_a_sDM_Flag);

                lv_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", lv_sParameters);

                if (!lv_clsResultSP.CALLAZA_p_IsError && !lv_clsResultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    lv_sINVCislo = lv_clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return lv_sINVCislo;
        }

        /// <summary>
        /// Asks for confirmation, then runs the _AktivaciaImportMajetku procedure with the card ID
        /// and the add-on code. On success the form is refreshed and message _02 is shown. On error
        /// the procedure's text is shown and the form stays as it was.
        /// </summary>
        private void CALLAZA_m_AktivaciaImportMajetku(string callaza_a_sMajetokID)
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_01");
                // The localized text carries its button captions at the end, separated by "%". The
                // last part is the cancel caption, the part before it is the OK caption, and the
                // rest is the question, with "#" in a caption turned into "&". Example:
                // "Question?%Yes%No" gives the question "Question?", OK "Yes" and cancel "No".
                // With fewer than two "%" signs, Substring(0, -1) throws
                // ArgumentOutOfRangeException.
                string lv_sMessageCancel = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                string lv_sMessageOK = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                // MessageBox returns the 1-based number of the pressed button, so 1 means the OK
                // caption.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, lv_sMessageOK, lv_sMessageCancel, "") == 1)
                {
                    ArrayList lv_sParameters = new ArrayList();
                    lv_sParameters.Add(callaza_a_sMajetokID);
                    lv_sParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);

                    CALLAZA_ResultSP lv_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_AktivaciaImportMajetku", lv_sParameters);

                    if (lv_clsResultSP.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }
                    else
                    {
                        CALLAZA_m_RefreshForm();
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_02");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Calls the delete procedure. The returned text is the localized success message, or the
        /// procedure's error text when it reports an error.
        /// </summary>
        private string CALLAZA_m_VymazKartuMajetku(int callaza_a_sMajetokID, string callaza_a_sLevel, int callaza_loc_sFK)
        {
            string lv_sresultID = "";
            try
            {
                // Parameters are positional and must follow the procedure's order: card ID, level,
                // FK value and an empty fourth value. The only call in this class passes level "1"
                // and FK 0.
                ArrayList lv_sParameters = new ArrayList();
                lv_sParameters.Add(callaza_a_sMajetokID);
                lv_sParameters.Add(callaza_a_sLevel);
                lv_sParameters.Add(callaza_loc_sFK);
                lv_sParameters.Add("");

                CALLAZA_ResultSP lv_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", lv_sParameters);

                if (!lv_clsResultSP.CALLAZA_p_IsError)
                {
                    lv_sresultID = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VymazKartuMajetku_01");
                }
                else
                {
                    lv_sresultID = lv_clsResultSP.CALLAZA_p_ErrorDescription;
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return lv_sresultID;
        }

        /// <summary>
        /// Runs the price procedure for the card. A procedure error is shown and then thrown, so a
        /// surrounding transaction is not committed.
        /// </summary>
        private void CALLAZA_m_PrepocetCien(string callaza_a_sMajetokID)
        {
            try
            {
                ArrayList lv_sParameters = new ArrayList();
                lv_sParameters.Add(callaza_a_sMajetokID);

                // Both reversal branches call this when callaza_a_bPrepocetCien is true, after the
                // flag statement and before the commit.
                CALLAZA_ResultSP lv_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetCenyDM", lv_sParameters);

                if (lv_clsResultSP.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_clsResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    throw new Exception(lv_clsResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// In add mode, the name, description, location button and the CALLAZA_CKST item are
        /// editable, while the inventory number stays locked because it is generated.
        /// </summary>
        private void CALLAZA_m_SetEnabledAddMode()
        {
            ArrayList lv_sEnableFields = new ArrayList();
            ArrayList lv_sDisableFields = new ArrayList();

            lv_sEnableFields.Add("CALLAZA_ENM");
            lv_sEnableFields.Add("CALLAZA_TPPM");
            lv_sEnableFields.Add("CALLAZA_BUM");
            lv_sEnableFields.Add("CALLAZA_CKST");

            lv_sDisableFields.Add("CALLAZA_EIC");

            // Disabling runs first and enabling second, so an item placed in both lists would end
            // up enabled.
            base.CALLAZA_m_SwitchItemsEnable(lv_sDisableFields, false);
            base.CALLAZA_m_SwitchItemsEnable(lv_sEnableFields, true);
        }

        /// <summary>
        /// Deletion needs a primary key and a "0" from SelectAktivaciaObstarania for that key; any
        /// other value shows message _02. After confirmation the delete procedure runs and its
        /// success or error text is shown. In both outcomes the data supply is then reloaded and
        /// the form moves to the previous record.
        /// </summary>
        private void CALLAZA_m_VymazanieKartyMajetku()
        {
            string lv_sErrorMessage = "";

            if (CALLAZA_m_ExistPrimaryKey(out lv_sErrorMessage))
            {
                string Select = callaza_i_sDM_SelectAktivaciaObstarania.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(Select) == "0")
                {
                    //Naozaj chcem vymazat kartu majetku?
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VymazanieKartyMajetku_01");
                    // Captions are split off the localized text in the same way as in
                    // CALLAZA_m_AktivaciaImportMajetku.
                    string lv_sMessageCancel = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    string lv_sMessageOK = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, lv_sMessageOK, lv_sMessageCancel, "") == 1)
                    {
                        // The primary key is parsed to an int for the procedure, and level "1" and
                        // FK 0 are fixed here.
                        string lv_sResult = this.CALLAZA_m_VymazKartuMajetku(base.CALLAZA_m_ParseInt(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), "1", 0);

                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sResult, 1, "", "", "");

                        // The reload runs whether the procedure succeeded or not, so the rows
                        // shown reflect the database after the attempt.
                        base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        this.CALLAZA_m_ResetMatrixes();
                        CALLAZA_p_SboForm.Freeze(true);

                        base.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();

                        CALLAZA_p_SboForm.Freeze(false);
                        CALLAZA_p_SboForm.Update();
                    }
                }
                else
                {
                    //Kartu majetku nie je mozne zmazat pretoze uz existuju pohyby na danej karte
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VymazanieKartyMajetku_02");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sErrorMessage, 1, "", "", "");
            }
        }

        /// <summary>
        /// Reads the first column of the first row of SelectHeader for the current key. "1" returns
        /// true, "0" returns false with message _01, and any other value returns false with message
        /// _02. With no rows it returns false and an empty message, which
        /// CALLAZA_m_AktivujObstaranie then shows as an empty message box.
        /// </summary>
        private bool CALLAZA_m_ExistHeader(out string callaza_a_sErrorMessage)
        {
            bool loc_bExistHeader = false;
            callaza_a_sErrorMessage = "";

            string Select = callaza_i_sDM_SelectHeader.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

            CALLAZA_DataSupply LocData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(Select);

            if (LocData.CALLAZA_p_Rows.Count > 0)
            {
                string Value = LocData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                if (Value == "0")
                {
                    callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ExistHeader_01");
                }
                else
                {
                    if (Value == "1")
                    {
                        loc_bExistHeader = true;
                    }
                    else
                    {
                        if (Value != "1" || Value != "0")
                        {
                            callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ExistHeader_02");
                        }
                    }
                }
            }
            LocData.Dispose();

            return loc_bExistHeader;
        }

        /// <summary>
        /// Returns true when SelectAktivaciaObstarania has a first value other than "0", so any
        /// count above zero, or any other text, counts as existing. No rows counts as none.
        /// CALLAZA_m_ExistPohybZaradenie and CALLAZA_m_ExistPohybVyradenie apply the same rule to
        /// their own queries.
        /// </summary>
        private bool CALLAZA_m_ExistPohybObstaranie()
        {
            bool loc_bExistPohyb = false;

            string Select = callaza_i_sDM_SelectAktivaciaObstarania.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            CALLAZA_DataSupply LocData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(Select);
            if (LocData.CALLAZA_p_Rows.Count > 0 && LocData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
            {
                loc_bExistPohyb = true;
            }

            LocData.Dispose();

            return loc_bExistPohyb;
        }

        private bool CALLAZA_m_ExistPohybZaradenie()
        {
            bool loc_bExistPohyb = false;

            string Select = callaza_i_sDM_SelectAktivaciaZaradenia.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            CALLAZA_DataSupply LocData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(Select);
            if (LocData.CALLAZA_p_Rows.Count > 0 && LocData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
            {
                loc_bExistPohyb = true;
            }

            LocData.Dispose();

            return loc_bExistPohyb;
        }

        private bool CALLAZA_m_ExistPohybVyradenie()
        {
            bool loc_bExistPohyb = false;

            string Select = callaza_i_sDM_SelectAktivaciaVyradenia.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            CALLAZA_DataSupply LocData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(Select);
            if (LocData.CALLAZA_p_Rows.Count > 0 && LocData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
            {
                loc_bExistPohyb = true;
            }

            LocData.Dispose();

            return loc_bExistPohyb;
        }

        /// <summary>
        /// Unlike the movement checks, this one returns true only for the exact value "1", so "2"
        /// or any other text counts as false. The data supply is disposed in finally, also when the
        /// query throws.
        /// </summary>
        private bool CALLAZA_m_ExistZauctovaneZaradenie()
        {
            bool loc_bExistZauctovaneZaradenie = false;
            CALLAZA_DataSupply LocData = null;

            try
            {
                string Select = callaza_i_sDM_SelectZauctovaneZaradenie.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                LocData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(Select);
                if (LocData.CALLAZA_p_Rows.Count > 0 && LocData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                {
                    loc_bExistZauctovaneZaradenie = true;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (LocData != null)
                {
                    LocData.Dispose();
                }
            }

            return loc_bExistZauctovaneZaradenie;
        }

        /// <summary>
        /// Same exact-"1" rule as CALLAZA_m_ExistZauctovaneZaradenie, applied to
        /// SelectZauctovaneVyradenie.
        /// </summary>
        private bool CALLAZA_m_ExistZauctovaneVyradenie()
        {
            bool loc_bExistZauctovaneVyradenie = false;
            CALLAZA_DataSupply LocData = null;

            try
            {
                string Select = callaza_i_sDM_SelectZauctovaneVyradenie.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                LocData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(Select);
                if (LocData.CALLAZA_p_Rows.Count > 0 && LocData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                {
                    loc_bExistZauctovaneVyradenie = true;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (LocData != null)
                {
                    LocData.Dispose();
                }
            }

            return loc_bExistZauctovaneVyradenie;
        }

        /// <summary>
        /// Parses the first value of SelectObstaravaciaCena with CALLAZA_m_ParseFloat; with no rows
        /// the result is 0.
        /// </summary>
        private float CALLAZA_m_GetObstaravaciaCena()
        {
            float loc_fObstaravaciaCena = 0;
            CALLAZA_DataSupply LocData = null;

            try
            {
                string Select = callaza_i_sDM_SelectObstaravaciaCena.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                LocData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(Select);
                if (LocData.CALLAZA_p_Rows.Count > 0)
                {
                    string Value = LocData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                    loc_fObstaravaciaCena = base.CALLAZA_m_ParseFloat(Value);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (LocData != null)
                {
                    LocData.Dispose();
                }
            }

            return loc_fObstaravaciaCena;
        }

        /// <summary>
        /// Saves an existing card. Only the changed items and the additive values go to
        /// CALLAZA_m_RecordUpdate. On success the data supply is reloaded and all toolbar icons are
        /// enabled; on failure the error text is shown.
        /// </summary>
        private void CALLAZA_m_AktualizujKartuMajetku()
        {
            callaza_loc_bUpdateOK = false;
            string lv_sErrorMessage = "";
            // Mandatory items are tested first, and their error text comes back through
            // lv_sErrorMessage and is shown as it is.
            if (base.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref lv_sErrorMessage))
            {
                string lv_Obstaravacia_cena = base.CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;

                // The update result is checked. callaza_loc_bUpdateOK is set to true only when
                // the update succeeded.
                CALLAZA.Base.Record.CALLAZA_RecordResult result = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value
                       , CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                if (result.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(result.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    callaza_loc_bUpdateOK = true;
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                }

            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sErrorMessage, 1, "", "", "");
            }
        }

        /// <summary>
        /// Completes a card created in CALLAZA_m_RecordAdd_BeforeActionTRUE: the established row is
        /// updated, not inserted, with the changed items and STAT "1". On success the additive
        /// values are cleared, OK mode is set, the data supply is reloaded and the form moves to
        /// its last record. If the update fails, the STAT "1" entry stays among the additive values
        /// for the next attempt.
        /// </summary>
        private void CALLAZA_m_PridajKartuMajetku()
        {

            callaza_loc_bUpdateOK = false;
            string lv_sErrorMessage = "";
            if (base.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref lv_sErrorMessage))
            {
                string lv_Obstaravacia_cena = base.CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;
                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "1");

                CALLAZA.Base.Record.CALLAZA_RecordResult result = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                    base.CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                if (result.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(result.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    callaza_loc_bUpdateOK = true;

                    CALLAZA_p_AdditiveValues.Clear();
                    CALLAZA_m_ModeOk();
                    CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);

                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                    CALLAZA_p_SboForm.Freeze(true);
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                    CALLAZA_p_SboForm.Freeze(false);
                    CALLAZA_p_SboForm.Update();
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sErrorMessage, 1, "", "", "");
            }
        }

        /// <summary>
        /// Fills POH with the movements of the current card from SelectPohybyNaKarte. Without a
        /// primary key nothing happens.
        /// </summary>
        private void CALLAZA_m_HandlePohybyNaKarte()
        {
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                Base.Form.CALLAZA_Matrix LocMatrix = base.CALLAZA_p_Matrixes[CALLAZA_FDPPM.callaza_i_sMatrixPOH];
                // The matrix is emptied before the query runs, so an empty result leaves it empty
                // instead of showing the previous card's rows.
                LocMatrix.CALLAZA_m_Clear();

                // The pane level is read before MSUC is made visible and written back afterwards,
                // so the form stays on the pane it was on. The same sequence appears in the PUDO,
                // PUUO and MDOK loaders and in CALLAZA_m_ResetMatrixes.
                base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(LocMatrix);
                int iPane = ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel;
                base.CALLAZA_p_Matrixes["CALLAZA_MSUC"].CALLAZA_p_SboItem.Visible = true;
                ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = iPane;

                CALLAZA_p_SboForm.Freeze(true);

                // The queries take the card key by text replacement of "callaza_parameter".
                string Select = callaza_i_sDM_SelectPohybyNaKarte.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                // CALLAZA_m_SetMatrixFromDataSupply runs the query and puts its rows into the
                // matrix.
                LocMatrix.CALLAZA_m_SetMatrixFromDataSupply(Select);
                LocMatrix.CALLAZA_m_SelectionModeAuto();
                LocMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Fills PUDO from SelectDanoveOdpisy in the same way. CALLAZA_m_HandleStornoOdpisu
        /// reverses the rows loaded here for type "D".
        /// </summary>
        private void CALLAZA_m_HandleDanoveOdpisy()
        {
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                Base.Form.CALLAZA_Matrix LocMatrix = base.CALLAZA_p_Matrixes[CALLAZA_FDPPM.callaza_i_sMatrixPUDO];
                LocMatrix.CALLAZA_m_Clear();

                base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(LocMatrix);
                int iPane = ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel;
                base.CALLAZA_p_Matrixes["CALLAZA_MSUC"].CALLAZA_p_SboItem.Visible = true;
                ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = iPane;

                CALLAZA_p_SboForm.Freeze(true);

                string Select = callaza_i_sDM_SelectDanoveOdpisy.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                LocMatrix.CALLAZA_m_SetMatrixFromDataSupply(Select);
                LocMatrix.CALLAZA_m_SelectionModeAuto();
                LocMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Fills PUUO from SelectUctovneOdpisy. CALLAZA_m_HandleStornoOdpisu reverses the rows
        /// loaded here for type "U".
        /// </summary>
        private void CALLAZA_m_HandleUctovneOdpisy()
        {
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                Base.Form.CALLAZA_Matrix LocMatrix = base.CALLAZA_p_Matrixes[CALLAZA_FDPPM.callaza_i_sMatrixPUUO];
                LocMatrix.CALLAZA_m_Clear();

                base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(LocMatrix);
                int iPane = ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel;
                base.CALLAZA_p_Matrixes["CALLAZA_MSUC"].CALLAZA_p_SboItem.Visible = true;
                ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = iPane;

                CALLAZA_p_SboForm.Freeze(true);

                string Select = callaza_i_sDM_SelectUctovneOdpisy.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                LocMatrix.CALLAZA_m_SetMatrixFromDataSupply(Select);
                LocMatrix.CALLAZA_m_SelectionModeAuto();
                LocMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Fills MDOK from SelectDoklady. CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE opens
        /// documents from its DCol2 column.
        /// </summary>
        private void CALLAZA_m_HandleDoklady()
        {
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                Base.Form.CALLAZA_Matrix LocMatrix = base.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                LocMatrix.CALLAZA_m_Clear();

                base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(LocMatrix);
                int iPane = ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel;
                base.CALLAZA_p_Matrixes["CALLAZA_MSUC"].CALLAZA_p_SboItem.Visible = true;
                ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = iPane;

                CALLAZA_p_SboForm.Freeze(true);

                string Select = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                LocMatrix.CALLAZA_m_SetMatrixFromDataSupply(Select);
                LocMatrix.CALLAZA_m_SelectionModeAuto();
                LocMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Fills MSUC from SelectSucasti. Unlike the other loaders it does not switch matrix
        /// enablement, set the selection mode or touch the pane level.
        /// </summary>
        private void CALLAZA_m_HandleSucasti()
        {
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                Base.Form.CALLAZA_Matrix LocMatrix = base.CALLAZA_p_Matrixes["CALLAZA_MSUC"];
                LocMatrix.CALLAZA_m_Clear();

                CALLAZA_p_SboForm.Freeze(true);

                string Select = callaza_i_sDM_SelectSucasti.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                LocMatrix.CALLAZA_m_SetMatrixFromDataSupply(Select);
                LocMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Opens CALLAZA_FDPDMO only when the card has a key, CALLAZA_m_ExistHeader returns true
        /// and CALLAZA_m_ExistPohybObstaranie returns false. Each failed check shows its own
        /// message.
        /// </summary>
        private void CALLAZA_m_AktivujObstaranie()
        {
            string lv_sErrorMessage = "";

            if (CALLAZA_m_ExistPrimaryKey(out lv_sErrorMessage))
            {
                if (CALLAZA_m_ExistHeader(out lv_sErrorMessage))
                {
                    if (!this.CALLAZA_m_ExistPohybObstaranie())
                    {
                        callaza_i_bPressed_AktivujPohybObstaranie = true;

                        // The key and inventory number are copied into fields only after all
                        // checks pass, so the child form reads the current card.
                        callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                        callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMO", this);
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivujObstaranie_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sErrorMessage, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sErrorMessage, 1, "", "", "");
            }
        }

        /// <summary>
        /// Requires a key, a true result from CALLAZA_m_ExistPohybObstaranie (message _03
        /// otherwise) and a false result from CALLAZA_m_ExistPohybZaradenie (message _01
        /// otherwise). Only then are the pressed flag and IDs set and CALLAZA_FDPDMZ opened.
        /// </summary>
        private void CALLAZA_m_AktivujZaradenie()
        {
            string lv_sErrorMessage = "";

            if (CALLAZA_m_ExistPrimaryKey(out lv_sErrorMessage))
            {
                if (this.CALLAZA_m_ExistPohybObstaranie())
                {
                    float lv_fObstaravaciaCena = this.CALLAZA_m_GetObstaravaciaCena();

                    if (!this.CALLAZA_m_ExistPohybZaradenie())
                    {
                        callaza_i_bPressed_AktivujPohybZaradenie = true;

                        callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                        callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMZ", this);
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivujZaradenie_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivujZaradenie_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sErrorMessage, 1, "", "", "");
            }
        }

        /// <summary>
        /// Requires CALLAZA_m_ExistZauctovaneZaradenie to return true. Unlike the other
        /// activations, it sets no pressed flag before opening CALLAZA_FDPDMP.
        /// </summary>
        private void CALLAZA_m_AktivujPreradenie()
        {
            string lv_sErrorMessage = "";

            if (CALLAZA_m_ExistPrimaryKey(out lv_sErrorMessage))
            {
                if (CALLAZA_m_ExistZauctovaneZaradenie())
                {
                    callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMP", this);
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivujPreradenie_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sErrorMessage, 1, "", "", "");
            }
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure. The order is: key,
        /// CALLAZA_m_ExistPohybObstaranie (_04), CALLAZA_m_ExistPohybZaradenie (_03),
        /// CALLAZA_m_ExistZauctovaneZaradenie (_02), and no existing movement per
        /// CALLAZA_m_ExistPohybVyradenie (_01). Only when all pass is the pressed flag set and
        /// CALLAZA_FDPDMV opened.
        /// </summary>
        private void CALLAZA_m_AktivujVyradenie()
        {
            string lv_sErrorMessage = "";

            if (CALLAZA_m_ExistPrimaryKey(out lv_sErrorMessage))
            {
                if (this.CALLAZA_m_ExistPohybObstaranie())
                {
                    if (this.CALLAZA_m_ExistPohybZaradenie())
                    {
                        if (this.CALLAZA_m_ExistZauctovaneZaradenie())
                        {
                            if (!this.CALLAZA_m_ExistPohybVyradenie())
                            {
                                callaza_i_bPressed_AktivujPohybVyradenie = true;

                                callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMV", this);
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_01");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_03");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_04");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sErrorMessage, 1, "", "", "");
            }
        }

        /// <summary>
        /// The value of the item linked to the pressed link button is stored for the opened form to
        /// read through CALLAZA_p_ValueOfLinkedTo.
        /// </summary>
        private void CALLAZA_m_HandleLinkUmiestnenie(string callaza_a_sItemUID)
        {
            // CALLAZA_p_LinkTo gives the UID of the item the link button points to, and that
            // item's value is what gets stored.
            string sLinkedTo = base.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;
            callaza_i_sValueOfLinkedTo = base.CALLAZA_p_Items[sLinkedTo].CALLAZA_p_Value;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }

        /// <summary>
        /// Same as CALLAZA_m_HandleLinkUmiestnenie, but opens CALLAZA_FZOZ.
        /// </summary>
        private void CALLAZA_m_HandleLinkZodpovednaOsoba(string callaza_a_sItemUID)
        {
            string sLinkedTo = base.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;
            callaza_i_sValueOfLinkedTo = base.CALLAZA_p_Items[sLinkedTo].CALLAZA_p_Value;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }

        /// <summary>
        /// Sets the pressed flag and opens CALLAZA_FZUMG without storing a linked value.
        /// </summary>
        private void CALLAZA_m_HandleUmiestnenie()
        {
            CALLAZA_p_PressedUmiestnenie = true;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }

        private void CALLAZA_m_HandleZodpovednaOsoba()
        {
            CALLAZA_p_PressedZodpovednaOsoba = true;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }

        /// <summary>
        /// Empties the option items CALLAZA_OP, CALLAZA_OPDO, CALLAZA_OPUO and CALLAZA_OD and
        /// clears the POH and MSUC matrices. PUDO, PUUO and MDOK keep their rows until their own
        /// loader runs again. If the form was on pane 6 (CALLAZA_FSU), it is moved to the first
        /// folder by a click; otherwise the pane is restored.
        /// </summary>
        public void CALLAZA_m_ResetMatrixes()
        {
            base.CALLAZA_p_Items["CALLAZA_OP"].CALLAZA_p_Value = "";
            base.CALLAZA_p_Items["CALLAZA_OPDO"].CALLAZA_p_Value = "";
            base.CALLAZA_p_Items["CALLAZA_OPUO"].CALLAZA_p_Value = "";
            base.CALLAZA_p_Items["CALLAZA_OD"].CALLAZA_p_Value = "";

            base.CALLAZA_p_Matrixes[CALLAZA_FDPPM.callaza_i_sMatrixPOH].CALLAZA_m_Clear();
            base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(CALLAZA_FDPPM.callaza_i_sMatrixPOH);
            int iPane = ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel;
            base.CALLAZA_p_Matrixes["CALLAZA_MSUC"].CALLAZA_p_SboItem.Visible = true;
            base.CALLAZA_p_Matrixes["CALLAZA_MSUC"].CALLAZA_m_Clear();

            if (iPane == 6)
            {
                base.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
            }
            else
            {
                ((SAPbouiCOM.Form)CALLAZA_p_SboForm).PaneLevel = iPane;
            }
        }

        /// <summary>
        /// Reloads the data supply first and then re-reads the current record's values from it, so
        /// the items show the stored state. The matrices are reset in between.
        /// </summary>
        public void CALLAZA_m_RefreshForm()
        {
            base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
            CALLAZA_m_ResetMatrixes();
            CALLAZA_p_SboForm.Freeze(true);
            base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
            CALLAZA_p_SboForm.Freeze(false);
            CALLAZA_p_SboForm.Update();
        }

        /// <summary>
        /// Returns true when the primary key item is not empty, and the out text is then empty.
        /// Otherwise the out text is message _01.
        /// </summary>
        private bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            bool Existuje = false;

            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ExistPrimaryKey_01");
            }
            else
            {
                Existuje = true;
                callaza_a_sErrorMessage = "";
            }

            return Existuje;
        }

        /// <summary>
        /// Handle Odpis - Storno zauctovaneho odpisu
        /// </summary>
        /// <param name="callaza_a_sItemUID">CALLAZA_MPUUO - storno uctovnych odpisov, CALLAZA_MPUDO - storno danovych odpisov</param>
        public void CALLAZA_m_HandleStornoOdpisu(string callaza_a_sItemUID, string callaza_a_sOdpisTyp, bool callaza_a_bPrepocetCien, string callaza_a_sDatumUctovania, int callaza_a_iSeries, bool callaza_a_bUctovat)
        {
            // Reverses the remembered row of PUDO or PUUO. The row must exist, have a non-empty
            // Col2 and have Col10 reading "TRUE" in any case. Type "D" then runs
            // CALLAZA_m_NastavPriznakNEZauctovane and optionally price recalculation, while type
            // "U" can first post a negative journal entry. The selection clean-up runs on every
            // path that does not throw.
            SAPbouiCOM.Matrix LocMatrix = null;
            int LocMatrixRow = 0;
            // Cleared first, so CALLAZA_p_IDOdpis never exposes the ID from an earlier reversal
            // when this one stops early.
            callaza_i_sIDOdpis = "";
            DateTime LocReferenceDate;
            string LocSelect = "";
            string strReferenceDate = "";
            System.Data.DataTable LocDataTable = null;
            string lv_sRef1 = "";

            CALLAZA_DataSupply LocDataSupply = null;
            bool loc_bCostingCodeMD = false;
            bool loc_bCostingCodeDAL = false;
            bool loc_bProjectCodeMD = false;
            bool loc_bProjectCodeDAL = false;
            string loc_sMore1Costing = "";

            try
            {
                // An item UID other than the two matrices leaves LocMatrix null and the row at 0.
                // Only message _02 is then shown, and the clean-up switch does nothing.
                callaza_i_sPrefix = "";

                switch (callaza_a_sItemUID)
                {
                    case CALLAZA_FDPPM.callaza_i_sMatrixPUDO:
                        LocMatrix = callaza_i_sboMatrixPUDO;
                        LocMatrixRow = callaza_i_iMatrixRowPUDO;
                        callaza_i_sPrefix = "DO";
                        break;
                    case CALLAZA_FDPPM.callaza_i_sMatrixPUUO:
                        LocMatrix = callaza_i_sboMatrixPUUO;
                        LocMatrixRow = callaza_i_iMatrixRowPUUO;
                        callaza_i_sPrefix = "UO";
                        break;
                }

                if (LocMatrixRow > 0)
                {
                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(LocMatrix, callaza_i_sPrefix + "Col2", LocMatrixRow) != "")
                    {
                        // Col10 is compared after ToUpper, so "true", "True" and "TRUE" all
                        // qualify. Other values give message _08 for "D" or _03 for "U".
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(LocMatrix, callaza_i_sPrefix + "Col10", LocMatrixRow).ToUpper() == "TRUE")
                        {
                            bool LocContinue = false;
                            // Types other than "D" and "U" do nothing here and go on to the
                            // clean-up.
                            switch (callaza_a_sOdpisTyp)
                            {
                                case "D":
                                    callaza_i_sIDOdpis = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(LocMatrix, callaza_i_sPrefix + "Col1", LocMatrixRow);
                                    // The card ID is taken from the primary key item, so the
                                    // reversal applies to the card currently shown.
                                    callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                                    // SelectStornoDONasledujuce must return "0" and
                                    // SelectStornoDODatumOverenie must return "1" for the card and
                                    // depreciation ID. Otherwise message _10 or _11 is shown and
                                    // nothing changes.
                                    LocSelect = callaza_i_sDM_SelectStornoDONasledujuce.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                                    LocSelect = LocSelect.Replace("callaza_parameter2", callaza_i_sIDOdpis);
                                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(LocSelect) == "0")
                                    {
                                        LocSelect = callaza_i_sDM_SelectStornoDODatumOverenie.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                                        LocSelect = LocSelect.Replace("callaza_parameter2", callaza_i_sIDOdpis);

                                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(LocSelect) == "1")
                                        {
                                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_01");
                                            // Type "D" always asks for confirmation, whatever
                                            // callaza_a_bUctovat says.
                                            LocContinue = CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel) == 1;

                                            if (LocContinue)
                                            {
                                                // The flag statement, the optional price
                                                // recalculation and the commit share one
                                                // transaction. An exception in any of them reaches
                                                // the catch below, which rolls the transaction back.
                                                CALLAZA_p_SboCompany.StartTransaction();

                                                CALLAZA_m_NastavPriznakNEZauctovane(callaza_i_sIDMajetok, callaza_i_sIDOdpis, callaza_a_sOdpisTyp);

                                                if (callaza_a_bPrepocetCien)
                                                {
                                                    CALLAZA_m_PrepocetCien(callaza_i_sIDMajetok);
                                                }

                                                CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);

                                                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_07");
                                                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                                                // The refresh reloads the card's values after the
                                                // commit. PUDO itself is reloaded only when its
                                                // option item is pressed again.
                                                CALLAZA_m_RefreshForm();
                                            }
                                        }
                                        else
                                        {
                                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_11");
                                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                        }
                                    }
                                    else
                                    {
                                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_10");
                                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    }
                                    break;
                                case "U":
                                    callaza_i_sIDOdpis = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(LocMatrix, callaza_i_sPrefix + "Col1", LocMatrixRow);
                                    callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                                    // Without a passed date, the reference date comes from Col3 of
                                    // the row, converted with CALLAZA_m_ConvertDateSapToSql and
                                    // CALLAZA_m_ConvertDateSqlToSqlSeparated and then parsed. A
                                    // passed date skips the first conversion. In both cases
                                    // LocReferenceDate becomes the journal entry's reference and
                                    // tax date.
                                    if (callaza_a_sDatumUctovania == "")
                                    {
                                        //Datum odpisu sa uklada ako string, do premennej LocReferenceDate je treba dat datum reprezentovany SQL
                                        strReferenceDate = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(LocMatrix, callaza_i_sPrefix + "Col3", LocMatrixRow), "", base.CALLAZA_p_SboCompany);
                                        LocReferenceDate = base.CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(strReferenceDate));
                                    }
                                    else
                                    {
                                        strReferenceDate = callaza_a_sDatumUctovania;
                                        LocReferenceDate = base.CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(strReferenceDate));
                                    }


                                    // The same two checks as for type "D" run here with the "UO"
                                    // queries. Their failures give message _04 and message _05.
                                    LocSelect = callaza_i_sDM_SelectStornoUONasledujuce.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                                    LocSelect = LocSelect.Replace("callaza_parameter2", callaza_i_sIDOdpis);
                                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(LocSelect) == "0")
                                    {
                                        LocSelect = callaza_i_sDM_SelectStornoUODatumOverenie.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                                        LocSelect = LocSelect.Replace("callaza_parameter2", callaza_i_sIDOdpis);

                                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(LocSelect) == "1")
                                        {
                                            // Posting goes on only when the user has permission
                                            // for oJournalEntries. When the check returns false,
                                            // this method shows no message of its own and goes
                                            // straight to the clean-up.
                                            if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                            {
                                                // A menu call (callaza_a_bUctovat false) asks for
                                                // confirmation, and a call with callaza_a_bUctovat
                                                // true skips the question and posts at once.
                                                if (!callaza_a_bUctovat)
                                                {
                                                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_01");
                                                    LocContinue = CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel) == 1;
                                                }
                                                else
                                                {
                                                    LocContinue = true;
                                                }

                                                if (LocContinue & callaza_a_bUctovat)
                                                {

                                                    LocSelect = callaza_i_sDM_SelectStornoUOOdpisUcty.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                                                    LocSelect = LocSelect.Replace("callaza_parameter2", callaza_i_sIDOdpis);
                                                    // LocDataTable must supply the MD, DAL, Suma,
                                                    // CostingCode and ProjectCode columns read by
                                                    // CALLAZA_m_ZauctujJournalEntriesStorno. Only its
                                                    // first row is used.
                                                    LocDataTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(LocSelect);

                                                    // The posting parameters decide which dimensions are
                                                    // copied to each side. HSM and HPM control the debit
                                                    // (MD) side and HSD and HPD the credit (DAL) side,
                                                    // each switched on only by "Y".
                                                    LocDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectParametreUctovania);
                                                    // If the posting-parameter query returns no rows,
                                                    // all dimension flags stay false, loc_sMore1Costing
                                                    // stays empty, and callaza_loc_iSeries keeps its
                                                    // value from an earlier call.
                                                    if (LocDataSupply.CALLAZA_p_Rows.Count > 0)
                                                    {
                                                        //#leto2016 dimensions assignment in Storno and Accruals
                                                        if (LocDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSM"].CALLAZA_p_Value == "Y")
                                                        {
                                                            loc_bCostingCodeMD = true;
                                                        }

                                                        if (LocDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSD"].CALLAZA_p_Value == "Y")
                                                        {
                                                            loc_bCostingCodeDAL = true;
                                                        }

                                                        if (LocDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPM"].CALLAZA_p_Value == "Y")
                                                        {
                                                            loc_bProjectCodeMD = true;
                                                        }

                                                        if (LocDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPD"].CALLAZA_p_Value == "Y")
                                                        {
                                                            loc_bProjectCodeDAL = true;
                                                        }

                                                        // ER1 is read as text and passed on as the journal
                                                        // entry's reference text.
                                                        loc_sMore1Costing = LocDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ER1"].CALLAZA_p_Value;

                                                        // A callaza_a_iSeries of -1 takes the series from
                                                        // the "Seria" parameter column. Any other value is
                                                        // used as given, including the 0 passed by the menu
                                                        // path, and 0 leaves the series unset on the journal
                                                        // entry.
                                                        if (callaza_a_iSeries == -1)
                                                        {
                                                            callaza_loc_iSeries = base.CALLAZA_m_ParseInt(LocDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Seria"].CALLAZA_p_Value);
                                                        }
                                                        else
                                                        {
                                                            callaza_loc_iSeries = callaza_a_iSeries;
                                                        }
                                                    }

                                                    // Memo text: the inventory number, " - Storno: " and
                                                    // Col5 of the row. Example: CALLAZA_EIC "A-12" and
                                                    // Col5 "Q1" give "A-12 - Storno: Q1".
                                                    lv_sRef1 = CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value + " - Storno: " + CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(LocMatrix, callaza_i_sPrefix + "Col5", LocMatrixRow);

                                                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_06");
                                                    CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, SAPbouiCOM.BoMessageTime.bmt_Medium, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                                                    // Order inside the transaction: journal entry, flag
                                                    // statement, optional price recalculation, then
                                                    // commit. A failure at any point after
                                                    // StartTransaction ends in the rollback in the catch
                                                    // block.
                                                    CALLAZA_p_SboCompany.StartTransaction();

                                                    // The argument order differs from the parameter
                                                    // names. The ER1 parameter value (loc_sMore1Costing)
                                                    // arrives as callaza_a_sRef1, and the
                                                    // inventory-number "Storno" text (lv_sRef1) arrives
                                                    // as callaza_a_sPoznamka, which becomes the memo.
                                                    // LocDataTable must have at least one row. Otherwise
                                                    // Rows[0] throws inside the open transaction, and
                                                    // the catch block rolls it back.
                                                    CALLAZA_m_ZauctujJournalEntriesStorno(loc_bCostingCodeMD, loc_bCostingCodeDAL
                                                        , loc_bProjectCodeMD, loc_bProjectCodeDAL
                                                        , loc_sMore1Costing, LocDataTable.Rows[0], LocReferenceDate, lv_sRef1
                                                        , callaza_loc_iSeries);

                                                    CALLAZA_m_NastavPriznakNEZauctovane(callaza_i_sIDMajetok, callaza_i_sIDOdpis, callaza_a_sOdpisTyp);

                                                    if (callaza_a_bPrepocetCien)
                                                    {
                                                        CALLAZA_m_PrepocetCien(callaza_i_sIDMajetok);
                                                    }

                                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);

                                                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_07");
                                                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                                                    CALLAZA_m_RefreshForm();

                                                }
                                                else
                                                {
                                                    // The user confirmed but this call was not asked to
                                                    // post. Instead, the CALLAZA_FDSTO form opens with
                                                    // this form as its parent. The selected PUUO row is
                                                    // left in place for it, because the clean-up below
                                                    // keeps it when callaza_a_bUctovat is false.
                                                    if (LocContinue)
                                                    {
                                                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDSTO", this, true);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_05");
                                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                        }
                                    }
                                    else
                                    {
                                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_04");
                                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            switch (callaza_a_sOdpisTyp)
                            {
                                case "D":
                                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_08");
                                    break;
                                case "U":
                                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_03");
                                    break;
                            }
                            CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_02");
                        CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_02");
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                // The clean-up runs after every path that does not throw, and PUDO's selection and
                // remembered row are cleared each time. An exception skips this block, so the
                // remembered row outlives a failed attempt.
                switch (callaza_a_sItemUID)
                {
                    case CALLAZA_FDPPM.callaza_i_sMatrixPUDO:
                        callaza_i_sboMatrixPUDO.ClearSelections();
                        callaza_i_iMatrixRowPUDO = 0;
                        break;
                    case CALLAZA_FDPPM.callaza_i_sMatrixPUUO:
                        // For accounting depreciation the selection and the remembered row are
                        // cleared only after a posting run. Otherwise callaza_i_iMatrixRowPUUO
                        // must survive for the CALLAZA_FDSTO form opened above. Tax depreciation
                        // is always cleared.
                        if (callaza_a_bUctovat)
                        {
                            callaza_i_sboMatrixPUUO.ClearSelections();
                            callaza_i_iMatrixRowPUUO = 0;
                        }
                        break;
                }

            }
            catch (Exception e)
            {
                // Any exception, including one from the journal entry or a procedure, is shown as
                // message _09 followed by its text. An open transaction is rolled back, and the
                // remembered row and selection are not cleared on this path.
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_09");
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + e.Message, 1, "", "", "");

                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
            finally
            {
                // The parameter data supply is disposed and the status text cleared on every path.
                if (LocDataSupply != null)
                {
                    LocDataSupply.Dispose();
                }

                CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }

        /// <summary>
        /// Posts the reversal as a two-line journal entry built from one row of accounts and
        /// amount. The amount is negated, so both lines carry the opposite sign of Suma on the same
        /// accounts. For Suma "1200", dSuma is -1200: the MD account gets a debit of -1200 against
        /// DAL, and the DAL account gets a credit of -1200 against MD. Costing and project codes
        /// are copied to a side only when its flag is on; otherwise they are set empty.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntriesStorno(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL
            , bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL
            , string callaza_a_sRef1, DataRow callaza_a_drHodnoty, DateTime callaza_a_dtDatumUctovania, string callaza_a_sPoznamka, int callaza_a_iSeries)
        {
            // Reference2 of both lines and of the header stays empty, because nothing in this
            // method gives sParameterATUID another value.
            string sParameterATUID = "";
            // The row must have the columns MD, DAL, Suma, CostingCode and ProjectCode; a missing
            // column makes the DataRow indexer throw.
            string sMD = callaza_a_drHodnoty["MD"].ToString();
            string sDAL = callaza_a_drHodnoty["DAL"].ToString();
            string sSuma = callaza_a_drHodnoty["Suma"].ToString();
            // CALLAZA_m_ParseDouble turns the Suma text into a number before the sign flip. The
            // negative debit and the negative credit have equal amounts, so the entry stays
            // balanced.
            double dSuma = -1 * base.CALLAZA_m_ParseDouble(sSuma);
            string sMD_CC = callaza_a_drHodnoty["CostingCode"].ToString();
            string sMD_PC = callaza_a_drHodnoty["ProjectCode"].ToString();

            // Zauctovacie riadky
            CALLAZA_JournalEntriesLine nvJournalEntriesLineMD = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);

            // ShortName and ContraAccount are crossed between the two lines: MD against DAL on the
            // debit line, and DAL against MD on the credit line.
            nvJournalEntriesLineMD.CALLAZA_p_ShortName = sMD;
            nvJournalEntriesLineMD.CALLAZA_p_ContraAccount = sDAL;
            nvJournalEntriesLineMD.CALLAZA_p_Debit = dSuma;


            //#leto2016 dimensions assignment
            if (callaza_a_bCostingCodeMD)
            {
                nvJournalEntriesLineMD.CALLAZA_p_CostingCode = sMD_CC;
            }
            else
            {
                nvJournalEntriesLineMD.CALLAZA_p_CostingCode = "";
            }

            if (callaza_a_bProjectCodeMD)
            {
                nvJournalEntriesLineMD.CALLAZA_p_ProjectCode = sMD_PC;
            }
            else
            {
                nvJournalEntriesLineMD.CALLAZA_p_ProjectCode = "";
            }

            nvJournalEntriesLineMD.CALLAZA_p_Reference1 = callaza_a_sRef1;
            nvJournalEntriesLineMD.CALLAZA_p_Reference2 = sParameterATUID;
            // Memo texts are cut to at most 50 characters. A 63-character text keeps its first 50,
            // and a 20-character one stays whole.
            nvJournalEntriesLineMD.CALLAZA_p_LineMemo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);

            CALLAZA_JournalEntriesLine nvJournalEntriesLineDAL = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);

            nvJournalEntriesLineDAL.CALLAZA_p_ShortName = sDAL;
            nvJournalEntriesLineDAL.CALLAZA_p_ContraAccount = sMD;
            nvJournalEntriesLineDAL.CALLAZA_p_Credit = dSuma;

            //#leto2016 dimensions assignment
            if (callaza_a_bCostingCodeDAL)
            {
                // The credit side takes the same CostingCode and ProjectCode values from the row
                // as the debit side; only the DAL flags decide whether they are applied.
                nvJournalEntriesLineDAL.CALLAZA_p_CostingCode = sMD_CC;
            }
            else
            {
                nvJournalEntriesLineDAL.CALLAZA_p_CostingCode = "";
            }

            if (callaza_a_bProjectCodeDAL)
            {
                nvJournalEntriesLineDAL.CALLAZA_p_ProjectCode = sMD_PC;
            }
            else
            {
                nvJournalEntriesLineDAL.CALLAZA_p_ProjectCode = "";
            }

            nvJournalEntriesLineDAL.CALLAZA_p_Reference1 = callaza_a_sRef1;
            nvJournalEntriesLineDAL.CALLAZA_p_Reference2 = sParameterATUID;
            nvJournalEntriesLineDAL.CALLAZA_p_LineMemo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);

            // Zauctovavaci doklad
            CALLAZA_JournalEntries nvJournalEntries = new CALLAZA_JournalEntries(base.CALLAZA_p_SboCompany);
            nvJournalEntries.CALLAZA_p_ReferenceDate = callaza_a_dtDatumUctovania;
            // The tax date is set to the same value as the reference date.
            nvJournalEntries.CALLAZA_p_TaxDate = nvJournalEntries.CALLAZA_p_ReferenceDate;

            // A series of 0 is not written, so the series is left unset here.
            if (callaza_a_iSeries != 0)
            {
                nvJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
            }

            nvJournalEntries.CALLAZA_p_Reference2 = sParameterATUID;

            //#leto2016 dimensions assignment
            if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
            {
                nvJournalEntries.CALLAZA_p_ProjectCode = sMD_PC;
            }
            else
            {
                nvJournalEntries.CALLAZA_p_ProjectCode = "";
            }

            nvJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
            nvJournalEntries.CALLAZA_p_Memo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);

            // Both lines are added before the entry is sent with CALLAZA_m_JournalEntriesAdd,
            // which receives the entry object itself.
            nvJournalEntries.CALLAZA_m_JournalEntriesLineAdd(nvJournalEntriesLineMD);
            nvJournalEntries.CALLAZA_m_JournalEntriesLineAdd(nvJournalEntriesLineDAL);
            nvJournalEntries.CALLAZA_m_JournalEntriesAdd(nvJournalEntries);
        }

        /// <summary>
        /// Runs SelectStornoUONastavNezauctovane or SelectStornoDONastavNezauctovane for one
        /// depreciation row, chosen by the type. "U" and "D" are the only types handled. The
        /// statement goes through CALLAZA_m_GetDataSupply, and its returned data supply is not
        /// kept, so any effect comes from the statement text itself.
        /// </summary>
        private void CALLAZA_m_NastavPriznakNEZauctovane(string callaza_a_sMajetokID, string callaza_a_sOdpisID, string callaza_a_sOdpisTyp)
        {
            string LocSelect = "";

            try
            {

                switch (callaza_a_sOdpisTyp)
                {
                    case "U":
                        LocSelect = callaza_i_sDM_SelectStornoUONastavNezauctovane.Replace("callaza_parameter1", callaza_a_sMajetokID);
                        LocSelect = LocSelect.Replace("callaza_parameter2", callaza_a_sOdpisID);
                        break;

                    case "D":
                        LocSelect = callaza_i_sDM_SelectStornoDONastavNezauctovane.Replace("callaza_parameter1", callaza_a_sMajetokID);
                        LocSelect = LocSelect.Replace("callaza_parameter2", callaza_a_sOdpisID);
                        break;
                }

                CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(LocSelect);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Decides through a chain of queries on the current card whether partial disposal may
        /// start. SelectExistObstaranieZaradenie must give "2", SelectExistVyradenie must give "0"
        /// and SelectZauctovaneZaradenie must give "1", and the CALLAZA_EZCM/CALLAZA_CUP test must
        /// not apply. "0" or "1" in the first query, "1" in the second and "0" in the third each
        /// set a localized reason. Any other value returns false with no reason.
        /// </summary>
        private bool CALLAZA_m_PovolitCiastocneVyradenie(out string callaza_a_sErrorMessage)
        {
            bool loc_bPovolitCiastocneVyradenie = false;

            callaza_a_sErrorMessage = "";

            string Select = callaza_i_sDM_SelectExistObstaranieZaradenie.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            string SelectVyradenie = callaza_i_sDM_SelectExistVyradenie.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            string SelectZauctovaneZaradenie = callaza_i_sDM_SelectZauctovaneZaradenie.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            string LocSelectTechZhodUzavretyRok = callaza_i_sDM_SelectTechZhodUzavretyRok.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

            CALLAZA_DataSupply LocData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(Select);
            if (LocData.CALLAZA_p_Rows.Count > 0)
            {
                // Only the first column of the first row is read from each query.
                string Value = LocData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                //neexistuje obst. a zar. doklad
                if (Value == "0")
                {
                    callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_01");
                }
                else
                {
                    //musi existovat obst. doklad a nemusi existovat zar. doklad
                    if (Value == "1")
                    {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_02");
                    }
                    else
                    {
                        //musia existovat aj oba doklady obst. a zar.
                        if (Value == "2")
                        {
                            LocData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(SelectVyradenie);
                            if (LocData.CALLAZA_p_Rows.Count > 0)
                            {
                                string ValueExistVyradenie = LocData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                                //nesmie existovat priznak existencie doklad vyradenia dm
                                if (ValueExistVyradenie == "1")
                                {
                                    callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_03");
                                }
                                else
                                {
                                    //nesmie existovat priznak existencie doklad vyradenia dm
                                    if (ValueExistVyradenie == "0")
                                    {
                                        LocData = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(SelectZauctovaneZaradenie);
                                        if (LocData.CALLAZA_p_Rows.Count > 0)
                                        {
                                            string ValueExistZauct = LocData.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                                            //musi nutne existovat uz zauctovany zaradeni dm doklan na inv. karte
                                            if (ValueExistZauct == "0")
                                            {
                                                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_04");
                                            }
                                            else
                                            {
                                                if (ValueExistZauct == "1")
                                                {
                                                    // With a nonzero value in CALLAZA_EZCM and
                                                    // CALLAZA_CUP equal to "2" (technical match),
                                                    // partial disposal is refused. That case goes
                                                    // through regular disposal, with a message taken
                                                    // from the CALLAZA_FDPDM form's texts.
                                                    if (this.CALLAZA_m_ParseDecimal(base.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted) != decimal.Zero && base.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "2")
                                                    {
                                                        //Pre technicku zhodu sa vyradenie riesi klasicky
                                                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPDM", "CALLAZA_m_PovolitCiastocneVyradenie_05");
                                                    }
                                                    else
                                                    {
                                                        loc_bPovolitCiastocneVyradenie = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // A reason, when present, gets message _07 in front of it. An empty reason stays
            // empty, so the caller then shows an empty message box.
            if (callaza_a_sErrorMessage != "")
            {
                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_07") + callaza_a_sErrorMessage;
            }

            LocData.Dispose();

            return loc_bPovolitCiastocneVyradenie;
        }

        /// <summary>
        /// Opens the partial-disposal form only after all the checks in
        /// CALLAZA_m_PovolitCiastocneVyradenie pass.
        /// </summary>
        private void CALLAZA_m_PridajCiastocneVyradenie()
        {
            string lv_sErrorMessage = "";

            if (CALLAZA_m_ExistPrimaryKey(out lv_sErrorMessage))
            {
                if (this.CALLAZA_m_PovolitCiastocneVyradenie(out lv_sErrorMessage))
                {
                    // The same CALLAZA_FDPDMCV form opened by double-clicking a W or C movement
                    // row gets no pressed flag. This button is the only path in this class that
                    // sets it.
                    callaza_i_bPressed_PridajPohybCiastocneVyradenie = true;

                    callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMCV", this);
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sErrorMessage, 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(lv_sErrorMessage, 1, "", "", "");
            }
        }
    }
}
