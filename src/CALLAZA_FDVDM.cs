/*
 * Collects filter values for a report and shows that report on a background thread. The
 * constructor loads four SQL statements; on load the form fills the location, responsible-person
 * and branch combo boxes, sets up the cost-centre and project pickers, and reads a default for
 * CALLAZA_HZCV from statement 1. Combo selections are copied into fields, and the start and end
 * periods are kept so that the start is never after the end. Button "5" checks mandatory fields,
 * builds a Hashtable of parameters and the report name, then starts an STA thread that passes them
 * to CALLAZA_ReportView. CALLAZA_m_Upravy clears the default sort order when CALLAZA_p_MenuUID was
 * set to one specific menu ID.
 */
using System;
using System.Collections;
using System.Threading;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using SAPbouiCOM;
using CALLAZA;
using CALLAZA.Base;


namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FDVDM : CALLAZA_Form
    {
        #region Private variables
        private CALLAZA_AddOn callaza_i_clsAddOn;
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Start and end period values from CALLAZA_CAPA and CALLAZA_CAPD; when both are equal the
        /// report gets one value, otherwise "start-end".
        /// </summary>
        private string callaza_i_sObdobieOd = "";
        private string callaza_i_sObdobieDo = "";
        /// <summary>
        /// Value of CALLAZA_CARA, set only by a combo selection; it stays empty if no selection is
        /// made.
        /// </summary>
        private string callaza_i_sAktualnyRok = "";
        private string callaza_i_sTypM = "";
        /// <summary>
        /// Sort order sent to the report. It starts as "1" until a value is picked in CALLAZA_CORD
        /// or CALLAZA_m_Upravy clears it.
        /// </summary>
        private string callaza_i_sOrder = "1";
        /// <summary>
        /// Written only through CALLAZA_p_MenuUID and read only in CALLAZA_m_Upravy.
        /// </summary>
        private string callaza_i_sMenuUID = "";
        /// <summary>
        /// Report name, location and parameters are reset and then filled by CALLAZA_m_TlacVDM, and
        /// read by the print thread, so they must be set before that thread starts.
        /// </summary>
        private string callaza_i_sNameRpt = "";
        private string callaza_i_sLocation = "";
        private Hashtable callaza_i_htParams = new Hashtable();
        /// <summary>
        /// UID of the edit field that the cost-centre picker targets, derived from the pressed
        /// button.
        /// </summary>
        private string callaza_i_sItemKST = string.Empty;
        /// <summary>
        /// Suffix added to the full report name: "" after CALLAZA_OTVT is pressed, "_E" after
        /// CALLAZA_OTVE.
        /// </summary>
        private string callaza_i_sTypVystupu = "";


        /// <summary>
        /// SQL dotaz pre atribút callaza_i_sSelectNastaveniaAddOnu - 1
        /// </summary>
        private string callaza_i_sSelectNastaveniaAddOnu = "";
        /// <summary>
        /// SQL dotaz pre atribút callaza_i_sSelectZoznamPobociek - 2
        /// </summary>
        private string callaza_i_sSelectZoznamPobociek = "";
        /// <summary>
        /// SQL dotaz pre atribút callaza_i_sSelectZoznamUmiestneni - 3
        /// </summary>
        private string callaza_i_sSelectZoznamUmiestneni = "";
        /// <summary>
        /// SQL dotaz pre atribút callaza_i_sSelectZoznamZodpOsob - 4
        /// </summary>
        private string callaza_i_sSelectZoznamZodpOsob = "";
        #endregion

        #region Public attributes

        /// <summary>
        /// Get AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Get CALLAZA_p_Bussiness
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // Goes through callaza_i_clsAddOn on every read, so it needs the constructor to have
            // stored the add-on.
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// Get Zredukovať výstup
        /// </summary>
        public string CALLAZA_p_ZredVyst
        {
            // Reads the check box directly; "Y" selects the reduced report and hides the
            // output-type choice.
            get { return CALLAZA_p_Items["CALLAZA_HZRV"].CALLAZA_p_Value; }
        }

        /// <summary>
        /// Set MenuUID
        /// </summary>
        public string CALLAZA_p_MenuUID
        {
            // Write-only; the value is used only to compare against one menu ID in
            // CALLAZA_m_Upravy.
            set { callaza_i_sMenuUID = value; }
        }

        /// <summary>
        /// Get ItemKST
        /// </summary>
        public string CALLAZA_p_ItemKST
        {
            get { return this.callaza_i_sItemKST; }
        }
        #endregion

        #region Public methods
   
         /// <summary>
        /// Constructor
        /// </summary>
        public CALLAZA_FDVDM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must come before the statements are loaded, since CALLAZA_p_Bussiness reaches the
            // business object through this field.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;

            #region Načitaj selecty
            // Statement 1 reads the add-on settings used for CALLAZA_HZCV; statement 2 lists the
            // branches.
            this.callaza_i_sSelectNastaveniaAddOnu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            // Statements 3 and 4 list the locations and the responsible persons for their combo boxes.
            this.callaza_i_sSelectZoznamUmiestneni = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            this.callaza_i_sSelectZoznamZodpOsob = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            #endregion
        }

        #endregion

        #region CALLAZA metody

        /// <summary>
        /// CALLAZA_m_LoadForm
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA_DataSupply f_DataSupply = null;

            try
            {
                // This text becomes the description of every empty entry added to the combo boxes
                // below.
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

                #region Záznam strediska podľa usemdelem
                // Same mapping as the edit form: "N" and "Y" list only active codes, only "Y"
                // keeps the picker button enabled, and any other value lists all non-empty codes.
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
                #endregion

                #region Dlznikova umiestnenie, pridaj prazdny riadok
                // Fills the location combo from statement 3, then adds an entry with an empty
                // value so the filter can be left blank.
                this.CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectZoznamUmiestneni, false);
                ((ValidValues)((ComboBox)CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_SboComboBox).ValidValues).Add("", this.callaza_i_sErrMsg);
                #endregion

                #region Dlznikova zodpovedna osoba, pridaj prazdny riadok
                // Same pattern for responsible persons from statement 4, again with an empty entry
                // appended.
                this.CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectZoznamZodpOsob, false);
                ((ValidValues)((ComboBox)CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_SboComboBox).ValidValues).Add("", this.callaza_i_sErrMsg);
                #endregion

                #region Cleneniedrm, pridaj prazdny riadok
                ((ValidValues)((ComboBox)CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_SboComboBox).ValidValues).Add("", this.callaza_i_sErrMsg);
                #endregion

                #region Default - polozky = Y
                // Items are shown by default; the value is sent as _ZobrazPolozky.
                CALLAZA_p_Items["CALLAZA_HPOL"].CALLAZA_p_Value = "Y";
                #endregion

                // The project picker lists every project whose PrjCode is not empty.
                base.CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");

                #region Zisti, a vypln nastavenia z pridaneho addonu
                // Only the first row is read, and the result must contain a column named
                // CALLAZA_HZCV.
                f_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectNastaveniaAddOnu);
                
                //Bez zost.ceny vyradeného majetku
                CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_ValueConverted = f_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HZCV"].CALLAZA_p_Value;
                #endregion

                // The branch label and combo are shown and filled only when branches are enabled;
                // otherwise both are hidden.
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    #region Pobočka
                    CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;

                    this.CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectZoznamPobociek, false);
                    #endregion
                }
                else
                {
                    CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
                }

                #region Pridaj prazdny riadok
                ((ValidValues)((ComboBox)CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).ValidValues).Add("-1", this.callaza_i_sErrMsg);
                ((ComboBox)CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).Select("-1", BoSearchKey.psk_ByValue);
                #endregion
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (f_DataSupply != null)
                {
                    f_DataSupply.Dispose();
                }
            }
        }

        /// <summary>
        /// FormLoad Event
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// COMBO_SELECT_BeforeActionFALSE Event
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent )
        {
            switch(pVal.ItemUID)
            {
                case "CALLAZA_CAPA":
                    // Example: choosing start 5 while the end is 3 moves the end to 5; both values
                    // are compared through CALLAZA_m_ParseInt.
                    this.callaza_i_sObdobieOd = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CAPA").ToString();
                    if (this.CALLAZA_m_ParseInt(this.callaza_i_sObdobieOd) > this.CALLAZA_m_ParseInt(CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CAPD").ToString()))
                    {
                        ((ComboBox)CALLAZA_p_Items["CALLAZA_CAPD"].CALLAZA_p_SboComboBox).Select(this.callaza_i_sObdobieOd, BoSearchKey.psk_ByValue);
                    }
                break;

                case "CALLAZA_CAPD":
                    this.callaza_i_sObdobieDo = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CAPD").ToString();
                    // Mirror case: choosing end 2 while the start is 6 moves the start to 2.
                    if (this.CALLAZA_m_ParseInt(CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CAPA").ToString()) > this.CALLAZA_m_ParseInt(this.callaza_i_sObdobieDo))
                    {
                        ((ComboBox)CALLAZA_p_Items["CALLAZA_CAPA"].CALLAZA_p_SboComboBox).Select(this.callaza_i_sObdobieDo, BoSearchKey.psk_ByValue);
                    }
                break;

                case "CALLAZA_CARA":
                    this.callaza_i_sAktualnyRok = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CARA").ToString();
                break;

                case "CALLAZA_CVM":
                    this.callaza_i_sTypM = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CVM").ToString();
                break;

                case "CALLAZA_CORD":
                    // Replaces the initial "1" with the chosen order.
                    this.callaza_i_sOrder = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CORD").ToString();
                break;
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE( ref pVal, out BubbleEvent );
        }

        /// <summary>
        /// ITEM_PRESSED_BeforeActionTRUE Event
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE( ref ItemEvent pVal, out bool BubbleEvent )
        {
            switch(pVal.ItemUID)
            {
                // Button "5" starts printing; the base handler still runs after it.
                case "5": //tlačidlo OK
                    //VYTLACENIE REPORTU
                    this.CALLAZA_m_TlacVDM();
                    break;

                case "CALLAZA_BPOS":
                    //Vytvorenie formulara/CFL
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMOS", this);

                    break;

                case "CALLAZA_BKST":
                    // "CALLAZA_BKST" becomes "CALLAZA_EKST", the field the picker should fill.
                    callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");

                    //Vytvorenie formulara/CFL
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);

                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE( ref pVal, out BubbleEvent );
        }

        /// <summary>
        /// CHOOSE_FROM_LIST_BeforeActionFALSE Event
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent )
        {
            IChooseFromListEvent oCFLEvento = ( (IChooseFromListEvent)( pVal ) );
            string sCFL_ID = oCFLEvento.ChooseFromListUID;
            DataTable oDataTable = oCFLEvento.SelectedObjects;

            try
            {
                switch (sCFL_ID)
                {
                    case "CALLAZA_EKST":
                        // A null table means nothing was chosen, and the field is left unchanged.
                        if (oDataTable != null)
                        {
                            try
                            {
                                // Takes the first selected row's OcrCode; unlike the edit form,
                                // nothing is split into numbered fields and the form mode is not
                                // changed.
                                CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = oDataTable.GetValue("OcrCode", 0).ToString();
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
                                // Here the list ID is the same as the field UID, so it is used as
                                // the item key.
                                CALLAZA_p_Items[sCFL_ID].CALLAZA_p_Value = oDataTable.GetValue("PrjCode", 0).ToString();

                                #region Aktualizuj ak je uz zobraz. vyledok
                                // A form in OK mode is switched to update mode after a project is
                                // picked.
                                if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                                {
                                    CALLAZA_m_ModeUpdate();
                                }
                                #endregion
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

            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE( ref pVal, out BubbleEvent );
        }

        /// <summary>
        /// ITEM_PRESSED_BeforeActionFALSE Event
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent )
        {
            switch (pVal.ItemUID)
            {
                // The two output-type buttons set the report-name suffix, and the value holds
                // until the other button is pressed.
                case "CALLAZA_OTVT":
                    callaza_i_sTypVystupu = "";
                    break;

                case "CALLAZA_OTVE":
                    callaza_i_sTypVystupu = "_E";
                    break;

                case "CALLAZA_HZRV":
                    bool b_zobraz = true;
                    // Visibility follows the check box value after the press: "Y" hides the
                    // output-type label and buttons.
                    if (this.CALLAZA_p_ZredVyst == "Y")
                    {
                        b_zobraz = false;
                    }
                    #region Viditeľnosť typu výstupu
                    CALLAZA_p_Items["CALLAZA_LTVN"].CALLAZA_p_SboItem.Visible = b_zobraz;
                    CALLAZA_p_Items["CALLAZA_OTVT"].CALLAZA_p_SboItem.Visible = b_zobraz;
                    CALLAZA_p_Items["CALLAZA_OTVE"].CALLAZA_p_SboItem.Visible = b_zobraz;
                    #endregion
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region CALLAZA metody
        
        /// <summary>
        /// Tlacenie vykazu DM
        /// </summary>
        private void CALLAZA_m_TlacVDM()
        {
            try
            {
                // Clears the previous run's report name, location and parameters first, so a
                // failed check leaves none of them behind.
                this.callaza_i_sNameRpt = "";
                this.callaza_i_sLocation = "";
                this.callaza_i_htParams = new Hashtable();

                // The form is switched to update mode before the mandatory check.
                CALLAZA_m_ModeUpdate();
                // On failure the check fills callaza_i_sErrMsg, and that message is shown in the
                // else branch.
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_i_sErrMsg))
                {
                    Hashtable f_htParams = new Hashtable();

                    #region Nastavenie parametrov funkcie
                   
                    // Example: periods 1 and 3 give "1-3"; periods 4 and 4 give "4".
                    if (this.callaza_i_sObdobieOd != this.callaza_i_sObdobieDo)
                    {
                        f_htParams.Add("@p_AktMes", this.callaza_i_sObdobieOd + "-" + this.callaza_i_sObdobieDo);
                    }
                    else
                    {
                        f_htParams.Add("@p_AktMes", this.callaza_i_sObdobieOd);
                    }
                    f_htParams.Add("@p_AktRok", this.callaza_i_sAktualnyRok);
                    f_htParams.Add("@p_Stredisko", CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value);
                    f_htParams.Add("@p_Projekt", CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value);
                    f_htParams.Add("@p_Umiestnenie", CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_Value);
                    f_htParams.Add("@p_ZodpOsoba", CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_Value);
                    f_htParams.Add("@p_PolozkaOS", CALLAZA_p_Items["CALLAZA_EPOS"].CALLAZA_p_Value);
                    f_htParams.Add("@p_KodProdukcie", CALLAZA_p_Items["CALLAZA_EKPOS"].CALLAZA_p_Value);
                    f_htParams.Add("@p_DruhMajetku", this.callaza_i_sTypM);
                    // These filters, like @p_DruhStrediska and @p_PrvaUrovenStrediska, are always
                    // sent as empty strings.
                    f_htParams.Add("@p_TriedaUcet", "");
                    f_htParams.Add("@p_OdpisovaSkupina", "");
                    f_htParams.Add("@p_DruhMajetkuHN", CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_Value);
                    f_htParams.Add("@p_Triedenie", this.callaza_i_sOrder);
                    f_htParams.Add("@p_BezZostCenaVyradeneho", CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_Value);
                    f_htParams.Add("@p_Pobocka", CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                    f_htParams.Add("@p_Referencia1", CALLAZA_p_Items["CALLAZA_ERF1"].CALLAZA_p_Value);
                    f_htParams.Add("@p_DruhStrediska", "");
                    f_htParams.Add("@p_PrvaUrovenStrediska", "");
                    f_htParams.Add("_ZobrazPolozky", CALLAZA_p_Items["CALLAZA_HPOL"].CALLAZA_p_Value);
                    // Passes the language currently set for messages.
                    f_htParams.Add("@Jazyk", CALLAZA.Base.CALLAZA_Lang.CALLAZA_p_MessagesLng);

                    // The reduced report ignores the output-type suffix; the full report is
                    // VykazDM_Nove or VykazDM_Nove_E, and both use the same location.
                    if(this.CALLAZA_p_ZredVyst == "Y")
                    {
                        this.callaza_i_sNameRpt = "VykazDMreduk_Nove";
                        this.callaza_i_sLocation = "VykazDMreduk_Nove";
                    }
                    else
                    {
                        this.callaza_i_sNameRpt = "VykazDM_Nove" + callaza_i_sTypVystupu;
                        this.callaza_i_sLocation = "VykazDM_Nove";
                    }

             
                    // Stored in the field just before the thread starts, because the thread reads
                    // it from there.
                    this.callaza_i_htParams = f_htParams;
                    #endregion

                    #region Spustenie threadu a tlac na export
                    // The report runs on a new thread, so this handler returns without waiting for
                    // it.
                    Thread f_tdTlac = new Thread(this.CALLAZA_m_ThreadTlac);
                    // The apartment state has to be set before Start, because .NET does not allow
                    // changing it on a thread that is already running.
                    f_tdTlac.SetApartmentState(ApartmentState.STA);
                    f_tdTlac.Start();
                    #endregion

                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Na tlac threadom
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                // Runs on the print thread, so errors are caught and shown here; the button
                // handler has already returned.
                CALLAZA_ReportView f_rpReportView = new CALLAZA_ReportView(this.CALLAZA_p_AddOn);

                f_rpReportView.CALLAZA_m_ShowReport(this.callaza_i_sNameRpt, this.callaza_i_sLocation, this.callaza_i_htParams);
            }
            catch (System.Exception ex)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Manipulacia so strediskom podla max. poctu dovolenych vkladov na jeden riadok
        /// </summary>
        /// <param name="callaza_a_bActive">Povoli / zakaze zadavanie</param>
        private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
        {
            try
            {
                // The field stays enabled in both branches; only the filter changes, exactly as in
                // the edit form.
                CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);

                if (callaza_a_bActive)
                {
                    // Lists only rows whose Active column equals "Y".
                    base.CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_EQUAL, "Active", "Y");
                }
                else
                {
                    // Lists every row whose OcrCode is not empty.
                    base.CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + ex.Message);
            }
        }

        /// <summary>
        /// Upravy
        /// </summary>
        public void CALLAZA_m_Upravy()
        {
            // Opening from this menu entry clears the sort order, so the report receives an empty
            // @p_Triedenie unless a value is then picked in CALLAZA_CORD.
            if(this.callaza_i_sMenuUID == "CALLAZA_MJ_TlacVykazDM_nove")
            {
                // Any other menu ID, including an empty one, keeps the current order.
                this.callaza_i_sOrder = "";
            }
        }
        #endregion
    }
}
