/*
 * Lets a user retire parts of assets in part. In the first matrix the user lists items with
 * quantities. The propose button fills the second matrix with the asset rows that hold those
 * items. There the user ticks rows and sets the quantity and amount to retire, and three total
 * items follow every edit. The create button checks each item and each asset. Each asset then gets
 * its own transaction, which adds a movement record, lowers the part records and runs a
 * recalculation procedure. The keys of the new movements are kept so the second matrix can be
 * reloaded to show them, and the layout then switches to pane 2.
 */
#region "Imports"

using System;
using System.Data;
using System.Collections;
using System.Diagnostics;
using System.IO;

using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;

using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;

#endregion "Imports"

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Form class driven by the base form's event hooks. Each override handles its own items first
    /// and then passes the event to the base class. Most of them do this only while BubbleEvent is
    /// still true.
    /// </summary>
    public class CALLAZA_FVPPMCV : CALLAZA_Form
    {
        #region "CALLAZA_m_Variables"

        #region "CALLAZA_m_Class"

        /// <summary>
        /// Add-on that owns this form. It is set first in the constructor, because
        /// CALLAZA_p_Bussiness and every query lookup go through it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn = null;

        #endregion "CALLAZA_m_Class"

        #region "CALLAZA_m_DataTable"

        /// <summary>
        /// Result of the most recent movement query in CALLAZA_m_ZobrazenieCiastocnychVyradeni.
        /// Only its first row is used.
        /// </summary>
        private DataTable callaza_i_dtPohyb = null;
        /// <summary>
        /// Rows collected for a full reload of the movement view. It is cloned from the first query
        /// result, and later reloads only clear its rows, so its columns are set once for the life
        /// of the form.
        /// </summary>
        private DataTable callaza_i_dtPohybyVsetky = null;

        #endregion "CALLAZA_m_DataTable"

        #region "CALLAZA_m_Others"

        /// <summary>
        /// Message buffer shared by several methods. It holds localized texts while they are split
        /// or filled, and it receives the out message of the business date checks. Any method may
        /// overwrite it, so read it right after the call that sets it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Set while the item-code column is being filled by a choose-from-list pick. While it is
        /// set, the validate handler skips its own name lookup. The validate handler and an empty
        /// pick both clear it.
        /// </summary>
        private bool callaza_i_bChooseFromList = false;

        #endregion "CALLAZA_m_Others"

        #region "CALLAZA_m_Parameters"

        #region "CALLAZA_m_UserTable"

        /// <summary>
        /// User table for the movement records that the create run inserts.
        /// </summary>
        private string callaza_i_sUserTableNamePohyb = "CALLAZA_MPOH";
        /// <summary>
        /// Primary keys of the movement records inserted by the latest create run, in insert order.
        /// The create method clears it at its start, and the movement view queries one record per
        /// key.
        /// </summary>
        private ArrayList callaza_i_alUserTablePKeyPohyb = new ArrayList();

        /// <summary>
        /// User table for the asset part records. The create run updates their quantity and amount
        /// pairs.
        /// </summary>
        private string callaza_i_sUserTableNameSucasti = "CALLAZA_MSUCA";

        #endregion "CALLAZA_m_UserTable"

        #region "CALLAZA_m_Matrix"

        #region "CALLAZA_m_MatrixSKK"

        /// <summary>
        /// Unique id of the item matrix, where the user enters item codes and quantities.
        /// </summary>
        private const string callaza_i_sMatrixSKK = "CALLAZA_MSKK";
        private CALLAZA_Matrix callaza_i_clsMatrixSKK = null;

        #endregion "CALLAZA_m_MatrixSKK"

        #region "CALLAZA_m_MatrixMJK"

        /// <summary>
        /// Unique id of the asset-row matrix. It holds the proposed rows and, after a create run,
        /// the created movements.
        /// </summary>
        private const string callaza_i_sMatrixMJK = "CALLAZA_MMJK";
        private CALLAZA_Matrix callaza_i_clsMatrixMJK = null;
        /// <summary>
        /// Snapshot of the asset-row matrix records. Both the whole-card check and the create run
        /// refresh it. The parameter check reads the copy taken by the create run.
        /// </summary>
        private DataTable callaza_i_dtMatrixMJK = null;

        /// <summary>
        /// Row under the cursor at the last right-click. The delete-row handler uses it, because
        /// the menu event itself carries no row.
        /// </summary>
        private int callaza_i_iMatrixSelectedRow = 0;

        #endregion "CALLAZA_m_MatrixMJK"

        #endregion "CALLAZA_m_Matrix"

        #region "CALLAZA_m_Params"

        /// <summary>
        /// Id of the button that last opened the helper form, either CALLAZA_BVSK or CALLAZA_BVSK2.
        /// It stays empty until one of them is pressed.
        /// </summary>
        private string callaza_i_sVSK = "";

        #endregion "CALLAZA_m_Params"

        #region "CALLAZA_m_Queries"

        /// <summary>
        /// The nine query texts are loaded by index 1 to 9 from the form's SQL source file in the
        /// constructor. Placeholders named callaza_parameter… are later replaced by plain text
        /// substitution.
        /// </summary>
        private string callaza_i_sSelectNavrhniKartyMajetku = "";
        private string callaza_i_sSelectTypCV = "";
        private string callaza_i_sSelectHodnotySucasti = "";
        private string callaza_i_sSelectPohybCiastocneVyradenie = "";
        private string callaza_i_sSelectNazovMaterialu = "";
        private string callaza_i_sSelectVlastnostiNastavenia = "";
        private string callaza_i_sSelectVlastnosti1 = "";
        private string callaza_i_sSelectVlastnosti2 = "";
        private string callaza_i_sSelectVlastnosti3 = "";

        #endregion "CALLAZA_m_Queries"

        #endregion "CALLAZA_m_Parameters"

        #endregion "CALLAZA_m_Variables"

        #region "CALLAZA_m_Encapsulations"

        /// <summary>
        /// Stores the add-on and then loads the nine query texts. Both steps run before the form is
        /// loaded, so every handler can rely on the queries being present.
        /// </summary>
        public CALLAZA_FVPPMCV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must come before the query loads, because CALLAZA_p_Bussiness reads this field
            // through CALLAZA_p_AddOn.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            this.callaza_i_sSelectNavrhniKartyMajetku = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectTypCV = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sSelectHodnotySucasti = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 3);
            this.callaza_i_sSelectPohybCiastocneVyradenie = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 4);
            this.callaza_i_sSelectNazovMaterialu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 5);
            this.callaza_i_sSelectVlastnostiNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 6);
            this.callaza_i_sSelectVlastnosti1 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 7);
            this.callaza_i_sSelectVlastnosti2 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 8);
            this.callaza_i_sSelectVlastnosti3 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 9);
        }
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Business helper of the add-on. It is used for queries, number and date conversion, and
        /// the checks before posting.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }
        /// <summary>
        /// Read-only access to the id of the button that opened the helper form.
        /// </summary>
        public string CALLAZA_p_VSK
        {
            get
            {
                return this.callaza_i_sVSK;
            }
        }
        #endregion "CALLAZA_m_Encapsulations"

        #region "CALLAZA_m_Events"

        #region "CALLAZA_m_FormLoadEvent"

        /// <summary>
        /// Sets up the matrices, the choose-from-list and the buttons before the base load logic
        /// runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        #endregion "CALLAZA_m_FormLoadEvent"

        #region "CALLAZA_m_ITEM_PRESSED"

        /// <summary>
        /// Fills the item-code column from a choose-from-list pick. It raises the flag so that the
        /// validate that follows for the same cell keeps the name written here and does not query
        /// it again.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            // Cleared on every pick, so a pick on any other item or column never suppresses a
            // later name lookup.
            this.callaza_i_bChooseFromList = false;

            switch (pVal.ItemUID)
            {
                case CALLAZA_FVPPMCV.callaza_i_sMatrixSKK:
                    if (pVal.ColUID == "CALLAZA_IC")
                    {
                        this.callaza_i_bChooseFromList = true;
                        // Writes ItemCode into the clicked cell and ItemName into column
                        // CALLAZA_IN.
                        this.CALLAZA_m_HandleChooseFromList(ref pVal, "ItemCode", "ItemName", "CALLAZA_IN");
                    }

                    break;
            }

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// A double-click on the header of the select column asks whether to tick or untick every
        /// asset row.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            switch (pVal.ItemUID)
            {
                case CALLAZA_FVPPMCV.callaza_i_sMatrixMJK:
                    // Row 0 is the column header. An empty matrix is skipped, so the dialog never
                    // opens with nothing to change.
                    if (pVal.ColUID == "CALLAZA_V" && (pVal.Row == 0) && (this.callaza_i_clsMatrixMJK.CALLAZA_m_RowsCount() > 0))
                    {
                        this.CALLAZA_m_OznacVybratAll();
                    }
                    break;

            }

            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Button dispatcher. Create is the only button whose follow-up steps depend on a result:
        /// the layout switch and the reload run only when at least one partial retirement was
        /// committed.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BVSK":
                    // Remembers which of the two buttons opened the dialog, for that form to read
                    // through CALLAZA_p_VSK.
                    this.callaza_i_sVSK = pVal.ItemUID;
                    // Both buttons open the same helper form with this form as its parent. The
                    // helper form tells the two cases apart only through CALLAZA_p_VSK.
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVPPMVSK", this, true);
                    break;

                case "CALLAZA_BVSK2":
                    this.callaza_i_sVSK = pVal.ItemUID;
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVPPMVSK", this, true);
                    break;

                case "CALLAZA_BNKM":
                    this.CALLAZA_m_NavrhniKartyMajetku();
                    break;

                case "CALLAZA_BVCV":
                    // A false result means that nothing was committed, either because a check
                    // failed or because every asset failed. The form then stays in its editing
                    // layout.
                    if (!this.CALLAZA_m_VytvorCiastocneVyradenia())
                    {
                        break;
                    }
                    this.CALLAZA_m_PrestavenieEnabled();
                    // An empty key reloads every movement created by this run into the asset-row
                    // matrix.
                    this.CALLAZA_m_ZobrazenieCiastocnychVyradeni("");
                    break;

                case "CALLAZA_BOZ":
                    // Repeats the full reload. The button is enabled only after a successful
                    // create run.
                    this.CALLAZA_m_ZobrazenieCiastocnychVyradeni("");
                    break;

                case "CALLAZA_BTZ":
                    this.CALLAZA_m_TlacZoznam();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Validates a cell before its value is accepted. Setting BubbleEvent to false keeps the
        /// old value and shows a localized error.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Clears the status bar first, so an earlier error does not stay visible after the
            // user corrects the value.
            this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                case CALLAZA_FVPPMCV.callaza_i_sMatrixSKK:
                    if (pVal.ColUID == "CALLAZA_IC")
                    {
                        // Rejects an item code that already appears in another row of the item
                        // matrix.
                        if (this.CALLAZA_m_KontrolaZadanehoMaterialu(ref pVal))
                        {
                            if (!this.callaza_i_bChooseFromList)
                            {
                                // After a typed entry, fetches the item name. After a pick, the
                                // name has already been written by the choose-from-list handler.
                                this.CALLAZA_m_NastavNazovMaterialu(ref pVal);
                            }
                        }
                        else
                        {
                            BubbleEvent = false;
                            this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        }

                        this.callaza_i_bChooseFromList = false;
                    }
                    break;

                case CALLAZA_FVPPMCV.callaza_i_sMatrixMJK:
                    switch (pVal.ColUID)
                    {
                        case "CALLAZA_MNV2":
                            // The quantity to retire must not exceed the row's quantity
                            // CALLAZA_MN. Both values are converted from the SAP display format to
                            // SQL format before parsing.
                            decimal callaza_loc_MV = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_MNV2", pVal.Row)));
                            decimal callaza_loc_M = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_MN", pVal.Row)));
                            if (callaza_loc_MV > callaza_loc_M)
                            {
                                BubbleEvent = false;
                                this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_02"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                            }
                            break;

                        case "CALLAZA_SUMV":
                            decimal callaza_loc_SV = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_SUMV", pVal.Row)));
                            decimal callaza_loc_S = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_CS", pVal.Row)));
                            decimal callaza_loc_CM = this.CALLAZA_p_Bussiness.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_CM", pVal.Row)));
                            // The amount to retire is checked against CALLAZA_CS first and
                            // CALLAZA_CM second, each with its own message. For example, with CS
                            // 500 and CM 300, an amount of 400 passes the first check but fails
                            // the second.
                            if (callaza_loc_SV > callaza_loc_S)
                            {
                                BubbleEvent = false;
                                this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_03"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                            }
                            else if (callaza_loc_SV > callaza_loc_CM)
                            {
                                BubbleEvent = false;
                                this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VALIDATE_BeforeActionTRUE_04"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                            }
                            break;
                    }

                    break;
            }

            // The base validation runs only when this override accepted the value.
            if (BubbleEvent)
            {
                base.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }

        }

        /// <summary>
        /// Runs after a value is accepted and keeps the totals and derived amounts current.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            switch (pVal.ItemUID)
            {
                case CALLAZA_FVPPMCV.callaza_i_sMatrixSKK:
                    if (pVal.ColUID == "CALLAZA_MNV")
                    {
                        // Row 0 and unchanged values are skipped, so merely leaving a cell does
                        // not trigger a recount.
                        if ((pVal.Row > 0) && pVal.ItemChanged)
                        {
                            // Rows without an item code are skipped. The totals loop itself still
                            // walks every row of the matrix.
                            if (this.callaza_i_clsMatrixSKK.CALLAZA_m_GetCellValue("CALLAZA_IC", pVal.Row) != "")
                            {
                                this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC1");
                            }
                        }
                    }
                    break;

                case CALLAZA_FVPPMCV.callaza_i_sMatrixMJK:
                    if ((pVal.Row > 0) && pVal.ItemChanged)
                    {
                        switch (pVal.ColUID)
                        {
                            case "CALLAZA_MNV2":
                                // The quantity total is recounted before the amount is derived,
                                // and the amount total is recounted after the amount is written
                                // back.
                                this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC2");
                                decimal callaza_loc_MV = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_MNV2", pVal.Row)));
                                decimal callaza_loc_M = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_MN", pVal.Row)));
                                // Sets the amount to retire in proportion to the quantity, as CS /
                                // MN * MNV2. For example, CS 300, MN 10 and MNV2 2 give 300 / 10 *
                                // 2 = 60.
                                decimal callaza_loc_SV = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_CS", pVal.Row))) / callaza_loc_M * callaza_loc_MV;
                                // The result is written in the SAP number format, so CALLAZA_EC3
                                // reads the new value in the next step.
                                this.callaza_i_clsMatrixMJK.CALLAZA_m_SetCellValue("CALLAZA_SUMV", pVal.Row, this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(callaza_loc_SV.ToString()));
                                this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC3");
                                break;

                            case "CALLAZA_SUMV":
                                // Editing the amount directly changes only the amount total.
                                this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC3");
                                break;
                        }
                    }

                    break;
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion "CALLAZA_m_ITEM_PRESSED"

        #region "Matrix Link Pressed"

        /// <summary>
        /// A link in the asset column opens the asset form through its menu entry. This form, the
        /// asset id and the movement id are handed over through add-on properties.
        /// </summary>
        protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            try
            {
                if (pVal.ItemUID == CALLAZA_FVPPMCV.callaza_i_sMatrixMJK && pVal.Row > 0)
                {
                    switch (pVal.ColUID)
                    {
                        case "CALLAZA_ICMK":
                            // These three values are read by the form opened by ActivateMenuItem.
                            // The finally block clears them as soon as that call returns.
                            this.CALLAZA_p_AddOn.CALLAZA_p_FormFVPPMCV = this;
                            this.CALLAZA_p_AddOn.CALLAZA_p_IDMajetok = this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_EM", pVal.Row);
                            this.CALLAZA_p_AddOn.CALLAZA_p_MajetokIDPohyb = this.callaza_i_clsMatrixMJK.CALLAZA_m_GetCellValue("CALLAZA_CCV", pVal.Row);
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("CALLAZA_MJ_PrenajomMajetku");
                            break;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_FormFVPPMCV = null;
                this.CALLAZA_p_AddOn.CALLAZA_p_IDMajetok = "";
                this.CALLAZA_p_AddOn.CALLAZA_p_MajetokIDPohyb = "";
                // If the add-on holds a form in CALLAZA_p_FormFDPDMCV at this point, that form is
                // brought to the front before the reference is cleared.
                if (this.CALLAZA_p_AddOn.CALLAZA_p_FormFDPDMCV != null)
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_FormFDPDMCV.CALLAZA_p_SboForm.Select();
                }
                this.CALLAZA_p_AddOn.CALLAZA_p_FormFDPDMCV = null;
            }

            base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);

        }

        #endregion "Matrix Link Pressed"

        #region "Add New Row"

        /// <summary>
        /// Builds the delete-row context menu for the item matrix. Find mode is excluded, and the
        /// clicked row is remembered for the delete handler.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            BubbleEvent = true;
            if (this.CALLAZA_p_SboForm.Mode != BoFormMode.fm_FIND_MODE)
            {
                this.callaza_i_iMatrixSelectedRow = ContextMenuInfo.Row;

                switch (ContextMenuInfo.ItemUID)
                {
                    case CALLAZA_FVPPMCV.callaza_i_sMatrixSKK:
                        // The menu is offered only on the row-number column, only when the matrix
                        // has rows, and only for a row within the row count.
                        if (((ContextMenuInfo.ColUID == "CALLAZA_#1") & (this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.RowCount > 0)) && (callaza_i_iMatrixSelectedRow <= this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.RowCount))
                        {
                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE_01");
                            base.CALLAZA_m_CreateContextMenu("CALLAZA_1293", callaza_i_sErrMsg, true);
                            // Marks which matrix the delete menu belongs to.
                            // CALLAZA_m_RowDelete_BeforeActionTRUE switches on it.
                            this.CALLAZA_p_SboForm.Settings.MatrixUID = ContextMenuInfo.ItemUID;
                        }

                        break;
                }
            }

                // Runs in every mode, including find mode, so the base handling always takes
                // place.
                base.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo, out BubbleEvent);
        }

        /// <summary>
        /// Removes the custom menu after the right-click, so it never lingers on other cells.
        /// </summary>
        protected override void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo ContextMenuInfo, out bool BubbleEvent)
        {
            BubbleEvent = true;
            if (ContextMenuInfo.ColUID == "CALLAZA_#1")
            {
                base.CALLAZA_m_RemoveContextMenu("CALLAZA_1293");
            }

            base.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo, out BubbleEvent);
        }

        /// <summary>
        /// Deletes the remembered row from the item matrix and then recounts the quantity total. An
        /// exception cancels the menu action and shows its message.
        /// </summary>
        protected override void CALLAZA_m_RowDelete_BeforeActionTRUE(ref Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            try
            {
                switch (callaza_a_sboForm.Settings.MatrixUID)
                {
                    case CALLAZA_FVPPMCV.callaza_i_sMatrixSKK:
                        // Uses the row stored at right-click time. The matrix of the menu is
                        // chosen by the MatrixUID set there.
                        this.callaza_i_clsMatrixSKK.CALLAZA_m_DeleteRow(this.callaza_i_iMatrixSelectedRow);
                        this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC1");
                        break;
                }
            }
            catch (Exception ex)
            {
                BubbleEvent = false;
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_RowDelete_BeforeActionTRUE: " + ex.Message, 1, "", "", "");
            }

            if (BubbleEvent)
            {
                base.CALLAZA_m_RowDelete_BeforeActionTRUE(ref callaza_a_sboForm, ref pVal, out BubbleEvent);
            }
        }

        #endregion "Add New Row"

        #endregion "CALLAZA_m_Events"

        #region "CALLAZA_m_Procedures"

        /// <summary>
        /// One-time layout setup. The form is frozen during the setup and always unfrozen in
        /// finally, even when an exception is rethrown to the caller.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Toolbar actions are switched off, so the form works only through its own
                // buttons.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                this.CALLAZA_p_SboForm.Freeze(true);

                this.CALLAZA_p_SboForm.PaneLevel = 1;

                this.callaza_i_clsMatrixSKK = base.CALLAZA_p_Matrixes[CALLAZA_FVPPMCV.callaza_i_sMatrixSKK];
                // The item matrix starts with one empty row, and its first item-code cell gets
                // focus so the user can type at once.
                this.callaza_i_clsMatrixSKK.CALLAZA_m_AddRow();
                this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_IC").Cells.Item(1).Click(BoCellClickType.ct_Regular, 0);
                this.callaza_i_clsMatrixMJK = base.CALLAZA_p_Matrixes[CALLAZA_FVPPMCV.callaza_i_sMatrixMJK];

                // Binds choose-from-list CFL1 to the item-code column, limited to rows whose
                // ItemCode is not null.
                this.CALLAZA_m_SetCFL_Column(this.CALLAZA_p_SboForm, CALLAZA_FVPPMCV.callaza_i_sMatrixSKK, "CALLAZA_IC", "CFL1", "4", "ItemCode", BoConditionOperation.co_NOT_NULL, "");

                base.CALLAZA_m_SwitchItemEnable("CALLAZA_BNKM", true);
                base.CALLAZA_m_SwitchItemEnable("CALLAZA_BVCV", true);
                // Show and print stay disabled until a create run succeeds and
                // CALLAZA_m_PrestavenieEnabled swaps the buttons.
                base.CALLAZA_m_SwitchItemEnable("CALLAZA_BOZ", false);
                base.CALLAZA_m_SwitchItemEnable("CALLAZA_BTZ", false);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Writes the first selected object of a choose-from-list into the matrix: column 1 goes to
        /// the clicked cell, and column 2 goes to the item named by the last argument once the code
        /// passes the duplicate check.
        /// </summary>
        private void CALLAZA_m_HandleChooseFromList(ref ItemEvent pVal, string callaza_loc_sColumn1, string callaza_loc_sColumn2, string callaza_a_sItem2)
        {
            try
            {
                SAPbouiCOM.DataTable callaza_loc_dt = ((IChooseFromListEvent)pVal).SelectedObjects;
                if (callaza_loc_dt != null)
                {
                    // Acts only on matrices whose unique id contains CALLAZA_M.
                    if (pVal.ItemUID.IndexOf("CALLAZA_M") > -1)
                    {
                        this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);

                        // A header click reports row 0, so row 1 is used instead. Only the first
                        // selected object is taken, even if several were picked.
                        this.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_SetCellValue(pVal.ColUID, (pVal.Row == 0) ? 1 : pVal.Row, Convert.ToString(callaza_loc_dt.GetValue(callaza_loc_sColumn1, 0)));

                        if (this.CALLAZA_m_KontrolaZadanehoMaterialu(ref pVal))
                        {
                            this.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_SetCellValue(callaza_a_sItem2, (pVal.Row == 0) ? 1 : pVal.Row, Convert.ToString(callaza_loc_dt.GetValue(callaza_loc_sColumn2, 0)));

                            // If the last row of the matrix now has a code, a new empty row is
                            // added to the item matrix, so there is always a blank row for the
                            // next entry.
                            if (this.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue(pVal.ColUID, this.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_RowsCount()) != "")
                            {
                                this.callaza_i_clsMatrixSKK.CALLAZA_m_AddRow();
                            }
                        }
                    }
                }
                else
                {
                    // An empty or cancelled pick clears the flag, so the next validate fetches the
                    // name itself.
                    this.callaza_i_bChooseFromList = false;
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }

        /// <summary>
        /// Duplicate check for item codes. It returns true when the code of the event row appears
        /// at most once in the item matrix, which counts that row itself. For example, a code that
        /// sits in rows 1 and 3 gives 2 matches, so the result is false. On an exception it shows
        /// the message and returns false.
        /// </summary>
        private bool CALLAZA_m_KontrolaZadanehoMaterialu(ref ItemEvent pVal)
        {
            bool callaza_loc_bIsTrue = false;

            try
            {
                DataTable callaza_loc_dt = this.callaza_i_clsMatrixSKK.CALLAZA_m_GetRecords();

                string callaza_loc_sMaterial = this.callaza_i_clsMatrixSKK.CALLAZA_m_GetCellValue("CALLAZA_IC", pVal.Row);

                if (callaza_loc_dt.Select("CALLAZA_IC='" + callaza_loc_sMaterial + "'").GetLength(0) <= 1)
                {
                    callaza_loc_bIsTrue = true;
                }

            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaZadanehoMaterialu: " + ex.Message, 1, "", "", "");
            }

            return callaza_loc_bIsTrue;
        }

        /// <summary>
        /// Looks up the item name by code and writes it to CALLAZA_IN only when the cell value
        /// changed. It returns true whenever a name is found. On an exception it shows the message
        /// and returns false.
        /// </summary>
        private bool CALLAZA_m_NastavNazovMaterialu(ref ItemEvent pVal)
        {
            bool callaza_loc_bIsTrue = false;

            try
            {
                string callaza_loc_sValue = base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_GetCellValue(pVal.ColUID, pVal.Row);
                // Single quotes are doubled before the code is put into the query, and a null cell
                // is treated as empty.
                callaza_loc_sValue = this.callaza_i_sSelectNazovMaterialu.Replace("callaza_parameter", (callaza_loc_sValue ?? "").Replace("'", "''"));
                callaza_loc_sValue = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sValue);
                if (callaza_loc_sValue != "" && pVal.ItemChanged)
                {
                    base.CALLAZA_p_Matrixes[pVal.ItemUID].CALLAZA_m_SetCellValue("CALLAZA_IN", pVal.Row, callaza_loc_sValue);
                    callaza_loc_bIsTrue = true;
                }
                else if (callaza_loc_sValue != "")
                {
                    callaza_loc_bIsTrue = true;
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_NastavNazovMaterialu: " + ex.Message, 1, "", "", "");
            }

            return callaza_loc_bIsTrue;
        }

        /// <summary>
        /// Fills the asset-row matrix with proposals for every item row that has a code. It
        /// requires at least one such row, and no row may have a quantity of zero. Each item's
        /// query result is appended to one table, and the matrix is replaced only when that table
        /// has rows.
        /// </summary>
        private void CALLAZA_m_NavrhniKartyMajetku()
        {
            CALLAZA_DataSupply callaza_dsVlastnosti1 = null;

            try
            {
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);

                DataTable callaza_loc_dtSucasti = this.callaza_i_clsMatrixSKK.CALLAZA_m_GetRecords();
                if (callaza_loc_dtSucasti.Select("CALLAZA_IC<>''").GetLength(0) > 0)
                {
                    // Every listed item needs a quantity other than zero. Zero is compared as text
                    // in the SAP number format, so it must match the exact form that
                    // CALLAZA_m_ConvertNumberSqlToSap gives for "0.0".
                    if (callaza_loc_dtSucasti.Select("CALLAZA_IC<>'' AND CALLAZA_MNV='" + this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap("0.0") + "'").GetLength(0) == 0)
                    {
                        this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_NavrhniKartyMajetku_02"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

                        // The rows of this query give two concatenated fragments, CASEId and
                        // CASEName. Each is wrapped between the texts of queries 8 and 9, and the
                        // results fill callaza_parameter3 and callaza_parameter4. If the query
                        // returns no rows, no proposal is made.
                        callaza_dsVlastnosti1 = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectVlastnosti1);
                        if (callaza_dsVlastnosti1.CALLAZA_p_Rows.Count > 0)
                        {
                            string callaza_lo_sCASEId = "";
                            string callaza_lo_sCASEName = "";
                            foreach (CALLAZA_Row callaza_lo_drVlastnosti1 in callaza_dsVlastnosti1.CALLAZA_p_Rows)
                            {
                                callaza_lo_sCASEId += callaza_lo_drVlastnosti1.CALLAZA_p_Columns["CASEId"].CALLAZA_p_Value;
                                callaza_lo_sCASEName += callaza_lo_drVlastnosti1.CALLAZA_p_Columns["CASEName"].CALLAZA_p_Value;
                            }
                            callaza_lo_sCASEId = this.callaza_i_sSelectVlastnosti2 + callaza_lo_sCASEId + this.callaza_i_sSelectVlastnosti3;
                            callaza_lo_sCASEName = this.callaza_i_sSelectVlastnosti2 + callaza_lo_sCASEName + this.callaza_i_sSelectVlastnosti3;

                            string callaza_lo_sMaterial = "";
                            string callaza_lo_sSelect = "";
                            DataTable callaza_lo_dt = null;
                            DataTable callaza_lo_dtNavrhni = null;
                            DataRow callaza_lo_dr;
                            string callaza_lo_sValue;
                            foreach (DataRow dr in callaza_loc_dtSucasti.Select("CALLAZA_IC<>''"))
                            {
                                callaza_lo_sMaterial = dr["CALLAZA_IC"].ToString();
                                // The item code has its single quotes doubled. The quantity is
                                // converted to SQL number format for callaza_parameter2.
                                callaza_lo_sSelect = this.callaza_i_sSelectNavrhniKartyMajetku.Replace("callaza_parameter1", callaza_lo_sMaterial.Replace("'", "''"));
                                callaza_lo_sSelect = callaza_lo_sSelect.Replace("callaza_parameter2", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(dr["CALLAZA_MNV"].ToString()));
                                callaza_lo_sSelect = callaza_lo_sSelect.Replace("callaza_parameter3", callaza_lo_sCASEId);
                                callaza_lo_sSelect = callaza_lo_sSelect.Replace("callaza_parameter4", callaza_lo_sCASEName);

                                // The first non-null result becomes the collecting table. If an
                                // earlier query returned null, the next result takes its place.
                                if (callaza_lo_dtNavrhni == null)
                                {
                                    callaza_lo_dtNavrhni = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_lo_sSelect);
                                }
                                else
                                {
                                    callaza_lo_dt = null;
                                    callaza_lo_dt = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_lo_sSelect);
                                    if (callaza_lo_dt != null)
                                    {
                                        foreach (DataRow drKarta in callaza_lo_dt.Rows)
                                        {
                                            callaza_lo_dr = callaza_lo_dtNavrhni.NewRow();
                                            // Copies by column name, so each later result must
                                            // have columns that also exist in the first result. A
                                            // missing column raises an exception, which the catch
                                            // below reports.
                                            foreach (DataColumn dc in callaza_lo_dt.Columns)
                                            {
                                                callaza_lo_sValue = dc.ColumnName;
                                                callaza_lo_dr[callaza_lo_sValue] = drKarta[callaza_lo_sValue];
                                            }
                                            callaza_lo_dtNavrhni.Rows.Add(callaza_lo_dr);
                                        }
                                    }
                                }
                            }

                            if ((callaza_lo_dtNavrhni != null) && (callaza_lo_dtNavrhni.Rows.Count > 0))
                            {
                                this.CALLAZA_p_SboForm.Freeze(true);
                                // The old matrix rows are cleared before the new table is loaded.
                                // The quantity and amount totals are then recounted from the new
                                // rows.
                                this.callaza_i_clsMatrixMJK.CALLAZA_m_Clear();
                                this.callaza_i_clsMatrixMJK.CALLAZA_m_SetMatrixFromDataTable(callaza_lo_dtNavrhni, true);
                                this.callaza_i_clsMatrixMJK.CALLAZA_m_Update();
                                this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC2");
                                this.CALLAZA_m_AktualizujCelkom("CALLAZA_EC3");
                                this.CALLAZA_p_SboForm.Freeze(false);
                            }
                        }
                        // Clears the working message set at the start of this branch.
                        this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                    }
                    else
                    {
                        this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_NavrhniKartyMajetku_03"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                    }
                }
                else
                {
                    this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_NavrhniKartyMajetku_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                }

            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_NavrhniKartyMajetku: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                if (callaza_dsVlastnosti1 != null)
                {
                    callaza_dsVlastnosti1.Dispose();
                }
                // Unfreezes in every case, including an exception thrown while the matrix is being
                // refreshed.
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }
        /// <summary>
        /// Posts the partial retirements. After both checks pass, each ticked asset is handled on
        /// its own: date checks, then one transaction with the movement insert, the part updates
        /// and the recalculation procedure. It returns true only if at least one asset was
        /// committed. Failed assets are listed and written to a text file.
        /// </summary>
        private bool CALLAZA_m_VytvorCiastocneVyradenia()
        {
            string callaza_lo_sSerie = null, callaza_lo_sCislo = null;
            //Pomocná premenná
            bool callaza_loc_bPouzitePoHlavnejSlucke = false;
            //Premenná pre vrátenie správneho výsledku
            bool callaza_loc_bIsResult = false;
            try
            {
                //boolovská premenná pre udalosť pri vykonaní commit, true = počas vytvárania čiastočného vyradenia nastala chyba false = vytvorilo sa čiastočne vyradenie bez chyby
                bool callaza_loc_bIsError = false;

                // Snapshot of the matrix records that both checks and the posting loop read. Edits
                // made to the matrix after this point are not seen.
                this.callaza_i_dtMatrixMJK = this.callaza_i_clsMatrixMJK.CALLAZA_m_GetRecords();

                //Kontrola chýb pre celú kartu pri voľbe čiastočného vyradenia 
                if (this.CALLAZA_m_KontrolaZaCeluKartu() && this.CALLAZA_m_KontrolaParametrovVyradenia())
                {
                    string callaza_loc_svPKey = "";
                    // Keys from an earlier run are dropped, so the view that follows lists only
                    // this run's movements.
                    this.callaza_i_alUserTablePKeyPohyb.Clear();

                    string callaza_loc_sEM, callaza_loc_sEMazadny, callaza_loc_sSUC, callaza_loc_sICMK;
                    callaza_loc_sEM = "";
                    callaza_loc_sEMazadny = "";
                    callaza_loc_sICMK = "";
                    decimal callaza_loc_MV2 = 0.00M;
                    decimal callaza_loc_SUMV = 0.00M;
                    string callaza_loc_MNV2, callaza_loc_SUMV2, callaza_loc_sValue, callaza_loc_sErrMsg, callaza_loc_sPPOH, callaza_loc_sOddelovac;
                    callaza_loc_sSUC = "";
                    // Item-type settings are loaded once and filtered per asset by CALLAZA_VID.
                    DataTable callaza_loc_dtVlastnostiNastavenia = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(this.callaza_i_sSelectVlastnostiNastavenia);
                    DataRow[] callaza_loc_drTypCV = null;
                    string callaza_loc_sVID = "";
                    callaza_loc_sErrMsg = "";
                    decimal callaza_loc_CM = 0.00M, callaza_loc_ZCM = 0.00M;
                    decimal callaza_loc_aktualnaHodnota;
                    Hashtable callaza_loc_htOdpisoveParametre;
                    string callaza_loc_SPV = "";
                    string callaza_loc_ZNO = "";
                    int callaza_loc_iDVYR = 0;
                    int callaza_loc_iMaxDatum = 0;
                    int callaza_loc_iPocetMajetkov = 0;
                    int callaza_loc_iPocetCiastocnychVyradeni = 0;
                    ArrayList callaza_loc_alNevytvorene = new ArrayList();


                    this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorCiastocneVyradenia_06"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                    // From here on, finally clears the progress message on the status bar.
                    callaza_loc_bPouzitePoHlavnejSlucke = true;
                    // Rows are sorted by CALLAZA_EM, so all rows of one asset come together. An
                    // asset is processed once, when its CALLAZA_EM first differs from the previous
                    // one kept in callaza_loc_sEMazadny. Without that sort order, one asset would
                    // be posted several times.
                    foreach (DataRow dr in this.callaza_i_dtMatrixMJK.Select("CALLAZA_V='Y'", "CALLAZA_EM, CALLAZA_SUC"))
                    {
                        callaza_loc_sEM = dr["CALLAZA_EM"].ToString();
                        if (callaza_loc_sEM != callaza_loc_sEMazadny)
                        {
                            callaza_loc_iPocetMajetkov++;
                            // Resets the error flag for each asset, so one failed asset does not
                            // block the next.
                            callaza_loc_bIsError = false;

                            callaza_loc_sEMazadny = callaza_loc_sEM;
                            callaza_loc_sICMK = dr["CALLAZA_ICMK"].ToString();
                            callaza_loc_sSUC = "";
                            callaza_loc_sValue = "";
                            callaza_loc_MV2 = 0.00M;
                            callaza_loc_SUMV = 0.00M;
                            callaza_loc_iMaxDatum = 0;
                            callaza_loc_SPV = "";
                            callaza_loc_ZNO = "";
                            // Each asset's note starts from this localized text, and the inner
                            // loop appends the parts to it.
                            callaza_loc_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorCiastocneVyradenia_03");
                            callaza_loc_sOddelovac = "";

                            // Inner pass over the same asset's selected rows. It adds up MV2 and
                            // SUMV across its parts, while CM and ZCM end up holding the value
                            // from the last row in CALLAZA_SUC order.
                            foreach (DataRow drSucast in this.callaza_i_dtMatrixMJK.Select("CALLAZA_V='Y' AND CALLAZA_EM='" + callaza_loc_sEM + "'", "CALLAZA_SUC"))
                            {
                                // Builds a quoted, comma-separated list of part keys. For example,
                                // A and B give 'A','B'. The list later fills callaza_parameter2 of
                                // the parts query.
                                callaza_loc_sSUC += callaza_loc_sValue + "'" + drSucast["CALLAZA_SUCA"].ToString() + "'";
                                callaza_loc_sValue = ",";
                                callaza_loc_MNV2 = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drSucast["CALLAZA_MNV2"].ToString());
                                callaza_loc_MV2 = callaza_loc_MV2 + base.CALLAZA_m_ParseDecimal(callaza_loc_MNV2);
                                callaza_loc_SUMV2 = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drSucast["CALLAZA_SUMV"].ToString());
                                callaza_loc_SUMV = callaza_loc_SUMV + base.CALLAZA_m_ParseDecimal(callaza_loc_SUMV2);
                                callaza_loc_CM = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drSucast["CALLAZA_CM"].ToString()));
                                callaza_loc_ZCM = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drSucast["CALLAZA_ZCM"].ToString()));

                                callaza_loc_iDVYR = base.CALLAZA_m_ParseInt(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(drSucast["CALLAZA_DVYR"].ToString(), false, this.CALLAZA_p_SboCompany));
                                // SPV and ZNO are taken from the row with the latest CALLAZA_DVYR,
                                // compared as integers. They must be read before
                                // callaza_loc_iMaxDatum is raised on the next line; otherwise the
                                // comparison is already false. Because the test is strict, a tie
                                // keeps the earlier row's values.
                                callaza_loc_SPV = callaza_loc_iDVYR > callaza_loc_iMaxDatum ? drSucast["CALLAZA_SPV"].ToString() : callaza_loc_SPV;
                                callaza_loc_ZNO = callaza_loc_iDVYR > callaza_loc_iMaxDatum ? drSucast["CALLAZA_ZNO"].ToString() : callaza_loc_ZNO;
                                callaza_loc_iMaxDatum = callaza_loc_iDVYR > callaza_loc_iMaxDatum ? callaza_loc_iDVYR : callaza_loc_iMaxDatum;

                                // Splits the quantity into two parts with the business helper. The
                                // first part is used as the piece count in the note.
                                this.CALLAZA_p_Bussiness.CALLAZA_m_RozdelCisloDecimal(callaza_loc_MNV2, ref callaza_lo_sSerie, ref callaza_lo_sCislo);

                                // Builds the note stored in U_CALLAZA_POZN: the message text, then
                                // each part with its quantity, separated by ", ".
                                callaza_loc_sErrMsg += callaza_loc_sOddelovac + drSucast["CALLAZA_SUC"].ToString() + " " + callaza_lo_sSerie + "ks";
                                callaza_loc_sOddelovac = ", ";
                            }
                            // CALLAZA_VID and CALLAZA_ICMK are read from the asset's first row in
                            // sort order.
                            callaza_loc_sVID = dr["CALLAZA_VID"].ToString();
                            callaza_loc_drTypCV = callaza_loc_dtVlastnostiNastavenia.Select("ItmsTypCod='" + callaza_loc_sVID + "'");
                            // Movement type for the asset, taken as the first value of query 2
                            // with the asset id in place of callaza_parameter1.
                            callaza_loc_sPPOH = this.callaza_i_sSelectTypCV.Replace("callaza_parameter1", callaza_loc_sEM);
                            callaza_loc_sPPOH = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sPPOH);

                            //StartKontrol

                            string callaza_lo_sMessage = "";

                            // Three date checks come before any write: the movement date, the
                            // order against the asset's other movements, and the depreciation
                            // dates. A failure records the message from callaza_i_sErrMsg and
                            // skips the asset.
                            if (this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuPohybu(out this.callaza_i_sErrMsg, 1, callaza_loc_iMaxDatum.ToString()))
                            {
                                // The effective date is derived from the latest retirement date
                                // and CALLAZA_ZNO. It is checked against the asset's other
                                // movements, and then the depreciation check uses the same date.
                                if (this.CALLAZA_p_Bussiness.CALLAZA_m_OverenieDatumovPohybov(out this.callaza_i_sErrMsg, true, this.CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(callaza_loc_iMaxDatum.ToString(), callaza_loc_ZNO), callaza_loc_sEM, ""))
                                {
                                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumuOdpisov(out this.callaza_i_sErrMsg, this.CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(callaza_loc_iMaxDatum.ToString(), callaza_loc_ZNO), callaza_loc_sEM))
                                    {
                                        callaza_loc_aktualnaHodnota = 0.00M;
                                        // The residual value is computed only for movement type
                                        // "W". For any other type it stays 0 in U_CALLAZA_SVCM and
                                        // U_CALLAZA_SVCMD.
                                        if (callaza_loc_sPPOH == "W")
                                        {
                                            // Passes the summed amount together with the CM and
                                            // ZCM of the last part row. The residual value is read
                                            // from the SumaZostCeny entry of the returned table.
                                            this.CALLAZA_p_Bussiness.CALLAZA_m_PrepocetSumyACeny("FM", false, callaza_loc_sEM, callaza_loc_iMaxDatum.ToString(), callaza_loc_SUMV.ToString(), callaza_loc_CM.ToString(), callaza_loc_ZCM.ToString(), callaza_loc_ZNO, "-1", "1", out callaza_loc_htOdpisoveParametre);
                                            callaza_loc_aktualnaHodnota = base.CALLAZA_m_ParseDecimal(callaza_loc_htOdpisoveParametre["SumaZostCeny"].ToString());
                                        }
                                        // From here until EndTransaction, the movement insert,
                                        // every part update and the procedure call commit or roll
                                        // back together.
                                        this.CALLAZA_p_SboCompany.StartTransaction();
                                        // The shared value list is cleared before use, so fields
                                        // left from another write are not sent.
                                        this.CALLAZA_p_AdditiveValues.Clear();
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_EM", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_EM", callaza_loc_sEM);
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_PPOH", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_PPOH", callaza_loc_sPPOH);
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_DPOH", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_DPOH", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(callaza_loc_iMaxDatum.ToString()));
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_POZN", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_POZN", callaza_loc_sErrMsg);
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_SUMA", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_SUMA", callaza_loc_SUMV.ToString());
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_SVCM", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_SVCM", callaza_loc_aktualnaHodnota.ToString());
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_SVCMD", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_SVCMD", callaza_loc_aktualnaHodnota.ToString());
                                        // The add-on version is stored with each movement.
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("VSG", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_VSG", this.CALLAZA_p_AddOn.CALLAZA_p_AddOnVersion);
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_PUO", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_PUO", callaza_loc_ZNO);
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_PSP", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_PSP", callaza_loc_SPV);

                                        // The two account fields are set only when exactly one
                                        // settings row matches the item type. With no match, or
                                        // more than one, they are left out of the record.
                                        if (callaza_loc_drTypCV.GetLength(0) == 1)
                                        {
                                            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_MD", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_MD", callaza_loc_drTypCV[0]["U_CALLAZA_UOP"].ToString());
                                            this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_DAL", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_DAL", callaza_loc_drTypCV[0]["U_CALLAZA_UZA"].ToString());
                                        }

                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_PZAU", "N");
                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", this.callaza_i_sUserTableNamePohyb, "U_CALLAZA_LOCK", "N");

                                        // Inserts the movement record and returns its primary key
                                        // through svPKey.
                                        CALLAZA_RecordResult callaza_loc_ciRecord = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableNamePohyb, out callaza_loc_svPKey, null, this.CALLAZA_p_AdditiveValues);
                                        this.CALLAZA_p_AdditiveValues.Clear();

                                        if (callaza_loc_ciRecord.CALLAZA_p_IsError)
                                        {
                                            callaza_loc_bIsError = true;
                                            callaza_lo_sMessage = callaza_loc_ciRecord.CALLAZA_p_ErrorDescription;
                                        }
                                        else
                                        {
                                            // The key is kept for the movement view shown after
                                            // the run.
                                            this.callaza_i_alUserTablePKeyPohyb.Add(callaza_loc_svPKey);
                                        }

                                        if (!callaza_loc_bIsError)
                                        {
                                            //Zapísanie do čiastkových vyradení a to do článku evidencie majetku v tej sušiastke, kde sa vyraďuje, ubere sa z celkového množstva súčiastky a pripočíta k vyradeným
                                            string callaza_loc_sSUC2;
                                            // The part query gets the asset id and the quoted list
                                            // of part keys built in the inner loop.
                                            string callaza_loc_sSelectHodnotySucasti = this.callaza_i_sSelectHodnotySucasti.Replace("callaza_parameter1", callaza_loc_sEM);
                                            callaza_loc_sSelectHodnotySucasti = callaza_loc_sSelectHodnotySucasti.Replace("callaza_parameter2", callaza_loc_sSUC);
                                            DataTable callaza_loc_dtSucasti = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_loc_sSelectHodnotySucasti);
                                            if (callaza_loc_dtSucasti != null)
                                            {
                                                decimal callaza_loc_dMNV2;
                                                decimal callaza_loc_dSUMV2;
                                                foreach (DataRow drSucast in this.callaza_i_dtMatrixMJK.Select("CALLAZA_V='Y' AND CALLAZA_EM='" + callaza_loc_sEM + "'", "CALLAZA_SUC"))
                                                {
                                                    callaza_loc_sSUC2 = drSucast["CALLAZA_SUCA"].ToString();
                                                    callaza_loc_dMNV2 = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drSucast["CALLAZA_MNV2"].ToString()));
                                                    callaza_loc_dSUMV2 = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drSucast["CALLAZA_SUMV"].ToString()));

                                                    // Every card row with the same part key gets the
                                                    // same update: quantity and amount go down by the
                                                    // retired values, and the retired quantity and
                                                    // amount go up by them. For example, quantity 10 and
                                                    // retired 0 with 3 to retire become 7 and 3.
                                                    foreach (DataRow drSucastKarty in callaza_loc_dtSucasti.Select("U_CALLAZA_SUCA='" + callaza_loc_sSUC2 + "'"))
                                                    {
                                                        this.CALLAZA_p_AdditiveValues.Clear();
                                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_MNOZ", this.callaza_i_sUserTableNameSucasti, "U_CALLAZA_MNOZ", (base.CALLAZA_m_ParseDecimal(drSucastKarty["U_CALLAZA_MNOZ"].ToString()) - callaza_loc_dMNV2).ToString());
                                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_MNVY", this.callaza_i_sUserTableNameSucasti, "U_CALLAZA_MNVY", (base.CALLAZA_m_ParseDecimal(drSucastKarty["U_CALLAZA_MNVY"].ToString()) + callaza_loc_dMNV2).ToString());
                                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SUMA", this.callaza_i_sUserTableNameSucasti, "U_CALLAZA_SUMA", (base.CALLAZA_m_ParseDecimal(drSucastKarty["U_CALLAZA_SUMA"].ToString()) - callaza_loc_dSUMV2).ToString());
                                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_SUVY", this.callaza_i_sUserTableNameSucasti, "U_CALLAZA_SUVY", (base.CALLAZA_m_ParseDecimal(drSucastKarty["U_CALLAZA_SUVY"].ToString()) + callaza_loc_dSUMV2).ToString());
                                                        // The part record is updated by its key,
                                                        // CALLAZA_SUCA. The loop continues after an error,
                                                        // but the error flag still blocks the procedure and
                                                        // the commit.
                                                        callaza_loc_ciRecord = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameSucasti, callaza_loc_sSUC2, null, this.CALLAZA_p_AdditiveValues);
                                                        if (callaza_loc_ciRecord.CALLAZA_p_IsError)
                                                        {
                                                            callaza_loc_bIsError = true;
                                                            callaza_lo_sMessage = callaza_loc_ciRecord.CALLAZA_p_ErrorDescription;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        if (!callaza_loc_bIsError)
                                        {
                                            // int.Parse throws if CALLAZA_EM is not an integer.
                                            // The outer catch then shows the message, and finally
                                            // rolls back the open transaction.
                                            CALLAZA_ResultSP callaza_loc_rspVypocet = this.CALLAZA_m_VypocetNaKarte(int.Parse(callaza_loc_sEM), "Y", this.CALLAZA_p_Bussiness.CALLAZA_m_DatumUplatnenia(callaza_loc_iMaxDatum.ToString(), callaza_loc_ZNO));
                                            if (callaza_loc_rspVypocet.CALLAZA_p_IsError)
                                            {
                                                callaza_loc_bIsError = true;
                                                callaza_lo_sMessage = callaza_loc_rspVypocet.CALLAZA_p_ErrorMsg;
                                            }

                                        }

                                        // Commits only when no step failed. Only committed assets
                                        // count toward the result.
                                        if (!callaza_loc_bIsError && this.CALLAZA_p_SboCompany.InTransaction)
                                        {
                                            callaza_loc_iPocetCiastocnychVyradeni++;
                                            this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                        }
                                        else
                                        {
                                            if (this.CALLAZA_p_SboCompany.InTransaction)
                                            {
                                                this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Each date check that fails leaves its reason in the
                                        // shared message field through its out parameter.
                                        callaza_lo_sMessage = this.callaza_i_sErrMsg;
                                    }
                                }
                                else
                                {
                                    callaza_lo_sMessage = this.callaza_i_sErrMsg;
                                }
                            }
                            else
                            {
                                callaza_lo_sMessage = this.callaza_i_sErrMsg;
                            }

                            //Endkontrol

                            if (callaza_lo_sMessage != "")
                            {
                                // Failure line: asset code, the asset's note in brackets, then the
                                // reason.
                                callaza_loc_alNevytvorene.Add(callaza_loc_sICMK + "(" + callaza_loc_sErrMsg + ") : " + callaza_lo_sMessage);
                            }
                        }
                    }

                    // Summary: par1 is the number of assets handled, par2 the number committed,
                    // and par3 the number that failed.
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorCiastocneVyradenia_04");
                    this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_iPocetMajetkov.ToString());
                    this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par2%", callaza_loc_iPocetCiastocnychVyradeni.ToString());
                    this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par3%", callaza_loc_alNevytvorene.Count.ToString());
                    this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                    if (callaza_loc_alNevytvorene.Count > 0)
                    {
                        string callaza_lo_sNeuskutocneneVyradenia;
                        // Writes all failure lines to a text file in the reports folder and passes
                        // its path into message 05.
                        this.CALLAZA_m_ZapisDoSuboruNevytvorene(out callaza_lo_sNeuskutocneneVyradenia, callaza_loc_alNevytvorene);
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VytvorCiastocneVyradenia_05");
                        this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_lo_sNeuskutocneneVyradenia);
                        //Nasledujúci miniblok rozseká MessageBox.Question na 3 časti, kedže nepracuje parameter buttonTexts pre buttony v messageboxe
                        string callaza_lo_sHelp = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        // The text is cut at its last two % signs. For a text T%B1%B2, B2 becomes
                        // the second button, B1 the first button, and T the message. Each # in a
                        // button text becomes &.
                        this.callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, (callaza_i_sErrMsg.LastIndexOf("%")));
                        string callaza_lo_sNo = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                        this.callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, (callaza_i_sErrMsg.LastIndexOf("%")));
                        // Choosing the first button opens the failure file in notepad.exe. An
                        // error while starting it is ignored.
                        if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, callaza_lo_sNo, callaza_lo_sHelp, "") == 1)
                        {
                            try
                            {
                                Process.Start("notepad.exe", "\"" + callaza_lo_sNeuskutocneneVyradenia + "\"");
                            }
                            catch { }
                        }
                    }

                    // Failed assets alone do not make the result true. At least one commit is
                    // needed.
                    if (callaza_loc_iPocetCiastocnychVyradeni > 0)
                    {
                        callaza_loc_bIsResult = true;
                    }
                }
            }

            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_VytvorCiastocneVyradenia: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                // A transaction still open here, for example after an exception between
                // StartTransaction and EndTransaction, is rolled back.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
                if (callaza_loc_bPouzitePoHlavnejSlucke)
                {
                    this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
                }
            }

            return callaza_loc_bIsResult;
        }

        /// <summary>
        /// Per-item checks on the ticked asset rows before posting. For each item code in the item
        /// matrix, its rows are matched through CALLAZA_SUC. The first failing rule shows its
        /// message and stops the loop. It returns true only if every item passes, and false on an
        /// exception.
        /// </summary>
        private bool CALLAZA_m_KontrolaParametrovVyradenia()
        {
            bool callaza_loc_bIsTrue = false;

            try
            {
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);

                bool callaza_loc_bIsError = false;

                DataTable callaza_loc_dtMaterialy = this.callaza_i_clsMatrixSKK.CALLAZA_m_GetRecords();

                string callaza_loc_sMaterial = "";
                decimal callaza_loc_MNV = 0.00M;
                decimal callaza_loc_SUC = 0.00M;
                Hashtable callaza_loc_htSPV, callaza_loc_htZNO;

                // Zero in the SAP display format. Quantity and amount cells are compared to it as
                // text, so a zero written in any other form does not match.
                string callaza_loc_sNula = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap("0.0");
                foreach (DataRow dr in callaza_loc_dtMaterialy.Select("CALLAZA_IC<>''"))
                {
                    callaza_loc_sMaterial = dr["CALLAZA_IC"].ToString();
                    callaza_loc_MNV = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(dr["CALLAZA_MNV"].ToString()));

                    //Kontrola na 0 v množstve pre vyradenie
                    if (this.callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sMaterial + "' AND CALLAZA_V='Y' AND CALLAZA_MNV2='" + callaza_loc_sNula + "'").GetLength(0) > 0)
                    {
                        //Inform
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_01");
                        this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sMaterial);
                        this.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bIsError = true;
                        break;
                    }

                    //Kontrola na 0 v sume pre vyradenie
                    if (this.callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sMaterial + "' AND CALLAZA_V='Y' AND CALLAZA_SUMV='" + callaza_loc_sNula + "'").GetLength(0) > 0)
                    {
                        //Inform
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_02");
                        this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sMaterial);
                        this.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bIsError = true;
                        break;
                    }


                    //Nevyplnený rok uvedenia do prevádzky
                    if (this.callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sMaterial + "' AND CALLAZA_V='Y' AND CALLAZA_DVYR=''").GetLength(0) > 0)
                    {
                        //Inform
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_03");
                        this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sMaterial);
                        this.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bIsError = true;
                        break;
                    }

                    //Kontrola na rôznosť informácií v stĺpcoch pre Spôsob výpočtu opotrebenia
                    callaza_loc_htSPV = new Hashtable();

                    // Collects the distinct CALLAZA_SPV values of the item's ticked rows. More
                    // than one value, or an empty one, fails the item.
                    foreach (DataRow drSucast in this.callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sMaterial + "' AND CALLAZA_V='Y'"))
                    {
                        if (!callaza_loc_htSPV.ContainsKey(drSucast["CALLAZA_SPV"].ToString()))
                        {
                            callaza_loc_htSPV.Add(drSucast["CALLAZA_SPV"].ToString(), "");
                        }
                    }
                    if ((callaza_loc_htSPV.Count > 1) || callaza_loc_htSPV.ContainsKey(""))
                    {
                        //Inform
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_04");
                        this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sMaterial);
                        this.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bIsError = true;
                        break;
                    }


                    //Kontrola na rôznosť informácií v stĺpcoch pre Zvyšková hodnota
                    callaza_loc_htZNO = new Hashtable();

                    // For CALLAZA_ZNO only a mix of values fails. An empty value passes as long as
                    // every row has it.
                    foreach (DataRow drSucast in this.callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sMaterial + "' AND CALLAZA_V='Y'"))
                    {
                        if (!callaza_loc_htZNO.ContainsKey(drSucast["CALLAZA_ZNO"].ToString()))
                        {
                            callaza_loc_htZNO.Add(drSucast["CALLAZA_ZNO"].ToString(), "");
                        }
                    }
                    if (callaza_loc_htZNO.Count > 1)
                    {
                        //Inform
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_05");
                        this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sMaterial);
                        this.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bIsError = true;
                        break;
                    }

                    callaza_loc_SUC = 0.00M;
                    foreach (DataRow drSucast in this.callaza_i_dtMatrixMJK.Select("CALLAZA_SUC='" + callaza_loc_sMaterial + "' AND CALLAZA_V='Y'"))
                    {
                        callaza_loc_SUC += base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drSucast["CALLAZA_MNV2"].ToString()));
                    }

                    // The summed quantity to retire across all ticked rows of the item must not
                    // exceed the quantity entered for it. For example, an entered quantity of 5
                    // with rows of 2 and 4 gives 6 > 5, so the item fails.
                    if (callaza_loc_SUC > callaza_loc_MNV)
                    {
                        //Inform
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaParametrovVyradenia_06");
                        this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_loc_sMaterial);
                        this.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                        callaza_loc_bIsError = true;
                        break;
                    }
                }

                if (!callaza_loc_bIsError)
                {
                    callaza_loc_bIsTrue = true;
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaParametrovVyradenia: " + ex.Message, 1, "", "", "");
            }

            return callaza_loc_bIsTrue;
        }

        /// <summary>
        /// Runs the card recalculation stored procedure. The procedure name is built from the
        /// add-on prefix and code. The parameters are passed by position: asset id, add-on code,
        /// effective date, recalculation type, then an empty string. Exceptions are returned inside
        /// the result instead of being thrown.
        /// </summary>
        private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov, string callaza_a_sDatumUplatnenia)
        {
            CALLAZA_ResultSP callaza_loc_rspResult;
            try
            {
                CALLAZA_StoredProc callaza_loc_spsqp = new CALLAZA_StoredProc(this.CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

                ArrayList callaza_loc_parameters = new ArrayList();
                callaza_loc_parameters.Add(callaza_a_iMajetokID); //príslušné ID Majetku
                callaza_loc_parameters.Add(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode); //kod addonu
                callaza_loc_parameters.Add(callaza_a_sDatumUplatnenia); //dátum uplatnenia
                callaza_loc_parameters.Add(callaza_a_sPrepocetOdpisov); //typ prepočtu
                callaza_loc_parameters.Add("");

                callaza_loc_rspResult = callaza_loc_spsqp.CALLAZA_m_RunSP("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", callaza_loc_parameters);

            }
            catch (Exception ex)
            {
                // On an exception, a new result carries the message. Callers test
                // CALLAZA_p_IsError on it.
                callaza_loc_rspResult = new CALLAZA_ResultSP();
                callaza_loc_rspResult.CALLAZA_p_ErrorMsg = ex.Message;
            }

            return callaza_loc_rspResult;
        }

        /// <summary>
        /// Writes one line per entry to a .txt file named after the form in the reports directory.
        /// An existing file is overwritten. Errors are rethrown with the method name as a prefix,
        /// and the writer is closed in every case.
        /// </summary>
        private void CALLAZA_m_ZapisDoSuboruNevytvorene(out string callaza_a_sOutputFile, ArrayList callaza_a_alNevytvorene)
        {
            StreamWriter sw = null;
            callaza_a_sOutputFile = string.Empty;
            try
            {
                callaza_a_sOutputFile = this.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + base.CALLAZA_p_FormName;
                // CALLAZA_m_SetPath builds the final path from the base name and the txt
                // extension, and the caller opens that path.
                callaza_a_sOutputFile = this.CALLAZA_p_Bussiness.CALLAZA_m_SetPath(callaza_a_sOutputFile, "txt");

                sw = new StreamWriter(callaza_a_sOutputFile, false);

                string callaza_loc_sNevytvorene;
                for (int i = 0; i < callaza_a_alNevytvorene.Count; i++)
                {
                    callaza_loc_sNevytvorene = callaza_a_alNevytvorene[i].ToString();
                    sw.WriteLine(callaza_loc_sNevytvorene);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CALLAZA_m_ZapisDoSuboruNevytvorene :: " + ex.Message);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Switches the form to its result layout: the item matrix and the propose and create
        /// buttons are disabled, show and print are enabled, and pane 2 is shown.
        /// </summary>
        private void CALLAZA_m_PrestavenieEnabled()
        {
            try
            {
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_MNV2").Cells.Item(1).Click(BoCellClickType.ct_Regular, 0);
                this.callaza_i_clsMatrixSKK.CALLAZA_p_SboItem.Enabled = false;
                base.CALLAZA_m_SwitchItemEnable("CALLAZA_BNKM", false);
                base.CALLAZA_m_SwitchItemEnable("CALLAZA_BVCV", false);
                base.CALLAZA_m_SwitchItemEnable("CALLAZA_BOZ", true);
                base.CALLAZA_m_SwitchItemEnable("CALLAZA_BTZ", true);

                this.CALLAZA_p_SboForm.PaneLevel = 2;

                // Width 0 hides the editing columns, and the movement columns get visible widths.
                // The loaded rows are movements rather than proposals.
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_V").Width = 0;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_SUC").Width = 0;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_MN").Width = 0;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_CS").Width = 0;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_MNV2").Width = 0;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_CCV").Width = 80;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_SUMZC").Width = 80;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_SCV").Width = 60;
                // The date, SPV and ZNO columns become read-only, so displayed movements cannot be
                // edited.
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_DVYR").Editable = false;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_SPV").Editable = false;
                this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.Columns.Item("CALLAZA_ZNO").Editable = false;
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_PrestavenieEnabled: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// An empty key rebuilds the asset-row matrix from every movement created by the last run.
        /// A non-empty key refreshes only the matrix row whose CALLAZA_CCV equals that key. In both
        /// modes only the first row of each query result is used.
        /// </summary>
        public void CALLAZA_m_ZobrazenieCiastocnychVyradeni(string callaza_a_sPKeyPohyb)
        {
            try
            {
                string callaza_loc_sAno = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ZobrazenieCiastocnychVyradeni_01");

                string callaza_loc_sNie = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ZobrazenieCiastocnychVyradeni_02");

                int callaza_loc_iIndex = -1;

                this.CALLAZA_p_SboForm.Freeze(true);
                if (callaza_a_sPKeyPohyb == "")
                {
                    // A full reload clears the matrix and the collected rows. The columns of the
                    // collecting table are kept.
                    this.callaza_i_clsMatrixMJK.CALLAZA_m_Clear();
                    if (this.callaza_i_dtPohybyVsetky != null)
                    {
                        this.callaza_i_dtPohybyVsetky.Clear();
                    }
                }

                string callaza_loc_sSelect;
                foreach (object oPKeyPohyb in this.callaza_i_alUserTablePKeyPohyb)
                {
                    // With a key given, every pass queries that same key. The loop stops after the
                    // first non-empty result, and it does not run at all if this form has no
                    // stored keys.
                    callaza_loc_sSelect = this.callaza_i_sSelectPohybCiastocneVyradenie.Replace("callaza_parameter2", (callaza_a_sPKeyPohyb != "") ? callaza_a_sPKeyPohyb : oPKeyPohyb.ToString());
                    this.callaza_i_dtPohyb = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_loc_sSelect);
                    if ((this.callaza_i_dtPohyb != null) && (this.callaza_i_dtPohyb.Rows.Count > 0))
                    {
                        if (callaza_a_sPKeyPohyb == "")
                        {
                            if (this.callaza_i_dtPohybyVsetky == null)
                            {
                                this.callaza_i_dtPohybyVsetky = this.callaza_i_dtPohyb.Clone();
                            }
                            DataRow dr = this.callaza_i_dtPohybyVsetky.NewRow();
                            foreach (DataColumn dc in this.callaza_i_dtPohyb.Columns)
                            {
                                if (dc.ColumnName == "CALLAZA_SCV")
                                {
                                    // CALLAZA_SCV holds Y or another value. It is replaced by the
                                    // localized yes or no text before it is copied.
                                    this.callaza_i_dtPohyb.Rows[0][dc.ColumnName] = (this.callaza_i_dtPohyb.Rows[0][dc.ColumnName].ToString() == "Y") ? callaza_loc_sAno : callaza_loc_sNie;
                                }
                                dr[dc.ColumnName] = this.callaza_i_dtPohyb.Rows[0][dc.ColumnName];
                            }
                            this.callaza_i_dtPohybyVsetky.Rows.Add(dr);
                        }
                        else
                        {
                            // Finds the matrix row that shows this movement, loads it into the
                            // user data sources, and writes the changed sources back to that row.
                            callaza_loc_iIndex = this.callaza_i_clsMatrixMJK.CALLAZA_m_GetRowContainValue("CALLAZA_CCV", callaza_a_sPKeyPohyb);
                            this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.GetLineData(callaza_loc_iIndex);
                            foreach (DataColumn dc in this.callaza_i_dtPohyb.Columns)
                            {
                                if (dc.ColumnName == "CALLAZA_SCV")
                                {
                                    this.callaza_i_dtPohyb.Rows[0][dc.ColumnName] = (this.callaza_i_dtPohyb.Rows[0][dc.ColumnName].ToString() == "Y") ? callaza_loc_sAno : callaza_loc_sNie;
                                }
                                // Each column CALLAZA_X is written through the user data source
                                // S_X, so every result column needs such a source.
                                this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item(dc.ColumnName.Replace("CALLAZA_", "S_")).ValueEx = this.callaza_i_dtPohyb.Rows[0][dc.ColumnName].ToString();
                            }

                            this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.SetLineData(callaza_loc_iIndex);

                            break;
                        }
                    }
                }

                if ((callaza_a_sPKeyPohyb == "") && (this.callaza_i_dtPohybyVsetky != null))
                {
                    this.callaza_i_clsMatrixMJK.CALLAZA_m_SetMatrixFromDataTable(this.callaza_i_dtPohybyVsetky, true);
                }
                // Runs in both modes so the matrix displays the new data.
                this.callaza_i_clsMatrixMJK.CALLAZA_m_Update();
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ZobrazenieCiastocnychVyradeni: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Prints a list built from the current records of both matrices. A progress message is
        /// shown during printing and cleared in finally.
        /// </summary>
        private void CALLAZA_m_TlacZoznam()
        {
            try
            {
                this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_TlacZoznam_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                CALLAZA_TlacZoznamCVpreSkladKarty callaza_loc_Zoznam = new CALLAZA_TlacZoznamCVpreSkladKarty(this.CALLAZA_p_Bussiness);
                callaza_loc_Zoznam.CALLAZA_m_TlacZoznam(this.callaza_i_clsMatrixMJK.CALLAZA_m_GetRecords(), this.callaza_i_clsMatrixSKK.CALLAZA_m_GetRecords());
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_TlacZoznam: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }

        }

        /// <summary>
        /// Asks with three buttons whether to tick or untick every asset row. The first button sets
        /// every CALLAZA_V to Y, the second sets it to N, and the third changes nothing.
        /// </summary>
        private void CALLAZA_m_OznacVybratAll()
        {
            try
            {
                this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_OznacVybratAll_01");

                //Nasledujúci miniblok rozseká MessageBox.Question na 3 časti, kedže nepracuje parameter buttonTexts pre buttony v messageboxe
                string callaza_lo_sHelp = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                this.callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, (callaza_i_sErrMsg.LastIndexOf("%")));
                string callaza_lo_sNo = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                this.callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, (callaza_i_sErrMsg.LastIndexOf("%")));
                // The localized text is cut at its last three % signs: the last segment is the
                // help text, the one before it the no text, the one before that the yes text, and
                // the rest is the question.
                string callaza_lo_sYes = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                this.callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, (callaza_i_sErrMsg.LastIndexOf("%")));

                int callaza_loc_iOdpoved = this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 3, callaza_lo_sYes, callaza_lo_sNo, callaza_lo_sHelp);

                int callaza_loc_iPocet = this.callaza_i_clsMatrixMJK.CALLAZA_m_RowsCount();
                switch (callaza_loc_iOdpoved)
                {
                    case 1:
                        for (int i = 1; i <= callaza_loc_iPocet; i++)
                        {
                            this.callaza_i_clsMatrixMJK.CALLAZA_m_SetCellValue("CALLAZA_V", i, "Y");
                        }

                        break;

                    case 2:
                        for (int i = 1; i <= callaza_loc_iPocet; i++)
                        {
                            this.callaza_i_clsMatrixMJK.CALLAZA_m_SetCellValue("CALLAZA_V", i, "N");
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_OznacVybratAll: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Recounts one total item. CALLAZA_EC1 sums the item quantities, CALLAZA_EC2 the
        /// quantities to retire, and CALLAZA_EC3 the amounts to retire. Any other name leaves the
        /// total at 0.
        /// </summary>
        public void CALLAZA_m_AktualizujCelkom(string callaza_a_sItemName)
        {
            decimal callaza_loc_dAmount = 0.00M;
            string callaza_loc_sCelok = null;
            string callaza_loc_sZvisly = null;
            switch (callaza_a_sItemName)
            {
                // Each row's quantity is split with CALLAZA_m_RozdelCisloDecimal. The first part
                // is written back to the cell and added to the total.
                case "CALLAZA_EC1":
                    for (int i = 1; i <= this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.RowCount; i++)
                    {
                        // GetLineData copies row i into the form's user data sources, such as
                        // S_MNV. SetLineData writes the changed source back to that row.
                        this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.GetLineData(i);

                        this.CALLAZA_p_Bussiness.CALLAZA_m_RozdelCisloDecimal(this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_MNV").ValueEx, ref callaza_loc_sCelok, ref callaza_loc_sZvisly);
                        this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_MNV").ValueEx = callaza_loc_sCelok;

                        this.callaza_i_clsMatrixSKK.CALLAZA_p_SboMatrix.SetLineData(i);

                        callaza_loc_dAmount += base.CALLAZA_m_ParseDecimal(callaza_loc_sCelok);
                    }
                    break;

                case "CALLAZA_EC2":
                    for (int i = 1; i <= this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.RowCount; i++)
                    {
                        this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.GetLineData(i);

                        this.CALLAZA_p_Bussiness.CALLAZA_m_RozdelCisloDecimal(this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_MNV2").ValueEx, ref callaza_loc_sCelok, ref callaza_loc_sZvisly);
                        this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_MNV2").ValueEx = callaza_loc_sCelok;

                        this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.SetLineData(i);

                        callaza_loc_dAmount += base.CALLAZA_m_ParseDecimal(callaza_loc_sCelok);
                    }
                    break;

                case "CALLAZA_EC3":
                    for (int i = 1; i <= this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.RowCount; i++)
                    {
                        this.callaza_i_clsMatrixMJK.CALLAZA_p_SboMatrix.GetLineData(i);

                        string callaza_loc_sValue = this.CALLAZA_p_SboForm.DataSources.UserDataSources.Item("S_SUMV").ValueEx;

                        // Amounts are only summed. Unlike the quantities, they are not rewritten
                        // to the row.
                        callaza_loc_dAmount += base.CALLAZA_m_ParseDecimal(callaza_loc_sValue);
                    }
                    break;
            }

            // Writes the total through CALLAZA_p_ValueConverted. The total is built with decimal
            // ToString.
            base.CALLAZA_p_Items[callaza_a_sItemName].CALLAZA_p_ValueConverted = callaza_loc_dAmount.ToString();
        }

        /// <summary>
        /// Whole-asset check before posting. For each ticked asset, the summed amount to retire
        /// must not exceed CALLAZA_CM. For example, amounts of 40 and 70 against a CM of 100 give
        /// 110 &gt; 100, so the asset is listed. Any listed asset makes the result false and writes
        /// a failure file. An exception also gives false.
        /// </summary>
        private bool CALLAZA_m_KontrolaZaCeluKartu()
        {
            bool callaza_loc_bIsTrue = false;

            try
            {
                this.callaza_i_dtMatrixMJK = this.callaza_i_clsMatrixMJK.CALLAZA_m_GetRecords();
                string callaza_loc_sEM, callaza_loc_sEMzadny, callaza_loc_sICMK;
                callaza_loc_sEM = "";
                callaza_loc_sEMzadny = "";
                callaza_loc_sICMK = "";
                decimal callaza_loc_SUM = 0.00M;
                string callaza_loc_sSUM;
                decimal callaza_loc_CM = 0.00M;
                string callaza_loc_sErrMsg;
                ArrayList callaza_loc_alNevytvorene = new ArrayList();
                // Same grouping by sorted CALLAZA_EM as in posting. Per asset, the summed retired
                // amount must not exceed CM, taken from the last row. One violating asset blocks
                // the whole run.
                foreach (DataRow dr in this.callaza_i_dtMatrixMJK.Select("CALLAZA_V='Y'", "CALLAZA_EM, CALLAZA_SUC"))
                {
                    callaza_loc_sEM = dr["CALLAZA_EM"].ToString();
                    if (callaza_loc_sEM != callaza_loc_sEMzadny)
                    {
                        callaza_loc_sEMzadny = callaza_loc_sEM;
                        callaza_loc_sICMK = dr["CALLAZA_ICMK"].ToString();
                        callaza_loc_SUM = 0.00M;
                        callaza_loc_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaZaCeluKartu_01");
                        foreach (DataRow drSucast in this.callaza_i_dtMatrixMJK.Select("CALLAZA_V='Y' AND CALLAZA_EM='" + callaza_loc_sEM + "'", "CALLAZA_SUC"))
                        {
                            callaza_loc_sSUM = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drSucast["CALLAZA_SUMV"].ToString());
                            callaza_loc_SUM = callaza_loc_SUM + base.CALLAZA_m_ParseDecimal(callaza_loc_sSUM);
                            callaza_loc_CM = base.CALLAZA_m_ParseDecimal(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(drSucast["CALLAZA_CM"].ToString()));
                        }

                        if (callaza_loc_SUM > callaza_loc_CM)
                        {
                            // The message shows the sum as par1 and CM as par2, both in the SAP
                            // number format.
                            callaza_loc_sErrMsg = callaza_loc_sErrMsg.Replace("%par1%", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(callaza_loc_SUM.ToString()));
                            callaza_loc_sErrMsg = callaza_loc_sErrMsg.Replace("%par2%", this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(callaza_loc_CM.ToString()));

                            callaza_loc_alNevytvorene.Add(callaza_loc_sICMK + "(" + callaza_loc_sErrMsg + ")");
                        }
                    }
                }

                if (callaza_loc_alNevytvorene.Count > 0)
                {
                    string callaza_lo_sNeuskutocneneVyradenia;
                    this.CALLAZA_m_ZapisDoSuboruNevytvorene(out callaza_lo_sNeuskutocneneVyradenia, callaza_loc_alNevytvorene);
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_KontrolaZaCeluKartu_02");
                    // Message 02 uses par3 as a line break and par1 as the file path. The text is
                    // then cut at its last two % signs into the message and two button texts.
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par3%", "\r\n");
                    this.callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_lo_sNeuskutocneneVyradenia);
                    //Nasledujúci miniblok rozseká MessageBox.Question na 3 časti, kedže nepracuje parameter buttonTexts pre buttony v messageboxe
                    string callaza_lo_sHelp = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    this.callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, (callaza_i_sErrMsg.LastIndexOf("%")));
                    string callaza_lo_sNo = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    this.callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, (callaza_i_sErrMsg.LastIndexOf("%")));
                    // Choosing the first button opens the failure file in notepad.exe. The method
                    // returns false either way.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, callaza_lo_sNo, callaza_lo_sHelp, "") == 1)
                    {
                        try
                        {
                            Process.Start("notepad.exe", "\"" + callaza_lo_sNeuskutocneneVyradenia + "\"");
                        }
                        catch { }
                    }
                }
                else
                {
                    callaza_loc_bIsTrue = true;
                }

            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaZaCeluKartu: " + ex.Message, 1, "", "", "");
            }

            return callaza_loc_bIsTrue;
        }
        #endregion "CALLAZA_m_Procedures"
    }
}
