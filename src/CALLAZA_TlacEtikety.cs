/*
 * Produces labels from the rows of a DataTable in two ways. The P methods first pass every cell
 * through CALLAZA_m_OdstranDiakritiku and ask once for a printer. For each row they then fill the
 * %ColumnName% placeholders of a text template, write the result to a file in the reports
 * directory and pass that file to CALLAZA_RawPrinterHelper. The H methods copy the rows, after
 * optional blank rows, into the Karty table of a schema-built DataSet and start an STA thread that
 * hands it to CALLAZA_ReportView. That thread reads the report name, path and DataSet from
 * instance fields, which the H methods set before starting it.
 */
using System;
using System.IO;
using System.Data;
using System.Threading;
using SAPbouiCOM;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Summary description for CALLAZA_TlacEtikety.
	/// </summary>
	public partial class CALLAZA_TlacEtikety
	{
		/// <summary>
		/// Prefix put before the method name in every error message box this class shows.
		/// </summary>
		private string callaza_i_sClassName;
		/// <summary>
		/// Report name and path travel from the H methods to CALLAZA_m_ThreadTlac through these
		/// fields, because a ThreadStart delegate takes no arguments.
		/// </summary>
		private string callaza_i_sNameRpt;
		private string callaza_i_sFilePath;
		/// <summary>
		/// DataSet filled by the H methods and read by the worker thread in CALLAZA_m_ThreadTlac.
		/// </summary>
		private DataSet callaza_i_dsData;
		
		/// <summary>
		/// Only stores the business object; the report name and path start empty and are filled by
		/// the H methods.
		/// </summary>
		public CALLAZA_TlacEtikety(CALLAZA_Bussiness callaza_a_clsBusiness)
		{
			callaza_i_sClassName = "CALLAZA_TlacEtikety";
			callaza_i_sNameRpt = "";
			callaza_i_sFilePath = "";
			this.callaza_i_clsBusiness = callaza_a_clsBusiness;
		}

		#region Propery
		/// <summary>
		/// Read-only access to the business object, through which the add-on directories, the SAP
		/// application and the helper methods are reached.
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{get{return this.callaza_i_clsBusiness;}}
		
		#endregion properties

		#region Metods

		#region CALLAZA_m_TlacEtiketuP
		/// <summary>
		/// Fills one label per row from a template held in memory and sends each written file to
		/// the printer chosen at the start. An empty callaza_a_sInputFilePath means the add-on
		/// templates directory is searched. With an empty table the dialog still opens and the
		/// template is still read, but no file is written.
		/// </summary>
		public void CALLAZA_m_TlacEtiketuP(string callaza_a_sInputFilePath, string callaza_a_sInputFileName, string callaza_a_sFileType, 
			DataTable callaza_a_dtHodnoty, SAPbouiCOM.Form callaza_a_sboParentForm)
		{
			string sPrinterOrFile;
			string sTemplate;
			string sTemplateForItem;
			bool bPrinter;
			string sNewFilePath;
			try
			{	//Prebehne odstranenie diakritiky v hodnotach premennych pripadne pri neuspesnom otvoreni tlaciarne 
				//zaruci aby nebol komunikat 50
				CALLAZA_m_OdstranDiakritiku(ref callaza_a_dtHodnoty);

				// An empty return value skips reading the template and all output.
				sPrinterOrFile = this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_m_PrintBrowserDialog(callaza_a_sboParentForm);

				//neotvoril sa dialog takze uzivatel stlacil cancel
				if(sPrinterOrFile != "")
				{							
					//Nacitanie sablony, v ktorej cast textu nahradime informaciami na jednotlive etikety
					sTemplate = this.CALLAZA_m_GetTemplateString(callaza_a_sInputFileName + "." + callaza_a_sFileType, 
						callaza_a_sInputFilePath == "" ? CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath : callaza_a_sInputFilePath);	
					
					bPrinter = true;//aby sa dialog na vyber tlaciarne objavil len raz a na dalsie otvaci v pripade ze netlaci na tlaciarnu ale do suboru
					//cyklus ktory prejde vsetky riadky v datatable
					foreach(DataRow dtRow in callaza_a_dtHodnoty.Rows)
					{
						// Strings are immutable, so each row starts from the unfilled template and
						// sTemplate stays unchanged for the next row.
						sTemplateForItem = sTemplate;
						//pre kazdy riadok vytvorime sablonu etikety naplnene hodnotami
						foreach(DataColumn dtCol in callaza_a_dtHodnoty.Columns)
						{			
							// Replace swaps every occurrence and matches case exactly. Example:
							// with column Kod holding A7, each %Kod% becomes A7; a placeholder
							// with no matching column stays in the text as written.
							sTemplateForItem = sTemplateForItem.Replace("%"+ dtCol.ColumnName + "%", dtRow[dtCol.ColumnName].ToString());
						}
																
						//Vytvorenie obsluznej a docasnej subor pre etiketky u jeho vymazanie je pouzity specialny mechanizmus 
						sNewFilePath = this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + callaza_a_sInputFileName;
						// The reports directory, the input name and an underscore form the base
						// handed to CALLAZA_m_SetPath together with the file type; the label is
						// written to whatever path it returns.
						sNewFilePath = this.CALLAZA_p_Bussiness.CALLAZA_m_SetPath(sNewFilePath + "_",callaza_a_sFileType); 
						// The file is written and closed before this returns, so it is complete
						// when it is sent.
						this.CALLAZA_m_SaveTemplateString(sTemplateForItem, sNewFilePath);
						if(bPrinter)
						{
							// Passes the printer name from the dialog and the file just written.
							// An exception here stops the remaining rows and ends in the message
							// box.
							CALLAZA_RawPrinterHelper.SendFileToPrinter(sPrinterOrFile, sNewFilePath);
						} 
					}
				}
			}
			catch(Exception err)
			{
				// Shows the class and method name followed by the exception text; the caller
				// receives no exception.
				this.CALLAZA_p_Bussiness.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sClassName + ".CALLAZA_m_TlacEtiketuP :: " +
					err.Message , 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel,"","");
			}
		}
		#endregion CALLAZA_m_TlacEtiketuP

		#region CALLAZA_m_TlacEtiketuH
		/// <summary>
		/// Hands the rows to a report on a background thread instead of sending raw files.
		/// callaza_a_iPocetVynechanych blank rows come first: with 2 and three data rows, Karty
		/// gets five rows, and the first two hold empty strings in every input column. Zero or a
		/// negative count adds none. The method returns as soon as the thread has started.
		/// </summary>
		public void CALLAZA_m_TlacEtiketuH(string callaza_a_sInputFilePath, string callaza_a_sInputFileName, string callaza_a_sFileType, DataTable callaza_a_dtHodnoty, 
			SAPbouiCOM.Form callaza_a_sboParentForm, int callaza_a_iPocetVynechanych)
		{
			// The schema file name is InventuraEtikety followed by the add-on's schema extension,
			// and it is read from the schema directory.
			string sSchemaName = "InventuraEtikety"+this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
			try
			{
				this.callaza_i_dsData = new DataSet();
				this.callaza_i_dsData.ReadXmlSchema(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + sSchemaName);
				// With constraints off, the blank and copied rows are not checked against the
				// schema's unique or key constraints.
				this.callaza_i_dsData.EnforceConstraints = false;
				//Pridaj prazdne riadky na zaciatok
				DataRow drRow;
				for(int iCount = 1; iCount <= callaza_a_iPocetVynechanych; iCount++)
				{
					drRow = this.callaza_i_dsData.Tables["Karty"].NewRow();
					foreach(DataColumn dtCol in callaza_a_dtHodnoty.Columns)
					{
						// Every input column must also exist in Karty; otherwise the column
						// indexer throws and the message box is shown.
						drRow[dtCol.ColumnName] = "";
					}
					this.callaza_i_dsData.Tables["Karty"].Rows.Add(drRow);
				}

				foreach(DataRow dtRow in callaza_a_dtHodnoty.Rows)
				{
					drRow = this.callaza_i_dsData.Tables["Karty"].NewRow();
					foreach(DataColumn dtCol in callaza_a_dtHodnoty.Columns)
					{
						// Values are copied as they are, because this method does not call
						// CALLAZA_m_OdstranDiakritiku.
						drRow[dtCol.ColumnName] = dtRow[dtCol.ColumnName];
					}
					this.callaza_i_dsData.Tables["Karty"].Rows.Add(drRow);
				}
				// These fields must be set before Start, because CALLAZA_m_ThreadTlac reads them
				// instead of taking parameters.
				this.callaza_i_sNameRpt = callaza_a_sInputFileName;
				this.callaza_i_sFilePath = callaza_a_sInputFilePath;
				Thread oThreadTlac = new Thread(new ThreadStart(this.CALLAZA_m_ThreadTlac));
				// The apartment state can only be set before Start. Windows Forms components, such
				// as those in the imported CrystalDecisions.Windows.Forms namespace, need a
				// single-threaded apartment.
				oThreadTlac.SetApartmentState(ApartmentState.STA);
				oThreadTlac.Start();
			}
			catch(Exception err)
			{
				this.CALLAZA_p_Bussiness.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sClassName + ".CALLAZA_m_TlacEtiketuH :: " +
					err.Message , 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel,"","");
			}
			finally 
			{
				if(this.callaza_i_dsData != null)
				{
					this.callaza_i_dsData.Dispose();
				}
			}
		}
		#endregion CALLAZA_m_TlacEtiketuH

		#region CALLAZA_m_TlacEtikety
		/// <summary>
		/// Same as CALLAZA_m_TlacEtiketuP, except the template is read from disk again for every
		/// row and the file path is built with the extra argument 4.
		/// </summary>
		public void CALLAZA_m_TlacEtiketyP(string callaza_a_sInputFilePath, string callaza_a_sInputFileName, string callaza_a_sFileType, 
			DataTable callaza_a_dtHodnoty, SAPbouiCOM.Form callaza_a_sboParentForm)
		{
			string sPrinterOrFile;
			string sTemplateForItem;
			bool bPrinter;
			string sNewFilePath;
			try
			{	//Prebehne odstranenie diakritiky v hodnotach premennych pripadne pri neuspesnom otvoreni tlaciarne 
				//zaruci aby nebol komunikat 50
				CALLAZA_m_OdstranDiakritiku(ref callaza_a_dtHodnoty);
				sPrinterOrFile = this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_m_PrintBrowserDialog(callaza_a_sboParentForm);

				//neotvoril sa dialog takze uzivatel stlacil cancel
				if(sPrinterOrFile != "")
				{							
					bPrinter = true;
					//cyklus ktory prejde vsetky riadky v datatable
					foreach(DataRow dtRow in callaza_a_dtHodnoty.Rows)
					{
						//Nacitanie sablony, v ktorej cast textu nahradime informaciami na jednotlive etikety
						sTemplateForItem = this.CALLAZA_m_GetTemplateString(callaza_a_sInputFileName + "." + callaza_a_sFileType, 
							callaza_a_sInputFilePath == "" ? CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath : callaza_a_sInputFilePath);			

						//pre kazdy riadok vytvorime sablonu etikety naplnene hodnotami
						foreach(DataColumn dtCol in callaza_a_dtHodnoty.Columns)
						{			
							sTemplateForItem = sTemplateForItem.Replace("%"+ dtCol.ColumnName + "%", dtRow[dtCol.ColumnName].ToString());
						}

						//Vytvorenie obsluznej a docasnej subor pre etiketky u jeho vymazanie je pouzity specialny mechanizmus
						sNewFilePath = this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + callaza_a_sInputFileName;
						sNewFilePath = this.CALLAZA_p_Bussiness.CALLAZA_m_SetPath(sNewFilePath + "_" ,callaza_a_sFileType,4); 
						this.CALLAZA_m_SaveTemplateString(sTemplateForItem, sNewFilePath);
						if(bPrinter)
						{
							CALLAZA_RawPrinterHelper.SendFileToPrinter(sPrinterOrFile, sNewFilePath);
						}
					}
				}
			}
			catch(Exception err)
			{
				this.CALLAZA_p_Bussiness.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sClassName + ".CALLAZA_m_TlacEtiketyP :: " +
					err.Message , 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel,"","");
			}
		}
		#endregion CALLAZA_m_TlacEtiketuP

		#region CALLAZA_m_TlacEtikety
		/// <summary>
		/// Same steps as CALLAZA_m_TlacEtiketuH.
		/// </summary>
		public void CALLAZA_m_TlacEtiketyH(string callaza_a_sInputFilePath, string callaza_a_sInputFileName, string callaza_a_sFileType, DataTable callaza_a_dtHodnoty, 
			SAPbouiCOM.Form callaza_a_sboParentForm, int callaza_a_iPocetVynechanych)
		{
			try
			{
				// The schema name is built inside the try here, so a failing add-on lookup also
				// ends in the message box.
				string sSchemaName = "InventuraEtikety"+this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
				this.callaza_i_dsData = new DataSet();
				this.callaza_i_dsData.ReadXmlSchema(this.callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + sSchemaName);
				this.callaza_i_dsData.EnforceConstraints = false;
				//Pridaj prazdne riadky na zaciatok
				DataRow drRow;
				for(int iCount = 1; iCount <= callaza_a_iPocetVynechanych; iCount++)
				{
					drRow = this.callaza_i_dsData.Tables["Karty"].NewRow();
					foreach(DataColumn dtCol in callaza_a_dtHodnoty.Columns)
					{
						drRow[dtCol.ColumnName] = "";
					}
					this.callaza_i_dsData.Tables["Karty"].Rows.Add(drRow);
				}

				foreach(DataRow dtRow in callaza_a_dtHodnoty.Rows)
				{
					drRow = this.callaza_i_dsData.Tables["Karty"].NewRow();
					foreach(DataColumn dtCol in callaza_a_dtHodnoty.Columns)
					{
						drRow[dtCol.ColumnName] = dtRow[dtCol.ColumnName];
					}
					this.callaza_i_dsData.Tables["Karty"].Rows.Add(drRow);
				}
				this.callaza_i_sNameRpt = callaza_a_sInputFileName;
				this.callaza_i_sFilePath = callaza_a_sInputFilePath;
				Thread oThreadTlac = new Thread(new ThreadStart(this.CALLAZA_m_ThreadTlac));
				oThreadTlac.SetApartmentState(ApartmentState.STA);
				oThreadTlac.Start();
			}
			catch(Exception err)
			{
				this.CALLAZA_p_Bussiness.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sClassName + ".CALLAZA_m_TlacEtiketyH :: " +
					err.Message , 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel,"","");
			}
			finally 
			{
				if(this.callaza_i_dsData != null)
				{
					this.callaza_i_dsData.Dispose();
				}
			}
		}
		#endregion CALLAZA_m_TlacEtiketyH

		#region CALLAZA_m_GetTemplateString
		/// <summary>
		/// Finds the template with Directory.GetFiles, so the name works as a search pattern and
		/// the first match is read whole. No match returns an empty string, which leads to empty
		/// label files. A missing directory or a read error is rethrown with the prefix
		/// GetTemplateString :: and only the original message.
		/// </summary>
		private string CALLAZA_m_GetTemplateString(string callaza_a_sTemplateName, string callaza_a_sTemplateDirPath)
		{
			string sData = string.Empty;
			StreamReader srReader = null;
			try
			{
				string[] callaza_i_sTmpTemplateFilePath = Directory.GetFiles(callaza_a_sTemplateDirPath,callaza_a_sTemplateName);

				if(callaza_i_sTmpTemplateFilePath.Length > 0)
				{
					// StreamReader picks the encoding from a byte order mark and otherwise reads
					// UTF-8.
					srReader = new StreamReader(callaza_i_sTmpTemplateFilePath[0]);
					sData = srReader.ReadToEnd();
					if(sData == null)
					{
						sData = "";
					}
				}
			}
			catch(Exception err)
			{
				throw new Exception("GetTemplateString :: " + err.Message);
			}
			finally
			{
				// Closing in finally releases the file even when reading fails.
				if(srReader != null)
					srReader.Close();
			}
			return sData;	
		}
		#endregion CALLAZA_m_GetTemplateString

		#region CALLAZA_m_SaveTemplateString
		/// <summary>
		/// Creates or overwrites the file, because append is false, in UTF-8 without a byte order
		/// mark, which is the StreamWriter default. Errors are rethrown with the prefix
		/// SaveTemplateString ::.
		/// </summary>
		private void CALLAZA_m_SaveTemplateString(string callaza_a_sTemplateString, string callaza_a_sFileNamePath)
		{
			StreamWriter swWriter = null;
			try
			{
				swWriter = new StreamWriter(callaza_a_sFileNamePath, false);
				swWriter.Write(callaza_a_sTemplateString);
			}
			catch(Exception err)
			{
				throw new Exception("SaveTemplateString :: " + err.Message);
			}
			finally
			{
				// Close flushes the buffered text; the file is complete only after this runs.
				if(swWriter != null)
					swWriter.Close();
			}
		}
		#endregion CALLAZA_m_SaveTemplateString

		#region CALLAZA_m_OdstranDiakritiku
		/// <summary>
		/// Passes each cell's text through CALLAZA_m_PrekodujRetazec with an empty string and false
		/// and writes the result back into the same row, so the caller's table itself changes.
		/// DBNull cells go in as empty text.
		/// </summary>
		private void CALLAZA_m_OdstranDiakritiku(ref DataTable callaza_a_dtTemp)
		{
			try
			{
				foreach(DataRow drRow in callaza_a_dtTemp.Rows)
				{
					foreach(DataColumn dtCol in callaza_a_dtTemp.Columns)
					{
						drRow[dtCol] = this.CALLAZA_p_Bussiness.CALLAZA_m_PrekodujRetazec(drRow[dtCol].ToString(), "", false);
					}
				}
			}
			catch(Exception err)
			{
				throw err;
			}
		}
		#endregion CALLAZA_m_OdstranDiakritiku

		#region CALLAZA_m_ThreadTlac
		/// <summary>
		/// Runs on the thread started by the H methods and uses the fields they set. The stored
		/// name and path and the prepared DataSet go to a new CALLAZA_ReportView. An unhandled
		/// exception on a worker thread would end the process, so any exception is shown in an SAP
		/// message box instead.
		/// </summary>
		private void CALLAZA_m_ThreadTlac()
		{
			try
			{
				CALLAZA_ReportView callaza_i_clsReportView = new CALLAZA_ReportView(this.callaza_i_clsBusiness.CALLAZA_p_AddOn);
				callaza_i_clsReportView.CALLAZA_m_ShowReport(this.callaza_i_sNameRpt,"",null, this.callaza_i_dsData, false, true, this.callaza_i_sFilePath);
			}
			catch(Exception err)
			{
				((SAPbouiCOM.IApplication)this.callaza_i_clsBusiness.CALLAZA_p_SboApplication).MessageBox(this.callaza_i_sClassName + ".CALLAZA_m_ThreadTlac: "
					+ err.Message,1,"","","");
			}
		}
		#endregion

		#endregion

	}
}
