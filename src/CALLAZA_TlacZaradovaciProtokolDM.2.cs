/*
 * Builds a PDF protocol for one asset from the "ZaradovaciProtokolDM" schema and report template.
 * The public method fills section 1 and section 2 of the "CALLAZA_TZP" SQL source with the asset
 * identifier, runs them, and reads the company name and address. CALLAZA_m_FillDataSet turns these
 * into one header row, one asset row under it, and the section 1 rows under the asset. When the
 * asset kind is "P", the DataSet is renamed "PM" before CALLAZA_ReportPDF writes the file. A
 * finally block disposes all tables and the DataSet.
 */
using System;
using System.Data;
using CrystalDecisions.CrystalReports.Engine;
using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Holds the business object and the asset kind of the current call. Tables are created and
    /// disposed within each call.
    /// </summary>
    public class CALLAZA_TlacZaradovaciProtokolDM
    {
        private CALLAZA_Bussiness callaza_i_clsBusiness;
        /// <summary>
        /// Set at the start of each call and read only later in that same call, so a value left
        /// from an earlier call is never used.
        /// </summary>
        private string callaza_i_sDruhMajetku = "";

        public CALLAZA_TlacZaradovaciProtokolDM(CALLAZA_Bussiness callaza_a_clsBusiness)
        {
            callaza_i_clsBusiness = callaza_a_clsBusiness;

        }//CALLAZA_TlacZaradovaciProtokolDM

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsBusiness; }
        }

        /// <summary>
        /// Produces the PDF for one asset; an empty identifier skips all work and produces no file.
        /// callaza_a_sDruhMajetku affects only the DataSet name. Exceptions reach the caller after
        /// the finally block has disposed what was created.
        /// </summary>
        public void CALLAZA_m_TlacZaradovaciProtokolDM(string callaza_a_sIdentifierDM, string callaza_a_sDruhMajetku)
        {
            callaza_i_sDruhMajetku = callaza_a_sDruhMajetku;

            string callaza_l_sReportPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
            string callaza_l_sTargetDirectory = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
            string callaza_l_sSchemaFileName = "ZaradovaciProtokolDM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
            string callaza_l_sReportFileName = "ZaradovaciProtokolDM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
            string callaza_l_sSqlSelectFileName = "CALLAZA_TZP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;
            string callaza_l_sReportFile = string.Empty;
            string callaza_l_sTargetFile = string.Empty;

            DataTable callaza_l_dtMajetok = null;
            DataTable callaza_l_dtInfoOFirme = new DataTable();
            DataTable callaza_l_dtUctovnePripady = null;
            DataSet callaza_l_dsProhibitionForService = null;

            try
            {
                if (callaza_a_sIdentifierDM != string.Empty)
                {
                    string callaza_l_sSqlUctovnePripady = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlSelectFileName, 1);
                    // These templates use a single placeholder name, and Replace fills every
                    // occurrence of it with the escaped identifier.
                    callaza_l_sSqlUctovnePripady = callaza_l_sSqlUctovnePripady.Replace("callaza_parameter", CALLAZA_m_EscapeSqlString(callaza_a_sIdentifierDM));

                    //sa si nacita majetok+preddefinovane info o majetku
                    string callaza_l_sSqlMajetok = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sSqlSelectFileName, 2);
                    callaza_l_sSqlMajetok = callaza_l_sSqlMajetok.Replace("callaza_parameter", CALLAZA_m_EscapeSqlString(callaza_a_sIdentifierDM));
                    // Only the first row is used later, so the asset query must return a row or
                    // the fill step fails with an index error.
                    callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSqlMajetok);

                    //info o firme
                    string callaza_l_sCompnyName = "";
                    string callaza_l_sCompnyAddr = "";
                    // Both values come back through the ref arguments and stay "" if the call
                    // leaves them unchanged.
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_l_sCompnyName);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_l_sCompnyAddr);
                    callaza_l_dtInfoOFirme.Columns.Add("CompnyName", typeof(String));
                    callaza_l_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(String));
                    DataRow callaza_l_drInfoOFirmy = callaza_l_dtInfoOFirme.NewRow();
                    callaza_l_drInfoOFirmy["CompnyName"] = callaza_l_sCompnyName;
                    callaza_l_drInfoOFirmy["CompnyAddr"] = callaza_l_sCompnyAddr;
                    callaza_l_dtInfoOFirme.Rows.Add(callaza_l_drInfoOFirmy);

                    // The section 1 rows become children of the asset row. An empty result yields
                    // a single placeholder row instead.
                    callaza_l_dtUctovnePripady = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSqlUctovnePripady);

                    callaza_l_dsProhibitionForService = new DataSet();
                    // The schema supplies the "ZaradProtDM", "Majetok" and "UctoPripady" tables
                    // used by name in CALLAZA_m_FillDataSet. Constraint checking is then turned
                    // off so rows can be linked one at a time.
                    callaza_l_dsProhibitionForService.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFileName);
                    callaza_l_dsProhibitionForService.EnforceConstraints = false;


                    CALLAZA_m_FillDataSet(callaza_l_dsProhibitionForService, callaza_l_dtMajetok, callaza_l_dtInfoOFirme, callaza_l_dtUctovnePripady);

                    // Only the DataSet name changes for "P". The comparison is exact, so "p" or
                    // any other kind keeps the name from the schema.
                    if (callaza_i_sDruhMajetku == "P")
                        callaza_l_dsProhibitionForService.DataSetName = "PM";

                    callaza_l_sReportFile = callaza_l_sReportPath + callaza_l_sReportFileName;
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
                if (callaza_l_dtMajetok != null)
                    callaza_l_dtMajetok.Dispose();

                if (callaza_l_dtInfoOFirme != null)
                    callaza_l_dtInfoOFirme.Dispose();

                if (callaza_l_dtUctovnePripady != null)
                    callaza_l_dtUctovnePripady.Dispose();

                if (callaza_l_dsProhibitionForService != null)
                    callaza_l_dsProhibitionForService.Dispose();
            }

        }//CALLAZA_m_TlacZaradovaciProtokolDM

        /// <summary>
        /// Fills the header row, then the asset row linked to it, then the UctoPripady rows linked
        /// to the asset. Parents must be added first because links look up rows by index in freshly
        /// emptied tables.
        /// </summary>
        private void CALLAZA_m_FillDataSet(DataSet callaza_a_dsMajetok, DataTable callaza_a_dtMajetok, DataTable callaza_a_dtInfoOFirme, DataTable callaza_a_dtUctovnePripady)
        {
            DataRow callaza_l_drFillDataRow = null;

            try
            {
                //hlavicka
                callaza_l_drFillDataRow = callaza_a_dsMajetok.Tables["ZaradProtDM"].NewRow();
                callaza_l_drFillDataRow["UctoJedn"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
                // Carriage returns become ", ", so "Street 1\rCity" prints as "Street 1, City".
                callaza_l_drFillDataRow["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");
                callaza_a_dsMajetok.Tables["ZaradProtDM"].Rows.Add(callaza_l_drFillDataRow);

                //main
                callaza_l_drFillDataRow = callaza_a_dsMajetok.Tables["Majetok"].NewRow();
                // "100" and "2" give "100 - 2"; an empty or null second number gives just "100".
                callaza_l_drFillDataRow["InvCislo"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IC"] + (callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IIC"].ToString() != "" ? " - " + callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IIC"].ToString() : "");
                callaza_l_drFillDataRow["Nazov"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_NM"];
                // Text containing "1899" leaves DatumZarad null; other text is parsed into a short
                // date.
                if (callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DZM"].ToString().IndexOf("1899") == -1)
                    callaza_l_drFillDataRow["DatumZarad"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DZM"].ToString()).ToShortDateString();
                callaza_l_drFillDataRow["Odpis"] = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_POM\" FROM \"@CALLAZA_MOM\" WHERE \"U_CALLAZA_KOM\"=N'" + callaza_a_dtMajetok.Rows[0]["U_CALLAZA_OM"].ToString().Replace("'", "''") + "'");
                callaza_l_drFillDataRow["Trieda"] = callaza_a_dtMajetok.Rows[0]["Trieda"];
                // This asset query returns these columns as "OS", "POS" and "KPOS", without the
                // U_CALLAZA_ prefix.
                callaza_l_drFillDataRow["Skupina"] = callaza_a_dtMajetok.Rows[0]["OS"];
                callaza_l_drFillDataRow["CZZDP30a"] = callaza_a_dtMajetok.Rows[0]["CZZDP30a"];
                callaza_l_drFillDataRow["Polozka"] = callaza_a_dtMajetok.Rows[0]["POS"];
                callaza_l_drFillDataRow["KP"] = callaza_a_dtMajetok.Rows[0]["KPOS"];
                callaza_l_drFillDataRow["VyrCislo"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VCM"];
                callaza_l_drFillDataRow["Vyrobca"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VM"] + " " + callaza_a_dtMajetok.Rows[0]["VCardName"];
                callaza_l_drFillDataRow["RokVyroby"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_RVM"];
                callaza_l_drFillDataRow["Dodavatel"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DM"] + " " + callaza_a_dtMajetok.Rows[0]["DCardName"];
                callaza_l_drFillDataRow["VstCenaDanova"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VCMD"];
                callaza_l_drFillDataRow["VstCena"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_OCM"];
                callaza_l_drFillDataRow["Mena"] = callaza_a_dtMajetok.Rows[0]["Mena"];
                callaza_l_drFillDataRow["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
                callaza_a_dsMajetok.Tables["Majetok"].Rows.Add(callaza_l_drFillDataRow);
                // The asset row is Rows[0] because the table started empty, and it hangs under the
                // only header row.
                callaza_a_dsMajetok.Tables["Majetok"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["ZaradProtDM"].Rows[0]);

                //**uctovne pripady
                if (callaza_a_dtUctovnePripady.Rows.Count > 0)
                {
                    // Matches the index of the row just added, because UctoPripady starts empty
                    // and each iteration adds exactly one row.
                    int callaza_l_iRiadok = 0;
                    foreach (DataRow callaza_l_drUctPripady in callaza_a_dtUctovnePripady.Rows)
                    {
                        callaza_l_drFillDataRow = callaza_a_dsMajetok.Tables["UctoPripady"].NewRow();

                        callaza_l_drFillDataRow["Typ"] = callaza_l_drUctPripady["U_CALLAZA_PPOH"];
                        if (callaza_l_drUctPripady["U_CALLAZA_DPOH"].ToString().IndexOf("1899") == -1)
                            callaza_l_drFillDataRow["Datum"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_drUctPripady["U_CALLAZA_DPOH"].ToString()).ToShortDateString();
                        // "FA" and "123" give "FA 123"; an empty type gives "123" with no leading
                        // space.
                        callaza_l_drFillDataRow["CisDokl"] = callaza_l_drUctPripady["TypDokl"] + (callaza_l_drUctPripady["TypDokl"].ToString() == "" ? "" : " ") + callaza_l_drUctPripady["CisDokl"].ToString();
                        callaza_l_drFillDataRow["Text"] = callaza_l_drUctPripady["U_CALLAZA_POO"];
                        // Parsed only when non-empty, so an empty source cell leaves Suma null.
                        if (callaza_l_drUctPripady["U_CALLAZA_SUMA"].ToString() != string.Empty)
                            callaza_l_drFillDataRow["Suma"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_drUctPripady["U_CALLAZA_SUMA"].ToString());
                        callaza_l_drFillDataRow["Mena"] = callaza_l_drUctPripady["Mena"];
                        callaza_l_drFillDataRow["Sposob"] = callaza_l_drUctPripady["U_CALLAZA_PSP"];

                        callaza_a_dsMajetok.Tables["UctoPripady"].Rows.Add(callaza_l_drFillDataRow);
                        callaza_a_dsMajetok.Tables["UctoPripady"].Rows[callaza_l_iRiadok].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[0]);
                        callaza_l_iRiadok++;
                    }
                }
                else
                {
                    // Adds a placeholder row with its columns set to null, linked to the asset.
                    // Mena is not assigned and keeps its default.
                    callaza_l_drFillDataRow = callaza_a_dsMajetok.Tables["UctoPripady"].NewRow();
                    callaza_l_drFillDataRow["Typ"] = DBNull.Value;
                    callaza_l_drFillDataRow["Datum"] = DBNull.Value;
                    callaza_l_drFillDataRow["CisDokl"] = DBNull.Value;
                    callaza_l_drFillDataRow["Text"] = DBNull.Value;
                    callaza_l_drFillDataRow["Suma"] = DBNull.Value;
                    callaza_l_drFillDataRow["Sposob"] = DBNull.Value;

                    callaza_a_dsMajetok.Tables["UctoPripady"].Rows.Add(callaza_l_drFillDataRow);
                    callaza_a_dsMajetok.Tables["UctoPripady"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[0]);
                }
            }//try
            catch (Exception ex)
            {
                throw ex;
            }
        }//CALLAZA_m_FillDataSet

        private static string CALLAZA_m_EscapeSqlString(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }
    }
}
