/*
 * Builds a PDF list from two DataTables supplied by the caller, using the "ZoznamCVpreSkladKarty"
 * schema and report template. CALLAZA_m_FillDataSet creates one header row in "ZoznamCV" and links
 * the rows of "MajetkovaKarta" and "SkladovaKarta" under it. Each of those is filled from its
 * matching input table, with dates and numbers converted by the business helpers before parsing.
 * Errors are shown to the user in a message box and are not rethrown.
 */
using System;
using System.Data;
using System.Linq;
using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_TlacZoznamCVpreSkladKarty
    {
        private CALLAZA_Bussiness callaza_i_clsBusiness;
        /// <summary>
        /// Used as the prefix of the error message text.
        /// </summary>
        private string callaza_i_sClassName = "CALLAZA_TlacZoznamCVpreSkladKarty";

        public CALLAZA_TlacZoznamCVpreSkladKarty(CALLAZA_Bussiness callaza_a_clsBusiness)
        {
            callaza_i_clsBusiness = callaza_a_clsBusiness;

        }//CALLAZA_TlacZoznamCVpreSkladKarty

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsBusiness; }
        }

        /// <summary>
        /// Unlike the protocol printers, this runs no SQL of its own; both input tables must be
        /// non-null and carry the CALLAZA_ columns read in CALLAZA_m_FillDataSet.
        /// </summary>
        public void CALLAZA_m_TlacZoznam(DataTable callaza_a_dtMajetkovaKarta, DataTable callaza_a_dtSkladovaKarta)
        {

            string callaza_l_sReportPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
            string callaza_l_sTargetDirectory = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
            string callaza_l_sSchemaFileName = "ZoznamCVpreSkladKarty" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
            string callaza_l_sReportFileName = "ZoznamCVpreSkladKarty" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
            string callaza_l_sReportFile = string.Empty;
            string callaza_l_sTargetFile = string.Empty;

            DataTable callaza_l_dtInfoOFirme = new DataTable();
            DataSet callaza_l_dsZoznamCV = null;

            try
            {
                //info o firme
                callaza_l_dtInfoOFirme.Columns.Add("CompnyName", typeof(String));
                DataRow callaza_l_drInfoOFirmy = callaza_l_dtInfoOFirme.NewRow();
                callaza_l_drInfoOFirmy["CompnyName"] = "";
                callaza_l_dtInfoOFirme.Rows.Add(callaza_l_drInfoOFirmy);

                callaza_l_dsZoznamCV = new DataSet();
                callaza_l_dsZoznamCV.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFileName);
                callaza_l_dsZoznamCV.EnforceConstraints = false;


                CALLAZA_m_FillDataSet(ref callaza_l_dsZoznamCV, ref callaza_l_dtInfoOFirme, ref callaza_a_dtMajetkovaKarta, ref callaza_a_dtSkladovaKarta);

                callaza_l_sReportFile = callaza_l_sReportPath + callaza_l_sReportFileName;
                callaza_l_sTargetFile = callaza_l_sTargetDirectory;

                CALLAZA_ReportPDF callaza_l_clsReportPDF = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
                callaza_l_clsReportPDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsZoznamCV, callaza_l_sReportFile, callaza_l_sTargetFile);
            }//try
            catch (Exception ex)
            {
                // Any failure in filling or saving ends here, so the caller never receives an
                // exception. The finally block still disposes the local objects.
                callaza_i_clsBusiness.CALLAZA_p_SboApplication.MessageBox(callaza_i_sClassName + ".CALLAZA_m_TlacZoznam: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                // Only objects created here are disposed; the two input tables stay with the
                // caller.
                if (callaza_l_dtInfoOFirme != null)
                    callaza_l_dtInfoOFirme.Dispose();

                if (callaza_l_dsZoznamCV != null)
                    callaza_l_dsZoznamCV.Dispose();
            }

        }//CALLAZA_m_TlacZoznam

        private void CALLAZA_m_FillDataSet(ref DataSet callaza_a_dsZoznamCV, ref DataTable callaza_a_dtInfoOFirme, ref DataTable callaza_a_dtMajetkovaKarta, ref DataTable callaza_a_dtSkladovaKarta)
        {
            DataRow callaza_l_drFillDataRow = null;

            try
            {
                //hlavicka
                callaza_l_drFillDataRow = callaza_a_dsZoznamCV.Tables["ZoznamCV"].NewRow();
                callaza_l_drFillDataRow["UctoJedn"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
                callaza_a_dsZoznamCV.Tables["ZoznamCV"].Rows.Add(callaza_l_drFillDataRow);

                // Counts rows added to MajetkovaKarta, so Rows[callaza_l_iRiadok] is the row just
                // added. It is reset before the second table.
                int callaza_l_iRiadok = 0;
                if (callaza_a_dtMajetkovaKarta.Rows.Count > 0)
                {
                    foreach (DataRow callaza_l_drMK in callaza_a_dtMajetkovaKarta.Rows)
                    {
                        callaza_l_drFillDataRow = callaza_a_dsZoznamCV.Tables["MajetkovaKarta"].NewRow();

                        callaza_l_drFillDataRow["KodMK"] = callaza_l_drMK["CALLAZA_ICMK"];
                        callaza_l_drFillDataRow["NazovMK"] = callaza_l_drMK["CALLAZA_NMK"];
                        callaza_l_drFillDataRow["CisloVyradenia"] = callaza_l_drMK["CALLAZA_CCV"];
                        // Every row gets a date: the text is converted with
                        // CALLAZA_m_ConvertDateSapToSql and then parsed, with no empty or "1899"
                        // check.
                        callaza_l_drFillDataRow["DatumCV"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_i_clsBusiness.CALLAZA_m_ConvertDateSapToSql(callaza_l_drMK["CALLAZA_DVYR"].ToString(), false, CALLAZA_p_Bussiness.CALLAZA_p_SboCompany));
                        // Sums are converted with CALLAZA_m_ConvertNumberSapToSql before parsing,
                        // and only when the text is non-empty; an empty text leaves the column
                        // null.
                        if (callaza_l_drMK["CALLAZA_SUMV"].ToString() != string.Empty)
                            callaza_l_drFillDataRow["SumaVyradenia"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_i_clsBusiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drMK["CALLAZA_SUMV"].ToString()));
                        if (callaza_l_drMK["CALLAZA_SUMZC"].ToString() != string.Empty)
                            callaza_l_drFillDataRow["SumaZC"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_i_clsBusiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drMK["CALLAZA_SUMZC"].ToString()));
                        callaza_l_drFillDataRow["TypCV"] = callaza_l_drMK["CALLAZA_TYPCV"];
                        callaza_l_drFillDataRow["StavCV"] = callaza_l_drMK["CALLAZA_SCV"];
                        callaza_l_drFillDataRow["UcetVMD"] = callaza_l_drMK["CALLAZA_UVMD"];
                        callaza_l_drFillDataRow["UcetVD"] = callaza_l_drMK["CALLAZA_UVD"];
                        callaza_l_drFillDataRow["UcetVZCMD"] = callaza_l_drMK["CALLAZA_UZCMD"];
                        callaza_l_drFillDataRow["UcetVZCD"] = callaza_l_drMK["CALLAZA_UZCD"];
                        callaza_l_drFillDataRow["Poznamka"] = callaza_l_drMK["CALLAZA_POZN"];

                        callaza_a_dsZoznamCV.Tables["MajetkovaKarta"].Rows.Add(callaza_l_drFillDataRow);
                        callaza_a_dsZoznamCV.Tables["MajetkovaKarta"].Rows[callaza_l_iRiadok].SetParentRow(callaza_a_dsZoznamCV.Tables["ZoznamCV"].Rows[0]);
                        callaza_l_iRiadok++;
                    }
                }
                else
                {
                    // Adds a placeholder row with only KodMK set to null, so the header always has
                    // a MajetkovaKarta child.
                    callaza_l_drFillDataRow = callaza_a_dsZoznamCV.Tables["MajetkovaKarta"].NewRow();
                    callaza_l_drFillDataRow["KodMK"] = DBNull.Value;
                    callaza_a_dsZoznamCV.Tables["MajetkovaKarta"].Rows.Add(callaza_l_drFillDataRow);
                    callaza_a_dsZoznamCV.Tables["MajetkovaKarta"].Rows[0].SetParentRow(callaza_a_dsZoznamCV.Tables["ZoznamCV"].Rows[0]);
                }

                // Restarted so the index refers to rows of SkladovaKarta, which is also empty at
                // this point.
                callaza_l_iRiadok = 0;
                // The placeholder row is added only when the input has no rows at all. If every
                // row has an empty CALLAZA_IC, the filter below returns nothing and SkladovaKarta
                // gets no row.
                if (callaza_a_dtSkladovaKarta.Rows.Count > 0)
                {
                    // Select drops rows whose CALLAZA_IC is empty. The counter advances only for
                    // kept rows, so it stays equal to their positions in the target table.
                    foreach (DataRow callaza_l_drSK in callaza_a_dtSkladovaKarta.Select("CALLAZA_IC<>''"))
                    {
                        callaza_l_drFillDataRow = callaza_a_dsZoznamCV.Tables["SkladovaKarta"].NewRow();

                        callaza_l_drFillDataRow["KodSK"] = callaza_l_drSK["CALLAZA_IC"];
                        callaza_l_drFillDataRow["NazovSK"] = callaza_l_drSK["CALLAZA_IN"];
                        // The quantity is converted and parsed without an empty check, unlike the
                        // sums above.
                        callaza_l_drFillDataRow["PocetNaVyradenie"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_i_clsBusiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_drSK["CALLAZA_MNV"].ToString()));

                        callaza_a_dsZoznamCV.Tables["SkladovaKarta"].Rows.Add(callaza_l_drFillDataRow);
                        callaza_a_dsZoznamCV.Tables["SkladovaKarta"].Rows[callaza_l_iRiadok].SetParentRow(callaza_a_dsZoznamCV.Tables["ZoznamCV"].Rows[0]);
                        callaza_l_iRiadok++;
                    }
                }
                else
                {
                    callaza_l_drFillDataRow = callaza_a_dsZoznamCV.Tables["SkladovaKarta"].NewRow();
                    callaza_l_drFillDataRow["KodSK"] = DBNull.Value;

                    callaza_a_dsZoznamCV.Tables["SkladovaKarta"].Rows.Add(callaza_l_drFillDataRow);
                    callaza_a_dsZoznamCV.Tables["SkladovaKarta"].Rows[0].SetParentRow(callaza_a_dsZoznamCV.Tables["ZoznamCV"].Rows[0]);
                }

            }//try
            catch (Exception ex)
            {
                throw ex;
            }
        }//CALLAZA_m_FillDataSet
    }

}
