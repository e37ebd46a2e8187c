// Stand-in for the SAP Business One DI API (SAPbobsCOM): ItemProperties, one item property (table OITG)
// with its user fields.
using System.Collections.Generic;

namespace SAPbobsCOM
{
    public class ItemProperties
    {
        private readonly CALLAZA_TableRow callaza_i_oRow;

        internal ItemProperties(Company callaza_a_oCompany) { callaza_i_oRow = new CALLAZA_TableRow(callaza_a_oCompany, "OITG", "ItmsTypCod"); }

        public UserFields UserFields { get { return callaza_i_oRow.callaza_i_oUserFields; } }

        public bool GetByKey(int Number) { return callaza_i_oRow.CALLAZA_m_GetByKey(Number, null); }

        public int Update() { return callaza_i_oRow.CALLAZA_m_Write(false, new Dictionary<string, object>()); }
    }
}
