/*
 * Imports asset records into the database in three steps, each started by a button. First, a
 * spreadsheet is read through ODBC into a DataSet shaped by an XSD schema, and the data is saved
 * as XML. Second, that XML is read back and each asset row, followed by its child rows, is
 * inserted through the form's data-process layer. Third, stored procedures repair the database and
 * activate the cards returned by a configured query. Each step runs on its own STA thread:
 * callaza_i_bThread marks a running step, callaza_i_bDialog marks an open file picker, and either
 * flag blocks the form from closing. Buttons stay disabled and progress text is appended to form
 * items until the step ends.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Threading;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
	public partial class CALLAZA_FVIMPMJ : CALLAZA_Form
	{
		/// <summary>
		/// Raised once per asset row during insertion. CALLAZA_m_FillCodeList subscribes the form's
		/// own handler only for the length of one run and removes it in its finally block.
		/// </summary>
		public event callaza_InsertingEventHandler callaza_Inserting;

		public CALLAZA_AddOn CALLAZA_p_AddOn => callaza_i_clsAddOn;

		/// <summary>
		/// Resolved through the add-on on every access rather than stored in a field.
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness => CALLAZA_p_AddOn.CALLAZA_p_Bussiness;

		/// <summary>
		/// Clears every path and name field first, then sets the known values. The xlsm extension
		/// has to be set before the schema name and before CALLAZA_m_LoadForm uses it. The
		/// activation query is read here, once, from the SQL source file with argument 1, so the
		/// form keeps that text for its whole lifetime.
		/// </summary>
		public CALLAZA_FVIMPMJ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
			: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			callaza_i_sErrMsg = string.Empty;
			callaza_i_sPrefixMajetok = "ImportMajetku";
			callaza_i_sAddOnCode = "MJ";
			callaza_i_sXsdPath = "";
			callaza_i_sXlsPath = "";
			callaza_i_sXmlPath = "";
			callaza_i_sXsdFileName = "";
			callaza_i_sXlsFileName = "";
			callaza_i_sXlsFileExtension = "";
			callaza_i_sXmlFileName = "";
			callaza_i_sXsdFileNamePath = "";
			callaza_i_sXlsFileNamePath = "";
			callaza_i_sXmlFileNamePath = "";
			callaza_i_sCurrentTable = "";
			callaza_i_sCurrentTableRowsCount = "";
			callaza_i_sFilterExtension = "";
			callaza_i_sItemNameDir = "";
			callaza_i_sItemNameFile = "";
			callaza_i_sSelectKartyNaAktivaciu = "";
			callaza_i_clsAddOn = callaza_a_clsAddOn;
			callaza_i_sXlsFileExtension = "xlsm";
			callaza_i_sXsdFileName = callaza_i_sPrefixMajetok + ".xsd";
			callaza_i_sSelectKartyNaAktivaciu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
		}

		/// <summary>
		/// Runs the form's own setup before the base load logic, so the paths and item values
		/// already exist when the base code runs.
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent()
		{
			CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
		}

		/// <summary>
		/// Flags the item as changed before the base validation runs, so base code sees the change
		/// in the same event.
		/// </summary>
		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			CALLAZA_p_Items.get_Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// The two tab items switch the form between pane 1 and pane 2. CALLAZA_m_LoadForm clicks
		/// CALLAZA_FE to open on pane 1.
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				case "CALLAZA_FE":
					CALLAZA_p_SboForm.PaneLevel = 1;
					break;

				case "CALLAZA_FS":
					CALLAZA_p_SboForm.PaneLevel = 2;
					break;
			}
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// The three action buttons only start their worker threads and return at once. The two
		/// browse buttons first store the start directory, the filter and the names of the target
		/// items, because the picker thread reads these shared fields after it starts.
		/// </summary>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			switch (pVal.ItemUID)
			{
				case "CALLAZA_BLEXC":
					CALLAZA_m_LoadExcelData0();
					break;

				case "CALLAZA_BIMP":
					CALLAZA_m_FillCodeList0();
					break;

				case "CALLAZA_BAKT":
					CALLAZA_m_AktivaciaMajetku0();
					break;

				case "CALLAZA_BFXLS":
					callaza_i_sInputDir = CALLAZA_p_Items.get_Item("CALLAZA_EDEXC").CALLAZA_p_Value;
					callaza_i_sFilterExtension = callaza_i_sXlsFileExtension;
					callaza_i_sItemNameDir = "CALLAZA_EDEXC";
					callaza_i_sItemNameFile = "CALLAZA_EFXLS";
					CALLAZA_m_SetFile();
					break;

				case "CALLAZA_BFXML":
					callaza_i_sInputDir = CALLAZA_p_Items.get_Item("CALLAZA_EDXML").CALLAZA_p_Value;
					callaza_i_sFilterExtension = "xml";
					callaza_i_sItemNameDir = "CALLAZA_EDXML";
					callaza_i_sItemNameFile = "CALLAZA_EFXML";
					CALLAZA_m_SetFile();
					break;
			}
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// Cancels the close while a worker thread or the file picker is active. Otherwise the
		/// close passes on to the base handler.
		/// </summary>
		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			BubbleEvent = true;
			try
			{
				if (callaza_i_bThread || callaza_i_bDialog)
				{
					BubbleEvent = false;
				}
			}
			catch
			{
			}
			if (BubbleEvent)
			{
				base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
			}
		}

		/// <summary>
		/// Replaces "xls" in the label caption with the real extension, for example "xls" becomes
		/// "xlsm". The schema and spreadsheet folders sit in an ImportMajetku subfolder under the
		/// add-on start-up path. Each ends with a backslash because file names are later joined to
		/// them by plain concatenation.
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{
			try
			{
				CALLAZA_p_Items.get_Item("CALLAZA_LDEXC").CALLAZA_p_SboStaticText.Caption = CALLAZA_p_Items.get_Item("CALLAZA_LDEXC").CALLAZA_p_SboStaticText.Caption.Replace("xls", callaza_i_sXlsFileExtension);
				callaza_i_sXsdPath = CALLAZA_p_AddOn.CALLAZA_p_AddOnStartUpPath + callaza_i_sPrefixMajetok + "\\Schema\\";
				callaza_i_sXlsPath = CALLAZA_p_AddOn.CALLAZA_p_AddOnStartUpPath + callaza_i_sPrefixMajetok + "\\Excel\\";
				callaza_i_sXmlPath = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath;
				CALLAZA_p_Items.get_Item("CALLAZA_EDEXC").CALLAZA_p_Value = callaza_i_sXlsPath;
				CALLAZA_p_Items.get_Item("CALLAZA_EFXLS").CALLAZA_p_Value = "ImportMajetku." + callaza_i_sXlsFileExtension;
				CALLAZA_p_Items.get_Item("CALLAZA_EDXML").CALLAZA_p_Value = callaza_i_sXmlPath;
				CALLAZA_p_Items.get_Item("CALLAZA_EFXML").CALLAZA_p_Value = "ImportMajetku.xml";
				// Pressing the tab in code goes through the ITEM_PRESSED handler, which sets pane
				// level 1.
				CALLAZA_p_Items.get_Item("CALLAZA_FE").CALLAZA_m_Click();
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// The flag is set before Start, so a close attempt is refused even before the thread's
		/// first line runs. The worker clears it in its finally block.
		/// </summary>
		private void CALLAZA_m_LoadExcelData0()
		{
			try
			{
				Thread thread = new Thread(CALLAZA_m_LoadExcelData);
				thread.SetApartmentState(ApartmentState.STA);
				callaza_i_bThread = true;
				thread.Start();
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Runs on the worker thread. Paths are checked first, and nothing is read if either check
		/// fails. Exceptions are appended to the CALLAZA_TOEXC log instead of being rethrown,
		/// because no caller exists on this thread. The finally block clears the busy flag and the
		/// wait text and re-enables the buttons in every case.
		/// </summary>
		private void CALLAZA_m_LoadExcelData()
		{
			DataSet dataSet = null;
			string infoItemName = "CALLAZA_TOEXC";
			try
			{
				CALLAZA_m_SwitchButtonsEnable(callaza_a_bEnable: false);
				if (CALLAZA_m_FileNameExcel_SelectedValueChanged())
				{
					CALLAZA_p_Items.get_Item("CALLAZA_EWEXC").CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadExcelData_05");
					// Empties the log before the new run appends its step messages one line at a
					// time.
					CALLAZA_p_Items.get_Item(infoItemName).CALLAZA_p_Value = string.Empty;
					CALLAZA_m_SetProcessInfo(infoItemName, CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadExcelData_01"));
					CALLAZA_m_SetProcessInfo(infoItemName, CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadExcelData_02") + callaza_i_sXlsFileName);
					dataSet = CALLAZA_m_LoadXlsFile(callaza_i_sXlsFileNamePath);
					CALLAZA_m_SetProcessInfo(infoItemName, CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadExcelData_03") + callaza_i_sXmlFileName);
					// Only the data is written. WriteXml with a path and no mode omits the schema,
					// so the reader must load the XSD again before reading the file.
					CALLAZA_m_WriteDatasetToXml(dataSet, callaza_i_sXmlFileNamePath);
					CALLAZA_m_SetProcessInfo(infoItemName, CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadExcelData_04"));
				}
			}
			catch (Exception exception)
			{
				CALLAZA_m_SetProcessInfo(infoItemName, "LoadExcelData :: " + exception.Message);
			}
			finally
			{
				callaza_i_bThread = false;
				dataSet?.Dispose();
				CALLAZA_p_Items.get_Item("CALLAZA_EWEXC").CALLAZA_p_Value = "";
				CALLAZA_m_SwitchButtonsEnable(callaza_a_bEnable: true);
			}
		}

		/// <summary>
		/// Builds the ODBC adapter but does not open the connection; the adapter opens it when Fill
		/// runs. The driver string depends on process bitness. A 64-bit process uses the driver
		/// named for all four Excel extensions, and a 32-bit process uses the older driver with
		/// DriverId and DefaultDir. Any failure is rethrown, so a returned value is always true.
		/// </summary>
		private bool CALLAZA_m_PrepareConnectionToExcel(out OdbcDataAdapter callaza_a_odbcDa, string callaza_a_sXlsFileNamePath)
		{
			bool result = true;
			OdbcConnection odbcConnection = null;
			OdbcCommand odbcCommand = null;
			try
			{
				int lastSlashIndex = callaza_a_sXlsFileNamePath.LastIndexOf("\\");
				// The directory is the path up to, but not including, the last backslash. For
				// example, "C:\\Imp\\Excel\\a.xlsm" gives "C:\\Imp\\Excel". A path with no
				// backslash makes LastIndexOf return -1, and Substring then throws.
				string directory = callaza_a_sXlsFileNamePath.Substring(0, lastSlashIndex);
				string connectionString = "";
				if (Environment.Is64BitProcess)
				{
					connectionString = "Driver={Microsoft Excel Driver (*.xls, *.xlsx, *.xlsm, *.xlsb)}; DBQ=" + callaza_a_sXlsFileNamePath + ";";
				}
				else
				{
					connectionString = "Driver={Microsoft Excel Driver (*.xls)};DriverId=790;Dbq=" + callaza_a_sXlsFileNamePath + ";DefaultDir=" + directory;
				}
				odbcConnection = new OdbcConnection(connectionString);
				odbcCommand = new OdbcCommand("", odbcConnection);
				callaza_a_odbcDa = new OdbcDataAdapter(odbcCommand);
			}
			catch (Exception e)
			{
				result = false;
				odbcConnection = null;
				odbcCommand = null;
				callaza_a_odbcDa = null;
				throw e;
			}
			return result;
		}

		/// <summary>
		/// The XSD decides what is read. Each table it defines is filled from the sheet or range of
		/// the same name, and its columns and relations come from the schema. The error message
		/// carries the name of the table being read, so a failing sheet can be identified.
		/// </summary>
		public DataSet CALLAZA_m_LoadXlsFile(string callaza_a_sXlsFileNamePath)
		{
			OdbcDataAdapter callaza_a_odbcDa;
			DataSet dataSet = null;
			string tableName = "";
			try
			{
				if (CALLAZA_m_PrepareConnectionToExcel(out callaza_a_odbcDa, callaza_a_sXlsFileNamePath))
				{
					dataSet = new DataSet();
					dataSet.ReadXmlSchema(callaza_i_sXsdFileNamePath);
					DataTableCollection tables = dataSet.Tables;
					foreach (DataTable table in tables)
					{
						tableName = table.TableName;
						// The table name is put in double quotes so that names with spaces or
						// other special characters still form one identifier.
						callaza_a_odbcDa.SelectCommand.CommandText = "SELECT * FROM \"" + table.TableName + "\"";
						callaza_a_odbcDa.Fill(table);
						DataRowCollection rows = table.Rows;
						foreach (DataRow row in rows)
						{
							DataColumnCollection columns = table.Columns;
							foreach (DataColumn column in columns)
							{
								// Turns empty text into DBNull so that WriteXml leaves the element
								// out. For example, a blank cell read as "" becomes null, while
								// "0" is kept.
								if (row[column] != DBNull.Value && row[column].ToString() == "")
								{
									row[column] = DBNull.Value;
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				throw new Exception("CALLAZA_ImportFromExcel :: LoadXlsFile :: (" + tableName + ") " + e.Message);
			}
			finally
			{
				dataSet?.Dispose();
			}
			return dataSet;
		}

		/// <summary>
		/// A null DataSet writes nothing and raises no error.
		/// </summary>
		public void CALLAZA_m_WriteDatasetToXml(DataSet callaza_a_dsDataset, string callaza_a_sXmlFileNamePath)
		{
			try
			{
				callaza_a_dsDataset?.WriteXml(callaza_a_sXmlFileNamePath);
			}
			catch (Exception e)
			{
				throw new Exception("CALLAZA_ImportFromExcel :: WriteDatasetToXml :: " + e.Message);
			}
		}

		/// <summary>
		/// Rebuilds the schema, spreadsheet and XML paths from the form items on every call. The
		/// directory items are joined to the file names with no separator, so each directory must
		/// end with a backslash, as the file picker stores them. Returns true only if the
		/// spreadsheet exists and the XML output directory exists. Otherwise it shows a message
		/// with %par1% replaced by the path that failed.
		/// </summary>
		private bool CALLAZA_m_FileNameExcel_SelectedValueChanged()
		{
			bool result = false;
			callaza_i_sXlsFileName = CALLAZA_p_Items.get_Item("CALLAZA_EFXLS").CALLAZA_p_Value;
			callaza_i_sXmlFileName = CALLAZA_p_Items.get_Item("CALLAZA_EFXML").CALLAZA_p_Value;
			callaza_i_sXsdFileNamePath = callaza_i_sXsdPath + callaza_i_sXsdFileName;
			callaza_i_sXlsFileNamePath = CALLAZA_p_Items.get_Item("CALLAZA_EDEXC").CALLAZA_p_Value + callaza_i_sXlsFileName;
			callaza_i_sXmlFileNamePath = CALLAZA_p_Items.get_Item("CALLAZA_EDXML").CALLAZA_p_Value + callaza_i_sXmlFileName;
			if (CALLAZA_p_Bussiness.CALLAZA_m_FileExists(callaza_i_sXlsFileNamePath, out callaza_i_sErrMsg))
			{
				if (CALLAZA_p_Bussiness.CALLAZA_m_DirectoryExists(CALLAZA_p_Items.get_Item("CALLAZA_EDXML").CALLAZA_p_Value))
				{
					result = true;
				}
				else
				{
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_02");
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_Items.get_Item("CALLAZA_EDXML").CALLAZA_p_Value));
				}
			}
			else
			{
				// The not-found text comes from the file-exists check through its out parameter
				// and is used as the message template.
				callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_i_sXlsFileNamePath);
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
			}
			return result;
		}

		/// <summary>
		/// Follows the same start pattern as CALLAZA_m_LoadExcelData0, with the busy flag set
		/// before the thread starts.
		/// </summary>
		private void CALLAZA_m_FillCodeList0()
		{
			try
			{
				Thread thread = new Thread(CALLAZA_m_FillCodeList);
				thread.SetApartmentState(ApartmentState.STA);
				callaza_i_bThread = true;
				thread.Start();
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Clears the counters and the log, shows the wait text, then subscribes the progress
		/// handler before inserting. The unsubscribe in the finally block also runs if the
		/// subscribe never happened; removing a handler that is not attached does nothing. Errors
		/// are appended to CALLAZA_TOSQL.
		/// </summary>
		private void CALLAZA_m_FillCodeList()
		{
			string callaza_a_sItemName = "CALLAZA_TOSQL";
			try
			{
				CALLAZA_m_SwitchButtonsEnable(callaza_a_bEnable: false);
				if (CALLAZA_m_XmlFile_SelectedValueChanged())
				{
					CALLAZA_m_RestoreTextBoxes();
					CALLAZA_p_Items.get_Item("CALLAZA_EWSQL").CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_FillCodeList_01");
					callaza_Inserting += CALLAZA_m_OnInserting;
					CALLAZA_m_InsertXmlToSQL(callaza_i_sXmlFileNamePath);
				}
			}
			catch (Exception exception)
			{
				CALLAZA_m_SetProcessInfo(callaza_a_sItemName, "FillCodeList :: " + exception.Message);
			}
			finally
			{
				callaza_i_bThread = false;
				callaza_Inserting -= CALLAZA_m_OnInserting;
				CALLAZA_p_Items.get_Item("CALLAZA_EWSQL").CALLAZA_p_Value = "";
				CALLAZA_m_SwitchButtonsEnable(callaza_a_bEnable: true);
			}
		}

		/// <summary>
		/// Only the XML file has to exist. The schema path is rebuilt here too because
		/// CALLAZA_m_InsertXmlToSQL reads it.
		/// </summary>
		private bool CALLAZA_m_XmlFile_SelectedValueChanged()
		{
			bool result = false;
			callaza_i_sXmlFileName = CALLAZA_p_Items.get_Item("CALLAZA_EFXML").CALLAZA_p_Value;
			callaza_i_sXsdFileNamePath = callaza_i_sXsdPath + callaza_i_sXsdFileName;
			callaza_i_sXmlFileNamePath = CALLAZA_p_Items.get_Item("CALLAZA_EDXML").CALLAZA_p_Value + callaza_i_sXmlFileName;
			if (CALLAZA_p_Bussiness.CALLAZA_m_FileExists(callaza_i_sXmlFileNamePath, out callaza_i_sErrMsg))
			{
				result = true;
			}
			else
			{
				callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_i_sXmlFileNamePath);
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
			}
			return result;
		}

		/// <summary>
		/// Reading the XSD before the XML gives the columns their types and creates the relations
		/// and primary keys that the insert loop relies on. The loop stops at the first failed
		/// insert by throwing, and the outer catch adds a localized hint with the file extension.
		/// The DataSet is disposed in the finally block whether or not the run succeeded.
		/// </summary>
		public void CALLAZA_m_InsertXmlToSQL(string callaza_a_sXmlFileNamePath)
		{
			long progressMaxValue = 0L;
			long progressCurrentValue = 0L;
			DataSet dataSet = null;
			DataTable dataTable = null;
			CALLAZA_RecordResult recordResult = null;
			try
			{
				CALLAZA_p_AddOn.CALLAZA_m_SetCultureInfoUS();
				dataSet = new DataSet();
				dataSet.ReadXmlSchema(callaza_i_sXsdFileNamePath);
				dataSet.ReadXml(callaza_a_sXmlFileNamePath);
				// Only CALLAZA_MEM rows are walked directly. Other tables are reached only as
				// children of its relations.
				dataTable = dataSet.Tables["CALLAZA_MEM"];
				// For Insert, the maximum is the number of asset rows; child rows are not counted.
				// For example, 40 assets give a maximum of 40, and the counter reaches 40 after
				// the last asset and its children.
				progressMaxValue = CALLAZA_m_GetProgressMaxValue(dataTable, callaza_EnumSqlOperation.Insert);
				long tableRowsCount = dataTable.Rows.Count;
				long tableCurrentRow = 0L;
				string callaza_a_sForeignKey = "";
				// One shared collection holds the column values for each insert. It is cleared
				// before and after every insert so that values from one record never carry into
				// the next.
				CALLAZA_p_AdditiveValues.Clear();
				foreach (DataRow row in dataTable.Rows)
				{
					CALLAZA_m_PrepareAdditiveValuesMajetok(row, row.Table.TableName);
					string callaza_a_sInsertedKey = "";
					// The key created for the asset comes back through the out parameter and is
					// passed to each of its child rows.
					recordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(row.Table.TableName, out callaza_a_sInsertedKey, null, CALLAZA_p_AdditiveValues);
					CALLAZA_p_AdditiveValues.Clear();
					if (!recordResult.CALLAZA_p_IsError)
					{
						foreach (DataRelation childRelation in dataTable.ChildRelations)
						{
							callaza_a_sForeignKey = childRelation.RelationName;
							if (callaza_a_sForeignKey != string.Empty)
							{
								// Child rows are looked up by relation name, so only relations
								// with a name are followed.
								DataRow[] childRows = row.GetChildRows(callaza_a_sForeignKey);
								foreach (DataRow dataRow in childRows)
								{
									CALLAZA_m_PrepareAdditiveValuesChild(dataRow, dataRow.Table.TableName, callaza_a_sInsertedKey);
									string childInsertedKey = "";
									recordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(dataRow.Table.TableName, out childInsertedKey, null, CALLAZA_p_AdditiveValues);
									CALLAZA_p_AdditiveValues.Clear();
									if (recordResult.CALLAZA_p_IsError)
									{
										throw new Exception(recordResult.CALLAZA_p_ErrorDescription);
									}
								}
							}
						}
					}
					else
					{
						throw new Exception(recordResult.CALLAZA_p_ErrorDescription);
					}
					// nextRow counts from 1. For example, the third of 40 rows reports 3 of 40,
					// and when the two numbers are equal the handler writes the finished table to
					// the log.
					long nextRow = tableCurrentRow + 1;
					progressCurrentValue++;
					CALLAZA_m_OnInserting(new CALLAZA_InsertingEventArgs(progressMaxValue, progressCurrentValue, row.Table.TableName, tableRowsCount, nextRow));
					// Pauses 100 ms after each asset, so 40 assets add at least 4 seconds to the
					// run.
					Thread.Sleep(100);
					tableCurrentRow = nextRow;
				}
			}
			catch (Exception e)
			{
				throw new Exception("CALLAZA_ExportToSql :: InsertXmlToSQL :: " + e.Message + "\r\n\r\n" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_InsertXmlToSQL_01").Replace("%par1%", callaza_i_sXlsFileExtension));
			}
			finally
			{
				if (dataSet != null)
				{
					dataSet.Dispose();
					dataSet = null;
				}
			}
		}

		/// <summary>
		/// Adds every column except the first primary-key column, each as its string value; DBNull
		/// becomes an empty string. The key column is skipped, and the key for the new record comes
		/// back from the insert call instead. PrimaryKey[0] is read outside the try block, so a
		/// table with no key in the schema throws an unwrapped IndexOutOfRangeException.
		/// </summary>
		private void CALLAZA_m_PrepareAdditiveValuesMajetok(DataRow callaza_a_drDataRow, string callaza_a_sUserTableName)
		{
			string primaryKeyName = callaza_a_drDataRow.Table.PrimaryKey[0].ColumnName;
			try
			{
				DataColumnCollection columns = callaza_a_drDataRow.Table.Columns;
				foreach (DataColumn column in columns)
				{
					string columnName = column.ColumnName;
					if (!(columnName == primaryKeyName))
					{
						string callaza_a_sColumnValue = callaza_a_drDataRow[column].ToString();
						CALLAZA_p_AdditiveValues.CALLAZA_m_Add(columnName, callaza_a_sUserTableName, columnName, callaza_a_sColumnValue);
					}
				}
			}
			catch (Exception e)
			{
				throw new Exception("CALLAZA_ExportToSql :: PrepareAdditiveValuesMajetok :: " + e.Message);
			}
		}

		/// <summary>
		/// Handles child rows the same way as CALLAZA_m_PrepareAdditiveValuesMajetok, except for
		/// the link column. The last parameter carries the parent's newly created key.
		/// </summary>
		private void CALLAZA_m_PrepareAdditiveValuesChild(DataRow callaza_a_drDataRow, string callaza_a_sUserTableName, string callaza_a_sForeignKey)
		{
			string primaryKeyName = callaza_a_drDataRow.Table.PrimaryKey[0].ColumnName;
			try
			{
				DataColumnCollection columns = callaza_a_drDataRow.Table.Columns;
				foreach (DataColumn column in columns)
				{
					string columnName = column.ColumnName;
					if (!(columnName == primaryKeyName))
					{
						string columnValue = string.Empty;
						// U_CALLAZA_EM links a child to its asset. The value from the file is
						// replaced with the key just generated for the parent, so keys in the file
						// only have to link rows within the file.
						columnValue = ((!(columnName == "U_CALLAZA_EM")) ? callaza_a_drDataRow[column].ToString() : callaza_a_sForeignKey);
						CALLAZA_p_AdditiveValues.CALLAZA_m_Add(columnName, callaza_a_sUserTableName, columnName, columnValue);
					}
				}
			}
			catch (Exception e)
			{
				throw new Exception("CALLAZA_ExportToSql :: PrepareAdditiveValuesChild :: " + e.Message);
			}
		}

		/// <summary>
		/// Raises the event only when it has subscribers. The two-argument overload below is the
		/// subscriber, so both run on the inserting worker thread.
		/// </summary>
		private void CALLAZA_m_OnInserting(CALLAZA_InsertingEventArgs callaza_EventArgs)
		{
			if (this.callaza_Inserting != null)
			{
				this.callaza_Inserting(this, callaza_EventArgs);
			}
		}

		/// <summary>
		/// Freezes the form while the six items are updated, so they repaint once. The table name
		/// is stored when it changes. When the current row equals the table's row count, one
		/// summary line is appended; for example, after row 40 of 40 the log gets "CALLAZA_MEM ....
		/// 40".
		/// </summary>
		private void CALLAZA_m_OnInserting(object sender, CALLAZA_InsertingEventArgs callaza_EventArgs)
		{
			CALLAZA_p_SboForm.Freeze(true);
			if (CALLAZA_p_Items.get_Item("CALLAZA_ETAB").CALLAZA_p_Value != callaza_EventArgs.CALLAZA_p_InsertingCurrentTable)
			{
				callaza_i_sCurrentTable = callaza_EventArgs.CALLAZA_p_InsertingCurrentTable;
			}
			CALLAZA_p_Items.get_Item("CALLAZA_ETAB").CALLAZA_p_Value = callaza_EventArgs.CALLAZA_p_InsertingCurrentTable;
			CALLAZA_p_Items.get_Item("CALLAZA_EPR").CALLAZA_p_Value = callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount.ToString();
			CALLAZA_p_Items.get_Item("CALLAZA_EAR").CALLAZA_p_Value = callaza_EventArgs.CALLAZA_p_InsertingTableCurrentRow.ToString();
			if (callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount == callaza_EventArgs.CALLAZA_p_InsertingTableCurrentRow)
			{
				callaza_i_sCurrentTableRowsCount = callaza_EventArgs.CALLAZA_p_InsertingTableRowsCount.ToString();
				CALLAZA_m_SetProcessInfo("CALLAZA_TOSQL", callaza_i_sCurrentTable + " .... " + callaza_i_sCurrentTableRowsCount);
			}
			CALLAZA_p_Items.get_Item("CALLAZA_EWP").CALLAZA_p_Value = callaza_EventArgs.CALLAZA_p_InsertingProgressMaxValue.ToString();
			CALLAZA_p_Items.get_Item("CALLAZA_ECP").CALLAZA_p_Value = callaza_EventArgs.CALLAZA_p_InsertingProgressCurrentValue.ToString();
			CALLAZA_p_SboForm.Freeze(false);
		}

		/// <summary>
		/// Follows the same start pattern as the other two action buttons.
		/// </summary>
		private void CALLAZA_m_AktivaciaMajetku0()
		{
			try
			{
				Thread thread = new Thread(CALLAZA_m_AktivaciaMajetku);
				thread.SetApartmentState(ApartmentState.STA);
				callaza_i_bThread = true;
				thread.Start();
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Runs the repair procedure first, then fetches the cards to activate with the query read
		/// in the constructor. For each row, the first column and the add-on code are passed to the
		/// activation procedure, and the current counter is updated. An error reported by a
		/// procedure is only logged, and the loop goes on. An exception stops the loop and shows a
		/// message box. With zero rows nothing else happens, and the finally block resets the form
		/// in every case.
		/// </summary>
		private void CALLAZA_m_AktivaciaMajetku()
		{
			CALLAZA_DataSupply dataSupply = null;
			try
			{
				CALLAZA_m_SwitchButtonsEnable(callaza_a_bEnable: false);
				CALLAZA_m_RestoreTextBoxes();
				CALLAZA_p_Items.get_Item("CALLAZA_EWSQL").CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktivaciaMajetku_01");
				CALLAZA_m_OpravaDB();
				dataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKartyNaAktivaciu);
				if (dataSupply.CALLAZA_p_Rows.Count > 0)
				{
					CALLAZA_p_Items.get_Item("CALLAZA_EWP").CALLAZA_p_Value = dataSupply.CALLAZA_p_Rows.Count.ToString();
					int activatedCount = 0;
					{
						foreach (CALLAZA_Row row in dataSupply.CALLAZA_p_Rows)
						{
							ArrayList parameters = new ArrayList();
							parameters.Add(row.CALLAZA_p_Columns[0].CALLAZA_p_Value);
							parameters.Add(callaza_i_sAddOnCode);
							CALLAZA_m_AktivujMajetok(parameters);
							activatedCount++;
							CALLAZA_p_Items.get_Item("CALLAZA_ECP").CALLAZA_p_Value = activatedCount.ToString();
						}
						// Leaves after the loop; the finally block still runs.
						return;
					}
				}
			}
			catch (Exception ex)
			{
				CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + "CALLAZA_m_AktivaciaMajetku :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
			}
			finally
			{
				callaza_i_bThread = false;
				dataSupply?.Dispose();
				CALLAZA_p_Items.get_Item("CALLAZA_EWSQL").CALLAZA_p_Value = "";
				CALLAZA_m_SwitchButtonsEnable(callaza_a_bEnable: true);
			}
		}

		/// <summary>
		/// Takes no parameters. An error result is written to CALLAZA_TOSQL without stopping
		/// activation; only exceptions are wrapped and rethrown.
		/// </summary>
		public void CALLAZA_m_OpravaDB()
		{
			try
			{
				ArrayList parameters = new ArrayList();
				// The procedure name is built from the add-on code, e.g. "sp_CALLAZA_MJ_OpravaDB".
				CALLAZA_ResultSP resultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_" + callaza_i_sAddOnCode + "_OpravaDB", parameters);
				if (resultSP.CALLAZA_p_IsError)
				{
					CALLAZA_m_SetProcessInfo("CALLAZA_TOSQL", resultSP.CALLAZA_p_ErrorDescription);
				}
			}
			catch (Exception e)
			{
				throw new Exception("AktivaciaMajetku :: " + e.Message);
			}
		}

		/// <summary>
		/// The parameters are the card value from the query and then the add-on code "MJ", in that
		/// order. An error result is logged, not thrown, so the next card is still processed.
		/// </summary>
		public void CALLAZA_m_AktivujMajetok(ArrayList callaza_a_alVstupParams)
		{
			try
			{
				CALLAZA_ResultSP resultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_CALLAZA_" + callaza_i_sAddOnCode + "_AktivaciaImportMajetku", callaza_a_alVstupParams);
				if (resultSP.CALLAZA_p_IsError)
				{
					CALLAZA_m_SetProcessInfo("CALLAZA_TOSQL", resultSP.CALLAZA_p_ErrorDescription);
				}
			}
			catch (Exception e)
			{
				throw new Exception("AktivujMajetok :: " + e.Message);
			}
		}

		/// <summary>
		/// Clears the progress counters and the import log. The spreadsheet log CALLAZA_TOEXC is
		/// not cleared here.
		/// </summary>
		private void CALLAZA_m_RestoreTextBoxes()
		{
			CALLAZA_p_Items.get_Item("CALLAZA_ETAB").CALLAZA_p_Value = "";
			CALLAZA_p_Items.get_Item("CALLAZA_EPR").CALLAZA_p_Value = "";
			CALLAZA_p_Items.get_Item("CALLAZA_EAR").CALLAZA_p_Value = "";
			CALLAZA_p_Items.get_Item("CALLAZA_EWP").CALLAZA_p_Value = "";
			CALLAZA_p_Items.get_Item("CALLAZA_ECP").CALLAZA_p_Value = "";
			CALLAZA_p_Items.get_Item("CALLAZA_TOSQL").CALLAZA_p_Value = "";
		}

		/// <summary>
		/// Appends the message with CRLF, so the item grows by one line per call until something
		/// clears it.
		/// </summary>
		private void CALLAZA_m_SetProcessInfo(string callaza_a_sItemName, string callaza_a_sInfoMessage)
		{
			CALLAZA_p_Items.get_Item(callaza_a_sItemName).CALLAZA_p_Value = CALLAZA_p_Items.get_Item(callaza_a_sItemName).CALLAZA_p_Value + callaza_a_sInfoMessage + "\r\n";
		}

		/// <summary>
		/// Covers only the three action buttons. The browse buttons stay enabled while a step runs.
		/// </summary>
		private void CALLAZA_m_SwitchButtonsEnable(bool callaza_a_bEnable)
		{
			CALLAZA_p_Items.get_Item("CALLAZA_BLEXC").CALLAZA_p_SboItem.Enabled = callaza_a_bEnable;
			CALLAZA_p_Items.get_Item("CALLAZA_BIMP").CALLAZA_p_SboItem.Enabled = callaza_a_bEnable;
			CALLAZA_p_Items.get_Item("CALLAZA_BAKT").CALLAZA_p_SboItem.Enabled = callaza_a_bEnable;
		}

		/// <summary>
		/// Insert counts the rows of the table, and Delete counts one. Any other operation gives 0.
		/// </summary>
		private long CALLAZA_m_GetProgressMaxValue(DataTable callaza_loc_dtDataTable, callaza_EnumSqlOperation callaza_a_SqlOperation)
		{
			long maxValue = 0L;
			switch (callaza_a_SqlOperation)
			{
				case callaza_EnumSqlOperation.Insert:
					maxValue += callaza_loc_dtDataTable.Rows.Count;
					break;

				case callaza_EnumSqlOperation.Delete:
					maxValue++;
					break;
			}
			return maxValue;
		}

		private void CALLAZA_m_SetFile()
		{
			try
			{
				Thread thread = new Thread(CALLAZA_m_ThreadSetFile);
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
			}
			catch (Exception e)
			{
				throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_SetFile :: " + e.Message);
			}
		}

		/// <summary>
		/// Opens the picker only if the start directory exists or is empty; otherwise it shows the
		/// localized message with the directory filled in. callaza_i_bDialog stays set until the
		/// finally block, so the form cannot close while the dialog is open. An empty result leaves
		/// both items unchanged.
		/// </summary>
		private void CALLAZA_m_ThreadSetFile()
		{
			try
			{
				string selectedFile = "";
				callaza_i_bDialog = true;
				if (CALLAZA_p_Bussiness.CALLAZA_m_DirectoryExists(callaza_i_sInputDir) || callaza_i_sInputDir == "")
				{
					selectedFile = CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(callaza_i_sInputDir, CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_01") + "." + callaza_i_sFilterExtension, callaza_i_sFilterExtension);
				}
				else
				{
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_02");
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", callaza_i_sInputDir));
				}
				if (selectedFile != "")
				{
					// Splits at the last backslash and keeps it on the directory. For example,
					// "C:\\Data\\ImportMajetku.xlsm" gives "C:\\Data\\" and "ImportMajetku.xlsm",
					// so later concatenation rebuilds the same path.
					CALLAZA_p_Items.get_Item(callaza_i_sItemNameDir).CALLAZA_p_Value = selectedFile.Substring(0, selectedFile.LastIndexOf("\\") + 1);
					CALLAZA_p_Items.get_Item(callaza_i_sItemNameFile).CALLAZA_p_Value = selectedFile.Substring(selectedFile.LastIndexOf("\\") + 1);
				}
			}
			catch (Exception e)
			{
				CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFile :: " + e.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
			}
			finally
			{
				callaza_i_bDialog = false;
			}
		}
	}
}
