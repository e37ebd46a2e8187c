/*
 * Lets the user edit one OcrCode per dimension for a parent form, then writes the result back to
 * that parent. The constructor finds the parent by its runtime type name and keeps a reference to
 * it and its item key. It also loads two SQL texts: one fills the dimension rows, the other looks
 * up the name for a code. On form load the first query fills the matrix, and Col3 and Col4 are
 * then filled from the parent's items, either one item per dimension or one ';'-separated item
 * split by CALLAZA_m_HandleStrediska. Picking a code in Col3 through a choose-from-list filtered
 * to the row's dimension puts the form in update mode, and pressing button "1" joins Col3 into a
 * ';'-separated string stored in the parent.
 */
using System;
using System.Collections;
using System.Data;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZSODIM : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Order matters here: the parent reference, its item key and both SQL texts are all set
        /// before CALLAZA_m_LoadForm runs on the form-load event, which fills the matrix from them
        /// without further setup.
        /// </summary>
        public CALLAZA_FZSODIM(CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sErrMsg = string.Empty;

            // These lists must exist before CALLAZA_m_LoadForm adds the choose-from-list
            // conditions to them.
            callaza_i_alSboOperation = new System.Collections.ArrayList();
            callaza_i_alCondAlias = new System.Collections.ArrayList();
            callaza_i_alCondVal = new System.Collections.ArrayList();
            callaza_i_alCondRelationship = new System.Collections.ArrayList();

            // Set from the parent in CALLAZA_m_SettingParentForms; it stays empty when the parent
            // is null or of a type the switch does not list.
            callaza_i_sItemKST = "";

            callaza_i_sSelectNastavenia = "";
            callaza_i_sSelectOcrName = "";

            // Stored before the SQL reads below, which reach CALLAZA_p_Bussiness through
            // CALLAZA_p_AddOn and so depend on this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            CALLAZA_m_SettingParentForms();

            // Query 1 fills the dimension rows. Query 2 looks up a cost-centre name and contains
            // the "callaza_parameter" placeholder.
            callaza_i_sSelectNastavenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectOcrName = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
        }

        /// <summary>
        /// Matches the parent by full type name, keeps it in the one field of that type and copies
        /// its CALLAZA_p_ItemKST. At most one of the seven parent fields is set, and the later
        /// methods choose their branch by testing which one is non-null.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                // The comparison uses the exact full name, so a subclass of one of these forms
                // falls to the default case and leaves every parent field null.
                switch (((global::System.Object)CALLAZA_p_ParentObject).GetType().FullName)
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

                    default:
                        break;
                }
            }
        }

        #region Properties

        public CALLAZA.MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        /// <summary>
        /// Both SQL reads and every name lookup go through this property, so callaza_i_clsAddOn
        /// must be set first.
        /// </summary>
        public CALLAZA.MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        #endregion


        /// <summary>
        /// Loads the matrix and sets up the choose-from-list before handing the event to the base
        /// class.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();


            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Runs before the choose-from-list opens and narrows its DimCode condition to the clicked
        /// row. Any failure is swallowed and the base handler still runs, so the list then opens
        /// with the conditions it last had.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            string callaza_p_sChooseFromListUID = ((IChooseFromListEvent)pVal).ChooseFromListUID;
            ChooseFromList cfl = (ChooseFromList)CALLAZA_p_SboForm.ChooseFromLists.Item(callaza_p_sChooseFromListUID);
            Conditions oCons = cfl.GetConditions();

            try
            {
                if (callaza_p_sChooseFromListUID == "S_OcrCode")
                {
                    try
                    {
                        // Matrix rows are numbered from 1, so a row of 0 or less leaves the
                        // conditions as they were.
                        if (pVal.Row > 0)
                        {
                            // Condition index 1 is the DimCode condition added second in
                            // CALLAZA_m_LoadForm. Its initial "1" is replaced with this row's
                            // dimension, so the list only offers cost centres of that dimension.
                            oCons.Item(1).CondVal = callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", pVal.Row).ToString();

                            // The edited Conditions object only takes effect once it is passed
                            // back to the list through SetConditions.
                            cfl.SetConditions(oCons);
                        }
                    }
                    catch { }
                }
            }
            catch { }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs after the user picks from the list. It copies the picked OcrCode and OcrName into
        /// the user data sources S_OcrCode and S_OcrName, and from them into the clicked row.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvento = ((IChooseFromListEvent)pVal);

            string callaza_p_sChooseFromListUID = oCFLEvento.ChooseFromListUID;
            ChooseFromList cfl = (ChooseFromList)CALLAZA_p_SboForm.ChooseFromLists.Item(callaza_p_sChooseFromListUID);

            // A null selection skips the whole update, so the row is left unchanged.
            SAPbouiCOM.DataTable dt = oCFLEvento.SelectedObjects;
            try
            {
                if (callaza_p_sChooseFromListUID == "S_OcrCode")
                {
                    try
                    {
                        if (pVal.Row > 0)
                        {
                            if (dt != null)
                            {
                                try
                                {
                                    // GetLineData loads the row's current values into the data
                                    // sources bound to its columns. SetLineData below then writes
                                    // them back together with the two new values, instead of
                                    // values left over from another row.
                                    callaza_i_clsMatrix.CALLAZA_p_SboMatrix.GetLineData(pVal.Row);

                                    UserDataSource oDBDS = CALLAZA_p_SboForm.DataSources.UserDataSources.Item(callaza_p_sChooseFromListUID);

                                    oDBDS.ValueEx = dt.GetValue("OcrCode", 0).ToString();

                                    oDBDS = CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_OcrName");

                                    oDBDS.ValueEx = dt.GetValue("OcrName", 0).ToString();

                                    callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SetLineData(pVal.Row);

                                    // Switching to update mode lets the OK button save, and it
                                    // triggers the write-back in
                                    // CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE.
                                    if (pVal.FormMode == ((int)BoFormMode.fm_OK_MODE))
                                    {
                                        CALLAZA_m_ModeUpdate();
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Button "1" in update mode pushes the matrix to the parent before the base handler
        /// processes the press. In OK mode, or for any other item, nothing is written back.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out Boolean BubbleEvent)
        {
            if (pVal.ItemUID == "1" && pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
            {
                CALLAZA_m_AktualizujParentForm();
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #region Handlers

        /// <summary>
        /// Sets up the form on load: toolbar icons off, matrix filled, the choose-from-list on Col3
        /// created, then the form selected and put in OK mode.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                callaza_i_clsMatrix = CALLAZA_p_Matrixes.Item("CALLAZA_MODIM");
                CALLAZA_m_RefreshMatrix("CALLAZA_MODIM");

                // Two conditions are kept in four parallel lists at the same index: Active equal
                // to Y, AND DimCode equal to a placeholder "1". The DimCode entry must stay at
                // index 1, because the before-action handler overwrites oCons.Item(1) with the
                // row's dimension. As the last condition, its relationship is cr_NONE.
                callaza_i_alSboOperation.Add(BoConditionOperation.co_EQUAL);
                callaza_i_alCondAlias.Add("Active");
                callaza_i_alCondVal.Add("Y");
                callaza_i_alCondRelationship.Add(BoConditionRelationship.cr_AND);

                callaza_i_alSboOperation.Add(BoConditionOperation.co_EQUAL);
                callaza_i_alCondAlias.Add("DimCode");
                callaza_i_alCondVal.Add("1");
                callaza_i_alCondRelationship.Add(BoConditionRelationship.cr_NONE);

                // Attaches the list with UID S_OcrCode to Col3 and fetches OcrCode from the chosen
                // record. The choose-from-list handlers compare against this UID.
                callaza_i_sboCFL1 = CALLAZA_m_SetCFL_Column(CALLAZA_p_SboForm, "CALLAZA_MODIM", "Col3", "S_OcrCode", "62", "OcrCode",
                    ref callaza_i_alSboOperation, ref callaza_i_alCondAlias, ref callaza_i_alCondVal, ref callaza_i_alCondRelationship);

                if (!CALLAZA_p_SboForm.Selected)
                {
                    CALLAZA_p_SboForm.Select();
                }
                // The form starts in OK mode; the after-action handler moves it to update mode
                // once a code is picked.
                CALLAZA_m_ModeOk();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Rebuilds the matrix: clears it, loads rows from the first query, fills Col3 and Col4
        /// from the parent, then refreshes the display. Freezing the form around these steps keeps
        /// it from redrawing on each cell write.
        /// </summary>
        private void CALLAZA_m_RefreshMatrix(string callaza_a_sUID)
        {
            try
            {
                CALLAZA_p_SboForm.Freeze(true);

                callaza_i_clsMatrix.CALLAZA_m_Clear();
                // Must run before CALLAZA_m_NacitajParentForm, which reads each row's dimension
                // number from Col1.
                callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_i_sSelectNastavenia);

                CALLAZA_m_NacitajParentForm();

                callaza_i_clsMatrix.CALLAZA_m_SelectionModeAuto();
                callaza_i_clsMatrix.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Copies the parent's stored codes into Col3 and their names into Col4. For the FDPDM,
        /// FDPKM, FDPDMP and FDUM parents each dimension has its own item. For FDVDM, FDVKM and
        /// FVINVZ a single item holds all codes separated by ';'. With no recognised parent,
        /// nothing is filled.
        /// </summary>
        private void CALLAZA_m_NacitajParentForm()
        {
            try
            {
                String callaza_a_sIteams = "";
                String callaza_a_sOcrName = "";

                if (callaza_i_clsFDPDM != null || callaza_i_clsFDPKM != null || callaza_i_clsFDPDMP != null || callaza_i_clsFDUM != null)
                {
                    int callaza_a_iOcrCode = 0;
                    for (sbyte i = 1; i <= callaza_i_clsMatrix.CALLAZA_m_RowsCount(); i++)
                    {
                        // Col1 must hold an integer dimension number; a non-numeric cell makes
                        // Int32.Parse throw, which surfaces as the wrapped exception below.
                        callaza_a_iOcrCode = Int32.Parse(callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", i));

                        if (callaza_i_clsFDPDM != null)
                        {
                            // The item key is the parent's key with the dimension appended: a key
                            // of "K" and a Col1 of 3 read item "K3".
                            callaza_a_sIteams = callaza_i_clsFDPDM.CALLAZA_p_Items.Item(callaza_i_sItemKST + callaza_a_iOcrCode.ToString()).CALLAZA_p_Value;
                        }
                        else if (callaza_i_clsFDPKM != null)
                        {
                            callaza_a_sIteams = callaza_i_clsFDPKM.CALLAZA_p_Items.Item(callaza_i_sItemKST + callaza_a_iOcrCode.ToString()).CALLAZA_p_Value;
                        }
                        else if (callaza_i_clsFDPDMP != null)
                        {
                            callaza_a_sIteams = callaza_i_clsFDPDMP.CALLAZA_p_Items.Item(callaza_i_sItemKST + callaza_a_iOcrCode.ToString()).CALLAZA_p_Value;
                        }
                        else if (callaza_i_clsFDUM != null)
                        {
                            callaza_a_sIteams = callaza_i_clsFDUM.CALLAZA_p_Items.Item(callaza_i_sItemKST + callaza_a_iOcrCode.ToString()).CALLAZA_p_Value;
                        }

                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col3", i, callaza_a_sIteams);

                        // Single quotes are doubled before the code is put into the SQL text in
                        // place of "callaza_parameter", so a quote in a code stays inside the
                        // string literal. A null value is treated as an empty code.
                        callaza_a_sOcrName = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectOcrName.Replace("callaza_parameter", (callaza_a_sIteams ?? "").Replace("'", "''")));
                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col4", i, callaza_a_sOcrName);
                    }
                }
                else if (callaza_i_clsFDVDM != null || callaza_i_clsFDVKM != null || callaza_i_clsFVINVZ != null)
                {
                    // Passing true runs the splitting branch of CALLAZA_m_HandleStrediska.
                    CALLAZA_m_HandleStrediska(true);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujParentForm:: " + ex.Message);
            }
        }

        /// <summary>
        /// Splits the parent's single ';'-separated item and writes segment N into Col3 of the row
        /// whose Col1 is N, with its looked-up name in Col4. When the flag is false, or no FDVDM,
        /// FDVKM or FVINVZ parent is set, the string stays empty and nothing is written.
        /// </summary>
        public void CALLAZA_m_HandleStrediska(bool callaza_a_sRozdelenie)
        {
            try
            {
                String callaza_a_sIteams = "";
                String callaza_a_sItemRozdelene = "";
                String callaza_a_sOcrName = "";

                Int32 callaza_a_iOcr = 1;

                if (callaza_a_sRozdelenie)
                {
                    if (callaza_i_clsFDVDM != null)
                    {
                        // Unlike the per-dimension layout, the key here is the parent's key alone.
                        callaza_a_sIteams = callaza_i_clsFDVDM.CALLAZA_p_Items.Item(callaza_i_sItemKST).CALLAZA_p_Value;
                    }
                    else if (callaza_i_clsFDVKM != null)
                    {
                        callaza_a_sIteams = callaza_i_clsFDVKM.CALLAZA_p_Items.Item(callaza_i_sItemKST).CALLAZA_p_Value;
                    }
                    else if (callaza_i_clsFVINVZ != null)
                    {
                        callaza_a_sIteams = callaza_i_clsFVINVZ.CALLAZA_p_Items.Item(callaza_i_sItemKST).CALLAZA_p_Value;
                    }

                    callaza_a_iOcr = 1;

                    Int32 callaza_a_iRozdelene;
                    Int32 callaza_a_iRozdelene_last = callaza_a_iOcr;

                    // Each pass takes the text up to the next ';', or the whole rest, as the
                    // segment for dimension callaza_a_iOcr, then removes it and its ';'. For
                    // "A;;C" the segments are "A", "" and "C" for dimensions 1, 2 and 3. An empty
                    // segment still clears Col3 and runs the name lookup with an empty code. A
                    // trailing ';' adds no extra segment, because the loop stops once the text is
                    // empty.
                    while (callaza_a_sIteams.Length > 0)
                    {
                        callaza_a_iRozdelene = callaza_a_sIteams.IndexOf(";");
                        callaza_a_iRozdelene = callaza_a_iRozdelene < 0 ? callaza_a_sIteams.Length : callaza_a_iRozdelene;
                        callaza_a_sItemRozdelene = callaza_a_sIteams.Substring(0, callaza_a_iRozdelene);

                        // For the first segment, row 1 is used directly when its Col1 is "1".
                        // Otherwise rows after the last matched one are searched forward for the
                        // segment's dimension, so pairing relies on rows in ascending Col1 order.
                        // A segment with no matching row is dropped and callaza_a_iRozdelene_last
                        // does not move.
                        if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", callaza_a_iRozdelene_last).ToString() != callaza_a_iOcr.ToString())
                        {
                            for (Int32 i = callaza_a_iRozdelene_last + 1; i <= callaza_i_clsMatrix.CALLAZA_m_RowsCount(); i++)
                            {
                                if (Int32.Parse(callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", i)) == callaza_a_iOcr)
                                {
                                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col3", i, callaza_a_sItemRozdelene);

                                    callaza_a_sOcrName = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectOcrName.Replace("callaza_parameter", callaza_a_sItemRozdelene.Replace("'", "''")));
                                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col4", i, callaza_a_sOcrName);

                                    callaza_a_iRozdelene_last = i;
                                    // Setting i past the row count ends the search at the first
                                    // match.
                                    i = callaza_i_clsMatrix.CALLAZA_m_RowsCount() + 1;
                                }
                            }
                        }
                        else
                        {
                            callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col3", callaza_a_iOcr, callaza_a_sItemRozdelene);

                            callaza_a_sOcrName = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_i_sSelectOcrName.Replace("callaza_parameter", callaza_a_sItemRozdelene.Replace("'", "''")));
                            callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col4", callaza_a_iOcr, callaza_a_sOcrName);

                            callaza_a_iRozdelene_last = callaza_a_iOcr;
                        }

                        callaza_a_sIteams = callaza_a_sIteams.Remove(0, callaza_a_iRozdelene);

                        if (callaza_a_sIteams != "")
                        {
                            callaza_a_sIteams = callaza_a_sIteams.Remove(0, 1);
                        }
                        // The counter advances for every segment, empty ones included, so a
                        // segment's position in the string is its dimension number.
                        callaza_a_iOcr++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a non-numeric Col1, is reported as a new exception whose
                // message starts with the form name.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStrediska:: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes the matrix back to the parent as one ';'-separated string stored under the
        /// parent's key alone. For FDPDM, FDPKM, FDPDMP and FDUM it then has the parent run its own
        /// CALLAZA_m_HandleStrediska with the new value, and switches that parent from OK to update
        /// mode so the change can be saved there. The FDVDM, FDVKM and FVINVZ parents only receive
        /// the new value.
        /// </summary>
        private void CALLAZA_m_AktualizujParentForm()
        {
            try
            {
                String callaza_a_sIteams = "";
                System.Data.DataTable dt = callaza_i_clsMatrix.CALLAZA_m_GetRecords();

                Int32 callaza_a_iOcr = 1;
                // Builds a positional list in which slot N belongs to dimension N. When a row's
                // Col1 skips ahead of the counter, one extra ';' per skipped dimension keeps the
                // later values in their slots. For example, rows with Col1 1 and 3 and Col3 "A"
                // and "C" give "A;;C;", which is trimmed to "A;;C".
                foreach (DataRow row in dt.Rows)
                {
                    // A row whose Col1 is not above the counter, such as a repeated dimension,
                    // gets no padding and lands in the next slot.
                    while (callaza_a_iOcr < Int32.Parse(row["Col1"].ToString()))
                    {
                        callaza_a_sIteams += ";";
                        callaza_a_iOcr++;
                    }
                    callaza_a_iOcr++;
                    callaza_a_sIteams += row["Col3"].ToString() + ";";
                }

                if (callaza_i_clsFDPDM != null)
                {
                    // TrimEnd removes every trailing ';', so empty trailing dimensions are
                    // dropped: "A;;" becomes "A".
                    callaza_i_clsFDPDM.CALLAZA_p_Items.Item(callaza_i_sItemKST).CALLAZA_p_Value = callaza_a_sIteams.TrimEnd(';');
                    callaza_i_clsFDPDM.CALLAZA_m_HandleStrediska(true);

                    if (callaza_i_clsFDPDM.CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        callaza_i_clsFDPDM.CALLAZA_m_ModeUpdate();
                    }
                }
                else if (callaza_i_clsFDPKM != null)
                {
                    callaza_i_clsFDPKM.CALLAZA_p_Items.Item(callaza_i_sItemKST).CALLAZA_p_Value = callaza_a_sIteams.TrimEnd(';');
                    callaza_i_clsFDPKM.CALLAZA_m_HandleStrediska(true);

                    if (callaza_i_clsFDPKM.CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        callaza_i_clsFDPKM.CALLAZA_m_ModeUpdate();
                    }
                }
                else if (callaza_i_clsFDPDMP != null)
                {
                    callaza_i_clsFDPDMP.CALLAZA_p_Items.Item(callaza_i_sItemKST).CALLAZA_p_Value = callaza_a_sIteams.TrimEnd(';');
                    // This parent's CALLAZA_m_HandleStrediska also takes the item key.
                    callaza_i_clsFDPDMP.CALLAZA_m_HandleStrediska(callaza_i_sItemKST, true);

                    if (callaza_i_clsFDPDMP.CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        callaza_i_clsFDPDMP.CALLAZA_m_ModeUpdate();
                    }
                }
                else if (callaza_i_clsFDUM != null)
                {
                    callaza_i_clsFDUM.CALLAZA_p_Items.Item(callaza_i_sItemKST).CALLAZA_p_Value = callaza_a_sIteams.TrimEnd(';');
                    callaza_i_clsFDUM.CALLAZA_m_HandleStrediska(true);

                    if (callaza_i_clsFDUM.CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        callaza_i_clsFDUM.CALLAZA_m_ModeUpdate();
                    }
                }


                else if (callaza_i_clsFDVDM != null)
                {
                    callaza_i_clsFDVDM.CALLAZA_p_Items.Item(callaza_i_sItemKST).CALLAZA_p_Value = callaza_a_sIteams.TrimEnd(';');
                }
                else if (callaza_i_clsFDVKM != null)
                {
                    callaza_i_clsFDVKM.CALLAZA_p_Items.Item(callaza_i_sItemKST).CALLAZA_p_Value = callaza_a_sIteams.TrimEnd(';');
                }
                else if (callaza_i_clsFVINVZ != null)
                {
                    callaza_i_clsFVINVZ.CALLAZA_p_Items.Item(callaza_i_sItemKST).CALLAZA_p_Value = callaza_a_sIteams.TrimEnd(';');
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujParentForm:: " + ex.Message);
            }
        }
        #endregion
    }
}
