// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine.ReportDocument).
// No renderer: the .rpt file is not read, only its name is kept (Load of a missing file works).
// The document keeps what it is given: parameters, data sources (tables), logon info, print and
// export options. Export/ExportToDisk write, instead of the rendered report, a text file at the
// path asked, holding:
//     report: <file name>
//     parameter: <name> = <value>[; <value>...]     (one line a parameter)
//     table: <name>[ @ <location>]                  (one block a table: header, then rows,
//     <column>\t<column>...                          tab-separated, values in invariant culture)
//     <value>\t<value>...
// PrintToPrinter appends the same text, once a copy, to "<PrintOptions.PrinterName>.prn"
// ("default.prn" when no printer is named) in the folder named by the environment variable
// MAJETOK_SPOOL_DIR (default: the current directory), the same place the winspool stand-in writes.
// Parameter fields: the report file is not read, so any name asked of ParameterFields becomes a
// string parameter of the report. The report has no sections, so no subreports.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument
    {
        #region | Fields |
        private string callaza_i_sFilePath = string.Empty;
        private readonly Database callaza_i_Database = new Database();
        private readonly ParameterFields callaza_i_ParameterFields = new ParameterFields();
        private readonly ExportOptions callaza_i_ExportOptions = new ExportOptions();
        private readonly PrintOptions callaza_i_PrintOptions = new PrintOptions();
        private readonly ReportDefinition callaza_i_ReportDefinition = new ReportDefinition();
        #endregion

        #region | Properties |
        public string FilePath { get { return callaza_i_sFilePath; } }
        public Database Database { get { return callaza_i_Database; } }
        public ParameterFields ParameterFields { get { return callaza_i_ParameterFields; } }
        public ExportOptions ExportOptions { get { return callaza_i_ExportOptions; } }
        public PrintOptions PrintOptions { get { return callaza_i_PrintOptions; } }
        public ReportDefinition ReportDefinition { get { return callaza_i_ReportDefinition; } }
        #endregion

        #region | Load, data, parameters |
        public void Load(string callaza_a_sFileName)
        {
            callaza_i_sFilePath = callaza_a_sFileName ?? string.Empty;
        }

        // Unloads the report: only its file name was loaded.
        public void Close()
        {
            callaza_i_sFilePath = string.Empty;
        }

        public void Dispose()
        {
            Close();
        }

        public void SetDataSource(DataSet callaza_a_dsDataSet)
        {
            foreach (DataTable callaza_loc_dtTable in callaza_a_dsDataSet.Tables)
            {
                callaza_i_Database.Tables.CALLAZA_m_GetOrAdd(callaza_loc_dtTable.TableName).SetDataSource(callaza_loc_dtTable);
            }
        }

        public void SetDataSource(DataTable callaza_a_dtTable)
        {
            callaza_i_Database.Tables.CALLAZA_m_GetOrAdd(callaza_a_dtTable.TableName).SetDataSource(callaza_a_dtTable);
        }

        public void SetParameterValue(string callaza_a_sName, object callaza_a_oValue)
        {
            ParameterValues callaza_loc_Values = new ParameterValues();
            callaza_loc_Values.Add(new ParameterDiscreteValue { Value = callaza_a_oValue });
            callaza_i_ParameterFields[callaza_a_sName].CurrentValues = callaza_loc_Values;
        }
        #endregion

        #region | Export, print |
        public void Export()
        {
            DiskFileDestinationOptions callaza_loc_Disk = callaza_i_ExportOptions.DestinationOptions as DiskFileDestinationOptions;
            if (callaza_i_ExportOptions.ExportDestinationType != ExportDestinationType.DiskFile || callaza_loc_Disk == null || string.IsNullOrEmpty(callaza_loc_Disk.DiskFileName))
            {
                throw new InvalidOperationException("Export: no disk file destination is set.");
            }
            ExportToDisk(callaza_i_ExportOptions.ExportFormatType, callaza_loc_Disk.DiskFileName);
        }

        public void ExportToDisk(ExportFormatType callaza_a_Format, string callaza_a_sFileName)
        {
            File.WriteAllText(callaza_a_sFileName, CALLAZA_m_GetText());
        }

        public void PrintToPrinter(int callaza_a_nCopies, bool callaza_a_bCollated, int callaza_a_nStartPage, int callaza_a_nEndPage)
        {
            string callaza_loc_sDir = Environment.GetEnvironmentVariable("MAJETOK_SPOOL_DIR");
            string callaza_loc_sPrinter = string.IsNullOrEmpty(callaza_i_PrintOptions.PrinterName) ? "default" : callaza_i_PrintOptions.PrinterName;
            string callaza_loc_sPath = Path.Combine(string.IsNullOrEmpty(callaza_loc_sDir) ? Directory.GetCurrentDirectory() : callaza_loc_sDir,
                                                    callaza_loc_sPrinter.Replace('/', '_') + ".prn");
            for (int callaza_loc_i = 0; callaza_loc_i < Math.Max(callaza_a_nCopies, 1); callaza_loc_i++)
            {
                File.AppendAllText(callaza_loc_sPath, CALLAZA_m_GetText());
            }
        }

        /// <summary>
        /// The text that stands for the rendered report (see the top of this file).
        /// </summary>
        internal string CALLAZA_m_GetText()
        {
            StringBuilder callaza_loc_sb = new StringBuilder();
            callaza_loc_sb.Append("report: ").Append(callaza_i_sFilePath).Append('\n');
            foreach (ParameterField callaza_loc_Field in callaza_i_ParameterFields)
            {
                callaza_loc_sb.Append("parameter: ").Append(callaza_loc_Field.ParameterFieldName).Append(" = ");
                string callaza_loc_sSep = "";
                foreach (ParameterDiscreteValue callaza_loc_Value in callaza_loc_Field.CurrentValues)
                {
                    callaza_loc_sb.Append(callaza_loc_sSep).Append(CALLAZA_m_Format(callaza_loc_Value.Value));
                    callaza_loc_sSep = "; ";
                }
                callaza_loc_sb.Append('\n');
            }
            foreach (Table callaza_loc_Table in callaza_i_Database.Tables)
            {
                callaza_loc_sb.Append("table: ").Append(callaza_loc_Table.Name);
                if (!string.IsNullOrEmpty(callaza_loc_Table.Location) && callaza_loc_Table.Location != callaza_loc_Table.Name)
                {
                    callaza_loc_sb.Append(" @ ").Append(callaza_loc_Table.Location);
                }
                callaza_loc_sb.Append('\n');
                DataTable callaza_loc_dt = callaza_loc_Table.CALLAZA_p_Data;
                if (callaza_loc_dt == null)
                {
                    continue;
                }
                string[] callaza_loc_Cells = new string[callaza_loc_dt.Columns.Count];
                for (int callaza_loc_c = 0; callaza_loc_c < callaza_loc_Cells.Length; callaza_loc_c++)
                {
                    callaza_loc_Cells[callaza_loc_c] = callaza_loc_dt.Columns[callaza_loc_c].ColumnName;
                }
                callaza_loc_sb.Append(string.Join("\t", callaza_loc_Cells)).Append('\n');
                foreach (DataRow callaza_loc_Row in callaza_loc_dt.Rows)
                {
                    for (int callaza_loc_c = 0; callaza_loc_c < callaza_loc_Cells.Length; callaza_loc_c++)
                    {
                        callaza_loc_Cells[callaza_loc_c] = CALLAZA_m_Format(callaza_loc_Row[callaza_loc_c]);
                    }
                    callaza_loc_sb.Append(string.Join("\t", callaza_loc_Cells)).Append('\n');
                }
            }
            return callaza_loc_sb.ToString();
        }

        // One value on one line of one cell: invariant culture, tabs and line breaks as spaces.
        private static string CALLAZA_m_Format(object callaza_a_oValue)
        {
            string callaza_loc_s = callaza_a_oValue is DateTime
                ? ((DateTime)callaza_a_oValue).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                : Convert.ToString(callaza_a_oValue, CultureInfo.InvariantCulture);
            return (callaza_loc_s ?? "").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }
        #endregion
    }
}
