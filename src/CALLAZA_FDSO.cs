/*
 * Runs a fixed-asset depreciation form. The user picks the current and booked periods, a
 * processing interval, an asset kind and, optionally, a set of individual cards, then opens either
 * a preview form or a tax-closing form. The constructor loads ten SQL templates once, and each is
 * later turned into a query by replacing text markers with form values. Event handlers keep
 * private fields in step with the form's items. The public read-only properties expose that state
 * to child forms, which receive this form as their parent. Before either child form opens, check
 * queries run and each non-empty result is shown in a message box without stopping the flow.
 */
using System;
using System.Linq;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Each overridden event hook handles the item IDs it knows and then passes the event to the
    /// base implementation, which sets BubbleEvent.
    /// </summary>
    public class CALLAZA_FDSO : CALLAZA_Form
    {
        #region variables

        /// <summary>
        /// Wrapper for the card matrix CALLAZA_MKM. It is assigned in CALLAZA_m_LoadForm, so
        /// handlers that use it rely on the load having run first.
        /// </summary>
        private CALLAZA_Matrix callaza_i_clsMatrix;
        /// <summary>
        /// True while the selection radio CALLAZA_OV2 is chosen. It decides whether the preview is
        /// limited to checked cards, and the tax closing is refused while it is set.
        /// </summary>
        private bool callaza_i_bVybraneKarty;
        /// <summary>
        /// Raised by one each time a preview is opened. It starts at 0, so the first preview sees
        /// 1.
        /// </summary>
        private int callaza_i_iFormNumber;
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Shared buffer for the last check message; each check overwrites it before showing it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Fiscal year bounds kept as the raw text of CALLAZA_EOD and CALLAZA_EDO, taken on
        /// validation; nothing here parses or range-checks them.
        /// </summary>
        private string callaza_i_sFiskalOd = "";
        private string callaza_i_sFiskalDo = "";
        private string callaza_i_sAktualnyMesiac = "";
        private string callaza_i_sAktualnyRok = "";
        private string callaza_i_sPredpisanyMesiac = "";
        private string callaza_i_sPredpisanyRok = "";
        /// <summary>
        /// Holds the key of the CALLAZA_CM combo. Only "1" and "2" are acted on, both by the enable
        /// logic and by the query marker switch.
        /// </summary>
        private string callaza_i_sIntervalSpracovania = "";
        /// <summary>
        /// Value the next header click writes into every Col1 cell. It starts as "x", so the first
        /// header click checks all rows.
        /// </summary>
        private string callaza_i_sZnakStlpecX = "x";
        /// <summary>
        /// Comma-separated Col2 values of the checked rows, rebuilt by CALLAZA_m_VyberKariet on
        /// each preview; it is empty when selection mode is off.
        /// </summary>
        private string callaza_i_sVybraneKarty = "";
        /// <summary>
        /// Asset kind that replaces the callaza_majetok marker. It is 'D' by default, and the
        /// CALLAZA_ODM and CALLAZA_OPM radios switch it between 'D' and 'P'.
        /// </summary>
        private char callaza_i_cDruhMajetku = 'D';
        /// <summary>
        /// Filled by reference from the business layer at the end of form load.
        /// </summary>
        private string callaza_i_sCasovaZnacka = "";
        /// <summary>
        /// Query templates are never run as stored; each use works on a copy whose markers have
        /// been replaced.
        /// </summary>
        private string callaza_i_sSelectNastavenieOdpisov = "";
        private string callaza_i_sSelectAktualneObdobiePreSpracovanieOdpisov = "";
        private string callaza_i_sSelectKartyNezauctovaneZaradenie = "";
        private string callaza_i_sSelectKartyNeexistujucaTriedUcet = "";
        private string callaza_i_sSelectKartyNeexistujuceUcty = "";
        private string callaza_i_sSelectKartyNezauctovane = "";
        private string callaza_i_sSelectKartyNezauctovanePohyby = "";
        //Danove odpisy
        private string callaza_i_sSelectKartyNezauctovaneZaradenieDanoveOdpisy = "";
        private string callaza_i_sSelectKartyNezauctovanePohybyDanoveOdpisy = "";
        private string callaza_i_sSelectKartyNezauctovaneUODanoveOdpisy = "";

        #endregion

        /// <summary>
        /// Loads the ten templates by index from the file named by CALLAZA_p_SqlSourceFileName. The
        /// index each field is loaded from decides which query each later check runs.
        /// </summary>
        public CALLAZA_FDSO(CALLAZA_AddOn callaza_a_clsAddOn,string callaza_a_sFormName, object callaza_a_ParentObject):
            base(callaza_a_clsAddOn,callaza_a_sFormName,callaza_a_ParentObject)
        {
            // Must be assigned before the template loads below, because CALLAZA_p_Bussiness
            // reaches the business layer through this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sSelectNastavenieOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectAktualneObdobiePreSpracovanieOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectKartyNezauctovaneZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectKartyNeexistujucaTriedUcet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectKartyNeexistujuceUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectKartyNezauctovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectKartyNezauctovanePohyby = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sSelectKartyNezauctovaneZaradenieDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sSelectKartyNezauctovanePohybyDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
            callaza_i_sSelectKartyNezauctovaneUODanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
        }

        /// <summary>
        /// The add-on passed to the constructor.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Resolved through the add-on on every access rather than kept in a field.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// The period getters return the cached values, which reflect the last combo selection or
        /// the last CALLAZA_m_RefreshForm, whichever came later.
        /// </summary>
        public string CALLAZA_p_AktualnyMesiac
        {
            get { return this.callaza_i_sAktualnyMesiac; }
        }

        public string CALLAZA_p_AktualnyRok
        {
            get { return this.callaza_i_sAktualnyRok; }
        }

        public string CALLAZA_p_PredpisanyMesiac
        {
            get { return this.callaza_i_sPredpisanyMesiac; }
        }

        public string CALLAZA_p_PredpisanyRok
        {
            get { return this.callaza_i_sPredpisanyRok; }
        }

        /// <summary>
        /// The fiscal bounds stay empty until the user validates the matching edit fields.
        /// </summary>
        public string CALLAZA_p_FiskalnyRokOd
        {
            get { return this.callaza_i_sFiskalOd; }
        }

        public string CALLAZA_p_FiskalnyRokDo
        {
            get { return this.callaza_i_sFiskalDo; }
        }

        public string CALLAZA_p_IntervalSpracovania
        {
            get { return this.callaza_i_sIntervalSpracovania; }
        }

        public string CALLAZA_p_VybraneKarty
        {
            get { return this.callaza_i_sVybraneKarty; }
        }

        /// <summary>
        /// 'D' or 'P', as set by the asset-kind radios.
        /// </summary>
        public char CALLAZA_p_DruhMajetku
        {
            get { return this.callaza_i_cDruhMajetku; }
        }

        public string CALLAZA_p_CasovaZnacka
        {
            get { return this.callaza_i_sCasovaZnacka; }
        }

        /// <summary>
        /// Number of the latest preview; see CALLAZA_m_NahladOdpisov.
        /// </summary>
        public int CALLAZA_p_FormNumber
        {
            get { return this.callaza_i_iFormNumber; }
        }

        #region FormEvents
        /// <summary>
        /// The form's own setup runs before the base load handling.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();       
        }

        /// <summary>
        /// The preview and tax-closing buttons are handled in the before-action phase, so the child
        /// form is opened before the press reaches the base handler.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BV":
                    CALLAZA_m_NahladOdpisov();
                    break;
                case "CALLAZA_BUDO": //Uzavretie danovych odpisov
                    CALLAZA_m_HandleUzavretieDanovychOdpisov();
                    break;
                default:
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out  BubbleEvent);
        }

        /// <summary>
        /// Radio and button presses here are handled after the form has applied the action.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_OV1":         //Radio button nevyberat
                    callaza_i_bVybraneKarty = false;
                    // Selection mode is mirrored by the pane level: 1 without card selection, 2
                    // with it.
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    break;
                case "CALLAZA_OV2":         //Radio button vyberat
                    callaza_i_bVybraneKarty = true;
                    CALLAZA_p_SboForm.PaneLevel = 2;
                    // The matrix is filled only on the first switch into selection mode, so later
                    // switches keep the checks the user made.
                    if (callaza_i_clsMatrix.CALLAZA_m_RowsCount() == 0)
                    {
                        CALLAZA_m_NacitajKarty();
                    }
                    break;
                case "CALLAZA_BIC":         //Button oznac kartu
                    CALLAZA_m_OznacenieKarty();
                    break;
                // Changing the asset kind refreshes the period values for that kind. It then
                // reloads the card list, or empties it when cards are not being selected, so the
                // matrix does not keep cards of the previous kind.
                case "CALLAZA_ODM":         //Button radio Odpisovat danovy majetok
                    callaza_i_cDruhMajetku = 'D';
                    CALLAZA_m_RefreshForm();
                    if (callaza_i_bVybraneKarty)
                    {
                        CALLAZA_m_NacitajKarty();
                    }
                    else
                    {
                        // Guards against a press that arrives while the matrix field is still
                        // unassigned.
                        if (callaza_i_clsMatrix != null)
                        {
                            callaza_i_clsMatrix.CALLAZA_m_Clear();
                        }
                    }
                    break;
                case "CALLAZA_OPM":         //Button radio odovzdany majetok
                    callaza_i_cDruhMajetku = 'P';
                    CALLAZA_m_RefreshForm();
                    if (callaza_i_bVybraneKarty)
                    {
                        CALLAZA_m_NacitajKarty();
                    }
                    else
                    {
                        if (callaza_i_clsMatrix != null)
                        {
                            callaza_i_clsMatrix.CALLAZA_m_Clear();
                        }
                    }
                    break;
                default:
                    break;
            }
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Fiscal year values are cached when the edit fields are validated, not while
                // typing.
                case "CALLAZA_EOD":  //Fiskalny rok od
                    callaza_i_sFiskalOd = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EOD").ToString();
                    break;
                case "CALLAZA_EDO":  //Fiskalny rok do
                    callaza_i_sFiskalDo = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDO").ToString();
                    break;
                default:
                    break;
            }
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Keeps the cached period and interval fields in step with combo choices made by
                // the user.
                case "CALLAZA_CAPA":  //Aktualne obdobie
                    callaza_i_sAktualnyMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CAPA").ToString();
                    break;
                case "CALLAZA_CARA":  //Aktualne obdobie
                    callaza_i_sAktualnyRok = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CARA").ToString();
                    break;
                case "CALLAZA_CAOM":  //Obdobie, ktore sa predpisuje
                    callaza_i_sPredpisanyMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CAOM").ToString();
                    break;
                case "CALLAZA_CAOR":  //Obdobie, ktore sa predpisuje
                    callaza_i_sPredpisanyRok = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CAOR").ToString();
                    break;
                case "CALLAZA_CM":  //Interval spracovania  
                    callaza_i_sIntervalSpracovania = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CM").ToString();
                    // Interval "2" disables the current month and year combos, and "1" enables
                    // them again; any other key leaves them as they were.
                    if (callaza_i_sIntervalSpracovania == "2")
                    {
                        CALLAZA_m_SwitchItemEnable("CALLAZA_CAPA", false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_CARA", false);
                    }
                    else if (callaza_i_sIntervalSpracovania == "1")
                    {
                        CALLAZA_m_SwitchItemEnable("CALLAZA_CAPA", true);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_CARA", true);
                    }
                    break;
            }
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Row 0 is the column header. A click on a Col1 data cell toggles that row between
                // "x" and empty, and a header click checks or clears all rows.
                case "CALLAZA_MKM":  //Maticovy klik
                    if (pVal.ColUID == "Col1" & pVal.Row > 0)
                    {
                        // A single-cell click resets the header toggle to empty, so the next
                        // header click clears every row instead of checking them.
                        callaza_i_sZnakStlpecX = "";
                        if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", pVal.Row) != "x")
                            callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row,"x");
                        else
                            callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "");
                    }
                    else if ((pVal.ColUID == "Col1" & pVal.Row == 0))
                    {
                        CALLAZA_m_OznacenieVsetkychKariet();
                    }
                    break;
                default:
                    break;
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region Logic

        /// <summary>
        /// Runs in a fixed order: toolbar off, item values loaded, first interval chosen, matrix
        /// bound, permission-based hiding, then the timestamp. Any exception is passed on to the
        /// caller.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar icon flags are set to false.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                // Loads settings and period values for the default asset kind 'D' before any combo
                // is touched.
                CALLAZA_m_RefreshForm();
                // Selects the first interval entry by index; the combo-select handler then sets
                // callaza_i_sIntervalSpracovania.
                CALLAZA_p_Items["CALLAZA_CM"].CALLAZA_p_SboComboBox.Select(0, BoSearchKey.psk_Index);
                // Looked up once by item ID and reused by every card handler.
                callaza_i_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MKM"];
                //Skry radio button Nab. odpisov MAJ a Odovzdat. majetok 
                if (CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ",false,false) == false)
                {
                    // Without the module permission the asset-kind label and both radios are
                    // hidden, so the kind stays at its default 'D'.
                    CALLAZA_p_Items["CALLAZA_LM"].CALLAZA_p_SboItem.Visible = false;    //Label
                    CALLAZA_p_Items["CALLAZA_ODM"].CALLAZA_p_SboItem.Visible = false;   //Radio
                    CALLAZA_p_Items["CALLAZA_OPM"].CALLAZA_p_SboItem.Visible = false;   //Radio
                }
                //Nastav casovu znacku ukladanie a spracovanie datumu odpisu branch date/number
                CALLAZA_p_Bussiness.CALLAZA_m_ZistiCasovuZnacku(ref callaza_i_sCasovaZnacka);
            }
            catch (Exception e)
            {
                // Rethrows to the caller; nothing is shown to the user here.
                throw e;
            }
        }

        private void CALLAZA_m_SetMandatoryItems()
        {
        }

        /// <summary>
        /// Switches to update mode, checks mandatory items, builds the card list, and requires at
        /// least one checked card when selection mode is on. It then runs the data checks and opens
        /// CALLAZA_FZSO with this form as parent.
        /// </summary>
        private void CALLAZA_m_NahladOdpisov()
        {
            CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
            string callaza_l_sErrMsg = "";
            // Returns the collected message by reference; the else branch shows it.
            if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_l_sErrMsg))
            {
                // False only when collecting the checked cards threw, and that error has already
                // been shown inside.
                if (CALLAZA_m_VyberKariet())
                {
                    // With selection mode on and no checked rows, the list is empty and a message
                    // appears instead of a preview. With selection mode off, the condition is
                    // always true.
                    if ((callaza_i_bVybraneKarty == false) || (callaza_i_bVybraneKarty == true && callaza_i_sVybraneKarty != ""))
                    {
                        //nezauctovane karty
                        CALLAZA_m_TestUdajov();
                        // The counter goes up before each preview form is created. The child form
                        // can read it through CALLAZA_p_FormNumber, so every preview gets a new
                        // number.
                        callaza_i_iFormNumber = callaza_i_iFormNumber + 1;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSO", this, true);
                    }
                    else
                        CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_NahladOdpisov_01"), 1, "", "", "");
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrMsg, 1, "", "", "");
            }
        }


        //Uzavretie danovych odpisov
        private void CALLAZA_m_HandleUzavretieDanovychOdpisov()
        {
            // The closing is refused in selection mode. Unlike the preview, no mandatory-item test
            // or card list is built before the tax checks run and CALLAZA_FZDO opens.
            if (callaza_i_bVybraneKarty == true)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieDanovychOdpisov_01"), 1, "", "", "");
            }
            else
            {
                CALLAZA_m_TestUdajovDanove();
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDO", this);
            }
        }

        /// <summary>
        /// Fills items in two passes: the settings query first, then the period query for the
        /// current asset kind. A value set by both passes ends up with the second one.
        /// </summary>
        public void CALLAZA_m_RefreshForm()
        {
            CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_i_sSelectNastavenieOdpisov);
            // The period query depends on the asset kind, so this must run after any change of
            // callaza_i_cDruhMajetku, as the radio handlers do.
            string callaza_l_sSQLQuery = callaza_i_sSelectAktualneObdobiePreSpracovanieOdpisov.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
            CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sSQLQuery);
            // After the record fill, the current and booked month and year are re-read from the
            // items. The combo-select handler does not run for values set by code, so the cached
            // fields would otherwise be stale.
            callaza_i_sAktualnyMesiac = CALLAZA_p_Items["CALLAZA_CAPA"].CALLAZA_p_Value;
            callaza_i_sAktualnyRok = CALLAZA_p_Items["CALLAZA_CARA"].CALLAZA_p_Value;
            callaza_i_sPredpisanyMesiac = CALLAZA_p_Items["CALLAZA_CAOM"].CALLAZA_p_Value;
            callaza_i_sPredpisanyRok = CALLAZA_p_Items["CALLAZA_CAOR"].CALLAZA_p_Value;
        }

        /// <summary>
        /// Runs four checks for the current month, year and asset kind, each showing a message that
        /// lists the first-column values of the returned rows. The results only inform: nothing is
        /// returned, and the preview opens afterwards either way.
        /// </summary>
        private void CALLAZA_m_TestUdajov()
        {
            CALLAZA. Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            try
            {
                // Each query template carries text markers such as callaza_rok, callaza_mesiac and
                // callaza_majetok that are replaced by plain string substitution. A marker missing
                // from the template is silently ignored.
                string callaza_l_sSQLQuery = callaza_i_sSelectKartyNezauctovaneZaradenie.Replace("callaza_rok", CALLAZA_p_Items["CALLAZA_CARA"].CALLAZA_p_ValueConverted);
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_mesiac", CALLAZA_p_Items["CALLAZA_CAPA"].CALLAZA_p_ValueConverted);
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSQLQuery);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sNeexistujuceUcty = string.Empty;
                    // For rows A and B the loop builds ", A, B", and TrimStart(',') then removes
                    // only the leading comma, giving " A, B".
                    foreach (CALLAZA_Row callaza_l_clsRow in callaza_l_clsDataSupply.CALLAZA_p_Rows)
                    {
                        callaza_l_sNeexistujuceUcty = callaza_l_sNeexistujuceUcty + ", " + callaza_l_clsRow.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    callaza_l_sNeexistujuceUcty = callaza_l_sNeexistujuceUcty.TrimStart(',');
                    // The text is looked up by key, and its %par1% placeholder is replaced by the
                    // joined list.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sNeexistujuceUcty);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                callaza_l_sSQLQuery = callaza_i_sSelectKartyNezauctovanePohyby.Replace("callaza_rok", CALLAZA_p_Items["CALLAZA_CARA"].CALLAZA_p_ValueConverted);
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_mesiac", CALLAZA_p_Items["CALLAZA_CAPA"].CALLAZA_p_ValueConverted);
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                // The booking date marker gets the last day of the current month as yyyyMMdd text.
                // For example, month "2" and year "2024" give "20240229".
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_DatumUctovania", CALLAZA_m_NastavDatumUctovaniaMesacny(CALLAZA_p_Items["CALLAZA_CAPA"].CALLAZA_p_Value, CALLAZA_p_Items["CALLAZA_CARA"].CALLAZA_p_Value));

                // "--" starts an SQL line comment, so a marker at the head of a line switches that
                // line off. Interval "1" keeps the month lines and comments out the year lines,
                // and "2" does the reverse; any other value leaves both markers in the text.
                switch (callaza_i_sIntervalSpracovania)
                {
                    case "1":
                        callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_IntervalMesiac", "");
                        callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_IntervalRok", "--");
                        break;
                    case "2":
                        callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_IntervalMesiac", "--");
                        callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_IntervalRok", "");
                        break;
                }

                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSQLQuery);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sKartyBezPohybov = string.Empty;
                    foreach (CALLAZA_Row callaza_l_clsRow in callaza_l_clsDataSupply.CALLAZA_p_Rows)
                    {
                        callaza_l_sKartyBezPohybov = callaza_l_sKartyBezPohybov + ", " + callaza_l_clsRow.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    callaza_l_sKartyBezPohybov = callaza_l_sKartyBezPohybov.TrimStart(',');
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_04");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sKartyBezPohybov);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
                
                // This third check is reported with message key _02; the keys in run order are
                // _01, _04, _02, _03.
                callaza_l_sSQLQuery = callaza_i_sSelectKartyNeexistujucaTriedUcet.Replace("callaza_rok", CALLAZA_p_Items["CALLAZA_CARA"].CALLAZA_p_ValueConverted);
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_mesiac", CALLAZA_p_Items["CALLAZA_CAPA"].CALLAZA_p_ValueConverted);
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSQLQuery);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sNeexistujucaTriedUcet = string.Empty;
                    foreach (CALLAZA_Row callaza_l_clsRow in callaza_l_clsDataSupply.CALLAZA_p_Rows)
                    {
                        callaza_l_sNeexistujucaTriedUcet = callaza_l_sNeexistujucaTriedUcet + ", " + callaza_l_clsRow.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    callaza_l_sNeexistujucaTriedUcet = callaza_l_sNeexistujucaTriedUcet.TrimStart(',');
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_02");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sNeexistujucaTriedUcet);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                // Fourth check, reported with message key _03.
                callaza_l_sSQLQuery = callaza_i_sSelectKartyNeexistujuceUcty.Replace("callaza_rok", CALLAZA_p_Items["CALLAZA_CARA"].CALLAZA_p_ValueConverted);
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_mesiac", CALLAZA_p_Items["CALLAZA_CAPA"].CALLAZA_p_ValueConverted);
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSQLQuery);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sNeexistujuceUcty = string.Empty;
                    foreach (CALLAZA_Row callaza_l_clsRow in callaza_l_clsDataSupply.CALLAZA_p_Rows)
                    {
                        callaza_l_sNeexistujuceUcty = callaza_l_sNeexistujuceUcty + ", " + callaza_l_clsRow.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    callaza_l_sNeexistujuceUcty = callaza_l_sNeexistujuceUcty.TrimStart(',');
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_03");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sNeexistujuceUcty);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                // The new exception carries only the original message text, prefixed with the form
                // name and method name.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_TestUdajov :: " + e.Message);
            }
            finally
            {
                // Runs whether the checks succeed or fail.
                if (callaza_l_clsDataSupply != null)
                    callaza_l_clsDataSupply.Dispose();
            }
        }

        /// <summary>
        /// Writes the value held before the toggle into every Col1 cell, then flips the toggle.
        /// Example: with the toggle at "x", all rows get "x" and the toggle becomes ""; the next
        /// header click writes "" everywhere and the toggle returns to "x".
        /// </summary>
        private void CALLAZA_m_OznacenieVsetkychKariet()
        {
            try
            {
                // Freezing the form stops it from redrawing after every cell change in the loop.
                CALLAZA_p_SboForm.Freeze(true);
                string callaza_l_sZnak = callaza_i_sZnakStlpecX;
                callaza_i_sZnakStlpecX = callaza_i_sZnakStlpecX == "" ? "x" : "";

                // Matrix rows are 1-based, so the loop runs from 1 to the row count inclusive.
                for (int status = 1; status <= callaza_i_clsMatrix.CALLAZA_m_RowsCount(); status++)
                {
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", status, callaza_l_sZnak);
                }
                // Called once, after all cells are set.
                callaza_i_clsMatrix.CALLAZA_m_Update();
                CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns true when the list was built, and false only when an exception occurred; that
        /// exception is shown in a message box here rather than thrown.
        /// </summary>
        private bool CALLAZA_m_VyberKariet()
        {
            bool callaza_l_bOK = false;
			try
			{
                string callaza_l_sString = string.Empty;
                string callaza_l_sZaciatok = string.Empty;
				callaza_i_sVybraneKarty = "";
                // In selection mode, only matrix records whose Col1 equals "x" are taken, using a
                // filter expression on the records.
                if (callaza_i_bVybraneKarty)
                {
                    //Vyfiltrujem vybrane 
                    foreach (System.Data.DataRow callaza_l_clsCurrentRow in callaza_i_clsMatrix.CALLAZA_m_GetRecords().Select("Col1='x'"))
                    {
                        // A comma goes before every value except the first. Example: checked rows
                        // with Col2 "12" and "15" give "12,15".
                        callaza_l_sString = callaza_l_sZaciatok + callaza_l_clsCurrentRow["Col2"].ToString();
                        //priebezne sa nam to plni
                        callaza_i_sVybraneKarty += callaza_l_sString;
                        callaza_l_sZaciatok = ",";
                    }
                }
                else                
                {                    
                    callaza_i_sVybraneKarty = "";             
                }
                callaza_l_bOK = true;
			}
			catch (Exception e)
			{
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_VyberKariet: " + e.Message, 1, "", "", "");
			}
			return callaza_l_bOK;            
        }

        /// <summary>
        /// Reloads the card matrix from template 6 with the asset kind substituted. Errors are
        /// shown, not thrown, and the finally block unfreezes the form and clears the status text
        /// in every case.
        /// </summary>
        private void CALLAZA_m_NacitajKarty()
        {
            string callaza_l_sString;
            try
            {
                callaza_l_sString = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01");
                CALLAZA_p_SboApplication.StatusBar.SetText(callaza_l_sString, BoMessageTime.bmt_Long,BoStatusBarMessageType.smt_Success);
                CALLAZA_p_SboForm.Freeze(true);
                // Cleared first so that rows from an earlier load do not remain when the new query
                // returns fewer rows.
                callaza_i_clsMatrix.CALLAZA_m_Clear();
                string callaza_l_sSQLQuery = callaza_i_sSelectKartyNezauctovane.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSQLQuery);
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_NacitajKarty: " + e.Message, 1, "", "", "");
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short);
            }

        }

        /// <summary>
        /// Finds the row whose Col3 equals the text in CALLAZA_EIC and checks it in Col1.
        /// </summary>
        public void CALLAZA_m_OznacenieKarty()
        {
            int callaza_l_iIndex;

            try
            {
                callaza_l_iIndex = callaza_i_clsMatrix.CALLAZA_m_GetRowContainValue("Col3", CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value);
                // A positive index means a match, since matrix rows start at 1; zero or less is
                // treated as not found and reported.
                if (callaza_l_iIndex > 0)
                {
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1",callaza_l_iIndex, "x");
                    // Selecting and then unselecting leaves the row unselected after the call.
                    callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SelectRow(callaza_l_iIndex, true, false);
                    callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SelectRow(callaza_l_iIndex, false, false);
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OznacenieKarty_01"), 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_OznacenieKarty: " + e.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Builds yyyyMMdd text for the last day of the given month: the year as given, the month
        /// padded to two digits, then the day count. Example: "3" and "2023" give "2023" + "03" +
        /// "31" = "20230331", and "12" with "2023" gives "20231231". int.Parse throws on empty or
        /// non-numeric text, and DaysInMonth throws for a month outside 1 to 12.
        /// </summary>
        public string CALLAZA_m_NastavDatumUctovaniaMesacny(string callaza_a_sMesiac, string callaza_a_sRok)
        {
            int callaza_l_iPocetDni = DateTime.DaysInMonth(int.Parse(callaza_a_sRok), int.Parse(callaza_a_sMesiac));
            string callaza_l_sRetVal = callaza_a_sRok;
            if (callaza_a_sMesiac.Length < 2)
                callaza_l_sRetVal = callaza_l_sRetVal + "0" + callaza_a_sMesiac;
            else
                callaza_l_sRetVal = callaza_l_sRetVal + callaza_a_sMesiac;
            callaza_l_sRetVal = callaza_l_sRetVal + callaza_l_iPocetDni.ToString();
            return callaza_l_sRetVal;

        }

        /// <summary>
        /// Tax counterpart of CALLAZA_m_TestUdajov. It runs three checks from templates 8 to 10
        /// with only the asset kind substituted, so the period combos do not affect them. Each
        /// non-empty result is listed in a message, and the caller opens CALLAZA_FZDO afterwards
        /// either way.
        /// </summary>
        private void CALLAZA_m_TestUdajovDanove()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            try
            {
                string callaza_l_sSQLQuery = callaza_i_sSelectKartyNezauctovaneZaradenieDanoveOdpisy;
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSQLQuery);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sNeexistujuceUcty = string.Empty;
                    foreach (CALLAZA_Row callaza_l_clsRow in callaza_l_clsDataSupply.CALLAZA_p_Rows)
                    {
                        callaza_l_sNeexistujuceUcty = callaza_l_sNeexistujuceUcty + ", " + callaza_l_clsRow.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    callaza_l_sNeexistujuceUcty = callaza_l_sNeexistujuceUcty.TrimStart(',');
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovDanove_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sNeexistujuceUcty);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                // Second tax check, reported with message key _04.
                callaza_l_sSQLQuery = callaza_i_sSelectKartyNezauctovanePohybyDanoveOdpisy;
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSQLQuery);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sKartyBezPohybov = string.Empty;
                    foreach (CALLAZA_Row callaza_l_clsRow in callaza_l_clsDataSupply.CALLAZA_p_Rows)
                    {
                        callaza_l_sKartyBezPohybov = callaza_l_sKartyBezPohybov + ", " + callaza_l_clsRow.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    callaza_l_sKartyBezPohybov = callaza_l_sKartyBezPohybov.TrimStart(',');
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovDanove_04");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sKartyBezPohybov);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                // Third tax check, reported with message key _05.
                callaza_l_sSQLQuery = callaza_i_sSelectKartyNezauctovaneUODanoveOdpisy;
                callaza_l_sSQLQuery = callaza_l_sSQLQuery.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSQLQuery);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sZaradeneBezUO = string.Empty;
                    foreach (CALLAZA_Row callaza_l_clsRow in callaza_l_clsDataSupply.CALLAZA_p_Rows)
                    {
                        callaza_l_sZaradeneBezUO = callaza_l_sZaradeneBezUO + ", " + callaza_l_clsRow.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    callaza_l_sZaradeneBezUO = callaza_l_sZaradeneBezUO.TrimStart(',');
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TestUdajovDanove_05");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sZaradeneBezUO);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                // The message names CALLAZA_m_TestUdajov even though it comes from the tax checks.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_TestUdajov :: " + e.Message);
            }
            finally
            {
                // Same disposal step as in CALLAZA_m_TestUdajov; it runs on success and on
                // failure.
                if (callaza_l_clsDataSupply != null)
                    callaza_l_clsDataSupply.Dispose();
            }
        }
        #endregion
    }
}
