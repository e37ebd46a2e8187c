/*
 * Shows the attachments of one asset in a matrix, and lets the user add, delete and open them. The
 * form is opened from one of two parent form types. The constructor resolves the parent and reads
 * an attachment query. On load, the asset ID is taken from the parent, put into that query, and
 * the matrix is filled. Adding runs a file dialog on its own thread and inserts a row with the
 * asset ID and file path into the CALLAZA_MPR user table. Both add and delete then reload this
 * matrix and the parent's matrixes. A double-click starts an external program chosen by the row's
 * extension column.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;
using System.Diagnostics;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Hooks the base form's load, item-pressed and double-click event methods, and keeps the
    /// parent reference, asset ID and file path as fields shared between those handlers.
    /// </summary>
    public class CALLAZA_FZPR : CALLAZA_Form
    {
        /// <summary>
        /// Set in CALLAZA_m_LoadForm from the matrix keyed "CALLAZA_MPR", and null before the form
        /// load event has run.
        /// </summary>
        private CALLAZA_Matrix callaza_i_clsMatrix;
        /// <summary>
        /// At most one of this field and the next is set, according to the parent's runtime type;
        /// if neither is set, the asset ID stays empty.
        /// </summary>
        private CALLAZA_FDPDM callaza_i_clsFDPDM;
        private CALLAZA_FDPKM callaza_i_clsFDPKM;
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Same table name is used for inserts, deletes and the additive value entries, so all
        /// three must name one table.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_MPR";
        /// <summary>
        /// Empty until CALLAZA_m_LoadForm copies it from the parent, then written into the query
        /// and into U_CALLAZA_EM on every insert.
        /// </summary>
        private string callaza_i_sIDMajetok = "";
        private string callaza_i_sErrMsg = String.Empty;
        private System.Collections.Hashtable callaza_i_htOdstranenePK = new Hashtable();
        /// <summary>
        /// Written by the dialog thread when adding and by the double-click handler when opening,
        /// so it only holds the path of the most recent of those actions.
        /// </summary>
        private string callaza_i_sFile = "";
        /// <summary>
        /// Holds the query template until load, when the placeholder is replaced in place; after
        /// that the field keeps the filled-in query, with no placeholder left.
        /// </summary>
        private string callaza_i_sSelectPrilohy = "";

        public CALLAZA_FZPR(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must be assigned before the select is read, because CALLAZA_p_Bussiness goes through
            // this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }

        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                // The full type name is compared as an exact string, so a subclass of either
                // parent type matches no case and leaves both parent fields null.
                string callaza_l_sType = CALLAZA_p_ParentObject.GetType().FullName;
                switch (callaza_l_sType)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        callaza_i_clsFDPKM = (CALLAZA_FDPKM)CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
            // The query is read once per form instance, with its placeholder still in it.
            callaza_i_sSelectPrilohy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Own items and the matrix are filled before the base class handles the load event.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Only these two button IDs are handled here; any other item goes straight to the
                // base handler.
                case "CALLAZA_BA": CALLAZA_m_SetFile(); break;
                case "CALLAZA_BD": CALLAZA_m_VymazPrilohu(); break;
            }
            // BubbleEvent is an out parameter assigned only by this base call, so the call must
            // stay on every path.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Only double-clicks on the attachment matrix open a file, with the clicked row passed
            // on.
            if (pVal.ItemUID == "CALLAZA_MPR") CALLAZA_m_OtvorPrilohu(pVal.Row);
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                this.callaza_i_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MPR"];
                if ((this.callaza_i_clsFDPDM != null))
                {
                    // The label is a language resource text followed by the parent's CALLAZA_EIC
                    // value; for a resource "Asset: " and a value "A100", it shows "Asset: A100".
                    CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01") + callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                    this.callaza_i_sIDMajetok = callaza_i_clsFDPDM.CALLAZA_p_IDMajetok;
                    CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.callaza_i_sIDMajetok;
                }
                else if ((this.callaza_i_clsFDPKM != null))
                {
                    CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01") + callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                    this.callaza_i_sIDMajetok = this.callaza_i_clsFDPKM.CALLAZA_p_IDMajetok;
                    CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.callaza_i_sIDMajetok;
                }

                // Every occurrence of "callaza_parameter" becomes the asset ID; with an empty ID
                // the placeholder is replaced by nothing.
                this.callaza_i_sSelectPrilohy = this.callaza_i_sSelectPrilohy.Replace("callaza_parameter", this.callaza_i_sIDMajetok);

                CALLAZA_m_RefreshMatrix();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void CALLAZA_m_RefreshMatrix()
        {
            // Freezing stops the form repainting while the matrix is cleared, filled, put into
            // auto selection and updated.
            CALLAZA_p_SboForm.Freeze(true);
            this.callaza_i_clsMatrix.CALLAZA_m_Clear();
            this.callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(this.callaza_i_sSelectPrilohy);
            this.callaza_i_clsMatrix.CALLAZA_m_SelectionModeAuto();
            this.callaza_i_clsMatrix.CALLAZA_m_Update();
            this.CALLAZA_p_SboForm.Freeze(false);
        }

        private void CALLAZA_m_SetFile()
        {
            Thread callaza_l_Thread;
            try
            {
                //Otvorenie okna v samostatnom thread-e
                callaza_l_Thread = new Thread(new ThreadStart(this.CALLAZA_m_ThreadSetFile));
                // The thread must be STA to host the Windows file dialog; it is not joined, so the
                // button handler returns at once and the insert and refresh happen later on this
                // thread.
                callaza_l_Thread.SetApartmentState(ApartmentState.STA);
                callaza_l_Thread.Start();
            }
            catch (Exception callaza_l_Exc)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SetFile :: " + callaza_l_Exc.Message);
            }
        }

        private void CALLAZA_m_ThreadSetFile()
        {
            string callaza_l_sPath = String.Empty;
            try
            {
                this.callaza_i_sFile = "";
                // Attachments are picked from the folder set in the SBO administration settings,
                // and the dialog is only shown if that folder exists.
                callaza_l_sPath = this.CALLAZA_p_AddOn.CALLAZA_p_sboPathAdmin.AttachmentsFolderPath;
                if (CALLAZA_p_Bussiness.CALLAZA_m_DirectoryExists(callaza_l_sPath))
                {   //Otvorenie dialohoveho okna dat.suborov
                    // The filter is the language text with ".*" appended, and "*" is passed as the
                    // extension, so files of any type are offered.
                    this.callaza_i_sFile = this.CALLAZA_p_AddOn.CALLAZA_m_OpenFileDialog(callaza_l_sPath, CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_01") + ".*", "*");
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "FileDialog", "CALLAZA_m_ThreadSetFile_02");
                    // %par1% in the resource text is replaced with the missing folder path.
                    CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg.Replace("%par1%", callaza_l_sPath), 1, "", "", "");
                }

                // callaza_i_sFile is shared with the double-click handler, which overwrites it
                // with the opened attachment's path; it is cleared before the dialog, so a stale
                // value is not inserted again here.
                if (this.callaza_i_sFile != "")
                {
                    // Both matrixes are reloaded only after a successful insert; a failed insert
                    // leaves them as they were.
                    if (this.CALLAZA_m_PridajPrilohu())
                    {
                        this.CALLAZA_m_RefreshMatrix();
                        if ((this.callaza_i_clsFDPDM != null))
                        {   //Znovu nacita tab.prilohy zo zobrazenym formulari dlhodobeho majetku
                            this.callaza_i_clsFDPDM.CALLAZA_m_ResetMatrixes();
                        }
                        else if ((this.callaza_i_clsFDPKM != null))
                        {   //Znovu nacita tab.prilohy zo zobrazenym formulari kategorie majetku
                            // The category form's CALLAZA_FO item is clicked before its matrixes
                            // are reset, so the reload happens with that item active on the parent
                            // form.
                            this.callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                            this.callaza_i_clsFDPKM.CALLAZA_m_ResetMatrixes();
                        }
                    }
                }
            }
            catch (Exception callaza_l_Exc)
            {
                // Exceptions raised on the dialog thread have no caller to reach, so they end here
                // as a message box naming the form and method.
                CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadSetFile :: " + callaza_l_Exc.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
        }

        private Boolean CALLAZA_m_PridajPrilohu()
        {
            // Stays false unless the insert result reports no error.
            Boolean callaza_l_bFinish = false;
            try
            {
                string callaza_l_sNewID = "";


                // Clearing drops entries left from an earlier insert, so the record gets just the
                // asset ID and file path.
                CALLAZA_p_AdditiveValues.Clear();
                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_EM", callaza_i_sUserTableName, "U_CALLAZA_EM", callaza_i_sIDMajetok);
                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SUBOR", callaza_i_sUserTableName, "U_CALLAZA_SUBOR", callaza_i_sFile);

                // A failed insert comes back as an error flag on the result rather than an
                // exception; its description is shown and false is returned.
                CALLAZA_RecordResult callaza_l_recordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableName, ref callaza_l_sNewID, null, CALLAZA_p_AdditiveValues);
                if (!callaza_l_recordResult.CALLAZA_p_IsError)
                {
                    callaza_l_bFinish = true;
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_recordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception callaza_l_Exc)
            {
                // Only the message text is kept, prefixed with the form and method name; the
                // exception type is not passed on.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_PridajPrilohu:: " + callaza_l_Exc.Message);
            }

            return callaza_l_bFinish;
        }


        private void CALLAZA_m_VymazPrilohu()
        {
            try
            {
                // With no rows selected nothing is deleted, and neither matrix is reloaded.
                ArrayList callaza_l_alSelectedRows = callaza_i_clsMatrix.CALLAZA_m_GetSelectedRows();
                string callaza_l_sPR = "";
                if (callaza_l_alSelectedRows.Count > 0)
                {
                    foreach (DataRow callaza_l_dr in callaza_i_clsMatrix.CALLAZA_m_GetRecords(callaza_l_alSelectedRows).Rows)
                    {
                        callaza_l_sPR = "";
                        // The record key comes from column PRCol1 and is padded to eight
                        // characters by the business helper before the delete.
                        callaza_l_sPR = callaza_l_dr["PRCol1"].ToString();
                        callaza_l_sPR = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(callaza_l_sPR, 8);
                        CALLAZA_RecordResult callaza_l_recordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, callaza_l_sPR);
                        // A failed delete shows its error, and the loop goes on with the remaining
                        // selected rows.
                        if (callaza_l_recordResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_recordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }

                    }
                    // Reloading happens once, after every selected row has been tried, including
                    // when some deletes failed.
                    CALLAZA_m_RefreshMatrix();
                    if ((this.callaza_i_clsFDPDM != null))
                    {   //Znovu nacita tab.prilohy zo zobrazenym formulari dlhodobeho majetku
                        this.callaza_i_clsFDPDM.CALLAZA_m_ResetMatrixes();
                    }
                    else if ((this.callaza_i_clsFDPKM != null))
                    {   //Znovu nacita tab.prilohy zo zobrazenym formulari kategorie majetku
                        // As in the add path, the parent's CALLAZA_FO item is clicked before its
                        // matrixes are reset.
                        this.callaza_i_clsFDPKM.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                        this.callaza_i_clsFDPKM.CALLAZA_m_ResetMatrixes();
                    }
                }
            }
            catch (Exception callaza_l_Exc)
            {
                CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_VymazPrilohu: " + callaza_l_Exc.Message, 1, "", "", "");
            }
        }

        private void CALLAZA_m_OtvorPrilohu(int callaza_a_iRow)
        {
            try
            {
                // The stored path from PRCol4 overwrites the shared file field, which the add path
                // clears before its own dialog.
                this.callaza_i_sFile = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("PRCol4", callaza_a_iRow);
                // The extension column is upper-cased, so "pdf" and "PDF" take the same branch.
                switch (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("PRCol5", callaza_a_iRow).ToUpper())
                {
                    case "PDF":
                        try
                        {
                            // The path is wrapped in quotes so that a path with spaces reaches the
                            // program as one argument.
                            Process.Start("AcroRd32.exe", "\"" + this.callaza_i_sFile + "\"");
                        }
                        catch
                        {
                            try
                            {
                                // Tried only when starting AcroRd32.exe throws; a message is shown
                                // only when both programs fail to start.
                                Process.Start("Acrobat.exe", "\"" + this.callaza_i_sFile + "\"");
                            }
                            catch
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_01");
                                this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            }
                        }
                        break;
                    case "XLS":
                    case "XLSX":
                        try
                        {
                            // XLS and XLSX share this branch and its single error message.
                            Process.Start("EXCEL.exe", "\"" + this.callaza_i_sFile + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_02");
                            this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    case "TXT":
                        try
                        {
                            Process.Start("notepad.exe", "\"" + this.callaza_i_sFile + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_03");
                            this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    case "JPG":
                    case "JPEG":
                    case "GIF":
                    case "BMP":
                    case "PNG":
                    case "TIF":
                        try
                        {
                            // All six image extensions are passed to the same program.
                            Process.Start("mspaint.exe", "\"" + this.callaza_i_sFile + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_04");
                            this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    case "DOC":
                    case "DOCX":
                        try
                        {
                            Process.Start("WINWORD.exe", "\"" + this.callaza_i_sFile + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_05");
                            this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        break;
                    // Extensions not listed above show a message and start no program.
                    default:
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_06");
                        this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        break;
                }
            }
            catch (Exception callaza_l_Exc)
            {
                // Errors from starting a program are handled in the branches above, so this outer
                // catch only gets failures from reading the cells or upper-casing the value.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_OtvorPrilohu:: " + callaza_l_Exc.Message);
            }
        }
    }
}
