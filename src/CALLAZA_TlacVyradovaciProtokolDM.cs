/*
 * Builds the asset removal protocol as a PDF for one asset identifier and an optional movement ID.
 * CALLAZA_m_TlacVyradovaciProtokolDM loads queries 1 and 8 from the CALLAZA_TVP SQL source file,
 * fills in their tokens and runs them, and also builds a one-row table holding the company name
 * and address. CALLAZA_m_FillDataSet copies these into a dataset whose VyradProtDM, Majetok and
 * Vyradenie tables come from an XML schema. It runs queries 2 to 7 for single amounts and links
 * each row to its parent row. The filled dataset then goes to CALLAZA_ReportPDF, which renders and
 * saves it.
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
	public partial class CALLAZA_TlacVyradovaciProtokolDM
	{
		/// <summary>
		/// Stores the business object used for every query, admin lookup, value parse and path
		/// lookup in this class.
		/// </summary>
		public CALLAZA_TlacVyradovaciProtokolDM(CALLAZA_Bussiness callaza_a_clsBusiness)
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
		/// An empty identifier skips all work. A null identifier is not equal to string.Empty, so
		/// it still goes through, and Replace with a null value removes the token from the query.
		/// </summary>
		public void CALLAZA_m_TlacVyradovaciProtokolDM(string callaza_a_sIdentifierDM,string callaza_a_sIDPohybu)
		{
			// The report template is looked up in the Rpt directory, while the finished output
			// goes to the Reports directory.
			string callaza_l_sRptDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string callaza_l_sCurReptDirectoryPath = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
			string callaza_l_sDSSchema = "VyradovaciProtokolDM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			string callaza_l_sRptName = "VyradovaciProtokolDM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension; 	
			string callaza_l_SQLFile = "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension; 	
			string callaza_l_sReportOutputFile = string.Empty; 
			string callaza_l_sReportDirectoryPath = string.Empty; 
			DataTable callaza_l_dtMajetok = null;
			// This table is created up front, unlike the others, so the finally block disposes it
			// even when the identifier is empty.
			DataTable callaza_l_dtInfoOFirme = new DataTable();
			DataTable callaza_l_dtVyradenie = null;
			DataSet callaza_l_dsVyradProtDM = null;

			try
			{
				if (callaza_a_sIdentifierDM != string.Empty)
				{
					string callaza_l_sSQLCommand = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_SQLFile,1);
					// Every value goes through CALLAZA_m_EscapeSqlValue because it is pasted
					// between quotes in the query text.
					callaza_l_sSQLCommand = callaza_l_sSQLCommand.Replace("callaza_parameter1",CALLAZA_m_EscapeSqlValue(callaza_a_sIdentifierDM));
					// Only an empty string takes this branch. Here callaza_parameter21 becomes
					// empty and callaza_parameter22 becomes "--", which turns the rest of that
					// line into an SQL comment. The else branch does the reverse, so exactly one
					// of the two marked lines stays active. A null movement ID goes to the else
					// branch.
					if (callaza_a_sIDPohybu == "")
					{
						callaza_l_sSQLCommand = callaza_l_sSQLCommand.Replace("callaza_parameter21","");
						callaza_l_sSQLCommand = callaza_l_sSQLCommand.Replace("callaza_parameter22","--");
					}
					else
					{
						callaza_l_sSQLCommand = callaza_l_sSQLCommand.Replace("callaza_parameter21","--");
						callaza_l_sSQLCommand = callaza_l_sSQLCommand.Replace("callaza_parameter22","");
						// callaza_parameter23 is replaced only in this branch. For example, a
						// movement ID of 15 puts 15 where the token was.
						callaza_l_sSQLCommand = callaza_l_sSQLCommand.Replace("callaza_parameter23",CALLAZA_m_EscapeSqlValue(callaza_a_sIDPohybu));
					}

					// Query 8 returns the asset row. CALLAZA_m_FillDataSet reads only its Rows[0],
					// so if no row comes back an IndexOutOfRangeException is thrown and passed up
					// to the caller.
					string callaza_l_sSQLCommand2 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_l_SQLFile,8);
					callaza_l_sSQLCommand2 = callaza_l_sSQLCommand2.Replace("callaza_parameter1",CALLAZA_m_EscapeSqlValue(callaza_a_sIdentifierDM));
					// The movement ID replaces callaza_parameter2 here even when it is empty.
					// Because callaza_parameter1 was replaced first, any "callaza_parameter1…"
					// text is already gone before this step.
					callaza_l_sSQLCommand2 = callaza_l_sSQLCommand2.Replace("callaza_parameter2",CALLAZA_m_EscapeSqlValue(callaza_a_sIDPohybu));
					callaza_l_dtMajetok = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSQLCommand2);

					// Both strings start empty, so the columns get empty text if
					// CALLAZA_m_GetAdminInfo leaves them unchanged.
					string callaza_l_sFirmaName = "";
					string callaza_l_sFirmaAddr = "";

					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader",ref callaza_l_sFirmaName);
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address",ref callaza_l_sFirmaAddr);
							
					// This is a one-row table because CALLAZA_m_FillDataSet reads only Rows[0].
					callaza_l_dtInfoOFirme.Columns.Add("CompnyName",typeof(System.String));
					callaza_l_dtInfoOFirme.Columns.Add("CompnyAddr",typeof(System.String));
							
					DataRow drFirma = callaza_l_dtInfoOFirme.NewRow();
							
					drFirma["CompnyName"] = callaza_l_sFirmaName;
					drFirma["CompnyAddr"] = callaza_l_sFirmaAddr;
							
					callaza_l_dtInfoOFirme.Rows.Add(drFirma);
					
					// Query 1 returns the removal entries. It may return no rows, and
					// CALLAZA_m_FillDataSet handles that case.
					callaza_l_dtVyradenie = callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_l_sSQLCommand);
					callaza_l_dsVyradProtDM = new DataSet();
					// ReadXmlSchema gives empty tables whose names and columns must match the ones
					// CALLAZA_m_FillDataSet writes.
					callaza_l_dsVyradProtDM.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sDSSchema);
					// With constraints off, rows can be added to child tables before SetParentRow
					// links them, without raising a constraint exception during the fill.
					callaza_l_dsVyradProtDM.EnforceConstraints = false;
					CALLAZA_m_FillDataSet(callaza_l_dsVyradProtDM,callaza_l_dtMajetok,callaza_l_dtInfoOFirme,callaza_l_dtVyradenie,callaza_a_sIdentifierDM);
					callaza_l_sReportOutputFile = callaza_l_sRptDirectoryPath + callaza_l_sRptName;
					callaza_l_sReportDirectoryPath = callaza_l_sCurReptDirectoryPath;
					CALLAZA_ReportPDF callaza_l_clsReportPDF = new CALLAZA_ReportPDF(callaza_i_clsBusiness);
					// Passes the filled dataset, the template path and the output directory to
					// CALLAZA_ReportPDF, which renders and saves the PDF.
					callaza_l_clsReportPDF.CALLAZA_m_CreatePDFAndSave(callaza_l_dsVyradProtDM,callaza_l_sReportOutputFile,callaza_l_sReportDirectoryPath);
				}
			}

			catch(Exception ex)
			{
				throw ex;
			}

			finally
			{
				// Runs on success and on failure. Each table is disposed only if it was created,
				// since an empty identifier or an early exception leaves some of them null.
				if (callaza_l_dtMajetok != null) callaza_l_dtMajetok.Dispose();
				if (callaza_l_dtInfoOFirme != null) callaza_l_dtInfoOFirme.Dispose();
				if (callaza_l_dtVyradenie != null) callaza_l_dtVyradenie.Dispose();
				if (callaza_l_dsVyradProtDM != null) callaza_l_dsVyradProtDM.Dispose();
			}
		}
		/// <summary>
		/// Fills one VyradProtDM row from the company table and one Majetok row from row 0 of the
		/// asset table. It then adds a Vyradenie row for each removal entry, or a single row of
		/// DBNull values when there are none. Each child row is linked to its parent.
		/// </summary>
		private void CALLAZA_m_FillDataSet(DataSet callaza_a_dsMajetok, DataTable callaza_a_dtMajetok,DataTable callaza_a_dtInfoOFirme,DataTable callaza_a_dtVyradenie,string callaza_a_sIdentifierDM)
		{
			DataRow dr = null;
			
			try
			{
				dr = callaza_a_dsMajetok.Tables["VyradProtDM"].NewRow();
				dr["UctoJedn"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
				// Carriage returns in the address become ", ". For example, "Main 1\rTown" becomes
				// "Main 1, Town". A "\n" after the "\r" is kept.
				dr["Sidlo"] = callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r",", ");
 				// The tables are empty after ReadXmlSchema, so this row becomes Rows[0], which the
 				// Majetok row is linked to later.
 				callaza_a_dsMajetok.Tables["VyradProtDM"].Rows.Add(dr);

				dr = callaza_a_dsMajetok.Tables["Majetok"].NewRow();
				// Joins the two numbers with " - ". For example, IC 100 and IIC 2 give "100 - 2".
				// An empty or DBNull IIC gives just "100".
				dr["InvCislo"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IC"] + ((callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IIC"].ToString() != "")?" - " + callaza_a_dtMajetok.Rows[0]["U_CALLAZA_IIC"].ToString():"");
				dr["Nazov"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_NM"];
				// DatumZarad is set only when the date text does not contain "1899". It is stored
				// as a current-culture short date string, and in any other case the column stays
				// unset.
				if (callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DZM"].ToString().IndexOf("1899") == -1) dr["DatumZarad"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DZM"].ToString()).ToShortDateString();
				// Looks up U_CALLAZA_POM by the asset's U_CALLAZA_OM code. N'...' makes the value
				// a Unicode literal.
				dr["Odpis"] = callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_POM\" FROM \"@CALLAZA_MOM\" WHERE \"U_CALLAZA_KOM\"=N'" + CALLAZA_m_EscapeSqlValue(callaza_a_dtMajetok.Rows[0]["U_CALLAZA_OM"].ToString()) + "'");
				dr["Trieda"] = callaza_a_dtMajetok.Rows[0]["Trieda"];
				dr["Skupina"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_OS"];
				dr["CZZDP30a"] = callaza_a_dtMajetok.Rows[0]["CZZDP30a"];
				dr["Polozka"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_POS"];
				dr["KP"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_KPOS"];
				dr["VyrCislo"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VCM"];
				// Concatenation turns DBNull into empty text, so the code and name are joined by
				// one space. If both are null, the result is " ". Dodavatel below is built the
				// same way.
				dr["Vyrobca"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VM"] + " " + callaza_a_dtMajetok.Rows[0]["VCardName"];
				dr["RokVyroby"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_RVM"];
				dr["Dodavatel"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_DM"] + " " + callaza_a_dtMajetok.Rows[0]["DCardName"];
				dr["VstCenaDanova"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_VCMD"];
				dr["VstCena"] = callaza_a_dtMajetok.Rows[0]["U_CALLAZA_OCM"];
				dr["Mena"] = callaza_a_dtMajetok.Rows[0]["Mena"];
				dr["TypVyradenia"] = callaza_a_dtMajetok.Rows[0]["TypVyradenia"];

				// Queries 2–7 each return one value for the bare "callaza_parameter" token.
				// Replace changes every occurrence of that token in the query. An empty result
				// leaves the column unset.
				string callaza_l_sSQLCommand1 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension,2);
				callaza_l_sSQLCommand1 = callaza_l_sSQLCommand1.Replace("callaza_parameter",CALLAZA_m_EscapeSqlValue(callaza_a_sIdentifierDM));
				callaza_l_sSQLCommand1 =  callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQLCommand1);
				if (callaza_l_sSQLCommand1 != string.Empty) dr["ObstaravaciaCena"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sSQLCommand1);

				string callaza_l_sSQLCommand2 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension,3);
				callaza_l_sSQLCommand2 = callaza_l_sSQLCommand2.Replace("callaza_parameter",CALLAZA_m_EscapeSqlValue(callaza_a_sIdentifierDM));
				callaza_l_sSQLCommand2 =  callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQLCommand2);
				if (callaza_l_sSQLCommand2 != string.Empty) dr["TechnickeZhodnotenie"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sSQLCommand2);
					
				string callaza_l_sSQLCommand3 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension,4);
				callaza_l_sSQLCommand3 = callaza_l_sSQLCommand3.Replace("callaza_parameter",CALLAZA_m_EscapeSqlValue(callaza_a_sIdentifierDM));
				callaza_l_sSQLCommand3 =  callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQLCommand3);					
				if (callaza_l_sSQLCommand3 != string.Empty) dr["ZvysenaCena"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sSQLCommand3);
					
				string callaza_l_sSQLCommand4 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension,5);
				callaza_l_sSQLCommand4 = callaza_l_sSQLCommand4.Replace("callaza_parameter",CALLAZA_m_EscapeSqlValue(callaza_a_sIdentifierDM));
				callaza_l_sSQLCommand4 =  callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQLCommand4);					
				if (callaza_l_sSQLCommand4 != string.Empty) dr["ZnizenaCena"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sSQLCommand4);

				// Query 7 feeds ZostHodUctovna and query 6 feeds ZostHodDanova, so the numbers do
				// not run in order here.
				string callaza_l_sSQLCommand5 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension,7);
				callaza_l_sSQLCommand5 = callaza_l_sSQLCommand5.Replace("callaza_parameter",CALLAZA_m_EscapeSqlValue(callaza_a_sIdentifierDM));
				callaza_l_sSQLCommand5 =  callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQLCommand5);
				if (callaza_l_sSQLCommand5 != string.Empty) dr["ZostHodUctovna"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sSQLCommand5);
					
				string callaza_l_sSQLCommand6 = callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_TVP" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension,6);
				callaza_l_sSQLCommand6 = callaza_l_sSQLCommand6.Replace("callaza_parameter",CALLAZA_m_EscapeSqlValue(callaza_a_sIdentifierDM));
				callaza_l_sSQLCommand6 =  callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQLCommand6);
				if (callaza_l_sSQLCommand6 != string.Empty) dr["ZostHodDanova"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(callaza_l_sSQLCommand6);
				
				// Stores the current message language, so the report knows which language the user
				// is working in.
				dr["Jazyk"] = CALLAZA_Lang.CALLAZA_p_MessagesLng;
				
				callaza_a_dsMajetok.Tables["Majetok"].Rows.Add(dr);
				// The Majetok table was empty, so Rows[0] is the row just added. It is linked to
				// the single VyradProtDM row.
				callaza_a_dsMajetok.Tables["Majetok"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["VyradProtDM"].Rows[0]);
				
				if (callaza_a_dtVyradenie.Rows.Count > 0)
				{
					// i follows the index of the row just added. The Vyradenie table starts empty,
					// so Rows[i] is always the current row.
					int i = 0;
					foreach (DataRow drVyr in callaza_a_dtVyradenie.Rows)
					{
						dr = callaza_a_dsMajetok.Tables["Vyradenie"].NewRow();

						dr["Typ"] = drVyr["U_CALLAZA_PSP"];
						if (drVyr["U_CALLAZA_DPOH"].ToString().IndexOf("1899") == -1) dr["Datum"] = callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(drVyr["U_CALLAZA_DPOH"].ToString()).ToShortDateString();
						// For example, TypDokl "FA" and CisDokl "123" give "FA 123". An empty
						// TypDokl gives "123" with no leading space.
						dr["CisDokl"] = drVyr["TypDokl"] + ((drVyr["TypDokl"].ToString()=="")?"":" ") + drVyr["CisDokl"];
						// Amounts are parsed only when the text is not empty. Otherwise Suma stays
						// unset, and the same holds for the three amounts below.
						if (drVyr["U_CALLAZA_SUMA"].ToString() != string.Empty) dr["Suma"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(drVyr["U_CALLAZA_SUMA"].ToString());
						dr["Mena"] = drVyr["Mena"];
						dr["Poznamka"] = drVyr["U_CALLAZA_POZN"];
						if (drVyr["PredajnaCena"].ToString() != string.Empty) dr["PredajnaCena"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(drVyr["PredajnaCena"].ToString());
						if (drVyr["OdpisZostCeny"].ToString() != string.Empty) dr["OdpisZostCeny"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(drVyr["OdpisZostCeny"].ToString());
						if (drVyr["SumaZostCenyD"].ToString() != string.Empty) dr["SumaZostCenyD"] = callaza_i_clsBusiness.CALLAZA_m_ParseDecimal(drVyr["SumaZostCenyD"].ToString());
						dr["U_CALLAZA_PPOH"]= drVyr["U_CALLAZA_PPOH"];                           
						dr["VyrMD"] = drVyr["VyrMD"];                                    
						dr["VyrDAL"] = drVyr["VyrDAL"];                                  
						dr["ZcMD"] = drVyr["ZcMD"];                                      
						dr["ZcDAL"] = drVyr["ZcDAL"];                                    
						callaza_a_dsMajetok.Tables["Vyradenie"].Rows.Add(dr);
						callaza_a_dsMajetok.Tables["Vyradenie"].Rows[i].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[0]);
						i+=1;
					}
				}
				else
				{
					// With no removal entries, a single Vyradenie row of DBNull values is still
					// added and linked to the asset, so the report gets one child row.
					dr = callaza_a_dsMajetok.Tables["Vyradenie"].NewRow();
					dr["Typ"] = System.DBNull.Value;
					dr["Datum"] = System.DBNull.Value;
					dr["CisDokl"] = System.DBNull.Value;
					dr["Suma"] = System.DBNull.Value;
					callaza_a_dsMajetok.Tables["Vyradenie"].Rows.Add(dr);
					callaza_a_dsMajetok.Tables["Vyradenie"].Rows[0].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[0]);
				}
			}
			
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Doubles each single quote so the value stays inside a quoted SQL literal. For example,
		/// O'Neil becomes O''Neil. Null returns null.
		/// </summary>
		private static string CALLAZA_m_EscapeSqlValue(string callaza_a_sValue)
		{
			if (callaza_a_sValue == null) return null;
			return callaza_a_sValue.Replace("'","''");
		}
	}
}
