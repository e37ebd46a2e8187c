/*
 * Builds the data for two reports and hands each to CALLAZA_ReportPDF, which takes a filled
 * DataSet, a report file path and an output directory. CALLAZA_TlacKartaKM prints asset cards for
 * one identifier or a list of them. It reads asset rows and acquisition documents through SQL
 * templates from an XML file, adds the company name and address from admin info, and maps the
 * result into the "Majetok" table of a schema-defined DataSet. CALLAZA_TlacSpracovanieUctOdpisov
 * takes ready SQL text from its caller and fills one header row plus two child tables linked to
 * it. Both classes derive schema and report file names from a base name plus extensions held by
 * the AddOn settings, and they dispose every table they create in a finally block.
 */
using System;
using System.Data;


namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Class for Printing Reports from SAP Business One
    /// </summary>
    public class CALLAZA_TlacKartaKM
    {

        #region "Variables"

        /// <summary>
        /// Business object passed in by the constructor. Every method here goes through it for
        /// AddOn paths and extensions, SQL template loading, query execution, admin info and value
        /// parsing.
        /// </summary>
        private CALLAZA_Bussiness callaza_i_clsBusiness;

        #endregion


        #region "Constructors"

        /// <summary>
		/// Class constructor
		/// </summary>
        public CALLAZA_TlacKartaKM(CALLAZA_Bussiness callaza_a_clsBusiness)
		{
            callaza_i_clsBusiness = callaza_a_clsBusiness;
        }


        #endregion


		#region "Properties"

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get { return callaza_i_clsBusiness; }
		}


		#endregion


        #region "Methods"


        /// <summary>
        /// Prints the card for one identifier. The identifier is pasted as text into each SQL
        /// template, then the asset rows, the company header and the acquisition documents are read
        /// and mapped by CALLAZA_m_FillDataSetKarty, and the PDF export receives the DataSet. With
        /// an empty identifier no data is read and the DataSet handed to the export stays null.
        /// </summary>
        public void CALLAZA_m_TlacKartuKM(string callaza_a_sIdentifierDM)
        {
			// Directory settings are joined to file names by plain concatenation further down, so
			// each directory value has to end with its path separator.
			string callaza_l_sRptFilePath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string callaza_l_sSavingDirectory = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;

			// Schema and report file share the base name "KartaKM" and differ only in the
			// extension taken from the AddOn, so the two files must be kept together under
			// matching names.
			string callaza_l_sSchemaFile = "KartaKM" + callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			string callaza_l_sRptFile = "KartaKM" + callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
            string callaza_l_sSqlFile = "CALLAZA_TKM" + callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;

            string callaza_l_sFullRptPath = String.Empty;
			string callaza_l_sFullSavingPath = String.Empty;

            DataTable callaza_l_dtMajetok = null;
            DataTable callaza_l_dtInfoOFirme = new DataTable();
            DataTable callaza_l_dtDokladyObstarania = null;

			System.Data.DataSet callaza_l_dsMajetok = null;
			try
			{
                if (callaza_a_sIdentifierDM != String.Empty)
				{
                    // The number picks which statement to take from the XML source file. Statement
                    // 9 returns the asset rows whose columns CALLAZA_m_FillDataSetKarty reads by
                    // name.
                    string callaza_l_sSql = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath
                                                                                    + callaza_l_sSqlFile, 9);
                    // Each Replace targets the full placeholder token ("callaza_parameter1" or
                    // "callaza_parameter2"), so the identifier and the CLCReq setting land in
                    // their own slots even though the two tokens share a prefix.
                    callaza_l_sSql = callaza_l_sSql.Replace("callaza_parameter1", callaza_a_sIdentifierDM);
                    callaza_l_sSql = callaza_l_sSql.Replace("callaza_parameter2", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_CLCReq);

					string callaza_sSqlInfoOFirme = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath
                                                                                            + callaza_l_sSqlFile, 7);
                    callaza_sSqlInfoOFirme = callaza_sSqlInfoOFirme.Replace("callaza_parameter", callaza_a_sIdentifierDM);
                    string callaza_l_sSqlDokladyObstarania = "";
                    // Statement 10 returns the acquisition documents. They are later matched to
                    // each asset by U_CALLAZA_EM and carry the columns TypDokl and CisDokl.
                    callaza_l_sSqlDokladyObstarania = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath
                                                                                            + callaza_l_sSqlFile, 10);
                    callaza_l_sSqlDokladyObstarania = callaza_l_sSqlDokladyObstarania.Replace("callaza_parameter", callaza_a_sIdentifierDM);

                    string callaza_l_sSql2 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath
                                                                                    + callaza_l_sSqlFile, 3); //sql, ktory zabezpeci najdenie danneho majetku
                    callaza_l_sSql2 = callaza_l_sSql2.Replace("callaza_parameter", callaza_a_sIdentifierDM);


                    // Runs the asset query. Each returned row becomes exactly one row of the
                    // Majetok table.
                    callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSql);

                    // zistime name a address aktualnej firmy
                    string callaza_l_sCompanyName = "";
                    string callaza_l_sCompanyAddress = "";
                    // Both values are filled through ref from the admin info keys "PrintingHeader"
                    // and "Address". They start as empty strings, so they stay empty if nothing is
                    // written.
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_l_sCompanyName);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_l_sCompanyAddress);

                    // A one-row table is built so the fill method can read the company data
                    // uniformly as Rows[0]. The fill relies on this row existing.
                    callaza_l_dtInfoOFirme.Columns.Add("CompnyName", typeof(String));
                    callaza_l_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(String));
                    System.Data.DataRow callaza_l_drInfoOFirme = callaza_l_dtInfoOFirme.NewRow();
                    callaza_l_drInfoOFirme["CompnyName"] = callaza_l_sCompanyName;
                    callaza_l_drInfoOFirme["CompnyAddr"] = callaza_l_sCompanyAddress;
                    callaza_l_dtInfoOFirme.Rows.Add(callaza_l_drInfoOFirme);

                    callaza_l_dtDokladyObstarania = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSqlDokladyObstarania);

                    callaza_l_dsMajetok = new DataSet();

					// The schema file defines the tables and columns, such as "Majetok", that the
					// fill method writes to by name.
					callaza_l_dsMajetok.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFile);
					// Set after the schema is read, because reading the schema is what brings in
					// its constraints. Turning them off lets rows be added without key, relation
					// or non-null checks.
					callaza_l_dsMajetok.EnforceConstraints = false;

                    // Runs only after all source tables are ready, because it reads the asset
                    // rows, the header row and the document table together.
                    CALLAZA_m_FillDataSetKarty(callaza_l_dsMajetok, callaza_l_dtMajetok, callaza_l_dtInfoOFirme, callaza_l_dtDokladyObstarania);
				}

				// The report path combines the rpt directory and the file name. The saving path is
				// only the reports directory, so the export decides the output file name.
				callaza_l_sFullRptPath      = callaza_l_sRptFilePath + callaza_l_sRptFile;
				callaza_l_sFullSavingPath   = callaza_l_sSavingDirectory;

				// Export runs whether or not data was read, so for an empty identifier it is
				// called with a null DataSet.
				CALLAZA_ReportPDF callaza_l_clsPDF = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
				callaza_l_clsPDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsMajetok, callaza_l_sFullRptPath, callaza_l_sFullSavingPath);
			}
            catch (Exception ex)
			{
                throw ex;
			}
            finally
			{
                // Runs on success and on failure alike. callaza_l_dtInfoOFirme is created at
                // declaration, so it is never null here. The other three are null when the
                // identifier was empty or an earlier step threw.
                if (callaza_l_dtMajetok != null) callaza_l_dtMajetok.Dispose();
                if (callaza_l_dtInfoOFirme != null) callaza_l_dtInfoOFirme.Dispose();
                if (callaza_l_dtDokladyObstarania != null) callaza_l_dtDokladyObstarania.Dispose();
                if (callaza_l_dsMajetok != null) callaza_l_dsMajetok.Dispose();
            }
        }

        /// <summary>
        /// Batch version of CALLAZA_m_TlacKartuKM. It joins all identifiers into one
        /// comma-separated string and then follows the same steps, so all cards land in one DataSet
        /// and one PDF export.
        /// </summary>
        public void CALLAZA_m_TlacKartyKM(System.Collections.ArrayList callaza_a_alIdentifierDM)
        {
            string callaza_l_sRptFilePath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
            string callaza_l_sSavingDirectory = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;

            string callaza_l_sSchemaFile = "KartaKM" + callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
            string callaza_l_sRptFile = "KartaKM" + callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
            string callaza_l_sSqlFile = "CALLAZA_TKM" + callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;

            string callaza_l_sIdentifierDM = "";
            string callaza_l_sFullRptPath = string.Empty;
            string callaza_l_sFullSavingPath = string.Empty;

            DataTable callaza_l_dtMajetok = null;
            DataTable callaza_l_dtInfoOFirme = new DataTable();
            DataTable callaza_l_dtDokladyObstarania = null;

            System.Data.DataSet callaza_l_dsMajetok = null;
            try
            {
                string callaza_l_sListSep = "";
                // Each element is turned into text with ToString. A null element would throw here,
                // before any query runs.
                foreach(System.Object callaza_l_oIdentifierDM in callaza_a_alIdentifierDM)
                {
                    // The separator is empty for the first element and "," after it. For example,
                    // elements "A1" and 5 give "A1,5", with no trailing comma and no spaces.
                    callaza_l_sIdentifierDM = callaza_l_sIdentifierDM + callaza_l_sListSep + callaza_l_oIdentifierDM.ToString();
                    callaza_l_sListSep = ",";
                }

                // An empty list, or a list whose items all print as empty strings, skips all
                // queries and leaves the DataSet null for the export.
                if (callaza_l_sIdentifierDM != string.Empty)
                {
                    string callaza_l_sSql = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath
                                                                                    + callaza_l_sSqlFile, 9);
                    // The whole joined list replaces the placeholder in one step, so statement 9
                    // receives every identifier at once.
                    callaza_l_sSql = callaza_l_sSql.Replace("callaza_parameter1", callaza_l_sIdentifierDM);
                    callaza_l_sSql = callaza_l_sSql.Replace("callaza_parameter2", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_CLCReq);

                    string callaza_sSqlInfoOFirme = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath
                                                                                            + callaza_l_sSqlFile, 7);
                    callaza_sSqlInfoOFirme = callaza_sSqlInfoOFirme.Replace("callaza_parameter", callaza_l_sIdentifierDM);

                    string callaza_l_sSqlDokladyObstarania = "";
                    callaza_l_sSqlDokladyObstarania = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath
                                                                                            + callaza_l_sSqlFile, 10);
                    callaza_l_sSqlDokladyObstarania = callaza_l_sSqlDokladyObstarania.Replace("callaza_parameter", callaza_l_sIdentifierDM);

                    string callaza_l_sSql2 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath
                                                                                    + callaza_l_sSqlFile, 3); //sql, ktory zabezpeci najdenie danneho majetku
                    callaza_l_sSql2 = callaza_l_sSql2.Replace("callaza_parameter", callaza_l_sIdentifierDM);


                    callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSql);

                    // zistime name a address aktualnej firmy
                    string callaza_l_sCompanyName = "";
                    string callaza_l_sCompanyAddress = "";
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_l_sCompanyName);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_l_sCompanyAddress);

                    callaza_l_dtInfoOFirme.Columns.Add("CompnyName", typeof(String));
                    callaza_l_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(String));
                    System.Data.DataRow callaza_l_drInfoOFirme = callaza_l_dtInfoOFirme.NewRow();
                    callaza_l_drInfoOFirme["CompnyName"] = callaza_l_sCompanyName;
                    callaza_l_drInfoOFirme["CompnyAddr"] = callaza_l_sCompanyAddress;
                    callaza_l_dtInfoOFirme.Rows.Add(callaza_l_drInfoOFirme);

                    callaza_l_dtDokladyObstarania = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSqlDokladyObstarania);

                    callaza_l_dsMajetok = new DataSet();

                    callaza_l_dsMajetok.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFile);
                    callaza_l_dsMajetok.EnforceConstraints = false;

                    CALLAZA_m_FillDataSetKarty(callaza_l_dsMajetok, callaza_l_dtMajetok, callaza_l_dtInfoOFirme, callaza_l_dtDokladyObstarania);
                }

                callaza_l_sFullRptPath = callaza_l_sRptFilePath + callaza_l_sRptFile;
                callaza_l_sFullSavingPath = callaza_l_sSavingDirectory;

                CALLAZA_ReportPDF callaza_l_clsPDF = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
                callaza_l_clsPDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsMajetok, callaza_l_sFullRptPath, callaza_l_sFullSavingPath);
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (callaza_l_dtMajetok != null) callaza_l_dtMajetok.Dispose();
                if (callaza_l_dtInfoOFirme != null) callaza_l_dtInfoOFirme.Dispose();
                if (callaza_l_dtDokladyObstarania != null) callaza_l_dtDokladyObstarania.Dispose();
                if (callaza_l_dsMajetok != null) callaza_l_dsMajetok.Dispose();
            }
        }

        /// <summary>
        /// Adds one row to the "Majetok" table for each asset row. Company name and address are
        /// copied onto every row, and each row gets the joined acquisition document numbers for its
        /// asset. Lookup columns are filled with one extra query per row.
        /// </summary>
        private void CALLAZA_m_FillDataSetKarty(System.Data.DataSet callaza_a_dsMajetok, System.Data.DataTable callaza_a_dtMajetok,
                                        System.Data.DataTable callaza_a_dtInfoOFirme, System.Data.DataTable callaza_a_dtDokladyObstarania)
        {
            System.Data.DataRow callaza_l_drDataRow = null;
            // Filled with each added row's position and its U_CALLAZA_EM value. Keys come from the
            // row count, which grows by one per iteration, so Add never sees a duplicate key.
            System.Collections.Hashtable callaza_l_arrHashTable = new System.Collections.Hashtable();

            try
            {
                int callaza_l_iCount = 0;
                foreach(System.Data.DataRow callaza_l_dr in callaza_a_dtMajetok.Rows)
                {
                    callaza_l_drDataRow = callaza_a_dsMajetok.Tables["Majetok"].NewRow();
                    // Relies on the info table always holding exactly one row, built by the
                    // calling method.
                    callaza_l_drDataRow["UctoJedn"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
                    // Carriage returns in the stored address become ", ", so "Line1\rLine2" prints
                    // as "Line1, Line2" on one line.
                    callaza_l_drDataRow["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");
                    callaza_l_drDataRow["Stredisko"] = callaza_l_dr["Stredisko"];
                    callaza_l_drDataRow["U_CALLAZA_EM"] = callaza_l_dr["U_CALLAZA_EM"];
                    // The key is taken before the new row is added, so the first asset gets 0, the
                    // second 1, and so on.
                    callaza_l_arrHashTable.Add(callaza_a_dsMajetok.Tables["Majetok"].Rows.Count, callaza_l_dr["U_CALLAZA_EM"]);
                    // The sub-number is appended only when it is non-empty. IC "100" with IIC "2"
                    // gives "100 - 2", and IC "100" with an empty IIC gives "100".
                    callaza_l_drDataRow["InvCislo"] = callaza_l_dr["U_CALLAZA_IC"] + (callaza_l_dr["U_CALLAZA_IIC"].ToString() != "" ? " - " + callaza_l_dr["U_CALLAZA_IIC"].ToString() : "");
                    callaza_l_drDataRow["Nazov"] = callaza_l_dr["U_CALLAZA_NM"];
                    callaza_l_drDataRow["Popis"] = callaza_l_dr["U_CALLAZA_PPM"];
                    // A date whose text contains "1899" is skipped, so DatumZarad stays unset on
                    // the row. Otherwise the value is parsed by the business object and written as
                    // a short date in the current culture.
                    if(callaza_l_dr["U_CALLAZA_DZM"].ToString().IndexOf("1899") == -1)
                    {
                        callaza_l_drDataRow["DatumZarad"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_dr["U_CALLAZA_DZM"].ToString()).ToShortDateString();
                    }
                    callaza_l_drDataRow["Trieda"] = callaza_l_dr["Trieda"];
                    callaza_l_drDataRow["VyrCislo"] = callaza_l_dr["U_CALLAZA_VCM"];
                    // Code and name are always joined with one space. Code "V01" with name "Name"
                    // gives "V01 Name", and two empty values give a single space.
                    callaza_l_drDataRow["Vyrobca"] = callaza_l_dr["U_CALLAZA_VM"] + " " + callaza_l_dr["VCardName"];
                    callaza_l_drDataRow["RokVyroby"] = callaza_l_dr["U_CALLAZA_RVM"];
                    callaza_l_drDataRow["Dodavatel"] = callaza_l_dr["U_CALLAZA_DM"] + " " + callaza_l_dr["DCardName"];
                    // Same "1899" test as for DatumZarad, applied to the acquisition date.
                    if(callaza_l_dr["U_CALLAZA_DOM"].ToString().IndexOf("1899") == -1)
                    {
                        callaza_l_drDataRow["DatObst"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_dr["U_CALLAZA_DOM"].ToString()).ToShortDateString();
                    }
                    callaza_l_drDataRow["VstCena"] = callaza_l_dr["U_CALLAZA_OCM"];
                    callaza_l_drDataRow["Mena"] = callaza_l_dr["Mena"];
                    // Looks up the text for the acquisition-method code in the @CALLAZA_MSOM
                    // table. Apostrophes in the code are doubled so the value stays inside its
                    // N'...' literal. This runs one query per asset row.
                    callaza_l_drDataRow["SposobObst"] = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_PSOP\" FROM \"@CALLAZA_MSOM\" WHERE \"U_CALLAZA_KSOM\"=N'" + callaza_l_dr["U_CALLAZA_SOM"].ToString().Replace("'", "''") + "'");
                    
                    // Same "1899" test, applied to the disposal date.
                    if(callaza_l_dr["U_CALLAZA_DVM"].ToString().IndexOf("1899") == -1)
                    {
                        callaza_l_drDataRow["DatVyrad"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_dr["U_CALLAZA_DVM"].ToString()).ToShortDateString();
                    }
                    callaza_l_drDataRow["PredajnaCena"] = callaza_l_dr["U_CALLAZA_PCM"];
                    // Same per-row lookup as SposobObst, but against @CALLAZA_MSVM for the
                    // disposal-method code.
                    callaza_l_drDataRow["SposobVyrad"] = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_PSVM\" FROM \"@CALLAZA_MSVM\" WHERE \"U_CALLAZA_KSVM\"=N'" + callaza_l_dr["U_CALLAZA_SVM"].ToString().Replace("'", "''") + "'");

                    // Counts the documents matched so far, so that ", " is written only between
                    // entries and never before the first.
                    int callaza_l_iPocetDokladov = 0;
                    string callaza_l_sCisDokl = "";
                    // When the document table is null, CisDoklObst stays unset. When it exists but
                    // nothing matches, the column gets an empty string.
                    if (callaza_a_dtDokladyObstarania != null)
                    {
                        // Select filters the in-memory document table on the current asset's
                        // U_CALLAZA_EM, with the value quoted as a string literal in the filter
                        // expression.
                        foreach (System.Data.DataRow callaza_l_drDoklad in callaza_a_dtDokladyObstarania.Select("U_CALLAZA_EM='" + callaza_l_dr["U_CALLAZA_EM"].ToString() + "'"))
                        {
                            if (callaza_l_iPocetDokladov > 0)
                            {
                                callaza_l_sCisDokl += ", ";
                            }
                            // The type and a space are written only when TypDokl is non-empty.
                            // Documents ("FA","12") and ("","7") give "FA 12, 7".
                            callaza_l_sCisDokl += callaza_l_drDoklad["TypDokl"].ToString() + (callaza_l_drDoklad["TypDokl"].ToString() == "" ? "" : " ") + callaza_l_drDoklad["CisDokl"].ToString();

                            callaza_l_iPocetDokladov++;
                        }

                        callaza_l_drDataRow["CisDoklObst"] = callaza_l_sCisDokl;
                    }
                    callaza_l_drDataRow["CisDoklVyrad"] = callaza_l_dr["U_CALLAZA_CDVM"];

                    // Language code from CALLAZA_Lang is stored on every row, so the report can
                    // read it from any row.
                    callaza_l_drDataRow["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng;
					callaza_l_drDataRow["Pobocka"] = callaza_l_dr["Pobocka"];

                    callaza_l_drDataRow["Umiestnenie"] = callaza_l_dr["U_CALLAZA_KUM"];
                    // " - " is added only when the person name is non-empty. "K1" with name "Name"
                    // gives "K1 - Name", and "K1" with an empty name gives "K1".
                    callaza_l_drDataRow["ZodpovednaOsoba"] = callaza_l_dr["U_CALLAZA_KOZ"] + (callaza_l_dr["ZodpovednaOsoba"].ToString() != "" ? " - " : "") + callaza_l_dr["ZodpovednaOsoba"];
                    callaza_l_drDataRow["Projekt"] = callaza_l_dr["U_CALLAZA_PRJ"];

                    // The row is added only after all columns are set. The next iteration's
                    // hashtable key reads this new row count.
                    callaza_a_dsMajetok.Tables["Majetok"].Rows.Add(callaza_l_drDataRow);
                    callaza_l_iCount ++;
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }


        #endregion


    }

    /// <summary>
    /// Class for Printing Special Reports
    /// </summary>
    public class CALLAZA_TlacSpracovanieUctOdpisov
    {

        #region "Variables"

        /// <summary>
        /// Business object passed in by the constructor. It supplies AddOn paths, query execution,
        /// admin info and decimal parsing.
        /// </summary>
        private CALLAZA_Bussiness callaza_i_clsBusiness;

        #endregion


        #region "Constructors"

        /// <summary>
		/// Class constructor
		/// </summary>
        public CALLAZA_TlacSpracovanieUctOdpisov(CALLAZA_Bussiness callaza_a_clsBusiness)
		{
            callaza_i_clsBusiness = callaza_a_clsBusiness;
        }


        #endregion


		#region "Properties"

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get { return callaza_i_clsBusiness; }
		}


		#endregion


        #region "Methods"


        /// <summary>
        /// Prints the depreciation-processing report. The three middle arguments are complete SQL
        /// statements run as given, for the summary, the item breakdown and the grand total. Period
        /// and currency are plain text copied into the header row.
        /// </summary>
        public void CALLAZA_m_TlacSpracovanieUctOdpisov(string callaza_a_sObdobie, string callaza_a_sSumarnyPrehlad,
                                                    string callaza_a_sRozpisPoloziek, string callaza_a_sCelkovySumar, string callaza_a_sMena)
        {
			string callaza_l_sRptFilePath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string callaza_l_sSavingDirectory = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;

			string callaza_l_sSchemaFile = "SpracovanieUctOdpisov" + callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			string callaza_l_sRptFile = "SpracovanieUctOdpisov" + callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;

			string callaza_l_sFullRptPath = String.Empty;
			string callaza_l_sFullSavingPath = String.Empty;

			// Same one-row company table as in the asset card. CALLAZA_m_FillDataSet reads it as
			// Rows[0].
			DataTable callaza_l_dtInfoOFirme = new DataTable();
            DataTable callaza_l_dtSumarnyPrehlad = null;
            DataTable callaza_l_dtRozpisPoloziek = null;
            DataTable callaza_l_dtCelkovySumar = null;

			System.Data.DataSet callaza_l_dsSml = null;
			try
			{
                #region Informácie o firme

                string callaza_l_sCompanyName = "";
                string callaza_l_sCompanyAddress = "";
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_l_sCompanyName);
                CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_l_sCompanyAddress);

                callaza_l_dtInfoOFirme.Columns.Add("CompnyName", typeof(String));
                callaza_l_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(String));
                System.Data.DataRow callaza_l_drInfoOFirme = callaza_l_dtInfoOFirme.NewRow();
                callaza_l_drInfoOFirme["CompnyName"] = callaza_l_sCompanyName;
                callaza_l_drInfoOFirme["CompnyAddr"] = callaza_l_sCompanyAddress;
                callaza_l_dtInfoOFirme.Rows.Add(callaza_l_drInfoOFirme);

                #endregion


                #region "Plnenie jednotlivých DataTables"

                // Executes the caller's SQL text directly. No placeholder substitution happens in
                // this class.
                callaza_l_dtSumarnyPrehlad = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_a_sSumarnyPrehlad);
                callaza_l_dtRozpisPoloziek = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_a_sRozpisPoloziek);
                callaza_l_dtCelkovySumar = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_a_sCelkovySumar);
                        
                #endregion

                callaza_l_dsSml = new DataSet();

                // The schema must define the tables "UctOdpisy", "SumarUctOdpisov" and
                // "RozpisPoloziek", along with the relations that SetParentRow uses in the fill
                // method.
                callaza_l_dsSml.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFile);
                // Constraints are switched off after the schema is loaded, so child rows can be
                // added before they are linked to the header row.
                callaza_l_dsSml.EnforceConstraints = false;

                // Needs all three query results to be non-null, because the fill method reads
                // Rows.Count on each one.
                CALLAZA_m_FillDataSet(callaza_l_dsSml, callaza_l_dtInfoOFirme, callaza_l_dtSumarnyPrehlad, callaza_l_dtRozpisPoloziek, callaza_l_dtCelkovySumar, callaza_a_sObdobie, callaza_a_sMena);

				callaza_l_sFullRptPath      = callaza_l_sRptFilePath + callaza_l_sRptFile;
				callaza_l_sFullSavingPath   = callaza_l_sSavingDirectory;

				CALLAZA_ReportPDF callaza_l_clsPDF = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
				callaza_l_clsPDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsSml, callaza_l_sFullRptPath, callaza_l_sFullSavingPath);
			}
			catch(Exception ex)
			{
                throw ex;
            }
            finally
            {
                // Disposes every created table and the DataSet, whether the report was produced or
                // an exception was rethrown.
                if (callaza_l_dtInfoOFirme != null) callaza_l_dtInfoOFirme.Dispose();
                if (callaza_l_dtSumarnyPrehlad != null) callaza_l_dtSumarnyPrehlad.Dispose();
                if (callaza_l_dtRozpisPoloziek != null) callaza_l_dtRozpisPoloziek.Dispose();
                if (callaza_l_dsSml != null) callaza_l_dsSml.Dispose();
                if (callaza_l_dtCelkovySumar != null) callaza_l_dtCelkovySumar.Dispose();
            }

        }


		/// <summary>
		/// Writes one header row into "UctOdpisy", then copies the summary and item rows into their
		/// child tables and links each one to that header. A child table whose query returned
		/// nothing gets one row of nulls instead.
		/// </summary>
		private void CALLAZA_m_FillDataSet(System.Data.DataSet callaza_a_dsSpracovanieUctOdpisov ,
                                        System.Data.DataTable callaza_a_dtInfoOFirme,
                                        System.Data.DataTable callaza_a_dtSumarnyPrehlad,
                                        System.Data.DataTable callaza_a_dtRozpisPoloziek,
                                        System.Data.DataTable callaza_a_dtCelkovySumar,
                                        string callaza_a_sObdobie, string callaza_a_sMena)
		{
			System.Data.DataRow callaza_l_drDataRow = null;
            int callaza_l_iCount = 0;

			try
			{
                #region "Doplnenie DataSet - navratecky"

                // This is the only row in "UctOdpisy". Every child row below is linked to it as
                // Rows[0].
                callaza_l_drDataRow = callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].NewRow();
                callaza_l_drDataRow["UctoJedn"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
                callaza_l_drDataRow["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");
                callaza_l_drDataRow["Obdobie"] = callaza_a_sObdobie;
                callaza_l_drDataRow["Mena"] = callaza_a_sMena;

                // When the total query returns no rows, CelkovaSuma is left unset. When it returns
                // a row with an empty CALLAZA_ESUM, the column is set to DBNull explicitly.
                if (callaza_a_dtCelkovySumar.Rows.Count > 0)
                {
                    if(callaza_a_dtCelkovySumar.Rows[0]["CALLAZA_ESUM"].ToString() != String.Empty)
                    {
                        // The text is converted by the business object's parser rather than a
                        // direct cast, so the format handling stays in one place.
                        callaza_l_drDataRow["CelkovaSuma"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_a_dtCelkovySumar.Rows[0]["CALLAZA_ESUM"].ToString());
                    }
                    else
                    {
                        callaza_l_drDataRow["CelkovaSuma"] = System.DBNull.Value;
                    }
                }

                callaza_l_drDataRow["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng;

                // Must be added before any child row calls SetParentRow, because those calls read
                // UctOdpisy.Rows[0].
                callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].Rows.Add(callaza_l_drDataRow);


                // Summary columns arrive under generic names S_Col01 to S_Col7 and are mapped to
                // report columns by name. S_Col5 is the amount.
                if (callaza_a_dtSumarnyPrehlad.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow callaza_l_dr in callaza_a_dtSumarnyPrehlad.Rows)
                    {
                        callaza_l_drDataRow = callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].NewRow();

                        callaza_l_drDataRow["MaDat"] = callaza_l_dr["S_Col01"];
                        callaza_l_drDataRow["Dal"] = callaza_l_dr["S_Col02"];
                        callaza_l_drDataRow["Trieda"] = callaza_l_dr["S_Col3"];
                        callaza_l_drDataRow["Popis"] = callaza_l_dr["S_Col4"];
                        callaza_l_drDataRow["Stredisko"] = callaza_l_dr["S_Col6"];
                                        
                        // An empty amount leaves Suma unset, and a non-empty one is parsed to a
                        // decimal.
                        if (callaza_l_dr["S_Col5"].ToString() != String.Empty)
                        {
                            callaza_l_drDataRow["Suma"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_dr["S_Col5"].ToString());
                        }
						callaza_l_drDataRow["Projekt"] = callaza_l_dr["S_Col7"];
                        callaza_l_drDataRow["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng;


                        callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].Rows.Add(callaza_l_drDataRow);
                        // Rows[callaza_l_iCount] is the row just added, because the table starts
                        // empty in the freshly loaded DataSet and the counter grows with each add.
                        // The single-argument SetParentRow needs a relation between "UctOdpisy"
                        // and this table in the schema.
                        callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].Rows[callaza_l_iCount].SetParentRow(callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].Rows[0]);

                        callaza_l_iCount++;
                    }
                }
                else
                {
                    // When the summary query returns nothing, one all-null row is added and linked
                    // to the header, so the table still holds a row under it. Only Jazyk is
                    // filled.
                    callaza_l_drDataRow = callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].NewRow();
                    callaza_l_drDataRow["MaDat"] = System.DBNull.Value;
                    callaza_l_drDataRow["Dal"] = System.DBNull.Value;
                    callaza_l_drDataRow["Trieda"] = System.DBNull.Value;
                    callaza_l_drDataRow["Popis"] = System.DBNull.Value;
                    callaza_l_drDataRow["Suma"] = System.DBNull.Value;
                    callaza_l_drDataRow["Stredisko"] = System.DBNull.Value;
                    callaza_l_drDataRow["Projekt"] = System.DBNull.Value;
                    callaza_l_drDataRow["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng;
                    callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].Rows.Add(callaza_l_drDataRow);
                    // callaza_l_iCount is still 0 on this path, so index 0 is the placeholder row.
                    callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].Rows[callaza_l_iCount].SetParentRow(callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].Rows[0]);
                    
                }

                // Reset because row indexes in "RozpisPoloziek" start again at 0. Without the
                // reset, the lookup below would address the wrong row or run past the end.
                callaza_l_iCount = 0;

                // Item columns come from S_Col14 to S_Col20, with S_Col16 not read. S_Col18 is the
                // depreciation amount.
                if (callaza_a_dtRozpisPoloziek.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow callaza_l_dr in callaza_a_dtRozpisPoloziek.Rows)
                    {
                        callaza_l_drDataRow = callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].NewRow();
                        
                        callaza_l_drDataRow["InvCislo"] = callaza_l_dr["S_Col14"];
                        callaza_l_drDataRow["Trieda"] = callaza_l_dr["S_Col15"];
                        callaza_l_drDataRow["NazovMaj"] = callaza_l_dr["S_Col17"];
                                        
                        // An empty amount leaves Odpis unset, and a non-empty one is parsed to a
                        // decimal.
                        if (callaza_l_dr["S_Col18"].ToString() != String.Empty)
                        {
                            callaza_l_drDataRow["Odpis"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_dr["S_Col18"].ToString());
                        }
                        callaza_l_drDataRow["Stredisko"] = callaza_l_dr["S_Col19"];
                        callaza_l_drDataRow["Projekt"] = callaza_l_dr["S_Col20"];
                        callaza_l_drDataRow["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng;


                        callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].Rows.Add(callaza_l_drDataRow);
                        // Same linking as the summary rows: the counter matches the index of the
                        // row just added, and the parent is the single header row.
                        callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].Rows[callaza_l_iCount].SetParentRow(callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].Rows[0]);

                        callaza_l_iCount++;
                    }
                }
                else
                {
                    // Placeholder row for an empty breakdown, with nulls in every column except
                    // Jazyk, linked to the header at index 0.
                    callaza_l_drDataRow = callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].NewRow();
                    callaza_l_drDataRow["InvCislo"] = System.DBNull.Value;
                    callaza_l_drDataRow["Trieda"] = System.DBNull.Value;
                    callaza_l_drDataRow["NazovMaj"] = System.DBNull.Value;
                    callaza_l_drDataRow["Odpis"] = System.DBNull.Value;
                    callaza_l_drDataRow["Stredisko"] = System.DBNull.Value;
                    callaza_l_drDataRow["Projekt"] = System.DBNull.Value;
                    callaza_l_drDataRow["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng;
                    callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].Rows.Add(callaza_l_drDataRow);
                    callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].Rows[callaza_l_iCount].SetParentRow(callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].Rows[0]);
                }

                #endregion

            }
            catch(Exception ex)
            {
                throw ex;
            }
        }


        #endregion
    }
}
