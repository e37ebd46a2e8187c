/*
 * The form collects a date range and report options, then prints one of four fixed-asset reports.
 * The constructor reads two SQL selects from the add-on's XML source, a settings query and a
 * branch list. The load event fills the dates from the settings and records them as the last
 * accepted values, which the validate handler restores when an entry is rejected. Pressing item
 * "5" runs one print method chosen by CALLAZA_p_TlacZostavy. Three of these methods put the report
 * name, location and parameters into shared fields and start a thread that reads them. The fourth
 * prints directly on the event thread.
 */
using System;
using System.Collections;
using System.Threading;

using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Print dialog for four fixed-asset reports; CALLAZA_p_TlacZostavy selects which report item "5"
    /// prints and which controls CALLAZA_m_Upravy hides, so it must be set before the form is shown.
    /// </summary>
    public class CALLAZA_FDTC : CALLAZA_Form
    {
        #region definicia premennych
        /// <summary>
        /// The numeric values matter only as switch cases in this class. Because a field of this
        /// type starts at 0, callaza_e_EvidenciaCenin is the report chosen when
        /// CALLAZA_p_TlacZostavy is never set.
        /// </summary>
        public enum CALLAZA_e_TlacZostavy
        {
            callaza_e_EvidenciaCenin = 0,
            callaza_e_KoncorocnyVykaz_nove = 1,
            callaza_e_VykazSucastiMajetku = 2,
            callaza_e_TlacOdpisovyPlan = 3
        }

        private CALLAZA_AddOn callaza_i_clsAddOn;
        private CALLAZA_e_TlacZostavy callaza_i_eTlacZostavy;
        /// <summary>
        /// Reused as a scratch message buffer by loading, validation, printing and
        /// CALLAZA_m_Upravy, so its content at any moment is whatever the last of these wrote.
        /// </summary>
        private string callaza_i_sErrMsg = String.Empty;
        /// <summary>
        /// The report name, location and parameter table are written by a print method on the event
        /// thread just before a print thread starts, and then read by CALLAZA_m_ThreadTlac on that
        /// thread.
        /// </summary>
        private string callaza_i_sNameRpt = "";
        private string callaza_i_sLocation = "";
        private Hashtable callaza_i_htParams = new Hashtable();
        /// <summary>
        /// Holds "" or "_E" as set by the CALLAZA_OTVT or CALLAZA_OTVE buttons. It keeps its value
        /// between prints, and only the year-end statement reads it.
        /// </summary>
        private string callaza_i_sTypVystupu = "";
        /// <summary>
        /// Keyed by item UID ("CALLAZA_EOD", "CALLAZA_EDO") with the last date each field accepted.
        /// The validate handler calls ToString on these entries, so both keys must be filled first,
        /// which CALLAZA_m_LoadForm does.
        /// </summary>
        private Hashtable callaza_i_htValueOld = new Hashtable();
        /// <summary>
        /// Select 1 from the XML source reads the add-on settings for CALLAZA_m_LoadForm. Select 2
        /// lists branches for the CALLAZA_CBPL combo in CALLAZA_m_Upravy.
        /// </summary>
        private string callaza_i_sSelectNastaveniaAddOnu = "";
        private string callaza_i_sSelectZoznamPobociek = "";
        #endregion definicia premennych

        /// <summary>
        /// The two selects are read once here and reused each time the form loads or is adjusted,
        /// so this runs before CALLAZA_m_LoadForm or CALLAZA_m_Upravy.
        /// </summary>
        public CALLAZA_FDTC(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            callaza_i_sSelectNastaveniaAddOnu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 2);
        }

        #region properties
        public CALLAZA_e_TlacZostavy CALLAZA_p_TlacZostavy
        {
            get { return this.callaza_i_eTlacZostavy; }
            set { this.callaza_i_eTlacZostavy = value; }
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return this.callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// This is the raw combo value of CALLAZA_CODPIS ("1" to "4" in the checks of this class).
        /// CALLAZA_m_TlacOdpisovyPlan uses it to choose the report layout.
        /// </summary>
        public string CALLAZA_p_ZobrazOdpisy
        {
            get { return this.CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value; }
        }
        #endregion properties

        #region metody
        /// <summary>
        /// Fills the date range and the "HZCV" option, resets the depreciation choice, and
        /// snapshots the dates for the validate handler. Any exception is rethrown to the load
        /// event, and the data supply is disposed in finally whether or not loading succeeded.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA_DataSupply callaza_l_clsTable = null;

            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                // Runs settings select 1. Only columns DatumOd, DatumDo and CALLAZA_HZCV of the
                // first row are read.
                callaza_l_clsTable = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaAddOnu);
                // Uses the first settings row only. With no row, the range defaults to the current
                // calendar year and CALLAZA_HZCV is left unchanged.
                if (callaza_l_clsTable.CALLAZA_p_Rows.Count > 0)
                {
                    this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted = callaza_l_clsTable.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumOd"].CALLAZA_p_Value;
                    this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted = callaza_l_clsTable.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumDo"].CALLAZA_p_Value;
                    this.CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_ValueConverted = callaza_l_clsTable.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HZCV"].CALLAZA_p_Value;
                }
                else
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EOD", CALLAZA_p_Bussiness.CALLAZA_m_VratPrvyDenVRoku());
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EDO", CALLAZA_p_Bussiness.CALLAZA_m_VratPoslednyDenVRoku());
                }

                // The depreciation display is always reset to "1" on load. CALLAZA_m_HandleCODPIS must
                // run after this so the enabled state of both checkboxes matches the new value.
                this.CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value = "1";
                CALLAZA_m_HandleCODPIS();

                // The snapshot is taken after both branches of the row check, so it holds either
                // the settings dates or the current-year defaults. That lets a first invalid edit
                // revert to something.
                callaza_i_htValueOld["CALLAZA_EOD"] = this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                callaza_i_htValueOld["CALLAZA_EDO"] = this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (callaza_l_clsTable != null)
                {
                    callaza_l_clsTable.Dispose();
                }
            }
        }

        /// <summary>
        /// The form's own values are filled before the base load handling runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Each print method catches and reports its own exceptions, so the base handler below is
        /// still reached after a failed print.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Item "5" prints the report chosen by CALLAZA_p_TlacZostavy before the base class
                // handles the press.
                case "5":
                    // There is no default branch, so a value outside the four enum members prints
                    // nothing on a press of "5".
                    switch (this.CALLAZA_p_TlacZostavy)
                    {
                        case CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin:
                            this.CALLAZA_m_TlacEvidencieCenin();
                            break;

                        case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                            this.CALLAZA_m_TlacKoncorocnyVykaz();
                            break;

                        case CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku:
                            this.CALLAZA_m_TlacVykazSucastiMajetku();
                            break;

                        case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                            this.CALLAZA_m_TlacOdpisovyPlan();
                            break;
                    }
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// These buttons only store the suffix. It takes effect on the next press of "5". For
        /// example, pressing CALLAZA_OTVE and then "5" on the year-end form asks for report
        /// "KoncorocnaZostava_Nove_E" in location "KoncorocnaZostava_Nove".
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_OTVT":
                    callaza_i_sTypVystupu = "";
                    break;

                case "CALLAZA_OTVE":
                    callaza_i_sTypVystupu = "_E";
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// The enabled state is refreshed only when the selection actually changed. Re-picking the
        /// same depreciation value leaves both checkboxes as they are.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemChanged)
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_CODPIS":
                        this.CALLAZA_m_HandleCODPIS();
                        break;
                }
            }
            
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Date fields are checked only after an edit. A rejected value is replaced by the last
        /// accepted one from callaza_i_htValueOld, and an accepted value becomes the new fallback.
        /// So two bad entries in a row both revert to the same earlier good date.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_EDO":
                case "CALLAZA_EOD":
                    
                    if (pVal.ItemChanged)
                    {
                        // The check writes its message into callaza_i_sErrMsg through the out
                        // parameter. An empty message means the value is rejected with no box
                        // shown.
                        if (!CALLAZA_p_Bussiness.m_VerifySqlDateTime(this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted, out callaza_i_sErrMsg))
                        {
                            if (callaza_i_sErrMsg != "")
                            {
                                this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }

                            this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted = callaza_i_htValueOld[pVal.ItemUID].ToString();
                        }
                        else
                        {
                            callaza_i_htValueOld[pVal.ItemUID] = this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted;
                        }
                    }
                    
                    break;
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Unlike the other three reports, this one prints synchronously on the event thread
        /// between CALLAZA_m_LoadingBegin and CALLAZA_m_LoadingEnd. The finally block ends the
        /// loading state even on the empty-date path or on an exception.
        /// </summary>
        private void CALLAZA_m_TlacEvidencieCenin()
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Tlac_01");
                this.CALLAZA_m_LoadingBegin(callaza_i_sErrMsg);

                CALLAZA_TlacEvidenciaCenin evidencia = new CALLAZA_TlacEvidenciaCenin(CALLAZA_p_Bussiness);

                // The dates are read through CALLAZA_m_GetItemValue on the SBO form rather than
                // through CALLAZA_p_Items, and an empty field gives "".
                string datOd = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EOD").ToString();
                string datDo = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_EDO").ToString();

                if (datOd == "" || datDo == "")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Tlac_02");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
                else
                {
                    // The branch value is parsed as an integer, so a non-numeric branch value
                    // throws and is reported by the catch below. When the branch list is hidden,
                    // it still holds "-1", which CALLAZA_m_Upravy adds and selects.
                    evidencia.CALLAZA_m_TlacEvidenciaCenin(datOd, datDo, Int32.Parse(this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value));
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TlacEvidencieCenin: " + ex.Message);
            }
            finally
            {
                this.CALLAZA_m_LoadingEnd();
            }
        }

        /// <summary>
        /// Builds the year-end statement parameters and starts the print thread. The shared report
        /// fields are cleared first, so an empty-date exit leaves no name or parameters from an
        /// earlier print behind.
        /// </summary>
        private void CALLAZA_m_TlacKoncorocnyVykaz()
        {
            try
            {
                callaza_i_sNameRpt = "";
                callaza_i_sLocation = "";
                callaza_i_htParams = new Hashtable();

                string datOd = this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                string datDo = this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;

                // When either date is empty, a message is shown and no thread is started.
                if (datOd == "" || datDo == "")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Tlac_02");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
                else
                {
                    // This switch has only the year-end case. Press dispatch reaches this method
                    // only with that value, so the case always matches there.
                    switch (this.CALLAZA_p_TlacZostavy)
                    {
                        case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                            Hashtable hsKoncorocna = new Hashtable();
                            hsKoncorocna.Add("@p_datDolny", datOd);
                            hsKoncorocna.Add("@p_datHorny", datDo);
                            hsKoncorocna.Add("@p_DruhMajetku", this.CALLAZA_p_Items["CALLAZA_CVM"].CALLAZA_p_Value);
                            hsKoncorocna.Add("@Zoskupenie", this.CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_Value);
                            // The HZCV value comes from settings on load. It is passed even though
                            // CALLAZA_m_Upravy hides that control for the other reports.
                            hsKoncorocna.Add("@p_BezZostCenaVyradeneho", this.CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_Value);
                            hsKoncorocna.Add("@p_DruhMajetkuHN", this.CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_Value);
                            // With branches disabled, this is "-1", the entry CALLAZA_m_Upravy
                            // adds and selects.
                            hsKoncorocna.Add("@p_Pobocka", this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                            hsKoncorocna.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);

                            // The name gets the output-type suffix ("" or "_E") chosen with the
                            // CALLAZA_OTVT or CALLAZA_OTVE buttons, while the location stays without it.
                            callaza_i_sNameRpt = "KoncorocnaZostava_Nove" + callaza_i_sTypVystupu;
                            callaza_i_sLocation = "KoncorocnaZostava_Nove";
                            callaza_i_htParams = hsKoncorocna;
                            
                            // Apartment state can be set only before Start, so the order of these
                            // two calls is required. This method returns right after Start, and
                            // the report is shown on the new thread.
                            Thread tlac = new Thread(this.CALLAZA_m_ThreadTlac);
                            tlac.SetApartmentState(ApartmentState.STA);
                            tlac.Start();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TlacKoncorocnyVykaz: " + ex.Message);
            }
        }

        private void CALLAZA_m_TlacVykazSucastiMajetku()
        {
            try
            {
                string datOd = this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                string datDo = this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;

                if (datOd == "" || datDo == "")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Tlac_02");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
                else
                {
                    Hashtable hsVykazSucastiMajetku = new Hashtable();
                    hsVykazSucastiMajetku.Add("@p_DatumOD", datOd);
                    hsVykazSucastiMajetku.Add("@p_DatumDO", datDo);

                    callaza_i_sNameRpt = "VykazSucastiMajetku";
                    callaza_i_sLocation = "VykazSucastiMajetku";
                    callaza_i_htParams = hsVykazSucastiMajetku;

                    Thread tlac = new Thread(this.CALLAZA_m_ThreadTlac);
                    tlac.SetApartmentState(ApartmentState.STA);
                    tlac.Start();
                }
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TlacVykazSucastiMajetku: " + ex.Message);
            }
        }

        /// <summary>
        /// Prints the depreciation plan. When proportional depreciation (CALLAZA_HODPP = "Y") is
        /// ticked, the "to" date is first checked against a period end read from a stored
        /// procedure. The CALLAZA_CODPIS value then picks one of three layouts.
        /// </summary>
        private void CALLAZA_m_TlacOdpisovyPlan()
        {
            try
            {
                string datOd = this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                string datDo = this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;

                if (datOd == "" || datDo == "")
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Tlac_02");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
                else
                {
                    bool bTlacit = true;
                    if (this.CALLAZA_p_Items["CALLAZA_HODPP"].CALLAZA_p_ValueConverted == "Y")
                    {
                        ArrayList parList = new ArrayList();
                        // The procedure is called with the "from" date and the literal "1". Its
                        // name is built as "sp_" + namespace prefix + add-on code + "_DajUdaje".
                        parList.Add(this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted);
                        parList.Add("1");
                        CALLAZA.Base.StoredProcs.CALLAZA_ResultSP res = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DajUdaje", parList);
                        // If the call fails or returns no rows, the error is shown but bTlacit
                        // stays true, so the plan still prints without the period-end check.
                        if (!res.CALLAZA_p_IsError && !res.CALLAZA_p_IsResultTableNullRows)
                        {
                            DateTime datKoncaObdobia = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime(res.CALLAZA_p_ResultTable.Rows[0]["DatumKonObdobia"].ToString());
                            // The comparison is strict. A "to" date equal to DatumKonObdobia from
                            // the first result row still prints, and only a later date blocks the
                            // print.
                            if (CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime(this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted) > datKoncaObdobia)
                            {
                                this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacOdpisovyPlan_01"));
                                bTlacit = false;
                            }
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(res.CALLAZA_p_ErrorDescription);
                        }
                    }

                    if (bTlacit)
                    {
                        Hashtable hsKoncorocna = new Hashtable();
                        hsKoncorocna.Add("@p_datDolny", datOd);
                        hsKoncorocna.Add("@p_datHorny", datDo);
                        hsKoncorocna.Add("@Zoskupenie", this.CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_Value);
                        hsKoncorocna.Add("@p_Odpisy", this.CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value);
                        // The converted checkbox value is passed as-is, so "N" still reaches the
                        // report when the box is unticked or disabled.
                        hsKoncorocna.Add("@p_Pomerne", this.CALLAZA_p_Items["CALLAZA_HODPP"].CALLAZA_p_ValueConverted);
                        hsKoncorocna.Add("@p_Pobocka", this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                        hsKoncorocna.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);

                        // Layout choice: "4" gives OdpisovyPlan_UM, "1" gives OdpisovyPlan, and
                        // any other value, such as "2" or "3", gives OdpisovyPlan_Detail with an
                        // extra "@Detail" parameter. Only that last path reads CALLAZA_HODPD,
                        // which CALLAZA_m_HandleCODPIS forces to "N" for "1" and "4".
                        switch (this.CALLAZA_p_ZobrazOdpisy)
                        {
                            case "4":
                                this.callaza_i_sNameRpt = "OdpisovyPlan_UM";
                                this.callaza_i_sLocation = "OdpisovyPlan_UM";
                                break;
                            default:
                                if (this.CALLAZA_p_ZobrazOdpisy == "1")
                                {
                                    callaza_i_sNameRpt = "OdpisovyPlan";
                                    callaza_i_sLocation = "OdpisovyPlan";
                                }
                                else
                                {
                                    hsKoncorocna.Add("@Detail", this.CALLAZA_p_Items["CALLAZA_HODPD"].CALLAZA_p_ValueConverted);

                                    callaza_i_sNameRpt = "OdpisovyPlan_Detail";
                                    callaza_i_sLocation = "OdpisovyPlan_Detail";
                                }
                                break;
                        }

                        // The finished parameter table is stored last, after the name and
                        // location, and right before the thread that reads all three starts.
                        callaza_i_htParams = hsKoncorocna;

                        Thread tlac = new Thread(this.CALLAZA_m_ThreadTlac);
                        tlac.SetApartmentState(ApartmentState.STA);
                        tlac.Start();
                    }
                }

            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TlacOdpisovyPlan: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on the thread started by the print methods and shows the report from the three
        /// shared fields. An exception is reported in a message box from this thread instead of
        /// reaching the event handler, which has already returned.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView callaza_l_clsReportView = new CALLAZA_ReportView(this.CALLAZA_p_AddOn);
                // The report name carries the output suffix chosen by CALLAZA_OTVT or CALLAZA_OTVE only
                // for the year-end statement; the location folder never gets the suffix.
                callaza_l_clsReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + ex.Message);
            }
        }

        /// <summary>
        /// Maps the depreciation choice to the two checkboxes. "1" forces CALLAZA_HODPD to "N" and
        /// disables it, and leaves CALLAZA_HODPP enabled. "2" enables both. "3" enables
        /// CALLAZA_HODPD and disables CALLAZA_HODPP. "4" disables both and forces CALLAZA_HODPD to
        /// "N". CALLAZA_HODPP keeps its value when disabled.
        /// </summary>
        private void CALLAZA_m_HandleCODPIS()
        {
            try
            {
                if (this.CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "1" || this.CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "4")
                {
                    this.CALLAZA_p_Items["CALLAZA_HODPD"].CALLAZA_p_Value = "N";
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_HODPD", false);
                }
                else
                {
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_HODPD", true);
                }

                if (this.CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "3" || this.CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "4")
                {
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_HODPP", false);
                }
                else
                {
                    this.CALLAZA_m_SwitchItemEnable("CALLAZA_HODPP", true);
                }
            }
            catch (Exception ex)
            {
                // The exception is rewrapped with the form name. From CALLAZA_m_LoadForm it is
                // rethrown again to the load event.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleCODPIS :: " + ex.Message);
            }
        }

        /// <summary>
        /// Adjusts the form to the chosen report in five passes: hide unused controls, set the
        /// title, trim the grouping combo, hide the output-type controls, and show or hide the
        /// branch list. It then adds and selects the "-1" branch entry. It reads
        /// CALLAZA_p_TlacZostavy, so the property must be set first. Errors are shown, not
        /// rethrown, which leaves the form with whatever adjustments were already made.
        /// </summary>
        public void CALLAZA_m_Upravy()
        {
            try
            {
                switch (this.CALLAZA_p_TlacZostavy)
                {
                    case CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin:
                    case CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku:
                        // Securities register and asset-component statement use only the dates, so
                        // grouping, asset type, HZCV, CDRM and all depreciation controls are
                        // hidden.
                        this.CALLAZA_p_Items["CALLAZA_LORD"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_LVM"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_CVM"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_LDRM"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_LODPIS"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_HODPD"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_HODPP"].CALLAZA_p_SboItem.Visible = false;
                        break;
                    // The year-end statement keeps grouping and asset type but has no depreciation
                    // options.
                    case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                        this.CALLAZA_p_Items["CALLAZA_LODPIS"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_HODPD"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_HODPP"].CALLAZA_p_SboItem.Visible = false;
                        break;
                    // The depreciation plan keeps grouping and the depreciation controls and hides
                    // the asset-type and HZCV options.
                    case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                        this.CALLAZA_p_Items["CALLAZA_LVM"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_CVM"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_LDRM"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_SboItem.Visible = false;
                        break;
                    default:
                        this.CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);
                        break;
                }

                switch (this.CALLAZA_p_TlacZostavy)
                {
                    case CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin:
                        // Each title text is looked up by a message key, "CALLAZA_m_Upravy_01" to
                        // "_04", in the same order as the enum values.
                        this.CALLAZA_p_SboForm.Title = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Upravy_01");
                        break;

                    case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                        this.CALLAZA_p_SboForm.Title = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Upravy_02");
                        break;

                    case CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku:
                        this.CALLAZA_p_SboForm.Title = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Upravy_03");
                        break;

                    case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                        this.CALLAZA_p_SboForm.Title = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_Upravy_04");
                        break;
                }

                switch (this.CALLAZA_p_TlacZostavy)
                {
                    case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                        // BoSearchKey.psk_Index makes "10" and "11" positions in the grouping
                        // list, not item values. The depreciation plan keeps the full list, and
                        // the year-end statement loses one entry.
                        this.CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_SboComboBox.ValidValues.Remove("10", BoSearchKey.psk_Index);
                        break;

                    case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                        break;

                    default:
                        this.CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_SboComboBox.ValidValues.Remove("10", BoSearchKey.psk_Index);
                        this.CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_SboComboBox.ValidValues.Remove("11", BoSearchKey.psk_Index);
                        break;
                }

                switch (this.CALLAZA_p_TlacZostavy)
                {
                    case CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin:
                    case CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku:
                    case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                        // The output-type label and buttons stay visible only for the year-end
                        // statement, the one report that appends callaza_i_sTypVystupu to its
                        // name.
                        this.CALLAZA_p_Items["CALLAZA_LTVN"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_OTVT"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_OTVE"].CALLAZA_p_SboItem.Visible = false;
                        break;
                }

                switch (this.CALLAZA_p_TlacZostavy)
                {
                    case CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin:
                    case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                    case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                        // The asset-component statement never shows branches. For the other three
                        // reports, the branch combo is shown and filled from select 2 only when
                        // branches are enabled.
                        if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                        {
                            this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                            this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;

                            this.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false);
                        }
                        else
                        {
                            this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                            this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
                        }
                        break;

                    default:
                        this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
                        break;
                }
                // The "-1" entry is added after any database values and selected by its value; index -1
                // is no position. Its description is whatever message text callaza_i_sErrMsg held last.
                this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.ValidValues.Add("-1", callaza_i_sErrMsg);
                this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.Select("-1", BoSearchKey.psk_ByValue);
            }
            catch (Exception ex)
            {
                this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_Upravy: " + ex.Message);
            }
        }
        #endregion metody
    }
}
