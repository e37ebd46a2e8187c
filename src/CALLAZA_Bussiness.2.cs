/*
 * Provides the business helpers that sit on top of the base business class. The constructor stores
 * the add-on and loads eleven select templates by position from an SQL file named after the form.
 * The methods fill the placeholders in those templates, run them through the base data access, and
 * return values, flags or localized messages. Settings readers feed the permission and date
 * checks, number and date helpers format text for forms and matrices, and the path helpers keep a
 * rotating set of numbered output files. The message properties stay empty until
 * CALLAZA_m_ReadStandardMessages runs, and callaza_i_sErrMsg is shared between the settings checks
 * and m_VerifySqlDateTime.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Globalization;
using CALLAZA.Base;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Report;
using CALLAZA.Base.StoredProcs;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        /// <summary>
        /// Passes the add-on to the base constructor as the base add-on type and keeps the typed
        /// instance for CALLAZA_p_AddOn. Every message field and select field is then cleared, and
        /// the selects are loaded. Messages are not loaded here; CALLAZA_m_ReadStandardMessages
        /// fills them later.
        /// </summary>
        public CALLAZA_Bussiness(CALLAZA_AddOn callaza_a_clsAddOn)
            : base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn)
        {
            // The form name serves three purposes: it is the base name of the SQL file, the lookup
            // key for every localized message, and the prefix of wrapped exceptions in this class.
            // Renaming it changes which selects and texts are found.
            callaza_i_sFormName = "CALLAZA_Bussiness";
            callaza_i_sErrMsg = string.Empty;
            // These stay empty until CALLAZA_m_ReadStandardMessages runs, so on a freshly built
            // instance the message properties below return "".
            callaza_i_sMessageBOF = "";
            callaza_i_sMessageEOF = "";
            callaza_i_sMessageYes = "";
            callaza_i_sMessageNo = "";
            callaza_i_sMessageOK = "";
            callaza_i_sMessageCancel = "";
            callaza_i_sMessageContinue = "";
            // Each of these select templates is assigned from the SQL file further down in this
            // constructor.
            callaza_i_sSelectKurzMenyPreDatum = "";
            callaza_i_sSelectNastaveniaAddOnu = "";
            callaza_i_sSelectExistsColumn = "";
            callaza_i_sSelectOADM = "";
            callaza_i_sSelectNastaveniaUctovania = "";
            callaza_i_sSelectStrediskoJePPR = "";
            callaza_i_sSelectKontrolaDatumu = "";
            callaza_i_sSelectKontrolaUctovnychOdpisov = "";
            callaza_i_sSelectKontrolaDatumuDanovychOdpisov = "";
            callaza_i_sSelectMaximalnyDatumPohybov = "";
            callaza_i_sSelectKontrolaAddonuPreMaj = "";

            // Must be assigned before the path is built, because CALLAZA_p_AddOn returns this
            // field and the SQL directory and extension are read through it.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            //Ocitanie selectov
            string sqlPath = CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + this.callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;
            // The number is the position of the select in the SQL file, from 1 to 11. These lines
            // fix which field each position lands in, so the order of selects in the file must
            // match these indexes. For example, position 7 feeds the column existence check and
            // position 8 the OADM read, and CALLAZA_m_GetOADM runs those two as a pair.
            this.callaza_i_sSelectKurzMenyPreDatum = this.CALLAZA_m_GetSelectFromXml(sqlPath, 1);
            this.callaza_i_sSelectNastaveniaAddOnu = this.CALLAZA_m_GetSelectFromXml(sqlPath, 2);
            this.callaza_i_sSelectKontrolaDatumu = this.CALLAZA_m_GetSelectFromXml(sqlPath, 3);
            this.callaza_i_sSelectKontrolaUctovnychOdpisov = this.CALLAZA_m_GetSelectFromXml(sqlPath, 4);
            this.callaza_i_sSelectKontrolaDatumuDanovychOdpisov = this.CALLAZA_m_GetSelectFromXml(sqlPath, 5);
            this.callaza_i_sSelectMaximalnyDatumPohybov = this.CALLAZA_m_GetSelectFromXml(sqlPath, 6);
            this.callaza_i_sSelectExistsColumn = this.CALLAZA_m_GetSelectFromXml(sqlPath, 7);
            this.callaza_i_sSelectOADM = this.CALLAZA_m_GetSelectFromXml(sqlPath, 8);
            this.callaza_i_sSelectNastaveniaUctovania = this.CALLAZA_m_GetSelectFromXml(sqlPath, 9);
            this.callaza_i_sSelectStrediskoJePPR = this.CALLAZA_m_GetSelectFromXml(sqlPath, 10);
            this.callaza_i_sSelectKontrolaAddonuPreMaj = this.CALLAZA_m_GetSelectFromXml(sqlPath, 11);
        }

        #region CALLAZA_Properties

        /// <summary>
        /// Exposes the add-on as this namespace's add-on type. The methods here use it to reach the
        /// add-on code, the SQL and report paths, the separators, the system currency and the SAP
        /// application object.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Returns "" until CALLAZA_m_ReadStandardMessages has filled the field; the same holds for
        /// the six message properties that follow.
        /// </summary>
        public string CALLAZA_p_MessageBOF
        {
            get { return callaza_i_sMessageBOF; }
        }

        public string CALLAZA_p_MessageEOF
        {
            get { return callaza_i_sMessageEOF; }
        }

        public string CALLAZA_p_MessageYes
        {
            get { return callaza_i_sMessageYes; }
        }

        public string CALLAZA_p_MessageNo
        {
            get { return callaza_i_sMessageNo; }
        }

        public string CALLAZA_p_MessageOK
        {
            get { return callaza_i_sMessageOK; }
        }

        public string CALLAZA_p_MessageCancel
        {
            get { return callaza_i_sMessageCancel; }
        }

        public string CALLAZA_p_MessageContinue
        {
            get { return callaza_i_sMessageContinue; }
        }

        #endregion

        #region CALLAZA_Methods

        #region void CALLAZA_m_ReadStandardMessages() - Nacitanie sprav pouzivanych vo formulari

        /// <summary>
        /// Looks up each text by add-on code, form name and a key numbered _01 to _07, in the order
        /// BOF, EOF, Yes, No, OK, Cancel, Continue. Keys and fields must stay paired in that order,
        /// and calling the method again reloads all seven texts.
        /// </summary>
        public override void CALLAZA_m_ReadStandardMessages()
        {
            callaza_i_sMessageBOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_01");
            callaza_i_sMessageEOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_02");
            callaza_i_sMessageYes = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_03");
            callaza_i_sMessageNo = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_04");
            callaza_i_sMessageOK = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_05");
            callaza_i_sMessageCancel = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_06");
            callaza_i_sMessageContinue = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_07");
        }

        #endregion

        #region bool CALLAZA_m_GetAdminInfo(string callaza_a_sCode, ref string callaza_a_sValue)

        /// <summary>
        /// Asks the base implementation first and falls back to the company AdminInfo from the DI
        /// API only when the base returns false. The code is matched exactly, case included,
        /// against the switch labels. A match writes the field's text and keeps true; an unknown
        /// code gives "" and false. If the DI call throws, the ref value is cleared and the
        /// exception is passed on to the caller.
        /// </summary>
        public override bool CALLAZA_m_GetAdminInfo(string callaza_a_sCode, ref string callaza_a_sValue)
        {
            bool bRetval = true;
            if (!base.CALLAZA_m_GetAdminInfo(callaza_a_sCode, ref callaza_a_sValue))
            {
                try
                {
                    // AdminInfo is fetched once on this fallback path, before the switch runs, so
                    // even an unknown code costs a company service call.
                    SAPbobsCOM.AdminInfo clsAdminInfo = base.CALLAZA_p_SboCompany.GetCompanyService().GetAdminInfo();
                    switch (callaza_a_sCode)
                    {
                        //QueryByCodeAdminInfo
                        case "CompanyName": callaza_a_sValue = clsAdminInfo.CompanyName; break;
                        case "Address": callaza_a_sValue = clsAdminInfo.Address; break;
                        case "LocalCurrency": callaza_a_sValue = clsAdminInfo.LocalCurrency; break;
                        case "SystemCurrency": callaza_a_sValue = clsAdminInfo.SystemCurrency; break;
                        // Numeric accuracy settings come back as their ToString text; a value of 2
                        // becomes "2", so callers must parse them back into numbers.
                        case "AccuracyofQuantities": callaza_a_sValue = clsAdminInfo.AccuracyofQuantities.ToString(); break;
                        case "MeasuringAccuracy": callaza_a_sValue = clsAdminInfo.MeasuringAccuracy.ToString(); break;
                        case "PercentageAccuracy": callaza_a_sValue = clsAdminInfo.PercentageAccuracy.ToString(); break;
                        case "PriceAccuracy": callaza_a_sValue = clsAdminInfo.PriceAccuracy.ToString(); break;
                        case "RateAccuracy": callaza_a_sValue = clsAdminInfo.RateAccuracy.ToString(); break;
                        case "TotalsAccuracy": callaza_a_sValue = clsAdminInfo.TotalsAccuracy.ToString(); break;
                        case "FederalTaxID": callaza_a_sValue = clsAdminInfo.FederalTaxID; break;
                        case "PhoneNumber1": callaza_a_sValue = clsAdminInfo.PhoneNumber1; break;
                        case "FaxNumber": callaza_a_sValue = clsAdminInfo.FaxNumber; break;
                        case "ManagingDirector": callaza_a_sValue = clsAdminInfo.ManagingDirector; break;
                        case "FederalTaxID2": callaza_a_sValue = clsAdminInfo.FederalTaxID2; break;
                        case "AdditionalIdNumber": callaza_a_sValue = clsAdminInfo.AdditionalIdNumber; break;
                        case "TaxOffice": callaza_a_sValue = clsAdminInfo.TaxOffice; break;
                        case "TaxDefinitionforVatitem": callaza_a_sValue = clsAdminInfo.TaxDefinitionforVatitem; break;
                        // Enum-typed fields and flag fields are turned into text with ToString.
                        // Code that compares the result must use that text, not a database code.
                        case "GLMethod": callaza_a_sValue = clsAdminInfo.GLMethod.ToString(); break;
                        case "AccountSegmentsSeparator": callaza_a_sValue = clsAdminInfo.AccountSegmentsSeparator; break;
                        case "BlockSystemCurrencyEditing": callaza_a_sValue = clsAdminInfo.BlockSystemCurrencyEditing.ToString(); break;
                        case "DisplayCurrencyontheRight": callaza_a_sValue = clsAdminInfo.DisplayCurrencyontheRight.ToString(); break;
                        // Unknown codes do not throw: the value becomes "" and the method returns
                        // false, the same result as a code neither the base nor this switch knows.
                        default: callaza_a_sValue = ""; bRetval = false; break;
                    }
                }
                catch (Exception ex)
                {
                    callaza_a_sValue = "";
                    bRetval = false;
                    throw ex;
                }
            }
            return bRetval;
        }

        #endregion

        #region Pomocne metody pre citanie dat z UDT

        #region Nastavenia addonu (@CALLAZA_MNAS)

        #region string CALLAZA_m_GetNastaveniaAddonu(string callaza_a_sCode)

        /// <summary>
        /// Runs the add-on settings select on every call and reads one named column from its first
        /// row. A code that is not in the switch and an empty result both give "". Nothing is
        /// cached, so reading several settings runs the select several times.
        /// </summary>
        public string CALLAZA_m_GetNastaveniaAddonu(string callaza_a_sCode)
        {
            string sRetval = "";
            // Taken outside the try, so a failing query is passed straight to the caller and the
            // finally block has nothing to dispose.
            CALLAZA_DataSupply clsDataSupply = base.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaAddOnu);
            try
            {
                // Only row 0 is read. The settings select is treated as a single row, and any
                // further rows are ignored.
                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    // Each case label is also the name of the column it reads, so a new setting
                    // needs both a column in the select and a matching case here.
                    switch (callaza_a_sCode)
                    {
                        case "EvidenciaSM":
                            sRetval = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EvidenciaSM"].CALLAZA_p_Value;
                            break;
                        case "PreviazaneUaS":
                            sRetval = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PreviazaneUaS"].CALLAZA_p_Value;
                            break;
                        case "PodporaCK":
                            sRetval = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PodporaCK"].CALLAZA_p_Value;
                            break;
                        case "ZaznamenavatZmeny":
                            sRetval = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ZaznamenavatZmeny"].CALLAZA_p_Value;
                            break;
                        case "TlacEtiketuCKautomaticky":
                            sRetval = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["TlacEtiketuCKautomaticky"].CALLAZA_p_Value;
                            break;
                        case "EtiketaPreTCK":
                            sRetval = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EtiketaPreTCK"].CALLAZA_p_Value;
                            break;
                        case "TypSablonyTCK":
                            sRetval = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["TypSablonyTCK"].CALLAZA_p_Value;
                            break;
                        case "ZobrazenieIICvZostavach":
                            sRetval = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ZobrazenieIICvZostavach"].CALLAZA_p_Value;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Disposal sits in finally, so the data supply is released even when a column name
                // is missing and the lookup throws.
                if (clsDataSupply != null)
                {
                    clsDataSupply.Dispose(); clsDataSupply = null;
                }
            }
            return sRetval;
        }

        #endregion
        #endregion

        #region OADM - Hlavne nastavenia spolocnosti

        #region string CALLAZA_m_GetOADM(string callaza_a_sCode) - Zisti hodnotu prislusnu parametru po kontrole jeho existencie

        /// <summary>
        /// Runs two selects. The first, with the code in place of callaza_parameter1, must return
        /// "1" to confirm that such a column exists; only then does the second read its value. A
        /// missing column therefore gives "" instead of a database error. Any failure is rethrown
        /// with the form name and method name in front of its message.
        /// </summary>
        public string CALLAZA_m_GetOADM(string callaza_a_sCode)
        {
            string sRetval = "";
            try
            {
                // Before the code goes into the existence check, single quotes in it are doubled
                // and a null code is replaced by "".
                sRetval = base.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectExistsColumn.Replace("callaza_parameter1", (callaza_a_sCode ?? "").Replace("'", "''")));
                // Any result other than exactly "1", including "" from an empty record, skips the
                // value read and returns "".
                if (sRetval == "1")
                {
                    sRetval = base.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectOADM.Replace("callaza_parameter1", callaza_a_sCode));
                }
                else
                {
                    sRetval = "";
                }
            }
            catch (Exception e)
            {
                // Only the message text is carried into the new exception, prefixed with
                // "CALLAZA_Bussiness.CALLAZA_m_GetOADM:: ", which shows the caller where it
                // failed.
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_GetOADM:: " + e.Message);
            }
            return sRetval;
        }

        #endregion
        #endregion

        #region Nastavenia uctovania (@CALLAZA_MNUC)

        #region string CALLAZA_m_GetNastaveniaUctovania(string callaza_a_sCode)

        /// <summary>
        /// Follows the same pattern as CALLAZA_m_GetNastaveniaAddonu, but with the posting settings
        /// select. The select runs on each call, only row 0 is read, and only the two codes in the
        /// switch return a value; anything else, or an empty result, gives "".
        /// CALLAZA_m_StrediskoJePPR reads PomerneUctovanieSTR through this method.
        /// </summary>
        public string CALLAZA_m_GetNastaveniaUctovania(string callaza_a_sCode)
        {
            string sRetval = "";
            CALLAZA_DataSupply clsDataSupply = base.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaUctovania);
            try
            {
                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    switch (callaza_a_sCode)
                    {
                        case "PomerneUctovanieSTR":
                            sRetval = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PomerneUctovanieSTR"].CALLAZA_p_Value;
                            break;
                        case "OdpisyStredisko":
                            sRetval = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["OdpisyStredisko"].CALLAZA_p_Value;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (clsDataSupply != null)
                {
                    clsDataSupply.Dispose(); clsDataSupply = null;
                }
            }
            return sRetval;
        }

        #endregion
        #endregion

        #region Casova znacka

        #region void CALLAZA_m_ZistiCasovuZnacku(ref string callaza_a_sCasovaZnacka)

        /// <summary>
        /// Writes the database server's current timestamp into the ref string: year, month, day,
        /// hours, minutes and seconds, then three fractional digits after a colon. If the query
        /// does not return exactly one row, the ref value stays as the caller passed it. Database
        /// errors are rethrown.
        /// </summary>
        public void CALLAZA_m_ZistiCasovuZnacku(ref string callaza_a_sCasovaZnacka)
        {
            try
            {
                // OADM only supplies a row to select from; no column of it is read. TOP 1 keeps
                // the result to one row so the count check below can pass.
                DataTable dt = base.CALLAZA_m_GetDataTable("SELECT TOP 1 TO_VARCHAR(CURRENT_TIMESTAMP,'YYYY-MM-DD HH24:MI:SS:FF3') ZNACKA FROM OADM");
                if (dt.Rows.Count == 1)
                {
                    callaza_a_sCasovaZnacka = dt.Rows[0]["ZNACKA"].ToString();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion
        #endregion

        #region Strediskova je PPR

        #region bool CALLAZA_m_StrediskoJePPR(string callaza_a_sIDMajetok)

        /// <summary>
        /// Returns true only when three conditions hold in order: the OADM value UseMltDims is "N",
        /// the setting PomerneUctovanieSTR is "Y", and the select for callaza_a_sIDMajetok returns
        /// "Y". The &amp;&amp; short-circuits, so later conditions are not queried once an earlier
        /// one fails. Errors are rethrown with the form name and method name as prefix.
        /// </summary>
        public bool CALLAZA_m_StrediskoJePPR(string callaza_a_sIDMajetok)
        {
            bool bRetval = false;
            try
            {
                if (CALLAZA_m_GetOADM("UseMltDims") == "N" && CALLAZA_m_GetNastaveniaUctovania("PomerneUctovanieSTR") == "Y")
                {
                    // Replace swaps every occurrence of callaza_parameter, so the select may use
                    // the id more than once. Quotes are doubled and a null id becomes "".
                    string sMajetokIds = callaza_i_sSelectStrediskoJePPR.Replace("callaza_parameter", (callaza_a_sIDMajetok ?? "").Replace("'", "''"));
                    // Any other first value, including "" or "N", gives false.
                    bRetval = (base.CALLAZA_m_GetFirstValueFromRecord(sMajetokIds) == "Y" ? true : false);
                }
            }
            catch (Exception e)
            {
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_StrediskoJePPR :: " + e.Message);
            }
            return bRetval;
        }

        #endregion
        #endregion

        #region Formatovanie cisel

        #region string CALLAZA_m_ZaokruhliADoplnDesatinneMiesta(string callaza_a_sValue, int callaza_a_iDecimals) -- zaokruhli hodnotu a doplni desatinne miesta

        /// <summary>
        /// Rounds through CALLAZA_m_ZaokruhliMatematicky, then pads or cuts the decimal part to
        /// exactly callaza_a_iDecimals digits. Examples with 3 decimals: "2.5" gives "2.500" and
        /// "7" gives "7.000".
        /// </summary>
        public string CALLAZA_m_ZaokruhliADoplnDesatinneMiesta(string callaza_a_sValue, int callaza_a_iDecimals)
        {
            string sValue = "";
            try
            {
                // The string is parsed and rounded before any text handling, so the padding and
                // cutting below work on the rounded number.
                decimal dValue = CALLAZA_m_ParseDecimal(callaza_a_sValue);
                dValue = CALLAZA_m_ZaokruhliMatematicky(dValue, callaza_a_iDecimals);
                sValue = dValue.ToString(CultureInfo.InvariantCulture);
                // The dot search relies on decimal.ToString() writing a dot, which the invariant
                // culture guarantees whatever the current culture is.
                int iCharIndex = sValue.IndexOf(".");
                if (iCharIndex > -1)
                {
                    // Pads with zeros when the text has fewer decimals than wanted, and otherwise
                    // cuts it to iCharIndex + decimals + 1 characters. For example, "1.2000" with
                    // 2 decimals has the dot at index 1, so it is cut to 4 characters: "1.20".
                    // With 0 decimals, "2.5" is cut to "2." and keeps the dot.
                    if (sValue.Length < iCharIndex + callaza_a_iDecimals + 1)
                    {
                        sValue = sValue.PadRight(iCharIndex + callaza_a_iDecimals + 1, '0');
                    }
                    else
                    {
                        sValue = sValue.Substring(0, iCharIndex + callaza_a_iDecimals + 1);
                    }
                }
                else
                {
                    // Whole numbers get a dot followed by the zeros: "7" with 2 decimals becomes
                    // "7.00". With 0 decimals the result is "7.", ending in a dot.
                    sValue += ".";
                    sValue = sValue.PadRight(sValue.Length + callaza_a_iDecimals, '0');
                }
            }
            catch (Exception e)
            {
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_ZaokruhliADoplnDesatinneMiesta():: " + e.Message);
            }
            return sValue;
        }

        #endregion

        #region string CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov(string callaza_a_sValue)

        /// <summary>
        /// Turns an SQL-style number into display text. The base splits it into an integer part and
        /// a decimal part; the integer part is grouped in threes with the add-on thousand
        /// separator, and the add-on decimal separator joins the two parts. With a space as
        /// thousand separator and a comma as decimal separator, "-1234567.89" becomes "-1 234
        /// 567,89". Errors are rethrown with the method name as prefix.
        /// </summary>
        public string CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov(string callaza_a_sValue)
        {
            string sRetval = "";
            string sIntPart = null, sDecPart = null;
            try
            {
                base.CALLAZA_m_RozdelCisloDecimal(callaza_a_sValue, ref sIntPart, ref sDecPart);
                // An integer part of three characters or fewer, such as "123" or "-12", needs no
                // grouping; a sign counts toward the length here.
                if (sIntPart == "" || sIntPart.Length <= 3)
                {
                    sRetval = sIntPart + CALLAZA_p_AddOn.CALLAZA_p_DecimalSeparator + sDecPart;
                }
                else
                {
                    string sSep = "";
                    // Each pass moves the last three digits to the front of the result. sSep is
                    // empty on the first pass, so no separator lands before the decimal part;
                    // afterwards it holds the thousand separator.
                    while (sIntPart != "" && sIntPart.Length > 3)
                    {
                        sRetval = sIntPart.Substring(sIntPart.Length - 3, 3) + sSep + sRetval;
                        sIntPart = sIntPart.Remove(sIntPart.Length - 3);
                        sSep = CALLAZA_p_AddOn.CALLAZA_p_ThousandSeparator;
                    }
                    // What remains has one to three characters. If it is only a sign, no separator
                    // may follow it. With a space separator, "-123456" leaves "-" and becomes
                    // "-123 456", whereas "-1234567" leaves "-1" and gets a separator before the
                    // next group.
                    if (sIntPart != "-" && sIntPart != "+")
                    {
                        sRetval = sIntPart + CALLAZA_p_AddOn.CALLAZA_p_ThousandSeparator + sRetval + CALLAZA_p_AddOn.CALLAZA_p_DecimalSeparator + sDecPart;
                    }
                    else
                    {
                        sRetval = sIntPart + sRetval + CALLAZA_p_AddOn.CALLAZA_p_DecimalSeparator + sDecPart;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov():: " + e.Message);
            }
            return sRetval;
        }

        #endregion

        #region void CALLAZA_m_PridajKodMenyColumns(string callaza_a_sMatrix, CALLAZA_Matrixes callaza_a_clsMatrixes, ref string[,] callaza_a_aCols, int callaza_a_iPriceAccuracy, bool callaza_a_bDisplayCurrencyontheRight) -- funkcia prida stlpec s menou k stlpcu s cenou

        /// <summary>
        /// Each row of callaza_a_aCols has five fields: matrix id, source value column, target
        /// display column, currency kind ("F" or "S"), and the column holding a row currency for
        /// kind "F". The row count is therefore Length / 5.
        /// </summary>
        public void CALLAZA_m_PridajKodMenyColumns(string callaza_a_sMatrix, CALLAZA_Matrixes callaza_a_clsMatrixes, ref string[,] callaza_a_aCols, int callaza_a_iPriceAccuracy, bool callaza_a_bDisplayCurrencyontheRight)
        {
            // Fills display columns that show a formatted amount with its currency code, for every
            // entry in callaza_a_aCols that belongs to callaza_a_sMatrix. Entries for other
            // matrices are skipped, so one array can serve several matrices and be passed once per
            // matrix. Failures are rethrown with the method name as prefix.
            try
            {
                string sValue = "", sCurr = "";
                CALLAZA_Matrix clsMatrix = null;
                // A string[n, 5] array has Length 5n, so dividing by five gives the number of
                // entries.
                for (int k = 0; k < callaza_a_aCols.Length / 5; k++)
                {
                    if (callaza_a_sMatrix == callaza_a_aCols[k, 0])
                    {
                        // The matrix is looked up by the entry's id, which equals
                        // callaza_a_sMatrix inside this branch.
                        clsMatrix = callaza_a_clsMatrixes[callaza_a_aCols[k, 0]];
                        string sCol = callaza_a_aCols[k, 1];
                        string sColCurr = callaza_a_aCols[k, 2];
                        string sColCurrRef = callaza_a_aCols[k, 4];
                        // Matrix rows are addressed from 1 up to the row count inclusive; an empty
                        // matrix skips the loop.
                        for (int i = 1; i <= clsMatrix.CALLAZA_m_RowsCount(); i++)
                        {
                            sValue = clsMatrix.CALLAZA_m_GetCellValue(sCol, i);
                            // The cell value goes from display format to the SQL form, is rounded
                            // to the price accuracy, and then gets the add-on separators back. The
                            // display column therefore always shows callaza_a_iPriceAccuracy
                            // decimals.
                            sValue = base.CALLAZA_m_ConvertNumberSapToSql(sValue);
                            sValue = CALLAZA_m_ZaokruhliADoplnDesatinneMiesta(sValue, callaza_a_iPriceAccuracy);
                            sValue = CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov(sValue);
                            // Kind "F" takes the currency from the row's own currency column; kind
                            // "S" uses the add-on system currency. For any other kind, sCurr keeps
                            // the value from the previous row, or "" before the first assignment.
                            switch (callaza_a_aCols[k, 3])
                            {
                                case "F":
                                    sCurr = clsMatrix.CALLAZA_m_GetCellValue(sColCurrRef, i);
                                    break;
                                case "S":
                                    sCurr = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                                    break;
                            }

                            // Placement follows the flag. With the currency on the right, an
                            // amount 1 234.50 in EUR shows as "1 234.50 EUR"; otherwise it shows
                            // as "EUR 1 234.50".
                            if (callaza_a_bDisplayCurrencyontheRight)
                            {
                                sValue = sValue + " " + sCurr;
                            }
                            else
                            {
                                sValue = sCurr + " " + sValue;
                            }
                            // Only the display column is written. The source amount column stays
                            // unchanged, so running this again gives the same text.
                            clsMatrix.CALLAZA_m_SetCellValue(sColCurr, i, sValue);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_PridajKodMenyColumns():: " + e.Message);
            }
        }

        #endregion

        #region void CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_Matrixes callaza_a_clsMatrixes, ref string[,] callaza_a_aCols, bool callaza_a_bVisible, int callaza_a_iWidth) -- funkcia nastavi viditelnost stlpcov S

        /// <summary>
        /// Shows or hides the display columns of kind "S" entries by width alone: showing copies
        /// the source column's width, hiding sets the width to 0. Entries of other kinds are not
        /// touched, and the array is passed by ref but only read.
        /// </summary>
        public void CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_Matrixes callaza_a_clsMatrixes, ref string[,] callaza_a_aCols, bool callaza_a_bVisible, int callaza_a_iWidth)
        {
            try
            {
                int iColWidth = 0;
                for (int k = 0; k < callaza_a_aCols.Length / 5; k++)
                {
                    if (callaza_a_aCols[k, 3] == "S")
                    {
                        string sPane = callaza_a_aCols[k, 0];
                        string sCol = callaza_a_aCols[k, 1];
                        string sColCurr = callaza_a_aCols[k, 2];
                        if (callaza_a_bVisible)
                        {
                            iColWidth = callaza_a_clsMatrixes[sPane].CALLAZA_p_SboMatrix.Columns.Item(sCol).Width;
                            // A source column of width 0 has no width to copy, so callaza_a_iWidth
                            // is used instead. For example, a zero-width source column with
                            // callaza_a_iWidth 80 makes the display column 80 wide.
                            if (iColWidth == 0)
                            {
                                iColWidth = callaza_a_iWidth;
                            }
                            callaza_a_clsMatrixes[sPane].CALLAZA_p_SboMatrix.Columns.Item(sColCurr).Width = iColWidth;
                        }
                        else
                        {
                            iColWidth = 0;
                            callaza_a_clsMatrixes[sPane].CALLAZA_p_SboMatrix.Columns.Item(sColCurr).Width = iColWidth;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_NastavViditelnostStlpcov():: " + e.Message);
            }
        }

        #endregion
        #endregion

        #region void CALLAZA_m_LinkToDocumentsSpec(string callaza_a_sTypeAndDocNum) - presun na prislusny doklad

        /// <summary>
        /// Opens a document form in the SAP client and searches it by number. The input is a
        /// two-character type, one separator character, then the number: "30-1234" gives type "30"
        /// and number "1234". Only types "60" and "30" are mapped to a form type, menu id and item;
        /// any other type leaves these strings empty. Errors are rethrown.
        /// </summary>
        public void CALLAZA_m_LinkToDocumentsSpec(string callaza_a_sTypeAndDocNum)
        {
            string sFormTypeName = "", sFormMenuId = "", sFormColumnKod = "";
            try
            {
                //Zistenie typu a cisla dokladu
                string sTyp = callaza_a_sTypeAndDocNum.Substring(0, 2);
                // Whatever character sits at index 2 is skipped. An input shorter than three
                // characters makes Substring throw.
                string sCislo = callaza_a_sTypeAndDocNum.Substring(3);

                //determination of the typ for SAP (docType and columnKod) and top menu ID and document key for the new form
                switch (sTyp)
                {
                    case "60": sFormTypeName = "720"; sFormMenuId = "3079"; sFormColumnKod = "7"; break;
                    case "30": sFormTypeName = "392"; sFormMenuId = "1540"; sFormColumnKod = "5"; break;
                }

                //opening the form from menu and switching it to find mode
                SAPbouiCOM.Application mySBOApp = CALLAZA_p_AddOn.CALLAZA_p_SboApplication;
                // The form must be opened from the menu before the form search below, so that the
                // new window is the one with the highest count.
                mySBOApp.ActivateMenuItem(sFormMenuId);
                mySBOApp.ActivateMenuItem("1281");

                //searching for the newest opened form of the type
                int iForm_TypeCount = 0;
                // The form type is needed as a number for the form and item lookups, while the
                // loop below compares its text against TypeEx.
                int iForm_TypeEx = base.CALLAZA_m_ParseInt(sFormTypeName);
                foreach (SAPbouiCOM.Form formS in base.CALLAZA_p_SboApplication.Forms)
                {
                    // Several forms of the same type can be open. The one with the largest
                    // TypeCount is taken as the window just opened, and its count decides where
                    // the number is written and which search button is pressed.
                    if (formS.TypeEx == sFormTypeName && formS.TypeCount > iForm_TypeCount)
                    {
                        iForm_TypeCount = formS.TypeCount;
                    }
                }
                //filling field
                CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(iForm_TypeEx, iForm_TypeCount, sFormColumnKod, sCislo);

                //pressing of the search button
                mySBOApp.Forms.GetFormByTypeAndCount(iForm_TypeEx, iForm_TypeCount).Items.Item("1").Click(SAPbouiCOM.BoCellClickType.ct_Regular);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion


        #region string CALLAZA_m_SetDateFrom(string callaza_a_sDateValueConverted, bool callaza_a_bUseActualMonth, bool callaza_a_bOutputDateSeparator) -- evaluation of the beginning of the interval

        /// <summary>
        /// Returns the interval start as yyyyMMdd, or yyyy-MM-dd when
        /// callaza_a_bOutputDateSeparator is set. Input dashes are stripped first, so both forms
        /// are accepted.
        /// </summary>
        public string CALLAZA_m_SetDateFrom(string callaza_a_sDateValueConverted, bool callaza_a_bUseActualMonth, bool callaza_a_bOutputDateSeparator)
        {
            string retval = "";
            string DateSep = "";

            //Zistenie ci sa ma pouzit oddelovac xsd
            if (callaza_a_bOutputDateSeparator)
            {
                DateSep = "-";
            }

            //Prerobenie datumu (Form) na datum (SAP)
            callaza_a_sDateValueConverted = callaza_a_sDateValueConverted.Replace("-", "");
            DateTime datInBP = base.CALLAZA_m_ParseDateTime(base.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_a_sDateValueConverted));
            //Pocita sa od vstupneho datumu
            if (!callaza_a_bUseActualMonth)
            {
                //Ak nie je mesiac od: zapnuty, vypocita sa datum ku ktoremu sa prilepi aktualny mesiac
                int pocdni = DateTime.DaysInMonth(datInBP.Year, datInBP.Month) - datInBP.Day + 1;
                // Without the actual-month flag the date moves to the 1st of the next month, by
                // adding (days in month - day + 1) days. For day 17 of a 30-day month that is 30 -
                // 17 + 1 = 14 days, landing on the 1st. With the flag, the input date is kept as
                // it is and not moved to the start of its month.
                datInBP = datInBP.AddDays(pocdni);
            }

            //Datum % ROK
            retval = datInBP.Year.ToString();
            // The year is written without padding. DateSep is either "" or "-", so for four-digit
            // years the output has eight or ten characters.
            retval += DateSep;
            //Datum % MESIAC
            if (datInBP.Month.ToString().Length == 1)
            {
                // Months and days below 10 get a leading zero so the output keeps fixed positions;
                // month 3 becomes "03".
                retval += "0";
            }
            retval += datInBP.Month.ToString();
            //Datum % DEN
            retval += DateSep;
            if (datInBP.Day.ToString().Length == 1)
            {
                retval += "0";
            }
            retval += datInBP.Day.ToString();

            return retval;
        }
        #endregion

        #region string CALLAZA_m_SetDateTo(string callaza_a_sStartDateValueConverted, int callaza_a_iPocetObdobi, bool callaza_a_bOutputDateSeparator) -- evaluation of the ending of the interval

        /// <summary>
        /// Returns the last day of the month that lies callaza_a_iPocetObdobi - 1 months after the
        /// start. Example: start in month 3 with 4 periods gives month 6, day 30. A value of 1
        /// gives the end of the start month.
        /// </summary>
        public string CALLAZA_m_SetDateTo(string callaza_a_sStartDateValueConverted, int callaza_a_iPocetObdobi, bool callaza_a_bOutputDateSeparator)
        {
            string retval = "";
            string DateSep = "";

            //Zistenie ci sa ma pouzit oddelovac xsd
            if (callaza_a_bOutputDateSeparator)
            {
                DateSep = "-";
            }

            //Prerobenie datumu (Form) na datum (SAP)
            callaza_a_sStartDateValueConverted = callaza_a_sStartDateValueConverted.Replace("-", "");
            DateTime datInBP = base.CALLAZA_m_ParseDateTime(base.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_a_sStartDateValueConverted));
            // Only the month and year are used below, so the start day has no effect on the
            // result. A period count of 0 steps back one month and gives the end of the previous
            // month.
            datInBP = datInBP.AddMonths(callaza_a_iPocetObdobi-1);
            int pocdni = DateTime.DaysInMonth(datInBP.Year, datInBP.Month);

            //Datum % ROK
            retval = datInBP.Year.ToString();
            retval += DateSep;
            //Datum % MESIAC
            if (datInBP.Month.ToString().Length == 1)
            {
                retval += "0";
            }
            retval += datInBP.Month.ToString();
            // The day is the length of the month, 28 to 31, so it always has two digits and needs
            // no zero check.
            retval = retval + DateSep + pocdni.ToString();

            return retval;
        }
        #endregion

        #region string CALLAZA_m_SetPath(string callaza_a_sFile, string callaza_a_sFTOutput) -- Generuje nazov vystupneho subotu

        /// <summary>
        /// Returns the first free numbered file name from callaza_a_sFile000 to callaza_a_sFile100
        /// with the given extension, which keeps a rotating set of output files. Using 050 deletes
        /// 091 to 100. Using 100 deletes 000 to 090 and returns the 000 name instead, so the set
        /// starts again before the counter runs out. File errors are rethrown.
        /// </summary>
        public string CALLAZA_m_SetPath(string callaza_a_sFile, string callaza_a_sFTOutput)
        {
            string soutput = "", sPripona;

            try
            {
                // A dot is put in front of the extension, so callers pass it without one; "pdf"
                // gives ".pdf".
                sPripona = "." + callaza_a_sFTOutput.ToString();
                int i = 0;
                //Generuje sa pokial sa nenajde volne cislo v rozsahu
                for (i = 0; i <= 100; i++)
                {
                    //Vytvara cislo s nulami
                    if (i < 100)
                    {
                        if (i < 10)
                        {
                            // Numbers below 100 are padded to three digits: 7 gives "007" and 42
                            // gives "042".
                            soutput = callaza_a_sFile + "00" + i.ToString() + sPripona;
                        }
                        else
                        {
                            soutput = callaza_a_sFile + "0" + i.ToString() + sPripona;
                        }
                    }
                    else
                    {
                        soutput = callaza_a_sFile + i.ToString() + sPripona;
                    }

                    //Overi sa existencia suboru
                    if (File.Exists(soutput) == false)
                    {
                        // Only a free slot at exactly 50 triggers this cleanup. When 50 is taken,
                        // the search moves on and the upper block is left as it is.
                        if (i == 50)
                        {
                            string sFileName = "";
                            for (int j = 91; j <= 100; j++)
                            {
                                //Vytvara cislo s nulami
                                if (j < 100)
                                {
                                    sFileName = callaza_a_sFile + "0" + j.ToString() + sPripona;
                                }
                                else
                                {
                                    sFileName = callaza_a_sFile + j.ToString() + sPripona;
                                }

                                //Znici suboru, ktore sa vytvaraju pre kontrolne ucely aktualnej sady
                                if (File.Exists(sFileName))
                                {
                                    File.Delete(sFileName);
                                }
                            }
                        }
                        // The first free name stops the search, which leaves i at that number for
                        // the check below.
                        break;
                    }
                }

                //Ak prebehli vsetky cisla v rozpati, zacneme z odznova
                if (i == 100)
                {
                    // Reached when 100 was the first free number. Files 000 to 090 are deleted and
                    // the 000 name is returned instead of 100; 091 to 100 were deleted earlier,
                    // when 050 was used.
                    for (int j = 0; j <= 90; j++)
                    {
                        //Vytvara cislo s nulami
                        if (j < 10)
                        {
                            soutput = callaza_a_sFile + "00" + j.ToString() + sPripona;
                        }
                        else
                        {
                            soutput = callaza_a_sFile + "0" + j.ToString() + sPripona;
                        }

                        //Znici suboru, ktore sa vytvaraju pre kontrolne ucely novej sady
                        if (File.Exists(soutput))
                        {
                            File.Delete(soutput);
                        }
                    }
                    soutput = callaza_a_sFile + "000" + sPripona;
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return soutput;
        }

        /// <summary>
        /// Runs the same rotation with a counter of callaza_a_iWidth digits, from 0 to 10^width -
        /// 1, and returns the first missing name. When the midpoint 5·10^(width-1) is used, the
        /// block from 7·10^(width-1) upward is deleted. When every name exists, the lower block is
        /// deleted and the all-zero name is returned. A file that fails to delete is ignored; other
        /// errors are rethrown.
        /// </summary>
        public string CALLAZA_m_SetPath(string callaza_a_sFile, string callaza_a_sFTOutput, int callaza_a_iWidth)
        {
            string soutput = "", sPripona;
            bool bExists = false;

            // The counter is padded to callaza_a_iWidth digits, so the range is 10^width values. A
            // width of 0 makes ciCntOD zero and the midpoint 0.
            int iMaxCnt = (int)Math.Pow(10, callaza_a_iWidth);
            int ciCntOD = iMaxCnt / 10;

            try
            {
                sPripona = "." + callaza_a_sFTOutput.ToString();
                //Generuje sa pokial sa nenajde volne cislo v rozsahu
                for (int i = 0; i < iMaxCnt; i++)
                {
                    // PadLeft gives the fixed width; with width 3, 42 becomes "042".
                    soutput = callaza_a_sFile + i.ToString().PadLeft(callaza_a_iWidth, '0') + sPripona;

                    //Overi sa existencia suboru
                    bExists = File.Exists(soutput);
                    if (bExists == false)
                    {
                        // With width 3 the midpoint is 500, and the loop deletes 700 to 999 so
                        // those names are free again when the counter wraps.
                        if (i == ciCntOD * 5)
                        {
                            string sFileName = "";
                            for (int j = ciCntOD * 7; j < iMaxCnt; j++)
                            {
                                //Vytvara cislo s nulami
                                sFileName = callaza_a_sFile + j.ToString().PadLeft(callaza_a_iWidth, '0') + sPripona;

                                //Znici suboru, ktore sa vytvaraju pre kontrolne ucely aktualnej sady
                                if (File.Exists(sFileName))
                                {
                                    try
                                    {
                                        // A file that cannot be deleted is skipped without a
                                        // message, and the loop goes on with the next number.
                                        File.Delete(sFileName);
                                    }
                                    catch
                                    { }
                                }
                            }
                        }
                        break;
                    }
                }

                //Ak prebehli vsetky cisla v rozpati, zacneme z odznova
                if (bExists)
                {
                    // Runs only when the last name checked existed, which means every number from
                    // 0 to the maximum was taken. With width 3 it deletes 000 to 699 and returns
                    // the 000 name; 700 to 999 remain until the 500 name is used again.
                    for (int j = 0; j < ciCntOD * 7; j++)
                    {
                        //Vytvara cislo s nulami
                        soutput = callaza_a_sFile + j.ToString().PadLeft(callaza_a_iWidth, '0') + sPripona;
                        
                        //Znici suboru, ktore sa vytvaraju pre kontrolne ucely novej sady
                        if (File.Exists(soutput))
                        {
                            try
                            {
                                File.Delete(soutput);
                            }
                            catch
                            { }
                        }
                    }
                    //Ak su zmazane vsetky subory a treba vytvorit prvy
                    soutput = callaza_a_sFile + "0".PadLeft(callaza_a_iWidth, '0') + sPripona;
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return soutput;
        }

        #endregion

        #region bool CALLAZA_m_ObjectPermission(string callaza_a_sDIObject, bool callaza_a_bMsg) -- Kontroluje ci uzivatelovi je nastaveny pristup k dannemu objektu SDK
        /// <summary>
        /// Keeps the base permission result for every object except oJournalEntries. For
        /// oJournalEntries, once the base has allowed it, a second check runs through the BoBridge
        /// object. That check passes only if the returned recordset has rows and its first field is
        /// "Y". Exceptions are rethrown with the form name and method name as prefix.
        /// </summary>
        public override bool CALLAZA_m_ObjectPermission(string callaza_a_sDIObject, bool callaza_a_bMsg)
        {
            bool bRetval = false;
            string aSPMsg = "";
            SAPbobsCOM.SBObob oBridge = null;
            SAPbobsCOM.Recordset oRecordSet = null;

            try
            {
                bRetval = base.CALLAZA_m_ObjectPermission(callaza_a_sDIObject, callaza_a_bMsg);
                if (bRetval)
                {
                    // The bridge and the recordset are created only after the base check has
                    // passed, so a denied object costs no DI calls here.
                    oBridge = (SAPbobsCOM.SBObob)CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoBridge);
                    oRecordSet = (SAPbobsCOM.Recordset)CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                    //Oddelena kontrola pre Accounting - Journal Vouchers
                    if (callaza_a_sDIObject == "oJournalEntries")
                    {
                        bRetval = false;
                        // The recordset created above is replaced by the one the bridge returns.
                        // bRetval was reset to false first, so any outcome other than "Y" denies
                        // access.
                        oRecordSet = oBridge.GetObjectPermission(SAPbobsCOM.BoObjectTypes.oJournalEntries);
                        if (oRecordSet != null)
                        {
                            if (oRecordSet.RecordCount > 0)
                            {
                                if (oRecordSet.Fields.Item(0).Value.ToString() == "Y")
                                {
                                    bRetval = true;
                                }
                                else
                                {
                                    // A first field other than "Y" sets a localized text key. An
                                    // empty recordset denies access without setting any key, so no
                                    // message is shown for it.
                                    aSPMsg = "CALLAZA_m_ObjectPermission_03";
                                }
                            }
                        }
                        else
                        {
                            // A null recordset sets the literal "???", which is shown as it is
                            // rather than looked up.
                            aSPMsg = "???";
                        }
                    }
                    // A message is shown only when callaza_a_bMsg is set. Failures coming from the
                    // base check produce no message here, because aSPMsg is still empty.
                    if (!bRetval & callaza_a_bMsg)
                    {
                        switch (aSPMsg)
                        {
                            // The text comes from the base business messages, looked up by form
                            // name and key, without the add-on code used elsewhere in this class.
                            case "CALLAZA_m_ObjectPermission_03": CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sFormName, aSPMsg), 1, "", "", ""); break;
                            case "???": CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(aSPMsg, 1, "", "", ""); break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(callaza_i_sFormName + ".CALLAZA_m_ObjectPermission:: " + e.Message);
            }
            finally
            {
                oBridge = null;
                oRecordSet = null;
            }
            return bRetval;
        }

        #endregion

        #region Kontroly pri tlaci mesacnych pohybov (app pohyby)

        #region bool CALLAZA_m_KontrolaDatumuPohybu(out string callaza_a_sErrorMessage, int callaza_a_iTypKontroly, string callaza_a_sDatum)

        /// <summary>
        /// Type 1 checks the date through the date-check select and passes when its first value is
        /// "1". Type 2 only requires a date that is not "". Any other type value returns false with
        /// an empty message. Database errors are rethrown, and the data supply is disposed in
        /// finally.
        /// </summary>
        public bool CALLAZA_m_KontrolaDatumuPohybu(out string callaza_a_sErrorMessage, int callaza_a_iTypKontroly, string callaza_a_sDatum)
        {
            bool retval = false;
            string SQL = "";
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                switch (callaza_a_iTypKontroly)
                {
                    case 1:
                        SQL = callaza_i_sSelectKontrolaDatumu;
                        // Every callaza_parameter in the select is replaced by the date with its
                        // quotes doubled; a null date becomes "".
                        SQL = SQL.Replace("callaza_parameter", (callaza_a_sDatum ?? "").Replace("'", "''"));
                        clsDataSupply = base.CALLAZA_m_GetDataSupply(SQL);
                        // With no rows from the query, the check fails and callaza_a_sErrorMessage
                        // stays empty.
                        if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                            {
                                retval = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuPohybu_01");
                            }
                        }
                        break;
                    case 2:
                        // Only "" fails here; a null date is not equal to "" and passes.
                        if (callaza_a_sDatum != "")
                        {
                            retval = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuPohybu_02");
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (clsDataSupply != null)
                {
                    clsDataSupply.Dispose();
                }
            }
            return retval;
        }

        #endregion

        #region bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu, string callaza_a_sDatum, string callaza_a_sIDMajetok, string callaza_a_sIDPohyb)

        /// <summary>
        /// The date must not be before the latest movement date of the asset. If
        /// callaza_a_bOverDatumPohybu is set and a movement date is stored, the date must also not
        /// be after it. With no rows, the method returns false with an empty message.
        /// </summary>
        public bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu, string callaza_a_sDatum, string callaza_a_sIDMajetok, string callaza_a_sIDPohyb)
        {
            bool retval = false;
            callaza_a_sErrorMessage = "";

            string datum = callaza_a_sDatum;
            string SQL = callaza_i_sSelectMaximalnyDatumPohybov;
            SQL = SQL.Replace("callaza_parameter1", (callaza_a_sIDMajetok ?? "").Replace("'", "''"));
            // An empty callaza_a_sIDPohyb is sent as -1; otherwise the id is inserted with its
            // quotes doubled.
            SQL = SQL.Replace("callaza_parameter2", (callaza_a_sIDPohyb.ToString() != "" ? callaza_a_sIDPohyb.ToString().Replace("'", "''") : "-1"));
            CALLAZA_DataSupply clsDataSupply = base.CALLAZA_m_GetDataSupply(SQL);
            if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
            {
                // The input date and MaxDatum go through the same base conversion and parser, so
                // both must be SQL-form dates. The select must return columns named MaxDatum and
                // DatumPohybu.
                DateTime dt = base.CALLAZA_m_ParseDateTime(base.CALLAZA_m_ConvertDateSqlToDateTime_orig(datum));
                DateTime dtMax = base.CALLAZA_m_ParseDateTime(base.CALLAZA_m_ConvertDateSqlToDateTime_orig(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));
                string sDatumMajInPohyb = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;
                // Equal dates pass. If MaxDatum is day 10, an input of day 10 is accepted and day
                // 9 fails with message _01.
                if (dt >= dtMax)
                {
                    // The stored DatumPohybu is compared only when it is not "" and the flag is
                    // set. Otherwise, any date from MaxDatum onward passes.
                    if (sDatumMajInPohyb != "" & callaza_a_bOverDatumPohybu)
                    {
                        DateTime dtDatumMajInPohyb = base.CALLAZA_m_ParseDateTime(base.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumMajInPohyb));

                        if (dt <= dtDatumMajInPohyb)
                        {
                            retval = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_OverenieDatumovPohybov_02");
                        }
                    }
                    else
                    {
                        retval = true;
                    }
                }
                else
                {
                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_OverenieDatumovPohybov_01");
                }
            }
            clsDataSupply.Dispose();
            return retval;
        }

        #endregion

        #region bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage, string callaza_a_sDatumUplatnenia, string callaza_a_sIDMajetok)

        /// <summary>
        /// Combines three checks for callaza_a_sIDMajetok against the year and month of
        /// callaza_a_sDatumUplatnenia, held in bRetvalA, bRetvalB and bRetvalC. All three must
        /// pass. Each failure appends its own localized message with the months and years filled
        /// in, so a caller can show every problem at once.
        /// </summary>
        public bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage, string callaza_a_sDatumUplatnenia, string callaza_a_sIDMajetok)
        {
            bool bRetvalA = false, bRetvalB = false, bRetvalC = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDataSupply = null;
            DataTable clsDataTable = null;
            string sErrorMessage = "";
            string sCrLf = "";

            try
            {
                // callaza_a_sDatumUplatnenia is expected as yyyyMMdd without separators. The year
                // is characters 0 to 3 and the month characters 4 and 5.
                string rokAkt = callaza_a_sDatumUplatnenia.Substring(0, 4);
                string mesiacAkt = callaza_a_sDatumUplatnenia.Substring(4, 2);
                // A leading zero is dropped for the message text: "03" becomes "3". "10" keeps its
                // zero, since its last "0" is not at index 0. The numeric comparisons use
                // Convert.ToInt16, so they work either way.
                if (mesiacAkt.LastIndexOf("0") == 0)
                {
                    mesiacAkt = mesiacAkt.Replace("0", "");
                }

                //Kontrola uctovnych odpisov v UC a uplatnenie odpisov v MAJ (musi byt pred en agenda)
                string SQL = callaza_i_sSelectKontrolaUctovnychOdpisov;
                SQL = SQL.Replace("callaza_parameter1", (callaza_a_sIDMajetok ?? "").Replace("'", "''"));
                // The date goes in as given with its quotes doubled; a null date would already
                // have failed at Substring above.
                SQL = SQL.Replace("callaza_parameter2", callaza_a_sDatumUplatnenia.Replace("'", "''"));
                clsDataTable = base.CALLAZA_m_GetDataTable(SQL);

                // The select must return exactly two rows, one tagged POSLEDNY with RokPoslUcto
                // and MesiacPoslUcto, and one tagged NEZAUC with PocetNezauct. Any other row count
                // leaves bRetvalA and bRetvalB false with no message, so the method returns false.
                if (clsDataTable != null && clsDataTable.Rows.Count == 2)
                {
                    string rokPoslUcto = clsDataTable.Select("Kontrola='POSLEDNY'")[0]["RokPoslUcto"].ToString();
                    string mesiacPoslUcto = clsDataTable.Select("Kontrola='POSLEDNY'")[0]["MesiacPoslUcto"].ToString();
                    // A month or year of "" or "0" counts as nothing recorded yet, and the check
                    // passes.
                    if (mesiacPoslUcto != "" && mesiacPoslUcto != "0" && rokPoslUcto != "" && rokPoslUcto != "0")
                    {
                        // && binds tighter than ||, so the condition reads: same year with an
                        // earlier month, or an earlier year. For application month 4, a stored
                        // month 3 of the same year passes, month 4 or later fails, and any month
                        // of an earlier year passes.
                        if (rokPoslUcto == rokAkt && Convert.ToInt16(mesiacPoslUcto) < Convert.ToInt16(mesiacAkt) || Convert.ToInt16(rokPoslUcto) < Convert.ToInt16(rokAkt))
                        {
                            bRetvalA = true;
                        }
                        else
                        {
                            sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
                            // Placeholders %par1% to %par4% receive the application month and
                            // year, then the stored month and year.
                            sErrorMessage = sErrorMessage.Replace("%par1%", mesiacAkt);
                            sErrorMessage = sErrorMessage.Replace("%par2%", rokAkt);
                            sErrorMessage = sErrorMessage.Replace("%par3%", mesiacPoslUcto);
                            sErrorMessage = sErrorMessage.Replace("%par4%", rokPoslUcto);
                            // sCrLf is "" for the first message and a blank line for later ones,
                            // so the joined text never starts with a line break.
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + sCrLf + sErrorMessage;
                            sCrLf = "\r\n\r\n";
                        }
                    }
                    else
                    {
                        bRetvalA = true;
                    }

                    // PocetNezauct is parsed with Int32.Parse. Any value above 0 fails with
                    // message _03, which names the application month and year.
                    if (Int32.Parse(clsDataTable.Select("Kontrola='NEZAUC'")[0]["PocetNezauct"].ToString()) > 0)
                    {
                        sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuOdpisov_03");
                        sErrorMessage = sErrorMessage.Replace("%par1%", mesiacAkt);
                        sErrorMessage = sErrorMessage.Replace("%par2%", rokAkt);
                        callaza_a_sErrorMessage = callaza_a_sErrorMessage + sCrLf + sErrorMessage;
                        sCrLf = "\r\n\r\n";
                    }
                    else
                    {
                        bRetvalB = true;
                    }
                }

                //Kontrola danovych odpisov v MAJ a uplatnenie odpisov (evidencia majetku)
                SQL = callaza_i_sSelectKontrolaDatumuDanovychOdpisov;
                SQL = SQL.Replace("callaza_parameter", (callaza_a_sIDMajetok ?? "").Replace("'", "''"));
                clsDataSupply = base.CALLAZA_m_GetDataSupply(SQL);
                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    // The second select returns the year in column 0 and the month in column 1 of
                    // its first row. An empty result leaves bRetvalC false without a message.
                    string rokPoslDanOdpisu = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    string mesiacPoslDanOdpisu = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[1].CALLAZA_p_Value;
                    if (mesiacPoslDanOdpisu != "" && mesiacPoslDanOdpisu != "0" && rokPoslDanOdpisu != "" && rokPoslDanOdpisu != "0")
                    {
                        // Uses the same rule as the POSLEDNY check: the application month must
                        // come after the stored month.
                        if (rokPoslDanOdpisu == rokAkt && Convert.ToInt16(mesiacPoslDanOdpisu) < Convert.ToInt16(mesiacAkt) || Convert.ToInt16(rokPoslDanOdpisu) < Convert.ToInt16(rokAkt))
                        {
                            bRetvalC = true;
                        }
                        else
                        {
                            sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
                            sErrorMessage = sErrorMessage.Replace("%par1%", mesiacAkt);
                            sErrorMessage = sErrorMessage.Replace("%par2%", rokAkt);
                            sErrorMessage = sErrorMessage.Replace("%par3%", mesiacPoslDanOdpisu);
                            sErrorMessage = sErrorMessage.Replace("%par4%", rokPoslDanOdpisu);
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + sCrLf + sErrorMessage;
                            sCrLf = "\r\n\r\n";
                        }
                    }
                    else
                    {
                        bRetvalC = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (clsDataSupply != null)
                {
                    clsDataSupply.Dispose();
                }
            }
            // Non-short-circuit & combines the flags. All checks have already run, so the message
            // holds every failure.
            return bRetvalA & bRetvalB & bRetvalC;
        }

        #endregion

        #region string CALLAZA_m_DatumUplatnenia(string callaza_a_sDatum, string callaza_a_sUplatnit) - funkcia vypocita datum odpisu, ktory sa zaeviduje v databaze SAP

        /// <summary>
        /// Returns the first day of the date's month as an SQL date. When callaza_a_sUplatnit is
        /// anything other than "Y", it returns the first day of the following month. For example,
        /// the 17th of month 3 gives the 1st of month 3 for "Y", otherwise the 1st of month 4.
        /// </summary>
        public string CALLAZA_m_DatumUplatnenia(string callaza_a_sDatum, string callaza_a_sUplatnit)
        {
            string retval = "";
            try
            {
                string datumPohyb = callaza_a_sDatum;
                // callaza_a_sDatum must start with yyyyMM and have at least six characters, or
                // Substring throws.
                datumPohyb = datumPohyb.Substring(0, 6) + "01"; //prvy den v mesiaci
                datumPohyb = base.CALLAZA_m_ConvertDateSqlToDateTime_orig(datumPohyb);
                DateTime dt = base.CALLAZA_m_ParseDateTime(datumPohyb);
                // The comparison is exact, so only an upper-case "Y" keeps the month. Anything
                // else, including "" or "y", moves to the next month.
                if (callaza_a_sUplatnit != "Y") // pre chybajuce pohyby an sa prida (odpise) jeden mesiac na datum pohybu
                {
                    dt = dt.AddMonths(1);
                }
                retval = base.CALLAZA_m_ConvertDateTimeToSql(dt); //10.07.2012 => 2012-07-10
            }
            catch (Exception e)
            {
                throw e;
            }
            return retval;
        }

        #endregion
        #endregion

        #region Ostatne kontroly (splnenie podmienok pred importom/exportom...)

        #region bool CALLAZA_m_KontrolaNastavenia(string callaza_loc_sTyp)

        /// <summary>
        /// Checks the settings table and either returns true or throws. The first row must exist
        /// with U_CALLAZA_OD and U_CALLAZA_DO both filled. For type "PREMAJ", when that module is
        /// permitted, U_CALLAZA_PP, U_CALLAZA_PV and U_CALLAZA_PI must also be filled, and the
        /// add-on check select must report a Pocet above 0. Every failure throws a localized
        /// message, so the false set in catch never reaches a return.
        /// </summary>
        public bool CALLAZA_m_KontrolaNastavenia(string callaza_loc_sTyp)
        {
            bool bRetval = true;
            CALLAZA_DataSupply callaza_loc_clsDataSupply = null;
            CALLAZA_Row callaza_loc_clsRow = null;
            string SQL = "SELECT U_CALLAZA_OD, U_CALLAZA_DO FROM \"@CALLAZA_MNAS\"";
            try
            {
                callaza_loc_clsDataSupply = base.CALLAZA_m_GetDataSupply(SQL);
                if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_loc_clsRow = callaza_loc_clsDataSupply.CALLAZA_p_Rows[0];
                    string uctOd = callaza_loc_clsRow.CALLAZA_p_Columns["U_CALLAZA_OD"].CALLAZA_p_Value;
                    string uctDo = callaza_loc_clsRow.CALLAZA_p_Columns["U_CALLAZA_DO"].CALLAZA_p_Value;
                    if (uctOd == "" || uctDo == "")
                    {
                        // The text is also stored in callaza_i_sErrMsg, which m_VerifySqlDateTime
                        // later appends to its own message.
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_01");
                        throw new Exception(callaza_i_sErrMsg);
                    }
                    // The module permission is checked only when the type is "PREMAJ"; other types
                    // stop after the U_CALLAZA_OD and U_CALLAZA_DO check.
                    if (callaza_loc_sTyp == "PREMAJ" && base.CALLAZA_m_IsPermittedModul("PREMAJ", CALLAZA.MAJETOK.CALLAZA_DEMO.CALLAZA_p_UseDemo, false))
                    {
                        SQL = "SELECT U_CALLAZA_PP, U_CALLAZA_PV, U_CALLAZA_PI FROM \"@CALLAZA_MNAS\"";
                        callaza_loc_clsDataSupply = base.CALLAZA_m_GetDataSupply(SQL);
                        if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_loc_clsRow = callaza_loc_clsDataSupply.CALLAZA_p_Rows[0];
                            // If any of the three values is empty, the method fails with message
                            // key _02, the same key used when no settings row exists.
                            if (callaza_loc_clsRow.CALLAZA_p_Columns["U_CALLAZA_PP"].CALLAZA_p_Value == "" || callaza_loc_clsRow.CALLAZA_p_Columns["U_CALLAZA_PV"].CALLAZA_p_Value == "" || callaza_loc_clsRow.CALLAZA_p_Columns["U_CALLAZA_PI"].CALLAZA_p_Value == "")
                            {
                                throw new Exception(CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_02"));
                            }
                        }
                        SQL = callaza_i_sSelectKontrolaAddonuPreMaj;
                        callaza_loc_clsDataSupply = base.CALLAZA_m_GetDataSupply(SQL);
                        if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_loc_clsRow = callaza_loc_clsDataSupply.CALLAZA_p_Rows[0];
                            // Pocet is parsed with int.Parse, so a non-numeric value throws a
                            // FormatException rather than the localized message. An empty result
                            // from this select passes.
                            if (int.Parse(callaza_loc_clsRow.CALLAZA_p_Columns["Pocet"].CALLAZA_p_Value) <= 0)
                            {
                                throw new Exception(CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_03"));
                            }
                        }
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_02");
                    throw new Exception(callaza_i_sErrMsg);
                }
            }
            catch (Exception ex)
            {
                bRetval = false;
                throw ex;
            }
            finally
            {
                if (callaza_loc_clsDataSupply != null)
                {
                    callaza_loc_clsDataSupply.Dispose();
                }
            }
            return bRetval;
        }

        #endregion

        #region bool CALLAZA_m_KontrolaUctPredpisov()

        /// <summary>
        /// Returns true when the table has at least one row. Otherwise it throws its localized
        /// message, which is also stored in callaza_i_sErrMsg. Like CALLAZA_m_KontrolaNastavenia,
        /// it never returns false.
        /// </summary>
        public bool CALLAZA_m_KontrolaUctPredpisov()
        {
            bool bRetval = true;
            CALLAZA_DataSupply callaza_loc_clsDataSupply = null;
            string SQL = "SELECT * FROM \"@CALLAZA_MNUC\"";
            try
            {
                callaza_loc_clsDataSupply = base.CALLAZA_m_GetDataSupply(SQL);
                if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count == 0)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaUctPredpisov_01");
                    throw new Exception(callaza_i_sErrMsg);
                }
            }
            catch (Exception ex)
            {
                bRetval = false;
                throw ex;
            }
            finally
            {
                if (callaza_loc_clsDataSupply != null)
                {
                    callaza_loc_clsDataSupply.Dispose();
                }
            }
            return bRetval;
        }

        #endregion

        #endregion

        #region string CALLAZA_m_PrepocetSumyACeny(string callaza_a_sVstupnaCena, bool callaza_loc_bForm, string callaza_a_sIDMajetok, string callaza_a_sDatum, string callaza_a_sSuma, string callaza_a_sCenaMajetku, string callaza_a_sZostatkovaCena, string callaza_a_sUplatni, string callaza_a_sIDPohybu, string callaza_a_sTypUdajov, out Hashtable callaza_a_htOutValues)

        /// <summary>
        /// Calls the stored procedure named "sp_" + namespace prefix + add-on code +
        /// "_VypocitajUdaje" with two inputs: one comma-separated list of values and
        /// callaza_a_sTypUdajov. The first result row supplies three values, which go into
        /// callaza_a_htOutValues under form item ids or column names. The return value is always
        /// ""; results come back only through the Hashtable.
        /// </summary>
        public string CALLAZA_m_PrepocetSumyACeny(string callaza_a_sVstupnaCena, bool callaza_loc_bForm, string callaza_a_sIDMajetok, string callaza_a_sDatum, string callaza_a_sSuma, string callaza_a_sCenaMajetku, string callaza_a_sZostatkovaCena, string callaza_a_sUplatni, string callaza_a_sIDPohybu, string callaza_a_sTypUdajov, out Hashtable callaza_a_htOutValues)
        {
            string retval = "";
            callaza_a_htOutValues = new Hashtable();

            try
            {
                CALLAZA_StoredProc clsSP = new CALLAZA_StoredProc((CALLAZA_AddOn)CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList arrInp = new ArrayList();
                //IDMajetok,@Datum,@Uplatnit,@VstupnaCena
                string inputValues = callaza_a_sIDMajetok;
                // The values are joined with commas into one text and the procedure reads them by
                // position, so a value must not itself contain a comma.
                inputValues = inputValues + "," + callaza_a_sDatum;
                // The three amounts are added only for kinds "FM" and "SM". For any other kind,
                // the list is IDMajetok, date, Uplatni, IDPohybu, kind.
                switch (callaza_a_sVstupnaCena)
                {
                    case "FM":
                        inputValues = inputValues + "," + callaza_a_sSuma;
                        inputValues = inputValues + "," + callaza_a_sCenaMajetku;
                        inputValues = inputValues + "," + callaza_a_sZostatkovaCena;
                        break;
                    case "SM":
                        inputValues = inputValues + "," + callaza_a_sSuma;
                        inputValues = inputValues + "," + callaza_a_sCenaMajetku;
                        inputValues = inputValues + "," + callaza_a_sZostatkovaCena;
                        break;
                }
                inputValues = inputValues + "," + callaza_a_sUplatni;
                inputValues = inputValues + "," + callaza_a_sIDPohybu;
                inputValues = inputValues + "," + callaza_a_sVstupnaCena;
                arrInp.Add(inputValues);
                arrInp.Add(callaza_a_sTypUdajov);
                // Procedure errors and an empty result table are both read from the result object
                // below, and both lead to the message box branch.
                CALLAZA_ResultSP clsSPResult = clsSP.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocitajUdaje", arrInp);

                //Zistenie odpisu
                if (!clsSPResult.CALLAZA_p_IsError && !clsSPResult.CALLAZA_p_IsResultTableNullRows)
                {
                    // The result keys depend on callaza_loc_bForm: form item ids for writing
                    // straight into the form, or column names otherwise. Price kind "FM" or "SM"
                    // and data type "1" or "2" select the item ids.
                    switch (callaza_a_sVstupnaCena)
                    {
                        case "FM":
                            switch (callaza_a_sTypUdajov)
                            {
                                case "1":
                                    // Only the first result row is read, always from the same
                                    // three columns; only the key names change with kind and type.
                                    // With callaza_loc_bForm false, FM and SM use the same
                                    // column-name keys. A callaza_a_sTypUdajov other than "1" or
                                    // "2" leaves the Hashtable empty.
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_ESUMZ" : "SumaZostCeny", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_ECM" : "CenaMajetkuPoCV", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_EZCM" : "ZostatkCenaMajetkuPoCV", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
                                    break;
                                case "2":
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_ESZD" : "SumaZostCeny", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_ECMD" : "CenaMajetkuPoCV", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_EZCD" : "ZostatkCenaMajetkuPoCV", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
                                    break;
                            }
                            break;
                        case "SM":
                            switch (callaza_a_sTypUdajov)
                            {
                                case "1":
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_ESUMZS" : "SumaZostCeny", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_ECMSM" : "CenaMajetkuPoCV", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_EZCMSM" : "ZostatkCenaMajetkuPoCV", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
                                    break;
                                case "2":
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_ESZDSM" : "SumaZostCeny", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_ECMDSM" : "CenaMajetkuPoCV", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
                                    callaza_a_htOutValues.Add(callaza_loc_bForm ? "CALLAZA_EZCDSM" : "ZostatkCenaMajetkuPoCV", clsSPResult.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
                                    break;
                            }
                            break;
                    }
                }
                else
                {
                    // Errors are shown in a message box rather than thrown. The caller sees them
                    // only as an empty callaza_a_htOutValues, and the return value is always
                    // empty.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsSPResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                // Exceptions are shown to the user and then swallowed. Any keys added before the
                // failure stay in callaza_a_htOutValues, and the caller gets "" as usual.
                base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sFormName + ".CALLAZA_m_PrepocetSumyACeny: " + e.Message, 1, "", "", "");
            }
            return retval;
        }

        #endregion

        #region string CALLAZA_m_GetOutputDir()

        /// <summary>
        /// Returns the directory from the setting AdresarPreVystupy with a backslash appended, so a
        /// file name can follow directly. When the setting is "", the add-on's reports directory
        /// path is returned unchanged.
        /// </summary>
        public string CALLAZA_m_GetOutputDir()
        {
            string sOutputDir = string.Empty;
            sOutputDir = CALLAZA_m_GetNastaveniaAddonu("AdresarPreVystupy");
            //zisti adresar
            if (sOutputDir != "")
            {
                sOutputDir += @"\";
            }
            else
            {
                sOutputDir = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
            }
            return sOutputDir;
        }

        #endregion

        #region Kontroly adresarov (predtym boli v pomocnych DLL)

        #region bool CALLAZA_m_DirectoryExists(string callaza_a_sPath)

        /// <summary>
        /// Directory.Exists returns false instead of throwing for null, empty or invalid paths and
        /// for paths the process cannot access.
        /// </summary>
        public bool CALLAZA_m_DirectoryExists(string callaza_a_sPath)
        {
            return Directory.Exists(callaza_a_sPath);
        } 
        #endregion

        #region bool CALLAZA_m_FileExists(string callaza_a_sPath, out string callaza_a_sErrMsg)

        /// <summary>
        /// File.Exists also returns false for a directory path, for null or empty input and on
        /// access errors, so the same message covers all of these cases.
        /// </summary>
        public bool CALLAZA_m_FileExists(string callaza_a_sPath, out string callaza_a_sErrMsg)
        {
            callaza_a_sErrMsg = "";
            bool bRetval = File.Exists(callaza_a_sPath);
            if (!bRetval)
            {
                callaza_a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_FileExists_01");
            }
            return bRetval;
        } 
        #endregion

        #region bool CALLAZA_m_AlphaNum(string callaza_a_sString, out string callaza_a_sStringOut, out string callaza_a_sErrMsg)

        /// <summary>
        /// Characters are uppercased and copied while they lie in A to Z or 0 to 9. At the first
        /// other character the method stops and returns false, and callaza_a_sStringOut holds only
        /// the accepted prefix.
        /// </summary>
        public bool CALLAZA_m_AlphaNum(string callaza_a_sString, out string callaza_a_sStringOut, out string callaza_a_sErrMsg)
        {
            callaza_a_sStringOut = "";
            callaza_a_sErrMsg = "";
            bool bRetval = true;
            int iStrLen = callaza_a_sString.Length;
            for (int i = 0; i < iStrLen; i++)
            {
                string sXPSD = callaza_a_sString.Substring(i, 1).ToUpper();
                // Ordinal comparison against one-character strings checks character codes. "A" to
                // "Z" and "0" to "9" pass, while letters with diacritics such as "Á" sort above
                // "Z" and stop the copy. An empty input returns true with an empty output.
                int iXPSDcompARangeMin = string.CompareOrdinal(sXPSD, "A");
                int iXPSDcompARangeMax = string.CompareOrdinal(sXPSD, "Z");
                int iXPSDcompCifRangeMin = string.CompareOrdinal(sXPSD, "0");
                int iXPSDcompCifRangeMax = string.CompareOrdinal(sXPSD, "9");
                if (iXPSDcompARangeMin >= 0 && iXPSDcompARangeMax <= 0 || iXPSDcompCifRangeMin >= 0 && iXPSDcompCifRangeMax <= 0)
                {
                    callaza_a_sStringOut = callaza_a_sStringOut + sXPSD;
                }
                else
                {
                    bRetval = false;
                    callaza_a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_AlphaNum_01");
                    break;
                }
            }
            return bRetval;
        } 
        #endregion

        #region bool CALLAZA_m_KontrolaDatumu(out string callaza_a_sErrorMessage, int callaza_a_iTypKontroly, string callaza_a_sDatum)

        /// <summary>
        /// Works like type 1 of CALLAZA_m_KontrolaDatumuPohybu, but the select must return exactly
        /// one row. The failure message fills %par1% with the date in SAP display form and %par2%
        /// with a line break. Any other type, or any other row count, returns false with an empty
        /// message.
        /// </summary>
        public bool CALLAZA_m_KontrolaDatumu(out string callaza_a_sErrorMessage, int callaza_a_iTypKontroly, string callaza_a_sDatum)
        {
            bool retval = false;
            string SQL = "";
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDataSupply = null;
            try
            {
                if (callaza_a_iTypKontroly == 1)
                {
                    SQL = callaza_i_sSelectKontrolaDatumu;
                    SQL = SQL.Replace("callaza_parameter", (callaza_a_sDatum ?? "").Replace("'", "''"));
                    clsDataSupply = base.CALLAZA_m_GetDataSupply(SQL);
                    if (clsDataSupply.CALLAZA_p_Rows.Count == 1)
                    {
                        if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                        {
                            retval = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumu_01");
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", base.CALLAZA_m_ConvertDateSqlToSap(callaza_a_sDatum)).Replace("%par2%", "\r\n");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (clsDataSupply != null)
                {
                    clsDataSupply.Dispose();
                }
            }
            return retval;
        }
        #endregion

        #region bool m_VerifySqlDateTime(string a_sValue, out string a_sErrMsg)

        /// <summary>
        /// Reads the value as an eight-digit yyyyMMdd number and requires it to be at least
        /// 17530101. An empty value returns false with an empty message. On failure, the current
        /// callaza_i_sErrMsg is appended, and it may hold text from an earlier settings check.
        /// Exceptions are turned into the message instead of being thrown.
        /// </summary>
        public bool m_VerifySqlDateTime(string a_sValue, out string a_sErrMsg)
        {
            bool bRetval = false;
            a_sErrMsg = "";
            try
            {
                if (a_sValue != "")
                {
                    // The bound is compared as an integer, so a shorter digit string such as 12345
                    // falls below it and fails.
                    if (CALLAZA_m_ParseInt(a_sValue) >= 17530101)
                    {
                        bRetval = true;
                    }
                    else
                    {
                        a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness((callaza_i_clsAddOn).CALLAZA_p_AddOnCode, callaza_i_sFormName, "m_VerifySqlDateTime_01") + "\r\n" + this.callaza_i_sErrMsg;
                    }
                }
            }
            catch (Exception e)
            {
                a_sErrMsg = e.Message;
            }
            return bRetval;
        }

        #endregion

        #endregion

        #endregion

        #endregion

    }
}
