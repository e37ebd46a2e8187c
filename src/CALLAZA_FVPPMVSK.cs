/*
 * Runs a SAP Business One form that loads stock cards into a matrix for a date range, a type and
 * an account, lets the user tick rows, and hands the ticked rows back to the calling form. The
 * constructor picks a SQL template from the parent's selected button. Pressing CALLAZA_BN fills
 * that template's placeholders with escaped field values and reloads the matrix. Double-clicking
 * the CALLAZA_V column header offers to tick or untick every row. Pressing item "1" copies the
 * ticked rows into the parent's CALLAZA_MSKK matrix, and callaza_i_bVyberOk carries the result of
 * that copy back to the press handler so it can stop the event.
 */
using System;
using System.Data;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FVPPMVSK : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Globalne premenne

        /// <summary>
        /// Kept so that CALLAZA_p_AddOn and CALLAZA_p_Bussiness can reach the business layer and
        /// the SBO application.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Assigned in CALLAZA_m_LoadForm from the form's matrix collection and null before that,
        /// so the load, double-click and copy code all rely on form load having run first.
        /// </summary>
        private CALLAZA.Base.Form.CALLAZA_Matrix callaza_i_clsMatrixSK;
        /// <summary>
        /// Serves both as the key into CALLAZA_p_Matrixes and as the item UID compared in the
        /// double-click handler.
        /// </summary>
        private const string callaza_i_sMatrixSK = "CALLAZA_MSK";

        /// <summary>
        /// Calling form, and the target of the copy in CALLAZA_m_VyberSkladoveKarty.
        /// </summary>
        private CALLAZA_FVPPMCV callaza_i_clsFVPPMCV;

        /// <summary>
        /// Shared buffer: the mandatory-field test writes its error text here, and
        /// CALLAZA_m_OznacVybratAll reuses it to hold and cut down the localized prompt.
        /// </summary>
        private String callaza_i_sErrMsg = String.Empty;
        /// <summary>
        /// SQL template containing the callaza_DatumOd, callaza_DatumDo, callaza_Typ and
        /// callaza_Ucet placeholders, set once in the constructor.
        /// </summary>
        private String callaza_i_sSelectSkladoveKarty = "";
        /// <summary>
        /// Result of the last CALLAZA_m_VyberSkladoveKarty call, read straight after it in
        /// CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE.
        /// </summary>
        private bool callaza_i_bVyberOk = false;

        #endregion

        #region Konstruktor formulara 

        public CALLAZA_FVPPMVSK(CALLAZA_AddOn callaza_a_clsAddOn, String callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
          
            // Must be set before the query lookup below, because CALLAZA_p_Bussiness reaches the
            // add-on through this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The parent must be a CALLAZA_FVPPMCV, otherwise the cast throws and the form is not
            // built.
            callaza_i_clsFVPPMCV = (CALLAZA_FVPPMCV)CALLAZA_p_ParentObject;
            // The parent's chosen button decides which query from the SQL source file is used:
            // query 1 for CALLAZA_BVSK, query 2 for anything else.
            if (callaza_i_clsFVPPMCV.CALLAZA_p_VSK == "CALLAZA_BVSK")
            {
                callaza_i_sSelectSkladoveKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            }
            else
            {
                callaza_i_sSelectSkladoveKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            }
               
        }

        #endregion

        #region Propertis

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Read from the add-on on every access rather than cached.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        #endregion

        #region Obsluha udalosti

        /// <summary>
        /// Binds the matrix and sets up the form before the base load handler runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {

            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Copies the account code of the first selected row into CALLAZA_EUCET; any error is
        /// swallowed, so a failed pick leaves the field unchanged and the base handler still runs.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            SAPbouiCOM.IChooseFromListEvent clsCFL_Event;
            String sSelected_CFL;
            SAPbouiCOM.DataTable dtCFL;
            clsCFL_Event = (SAPbouiCOM.IChooseFromListEvent)pVal;
            sSelected_CFL = clsCFL_Event.ChooseFromListUID;
            dtCFL = clsCFL_Event.SelectedObjects;

            try
            {
                if (sSelected_CFL == "CALLAZA_EUCET")
                {
                    if (dtCFL != null)
                    {
                        try
                        {
                            base.CALLAZA_p_Items["CALLAZA_EUCET"].CALLAZA_p_Value = dtCFL.GetValue("AcctCode", 0).ToString();

                        }
                        catch { }
                    }
                }

            }
            catch { }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
                
            String sItemUID;
            sItemUID = pVal.ItemUID;
            // Only a double-click on the header row (Row 0) of the CALLAZA_V column of this
            // matrix, with at least one data row present, opens the tick-all prompt.
            if (sItemUID == callaza_i_sMatrixSK)
                if  (pVal.ColUID == "CALLAZA_V" & pVal.Row == 0 & callaza_i_clsMatrixSK.CALLAZA_m_RowsCount() > 0)
                     {
                            CALLAZA_m_OznacVybratAll();
                     }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);

        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {


            String sItemUID;
            sItemUID = pVal.ItemUID;
            // Reloads the matrix after the CALLAZA_BN press has been handled.
            if (sItemUID == "CALLAZA_BN")
                CALLAZA_m_NacitajSkladoveKarty();

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Before item "1" is processed, the ticked cards are copied into the parent form.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            String sItemUID;
            sItemUID = pVal.ItemUID;
            if (sItemUID == "1")
            {
                CALLAZA_m_VyberSkladoveKarty();
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            // Checked after the base call so the base cannot turn the event back on; a failed or
            // blocked copy stops the default action of item "1" and leaves this form as it is.
            if (sItemUID == "1" && !callaza_i_bVyberOk)
                BubbleEvent = false;

        }

        #endregion

        #region Metody

        /// <summary>
        /// Freeze is released in finally, so the form is unfrozen even when setup throws.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_SboForm.PaneLevel = 1;

                callaza_i_clsMatrixSK = CALLAZA_p_Matrixes[callaza_i_sMatrixSK];

                // The choose-from-list on CALLAZA_EUCET returns AcctCode and uses a NOT_NULL
                // condition.
                base.CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EUCET", "CALLAZA_EUCET", "1", "AcctCode", SAPbouiCOM.BoConditionOperation.co_NOT_NULL, "");

                // nazov formulara podla VSK
                CALLAZA_p_SboForm.Title = CALLAZA_p_SboForm.Title + callaza_i_clsFVPPMCV.CALLAZA_p_Items[callaza_i_clsFVPPMCV.CALLAZA_p_VSK].CALLAZA_p_SboButton.Caption;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Switches to update mode before the mandatory test, then back to OK mode in finally. In
        /// the failure branch the form is unfrozen before the message box so the dialog is not
        /// hidden, and finally repeats both calls.
        /// </summary>
        private void CALLAZA_m_NacitajSkladoveKarty()
        {
            try
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_m_ModeUpdate();

                // Mandatory polia
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_i_sErrMsg))
                {
                    // String.Replace changes every occurrence of the placeholder, and each value
                    // has its quotes doubled first, so a value "a'b" is inserted as "a''b".
                    string sSelect = callaza_i_sSelectSkladoveKarty.Replace("callaza_DatumOd", CALLAZA_m_EscapeSql(CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted));
                    sSelect = sSelect.Replace("callaza_DatumDo", CALLAZA_m_EscapeSql(CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted));
                    sSelect = sSelect.Replace("callaza_Typ", CALLAZA_m_EscapeSql(CALLAZA_p_Items["CALLAZA_CTZ"].CALLAZA_p_ValueConverted));
                    sSelect = sSelect.Replace("callaza_Ucet", CALLAZA_m_EscapeSql(CALLAZA_p_Items["CALLAZA_EUCET"].CALLAZA_p_ValueConverted));

                    CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"),
                    SAPbouiCOM.BoMessageTime.bmt_Long, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                    // Cleared first so rows from an earlier load do not remain next to the new
                    // result.
                    callaza_i_clsMatrixSK.CALLAZA_m_Clear();
                    callaza_i_clsMatrixSK.CALLAZA_m_SetMatrixFromDataSupply(sSelect);

                    // Clears the loading warning once the matrix is filled.
                    CALLAZA_p_SboApplication.StatusBar.SetText("",
                   SAPbouiCOM.BoMessageTime.bmt_Long, SAPbouiCOM.BoStatusBarMessageType.smt_None);
                }
                else
                {
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_SboForm.Freeze(false);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_NacitajSkladoveKarty: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                CALLAZA_m_ModeOk();
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Null is returned unchanged; String.Replace with a null new value then removes the
        /// placeholder. Any other value has each single quote doubled, for example "x'y" becomes
        /// "x''y".
        /// </summary>
        private static string CALLAZA_m_EscapeSql(string sValue)
        {
            return sValue == null ? sValue : sValue.Replace("'", "''");
        }

        private void CALLAZA_m_VyberSkladoveKarty()
        {
            // Reset first so an exception or a blocked selection leaves the flag false.
            callaza_i_bVyberOk = false;
            try
            {
                CALLAZA_p_SboApplication.StatusBar.SetText("",
                   SAPbouiCOM.BoMessageTime.bmt_Short, SAPbouiCOM.BoStatusBarMessageType.smt_None);

                // Reads the converted record set of the stock card matrix; its CALLAZA_IC,
                // CALLAZA_MNV and CALLAZA_V columns drive both filters below.
                DataTable dtSK = callaza_i_clsMatrixSK.CALLAZA_m_GetRecordsConverted();
                // Blocks the hand-over if any ticked card with a non-empty CALLAZA_IC has
                // CALLAZA_MNV equal to '0.0'; the comparison is against the converted text, so a
                // zero formatted any other way is not caught.
                if (dtSK.Select("CALLAZA_IC<>'' AND CALLAZA_MNV='0.0' AND CALLAZA_V='Y'").GetLength(0) == 0)
                {
                    callaza_i_clsFVPPMCV.CALLAZA_p_SboForm.Freeze(true);
                    // zmazat matrix MMJK
                    callaza_i_clsFVPPMCV.CALLAZA_p_Matrixes["CALLAZA_MMJK"].CALLAZA_m_Clear();

                    callaza_i_clsFVPPMCV.CALLAZA_p_Matrixes["CALLAZA_MSKK"].CALLAZA_m_Clear();
                    // Only ticked rows with a non-empty CALLAZA_IC are copied into the calling
                    // form's matrix, which was cleared first so repeated confirms do not duplicate
                    // rows.
                    callaza_i_clsFVPPMCV.CALLAZA_p_Matrixes["CALLAZA_MSKK"].CALLAZA_m_SetMatrixFromDataRows(dtSK.Select("CALLAZA_IC<>'' AND CALLAZA_V='Y'"), true);
                    // pridat prazdny riadok
                    callaza_i_clsFVPPMCV.CALLAZA_p_Matrixes["CALLAZA_MSKK"].CALLAZA_m_AddRow();


                    // Calls the parent's CALLAZA_m_AktualizujCelkom with CALLAZA_EC1 after its
                    // rows have been replaced.
                    callaza_i_clsFVPPMCV.CALLAZA_m_AktualizujCelkom("CALLAZA_EC1");

                    callaza_i_clsFVPPMCV.CALLAZA_p_SboForm.Freeze(false);
                    // Set only after every step above has succeeded.
                    callaza_i_bVyberOk = true;
                }
                else
                {
                    // Copies nothing and only shows a warning; the flag stays false.
                    CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_VyberSkladoveKarty_03"),
                    SAPbouiCOM.BoMessageTime.bmt_Long, SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_VyberSkladoveKarty: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// The localized text is expected to hold the message followed by three button labels, all
        /// separated by '%', with '#' turned into '&amp;'. The labels are peeled off from the end:
        /// "Tick?%#Yes%#No%Cancel" gives sCancel "Cancel", sBtn2 "&amp;No", sBtn1 "&amp;Yes" and
        /// the message "Tick?". With fewer than three '%' signs, Substring(0, -1) throws, and the
        /// catch shows the error instead.
        /// </summary>
        private void CALLAZA_m_OznacVybratAll()
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OznacVybratAll_01");

                String sCancel = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                String sBtn2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                String sBtn1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                // MessageBox returns the 1-based number of the pressed button; the default button
                // is 3.
                int iVysledok=CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 3, sBtn1, sBtn2, sCancel);

                int iPocetRiadkov = callaza_i_clsMatrixSK.CALLAZA_m_RowsCount();
                // 1 ticks every row and 2 unticks every row, with rows counted from 1; the cancel
                // button (3) changes nothing.
                switch (iVysledok)
                {
                    case 1:
                        for (int i = 1; i <= iPocetRiadkov; i++)
                        {
                            callaza_i_clsMatrixSK.CALLAZA_m_SetCellValue("CALLAZA_V", i, "Y");
                        }
                        break;
                    case 2:
                        for (int i = 1; i <= iPocetRiadkov; i++)
                        {
                            callaza_i_clsMatrixSK.CALLAZA_m_SetCellValue("CALLAZA_V", i, "N");
                        }
                        break;
                }


            }                           
            catch (Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_OznacVybratAll: " + ex.Message, 1, "", "", "");
            }
        }

        #endregion
    }
}
