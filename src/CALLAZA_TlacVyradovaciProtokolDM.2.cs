/*
 * Builds a disposal protocol PDF for one asset. The public method loads SQL templates by section
 * number from the "CALLAZA_TVP" source file and fills in the asset identifier and an optional
 * movement id. It then reads the asset row, the disposal rows, and the company name and address.
 * CALLAZA_m_FillDataSet copies these into a DataSet whose tables come from the
 * "VyradovaciProtokolDM" schema file: one header row, one asset row under it, and the disposal
 * rows under the asset. It also runs further one-value queries for the price columns.
 * CALLAZA_ReportPDF receives the filled DataSet and the report path, and a finally block disposes
 * every local table and the DataSet.
 */
using System;
using System.Data;
using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Holds only the business object passed in. Each call to the public method builds and disposes
    /// its own tables, so nothing carries over between calls.
    /// </summary>
    public class CALLAZA_TlacVyradovaciProtokolDM
    {
        /// <summary>
        /// Supplies the path settings, the SQL templates, query execution and the parsing helpers
        /// used by every step here.
        /// </summary>
        private CALLAZA_Bussiness callaza_i_clsBusiness;

        public CALLAZA_TlacVyradovaciProtokolDM(CALLAZA_Bussiness callaza_a_clsBusiness)
        {
            callaza_i_clsBusiness = callaza_a_clsBusiness;

        }//CALLAZA_TlacVyradovaciProtokolDM

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsBusiness; }
        }

        /// <summary>
        /// Produces the PDF for the asset given by callaza_a_sIdentifierDM. When
        /// callaza_a_sIDPohybu is not empty, it selects the movement-specific part of the disposal
        /// query. An empty identifier skips all work and produces no file. Exceptions from any step
        /// reach the caller after the finally block has disposed what was created.
        /// </summary>
        public void CALLAZA_m_TlacVyradovaciProtokolDM(string callaza_a_sIdentifierDM,string callaza_a_sIDPohybu)
        {
            // Takes the report template directory and the output directory from the add-on
            // settings. The file names below append the configured extensions to fixed base names.
            string callaza_l_sReportPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
            string callaza_l_sTargetDirectory = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
            string callaza_l_sSchemaFileName = "VyradovaciProtokolDM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
            string callaza_l_sReportFileName = "VyradovaciProtokolDM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
            // The disposal query (section 1) and the asset query (section 8) both come from this
            // one source file, and CALLAZA_m_FillDataSet reads sections 2 to 7 from it as well.
            string callaza_l_sSqlSelectFileName = "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;
            string callaza_l_sReportFile = string.Empty;
            string callaza_l_sTargetFile = string.Empty;

            DataTable callaza_l_dtMajetok=null;
            // Created up front, unlike the other tables, so it is still non-null in the finally
            // block when the identifier is empty.
            DataTable callaza_l_dtInfoOFirme = new DataTable();
            DataTable callaza_l_dtVyradenie=null;
            DataSet callaza_l_dsProhibitionForService = null;

            try
            {
                if (callaza_a_sIdentifierDM != string.Empty)
                {
                    string callaza_l_sSqlVyradenie = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlSelectFileName, 1);
                    // Replace substitutes every occurrence, so "callaza_parameter1" is replaced
                    // before any shorter placeholder that shares its prefix could swallow it.
                    // Values are quote-doubled because they are pasted into the SQL text.
                    callaza_l_sSqlVyradenie = callaza_l_sSqlVyradenie.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlString(callaza_a_sIdentifierDM));

                    // The two placeholders choose between two alternatives in the template. The
                    // one replaced by "--" turns the rest of its line into an SQL comment, and the
                    // one replaced by "" stays active. With no movement id, the parameter21 part
                    // is kept; with an id, the parameter22 part is kept and parameter23 receives
                    // that id.
                    if (callaza_a_sIDPohybu == "")
                    {
                        callaza_l_sSqlVyradenie = callaza_l_sSqlVyradenie.Replace("callaza_parameter21", "");
                        callaza_l_sSqlVyradenie = callaza_l_sSqlVyradenie.Replace("callaza_parameter22", "--");
                    }
                    else
                    {
                        callaza_l_sSqlVyradenie = callaza_l_sSqlVyradenie.Replace("callaza_parameter21", "--");
                        callaza_l_sSqlVyradenie = callaza_l_sSqlVyradenie.Replace("callaza_parameter22", "");
                        callaza_l_sSqlVyradenie = callaza_l_sSqlVyradenie.Replace("callaza_parameter23", CALLAZA_m_EscapeSqlString(callaza_a_sIDPohybu));
                    }

                    //sa si nacita majetok+preddefinovane info o majetku
                    string callaza_l_sSqlMajetok = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlSelectFileName, 8);
                    callaza_l_sSqlMajetok = callaza_l_sSqlMajetok.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlString(callaza_a_sIdentifierDM));
                    // The movement id is inserted even when it is empty, so with no movement the
                    // parameter2 placeholder simply becomes an empty string in the asset query.
                    callaza_l_sSqlMajetok = callaza_l_sSqlMajetok.Replace("callaza_parameter2", CALLAZA_m_EscapeSqlString(callaza_a_sIDPohybu));
                    // Only the first row of this result is read later, so the query must return at
                    // least one row or CALLAZA_m_FillDataSet fails with an index error.
                    callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSqlMajetok);

                    //info o firme
                    string callaza_l_sCompnyName = "";
                    string callaza_l_sCompnyAddr = "";
                    // Both values come back through the ref arguments. Each starts as an empty
                    // string, so the header gets "" for any value the call leaves unchanged.
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_l_sCompnyName);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_l_sCompnyAddr);
                    // Builds a one-row table holding the two header values, which
                    // CALLAZA_m_FillDataSet reads back as Rows[0].
                    callaza_l_dtInfoOFirme.Columns.Add("CompnyName", typeof(String));
                    callaza_l_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(String));
                    DataRow callaza_l_drInfoOFirmy = callaza_l_dtInfoOFirme.NewRow();
                    callaza_l_drInfoOFirmy["CompnyName"] = callaza_l_sCompnyName;
                    callaza_l_drInfoOFirmy["CompnyAddr"] = callaza_l_sCompnyAddr;
                    callaza_l_dtInfoOFirme.Rows.Add(callaza_l_drInfoOFirmy);

                    // The text of this query was completed at the start; its rows, possibly none,
                    // become the child rows of the asset.
                    callaza_l_dtVyradenie = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSqlVyradenie);

                    callaza_l_dsProhibitionForService = new DataSet();
                    // The schema file supplies the empty tables "VyradProtDM", "Majetok" and
                    // "Vyradenie" with their columns. CALLAZA_m_FillDataSet addresses them by
                    // these names and links rows with SetParentRow, which needs a relation between
                    // each parent and child table.
                    callaza_l_dsProhibitionForService.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFileName);
                    // With constraint checking off, rows can be added and linked one at a time
                    // without the DataSet checking each intermediate state against the schema's
                    // keys and relations.
                    callaza_l_dsProhibitionForService.EnforceConstraints = false;


                    CALLAZA_m_FillDataSet(callaza_l_dsProhibitionForService, callaza_l_dtMajetok, callaza_l_dtInfoOFirme, callaza_l_dtVyradenie, callaza_a_sIdentifierDM);

                    callaza_l_sReportFile = callaza_l_sReportPath + callaza_l_sReportFileName;
                    // Only the directory is passed on; CALLAZA_ReportPDF decides the output file
                    // name inside it.
                    callaza_l_sTargetFile = callaza_l_sTargetDirectory;

                    CALLAZA_ReportPDF callaza_l_clsReportPDF = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
                    callaza_l_clsReportPDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsProhibitionForService, callaza_l_sReportFile, callaza_l_sTargetFile);
                }
            }//try
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure. Locals that are still null, because an earlier
                // step threw or the identifier was empty, are skipped.
                if (callaza_l_dtMajetok != null)
                    callaza_l_dtMajetok.Dispose();

                if (callaza_l_dtInfoOFirme != null)
                    callaza_l_dtInfoOFirme.Dispose();

                if (callaza_l_dtVyradenie != null)
                    callaza_l_dtVyradenie.Dispose();

                if (callaza_l_dsProhibitionForService != null)
                    callaza_l_dsProhibitionForService.Dispose();
            }

        }//CALLAZA_m_TlacVyradovaciProtokolDM

        /// <summary>
        /// Copies the loaded data into the schema-based DataSet in a fixed order: the header row,
        /// then the asset row linked to it, then the disposal rows linked to the asset. Each parent
        /// must already be in its table before a child is linked, because the links look up rows by
        /// index.
        /// </summary>
        private void CALLAZA_m_FillDataSet(DataSet callaza_a_dsMajetok, DataTable callaza_a_dtMajetok, DataTable callaza_a_dtInfoOFirme, DataTable callaza_a_dtVyradenie,string callaza_a_sIdentifierDM)
        {
            DataRow callaza_l_drFillDataRow=null;

            try
            {
                //hlavicka
                callaza_l_drFillDataRow = callaza_a_dsMajetok.Tables["VyradProtDM"].NewRow();
                callaza_l_drFillDataRow["UctoJedn"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
                // Carriage returns in a multi-line address become separators, so "Street 1\rCity"
                // gives "Street 1, City".
                callaza_l_drFillDataRow["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");
                callaza_a_dsMajetok.Tables["VyradProtDM"].Rows.Add(callaza_l_drFillDataRow);

                //main
                callaza_l_drFillDataRow = callaza_a_dsMajetok.Tables["Majetok"].NewRow();
                // The second inventory number is appended only when present. "100" and "2" give
                // "100 - 2"; "100" with an empty or null value gives "100", because a null cell
                // turns into "" through ToString.
                callaza_l_drFillDataRow["InvCislo"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IC"] + (callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IIC"].ToString() != "" ? " - " + callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IIC"].ToString() : "");
                callaza_l_drFillDataRow["Nazov"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_NM"];
                // If the date text contains "1899", DatumZarad is left null. Any other text is
                // parsed and formatted as a short date in the current culture.
                if (callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DZM"].ToString().IndexOf("1899") == -1)
                    callaza_l_drFillDataRow["DatumZarad"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DZM"].ToString()).ToShortDateString();
                // Fills Odpis with the first U_CALLAZA_POM value from "@CALLAZA_MOM" whose
                // U_CALLAZA_KOM equals this asset's U_CALLAZA_OM. Single quotes in the key are
                // doubled because it is pasted inside the N'...' literal.
                callaza_l_drFillDataRow["Odpis"] = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_POM\" FROM \"@CALLAZA_MOM\" WHERE \"U_CALLAZA_KOM\"=N'" + callaza_a_dtMajetok.Rows[0]["U_CALLAZA_OM"].ToString().Replace("'", "''") + "'");
                callaza_l_drFillDataRow["Trieda"] = callaza_a_dtMajetok.Rows[0]["Trieda"];
                callaza_l_drFillDataRow["Skupina"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_OS"];
                callaza_l_drFillDataRow["CZZDP30a"] = callaza_a_dtMajetok.Rows[0]["CZZDP30a"];
                callaza_l_drFillDataRow["Polozka"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_POS"];
                callaza_l_drFillDataRow["KP"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_KPOS"];
                callaza_l_drFillDataRow["VyrCislo"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VCM"];
                // Joins code and name with a space: "V01" and "Name" give "V01 Name", and two
                // empty values leave a single space. Dodavatel is built the same way.
                callaza_l_drFillDataRow["Vyrobca"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VM"] + " " + callaza_a_dtMajetok.Rows[0]["VCardName"];
                callaza_l_drFillDataRow["RokVyroby"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_RVM"];
                callaza_l_drFillDataRow["Dodavatel"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DM"] + " " + callaza_a_dtMajetok.Rows[0]["DCardName"];
                callaza_l_drFillDataRow["VstCenaDanova"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VCMD"];
                callaza_l_drFillDataRow["VstCena"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_OCM"];
                callaza_l_drFillDataRow["Mena"] = callaza_a_dtMajetok.Rows[0]["Mena"];
                callaza_l_drFillDataRow["TypVyradenia"] = callaza_a_dtMajetok.Rows[0]["TypVyradenia"];
                // Sections 2 to 7 of the source file each return one value for this asset. Every
                // "callaza_parameter" occurrence in each template is replaced by the identifier.
                // An empty result leaves the target column null instead of being parsed. Section 7
                // fills ZostHodUctovna and section 6 fills ZostHodDanova.
                string callaza_l_sObstaravaciaCena = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 2);
                callaza_l_sObstaravaciaCena = callaza_l_sObstaravaciaCena.Replace("callaza_parameter", CALLAZA_m_EscapeSqlString(callaza_a_sIdentifierDM));
                callaza_l_sObstaravaciaCena = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sObstaravaciaCena);
                if (callaza_l_sObstaravaciaCena != string.Empty)
                    callaza_l_drFillDataRow["ObstaravaciaCena"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sObstaravaciaCena);


                string callaza_l_sTechnickeZhodnotenie = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 3);
                callaza_l_sTechnickeZhodnotenie = callaza_l_sTechnickeZhodnotenie.Replace("callaza_parameter", CALLAZA_m_EscapeSqlString(callaza_a_sIdentifierDM));
                callaza_l_sTechnickeZhodnotenie = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sTechnickeZhodnotenie);
                if (callaza_l_sTechnickeZhodnotenie != string.Empty)
                    callaza_l_drFillDataRow["TechnickeZhodnotenie"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sTechnickeZhodnotenie);

                string callaza_l_sZvysenaCena = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 4);
                callaza_l_sZvysenaCena = callaza_l_sZvysenaCena.Replace("callaza_parameter", CALLAZA_m_EscapeSqlString(callaza_a_sIdentifierDM));
                callaza_l_sZvysenaCena = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sZvysenaCena);
                if (callaza_l_sZvysenaCena != string.Empty)
                    callaza_l_drFillDataRow["ZvysenaCena"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sZvysenaCena);

                string callaza_l_sZnizenaCena = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 5);
                callaza_l_sZnizenaCena = callaza_l_sZnizenaCena.Replace("callaza_parameter", CALLAZA_m_EscapeSqlString(callaza_a_sIdentifierDM));
                callaza_l_sZnizenaCena = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sZnizenaCena);
                if (callaza_l_sZnizenaCena != string.Empty)
                    callaza_l_drFillDataRow["ZnizenaCena"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sZnizenaCena);

                string callaza_l_sZostHodUctovna = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 7);
                callaza_l_sZostHodUctovna = callaza_l_sZostHodUctovna.Replace("callaza_parameter", CALLAZA_m_EscapeSqlString(callaza_a_sIdentifierDM));
                callaza_l_sZostHodUctovna = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sZostHodUctovna);
                if (callaza_l_sZostHodUctovna != string.Empty)
                    callaza_l_drFillDataRow["ZostHodUctovna"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sZostHodUctovna);

                string callaza_l_sZostHodDanova = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 6);
                callaza_l_sZostHodDanova = callaza_l_sZostHodDanova.Replace("callaza_parameter", CALLAZA_m_EscapeSqlString(callaza_a_sIdentifierDM));
                callaza_l_sZostHodDanova = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sZostHodDanova);
                if (callaza_l_sZostHodDanova != string.Empty)
                    callaza_l_drFillDataRow["ZostHodDanova"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sZostHodDanova);

                // Takes the language code from the static CALLAZA_Lang setting, so the asset row
                // carries it.
                callaza_l_drFillDataRow["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;

                // The tables read from the schema start empty, so the row added here is Rows[0],
                // and it is linked to the single header row.
                callaza_a_dsMajetok.Tables["Majetok"].Rows.Add(callaza_l_drFillDataRow);
                callaza_a_dsMajetok.Tables["Majetok"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["VyradProtDM"].Rows[0]);

                //**vyradenie
                if (callaza_a_dtVyradenie.Rows.Count > 0)
                {
                    // Counts the rows added so far. Because the table starts empty,
                    // Rows[callaza_l_iRiadok] is always the row just added.
                    int callaza_l_iRiadok = 0;
                    foreach (DataRow callaza_l_drVyradenie in callaza_a_dtVyradenie.Rows)
                    {
                        callaza_l_drFillDataRow = callaza_a_dsMajetok.Tables["Vyradenie"].NewRow();

                        callaza_l_drFillDataRow["Typ"] = callaza_l_drVyradenie["U_CALLAZA_PSP"];
                        // Same "1899" rule as the asset date: such a movement date leaves Datum
                        // null.
                        if (callaza_l_drVyradenie["U_CALLAZA_DPOH"].ToString().IndexOf("1899") == -1)
                            callaza_l_drFillDataRow["Datum"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_drVyradenie["U_CALLAZA_DPOH"].ToString()).ToShortDateString();
                        // Joins document type and number with a space only when a type exists:
                        // "FA" and "123" give "FA 123", and an empty type gives "123".
                        callaza_l_drFillDataRow["CisDokl"] = callaza_l_drVyradenie["TypDokl"] + (callaza_l_drVyradenie["TypDokl"].ToString() == "" ? "" : " ") + callaza_l_drVyradenie["CisDokl"].ToString();

                        // Each amount column is parsed only when its text is non-empty, so an
                        // empty or null source cell leaves the target null.
                        if (callaza_l_drVyradenie["U_CALLAZA_SUMA"].ToString() != string.Empty)
                            callaza_l_drFillDataRow["Suma"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_drVyradenie["U_CALLAZA_SUMA"].ToString());
                        callaza_l_drFillDataRow["Mena"] = callaza_l_drVyradenie["Mena"];
                        callaza_l_drFillDataRow["Poznamka"] = callaza_l_drVyradenie["U_CALLAZA_POZN"];
                        if (callaza_l_drVyradenie["PredajnaCena"].ToString() != string.Empty)
                            callaza_l_drFillDataRow["PredajnaCena"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_drVyradenie["PredajnaCena"].ToString());
                        if (callaza_l_drVyradenie["OdpisZostCeny"].ToString() != string.Empty)
                            callaza_l_drFillDataRow["OdpisZostCeny"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_drVyradenie["OdpisZostCeny"].ToString());
                        if (callaza_l_drVyradenie["SumaZostCenyD"].ToString() != string.Empty)
                            callaza_l_drFillDataRow["SumaZostCenyD"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_drVyradenie["SumaZostCenyD"].ToString());
                        // These columns are copied as they are, without parsing.
                        callaza_l_drFillDataRow["U_CALLAZA_PPOH"] = callaza_l_drVyradenie["U_CALLAZA_PPOH"];
                        callaza_l_drFillDataRow["VyrMD"] = callaza_l_drVyradenie["VyrMD"];
                        callaza_l_drFillDataRow["VyrDAL"] = callaza_l_drVyradenie["VyrDAL"];
                        callaza_l_drFillDataRow["ZcMD"] = callaza_l_drVyradenie["ZcMD"];
                        callaza_l_drFillDataRow["ZcDAL"] = callaza_l_drVyradenie["ZcDAL"];

                        callaza_a_dsMajetok.Tables["Vyradenie"].Rows.Add(callaza_l_drFillDataRow);
                        callaza_a_dsMajetok.Tables["Vyradenie"].Rows[callaza_l_iRiadok].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[0]);
                        callaza_l_iRiadok++;
                    }
                }
                else
                {
                    // Adds a placeholder row with the main columns set to null, linked to the
                    // asset like a real disposal row.
                    callaza_l_drFillDataRow = callaza_a_dsMajetok.Tables["Vyradenie"].NewRow();
                    callaza_l_drFillDataRow["Typ"] = DBNull.Value;
                    callaza_l_drFillDataRow["Datum"] = DBNull.Value;
                    callaza_l_drFillDataRow["CisDokl"] = DBNull.Value;
                    callaza_l_drFillDataRow["Suma"] = DBNull.Value;

                    callaza_a_dsMajetok.Tables["Vyradenie"].Rows.Add(callaza_l_drFillDataRow);
                    callaza_a_dsMajetok.Tables["Vyradenie"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[0]);
                }
            }//try
            catch (Exception ex)
            {
                throw ex;
            }
        }//CALLAZA_m_FillDataSet

        /// <summary>
        /// Doubles single quotes for values pasted inside SQL string literals, so "O'Neil" becomes
        /// "O''Neil". Null is returned as null, and String.Replace with a null replacement then
        /// removes the placeholder instead of filling it.
        /// </summary>
        private static string CALLAZA_m_EscapeSqlString(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }

    }
}
