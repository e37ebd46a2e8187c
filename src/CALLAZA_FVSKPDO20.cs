/*
 * Lists asset cards in matrix CALLAZA_MKM for the kind chosen with CALLAZA_ODM or CALLAZA_OPM. The
 * matrix is filled from a SELECT read from the form's XML source, and marker cells in three
 * columns are coloured. Rows are ticked in Col1 one at a time, by a typed value, or all at once,
 * and a row cannot be ticked while it carries a blocking marker. The recalculate button asks for
 * up to three confirmations, copies the matrix records into callaza_i_dtMatrix and starts a thread
 * that runs one stored procedure per ticked card, each in its own company transaction; the thread
 * then writes the outcome into Col14 and Col1 and can save a tab-separated log. A link in Col3
 * opens or reuses a cached detail form whose type follows the chosen kind and moves it to the
 * clicked card's record.
 */
using System;
using System.Collections;
using System.Data;
using DataTable = System.Data.DataTable;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Diagnostics;

using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Lists tax-depreciation cards of the asset kind chosen by the radio buttons, marks problem
    /// cells, and runs the recalculation for ticked rows on a background thread. The flag
    /// callaza_i_bThreadPrepocet is shared between that thread and the UI close handler.
    /// </summary>
    public class CALLAZA_FVSKPDO20 : CALLAZA_Form
    {
        #region Deklaracia

        #region Premenné

        /// <summary>
        /// Set in the constructor before anything else. CALLAZA_p_AddOn and CALLAZA_p_Bussiness
        /// both read this field.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Wrapper of matrix CALLAZA_MKM, assigned in CALLAZA_m_LoadForm. It is null until the form
        /// has loaded, which is why the radio-button handlers test it before clearing.
        /// </summary>
        private Base.Form.CALLAZA_Matrix callaza_i_clsMatrix;
        /// <summary>
        /// Copy of the matrix records taken when a recalculation is confirmed. The background
        /// thread reads the ticked rows from this table, not from the live matrix.
        /// </summary>
        private DataTable callaza_i_dtMatrix;
        /// <summary>
        /// Shared text buffer for messages. The UI handlers, the recalculation thread and
        /// CALLAZA_m_KontrolaDatumu (through its out parameter) all overwrite it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Either "D" or "P". It replaces the "callaza_majetok" placeholder in the list SELECT and
        /// chooses which detail form a Col3 link opens.
        /// </summary>
        private string callaza_i_sDruhMajetku = "D";
        /// <summary>
        /// Toggle state for the Col1 header. "" means the next header click ticks every row that
        /// passes the check, and "x" means it clears every row. Because it starts at "x", a header
        /// click before any load clears rows and sets it to "". Loading and every single-row toggle
        /// reset it to "".
        /// </summary>
        private string callaza_i_sZnakStlpecX = "x";
        /// <summary>
        /// Primary key read from Col2 of the clicked row. It is compared with each detail-form row
        /// to find the record to show.
        /// </summary>
        private string callaza_i_sPrimaryKey = string.Empty;
        /// <summary>
        /// Set to true by the recalculation thread when it starts and back to false in its finally
        /// block. The close handler clears it when the user confirms. The thread reads it before
        /// each row it collects, before each stored-procedure call and while writing results back,
        /// so clearing it stops the run after the current card.
        /// </summary>
        private bool callaza_i_bThreadPrepocet;
        /// <summary>
        /// The order Col1, Col5, Col6, Col11 fixes the indexes 0 to 3 of every ArrayList returned
        /// by CALLAZA_m_GetCellsValues with this list. CALLAZA_m_OverenieProblemu and the message
        /// building rely on that order.
        /// </summary>
        private ArrayList callaza_i_alColumns = new ArrayList();

        /// <summary>
        /// Cached detail form for kind "D". It is reused across link clicks and created again when
        /// a click on it throws.
        /// </summary>
        private CALLAZA_FDPDM callaza_i_clsFDPDM;
        /// <summary>
        /// Cached detail form for kind "P". It is handled the same way as the "D" form.
        /// </summary>
        private CALLAZA_FDPPM callaza_i_clsFDPPM;

        /// <summary>
        /// The five texts below are loaded once in the constructor. They build the column legends
        /// in CALLAZA_m_LoadForm and the refusal message in CALLAZA_m_OznacenieKarty.
        /// </summary>
        private string callaza_i_sDO1 = string.Empty;
        private string callaza_i_sDO2 = string.Empty;
        private string callaza_i_sUO1 = string.Empty;
        private string callaza_i_sUO2 = string.Empty;
        private string callaza_i_sOO1 = string.Empty;
        /// <summary>
        /// Raw list SELECT that still contains the placeholder. It is kept unchanged so that every
        /// load can substitute the current kind.
        /// </summary>
        private string callaza_i_sSelectZoznamKariet = "";
        #endregion

        #region CALLAZA_p_AddOn

        /// <summary>
        /// Returns instance of CALLAZA_AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        #endregion

        #region CALLAZA_p_Bussiness

        /// <summary>
        /// Returns instance of CALLAZA_Bussiness
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Delegates to the add-on object, so it works only after the constructor has assigned
            // callaza_i_clsAddOn.
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        #endregion

        #endregion

        #region Konštruktor

        /// <summary>
        /// Initializes a new instance of the CALLAZA_FVSKPDO20 class.
        /// </summary>
        /// <param name="callaza_a_clsAddOn">is CALLAZA_AddOn object</param>
        /// <param name="callaza_a_sFormName">is form's name</param>
        /// <param name="callaza_a_ParentObject">is reference to parent object</param>
        public CALLAZA_FVSKPDO20(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must come first, because every line below goes through CALLAZA_p_AddOn or
            // CALLAZA_p_Bussiness.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The SQL for the card list is read once. The placeholder "callaza_majetok" is
            // replaced with the asset kind on each load.
            callaza_i_sSelectZoznamKariet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
            // Index 0 is the tick column Col1. Indexes 1 to 3 are the marker columns checked
            // before a row may be ticked.
            callaza_i_alColumns.Add("Col1");
            callaza_i_alColumns.Add("Col5");
            callaza_i_alColumns.Add("Col6");
            callaza_i_alColumns.Add("Col11");
            // The resource keys do not follow the field names in order: callaza_i_sUO1 uses key
            // 03, callaza_i_sOO1 uses 04 and callaza_i_sUO2 uses 05.
            callaza_i_sDO1 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FVSKPDO20_01");
            callaza_i_sDO2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FVSKPDO20_02");
            callaza_i_sUO1 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FVSKPDO20_03");
            callaza_i_sUO2 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FVSKPDO20_05");
            callaza_i_sOO1 = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_FVSKPDO20_04");
        }

        #endregion

        #region Formulár

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form-specific setup runs before the base load handler.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        #endregion

        #region VALIDATE(false)

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // Flags the validated item as changed before the base handler runs. The finally
                // block then forces BubbleEvent to true, whatever the base handler set, and any
                // exception is rethrown.
                base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
                base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
            catch (Exception ex) { throw ex; }
            finally { BubbleEvent = true; }
        }

        #endregion

        #region ITEM_PRESSED(false)

        /// <summary>
        /// Spracúva sa Vyvolanie udalosti.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BNK":
                    CALLAZA_m_MatrixNaplnenie();
                    break;
                case "CALLAZA_BIC":
                    // Passing row 0 makes CALLAZA_m_OznacenieKarty look up the row whose Col3
                    // holds the typed value. An empty box does nothing.
                    if (base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value != "") CALLAZA_m_OznacenieKarty(0, base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value);
                    break;
                case "CALLAZA_BP":
                    // The recalculation starts only when this check returns true. Otherwise the
                    // text it returned through callaza_i_sErrMsg is shown and nothing runs.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumu(out callaza_i_sErrMsg, 1, "20200101"))
                    {
                        CALLAZA_m_PrepocetNaKartach();
                    }
                    else
                    {
                        callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                    break;
                case "CALLAZA_ODM":
                    // Switching kind clears the matrix, so rows of the previous kind cannot stay
                    // on screen while the link handler and the next load already use the new kind.
                    callaza_i_sDruhMajetku = "D";
                    if (callaza_i_clsMatrix != null) callaza_i_clsMatrix.CALLAZA_m_Clear();
                    break;
                case "CALLAZA_OPM":
                    callaza_i_sDruhMajetku = "P";
                    if (callaza_i_clsMatrix != null) callaza_i_clsMatrix.CALLAZA_m_Clear();
                    break;
            }
            // The base handler runs for every pressed item, including the ones the switch does not
            // handle.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region CLICK(false)

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_MKM":
                    // Only Col1 is handled. A data row toggles that row, and row 0, which is not a
                    // data row since data rows start at 1, toggles all rows.
                    if (pVal.ColUID == "Col1" && pVal.Row > 0)
                        CALLAZA_m_OznacenieKarty(pVal.Row, "");
                    else if (pVal.ColUID == "Col1" && pVal.Row == 0)
                        CALLAZA_m_OznacenieVsetkychKariet();
                    break;
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region FORM_CLOSE(true)

        /// <summary>
        /// Spracúva sa Vyvolanie udalosti.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                // A close while no recalculation runs passes straight to the base handler.
                if (callaza_i_bThreadPrepocet)
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_FORM_CLOSE_BeforeActionTRUE_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                    // Answer 1 clears the flag: the thread stops after its current card, and it
                    // skips unfreezing the form and re-enabling the buttons. Any other answer sets
                    // BubbleEvent to false, which keeps the form open. An exception in the dialog
                    // is swallowed, and the close goes on with BubbleEvent as it stands.
                    if (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1) callaza_i_bThreadPrepocet = false;
                    else BubbleEvent = false;
                }
            }
            catch { }
            // The base close handler is skipped when the user chose to keep the form open.
            if (BubbleEvent) base.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region MATRIX_LINK_PRESSED

        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // Only link arrows in Col3 of data rows are handled. Every other link press goes
                // straight to the base handler at the end.
                if (pVal.Row > 0 && pVal.ColUID == "Col3")
                {
                    switch (callaza_i_sDruhMajetku)
                    {
                        case "D":
                            // The cached form is created or refreshed only when both setting
                            // checks pass. The lookup below still runs after a failed check and
                            // uses a form left from an earlier click, if there is one.
                            if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaNastavenia("") && CALLAZA_p_Bussiness.CALLAZA_m_KontrolaUctPredpisov())
                            {
                                if (callaza_i_clsFDPDM == null) callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDM", this);
                                else
                                {
                                    bool bSucces = true;
                                    // Clicking CALLAZA_ENM on a closed form throws. That failure
                                    // is used as the sign that the cached form is gone and has to
                                    // be created again.
                                    try { callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_ENM"].CALLAZA_m_Click(); }
                                    catch { bSucces = false; }
                                    if (!bSucces) callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDM", this);
                                }
                            }
                            // Col2 of the clicked row is matched against the primary-key item of
                            // each row in the detail form's data supply.
                            callaza_i_sPrimaryKey = base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue("Col2", pVal.Row);
                            if (callaza_i_clsFDPDM != null && callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null)
                            {
                                // The first row whose key matches is loaded into the detail form
                                // and the loop ends. If no row matches, the detail form is left as
                                // it was.
                                foreach (CALLAZA_Row callazaRow in callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
                                {
                                    if (callazaRow.CALLAZA_p_Columns[callaza_i_clsFDPDM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == callaza_i_sPrimaryKey)
                                    {
                                        // The form is frozen while its items are refilled from the
                                        // matching row and its dependent parts are rebuilt, then
                                        // unfrozen and redrawn in one step. It is brought to front
                                        // only if it is not already selected.
                                        callaza_i_clsFDPDM.CALLAZA_p_SboForm.Freeze(true);
                                        callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(callazaRow.CALLAZA_p_Index);
                                        callaza_i_clsFDPDM.CALLAZA_m_PridajKodMenyItems();
                                        callaza_i_clsFDPDM.CALLAZA_m_HandleStrediska(false);
                                        callaza_i_clsFDPDM.CALLAZA_m_DobaOdpisovania();
                                        callaza_i_clsFDPDM.CALLAZA_m_ResetMatrixes();
                                        callaza_i_clsFDPDM.CALLAZA_p_SboForm.Freeze(false);
                                        callaza_i_clsFDPDM.CALLAZA_p_SboForm.Update();
                                        if (!callaza_i_clsFDPDM.CALLAZA_p_SboForm.Selected)
                                        {
                                            callaza_i_clsFDPDM.CALLAZA_p_SboForm.Select();
                                        }
                                        break;
                                    }
                                }
                            }
                            break;
                        case "P":
                            // Same flow as "D", but after loading the row the "P" form only resets
                            // its matrixes.
                            if (CALLAZA_p_Bussiness.CALLAZA_m_KontrolaNastavenia("") && CALLAZA_p_Bussiness.CALLAZA_m_KontrolaUctPredpisov())
                            {
                                if (callaza_i_clsFDPPM == null) callaza_i_clsFDPPM = (CALLAZA_FDPPM)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPPM", this);
                                else
                                {
                                    bool bSucces = true;
                                    try { callaza_i_clsFDPPM.CALLAZA_p_Items["CALLAZA_ENM"].CALLAZA_m_Click(); }
                                    catch { bSucces = false; }
                                    if (!bSucces) callaza_i_clsFDPPM = (CALLAZA_FDPPM)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPPM", this);
                                }
                            }
                            callaza_i_sPrimaryKey = base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue("Col2", pVal.Row);
                            if (callaza_i_clsFDPPM != null && callaza_i_clsFDPPM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null)
                            {
                                foreach (CALLAZA_Row callazaRow in callaza_i_clsFDPPM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
                                {
                                    if (callazaRow.CALLAZA_p_Columns[callaza_i_clsFDPPM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == callaza_i_sPrimaryKey)
                                    {
                                        callaza_i_clsFDPPM.CALLAZA_p_SboForm.Freeze(true);
                                        callaza_i_clsFDPPM.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(callazaRow.CALLAZA_p_Index);
                                        callaza_i_clsFDPPM.CALLAZA_m_ResetMatrixes();
                                        callaza_i_clsFDPPM.CALLAZA_p_SboForm.Freeze(false);
                                        callaza_i_clsFDPPM.CALLAZA_p_SboForm.Update();
                                        if (!callaza_i_clsFDPPM.CALLAZA_p_SboForm.Selected)
                                        {
                                            callaza_i_clsFDPPM.CALLAZA_p_SboForm.Select();
                                        }
                                        break;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex) { CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel); }
            // Errors in the block above are shown in a message box, so the base handler is still
            // reached.
            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_HandleMATRIX_LINK_PRESSED(ItemEvent pVal)
        {
        }
        #endregion

        #region Private funkcie

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Every later method uses this reference, so the matrix must be bound here before
                // the first button press.
                callaza_i_clsMatrix = base.CALLAZA_p_Matrixes["CALLAZA_MKM"];
                ((Column)callaza_i_clsMatrix.CALLAZA_p_SboMatrix.Columns.Item("Col5")).Description = "! - " + callaza_i_sDO1 + ", !+ - " + callaza_i_sDO2;
                ((Column)callaza_i_clsMatrix.CALLAZA_p_SboMatrix.Columns.Item("Col6")).Description = "? - " + callaza_i_sUO2 + ", ?+ - " + callaza_i_sUO1;
                ((Column)callaza_i_clsMatrix.CALLAZA_p_SboMatrix.Columns.Item("Col11")).Description = "! - " + callaza_i_sOO1;

                // Without the PREMAJ module the label and both kind buttons are hidden, so the
                // kind cannot be switched through them and stays at its initial "D".
                if (!CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ", false, false))
                {
                    //Label
                    base.CALLAZA_p_Items["CALLAZA_LM"].CALLAZA_p_SboItem.Visible = false;
                    //PM
                    base.CALLAZA_p_Items["CALLAZA_ODM"].CALLAZA_p_SboItem.Visible = false;
                    base.CALLAZA_p_Items["CALLAZA_OPM"].CALLAZA_p_SboItem.Visible = false;
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Ziskanie odstupnej tabuľky a jej rozdelenie do matrixa
        /// </summary>
        private void CALLAZA_m_MatrixNaplnenie()
        {
            ArrayList alCells;

            try
            {
                // The old rows are cleared before the form is frozen and refilled, so a failed
                // load leaves an empty matrix.
                callaza_i_clsMatrix.CALLAZA_m_Clear();
                base.CALLAZA_p_SboForm.Freeze(true);
                base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Warning);
                // The placeholder is replaced on every load. With kind "P", each "callaza_majetok"
                // in the stored SELECT becomes "P".
                callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectZoznamKariet.Replace("callaza_majetok", callaza_i_sDruhMajetku));

                // Resets the header toggle, so the first header click after a load ticks rows.
                callaza_i_sZnakStlpecX = "";

                int i_id;
                DataTable dt = callaza_i_clsMatrix.CALLAZA_m_GetRecords();
                // Color.Red is R=255, G=0, B=0, so the OR gives 255.
                int iSvetloCervena = Color.Red.R | Color.Red.G | Color.Red.B;
                int iSvetloOranzova = 38656;
                foreach (DataRow dr in dt.Rows)
                {
                    // Col0 holds the matrix row number. It is used both to read the marker cells
                    // and to address the cell styles.
                    i_id = Convert.ToInt32(dr["Col0"].ToString());
                    alCells = callaza_i_clsMatrix.CALLAZA_m_GetCellsValues(callaza_i_alColumns, i_id);
                    // alCells follows callaza_i_alColumns: index 1 is Col5, 2 is Col6 and 3 is
                    // Col11. The cell styles are set on column positions 4, 5 and 6.
                    if (alCells[1].ToString().Contains("!"))
                    {
                        callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontColor(i_id, 4, iSvetloCervena);
                        callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontStyle(i_id, 4, BoFontStyle.fs_Bold);
                    }
                    // "+" is tested before "?", so a "?+" value gets the first colour and only a
                    // value with "?" but no "+" gets 38656.
                    if (alCells[2].ToString().Contains("+"))
                    {
                        callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontColor(i_id, 5, iSvetloCervena);
                        callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontStyle(i_id, 5, BoFontStyle.fs_Bold);
                    }
                    else
                        if (alCells[2].ToString().Contains("?"))
                        {
                            callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontColor(i_id, 5, iSvetloOranzova);
                            callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontStyle(i_id, 5, BoFontStyle.fs_Bold);
                        }
                    if (alCells[3].ToString().Contains("!"))
                    {
                        callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontColor(i_id, 6, iSvetloCervena);
                        callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting.SetCellFontStyle(i_id, 6, BoFontStyle.fs_Bold);
                    }
                }
                // Applies the style and value changes made above to the matrix.
                callaza_i_clsMatrix.CALLAZA_m_Update();
            }
            catch (Exception exception) { base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_MatrixNaplnenie :: " + exception.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel); }
            finally
            {
                // Runs even when the load fails: the status text is cleared and the form is
                // unfrozen. The error itself is shown by the catch above.
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                base.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Obracia status v zosuvacom menu pre karty
        /// </summary>
        /// <param name="callaza_a_iRow"></param>
        private void CALLAZA_m_OznacenieKarty(int callaza_a_iRow, string callaza_a_sIC)
        {
            try
            {
                // With a typed value the row number is replaced by the first row whose Col3
                // contains it. A click passes an empty value and keeps its own row.
                if (callaza_a_sIC != "") callaza_a_iRow = callaza_i_clsMatrix.CALLAZA_m_GetRowContainValue("Col3", callaza_a_sIC);
                // A row number of 0 or less means no row matched the typed value, and message _02
                // is shown instead.
                if (callaza_a_iRow > 0)
                {
                    // Index 0 is the tick in Col1. Indexes 1 to 3 are the markers that decide
                    // whether ticking is allowed.
                    ArrayList alValues = callaza_i_clsMatrix.CALLAZA_m_GetCellsValues(callaza_i_alColumns, callaza_a_iRow);
                    // Toggling a ticked row off needs no check. Ticking it needs
                    // CALLAZA_m_OverenieProblemu to pass.
                    if (alValues[0].ToString() == "x")
                    {
                        // Any single toggle resets the header state, so the next header click
                        // ticks rows instead of clearing them.
                        callaza_i_sZnakStlpecX = "";
                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", callaza_a_iRow, "");
                    }
                    else
                    {
                        if (CALLAZA_m_OverenieProblemu(ref alValues))
                        {
                            callaza_i_sZnakStlpecX = "";
                            callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", callaza_a_iRow, "x");
                        }
                        else
                        {
                            callaza_i_sErrMsg = "";
                            // Builds the reason from exact marker values. For example, Col5 "!+",
                            // Col6 "?+" and Col11 "" give callaza_i_sDO2 + ", " + callaza_i_sUO1.
                            // A Col6 value of "?" alone never blocks, so it adds nothing here.
                            if (alValues[1].ToString().Equals("!")) callaza_i_sErrMsg += callaza_i_sDO1;
                            if (alValues[1].ToString().Equals("!+")) callaza_i_sErrMsg = callaza_i_sDO2;
                            if (alValues[2].ToString().Equals("?+")) callaza_i_sErrMsg = (callaza_i_sErrMsg.Length > 0 ? callaza_i_sErrMsg + ", " : "") + callaza_i_sUO1;
                            if (alValues[3].ToString().Equals("!")) callaza_i_sErrMsg = (callaza_i_sErrMsg.Length > 0 ? callaza_i_sErrMsg + ", " : "") + callaza_i_sOO1;
                            // The loaded lead-in text is put in front of the list of reasons.
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_OznacenieKarty_01") + callaza_i_sErrMsg;
                            base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
                        }
                    }
                }
                else base.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_OznacenieKarty_02"));
            }
            catch (Exception exception) { base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_OznacenieKarty :: " + exception.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel); }
        }

        /// <summary>
        /// Obrátenie symbolu x, teda označenie/odznačenie všetkých kariet v tabuľke 
        /// </summary>
        private void CALLAZA_m_OznacenieVsetkychKariet()
        {
            int i_id;
            ArrayList alValues = new ArrayList();
            try
            {
                base.CALLAZA_p_SboForm.Freeze(true);
                // The previous state decides the action, and the field flips at once. Old "x"
                // clears every row. Old "" ticks every row that passes the check.
                string callaza_lcZnakStlpecX = callaza_i_sZnakStlpecX;
                callaza_i_sZnakStlpecX = (callaza_i_sZnakStlpecX == "" ? "x" : "");

                DataTable dt = callaza_i_clsMatrix.CALLAZA_m_GetRecords();
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        i_id = Convert.ToInt32(dr["Col0"].ToString());
                        // Clearing needs no check and is applied to every row.
                        if (callaza_lcZnakStlpecX == "x") callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", i_id, "");
                        else
                        {
                            alValues = callaza_i_clsMatrix.CALLAZA_m_GetCellsValues(callaza_i_alColumns, i_id);
                            // Rows that fail the check keep their current Col1 value. No message
                            // is shown for them, unlike a single-row toggle.
                            if (CALLAZA_m_OverenieProblemu(ref alValues))
                            {
                                callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", i_id, "x");
                            }
                        }
                    }
                }
                // Runs even when the records table is null, so an empty matrix still gets the
                // flipped header state.
                callaza_i_clsMatrix.CALLAZA_m_Update();
            }
            catch (Exception exception) { base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_OznacenieVsetkychKariet :: " + exception.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel); }
            finally { base.CALLAZA_p_SboForm.Freeze(false); }
        }

        /// <summary>
        /// Overí vlastnosť OK kariet
        /// </summary>
        /// <param name="callaza_a_alValues"></param>
        /// <returns></returns>
        private bool CALLAZA_m_OverenieProblemu(ref ArrayList callaza_a_alValues)
        {
            bool bBezProblemu = false;
            try
            {
                // A row passes only when Col5 has no "!", Col6 has no "+" and Col11 has no "!".
                // For example, Col6 "?" passes and "?+" fails.
                if (!callaza_a_alValues[1].ToString().Contains("!")
                    && !callaza_a_alValues[2].ToString().Contains("+")
                    && !callaza_a_alValues[3].ToString().Contains("!"))
                    bBezProblemu = true;
            }
            catch (Exception exception) { base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_OverenieProblemu :: " + exception.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel); }
            // Stays false when reading the list throws, so a row that cannot be read is never
            // ticked.
            return bBezProblemu;
        }

        /// <summary>
        /// Zavola uloženú procedúru, ktorá vypočíta ročné odpisy za jeden alebo viacero rokov
        /// </summary>
        private void CALLAZA_m_PrepocetNaKartach()
        {
            try
            {
                // An empty matrix and a matrix with no ticked rows both end in the same message
                // _02.
                if (callaza_i_clsMatrix.CALLAZA_m_RowsCount() > 0)
                {
                    base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Warning);
                    // Empties the previous copy's rows before the reference is replaced with a
                    // fresh copy for the thread.
                    if(callaza_i_dtMatrix != null) callaza_i_dtMatrix.Clear();
                    callaza_i_dtMatrix = callaza_i_clsMatrix.CALLAZA_m_GetRecords();
                    base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                    // DataTable.Select filters the copy. With 4 ticked rows, %par1% in the first
                    // question becomes "4".
                    int iPocetOznacenych = callaza_i_dtMatrix.Select("Col1='x'").GetLength(0);
                    if (iPocetOznacenych > 0)
                    {
                        int iOdpoved = 1;
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PrepocetNaKartach_01");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", iPocetOznacenych.ToString());
                        iOdpoved = base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
                        if (iOdpoved == 1)
                        {
                            // A second confirmation is asked only when ticked rows include Col6 =
                            // '?'. If there are none, iOdpoved stays 1 from the first dialog and the flow
                            // goes on.
                            iPocetOznacenych = callaza_i_dtMatrix.Select("Col1='x' and Col6='?'").GetLength(0);
                            if (iPocetOznacenych > 0)
                            {
                                iOdpoved = 0;
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PrepocetNaKartach_04");
                                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                                iOdpoved = base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
                            }
                            // This last Yes/No question is the final gate before the thread
                            // starts. iOdpoved is set to 0 first, so only an explicit answer 1
                            // starts the run.
                            if (iOdpoved == 1)
                            {
                                iOdpoved = 0;
                                try
                                {
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PrepocetNaKartach_03");
                                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", "\r\n");
                                    iOdpoved = base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
                                    if (iOdpoved == 1)
                                    {
                                        // The thread runs on after this method returns. It shares
                                        // callaza_i_dtMatrix, callaza_i_bThreadPrepocet,
                                        // callaza_i_sErrMsg and the matrix with the UI handlers.
                                        Thread ThreadSpusteniaPrepocetu = new Thread(CALLAZA_m_ThreadPrepocetNaKartach);
                                        ThreadSpusteniaPrepocetu.SetApartmentState(ApartmentState.STA);
                                        ThreadSpusteniaPrepocetu.Start();
                                    }
                                }
                                catch (Exception exception) { throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_PrepocetNaKartach :: " + exception.Message); }
                            }
                        }
                    }
                    else
                    {
                        // Shown when the matrix has rows but none of them is ticked.
                        base.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PrepocetNaKartach_02"), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
                    }

                }
                else
                {
                    base.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PrepocetNaKartach_02"), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo);
                }
            }
            catch (Exception exception) { base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_PrepocetNaKartach :: " + exception.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel); }
            finally { base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None); }
        }

        /// <summary>
        /// Thread pre prepocet na kartach
        /// </summary>
        private void CALLAZA_m_ThreadPrepocetNaKartach()
        {
            // Stays true until the finally block or the close handler clears it.
            callaza_i_bThreadPrepocet = true;

            // Holds the last answer of the error dialog. Starting at 3 means the dialog is shown
            // for the first error. Later, 2 skips the dialog for all further errors, 3 stops the
            // loop, and 1 shows the dialog again on the next error.
            int iChyba = 3;

            try
            {
                ArrayList alIdMajetku = new ArrayList();
                Hashtable htChyby = new Hashtable();
                int iPocetUspesnePrepocitanych = 0;
                CALLAZA_ResultSP rspChyba = null;
                // The base path gets its final name and the txt extension from CALLAZA_m_SetPath.
                // The same path is shown to the user and written to.
                string callaza_lOutputFile = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + base.CALLAZA_p_FormName + "_Prepocet_";
                callaza_lOutputFile = CALLAZA_p_Bussiness.CALLAZA_m_SetPath(callaza_lOutputFile, "txt");

                base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_01"), BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Warning);

                // The load and recalculate buttons and item "2" are disabled so that the matrix
                // and callaza_i_dtMatrix cannot change while the thread reads them.
                CALLAZA_p_Items["CALLAZA_BNK"].CALLAZA_p_SboItem.Enabled = false;
                CALLAZA_p_Items["CALLAZA_BP"].CALLAZA_p_SboItem.Enabled = false;
                CALLAZA_p_Items["2"].CALLAZA_p_SboItem.Enabled = false;
                // Select returns a one-dimensional DataRow array, whose Rank is 1. With 5 ticked
                // rows this gives 5 / 1 = 5 rows for akt_param and akt_result.
                int pocet_aktiv = callaza_i_dtMatrix.Select("Col1='x'").Length / callaza_i_dtMatrix.Select("Col1='x'").Rank;
                int lSpracovane = 0;
                int riadky=0;
                // Each row holds: 0 card Id (Col2), 1 start date in SQL form (Col12), 2 the fixed
                // flag "Y", 3 movement Id (Col13), 4 the matrix position, 5 Col3, 6 Col4, 7 the
                // Col15 import flag.
                string[,] akt_param = new string[pocet_aktiv, 8];
                foreach (DataRow callazaRow in callaza_i_dtMatrix.Rows)
                {
                    // Counts every row of the copy, ticked or not, so it is the 1-based matrix
                    // position. If the third row is ticked, "3" is stored.
                    riadky++;
                    // If the user closes the form while rows are being collected, the collection
                    // stops, and the recalculation loop then stops at once on the same flag.
                    if (!callaza_i_bThreadPrepocet) break;
                    if (callazaRow["Col1"].ToString() == "x")
                    {
                        alIdMajetku.Add(callazaRow["Col2"].ToString());
                        akt_param[lSpracovane, 0] = callazaRow["Col2"].ToString(); //Id majetok
                        akt_param[lSpracovane, 1] = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callazaRow["Col12"].ToString(), false, CALLAZA_p_SboCompany); //prepocitat od
                        akt_param[lSpracovane, 2] = "Y";
                        akt_param[lSpracovane, 3] = callazaRow["Col13"].ToString(); // id pohybu
                        akt_param[lSpracovane, 4] = riadky.ToString();  //radok v matrixe
                        akt_param[lSpracovane, 7] = callazaRow["Col15"].ToString(); //Pohyb v rovnomesacnej sadze
                        akt_param[lSpracovane, 5] = callazaRow["Col3"].ToString();
                        akt_param[lSpracovane, 6] = callazaRow["Col4"].ToString();
                        lSpracovane++;
                    }
                }

                // Row i holds the card Id and the log line for akt_param row i. Rows are filled in
                // order, up to the card where the run stops.
                string[,] akt_result = new string[pocet_aktiv, 2];
                if (alIdMajetku.Count > 0)
                {
                    // The form stays frozen for the whole run. Only the finally block unfreezes
                    // it, and only when the run was not stopped from the close handler.
                    base.CALLAZA_p_SboForm.Freeze(true);
                    for (int i = 0; i < akt_param.GetLength(0); i++)
                    {
                        if (!callaza_i_bThreadPrepocet) break;
                        // Each card has its own transaction: one that fails is rolled back without
                        // undoing cards already committed.
                        CALLAZA_p_SboCompany.StartTransaction();
                        // Col15 = "Y" selects the _Import variant of the stored procedure. See
                        // CALLAZA_m_PrepocetOdpisov.
                        CALLAZA_ResultSP rspTemp = CALLAZA_m_PrepocetOdpisov(Convert.ToInt32(akt_param[i, 0].ToString()), akt_param[i, 1].ToString(), akt_param[i, 2].ToString(), base.CALLAZA_m_ParseInt(akt_param[i, 3].ToString()),akt_param[i,7]);
                        if (rspTemp.CALLAZA_p_IsError)
                        {
                            rspChyba = rspTemp;
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            // Keyed by the matrix position string, with "!" for failure and "x"
                            // for success. These values go into Col14 after the loop.
                            htChyby.Add(akt_param[i, 4], "!");
                            // This counter also goes up on errors. It is the number of processed
                            // entries written to the log, not the number of successes, and
                            // CALLAZA_m_ZapisDoSuboru reads that many rows of akt_result.
                            iPocetUspesnePrepocitanych++;
                            akt_result[i, 0] = akt_param[i, 0];
                            akt_result[i, 1] = "Err\t" + akt_param[i, 5] + "\t" + akt_param[i, 6] + "\t"+ akt_param[i, 1] + "\t" + akt_param[i, 3] + "\t" +(akt_param[i,7]=="Y"?"ImpY":"ImpN")+"\t"+ rspTemp.CALLAZA_p_ErrorDescription;
                            // After answer 2, later errors are logged and counted without asking
                            // again.
                            if (iChyba == 2) continue;
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_041");
                            callaza_i_sErrMsg += rspTemp.CALLAZA_p_ErrorDescription;
                            iChyba = base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_042"), CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_043"), CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_044"));
                            // Answer 3 ends the run after this card. Its row is already in
                            // akt_result and counted, so it is still written to the log.
                            if (iChyba == 3) break;
                        }
                        else
                        {
                            // The commit comes before the bookkeeping, so a card is reported as
                            // "x" only after its changes are stored.
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                            iPocetUspesnePrepocitanych++;
                            htChyby.Add(akt_param[i, 4], "x");
                            akt_result[i, 0] = akt_param[i, 0];
                            akt_result[i, 1] = "OK\t\t"+akt_param[i,5] + "\t" + akt_param[i, 6]+"\t"+akt_param[i,1]+"\t"+akt_param[i,3]+"\t"+ (akt_param[i,7]=="Y"?"ImpY":"ImpN") ;
                        }
                    }
                }

                // Results are written back only while the run has not been stopped from the close
                // handler.
                foreach (DictionaryEntry dItem in htChyby)
                {
                    if (!callaza_i_bThreadPrepocet) break;
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col14", Convert.ToInt32(dItem.Key.ToString()), dItem.Value.ToString());
                    // Successful rows are unticked, so a repeated run takes only the failed rows,
                    // which stay ticked with "!" in Col14.
                    if (dItem.Value.ToString() == "x")
                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", Convert.ToInt32(dItem.Key.ToString()), "");
                }

                // The log is offered whenever at least one card was processed, successfully or
                // not.
                if (iPocetUspesnePrepocitanych > 0 || rspChyba != null)
                {
                    if (callaza_i_bThreadPrepocet)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_02");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_lOutputFile);
                        // Answer 1 writes the log to the path already shown in the question and
                        // opens it in notepad.exe. A failure to start notepad is ignored.
                        if (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1)
                        {
                            CALLAZA_m_ZapisDoSuboru(callaza_lOutputFile, ref akt_result, ref iPocetUspesnePrepocitanych);
                            try
                            { Process.Start("notepad.exe", "\"" + callaza_lOutputFile + "\""); }
                            catch { }
                        }
                    }
                }
                else
                {
                    if (callaza_i_bThreadPrepocet)
                    {
                        // Shown when no card was processed, for example when the first collected
                        // row already met a cleared flag.
                        base.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ThreadPrepocetNaKartach_03"), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK);
                    }
                }
            }
            catch (Exception exception) { base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ThreadPrepocetNaKartach :: " + exception.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel); }
            finally
            {
                // Rolls back a transaction left open when an exception escaped between
                // StartTransaction and EndTransaction.
                if (CALLAZA_p_SboCompany.InTransaction) CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                // When the close handler cleared the flag, the unfreeze and button re-enabling are
                // skipped.
                if (callaza_i_bThreadPrepocet)
                {
                    base.CALLAZA_p_SboForm.Freeze(false);
                    callaza_i_bThreadPrepocet = false;

                    CALLAZA_p_Items["CALLAZA_BNK"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["CALLAZA_BP"].CALLAZA_p_SboItem.Enabled = true;
                    CALLAZA_p_Items["2"].CALLAZA_p_SboItem.Enabled = true;
                }
                // The status bar is cleared in every case, including a stop from the close
                // handler.
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }

        /// <summary>
        /// Prepocet odpisov na karte
        /// </summary>
        /// <param name="callaza_a_iMajetokID">Id majetku pre prepocet</param>
        /// <param name="callaza_a_sPrepocitatOd">Odkedy sa ma prepocet robit</param>
        /// <param name="callaza_a_sPrepocetOdpisov">A,N,P - ak je požadovaný prepočet</param>
        /// <param name="callaza_a_iIDPohybu">ID pohybu, pokial je povinne naviazany prepocet na konkretny pohyb</param>
        /// <returns></returns>
        private CALLAZA_ResultSP CALLAZA_m_PrepocetOdpisov(int callaza_a_iMajetokID, string callaza_a_sPrepocitatOd, string callaza_a_sPrepocetOdpisov, int callaza_a_iIDPohybu, string callaza_a_sImportovany)
        {
            CALLAZA_ResultSP rspResult;
            try
            {
                // The procedure name is built from "sp_", the namespace prefix and the add-on
                // code, plus _VypocetOdpisyDanove, or _VypocetOdpisyDanove_Import when
                // callaza_a_sImportovany is "Y". Any other value, including an empty one, selects
                // the normal procedure. An exception is turned into an error result, so the caller
                // decides about the rollback.
                CALLAZA_StoredProc callazaStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList alParam = new ArrayList();
                // The procedure receives exactly four positional values in this order: card Id,
                // start date, recalculation flag, movement Id. The import flag only chooses the
                // procedure name and is not passed.
                alParam.Add(callaza_a_iMajetokID);
                alParam.Add(callaza_a_sPrepocitatOd);//Prepocet od
                alParam.Add(callaza_a_sPrepocetOdpisov);
                alParam.Add(callaza_a_iIDPohybu);
                rspResult = callazaStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + (callaza_a_sImportovany!="Y"?"_VypocetOdpisyDanove":"_VypocetOdpisyDanove_Import"), alParam);
            }
            catch (Exception exception) { rspResult = new CALLAZA_ResultSP(); rspResult.CALLAZA_p_ErrorMsg = exception.Message; }
            return rspResult;
        }

        /// <summary>
        /// zapise stav do suboru 
        /// </summary>
        /// <param name="callaza_a_sOutputFile"></param>
        /// <param name="callaza_a_aPrepocitaneEM"></param>
        /// <param name="callaza_a_iPrepocitaneEM"></param>
        private void CALLAZA_m_ZapisDoSuboru(string callaza_a_sOutputFile, ref string[,] callaza_a_aPrepocitaneEM, ref int callaza_a_iPrepocitaneEM)
        {

            StreamWriter sw = null;

            try
            {
                // StreamWriter(string) creates the file, or overwrites an existing one, with UTF-8
                // encoding.
                sw = new StreamWriter(callaza_a_sOutputFile);
                
                // The header line starts with the literal "EM", followed by two loaded column
                // titles separated by tabs.
                sw.WriteLine("EM"+"\t"+CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ZapisDoSuboru_01")+ "\t"+ CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ZapisDoSuboru_02"));
               
                //zapis stavu do suboru
                string textLine;
                // Writes only the first callaza_a_iPrepocitaneEM rows. Each row is the card Id,
                // then the tab-separated OK or Err line built in the thread.
                for (int i = 0; i < callaza_a_iPrepocitaneEM; i++)
                {
                    // Example: a successful card 15 with import flag "N" gives "15", tab, "OK",
                    // then two tabs, then Col3, Col4, the date, the movement Id and "ImpN"
                    // separated by tabs.
                    textLine = callaza_a_aPrepocitaneEM[i, 0] + "\t" + callaza_a_aPrepocitaneEM[i, 1];
                    sw.WriteLine(textLine);
                }
            }
            catch (Exception exception)
            {
                // Adds the method name and rethrows. Called from the thread, the error ends up in
                // the thread's catch and is shown in a message box.
                throw new Exception("CALLAZA_m_ZapisDoSuboru :: " + exception.Message);
            }
            finally
            {
                // Closing flushes the buffered lines. This runs even after a failed write, so the
                // file handle is released.
                if (sw != null) sw.Close();
            }
        }

        #endregion
    }
}
