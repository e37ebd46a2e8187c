/*
 * Immutable name and text value of one field in one fetched row. CALLAZA_DataSupply creates it
 * with the value already converted by CALLAZA_m_ValueToString, so dates arrive as yyyyMMdd and
 * numbers with a dot.
 */
namespace CALLAZA.Base.DataSupply
{
    /// <summary>
    /// Hodnota jedneho stlpca riadku.
    /// </summary>
    public class CALLAZA_Column
    {
        private readonly string callaza_i_sName;
        private readonly string callaza_i_sValue;

        public CALLAZA_Column(string callaza_a_sName, string callaza_a_sValue)
        {
            this.callaza_i_sName = callaza_a_sName;
            this.callaza_i_sValue = callaza_a_sValue;
        }

        public string CALLAZA_p_Name
        {
            get { return this.callaza_i_sName; }
        }

        public string CALLAZA_p_Value
        {
            get { return this.callaza_i_sValue; }
        }
    }
}
