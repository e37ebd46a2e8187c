/*
 * Sets up the card form's initial state and handles its loading, closing and the before-action
 * side of button presses. The constructor fills defaults and the item and column tables, then
 * reads its SQL texts by index from an XML source before any event runs. These texts and the
 * shared fields are used both here and by the event handlers of the same class. Tab button clicks
 * record the form mode. Pressing "1" in update mode saves the card and sets callaza_i_bUpdateOK,
 * which the close handler reads. A successful copy sets callaza_i_bKopia, which any later press
 * other than "1" clears.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDM : CALLAZA_Form
    {
        /// <summary>
        /// Passes the add-on, form name and parent to the base form, then fills every field before
        /// the form loads. Near the end the order matters: the add-on field must be set before the
        /// SQL texts are read.
        /// </summary>
        public CALLAZA_FDPDM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) :
            base(callaza_a_clsAddOn, callaza_a_sFormName,callaza_a_ParentObject)
        {
            //Parametre zaradenia DM
            callaza_i_sMajetok_Flag = "D";
            // This table name is what the close handler passes to CALLAZA_m_RecordDelete when it
            // deletes a record that was only just established.
            callaza_i_sUserTableName = "CALLAZA_MEM";
            callaza_i_sErrMsg = string.Empty;

            callaza_i_sIDMajetok = "";
            callaza_i_sIDPohyb = "";
            callaza_i_sDatumPohybu = "";
            callaza_i_sInventarneCislo = "";
            callaza_i_sValueOfLinkedTo = "";

            // The flag starts true. The save paths set it, and the close handler and the press
            // handlers read it to decide whether to carry on.
            callaza_i_bUpdateOK = true;

            // -1 matches no BoFormMode value, so no mode is restored until a tab button click
            // records one.
            callaza_i_iFormMode = -1;
            callaza_i_sTypPohybu = "";
            callaza_i_sTypPohybuPopis = "";
            callaza_i_sItemKST = string.Empty;
            callaza_i_sKodStatu = "";
            callaza_i_sPrefix = "";
            callaza_i_sIDOdpis = "";

            callaza_i_sFileTypeEtiketyP = "prn";
            callaza_i_sFileTypeEtiketyH = "rpt";

            callaza_i_sNameRpt = "";

            callaza_i_sLocation = "";

            callaza_i_htParams = new Hashtable();

            callaza_i_sKopiaIDMajetok = "";
            callaza_i_sKopiaIDPohybObstaranie = "";
            callaza_i_sKopiaIDPohybZaradenie = "";

            // Each row pairs an item with a second item and a flag "F" or "S". The 26 rows come in
            // F/S pairs, for example "CALLAZA_EOCM" with "CALLAZA_EOCM3" flagged F, then
            // "CALLAZA_EOCMS" with "CALLAZA_EOCMS2" flagged S.
            callaza_i_aItems = new string[,]
            {
                {"CALLAZA_EOCM","CALLAZA_EOCM3","F"},{"CALLAZA_EOCMS","CALLAZA_EOCMS2","S"},
                {"CALLAZA_ECM","CALLAZA_ECM2","F"},{"CALLAZA_ECMSM","CALLAZA_ECMSM2","S"},
                {"CALLAZA_EZCM","CALLAZA_EZCM2","F"},{"CALLAZA_EZCMS","CALLAZA_EZCMS2","S"},
                {"CALLAZA_EVCMD","CALLAZA_EVCMD2","F"},{"CALLAZA_EVCMDS","CALLAZA_EVCMD3","S"},
                {"CALLAZA_EOCM2","CALLAZA_EOCM22","F"},{"CALLAZA_EOCM2S","CALLAZA_EOCM23","S"},
                {"CALLAZA_EVHM","CALLAZA_EVHM2","F"},{"CALLAZA_EVHMS","CALLAZA_EVHMS2","S"},
                {"CALLAZA_EPCM","CALLAZA_EPCM2","F"},{"CALLAZA_EPCMS","CALLAZA_EPCMS2","S"},
                {"CALLAZA_EVHCV","CALLAZA_EVHCV2","F"},{"CALLAZA_EVHCVS","CALLAZA_EVHCV3","S"},
                {"CALLAZA_EOUP","CALLAZA_EOUP2","F"},{"CALLAZA_EOUPS","CALLAZA_EOUPS2","S"},
                {"CALLAZA_EZC","CALLAZA_EZC2","F"},{"CALLAZA_EZCSM","CALLAZA_EZCSM2","S"},
                {"CALLAZA_ETZD","CALLAZA_ETZD2","F"},{"CALLAZA_ETZDS","CALLAZA_ETZDS2","S"},
                {"CALLAZA_EUPU","CALLAZA_EUPU2","F"},{"CALLAZA_EUPUS","CALLAZA_EUPUS2","S"},
                {"CALLAZA_EZCU","CALLAZA_EZCU2","F"},{"CALLAZA_EZCUS","CALLAZA_EZCUS2","S"}
            };

            // Each row has five entries: matrix UID, two column UIDs, the F/S flag, and on F rows
            // a further column such as "PCol15", "DOCol11" or "UOCol11", which is left empty on S
            // rows. There are 16 rows, and the two "CALLAZA_MDOK" rows are S rows only.
            callaza_i_aCols = new string[,]
            {
                {callaza_i_sMatrixPOH,"PCol6","PCol61","F","PCol15"},{callaza_i_sMatrixPOH,"PCol62","PCol63","S",""},
                {callaza_i_sMatrixPUDO,"DOCol6","DOCol61","F","DOCol11"},{callaza_i_sMatrixPUDO,"DOCol62","DOCol63","S",""},
                {callaza_i_sMatrixPUDO,"DOCol8","DOCol81","F","DOCol11"},{callaza_i_sMatrixPUDO,"DOCol82","DOCol83","S",""},
                {callaza_i_sMatrixPUDO,"DOCol9","DOCol91","F","DOCol11"},{callaza_i_sMatrixPUDO,"DOCol92","DOCol93","S",""},
                {callaza_i_sMatrixPUUO,"UOCol6","UOCol61","F","UOCol11"},{callaza_i_sMatrixPUUO,"UOCol62","UOCol63","S",""},
                {callaza_i_sMatrixPUUO,"UOCol8","UOCol81","F","UOCol11"},{callaza_i_sMatrixPUUO,"UOCol82","UOCol83","S",""},
                {callaza_i_sMatrixPUUO,"UOCol9","UOCol91","F","UOCol11"},{callaza_i_sMatrixPUUO,"UOCol92","UOCol93","S",""},
                {"CALLAZA_MDOK","DCol72","DCol73","S",""},
                {"CALLAZA_MDOK","DCol82","DCol83","S",""}
            };
                     
            // These SQL texts start empty and are filled by CALLAZA_m_SettingFormSelects a few
            // lines below.
            callaza_i_sDM_SelectKartaMajetku = "";
            callaza_i_sDM_SelectPohybyNaKarte = "";
            callaza_i_sDM_SelectDanoveOdpisy = "";
            callaza_i_sDM_SelectUctovneOdpisy = "";
            callaza_i_sDM_SelectDoklady = "";
            callaza_i_sDM_SelectAktivaciaObstarania = "";
            callaza_i_sDM_SelectAktivaciaZaradenia = "";
            callaza_i_sDM_SelectAktivaciaVyradenia = "";
            callaza_i_sDM_SelectPreVymazanieKarty = "";
            callaza_i_sDM_SelectExistObstaranieZaradenie = "";
            callaza_i_sDM_SelectExistVyradenie = "";
            callaza_i_sDM_SelectZauctovaneZaradenie = "";
            callaza_i_sDM_SelectZauctovaneVyradenie = "";
            callaza_i_sSelectZauctovanyPohyb = "";
            callaza_i_sDM_SelectHeader = "";
            callaza_i_sDM_SelectObstaravaciaCena = "";
            callaza_i_sDM_SelectTechZhodUzavretyRok = "";
            callaza_i_sDM_SelectPrerusOdpisyNo = "";
            callaza_i_sDM_SelectStornoUOOdpisUcty = "";
            callaza_i_sDM_SelectStornoUONasledujuce = "";
            callaza_i_sDM_SelectStornoUODatumOverenie = "";
            callaza_i_sDM_SelectStornoUONastavNezauctovane = "";
            callaza_i_sSelectParametreUctovania = "";
            callaza_i_sDM_SelectStornoDONasledujuce = "";
            callaza_i_sDM_SelectStornoDODatumOverenie = "";
            callaza_i_sDM_SelectStornoDONastavNezauctovane = "";
            callaza_i_sDM_SelectKodStatu = "";
            callaza_i_sDM_SelectCTUValidValuesDB = "";
            callaza_i_sSelectOdpisPomerny = "";
            callaza_i_sDeleteRozpisUctovaniaNaStrediska = "";
            callaza_i_sSelectDobaOdpisovaniaRoky = "";
            callaza_i_sSelectKartaDMPovinnePoliaZoznam = "";
            callaza_i_sSelectPrilohy = "";
            callaza_i_sSelectZoznamPobociek = "";
            callaza_i_sSelectKopiaPohyby = "";

    // This must be set before CALLAZA_m_SettingFormSelects runs. CALLAZA_p_Bussiness in this class
    // goes through CALLAZA_p_AddOn, which returns this field, so reading the SQL texts first would
    // dereference null.
    callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Reading the texts here means every handler can use them from the first event on.
            CALLAZA_m_SettingFormSelects();

            //PREPARE DATATABLE
            callaza_i_dtTlacHodnoty = new System.Data.DataTable();
            // Only the schema is set here, three string columns, and the table starts with no
            // rows.
            callaza_i_dtTlacHodnoty.Columns.Add("IDkarty", typeof(System.String));
            callaza_i_dtTlacHodnoty.Columns.Add("NazKarty", typeof(System.String));
            callaza_i_dtTlacHodnoty.Columns.Add("CKkartyDM", typeof(System.String));
        }

        /// <summary>
        /// Reads each SQL text by its position in the add-on's XML source, so each index must match
        /// the order of entries in CALLAZA_p_SqlSourceFileName. Indexes 0 to 35 are read, except
        /// 17.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            callaza_i_sDM_SelectKartaMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 0);
            callaza_i_sDM_SelectPohybyNaKarte = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sDM_SelectDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sDM_SelectUctovneOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sDM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sDM_SelectPreVymazanieKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sDM_SelectAktivaciaObstarania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sDM_SelectAktivaciaZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sDM_SelectExistObstaranieZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sDM_SelectExistVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
            callaza_i_sDM_SelectZauctovaneZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
            callaza_i_sDM_SelectHeader = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
            callaza_i_sDM_SelectObstaravaciaCena = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
            callaza_i_sDM_SelectZauctovaneVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
            callaza_i_sDM_SelectAktivaciaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
            callaza_i_sDM_SelectTechZhodUzavretyRok = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
            callaza_i_sDM_SelectPrerusOdpisyNo = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
            // The numbering jumps from 16 to 18 here, and index 17 is not read by this form.
            callaza_i_sDM_SelectStornoUOOdpisUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
            callaza_i_sDM_SelectStornoUONasledujuce = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);
            callaza_i_sDM_SelectStornoUODatumOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 20);
            callaza_i_sDM_SelectStornoUONastavNezauctovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);
            callaza_i_sSelectParametreUctovania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 22);
            callaza_i_sDM_SelectStornoDONasledujuce = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 23);
            callaza_i_sDM_SelectStornoDODatumOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 24);
            callaza_i_sDM_SelectStornoDONastavNezauctovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 25);
            callaza_i_sDM_SelectKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 26);
            callaza_i_sDM_SelectCTUValidValuesDB = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 27);
            callaza_i_sSelectZauctovanyPohyb = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 28);
            callaza_i_sSelectOdpisPomerny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 29);
            callaza_i_sDeleteRozpisUctovaniaNaStrediska = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 30);
            callaza_i_sSelectDobaOdpisovaniaRoky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 31);
            callaza_i_sSelectKartaDMPovinnePoliaZoznam = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 32);
            callaza_i_sSelectPrilohy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 33);
            callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 34);
            callaza_i_sSelectKopiaPohyby = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 35);

            // The placeholder "callaza_parameter1" is replaced by the add-on code and the query
            // runs once, here. The value returned by CALLAZA_m_GetFirstValueFromRecord is kept in
            // callaza_i_sKodStatu.
            callaza_i_sDM_SelectKodStatu = callaza_i_sDM_SelectKodStatu.Replace("callaza_parameter1", CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
            callaza_i_sKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectKodStatu);

            // Both settings are copied as values once at construction, so a later change in the
            // add-on is not seen by a form that is already open.
            callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        #region "PROPERTIES"
        /// <summary>
        /// The new modifier hides the base property. Inside this class it returns the add-on stored
        /// by the constructor.
        /// </summary>
        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// This is resolved through the add-on on every call rather than cached.
        /// </summary>
        public new CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return (CALLAZA_p_AddOn.CALLAZA_p_Bussiness); }
        }

        /// <summary>
        /// These public flags only store and return their fields, with no checks and no side
        /// effects.
        /// </summary>
        public bool CALLAZA_p_AktivujPohybObstaranie
        {
            set { callaza_i_bPressed_AktivujPohybObstaranie = value; }
            get { return callaza_i_bPressed_AktivujPohybObstaranie; }
        }

        public bool CALLAZA_p_AktivujPohybZaradenie
        {
            set { callaza_i_bPressed_AktivujPohybZaradenie = value; }
            get { return callaza_i_bPressed_AktivujPohybZaradenie; }
        }

        public bool CALLAZA_p_AktivujPohybVyradenie
        {
            set { callaza_i_bPressed_AktivujPohybVyradenie = value; }
            get { return callaza_i_bPressed_AktivujPohybVyradenie; }
        }

        public bool CALLAZA_p_PridajPohybCiastocneVyradenie
        {
            set { callaza_i_bPressed_PridajPohybCiastocneVyradenie = value; }
            get { return callaza_i_bPressed_PridajPohybCiastocneVyradenie; }
        }

        public bool CALLAZA_p_PridajOvplyvnenieOdpisov
        {
            set { callaza_i_bPressed_Pridaj = value; }
            get { return callaza_i_bPressed_Pridaj; }
        }

        public bool CALLAZA_p_PressedUmiestnenie
        {
            set { callaza_i_bPressed_Umiestnenie = value; }
            get { return callaza_i_bPressed_Umiestnenie; }
        }

        /// <summary>
        /// The double-click handler on the movement matrix also writes these IDs, before it creates
        /// a detail form with this form as parent.
        /// </summary>
        public string CALLAZA_p_IDMajetok
        {
            set { callaza_i_sIDMajetok = value; }
            get { return callaza_i_sIDMajetok; }
        }

        public string CALLAZA_p_IDPohyb
        {
            set { callaza_i_sIDPohyb = value; }
            get { return callaza_i_sIDPohyb; }
        }

        public string CALLAZA_p_DatumPohybu
        {
            set { callaza_i_sDatumPohybu = value; }
            get { return callaza_i_sDatumPohybu; }
        }

        public string CALLAZA_p_InventarneCislo
        {
            set { callaza_i_sInventarneCislo = value; }
            get { return callaza_i_sInventarneCislo; }
        }

        public bool CALLAZA_p_PressedVyrobca
        {
            set { callaza_i_bPressed_Vyrobca = value; }
            get { return callaza_i_bPressed_Vyrobca; }
        }

        public bool CALLAZA_p_PressedDodavatel
        {
            set { callaza_i_bPressed_Dodavatel = value; }
            get { return callaza_i_bPressed_Dodavatel; }
        }

        public string CALLAZA_p_ValueOfLinkedTo
        {
            set { callaza_i_sValueOfLinkedTo = value; }
            get { return callaza_i_sValueOfLinkedTo; }
        }

        /// <summary>
        /// Read-only. The right-click handler sets it to the movement type of the last qualifying
        /// row in the movement matrix.
        /// </summary>
        public string CALLAZA_p_TypPohybu
        {
            get { return callaza_i_sTypPohybu; }
        }

        public string CALLAZA_p_TypPohybuPopis
        {
            get { return callaza_i_sTypPohybuPopis; }
        }

        /// <summary>
        /// Holds the edit-field ID derived from the last press on "CALLAZA_BKST".
        /// </summary>
        public string CALLAZA_p_ItemKST
        {
            get { return callaza_i_sItemKST; }
        }

        /// <summary>
        /// It starts empty in the constructor and has no setter.
        /// </summary>
        public string CALLAZA_p_IDOdpis
        {
            get { return callaza_i_sIDOdpis; }
        }

        public string CALLAZA_p_MatrixPUUO
        {
            get { return callaza_i_sMatrixPUUO; }
        }

        /// <summary>
        /// Set true by a successful copy through "CALLAZA_BKK". Set false by the duplicate menu
        /// handler and by any press of a button other than "1".
        /// </summary>
        public bool CALLAZA_p_Kopia
        {
            set { callaza_i_bKopia = value; }
            get { return callaza_i_bKopia; }
        }

        /// <summary>
        /// The duplicate menu handler clears all three copy IDs. Of these, only
        /// CALLAZA_p_KopiaIDMajetok is also cleared by a press of a button other than "1".
        /// </summary>
        public string CALLAZA_p_KopiaIDMajetok
        {
            get { return callaza_i_sKopiaIDMajetok; }
        }

        public string CALLAZA_p_KopiaIDPohybObstaranie
        {
            get { return callaza_i_sKopiaIDPohybObstaranie; }
        }

        public string CALLAZA_p_KopiaIDPohybZaradenie
        {
            get { return callaza_i_sKopiaIDPohybZaradenie; }
        }

        #endregion "PROPERTIES"

        /// <summary>
        /// Fills the form before the base load logic runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            //Naplnenie Formu
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

    
        /// <summary>
        /// Before a tab button click is processed, records the form mode at that moment. The
        /// after-action press handler restores OK mode when the recorded mode was OK mode, then
        /// resets the value to -1. Clicks on other items leave the recorded mode unchanged.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_FO":
                case "CALLAZA_FZ":
                case "CALLAZA_FV":
                case "CALLAZA_FT":
                case "CALLAZA_FS":
                case "CALLAZA_OP":
                case "CALLAZA_OD":
                case "CALLAZA_OPDO":
                case "CALLAZA_OPUO":
                case "CALLAZA_OPR":

                    callaza_i_iFormMode = pVal.FormMode;

                    break;
            }
            
            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        
        
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            // CALLAZA_m_TestDataBeforeClose decides the outcome. 1 saves through button "1" and
            // closes only if that save worked, 2 closes, and 3 keeps the form open. Any other
            // result leaves BubbleEvent true, so the form closes.
            switch (CALLAZA_m_TestDataBeforeClose())
            {
                case 1:

                    //Click na tl. aktualizuj
                    CALLAZA_p_Items.Item("1").CALLAZA_m_Click();
                    // callaza_i_bUpdateOK is set by the save step of the "1" press handlers and is
                    // read right after the click. False cancels the close.
                    if (!callaza_i_bUpdateOK)
                    {
                        BubbleEvent = false;
                    }

                    break;

                case 2:

                    BubbleEvent = true;

                    break;

                case 3:

                    BubbleEvent = false;

                    break;
            }

            // The base close logic runs only when the close goes ahead.
            if (BubbleEvent)
            {
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }
        
        /// <summary>
        /// After the form closes, a record that was only just established is either deleted or
        /// kept, and keeping it shows a message.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                // The primary key replaces "callaza_parameter" in the query, with each single
                // quote doubled for the SQL literal, so A'1 becomes A''1. A null key is treated as
                // an empty string.
                string callaza_l_sSelectAktivaciaObstarania = callaza_i_sDM_SelectAktivaciaObstarania.Replace("callaza_parameter", (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value ?? "").Replace("'", "''"));

                // Only the exact result "0" deletes the record. Any other result, including an
                // empty one, shows the message instead.
                if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelectAktivaciaObstarania) == "0")
                {
                    CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_FORM_CLOSE_BeforeActionFALSE_01");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs before SAP processes a press. It switches panes, starts print and action methods,
        /// saves in update mode and runs the copy dialog. A failed save or copy returns false,
        /// which cancels the press and skips the base handler.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                // A copy stays marked only until a different button is pressed. Pressing "1" keeps
                // the mark so the after-action add step can see it. Only the card ID is cleared
                // here, and the two movement IDs stay as they are.
                if (pVal.ItemUID != "1" && callaza_i_bKopia)
                {
                    callaza_i_bKopia = false;
                    callaza_i_sKopiaIDMajetok = "";
                }

                switch (pVal.ItemUID)
                {
                    //kliknutie na tlacidlo pridaj
                    case "1":

                        // Mode 2 is the update mode of BoFormMode. Add mode is handled in the
                        // after-action press handler instead.
                        if (pVal.FormMode == 2)
                        {
                            CALLAZA_m_AktualizujKartuMajetku();

                            //Ak sa neaktualizovala, tak nepokracovat zatvorenim FORMU.
                            if (!callaza_i_bUpdateOK)
                            {
                                // The break leaves the switch, so "5" and "CALLAZA_BKK" are not
                                // enabled after a failed save.
                                BubbleEvent = false;
                                break;
                            }
                            
                            CALLAZA_m_SwitchItemEnable("5", true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                        }

                        break;

                    // The five tab buttons each show one pane level, from 1 to 5. The after-action
                    // handler for these buttons only deals with the form mode.
                    case "CALLAZA_FO":

                        {
                            //aktualne sa prepne obrazovka hlavicky
                            CALLAZA_p_SboForm.PaneLevel = 1;
                        }
                        break;

                    case "CALLAZA_FZ":
                        {
                            CALLAZA_p_SboForm.PaneLevel = 2;
                        }
                        break;

                    case "CALLAZA_FV":
                        {
                            CALLAZA_p_SboForm.PaneLevel = 3;
                        }
                        break;

                    case "CALLAZA_FT":
                        {
                            CALLAZA_p_SboForm.PaneLevel = 4;
                        }
                        break;

                    case "CALLAZA_FS":
                        {
                            CALLAZA_p_SboForm.PaneLevel = 5;
                        }
                        break;

                    case "CALLAZA_BUM":
                        CALLAZA_m_HandleUmiestnenie();
                        break;

                    case "CALLAZA_BZP":
                        // The print buttons and "CALLAZA_BIAZZ" act only when the primary key is
                        // not empty. With an empty key the press does nothing.
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacZaradovaciProtokolDM();
                        }
                        break;

                    case "CALLAZA_BVP":
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacVyradovaciProtokolDM();
                        }
                        break;

                    case "CALLAZA_BPCV":
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacProtokolCiastocVyradenia();
                        }
                        break;

                    case "CALLAZA_BKDM":
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacKartaDlhodobehoMajetku();
                        }
                        break;

                    case "5":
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

                    case "CALLAZA_BCV":
                        CALLAZA_m_PridajCiastocneVyradenie();
                        break;

                    case "CALLAZA_BAIM":
                        CALLAZA_m_AktivaciaImportMajetku(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        break;

                    case "CALLAZA_NKUM":
                        CALLAZA_m_HandleLinkUmiestnenie(pVal.ItemUID);
                        break;

                    case "CALLAZA_NKOZ":
                        CALLAZA_m_HandleLinkZodpovednaOsoba(pVal.ItemUID);
                        break;

                    case "CALLAZA_BOZ":
                        CALLAZA_m_HandleZodpovednaOsoba();
                        break;

                    case "CALLAZA_BKST":
                        // The button ID is mapped to its edit-field ID, e.g. "CALLAZA_BKST"
                        // becomes "CALLAZA_EKST". The opened form reads it through
                        // CALLAZA_p_ItemKST.
                        callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);
                        break;

                    case "CALLAZA_BTET":
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacEtiketu();
                        }

                        break;

                    case "CALLAZA_BTZMP":
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacZmenovyProtokol();
                        }

                        break;

                    case "CALLAZA_BTOP":
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacOdpisovyPlan();
                        }

                        break;

                    case "CALLAZA_BIAZZ":
                        if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZIAZZ", this, true);
                        }

                        break;

                    // Asks for confirmation using a message and two button captions, all taken
                    // from one language text by splitting it at its last two "%" signs.
                    case "CALLAZA_BKK":

                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KopiaKartyMajetku_01");
                        
                        // For the text "Copy card?%Yes%No", "No" becomes parameter2, then "Yes"
                        // becomes parameter1, and "Copy card?" remains as the message, with any
                        // "#" in a caption turned into "&". With fewer than two "%" signs,
                        // Substring receives a length of -1 and throws, and the catch below wraps
                        // the exception.
                        string callaza_l_sParameter2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                        string callaza_l_sParameter1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                        // Default button 2 is passed. A return value of 1 means the first caption,
                        // parameter1, was chosen.
                        if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_l_sParameter1, callaza_l_sParameter2, "") == 1)
                        {
                            // The copy result becomes BubbleEvent, so a failed copy cancels the
                            // press. The copy flag is set only after a success.
                            BubbleEvent = CALLAZA_m_DuplikaciaKopia(true);

                            if (BubbleEvent)
                            {
                                // On a later press of "1" in add mode, the after-action handler
                                // reads this flag and runs CALLAZA_m_AktivujObstaranie.
                                callaza_i_bKopia = true;
                            }
                            
                        }
                        break;
                }


            }
            catch (Exception callaza_l_e)
            {
                // Only the message is kept, prefixed with the form and method name.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE :: " + callaza_l_e.Message);
            }
            finally
            {
                // Unfreezes the form on every exit from the try block, including exceptions.
                this.CALLAZA_p_SboForm.Freeze(false);
            }

            if (BubbleEvent)
            {
                // Skipped when a save or copy failed, so the base handler never sees the cancelled
                // press.
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }

        }

    }
}
