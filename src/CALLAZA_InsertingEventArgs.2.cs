/*
 * Carries a fixed snapshot of insert progress to event handlers: an overall current/max pair, the
 * current table's name, and that table's row count and current row. The constructor stores all
 * five values, and the read-only getters return them unchanged.
 */
using System;
using System.Windows.Forms;
using SAPbouiCOM;
using SAPbobsCOM;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_InsertingEventArgs : EventArgs
    {
        /// <summary>
        /// Nothing checks this against the current value, so current may exceed max.
        /// </summary>
        private long callaza_loc_lInsertingProgressMaxValue;
        private long callaza_loc_lInsertingProgressCurrentValue;
        private long callaza_loc_lInsertingTableRowsCount;
        private long callaza_loc_lInsertingTableCurrentRow;

        /// <summary>
        /// The constructor overwrites this empty default, so a null argument gives a null name.
        /// </summary>
        private string callaza_loc_sInsertingCurrentTable = "";



        /// <summary>
        /// The table name sits between the overall pair and the per-table pair.
        /// </summary>
        public CALLAZA_InsertingEventArgs(long callaza_a_lInsertingProgressMaxValue, long callaza_a_lInsertingProgressCurrentValue, string callaza_a_sInsertingCurrentTable, long callaza_a_lInsertingTableRowsCount, long callaza_a_lInsertingTableCurrentRow)
        {
            callaza_loc_lInsertingProgressMaxValue = callaza_a_lInsertingProgressMaxValue;
            callaza_loc_lInsertingProgressCurrentValue = callaza_a_lInsertingProgressCurrentValue;
            callaza_loc_sInsertingCurrentTable = callaza_a_sInsertingCurrentTable;
            callaza_loc_lInsertingTableRowsCount = callaza_a_lInsertingTableRowsCount;
            callaza_loc_lInsertingTableCurrentRow = callaza_a_lInsertingTableCurrentRow;
        }

        
        public long CALLAZA_p_InsertingProgressMaxValue
        {
            get { return callaza_loc_lInsertingProgressMaxValue; }
        }

        public long CALLAZA_p_InsertingProgressCurrentValue
        {
            get { return callaza_loc_lInsertingProgressCurrentValue; }
        }

        public string CALLAZA_p_InsertingCurrentTable
        {
            get { return callaza_loc_sInsertingCurrentTable; }
        }

        public long CALLAZA_p_InsertingTableRowsCount
        {
            get { return callaza_loc_lInsertingTableRowsCount; }
        }

        /// <summary>
        /// Returned as passed, so the caller decides whether rows count from zero or one.
        /// </summary>
        public long CALLAZA_p_InsertingTableCurrentRow
        {
            get { return callaza_loc_lInsertingTableCurrentRow; }
        }
    }
}
