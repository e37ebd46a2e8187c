/*
 * Drives one asset-disposal movement record in user table CALLAZA_MPOH for an asset card in
 * CALLAZA_MEM. It is opened from a parent form of type CALLAZA_FDPDM or CALLAZA_FDPPM, whose
 * identifiers, cost codes and project it reads throughout. The constructor resolves the parent and
 * loads SQL templates by index. The load event then either inserts a fresh movement or reads the
 * existing one. Button presses run checks, save through retried record updates, delete rows, or
 * open child forms that read choices back through the public properties. Posting and reversal both
 * end in CALLAZA_m_SpracujZauctovanie, which writes journal entries and status flags inside one
 * company transaction.
 */
using System;
using System.Collections;
using System.Data;
using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Every handler assumes exactly one of callaza_i_clsFDPDM and callaza_i_clsFDPPM is set. With
    /// any other parent both stay null, the SQL templates keep their initial values, and most
    /// parent-dependent branches do nothing. State carried between events lives in private fields:
    /// the pressed-button flags and callaza_i_sValueOfAccount for the account chooser,
    /// callaza_i_sInternyDoklad between journal posting and flag writing,
    /// callaza_i_sIdentifikatorMDOK for the last clicked document row, and the cached prices
    /// callaza_i_sDM_CelkovaCena and callaza_i_dZostCena.
    /// </summary>
    public class CALLAZA_FDPDMV : CALLAZA.Base.Form.CALLAZA_Form // Trieda CALLAZA_FDPDMV definuje vlastnosti a funkcie pre objekty typu CALLAZA_FDPDMV
    {
        // Privatne premenne a konstanty
        private CALLAZA_AddOn callaza_i_clsAddOn = null;

        /// <summary>
        /// Premenna callaza_i_bPressedPridajDoklad urcuje, ci bolo stlacene tlacidlo Pridat sprievodny doklad.
        /// </summary>
        private bool callaza_i_bPressedPridajDoklad = false;

        /// <summary>
        /// Premenna callaza_i_dZostCena urcuje zostatkovu cenu majetku pre ucely vyradenia.
        /// </summary>
        private double callaza_i_dZostCena = 0;

        /// <summary>
        /// Premenna callaza_i_bPressed_VyradenieUctujMD urcuje, ci bolo stlacene tlacidlo Uctuj MD pre ucty vyradenia majetku.
        /// </summary>
        private bool callaza_i_bPressed_VyradenieUctujMD = false;

        /// <summary>
        /// Premenna callaza_i_bPressed_VyradenieUctujDAL urcuje, ci bolo stlacene tlacidlo Uctuj DAL pre ucty vyradenia majetku.
        /// </summary>
        private bool callaza_i_bPressed_VyradenieUctujDAL = false;

        /// <summary>
        /// Premenna callaza_i_bPressed_OdpisyUctujMD urcuje, ci bolo stlacene tlacidlo Uctuj MD pre ucty odpisov.
        /// </summary>
        private bool callaza_i_bPressed_OdpisyUctujMD = false;

        /// <summary>
        /// Premenna callaza_i_bPressed_OdpisyUctujDAL urcuje, ci bolo stlacene tlacidlo Uctuj DAL pre ucty odpisov.
        /// </summary>
        private bool callaza_i_bPressed_OdpisyUctujDAL = false;

        /// <summary>
        /// Premenna callaza_i_bZauctujCelkovuCenu urcuje, ci je potrebne vykonat zauctovanie celkovej ceny majetku pre ucely vyradenia majetku.
        /// </summary>
        private bool callaza_i_bZauctujCelkovuCenu = false;

        /// <summary>
        /// Premenna callaza_i_bZauctujZostatkovuCenu urcuje, ci je potrebne vykonat zauctovanie zostatkovej ceny majetku pre ucely vyradenia majetku.
        /// </summary>
        private bool callaza_i_bZauctujZostatkovuCenu = false;

        /// <summary>
        /// Premenna callaza_i_sMemoJE1 pre pamatanie textu z jazykovej sady pre zauctovania JE.
        /// </summary>
        private string callaza_i_sMemoJE1 = "";

        /// <summary>
        /// Premenna callaza_i_sMemoJE2 pre pamatanie textu z jazykovej sady pre zauctovania JE.
        /// </summary>
        private string callaza_i_sMemoJE2 = "";

        /// <summary>
        /// Premenna callaza_i_clsFDPUCV pre pamatanie objektu formularu Vlastnosti uctovania prevodu.
        /// </summary>
        private CALLAZA_FDPUCV callaza_i_clsFDPUCV = null;

        /// <summary>
        /// Premenna callaza_i_dtZostatkovaCenaPomerna pre pamatanie rozpisu zostatkovej ceny na strediska.
        /// </summary>
        private DataTable callaza_i_dtZostatkovaCenaPomerna = null;

        /// <summary>
        /// Premenna callaza_i_iRateAccuracy pre pamatanie presnosti kurzu.
        /// </summary>
        private int callaza_i_iRateAccuracy = 0;

        /// <summary>
        /// Premenna callaza_i_bDisplayCurrencyontheRight urcuje, ci sa ma zobrazit mena vpravo.
        /// </summary>
        private bool callaza_i_bDisplayCurrencyontheRight = false;

        /// <summary>
        /// Premenna callaza_i_iAccuracy pre pamatanie presnosti zobrazovanych suhrnov
        /// </summary>
        private int callaza_i_iAccuracy = 0;

        /// <summary>
        /// Premenna callaza_i_clsFDPDM pre pamatanie objektu formularu Evidencia nakladania s majetkom.
        /// </summary>
        private CALLAZA_FDPDM callaza_i_clsFDPDM = null;

        /// <summary>
        /// Premenna callaza_i_clsFDPPM pre pamatanie objektu formularu Evidencia nakladania s majetkom.
        /// </summary>
        private CALLAZA_FDPPM callaza_i_clsFDPPM = null;

        // Konstruktor triedy CALLAZA_FDPDMV

        /// <summary>
        /// Konstruktor triedy CALLAZA_FDPDMV.
        /// </summary>
        /// <param name="callaza_a_clsAddOn">Premenna pre pamatanie objektu class CALLAZA_AddOn.</param>
        /// <param name="callaza_a_sFormName">Nazov formulara.</param>
        /// <param name="callaza_a_ParentObject">Premenna pre pamatanie instancie predchadzajuceho formulara.</param>
        public CALLAZA_FDPDMV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // --- Inicializacia verejnych premennych ---
            callaza_i_sErrMsg = String.Empty;
            // These fields are declared further down with their own initializers. C# runs field
            // initializers before the constructor body, so the values assigned here are the ones
            // in force. "I" is the flag handed to the numbering stored procedure in
            // CALLAZA_m_GetInventarneCislo, whose result becomes the internal document number of
            // every journal entry.
            callaza_i_sMajetok_Flag = "I";
            callaza_i_sInternyDoklad = "";
            // CALLAZA_MPOH is the table that the primary key item addresses for establish, update
            // and delete. CALLAZA_MEM is updated in CALLAZA_m_AktualizujPohyb, keyed by the first
            // foreign key item.
            callaza_i_sUserTableName = "CALLAZA_MPOH";
            callaza_i_sUserTableNameForeign = "CALLAZA_MEM";
            callaza_i_sIdentifikatorMDOK = "";
            callaza_i_sIDMajetok = "";
            callaza_i_sIDPohyb = "";
            callaza_i_sDM_CelkovaCena = "";
            callaza_i_sZaradenieMD = "";
            callaza_i_sZaradenieMDFormat = "";
            callaza_i_sValueOfAccount = "";
            // Starts true and is reset to true at the start of every ITEM_PRESSED before-action.
            // Only a failed save through item "1" turns it false, and the after-action handler
            // reads it to stop the event and restore update mode.
            callaza_i_bBubbleEvent = true;
            // Each row names a matrix, two of its column UIDs, "S" and an empty fifth slot. The
            // first two rows belong to the document matrix CALLAZA_MDOK and the third to its item
            // matrix CALLAZA_MDOKP. The array is passed by ref into CALLAZA_m_PridajKodMenyColumns
            // and CALLAZA_m_NastavViditelnostStlpcov, so those helpers may rewrite or replace it;
            // later calls see whatever they left in it.
            callaza_i_aCols = new string[3, 5]{{ 
                                                "CALLAZA_MDOK",
                                                "Col92",
                                                "Col93",
                                                "S",
                                                "" },
                                            { 
                                                "CALLAZA_MDOK",
                                                "Col102",
                                                "Col103",
                                                "S",
                                                "" },
                                            { 
                                                "CALLAZA_MDOKP",
                                                "Col192",
                                                "Col193",
                                                "S",
                                                "" }};

            // --- Inicializacia privatnych premennych ---
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The CALLAZA_p_AddOn property reads callaza_i_clsAddOn, so the assignment just above
            // has to happen before any property access in this constructor. Both texts are looked
            // up once, in the language set, under this form's name. MemoJE1 prefixes memos of the
            // total-price journal entry and MemoJE2 those of the residual-price entry, each
            // followed by the inventory number from CALLAZA_EIC.
            callaza_i_sMemoJE1 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMV_01");
            callaza_i_sMemoJE2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMV_02");

            // --- Nastavenie suvisiacich forms ---
            CALLAZA_m_SettingParentForms();

            // --- Nastavenie Command/StoredProcedure pre formular ---
            CALLAZA_m_SettingFormSelects();

            // --- Nacitanie Rate Accuracy ---
            string callaza_l_sRateAccuracy = "";
            // By this point the parent fields and all SQL templates are already set up.
            // RateAccuracy arrives as text through the ref argument. int.Parse throws a
            // FormatException when that text is not a plain integer, and the exception then aborts
            // construction of the whole form.
            CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref callaza_l_sRateAccuracy);
            callaza_i_iRateAccuracy = int.Parse(callaza_l_sRateAccuracy);

            // Both values are copied from the add-on once, so matrix currency columns and the
            // price rounding in CALLAZA_m_VypocitajCenu use the same display settings for the
            // whole life of the form.
            callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }

        // Premenne

        /// <summary>
        /// Premenna callaza_i_sErrMsg pre medzivypocty a medzivysledky chyb v udalostiach triedy CALLAZA_FDPDMV.
        /// </summary>
        private string callaza_i_sErrMsg = "";

        /// <summary>
        /// Premenna callaza_i_sMajetok_Flag pre pamatanie kodu flagu pre ziskanie inventarneho cisla.
        /// </summary>
        private string callaza_i_sMajetok_Flag = "";

        /// <summary>
        /// Premenna callaza_i_sInternyDoklad pre pamatanie inventarneho cisla interneho dokladu pre zauctovanie.
        /// </summary>
        private string callaza_i_sInternyDoklad = "";

        /// <summary>
        /// Premenna callaza_i_sUserTableName pre ulozenie nazvu tabulky pohybov.
        /// </summary>
        private string callaza_i_sUserTableName = "";

        /// <summary>
        /// Premenna callaza_i_sUserTableNameForeign pre ulozenie nazvu tabulky karty majetku.
        /// </summary>
        private string callaza_i_sUserTableNameForeign = "";

        /// <summary>
        /// Premenna callaza_i_sIdentifikatorMDOK pre identifikator v matici dokladov.
        /// </summary>
        private string callaza_i_sIdentifikatorMDOK = "";

        /// <summary>
        /// Premenna callaza_i_sIDMajetok pre pamatanie DocEntry ID Karty majetku.
        /// </summary>
        private string callaza_i_sIDMajetok = "";

        /// <summary>
        /// Premenna callaza_i_sIDPohyb pre pamatanie DocEntry ID Pohybu.
        /// </summary>
        private string callaza_i_sIDPohyb = "";

        /// <summary>
        /// Premenna callaza_i_sDM_CelkovaCena pre pamatanie celkovej ceny majetku.
        /// </summary>
        private string callaza_i_sDM_CelkovaCena = "";

        /// <summary>
        /// Premenna callaza_i_sZaradenieMD pre pamatanie uctu MD pre zaradenie.
        /// </summary>
        private string callaza_i_sZaradenieMD = "";

        /// <summary>
        /// Premenna callaza_i_sZaradenieMDFormat pre pamatanie uctu Format pre zaradenie.
        /// </summary>
        private string callaza_i_sZaradenieMDFormat = "";

        /// <summary>
        /// Premenna callaza_i_sValueOfAccount pre pamatanie aktivacneho kodu, podla ktoreho sa zobrazi vstupny formular pre vyber MD/DAL uctov.
        /// </summary>
        private string callaza_i_sValueOfAccount = "";

        /// <summary>
        /// Premenna callaza_i_bBubbleEvent urcuje, ci sa ma udalost ITEM_PRESSED prebublat dalej.
        /// </summary>
        private bool callaza_i_bBubbleEvent = true;

        /// <summary>
        /// Matica callaza_i_aCols pre stlpce s kodom meny.
        /// </summary>
        private string[,] callaza_i_aCols = null;

        /// <summary>
        /// Premenna callaza_i_sDM_SelectVyradenie pre nacitanie informacii o pohybe vyradenia majetku.
        /// </summary>
        private string callaza_i_sDM_SelectVyradenie = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectKontrolaVyradenia pre kontrolu existencie pohybu vyradenia majetku pre zauctovanie.
        /// </summary>
        private string callaza_i_sDM_SelectKontrolaVyradenia = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectSatusVyradenie pre nacitanie informacii o stave pohybu vyradenia majetku.
        /// </summary>
        private string callaza_i_sDM_SelectSatusVyradenie = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectDoklady pre nacitanie prislusnych dokladov k pohybu vyradenia majetku.
        /// </summary>
        private string callaza_i_sDM_SelectDoklady = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPolozky pre nacitanie prislusnych poloziek ku konkretnemu dokladu pohybu vyradenia majetku.
        /// </summary>
        private string callaza_i_sDM_SelectPolozky = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPorovnanieCeny pre porovnanie cien majetku.
        /// </summary>
        private string callaza_i_sDM_SelectPorovnanieCeny = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectCenyMajetku pre nacitanie cien majetku.
        /// </summary>
        private string callaza_i_sDM_SelectCenyMajetku = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia pre kontrolu zauctovania pohybu vyradenia majetku.
        /// </summary>
        private string callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectKontrolaDatumuVyradenia pre kontrolu datumu pohybu vyradenia majetku.
        /// </summary>
        private string callaza_i_sDM_SelectKontrolaDatumuVyradenia = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectKontrolaUctovnychOdpisov pre kontrolu posledneho odpisu na ucte.
        /// </summary>
        private string callaza_i_sDM_SelectKontrolaUctovnychOdpisov = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectKontrolaDatumuDanovychOdpisov pre kontrolu posledneho odpisu pre danove ucely.
        /// </summary>
        private string callaza_i_sDM_SelectKontrolaDatumuDanovychOdpisov = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectMaximalnyDatumPohybov pre kontrolu maximalneho datumu pohybov.
        /// </summary>
        private string callaza_i_sDM_SelectMaximalnyDatumPohybov = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom pre kontrolu vstupov s neskorsim datumom pred stornovanim pohybu vyradenia majetku.
        /// </summary>
        private string callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom pre kontrolu zauctovanych odpisov s neskorsim datumom pred stornovanim pohybu vyradenia majetku.
        /// </summary>
        private string callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectAcctCodePreSegmentovane pre nacitanie uctov pri segmentacii uctov.
        /// </summary>
        private string callaza_i_sDM_SelectAcctCodePreSegmentovane = "";

        /// <summary>
        /// Premenna callaza_i_sSelectKontrolaTU pre kontrolu nastavenia typu majetku.
        /// </summary>
        private string callaza_i_sSelectKontrolaTU = "";

        /// <summary>
        /// Premenna callaza_i_sSelectZaradenieUcty pre nacitanie uctov pre zaradenie.
        /// </summary>
        private string callaza_i_sSelectZaradenieUcty = "";

        /// <summary>
        /// Premenna callaza_i_sSelectZostatkovaCenaPomerna pre nacitanie prislusnych poloziek do DataTable.
        /// </summary>
        private string callaza_i_sSelectZostatkovaCenaPomerna = "";

        /// <summary>
        /// Premenna callaza_i_sInsertRozpisUctovaniaNaStrediska01 pre vlozenie prislusnych poloziek.
        /// </summary>
        private string callaza_i_sInsertRozpisUctovaniaNaStrediska01 = "";

        /// <summary>
        /// Premenna callaza_i_sInsertRozpisUctovaniaNaStrediska02 pre vlozenie prislusnych poloziek.
        /// </summary>
        private string callaza_i_sInsertRozpisUctovaniaNaStrediska02 = "";

        /// <summary>
        /// Premenna callaza_i_sDeleteRozpisUctovaniaNaStrediska pre vymazanie prislusnych poloziek.
        /// </summary>
        private string callaza_i_sDeleteRozpisUctovaniaNaStrediska = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPredkontaciaPredaj pre vyplnenie sablony predkontacie predaj.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaPredaj = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPredkontaciaLikvidacia pre vyplnenie sablony predkontacie likvidacia.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaLikvidacia = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod pre vyplnenie sablony predkontacie bezodplatny prevod.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPredkontaciaDarovanie pre vyplnenie sablony predkontacie darovanie.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaDarovanie = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPredkontaciaVecnyVklad pre vyplnenie sablony predkontacie vecny vklad.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaVecnyVklad = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPredkontaciaMankoSkody pre vyplnenie sablony predkontacie manko/skody.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaMankoSkody = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPredkontaciaSkody pre vyplnenie sablony predkontacie skody.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaSkody = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPredkontaciaDelimRestitucie pre vyplnenie sablony predkontacie delim prevodom/rozdelenim/restituciami.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaDelimRestitucie = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie pre vyplnenie sablony predkontacie predaj osobam na uzivanie.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho pre vyplnenie sablony predkontacie vyradenie doodpisovaneho majetku.
        /// </summary>
        private string callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho = "";

        /// <summary>
        /// Premenna callaza_i_sDM_SelectUctovnaOsnova pre nacitanie uctu z uctovej osnovy.
        /// </summary>
        private string callaza_i_sDM_SelectUctovnaOsnova = "";

        /// <summary>
        /// Premenna callaza_i_sDM_UpdatePriznakZauctovania pre update priznaku zauctovania.
        /// </summary>
        private string callaza_i_sDM_UpdatePriznakZauctovania = "";

        /// <summary>
        /// Nastavenie suvisiacich forms.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            // A null parent leaves both typed parent fields null. CALLAZA_m_LoadForm, the posting
            // code and the refresh code then skip every parent-specific branch.
            if (this.CALLAZA_p_ParentObject != null)
            {
                // GetType().FullName gives the exact runtime type. A subclass of either parent
                // type therefore matches neither case and is treated like an unknown parent.
                string callaza_l_sParentFullName = this.CALLAZA_p_ParentObject.GetType().FullName;
                switch (callaza_l_sParentFullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        // Keeping a typed reference lets later code read the parent's items,
                        // CALLAZA_p_IDMajetok, CALLAZA_p_IDPohyb and its refresh method without
                        // casting again.
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)this.CALLAZA_p_ParentObject;
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPPM":
                        // Same for the other parent type. Only one case can match, so at most one
                        // of the two fields is ever set.
                        callaza_i_clsFDPPM = (CALLAZA_FDPPM)this.CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        /// <summary>
        /// Loads every SQL text this form uses from its XML source, by position index. The indices
        /// are not consecutive: 7 is never read and 25 is read after 27. What must match the XML is
        /// the pairing of field and index, not the order of the calls. When the parent is neither
        /// expected type, nothing is loaded and every template keeps its declared initial value.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                string callaza_l_sParentFullName = this.CALLAZA_p_ParentObject.GetType().FullName;
                // Repeats the type test of CALLAZA_m_SettingParentForms on the name string rather
                // than checking the typed fields.
                if (callaza_l_sParentFullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM" || callaza_l_sParentFullName == "CALLAZA.MAJETOK.CALLAZA_FDPPM")
                {
                    // The templates contain markers such as callaza_parameter, callaza_parameter1,
                    // callaza_IdPohybu or callaza_ActSep. Later code fills them with plain
                    // String.Replace. The marker names in the XML must therefore match the ones
                    // used in this class exactly, and a marker that is not replaced stays in the
                    // SQL text.
                    callaza_i_sDM_SelectVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
                    callaza_i_sDM_SelectSatusVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
                    callaza_i_sDM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
                    callaza_i_sDM_SelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
                    callaza_i_sDM_SelectPorovnanieCeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
                    callaza_i_sDM_SelectCenyMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
                    callaza_i_sDM_SelectKontrolaDatumuDanovychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
                    callaza_i_sDM_SelectKontrolaUctovnychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);
                    callaza_i_sDM_SelectPredkontaciaPredaj = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 11);
                    callaza_i_sDM_SelectPredkontaciaLikvidacia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 12);
                    callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 13);
                    callaza_i_sDM_SelectPredkontaciaDarovanie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 14);
                    callaza_i_sDM_SelectPredkontaciaVecnyVklad = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 15);
                    callaza_i_sDM_SelectPredkontaciaMankoSkody = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 16);
                    callaza_i_sDM_SelectPredkontaciaSkody = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 17);
                    callaza_i_sDM_SelectPredkontaciaDelimRestitucie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 18);
                    callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 19);
                    callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 20);
                    callaza_i_sDM_SelectKontrolaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 21);
                    callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 22);
                    callaza_i_sDM_SelectKontrolaDatumuVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 23);
                    callaza_i_sDM_SelectMaximalnyDatumPohybov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 24);
                    callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 26);
                    callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 27);
                    callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 25);
                    callaza_i_sSelectKontrolaTU = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 28);
                    callaza_i_sSelectZaradenieUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 29);
                    callaza_i_sSelectZostatkovaCenaPomerna = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 30);
                    callaza_i_sInsertRozpisUctovaniaNaStrediska01 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 31);
                    callaza_i_sInsertRozpisUctovaniaNaStrediska02 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 32);
                    callaza_i_sDeleteRozpisUctovaniaNaStrediska = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 33);
                    // The chart-of-accounts query comes from a different source file, built from
                    // the directory, "CALLAZA_FZUO" and the extension, at index 1.
                    // CALLAZA_m_HandleUcet fills its callaza_parameter with a template value and
                    // reads column S_Col01 from the single expected row.
                    callaza_i_sDM_SelectUctovnaOsnova = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_FZUO" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
                    // Index 34 is the SQL alternative to CALLAZA_m_NastavPriznakZauctovania.
                    // CALLAZA_m_UpdatePriznakZauctovania runs it when the add-on's
                    // CALLAZA_p_Riesenie2039 is on.
                    callaza_i_sDM_UpdatePriznakZauctovania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 34);
                }
            }
        }

        // Properties

        /// <summary>
        /// Property for CALLAZA_p_AddOn.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                // Returns the add-on given to the constructor. Every database, UI and language
                // call in this class goes through it.
                return (callaza_i_clsAddOn);
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_Bussiness.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                // Resolved through the add-on on each access rather than kept in a field of this
                // form.
                return (CALLAZA_p_AddOn.CALLAZA_p_Bussiness);
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_ParentFormFDPDM.
        /// </summary>
        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get
            {
                // Null unless the parent object is exactly CALLAZA.MAJETOK.CALLAZA_FDPDM. Code
                // here always tests this property first and CALLAZA_p_ParentFormFDPPM in an else
                // branch.
                return (callaza_i_clsFDPDM);
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_ParentFormFDPPM.
        /// </summary>
        public CALLAZA_FDPPM CALLAZA_p_ParentFormFDPPM
        {
            get
            {
                // Null unless the parent is exactly CALLAZA.MAJETOK.CALLAZA_FDPPM. This parent
                // supplies only one cost code, CALLAZA_CKST, to journal lines, while CALLAZA_FDPDM
                // supplies five.
                return (callaza_i_clsFDPPM);
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_PressedVyradenieUctujMD.
        /// </summary>
        public bool CALLAZA_p_PressedVyradenieUctujMD
        {
            get
            {
                // Set to true by CALLAZA_m_HandleValueOfAccount just before the account chooser
                // CALLAZA_FZUO opens. No code in this class sets it back to false, so the public
                // setter is the only way to clear it.
                return (callaza_i_bPressed_VyradenieUctujMD);
            }
            set
            {
                callaza_i_bPressed_VyradenieUctujMD = value;
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_PressedVyradenieUctujDAL.
        /// </summary>
        public bool CALLAZA_p_PressedVyradenieUctujDAL
        {
            get
            {
                // Same pattern for the DAL button CALLAZA_BDAL. Pressing one button does not clear
                // the flags of the others, so several of the four flags can be true at once.
                return (callaza_i_bPressed_VyradenieUctujDAL);
            }
            set
            {
                callaza_i_bPressed_VyradenieUctujDAL = value;
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_PressedOdpisyUctujMD.
        /// </summary>
        public bool CALLAZA_p_PressedOdpisyUctujMD
        {
            get
            {
                // Flag for CALLAZA_BPMD. That button's account CALLAZA_EPMD feeds the debit of the
                // residual-price journal entry through the hidden CALLAZA_EPMD1.
                return (callaza_i_bPressed_OdpisyUctujMD);
            }
            set
            {
                callaza_i_bPressed_OdpisyUctujMD = value;
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_PressedOdpisyUctujDAL.
        /// </summary>
        public bool CALLAZA_p_PressedOdpisyUctujDAL
        {
            get
            {
                // Flag for CALLAZA_BPDL. That button's account CALLAZA_EPDL feeds the credit of
                // the residual-price entry through the hidden CALLAZA_EPDL1.
                return (callaza_i_bPressed_OdpisyUctujDAL);
            }
            set
            {
                callaza_i_bPressed_OdpisyUctujDAL = value;
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_ValueOfAccount.
        /// </summary>
        public string CALLAZA_p_ValueOfAccount
        {
            get
            {
                // Holds the template value (CALLAZA_EUP1 to CALLAZA_EUP4) of the last pressed
                // account button. CALLAZA_m_HandleUctovnictvo writes it before the chooser opens.
                // When it is empty, the chooser is not opened at all.
                return (callaza_i_sValueOfAccount);
            }
            set
            {
                callaza_i_sValueOfAccount = value;
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_PressedPridajDoklad.
        /// </summary>
        public bool CALLAZA_p_PressedPridajDoklad
        {
            get
            {
                // True once CALLAZA_m_PridajDoklad has opened CALLAZA_FZDOK. It is never reset
                // inside this class.
                return (callaza_i_bPressedPridajDoklad);
            }
            set
            {
                callaza_i_bPressedPridajDoklad = value;
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_IDMajetok.
        /// </summary>
        public string CALLAZA_p_IDMajetok
        {
            get
            {
                // Filled in CALLAZA_m_LoadForm from the first foreign key item. It fills the asset
                // placeholder of the zaradenie, residual-split, split-insert and split-delete
                // queries.
                return (callaza_i_sIDMajetok);
            }
            set
            {
                callaza_i_sIDMajetok = value;
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_IDPohyb.
        /// </summary>
        public string CALLAZA_p_IDPohyb
        {
            get
            {
                // Set in three places: from the parent in CALLAZA_m_LoadVyradenie, from the
                // primary key in CALLAZA_m_PridajDoklad, and after a successful save.
                // CALLAZA_m_RefreshDoklady does nothing while it is empty, and
                // CALLAZA_m_OverenieDatumovPohybov substitutes -1 for it then.
                return (callaza_i_sIDPohyb);
            }
            set
            {
                callaza_i_sIDPohyb = value;
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_MemoJE1.
        /// </summary>
        public string CALLAZA_p_MemoJE1
        {
            get
            {
                // Language text loaded once in the constructor and read-only from outside.
                return (callaza_i_sMemoJE1);
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_MemoJE2.
        /// </summary>
        public string CALLAZA_p_MemoJE2
        {
            get
            {
                // Counterpart of CALLAZA_p_MemoJE1, used for the memos of the residual-price
                // journal entry.
                return (callaza_i_sMemoJE2);
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_DatumPohybu.
        /// </summary>
        public string CALLAZA_p_DatumPohybu
        {
            get
            {
                // Converted value of item CALLAZA_EDVM. It is passed to
                // CALLAZA_m_ConvertDateSqlToDateTime_orig, and CALLAZA_m_DatumUplatnenia keeps its
                // first six characters. It is therefore expected in SQL form, beginning with a
                // four-digit year and a two-digit month.
                return (this.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted);
            }
        }

        /// <summary>
        /// Property for CALLAZA_p_ZauctujZostatkovuCenu.
        /// </summary>
        public bool CALLAZA_p_ZauctujZostatkovuCenu
        {
            get
            {
                // Computed by CALLAZA_m_NastavZauctovanie. It is true only when both CALLAZA_EUP3
                // and CALLAZA_EUP4 hold a template account.
                return (callaza_i_bZauctujZostatkovuCenu);
            }
        }

        // Metody udalosti

        /// <summary>
        /// OnLoad udalost formulara.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's own load runs first, so items, mode and visibility are already set when
            // the base load handler runs. An exception from CALLAZA_m_LoadForm propagates and
            // skips the base call.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Metoda vyvolana v udalosti FORM_CLOSE before action je false.
        /// </summary>
        /// <param name="pVal">SAPbouiCOM.ItemEvent.</param>
        /// <param name="BubbleEvent">BubbleEvent.</param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // A movement row inserted by CALLAZA_m_LoadAktivaciaVyradenie is deleted again on
            // close if the data process still reports it as only established. Cancelling a newly
            // activated disposal therefore leaves no stray row in CALLAZA_MPOH.
            if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished == true)
            {
                this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            // The base close handler runs after this cleanup and is the one that assigns
            // BubbleEvent.
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// ITEM_PRESSED before action je true.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // Reset before each press, so a failure from an earlier press cannot block this one.
            callaza_i_bBubbleEvent = true;
            try
            {
                switch (pVal.ItemUID)
                {
                    // Item "1" is the form's standard confirm button. Only in update mode does it
                    // save through CALLAZA_m_AktualizujPohyb. A false result does not stop this
                    // before-action event; it is remembered for the after-action handler instead.
                    case "1":
                        {
                            if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                            {
                                if (CALLAZA_m_AktualizujPohyb() == false)
                                {
                                    // --- Chyba, nepokracuj dalej ---
                                    callaza_i_bBubbleEvent = false;
                                }
                            }

                            break;
                        }
                    // Deletes the whole movement after status and date checks. On success the form
                    // closes itself.
                    case "CALLAZA_BVP":
                        {
                            CALLAZA_m_VymazPohyb();
                            break;
                        }
                    // Opens the form for attaching a supporting document, but only when the
                    // movement row already exists.
                    case "CALLAZA_BPD":
                        {
                            CALLAZA_m_PridajDoklad();
                            break;
                        }
                    // Deletes the document whose row was last clicked in CALLAZA_MDOK, identified
                    // by callaza_i_sIdentifikatorMDOK.
                    case "CALLAZA_BVD":
                        {
                            CALLAZA_m_VymazDoklad();
                            break;
                        }
                    // The four account buttons map to templates CALLAZA_EUP1 to CALLAZA_EUP4.
                    // CALLAZA_m_ModeUpdate is called after CALLAZA_m_HandleUctovnictvo whether or
                    // not the chooser actually opened.
                    case "CALLAZA_BMD":
                    case "CALLAZA_BDAL":
                    case "CALLAZA_BPMD":
                    case "CALLAZA_BPDL":
                        {
                            CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
                            CALLAZA_m_ModeUpdate();
                            break;
                        }
                    // Posting is accepted only in OK mode, that is, with no unsaved edits. In any
                    // other mode message CALLAZA_m_Oznam_01 is shown and nothing is posted.
                    case "CALLAZA_BZP":
                        {
                            if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                            {
                                // A total price that parses to 0 skips the journal-entry dialog.
                                // CALLAZA_m_SpracujZauctovanie is called directly with every
                                // dimension flag false, empty references, series 0 and the date of
                                // CALLAZA_EDVM. It then writes only the posted flags and no
                                // journal entry.
                                if (CALLAZA_m_ParseDecimal(callaza_i_sDM_CelkovaCena) != 0)
                                {
                                    CALLAZA_m_ZauctujPohyb();
                                }
                                else
                                {
                                    CALLAZA_m_SpracujZauctovanie(false, false, false, false, "", false, false, false, false, "", false, 0, CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_m_ValueDateConverted(true), "");
                                }
                            }
                            else
                            {
                                CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                            }

                            break;
                        }
                    // These three flags are edited directly on the form. Marking them changed
                    // makes the next record update write their values.
                    case "CALLAZA_HPOCZ":
                    case "CALLAZA_HPUO":
                    case "CALLAZA_HPCDO":
                        {
                            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                            break;
                        }
                    case "CALLAZA_BSP":
                        {
                            // Reversal of an already posted disposal. Only checks run here; the
                            // reversal itself happens later through CALLAZA_FDPUCV.
                            CALLAZA_m_StornoPohybu();
                            break;
                        }
                }
                //-----
            }
            catch (Exception callaza_l_cExc)
            {
                // Exceptions from any button are shown in a message box and not rethrown. The
                // finally block therefore always reaches the base handler.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_cExc.Message);
            }
            finally
            {
                // The out parameter BubbleEvent is assigned only by this base call, which is why
                // the call sits in finally.
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// ITEM_PRESSED before action je false.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            // By default the event continues.
            BubbleEvent = true;
            //-----
            switch (pVal.ItemUID)
            {
                case "1":
                    {
                        // If the form reports OK mode after a save that failed in the
                        // before-action phase, it is put back into update mode and the event is
                        // stopped. The user's edits stay pending and can be saved again.
                        if (callaza_i_bBubbleEvent == false && pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            // --- Aktualizacia pohybu zlyhala, event neprebubluje dalej ---
                            BubbleEvent = false;
                            this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
                        }
                        break;
                    }
            }
            //-----
            if (BubbleEvent == true)
            {
                // The base after-action handler runs only when this form has not stopped the
                // event.
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// CLICK before action je false.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            //-----
            switch (pVal.ItemUID)
            {
                // Clicking a row of the document matrix reloads the item matrix CALLAZA_MDOKP for
                // that document. Clicks on row 0 or below are ignored.
                case "CALLAZA_MDOK":
                    {
                        if (pVal.Row > 0)
                        {
                            var callaza_l_cDOKTMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                            // The item matrix is cleared first, so it never shows items of a
                            // different document.
                            callaza_l_cDOKTMatrix.CALLAZA_m_Clear();
                            this.CALLAZA_p_SboForm.Freeze(true);
                            // --- Nacitaj polozky vybraneho dokladu ---
                            callaza_i_sIdentifikatorMDOK = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"].CALLAZA_m_GetCellValue("Col3", pVal.Row);
                            // Col3 of the clicked row is stored in callaza_i_sIdentifikatorMDOK
                            // before the query is built. The same field later drives
                            // CALLAZA_m_VymazDoklad, so deleting always targets the last row
                            // clicked here. The query is filtered by that document and by
                            // callaza_i_sIDPohyb.
                            string callaza_l_sSelect = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", callaza_i_sIdentifikatorMDOK);
                            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_i_sIDPohyb);
                            //-----
                            callaza_l_cDOKTMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);
                            // Adds the currency-code columns for CALLAZA_MDOKP, using the cached
                            // totals accuracy and display side.
                            CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", this.CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
                            callaza_l_cDOKTMatrix.CALLAZA_m_SelectionModeAuto();
                            callaza_l_cDOKTMatrix.CALLAZA_m_Update();
                            // The freeze pair around the reload lets the matrix redraw only once.
                            this.CALLAZA_p_SboForm.Freeze(false);
                        }
                        break;
                    }
            }
            //-----
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// VALIDATE before action je false.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            //-----
            switch (pVal.ItemUID)
            {
                // Editing the local-currency price recomputes the system-currency price with the
                // rate in CALLAZA_EKURZ. Only a real change (ItemChanged) triggers the
                // calculation.
                case "CALLAZA_EPCM":
                    {
                        if (pVal.ItemChanged == true)
                        {
                            CALLAZA_m_VypocitajCenu("FM");
                        }
                        break;
                    }
                // The reverse direction: editing the system-currency price recomputes the
                // local-currency price.
                case "CALLAZA_EPCMSM":
                    {
                        if (pVal.ItemChanged == true)
                        {
                            CALLAZA_m_VypocitajCenu("SM");
                        }
                        break;
                    }
            }
            //-----
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            //-----
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// COMBO_SELECT before action je false.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            //-----
            switch (pVal.ItemUID)
            {
                // A user change of the disposal method calls the combo handler with false. That
                // reloads the account template and clears the accounts chosen before.
                case "CALLAZA_CSVM":
                    {
                        CALLAZA_m_HandleComboCSVM(false);
                        break;
                    }
            }
            //-----
            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            //-----
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        // Privatne metody

        /// <summary>
        /// Nacitanie formulara.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // --- Nastav ikony v ToolBar-e ---
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                // --- Setting DataSource for Matrixes ---
                bool callaza_l_bPohybVyradenie = false;
                // The parent's CALLAZA_p_AktivujPohybVyradenie decides between inserting a new
                // disposal movement and showing the existing one.
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_l_bPohybVyradenie = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybVyradenie;
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_bPohybVyradenie = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybVyradenie;
                }
                //-----
                if (callaza_l_bPohybVyradenie == true)
                {
                    // New-movement path: inserts the row and copies the prices from the asset.
                    CALLAZA_m_LoadAktivaciaVyradenie();
                    //-----
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        // The parent flag is cleared right after use. The next opening from the
                        // same parent then reads the existing movement instead of inserting
                        // another one.
                        this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybVyradenie = false;
                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybVyradenie = false;
                    }
                }
                else
                {
                    // Existing-movement path: loads the record and its documents, then locks the
                    // items if the disposal is already posted.
                    CALLAZA_m_LoadVyradenie();
                    CALLAZA_m_SetItemsEnableZauctovane();
                    // --- Disable pre Rotacny ---
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                    // CALLAZA_HPUO is always read-only after loading. CALLAZA_HPCDO stays editable
                    // only if it was already "Y". The same rule is applied again after every
                    // successful save.
                    if (this.CALLAZA_p_Items["CALLAZA_HPCDO"].CALLAZA_p_Value != "Y")
                    {
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HPCDO", false);
                    }
                }
                // --- Nacitanie identifikatora ID Majetku ---
                callaza_i_sIDMajetok = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
                // The placeholder is replaced inside the stored template field itself. After the
                // first load the field holds the filled query rather than the template.
                callaza_i_sSelectZaradenieUcty = callaza_i_sSelectZaradenieUcty.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                DataTable callaza_l_dtZaradenieMD = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectZaradenieUcty);
                // The zaradenie accounts are taken only when exactly one row comes back. Otherwise
                // both stay empty, and CALLAZA_m_HandleUcet then never proposes the zaradenie
                // account for DAL.
                if (callaza_l_dtZaradenieMD.Rows.Count == 1)
                {
                    callaza_i_sZaradenieMD = callaza_l_dtZaradenieMD.Rows[0]["U_CALLAZA_MD"].ToString();
                    callaza_i_sZaradenieMDFormat = callaza_l_dtZaradenieMD.Rows[0]["U_CALLAZA_MD_Format"].ToString();
                }
                //-----
                if (callaza_l_bPohybVyradenie == true)
                {
                    // Only the new-movement path proposes accounts here. The existing path has
                    // already passed through CALLAZA_m_HandleComboCSVM in load mode, which keeps
                    // the stored accounts.
                    CALLAZA_m_HandleUcet();
                }
                // --- Riesenie aktivacie/neaktivacie zauctovania opravy cien ---
                if (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ")
                {
                    CALLAZA_p_Items["CALLAZA_HPOCZ"].CALLAZA_p_SboItem.Visible = false;
                    if (this.CALLAZA_p_ParentFormFDPDM != null && this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value != "C")
                    {
                        CALLAZA_p_Items["CALLAZA_HPOCZ"].CALLAZA_p_SboItem.Visible = true;
                    }
                    if (this.CALLAZA_p_ParentFormFDPPM != null && this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value != "C")
                    {
                        CALLAZA_p_Items["CALLAZA_HPOCZ"].CALLAZA_p_SboItem.Visible = true;
                    }
                    // --- Riesenie refreshu VoA pri aktivacii vyradenia ---
                    if (callaza_l_bPohybVyradenie == true)
                    {
                        // Marking the flag changed makes its value part of the first save of a
                        // newly activated movement.
                        CALLAZA_p_Items["CALLAZA_HPOCZ"].CALLAZA_p_ValueChanged = true;
                    }
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_HPOCZ"].CALLAZA_p_SboItem.Visible = false;
                }
                // --- Nastavenie zobrazenia stlpcov Menovej sumy ---
                if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    CALLAZA_p_Items["CALLAZA_LCMSM"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_ECMSM"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_EMNCMS"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_EMNCMS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    CALLAZA_p_Items["CALLAZA_LZCMSM"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_EMNZCS"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_EMNZCS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    CALLAZA_p_Items["CALLAZA_LPCMSM"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_EPCMSM"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_EMNPCS"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_EMNPCS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;


                    CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem.Visible = true;

                    CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 80);
                }
                else
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
                }
                // --- Riesenie ak je nutne zobrazit alebo nie je nutne zobrazit CDO ---
                CALLAZA_m_HandlePCDO();
                // --- Riesenie refreshu VoA pri aktivacii vyradenia ---
                if (callaza_l_bPohybVyradenie == true)
                {
                    // Same reason as for CALLAZA_HPOCZ: a newly activated movement saves the CDO
                    // flag's value on its first save.
                    CALLAZA_p_Items["CALLAZA_HPCDO"].CALLAZA_p_ValueChanged = true;
                }
                // --- Nastav rezim formulara ---
                if (this.CALLAZA_p_Items["CALLAZA_EINVR"].CALLAZA_p_Value != "0" && this.CALLAZA_p_Items["CALLAZA_EINVRA"].CALLAZA_p_Value != "Y")
                {
                    this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
                }
                else
                {
                    this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                }
            }
            catch (Exception callaza_l_cExc)
            {
                // Wraps the failure with the form and method name. Only the message text is
                // carried into the new exception.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + callaza_l_cExc.Message);
            }
        }

        /// <summary>
        /// Nacitanie formulara pri aktivacii vyradenia.
        /// </summary>
        private void CALLAZA_m_LoadAktivaciaVyradenie()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_cDM_SelectCenyMajetku = null;
            try
            {
                // --- Vloz udaje do ItemsValuesForRecord ---
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    // Asset ID and inventory number are copied from whichever parent is set into
                    // this form's items before the row is inserted.
                    this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                    this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok;
                    this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                }
                //-----
                string callaza_l_sUserTablePrimaryKey = "";
                // Inserts the movement row and returns its key through the out argument. The
                // additive values are cleared right after, so a later update does not write them
                // again.
                CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_cRecordResultEstablish = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_sUserTablePrimaryKey, null, this.CALLAZA_p_AdditiveValues);
                this.CALLAZA_p_AdditiveValues.Clear();
                //-----
                if (callaza_l_cRecordResultEstablish.CALLAZA_p_IsError == false)
                {
                    // From here on the primary key item identifies the new row. The close handler
                    // deletes that row if it is never saved.
                    this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sUserTablePrimaryKey;
                    // Prices come from the asset given by the first foreign key item. Only the
                    // first returned row is used; with no rows the price items stay unfilled.
                    string callaza_l_sSelect = callaza_i_sDM_SelectCenyMajetku.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                    callaza_l_cDM_SelectCenyMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                    if (callaza_l_cDM_SelectCenyMajetku.CALLAZA_p_Rows.Count > 0)
                    {
                        CALLAZA.Base.DataSupply.CALLAZA_Row callaza_l_cRow = callaza_l_cDM_SelectCenyMajetku.CALLAZA_p_Rows[0];
                        this.CALLAZA_p_Items["CALLAZA_ECM"].CALLAZA_p_ValueConverted = callaza_l_cRow.CALLAZA_p_Columns["CALLAZA_ECM"].CALLAZA_p_Value;
                        // The total price is kept as text in callaza_i_sDM_CelkovaCena and the
                        // residual price as a double in callaza_i_dZostCena. Posting, the
                        // zero-price shortcut, the residual check and the mandatory rule all read
                        // these cached copies, not the items.
                        callaza_i_sDM_CelkovaCena = this.CALLAZA_p_Items["CALLAZA_ECM"].CALLAZA_p_ValueConverted;
                        this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted = callaza_l_cRow.CALLAZA_p_Columns["CALLAZA_EZCM"].CALLAZA_p_Value;
                        callaza_i_dZostCena = CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted);
                        // Currency labels of the local-currency price fields are set to the
                        // company's local currency.
                        this.CALLAZA_p_Items["CALLAZA_EMNCM"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        this.CALLAZA_p_Items["CALLAZA_ECMSM"].CALLAZA_p_ValueConverted = callaza_l_cRow.CALLAZA_p_Columns["CALLAZA_ECMSM"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EMNZC"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted = callaza_l_cRow.CALLAZA_p_Columns["CALLAZA_EZCMSM"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EMNPC"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted = callaza_l_cRow.CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
                    }
                }
                else
                {
                    // If the insert fails, only a message is shown. The primary key item stays
                    // unset and loading continues.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_cRecordResultEstablish.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadAktivaciaVyradenie :: " + callaza_l_cExc.Message);
            }
            finally
            {
                //-----
                if (callaza_l_cDM_SelectCenyMajetku != null)
                {
                    // The data supply is disposed on every path, including when copying the prices
                    // throws.
                    callaza_l_cDM_SelectCenyMajetku.Dispose();
                }
            }
        }

        /// <summary>
        /// Nacitanie formulara.
        /// </summary>
        private void CALLAZA_m_LoadVyradenie()
        {
            try
            {
                string callaza_l_sSelect = "";
                // The movement ID comes from the parent and is stored through CALLAZA_p_IDPohyb.
                // In the query, callaza_parameter1 is the movement and callaza_parameter2 the
                // asset.
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    CALLAZA_p_IDPohyb = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
                    callaza_l_sSelect = callaza_i_sDM_SelectVyradenie.Replace("callaza_parameter1", this.CALLAZA_p_IDPohyb);
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);

                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    CALLAZA_p_IDPohyb = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDPohyb;
                    callaza_l_sSelect = callaza_i_sDM_SelectVyradenie.Replace("callaza_parameter1", this.CALLAZA_p_IDPohyb);
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
                }
                // --- Nacitanie hodnot do poloziek ---
                this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sSelect);
                // --- Handle Combo ---
                CALLAZA_m_HandleComboCSVM(true);
                // --- Refresh Matrix ---
                CALLAZA_m_RefreshDoklady();
                // --- Vyplnenie predkontacie podla nastaveneho sposobu vyradenia ---
                CALLAZA_m_VyplnSablonuPredkontacie(this.CALLAZA_p_Items["CALLAZA_CSVM"].CALLAZA_p_Value);
                //-----
                callaza_i_sDM_CelkovaCena = this.CALLAZA_p_Items["CALLAZA_ECM"].CALLAZA_p_ValueConverted;
                // Cached after all items are loaded, so the stored prices match what the record
                // holds.
                callaza_i_dZostCena = CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_EZCM"].CALLAZA_p_ValueConverted);
            }
            catch (Exception callaza_l_cExc)
            {
                throw callaza_l_cExc;
            }
        }

        /// <summary>
        /// Ziskanie INV cisla.
        /// </summary>
        /// <param name="callaza_a_sDM_Flag"></param>
        /// <returns></returns>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string callaza_l_sINV = "";
            try
            {
                CALLAZA.Base.StoredProcs.CALLAZA_StoredProc callaza_l_clsStoredProc = new CALLAZA.Base.StoredProcs.CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_l_oParameters = new ArrayList();
                callaza_l_oParameters.Add(callaza_a_sDM_Flag);
                // Asks the stored procedure named "sp_" + namespace prefix + add-on code +
                // "_GetINVCislo" for a number for the given flag. The call opens its own
                // CALLAZA_StoredProc instance.
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_l_clsResultSP = callaza_l_clsStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_l_oParameters);

                if (!callaza_l_clsResultSP.CALLAZA_p_IsError && !callaza_l_clsResultSP.CALLAZA_p_IsResultTableNullRows)
                {
                    // Takes the third column of the first row. On error or an empty result the
                    // description is shown and the method returns its initial value. That value
                    // then goes into Reference2 of every journal line and header.
                    callaza_l_sINV = callaza_l_clsResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + callaza_l_cExc.Message);
            }
            return (callaza_l_sINV);
        }


        // DataDelete functions

        /// <summary>
        /// DataDelete pohybu.
        /// </summary>
        private void CALLAZA_m_DeleteVyradenie(int callaza_a_iPohybID, int callaza_a_iMajetokID)
        {
            try
            {
                CALLAZA.Base.StoredProcs.CALLAZA_StoredProc callaza_l_clsStoredProc = new CALLAZA.Base.StoredProcs.CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_l_alParameters = new ArrayList();
                callaza_l_alParameters.Add(callaza_a_iPohybID);
                callaza_l_alParameters.Add(callaza_a_iMajetokID);
                // Joins a transaction that is already open, or starts its own otherwise. The
                // commit below then commits everything done in the caller's transaction too. This
                // is what happens when CALLAZA_m_SpracujZauctovanie reverses a posting.
                if (CALLAZA_p_SboCompany.InTransaction == false)
                {
                    CALLAZA_p_SboCompany.StartTransaction();
                }
                //-----
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_l_clsResultSP = callaza_l_clsStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteVyradenieDM", callaza_l_alParameters);
                if (callaza_l_clsResultSP.CALLAZA_p_IsError == true)
                {
                    throw new Exception(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription);
                }
                else
                {
                    // The delete is followed by a recalculation of the asset card with "Y" in the
                    // same transaction. A failed recalculation therefore undoes the delete as
                    // well.
                    callaza_l_clsResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");
                    if (callaza_l_clsResultSP.CALLAZA_p_IsError == true)
                    {
                        throw new Exception(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription);
                    }
                    else
                    {
                        CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                    }
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteVyradenie :: " + callaza_l_cExc.Message);
            }
            finally
            {
                //-----
                if (CALLAZA_p_SboCompany.InTransaction == true)
                {
                    // Reached with an open transaction only after an error. After a commit no
                    // transaction is open and this does nothing.
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
        }

        /// <summary>
        /// DataDelete dokladu.
        /// </summary>
        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
        {
            try
            {
                CALLAZA.Base.StoredProcs.CALLAZA_StoredProc callaza_l_clsStoredProc = new CALLAZA.Base.StoredProcs.CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                //-----
                ArrayList callaza_l_alParameters = new ArrayList();
                callaza_l_alParameters.Add(callaza_a_iMajetokID);
                // The parameters are the asset, the literal "3", the document ID and an empty
                // text. Errors are only shown, not thrown, so CALLAZA_m_VymazDoklad refreshes the
                // matrices and the parent even when nothing was deleted.
                callaza_l_alParameters.Add("3");
                callaza_l_alParameters.Add(callaza_a_iDokladID);
                callaza_l_alParameters.Add("");
                //-----
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_l_clsResultSP = callaza_l_clsStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", callaza_l_alParameters);
                if (callaza_l_clsResultSP.CALLAZA_p_IsError == true)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + callaza_l_cExc.Message);
            }
        }

        /// <summary>
        /// Kopirovanie do stornovanych.
        /// </summary>
        private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            bool callaza_l_bReturn = false;
            try
            {
                ArrayList callaza_l_alParameters = new ArrayList();
                callaza_l_alParameters.Add(callaza_a_iMajetokID);
                callaza_l_alParameters.Add("2");
                callaza_l_alParameters.Add(callaza_a_iPohybID);
                // The parameters are the asset, the literal "2", the movement and the current
                // user's signature. This call goes through CALLAZA_m_RunStoredProcedure of the
                // business object, not a CALLAZA_StoredProc instance. True is returned only when
                // the procedure reports no error.
                callaza_l_alParameters.Add(CALLAZA_p_SboCompany.UserSignature);
                //-----
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_l_clsResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", callaza_l_alParameters);
                if (callaza_l_clsResultSP.CALLAZA_p_IsError == false)
                {
                    callaza_l_bReturn = true;
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + callaza_l_cExc.Message);
            }
            return (callaza_l_bReturn);
        }

        /// <summary>
        /// Vypocet NaKarte majetku
        /// </summary>
        /// <param name="callaza_a_iMajetokID"></param>
        /// <param name="callaza_a_sPrepocetOdpisov"></param>
        private CALLAZA.Base.StoredProcs.CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_l_clsResultSP;
            try
            {
                // Starts a transaction when none is open but never ends it. The caller must commit
                // or roll back.
                if (CALLAZA_p_SboCompany.InTransaction == false)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                }
                //-----
                CALLAZA.Base.StoredProcs.CALLAZA_StoredProc callaza_l_clsStoredProc = new CALLAZA.Base.StoredProcs.CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_l_alParameters = new ArrayList();
                callaza_l_alParameters.Add(callaza_a_iMajetokID);
                callaza_l_alParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                // The procedure receives the application date from CALLAZA_m_DatumUplatnenia, not
                // the raw movement date. It also gets the recalculation flag ("Y" after a delete,
                // "N" after a save) and this movement's key.
                string callaza_l_sDatumUplatnenia = CALLAZA_m_DatumUplatnenia();
                callaza_l_alParameters.Add(callaza_l_sDatumUplatnenia);
                callaza_l_alParameters.Add(callaza_a_sPrepocetOdpisov);
                callaza_l_alParameters.Add(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                //-----
                callaza_l_clsResultSP = callaza_l_clsStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", callaza_l_alParameters);
            }
            catch (Exception callaza_l_cExc)
            {
                // Exceptions become a result object carrying the message. Callers handle every
                // failure through the returned result, not through a catch.
                callaza_l_clsResultSP = new CALLAZA.Base.StoredProcs.CALLAZA_ResultSP();
                callaza_l_clsResultSP.CALLAZA_p_ErrorMsg = callaza_l_cExc.Message;
            }
            return (callaza_l_clsResultSP);
        }

        /// <summary>
        /// Funkcia pre nacitanie dat ohladne stavu pohybu.
        /// </summary>
        /// <param name="callaza_a_sUserTablePrimaryKey"></param>
        /// <returns></returns>
        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string callaza_l_sReturn = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_cDM_SelectSatusVyradenie = null;
            try
            {
                // Returns the first column of the first row, or "" when the movement has no row.
                // CALLAZA_m_VymazPohyb requires the status "N", while CALLAZA_m_PridajDoklad only
                // requires a non-empty value.
                string callaza_l_sSelect = callaza_i_sDM_SelectSatusVyradenie.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
                callaza_l_cDM_SelectSatusVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_cDM_SelectSatusVyradenie.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_l_sReturn = callaza_l_cDM_SelectSatusVyradenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + callaza_l_cExc.Message);
            }
            finally
            {
                //-----
                if (callaza_l_cDM_SelectSatusVyradenie != null)
                {
                    callaza_l_cDM_SelectSatusVyradenie.Dispose();
                }
            }
            return (callaza_l_sReturn);
        }

        /// <summary>
        /// Aktualizacia pohybu.
        /// </summary>
        /// <returns></returns>
        private bool CALLAZA_m_AktualizujPohyb()
        {
            bool callaza_l_bReturn = false;
            try
            {
                string callaza_l_sErrorMessage = "";
                CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                // The checks run in a fixed order: allowed disposal date, account resolution,
                // mandatory items, dates of other movements, then depreciation dates. Each failure
                // leaves its text in callaza_l_sErrorMessage for the matching else branch below.
                if (CALLAZA_m_KontrolaDatumuVyradenia(out callaza_l_sErrorMessage) == true)
                {
                    // Must come before the mandatory test. It fills the hidden accounts
                    // CALLAZA_EMD1, CALLAZA_EDAL1, CALLAZA_EPMD1 and CALLAZA_EPDL1 from the
                    // visible ones.
                    if (CALLAZA_m_NastavenieUctov(out callaza_l_sErrorMessage) == true)
                    {
                        // With a total price of zero, the four account items stop being mandatory.
                        // An asset without value can then be saved without accounts.
                        CALLAZA_m_UctyMandatory(false);
                        if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_l_sErrorMessage) == true)
                        {
                            // --- Overenie datumov pohybov, ked sa datumovo menil existujuci pohyb ---
                            if (CALLAZA_m_OverenieDatumovPohybov(out callaza_l_sErrorMessage, true) == true)
                            {
                                // Depreciation must be posted only up to the month before the
                                // application month. See CALLAZA_m_KontrolaDatumuOdpisov.
                                if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_l_sErrorMessage) == true)
                                {
                                    //-----
                                    CALLAZA_p_SboCompany.StartTransaction();
                                    // --- Nastav priznak vyradenia ---
                                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName, "U_CALLAZA_PPOH", "V");
                                    // --- Ak este nebolo zauctovane vyradenie, nastav priznak zauctovania na N ---
                                    if (CALLAZA_m_JeZauctovanieVyradenie(out callaza_l_sErrorMessage) == false)
                                    {
                                        // While the disposal is not posted, every save resets
                                        // U_CALLAZA_PZAU and U_CALLAZA_LOCK to "N"; U_CALLAZA_PPOH
                                        // is always written as "V". If the posting check finds no
                                        // row or throws, it reports true, and these two values are
                                        // then left out.
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                                    }

                                    // --- InvRequest ---
                                    if (CALLAZA_p_Items["CALLAZA_EINVR"].CALLAZA_p_Value != "" && CALLAZA_p_Items["CALLAZA_EINVRA"].CALLAZA_p_Value != "Y")
                                    {
                                        // U_CALLAZA_INVRA = "Y" is written while CALLAZA_EINVR
                                        // holds a value and CALLAZA_EINVRA is not yet "Y".
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_INVRA", callaza_i_sUserTableName, "U_CALLAZA_INVRA", "Y");
                                    }

                                    //-----
                                    int callaza_l_iOpakuj = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                    CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_cRecordResultUpdate = null;

                                    // Retries the update while the error text contains -2039,
                                    // waiting longer each time. With CALLAZA_p_OpakujPar = 3, the
                                    // first failure leaves 2 and waits (3-2)*2000 = 2000 ms, the
                                    // second waits 4000 ms, and the third waits 6000 ms and ends
                                    // the loop with that error. Any other outcome ends the loop at
                                    // once. Thread.Sleep blocks the calling thread during the
                                    // waits.
                                    while (callaza_l_iOpakuj > 0)
                                    {
                                        // A new transaction is opened if none is active at the
                                        // start of an attempt.
                                        if (CALLAZA_p_SboCompany.InTransaction == false)
                                        {
                                            CALLAZA_p_SboCompany.StartTransaction();
                                        }

                                        // Only the items marked as changed plus the additive
                                        // values are written to CALLAZA_MPOH.
                                        callaza_l_cRecordResultUpdate = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_Items.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                                        if (callaza_l_cRecordResultUpdate.CALLAZA_p_IsError == true && callaza_l_cRecordResultUpdate.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                        {
                                            // --- Opakovanie pri chybe -2039 s narastajucim cakanim ---
                                            callaza_l_iOpakuj--;
                                            System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - callaza_l_iOpakuj) * 2000);
                                        }
                                        else
                                        {
                                            callaza_l_iOpakuj = 0;
                                        }
                                    }

                                    // The additive values are kept for every retry and cleared
                                    // only once the loop is done.
                                    this.CALLAZA_p_AdditiveValues.Clear();
                                    if (callaza_l_cRecordResultUpdate.CALLAZA_p_IsError == true)
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + callaza_l_cRecordResultUpdate.CALLAZA_p_ErrorDescription);
                                    }
                                    else
                                    {
                                        // The asset card in CALLAZA_MEM receives the form-level
                                        // CALLAZA_p_ItemsChanged, a different collection from the
                                        // one used for CALLAZA_MPOH, and no additive values. A
                                        // failure here only shows a message; the finally block
                                        // then rolls back the movement update too.
                                        callaza_l_cRecordResultUpdate = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameForeign, this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, this.CALLAZA_p_ItemsChanged, null);
                                        if (callaza_l_cRecordResultUpdate.CALLAZA_p_IsError == true)
                                        {
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MEM:: " + callaza_l_cRecordResultUpdate.CALLAZA_p_ErrorDescription);
                                        }
                                        else
                                        {
                                            callaza_l_bReturn = true;
                                            // After a successful save the movement key becomes
                                            // callaza_i_sIDPohyb. The date check and the split
                                            // queries use that value later.
                                            callaza_i_sIDPohyb = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                            CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                                            if (this.CALLAZA_p_Items["CALLAZA_HPCDO"].CALLAZA_p_Value != "Y")
                                            {
                                                CALLAZA_m_SwitchItemEnable("CALLAZA_HPCDO", false);
                                            }
                                            if (CALLAZA_m_JeZauctovanieVyradenie(out callaza_l_sErrorMessage) == false)
                                            {
                                                // For an unposted disposal the asset card is
                                                // recalculated inside the same transaction. If that
                                                // fails, both record updates are rolled back and
                                                // false is returned.
                                                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_l_cStoredProcResult = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "N");
                                                if (callaza_l_cStoredProcResult.CALLAZA_p_IsError == true)
                                                {
                                                    callaza_l_bReturn = false;
                                                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_cStoredProcResult.CALLAZA_p_ErrorDescription);
                                                }
                                                else
                                                {
                                                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                                }
                                            }
                                            else
                                            {
                                                CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                            }

                                            // The parent is refreshed only when the save
                                            // succeeded. The non-short-circuit & gives the same
                                            // result here as && would.
                                            if (this.CALLAZA_p_ParentFormFDPDM != null & callaza_l_bReturn == true)
                                            {
                                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                            }
                                            else if (this.CALLAZA_p_ParentFormFDPPM != null & callaza_l_bReturn == true)
                                            {
                                                CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                                }
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                }
            }
            catch (Exception callaza_l_cExc)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + callaza_l_cExc.Message);
            }
            finally
            {

                //-----
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    // A transaction is still open here only after an error path. The result is
                    // forced to false and everything written in this call is rolled back.
                    callaza_l_bReturn = false;
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
            return (callaza_l_bReturn);
        }
        /// <summary>
        /// Vymazanie pohybu.
        /// </summary>
        private void CALLAZA_m_VymazPohyb()
        {
            // Deleting requires the status "N" from the status query; otherwise message
            // CALLAZA_m_VymazPohyb_01 is shown. The field callaza_i_sErrMsg carries the text of
            // whichever check fails.
            if (CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                // Business-level date check with mode 1 on the movement date, run before this
                // form's own checks.
                if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out callaza_i_sErrMsg, 1, this.CALLAZA_p_DatumPohybu) == true)
                {
                    // --- Skontroluj datumy pohybov ---
                    if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false) == true)
                    {
                        if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg) == true)
                        {
                            // The delete and the card recalculation commit together. An exception
                            // from here propagates to the ITEM_PRESSED handler, which shows it and
                            // leaves the form open.
                            CALLAZA_m_DeleteVyradenie(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                            if (this.CALLAZA_p_ParentFormFDPDM != null)
                            {
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            }
                            else if (this.CALLAZA_p_ParentFormFDPPM != null)
                            {
                                CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                            }
                            // The form closes only after the parent refresh, and must not be used
                            // after this point.
                            this.CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        }

        /// <summary>
        /// Stornovanie pohybu.
        /// </summary>
        private void CALLAZA_m_StornoPohybu()
        {
            string callaza_l_sErrorMessage = "";
            string callaza_l_sSelect = "";
            try
            {
                // Reversal needs a posted disposal, that is, true from
                // CALLAZA_m_JeZauctovanieVyradenie, followed by an allowed disposal date.
                if (CALLAZA_m_JeZauctovanieVyradenie(out callaza_l_sErrorMessage) == true)
                {
                    if (CALLAZA_m_KontrolaDatumuVyradenia(out callaza_l_sErrorMessage) == true)
                    {
                        // --- Kontrola, ci neexistuju vstupy do majetku s neskorsim DocDate nez ma pohyb ---
                        callaza_l_sSelect = callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        // The first query must return "0": no asset movements dated after this
                        // one.
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
                        {
                            // --- Kontrola, ci neexistuje zauctovany odpis majetku s neskorsim datumom nez ma pohyb ---
                            callaza_l_sSelect = callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter3", CALLAZA_m_DatumUplatnenia());
                            // The second query must return "0": no posted depreciation later than
                            // the date from CALLAZA_m_DatumUplatnenia.
                            if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
                            {
                                // --- Test pristupu pre stornovanie JE ---
                                if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    this.CALLAZA_p_SboForm.Freeze(true);
                                    // Nothing is reversed here. The journal-entry form opens with
                                    // this form as parent and its CALLAZA_p_Storno set. The
                                    // reversal happens when CALLAZA_m_SpracujZauctovanie runs with
                                    // its storno argument true.
                                    callaza_i_clsFDPUCV = (CALLAZA_FDPUCV)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUCV", this, true);
                                    callaza_i_clsFDPUCV.CALLAZA_p_Storno = true;
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_02");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                    }

                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + callaza_l_cExc.Message);
            }
            finally
            {
                //-----
                this.CALLAZA_p_SboForm.Freeze(false);
                // The form is unfrozen and redrawn on every path, including paths that never froze
                // it.
                this.CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Pridanie dokladu.
        /// </summary>
        private void CALLAZA_m_PridajDoklad()
        {
            // A non-empty status proves the movement row exists in the database. The key is copied
            // into CALLAZA_p_IDPohyb before the document form is created, so that form can reach
            // it through this parent.
            if (CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) != "")
            {
                this.callaza_i_bPressedPridajDoklad = true;
                CALLAZA_p_IDPohyb = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PridajDoklad_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        }

        /// <summary>
        /// Vymazanie dokladu.
        /// </summary>
        private void CALLAZA_m_VymazDoklad()
        {
            try
            {
                // Uses the document ID from the last matrix click. It then refreshes this form's
                // matrices, then the parent.
                CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));
                CALLAZA_m_RefreshDoklady();
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VymazDoklad :: " + callaza_l_cExc.Message);
            }
        }

        /// <summary>
        /// Zauctovanie pohybu.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        {
            string callaza_l_sErrorMessage = "";
            try
            {
                // CALLAZA_TPOZN is clicked before the checks, as
                // CALLAZA_m_SetItemsEnableZauctovane also does before disabling items.
                this.CALLAZA_p_Items["CALLAZA_TPOZN"].CALLAZA_m_Click();
                // Posting needs an existing disposal movement that is not yet posted and whose
                // residual price is not below zero.
                if (CALLAZA_m_ExistPohybVyradenie(out callaza_l_sErrorMessage) == true)
                {
                    if (CALLAZA_m_JeZauctovanieVyradenie(out callaza_l_sErrorMessage) == false)
                    {
                        if (CALLAZA_m_KontrolaZostatkovejCeny(out callaza_l_sErrorMessage) == true)
                        {
                            //-----
                            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                            {
                                // With system-currency evidence on and system-currency editing
                                // blocked, posting is refused with a message.
                                this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"));
                            }
                            else
                            {
                                // --- Test pristupu pre zauctovanie JE ---
                                if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    // The dialog collects dimensions, references, series and date.
                                    // It is kept in callaza_i_clsFDPUCV because
                                    // CALLAZA_m_SpracujZauctovanie and the flag writers later read
                                    // its CALLAZA_p_StrediskoJePPR.
                                    callaza_i_clsFDPUCV = (CALLAZA_FDPUCV)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUCV", this, true);
                                }
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + callaza_l_cExc.Message);
            }
        }

        /// <summary>
        /// Nastavenie priznaku zauctovania.
        /// </summary>
        private void CALLAZA_m_NastavPriznakZauctovania(ref bool callaza_a_bCostingCodeMD2)
        {
            CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_clsPohybyUpdateChangedItems;

            // Marks the movement as posted and locked, and stores the internal document number
            // taken while building the journal entries. It must therefore run after
            // CALLAZA_m_ZauctujJournalEntries in the same call.
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");
            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName, "U_CALLAZA_IDOK", callaza_i_sInternyDoklad);
            // When the residual is split by cost centre, the parent's first cost code
            // CALLAZA_EKST1 is also stored in U_CALLAZA_OCR. That value is read from
            // CALLAZA_p_ParentFormFDPDM only.
            if (callaza_i_bZauctujZostatkovuCenu == true && callaza_i_clsFDPUCV != null && callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR == true && callaza_a_bCostingCodeMD2 == true)
            {
                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PPR", callaza_i_sUserTableName, "U_CALLAZA_OCR", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value);
            }

            // Passing null changed items means only these additive values are written.
            callaza_l_clsPohybyUpdateChangedItems = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, this.CALLAZA_p_AdditiveValues);
            this.CALLAZA_p_AdditiveValues.Clear();
            // Cleared so a later posting from the same form cannot reuse the number.
            callaza_i_sInternyDoklad = "";

            if (callaza_l_clsPohybyUpdateChangedItems.CALLAZA_p_IsError == true)
            {
                // Throwing lets CALLAZA_m_SpracujZauctovanie roll back the journal entries already
                // added in its transaction.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_NastavPriznakZauctovania MPOH:: " +
                        callaza_l_clsPohybyUpdateChangedItems.CALLAZA_p_ErrorDescription);
            }
        }

        /// <summary>
        /// Update priznaku zauctovania.
        /// </summary>
        private void CALLAZA_m_UpdatePriznakZauctovania(ref bool callaza_a_bCostingCodeMD2)
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsResult = null;
            try
            {
                // Same result through SQL template 34. callaza_parameter1 is the movement key,
                // callaza_parameter2 the internal number, and callaza_parameter3 the cost code or
                // empty text, under the same condition that guards U_CALLAZA_OCR.
                string callaza_l_sUpdatePriznakZauctovania = callaza_i_sDM_UpdatePriznakZauctovania.Replace("callaza_parameter1", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_l_sUpdatePriznakZauctovania = callaza_l_sUpdatePriznakZauctovania.Replace("callaza_parameter2", callaza_i_sInternyDoklad);
                if (callaza_i_bZauctujZostatkovuCenu == true && callaza_i_clsFDPUCV != null && callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR == true && callaza_a_bCostingCodeMD2 == true)
                {
                    callaza_l_sUpdatePriznakZauctovania = callaza_l_sUpdatePriznakZauctovania.Replace("callaza_parameter3", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value);
                }
                else
                {
                    callaza_l_sUpdatePriznakZauctovania = callaza_l_sUpdatePriznakZauctovania.Replace("callaza_parameter3", "");
                }
                // The update runs through CALLAZA_m_GetDataSupply; the returned object is only
                // disposed.
                callaza_l_clsResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sUpdatePriznakZauctovania);
                callaza_i_sInternyDoklad = "";
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception("CALLAZA_m_UpdatePriznakZauctovania :: " + callaza_l_cExc.Message);
            }
            finally
            {
                //-----
                if (callaza_l_clsResult != null)
                {
                    callaza_l_clsResult.Dispose();
                }
            }
        }

        /// <summary>
        /// Zauctovanie pohybu.
        /// </summary>
        private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD1, bool callaza_a_bCostingCodeDAL1, bool callaza_a_bProjectCodeMD1, bool callaza_a_bProjectCodeDAL1,
                    string callaza_a_sRef1_1, bool callaza_a_bCostingCodeMD2, bool callaza_a_bCostingCodeDAL2, bool callaza_a_bProjectCodeMD2, bool callaza_a_bProjectCodeDAL2,
                    string callaza_a_sRef1_2, bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3)
        {
            // The internal document number is fetched first. It goes into Reference2 of every line
            // and header of both entries, and later into U_CALLAZA_IDOK.
            callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);

            string callaza_l_sMemoStorno = "";
            // Total prices come from the cached callaza_i_sDM_CelkovaCena and from CALLAZA_ECMSM.
            double callaza_l_dObstaranieCeny = CALLAZA_m_ParseDouble(callaza_i_sDM_CelkovaCena);
            double callaza_l_dObstaranieCenySM = CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ECMSM"].CALLAZA_p_ValueConverted);

            // --- Prepinac pre storno ---      
            if (callaza_a_bStorno == true)
            {
                // A reversal posts the same lines with negated amounts and with memos prefixed by
                // the storno text. Example: a total of 1200.50 becomes -1200.50 on both the debit
                // and the credit line.
                callaza_l_dObstaranieCeny = (-1) * callaza_l_dObstaranieCeny;
                callaza_l_dObstaranieCenySM = (-1) * callaza_l_dObstaranieCenySM;

                callaza_l_sMemoStorno = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01");
            }


            // --- Celkova cena ---
            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries callaza_l_clsJournalEntries = null;
            CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine callaza_l_clsJournalEntriesLine = null;

            // First entry, for the total price, built only when both total-price templates exist.
            // It debits CALLAZA_EMD1 and credits CALLAZA_EDAL1 with the same amount, each line
            // naming the other account as contra account, so the entry balances.
            if (callaza_i_bZauctujCelkovuCenu == true)
            {
                // --- Pohyb MD ---
                callaza_l_clsJournalEntries = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);
                callaza_l_clsJournalEntriesLine = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                callaza_l_clsJournalEntriesLine.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLine.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLine.CALLAZA_p_Debit = callaza_l_dObstaranieCeny;

                // System-currency amounts are set only when system-currency evidence is enabled.
                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_DebitSys = callaza_l_dObstaranieCenySM;
                }

                // --- Coding accounts ---
                if (callaza_a_bCostingCodeMD1)
                {
                    // A CALLAZA_FDPDM parent supplies five cost dimensions, CALLAZA_EKST1 to
                    // CALLAZA_EKST5. A CALLAZA_FDPPM parent supplies only CALLAZA_CKST, in the
                    // first dimension. With the flag off, all five are blanked explicitly.
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;

                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
                    }
                }
                else
                {
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode = "";
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode2 = "";
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode3 = "";
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode4 = "";
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode5 = "";
                }

                // --- Projektovy kod ---
                if (callaza_a_bProjectCodeMD1)
                {
                    // The project code comes from the parent's CALLAZA_EPRJ when the flag is set
                    // and is blank otherwise.
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                }
                else
                {
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = "";
                }

                // Reference1 is the caller's first reference, Reference2 the internal number, and
                // AdditionalReference the caller's third reference.
                callaza_l_clsJournalEntriesLine.CALLAZA_p_Reference1 = callaza_a_sRef1_1;
                callaza_l_clsJournalEntriesLine.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_clsJournalEntriesLine.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                callaza_l_clsJournalEntriesLine.CALLAZA_p_LineMemo = callaza_l_sMemoStorno + this.callaza_i_sMemoJE1 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                // The branch ID is taken from the parent's CALLAZA_CBPL only when branches are
                // enabled.
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    }
                }
                //-----

                // --- Pohyb DAL ---
                CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine callaza_l_clsJournalEntriesLineCredit = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
                // The credit line mirrors the debit: the accounts are swapped, the amount is the
                // same, and the dimensions follow the DAL flags.
                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_Credit = callaza_l_dObstaranieCeny;

                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CreditSys = callaza_l_dObstaranieCenySM;
                }

                // --- Coding accounts ---
                if (callaza_a_bCostingCodeDAL1)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;

                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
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

                // --- Projektovy kod ---
                if (callaza_a_bProjectCodeDAL1)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                }
                else
                {
                    callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_ProjectCode = "";
                }

                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_Reference1 = callaza_a_sRef1_1;
                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_AdditionalReference = callaza_a_sRef3;

                callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_LineMemo = callaza_l_sMemoStorno + this.callaza_i_sMemoJE1 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntriesLineCredit.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    }
                }
                //-----

                // --- Informacie pre JE ---
                callaza_l_clsJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
                // The tax date equals the reference date, both taken from the caller's date text.
                callaza_l_clsJournalEntries.CALLAZA_p_TaxDate = callaza_l_clsJournalEntries.CALLAZA_p_ReferenceDate;
                // A series of 0 leaves the series unset.
                if (callaza_a_iSeries != 0)
                {
                    callaza_l_clsJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
                }

                callaza_l_clsJournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                // The header gets a project code when either line carries one; | on two bools
                // evaluates like || here.
                if ((callaza_a_bProjectCodeMD1 | callaza_a_bProjectCodeDAL1))
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                }
                else
                {
                    callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = "";
                }
                // The header Reference is the caller's first reference; the memo repeats the line
                // memo.
                callaza_l_clsJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1_1;
                callaza_l_clsJournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;
                callaza_l_clsJournalEntries.CALLAZA_p_Memo = callaza_l_sMemoStorno + this.callaza_i_sMemoJE1 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                //-----

                // --- Informacie pre JE line ---
                callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLine);
                // The debit line is added before the credit line, and the entry is handed over
                // only after both lines are in.
                callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLineCredit);

                // --- Add Journal entries ---
                callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_clsJournalEntries);
            }
            // --- Zostatkova cena ---
            //-----
            if (this.callaza_i_bZauctujZostatkovuCenu == true)
            {
                // Second entry, for the residual price, built only when both residual templates
                // exist.
                callaza_l_clsJournalEntries = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);
                // --- Rozpis zostatkovej ceny na strediska ---
                //-----
                if (callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR == true && callaza_a_bCostingCodeMD2 == true)
                {
                    // --- Obstaravanie ---
                    foreach (DataRow callaza_l_drRow in callaza_i_dtZostatkovaCenaPomerna.Rows)
                    {
                        // Split case: one debit line per row of callaza_i_dtZostatkovaCenaPomerna,
                        // carrying that row's part (CiastkaZC_STR and CiastkaZCSM_STR). The row's
                        // centre STR goes into the first cost code only.
                        // CALLAZA_m_SpracujZauctovanie loads the table under the same condition.
                        callaza_l_dObstaranieCeny = CALLAZA_m_ParseDouble(callaza_l_drRow["CiastkaZC_STR"].ToString());
                        callaza_l_dObstaranieCenySM = CALLAZA_m_ParseDouble(callaza_l_drRow["CiastkaZCSM_STR"].ToString());

                        if (callaza_a_bStorno == true)
                        {
                            callaza_l_dObstaranieCeny = (-1) * callaza_l_dObstaranieCeny;
                            callaza_l_dObstaranieCenySM = (-1) * callaza_l_dObstaranieCenySM;
                        }

                        callaza_l_clsJournalEntriesLine = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);

                        callaza_l_clsJournalEntriesLine.CALLAZA_p_ShortName = CALLAZA_p_Items["CALLAZA_EPMD1"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_ContraAccount = CALLAZA_p_Items["CALLAZA_EPDL1"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_Debit = callaza_l_dObstaranieCeny;

                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                        {
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_DebitSys = callaza_l_dObstaranieCenySM;
                        }

                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode = callaza_l_drRow["STR"].ToString();

                        // --- Projektovy kod ---
                        if (callaza_a_bProjectCodeMD2)
                        {
                            if (this.CALLAZA_p_ParentFormFDPDM != null)
                            {
                                callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                            }
                            else if (this.CALLAZA_p_ParentFormFDPPM != null)
                            {
                                callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                            }
                        }
                        else
                        {
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = "";
                        }

                        callaza_l_clsJournalEntriesLine.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_LineMemo = callaza_l_sMemoStorno + this.callaza_i_sMemoJE2 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                        {
                            if (this.CALLAZA_p_ParentFormFDPDM != null)
                            {
                                callaza_l_clsJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                            }
                            else if (this.CALLAZA_p_ParentFormFDPPM != null)
                            {
                                callaza_l_clsJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                            }
                        }

                        callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLine);
                    }

                    // The credit later uses the whole residual price, so the entry balances only
                    // when the row parts add up to it. Example: a residual of 900 with rows of 600
                    // and 300 gives debits of 600 and 300 and one credit of 900.
                    callaza_l_dObstaranieCeny = callaza_i_dZostCena;
                    callaza_l_dObstaranieCenySM = CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted);

                    if (callaza_a_bStorno == true)
                    {
                        callaza_l_dObstaranieCeny = (-1) * callaza_l_dObstaranieCeny;
                        callaza_l_dObstaranieCenySM = (-1) * callaza_l_dObstaranieCenySM;
                    }
                }
                else
                {
                    // Without a split there is a single debit of the whole residual, with the
                    // usual cost-code and project handling.
                    callaza_l_dObstaranieCeny = callaza_i_dZostCena;
                    callaza_l_dObstaranieCenySM = CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_EZCMSM"].CALLAZA_p_ValueConverted);

                    if (callaza_a_bStorno == true)
                    {
                        callaza_l_dObstaranieCeny = (-1) * callaza_l_dObstaranieCeny;
                        callaza_l_dObstaranieCenySM = (-1) * callaza_l_dObstaranieCenySM;
                    }

                    // --- Obstaravanie ---
                    callaza_l_clsJournalEntriesLine = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EPMD1"].CALLAZA_p_Value;
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EPDL1"].CALLAZA_p_Value;
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_Debit = callaza_l_dObstaranieCeny;

                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_DebitSys = callaza_l_dObstaranieCenySM;
                    }

                    // --- Coding accounts ---
                    if (callaza_a_bCostingCodeMD2)
                    {
                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                        {
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
                        }
                        else if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
                        }
                    }
                    else
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode = "";
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode2 = "";
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode3 = "";
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode4 = "";
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode5 = "";
                    }

                    // --- Projektovy kod ---
                    if (callaza_a_bProjectCodeMD2)
                    {
                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                        {
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                        else if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                        }
                    }
                    else
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = "";
                    }

                    callaza_l_clsJournalEntriesLine.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_LineMemo = callaza_l_sMemoStorno + this.callaza_i_sMemoJE2 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                        {
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                        }
                        else if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            callaza_l_clsJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                        }
                    }

                    callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLine);
                }

                // --- Opravna polozka ---
                callaza_l_clsJournalEntriesLine = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
                // Credit of the residual on CALLAZA_EPDL1 against CALLAZA_EPMD1. It uses the
                // amount left in callaza_l_dObstaranieCeny by either branch, already negated for a
                // reversal.
                callaza_l_clsJournalEntriesLine.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EPDL1"].CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLine.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EPMD1"].CALLAZA_p_Value;
                callaza_l_clsJournalEntriesLine.CALLAZA_p_Credit = callaza_l_dObstaranieCeny;

                if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CreditSys = callaza_l_dObstaranieCenySM;
                }

                // --- Coding accounts ---
                if (callaza_a_bCostingCodeDAL2)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode2 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode3 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode4 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode5 = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;

                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CKST"].CALLAZA_p_Value;
                    }
                }
                else
                {
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode = "";
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode2 = "";
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode3 = "";
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode4 = "";
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_CostingCode5 = "";
                }

                // --- Projektovy kod ---
                if (callaza_a_bProjectCodeDAL2)
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                }
                else
                {
                    callaza_l_clsJournalEntriesLine.CALLAZA_p_ProjectCode = "";
                }

                callaza_l_clsJournalEntriesLine.CALLAZA_p_Reference1 = callaza_a_sRef1_2;
                callaza_l_clsJournalEntriesLine.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_clsJournalEntriesLine.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
                callaza_l_clsJournalEntriesLine.CALLAZA_p_LineMemo = callaza_l_sMemoStorno + this.callaza_i_sMemoJE2 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntriesLine.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    }
                }

                // --- Add journal entries line ---
                callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJournalEntriesLine);
                //-----

                // --- Informacie pre JE ---
                callaza_l_clsJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
                // The header follows the same rules as the first entry but uses the residual
                // flags, MemoJE2 and the second reference.
                callaza_l_clsJournalEntries.CALLAZA_p_TaxDate = callaza_l_clsJournalEntries.CALLAZA_p_ReferenceDate;
                if (callaza_a_iSeries != 0)
                {
                    callaza_l_clsJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
                }

                callaza_l_clsJournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
                callaza_l_clsJournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;
                if ((callaza_a_bProjectCodeMD2 | callaza_a_bProjectCodeDAL2))
                {
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                    else if (this.CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
                    }
                }
                else
                {
                    callaza_l_clsJournalEntries.CALLAZA_p_ProjectCode = "";
                }

                // The header Reference takes the caller's second reference, since this entry
                // belongs to the residual price.
                callaza_l_clsJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1_2;
                callaza_l_clsJournalEntries.CALLAZA_p_Memo = callaza_l_sMemoStorno + this.callaza_i_sMemoJE2 + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                // --- Pridaj do DI API ---
                callaza_l_clsJournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_clsJournalEntries);
            }
        }

        /// <summary>
        /// Kontrola, ci existuje pohyb vyradenia.
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns></returns>
        private bool CALLAZA_m_ExistPohybVyradenie(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bReturn = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_cDM_SelectKontrolaVyradenia = null;
            try
            {
                // Counts the disposal movement by asset and movement key. A first value other than
                // "0" means it exists. "0" gives message _01. No rows gives false with an empty
                // message, and exceptions become message text.
                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaVyradenia.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_l_cDM_SelectKontrolaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_cDM_SelectKontrolaVyradenia.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_cDM_SelectKontrolaVyradenia.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        callaza_l_bReturn = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ExistPohybVyradenie_01");
                    }
                }
            }
            catch (Exception callaza_l_cExc)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybVyradenie :: " + callaza_l_cExc.Message;
            }
            finally
            {
                if (callaza_l_cDM_SelectKontrolaVyradenia != null)
                {
                    callaza_l_cDM_SelectKontrolaVyradenia.Dispose();
                }
            }
            return (callaza_l_bReturn);
        }

        /// <summary>
        /// Kontrola zostatkovej ceny.
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns></returns>
        private bool CALLAZA_m_KontrolaZostatkovejCeny(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bReturn = false;
            callaza_a_sErrorMessage = "";

            // Only a negative residual fails; zero passes. The check reads the cached
            // callaza_i_dZostCena, so a change to CALLAZA_EZCM after loading is not seen.
            if (this.callaza_i_dZostCena >= 0)
            {
                callaza_l_bReturn = true;
            }
            else
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaZostatkovejCeny_03");
            }
            return (callaza_l_bReturn);
        }

        /// <summary>
        /// Kontrola na zauctovanie pohybu vyradenia majetku.
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns></returns>
        private bool CALLAZA_m_JeZauctovanieVyradenie(out string callaza_a_sErrorMessage)
        {
            // Starts as true, so when the query returns no row or throws, the disposal counts as
            // posted. Only a first value of "0" means not posted. Any other value sets message
            // _01, which callers testing for false do not show.
            bool callaza_l_bReturn = true;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_cDM_SelectKontrolaZauctovaniaVyradenia = null;
            try
            {
                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaZauctovaniaVyradenia.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_l_cDM_SelectKontrolaZauctovaniaVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_cDM_SelectKontrolaZauctovaniaVyradenia.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_cDM_SelectKontrolaZauctovaniaVyradenia.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                    {
                        callaza_l_bReturn = false;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_JeZauctovanieVyradenie_01");
                    }
                }
            }
            catch (Exception callaza_l_cExc)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieVyradenie :: " + callaza_l_cExc.Message;
            }
            finally
            {
                //-----
                if (callaza_l_cDM_SelectKontrolaZauctovaniaVyradenia != null)
                {
                    callaza_l_cDM_SelectKontrolaZauctovaniaVyradenia.Dispose();
                }
            }
            return (callaza_l_bReturn);
        }

        /// <summary>
        /// Funkcia pre rozhodnutie aktivacii a upravu VoA.
        /// </summary>
        /// <param name="callaza_a_sItemUID"></param>
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
        {
            switch (callaza_a_sItemUID)
            {
                case "CALLAZA_BMD":
                    {
                        // Each button stores its own template, CALLAZA_EUP1 to CALLAZA_EUP4, in
                        // callaza_i_sValueOfAccount before the chooser opens. The chooser can read
                        // it through CALLAZA_p_ValueOfAccount.
                        callaza_i_sValueOfAccount = this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value;
                        CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                        break;
                    }
                case "CALLAZA_BDAL":
                    {
                        callaza_i_sValueOfAccount = this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value;
                        CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                        break;
                    }
                case "CALLAZA_BPMD":
                    {
                        callaza_i_sValueOfAccount = this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value;
                        CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                        break;
                    }
                case "CALLAZA_BPDL":
                    {
                        callaza_i_sValueOfAccount = this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value;
                        CALLAZA_m_HandleValueOfAccount(callaza_a_sItemUID);
                        break;
                    }
            }
        }

        /// <summary>
        /// Funkcia pre aktivaciu formulara.
        /// </summary>
        /// <param name="callaza_a_sItemUID"></param>
        private void CALLAZA_m_HandleValueOfAccount(string callaza_a_sItemUID)
        {
            // With an empty template, no flag is set, no chooser opens, and message _01 is shown.
            if (callaza_i_sValueOfAccount != string.Empty)
            {
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_BMD":
                        {
                            callaza_i_bPressed_VyradenieUctujMD = true;
                            break;
                        }
                    case "CALLAZA_BDAL":
                        {
                            callaza_i_bPressed_VyradenieUctujDAL = true;
                            break;
                        }
                    case "CALLAZA_BPMD":
                        {
                            callaza_i_bPressed_OdpisyUctujMD = true;
                            break;
                        }
                    case "CALLAZA_BPDL":
                        {
                            callaza_i_bPressed_OdpisyUctujDAL = true;
                            break;
                        }
                }
                // The chooser is created while this form is frozen, with this form as its parent.
                this.CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
                this.CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleValueOfAccount_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        }

        /// <summary>
        /// Funkcia pre handle pri zmene polozky sposobu vyradenia.
        /// </summary>
        /// <param name="callaza_a_bLoadForm"></param>
        private void CALLAZA_m_HandleComboCSVM(bool callaza_a_bLoadForm)
        {
            try
            {
                string callaza_l_sKontrolaTU = "";
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    // The type check runs for the asset the parent points to. With neither parent
                    // set, the query is not run and the result keeps its initial value.
                    callaza_l_sKontrolaTU = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectKontrolaTU.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok));
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_sKontrolaTU = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectKontrolaTU.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok));
                }
                // A result of "0" disables the posting button and shows a warning whose %par1%
                // marker is replaced by a line break. Nothing in this method enables the button
                // again when the check passes.
                if (callaza_l_sKontrolaTU == "0")
                {
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleComboCSVM_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
                string callaza_l_sSposobVyradenia = this.CALLAZA_p_Items["CALLAZA_CSVM"].CALLAZA_p_Value;
                // The freeze taken here is released in finally on every path.
                this.CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_m_VyplnSablonuPredkontacie(callaza_l_sSposobVyradenia);
                // On a user change (not during load), the displayed accounts are cleared and
                // proposed again from the new template. On load the stored accounts stay.
                if (callaza_a_bLoadForm == false)
                {
                    CALLAZA_m_VymazPredkontacie();
                    CALLAZA_m_HandleUcet();
                }

                // Buttons, mandatory flags and posting flags are all derived from CALLAZA_EUP1 to
                // CALLAZA_EUP4. They must therefore follow the template fill above.
                CALLAZA_m_HandlePredkontacieButtons();

                // Each account item is mandatory exactly when its template is non-empty: EUP1 for
                // EMD, EUP2 for EDAL, EUP3 for EPMD and EUP4 for EPDL.
                if (this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Mandatory = false;
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Mandatory = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Mandatory = false;
                }
                // Recomputes which of the two journal entries will be posted, from the same four
                // templates.
                CALLAZA_m_NastavZauctovanie();
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleComboCSVM :: " + callaza_l_cExc.Message);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// Funkcia pre povolenie/zakazanie tlacidiel s predkontaciami podla toho ci v sablone predkontacie existuju predkontacie.
        /// </summary>
        private void CALLAZA_m_HandlePredkontacieButtons()
        {
            try
            {
                // Each account button is enabled only while its template holds a value.
                if (this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_BMD"].CALLAZA_p_SboItem.Enabled = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_BMD"].CALLAZA_p_SboItem.Enabled = false;
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_BDAL"].CALLAZA_p_SboItem.Enabled = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_BDAL"].CALLAZA_p_SboItem.Enabled = false;
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_BPMD"].CALLAZA_p_SboItem.Enabled = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_BPMD"].CALLAZA_p_SboItem.Enabled = false;
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
                {
                    this.CALLAZA_p_Items["CALLAZA_BPDL"].CALLAZA_p_SboItem.Enabled = true;
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_BPDL"].CALLAZA_p_SboItem.Enabled = false;
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandlePredkontacieButtons :: " + callaza_l_cExc.Message);
            }

        }

        /// <summary>
        /// Funkcia pre vyplnenie sablony predkontacie.
        /// </summary>
        /// <param name="callaza_a_sSposobVyradenia"></param>
        private void CALLAZA_m_VyplnSablonuPredkontacie(string callaza_a_sSposobVyradenia)
        {
            string callaza_l_sSelect = "";

            // Disposal method codes choose a template query: E Predaj, F Likvidacia, G VecnyVklad,
            // H BezodplatnyPrevod, I Darovanie, J MankoSkody, V Skody, Z DelimRestitucie, X
            // PredajOsobUzivanie, Y VyradenieDoodpisovaneho. Each is filled with the asset ID. Any
            // other code leaves callaza_l_sSelect at its initial value.
            switch (callaza_a_sSposobVyradenia)
            {
                case "E":
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaPredaj.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        break;
                    }
                case "F":
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaLikvidacia.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        break;
                    }
                case "G":
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaVecnyVklad.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        break;
                    }
                case "H":
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaBezodplatnyPrevod.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        break;
                    }
                case "I":
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaDarovanie.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        break;
                    }
                case "J":
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaMankoSkody.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        break;
                    }
                case "V":
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaSkody.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        break;
                    }
                case "Z":
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaDelimRestitucie.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        break;
                    }
                case "X":
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaPredajOsobUzivanie.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        break;
                    }
                case "Y":
                    {
                        callaza_l_sSelect = callaza_i_sDM_SelectPredkontaciaVyradenieDoodpisovaneho.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        break;
                    }
            }

            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_cTableDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

            if (callaza_l_cTableDataSupply.CALLAZA_p_Rows.Count > 0)
            {
                CALLAZA.Base.DataSupply.CALLAZA_Row callaza_l_cRow = callaza_l_cTableDataSupply.CALLAZA_p_Rows[0];
                // Each column of the first row is written into the form item of the same name, so
                // the query's column names must be item UIDs of this form. A value of "0" becomes
                // empty, so a zero reads as no template account. Example: a column CALLAZA_EUP3
                // returning "0" would leave that item empty and later disable CALLAZA_BPMD and
                // residual posting.
                foreach (CALLAZA.Base.DataSupply.CALLAZA_Column callaza_l_cColumn in callaza_l_cRow.CALLAZA_p_Columns)
                {
                    string callaza_l_sValue = callaza_l_cRow.CALLAZA_p_Columns[callaza_l_cColumn.CALLAZA_p_Name].CALLAZA_p_Value;
                    if (callaza_l_sValue == "0")
                    {
                        callaza_l_sValue = string.Empty;
                    }
                    CALLAZA_p_Items[callaza_l_cColumn.CALLAZA_p_Name].CALLAZA_p_Value = callaza_l_sValue;
                }
            }

            if (callaza_l_cTableDataSupply != null)
            {
                callaza_l_cTableDataSupply.Dispose();
            }


        }
        /// <summary>
        /// Funkcia pre vymazanie predkontacii.
        /// </summary>
        private void CALLAZA_m_VymazPredkontacie()
        {
            CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value = string.Empty;
            CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value = string.Empty;
        }

        /// <summary>
        /// Nastavenie zauctovania
        /// </summary>
        private void CALLAZA_m_NastavZauctovanie()
        {

            // The total-price entry needs both CALLAZA_EUP1 and CALLAZA_EUP2. Example: EUP1 filled
            // and EUP2 empty gives no total-price entry, even though CALLAZA_EMD is still
            // mandatory.
            if (this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty && this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
            {
                callaza_i_bZauctujCelkovuCenu = true;
            }
            else
            {
                callaza_i_bZauctujCelkovuCenu = false;
            }

            // The residual entry needs both CALLAZA_EUP3 and CALLAZA_EUP4. The result is exposed
            // through CALLAZA_p_ZauctujZostatkovuCenu.
            if (this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty && this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
            {
                callaza_i_bZauctujZostatkovuCenu = true;
            }
            else
            {
                callaza_i_bZauctujZostatkovuCenu = false;
            }
        }

        /// <summary>
        /// Kontrola datumu vyradenia
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns></returns>
        private bool CALLAZA_m_KontrolaDatumuVyradenia(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bReturn = false;
            string callaza_l_sSelect = "";
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_cDM_SelectDfwcKontrolaDatumuVyradenia = null;
            try
            {
                // The movement date goes into the query, and only a first value of "1" passes. No
                // rows gives false with an empty message; an exception becomes the message text.
                callaza_l_sSelect = callaza_i_sDM_SelectKontrolaDatumuVyradenia.Replace("callaza_parameter", CALLAZA_p_DatumPohybu);
                callaza_l_cDM_SelectDfwcKontrolaDatumuVyradenia = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_cDM_SelectDfwcKontrolaDatumuVyradenia.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_cDM_SelectDfwcKontrolaDatumuVyradenia.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                    {
                        callaza_l_bReturn = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuVyradenia_01");
                    }
                }
            }
            catch (Exception callaza_l_cExc)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuVyradenia: " + callaza_l_cExc.Message;
            }
            finally
            {
                //-----
                if (callaza_l_cDM_SelectDfwcKontrolaDatumuVyradenia != null)
                {
                    callaza_l_cDM_SelectDfwcKontrolaDatumuVyradenia.Dispose();
                }
            }
            return (callaza_l_bReturn);
        }

        /// <summary>
        /// Overenie datumov pohybov
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <param name="callaza_a_bOverDatumPohybu"></param>
        /// <returns></returns>
        private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu)
        {
            bool callaza_l_bReturn = false;
            callaza_a_sErrorMessage = "";
            string callaza_l_sDatumPohybu = this.CALLAZA_p_DatumPohybu;
            string callaza_l_sSelect = String.Empty;
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_cDM_SelectMaximalnyDatum = null;

            try
            {
                if (this.CALLAZA_p_ParentFormFDPDM != null)
                {
                    // The query gets the asset ID from the parent, plus this movement's ID, or -1
                    // while callaza_i_sIDPohyb is empty.
                    callaza_l_sSelect = callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok.ToString());
                }
                else if (this.CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_l_sSelect = callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok.ToString());
                }
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_i_sIDPohyb.ToString() != "" ? callaza_i_sIDPohyb.ToString() : "-1");
                callaza_l_cDM_SelectMaximalnyDatum = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_cDM_SelectMaximalnyDatum.CALLAZA_p_Rows.Count > 0)
                {
                    // The movement date and MaxDatum are both converted from SQL form and then
                    // parsed before comparing.
                    DateTime callaza_l_dtDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumPohybu));
                    DateTime callaza_l_dtMaxDatum = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_cDM_SelectMaximalnyDatum.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));
                    string callaza_l_sPohybDatum = callaza_l_cDM_SelectMaximalnyDatum.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;
                    // The movement date must not be earlier than MaxDatum. Example: if the latest
                    // other movement is on the 10th and this one on the 5th of the same month,
                    // message _01 is returned.
                    if (callaza_l_dtDatumPohybu >= callaza_l_dtMaxDatum)
                    {
                        // When callaza_a_bOverDatumPohybu is true (the save path) and the query
                        // returns a DatumPohybu value, the date must also not be later than that
                        // value. The delete path passes false and skips this. No rows gives false
                        // with an empty message.
                        if (callaza_l_sPohybDatum != "" & callaza_a_bOverDatumPohybu)
                        {
                            DateTime callaza_l_dtPohybDatum = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sPohybDatum));
                            if (callaza_l_dtDatumPohybu <= callaza_l_dtPohybDatum)
                            {
                                callaza_l_bReturn = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_02");
                            }
                        }
                        else
                        {
                            callaza_l_bReturn = true;
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_01");
                    }
                }
            }
            catch (Exception callaza_l_cExc)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + callaza_l_cExc.Message;
            }
            finally
            {
                //-----
                if (callaza_l_cDM_SelectMaximalnyDatum != null)
                {
                    callaza_l_cDM_SelectMaximalnyDatum.Dispose();
                }
            }
            return (callaza_l_bReturn);
        }

        /// <summary>
        /// Disabluje polozky, ak je vyradenie zauctovane, a vyradenie je potom nemodifikovatelne.
        /// </summary>
        private void CALLAZA_m_SetItemsEnableZauctovane()
        {
            // Once CALLAZA_HPZAU is "Y", method, date, flags, account buttons and the posting
            // button become read-only. The reversal button CALLAZA_BSP is not in the list and
            // stays usable.
            if (this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
            {
                // CALLAZA_TPOZN is clicked before any item is disabled.
                this.CALLAZA_p_Items["CALLAZA_TPOZN"].CALLAZA_m_Click();

                //-----
                CALLAZA_m_SwitchItemEnable("CALLAZA_CSVM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EDVM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BPMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BPDL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HPCDO", false);
            }
        }

        /// <summary>
        /// Nastavenie uctov pohybov.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bReturn = false;
            callaza_a_sErrorMessage = "";
            // Each pair maps a hidden posting account (ending in 1), read by the journal lines, to
            // the visible item the user edits.
            string[,] callaza_l_aItems = new string[,]{ { "CALLAZA_EMD1", "CALLAZA_EMD" },
                                                    { "CALLAZA_EDAL1", "CALLAZA_EDAL" },
                                                    { "CALLAZA_EPMD1", "CALLAZA_EPMD" },
                                                    { "CALLAZA_EPDL1", "CALLAZA_EPDL" }};

            System.Collections.Hashtable callaza_l_cNeplatneMandatoryUcty = new System.Collections.Hashtable();

            try
            {
                // --- vyprazdnenie poloziek ---
                for (int callaza_l_iIter = 0; callaza_l_iIter < (callaza_l_aItems.Length / 2); callaza_l_iIter++)
                {
                    // All four hidden accounts are cleared first. Under segmentation, a pair whose
                    // visible item is not mandatory therefore stays empty.
                    this.CALLAZA_p_Items[callaza_l_aItems[callaza_l_iIter, 0]].CALLAZA_p_Value = "";

                    if (this.CALLAZA_p_Items[callaza_l_aItems[callaza_l_iIter, 1]].CALLAZA_p_Mandatory)
                    {
                        // Hashtable.Add throws on a duplicate key; the four visible UIDs here are
                        // distinct.
                        callaza_l_cNeplatneMandatoryUcty.Add(callaza_l_aItems[callaza_l_iIter, 1], "");
                    }
                }

                // --- naplnenie poloziek ---
                if (callaza_l_cNeplatneMandatoryUcty.Count > 0)
                {
                    // With account segmentation, visible values are formatted codes and have to be
                    // resolved to internal account codes by query.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        // The separator marker is replaced in the stored template field itself, so
                        // later calls find no marker left to replace.
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);
                        string callaza_l_sSQL = "";
                        string callaza_l_sSQLsqt = "";
                        string callaza_l_sUnion = "";

                        for (int callaza_l_iIter = 0; callaza_l_iIter < (callaza_l_aItems.Length / 2); callaza_l_iIter++)
                        {
                            if (callaza_l_cNeplatneMandatoryUcty.ContainsKey(callaza_l_aItems[callaza_l_iIter, 1]))
                            {
                                // Builds one SELECT per mandatory pair, joined with " UNION ".
                                // callaza_ItemINValue takes the visible value and
                                // callaza_ItemUIDOut the hidden UID, so each row names the item it
                                // fills. Example: with EMD and EPMD mandatory, two SELECTs are
                                // built and exactly two rows must come back.
                                callaza_l_sSQLsqt = callaza_l_sUnion + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", this.CALLAZA_p_Items[callaza_l_aItems[callaza_l_iIter, 1]].CALLAZA_p_Value);
                                callaza_l_sSQLsqt = callaza_l_sSQLsqt.Replace("callaza_ItemUIDOut", callaza_l_aItems[callaza_l_iIter, 0]);
                                callaza_l_sSQL += callaza_l_sSQLsqt;
                                callaza_l_sUnion = " UNION ";
                            }
                        }

                        var callaza_l_cDM_SelectPredkontacia = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSQL);
                        if (callaza_l_cDM_SelectPredkontacia != null)
                        {
                            // The row count must equal the number of mandatory pairs. Any mismatch
                            // fails with message _01 and leaves the hidden accounts empty.
                            if (callaza_l_cDM_SelectPredkontacia.Rows.Count == callaza_l_cNeplatneMandatoryUcty.Count)
                            {
                                for (int callaza_l_iIter = 0; callaza_l_iIter < (callaza_l_aItems.Length / 2); callaza_l_iIter++)
                                {
                                    if (callaza_l_cNeplatneMandatoryUcty.ContainsKey(callaza_l_aItems[callaza_l_iIter, 1]))
                                    {
                                        // Each hidden item takes AcctCode from the first row whose
                                        // ItemUID equals its UID.
                                        this.CALLAZA_p_Items[callaza_l_aItems[callaza_l_iIter, 0]].CALLAZA_p_Value = callaza_l_cDM_SelectPredkontacia.Select("ItemUID='" + callaza_l_aItems[callaza_l_iIter, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }
                                callaza_l_bReturn = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                            }

                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
                    else
                    {
                        // Without segmentation, all four values are copied as they are, mandatory
                        // or not.
                        for (int callaza_l_iIter = 0; callaza_l_iIter < (callaza_l_aItems.Length / 2); callaza_l_iIter++)
                        {
                            this.CALLAZA_p_Items[callaza_l_aItems[callaza_l_iIter, 0]].CALLAZA_p_Value = this.CALLAZA_p_Items[callaza_l_aItems[callaza_l_iIter, 1]].CALLAZA_p_Value;
                        }
                        callaza_l_bReturn = true;
                    }
                }
                else
                {
                    // With no mandatory items the method succeeds and leaves all hidden accounts
                    // empty.
                    callaza_l_bReturn = true;
                }
            }
            catch (Exception callaza_l_cExc)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov: " + callaza_l_cExc.Message;
            }
            return (callaza_l_bReturn);
        }

        /// <summary>
        /// Kontrola datumu uctovnych a danovych odpisov
        /// </summary>
        /// <param name="callaza_a_sErrorMessage"></param>
        /// <returns></returns>
        private bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bReturnUct = false;
            bool callaza_l_bReturnUctNezauct = false;
            bool callaza_l_bReturnDan = false;
            callaza_a_sErrorMessage = "";
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_cDM_SelectDfwcKontrolaDatumuDanovychOdpisov = null;
            System.Data.DataTable callaza_l_cDM_SelectDfwcKontrolaDatumuUctovnychOdpisov = null;
            string callaza_l_sErrorMessage = "";
            string callaza_l_sJoiner = "";
            try
            {
                string callaza_l_sLastRok, callaza_l_sLastMesiac;
                string callaza_l_sDatumUplatnenia = CALLAZA_m_DatumUplatnenia();
                // The application date is read as text: year from the first four characters, month
                // from the next two.
                string callaza_l_sRok = callaza_l_sDatumUplatnenia.Substring(0, 4);
                string callaza_l_sMesiac = callaza_l_sDatumUplatnenia.Substring(4, 2);
                // Strips a leading zero from the month: "05" becomes "5", while "10" keeps its
                // zero because LastIndexOf returns 1. The comparisons convert the month with
                // Convert.ToInt16 anyway; the short form is what appears in messages.
                if (callaza_l_sMesiac.LastIndexOf("0") == 0)
                {
                    callaza_l_sMesiac = callaza_l_sMesiac.Replace("0", "");
                }
                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_l_sDatumUplatnenia);
                // The accounting check expects exactly two rows, tagged in column Kontrola:
                // POSLEDNY (last posted year and month) and NEZAUC (count of unposted). Any other
                // count leaves both accounting results false. The method then fails, possibly with
                // an empty message.
                callaza_l_cDM_SelectDfwcKontrolaDatumuUctovnychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                if (callaza_l_cDM_SelectDfwcKontrolaDatumuUctovnychOdpisov != null)
                {
                    if (callaza_l_cDM_SelectDfwcKontrolaDatumuUctovnychOdpisov.Rows.Count == 2)
                    {
                        // --- Kontrola posledneho odpisu na ucte ---
                        callaza_l_sLastRok = callaza_l_cDM_SelectDfwcKontrolaDatumuUctovnychOdpisov.Select("Kontrola='POSLEDNY'")[0]["RokPoslUcto"].ToString();
                        callaza_l_sLastMesiac = callaza_l_cDM_SelectDfwcKontrolaDatumuUctovnychOdpisov.Select("Kontrola='POSLEDNY'")[0]["MesiacPoslUcto"].ToString();
                        // An empty or "0" year or month counts as nothing posted yet and passes.
                        if (callaza_l_sLastMesiac != "" && callaza_l_sLastMesiac != "0" && callaza_l_sLastRok != "" && callaza_l_sLastRok != "0")
                        {
                            // The last posted month must be strictly before the application month:
                            // the same year with a smaller month, or an earlier year. Example:
                            // application month 6 with last posted month 5 of the same year
                            // passes; month 6 fails with _01 and its four %par% values.
                            if ((((callaza_l_sLastRok == callaza_l_sRok) && (Convert.ToInt16(callaza_l_sLastMesiac) < Convert.ToInt16(callaza_l_sMesiac))) || (Convert.ToInt16(callaza_l_sLastRok) < Convert.ToInt16(callaza_l_sRok))))
                            {
                                callaza_l_bReturnUct = true;
                            }
                            else
                            {
                                callaza_l_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
                                callaza_l_sErrorMessage = callaza_l_sErrorMessage.Replace("%par1%", callaza_l_sMesiac);
                                callaza_l_sErrorMessage = callaza_l_sErrorMessage.Replace("%par2%", callaza_l_sRok);
                                callaza_l_sErrorMessage = callaza_l_sErrorMessage.Replace("%par3%", callaza_l_sLastMesiac);
                                callaza_l_sErrorMessage = callaza_l_sErrorMessage.Replace("%par4%", callaza_l_sLastRok);
                                callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_l_sJoiner + callaza_l_sErrorMessage;
                                callaza_l_sJoiner = "\r\n\r\n";
                            }
                        }
                        else
                        {
                            // --- Ak nebol zauctovany posledny odpis na ucte ---
                            callaza_l_bReturnUct = true;
                        }
                        // --- Kontrola nezauctovanych odpisov ---
                        if (int.Parse(callaza_l_cDM_SelectDfwcKontrolaDatumuUctovnychOdpisov.Select("Kontrola='NEZAUC'")[0]["PocetNezauct"].ToString()) > 0)
                        {
                            // Any unposted depreciation blocks the save. Messages are joined with
                            // a blank line, so the user sees every failed check at once.
                            callaza_l_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_03");
                            callaza_l_sErrorMessage = callaza_l_sErrorMessage.Replace("%par1%", callaza_l_sMesiac);
                            callaza_l_sErrorMessage = callaza_l_sErrorMessage.Replace("%par2%", callaza_l_sRok);
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_l_sJoiner + callaza_l_sErrorMessage;
                            callaza_l_sJoiner = "\r\n\r\n";
                        }
                        else
                        {
                            callaza_l_bReturnUctNezauct = true;
                        }
                    }
                }
                // The tax check reads year and month from the first two columns by position and
                // applies the same rule. With no row, the tax result stays false.
                callaza_l_sSelect = callaza_i_sDM_SelectKontrolaDatumuDanovychOdpisov.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                callaza_l_cDM_SelectDfwcKontrolaDatumuDanovychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_cDM_SelectDfwcKontrolaDatumuDanovychOdpisov.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_l_sLastRok = callaza_l_cDM_SelectDfwcKontrolaDatumuDanovychOdpisov.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    callaza_l_sLastMesiac = callaza_l_cDM_SelectDfwcKontrolaDatumuDanovychOdpisov.CALLAZA_p_Rows[0].CALLAZA_p_Columns[1].CALLAZA_p_Value;
                    if (callaza_l_sLastMesiac != "" && callaza_l_sLastMesiac != "0" && callaza_l_sLastRok != "" && callaza_l_sLastRok != "0")
                    {
                        if ((((callaza_l_sLastRok == callaza_l_sRok) && (Convert.ToInt16(callaza_l_sLastMesiac) < Convert.ToInt16(callaza_l_sMesiac))) || (Convert.ToInt16(callaza_l_sLastRok) < Convert.ToInt16(callaza_l_sRok))))
                        {
                            callaza_l_bReturnDan = true;
                        }
                        else
                        {
                            callaza_l_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
                            callaza_l_sErrorMessage = callaza_l_sErrorMessage.Replace("%par1%", callaza_l_sMesiac);
                            callaza_l_sErrorMessage = callaza_l_sErrorMessage.Replace("%par2%", callaza_l_sRok);
                            callaza_l_sErrorMessage = callaza_l_sErrorMessage.Replace("%par3%", callaza_l_sLastMesiac);
                            callaza_l_sErrorMessage = callaza_l_sErrorMessage.Replace("%par4%", callaza_l_sLastRok);
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_l_sJoiner + callaza_l_sErrorMessage;
                            callaza_l_sJoiner = "\r\n\r\n";
                        }
                    }
                    else
                    {
                        // --- Ak nebol zauctovany posledny danovy odpis ---
                        callaza_l_bReturnDan = true;
                    }
                }
            }
            catch (Exception callaza_l_cExc)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov: " + callaza_l_cExc.Message;
            }
            finally
            {
                //-----
                if (callaza_l_cDM_SelectDfwcKontrolaDatumuDanovychOdpisov != null)
                {
                    callaza_l_cDM_SelectDfwcKontrolaDatumuDanovychOdpisov.Dispose();
                }
            }
            // All three results must be true. Non-numeric year or month text makes Convert.ToInt16
            // throw, which the catch turns into message text.
            return (callaza_l_bReturnUct && callaza_l_bReturnUctNezauct && callaza_l_bReturnDan);
        }

        /// <summary>
        /// Datum, ktory sa pouzije pri zauctovani vyradenia.
        /// </summary>
        /// <returns></returns>
        private string CALLAZA_m_DatumUplatnenia()
        {
            string callaza_l_sReturn = "";

            try
            {
                // Takes the first day of the movement month (its first six characters plus "01"),
                // then moves one month forward unless CALLAZA_HPUO is "Y". Example: a movement on
                // the 15th of month 3 gives the 1st of month 4, or the 1st of month 3 with HPUO
                // "Y". AddMonths rolls December into January of the next year.
                string callaza_l_sDatum = CALLAZA_p_DatumPohybu;
                // --- pomocny datumovy retazec ---
                callaza_l_sDatum = callaza_l_sDatum.Substring(0, 6) + "01";
                callaza_l_sDatum = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatum);
                DateTime callaza_l_dtDatum = CALLAZA_m_ParseDateTime(callaza_l_sDatum);

                // --- ak nie je aktivny radio button Rotacny ---
                if (this.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value != "Y")
                {
                    callaza_l_dtDatum = callaza_l_dtDatum.AddMonths(1);
                }
                // Returned in SQL form. CALLAZA_m_KontrolaDatumuOdpisov reads year and month from
                // its first six characters.
                callaza_l_sReturn = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(callaza_l_dtDatum);
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DatumUplatnenia :: " + callaza_l_cExc.Message);
            }
            return (callaza_l_sReturn);
        }

        /// <summary>
        /// Funkcia pre oznam.
        /// </summary>
        /// <param name="callaza_a_sMsg"></param>
        private void CALLAZA_m_Oznam(string callaza_a_sMsg)
        {
            try
            {
                // Looks up the text by key in the language set for this form and shows it. The
                // text also stays in callaza_i_sErrMsg.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, callaza_a_sMsg);
                this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + callaza_l_cExc.Message);
            }
        }

        /// <summary>
        /// Funkcia pre nastavenie povinnosti uctov.
        /// </summary>
        /// <param name="callaza_a_bMandatory"></param>
        private void CALLAZA_m_UctyMandatory(bool callaza_a_bMandatory)
        {
            try
            {
                // This only relaxes the flags. A true argument or a non-zero cached total leaves
                // them as CALLAZA_m_HandleComboCSVM set them.
                if (!callaza_a_bMandatory && CALLAZA_m_ParseDecimal(callaza_i_sDM_CelkovaCena) == Decimal.Zero)
                {
                    CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Mandatory = false;
                }

            }
            catch (Exception callaza_l_cExc)
            {
                throw callaza_l_cExc;
            }
        }

        /// <summary>
        /// Funkcia pre vypocitanie ceny podla vstupnej ceny.
        /// </summary>
        /// <param name="callaza_a_sVstupnaCena"></param>
        private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena)
        {
            // --- Pokus o vypocitanie ceny ---
            try
            {

                // The rate comes from CALLAZA_EKURZ, and all arithmetic is done in decimal.
                decimal callaza_l_dAktKurz = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted);
                decimal callaza_l_dVstupnaCena = 0;
                decimal callaza_l_dVypocitanaCena = 0;

                switch (callaza_a_sVstupnaCena)
                {
                    case "FM":
                        {
                            callaza_l_dVstupnaCena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPCM"].CALLAZA_p_ValueConverted);

                            // FM: system price = local price / rate, rounded to the totals
                            // accuracy. Example: 1000 at a rate of 25 gives 40. A rate of 0 skips
                            // the division and writes 0.
                            if (callaza_l_dAktKurz != 0)
                            {
                                callaza_l_dVypocitanaCena = callaza_l_dVstupnaCena / callaza_l_dAktKurz;
                                callaza_l_dVypocitanaCena = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dVypocitanaCena, callaza_i_iAccuracy);
                            }

                            CALLAZA_p_Items["CALLAZA_EPCMSM"].CALLAZA_p_ValueConverted = callaza_l_dVypocitanaCena.ToString();
                            break;
                        }
                    case "SM":
                        {
                            callaza_l_dVstupnaCena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items["CALLAZA_EPCMSM"].CALLAZA_p_ValueConverted);
                            // SM: local price = system price * rate, rounded the same way.
                            // Example: 40 * 25 = 1000; a rate of 0 gives 0.
                            callaza_l_dVypocitanaCena = callaza_l_dVstupnaCena * callaza_l_dAktKurz;
                            callaza_l_dVypocitanaCena = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dVypocitanaCena, callaza_i_iAccuracy);

                            CALLAZA_p_Items["CALLAZA_EPCM"].CALLAZA_p_ValueConverted = callaza_l_dVypocitanaCena.ToString();
                            break;
                        }

                }

            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + callaza_l_cExc.Message);
            }
        }

        /// <summary>
        /// Funkcia pre spracovanie zauctovania a storna pohybu vyradenia.
        /// </summary>
        /// <param name="callaza_a_bCostingCodeMD1"></param>
        /// <param name="callaza_a_bCostingCodeDAL1"></param>
        /// <param name="callaza_a_bProjectCodeMD1"></param>
        /// <param name="callaza_a_bProjectCodeDAL1"></param>
        /// <param name="callaza_a_sRef1_1"></param>
        /// <param name="callaza_a_bCostingCodeMD2"></param>
        /// <param name="callaza_a_bCostingCodeDAL2"></param>
        /// <param name="callaza_a_bProjectCodeMD2"></param>
        /// <param name="callaza_a_bProjectCodeDAL2"></param>
        /// <param name="callaza_a_sRef1_2"></param>
        /// <param name="callaza_a_bStorno"></param>
        /// <param name="callaza_a_iSeries"></param>
        /// <param name="callaza_a_sDatum"></param>
        /// <param name="callaza_a_sRef3"></param>
        public bool CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD1, bool callaza_a_bCostingCodeDAL1, bool callaza_a_bProjectCodeMD1, bool callaza_a_bProjectCodeDAL1,
            string callaza_a_sRef1_1, bool callaza_a_bCostingCodeMD2, bool callaza_a_bCostingCodeDAL2, bool callaza_a_bProjectCodeMD2, bool callaza_a_bProjectCodeDAL2,
            string callaza_a_sRef1_2, bool callaza_a_bStorno, int callaza_a_iSeries, string callaza_a_sDatum, string callaza_a_sRef3)
        {
            // Single entry point for posting and reversal. It returns true only when all its work
            // has been committed. The hidden accounts are rebuilt first, because the journal lines
            // read them.
            bool callaza_l_bReturn = false;
            try
            {
                // --- Kontrola uctov ---
                if ((CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg)) == true)
                {
                    // Journal entries, status flags and split rows share this transaction, so a
                    // failure anywhere is rolled back together in finally.
                    CALLAZA_p_SboCompany.StartTransaction();
                    // --- Celkova cena != 0 ---
                    if (CALLAZA_m_ParseDecimal(callaza_i_sDM_CelkovaCena) != 0)
                    {
                        // The split table is loaded only for residual posting, when the dialog
                        // reports a cost-centre split and the MD2 dimension flag is on. Its
                        // placeholders are the movement, the asset and the movement date. This
                        // condition reads callaza_i_clsFDPUCV without a null test, so it relies on
                        // the dialog having been opened.
                        if (callaza_i_bZauctujZostatkovuCenu == true && callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR == true && callaza_a_bCostingCodeMD2 == true)
                        {
                            string callaza_l_sSelect = callaza_i_sSelectZostatkovaCenaPomerna.Replace("callaza_IdPohybu", this.CALLAZA_p_IDPohyb);
                            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter", this.callaza_i_sIDMajetok);
                            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_DatumUctovania", this.CALLAZA_p_DatumPohybu);
                            callaza_i_dtZostatkovaCenaPomerna = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                        }
                        // A zero total writes no journal entries and leaves
                        // callaza_i_sInternyDoklad untouched. The flags below are still written.
                        CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD1, callaza_a_bCostingCodeDAL1, callaza_a_bProjectCodeMD1, callaza_a_bProjectCodeDAL1, callaza_a_sRef1_1, callaza_a_bCostingCodeMD2, callaza_a_bCostingCodeDAL2, callaza_a_bProjectCodeMD2, callaza_a_bProjectCodeDAL2, callaza_a_sRef1_2, callaza_a_bStorno, callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);
                    }
                    //-----
                    if (callaza_a_bStorno == false)
                    {
                        // CALLAZA_p_Riesenie2039 selects the direct SQL update instead of the
                        // record-update path.
                        if (CALLAZA_p_AddOn.CALLAZA_p_Riesenie2039)
                        {
                            CALLAZA_m_UpdatePriznakZauctovania(ref callaza_a_bCostingCodeMD2);
                        }
                        else
                        {
                            CALLAZA_m_NastavPriznakZauctovania(ref callaza_a_bCostingCodeMD2);
                        }

                        //-----
                        if (callaza_i_bZauctujZostatkovuCenu == true && callaza_i_clsFDPUCV != null && callaza_i_clsFDPUCV.CALLAZA_p_StrediskoJePPR == true && callaza_a_bCostingCodeMD2 == true)
                        {
                            // Split rows are inserted after the flags, under the same condition
                            // that loaded the split table.
                            CALLAZA_m_InsertRozpisUctovaniaNaStrediska();
                        }
                        //-----
                        if (CALLAZA_p_SboCompany.InTransaction == true)
                        {
                            // Commits journal entries, flags and split rows together.
                            CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                        }

                        callaza_l_bReturn = true;

                        // The form item is updated and the items are locked. The form goes to OK
                        // mode because the database already holds these values.
                        CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";
                        CALLAZA_m_SetItemsEnableZauctovane();

                        this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                        {
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        }
                        else if (this.CALLAZA_p_ParentFormFDPPM != null)
                        {
                            CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                        }
                    }
                    else
                    {
                        // --- Kopirovanie pohybu do stornovanych, ktore zavola SP sp_…_StornoKartaMajetku zodpovedny za storno pohybu ---
                        if (this.CALLAZA_m_KopirujDoStornovanych(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)) == true)
                        {
                            // Reversal: the movement is first copied to the cancelled records.
                            // Only on success are the split rows and the movement deleted.
                            // CALLAZA_m_DeleteVyradenie commits the open transaction itself,
                            // including the reversing journal entries, so the check after it finds
                            // nothing to commit.
                            CALLAZA_m_DeleteRozpisUctovaniaNaStrediska();
                            CALLAZA_m_DeleteVyradenie(CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                            if (CALLAZA_p_SboCompany.InTransaction == true)
                            {
                                CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                            }

                            // If the copy fails, the result stays false and finally rolls back the
                            // reversing entries.
                            callaza_l_bReturn = true;
                            if (this.CALLAZA_p_ParentFormFDPDM != null)
                            {
                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            }
                            else if (this.CALLAZA_p_ParentFormFDPPM != null)
                            {
                                CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                            }
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + callaza_l_cExc.Message);
            }
            finally
            {
                //-----
                if (CALLAZA_p_SboCompany.InTransaction == true)
                {
                    // Any exception or unfinished path leaves the transaction open, and it is
                    // rolled back here.
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
            return (callaza_l_bReturn);
        }

        /// <summary>
        /// Refresh dokladov.
        /// </summary>
        public void CALLAZA_m_RefreshDoklady()
        {
            // Nothing happens until the movement has an ID.
            if (this.CALLAZA_p_IDPohyb != "")
            {
                var callaza_l_cMDOKMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                var callaza_l_cDOKTMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                this.CALLAZA_p_SboForm.Freeze(true);
                // Both matrices are cleared, so the item matrix cannot keep showing items of a
                // document that is no longer selected.
                callaza_l_cDOKTMatrix.CALLAZA_m_Clear();
                callaza_l_cMDOKMatrix.CALLAZA_m_Clear();
                // The document list is filtered by movement ID, and currency columns are added
                // after it loads.
                string callaza_l_sSelect = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", this.CALLAZA_p_IDPohyb);
                callaza_l_cMDOKMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", this.CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
                callaza_l_cMDOKMatrix.CALLAZA_m_SelectionModeAuto();
                callaza_l_cMDOKMatrix.CALLAZA_m_Update();
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Funkcia pre nastavenie uctov podla sablony predkontacie.
        /// </summary>
        private void CALLAZA_m_HandleUcet()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_cDM_SelectDfwc = null;
            string callaza_l_sSELECT = "";
            // The DAL account is proposed only while CALLAZA_HPZAU is "N". MD, PMD and PDL are
            // proposed from the chart whenever their template is set, posted or not.
            try
            {
                // --- vyplnanie poloziek, ak pohyb este nie je zauctovany ---
                if (this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "N")
                {
                    // --- ak navrhovana predkontacia bude uctovana na ten isty ucet ako zaradenie, tak sa nacitaju zaradeniove ucty ---
                    if (callaza_i_sZaradenieMDFormat.StartsWith(this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value) && this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != "")
                    {
                        // When the zaradenie MD account's formatted code starts with the DAL
                        // template, both hidden and visible DAL accounts take the asset's
                        // zaradenie account. Example: template "A1" and zaradenie format "A1-05"
                        // match, so DAL becomes that account.
                        this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value = callaza_i_sZaradenieMD;
                        this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_i_sZaradenieMDFormat;
                    }
                    else if (this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value != string.Empty)
                    {
                        // Otherwise the chart-of-accounts query runs for the template. Only
                        // exactly one row fills the visible CALLAZA_EDAL; the hidden CALLAZA_EDAL1
                        // is left for CALLAZA_m_NastavenieUctov.
                        callaza_l_sSELECT = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EUP2"].CALLAZA_p_Value);
                        callaza_l_cDM_SelectDfwc = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSELECT);
                        if (callaza_l_cDM_SelectDfwc.CALLAZA_p_Rows.Count == 1)
                        {
                            this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_l_cDM_SelectDfwc.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                        }
                    }
                    else
                    {
                        // With no DAL template, both DAL items are cleared.
                        this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value = "";
                        this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = "";
                    }
                }

                // The other three accounts follow the same rule. Exactly one chart row fills the
                // visible item, and any other count leaves its current value.
                if (this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sSELECT = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EUP1"].CALLAZA_p_Value);
                    callaza_l_cDM_SelectDfwc = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSELECT);
                    if (callaza_l_cDM_SelectDfwc.CALLAZA_p_Rows.Count == 1)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_l_cDM_SelectDfwc.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sSELECT = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EUP3"].CALLAZA_p_Value);
                    callaza_l_cDM_SelectDfwc = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSELECT);
                    if (callaza_l_cDM_SelectDfwc.CALLAZA_p_Rows.Count == 1)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value = callaza_l_cDM_SelectDfwc.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }

                if (this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value != string.Empty)
                {
                    callaza_l_sSELECT = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EUP4"].CALLAZA_p_Value);
                    callaza_l_cDM_SelectDfwc = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSELECT);
                    if (callaza_l_cDM_SelectDfwc.CALLAZA_p_Rows.Count == 1)
                    {
                        this.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value = callaza_l_cDM_SelectDfwc.CALLAZA_p_Rows[0].CALLAZA_p_Columns["S_Col01"].CALLAZA_p_Value;
                    }
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleUcet :: " + callaza_l_cExc.Message);
            }
            finally
            {
                //-----
                if (callaza_l_cDM_SelectDfwc != null)
                {
                    callaza_l_cDM_SelectDfwc.Dispose();
                }
            }

        }

        /// <summary>
        /// Funkcia pre vlozenie poloziek do rozpisu uctovania na strediska.
        /// </summary>
        private void CALLAZA_m_InsertRozpisUctovaniaNaStrediska()
        {
            try
            {
                string callaza_l_sQueryInsert = "";
                // Builds one batch: template 01 followed by one copy of template 02 per split row,
                // executed as a single command.
                foreach (DataRow callaza_l_drRow in callaza_i_dtZostatkovaCenaPomerna.Rows)
                {
                    callaza_l_sQueryInsert = callaza_l_sQueryInsert +
                            "\r\n" +
                            callaza_i_sInsertRozpisUctovaniaNaStrediska02.Replace("callaza_IdKarty", this.callaza_i_sIDMajetok);
                    // Replace runs over the whole accumulated text, but earlier copies have no
                    // markers left, so only the newly appended copy changes.
                    callaza_l_sQueryInsert = callaza_l_sQueryInsert.Replace("callaza_IdPohybu", this.callaza_i_sIDPohyb);
                    callaza_l_sQueryInsert = callaza_l_sQueryInsert.Replace("callaza_stredisko", callaza_l_drRow["STR"].ToString());
                    // Numbers are formatted with the invariant culture, so a coefficient of 0.25
                    // stays "0.25" even where the UI culture uses a comma.
                    callaza_l_sQueryInsert = callaza_l_sQueryInsert.Replace("callaza_koeficient", System.Convert.ToString(callaza_l_drRow["Koef"], System.Globalization.CultureInfo.InvariantCulture));
                    callaza_l_sQueryInsert = callaza_l_sQueryInsert.Replace("callaza_CiastkaZC_STR", System.Convert.ToString(callaza_l_drRow["CiastkaZC_STR"], System.Globalization.CultureInfo.InvariantCulture));
                    callaza_l_sQueryInsert = callaza_l_sQueryInsert.Replace("callaza_CiastkaZCSM_STR", System.Convert.ToString(callaza_l_drRow["CiastkaZCSM_STR"], System.Globalization.CultureInfo.InvariantCulture));
                }
                // Called only from CALLAZA_m_SpracujZauctovanie, after the posted flags are
                // written. With no split rows, only template 01 is executed.
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sInsertRozpisUctovaniaNaStrediska01 + callaza_l_sQueryInsert);
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_InsertRozpisUctovaniaNaStrediska :: " + callaza_l_cExc.Message);
            }
        }

        /// <summary>
        /// Funkcia pre vymazanie poloziek v rozpise uctovania na strediska.
        /// </summary>
        private void CALLAZA_m_DeleteRozpisUctovaniaNaStrediska()
        {
            try
            {
                string callaza_l_sQueryDelete;
                // Removes the split rows of this asset and movement. The reversal calls it before
                // the movement itself is deleted.
                callaza_l_sQueryDelete = callaza_i_sDeleteRozpisUctovaniaNaStrediska.Replace("callaza_IdKarty", this.callaza_i_sIDMajetok);
                callaza_l_sQueryDelete = callaza_l_sQueryDelete.Replace("callaza_IdPohybu", this.callaza_i_sIDPohyb);
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_l_sQueryDelete);
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteRozpisUctovaniaNaStrediska :: " + callaza_l_cExc.Message);
            }
        }

        /// <summary>
        /// Funkcia pre riesenie zobrazenia CDO.
        /// </summary>
        private void CALLAZA_m_HandlePCDO()
        {
            try
            {
                // With CLCReq "SK", CALLAZA_HPCDO is visible only under a CALLAZA_FDPDM parent
                // whose CALLAZA_COM is "R", "Z" or "U". A CALLAZA_FDPPM parent, or any other
                // CLCReq, keeps it hidden.
                if (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "SK")
                {
                    CALLAZA_p_Items["CALLAZA_HPCDO"].CALLAZA_p_SboItem.Visible = false;
                    if (this.CALLAZA_p_ParentFormFDPDM != null)
                    {
                        string callaza_l_sKod_COM = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value;

                        if (callaza_l_sKod_COM == "R" || callaza_l_sKod_COM == "Z" || callaza_l_sKod_COM == "U")
                        {
                            CALLAZA_p_Items["CALLAZA_HPCDO"].CALLAZA_p_SboItem.Visible = true;
                        }
                    }
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_HPCDO"].CALLAZA_p_SboItem.Visible = false;
                }
            }
            catch (Exception callaza_l_cExc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandlePCDO :: " + callaza_l_cExc.Message);
            }
        }
    }
}
