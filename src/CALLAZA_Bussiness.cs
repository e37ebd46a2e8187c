/*
 * Adds add-on helpers to the base business class, which the add-on's forms call for queries,
 * checks and formatting. The constructor loads eleven SELECT templates from an XML file named
 * after callaza_i_sFormName. Methods fill each template's placeholder tokens with escaped values,
 * run it through the base data helpers and mostly read the first row. Other methods check movement
 * and depreciation dates, add-on settings and permissions, format amounts with currency into
 * matrix columns, compute period boundary dates, choose rolling numbered output file names and
 * open documents in the SAP client. CALLAZA_m_ReadStandardMessages must run before the message
 * properties return any text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Keeps its own reference to the add-on object, next to the one handed to the base
    /// constructor, so CALLAZA_p_AddOn returns the CALLAZA_AddOn type with its paths, separators,
    /// currencies and application handles.
    /// </summary>
    public class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        #region Ancestors

        /// <summary>
        /// Set once in the constructor and read only through CALLAZA_p_AddOn. Every method that
        /// builds a path, a message lookup or a UI call goes through it, so it must be assigned
        /// before anything else in the constructor uses the property.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn; // objekt triedy CALLAZA_AddOn

        #endregion

        #region My Declaration

        /// <summary>
        /// Pomocná premenná. Definuje názov formulára.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_Bussiness";

        /// <summary>
        /// Chybové hlásenie.
        /// </summary>
        string callaza_i_sErrMsg = String.Empty;

        /// <summary>
        /// ALERT_01 pri dosiahnutí začiatku vyhľadaného súboru pomocou tlačidiel navigácie v agregácii.
        /// </summary>
        string callaza_i_sMessageBOF = "";

        /// <summary>
        /// ALERT_01 pri dosiahnutí konca vyhľadaného súboru pomocou tlačidiel navigácie v agregácii.
        /// </summary>
        string callaza_i_sMessageEOF = "";

        /// <summary>
        /// Odpoveď Áno na otázku, či bola vyhodnotená situácia správne.
        /// </summary>
        string callaza_i_sMessageYes = "";

        /// <summary>
        /// Odpoveď Nie na otázku, či bola vyhodnotená situácia správne.
        /// </summary>
        string callaza_i_sMessageNo = "";

        /// <summary>
        /// Odpoveď OK.
        /// </summary>
        string callaza_i_sMessageOK = "";

        /// <summary>
        /// Odpoveď Zrušiť otváranie formulára.
        /// </summary>
        string callaza_i_sMessageCancel = "";

        /// <summary>
        /// Odpoveď Áno pri vykonávaní operácií nad poľom.
        /// </summary>
        string callaza_i_sMessageContinue = "";

        /// <summary>
        /// SELECT pre nacitanie kurzu meny podla datumu.
        /// </summary>
        private string callaza_i_sSelectKurzMenyPreDatum = "";

        /// <summary>
        /// SELECT pre nacitanie nastavenia Add-onu.
        /// </summary>
        private string callaza_i_sSelectNastaveniaAddOnu = "";

        /// <summary>
        /// SELECT pre overovanie existancie stlpca.
        /// </summary>
        private string callaza_i_sSelectExistsColumn = "";

        /// <summary>
        /// SELECT z tabulky OADM alebo ADM1.
        /// </summary>
        private string callaza_i_sSelectOADM = "";

        /// <summary>
        /// SELECT pre nacitanie nastavenia strediskovania.
        /// </summary>
        private string callaza_i_sSelectNastaveniaUctovania = "";

        /// <summary>
        /// SELECT pre overenie, ci je stredisko pri aktualnom majetku zadefinovane ako PPR.
        /// </summary>
        private string callaza_i_sSelectStrediskoJePPR = "";

        /// <summary>
        /// SELECT pre kontrolu, ci sa zvoleny datum nahodou nenachadza v nejakej nastavenej uzavierke.
        /// </summary>
        private string callaza_i_sSelectKontrolaDatumu = "";

        /// <summary>
        /// SELECT pre kontrolu, ci doslo pri majetku k uctovaniu za aktualny alebo vyssi rok.
        /// </summary>
        private string callaza_i_sSelectKontrolaUctovnychOdpisov = "";

        /// <summary>
        /// SELECT pre kontrolu, ci doslo pri majetku k uctovaniu za aktualny alebo vyssi rok.
        /// </summary>
        private string callaza_i_sSelectKontrolaDatumuDanovychOdpisov = "";

        /// <summary>
        /// SELECT pre nacitanie MAX datumu pohybu.
        /// </summary>
        private string callaza_i_sSelectMaximalnyDatumPohybov = "";

        /// <summary>
        /// SELECT pre kontrolu povolenia modulu PREMAJ.
        /// </summary>
        private string callaza_i_sSelectKontrolaAddonuPreMaj = "";

        #endregion


        /// <summary>
        /// Konštruktor.
        /// </summary>
        /// <param name="callaza_a_clsAddOn">CALLAZA_AddOn objekt</param>
        public CALLAZA_Bussiness(CALLAZA_AddOn callaza_a_clsAddOn)
            : base(callaza_a_clsAddOn) // volanie kontruktora predka
        {
            // Must come before the path below is built, because CALLAZA_p_AddOn reads this field;
            // if this line were moved later, the next line would read the directory through a null
            // reference.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The directory, the form name and the extension are joined exactly as given, so the
            // directory value must already end with its path separator and the extension must
            // carry whatever dot the file name needs.
            string callaza_loc_sFilePath = CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;

            // Each SELECT is taken from the file by its position number, and each number must stay
            // paired with its field. The methods below replace tokens (callaza_parameter,
            // callaza_parameter1, callaza_parameter2) that are specific to each template, so a
            // swapped position would put a value into the wrong query.
            callaza_i_sSelectKurzMenyPreDatum = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 1);
            callaza_i_sSelectNastaveniaAddOnu = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 2);
            callaza_i_sSelectKontrolaDatumu = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 3);
            // Template 4 must contain callaza_parameter1 for the record ID and callaza_parameter2
            // for the application date. It must return two rows tagged in a Kontrola column as
            // POSLEDNY and NEZAUC, as CALLAZA_m_KontrolaDatumuOdpisov expects.
            callaza_i_sSelectKontrolaUctovnychOdpisov = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 4);
            // Template 5 uses only the plain callaza_parameter token. Its first two columns are
            // read by position as year and month.
            callaza_i_sSelectKontrolaDatumuDanovychOdpisov = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 5);
            // Template 6 takes the record ID in callaza_parameter1 and a movement ID, or -1, in
            // callaza_parameter2. It must return the columns MaxDatum and DatumPohybu.
            callaza_i_sSelectMaximalnyDatumPohybov = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 6);
            // Templates 7 and 8 both take a column name in callaza_parameter1. Template 7 must
            // answer "1" as its first value when that column exists.
            callaza_i_sSelectExistsColumn = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 7);
            callaza_i_sSelectOADM = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 8);
            callaza_i_sSelectNastaveniaUctovania = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 9);
            // Template 10 takes the record ID in the plain callaza_parameter token and must return
            // "Y" in its first value for a PPR match.
            callaza_i_sSelectStrediskoJePPR = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 10);
            // Template 11 needs no parameter and must return a numeric column named Pocet.
            callaza_i_sSelectKontrolaAddonuPreMaj = base.CALLAZA_m_GetSelectFromXml(callaza_loc_sFilePath, 11);
        }


        /// <summary>
        /// Public vlastnost (readonly) pre prístup k objektu CALLAZA_AddOn.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            // Always the same object the constructor received; there is no setter, so it cannot be
            // swapped later.
            get
            { return callaza_i_clsAddOn; }
        } // CALLAZA_p_AddOn


        /// <summary>
        /// Public vlastnost (readonly) pre prístup k premennej callaza_i_sMessageBOF.
        /// ALERT_01 pri dosiahnutí začiatku vyhľadaného súboru pomocou tlačidiel navigácie v agregácii.
        /// </summary>
        public string CALLAZA_p_MessageBOF
        {
            // Like the other message properties, this returns an empty string until
            // CALLAZA_m_ReadStandardMessages has filled the backing field.
            get
            { return callaza_i_sMessageBOF; }
        } // CALLAZA_p_MessageBOF


        /// <summary>
        /// Public vlastnost (readonly) pre prístup k premennej callaza_i_sMessageEOF.
        /// ALERT_01 pri dosiahnutí konca vyhľadaného súboru pomocou tlačidiel navigácie v agregácii.
        /// </summary>
        public string CALLAZA_p_MessageEOF
        {
            // Empty until CALLAZA_m_ReadStandardMessages runs; the text comes from key _02 of this
            // class's language entries.
            get
            { return callaza_i_sMessageEOF; }
        } // CALLAZA_p_MessageEOF


        /// <summary>
        /// Public vlastnost (readonly) pre prístup k premennej callaza_i_sMessageYes.
        /// Odpoveď Áno na otázku, či bola vyhodnotená situácia správne.
        /// </summary>
        public string CALLAZA_p_MessageYes
        {
            // Filled from key _03 by CALLAZA_m_ReadStandardMessages; empty before that call.
            get
            { return callaza_i_sMessageYes; }
        } // CALLAZA_p_MessageYes


        /// <summary>
        /// Public vlastnost (readonly) pre prístup k premennej callaza_i_sMessageNo.
        /// Odpoveď Nie na otázku, či bola vyhodnotená situácia správne.
        /// </summary>
        public string CALLAZA_p_MessageNo
        {
            // Filled from key _04 by CALLAZA_m_ReadStandardMessages; empty before that call.
            get
            { return callaza_i_sMessageNo; }
        } // CALLAZA_p_MessageNo


        /// <summary>
        /// Public vlastnost (readonly) pre prístup k premennej callaza_i_sMessageOK.
        /// Odpoveď OK otvárania formulára.
        /// </summary>
        public string CALLAZA_p_MessageOK
        {
            // Filled from key _05 by CALLAZA_m_ReadStandardMessages; empty before that call.
            get
            { return callaza_i_sMessageOK; }
        } // CALLAZA_p_MessageOK


        /// <summary>
        /// Public vlastnost (readonly) pre prístup k premennej callaza_i_sMessageCancel.
        /// Odpoveď Zrušiť otváranie formulára.
        /// </summary>
        public string CALLAZA_p_MessageCancel
        {
            // Filled from key _06 by CALLAZA_m_ReadStandardMessages; empty before that call.
            get
            { return callaza_i_sMessageCancel; }
        } // CALLAZA_p_MessageCancel


        /// <summary>
        /// Public vlastnost (readonly) pre prístup k premennej callaza_i_sMessageContinue.
        /// Odpoveď Áno pri vykonávaní operácií nad poľom.
        /// </summary>
        public string CALLAZA_p_MessageContinue
        {
            // Filled from key _07 by CALLAZA_m_ReadStandardMessages; empty before that call.
            get
            { return callaza_i_sMessageContinue; }
        } // CALLAZA_p_MessageContinue

        #region My Methods

        #region Standardne

        /// <summary>
        /// Nacitanie standardnych sprav.
        /// </summary>
        public override void CALLAZA_m_ReadStandardMessages()
        {
            // Each text is looked up by add-on code, this class's form name and a numbered key.
            // Keys _01 to _07 pair in order with BOF, EOF, Yes, No, OK, Cancel and Continue, so
            // renumbering the language entries changes which property returns which text. Calling
            // the method again reloads all seven texts.
            callaza_i_sMessageBOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_01");
            callaza_i_sMessageEOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_02");
            callaza_i_sMessageYes = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_03");
            callaza_i_sMessageNo = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_04");
            callaza_i_sMessageOK = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_05");
            callaza_i_sMessageCancel = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_06");
            callaza_i_sMessageContinue = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_07");

        } // CALLAZA_m_ReadStandardMessages


        /// <summary>
        /// Vráti hodnotu z tabuĺky OADM.
        /// </summary>
        /// <param name="callaza_a_sCode"></param>
        /// <param name="callaza_a_sValue"></param>
        /// <returns></returns>
        public override bool CALLAZA_m_GetAdminInfo(string callaza_a_sCode, ref string callaza_a_sValue)
        {
            // Starts true so that a value supplied by the base class is reported as found without
            // touching the company service.
            bool callaza_loc_bReturn = true;

            // The base lookup is tried first. The company service's AdminInfo is queried only when
            // the base cannot supply the code, so codes the base knows never reach the switch.
            if (!base.CALLAZA_m_GetAdminInfo(callaza_a_sCode, ref callaza_a_sValue))
            {
                try
                {
                    // A fresh AdminInfo is fetched on every call that gets here; nothing is cached
                    // between calls.
                    AdminInfo callaza_loc_oAdminInfo = ((ICompanyService)base.CALLAZA_p_SboCompany.GetCompanyService()).GetAdminInfo();
                    // Numeric and enum properties are turned into text with ToString, so callers
                    // must parse them back; an accuracy of 2, for example, comes back as "2".
                    switch (callaza_a_sCode)
                    {
                        case "CompanyName": callaza_a_sValue = callaza_loc_oAdminInfo.CompanyName; break;
                        case "Address": callaza_a_sValue = callaza_loc_oAdminInfo.Address; break;
                        case "LocalCurrency": callaza_a_sValue = callaza_loc_oAdminInfo.LocalCurrency; break;
                        case "SystemCurrency": callaza_a_sValue = callaza_loc_oAdminInfo.SystemCurrency; break;
                        case "AccuracyofQuantities": callaza_a_sValue = callaza_loc_oAdminInfo.AccuracyofQuantities.ToString(); break;
                        case "MeasuringAccuracy": callaza_a_sValue = callaza_loc_oAdminInfo.MeasuringAccuracy.ToString(); break;
                        case "PercentageAccuracy": callaza_a_sValue = callaza_loc_oAdminInfo.PercentageAccuracy.ToString(); break;
                        case "PriceAccuracy": callaza_a_sValue = callaza_loc_oAdminInfo.PriceAccuracy.ToString(); break;
                        case "RateAccuracy": callaza_a_sValue = callaza_loc_oAdminInfo.RateAccuracy.ToString(); break;
                        case "TotalsAccuracy": callaza_a_sValue = callaza_loc_oAdminInfo.TotalsAccuracy.ToString(); break;
                        case "FederalTaxID": callaza_a_sValue = callaza_loc_oAdminInfo.FederalTaxID; break;
                        case "PhoneNumber1": callaza_a_sValue = callaza_loc_oAdminInfo.PhoneNumber1; break;
                        case "FaxNumber": callaza_a_sValue = callaza_loc_oAdminInfo.FaxNumber; break;
                        case "ManagingDirector": callaza_a_sValue = callaza_loc_oAdminInfo.ManagingDirector; break;
                        case "FederalTaxID2": callaza_a_sValue = callaza_loc_oAdminInfo.FederalTaxID2; break;
                        case "AdditionalIdNumber": callaza_a_sValue = callaza_loc_oAdminInfo.AdditionalIdNumber; break;
                        case "TaxOffice": callaza_a_sValue = callaza_loc_oAdminInfo.TaxOffice; break;
                        case "TaxDefinitionforVatitem": callaza_a_sValue = callaza_loc_oAdminInfo.TaxDefinitionforVatitem; break;
                        case "GLMethod": callaza_a_sValue = callaza_loc_oAdminInfo.GLMethod.ToString(); break;
                        case "AccountSegmentsSeparator": callaza_a_sValue = callaza_loc_oAdminInfo.AccountSegmentsSeparator; break;
                        case "BlockSystemCurrencyEditing": callaza_a_sValue = callaza_loc_oAdminInfo.BlockSystemCurrencyEditing.ToString(); break;
                        case "DisplayCurrencyontheRight": callaza_a_sValue = callaza_loc_oAdminInfo.DisplayCurrencyontheRight.ToString(); break;
                        // An unknown code clears the value and returns false instead of throwing,
                        // so callers can tell a missing code from an empty company field only by
                        // the return value.
                        default:
                            callaza_a_sValue = "";
                            callaza_loc_bReturn = false;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The ref value is cleared before the exception leaves, so a caller that
                    // catches it sees an empty string rather than whatever it passed in.
                    callaza_a_sValue = "";
                    callaza_loc_bReturn = false;
                    throw ex;
                }
            }

            // True when the base or the switch supplied a value, false for an unknown code.
            return callaza_loc_bReturn;

        } // CALLAZA_m_GetAdminInfo


        /// <summary>
        /// Zdvoji apostrofy v hodnote vkladanej do SQL prikazu.
        /// </summary>
        private string CALLAZA_m_EscapeSql(string callaza_a_sValue)
        {
            // Doubling each apostrophe keeps a value inside a single-quoted SQL literal; a'b, for
            // example, becomes a''b. Null is returned unchanged, and String.Replace given a null
            // replacement removes the token from the template text.
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        } // CALLAZA_m_EscapeSql

        #endregion


        #region Nastavenia Add-onu

        /// <summary>
        /// Získanie nastavenia Add-onu a vratenie daneho udaju.
        /// </summary>
        /// <param name="callaza_a_sCode"></param>
        /// <returns></returns>
        public string CALLAZA_m_GetNastaveniaAddonu(string callaza_a_sCode)
        {
            #region OUTPUT/RETURN

            // Default result when the settings query returns no rows or the code matches no case
            // below.
            string callaza_loc_sHodnota = "";

            #endregion

            #region REAL_DECLARATION

            // The settings query runs on every call, so reading several codes costs one query
            // each. The data supply is disposed in the finally block.
            CALLAZA_DataSupply callaza_loc_DS = base.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaAddOnu);

            #endregion
            try
            {
                #region EVENT_CODE
                // Only the first row is read. The requested code is also the name of the column
                // taken from that row.
                if (callaza_loc_DS.CALLAZA_p_Rows.Count > 0)
                {
                    switch (callaza_a_sCode)
                    {
                        // Each case reads the column with the same name as the code. Any other
                        // code leaves the result "" without an error, as does a result with no
                        // rows.
                        case "EvidenciaSM":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EvidenciaSM"].CALLAZA_p_Value;
                            break;
                        case "PreviazaneUaS":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PreviazaneUaS"].CALLAZA_p_Value;
                            break;
                        case "PodporaCK":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PodporaCK"].CALLAZA_p_Value;
                            break;
                        case "TlacEtiketuCKautomaticky":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["TlacEtiketuCKautomaticky"].CALLAZA_p_Value;
                            break;
                        case "EtiketaPreTCK":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EtiketaPreTCK"].CALLAZA_p_Value;
                            break;
                        case "TypSablonyTCK":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["TypSablonyTCK"].CALLAZA_p_Value;
                            break;
                        case "ZobrazenieIICvZostavach":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ZobrazenieIICvZostavach"].CALLAZA_p_Value;
                            break;
                        case "ZaznamenavatZmeny":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ZaznamenavatZmeny"].CALLAZA_p_Value;
                            break;
                        case "Riesenie2039":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Riesenie2039"].CALLAZA_p_Value;
                            break;
                    }
                }
                #endregion
            }
            catch (Exception loc_Exception)
            {
                // Rethrown unchanged; the finally block still disposes the data supply before the
                // exception leaves.
                throw loc_Exception;
            }
            finally
            {
                // Runs whether the read succeeded or threw. The reference is then cleared so the
                // disposed object is not touched again.
                if (callaza_loc_DS != null)
                {
                    callaza_loc_DS.Dispose();
                    callaza_loc_DS = null;
                }
            }

            return callaza_loc_sHodnota;
        } // CALLAZA_m_GetNastaveniaAddonu

        #region VypornehodnyRozpal

        /// <summary>
        /// Returns a company-level value by column name. It first asks whether that column exists,
        /// so an unknown name yields "" rather than an error from the second query.
        /// </summary>
        public string CALLAZA_m_GetOADM(string callaza_a_sCode)
        {
            string callaza_loc_sOutVal = "";
            try
            {

                // The existence query must return "1" as its first value for the column to count
                // as present. Any other value, including an empty one, leads to the empty result
                // below.
                callaza_loc_sOutVal = base.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectExistsColumn.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_a_sCode)));
                if (callaza_loc_sOutVal == "1")
                {
                    // Both templates use the token callaza_parameter1 and receive the same escaped
                    // column name. Only the first value of the first record is returned.
                    callaza_loc_sOutVal = base.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectOADM.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_a_sCode)));
                }
                else
                {
                    callaza_loc_sOutVal = "";
                }

            }
            catch (Exception ex)
            {
                // Any failure from either query is wrapped with the form name and method name. The
                // new exception carries only the text of the original one.
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_GetOADM:: " + ex.Message);
            }
            return callaza_loc_sOutVal;
        } //CALLAZA_m_GetOADM

        #endregion VypornehodnyRozpal

        #endregion Nastavenia Add-onu


        #region Nastavenia Uctovania

        /// <summary>
        /// Získanie nastavenia uctovania a vratenie daneho udaju.
        /// </summary>
        /// <param name="callaza_a_sCode"></param>
        /// <returns></returns>
        public string CALLAZA_m_GetNastaveniaUctovania(string callaza_a_sCode)
        {
            #region OUTPUT/RETURN

            // Default result for an unknown code or an empty settings result.
            string callaza_loc_sHodnota = "";

            #endregion

            #region REAL_DECLARATION

            // Same pattern as CALLAZA_m_GetNastaveniaAddonu, over the posting-settings query. It
            // runs on every call and is disposed in the finally block.
            CALLAZA_DataSupply callaza_loc_DS = base.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaUctovania);

            #endregion
            try
            {
                #region EVENT_CODE
                // Only the first row is read. Only PomerneUctovanieSTR and OdpisyStredisko are
                // recognised; any other code returns "".
                if (callaza_loc_DS.CALLAZA_p_Rows.Count > 0)
                {
                    switch (callaza_a_sCode)
                    {
                        case "PomerneUctovanieSTR":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PomerneUctovanieSTR"].CALLAZA_p_Value;
                            break;
                        case "OdpisyStredisko":
                            callaza_loc_sHodnota = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["OdpisyStredisko"].CALLAZA_p_Value;
                            break;
                    }
                }
                #endregion
            }
            catch (Exception loc_Exception)
            {
                throw loc_Exception;
            }
            finally
            {
                // Disposes the data supply on both the success path and the failure path.
                if (callaza_loc_DS != null)
                {
                    callaza_loc_DS.Dispose();
                    callaza_loc_DS = null;
                }
            }

            return callaza_loc_sHodnota;
        } // CALLAZA_m_GetNastaveniaUctovania

        #endregion


        #region DateTimeStamp

        /// <summary>
        /// Zisti casovu znacku do SQL Statementu
        /// </summary>
        /// <param name="callaza_a_sCasovaZnacka"></param>
        /// <returns></returns>
        public void CALLAZA_m_ZistiCasovuZnacku(ref string callaza_a_sCasovaZnacka)
        {
            try
            {
                // CONVERT style 121 gives the ODBC canonical form with milliseconds, yyyy-mm-dd
                // hh:mi:ss.mmm (23 characters). The value comes from the database server's clock,
                // not the client's, so stamps stay consistent across workstations.
                System.Data.DataTable callaza_loc_sDataTable = CALLAZA_m_GetDataTable("SELECT CONVERT(VARCHAR(30), CURRENT_TIMESTAMP, 121) ZNACKA");
                // The ref value changes only when exactly one row comes back; otherwise the
                // caller's value stays as it was passed in.
                if (callaza_loc_sDataTable.Rows.Count == 1)
                {
                    callaza_a_sCasovaZnacka = callaza_loc_sDataTable.Rows[0]["ZNACKA"].ToString();
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }

        } // CALLAZA_m_ZistiCasovuZnacku


        #endregion


        #region PPR

        /// <summary>
        /// Zisti, ci je stredisko pri majetku callaza_a_sIDMajetok zadefinovane ako PPR.
        /// </summary>
        /// <returns></returns>
        public bool CALLAZA_m_StrediskoJePPR(string callaza_a_sIDMajetok)
        {
            #region OUTPUT/RETURN

            // Stays false unless both settings allow the PPR lookup and the query answers "Y".
            bool callaza_loc_bReturn = false;

            #endregion


            #region REAL_DECLARATION

            string callaza_loc_sSelect = "";
            string callaza_loc_sValue = "";

            #endregion
            try
            {
                #region EVENT_CODE

                // The lookup runs only when UseMltDims is "N" and PomerneUctovanieSTR is "Y"; any
                // other combination returns false without querying. Because && short-circuits, the
                // posting-settings query is skipped when the first test fails, and
                // CALLAZA_m_GetOADM itself runs two queries.
                if (CALLAZA_m_GetOADM("UseMltDims") == "N" && CALLAZA_m_GetNastaveniaUctovania("PomerneUctovanieSTR") == "Y")
                {
                    // The placeholder here is "callaza_parameter" with no number. The SELECT text
                    // must use exactly that token.
                    callaza_loc_sSelect = callaza_i_sSelectStrediskoJePPR.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_a_sIDMajetok));

                    // Only the first value of the first record counts. Anything other than exactly
                    // "Y", including an empty result, leaves the return value false.
                    callaza_loc_sValue = base.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect);

                    if (callaza_loc_sValue == "Y")
                    {
                        callaza_loc_bReturn = true;
                    }
                }
                #endregion
            }
            catch (Exception loc_Exception)
            {
                // Failures are rethrown with the form and method name; only the text of the
                // original exception is kept.
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_StrediskoJePPR :: " + loc_Exception.Message);
            }


            return callaza_loc_bReturn;
        }// CALLAZA_m_StrediskoJePPR

        #endregion


        #region NumberConvert

        /// <summary>
        /// callaza_a_iDecimals:       number of decimal place
        /// </summary>
        public string CALLAZA_m_ZaokruhliADoplnDesatinneMiesta(string callaza_a_sValue, int callaza_a_iDecimals)
        {
            // Filled from the rounded value. The method throws rather than returning a partial
            // text.
            string callaza_loc_sReturn = "";

            try
            {
                // The input is parsed by the base class, so it accepts whatever
                // CALLAZA_m_ParseDecimal accepts. Rounding to callaza_a_iDecimals happens before
                // any text is built.
                decimal callaza_loc_dValue = base.CALLAZA_m_ParseDecimal(callaza_a_sValue);
                callaza_loc_dValue = base.CALLAZA_m_ZaokruhliMatematicky(callaza_loc_dValue, callaza_a_iDecimals);

                //prevod desatinneho cisla na string - vystup bude bez medzier medzi cislami: "-123456789.123...n"
                callaza_loc_sReturn = callaza_loc_dValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                //pozicia desatinneho oddelovaca (-1 ak oddelovac nie je)
                int callaza_loc_iPositionDecimalSeparator = callaza_loc_sReturn.IndexOf(".");

                //cislo s oddelovacom sa doplni nulami alebo oseknie na pozadovany pocet desatinnych miest
                if (callaza_loc_iPositionDecimalSeparator > -1)
                {
                    //if less than decimals after the decimal point, it will extend number zero to the right decimals
                    if (callaza_loc_sReturn.Length < (callaza_loc_iPositionDecimalSeparator + callaza_a_iDecimals + 1)) //+1 because position is counted from 0
                    {
                        // Example: "1.5" with 3 decimals has its separator at index 1, so the
                        // needed length is 1 + 3 + 1 = 5 and the text is padded to "1.500".
                        callaza_loc_sReturn = callaza_loc_sReturn.PadRight(callaza_loc_iPositionDecimalSeparator + callaza_a_iDecimals + 1, '0');
                    }
                    //if there is more decimal places, it will be the requested number shortened
                    else
                    {
                        // Example: "12.35" with 2 decimals has length 5 = 2 + 2 + 1, so cutting to
                        // 5 leaves it unchanged. A longer text keeps exactly the requested number
                        // of decimals.
                        callaza_loc_sReturn = callaza_loc_sReturn.Substring(0, callaza_loc_iPositionDecimalSeparator + callaza_a_iDecimals + 1); //+1 because position is counted from 0
                    }
                }
                else
                {
                    // A value with no point gets one and then zeros. For example, "7" with 2
                    // decimals becomes "7." and is padded to length 2 + 2 = 4, giving "7.00".
                    callaza_loc_sReturn += ".";
                    callaza_loc_sReturn = callaza_loc_sReturn.PadRight((callaza_loc_sReturn.Length + callaza_a_iDecimals), '0');
                }
            }
            catch (Exception ex)
            {
                // Any parse or rounding failure is rethrown with the method name prefixed.
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_ZaokruhliADoplnDesatinneMiesta():: " + ex.Message);
            }


            return callaza_loc_sReturn;
        } // CALLAZA_m_ZaokruhliADoplnDesatinneMiesta


        /// <summary>
        /// Convert dezimal value from Sql Statement format to users format.
        /// 
        /// Example of return value: "1 232 131,2184656".
        /// </summary>
        public string CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov(string callaza_a_sValue)
        {
            // Turns an SQL-style number into display text. It uses the add-on's own thousand and
            // decimal separators rather than the machine culture, and relies on the base split
            // into integer and decimal parts.
            string callaza_loc_sReturn = "";
            string callaza_loc_sInteger = null;
            string callaza_loc_sDecimal = null;

            try
            {
                //rozdelim cislo na cele a desatinne cislo
                base.CALLAZA_m_RozdelCisloDecimal(callaza_a_sValue, ref callaza_loc_sInteger, ref callaza_loc_sDecimal);

                //ak je cele cislo prazdne, alebo ma najviac tri znaky, tak sa len zlozi
                if (callaza_loc_sInteger == "" || callaza_loc_sInteger.Length <= 3)
                {
                    // Integer parts of three characters or fewer need no thousand separator. The
                    // add-on's decimal separator goes between the two parts as they come from the
                    // split; "123" and "45" give "123,45" when that separator is a comma.
                    callaza_loc_sReturn = callaza_loc_sInteger + CALLAZA_p_AddOn.CALLAZA_p_DecimalSeparator + callaza_loc_sDecimal;
                }
                //inak sa v cykle oddeluju tisice
                else
                {
                    string callaza_loc_sThousandSeparator = "";

                    // Groups of three characters are taken from the right and put in front of the
                    // text built so far. Trace for "1232131": the first pass yields "131" and
                    // leaves "1232", the second yields "232 131" and leaves "1", which ends the
                    // loop.
                    while (callaza_loc_sInteger != "" && callaza_loc_sInteger.Length > 3)
                    {
                        //vezmem posledne 3 znaky cisla
                        callaza_loc_sReturn = callaza_loc_sInteger.Substring(callaza_loc_sInteger.Length - 3, 3) + callaza_loc_sThousandSeparator + callaza_loc_sReturn;
                        //orezem cislo o posledne tri znaky
                        callaza_loc_sInteger = callaza_loc_sInteger.Remove(callaza_loc_sInteger.Length - 3);

                        // Assigned only after the first group, so no separator trails the last
                        // three digits.
                        callaza_loc_sThousandSeparator = CALLAZA_p_AddOn.CALLAZA_p_ThousandSeparator;

                    } // while (callaza_loc_sInteger != ""  && callaza_loc_sInteger.Length > 3)

                    // A sign left on its own must not be followed by a separator. "-123456" leaves
                    // "-" after two passes and becomes "-123 456"; "1232131" leaves "1" and
                    // becomes "1 232 131" followed by the decimal part.
                    if (callaza_loc_sInteger != "-" && callaza_loc_sInteger != "+")
                    {
                        callaza_loc_sReturn = callaza_loc_sInteger + CALLAZA_p_AddOn.CALLAZA_p_ThousandSeparator + callaza_loc_sReturn +
                                          CALLAZA_p_AddOn.CALLAZA_p_DecimalSeparator + callaza_loc_sDecimal;
                    }
                    else
                    {
                        callaza_loc_sReturn = callaza_loc_sInteger + callaza_loc_sReturn + CALLAZA_p_AddOn.CALLAZA_p_DecimalSeparator + callaza_loc_sDecimal;
                    }

                }
            }
            catch (Exception ex)
            {
                // Rethrown with the method name prefixed, whether the failure came from the split
                // or from string handling.
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov():: " + ex.Message);
            }

            return callaza_loc_sReturn;
        } // CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov



        /// <summary>
        /// Rewrites destination columns of one matrix with amounts formatted for display with a
        /// currency code. Each entry of callaza_a_aCols holds five strings: matrix name, source
        /// column, destination column, currency type and currency column. Only entries whose first
        /// field equals callaza_a_sMatrix are processed, and each one runs over every row of that
        /// matrix.
        /// </summary>
        public void CALLAZA_m_PridajKodMenyColumns(string callaza_a_sMatrix, CALLAZA_Matrixes callaza_a_clsMatrixes, ref string[,] callaza_a_aCols, int callaza_a_iPriceAccuracy, bool callaza_a_bDisplayCurrencyontheRight)
        {
            try
            {
                string callaza_loc_sValue;
                string callaza_loc_sMena = "";

                CALLAZA_Matrix callaza_loc_oMatrix = null;

                // Length of a two-dimensional array counts every cell, so dividing by the five
                // fields of an entry gives the number of entries.
                for (int i = 0; i < callaza_a_aCols.Length / 5; i++)
                {
                    if (callaza_a_sMatrix == callaza_a_aCols[i, 0])
                    {
                        // The matrix wrapper is looked up by the name stored in the entry, which
                        // equals callaza_a_sMatrix at this point.
                        callaza_loc_oMatrix = callaza_a_clsMatrixes[callaza_a_aCols[i, 0]];

                        string callaza_loc_sColSrc = callaza_a_aCols[i, 1];
                        string callaza_loc_sColDes = callaza_a_aCols[i, 2];
                        string callaza_loc_sColCurr = callaza_a_aCols[i, 4];

                        //v cykle prechádzam riadky v Matrixe
                        for (int callaza_loc_r = 1; callaza_loc_r <= callaza_loc_oMatrix.CALLAZA_m_RowsCount(); callaza_loc_r++)
                        {
                            // Matrix rows are numbered from 1 up to CALLAZA_m_RowsCount inclusive.
                            callaza_loc_sValue = callaza_loc_oMatrix.CALLAZA_m_GetCellValue(callaza_loc_sColSrc, callaza_loc_r);
                            // The text goes from SAP display format to SQL format, is rounded and
                            // padded to callaza_a_iPriceAccuracy places, then gets thousand
                            // separators. For example, an SQL value "1234.5" with accuracy 2
                            // becomes "1234.50" and then "1 234,50" when the separators are a
                            // space and a comma.
                            callaza_loc_sValue = base.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_sValue);
                            callaza_loc_sValue = CALLAZA_m_ZaokruhliADoplnDesatinneMiesta(callaza_loc_sValue, callaza_a_iPriceAccuracy);
                            callaza_loc_sValue = CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov(callaza_loc_sValue);

                            // F takes the currency from the same row's currency column; S uses the
                            // add-on's system currency.
                            switch (callaza_a_aCols[i, 3])//CurrencyType
                            {
                                case "F":
                                    callaza_loc_sMena = callaza_loc_oMatrix.CALLAZA_m_GetCellValue(callaza_loc_sColCurr, callaza_loc_r);
                                    break;

                                case "S":
                                    callaza_loc_sMena = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                                    break;
                            }

                            // With the flag set, "1 234,50" and the code "EUR" become "1 234,50
                            // EUR"; without it they become "EUR 1 234,50". A single space always
                            // separates the two.
                            if (callaza_a_bDisplayCurrencyontheRight)
                                callaza_loc_sValue = callaza_loc_sValue + " " + callaza_loc_sMena;
                            else
                                callaza_loc_sValue = callaza_loc_sMena + " " + callaza_loc_sValue;

                            // Written back into the same row of the destination column. The source
                            // column keeps its original value, so the method can run again over
                            // the same rows.
                            callaza_loc_oMatrix.CALLAZA_m_SetCellValue(callaza_loc_sColDes, callaza_loc_r, callaza_loc_sValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_PridajKodMenyColumns():: " + ex.Message);
            }

        } //CALLAZA_m_PridajKodMenyColumns


        /// <summary>
        /// Shows or hides destination columns, but only for system-currency entries (type S); all
        /// other entries' columns keep their widths. It expects the same five-field layout as
        /// CALLAZA_m_PridajKodMenyColumns.
        /// </summary>
        public void CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_Matrixes callaza_a_clsMatrixes, ref string[,] callaza_a_aCols, bool callaza_a_bVisible, int callaza_a_iWidth)
        {
            try
            {
                int callaza_loc_iWidth = 0;

                // Every S entry is handled, whatever its matrix, because each entry names its own
                // matrix in field 0.
                for (int i = 0; i < callaza_a_aCols.Length / 5; i++)
                {
                    if (callaza_a_aCols[i, 3] == "S")
                    {
                        string callaza_loc_sMatrix = callaza_a_aCols[i, 0];
                        string callaza_loc_sSrc = callaza_a_aCols[i, 1];
                        string callaza_loc_sDes = callaza_a_aCols[i, 2];

                        if (callaza_a_bVisible)
                        {
                            // When showing, the destination copies the source column's width so
                            // both line up. A source width of 0 falls back to callaza_a_iWidth, so
                            // the destination never stays invisible.
                            callaza_loc_iWidth = ((SAPbouiCOM.Column)((SAPbouiCOM.Columns)((SAPbouiCOM.Matrix)callaza_a_clsMatrixes[callaza_loc_sMatrix].CALLAZA_p_SboMatrix).Columns).Item(callaza_loc_sSrc)).Width;
                            if (callaza_loc_iWidth == 0)
                            {
                                callaza_loc_iWidth = callaza_a_iWidth;
                            }
                            ((SAPbouiCOM.Column)((SAPbouiCOM.Columns)((SAPbouiCOM.Matrix)callaza_a_clsMatrixes[callaza_loc_sMatrix].CALLAZA_p_SboMatrix).Columns).Item(callaza_loc_sDes)).Width = callaza_loc_iWidth;
                        }
                        else
                        {
                            // Hiding is done by setting the width to 0, not by changing any
                            // visibility property.
                            callaza_loc_iWidth = 0;
                            ((SAPbouiCOM.Column)((SAPbouiCOM.Columns)((SAPbouiCOM.Matrix)callaza_a_clsMatrixes[callaza_loc_sMatrix].CALLAZA_p_SboMatrix).Columns).Item(callaza_loc_sDes)).Width = callaza_loc_iWidth;
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_NastavViditelnostStlpcov():: " + ex.Message);
            }

        } // CALLAZA_m_NastavViditelnostStlpcov

        #endregion


        #region LinkToDocument

        /// <summary>
        /// Opens a document in the SAP client from a combined key: two characters of type, one
        /// character that is skipped, then the document number. "30-123", for example, gives type
        /// "30" and number "123". Only types "60" and "30" are mapped; each one supplies the form
        /// type, the menu to open and the item that receives the number.
        /// </summary>
        public void CALLAZA_m_LinkToDocumentsSpec(string callaza_a_sTypeAndDocNum)
        {
            string callaza_loc_sDocType = "";
            string callaza_loc_sMenuIDToOpen = "";

            try
            {
                // An input shorter than three characters makes Substring throw. With exactly three
                // characters the document number is empty.
                String callaza_loc_sDocTypeOnly = callaza_a_sTypeAndDocNum.Substring(0, 2);
                String callaza_loc_sDocNum = callaza_a_sTypeAndDocNum.Substring(3);

                string callaza_loc_sEntryField = "";

                switch (callaza_loc_sDocTypeOnly)
                {
                    case "60":
                        callaza_loc_sDocType = "720";
                        callaza_loc_sMenuIDToOpen = "3079";
                        callaza_loc_sEntryField = "7";
                        break;
                    case "30":
                        callaza_loc_sDocType = "392";
                        callaza_loc_sMenuIDToOpen = "1540";
                        callaza_loc_sEntryField = "5";
                        break;
                }

                // The menu must be opened first so the new form exists before find mode is
                // switched on and before the open forms are searched.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem(callaza_loc_sMenuIDToOpen);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("1281"); //Find mode


                //zistenie najvyssieho poradia otvoreneho formulara daneho typu
                int callaza_loc_iTypeForm = 0;
                // The form type is parsed to an integer because GetFormByTypeAndCount takes a
                // numeric type.
                int callaza_loc_iEntryForm = base.CALLAZA_m_ParseInt(callaza_loc_sDocType);

                // The newest instance of a form type has the highest TypeCount, so this loop finds
                // the form just opened even when older forms of the same type are open. With
                // instances counted 1 and 2, it picks 2.
                foreach (SAPbouiCOM.Form callaza_loc_oForm in CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms)
                {
                    if (callaza_loc_oForm.TypeEx == callaza_loc_sDocType)
                        if (callaza_loc_oForm.TypeCount > callaza_loc_iTypeForm)
                            callaza_loc_iTypeForm = callaza_loc_oForm.TypeCount;
                }

                // The number is written into the entry field of that instance through the business
                // object held by the add-on. Item "1" of the same form is then clicked to run the
                // search.
                CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_loc_iEntryForm, callaza_loc_iTypeForm, callaza_loc_sEntryField, callaza_loc_sDocNum);

                ((SAPbouiCOM.Item)((SAPbouiCOM.Items)((SAPbouiCOM.Form)((SAPbouiCOM.Forms)CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms).GetFormByTypeAndCount(callaza_loc_iEntryForm, callaza_loc_iTypeForm)).Items).Item("1")).Click();
            }
            catch (Exception ex_loc)
            {
                throw ex_loc;
            }

        } // CALLAZA_m_LinkToDocumentsSpec

        #endregion


        #region DateTime

        #region SetDateFrom

        /// <summary>
        /// Metoda vráti dátum od (dátum po platnosti v rámci obdobia) v SQL formáte.
        /// </summary>
        public string CALLAZA_m_SetDateFrom(string callaza_a_sDateValueConverted, bool callaza_a_bUseActualMonth, bool callaza_a_bOutputDateSeparator)
        {
            // The result is built as text from year, month and day, not through a date format
            // string.
            string callaza_loc_sDateValue = "";
            string callaza_loc_sDateSeparator = "";

            if (callaza_a_bOutputDateSeparator)
                callaza_loc_sDateSeparator = "-";

            // Dashes are stripped so that input with or without them reaches the converter in the
            // same compact form.
            callaza_a_sDateValueConverted = callaza_a_sDateValueConverted.Replace("-", "");
            DateTime callaza_loc_dtDate = CALLAZA_m_ParseDateTime(CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_a_sDateValueConverted));

            #region Neaktualny mesiac

            // Without the current-month flag, the date moves to the first day of the next month.
            // In a 30-day month, day 15 gets 30 − 15 + 1 = 16 days added and lands on day 1 of the
            // following month; AddDays carries the year over at year end.
            if (!callaza_a_bUseActualMonth)
            {
                int callaza_loc_iZostavajuceDni = DateTime.DaysInMonth(callaza_loc_dtDate.Year, callaza_loc_dtDate.Month) - callaza_loc_dtDate.Day + 1;
                callaza_loc_dtDate = callaza_loc_dtDate.AddDays(callaza_loc_iZostavajuceDni);
            }

            #endregion Neaktualny mesiac

            #region Year

            // The output is year, optional dash, two-digit month, optional dash, two-digit day.
            // Month 3 and day 1 give "…-03-01" with the separator and "…0301" without it.
            callaza_loc_sDateValue = callaza_loc_dtDate.Year.ToString();

            callaza_loc_sDateValue = callaza_loc_sDateValue + callaza_loc_sDateSeparator;

            #endregion Year

            #region Month

            // Months 1 to 9 get a leading zero so the text always has two month digits.
            if (callaza_loc_dtDate.Month.ToString().Length == 1)
            {
                callaza_loc_sDateValue = callaza_loc_sDateValue + "0";
            }

            callaza_loc_sDateValue = callaza_loc_sDateValue + callaza_loc_dtDate.Month.ToString();
            callaza_loc_sDateValue = callaza_loc_sDateValue + callaza_loc_sDateSeparator;

            #endregion Month

            #region Day

            // Days 1 to 9 get a leading zero for the same reason.
            if (callaza_loc_dtDate.Day.ToString().Length == 1)
            {
                callaza_loc_sDateValue = callaza_loc_sDateValue + "0";
            }

            callaza_loc_sDateValue = callaza_loc_sDateValue + callaza_loc_dtDate.Day.ToString();

            #endregion Day

            return callaza_loc_sDateValue;
        } // CALLAZA_m_SetDateFrom

        #endregion SetDateFrom


        #region SetDateTo

        /// <summary>
        /// Metoda vráti dátum do (platnosť v rámci obdobia) v SQL formáte.
        /// </summary>
        /// <param name="callaza_a_sStartDateValueConverted">SQL string in format 'YYYY-MM-DD'</param>
        /// <param name="callaza_a_iPocetObdobi">Period number</param>
        /// <param name="callaza_a_bOutputDateSeparator">Date value separator</param>
        /// <returns>SQL string in format 'YYYY-MM-DD'</returns>
        public string CALLAZA_m_SetDateTo(string callaza_a_sStartDateValueConverted, int callaza_a_iPocetObdobi, bool callaza_a_bOutputDateSeparator)
        {
            string callaza_loc_sDateValue = "";
            string callaza_loc_sDateSeparator = "";

            if (callaza_a_bOutputDateSeparator)
                callaza_loc_sDateSeparator = "-";

            // Dashes are stripped so either input form is accepted, as in CALLAZA_m_SetDateFrom.
            callaza_a_sStartDateValueConverted = callaza_a_sStartDateValueConverted.Replace("-", "");
            DateTime callaza_loc_dtDate = CALLAZA_m_ParseDateTime(CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_a_sStartDateValueConverted));

            // With callaza_a_iPocetObdobi = 1 the start month itself is used; 3 periods starting
            // in month 1 end in month 3. A count of 0 or less moves backwards from the start
            // month.
            callaza_loc_dtDate = callaza_loc_dtDate.AddMonths(callaza_a_iPocetObdobi - 1);

            // The day is always the last day of the resulting month, so the start day has no
            // effect; month 2, for example, gives 28 or 29 depending on the year.
            int callaza_loc_iDaysInMonth = DateTime.DaysInMonth(callaza_loc_dtDate.Year, callaza_loc_dtDate.Month);

            #region Year

            callaza_loc_sDateValue = callaza_loc_dtDate.Year.ToString();
            callaza_loc_sDateValue = callaza_loc_sDateValue + callaza_loc_sDateSeparator;

            #endregion Year

            #region Month

            if (callaza_loc_dtDate.Month.ToString().Length == 1)
            {
                callaza_loc_sDateValue = callaza_loc_sDateValue + "0";
            }

            callaza_loc_sDateValue = callaza_loc_sDateValue + callaza_loc_dtDate.Month.ToString();

            #endregion Month

            #region Day

            // The day needs no padding because DaysInMonth is always between 28 and 31.
            callaza_loc_sDateValue = callaza_loc_sDateValue + callaza_loc_sDateSeparator + callaza_loc_iDaysInMonth.ToString();

            #endregion Day

            return callaza_loc_sDateValue;
        } // CALLAZA_m_SetDateTo

        #endregion SetDateTo

        #endregion


        #region Path Resolve

        /// <summary>
        /// Vráti cestu k prvému voľnému číslovanému súboru (000 až 100) a priebežne maže staré súbory.
        /// </summary>
        /// <param name="callaza_a_sFile">Cesta a začiatok názvu súboru</param>
        /// <param name="callaza_a_sFTOutput">Prípona súboru</param>
        /// <returns>Cesta k súboru s číslom, napr. "Format005.xls"</returns>
        public string CALLAZA_m_SetPath(string callaza_a_sFile, string callaza_a_sFTOutput)
        {
            string callaza_loc_sFileType;
            string callaza_loc_sOut;

            try
            {
                callaza_loc_sFileType = "." + callaza_a_sFTOutput.ToString();
                callaza_loc_sOut = "";

                int i = 0;

                // Numbers 0 to 100 are tried in order, and the first name that does not exist is
                // chosen. Numbers below 10 get two leading zeros and those below 100 get one, so
                // names have three digits, e.g. "Format005.xls".
                for (i = 0; i <= 100; i++)
                {
                    if (i < 100)
                    {
                        if (i < 10)
                        {
                            callaza_loc_sOut = callaza_a_sFile + "00" + i.ToString() + callaza_loc_sFileType;
                        }
                        else
                        {
                            callaza_loc_sOut = callaza_a_sFile + "0" + i.ToString() + callaza_loc_sFileType;
                        }
                    }
                    else
                    {
                        callaza_loc_sOut = callaza_a_sFile + i.ToString() + callaza_loc_sFileType;
                    }

                    if (!System.IO.File.Exists(callaza_loc_sOut))
                    {
                        // When the free number is exactly 50, files 091 to 100 are deleted, so the
                        // top of the range is empty before the sequence climbs into it.
                        if (i == 50)
                        {
                            string sMazani = "";

                            for (int j = 91; j <= 100; j++)
                            {
                                if (j < 100)
                                {
                                    // Only 91 to 99 reach this branch, so a single leading zero
                                    // gives three digits.
                                    sMazani = callaza_a_sFile + "0" + j.ToString() + callaza_loc_sFileType;
                                }
                                else
                                {
                                    sMazani = callaza_a_sFile + j.ToString() + callaza_loc_sFileType;
                                }

                                if (System.IO.File.Exists(sMazani))
                                {
                                    System.IO.File.Delete(sMazani);
                                }
                            }
                        }
                        // The search stops at the first free number. The deletion above happens
                        // only on the call that lands on 50.
                        break;
                    }
                }

                // If the first free number is 100, files 000 to 090 are deleted and 000 is
                // returned, so numbering starts over at the bottom of the range.
                if (i == 100)
                {
                    //zmaze subory 000 az 090
                    for (i = 0; i <= 90; i++)
                    {
                        if (i < 10)
                        {
                            callaza_loc_sOut = callaza_a_sFile + "00" + i.ToString() + callaza_loc_sFileType;
                        }
                        else
                        {
                            callaza_loc_sOut = callaza_a_sFile + "0" + i.ToString() + callaza_loc_sFileType;
                        }

                        if (System.IO.File.Exists(callaza_loc_sOut))
                        {
                            System.IO.File.Delete(callaza_loc_sOut);
                        }
                    }

                    callaza_loc_sOut = callaza_a_sFile + "000" + callaza_loc_sFileType;
                  
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return callaza_loc_sOut;
        } // CALLAZA_m_SetPath #1


        /// <summary>
        /// Vráti cestu k prvému voľnému číslovanému súboru s číslom na callaza_a_iWidth miest a priebežne maže staré súbory.
        /// </summary>
        /// <param name="callaza_a_sFile">Cesta a začiatok názvu súboru</param>
        /// <param name="callaza_a_sFTOutput">Prípona súboru</param>
        /// <param name="callaza_a_iWidth">Počet číslic v čísle súboru</param>
        /// <returns>Cesta k súboru s číslom, napr. "Format0005.xls"</returns>
        public string CALLAZA_m_SetPath(string callaza_a_sFile, string callaza_a_sFTOutput, int callaza_a_iWidth)
        {
            string callaza_loc_sFileType;
            string callaza_loc_sOut;
            bool callaza_loc_bFileFound = false;
            // For width 3 the range holds 1000 numbers (000 to 999) and one tenth of it is 100.
            // The thresholds below are multiples of that tenth.
            int callaza_loc_iFileNumbersMaxValue = (int)(Math.Pow(10, callaza_a_iWidth));
            int callaza_loc_iFileNumbersTypeRange = callaza_loc_iFileNumbersMaxValue / 10;

            try
            {
                callaza_loc_sFileType = "." + callaza_a_sFTOutput.ToString();
                callaza_loc_sOut = "";

                int ifile = 0;

                string callaza_loc_sifileValue = "";
                string callaza_loc_sDeleteDateOut = "";

                for (ifile = 0; ifile < callaza_loc_iFileNumbersMaxValue; ifile++)
                {
                    // Each number is zero-padded to the width, so for width 4 number 5 becomes
                    // "0005".
                    callaza_loc_sifileValue = ifile.ToString().PadLeft(callaza_a_iWidth, '0');

                    callaza_loc_sOut = callaza_a_sFile + callaza_loc_sifileValue + callaza_loc_sFileType;
                    callaza_loc_bFileFound = System.IO.File.Exists(callaza_loc_sOut);
                    if (callaza_loc_bFileFound == false)
                    {
                        // When the free number lands at half the range (500 for width 3), files
                        // from seven tenths up to the end (700 to 999) are deleted before the
                        // sequence reaches them.
                        if (ifile == (callaza_loc_iFileNumbersTypeRange * 5))
                        {
                            for (int iMaze = callaza_loc_iFileNumbersTypeRange * 7; iMaze < callaza_loc_iFileNumbersMaxValue; iMaze++)
                            {
                                callaza_loc_sifileValue = iMaze.ToString().PadLeft(callaza_a_iWidth, '0');
                                callaza_loc_sDeleteDateOut = callaza_a_sFile + callaza_loc_sifileValue + callaza_loc_sFileType;

                                if (System.IO.File.Exists(callaza_loc_sDeleteDateOut))
                                {
                                    try
                                    {
                                        // A file that cannot be deleted, for example one held
                                        // open, is skipped, and the loop continues with the next
                                        // number.
                                        System.IO.File.Delete(callaza_loc_sDeleteDateOut);
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                        // The loop stops on the first free number, and callaza_loc_bFileFound is
                        // then false.
                        break;
                    }
                }

                // True only when every number in the range already exists. Then the first seven
                // tenths are deleted (000 to 699 for width 3) and number 0 is returned.
                if (callaza_loc_bFileFound == true)
                {
                    //zmaze subory v prvych sedmich desatinach rozsahu
                    for (ifile = 0; ifile < callaza_loc_iFileNumbersTypeRange * 7; ifile++)
                    {
                        callaza_loc_sifileValue = ifile.ToString().PadLeft(callaza_a_iWidth, '0');
                        callaza_loc_sDeleteDateOut = callaza_a_sFile + callaza_loc_sifileValue + callaza_loc_sFileType;

                        if (System.IO.File.Exists(callaza_loc_sDeleteDateOut))
                        {
                            try
                            {
                                System.IO.File.Delete(callaza_loc_sDeleteDateOut);
                            }
                            catch
                            {

                            }
                        }
                    }

                    // "0".PadLeft with width 3 gives "000", matching the name format used in the
                    // search loop.
                    callaza_loc_sOut = callaza_a_sFile + "0".PadLeft(callaza_a_iWidth, '0') + callaza_loc_sFileType;

                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return callaza_loc_sOut;
        } // CALLAZA_m_SetPath #2


        #endregion


        #region Permission

        /// <summary>
        /// Adds a journal-entry check on top of the base permission check. The base must grant
        /// access first; only for oJournalEntries is the SBObob permission recordset read, and it
        /// can only turn a grant into a denial.
        /// </summary>
        public override bool CALLAZA_m_ObjectPermission(string callaza_a_sDIObject, bool callaza_a_bMsg)
        {
            bool callaza_loc_bPermission = false;
            string callaza_loc_sMessage = "";

            SBObob callaza_loc_oSBObob = null;
            Recordset callaza_loc_oRecordSet = null;

            try
            {
                callaza_loc_bPermission = base.CALLAZA_m_ObjectPermission(callaza_a_sDIObject, callaza_a_bMsg);

                if (callaza_loc_bPermission)
                {
                    // BoBridge provides the SBObob helper; the recordset created here is replaced
                    // on the journal-entry path below.
                    callaza_loc_oSBObob = (SBObob)CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.BoBridge);
                    callaza_loc_oRecordSet = (Recordset)CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                    //overenie opravnenia pre uctovne zapisy
                    if (callaza_a_sDIObject == "oJournalEntries")
                    {
                        // Reset to false so that journal entries are allowed only when the
                        // permission record says exactly "Y".
                        callaza_loc_bPermission = false;

                        // The recordset returned by GetObjectPermission replaces the one created
                        // above.
                        callaza_loc_oRecordSet = callaza_loc_oSBObob.GetObjectPermission(BoObjectTypes.oJournalEntries);

                        if (callaza_loc_oRecordSet != null)
                        {
                            if (callaza_loc_oRecordSet.RecordCount > 0)
                            {
                                // The first field of the first record holds the flag; any value
                                // other than "Y" denies access.
                                if (callaza_loc_oRecordSet.Fields.Item(0).Value.ToString() == "Y")
                                {
                                    callaza_loc_bPermission = true;
                                }
                                else
                                {
                                    callaza_loc_sMessage = "CALLAZA_m_ObjectPermission_03";
                                }
                            }
                        }
                        else
                        {
                            callaza_loc_sMessage = "???";
                        }
                    }

                    // A message is shown only when access is denied and the caller asked for
                    // messages. A denial from an empty recordset leaves the key empty, so nothing
                    // is shown.
                    if (callaza_loc_bPermission == false & callaza_a_bMsg == true)
                    {
                        // Only two keys are handled: the language-based denial text and the
                        // literal text used when no recordset came back.
                        switch (callaza_loc_sMessage)
                        {
                            case "CALLAZA_m_ObjectPermission_03":
                                // "CALLAZA_m_ObjectPermission_03" is a key into the base language
                                // messages. The "???" text is shown exactly as written.
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sFormName, callaza_loc_sMessage), 1, "", "", "");
                                break;
                            case "???":
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sMessage, 1, "", "", "");
                                break;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_ObjectPermission:: " + ex.Message);
            }

            finally
            {
                // Both COM references are cleared on every path, including after an exception.
                callaza_loc_oSBObob = null;
                callaza_loc_oRecordSet = null;
            }

            return callaza_loc_bPermission;
        } // CALLAZA_m_ObjectPermission

        #endregion


        #region kontrola datumu

        /// <summary>
        /// Runs one of two checks chosen by callaza_a_iTypKontroly. Type 1 asks the date-check
        /// query whether callaza_a_sDatum falls where a movement is allowed; type 2 only requires a
        /// non-empty value in the same parameter. Any other type returns false with an empty
        /// message.
        /// </summary>
        public bool CALLAZA_m_KontrolaDatumuPohybu(out string callaza_a_sErrorMessage, int callaza_a_iTypKontroly, string callaza_a_sDatum)
        {
            bool callaza_loc_bJeEnabled = false;
            string callaza_loc_sSQL = "";
            callaza_a_sErrorMessage = "";

            #region REAL_DECLARATION

            CALLAZA_DataSupply callaza_loc_DS = null;

            #endregion

            try
            {
                switch (callaza_a_iTypKontroly)
                {
                    case 1:     //datum pohybu

                        // This template uses the plain callaza_parameter token, and the date is
                        // escaped before it is inserted.
                        callaza_loc_sSQL = callaza_i_sSelectKontrolaDatumu.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_a_sDatum));
                        callaza_loc_DS = base.CALLAZA_m_GetDataSupply(callaza_loc_sSQL);
                        // With no rows the result stays false and no message is set. Otherwise the
                        // first column of the first row must be exactly "1" to pass.
                        if (callaza_loc_DS.CALLAZA_p_Rows.Count > 0)
                        {
                            if (callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                                callaza_loc_bJeEnabled = true;
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                        callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuPohybu_01");
                            }
                        }
                        break;

                    case 2:     //IdMaj

                        // Type 2 reuses the date parameter for a record ID. An empty value fails
                        // with message _02.
                        if (callaza_a_sDatum != "")
                            callaza_loc_bJeEnabled = true;
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                    callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuPohybu_02");
                        }
                        break;
                }
            }
            catch (Exception loc_Exception)
            {
                throw loc_Exception;
            }
            finally
            {
                // Disposed only when type 1 actually created it; type 2 never runs a query.
                if (callaza_loc_DS != null) { callaza_loc_DS.Dispose(); }
            }

            return callaza_loc_bJeEnabled;
        } // CALLAZA_m_KontrolaDatumuPohybu


        /// <summary>
        /// Checks callaza_a_sDatum against the dates that the max-date query returns for one
        /// record. The date must not be earlier than MaxDatum. When callaza_a_bOverDatumPohybu is
        /// set and DatumPohybu is filled, it must also not be later than DatumPohybu.
        /// </summary>
        public bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu, string callaza_a_sDatum, string callaza_a_sIDMajetok, string callaza_a_sIDPohyb)
        {
            bool callaza_loc_bOverenie = false;

            callaza_a_sErrorMessage = "";

            string callaza_loc_sDatum = callaza_a_sDatum;

            string callaza_loc_sSQL = callaza_i_sSelectMaximalnyDatumPohybov.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_a_sIDMajetok));
            // An empty movement ID becomes the literal -1 in the SQL text; any other ID is escaped
            // first.
            callaza_loc_sSQL = callaza_loc_sSQL.Replace("callaza_parameter2", callaza_a_sIDPohyb.ToString() != "" ? CALLAZA_m_EscapeSql(callaza_a_sIDPohyb.ToString()) : "-1");

            CALLAZA_DataSupply callaza_loc_DS = base.CALLAZA_m_GetDataSupply(callaza_loc_sSQL);
            // With no rows the result is false and the message stays empty.
            if (callaza_loc_DS.CALLAZA_p_Rows.Count > 0)
            {
                // Both dates go through the base converter from SQL text, so callaza_a_sDatum must
                // be in the SQL form that converter reads.
                DateTime callaza_loc_dtDatum = base.CALLAZA_m_ParseDateTime(
                               base.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_loc_sDatum));

                DateTime callaza_loc_dtMaxDatum = base.CALLAZA_m_ParseDateTime(
                                base.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));

                string callaza_loc_sDatumPohybu = callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;

                // Example in one month: MaxDatum on day 10 and an input on day 12 pass this step.
                // With DatumPohybu on day 11 and the flag set, the check then fails with message
                // _02; DatumPohybu on day 12 or later passes.
                if (callaza_loc_dtDatum >= callaza_loc_dtMaxDatum)
                {
                    if (callaza_loc_sDatumPohybu != "" & callaza_a_bOverDatumPohybu)
                    {
                        DateTime callaza_loc_dtDatumPohybu = base.CALLAZA_m_ParseDateTime(
                                    base.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_loc_sDatumPohybu));

                        if (callaza_loc_dtDatum <= callaza_loc_dtDatumPohybu)
                        {
                            callaza_loc_bOverenie = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                  callaza_i_sFormName, "CALLAZA_m_OverenieDatumovPohybov_02");
                        }
                    }
                    else
                    {
                        callaza_loc_bOverenie = true;
                    }
                }
                else
                {
                    // An input earlier than MaxDatum fails with message _01.
                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                          callaza_i_sFormName, "CALLAZA_m_OverenieDatumovPohybov_01");
                }
            }
            callaza_loc_DS.Dispose();

            return callaza_loc_bOverenie;
        } // CALLAZA_m_OverenieDatumovPohybov


        /// <summary>
        /// Checks whether depreciation for callaza_a_sIDMajetok can be applied from the month of
        /// callaza_a_sDatumUplatnenia. Three checks run: last accounting booking, unposted
        /// accounting records and last tax booking. Each failing check adds its own message, and
        /// all three must pass for a true result.
        /// </summary>
        public bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage, string callaza_a_sDatumUplatnenia, string callaza_a_sIDMajetok)
        {
            bool callaza_loc_bUctovnaOdpisovana = false;
            bool callaza_loc_bNedoplnenyUctozaznam = false;
            bool callaza_loc_bDaynovaOdpisovana = false;

            callaza_a_sErrorMessage = "";

            string callaza_loc_sSQL = "";

            #region REAL_DECLARATION

            CALLAZA_DataSupply callaza_loc_oDS = null;
            System.Data.DataTable callaza_loc_oRecordSet = null;

            #endregion

            string callaza_loc_sResult = "";
            string callaza_loc_sRadkovac = "";

            try
            {
                // callaza_a_sDatumUplatnenia must be compact yyyyMMdd: the year is characters 0 to
                // 3 and the month is characters 4 and 5.
                string callaza_loc_sRok = callaza_a_sDatumUplatnenia.Substring(0, 4);
                string callaza_loc_sMesiac = callaza_a_sDatumUplatnenia.Substring(4, 2);
                // A leading zero is dropped so the month shows unpadded in the messages, e.g. "03"
                // becomes "3". In "10" the zero is at index 1, so it stays.
                if (callaza_loc_sMesiac.LastIndexOf("0") == 0)
                    callaza_loc_sMesiac = callaza_loc_sMesiac.Replace("0", "");

                //-------  uctovna evidencia  --------
                callaza_loc_sSQL = callaza_i_sSelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_a_sIDMajetok));
                callaza_loc_sSQL = callaza_loc_sSQL.Replace("callaza_parameter2", CALLAZA_m_EscapeSql(callaza_a_sDatumUplatnenia));

                callaza_loc_oRecordSet = CALLAZA_m_GetDataTable(callaza_loc_sSQL);
                // Exactly two rows are required: one tagged POSLEDNY with the last booked year and
                // month, and one tagged NEZAUC with a count. Any other row count leaves both
                // accounting flags false, so the method returns false.
                if (callaza_loc_oRecordSet != null && callaza_loc_oRecordSet.Rows.Count == 2) //control that we have exactly 2 records to read
                {
                    string callaza_loc_sRokUcto = "";
                    string callaza_loc_sMesiacUcto = "";

                    // The row is found by its Kontrola tag, not by position, so the query may
                    // return the two rows in either order.
                    callaza_loc_sRokUcto = callaza_loc_oRecordSet.Select("Kontrola='POSLEDNY'")[0]["RokPoslUcto"].ToString();
                    callaza_loc_sMesiacUcto = callaza_loc_oRecordSet.Select("Kontrola='POSLEDNY'")[0]["MesiacPoslUcto"].ToString();

                    // An empty or zero year or month means no booking exists yet, and the check
                    // passes.
                    if (callaza_loc_sMesiacUcto != "" && callaza_loc_sMesiacUcto != "0" && callaza_loc_sRokUcto != "" && callaza_loc_sRokUcto != "0")
                    {
                        // Passes only when the last booked month is strictly before the
                        // application month. Last booked month 3 against application month 4 of
                        // the same year passes, month 4 against month 4 fails, and any earlier
                        // year passes.
                        if (
                            (callaza_loc_sRokUcto == callaza_loc_sRok && Convert.ToInt16(callaza_loc_sMesiacUcto) < Convert.ToInt16(callaza_loc_sMesiac)) ||
                            Convert.ToInt16(callaza_loc_sRokUcto) < Convert.ToInt16(callaza_loc_sRok)
                           )
                        {
                            callaza_loc_bUctovnaOdpisovana = true;
                        }
                        else
                        {
                            callaza_loc_sResult = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
                            // The message template takes the application month and year in %par1%
                            // and %par2%, and the last booked month and year in %par3% and %par4%.
                            callaza_loc_sResult = callaza_loc_sResult.Replace("%par1%", callaza_loc_sMesiac);
                            callaza_loc_sResult = callaza_loc_sResult.Replace("%par2%", callaza_loc_sRok);
                            callaza_loc_sResult = callaza_loc_sResult.Replace("%par3%", callaza_loc_sMesiacUcto);
                            callaza_loc_sResult = callaza_loc_sResult.Replace("%par4%", callaza_loc_sRokUcto);

                            // callaza_loc_sRadkovac is empty before the first message and a blank
                            // line after it, so messages are separated but the text never starts
                            // with one.
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_loc_sRadkovac + callaza_loc_sResult;
                            callaza_loc_sRadkovac = "\r\n\r\n";

                            callaza_loc_bUctovnaOdpisovana = false;
                        }
                    }
                    else
                    {
                        callaza_loc_bUctovnaOdpisovana = true;
                    }


                    // Any unposted depreciation, meaning a count above zero, fails this check and
                    // adds message _03 with the application month and year.
                    if (Int32.Parse(callaza_loc_oRecordSet.Select("Kontrola='NEZAUC'")[0]["PocetNezauct"].ToString()) > 0)  //DF0023283_Nezauctovane odpisy
                    {
                        callaza_loc_sResult = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuOdpisov_03");
                        callaza_loc_sResult = callaza_loc_sResult.Replace("%par1%", callaza_loc_sMesiac);
                        callaza_loc_sResult = callaza_loc_sResult.Replace("%par2%", callaza_loc_sRok);
                        callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_loc_sRadkovac + callaza_loc_sResult;
                        callaza_loc_sRadkovac = "\r\n\r\n";

                        callaza_loc_bNedoplnenyUctozaznam = false; //DF0023283_Nezauctovane odpisy
                    }
                    else
                    {
                        callaza_loc_bNedoplnenyUctozaznam = true;
                    }

                }

                //-------  danova evidencia  ----------
                callaza_loc_sSQL = callaza_i_sSelectKontrolaDatumuDanovychOdpisov.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_a_sIDMajetok));

                // The tax query uses the plain callaza_parameter token and reads year and month by
                // position from the first two columns. With no rows the tax flag stays false.
                callaza_loc_oDS = base.CALLAZA_m_GetDataSupply(callaza_loc_sSQL);
                if (callaza_loc_oDS.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_loc_sRokUcto = callaza_loc_oDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    string callaza_loc_sMesiacUcto = callaza_loc_oDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[1].CALLAZA_p_Value;

                    // Same rule as the accounting check: an empty or zero year or month passes.
                    if (callaza_loc_sMesiacUcto != "" && callaza_loc_sMesiacUcto != "0" && callaza_loc_sRokUcto != "" && callaza_loc_sRokUcto != "0")
                    {
                        // Same strict earlier-month comparison as above, applied to the last tax
                        // booking.
                        if (
                            (callaza_loc_sRokUcto == callaza_loc_sRok && Convert.ToInt16(callaza_loc_sMesiacUcto) < Convert.ToInt16(callaza_loc_sMesiac)) ||
                            Convert.ToInt16(callaza_loc_sRokUcto) < Convert.ToInt16(callaza_loc_sRok)
                           )
                        {
                            callaza_loc_bDaynovaOdpisovana = true;
                        }
                        else
                        {
                            // Tax failures use message _02 with the same four placeholders as the
                            // accounting message.
                            callaza_loc_sResult = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
                            callaza_loc_sResult = callaza_loc_sResult.Replace("%par1%", callaza_loc_sMesiac);
                            callaza_loc_sResult = callaza_loc_sResult.Replace("%par2%", callaza_loc_sRok);
                            callaza_loc_sResult = callaza_loc_sResult.Replace("%par3%", callaza_loc_sMesiacUcto);
                            callaza_loc_sResult = callaza_loc_sResult.Replace("%par4%", callaza_loc_sRokUcto);

                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + callaza_loc_sRadkovac + callaza_loc_sResult;
                            callaza_loc_sRadkovac = "\r\n\r\n";

                            callaza_loc_bDaynovaOdpisovana = false;
                        }
                    }
                    else
                    {
                        callaza_loc_bDaynovaOdpisovana = true;
                    }

                }

            }
            catch (Exception loc_Exception)
            {
                throw loc_Exception;
            }
            finally
            {
                if (callaza_loc_oDS != null) { callaza_loc_oDS.Dispose(); }
            }

            // Messages from the failing checks appear in the order accounting, unposted, tax,
            // separated by blank lines.
            return (callaza_loc_bUctovnaOdpisovana && callaza_loc_bNedoplnenyUctozaznam && callaza_loc_bDaynovaOdpisovana);
        } // CALLAZA_m_KontrolaDatumuOdpisov


        /// <summary>
        /// Metoda vráti hodnotu dátumu uplatnenia na základe dátumu pohybu a príznaku POHYB UPLATNIŤ ZA AKTUÁLNY MESIAC.
        /// </summary>
        public string CALLAZA_m_DatumUplatnenia(string callaza_a_sDatum, string callaza_a_sUplatnit)
        {
            string callaza_loc_sOutput = "";

            try
            {
                string callaza_loc_sDatum = callaza_a_sDatum;
                // The day is replaced by 01 on the compact yyyyMMdd text, so the first six
                // characters of the input must be the year and month.
                callaza_loc_sDatum = callaza_loc_sDatum.Substring(0, 6) + "01";
                callaza_loc_sDatum = base.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_loc_sDatum);

                DateTime callaza_loc_dtDatum = CALLAZA_m_ParseDateTime(callaza_loc_sDatum);

                // Unless the flag is exactly "Y", the date moves to the first day of the next
                // month; any day in month 12 becomes day 1 of month 1 of the following year.
                if (callaza_a_sUplatnit != "Y")
                {
                    callaza_loc_dtDatum = callaza_loc_dtDatum.AddMonths(1);
                }

                // The first-of-month date is converted back to SQL text by the base class.
                callaza_loc_sOutput = CALLAZA_m_ConvertDateTimeToSql(callaza_loc_dtDatum);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return callaza_loc_sOutput;
        } // CALLAZA_m_DatumUplatnenia

        #endregion kontrola datumu


        #region Call StoreProc

        /// <summary>
        /// Kontrola, či je vyplnené nastavenie Add-on-u (CALLAZA_MNAS)
        /// </summary>
        public bool CALLAZA_m_KontrolaNastavenia(string callaza_loc_sTyp)
        {
            // Starts true and is returned only when every check passes. Every failed check throws,
            // so callers get either true or an exception, never false.
            bool callaza_loc_bReturn = true;

            #region REAL_DECLARATION

            CALLAZA_DataSupply callaza_loc_DS = null;
            CALLAZA_Row callaza_loc_oRow = null;
            // The table name is quoted because it begins with "@".
            string callaza_loc_sSql = @"SELECT U_CALLAZA_OD, U_CALLAZA_DO FROM ""@CALLAZA_MNAS""";

            #endregion
            try
            {
                callaza_loc_DS = base.CALLAZA_m_GetDataSupply(callaza_loc_sSql);
                if (callaza_loc_DS.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_loc_oRow = callaza_loc_DS.CALLAZA_p_Rows[0];

                    string callaza_loc_sDostupnostOD = callaza_loc_oRow.CALLAZA_p_Columns["U_CALLAZA_OD"].CALLAZA_p_Value;
                    string callaza_loc_sDostupnostDO = callaza_loc_oRow.CALLAZA_p_Columns["U_CALLAZA_DO"].CALLAZA_p_Value;

                    // Both the OD and DO settings must be filled; otherwise message _01 is kept in
                    // callaza_i_sErrMsg and thrown.
                    if (callaza_loc_sDostupnostOD == "" || callaza_loc_sDostupnostDO == "")
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                        callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_01");
                        throw new Exception(callaza_i_sErrMsg);
                    }

                    //kontrola nastavenia pre modul PREMAJ
                    if (callaza_loc_sTyp == "PREMAJ" && base.CALLAZA_m_IsPermittedModul("PREMAJ", CALLAZA_DEMO.CALLAZA_p_UseDemo, false))
                    {
                        // The PREMAJ checks run only when callaza_loc_sTyp is "PREMAJ" and the
                        // base class permits that module. Its three fields must all be non-empty,
                        // or message _02 is thrown.
                        callaza_loc_sSql = @"SELECT U_CALLAZA_PP, U_CALLAZA_PV, U_CALLAZA_PI FROM ""@CALLAZA_MNAS""";
                        callaza_loc_DS = base.CALLAZA_m_GetDataSupply(callaza_loc_sSql);
                        if (callaza_loc_DS.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_loc_oRow = callaza_loc_DS.CALLAZA_p_Rows[0];
                            if (callaza_loc_oRow.CALLAZA_p_Columns["U_CALLAZA_PP"].CALLAZA_p_Value == "" ||
                                callaza_loc_oRow.CALLAZA_p_Columns["U_CALLAZA_PV"].CALLAZA_p_Value == "" ||
                                callaza_loc_oRow.CALLAZA_p_Columns["U_CALLAZA_PI"].CALLAZA_p_Value == "")
                            {
                                throw new Exception(CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                    callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_02"));
                            }
                        }
                        // The template from position 11 must return a Pocet column. A count of
                        // zero or less throws message _03, and a value that is not numeric makes
                        // Int32.Parse throw.
                        callaza_loc_sSql = callaza_i_sSelectKontrolaAddonuPreMaj;
                        callaza_loc_DS = base.CALLAZA_m_GetDataSupply(callaza_loc_sSql);
                        if (callaza_loc_DS.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_loc_oRow = callaza_loc_DS.CALLAZA_p_Rows[0];
                            if (Int32.Parse(callaza_loc_oRow.CALLAZA_p_Columns["Pocet"].CALLAZA_p_Value) <= 0)
                            {
                                throw new Exception(CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                    callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_03"));
                            }
                        }
                    }
                }
                else
                {
                    // No settings row at all is reported with message _02, which is also stored in
                    // callaza_i_sErrMsg.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                        callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_02");
                    throw new Exception(callaza_i_sErrMsg);
                }

            }
            catch (Exception ex)
            {
                // Set before the rethrow, but the exception always leaves the method, so this
                // value is never returned.
                callaza_loc_bReturn = false;

                throw ex;
            }
            finally
            {
                #region DATASUPPLY_DISPOSE
                if (callaza_loc_DS != null)
                {
                    callaza_loc_DS.Dispose();
                }
                #endregion
            }

            return callaza_loc_bReturn;
        } // CALLAZA_m_KontrolaNastavenia


        /// <summary>
        /// Kontrola ci boli v ramci SAP priradene uctovne predpisy
        /// </summary>
        public bool CALLAZA_m_KontrolaUctPredpisov()
        {
            bool callaza_loc_bReturn = true;

            #region REAL_DECLARATION

            CALLAZA_DataSupply callaza_loc_DS = null;
            string callaza_loc_sSql = @"SELECT * FROM ""@CALLAZA_MNUC""";

            #endregion
            try
            {
                callaza_loc_DS = base.CALLAZA_m_GetDataSupply(callaza_loc_sSql);
                // Only the presence of at least one row in @CALLAZA_MNUC is checked. The rows'
                // contents are not read, and an empty table throws message _01.
                if (callaza_loc_DS.CALLAZA_p_Rows.Count == 0)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                        callaza_i_sFormName, "CALLAZA_m_KontrolaUctPredpisov_01");
                    throw new Exception(callaza_i_sErrMsg);
                }

            }
            catch (Exception ex)
            {
                callaza_loc_bReturn = false;

                throw ex;
            }
            finally
            {
                #region DATASUPPLY_DISPOSE
                if (callaza_loc_DS != null)
                {
                    callaza_loc_DS.Dispose();
                }
                #endregion
            }

            return callaza_loc_bReturn;
        } // CALLAZA_m_KontrolaUctPredpisov


        /// <summary>
        /// Spusti proceduru VypocitajUdaje.
        ///
        /// Vypocitane hodnoty vrati v hashtable callaza_a_htOutValues.
        /// </summary>
        public string CALLAZA_m_PrepocetSumyACeny(string callaza_a_sVstupnaCena, bool callaza_loc_bForm, string callaza_a_sIDMajetok, string callaza_a_sDatum, string callaza_a_sSuma, string callaza_a_sCenaMajetku, string callaza_a_sZostatkovaCena, string callaza_a_sUplatni, string callaza_a_sIDPohybu, string callaza_a_sTypUdajov, out Hashtable callaza_a_htOutValues)
        {
            #region OUTPUT/RETURN

            // The returned string is never assigned afterwards, so callers always receive "".
            // Results arrive only through callaza_a_htOutValues, which stays empty when the
            // procedure fails.
            string callaza_loc_sReturn = "";
            callaza_a_htOutValues = new Hashtable();

            #endregion


            try
            {
                #region REAL_DECLARATION

                // Created on each call with the add-on and its company connection.
                CALLAZA_StoredProc callaza_loc_spStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_loc_alParametre = new ArrayList();
                string callaza_loc_sVstupneParametre = callaza_a_sIDMajetok;

                #endregion


                #region SETTINGS

                // All inputs are joined into one comma-separated string that is sent as the first
                // procedure parameter, in the order ID, date, amounts, flag, movement ID and price
                // type.
                callaza_loc_sVstupneParametre = callaza_loc_sVstupneParametre + "," + callaza_a_sDatum;

                // FM and SM add the same three amounts. Any other callaza_a_sVstupnaCena leaves
                // them out, so the string then carries only ID, date, flag, movement ID and type.
                switch (callaza_a_sVstupnaCena)
                {
                    case "FM":
                        callaza_loc_sVstupneParametre = callaza_loc_sVstupneParametre + "," + callaza_a_sSuma;
                        callaza_loc_sVstupneParametre = callaza_loc_sVstupneParametre + "," + callaza_a_sCenaMajetku;
                        callaza_loc_sVstupneParametre = callaza_loc_sVstupneParametre + "," + callaza_a_sZostatkovaCena;
                        break;
                    case "SM":
                        callaza_loc_sVstupneParametre = callaza_loc_sVstupneParametre + "," + callaza_a_sSuma;
                        callaza_loc_sVstupneParametre = callaza_loc_sVstupneParametre + "," + callaza_a_sCenaMajetku;
                        callaza_loc_sVstupneParametre = callaza_loc_sVstupneParametre + "," + callaza_a_sZostatkovaCena;
                        break;
                }
                callaza_loc_sVstupneParametre = callaza_loc_sVstupneParametre + "," + callaza_a_sUplatni;
                callaza_loc_sVstupneParametre = callaza_loc_sVstupneParametre + "," + callaza_a_sIDPohybu;
                callaza_loc_sVstupneParametre = callaza_loc_sVstupneParametre + "," + callaza_a_sVstupnaCena;

                callaza_loc_alParametre.Add(callaza_loc_sVstupneParametre);
                // The data type goes as a separate second parameter, and it also selects the
                // result keys below.
                callaza_loc_alParametre.Add(callaza_a_sTypUdajov);

                #endregion

                // The procedure name is "sp_" followed by the namespace prefix, the add-on code
                // and "_VypocitajUdaje".
                CALLAZA_ResultSP callaza_loc_rspResult = callaza_loc_spStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocitajUdaje", callaza_loc_alParametre);

                // Results are read only when there is no error and the result table has rows; only
                // the first row is used.
                if (!callaza_loc_rspResult.CALLAZA_p_IsError && !callaza_loc_rspResult.CALLAZA_p_IsResultTableNullRows)
                {
                    switch (callaza_a_sVstupnaCena)
                    {
                        case "FM":
                            switch (callaza_a_sTypUdajov)
                            {
                                case "1":
                                    // callaza_loc_bForm chooses the key set: form item IDs that
                                    // differ by price type (FM or SM) and data type (1 or 2), or
                                    // the result column names themselves. Each branch adds three
                                    // distinct keys to a new table, so Hashtable.Add never meets a
                                    // duplicate.
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_ESUMZ" : "SumaZostCeny"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_ECM" : "CenaMajetkuPoCV"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_EZCM" : "ZostatkCenaMajetkuPoCV"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
                                    break;

                                case "2":
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_ESZD" : "SumaZostCeny"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_ECMD" : "CenaMajetkuPoCV"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_EZCD" : "ZostatkCenaMajetkuPoCV"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
                                    break;
                            }
                            break;

                        case "SM":
                            switch (callaza_a_sTypUdajov)
                            {
                                case "1":
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_ESUMZS" : "SumaZostCeny"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_ECMSM" : "CenaMajetkuPoCV"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_EZCMSM" : "ZostatkCenaMajetkuPoCV"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
                                    break;

                                case "2":
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_ESZDSM" : "SumaZostCeny"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_ECMDSM" : "CenaMajetkuPoCV"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
                                    callaza_a_htOutValues.Add((callaza_loc_bForm == true ? "CALLAZA_EZCDSM" : "ZostatkCenaMajetkuPoCV"), callaza_loc_rspResult.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
                                    break;
                            }
                            break;
                    }

                }
                else
                {
                    // A procedure error is shown to the user, and the method returns normally with
                    // an empty table.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_rspResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }

            }
            catch (Exception loc_ex)
            {
                // Exceptions are shown in a message box and not rethrown, so callers cannot tell a
                // failure from an empty result except by the table's count.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sFormName + ".CALLAZA_m_PrepocetSumyACeny: " + loc_ex.Message, 1, "", "", "");
            }

            return callaza_loc_sReturn;
        } // CALLAZA_m_PrepocetSumyACeny

        #endregion


        #region AddOns

        public string CALLAZA_m_GetOutputDir()
        {
            string callaza_loc_sDir = string.Empty;
            //metoda vrati adresar pre vystupy
            callaza_loc_sDir = CALLAZA_m_GetNastaveniaAddonu("AdresarPreVystupy");
            // A configured directory gets a trailing backslash. When the setting is empty, the
            // add-on's reports directory is returned as it is.
            if (callaza_loc_sDir != "")
            {
                callaza_loc_sDir = callaza_loc_sDir + "\\";
            }
            else
            {
                callaza_loc_sDir = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
            }

            return callaza_loc_sDir;
        } // CALLAZA_m_GetOutputDir


        /// <summary>
        /// Vráti pravdu, keď cesta callaza_a_sPath existuje.
        /// </summary>
        /// <param name="callaza_a_sPath">Cesta k adresáru</param>
        /// <returns>True or False</returns>
        public bool CALLAZA_m_DirectoryExists(string callaza_a_sPath)
        {
            // Directory.Exists returns false for a null, empty or inaccessible path instead of
            // throwing.
            bool callaza_loc_bDirExists = System.IO.Directory.Exists(callaza_a_sPath);

            return (callaza_loc_bDirExists);
        } // CALLAZA_m_DirectoryExists


        /// <summary>
        /// Vráti pravdu, keď existuje súbor callaza_a_sPath. Ak je nepravda callaza_a_sError sa naplní chybovým hlásenim.
        /// </summary>
        /// <param name="callaza_a_sPath">Cesta k súboru</param>
        /// <returns>True or False</returns>
        public bool CALLAZA_m_FileExists(string callaza_a_sPath, out string callaza_a_sErrMsg)
        {
            callaza_a_sErrMsg = "";

            // File.Exists returns false for a null, empty or inaccessible path instead of
            // throwing; every false result gets the _01 message.
            bool callaza_loc_bReturn = System.IO.File.Exists(callaza_a_sPath);

            if (!callaza_loc_bReturn)
            {
                callaza_a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                    callaza_i_sFormName, "CALLAZA_m_FileExists_01");
            }

            return callaza_loc_bReturn;
        } // CALLAZA_m_FileExists


        /// <summary>
        /// Overi, ci retazec obsahuje len znaky A-Z a 0-9. Vystupny retazec obsahuje prevzate znaky velkymi pismenami;
        /// pri prvom nepovolenom znaku vrati false a chybove hlasenie.
        /// </summary>
        public bool CALLAZA_m_AlphaNum(string callaza_a_sString, out string callaza_a_sStringOut, out string callaza_a_sErrMsg)
        {
            string callaza_loc_sChar;
            int callaza_loc_iStringLenght;

            int callaza_loc_icomparedToA;
            int callaza_loc_icomparedToZ;
            int callaza_loc_icomparedTo0;
            int callaza_loc_icomparedTo9;

            bool callaza_loc_bIsTypedCorrectly = true;

            callaza_a_sStringOut = "";
            callaza_a_sErrMsg = "";
            callaza_loc_bIsTypedCorrectly = true;

            // A null input makes Length throw, since there is no null check before it.
            callaza_loc_iStringLenght = callaza_a_sString.Length;

            for (int i = 0; i < callaza_loc_iStringLenght; i++)
            {
                // Each character is upper-cased with the current culture before the range test, so
                // lower-case letters pass and come out upper-case; "ab1", for example, returns
                // true with "AB1".
                callaza_loc_sChar = callaza_a_sString.Substring(i, 1).ToUpper();
                //porovnanie znaku s povolenymi rozsahmi
                callaza_loc_icomparedToA = string.CompareOrdinal(callaza_loc_sChar, "A");
                callaza_loc_icomparedToZ = string.CompareOrdinal(callaza_loc_sChar, "Z");
                callaza_loc_icomparedTo0 = string.CompareOrdinal(callaza_loc_sChar, "0");
                callaza_loc_icomparedTo9 = string.CompareOrdinal(callaza_loc_sChar, "9");

                // A character passes if it falls between "A" and "Z" or between "0" and "9" under
                // ordinal comparison, so letters with diacritics are refused.
                if ((callaza_loc_icomparedToA >= 0 && callaza_loc_icomparedToZ <= 0) || (callaza_loc_icomparedTo0 >= 0 && callaza_loc_icomparedTo9 <= 0))
                {
                    callaza_a_sStringOut = callaza_a_sStringOut + callaza_loc_sChar;
                }
                else // Zadaný vstup obsahuje nepovolený znak
                {
                    callaza_loc_bIsTypedCorrectly = false;
                    callaza_a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                    callaza_i_sFormName, "CALLAZA_m_AlphaNum_01");
                    // The loop stops at the first refused character, so callaza_a_sStringOut holds
                    // only the characters before it; "a-b" returns false with "A".
                    break;
                }
            }

            return callaza_loc_bIsTypedCorrectly;
        } // CALLAZA_m_AlphaNum


        /// <summary>
        /// Uses the same date-check query as type 1 of CALLAZA_m_KontrolaDatumuPohybu, but requires
        /// exactly one row. Any other type value or row count gives false with no message.
        /// </summary>
        public bool CALLAZA_m_KontrolaDatumu(out string callaza_a_sErrorMessage, int callaza_a_iTypKontroly, string callaza_a_sDatum)
        {
            bool callaza_loc_bJeEnabled = false;
            string callaza_loc_sSQL = "";
            callaza_a_sErrorMessage = "";

            #region REAL_DECLARATION

            CALLAZA_DataSupply callaza_loc_DS = null;

            #endregion


            try
            {

                switch (callaza_a_iTypKontroly)
                {
                    case 1:     //datum pohybu

                        callaza_loc_sSQL = callaza_i_sSelectKontrolaDatumu.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_a_sDatum));
                        callaza_loc_DS = base.CALLAZA_m_GetDataSupply(callaza_loc_sSQL);
                        if (callaza_loc_DS.CALLAZA_p_Rows.Count == 1)
                        {
                            if (callaza_loc_DS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                                callaza_loc_bJeEnabled = true;
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                        callaza_i_sFormName, "CALLAZA_m_KontrolaDatumu_01");

                                // The error text gets the date in SAP display format in %par1% and
                                // a line break in %par2%.
                                callaza_a_sErrorMessage = (callaza_a_sErrorMessage.Replace("%par1%", base.CALLAZA_m_ConvertDateSqlToSap(callaza_a_sDatum))).Replace("%par2%", "\r\n");
                            }
                        }
                        break;
                }
            }
            catch (Exception loc_Exception)
            {
                throw loc_Exception;
            }
            finally
            {
                if (callaza_loc_DS != null) { callaza_loc_DS.Dispose(); }
            }

            return callaza_loc_bJeEnabled;
        } // CALLAZA_m_KontrolaDatumu


        #region VERIFY SQL SERVER DATETIME

        /// <summary>
        /// Expects a compact yyyyMMdd value that parses as an integer. 17530101 is the lower bound
        /// of SQL Server's datetime type in that form, so any earlier value is refused.
        /// </summary>
        public bool m_VerifySqlDateTime(string a_sValue, out string a_sErrMsg)
        {
            bool callaza_loc_bOk = false;
            a_sErrMsg = "";

            try
            {
                // An empty value returns false with an empty message.
                if (a_sValue != "")
                {
                    if (base.CALLAZA_m_ParseInt(a_sValue) >= 17530101)
                    {
                        callaza_loc_bOk = true;
                    }
                    else
                    {
                        // Appends callaza_i_sErrMsg, which holds the last message stored by
                        // CALLAZA_m_KontrolaNastavenia or CALLAZA_m_KontrolaUctPredpisov on this
                        // instance, or an empty string if neither has stored one.
                        a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode,
                                        callaza_i_sFormName, "m_VerifySqlDateTime_01") + "\r\n" + callaza_i_sErrMsg;
                    }
                }
            }
            catch (Exception a_ex)
            {
                // Parse failures become the message text and the result stays false; nothing is
                // thrown to the caller.
                a_sErrMsg = a_ex.Message;
            }

            return callaza_loc_bOk;
        } // m_VerifySqlDateTime


        #endregion VERIFY SQL SERVER DATETIME

        #endregion

        #endregion
    }
}
