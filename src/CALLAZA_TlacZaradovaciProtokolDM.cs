/*
 * Builds the commissioning record for one asset as a PDF. CALLAZA_m_TlacZaradovaciProtokolDM loads
 * queries 1 and 2 from the CALLAZA_TZP SQL source file and runs them, and also builds a one-row
 * company name and address table. CALLAZA_m_FillDataSet fills the ZaradProtDM, Majetok and
 * UctoPripady tables of a schema-defined dataset and links each row to its parent. When the asset
 * kind is "P", the dataset is renamed before CALLAZA_ReportPDF renders and saves it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
	public partial class CALLAZA_TlacZaradovaciProtokolDM
	{
		/// <summary>
		/// Stores the business object used for every query, admin lookup, value parse and path
		/// lookup in this class.
		/// </summary>
		public CALLAZA_TlacZaradovaciProtokolDM(CALLAZA_Bussiness callaza_a_clsBusiness)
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
		/// Set on each call to the print method and checked there after filling. It is held on the
		/// instance, so calls made on the same object share it.
		/// </summary>
		string callaza_i_sDruhMajetku = "";
		/// <summary>
		/// Builds and saves the commissioning record PDF for one asset. An empty identifier does
		/// nothing. Query 1 gives the entry rows and query 2 gives the asset row. Both replace
		/// every "callaza_parameter" token with the identifier.
		/// </summary>
		public void CALLAZA_m_TlacZaradovaciProtokolDM(string callaza_a_sIdentifierDM,string callaza_a_sDruhMajetku)
		{
			callaza_i_sDruhMajetku = callaza_a_sDruhMajetku;

			string callaza_l_sRptDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string callaza_l_sCurReptDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
			string callaza_l_sDSSchema = "ZaradovaciProtokolDM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			string callaza_l_sRptName = "ZaradovaciProtokolDM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension; 	
			string callaza_l_SQLFile = "CALLAZA_TZP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension; 	
			string callaza_l_sReportOutputFile = string.Empty; 
			string callaza_l_sReportDirectoryPath = string.Empty; 
			DataTable callaza_l_dtMajetok = null;
			// Created at declaration so the finally block always has it to dispose, even when the
			// identifier is empty.
			DataTable callaza_l_dtInfoOFirme = new DataTable();
			DataTable callaza_l_dtUctovnePripady = null;
			DataSet callaza_l_dsZaradProtDM = null;

			try
			{
				if (callaza_a_sIdentifierDM != string.Empty)
				{
					string callaza_l_sSQLCommand = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_SQLFile,1);
					callaza_l_sSQLCommand = callaza_l_sSQLCommand.Replace("callaza_parameter",CALLAZA_m_EscapeSqlValue(callaza_a_sIdentifierDM));
					
					string callaza_l_sSQLCommand2 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_SQLFile,2);
					callaza_l_sSQLCommand2 = callaza_l_sSQLCommand2.Replace("callaza_parameter",CALLAZA_m_EscapeSqlValue(callaza_a_sIdentifierDM));
					// Query 2 returns the asset row. CALLAZA_m_FillDataSet reads only Rows[0], so
					// an empty result throws there and the exception is passed up.
					callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSQLCommand2);

					// Both strings start empty, so the columns get empty text if
					// CALLAZA_m_GetAdminInfo leaves them unchanged.
					string callaza_l_sFirmaName = "";
					string callaza_l_sFirmaAddr = "";

					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader",ref callaza_l_sFirmaName);
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address",ref callaza_l_sFirmaAddr);
							
					callaza_l_dtInfoOFirme.Columns.Add("CompnyName",typeof(System.String));
					callaza_l_dtInfoOFirme.Columns.Add("CompnyAddr",typeof(System.String));
							
					DataRow drFirma = callaza_l_dtInfoOFirme.NewRow();
							
					drFirma["CompnyName"] = callaza_l_sFirmaName;
					drFirma["CompnyAddr"] = callaza_l_sFirmaAddr;
							
					callaza_l_dtInfoOFirme.Rows.Add(drFirma);
					
					callaza_l_dtUctovnePripady = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSQLCommand);
					callaza_l_dsZaradProtDM = new DataSet();
					callaza_l_dsZaradProtDM.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sDSSchema);
					// Turning constraints off lets the fill add child rows before SetParentRow
					// links them, without raising a constraint exception.
					callaza_l_dsZaradProtDM.EnforceConstraints = false;
					CALLAZA_m_FillDataSet(callaza_l_dsZaradProtDM,callaza_l_dtMajetok,callaza_l_dtInfoOFirme,callaza_l_dtUctovnePripady);
					// Only the kind "P" renames the dataset to "PM". Any other kind keeps the name
					// it had after ReadXmlSchema.
					if (callaza_i_sDruhMajetku == "P") callaza_l_dsZaradProtDM.DataSetName = "PM";
					callaza_l_sReportOutputFile = callaza_l_sRptDirectoryPath + callaza_l_sRptName;
					callaza_l_sReportDirectoryPath = callaza_l_sCurReptDirectoryPath;
					CALLAZA_ReportPDF callaza_l_clsReportPDF = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
					callaza_l_clsReportPDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsZaradProtDM,callaza_l_sReportOutputFile,callaza_l_sReportDirectoryPath);
				}
			}

			catch(Exception ex)
			{
				throw ex;
			}

			finally
			{
				// Runs on success and on failure, disposing only the objects that were actually
				// created.
				if (callaza_l_dtMajetok != null) callaza_l_dtMajetok.Dispose();
				if (callaza_l_dtInfoOFirme != null) callaza_l_dtInfoOFirme.Dispose();
				if (callaza_l_dtUctovnePripady != null) callaza_l_dtUctovnePripady.Dispose();
				if (callaza_l_dsZaradProtDM != null) callaza_l_dsZaradProtDM.Dispose();
			}
		}
		/// <summary>
		/// Fills one ZaradProtDM row with the company data and one Majetok row from asset row 0. It
		/// then adds a UctoPripady row for each entry, or a single row of DBNull values when there
		/// are none, and links each row to its parent.
		/// </summary>
		private void CALLAZA_m_FillDataSet(DataSet callaza_a_dsMajetok, DataTable callaza_a_dtMajetok,DataTable callaza_a_dtInfoOFirme,DataTable callaza_a_dtUctovnePripady)
		{
			DataRow dr = null;
			
			try
			{
				dr = callaza_a_dsMajetok.Tables["ZaradProtDM"].NewRow();
				dr["UctoJedn"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
				// Carriage returns in the address become ", ". For example, "Main 1\rTown" becomes
				// "Main 1, Town".
				dr["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r",", ");
 				callaza_a_dsMajetok.Tables["ZaradProtDM"].Rows.Add(dr);

				dr = callaza_a_dsMajetok.Tables["Majetok"].NewRow();
				// For example, IC 100 and IIC 2 give "100 - 2". An empty or DBNull IIC leaves just
				// "100".
				dr["InvCislo"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IC"] + ((callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IIC"].ToString() != "")?" - " + callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IIC"].ToString():"");
				dr["Nazov"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_NM"];
				// The date is written as a current-culture short date string only when its text
				// does not contain "1899". Otherwise DatumZarad stays unset.
				if (callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DZM"].ToString().IndexOf("1899") == -1) dr["DatumZarad"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DZM"].ToString()).ToShortDateString();
				dr["Odpis"] = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_POM\" FROM \"@CALLAZA_MOM\" WHERE \"U_CALLAZA_KOM\"=N'" + CALLAZA_m_EscapeSqlValue(callaza_a_dtMajetok.Rows[0]["U_CALLAZA_OM"].ToString()) + "'");
				dr["Trieda"] = callaza_a_dtMajetok.Rows[0]["Trieda"];
				// This asset query returns the columns OS, POS and KPOS, not the U_CALLAZA_OS,
				// U_CALLAZA_POS and U_CALLAZA_KPOS names that the removal protocol reads.
				dr["Skupina"] = callaza_a_dtMajetok.Rows[0]["OS"];
				dr["CZZDP30a"] = callaza_a_dtMajetok.Rows[0]["CZZDP30a"];
				dr["Polozka"] = callaza_a_dtMajetok.Rows[0]["POS"];
				dr["KP"] = callaza_a_dtMajetok.Rows[0]["KPOS"];
				dr["VyrCislo"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VCM"];
				dr["Vyrobca"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VM"] + " " + callaza_a_dtMajetok.Rows[0]["VCardName"];
				dr["RokVyroby"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_RVM"];
				dr["Dodavatel"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DM"] + " " + callaza_a_dtMajetok.Rows[0]["DCardName"];
				dr["VstCenaDanova"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VCMD"];
				dr["VstCena"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_OCM"];
				dr["Mena"] = callaza_a_dtMajetok.Rows[0]["Mena"];
				dr["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;

				callaza_a_dsMajetok.Tables["Majetok"].Rows.Add(dr);
				// The Majetok table started empty, so Rows[0] is the row just added. It is linked
				// to the single ZaradProtDM row.
				callaza_a_dsMajetok.Tables["Majetok"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["ZaradProtDM"].Rows[0]);
				
				if (callaza_a_dtUctovnePripady.Rows.Count > 0)
				{
					// i is the index of the row just added, which works because UctoPripady starts
					// empty.
					int i = 0;
					foreach (DataRow drUcP in callaza_a_dtUctovnePripady.Rows)
					{
						dr = callaza_a_dsMajetok.Tables["UctoPripady"].NewRow();

						dr["Typ"] = drUcP["U_CALLAZA_PPOH"];
						if (drUcP["U_CALLAZA_DPOH"].ToString().IndexOf("1899") == -1) dr["Datum"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(drUcP["U_CALLAZA_DPOH"].ToString()).ToShortDateString();
						// For example, TypDokl "FA" and CisDokl "123" give "FA 123". An empty
						// TypDokl gives "123".
						dr["CisDokl"] = drUcP["TypDokl"] + ((drUcP["TypDokl"].ToString()=="")?"":" ") + drUcP["CisDokl"];
						dr["Text"] = drUcP["U_CALLAZA_POO"];
						// Suma is parsed only when the text is not empty. Otherwise it stays
						// unset.
						if (drUcP["U_CALLAZA_SUMA"].ToString() != string.Empty) dr["Suma"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(drUcP["U_CALLAZA_SUMA"].ToString());						
						dr["Mena"] = drUcP["Mena"];						
						dr["Sposob"] = drUcP["U_CALLAZA_PSP"];						
						
						callaza_a_dsMajetok.Tables["UctoPripady"].Rows.Add(dr);
						callaza_a_dsMajetok.Tables["UctoPripady"].Rows[i].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[0]);
						i+=1;
					}
				}
				else
				{
					// With no entries, one row of DBNull values is still added and linked to the
					// asset, so the report has one child row.
					dr = callaza_a_dsMajetok.Tables["UctoPripady"].NewRow();
					dr["Typ"] = System.DBNull.Value;
					dr["Datum"] = System.DBNull.Value;
					dr["CisDokl"] = System.DBNull.Value;
					dr["Text"] = System.DBNull.Value;
					dr["Suma"] = System.DBNull.Value;
					dr["Sposob"] = System.DBNull.Value;
					callaza_a_dsMajetok.Tables["UctoPripady"].Rows.Add(dr);
					callaza_a_dsMajetok.Tables["UctoPripady"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[0]);
				}
			}
			
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Doubles each single quote so the value cannot end the quoted SQL literal early. For
		/// example, O'Neil becomes O''Neil. Null returns null.
		/// </summary>
		private static string CALLAZA_m_EscapeSqlValue(string callaza_a_sValue)
		{
			if (callaza_a_sValue == null) return null;
			return callaza_a_sValue.Replace("'","''");
		}
	}
}
