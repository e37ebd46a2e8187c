// Stand-in for the SAP Business One DI API (SAPbobsCOM): Documents (marketing and inventory documents;
// here the goods issue, table OIGE), read by key.
namespace SAPbobsCOM
{
    public class Documents
    {
        private readonly CALLAZA_TableRow callaza_i_oRow;

        internal Documents(Company callaza_a_oCompany, string callaza_a_sTable) { callaza_i_oRow = new CALLAZA_TableRow(callaza_a_oCompany, callaza_a_sTable, "DocEntry"); }

        public bool GetByKey(int DocEntry) { return callaza_i_oRow.CALLAZA_m_GetByKey(DocEntry, null); }
    }
}
