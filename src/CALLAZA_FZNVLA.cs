/*
 * Shows a matrix loaded from select 1 of the form's SQL source, where each row carries
 * account-code columns, a cost-centre column and other values. Users edit these by typing or
 * through choose-from-list pickers. Edits are copied into the row's user data sources and switch
 * an OK-mode form to update mode. Pressing item "1" in update mode first checks the rows and asks
 * Yes/No if anything looks inconsistent. It then writes each row into user fields of the
 * ItemProperties record keyed by CALLAZA_VID, inside one transaction, and reloads the matrix on
 * success.
 */
using System;
using System.Collections;

using System.Data;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;

using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FZNVLA : CALLAZA_Form
    {
        /// <summary>
        /// Kept so CALLAZA_p_AddOn and CALLAZA_p_Bussiness can reach the add-on; set once in the
        /// constructor.
        /// </summary>
        CALLAZA_AddOn callaza_i_clsAddOn = null;

        /// <summary>
        /// Wrapper for matrix CALLAZA_MVLA. It is null until CALLAZA_m_LoadForm assigns it, so
        /// every handler that touches the matrix relies on the load having run first.
        /// </summary>
        CALLAZA_Matrix callaza_i_clsMatrix = null;

        /// <summary>
        /// Snapshot of the matrix rows taken by CALLAZA_m_TestUdajov and read by
        /// CALLAZA_m_AktualizaciaUdajov, so the update writes exactly the rows that were checked;
        /// the test must run before the update.
        /// </summary>
        System.Data.DataTable callaza_i_dtMatrixUdaje = null;

        /// <summary>
        /// Rebuilt by CALLAZA_m_TestUdajov from up to three localized messages joined by CRLF.
        /// </summary>
        string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Select 1 of the SQL source, used unchanged each time the matrix is refilled.
        /// </summary>
        string callaza_i_sSelectNastavenia = "";

        /// <summary>
        /// Select 2 of the SQL source, a template with placeholders callaza_parameter1 to
        /// callaza_parameter5. Callers replace them on a local copy, so the template stays intact
        /// for the next call.
        /// </summary>
        string callaza_i_sSelectFormatAccount = "";

        /// <summary>
        /// Reads both select templates once, after the base form constructor has run.
        /// </summary>
        public CALLAZA_FZNVLA(CALLAZA_AddOn callaza_a_clsAddOn, String callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            callaza_i_sSelectNastavenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1); 
            callaza_i_sSelectFormatAccount = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
        }

        /// <summary>
        /// Prístup na Add-On
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }


        /// <summary>
        /// Prístup na obchodnú vrstvu Add-Onu
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                // Resolved through the add-on on every access rather than cached.
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// Udalosť po načítaní formulára
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // Matrix and pickers are set up before the base load handling runs.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Výber zo zoznamu
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The picker result is applied before the base handler, which sets BubbleEvent.
            CALLAZA_m_HandleChooseFromList(ref pVal);
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Validácie na mieste
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string sItemId = pVal.ItemUID;

            // Only edits in matrix CALLAZA_MVLA that actually changed a cell are handled; the
            // column test below picks account columns, e.g. CALLAZA_U1.
            if (sItemId == "CALLAZA_MVLA" && pVal.ItemChanged)
            {
                try
                {
                    //--- zmena v matrixe na udajoch - segmentačný kód účtu
                    if (pVal.ColUID.IndexOf("CALLAZA_U") > -1 && pVal.ColUID.IndexOf("1") > -1)
                    {
                        //--- získanie hodnoty matrixe
                        string sValueMatrix = callaza_i_clsMatrix.CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);

                        // Stays empty when the typed cell is empty, so clearing the cell also
                        // clears the stored primary code.
                        string sValueSeg = "";

                        //--- vytvoriť segmentovaný kód účtu
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation && sValueMatrix != "")
                        {
                            // Single quotes in the typed value are doubled so it stays inside the
                            // SQL literal, e.g. O'B becomes O''B. The other placeholders get "2",
                            // "1", "" and "--", the reverse pairing of the one used in
                            // CALLAZA_m_HandleChooseFromList. The lookup result is the first value
                            // of the first record.
                            string sSelect = callaza_i_sSelectFormatAccount.Replace("callaza_parameter1", sValueMatrix.Replace("'", "''"));
                            sSelect = sSelect.Replace("callaza_parameter2", "2");
                            sSelect = sSelect.Replace("callaza_parameter3", "1");
                            sSelect = sSelect.Replace("callaza_parameter4", "");
                            sSelect = sSelect.Replace("callaza_parameter5", "--");

                            sValueSeg = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelect);
                        }
                        else
                        {
                            // Without segmentation, or for an empty cell, the typed text is stored
                            // as the primary code unchanged.
                            sValueSeg = sValueMatrix;
                        }

                        //--- nastavenie hodnoty to UserDataSource pre (primárny) kód účtu
                        callaza_i_clsMatrix.CALLAZA_p_SboMatrix.GetLineData(pVal.Row);
                        // Hidden primary-code source has the column ID without its trailing "1",
                        // e.g. "CALLAZA_U1" maps to "S_CALLAZA_U".
                        CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_" + pVal.ColUID.TrimEnd('1')).ValueEx = sValueSeg;
                        // GetLineData loaded the row into the user data sources first, so
                        // SetLineData writes back the row's other columns together with the new
                        // primary code.
                        callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SetLineData(pVal.Row);

                        // Switching to update mode only from OK mode turns button "1" into a save,
                        // which the item-pressed handler relies on.
                        if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeUpdate();
                        }
                    }

                }
                catch 
                { 
                }

            }
            // The base handler always runs, even when the block above failed silently.
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
  

        /// <summary>
        /// Stlačenie tlačidla
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Starts as true and becomes false only when the save fails, which cancels the press
            // and skips the base handler.
            BubbleEvent = true;
            string sItemId = pVal.ItemUID;


            // Saving happens only for item "1" in update mode. In other modes the press goes
            // straight to the base handler.
            if (sItemId == "1" && pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
            {
                // On success the matrix is reloaded from the database with freezing, so it shows
                // the stored values.
                if (CALLAZA_m_AktualizaciaUdajov())
                {
                    CALLAZA_m_RefreshUdaje(true);
                }
                else
                {
                    BubbleEvent = false;
                }
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            
        }
        

        /// <summary>
        /// Načítanie formulára
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Disables all six toolbar icons this base method controls for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // Freezes the form for the whole load; the finally block unfreezes it even when
                // loading throws.
                CALLAZA_p_SboForm.Freeze(true);

                // Must be assigned before CALLAZA_m_RefreshUdaje, which uses this field.
                callaza_i_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MVLA"];
                // Passes false because the form is already frozen here.
                CALLAZA_m_RefreshUdaje(false);

                string sColId;
                foreach (CALLAZA_ColumnMtx callaza_i_clsColumnMtx in CALLAZA_p_Matrixes["CALLAZA_MVLA"].CALLAZA_p_ColumnsMtx)
                {
                    sColId = callaza_i_clsColumnMtx.CALLAZA_p_ColumnUID;

                    //--- ChooseFromList kódov účtov
                    if (sColId.IndexOf("CALLAZA_U") > -1 && sColId.IndexOf("1") > -1)
                    {
                        // Account columns, e.g. CALLAZA_U1, get a picker bound through the column
                        // alias with arguments "1" and "AcctCode" and the condition Postable equal
                        // to Y. The matching rule is the same as in the validate handler.
                        CALLAZA_m_SetCFL_Column(CALLAZA_p_SboForm, "CALLAZA_MVLA", sColId, callaza_i_clsColumnMtx.CALLAZA_p_ColumnAlias,
                            "1", "AcctCode", BoConditionOperation.co_EQUAL, "Postable", "Y");
                    }

                    //--- ChooseFromList nákladových stredísk
                    if (sColId == "CALLAZA_KST")
                    {
                        // The cost-centre column gets a picker with arguments "61" and "PrcCode"
                        // and a not-null condition on PrcCode.
                        CALLAZA_m_SetCFL_Column(CALLAZA_p_SboForm, "CALLAZA_MVLA", sColId, callaza_i_clsColumnMtx.CALLAZA_p_ColumnAlias,
                            "61", "PrcCode", BoConditionOperation.co_NOT_NULL, "PrcCode", "");
                    }
                }

                //--- oznamujem systému, že tento formulár je aktívny (nemusí to byť celá aplikácia)
                if (!CALLAZA_p_SboForm.Selected)
                {
                    // Select() is called only when the form is not already selected.
                    CALLAZA_p_SboForm.Select();
                }

                //--- Nastavenie módu
                CALLAZA_m_ModeOk();
            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }
        }
  
        /// <summary>
        /// Načítanie údajov do matrixy
        /// </summary>
        private void CALLAZA_m_RefreshUdaje(bool callaza_a_bFreeze)
        {
            try
            {
                // Freezes only on request: the load passes false because it already froze the
                // form, and the post-save reload passes true.
                if (callaza_a_bFreeze)
                {
                    CALLAZA_p_SboForm.Freeze(true);
                }

                // Clears the wrapper, refills the SBO matrix from the settings select and then
                // refreshes the wrapper, in that order, so old rows never mix with new ones.
                callaza_i_clsMatrix.CALLAZA_m_Clear();
                CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MVLA", callaza_i_sSelectNastavenia);
                callaza_i_clsMatrix.CALLAZA_m_Update();
              
            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                if (callaza_a_bFreeze)
                {
                    CALLAZA_p_SboForm.Freeze(false);
                }
            }
        }


        /// <summary>
        /// Test udajov pre aktualizáciu
        /// </summary>
        /// <returns></returns>
        private bool CALLAZA_m_TestUdajov()
        {
            // Stays false when the user answers No or when any exception is caught below.
            bool bOk = false;
            try
            {
                // Reads the current matrix content into the shared snapshot used later by the
                // update.
                callaza_i_dtMatrixUdaje = callaza_i_clsMatrix.CALLAZA_m_GetRecords();

                string sMjk;
                bool bPrazdneData = false;
                bool bPrazdneBunky = false;
                DataRow drMtxRow;

                string sColumnName = "";
                // Rows with CALLAZA_MJK = "Y" must have every cell filled and a positive
                // CALLAZA_OS; other rows must have all non-identifying cells empty and CALLAZA_OS
                // not positive.
                for (int iRow = 0; iRow < callaza_i_clsMatrix.CALLAZA_m_RowsCount(); iRow++)
                {
                    // Matrix rows and snapshot rows are taken to be in the same order.
                    drMtxRow = callaza_i_dtMatrixUdaje.Rows[iRow];
                    sMjk = drMtxRow["CALLAZA_MJK"].ToString();

                    for (int iCol = 0; iCol < callaza_i_dtMatrixUdaje.Columns.Count; iCol++)
                    {
                        sColumnName = callaza_i_dtMatrixUdaje.Columns[iCol].ColumnName;

                        //--- riadok označený Áno - všetky údaje musia byť zadané
                        if (sMjk == "Y")
                        {
                            if (drMtxRow[iCol].ToString() == "")
                            {
                                bPrazdneData = true;
                            }

                            //--- hodnota v stĺpci CALLAZA_OS musí byť kladná
                            if (sColumnName == "CALLAZA_OS" && int.Parse(drMtxRow[iCol].ToString()) <= 0)
                            {
                                // A Y row with CALLAZA_OS of 0 or -3 is flagged like an empty
                                // cell. An empty or non-numeric value makes int.Parse throw, which
                                // ends the check through the catch below with false.
                                bPrazdneData = true;
                            }
                            
                        }

                        //--- riadok neoznačený Áno - údaje majú byť prázdne
                        else
                        {
                            //--- identifikačné stĺpce netestuj
                            if (sColumnName != "CALLAZA_VID" && sColumnName != "CALLAZA_VLAS" && sColumnName != "CALLAZA_MJK")
                            {
                                //--- hodnota v stĺpci CALLAZA_OS nesmie byť kladná
                                if (sColumnName == "CALLAZA_OS")
                                {
                                    // For non-Y rows, a value such as 5 is flagged, while 0 or a
                                    // negative number passes.
                                    if (int.Parse(drMtxRow[iCol].ToString()) > 0)
                                    {
                                        bPrazdneBunky = true;
                                    }
                                }
                                else //--- ostatné stĺpce musia byť prázdne
                                {
                                    if (drMtxRow[iCol].ToString() != "")
                                    {
                                        bPrazdneBunky = true;
                                    }
                                }
                            }
                        }
                    }
                }


                //--- zostavenie chybového hlásenia
                string sCr;
                // sCr holds the separator, so CRLF goes only between message parts that are
                // present.
                sCr = "";
                callaza_i_sErrMsg = "";

                //--- chýbajúce hodnoty v riadkoch Áno (CALLAZA_MJK = Y)
                if (bPrazdneData)
                {
                    // Message 01 reports Y rows with empty cells or a non-positive CALLAZA_OS.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_01");
                    sCr = "\r\n";
                }

                //--- zadané hodnoty v ostatných riadkoch
                if (bPrazdneBunky)
                {
                    // Message 02 reports non-Y rows that still hold values.
                    callaza_i_sErrMsg = callaza_i_sErrMsg + sCr + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_02");
                    sCr = "\r\n";
                }


                if (bPrazdneData | bPrazdneBunky)
                {
                    // Message 03 is always appended last whenever either finding exists.
                    callaza_i_sErrMsg = callaza_i_sErrMsg + sCr + CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_03");

                    //--- hlášku, či pokračovať v aktualizácii údajov
                    if (CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                    {
                        // The box has two buttons, and answering with the first one (the Yes text)
                        // returns 1, so the user can save despite the findings.
                        bOk = true;
                    }
                }
                else
                {
                    // With no findings, the save proceeds without any prompt.
                    bOk = true;
                }
            }
            catch (Exception exc)
            {
                ((SAPbouiCOM.Application)CALLAZA_p_SboApplication).MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_TestUdajov: " + exc.Message, 1, "", "", "");
            }
            return bOk;
        }

        /// <summary>
        /// Aktualizácia údajov
        /// </summary>
        /// <returns></returns>
        private bool CALLAZA_m_AktualizaciaUdajov()
        {
            bool bOk = false;
            try
            {
                // The check also fills callaza_i_dtMatrixUdaje, which the loops below read.
                if (CALLAZA_m_TestUdajov())
                {
                    // One ItemProperties object is reused for every row by loading it by key.
                    ItemProperties sboItemPr = (ItemProperties)CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItemProperties);

                    // A transaction is started only when none is open.
                    if (!CALLAZA_p_SboCompany.InTransaction)
                    {
                        CALLAZA_p_SboCompany.StartTransaction();
                    }

                    //--- načítanie názvov stĺpcov do HashTable
                    int iId;
                    bool bChyba = false;
                    Hashtable insHash = new Hashtable();
                    foreach (System.Data.DataColumn dataColumn in callaza_i_dtMatrixUdaje.Columns)
                    {
                        string sColumnName = dataColumn.ColumnName;
                        // Identifying columns and the displayed account columns (containing "1")
                        // are not saved; each remaining column is written to the user field with
                        // prefix "U_", e.g. CALLAZA_KST to U_CALLAZA_KST.
                        if (sColumnName != "CALLAZA_VID" && sColumnName != "CALLAZA_VLAS" && dataColumn.ColumnName.IndexOf("1") == -1)
                        {
                            // Key is the matrix column name, value the target user field, so a
                            // row's cell is looked up by key and written to the mapped field.
                            insHash.Add(dataColumn.ColumnName, "U_" + dataColumn.ColumnName);
                        }
                    }

                    //--- načítanie dát a aktualizácia
                    foreach (System.Data.DataRow dataRow in callaza_i_dtMatrixUdaje.Rows)
                    {
                        // CALLAZA_VID is the record key. A row whose key is not found by GetByKey
                        // is skipped without an error.
                        iId = int.Parse(dataRow["CALLAZA_VID"].ToString());

                        if (sboItemPr.GetByKey(iId))
                        {
                            foreach (string sColName in insHash.Keys)
                            {
                                // Every field is assigned the cell's string form, whatever the
                                // column's type.
                                sboItemPr.UserFields.Fields.Item(insHash[sColName].ToString()).Value = dataRow[sColName].ToString();
                            }

                            // A non-zero result shows the company's last error and stops the loop,
                            // so later rows are not attempted.
                            if (sboItemPr.Update() != 0)
                            {
                                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_Bussiness.CALLAZA_m_CompanyGetLastErrorMessage(), 1, "", "", "");
                                bChyba = true;
                                break;
                            }
                        }
                    }


                    if (!bChyba && CALLAZA_p_SboCompany.InTransaction)
                    {
                        // Commits when no row failed, including a transaction that was already
                        // open before this call.
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                    }


                    // Remains false when the check was rejected or the user answered No.
                    bOk = !bChyba;
                }

            }
            catch (Exception exc)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizaciaUdajov: " + exc.Message, 1, "", "", "");
            }
            finally
            {
                // Anything still open here, after a failed update or an exception, is rolled back.
                // After a commit InTransaction is false, so nothing happens.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return bOk;
        }


        /// <summary>
        /// Ovládanie Chooser formuláru - kód účtu / nákladové stredisko
        /// </summary>
        /// <param name="pVal"></param>
        private void CALLAZA_m_HandleChooseFromList(ref ItemEvent pVal)
        {
            // The picker ID doubles as the name of the user data source that receives the value,
            // e.g. S_CALLAZA_KST.
            IChooseFromListEvent oCFLEvento = (IChooseFromListEvent)pVal;
            string sCFL_ID = oCFLEvento.ChooseFromListUID;
            IChooseFromList oCFL = CALLAZA_p_SboForm.ChooseFromLists.Item(sCFL_ID);
            SAPbouiCOM.DataTable sboDataTable = oCFLEvento.SelectedObjects;

            try
            {
                string sValue;
                // The cost-centre picker writes only its own data source.
                if (sCFL_ID == "S_CALLAZA_KST")
                {
                    // Acts only for a matrix row (Row > 0) when selected objects are present.
                    if (pVal.Row > 0 && sboDataTable != null)
                    {
                        // Only the first selected object is used.
                        sValue = sboDataTable.GetValue("PrcCode", 0).ToString();
                        try
                        {
                            // Same GetLineData, set and SetLineData sequence as in the validate
                            // handler, so the row's other columns are kept.
                            callaza_i_clsMatrix.CALLAZA_p_SboMatrix.GetLineData(pVal.Row);
                            CALLAZA_p_SboForm.DataSources.UserDataSources.Item(sCFL_ID).ValueEx = sValue;
                            callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SetLineData(pVal.Row);
                            if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                            {
                                CALLAZA_m_ModeUpdate();
                            }
                        }
                        catch { }
                    }
                }
                else
                {
                    //--- nastaviť textovú hodnotu pre číselný kód účtu
                    if (pVal.Row > 0 && sboDataTable != null)
                    {
                        // Raw code from the first selected object; it always goes to the
                        // primary-code source below.
                        string sValuePrimary = sboDataTable.GetValue("AcctCode", 0).ToString();

                        //--- pre segmnetované kódy účtu - ale len pre primárny kód účtu
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                        {
                            // Same template as the validate handler, but with "1", "2", "--" and
                            // "" in placeholders 2 to 5. The result becomes the displayed value.
                            string sSelect = callaza_i_sSelectFormatAccount.Replace("callaza_parameter1", sValuePrimary.Replace("'", "''"));
                            sSelect = sSelect.Replace("callaza_parameter2", "1");
                            sSelect = sSelect.Replace("callaza_parameter3", "2");
                            sSelect = sSelect.Replace("callaza_parameter4", "--");
                            sSelect = sSelect.Replace("callaza_parameter5", "");

                            sValue = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(sSelect);
                        }
                        else
                        {
                            // Without segmentation, the displayed and primary sources both get the
                            // same AcctCode.
                            sValue = sboDataTable.GetValue("AcctCode", 0).ToString();
                        }


                        // --- nastaviť hodnotu aj UserDataSource pre CFL a aj pre segmentopaný kód účtu
                        try
                        {
                            callaza_i_clsMatrix.CALLAZA_p_SboMatrix.GetLineData(pVal.Row);
                            // For picker S_CALLAZA_U1, S_CALLAZA_U1 gets the displayed value and
                            // S_CALLAZA_U gets the raw AcctCode.
                            CALLAZA_p_SboForm.DataSources.UserDataSources.Item(sCFL_ID).ValueEx = sValue;
                            CALLAZA_p_SboForm.DataSources.UserDataSources.Item(sCFL_ID.TrimEnd('1')).ValueEx = sValuePrimary;
                            callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SetLineData(pVal.Row);
                            if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                            {
                                CALLAZA_m_ModeUpdate();
                            }
                        }
                        catch { }

                    }
                }
            }

            catch
            {
            }

        }
    }

}
