/*
 * Prepares the data for the TlacEvidenciaCenin report over a date range and can save it as a PDF.
 * The public method converts the dates, builds a one-row company table from admin info, loads
 * detail rows with an SQL statement taken from an XML file and loads totals rows from a stored
 * procedure. CALLAZA_m_FillDataSet then puts a header row, the detail rows and the totals rows
 * into a DataSet built from TlacEvidenciaCenin.xsd and links every child row to the header. It
 * computes each code's receipt and issue sums through the two summing methods.
 */
using System;
using System.Data;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Tlac evidencie cenin
	/// </summary>
	public partial class CALLAZA_TlacEvidenciaCenin
	{
		/// <summary>
		/// Only stores the business object that every other member uses.
		/// </summary>
		public CALLAZA_TlacEvidenciaCenin(CALLAZA_Bussiness callaza_a_clsBusiness)
		{
			callaza_i_clsBusiness = callaza_a_clsBusiness;
		}

		#region Properties
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{get{return this.callaza_i_clsBusiness;}}
		#endregion

		#region Metods
		/// <summary>
		/// Overload that always creates the PDF.
		/// </summary>
		public void CALLAZA_m_TlacEvidenciaCenin(string callaza_a_sDateFrom, string callaza_a_sDateTo, int callaza_a_iPobocka)
		{
			this.CALLAZA_m_TlacEvidenciaCenin(callaza_a_sDateFrom, callaza_a_sDateTo, callaza_a_iPobocka, true);
		}

		/// <summary>
		/// Does nothing at all when the start date is empty; the end date is not checked on its
		/// own. With callaza_a_bTlacit false the dataset is built but no PDF is created. Errors are
		/// passed on to the caller.
		/// </summary>
		public void CALLAZA_m_TlacEvidenciaCenin(string callaza_a_sDateFrom, string callaza_a_sDateTo, int callaza_a_iPobocka, bool callaza_a_bTlacit)
		{
			DataTable dtCeniny;
			DataTable dtSucty = null;
			// Gets exactly two string columns and one row, which CALLAZA_m_FillDataSet reads back
			// as row 0.
			DataTable dtRozhodnyCasFormul = new DataTable();
			CALLAZA_ReportPDF PDFReport;
			string sReportFilePath = "";
			string sPathPrinterOrFile = "";
			string sDateFrom, sDateTo;
			string sSql = "";
			sDateFrom = "";
			sDateTo = "";

			try
			{
				if(callaza_a_sDateFrom != "")
				{
					// Dates go into the SQL text converted with - as separator. The stored
					// procedure argument and the report header convert the same input again, with
					// an empty separator and with /.
					sDateFrom = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sDateFrom, "-", 
						this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
					sDateTo = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sDateTo, "-", 
						this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

					PDFReport = new CALLAZA_ReportPDF(this.CALLAZA_p_Bussiness);

					#region Nacitaj udaje o firme a naplni tabulku datami

					string sCompnyName = "";
					string sCompnyAddr = "";
					// PrintingHeader supplies the company name and Address the address, both
					// returned through ref arguments.
					this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref sCompnyName);
					this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref sCompnyAddr);

					dtRozhodnyCasFormul.Columns.Add("CompnyName", typeof(string));
					dtRozhodnyCasFormul.Columns.Add("CompnyAddr", typeof(string));

					DataRow dr = dtRozhodnyCasFormul.NewRow();
					dr["CompnyName"] = sCompnyName;
					dr["CompnyAddr"] = sCompnyAddr;

					dtRozhodnyCasFormul.Rows.Add(dr);
					#endregion	
					
					// Loads statement 2 of the XML file CALLAZA_TEC plus the SQL source extension.
					// Every callaza_parameter1 and callaza_parameter2 in it is then replaced with
					// the converted start and end dates as plain text.
					sSql = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath +
						"CALLAZA_TEC" + this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 2);
				
					sSql = sSql.Replace("callaza_parameter1", sDateFrom );
					sSql = sSql.Replace("callaza_parameter2", sDateTo);

							
					dtCeniny = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSql);
					CALLAZA_StoredProc clsStoredProc = new CALLAZA_StoredProc((CALLAZA_AddOn)this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn,
						this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
					System.Collections.ArrayList alSpSetting = new System.Collections.ArrayList();
					// The stored procedure gets a single argument, the start date converted with
					// an empty separator; the end date is not passed to it.
					alSpSetting.Add(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sDateFrom, "", 
						this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany));
					CALLAZA_ResultSP clsResultSP = clsStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetPrehladCenin", alSpSetting);
					// On an error or an empty result, dtSucty stays null and processing continues.
					// CALLAZA_m_FillDataSet then adds one blank totals row.
					if(!clsResultSP.CALLAZA_p_IsError && !clsResultSP.CALLAZA_p_IsResultTableNullRows)
					{
						dtSucty = clsResultSP.CALLAZA_p_ResultTable;
					}
					else
					{
						// The box shows the error code followed by the error text. It is also
						// shown when the call succeeded but returned no rows.
						this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(clsResultSP.CALLAZA_p_ErrorCode + clsResultSP.CALLAZA_p_ErrorMsg, 
							1, "", "", "");
					}
					// The schema must define the tables EvidenciaCenin, Ceniny and Sucty with the
					// column names CALLAZA_m_FillDataSet writes, plus relations from the header
					// table to the other two.
					DataSet dsData = PDFReport.CALLAZA_m_CreateDataSetFromXSDSchema(this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + "TlacEvidenciaCenin.xsd");
					dsData = this.CALLAZA_m_FillDataSet(dsData, dtRozhodnyCasFormul, dtCeniny, dtSucty, callaza_a_sDateFrom, callaza_a_sDateTo);
					sReportFilePath = this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath + 
						"TlacEvidenciaCenin"+ this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension ;
					// The PDF is produced from the report file in the rpt directory, and its
					// output goes under the reports directory.
					sPathPrinterOrFile = this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
					
					if(callaza_a_bTlacit)
					{
						PDFReport.CALLAZA_m_CreatePDFAndSave(dsData, sReportFilePath, sPathPrinterOrFile);
					}
					
				}
			}
			catch(System.Exception err)
			{
				throw err;
			}
		}

		/// <summary>
		/// Adds the header row first. It is row 0 of EvidenciaCenin, and every Ceniny and Sucty row
		/// is attached to it. Each child table gets at least one row: when its source is null or
		/// empty a single blank row is added, and in Sucty that row carries only Jazyk.
		/// </summary>
		private DataSet CALLAZA_m_FillDataSet(DataSet callaza_a_dsEvidenciaCenin, DataTable callaza_a_dtInfoOFirme, 
			DataTable callaza_a_dtCeniny, DataTable callaza_a_dtSucty, string callaza_a_sDateFrom, string callaza_a_sDateTo)
		{						
			DataRow drRow = null;
			try
			{
				drRow = callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].NewRow();
				drRow["UctJednotka"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
				// Carriage returns in the address become comma separators, so A\rB reads A, B; a
				// line feed that follows is kept.
				drRow["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");
				drRow["DatumOd"] = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sDateFrom, "/", 
					this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
				drRow["DatumDo"] = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_a_sDateTo, "/", 
					this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
				// Jazyk records the current message language from CALLAZA_Lang, both in the header
				// and in each Sucty row.
				drRow["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
				callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows.Add(drRow);
				if(callaza_a_dtCeniny != null)
				{
					if(callaza_a_dtCeniny.Rows.Count > 0)
					{
						int iIndex = 0;
						foreach (DataRow drowCenina in callaza_a_dtCeniny.Rows)
						{
							drRow = callaza_a_dsEvidenciaCenin.Tables["Ceniny"].NewRow();
							drRow["InvCislo"] = drowCenina["U_CALLAZA_IC"];
							// The date text is parsed by the business helper and written with
							// ToShortDateString, so its form follows the current thread culture.
							drRow["Datum"] = 
								this.callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(drowCenina["U_CALLAZA_DOM"].ToString()).ToShortDateString();
							drRow["DefiniciaZapisu"] = drowCenina["U_CALLAZA_PCEN"];
							drRow["Prijem"] = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(drowCenina["U_CALLAZA_OCM"].ToString());
							drRow["Vydaj"] = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(drowCenina["U_CALLAZA_CMDO"].ToString());
							drRow["DruhCeniny"] = drowCenina["U_CALLAZA_KCEN"];
							callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows.Add(drRow);
							// iIndex equals the new row's position only because Ceniny starts
							// empty in the freshly built DataSet. SetParentRow links the row
							// through the schema relation to header row 0.
							callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows[iIndex].SetParentRow(
								callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
							iIndex++;
						}
					}
					else
					{
						drRow = callaza_a_dsEvidenciaCenin.Tables["Ceniny"].NewRow();
						callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows.Add(drRow);
						// The blank row is row 0 and is linked to the header in the same way as
						// real rows.
						callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows[0].SetParentRow(
							callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
					}
				}
				else
				{
					drRow = callaza_a_dsEvidenciaCenin.Tables["Ceniny"].NewRow();
					callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows.Add(drRow);
					callaza_a_dsEvidenciaCenin.Tables["Ceniny"].Rows[0].SetParentRow(
						callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
				}

				if(callaza_a_dtSucty != null)
				{
					if(callaza_a_dtSucty.Rows.Count > 0)
					{
						int iIndex = 0;
						foreach (DataRow drowCenina in callaza_a_dtSucty.Rows)
						{
							drRow = callaza_a_dsEvidenciaCenin.Tables["Sucty"].NewRow();
							// PocStav, Kod and Ceniny are the columns read from the stored
							// procedure's result table.
							drRow["PociatocnyStav"] = 
								this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(drowCenina["PocStav"].ToString());
							drRow["DruhCeniny"] = drowCenina["Kod"];
							drRow["PopisCeniny"] = drowCenina["Ceniny"];
							// The sums come from the detail rows whose U_CALLAZA_KCEN equals this
							// row's Kod, so a code with no detail rows gets 0 in both.
							drRow["SumaPrijem"] = this.CALLAZA_m_GetSumaPrijem(callaza_a_dtCeniny, drowCenina["Kod"].ToString());
							drRow["SumaVydaj"] = this.CALLAZA_m_GetSumaVydaj(callaza_a_dtCeniny, drowCenina["Kod"].ToString());
							drRow["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
							callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows.Add(drRow);
							callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows[iIndex].SetParentRow(
								callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
							iIndex++;
						}
					}
					else
					{
						drRow = callaza_a_dsEvidenciaCenin.Tables["Sucty"].NewRow();
						drRow["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
						callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows.Add(drRow);
						callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows[0].SetParentRow(
							callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
					}
				}
				else
				{
					drRow = callaza_a_dsEvidenciaCenin.Tables["Sucty"].NewRow();
					drRow["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
					callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows.Add(drRow);
					callaza_a_dsEvidenciaCenin.Tables["Sucty"].Rows[0].SetParentRow(
						callaza_a_dsEvidenciaCenin.Tables["EvidenciaCenin"].Rows[0]);
				}
			}
			catch(System.Exception err)
			{
				throw err;
			}
			return callaza_a_dsEvidenciaCenin;
		}

		/// <summary>
		/// Sums U_CALLAZA_OCM over the rows whose U_CALLAZA_KCEN equals the code. Rows with 10 and
		/// 5.5 for code "A" give 15.5. The first match is stored as text and later sums as decimal,
		/// and both are parsed back through ToString. Returns 0 when no row matches.
		/// </summary>
		private decimal CALLAZA_m_GetSumaPrijem(DataTable callaza_a_dtCeniny, string callaza_a_sKod)
		{
			System.Collections.Hashtable hstbl;
			string sPrijem = "";
			decimal dPrijem = 0;
			try
			{
				hstbl = new System.Collections.Hashtable();
				foreach (DataRow drowCenina in callaza_a_dtCeniny.Rows)
				{
					// Codes are compared as text, exactly and case-sensitively.
					if(drowCenina["U_CALLAZA_KCEN"].ToString() == callaza_a_sKod)
					{
						if(hstbl.Contains(callaza_a_sKod))
						{
							sPrijem = hstbl[callaza_a_sKod].ToString();
							dPrijem = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(sPrijem) + 
								this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(drowCenina["U_CALLAZA_OCM"].ToString());
							// Hashtable.Add throws on an existing key, so the old total is removed
							// before the new one is stored.
							hstbl.Remove(callaza_a_sKod);
							hstbl.Add(callaza_a_sKod, dPrijem);
						}
						else
						{
							hstbl.Add(callaza_a_sKod, drowCenina["U_CALLAZA_OCM"].ToString());
						}
					}
				}
				// The table only ever holds this one key, so after the loop it holds either the
				// total or nothing.
				if(hstbl.Contains(callaza_a_sKod))
				{
					dPrijem = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(hstbl[callaza_a_sKod].ToString());
				}
			}
			catch (System.Exception err)
			{
				throw err;
			}
			return dPrijem;
		}

		/// <summary>
		/// Same as CALLAZA_m_GetSumaPrijem, summing U_CALLAZA_CMDO instead.
		/// </summary>
		private decimal CALLAZA_m_GetSumaVydaj(DataTable callaza_a_dtCeniny, string callaza_a_sKod)
		{
			System.Collections.Hashtable hstbl;
			string sVydaj = "";
			decimal dVydaj = 0;
			try
			{
				hstbl = new System.Collections.Hashtable();
				foreach (DataRow drowCenina in callaza_a_dtCeniny.Rows)
				{
					// A detail row counts only when its code text matches exactly.
					if(drowCenina["U_CALLAZA_KCEN"].ToString() == callaza_a_sKod)
					{
						if(hstbl.Contains(callaza_a_sKod))
						{
							sVydaj = hstbl[callaza_a_sKod].ToString();
							dVydaj = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(sVydaj) + 
								this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(drowCenina["U_CALLAZA_CMDO"].ToString());
							// As in CALLAZA_m_GetSumaPrijem, removing the key first avoids the
							// duplicate-key exception from Add.
							hstbl.Remove(callaza_a_sKod);
							hstbl.Add(callaza_a_sKod, dVydaj);
						}
						else
						{
							hstbl.Add(callaza_a_sKod, drowCenina["U_CALLAZA_CMDO"].ToString());
						}
					}
				}
				// With no matching row, dVydaj keeps its starting value of 0.
				if(hstbl.Contains(callaza_a_sKod))
				{
					dVydaj = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(hstbl[callaza_a_sKod].ToString());
				}
			}
			catch (System.Exception err)
			{
				throw err;
			}
			return dVydaj; 
		}
		#endregion Metods

	}
}
