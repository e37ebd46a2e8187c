/*
 * Drives one card of the user table CALLAZA_MEM inside an SBO form. The constructor loads 35 SQL
 * templates from an XML source, and later handlers replace placeholders such as callaza_parameter
 * with the card key before running them. Overridden base-form events send item presses, menus,
 * right clicks and chooser results to private handlers, which check movement state through those
 * selects and then open child forms that read shared fields such as callaza_i_sIDMajetok and the
 * pressed flags through public properties. A new card is written at once with status "0",
 * confirmed with status "1" on OK in add mode, and deleted on close when it is only established
 * and has no acquisition. CALLAZA_m_LoadForm must run before the right-click and reversal code,
 * which use the matrix objects it caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.MAJETOK;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.DataSupply;


namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Form for one fixed-asset card stored in the user table CALLAZA_MEM. It drives creation,
    /// copying and deletion of the card and opens the child forms that record movements. Cards are
    /// told apart by the U_CALLAZA_PEM flag held in callaza_i_sMajetok_Flag.
    /// </summary>
    public class CALLAZA_FDPDM : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Class Variables ...

        /// <summary>
        /// Add-on context given to the constructor. CALLAZA_p_AddOn and, through it,
        /// CALLAZA_p_Bussiness both read this field, so it must be set before any select is loaded.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Type flag written into U_CALLAZA_PEM on every new card. The find form filters on the
        /// same value "D", so the two must stay equal.
        /// </summary>
        private string callaza_i_sMajetok_Flag = "D";

        /// <summary>
        /// Table name passed to CALLAZA_m_RecordEstablish, CALLAZA_m_RecordUpdate and
        /// CALLAZA_m_RecordDelete and used to pick mapped items when a card is copied. The find
        /// form names the same table with an "@" prefix as a literal, so a rename has to touch both
        /// places.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_MEM";
        /// <summary>
        /// Shared scratch buffer for localized messages. Many methods overwrite it, and some pass
        /// it as the out argument of CALLAZA_m_ExistPrimaryKey, so its content is only meaningful
        /// right after the call that filled it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        // Kvoli IndexChanging eventu pri matrixoch (CALLAZA_EMENA)
        private bool callaza_i_bPressed_Pridaj = false;
        /// <summary>
        /// Card ID, movement ID and movement date handed to child forms through the matching public
        /// properties. Handlers set them from the card key or from the right-clicked matrix row
        /// just before CALLAZA_m_CreateForm, because the child form reads them while it opens.
        /// </summary>
        private string callaza_i_sIDMajetok = "";
        private string callaza_i_sIDPohyb = "";
        private string callaza_i_sDatumPohybu = "";

        // Kartu vytvoril nastrojmi - Obstaranie a ak je potrebne Zaradenie
        // Obstaranie a Zaradenie DM jedneho dna
        private bool callaza_i_bPressed_AktivujPohybObstaranie = false;
        /// <summary>
        /// Each flag is set to true just before the matching child form is created, so that form
        /// can tell which action opened it. This class never sets them back to false. Other forms
        /// can change them through the public properties.
        /// </summary>
        private bool callaza_i_bPressed_AktivujPohybZaradenie = false;
        private bool callaza_i_bPressed_AktivujPohybVyradenie = false;
        private bool callaza_i_bPressed_PridajPohybCiastocneVyradenie = false;

        /// <summary>
        /// Inventory number copied from CALLAZA_EIC just before a movement form is opened, exposed
        /// through CALLAZA_p_InventarneCislo.
        /// </summary>
        private string callaza_i_sInventarneCislo = "";
        /// <summary>
        /// Pressed flags for placement, manufacturer and supplier, read and written only through
        /// their public properties.
        /// </summary>
        private bool callaza_i_bPressed_Umiestnenie = false;
        private bool callaza_i_bPressed_Vyrobca = false;
        private bool callaza_i_bPressed_Dodavatel = false;
        /// <summary>
        /// Value of the item that a link button points to, captured just before a linked form opens
        /// so that form can read it through CALLAZA_p_ValueOfLinkedTo.
        /// </summary>
        private string callaza_i_sValueOfLinkedTo = "";
        /// <summary>
        /// Result of the last save attempt. CALLAZA_m_AktualizujKartuMajetku and
        /// CALLAZA_m_PridajKartuMajetku set it to false first and to true only after a successful
        /// record write. The close and OK handlers read it to cancel the event.
        /// </summary>
        private bool callaza_i_bUpdateOK = true;
        /// <summary>
        /// Form mode captured in the click before-action for the tab and option items. The pressed
        /// after-action compares it with OK mode to decide whether to put the form back into OK
        /// mode, and then always resets it to -1.
        /// </summary>
        private int callaza_i_iFormMode = -1;
        /// <summary>
        /// Type code (PCol12) and description (PCol4) of the movement row last right-clicked in
        /// CALLAZA_MPOH. The matching context-menu removal and CALLAZA_m_AktivujPreradenie rely on
        /// these values staying as the right click left them.
        /// </summary>
        private string callaza_i_sTypPohybu = "";
        private string callaza_i_sTypPohybuPopis = "";
        /// <summary>
        /// ID of the edit field that the cost-center chooser fills, built from the pressed button
        /// ID and read by that form through CALLAZA_p_ItemKST.
        /// </summary>
        private string callaza_i_sItemKST = string.Empty;
        /// <summary>
        /// State code read once from the database when the selects are set up. "CZ" and "SK" switch
        /// labels and the period marker in CALLAZA_m_LoadForm and CALLAZA_m_DobaOdpisovania.
        /// </summary>
        private string callaza_i_sKodStatu = "";
        /// <summary>
        /// Currency position and rounding accuracy cached from the add-on.
        /// CALLAZA_m_PridajKodMenyItems and the matrix currency columns use them for every amount.
        /// </summary>
        private bool callaza_i_bDisplayCurrencyontheRight;
        private int callaza_i_iAccuracy;

        #region Selects pre DataSupply

        /// <summary>
        /// Each string holds raw SQL text loaded by index in CALLAZA_m_SettingFormSelects. Callers
        /// replace placeholder tokens by plain string replacement before running it, so a template
        /// whose token is missing is run unchanged.
        /// </summary>
        private string callaza_i_sDM_SelectKartaMajetku = "";
        private string callaza_i_sDM_SelectPohybyNaKarte = "";
        private string callaza_i_sDM_SelectDanoveOdpisy = "";
        private string callaza_i_sDM_SelectUctovneOdpisy = "";
        private string callaza_i_sDM_SelectDoklady = "";
        private string callaza_i_sDM_SelectAktivaciaObstarania = "";
        private string callaza_i_sDM_SelectAktivaciaZaradenia = "";
        private string callaza_i_sDM_SelectAktivaciaVyradenia = "";        
        private string callaza_i_sDM_SelectPreVymazanieKarty = "";
        private string callaza_i_sDM_SelectExistObstaranieZaradenie = "";
        private string callaza_i_sDM_SelectExistVyradenie = "";
        private string callaza_i_sDM_SelectZauctovaneZaradenie = "";
        private string callaza_i_sDM_SelectZauctovaneVyradenie = "";
        private string callaza_i_sSelectZauctovanyPohyb = "";
        private string callaza_i_sDM_SelectHeader = "";
        private string callaza_i_sDM_SelectObstaravaciaCena = "";
        private string callaza_i_sDM_SelectTechZhodUzavretyRok = "";
        private string callaza_i_sDM_SelectPrerusOdpisyNo = "";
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
        private string callaza_i_sSelectOdpisPomerny = "";
        /// <summary>
        /// Unlike its neighbours, this template is run as a command through
        /// CALLAZA_m_ExecSQLCommand, with the tokens callaza_IdKarty and callaza_IdOdpisu replaced
        /// by the card and depreciation IDs.
        /// </summary>
        private string callaza_i_sDeleteRozpisUctovaniaNaStrediska = "";
        private string callaza_i_sSelectDobaOdpisovaniaRoky = "";
        private string callaza_i_sSelectKartaDMPovinnePoliaZoznam = "";
        private string callaza_i_sSelectPrilohy = "";
        private string callaza_i_sSelectZoznamPobociek = "";
        private string callaza_i_sSelectKopiaPohyby = "";

        #endregion

        // Nazov Matrixa
        private const string callaza_i_sMatrixPUDO = "CALLAZA_MPUDO";
        /// <summary>
        /// Matrix item IDs. They are constants so they can serve as case labels in the event
        /// switches.
        /// </summary>
        private const string callaza_i_sMatrixPUUO = "CALLAZA_MPUUO";
        private const string callaza_i_sMatrixPOH = "CALLAZA_MPOH";
        /// <summary>
        /// Matrix objects cached in CALLAZA_m_LoadForm. The right-click handler and
        /// CALLAZA_m_HandleStornoOdpisu use them directly, so they are null until the form has
        /// loaded.
        /// </summary>
        private SAPbouiCOM.Matrix callaza_i_sboMatrixPUDO;
        private SAPbouiCOM.Matrix callaza_i_sboMatrixPUUO;
        private SAPbouiCOM.Matrix callaza_i_sboMatrixPOH;
        /// <summary>
        /// Row last right-clicked in each matrix. A value of 0 means no row is remembered.
        /// CALLAZA_m_HandleStornoOdpisu rejects row 0 and sets the field back to 0 after a reversal
        /// (for CALLAZA_MPUUO only when posting).
        /// </summary>
        private int callaza_i_iMatrixRowPUDO;
        private int callaza_i_iMatrixRowPUUO;
        private int callaza_i_iMatrixRowPOH;

        // Nazov a typ subora Etikety
        // Zadat bez pripony - bude doplnene sa lisi v zavislosti na type sablony
        private string callaza_i_sFileTypeEtiketyP = "prn";
        /// <summary>
        /// Template extension for the report label type. CALLAZA_m_TlacEtiketu strips "." plus this
        /// value from a configured template file name.
        /// </summary>
        private string callaza_i_sFileTypeEtiketyH = "rpt";

        // Tlac zmenoveho protokolu
        private string callaza_i_sNameRpt = "";
        /// <summary>
        /// Report name, location and parameters are stored in fields rather than passed along,
        /// because CALLAZA_m_ThreadTlac runs on a new thread that takes no arguments and reads them
        /// from here.
        /// </summary>
        private string callaza_i_sLocation = "";
        /// <summary>
        /// Parameter table for the change protocol. CALLAZA_m_TlacZmenovyProtokol replaces it with
        /// a new instance on every print, so a running print thread keeps its own table.
        /// </summary>
        private Hashtable callaza_i_htParams = new Hashtable();

        // O2010 - Rozpis odpisu pomerne uctovanie
        private bool callaza_i_bStrediskoJePPR = false;
        /// <summary>
        /// Per-center split of one depreciation, loaded during an accounting reversal only when the
        /// card's center is proportional. CALLAZA_m_ZauctujJournalEntriesStorno iterates it when
        /// callaza_i_bStrediskoJePPR is true.
        /// </summary>
        private System.Data.DataTable callaza_i_dtOdpisPomerny;
        /// <summary>
        /// ID of the depreciation row being reversed. It is set from Col1 of the remembered row,
        /// used to build the reversal and split-delete queries, and exposed through
        /// CALLAZA_p_IDOdpis.
        /// </summary>
        private string callaza_i_sIDOdpis = "";

        // O2010 - Doba odpisovania podla roku od
        private System.Data.DataTable callaza_i_dtDobaOdpisovaniaRoky;

        //Evidencia viacerych mien - Doplnenie koduMeny pred sumu
        private System.Data.DataTable callaza_i_dtTlacHodnoty;
        /// <summary>
        /// Copy state. The flag marks a copy made with the copy button. The three IDs name the
        /// source card and its acquisition and placement movements, read from the copy-movements
        /// select.
        /// </summary>
        private bool callaza_i_bKopia = false;
        private string callaza_i_sKopiaIDMajetok = "";
        private string callaza_i_sKopiaIDPohybObstaranie = "";
        private string callaza_i_sKopiaIDPohybZaradenie = "";
        /// <summary>
        /// Column prefix "DO" or "UO" shared by the right-click handlers and
        /// CALLAZA_m_HandleStornoOdpisu to build column IDs. For example, "DO" + "Col2" gives
        /// "DOCol2" in the tax matrix.
        /// </summary>
        string callaza_i_sPrefix = "";

        /// <summary>
        /// Each row is source item, display item and currency kind. "F" rows show the card currency
        /// and "S" rows the system currency. The loops use Length / 3 as the row count: 78 cells
        /// give 26 rows. Adding a row needs all three cells or the count breaks.
        /// </summary>
        string[,] callaza_i_aItems = new string[,] { {"CALLAZA_EOCM","CALLAZA_EOCM3","F"} ,
												{"CALLAZA_EOCMS","CALLAZA_EOCMS2","S"} ,
                                                {"CALLAZA_ECM","CALLAZA_ECM2","F"} ,
                                                {"CALLAZA_ECMSM","CALLAZA_ECMSM2","S"} ,
                                                {"CALLAZA_EZCM","CALLAZA_EZCM2","F"} ,
                                                {"CALLAZA_EZCMS","CALLAZA_EZCMS2","S"} ,
                                                {"CALLAZA_EVCMD","CALLAZA_EVCMD2","F"} ,
                                                {"CALLAZA_EVCMDS","CALLAZA_EVCMD3","S"} ,
                                                {"CALLAZA_EOCM2","CALLAZA_EOCM22","F"} ,
                                                {"CALLAZA_EOCM2S","CALLAZA_EOCM23","S"} ,
                                                {"CALLAZA_EVHM","CALLAZA_EVHM2","F"} ,
                                                {"CALLAZA_EVHMS","CALLAZA_EVHMS2","S"} ,
                                                {"CALLAZA_EPCM","CALLAZA_EPCM2","F"} ,
                                                {"CALLAZA_EPCMS","CALLAZA_EPCMS2","S"} ,
                                                {"CALLAZA_EVHCV","CALLAZA_EVHCV2","F"} ,
                                                {"CALLAZA_EVHCVS","CALLAZA_EVHCV3","S"} ,
                                                {"CALLAZA_EOUP","CALLAZA_EOUP2","F"} ,
                                                {"CALLAZA_EOUPS","CALLAZA_EOUPS2","S"} ,
                                                {"CALLAZA_EZC","CALLAZA_EZC2","F"} ,
                                                {"CALLAZA_EZCSM","CALLAZA_EZCSM2","S"} ,
                                                {"CALLAZA_ETZD","CALLAZA_ETZD2","F"} ,
                                                {"CALLAZA_ETZDS","CALLAZA_ETZDS2","S"} ,
                                                {"CALLAZA_EUPU","CALLAZA_EUPU2","F"} ,
                                                {"CALLAZA_EUPUS","CALLAZA_EUPUS2","S"} ,
                                                {"CALLAZA_EZCU","CALLAZA_EZCU2","F"} ,
                                                {"CALLAZA_EZCUS","CALLAZA_EZCUS2","S"} ,
                                            };
        /// <summary>
        /// Each row is matrix, source column, display column, currency kind and, on "F" rows only,
        /// a further column ID. The table is passed by reference to the business helpers that set
        /// column visibility and currency codes, so it has to stay in five-column form.
        /// </summary>
        string[,] callaza_i_aCols = new string[,] {{"CALLAZA_MPOH","PCol6","PCol61","F","PCol15"},
                                                {"CALLAZA_MPOH","PCol62","PCol63","S",""},
                                                {"CALLAZA_MPUDO","DOCol6","DOCol61","F","DOCol11"} ,
                                                {"CALLAZA_MPUDO","DOCol62","DOCol63","S",""} ,
                                                {"CALLAZA_MPUDO","DOCol8","DOCol81","F","DOCol11"} ,
                                                {"CALLAZA_MPUDO","DOCol82","DOCol83","S",""} ,
                                                {"CALLAZA_MPUDO","DOCol9","DOCol91","F","DOCol11"} ,
                                                {"CALLAZA_MPUDO","DOCol92","DOCol93","S",""} ,
                                                {"CALLAZA_MPUUO","UOCol6","UOCol61","F","UOCol11"} ,
                                                {"CALLAZA_MPUUO","UOCol62","UOCol63","S",""} ,
                                                {"CALLAZA_MPUUO","UOCol8","UOCol81","F","UOCol11"} ,
                                                {"CALLAZA_MPUUO","UOCol82","UOCol83","S",""} ,
                                                {"CALLAZA_MPUUO","UOCol9","UOCol91","F","UOCol11"} ,
                                                {"CALLAZA_MPUUO","UOCol92","UOCol93","S",""} ,
                                                {"CALLAZA_MDOK","DCol72","DCol73","S",""} ,
                                                {"CALLAZA_MDOK","DCol82","DCol83","S",""}  ,
                                               } ;

        #endregion
        #region Constructors & Destructors ...

        /// <summary>
        /// The select strings are loaded here, before any event can reach the form, and the
        /// label-print table is created once and reused by CALLAZA_m_TlacEtiketu, which clears it
        /// before each print.
        /// </summary>
        public CALLAZA_FDPDM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must come before CALLAZA_m_SettingFormSelects. That method reaches
            // CALLAZA_p_Bussiness through CALLAZA_p_AddOn, which returns this field.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingFormSelects();

            //Evidencia viacerych mien - Doplnenie koduMeny pred sumu
            callaza_i_dtTlacHodnoty = new System.Data.DataTable();
            // These three column names are the keys CALLAZA_m_TlacEtiketu fills: inventory number,
            // truncated name and the CK value.
            callaza_i_dtTlacHodnoty.Columns.Add("IDkarty", typeof(string));
            callaza_i_dtTlacHodnoty.Columns.Add("NazKarty", typeof(string));
            callaza_i_dtTlacHodnoty.Columns.Add("CKkartyDM", typeof(string));
        }

        /// <summary>
        /// Reads the selects by index from the XML file named by CALLAZA_p_SqlSourceFileName.
        /// Indices 0 to 35 are read except 17. The field order does not follow the index order, so
        /// a new select needs both its index and its field matched by hand.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            this.callaza_i_sDM_SelectKartaMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 0);
            this.callaza_i_sDM_SelectPohybyNaKarte = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sDM_SelectDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sDM_SelectUctovneOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
            this.callaza_i_sDM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
            this.callaza_i_sDM_SelectPreVymazanieKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
            this.callaza_i_sDM_SelectAktivaciaObstarania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
            this.callaza_i_sDM_SelectAktivaciaZaradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
            this.callaza_i_sDM_SelectExistObstaranieZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
            this.callaza_i_sDM_SelectExistVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
            this.callaza_i_sDM_SelectZauctovaneZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);
            this.callaza_i_sDM_SelectHeader = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 11);
            this.callaza_i_sDM_SelectObstaravaciaCena = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 12);
            this.callaza_i_sDM_SelectZauctovaneVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 13);
            this.callaza_i_sDM_SelectAktivaciaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 14);
            this.callaza_i_sDM_SelectTechZhodUzavretyRok = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 15);
            this.callaza_i_sDM_SelectPrerusOdpisyNo = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 16);
            // The sequence continues at index 18. Nothing in this class reads index 17.
            this.callaza_i_sDM_SelectStornoUOOdpisUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 18);
            this.callaza_i_sDM_SelectStornoUONasledujuce = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 19);
            this.callaza_i_sDM_SelectStornoUODatumOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 20);
            this.callaza_i_sDM_SelectStornoUONastavNezauctovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 21);
            this.callaza_i_sSelectParametreUctovania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 22);
            this.callaza_i_sDM_SelectStornoDONasledujuce = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 23);
            this.callaza_i_sDM_SelectStornoDODatumOverenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 24);
            this.callaza_i_sDM_SelectStornoDONastavNezauctovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 25);
            this.callaza_i_sDM_SelectKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 26);
            this.callaza_i_sDM_SelectCTUValidValuesDB = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 27);
            this.callaza_i_sSelectZauctovanyPohyb = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 28);
            this.callaza_i_sSelectOdpisPomerny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 29);
            this.callaza_i_sDeleteRozpisUctovaniaNaStrediska = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 30);
            this.callaza_i_sSelectDobaOdpisovaniaRoky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 31);
            this.callaza_i_sSelectKartaDMPovinnePoliaZoznam = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 32);
            this.callaza_i_sSelectPrilohy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 33);
            this.callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 34);
            this.callaza_i_sSelectKopiaPohyby = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 35);


            // callaza_parameter1 is replaced with the add-on code before the single-value lookup.
            // The resulting state code ("SK", "CZ", …) decides which labels and checks are shown
            // later.
            this.callaza_i_sDM_SelectKodStatu = callaza_i_sDM_SelectKodStatu.Replace("callaza_parameter1", this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
            // Runs one query while the form is being built. The state code stays fixed for the
            // life of the form, so a change in the database shows only on a newly opened form.
            callaza_i_sKodStatu = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sDM_SelectKodStatu);
            // Cached once here. A later change of these add-on settings does not reach an open
            // form.
            callaza_i_bDisplayCurrencyontheRight = this.CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        #endregion

        #region Properties ...

        /// <summary>
        /// The add-on context given at construction.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Shortcut to the add-on's business helper. Every query, stored procedure and matrix
        /// helper in this class goes through it.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// These pressed-flag properties let a child form read which action opened it and set the
        /// flag back when it is done.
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

        /// <summary>
        /// Maps to callaza_i_bPressed_Pridaj, which CALLAZA_m_PridajTechnickeZhodnotenie sets
        /// before it opens one of the type-specific movement forms.
        /// </summary>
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

        /// <summary>
        /// Card key handed to child forms. Handlers set it from the primary-key item, and the
        /// movements double click sets it from PCol2 of the clicked row.
        /// </summary>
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

        public string CALLAZA_p_DatumPohybu
        {
            get { return callaza_i_sDatumPohybu; }
            set { callaza_i_sDatumPohybu = value; }
        }

        public string CALLAZA_p_InventarneCislo
        {
            get { return callaza_i_sInventarneCislo; }
            set { callaza_i_sInventarneCislo = value; }
        }

        public bool CALLAZA_p_PressedVyrobca
        {
            get { return callaza_i_bPressed_Vyrobca; }
            set { callaza_i_bPressed_Vyrobca = value; }
        }

        public bool CALLAZA_p_PressedDodavatel
        {
            get { return callaza_i_bPressed_Dodavatel; }
            set { callaza_i_bPressed_Dodavatel = value; }
        }

        /// <summary>
        /// Value captured by the link handlers before they open the linked form.
        /// </summary>
        public string CALLAZA_p_ValueOfLinkedTo
        {
            get { return callaza_i_sValueOfLinkedTo; }
            set { callaza_i_sValueOfLinkedTo = value; }
        }

        /// <summary>
        /// Read-only here. Only the movements right-click handler sets it.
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
        /// Read-only ID of the edit field the cost-center chooser should fill.
        /// </summary>
        public string CALLAZA_p_ItemKST
        {
            get { return callaza_i_sItemKST; }
        }


        /// <summary>
        /// ID of the depreciation row that the last reversal call worked on. It is empty until
        /// CALLAZA_m_HandleStornoOdpisu has read one.
        /// </summary>
        public string CALLAZA_p_IDOdpis
        {
            get { return callaza_i_sIDOdpis; }
        }

        /// <summary>
        /// Returns the constant ID of the accounting-depreciation matrix, the value that the public
        /// CALLAZA_m_HandleStornoOdpisu expects as its first argument for accounting rows.
        /// </summary>
        public string CALLAZA_p_MatrixPUUO
        {
            get { return callaza_i_sMatrixPUUO; }
        }

        /// <summary>
        /// True only between a successful copy through the copy button and the next press of any
        /// item other than "1".
        /// </summary>
        public bool CALLAZA_p_Kopia
        {
            get { return callaza_i_bKopia; }
            set { callaza_i_bKopia = value; }
        }
        /// <summary>
        /// Source card of the last copy made with the copy button. It is cleared when another item
        /// is pressed.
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

        #endregion

        #region Other Methods ...
        #region Base Events

        /// <summary>
        /// The form is built first, so the base load logic sees the matrices, choosers and
        /// mandatory flags already set up.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// For the tab and option items, the mode at the moment of the click is kept so the pressed
        /// after-action can tell whether the form was in OK mode before the click.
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
                    // The same value is read later in CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE,
                    // which also resets it.
                    callaza_i_iFormMode = pVal.FormMode;
                    break;
            }
            base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// CALLAZA_m_TestDataBeforeClose returns 1 for changed data the user wants saved, 2 for
        /// nothing changed and 3 for cancel. Only a failed save or a cancel stops the close.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            switch (this.CALLAZA_m_TestDataBeforeClose())
            {
                case 1:		// Data Changed, Confirm
                    // Ulozenie karty
                    base.CALLAZA_p_Items["1"].CALLAZA_m_Click();

                    // Pressing OK runs the save through CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE,
                    // which sets callaza_i_bUpdateOK. A failed save keeps the form open so the
                    // user can correct the data.
                    if (!callaza_i_bUpdateOK)
                    {
                        BubbleEvent = false;
                    }
                    break;
                case 2:		// Nothing Changed, Confirm
                    BubbleEvent = true;
                    break;
                case 3:		// Cancel
                    BubbleEvent = false;
                    break;
            }

            // The base close handler runs only when this override has not cancelled the close.
            if (BubbleEvent)
            {
                base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Cleans up a card that exists only as the record created by the Add menu. The
        /// data-process object reports whether the open record is in that state.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                // The acquisition select uses the plain token callaza_parameter for the card key.
                // The result "0" means there is no acquisition movement on the card.
                string vlastnyDotaz = this.callaza_i_sDM_SelectAktivaciaObstarania;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                string result = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(vlastnyDotaz);
                // Without an acquisition, the record is removed so no empty card is left in the
                // table. With an acquisition, the card stays and the user only gets a message.
                if (result == "0")
                {
                    // Zadefinovana karta nema aktivovane Obstaranie
                    this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                }
                else
                {
                    // Zadefinovana karta ma aktivovane Obstaranie
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_FORM_CLOSE_BeforeActionFALSE_01");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                }
            }
            // The base after-close handler runs in both cases.
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs before SBO handles a button press. Setting BubbleEvent to false here stops the
        /// default action, which is how a failed update or copy keeps the form in its current
        /// state.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                // Pri stlaceni čoho koľvek okrem tlačidlo potvrdiť sa zruší callaza_i_bKopia
                if (pVal.ItemUID != "1") {
                    // Any item press other than OK ends the copy state, so a later OK in add mode
                    // does not open the acquisition movement for a card that is no longer the
                    // copy.
                    if (callaza_i_bKopia) {
                        callaza_i_bKopia = false;
                        callaza_i_sKopiaIDMajetok = "";
                    }
                }
                // Cases that need a saved card check that the primary-key item is not empty before
                // acting. Others open a form or run a check method that reports its own errors.
                switch (pVal.ItemUID)
                {
                    case "1":
                        #region Aktualizacia karty
                        // Ukladanie karty
                        if (pVal.FormMode == Convert.ToInt32(SAPbouiCOM.BoFormMode.fm_UPDATE_MODE))
                        {
                            // In update mode the card is written before SBO processes OK. The
                            // default OK action goes ahead only when the write succeeded.
                            CALLAZA_m_AktualizujKartuMajetku();
                            if (!callaza_i_bUpdateOK) {
                                BubbleEvent = false;
                            }
                            else
                            {
                                // Delete ("5") and copy are enabled again once the card has been
                                // saved.
                                this.CALLAZA_m_SwitchItemEnable("5", true);
                                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                            }
                        }
                        #endregion
                        break;
                    #region Pohyby - Update
                    // Each tab button shows one pane: CALLAZA_FO 1, CALLAZA_FZ 2, CALLAZA_FV 3,
                    // CALLAZA_FT 4 and CALLAZA_FS 5.
                    case "CALLAZA_FO":
                        this.CALLAZA_p_SboForm.PaneLevel = 1;
                        break;
                    case "CALLAZA_FZ":
                        this.CALLAZA_p_SboForm.PaneLevel = 2;
                        break;
                    case "CALLAZA_FV":
                        this.CALLAZA_p_SboForm.PaneLevel = 3;
                        break;
                    case "CALLAZA_FT":
                        this.CALLAZA_p_SboForm.PaneLevel = 4;
                        break;
                    case "CALLAZA_FS":
                        this.CALLAZA_p_SboForm.PaneLevel = 5;
                        break;
                    #endregion
                    // The placement and responsible-person buttons only open their forms. The
                    // opened form gets this form as its parent.
                    case "CALLAZA_BUM":
                        CALLAZA_m_HandleUmiestnenie();
                        break;
                    case "CALLAZA_BOZ":
                        CALLAZA_m_HandleZodpovednaOsoba();
                        break;
                    case "CALLAZA_BZP":
                        // The print buttons do nothing on an empty card key, so no report is asked
                        // for a card that has not been saved.
                        if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacZaradovaciProtokolDM();
                        }
                        break;
                    case "CALLAZA_BVP":
                        if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacVyradovaciProtokolDM();
                        }
                        break;
                    case "CALLAZA_BPCV":
                        if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacProtokolCiastocVyradenia();
                        }
                        break;
                    case "CALLAZA_BKDM":
                        if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacKartaDlhodobehoMajetku();
                        }
                        break;
                    // Delete checks the acquisition state itself and asks for confirmation. The
                    // default action still goes ahead afterwards.
                    case "5":		// Vymazanie
                        CALLAZA_m_VymazanieKartyMajetku();
                        break;
                    #region Pohyb - Obstaranie, Zaradenie, Vyradenie, Cast.vyrad, Import
                    // Each activation method checks the required earlier movements and then opens
                    // the movement form or shows a message.
                    case "CALLAZA_BAO":
                        CALLAZA_m_AktivujObstaranie();
                        break;
                    case "CALLAZA_BAZ":
                        CALLAZA_m_AktivujZaradenie();
                        break;
                    case "CALLAZA_BAV":
                        CALLAZA_m_AktivujVyradenie();
                        break;
                    case "CALLAZA_BCV":
                        CALLAZA_m_PridajCiastocneVyradenie();
                        break;
                    case "CALLAZA_BAIM":
                        // The import activation is given the current key even when it is empty.
                        // The confirmation shown first is the only guard.
                        CALLAZA_m_AktivaciaImportMajetku(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        break;

                    #endregion

                    // Link buttons pass their own ID. The handler follows the item's
                    // CALLAZA_p_LinkTo to read the value of the linked field.
                    case "CALLAZA_NKUM":	// Link z editu na Umiestnenie
                        CALLAZA_m_HandleLinkUmiestnenie(pVal.ItemUID);
                        break;
                    case "CALLAZA_NKOZ":	// Link z editu na ZO
                        CALLAZA_m_HandleLinkZodpovednaOsoba(pVal.ItemUID);
                        break;

                    //S02 CFL pre strediska
                    #region CFL pre strediska - Add + Update
                    case "CALLAZA_BKST":
                        // The matching edit field's ID is derived from the button's ID
                        // ("CALLAZA_BKST" gives "CALLAZA_EKST"). The cost-center chooser form
                        // reads it through CALLAZA_p_ItemKST.
                        this.callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");
                        // The chooser form is opened with this form as parent so it can read
                        // CALLAZA_p_ItemKST.
                        this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);
                        break;
                    #endregion

                    //S02 Tlac etikety
                    #region Tlac etikety - Add + Update
                    case "CALLAZA_BTET":
                        // Manual label printing needs a saved card, the same as the other print
                        // buttons.
                        if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            this.CALLAZA_m_TlacEtiketu();
                        }
                        break;
                    #endregion

                    //S1 Tlac zmenoveho protokolu
                    #region Tlac zmenoveho protokolu - Add + Update
                    case "CALLAZA_BTZMP":
                        if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacZmenovyProtokol();
                        }
                        break;
                    #endregion


                    //Tlac odpisoveho planu
                    #region Tlac odpisoveho planu - Add + Update
                    case "CALLAZA_BTOP":
                        if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            CALLAZA_m_TlacOdpisovyPlan();
                        }
                        break;
                    #endregion

                    //P22 Aktivacia Importu z Nezaradeny Majetok
                    #region Aktivacia importu z Nezaradeny Majetok Prir. vlastne IMP - Add + Update
                    case "CALLAZA_BIAZZ":
                        // Opens the import-from-unplaced-assets form only for a saved card.
                        if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZIAZZ", this, true);
                        }
                        break;
                    #endregion

                    //P24 Kopia karty majetku
                    #region Kopia karty majetku - Add + Update
                    case "CALLAZA_BKK":
                        // The localized text holds "message%button1%button2". The last "%" segment
                        // is the second button, the one before it the first button, and the rest
                        // the message. Every "#" becomes "&". For example "Copy?%#Yes%#No" gives
                        // message "Copy?", button1 "&Yes" and button2 "&No".
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KopiaKartyMajetku_01");
                        string callaza_loc_tlacidlo2Text = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                        string callaza_loc_tlacidlo1Text = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                        // The first button counts as 1. Only that answer starts the copy.
                        if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_loc_tlacidlo1Text, callaza_loc_tlacidlo2Text) == 1)
					    {
                            // A refused demo check makes the copy return false, which also stops
                            // the default action. The copy flag is set only on success, so the
                            // later OK in add mode continues into the acquisition movement.
                            BubbleEvent = CALLAZA_m_DuplikaciaKopia(true);
                            if (BubbleEvent) {
                                callaza_i_bKopia = true;
                            }
                        }
                        break;
                    #endregion

                }
            }
            catch (System.Exception exc)
            {
                // The item ID path is put in front of the message so the source of the error
                // survives being thrown again to the caller.
                throw (new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE :: " + exc.Message));
            }
            finally
            {
                // Several handlers freeze the form and can throw before they unfreeze it. This
                // unfreezes it on every path.
                base.CALLAZA_p_SboForm.Freeze(false);
            }

            // Base processing runs only if no branch cancelled the press.
            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Runs after SBO has handled a press. BubbleEvent starts false and no branch here sets it
        /// to true, so the base after-action call at the end is not reached from this override.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = false;
            switch (pVal.ItemUID)
            {
                case "1":	// Ok - Ulozenie
                    // Only add mode is handled for OK here. Update mode is saved in the
                    // before-action instead.
                    switch (pVal.FormMode)
                    {
                        //S._2016 - M P01 - Zaradenie dokladov do majetku
                        case (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE:	// Ulozenie novej karty
                            // Confirms the card that the Add menu created. The same record is
                            // updated with status "1", not inserted again.
                            CALLAZA_m_PridajKartuMajetku();
                            if (!callaza_i_bUpdateOK)
                            {
                                BubbleEvent = false;
                            }
                            else
                            {
                                // After a successful add, delete and copy are enabled. Labels
                                // print automatically when the add-on setting asks for it.
                                this.CALLAZA_m_SwitchItemEnable("5", true);
                                #region Kopia karty majetku - Add + Update
                                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                                if (this.CALLAZA_p_AddOn.CALLAZA_p_TlacEtiketuCKautomaticky)
                                {
                                    this.CALLAZA_m_TlacEtiketu();
                                }
                                // The copy flow continues directly into the acquisition movement
                                // of the new card. The acquisition form can read the source card's
                                // movement IDs through the CALLAZA_p_Kopia* properties.
                                if (callaza_i_bKopia) {
                                    this.CALLAZA_m_AktivujObstaranie();
                                }
                                #endregion
                            }
                            break;
                    }
                    break;
                #region Pohyby - Aktivacia Tech. zhodnotenie
                // Item "6" starts a type-specific movement whose form depends on the
                // depreciation-period combo CALLAZA_COO.
                case "6":
                    CALLAZA_m_PridajTechnickeZhodnotenie();
                    break;
                #endregion
                #region Pohyby - Prehliadanie pohybov na karte
                case "CALLAZA_OP":
                    // The list tabs are skipped in add mode, because the card has no confirmed key
                    // to query by.
                    if (pVal.FormMode != Convert.ToInt32(BoFormMode.fm_ADD_MODE))
                    {
                        // If the form was in OK mode when the click began, it is put back into OK
                        // mode before loading the matrix, so switching tabs is not seen as an
                        // edit.
                        if (callaza_i_iFormMode == Convert.ToInt32(BoFormMode.fm_OK_MODE))
                        {
                            base.CALLAZA_m_ModeOk();
                        }

                        this.CALLAZA_m_HandlePohybyNaKarte();
                    }
                    break;
                #endregion
                #region Pohyby - Prehliadanie danovych odpisov na karte
                case "CALLAZA_OPDO":
                    if (pVal.FormMode != Convert.ToInt32(BoFormMode.fm_ADD_MODE))
                    {
                        if (callaza_i_iFormMode == Convert.ToInt32(BoFormMode.fm_OK_MODE))
                        {
                            base.CALLAZA_m_ModeOk();
                        }

                        this.CALLAZA_m_HandleDanoveOdpisy();
                    }
                    break;
                #endregion
                #region Pohyby - Prehliadanie uctovych odpisov na karte
                case "CALLAZA_OPUO":
                    if (pVal.FormMode != Convert.ToInt32(BoFormMode.fm_ADD_MODE))
                    {
                        if (callaza_i_iFormMode == Convert.ToInt32(BoFormMode.fm_OK_MODE))
                        {
                            base.CALLAZA_m_ModeOk();
                        }

                        this.CALLAZA_m_HandleUctovneOdpisy();
                    }
                    break;
                #endregion
                #region Pohyby - Prehliadanie dokladov na karte
                case "CALLAZA_OD":
                    if (pVal.FormMode != Convert.ToInt32(BoFormMode.fm_ADD_MODE))
                    {
                        if (callaza_i_iFormMode == Convert.ToInt32(BoFormMode.fm_OK_MODE))
                        {
                            base.CALLAZA_m_ModeOk();
                        }

                        this.CALLAZA_m_HandleDoklady();
                    }
                    break;
                #endregion
                #region Pohyby - Prilohy
                case "CALLAZA_OPR":
                    if (pVal.FormMode != Convert.ToInt32(BoFormMode.fm_ADD_MODE))
                    {
                        if (callaza_i_iFormMode == Convert.ToInt32(BoFormMode.fm_OK_MODE))
                        {
                            base.CALLAZA_m_ModeOk();
                        }

                        this.CALLAZA_m_HandlePrilohy();
                    }
                    break;
                #endregion
                #region Pohyby - Update
                case "CALLAZA_FO":
                case "CALLAZA_FZ":
                case "CALLAZA_FV":
                case "CALLAZA_FS":
                    if (callaza_i_iFormMode == Convert.ToInt32(BoFormMode.fm_OK_MODE))
                    {
                        base.CALLAZA_m_ModeOk();
                    }
                    break;
                #endregion
                #region Update info o odpisoch na tabulke - Update
                // CALLAZA_FT also clicks the CALLAZA_OTOPD option when its value is not "2", so
                // that pane always opens with that option chosen.
                case "CALLAZA_FT":
                    if (callaza_i_iFormMode == Convert.ToInt32(BoFormMode.fm_OK_MODE))
                    {
                        base.CALLAZA_m_ModeOk();
                    }
                    if (base.CALLAZA_p_Items["CALLAZA_OTOPD"].CALLAZA_p_Value != "2")
                    {
                        base.CALLAZA_p_Items["CALLAZA_OTOPD"].CALLAZA_m_Click();
                    }
                    break;
                #endregion
                default:
                    break;
            }
            // Reset after every press so a stale mode from an earlier click cannot restore OK mode
            // on a later one.
            callaza_i_iFormMode = -1;

            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// A double click on a movement row opens the movement's own form, chosen by the type code
        /// in PCol12. The movement and card IDs are stored first so that form can load the row.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == callaza_i_sMatrixPOH)
            {
                CALLAZA_Matrix clsMatrix = base.CALLAZA_p_Matrixes[callaza_i_sMatrixPOH];

                if (clsMatrix.CALLAZA_p_SboMatrix.IsRowSelected(pVal.Row))
                {
                    // Uses the first selected row, not pVal.Row. The row is checked as selected
                    // first, so the double-clicked row is normally the one read.
                    int aRow = (int)clsMatrix.CALLAZA_m_GetSelectedRows()[0];
                    this.callaza_i_sIDPohyb = clsMatrix.CALLAZA_m_GetCellValue("PCol1", aRow);
                    this.callaza_i_sIDMajetok = clsMatrix.CALLAZA_m_GetCellValue("PCol2", aRow);

                    // "W" and "C" share one form. Unknown codes open nothing.
                    switch (clsMatrix.CALLAZA_m_GetCellValue("PCol12", aRow))
                    {
                        case "O":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMO", this);
                            break;
                        case "Z":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMZ", this);
                            break;
                        case "T":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMT", this);
                            break;
                        case "V":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMV", this);
                            break;
                        case "N":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMN", this);
                            break;
                        case "I":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMI", this);
                            break;
                        case "D":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMD", this);
                            break;
                        case "W":
                        case "C":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMCV", this);
                            break;
						case "A":
							this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMDDO", this);
							break;
                        default:
                            break;
                    }
                }
            }
            else if (pVal.ItemUID == "CALLAZA_MPR")
            {
                // A double click on an attachment row opens the file named in that row.
                this.CALLAZA_m_OtvorPrilohu(pVal.Row);
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs before a field's value is accepted. Cancelling the event keeps the focus in the
        /// field.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                // Only CALLAZA_ECK is checked here. The cleaned value is written back only when it
                // differs, so an unchanged field is not marked as edited again.
                case "CALLAZA_ECK":
                    // Validacia supovania CK (bez diakritiky, bez medzery)					
                    string callaza_loc_sText = "";
                    // CALLAZA_m_AlphaNum returns a cleaned form of the text (no diacritics, no
                    // spaces). If the text can be cleaned, the field is silently replaced with the
                    // cleaned value. If not, the field is cleared and the event is cancelled.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value, out callaza_loc_sText, out callaza_i_sErrMsg))
                    {
                        if (base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value != callaza_loc_sText)
                        {
                            base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = callaza_loc_sText;
                        }
                    }
                    else
                    {
                        BubbleEvent = false;
                        base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = "";
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                    break;
                default:
                    break;
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Every validated item is marked changed before the switch, so CALLAZA_p_ItemsChanged
        /// includes it in the next record update.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            switch (pVal.ItemUID)
            {
                case "CALLAZA_EKST":
                    // After a cost-center edit that SBO accepted and that changed the value, the
                    // joined text is split into the numbered fields.
                    if (pVal.ActionSuccess && pVal.ItemChanged)
                    {
                        this.CALLAZA_m_HandleStrediska(true);
                    }
                    break;

                default:
                    break;
            }
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs after a combo selection has been applied.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_COO":		// Doby Odpisovania
                    // Choosing a period in CALLAZA_COO sets the form back to OK mode. The
                    // selection still counts as a change for the next update.
                    this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                    break;
                default:
                    break;
            }
            // Every combo is marked changed, whatever its ID.
            base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        // CONTEXT MENU {S
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref SAPbouiCOM.ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            // The matrix is looked up in a first switch so the second switch can check row bounds
            // and read cells without repeating the lookup.
            SAPbouiCOM.Matrix aMatrix = null;
            // No context menus are added in find mode. The base handler still runs.
            if (base.CALLAZA_p_SboForm.Mode != SAPbouiCOM.BoFormMode.fm_FIND_MODE)
            {
                switch (ContextMenuInfo.ItemUID)
                {
                    case callaza_i_sMatrixPUDO:
                        aMatrix = this.callaza_i_sboMatrixPUDO;
                        this.callaza_i_iMatrixRowPUDO = ContextMenuInfo.Row;
                        break;
                    case callaza_i_sMatrixPUUO:
                        aMatrix = this.callaza_i_sboMatrixPUUO;
                        this.callaza_i_iMatrixRowPUUO = ContextMenuInfo.Row;
                        break;
                    case callaza_i_sMatrixPOH:
                        aMatrix = this.callaza_i_sboMatrixPOH;
                        this.callaza_i_iMatrixRowPOH = ContextMenuInfo.Row;
                        break;
                    default:
                        if (ContextMenuInfo.ItemUID == "CALLAZA_MPR")
                        {
                            aMatrix = (SAPbouiCOM.Matrix)this.CALLAZA_p_SboForm.Items.Item(ContextMenuInfo.ItemUID).Specific;
                        }
                        break;
                }

                // Each matrix adds its menus only for a right click in its row-number column
                // (Col0) on a real data row.
                switch (ContextMenuInfo.ItemUID)
                {				       
					// Uctovne a Danove odpisy 
                    case callaza_i_sMatrixPUDO:	// Danove odpisy
                    case callaza_i_sMatrixPUUO:	// Uctovne odpisy

						// The prefix is set here so the column IDs below and the later reversal
						// build names from the same value.
						if (ContextMenuInfo.ItemUID == callaza_i_sMatrixPUDO)
						{
							this.callaza_i_sPrefix = "DO";
						}
						else
						{
							this.callaza_i_sPrefix = "UO";
						}
							
						// Moznosti pre editovatelny riadok
                        if (ContextMenuInfo.ColUID == this.callaza_i_sPrefix + "Col0")
                        {
                            // A right click can land on the header (row 0) or below the last row.
                            // Only 1..RowCount is accepted, so an empty matrix never gets the
                            // menu.
                            if (ContextMenuInfo.Row > 0 && aMatrix.RowCount > 0 && ContextMenuInfo.Row <= aMatrix.RowCount)
                            {
                                // Col2 empty means the row holds no depreciation record, so no
                                // reversal menu is offered for it.
                                if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(aMatrix, this.callaza_i_sPrefix + "Col2", ContextMenuInfo.Row) != "")
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_01");
                                    base.CALLAZA_m_CreateContextMenu("CALLAZA_1293", callaza_i_sErrMsg);
                                    // The matrix ID is stored on the form settings so the
                                    // row-delete menu event can tell which matrix it came from.
                                    base.CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                                }
                            }
                        }
                        break;
                    // Pohyby
                    case callaza_i_sMatrixPOH:
                        // Only the movement row-number column opens these menus. The type and
                        // description are stored for the menu actions and for removing the menus
                        // later.
                        if (ContextMenuInfo.ColUID == "PCol0")
                        {
                            if (ContextMenuInfo.Row > 0 && aMatrix.RowCount > 0 && ContextMenuInfo.Row <= aMatrix.RowCount)
                            {
                                // PCol2 holds the card ID. An empty value means a blank row, which
                                // gets no menu.
                                if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(aMatrix, "PCol2", ContextMenuInfo.Row) != "")
                                {
                                    callaza_i_sTypPohybu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(aMatrix, "PCol12", ContextMenuInfo.Row);
                                    callaza_i_sTypPohybuPopis = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(aMatrix, "PCol4", ContextMenuInfo.Row);
                                    // Only these movement types offer the "transfer" item (menu
                                    // "CALLAZA_1294"). Every movement row offers menu "1299".
                                    switch (callaza_i_sTypPohybu)
                                    {
                                        case "Z":	// Zaradenie
                                        case "T":	// Zaciatocne stavy
                                        case "I":	// Import
                                        case "D":	// Dane
                                        case "W":   // Oprava
                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_02");
                                            base.CALLAZA_m_CreateContextMenu("CALLAZA_1294", callaza_i_sErrMsg);
                                            break;
                                        default:
                                            break;
                                        }

                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_03");
                                    base.CALLAZA_m_CreateContextMenu("1299", callaza_i_sErrMsg);
                                    // The row-duplicate and close-row menu events read this
                                    // setting to route to the transfer and transfer-list methods.
                                    base.CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                                }
                            }
                        }
                        break;
                    // Prilohy
                    case "CALLAZA_MPR":
                        if (ContextMenuInfo.ColUID == "PRCol0")
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_04");
                            base.CALLAZA_m_CreateContextMenu("CALLAZA_1292", callaza_i_sErrMsg);
                            base.CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                        }
                        break;
                    case "":
                        // A right click on the form background offers the change-protocol menu,
                        // but only in OK mode, so unsaved edits are not printed.
                        if (base.CALLAZA_p_SboForm.Mode == SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            // Tlac Zmenoveho protokolu
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_05");
                            base.CALLAZA_m_CreateContextMenu("CALLAZA_1287", callaza_i_sErrMsg);
                        }
                        break;
                }
            }
            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }

        /// <summary>
        /// Runs after the context menu has been shown and takes back the entries the before-action
        /// added, so the next right click starts from a clean menu.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            SAPbouiCOM.Matrix aMatrix = null;
            // The item, column and movement-type checks match those used when the entries were
            // added.
            switch (ContextMenuInfo.ItemUID)
            {
                case callaza_i_sMatrixPUDO:	// Danove odpisy
                case callaza_i_sMatrixPUUO:	// Uctovne odpisy
					if (ContextMenuInfo.ItemUID == callaza_i_sMatrixPUDO)
					{
						this.callaza_i_sPrefix = "DO";
					}
					else
					{
						this.callaza_i_sPrefix = "UO";
					}
					
					// The reversal entry was added only for the row-number column, so only that
					// column removes it.
					if (ContextMenuInfo.ColUID == this.callaza_i_sPrefix + "Col0")
                    {
                        base.CALLAZA_m_RemoveContextMenu("CALLAZA_1293");
                    }
                    break;
                case callaza_i_sMatrixPOH:	// Pohyby
                    // The same types as in the before-action decide whether "CALLAZA_1294" was
                    // added. This relies on callaza_i_sTypPohybu still holding the value set
                    // there.
                    switch (callaza_i_sTypPohybu)
                    {
                        case "Z":	// Zaradenie
                        case "T":	// Zaciatocne stavy
                        case "I":	// Import
                        case "D":	// Dane
                        case "W":
                            if (ContextMenuInfo.ColUID == "PCol0")
                            {
                                base.CALLAZA_m_RemoveContextMenu("CALLAZA_1294");
                            }
                            break;
                    }

                    // "1299" was added for every movement row in PCol0, so it is removed for every
                    // such right click.
                    if (ContextMenuInfo.ColUID == "PCol0")
                    {
                        base.CALLAZA_m_RemoveContextMenu("1299");
                    }

                    break;
                case "":
                    // The change-protocol entry is removed when CALLAZA_EEM@ has a value. The add
                    // side checks OK mode instead.
                    if (this.CALLAZA_p_Items["CALLAZA_EEM@"].CALLAZA_p_Value != "")
                    {
                        base.CALLAZA_m_RemoveContextMenu("CALLAZA_1287");
                    }
                    break;
				case "CALLAZA_MPR":
					// The attachment matrix is fetched again here, because the cached matrix
					// fields do not include it.
					aMatrix = (SAPbouiCOM.Matrix)this.CALLAZA_p_SboForm.Items.Item(ContextMenuInfo.ItemUID).Specific;
					if (ContextMenuInfo.ColUID == "PRCol0")
					{
						base.CALLAZA_m_RemoveContextMenu("CALLAZA_1292");
					}
					break;
                default:
                    break;
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }
        // CONTEXT MENU S}

        // MENU EVENTS {S
        protected override void CALLAZA_m_RowDelete_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // The row-delete menu on a depreciation matrix reverses the remembered row rather than
            // deleting it. Both calls ask for a price recount and leave the date and series empty.
            switch (callaza_a_sboForm.Settings.MatrixUID)
            {
                // {P24 Storno odpisov
                case callaza_i_sMatrixPUUO:
                    // Accounting depreciation is reversed without posting from here (last argument
                    // false). After confirmation, the reversal dialog "CALLAZA_FDSTO" collects the
                    // date and series. Tax depreciation passes true and is reversed directly.
                    this.CALLAZA_m_HandleStornoOdpisu(callaza_a_sboForm.Settings.MatrixUID, "U", true, "", 0, false);
                    break;
                case callaza_i_sMatrixPUDO:
                    this.CALLAZA_m_HandleStornoOdpisu(callaza_a_sboForm.Settings.MatrixUID, "D", true, "", 0, true);
                    break;
                    // } P24 Storno odpisov
            }

            base.CALLAZA_m_RowDelete_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RowAdd_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            switch (callaza_a_sboForm.Settings.MatrixUID)
            {
                // The add-row menu on attachments opens the attachment form instead of adding a
                // blank row.
                case "CALLAZA_MPR":
                    this.CALLAZA_m_PridajPrilohu();
                    break;
                default:
                    break;
            }

            base.CALLAZA_m_RowAdd_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RowDuplicate_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            switch (callaza_a_sboForm.Settings.MatrixUID)
            {
                // Duplicating a movement row starts a transfer of that movement. The right-clicked
                // row is used.
                case callaza_i_sMatrixPOH:
                    this.CALLAZA_m_AktivujPreradenie();
                    break;
                default:
                    break;
            }

            base.CALLAZA_m_RowDuplicate_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CloseRow_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            switch (callaza_a_sboForm.Settings.MatrixUID)
            {
                // Close-row on the movements matrix lists the transfers of the right-clicked
                // movement.
                case callaza_i_sMatrixPOH:
                    this.CALLAZA_m_ZoznamPreradeni();
                    break;
                default:
                    break;
            }

            base.CALLAZA_m_CloseRow_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// The duplicate menu (Ctrl D) creates a new card with the current values but without the
        /// copy state, so OK does not continue into an acquisition movement.
        /// </summary>
        protected override void CALLAZA_m_Duplicate_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {

                #region Kopia karty majetku - Ctrl D
                // Pri stlaceni Ctrl D nie je kopia TRUE
                callaza_i_bKopia = false;
                // All remembered source IDs are cleared, so a copy button used earlier cannot leak
                // its IDs into this duplicate.
                callaza_i_sKopiaIDMajetok = "";
                callaza_i_sKopiaIDPohybObstaranie = "";
                callaza_i_sKopiaIDPohybZaradenie = "";
                // Passes false, so the source movement IDs are not looked up.
                BubbleEvent = this.CALLAZA_m_DuplikaciaKopia(false);
                if (BubbleEvent)
                {
                    // Runs the base after-action of Add directly, because the new record has been
                    // created here instead of through the Add menu.
                    base.CALLAZA_m_RecordAdd_BeforeActionFALSE(ref pVal, out BubbleEvent);
                }
                #endregion
            }
            catch (System.Exception exc)
            {
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_Duplicate_BeforeActionTRUE :: " + exc.Message));
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }

            // The base duplicate handler runs only when the copy succeeded.
            if (BubbleEvent)
                base.CALLAZA_m_Duplicate_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }
        // MENU EVENTS S}

        // MATRIX - > LINK PRESSED
        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Any error while opening a document is swallowed, so a bad cell value cannot stop the
            // base link handling below.
            try
            {
                switch (pVal.ItemUID)
                {
                    case callaza_i_sMatrixPUUO:
                        // Ak je vyplneny doklad, otvara doklad
                        if (pVal.Row > 0 && pVal.ColUID == "UOCol4")
                        {
                            // UOCol12 holds the document number behind the link in UOCol4. "0" or
                            // empty means the row was never posted.
                            string vlastnyDotaz = base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue("UOCol12", pVal.Row);
                            if (vlastnyDotaz != "0" && vlastnyDotaz != "")
                            {
                                // The number gets the fixed prefix "30-" before the business
                                // helper opens the document. For example "125" becomes "30-125".
                                vlastnyDotaz = "30-" + vlastnyDotaz;
                                this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(vlastnyDotaz);
                            }
                            else
                            {
                                base.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE_01"), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK);
                            }
                        }
                        break;
                    case callaza_i_sMatrixPOH:
                        // Ak je vyplneny doklad, otvara doklad
                        if (pVal.Row > 0 && pVal.ColUID == "PCol16")
                        {
                            // The movements matrix uses PCol14 for the number behind the PCol16
                            // link and the same prefix.
                            string vlastnyDotaz = base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue("PCol14", pVal.Row);
                            if (vlastnyDotaz != "0" && vlastnyDotaz != "")
                            {
                                vlastnyDotaz = "30-" + vlastnyDotaz;
                                this.CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(vlastnyDotaz);
                            }
                            else
                            {
                                base.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE_01"), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
            }

            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        // RECORD ACTIONS {S
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // The chooser ID equals the target item ID, so one switch serves both purposes. Only
            // the first selected row (index 0) is used.
            IChooseFromListEvent oCFLEvento = (IChooseFromListEvent)pVal;
            string sCFL_ID = oCFLEvento.ChooseFromListUID;
            SAPbouiCOM.DataTable oDataTable = oCFLEvento.SelectedObjects;
            try
            {
                switch (sCFL_ID)
                {
                    case "CALLAZA_EKST":
                        // A cancelled chooser gives a null table, which leaves the field as it
                        // was.
                        if (oDataTable != null)
                        {
                            try
                            {
                                // The chosen code replaces the joined text in CALLAZA_EKST, and
                                // CALLAZA_m_HandleStrediska(true) splits it into the numbered
                                // fields.
                                base.CALLAZA_p_Items[sCFL_ID].CALLAZA_p_Value = oDataTable.GetValue("OcrCode", 0).ToString();
                                this.CALLAZA_m_HandleStrediska(true);
                                // Writing the value by code does not switch the form to update
                                // mode, so this is done here to let the change be saved.
                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    this.CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch { }
                        }
                        break;
                    // Manufacturer and supplier share one chooser setup, which returns the
                    // business partner code.
                    case "CALLAZA_EDM":
                    case "CALLAZA_EVM":
                        if (oDataTable != null)
                        {
                            try
                            {
                                base.CALLAZA_p_Items[sCFL_ID].CALLAZA_p_Value = oDataTable.GetValue("CardCode", 0).ToString();
                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    this.CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch { }
                        }
                        break;
                    //Projekt viazny na finanicnu kartu majetku
                    case "CALLAZA_EPRJ":
                        if (oDataTable != null)
                        {
                            try
                            {
                                // The project chooser returns PrjCode and is handled like the
                                // partner fields.
                                base.CALLAZA_p_Items[sCFL_ID].CALLAZA_p_Value = oDataTable.GetValue("PrjCode", 0).ToString();
                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    this.CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch { }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch { }
            // The base handler runs even when reading the chooser result failed.
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Add creates the table row at once, so the card has a key before the first save. OK in
        /// add mode then confirms it.
        /// </summary>
        protected override void CALLAZA_m_RecordAdd_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            String callaza_loc_PreUpozornenie = "";

            try
            {

                // When the demo check refuses, the new card is not created and the form stays on
                // the current card.
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out callaza_loc_PreUpozornenie))
                {
                    // Freeze is released in the finally block, even when establishing the record
                    // throws.
                    base.CALLAZA_p_SboForm.Freeze(true);
                    base.CALLAZA_p_SboForm.PaneLevel = 1;
                    base.CALLAZA_m_SwitchItemEnable("5", false);

                    #region Kopia karty majetku
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", false);
                    #endregion

                    // All toolbar icons are off while a new card is being entered, so the user
                    // cannot move away from it before it is confirmed.
                    base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);

                    // All item values are cleared and the change flags reset, so only values set
                    // below go into the establish call.
                    foreach (CALLAZA_Item clsItem in base.CALLAZA_p_Items)
                    {
                        clsItem.CALLAZA_p_Value = "";
                    }
                    base.CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();

                    // The movement option and matrix are reset so rows of the previous card are
                    // not shown.
                    this.CALLAZA_m_ResetMatrixes();
                    // The stored procedure gives the next inventory number for this card type.
                    // When CK support is on, the same number is used for CALLAZA_ECK.
                    string inventarneCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
                    base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = inventarneCislo;
                    if (CALLAZA_p_AddOn.CALLAZA_p_PodporaCK)
                    {
                        base.CALLAZA_p_Items["CALLAZA_ECK"].CALLAZA_p_Value = inventarneCislo;
                    }
                    // Vlozenie typu DM
                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", this.callaza_i_sUserTableName, "U_CALLAZA_PEM", this.callaza_i_sMajetok_Flag);
                    // Status "0" marks a record that is only established.
                    // CALLAZA_m_PridajKartuMajetku changes it to "1" on OK.
                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", this.callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");

                    string id = "";
                    // Inserts the row and returns its key through id. The changed items and the
                    // two additive values are written with it.
                    CALLAZA_RecordResult recordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out id, base.CALLAZA_p_ItemsChanged, base.CALLAZA_p_AdditiveValues);
                    if (!recordResult.CALLAZA_p_IsError)
                    {
                        // The new key goes into the primary-key item, so later updates and the
                        // close clean-up find this row.
                        base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = id;

                        // The additive values are cleared so later updates do not write the type
                        // and status again.
                        base.CALLAZA_p_AdditiveValues.Clear();
                        // The data supply is refreshed so it includes the new row, and the first
                        // tab is shown.
                        base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        base.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                    }
                    else
                    {
                        // On error the form keeps its cleared values and the message from the data
                        // process is shown.
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription);
                    }

                    // The "copy" warning label is shown whenever CALLAZA_EDVM has a value.
                    base.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (base.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "") ? true : false;

                    BubbleEvent = true;
                }
                else
                {
                    // In the refused case the toolbar is enabled again without its second icon and
                    // the form goes back to OK mode.
                    BubbleEvent = false;
                    base.CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    base.CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_PreUpozornenie);
                }

                // Base Add processing runs only when this override allowed it.
                if (BubbleEvent)
                {
                    base.CALLAZA_m_RecordAdd_BeforeActionTRUE(ref pVal, out BubbleEvent);
                }
            }
            catch (System.Exception exc)
            {
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_RecordAdd_BeforeActionTRUE :: " + exc.Message));
            }
            finally
            {
                // Unfreezes on every path, including the exception path.
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // Record movement goes ahead only after the base check on unsaved changes allows it.
            // Otherwise the menu event is cancelled.
            if (base.CALLAZA_m_TestDataBeforeMoveRecord())
            {
                base.CALLAZA_p_SboForm.Freeze(true);

                // Clears the movements matrix and shows the first pane before moving, so rows of
                // the old card are never shown with the new header.
                this.CALLAZA_m_ResetMatrixes();
                base.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();

                // After the move, the display values that depend on the loaded header are rebuilt:
                // currency labels, split cost-center fields and the period marker.
                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                this.CALLAZA_m_PridajKodMenyItems();            //Evidencia viacerych mien - Doplnenie koduMeny pred sumu
                // Passes false: the numbered cost-center fields loaded from the record are joined
                // into CALLAZA_EKST.
                this.CALLAZA_m_HandleStrediska(false);
                this.CALLAZA_m_DobaOdpisovania();

                // Filling display fields by code can look like an edit, so the form is put into OK
                // mode afterwards.
                base.CALLAZA_m_ModeOk();
                base.CALLAZA_p_SboForm.Update();
                base.CALLAZA_m_SwitchItemEnable("5", true);
                #region Kopia karty majetku - Prechod na prvu DM
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                base.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (base.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "") ? true : false;
                #endregion

                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Same sequence as moving to the first card, using the previous record.
        /// </summary>
        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            if (base.CALLAZA_m_TestDataBeforeMoveRecord())
            {
                base.CALLAZA_p_SboForm.Freeze(true);

                this.CALLAZA_m_ResetMatrixes();
                base.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();

                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                this.CALLAZA_m_PridajKodMenyItems();            //Evidencia viacerych mien - Doplnenie koduMeny pred sumu
                this.CALLAZA_m_HandleStrediska(false);
                this.CALLAZA_m_DobaOdpisovania();

                base.CALLAZA_m_ModeOk();
                base.CALLAZA_p_SboForm.Update();
                base.CALLAZA_m_SwitchItemEnable("5", true);
                #region Kopia karty majetku - Prechod na prechadzajucu DM
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                base.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (base.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "") ? true : false;
                #endregion

                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Same sequence as moving to the first card, using the next record.
        /// </summary>
        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            if (base.CALLAZA_m_TestDataBeforeMoveRecord())
            {
                base.CALLAZA_p_SboForm.Freeze(true);

                this.CALLAZA_m_ResetMatrixes();
                base.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();

                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveNext();
                this.CALLAZA_m_PridajKodMenyItems();            //Evidencia viacerych mien - Doplnenie koduMeny pred sumu
                this.CALLAZA_m_HandleStrediska(false);
                this.CALLAZA_m_DobaOdpisovania();

                base.CALLAZA_m_ModeOk();
                base.CALLAZA_p_SboForm.Update();
                base.CALLAZA_m_SwitchItemEnable("5", true);
                #region Kopia karty majetku
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                base.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (base.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "") ? true : false;
                #endregion
                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Same sequence as moving to the first card, using the last record.
        /// </summary>
        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            if (base.CALLAZA_m_TestDataBeforeMoveRecord())
            {
                base.CALLAZA_p_SboForm.Freeze(true);

                this.CALLAZA_m_ResetMatrixes();
                base.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();

                base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                this.CALLAZA_m_PridajKodMenyItems();            //Evidencia viacerych mien - Doplnenie koduMeny pred sumu
                this.CALLAZA_m_HandleStrediska(false);
                this.CALLAZA_m_DobaOdpisovania();

                base.CALLAZA_m_ModeOk();
                base.CALLAZA_p_SboForm.Update();
                base.CALLAZA_m_SwitchItemEnable("5", true);
                #region Kopia karty majetku - Posledna DM
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                base.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (base.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "") ? true : false;
                #endregion 
                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // The form is in OK mode before the find form opens, so the find form is not treated
            // as editing this card.
            base.CALLAZA_m_ModeOk();

            // The find form shows only cards whose U_CALLAZA_PEM equals "D", the same flag this
            // form writes.
            CALLAZA_FIND findForm = (CALLAZA_FIND)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND", this);

            // The display headers and the Col1 key column map to these table fields.
            // CALLAZA_p_fndColMappingPrimaryKey names the field that holds the card key.
            findForm.CALLAZA_p_fndColNamePrimaryKey = "ID";
            findForm.CALLAZA_p_fndColName2 = "Inv.Cislo";
            findForm.CALLAZA_p_fndColName3 = "Nazov majetku";
            findForm.CALLAZA_p_fndColName4 = "Inter. inv. cislo";
            findForm.CALLAZA_p_fndColName5 = "Popis majetku";

            // Only Col1 is given here, as the column holding the key.
            findForm.CALLAZA_p_fndColPrimaryKey = "Col1";
            findForm.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_EM";
            findForm.CALLAZA_p_fndColMapping2 = "U_CALLAZA_IC";
            findForm.CALLAZA_p_fndColMapping3 = "U_CALLAZA_NM";
            findForm.CALLAZA_p_fndColMapping4 = "U_CALLAZA_IIC";
            findForm.CALLAZA_p_fndColMapping5 = "U_CALLAZA_PPM";

            // The table name needs the "@" prefix here, unlike callaza_i_sUserTableName.
            findForm.CALLAZA_p_fndTableName = "@CALLAZA_MEM";
            findForm.CALLAZA_p_fndConditionField = "U_CALLAZA_PEM";

            findForm.CALLAZA_p_fndConditionValue = "D";

            // Records load after all settings are in place, because the condition and mapping
            // shape the query.
            findForm.CALLAZA_m_fndLoadRecords();

            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // Refresh reloads the card from the database, returns to OK mode and enables delete
            // and copy again.
            if (base.CALLAZA_m_TestDataBeforeMoveRecord())
            {
                this.CALLAZA_m_RefreshForm();
                base.CALLAZA_m_ModeOk();
                this.CALLAZA_m_SwitchItemEnable("5", true);
                #region Kopia karty majetku
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                #endregion
                base.CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }
        // RECORD ACTIONS S}

        #endregion
        #region User Events ...

        private void CALLAZA_m_LoadForm()
        {
            // Called once from the load event, before the base load. Errors are thrown again
            // unchanged to the caller.
            try
            {
                // Select SBO Items
                this.callaza_i_sboMatrixPUDO = (SAPbouiCOM.Matrix)this.CALLAZA_p_SboForm.Items.Item(callaza_i_sMatrixPUDO).Specific;
                // The three matrices are cached once. Their objects stay valid for the life of the
                // form.
                this.callaza_i_sboMatrixPUUO = (SAPbouiCOM.Matrix)this.CALLAZA_p_SboForm.Items.Item(callaza_i_sMatrixPUUO).Specific;
                this.callaza_i_sboMatrixPOH = (SAPbouiCOM.Matrix)this.CALLAZA_p_SboForm.Items.Item(callaza_i_sMatrixPOH).Specific;

                // Select CALLAZA toolbar options
                // 1 2 3 4 5 6 7

                this.CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                // All toolbar icons are enabled, then the movement option and matrix are cleared
                // for a clean start.
                this.CALLAZA_m_ResetMatrixes();

            #region Kod statu

                // The initial data supply uses the opposite replacement of parameter1 and
                // parameter3 from the copy case in CALLAZA_m_DuplikaciaKopia, so the same select
                // serves both uses.
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(this.callaza_i_sDM_SelectKartaMajetku.Replace("callaza_parameter1", "--").Replace("callaza_parameter3", ""));

                // The CALLAZA_CTU combo is filled from the database, with true as the last
                // argument.
                CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_SboComboBox, this.callaza_i_sDM_SelectCTUValidValuesDB, true);

                // For "CZ" the CALLAZA_HCZ1 item is shown and the period marker hidden. Other
                // states show the marker in red, bold and two points above the application font
                // height.
                if (callaza_i_sKodStatu == "CZ")
                {
                    this.CALLAZA_p_Items["CALLAZA_HCZ1"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboItem.Visible = false;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_HCZ1"].CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboItem.ForeColor = Color.Red.R | Color.Red.G | Color.Red.B;
                    this.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboItem.TextStyle = 1; //Tučné písmo
                    this.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboItem.FontSize = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.FontHeight + 2; //Väčšie písmo
                }

                // The first tab is clicked before the panes are set up. The pane level is set to 1
                // again at the end of this block.
                base.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();

            //Evidencia viacerych mien - Doplnenie koduMeny pred sumu
            //S04 Evidencia viac mien
                // Rozdelenie obstar. ceny na dve menziek
                if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
				{
					// The second-currency items appear only when local and system currency differ
					// and the multi-currency setting is on.
					this.CALLAZA_p_Items["CALLAZA_LOCMS"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LCMSM"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LZCMS"].CALLAZA_p_SboItem.Visible = true;

                    // Ostatne mena
                    this.CALLAZA_p_Items["CALLAZA_LOCMS"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LVCMDS"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LOCM2S"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LVHMS"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LPCMS"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LVHCVS"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LOUPS"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LZCSM"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LTZDS"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LUPUS"].CALLAZA_p_SboItem.Visible = true;
					this.CALLAZA_p_Items["CALLAZA_LZCUS"].CALLAZA_p_SboItem.Visible = true;

					// CALLAZA_EKURZ is shown together with the second-currency labels.
					this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem.Visible = true;

					// Shows the display item of every "S" row in callaza_i_aItems. "F" display
					// items keep their designed visibility.
					for (int i = 0; i < callaza_i_aItems.Length / 3; i++)
					{
						if (callaza_i_aItems[i, 2] == "S")
						{
							this.CALLAZA_p_Items[callaza_i_aItems[i, 1]].CALLAZA_p_SboItem.Visible = true;
						}
					}

                    // With true, the matrix columns marked in callaza_i_aCols are set visible. The
                    // width argument 70 is passed through unchanged.
                    this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 70);
				}
				else
				{
                    // With false and 0 the same columns are set for the single-currency case.
                    this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
				}

                // Pane 1 is shown again after the items have been changed.
                this.CALLAZA_p_SboForm.PaneLevel = 1;
                #endregion

            
                // The cost-center button shows the chooser bitmap from the add-on image folder.
                this.CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton.Image = this.CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

			
                #region CFL pre Strediska                    
                string callaza_loc_sUseMltDims = this.CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims");
                // The company setting UseMltDims decides the chooser: "N" gives the active-only
                // filter and a disabled button, "Y" the active-only filter and an enabled button,
                // and any other value all codes and a disabled button.
                switch (callaza_loc_sUseMltDims)
                {
                    case "N":
                        this.CALLAZA_m_HandleStredisko(true);
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                    case "Y":
                        this.CALLAZA_m_HandleStredisko(true);
                        break;
                    default:
                        this.CALLAZA_m_HandleStredisko(false);
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                }

                #endregion

                #region P020_Tlač Etikety
                // Without CK support, the CK field and the label-print button are disabled.
                if (CALLAZA_p_AddOn.CALLAZA_p_PodporaCK)
                {
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ECK", true);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_BTET", true);
                }
                else
                {
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_ECK", false);
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_BTET", false);
                }
                #endregion

            
                #region Vyrobca a Dodavatel - CFL
                // The manufacturer and supplier fields get the same partner chooser.
                this.CALLAZA_m_HandleDodavatelVyrobca("CALLAZA_EDM");
                this.CALLAZA_m_HandleDodavatelVyrobca("CALLAZA_EVM");
                #endregion

                #region Zvoľenie Projectu - CFL
                // The project chooser lists every project whose PrjCode is not empty.
                this.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", BoConditionOperation.co_NOT_EQUAL
                    , "PrjCode", "");
                #endregion

                #region O2010 - Doba odpisovania podla roku od
                // Cached once for CALLAZA_m_DobaOdpisovania, which filters it on every record move
                // instead of querying again.
                this.callaza_i_dtDobaOdpisovaniaRoky = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectDobaOdpisovaniaRoky);
                #endregion

            #region O2010 - Povinne polia
                // Each row names an item and holds "Value" as text. Boolean.Parse accepts only
                // "True" or "False", ignoring case, and throws on anything else, which would stop
                // the whole load.
                System.Data.DataTable callaza_loc_dtTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectKartaDMPovinnePoliaZoznam);
                bool callaza_loc_povinne;
                string callaza_loc_povinnePole;
                string callaza_loc_cisloPola;
                foreach (DataRow callaza_loc_dr in callaza_loc_dtTable.Rows)
                {
                    // Only rows whose value is true change anything. A false row leaves the item's
                    // mandatory flag as designed.
                    callaza_loc_povinne = Boolean.Parse(callaza_loc_dr["Value"].ToString());
                    if (callaza_loc_povinne)
                    {
                        callaza_loc_povinnePole = callaza_loc_dr["Item"].ToString();
                        // The label of a mandatory field is found by replacing "CALLAZA_E" with
                        // "CALLAZA_L" in the field ID. Every configured field needs such a label.
                        // Its caption is reused in the error message and then gets a trailing "*".
                        callaza_loc_cisloPola = ((StaticText)base.CALLAZA_p_Items[callaza_loc_povinnePole.Replace("CALLAZA_E", "CALLAZA_L")].CALLAZA_p_SboStaticText).Caption;
                        base.CALLAZA_p_Items[callaza_loc_povinnePole].CALLAZA_p_Mandatory = callaza_loc_povinne;
                        base.CALLAZA_p_Items[callaza_loc_povinnePole].CALLAZA_p_MandatoryErrMsg = callaza_loc_cisloPola + ":";
                        ((StaticText)base.CALLAZA_p_Items[callaza_loc_povinnePole.Replace("CALLAZA_E", "CALLAZA_L")].CALLAZA_p_SboStaticText).Caption = callaza_loc_cisloPola + "*";
                    }
                }
                #endregion 

                #region P022-Pobocky
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;
                    // With branches on, the branch combo is filled from the branch list. Otherwise
                    // it is hidden and made not mandatory, so the mandatory check does not block a
                    // save.
                    this.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectZoznamPobociek, false);
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Mandatory = false;
                    this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_MandatoryErrMsg = "";
                }
                #endregion
            
                #region Kopia karty majetku
                // The copy warning label is coloured once here. Its visibility is updated on every
                // record change.
                this.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.ForeColor = Color.Red.R | Color.Red.G | Color.Red.B;
                this.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (base.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "") ? true : false;
                #endregion    

                // The form ends loading in OK mode, so filling items by code does not mark the
                // card as edited.
                base.CALLAZA_m_ModeOk();
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
        }

        //S02 Tlac etikety
        private void CALLAZA_m_TlacKartaDlhodobehoMajetku()
        {
            // Shows a short warning on the status bar while the card print runs and always clears
            // the status bar afterwards.
            try
            {
                // The protocol prints reuse this message key for their status bar text.
                base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKartaDlhodobehoMajetku_01"), BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Warning);

                CALLAZA_TlacKartaDlhodobehoMajetku callaza_loc_TlacKarty = new CALLAZA_TlacKartaDlhodobehoMajetku(this.CALLAZA_p_Bussiness);
                callaza_loc_TlacKarty.CALLAZA_m_TlacKartuDlhodobehoMajetku(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.callaza_i_sMajetok_Flag);
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
            finally
            {
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);
            }
        }

        // S2017-Tlac kostky archivacneho zaznamu PPO2017
        private void CALLAZA_m_TlacZaradovaciProtokolDM()
        {
            try
            {
                base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKartaDlhodobehoMajetku_01"), BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Warning);

                CALLAZA_TlacZaradovaciProtokolDM callaza_loc_TlacKarty = new CALLAZA_TlacZaradovaciProtokolDM (this.CALLAZA_p_Bussiness);
                // The placement protocol gets the card key and the card type flag.
                callaza_loc_TlacKarty.CALLAZA_m_TlacZaradovaciProtokolDM(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.callaza_i_sMajetok_Flag);
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
            finally
            {
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);
            }
        }

        // S2017-Tlac kostky archivacneho zaznamu PPO2017
        private void CALLAZA_m_TlacVyradovaciProtokolDM()
        {
            try
            {
                base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKartaDlhodobehoMajetku_01"), BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Warning);

                CALLAZA_TlacVyradovaciProtokolDM callaza_loc_TlacKarty = new CALLAZA_TlacVyradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                // The discard protocol is printed for the whole card: the second argument is an
                // empty movement ID, while the partial protocol passes one.
                callaza_loc_TlacKarty.CALLAZA_m_TlacVyradovaciProtokolDM(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, "");
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
            finally
            {
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);
            }
        }

        // S2017-Tlac kostky archivacneho zaznamu PPO2017
        private void CALLAZA_m_TlacProtokolCiastocVyradenia()
        {
            try
            {
                #region Cast.vyrad - PPO2017
                // Works only when the movements list is shown (option value "1"), because the
                // selected rows are read from that matrix.
                if (base.CALLAZA_p_Items["CALLAZA_OP"].CALLAZA_p_Value == "1")
                {
                    ArrayList arrParamList = new ArrayList();
                    arrParamList.Add("PCol1");
                    arrParamList.Add("PCol12");
                    // GetNextSelectedRow returns the first selected row at or after the given one,
                    // or -1. The loop prints one protocol per selected row in order.
                    int nextSelectedRow = this.callaza_i_sboMatrixPOH.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
                    while (nextSelectedRow > -1)
                    {
                        // Values come back in the order of arrParamList: [0] is PCol1, the
                        // movement ID, and [1] is PCol12, the type code.
                        ArrayList arrNameValue = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellsValues(base.CALLAZA_p_SboForm, this.callaza_i_sboMatrixPOH, arrParamList, nextSelectedRow);

                        // Only rows of type "W" or "C" print. Other selected rows are skipped
                        // without a message.
                        if (arrNameValue[1].ToString() == "W" || arrNameValue[1].ToString() == "C")
                        {
                            base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKartaDlhodobehoMajetku_01"), BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Warning);

                            CALLAZA_TlacVyradovaciProtokolDM callaza_loc_TlacKarty = new CALLAZA_TlacVyradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                            callaza_loc_TlacKarty.CALLAZA_m_TlacVyradovaciProtokolDM(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, arrNameValue[0].ToString());
                        }

                        // Asks for the next selected row after the current one. -1 ends the loop.
                        nextSelectedRow = this.callaza_i_sboMatrixPOH.GetNextSelectedRow(nextSelectedRow, BoOrderType.ot_RowOrder);
                    }
                }
                #endregion
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
            finally
            {
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);
            }
        }

        private void CALLAZA_m_TlacEtiketu()
        {
            // Errors are shown in a message box, not thrown, so a failed print does not stop the
            // save that may have called it.
            try
            {
                // 1- .NET 
                // 2- .RPT
                string callaza_loc_TypEtikety = CALLAZA_p_AddOn.CALLAZA_p_TypSablonyTCK;

                // The asset name is cut to 36 characters. A 40-character name keeps its first 36,
                // and shorter names are copied whole.
                int callaza_loc_IntDlzkaNazovMaj = 36;
                // The shared table is cleared so each print holds just the current card.
                callaza_i_dtTlacHodnoty.Clear();
                DataRow drHodnoty = callaza_i_dtTlacHodnoty.NewRow();
                drHodnoty["IDkarty"] = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                string callaza_loc_NazovMajetku = base.CALLAZA_p_Items["CALLAZA_ENM"].CALLAZA_p_Value;
                drHodnoty["NazKarty"] = (callaza_loc_NazovMajetku.Length > callaza_loc_IntDlzkaNazovMaj) ? callaza_loc_NazovMajetku.Substring(0, callaza_loc_IntDlzkaNazovMaj) : callaza_loc_NazovMajetku;
                drHodnoty["CKkartyDM"] = base.CALLAZA_p_Items["CALLAZA_ECK"].CALLAZA_p_Value;
                callaza_i_dtTlacHodnoty.Rows.Add(drHodnoty);

                if (callaza_i_dtTlacHodnoty.Rows.Count > 0)
                    {
                        string callaza_loc_nazSablony = "";
                        string callaza_loc_pathSablony = "";

                        // Type "1" prints through a text template and type "2" through a report.
                        // Any other setting prints nothing and shows no message.
                        switch (callaza_loc_TypEtikety)
                        {
                            case "1":
                                // Without a configured template, the default name is used in the
                                // add-on template folder.
                                callaza_loc_pathSablony = CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath;
                                if (CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK == "")
                                {
                                    callaza_loc_nazSablony = "INVCSV_S001";
                                }
                                else
                                {
                                    // A configured value with a backslash is split into folder and
                                    // file name, and the extension is removed. For example
                                    // "X\Y\lab.prn" gives folder "X\Y\" and name "lab". A value
                                    // without a backslash is used as the name in the default
                                    // folder.
                                    if (CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK != "" && CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.IndexOf("\\") >= 0)
                                    {
                                        callaza_loc_pathSablony = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Substring(0, CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.LastIndexOf("\\") + 1);
                                        callaza_loc_nazSablony = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Replace(callaza_loc_pathSablony, "");
                                        callaza_loc_nazSablony = callaza_loc_nazSablony.Replace("." + callaza_i_sFileTypeEtiketyP, "");
                                    }
                                    else
                                    {
                                        callaza_loc_nazSablony = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK;
                                    }
                                }
                                CALLAZA_TlacEtikety callaza_loc_EtiketaP = new CALLAZA_TlacEtikety(this.CALLAZA_p_Bussiness);
                                callaza_loc_EtiketaP.CALLAZA_m_TlacEtiketuP(callaza_loc_pathSablony, callaza_loc_nazSablony, callaza_i_sFileTypeEtiketyP, callaza_i_dtTlacHodnoty, CALLAZA_p_SboForm);
                                break;
                            case "2":
                                // Same rules as type "1", but with the report folder, the default
                                // name "InventuraEtikety" and the report extension.
                                callaza_loc_pathSablony = CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
                                if (CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK == "")
                                {
                                    callaza_loc_nazSablony = "InventuraEtikety";
                                }
                                else
                                {
                                    if (CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK != "" && CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.IndexOf("\\") >= 0)
                                    {
                                        callaza_loc_pathSablony = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Substring(0, CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.LastIndexOf("\\") + 1);
                                        callaza_loc_nazSablony = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Replace(callaza_loc_pathSablony, "");
                                        callaza_loc_nazSablony = callaza_loc_nazSablony.Replace("." + callaza_i_sFileTypeEtiketyH, "");
                                    }
                                    else
                                    {
                                        callaza_loc_nazSablony = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK;
                                    }
                                }
                                CALLAZA_TlacEtikety callaza_loc_EtiketaH = new CALLAZA_TlacEtikety(this.CALLAZA_p_Bussiness);
                                // Only the report type receives the number from CALLAZA_EPV,
                                // parsed as an int.
                                callaza_loc_EtiketaH.CALLAZA_m_TlacEtiketuH(callaza_loc_pathSablony, callaza_loc_nazSablony, callaza_i_sFileTypeEtiketyH, callaza_i_dtTlacHodnoty, base.CALLAZA_p_SboForm, base.CALLAZA_m_ParseInt(base.CALLAZA_p_Items["CALLAZA_EPV"].CALLAZA_p_Value));
                                break;
                            default:
                                break;
                        }
                }
            }
            catch (System.Exception exc)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TlacEtiketu :: " + exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
            finally
            {
                // The status bar is cleared on every path.
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);
            }
        }

        //S1 Tlac zmenoveho protokolu
        private void CALLAZA_m_TlacZmenovyProtokol()
        {
            // The change protocol is shown on a new single-threaded apartment thread, so the
            // report viewer runs apart from the SBO event that started it.
            try
            {
                // Report name and location are stored in fields for the thread to read.
                callaza_i_sNameRpt = "InventuraZmenovyProtokol";
                callaza_i_sLocation = "InventuraZmenovyProtokol";
                callaza_i_htParams = new Hashtable();

                callaza_i_htParams.Add("@EM", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_i_htParams.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);

                // Fields are set before Start. Nothing waits for the thread, so this handler
                // returns at once.
                System.Threading.Thread thread = new System.Threading.Thread(this.CALLAZA_m_ThreadTlac);
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.Start();
            }
            catch (System.Exception exc)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TlacZmenovyProtokol: " + exc.Message);
            }
        }

        /// <summary>
        /// Thread entry point. Errors are caught here because an exception on this thread would not
        /// reach any caller.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView callaza_loc_frmReportView = new CALLAZA_ReportView(this.CALLAZA_p_AddOn);
                // Parameters @EM (card key) and @Jazyk (message language) come from the table
                // built before the thread started.
                callaza_loc_frmReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (System.Exception exc)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + exc.Message);
            }
        }

        //Tlac odpisoveho planu
        private void CALLAZA_m_TlacOdpisovyPlan()
        {
            try
            {
                base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKartaDlhodobehoMajetku_01"), BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Warning);

                CALLAZA_TlacKartaDlhodobehoMajetku callaza_loc_TlacOdpisoveho = new CALLAZA_TlacKartaDlhodobehoMajetku(this.CALLAZA_p_Bussiness);
                // The plan type follows the CALLAZA_OTOPD option: "1" gives "D" and any other
                // value gives "U".
                callaza_loc_TlacOdpisoveho.CALLAZA_m_TlacKartaOdpisovyPlan(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.callaza_i_sMajetok_Flag, base.CALLAZA_p_Items["CALLAZA_OTOPD"].CALLAZA_p_Value == "1" ? "D" : "U");
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
            finally
            {
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);
            }
        }

        /// <summary>
        /// Calls the add-on's "_GetINVCislo" procedure with the card type flag and returns column
        /// index 2 of the first result row. On error or no rows it shows the error description and
        /// returns "".
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string callaza_loc_sInventarneCislo = "";
            CALLAZA_ResultSP valvatorResultSPGetCislo = null;
            try
            {
                ArrayList valvatorParamListWithValueForSP = new ArrayList();
                // Values
                valvatorParamListWithValueForSP.Add(callaza_a_sDM_Flag);

                // The procedure name is built as "sp_" + namespace prefix + add-on code +
                // "_GetINVCislo".
                valvatorResultSPGetCislo = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", valvatorParamListWithValueForSP);
                if (!valvatorResultSPGetCislo.CALLAZA_p_IsError && !valvatorResultSPGetCislo.CALLAZA_p_IsResultTableNullRows)
                {
                    // Column 2 is read by position, so the procedure's result column order must
                    // stay fixed.
                    callaza_loc_sInventarneCislo = valvatorResultSPGetCislo.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(valvatorResultSPGetCislo.CALLAZA_p_ErrorDescription);
                }
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }

            return callaza_loc_sInventarneCislo;
        }

        /// <summary>
        /// Asks for confirmation using the same "message%button1%button2" format as the copy
        /// button, then runs "_AktivaciaImportMajetku" with the card ID and add-on code.
        /// </summary>
        private void CALLAZA_m_AktivaciaImportMajetku(string callaza_a_sMajetokID)
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_01");
                string callaza_loc_tlacidlo2Text = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                string callaza_loc_tlacidlo1Text = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_loc_tlacidlo1Text, callaza_loc_tlacidlo2Text) == 1)
                {
                    ArrayList valvatorParamListWithValueForSP = new ArrayList();
                    // Values
                    valvatorParamListWithValueForSP.Add(callaza_a_sMajetokID);
                    valvatorParamListWithValueForSP.Add(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);

                    // On success the card is reloaded so values that the procedure changed are
                    // shown, and a done message follows.
                    CALLAZA_ResultSP valvatorResultSPUhradenieDokladov = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_AktivaciaImportMajetku", valvatorParamListWithValueForSP);
                    if (valvatorResultSPUhradenieDokladov.CALLAZA_p_IsError)
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(valvatorResultSPUhradenieDokladov.CALLAZA_p_ErrorDescription);
                    }
                    else
                    {
                        #region Vyplnenie poloziek formulara
                        CALLAZA_m_RefreshForm();

                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_02");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        #endregion
                    }
                }
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
        }

        /// <summary>
        /// Runs "_DeleteKartaMajetku" with the card ID, level, key and an empty fourth value. The
        /// localized success text is returned, so callers test for "" to detect failure.
        /// </summary>
        private string CALLAZA_m_VymazKartuMajetku(int callaza_a_sMajetokID, string callaza_a_sLevel, int callaza_loc_sFK)
        {
            string callaza_loc_error = "";
            try
            {
                ArrayList valvatorParamListWithValueForSP = new ArrayList();
                // Values
                valvatorParamListWithValueForSP.Add(callaza_a_sMajetokID);
                // Level "1" and key 0 are what the delete button passes. A non-empty result means
                // success. On error the procedure's message is shown and "" is returned.
                valvatorParamListWithValueForSP.Add(callaza_a_sLevel);
                valvatorParamListWithValueForSP.Add(callaza_loc_sFK);
                valvatorParamListWithValueForSP.Add("");

                CALLAZA_ResultSP valvatorResultSPGetCislo = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", valvatorParamListWithValueForSP);
                // The success message is not shown here. The caller shows it.
                if (!valvatorResultSPGetCislo.CALLAZA_p_IsError)
                {
                    callaza_loc_error = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazKartuMajetku_01");
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(valvatorResultSPGetCislo.CALLAZA_p_ErrorDescription);
                }
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }

            return callaza_loc_error;
        }

        /// <summary>
        /// Runs "_GetCenyDM" for the card. Only an error is reported, and the result rows are not
        /// read.
        /// </summary>
        private void CALLAZA_m_PrepocetCien(string callaza_a_sMajetokID)
        {
            try
            {
                ArrayList valvatorParamListWithValueForSP = new ArrayList();
                // Values
                valvatorParamListWithValueForSP.Add(callaza_a_sMajetokID);

                CALLAZA_ResultSP valvatorResultSPGetCislo = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetCenyDM", valvatorParamListWithValueForSP);

                if (valvatorResultSPGetCislo.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(valvatorResultSPGetCislo.CALLAZA_p_ErrorDescription);
                }
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
        }

        /// <summary>
        /// Deletes the shown card after three gates: a saved key, no acquisition movement, and a
        /// confirmed question.
        /// </summary>
        private void CALLAZA_m_VymazanieKartyMajetku()
        {
            string callaza_loc_sErrorMsg = "";
            if (this.CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMsg))
            {
                // The acquisition select returns "0" when the card has no acquisition. Any other
                // value blocks the delete with message _02.
                string vlastnyDotaz = this.callaza_i_sDM_SelectAktivaciaObstarania;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                // Ak ma DM aktivovane obstaranie, nebude umoznene vymazanie karty majetku 
                string result = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(vlastnyDotaz);
                if (result == "0")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazanieKartyMajetku_01");
                    string callaza_loc_tlacidlo2Text = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    string callaza_loc_tlacidlo1Text = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    // The question uses the "message%button1%button2" format. Button 1 confirms.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_loc_tlacidlo1Text, callaza_loc_tlacidlo2Text) == 1)
                    {
                        // The text key is parsed to int for the procedure. A non-numeric key gives
                        // whatever CALLAZA_m_ParseInt returns.
                        string callaza_loc_result = this.CALLAZA_m_VymazKartuMajetku(this.CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), "1", 0);
                        // An empty result means the procedure failed and has already shown its
                        // error, so the form is left as it is.
                        if (callaza_loc_result == "")
                        {
                            return;
                        }
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_result);

                        // The data supply is refreshed first so the deleted row is gone, and then
                        // the form moves to the previous record.
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                        this.CALLAZA_m_ResetMatrixes();
                        base.CALLAZA_p_SboForm.Freeze(true);
                        base.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();

                        base.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                        base.CALLAZA_p_SboForm.Update();
                        this.CALLAZA_m_SwitchItemEnable("5", true);
                        #region Kopia karty majetku - Prechod na prechadzajucu DM
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                        base.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (base.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "") ? true : false;
                        #endregion 
                        base.CALLAZA_p_SboForm.Freeze(false);

                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazanieKartyMajetku_02");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMsg);
            }
        }

        /// <summary>
        /// The header select returns "1" for an existing header and "0" for none. "0" and other
        /// values set different messages. No rows gives false with no message.
        /// </summary>
        private bool CALLAZA_m_ExistHeader(out string callaza_a_sErrorMessage)
        {
            bool callaza_loc_exist = false;
            callaza_a_sErrorMessage = "";
            string vlastnyDotaz = this.callaza_i_sDM_SelectHeader;
            // All Exist* checks build their query from the current primary-key item, so they
            // always test the card shown in the form.
            vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

            CALLAZA_DataSupply valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
            #region Kontroly
            if (valvatorDS.CALLAZA_p_Rows.Count > 0)
            {
                string callaza_loc_value = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                if (callaza_loc_value == "0")
                {
                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ExistHeader_01");
                }
                else if (callaza_loc_value == "1")
                {
                    callaza_loc_exist = true;
                }
                else if (callaza_loc_value != "1" || callaza_loc_value != "0")
                {
                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ExistHeader_02");
                }
            }
            #endregion
            // The data supply is disposed after its first value has been copied out.
            valvatorDS.Dispose();

            return callaza_loc_exist;
        }

        /// <summary>
        /// True when the first value is anything but "0". No rows counts as no acquisition.
        /// </summary>
        private bool CALLAZA_m_ExistPohybObstaranie()
        {
            bool callaza_loc_exist = false;
            string vlastnyDotaz = this.callaza_i_sDM_SelectAktivaciaObstarania;
            vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

            CALLAZA_DataSupply valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
            #region Kontroly
            if (valvatorDS.CALLAZA_p_Rows.Count > 0)
            {
                if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                {
                    callaza_loc_exist = true;
                }
            }
            #endregion
            valvatorDS.Dispose();

            return callaza_loc_exist;
        }

        /// <summary>
        /// Same rule as CALLAZA_m_ExistPohybObstaranie, using the placement select.
        /// </summary>
        private bool CALLAZA_m_ExistPohybZaradenie()
        {
            bool callaza_loc_exist = false;
            string vlastnyDotaz = this.callaza_i_sDM_SelectAktivaciaZaradenia;
            vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

            CALLAZA_DataSupply valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
            #region Kontroly
            if (valvatorDS.CALLAZA_p_Rows.Count > 0)
            {
                if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                {
                    callaza_loc_exist = true;
                }
            }
            #endregion
            valvatorDS.Dispose();

            return callaza_loc_exist;
        }

        /// <summary>
        /// Same rule, using the discard select.
        /// </summary>
        private bool CALLAZA_m_ExistPohybVyradenie()
        {
            bool callaza_loc_exist = false;
            string vlastnyDotaz = this.callaza_i_sDM_SelectAktivaciaVyradenia;
            vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

            CALLAZA_DataSupply valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
            #region Kontroly
            if (valvatorDS.CALLAZA_p_Rows.Count > 0)
            {
                if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                {
                    callaza_loc_exist = true;
                }
            }
            #endregion
            valvatorDS.Dispose();

            return callaza_loc_exist;
        }


        /// <summary>
        /// Unlike the Exist* checks above, this one is true only for exactly "1". Other non-zero
        /// values count as not posted.
        /// </summary>
        private bool CALLAZA_m_ExistZauctovaneZaradenie()
        {
            bool callaza_loc_exist = false;
            CALLAZA_DataSupply valvatorDS = null;
            try
            {
                string vlastnyDotaz = this.callaza_i_sDM_SelectZauctovaneZaradenie;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
                #region Kontroly
                if (valvatorDS.CALLAZA_p_Rows.Count > 0)
                {
                    if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                    {
                        callaza_loc_exist = true;
                    }
                }
                #endregion


            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
            finally
            {
                if (valvatorDS != null)
                {
                    valvatorDS.Dispose();
                }
            }

            return callaza_loc_exist;
        }

        private bool CALLAZA_m_ExistZauctovaneVyradenie()
        {
            bool callaza_loc_exist = false;
            CALLAZA_DataSupply valvatorDS = null;
            try
            {
                string vlastnyDotaz = this.callaza_i_sDM_SelectZauctovaneVyradenie;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
                #region Kontroly
                if (valvatorDS.CALLAZA_p_Rows.Count > 0)
                {
                    if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                    {
                        callaza_loc_exist = true;
                    }
                }
                #endregion

            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
            finally
            {
                if (valvatorDS != null)
                {
                    valvatorDS.Dispose();
                }
            }

            return callaza_loc_exist;
        }

        /// <summary>
        /// Checks one movement. callaza_parameter1 takes the card key and callaza_parameter2 the
        /// movement ID, and only "1" counts as posted.
        /// </summary>
        private bool CALLAZA_m_ExistZauctovanyPohyb(string callaza_a_sPohybID)
        {
            bool callaza_loc_exist = false;
            CALLAZA_DataSupply valvatorDS = null;
            try
            {
                string vlastnyDotaz = this.callaza_i_sSelectZauctovanyPohyb;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter1", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter2", callaza_a_sPohybID);

                valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
                #region Kontroly
                if (valvatorDS.CALLAZA_p_Rows.Count > 0)
                {
                    if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                    {
                        callaza_loc_exist = true;
                    }
                }
                #endregion

            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
            finally
            {
                if (valvatorDS != null)
                {
                    valvatorDS.Dispose();
                }
            }

            return callaza_loc_exist;
        }

        /// <summary>
        /// Parses the first value of the price select as float. No rows gives 0. The data supply is
        /// disposed in finally.
        /// </summary>
        private float CALLAZA_m_GetObstaravaciaCena()
        {
            float callaza_loc_cena = 0.0f;
            CALLAZA_DataSupply valvatorDS = null;
            try
            {
                string vlastnyDotaz = this.callaza_i_sDM_SelectObstaravaciaCena;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
                if (valvatorDS.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_loc_sResult = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    callaza_loc_cena = base.CALLAZA_m_ParseFloat(callaza_loc_sResult);
                }


            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
            finally
            {
                if (valvatorDS != null)
                {
                    valvatorDS.Dispose();
                }
            }

            return callaza_loc_cena;
        }

        /// <summary>
        /// Saves an edited card. Missing mandatory items, a failed change archive or a failed
        /// update leave callaza_i_bUpdateOK false, and the finally block rolls back any transaction
        /// still open.
        /// </summary>
        private void CALLAZA_m_AktualizujKartuMajetku()
        {
            try
            {
                this.callaza_i_bUpdateOK = false;
                string callaza_loc_sErrorMsg = "";
                // Missing mandatory items stop the save before anything is written and show the
                // collected message.
                if (base.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_loc_sErrorMsg))
                {
                    #region Archivacia zmien Kolona U_CALLAZA_IAKC - 1 Zmeneny udaj umiestnenia; 2 Zmeneny udaj ZO; 3 zmenene oba udaje
                    bool chybaArchivacie = false;
                    // The change archive runs only when the add-on records changes, and only for
                    // changes to placement (CALLAZA_EKUM) or responsible person (CALLAZA_EKOZ).
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_ZaznamenavatZmeny)
                    {
                        string navratovaHodn = "";
                        ArrayList paramList = new ArrayList();
                        // The change code is "3" when both changed, "2" when only CALLAZA_EKOZ
                        // changed and "1" when only CALLAZA_EKUM changed. Neither gives "" and no
                        // archive.
                        if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKUM") && CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKOZ"))
                        {
                            navratovaHodn = "3";
                        }
                        else if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKOZ"))
                        {
                            navratovaHodn = "2";
                        }
                        else if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKUM"))
                        {
                            navratovaHodn = "1";
                        }

                        if (navratovaHodn != "")
                        {
                            // The procedure gets the card key as int, "1", an empty movement ID
                            // and the user signature joined with two field names. For signature 7
                            // the last value is "7,U_CALLAZA_POH,U_CALLAZA_PPRIZN".
                            paramList.Add(base.CALLAZA_m_ParseInt(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)); // Udaje o karte
                            paramList.Add("1"); // iKod = 1 - udaje o karte 
                            paramList.Add(""); // cm_sPohybID

                            //S01 TLACIDLO
                            paramList.Add(CALLAZA_p_SboCompany.UserSignature + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");

                            // The additive values are replaced by the change code, so the record
                            // update below also writes U_CALLAZA_IAKC.
                            CALLAZA_p_AdditiveValues.Clear();
                            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC", this.callaza_i_sUserTableName, "U_CALLAZA_IAKC", navratovaHodn);

                            // The transaction starts before the archive, so the archive and the
                            // card update are committed together or not at all.
                            CALLAZA_p_SboCompany.StartTransaction();
                            CALLAZA_ResultSP valvatorResultSPTechnZhodnoteniOdpisov = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", paramList);
                            if (valvatorResultSPTechnZhodnoteniOdpisov.CALLAZA_p_IsError)
                            {
                                chybaArchivacie = true;
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(valvatorResultSPTechnZhodnoteniOdpisov.CALLAZA_p_ErrorDescription);
                            }
                        }
                    }

                    #endregion
                    // Without an archive error the card is updated with the changed items and the
                    // change code.
                    if (!chybaArchivacie)
                    {
                        CALLAZA_RecordResult recordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, base.CALLAZA_p_ItemsChanged, base.CALLAZA_p_AdditiveValues);

                        // callaza_i_bUpdateOK gates the close and save paths. It stays false when
                        // mandatory items are missing, archiving fails or the update fails.
                        if (recordResult.CALLAZA_p_IsError)
                        {
                            chybaArchivacie = true;
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription);
                        }
                        else
                        {
                            this.callaza_i_bUpdateOK = true;
                        }
                    }

                    // Commits only when the archive branch opened a transaction and neither step
                    // failed. Without archiving no transaction exists and the update stands alone.
                    if (CALLAZA_p_SboCompany.InTransaction && !chybaArchivacie)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                    }

                    // After a successful save the data supply and the shown values are reloaded
                    // from the database and the toolbar is enabled again.
                    if (!chybaArchivacie)
                    {
                        this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        base.CALLAZA_p_SboForm.Freeze(true);
                        base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
                        base.CALLAZA_p_SboForm.Freeze(false);
                        base.CALLAZA_p_SboForm.Update();

                        base.CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                    }

                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMsg);
                }
            }
            catch (System.Exception exc)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujKartuMajetku():: " + exc.Message);
            }
            finally
            {
                // Any transaction still open here belongs to a failed path and is rolled back.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
        }

        private void CALLAZA_m_PridajKartuMajetku()
        {
            // Starts false so the OK after-action skips the add-mode follow-up unless the update
            // below succeeds.
            this.callaza_i_bUpdateOK = false;

            string callaza_loc_sErrorMsg = "";
            if (base.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_loc_sErrorMsg))
            {
                //S020-aj pri pridani do editacie pridame hodnotu stavu karty
                string Celkova_reOC = this.CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted;
                // Status "1" marks the card as confirmed. The close handler removes only cards
                // that are still only established.
                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", this.callaza_i_sUserTableName, "U_CALLAZA_STAT", "1");

                // An update, not an insert: the row was created by the Add menu and already has
                // its key.
                CALLAZA_RecordResult recordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, base.CALLAZA_p_ItemsChanged, base.CALLAZA_p_AdditiveValues);

                if (recordResult.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription);
                    // On failure the additive values stay set, so the next OK writes the status
                    // again.
                    return;
                }
                else
                {
                    this.callaza_i_bUpdateOK = true;
                    // Additive values are cleared so later updates do not write the status again.
                    base.CALLAZA_p_AdditiveValues.Clear();
                    base.CALLAZA_m_ModeOk();
                    base.CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                    base.CALLAZA_p_SboForm.Freeze(true);
                    // Moves to the last record of the refreshed data supply.
                    base.CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                    base.CALLAZA_p_SboForm.Freeze(false);
                    base.CALLAZA_p_SboForm.Update();
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMsg);
            }
        }

        // Pohyby na karte
        private void CALLAZA_m_HandlePohybyNaKarte()
        {
            // The movements list needs a saved card. Without a key the matrix is left as it is.
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_Matrix callaza_loc_MatrixPOH = (CALLAZA.Base.Form.CALLAZA_Matrix)base.CALLAZA_p_Matrixes[callaza_i_sMatrixPOH];
                // The matrix is cleared and its enable state switched before filling, and the form
                // is frozen during the refill.
                callaza_loc_MatrixPOH.CALLAZA_m_Clear();
                base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_MatrixPOH);

                base.CALLAZA_p_SboForm.Freeze(true);
                string vlastnyDotaz = this.callaza_i_sDM_SelectPohybyNaKarte;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                callaza_loc_MatrixPOH.CALLAZA_m_SetMatrixFromDataSupply(vlastnyDotaz);

                // After the rows are loaded, the currency-code display columns listed in
                // callaza_i_aCols for this matrix are filled.
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns(callaza_i_sMatrixPOH, base.CALLAZA_p_Matrixes, ref callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);

                // Automatic selection mode is set after loading, so the print of partial discard
                // protocols can read the selected rows.
                callaza_loc_MatrixPOH.CALLAZA_m_SelectionModeAuto();
                callaza_loc_MatrixPOH.CALLAZA_m_Update();
                base.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        // Danove odpisy
        private void CALLAZA_m_HandleDanoveOdpisy()
        {
            // Same sequence as the movements list, using the tax depreciation select and matrix.
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_Matrix callaza_loc_MatrixPUDO = (CALLAZA.Base.Form.CALLAZA_Matrix)base.CALLAZA_p_Matrixes[callaza_i_sMatrixPUDO];
                callaza_loc_MatrixPUDO.CALLAZA_m_Clear();
                base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_MatrixPUDO);

                base.CALLAZA_p_SboForm.Freeze(true);

                string vlastnyDotaz = this.callaza_i_sDM_SelectDanoveOdpisy;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                callaza_loc_MatrixPUDO.CALLAZA_m_SetMatrixFromDataSupply(vlastnyDotaz);
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns(callaza_i_sMatrixPUDO, base.CALLAZA_p_Matrixes, ref callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);

                callaza_loc_MatrixPUDO.CALLAZA_m_SelectionModeAuto();
                callaza_loc_MatrixPUDO.CALLAZA_m_Update();
                base.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        // Uctovne odpisy
        private void CALLAZA_m_HandleUctovneOdpisy()
        {
            // Same sequence, using the accounting depreciation select and matrix.
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_Matrix callaza_loc_MatrixPUUO = (CALLAZA.Base.Form.CALLAZA_Matrix)base.CALLAZA_p_Matrixes[callaza_i_sMatrixPUUO];
                callaza_loc_MatrixPUUO.CALLAZA_m_Clear();
                base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_MatrixPUUO);

                base.CALLAZA_p_SboForm.Freeze(true);

                string vlastnyDotaz = this.callaza_i_sDM_SelectUctovneOdpisy;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                callaza_loc_MatrixPUUO.CALLAZA_m_SetMatrixFromDataSupply(vlastnyDotaz);

                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns(callaza_i_sMatrixPUUO, base.CALLAZA_p_Matrixes, ref callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);

                callaza_loc_MatrixPUUO.CALLAZA_m_SelectionModeAuto();
                callaza_loc_MatrixPUUO.CALLAZA_m_Update();
                base.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        // Doklady
        private void CALLAZA_m_HandleDoklady()
        {
            // Same sequence, using the documents select and CALLAZA_MDOK.
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_Matrix callaza_loc_MatrixDok = (CALLAZA.Base.Form.CALLAZA_Matrix)base.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                callaza_loc_MatrixDok.CALLAZA_m_Clear();
                base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_MatrixDok);

                base.CALLAZA_p_SboForm.Freeze(true);

                string vlastnyDotaz = this.callaza_i_sDM_SelectDoklady;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                callaza_loc_MatrixDok.CALLAZA_m_SetMatrixFromDataSupply(vlastnyDotaz);
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", base.CALLAZA_p_Matrixes, ref callaza_i_aCols, this.callaza_i_iAccuracy, this.callaza_i_bDisplayCurrencyontheRight);

                callaza_loc_MatrixDok.CALLAZA_m_SelectionModeAuto();
                callaza_loc_MatrixDok.CALLAZA_m_Update();
                base.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Opens the movement form matching the period combo once the card is saved and
        /// CALLAZA_m_PovolitTechnickeZhodnotenie allows it. Codes other than "T", "I", "D", "N" and
        /// "A" open nothing and show nothing.
        /// </summary>
        private void CALLAZA_m_PridajTechnickeZhodnotenie()
        {
            string callaza_loc_erromsg = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_loc_erromsg))
            {
                if (this.CALLAZA_m_PovolitTechnickeZhodnotenie(out callaza_loc_erromsg))
                {
                    // The flag, card ID and inventory number are set before the form opens,
                    // because that form reads them while it loads.
                    callaza_i_bPressed_Pridaj = true;
                    callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                    string typPohybu = base.CALLAZA_p_Items["CALLAZA_COO"].CALLAZA_p_Value;
                    switch (typPohybu)
                    {
                        case "T":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMT", this);
                            break;
                        case "I":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMI", this);
                            break;
                        case "D":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMD", this);
                            break;
                        case "N":
                            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMN", this);
                            break;
						case "A":
							this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMDDO", this);
							break;
                        default:
                            break;
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_erromsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_erromsg);
            }
        }

        /// <summary>
        /// Decides whether item "6" may add a movement and returns the localized reason when it may
        /// not.
        /// </summary>
        private bool CALLAZA_m_PovolitTechnickeZhodnotenie(out string callaza_a_sErrorMessage)	// S01 Karta majetku Kontrola k povoleniu Tlacidla Pridaj
        {
            bool callaza_loc_povol = false;
            callaza_a_sErrorMessage = "";
            string vlastnyDotaz;

            #region Kontroly
            // All five queries take the card key. Which of them run depends on the results of the
            // earlier ones.
            vlastnyDotaz = this.callaza_i_sDM_SelectExistObstaranieZaradenie;
            vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            string vlastnyDotazExistVyradenie = this.callaza_i_sDM_SelectExistVyradenie;
            vlastnyDotazExistVyradenie = vlastnyDotazExistVyradenie.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            string vlastnyDotazZauctovaneZaradenie = this.callaza_i_sDM_SelectZauctovaneZaradenie;
            vlastnyDotazZauctovaneZaradenie = vlastnyDotazZauctovaneZaradenie.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            string vlastnyDotazTechZhodUzavretyRok = this.callaza_i_sDM_SelectTechZhodUzavretyRok;		// O99
            vlastnyDotazTechZhodUzavretyRok = vlastnyDotazTechZhodUzavretyRok.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);		// O99

            string vlastnyDotazPrerusOdpisyNo = this.callaza_i_sDM_SelectPrerusOdpisyNo;		// O99
            vlastnyDotazPrerusOdpisyNo = vlastnyDotazPrerusOdpisyNo.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

            // The first select gives "0", "1" or "2". Only "2" continues. "0" and "1" each add
            // their own message and stop.
            CALLAZA_DataSupply valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
            if (valvatorDS.CALLAZA_p_Rows.Count > 0)
            {
                string callaza_loc_hodnota = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                if (callaza_loc_hodnota == "0")
                {
                    callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_01");
                }
                else if (callaza_loc_hodnota == "1")
                {
                    callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_02");
                }
                else if (callaza_loc_hodnota == "2")
                {
                    // With "2", the discard check follows: "1" blocks with message _03 and "0"
                    // goes on to the posted-placement check.
                    valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotazExistVyradenie);
                    if (valvatorDS.CALLAZA_p_Rows.Count > 0)
                    {
                        string valvatorDS_Val = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                        if (valvatorDS_Val == "1")
                        {
                            callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_03");
                        }
                        else if (valvatorDS_Val == "0")
                        {
                            // Posted placement "0" blocks with _04. "1" goes on to checks that
                            // depend on the combo CALLAZA_COO.
                            valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotazZauctovaneZaradenie);

                            if (valvatorDS.CALLAZA_p_Rows.Count > 0)
                            {
                                valvatorDS_Val = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                                if (valvatorDS_Val == "0")
                                {
                                    callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_04");
                                }
                                else if (valvatorDS_Val == "1")
                                {
                                    // Combo value "N" takes the branch near the end that only
                                    // checks interrupted depreciation. Every other value runs the
                                    // closed-year select.
                                    if (base.CALLAZA_p_Items["CALLAZA_COO"].CALLAZA_p_Value != "N")		// O99
                                    {
                                        valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotazTechZhodUzavretyRok);		// O99
                                        if (valvatorDS.CALLAZA_p_Rows.Count > 0)		// O99
                                        {
                                            string tmpKontrola;
                                            // For combo values other than "A": a non-zero
                                            // PocetDanovychZnizeni blocks with _15, a non-zero
                                            // Pocet allows, and a zero or empty Pocet leads to the
                                            // method and residual-value checks.
                                            if (base.CALLAZA_p_Items["CALLAZA_COO"].CALLAZA_p_Value != "A")		// O2010
                                            {
                                                tmpKontrola = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetDanovychZnizeni"].CALLAZA_p_Value;
                                                if (tmpKontrola != "0")
                                                {
                                                    callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_15");
                                                }
                                                else
                                                {
                                                    tmpKontrola = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Pocet"].CALLAZA_p_Value;
                                                    if (tmpKontrola == "0" || tmpKontrola == "")
                                                    {
                                                        // With CALLAZA_CUP "5" the zero-count case is
                                                        // allowed at once. Otherwise the residual accounting
                                                        // value decides.
                                                        if (base.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value != "5")
                                                        {
                                                            // Residual value 0 allows only combo "T" and blocks
                                                            // the others with _10. A non-zero residual value
                                                            // blocks with _05. For example combo "I", count "0",
                                                            // CALLAZA_CUP "1" and residual "250" gives _05.
                                                            if (this.CALLAZA_m_ParseDecimal(valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ZostCenaUct"].CALLAZA_p_Value) == 0)
                                                            {
                                                                // Zostatkova uctovna cena karty majetku je 0
                                                                switch (base.CALLAZA_p_Items["CALLAZA_COO"].CALLAZA_p_Value)
                                                                {
                                                                    case "T":	// O05
                                                                        callaza_loc_povol = true;
                                                                        break;
                                                                    default:
                                                                        callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_10");
                                                                        break;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_05");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            callaza_loc_povol = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        callaza_loc_povol = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Combo "A" needs method R, A, B or E in
                                                // CALLAZA_COM. Any other method blocks with _16.
                                                if ((base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "R") || (base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "A") || (base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "B") || (base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value == "E"))
                                                {
                                                    // O2010 - Odpisovanie je prerusene
                                                    if (base.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "2")
                                                    {
                                                        callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPDM", "CALLAZA_m_PovolitTechnickeZhodnotenie_11");
                                                    }
                                                    else
                                                    {
                                                        // Then CALLAZA_CUP "2" blocks with _11, no tax
                                                        // depreciation gives _12, no unposted tax
                                                        // depreciation gives _13 and a non-zero reduction
                                                        // count gives _14. Only when none of these apply is
                                                        // it allowed.
                                                        tmpKontrola = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetDanovychOdpisov"].CALLAZA_p_Value;
                                                        if (tmpKontrola == "0" || tmpKontrola == "")
                                                        {
                                                            callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_12");
                                                        }
                                                        else
                                                        {
                                                            tmpKontrola = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetDanovychOdpisovNezauct"].CALLAZA_p_Value;
                                                            if (tmpKontrola == "0" || tmpKontrola == "")
                                                            {
                                                                callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_13");
                                                            }
                                                            else
                                                            {
                                                                tmpKontrola = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetDanovychZnizeni"].CALLAZA_p_Value;
                                                                if (tmpKontrola != "0")
                                                                {
                                                                    callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_14");
                                                                }
                                                                else
                                                                {
                                                                    callaza_loc_povol = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPDM", "CALLAZA_m_PovolitTechnickeZhodnotenie_16");
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Ukoncenie tvorby odpisov
                                        valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotazPrerusOdpisyNo);
                                        // Combo "N": a first value of "1" from the
                                        // interrupted-depreciation select blocks with _06, and any
                                        // other value allows.
                                        if (valvatorDS.CALLAZA_p_Rows.Count > 0)
                                        {
                                            if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                                            {
                                                callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_06");
                                            }
                                            else
                                            {
                                                callaza_loc_povol = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // At most one reason is added on each path. It gets the common heading _07 only when
            // there is a reason.
            if (callaza_a_sErrorMessage != "")
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_07") + callaza_a_sErrorMessage;
            }

            // valvatorDS holds whichever data supply was fetched last.
            valvatorDS.Dispose();
            #endregion

            // False together with an empty message happens when a select returns no rows or a
            // value outside the ones tested.
            return callaza_loc_povol;
        }

        private void CALLAZA_m_AktivujObstaranie()
        {
            // Opens the acquisition form only when the card is saved, has a header and has no
            // acquisition yet. Each failing gate shows its own message.
            string callaza_loc_sErrorMsg = "";
            if (this.CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMsg))
            {
                if (this.CALLAZA_m_ExistHeader(out callaza_loc_sErrorMsg))
                {
                    if (!this.CALLAZA_m_ExistPohybObstaranie())
                    {
                        // The acquisition form reads the flag, card ID and inventory number while
                        // it opens, so they are set just before CreateForm.
                        callaza_i_bPressed_AktivujPohybObstaranie = true;
                        callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                        callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMO", this);
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujObstaranie_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMsg);
            }
        }

        /// <summary>
        /// Opens the placement form when the card is saved, has an acquisition and has no placement
        /// yet. Public, so other forms can start the same flow.
        /// </summary>
        public void CALLAZA_m_AktivujZaradenie()
        {
            string callaza_loc_sErrorMsg = "";
            if (this.CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMsg))
            {
                if (this.CALLAZA_m_ExistPohybObstaranie())
                {
                    // The price is read but its return value is not used here.
                    this.CALLAZA_m_GetObstaravaciaCena();
                    if (!this.CALLAZA_m_ExistPohybZaradenie())
                    {
                        callaza_i_bPressed_AktivujPohybZaradenie = true;
                        callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                        // Card_generation_SPR.R03 Praca s DM klasicka
                        callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMZ", this);
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujZaradenie_01");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujZaradenie_03");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMsg);
            }
        }

        /// <summary>
        /// Opens the transfer form for the right-clicked movement. Cards whose center is
        /// proportional (PPR) may transfer only movements of types other than "Z" and "W".
        /// </summary>
        private void CALLAZA_m_AktivujPreradenie()
        {
            if (this.CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
            {
                callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                // Allowed when the center is not PPR, or when the type has neither "Z" nor "W".
                // For example a PPR card with type "Z": IndexOfAny gives 0, so both sides are
                // false and message _02 is shown.
                if (!this.CALLAZA_p_Bussiness.CALLAZA_m_StrediskoJePPR(callaza_i_sIDMajetok) || callaza_i_sTypPohybu.IndexOfAny(new char[] { 'Z', 'W' }) < 0)
                {
                    // Reads the movement ID from the row remembered at the right click, not from
                    // the current selection.
                    callaza_i_sIDPohyb = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_i_sboMatrixPOH, "PCol1", callaza_i_iMatrixRowPOH);
                    // Only a posted movement can be transferred. Otherwise _01 is shown with
                    // "%par1%" replaced by the row's PCol4 description.
                    if (this.CALLAZA_m_ExistZauctovanyPohyb(callaza_i_sIDPohyb))
                    {
                        // "Z", "T", "I", "D" and "W" all open the same transfer form. Other types
                        // open nothing even when posted.
                        switch (callaza_i_sTypPohybu)
                        {
                            case "Z":
                                callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMP", this);
                                break;
                            case "T":   // Zaciatocny stav
                            case "I":
                            case "D":
                            case "W":  // Oprava
                                callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMP", this);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujPreradenie_01");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_i_sboMatrixPOH, "PCol4", callaza_i_iMatrixRowPOH));
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujPreradenie_02");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        }

        private void CALLAZA_m_AktivujVyradenie()
        {
            // Opens the discard form only after these checks in order: saved card, acquisition,
            // placement, posted placement, and no discard yet. Each failing step has its own
            // message (_04, _03, _02, _01).
            string callaza_loc_sErrorMsg = "";
            if (this.CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMsg))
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
                                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMV", this);
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_01");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_02");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_03");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_04");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMsg);
            }
        }

        private void CALLAZA_m_HandleLinkVyrobcaDodavatel(string callaza_a_sItemUID)
        {
            // The current form is made the caller form before the system menu is activated, so the
            // opened form can refer back to it.
            base.CALLAZA_p_CallerForm = this;

            string linkToItemUID = base.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;
            callaza_i_sValueOfLinkedTo = base.CALLAZA_p_Items[linkToItemUID].CALLAZA_p_Value;
            // A system menu is activated, then the linked value is written into item "5" of the
            // form with type 134 and count 1, and that form's item "1" is clicked. This depends on
            // the menu opening that form at once.
            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("2561");
            this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(134, 1, "5", callaza_i_sValueOfLinkedTo);
            // Link z editu na Vyrobcu, Dodavatela
            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(134, 1).Items.Item("1").Click();
        }

        /// <summary>
        /// Stores the value of the linked field and opens the placement form, which reads it
        /// through CALLAZA_p_ValueOfLinkedTo.
        /// </summary>
        private void CALLAZA_m_HandleLinkUmiestnenie(string callaza_a_sItemUID)
        {
            string linkedToItemUID = base.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;
            callaza_i_sValueOfLinkedTo = base.CALLAZA_p_Items[linkedToItemUID].CALLAZA_p_Value;
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }

        /// <summary>
        /// Same as the placement link, for the responsible-person form.
        /// </summary>
        private void CALLAZA_m_HandleLinkZodpovednaOsoba(string callaza_a_sItemUID)
        {
            string linkedToItemUID = base.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;
            callaza_i_sValueOfLinkedTo = base.CALLAZA_p_Items[linkedToItemUID].CALLAZA_p_Value;
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }

        /// <summary>
        /// Opens the placement form without storing a linked value, so it sees the value left by
        /// any earlier link.
        /// </summary>
        private void CALLAZA_m_HandleUmiestnenie()
        {
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }

        private void CALLAZA_m_HandleZodpovednaOsoba()
        {
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }

        public void CALLAZA_m_ResetMatrixes()
        {
            // Clears the five list options, so the next click on one of them is a real change and
            // reloads its matrix.
            base.CALLAZA_p_Items["CALLAZA_OP"].CALLAZA_p_Value = "";
            base.CALLAZA_p_Items["CALLAZA_OPDO"].CALLAZA_p_Value = "";
            base.CALLAZA_p_Items["CALLAZA_OPUO"].CALLAZA_p_Value = "";
            base.CALLAZA_p_Items["CALLAZA_OD"].CALLAZA_p_Value = "";
            base.CALLAZA_p_Items["CALLAZA_OPR"].CALLAZA_p_Value = "";

            // Only the movements matrix is cleared here. The other matrices are cleared when their
            // tab is next opened.
            base.CALLAZA_p_Matrixes[callaza_i_sMatrixPOH].CALLAZA_m_Clear();
            base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_i_sMatrixPOH);
        }

        public void CALLAZA_m_RefreshForm()
        {
            // The data supply is refreshed from the database before the shown values are reloaded,
            // so changes made by procedures or reversals appear.
            this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

            this.CALLAZA_m_ResetMatrixes();

            this.CALLAZA_p_SboForm.Freeze(true);
            base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();

            // The derived displays are rebuilt after the values are reloaded, because each of them
            // reads the refreshed items.
            this.CALLAZA_m_PridajKodMenyItems();            //Evidencia viacerych mien - Doplnenie koduMeny pred sumu
            this.CALLAZA_m_HandleStrediska(false);
            this.CALLAZA_m_DobaOdpisovania();
            base.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (base.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "") ? true : false;
            base.CALLAZA_p_SboForm.Freeze(false);
            // The form is unfrozen before Update so the redraw shows the final values.
            base.CALLAZA_p_SboForm.Update();
        }

        private bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            bool callaza_loc_return = false;

            // An empty key means the card has not been created yet. The message is returned and
            // the caller decides how to show it.
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ExistPrimaryKey_01");
            }
            else
            {
                callaza_loc_return = true;
                callaza_a_sErrorMessage = "";
            }

            return callaza_loc_return;
        }

        // Stornovanie uctovneho alebo danoveho odpisu
        public void CALLAZA_m_HandleStornoOdpisu(string callaza_a_sItemUID, string callaza_a_sOdpisTyp, bool callaza_a_bPrepocetCien,
            string callaza_a_sDatumUctovania, int callaza_a_iSeries, bool callaza_a_bUctovat)
        {
            // Reverses one depreciation row: "D" only resets its flags, "U" posts a reversing
            // journal entry (callaza_a_bUctovat true) or, after confirmation, opens the reversal
            // dialog (false). An empty date takes the row's Col3 date. Series -1 takes the setting
            // and 0 keeps the default series.
            SAPbouiCOM.Matrix callaza_loc_sboMatrix = null;
            int callaza_loc_iMatrixRow = 0;

            // Cleared first, so CALLAZA_p_IDOdpis never shows a depreciation from an earlier call
            // that failed before reading the row.
            this.callaza_i_sIDOdpis = "";

            DateTime callaza_loc_dtDatumUctovania;
            string callaza_loc_sDatumUctovania;

            string callaza_loc_vlastnyDotaz = "";
            System.Data.DataTable callaza_loc_WorkDT = null;
            string callaza_loc_sPoznamka = "";

            CALLAZA_DataSupply valvatorDS = null;
            bool callaza_loc_bCostingCodeMD = false;
            bool callaza_loc_bCostingCodeDAL = false;
            bool callaza_loc_bProjectCodeMD = false;
            bool callaza_loc_bProjectCodeDAL = false;
            string callaza_loc_sInfo = "";
            int callaza_loc_iSeries = 0;

            try
            {
                #region Prejdenie na Uctovny odpis
                // Prefix, matrix and remembered row come from the matrix ID. An unknown ID leaves
                // row 0, which gives message _02.
                this.callaza_i_sPrefix = "";
                switch (callaza_a_sItemUID)
                {
                    case callaza_i_sMatrixPUDO:
                        callaza_loc_sboMatrix = this.callaza_i_sboMatrixPUDO;
                        callaza_loc_iMatrixRow = this.callaza_i_iMatrixRowPUDO;
                        this.callaza_i_sPrefix = "DO";
                        break;
                    case callaza_i_sMatrixPUUO:
                        callaza_loc_sboMatrix = this.callaza_i_sboMatrixPUUO;
                        callaza_loc_iMatrixRow = this.callaza_i_iMatrixRowPUUO;
                        this.callaza_i_sPrefix = "UO";
                        break;
                }
                
                // Row 0 means no row was remembered from a right click.
                if (callaza_loc_iMatrixRow > 0)
                {
                    // Kontrolka aby existoval odpis - nesmie byt prazdny
                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, this.callaza_i_sPrefix + "Col2", callaza_loc_iMatrixRow) != "")
                    {
                        // Only rows whose Col10 reads "true" in any case go on. Others get _08 for
                        // tax or _03 for accounting.
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, this.callaza_i_sPrefix + "Col10", callaza_loc_iMatrixRow).ToUpper() == "TRUE")
                        {
                            bool callaza_loc_storno = false;
                            switch (callaza_a_sOdpisTyp)
                            {
                                case "D":	// Danovy odpis
                                    // Tax reversal needs "0" from the later-depreciation select
                                    // and "1" from the date check. Otherwise _10 or _11 is shown.
                                    this.callaza_i_sIDOdpis = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, this.callaza_i_sPrefix + "Col1", callaza_loc_iMatrixRow);
                                    this.callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                    callaza_loc_vlastnyDotaz = this.callaza_i_sDM_SelectStornoDONasledujuce;
                                    callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
                                    callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter2", this.callaza_i_sIDOdpis);

                                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_vlastnyDotaz) == "0")
                                    {
                                        callaza_loc_vlastnyDotaz = this.callaza_i_sDM_SelectStornoDODatumOverenie;
                                        callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
                                        callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter2", this.callaza_i_sIDOdpis);

                                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_vlastnyDotaz) == "1")
                                        {
                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_01");
                                            // Ask OK/Cancel. Cancel breaks out of the switch with
                                            // nothing changed, and the matrix selection below is
                                            // still cleared.
                                            callaza_loc_storno = (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel) == 1);
											if (!callaza_loc_storno)
											{
												break;
											} 

                                            // The flag reset and the optional price recount run in
                                            // one transaction. An exception rolls it back in the
                                            // catch block.
                                            this.CALLAZA_p_SboCompany.StartTransaction();
                                            this.CALLAZA_m_NastavPriznakNEZauctovane(this.callaza_i_sIDMajetok, this.callaza_i_sIDOdpis, callaza_a_sOdpisTyp);
                                            if (callaza_a_bPrepocetCien)
                                            {
                                                this.CALLAZA_m_PrepocetCien(this.callaza_i_sIDMajetok);
                                            }
                                            CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_07");
                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                            // The form is reloaded so the depreciation rows show
                                            // their new state.
                                            this.CALLAZA_m_RefreshForm();
                                        }
                                        else
                                        {
                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_11");
                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                        }
                                    }
                                    else
                                    {
                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_10");
                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                    }

                                    break;
                                case "U":	// Uctovny odpis
                                    // Accounting reversal is refused when multi-currency is on and
                                    // editing in the system currency is blocked.
                                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                                    {
                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_12"));
                                        break;
                                    }

                                    this.callaza_i_sIDOdpis = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, this.callaza_i_sPrefix + "Col1", callaza_loc_iMatrixRow);
                                    this.callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                    // The posting date comes from the row's Col3 date, converted
                                    // to SQL form, when no date is passed. A date from the
                                    // reversal dialog is used as given. Both are parsed into the
                                    // DateTime used for the entry.
                                    if (callaza_a_sDatumUctovania == "")
                                    {
                                        callaza_loc_sDatumUctovania = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, this.callaza_i_sPrefix + "Col3", callaza_loc_iMatrixRow), "", this.CALLAZA_p_SboCompany);
                                        callaza_loc_dtDatumUctovania = this.CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(callaza_loc_sDatumUctovania));
                                    }
                                    else
                                    {
                                        callaza_loc_sDatumUctovania = callaza_a_sDatumUctovania;
                                        callaza_loc_dtDatumUctovania = this.CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(callaza_loc_sDatumUctovania));
                                    }

                                    // The same two checks as for tax: no later depreciation ("0")
                                    // and a date check passing ("1"). Otherwise _04 or _05 is
                                    // shown.
                                    callaza_loc_vlastnyDotaz = this.callaza_i_sDM_SelectStornoUONasledujuce;
                                    callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
                                    callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter2", this.callaza_i_sIDOdpis);

                                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_vlastnyDotaz) == "0")
                                    {
                                        callaza_loc_vlastnyDotaz = this.callaza_i_sDM_SelectStornoUODatumOverenie;
                                        callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
                                        callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter2", this.callaza_i_sIDOdpis);
                                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_vlastnyDotaz) == "1")
                                        {
                                            // Without journal-entry permission nothing happens and
                                            // no message is shown here.
                                            if (this.CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                            {
                                                // The question is asked only when not posting. With
                                                // posting, the earlier call has already been
                                                // confirmed.
                                                if (!callaza_a_bUctovat)
                                                {
                                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_01");
                                                    callaza_loc_storno = (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel) == 1);
                                                }
                                                else
                                                {
                                                    callaza_loc_storno = true;
                                                }

                                                // The non-short-circuit & evaluates both flags.
                                                // Posting needs confirmation and callaza_a_bUctovat,
                                                // and a confirmed call without posting opens the
                                                // dialog instead.
                                                if (callaza_loc_storno & callaza_a_bUctovat)
                                                {
                                                    callaza_loc_vlastnyDotaz = this.callaza_i_sDM_SelectStornoUOOdpisUcty;
                                                    callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
                                                    callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter2", this.callaza_i_sIDOdpis);
                                                    // The first row of this table holds the accounts
                                                    // (MD, DAL), amounts, cost-center and project codes
                                                    // and branch used by the journal entry.
                                                    callaza_loc_WorkDT = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_loc_vlastnyDotaz);

                                                    #region Parametre uctovania - default costovaci kod a projekt
                                                    // Posting settings: "Y" in CALLAZA_HSM, CALLAZA_HSD,
                                                    // CALLAZA_HPM and CALLAZA_HPD turns on center and
                                                    // project codes for each side. CALLAZA_ER1 becomes
                                                    // the reference. No rows leaves all four off and the
                                                    // series 0.
                                                    valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectParametreUctovania);
                                                    if (valvatorDS.CALLAZA_p_Rows.Count > 0)
                                                    {
                                                        if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSM"].CALLAZA_p_Value == "Y")
                                                        {
                                                            callaza_loc_bCostingCodeMD = true;
                                                        }

                                                        if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSD"].CALLAZA_p_Value == "Y")
                                                        {
                                                            callaza_loc_bCostingCodeDAL = true;
                                                        }

                                                        if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPM"].CALLAZA_p_Value == "Y")
                                                        {
                                                            callaza_loc_bProjectCodeMD = true;
                                                        }

                                                        if (valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPD"].CALLAZA_p_Value == "Y")
                                                        {
                                                            callaza_loc_bProjectCodeDAL = true;
                                                        }

                                                        callaza_loc_sInfo = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ER1"].CALLAZA_p_Value;

                                                        // -1 takes the series from the settings row. Any
                                                        // other value, including the dialog's choice, is
                                                        // used as given.
                                                        if (callaza_a_iSeries == -1)
                                                        {
                                                            callaza_loc_iSeries = this.CALLAZA_m_ParseInt(valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Seria"].CALLAZA_p_Value);
                                                        }
                                                        else
                                                        {
                                                            callaza_loc_iSeries = callaza_a_iSeries;
                                                        }
                                                    }
                                                    #endregion

                                                    #region O2010 - Rozpis odpisov pomerne uctovanie
                                                    // Reset for every call. The split is loaded only
                                                    // when UseMltDims is "N", proportional center
                                                    // posting is "Y" and the card's center is PPR.
                                                    this.callaza_i_bStrediskoJePPR = false;
                                                    this.callaza_i_dtOdpisPomerny = null;
                                                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims") == "N")
                                                    {
                                                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaUctovania("PomerneUctovanieSTR") == "Y")
                                                        {
                                                            this.callaza_i_bStrediskoJePPR = this.CALLAZA_p_Bussiness.CALLAZA_m_StrediskoJePPR(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                                                            if (this.callaza_i_bStrediskoJePPR)
                                                            {
                                                                string vlastnyDotazOdpisPomerny = this.callaza_i_sSelectOdpisPomerny;
                                                                // Three tokens are replaced: depreciation ID, card
                                                                // ID and the SQL posting date string.
                                                                vlastnyDotazOdpisPomerny = vlastnyDotazOdpisPomerny.Replace("callaza_IdOdpisu", this.callaza_i_sIDOdpis);
                                                                vlastnyDotazOdpisPomerny = vlastnyDotazOdpisPomerny.Replace("callaza_parameter", this.callaza_i_sIDMajetok);
                                                                vlastnyDotazOdpisPomerny = vlastnyDotazOdpisPomerny.Replace("callaza_DatumUctovania", callaza_loc_sDatumUctovania);
                                                                this.callaza_i_dtOdpisPomerny = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(vlastnyDotazOdpisPomerny);
                                                            }
                                                        }
                                                    }
                                                    #endregion

                                                    // The note is the inventory number, " - Storno: "
                                                    // and the row's Col5. The entry later cuts it to 50
                                                    // characters.
                                                    callaza_loc_sPoznamka = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value + " - Storno: " + this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_loc_sboMatrix, this.callaza_i_sPrefix + "Col5", callaza_loc_iMatrixRow);

                                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_06");
                                                    base.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_Warning);

                                                    // Journal entry, flag reset, recount and split
                                                    // delete run in one transaction, so a failure in any
                                                    // of them rolls back the posting too.
                                                    this.CALLAZA_p_SboCompany.StartTransaction();
                                                    this.CALLAZA_m_ZauctujJournalEntriesStorno(callaza_loc_bCostingCodeMD, callaza_loc_bCostingCodeDAL, callaza_loc_bProjectCodeMD, callaza_loc_bProjectCodeDAL,
                                                        callaza_loc_sInfo, callaza_loc_WorkDT.Rows[0], callaza_loc_dtDatumUctovania, callaza_loc_sPoznamka, callaza_loc_iSeries);
                                                    // The flag is reset after the entry is added, in the
                                                    // same transaction.
                                                    this.CALLAZA_m_NastavPriznakNEZauctovane(this.callaza_i_sIDMajetok, this.callaza_i_sIDOdpis, callaza_a_sOdpisTyp);
                                                    if (callaza_a_bPrepocetCien)
                                                    {
                                                        this.CALLAZA_m_PrepocetCien(this.callaza_i_sIDMajetok);
                                                    }
                                                    // Removes the stored split of this depreciation,
                                                    // built from callaza_i_sIDMajetok and
                                                    // callaza_i_sIDOdpis set above.
                                                    this.CALLAZA_m_DeleteRozpisUctovaniaNaStrediska();
                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

                                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_07");
                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                                    this.CALLAZA_m_RefreshForm();
                                                }
                                                else if (callaza_loc_storno)
                                                {
                                                    // Confirmed but not posting: the dialog collects
                                                    // date and series. The remembered row is kept for
                                                    // the next call.
                                                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDSTO", this, true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_05");
                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                        }
                                    }
                                    else
                                    {
                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_04");
                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                                    }
                                    break;
                            }   // End switch
                        }
                        else
                        {
                            switch (callaza_a_sOdpisTyp)
                            {
                                case "D":
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_08");
                                    break;
                                case "U":
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_03");
                                    break;
                            }
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_02");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_02");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
                #endregion
                // Tax selections always clear. The accounting selection clears only after posting,
                // so the dialog's later call still finds the remembered row.
                switch (callaza_a_sItemUID)
                {
                    case callaza_i_sMatrixPUDO:
                        this.callaza_i_sboMatrixPUDO.ClearSelections();
                        this.callaza_i_iMatrixRowPUDO = 0;
                        break;
                    case callaza_i_sMatrixPUUO:
                        if (callaza_a_bUctovat)
                        {
                            this.callaza_i_sboMatrixPUUO.ClearSelections();
                            this.callaza_i_iMatrixRowPUUO = 0;
                        }
                        break;
                }
            }
            catch (System.Exception exc)
            {
                // Any failure shows _09 with the exception text and rolls back an open
                // transaction, so flags and entries are never half written.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_09");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + exc.Message);

                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
            finally
            {
                // The settings data supply is disposed and the status bar cleared on every path.
                if (valvatorDS != null)
                {
                    valvatorDS.Dispose();
                }
				base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);
			}
        }

        /// <summary>
        /// Builds the reversing journal entry: debit lines on the MD account with negated amounts,
        /// then one credit line on DAL with the negated total. Header dates, series and project are
        /// set before it is added.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntriesStorno(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL,
            bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, DataRow callaza_a_drHodnoty,
            DateTime callaza_a_dtDatumUctovania, string callaza_a_sPoznamka, int callaza_a_iSeries)
        {
            string callaza_loc_Ref2 = "";
            // MD and DAL are account codes from the first row of the accounts select. Each line
            // names the other as contra account.
            string callaza_loc_sMD = callaza_a_drHodnoty["MD"].ToString();
            string callaza_loc_sDAL = callaza_a_drHodnoty["DAL"].ToString();
            string callaza_loc_sSuma = "";
            double callaza_loc_doubleSuma = 0.0;
            string callaza_loc_sSosuma = "";
            double callaza_loc_dblSoSuma = 0.0;
            string callaza_loc_sProjectCode = callaza_a_drHodnoty["ProjectCode"].ToString();

            // The entry is built in memory and added only at the end by
            // CALLAZA_m_JournalEntriesAdd.
            CALLAZA_JournalEntries valvatorJournalEntries = new CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);
            CALLAZA_JournalEntriesLine valvatorJournalEntriesLine = null;

            // Storno odpisu a rozpis odpisu na strediska
            if (this.callaza_i_bStrediskoJePPR & callaza_a_bCostingCodeMD)
            {
                // With a PPR center and center codes on the debit side, there is one debit line
                // per split row, each with its own center code STR and negated center amounts.
                foreach (DataRow drKodStredika in this.callaza_i_dtOdpisPomerny.Rows)
                {
                    // Amounts are negated, so a depreciation of 120.50 becomes a debit of -120.5.
                    // The system-currency amount is set only with multi-currency on.
                    callaza_loc_doubleSuma = -1.0 * this.CALLAZA_m_ParseDouble(drKodStredika["CiastkaOdpisu_STR"].ToString());
                    callaza_loc_dblSoSuma = -1.0 * this.CALLAZA_m_ParseDouble(drKodStredika["CiastkaOdpisuSM_STR"].ToString());

                    valvatorJournalEntriesLine = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                    valvatorJournalEntriesLine.CALLAZA_p_ShortName = callaza_loc_sMD;
                    valvatorJournalEntriesLine.CALLAZA_p_ContraAccount = callaza_loc_sDAL;
                    valvatorJournalEntriesLine.CALLAZA_p_Debit = callaza_loc_doubleSuma;
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        valvatorJournalEntriesLine.CALLAZA_p_DebitSys = callaza_loc_dblSoSuma;
                    }
                    // On the split lines only the first center code is set, from the split row.
                    string callaza_loc_SK = drKodStredika["STR"].ToString();
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode = callaza_loc_SK;
                    if (callaza_a_bProjectCodeMD)
                    {
                        valvatorJournalEntriesLine.CALLAZA_p_ProjectCode = callaza_loc_sProjectCode;
                    }
                    else
                    {
                        valvatorJournalEntriesLine.CALLAZA_p_ProjectCode = "";
                    }
                    valvatorJournalEntriesLine.CALLAZA_p_Reference1 = callaza_a_sRef1;
                    valvatorJournalEntriesLine.CALLAZA_p_Reference2 = callaza_loc_Ref2;
                    // Line memos hold at most 50 characters. A 62-character note keeps its first
                    // 50.
                    valvatorJournalEntriesLine.CALLAZA_p_LineMemo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);

                    // The branch ID comes from the BPL column and is set only when branches are
                    // on.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        valvatorJournalEntriesLine.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(callaza_a_drHodnoty["BPL"].ToString());
                    }
                    //Vlozenie riadku
                    valvatorJournalEntries.CALLAZA_m_JournalEntriesLineAdd(valvatorJournalEntriesLine);
                }
                // The credit side always uses the total Suma, so it balances the split debit lines
                // only when they add up to that total.
                callaza_loc_sSuma = callaza_a_drHodnoty["Suma"].ToString();
                callaza_loc_doubleSuma = -1.0 * this.CALLAZA_m_ParseDouble(callaza_loc_sSuma);
                callaza_loc_sSosuma = callaza_a_drHodnoty["SumaSM"].ToString();
                callaza_loc_dblSoSuma = -1.0 * this.CALLAZA_m_ParseDouble(callaza_loc_sSosuma);
            }
            else
            {
                // Without a split there is one debit line with the negated total and all five
                // center codes, or empty codes when debit codes are off.
                callaza_loc_sSuma = callaza_a_drHodnoty["Suma"].ToString();
                callaza_loc_doubleSuma = -1.0 * this.CALLAZA_m_ParseDouble(callaza_loc_sSuma);
                callaza_loc_sSosuma = callaza_a_drHodnoty["SumaSM"].ToString();
                callaza_loc_dblSoSuma = -1.0 * this.CALLAZA_m_ParseDouble(callaza_loc_sSosuma);

                valvatorJournalEntriesLine = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                valvatorJournalEntriesLine.CALLAZA_p_ShortName = callaza_loc_sMD;
                valvatorJournalEntriesLine.CALLAZA_p_ContraAccount = callaza_loc_sDAL;
                valvatorJournalEntriesLine.CALLAZA_p_Debit = callaza_loc_doubleSuma;
                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    valvatorJournalEntriesLine.CALLAZA_p_DebitSys = callaza_loc_dblSoSuma;
                }
                if (callaza_a_bCostingCodeMD)
                {
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode = callaza_a_drHodnoty["CostingCode"].ToString();
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode2 = callaza_a_drHodnoty["CostingCode2"].ToString();
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode3 = callaza_a_drHodnoty["CostingCode3"].ToString();
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode4 = callaza_a_drHodnoty["CostingCode4"].ToString();
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode5 = callaza_a_drHodnoty["CostingCode5"].ToString();
                }
                else
                {
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode = "";
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode2 = "";
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode3 = "";
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode4 = "";
                    valvatorJournalEntriesLine.CALLAZA_p_CostingCode5 = "";
                }
                if (callaza_a_bProjectCodeMD)
                {
                    valvatorJournalEntriesLine.CALLAZA_p_ProjectCode = callaza_loc_sProjectCode;
                }
                else
                {
                    valvatorJournalEntriesLine.CALLAZA_p_ProjectCode = "";
                }
                valvatorJournalEntriesLine.CALLAZA_p_Reference1 = callaza_a_sRef1;
                valvatorJournalEntriesLine.CALLAZA_p_Reference2 = callaza_loc_Ref2;
                valvatorJournalEntriesLine.CALLAZA_p_LineMemo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);

                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    valvatorJournalEntriesLine.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(callaza_a_drHodnoty["BPL"].ToString());
                }

                //Vlozenie riadku
                valvatorJournalEntries.CALLAZA_m_JournalEntriesLineAdd(valvatorJournalEntriesLine);
            }

            // Protiuctovanie
            valvatorJournalEntriesLine = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
            // The credit line swaps the accounts, and its amount is the same negated total as the
            // debit side.
            valvatorJournalEntriesLine.CALLAZA_p_ShortName = callaza_loc_sDAL;
            valvatorJournalEntriesLine.CALLAZA_p_ContraAccount = callaza_loc_sMD;
            valvatorJournalEntriesLine.CALLAZA_p_Credit = callaza_loc_doubleSuma;
            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                valvatorJournalEntriesLine.CALLAZA_p_CreditSys = callaza_loc_dblSoSuma;
            }
            // Credit center and project codes follow the DAL-side settings, separately from the
            // debit side.
            if (callaza_a_bCostingCodeDAL)
            {
                valvatorJournalEntriesLine.CALLAZA_p_CostingCode = callaza_a_drHodnoty["CostingCode"].ToString();
                valvatorJournalEntriesLine.CALLAZA_p_CostingCode2 = callaza_a_drHodnoty["CostingCode2"].ToString();
                valvatorJournalEntriesLine.CALLAZA_p_CostingCode3 = callaza_a_drHodnoty["CostingCode3"].ToString();
                valvatorJournalEntriesLine.CALLAZA_p_CostingCode4 = callaza_a_drHodnoty["CostingCode4"].ToString();
                valvatorJournalEntriesLine.CALLAZA_p_CostingCode5 = callaza_a_drHodnoty["CostingCode5"].ToString();
            }
            else
            {
                valvatorJournalEntriesLine.CALLAZA_p_CostingCode = "";
                valvatorJournalEntriesLine.CALLAZA_p_CostingCode2 = "";
                valvatorJournalEntriesLine.CALLAZA_p_CostingCode3 = "";
                valvatorJournalEntriesLine.CALLAZA_p_CostingCode4 = "";
                valvatorJournalEntriesLine.CALLAZA_p_CostingCode5 = "";
            }
            if (callaza_a_bProjectCodeDAL)
            {
                valvatorJournalEntriesLine.CALLAZA_p_ProjectCode = callaza_loc_sProjectCode;
            }
            else
            {
                valvatorJournalEntriesLine.CALLAZA_p_ProjectCode = "";
            }
            valvatorJournalEntriesLine.CALLAZA_p_Reference1 = callaza_a_sRef1;
            valvatorJournalEntriesLine.CALLAZA_p_Reference2 = callaza_loc_Ref2;
            valvatorJournalEntriesLine.CALLAZA_p_LineMemo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);
            if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
            {
                valvatorJournalEntriesLine.CALLAZA_p_BPLID = this.CALLAZA_m_ParseInt(callaza_a_drHodnoty["BPL"].ToString());
            }

            //Vlozenie riadku
            valvatorJournalEntries.CALLAZA_m_JournalEntriesLineAdd(valvatorJournalEntriesLine);

            //Vlozenie hlavicky
            valvatorJournalEntries.CALLAZA_p_ReferenceDate = callaza_a_dtDatumUctovania;
            // Tax date equals the posting date.
            valvatorJournalEntries.CALLAZA_p_TaxDate = valvatorJournalEntries.CALLAZA_p_ReferenceDate;

            // Series 0 leaves the entry's default series.
            if (callaza_a_iSeries != 0)
            {
                valvatorJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
            }

            valvatorJournalEntries.CALLAZA_p_Reference2 = callaza_loc_Ref2;
            // The header project is set when either side uses project codes.
            if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
            {
                valvatorJournalEntries.CALLAZA_p_ProjectCode = callaza_loc_sProjectCode;
            }
            else
            {
                valvatorJournalEntries.CALLAZA_p_ProjectCode = "";
            }

            valvatorJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
            valvatorJournalEntries.CALLAZA_p_Memo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);

            // Adds the entry. This runs inside the caller's transaction, so a failure here is
            // rolled back there.
            valvatorJournalEntries.CALLAZA_m_JournalEntriesAdd(valvatorJournalEntries);
        }

        /// <summary>
        /// Runs the reset query for the given type with card and depreciation IDs. Types other than
        /// "U" and "D" leave the query empty.
        /// </summary>
        private void CALLAZA_m_NastavPriznakNEZauctovane(string callaza_a_sMajetokID, string callaza_a_sOdpisID, string callaza_a_sOdpisTyp)
        {
            string vlastnyDotaz = "";
            try
            {
                switch (callaza_a_sOdpisTyp)
                {
                    case "U":	// Uctovny
                        vlastnyDotaz = this.callaza_i_sDM_SelectStornoUONastavNezauctovane;
                        vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter1", callaza_a_sMajetokID);
                        vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter2", callaza_a_sOdpisID);
                        break;
                    case "D":	// Danovy
                        vlastnyDotaz = this.callaza_i_sDM_SelectStornoDONastavNezauctovane;
                        vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter1", callaza_a_sMajetokID);
                        vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter2", callaza_a_sOdpisID);
                        break;
                }

                // The reset statement runs through the data-supply call. The returned object is
                // not used.
                CALLAZA_DataSupply valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
            }
            catch (System.Exception exc)
            {
                throw (exc);
            }
        }

        /// <summary>
        /// Decides whether a partial discard may be added and returns the localized reason when it
        /// may not. The first three steps match CALLAZA_m_PovolitTechnickeZhodnotenie.
        /// </summary>
        private bool CALLAZA_m_PovolitCiastocneVyradenie(out string callaza_a_sErrorMessage)	// S01 Karta majetku Kontrola k povoleniu Tlacidla Pridaj
        {
            bool callaza_loc_povol = false;
            callaza_a_sErrorMessage = "";
            string vlastnyDotaz;

            #region Kontroly
            vlastnyDotaz = this.callaza_i_sDM_SelectExistObstaranieZaradenie;
            vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            string vlastnyDotazExistVyradenie = this.callaza_i_sDM_SelectExistVyradenie;
            vlastnyDotazExistVyradenie = vlastnyDotazExistVyradenie.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            string vlastnyDotazZauctovaneZaradenie = this.callaza_i_sDM_SelectZauctovaneZaradenie;
            vlastnyDotazZauctovaneZaradenie = vlastnyDotazZauctovaneZaradenie.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            string vlastnyDotazTechZhodUzavretyRok = this.callaza_i_sDM_SelectTechZhodUzavretyRok;
            vlastnyDotazTechZhodUzavretyRok = vlastnyDotazTechZhodUzavretyRok.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

            // "0" gives _01 and "1" gives _02. "2" goes on to the discard and posted-placement
            // checks, which give _03 and _04.
            CALLAZA_DataSupply valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotaz);
            if (valvatorDS.CALLAZA_p_Rows.Count > 0)
            {
                string callaza_loc_hodnota = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

                if (callaza_loc_hodnota == "0")
                {
                    callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_01");
                }
                else if (callaza_loc_hodnota == "1")
                {
                    callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_02");
                }
                else if (callaza_loc_hodnota == "2")
                {
                    valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotazExistVyradenie);
                    if (valvatorDS.CALLAZA_p_Rows.Count > 0)
                    {
                        string valvatorDS_Val = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                        if (valvatorDS_Val == "1")
                        {
                            callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_03");
                        }
                        else if (valvatorDS_Val == "0")
                        {
                            valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(vlastnyDotazZauctovaneZaradenie);

                            if (valvatorDS.CALLAZA_p_Rows.Count > 0)
                            {
                                valvatorDS_Val = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                                if (valvatorDS_Val == "0")
                                {
                                    callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_04");
                                }
                                else if (valvatorDS_Val == "1")
                                {
                                    // A posted placement is refused only when CALLAZA_EZCM is
                                    // non-zero and CALLAZA_CUP is "2". For example EZCM "0"
                                    // allows, and EZCM "15.00" with CALLAZA_CUP "2" gives _05.
                                    if (this.CALLAZA_m_ParseDecimal(base.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted) != 0 && base.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "2")
                                    {
                                        callaza_a_sErrorMessage += CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPDM", "CALLAZA_m_PovolitCiastocneVyradenie_05");
                                    }
                                    else
                                    {
                                        callaza_loc_povol = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The heading _07 is added in front only when a reason was found.
            if (callaza_a_sErrorMessage != "")
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_07") + callaza_a_sErrorMessage;
            }

            valvatorDS.Dispose();

            #endregion

            return callaza_loc_povol;
        }

        private void CALLAZA_m_PridajCiastocneVyradenie()	// S01 Karta majetku - kontrola a skok na pohyb Cast.vyrad
        {
            // Opens the partial discard form once the card is saved and the check above allows it.
            string callaza_loc_erromsg = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_loc_erromsg))
            {
                if (this.CALLAZA_m_PovolitCiastocneVyradenie(out callaza_loc_erromsg))
                {
                    // Flag, card ID and inventory number are set before the form opens.
                    callaza_i_bPressed_PridajPohybCiastocneVyradenie = true;
                    this.callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    // Card_generation_SPR.R03 Praca s DM klasicka
                    callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMCV", this);
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_erromsg);
                }
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_erromsg);
            }
        }

        public void CALLAZA_m_PridajKodMenyItems()
        {
            // Fills every display item of callaza_i_aItems with the rounded amount of its source
            // item plus a currency code.
            try
            {
                //Evidencia viacerych mien - Doplnenie koduMeny pred sumu
                string callaza_loc_priceFormated;

                // The card currency comes from CALLAZA_EMENA, so it must be loaded before this
                // runs.
                string callaza_loc_skCurrency = base.CALLAZA_p_Items["CALLAZA_EMENA"].CALLAZA_p_Value;
                string callaza_loc_currentCurrency = "";

                for (int i = 0; i < callaza_i_aItems.Length / 3; i++)
                {
                    // Rounds to the cached accuracy and pads the decimals, then applies thousands
                    // separators. With accuracy 2, "1234.5" becomes "1234.50" before the
                    // separators are added.
                    callaza_loc_priceFormated = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliADoplnDesatinneMiesta(base.CALLAZA_p_Items[callaza_i_aItems[i, 0]].CALLAZA_p_ValueConverted, this.callaza_i_iAccuracy);
                    callaza_loc_priceFormated = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov(callaza_loc_priceFormated);

                    // "F" rows use the card's own currency from CALLAZA_EMENA, "S" rows the system
                    // currency.
                    switch (callaza_i_aItems[i, 2])
                    {
                        case "F":
                            callaza_loc_currentCurrency = callaza_loc_skCurrency;
                            break;

                        case "S":
                            callaza_loc_currentCurrency = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                            break;
                    };
                    // With the code on the right, "1234.50" and EUR give "1234.50 EUR". Otherwise
                    // they give "EUR 1234.50".
                    if (this.callaza_i_bDisplayCurrencyontheRight)
                    {
                        callaza_loc_priceFormated = callaza_loc_priceFormated + " " + callaza_loc_currentCurrency;
                    }
                    else
                    {
                        callaza_loc_priceFormated = callaza_loc_currentCurrency + " " + callaza_loc_priceFormated;
                    }

                    // The display item gets text, not a number, so it is for display only.
                    base.CALLAZA_p_Items[callaza_i_aItems[i, 1]].CALLAZA_p_Value = callaza_loc_priceFormated;
                }
            }
            catch (System.Exception exc)
            {
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_PridajKodMenyItems:: " + exc.Message));
            }
        }

        // S020-Nastavenie CFL pre stredisko

        private void CALLAZA_m_HandleStredisko(bool callaza_a_Active)
        {
            // Enables the field before setting its chooser, so the chooser can be used even if the
            // field was disabled.
            try
            {
                // The chooser on CALLAZA_EKST lists object 62 by OcrCode. When active, only
                // centers with Active = "Y" are listed. Otherwise every center with a non-empty
                // code is listed.
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);
                if (callaza_a_Active)
                {
                    this.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_EQUAL,
                        "Active", "Y");
                }
                else
                {
                    this.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_NOT_EQUAL,
                        "OcrCode", "");
                }
            }
            catch (System.Exception exc)
            {
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + exc.Message));
            }
        }

        // Multi (rozdelenie) strediska
        public void CALLAZA_m_HandleStrediska(bool callaza_a_sRozdelenie)
        {
            // true splits the ";"-separated text in CALLAZA_EKST across CALLAZA_EKST1,
            // CALLAZA_EKST2 and so on. false joins those fields back, separated by ";". Both loops
            // stop at the first missing numbered item.
            try
            {
                string tmpKod = "";
                // The counter is an sbyte, so at most 127 numbered fields can be handled.
                sbyte tmpOrder = 1;

                // Rozdelenie multi editu
                if (callaza_a_sRozdelenie)
                {
                    tmpKod = base.CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value;
                    tmpOrder = 1;

                    // Split example: "A;B" with fields 1 to 3 gives "A", "B" and "". Fields beyond
                    // the codes are cleared.
                    while (base.CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + tmpOrder.ToString()))
                    {
                        // No ";" left means the rest of the text is the next code.
                        int tmpDlzka = tmpKod.IndexOf(";");
                        tmpDlzka = tmpDlzka < 0 ? tmpKod.Length : tmpDlzka;

                        base.CALLAZA_p_Items["CALLAZA_EKST" + tmpOrder.ToString()].CALLAZA_p_Value = tmpKod.Substring(0, tmpDlzka);
                        tmpKod = tmpKod.Remove(0, tmpDlzka);

                        // The separator is dropped only when text remains, so an empty rest stays
                        // empty.
                        if (tmpKod != "")
                        {
                            tmpKod = tmpKod.Remove(0, 1);
                        }
                        tmpOrder++;
                    }
                }
                // Spojenie multi riadkov do multi edit
                else
                {
                    tmpKod = "";
                    tmpOrder = 1;

                    // Join example: "A", "B" and "" give "A;B;;". The trailing ";" characters are
                    // then trimmed, giving "A;B".
                    while (base.CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + tmpOrder.ToString()))
                    {
                        tmpKod = tmpKod + base.CALLAZA_p_Items["CALLAZA_EKST" + tmpOrder.ToString()].CALLAZA_p_Value + ";";
                        tmpOrder++;
                    }
                    base.CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = tmpKod.TrimEnd(';');
                }
            }
            catch (System.Exception exc)
            {
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleStrediska:: " + exc.Message));
            }
        }

        // P025 Zoznam preradeni pohybu
        private void CALLAZA_m_ZoznamPreradeni()
        {
            // Opens the transfer list for the right-clicked movement. Movement ID, date, card ID
            // and inventory number are stored first for that form.
            if (this.CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
            {
                // ID and date come from the row remembered at the right click.
                callaza_i_sIDPohyb = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_i_sboMatrixPOH, "PCol1", callaza_i_iMatrixRowPOH);
                callaza_i_sDatumPohybu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_i_sboMatrixPOH, "PCol3", callaza_i_iMatrixRowPOH);
                callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                callaza_i_sInventarneCislo = base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPP", this);
            }
            else
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        }

        private void CALLAZA_m_DeleteRozpisUctovaniaNaStrediska()
        {
            // Errors are thrown again with the method name in front. The caller's catch then rolls
            // back the reversal transaction.
            try
            {
                string vlastnyDotaz = "";
                vlastnyDotaz = this.callaza_i_sDeleteRozpisUctovaniaNaStrediska;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_IdKarty", this.callaza_i_sIDMajetok);
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_IdOdpisu", this.callaza_i_sIDOdpis);
                // Runs as a command, inside the transaction that the reversal opened.
                this.CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(vlastnyDotaz);
            }
            catch (System.Exception exc)
            {
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteRozpisUctovaniaNaStrediska :: " + exc.Message));
            }
        }

        private void CALLAZA_m_HandleDodavatelVyrobca(string callaza_a_sItem)
        {
            try
            {
                // The partner chooser passes "CardType" and "S" with co_NOT_NULL as its condition
                // and returns CardCode.
                this.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, callaza_a_sItem, callaza_a_sItem, "2", "CardCode", BoConditionOperation.co_NOT_NULL, "CardType", "S");
            }
            catch (System.Exception exc)
            {
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleDodavatelVyrobca:: " + exc.Message));
            }
        }

        // Prilohy
        private void CALLAZA_m_HandlePrilohy()
        {
            // Same sequence as the other list tabs, using the attachments select and CALLAZA_MPR,
            // without currency columns.
            if (base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_Matrix callaza_loc_MatrixPU = (CALLAZA.Base.Form.CALLAZA_Matrix)base.CALLAZA_p_Matrixes["CALLAZA_MPR"];
                callaza_loc_MatrixPU.CALLAZA_m_Clear();
                base.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_MatrixPU);

                base.CALLAZA_p_SboForm.Freeze(true);

                string vlastnyDotaz = this.callaza_i_sSelectPrilohy;
                vlastnyDotaz = vlastnyDotaz.Replace("callaza_parameter", base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                callaza_loc_MatrixPU.CALLAZA_m_SetMatrixFromDataSupply(vlastnyDotaz);
                callaza_loc_MatrixPU.CALLAZA_m_SelectionModeAuto();
                callaza_loc_MatrixPU.CALLAZA_m_Update();

                base.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        private void CALLAZA_m_PridajPrilohu()
        {
            try
            {
                // The attachment form reads the card ID from CALLAZA_p_IDMajetok, so it is set
                // before the form opens.
                this.callaza_i_sIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPR", this);
            }
            catch (System.Exception exc)
            {
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_PridajPrilohu :: " + exc.Message));
            }
        }

        private void CALLAZA_m_OtvorPrilohu(int callaza_a_iRow)
        {
            // Opens the attachment file of the given row with a program chosen by its file type.
            try
            {
                CALLAZA_Matrix callaza_loc_MatrixPU = (CALLAZA.Base.Form.CALLAZA_Matrix)base.CALLAZA_p_Matrixes["CALLAZA_MPR"];
                // PRCol4 holds the full path and PRCol5 the type. The type is compared in upper
                // case, so "pdf" and "PDF" match.
                string callaza_loc_sFileNameWithFullPath = callaza_loc_MatrixPU.CALLAZA_m_GetCellValue("PRCol4", callaza_a_iRow);
                string callaza_loc_sFileType = callaza_loc_MatrixPU.CALLAZA_m_GetCellValue("PRCol5", callaza_a_iRow);

                switch (callaza_loc_sFileType.ToUpper())
                {
                    case "PDF":
                        try
                        {
                            // The path is quoted so paths with spaces reach the program as one
                            // argument. PDF tries a second program before showing a message.
                            Process.Start("AcroRd32.exe", "\"" + callaza_loc_sFileNameWithFullPath + "\"");
                        }
                        catch
                        {
                            try
                            {
                                Process.Start("Acrobat.exe", "\"" + callaza_loc_sFileNameWithFullPath + "\"");
                            }
                            catch
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_01");
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                        }
                        break;
                    case "XLS":
                    case "XLSX":
                        try
                        {
                            Process.Start("EXCEL.exe", "\"" + callaza_loc_sFileNameWithFullPath + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_02");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                    case "TXT":
                        try
                        {
                            Process.Start("notepad.exe", "\"" + callaza_loc_sFileNameWithFullPath + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_03");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                    case "JPG":
                    case "JPEG":
                    case "GIF":
                    case "BMP":
                    case "PNG":
                    case "TIF":
                        try
                        {
                            Process.Start("mspaint.exe", "\"" + callaza_loc_sFileNameWithFullPath + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_04");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                    case "DOC":
                    case "DOCX":
                        try
                        {
                            Process.Start("WINWORD.exe", "\"" + callaza_loc_sFileNameWithFullPath + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_05");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                    // Unknown types show message _06 and start nothing.
                    default:
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_06");
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        break;
                }
            }
            catch (System.Exception exc)
            {
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_OtvorPrilohu:: " + exc.Message));
            }
        }

        //S1 Doba odpisovania
        public void CALLAZA_m_DobaOdpisovania()
        {
            // Sets the CALLAZA_LDOR marker only for state "SK". Other states leave it untouched.
            // Errors are shown, not thrown, so record movement still finishes.
            try
            {
                // The marker needs an inventory number. An "SK" card without one gets an empty
                // marker.
                if ((callaza_i_sKodStatu == "SK") && (base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value != ""))
                {
                    string callaza_loc_Skupina = "";
                    // The group and method are the two keys of the cached period table.
                    callaza_loc_Skupina = base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value;
                    string callaza_loc_Gen_Metoda = base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value;

                    // Method "C" shows "?" only when CALLAZA_CDRM is "1". Otherwise the marker
                    // keeps its earlier caption.
                    if (callaza_loc_Gen_Metoda == "C")
                    {
                        if (base.CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_Value == "1")
                        {
                            ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Caption = "?";
                            ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Item.Description = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_02");
                        }
                    }
                    else if (callaza_loc_Skupina == "")
                    {
                        ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Caption = "";
                        ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Item.Description = "";
                    }
                    else
                    {
                        // Looks up the legal period for the method and group. If several rows
                        // match, the last one wins. No match shows "?", a value different from
                        // CALLAZA_EDOR shows "!", and a matching value clears the marker.
                        System.Data.DataRow[] callaza_loc_drVysledok = this.callaza_i_dtDobaOdpisovaniaRoky.Select("OdpisSposob='" + callaza_loc_Gen_Metoda
                            + "' AND OdpisSkupina='" + base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value + "'");
                        // Stays empty when no row matches, which gives the "?" marker below.
                        string callaza_loc_vyslednaDoba = "";
                        foreach (DataRow dr in callaza_loc_drVysledok)
                        {
                            callaza_loc_vyslednaDoba = dr["DobaOdpisovaniaR"].ToString();
                        }
                        if (callaza_loc_vyslednaDoba == "")
                        {
                            ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Caption = "?";
                            ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Item.Description = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_02");
                        }
                        else if (base.CALLAZA_p_Items["CALLAZA_EDOR"].CALLAZA_p_Value != callaza_loc_vyslednaDoba)
                        {
                            ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Caption = "!";
                            ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Item.Description = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_01");
                        }
                        else
                        {
                            ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Caption = "";
                            ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Item.Description = "";
                        }
                    }

                }
                else if (callaza_i_sKodStatu == "SK")
                {
                    ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Caption = "";
                    ((StaticText)base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboStaticText).Item.Description = "";
                }
            }
            catch (System.Exception exc)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_DobaOdpisovania():: " + exc.Message);
            }
        }
        
        #region Kopia karty majetku
        /// <summary>
        /// Creates a new card record and fills it with the shown card's values. With
        /// callaza_a_bKopia it also remembers the source card and its acquisition and placement
        /// movement IDs. Returns false only when the demo check refuses.
        /// </summary>
        private bool CALLAZA_m_DuplikaciaKopia(bool callaza_a_bKopia)
        {
            bool callaza_loc_return = false;
            String callaza_loc_PreUpozornenie = "";
            CALLAZA_DataSupply valvatorDS = null;
            try
            {
                // Freeze is released in the caller's finally block.
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, this.CALLAZA_p_Bussiness, out callaza_loc_PreUpozornenie))
                {
                    base.CALLAZA_p_SboForm.Freeze(true);
                    base.CALLAZA_p_SboForm.PaneLevel = 1;
                    base.CALLAZA_m_SwitchItemEnable("5", false);

                    // Kopia karty majetku
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", false);

                    base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);
                    // The source key is read before the items are cleared, because clearing also
                    // empties the primary-key item.
                    string callaza_loc_KopiaIDMajetok = base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    string callaza_loc_vlastnyDotaz = "";
                    // Only the copy button looks up the source movements. If the select returns no
                    // rows, both IDs are set to "".
                    if (callaza_a_bKopia) {
                        callaza_i_sKopiaIDMajetok = callaza_loc_KopiaIDMajetok;
                        callaza_loc_vlastnyDotaz = this.callaza_i_sSelectKopiaPohyby;
                        callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter1", callaza_i_sKopiaIDMajetok);
                        // The data supply is disposed in finally.
                        valvatorDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_vlastnyDotaz);
                        if (valvatorDS.CALLAZA_p_Rows.Count > 0) {
                            callaza_i_sKopiaIDPohybObstaranie = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["POHO"].CALLAZA_p_Value;
                            callaza_i_sKopiaIDPohybZaradenie = valvatorDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["POHZ"].CALLAZA_p_Value;
                        } else {
                            callaza_i_sKopiaIDPohybObstaranie = "";
                            callaza_i_sKopiaIDPohybZaradenie = "";
                        }
                    }

                    // Clears items and change flags, as the Add menu does, so only the new number
                    // and the additive values go into the establish call.
                    foreach (CALLAZA_Item clsItem in base.CALLAZA_p_Items)
                    {
                        clsItem.CALLAZA_p_Value = "";
                    }
                    base.CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();

                    this.CALLAZA_m_ResetMatrixes();

                    // Karta novej DM
                    string inventarneCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
                    // The new card gets its own inventory number. The source card's number is not
                    // copied.
                    base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = inventarneCislo;
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_PodporaCK)
                    {
                        base.CALLAZA_p_Items["CALLAZA_ECK"].CALLAZA_p_Value = inventarneCislo;
                    }
                    // Vlozenie typu DM
                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", this.callaza_i_sUserTableName, "U_CALLAZA_PEM", this.callaza_i_sMajetok_Flag);
                    // The copy starts as only established (status "0"), so closing without OK
                    // deletes it like any unconfirmed card.
                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", this.callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");

                    string id = "";
                    // Same establish call as the Add menu. It gives the new key through id.
                    CALLAZA_RecordResult recordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out id, base.CALLAZA_p_ItemsChanged, base.CALLAZA_p_AdditiveValues);
                    if (!recordResult.CALLAZA_p_IsError)
                    {
                        // The key is set before the refresh, so the data supply follows the new
                        // row.
                        base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = id;

                        base.CALLAZA_p_AdditiveValues.Clear();
                        base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                        // Nacitanie hodnot z kopirovanej karty
                        callaza_loc_vlastnyDotaz = this.callaza_i_sDM_SelectKartaMajetku.Replace("callaza_parameter1", "");
                        // callaza_parameter2 takes the source key. callaza_parameter1 and
                        // callaza_parameter3 are replaced the opposite way from the initial load.
                        callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter2", callaza_loc_KopiaIDMajetok);
                        callaza_loc_vlastnyDotaz = callaza_loc_vlastnyDotaz.Replace("callaza_parameter3", "--");
                        base.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_loc_vlastnyDotaz);
                        base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = id; // the select also returns the copied card's key

                        // Joins the numbered cost-center fields loaded from the source card into
                        // CALLAZA_EKST.
                        this.CALLAZA_m_HandleStrediska(false);

                        foreach (CALLAZA_Item clsItem in base.CALLAZA_p_Items)
                        {
                            // Every item mapped to the card table is marked changed except the key
                            // CALLAZA_EEM@ and CALLAZA_EIC, so the add-mode update writes all
                            // copied values.
                            if (clsItem.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableName) &&
                                (clsItem.CALLAZA_p_ItemUID != "CALLAZA_EEM@") && (clsItem.CALLAZA_p_ItemUID != "CALLAZA_EIC"))
                            {
                                clsItem.CALLAZA_p_ValueChanged = true;
                            }
                        }
                        // Add mode routes the OK button to CALLAZA_m_PridajKartuMajetku, which
                        // confirms the new card with status "1".
                        base.CALLAZA_m_ModeAdd();
                        // The first tab is shown after the switch to add mode.
                        base.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                    }
                    else
                    {
                        // On error the form keeps its cleared values, the message is shown, and
                        // the method still returns true.
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(recordResult.CALLAZA_p_ErrorDescription);
                    }
                    // The copy warning label is updated from the CALLAZA_EDVM value on the new
                    // card.
                    base.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = (base.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "") ? true : false;
                    callaza_loc_return = true;
                }
                else
                {
                    // A refused demo check enables the toolbar again without its second icon and
                    // returns false, which cancels the calling event.
                    callaza_loc_return = false;
                    base.CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    base.CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_PreUpozornenie);
                }
            }
            catch (System.Exception exc)
            {
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DuplikaciaKopia:: " + exc.Message));
            }
            finally
            {
                if (valvatorDS != null)
                {
                    valvatorDS.Dispose();
                }
            }
            return callaza_loc_return;
        }

        #endregion
        #endregion
        #endregion
    }
}
