/*
 * Drives a form for recording partial disposals of asset-card components, working in two stages
 * over two matrices. In the first stage the user lists item codes with quantities in the
 * callaza_i_sMatrixSKK matrix, and the suggest button runs one query per item to fill the
 * callaza_i_sMatrixMJK matrix with card and component rows, which the user then marks and edits.
 * The create button validates a snapshot of those rows (callaza_i_dtMatrixMJK). For each card it
 * then writes a movement row and component updates inside one company transaction and runs a
 * recalculation procedure. The new movement keys are kept in callaza_i_alUserTablePKeyPohyb, after
 * which the layout switches to pane 2 and the same matrix is reloaded with the created movements.
 * The event handlers share the callaza_i_bChooseFromList flag and the right-clicked row, so a
 * choose-from-list or right-click must come before the validate or row-delete event that reads
 * them.
 */
using System;
using System.Collections;
using System.Data;

using SAPbouiCOM;
using CALLAZA.MAJETOK;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;
using System.IO;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FVPPMCV : CALLAZA_Form
    {
        #region "II. Manažment premenných"
        /// <summary>
        /// Kept as the derived CALLAZA_AddOn type, which the hiding CALLAZA_p_AddOn property
        /// returns; CALLAZA_p_Bussiness and every add-on property used in this form are reached
        /// through it.
        /// </summary>
        protected CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Shared scratch text. Localized messages are built in it, and the business checks in
        /// CALLAZA_m_VytvorCiastocneVyradenia write their error text into it as an out argument, so
        /// its content means something only right after the call that filled it.
        /// </summary>
        protected string callaza_i_sErrMsg;
        protected string callaza_i_sUserTableNamePohyb;
        /// <summary>
        /// Keys of the movement rows created in the latest run of
        /// CALLAZA_m_VytvorCiastocneVyradenia. The list is cleared at the start of each run and
        /// read by CALLAZA_m_ZobrazenieCiastocnychVyradeni, so the result view shows only that
        /// run's movements.
        /// </summary>
        protected ArrayList callaza_i_alUserTablePKeyPohyb;
        protected string callaza_i_sUserTableNameSucasti;
        /// <summary>
        /// UID of whichever of the buttons CALLAZA_BVSK and CALLAZA_BVSK2 was pressed last, exposed
        /// read-only through CALLAZA_p_VSK. It is stored before the second form is created and
        /// stays empty until one of those buttons is pressed.
        /// </summary>
        protected string callaza_i_sVSK;

        /// <summary>
        /// Query templates loaded once in the constructor. Their placeholders (callaza_parameter,
        /// callaza_parameter1 to callaza_parameter4) are filled by plain string replacement on a
        /// copy before each run, so each template is reused unchanged for every item or card.
        /// </summary>
        protected string callaza_i_sSelectNavrhniKartyMajetku;
        protected string callaza_i_sSelectTypCV;
        protected string callaza_i_sSelectHodnotySucasti;
        protected string callaza_i_sSelectPohybCiastocneVyradenie;
        protected string callaza_i_sSelectNazovMaterialu;
        protected string callaza_i_sSelectVlastnostiNastavenia;
        protected string callaza_i_sSelectVlastnosti1;
        protected string callaza_i_sSelectVlastnosti2;
        protected string callaza_i_sSelectVlastnosti3;
        #endregion

        #region "III. Inicializácie"
        public CALLAZA_FVPPMCV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // This assignment has to come first: CALLAZA_p_Bussiness reads through
            // CALLAZA_p_AddOn, which returns this field, so the query loading below would hit a
            // null reference if it ran earlier.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sErrMsg = string.Empty;
            // User table names used as targets of the record writes: CALLAZA_MPOH receives one
            // movement row per card, and CALLAZA_MSUCA has its component rows updated.
            callaza_i_sUserTableNamePohyb = "CALLAZA_MPOH";
            callaza_i_alUserTablePKeyPohyb = new ArrayList();
            callaza_i_sUserTableNameSucasti = "CALLAZA_MSUCA";
            callaza_i_sVSK = "";
            // The nine templates are taken by their position, 1 to 9, in the SQL source file, so
            // reordering entries in that file changes which query each field holds.
            callaza_i_sSelectNavrhniKartyMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectTypCV = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectHodnotySucasti = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectPohybCiastocneVyradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectNazovMaterialu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectVlastnostiNastavenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectVlastnosti1 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sSelectVlastnosti2 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sSelectVlastnosti3 = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
        }
        #endregion

        #region "IV. Poypertyes"
        /// <summary>
        /// Hides the base property of the same name so that code using this form gets the derived
        /// add-on type without a cast.
        /// </summary>
        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }
        public string CALLAZA_p_VSK
        {
            get { return this.callaza_i_sVSK; }
        }
        #endregion

        #region "V. Metódy formulára"

		#region "CALLAZA_m_FormLoadEvent"
        /// <summary>
        /// The form's own setup runs before the base load handler, so the base handler sees the
        /// matrices, the choose-from-list binding and the button states already in place.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }
        #endregion

        #region "CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE"
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The flag is reset on every choose-from-list event and set only for the item-code
            // column of the SKK matrix. The validate handler reads it to skip the item-name
            // lookup, because the chosen item's name is written here already.
            this.callaza_i_bChooseFromList = false;

            if (pVal.ItemUID == this.callaza_i_sMatrixSKK)
            {
                if (pVal.ColUID == "CALLAZA_IC")
                {
                    this.callaza_i_bChooseFromList = true;
                    this.CALLAZA_m_HandleChooseFromList(ref pVal, "ItemCode", "ItemName", "CALLAZA_IN");
                }
            }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
		#endregion

        #region "CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE"
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Double-clicking the header (row 0) of the selection column CALLAZA_V offers to mark
            // or unmark every row, but only when the MJK matrix has rows.
            if (pVal.ItemUID == this.callaza_i_sMatrixMJK)
            {
                if ((pVal.ColUID == "CALLAZA_V") & (pVal.Row == 0) & (this.callaza_i_clsMatrixMJK.CALLAZA_m_RowsCount() > 0))
                {
                    this.CALLAZA_m_OznacVybratAll();
                }
            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion
        #region "CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE"
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The base handler is called after this switch for every item, whether it is handled
            // here or not.
            switch (pVal.ItemUID)
            {
                // Both buttons open the same form. The pressed button's UID is saved first so it
                // can be read back through CALLAZA_p_VSK.
                case "CALLAZA_BVSK":
                    this.callaza_i_sVSK = pVal.ItemUID;
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVPPMVSK", this, true);
                    break;
                case "CALLAZA_BVSK2":
                    this.callaza_i_sVSK = pVal.ItemUID;
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVPPMVSK", this, true);
                    break;
                case "CALLAZA_BNKM":
                    this.CALLAZA_m_NavrhniKartyMajetku();
                    break;
                // The result view is built only when at least one card was committed. On false the
                // form stays in its editing state, so the user can correct rows and press again.
                case "CALLAZA_BVCV":
                    if (!this.CALLAZA_m_VytvorCiastocneVyradenia()) break;
                    this.CALLAZA_m_PrestavenieEnabled();
                    // An empty key makes the display method rebuild the whole matrix from every
                    // key collected in callaza_i_alUserTablePKeyPohyb.
                    this.CALLAZA_m_ZobrazenieCiastocnychVyradeni("");
                    break;
                case "CALLAZA_BOZ":
                    // Re-reads the movements of the last run from the database and rebuilds the
                    // result view.
                    this.CALLAZA_m_ZobrazenieCiastocnychVyradeni("");
                    break;
                case "CALLAZA_BTZ":
					this.CALLAZA_m_TlacZoznam();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
		#endregion

		#region "CALLAZA_m_VALIDATE_BeforeActionTRUE"
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The status bar is cleared first, so an error from an earlier validation does not
            // stay visible once the cell passes.
            base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                // For the item-code column, a duplicate code blocks leaving the cell. A unique
                // code typed by hand gets its name looked up, while a code chosen from the list
                // already has its name. The flag is cleared afterwards in either case, so the next
                // manual entry is looked up again.
                case callaza_i_sMatrixSKK:
                    if (pVal.ColUID == "CALLAZA_IC")
                    {
                        if (!this.CALLAZA_m_KontrolaZadanehoMaterialu(ref pVal))
                        {
                            BubbleEvent = false;
                            base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        }
                        //načítaj popis zadaného materiálu
                        else if (!this.callaza_i_bChooseFromList)
                        {
                            this.CALLAZA_m_NastavNazovMaterialu(ref pVal);
                        }

                        this.callaza_i_bChooseFromList = false;
                    }
                    break;
                case callaza_i_sMatrixMJK:
                    switch (pVal.ColUID)
                    {
                        // The quantity to remove (CALLAZA_MNV2) may not exceed the row's quantity
                        // CALLAZA_MN. For example, MN 5 with MNV2 6 blocks the cell with message
                        // _02.
                        case "CALLAZA_MNV2":
                            decimal callaza_loc_dMNV2 = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_MNV2", pVal.Row)));
                            decimal callaza_loc_dMN = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_MN", pVal.Row)));
                            if (callaza_loc_dMNV2 > callaza_loc_dMN)
                            {
                                BubbleEvent = false;
                                base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_02"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                            }
                            break;
                        // The amount to remove (CALLAZA_SUMV) is checked first against CALLAZA_CS
                        // and then against CALLAZA_CM, and only the first limit it exceeds is
                        // reported. For example, CS 1000, CM 800 and SUMV 900 pass the first check
                        // and fail the second with message _04.
                        case "CALLAZA_SUMV":
                            decimal callaza_loc_dSUMV = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_SUMV", pVal.Row)));
                            decimal callaza_loc_dCS = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_CS", pVal.Row)));
                            decimal callaza_loc_dCM = CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_CM", pVal.Row)));
                            if (callaza_loc_dSUMV > callaza_loc_dCS)
                            {
                                BubbleEvent = false;
                                base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_03"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                            }
                            else if (callaza_loc_dSUMV > callaza_loc_dCM)
                            {
                                BubbleEvent = false;
                                base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_04"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                            }
                            break;
                    }
                    break;
            }

            // When a check fails, BubbleEvent stays false and the base handler is skipped, so the
            // cell keeps focus until a valid value is entered.
            if (BubbleEvent)
            {
                base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        }
        #endregion

        #region "CALLAZA_m_VALIDATE_BeforeActionFALSE"
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Totals are recomputed only when the value actually changed (ItemChanged) on a data
            // row; unchanged cells and the header row cause no recalculation.
            switch (pVal.ItemUID)
            {
                case callaza_i_sMatrixSKK:
                    // Quantity changes on the item matrix refresh the total in CALLAZA_EC1, but
                    // only on rows that already hold an item code.
                    if (pVal.ColUID == "CALLAZA_MNV" && pVal.Row > 0 && pVal.ItemChanged && callaza_i_clsMatrixSKK.CALLAZA_m_GetCellValue("CALLAZA_IC", pVal.Row) != "")
                    {
                        this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC1");
                    }
                    break;
                case callaza_i_sMatrixMJK:
                    if (pVal.Row > 0 && pVal.ItemChanged)
                    {
                        switch (pVal.ColUID)
                        {
                            // Changing the quantity to remove also recalculates the amount in
                            // proportion and refreshes both totals. The quantity total is updated
                            // before the amount is overwritten, and the amount total after it.
                            case "CALLAZA_MNV2":
                                this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC2");
                                decimal callaza_loc_dMN = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_MNV2", pVal.Row)));
                                decimal callaza_loc_dMNV = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_MN", pVal.Row)));
                                // Note the local names: callaza_loc_dMN holds CALLAZA_MNV2,
                                // callaza_loc_dMNV holds CALLAZA_MN, and callaza_loc_dCS receives
                                // the result. The amount is CS divided by MN times MNV2. For
                                // example, CS 1000, MN 10 and MNV2 3 give 1000 / 10 * 3 = 300,
                                // written to CALLAZA_SUMV.
                                decimal callaza_loc_dCS = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_CS", pVal.Row))) / callaza_loc_dMNV * callaza_loc_dMN;
                                this.callaza_i_clsMatrixMJK.CALLAZA_m_SetCellValue("CALLAZA_SUMV", pVal.Row, CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(callaza_loc_dCS.ToString()));
                                this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC3");
                                break;
                            // A hand-edited amount only refreshes the amount total. Its limits are
                            // enforced in the before-action validation, not here.
                            case "CALLAZA_SUMV":
                                this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC3");
                                break;
                        }
                    }
                    break;
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
		#endregion

		#region "CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE"
        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            try
            {
                // Only the card-code link column CALLAZA_ICMK on a data row is handled. The card
                // ID and movement key of the clicked row, together with this form, are published
                // on the add-on just for the time the menu item is activated.
                if (pVal.ItemUID == this.callaza_i_sMatrixMJK && pVal.Row > 0 && pVal.ColUID == "CALLAZA_ICMK")
                {
                    CALLAZA_p_AddOn.CALLAZA_p_FormFVPPMCV = this;
                    CALLAZA_p_AddOn.CALLAZA_p_IDMajetok = this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_EM", pVal.Row);
                    CALLAZA_p_AddOn.CALLAZA_p_MajetokIDPohyb = this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_CCV", pVal.Row);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("CALLAZA_MJ_PrenajomMajetku");
                }
            }
            catch
            {
            }
            finally
            {
                // The finally block clears the published values on every path, so they are visible
                // only during the ActivateMenuItem call. Any exception from the handling is
                // swallowed, and the base handler still runs.
                CALLAZA_p_AddOn.CALLAZA_p_FormFVPPMCV = null;
                CALLAZA_p_AddOn.CALLAZA_p_IDMajetok = "";
                CALLAZA_p_AddOn.CALLAZA_p_MajetokIDPohyb = "";
                // If the add-on holds a form in CALLAZA_p_FormFDPDMCV, that form is brought to the
                // front and the reference is then cleared.
                if (CALLAZA_p_AddOn.CALLAZA_p_FormFDPDMCV != null)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_FormFDPDMCV.CALLAZA_p_SboForm.Select();
                }
                CALLAZA_p_AddOn.CALLAZA_p_FormFDPDMCV = null;
            }

            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE"
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            // No context menu is offered in find mode. Outside it, the clicked row is stored on
            // every right-click, and the row-delete handler later deletes that stored row.
            if (base.CALLAZA_p_SboForm.Mode != BoFormMode.fm_FIND_MODE)
            {
                this.callaza_i_iMatrixSelectedRow = ContextMenuInfo.Row;
                if (ContextMenuInfo.ItemUID == this.callaza_i_sMatrixSKK)
                {
                    // The delete entry CALLAZA_1293 is added only on the row-number column
                    // CALLAZA_#1 of the item matrix, and only for a row within the matrix. Setting
                    // MatrixUID tells the row-delete handler which matrix the menu was opened on.
                    if (ContextMenuInfo.ColUID == "CALLAZA_#1" && this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.RowCount > 0 && this.callaza_i_iMatrixSelectedRow <= this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.RowCount)
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_01");
                        base.CALLAZA_m_CreateContextMenu("CALLAZA_1293", this.callaza_i_sErrMsg, true);
                        this.CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                    }
                }
            }
            base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }
        #endregion

        #region "CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE"
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            //zrušenie kontextového menu pre každý prípad
            if (ContextMenuInfo.ColUID == "CALLAZA_#1")
            {
                base.CALLAZA_m_RemoveContextMenu("CALLAZA_1293");
            }
            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }
		#endregion

        #region "CALLAZA_m_RowDelete_BeforeActionTRUE"
        protected override void CALLAZA_m_RowDelete_BeforeActionTRUE(ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                // Only deletions on the item matrix are handled here. The row comes from the last
                // right-click, and the quantity total CALLAZA_EC1 is recomputed without the
                // deleted row.
                if (callaza_a_sboForm.Settings.MatrixUID == callaza_i_sMatrixSKK)
                {
                    this.callaza_i_clsMatrixSKK.CALLAZA_m_DeleteRow(callaza_i_iMatrixSelectedRow);
                    this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC1");
                }

            }
            catch (Exception ex)
            {
                // A failure cancels the menu event and skips the base handler, so the deletion is
                // not carried further.
                BubbleEvent = false;
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_RowDelete_BeforeActionTRUE: " + ex.Message, 1, "", "", "");
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_RowDelete_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
            }
        }
        #endregion

        #endregion

        #region "VI. Metódy objektu"

		#region "CALLAZA_m_LoadForm"
		/// <summary>
        /// Metóda inicializuje Form - prvotné hodnoty multiselect grida a buttonov a polí na Form-e
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All toolbar icons are switched off for this form. The form is frozen while it is
                // set up, and the finally block unfreezes it even on error.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                this.CALLAZA_p_SboForm.Freeze(true);
                this.CALLAZA_p_SboForm.PaneLevel = 1;
				
				this.callaza_i_clsMatrixSKK = base.CALLAZA_p_Matrixes[this.callaza_i_sMatrixSKK];
				// The item matrix starts with one empty row and the cursor in its item-code cell,
				// ready for the first entry.
				this.callaza_i_clsMatrixSKK.CALLAZA_m_AddRow();
				((SAPbouiCOM.Column)this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_IC")).Cells.Item(1).Click(BoCellClickType.ct_Regular);
				
				// The MJK matrix stays empty until the suggest button fills it.
				this.callaza_i_clsMatrixMJK = base.CALLAZA_p_Matrixes[this.callaza_i_sMatrixMJK];
				
				//naviaž CFL s maticou
				base.CALLAZA_m_SetCFL_Column(base.CALLAZA_p_SboForm, this.callaza_i_sMatrixSKK, "CALLAZA_IC", "CFL1", "4", "ItemCode", BoConditionOperation.co_NOT_NULL, "");
                
                // Initial button states: suggest and create are active, while show and print stay
                // disabled until CALLAZA_m_PrestavenieEnabled switches them after a successful
                // creation.
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BNKM", true);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BVCV", true);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BOZ", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BTZ", false);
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
		#endregion

        private void CALLAZA_m_HandleChooseFromList(ref ItemEvent pVal, string callaza_loc_sColumn1, string callaza_loc_sColumn2, string callaza_a_sItem2)
        {
            try
            {
                // Only the first selected object (row 0 of SelectedObjects) is used, even when
                // several were chosen. A null table means nothing was chosen, and the flag is then
                // reset so that the validate handler does its own name lookup.
                SAPbouiCOM.DataTable callaza_loc_dtResult = ((IChooseFromListEvent)pVal).SelectedObjects;
                if (callaza_loc_dtResult != null)
                {
                    // The event is handled only for items whose UID contains CALLAZA_M. A click on
                    // the header row (0) writes into row 1.
                    if (pVal.ItemUID.IndexOf("CALLAZA_M") > -1)
                    {
                        base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                        base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_SetCellValue(pVal.ColUID, (pVal.Row == 0 ? 1 : pVal.Row), Convert.ToString(callaza_loc_dtResult.GetValue(callaza_loc_sColumn1, 0)));

                        // The code is written into the cell before the duplicate check because the
                        // check reads it from the matrix. A duplicate keeps the code in the cell
                        // but gets no name and adds no new row.
                        if (this.CALLAZA_m_KontrolaZadanehoMaterialu(ref pVal))
                        {
                            base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_SetCellValue(callaza_a_sItem2, (pVal.Row == 0 ? 1 : pVal.Row), Convert.ToString(callaza_loc_dtResult.GetValue(callaza_loc_sColumn2, 0)));

                            // When the matrix's last row now holds a code, an empty row is
                            // appended, so the item matrix keeps a blank row at the end for the
                            // next entry.
                            if (base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue(pVal.ColUID, base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_RowsCount()) != "")
                            {
                                callaza_i_clsMatrixSKK.CALLAZA_m_AddRow();
                            }
                        }
                    }
                }
                else
                {
                    this.callaza_i_bChooseFromList = false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        #region "CALLAZA_m_KontrolaZadanehoMaterialu"
        /// <summary>
        /// Counts the item-matrix rows carrying the code of the event's row. That row is one of
        /// them, so a count of 1 or 0 means the code is unique. For example, code A in rows 1 and 3
        /// gives 2, and the method returns false. Any exception is shown in a message box and also
        /// returns false.
        /// </summary>
        private bool CALLAZA_m_KontrolaZadanehoMaterialu(ref ItemEvent pVal)
		{
			bool callaza_loc_bResult = false;
			try
			{
				DataTable callaza_loc_dtZdrojovaTabula = this.callaza_i_clsMatrixSKK.CALLAZA_m_GetRecords();
				
                //overenie duplicity
                string callaza_loc_sMaterial = this.callaza_i_clsMatrixSKK.CALLAZA_m_GetCellValue("CALLAZA_IC", pVal.Row);
                if (callaza_loc_dtZdrojovaTabula.Select("CALLAZA_IC='" + callaza_loc_sMaterial + "'").GetLength(0) <= 1)
                {
                    callaza_loc_bResult = true;
                }
				
			}
			catch(Exception ex)
			{
				base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaZadanehoMaterialu: " + ex.Message, 1, "", "", "");
			}
			return callaza_loc_bResult;
		}
		#endregion
		
		#region "CALLAZA_m_NastavNazovMaterialu"
		/// <summary>
		/// Looks up the name for the code in the event's cell and writes it into CALLAZA_IN, but
		/// only when the cell value changed. The method returns true whenever a non-empty name was
		/// found, changed or not. It returns false when the lookup finds nothing or throws.
		/// </summary>
		private bool CALLAZA_m_NastavNazovMaterialu(ref ItemEvent pVal)
		{
			bool callaza_loc_bResult = false;
			try
			{
				string callaza_loc_sSUMAJ = base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);
				// Single quotes in the code are doubled before it replaces callaza_parameter, so a
				// code such as AB'1 stays inside its SQL string literal.
				callaza_loc_sSUMAJ = this.callaza_i_sSelectNazovMaterialu.Replace("callaza_parameter", callaza_loc_sSUMAJ.Replace("'", "''"));
				callaza_loc_sSUMAJ = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSUMAJ);
				if (callaza_loc_sSUMAJ != "" && pVal.ItemChanged)
				{
					base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_SetCellValue("CALLAZA_IN", pVal.Row, callaza_loc_sSUMAJ);
					callaza_loc_bResult = true;
				}
				else if (callaza_loc_sSUMAJ != "")
				{
					callaza_loc_bResult = true;
				}
				
			}
			catch(Exception ex)
			{
				base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_NastavNazovMaterialu: " + ex.Message, 1, "", "", "");
			}
			return callaza_loc_bResult;
		}
		#endregion
		
		#region "CALLAZA_m_NavrhniKartyMajetku"
		/// <summary>
		/// Builds the card and component suggestions. It requires at least one item code (message
		/// _01) and stops when any coded row has a zero quantity (message _03). Only then is the
		/// property list loaded and one query run per coded row.
		/// </summary>
		private void CALLAZA_m_NavrhniKartyMajetku()
        {
            CALLAZA_DataSupply callaza_loc_clsDataSupply = null;

            try
            {
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);

                DataTable callaza_loc_dtMSA = callaza_i_clsMatrixSKK.CALLAZA_m_GetRecords();
                if (callaza_loc_dtMSA.Select("CALLAZA_IC<>''").GetLength(0) > 0)
                {
                    // The zero test compares the cell text with the SAP-formatted form of 0.0, so
                    // it matches only a quantity stored in exactly that text.
                    if (callaza_loc_dtMSA.Select("CALLAZA_IC<>'' AND CALLAZA_MNV='" + CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap("0.0") + "'").GetLength(0) == 0)
                    {
                        base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_NavrhniKartyMajetku_02"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

                        // With no property rows, the suggestion queries are not run and the MJK
                        // matrix is left as it was.
                        callaza_loc_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectVlastnosti1);
                        if (callaza_loc_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            string callaza_loc_sIDs = "";
                            string callaza_loc_sNames = "";
                            foreach (CALLAZA_Row callaza_loc_row in callaza_loc_clsDataSupply.CALLAZA_p_Rows)
                            {
                                // The values are concatenated with no separator. Any separator has
                                // to come from the query fragments callaza_i_sSelectVlastnosti2
                                // and 3, which wrap the result.
                                callaza_loc_sIDs += callaza_loc_row.CALLAZA_p_Columns["CASEId"].CALLAZA_p_Value;
                                callaza_loc_sNames += callaza_loc_row.CALLAZA_p_Columns["CASEName"].CALLAZA_p_Value;
                            }
                            // The same prefix and suffix fragments wrap both the ID list and the
                            // name list, which then fill callaza_parameter3 and callaza_parameter4
                            // of every item query.
                            callaza_loc_sIDs = this.callaza_i_sSelectVlastnosti2 + callaza_loc_sIDs + this.callaza_i_sSelectVlastnosti3;
                            callaza_loc_sNames = this.callaza_i_sSelectVlastnosti2 + callaza_loc_sNames + this.callaza_i_sSelectVlastnosti3;

                            string callaza_loc_sOZNA = "";
                            string callaza_loc_sOZNA1 = "";
                            DataTable callaza_loc_dtNavrh = null;
                            DataTable callaza_loc_dtPom = null;
                            DataRow callaza_loc_drNovy = null;
                            string callaza_loc_sStlpec = "";
                            foreach (DataRow callaza_loc_drcursor in callaza_loc_dtMSA.Select("CALLAZA_IC<>''"))
                            {
                                callaza_loc_sOZNA = callaza_loc_drcursor["CALLAZA_IC"].ToString();
                                // Each coded row fills the template with its code (quotes
                                // doubled), its quantity converted to SQL number format, and the
                                // two wrapped lists.
                                callaza_loc_sOZNA1 = this.callaza_i_sSelectNavrhniKartyMajetku.Replace("callaza_parameter1", callaza_loc_sOZNA.Replace("'", "''"));
                                callaza_loc_sOZNA1 = callaza_loc_sOZNA1.Replace("callaza_parameter2", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_drcursor["CALLAZA_MNV"].ToString()));
                                callaza_loc_sOZNA1 = callaza_loc_sOZNA1.Replace("callaza_parameter3", callaza_loc_sIDs);
                                callaza_loc_sOZNA1 = callaza_loc_sOZNA1.Replace("callaza_parameter4", callaza_loc_sNames);
                                // The first non-null result becomes the collecting table. A null
                                // first result leaves it null, so the next row's result takes its
                                // place.
                                if (callaza_loc_dtNavrh == null)
                                {
                                    callaza_loc_dtNavrh = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_loc_sOZNA1);
                                }
                                else
                                {
                                    // Later results are copied row by row into the collecting
                                    // table, column by column by name. Every result must therefore
                                    // have the columns of the first one, or the assignment throws.
                                    callaza_loc_dtPom = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_loc_sOZNA1);
                                    if (callaza_loc_dtPom != null)
                                    {
                                        foreach (DataRow callaza_loc_drPom in callaza_loc_dtPom.Rows)
                                        {
                                            callaza_loc_drNovy = callaza_loc_dtNavrh.NewRow();
                                            foreach (DataColumn callaza_loc_dc in callaza_loc_dtPom.Columns)
                                            {
                                                callaza_loc_sStlpec = callaza_loc_dc.ColumnName;
                                                callaza_loc_drNovy[callaza_loc_sStlpec] = callaza_loc_drPom[callaza_loc_sStlpec];
                                            }
                                            callaza_loc_dtNavrh.Rows.Add(callaza_loc_drNovy);
                                        }
                                    }
                                }
                            }
                            // The MJK matrix is replaced only when at least one suggestion row
                            // exists; otherwise its previous content stays. Both MJK totals are
                            // recomputed from the new rows.
                            if (callaza_loc_dtNavrh != null && callaza_loc_dtNavrh.Rows.Count > 0)
                            {
                                this.CALLAZA_p_SboForm.Freeze(true);
                                this.callaza_i_clsMatrixMJK.CALLAZA_m_Clear();
                                this.callaza_i_clsMatrixMJK.CALLAZA_m_SetMatrixFromDataTable(callaza_loc_dtNavrh, true);
                                this.callaza_i_clsMatrixMJK.CALLAZA_m_Update();
                                
                                CALLAZA_m_AktualizujCelkom("CALLAZA_EC2");
                                CALLAZA_m_AktualizujCelkom("CALLAZA_EC3");
                                this.CALLAZA_p_SboForm.Freeze(false);
                            }
                        }
                        // The progress warning shown above is cleared once the work ends, whether
                        // or not suggestions were found.
                        base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                    }
                    else
                    {
                        base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_NavrhniKartyMajetku_03"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                    }
                }
                else
                {
                    base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_NavrhniKartyMajetku_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                }
            }
            catch (Exception ex)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_NavrhniKartyMajetku: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                // The data supply is disposed and the form unfrozen here, so an exception between
                // Freeze(true) and Freeze(false) does not leave the form frozen.
                if (callaza_loc_clsDataSupply != null)
                {
                    callaza_loc_clsDataSupply.Dispose();
                }
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }
		#endregion
		
		#region "CALLAZA_m_VytvorCiastocneVyradenia"
		/// <summary>
		/// Creates one partial-disposal movement per selected card and returns true when at least
		/// one was committed. A failed card is rolled back and recorded in a list that is written
		/// to a text file, while the remaining cards are still processed.
		/// </summary>
		private bool CALLAZA_m_VytvorCiastocneVyradenia()
        {
			bool callaza_loc_bResult = false;
            bool callaza_loc_bResult2 = false;
            string callaza_loc_sPrefix = "";
            string callaza_loc_sZvysok = "";
			try
            {
				// A fresh snapshot of the MJK matrix is taken here. CALLAZA_m_KontrolaZaCeluKartu
				// takes another one, and CALLAZA_m_KontrolaParametrovVyradenia reads it without
				// refreshing, which is why the two checks are evaluated in this order.
				callaza_i_dtMatrixMJK = this.callaza_i_clsMatrixMJK.CALLAZA_m_GetRecords();
                if (this.CALLAZA_m_KontrolaZaCeluKartu() && this.CALLAZA_m_KontrolaParametrovVyradenia())
                {
			        bool callaza_loc_bJeError = false;
                    // Keys from a previous run are dropped, so the result view shows only the
                    // movements made now.
                    callaza_i_alUserTablePKeyPohyb.Clear();
					
		    		string callaza_loc_sIDm = "";
                    string callaza_loc_sIDm_old = "";
					string callaza_loc_sOznaka = "";
					string callaza_loc_sID1;
                    string callaza_loc_sID2;
					string callaza_loc_sMNV2;
					decimal callaza_loc_dSUMV = 0;
					string callaza_loc_sSUMV;
					decimal callaza_loc_dCS = 0;
					decimal callaza_loc_dCM = 0;
                    decimal callaza_loc_dSUMZC;
					int callaza_loc_iDVYRS = 0;
					int callaza_loc_iDVYR = 0;
					string callaza_loc_sSPV = "";
					string callaza_loc_sZNO = "";
					string callaza_loc_sPriznakVC = "";
					string callaza_loc_sTypVyradenia = "";
                    string callaza_loc_sOddelovac;
                    string callaza_loc_sChyba;
                    Hashtable callaza_loc_htListOfResult;
					// The posting settings of all item types are read once and then matched per
					// card by ItmsTypCod.
					DataTable callaza_loc_dtTypyMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectVlastnostiNastavenia);
					DataRow[] callaza_loc_drTypMajetku = null;
                    string callaza_loc_sVID = "";
					string callaza_loc_sPKeyPohyb = "";
                    CALLAZA_RecordResult callaza_loc_recordResult;
                    CALLAZA_ResultSP callaza_loc_resultSP;

                    //vypísanie upozornenia s prebiehajúcou akciou
                    ArrayList callaza_loc_alNevytvorene = new ArrayList();
                    string callaza_loc_sId;
                    int callaza_loc_iVytvoreneId = 0;
                    int callaza_loc_iVytvoreneCV = 0;
                    base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorCiastocneVyradenia_06"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                    // Marks that the progress message was shown, so the finally block clears the
                    // status bar only in that case.
                    callaza_loc_bResult2 = true;
					
					// Selected rows are sorted by card and then component, so each card's rows are
					// contiguous. A card is handled only on its first row, where CALLAZA_EM
					// differs from the previous one, and the inner loop reads all its rows again.
					// For example, rows for cards 5, 5 and 7 handle card 5 once and card 7 once.
					foreach(DataRow callaza_loc_dr in callaza_i_dtMatrixMJK.Select("CALLAZA_V='Y'", "CALLAZA_EM, CALLAZA_SUC"))
					{
						callaza_loc_sIDm = callaza_loc_dr["CALLAZA_EM"].ToString();
						if (callaza_loc_sIDm != callaza_loc_sIDm_old)
						{
                            // Counts every card attempted, including ones that later fail. It
                            // fills %par1% of the summary, while committed cards are counted in
                            // callaza_loc_iVytvoreneCV.
                            callaza_loc_iVytvoreneId += 1;
                            callaza_loc_sIDm_old = callaza_loc_sIDm;
							callaza_loc_sOznaka = callaza_loc_dr["CALLAZA_ICMK"].ToString();
							callaza_loc_sID1 = "";
							callaza_loc_sID2 = "";
							callaza_loc_dSUMV = 0;
                            callaza_loc_iDVYR = 0;
                            callaza_loc_bJeError = false;
                            // The note starts from a localized text and gets one entry per
                            // component. It is stored as U_CALLAZA_POZN and also appears in the
                            // failure list.
                            callaza_loc_sId = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorCiastocneVyradenia_03");
                            callaza_loc_sOddelovac = "";
							
							foreach(DataRow callaza_loc_drcursor in callaza_i_dtMatrixMJK.Select("CALLAZA_V='Y' AND CALLAZA_EM='" + callaza_loc_sIDm + "'", "CALLAZA_SUC"))
							{
							    // This builds a quoted, comma-separated list of component codes,
							    // for example 'A1','A2', which replaces callaza_parameter2 in the
							    // component-values query.
							    callaza_loc_sID1 += callaza_loc_sID2 + "'" + callaza_loc_drcursor["CALLAZA_SUCA"].ToString() + "'";
								callaza_loc_sID2 = ",";
								// Each component's quantity and amount are converted from the SAP
								// number format first. The amounts are summed into
								// callaza_loc_dSUMV, the card's total removed amount.
								callaza_loc_sMNV2 = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_drcursor["CALLAZA_MNV2"].ToString());
								callaza_loc_sSUMV = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_drcursor["CALLAZA_SUMV"].ToString());
								callaza_loc_dSUMV += base.CALLAZA_m_ParseDecimal(callaza_loc_sSUMV);
								// callaza_loc_dCS is taken from the CALLAZA_CM column and
								// callaza_loc_dCM from CALLAZA_ZCM, not from the columns their
								// names suggest. Only the values from the card's last row (in
								// component order) are passed on.
								callaza_loc_dCS = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_drcursor["CALLAZA_CM"].ToString()));
								callaza_loc_dCM = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_drcursor["CALLAZA_ZCM"].ToString()));
								// The disposal date is turned into an integer, as in the example
								// below, so that dates can be compared as numbers.
								callaza_loc_iDVYRS = base.CALLAZA_m_ParseInt(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(callaza_loc_drcursor["CALLAZA_DVYR"].ToString(), false, base.CALLAZA_p_SboCompany));
								// Among a card's rows, the one with the latest disposal date
								// supplies CALLAZA_SPV and CALLAZA_ZNO, and that date is used for
								// the movement. For example, with dates 20240105 and 20240210, the
								// second date and its SPV/ZNO are used. callaza_loc_iDVYR starts
								// at 0 for each card, so the first row always sets all three
								// values.
								callaza_loc_sSPV = (callaza_loc_iDVYRS > callaza_loc_iDVYR ? callaza_loc_drcursor["CALLAZA_SPV"].ToString() : callaza_loc_sSPV);
								callaza_loc_sZNO = (callaza_loc_iDVYRS > callaza_loc_iDVYR ? callaza_loc_drcursor["CALLAZA_ZNO"].ToString() : callaza_loc_sZNO);
								callaza_loc_iDVYR = (callaza_loc_iDVYRS > callaza_loc_iDVYR ? callaza_loc_iDVYRS : callaza_loc_iDVYR);
								// Only the part returned in callaza_loc_sPrefix goes into the
								// note, followed by ks. For a component C1 whose split gives 3,
								// the entry reads C1 3ks, and entries are joined with a comma and
								// a space.
								CALLAZA_p_Bussiness.CALLAZA_m_RozdelCisloDecimal(callaza_loc_sMNV2, ref callaza_loc_sPrefix, ref callaza_loc_sZvysok);
								callaza_loc_sId = callaza_loc_sId + callaza_loc_sOddelovac + callaza_loc_drcursor["CALLAZA_SUC"].ToString() + " " + callaza_loc_sPrefix + "ks";
                                callaza_loc_sOddelovac = ", ";
							}

                            // The item type comes from the card's first row; item types on its
                            // other rows are not consulted.
                            callaza_loc_sVID = callaza_loc_dr["CALLAZA_VID"].ToString();
							callaza_loc_drTypMajetku = callaza_loc_dtTypyMajetku.Select("ItmsTypCod='" + callaza_loc_sVID + "'");
							
                            // The movement type is the first value returned for the card. It is
                            // stored as U_CALLAZA_PPOH and decides below whether the residual
                            // value is recalculated.
                            callaza_loc_sTypVyradenia = this.callaza_i_sSelectTypCV.Replace("callaza_parameter1", callaza_loc_sIDm);
							callaza_loc_sPriznakVC = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sTypVyradenia);
                            callaza_loc_sChyba = "";
							
							// Three date checks run in order and stop at the first failure, whose
							// message becomes the card's error; no transaction is started for such
							// a card. The second and third checks use the date that
							// CALLAZA_m_DatumUplatnenia derives from the disposal date and the
							// CALLAZA_ZNO value.
							if (!CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out callaza_i_sErrMsg, 1, callaza_loc_iDVYR.ToString()))
							{
								callaza_loc_sChyba = callaza_i_sErrMsg;
							}
                            else if (!CALLAZA_p_Bussiness.CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, true, CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(callaza_loc_iDVYR.ToString(), callaza_loc_sZNO), callaza_loc_sIDm, ""))
							{
								callaza_loc_sChyba = callaza_i_sErrMsg;
							}
                            else if (!CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg, CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(callaza_loc_iDVYR.ToString(), callaza_loc_sZNO), callaza_loc_sIDm))
							{
								callaza_loc_sChyba = callaza_i_sErrMsg;
							}
                            else
                            {
							    callaza_loc_dSUMZC = 0;
							    // The residual value is recalculated only when the movement type
							    // returned by callaza_i_sSelectTypCV is "W". For any other type,
							    // SVCM and SVCMD are stored as 0.
							    if (callaza_loc_sPriznakVC == "W")
							    {
								    // Only the SumaZostCeny entry of the returned Hashtable is
								    // used. That one value is stored in both U_CALLAZA_SVCM and
								    // U_CALLAZA_SVCMD.
								    CALLAZA_p_Bussiness.CALLAZA_m_PrepocetSumyACeny("FM", false, callaza_loc_sIDm, callaza_loc_iDVYR.ToString(), callaza_loc_dSUMV.ToString(), callaza_loc_dCS.ToString(), callaza_loc_dCM.ToString(), callaza_loc_sZNO, "-1", "1", out callaza_loc_htListOfResult);
								    callaza_loc_dSUMZC = base.CALLAZA_m_ParseDecimal(callaza_loc_htListOfResult["SumaZostCeny"].ToString());
							    }

                                // Each card gets its own transaction, so the movement row, its
                                // component updates and the recalculation are committed or rolled
                                // back together without touching other cards.
                                base.CALLAZA_p_SboCompany.StartTransaction();

                                // CALLAZA_p_AdditiveValues is shared by all record writes on the
                                // form. It is cleared before filling and right after each write,
                                // so values do not leak into the next record.
                                this.CALLAZA_p_AdditiveValues.Clear();
							    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_EM", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_EM", callaza_loc_sIDm);
							    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_PPOH", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_PPOH", callaza_loc_sPriznakVC);
							    // The integer disposal date is turned back into a separated SQL
							    // date for storage. The same latest date chosen in the inner loop
							    // is used for every check and write of the card.
							    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_DPOH", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_DPOH", CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(callaza_loc_iDVYR.ToString()));
							    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_POZN", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_POZN", callaza_loc_sId);
							    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_SUMA", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_SUMA", callaza_loc_dSUMV.ToString());
					            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_SVCM", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_SVCM", callaza_loc_dSUMZC.ToString());
					            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_SVCMD", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_SVCMD", callaza_loc_dSUMZC.ToString());
                                // The add-on version is stored with each movement.
                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("VSG", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_VSG", CALLAZA_p_AddOn.CALLAZA_p_AddOnVersion);
                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_PUO", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_PUO", callaza_loc_sZNO);
                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_PSP", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_PSP", callaza_loc_sSPV);
							    // The posting settings are copied only when exactly one settings
							    // row matches the card's item type. With zero or several matches,
							    // the U_CALLAZA_MD and U_CALLAZA_DAL fields are left unset.
							    if (callaza_loc_drTypMajetku.GetLength(0) == 1) 
							    {
								    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_MD", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_MD", callaza_loc_drTypMajetku[0]["U_CALLAZA_UOP"].ToString());
								    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_DAL", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_DAL", callaza_loc_drTypMajetku[0]["U_CALLAZA_UZA"].ToString());
							    }
							    // New movements start with CALLAZA_PZAU and CALLAZA_LOCK set to N.
							    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_PZAU", "N");
							    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_LOCK", "N");
                                // The new row's primary key comes back through
                                // callaza_loc_sPKeyPohyb. No form items are passed, so the row
                                // gets only the values listed above.
                                callaza_loc_recordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableNamePohyb, out callaza_loc_sPKeyPohyb, (CALLAZA_Items)null, this.CALLAZA_p_AdditiveValues);
							    this.CALLAZA_p_AdditiveValues.Clear();
                                if (callaza_loc_recordResult.CALLAZA_p_IsError)
							    {
								    callaza_loc_bJeError = true;
								    callaza_loc_sChyba = callaza_loc_recordResult.CALLAZA_p_ErrorDescription;
							    }
                                else
                                {
                                    // The new movement keys are collected here, and
                                    // CALLAZA_m_ZobrazenieCiastocnychVyradeni later reads them
                                    // back to show the results. A key is added as soon as the
                                    // header is created, even if a later step rolls that card
                                    // back.
                                    this.callaza_i_alUserTablePKeyPohyb.Add(callaza_loc_sPKeyPohyb);
                                }
							
							    //Update sučastí
                                if (!callaza_loc_bJeError)
                                {
                                    string callaza_loc_selectHodnotySucastiMajetkov;
                                    string callaza_loc_sKod;
                                    // The component query is filled with the card ID and the
                                    // quoted code list built in the inner loop, so it returns only
                                    // the card's selected components.
                                    callaza_loc_selectHodnotySucastiMajetkov = this.callaza_i_sSelectHodnotySucasti.Replace("callaza_parameter1", callaza_loc_sIDm);
                                    callaza_loc_selectHodnotySucastiMajetkov = callaza_loc_selectHodnotySucastiMajetkov.Replace("callaza_parameter2", callaza_loc_sID1);
                                    DataTable callaza_loc_dtHodnoty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_loc_selectHodnotySucastiMajetkov);
                                    // If the query returns null, no component is updated and the
                                    // card is not treated as failed.
                                    if (callaza_loc_dtHodnoty != null)
                                    {
                                        // The card's selected rows are walked again to pair each
                                        // one with its stored component rows by code.
                                        foreach (DataRow callaza_loc_dr2 in this.callaza_i_dtMatrixMJK.Select("CALLAZA_V='Y' AND CALLAZA_EM='" + callaza_loc_sIDm + "'", "CALLAZA_SUC"))
                                        {
                                            callaza_loc_sKod = callaza_loc_dr2["CALLAZA_SUCA"].ToString();
                                            decimal callaza_loc_dMNV002 = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_dr2["CALLAZA_MNV2"].ToString()));
                                            decimal callaza_loc_dSUMV002 = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_dr2["CALLAZA_SUMV"].ToString()));
                                            foreach (DataRow callaza_loc_sucareccursor in callaza_loc_dtHodnoty.Select("U_CALLAZA_SUCA='" + callaza_loc_sKod + "'"))
                                            {
                                                this.CALLAZA_p_AdditiveValues.Clear();
                                                // Each stored component moves the removed quantity
                                                // and amount from the remaining fields to the
                                                // removed fields. For example, MNOZ 10, MNVY 2 and
                                                // MNV2 3 become MNOZ 7 and MNVY 5; SUMA 1000, SUVY 0
                                                // and SUMV 300 become 700 and 300.
                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_MNOZ", this.callaza_i_sUserTableNameSucasti, "U_CALLAZA_MNOZ", (base.CALLAZA_m_ParseDecimal(callaza_loc_sucareccursor["U_CALLAZA_MNOZ"].ToString()) - callaza_loc_dMNV002).ToString());
                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_MNVY", this.callaza_i_sUserTableNameSucasti, "U_CALLAZA_MNVY", (base.CALLAZA_m_ParseDecimal(callaza_loc_sucareccursor["U_CALLAZA_MNVY"].ToString()) + callaza_loc_dMNV002).ToString());
                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SUMA", this.callaza_i_sUserTableNameSucasti, "U_CALLAZA_SUMA", (base.CALLAZA_m_ParseDecimal(callaza_loc_sucareccursor["U_CALLAZA_SUMA"].ToString()) - callaza_loc_dSUMV002).ToString());
                                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SUVY", this.callaza_i_sUserTableNameSucasti, "U_CALLAZA_SUVY", (base.CALLAZA_m_ParseDecimal(callaza_loc_sucareccursor["U_CALLAZA_SUVY"].ToString()) + callaza_loc_dSUMV002).ToString());
                                                // The update is keyed by the component code. A
                                                // failure marks the card as failed and keeps the
                                                // last error text, but the remaining components are
                                                // still written before the rollback.
                                                callaza_loc_recordResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameSucasti, callaza_loc_sKod, (CALLAZA_Items)null, this.CALLAZA_p_AdditiveValues);
                                                if (callaza_loc_recordResult.CALLAZA_p_IsError)
                                                {
                                                    callaza_loc_bJeError = true;
                                                    callaza_loc_sChyba = callaza_loc_recordResult.CALLAZA_p_ErrorDescription;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (!callaza_loc_bJeError)
                                {
                                    // The per-card recalculation procedure runs inside the same
                                    // transaction with the flag Y. The card ID is parsed with
                                    // int.Parse, so a non-numeric ID throws; the outer catch then
                                    // ends the whole run, and the finally block rolls back the
                                    // open transaction.
                                    callaza_loc_resultSP = this.CALLAZA_m_VypocetNaKarte(int.Parse(callaza_loc_sIDm), "Y", CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(callaza_loc_iDVYR.ToString(), callaza_loc_sZNO));
                                    if (callaza_loc_resultSP.CALLAZA_p_IsError)
                                    {
                                        callaza_loc_bJeError = true;
                                        callaza_loc_sChyba = callaza_loc_resultSP.CALLAZA_p_ErrorMsg;
                                    }
                                }

                                // Only a card with no error and an open transaction is committed
                                // and counted; an error rolls back everything written for that
                                // card.
                                if (!callaza_loc_bJeError && base.CALLAZA_p_SboCompany.InTransaction)
                                {
                                    callaza_loc_iVytvoreneCV += 1;
                                    base.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                }
                                else if (base.CALLAZA_p_SboCompany.InTransaction)
                                {
                                    base.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                                }
                            }

							if (callaza_loc_sChyba != "")
							{
							    // The line has the form code(note) : error, which is the text
							    // CALLAZA_m_ZapisDoSuboruNevytvorene writes to the file.
							    callaza_loc_alNevytvorene.Add(callaza_loc_sOznaka + "(" + callaza_loc_sId + ") : " + callaza_loc_sChyba);
							}
						}
					}
					
                    //info
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorCiastocneVyradenia_04");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_iVytvoreneId.ToString());
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", callaza_loc_iVytvoreneCV.ToString());
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par3%", callaza_loc_alNevytvorene.Count.ToString());
                    base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                    if (callaza_loc_alNevytvorene.Count > 0)
                    {
                        //tlac do suboru
                        string callaza_loc_sSuborNevytvorene;
                        // The failure list is written to a text file first, so that its path can
                        // be shown in the question below.
                        this.CALLAZA_m_ZapisDoSuboruNevytvorene(out callaza_loc_sSuborNevytvorene, callaza_loc_alNevytvorene);

                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorCiastocneVyradenia_05");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sSuborNevytvorene);

                        string callaza_loc_sButton1;
                        // The localized text carries the button labels at its end, separated by %,
                        // with # standing for &. For example, Done%#Open%#Close gives the message
                        // Done, button 1 &Open and button 2 &Close.
                        string callaza_loc_sButton2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace('#', '&');
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                        callaza_loc_sButton1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace('#', '&');
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                        // Button 1 opens the file in Notepad; a failure to start it is ignored.
                        if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_loc_sButton1, callaza_loc_sButton2, "") == 1)
                        {
                            try
                            {
                                System.Diagnostics.Process.Start("notepad.exe", "\"" + callaza_loc_sSuborNevytvorene + "\"");
                            }
                            catch
                            {
                            }
                        }
                    }
					
					// The method reports success only if at least one card was committed; the
					// caller then switches to the result view.
					if (callaza_loc_iVytvoreneCV > 0)
                    {
                        callaza_loc_bResult = true;
                    }

				}

			} 
			catch(Exception ex)
			{
				base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_VytvorCiastocneVyradenia: " + ex.Message, 1, "", "", "");
			}
			finally
			{
                // Rolls back a transaction left open by an exception during a card, so that card's
                // partial writes are not committed.
                if (base.CALLAZA_p_SboCompany.InTransaction)
                {
                    base.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }

                if (callaza_loc_bResult2)
                {
                    base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                }
            }
			return callaza_loc_bResult;
		}
		#endregion
		
		#region "CALLAZA_m_KontrolaParametrovVyradenia"
		/// <summary>
		/// Checks the selected MJK rows for each item code in the item matrix and stops at the
		/// first failing rule, which is shown in the status bar. The rules are: no zero quantity,
		/// no zero amount, no empty disposal date, one non-empty CALLAZA_SPV value, at most one
		/// CALLAZA_ZNO value, and a summed quantity no higher than the item's CALLAZA_MNV. It reads
		/// callaza_i_dtMatrixMJK without refreshing it, so the snapshot must be taken first.
		/// </summary>
		private bool CALLAZA_m_KontrolaParametrovVyradenia()
		{
			bool callaza_loc_bResult = false;
			try
			{
				base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
				bool callaza_loc_bResult2 = false;
				DataTable callaza_loc_dtMSA = this.callaza_i_clsMatrixSKK.CALLAZA_m_GetRecords();
				string callaza_loc_sIDS = "";
                decimal callaza_loc_MNV;
                callaza_loc_MNV = 0;
                decimal callaza_loc_MNV2;
                callaza_loc_MNV2 = 0;

                // Rows are matched on CALLAZA_SUC equal to the item code, so selected MJK rows
                // whose component code matches no item in the item matrix are not checked.
                foreach (DataRow callaza_loc_dr in callaza_loc_dtMSA.Select("CALLAZA_IC<>''"))
				{
                    callaza_loc_sIDS = callaza_loc_dr["CALLAZA_IC"].ToString();
                    callaza_loc_MNV = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_dr["CALLAZA_MNV"].ToString()));
                    // The zero tests compare the cell text with the SAP-formatted 0.0, as in the
                    // suggest step.
                    if (callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sIDS + "' AND CALLAZA_V='Y' AND CALLAZA_MNV2='" + CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap("0.0") + "'").GetLength(0) > 0)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_01");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sIDS);
                        base.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bResult2 = true;
                        break;
                    }
                    if (callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sIDS + "' AND CALLAZA_V='Y' AND CALLAZA_SUMV='" + CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap("0.0") + "'").GetLength(0) > 0)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_02");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sIDS);
                        base.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bResult2 = true;
                        break;
                    }
                    if (callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sIDS + "' AND CALLAZA_V='Y' AND CALLAZA_DVYR=''").GetLength(0) > 0)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_03");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sIDS);
                        base.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bResult2 = true;
                        break;
                    }
                    Hashtable callaza_loc_ht = new Hashtable();
					foreach(DataRow callaza_loc_dr2 in callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sIDS + "' AND CALLAZA_V='Y'"))
					{
                        if (!callaza_loc_ht.ContainsKey(callaza_loc_dr2["CALLAZA_SPV"].ToString()))
                        {
                            callaza_loc_ht.Add(callaza_loc_dr2["CALLAZA_SPV"].ToString(), "");
                        }
                    }
                    // An empty CALLAZA_SPV fails just as two different values do, because the
                    // empty string is collected as a key like any other value.
                    if (callaza_loc_ht.Count > 1 || callaza_loc_ht.ContainsKey(""))
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_04");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sIDS);
                        base.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bResult2 = true;
                        break;
                    }

                    Hashtable callaza_loc_ht2 = new Hashtable();
                    foreach (DataRow callaza_loc_dr2 in callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sIDS + "' AND CALLAZA_V='Y'"))
                    {
                        if (!callaza_loc_ht2.ContainsKey(callaza_loc_dr2["CALLAZA_ZNO"].ToString()))
                        {
                            callaza_loc_ht2.Add(callaza_loc_dr2["CALLAZA_ZNO"].ToString(), "");
                        }
                    }
                    // Unlike CALLAZA_SPV, an empty CALLAZA_ZNO is accepted as long as all rows
                    // share it.
                    if (callaza_loc_ht2.Count > 1)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_05");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sIDS);
                        base.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bResult2 = true;
                        break;
                    }

                    callaza_loc_MNV2 = 0;
					foreach(DataRow callaza_loc_dr2 in callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sIDS + "' AND CALLAZA_V='Y'"))
					{
						callaza_loc_MNV2 += base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_dr2["CALLAZA_MNV2"].ToString()));
					}
					// For example, an item with CALLAZA_MNV 5 and selected rows with CALLAZA_MNV2
					// 2 and 4 sums to 6 and fails with message _06.
					if (callaza_loc_MNV2 > callaza_loc_MNV)
					{
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_06");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sIDS);
                        base.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
						callaza_loc_bResult2 = true;
						break;
					}
				}
				if (!callaza_loc_bResult2)
				{
					callaza_loc_bResult = true;
				}
			}
			catch(Exception ex)
			{
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaParametrovVyradenia: " + ex.Message, 1, "", "", "");
            }
            return callaza_loc_bResult;
		}
		#endregion
		
		/// <summary>
		/// Runs the per-card recalculation stored procedure, named sp_ plus the namespace prefix,
		/// the add-on code and _VypocetNaKarte. The parameters are passed by position: card ID,
		/// add-on code, effective date, recalculation flag and -1. An exception is returned as a
		/// new result carrying its message instead of being thrown.
		/// </summary>
		private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov, string callaza_a_sDatumUplatnenia)
        {
            CALLAZA_ResultSP callaza_loc_result;
            try
            {
                CALLAZA_StoredProc callaza_loc_clsSP = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_loc_alParams = new ArrayList();
                callaza_loc_alParams.Add(callaza_a_iMajetokID);
                callaza_loc_alParams.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                callaza_loc_alParams.Add(callaza_a_sDatumUplatnenia);
                callaza_loc_alParams.Add(callaza_a_sPrepocetOdpisov);
                callaza_loc_alParams.Add("-1");
                callaza_loc_result = callaza_loc_clsSP.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", callaza_loc_alParams);
            }
            catch (Exception ex)
            {
                callaza_loc_result = new CALLAZA_ResultSP();
                callaza_loc_result.CALLAZA_p_ErrorMsg = ex.Message;
            }
            return callaza_loc_result;
        }
		
		#region "CALLAZA_m_ZapisDoSuboruNevytvorene"
		/// <summary>
		/// Writes one line per entry to a text file named after the form in the add-on's reports
		/// directory, with the path passed through CALLAZA_m_SetPath with the txt extension. An
		/// existing file is overwritten, and the writer is closed in finally. Any error is rethrown
		/// with the method name, so the caller's catch shows it.
		/// </summary>
		private void CALLAZA_m_ZapisDoSuboruNevytvorene(out string callaza_a_sOutputFile, ArrayList callaza_a_alNevytvorene)
		{
			StreamWriter callaza_loc_sw = null;
			callaza_a_sOutputFile = string.Empty;
			try
			{
				callaza_a_sOutputFile = CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + base.CALLAZA_p_FormName;
				callaza_a_sOutputFile = CALLAZA_p_Bussiness.CALLAZA_m_SetPath(callaza_a_sOutputFile, "txt");
				callaza_loc_sw = new StreamWriter(callaza_a_sOutputFile, false);
				for(int i = 0; i < callaza_a_alNevytvorene.Count; i++)
				{
                    string callaza_loc_sl = callaza_a_alNevytvorene[i].ToString();
                    callaza_loc_sw.WriteLine(callaza_loc_sl);
				}
			}
			catch(Exception ex)
			{
				throw new Exception("CALLAZA_m_ZapisDoSuboruNevytvorene :: " + ex.Message);
			}
			finally
			{
				if (callaza_loc_sw != null)
				{
					callaza_loc_sw.Close();
				}
			}
		}
		#endregion

        /// <summary>
        /// Switches the form into the result view after a successful creation. It disables the item
        /// matrix and the suggest and create buttons, enables show and print, and shows pane 2. It
        /// hides the editing columns with width 0, gives widths to the result columns CALLAZA_CCV,
        /// CALLAZA_SUMZC and CALLAZA_SCV, and makes the date and posting columns read-only. Nothing
        /// in this form switches back.
        /// </summary>
        private void CALLAZA_m_PrestavenieEnabled()
        {
            try
            {
				((Column)this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_MNV2")).Cells.Item(1).Click(BoCellClickType.ct_Regular);
                this.callaza_i_clsMatrixSKK.CALLAZA_p_SboItem.Enabled = false;
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BNKM", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BVCV", false);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BOZ", true);
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_BTZ", true);

                this.CALLAZA_p_SboForm.PaneLevel = 2;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_V").Width = 0;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_SUC").Width = 0;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_MN").Width = 0;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_CS").Width = 0;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_MNV2").Width = 0;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_CCV").Width = 80;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_SUMZC").Width = 80;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_SCV").Width = 60;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_DVYR").Editable = false;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_SPV").Editable = false;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_ZNO").Editable = false;
            }
            catch (Exception ex)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_PrestavenieEnabled: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Fills the MJK matrix with movement rows. With an empty key it rebuilds the matrix from
        /// the first result row of every collected key; with a key it refreshes only the matrix row
        /// whose CALLAZA_CCV equals that key. CALLAZA_SCV is shown as localized text _01 for Y and
        /// _02 for any other value.
        /// </summary>
        public void CALLAZA_m_ZobrazenieCiastocnychVyradeni(string callaza_a_sPKeyPohyb)
        {
            try
            {
                string callaza_loc_sV = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ZobrazenieCiastocnychVyradeni_01");
                string callaza_loc_sN = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ZobrazenieCiastocnychVyradeni_02");
                int callaza_loc_index = -1;

                this.CALLAZA_p_SboForm.Freeze(true);
                // In the full rebuild the matrix and the collected table are emptied first. Clear
                // keeps the table's columns, so new results are appended to the same schema.
                if (callaza_a_sPKeyPohyb == "")
                {
                    this.callaza_i_clsMatrixMJK.CALLAZA_m_Clear();
                    if (this.callaza_i_dtPohybyVsetky != null)
                    {
                        this.callaza_i_dtPohybyVsetky.Clear();
                    }
                }

                // With no collected keys the loop does nothing: the full rebuild then adds no
                // rows, and a single-row refresh changes nothing.
                foreach (object callaza_loc_o in this.callaza_i_alUserTablePKeyPohyb)
                {
                    // In single-row mode every pass queries the passed key, not the loop item, and
                    // the loop ends at the first result that has rows, so the key list only limits
                    // how many times that query is tried.
                    string callaza_loc_selectPohybCiastocneVyradenie = this.callaza_i_sSelectPohybCiastocneVyradenie.Replace("callaza_parameter2", (callaza_a_sPKeyPohyb != "" ? callaza_a_sPKeyPohyb : callaza_loc_o.ToString()));
                    callaza_i_dtPohyb = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_loc_selectPohybCiastocneVyradenie);
                    if (this.callaza_i_dtPohyb != null && this.callaza_i_dtPohyb.Rows.Count > 0)
                    {
                        if (callaza_a_sPKeyPohyb == "")
                        {
                            if (this.callaza_i_dtPohybyVsetky == null)
                            {
                                // The collected table copies the columns of the first non-empty
                                // result, so all later results must share them.
                                this.callaza_i_dtPohybyVsetky = this.callaza_i_dtPohyb.Clone();
                            }
                            DataRow callaza_loc_dr = this.callaza_i_dtPohybyVsetky.NewRow();
                            foreach (DataColumn callaza_loc_dc in this.callaza_i_dtPohyb.Columns)
                            {
                                if (callaza_loc_dc.ColumnName == "CALLAZA_SCV")
                                {
                                    // The SCV value is replaced in the query result before it is
                                    // copied, so the displayed row holds the text instead of Y or
                                    // N.
                                    this.callaza_i_dtPohyb.Rows[0][callaza_loc_dc.ColumnName] = ((this.callaza_i_dtPohyb.Rows[0][callaza_loc_dc.ColumnName].ToString() == "Y") ? callaza_loc_sV : callaza_loc_sN);
                                }
                                callaza_loc_dr[callaza_loc_dc.ColumnName] = this.callaza_i_dtPohyb.Rows[0][callaza_loc_dc.ColumnName];
                            }
                            this.callaza_i_dtPohybyVsetky.Rows.Add(callaza_loc_dr);
                        }
                        else
                        {
                            // The matching row is loaded into the form's user data sources. Each
                            // column is written to the source named S_ plus the column name
                            // without the CALLAZA_ prefix, and SetLineData writes the values back
                            // into the same row.
                            callaza_loc_index = this.callaza_i_clsMatrixMJK.CALLAZA_m_GetRowContainValue("CALLAZA_CCV", callaza_a_sPKeyPohyb);
                            this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.GetLineData(callaza_loc_index);
                            foreach (DataColumn callaza_loc_dc in this.callaza_i_dtPohyb.Columns)
                            {
                                if (callaza_loc_dc.ColumnName == "CALLAZA_SCV")
                                {
                                    this.callaza_i_dtPohyb.Rows[0][callaza_loc_dc.ColumnName] = ((this.callaza_i_dtPohyb.Rows[0][callaza_loc_dc.ColumnName].ToString() == "Y") ? callaza_loc_sV : callaza_loc_sN);
                                }
                                // This relies on each result column CALLAZA_x having a user data
                                // source S_x bound to the matrix.
                                this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item(callaza_loc_dc.ColumnName.Replace("CALLAZA_", "S_")).ValueEx = this.callaza_i_dtPohyb.Rows[0][callaza_loc_dc.ColumnName].ToString();
                            }
                            this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.SetLineData(callaza_loc_index);
                            break;
                        }
                    }
                }
                // Only the full rebuild reloads the matrix from the collected table; both modes
                // then refresh the display with CALLAZA_m_Update.
                if (callaza_a_sPKeyPohyb == "" && this.callaza_i_dtPohybyVsetky != null)
                {
                    this.callaza_i_clsMatrixMJK.CALLAZA_m_SetMatrixFromDataTable(this.callaza_i_dtPohybyVsetky, true);
                }
                this.callaza_i_clsMatrixMJK.CALLAZA_m_Update();
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ZobrazenieCiastocnychVyradeni: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

		#region "CALLAZA_m_TlacZoznam"
		/// <summary>
		/// Passes the current rows of both matrices to the list report. A status message is shown
		/// while it runs and cleared in finally, whether or not the report succeeds.
		/// </summary>
		private void CALLAZA_m_TlacZoznam()
		{
			try
			{
				base.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_TlacZoznam_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                CALLAZA_TlacZoznamCVpreSkladKarty callaza_loc_clsReport = new CALLAZA_TlacZoznamCVpreSkladKarty(CALLAZA_p_Bussiness);
				callaza_loc_clsReport.CALLAZA_m_TlacZoznam(this.callaza_i_clsMatrixMJK.CALLAZA_m_GetRecords(), this.callaza_i_clsMatrixSKK.CALLAZA_m_GetRecords());
            }
            catch (Exception ex)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_TlacZoznam: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                base.CALLAZA_p_SboApplication.StatusBar.SetText("", SAPbouiCOM.BoMessageTime.bmt_Short, SAPbouiCOM.BoStatusBarMessageType.smt_None);
            }
        }
		#endregion

        #region "CALLAZA_m_OznacVybratAll"
        /// <summary>
        /// Asks whether to mark or unmark every MJK row. The localized text ends with three
        /// %-separated button labels, with # standing for &amp;; for example,
        /// Select?%#All%#None%Cancel gives the buttons &amp;All, &amp;None and Cancel. Button 1
        /// sets CALLAZA_V to Y on every row, button 2 sets it to N, and any other answer changes
        /// nothing.
        /// </summary>
        private void CALLAZA_m_OznacVybratAll()
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_OznacVybratAll_01");

                string callaza_loc_sButton1;
                string callaza_loc_sButton2;
                string callaza_loc_sButton3 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace('#', '&');
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                callaza_loc_sButton2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace('#', '&');
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                callaza_loc_sButton1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace('#', '&');
                callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                int callaza_loc_messageBoxId = CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 3, callaza_loc_sButton1, callaza_loc_sButton2, callaza_loc_sButton3);
                // The row count is read after the answer, and rows 1 to that count are changed,
                // since matrix rows are numbered from 1.
                int callaza_loc_row = this.callaza_i_clsMatrixMJK.CALLAZA_m_RowsCount();
                switch (callaza_loc_messageBoxId)
                {
                    case 1:
                        for (int i = 1; i <= callaza_loc_row; i++)
                        {
                            callaza_i_clsMatrixMJK.CALLAZA_m_SetCellValue("CALLAZA_V", i, "Y");
                        }
                        break;
                    case 2:
                        for (int i = 1; i <= callaza_loc_row; i++)
                        {
                            callaza_i_clsMatrixMJK.CALLAZA_m_SetCellValue("CALLAZA_V", i, "N");
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_OznacVybratAll: " + ex.Message, 1, "", "", "");
            }
        }
        #endregion

		#region "CALLAZA_m_AktualizujCelkom"
		/// <summary>
		/// Recomputes one total and writes it to the item whose name is passed. CALLAZA_EC1 sums
		/// CALLAZA_MNV over every item-matrix row, and CALLAZA_EC2 sums CALLAZA_MNV2 over every MJK
		/// row; both also rewrite each cell with the part CALLAZA_m_RozdelCisloDecimal returns in
		/// pref. CALLAZA_EC3 sums CALLAZA_SUMV without rewriting. Rows count whether selected or
		/// not, and any other name sums nothing, so 0 is written.
		/// </summary>
		public void CALLAZA_m_AktualizujCelkom(string callaza_a_sItemName)
        {
            decimal callaza_loc_dta = 0;
            decimal callaza_loc_dtm = 0;
            string callaza_loc_sValue; string pref = null; string res = null;
            switch (callaza_a_sItemName)
            {
                case "CALLAZA_EC1":
                    // Each row is read through GetLineData into the user data sources, edited
                    // there and written back with SetLineData; this is how the bound cell values
                    // are reached row by row.
                    for (int callaza_loc_i = 1; callaza_loc_i <= this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.RowCount; callaza_loc_i++)
                    {
                        ((SAPbouiCOM.Matrix)this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix).GetLineData(callaza_loc_i);
                        CALLAZA_p_Bussiness.CALLAZA_m_RozdelCisloDecimal(this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_MNV").ValueEx, ref pref, ref res);
                        this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_MNV").ValueEx = pref;
                        this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.SetLineData(callaza_loc_i);
                        callaza_loc_dta += base.CALLAZA_m_ParseDecimal(pref);
                    }
                    break;
                case "CALLAZA_EC2":
                    for (int callaza_loc_i = 1; callaza_loc_i <= this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.RowCount; callaza_loc_i++)
                    {
                        ((SAPbouiCOM.Matrix)this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix).GetLineData(callaza_loc_i);
                        CALLAZA_p_Bussiness.CALLAZA_m_RozdelCisloDecimal(this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_MNV2").ValueEx, ref pref, ref res);
                        this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_MNV2").ValueEx = pref;
                        this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.SetLineData(callaza_loc_i);
                        callaza_loc_dtm += base.CALLAZA_m_ParseDecimal(pref);
                    }
                    break;
                case "CALLAZA_EC3":
                    for (int callaza_loc_i = 1; callaza_loc_i <= this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.RowCount; callaza_loc_i++)
                    {
                        ((SAPbouiCOM.Matrix)this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix).GetLineData(callaza_loc_i);
                        callaza_loc_sValue = this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_SUMV").ValueEx;
                        callaza_loc_dtm += base.CALLAZA_m_ParseDecimal(callaza_loc_sValue);
                    }
                    break;
            }
            // Each call fills only one of the two running sums, so their sum is that call's total.
            base.CALLAZA_p_Items[callaza_a_sItemName].CALLAZA_p_ValueConverted = (callaza_loc_dta + callaza_loc_dtm).ToString();
        }
        #endregion

        #region "CALLAZA_m_KontrolaZaCeluKartu"
        /// <summary>
        /// Checks each selected card before creation: the amounts to remove on its selected rows
        /// may not add up to more than the CALLAZA_CM value of its last row in component order.
        /// Cards over the limit are written to the failure file and offered for viewing, and the
        /// method then returns false whichever button is chosen. For example, amounts 400 and 300
        /// against a CALLAZA_CM of 600 give 700 &gt; 600 and stop the run.
        /// </summary>
        private bool CALLAZA_m_KontrolaZaCeluKartu()
        {
            bool callaza_loc_bResult = false;
            try
            {
                // The snapshot taken here is the one CALLAZA_m_KontrolaParametrovVyradenia reads
                // afterwards.
                callaza_i_dtMatrixMJK = this.callaza_i_clsMatrixMJK.CALLAZA_m_GetRecords();

                string callaza_loc_sIDM = "";
                string callaza_loc_sIDM_old = "";
                string callaza_loc_sOznaka = "";
                decimal callaza_loc_dSUMV = 0;
                string callaza_loc_sSUMV = "";
                decimal callaza_loc_dCM = 0;
                ArrayList callaza_loc_alNevytvorene = new ArrayList();
                string callaza_loc_sId;
                // Uses the same card grouping as the creation step: rows sorted by card, with each
                // card handled once on its first row.
                foreach (DataRow callaza_loc_dr in callaza_i_dtMatrixMJK.Select("CALLAZA_V='Y'", "CALLAZA_EM, CALLAZA_SUC"))
                {
                    callaza_loc_sIDM = callaza_loc_dr["CALLAZA_EM"].ToString();
                    if (callaza_loc_sIDM != callaza_loc_sIDM_old)
                    {
                        callaza_loc_sIDM_old = callaza_loc_sIDM;
                        callaza_loc_sOznaka = callaza_loc_dr["CALLAZA_ICMK"].ToString();
                        callaza_loc_dSUMV = 0;
                        callaza_loc_sId = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaZaCeluKartu_01");
                        foreach (DataRow callaza_loc_drcursor in callaza_i_dtMatrixMJK.Select("CALLAZA_V='Y' AND CALLAZA_EM='" + callaza_loc_sIDM + "'", "CALLAZA_SUC"))
                        {
                            callaza_loc_sSUMV = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_drcursor["CALLAZA_SUMV"].ToString());
                            callaza_loc_dSUMV += base.CALLAZA_m_ParseDecimal(callaza_loc_sSUMV);
                            callaza_loc_dCM = base.CALLAZA_m_ParseDecimal(CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_loc_drcursor["CALLAZA_CM"].ToString()));
                        }
                        if (callaza_loc_dSUMV > callaza_loc_dCM)
                        {
                            // The message gets the summed amount and the limit, both in SAP number
                            // format.
                            callaza_loc_sId = callaza_loc_sId.Replace("%par1%", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(callaza_loc_dSUMV.ToString()));
                            callaza_loc_sId = callaza_loc_sId.Replace("%par2%", CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(callaza_loc_dCM.ToString()));
                            callaza_loc_alNevytvorene.Add(callaza_loc_sOznaka + "(" + callaza_loc_sId + ")");
                        }
                    }
                }
                if (callaza_loc_alNevytvorene.Count > 0)
                {
                    //tlac do suboru
                    string callaza_loc_sSuborNevytvorene;
                    this.CALLAZA_m_ZapisDoSuboruNevytvorene(out callaza_loc_sSuborNevytvorene, callaza_loc_alNevytvorene);

                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaZaCeluKartu_02");
                    // %par3% becomes a line break. This is done before the button labels are cut
                    // off the end of the text at its last two % signs.
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par3%", "\r\n");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sSuborNevytvorene);

                    string callaza_loc_sButton1;
                    string callaza_loc_sButton2 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace('#', '&');
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    callaza_loc_sButton1 = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace('#', '&');
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    // Button 1 opens the file in Notepad; errors starting it are ignored.
                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_loc_sButton1, callaza_loc_sButton2, "") == 1)
                    {
                        try
                        {
                            System.Diagnostics.Process.Start("notepad.exe", "\"" + callaza_loc_sSuborNevytvorene + "\"");
                        }
                        catch { }
                    }
                }
                else
                {
                    callaza_loc_bResult = true;
                }

            }
            catch (Exception ex)
            {
                // An exception is shown and leaves the result false, which stops the creation.
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaZaCeluKartu: " + ex.Message, 1, "", "", "");
            }
            return callaza_loc_bResult;
        }
        #endregion
		
        #endregion
    }
}
