/*
 * Builds a report of register entries over a date range, optionally rendered to PDF. Company name
 * and address from the administration fields form a one-row parameter table. A SQL text loaded
 * from an XML source file has its two placeholders replaced by the dates and yields the register
 * rows. A stored procedure called with the start date yields one summary row per type code.
 * CALLAZA_m_FillDataSet puts all of this into a DataSet created from an XSD schema, under a single
 * header row. For each summary type, CALLAZA_m_GetSumaPrijem and CALLAZA_m_GetSumaVydaj add up the
 * matching register amounts.
 */
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.StoredProcs;
using System;
using System.Collections;
using System.Data;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Errors in this class are rethrown to the caller, not shown in message boxes.
    /// </summary>
    public class CALLAZA_TlacEvidenciaCenin
    {

        #region Instance

        /// <summary>
        /// Supplies directory paths, date and number parsing, SQL loading and the SBO company and
        /// application.
        /// </summary>
        private CALLAZA_Bussiness callaza_i_clsBusiness;

        #endregion
        #region Init
        /// <summary>
        /// Konštruktor tlačových výstupov
        /// </summary>
        /// <param name="callaza_a_clsBusiness">Inštancia triedy CALLAZA_Bussiness</param>
        public CALLAZA_TlacEvidenciaCenin(CALLAZA_Bussiness callaza_a_clsBusiness)
        {
            // Stored without a null check, as in CALLAZA_TlacEtikety.
            callaza_i_clsBusiness = callaza_a_clsBusiness;
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return callaza_i_clsBusiness;
            }
        }
        #endregion

        /// <summary>
        /// Vytlačí sýznam ceniny
        /// </summary>
        /// <param name="callaza_a_sDateFrom">Dátum od</param>
        /// <param name="callaza_a_sDateTo">Dátum do</param>
        /// <param name="callaza_a_iPobocka">Pobočka</param>
        public void CALLAZA_m_TlacEvidenciaCenin(string callaza_a_sDateFrom, string callaza_a_sDateTo, int callaza_a_iPobocka)
        {

            // This overload always passes true, so the PDF is created.
            CALLAZA_m_TlacEvidenciaCenin(callaza_a_sDateFrom, callaza_a_sDateTo, callaza_a_iPobocka, true);
        }

        /// <summary>
        /// Vytlačí sýznam ceniny
        /// </summary>
        /// <param name="callaza_a_sDateFrom">Dátum od</param>
        /// <param name="callaza_a_sDateTo">Dátum do</param>
        /// <param name="callaza_a_iPobocka">Pobočka</param>
        /// <param name="callaza_a_bTlacit">true - aby sa vytlačil a zobrazil report, false - nevytlačí sa a nezobrazí sa report</param>
        public void CALLAZA_m_TlacEvidenciaCenin(string callaza_a_sDateFrom, string callaza_a_sDateTo, int callaza_a_iPobocka, bool callaza_a_bTlacit)
        {
            DataTable callaza_l_dtCeniny;
            // Starts as null, so a failed or empty stored procedure result leaves it null, and
            // CALLAZA_m_FillDataSet then adds a placeholder summary row.
            DataTable callaza_l_dtSucty = null;
            DataTable callaza_l_dtReportParams = new DataTable();
            CALLAZA_ReportPDF callaza_l_PDF;
            string callaza_l_sReportName = "";
            string callaza_l_sOutputPath = "";
            string callaza_l_sSQL = "";
            string callaza_l_sDateFromSql = "";
            string callaza_l_sDateToSql = "";

            try
            {
                // An empty start date ends the call with no query, no error and no output. The end
                // date is not checked here.
                if (callaza_a_sDateFrom != "")
                {
                    // Both dates are converted with a "-" separator for the SQL text.
                    callaza_l_sDateFromSql = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sDateFrom, "-", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                    callaza_l_sDateToSql = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sDateTo, "-", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                    callaza_l_PDF = new CALLAZA_ReportPDF(CALLAZA_p_Bussiness);
                    string CompanyName = "";
                    string CompanyAddress = "";
                    // Company name and address come from administration fields and feed the header
                    // row built in CALLAZA_m_FillDataSet.
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref CompanyName);
                    CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref CompanyAddress);
                    // CALLAZA_m_FillDataSet reads these two column names from row 0 of this table.
                    callaza_l_dtReportParams.Columns.Add("CompnyName", typeof(string));
                    callaza_l_dtReportParams.Columns.Add("CompnyAddr", typeof(string));
                    DataRow dr = callaza_l_dtReportParams.NewRow();
                    dr["CompnyName"] = CompanyName;
                    dr["CompnyAddr"] = CompanyAddress;
                    callaza_l_dtReportParams.Rows.Add(dr);

                    // The SQL comes from file CALLAZA_TEC plus the SQL source extension in the SQL
                    // source directory. The argument 2 is passed to CALLAZA_m_GetSelectFromXml as
                    // it is.
                    callaza_l_sSQL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TEC" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 2);
                    // The dates are inserted as plain text, so any quoting they need must come
                    // from the SQL template itself.
                    callaza_l_sSQL = callaza_l_sSQL.Replace("callaza_parameter1", callaza_l_sDateFromSql);
                    callaza_l_sSQL = callaza_l_sSQL.Replace("callaza_parameter2", callaza_l_sDateToSql);
                    callaza_l_dtCeniny = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSQL);

                    CALLAZA_StoredProc callaza_l_spStoredProc = new CALLAZA_StoredProc(CALLAZA_p_Bussiness.CALLAZA_p_AddOn, CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                    System.Collections.ArrayList callaza_l_alParams = new System.Collections.ArrayList();
                    // The stored procedure receives only the start date, converted with an empty
                    // separator.
                    callaza_l_alParams.Add(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sDateFrom, "", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany));
                    // The procedure name is "sp_" plus the namespace prefix plus the add-on code
                    // plus "_GetPrehladCenin".
                    CALLAZA_ResultSP callaza_l_rspSPResult = callaza_l_spStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetPrehladCenin", callaza_l_alParams);

                    // An error and a result with no rows are handled alike. Both show the error
                    // code and message, and the report is still built, without summary data.
                    if ((!callaza_l_rspSPResult.CALLAZA_p_IsError) && (!callaza_l_rspSPResult.CALLAZA_p_IsResultTableNullRows))
                    {
                        callaza_l_dtSucty = callaza_l_rspSPResult.CALLAZA_p_ResultTable;
                    }
                    else
                    {

                        CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_rspSPResult.CALLAZA_p_ErrorCode + callaza_l_rspSPResult.CALLAZA_p_ErrorMsg, 1, "", "", "");
                    }

                    //Fill DataSet pre tlač
                    DataSet callaza_l_dsEvidenciaCenin = callaza_l_PDF.CALLAZA_m_CreateDataSetFromXSDSchema(CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + "TlacEvidenciaCenin.xsd");
                    // Returns the same DataSet it was given, now filled.
                    callaza_l_dsEvidenciaCenin = CALLAZA_m_FillDataSet(callaza_l_dsEvidenciaCenin, callaza_l_dtReportParams, callaza_l_dtCeniny, callaza_l_dtSucty, callaza_a_sDateFrom, callaza_a_sDateTo);
                    // The report file is "TlacEvidenciaCenin" plus the report extension in the
                    // report directory. The PDF goes to the reports directory.
                    callaza_l_sReportName = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath + "TlacEvidenciaCenin" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
                    callaza_l_sOutputPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
                    // With false, all queries and the fill still run, but nothing is rendered or
                    // saved.
                    if (callaza_a_bTlacit)
                    {
                        callaza_l_PDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsEvidenciaCenin, callaza_l_sReportName, callaza_l_sOutputPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Adds one header row to EvidenciaCenin, then child rows to Ceniny and Sucty, each linked
        /// to that header row through SetParentRow. Both child tables always get at least one row,
        /// because a null or empty source adds a blank placeholder row. The header table is
        /// expected to be empty on entry so that the header row is at index 0.
        /// </summary>
        private DataSet CALLAZA_m_FillDataSet(DataSet callaza_a_dsEvidenciaCenin, DataTable callaza_a_dtInfoOFirme, DataTable callaza_a_dtCeniny, DataTable callaza_a_dtSucty, string callaza_a_sDateFrom, string callaza_a_sDateTo)
        {

            DataRow callaza_l_drRow = null;
            try
            {
                callaza_l_drRow = callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].NewRow();
                // Row 0 of the parameter table must exist, and the caller always adds exactly one.
                callaza_l_drRow["UctJednotka"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
                // Each carriage return in the address becomes ", ", so "Street 1\rCity" turns into
                // "Street 1, City".
                callaza_l_drRow["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");
                // The header dates are converted again, this time with a "/" separator.
                callaza_l_drRow["DatumOd"] = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sDateFrom, "/", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                callaza_l_drRow["DatumDo"] = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sDateTo, "/", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                callaza_l_drRow["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
                callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows.Add(callaza_l_drRow);
                if (callaza_a_dtCeniny != null)
                {
                    if (callaza_a_dtCeniny.Rows.Count != 0)
                    {
                        // i is the index of the row just added. This holds only while the table
                        // started empty and rows are only appended.
                        int i = 0;
                        foreach (DataRow callaza_l_drDataRow in callaza_a_dtCeniny.Rows)
                        {
                            callaza_l_drRow = callaza_a_dsEvidenciaCenin.Tables["Ceniny"].NewRow();
                            callaza_l_drRow["InvCislo"] = callaza_l_drDataRow["U_CALLAZA_IC"];
                            // The date is parsed by CALLAZA_m_ParseDateTime and formatted with the
                            // short date pattern of the current culture.
                            callaza_l_drRow["Datum"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_drDataRow["U_CALLAZA_DOM"].ToString()).ToShortDateString();
                            callaza_l_drRow["DefiniciaZapisu"] = callaza_l_drDataRow["U_CALLAZA_PCEN"];
                            // The amounts are parsed into decimals, which the sums below also use.
                            callaza_l_drRow["Prijem"] = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(callaza_l_drDataRow["U_CALLAZA_OCM"].ToString());
                            callaza_l_drRow["Vydaj"] = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(callaza_l_drDataRow["U_CALLAZA_CMDO"].ToString());
                            callaza_l_drRow["DruhCeniny"] = callaza_l_drDataRow["U_CALLAZA_KCEN"];
                            callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows.Add(callaza_l_drRow);
                            callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows[i].SetParentRow(callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
                            i += 1;
                        }
                    }
                    else
                    {
                        // A single blank row keeps the detail section linked to the header when
                        // there are no register rows.
                        callaza_l_drRow = callaza_a_dsEvidenciaCenin.Tables["Ceniny"].NewRow();
                        callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows.Add(callaza_l_drRow);
                        callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows[0].SetParentRow(callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
                    }
                }
                else
                {
                    callaza_l_drRow = callaza_a_dsEvidenciaCenin.Tables["Ceniny"].NewRow();
                    callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows.Add(callaza_l_drRow);
                    callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows[0].SetParentRow(callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
                }
                // Each stored procedure row is one type, keyed by Kod, with its opening balance
                // and description.
                if (callaza_a_dtSucty != null)
                {
                    if (callaza_a_dtSucty.Rows.Count != 0)
                    {
                        int i = 0;
                        foreach (DataRow callaza_l_drDataRow in callaza_a_dtSucty.Rows)
                        {
                            callaza_l_drRow = callaza_a_dsEvidenciaCenin.Tables["Sucty"].NewRow();
                            callaza_l_drRow["PociatocnyStav"] = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(callaza_l_drDataRow["PocStav"].ToString());
                            callaza_l_drRow["DruhCeniny"] = callaza_l_drDataRow["Kod"];
                            callaza_l_drRow["PopisCeniny"] = callaza_l_drDataRow["Ceniny"];
                            // Kod is matched against U_CALLAZA_KCEN in the register rows. Each
                            // summary row scans the whole register twice, once for income and once
                            // for expense.
                            callaza_l_drRow["SumaPrijem"] = CALLAZA_m_GetSumaPrijem(callaza_a_dtCeniny, callaza_l_drDataRow["Kod"].ToString());
                            callaza_l_drRow["SumaVydaj"] = CALLAZA_m_GetSumaVydaj(callaza_a_dtCeniny, callaza_l_drDataRow["Kod"].ToString());
                            callaza_l_drRow["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
                            callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows.Add(callaza_l_drRow);
                            callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows[i].SetParentRow(callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
                            i += 1;
                        }
                    }
                    else
                    {
                        callaza_l_drRow = callaza_a_dsEvidenciaCenin.Tables["Sucty"].NewRow();
                        // Even the placeholder summary row carries the language value.
                        callaza_l_drRow["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
                        callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows.Add(callaza_l_drRow);
                        callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows[0].SetParentRow(callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
                    }
                }
                else
                {
                    callaza_l_drRow = callaza_a_dsEvidenciaCenin.Tables["Sucty"].NewRow();
                    callaza_l_drRow["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
                    callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows.Add(callaza_l_drRow);
                    callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows[0].SetParentRow(callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return callaza_a_dsEvidenciaCenin;
        }

        /// <summary>
        /// Sums U_CALLAZA_OCM over the register rows whose type matches the code. The hashtable
        /// only ever holds that one key: the first value is stored as a string and later sums as
        /// decimals, and both are parsed again at the end. For example, values 10 and 5.5 for code
        /// K give 15.5. No matching rows give 0.
        /// </summary>
        private decimal CALLAZA_m_GetSumaPrijem(DataTable callaza_a_dtCeniny, string callaza_a_sKod)
        {
            Hashtable callaza_tHash;
            string callaza_l_sTemp = "";
            decimal callaza_l_dSuma = 0;

            try
            {
                callaza_tHash = new Hashtable();
                // Every register row is checked, and only rows whose type text equals the code
                // exactly contribute.
                foreach (DataRow callaza_l_drRow in callaza_a_dtCeniny.Rows)
                {
                    // The comparison is case-sensitive and ordinal, so "K" does not match "k" or
                    // "K ".
                    if (callaza_l_drRow["U_CALLAZA_KCEN"].ToString() == callaza_a_sKod)
                    {
                        if (callaza_tHash.Contains(callaza_a_sKod))
                        {
                            callaza_l_sTemp = callaza_tHash[callaza_a_sKod].ToString();
                            callaza_l_dSuma = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(callaza_l_sTemp) + CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(callaza_l_drRow["U_CALLAZA_OCM"].ToString());
                            callaza_tHash.Remove(callaza_a_sKod);
                            callaza_tHash.Add(callaza_a_sKod, callaza_l_dSuma);
                        }
                        else
                        {
                            // The first match is stored as the raw cell text and parsed only when
                            // the next match arrives or at the end.
                            callaza_tHash.Add(callaza_a_sKod, callaza_l_drRow["U_CALLAZA_OCM"].ToString());
                        }
                    }
                }
                if (callaza_tHash.Contains(callaza_a_sKod))
                {
                    // Turns the stored value, whether string or decimal, back into a decimal. If
                    // nothing matched, the sum stays 0.
                    callaza_l_dSuma = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(callaza_tHash[callaza_a_sKod].ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return callaza_l_dSuma;
        }

        /// <summary>
        /// Same summation as CALLAZA_m_GetSumaPrijem, but over U_CALLAZA_CMDO. For example, 2 and 3
        /// give 5, and no match gives 0.
        /// </summary>
        private decimal CALLAZA_m_GetSumaVydaj(DataTable callaza_a_dtCeniny, string callaza_a_sKod)
        {
            Hashtable callaza_tHash;
            string callaza_l_sTemp = "";
            decimal callaza_l_dSuma = 0;

            try
            {
                callaza_tHash = new Hashtable();
                // Same scan as in CALLAZA_m_GetSumaPrijem, with U_CALLAZA_CMDO in place of
                // U_CALLAZA_OCM.
                foreach (DataRow callaza_l_drRow in callaza_a_dtCeniny.Rows)
                {
                    if (callaza_l_drRow["U_CALLAZA_KCEN"].ToString() == callaza_a_sKod)
                    {
                        if (callaza_tHash.Contains(callaza_a_sKod))
                        {
                            callaza_l_sTemp = callaza_tHash[callaza_a_sKod].ToString();
                            callaza_l_dSuma = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(callaza_l_sTemp) + CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(callaza_l_drRow["U_CALLAZA_CMDO"].ToString());
                            callaza_tHash.Remove(callaza_a_sKod);
                            callaza_tHash.Add(callaza_a_sKod, callaza_l_dSuma);
                        }
                        else
                        {
                            callaza_tHash.Add(callaza_a_sKod, callaza_l_drRow["U_CALLAZA_CMDO"].ToString());
                        }
                    }
                }
                if (callaza_tHash.Contains(callaza_a_sKod))
                {
                    // A single match is parsed from its raw text. Several matches are parsed from
                    // the accumulated decimal.
                    callaza_l_dSuma = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(callaza_tHash[callaza_a_sKod].ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return callaza_l_dSuma;
        }
    }
}
