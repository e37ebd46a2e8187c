// Stand-in for Crystal Reports (CrystalDecisions.Shared): export and print options, parameter
// fields and values, connection and logon info, as plain holders of what the add-on sets.
// ParameterFields: the .rpt file is not read, so a name asked of the indexer becomes a string
// parameter of the report (see ReportDocument.cs).
using System.Collections;
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
    #region | Enums |
    /// <summary>
    /// Each enum here holds only the members the add-on uses; the library's enums have many more
    /// values, for example ExportFormatType also has Word and Excel formats and PaperSize also has
    /// letter size.
    /// </summary>
    public enum ExportDestinationType { DiskFile }

    public enum ExportFormatType { PortableDocFormat }

    public enum PaperSize { PaperA4 }

    public enum ReportObjectKind { SubreportObject }

    public enum ParameterValueKind { NumberParameter, CurrencyParameter, BooleanParameter, DateParameter, StringParameter }
    #endregion

    #region | Export, print |
    public class ExportOptions
    {
        public ExportDestinationType ExportDestinationType { get; set; }
        public ExportFormatType ExportFormatType { get; set; }
        public object DestinationOptions { get; set; }
    }

    public class DiskFileDestinationOptions
    {
        public string DiskFileName { get; set; }
    }

    public struct PageMargins
    {
        public int leftMargin;
        public int topMargin;
        public int rightMargin;
        public int bottomMargin;
    }
    #endregion

    #region | Parameters |
    public class ParameterFields : IEnumerable
    {
        private readonly List<ParameterField> callaza_i_Fields = new List<ParameterField>();

        public int Count { get { return callaza_i_Fields.Count; } }

        public ParameterField this[string callaza_a_sName]
        {
            get
            {
                ParameterField callaza_loc_Field = callaza_i_Fields.Find(callaza_loc_f => callaza_loc_f.ParameterFieldName == callaza_a_sName);
                if (callaza_loc_Field == null)
                {
                    callaza_loc_Field = new ParameterField { ParameterFieldName = callaza_a_sName };
                    callaza_i_Fields.Add(callaza_loc_Field);
                }
                return callaza_loc_Field;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return callaza_i_Fields.GetEnumerator();
        }
    }

    public class ParameterField
    {
        private ParameterValues callaza_i_CurrentValues = new ParameterValues();

        public string ParameterFieldName { get; set; }
        public ParameterValueKind ParameterValueType { get; set; } = ParameterValueKind.StringParameter;

        public ParameterValues CurrentValues
        {
            get { return callaza_i_CurrentValues; }
            set { callaza_i_CurrentValues = value ?? new ParameterValues(); }
        }
    }

    public class ParameterValues : IEnumerable
    {
        private readonly List<ParameterDiscreteValue> callaza_i_Values = new List<ParameterDiscreteValue>();

        public int Count { get { return callaza_i_Values.Count; } }

        public void Add(ParameterDiscreteValue callaza_a_Value)
        {
            callaza_i_Values.Add(callaza_a_Value);
        }

        public IEnumerator GetEnumerator()
        {
            return callaza_i_Values.GetEnumerator();
        }
    }

    public class ParameterDiscreteValue
    {
        public object Value { get; set; }
    }
    #endregion

    #region | Connection, logon |
    public class ConnectionInfo
    {
        private readonly NameValuePairs2 callaza_i_LogonProperties = new NameValuePairs2();

        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public bool IntegratedSecurity { get; set; }
        public bool AllowCustomConnection { get; set; }
        public NameValuePairs2 LogonProperties { get { return callaza_i_LogonProperties; } }
    }

    /// <summary>
    /// This collection has no Add, so nothing ever fills it: ContainsKey is always false and
    /// LookupNameValuePair always gives null here, whereas in Crystal Reports a table's logon
    /// properties hold the pairs of its connection.
    /// </summary>
    public class NameValuePairs2 : IEnumerable
    {
        private readonly List<NameValuePair2> callaza_i_Pairs = new List<NameValuePair2>();

        public bool ContainsKey(string callaza_a_sName)
        {
            return LookupNameValuePair(callaza_a_sName) != null;
        }

        public NameValuePair2 LookupNameValuePair(string callaza_a_sName)
        {
            return callaza_i_Pairs.Find(callaza_loc_p => callaza_loc_p.Name == callaza_a_sName);
        }

        public IEnumerator GetEnumerator()
        {
            return callaza_i_Pairs.GetEnumerator();
        }
    }

    public class NameValuePair2
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class TableLogOnInfo
    {
        public ConnectionInfo ConnectionInfo { get; set; } = new ConnectionInfo();
    }

    public class TableLogOnInfos : IEnumerable
    {
        private readonly List<TableLogOnInfo> callaza_i_Infos = new List<TableLogOnInfo>();

        public void Add(TableLogOnInfo callaza_a_Info)
        {
            callaza_i_Infos.Add(callaza_a_Info);
        }

        public IEnumerator GetEnumerator()
        {
            return callaza_i_Infos.GetEnumerator();
        }
    }
    #endregion
}
