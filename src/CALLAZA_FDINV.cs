/*
 * Form logic for an SAP Business One add-on that shows the lines of one count header in the
 * CALLAZA_MINVR matrix and lets the user save edits to them or run the action chosen for each
 * line. The header number INVH comes from the parent form, and it is fed into eight SQL texts that
 * the constructor reads from an XML source; their "callaza_parameter" placeholders are filled with
 * escaped values. Editing columns Col5, Col9 or Col10 adds the row to a change list and switches
 * the buttons, so CALLAZA_BAKT must save the edits before CALLAZA_BAKC or CALLAZA_BTP can be used
 * again. CALLAZA_BAKC walks the rows marked "x" in Col8 and handles each in its own transaction:
 * it runs the _Archivacia stored procedure, updates the CALLAZA_MEM record and marks the line by
 * SQL. It then reloads the matrix and sets the header status. Failed lines are written to a text
 * file that the user can open in Notepad, and CALLAZA_BTP shows a report on a separate STA thread.
 */
using System;
using System.Collections;
using System.IO;
using System.Resources;
using System.Threading;

using System.Data;
using System.Data.OleDb;

using SAPbouiCOM;

using SAPbobsCOM;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;

using Microsoft.Win32;
using System.Diagnostics;

using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Most overrides below do their own work first and then call the CALLAZA_Form base handler so
    /// base behaviour still runs. The combo-select after-action handler is the exception: it skips
    /// the base call when it has reverted a value.
    /// </summary>
    public class CALLAZA_FDINV : CALLAZA_Form
    {
        #region Variables

        /// <summary>
        /// Add-on handle kept from the constructor; the CALLAZA_p_AddOn and CALLAZA_p_Bussiness
        /// properties read through it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Data supply for the matrix lines. CALLAZA_m_MatrixNaplnenie creates it on every load and
        /// disposes of it in its finally block, so it is not kept between loads.
        /// </summary>
        private CALLAZA_DataSupply callaza_i_dsMINVR;

        /// <summary>
        /// Wrapper for the lines matrix, bound in CALLAZA_m_LoadForm. Every cell read and write in
        /// this class goes through it, so it must be set before any click, combo or list event uses
        /// it.
        /// </summary>
        private CALLAZA_Matrix callaza_i_clsMatrix;
        /// <summary>
        /// Shared scratch string. ExecSQLCommand writes its error text here through an out
        /// parameter, and the summary messages are built in it, so its value is only meaningful
        /// right after it is set.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Value that the next click on the Col8 title writes to all eligible rows. It starts as
        /// "x", so the first title click marks every row, and it then flips between "x" and "". A
        /// click on a single Col8 cell sets it to "", so the next title click clears the rows.
        /// </summary>
        private string callaza_i_sZnakStlpecX = "x";
        /// <summary>
        /// UID of the lines matrix. It is the key into CALLAZA_p_Matrixes and also the ItemUID that
        /// the click handler compares against.
        /// </summary>
        private const string callaza_i_sMatrix = "CALLAZA_MINVR";

        /// <summary>
        /// Table names used both in record update and insert calls and in the text of the error
        /// lines written to the failure file.
        /// </summary>
        private string callaza_i_sUserTableNameMINVR = "CALLAZA_MINVR";
        private string callaza_i_sUserTableNameMEM = "CALLAZA_MEM";
        private string callaza_i_sUserTableNameMPOH = "CALLAZA_MPOH";

        private string callaza_i_sINVH = "";
        /// <summary>
        /// Starts at -1 and is recalculated on every matrix load.
        /// </summary>
        private int callaza_i_iAkcieVykonanePocet = -1;

        /// <summary>
        /// Rows loaded at the start of each action run. Actions 1 and 3 accept a code only when
        /// exactly one row here has that U_CALLAZA_KUM value, or when the code is empty.
        /// </summary>
        private DataTable callaza_i_dtMUM = null;
        /// <summary>
        /// Same as the table above but for U_CALLAZA_KOZ, which actions 2 and 3 check.
        /// </summary>
        private DataTable callaza_i_dtMOZ = null;
        /// <summary>
        /// Matrix row numbers (1-based, boxed ints) edited since the last save. Every handler
        /// checks Contains before Add, so a row appears once. CALLAZA_m_Aktualizacia empties it and
        /// puts back only the rows that failed to save.
        /// </summary>
        private ArrayList callaza_i_alZmenyRows = new ArrayList();
        /// <summary>
        /// Filled once in CALLAZA_m_LoadForm. Hashtable.Add throws on a duplicate key, so that fill
        /// must run only once per form instance.
        /// </summary>
        private Hashtable callaza_i_htZmenyColumns = new Hashtable();

        /// <summary>
        /// The CALLAZA_BAKC button. The change handlers use its Enabled state as the test for "no
        /// unsaved edits yet", so CALLAZA_m_HandleButtons(2) runs only on the first edit after a
        /// load or save.
        /// </summary>
        private CALLAZA_Item callaza_i_clsBAKC;

        /// <summary>
        /// Choose-from-list attached to Col10 in CALLAZA_m_LoadForm; its events arrive with the UID
        /// "CFL_MD".
        /// </summary>
        private SAPbouiCOM.ChooseFromList callaza_i_sboCFL_MD;
        
        /// <summary>
        /// Col5 value captured in the before-action combo handler, so the after-action handler can
        /// put it back when it refuses the new choice.
        /// </summary>
        private string callaza_i_sAkciaOldValue = "";
        /// <summary>
        /// Set when the header's CALLAZA_HCI is "Y". Only then do the combo handlers refuse action
        /// codes 1, 2 and 3 for lines with an empty Col3I or Col4I.
        /// </summary>
        private bool callaza_i_bINVCiastocna = false;
        /// <summary>
        /// Set when CALLAZA_HCI is "Y" and CALLAZA_EKUM is not empty. It chooses which column the
        /// combo check reads: Col3I when true, Col4I when false.
        /// </summary>
        private bool callaza_i_bINVUmiestnenie = false;

        /// <summary>
        /// At most one of these two parent references is set, chosen by
        /// CALLAZA_m_SettingParentForms from the parent's runtime type.
        /// </summary>
        private CALLAZA_FVINVIMP callaza_i_clsFVINVIMP;
        private CALLAZA_FZINV callaza_i_clsFZINV;

        /// <summary>
        /// Report name and location handed to CALLAZA_ReportView.CALLAZA_m_ShowReport; both hold
        /// the same text.
        /// </summary>
        private string callaza_i_sNameRpt = "InventuraProtokol";
        private string callaza_i_sLocation = "InventuraProtokol";

        /// <summary>
        /// Report parameters, rebuilt from scratch on every print.
        /// </summary>
        private Hashtable callaza_i_htParams = new Hashtable();

        /// <summary>
        /// SQL texts read in the constructor from positions 1 to 8 of the XML source.
        /// CALLAZA_m_LoadForm overwrites several of them after filling their placeholders, so later
        /// code uses the filled text.
        /// </summary>
        private string callaza_i_sSelectInventura = "";
        private string callaza_i_sSelectInventuraRiadky = "";
        private string callaza_i_sUpdateMINVR = "";
        private string callaza_i_sUpdateMINVH = "";
        private string callaza_i_sSelectMUM = "";
        private string callaza_i_sSelectMOZ = "";
        private string callaza_i_sSelectPredbezneVyradenie = "";
        private string callaza_i_sSelectFormatAccount = "";
        #endregion

        #region Constructors

        /// <summary>
        /// The base constructor runs first, which supplies CALLAZA_p_ParentObject and
        /// CALLAZA_p_SqlSourceFileName. The parent is then classified and the eight SQL texts are
        /// read by position. No data is loaded here; that waits for the form load event.
        /// </summary>
        public CALLAZA_FDINV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingParentForms();
            callaza_i_sSelectInventura = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectInventuraRiadky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sUpdateMINVR = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sUpdateMINVH = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectMUM = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectMOZ = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectPredbezneVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sSelectFormatAccount = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
        }

        /// <summary>
        /// Casts the parent to one of the two known form types so its CALLAZA_p_INVH, and for
        /// CALLAZA_FZINV its matrix, can be used later.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            // With no parent, neither reference is set and the form loads without data.
            if (CALLAZA_p_ParentObject != null)
            {
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    // The parent form's full type name decides where the count number (INVH) comes
                    // from in CALLAZA_m_LoadForm. For any other parent, or none, INVH stays empty
                    // and nothing is loaded.
                    case ("CALLAZA.MAJETOK.CALLAZA_FVINVIMP"): callaza_i_clsFVINVIMP = (CALLAZA_FVINVIMP)CALLAZA_p_ParentObject; break;
                    case ("CALLAZA.MAJETOK.CALLAZA_FZINV"): callaza_i_clsFZINV = (CALLAZA_FZINV)CALLAZA_p_ParentObject; break;
                    default: break;
                }
            }
        }

        #endregion  Constructors

        #region Properties

        /// <summary>
        /// Add-on passed to the constructor.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Business helper reached through the add-on. It is used for SQL texts, queries, stored
        /// procedures and localized message buttons.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        #endregion

        #region System_Event_Handlers

        /// <summary>
        /// The form's own load runs before the base load handler, so the matrix is filled by the
        /// time the base logic runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        #endregion

        #region Application_Event_Handlers

        /// <summary>
        /// Button presses, handled after the press action. The value returned by
        /// CALLAZA_m_VykonatAkcie is not used here.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case ("CALLAZA_BAKC"):
                    CALLAZA_m_VykonatAkcie();
                    break;
                case ("CALLAZA_BAKT"):
                    // Buttons go back to the loaded state only when every changed row saved. After
                    // any failure they stay in the edited state, so actions and printing remain
                    // disabled until a later save succeeds.
                    if (!CALLAZA_m_Aktualizacia()) { break; }
                    CALLAZA_m_HandleButtons(1);
                    break;
                case ("CALLAZA_BTP"):
                    CALLAZA_m_TlacProtokolu();
                    break;
	            default: break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Clicks on the Col8 column toggle the "x" mark. Row 0 is the column title and toggles all
        /// rows; rows already done (Col6 = "Y") ignore single clicks.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case (callaza_i_sMatrix):
                    if (pVal.ColUID == "Col8" && pVal.Row > 0)
                    {
                        if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col6", pVal.Row) != "Y")
                        {
                            // After any single-row toggle, the next title click writes "" to all
                            // rows, which clears them.
                            callaza_i_sZnakStlpecX = "";
                            if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col8", pVal.Row) != "x")
                            {
                                callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col8", pVal.Row, "x");
                            }
                            else
                            {
                                callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col8", pVal.Row, "");
                            }
                        }
                    }
                    else if (pVal.ColUID == "Col8" && pVal.Row == 0)
                    {
                        CALLAZA_m_OznacenieVsetkychKariet();
                    }
                    break;
	            default: break;
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs before a Col5 choice is applied. For partial counts whose check column is empty, it
        /// stores the current action code so the after-action handler can restore it. In every
        /// other case the stored value is "".
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            callaza_i_sAkciaOldValue = "";
            if (pVal.ItemChanged && pVal.ColUID == "Col5" && callaza_i_bINVCiastocna)
            {
                // Col3I is checked when the header has a CALLAZA_EKUM value and Col4I otherwise,
                // matching the flags set in CALLAZA_m_LoadForm.
                string sQuantityUI = callaza_i_bINVUmiestnenie ? ("Col3I") : ("Col4I");
                if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue(sQuantityUI, pVal.Row) == "")
                {
                    callaza_i_sAkciaOldValue = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col5", pVal.Row);
                }
            }
            if (BubbleEvent)
            {
                base.CALLAZA_m_COMBO_SELECT_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// After a combo choice, actions 1, 2 and 3 are refused on partial-count lines whose check
        /// column is empty. The value captured before the change is written back, and the base
        /// handler and change tracking are skipped. Other choices are tracked as edits.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            if (pVal.ItemChanged && pVal.ColUID == "Col5" && callaza_i_bINVCiastocna)
            {
                string sQuantityUI = callaza_i_bINVUmiestnenie ? ("Col3I") : ("Col4I");
                if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue(sQuantityUI, pVal.Row) == "")
                {
                    string sAkceValue = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col5", pVal.Row);
                    // For example, with CALLAZA_HCI = "Y", CALLAZA_EKUM empty and Col4I blank,
                    // choosing "2" puts the old code back and sets BubbleEvent to false.
                    if (sAkceValue == "1" || sAkceValue == "2" || sAkceValue == "3")
                    {
                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col5", pVal.Row, callaza_i_sAkciaOldValue);
                        BubbleEvent = false;
                    }
                }
            }
            if (BubbleEvent)
            {
                // A change in a tracked column adds the row to the change list once. The buttons
                // switch only if CALLAZA_BAKC is still enabled, which is true only for the first
                // edit since the last load or save.
                if (pVal.ItemChanged && callaza_i_htZmenyColumns.ContainsKey(pVal.ColUID) && !callaza_i_alZmenyRows.Contains(pVal.Row))
                {
                    callaza_i_alZmenyRows.Add(pVal.Row);
                    if (callaza_i_clsBAKC.CALLAZA_p_SboItem.Enabled)
                    {
                        CALLAZA_m_HandleButtons(2);
                    }
                }

                // Choosing action 5 clears Col9 and Col10 on that row. Both are tracked columns,
                // so the cleared values are saved with the next save.
                if (pVal.ColUID == "Col5" && callaza_i_clsMatrix.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row) == "5")
                {
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col9", pVal.Row, "");
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col10", pVal.Row, "");
                }
                base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        }

        /// <summary>
        /// Typed edits in a tracked column are registered the same way as combo changes: once per
        /// row, with the buttons switched on the first edit.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemChanged && callaza_i_htZmenyColumns.ContainsKey(pVal.ColUID) && !callaza_i_alZmenyRows.Contains(pVal.Row))
            {
                callaza_i_alZmenyRows.Add(pVal.Row);
                if (callaza_i_clsBAKC.CALLAZA_p_SboItem.Enabled)
                {
                    CALLAZA_m_HandleButtons(2);
                }
            }
            base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Handles the account list on Col10. The first selected AcctCode is written to Col101, and
        /// the display text from SQL text 8 is written to the clicked cell. The row counts as
        /// changed, so the next save writes it.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvento = (IChooseFromListEvent)pVal;
            SAPbouiCOM.DataTable oDataTable = oCFLEvento.SelectedObjects;
            string sCFL_ChooseFromListUID = oCFLEvento.ChooseFromListUID;

            string sAcctCode = "";
            string sAcctName = "";

            if (oDataTable != null)
            {
                try
                {
                    switch (sCFL_ChooseFromListUID)
                    {
                        case ("CFL_MD"):
                            // Row 0 is the column title, so only real line rows take a value.
                            if (pVal.Row > 0)
                            {
                                sAcctCode = oDataTable.GetValue("AcctCode", 0).ToString();
                                // The code is escaped before it is put into the query. The first
                                // value the query returns becomes the text shown in the cell.
                                sAcctName = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectFormatAccount.Replace("callaza_parameter", CALLAZA_m_SqlEscape(sAcctCode)));
                                // Nothing is written when the selection gave no code or the same
                                // code is already in Col101, so picking the same account again
                                // does not mark the row as changed.
                                if (sAcctCode != "" && callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col101", pVal.Row) != sAcctCode)
                                {
                                    try
                                    {
                                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col101", pVal.Row, sAcctCode);
                                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue(pVal.ColUID, pVal.Row, sAcctName);
                                        if (!callaza_i_alZmenyRows.Contains(pVal.Row))
                                        {
                                            callaza_i_alZmenyRows.Add(pVal.Row);
                                            if (callaza_i_clsBAKC.CALLAZA_p_SboItem.Enabled)
                                            {
                                                CALLAZA_m_HandleButtons(2);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        // The form is updated in the finally block, so cells
                                        // already written are shown even if a later step throws.
                                        CALLAZA_p_SboForm.Update();
                                    }
                                }
                            }
                            break;
                        default: break;
                    }
                }
                catch (Exception e)
                {
                    // Errors from the list handling are shown in a message box, and the base
                    // handler still runs afterwards.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(e.Message, 1, "", "", "");
                }
            }
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Form_Load_Methods

        /// <summary>
        /// Loads the header and its lines. It binds the matrix and button wrappers, puts the
        /// buttons in the loaded state, and registers the tracked columns. It then reads the header
        /// by INVH, which must give exactly one row; shows or hides the CALLAZA_HCI fields;
        /// attaches the account list; fills the matrix; and fills the update-SQL placeholders that
        /// do not vary by line.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // Set only when an exception is caught. In that case the form is not refreshed in the
            // finally block.
            bool bBubbleEvent = false;
            try
            {
                // These wrappers must be bound before any event handler runs, because the click,
                // combo and list handlers read them without checking for null.
                callaza_i_clsMatrix = CALLAZA_p_Matrixes[callaza_i_sMatrix];
                callaza_i_clsBAKC = CALLAZA_p_Items["CALLAZA_BAKC"];

                CALLAZA_m_HandleButtons(1);

                // The keys are matrix columns and the values are the CALLAZA_MINVR fields they are
                // saved to. Only changes in these columns mark a row as changed.
                callaza_i_htZmenyColumns.Add("Col5", "U_CALLAZA_AKC");
                callaza_i_htZmenyColumns.Add("Col9", "U_CALLAZA_SVM");
                callaza_i_htZmenyColumns.Add("Col10", "U_CALLAZA_MD");

                // CALLAZA_FVINVIMP takes precedence if both were set, but
                // CALLAZA_m_SettingParentForms sets only one.
                if (callaza_i_clsFVINVIMP != null)
                {
                    callaza_i_sINVH = callaza_i_clsFVINVIMP.CALLAZA_p_INVH;
                }
                else if (callaza_i_clsFZINV != null)
                {
                    callaza_i_sINVH = callaza_i_clsFZINV.CALLAZA_p_INVH;
                }

                // An empty number skips everything below, so the matrix stays empty and Col10 gets
                // no choose-from-list.
                if (callaza_i_sINVH != "")
                {
                    // The placeholder is replaced in the stored field itself, so the field keeps
                    // the filled query.
                    callaza_i_sSelectInventura = callaza_i_sSelectInventura.Replace("callaza_parameter", CALLAZA_m_SqlEscape(callaza_i_sINVH));
                    DataTable dtInventura = null;

                    dtInventura = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectInventura);
                    // Any count other than exactly one row, including zero, takes the else branch:
                    // it shows message _01 and closes the form.
                    if (dtInventura.Rows.Count == 1)
                    {
                        CALLAZA_p_Items["CALLAZA_EDATUM"].CALLAZA_p_ValueConverted = dtInventura.Rows[0]["CALLAZA_EDATUM"].ToString();
                        CALLAZA_p_Items["CALLAZA_EKOD"].CALLAZA_p_Value = dtInventura.Rows[0]["CALLAZA_EKOD"].ToString();
                        CALLAZA_p_Items["CALLAZA_ENAZOV"].CALLAZA_p_Value = dtInventura.Rows[0]["CALLAZA_ENAZOV"].ToString();
                        CALLAZA_p_Items["CALLAZA_HCI"].CALLAZA_p_Value = dtInventura.Rows[0]["CALLAZA_HCI"].ToString();

                        // Only a header with CALLAZA_HCI = "Y" shows the CALLAZA_EKUM and
                        // CALLAZA_EKOZ values and turns on the partial-count checks. Otherwise the
                        // four related fields are hidden.
                        if (CALLAZA_p_Items["CALLAZA_HCI"].CALLAZA_p_Value == "Y")
                        {
                            CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value = dtInventura.Rows[0]["CALLAZA_EKUM"].ToString();
                            CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_Value = dtInventura.Rows[0]["CALLAZA_EKOZ"].ToString();
                            callaza_i_bINVCiastocna = true;

                            if (dtInventura.Rows[0]["CALLAZA_EKUM"].ToString() != "")
                            {
                                callaza_i_bINVUmiestnenie = true;
                            }
                        }
                        else
                        {
                            CALLAZA_p_Items["CALLAZA_LKUM"].CALLAZA_p_SboItem.Visible = false;
                            CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_SboItem.Visible = false;
                            CALLAZA_p_Items["CALLAZA_LKOZ"].CALLAZA_p_SboItem.Visible = false;
                            CALLAZA_p_Items["CALLAZA_EKOZ"].CALLAZA_p_SboItem.Visible = false;
                        }

                        // Attaches "CFL_MD" to Col10, returning AcctCode with the condition
                        // Postable = "Y". The list event handler matches on this UID.
                        callaza_i_sboCFL_MD = CALLAZA_m_SetCFL_Column(CALLAZA_p_SboForm, callaza_i_sMatrix, "Col10", "CFL_MD", "1", "AcctCode", SAPbouiCOM.BoConditionOperation.co_EQUAL, "Postable", "Y");
                    }
                    else
                    {
                        callaza_i_sINVH = "";
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01"), 1, "", "", "");
                        CALLAZA_p_SboForm.Close();
                    }

                    // Filled in place, so each reload from CALLAZA_m_VykonatAkcie reuses the same
                    // line query.
                    callaza_i_sSelectInventuraRiadky = callaza_i_sSelectInventuraRiadky.Replace("callaza_parameter", CALLAZA_m_SqlEscape(callaza_i_sINVH));
                    CALLAZA_m_MatrixNaplnenie();

                    // The header update gets INVH and the user signature now. callaza_parameter2
                    // is left open for the status that CALLAZA_m_VykonatAkcie chooses after each
                    // run.
                    callaza_i_sUpdateMINVH = callaza_i_sUpdateMINVH.Replace("callaza_parameter1", CALLAZA_m_SqlEscape(callaza_i_sINVH));
                    callaza_i_sUpdateMINVH = callaza_i_sUpdateMINVH.Replace("callaza_parameter3", CALLAZA_p_SboCompany.UserSignature.ToString());
                    // The line update gets the user signature now. callaza_parameter1 stays open
                    // and is replaced with each line's ColID on a copy of this text.
                    callaza_i_sUpdateMINVR = callaza_i_sUpdateMINVR.Replace("callaza_parameter2", CALLAZA_p_SboCompany.UserSignature.ToString());

                    // Adds an empty entry to Col9's list of valid values, so "" is one of its
                    // choices; action 5 writes "" into Col9.
                    callaza_i_clsMatrix.CALLAZA_p_SboMatrix.Columns.Item("Col9").ValidValues.Add("", "");
                }
            }
            catch (Exception e)
            {
                bBubbleEvent = true;
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + e.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                if (!bBubbleEvent)
                {
                    CALLAZA_p_SboForm.Refresh();
                }
            }
        }

        #endregion

        #region Custom_Methods

        /// <summary>
        /// Doubles each single quote for use inside an SQL string literal, and turns null into "".
        /// For example, A'B becomes A''B.
        /// </summary>
        private string CALLAZA_m_SqlEscape(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? "" : callaza_a_sValue.Replace("'", "''");
        }

        //Inventura strln
        private void CALLAZA_m_MatrixNaplnenie()
        {
            try
            {
                // The matrix is cleared before the freeze, then filled from a new data supply.
                callaza_i_clsMatrix.CALLAZA_m_Clear();
                CALLAZA_p_SboForm.Freeze(true);

                callaza_i_dsMINVR = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectInventuraRiadky);
                callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_dsMINVR);

                CommonSetting oCommonSetting = callaza_i_clsMatrix.CALLAZA_p_SboMatrix.CommonSetting;
                DataTable dtSelectedRecords = this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();

                if (dtSelectedRecords != null)
                {
                    // This count of finished lines (Col6 = "Y") is kept in a field because
                    // CALLAZA_m_VykonatAkcie reads it after reloading to decide whether the whole
                    // count is complete. It stays -1 when the matrix gives no records, and -1
                    // never equals a row count.
                    callaza_i_iAkcieVykonanePocet = dtSelectedRecords.Select("Col6='Y'").GetLength(0);

                    // Col0 holds the matrix row number used to address each row. A Col12 = "N" row
                    // that is not done keeps its "x", because the row is read-only and the title
                    // toggle skips it.
                    foreach (DataRow dataRow in dtSelectedRecords.Select("Col6='Y' OR Col12='N'"))
                    {
                        oCommonSetting.SetRowEditable(Convert.ToInt32(dataRow["Col0"]), false);
                        if (dataRow["Col6"].ToString() != "Y" && dataRow["Col12"].ToString() == "N")
                        {
                            callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col8", Convert.ToInt32(dataRow["Col0"].ToString()), "x");
                        }
                    }
                }

                // Pushes the cell changes to the screen before the form is unfrozen.
                callaza_i_clsMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_MatrixNaplnenie :: " + e.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Rolls back any transaction left open on the company connection, so a reload
                // never leaves one pending.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                if (callaza_i_dsMINVR != null) { callaza_i_dsMINVR.Dispose(); }
            }
        }

        /// <summary>
        /// Writes the current title value to Col8 of every row that is not done and does not have
        /// Col12 = "N", then flips the value. For example, starting from "x", the first call marks
        /// all eligible rows and sets the value to "", and the second call clears them.
        /// </summary>
        private void CALLAZA_m_OznacenieVsetkychKariet()
        {
            try
            {
                CALLAZA_p_SboForm.Freeze(true);

                // The value is saved before the flip, so the rows get the old value and the field
                // holds the one for the next click.
                string sZnakUlozenie = callaza_i_sZnakStlpecX;
                callaza_i_sZnakStlpecX = callaza_i_sZnakStlpecX == "" ? "x" : "";
                DataTable dtSelectedRecords = this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();

                if (dtSelectedRecords != null)
                {
                    foreach (DataRow dataRow in dtSelectedRecords.Rows)
                    {
                        if (dataRow["Col6"].ToString() != "Y" && dataRow["Col12"].ToString() != "N")
                        {
                            callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col8", Convert.ToInt32(dataRow["Col0"].ToString()), sZnakUlozenie);
                        }
                    }
                }

                callaza_i_clsMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Runs the chosen action for each marked line that is not done yet. Each line gets its own
        /// transaction, which commits only when every step for that line succeeds. Failures are
        /// collected as pairs of record text and message. It returns true when it reaches the end
        /// and false after an exception; its caller does not use the value.
        /// </summary>
        private bool CALLAZA_m_VykonatAkcie()
        {
            bool bBubbleEvent = false;
            try
            {
                string sRowCode = string.Empty;
                string sMajetokO = string.Empty;
                string sRowIDMINVR = string.Empty;
                string sAkcia = string.Empty;
                string sSVM = string.Empty;
                string sMD = string.Empty;
                string sDatePoh = string.Empty;

                CALLAZA_RecordResult oRecordResult = null;

                System.Collections.ArrayList alNeaktualizovaneErrRecord = new System.Collections.ArrayList();
                System.Collections.ArrayList alNeaktualizovaneErrMessage = new System.Collections.ArrayList();

                int iRowsAkceVykonane = 0;
                int iRowsAkce = 0;
                string sRecordInfo = "";
                string sColumnsInfo = "";

                CALLAZA_ResultSP oResultSP = null;
                ArrayList alParams = new ArrayList();

                // Both lookup tables are read fresh on every run, so code checks see the current
                // data.
                callaza_i_dtMUM = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectMUM);
                callaza_i_dtMOZ = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectMOZ);

                string sSelect = "";
                DataTable dtMUM_MOZ_MD = null;
                string sMindex = "";
                string sMcolumn = "";

                // The base class shares this value list with the record calls. It is cleared so
                // that values left by earlier work do not reach the first update.
                base.CALLAZA_p_AdditiveValues.Clear();

                #region long time process
                CALLAZA_p_SboApplication.SetStatusBarMessage(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_05"), BoMessageTime.bmt_Short, false);
                #endregion

                // Matrix rows are 1-based. Only rows marked "x" that are not done are handled, and
                // each of them increases iRowsAkce whatever action it has.
                for (int i = 1; i <= callaza_i_clsMatrix.CALLAZA_m_RowsCount(); i++)
                {
                    if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col8", i) == "x" && callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col6", i) != "Y")
                    {
                        // ColEM is the CALLAZA_MEM record key, ColID the CALLAZA_MINVR line key,
                        // and Col1 is used only in the error text.
                        sRowCode = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColEM", i); //CODE
                        sMajetokO = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", i); //COL1
                        sRowIDMINVR = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColID", i); //ID
                        sAkcia = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col5", i); //COL5

                        // Action codes: "1" writes Col3I to U_CALLAZA_KUM, "2" writes Col4I to
                        // U_CALLAZA_KOZ, "3" writes both, and "4" first inserts a CALLAZA_MPOH
                        // record. Any other value, including "" and "5", only stamps the action,
                        // date and line on the CALLAZA_MEM record.
                        switch (sAkcia)
                        {
                            case "1":
                                iRowsAkce++;
                                sMD = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col3I", i); //Umiestnenie INV-F
                                // The code passes when exactly one location row has it, or when it
                                // is empty, in which case "" is written to U_CALLAZA_KUM. For a
                                // code with no match, no transaction starts and error _03 is
                                // recorded.
                                if (callaza_i_dtMUM.Select("U_CALLAZA_KUM='" + sMD + "'").GetLength(0) == 1 || sMD == "")
                                {
                                    // From here to the commit, the stored procedure, the record
                                    // update and the SQL update run inside one transaction. Any
                                    // failure leaves it open for the rollback after this block.
                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();

                                    // Procedure arguments: the record key parsed as an integer,
                                    // "1", "", and the user signature joined with two field names.
                                    // For example, user 7 gives
                                    // "7,U_CALLAZA_POH,U_CALLAZA_PPRIZN".
                                    alParams.Clear();
                                    alParams.Add(CALLAZA_m_ParseInt(sRowCode));
                                    alParams.Add("1");
                                    alParams.Add("");
                                    alParams.Add(CALLAZA_p_SboCompany.UserSignature + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");
                                    // The procedure name is "sp_" followed by the add-on's
                                    // namespace prefix, its code and "_Archivacia".
                                    oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", alParams);
                                    if (!oResultSP.CALLAZA_p_IsError)
                                    {
                                        // Values are queued in the shared list and written in one
                                        // record update of CALLAZA_MEM.
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KUM", callaza_i_sUserTableNameMEM, "U_CALLAZA_KUM", sMD);
                                        // When the add-on setting CALLAZA_p_PreviazaneUaS is on,
                                        // the five KST values of the chosen location are also
                                        // copied to the asset. With an empty location the Select
                                        // finds no row, so nothing is copied.
                                        if (CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                                        {
                                            foreach (DataRow dataRow in callaza_i_dtMUM.Select("U_CALLAZA_KUM='" + sMD + "'"))
                                            {
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST", dataRow["U_CALLAZA_KST"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST2", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST2", dataRow["U_CALLAZA_KST2"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST3", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST3", dataRow["U_CALLAZA_KST3"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST4", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST4", dataRow["U_CALLAZA_KST4"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST5", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST5", dataRow["U_CALLAZA_KST5"].ToString());

                                            }
                                        }
                                        // Every action stamps the record with the action code, the
                                        // current date converted to the separated SQL form, and
                                        // the CALLAZA_MINVR line ID.
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKC", sAkcia);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKCD", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKCD", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(DateTime.Now)));
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_INVR", callaza_i_sUserTableNameMEM, "U_CALLAZA_INVR", sRowIDMINVR);

                                        // Updates the CALLAZA_MEM record whose key is the ColEM
                                        // value, using the queued values.
                                        oRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameMEM, sRowCode, null, base.CALLAZA_p_AdditiveValues);

                                        if (!oRecordResult.CALLAZA_p_IsError)
                                        {
                                            // The list is cleared only after success. On failure
                                            // it is kept, so the error text below can list the
                                            // fields that were sent.
                                            base.CALLAZA_p_AdditiveValues.Clear();

                                            // A copy of the line-update SQL gets this line's
                                            // escaped ID. The stored text keeps its placeholder
                                            // for the next line.
                                            if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sUpdateMINVR.Replace("callaza_parameter1", CALLAZA_m_SqlEscape(sRowIDMINVR)), out callaza_i_sErrMsg))
                                            {
                                                // The line counts as done only when the commit
                                                // actually runs.
                                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                    iRowsAkceVykonane++;
                                                }
                                            }
                                            else
                                            {
                                                // Error line layout, e.g. "AKC:1
                                                // CALLAZA_MINVR:INVR=15 CALLAZA_MEM:EM=42,IC=A1",
                                                // followed by a tab and the SQL error text when
                                                // written to the file.
                                                sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                                alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                                alNeaktualizovaneErrMessage.Add(callaza_i_sErrMsg);
                                            }
                                        }
                                        else
                                        {
                                            // Starts with "," and each queued value adds
                                            // ",Field=Value", so two fields give
                                            // ",,U_CALLAZA_KUM=K1,U_CALLAZA_IAKC=1".
                                            sColumnsInfo = ",";
                                            for (int iPom = 0; iPom < base.CALLAZA_p_AdditiveValues.Count; iPom++)
                                            {
                                                sColumnsInfo += "," + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Value;
                                            }

                                            sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO + sColumnsInfo;
                                            alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                            alNeaktualizovaneErrMessage.Add(oRecordResult.CALLAZA_p_ErrorDescription);
                                        }
                                    }
                                    else
                                    {
                                        sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                        alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                        alNeaktualizovaneErrMessage.Add(oResultSP.CALLAZA_p_ErrorDescription);
                                    }

                                    // Rolls back when any step failed. After a commit the
                                    // connection is no longer in a transaction, so this does
                                    // nothing.
                                    if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                                }
                                else
                                {
                                    // The rejected code is added as " KUM:" followed by the code,
                                    // so the file shows which value failed the lookup.
                                    sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO + " KUM:" + sMD;
                                    alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                    alNeaktualizovaneErrMessage.Add(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_03"));
                                }
                                break;

                            case "2":
                                iRowsAkce++;
                                sMD = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col4I", i);
                                // Same flow as action 1, but Col4I is checked against the
                                // U_CALLAZA_KOZ rows. It writes U_CALLAZA_KOZ, copies no KST
                                // values, and reports error _04.
                                if (callaza_i_dtMOZ.Select("U_CALLAZA_KOZ='" + sMD + "'").GetLength(0) == 1 || sMD == "")
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();

                                    alParams.Clear();
                                    alParams.Add(CALLAZA_m_ParseInt(sRowCode));
                                    alParams.Add("1");
                                    alParams.Add("");
                                    alParams.Add(CALLAZA_p_SboCompany.UserSignature + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");
                                    oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", alParams);
                                    if (!oResultSP.CALLAZA_p_IsError)
                                    {
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KOZ", callaza_i_sUserTableNameMEM, "U_CALLAZA_KOZ", sMD);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKC", sAkcia);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKCD", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKCD", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(DateTime.Now)));
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_INVR", callaza_i_sUserTableNameMEM, "U_CALLAZA_INVR", sRowIDMINVR);

                                        oRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameMEM, sRowCode, null, base.CALLAZA_p_AdditiveValues);

                                        if (!oRecordResult.CALLAZA_p_IsError)
                                        {
                                            base.CALLAZA_p_AdditiveValues.Clear();

                                            if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sUpdateMINVR.Replace("callaza_parameter1", CALLAZA_m_SqlEscape(sRowIDMINVR)), out callaza_i_sErrMsg))
                                            {
                                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                    iRowsAkceVykonane++;
                                                }
                                            }
                                            else
                                            {
                                                sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                                alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                                alNeaktualizovaneErrMessage.Add(callaza_i_sErrMsg);
                                            }
                                        }
                                        else
                                        {
                                            sColumnsInfo = ",";
                                            for (int iPom = 0; iPom < base.CALLAZA_p_AdditiveValues.Count; iPom++)
                                            {
                                                sColumnsInfo += "," + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Value;
                                            }

                                            sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO + sColumnsInfo;
                                            alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                            alNeaktualizovaneErrMessage.Add(oRecordResult.CALLAZA_p_ErrorDescription);
                                        }
                                    }
                                    else
                                    {
                                        sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                        alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                        alNeaktualizovaneErrMessage.Add(oResultSP.CALLAZA_p_ErrorDescription);
                                    }

                                    if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                                }
                                else
                                {
                                    // The rejected code is added as " KOZ:" followed by the code.
                                    sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO + " KOZ:" + sMD;
                                    alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                    alNeaktualizovaneErrMessage.Add(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_04"));
                                }
                                break;

                            case "3":
                                iRowsAkce++;
                                sSVM = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col3I", i); //Umiestnenie INV-F
                                sMD = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col4I", i);
                                // Both codes must pass their own check; either one may be empty. A
                                // failure of either skips the transaction.
                                if ((callaza_i_dtMUM.Select("U_CALLAZA_KUM='" + sSVM + "'").GetLength(0) == 1 || sSVM == "") && (callaza_i_dtMOZ.Select("U_CALLAZA_KOZ='" + sMD + "'").GetLength(0) == 1 || sMD == ""))
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();

                                    alParams.Clear();
                                    alParams.Add(CALLAZA_m_ParseInt(sRowCode));
                                    alParams.Add("1");
                                    alParams.Add("");
                                    alParams.Add(CALLAZA_p_SboCompany.UserSignature + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");
                                    oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", alParams);
                                    if (!oResultSP.CALLAZA_p_IsError)
                                    {
                                        // Col3I goes to U_CALLAZA_KUM with the same optional KST
                                        // copying as action 1, and Col4I goes to U_CALLAZA_KOZ.
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KUM", callaza_i_sUserTableNameMEM, "U_CALLAZA_KUM", sSVM);
                                        if (CALLAZA_p_AddOn.CALLAZA_p_PreviazaneUaS)
                                        {
                                            foreach (DataRow dataRow in callaza_i_dtMUM.Select("U_CALLAZA_KUM='" + sSVM + "'"))
                                            {
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST", dataRow["U_CALLAZA_KST"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST2", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST2", dataRow["U_CALLAZA_KST2"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST3", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST3", dataRow["U_CALLAZA_KST3"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST4", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST4", dataRow["U_CALLAZA_KST4"].ToString());
                                                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KST5", callaza_i_sUserTableNameMEM, "U_CALLAZA_KST5", dataRow["U_CALLAZA_KST5"].ToString());
                                            }
                                        }
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_KOZ", callaza_i_sUserTableNameMEM, "U_CALLAZA_KOZ", sMD);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKC", sAkcia);
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKCD", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKCD", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(DateTime.Now)));
                                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_INVR", callaza_i_sUserTableNameMEM, "U_CALLAZA_INVR", sRowIDMINVR);

                                        oRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameMEM, sRowCode, null, base.CALLAZA_p_AdditiveValues);

                                        if (!oRecordResult.CALLAZA_p_IsError)
                                        {
                                            base.CALLAZA_p_AdditiveValues.Clear();

                                            if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sUpdateMINVR.Replace("callaza_parameter1", CALLAZA_m_SqlEscape(sRowIDMINVR)), out callaza_i_sErrMsg))
                                            {
                                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                    iRowsAkceVykonane++;
                                                }
                                            }
                                            else
                                            {
                                                sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                                alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                                alNeaktualizovaneErrMessage.Add(callaza_i_sErrMsg);
                                            }
                                        }
                                        else
                                        {
                                            sColumnsInfo = ",";
                                            for (int iPom = 0; iPom < base.CALLAZA_p_AdditiveValues.Count; iPom++)
                                            {
                                                sColumnsInfo += "," + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Value;
                                            }

                                            sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO + sColumnsInfo;
                                            alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                            alNeaktualizovaneErrMessage.Add(oRecordResult.CALLAZA_p_ErrorDescription);
                                        }
                                    }
                                    else
                                    {
                                        sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                        alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                        alNeaktualizovaneErrMessage.Add(oResultSP.CALLAZA_p_ErrorDescription);
                                    }

                                    if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                                }
                                else
                                {
                                    // Builds an error that names each code with no match. For
                                    // example, with both codes unknown, the text ends with "
                                    // KUM:A,KOZ:B" and the messages _03 and _04 are joined by a
                                    // space.
                                    sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                    callaza_i_sErrMsg = "";
                                    if (callaza_i_dtMUM.Select("U_CALLAZA_KUM='" + sSVM + "'").GetLength(0) == 0)
                                    {
                                        sRecordInfo += " KUM:" + sSVM;
                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_03");
                                    }
                                    if (callaza_i_dtMOZ.Select("U_CALLAZA_KOZ='" + sMD + "'").GetLength(0) == 0)
                                    {
                                        sRecordInfo += (callaza_i_sErrMsg != "" ? "," : " ") + "KOZ:" + sMD;
                                        callaza_i_sErrMsg += (callaza_i_sErrMsg != "" ? " " : "") + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_04");
                                    }
                                    alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                    alNeaktualizovaneErrMessage.Add(callaza_i_sErrMsg);
                                }
                                break;

                            // Col9 and Col10 are read only for the error text. The data to copy
                            // comes from SQL text 7, filtered by this line's ID, which must return
                            // exactly one row.
                            case "4":
                                iRowsAkce++;
                                sSVM = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col9", i);//Svm
                                sMD = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col10", i);//Mdi
                                sSelect = callaza_i_sSelectPredbezneVyradenie.Replace("callaza_parameter", CALLAZA_m_SqlEscape(sRowIDMINVR));
                                dtMUM_MOZ_MD = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(sSelect);
                                if (dtMUM_MOZ_MD.Rows.Count == 1)
                                {
                                    // pridavanie do tabulky CALLAZA_MPOH
                                    CALLAZA_p_SboCompany.StartTransaction();

                                    base.CALLAZA_p_AdditiveValues.Clear();
                                    // Every column of that row is copied into CALLAZA_MPOH under
                                    // the same name. Only U_CALLAZA_DPOH is converted to the
                                    // separated date format.
                                    foreach (DataColumn COLUMN in dtMUM_MOZ_MD.Columns)
                                    {
                                        sMcolumn = COLUMN.ColumnName;
                                        sMindex = dtMUM_MOZ_MD.Rows[0][sMcolumn].ToString();
                                        if (sMcolumn != "U_CALLAZA_DPOH") { base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(sMcolumn, callaza_i_sUserTableNameMPOH, sMcolumn, sMindex); }
                                        else { base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(sMcolumn, callaza_i_sUserTableNameMPOH, sMcolumn, CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(sMindex)); }
                                    }

                                    // Inserts the copied row into CALLAZA_MPOH, passing sDatePoh
                                    // by reference. Only after this succeeds do the procedure and
                                    // the CALLAZA_MEM stamp run.
                                    oRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableNameMPOH, ref sDatePoh, null, base.CALLAZA_p_AdditiveValues);
                                    if (!oRecordResult.CALLAZA_p_IsError)
                                    {
                                        alParams.Clear();
                                        alParams.Add(CALLAZA_m_ParseInt(sRowCode));
                                        alParams.Add("1");
                                        alParams.Add("");
                                        alParams.Add(CALLAZA_p_SboCompany.UserSignature + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");
                                        oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", alParams);

                                        if (!oResultSP.CALLAZA_p_IsError)
                                        {
                                            // The CALLAZA_MPOH values are cleared so that the
                                            // CALLAZA_MEM update gets only the three stamp fields.
                                            base.CALLAZA_p_AdditiveValues.Clear();

                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKC", sAkcia);
                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKCD", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKCD", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(DateTime.Now)));
                                            base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_INVR", callaza_i_sUserTableNameMEM, "U_CALLAZA_INVR", sRowIDMINVR);

                                            oRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameMEM, sRowCode, null, base.CALLAZA_p_AdditiveValues);

                                            if (!oRecordResult.CALLAZA_p_IsError)
                                            {
                                                base.CALLAZA_p_AdditiveValues.Clear();

                                                if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sUpdateMINVR.Replace("callaza_parameter1", CALLAZA_m_SqlEscape(sRowIDMINVR)), out callaza_i_sErrMsg))
                                                {
                                                    if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                                    {
                                                        CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                        iRowsAkceVykonane++;
                                                    }
                                                }
                                                else
                                                {
                                                    sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                                    alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                                    alNeaktualizovaneErrMessage.Add(callaza_i_sErrMsg);
                                                }
                                            }
                                            else
                                            {
                                                sColumnsInfo = ",";
                                                for (int iPom = 0; iPom < base.CALLAZA_p_AdditiveValues.Count; iPom++)
                                                {
                                                    sColumnsInfo += "," + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Value;
                                                }

                                                sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO + sColumnsInfo;
                                                alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                                alNeaktualizovaneErrMessage.Add(oRecordResult.CALLAZA_p_ErrorDescription);
                                            }
                                        }
                                        else
                                        {
                                            sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                            alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                            alNeaktualizovaneErrMessage.Add(oResultSP.CALLAZA_p_ErrorDescription);
                                        }
                                    }
                                    else
                                    {
                                        // An insert failure records the SVM and MD values and a
                                        // message that starts with the CALLAZA_MPOH table name,
                                        // then text _08, then the record error.
                                        sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO + " SVM:" + sSVM + ",MD:" + sMD;

                                        callaza_i_sErrMsg = callaza_i_sUserTableNameMPOH + ":" + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_08");
                                        alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                        alNeaktualizovaneErrMessage.Add(callaza_i_sErrMsg + " " + oRecordResult.CALLAZA_p_ErrorDescription);
                                    }
                                }
                                else
                                {
                                    // When the query gave zero rows or more than one, no
                                    // transaction starts and text _07 is recorded.
                                    sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO + " SVM:" + sSVM + ",MD:" + sMD;

                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_07");
                                    alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                    alNeaktualizovaneErrMessage.Add(callaza_i_sErrMsg);
                                }

                                // A single rollback check serves every outcome of action 4,
                                // whether the transaction committed, failed or never started.
                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                                break;

                            // Any other action code: no code lookup, just the procedure, the stamp
                            // update and the SQL line update in one transaction.
                            default:
                                iRowsAkce++;
                                CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();

                                alParams.Clear();
                                alParams.Add(CALLAZA_m_ParseInt(sRowCode));
                                alParams.Add("1");
                                alParams.Add("");
                                alParams.Add(CALLAZA_p_SboCompany.UserSignature + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");
                                oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", alParams);
                                if (!oResultSP.CALLAZA_p_IsError)
                                {
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKC", sAkcia);
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKCD", callaza_i_sUserTableNameMEM, "U_CALLAZA_IAKCD", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSql(DateTime.Now)));
                                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_INVR", callaza_i_sUserTableNameMEM, "U_CALLAZA_INVR", sRowIDMINVR);

                                    oRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameMEM, sRowCode, null, base.CALLAZA_p_AdditiveValues);

                                    if (!oRecordResult.CALLAZA_p_IsError)
                                    {
                                        if (CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sUpdateMINVR.Replace("callaza_parameter1", CALLAZA_m_SqlEscape(sRowIDMINVR)), out callaza_i_sErrMsg))
                                        {
                                            if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction)
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                iRowsAkceVykonane++;
                                            }
                                        }
                                        else
                                        {
                                            sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                            alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                            alNeaktualizovaneErrMessage.Add(callaza_i_sErrMsg);
                                        }
                                    }
                                    else
                                    {
                                        sColumnsInfo = ",";
                                        for (int iPom = 0; iPom < base.CALLAZA_p_AdditiveValues.Count; iPom++)
                                        {
                                            sColumnsInfo += "," + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Value;
                                        }

                                        sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO + sColumnsInfo;
                                        alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                        alNeaktualizovaneErrMessage.Add(oRecordResult.CALLAZA_p_ErrorDescription);
                                    }
                                }
                                else
                                {
                                    sRecordInfo = "AKC:" + sAkcia + " " + callaza_i_sUserTableNameMINVR + ":INVR=" + sRowIDMINVR + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                                    alNeaktualizovaneErrRecord.Add(sRecordInfo);
                                    alNeaktualizovaneErrMessage.Add(oResultSP.CALLAZA_p_ErrorDescription);
                                }

                                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                                break;
                        }

                        // Cleared after every line, so values kept for an error text never carry
                        // over into the next line's update.
                        base.CALLAZA_p_AdditiveValues.Clear();
                    }
                }

                // The reload and the header status happen only when at least one line committed.
                // If every line failed, the matrix and the header are left as they were.
                if (iRowsAkceVykonane > 0)
                {
                    #region long time process
                    CALLAZA_p_SboApplication.SetStatusBarMessage(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_06"), BoMessageTime.bmt_Short, false);
                    #endregion

                    CALLAZA_m_MatrixNaplnenie();
                    // The line counter callaza_i_iAkcieVykonanePocet is refreshed by the reload
                    // just above, so this compares the rows already done after this run with all
                    // rows. For example, with 12 rows of which 12 now have Col6 = "Y" the header
                    // gets "Y"; with 11 of 12 it gets "X". The reload must stay before this line
                    // or the stale count from the last load is used.
                    string sUkoncitINVH = callaza_i_iAkcieVykonanePocet == callaza_i_clsMatrix.CALLAZA_m_RowsCount() ? "Y" : "X";

                    // The header update is only attempted when at least one line was committed in
                    // this run. When it succeeds and the form was opened from CALLAZA_FZINV, the
                    // same status is also written into that parent's matrix row so both forms show
                    // the same value.
                    if (!CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_i_sUpdateMINVH.Replace("callaza_parameter2", sUkoncitINVH), out callaza_i_sErrMsg))
                    {
                        CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_VykonatAkcie :: " + callaza_i_sErrMsg, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                    }
                    else if (callaza_i_clsFZINV != null)
                    {
                        callaza_i_clsFZINV.CALLAZA_p_Matrix.CALLAZA_m_SetCellValue("Col4", callaza_i_clsFZINV.CALLAZA_p_MatrixRow, sUkoncitINVH);
                    }
                }

                // Summary text _01 gets the number of marked lines tried, the number committed and
                // the number of failures. For example, 5 tried with 3 committed gives 5, 3 and 2.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_01");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", iRowsAkce.ToString());
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", iRowsAkceVykonane.ToString());
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par3%", alNeaktualizovaneErrRecord.Count.ToString());
                this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                // Failures go to a text file. Answering with the first button (the value 1) opens
                // it in Notepad, and any error from starting Notepad is ignored.
                if (alNeaktualizovaneErrRecord.Count > 0)
                {
                    string sOutputFile = String.Empty;
                    this.CALLAZA_m_ZapisDoSuboruNeaktualizovane(out sOutputFile, alNeaktualizovaneErrRecord, alNeaktualizovaneErrMessage);

                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VykonatAkcie_02");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sOutputFile);

                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1)
                    {
                        try
                        {
                            Process.Start("notepad.exe", "\"" + sOutputFile + "\"");
                        }
                        catch { }
                    }
                }

                // Reached only when the whole run finished without an exception.
                bBubbleEvent = true;
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_VykonatAkcie :: " + e.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                // Rolls back a transaction left open by an exception in the middle of a line, then
                // clears the status bar message.
                if (CALLAZA_p_AddOn.CALLAZA_p_SboCompany.InTransaction) { CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
                #region long time process exit
                CALLAZA_p_SboApplication.SetStatusBarMessage("", BoMessageTime.bmt_Short, false);
                #endregion
            }
            return bBubbleEvent;
        }

        /// <summary>
        /// Writes one line per failure: the record text, a tab, then the message at the same index.
        /// The two lists must have the same length and order. The path is built from the reports
        /// directory and the form name with a "txt" extension, and an existing file is overwritten.
        /// </summary>
        private void CALLAZA_m_ZapisDoSuboruNeaktualizovane(out string callaza_a_sOutputFile, ArrayList callaza_a_alNeaktualizovane, ArrayList callaza_a_alNeaktualizovaneErrMessage)
        {
            StreamWriter swFile = null;

            callaza_a_sOutputFile = String.Empty;

            try
            {
                callaza_a_sOutputFile = this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + this.CALLAZA_p_FormName;
                callaza_a_sOutputFile = this.CALLAZA_p_Bussiness.CALLAZA_m_SetPath(callaza_a_sOutputFile, "txt");

                swFile = new StreamWriter(callaza_a_sOutputFile, false);

                string sLine;
                for (int i = 0; i < callaza_a_alNeaktualizovane.Count; i++)
                {
                    sLine = callaza_a_alNeaktualizovane[i].ToString() + "\t" + callaza_a_alNeaktualizovaneErrMessage[i].ToString();
                    swFile.WriteLine(sLine);
                }
            }
            catch (Exception e)
            {
                // Any error is rethrown with the method name added; the writer is still closed in
                // the finally block.
                throw new Exception("CALLAZA_m_ZapisDoSuboruNeaktualizovane :: " + e.Message);
            }
            finally
            {
                if (swFile != null) { swFile.Close(); }
            }
        }

        /// <summary>
        /// Two button states. Type 1 (loaded or saved) turns off CALLAZA_BAKT and turns on
        /// CALLAZA_BAKC and CALLAZA_BTP. Type 2 (unsaved edits) does the reverse, so actions and
        /// printing cannot run on unsaved lines. Other values change nothing.
        /// </summary>
        private void CALLAZA_m_HandleButtons(int callaza_a_iType)
        {
            try
            {
                switch (callaza_a_iType)
                {
                    case 1: //! Load
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BAKT", false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BAKC", true);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BTP", true);
                        break;
                    case 2: //! Click on matrix item
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BAKC", false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BAKT", true);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BTP", false);
                        break;
                    default: break;
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleButtons :: " + e.Message);
            }
        }

        /// <summary>
        /// Saves the tracked columns of every changed row to CALLAZA_MINVR, stamped with the
        /// current user. Returns true only when every row saved, and only then are the buttons set
        /// back to the saved state.
        /// </summary>
        private bool CALLAZA_m_Aktualizacia()
        {
            // Set to true only when no row failed; the press handler uses this to decide whether
            // to restore the buttons.
            bool bBubbleEvent = false;
            try
            {
                string sRowCode = string.Empty;
                string sMajetokO = string.Empty;
                string sRowID = string.Empty;

                CALLAZA_RecordResult oRecordResult = null;

                System.Collections.ArrayList alNeaktualizovaneErrRecord = new System.Collections.ArrayList();
                System.Collections.ArrayList alNeaktualizovaneErrMessage = new System.Collections.ArrayList();

                int iRowsAkceVykonane = 0;
                int iRowsAkce = 0;
                string sRecordInfo = "";
                string sColumnsInfo = "";

                ArrayList alAkce = new ArrayList();

                // One record update per row in the change list. Each update sends every tracked
                // column's current cell under its CALLAZA_MINVR field name, plus the user
                // signature as U_CALLAZA_USER.
                for (int i = 0; i < callaza_i_alZmenyRows.Count; i++)
                {
                    iRowsAkce++;

                    // Cleared at the start of each row, so the error text for a failed row lists
                    // only that row's fields.
                    base.CALLAZA_p_AdditiveValues.Clear();

                    int iPosition = Convert.ToInt32(callaza_i_alZmenyRows[i]);

                    sRowCode = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColEM", iPosition);//CODE
                    sMajetokO = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", iPosition);//COL1
                    sRowID = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("ColID", iPosition);//ID

                    // Hashtable order is not defined, so the field order in the update and in the
                    // error text can vary.
                    foreach (DictionaryEntry dictItem in callaza_i_htZmenyColumns)
                    {
                        base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add(dictItem.Value.ToString(), callaza_i_sUserTableNameMINVR, dictItem.Value.ToString(), callaza_i_clsMatrix.CALLAZA_m_GetCellValue(dictItem.Key.ToString(), iPosition));
                    }
                    base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_USER", callaza_i_sUserTableNameMINVR, "U_CALLAZA_USER", CALLAZA_p_SboCompany.UserSignature.ToString());

                    // Updates the CALLAZA_MINVR record whose key is the row's ColID value.
                    oRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameMINVR, sRowID, null, base.CALLAZA_p_AdditiveValues);

                    if (!oRecordResult.CALLAZA_p_IsError)
                    {
                        iRowsAkceVykonane++;
                    }
                    else
                    {
                        // The failed row is remembered so it can be put back into the change list
                        // after the list is emptied.
                        alAkce.Add(iPosition);
                        // Starts empty, so the text reads like
                        // ",U_CALLAZA_AKC=2,U_CALLAZA_SVM=,U_CALLAZA_MD=...,CALLAZA_USER=7".
                        sColumnsInfo = "";
                        for (int iPom = 0; iPom < base.CALLAZA_p_AdditiveValues.Count; iPom++)
                        {
                            sColumnsInfo += "," + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Field + "=" + base.CALLAZA_p_AdditiveValues[iPom].CALLAZA_p_Value;
                        }

                        // For example: "CALLAZA_MINVR:INVR=15,U_CALLAZA_AKC=2
                        // CALLAZA_MEM:EM=42,IC=A1".
                        sRecordInfo = callaza_i_sUserTableNameMINVR + ":INVR=" + sRowID + sColumnsInfo + " " + callaza_i_sUserTableNameMEM + ":EM=" + sRowCode + ",IC=" + sMajetokO;
                        alNeaktualizovaneErrRecord.Add(sRecordInfo);
                        alNeaktualizovaneErrMessage.Add(oRecordResult.CALLAZA_p_ErrorDescription);
                    }
                }

                base.CALLAZA_p_AdditiveValues.Clear();

                // Summary _01 for this method: rows tried, rows saved, rows failed.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Aktualizacia_01");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", iRowsAkce.ToString());
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", iRowsAkceVykonane.ToString());
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par3%", alNeaktualizovaneErrRecord.Count.ToString());
                this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                // The list is emptied and only failed rows are added back, so the next save
                // retries just those rows.
                callaza_i_alZmenyRows.Clear();

                if (alNeaktualizovaneErrRecord.Count > 0)
                {
                    string sOutputFile;
                    for (int i = 0; i < alAkce.Count; i++)
                    {
                        callaza_i_alZmenyRows.Add(alAkce[i]);
                    }
                    this.CALLAZA_m_ZapisDoSuboruNeaktualizovane(out sOutputFile, alNeaktualizovaneErrRecord, alNeaktualizovaneErrMessage);

                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Aktualizacia_02");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sOutputFile);

                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo) == 1)
                    {
                        try
                        {
                            Process.Start("notepad.exe", "\"" + sOutputFile + "\"");
                        }
                        catch { }
                    }
                }
                else
                {
                    bBubbleEvent = true;
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_Aktualizacia :: " + e.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            return bBubbleEvent;
        }


        #region Print

        /// <summary>
        /// Builds the report parameters (message language and header number) and shows the report
        /// on a new thread. SetApartmentState must be called before Start; single-threaded
        /// apartment is what COM and Windows Forms UI code needs.
        /// </summary>
        private void CALLAZA_m_TlacProtokolu()
        {
            try
            {
                callaza_i_htParams = new System.Collections.Hashtable();

                callaza_i_htParams.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);
                callaza_i_htParams.Add("@CisInv", callaza_i_sINVH);

                Thread callaza_l_Thread = new Thread(CALLAZA_m_ThreadTlac);
                callaza_l_Thread.SetApartmentState(ApartmentState.STA);
                callaza_l_Thread.Start();
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_TlacProtokolu: " + ex.Message, 1, "", "", "");
            }
        }

        #region Threads

        /// <summary>
        /// Thread body. It creates the report viewer with the add-on and shows the named report
        /// with the parameter table. Errors are reported through the SAP application message box
        /// from this thread.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView CALLAZA_l_VyberForm = new CALLAZA_ReportView(this.CALLAZA_p_AddOn);
                CALLAZA_l_VyberForm.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message, 1, "", "", "");
            }
        }

        #endregion;

        #endregion

        #endregion
    }
}
