/*
 * Edits the cost-centre codes that a parent form holds, one matrix row per dimension, and writes
 * them back to that parent. The constructor works out which of several parent form types opened
 * the form and which item name to read. On form load the matrix is filled from the first
 * XML-defined query. The parent's codes are then laid over it in Col3, with names found through
 * the second query in Col4. A choose-from-list on Col3 offers only active entries of the row's own
 * dimension, and a pick writes code and name into that row. Pressing item "1" in update mode joins
 * all Col3 values with semicolons and stores them in the parent.
 */
#region Using
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using SAPbouiCOM;
using CALLAZA.DataAccess;
using CALLAZA.Base.Form;
using CALLAZA.Base.AddOn;
using CALLAZA.MAJETOK;
using System.Data;
#endregion

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZSODIM : CALLAZA_Form
    {

        #region VARIABLES, CONSTRUCTORS, DESTRUCTORS
        /// <summary>
        /// Runs after the base constructor, and its order matters: fields are reset first, the
        /// parent is resolved next, and the SQL is loaded last.
        /// </summary>
        public CALLAZA_FZSODIM( CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sErrMsg = string.Empty;

            // CALLAZA_m_LoadForm adds one entry to each of these four lists per condition, so the
            // same index across them describes one condition; they start empty here.
            callaza_i_alSboOperation = new ArrayList();
            callaza_i_alCondAlias = new ArrayList();
            callaza_i_alCondVal = new ArrayList();
            callaza_i_alCondRelationship = new ArrayList();
            // Must stay ahead of CALLAZA_m_SettingParentForms, which sets the parent's item name
            // here; resetting it afterwards would key every parent lookup on an empty name.
            callaza_i_sItemKST = "";
            callaza_i_sSelectNastavenia = "";
            callaza_i_sSelectOcrName = "";
            // Variables
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Resolves the parent before the form loads, because the load and write-back methods
            // read the parent field and callaza_i_sItemKST that this sets.
            CALLAZA_m_SettingParentForms();

            //Get the SQL from the XML File.

            callaza_i_sSelectNastavenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            // Query 1 fills the matrix rows. Query 2 returns a cost-centre name and contains the
            // text callaza_parameter, which the fill methods replace with an escaped code. Both
            // calls need callaza_i_clsAddOn assigned above, since CALLAZA_p_Bussiness reaches it
            // through CALLAZA_p_AddOn.
            callaza_i_sSelectOcrName = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);



        }


        /// <summary>
        /// Matches the parent's full runtime type name against the known form classes, keeps a
        /// typed reference in the matching field and copies its CALLAZA_p_ItemKST. At most one
        /// parent field gets set. A null parent or an unlisted type leaves all of them null and the
        /// item name empty, so the matrix shows only query data and the Update button writes
        /// nothing back.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804", MessageId = "type"
            , Justification = "False positive")]
        private void CALLAZA_m_SettingParentForms()
        {

            if (CALLAZA_p_ParentObject != null)
            {
                // The comparison is by exact full type name, so a subclass of one of these forms
                // falls through to default.
                switch (CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                        callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                        callaza_i_sItemKST = callaza_i_clsFDPDM.CALLAZA_p_ItemKST;
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPKM":
                        callaza_i_clsFDPKM = (CALLAZA_FDPKM)CALLAZA_p_ParentObject;
                        callaza_i_sItemKST = callaza_i_clsFDPKM.CALLAZA_p_ItemKST;
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMP":
                        callaza_i_clsFDPDMP = (CALLAZA_FDPDMP)CALLAZA_p_ParentObject;
                        callaza_i_sItemKST = callaza_i_clsFDPDMP.CALLAZA_p_ItemKST;
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDVDM":
                        callaza_i_clsFDVDM = (CALLAZA_FDVDM)CALLAZA_p_ParentObject;
                        callaza_i_sItemKST = callaza_i_clsFDVDM.CALLAZA_p_ItemKST;
                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDVKM":
                        callaza_i_clsFDVKM = (CALLAZA_FDVKM)CALLAZA_p_ParentObject;
                        callaza_i_sItemKST = callaza_i_clsFDVKM.CALLAZA_p_ItemKST;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FVINVZ":
                        callaza_i_clsFVINVZ = (CALLAZA_FVINVZ)CALLAZA_p_ParentObject;
                        callaza_i_sItemKST = callaza_i_clsFVINVZ.CALLAZA_p_ItemKST;
                        break;
                      case "CALLAZA.MAJETOK.CALLAZA_FDUM":
                        callaza_i_clsFDUM = (CALLAZA_FDUM)CALLAZA_p_ParentObject;
                        callaza_i_sItemKST = callaza_i_clsFDUM.CALLAZA_p_ItemKST;
                        break;

                    default: break;
                }
            }
        }

        #endregion

        #region PROPERTIES
        //********** BEGIN Properties ***************

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Resolved on every access through the add-on, so it only works once callaza_i_clsAddOn
        /// has been assigned in the constructor.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// Fills the form before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        //********** END Properties **********************
        #endregion

        #region BUTTONS_MENUS
        //********** BEGIN Buttons, Menus ***************

        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionTRUE(ref ItemEvent pVal
            , out bool BubbleEvent)
        {
            string sUID = ((IChooseFromListEvent)pVal).ChooseFromListUID;
            ChooseFromList oCFL = CALLAZA_p_SboForm.ChooseFromLists.Item(sUID);
            Conditions sboConditions = oCFL.GetConditions();
            try
            {
                // Only the S_OcrCode list, which CALLAZA_m_LoadForm binds to Col3, is narrowed
                // here.
                if (sUID == "S_OcrCode")
                {
                    try
                    {
                        // A row of 0 or less means the list was not opened from a matrix row, so
                        // the conditions stay as they were. Any failure is swallowed and the list
                        // opens with its previous conditions.
                        if (pVal.Row > 0)
                        {
                            // Condition 1 is the DimCode condition added second in
                            // CALLAZA_m_LoadForm, after Active at index 0. Setting it to the row
                            // number makes matrix row n offer only cost centres of dimension n.
                            // The lookup depends on that condition order.
                            sboConditions.Item(1).CondVal = pVal.Row.ToString();

                            oCFL.SetConditions(sboConditions);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch
            {
            }

            // Placed outside the try blocks so the base always assigns BubbleEvent, whatever
            // happened above.
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal
            , out bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvent = ((IChooseFromListEvent)pVal);
            string sUID = oCFLEvent.ChooseFromListUID;
            ChooseFromList oCFL = CALLAZA_p_SboForm.ChooseFromLists.Item(sUID);
            SAPbouiCOM.DataTable oDataTable = oCFLEvent.SelectedObjects;

            try
            {
                // Acts only on a pick made from a matrix row; a list closed without a choice gives
                // no selected objects.
                if (sUID == "S_OcrCode" && pVal.Row > 0 && oDataTable != null)
                {
                    try
                    {
                        // GetLineData loads row pVal.Row into the data sources bound to its
                        // columns. The two sources are then overwritten, and SetLineData writes
                        // everything back into the same row, so the row's other columns keep their
                        // own values.
                        callaza_i_clsMatrix.CALLAZA_p_SboMatrix.GetLineData(pVal.Row);

                        string PolVal;
                        UserDataSource UDataSource = CALLAZA_p_SboForm.DataSources.UserDataSources.Item(sUID);

                        // Only the first selected entry, index 0, is used, so a multi-selection
                        // keeps just its first code and name.
                        var g1 = oDataTable.GetValue("OcrCode", 0);
                        string x1 = g1.ToString();
                        PolVal = x1;
                        UDataSource.ValueEx = PolVal;

                        UDataSource = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_OcrName");
                        var g2 = oDataTable.GetValue("OcrName", 0);
                        string x2 = g2.ToString();
                        PolVal = x2;
                        UDataSource.ValueEx = PolVal;

                        callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SetLineData(pVal.Row);

                        // A pick on an unchanged form switches it to update mode. That is the mode
                        // in which pressing item "1" triggers the write-back to the parent.
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeUpdate();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);

        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal
            , out bool BubbleEvent)
        {
            string sItemUID = pVal.ItemUID;

            //The Bussiness Logic
            if (sItemUID == "1")
            {
                // Item "1" is the form's standard OK/Update button. The write-back runs before the
                // base handling and only in update mode; in any other mode the parent is left
                // untouched.
                if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                {
                    CALLAZA_m_AktualizujParentForm();
                }

            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }


        #endregion

        #region FUNCTIONS

        // Load default form settings.
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                //Switch toolbar icons
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // The matrix wrapper has to be assigned before CALLAZA_m_RefreshMatrix, which uses
                // it directly.
                callaza_i_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MODIM"];

                //Refresh the matrix
                CALLAZA_m_RefreshMatrix("CALLAZA_MODIM");

                //CFL
                callaza_i_alSboOperation.Add(BoConditionOperation.co_EQUAL);
                // Condition index 0 keeps only active entries, and cr_AND joins it to the next
                // condition.
                callaza_i_alCondAlias.Add("Active");
                callaza_i_alCondVal.Add("Y");
                callaza_i_alCondRelationship.Add(BoConditionRelationship.cr_AND);

                callaza_i_alSboOperation.Add(BoConditionOperation.co_EQUAL);
                // Condition index 1 filters by dimension. It starts at 1 and is rewritten with the
                // row number each time the list opens from a row; cr_NONE ends the chain.
                callaza_i_alCondAlias.Add("DimCode");
                callaza_i_alCondVal.Add("1");
                callaza_i_alCondRelationship.Add(BoConditionRelationship.cr_NONE);

                // S_OcrCode is the list UID that both choose-from-list handlers test for, and
                // OcrCode is the field they read back from the selection.
                callaza_i_sboCFL1 = CALLAZA_m_SetCFL_Column(CALLAZA_p_SboForm, "CALLAZA_MODIM", "Col3"
                           , "S_OcrCode", "62", "OcrCode", ref callaza_i_alSboOperation
                           , ref callaza_i_alCondAlias, ref callaza_i_alCondVal
                           , ref callaza_i_alCondRelationship);


                // Brings the form to the front, then ends in OK mode so that values written while
                // filling do not count as edits. Only a later pick or change moves the form to
                // update mode.
                if (!CALLAZA_p_SboForm.Selected) CALLAZA_p_SboForm.Select();

                //Switch form in OK mode
                CALLAZA_m_ModeOk();

            }
            catch (Exception X)
            {
                throw X;
            }


        }

        // Refresh the matrix on the form
        private void CALLAZA_m_RefreshMatrix(string callaza_a_sUID)
        {
            try
            {
                // Freezes the form so that the clear, the fill and the overlay are drawn once at
                // the Update call.
                CALLAZA_p_SboForm.Freeze(true);
                callaza_i_clsMatrix.CALLAZA_m_Clear();
                // The row count that CALLAZA_m_NacitajParentForm loops over comes from this
                // query's result, so the fill must come before the overlay.
                callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectNastavenia);

                //Naplnim matricu
                CALLAZA_m_NacitajParentForm();

                callaza_i_clsMatrix.CALLAZA_m_SelectionModeAuto();

                //Refresh
                callaza_i_clsMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);


            }
            catch (Exception X)
            {
                throw X;
            }
        }

        /// <summary>
        /// Lays the parent's values over the matrix rows. For the first four parent types, row i
        /// reads the parent item named callaza_i_sItemKST followed by i; with an item name "X", row
        /// 2 reads item "X2". The other three types keep all codes in one semicolon-separated item,
        /// which CALLAZA_m_HandleStrediska splits.
        /// </summary>
        private void CALLAZA_m_NacitajParentForm()
        {
            try
            {
                string callaza_l_sVysledna = "";
                string callaza_l_sHodnota = "";

                if ((callaza_i_clsFDPDM != null) || (callaza_i_clsFDPKM != null) 
                     || (callaza_i_clsFDPDMP != null) || (callaza_i_clsFDUM != null))
                {
                    for (sbyte i = 1; i <= callaza_i_clsMatrix.CALLAZA_m_RowsCount(); i++)
                    {
                        if (callaza_i_clsFDPDM != null)
                        {
                            callaza_l_sVysledna = callaza_i_clsFDPDM
                            .CALLAZA_p_Items[callaza_i_sItemKST + i.ToString()].CALLAZA_p_Value;
                        }
                        else if (callaza_i_clsFDPKM != null)
                        {
                            callaza_l_sVysledna = callaza_i_clsFDPKM
                            .CALLAZA_p_Items[callaza_i_sItemKST + i.ToString()].CALLAZA_p_Value;
                        }
                        else if (callaza_i_clsFDPDMP != null)
                        {
                            callaza_l_sVysledna = callaza_i_clsFDPDMP
                            .CALLAZA_p_Items[callaza_i_sItemKST + i.ToString()].CALLAZA_p_Value;
                        }
                        else if (callaza_i_clsFDUM != null)
                        {
                            callaza_l_sVysledna = callaza_i_clsFDUM
                            .CALLAZA_p_Items[callaza_i_sItemKST + i.ToString()].CALLAZA_p_Value;
                        }

                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col3", i, callaza_l_sVysledna);

                        // Col4 gets the name that query 2 returns for the code. Apostrophes in the
                        // code are doubled first so they cannot end the SQL literal.
                        callaza_l_sHodnota = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(
                              callaza_i_sSelectOcrName.Replace("callaza_parameter", CALLAZA_m_EscapeSqlLiteral(callaza_l_sVysledna)));
                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col4", i, callaza_l_sHodnota);

                    }
                }
                else if ((callaza_i_clsFDVDM != null) || (callaza_i_clsFDVKM != null) || 
                         (callaza_i_clsFVINVZ != null))
                {
                    CALLAZA_m_HandleStrediska(true);

                }

            }
            catch (Exception callaza_l_exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujParentForm:: " + callaza_l_exc.Message);
            }
        }

        /// <summary>
        /// When true, spreads the parent's semicolon-separated codes over the matrix rows in order,
        /// writing each code to Col3 and its looked-up name to Col4. When false, nothing happens.
        /// Rows beyond the number of codes get an empty code and the name query 2 gives for it.
        /// </summary>
        public void CALLAZA_m_HandleStrediska(bool callaza_a_sRozdelenie)
        {
            try
            {
                string callaza_l_sVysledna = "";
                string callaza_l_sHodnota = "";
                string callaza_l_sNazov = "";


                // Rozdelim stredisko na jednotlive riadky
                if (callaza_a_sRozdelenie)
                {
                    // If none of the three parents is set, the string stays empty and every row
                    // gets an empty code.
                    if (callaza_i_clsFDVDM != null)
                        callaza_l_sVysledna = callaza_i_clsFDVDM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value;
                    else if (callaza_i_clsFDVKM != null)
                        callaza_l_sVysledna = callaza_i_clsFDVKM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value;
                    else if (callaza_i_clsFVINVZ != null)
                        callaza_l_sVysledna = callaza_i_clsFVINVZ.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value;
                        
                    for (int i = 1; callaza_i_clsMatrix.CALLAZA_m_RowsCount() >= i; i++)
                    {
                        // Trace for "100;200" over three rows: row 1 takes "100" and leaves "200".
                        // Row 2 finds no separator, takes all of "200" and leaves "". Row 3 gets j
                        // = 0 and an empty code.
                        int j = callaza_l_sVysledna.IndexOf(";");
                        if (j < 0)
                        {
                            j = callaza_l_sVysledna.Length;
                        }
                        callaza_l_sHodnota = callaza_l_sVysledna.Substring(0, j);
                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col3", i, callaza_l_sHodnota);

                        callaza_l_sNazov = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(
                             callaza_i_sSelectOcrName.Replace("callaza_parameter", CALLAZA_m_EscapeSqlLiteral(callaza_l_sHodnota)));
                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col4", i, callaza_l_sNazov);

                        // Drops the taken code, then the separator if anything is left; an empty
                        // remainder has no separator to strip.
                        callaza_l_sVysledna = callaza_l_sVysledna.Remove(0, j);
                        if (callaza_l_sVysledna != "")
                            callaza_l_sVysledna = callaza_l_sVysledna.Remove(0, 1);
                    }


                }

            }
            catch (Exception callaza_l_exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStrediska:: " + callaza_l_exc.Message);
            }
        }

        // Doubles single quotes so the value stays inside its SQL string literal.
        private static string CALLAZA_m_EscapeSqlLiteral(string callaza_a_sValue)
        {
            // For example, a'b becomes a''b; null is returned as is.
            return callaza_a_sValue == null ? callaza_a_sValue : callaza_a_sValue.Replace("'", "''");
        }

        /// <summary>
        /// Builds the code list from Col3 of every matrix record and stores it in the single parent
        /// item named callaza_i_sItemKST. That is the same item for every parent type, even the
        /// four that the fill reads row by row.
        /// </summary>
        private void CALLAZA_m_AktualizujParentForm()
        {
            try
            {
                string callaza_l_sKODY = "";

                foreach (DataRow callaza_l_sRow in callaza_i_clsMatrix.CALLAZA_m_GetRecords().Rows)
                {
                    // Every value gets a trailing semicolon, and TrimEnd later removes all
                    // trailing ones. Codes A and B plus two empty rows give "A;B;;;" and then
                    // "A;B". An empty matrix stores an empty string.
                    callaza_l_sKODY = callaza_l_sKODY + callaza_l_sRow["Col3"].ToString() + ";";
                }     

                // For the first four parent types, the parent's own CALLAZA_m_HandleStrediska is
                // called after the value is set. A parent in OK mode is then moved to update mode.
                if (callaza_i_clsFDPDM != null)
                {
                    callaza_i_clsFDPDM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sKODY.TrimEnd(';');
                    callaza_i_clsFDPDM.CALLAZA_m_HandleStrediska(true);
                    if (callaza_i_clsFDPDM.CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        callaza_i_clsFDPDM.CALLAZA_m_ModeUpdate();
                    }
                }
                else if (callaza_i_clsFDPKM != null)
                {
                    callaza_i_clsFDPKM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sKODY.TrimEnd(';');
                    callaza_i_clsFDPKM.CALLAZA_m_HandleStrediska(true);

                    if (callaza_i_clsFDPKM.CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        callaza_i_clsFDPKM.CALLAZA_m_ModeUpdate();
                    }
                }
                else if (callaza_i_clsFDPDMP != null)
                {
                    callaza_i_clsFDPDMP.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sKODY.TrimEnd(';');
                    callaza_i_clsFDPDMP.CALLAZA_m_HandleStrediska(callaza_i_sItemKST, true);

                    if (callaza_i_clsFDPDMP.CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        callaza_i_clsFDPDMP.CALLAZA_m_ModeUpdate();
                    }
                }
                else if (callaza_i_clsFDUM != null)
                {
                    callaza_i_clsFDUM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sKODY.TrimEnd(';');
                    callaza_i_clsFDUM.CALLAZA_m_HandleStrediska(true);

                    if (callaza_i_clsFDUM.CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        callaza_i_clsFDUM.CALLAZA_m_ModeUpdate();
                    }
                }
                else if (callaza_i_clsFDVDM != null)
                {
                    // For the last three parent types only the item value is set; their mode is
                    // not touched here.
                    callaza_i_clsFDVDM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sKODY.TrimEnd(';');

                }
                else if (callaza_i_clsFDVKM != null)
                {
                    callaza_i_clsFDVKM.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sKODY.TrimEnd(';');

                }
                else if (callaza_i_clsFVINVZ != null)
                {
                    callaza_i_clsFVINVZ.CALLAZA_p_Items[callaza_i_sItemKST].CALLAZA_p_Value = callaza_l_sKODY.TrimEnd(';');

                }


            }
            catch (Exception callaza_l_exc)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujParentForm:: " + callaza_l_exc.Message);
            }
        }
        #endregion
    }
}
