using CALLAZA.Base.DataSupply;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Zaznamy formy zo selectu (stlpce pomenovane podla UID poloziek) a pohyb medzi nimi:
    /// hodnoty aktualneho riadku sa zapisu do poloziek formy.
    /// </summary>
    public class CALLAZA_FormDataSupply
    {
        #region | Fields |

        private readonly CALLAZA_Form callaza_i_clsForm;
        private CALLAZA_DataSupply callaza_i_clsDataSupply;
        private string callaza_i_sSelect = "";
        private int callaza_i_iCurrent = -1;

        #endregion

        #region | Constructor |

        public CALLAZA_FormDataSupply(CALLAZA_Form callaza_a_clsForm)
        {
            this.callaza_i_clsForm = callaza_a_clsForm;
        }

        #endregion

        #region | Properties |

        public CALLAZA_DataSupply CALLAZA_p_DataSupply
        {
            get { return this.callaza_i_clsDataSupply; }
        }

        /// <summary>
        /// Index aktualneho riadku (-1 = ziadny).
        /// </summary>
        public int CALLAZA_p_CurrentIndex
        {
            get { return this.callaza_i_iCurrent; }
        }

        #endregion

        #region | Methods |

        /// <summary>
        /// Nacita zaznamy selectu; polozky formy sa nemenia, ziadny riadok nie je aktualny.
        /// </summary>
        public void CALLAZA_m_GetDataSupply(string callaza_a_sSelect)
        {
            this.callaza_i_sSelect = callaza_a_sSelect;
            this.CALLAZA_m_Load();
            this.callaza_i_iCurrent = -1;
        }

        /// <summary>
        /// Znovu spusti select; aktualny index ostava (ak je za koncom, posunie sa na posledny riadok).
        /// </summary>
        public void CALLAZA_m_RefreshDataSupply()
        {
            this.CALLAZA_m_Load();
            if (this.callaza_i_iCurrent >= this.callaza_i_clsDataSupply.CALLAZA_p_Rows.Count)
                this.callaza_i_iCurrent = this.callaza_i_clsDataSupply.CALLAZA_p_Rows.Count - 1;
        }

        /// <summary>
        /// Zapise hodnoty riadku s indexom do poloziek a nastavi ho ako aktualny.
        /// </summary>
        public void CALLAZA_m_RefreshItemsValues(int callaza_a_iIndex)
        {
            if (this.callaza_i_clsDataSupply == null || callaza_a_iIndex < 0 || callaza_a_iIndex >= this.callaza_i_clsDataSupply.CALLAZA_p_Rows.Count)
                return;
            this.callaza_i_iCurrent = callaza_a_iIndex;
            this.CALLAZA_m_SetItems(this.callaza_i_clsDataSupply.CALLAZA_p_Rows[callaza_a_iIndex]);
        }

        public void CALLAZA_m_RefreshCurrentItemsValues()
        {
            this.CALLAZA_m_RefreshItemsValues(this.callaza_i_iCurrent);
        }

        public void CALLAZA_m_MoveFirst()
        {
            this.CALLAZA_m_RefreshItemsValues(0);
        }

        public void CALLAZA_m_MoveLast()
        {
            if (this.callaza_i_clsDataSupply != null)
                this.CALLAZA_m_RefreshItemsValues(this.callaza_i_clsDataSupply.CALLAZA_p_Rows.Count - 1);
        }

        /// <summary>
        /// Dalsi zaznam; za poslednym nasleduje prvy (ako v SAP).
        /// </summary>
        public void CALLAZA_m_MoveNext()
        {
            if (this.callaza_i_clsDataSupply == null || this.callaza_i_clsDataSupply.CALLAZA_p_Rows.Count == 0)
                return;
            int callaza_loc_iNext = this.callaza_i_iCurrent + 1;
            this.CALLAZA_m_RefreshItemsValues(callaza_loc_iNext >= this.callaza_i_clsDataSupply.CALLAZA_p_Rows.Count ? 0 : callaza_loc_iNext);
        }

        /// <summary>
        /// Predosly zaznam; pred prvym nasleduje posledny (ako v SAP).
        /// </summary>
        public void CALLAZA_m_MovePrevious()
        {
            if (this.callaza_i_clsDataSupply == null || this.callaza_i_clsDataSupply.CALLAZA_p_Rows.Count == 0)
                return;
            int callaza_loc_iPrevious = this.callaza_i_iCurrent - 1;
            this.CALLAZA_m_RefreshItemsValues(callaza_loc_iPrevious < 0 ? this.callaza_i_clsDataSupply.CALLAZA_p_Rows.Count - 1 : callaza_loc_iPrevious);
        }

        /// <summary>
        /// Zapise do poloziek prvy riadok ineho selectu (data supply formy sa nemeni).
        /// </summary>
        public void CALLAZA_m_SetItemsValuesFromRecord(string callaza_a_sSelect)
        {
            CALLAZA_DataSupply callaza_loc_clsDS = new CALLAZA_DataSupply(this.callaza_i_clsForm.CALLAZA_p_SboCompany, callaza_a_sSelect);
            try
            {
                if (callaza_loc_clsDS.CALLAZA_p_Rows.Count > 0)
                    this.CALLAZA_m_SetItems(callaza_loc_clsDS.CALLAZA_p_Rows[0]);
            }
            finally
            {
                callaza_loc_clsDS.Dispose();
            }
        }

        #endregion

        #region | Private |

        private void CALLAZA_m_Load()
        {
            if (this.callaza_i_clsDataSupply != null)
                this.callaza_i_clsDataSupply.Dispose();
            this.callaza_i_clsDataSupply = new CALLAZA_DataSupply(this.callaza_i_clsForm.CALLAZA_p_SboCompany, this.callaza_i_sSelect);
        }

        /// <summary>
        /// Stlpce riadku pomenovane ako polozky formy nastavia hodnotu polozky (p_ValueSupplied); potom ziadna polozka nie je zmenena.
        /// </summary>
        private void CALLAZA_m_SetItems(CALLAZA_Row callaza_a_Row)
        {
            CALLAZA_Items callaza_loc_clsItems = this.callaza_i_clsForm.CALLAZA_p_Items;
            foreach (CALLAZA_Column callaza_loc_Column in callaza_a_Row.CALLAZA_p_Columns)
            {
                if (callaza_loc_clsItems.CALLAZA_m_Contains(callaza_loc_Column.CALLAZA_p_Name))
                {
                    callaza_loc_clsItems[callaza_loc_Column.CALLAZA_p_Name].CALLAZA_p_ValueConverted = callaza_loc_Column.CALLAZA_p_Value;
                    callaza_loc_clsItems[callaza_loc_Column.CALLAZA_p_Name].CALLAZA_p_ValueSupplied = true;
                }
            }
            callaza_loc_clsItems.CALLAZA_m_ResetItemsChangedProperty();
        }

        #endregion
    }
}
