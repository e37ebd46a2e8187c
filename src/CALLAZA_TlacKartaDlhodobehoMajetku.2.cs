/*
 * Builds a printable card for long-term assets. It loads SQL text by index from one XML source
 * file, puts normalised asset identifiers into placeholders, and runs the queries into DataTables.
 * It then copies those results into a DataSet shaped by an XML schema and passes that DataSet and
 * a report template path to CALLAZA_ReportPDF, which writes the result to the reports directory.
 * Three public entry points share this path: a single identifier string, a list of identifiers,
 * and a depreciation plan card that fills only tax or only accounting entries. Each entry point
 * first stores the asset kind (and, for the plan card, the depreciation choice) in instance
 * fields, because the private fill method reads those fields and not parameters.
 */
using System;
using System.Data;
using System.Collections;

using SAPbobsCOM;
using SAPbouiCOM;
using System.Windows.Forms;

using CALLAZA.Base;


namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Print long-term asset card
	/// </summary>
	public class CALLAZA_TlacKartaDlhodobehoMajetku
	{
		/// <summary>
		/// Business object that supplies the add-on directories and extensions, loads SQL text,
		/// runs queries and returns admin info. It is set once in the constructor and read both
		/// directly and through CALLAZA_p_Bussiness.
		/// </summary>
		private CALLAZA_Bussiness callaza_i_clsBusiness;
		/// <summary>
		/// Asset kind of the most recent print call. It is copied into every Majetok row as
		/// DruhMajetku. "P" renames the DataSet to "PM" and limits the acquisition document list to
		/// three entries.
		/// </summary>
		private string callaza_i_sDruhMajetku = "";
		/// <summary>
		/// Set only by CALLAZA_m_TlacKartaOdpisovyPlan and copied into each Majetok row as Odpisy.
		/// The two card prints never assign it, so they write "" or whatever value an earlier plan
		/// card print left on this instance.
		/// </summary>
		private string callaza_i_sOdpisy = "";
		#region "constructor CALLAZA_TlacKartaDlhodobehoMajetku"
		/// <summary>
		/// CALLAZA_TlacKartaDlhodobehoMajetku constructor
		/// </summary>		
		/// <param name="callaza_a_clsBusiness">
		/// Business
		/// </param>		
		public CALLAZA_TlacKartaDlhodobehoMajetku(CALLAZA_Bussiness callaza_a_clsBusiness)
		{
			// The argument is stored without a check, so a null business object surfaces later as
			// a NullReferenceException at the first property access in a print method.
			callaza_i_clsBusiness = callaza_a_clsBusiness;
		} //constructor
		#endregion "constructor CALLAZA_TlacKartaDlhodobehoMajetku"


		#region "Properties"
		/// <summary>
		/// Current Business
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{ 
			get
			{
				return callaza_i_clsBusiness;
			}//get
		}//CALLAZA_p_Bussiness
		#endregion "Properties"



		/// <summary>
		/// Vytlač kartu dlhodobého majetku
		/// </summary>
		public void CALLAZA_m_TlacKartuDlhodobehoMajetku(string callaza_a_sIdentifierDM, string callaza_a_sDruhMajetku)
		{
			// Stored before anything else because CALLAZA_m_FillDataSetKarty reads the field, not
			// the parameter.
			callaza_i_sDruhMajetku = callaza_a_sDruhMajetku;



			// The template path is built by plain concatenation of directory and file name, so the
			// directory text must already end with a path separator for the file to resolve inside
			// it.
			string callaza_l_sDirectoryRPT = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string callaza_l_sDirectoryPDF = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
			// The schema and the report template share the base name KartaDlhodobehoMajetku and
			// differ only in the extensions the add-on supplies.
			string callaza_l_sSchemaFileName = "KartaDlhodobehoMajetku" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			string callaza_l_sRptFileName = "KartaDlhodobehoMajetku" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
			// All queries live in this one SQL source file. The number passed to
			// CALLAZA_m_GetSelectFromXml selects one: 1 for movements, 2 or 8 for acquisition
			// documents, 3 for disposal documents, 4 for tax entries, 5 for accounting entries and
			// 6 for asset rows.
			string callaza_l_sSqlFile = "CALLAZA_TKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;


			string callaza_l_sPath = string.Empty;
			string callaza_l_sState = string.Empty;

			System.Data.DataTable callaza_l_dtMajetok = null;
			// Created up front instead of left null because it is filled locally from admin info,
			// not returned by a query.
			System.Data.DataTable callaza_l_dtPodniky = new System.Data.DataTable();
			System.Data.DataTable callaza_l_dtDokladyObstarania = null;
			System.Data.DataTable callaza_l_dtDokladyVyradenia = null;
			System.Data.DataTable callaza_l_dtPohybyNaKarte = null;
			System.Data.DataTable callaza_l_dtDanovePripady = null;
			System.Data.DataTable callaza_l_dtUctovnePripady = null;
			System.Data.DataSet callaza_l_dsMajetok = null;
			try
			{
				// An empty identifier string skips all work and returns without producing a
				// report. A null string passes this test and then fails inside
				// CALLAZA_m_FormatIdentifiers when it calls Split.
				if (callaza_a_sIdentifierDM != string.Empty)
				{
					// The argument is replaced by its normalised form, so every query below
					// receives the same validated text. For example, "12, 7" becomes "12,7"
					// because leading and trailing white space is allowed when each part is
					// parsed.
					callaza_a_sIdentifierDM = CALLAZA_m_FormatIdentifiers(callaza_a_sIdentifierDM);
					string callaza_l_sMajetokQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 6);
					// Query 6 takes the formatted identifiers as callaza_parameter1 and the
					// add-on's CLCReq value as callaza_parameter2.
					callaza_l_sMajetokQuery = callaza_l_sMajetokQuery.Replace("callaza_parameter1",callaza_a_sIdentifierDM);
					callaza_l_sMajetokQuery = callaza_l_sMajetokQuery.Replace("callaza_parameter2",CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_CLCReq);

					string callaza_l_sLocationQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 7);
					callaza_l_sLocationQuery = callaza_l_sLocationQuery.Replace("callaza_parameter",callaza_a_sIdentifierDM);

					string callaza_l_sDokladyObstaraniaQuery ="";
					// Kind "D" takes acquisition documents from query 2. Any other kind, "P"
					// included, takes them from query 8.
					if (callaza_a_sDruhMajetku == "D")
					{
						callaza_l_sDokladyObstaraniaQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 2);
					}
					else
					{
						callaza_l_sDokladyObstaraniaQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 8);
					}
					// string.Replace substitutes every occurrence of the placeholder, so a query
					// may use the identifier list in several places.
					callaza_l_sDokladyObstaraniaQuery = callaza_l_sDokladyObstaraniaQuery.Replace("callaza_parameter",callaza_a_sIdentifierDM);

					string callaza_l_sDokladyVyradeniaQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath  + callaza_l_sSqlFile, 3);
					callaza_l_sDokladyVyradeniaQuery = callaza_l_sDokladyVyradeniaQuery.Replace("callaza_parameter",callaza_a_sIdentifierDM);

					string callaza_l_sPohybyNaKarteQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 1);
					callaza_l_sPohybyNaKarteQuery = callaza_l_sPohybyNaKarteQuery.Replace("callaza_parameter",callaza_a_sIdentifierDM);

					string callaza_l_sDanovePripadyQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 4);
					callaza_l_sDanovePripadyQuery = callaza_l_sDanovePripadyQuery.Replace("callaza_parameter1",callaza_a_sIdentifierDM);
					// For the card print, callaza_parameter2 is replaced by an empty string.
					callaza_l_sDanovePripadyQuery = callaza_l_sDanovePripadyQuery.Replace("callaza_parameter2","");

					// Accounting entries come from query 5 with the same two-placeholder
					// substitution as the tax query above.
					string callaza_l_sUctovnePripadyQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 5);
					callaza_l_sUctovnePripadyQuery = callaza_l_sUctovnePripadyQuery.Replace("callaza_parameter1",callaza_a_sIdentifierDM);
					callaza_l_sUctovnePripadyQuery = callaza_l_sUctovnePripadyQuery.Replace("callaza_parameter2","");

					// Asset rows are read first; each becomes one card row in the Majetok table of
					// the DataSet.
					callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sMajetokQuery);

					string callaza_l_sCompanyName = "";
					string callaza_l_sCompanyAddr = "";
					// Both values start as "" and are passed by ref, so anything
					// CALLAZA_m_GetAdminInfo leaves unassigned prints as empty text.
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader",ref callaza_l_sCompanyName);
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address",ref callaza_l_sCompanyAddr);
					// A one-row table. The fill method reads Rows[0] from it for every asset, so
					// this row must exist before that call.
					callaza_l_dtPodniky.Columns.Add("CompnyName",typeof(string));
					callaza_l_dtPodniky.Columns.Add("CompnyAddr",typeof(string));
					System.Data.DataRow callaza_l_rowPodnik = callaza_l_dtPodniky.NewRow();
					callaza_l_rowPodnik["CompnyName"] = callaza_l_sCompanyName;
					callaza_l_rowPodnik["CompnyAddr"] = callaza_l_sCompanyAddr;
					callaza_l_dtPodniky.Rows.Add(callaza_l_rowPodnik);

					// The child queries run only after the asset query. Each result table is
					// handed unchanged to the fill method.
					callaza_l_dtDokladyObstarania = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sDokladyObstaraniaQuery);
					callaza_l_dtDokladyVyradenia = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sDokladyVyradeniaQuery);
					callaza_l_dtPohybyNaKarte = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sPohybyNaKarteQuery);
					callaza_l_dtDanovePripady = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sDanovePripadyQuery);
					callaza_l_dtUctovnePripady = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sUctovnePripadyQuery);

					callaza_l_dsMajetok = new System.Data.DataSet();
					// The schema defines the tables Majetok, PohybyNaKarte, DanovePripady and
					// UctoPripady, which the fill method addresses by these names. The DataSet
					// must be loaded before the fill method runs.
					callaza_l_dsMajetok.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFileName);
					// Turned off before filling so that child rows and the partial filler rows,
					// which set only the key and Jazyk, are not rejected by constraints the schema
					// may declare.
					callaza_l_dsMajetok.EnforceConstraints = false;
					CALLAZA_m_FillDataSetKarty(callaza_l_dsMajetok
							,callaza_l_dtMajetok
							,callaza_l_dtPodniky
							,callaza_l_dtDokladyObstarania
							,callaza_l_dtDokladyVyradenia
							,callaza_l_dtPohybyNaKarte
							,callaza_l_dtDanovePripady
							,callaza_l_dtUctovnePripady);

					// Kind "P" changes only the DataSet name. The template path and output
					// directory stay the same, so the report can tell the two kinds apart by this
					// name and by the DruhMajetku column.
					if (callaza_i_sDruhMajetku == "P")
					{
						callaza_l_dsMajetok.DataSetName = "PM";
					}
					
					// The template path and the output directory are the only inputs
					// CALLAZA_m_CreatePDFAndSave gets besides the filled DataSet.
					callaza_l_sPath = callaza_l_sDirectoryRPT + callaza_l_sRptFileName;
					callaza_l_sState = callaza_l_sDirectoryPDF;
					CALLAZA_ReportPDF callaza_l_clsReport = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
					callaza_l_clsReport.CALLAZA_m_CreatePDFAndSave(callaza_l_dsMajetok,callaza_l_sPath,callaza_l_sState);
				}//callaza_a_sIdentifierDM != string.Empty
				// Returning from inside try still runs the finally block below.
				return;
			}//try
			catch(Exception callaza_l_oExc)
			{
				// Any failure from loading SQL, running queries, filling or writing the report is
				// passed on to the caller.
				throw callaza_l_oExc;
			} //catch
			finally
			{
				// Runs on success and on failure. The null checks cover an exception raised before
				// a table was assigned.
				if (callaza_l_dtMajetok != null)
				{
					callaza_l_dtMajetok.Dispose();
				}
				if (callaza_l_dtPodniky != null)
				{
					callaza_l_dtPodniky.Dispose();
				}
				if (callaza_l_dtDokladyObstarania != null)
				{
					callaza_l_dtDokladyObstarania.Dispose();
				}
				if (callaza_l_dtDokladyVyradenia != null)
				{
					callaza_l_dtDokladyVyradenia.Dispose();
				}
				if (callaza_l_dtUctovnePripady != null)
				{
					callaza_l_dtUctovnePripady.Dispose();
				}
				if (callaza_l_dsMajetok != null)
				{
					callaza_l_dsMajetok.Dispose();
				}
			} //finally
		} //CALLAZA_m_TlacKartuDlhodobehoMajetku



		/// <summary>
		/// Vytlač karty dlhodobého majetku
		/// </summary>
		public void CALLAZA_m_TlacKartyDlhodobehoMajetku(ArrayList callaza_a_alIdentifierDM, string callaza_a_sDruhMajetku)
		{
			// As in the single-card print, the kind must be stored before the fill method runs.
			callaza_i_sDruhMajetku = callaza_a_sDruhMajetku;


			string callaza_l_sDirectoryRPT = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string callaza_l_sDirectoryPDF = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
			string callaza_l_sSchemaFileName = "KartaDlhodobehoMajetku" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			string callaza_l_sRptFileName = "KartaDlhodobehoMajetku" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
			// Uses the same SQL file, schema and template as the single-card print; only the way
			// identifiers are gathered differs.
			string callaza_l_sSqlFile = "CALLAZA_TKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;


			string callaza_l_sIdentifier = "";
			string callaza_l_sPath = string.Empty;
			string callaza_l_sState = string.Empty;

			System.Data.DataTable callaza_l_dtMajetok = null;
			System.Data.DataTable callaza_l_dtPodniky = new System.Data.DataTable();
			System.Data.DataTable callaza_l_dtDokladyObstarania = null;
			System.Data.DataTable callaza_l_dtDokladyVyradenia = null;
			System.Data.DataTable callaza_l_dtPohybyNaKarte = null;
			System.Data.DataTable callaza_l_dtDanovePripady = null;
			System.Data.DataTable callaza_l_dtUctovnePripady = null;
			System.Data.DataSet callaza_l_dsMajetok = null;
			try
			{
				string callaza_l_sDelimiter = "";
				// Each list item is converted with ToString, normalised and appended with a comma.
				// For example, items 5 and " 8" give "5,8". An item that already holds a comma
				// list is split and checked part by part, while a null item throws.
				foreach(object callaza_l_oIdentifier in callaza_a_alIdentifierDM)
				{
					callaza_l_sIdentifier += callaza_l_sDelimiter + CALLAZA_m_FormatIdentifiers(callaza_l_oIdentifier.ToString());
					// The delimiter is empty only before the first item, so the joined text never
					// starts with a comma.
					callaza_l_sDelimiter = ",";
				}//foreach
				// An empty list leaves the text empty and nothing is printed. An empty item does
				// not reach this test because CALLAZA_m_FormatIdentifiers throws on it.
				if (callaza_l_sIdentifier != string.Empty)
				{
					// All listed assets go into one set of queries, so a single DataSet holds
					// several Majetok rows and one report contains every card.
					string callaza_l_sMajetokQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 6);
					callaza_l_sMajetokQuery = callaza_l_sMajetokQuery.Replace("callaza_parameter1",callaza_l_sIdentifier);
					callaza_l_sMajetokQuery = callaza_l_sMajetokQuery.Replace("callaza_parameter2",CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_CLCReq);

					string callaza_l_sLocationQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 7);
					callaza_l_sLocationQuery = callaza_l_sLocationQuery.Replace("callaza_parameter",callaza_l_sIdentifier);

					string callaza_l_sDokladyObstaraniaQuery ="";
					// The same kind switch as the single-card print: "D" selects query 2 and every
					// other kind selects query 8.
					if (callaza_a_sDruhMajetku == "D")
					{
						callaza_l_sDokladyObstaraniaQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 2);
					}
					else
					{
						callaza_l_sDokladyObstaraniaQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 8);
					}
					callaza_l_sDokladyObstaraniaQuery = callaza_l_sDokladyObstaraniaQuery.Replace("callaza_parameter",callaza_l_sIdentifier);

					string callaza_l_sDokladyVyradeniaQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath  + callaza_l_sSqlFile, 3);
					callaza_l_sDokladyVyradeniaQuery = callaza_l_sDokladyVyradeniaQuery.Replace("callaza_parameter",callaza_l_sIdentifier);

					string callaza_l_sPohybyNaKarteQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 1);
					callaza_l_sPohybyNaKarteQuery = callaza_l_sPohybyNaKarteQuery.Replace("callaza_parameter",callaza_l_sIdentifier);

					string callaza_l_sDanovePripadyQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 4);
					callaza_l_sDanovePripadyQuery = callaza_l_sDanovePripadyQuery.Replace("callaza_parameter1",callaza_l_sIdentifier);
					callaza_l_sDanovePripadyQuery = callaza_l_sDanovePripadyQuery.Replace("callaza_parameter2","");

					string callaza_l_sUctovnePripadyQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 5);
					callaza_l_sUctovnePripadyQuery = callaza_l_sUctovnePripadyQuery.Replace("callaza_parameter1",callaza_l_sIdentifier);
					callaza_l_sUctovnePripadyQuery = callaza_l_sUctovnePripadyQuery.Replace("callaza_parameter2","");

					// From here the steps match the single-card print, with the joined list in
					// place of one identifier string.
					callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sMajetokQuery);

					string callaza_l_sCompanyName = "";
					string callaza_l_sCompanyAddr = "";
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader",ref callaza_l_sCompanyName);
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address",ref callaza_l_sCompanyAddr);
					callaza_l_dtPodniky.Columns.Add("CompnyName",typeof(string));
					callaza_l_dtPodniky.Columns.Add("CompnyAddr",typeof(string));
					System.Data.DataRow callaza_l_rowPodnik = callaza_l_dtPodniky.NewRow();
					callaza_l_rowPodnik["CompnyName"] = callaza_l_sCompanyName;
					callaza_l_rowPodnik["CompnyAddr"] = callaza_l_sCompanyAddr;
					callaza_l_dtPodniky.Rows.Add(callaza_l_rowPodnik);

					callaza_l_dtDokladyObstarania = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sDokladyObstaraniaQuery);
					callaza_l_dtDokladyVyradenia = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sDokladyVyradeniaQuery);
					callaza_l_dtPohybyNaKarte = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sPohybyNaKarteQuery);
					callaza_l_dtDanovePripady = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sDanovePripadyQuery);
					callaza_l_dtUctovnePripady = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sUctovnePripadyQuery);

					callaza_l_dsMajetok = new System.Data.DataSet();
					// The schema is loaded into a new DataSet for each call, so repeated prints on
					// one instance do not share rows.
					callaza_l_dsMajetok.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFileName);
					callaza_l_dsMajetok.EnforceConstraints = false;
					CALLAZA_m_FillDataSetKarty(callaza_l_dsMajetok
							,callaza_l_dtMajetok
							,callaza_l_dtPodniky
							,callaza_l_dtDokladyObstarania
							,callaza_l_dtDokladyVyradenia
							,callaza_l_dtPohybyNaKarte
							,callaza_l_dtDanovePripady
							,callaza_l_dtUctovnePripady);

					// The same "P" renaming as the single-card print.
					if (callaza_i_sDruhMajetku == "P")
					{
						callaza_l_dsMajetok.DataSetName = "PM";
					}
					
					callaza_l_sPath = callaza_l_sDirectoryRPT + callaza_l_sRptFileName;
					callaza_l_sState = callaza_l_sDirectoryPDF;
					CALLAZA_ReportPDF callaza_l_clsReport = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
					// One call writes the report for all listed assets together.
					callaza_l_clsReport.CALLAZA_m_CreatePDFAndSave(callaza_l_dsMajetok,callaza_l_sPath,callaza_l_sState);
				}//callaza_l_sIdentifier != string.Empty
				return;
			}//try
			catch(Exception callaza_l_oExc)
			{
				throw callaza_l_oExc;
			} //catch
			finally
			{
				// The same cleanup as the single-card print, run on both success and failure.
				if (callaza_l_dtMajetok != null)
				{
					callaza_l_dtMajetok.Dispose();
				}
				if (callaza_l_dtPodniky != null)
				{
					callaza_l_dtPodniky.Dispose();
				}
				if (callaza_l_dtDokladyObstarania != null)
				{
					callaza_l_dtDokladyObstarania.Dispose();
				}
				if (callaza_l_dtDokladyVyradenia != null)
				{
					callaza_l_dtDokladyVyradenia.Dispose();
				}
				if (callaza_l_dtUctovnePripady != null)
				{
					callaza_l_dtUctovnePripady.Dispose();
				}
				if (callaza_l_dsMajetok != null)
				{
					callaza_l_dsMajetok.Dispose();
				}
			} //finally
		} //CALLAZA_m_TlacKartyDlhodobehoMajetku



		/// <summary>
		/// Vytlač kartu odpisového plánu
		/// </summary>
		public void CALLAZA_m_TlacKartaOdpisovyPlan(string callaza_a_sIdentifierDM, string callaza_a_sDruhMajetku
			, string callaza_a_sOdpisy)
		{
			// Both fields are read by the fill method, so both are set before anything else
			// happens.
			callaza_i_sDruhMajetku = callaza_a_sDruhMajetku;
			callaza_i_sOdpisy = callaza_a_sOdpisy;



			string callaza_l_sDirectoryRPT = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string callaza_l_sDirectoryPDF = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
			string callaza_l_sSchemaFileName = "KartaDlhodobehoMajetku" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			// This print uses a different template but the same schema, so the DataSet layout
			// matches the other two prints.
			string callaza_l_sRptFileName = "KartaDM_OdpisovyPlan" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
			string callaza_l_sSqlFile = "CALLAZA_TKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;


			string callaza_l_sPath = string.Empty;
			string callaza_l_sState = string.Empty;

			System.Data.DataTable callaza_l_dtMajetok = null;
			System.Data.DataTable callaza_l_dtPodniky  = new System.Data.DataTable();
			System.Data.DataTable callaza_l_dtDanovePripady = null;
			System.Data.DataTable callaza_l_dtUctovnePripady = null;
			System.Data.DataSet callaza_l_dsMajetok = null;
			try
			{
				// An empty identifier returns without a report, and a null one fails in
				// CALLAZA_m_FormatIdentifiers, as in the single-card print.
				if (callaza_a_sIdentifierDM != string.Empty)
				{
					// This method accepts one identifier string, which may still hold several
					// comma-separated values because the formatter splits on commas.
					callaza_a_sIdentifierDM = CALLAZA_m_FormatIdentifiers(callaza_a_sIdentifierDM);
					string callaza_l_sMajetokQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 6);
					callaza_l_sMajetokQuery = callaza_l_sMajetokQuery.Replace("callaza_parameter1",callaza_a_sIdentifierDM);
					callaza_l_sMajetokQuery = callaza_l_sMajetokQuery.Replace("callaza_parameter2",CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_CLCReq);

					string callaza_l_sLocationQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 7);
					callaza_l_sLocationQuery = callaza_l_sLocationQuery.Replace("callaza_parameter",callaza_a_sIdentifierDM);

					// Both entry queries are prepared, but the switch below runs at most one of
					// them.
					string callaza_l_sDanovePripadyQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 4);
					callaza_l_sDanovePripadyQuery = callaza_l_sDanovePripadyQuery.Replace("callaza_parameter1",callaza_a_sIdentifierDM);
					// The plan card substitutes "--" for callaza_parameter2, while both
					// single-card and multi-card prints substitute an empty string. This makes the
					// two queries differ between the two reports.
					callaza_l_sDanovePripadyQuery = callaza_l_sDanovePripadyQuery.Replace("callaza_parameter2","--");

					string callaza_l_sUctovnePripadyQuery = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlFile, 5);
					callaza_l_sUctovnePripadyQuery = callaza_l_sUctovnePripadyQuery.Replace("callaza_parameter1",callaza_a_sIdentifierDM);
					callaza_l_sUctovnePripadyQuery = callaza_l_sUctovnePripadyQuery.Replace("callaza_parameter2","--");

					// Asset rows come from the same query 6 used by the card prints.
					callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sMajetokQuery);

					string callaza_l_sCompanyName = "";
					string callaza_l_sCompanyAddr = "";
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader",ref callaza_l_sCompanyName);
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address",ref callaza_l_sCompanyAddr);
					// The same one-row company table the other two prints build.
					callaza_l_dtPodniky.Columns.Add("CompnyName",typeof(string));
					callaza_l_dtPodniky.Columns.Add("CompnyAddr",typeof(string));
					System.Data.DataRow callaza_l_rowPodnik = callaza_l_dtPodniky.NewRow();
					callaza_l_rowPodnik["CompnyName"] = callaza_l_sCompanyName;
					callaza_l_rowPodnik["CompnyAddr"] = callaza_l_sCompanyAddr;
					callaza_l_dtPodniky.Rows.Add(callaza_l_rowPodnik);

					// "D" fills only tax entries and "U" only accounting entries. Any other value
					// leaves both tables null, so the report receives asset rows and no entry
					// section at all.
					switch (callaza_a_sOdpisy)
					{
						case "D":
							callaza_l_dtDanovePripady = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sDanovePripadyQuery);
							break;
						case "U":
							callaza_l_dtUctovnePripady = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sUctovnePripadyQuery);
							break;
					}
					
					callaza_l_dsMajetok = new System.Data.DataSet();
					callaza_l_dsMajetok.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFileName);
					callaza_l_dsMajetok.EnforceConstraints = false;
					// Acquisition documents, disposal documents and movements are passed as null.
					// Their sections are skipped, and CisDoklObst and CisDoklVyrad stay unset on
					// every asset row.
					CALLAZA_m_FillDataSetKarty(callaza_l_dsMajetok
											,callaza_l_dtMajetok
											,callaza_l_dtPodniky
											,null
											,null
											,null
											,callaza_l_dtDanovePripady
											,callaza_l_dtUctovnePripady);
					
					// The same "P" renaming as the card prints.
					if (callaza_i_sDruhMajetku == "P")
					{
						callaza_l_dsMajetok.DataSetName = "PM";
					}

					// The path points to the depreciation plan template, built with the same
					// directory concatenation rule as the card template.
					callaza_l_sPath = callaza_l_sDirectoryRPT + callaza_l_sRptFileName;
					callaza_l_sState = callaza_l_sDirectoryPDF;
					CALLAZA_ReportPDF callaza_l_clsReport = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
					callaza_l_clsReport.CALLAZA_m_CreatePDFAndSave(callaza_l_dsMajetok,callaza_l_sPath,callaza_l_sState);
				}//callaza_a_sIdentifierDM != string.Empty
				return;
			}//try
			catch(Exception callaza_l_oExc)
			{
				throw callaza_l_oExc;
			} //catch
			finally
			{
				// Cleanup runs whether the report was written or an exception was raised.
				if (callaza_l_dtMajetok != null)
				{
					callaza_l_dtMajetok.Dispose();
				}
				if (callaza_l_dtPodniky != null)
				{
					callaza_l_dtPodniky.Dispose();
				}
				if (callaza_l_dtUctovnePripady != null)
				{
					callaza_l_dtUctovnePripady.Dispose();
				}
				if (callaza_l_dsMajetok != null)
				{
					callaza_l_dsMajetok.Dispose();
				}
			} //finally
		} //CALLAZA_m_TlacKartaOdpisovyPlan



		/// <summary>
		/// Splits the text on commas and requires each part to parse as a 64-bit integer under the
		/// invariant culture. NumberStyles.Integer allows a leading sign and surrounding white
		/// space. Each part is rewritten in invariant form, so the returned text holds only digits,
		/// minus signs and commas. For example, " 007,-3" becomes "7,-3". An empty part, such as in
		/// "1,,2" or "1,", a non-numeric part, or a value outside the long range throws an
		/// ArgumentException.
		/// </summary>
		private static string CALLAZA_m_FormatIdentifiers(string callaza_a_sIdentifiers)
		{
			string[] callaza_l_asParts = callaza_a_sIdentifiers.Split(',');
			for (int callaza_l_i = 0; callaza_l_i < callaza_l_asParts.Length; callaza_l_i++)
			{
				long callaza_l_lValue;
				if (!long.TryParse(callaza_l_asParts[callaza_l_i], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out callaza_l_lValue))
				{
					throw new ArgumentException("Invalid asset identifier.", "callaza_a_sIdentifiers");
				}
				callaza_l_asParts[callaza_l_i] = callaza_l_lValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			// The parts are rejoined in their original order with no spaces, and duplicates are
			// kept.
			return string.Join(",", callaza_l_asParts);
		} //CALLAZA_m_FormatIdentifiers



		/// <summary>
		/// Copies query results into the tables defined by the report schema: Majetok, with one row
		/// per asset, and the child tables PohybyNaKarte, DanovePripady and UctoPripady, linked to
		/// it through SetParentRow. Any null child table is skipped entirely. This includes its
		/// filler rows, so a card prints no section for it. The method reads callaza_i_sDruhMajetku
		/// and callaza_i_sOdpisy, so callers set them first.
		/// </summary>
		private void CALLAZA_m_FillDataSetKarty(
						System.Data.DataSet callaza_a_dsMajetok
						,System.Data.DataTable callaza_a_dtMajetok
						,System.Data.DataTable callaza_a_dtInfoOFirme
						,System.Data.DataTable callaza_a_dtDokladyObstarania
						,System.Data.DataTable callaza_a_dtDokladyVyradenia
						,System.Data.DataTable callaza_a_dtPohybyNaKarte
						,System.Data.DataTable callaza_a_dtDanovePripady
						,System.Data.DataTable callaza_a_dtUctovnePripady     )
		{
			// Reused for every new row in each table, first for asset rows and then for child
			// rows.
			System.Data.DataRow callaza_l_rowMajetok = null;
			// Maps each Majetok row index to that asset's U_CALLAZA_EM. Hashtable enumeration
			// order is unspecified, so filler rows are added in no particular asset order.
			System.Collections.Hashtable callaza_l_htLinky = new System.Collections.Hashtable();
			try
			{
				// In the asset loop this counts the listed documents. Each child loop resets it to
				// zero and uses it as the index of the row it just added.
				int callaza_l_iCounter = 0;

				// One Majetok row is created per source row, in the order the asset query returned
				// them.
				foreach (System.Data.DataRow callaza_l_oRow in callaza_a_dtMajetok.Rows)
				{
					callaza_l_rowMajetok = callaza_a_dsMajetok.Tables["Majetok"].NewRow(); 
					callaza_l_rowMajetok["DruhMajetku"] = callaza_i_sDruhMajetku; 
					// Reads the first company row. An empty company table would throw here with an
					// index error.
					callaza_l_rowMajetok["UctoJedn"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
					// Carriage returns in the address become ", " so the address prints on one
					// line. For example, "Street 1\rTown" becomes "Street 1, Town".
					callaza_l_rowMajetok["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r",", ");
					callaza_l_rowMajetok["Stredisko"] = callaza_l_oRow["Stredisko"]; 

					callaza_l_rowMajetok["U_CALLAZA_EM"] = callaza_l_oRow["U_CALLAZA_EM"]; 
					// The key is the row's index in the Majetok table, taken before the Add below,
					// so it equals the position the row will have. The filler loops later use it
					// with Rows[key] to reach the parent row directly. The value is the asset's
					// U_CALLAZA_EM, which the filler loops look up in the child tables.
					callaza_l_htLinky.Add(callaza_a_dsMajetok.Tables["Majetok"].Rows.Count,callaza_l_oRow["U_CALLAZA_EM"]);
					// The inventory number is U_CALLAZA_IC, with " - " and U_CALLAZA_IIC appended
					// only when the latter is non-empty. For example, "100" and "2" give "100 -
					// 2", while "100" and "" give "100".
					callaza_l_rowMajetok["InvCislo"] = callaza_l_oRow["U_CALLAZA_IC"] + (callaza_l_oRow["U_CALLAZA_IIC"].ToString() != ""?" - " + callaza_l_oRow["U_CALLAZA_IIC"].ToString():""); 

					callaza_l_rowMajetok["Nazov"] = callaza_l_oRow["U_CALLAZA_NM"]; 
					callaza_l_rowMajetok["Popis"] = callaza_l_oRow["U_CALLAZA_PPM"]; 
					// A date whose text contains "1899" leaves DatumZarad unset. Any other text is
					// parsed with CALLAZA_m_ParseDateTime and stored as a short date string in the
					// current culture.
					if (callaza_l_oRow["U_CALLAZA_DZM"].ToString().IndexOf("1899")==-1)
					{
						callaza_l_rowMajetok["DatumZarad"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_oRow["U_CALLAZA_DZM"].ToString()).ToShortDateString();
					}

					callaza_l_rowMajetok["DanovyOdpis"] = callaza_l_oRow["DanovyOdpis"];
					callaza_l_rowMajetok["DanovyPopis"] = callaza_l_oRow["DanovyPopis"];
					callaza_l_rowMajetok["DPOD"] = callaza_l_oRow["DPOD"];
					callaza_l_rowMajetok["Trieda"] = callaza_l_oRow["Trieda"];
					callaza_l_rowMajetok["Skupina"] = callaza_l_oRow["OS"];
					callaza_l_rowMajetok["CZZDP30a"] = callaza_l_oRow["CZZDP30a"];
					callaza_l_rowMajetok["Polozka"] = callaza_l_oRow["POS"];
					callaza_l_rowMajetok["KP"] = callaza_l_oRow["KPOS"];

					callaza_l_rowMajetok["OSOD"] = callaza_l_oRow["OSOD"]; 

					callaza_l_rowMajetok["UctovnyPlan"] = callaza_l_oRow["PUP"];
					callaza_l_rowMajetok["UctovnyPopis"] = callaza_l_oRow["UctovnyPopis"];
					callaza_l_rowMajetok["UPOD"] = callaza_l_oRow["UPOD"];

					callaza_l_rowMajetok["VyrCislo"] = callaza_l_oRow["U_CALLAZA_VCM"]; 
					// Code and name are joined with a space. A DBNull value adds empty text, so
					// when both are missing the column holds a single space.
					callaza_l_rowMajetok["Vyrobca"] = callaza_l_oRow["U_CALLAZA_VM"] + " " + callaza_l_oRow["VCardName"]; 
					callaza_l_rowMajetok["RokVyroby"] = callaza_l_oRow["U_CALLAZA_RVM"]; 
					callaza_l_rowMajetok["Dodavatel"] = callaza_l_oRow["U_CALLAZA_DM"] + " " + callaza_l_oRow["DCardName"]; 

					// The same "1899" test as the DatumZarad date above, here for the acquisition
					// date.
					if (callaza_l_oRow["U_CALLAZA_DOM"].ToString().IndexOf("1899")==-1)
					{
						callaza_l_rowMajetok["DatObst"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_oRow["U_CALLAZA_DOM"].ToString()).ToShortDateString();
					}
					callaza_l_rowMajetok["VstCenaDanova"] = callaza_l_oRow["U_CALLAZA_VCMD"];
					callaza_l_rowMajetok["VstCena"] = callaza_l_oRow["U_CALLAZA_OCM"]; 
					callaza_l_rowMajetok["Mena"] = callaza_l_oRow["Mena"]; 
					// Looks up the description for the asset's acquisition code. Single quotes in
					// the code are doubled, so the code stays inside the N'...' literal. The
					// column receives the first value of the first record returned.
					callaza_l_rowMajetok["SposobObst"] = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_PSOP\" FROM \"@CALLAZA_MSOM\" WHERE \"U_CALLAZA_KSOM\"=N'" + callaza_l_oRow["U_CALLAZA_SOM"].ToString().Replace("'","''") + "'"); 


					// The same "1899" test, here for the disposal date.
					if (callaza_l_oRow["U_CALLAZA_DVM"].ToString().IndexOf("1899")==-1)
					{
						callaza_l_rowMajetok["DatVyrad"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_oRow["U_CALLAZA_DVM"].ToString()).ToShortDateString();
					}
					callaza_l_rowMajetok["VyrHodnMaj"] = callaza_l_oRow["VyrHodnMaj"];
					callaza_l_rowMajetok["OdpisZostCeny"] = callaza_l_oRow["OdpisZostCeny"]; 
					callaza_l_rowMajetok["U_CALLAZA_NZC"] = callaza_l_oRow["U_CALLAZA_NZC"]; 
					callaza_l_rowMajetok["HodnCVDoodpis"] = callaza_l_oRow["HodnCVDoodpis"];
					// The same lookup pattern as SposobObst, here for the disposal code table.
					callaza_l_rowMajetok["SposobVyrad"] = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_PSVM\" FROM \"@CALLAZA_MSVM\" WHERE \"U_CALLAZA_KSVM\"=N'" + callaza_l_oRow["U_CALLAZA_SVM"].ToString().Replace("'","''") + "'"); 

					// Reset so that each asset's document list starts without a separator.
					callaza_l_iCounter = 0;
					string callaza_l_sCislaDokladovObst ="";
					if (callaza_a_dtDokladyObstarania!= null)
					{
						// Only documents for this asset are taken; the filter compares
						// U_CALLAZA_EM as quoted text.
						foreach (System.Data.DataRow callaza_l_oRowDokl in callaza_a_dtDokladyObstarania.Select("U_CALLAZA_EM='" + callaza_l_oRow["U_CALLAZA_EM"].ToString() + "'" ) )
						{
							// For kind "P", at most three documents are listed. When a fourth
							// exists, ",..." is appended and the loop stops. For example, A, B, C
							// and D give "A, B, C,...". Every other kind lists all documents.
							if (callaza_l_iCounter > 2 && callaza_i_sDruhMajetku == "P")
							{
								callaza_l_sCislaDokladovObst +=  ",...";
								break;
							}
							if (callaza_l_iCounter > 0)
							{
								callaza_l_sCislaDokladovObst +=  ", ";
							}
							
							// Each entry is TypDokl, a space and CisDokl, with the space only when
							// TypDokl is non-empty. For example, "FA" and "15" give "FA 15", while
							// "" and "15" give "15".
							callaza_l_sCislaDokladovObst = callaza_l_sCislaDokladovObst + callaza_l_oRowDokl["TypDokl"].ToString() + (callaza_l_oRowDokl["TypDokl"].ToString()==""?"":" ") + callaza_l_oRowDokl["CisDokl"].ToString();
							callaza_l_iCounter +=1;
						}
						// Assigned only when the document table was supplied; otherwise the column
						// stays unset.
						callaza_l_rowMajetok["CisDoklObst"] = callaza_l_sCislaDokladovObst;
					}
					callaza_l_iCounter = 0;
					string callaza_l_sCislaDokladovVyr ="";
					// The disposal document list has no length limit, for any asset kind.
					if (callaza_a_dtDokladyVyradenia!= null)
					{
                        // The same per-asset filter and entry format as the acquisition document
                        // list above.
                        foreach (System.Data.DataRow callaza_l_oRowDokl in callaza_a_dtDokladyVyradenia.Select("U_CALLAZA_EM='" + callaza_l_oRow["U_CALLAZA_EM"].ToString() + "'" ) )
						{
							if (callaza_l_iCounter > 0)
							{
								callaza_l_sCislaDokladovVyr +=  ", ";
							}
							callaza_l_sCislaDokladovVyr = callaza_l_sCislaDokladovVyr + callaza_l_oRowDokl["TypDokl"].ToString() + (callaza_l_oRowDokl["TypDokl"].ToString()==""?"":" ") + callaza_l_oRowDokl["CisDokl"].ToString();
							callaza_l_iCounter +=1;
						}
						callaza_l_rowMajetok["CisDoklVyrad"] = callaza_l_sCislaDokladovVyr;
					}

					// Every asset row carries the current message language, as do all child and
					// filler rows below.
					callaza_l_rowMajetok["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng; 
					callaza_l_rowMajetok["Odpisy"] = callaza_i_sOdpisy;
					callaza_l_rowMajetok["Pobocka"] = callaza_l_oRow["Pobocka"];
					
					// The row is added only after its index was stored in callaza_l_htLinky, which
					// keeps the stored index equal to its position.
					callaza_a_dsMajetok.Tables["Majetok"].Rows.Add(callaza_l_rowMajetok);
					callaza_l_iCounter++;
				} //foreach


				// A null movements table skips both the copy loop and the filler loop, so the card
				// has no movements section.
				if (callaza_a_dtPohybyNaKarte != null)
				{
					if (callaza_a_dtPohybyNaKarte.Rows.Count>0)
					{
						// The counter must start at zero to match the index of the first row added
						// to the empty PohybyNaKarte table.
						callaza_l_iCounter=0;
						foreach (System.Data.DataRow callaza_l_oRow in callaza_a_dtPohybyNaKarte.Rows)
						{
							callaza_l_rowMajetok = callaza_a_dsMajetok.Tables["PohybyNaKarte"].NewRow();

							callaza_l_rowMajetok["U_CALLAZA_EM"] = callaza_l_oRow["U_CALLAZA_EM"]; 
							// The same "1899" test used for asset dates, applied to the movement
							// date.
							if (callaza_l_oRow["U_CALLAZA_DVUP"].ToString().IndexOf("1899")==-1)
							{
								callaza_l_rowMajetok["Datum"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_oRow["U_CALLAZA_DVUP"].ToString()).ToShortDateString();
							}
							// The same TypDokl and CisDokl format used in the document lists.
							callaza_l_rowMajetok["CisDokl"] = callaza_l_oRow["TypDokl"].ToString() + (callaza_l_oRow["TypDokl"].ToString()==""?"":" ") + callaza_l_oRow["CisDokl"].ToString(); 
							callaza_l_rowMajetok["Text"] = callaza_l_oRow["U_CALLAZA_PUP"]; 
							callaza_l_rowMajetok["Suma"] = callaza_l_oRow["U_CALLAZA_SOUP"]; 
							callaza_l_rowMajetok["Mena"] = callaza_l_oRow["Mena"]; 
							callaza_l_rowMajetok["TypPohybu"] = callaza_l_oRow["TypPohybu"]; 
							callaza_l_rowMajetok["OdpisZostCeny"] = callaza_l_oRow["OdpisZostCeny"]; 
							callaza_l_rowMajetok["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng; 

							callaza_a_dsMajetok.Tables["PohybyNaKarte"].Rows.Add(callaza_l_rowMajetok);
							// Rows[counter] only points at the row just added because this table
							// is empty when the loop starts and the counter grows by one per added
							// row. The parent is the first Majetok row whose U_CALLAZA_EM matches;
							// Select throws an index error through [0] when no asset row has that
							// value.
							callaza_a_dsMajetok.Tables["PohybyNaKarte"].Rows[callaza_l_iCounter].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Select("U_CALLAZA_EM=" + callaza_l_oRow["U_CALLAZA_EM"].ToString())[0]);
							callaza_l_iCounter+=1;
						}
					}
					//karta bez pohybov na karte
					foreach (System.Collections.DictionaryEntry callaza_l_dicLinka in callaza_l_htLinky)	//owner
					{
						//ak nebude nájdený potomok dodáme prázdny riadok
						if (callaza_a_dsMajetok.Tables["PohybyNaKarte"].Select("U_CALLAZA_EM=" + callaza_l_dicLinka.Value.ToString()).Length == 0)
						{
							callaza_l_rowMajetok = callaza_a_dsMajetok.Tables["PohybyNaKarte"].NewRow();

							callaza_l_rowMajetok["U_CALLAZA_EM"] = callaza_l_dicLinka.Value.ToString(); 
							callaza_l_rowMajetok["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng; 

							callaza_a_dsMajetok.Tables["PohybyNaKarte"].Rows.Add(callaza_l_rowMajetok);
							// The new filler row is the last row. Its parent is reached directly
							// by the Majetok index stored as the Hashtable key, which is converted
							// from its text with int.Parse.
							callaza_a_dsMajetok.Tables["PohybyNaKarte"].Rows[callaza_a_dsMajetok.Tables["PohybyNaKarte"].Rows.Count-1].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[int.Parse(callaza_l_dicLinka.Key.ToString())]);
						}
					}
				}



				// A null tax table skips both loops. This is what the plan card passes when
				// callaza_i_sOdpisy is not "D".
				if (callaza_a_dtDanovePripady != null)
				{
					if (callaza_a_dtDanovePripady.Rows.Count>0)
					{
						// Reset to zero, the counter again matches each added row's position in
						// the empty DanovePripady table.
						callaza_l_iCounter=0;
						foreach (System.Data.DataRow callaza_l_oRow in callaza_a_dtDanovePripady.Rows)
						{
							callaza_l_rowMajetok = callaza_a_dsMajetok.Tables["DanovePripady"].NewRow(); 

							callaza_l_rowMajetok["U_CALLAZA_EM"] = callaza_l_oRow["U_CALLAZA_EM"]; 
							if (callaza_l_oRow["U_CALLAZA_DVUP"].ToString().IndexOf("1899")==-1)
							{
								callaza_l_rowMajetok["Datum"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_oRow["U_CALLAZA_DVUP"].ToString()).ToShortDateString();
							}
							callaza_l_rowMajetok["CisDokl"] = callaza_l_oRow["TypDokl"].ToString() + (callaza_l_oRow["TypDokl"].ToString()==""?"":" ") + callaza_l_oRow["CisDokl"].ToString(); 
							callaza_l_rowMajetok["Text"] = callaza_l_oRow["U_CALLAZA_PUP"]; 
							callaza_l_rowMajetok["Suma"] = callaza_l_oRow["U_CALLAZA_SOUP"]; 
							callaza_l_rowMajetok["Mena"] = callaza_l_oRow["Mena"]; 
							// OdpisKoef is assigned only when the source text is non-empty and
							// otherwise stays unset.
							if (callaza_l_oRow["U_CALLAZA_OK"].ToString()!=string.Empty)
							{
								callaza_l_rowMajetok["OdpisKoef"] = callaza_l_oRow["U_CALLAZA_OK"];
							}
							callaza_l_rowMajetok["Opravky"] = callaza_l_oRow["U_CALLAZA_OUP"]; 
							callaza_l_rowMajetok["ZostatCena"] = callaza_l_oRow["U_CALLAZA_ZC"]; 
							callaza_l_rowMajetok["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng; 
							// Tax entries carry U_CALLAZA_TUP in Spracovane, while accounting
							// entries below carry U_CALLAZA_UTUP in Zauctovane. Otherwise the two
							// tables are filled the same way.
							callaza_l_rowMajetok["Spracovane"] = callaza_l_oRow["U_CALLAZA_TUP"]; 

							callaza_a_dsMajetok.Tables["DanovePripady"].Rows.Add(callaza_l_rowMajetok);
							// The parent is the first Majetok row with the same U_CALLAZA_EM,
							// found the same way as for movements.
							callaza_a_dsMajetok.Tables["DanovePripady"].Rows[callaza_l_iCounter].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Select("U_CALLAZA_EM=" + callaza_l_oRow["U_CALLAZA_EM"].ToString())[0]);
							callaza_l_iCounter+=1;
						}
					}
					//karta bez danového prípadu
					foreach (System.Collections.DictionaryEntry callaza_l_dicLinka in callaza_l_htLinky)	//owner
					{
						//ak nebude nájdený potomok dodáme prázdny riadok
						if (callaza_a_dsMajetok.Tables["DanovePripady"].Select("U_CALLAZA_EM=" + callaza_l_dicLinka.Value.ToString()).Length == 0)
						{
							callaza_l_rowMajetok = callaza_a_dsMajetok.Tables["DanovePripady"].NewRow();

							callaza_l_rowMajetok["U_CALLAZA_EM"] = callaza_l_dicLinka.Value.ToString(); 
							callaza_l_rowMajetok["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng; 

							callaza_a_dsMajetok.Tables["DanovePripady"].Rows.Add(callaza_l_rowMajetok);
							// Filler tax rows hold only the key and the language, and are linked
							// through the stored Majetok index.
							callaza_a_dsMajetok.Tables["DanovePripady"].Rows[callaza_a_dsMajetok.Tables["DanovePripady"].Rows.Count-1].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[int.Parse(callaza_l_dicLinka.Key.ToString())]);
						}
					}
				}



				// A null accounting table skips both loops. This is what the plan card passes when
				// callaza_i_sOdpisy is not "U".
				if (callaza_a_dtUctovnePripady != null)
				{
					if (callaza_a_dtUctovnePripady.Rows.Count>0)
					{
						// Reset so the counter indexes rows in the empty UctoPripady table.
						callaza_l_iCounter=0;
						foreach (System.Data.DataRow callaza_l_oRow in callaza_a_dtUctovnePripady.Rows)
						{
							callaza_l_rowMajetok = callaza_a_dsMajetok.Tables["UctoPripady"].NewRow(); 

							callaza_l_rowMajetok["U_CALLAZA_EM"] = callaza_l_oRow["U_CALLAZA_EM"]; 
							if (callaza_l_oRow["U_CALLAZA_DVUP"].ToString().IndexOf("1899")==-1)
							{
								callaza_l_rowMajetok["Datum"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_oRow["U_CALLAZA_DVUP"].ToString()).ToShortDateString();
							}
							callaza_l_rowMajetok["CisDokl"] = callaza_l_oRow["TypDokl"].ToString() + (callaza_l_oRow["TypDokl"].ToString()==""?"":" ") + callaza_l_oRow["CisDokl"].ToString(); 
							callaza_l_rowMajetok["Text"] = callaza_l_oRow["U_CALLAZA_PUP"]; 
							callaza_l_rowMajetok["Suma"] = callaza_l_oRow["U_CALLAZA_SOUP"]; 
							callaza_l_rowMajetok["Mena"] = callaza_l_oRow["Mena"]; 
							// As with tax entries, OdpisKoef is assigned only from non-empty text.
							if (callaza_l_oRow["U_CALLAZA_OK"].ToString()!=string.Empty)
							{
								callaza_l_rowMajetok["OdpisKoef"] = callaza_l_oRow["U_CALLAZA_OK"];
							}
							callaza_l_rowMajetok["Opravky"] = callaza_l_oRow["U_CALLAZA_OUP"]; 
							callaza_l_rowMajetok["ZostatCena"] = callaza_l_oRow["U_CALLAZA_ZC"]; 
							callaza_l_rowMajetok["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng; 
							callaza_l_rowMajetok["Zauctovane"] = callaza_l_oRow["U_CALLAZA_UTUP"]; 

							callaza_a_dsMajetok.Tables["UctoPripady"].Rows.Add(callaza_l_rowMajetok);
							// The parent lookup throws an index error when an entry's U_CALLAZA_EM
							// matches no asset row.
							callaza_a_dsMajetok.Tables["UctoPripady"].Rows[callaza_l_iCounter].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Select("U_CALLAZA_EM=" + callaza_l_oRow["U_CALLAZA_EM"].ToString())[0]);
							callaza_l_iCounter+=1;
						}
					}
					//karta bez účtovného prípadu
					foreach (System.Collections.DictionaryEntry callaza_l_dicLinka in callaza_l_htLinky)	//owner
					{
						//ak nebude nájdený potomok dodáme prázdny riadok
						if (callaza_a_dsMajetok.Tables["UctoPripady"].Select("U_CALLAZA_EM=" + callaza_l_dicLinka.Value.ToString()).Length == 0)
						{
							callaza_l_rowMajetok = callaza_a_dsMajetok.Tables["UctoPripady"].NewRow();

							callaza_l_rowMajetok["U_CALLAZA_EM"] = callaza_l_dicLinka.Value.ToString(); 
							callaza_l_rowMajetok["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng; 

							callaza_a_dsMajetok.Tables["UctoPripady"].Rows.Add(callaza_l_rowMajetok);
							// Each asset with no accounting entry gets one filler row linked by
							// its stored index.
							callaza_a_dsMajetok.Tables["UctoPripady"].Rows[callaza_a_dsMajetok.Tables["UctoPripady"].Rows.Count-1].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[int.Parse(callaza_l_dicLinka.Key.ToString())]);
						}
					}
				}
			}//try
			catch(Exception callaza_l_oExc)
			{
				// Exceptions from the fill method reach the calling print method, whose own catch
				// passes them on.
				throw callaza_l_oExc;
			} //catch
		} //CALLAZA_m_FillDataSetKarty
	} // class CALLAZA_TlacKartaDlhodobehoMajetku
} //namespace
