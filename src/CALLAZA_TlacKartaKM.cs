/*
 * Builds and saves a PDF card report for one record or a comma-joined set of records. Both public
 * methods run the same steps. They load SQL template 9 from the query file, put the identifier
 * text and an add-on setting into it, and run it. They run template 10 for the related documents
 * and wrap the company header and address in a one-row table. They then load the report's XML
 * schema into a new DataSet, let CALLAZA_m_FillDataSetKarty copy everything into its Majetok
 * table, and hand that DataSet to CALLAZA_ReportPDF. Every temporary table and the DataSet are
 * disposed in a finally block, whether rendering succeeds or throws.
 */
using System;
using System.Collections;

using System.Data;
using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
  public partial class CALLAZA_TlacKartaKM
  {
    /// <summary>
    /// Keeps the business object that every query, admin lookup, date parse and PDF render in this
    /// class goes through.
    /// </summary>
    public CALLAZA_TlacKartaKM(CALLAZA_Bussiness callaza_a_clsBusiness)
    {
      callaza_i_clsBusiness = callaza_a_clsBusiness;
    }

    /// <summary>
    /// Returns the same instance as the callaza_i_clsBusiness field, so the methods below can use
    /// either one.
    /// </summary>
    public CALLAZA_Bussiness CALLAZA_p_Bussiness
    {
      get { return callaza_i_clsBusiness; }
    }

    /// <summary>
    /// Prints the card for the given identifier text, which is placed into the SQL literally. An
    /// empty string skips all work and produces no file and no exception.
    /// </summary>
    public void CALLAZA_m_TlacKartuKM(string callaza_a_sIdentifierDM)
    {
      // File names are the fixed base name plus extensions from the add-on settings, so the
      // schema, report and query files must exist under those exact names in their configured
      // directories.
      string callaza_l_sRptDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
      string callaza_l_sReportsDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
      string callaza_l_sSchemaFileName = "KartaKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
      string callaza_l_sReportFileName = "KartaKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
      string callaza_l_sQueryFile = "CALLAZA_TKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;
      string callaza_l_sOutPutFullFileName = string.Empty, callaza_l_sLogOutputFileName = string.Empty;
      DataTable callaza_l_dtMajetok = null;
      DataTable callaza_l_dtInfoOFirme = new DataTable();
      DataTable callaza_l_dtDokladyObstarania = null;
			DataSet callaza_l_dsMajetok = null;
      try
      {
        // Only a non-empty identifier runs any query or render.
        if (callaza_a_sIdentifierDM != string.Empty)
        {
          //SELECT            
          string callaza_l_sSql = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sQueryFile, 9);
          // Template 9 carries two distinct placeholders. The identifier replaces every occurrence
          // of the first, and the add-on's CLCReq value replaces the second.
          callaza_l_sSql = callaza_l_sSql.Replace("callaza_parameter1", callaza_a_sIdentifierDM);
          callaza_l_sSql = callaza_l_sSql.Replace("callaza_parameter2", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_CLCReq);

          string callaza_l_sSql2 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sQueryFile, 7);
          callaza_l_sSql2 = callaza_l_sSql2.Replace("callaza_parameter", callaza_a_sIdentifierDM);

          string callaza_l_sSql1 = "";
          callaza_l_sSql1 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sQueryFile, 10);
          callaza_l_sSql1 = callaza_l_sSql1.Replace("callaza_parameter", callaza_a_sIdentifierDM);

          string callaza_l_sOpravky = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sQueryFile, 3);
          callaza_l_sOpravky = callaza_l_sOpravky.Replace("callaza_parameter", callaza_a_sIdentifierDM);

          // Each row returned here becomes exactly one row of the Majetok table, in the same
          // order.
          callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSql);

          string callaza_l_sFirmaNazov = "";
          string callaza_l_sPobocka = "";

          // Each ref string keeps its empty initial value unless the call assigns it, in which
          // case the header or address prints blank.
          CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_l_sFirmaNazov);
          CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_l_sPobocka);

          // The column names must match the ones FillDataSetKarty reads, and it reads only
          // Rows[0], so this table must hold exactly this one row.
          callaza_l_dtInfoOFirme.Columns.Add("CompnyName", typeof(String));
          callaza_l_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(String));          
					DataRow callaza_l_RowInfoOFirme = callaza_l_dtInfoOFirme.NewRow();
          callaza_l_RowInfoOFirme["CompnyName"] = callaza_l_sFirmaNazov;
          callaza_l_RowInfoOFirme["CompnyAddr"] = callaza_l_sPobocka;
          callaza_l_dtInfoOFirme.Rows.Add(callaza_l_RowInfoOFirme);

          // These rows are later matched to each main row by U_CALLAZA_EM and joined into the
          // CisDoklObst text.
          callaza_l_dtDokladyObstarania = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSql1);

          callaza_l_dsMajetok = new DataSet();
          // The schema defines the Majetok table and its columns. The fill step writes columns by
          // name, so a column missing from the schema throws an ArgumentException there.
          callaza_l_dsMajetok.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFileName);
          // Unique and foreign-key constraints from the schema are not checked while rows are
          // added, so duplicate or unmatched key values do not throw during the fill.
          callaza_l_dsMajetok.EnforceConstraints = false;
          CALLAZA_m_FillDataSetKarty(callaza_l_dsMajetok, callaza_l_dtMajetok, callaza_l_dtInfoOFirme, callaza_l_dtDokladyObstarania);
          // The first path combines the report directory with the report file name, and the
          // reports directory goes separately as the third argument.
          callaza_l_sOutPutFullFileName = callaza_l_sRptDirectoryPath + callaza_l_sReportFileName;
          callaza_l_sLogOutputFileName = callaza_l_sReportsDirectoryPath;
          CALLAZA_ReportPDF callaza_l_clsPDF = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
          callaza_l_clsPDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsMajetok, callaza_l_sOutPutFullFileName, callaza_l_sLogOutputFileName);  
        }
      }
      catch (Exception ex)
      {
        // The exception propagates to the caller after the finally block has disposed whatever was
        // created.
        throw ex;
      }
      finally
      {
        // The company-info table is created before the try, so it is always disposed. The other
        // objects are disposed only if the code got far enough to create them.
        if (callaza_l_dtMajetok != null)
          callaza_l_dtMajetok.Dispose();
        if (callaza_l_dtInfoOFirme != null) 
          callaza_l_dtInfoOFirme.Dispose();
        if (callaza_l_dtDokladyObstarania != null) 
          callaza_l_dtDokladyObstarania.Dispose();
        if (callaza_l_dsMajetok != null) 
          callaza_l_dsMajetok.Dispose();
      }
    }

    /// <summary>
    /// Prints cards for every item in the list. Items are turned to text with ToString and joined
    /// with commas, so 12, 15, 20 becomes "12,15,20". An empty list yields an empty string and
    /// nothing is printed, and a null element throws in ToString.
    /// </summary>
    public void CALLAZA_m_TlacKartyKM(ArrayList callaza_a_alIdentifierDM)
    {
      string callaza_l_sRptDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
      string callaza_l_sReportsDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
      string callaza_l_sSchemaFileName = "KartaKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
      string callaza_l_sReportFileName = "KartaKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
      string callaza_l_sQueryFile = "CALLAZA_TKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;
      string callaza_l_sOutPutFullFileName = string.Empty, callaza_l_sLogOutputFileName = string.Empty;      
      string callaza_l_sIdentifierDM = "";
      DataTable callaza_l_dtMajetok = null;
      DataTable callaza_l_dtInfoOFirme = new DataTable();
      DataTable callaza_l_dtDokladyObstarania = null;
			DataSet callaza_l_dsMajetok = null;
      try
      {
        // The separator starts empty so the first item gets no leading comma; from the second item
        // on, each value is preceded by ",".
        string callaza_l_sComma = "";
          foreach (object callaza_l_osIdentifier in callaza_a_alIdentifierDM)
          {
  		      callaza_l_sIdentifierDM += callaza_l_sComma + callaza_l_osIdentifier.ToString();
				  callaza_l_sComma = ",";
			    }
        // From here on the steps match the single-identifier method, with the joined list in place
        // of one value.
        if (callaza_l_sIdentifierDM != string.Empty)
        {
          //SELECT
          string callaza_l_sSql = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sQueryFile, 9);
          // The joined list replaces the placeholder text as-is, with no quoting added around
          // individual items.
          callaza_l_sSql = callaza_l_sSql.Replace("callaza_parameter1", callaza_l_sIdentifierDM);
          callaza_l_sSql = callaza_l_sSql.Replace("callaza_parameter2", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_CLCReq);

          string callaza_l_sSql2 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sQueryFile, 7);
          callaza_l_sSql2 = callaza_l_sSql2.Replace("callaza_parameter", callaza_l_sIdentifierDM);

          string callaza_l_sSql1 = "";
          callaza_l_sSql1 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sQueryFile, 10);
          callaza_l_sSql1 = callaza_l_sSql1.Replace("callaza_parameter", callaza_l_sIdentifierDM);

          string callaza_l_sOpravky = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_sQueryFile, 3);
          callaza_l_sOpravky = callaza_l_sOpravky.Replace("callaza_parameter", callaza_l_sIdentifierDM);

          callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSql);

          string callaza_l_sFirmaNazov = "";
          string callaza_l_sPobocka = "";

          CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_l_sFirmaNazov);
          CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_l_sPobocka);

          callaza_l_dtInfoOFirme.Columns.Add("CompnyName", typeof(String));
          callaza_l_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(String));          
					DataRow callaza_l_RowInfoOFirme = callaza_l_dtInfoOFirme.NewRow();
          callaza_l_RowInfoOFirme["CompnyName"] = callaza_l_sFirmaNazov;
          callaza_l_RowInfoOFirme["CompnyAddr"] = callaza_l_sPobocka;
          callaza_l_dtInfoOFirme.Rows.Add(callaza_l_RowInfoOFirme);

          callaza_l_dtDokladyObstarania = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSql1);
          
          callaza_l_dsMajetok = new DataSet();
          // Same schema and constraint handling as the single-identifier method.
          callaza_l_dsMajetok.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemaFileName);
          callaza_l_dsMajetok.EnforceConstraints = false;
          CALLAZA_m_FillDataSetKarty(callaza_l_dsMajetok, callaza_l_dtMajetok, callaza_l_dtInfoOFirme, callaza_l_dtDokladyObstarania);
          callaza_l_sOutPutFullFileName = callaza_l_sRptDirectoryPath + callaza_l_sReportFileName;
          callaza_l_sLogOutputFileName = callaza_l_sReportsDirectoryPath;
          CALLAZA_ReportPDF callaza_l_clsPDF = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
          callaza_l_clsPDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsMajetok, callaza_l_sOutPutFullFileName, callaza_l_sLogOutputFileName);  
        }
      }
      catch (Exception ex)
      {
        // Rethrown after the finally block runs, as in the single-identifier method.
        throw ex;
      }
      finally
      {
        if (callaza_l_dtMajetok != null)
          callaza_l_dtMajetok.Dispose();
        if (callaza_l_dtInfoOFirme != null) 
          callaza_l_dtInfoOFirme.Dispose();
        if (callaza_l_dtDokladyObstarania != null) 
          callaza_l_dtDokladyObstarania.Dispose();
        if (callaza_l_dsMajetok != null) 
          callaza_l_dsMajetok.Dispose();
      }
    }      

    /// <summary>
    /// Copies each input row into a new Majetok row, in input order. The company name and address
    /// from the first info row are repeated on every row. An empty main table adds no rows, while
    /// an info table with no rows throws on Rows[0] for the first asset.
    /// </summary>
    private void CALLAZA_m_FillDataSetKarty(DataSet callaza_a_dsMajetok, DataTable callaza_a_dtMajetok,
                                       DataTable callaza_a_dtInfoOFirme, DataTable callaza_a_dtDokladyObstarania)
    {
      DataRow callaza_l_drMajetok = null;
      Hashtable callaza_l_htDochaNaTlac = new Hashtable();

      try
      {
        int callaza_l_iPocitadlo = 0;
        foreach (DataRow callaza_l_drRow in callaza_a_dtMajetok.Rows)
        {
          callaza_l_drMajetok = callaza_a_dsMajetok.Tables["Majetok"].NewRow();
          callaza_l_drMajetok["UctoJedn"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
          // Only carriage returns become ", ", so a CR LF pair turns into ", " followed by the
          // remaining line feed.
          callaza_l_drMajetok["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");
          callaza_l_drMajetok["Stredisko"] = callaza_l_drRow["Stredisko"];
          callaza_l_drMajetok["U_CALLAZA_EM"] = callaza_l_drRow["U_CALLAZA_EM"];
          callaza_l_htDochaNaTlac.Add(callaza_a_dsMajetok.Tables["Majetok"].Rows.Count, callaza_l_drRow["U_CALLAZA_EM"]);
          // The second part is added with " - " only when it has text. "A100" and "2" give "A100 -
          // 2", while an empty or DBNull second part gives "A100", because DBNull converts to an
          // empty string.
          callaza_l_drMajetok["InvCislo"] = callaza_l_drRow["U_CALLAZA_IC"]?.ToString() + (callaza_l_drRow["U_CALLAZA_IIC"].ToString() != "" ? " - " + callaza_l_drRow["U_CALLAZA_IIC"].ToString() : "");
          callaza_l_drMajetok["Nazov"] = callaza_l_drRow["U_CALLAZA_NM"];
          callaza_l_drMajetok["Popis"] = callaza_l_drRow["U_CALLAZA_PPM"];
          // A date whose text contains 1899 leaves DatumZarad unset. Other dates go through
          // ParseDateTime and are formatted with ToShortDateString in the current culture. DatObst
          // and DatVyrad below follow the same rule.
          if (callaza_l_drRow["U_CALLAZA_DZM"].ToString().IndexOf("1899") == -1)
            callaza_l_drMajetok["DatumZarad"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_drRow["U_CALLAZA_DZM"].ToString()).ToShortDateString();
          callaza_l_drMajetok["Trieda"] = callaza_l_drRow["Trieda"];
          callaza_l_drMajetok["VyrCislo"] = callaza_l_drRow["U_CALLAZA_VCM"];
          // Code and name are always joined with a single space, so two empty values still give "
          // ".
          callaza_l_drMajetok["Vyrobca"] = callaza_l_drRow["U_CALLAZA_VM"]?.ToString() + " " + callaza_l_drRow["VCardName"]?.ToString();
          callaza_l_drMajetok["RokVyroby"] = callaza_l_drRow["U_CALLAZA_RVM"];
          callaza_l_drMajetok["Dodavatel"] = callaza_l_drRow["U_CALLAZA_DM"]?.ToString() + " " + callaza_l_drRow["DCardName"]?.ToString();
          if (callaza_l_drRow["U_CALLAZA_DOM"].ToString().IndexOf("1899") == -1)
            callaza_l_drMajetok["DatObst"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_drRow["U_CALLAZA_DOM"].ToString()).ToShortDateString();
          callaza_l_drMajetok["VstCena"] = callaza_l_drRow["U_CALLAZA_OCM"];
          callaza_l_drMajetok["Mena"] = callaza_l_drRow["Mena"];
          // Looks up one text value by code, doubling single quotes so the value stays inside the
          // N'...' Unicode literal. The result is whatever GetFirstValueFromRecord returns for
          // that query. SposobVyrad below uses the same pattern on a different table.
          callaza_l_drMajetok["SposobObst"] = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_PSOP\" FROM \"@CALLAZA_MSOM\" WHERE \"U_CALLAZA_KSOM\"=N'" + callaza_l_drRow["U_CALLAZA_SOM"]?.ToString().Replace("'", "''") + "'");
          if (callaza_l_drRow["U_CALLAZA_DVM"].ToString().IndexOf("1899") == -1)
            callaza_l_drMajetok["DatVyrad"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_l_drRow["U_CALLAZA_DVM"].ToString()).ToShortDateString();
          callaza_l_drMajetok["PredajnaCena"] = callaza_l_drRow["U_CALLAZA_PCM"];
          callaza_l_drMajetok["SposobVyrad"] = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_PSVM\" FROM \"@CALLAZA_MSVM\" WHERE \"U_CALLAZA_KSVM\"=N'" + callaza_l_drRow["U_CALLAZA_SVM"]?.ToString().Replace("'", "''") + "'");
          // Counter and separator are reset for each main row, so document lists never run across
          // assets.
          int callaza_l_iPocetDokladov = 0;
          string callaza_l_sDokladyObst = "", callaza_l_sComma = "";
          if (callaza_a_dtDokladyObstarania != null)
          {
            // Quotes are doubled to fit DataTable.Select expression syntax. Documents ("FA",
            // "001") and ("", "002") give "FA 001, 002". If no document matches, CisDoklObst
            // becomes an empty string; if the document table is null, the column stays unset.
            foreach (DataRow callaza_l_drDoklad in callaza_a_dtDokladyObstarania.Select("U_CALLAZA_EM='" + callaza_l_drRow["U_CALLAZA_EM"].ToString().Replace("'", "''") + "'"))
            {
              // The separator stays empty for the first document and becomes ", " from the second
              // onward.
              if (callaza_l_iPocetDokladov > 0)
                callaza_l_sComma = ", ";
              // The type is followed by a space only when it is non-empty, so a document without a
              // type shows just its number.
              callaza_l_sDokladyObst += callaza_l_sComma + callaza_l_drDoklad["TypDokl"].ToString() + (callaza_l_drDoklad["TypDokl"].ToString()  == "" ? "" : " ") + callaza_l_drDoklad["CisDokl"].ToString();
              callaza_l_iPocetDokladov++;
            }
            callaza_l_drMajetok["CisDoklObst"] = callaza_l_sDokladyObst;
          }
          callaza_l_drMajetok["CisDoklVyrad"] = callaza_l_drRow["U_CALLAZA_CDVM"];
			    // Each row carries the current message language from CALLAZA_Lang.
			    callaza_l_drMajetok["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
          callaza_l_drMajetok["Pobocka"] = callaza_l_drRow["Pobocka"];
          callaza_l_drMajetok["Umiestnenie"] = callaza_l_drRow["U_CALLAZA_KUM"];
          // Code "K1" with name "Novak" gives "K1 - Novak". An empty name drops the " - " and
          // leaves just "K1".
          callaza_l_drMajetok["ZodpovednaOsoba"] = callaza_l_drRow["U_CALLAZA_KOZ"]?.ToString() + (callaza_l_drRow["ZodpovednaOsoba"].ToString() != "" ? " - " : "")  + callaza_l_drRow["ZodpovednaOsoba"]?.ToString();
          callaza_l_drMajetok["Projekt"] = callaza_l_drRow["U_CALLAZA_PRJ"];

          // The row joins the table only after every column has been set.
          callaza_a_dsMajetok.Tables["Majetok"].Rows.Add(callaza_l_drMajetok);
          
          callaza_l_iPocitadlo++;
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
  }
}
