/*
 * One fetched row: its zero-based position in the result and its columns, which CALLAZA_DataSupply
 * adds right after creating the row, in the select's field order.
 */
namespace CALLAZA.Base.DataSupply
{
    /// <summary>
    /// Jeden riadok data supply; p_Index je jeho poradie (od 0).
    /// </summary>
    public class CALLAZA_Row
    {
        private readonly int callaza_i_iIndex;
        private readonly CALLAZA_Columns callaza_i_clsColumns = new CALLAZA_Columns();

        public CALLAZA_Row(int callaza_a_iIndex)
        {
            this.callaza_i_iIndex = callaza_a_iIndex;
        }

        public int CALLAZA_p_Index
        {
            get { return this.callaza_i_iIndex; }
        }

        public CALLAZA_Columns CALLAZA_p_Columns
        {
            get { return this.callaza_i_clsColumns; }
        }
    }
}
