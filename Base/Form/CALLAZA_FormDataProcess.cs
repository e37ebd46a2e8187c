/*
 * Writes a form's item values into DI API user tables and keeps track of a record created ahead of
 * time. Insert, Update and Delete each get a UserTable from the form's Company, fill fields
 * through SetFields (the mapped items plus the additive values for that table), call Add, Update
 * or Remove, and turn a nonzero return or an exception into a RecordResult instead of throwing.
 * Establish wraps Insert with an automatic key and remembers the table, the key and an image of
 * the row. A later Update or Delete of that row clears the flag. An update made inside an open
 * transaction is settled afterwards by the property, which compares the row image once the
 * transaction has ended. The mandatory test builds one message listing every required item that is
 * blank.
 */
using System;
using System.Globalization;
using SAPbobsCOM;
using CALLAZA.Base.Record;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Zapis poloziek formy do uzivatelskych tabuliek cez DI API (UserTable "@tabulka", kluc = Code = Name):
    /// vlozenie, zalozenie (vlozenie hned pri pridavani zaznamu), aktualizacia, vymazanie a test povinnych poloziek.
    /// </summary>
    public class CALLAZA_FormDataProcess
    {
        #region | Fields |

        /// <summary>
        /// Owning form; it supplies the Company, the item collection and the primary key item.
        /// </summary>
        private readonly CALLAZA_Form callaza_i_clsForm;
        /// <summary>
        /// Set by Establish; cleared by ReleaseEstablished or by the property once a transaction
        /// has ended.
        /// </summary>
        private bool callaza_i_bRecordOnlyEstablished;
        /// <summary>
        /// Table, key and row image of the established record; the image comes from RowImage right
        /// after Add.
        /// </summary>
        private string callaza_i_sEstablishedTable = "";
        private string callaza_i_sEstablishedKey = "";
        private string callaza_i_sEstablishedRow = "";
        /// <summary>
        /// Set when an Update succeeded while Company.InTransaction was true; the property settles
        /// it later.
        /// </summary>
        private bool callaza_i_bUpdateInTransaction;

        #endregion

        #region | Constructor |

        public CALLAZA_FormDataProcess(CALLAZA_Form callaza_a_clsForm)
        {
            this.callaza_i_clsForm = callaza_a_clsForm;
        }

        #endregion

        #region | Properties |

        /// <summary>
        /// True, ked bol zaznam zalozeny (m_RecordEstablish), ale este nebol aktualizovany ani vymazany, a forma
        /// ho prave zobrazuje (jej primarny kluc je kluc zalozeneho zaznamu; po presune na iny zaznam plati false).
        /// Aktualizacia v transakcii plati az po jej potvrdeni: po skonceni transakcie je zaznam len zalozeny,
        /// kym je rovnaky ako pri zalozeni (transakcia bola vratena).
        /// </summary>
        public bool CALLAZA_p_RecordOnlyEstablished
        {
            get
            {
                // Runs only when an update happened inside a transaction that has since ended.
                if (this.callaza_i_bRecordOnlyEstablished && this.callaza_i_bUpdateInTransaction && !this.callaza_i_clsForm.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.callaza_i_bUpdateInTransaction = false;
                    // If the row still matches the snapshot, the update did not persist, so the
                    // record stays only established. A changed row clears the flag. A missing row
                    // gives "" from RowImage, which differs from the snapshot, so the flag is
                    // cleared too.
                    this.callaza_i_bRecordOnlyEstablished = this.CALLAZA_m_RowImage(this.callaza_i_sEstablishedTable, this.callaza_i_sEstablishedKey) == this.callaza_i_sEstablishedRow;
                }
                CALLAZA_Item callaza_loc_PrimaryKey = this.callaza_i_clsForm.CALLAZA_p_PrimaryKeyItem;
                // Without a primary key item only the flag counts. Moving to another record yields
                // false without clearing the flag, so returning to the key makes the property true
                // again.
                return this.callaza_i_bRecordOnlyEstablished && (callaza_loc_PrimaryKey == null || callaza_loc_PrimaryKey.CALLAZA_p_Value == this.callaza_i_sEstablishedKey);
            }
        }

        #endregion

        #region | Methods |

        /// <summary>
        /// Vlozi novy riadok do tabulky; prazdny kluc sa doplni novym (najvyssi ciselny Code + 1, 8 znakov).
        /// Zapisu sa polozky namapovane na tabulku a pridane hodnoty pre tabulku.
        /// </summary>
        public CALLAZA_RecordResult CALLAZA_m_RecordInsert(string callaza_a_sTableName, ref string callaza_a_sKey, CALLAZA_Items callaza_a_clsItems, CALLAZA_AdditiveValues callaza_a_clsValues = null)
        {
            CALLAZA_RecordResult callaza_loc_clsResult = new CALLAZA_RecordResult();
            try
            {
                Company callaza_loc_sboCompany = this.callaza_i_clsForm.CALLAZA_p_SboCompany;
                // A null or empty key gets a generated one; a given key is used as it stands.
                string callaza_loc_sKey = string.IsNullOrEmpty(callaza_a_sKey) ? this.CALLAZA_m_NewKey(callaza_a_sTableName) : callaza_a_sKey;

                UserTable callaza_loc_sboTable = callaza_loc_sboCompany.UserTables.Item(callaza_a_sTableName);
                // Code and Name both hold the key.
                callaza_loc_sboTable.Code = callaza_loc_sKey;
                callaza_loc_sboTable.Name = callaza_loc_sKey;

                this.CALLAZA_m_SetFields(callaza_loc_sboTable, callaza_a_sTableName, callaza_a_clsItems, callaza_a_clsValues);

                // Pole, na ktore je namapovany primarny kluc formy, dostane kluc noveho zaznamu.
                CALLAZA_Item callaza_loc_PrimaryKey = this.callaza_i_clsForm.CALLAZA_p_PrimaryKeyItem;
                // The mapping indexer is read only after Contains confirms this table.
                if (callaza_loc_PrimaryKey != null && callaza_loc_PrimaryKey.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_a_sTableName))
                    callaza_loc_sboTable.UserFields.Fields.Item(callaza_loc_PrimaryKey.CALLAZA_p_Mapping[callaza_a_sTableName].CALLAZA_p_FieldName).Value = callaza_loc_sKey;

                // Add returns 0 on success. The caller's key is written back only then, so on
                // failure the ref argument keeps its input value.
                if (callaza_loc_sboTable.Add() != 0)
                    this.CALLAZA_m_SetError(callaza_loc_clsResult);
                else
                    callaza_a_sKey = callaza_loc_sKey;
            }
            catch (Exception callaza_loc_ex)
            {
                // Exceptions are caught here rather than thrown, and SetError records them with
                // code -1.
                this.CALLAZA_m_SetError(callaza_loc_clsResult, callaza_loc_ex);
            }
            return callaza_loc_clsResult;
        }

        /// <summary>
        /// Zalozi zaznam s novym klucom hned pri pridavani (ako m_RecordInsert); do jeho aktualizacie alebo
        /// vymazania plati p_RecordOnlyEstablished. Hodnoty, ktore data supply formy dal polozkam namapovanym
        /// na tabulku pred zalozenim, patria novemu zaznamu: pocitaju sa ako zmenene (ulozi ich aktualizacia).
        /// </summary>
        public CALLAZA_RecordResult CALLAZA_m_RecordEstablish(string callaza_a_sTableName, out string callaza_a_sKey, CALLAZA_Items callaza_a_clsItems = null, CALLAZA_AdditiveValues callaza_a_clsValues = null)
        {
            // Scans every form item, not only the items passed in. This marks supplied values as
            // changed even if the insert below fails.
            foreach (CALLAZA_Item callaza_loc_Item in this.callaza_i_clsForm.CALLAZA_p_Items)
            {
                if (callaza_loc_Item.CALLAZA_p_ValueSupplied && callaza_loc_Item.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_a_sTableName))
                    callaza_loc_Item.CALLAZA_p_ValueChanged = true;
            }
            // An empty key makes Insert generate a new one.
            callaza_a_sKey = "";
            CALLAZA_RecordResult callaza_loc_clsResult = this.CALLAZA_m_RecordInsert(callaza_a_sTableName, ref callaza_a_sKey, callaza_a_clsItems, callaza_a_clsValues);
            if (!callaza_loc_clsResult.CALLAZA_p_IsError)
            {
                this.callaza_i_bRecordOnlyEstablished = true;
                this.callaza_i_sEstablishedTable = callaza_a_sTableName;
                this.callaza_i_sEstablishedKey = callaza_a_sKey;
                // The snapshot is read after Add, so it reflects exactly what was stored,
                // including field defaults.
                this.callaza_i_sEstablishedRow = this.CALLAZA_m_RowImage(callaza_a_sTableName, callaza_a_sKey);
                // Clears any pending transaction state left over from an earlier established
                // record.
                this.callaza_i_bUpdateInTransaction = false;
            }
            return callaza_loc_clsResult;
        }

        /// <summary>
        /// Aktualizuje riadok s klucom: polozky namapovane na tabulku a pridane hodnoty pre tabulku.
        /// </summary>
        public CALLAZA_RecordResult CALLAZA_m_RecordUpdate(string callaza_a_sTableName, string callaza_a_sKey, CALLAZA_Items callaza_a_clsItems, CALLAZA_AdditiveValues callaza_a_clsValues = null)
        {
            CALLAZA_RecordResult callaza_loc_clsResult = new CALLAZA_RecordResult();
            try
            {
                UserTable callaza_loc_sboTable = this.callaza_i_clsForm.CALLAZA_p_SboCompany.UserTables.Item(callaza_a_sTableName);
                // A missing row is reported through the DI API's last error.
                if (!callaza_loc_sboTable.GetByKey(callaza_a_sKey))
                {
                    this.CALLAZA_m_SetError(callaza_loc_clsResult);
                    return callaza_loc_clsResult;
                }

                this.CALLAZA_m_SetFields(callaza_loc_sboTable, callaza_a_sTableName, callaza_a_clsItems, callaza_a_clsValues);

                // Inside a transaction the release is deferred to the property. Outside one it
                // happens now, but only if this table and key are the established ones.
                if (callaza_loc_sboTable.Update() != 0)
                    this.CALLAZA_m_SetError(callaza_loc_clsResult);
                else if (this.callaza_i_clsForm.CALLAZA_p_SboCompany.InTransaction)
                    this.callaza_i_bUpdateInTransaction = true;
                else
                    this.CALLAZA_m_ReleaseEstablished(callaza_a_sTableName, callaza_a_sKey);
            }
            catch (Exception callaza_loc_ex)
            {
                this.CALLAZA_m_SetError(callaza_loc_clsResult, callaza_loc_ex);
            }
            return callaza_loc_clsResult;
        }

        /// <summary>
        /// Looks up the row by key and removes it. On success it releases the established state if
        /// this is that record.
        /// </summary>
        public CALLAZA_RecordResult CALLAZA_m_RecordDelete(string callaza_a_sTableName, string callaza_a_sKey)
        {
            CALLAZA_RecordResult callaza_loc_clsResult = new CALLAZA_RecordResult();
            try
            {
                UserTable callaza_loc_sboTable = this.callaza_i_clsForm.CALLAZA_p_SboCompany.UserTables.Item(callaza_a_sTableName);
                // Short-circuit: Remove is not called when GetByKey fails, and both failures go
                // through the same error path.
                if (!callaza_loc_sboTable.GetByKey(callaza_a_sKey) || callaza_loc_sboTable.Remove() != 0)
                    this.CALLAZA_m_SetError(callaza_loc_clsResult);
                else
                    this.CALLAZA_m_ReleaseEstablished(callaza_a_sTableName, callaza_a_sKey);
            }
            catch (Exception callaza_loc_ex)
            {
                this.CALLAZA_m_SetError(callaza_loc_clsResult, callaza_loc_ex);
            }
            return callaza_loc_clsResult;
        }

        /// <summary>
        /// Skontroluje, ci su povinne polozky vyplnene. Ak nie su, vrati false a v callaza_a_sErrMsg zoznam
        /// chybajucich poloziek (kazda na novom riadku).
        /// </summary>
        public bool CALLAZA_m_TestMandatoryItems(ref string callaza_a_sErrMsg)
        {
            string callaza_loc_sMissing = "";
            foreach (CALLAZA_Item callaza_loc_Item in this.callaza_i_clsForm.CALLAZA_p_Items)
            {
                // A value that is blank after trimming counts as missing.
                if (callaza_loc_Item.CALLAZA_p_Mandatory && callaza_loc_Item.CALLAZA_p_ValueConverted.Trim() == "")
                    callaza_loc_sMissing += Environment.NewLine + this.CALLAZA_m_MandatoryErrMsg(callaza_loc_Item);
            }
            // On success the error message argument is left untouched.
            if (callaza_loc_sMissing == "")
                return true;

            // The header text comes from the language resource. Each missing item follows it on
            // its own line, because every entry starts with a newline.
            callaza_a_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness("CALLAZA_Form", "CALLAZA_m_TestMandatoryItems_01")
                                + callaza_loc_sMissing;
            return false;
        }

        #endregion

        #region | Private |

        /// <summary>
        /// Sprava pre chybajucu polozku: p_MandatoryErrMsg, inak popis statickeho textu pripojeneho k polozke (linkto),
        /// inak popis polozky, inak jej UID.
        /// </summary>
        private string CALLAZA_m_MandatoryErrMsg(CALLAZA_Item callaza_a_Item)
        {
            if (callaza_a_Item.CALLAZA_p_MandatoryErrMsg != "")
                return callaza_a_Item.CALLAZA_p_MandatoryErrMsg;
            foreach (CALLAZA_Item callaza_loc_Label in this.callaza_i_clsForm.CALLAZA_p_Items)
            {
                // The first item whose LinkTo names this item and which has a static text supplies
                // the caption.
                if (callaza_loc_Label.CALLAZA_p_LinkTo == callaza_a_Item.CALLAZA_p_ItemUID && callaza_loc_Label.CALLAZA_p_SboStaticText != null)
                    return callaza_loc_Label.CALLAZA_p_SboStaticText.Caption;
            }
            string callaza_loc_sDescription = callaza_a_Item.CALLAZA_p_SboItem.Description;
            return string.IsNullOrEmpty(callaza_loc_sDescription) ? callaza_a_Item.CALLAZA_p_ItemUID : callaza_loc_sDescription;
        }

        /// <summary>
        /// Items are written first, then the additive values. For the same field, an additive value
        /// overwrites the item value.
        /// </summary>
        private void CALLAZA_m_SetFields(UserTable callaza_a_sboTable, string callaza_a_sTableName, CALLAZA_Items callaza_a_clsItems, CALLAZA_AdditiveValues callaza_a_clsValues)
        {
            if (callaza_a_clsItems != null)
            {
                foreach (CALLAZA_Item callaza_loc_Item in callaza_a_clsItems)
                {
                    // The converted value is written to the field named by this table's mapping.
                    if (callaza_loc_Item.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_a_sTableName))
                        callaza_a_sboTable.UserFields.Fields.Item(callaza_loc_Item.CALLAZA_p_Mapping[callaza_a_sTableName].CALLAZA_p_FieldName).Value = callaza_loc_Item.CALLAZA_p_ValueConverted;
                }
            }
            if (callaza_a_clsValues != null)
            {
                foreach (CALLAZA_AdditiveValue callaza_loc_Value in callaza_a_clsValues)
                {
                    // Only additive values tagged with this table name are applied.
                    if (callaza_loc_Value.CALLAZA_p_TableName == callaza_a_sTableName)
                        callaza_a_sboTable.UserFields.Fields.Item(callaza_loc_Value.CALLAZA_p_Field).Value = callaza_loc_Value.CALLAZA_p_Value;
                }
            }
        }

        /// <summary>
        /// Novy kluc: najvyssi ciselny Code tabulky + 1, doplneny nulami na 8 znakov.
        /// </summary>
        private string CALLAZA_m_NewKey(string callaza_a_sTableName)
        {
            Recordset callaza_loc_sboRS = (Recordset)this.callaza_i_clsForm.CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
            // Reads every Code in the table to find the maximum.
            callaza_loc_sboRS.DoQuery("SELECT \"Code\" FROM \"@" + callaza_a_sTableName + "\"");
            long callaza_loc_lMax = 0;
            while (!callaza_loc_sboRS.EoF)
            {
                long callaza_loc_lCode;
                // Non-numeric codes are skipped. Example: codes "00000007", "ABC" and "00000012"
                // give a maximum of 12.
                if (long.TryParse(Convert.ToString(callaza_loc_sboRS.Fields.Item(0).Value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out callaza_loc_lCode)
                    && callaza_loc_lCode > callaza_loc_lMax)
                    callaza_loc_lMax = callaza_loc_lCode;
                callaza_loc_sboRS.MoveNext();
            }
            // Continuing the example: 12 + 1 becomes "00000013", and an empty table gives
            // "00000001". D8 sets a minimum width, so 100000000 keeps all nine digits.
            return (callaza_loc_lMax + 1).ToString("D8", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Obsah riadku tabulky (Name a pouzivatelske polia; "" ak riadok nie je).
        /// </summary>
        private string CALLAZA_m_RowImage(string callaza_a_sTableName, string callaza_a_sKey)
        {
            UserTable callaza_loc_sboTable = this.callaza_i_clsForm.CALLAZA_p_SboCompany.UserTables.Item(callaza_a_sTableName);
            if (!callaza_loc_sboTable.GetByKey(callaza_a_sKey))
                return "";
            string callaza_loc_sRow = callaza_loc_sboTable.Name;
            // The image is Name followed by each user field in collection order, joined by "|",
            // e.g. "00000003|abc|12".
            for (int i = 0; i < callaza_loc_sboTable.UserFields.Fields.Count; i++)
                callaza_loc_sRow += "|" + Convert.ToString(callaza_loc_sboTable.UserFields.Fields.Item(i).Value, CultureInfo.InvariantCulture);
            return callaza_loc_sRow;
        }

        private void CALLAZA_m_ReleaseEstablished(string callaza_a_sTableName, string callaza_a_sKey)
        {
            // Only the matching table and key clear the flag, so operations on other rows leave it
            // set.
            if (this.callaza_i_sEstablishedTable == callaza_a_sTableName && this.callaza_i_sEstablishedKey == callaza_a_sKey)
                this.callaza_i_bRecordOnlyEstablished = false;
        }

        private void CALLAZA_m_SetError(CALLAZA_RecordResult callaza_a_clsResult)
        {
            int callaza_loc_iCode;
            string callaza_loc_sMsg;
            // Reads the last DI API error code and message. The description joins them as "code:
            // message".
            this.callaza_i_clsForm.CALLAZA_p_SboCompany.GetLastError(out callaza_loc_iCode, out callaza_loc_sMsg);
            callaza_a_clsResult.CALLAZA_p_IsError = true;
            callaza_a_clsResult.CALLAZA_p_ErrorCode = callaza_loc_iCode;
            callaza_a_clsResult.CALLAZA_p_ErrorMsg = callaza_loc_sMsg;
            callaza_a_clsResult.CALLAZA_p_ErrorDescription = callaza_loc_iCode + ": " + callaza_loc_sMsg;
        }

        /// <summary>
        /// Exceptions carry no DI API code, so -1 is used and the message fills both text fields.
        /// </summary>
        private void CALLAZA_m_SetError(CALLAZA_RecordResult callaza_a_clsResult, Exception callaza_a_ex)
        {
            callaza_a_clsResult.CALLAZA_p_IsError = true;
            callaza_a_clsResult.CALLAZA_p_ErrorCode = -1;
            callaza_a_clsResult.CALLAZA_p_ErrorMsg = callaza_a_ex.Message;
            callaza_a_clsResult.CALLAZA_p_ErrorDescription = callaza_a_ex.Message;
        }

        #endregion
    }
}
