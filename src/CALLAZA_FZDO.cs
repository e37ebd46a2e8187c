/*
 * A form opened from a CALLAZA_FDSO parent fills the matrix CALLAZA_MCIS from one of two SQL
 * queries read from the form's XML source file. It uses query 2 when the CALLAZA_HPZAU checkbox is
 * checked and query 1 when it is cleared. Before any query runs, the parent's
 * CALLAZA_p_DruhMajetku character replaces the text callaza_majetok in it. The constructor must
 * resolve the parent and load the queries before the load event, which copies two fields from the
 * parent and fills the matrix. Pressing CALLAZA_BZO, when the user confirms, runs query 3 in a
 * transaction, then calls a stored procedure for each matrix row and presses the checkbox.
 */
using System;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CrystalDecisions.CrystalReports.Engine;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using CALLAZA.Base.Form;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FZDO : CALLAZA_Form
    {
        /// <summary>
        /// Parent form reference; it stays null unless the parent's runtime type name is exactly
        /// CALLAZA.MAJETOK.CALLAZA_FDSO, so a subclass of it would not match.
        /// </summary>
        private CALLAZA_FDSO callaza_i_clsFDSO;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Scratch buffer for localized texts; each lookup overwrites it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// These three queries stay empty strings unless the parent is a CALLAZA_FDSO, and they
        /// still contain the callaza_majetok placeholder.
        /// </summary>
        private string callaza_i_sSelectOtvoreneDanoveOdpisy = "";
        private string callaza_i_sSelectUzavreteDanoveOdpisy = "";
        private string callaza_i_sUpdateDanoveOdpisy = "";
        

        public CALLAZA_FZDO
        (
            CALLAZA_AddOn callaza_a_clsAddOn,
            string callaza_a_sFormName,
            object callaza_a_ParentObject
        )
        : base
        (
            callaza_a_clsAddOn,
            callaza_a_sFormName,
            callaza_a_ParentObject
        )
        {
            // Must be set before the two setup calls, because CALLAZA_p_Bussiness reads through
            // CALLAZA_p_AddOn and therefore through this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
        }

        
        
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                string typeName = this.CALLAZA_p_ParentObject.GetType().FullName;

                if (typeName == "CALLAZA.MAJETOK.CALLAZA_FDSO")
                {
                    callaza_i_clsFDSO = (CALLAZA_FDSO)this.CALLAZA_p_ParentObject;
                }
            }
        }

        private void CALLAZA_m_SettingFormSelects()
        {
            string typeName = this.CALLAZA_p_ParentObject.GetType().FullName;

            if (typeName == "CALLAZA.MAJETOK.CALLAZA_FDSO")
            {
                // Entries 1, 2 and 3 of the XML file named by the base class hold the
                // cleared-checkbox query, the checked-checkbox query and the update query.
                callaza_i_sSelectOtvoreneDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
                callaza_i_sSelectUzavreteDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
                callaza_i_sUpdateDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 3);
            }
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
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public CALLAZA_FDSO CALLAZA_p_ParentFormFDSO
        {
            get
            {
                return callaza_i_clsFDSO;
            }
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Fills the controls before the base load handling runs.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                switch(pVal.ItemUID)
                {
                    case ("CALLAZA_BZO"):

                        // An empty matrix makes the button do nothing.
                        if (CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_RowsCount() > 0)
                        {
                            CALLAZA_m_HandleUzavretieOdpisov();
                        }

                        break;

                    case ("CALLAZA_HPZAU"):

                        CALLAZA_m_HandleDanoveOdpisy(pVal.ItemUID);

                        break;
                }
            }
            catch (Exception err)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(err.Message);
            }
            // The base handler runs after either case, even after a caught exception, and it is
            // what sets BubbleEvent.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                if (CALLAZA_p_ParentFormFDSO != null)
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(this.CALLAZA_p_SboForm, "CALLAZA_MCIS");

                    this.CALLAZA_p_SboForm.Freeze(true);
                    // A localized suffix keyed by this method's name is appended to the current
                    // title.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");
                    this.CALLAZA_p_SboForm.Title = this.CALLAZA_p_SboForm.Title + this.callaza_i_sErrMsg;

                    this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDSO.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_Value;
                    this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDSO.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value;

                    // Runs after EOD and EDO are copied. It passes the checkbox UID, so the rows
                    // shown match the checkbox's current state.
                    CALLAZA_m_HandleDanoveOdpisy("CALLAZA_HPZAU");

                    // 'D' selects option CALLAZA_ODM, and any other character selects CALLAZA_OPM.
                    if (CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku == 'D')
                    {
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_ODM", "Y");
                    }
                    else
                    {
                        CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_OPM", "Y");
                    }

                    // Without the PREMAJ module, the label and both options are hidden, but one of
                    // the options is still set above.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ", false, false) == false)
                    {
                        this.CALLAZA_p_Items["CALLAZA_LM"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_ODM"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_OPM"].CALLAZA_p_SboItem.Visible = false;
                    }
                }
            }
            catch (Exception callaza_l_err)
            {
                throw callaza_l_err;
            }
            finally
            {
                // Unfreezing runs even when the parent is null and Freeze(true) was never called,
                // and also when an exception is rethrown.
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboForm.Update();
            }
        }

        private void CALLAZA_m_PrepocetCien(string callaza_a_sMajetokID)
        {
            try
            {
                ArrayList callaza_l_aPars = new ArrayList { callaza_a_sMajetokID };
                // The procedure name is built from the add-on settings: with prefix P and code C
                // it becomes sp_PC_GetCenyDM, and the single parameter is the asset ID.
                CALLAZA_ResultSP callaza_l_ResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetCenyDM", callaza_l_aPars);

                // A failed call is only shown to the user, not thrown, so the loop in the caller
                // continues with the next row.
                if (callaza_l_ResultSP.CALLAZA_p_IsError == true)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_ResultSP.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception callaza_l_err)
            {
                throw callaza_l_err;
            }
        }

        private void CALLAZA_m_HandleUzavretieOdpisov()
        {
            try
            {
                // Closing runs only while the checkbox is cleared, meaning the matrix shows query
                // 1 rows. Otherwise message _03 is shown.
                if ((bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(base.CALLAZA_p_SboForm, "CALLAZA_HPZAU") == false)
                {
                    string sButtonCancelItmVal;
                    string sButtonOkItmVal;

                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieOdpisov_01");
                    // The localized text is split from the end on '%', with '#' turned into '&'.
                    // For example, "Close?%#Yes%#No" gives cancel "&No", OK "&Yes" and message
                    // "Close?".
                    sButtonCancelItmVal = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    sButtonOkItmVal = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    // The SAP MessageBox returns the 1-based number of the pressed button. Button
                    // 2, the cancel caption, is the default.
                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sButtonOkItmVal, sButtonCancelItmVal, "") == 1)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieOdpisov_05");
                        base.CALLAZA_m_LoadingBegin(callaza_i_sErrMsg);

                        // The transaction covers only the update query. The price procedure calls
                        // below run after the commit and are not rolled back if they fail.
                        base.CALLAZA_p_SboCompany.StartTransaction();
                        // The "callaza_majetok" placeholder is replaced in the field itself, so
                        // after the first close it no longer holds the placeholder; a later close
                        // on the same form instance reuses the already substituted text.
                        callaza_i_sUpdateDanoveOdpisy = callaza_i_sUpdateDanoveOdpisy.Replace("callaza_majetok", this.CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                        CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sUpdateDanoveOdpisy);
                        CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

                        //ZMENA CENY MAJETKU
                        System.Data.DataTable callaza_l_dtRe = base.CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_GetRecords();
                        if (callaza_l_dtRe.Rows.Count > 0)
                        {
                            foreach (DataRow reRow in callaza_l_dtRe.Rows)
                            {
                                // Column index 1 of the matrix records is taken as the asset ID.
                                // The matrix is read before it is reloaded, so it still holds the
                                // rows the user saw.
                                string callaza_l_sMajetokId = reRow[1].ToString();
                                this.CALLAZA_m_PrepocetCien(callaza_l_sMajetokId);
                            }
                        }

                        // Presses the same checkbox whose press refills the matrix in the
                        // item-pressed handler.
                        base.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_m_Click();

                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieOdpisov_02");
                        base.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieOdpisov_03");
                    base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception err)
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieOdpisov_04");
                base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + err.Message);

                // A rollback happens only if the failure came between StartTransaction and the
                // commit, while the transaction is still open.
                if (base.CALLAZA_p_SboCompany.InTransaction == true)
                {
                    base.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
            finally
            {
                // Ends the loading indicator on every path out of the method.
                base.CALLAZA_m_LoadingEnd();
            }
        }

        private void CALLAZA_m_HandleDanoveOdpisy(string callaza_a_sboItemUID)
        {
            string callaza_l_sSelect = "";
            // The checkbox value is read and cast to bool before the parent check, so this happens
            // even when the method then does nothing.
            bool callaza_l_HPZAUItmVal = (bool)CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(base.CALLAZA_p_SboForm, callaza_a_sboItemUID);

            if (CALLAZA_p_ParentFormFDSO != null)
            {
                base.CALLAZA_p_SboForm.Freeze(true);
                // The matrix is cleared first so that refilling it does not add to the previous
                // rows.
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(base.CALLAZA_p_SboForm, "CALLAZA_MCIS");

                if (callaza_l_HPZAUItmVal == true)
                {
                    callaza_l_sSelect = callaza_i_sSelectUzavreteDanoveOdpisy;
                }
                else
                {
                    callaza_l_sSelect = callaza_i_sSelectOtvoreneDanoveOdpisy;
                }

                // The substitution works on a local copy, so the stored select queries keep their
                // placeholder for the next refresh, unlike the update query field.
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_majetok", this.CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(base.CALLAZA_p_SboForm, "CALLAZA_MCIS", callaza_l_sSelect);
                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_p_SboForm.Update();
            }
        }
    }
}
