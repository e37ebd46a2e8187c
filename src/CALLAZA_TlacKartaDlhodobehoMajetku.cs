/*
 * Builds asset cards as PDFs. Each public method reads numbered SQL templates from one SQL source
 * file, puts asset identifiers into their placeholders, runs the queries into DataTables and adds
 * a one-row table holding the company header and address. CALLAZA_m_FillDataSetKarty then copies
 * these tables into a DataSet loaded from an XML schema and links each child row to its asset row.
 * The DataSet goes to CALLAZA_ReportPDF together with a report template path and a destination
 * folder. The two instance fields carry the asset kind and depreciation mode from the public
 * method into the fill step, so a public method must set them before the fill runs.
 */
using System;
using System.Collections;
using System.Data;

using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
	public partial class CALLAZA_TlacKartaDlhodobehoMajetku
	{
		/// <summary>
		/// Asset kind from the last public call. The fill step writes it into each asset row's
		/// DruhMajetku column. The value "P" also renames the dataset and caps the list of
		/// acquisition documents.
		/// </summary>
		private string						callaza_i_sDruhMajetku;
		/// <summary>
		/// Depreciation mode. Only CALLAZA_m_TlacKartaOdpisovyPlan sets it, and the fill step
		/// copies it into every asset row. The card methods never reset it, so they write whatever
		/// value an earlier plan print on the same instance left behind.
		/// </summary>
		private string						callaza_i_sOdpisy;


		/// <summary>
		/// Sets both state fields to empty strings and keeps the business object, which every
		/// method uses for paths, queries and admin data.
		/// </summary>
		public CALLAZA_TlacKartaDlhodobehoMajetku(CALLAZA_Bussiness callaza_a_clsBusiness)
		{
			this.callaza_i_sDruhMajetku =			"";
			this.callaza_i_sOdpisy =				"";
			this.callaza_i_clsBusiness = callaza_a_clsBusiness;
		}

		/// <summary>
		/// Vlastnost, vracajuca instanciu triedy z AddOn-u
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get
			{
				return callaza_i_clsBusiness;
			}
		}

		/// <summary>
		/// Prints one card for a single asset identifier. An empty identifier skips all work and
		/// returns without output. The identifier is pasted into the SQL text as given, and the
		/// kind decides which template supplies the acquisition documents.
		/// </summary>
		public void CALLAZA_m_TlacKartuDlhodobehoMajetku(string callaza_a_sIdentifierDM, string callaza_a_sDruhMajetku)
		{
			this.callaza_i_sDruhMajetku =	callaza_a_sDruhMajetku;

			// All paths and file names come from the add-on object. The report template is in the
			// rpt directory, the PDF goes to the reports directory, and every query comes from the
			// same SQL file under a different numeric index.
			string			callaza_ll_sReportsDirectoryPath =	CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string			callaza_ll_sDestinationDirectoryPath=	CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
			string			callaza_ll_sSchemaFileName =		"KartaDlhodobehoMajetku" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			string			callaza_ll_sReportName =			"KartaDlhodobehoMajetku" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
			string			callaza_ll_sSQLFileName =			"CALLAZA_TKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;
			string			callaza_ll_sEM =					String.Empty;
			string			callaza_ll_sExportDirectoryPath =	String.Empty;
			DataTable		callaza_ll_dtMajetok =				null;
			DataTable		callaza_ll_dtInfoOFirme =			new DataTable();
			DataTable		callaza_ll_dtDokladyObstarania =	null;
			DataTable		callaza_ll_dtDokladyVyradenia =		null;
			DataTable		callaza_ll_dtPohybyNaKarte =		null;
			DataTable		callaza_ll_dtDanovePripady =		null;
			DataTable		callaza_ll_dtInventarizacne =		null;
			DataSet			callaza_ll_dsMajetok =				null;

			try
			{
				if (callaza_a_sIdentifierDM != String.Empty)
				{
					// Template 6 reads the asset rows. Both of its placeholders are replaced, the
					// second with the add-on's CALLAZA_p_CLCReq value.
					string			callaza_ll_sFlName1 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 6);
									callaza_ll_sFlName1 =				callaza_ll_sFlName1.Replace("callaza_parameter1", callaza_a_sIdentifierDM);
									callaza_ll_sFlName1 =				callaza_ll_sFlName1.Replace("callaza_parameter2", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_CLCReq);
					this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 7).Replace("callaza_parameter", callaza_a_sIdentifierDM);
					string			callaza_ll_sFlName3 =				"";
					// Kind "D" takes the acquisition documents from template 2, and every other
					// kind takes them from template 8. Both templates use the bare placeholder
					// name.
					if (callaza_a_sDruhMajetku == "D")
					{
						callaza_ll_sFlName3 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 2);
					}
					else
					{
						callaza_ll_sFlName3 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 8);
					}
									callaza_ll_sFlName3 =				callaza_ll_sFlName3.Replace("callaza_parameter", callaza_a_sIdentifierDM);
					// Templates 3 and 1 give the disposal documents and the card movements, keyed
					// by the same identifier.
					string			callaza_ll_sFlName4 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 3);
									callaza_ll_sFlName4 =				callaza_ll_sFlName4.Replace("callaza_parameter", callaza_a_sIdentifierDM);
					string			callaza_ll_sFlName5 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 1);
									callaza_ll_sFlName5 =				callaza_ll_sFlName5.Replace("callaza_parameter", callaza_a_sIdentifierDM);
					// Templates 4 and 5 have two placeholders. The card print fills the second
					// with an empty string, while the plan print fills it with "--".
					string			callaza_ll_sFlName6 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 4);
									callaza_ll_sFlName6 =				callaza_ll_sFlName6.Replace("callaza_parameter1", callaza_a_sIdentifierDM);
									callaza_ll_sFlName6 =				callaza_ll_sFlName6.Replace("callaza_parameter2", "");
					string			callaza_ll_sFlName7 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 5);
									callaza_ll_sFlName7 =				callaza_ll_sFlName7.Replace("callaza_parameter1", callaza_a_sIdentifierDM);
									callaza_ll_sFlName7 =				callaza_ll_sFlName7.Replace("callaza_parameter2", "");

					callaza_ll_dtMajetok =					CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName1);

					string			callaza_ll_sPrintingHeader = "";
					string			callaza_ll_sAddress = "";
					// Header and address are read by key into the ref strings, which start empty.
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_ll_sPrintingHeader);
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_ll_sAddress);

					// Builds a one-row table. The fill step reads only Rows[0], so this row must
					// exist before CALLAZA_m_FillDataSetKarty runs.
					callaza_ll_dtInfoOFirme.Columns.Add("CompnyName", typeof(string));
					callaza_ll_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(string));
					DataRow		callaza_ll_Row =	callaza_ll_dtInfoOFirme.NewRow();

					callaza_ll_Row["CompnyName"] =	callaza_ll_sPrintingHeader;
					callaza_ll_Row["CompnyAddr"] =	callaza_ll_sAddress;

					callaza_ll_dtInfoOFirme.Rows.Add(callaza_ll_Row);

					callaza_ll_dtDokladyObstarania =		this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName3);
					callaza_ll_dtDokladyVyradenia =			this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName4);
					callaza_ll_dtPohybyNaKarte =			this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName5);
					callaza_ll_dtDanovePripady =			this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName6);
					callaza_ll_dtInventarizacne =			this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName7);

					callaza_ll_dsMajetok =					new DataSet();

					// The schema supplies the tables Majetok, PohybyNaKarte, DanovePripady and
					// UctoPripady that the fill step writes into, together with their columns. It
					// must therefore be read before filling.
					callaza_ll_dsMajetok.ReadXmlSchema(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_ll_sSchemaFileName);
					// With constraints off, the DataSet does not check unique or foreign-key
					// constraints while rows are added and linked to their parents one at a time.
					callaza_ll_dsMajetok.EnforceConstraints = false;
					// Argument order matters here. The inventory table goes into the last
					// parameter, so its rows are written into the UctoPripady table.
					CALLAZA_m_FillDataSetKarty(callaza_ll_dsMajetok, callaza_ll_dtMajetok, callaza_ll_dtInfoOFirme, callaza_ll_dtDokladyObstarania, callaza_ll_dtDokladyVyradenia,
						callaza_ll_dtPohybyNaKarte, callaza_ll_dtDanovePripady, callaza_ll_dtInventarizacne);
					
					// Kind "P" renames the dataset to "PM". For any other kind the name taken from
					// the schema stays.
					if (this.callaza_i_sDruhMajetku == "P")
					{
						callaza_ll_dsMajetok.DataSetName = "PM";
					}

					// The template path is the rpt directory plus the report file name. The
					// destination directory is passed separately to the PDF step.
					callaza_ll_sExportDirectoryPath = callaza_ll_sReportsDirectoryPath + callaza_ll_sReportName;

					// The PDF object is built with the same business object and receives the
					// filled dataset, the template path and the destination folder.
					CALLAZA_ReportPDF	callaza_ll_Rep = new CALLAZA_ReportPDF(this.callaza_i_clsBusiness);
					callaza_ll_Rep.CALLAZA_m_CreatePDFAndSave(callaza_ll_dsMajetok, callaza_ll_sExportDirectoryPath, callaza_ll_sDestinationDirectoryPath);
				}
				return;
			}
			catch (Exception callaza_ll_Exc)
			{
				throw(callaza_ll_Exc);
			}
			finally
			{
				// Disposes what was created. Tables that are still null are skipped, which happens
				// when the identifier was empty or an earlier step threw.
				if (callaza_ll_dtMajetok != null)
				{
					callaza_ll_dtMajetok.Dispose();
				}
				if (callaza_ll_dtInfoOFirme != null)
				{
					callaza_ll_dtInfoOFirme.Dispose();
				}
				if (callaza_ll_dtDokladyObstarania != null)
				{
					callaza_ll_dtDokladyObstarania.Dispose();
				}
				if (callaza_ll_dtDokladyVyradenia != null)
				{
					callaza_ll_dtDokladyVyradenia.Dispose();
				}
				if (callaza_ll_dtInventarizacne != null)
				{
					callaza_ll_dtInventarizacne.Dispose();
				}
				if (callaza_ll_dsMajetok != null)
				{
					callaza_ll_dsMajetok.Dispose();
				}
			}
		}

		/// <summary>
		/// Works like the single-card print but for a list of identifiers. The identifiers are
		/// joined into one comma-separated value, so a single PDF covers every listed asset.
		/// </summary>
		public void CALLAZA_m_TlacKartyDlhodobehoMajetku(ArrayList callaza_a_alIdentifierDM, string callaza_a_sDruhMajetku)
		{
			this.callaza_i_sDruhMajetku =	callaza_a_sDruhMajetku;

			string			callaza_ll_sReportsDirectoryPath =	CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string			callaza_ll_sDestinationDirectoryPath=	CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
			string			callaza_ll_sSchemaFileName =		"KartaDlhodobehoMajetku" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			string			callaza_ll_sReportName =			"KartaDlhodobehoMajetku" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
			string			callaza_ll_sSQLFileName =			"CALLAZA_TKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;
			string			callaza_ll_sParam =					string.Empty;
			string			callaza_ll_sExportDirectoryPath =	String.Empty;
			DataTable		callaza_ll_dtMajetok =				null;
			DataTable		callaza_ll_dtInfoOFirme =			new DataTable();
			DataTable		callaza_ll_dtDokladyObstarania =	null;
			DataTable		callaza_ll_dtDokladyVyradenia =		null;
			DataTable		callaza_ll_dtPohybyNaKarte =		null;
			DataTable		callaza_ll_dtDanovePripady =		null;
			DataTable		callaza_ll_dtInventarizacne =		null;
			DataSet			callaza_ll_dsMajetok =				null;

			try
			{
				string	callaza_ll_Delimiter = "";
				// Joins each element's ToString with commas, so [12, 15, 20] gives "12,15,20". An
				// empty list leaves the text empty.
				foreach (object callaza_ll_o in callaza_a_alIdentifierDM)
				{
					callaza_ll_sParam +=						(callaza_ll_Delimiter + callaza_ll_o.ToString());
					callaza_ll_Delimiter = ",";
				}

				// Checks the joined text rather than the list count. An empty list, or a list
				// holding one empty-string element, skips all queries and printing.
				if (callaza_ll_sParam != String.Empty)
				{
					// The joined list replaces the placeholders in every template, so the SQL text
					// must accept a comma list at that spot.
					string			callaza_ll_sFlName1 =					this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 6);
									callaza_ll_sFlName1 =					callaza_ll_sFlName1.Replace("callaza_parameter1", callaza_ll_sParam);
									callaza_ll_sFlName1 =					callaza_ll_sFlName1.Replace("callaza_parameter2", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_CLCReq);
					this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 7).Replace("callaza_parameter", callaza_ll_sParam);
					string			callaza_ll_sFlName3 =					"";
					// Same template choice as the single print: kind "D" uses template 2, all
					// others use template 8.
					if (callaza_a_sDruhMajetku == "D")
					{
						callaza_ll_sFlName3 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 2);
					}
					else
					{
						callaza_ll_sFlName3 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 8);
					}
									callaza_ll_sFlName3 =					callaza_ll_sFlName3.Replace("callaza_parameter", callaza_ll_sParam);
					string			callaza_ll_sFlName4 =					this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 3);
									callaza_ll_sFlName4 =					callaza_ll_sFlName4.Replace("callaza_parameter", callaza_ll_sParam);
					string			callaza_ll_sFlName5 =					this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 1);
									callaza_ll_sFlName5 =					callaza_ll_sFlName5.Replace("callaza_parameter", callaza_ll_sParam);
					string			callaza_ll_sFlName6 =					this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 4);
									callaza_ll_sFlName6 =					callaza_ll_sFlName6.Replace("callaza_parameter1", callaza_ll_sParam);
									callaza_ll_sFlName6 =					callaza_ll_sFlName6.Replace("callaza_parameter2", "");
					string			callaza_ll_sFlName7 =					this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 5);
									callaza_ll_sFlName7 =					callaza_ll_sFlName7.Replace("callaza_parameter1", callaza_ll_sParam);
									callaza_ll_sFlName7 =					callaza_ll_sFlName7.Replace("callaza_parameter2", "");

					callaza_ll_dtMajetok =									CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName1);

					string			callaza_ll_sPrintingHeader = "";
					string			callaza_ll_sAddress = "";
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_ll_sPrintingHeader);
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_ll_sAddress);


					// The company table gets the same single row as in the single-card print.
					callaza_ll_dtInfoOFirme.Columns.Add("CompnyName", typeof(string));
					callaza_ll_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(string));
					DataRow		callaza_ll_Row =	callaza_ll_dtInfoOFirme.NewRow();

					callaza_ll_Row["CompnyName"] =	callaza_ll_sPrintingHeader;
					callaza_ll_Row["CompnyAddr"] =	callaza_ll_sAddress;

					callaza_ll_dtInfoOFirme.Rows.Add(callaza_ll_Row);

					callaza_ll_dtDokladyObstarania =		this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName3);
					callaza_ll_dtDokladyVyradenia =			this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName4);
					callaza_ll_dtPohybyNaKarte =			this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName5);
					callaza_ll_dtDanovePripady =			this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName6);
					callaza_ll_dtInventarizacne =			this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName7);

					callaza_ll_dsMajetok =					new DataSet();

					callaza_ll_dsMajetok.ReadXmlSchema(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_ll_sSchemaFileName);
					callaza_ll_dsMajetok.EnforceConstraints = false;

					// Called after the schema load, with the same table order as the single-card
					// print, so inventory rows again land in UctoPripady.
					CALLAZA_m_FillDataSetKarty(callaza_ll_dsMajetok, callaza_ll_dtMajetok, callaza_ll_dtInfoOFirme, callaza_ll_dtDokladyObstarania, callaza_ll_dtDokladyVyradenia,
						callaza_ll_dtPohybyNaKarte, callaza_ll_dtDanovePripady, callaza_ll_dtInventarizacne);

					if (this.callaza_i_sDruhMajetku == "P")
					{
						callaza_ll_dsMajetok.DataSetName = "PM";
					}
					
					callaza_ll_sExportDirectoryPath = callaza_ll_sReportsDirectoryPath + callaza_ll_sReportName;

					CALLAZA_ReportPDF	callaza_ll_Rep = new CALLAZA_ReportPDF(this.callaza_i_clsBusiness);
					callaza_ll_Rep.CALLAZA_m_CreatePDFAndSave(callaza_ll_dsMajetok, callaza_ll_sExportDirectoryPath, callaza_ll_sDestinationDirectoryPath);
				}
				return;
			}
			catch (Exception callaza_ll_Exc)
			{
				throw(callaza_ll_Exc);
			}
			finally
			{
				// Disposes the created objects and skips those still null.
				if (callaza_ll_dtMajetok != null)
				{
					callaza_ll_dtMajetok.Dispose();
				}
				if (callaza_ll_dtInfoOFirme != null)
				{
					callaza_ll_dtInfoOFirme.Dispose();
				}
				if (callaza_ll_dtDokladyObstarania != null)
				{
					callaza_ll_dtDokladyObstarania.Dispose();
				}
				if (callaza_ll_dtDokladyVyradenia != null)
				{
					callaza_ll_dtDokladyVyradenia.Dispose();
				}
				if (callaza_ll_dtInventarizacne != null)
				{
					callaza_ll_dtInventarizacne.Dispose();
				}
				if (callaza_ll_dsMajetok != null)
				{
					callaza_ll_dsMajetok.Dispose();
				}
			}
		}

		/// <summary>
		/// Prints the depreciation-plan variant for one asset. It uses a different report file but
		/// the same schema and SQL file, and it stores the mode in the instance field so the fill
		/// step writes it into each asset row.
		/// </summary>
		public void CALLAZA_m_TlacKartaOdpisovyPlan(string callaza_a_sIdentifierDM, string callaza_a_sDruhMajetku, string callaza_a_sOdpisy)
		{
			this.callaza_i_sDruhMajetku =	callaza_a_sDruhMajetku;
			this.callaza_i_sOdpisy =		callaza_a_sOdpisy;

			string			callaza_ll_sReportsDirectoryPath =	CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
			string			callaza_ll_sDestinationDirectoryPath=	CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
			string			callaza_ll_sSchemaFileName =		"KartaDlhodobehoMajetku" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			// Only the report name differs from the card prints; the schema stays
			// KartaDlhodobehoMajetku.
			string			callaza_ll_sReportName =			"KartaDM_OdpisovyPlan" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_RptExtension;
			string			callaza_ll_sSQLFileName =			"CALLAZA_TKM" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension;
			string			callaza_ll_sExportDirectoryPath =	String.Empty;
			DataTable		callaza_ll_dtMajetok =				null;
			DataTable		callaza_ll_dtInfoOFirme =			new DataTable();
			DataTable		callaza_ll_dtOdpisovyPlan =			null;
			DataTable		callaza_ll_dtOdpisUvazok =			null;
			DataSet			callaza_ll_dsMajetok =				null;


			try
			{
				// An empty identifier returns without querying or printing.
				if (callaza_a_sIdentifierDM != String.Empty)
				{
					string			callaza_ll_sFlName1 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 6);
									callaza_ll_sFlName1 =				callaza_ll_sFlName1.Replace("callaza_parameter1", callaza_a_sIdentifierDM);
									callaza_ll_sFlName1 =				callaza_ll_sFlName1.Replace("callaza_parameter2", CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_CLCReq);
					this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 7).Replace("callaza_parameter", callaza_a_sIdentifierDM);
					// Templates 4 and 5 get "--" as their second placeholder value, where the card
					// prints use an empty string.
					string			callaza_ll_sFlName4 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 4);
									callaza_ll_sFlName4 =				callaza_ll_sFlName4.Replace("callaza_parameter1", callaza_a_sIdentifierDM);
									callaza_ll_sFlName4 =				callaza_ll_sFlName4.Replace("callaza_parameter2", "--");
					string			callaza_ll_sFlName5 = this.callaza_i_clsBusiness.CALLAZA_m_GetSelectFromXml(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_ll_sSQLFileName, 5);
									callaza_ll_sFlName5 =				callaza_ll_sFlName5.Replace("callaza_parameter1", callaza_a_sIdentifierDM);
									callaza_ll_sFlName5 =				callaza_ll_sFlName5.Replace("callaza_parameter2", "--");

					callaza_ll_dtMajetok =					CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName1);

					string			callaza_ll_sPrintingHeader = "";
					string			callaza_ll_sAddress = "";
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("PrintingHeader", ref callaza_ll_sPrintingHeader);
					CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("Address", ref callaza_ll_sAddress);


					callaza_ll_dtInfoOFirme.Columns.Add("CompnyName", typeof(string));
					callaza_ll_dtInfoOFirme.Columns.Add("CompnyAddr", typeof(string));
					DataRow		callaza_ll_Row =	callaza_ll_dtInfoOFirme.NewRow();

					callaza_ll_Row["CompnyName"] =	callaza_ll_sPrintingHeader;
					callaza_ll_Row["CompnyAddr"] =	callaza_ll_sAddress;

					callaza_ll_dtInfoOFirme.Rows.Add(callaza_ll_Row);

					// Mode "D" loads template 4 and mode "U" loads template 5. Any other mode
					// loads neither, so both tables stay null and the fill step adds no rows to
					// DanovePripady or UctoPripady.
					switch (this.callaza_i_sOdpisy)
					{
						case "D":
							callaza_ll_dtOdpisovyPlan =			this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName4);
							break;
						case "U":
							callaza_ll_dtOdpisUvazok =			this.callaza_i_clsBusiness.CALLAZA_m_GetDataTable(callaza_ll_sFlName5);
							break;
					}

					callaza_ll_dsMajetok =					new DataSet();

					callaza_ll_dsMajetok.ReadXmlSchema(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_ll_sSchemaFileName);
					callaza_ll_dsMajetok.EnforceConstraints = false;

					// The document and movement tables are null here. The fill step therefore
					// leaves CisDoklObst and CisDoklVyrad unset and writes nothing to
					// PohybyNaKarte. The plan table lands in DanovePripady and the "U" table in
					// UctoPripady.
					CALLAZA_m_FillDataSetKarty(callaza_ll_dsMajetok, callaza_ll_dtMajetok, callaza_ll_dtInfoOFirme, null, null,
						null, callaza_ll_dtOdpisovyPlan, callaza_ll_dtOdpisUvazok);

					if (this.callaza_i_sDruhMajetku == "P")
					{
						callaza_ll_dsMajetok.DataSetName = "PM";
					}
					callaza_ll_sExportDirectoryPath = callaza_ll_sReportsDirectoryPath + callaza_ll_sReportName;


					CALLAZA_ReportPDF	callaza_ll_Rep = new CALLAZA_ReportPDF(this.callaza_i_clsBusiness);
					callaza_ll_Rep.CALLAZA_m_CreatePDFAndSave(callaza_ll_dsMajetok, callaza_ll_sExportDirectoryPath, callaza_ll_sDestinationDirectoryPath);
				}
				return;
			}
			catch (Exception callaza_ll_Exc)
			{
				throw(callaza_ll_Exc);
			}
			finally
			{
				// Disposes the created objects and skips those still null.
				if (callaza_ll_dtMajetok != null)
				{
					callaza_ll_dtMajetok.Dispose();
				}
				if (callaza_ll_dtInfoOFirme != null)
				{
					callaza_ll_dtInfoOFirme.Dispose();
				}
				if (callaza_ll_dtOdpisUvazok != null)
				{
					callaza_ll_dtOdpisUvazok.Dispose();
				}
				if (callaza_ll_dsMajetok != null)
				{
					callaza_ll_dsMajetok.Dispose();
				}
			}
		}

		/// <summary>
		/// Copies the source rows into the schema tables of the given DataSet. Each asset row
		/// becomes a Majetok row. Each non-null child table is then copied into its schema table,
		/// and every child row is linked to the Majetok row with the same U_CALLAZA_EM. Any asset
		/// left without a child row gets an empty placeholder row.
		/// </summary>
		private void CALLAZA_m_FillDataSetKarty(DataSet callaza_a_dsMajetok, DataTable callaza_a_dtMajetok, DataTable callaza_a_dtInfoOFirme,
			DataTable callaza_a_dtDokladyObstarania, DataTable callaza_a_dtDokladyVyradenia,
			DataTable callaza_a_dtPohybyNaKarte, DataTable callaza_a_dtDanovePripady, DataTable callaza_a_dtUctovnePripady)
		{
			DataRow		callaza_ll_DsMajRow = null;
			// Maps the index each asset row gets in the Majetok table to its U_CALLAZA_EM, so
			// placeholder child rows can later be linked by position.
			Hashtable	callaza_ll_hsMajetokItems = new Hashtable();
			
			try
			{
				int												callaza_ll_iItemPos = 0;

				foreach (DataRow callaza_ll_MajRow in callaza_a_dtMajetok.Rows)
				{
					callaza_ll_DsMajRow = callaza_a_dsMajetok.Tables["Majetok"].NewRow();
					// Kind and mode come from the instance fields the caller set, not from
					// parameters.
					callaza_ll_DsMajRow["DruhMajetku"] =		this.callaza_i_sDruhMajetku;
					// Every asset row gets the same company name and address from the single
					// company row.
					callaza_ll_DsMajRow["UctoJedn"] =			callaza_a_dtInfoOFirme.Rows[0]["CompnyName"];
					// Carriage returns in the address become ", ", so "Street 1\rTown" prints as
					// "Street 1, Town".
					callaza_ll_DsMajRow["Sidlo"] =				callaza_a_dtInfoOFirme.Rows[0]["CompnyAddr"].ToString().Replace("\r", ", ");
					callaza_ll_DsMajRow["Stredisko"] =			callaza_ll_MajRow["Stredisko"];
					callaza_ll_DsMajRow["U_CALLAZA_EM"] =			callaza_ll_MajRow["U_CALLAZA_EM"];
					// The key is the row count before Add, which is the index this row will get:
					// the first asset has key 0, the second key 1. Because keys are positions,
					// they stay unique even when two assets share a U_CALLAZA_EM.
					callaza_ll_hsMajetokItems.Add(callaza_a_dsMajetok.Tables["Majetok"].Rows.Count, callaza_ll_MajRow["U_CALLAZA_EM"]);
					// The inventory number joins its two parts with " - " only when the second
					// part is not empty. "100" and "5" give "100 - 5"; "100" and "" give "100".
					callaza_ll_DsMajRow["InvCislo"] =			callaza_ll_MajRow["U_CALLAZA_IC"]?.ToString() + (callaza_ll_MajRow["U_CALLAZA_IIC"].ToString() != "" ? (" - " + callaza_ll_MajRow["U_CALLAZA_IIC"].ToString()) : "");
					callaza_ll_DsMajRow["Nazov"] =				callaza_ll_MajRow["U_CALLAZA_NM"];
					callaza_ll_DsMajRow["Popis"] =				callaza_ll_MajRow["U_CALLAZA_PPM"];
					// A date string containing "1899" leaves the column unset. Any other value is
					// parsed and stored as a short date string in the current culture.
					if (callaza_ll_MajRow["U_CALLAZA_DZM"].ToString().IndexOf("1899") == -1)
					{
						callaza_ll_DsMajRow["DatumZarad"] =		this.callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(
																callaza_ll_MajRow["U_CALLAZA_DZM"].ToString()).ToShortDateString();
					}
					callaza_ll_DsMajRow["DanovyOdpis"] =		callaza_ll_MajRow["DanovyOdpis"];
					callaza_ll_DsMajRow["DanovyPopis"] =		callaza_ll_MajRow["DanovyPopis"];
					callaza_ll_DsMajRow["DPOD"] =				callaza_ll_MajRow["DPOD"];
					callaza_ll_DsMajRow["Trieda"] =				callaza_ll_MajRow["Trieda"];
					// Several query columns are stored under different schema names, for example
					// OS into Skupina and PUP into UctovnyPlan.
					callaza_ll_DsMajRow["Skupina"] =			callaza_ll_MajRow["OS"];
					callaza_ll_DsMajRow["CZZDP30a"] =			callaza_ll_MajRow["CZZDP30a"];
					callaza_ll_DsMajRow["Polozka"] =			callaza_ll_MajRow["POS"];
					callaza_ll_DsMajRow["KP"] =					callaza_ll_MajRow["KPOS"];
					callaza_ll_DsMajRow["OSOD"] =				callaza_ll_MajRow["OSOD"];
					callaza_ll_DsMajRow["UctovnyPlan"] =		callaza_ll_MajRow["PUP"];
					callaza_ll_DsMajRow["UctovnyPopis"] =		callaza_ll_MajRow["UctovnyPopis"];
					callaza_ll_DsMajRow["UPOD"] =				callaza_ll_MajRow["UPOD"];
					callaza_ll_DsMajRow["VyrCislo"] =			callaza_ll_MajRow["U_CALLAZA_VCM"];
					// Manufacturer and supplier are each a code, a space and a name. When the name
					// is empty, the text ends in a space.
					callaza_ll_DsMajRow["Vyrobca"] =			callaza_ll_MajRow["U_CALLAZA_VM"]?.ToString() + " " + callaza_ll_MajRow["VCardName"]?.ToString();
					callaza_ll_DsMajRow["RokVyroby"] =			callaza_ll_MajRow["U_CALLAZA_RVM"];
					callaza_ll_DsMajRow["Dodavatel"] =			callaza_ll_MajRow["U_CALLAZA_DM"]?.ToString() + " " + callaza_ll_MajRow["DCardName"]?.ToString();
					if (callaza_ll_MajRow["U_CALLAZA_DOM"].ToString().IndexOf("1899") == -1)
					{
						callaza_ll_DsMajRow["DatObst"] =		this.callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(
																callaza_ll_MajRow["U_CALLAZA_DOM"].ToString()).ToShortDateString();
					}
					callaza_ll_DsMajRow["VstCenaDanova"] =		callaza_ll_MajRow["U_CALLAZA_VCMD"];
					callaza_ll_DsMajRow["VstCena"] =			callaza_ll_MajRow["U_CALLAZA_OCM"];
					callaza_ll_DsMajRow["Mena"] =				callaza_ll_MajRow["Mena"];
					// Looks up a text by code with a single-value query. Single quotes in the code
					// are doubled so the value stays inside the N'' literal.
					callaza_ll_DsMajRow["SposobObst"] =			this.callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_PSOP\" FROM \"@CALLAZA_MSOM\" WHERE \"U_CALLAZA_KSOM\"=N'" + 
																callaza_ll_MajRow["U_CALLAZA_SOM"]?.ToString().Replace("'", "''") + "'");
					if (callaza_ll_MajRow["U_CALLAZA_DVM"].ToString().IndexOf("1899") == -1)
					{
						callaza_ll_DsMajRow["DatVyrad"] =		this.callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(
																callaza_ll_MajRow["U_CALLAZA_DVM"].ToString()).ToShortDateString();
					}
					callaza_ll_DsMajRow["VyrHodnMaj"] =			callaza_ll_MajRow["VyrHodnMaj"];
					callaza_ll_DsMajRow["OdpisZostCeny"] =		callaza_ll_MajRow["OdpisZostCeny"];
					callaza_ll_DsMajRow["U_CALLAZA_NZC"] =			callaza_ll_MajRow["U_CALLAZA_NZC"];
					callaza_ll_DsMajRow["HodnCVDoodpis"] =		callaza_ll_MajRow["HodnCVDoodpis"];
					callaza_ll_DsMajRow["SposobVyrad"] =		this.callaza_i_clsBusiness.CALLAZA_m_GetFirstValueFromRecord("SELECT \"U_CALLAZA_PSVM\" FROM \"@CALLAZA_MSVM\" WHERE \"U_CALLAZA_KSVM\"=N'" + 
																callaza_ll_MajRow["U_CALLAZA_SVM"]?.ToString().Replace("'", "''") + "'");
					// The counter is reset for each document list and decides where a separator
					// goes.
					int		callaza_ll_iItNum = 0;
					string	callaza_ll_sDokObsVys = "";
					if (callaza_a_dtDokladyObstarania != null)
					{
						// Only documents whose U_CALLAZA_EM equals this asset's value are listed,
						// in the order Select returns them.
						foreach (DataRow callaza_ll_DokRow in callaza_a_dtDokladyObstarania.Select("U_CALLAZA_EM='" +  callaza_ll_MajRow["U_CALLAZA_EM"].ToString() + "'"))
						{
							// For kind "P" at most three documents are listed: A, B, C, D becomes
							// "A, B, C,..." and the loop stops. Other kinds list every document.
							if (callaza_ll_iItNum > 2 && this.callaza_i_sDruhMajetku == "P")
							{
								callaza_ll_sDokObsVys = callaza_ll_sDokObsVys + ",...";
								break;
							}
							if (callaza_ll_iItNum > 0)
							{
								callaza_ll_sDokObsVys += ", ";
							}
							// Each entry is the type, a space and the number, or only the number
							// when the type is empty. "FA" and "12" give "FA 12".
							callaza_ll_sDokObsVys += (callaza_ll_DokRow["TypDokl"].ToString() + (callaza_ll_DokRow["TypDokl"].ToString() == "" ? "" : " ") + callaza_ll_DokRow["CisDokl"].ToString());
							callaza_ll_iItNum++;
						}
						// Set only when the table was passed. The plan print passes null, so this
						// column stays unset.
						callaza_ll_DsMajRow["CisDoklObst"] =	callaza_ll_sDokObsVys;
					}
					callaza_ll_iItNum = 0;
					string	callaza_ll_sDokVyr = "";
					if (callaza_a_dtDokladyVyradenia != null)
					{
						// Disposal documents are listed without a limit for every kind.
						foreach (DataRow callaza_ll_DokRow in callaza_a_dtDokladyVyradenia.Select("U_CALLAZA_EM='" +  callaza_ll_MajRow["U_CALLAZA_EM"].ToString() + "'"))
						{
							if (callaza_ll_iItNum > 0)
							{
								callaza_ll_sDokVyr += ", ";
							}
							callaza_ll_sDokVyr += (callaza_ll_DokRow["TypDokl"].ToString() + (callaza_ll_DokRow["TypDokl"].ToString() == "" ? "" : " ") + callaza_ll_DokRow["CisDokl"].ToString());
							callaza_ll_iItNum++;
						}
						callaza_ll_DsMajRow["CisDoklVyrad"] =	callaza_ll_sDokVyr;
					}
					// Language code taken from the static CALLAZA_Lang setting and written into
					// rows of every table.
					callaza_ll_DsMajRow["Jazyk"] =				CALLAZA_Lang.CALLAZA_p_MessagesLng;
					callaza_ll_DsMajRow["Odpisy"] =				this.callaza_i_sOdpisy;
					callaza_ll_DsMajRow["Pobocka"] =			callaza_ll_MajRow["Pobocka"];
					
					callaza_a_dsMajetok.Tables["Majetok"].Rows.Add(callaza_ll_DsMajRow);
					callaza_ll_iItemPos++;
				}
				// Movement rows are copied only when the table was passed. The placeholder step
				// below still runs when the table is empty.
				if (callaza_a_dtPohybyNaKarte != null)
				{
					if (callaza_a_dtPohybyNaKarte.Rows.Count > 0)
					{
						// The position restarts at 0 because it indexes the child table, which
						// starts empty from the schema, so Rows[position] is always the row just
						// added.
						callaza_ll_iItemPos = 0;
						foreach (DataRow callaza_ll_DokRow in callaza_a_dtPohybyNaKarte.Rows)
						{
							callaza_ll_DsMajRow = callaza_a_dsMajetok.Tables["PohybyNaKarte"].NewRow();
							callaza_ll_DsMajRow["U_CALLAZA_EM"] =			callaza_ll_DokRow["U_CALLAZA_EM"];
							if (callaza_ll_DokRow["U_CALLAZA_DVUP"].ToString().IndexOf("1899") == -1)
							{
								callaza_ll_DsMajRow["Datum"] =		this.callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(
																	callaza_ll_DokRow["U_CALLAZA_DVUP"].ToString()).ToShortDateString();
							}
							callaza_ll_DsMajRow["CisDokl"] =			callaza_ll_DokRow["TypDokl"].ToString() + (callaza_ll_DokRow["TypDokl"].ToString() == "" ? "" : " ") + callaza_ll_DokRow["CisDokl"].ToString();
							callaza_ll_DsMajRow["Text"] =				callaza_ll_DokRow["U_CALLAZA_PUP"];
							callaza_ll_DsMajRow["Suma"] =				callaza_ll_DokRow["U_CALLAZA_SOUP"];
							callaza_ll_DsMajRow["Mena"] =				callaza_ll_DokRow["Mena"];
							callaza_ll_DsMajRow["TypPohybu"] =			callaza_ll_DokRow["TypPohybu"];
							callaza_ll_DsMajRow["OdpisZostCeny"] =		callaza_ll_DokRow["OdpisZostCeny"];
							callaza_ll_DsMajRow["Jazyk"] =				CALLAZA_Lang.CALLAZA_p_MessagesLng;

							callaza_a_dsMajetok.Tables["PohybyNaKarte"].Rows.Add(callaza_ll_DsMajRow);
							// Links the new row to the first Majetok row whose U_CALLAZA_EM equals
							// this value. The filter has no quotes, so the value is inserted as
							// written. If no asset row matches, indexing [0] throws.
							callaza_a_dsMajetok.Tables["PohybyNaKarte"].Rows[callaza_ll_iItemPos].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Select("U_CALLAZA_EM=" +  callaza_ll_DokRow["U_CALLAZA_EM"].ToString())[0]);
							callaza_ll_iItemPos++;
						}
					}
					// Any asset that got no movement row receives one with only U_CALLAZA_EM and
					// Jazyk set. With assets 7 and 9 and movements only for 7, one empty row for 9
					// is added and linked to Majetok row 1.
					foreach (DictionaryEntry callaza_ll_itEntry in callaza_ll_hsMajetokItems)
					{
						if (callaza_a_dsMajetok.Tables["PohybyNaKarte"].Select("U_CALLAZA_EM=" +  callaza_ll_itEntry.Value.ToString()).Length == 0)
						{
							callaza_ll_DsMajRow = callaza_a_dsMajetok.Tables["PohybyNaKarte"].NewRow();
							callaza_ll_DsMajRow["U_CALLAZA_EM"] =			callaza_ll_itEntry.Value.ToString();
							callaza_ll_DsMajRow["Jazyk"] =				CALLAZA_Lang.CALLAZA_p_MessagesLng;

							callaza_a_dsMajetok.Tables["PohybyNaKarte"].Rows.Add(callaza_ll_DsMajRow);
							// The key is the boxed int position stored above, so parsing its text
							// gives back the Majetok row index. The new row is the last one in the
							// child table.
							callaza_a_dsMajetok.Tables["PohybyNaKarte"].Rows[callaza_a_dsMajetok.Tables["PohybyNaKarte"].Rows.Count - 1].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[int.Parse(callaza_ll_itEntry.Key.ToString())]);
						}
					}
				}
				// Same copy and placeholder steps as for movements, with extra columns for
				// coefficient, opravky, remaining value and the processed value.
				if (callaza_a_dtDanovePripady != null)
				{
					if (callaza_a_dtDanovePripady.Rows.Count > 0)
					{
						callaza_ll_iItemPos = 0;
						foreach (DataRow callaza_ll_DokRow in callaza_a_dtDanovePripady.Rows)
						{
							callaza_ll_DsMajRow = callaza_a_dsMajetok.Tables["DanovePripady"].NewRow();
							callaza_ll_DsMajRow["U_CALLAZA_EM"] =			callaza_ll_DokRow["U_CALLAZA_EM"];
							if (callaza_ll_DokRow["U_CALLAZA_DVUP"].ToString().IndexOf("1899") == -1)
							{
								callaza_ll_DsMajRow["Datum"] =		this.callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(
																	callaza_ll_DokRow["U_CALLAZA_DVUP"].ToString()).ToShortDateString();
							}
							callaza_ll_DsMajRow["CisDokl"] =			callaza_ll_DokRow["TypDokl"].ToString() + (callaza_ll_DokRow["TypDokl"].ToString() == "" ? "" : " ") + callaza_ll_DokRow["CisDokl"].ToString();
							callaza_ll_DsMajRow["Text"] =				callaza_ll_DokRow["U_CALLAZA_PUP"];
							callaza_ll_DsMajRow["Suma"] =				callaza_ll_DokRow["U_CALLAZA_SOUP"];
							callaza_ll_DsMajRow["Mena"] =				callaza_ll_DokRow["Mena"];
							// The coefficient is copied only when its text is not empty; otherwise
							// the column stays unset.
							if (callaza_ll_DokRow["U_CALLAZA_OK"].ToString() != String.Empty)
							{
								callaza_ll_DsMajRow["OdpisKoef"] =		callaza_ll_DokRow["U_CALLAZA_OK"];
							}
							callaza_ll_DsMajRow["Opravky"] =			callaza_ll_DokRow["U_CALLAZA_OUP"];
							callaza_ll_DsMajRow["ZostatCena"] =			callaza_ll_DokRow["U_CALLAZA_ZC"];
							callaza_ll_DsMajRow["Jazyk"] =				CALLAZA_Lang.CALLAZA_p_MessagesLng;
							callaza_ll_DsMajRow["Spracovane"] =			callaza_ll_DokRow["U_CALLAZA_TUP"];

							callaza_a_dsMajetok.Tables["DanovePripady"].Rows.Add(callaza_ll_DsMajRow);
							// As in the movement section, a matching asset row must exist or [0]
							// throws.
							callaza_a_dsMajetok.Tables["DanovePripady"].Rows[callaza_ll_iItemPos].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Select("U_CALLAZA_EM=" +  callaza_ll_DokRow["U_CALLAZA_EM"].ToString())[0]);
							callaza_ll_iItemPos++;
						}
					}
					// Adds one empty, linked row for each asset that has no tax row, using the
					// stored position.
					foreach (DictionaryEntry callaza_ll_itEntry in callaza_ll_hsMajetokItems)
					{
						if (callaza_a_dsMajetok.Tables["DanovePripady"].Select("U_CALLAZA_EM=" +  callaza_ll_itEntry.Value.ToString()).Length == 0)
						{
							callaza_ll_DsMajRow = callaza_a_dsMajetok.Tables["DanovePripady"].NewRow();
							callaza_ll_DsMajRow["U_CALLAZA_EM"] =			callaza_ll_itEntry.Value.ToString();
							callaza_ll_DsMajRow["Jazyk"] =				CALLAZA_Lang.CALLAZA_p_MessagesLng;

							callaza_a_dsMajetok.Tables["DanovePripady"].Rows.Add(callaza_ll_DsMajRow);
							callaza_a_dsMajetok.Tables["DanovePripady"].Rows[callaza_a_dsMajetok.Tables["DanovePripady"].Rows.Count - 1].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[int.Parse(callaza_ll_itEntry.Key.ToString())]);
						}
					}
				}
				// The card prints pass the inventory table here and the plan print passes the mode
				// "U" table. Either way the rows go into UctoPripady.
				if (callaza_a_dtUctovnePripady != null)
				{
					if (callaza_a_dtUctovnePripady.Rows.Count > 0)
					{
						callaza_ll_iItemPos = 0;
						foreach (DataRow callaza_ll_DokRow in callaza_a_dtUctovnePripady.Rows)
						{
							callaza_ll_DsMajRow = callaza_a_dsMajetok.Tables["UctoPripady"].NewRow();
							callaza_ll_DsMajRow["U_CALLAZA_EM"] =			callaza_ll_DokRow["U_CALLAZA_EM"];
							if (callaza_ll_DokRow["U_CALLAZA_DVUP"].ToString().IndexOf("1899") == -1)
							{
								callaza_ll_DsMajRow["Datum"] =		this.callaza_i_clsBusiness.CALLAZA_m_ParseDateTime(
																	callaza_ll_DokRow["U_CALLAZA_DVUP"].ToString()).ToShortDateString();
							}
							callaza_ll_DsMajRow["CisDokl"] =			callaza_ll_DokRow["TypDokl"].ToString() + (callaza_ll_DokRow["TypDokl"].ToString() == "" ? "" : " ") + callaza_ll_DokRow["CisDokl"].ToString();
							callaza_ll_DsMajRow["Text"] =				callaza_ll_DokRow["U_CALLAZA_PUP"];
							callaza_ll_DsMajRow["Suma"] =				callaza_ll_DokRow["U_CALLAZA_SOUP"];
							callaza_ll_DsMajRow["Mena"] =				callaza_ll_DokRow["Mena"];
							if (callaza_ll_DokRow["U_CALLAZA_OK"].ToString() != String.Empty)
							{
								callaza_ll_DsMajRow["OdpisKoef"] =		callaza_ll_DokRow["U_CALLAZA_OK"];
							}
							callaza_ll_DsMajRow["Opravky"] =			callaza_ll_DokRow["U_CALLAZA_OUP"];
							callaza_ll_DsMajRow["ZostatCena"] =			callaza_ll_DokRow["U_CALLAZA_ZC"];
							callaza_ll_DsMajRow["Jazyk"] =				CALLAZA_Lang.CALLAZA_p_MessagesLng;
							// Unlike the tax section, this section writes Zauctovane from
							// U_CALLAZA_UTUP instead of Spracovane.
							callaza_ll_DsMajRow["Zauctovane"] =			callaza_ll_DokRow["U_CALLAZA_UTUP"];

							callaza_a_dsMajetok.Tables["UctoPripady"].Rows.Add(callaza_ll_DsMajRow);
							callaza_a_dsMajetok.Tables["UctoPripady"].Rows[callaza_ll_iItemPos].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Select("U_CALLAZA_EM=" +  callaza_ll_DokRow["U_CALLAZA_EM"].ToString())[0]);
							callaza_ll_iItemPos++;
						}
					}
					// Placeholder rows per asset, linked by stored position as in the movement
					// section.
					foreach (DictionaryEntry callaza_ll_itEntry in callaza_ll_hsMajetokItems)
					{
						if (callaza_a_dsMajetok.Tables["UctoPripady"].Select("U_CALLAZA_EM=" +  callaza_ll_itEntry.Value.ToString()).Length == 0)
						{
							callaza_ll_DsMajRow = callaza_a_dsMajetok.Tables["UctoPripady"].NewRow();
							callaza_ll_DsMajRow["U_CALLAZA_EM"] =			callaza_ll_itEntry.Value.ToString();
							callaza_ll_DsMajRow["Jazyk"] =				CALLAZA_Lang.CALLAZA_p_MessagesLng;

							callaza_a_dsMajetok.Tables["UctoPripady"].Rows.Add(callaza_ll_DsMajRow);
							callaza_a_dsMajetok.Tables["UctoPripady"].Rows[callaza_a_dsMajetok.Tables["UctoPripady"].Rows.Count - 1].SetParentRow(callaza_a_dsMajetok.Tables["Majetok"].Rows[int.Parse(callaza_ll_itEntry.Key.ToString())]);
						}
					}
				}
			}
			catch (Exception callaza_ll_Exc)
			{
				throw(callaza_ll_Exc);
			}
		}

	}
}
