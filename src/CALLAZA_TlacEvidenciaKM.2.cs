/*
 * Runs a stored procedure with the report filters, loads a data set whose tables come from an XML
 * schema file, fills it and hands it to the PDF writer. CALLAZA_m_TlacEvidenciaKM builds the
 * parameter lists and calls the procedure. It also collects the company name and address into a
 * one-row table. Only when the procedure reports no error does it call CALLAZA_m_FillDataSet and
 * then CALLAZA_ReportPDF. The fill adds one EvidenciaKM header row, the asset rows and optional
 * subtotal rows in KM, and one Sucty totals row, each linked to that header.
 */
using System;
using System.Data;
using DataTable = System.Data.DataTable;
using System.Collections;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using SAPbouiCOM;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Builds the data set for the low-value asset register report and saves it as a PDF. The
	/// active and retired totals are instance fields that are reset at the start of each fill.
	/// </summary>
	public class CALLAZA_TlacEvidenciaKM
	{

		/// <summary>
		/// Supplies the add-on settings, the company connection, admin info lookups and the parse
		/// and date helpers used throughout.
		/// </summary>
		private CALLAZA_Bussiness callaza_i_clsBusiness;
		/// <summary>
		/// Sum of parsed acquisition prices of ordinary rows with an empty retirement date; set to
		/// zero at the start of each fill, so it reflects only the latest fill.
		/// </summary>
		private decimal callaza_i_dSumaAktivnehoMajetku;
		/// <summary>
		/// Same as the active total, but for ordinary rows whose retirement date is not empty.
		/// </summary>
		private decimal callaza_i_dSumaVyradenehoMajetku;

		public CALLAZA_TlacEvidenciaKM(CALLAZA_Bussiness callaza_a_clsBusiness)
		{
			callaza_i_clsBusiness = callaza_a_clsBusiness;
		}

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get
			{
				return callaza_i_clsBusiness;
			}
		}

		/// <summary>
		/// If the procedure reports an error, its description is shown in a message box and no PDF
		/// is produced. The subtotal flag is not sent to the procedure; it only affects the fill.
		/// </summary>
		public void CALLAZA_m_TlacEvidenciaKM(string callaza_a_sDatumOd, string callaza_a_sDatumDo, string callaza_a_sStredisko,
									string callaza_a_sProjekt, string callaza_a_sUmiestnenie, string callaza_a_sZodpOsoba,
									string callaza_a_sDruhMajetku, string callaza_a_sTriedenie, string callaza_a_sTriedenieSumar, int callaza_a_iPobocka)
		{
			string reportPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string reportsDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
			// The schema and the layout share the stem "TlacEvidenciaKM" and differ only by their
			// configured extensions.
			string reportSchemaName = "TlacEvidenciaKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			string reportFileName = "TlacEvidenciaKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
			string callaza_lsPath = string.Empty;
			string callaza_lsReportPath = string.Empty;
			DataTable CALLAZA_dtMajetok = null;
			DataTable callaza_ltInfoOFirme = new DataTable();
			DataSet callaza_ltMajetok = null;
			try
			{
				// The two lists are parallel: the value at index i is sent with the type code at
				// index i. Their thirteen entries follow the procedure's parameter order, so an
				// insertion shifts every later argument.
				ArrayList callaza_lParams = new ArrayList();
				ArrayList callaza_lParamsTypes = new ArrayList();

				callaza_lParams.Add(callaza_a_sDatumOd);
				callaza_lParamsTypes.Add("V");

				callaza_lParams.Add(callaza_a_sDatumDo);
				callaza_lParamsTypes.Add("V");

				callaza_lParams.Add(callaza_a_sStredisko);
				callaza_lParamsTypes.Add("NV");

				callaza_lParams.Add(callaza_a_sProjekt);
				callaza_lParamsTypes.Add("NV");

				callaza_lParams.Add(callaza_a_sUmiestnenie);
				callaza_lParamsTypes.Add("NV");

				callaza_lParams.Add(callaza_a_sZodpOsoba);
				callaza_lParamsTypes.Add("NV");

				callaza_lParams.Add(callaza_a_sDruhMajetku);
				callaza_lParamsTypes.Add("V");

				// Empty strings here and in the last three slots keep the remaining arguments in
				// their positions.
				callaza_lParams.Add("");
				callaza_lParamsTypes.Add("NV");

				callaza_lParams.Add(callaza_a_sTriedenie);
				callaza_lParamsTypes.Add("NV");

				// The branch is the only integer argument and is paired with the "I" code.
				callaza_lParams.Add(callaza_a_iPobocka);
				callaza_lParamsTypes.Add("I");

				callaza_lParams.Add("");
				callaza_lParamsTypes.Add("NV");

				callaza_lParams.Add("");
				callaza_lParamsTypes.Add("V");

				callaza_lParams.Add("");
				callaza_lParamsTypes.Add("NV");

				CALLAZA_StoredProc callaza_i_clsSP = new CALLAZA_StoredProc(
					callaza_i_clsBusiness.CALLAZA_p_AddOn,
					callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
				// The procedure name joins "sp_", the configured prefix, the add-on code and
				// "_EvidenciaKM"; for prefix "X" and code "Y" it is "sp_XY_EvidenciaKM".
				CALLAZA_ResultSP callaza_clsResultObject = callaza_i_clsSP.CALLAZA_m_RunSP(
					"sp_" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_EvidenciaKM",
					callaza_lParams,
					callaza_lParamsTypes);

				if (callaza_clsResultObject.CALLAZA_p_IsError)
					callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_clsResultObject.CALLAZA_p_ErrorDescription, 1, "", "", "");
				else
				{
					CALLAZA_dtMajetok = callaza_clsResultObject.CALLAZA_p_ResultTable;

					string strCommpanyName = "";
					string strNazovFirmy = "";
					// The PrintingHeader value becomes CompnyName and the Address value becomes
					// CompnyAddr, whatever the local variable names suggest.
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref strCommpanyName);
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref strNazovFirmy);

					callaza_ltInfoOFirme.Columns.Add("CompnyName", typeof(System.String));
					callaza_ltInfoOFirme.Columns.Add("CompnyAddr", typeof(System.String));
					DataRow callaza_lrkSetVsetkychKM = callaza_ltInfoOFirme.NewRow();

					callaza_lrkSetVsetkychKM["CompnyName"] = strCommpanyName;
					callaza_lrkSetVsetkychKM["CompnyAddr"] = strNazovFirmy;

					callaza_ltInfoOFirme.Rows.Add(callaza_lrkSetVsetkychKM);

					// The fill looks up the tables EvidenciaKM, KM and Sucty by name, so the
					// schema file must define them.
					callaza_ltMajetok = new DataSet();
					callaza_ltMajetok.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + reportSchemaName);
					// With constraints off, the schema's constraints are not checked while rows
					// are added and then linked to their parent.
					callaza_ltMajetok.EnforceConstraints = false;
					this.CALLAZA_m_FillDataSet(callaza_ltMajetok, CALLAZA_dtMajetok, callaza_ltInfoOFirme, callaza_a_sDatumOd, callaza_a_sDatumDo, callaza_a_sTriedenieSumar);

					//.........Report layout and DataSet fill
					callaza_lsPath = reportPath + reportFileName;
					callaza_lsReportPath = reportsDirectoryPath;

					CALLAZA_ReportPDF callaza_lsPDFReport = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
					callaza_lsPDFReport.CALLAZA_m_CreatePDFAndSave(callaza_ltMajetok, callaza_lsPath, callaza_lsReportPath);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Runs whether the procedure, the fill or the PDF step succeeded or threw, and
				// also disposes the result table taken from the procedure.
				if (CALLAZA_dtMajetok != null) CALLAZA_dtMajetok.Dispose();
				if (callaza_ltInfoOFirme != null) callaza_ltInfoOFirme.Dispose();
				if (callaza_ltMajetok != null) callaza_ltMajetok.Dispose();
			}
		}

		/// <summary>
		/// Reads Rows[0] of the company table, so that table needs at least one row. KM row indexes
		/// start at 0, so KM is expected to be empty on entry.
		/// </summary>
		private void CALLAZA_m_FillDataSet(DataSet callaza_a_dsMajetok, DataTable callaza_a_dtMajetok, DataTable callaza_a_dtInfoOFirme,
								string callaza_a_sDatumOd, string callaza_a_sDatumDo, string callaza_a_sTriedenieSumar)
		{
			DataRow callaza_lrkSetVsetkychKM = null;
			try
			{
				callaza_lrkSetVsetkychKM = callaza_a_dsMajetok.Tables["EvidenciaKM"].NewRow();

				callaza_lrkSetVsetkychKM["UctJednotka"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
				// Carriage returns become ", " so the address prints on one line; "Street 1\rCity"
				// becomes "Street 1, City".
				callaza_lrkSetVsetkychKM["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");

				String strDateSap;
				// An empty date leaves the column unset. A non-empty one is converted to SAP form
				// and back with "/" as separator before it is stored.
				if (callaza_a_sDatumOd != "")
				{
					strDateSap = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_a_sDatumOd);
					callaza_lrkSetVsetkychKM["DatumOD"] = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(strDateSap, "/", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
				}
				if (callaza_a_sDatumDo != "")
				{
					strDateSap = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSap(callaza_a_sDatumDo);
					callaza_lrkSetVsetkychKM["DatumDO"] = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(strDateSap, "/", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
				}

				string sCurrency = "";
				CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("LocalCurrency", ref sCurrency);
				callaza_lrkSetVsetkychKM["Mena"] = sCurrency;
				// The language is read from the static messages language setting.
				callaza_lrkSetVsetkychKM["Jazyk"] = CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng;

				callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows.Add(callaza_lrkSetVsetkychKM);
				// Holds the index of the next KM row, so each row just added can be found again to
				// set its parent.
				int iMajetokCount = 0;
				callaza_i_dSumaAktivnehoMajetku = 0m;
				callaza_i_dSumaVyradenehoMajetku = 0m;
				if (callaza_a_dtMajetok != null)
				{
					if (callaza_a_dtMajetok.Rows.Count > 0)
					{
						// First pass: marker rows are skipped, so all ordinary rows land in KM
						// first, in procedure order.
						foreach (DataRow lrDataRow in callaza_a_dtMajetok.Rows)
						{
							if (lrDataRow["U_CALLAZA_IC"].ToString() == "999999999999999999" || lrDataRow["U_CALLAZA_IC"].ToString() == "ZZZZZZZZZZZZZZZZZZ")
								continue;
							callaza_lrkSetVsetkychKM = callaza_a_dsMajetok.Tables["KM"].NewRow();
							callaza_lrkSetVsetkychKM["Stredisko"] = lrDataRow["Stredisko"];
							callaza_lrkSetVsetkychKM["Projekty"] = lrDataRow["Projekty"];
							callaza_lrkSetVsetkychKM["Umiestnenie"] = lrDataRow["Umiestnenie"];
							callaza_lrkSetVsetkychKM["ZodpOsoba"] = lrDataRow["ZodpOsoba"];
							callaza_lrkSetVsetkychKM["InvCislo"] = lrDataRow["InvCislo"];
							callaza_lrkSetVsetkychKM["Nazov"] = lrDataRow["Nazov"];
							callaza_lrkSetVsetkychKM["U_CALLAZA_IC"] = lrDataRow["U_CALLAZA_IC"];
							callaza_lrkSetVsetkychKM["DatumZaradenia"] = lrDataRow["DatumZaradenia"];
							// An empty price leaves ObstarCena unset; quantity is parsed every
							// time.
							if (lrDataRow["ObstarCena"].ToString() != string.Empty)
								callaza_lrkSetVsetkychKM["ObstarCena"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(lrDataRow["ObstarCena"].ToString());
							callaza_lrkSetVsetkychKM["Mnozstvo"] = callaza_i_clsBusiness.CALLAZA_m_ParseInt(lrDataRow["Mnozstvo"].ToString());
							//..........................kniha majetku........................//
							callaza_lrkSetVsetkychKM["DatumVyradenia"] = lrDataRow["DatumVyradenia"];

							callaza_a_dsMajetok.Tables["KM"].Rows.Add(callaza_lrkSetVsetkychKM);
							// Links the row to the single header row added above.
							callaza_a_dsMajetok.Tables["KM"].Rows[iMajetokCount].SetParentRow(callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows[0]);
							iMajetokCount += 1;
						}

						bool data_IC_Set = true; //Pri generovani S konci podsuctov sa zobrazi aj prveho riadka podsuctu
						// Second pass: subtotal rows are appended after every ordinary row, and
						// ordinary rows feed the two totals.
						foreach (DataRow lrDataRow in callaza_a_dtMajetok.Rows)
						{
							// Rows whose U_CALLAZA_IC equals either marker value are subtotal rows
							// from the procedure. They never count towards the active or retired
							// totals. They are copied into the report only when subtotals are
							// requested with "Y".
							if (lrDataRow["U_CALLAZA_IC"].ToString() == "999999999999999999" || lrDataRow["U_CALLAZA_IC"].ToString() == "ZZZZZZZZZZZZZZZZZZ")
							{
								// Only an exact "Y" adds subtotal rows; otherwise marker rows are
								// dropped entirely.
								if (callaza_a_sTriedenieSumar == "Y")
								{
									callaza_lrkSetVsetkychKM = callaza_a_dsMajetok.Tables["KM"].NewRow();
									callaza_lrkSetVsetkychKM["Stredisko"] = lrDataRow["Stredisko"];
									callaza_lrkSetVsetkychKM["Umiestnenie"] = lrDataRow["Umiestnenie"];
									callaza_lrkSetVsetkychKM["ZodpOsoba"] = lrDataRow["ZodpOsoba"];
									callaza_lrkSetVsetkychKM["U_CALLAZA_IC"] = lrDataRow["U_CALLAZA_IC"];
									if (lrDataRow["ObstarCena"].ToString() != string.Empty)
										callaza_lrkSetVsetkychKM["ObstarCena"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(lrDataRow["ObstarCena"].ToString());
									// The copied marker at U_CALLAZA_IC is overwritten: the first
									// subtotal row gets "StartMedziSucty" and every later one
									// "MedziSucty", so three subtotal rows give Start, Medzi,
									// Medzi.
									if (data_IC_Set)
									{
										callaza_lrkSetVsetkychKM["U_CALLAZA_IC"] = "StartMedziSucty";
										data_IC_Set = false;
									}
									else
									{
										callaza_lrkSetVsetkychKM["U_CALLAZA_IC"] = "MedziSucty";
									}
									callaza_a_dsMajetok.Tables["KM"].Rows.Add(callaza_lrkSetVsetkychKM);
									callaza_a_dsMajetok.Tables["KM"].Rows[iMajetokCount].SetParentRow(callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows[0]);
									iMajetokCount += 1;
								}
							}
							else
							{
								// The retirement date decides which total a price goes to; rows
								// with an empty price count in neither. Prices 100 (no date), 40
								// (dated) and an empty one give 100 active and 40 retired.
								if (lrDataRow["DatumVyradenia"].ToString() == string.Empty && lrDataRow["ObstarCena"].ToString() != string.Empty)
									callaza_i_dSumaAktivnehoMajetku = callaza_i_dSumaAktivnehoMajetku + callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(lrDataRow["ObstarCena"].ToString());
								if (lrDataRow["DatumVyradenia"].ToString() != string.Empty && lrDataRow["ObstarCena"].ToString() != string.Empty)
									callaza_i_dSumaVyradenehoMajetku = callaza_i_dSumaVyradenehoMajetku + callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(lrDataRow["ObstarCena"].ToString());
							}
						}
					}
					else
					{
						// With zero result rows, one blank KM row is still added and linked, so
						// the header keeps a child row.
						callaza_lrkSetVsetkychKM = callaza_a_dsMajetok.Tables["KM"].NewRow();
						callaza_a_dsMajetok.Tables["KM"].Rows.Add(callaza_lrkSetVsetkychKM);
						callaza_a_dsMajetok.Tables["KM"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows[0]);
					}
				}
				else
				{
					// A null result table is handled the same way as an empty one.
					callaza_lrkSetVsetkychKM = callaza_a_dsMajetok.Tables["KM"].NewRow();
					callaza_a_dsMajetok.Tables["KM"].Rows.Add(callaza_lrkSetVsetkychKM);
					callaza_a_dsMajetok.Tables["KM"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows[0]);
				}
				//.......................Kniha majetku - Sucty.....................//
				callaza_lrkSetVsetkychKM = callaza_a_dsMajetok.Tables["Sucty"].NewRow();
				callaza_lrkSetVsetkychKM["SumaAktMaj"] = callaza_i_dSumaAktivnehoMajetku;
				callaza_lrkSetVsetkychKM["SumaVyrMaj"] = callaza_i_dSumaVyradenehoMajetku;
				callaza_a_dsMajetok.Tables["Sucty"].Rows.Add(callaza_lrkSetVsetkychKM);
				callaza_a_dsMajetok.Tables["Sucty"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["EvidenciaKM"].Rows[0]);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
