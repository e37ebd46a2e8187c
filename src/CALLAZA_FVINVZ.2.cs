/*
 * Collects report filters on a form with three panes, turns them into a parameter table and shows
 * the chosen report on a separate STA thread. The constructor reads four query texts by position.
 * The form-load event uses them to fill combos and to set up the choose-from-list filters. Item,
 * combo and choose-from-list handlers keep the filter fields in step with each other. Pressing
 * CALLAZA_BT first runs CALLAZA_m_NastavenieUctov, which fills CALLAZA_ETU1 from CALLAZA_CTU, and
 * only then runs CALLAZA_m_TlacVDM. CALLAZA_m_TlacVDM stores the report name, location and
 * parameters in instance fields, and CALLAZA_m_ThreadTlac reads those fields later on its own
 * thread, together with callaza_i_sTypVystupu set by the output-type options.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;

using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{

    public partial class CALLAZA_FVINVZ : CALLAZA_Form
    {

        /// <summary>
        /// Clears every state field, then loads query texts 1 to 4 from CALLAZA_p_SqlSourceFileName
        /// into the four select fields. The position number alone decides which field gets which
        /// text, so reordering the source entries changes which combo or lookup each query feeds.
        /// </summary>
        public CALLAZA_FVINVZ(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sErrMsg = string.Empty;
            callaza_i_sNameRpt = "";
            callaza_i_sLocation = "";
            callaza_i_htParams = new Hashtable();
            callaza_i_sItemKST = string.Empty;
            callaza_i_sTypVystupu = "";
            callaza_i_sDM_SelectCTUValidValuesDB = "";
            callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
            callaza_i_sSelectZoznamPobociek = "";
            callaza_i_sSelectDruhStrediska = "";
            // Must come before the four reads below, because CALLAZA_p_Bussiness goes through
            // CALLAZA_p_AddOn, which returns this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sDM_SelectCTUValidValuesDB = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectDruhStrediska = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Delegates to the add-on on every read, so it can only be used once callaza_i_clsAddOn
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
        /// Holds the UID of the edit field that should receive a value picked in the form opened by
        /// CALLAZA_BKST. It stays empty until that button is pressed.
        /// </summary>
        public string CALLAZA_p_ItemKST
        {
            get
            {
                return callaza_i_sItemKST;
            }
        }

        #region Methods

        /// <summary>
        /// Runs once from the form-load event. The localized text read first becomes the caption of
        /// every blank or "-1" entry added to the combos below, so it has to be fetched before
        /// those Add calls.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");
                CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";
                // For "N" the cost-centre lookup filters on Active = "Y" and the CALLAZA_BKST
                // button is disabled. For "Y" the filter is the same but the button stays enabled.
                // For any other value, including an empty one, the lookup only excludes rows with
                // an empty OcrCode and the button is disabled.
                switch (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims"))
                {
                    case "N":
                        CALLAZA_m_HandleStredisko(true);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                    case "Y":
                        CALLAZA_m_HandleStredisko(true);
                        break;
                    default:
                        CALLAZA_m_HandleStredisko(false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                }

                // These two combos get only the blank entry here, so a user who picks nothing
                // sends "" as @p_Umiestnenie and @p_ZodpOsoba.
                CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);
                CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);

                ((SAPbouiCOM.ComboBox)CALLAZA_p_Items["CALLAZA_CORD21"].CALLAZA_p_SboComboBox).Select("-", SAPbouiCOM.BoSearchKey.psk_ByValue);

                // Starts the item-display flag at "Y", the same value the "_E" output option
                // forces.
                CALLAZA_p_Items["CALLAZA_HPOL"].CALLAZA_p_Value = "Y";

                // CTU is filled from query 1 first, and the blank entry is added after the
                // database values. CALLAZA_m_NastavenieUctov later reads the chosen value from
                // this combo.
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_SboComboBox, callaza_i_sDM_SelectCTUValidValuesDB, true);
                CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);

                CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);

                // The project lookup uses the same UID for the list and the item. The condition
                // keeps only rows whose PrjCode is not empty.
                CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", SAPbouiCOM.BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");

                // formular Pobok
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false);
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
                }
                // The "-1" entry is added and selected whether or not branches are enabled, so
                // @p_Pobocka always gets a value, "-1" while the combo is hidden.
                CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.ValidValues.Add("-1", callaza_i_sErrMsg);
                ((SAPbouiCOM.ComboBox)CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).Select("-1", SAPbouiCOM.BoSearchKey.psk_ByValue);
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CDST"].CALLAZA_p_SboComboBox, callaza_i_sSelectDruhStrediska, false);
                CALLAZA_p_Items["CALLAZA_CDST"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);

                // CALLAZA_HHUS starts hidden, and only the combo-select handler can show it again.
                // The click on CALLAZA_EDAT moves focus to the date field.
                CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_SboItem.Visible = false;
                ((SAPbouiCOM.Item)CALLAZA_p_Items["CALLAZA_EDAT"].CALLAZA_p_SboItem).Click(SAPbouiCOM.BoCellClickType.ct_Regular);
            }
            catch (Exception callaza_a_clsExp)
            {
                throw callaza_a_clsExp;
            }
        }

        /// <summary>
        /// Does this form's setup before the base load logic runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Handles button presses before the action. The three folder buttons map to panes 2, 3 and
        /// 1, and that pane later picks the report in CALLAZA_m_TlacVDM. The base handler runs
        /// after every case and supplies BubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_FDM":
                    CALLAZA_p_SboForm.PaneLevel = 2;
                    break;
                case "CALLAZA_FKM":
                    CALLAZA_p_SboForm.PaneLevel = 3;
                    break;
                case "CALLAZA_FDKM":
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    break;
                case "CALLAZA_BT":
                    // The out argument overwrites callaza_i_sErrMsg, so the text loaded in
                    // CALLAZA_m_LoadForm is replaced. The report is built only when the account
                    // fill succeeds; otherwise its message is shown and nothing is printed.
                    if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                    {
                        CALLAZA_m_TlacVDM();
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                    break;
                case "CALLAZA_BPOS":
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMOS", this);
                    break;
                case "CALLAZA_BKST":
                    // Stores the item that gets the chosen value, "CALLAZA_BKST" becoming
                    // "CALLAZA_EKST", so the opened selection form can find it through
                    // CALLAZA_p_ItemKST.
                    callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");
                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// The two output-type options set the suffix that CALLAZA_m_ThreadTlac appends to the
        /// report name.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Clearing the suffix unlocks CALLAZA_HPOL but leaves its current value unchanged.
                case "CALLAZA_OTVT":
                    callaza_i_sTypVystupu = "";
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPOL", true);
                    break;
                case "CALLAZA_OTVE":
                    // Output type "_E" forces CALLAZA_HPOL to "Y" and locks it; this suffix goes
                    // at the end of the report name.
                    callaza_i_sTypVystupu = "_E";
                    CALLAZA_p_Items["CALLAZA_HPOL"].CALLAZA_p_ValueConverted = "Y";
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPOL", false);
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// The lookup UID is used directly as the item key. This works only because each lookup was
        /// created under the same UID as its edit field in CALLAZA_m_SetCFL_Item. Only the first
        /// selected row is read, and any failure is swallowed, so the edit field keeps its old
        /// value.
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            SAPbouiCOM.IChooseFromListEvent callaza_a_statObjCFLE = (SAPbouiCOM.IChooseFromListEvent)pVal;
            string callaza_a_sCFL_ID = callaza_a_statObjCFLE.ChooseFromListUID;
            SAPbouiCOM.DataTable callaza_a_sboDataTable = callaza_a_statObjCFLE.SelectedObjects;
            try
            {
                switch (callaza_a_sCFL_ID)
                {
                    case "CALLAZA_EKST":
                        if (null != callaza_a_sboDataTable)
                        {
                            try
                            {
                                CALLAZA_p_Items[callaza_a_sCFL_ID].CALLAZA_p_Value = callaza_a_sboDataTable.GetValue("OcrCode", 0).ToString();
                            }
                            catch
                            {
                            }
                        }
                        break;
                    case "CALLAZA_EPRJ":
                        if (null != callaza_a_sboDataTable)
                        {
                            try
                            {
                                CALLAZA_p_Items[callaza_a_sCFL_ID].CALLAZA_p_Value = callaza_a_sboDataTable.GetValue("PrjCode", 0).ToString();
                                // CALLAZA_m_ModeUpdate is called after a project pick only when
                                // the form was in OK mode.
                                if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                                {
                                    CALLAZA_m_ModeUpdate();
                                }
                            }
                            catch
                            {
                            }
                        }
                        break;
                }
            }
            catch { };
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Both sort combos share one branch, because either of them can decide whether
        /// CALLAZA_HHUS is shown.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_CORD11":
                case "CALLAZA_CORD21":
                    // CALLAZA_HHUS is shown only when multiple dimensions are on and a sort combo
                    // equals "1"; when hidden it is also reset to "N" so a hidden value is never
                    // sent to the report.
                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims") == "Y")
                    {
                        if (CALLAZA_p_Items["CALLAZA_CORD11"].CALLAZA_p_Value == "1" || CALLAZA_p_Items["CALLAZA_CORD21"].CALLAZA_p_Value == "1")
                        {
                            CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_SboItem.Visible = true;
                        }
                        else
                        {
                            CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_Value = "N";
                            CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_SboItem.Visible = false;
                        }
                    }
                    else
                    {
                        CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_Value = "N";
                        CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_SboItem.Visible = false;
                    }
                    break;
            }
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Clears the three shared fields first, so a failed mandatory check does not leave the
        /// previous run's report name or parameters behind. Hashtable.Add throws on a repeated key,
        /// and each path adds every key once. A pane other than 1, 2 or 3 adds no pane keys and
        /// leaves the report name and sort string empty.
        /// </summary>
        private void CALLAZA_m_TlacVDM()
        {
            try
            {
                callaza_i_sNameRpt = "";
                callaza_i_sLocation = "";
                callaza_i_htParams = new Hashtable();
                string vString = "";
                CALLAZA_m_ModeUpdate();
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_i_sErrMsg))
                {
                    Hashtable callaza_a_htParametre = new Hashtable();
                    callaza_a_htParametre.Add("Schema@", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB);
                    callaza_a_htParametre.Add("@CurrentSchema", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB);
                    callaza_a_htParametre.Add("@p_OutTTable", "");
                    switch (CALLAZA_p_SboForm.PaneLevel)
                    {
                        case 2:
                        case 1:
                            // Pane 2 gives "InventurnyZoznamDM" and pane 1 gives
                            // "InventurnyZoznamDKM". The same value is used for both the name and
                            // the location.
                            callaza_i_sNameRpt = CALLAZA_p_SboForm.PaneLevel == 2 ? "InventurnyZoznamDM" : "InventurnyZoznamDKM";
                            callaza_i_sLocation = CALLAZA_p_SboForm.PaneLevel == 2 ? "InventurnyZoznamDM" : "InventurnyZoznamDKM";
                            callaza_a_htParametre.Add("@p_AktMes", "");
                            callaza_a_htParametre.Add("@p_AktRok", CALLAZA_p_Items["CALLAZA_EDAT"].CALLAZA_p_ValueConverted);
                            callaza_a_htParametre.Add("@p_PolozkaOS", CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_Value);
                            callaza_a_htParametre.Add("@p_KodProdukcie", CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_Value);
                            callaza_a_htParametre.Add("@p_OdpisovaSkupina", CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_Value);
                            callaza_a_htParametre.Add("@p_DruhMajetkuHN", "");
                            vString = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CORD11").ToString();
                            // Builds the sort string from CALLAZA_CORD11, or "-" when that combo
                            // is empty, followed by CALLAZA_CORD21. For example, "" and "1" give
                            // "-1", and "2" and "-" give "2-".
                            vString = (vString == "" ? "-" : vString) + CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CORD21").ToString();
                            callaza_a_htParametre.Add("@p_BezZostCenaVyradeneho", "");
                            callaza_a_htParametre.Add("_PodporaCK", CALLAZA_p_AddOn.CALLAZA_p_PodporaCK ? "Y" : "N");
                            break;
                        case 3:
                            callaza_i_sNameRpt = "InventurnyZoznamKM";
                            callaza_i_sLocation = "InventurnyZoznamKM";
                            callaza_a_htParametre.Add("@p_DatumOD", "");
                            callaza_a_htParametre.Add("@p_DatumDO", CALLAZA_p_Items["CALLAZA_EDAT"].CALLAZA_p_ValueConverted);
                            vString = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CORD11").ToString();
                            vString = (vString == "" ? "-" : vString) + CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CORD21").ToString();
                            break;
                    }
                    callaza_a_htParametre.Add("_ZobrazPolozky", CALLAZA_p_Items["CALLAZA_HPOL"].CALLAZA_p_Value);
                    callaza_a_htParametre.Add("@p_Stredisko", CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value);
                    callaza_a_htParametre.Add("@p_Projekt", CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value);
                    callaza_a_htParametre.Add("@p_Umiestnenie", CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_Value);
                    callaza_a_htParametre.Add("@p_ZodpOsoba", CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_Value);
                    // This key is always passed as "2", whichever pane is active.
                    callaza_a_htParametre.Add("@p_DruhMajetku", "2");
                    callaza_a_htParametre.Add("@p_Triedenie", vString);
                    callaza_a_htParametre.Add("@p_TriedaUcet", CALLAZA_p_Items["CALLAZA_ETU1"].CALLAZA_p_Value);
                    callaza_a_htParametre.Add("@p_Pobocka", CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    callaza_a_htParametre.Add("@p_DruhStrediska", CALLAZA_p_Items["CALLAZA_CDST"].CALLAZA_p_Value);
                    callaza_a_htParametre.Add("@p_Referencia1", CALLAZA_p_Items["CALLAZA_ERF1"].CALLAZA_p_Value);
                    callaza_a_htParametre.Add("@p_PrvaUrovenStrediska", CALLAZA_p_Items["CALLAZA_HHUS"].CALLAZA_p_Value);
                    callaza_a_htParametre.Add("@Jazyk", CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng);

                    // The table is stored in the shared field only after every key has been added.
                    // The STA thread then reads the fields when it runs, so this method returns
                    // before the report appears and the stored values must stay unchanged until
                    // then.
                    callaza_i_htParams = callaza_a_htParametre;
                    System.Threading.Thread callaza_t = new System.Threading.Thread(new ThreadStart(CALLAZA_m_ThreadTlac));
                    callaza_t.SetApartmentState(System.Threading.ApartmentState.STA);
                    callaza_t.Start();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception callaza_a_clsExp)
            {
                throw callaza_a_clsExp;
            }
        }

        /// <summary>
        /// Runs on its own STA thread, so an exception here cannot reach the caller of
        /// CALLAZA_m_TlacVDM; it is shown in a message box instead. It reads callaza_i_sNameRpt,
        /// callaza_i_sLocation, callaza_i_htParams and callaza_i_sTypVystupu from the form while
        /// running, so these fields are shared with the UI thread.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView callaza_l_frmReportView = new CALLAZA_ReportView(CALLAZA_p_AddOn);
                callaza_i_sNameRpt = callaza_i_sNameRpt + (CALLAZA_p_AddOn.CALLAZA_p_PodporaCK && CALLAZA_p_SboForm.PaneLevel != 1 && callaza_i_sTypVystupu == "" || CALLAZA_p_SboForm.PaneLevel == 3 ? "" : "_bezCK") + callaza_i_sTypVystupu;
                callaza_l_frmReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (Exception callaza_a_clsExp)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + callaza_a_clsExp.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Re-enables CALLAZA_EKST in both cases, then sets up the cost-centre lookup on OcrCode.
        /// With true it keeps rows where Active = "Y"; with false it keeps rows whose OcrCode is
        /// not empty. Any error is rethrown with the form and method name added to the message.
        /// </summary>
        private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
        {
            try
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);
                if (callaza_a_bActive)
                {
                    CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", SAPbouiCOM.BoConditionOperation.co_EQUAL, "Active", "Y");
                }
                else
                {
                    CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", SAPbouiCOM.BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
                }
            }
            catch (Exception callaza_a_clsExp)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + callaza_a_clsExp.Message);
            }
        }

        /// <summary>
        /// Each row of the pair table names a target edit field in column 0 and a source combo in
        /// column 1. Length / 2 is the row count, which here is 2 / 2 = 1. Targets are cleared
        /// first, so on failure CALLAZA_ETU1 stays empty and false is returned with a message.
        /// Duplicate source UIDs would make Hashtable.Add throw, which the catch block turns into
        /// an error message.
        /// </summary>
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {

            bool callaza_l_bProcessOk = false;
            callaza_a_sErrorMessage = "";

            string[,] callaza_a_arStr = new string[,] {
                {
                    "CALLAZA_ETU1", "CALLAZA_CTU"
                }
            };

            Hashtable callaza_a_htItems = new Hashtable();
            try
            {
                for (int i = 0; i < callaza_a_arStr.Length / 2; i++)
                {
                    CALLAZA_p_Items[callaza_a_arStr[i, 0]].CALLAZA_p_Value = "";
                    callaza_a_htItems.Add(callaza_a_arStr[i, 1], "");
                }

                // With a single pair the count here is 1, so the branch that returns true without
                // doing anything is not reached.
                if (callaza_a_htItems.Count > 0)
                {
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        string callaza_a_sSelectAcctCode = "";
                        string callaza_a_sSelect = "";
                        string unionString = "";
                        // The separator placeholder is replaced in the stored field itself, so
                        // after the first call the template no longer holds "callaza_ActSep" and
                        // later calls leave it as it is.
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);

                        for (int i = 0; i < callaza_a_arStr.Length / 2; i++)
                        {
                            if (callaza_a_htItems.ContainsKey(callaza_a_arStr[i, 1]))
                            {
                                string callaza_a_sItemValue = CALLAZA_p_Items[callaza_a_arStr[i, 1]].CALLAZA_p_Value;
                                // Puts the combo value into the query template with single quotes
                                // doubled. Replace with a null value removes the placeholder. The
                                // target UID is written into the query so each result row can be
                                // mapped back through its ItemUID column, and queries for further
                                // pairs are joined with " UNION ".
                                callaza_a_sSelect = unionString + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", callaza_a_sItemValue == null ? null : callaza_a_sItemValue.Replace("'", "''"));
                                callaza_a_sSelect = callaza_a_sSelect.Replace("callaza_ItemUIDOut", callaza_a_arStr[i, 0]);
                                callaza_a_sSelectAcctCode = callaza_a_sSelectAcctCode + callaza_a_sSelect;
                                unionString = " UNION ";
                            }
                        }

                        DataTable callaza_a_clsDataTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_a_sSelectAcctCode);
                        if (callaza_a_clsDataTable != null)
                        {
                            // Exactly one row per pair is needed. For the single pair, zero rows
                            // (no matching account) or two rows both produce the localized error.
                            // Otherwise AcctCode from the first row whose ItemUID matches is
                            // copied into the target.
                            if (callaza_a_clsDataTable.Rows.Count == callaza_a_htItems.Count)
                            {
                                for (int i = 0; i < callaza_a_arStr.Length / 2; i++)
                                {
                                    if (callaza_a_htItems.ContainsKey(callaza_a_arStr[i, 1]))
                                    {
                                        CALLAZA_p_Items[callaza_a_arStr[i, 0]].CALLAZA_p_Value = callaza_a_clsDataTable.Select("ItemUID='" + callaza_a_arStr[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }
                                callaza_l_bProcessOk = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                            }
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
                    else
                    {
                        // Without account segmentation, the combo value is copied straight into
                        // the target edit field with no lookup.
                        for (int i = 0; i < callaza_a_arStr.Length / 2; i++)
                        {
                            CALLAZA_p_Items[callaza_a_arStr[i, 0]].CALLAZA_p_Value = CALLAZA_p_Items[callaza_a_arStr[i, 1]].CALLAZA_p_Value;
                        }
                        callaza_l_bProcessOk = true;
                    }
                }
                else
                {
                    callaza_l_bProcessOk = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception is turned into a message naming the form and the method, and false
                // is returned, so the caller shows it instead of printing.
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov: " + ex.Message;
            }

            return callaza_l_bProcessOk;
        }
        #endregion
    }


}
