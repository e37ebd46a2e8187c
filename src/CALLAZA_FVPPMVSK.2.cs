/*
 * Lets the user filter records by two dates, a type and an account, load the matching rows into a
 * matrix, mark rows, and copy the marked rows into the parent CALLAZA_FVPPMCV form. The
 * constructor picks one of two SQL templates from an XML source based on the parent's
 * CALLAZA_p_VSK value. On load, the matrix wrapper, the account choose-from-list and the title are
 * set up. The "CALLAZA_BN" button fills the matrix from the template, and a double-click on the
 * header of column CALLAZA_V marks or unmarks all rows. Pressing item "1" runs the transfer before
 * the base handler does.
 */
using System;
using System.Data;
using System.Linq;
using SAPbobsCOM;
using SAPbouiCOM;
using System.Windows.Forms;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FVPPMVSK : CALLAZA.Base.Form.CALLAZA_Form
    {

        #region "Konstruktori, Init"

        //====================================================================================================
        public CALLAZA_FVPPMVSK(CALLAZA_AddOn callaza_a_clsAddOn, String callaza_a_sFormName, Object callaza_a_ParentObject)  : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {            

            try
            {
                this.callaza_i_sErrMsg = String.Empty;

                #region "Nastav zdrojove SQL statementy"
                // The template starts empty so the field always has a value, even if the XML
                // lookup below throws.
                this.callaza_i_sSelectSkladoveKarty = "";
                #endregion
               
                // This assignment must come before the SELECT lookup below, because
                // CALLAZA_p_Bussiness reaches the business object through this field.
                this.callaza_i_clsAddOn = callaza_a_clsAddOn;
                // The parent object must be a CALLAZA_FVPPMCV form; any other type throws an
                // InvalidCastException here, and the catch rethrows it out of the constructor.
                this.callaza_i_clsFVPPMCV = ((CALLAZA_FVPPMCV)this.CALLAZA_p_ParentObject);

                #region "Nastav SELECT podla typu hlavicky VSK"

                // Select 1 is used when the parent's VSK value is "CALLAZA_BVSK" and select 2
                // otherwise; either text is a template whose placeholders are filled in
                // CALLAZA_m_NacitajSkladoveKarty.
                if(this.callaza_i_clsFVPPMCV.CALLAZA_p_VSK == "CALLAZA_BVSK")
                    this.callaza_i_sSelectSkladoveKarty = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                else
                    this.callaza_i_sSelectSkladoveKarty = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
                #endregion

                
               
            }
            catch (Exception ex)
            {
                throw ex;
            }            

        }

        #endregion Konstruktori, Init

        #region "Gettre, Settre"
        
        /// <summary>
        /// Hides the base property and returns the add-on stored by the constructor, typed as
        /// CALLAZA_AddOn.
        /// </summary>
        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Always resolved through the add-on, so it is usable only once callaza_i_clsAddOn is set.
        /// </summary>
        public new CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }
        
        #endregion Gettre, Settre

        #region «Eventove metody



        /// <summary>
        /// The form is prepared before the base load handler runs, so the cached matrix and the
        /// choose-from-list exist by the time base code executes.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvento = ((IChooseFromListEvent)(pVal));
            String sCFL_ID = oCFLEvento.ChooseFromListUID;            
            SAPbouiCOM.DataTable oDataTable = oCFLEvento.SelectedObjects;


            try
            {
                //* CHOOSE FROM LIST Ucetni skupina
                if (sCFL_ID == "CALLAZA_EUCET" && oDataTable != null)
                {

                    try
                    {
                        // Only the AcctCode of the first selected row is copied; the inner catch
                        // ignores failures such as an empty selection, leaving the field
                        // unchanged.
                        this.CALLAZA_p_Items.get_Item("CALLAZA_EUCET").CALLAZA_p_Value = (string)oDataTable.GetValue("AcctCode", 0).ToString();
                    }
                    catch
                    {

                    }
                   
                }

            }
            catch
            {

            }
            // The base handler is called whether or not the account was copied, and it sets
            // BubbleEvent.
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out Boolean BubbleEvent)
        {
            // Row 0 is the column header, so this reacts only to a header double-click on
            // CALLAZA_V of the record matrix, and only when the matrix has at least one row.
            if(pVal.ItemUID == this.callaza_i_sMatrixSK && pVal.ColUID == "CALLAZA_V" & pVal.Row == 0 & this.callaza_i_clsMatrixSK.CALLAZA_m_RowsCount() > 0)
            {
                this.CALLAZA_m_OznacVybratAll();
            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_BN")
            {
                // Runs in the after-action phase of the "CALLAZA_BN" press.
                this.CALLAZA_m_NacitajSkladoveKarty();
                
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Runs in the before-action phase, so the rows are copied to the parent before base
            // handling of item "1".
            if (pVal.ItemUID == "1")
            {
                this.CALLAZA_m_VyberSkladoveKarty();                
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }




        #endregion «Eventove metody


        #region "Moje metody"

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar icons are switched off for this form.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                // The freeze is always lifted in the finally block, even when setup throws.
                this.CALLAZA_p_SboForm.Freeze(true);
                this.CALLAZA_p_SboForm.PaneLevel = 1;

                // The cached matrix wrapper is used by the load, select and mark-all methods, so
                // those rely on this load having run.
                this.callaza_i_clsMatrixSK = this.CALLAZA_p_Matrixes.get_Item(this.callaza_i_sMatrixSK);

                // Binds the choose-from-list to the CALLAZA_EUCET field, with the condition that
                // AcctCode is not null.
                this.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EUCET", "CALLAZA_EUCET", "1", "AcctCode", BoConditionOperation.co_NOT_NULL, "");

                // The caption of the parent's button whose UID equals the parent's VSK value is
                // appended to this form's title.
                this.CALLAZA_p_SboForm.Title = this.CALLAZA_p_SboForm.Title + this.callaza_i_clsFVPPMCV.CALLAZA_p_Items.get_Item(this.callaza_i_clsFVPPMCV.CALLAZA_p_VSK).CALLAZA_p_SboButton.Caption;
            }
            catch (Exception ex)
            {               
                throw ex;
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }
        

           
        private void CALLAZA_m_NacitajSkladoveKarty()
        {


            try
            {
                
                this.CALLAZA_p_SboForm.Freeze(true);



                // The form enters update mode while loading; the finally block always returns it
                // to OK mode.
                this.CALLAZA_m_ModeUpdate();

                // On failure the mandatory-item test writes the message into callaza_i_sErrMsg,
                // and the else branch shows it.
                if(this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out this.callaza_i_sErrMsg))
                {
                    
                    
                    // The placeholders are replaced as plain text with the fields' converted
                    // values.
                    String sSql = this.callaza_i_sSelectSkladoveKarty.Replace("callaza_DatumOd", this.CALLAZA_p_Items.get_Item("CALLAZA_EDOD").CALLAZA_p_ValueConverted);

                    sSql = sSql.Replace("callaza_DatumDo", this.CALLAZA_p_Items.get_Item("CALLAZA_EDDO").CALLAZA_p_ValueConverted);

                    sSql = sSql.Replace("callaza_Typ", this.CALLAZA_p_Items.get_Item("CALLAZA_CTZ").CALLAZA_p_ValueConverted);

                    // Only the account value has its quotes doubled, so an input such as O'B
                    // becomes O''B and stays inside its SQL string literal.
                    sSql = sSql.Replace("callaza_Ucet", this.CALLAZA_p_Items.get_Item("CALLAZA_EUCET").CALLAZA_p_ValueConverted.Replace("'", "''"));
                    
                    // A loading notice is shown for the duration of the query and then cleared by
                    // the empty message below.
                    this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                    // The matrix is cleared before refilling so that rows from an earlier load are
                    // not kept.
                    this.callaza_i_clsMatrixSK.CALLAZA_m_Clear();
                    this.callaza_i_clsMatrixSK.CALLAZA_m_SetMatrixFromDataSupply(sSql);
                    this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);


                }
                // * Ak nesplna testu zakladnych polozek
                else
                {
                    // OK mode is restored and the form unfrozen before the modal message so it
                    // stays usable behind it; the finally block repeats both steps harmlessly.
                    this.CALLAZA_m_ModeOk();
                    this.CALLAZA_p_SboForm.Freeze(false);
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }



            }
            catch (Exception ex)
            {
                // Errors are reported with the form and method name and are not rethrown.
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_NacitajSkladoveKarty: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                this.CALLAZA_m_ModeOk();
                this.CALLAZA_p_SboForm.Freeze(false);
            }

        }

        private void CALLAZA_m_VyberSkladoveKarty()
        {

            System.Data.DataTable oTable;


            try
            {
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);

                oTable = this.callaza_i_clsMatrixSK.CALLAZA_m_GetRecordsConverted();


                
                // If any marked row has a non-empty CALLAZA_IC and CALLAZA_MNV equal to the string
                // '0.0', nothing is copied and a warning is shown instead.
                if(oTable.Select("CALLAZA_IC<>'' AND CALLAZA_MNV='0.0' AND CALLAZA_V='Y'").GetLength(0) == 0)
                {
                    this.callaza_i_clsFVPPMCV.CALLAZA_p_SboForm.Freeze(true);
                    // Both parent matrices are cleared, then CALLAZA_MSKK receives every marked
                    // row with a non-empty CALLAZA_IC, gets one extra row appended, and the parent
                    // total for CALLAZA_EC1 is recomputed.
                    this.callaza_i_clsFVPPMCV.CALLAZA_p_Matrixes.get_Item("CALLAZA_MMJK").CALLAZA_m_Clear();
                    this.callaza_i_clsFVPPMCV.CALLAZA_p_Matrixes.get_Item("CALLAZA_MSKK").CALLAZA_m_Clear();
                    this.callaza_i_clsFVPPMCV.CALLAZA_p_Matrixes.get_Item("CALLAZA_MSKK").CALLAZA_m_SetMatrixFromDataRows(oTable.Select("CALLAZA_IC<>'' AND CALLAZA_V='Y'"), true);
                    this.callaza_i_clsFVPPMCV.CALLAZA_p_Matrixes.get_Item("CALLAZA_MSKK").CALLAZA_m_AddRow();
                    this.callaza_i_clsFVPPMCV.CALLAZA_m_AktualizujCelkom("CALLAZA_EC1");
                    this.callaza_i_clsFVPPMCV.CALLAZA_p_SboForm.Freeze(false);


                    
                }

                else
                {
                    this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VyberSkladoveKarty_03"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                }
                



            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_VyberSkladoveKarty: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }


        }

        private void CALLAZA_m_OznacVybratAll()
        {
            int iAction;
            String sLngOK, sLngSi_ponechat, sLngSi_prepysat;
            int iTotalRow;

            try
            {

                
                // The text holds the prompt followed by three button labels, each preceded by '%'.
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OznacVybratAll_01");

                // Segments are peeled off from the end, turning '#' into '&'. For "Q%A%B%C",
                // sLngOK is "C", sLngSi_prepysat is "B", sLngSi_ponechat is "A", and the prompt is
                // "Q". With fewer than three '%', Substring(0, -1) throws and the catch reports
                // it.
                sLngOK = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%")+1).Replace("#", "&"); this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                sLngSi_prepysat = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&"); this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
                sLngSi_ponechat = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&"); this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));

                // The dialog has three buttons, ponechat first, and returns 1, 2 or 3 for the
                // button pressed.
                iAction = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 3, sLngSi_ponechat, sLngSi_prepysat, sLngOK);

                iTotalRow = this.callaza_i_clsMatrixSK.CALLAZA_m_RowsCount();

                // Choice 1 marks every row "Y", choice 2 marks every row "N", and choice 3 leaves
                // the marks unchanged; matrix rows are numbered from 1.
                switch(iAction)
                {
                    //* Si ponechat
                    case 1:
                        for(int vI = 1; vI <= iTotalRow; vI ++)
                        {
                            this.callaza_i_clsMatrixSK.CALLAZA_m_SetCellValue("CALLAZA_V", vI, "Y");
                        }
                        break;
                    //* Si prepsat
                    case 2:
                        for (int vI = 1; vI <= iTotalRow; vI++)
                        {
                            this.callaza_i_clsMatrixSK.CALLAZA_m_SetCellValue("CALLAZA_V", vI, "N");
                        }
                        break;
                    //* OK
                    default:                        
                        break;
                }


            }
            catch (Exception ex)
            {
                // Failures are reported in a message box and are not rethrown.
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_OznacVybratAll: " + ex.Message, 1, "", "", "");
            }
        }
        #endregion "Moje metody"
    }
}
