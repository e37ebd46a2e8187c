/*
 * Builds and saves a PDF report from three caller-supplied SQL statements, together with the
 * company header, a period text and a currency text. The public method runs the queries and wraps
 * the company data in a one-row table. It then loads the report schema and calls
 * CALLAZA_m_FillDataSet, which writes one UctOdpisy header row and attaches every SumarUctOdpisov
 * and RozpisPoloziek row to it with SetParentRow. Each child table always gets at least one row,
 * using an all-null placeholder when its query returns nothing. The filled DataSet goes to
 * CALLAZA_ReportPDF, and all tables are disposed in a finally block.
 */
using System;

using System.Data;
using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
  public partial class CALLAZA_TlacSpracovanieUctOdpisov
  {
    /// <summary>
    /// Keeps the business object used for queries, admin lookups, number parsing and PDF output.
    /// </summary>
    public CALLAZA_TlacSpracovanieUctOdpisov(CALLAZA_Bussiness callaza_a_clsBusiness)
    {
      callaza_i_clsBusiness = callaza_a_clsBusiness;
    }

    public CALLAZA_Bussiness CALLAZA_p_Bussiness
    {
      get { return callaza_i_clsBusiness; }
    }

    /// <summary>
    /// The three middle arguments are complete SQL texts run as given. The period and currency
    /// texts are copied unchanged onto the header row.
    /// </summary>
    public void CALLAZA_m_TlacSpracovanieUctOdpisov(string callaza_a_sObdobie, string callaza_a_sSumarnyPrehlad,
                                                string callaza_a_sRozpisPoloziek, string callaza_a_sCelkovySumar,
																								string callaza_a_sMena)
    {
      string callaza_l_sRptDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
      string callaza_l_sReportsDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
      string callaza_l_sSchemaFileName = "SpracovanieUctOdpisov" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
      string callaza_l_sReportFileName = "SpracovanieUctOdpisov" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
      string callaza_l_sOutPutFullFileName = string.Empty, callaza_l_sLogOutputFileName = string.Empty;
      DataTable callaza_l_dtInfoOFirme = new DataTable();
      DataTable callaza_l_dtSumarnyPrehlad = null;
      DataTable callaza_l_dtRozpisPoloziek = null;
      DataTable callaza_l_dtCelkovySumar = null;
			DataSet callaza_l_dsSpracovanieUctOdpisov = null;
      try
      {
        string callaza_l_sFirmaNazov = "";
        string callaza_l_sPobocka = "";

        // Each ref string stays empty unless the call assigns it.
        CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_l_sFirmaNazov);
        CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_l_sPobocka);

        callaza_l_dtInfoOFirme.Columns.Add("CompnyName", typeof(String));
        callaza_l_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(String));							
				DataRow callaza_l_RowInfoOFirme = callaza_l_dtInfoOFirme.NewRow();
        callaza_l_RowInfoOFirme["CompnyName"] = callaza_l_sFirmaNazov;
        callaza_l_RowInfoOFirme["CompnyAddr"] = callaza_l_sPobocka;
        callaza_l_dtInfoOFirme.Rows.Add(callaza_l_RowInfoOFirme);

        // Results are read later by fixed column names S_ColNN, so each query must return exactly
        // those aliases.
        callaza_l_dtSumarnyPrehlad = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_a_sSumarnyPrehlad);
        callaza_l_dtRozpisPoloziek = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_a_sRozpisPoloziek);
        callaza_l_dtCelkovySumar = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_a_sCelkovySumar);

        callaza_l_dsSpracovanieUctOdpisov = new DataSet();
        callaza_l_dsSpracovanieUctOdpisov.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFileName);
        // Schema unique and foreign-key constraints are not checked while the rows are filled in.
        callaza_l_dsSpracovanieUctOdpisov.EnforceConstraints = false;
        CALLAZA_m_FillDataSet(callaza_l_dsSpracovanieUctOdpisov, callaza_l_dtInfoOFirme, callaza_l_dtSumarnyPrehlad, callaza_l_dtRozpisPoloziek, callaza_l_dtCelkovySumar, callaza_a_sObdobie, callaza_a_sMena);
        callaza_l_sOutPutFullFileName = callaza_l_sRptDirectoryPath + callaza_l_sReportFileName;
        callaza_l_sLogOutputFileName = callaza_l_sReportsDirectoryPath;
        CALLAZA_ReportPDF callaza_l_clsPDF = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
        // The report template path and the reports directory are passed as separate arguments.
        callaza_l_clsPDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsSpracovanieUctOdpisov, callaza_l_sOutPutFullFileName, callaza_l_sLogOutputFileName);  
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        // The company-info table is always created before the try, and the other objects are
        // disposed only if they were created.
        if (callaza_l_dtInfoOFirme != null) 
          callaza_l_dtInfoOFirme.Dispose();
        if (callaza_l_dtSumarnyPrehlad != null) 
          callaza_l_dtSumarnyPrehlad.Dispose();
        if (callaza_l_dtRozpisPoloziek != null) 
          callaza_l_dtRozpisPoloziek.Dispose();
        if (callaza_l_dsSpracovanieUctOdpisov != null) 
          callaza_l_dsSpracovanieUctOdpisov.Dispose();
        if (callaza_l_dtCelkovySumar != null)
            callaza_l_dtCelkovySumar.Dispose();
      }
    }

    /// <summary>
    /// The header row must be added first, because every child row is linked to UctOdpisy.Rows[0].
    /// The child loops also assume their tables are empty on entry, since each new row is found by
    /// its running index.
    /// </summary>
    private void CALLAZA_m_FillDataSet(DataSet callaza_a_dsSpracovanieUctOdpisov, DataTable callaza_a_dtInfoOFirme,
                                   DataTable callaza_a_dtSumarnyPrehlad, DataTable callaza_a_dtRozpisPoloziek,
                                   DataTable callaza_a_dtCelkovySumar, string callaza_a_sObdobie, string callaza_a_sMena)
    {
      DataRow callaza_l_drUctOdpisy = null;
      int callaza_l_iPocitadlo = 0;
      try
      {
        callaza_l_drUctOdpisy = callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].NewRow();
        callaza_l_drUctOdpisy["UctoJedn"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
        callaza_l_drUctOdpisy["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");
        callaza_l_drUctOdpisy["Obdobie"] = callaza_a_sObdobie;
				callaza_l_drUctOdpisy["Mena"] = callaza_a_sMena;
                // Only the first total row is read. An empty CALLAZA_ESUM stores DBNull, and when
                // there are no total rows CelkovaSuma stays unset.
                if (callaza_a_dtCelkovySumar.Rows.Count > 0)
                {
                    if (callaza_a_dtCelkovySumar.Rows[0]["CALLAZA_ESUM"].ToString() != String.Empty)
                        callaza_l_drUctOdpisy["CelkovaSuma"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_a_dtCelkovySumar.Rows[0]["CALLAZA_ESUM"].ToString());
                    else
                        callaza_l_drUctOdpisy["CelkovaSuma"] = DBNull.Value;
                }
			  callaza_l_drUctOdpisy["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
                // Adding the header now makes Rows[0] available to the SetParentRow calls below.
                callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].Rows.Add(callaza_l_drUctOdpisy);
        if (callaza_a_dtSumarnyPrehlad.Rows.Count > 0)
        {
          foreach (DataRow callaza_l_drRow in callaza_a_dtSumarnyPrehlad.Rows)
          {
            callaza_l_drUctOdpisy = callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].NewRow();
            callaza_l_drUctOdpisy["MaDat"] = callaza_l_drRow["S_Col01"];
            callaza_l_drUctOdpisy["Dal"] = callaza_l_drRow["S_Col02"];
            // Column names here are not zero-padded (S_Col3 follows S_Col02) and must match the
            // query aliases exactly.
            callaza_l_drUctOdpisy["Trieda"] = callaza_l_drRow["S_Col3"];
            callaza_l_drUctOdpisy["Popis"] = callaza_l_drRow["S_Col4"];
            callaza_l_drUctOdpisy["Stredisko"] = callaza_l_drRow["S_Col6"];
            // The amount is parsed only when its text is non-empty; a DBNull value converts to ""
            // and leaves Suma unset.
            if (callaza_l_drRow["S_Col5"].ToString() != string.Empty)
              callaza_l_drUctOdpisy["Suma"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_drRow["S_Col5"].ToString());
            callaza_l_drUctOdpisy["Projekt"] = callaza_l_drRow["S_Col7"];
				    callaza_l_drUctOdpisy["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
            callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].Rows.Add(callaza_l_drUctOdpisy);
            // Rows[counter] is the row just added: for the third row the counter is 2, so Rows[2]
            // is linked to the header.
            callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].Rows[callaza_l_iPocitadlo].SetParentRow(callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].Rows[0]);
            callaza_l_iPocitadlo++;
          }
        }
        else
        {
          // With no summary rows, a single row with null fields, apart from Jazyk, is still added
          // and linked, so this section of the report has one row.
          callaza_l_drUctOdpisy = callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].NewRow();
          callaza_l_drUctOdpisy["MaDat"] = DBNull.Value;
          callaza_l_drUctOdpisy["Dal"] = DBNull.Value;
          callaza_l_drUctOdpisy["Trieda"] = DBNull.Value;
          callaza_l_drUctOdpisy["Popis"] = DBNull.Value;
          callaza_l_drUctOdpisy["Suma"] = DBNull.Value;
          callaza_l_drUctOdpisy["Stredisko"] = DBNull.Value;
          callaza_l_drUctOdpisy["Projekt"] = DBNull.Value;
			    callaza_l_drUctOdpisy["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
          callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].Rows.Add(callaza_l_drUctOdpisy);
          callaza_a_dsSpracovanieUctOdpisov.Tables["SumarUctOdpisov"].Rows[0].SetParentRow(callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].Rows[0]);
        }
        // The counter restarts because RozpisPoloziek rows are indexed from 0 in their own table.
        callaza_l_iPocitadlo = 0;
        if (callaza_a_dtRozpisPoloziek.Rows.Count > 0)
        {
          foreach (DataRow callaza_l_drRow in callaza_a_dtRozpisPoloziek.Rows)
          {
            callaza_l_drUctOdpisy = callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].NewRow();
            callaza_l_drUctOdpisy["InvCislo"] = callaza_l_drRow["S_Col14"];
            callaza_l_drUctOdpisy["Trieda"] = callaza_l_drRow["S_Col15"];
            callaza_l_drUctOdpisy["NazovMaj"] = callaza_l_drRow["S_Col17"];
            callaza_l_drUctOdpisy["Stredisko"] = callaza_l_drRow["S_Col19"];
            // Same rule as Suma: an empty or DBNull value leaves Odpis unset.
            if (callaza_l_drRow["S_Col18"].ToString() != string.Empty)
              callaza_l_drUctOdpisy["Odpis"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_drRow["S_Col18"].ToString());
            callaza_l_drUctOdpisy["Projekt"] = callaza_l_drRow["S_Col20"];
				    callaza_l_drUctOdpisy["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
            callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].Rows.Add(callaza_l_drUctOdpisy);
            // Links each item row to the single header row, using the same index rule as the
            // summary loop.
            callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].Rows[callaza_l_iPocitadlo].SetParentRow(callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].Rows[0]);
            callaza_l_iPocitadlo++;
          }
        }
        else
        {
          // With no item rows, one placeholder with null fields, apart from Jazyk, is added and
          // linked to the header.
          callaza_l_drUctOdpisy = callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].NewRow();
          callaza_l_drUctOdpisy["InvCislo"] = DBNull.Value;
          callaza_l_drUctOdpisy["Trieda"] = DBNull.Value;
          callaza_l_drUctOdpisy["NazovMaj"] = DBNull.Value;
          callaza_l_drUctOdpisy["Odpis"] = DBNull.Value;
          callaza_l_drUctOdpisy["Stredisko"] = DBNull.Value;
          callaza_l_drUctOdpisy["Projekt"] = DBNull.Value;
			    callaza_l_drUctOdpisy["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
          callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].Rows.Add(callaza_l_drUctOdpisy);
          callaza_a_dsSpracovanieUctOdpisov.Tables["RozpisPoloziek"].Rows[0].SetParentRow(callaza_a_dsSpracovanieUctOdpisov.Tables["UctOdpisy"].Rows[0]);
        }

      }
      catch (Exception ex)
      {
        // The exception is rethrown unchanged to the public method, whose finally block then
        // disposes the tables.
        throw ex;
      }
    }
  }
}
