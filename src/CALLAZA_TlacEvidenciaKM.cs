/*
 * Builds and saves a PDF report of asset records for chosen filters. It calls a stored procedure
 * with the filter values, and adds a one-row table holding the company header and address. It
 * loads an XML schema into a DataSet and fills its header, detail and totals tables. It then hands
 * the DataSet to the PDF writer. The fill step must run after the schema is read and the header
 * row added, because each detail and totals row is linked to that single header row.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_TlacEvidenciaKM
    {
        /// <summary>
        /// Keeps the business object; every later step reaches the add-on, the SBO company, admin
        /// info and parse helpers through it.
        /// </summary>
        public CALLAZA_TlacEvidenciaKM(
          CALLAZA_Bussiness callaza_a_clsBusiness)
        {
            this.callaza_i_clsBusiness = callaza_a_clsBusiness;
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness => this.callaza_i_clsBusiness;

        /// <summary>
        /// These totals are instance fields that are reset at the start of each fill and then
        /// added to, so each run starts from zero.
        /// </summary>
        decimal callaza_i_dSumaAktivnehoMajetku;
        decimal callaza_i_dSumaVyradenehoMajetku;
        /// <summary>
        /// Runs the report end to end. If the procedure reports an error, the text is shown in a
        /// message box and no PDF is made. Otherwise the result is filled into the schema DataSet
        /// and rendered with the report file from the Rpt directory.
        /// </summary>
        public void CALLAZA_m_TlacEvidenciaKM(
          string callaza_a_sDatumOd,
          string callaza_a_sDatumDo,
          string callaza_a_sStredisko,
          string callaza_a_sProjekt,
          string callaza_a_sUmiestnenie,
          string callaza_a_sZodpOsoba,
          string callaza_a_sDruhMajetku,
          string callaza_a_sTriedenie,
          string callaza_a_sTriedenieSumar,
          int callaza_a_iPobocka)
        {
            string locationRptDirectory = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
            string directoryReports = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
            string fileNameSchema = "TlacEvidenciaKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
            string fileNameRpt = "TlacEvidenciaKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
            string fileToView = string.Empty;
            string reportFolderPath = string.Empty;
            string str1 = string.Empty;
            DataTable reportDT = null;
            DataTable infoOFirmeDT = new DataTable();
            DataSet dataSet = null;
            try
            {
                // Values and type codes go into two parallel lists matched by position, so both
                // lists must keep the same length and the order the procedure expects its
                // parameters in.
                ArrayList parameters = new ArrayList();
                ArrayList types = new ArrayList();
                parameters.Add((object)callaza_a_sDatumOd);
                types.Add((object)"V");
                parameters.Add((object)callaza_a_sDatumDo);
                types.Add((object)"V");
                parameters.Add((object)callaza_a_sStredisko);
                types.Add((object)"NV");
                parameters.Add((object)callaza_a_sProjekt);
                types.Add((object)"NV");
                parameters.Add((object)callaza_a_sUmiestnenie);
                types.Add((object)"NV");
                parameters.Add((object)callaza_a_sZodpOsoba);
                types.Add((object)"NV");
                parameters.Add((object)callaza_a_sDruhMajetku);
                types.Add((object)"V");
                // Positions with no matching argument are sent as empty strings so that later
                // values keep their places.
                parameters.Add((object)"");
                types.Add((object)"NV");
                parameters.Add((object)callaza_a_sTriedenie);
                types.Add((object)"NV");
                parameters.Add((object)callaza_a_iPobocka);
                types.Add((object)"I");
                parameters.Add((object)"");
                types.Add((object)"NV");
                parameters.Add((object)"");
                types.Add((object)"V");
                parameters.Add((object)"");
                types.Add((object)"NV");
                // The company database name is passed as one of the procedure's parameters.
                parameters.Add((object)callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB);
                types.Add((object)"NV");
                parameters.Add((object)"");
                types.Add((object)"NV");

                // The procedure name is built as "sp_" plus the namespace prefix, the add-on code
                // and "_EvidenciaKM".
                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callazaResultSp = new CALLAZA.Base.StoredProcs.CALLAZA_StoredProc((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_i_clsBusiness.CALLAZA_p_AddOn, callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany).CALLAZA_m_RunSP("sp_" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_EvidenciaKM", parameters, types);
                if (callazaResultSp.CALLAZA_p_IsError)
                    this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callazaResultSp.CALLAZA_p_ErrorDescription);
                else
                {
                    reportDT = callazaResultSp.CALLAZA_p_ResultTable;
                    string pobocka = "";
                    string adresa = "";
                    // The PrintingHeader admin value becomes CompnyName and the Address value
                    // becomes CompnyAddr in a one-row table, which the fill step reads as row 0.
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref pobocka);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref adresa);
                    infoOFirmeDT.Columns.Add("CompnyName", typeof(string));
                    infoOFirmeDT.Columns.Add("CompnyAddr", typeof(string));
                    DataRow row = infoOFirmeDT.NewRow();
                    row["CompnyName"] = (object)pobocka;
                    row["CompnyAddr"] = (object)adresa;
                    infoOFirmeDT.Rows.Add(row);
                    dataSet = new DataSet();
                    // The DataSet starts with no rows, only the tables defined in the schema file,
                    // so the fill step's row indexes count from zero.
                    dataSet.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + fileNameSchema);
                    // Turns off checking of the schema's constraints, so rows with unset columns
                    // can be added while the tables are filled.
                    dataSet.EnforceConstraints = false;
                    this.CALLAZA_m_FillDataSet(dataSet, reportDT, infoOFirmeDT, callaza_a_sDatumOd, callaza_a_sDatumDo, callaza_a_sTriedenieSumar);
                    fileToView = locationRptDirectory + fileNameRpt;
                    reportFolderPath = directoryReports;
                    CALLAZA_ReportPDF callazaReportPdf = new CALLAZA_ReportPDF(callaza_i_clsBusiness);

                    // The PDF is produced here, before the finally block disposes the DataSet it
                    // reads from.
                    callazaReportPdf.CALLAZA_m_CreatePDFAndSave(dataSet, fileToView, reportFolderPath);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the procedure call, the fill or the PDF step passes to the
                // caller after the finally block has run.
                throw ex;
            }
            finally
            {
                // Runs on success, on a reported error and on an exception, so all three tables
                // are disposed in every case.
                if (reportDT != null)
                    reportDT.Dispose();
                if (infoOFirmeDT != null)
                    infoOFirmeDT.Dispose();
                if (dataSet != null)
                    dataSet.Dispose();
            }
        }

        /// <summary>
        /// Fills three tables. It adds one EvidenciaKM header row, then KM rows, and finally one
        /// Sucty row of totals. Every KM and Sucty row is made a child of the header row.
        /// </summary>
        private void CALLAZA_m_FillDataSet(
          DataSet callaza_a_dsMajetok,
          DataTable callaza_a_dtMajetok,
          DataTable callaza_a_dtInfoOFirme,
          string callaza_a_sDatumOd,
          string callaza_a_sDatumDo,
          string callaza_a_sTriedenieSumar)
        {
            DataRow row = (DataRow)null;
            try
            {
                row = callaza_a_dsMajetok.Tables["EvidenciaKM"].NewRow();
                // Reads the first row only, since the caller's info table holds exactly one row.
                row["UctJednotka"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
                // Carriage returns in the address become ", ", so "Street 1\rCity" is printed as
                // "Street 1, City".
                row["Sidlo"] = (object)callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");
                // The date columns are left unset when the matching date argument is empty.
                if (callaza_a_sDatumOd != "")
                {
                    string str = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_a_sDatumOd);
                    // The date is converted from SQL to SAP form and back with "/" as the
                    // separator, and the result is stored.
                    row["DatumOD"] = (object)this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(str, "/", this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                }
                if (callaza_a_sDatumDo != "")
                {
                    string str = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_a_sDatumDo);
                    row["DatumDO"] = (object)this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(str, "/", this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                }
                string sHlavnaMena = "";
                this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("LocalCurrency", ref sHlavnaMena);
                row["Mena"] = (object)sHlavnaMena;
                // Stores the current message language in the header row.
                row["Jazyk"] = (object)(CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng);
                callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows.Add(row);
                int index = 0;
                // Both totals are reset here, so a second run on the same instance does not add to
                // the first run's sums.
                callaza_i_dSumaAktivnehoMajetku = 0m;
                callaza_i_dSumaVyradenehoMajetku = 0m;
                if (callaza_a_dtMajetok != null)
                {
                    if (callaza_a_dtMajetok.Rows.Count > 0)
                    {
                        foreach (DataRow callazaAADtMajetok in callaza_a_dtMajetok.Rows)
                        {
                            // Marker rows are skipped in this first pass, so all detail rows come
                            // before any subtotal row in KM.
                            if (callazaAADtMajetok["U_CALLAZA_IC"].ToString() == "999999999999999999" || callazaAADtMajetok["U_CALLAZA_IC"].ToString() == "ZZZZZZZZZZZZZZZZZZ")
                                continue;
                            row = callaza_a_dsMajetok.Tables["KM"].NewRow();
                            row["Stredisko"] = callazaAADtMajetok["Stredisko"];
                            row["Projekty"] = callazaAADtMajetok["Projekty"];
                            row["Umiestnenie"] = callazaAADtMajetok["Umiestnenie"];
                            row["ZodpOsoba"] = callazaAADtMajetok["ZodpOsoba"];
                            row["InvCislo"] = callazaAADtMajetok["InvCislo"];
                            row["Nazov"] = callazaAADtMajetok["Nazov"];
                            row["U_CALLAZA_IC"] = callazaAADtMajetok["U_CALLAZA_IC"];
                            row["DatumZaradenia"] = callazaAADtMajetok["DatumZaradenia"];
                            if (callazaAADtMajetok["ObstarCena"].ToString() != string.Empty)
                                row["ObstarCena"] = (object)callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callazaAADtMajetok["ObstarCena"].ToString());
                            row["Mnozstvo"] = (object)callaza_i_clsBusiness.CALLAZA_m_ParseInt(callazaAADtMajetok["Mnozstvo"].ToString());
                            row["DatumVyradenia"] = callazaAADtMajetok["DatumVyradenia"];
                            callaza_a_dsMajetok.Tables["KM"].Rows.Add(row);
                            // index counts the KM rows added so far, so Rows[index] is the row
                            // just added. It is linked to the only header row.
                            callaza_a_dsMajetok.Tables["KM"].Rows[index].SetParentRow(callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows[0]);
                            ++index;
                        }
                        // Suctové riadky tabulky
                        bool bPrveCisloSuctu = true;
                        // Second pass over the same rows. Source rows whose U_CALLAZA_IC holds one
                        // of the two marker values are subtotal rows. They are copied only when
                        // subtotals are requested and are kept out of the totals so they are not
                        // counted twice.
                        foreach (DataRow callazaAADtMajetok in callaza_a_dtMajetok.Rows)
                        {
                            if (callazaAADtMajetok["U_CALLAZA_IC"].ToString() == "999999999999999999" || callazaAADtMajetok["U_CALLAZA_IC"].ToString() == "ZZZZZZZZZZZZZZZZZZ") // suctovy riadok stredisko
                            {
                                if (callaza_a_sTriedenieSumar == "Y")
                                {
                                    row = callaza_a_dsMajetok.Tables["KM"].NewRow();
                                    row["Stredisko"] = callazaAADtMajetok["Stredisko"];
                                    row["Umiestnenie"] = callazaAADtMajetok["Umiestnenie"];
                                    row["ZodpOsoba"] = callazaAADtMajetok["ZodpOsoba"];
                                    // This copied value is always replaced below by one of the two
                                    // labels.
                                    row["U_CALLAZA_IC"] = callazaAADtMajetok["U_CALLAZA_IC"];
                                    if (callazaAADtMajetok["ObstarCena"].ToString() != string.Empty)
                                        row["ObstarCena"] = (object)callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callazaAADtMajetok["ObstarCena"].ToString());
                                    // Only the first subtotal row copied gets "StartMedziSucty".
                                    // Each later one gets "MedziSucty", so the report can tell
                                    // where the subtotal block starts.
                                    if (bPrveCisloSuctu)
                                    {
                                        row["U_CALLAZA_IC"] = (object)"StartMedziSucty";
                                        bPrveCisloSuctu = false;
                                    }
                                    else
                                        row["U_CALLAZA_IC"] = (object)"MedziSucty";
                                    callaza_a_dsMajetok.Tables["KM"].Rows.Add(row);
                                    // index carries on from the first pass, so subtotal rows
                                    // follow all detail rows, in source order.
                                    callaza_a_dsMajetok.Tables["KM"].Rows[index].SetParentRow(callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows[0]);
                                    ++index;
                                }
                            }
                            else
                            {
                                // The two conditions cannot both hold. A row without
                                // DatumVyradenia adds to the active total, and a row with it adds
                                // to the disposed total. A row with an empty ObstarCena adds to
                                // neither. For example, costs of 100 with no date and 50 with a
                                // date give totals of 100 and 50.
                                if (callazaAADtMajetok["DatumVyradenia"].ToString() == string.Empty && callazaAADtMajetok["ObstarCena"].ToString() != string.Empty)
                                    callaza_i_dSumaAktivnehoMajetku += callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callazaAADtMajetok["ObstarCena"].ToString());
                                if (callazaAADtMajetok["DatumVyradenia"].ToString() != string.Empty && callazaAADtMajetok["ObstarCena"].ToString() != string.Empty)
                                    callaza_i_dSumaVyradenehoMajetku += callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callazaAADtMajetok["ObstarCena"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // An empty result still gets one blank KM row under the header, so the
                        // report has a detail row to bind.
                        row = callaza_a_dsMajetok.Tables["KM"].NewRow();
                        callaza_a_dsMajetok.Tables["KM"].Rows.Add(row);
                        callaza_a_dsMajetok.Tables["KM"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows[0]);
                    }
                }
                else
                {
                    // The same blank row is added when the procedure returned no table at all.
                    row = callaza_a_dsMajetok.Tables["KM"].NewRow();
                    callaza_a_dsMajetok.Tables["KM"].Rows.Add(row);
                    callaza_a_dsMajetok.Tables["KM"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows[0]);
                }
                // Suctové riadky tabulky
                row = callaza_a_dsMajetok.Tables["Sucty"].NewRow();
                // A Sucty row is always added. When there are no data rows both sums stay 0.
                row["SumaAktMaj"] = callaza_i_dSumaAktivnehoMajetku;
                row["SumaVyrMaj"] = callaza_i_dSumaVyradenehoMajetku;
                callaza_a_dsMajetok.Tables["Sucty"].Rows.Add(row);
                callaza_a_dsMajetok.Tables["Sucty"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows[0]);
            }
            catch (Exception ex)
            {
                // A fill failure goes back to the report method, so no PDF is created.
                throw ex;
            }
        }
    }
}
