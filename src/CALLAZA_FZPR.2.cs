/*
 * Shows a form that lists file records tied to one identifier taken from its parent form, and lets
 * the user add, delete and open those files. The constructor keeps a typed reference to the
 * parent, which is one of two known form types, and loads a select from the form's SQL source
 * file. On form load the identifier replaces callaza_parameter in that select, and the matrix is
 * filled from it. Adding a file opens a dialog on a separate STA thread, inserts a row into the
 * CALLAZA_MPR table, and then refreshes this matrix and the parent's. Deleting removes each
 * selected row by its key, and a double click starts a program chosen by the row's extension
 * column.
 */
using System;
using System.Collections;
using SAPbouiCOM;
using CALLAZA.Base;
using System.Data;
using System.Diagnostics;
using System.Threading;

namespace CALLAZA.MAJETOK
{
    
    public partial class CALLAZA_FZPR : CALLAZA.Base.Form.CALLAZA_Form
    {
        //****************************************************************************
        // class constructor
        //****************************************************************************
        #region CALLAZA_MAJETOK_Constructor_CALLAZA_FZPR

        public CALLAZA_FZPR(MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Every insert and delete this form makes goes to this table name.
            callaza_i_sUserTableName = "CALLAZA_MPR";
            callaza_i_sIDMajetok = "";
            callaza_i_sErrMsg = string.Empty;
            callaza_i_htOdstranenePK = new Hashtable();
            callaza_i_sFile = "";
            callaza_i_sSelectPrilohy = "";

            // This is stored before the two setup calls because CALLAZA_m_SettingFormSelects reads
            // CALLAZA_p_Bussiness, which goes through CALLAZA_p_AddOn and so through this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // This must run before form load, because CALLAZA_m_LoadForm takes its caption and
            // identifier from whichever parent field is set here.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }


        /// <summary>
        /// Matches the parent's full type name and keeps a typed reference to it. At most one of
        /// the two parent fields is set. A null parent or any other type leaves both null, so every
        /// later parent-specific step is skipped.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (base.CALLAZA_p_ParentObject != null)
            {
                switch (base.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        callaza_i_clsFDPDM = (MAJETOK.CALLAZA_FDPDM)base.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        callaza_i_clsFDPKM = (MAJETOK.CALLAZA_FDPKM)base.CALLAZA_p_ParentObject;
                        break;
                    // For an unknown parent type nothing is stored, and the identifier keeps the
                    // empty value set in the constructor.
                    default:
                        return;
                }
            }
        }


        private void CALLAZA_m_SettingFormSelects()
        {
            // Takes select number 1 from the form's SQL source file. It still holds the
            // callaza_parameter placeholder, which CALLAZA_m_LoadForm fills once the identifier is
            // known.
            callaza_i_sSelectPrilohy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
        }

        #endregion




        //****************************************************************************
        // class Properties
        //****************************************************************************
        #region CALLAZA_MAJETOK_Properties_CALLAZA_FZPR




        public MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }


        /// <summary>
        /// This hides the inherited member of the same name and reads the business object from the
        /// add-on kept in the constructor.
        /// </summary>
        public new CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        #endregion




        //****************************************************************************
        // Form events
        //****************************************************************************
        #region CALLAZA_MAJETOK_Form_Events_CALLAZA_FZPR

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The caption, the identifier and the matrix are filled before the base load handler
            // runs.
            CALLAZA_m_LoadForm();
			base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// The CALLAZA_BA button starts the add-file flow and CALLAZA_BD deletes the selected rows.
        /// Either action runs first, and BubbleEvent is assigned only by the base call that
        /// follows.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BA":
                    // This returns as soon as the worker thread starts, so the press handler does
                    // not wait for the dialog to close.
                    CALLAZA_m_SetFile();
                    break;
                case "CALLAZA_BD":
                    CALLAZA_m_VymazPrilohu();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Only a double click inside the CALLAZA_MPR matrix opens a file, and pVal.Row gives
            // the row that was clicked.
            if (pVal.ItemUID == "CALLAZA_MPR")
            {
                CALLAZA_m_OtvorPrilohu(pVal.Row);
            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

		#endregion




        //****************************************************************************
        // class methods
        //****************************************************************************
        #region CALLAZA_MAJETOK_Methods_CALLAZA_FZPR
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // The matrix reference is kept for refresh, delete and open, so those handlers
                // depend on load having run first.
                callaza_i_clsMatrix = base.CALLAZA_p_Matrixes.Item("CALLAZA_MPR");
                if (callaza_i_clsFDPDM != null)
                {
                    // The caption is a localized prefix followed by the parent's CALLAZA_EIC
                    // value; both parent branches fill the same fields.
                    base.CALLAZA_p_Items.Item("CALLAZA_ENAZ").CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01") + callaza_i_clsFDPDM.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                    callaza_i_sIDMajetok = callaza_i_clsFDPDM.CALLAZA_p_IDMajetok;
                    base.CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value = callaza_i_sIDMajetok;
                }
                else if (callaza_i_clsFDPKM != null)
                {
                    base.CALLAZA_p_Items.Item("CALLAZA_ENAZ").CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01") + callaza_i_clsFDPKM.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                    callaza_i_sIDMajetok = callaza_i_clsFDPKM.CALLAZA_p_IDMajetok;
                    base.CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value = callaza_i_sIDMajetok;
                }

                // Single quotes in the identifier are doubled before it goes into the SQL, so A'1
                // becomes A''1, and a null becomes empty. The replacement happens once, so a
                // second load would find no placeholder to replace.
                callaza_i_sSelectPrilohy = callaza_i_sSelectPrilohy.Replace("callaza_parameter", (callaza_i_sIDMajetok ?? "").Replace("'", "''"));

                CALLAZA_m_RefreshMatrix();
            }
            catch (Exception callaza_l_excError)
            {
                throw callaza_l_excError;
            }
        }


        /// <summary>
        /// Rebuilds the matrix from the prepared select in four steps: clear, refill, set the
        /// selection mode and redraw. The form is frozen around these steps so it is not repainted
        /// after each one.
        /// </summary>
        public void CALLAZA_m_RefreshMatrix()
        {
            base.CALLAZA_p_SboForm.Freeze(true);

            callaza_i_clsMatrix.CALLAZA_m_Clear();
            callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectPrilohy);
            callaza_i_clsMatrix.CALLAZA_m_SelectionModeAuto();
            callaza_i_clsMatrix.CALLAZA_m_Update();

            base.CALLAZA_p_SboForm.Freeze(false);
        }

        private void CALLAZA_m_SetFile()
        {
            try
            {
                // Windows file dialogs need a single-threaded apartment. SetApartmentState has to
                // be called before Start, because .NET rejects the change once the thread is
                // running.
                Thread callaza_l_thrScannerCalculateTime = new Thread(new ThreadStart(CALLAZA_m_ThreadSetFile));
                callaza_l_thrScannerCalculateTime.SetApartmentState(ApartmentState.STA);
                callaza_l_thrScannerCalculateTime.Start();
            }
            catch (Exception callaza_a_exc)
            {
                // Only errors from creating or starting the thread reach this handler. Errors
                // inside the thread are reported by CALLAZA_m_ThreadSetFile itself.
                throw new Exception(string.Format("{0}.CALLAZA_m_SetFile :: {1}", base.CALLAZA_p_FormName, callaza_a_exc.Message));
            }
        }


        /// <summary>
        /// Runs on the worker thread. It checks that the attachments folder exists, lets the user
        /// pick a file there, and after a successful insert refreshes this matrix and the parent.
        /// Exceptions are shown in a message box rather than thrown, because an unhandled exception
        /// on a worker thread would end the process.
        /// </summary>
        private void CALLAZA_m_ThreadSetFile()
        {
            string callaza_l_sFolderName = string.Empty;

            try
            {
                callaza_l_sFolderName = CALLAZA_p_AddOn.CALLAZA_p_sboPathAdmin.AttachmentsFolderPath;

                if (CALLAZA_p_Bussiness.CALLAZA_m_DirectoryExists(callaza_l_sFolderName))
                {
                    // The dialog starts in the attachments folder. Its filter is a localized label
                    // plus ".*" with "*" as the pattern, and the returned path goes into the
                    // shared field that CALLAZA_m_PridajPrilohu reads.
                    callaza_i_sFile = CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(callaza_l_sFolderName, CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_01") + ".*", "*");
                }
                else
                {
                    callaza_i_sFile = "";
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_02");
                    // The %par1% placeholder in the message is replaced by the missing folder
                    // path.
                    base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", callaza_l_sFolderName));
                }

                // The stored file name is checked here; when the folder was missing it has been
                // cleared, so a value left from an earlier pick or double-click is not inserted.
                if (callaza_i_sFile != "" && CALLAZA_m_PridajPrilohu())
                {
                    CALLAZA_m_RefreshMatrix();
                    if (callaza_i_clsFDPDM != null)
                    {
                        callaza_i_clsFDPDM.CALLAZA_m_ResetMatrixes();
                    }
                    else if (callaza_i_clsFDPKM != null)
                    {
                        // For the CALLAZA_FDPKM parent, the CALLAZA_FO item is clicked before its
                        // matrixes are reset, so that parent redraws the right pane; the
                        // CALLAZA_FDPDM parent needs only the reset.
                        callaza_i_clsFDPKM.CALLAZA_p_Items.Item("CALLAZA_FO").CALLAZA_m_Click();
                        callaza_i_clsFDPKM.CALLAZA_m_ResetMatrixes();
                    }
                }
            }
            catch (Exception callaza_a_exc)
            {
                base.CALLAZA_p_SboApplication.MessageBox(string.Format("{0}.CALLAZA_m_ThreadSetFile :: {1}", base.CALLAZA_p_FormName, callaza_a_exc.Message), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
            }
        }


        /// <summary>
        /// Inserts one row holding the identifier in U_CALLAZA_EM and the picked path in
        /// U_CALLAZA_SUBOR. The shared additive values are cleared first so values from an earlier
        /// call are not inserted again. Because the item collection passed is null, only these two
        /// values supply the row. It returns true on success; a failed insert shows its error text
        /// and returns false.
        /// </summary>
        private bool CALLAZA_m_PridajPrilohu()
        {
            bool callaza_l_bSuccess = false;

            try
            {
                string callaza_l_sGUIDDoc;

                base.CALLAZA_p_AdditiveValues.Clear();

                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_EM", callaza_i_sUserTableName, "U_CALLAZA_EM", callaza_i_sIDMajetok);
                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SUBOR", callaza_i_sUserTableName, "U_CALLAZA_SUBOR", callaza_i_sFile);

                CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_cRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableName, out callaza_l_sGUIDDoc, (CALLAZA.Base.Form.CALLAZA_Items)null, base.CALLAZA_p_AdditiveValues);

                if (!callaza_l_cRecordResult.CALLAZA_p_IsError)
                {
                    callaza_l_bSuccess = true;
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_cRecordResult.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception callaza_a_exc)
            {
                // An exception is rethrown with the form and method name in front of its message,
                // and the worker thread then shows it.
                throw new Exception(string.Format("{0}.CALLAZA_m_PridajPrilohu:: {1}", base.CALLAZA_p_FormName, callaza_a_exc.Message));
            }

            return callaza_l_bSuccess;
        }


        /// <summary>
        /// Deletes every selected row by the key read from column PRCol1. A failed delete shows its
        /// error, and the loop goes on with the next row. With nothing selected nothing happens,
        /// not even a refresh.
        /// </summary>
        private void CALLAZA_m_VymazPrilohu()
        {
            try
            {
                ArrayList callaza_l_arrSelectedRows = callaza_i_clsMatrix.CALLAZA_m_GetSelectedRows();
                string callaza_l_sGUIDDoc = "";

                if (callaza_l_arrSelectedRows.Count > 0)
                {
                    foreach (DataRow callaza_l_cDataRow in callaza_i_clsMatrix.CALLAZA_m_GetRecords(callaza_l_arrSelectedRows).Rows)
                    {
                        callaza_l_sGUIDDoc = "";
                        // Zistovanie GUI pre daný riadok
                        callaza_l_sGUIDDoc = callaza_l_cDataRow["PRCol1"].ToString();
                        // The key read from the grid is passed through
                        // CALLAZA_m_DoplnNaPocetZnakov with length 8 before it is used as the
                        // delete key.
                        callaza_l_sGUIDDoc = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_sGUIDDoc, 8);
                        CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_cRecordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, callaza_l_sGUIDDoc);
                        if (callaza_l_cRecordResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_cRecordResult.CALLAZA_p_ErrorDescription);
                        }

                    }

                    // The refresh runs once after the loop for all deleted rows, and the parent is
                    // updated in the same way as after an insert.
                    CALLAZA_m_RefreshMatrix();
                    if (callaza_i_clsFDPDM != null)
                    {
                        callaza_i_clsFDPDM.CALLAZA_m_ResetMatrixes();
                    }
                    else if (callaza_i_clsFDPKM != null)
                    {
                        callaza_i_clsFDPKM.CALLAZA_p_Items.Item("CALLAZA_FO").CALLAZA_m_Click();
                        callaza_i_clsFDPKM.CALLAZA_m_ResetMatrixes();
                    }
                }
            }
            catch (Exception callaza_a_exc)
            {
                // Errors are shown here rather than rethrown, so the base press handler still runs
                // afterwards.
                base.CALLAZA_p_SboApplication.MessageBox(string.Format("{0}.CALLAZA_m_VymazPrilohu: {1}", base.CALLAZA_p_FormName, callaza_a_exc.Message));
            }
        }


        /// <summary>
        /// Reads the path from column PRCol4 and the extension from column PRCol5 of the clicked
        /// row, then starts a program chosen by the upper-cased extension; for example, "pdf"
        /// becomes "PDF" and goes to AcroRd32.exe. The path is wrapped in double quotes so that a
        /// path containing spaces arrives as one argument. A program that fails to start shows its
        /// own localized message, and an unlisted extension shows message 06 without starting
        /// anything.
        /// </summary>
        private void CALLAZA_m_OtvorPrilohu(int callaza_a_iRow)
        {
            try
            {
                callaza_i_sFile = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("PRCol4", callaza_a_iRow);

                switch (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("PRCol5", callaza_a_iRow).ToUpper())
                {
                    case "PDF":
                        try
                        {
                            Process.Start("AcroRd32.exe", "\"" + callaza_i_sFile + "\"");
                        }
                        catch
                        {
                            // If the Reader executable cannot be started, Acrobat.exe is tried
                            // next, and the message appears only when both fail.
                            try
                            {
                                Process.Start("Acrobat.exe", "\"" + callaza_i_sFile + "\"");
                            }
                            catch
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_01");
                                CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                        }
                        break;
                    case "XLS":
                    case "XLSX":
                        try
                        {
                            Process.Start("EXCEL.exe", "\"" + callaza_i_sFile + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_02");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                    case "TXT":
                        try
                        {
                            Process.Start("notepad.exe", "\"" + callaza_i_sFile + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_03");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                    // All six image extensions open in the same program and share one error
                    // message.
                    case "JPG":
                    case "JPEG":
                    case "GIF":
                    case "BMP":
                    case "PNG":
                    case "TIF":
                        try
                        {
                            Process.Start("mspaint.exe", "\"" + callaza_i_sFile + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_04");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                    case "DOC":
                    case "DOCX":
                        try
                        {
                            Process.Start("WINWORD.exe", "\"" + callaza_i_sFile + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_05");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;
                    default:
                        // Extensions outside the listed cases, including an empty cell, end here.
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_06");
                        CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        break;
                }


            }
            catch (Exception callaza_a_exc)
            {
                // Errors outside the per-program catches, such as those from reading the cells,
                // are rethrown with the form and method name in front of the message.
                throw new Exception(string.Format("{0}.CALLAZA_m_OtvorPrilohu:: {1}", base.CALLAZA_p_FormName, callaza_a_exc.Message));
            }
        }
        #endregion
    }
}
