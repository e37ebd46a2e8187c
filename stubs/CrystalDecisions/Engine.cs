// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine): the report's database,
// tables, definition and print options as plain holders of what the add-on gives them.
// A table exists once a data source of that name is set (the .rpt file is not read); the report
// definition has no sections, so no subreport objects are ever found.
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class SCRCollection : IEnumerable
    {
        internal readonly List<object> callaza_i_Items = new List<object>();

        public int Count { get { return callaza_i_Items.Count; } }

        public IEnumerator GetEnumerator()
        {
            return callaza_i_Items.GetEnumerator();
        }
    }

    public class Database
    {
        private readonly Tables callaza_i_Tables = new Tables();

        public Tables Tables { get { return callaza_i_Tables; } }
    }

    public class Tables : SCRCollection
    {
        public Table this[int callaza_a_nIndex] { get { return (Table)callaza_i_Items[callaza_a_nIndex]; } }

        public Table this[string callaza_a_sName]
        {
            get { return (Table)callaza_i_Items.Find(callaza_loc_o => ((Table)callaza_loc_o).Name == callaza_a_sName); }
        }

        internal Table CALLAZA_m_GetOrAdd(string callaza_a_sName)
        {
            Table callaza_loc_Table = this[callaza_a_sName];
            if (callaza_loc_Table == null)
            {
                callaza_loc_Table = new Table(callaza_a_sName);
                callaza_i_Items.Add(callaza_loc_Table);
            }
            return callaza_loc_Table;
        }
    }

    public class Table
    {
        private TableLogOnInfo callaza_i_LogOnInfo = new TableLogOnInfo();

        internal Table(string callaza_a_sName)
        {
            Name = callaza_a_sName;
            Location = callaza_a_sName;
        }

        public string Name { get; private set; }
        public string Location { get; set; }
        public TableLogOnInfo LogOnInfo { get { return callaza_i_LogOnInfo; } }

        /// <summary>The rows given to this table (stand-in only, read when the text is written).</summary>
        internal DataTable CALLAZA_p_Data { get; private set; }

        public void ApplyLogOnInfo(TableLogOnInfo callaza_a_LogOnInfo)
        {
            callaza_i_LogOnInfo = callaza_a_LogOnInfo;
        }

        public void SetDataSource(DataTable callaza_a_dtTable)
        {
            CALLAZA_p_Data = callaza_a_dtTable;
        }
    }

    public class ReportDefinition
    {
        private readonly Sections callaza_i_Sections = new Sections();

        public Sections Sections { get { return callaza_i_Sections; } }
    }

    public class Sections : SCRCollection
    {
    }

    public class Section
    {
        private readonly ReportObjects callaza_i_ReportObjects = new ReportObjects();

        internal Section()
        {
        }

        public ReportObjects ReportObjects { get { return callaza_i_ReportObjects; } }
    }

    public class ReportObjects : SCRCollection
    {
    }

    public abstract class ReportObject
    {
        internal ReportObject()
        {
        }

        public abstract ReportObjectKind Kind { get; }
    }

    public class SubreportObject : ReportObject
    {
        private readonly ReportDocument callaza_i_Subreport = new ReportDocument();

        internal SubreportObject(string callaza_a_sName)
        {
            SubreportName = callaza_a_sName;
        }

        public override ReportObjectKind Kind { get { return ReportObjectKind.SubreportObject; } }
        public string SubreportName { get; private set; }

        /// <summary>
        /// The name passed in is ignored and the single ReportDocument this object created is
        /// always returned, whereas Crystal Reports opens the subreport of that name.
        /// </summary>
        public ReportDocument OpenSubreport(string callaza_a_sName)
        {
            return callaza_i_Subreport;
        }
    }

    public class PrintOptions
    {
        private PageMargins callaza_i_PageMargins;

        public PaperSize PaperSize { get; set; }
        public string PrinterName { get; set; }
        public PageMargins PageMargins { get { return callaza_i_PageMargins; } }

        public void ApplyPageMargins(PageMargins callaza_a_Margins)
        {
            callaza_i_PageMargins = callaza_a_Margins;
        }
    }
}
