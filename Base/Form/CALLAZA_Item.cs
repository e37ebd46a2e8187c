/*
 * Wraps one SAP Business One form item so callers read and write its value as a plain string,
 * whatever the control type. The constructor looks for a user data source bound to the control.
 * For an unbound combo it creates one instead. From then on every read and write goes through that
 * data source when one exists, and otherwise straight through the EditText or CheckBox. Each write
 * is first normalized by the data source type, then sets the changed flag and clears the supplied
 * flag, which the collection code can read or reset later. The item also carries a mandatory flag,
 * its error message and a table-to-field mapping.
 */
using System;
using System.Globalization;
using SAPbouiCOM;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Polozka formy: SBO polozka, jej hodnota (cez pripojeny user data source alebo priamo z ovladaca),
    /// povinnost, priznak zmeny a mapovanie na polia uzivatelskych tabuliek.
    /// </summary>
    public class CALLAZA_Item
    {
        #region | Fields |

        /// <summary>
        /// Owning form wrapper, used to reach the SBO form's user data sources when one is looked
        /// up or created.
        /// </summary>
        private readonly CALLAZA_Form callaza_i_clsForm;
        /// <summary>
        /// UID and type below are read once in the constructor, so GetValue and SetValue switch on
        /// the cached type rather than asking the item each time.
        /// </summary>
        private readonly Item callaza_i_sboItem;
        private readonly string callaza_i_sItemUID;
        private readonly BoFormItemTypes callaza_i_eType;
        /// <summary>
        /// Null when the control is unbound or bound to a database table; when set, it is the only
        /// store GetValue and SetValue touch.
        /// </summary>
        private readonly UserDataSource callaza_i_sboUserDataSource;
        /// <summary>
        /// Created with the item, so CALLAZA_p_Mapping never returns null.
        /// </summary>
        private readonly CALLAZA_Mapping callaza_i_clsMapping = new CALLAZA_Mapping();
        private bool callaza_i_bMandatory;
        private string callaza_i_sMandatoryErrMsg = "";
        /// <summary>
        /// Set true by every write that reaches the end of SetValue; only outside code clears it,
        /// through the property.
        /// </summary>
        private bool callaza_i_bValueChanged;
        /// <summary>
        /// Cleared by every write that reaches the end of SetValue; only set through the internal
        /// property.
        /// </summary>
        private bool callaza_i_bValueSupplied;

        #endregion

        #region | Constructor |

        public CALLAZA_Item(CALLAZA_Form callaza_a_clsForm, Item callaza_a_sboItem)
        {
            this.callaza_i_clsForm = callaza_a_clsForm;
            this.callaza_i_sboItem = callaza_a_sboItem;
            this.callaza_i_sItemUID = callaza_a_sboItem.UniqueID;
            this.callaza_i_eType = callaza_a_sboItem.Type;
            // The lookup must run before the combo check below, which creates a data source only
            // when none was found.
            this.callaza_i_sboUserDataSource = this.CALLAZA_m_FindUserDataSource();
            // Combo bez data source dostane vlastny user data source: hodnota, ktora nie je v zozname (aj prazdna),
            // potom nenecha na obrazovke vyber predosleho zaznamu, klient ukaze prazdnu viazanu hodnotu bez vyberu.
            if (this.callaza_i_sboUserDataSource == null && this.callaza_i_eType == BoFormItemTypes.it_COMBO_BOX)
            {
                // The new data source is named after the item UID and holds short text of length
                // 254; SetBound with an empty table name binds the combo to it, so later reads and
                // writes go through ValueEx.
                this.callaza_i_sboUserDataSource = callaza_a_clsForm.CALLAZA_p_SboForm.DataSources.UserDataSources.Add(this.callaza_i_sItemUID, BoDataType.dt_SHORT_TEXT, 254);
                ((ComboBox)callaza_a_sboItem.Specific).DataBind.SetBound(true, "", this.callaza_i_sItemUID);
            }
        }

        #endregion

        #region | Properties |

        public string CALLAZA_p_ItemUID
        {
            get { return this.callaza_i_sItemUID; }
        }

        public Item CALLAZA_p_SboItem
        {
            get { return this.callaza_i_sboItem; }
        }

        public EditText CALLAZA_p_SboEditText
        {
            // The as cast gives null when the control is of another type, e.g. SboEditText on a
            // combo item, so callers must check for null; the other typed properties behave the
            // same way.
            get { return this.callaza_i_sboItem.Specific as EditText; }
        }

        public ComboBox CALLAZA_p_SboComboBox
        {
            get { return this.callaza_i_sboItem.Specific as ComboBox; }
        }

        public CheckBox CALLAZA_p_SboCheckBox
        {
            get { return this.callaza_i_sboItem.Specific as CheckBox; }
        }

        public StaticText CALLAZA_p_SboStaticText
        {
            get { return this.callaza_i_sboItem.Specific as StaticText; }
        }

        public Button CALLAZA_p_SboButton
        {
            get { return this.callaza_i_sboItem.Specific as Button; }
        }

        /// <summary>
        /// User data source, na ktory je polozka pripojena (null, ak nie je).
        /// </summary>
        public UserDataSource CALLAZA_p_SboUserDataSource
        {
            get { return this.callaza_i_sboUserDataSource; }
        }

        /// <summary>
        /// Popis vybranej hodnoty comba ("" ak nic nie je vybrane alebo polozka nie je combo).
        /// </summary>
        public string CALLAZA_p_ComboDescription
        {
            get
            {
                // Returns "" at once for non-combo items, before any value is read.
                ComboBox callaza_loc_sboCombo = this.CALLAZA_p_SboComboBox;
                if (callaza_loc_sboCombo == null)
                    return "";
                // The current value comes from GetValue, so for a combo with a user data source it
                // is the data source's ValueEx.
                string callaza_loc_sValue = this.CALLAZA_m_GetValue();
                // Linear scan of ValidValues, and the first match wins; a value with no match,
                // such as "" when no valid value is empty, gives "".
                for (int i = 0; i < callaza_loc_sboCombo.ValidValues.Count; i++)
                    if (callaza_loc_sboCombo.ValidValues.Item(i).Value == callaza_loc_sValue)
                        return callaza_loc_sboCombo.ValidValues.Item(i).Description;
                return "";
            }
        }

        public string CALLAZA_p_LinkTo
        {
            get { return this.callaza_i_sboItem.LinkTo; }
        }

        public CALLAZA_Mapping CALLAZA_p_Mapping
        {
            get { return this.callaza_i_clsMapping; }
        }

        public bool CALLAZA_p_Mandatory
        {
            get { return this.callaza_i_bMandatory; }
            set { this.callaza_i_bMandatory = value; }
        }

        public string CALLAZA_p_MandatoryErrMsg
        {
            get { return this.callaza_i_sMandatoryErrMsg; }
            // Null is stored as "", so the getter never returns null.
            set { this.callaza_i_sMandatoryErrMsg = value ?? ""; }
        }

        public bool CALLAZA_p_ValueChanged
        {
            get { return this.callaza_i_bValueChanged; }
            set { this.callaza_i_bValueChanged = value; }
        }

        /// <summary>
        /// Hodnotu dal polozke data supply formy (CALLAZA_FormDataSupply) a kod ju odvtedy neprepisal.
        /// </summary>
        internal bool CALLAZA_p_ValueSupplied
        {
            get { return this.callaza_i_bValueSupplied; }
            set { this.callaza_i_bValueSupplied = value; }
        }

        /// <summary>
        /// Hodnota polozky (datumy "yyyyMMdd", cisla s bodkou). Zapis oznaci polozku ako zmenenu.
        /// Staticky text, tlacidlo a zalozka hodnotu nemaju.
        /// </summary>
        public string CALLAZA_p_Value
        {
            // Reading never changes the ValueChanged or ValueSupplied flags.
            get { return this.CALLAZA_m_GetValue(); }
            set { this.CALLAZA_m_SetValue(value); }
        }

        /// <summary>
        /// Hodnota v tvare pre databazu: datum "yyyyMMdd", cislo s bodkou.
        /// </summary>
        public string CALLAZA_p_ValueConverted
        {
            // For an item without a user data source neither the date nor the number branch
            // applies, so this returns the same string as CALLAZA_p_Value.
            get { return this.CALLAZA_m_Normalize(this.CALLAZA_m_GetValue()); }
            // Same setter as CALLAZA_p_Value, since SetValue normalizes the value anyway.
            set { this.CALLAZA_m_SetValue(value); }
        }

        internal bool CALLAZA_p_IsDate
        {
            // Only items with a user data source can count as dates; an unbound edit holding date
            // text is never treated as one.
            get { return this.callaza_i_sboUserDataSource != null && this.callaza_i_sboUserDataSource.DataType == BoDataType.dt_DATE; }
        }

        internal bool CALLAZA_p_IsNumber
        {
            get
            {
                if (this.callaza_i_sboUserDataSource == null)
                    return false;
                BoDataType callaza_loc_eType = this.callaza_i_sboUserDataSource.DataType;
                // Every data type except date, short text and long text counts as a number, so
                // price, sum, quantity or integer data sources all take the number path.
                return callaza_loc_eType != BoDataType.dt_DATE && callaza_loc_eType != BoDataType.dt_SHORT_TEXT && callaza_loc_eType != BoDataType.dt_LONG_TEXT;
            }
        }

        #endregion

        #region | Methods |

        /// <summary>
        /// Datum polozky: true = "yyyyMMdd" (pre SQL a databazu), false = kratky datum podla jazyka.
        /// Prazdna hodnota alebo nie datum vrati "".
        /// </summary>
        public string CALLAZA_m_ValueDateConverted(bool callaza_a_bSqlFormat)
        {
            DateTime callaza_loc_dtValue;
            // CALLAZA_Values.CALLAZA_m_TryDate parses the raw value; if it fails, "" is returned.
            if (!CALLAZA_Values.CALLAZA_m_TryDate(this.CALLAZA_m_GetValue(), out callaza_loc_dtValue))
                return "";
            // True formats with the invariant culture; false uses ToShortDateString, which follows
            // the current thread culture.
            return callaza_a_bSqlFormat ? callaza_loc_dtValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
                                        : callaza_loc_dtValue.ToShortDateString();
        }

        public void CALLAZA_m_Click()
        {
            // Sends one regular click to the SBO item.
            this.callaza_i_sboItem.Click(BoCellClickType.ct_Regular);
        }

        private string CALLAZA_m_Normalize(string callaza_a_sValue)
        {
            // The date test comes before the number test; both are false without a user data
            // source, so then the value is only turned from null into "".
            if (this.CALLAZA_p_IsDate)
                return CALLAZA_Values.CALLAZA_m_ToSboDate(callaza_a_sValue);
            if (this.CALLAZA_p_IsNumber)
                return CALLAZA_Values.CALLAZA_m_ToSboNumber(callaza_a_sValue);
            return callaza_a_sValue ?? "";
        }

        private string CALLAZA_m_GetValue()
        {
            // A bound item always reads from its data source, whatever its control type, which is
            // how combos and bound option buttons get a value; a null ValueEx becomes "".
            if (this.callaza_i_sboUserDataSource != null)
                return this.callaza_i_sboUserDataSource.ValueEx ?? "";

            switch (this.callaza_i_eType)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    return ((EditText)this.callaza_i_sboItem.Specific).Value ?? "";
                case BoFormItemTypes.it_CHECK_BOX:
                    CheckBox callaza_loc_sboCheck = (CheckBox)this.callaza_i_sboItem.Specific;
                    // An unbound check box yields its ValOn or ValOff string, never a boolean.
                    return callaza_loc_sboCheck.Checked ? callaza_loc_sboCheck.ValOn : callaza_loc_sboCheck.ValOff;
                case BoFormItemTypes.it_OPTION_BUTTON:
                    OptionBtn callaza_loc_sboOption = (OptionBtn)this.callaza_i_sboItem.Specific;
                    // An unselected option button gives "", not a ValOff value.
                    return callaza_loc_sboOption.Selected ? callaza_loc_sboOption.ValOn : "";
                default:
                    // Static texts, buttons and other unbound types read as "".
                    return "";
            }
        }

        private void CALLAZA_m_SetValue(string callaza_a_sValue)
        {
            // Normalizing first makes the stored form match the data source type; e.g. a date data
            // source receives the output of CALLAZA_m_ToSboDate.
            string callaza_loc_sValue = this.CALLAZA_m_Normalize(callaza_a_sValue);

            if (this.callaza_i_sboUserDataSource != null)
            {
                // The data source is written directly, for every control type bound to it,
                // including combos and option buttons.
                this.callaza_i_sboUserDataSource.ValueEx = callaza_loc_sValue;
            }
            else
            {
                switch (this.callaza_i_eType)
                {
                    case BoFormItemTypes.it_EDIT:
                    case BoFormItemTypes.it_EXTEDIT:
                        ((EditText)this.callaza_i_sboItem.Specific).Value = callaza_loc_sValue;
                        break;
                    case BoFormItemTypes.it_CHECK_BOX:
                        CheckBox callaza_loc_sboCheck = (CheckBox)this.callaza_i_sboItem.Specific;
                        // The box is checked only when the value equals ValOn exactly; ValOff, ""
                        // or any other text unchecks it.
                        callaza_loc_sboCheck.Checked = callaza_loc_sValue == callaza_loc_sboCheck.ValOn;
                        break;
                    default:
                        // Staticky text, tlacidlo, zalozka, matica: hodnotu nemaju.
                        return;
                }
            }
            // Reached only after an actual write; the default branch above returns early, and so
            // does an unbound option button, which leaves both flags as they were.
            this.callaza_i_bValueChanged = true;
            // Once code writes the value, it no longer counts as coming from the form's data
            // supply.
            this.callaza_i_bValueSupplied = false;
        }

        /// <summary>
        /// User data source z DataBind ovladaca (edit, combo, check box, option button).
        /// </summary>
        private UserDataSource CALLAZA_m_FindUserDataSource()
        {
            DataBind callaza_loc_sboDataBind = null;
            object callaza_loc_oSpecific = this.callaza_i_sboItem.Specific;
            // Only these four control types yield a DataBind; any other type leaves it null, and
            // the method returns null.
            if (callaza_loc_oSpecific is EditText) callaza_loc_sboDataBind = ((EditText)callaza_loc_oSpecific).DataBind;
            else if (callaza_loc_oSpecific is ComboBox) callaza_loc_sboDataBind = ((ComboBox)callaza_loc_oSpecific).DataBind;
            else if (callaza_loc_oSpecific is CheckBox) callaza_loc_sboDataBind = ((CheckBox)callaza_loc_oSpecific).DataBind;
            else if (callaza_loc_oSpecific is OptionBtn) callaza_loc_sboDataBind = ((OptionBtn)callaza_loc_oSpecific).DataBind;

            // Null is returned when the control is not bound, when it is bound to a database table
            // (non-empty TableName), or when it has no alias; e.g. an edit bound to a table column
            // gets null and is read straight through its EditText.
            if (callaza_loc_sboDataBind == null || !callaza_loc_sboDataBind.DataBound || !string.IsNullOrEmpty(callaza_loc_sboDataBind.TableName)
                || string.IsNullOrEmpty(callaza_loc_sboDataBind.Alias))
                return null;
            // Looks up the existing user data source whose UID equals the bound alias.
            return this.callaza_i_clsForm.CALLAZA_p_SboForm.DataSources.UserDataSources.Item(callaza_loc_sboDataBind.Alias);
        }

        #endregion
    }
}
