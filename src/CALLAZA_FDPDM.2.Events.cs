/*
 * Reacts to SAP Business One events on the card form. Each override does its own form-specific
 * work and then hands the event to the base form class, in some cases only while BubbleEvent is
 * still true. Button presses save a new card, load tab content and restore OK mode. Double-clicks
 * open a detail form chosen by a movement's type letter, validation and choose-from-list check and
 * fill fields, and right-clicks build context menus whose row actions come back through the menu
 * handlers. The right-click sets Settings.MatrixUID and callaza_i_sTypPohybu for later handlers,
 * and callaza_i_iFormMode, which the click handler of this class records, is read and then reset
 * after each press.
 */
using System;
using System.Data;
using System.Security;
using System.Xml.Schema;
using System.IO.Compression;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.Struct;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDM : CALLAZA_Form
    {
        #region EVENTY - ITEM_PRESSED
        /// <summary>
        /// Runs after SAP has processed a button press. A new card is saved and followed up, tab
        /// buttons load their content, and buttons tied to tabs may first put the form back into OK
        /// mode. Whatever button was pressed, the recorded form mode is reset at the end.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // BubbleEvent starts true, and only a failed add in add mode sets it to false.
            BubbleEvent = true;
            switch (pVal.ItemUID)
            {
                case "1": //OK
                    // Button "1" is handled here only in add mode. Update mode is handled earlier,
                    // in the before-action press handler, which cancels the press when the update
                    // fails.
                    if (pVal.FormMode == (int)BoFormMode.fm_ADD_MODE)
                    {
                        // The new card is written first. The label print, copy activation and
                        // enabling of "5" and "CALLAZA_BKK" all depend on callaza_i_bUpdateOK, so
                        // a failed add leaves these controls as they were and prints nothing.
                        CALLAZA_m_PridajKartuMajetku();
                        if (callaza_i_bUpdateOK)
                        {
                            CALLAZA_m_SwitchItemEnable("5", true);
                            CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                            if (CALLAZA_p_AddOn.CALLAZA_p_TlacEtiketuCKautomaticky)
                                CALLAZA_m_TlacEtiketu();

                            // The acquisition step runs only when the card came from the duplicate
                            // menu, which sets callaza_i_bKopia to false before calling
                            // CALLAZA_m_DuplikaciaKopia.
                            if (callaza_i_bKopia)
                                CALLAZA_m_AktivujObstaranie();
                        }
                        else
                            BubbleEvent = false;
                    }
                    break;
                // "6" is acted on in every form mode, with no mode restore first.
                case "6": //Technické zhodnotenie
                    CALLAZA_m_PridajTechnickeZhodnotenie();
                    break;
                case "CALLAZA_OP"://Pohyby na karte
                    // In add mode the tab loaders are skipped entirely, so a card that has not
                    // been added yet loads no tab content.
                    if (pVal.FormMode != (int)BoFormMode.fm_ADD_MODE)
                    {
                        // callaza_i_iFormMode holds a mode recorded before this press. When it was
                        // OK mode, that mode is restored before the tab content loads, so
                        // switching tabs does not leave the form looking edited.
                        if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                            CALLAZA_m_ModeOk();
                        CALLAZA_m_HandlePohybyNaKarte();
                    }
                    break;
                case "CALLAZA_OPDO"://Daňové odpisy
                    if (pVal.FormMode != (int)BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                            CALLAZA_m_ModeOk();
                        CALLAZA_m_HandleDanoveOdpisy();
                    }
                    break;
                case "CALLAZA_OPUO"://Účtovné odpisy
                    if (pVal.FormMode != (int)BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                            CALLAZA_m_ModeOk();
                        CALLAZA_m_HandleUctovneOdpisy();
                    }
                    break;
                case "CALLAZA_OD"://Doklady
                    if (pVal.FormMode != (int)BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                            CALLAZA_m_ModeOk();
                        CALLAZA_m_HandleDoklady();
                    }
                    break;
                case "CALLAZA_OPR":
                    if (pVal.FormMode != (int)BoFormMode.fm_ADD_MODE)
                    {
                        if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                            CALLAZA_m_ModeOk();
                        CALLAZA_m_HandlePrilohy();
                    }
                    break;
                // These four tab buttons only restore the mode here. The pane itself is switched
                // in the before-action press handler.
                case "CALLAZA_FO":
                case "CALLAZA_FZ":
                case "CALLAZA_FV":
                case "CALLAZA_FS":
                    if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                        CALLAZA_m_ModeOk();
                    break;
                case "CALLAZA_FT":
                    if (callaza_i_iFormMode == (int)BoFormMode.fm_OK_MODE)
                        CALLAZA_m_ModeOk();

                    // The "CALLAZA_OTOPD" option is clicked only when its value is not already
                    // "2". A repeated click would fire its handler again for no change.
                    if (CALLAZA_p_Items.Item("CALLAZA_OTOPD").CALLAZA_p_Value != "2")
                        CALLAZA_p_Items.Item("CALLAZA_OTOPD").CALLAZA_m_Click();
                    break;
            }
            // The reset runs after every press, so a mode recorded by an earlier tab click cannot
            // trigger CALLAZA_m_ModeOk on a later, unrelated press. Only the tab buttons listed in
            // the click handler set this value again.
            callaza_i_iFormMode = -1;
            // The base handler is skipped after a failed add, and BubbleEvent then stays false.
            if (BubbleEvent)
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region EVENTY - DOUBLE_CLICK
        /// <summary>
        /// Runs after a double-click. On the movement matrix it opens a detail form for the
        /// selected row, and on "CALLAZA_MPR" it opens the attachment in the clicked row. Any other
        /// item goes straight to the base handler.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == callaza_i_sMatrixPOH)
            {
                CALLAZA_Matrix callaza_l_oMatrix = CALLAZA_p_Matrixes.Item(callaza_i_sMatrixPOH);
                int callaza_l_iRow;

                // Nothing opens unless the double-clicked row is also selected. A double-click on
                // an unselected row does nothing here.
                if (callaza_l_oMatrix.CALLAZA_p_SboMatrix.IsRowSelected(pVal.Row))
                {
                    // The row used is the first selected row, not pVal.Row. With a single selected
                    // row the two are the same.
                    callaza_l_iRow = (int)callaza_l_oMatrix.CALLAZA_m_GetSelectedRows()[0];

                    // Both IDs are stored in fields that are exposed by CALLAZA_p_IDPohyb and
                    // CALLAZA_p_IDMajetok. They are set before the detail form is created, with
                    // this form as its parent.
                    callaza_i_sIDPohyb = callaza_l_oMatrix.CALLAZA_m_GetCellValue("PCol1", callaza_l_iRow);
                    callaza_i_sIDMajetok = callaza_l_oMatrix.CALLAZA_m_GetCellValue("PCol2", callaza_l_iRow);

                    // PCol12 holds a one-letter movement type. Each known letter opens its own
                    // form, "W" and "C" share one form, and any other value, including empty,
                    // opens nothing.
                    switch (callaza_l_oMatrix.CALLAZA_m_GetCellValue("PCol12", callaza_l_iRow))
                    {
                        case "O":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMO", this);
                            break;
                        case "Z":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMZ", this);
                            break;
                        case "T":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMT", this);
                            break;
                        case "V":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMV", this);
                            break;
                        case "N":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMN", this);
                            break;
                        case "I":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMI", this);
                            break;
                        case "D":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMD", this);
                            break;
                        case "W":
                        case "C":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMCV", this);
                            break;
                        case "A":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMDDO", this);
                            break;
                    }
                }
            }
            else if (pVal.ItemUID == "CALLAZA_MPR")
                CALLAZA_m_OtvorPrilohu(pVal.Row);

            // BubbleEvent is left to the base call, so this override adds no cancel of its own.
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region EVENTY - VALIDATE
        /// <summary>
        /// Checks the "CALLAZA_ECK" field before SAP accepts it. A valid value is replaced by its
        /// normalised form, and it is written back only when it differs, so no extra change event
        /// is raised.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            #region Sem sa opisu vlastny kod
            BubbleEvent = true;
            string callaza_l_sNew = "";

            if (pVal.ItemUID == "CALLAZA_ECK")
            {                
                // CALLAZA_m_AlphaNum reports whether the current text is acceptable. It returns
                // the normalised text in callaza_l_sNew and, on failure, the message text in
                // callaza_i_sErrMsg.
                if (CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value, out callaza_l_sNew, out callaza_i_sErrMsg))
                {
                    if (CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value != callaza_l_sNew)
                        CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value = callaza_l_sNew;
                }
                else
                {
                    BubbleEvent = false;
                    // The field is cleared before the message box appears, so a rejected value
                    // does not stay in the field. Returning false keeps SAP from accepting the
                    // validation.
                    CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value = "";
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }

            // For a rejected value the base validation is skipped and BubbleEvent stays false.
            if (BubbleEvent)
            #endregion
                base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Every validated item is flagged as changed, not only "CALLAZA_EKST", and this
            // happens whether or not SAP reports an actual change.
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            // CALLAZA_m_HandleStrediska runs only when SAP accepted the value and reported a real
            // change, so leaving the field without editing does not rerun it. The choose-from-list
            // handler calls the same method directly after it fills this field.
            if (pVal.ItemUID == "CALLAZA_EKST" && pVal.ActionSuccess && pVal.ItemChanged)
                CALLAZA_m_HandleStrediska(true);


            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region EVENTY - COMBO_SELECT
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(
            ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Choosing an option in "CALLAZA_COO" forces OK mode, so that selection alone never
            // asks the user to update the card.
            if (pVal.ItemUID == "CALLAZA_COO")
                CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;

            // Every combo selection is flagged as a changed value, including one on "CALLAZA_COO".
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region EVENTY - RIGHT_CLICK
        /// <summary>
        /// Before SAP shows a context menu, adds the entries that fit the clicked matrix, column
        /// and row. Nothing is added in find mode. The after-action handler removes these entries
        /// again, so they are rebuilt on each right-click rather than carried over to the next one.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(
            ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            // The matrix stays null for any other item. The second switch reads it only under the
            // same four cases that assign it.
            Matrix callaza_l_oMatrixPohyby = null;
            if (CALLAZA_p_SboForm.Mode != BoFormMode.fm_FIND_MODE)
            {
                // The first pass picks the SAPbouiCOM matrix and stores the clicked row in a field
                // kept for that matrix. "CALLAZA_MPR" takes its matrix from the form's items and
                // stores no row.
                switch (ContextMenuInfo.ItemUID)
                {
                    case callaza_i_sMatrixPUDO:
                        callaza_l_oMatrixPohyby = callaza_i_sboMatrixPUDO;
                        callaza_i_iMatrixRowPUDO = ContextMenuInfo.Row;
                        break;
                    case callaza_i_sMatrixPUUO:
                        callaza_l_oMatrixPohyby = callaza_i_sboMatrixPUUO;
                        callaza_i_iMatrixRowPUUO = ContextMenuInfo.Row;
                        break;
                    case callaza_i_sMatrixPOH:
                        callaza_l_oMatrixPohyby = callaza_i_sboMatrixPOH;
                        callaza_i_iMatrixRowPOH = ContextMenuInfo.Row;
                        break;
                    case "CALLAZA_MPR":
                        callaza_l_oMatrixPohyby = (Matrix)CALLAZA_p_SboForm.Items.Item(ContextMenuInfo.ItemUID).Specific;
                        break;
                }

                // The second pass decides which entries to add. Entry captions come from the
                // language texts by key.
                switch (ContextMenuInfo.ItemUID)
                {
                    case callaza_i_sMatrixPUDO:
                    case callaza_i_sMatrixPUUO:
                        // The prefix lets one rule serve both matrices by building the column IDs
                        // from it. For example, "DO" gives "DOCol0" and "DOCol2".
                        callaza_i_sPrefix = ContextMenuInfo.ItemUID == callaza_i_sMatrixPUDO ? "DO" : "UO";
                        // An entry is offered only when the click is in the Col0 column, the row
                        // lies between 1 and RowCount, and that row's Col2 cell is not empty. Row
                        // 0, or a row past the last one, gets nothing.
                        if (ContextMenuInfo.ColUID == callaza_i_sPrefix + "Col0" &&
                            ContextMenuInfo.Row > 0 &&
                            callaza_l_oMatrixPohyby.RowCount > 0 && ContextMenuInfo.Row <= callaza_l_oMatrixPohyby.RowCount &&
                            CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(
                                callaza_l_oMatrixPohyby, callaza_i_sPrefix + "Col2", ContextMenuInfo.Row) != "")
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_01");
                            CALLAZA_m_CreateContextMenu("CALLAZA_1293", callaza_i_sErrMsg, true);
                            // The matrix UID recorded in the form settings is what the row menu
                            // handlers below switch on to know which matrix a chosen entry applies
                            // to.
                            CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                        }
                        break;
                    case callaza_i_sMatrixPOH:
                        if (ContextMenuInfo.ColUID == "PCol0" &&
                            ContextMenuInfo.Row > 0 &&
                            callaza_l_oMatrixPohyby.RowCount > 0 && ContextMenuInfo.Row <= callaza_l_oMatrixPohyby.RowCount &&
                            CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(
                                callaza_l_oMatrixPohyby, "PCol2", ContextMenuInfo.Row) != "")
                        {
                            // The type and its description are kept in fields after this event
                            // ends. The after-action handler reads the type, and the read-only
                            // properties CALLAZA_p_TypPohybu and CALLAZA_p_TypPohybuPopis return
                            // both values.
                            callaza_i_sTypPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(
                                callaza_l_oMatrixPohyby, "PCol12", ContextMenuInfo.Row);
                            callaza_i_sTypPohybuPopis = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(
                                callaza_l_oMatrixPohyby, "PCol4", ContextMenuInfo.Row);
                            // The extra entry "CALLAZA_1294" appears only for movement types Z, T,
                            // I, D and W. The type is stored in a field because the after-action
                            // handler reads it to remove the same entry.
                            switch (callaza_i_sTypPohybu)
                            {
                                case "Z":
                                case "T":
                                case "I":
                                case "D":
                                case "W":
                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_02");
                                    CALLAZA_m_CreateContextMenu("CALLAZA_1294", callaza_i_sErrMsg, true);
                                    break;
                                default:
                                    break;
                            }
                            // Entry "1299" is added for every qualifying row, whatever its
                            // movement type.
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_03");
                            CALLAZA_m_CreateContextMenu("1299", callaza_i_sErrMsg, true);
                            CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                        }
                        break;
                    case "CALLAZA_MPR":
                        // Unlike the other matrices, only the column is checked here. There is no
                        // test of the row range or of any cell value.
                        if (ContextMenuInfo.ColUID == "PRCol0")
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_04");
                            CALLAZA_m_CreateContextMenu("CALLAZA_1292", callaza_i_sErrMsg, true);
                            CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                        }
                        break;
                    // An empty ItemUID means a click on the form itself, not on an item. The
                    // "CALLAZA_1287" entry is offered only on a saved card in OK mode.
                    case "":
                        if (CALLAZA_p_SboForm.Mode == BoFormMode.fm_OK_MODE)
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_05");
                            CALLAZA_m_CreateContextMenu("CALLAZA_1287", callaza_i_sErrMsg, true);
                        }
                        break;
                }
            }
            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }

        /// <summary>
        /// After the context menu event, removes the entries added before the action. Only the
        /// column is checked, plus the stored type for the movement matrix, and never the row. The
        /// removal conditions are therefore wider than the add conditions.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(
            ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            switch (ContextMenuInfo.ItemUID)
            {
                case callaza_i_sMatrixPUDO:
                case callaza_i_sMatrixPUUO:
                    callaza_i_sPrefix = ContextMenuInfo.ItemUID == callaza_i_sMatrixPUDO ? "DO" : "UO";
                    if (ContextMenuInfo.ColUID == callaza_i_sPrefix + "Col0")
                        CALLAZA_m_RemoveContextMenu("CALLAZA_1293");
                    break;
                case callaza_i_sMatrixPOH:
                    // callaza_i_sTypPohybu holds the type stored by the last qualifying
                    // right-click on the movement matrix, and it decides whether "CALLAZA_1294" is
                    // removed.
                    switch (callaza_i_sTypPohybu)
                    {
                        case "Z":
                        case "T":
                        case "I":
                        case "D":
                        case "W":
                            if (ContextMenuInfo.ColUID == "PCol0")
                                CALLAZA_m_RemoveContextMenu("CALLAZA_1294");
                            break;
                        default:
                            break;
                    }
                    // "1299" is removed for any click in PCol0, whatever the stored type.
                    if (ContextMenuInfo.ColUID == "PCol0")
                        CALLAZA_m_RemoveContextMenu("1299");
                    break;
                case "CALLAZA_MPR":
                    Matrix callaza_l_oMatrixPrilohy = (Matrix)CALLAZA_p_SboForm.Items.Item(ContextMenuInfo.ItemUID).Specific;
                    if (ContextMenuInfo.ColUID == "PRCol0")
                        CALLAZA_m_RemoveContextMenu("CALLAZA_1292");
                    break;
                case "":
                    // This removal depends on "CALLAZA_EEM@", while the add depended on OK mode.
                    // The two conditions are not the same.
                    if (CALLAZA_p_Items.Item("CALLAZA_EEM@").CALLAZA_p_Value != "")
                        CALLAZA_m_RemoveContextMenu("CALLAZA_1287");
                    break;
            }
            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }
        #endregion

        #region EVENTY - MENU_EVENT
        /// <summary>
        /// These row menu handlers choose their action from Settings.MatrixUID, which the
        /// right-click handler set to the clicked matrix. A matrix that is not listed falls
        /// straight through to the base handler.
        /// </summary>
        protected override void CALLAZA_m_RowDelete_BeforeActionTRUE(
            ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            switch (callaza_a_sboForm.Settings.MatrixUID)
            {
                case callaza_i_sMatrixPUUO:
                    // The two storno calls differ only in the type letter ("U" or "D") and in the
                    // last flag. The other arguments are the same.
                    CALLAZA_m_HandleStornoOdpisu(callaza_a_sboForm.Settings.MatrixUID,
                        "U", true, "", 0, false);
                    break;
                case callaza_i_sMatrixPUDO:
                    CALLAZA_m_HandleStornoOdpisu(callaza_a_sboForm.Settings.MatrixUID,
                        "D", true, "", 0, true);
                    break;
            }
            base.CALLAZA_m_RowDelete_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Adding a row on "CALLAZA_MPR" starts adding an attachment, and the base handler still
        /// runs afterwards.
        /// </summary>
        protected override void CALLAZA_m_RowAdd_BeforeActionTRUE(
            ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            switch (callaza_a_sboForm.Settings.MatrixUID)
            {
                case "CALLAZA_MPR":
                    CALLAZA_m_PridajPrilohu();
                    break;
            }
            base.CALLAZA_m_RowAdd_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Duplicating a row of the movement matrix calls CALLAZA_m_AktivujPreradenie. No row is
        /// copied here.
        /// </summary>
        protected override void CALLAZA_m_RowDuplicate_BeforeActionTRUE(
            ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            switch (callaza_a_sboForm.Settings.MatrixUID)
            {
                case callaza_i_sMatrixPOH:
                    CALLAZA_m_AktivujPreradenie();
                    break;
            }
            base.CALLAZA_m_RowDuplicate_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Closing a row of the movement matrix calls CALLAZA_m_ZoznamPreradeni before the base
        /// handler.
        /// </summary>
        protected override void CALLAZA_m_CloseRow_BeforeActionTRUE(
            ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            switch (callaza_a_sboForm.Settings.MatrixUID)
            {
                case callaza_i_sMatrixPOH:
                    CALLAZA_m_ZoznamPreradeni();
                    break;
            }
            base.CALLAZA_m_CloseRow_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Runs before the form's duplicate menu action. It copies the current card and lets the
        /// base duplicate logic run only when the copy succeeds.
        /// </summary>
        protected override void CALLAZA_m_Duplicate_BeforeActionTRUE(
            ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                // The copy state is cleared before copying, so IDs from an earlier copy cannot
                // carry into this one. This path calls CALLAZA_m_DuplikaciaKopia with false, while
                // the "CALLAZA_BKK" button calls it with true.
                callaza_i_bKopia = false;
                callaza_i_sKopiaIDMajetok = "";
                callaza_i_sKopiaIDPohybObstaranie = "";
                callaza_i_sKopiaIDPohybZaradenie = "";
                // The copy result becomes BubbleEvent, so false cancels the menu action.
                BubbleEvent = CALLAZA_m_DuplikaciaKopia(false);

                if (BubbleEvent)
                    base.CALLAZA_m_RecordAdd_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
            catch (Exception oEx)
            {
                // Only the inner message is carried into the new exception, prefixed with the form
                // and method name.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_Duplicate_BeforeActionTRUE :: " + oEx.Message);
            }
            finally
            {
                // The form is unfrozen on every exit from the try block, including after an
                // exception.
                CALLAZA_p_SboForm.Freeze(false);
            }

            // This runs only when the copy succeeded, so a failed copy keeps the cancel result.
            if (BubbleEvent)
                base.CALLAZA_m_Duplicate_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
        }
        #endregion

        #region EVENTY - CHOOSE_FROM_LIST
        /// <summary>
        /// After a choose-from-list closes, copies a column of the chosen row into the field whose
        /// UID equals the list UID. When SelectedObjects is null, nothing is changed.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The item event is cast to IChooseFromListEvent to reach the list UID and the
            // selected rows.
            IChooseFromListEvent oCFLEvento = (IChooseFromListEvent)pVal;
            string sCFL_ID = oCFLEvento.ChooseFromListUID;
            SAPbouiCOM.DataTable oDataTable = oCFLEvento.SelectedObjects;
            try
            {
                switch (sCFL_ID)
                {
                    case "CALLAZA_EKST":
                        if (oDataTable != null)
                        {
                            // Any exception from reading the row, setting the value or running
                            // CALLAZA_m_HandleStrediska is swallowed by the empty catch, so the
                            // base handler still runs.
                            try
                            {
                                // The list UID is also used as the item UID, so each list must
                                // carry the same ID as the field it fills.
                                CALLAZA_Item item = CALLAZA_p_Items.Item(sCFL_ID);
                                // Only the first selected row (index 0) is used, and its OcrCode
                                // column is read. Any further selected rows are ignored.
                                item.CALLAZA_p_Value = oDataTable.GetValue("OcrCode", 0).ToString();

                                CALLAZA_m_HandleStrediska(true);

                                // Only a form in OK mode is moved to update mode. In other modes
                                // the mode is left alone, so a new card stays in add mode.
                                if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                                    CALLAZA_m_ModeUpdate();
                            }
                            catch
                            {
                            }
                        }
                        break;
                    case "CALLAZA_EDM":
                    case "CALLAZA_EVM":
                        if (oDataTable != null)
                        {
                            try
                            {
                                CALLAZA_Item item = CALLAZA_p_Items.Item(sCFL_ID);
                                // Both of these fields take the CardCode column of the chosen row.
                                item.CALLAZA_p_Value = oDataTable.GetValue("CardCode", 0).ToString();

                                if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                                    CALLAZA_m_ModeUpdate();
                            }
                            catch
                            {
                            }
                        }
                        break;
                    case "CALLAZA_EPRJ":
                        if (oDataTable != null)
                        {
                            try
                            {
                                CALLAZA_Item item = CALLAZA_p_Items.Item(sCFL_ID);
                                // This field takes the PrjCode column of the chosen row.
                                item.CALLAZA_p_Value = oDataTable.GetValue("PrjCode", 0).ToString();

                                if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                                    CALLAZA_m_ModeUpdate();
                            }
                            catch
                            {
                            }
                        }
                        break;
                }
            }
            catch
            {
            }
            // The base handler is reached for every list UID, including any not handled above.
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region EVENTY - MATRIX_LINK_PRESSED        
        /// <summary>
        /// Opens the document behind a link arrow in a matrix row. The movement matrix uses the
        /// arrow in PCol16 with its value in PCol14, and the other matrix uses UOCol4 with its
        /// value in UOCol12. Any exception is swallowed, so the base handler still runs.
        /// </summary>
        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                string sMatrixUID = pVal.ItemUID;
                string callaza_l_sDoklad;
                switch (sMatrixUID)
                {
                    case callaza_i_sMatrixPUUO:
                        // Row 0 is excluded, and link arrows in other columns are ignored.
                        if (pVal.Row > 0 && pVal.ColUID == "UOCol4")
                        {
                            string callaza_l_sTypSkladu = CALLAZA_p_Matrixes.Item(pVal.ItemUID).CALLAZA_m_GetCellValue("UOCol12", pVal.Row);
                            // An empty or "0" value leads to a message box instead of navigation.
                            if (callaza_l_sTypSkladu != "0" && callaza_l_sTypSkladu != "")
                            {
                                // The key passed on is "30-" followed by the cell value. For
                                // example, a cell value of 125 gives "30-125".
                                callaza_l_sDoklad = "30-" + callaza_l_sTypSkladu;
                                CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(callaza_l_sDoklad);
                            }
                            else
                                CALLAZA_p_SboApplication.MessageBox(
                                CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE_01"),
                                1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
                        }
                        break;
                    case callaza_i_sMatrixPOH:
                        // The same rule as above, applied to the columns of the movement matrix.
                        if (pVal.Row > 0 && pVal.ColUID == "PCol16")
                        {

                            string callaza_l_sTypSkladuO = CALLAZA_p_Matrixes.Item(pVal.ItemUID).CALLAZA_m_GetCellValue("PCol14", pVal.Row);
                            if (callaza_l_sTypSkladuO != "0" && callaza_l_sTypSkladuO != "")
                            {
                                callaza_l_sDoklad = "30-" + callaza_l_sTypSkladuO;
                                CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec(callaza_l_sDoklad);
                            }
                            else
                                CALLAZA_p_SboApplication.MessageBox(
                                CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE_01"),
                                1, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, "", "");
                        }
                        break;
                }
            }
            catch { }

            // The base handler runs whatever happened above.
            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
    }
}
