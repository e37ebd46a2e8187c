/*
 * Runs a SQL select once, in the constructor, through a DI API Recordset, and copies the whole
 * result into memory as CALLAZA_Rows of CALLAZA_Columns, with every value as text. Field names are
 * read once before the loop and reused for each row, each row gets its zero-based position, and
 * each value passes through CALLAZA_m_ValueToString. After construction the object no longer
 * touches the database.
 */
using System;
using System.Globalization;
using SAPbobsCOM;

namespace CALLAZA.Base.DataSupply
{
    /// <summary>
    /// Vysledok selectu nacitany cez DI Recordset: riadky (CALLAZA_Row) so stlpcami (CALLAZA_Column), hodnoty ako text.
    /// </summary>
    public class CALLAZA_DataSupply : IDisposable
    {
        #region | Fields |

        private CALLAZA_Rows callaza_i_clsRows = new CALLAZA_Rows();
        private string callaza_i_sSelect;

        #endregion

        #region | Constructor |

        /// <summary>
        /// Spusti select na firme a nacita vsetky riadky.
        /// </summary>
        public CALLAZA_DataSupply(Company callaza_a_sboCompany, string callaza_a_sSelect)
        {
            this.callaza_i_sSelect = callaza_a_sSelect;
            Recordset callaza_loc_sboRS = (Recordset)callaza_a_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
            callaza_loc_sboRS.DoQuery(callaza_a_sSelect);

            string[] callaza_loc_aNames = new string[callaza_loc_sboRS.Fields.Count];
            for (int i = 0; i < callaza_loc_aNames.Length; i++)
                callaza_loc_aNames[i] = callaza_loc_sboRS.Fields.Item(i).Name;

            // An empty result leaves zero rows and is not an error.
            while (!callaza_loc_sboRS.EoF)
            {
                // The row index is the number of rows already added, which gives 0, 1, 2 in fetch
                // order.
                CALLAZA_Row callaza_loc_Row = new CALLAZA_Row(this.callaza_i_clsRows.Count);
                for (int i = 0; i < callaza_loc_aNames.Length; i++)
                    callaza_loc_Row.CALLAZA_p_Columns.CALLAZA_m_Add(new CALLAZA_Column(callaza_loc_aNames[i], CALLAZA_m_ValueToString(callaza_loc_sboRS.Fields.Item(i).Value)));
                this.callaza_i_clsRows.CALLAZA_m_Add(callaza_loc_Row);
                callaza_loc_sboRS.MoveNext();
            }
        }

        #endregion

        #region | Properties |

        public CALLAZA_Rows CALLAZA_p_Rows
        {
            get { return this.callaza_i_clsRows; }
        }

        public string CALLAZA_p_Select
        {
            get { return this.callaza_i_sSelect; }
        }

        #endregion

        #region | Methods |

        /// <summary>
        /// Hodnota z DI ako text: prazdny datum DI (1899-12-30) a null su "", datum "yyyyMMdd", cisla s bodkou.
        /// </summary>
        public static string CALLAZA_m_ValueToString(object callaza_a_oValue)
        {
            if (callaza_a_oValue == null || callaza_a_oValue is DBNull)
                return "";
            if (callaza_a_oValue is DateTime)
            {
                DateTime callaza_loc_dtValue = (DateTime)callaza_a_oValue;
                // Any year before 1900 counts as empty, not only the DI empty date; every other
                // date uses the invariant calendar.
                return callaza_loc_dtValue.Year < 1900 ? "" : callaza_loc_dtValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            }
            if (callaza_a_oValue is IFormattable)
                return ((IFormattable)callaza_a_oValue).ToString(null, CultureInfo.InvariantCulture);
            return callaza_a_oValue.ToString();
        }

        public void Dispose()
        {
            // Only swaps in an empty row set; a CALLAZA_Rows reference taken earlier from
            // CALLAZA_p_Rows still holds the old rows.
            this.callaza_i_clsRows = new CALLAZA_Rows();
        }

        #endregion
    }
}
