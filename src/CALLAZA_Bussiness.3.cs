/*
 * Provides shared business helpers for the add-on: SQL statements loaded at construction, company
 * and add-on setting lookups, date and settings checks, number and currency formatting for matrix
 * columns, rotating output file names, and a stored-procedure recalculation. The constructor fills
 * eleven statement fields. Later methods copy a statement and replace its callaza_parameter
 * placeholders with values passed through CALLAZA_m_EscapeSql. Checks report failure in one of two
 * ways: some return false with an out message, others throw a localized message. Several of them
 * also store that text in the shared callaza_i_sErrMsg field, which m_VerifySqlDateTime appends to
 * its own message. Data supplies from the base class are disposed once their first row has been
 * read.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.ConstantsBase;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// CALLAZA_Bussiness
	/// </summary>
	public class CALLAZA_Bussiness : Base.Bussiness.CALLAZA_Bussiness
	{
		/// <summary>
		/// Builds the business object for one add-on instance. It first blanks the message and
		/// statement fields, then loads the statements from a source named after the form. Message
		/// texts stay empty until CALLAZA_m_ReadStandardMessages is called.
		/// </summary>
		public CALLAZA_Bussiness(CALLAZA_AddOn callaza_a_clsAddOn)
			: base(callaza_a_clsAddOn)
		{
			// This name is both the stem of the statement source file and the form key for every
			// localized message lookup in this class. Changing it changes both.
			callaza_i_sFormName = "CALLAZA_Bussiness";
			callaza_i_sErrMsg = string.Empty;

			// These empty values are what the CALLAZA_p_Message properties return until
			// CALLAZA_m_ReadStandardMessages replaces them.
			callaza_i_sMessageBOF =  "";
			callaza_i_sMessageEOF =  "";
			callaza_i_sMessageYes =  "";
			callaza_i_sMessageNo =  "";
			callaza_i_sMessageOK =  "";
			callaza_i_sMessageCancel =  "";
			callaza_i_sMessageContinue =  "";
						
			//definovanie retazcov
			callaza_i_sSelectKurzMenyPreDatum = "";
			callaza_i_sSelectNastaveniaAddOnu = "";
			callaza_i_sSelectExistsColumn="";
			callaza_i_sSelectOADM="";
			callaza_i_sSelectNastaveniaUctovania="";
			callaza_i_sSelectStrediskoJePPR="";
			callaza_i_sSelectKontrolaDatumu="";
			callaza_i_sSelectKontrolaUctovnychOdpisov="";
			callaza_i_sSelectKontrolaDatumuDanovychOdpisov="";
			callaza_i_sSelectMaximalnyDatumPohybov="";
			callaza_i_sSelectKontrolaAddonuPreMaj="";

			// This must stay before the path is built, because CALLAZA_p_AddOn on the next line
			// returns this field.
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			// The path is the add-on's SQL source directory, then "CALLAZA_Bussiness", then the
			// add-on's SQL source extension, joined with no separator added.
			string callaza_loc_sSource = CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName +
					 CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;

			//nacitanie retazcov
			callaza_i_sSelectKurzMenyPreDatum = CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				1
				);
			// Each field is bound to a fixed index (1 to 11). The index order differs from the
			// order of the blank assignments above, so editing the source means keeping this
			// mapping intact.
			callaza_i_sSelectNastaveniaAddOnu = CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				2
				);
			callaza_i_sSelectKontrolaDatumu = CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				3
				);
			callaza_i_sSelectKontrolaUctovnychOdpisov = CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				4
				);
			callaza_i_sSelectKontrolaDatumuDanovychOdpisov = CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				5
				);
			callaza_i_sSelectMaximalnyDatumPohybov = CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				6
				);
			callaza_i_sSelectExistsColumn= CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				7
				);
			callaza_i_sSelectOADM= CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				8
				);
			callaza_i_sSelectNastaveniaUctovania= CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				9
				);
			callaza_i_sSelectStrediskoJePPR= CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				10
				);
			callaza_i_sSelectKontrolaAddonuPreMaj= CALLAZA_m_GetSelectFromXml(
				callaza_loc_sSource,
				11
				);		
		}

		/// <summary>
		/// CALLAZA_p_AddOn
		/// </summary>
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			// Returns the add-on object stored by the constructor. The rest of the class reaches
			// the add-on code, separators, currencies and the UI application through this
			// property.
			get { return callaza_i_clsAddOn; }
		}


	#region správy
		/// <summary>
		/// CALLAZA_p_MessageBOF
		/// </summary>
		public string CALLAZA_p_MessageBOF
		{
			get { return callaza_i_sMessageBOF; }
		}
		/// <summary>
		/// CALLAZA_p_MessageEOF
		/// </summary>
		public string CALLAZA_p_MessageEOF
		{
			get { return callaza_i_sMessageEOF; }
		}
		/// <summary>
		/// CALLAZA_p_MessageYes
		/// </summary>
		public string CALLAZA_p_MessageYes
		{
			get { return callaza_i_sMessageYes; }
		}
		/// <summary>
		/// CALLAZA_p_MessageNo
		/// </summary>
		public string CALLAZA_p_MessageNo
		{
			get { return callaza_i_sMessageNo; }
		}
		/// <summary>
		/// CALLAZA_p_MessageOK
		/// </summary>
		public string CALLAZA_p_MessageOK
		{
			get { return callaza_i_sMessageOK; }
		}
		/// <summary>
		/// CALLAZA_p_MessageCancel
		/// </summary>
		public string CALLAZA_p_MessageCancel
		{
			get { return callaza_i_sMessageCancel; }
		}
		/// <summary>
		/// CALLAZA_p_MessageContinue
		/// </summary>
		public string CALLAZA_p_MessageContinue
		{
			get { return callaza_i_sMessageContinue; }
		}
		/// <summary>
		/// CALLAZA_m_ReadStandardMessages
		/// </summary>
		public override void CALLAZA_m_ReadStandardMessages()
		{
			// Loads the seven standard texts, using the add-on code, this form name and keys _01
			// to _07. Key _01 goes to BOF and key _07 to Continue, in the order of the property
			// list above.
			callaza_i_sMessageBOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_01");
			callaza_i_sMessageEOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_02");
			callaza_i_sMessageYes = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_03");
			callaza_i_sMessageNo = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_04");
			callaza_i_sMessageOK = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_05");
			callaza_i_sMessageCancel = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_06");
			callaza_i_sMessageContinue = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_07");
		}
	#endregion //správy

	#region DIAPI
		#region OADM
		/// <summary>
		/// CALLAZA_m_GetAdminInfo
		/// </summary>
		/// <param name="callaza_a_sCode"></param>
		/// <param name="callaza_a_sValue"></param>
		/// <returns></returns>
		public override bool CALLAZA_m_GetAdminInfo(string callaza_a_sCode, ref string callaza_a_sValue)
		{
			// Returns true when a value was found. The value comes back through the ref parameter.
			bool callaza_loc_bGetAdminInfo = true;
			
			// The base class is asked first. Only codes it does not resolve reach the DI API
			// lookup below, and a base hit is returned untouched.
			if(!base.CALLAZA_m_GetAdminInfo(callaza_a_sCode, ref callaza_a_sValue))
			{
				try
				{
					// Reads the company's administration data through the company service on every
					// call. Nothing is cached between calls.
					SAPbobsCOM.AdminInfo callaza_loc_clsAdminInfo = 
						(SAPbobsCOM.AdminInfo)CALLAZA_p_SboCompany.GetCompanyService().GetAdminInfo();
					// Text properties are copied as they are. Numeric and enum properties such as
					// accuracies and GLMethod are turned into text with ToString, so callers get
					// their default string form.
					switch(callaza_a_sCode)
					{
						case "CompanyName"  :
							callaza_a_sValue = callaza_loc_clsAdminInfo.CompanyName;
							break;
						case "Address" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.Address;
							break;
						case "AccuracyofQuantities" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.AccuracyofQuantities.ToString();
							break;
						case "MeasuringAccuracy" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.MeasuringAccuracy.ToString();
							break;
						case "ManagingDirector" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.ManagingDirector;
							break;
						case "TaxDefinitionforVatitem" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.TaxDefinitionforVatitem;
							break;
						case "GLMethod" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.GLMethod.ToString();
							break;
						case "AccountSegmentsSeparator" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.AccountSegmentsSeparator;
							break;
						case "BlockSystemCurrencyEditing" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.BlockSystemCurrencyEditing.ToString();
							break;
						case "DisplayCurrencyontheRight" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.DisplayCurrencyontheRight.ToString();
							break;
						case "LocalCurrency" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.LocalCurrency;
							break;
						case "PriceAccuracy" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.PriceAccuracy.ToString();
							break;
						case "FederalTaxID2" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.FederalTaxID2;
							break;
						case "SystemCurrency" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.SystemCurrency;
							break;
						case "TotalsAccuracy" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.TotalsAccuracy.ToString();
							break;
						case "PercentageAccuracy" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.PercentageAccuracy.ToString();
							break;
						case "AdditionalIdNumber" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.AdditionalIdNumber;
							break;
						case "RateAccuracy" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.RateAccuracy.ToString();
							break;
						case "FederalTaxID" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.FederalTaxID;
							break;
						case "PhoneNumber1" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.PhoneNumber1;
							break;
						case "FaxNumber" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.FaxNumber;
							break;
						case "TaxOffice" :
							callaza_a_sValue = callaza_loc_clsAdminInfo.TaxOffice;
							break;
						// An unknown code leaves the value empty and makes the method return
						// false, without throwing.
						default :
							callaza_a_sValue = "";
							callaza_loc_bGetAdminInfo = false;
							break;
					}
				}
				catch(Exception ex)
				{
					// The value is cleared before the exception is rethrown, so the ref string is
					// empty after a failed lookup.
					callaza_a_sValue = "";
					callaza_loc_bGetAdminInfo = false;
					throw ex;
				}
			}

			return callaza_loc_bGetAdminInfo;
		}
		#endregion OADM
	#endregion DIAPI

	#region DB Má¾etok
		#region ostatne

		/// <summary>
		/// CALLAZA_m_GetNastaveniaAddonu
		/// </summary>
		/// <param name="callaza_a_sCode"></param>
		/// <returns></returns>
		public string CALLAZA_m_GetNastaveniaAddonu(string callaza_a_sCode)
		{
			// Reads one add-on setting from the first row of statement 2, choosing the column by
			// the code passed in. An empty result set or a code not listed below yields an empty
			// string.
			string callaza_loc_sValue="";

			CALLAZA_DataSupply callaza_loc_clsDataSupply=CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaAddOnu);
			try
			{
				// With no rows the switch is skipped and the empty default is returned.
				if(callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count>0)
				{
					// The column is picked by the code text. Only the eight listed codes read
					// anything.
					switch(callaza_a_sCode)
					{
						case "EvidenciaSM":
							callaza_loc_sValue=callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EvidenciaSM"].CALLAZA_p_Value;
							break;
						case "PreviazaneUaS":
							callaza_loc_sValue=callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PreviazaneUaS"].CALLAZA_p_Value;
							break;
						case "PodporaCK":
							callaza_loc_sValue=callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PodporaCK"].CALLAZA_p_Value;
							break;
						case "TlacEtiketuCKautomaticky":
							callaza_loc_sValue=callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["TlacEtiketuCKautomaticky"].CALLAZA_p_Value;
							break;
						case "EtiketaPreTCK":
							callaza_loc_sValue=callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["EtiketaPreTCK"].CALLAZA_p_Value;
							break;
						case "TypSablonyTCK":
							callaza_loc_sValue=callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["TypSablonyTCK"].CALLAZA_p_Value;
							break;
						case "ZobrazenieIICvZostavach":
							callaza_loc_sValue=callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ZobrazenieIICvZostavach"].CALLAZA_p_Value;
							break;
						case "ZaznamenavatZmeny":
							callaza_loc_sValue=callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ZaznamenavatZmeny"].CALLAZA_p_Value;
							break;
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				// The data supply is disposed whether the lookup succeeded or threw.
				if(callaza_loc_clsDataSupply!=null)
				{
					callaza_loc_clsDataSupply.Dispose();
					callaza_loc_clsDataSupply=null;
				}
			}

			return callaza_loc_sValue;
		}

		/// <summary>
		/// CALLAZA_m_GetOADM
		/// </summary>
		/// <param name="callaza_a_sCode"></param>
		/// <returns></returns>
		public string CALLAZA_m_GetOADM(string callaza_a_sCode)
		{
			// Returns a company administration column by name. The column is read only if
			// statement 7 reports that it exists; otherwise the result is empty.
			string callaza_loc_sValues="";
			try
			{
				// Statement 7 must return "1" as its first value for the column to count as
				// present. Any other value, including empty, skips the read.
				callaza_loc_sValues = CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectExistsColumn.Replace("callaza_parameter1",CALLAZA_m_EscapeSql(callaza_a_sCode)));
				if(callaza_loc_sValues=="1")
				{
					callaza_loc_sValues = CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectOADM.Replace("callaza_parameter1",CALLAZA_m_EscapeSql(callaza_a_sCode)));
				}
				else
				{
					callaza_loc_sValues="";
				}
			}
			catch(Exception ex)
			{
				// Errors are rethrown with the form name and method name placed before the
				// original message.
				throw new Exception(callaza_i_sFormName + ".CALLAZA_m_GetOADM:: " + ex.Message);
			}
			return callaza_loc_sValues;
		}

		/// <summary>
		/// CALLAZA_m_GetNastaveniaUctovania
		/// </summary>
		/// <param name="callaza_a_sCode"></param>
		/// <returns></returns>
		public string CALLAZA_m_GetNastaveniaUctovania(string callaza_a_sCode)
		{
			// Same pattern as CALLAZA_m_GetNastaveniaAddonu, over statement 9. Only the codes
			// PomerneUctovanieSTR and OdpisyStredisko return a value.
			string callaza_loc_sValue="";

			CALLAZA_DataSupply callaza_loc_clsDataSupply=CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaUctovania);
			try
			{
				if(callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count>0)
				{
					switch(callaza_a_sCode)
					{
						case "PomerneUctovanieSTR":
							callaza_loc_sValue=callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PomerneUctovanieSTR"].CALLAZA_p_Value;
							break;
						case "OdpisyStredisko":
							callaza_loc_sValue=callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["OdpisyStredisko"].CALLAZA_p_Value;
							break;
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if(callaza_loc_clsDataSupply!=null)
				{
					callaza_loc_clsDataSupply.Dispose();
					callaza_loc_clsDataSupply=null;
				}
			}

			return callaza_loc_sValue;
		}
		#endregion ostatne
	#endregion DB Má¾etok

	#region ostatne
		#region casova znacka
		/// <summary>
		/// CALLAZA_m_ZistiCasovuZnacku
		/// </summary>
		/// <param name="callaza_a_sCasovaZnacka"></param>
		public void CALLAZA_m_ZistiCasovuZnacku(ref string callaza_a_sCasovaZnacka)
		{
			try
			{
				// Gets the database's current timestamp as text, formatted year-month-day
				// hour:minute:second:milliseconds, through a one-row query against OADM.
				DataTable callaza_loc_clsDataTable = CALLAZA_m_GetDataTable("SELECT TOP 1 TO_VARCHAR(CURRENT_TIMESTAMP,'YYYY-MM-DD HH24:MI:SS:FF3') ZNACKA FROM OADM");
				// If the query does not return exactly one row, the ref argument keeps whatever
				// value the caller passed in.
				if(callaza_loc_clsDataTable.Rows.Count==1)
				{
					callaza_a_sCasovaZnacka=callaza_loc_clsDataTable.Rows[0]["ZNACKA"].ToString();
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion casova znacka

		#region rozhodovacie fcie
		/// <summary>
		/// pouziva sa pri hromadnych odpisoch a pri odpisoch z formularu majetok ako i pri prepocte odpisov pre cenu majetku
		/// </summary>
		/// <param name="callaza_a_sIDMajetok"></param>
		/// <returns></returns>
		public bool CALLAZA_m_StrediskoJePPR(string callaza_a_sIDMajetok)
		{
			bool callaza_loc_bStrediskoJePPR=false;
			try
			{
				// Both settings must hold: the company value UseMltDims must be "N" and the
				// accounting setting PomerneUctovanieSTR must be "Y". Otherwise the result is
				// false and no query runs.
				if(CALLAZA_m_GetOADM("UseMltDims")=="N" && CALLAZA_m_GetNastaveniaUctovania("PomerneUctovanieSTR")=="Y")
				{
					// Every occurrence of "callaza_parameter" is replaced, so the statement must
					// not contain other names that start with that text.
					string callaza_loc_sSelect=callaza_i_sSelectStrediskoJePPR.Replace("callaza_parameter",CALLAZA_m_EscapeSql(callaza_a_sIDMajetok));
					// Only a first value of exactly "Y" gives true. Empty or any other text gives
					// false.
					callaza_loc_bStrediskoJePPR = CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect) == "Y"?true:false;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(callaza_i_sFormName + ".CALLAZA_m_StrediskoJePPR :: " + ex.Message);
			}
			return callaza_loc_bStrediskoJePPR;
		}
		#endregion rozhodovacie fcie
		
		#region zaokruhlena cena na danom desatinnom mieste
		/// <summary>
		/// pridava pocet osvedceny pocet desatinnych miest a vrati znakovy vzorec v mnozstvovom formate
		/// </summary>
		/// <param name="callaza_a_sValue"></param>
		/// <param name="callaza_a_iDecimals"></param>
		/// <returns></returns>
		public string CALLAZA_m_ZaokruhliADoplnDesatinneMiesta(string callaza_a_sValue, int callaza_a_iDecimals)
		{
			// Parses the text, rounds it to the given number of decimals, then forces exactly that
			// many digits after a "." separator.
			string callaza_loc_sValue = "";
			try
			{
				// Parsing and rounding are done by base-class helpers. Any failure is wrapped with
				// this method's name.
				decimal callaza_loc_yValue = CALLAZA_m_ParseDecimal(callaza_a_sValue);
				callaza_loc_yValue = CALLAZA_m_ZaokruhliMatematicky(callaza_loc_yValue, callaza_a_iDecimals);
				
				// decimal.ToString uses the invariant culture, so the "." search below finds the
				// separator whenever the value has decimals.
				callaza_loc_sValue = callaza_loc_yValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
				int callaza_loc_iIndexOfDecimalSeparator = callaza_loc_sValue.IndexOf(".");
				if(callaza_loc_iIndexOfDecimalSeparator>-1)// oddelovac dosiahnuty
				{
					// Worked example: if the rounded value prints as "12.5" and 2 decimals are
					// wanted, the separator is at index 2. The target length is 2 + 2 + 1 = 5, and
					// the text has length 4, so it is padded to "12.50".
					if(callaza_loc_sValue.Length<(callaza_loc_iIndexOfDecimalSeparator+callaza_a_iDecimals+1))
					{
						callaza_loc_sValue=callaza_loc_sValue.PadRight((callaza_loc_iIndexOfDecimalSeparator+callaza_a_iDecimals+1),'0');
					}
					else
					{
						// Longer text is cut to the target length. With 0 decimals, "12.5" becomes
						// "12.", so the separator itself is kept.
						callaza_loc_sValue=callaza_loc_sValue.Substring(0,callaza_loc_iIndexOfDecimalSeparator+callaza_a_iDecimals+1);
					}
				}
				else
				{
					// A whole number gets a separator and zeros: "7" with 2 decimals becomes
					// "7.00", and with 0 decimals it becomes "7.".
					callaza_loc_sValue+=".";
					callaza_loc_sValue=callaza_loc_sValue.PadRight(callaza_loc_sValue.Length+callaza_a_iDecimals,'0');
				}
			}
			catch(Exception ex)
			{
				throw new Exception(callaza_i_sFormName + ".CALLAZA_m_ZaokruhliADoplnDesatinneMiesta():: " + ex.Message);
			}
			return callaza_loc_sValue;
		}
		#endregion zaokruhlena cena na danom desatinnom mieste

		#region oddelovac tisicov decimal
		/// <summary>
		/// pridava pocet oddelovacov tisicov osvedceny pocet desatinnych miest
		/// </summary>
		/// <param name="callaza_a_sValue"></param>
		/// <returns></returns>
		public string CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov(string callaza_a_sValue)
		{
			// Turns a number in SQL text form into display form. It inserts the add-on's thousands
			// separator every three integer digits and joins the decimal part with the add-on's
			// decimal separator.
			string callaza_loc_sValue="";
			string callaza_loc_sOnlyInt = null;
			string callaza_loc_sOnlyDecimal = null;
			try
			{
				// A base-class helper splits the input into its integer and decimal parts through
				// the ref arguments.
				CALLAZA_m_RozdelCisloDecimal(callaza_a_sValue, ref callaza_loc_sOnlyInt, ref callaza_loc_sOnlyDecimal);

				// An integer part of three characters or fewer needs no grouping and is simply
				// joined to the decimals.
				if(callaza_loc_sOnlyInt=="" || callaza_loc_sOnlyInt.Length<=3)
				{
					callaza_loc_sValue = callaza_loc_sOnlyInt + CALLAZA_p_AddOn.CALLAZA_p_DecimalSeparator + callaza_loc_sOnlyDecimal;
				}
				else
				{
					string callaza_loc_sSeparator = "";
					// Three-digit groups are taken from the right. For "1234567" the first pass
					// leaves value "567" and integer "1234". The second pass leaves value "234"
					// plus separator plus "567" and integer "1". The loop stops once three or
					// fewer characters remain, so the remainder is never empty.
					while(callaza_loc_sOnlyInt!="" && callaza_loc_sOnlyInt.Length>3)
					{
						callaza_loc_sValue=callaza_loc_sOnlyInt.Substring(callaza_loc_sOnlyInt.Length-3,3)+callaza_loc_sSeparator+callaza_loc_sValue;
						callaza_loc_sOnlyInt=callaza_loc_sOnlyInt.Remove(callaza_loc_sOnlyInt.Length-3);
						callaza_loc_sSeparator = CALLAZA_p_AddOn.CALLAZA_p_ThousandSeparator;
					}
					// If what remains is more than a bare sign, it is a leading digit group and
					// needs one more separator. For "1234567" with decimals "50" the result is 1,
					// 234 and 567 joined by the thousands separator, then the decimal separator
					// and 50.
					if(callaza_loc_sOnlyInt!="-" && callaza_loc_sOnlyInt!="+")
					{
						callaza_loc_sValue=callaza_loc_sOnlyInt +
							CALLAZA_p_AddOn.CALLAZA_p_ThousandSeparator+
							callaza_loc_sValue +
							CALLAZA_p_AddOn.CALLAZA_p_DecimalSeparator +
							callaza_loc_sOnlyDecimal;
					}
					else
					{
						// A lone sign is attached with no separator. For "-123456" the loop leaves
						// "-", and the result is "-123", the separator, then "456".
						callaza_loc_sValue=callaza_loc_sOnlyInt+callaza_loc_sValue+CALLAZA_p_AddOn.CALLAZA_p_DecimalSeparator+callaza_loc_sOnlyDecimal;
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception(callaza_i_sFormName + ".CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov():: " + ex.Message);
			}
			return callaza_loc_sValue;
		}
		#endregion oddelovac tisicov decimal

		#region kod meny fn 
		/// <summary>
		/// CALLAZA_m_PridajKodMenyColumns
		/// </summary>
		/// <param name="callaza_a_sMatrix"></param>
		/// <param name="callaza_a_clsMatrixes"></param>
		/// <param name="callaza_a_aCols"></param>
		/// <param name="callaza_a_iPriceAccuracy"></param>
		/// <param name="callaza_a_bDisplayCurrencyontheRight"></param>
		public void CALLAZA_m_PridajKodMenyColumns(
			string callaza_a_sMatrix,
			CALLAZA_Matrixes callaza_a_clsMatrixes,
			ref string[,] callaza_a_aCols,
			int callaza_a_iPriceAccuracy,
			bool callaza_a_bDisplayCurrencyontheRight)
		{
			// Fills display columns in one matrix. Each target cell gets the source amount,
			// formatted to the price accuracy with thousands separators, plus a currency code
			// placed left or right of the number.
			try
			{
				string callaza_loc_sValueSql;
				string callaza_loc_sCol, callaza_loc_sColOrigin;
				string callaza_loc_sCurrency="";
				string callaza_loc_sCurrencyOrigin;
				CALLAZA_Matrix callaza_loc_clsMatrix=null;

				// The array has five columns per row: matrix id, source column, target column,
				// currency mode, and currency source column. Length divided by 5 therefore gives
				// the row count.
				for(int i=0;i<callaza_a_aCols.Length/5;i++)
				{
					// Only rows naming the requested matrix are processed. Other rows belong to
					// other matrices and are skipped.
					if(callaza_a_sMatrix == callaza_a_aCols[i,0])
					{
						callaza_loc_clsMatrix=callaza_a_clsMatrixes[callaza_a_aCols[i,0]];
						callaza_loc_sColOrigin=callaza_a_aCols[i,1];
						callaza_loc_sCol=callaza_a_aCols[i,2];
						callaza_loc_sCurrencyOrigin=callaza_a_aCols[i,4];				

						// Matrix rows are numbered from 1, so the loop runs from 1 up to and
						// including the row count.
						for(int j=1;j<=callaza_loc_clsMatrix.CALLAZA_m_RowsCount();j++)
						{
							callaza_loc_sValueSql=callaza_loc_clsMatrix.CALLAZA_m_GetCellValue(callaza_loc_sColOrigin,j);
							// The order matters. The SAP-formatted cell text is first converted to
							// SQL form, then rounded and padded, and only then grouped, because
							// the last step expects "." as its input separator.
							callaza_loc_sValueSql=CALLAZA_m_ConvertNumberSapToSql(callaza_loc_sValueSql);
							callaza_loc_sValueSql=CALLAZA_m_ZaokruhliADoplnDesatinneMiesta(callaza_loc_sValueSql, callaza_a_iPriceAccuracy);
							callaza_loc_sValueSql=CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov(callaza_loc_sValueSql);

							// Mode "F" reads the currency from the row's own currency column. Mode
							// "S" uses the add-on's system currency. Any other mode keeps the
							// currency from the previous cell, which starts out empty.
							switch(callaza_a_aCols[i,3])
							{
								case "F":
									callaza_loc_sCurrency=callaza_loc_clsMatrix.CALLAZA_m_GetCellValue(callaza_loc_sCurrencyOrigin,j);
									break;
								case "S":
									callaza_loc_sCurrency=CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
									break;
							}
							// The placement flag, usually taken from the company's display
							// setting, decides whether a space and the code follow the number or
							// the code and a space come before it.
							if(callaza_a_bDisplayCurrencyontheRight)
							{
								callaza_loc_sValueSql+=" "+callaza_loc_sCurrency;
							}
							else
							{
								callaza_loc_sValueSql=callaza_loc_sCurrency+" "+callaza_loc_sValueSql;
							}
							
							callaza_loc_clsMatrix.CALLAZA_m_SetCellValue(callaza_loc_sCol,j,callaza_loc_sValueSql);
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception(callaza_i_sFormName + ".CALLAZA_m_PridajKodMenyColumns():: " + ex.Message);
			}
		}
		#endregion kod meny fn 

		#region viditelnost SBO stlpcov fn
		/// <summary>
		/// CALLAZA_m_NastavViditelnostStlpcov
		/// </summary>
		/// <param name="callaza_a_clsMatrixes"></param>
		/// <param name="callaza_a_aCols"></param>
		/// <param name="callaza_a_bVisible"></param>
		/// <param name="callaza_a_iWidth"></param>
		public void CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_Matrixes callaza_a_clsMatrixes, ref string[,] callaza_a_aCols, bool callaza_a_bVisible, int callaza_a_iWidth)
		{
			// Shows or hides the generated system-currency columns by setting their width. A width
			// of 0 hides a column.
			try
			{
				int callaza_loc_iWidth=0;
				string callaza_loc_sCol, callaza_loc_sColOrigin;

				for(int i=0;i<callaza_a_aCols.Length/5;i++)
				{
					// Only rows in mode "S" are touched. Rows whose currency comes from a document
					// column keep their width.
					if(callaza_a_aCols[i,3]=="S")
					{
						callaza_loc_sColOrigin=callaza_a_aCols[i,1];
						callaza_loc_sCol=callaza_a_aCols[i,2];

						if(callaza_a_bVisible)
						{
							// The target column copies the width of its source column. If the
							// source is itself hidden (width 0), the given fallback width is used
							// instead, so the target still shows.
							callaza_loc_iWidth = callaza_a_clsMatrixes[callaza_a_aCols[i,0]].CALLAZA_p_SboMatrix.Columns.Item(callaza_loc_sColOrigin).Width;
							if(callaza_loc_iWidth==0)
							{
								callaza_loc_iWidth=callaza_a_iWidth;
							}
							callaza_a_clsMatrixes[callaza_a_aCols[i,0]].CALLAZA_p_SboMatrix.Columns.Item(callaza_loc_sCol).Width=callaza_loc_iWidth;
						}
						else
						{
							// Hiding sets the target column's width to 0 and leaves the source
							// column alone.
							callaza_loc_iWidth=0;
							callaza_a_clsMatrixes[callaza_a_aCols[i,0]].CALLAZA_p_SboMatrix.Columns.Item(callaza_loc_sCol).Width=callaza_loc_iWidth;
						}
					}
				}			
			}
			catch(Exception ex)
			{
				throw new Exception(callaza_i_sFormName + ".CALLAZA_m_NastavViditelnostStlpcov():: " + ex.Message);
			}
		}
		#endregion viditelnost SBO stlpcov fn 

		#region otvorenie dokumentu nakup z prehladu
		/// <summary>
		/// CALLAZA_m_LinkToDocumentsSpec
		/// </summary>
		/// <param name="callaza_a_sTypeAndDocNum"></param>
		public void CALLAZA_m_LinkToDocumentsSpec(string callaza_a_sTypeAndDocNum)
		{
			// Opens a purchase document from a combined text such as type plus separator plus
			// document number. It opens the matching form in find mode, enters the number and
			// presses the form's first button.
			string callaza_loc_sHodnota="";
			string callaza_loc_sDocMenu = "";
			try
			{				
				// The first two characters are the type. The third character is skipped, and
				// everything after it is the document number, so "30x55" gives type "30" and
				// number "55".
				string callaza_loc_sTyp=callaza_a_sTypeAndDocNum.Substring(0,2);
				string callaza_loc_sDocNum=callaza_a_sTypeAndDocNum.Substring(3);
				string callaza_loc_sFirstColNum="";
				
				// Each supported type sets a form type, a menu to open and the item that receives
				// the number. Types other than "60" and "30" leave these values empty.
				switch(callaza_loc_sTyp)
				{
					case "60":
						callaza_loc_sHodnota="720";
						callaza_loc_sDocMenu="3079";
						callaza_loc_sFirstColNum="7";
						break;
					case "30":
						callaza_loc_sHodnota="392";
						callaza_loc_sDocMenu="1540";
						callaza_loc_sFirstColNum="5";
						break;
				}
				// The document menu is activated first and menu "1281" second. The form scan below
				// relies on these forms having already opened.
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem(callaza_loc_sDocMenu);
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("1281");
				int callaza_loc_iFormCount=0;
				int callaza_loc_iFormType=CALLAZA_m_ParseInt(callaza_loc_sHodnota);
				// Picks the open form of the wanted type with the highest TypeCount, so that form
				// is targeted when its count is the largest.
				foreach(SAPbouiCOM.Form callaza_loc_clsForm in CALLAZA_p_SboApplication.Forms)
				{
					if((callaza_loc_clsForm.TypeEx==callaza_loc_sHodnota && callaza_loc_clsForm.TypeCount>callaza_loc_iFormCount))
					{
						callaza_loc_iFormCount=callaza_loc_clsForm.TypeCount;
					}
				}
				// The number is written into the type's first item through the add-on's business
				// object, using the form type and count found above.
				CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_loc_iFormType, callaza_loc_iFormCount, callaza_loc_sFirstColNum, callaza_loc_sDocNum);
				// Item "1" on that same form is then clicked.
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(callaza_loc_iFormType, callaza_loc_iFormCount).Items.Item("1").Click(SAPbouiCOM.BoCellClickType.ct_Regular);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		#endregion otvorenie dokumentu nakup z prehladu

		#region nastavenie dátumu od/do
		/// <summary>
		/// CALLAZA_m_SetDateFrom
		/// </summary>
		/// <param name="callaza_a_sDateValueConverted"></param>
		/// <param name="callaza_a_bUseActualMonth"></param>
		/// <param name="callaza_a_bOutputDateSeparator"></param>
		/// <returns></returns>
		public string CALLAZA_m_SetDateFrom(string callaza_a_sDateValueConverted, bool callaza_a_bUseActualMonth, bool callaza_a_bOutputDateSeparator)
		{
			// Returns a start date as year, month and day, joined by "-" when the flag is set and
			// with no separator otherwise. Month and day are padded to two digits.
			string callaza_loc_sValue = "";
			string callaza_loc_sSeparator = "";

			if (callaza_a_bOutputDateSeparator)
			{
				callaza_loc_sSeparator = "-";
			}

			// Dashes are removed before parsing, so input with or without separators is accepted.
			callaza_a_sDateValueConverted = callaza_a_sDateValueConverted.Replace("-", "");
			DateTime callaza_loc_DateValue = CALLAZA_m_ParseDateTime(CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_a_sDateValueConverted));

			if (!callaza_a_bUseActualMonth)
			{
				// When the current month is not used, the date moves to the first day of the next
				// month. Worked example: day 15 of a 30-day month adds 30 - 15 + 1 = 16 days,
				// which lands on day 1 of the following month. When the flag is true the date is
				// returned unchanged, not moved to day 1.
				int callaza_loc_iRestOfDayInMonth = System.DateTime.DaysInMonth(callaza_loc_DateValue.Year, callaza_loc_DateValue.Month) - callaza_loc_DateValue.Day + 1;
				callaza_loc_DateValue = callaza_loc_DateValue.AddDays(callaza_loc_iRestOfDayInMonth);
			}

			// The year is written as its plain number with no padding.
			callaza_loc_sValue = callaza_loc_DateValue.Year.ToString();
			callaza_loc_sValue += callaza_loc_sSeparator;
			if (callaza_loc_DateValue.Month.ToString().Length == 1) { callaza_loc_sValue += "0"; }
			callaza_loc_sValue += callaza_loc_DateValue.Month.ToString();
			callaza_loc_sValue += callaza_loc_sSeparator;
			if (callaza_loc_DateValue.Day.ToString().Length == 1) { callaza_loc_sValue += "0"; }
			callaza_loc_sValue += callaza_loc_DateValue.Day.ToString();

			return callaza_loc_sValue;
		}

		/// <summary>
		/// CALLAZA_m_SetDateTo
		/// </summary>
		/// <param name="callaza_a_sStartDateValueConverted"></param>
		/// <param name="callaza_a_iPocetObdobi"></param>
		/// <param name="callaza_a_bOutputDateSeparator"></param>
		/// <returns></returns>
		public string CALLAZA_m_SetDateTo(string callaza_a_sStartDateValueConverted, int callaza_a_iPocetObdobi, bool callaza_a_bOutputDateSeparator)
		{
			// Returns the last day of the month reached after a number of periods counted from the
			// start date. The start month counts as period 1.
			string callaza_loc_sValue = "";
			string callaza_loc_sSeparator = "";

			if (callaza_a_bOutputDateSeparator)
			{
				callaza_loc_sSeparator = "-";
			}

			callaza_a_sStartDateValueConverted = callaza_a_sStartDateValueConverted.Replace("-", "");
			DateTime callaza_loc_DateValue = CALLAZA_m_ParseDateTime(CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_a_sStartDateValueConverted));

			// One period keeps the start month. Three periods move two months ahead; the month and
			// year roll over through AddMonths.
			callaza_loc_DateValue = callaza_loc_DateValue.AddMonths(callaza_a_iPocetObdobi-1);

			int callaza_loc_iFullDaysInMonth = System.DateTime.DaysInMonth(callaza_loc_DateValue.Year, callaza_loc_DateValue.Month);

			callaza_loc_sValue = callaza_loc_DateValue.Year.ToString();
			callaza_loc_sValue += callaza_loc_sSeparator;
			if (callaza_loc_DateValue.Month.ToString().Length == 1) { callaza_loc_sValue += "0"; }
			callaza_loc_sValue += callaza_loc_DateValue.Month.ToString();
			callaza_loc_sValue += callaza_loc_sSeparator;
			// The day is the month's day count (28 to 31), which always has two digits, so unlike
			// the month it needs no padding.
			callaza_loc_sValue += callaza_loc_iFullDaysInMonth.ToString();

			return callaza_loc_sValue;
		}
		#endregion nastavenie dátumu od/do

		#region nastavenie vystupnej cesty
		/// <summary>
		/// CALLAZA_m_SetPath
		/// </summary>
		/// <param name="callaza_a_sFile"></param>
		/// <param name="callaza_a_sFTOutput"></param>
		/// <returns></returns>
		public string CALLAZA_m_SetPath(string callaza_a_sFile, string callaza_a_sFTOutput)
		{
			// Picks the next free numbered output file name: the base name, a three-digit counter
			// from 000 up to 100, a dot, then the extension. Some older numbers are deleted along
			// the way so the files can rotate.
			string callaza_loc_sPath;
			string callaza_loc_sPathFinal;
			try
			{
				callaza_loc_sPath = "."+callaza_a_sFTOutput.ToString();
				callaza_loc_sPathFinal="";
				int i = 0;
				// The counter goes up to the first number whose file does not exist. That number
				// is the result.
				for (i = 0; i <= 100; i++)
				{
					if (i < 100)
					{
						if (i < 10)
						{
							callaza_loc_sPathFinal = callaza_a_sFile + "00" + i.ToString() + callaza_loc_sPath;
						}
						else
						{
							callaza_loc_sPathFinal = callaza_a_sFile + "0" + i.ToString() + callaza_loc_sPath;
						}
					}
					else
					{
						callaza_loc_sPathFinal = callaza_a_sFile + i.ToString() + callaza_loc_sPath;
					}
					if (System.IO.File.Exists(callaza_loc_sPathFinal) == false)
					{
						// When the free slot is 050, files 091 to 100 are deleted, so a later run
						// that reaches the high numbers finds no gaps filled with stale output.
						if (i == 50)
						{
							//odstrani posledne rady dat, aby sa nevyskytli "preskoky" pri volani o 100 rad viac
							string callaza_loc_sPathFinal1 = "";							
							for(int j=91;j<=100;j++)
							{
								if (j < 100)
								{									
									callaza_loc_sPathFinal1 = callaza_a_sFile + "0" + j.ToString() + callaza_loc_sPath;
								}
								else
								{
									callaza_loc_sPathFinal1 = callaza_a_sFile + j.ToString() + callaza_loc_sPath;
								}
								if (System.IO.File.Exists(callaza_loc_sPathFinal1) == true)
								{
									System.IO.File.Delete(callaza_loc_sPathFinal1);
								}
							}
						}
						break;
					}
				}

				// When the counter reaches 100, files 000 to 090 are deleted and 000 is returned,
				// which starts the cycle again.
				if (i == 100)
				{
					for (i = 0; i <= 90; i++)
					{
						if (i < 10)
						{
							callaza_loc_sPathFinal = callaza_a_sFile + "00" + i.ToString() + callaza_loc_sPath;
						}
						else
						{
							callaza_loc_sPathFinal = callaza_a_sFile + "0" + i.ToString() + callaza_loc_sPath;
						}
						if (System.IO.File.Exists(callaza_loc_sPathFinal) == true)
						{
							System.IO.File.Delete(callaza_loc_sPathFinal);
						}
					}
					// Counter 0 is always padded to three digits here, matching the names built in
					// the loops.
					callaza_loc_sPathFinal = callaza_a_sFile + "000" + callaza_loc_sPath;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return callaza_loc_sPathFinal;
		}

		/// <summary>
		/// CALLAZA_m_SetPath
		/// </summary>
		/// <param name="callaza_a_sFile"></param>
		/// <param name="callaza_a_sFTOutput"></param>
		/// <param name="callaza_a_iWidth"></param>
		/// <returns></returns>
		public string CALLAZA_m_SetPath(string callaza_a_sFile, string callaza_a_sFTOutput, int callaza_a_iWidth)
		{
			// Same rotation as the other overload, but with a given number of counter digits. The
			// thresholds are scaled to the counter range instead of being fixed.
			string callaza_loc_sPath;
			string callaza_loc_sPathFinal;
			bool callaza_loc_bExists=false;
			// Worked example: width 3 gives 10^3 = 1000 names (000 to 999) and a tenth of 100, so
			// the checkpoints fall at 500 and 700. Width 2 gives 100 names with checkpoints at 50
			// and 70.
			int callaza_loc_iMaxCount = System.Convert.ToInt32(System.Math.Pow(10, callaza_a_iWidth));
			int callaza_loc_iTenPercent = callaza_loc_iMaxCount / 10;
			string callaza_loc_sNormalizedVal;
			string callaza_loc_sPathTemp;

			try
			{
				callaza_loc_sPath = "." + callaza_a_sFTOutput.ToString();
				callaza_loc_sPathFinal = "";
				int i = 0;

				//prvy cyklus
				for (i = 0; i < callaza_loc_iMaxCount; i++)
				{
					// The counter is left-padded with zeros to the width, so with width 3 the
					// value 7 becomes "007".
					callaza_loc_sNormalizedVal = i.ToString().PadLeft(callaza_a_iWidth, '0');
					callaza_loc_sPathFinal = callaza_a_sFile + callaza_loc_sNormalizedVal + callaza_loc_sPath;
					callaza_loc_bExists = System.IO.File.Exists(callaza_loc_sPathFinal);
					
					if (callaza_loc_bExists == false)
					{
						// When the first free slot is exactly the halfway index, every existing
						// file from the 70% index to the end is deleted. With width 3 that is
						// files 700 to 999.
						if (i == callaza_loc_iTenPercent * 5)
						{
							for (int j = callaza_loc_iTenPercent * 7; j < callaza_loc_iMaxCount; j++)
							{
								callaza_loc_sNormalizedVal = j.ToString().PadLeft(callaza_a_iWidth, '0');
								callaza_loc_sPathTemp = callaza_a_sFile + callaza_loc_sNormalizedVal + callaza_loc_sPath;
								
								if (System.IO.File.Exists(callaza_loc_sPathTemp) == true)
								{
									// A file that cannot be deleted is skipped without error, so
									// one locked file does not stop the search.
									try
									{
										System.IO.File.Delete(callaza_loc_sPathTemp);
									}
									catch
									{

									}
								}
							}
						}
						break;
					}
				}

				//druhy cyklus
				if (callaza_loc_bExists == true)
				{
					// The flag is still true only when every name in the range already existed. In
					// that case files from 0 up to but not including the 70% index are deleted,
					// failures are ignored, and the result restarts at zero.
					for (i = 0; i < callaza_loc_iTenPercent * 7; i++)
					{
						callaza_loc_sNormalizedVal = i.ToString().PadLeft(callaza_a_iWidth, '0');
						callaza_loc_sPathTemp = callaza_a_sFile + callaza_loc_sNormalizedVal + callaza_loc_sPath;

						if (System.IO.File.Exists(callaza_loc_sPathTemp) == true)
						{
							try
							{
								System.IO.File.Delete(callaza_loc_sPathTemp);
							}
							catch
							{

							}
						}
					}
					// "0" padded to the width gives the first name, for example "000" for width 3.
					callaza_loc_sPathFinal = callaza_a_sFile + "0".PadLeft(callaza_a_iWidth, '0') + callaza_loc_sPath;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return callaza_loc_sPathFinal;
		}
		#endregion nastavenie vystupnej cesta

		#region SBO BridgeDiApi
		/// <summary>
		/// CALLAZA_m_ObjectPermission
		/// </summary>
		/// <param name="callaza_a_sDIObject"></param>
		/// <param name="callaza_a_bMsg"></param>
		/// <returns></returns>
		public override bool CALLAZA_m_ObjectPermission(string callaza_a_sDIObject, bool callaza_a_bMsg)
		{
			// Extends the base permission check. For journal entries, the user's permission is
			// also read through the bridge object. When the message flag is set, a denial is shown
			// in a message box.
			bool callaza_loc_bObjectPermission = false;
			string callaza_loc_sErrorMessage = "";
			SAPbobsCOM.SBObob callaza_loc_clsBridge=null;
			SAPbobsCOM.Recordset callaza_loc_clsRecordset=null;

			try
			{
				// The base result decides everything for other object names. A false base result
				// ends the check without further messages from this method.
				callaza_loc_bObjectPermission = base.CALLAZA_m_ObjectPermission(callaza_a_sDIObject,callaza_a_bMsg);

				if (callaza_loc_bObjectPermission)//base test pre MARKETING DOCUMENTS
				{
					callaza_loc_clsBridge = (SAPbobsCOM.SBObob)CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoBridge);
					callaza_loc_clsRecordset = (SAPbobsCOM.Recordset)CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

					// Journal entries start from false and need an explicit "Y" in the first field
					// of the permission recordset.
					if (callaza_a_sDIObject == "oJournalEntries")
					{
						callaza_loc_bObjectPermission = false;
						callaza_loc_clsRecordset = callaza_loc_clsBridge.GetObjectPermission(SAPbobsCOM.BoObjectTypes.oJournalEntries);
						if (callaza_loc_clsRecordset != null)
						{
							if (callaza_loc_clsRecordset.RecordCount > 0)
							{
								// Any value other than "Y" picks the localized message key _03. An
								// empty recordset gives false with no message key, so nothing is
								// shown.
								if (callaza_loc_clsRecordset.Fields.Item(0).Value.ToString() == "Y")
								{
									callaza_loc_bObjectPermission = true;
								}
								else
								{
									callaza_loc_sErrorMessage = "CALLAZA_m_ObjectPermission_03";
								}
							}
						}
						else
						{
							// A null recordset uses the literal text "???" as both the key and the
							// shown text.
							callaza_loc_sErrorMessage = "???";
						}
					}
					
					// Messages are shown only when access is denied and the caller asked for them.
					// A denial with an empty key matches no case and shows nothing.
					if (!callaza_loc_bObjectPermission && callaza_a_bMsg)
					{
						switch (callaza_loc_sErrorMessage)
						{
							case "CALLAZA_m_ObjectPermission_03":
								CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness(callaza_i_sFormName, callaza_loc_sErrorMessage));
								break;
							case "???":
								CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMessage);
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
				callaza_loc_clsBridge=null;
				callaza_loc_clsRecordset=null;
			}
			return callaza_loc_bObjectPermission;
		}
		#endregion SBO BridgeDiApi

		#region kontrola datumov
		/// <summary>
		/// CALLAZA_m_KontrolaDatumuPohybu
		/// </summary>
		/// <param name="callaza_a_sErrorMessage"></param>
		/// <param name="callaza_a_iTypKontroly"></param>
		/// <param name="callaza_a_sDatum"></param>
		/// <returns></returns>
		public bool CALLAZA_m_KontrolaDatumuPohybu(out string callaza_a_sErrorMessage, int callaza_a_iTypKontroly, string callaza_a_sDatum)
		{
			// Checks a movement date in one of two ways. Type 1 asks statement 3 whether the date
			// is allowed. Type 2 only requires the date to be non-empty. Any other type returns
			// false with an empty message.
			bool callaza_loc_bOverenieDatumov = false;
			string callaza_loc_sSelect = "";
			callaza_a_sErrorMessage = "";
			CALLAZA_DataSupply callaza_loc_clsDataSupply = null;

			try
			{
				switch (callaza_a_iTypKontroly)
				{
					// The date text is escaped and put in place of the placeholder. A first value
					// of "1" means the date passes.
					case 1:
						callaza_loc_sSelect = callaza_i_sSelectKontrolaDatumu.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_a_sDatum)); 
						callaza_loc_clsDataSupply = CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
						// With no rows, the method returns false and leaves the message empty.
						if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count > 0)
						{
							if (callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
							{
								callaza_loc_bOverenieDatumov = true;
							}
							else
							{
								callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuPohybu_01");
							}
						}
						break;
					// Type 2 never touches the database. It only tests for an empty string.
					case 2:
						if(callaza_a_sDatum != "")
						{
							callaza_loc_bOverenieDatumov = true;
						}
						else
						{
							callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuPohybu_02");
						}
						break;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (callaza_loc_clsDataSupply != null)
				{
					callaza_loc_clsDataSupply.Dispose();
					callaza_loc_clsDataSupply = null;
				}
			}

			return callaza_loc_bOverenieDatumov;
		}

		/// <summary>
		/// CALLAZA_m_OverenieDatumovPohybov
		/// </summary>
		/// <param name="callaza_a_sErrorMessage"></param>
		/// <param name="callaza_a_bOverDatumPohybu"></param>
		/// <param name="callaza_a_sDatum"></param>
		/// <param name="callaza_a_sIDMajetok"></param>
		/// <param name="callaza_a_sIDPohyb"></param>
		/// <returns></returns>
		public bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu, string callaza_a_sDatum, string callaza_a_sIDMajetok, string callaza_a_sIDPohyb)
		{
			// Checks a new movement date against the asset's latest movement date from statement
			// 6. It can also require the date not to be later than a date returned alongside it.
			bool callaza_loc_bOverenieDatumov = false;
			callaza_a_sErrorMessage = "";
			string callaza_loc_sDatum = callaza_a_sDatum;
			string callaza_loc_sSelect = callaza_i_sSelectMaximalnyDatumPohybov.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_a_sIDMajetok));

			// An empty movement id is replaced by "-1" rather than an empty literal, so the
			// statement always gets a value for the second placeholder.
			callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", callaza_a_sIDPohyb.ToString() != "" ? CALLAZA_m_EscapeSql(callaza_a_sIDPohyb.ToString()) : "-1");

			CALLAZA_DataSupply callaza_loc_clsDataSupply = CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
			// No rows means no check can be made. The result is false with an empty message.
			if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count > 0)
			{
				DateTime callaza_loc_clsDatum = CALLAZA_m_ParseDateTime(CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_loc_sDatum));
				DateTime callaza_loc_clsDatumNovyHodnota = CALLAZA_m_ParseDateTime(CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));
				string callaza_loc_sDatumPohybu = callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;
				// The new date must be on or after MaxDatum; an earlier date produces message _01.
				if (callaza_loc_clsDatum >= callaza_loc_clsDatumNovyHodnota)
				{
					// The upper bound applies only when DatumPohybu is present and the caller
					// asked for it. A date equal to DatumPohybu still passes.
					if (callaza_loc_sDatumPohybu != "" & callaza_a_bOverDatumPohybu)
					{
						DateTime callaza_loc_clsDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_loc_sDatumPohybu));
						if (callaza_loc_clsDatum <= callaza_loc_clsDatumPohybu)
						{
							callaza_loc_bOverenieDatumov = true;
						}
						else
						{
							callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_OverenieDatumovPohybov_02");
						}
					}
					else
					{
						callaza_loc_bOverenieDatumov = true;
					}
				}
				else
				{
					callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_OverenieDatumovPohybov_01");
				}
			}
			// The data supply is disposed only on this normal path.
			callaza_loc_clsDataSupply.Dispose();
			return callaza_loc_bOverenieDatumov;
		}

		/// <summary>
		/// pre vsetky typy odpisov
		/// </summary>
		/// <param name="callaza_a_sErrorMessage"></param>
		/// <param name="callaza_a_sDatumUplatnenia"></param>
		/// <param name="callaza_a_sIDMajetok"></param>
		/// <returns></returns>
		public bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage, string callaza_a_sDatumUplatnenia, string callaza_a_sIDMajetok)
		{
			// Runs three checks for a write-off date and asset, and passes only when all three
			// succeed. The first compares the date with the last accounting write-off, the second
			// checks for unposted entries, and the third compares it with the last tax write-off.
			// Each failure adds its own localized message.
			bool callaza_loc_bUctoTest = false;
			bool callaza_loc_bTest1 = false;
			bool callaza_loc_bDanovyTest = false;

			callaza_a_sErrorMessage = "";
			CALLAZA_DataSupply callaza_loc_clsDataSupply = null;
			DataTable callaza_loc_clsDataTable = null;
			string callaza_loc_sSelect = "";
			string callaza_loc_sMessage = "";
			string callaza_loc_sOddelovacKod = "";

			try
			{
				// The date is read as four year characters followed by two month characters. Any
				// day part after them is ignored.
				string callaza_loc_sRokDatUc = callaza_a_sDatumUplatnenia.Substring(0, 4);
				string callaza_loc_sMesiacDatUc = callaza_a_sDatumUplatnenia.Substring(4, 2);
				// A single leading zero is dropped from the month for the message texts: "05"
				// becomes "5". "10" and "00" stay as they are, because their last "0" is not at
				// index 0.
				if (callaza_loc_sMesiacDatUc.LastIndexOf("0") == 0) { callaza_loc_sMesiacDatUc = callaza_loc_sMesiacDatUc.Replace("0", ""); }

				callaza_loc_sSelect = callaza_i_sSelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1", CALLAZA_m_EscapeSql(callaza_a_sIDMajetok));
				callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", CALLAZA_m_EscapeSql(callaza_a_sDatumUplatnenia));
				callaza_loc_clsDataTable = CALLAZA_m_GetDataTable(callaza_loc_sSelect);

				// The accounting result must have exactly two rows, tagged POSLEDNY and NEZAUC.
				// Any other count leaves both accounting flags false, so the whole check fails
				// without a message from this part.
				if (callaza_loc_clsDataTable != null && callaza_loc_clsDataTable.Rows.Count == 2)
				{
					string callaza_loc_sRokPosledny = callaza_loc_clsDataTable.Select("Kontrola='POSLEDNY'")[0]["RokPoslUcto"].ToString();
					string callaza_loc_sMesiacPosledny = callaza_loc_clsDataTable.Select("Kontrola='POSLEDNY'")[0]["MesiacPoslUcto"].ToString();
					// A missing or zero last year or month means nothing has been written off yet,
					// and the test passes.
					if (callaza_loc_sMesiacPosledny != "" && callaza_loc_sMesiacPosledny != "0" && callaza_loc_sRokPosledny != "" && callaza_loc_sRokPosledny != "0")
					{
						// Worked example: with equal years, a last month of 4 against applied
						// month 5 passes, while 5 against 5 fails. Any earlier last year passes
						// whatever the months. The applied period must therefore be strictly after
						// the last one.
						if ((callaza_loc_sRokPosledny == callaza_loc_sRokDatUc && System.Convert.ToInt16(callaza_loc_sMesiacPosledny) < System.Convert.ToInt16(callaza_loc_sMesiacDatUc)) ||
							 System.Convert.ToInt16(callaza_loc_sRokPosledny) < System.Convert.ToInt16(callaza_loc_sRokDatUc))
						{
							callaza_loc_bUctoTest = true;
						}
						else
						{
							callaza_loc_sMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
							callaza_loc_sMessage = callaza_loc_sMessage.Replace("%par1%", callaza_loc_sMesiacDatUc);
							callaza_loc_sMessage = callaza_loc_sMessage.Replace("%par2%", callaza_loc_sRokDatUc);
							callaza_loc_sMessage = callaza_loc_sMessage.Replace("%par3%", callaza_loc_sMesiacPosledny);
							callaza_loc_sMessage = callaza_loc_sMessage.Replace("%par4%", callaza_loc_sRokPosledny);
							// Messages are joined with a blank line between them. The separator is
							// empty before the first message and set after each one.
							callaza_a_sErrorMessage += callaza_loc_sOddelovacKod + callaza_loc_sMessage;
							callaza_loc_sOddelovacKod = "\r\n\r\n";
						}
					}
					else
					{
						callaza_loc_bUctoTest = true;
					}

					// Indexing the NEZAUC row requires that tag to be present. Any positive count
					// of unposted entries fails this check with message _03.
					if (int.Parse(callaza_loc_clsDataTable.Select("Kontrola='NEZAUC'")[0]["PocetNezauct"].ToString()) > 0)
					{
						callaza_loc_sMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuOdpisov_03");
						callaza_loc_sMessage = callaza_loc_sMessage.Replace("%par1%", callaza_loc_sMesiacDatUc);
						callaza_loc_sMessage = callaza_loc_sMessage.Replace("%par2%", callaza_loc_sRokDatUc);
						callaza_a_sErrorMessage += callaza_loc_sOddelovacKod + callaza_loc_sMessage;
						callaza_loc_sOddelovacKod = "\r\n\r\n";
					}
					else
					{
						callaza_loc_bTest1 = true;
					}
				}

				// The tax check uses statement 5 with the asset id only. Column 0 is read as the
				// year and column 1 as the month, by position rather than by name.
				callaza_loc_sSelect = callaza_i_sSelectKontrolaDatumuDanovychOdpisov.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_a_sIDMajetok));
				callaza_loc_clsDataSupply = CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
				if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					string callaza_loc_sRokPosledny = callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
					string callaza_loc_sMesiacPosledny = callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[1].CALLAZA_p_Value;
					// The same year and month rules as the accounting check apply here. If the
					// statement returns no rows, the tax flag stays false.
					if (callaza_loc_sMesiacPosledny != "" && callaza_loc_sMesiacPosledny != "0" && callaza_loc_sRokPosledny != "" && callaza_loc_sRokPosledny != "0")
					{
						if ((callaza_loc_sRokPosledny == callaza_loc_sRokDatUc && System.Convert.ToInt16(callaza_loc_sMesiacPosledny) < System.Convert.ToInt16(callaza_loc_sMesiacDatUc)) ||
							 System.Convert.ToInt16(callaza_loc_sRokPosledny) < System.Convert.ToInt16(callaza_loc_sRokDatUc))
						{
							callaza_loc_bDanovyTest = true;
						}
						else
						{
							callaza_loc_sMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
							callaza_loc_sMessage = callaza_loc_sMessage.Replace("%par1%", callaza_loc_sMesiacDatUc);
							callaza_loc_sMessage = callaza_loc_sMessage.Replace("%par2%", callaza_loc_sRokDatUc);
							callaza_loc_sMessage = callaza_loc_sMessage.Replace("%par3%", callaza_loc_sMesiacPosledny);
							callaza_loc_sMessage = callaza_loc_sMessage.Replace("%par4%", callaza_loc_sRokPosledny);
							callaza_a_sErrorMessage += callaza_loc_sOddelovacKod + callaza_loc_sMessage;
							callaza_loc_sOddelovacKod = "\r\n\r\n";
						}
					}
					else
					{
						callaza_loc_bDanovyTest = true;
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (callaza_loc_clsDataSupply != null)
				{
					callaza_loc_clsDataSupply.Dispose();
				}
			}

			// The non-short-circuit & is applied to bools that are already computed, so it only
			// combines them. All three must be true.
			return (callaza_loc_bUctoTest & callaza_loc_bTest1 & callaza_loc_bDanovyTest);
		}

		#endregion kontrola datumov
	#endregion ostatne

		#region Datum uplatnenia
		/// <summary>
		/// Turns a date into the first day of its month, or of the next month when the flag is
		/// anything other than "Y". The result is returned in the base class's SQL date form.
		/// </summary>
		public string CALLAZA_m_DatumUplatnenia(string callaza_a_sDatum, string callaza_a_sUplatnit)
		{
			string callaza_a_sValue = "";
			try
			{
				string callaza_loc_sDatum = callaza_a_sDatum;
				// Only the first six characters (year and month) are kept, and the day is forced
				// to "01". The input must therefore have at least six characters.
				callaza_loc_sDatum = callaza_loc_sDatum.Substring(0, 6) + "01";
				callaza_loc_sDatum = CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_loc_sDatum);

				DateTime callaza_loc_clsDatum = CALLAZA_m_ParseDateTime(callaza_loc_sDatum);
				// Only the exact text "Y" keeps the current month. Empty, "N" or any other value
				// moves one month ahead.
				if (callaza_a_sUplatnit != "Y")
				{
					callaza_loc_clsDatum = callaza_loc_clsDatum.AddMonths(1);
				}
				callaza_a_sValue = CALLAZA_m_ConvertDateTimeToSql(callaza_loc_clsDatum);
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return callaza_a_sValue;
		}
		#endregion

		#region Kontrola nastavenia addonu
		/// <summary>
		/// Checks that the add-on settings table has its required values, failing by throwing with
		/// a localized message. A normal return is always true.
		/// </summary>
		public bool CALLAZA_m_KontrolaNastavenia(string callaza_loc_sTyp)
		{
			bool callaza_loc_bValue = true;
			CALLAZA_DataSupply callaza_loc_clsDataSupply = null;
			CALLAZA_Row callaza_loc_clsRow = null;
			string callaza_loc_sSelect = "SELECT U_CALLAZA_OD, U_CALLAZA_DO FROM \"@CALLAZA_MNAS\"";
			try
			{
				callaza_loc_clsDataSupply = CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
				if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					callaza_loc_clsRow = callaza_loc_clsDataSupply.CALLAZA_p_Rows[0];
					string callaza_loc_sOd = callaza_loc_clsRow.CALLAZA_p_Columns["U_CALLAZA_OD"].CALLAZA_p_Value;
					string callaza_loc_sDo = callaza_loc_clsRow.CALLAZA_p_Columns["U_CALLAZA_DO"].CALLAZA_p_Value;
					// Both OD and DO must be filled. This error is also stored in
					// callaza_i_sErrMsg before being thrown.
					if (callaza_loc_sOd == "" || callaza_loc_sDo == "")
					{
						callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_01");
						throw new Exception(callaza_i_sErrMsg);
					}
					// The extra checks run only for type "PREMAJ", and only when that module is
					// permitted under the current demo setting.
					if (callaza_loc_sTyp == "PREMAJ" && CALLAZA_m_IsPermittedModul("PREMAJ", CALLAZA_DEMO.CALLAZA_p_UseDemo, false))
					{						
						callaza_loc_sSelect = "SELECT U_CALLAZA_PP, U_CALLAZA_PV, U_CALLAZA_PI FROM \"@CALLAZA_MNAS\"";
						callaza_loc_clsDataSupply = CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
						if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count > 0)
						{
							callaza_loc_clsRow = callaza_loc_clsDataSupply.CALLAZA_p_Rows[0];
							if (callaza_loc_clsRow.CALLAZA_p_Columns["U_CALLAZA_PP"].CALLAZA_p_Value == "" || callaza_loc_clsRow.CALLAZA_p_Columns["U_CALLAZA_PV"].CALLAZA_p_Value == "" ||
								callaza_loc_clsRow.CALLAZA_p_Columns["U_CALLAZA_PI"].CALLAZA_p_Value == "")
							{
								throw new Exception(CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_02"));
							}
						}

						// Statement 11 must return a positive Pocet; zero or less throws message
						// _03.
						callaza_loc_sSelect = callaza_i_sSelectKontrolaAddonuPreMaj;
						callaza_loc_clsDataSupply = CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
						if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count > 0)
						{
							callaza_loc_clsRow = callaza_loc_clsDataSupply.CALLAZA_p_Rows[0];
							if (int.Parse(callaza_loc_clsRow.CALLAZA_p_Columns["Pocet"].CALLAZA_p_Value) <= 0)
							{
								throw new Exception(CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_03"));
							}
						}
					}
				}
				else
				{
					// An empty settings table throws message _02, the same key used above for
					// missing PP, PV or PI values.
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaNastavenia_02");
					throw new Exception(callaza_i_sErrMsg);
				}
			}
			catch (Exception ex)
			{
				callaza_loc_bValue = false;
				throw ex;
			}
			finally
			{
				if (callaza_loc_clsDataSupply != null)
				{
					callaza_loc_clsDataSupply.Dispose();
				}
			}

			return callaza_loc_bValue;
		}
		#endregion

		#region PPR kontrola
		/// <summary>
		/// CALLAZA_m_KontrolaUctPredpisov
		/// </summary>
		/// <returns></returns>
		public bool CALLAZA_m_KontrolaUctPredpisov()
		{
			// Succeeds when the table "@CALLAZA_MNUC" has at least one row. An empty table throws
			// the localized message _01 after storing it in callaza_i_sErrMsg.
			bool callaza_loc_bValue = true;
			CALLAZA_DataSupply callaza_loc_clsDataSupply = null;			
			string callaza_loc_sSelect = "SELECT * FROM \"@CALLAZA_MNUC\"";
			try
			{
				callaza_loc_clsDataSupply = CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
				if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count == 0)
				{
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaUctPredpisov_01");
					throw new Exception(callaza_i_sErrMsg);
				}
			}
			catch (Exception ex)
			{
				callaza_loc_bValue = false;
				throw ex;
			}
			finally
			{
				if (callaza_loc_clsDataSupply != null)
				{
					callaza_loc_clsDataSupply.Dispose();
				}
			}

			return callaza_loc_bValue;
		}
		#endregion

		#region vypocet udajov
		/// <summary>
		/// CALLAZA_m_PrepocetSumyACeny
		/// </summary>
		/// <param name="callaza_a_sVstupnaCena"></param>
		/// <param name="callaza_loc_bForm"></param>
		/// <param name="callaza_a_sIDMajetok"></param>
		/// <param name="callaza_a_sDatum"></param>
		/// <param name="callaza_a_sSuma"></param>
		/// <param name="callaza_a_sCenaMajetku"></param>
		/// <param name="callaza_a_sZostatkovaCena"></param>
		/// <param name="callaza_a_sUplatni"></param>
		/// <param name="callaza_a_sIDPohybu"></param>
		/// <param name="callaza_a_sTypUdajov"></param>
		/// <param name="callaza_a_htOutValues"></param>
		/// <returns></returns>
		public string CALLAZA_m_PrepocetSumyACeny(string callaza_a_sVstupnaCena, bool callaza_loc_bForm, string callaza_a_sIDMajetok,
				 string callaza_a_sDatum, string callaza_a_sSuma, string callaza_a_sCenaMajetku, string callaza_a_sZostatkovaCena, string callaza_a_sUplatni,
				 string callaza_a_sIDPohybu, string callaza_a_sTypUdajov, out Hashtable callaza_a_htOutValues)
		{
			// Recalculates amounts through a stored procedure and returns three results in the
			// hashtable. Failures are shown in a message box instead of being thrown to the
			// caller.
			string callaza_loc_sErrorMessage = "";
			callaza_a_htOutValues = new Hashtable();
			string callaza_loc_sInParam;
			try
			{
				CALLAZA_StoredProc callaza_loc_clsStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
				ArrayList callaza_loc_clsInParams = new ArrayList();
				// The procedure receives one comma-joined text parameter and a second parameter
				// giving the data type.
				callaza_loc_sInParam = callaza_a_sIDMajetok;
				callaza_loc_sInParam += "," + callaza_a_sDatum;
				// For "FM" and "SM" the text holds eight fields: id, date, sum, asset price,
				// remaining price, Uplatni flag, movement id and price type. Any other price type
				// skips the three amounts and sends five fields.
				switch (callaza_a_sVstupnaCena)
				{
					case "FM":
						callaza_loc_sInParam += "," + callaza_a_sSuma;
						callaza_loc_sInParam += "," + callaza_a_sCenaMajetku;
						callaza_loc_sInParam += "," + callaza_a_sZostatkovaCena;
						break;
					case "SM":
						callaza_loc_sInParam += "," + callaza_a_sSuma;
						callaza_loc_sInParam += "," + callaza_a_sCenaMajetku;
						callaza_loc_sInParam += "," + callaza_a_sZostatkovaCena;
						break;
				}
				callaza_loc_sInParam += "," + callaza_a_sUplatni;
				callaza_loc_sInParam += "," + callaza_a_sIDPohybu;
				callaza_loc_sInParam += "," + callaza_a_sVstupnaCena;
				callaza_loc_clsInParams.Add(callaza_loc_sInParam);
				callaza_loc_clsInParams.Add(callaza_a_sTypUdajov);

				// The procedure name is "sp_" followed by the add-on's namespace prefix, the
				// add-on code and "_VypocitajUdaje".
				CALLAZA_ResultSP callaza_loc_clsResultSp = callaza_loc_clsStoredProc.CALLAZA_m_RunSP(
						 $"sp_{CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace}{CALLAZA_p_AddOn.CALLAZA_p_AddOnCode}_VypocitajUdaje", callaza_loc_clsInParams);

				// Values are read only when there was no error and the result table has rows.
				// Otherwise the procedure's error description is shown.
				if (!callaza_loc_clsResultSp.CALLAZA_p_IsError && !callaza_loc_clsResultSp.CALLAZA_p_IsResultTableNullRows)
				{
					switch (callaza_a_sVstupnaCena)
					{
						case "FM":
							switch (callaza_a_sTypUdajov)
							{
								case "1":
									// Only the first result row is used. With the form flag set,
									// the keys are form item ids; otherwise they are the result
									// column names. Each price type and data type combination has
									// its own set of item ids.
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_ESUMZ" : "SumaZostCeny"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_ECM" : "CenaMajetkuPoCV"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_EZCM" : "ZostatkCenaMajetkuPoCV"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
									break;
								case "2":
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_ESZD" : "SumaZostCeny"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_ECMD" : "CenaMajetkuPoCV"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_EZCD" : "ZostatkCenaMajetkuPoCV"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
									break;
							}
							break;
						case "SM":
							switch (callaza_a_sTypUdajov)
							{
								case "1":
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_ESUMZS" : "SumaZostCeny"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_ECMSM" : "CenaMajetkuPoCV"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_EZCMSM" : "ZostatkCenaMajetkuPoCV"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
									break;
								case "2":
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_ESZDSM" : "SumaZostCeny"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["SumaZostCeny"].ToString());
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_ECMDSM" : "CenaMajetkuPoCV"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["CenaMajetkuPoCV"].ToString());
									callaza_a_htOutValues.Add((callaza_loc_bForm ? "CALLAZA_EZCDSM" : "ZostatkCenaMajetkuPoCV"), callaza_loc_clsResultSp.CALLAZA_p_ResultTable.Rows[0]["ZostatkCenaMajetkuPoCV"].ToString());
									break;
							}
							break;
					}
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_clsResultSp.CALLAZA_p_ErrorDescription);
				}
			}
			catch (Exception ex)
			{
				// Any exception, including a result row without one of the expected columns, is
				// shown with the form and method name and not rethrown. The hashtable keeps
				// whatever was added before the failure.
				CALLAZA_p_SboApplication.MessageBox(callaza_i_sFormName + ".CALLAZA_m_PrepocetSumyACeny: " + ex.Message);
			}
			return callaza_loc_sErrorMessage;
		}
		#endregion

		/// <summary>
		/// CALLAZA_m_GetOutputDir
		/// </summary>
		/// <returns></returns>
		public string CALLAZA_m_GetOutputDir()
		{
			// Returns the output directory. A non-empty add-on setting gets a trailing backslash;
			// otherwise the add-on's reports directory path is used.
			string callaza_a_sValue = string.Empty;
			callaza_a_sValue = CALLAZA_m_GetNastaveniaAddonu("AdresarPreVystupy");
			if (callaza_a_sValue != "")
			{
				callaza_a_sValue += "\\";
			}
			else
			{
				callaza_a_sValue = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
			}
			return callaza_a_sValue;
		}
		
		/// <summary>
		/// CALLAZA_m_DirectoryExists
		/// </summary>
		/// <param name="callaza_a_sPath"></param>
		/// <returns></returns>
		public bool CALLAZA_m_DirectoryExists(string callaza_a_sPath)
		{
			// Returns System.IO.Directory.Exists for the path.
			return System.IO.Directory.Exists(callaza_a_sPath);
		}
		
		/// <summary>
		/// CALLAZA_m_FileExists
		/// </summary>
		/// <param name="callaza_a_sPath"></param>
		/// <param name="callaza_a_sErrMsg"></param>
		/// <returns></returns>
		public bool CALLAZA_m_FileExists(string callaza_a_sPath, out string callaza_a_sErrMsg)
		{
			// Returns whether the file exists and sets the out message to the localized text _01
			// when it does not. The message is empty when the file exists.
			callaza_a_sErrMsg = "";
			bool callaza_loc_bIsFileExists = System.IO.File.Exists(callaza_a_sPath);
			if (!callaza_loc_bIsFileExists)
			{
				callaza_a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_FileExists_01");
			}
			return callaza_loc_bIsFileExists;
		}

		/// <summary>
		/// CALLAZA_m_AlphaNum
		/// </summary>
		/// <param name="callaza_a_sString"></param>
		/// <param name="callaza_a_sStringOut"></param>
		/// <param name="callaza_a_sErrMsg"></param>
		/// <returns></returns>
		public bool CALLAZA_m_AlphaNum(string callaza_a_sString, out string callaza_a_sStringOut, out string callaza_a_sErrMsg)
		{
			// Uppercases the input and accepts only A to Z and 0 to 9. It stops at the first other
			// character, returning false with a localized message.
			callaza_a_sStringOut = "";
			callaza_a_sErrMsg = "";

			bool callaza_loc_bCorrect = true;
			for (int i = 0; i < callaza_a_sString.Length; i++)
			{
				string strChar = callaza_a_sString.Substring(i, 1).ToUpper();
				// The checks use ordinal comparison, so accented letters are refused.
				int callaza_loc_iCompAlfaMin = string.CompareOrdinal(strChar, "A");
				int callaza_loc_iCompAlfaMax = string.CompareOrdinal(strChar, "Z");
				int callaza_loc_iCompNumMin = string.CompareOrdinal(strChar, "0");
				int callaza_loc_iCompNumMax = string.CompareOrdinal(strChar, "9");

				if ((callaza_loc_iCompAlfaMin >= 0 && callaza_loc_iCompAlfaMax <= 0) ||
					 (callaza_loc_iCompNumMin >= 0 && callaza_loc_iCompNumMax <= 0))
				{
					// The output keeps the uppercased characters accepted so far. For "ab-1" it
					// stops at "-" and returns "AB" with false.
					callaza_a_sStringOut = callaza_a_sStringOut + strChar;
				}
				else
				{
					// An empty input skips the loop and returns true with empty output.
					callaza_loc_bCorrect = false;
					callaza_a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(
						CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_AlphaNum_01");
					break;
				}
			}
			return callaza_loc_bCorrect;
		}

		#region Kontrola závierky
		/// <summary>
		/// CALLAZA_m_KontrolaDatumu 
		/// </summary>
		/// <param name="callaza_a_sErrorMessage"></param>
		/// <param name="callaza_a_iTypKontroly"></param>
		/// <param name="callaza_a_sDatum"></param>
		/// <returns></returns>
		public bool CALLAZA_m_KontrolaDatumu(out string callaza_a_sErrorMessage, int callaza_a_iTypKontroly, string callaza_a_sDatum)
		{
			// Checks a date with statement 3, the same statement used by
			// CALLAZA_m_KontrolaDatumuPohybu type 1. Here exactly one row is required, and the
			// message includes the date. Any type other than 1 returns false with no message.
			bool callaza_loc_bDataValid = false;
			string callaza_loc_sSelect = "";
			callaza_a_sErrorMessage = "";
			CALLAZA_DataSupply callaza_loc_clsDataSupply = null;

			try
			{
				if (callaza_a_iTypKontroly == 1)
				{
					callaza_loc_sSelect = callaza_i_sSelectKontrolaDatumu.Replace("callaza_parameter", CALLAZA_m_EscapeSql(callaza_a_sDatum));
					callaza_loc_clsDataSupply = CALLAZA_m_GetDataSupply(callaza_loc_sSelect);
					// Zero rows or more than one row return false with an empty message.
					if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count == 1)
					{
						if (callaza_loc_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
						{
							callaza_loc_bDataValid = true;
						}
						else
						{
							callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolaDatumu_01");
							// %par1% becomes the date in SAP display form and %par2% becomes a
							// line break, so the text can split across two lines.
							callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", CALLAZA_m_ConvertDateSqlToSap(callaza_a_sDatum)).Replace("%par2%", "\r\n");
						}	
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (callaza_loc_clsDataSupply != null)
				{
					callaza_loc_clsDataSupply.Dispose();
				}
			}

			return callaza_loc_bDataValid;
		}
		#endregion

		#region Datum v zápise
		/// <summary>
		/// m_VerifySqlDateTime
		/// </summary>
		/// <param name="a_sValue"></param>
		/// <param name="a_sErrMsg"></param>
		/// <returns></returns>
		public bool m_VerifySqlDateTime(string a_sValue, out string a_sErrMsg)
		{
			// Checks that a date value, read as a whole integer, is at least 17530101. An empty
			// value gives false with no message.
			bool callaza_loc_bValue = false;
			a_sErrMsg = "";
			try
			{
				if (a_sValue != "")
				{
					// Parsing is done by the base-class CALLAZA_m_ParseInt. The comparison is
					// numeric, so a value with separators depends on how that helper reads it.
					if (CALLAZA_m_ParseInt(a_sValue) >= 17530101)
					{
						callaza_loc_bValue = true;
					}
					else
					{
						// The localized text is followed by a line break and the current
						// callaza_i_sErrMsg. That field holds the message from a previous failed
						// settings check, or empty text from the constructor.
						a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "m_VerifySqlDateTime_01") +
							"\r\n" + callaza_i_sErrMsg;
					}
				}
			}
			catch (Exception ex)
			{
				// An exception is not rethrown. Its text becomes the message and the result stays
				// false.
				a_sErrMsg = ex.Message;
			}
			return callaza_loc_bValue;
		}
		#endregion

		/// <summary>
		/// zdvojenie apostrofov pre hodnoty vkladane do SQL
		/// </summary>
		/// <param name="callaza_a_sValue"></param>
		/// <returns></returns>
		private static string CALLAZA_m_EscapeSql(string callaza_a_sValue)
		{
			// Doubles each single quote so that a value can be placed inside a quoted SQL literal:
			// a'b becomes a''b. A null input returns null.
			return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
		}
	}
}
