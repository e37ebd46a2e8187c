/*
 * Lists the records returned by select 1 of the form's SQL source file in the CALLAZA_MINVH matrix
 * and lets the user open or delete one. A double-click on a data row, or a press of CALLAZA_BVYB
 * with exactly one row selected, stores that row's ColID and row number and then opens
 * CALLAZA_FDINV with this form as its parent. A right-click on Col0 of a row whose Col4 is N
 * stores the row and adds a context menu entry. The row-delete menu event then removes the
 * record's rows and its header in one company transaction and reloads the list. The delete handler
 * depends on the row stored by the preceding right-click.
 */
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using SAPbouiCOM;
using SAPbobsCOM;


namespace CALLAZA.MAJETOK
{
    // CALLAZA_FZINV (Zobrazenie formulára pre zoznam inventúr)
    //=========================================
    public partial class CALLAZA_FZINV : CALLAZA_Form
    {
        // Konštruktor triedy CALLAZA_FZINV
        //----------------------------
        public CALLAZA_FZINV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sErrMsg = string.Empty;
            // Stays empty until a row is opened; CALLAZA_p_INVH exposes it.
            callaza_i_sINVH = "";
            callaza_i_sSelectZoznamInventur = "";
            callaza_i_sDeleteMINVR = "";
            callaza_i_sDeleteMINVH = "";
            // Set before the SQL texts are loaded, because CALLAZA_p_Bussiness reads the business
            // object through this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
                        
            // Select 1 lists the stocktakes; 2 and 3 delete the rows and the header, each keyed by
            // callaza_parameter1.
            callaza_i_sSelectZoznamInventur = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sDeleteMINVR = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sDeleteMINVH = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
        }


        // Vlastnosti
        //===========

        // CALLAZA_p_AddOn () As CALLAZA_AddOn
        //----------------------------
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        // CALLAZA_p_Bussiness () As CALLAZA_Bussiness
        //------------------------------------
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        // CALLAZA_p_INVH () As String
        //------------------------------------
        public string CALLAZA_p_INVH
        {
            // Holds the ColID of the most recently opened row. It is exposed so that the
            // CALLAZA_FDINV form, created with this form as its parent, has the record id
            // available.
            get { return callaza_i_sINVH; }
        }

        // CALLAZA_p_MatrixRow () As Integer
        //----------------------------
        public int CALLAZA_p_MatrixRow
        {
            // Matrix row of the last opened record; it is set together with CALLAZA_p_INVH.
            get { return callaza_i_iMatrixRow; }
        }

        // CALLAZA_p_Matrix () As CALLAZA_Matrix
        //------------------------------
        public CALLAZA_Matrix CALLAZA_p_Matrix
        {
            // Assigned during load, so it is null before the form has loaded.
            get { return callaza_i_clsMatrix; }
        }


        // Metódy a udalosti
        //==================

        // CALLAZA_m_FormLoadEvent ()
        //-----------------------
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }


        // CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE ()
        //----------------------------------------
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            ArrayList callaza_l_alSelectedRows;


            // The button opens a record only when exactly one row is selected; with zero or
            // several selected rows it does nothing.
            if (pVal.ItemUID == "CALLAZA_BVYB")
            {
                callaza_l_alSelectedRows = callaza_i_clsMatrix.CALLAZA_m_GetSelectedRows();
                if (callaza_l_alSelectedRows.Count == 1)
                {
                    // The stored row number is converted with Convert.ToInt16 and widened to the
                    // int parameter.
                    CALLAZA_m_InventuraOtvorenie(Convert.ToInt16(callaza_l_alSelectedRows[0]));
                }
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        // CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE ()
        //----------------------------------------
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Only double-clicks on data rows of the list matrix open a record, because matrix
            // rows are numbered from 1.
            if (pVal.ItemUID == "CALLAZA_MINVH" && pVal.Row > 0)
            {
                CALLAZA_m_InventuraOtvorenie(pVal.Row);
            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        // CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE ()
        //--------------------------------------
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            Matrix callaza_l_clsMatrix;


            callaza_l_clsMatrix = callaza_i_clsMatrix.CALLAZA_p_SboMatrix;
            // In find mode, no row is recorded and no menu entry is added.
            if (CALLAZA_p_SboForm.Mode != BoFormMode.fm_FIND_MODE)
            {   
                // Stored for the row-delete handler, which reads ColID from this row rather than
                // from the current selection.
                callaza_i_iMatrixSelectedRow = ContextMenuInfo.Row;
                if (ContextMenuInfo.ColUID == "Col0")
                {
                    // The delete entry is offered only on the Col0 column, for a row inside the
                    // matrix whose Col4 value is N. For example, right-clicking row 3 of 5 with
                    // Col4 = Y adds nothing.
                    if (callaza_l_clsMatrix.RowCount > 0 && callaza_i_iMatrixSelectedRow <= callaza_l_clsMatrix.RowCount && callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col4", callaza_i_iMatrixSelectedRow) == "N")
                    {
                        // The menu caption comes from the language resources under this key for
                        // this add-on and form.
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_01");
                        // The same id, CALLAZA_1293, is removed again by the after-action
                        // right-click handler.
                        CALLAZA_m_CreateContextMenu("CALLAZA_1293", callaza_i_sErrMsg, true);
                        // The row-delete handler reads this value back as its matrix UID.
                        CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                    }
                }
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }

        // CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE ()
        //---------------------------------------
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            // Uses the same Col0 check that added the entry, so the entry is removed after every
            // right-click on that column.
            if (ContextMenuInfo.ColUID == "Col0")
            {
                CALLAZA_m_RemoveContextMenu("CALLAZA_1293");
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }

        // CALLAZA_m_RowDelete_BeforeActionTRUE ()
        //--------------------------------------
        protected override void CALLAZA_m_RowDelete_BeforeActionTRUE(ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            string callaza_l_sMatrixUid;

            callaza_l_sMatrixUid = callaza_a_sboForm.Settings.MatrixUID;
            // The database delete runs before the base row-delete handling and uses the row stored
            // by the last right-click.
            CALLAZA_m_VymazanieInventury(callaza_l_sMatrixUid);
            base.CALLAZA_m_RowDelete_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        // Privátne procedúry a funkcie
        //=============================

        // CALLAZA_m_LoadForm ()
        //------------------
        private void CALLAZA_m_LoadForm()
        {
            bool callaza_l_bError;


            callaza_l_bError = false;
            try
            {
                callaza_i_clsMatrix = CALLAZA_p_Matrixes.get_Item("CALLAZA_MINVH");
                // Single selection lets the selected-row list hold at most one row.
                callaza_i_clsMatrix.CALLAZA_m_SelectionModeSingle();
                CALLAZA_p_SboForm.Freeze(true);
                // The data supply is kept only long enough to fill the matrix; the finally block
                // disposes of it.
                callaza_i_dsFZINV = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectZoznamInventur);
                callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_dsFZINV);                
            }
            catch (Exception ex)
            {
                callaza_l_bError = true;
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // On failure the form is closed instead of being shown partly filled; on success
                // it is refreshed and unfrozen.
                if (callaza_l_bError) { CALLAZA_p_SboForm.Close(); }
                else { CALLAZA_p_SboForm.Refresh(); CALLAZA_p_SboForm.Freeze(false); }
                // Disposed on both paths; the null check covers a throw that happened before the
                // data supply was assigned.
                if (callaza_i_dsFZINV != null) { callaza_i_dsFZINV.Dispose(); }
            }
        } // Koniec procedúry CALLAZA_m_LoadForm


        // CALLAZA_m_InventuraOtvorenie ()
        //----------------------------
        private void CALLAZA_m_InventuraOtvorenie(int callaza_a_iRow)
        {
            try
            {
                // The row number is stored even when ColID is empty, but a form opens only for a
                // non-empty id.
                callaza_i_sINVH = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColID", callaza_a_iRow);
                callaza_i_iMatrixRow = callaza_a_iRow;
                if (callaza_i_sINVH != "") 
                {
                    // Passing this form as parent gives the new form access to CALLAZA_p_INVH and
                    // CALLAZA_p_MatrixRow.
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm ("CALLAZA_FDINV", this, true);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box and do not propagate out of the event handler.
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_InventuraOtvorenie :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
        } // Koniec procedúry CALLAZA_m_InventuraOtvorenie
        
        
        // CALLAZA_m_VymazanieInventury ()
        //----------------------------
        private void CALLAZA_m_VymazanieInventury(string callaza_a_sItemUID)
        {
            string callaza_l_sID;


            try
            {
                // Uses the row stored by the last right-click on Col0, not the current matrix
                // selection.
                callaza_l_sID = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColID", callaza_i_iMatrixSelectedRow);
                // Doubling quotes lets the id sit inside a quoted SQL literal; for example, A'1
                // becomes A''1.
                if (callaza_l_sID != null) { callaza_l_sID = callaza_l_sID.Replace("'", "''"); }

                // Both deletes share this transaction, so if either one fails the finally block
                // rolls both back.
                CALLAZA_p_SboCompany.StartTransaction();
                // The rows are deleted before the header; if the row delete fails, the header
                // delete is never attempted.
                if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand (callaza_i_sDeleteMINVR.Replace ("callaza_parameter1", callaza_l_sID), ref callaza_i_sErrMsg))
                {
                    CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_VymazanieInventury :: " + callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                    return;
                }
                else if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sDeleteMINVH.Replace("callaza_parameter1", callaza_l_sID), ref callaza_i_sErrMsg))
                {
                    CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_VymazanieInventury :: " + callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                    return;
                }
                else
                {
                    // Commits only after both deletes have succeeded, then reloads the list so the
                    // deleted record disappears.
                    if (CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit); }                    
                    CALLAZA_m_RefreshForm();
                    return;
                }                
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_VymazanieInventury :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                return;
            }
            finally
            {
                // Runs on every exit. After a commit InTransaction is false, so only the failure
                // returns and exceptions reach the rollback.
                if (CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
            }
        } // Koniec procedúry CALLAZA_m_VymazanieInventury


        // CALLAZA_m_RefreshForm ()
        //---------------------
        private void CALLAZA_m_RefreshForm()
        {
            // Reloads with the same query as the initial load; clearing the matrix first drops
            // rows that no longer exist.
            CALLAZA_p_SboForm.Freeze(true);

            callaza_i_dsFZINV = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectZoznamInventur);
            callaza_i_clsMatrix.CALLAZA_m_Clear();
            callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_dsFZINV);

            CALLAZA_p_SboForm.Freeze(false);
            CALLAZA_p_SboForm.Update();
            // Disposed once the matrix has been filled from it.
            if (callaza_i_dsFZINV != null) { callaza_i_dsFZINV.Dispose(); }
        } // Koniec procedúry CALLAZA_m_RefreshForm
        
    } // Koniec triedy CALLAZA_FZINV
}
