/*
 * Drives a form for previewing and closing asset write-off runs, one half of a partial class. The
 * constructor loads ten SQL texts from the form's XML source by index. The event handlers keep
 * fields in step with the form's items, and read-only properties expose those fields. Before
 * another form is opened, the queries have their placeholder tokens replaced and are run as checks
 * that only warn. CALLAZA_m_LoadForm must run before any matrix handler, because it is what
 * assigns callaza_i_clsMatrix.
 */
using CALLAZA;
using CALLAZA.MAJETOK;
using CALLAZA.Base;
using CALLAZA.Base.Data;
using CALLAZA.Base.DataSupply;
using SAPbouiCOM;
using System;
using CALLAZA.Base.Form;
using System.Data;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDSO : CALLAZA_Form
    {
        #region Konstruktor

        /// <summary>
        /// Gives every text field a non-null value so later Replace calls and comparisons never
        /// meet null, then loads the SQL texts the other methods fill in.
        /// </summary>
        public CALLAZA_FDSO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_sErrMsg = string.Empty;
            callaza_i_sFiskalOd = "";
            callaza_i_sFiskalDo = "";
            callaza_i_sAktualnyMesiac = "";
            callaza_i_sAktualnyRok = "";
            callaza_i_sPredpisanyMesiac = "";
            callaza_i_sPredpisanyRok = "";
            callaza_i_sIntervalSpracovania = "";
            // Starts as "x", so the first header click marks every row:
            // CALLAZA_m_OznacenieVsetkychKariet writes the old value and then flips the field.
            callaza_i_sZnakStlpecX = "x";
            callaza_i_sVybraneKarty = "";
            // 'D' is the default asset kind. The CALLAZA_ODM and CALLAZA_OPM options switch
            // between 'D' and 'P', and the chosen char replaces the "callaza_majetok" token in the
            // queries.
            callaza_i_cDruhMajetku = 'D';
            callaza_i_sCasovaZnacka = "";
            callaza_i_sSelectNastavenieOdpisov = "";
            callaza_i_sSelectAktualneObdobiePreSpracovanieOdpisov = "";
            callaza_i_sSelectKartyNezauctovaneZaradenie = "";
            callaza_i_sSelectKartyNeexistujucaTriedUcet = "";
            callaza_i_sSelectKartyNeexistujuceUcty = "";
            callaza_i_sSelectKartyNezauctovane = "";
            callaza_i_sSelectKartyNezauctovanePohyby = "";
            callaza_i_sSelectKartyNezauctovaneZaradenieDanoveOdpisy = "";
            callaza_i_sSelectKartyNezauctovanePohybyDanoveOdpisy = "";
            callaza_i_sSelectKartyNezauctovaneUODanoveOdpisy = "";

            // Must come before the loads below, because CALLAZA_p_Bussiness reads the add-on
            // through this field and would fail while it is still null.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Indexes 1 to 10 select SQL texts from the same source file. Each text keeps tokens
            // such as "callaza_rok" or "callaza_majetok" that are replaced only when the query
            // runs.
            callaza_i_sSelectNastavenieOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectAktualneObdobiePreSpracovanieOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            callaza_i_sSelectKartyNezauctovaneZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
            callaza_i_sSelectKartyNeexistujucaTriedUcet = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
            callaza_i_sSelectKartyNeexistujuceUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
            callaza_i_sSelectKartyNezauctovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
            callaza_i_sSelectKartyNezauctovanePohyby = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
            callaza_i_sSelectKartyNezauctovaneZaradenieDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
            callaza_i_sSelectKartyNezauctovanePohybyDanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
            callaza_i_sSelectKartyNezauctovaneUODanoveOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 10);
        }

        #endregion

        #region Property

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Reaches the business layer through the add-on instead of storing its own reference, so
        /// it follows whatever the add-on holds.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public string CALLAZA_p_AktualnyMesiac
        {
            get
            {
                return callaza_i_sAktualnyMesiac;
            }
        }

        public string CALLAZA_p_AktualnyRok
        {
            get
            {
                return callaza_i_sAktualnyRok;
            }
        }

        public string CALLAZA_p_PredpisanyMesiac
        {
            get
            {
                return callaza_i_sPredpisanyMesiac;
            }
        }

        public string CALLAZA_p_PredpisanyRok
        {
            get
            {
                return callaza_i_sPredpisanyRok;
            }
        }

        public string CALLAZA_p_FiskalnyRokOd
        {
            get
            {
                return callaza_i_sFiskalOd;
            }
        }

        public string CALLAZA_p_FiskalnyRokDo
        {
            get
            {
                return callaza_i_sFiskalDo;
            }
        }

        public string CALLAZA_p_IntervalSpracovania
        {
            get
            {
                return callaza_i_sIntervalSpracovania;
            }
        }

        public string CALLAZA_p_VybraneKarty
        {
            get
            {
                return callaza_i_sVybraneKarty;
            }
        }

        public char CALLAZA_p_DruhMajetku
        {
            get
            {
                return callaza_i_cDruhMajetku;
            }
        }

        public string CALLAZA_p_CasovaZnacka
        {
            get
            {
                return callaza_i_sCasovaZnacka;
            }
        }

        /// <summary>
        /// Stays 0 until the first preview; CALLAZA_m_NahladOdpisov adds one before every
        /// CALLAZA_FZSO form it opens.
        /// </summary>
        public int CALLAZA_p_FormNumber
        {
            get
            {
                return callaza_i_iFormNumber;
            }
        }

        #endregion

        #region Handler

        /// <summary>
        /// Fills the form's items and the matrix reference before the base load logic runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Buttons are handled before the action happens. The base call afterwards is what assigns
        /// the out BubbleEvent, so it must stay on every path.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_BV":
                    this.CALLAZA_m_NahladOdpisov();
                    break;

                case "CALLAZA_BUDO":
                    this.CALLAZA_m_HandleUzavretieDanovychOdpisov();
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Option buttons switch between two panes: pane 1 processes all cards, and pane 2
        /// processes only the cards marked in the matrix.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_OV1":
                    callaza_i_bVybraneKarty = false;
                    base.CALLAZA_p_SboForm.PaneLevel = 1;

                    break;

                case "CALLAZA_OV2":
                    callaza_i_bVybraneKarty = true;
                    base.CALLAZA_p_SboForm.PaneLevel = 2;

                    // Loads cards only when the matrix is empty, so switching back to pane 2 keeps
                    // the marks the user already set.
                    if (callaza_i_clsMatrix.CALLAZA_m_RowsCount() == 0)
                    {
                        this.CALLAZA_m_NacitajKarty();
                    }
                    break;

                case "CALLAZA_BIC":
                    this.CALLAZA_m_OznacenieKarty();
                    break;

                // The asset kind changes first so that the refresh and the reload both use the new
                // kind in their queries.
                case "CALLAZA_ODM":
                    callaza_i_cDruhMajetku = 'D';
                    this.CALLAZA_m_RefreshForm();

                    if (callaza_i_bVybraneKarty)
                    {
                        this.CALLAZA_m_NacitajKarty();
                    }
                    else
                    {
                        // In all-cards mode the matrix is cleared rather than refilled, so rows of
                        // the other kind are not left behind. A later switch to pane 2 then finds
                        // it empty and loads it.
                        if (callaza_i_clsMatrix != null)
                        {
                            callaza_i_clsMatrix.CALLAZA_m_Clear();
                        }
                    }
                    break;

                case "CALLAZA_OPM":
                    callaza_i_cDruhMajetku = 'P';
                    this.CALLAZA_m_RefreshForm();

                    if (callaza_i_bVybraneKarty)
                    {
                        this.CALLAZA_m_NacitajKarty();
                    }
                    else
                    {
                        if (callaza_i_clsMatrix != null)
                        {
                            callaza_i_clsMatrix.CALLAZA_m_Clear();
                        }
                    }
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Keeps the fiscal range fields in step with the edit texts after each validation.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_EOD":
                    callaza_i_sFiskalOd = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EOD").ToString();
                    break;

                case "CALLAZA_EDO":
                    callaza_i_sFiskalDo = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EDO").ToString();
                    break;
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Copies each combo's new value into its field, which the public properties then expose.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_CAPA":             
                    callaza_i_sAktualnyMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_CAPA").ToString();
                    break;

                case "CALLAZA_CARA":
                    callaza_i_sAktualnyRok = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_CARA").ToString();
                    break;

                case "CALLAZA_CAOM":
                    callaza_i_sPredpisanyMesiac = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_CAOM").ToString();
                    break;

                case "CALLAZA_CAOR":
                    callaza_i_sPredpisanyRok = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_CAOR").ToString();
                    break;

                case "CALLAZA_CM":
                    callaza_i_sIntervalSpracovania = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_CM").ToString();
                    // Interval "2" locks the current month and year combos and "1" unlocks them.
                    // Any other value leaves them as they were.
                    if (callaza_i_sIntervalSpracovania == "2")
                    {
                        base.CALLAZA_m_SwitchItemEnable("CALLAZA_CAPA", false);
                        base.CALLAZA_m_SwitchItemEnable("CALLAZA_CARA", false);
                    }else if(callaza_i_sIntervalSpracovania == "1")
                    {
                        base.CALLAZA_m_SwitchItemEnable("CALLAZA_CAPA", true);
                        base.CALLAZA_m_SwitchItemEnable("CALLAZA_CARA", true);
                    }
                    break;
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Clicks on Col1 of the matrix toggle marks: a data row toggles its own "x", and the
        /// header row, Row 0, toggles all rows at once.
        /// </summary>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_MKM")
            {

                if (pVal.ColUID == "Col1" && pVal.Row > 0)
                {
                    // After a single-row change the header state is reset to "", so the next
                    // header click writes "" to every row (clearing them) and flips back to "x".
                    callaza_i_sZnakStlpecX = "";

                    if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", pVal.Row) != "x")
                    {
                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "x");
                    }
                    else
                    {
                        callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "");
                    }
                }
                else if (pVal.ColUID == "Col1" && pVal.Row == 0)
                {
                    this.CALLAZA_m_OznacenieVsetkychKariet();
                }
            }

            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets up the form after loading. Any exception is passed on to the caller.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Turns all six toolbar icons off before any data is filled in.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                this.CALLAZA_m_RefreshForm();

                ((ComboBox)this.CALLAZA_p_Items.Item("CALLAZA_CM").CALLAZA_p_SboComboBox).Select(0, BoSearchKey.psk_Index);

                // Every matrix handler and card method dereferences this field, so none of them
                // can work before this line runs.
                callaza_i_clsMatrix = this.CALLAZA_p_Matrixes.Item("CALLAZA_MKM");

                // Without the "PREMAJ" module the asset-kind label and options are hidden, and the
                // kind stays at its default 'D'.
                if (CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ") == false)
                {
                    this.CALLAZA_p_Items.Item("CALLAZA_LM").CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_Items.Item("CALLAZA_ODM").CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_Items.Item("CALLAZA_OPM").CALLAZA_p_SboItem.Visible = false;
                }

                // Fills callaza_i_sCasovaZnacka through the ref parameter; the value is then read
                // through CALLAZA_p_CasovaZnacka.
                CALLAZA_p_Bussiness.CALLAZA_m_ZistiCasovuZnacku(ref callaza_i_sCasovaZnacka);
            }
            catch (Exception e) {
                throw e;
            }
        }

        private void CALLAZA_m_SetMandatoryItems()
        {

        }

        /// <summary>
        /// metóda vstupi do spracovania odpisov
        /// </summary>
        private void CALLAZA_m_NahladOdpisov()
        {
            // The form is put into update mode before the mandatory-item check runs.
            this.CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
            string err;

            if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out err))
            {
                // CALLAZA_m_VyberKariet returns false only after it has already shown its own
                // exception message, so nothing more is reported here.
                if (this.CALLAZA_m_VyberKariet())
                {
                    // Passes in all-cards mode, or in selected mode when at least one row is
                    // marked. Selected mode with nothing marked falls to the message.
                    if (!callaza_i_bVybraneKarty || (callaza_i_bVybraneKarty && callaza_i_sVybraneKarty != ""))
                    {
                        // These checks only show warnings; the preview form opens even when they
                        // find cards.
                        this.CALLAZA_m_TestUdajov();
                        // The counter grows on each preview, so every opened preview form can read
                        // a different number through CALLAZA_p_FormNumber.
                        callaza_i_iFormNumber = callaza_i_iFormNumber + 1;
                        this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSO", this, true);
                    }
                    else
                    {
                        CALLAZA_p_SboApplication.MessageBox(Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NahladOdpisov_01"), 1, "", "", "");
                    }
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(err, 1, "", "", "");
            }
        }

        /// <summary>
        /// Closing is refused in selected-cards mode. Otherwise the tax checks warn and then
        /// CALLAZA_FZDO opens with this form as its parent.
        /// </summary>
        private void CALLAZA_m_HandleUzavretieDanovychOdpisov()
        {
            if (callaza_i_bVybraneKarty)
            {
                CALLAZA_p_SboApplication.MessageBox(Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieDanovychOdpisov_01"), 1, "", "", "");
            }
            else
            {
                this.CALLAZA_m_TestUdajovDanove();
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDO", this);
            }
        }

        public void CALLAZA_m_RefreshForm()
        {
            // Item values are filled from the settings record first, then from the current-period
            // record for the asset kind. The second call can overwrite items that the first one
            // set.
            this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_i_sSelectNastavenieOdpisov);

            String sAktualneObdobie = callaza_i_sSelectAktualneObdobiePreSpracovanieOdpisov.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
            this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sAktualneObdobie);

            // Filling items from records does not go through
            // CALLAZA_m_COMBO_SELECT_BeforeActionFALSE, so the planned month and year are copied
            // into their fields here by hand.
            callaza_i_sPredpisanyMesiac = this.CALLAZA_p_Items.Item("CALLAZA_CAOM").CALLAZA_p_Value;
            callaza_i_sPredpisanyRok = this.CALLAZA_p_Items.Item("CALLAZA_CAOR").CALLAZA_p_Value;
        }

        /// <summary>
        /// Runs four checks for the chosen current month, year and asset kind. Each check that
        /// returns rows shows one message listing the first column of those rows. Any failure is
        /// rethrown with the form name as a prefix.
        /// </summary>
        private void CALLAZA_m_TestUdajov()
        {
            CALLAZA_DataSupply vlozeneKarty = null;
            try
            {
                // Uses the converted item values for the year and month tokens. The posting date
                // below uses the raw values instead.
                String sSqlVlozeneKarty = callaza_i_sSelectKartyNezauctovaneZaradenie.Replace("callaza_rok", this.CALLAZA_p_Items.Item("CALLAZA_CARA").CALLAZA_p_ValueConverted);
                sSqlVlozeneKarty = sSqlVlozeneKarty.Replace("callaza_mesiac", this.CALLAZA_p_Items.Item("CALLAZA_CAPA").CALLAZA_p_ValueConverted);
                sSqlVlozeneKarty = sSqlVlozeneKarty.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());

                vlozeneKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlVlozeneKarty);

                if (vlozeneKarty.CALLAZA_p_Rows.Count > 0)
                {
                    // Joining rows "101" and "102" gives ", 101, 102". TrimStart(',') removes only
                    // the first comma, so the list becomes " 101, 102".
                    String sKarty = String.Empty;
                    foreach (CALLAZA_Row row in vlozeneKarty.CALLAZA_p_Rows)
                    {
                        sKarty += ", " + row.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    sKarty = sKarty.TrimStart(',');

                    callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_01");
                    // The language text holds a "%par1%" marker, and the card list is put in its
                    // place.
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sKarty);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                String sSqlVlozenePohyby = callaza_i_sSelectKartyNezauctovanePohyby.Replace("callaza_rok", this.CALLAZA_p_Items.Item("CALLAZA_CARA").CALLAZA_p_ValueConverted);
                sSqlVlozenePohyby = sSqlVlozenePohyby.Replace("callaza_mesiac", this.CALLAZA_p_Items.Item("CALLAZA_CAPA").CALLAZA_p_ValueConverted);
                sSqlVlozenePohyby = sSqlVlozenePohyby.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                // Replaces "callaza_DatumUctovania" with the last day of the chosen month, built
                // by CALLAZA_m_NastavDatumUctovaniaMesacny.
                sSqlVlozenePohyby = sSqlVlozenePohyby.Replace("callaza_DatumUctovania", this.CALLAZA_m_NastavDatumUctovaniaMesacny(this.CALLAZA_p_Items.Item("CALLAZA_CAPA").CALLAZA_p_Value, this.CALLAZA_p_Items.Item("CALLAZA_CARA").CALLAZA_p_Value));
                // Puts the interval value in as it stands, so an empty interval leaves an empty
                // value in the SQL.
                sSqlVlozenePohyby = sSqlVlozenePohyby.Replace("callaza_IntervalSpracovania", callaza_i_sIntervalSpracovania);
                vlozeneKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlVlozenePohyby);
                if (vlozeneKarty.CALLAZA_p_Rows.Count > 0)
                {
                    String sKarty = String.Empty;
                    foreach (CALLAZA_Row row in vlozeneKarty.CALLAZA_p_Rows)
                    {
                        sKarty += ", " + row.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    sKarty = sKarty.TrimStart(',');

                    callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_04");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sKarty);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                String sSqlVlozeneTriedy = callaza_i_sSelectKartyNeexistujucaTriedUcet.Replace("callaza_rok", this.CALLAZA_p_Items.Item("CALLAZA_CARA").CALLAZA_p_ValueConverted);
                sSqlVlozeneTriedy = sSqlVlozeneTriedy.Replace("callaza_mesiac", this.CALLAZA_p_Items.Item("CALLAZA_CAPA").CALLAZA_p_ValueConverted);
                sSqlVlozeneTriedy = sSqlVlozeneTriedy.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                vlozeneKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlVlozeneTriedy);
                if (vlozeneKarty.CALLAZA_p_Rows.Count > 0)
                {
                    String sKarty = String.Empty;
                    foreach (CALLAZA_Row row in vlozeneKarty.CALLAZA_p_Rows)
                    {
                        sKarty += ", " + row.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    sKarty = sKarty.TrimStart(',');

                    callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_02");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sKarty);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                String sSqlVlozeneUcty = callaza_i_sSelectKartyNeexistujuceUcty.Replace("callaza_rok", this.CALLAZA_p_Items.Item("CALLAZA_CARA").CALLAZA_p_ValueConverted);
                sSqlVlozeneUcty = sSqlVlozeneUcty.Replace("callaza_mesiac", this.CALLAZA_p_Items.Item("CALLAZA_CAPA").CALLAZA_p_ValueConverted);
                sSqlVlozeneUcty = sSqlVlozeneUcty.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                vlozeneKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlVlozeneUcty);
                if (vlozeneKarty.CALLAZA_p_Rows.Count > 0)
                {
                    String sKarty = String.Empty;
                    foreach (CALLAZA_Row row in vlozeneKarty.CALLAZA_p_Rows)
                    {
                        sKarty += ", " + row.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    sKarty = sKarty.TrimStart(',');

                    callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajov_03");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sKarty);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_TestUdajov :: " + e.Message);
            }
            finally
            {
                if (vlozeneKarty != null)
                {
                    vlozeneKarty.Dispose();
                }
            }
        }

        /// <summary>
        /// metóda označi alebo odznaci všetky karty 
        /// </summary>
        private void CALLAZA_m_OznacenieVsetkychKariet()
        {
            // Writes the same mark to every row, using rows 1 to CALLAZA_m_RowsCount, and freezes
            // the form so it does not redraw on each row.
            try
            {
                this.CALLAZA_p_SboForm.Freeze(true);

                // Writes the value held before this call and then flips the field. The next header
                // click therefore does the opposite.
                String znakV = callaza_i_sZnakStlpecX;
                callaza_i_sZnakStlpecX = callaza_i_sZnakStlpecX == "" ? "x" : "";

                for (int i = 1; i <= callaza_i_clsMatrix.CALLAZA_m_RowsCount(); i++)
                {
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", i, znakV);
                }

                // Commits the changed cells to the matrix before the form is unfrozen.
                callaza_i_clsMatrix.CALLAZA_m_Update();
                this.CALLAZA_p_SboForm.Freeze(false);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// metóda vyberie karty na spracovanie
        /// </summary>
        /// <returns>true - ak sa vybrali karty</returns>
        private Boolean CALLAZA_m_VyberKariet()
        {
            // Collects the Col2 values of every row whose Col1 is "x" into
            // callaza_i_sVybraneKarty, separated by commas with no spaces. For example, marked
            // rows with 5 and 7 give "5,7". The result is always reset first, so in all-cards mode
            // it stays "".
            Boolean vysledok = false;
            try
            {
                String sKarty = String.Empty;
                String apos = String.Empty;
                callaza_i_sVybraneKarty = "";

                if (callaza_i_bVybraneKarty == true)
                {
                    foreach (DataRow r in callaza_i_clsMatrix.CALLAZA_m_GetRecords().Select("Col1='x'"))
                    {
                        // apos is empty for the first row and "," for every row after it, so the
                        // list never starts with a comma.
                        sKarty = apos + r["Col2"].ToString();
                        callaza_i_sVybraneKarty += sKarty;
                        apos = ",";
                    }
                }
                else
                {
                    callaza_i_sVybraneKarty = "";
                }
                // Reached even when nothing is marked. An empty selection is caught by the caller,
                // not here.
                vysledok = true;
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_VyberKariet: " + e.Message, 1, "", "", "");
            }
            return vysledok;
        }

        /// <summary>
        /// metóda načíta karty
        /// </summary>
        private void CALLAZA_m_NacitajKarty()
        {
            // Replaces the matrix content with the cards of the current asset kind.
            try
            {

                this.CALLAZA_p_SboApplication.StatusBar.SetText(Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
                this.CALLAZA_p_SboForm.Freeze(true);
                callaza_i_clsMatrix.CALLAZA_m_Clear();

                String sSql = callaza_i_sSelectKartyNezauctovane.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(sSql);
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_NacitajKarty: " + e.Message, 1, "", "", "");
            }
            finally
            {
                // Runs on success and on failure, so the form never stays frozen and the loading
                // status text is cleared.
                this.CALLAZA_p_SboForm.Freeze(false);
                this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }

        /// <summary>
        /// metóda označí kartu v tabuľke kariet podľa invnetárneho čísla
        /// </summary>
        public void CALLAZA_m_OznacenieKarty()
        {
            // Marks the row whose Col3 matches the number typed in CALLAZA_EIC, or shows a message
            // when no row matches.
            try
            {

                // Search Col3 for the value typed in CALLAZA_EIC; a result above 0 means a
                // matching row was found.
                int row = callaza_i_clsMatrix.CALLAZA_m_GetRowContainValue("Col3", this.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value);

                if (row > 0)
                {
                    // Sets the same "x" mark that CALLAZA_m_VyberKariet later reads to build the
                    // selection.
                    callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", row, "x");
                    callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SelectRow(row, true, false);
                    callaza_i_clsMatrix.CALLAZA_p_SboMatrix.SelectRow(row, false, false);
                }
                else
                {
                    CALLAZA_p_SboApplication.MessageBox(Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OznacenieKarty_01"), 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_OznacenieKarty: " + e.Message, 1, "", "", "");
            }
        }

        /// <summary>
        /// Returns the year, the month padded to two digits and the number of days in that month.
        /// For example, month "4" and year Y give Y + "04" + "30". Both values must parse as
        /// integers and the month must be 1 to 12, or Int32.Parse or DateTime.DaysInMonth throws.
        /// The day part never needs padding because a month always has at least 28 days.
        /// </summary>
        public String CALLAZA_m_NastavDatumUctovaniaMesacny(String callaza_a_sMesiac, String callaza_a_sRok)
        {
            int koniecMesiaca = DateTime.DaysInMonth(Int32.Parse(callaza_a_sRok), Int32.Parse(callaza_a_sMesiac));
            String ukonecenie = callaza_a_sRok;
            if (callaza_a_sMesiac.Length < 2)
            {
                ukonecenie += "0" + callaza_a_sMesiac;
            }
            else
            {
                ukonecenie += callaza_a_sMesiac;
            }
            ukonecenie += koniecMesiaca.ToString();
            return ukonecenie;
        }

        /// <summary>
        /// Runs three tax checks that depend only on the asset kind. Two of them always use
        /// interval "2", whatever is chosen in CALLAZA_CM. Each check that returns rows shows one
        /// message listing the first column of those rows, and this method never stops the close.
        /// </summary>
        private void CALLAZA_m_TestUdajovDanove()
        {
            CALLAZA_DataSupply vlozeneKarty = null;
            try
            {
                String sSqlVlozeneKartyUcetne = callaza_i_sSelectKartyNezauctovaneZaradenieDanoveOdpisy;
                sSqlVlozeneKartyUcetne = sSqlVlozeneKartyUcetne.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());

                vlozeneKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlVlozeneKartyUcetne);

                if (vlozeneKarty.CALLAZA_p_Rows.Count > 0)
                {
                    String sKarty = String.Empty;
                    foreach (CALLAZA_Row row in vlozeneKarty.CALLAZA_p_Rows)
                    {
                        sKarty += ", " + row.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    sKarty = sKarty.TrimStart(',');

                    callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovDanove_01");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sKarty);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                String sSqlVlozenePohyby = callaza_i_sSelectKartyNezauctovanePohybyDanoveOdpisy;
                sSqlVlozenePohyby = sSqlVlozenePohyby.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                // The interval is fixed here because the tax close does not follow the interval
                // combo.
                sSqlVlozenePohyby = sSqlVlozenePohyby.Replace("callaza_IntervalSpracovania", "2");
                vlozeneKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlVlozenePohyby);

                if (vlozeneKarty.CALLAZA_p_Rows.Count > 0)
                {
                    String sKarty = String.Empty;
                    foreach (CALLAZA_Row row in vlozeneKarty.CALLAZA_p_Rows)
                    {
                        sKarty += ", " + row.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    sKarty = sKarty.TrimStart(',');

                    callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovDanove_04");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sKarty);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }

                String sSqlVlozeneUcty = callaza_i_sSelectKartyNezauctovaneUODanoveOdpisy;
                sSqlVlozeneUcty = sSqlVlozeneUcty.Replace("callaza_majetok", CALLAZA_p_DruhMajetku.ToString());
                sSqlVlozeneUcty = sSqlVlozeneUcty.Replace("callaza_IntervalSpracovania", "2");
                vlozeneKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSqlVlozeneUcty);
                if (vlozeneKarty.CALLAZA_p_Rows.Count > 0)
                {
                    String sKarty = String.Empty;
                    foreach (CALLAZA_Row row in vlozeneKarty.CALLAZA_p_Rows)
                    {
                        sKarty += ", " + row.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    }
                    sKarty = sKarty.TrimStart(',');

                    callaza_i_sErrMsg = Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TestUdajovDanove_05");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sKarty);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            catch (Exception e)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_TestUdajov :: " + e.Message);
            }
            finally
            {
                if (vlozeneKarty != null)
                {
                    vlozeneKarty.Dispose();
                }
            }
        }

        #endregion
    }
}
