/*
 * Shows a list of inventory counts in the CALLAZA_MINVH matrix, loaded from query 1 of the form's
 * SQL file, and lets the user open or delete one. A count opens through the CALLAZA_BVYB button
 * when exactly one row is selected, or by a double-click on a data row; either way the row's ColID
 * key and row number are stored, then CALLAZA_FDINV is created with this form as parent. Deletion
 * starts with a right click on Col0 of a row whose Col4 is "N", which adds the CALLAZA_1293 menu
 * entry and remembers the row. The row-delete menu event then runs queries 2 and 3 in one
 * transaction and reloads the list, so it acts on the row last right-clicked.
 */
using System;
using CALLAZA.Base.DataSupply;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FZINV : Base.Form.CALLAZA_Form
    {
        private CALLAZA_AddOn callaza_i_clsAddOn;
        private CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_i_dsFZINV;
        private Base.Form.CALLAZA_Matrix callaza_i_clsMatrix;
        /// <summary>
        /// Row of the last right click outside find mode, and the row the delete reads its key
        /// from. It is set on every such right click, even when no menu entry is added.
        /// </summary>
        private int callaza_i_iMatrixSelectedRow;
        /// <summary>
        /// Row last opened, read back by the detail form through CALLAZA_p_MatrixRow.
        /// </summary>
        private int callaza_i_iMatrixRow;
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Count key of the row last opened. It stays "" until a row with a key is opened.
        /// </summary>
        private String callaza_i_sINVH = "";
        private string callaza_i_sSelectZoznamInventur = "";
        private string callaza_i_sDeleteMINVR = string.Empty;
        private string callaza_i_sDeleteMINVH = string.Empty;

        public CALLAZA_FZINV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            //Select pre zoznamu inventur.
            callaza_i_sSelectZoznamInventur = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);

            // Query 2 deletes the count rows and query 3 deletes the count header, both keyed by
            // callaza_parameter1.
            callaza_i_sDeleteMINVR = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sDeleteMINVH = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 3);
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        public string CALLAZA_p_INVH
        {
            get { return callaza_i_sINVH; }
        }

        public int CALLAZA_p_MatrixRow
        {
            get { return callaza_i_iMatrixRow; }
        }

        public Base.Form.CALLAZA_Matrix CALLAZA_p_Matrix
        {
            get { return callaza_i_clsMatrix; }
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BVYB":
                    {
                        // Only exactly one selected row opens a count. With no row or several rows
                        // selected, the press does nothing here before the base handler runs.
                        System.Collections.ArrayList callaza_a_arSelectedRow = callaza_i_clsMatrix.CALLAZA_m_GetSelectedRows();
                        if (callaza_a_arSelectedRow.Count == 1)
                        {
                            CALLAZA_m_InventuraOtvorenie(Convert.ToInt16(callaza_a_arSelectedRow[0]));
                        }
                    }
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MINVH":
                    {
                        // Only positive rows are data rows, so a double-click with row 0 or less
                        // opens nothing.
                        if (pVal.Row > 0)
                        {
                            CALLAZA_m_InventuraOtvorenie(pVal.Row);
                        }
                    }
                    break;
            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            SAPbouiCOM.Matrix callaza_l_sboMatrix = this.callaza_i_clsMatrix.CALLAZA_p_SboMatrix;

            // In find mode the stored row is left as it was and no menu entry is added.
            if (base.CALLAZA_p_SboForm.Mode != BoFormMode.fm_FIND_MODE)
            {
                callaza_i_iMatrixSelectedRow = ContextMenuInfo.Row;

                // The entry is offered only when the click is on Col0, the matrix has rows, the
                // row is within the row count and Col4 of that row holds "N". For example, a right
                // click on row 3 of 5 with Col4 = "N" adds it, while Col4 = "Y" does not.
                if (ContextMenuInfo.ColUID == "Col0" && callaza_l_sboMatrix.RowCount > 0 && callaza_i_iMatrixSelectedRow <= callaza_l_sboMatrix.RowCount 
                    && callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col4", callaza_i_iMatrixSelectedRow) == "N")
                {
                    // The entry's caption comes from the language table, keyed by add-on code,
                    // form name and this method's message id.
                    callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_01");
                    base.CALLAZA_m_CreateContextMenu("CALLAZA_1293", callaza_i_sErrMsg, true);

                    // Records which matrix the menu belongs to. The row-delete event later passes
                    // this MatrixUID in.
                    base.CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                }
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }

        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            // Removes the entry once the menu has been handled, so the next right click starts
            // without it. This runs for every Col0 click, whether or not the entry was added.
            if (ContextMenuInfo.ColUID == "Col0")
            {
                base.CALLAZA_m_RemoveContextMenu("CALLAZA_1293");
            }
            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }

        protected override void CALLAZA_m_RowDelete_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref SAPbouiCOM.MenuEvent pVal, out bool BubbleEvent)
        {
            // Deletion runs before the base handler. It acts on the row stored at the right click,
            // not on a row found from the passed item id.
            CALLAZA_m_VymazanieInventury(callaza_a_sboForm.Settings.MatrixUID);

            base.CALLAZA_m_RowDelete_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_LoadForm()
        {
            // Set only when loading fails, and read in finally to choose between closing the form
            // and unfreezing it.
            bool callaza_l_bFormNeedClose = false;

            try
            {
                callaza_i_clsMatrix = base.CALLAZA_p_Matrixes["CALLAZA_MINVH"];
                callaza_i_clsMatrix.CALLAZA_m_SelectionModeSingle();

                base.CALLAZA_p_SboForm.Freeze(true);

                // The data supply fills the matrix and is then disposed in finally.
                callaza_i_dsFZINV = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectZoznamInventur);
                callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_dsFZINV);
            }
            catch(Exception callaza_a_exErr)
            {
                callaza_l_bFormNeedClose = true;
                // Any load error is shown in a message box, and the form is then closed rather
                // than left partly filled.
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + callaza_a_exErr.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
            finally
            {
                if (callaza_l_bFormNeedClose)
                {
                    base.CALLAZA_p_SboForm.Close();
                }
                else
                {
                    base.CALLAZA_p_SboForm.Refresh();
                    base.CALLAZA_p_SboForm.Freeze(false);
                }

                // The null check covers a failure in CALLAZA_m_GetDataSupply before the field was
                // assigned.
                if (callaza_i_dsFZINV != null)
                {
                    callaza_i_dsFZINV.Dispose();
                }
            }
        }

        private void CALLAZA_m_InventuraOtvorenie(int callaza_a_iRow)
        {
            try
            {
                // ColID holds the count key; the detail form reads it back through CALLAZA_p_INVH
                // and CALLAZA_p_MatrixRow.
                callaza_i_sINVH = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColID", callaza_a_iRow);
                callaza_i_iMatrixRow = callaza_a_iRow;
                // An empty key opens nothing, but the key and row fields have already been
                // overwritten.
                if (callaza_i_sINVH != "")
                {
                    // The detail form receives this form as its parent object, which is how it can
                    // reach CALLAZA_p_INVH and CALLAZA_p_MatrixRow.
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDINV", this, true);
                }
            }
            catch (Exception callaza_a_exErr)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_InventuraOtvorenie :: " + callaza_a_exErr.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
        }

        private void CALLAZA_m_VymazanieInventury(string callaza_a_sItemUID)
        {
            try
            {
                // Reads the key from the right-clicked row, not from the current selection.
                string callaza_l_sINVH = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColID", callaza_i_iMatrixSelectedRow);
                // Doubles single quotes before the key goes into the SQL text, e.g. a'b becomes
                // a''b.
                callaza_l_sINVH = callaza_l_sINVH == null ? null : callaza_l_sINVH.Replace("'", "''");

                // Both deletes share one transaction, so the rows and the header are removed
                // together or not at all.
                base.CALLAZA_p_SboCompany.StartTransaction();

                // Rows (query 2) are deleted before the header (query 3). On failure the message
                // is shown and the return leaves the open transaction to the finally block, which
                // rolls it back.
                if (!(CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sDeleteMINVR.Replace("callaza_parameter1", callaza_l_sINVH), out callaza_i_sErrMsg)))
                {
                    base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_VymazanieInventury :: " + callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
                    return;
                }

                if (!(CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sDeleteMINVH.Replace("callaza_parameter1", callaza_l_sINVH), out callaza_i_sErrMsg)))
                {
                    base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_VymazanieInventury :: " + callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
                    return;
                }

                // After the commit InTransaction is false, so the rollback in finally does not
                // run.
                if (base.CALLAZA_p_SboCompany.InTransaction)
                {
                    base.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                }

                // The list is reloaded only after a commit; after a failed delete it stays as it
                // was.
                CALLAZA_m_RefreshForm();
            }
            catch (Exception callaza_a_exErr)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_VymazanieInventury :: " + callaza_a_exErr.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
            finally
            {
                // Rolls back whenever a transaction is still open, whether after a failed
                // command's return or after an exception.
                if (base.CALLAZA_p_SboCompany.InTransaction)
                {
                    base.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
        }

        private void CALLAZA_m_RefreshForm()
        {
            // Follows the same steps as the load but clears the matrix first, so the deleted count
            // disappears instead of rows being appended. An exception here reaches the delete
            // method's catch after the commit has already happened.
            base.CALLAZA_p_SboForm.Freeze(true);

            callaza_i_dsFZINV = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectZoznamInventur);

            callaza_i_clsMatrix.CALLAZA_m_Clear();
            callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_dsFZINV);

            base.CALLAZA_p_SboForm.Freeze(false);
            base.CALLAZA_p_SboForm.Update();

            // The data supply is disposed once the matrix is filled, as in CALLAZA_m_LoadForm.
            if (callaza_i_dsFZINV != null) { callaza_i_dsFZINV.Dispose(); }
        }
    }
}
