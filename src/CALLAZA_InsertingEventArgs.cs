/*
 * Carries a snapshot of insert progress to event handlers. It holds an overall maximum and current
 * value, plus the name of the table being processed, that table's row count and its current row.
 * All five values are fixed in the constructor and exposed only through read-only properties.
 */
using System;
using CALLAZA.Base;
using SAPbobsCOM;
using SAPbouiCOM;
using System.Windows.Forms;

namespace CALLAZA.MAJETOK
{
	public class CALLAZA_InsertingEventArgs: EventArgs
	{
		private long	callaza_loc_lInsertingProgressMaxValue;
		private long	callaza_loc_lInsertingProgressCurrentValue;
		/// <summary>
		/// The empty default is overwritten by the constructor, so passing null as the table name
		/// leaves this field null.
		/// </summary>
		private	string	callaza_loc_sInsertingCurrentTable	= "";
		private long	callaza_loc_lInsertingTableRowsCount;
		private long	callaza_loc_lInsertingTableCurrentRow;

		public CALLAZA_InsertingEventArgs(long callaza_a_lInsertingProgressMaxValue, long callaza_a_lInsertingProgressCurrentValue, string callaza_a_sInsertingCurrentTable, long callaza_a_lInsertingTableRowsCount, long callaza_a_lInsertingTableCurrentRow)
		{
			callaza_loc_lInsertingProgressMaxValue		= callaza_a_lInsertingProgressMaxValue;
			callaza_loc_lInsertingProgressCurrentValue	= callaza_a_lInsertingProgressCurrentValue;
			callaza_loc_sInsertingCurrentTable			= callaza_a_sInsertingCurrentTable;
			callaza_loc_lInsertingTableRowsCount		= callaza_a_lInsertingTableRowsCount;
			callaza_loc_lInsertingTableCurrentRow		= callaza_a_lInsertingTableCurrentRow;
		}

		public long CALLAZA_p_InsertingProgressMaxValue
		{
			get {return callaza_loc_lInsertingProgressMaxValue;}
		}

		public long CALLAZA_p_InsertingProgressCurrentValue
		{
			get {return callaza_loc_lInsertingProgressCurrentValue;}
		}

		public string CALLAZA_p_InsertingCurrentTable
		{
			get {return callaza_loc_sInsertingCurrentTable;}
		}

		public long CALLAZA_p_InsertingTableRowsCount
		{
			get {return callaza_loc_lInsertingTableRowsCount;}
		}

		public long CALLAZA_p_InsertingTableCurrentRow
		{
			get {return callaza_loc_lInsertingTableCurrentRow;}
		}
	}

	/// <summary>
	/// Handler signature for events that hand out these progress arguments together with the
	/// raising object.
	/// </summary>
	public delegate void callaza_InsertingEventHandler(object sender, CALLAZA_InsertingEventArgs e);
}
