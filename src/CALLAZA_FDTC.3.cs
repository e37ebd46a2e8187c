/*
 * Runs a report-printing form whose layout and print action depend on the report type held in
 * CALLAZA_p_TlacZostavy. On load it fills the date range and defaults from an add-on settings
 * query. CALLAZA_m_Upravy then hides items, sets the title and trims combo values for that type.
 * Pressing item "5" calls one print method per type. Three of them fill the shared fields
 * callaza_i_sNameRpt, callaza_i_sLocation and callaza_i_htParams and start CALLAZA_m_ThreadTlac on
 * an STA thread, which reads those fields to show the report. Date edits are checked on validation
 * and rolled back to the last accepted value kept in callaza_i_htValueOld, and the
 * depreciation-view combo decides which checkboxes can be edited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;


namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDTC : CALLAZA.Base.Form.CALLAZA_Form
    {
        //===============================================================================
        #region Constructor

        //-------------------------------------------------------------------------------
        /// <summary>
        /// Constructor pre formular tlace zostav
        /// </summary>
        /// <param name="callaza_a_clsAddOn">Trieda AddOn-u</param>
        /// <param name="callaza_a_sFormName">Meno formulara</param>
        public  CALLAZA_FDTC( CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Every field the handlers read is given a non-null start value here.
            // callaza_i_sTypVystupu starts as "", so the year-end report uses its base file name
            // until an output radio button is pressed.
            callaza_i_sErrMsg           = String.Empty;

            callaza_i_sNameRpt          = "";
            callaza_i_sLocation         = "";
            callaza_i_htParams          = new Hashtable();
            callaza_i_sTypVystupu       = "";

            callaza_i_htValueOld        = new Hashtable();

            callaza_i_sSelectNastaveniaAddOnu   = "";
            callaza_i_sSelectZoznamPobociek     = "";

            // The add-on must be stored before the two XML lookups below, because
            // CALLAZA_p_Bussiness reaches the business object through CALLAZA_p_AddOn. With the
            // order swapped, that getter would dereference a null add-on.
            callaza_i_clsAddOn          = callaza_a_clsAddOn;

            // Query 1 from the SQL source file is the settings select run in CALLAZA_m_LoadForm.
            // Query 2 is the branch list that CALLAZA_m_Upravy loads into the CALLAZA_CBPL combo.
            callaza_i_sSelectNastaveniaAddOnu   = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            callaza_i_sSelectZoznamPobociek     = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
        }

        #endregion
        //===============================================================================
        #region Parameters

        //-------------------------------------------------------------------------------
        /// <summary>
        /// Nastavenie Typu formulara
        /// </summary>
        public CALLAZA_e_TlacZostavy    CALLAZA_p_TlacZostavy
        {
            // CALLAZA_m_Upravy and the item-5 press handler both branch on this value, so it must
            // hold the final report type before CALLAZA_m_Upravy runs.
            get
            {
                return callaza_i_eTlacZostavy;
            }
            set
            {
                callaza_i_eTlacZostavy = value;
            }
        } // CALLAZA_p_TlacZostavy
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Vráti Aktuálny AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        } // CALLAZA_p_AddOn
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Vráti aktuálnu businessu
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                // Holds no object of its own; every read is delegated to the add-on's
                // CALLAZA_p_Bussiness.
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }

        } // CALLAZA_p_Bussiness
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Zobraz odpisy
        /// </summary>
        public String CALLAZA_p_ZobrazOdpisy
        {
            get
            {
                // Raw value of the CALLAZA_CODPIS combo. CALLAZA_m_HandleCODPIS reacts to "1", "3"
                // and "4", and CALLAZA_m_TlacOdpisovyPlan compares it with "4" and "1" to choose
                // the report file.
                return CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value;
            }
        }

        #endregion
        //===============================================================================
        #region Methods

        //-------------------------------------------------------------------------------
        /// <summary>
        /// Loaduje formular, nastavi hodnoty fieldov a parametre pripojenia
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // Declared outside the try so that the finally block can dispose it whether the query
            // succeeds or throws.
            CALLAZA_DataSupply  callaza_l_clsDataSupply = null;

            try
            {
                callaza_i_sErrMsg   = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                // Runs settings query 1. Only the first row is read, and any further rows are
                // ignored.
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectNastaveniaAddOnu);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    // When a settings row exists, the stored date range and the CALLAZA_HZCV flag
                    // are copied in through ValueConverted, taking the column values as the query
                    // returns them.
                    CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted     = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumOd"].CALLAZA_p_Value;
                    CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted     = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumDo"].CALLAZA_p_Value;
                    CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_ValueConverted     = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HZCV"].CALLAZA_p_Value;
                   
                } // if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 
                else
                {
                    // Without a settings row, the range falls back to the first and last day of
                    // the year from the business helpers, and CALLAZA_HZCV keeps whatever value
                    // the form already holds.
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EOD", CALLAZA_p_Bussiness.CALLAZA_m_VratPrvyDenVRoku());

                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDO", CALLAZA_p_Bussiness.CALLAZA_m_VratPoslednyDenVRoku());

                }//else

                // The depreciation view always starts at "1". CALLAZA_m_HandleCODPIS is called
                // directly so the checkbox states match this value without relying on a combo
                // event; with "1", the detail box becomes "N" and locked and the pro-rata box
                // stays editable.
                CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value = "1";
                CALLAZA_m_HandleCODPIS();

                // These saved dates are the rollback values used by
                // CALLAZA_m_VALIDATE_BeforeActionFALSE. That handler calls ToString on them, so
                // they have to be stored before the user can edit a date field.
                callaza_i_htValueOld["CALLAZA_EOD"] = CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                callaza_i_htValueOld["CALLAZA_EDO"] = CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;

            }//try
            catch (Exception by)
            {
                throw by;
            }
            finally
            {
                // The data supply stays null if the failure happened before it was created, so
                // this check keeps the finally block from throwing a second exception.
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                } // if (callaza_l_clsDataSupply != null)
            }//finally
        }//CALLAZA_m_LoadForm
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Event pri loade formulara
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's own values are set before the base load event runs, so the base handler
            // sees a filled form.
            CALLAZA_m_LoadForm();

            //Rodičovska
            base.CALLAZA_m_FormLoadEvent();
        }//CALLAZA_m_FormLoadEvent
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Záchytný bod tlacidla po stlaceni, akcia sa vykonala(BeforeAction = true )
        /// </summary>
        /// <param name="pVal">Event args udalosti</param>
        /// <param name="BubbleEvent">Bublovanie udalosti</param>
        /// 
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Only item "5" is handled, and the print runs in the before-action phase. BubbleEvent
            // is assigned only by the base call at the end.
            switch(pVal.ItemUID)
            {
                case "5":
                    // Each report type maps to one print method. A type with no case here prints
                    // nothing when the button is pressed.
                    switch (CALLAZA_p_TlacZostavy)
                    {
                        case CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin:
                            CALLAZA_m_TlacEvidencieCenin();
                            break;

                        case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                            CALLAZA_m_TlacKoncorocnyVykaz();
                            break;

                        case CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku:
                            CALLAZA_m_TlacVykazSucastiMajetku();
                            break;

                        case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                            CALLAZA_m_TlacOdpisovyPlan();
                            break;
                    
                    }//switch (CALLAZA_p_TlacZostavy)
                    break;
                default: break;
            }// switch (pVal.ItemUID)

            //Rodičovska
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }// CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE
        //-------------------------------------------------------------------------------
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The two radio buttons choose the output variant once the press has taken effect.
            // CALLAZA_OTVT clears the suffix and CALLAZA_OTVE sets "_E", which only the year-end
            // report appends to its file name.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_OTVT":
                    callaza_i_sTypVystupu = "";
                    break;

                case "CALLAZA_OTVE":
                    callaza_i_sTypVystupu = "_E";
                    break;
                    
                default: 
                    break;
            }// switch (pVal.ItemUID)

            //ÄŹalÅˇie veci sa robia v rodiÄŤovskom evente
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }// CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Metóda, ktorá sa vykoná ak je výber v combobox zmenený
        /// </summary>
        /// <param name="pVal">ItemEvent objekt, parameter zmenenej hodnoty</param>
        /// <param name="BubbleEvent">Bubbling Event</param>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The handler reacts only when the selection actually changed, so picking the same
            // value again leaves the checkbox locks untouched.
            if (pVal.ItemChanged)
            {
                String callaza_l_sItemUID = pVal.ItemUID;

                switch (callaza_l_sItemUID)
                {
                    // Reapplies the detail and pro-rata locks for the newly chosen depreciation
                    // view.
                    case "CALLAZA_CODPIS":
                        CALLAZA_m_HandleCODPIS();
                        break;

                }//switch (callaza_l_sItemUID)
            }//if (pVal.ItemChanged)

            //Rodičovska
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }//CALLAZA_m_COMBO_SELECT_BeforeActionFALSE 
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Metóda, ktorá sa vykoná pri validácii zmenenej položky, po akcií formulara
        /// </summary>
        /// <param name="pVal">ItemEvent objekt, parameter zmenenej hodnoty</param>
        /// <param name="BubbleEvent">Bubbling Event</param>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Only the two date fields are checked here; validation of any other item goes
            // straight to the base handler.
            String  callaza_l_sItemUID = pVal.ItemUID;

            switch (callaza_l_sItemUID)
            {
                case "CALLAZA_EDO":
                case "CALLAZA_EOD":
                    // Only changed date fields are checked. A field left as it was is not
                    // re-verified, and its rollback value stays the same.
                    if (pVal.ItemChanged)
                    {
                        // The check writes its message into the shared callaza_i_sErrMsg. If that
                        // message is empty, no box is shown, but the rollback still happens.
                        if (!CALLAZA_p_Bussiness.m_VerifySqlDateTime(CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted, out callaza_i_sErrMsg))
                        {
                            if (callaza_i_sErrMsg != "")
                            {
                                CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");

                            };//if (callaza_i_sErrMsg != "")

                            // Restores the last accepted date. Example: the stored value is the
                            // first day of the year; the user types a date the check rejects; the
                            // field returns to the first day of the year.
                            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted = callaza_i_htValueOld[pVal.ItemUID].ToString();

                        }//if (!CALLAZA_p_Bussiness.m_VerifySqlDateTime(CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted
                        else
                        {
                            // A date that passes the check becomes the new rollback value for the
                            // next failed edit of the same field.
                            callaza_i_htValueOld[pVal.ItemUID] = CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueConverted;
                        }
                    }//  if (pVal.ItemChanged)
                break;
            }//switch (callaza_l_sItemUID)

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }//CALLAZA_m_VALIDATE_BeforeActionFALSE
        //-------------------------------------------------------------------------------
        private void CALLAZA_m_TlacEvidencieCenin()
        {
            String                  callaza_l_sDatumOd      = "";
            String                  callaza_l_sDatumDo      = "";

            Object                  callaza_l_dtDatumOd     = new Object();
            Object                  callaza_l_dtDatumDo     = new Object();

            CALLAZA_TlacEvidenciaCenin  callaza_l_CALLAZA_MAJ_TC    = null;

            try
            {
                // The localized message "_01" serves as the loading text while the report is
                // produced.
                callaza_i_sErrMsg   = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Tlac_01");

                // Paired with CALLAZA_m_LoadingEnd in the finally block, so the loading state ends
                // after success, after the missing-date message and after an exception.
                CALLAZA_m_LoadingBegin(callaza_i_sErrMsg);

                // Unlike the other reports, this one is produced by CALLAZA_TlacEvidenciaCenin on
                // the current thread rather than through CALLAZA_m_ThreadTlac, so the handler
                // waits until it returns.
                callaza_l_CALLAZA_MAJ_TC = new CALLAZA_TlacEvidenciaCenin(CALLAZA_p_Bussiness);

                // Dates are read here through CALLAZA_m_GetItemValue and turned into text with
                // ToString, whereas the other print methods read ValueConverted.
                callaza_l_dtDatumOd = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EOD");
                callaza_l_dtDatumDo = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_EDO");

                callaza_l_sDatumOd  = callaza_l_dtDatumOd.ToString();
                callaza_l_sDatumDo  = callaza_l_dtDatumDo.ToString();

                // If either date is missing, the print stops with message "_02" and the report
                // object is never called.
                if (callaza_l_sDatumOd == "" || callaza_l_sDatumDo == "")
                {
                    callaza_i_sErrMsg   = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Tlac_02");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }//if (callaza_l_sDatumOd == "" || callaza_l_sDatumDo == "")
                else
                {
                    // The branch combo's value is parsed as an int. CALLAZA_m_Upravy always adds
                    // and selects "-1", so the combo has a value even when it is hidden.
                    callaza_l_CALLAZA_MAJ_TC.CALLAZA_m_TlacEvidenciaCenin(callaza_l_sDatumOd, callaza_l_sDatumDo, int.Parse(CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value));

                } //else
            }// try
            catch (Exception by)
            {
                // Failures, including int.Parse rejecting a non-numeric branch value, are shown
                // with the form and method name. They are not rethrown, so the item-press handler
                // still reaches its base call.
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_TlacEvidencieCenin: " + by.Message, 1, "", "", "");
            }//catch (Exception by)
            finally
            {
                CALLAZA_m_LoadingEnd();
            }
        } //CALLAZA_m_TlacEvidencieCenin
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Tlačí koncoročný výkaz
        /// </summary>
        private void CALLAZA_m_TlacKoncorocnyVykaz()
        {
            try
            {
                // The shared report fields are cleared first, so a run that stops at the date
                // check leaves them empty instead of holding an earlier report's values.
                callaza_i_sNameRpt       = "";
                callaza_i_sLocation      = "";
                callaza_i_htParams       = new Hashtable();

                String  callaza_l_sDatumOd      = CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                String  callaza_l_sDatumDo      = CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;

                if (callaza_l_sDatumOd == "" || callaza_l_sDatumDo == "")
                {
                    callaza_i_sErrMsg   = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,CALLAZA_p_FormName, "CALLAZA_m_Tlac_02");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }//if (callaza_l_sDatumOd == "" || callaza_l_sDatumDo == "")
                else
                {

                
                    // The only caller shown reaches this method just for
                    // callaza_e_KoncorocnyVykaz_nove, so this single case always matches there.
                    // Any other type would pass through without printing.
                    switch (CALLAZA_p_TlacZostavy)
                    {

                        case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                            {
                                Hashtable hashtable = new Hashtable();

                                // Besides the date range, the values come straight from the
                                // CALLAZA_CVM, CALLAZA_CORD, CALLAZA_HZCV, CALLAZA_CDRM and
                                // CALLAZA_CBPL items, and @Jazyk comes from the current message
                                // language.
                                hashtable.Add("@p_datDolny", callaza_l_sDatumOd);
                                hashtable.Add("@p_datHorny", callaza_l_sDatumDo);
                                hashtable.Add("@p_DruhMajetku", CALLAZA_p_Items["CALLAZA_CVM"].CALLAZA_p_Value);
                                hashtable.Add("@Zoskupenie", CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_Value);
                                hashtable.Add("@p_BezZostCenaVyradeneho", CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_Value);
                                hashtable.Add("@p_DruhMajetkuHN", CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_Value);
                                hashtable.Add("@p_Pobocka", CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
                                hashtable.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);

                                // callaza_i_sTypVystupu is "" or "_E" according to the chosen
                                // output radio button, so the report name becomes
                                // "KoncorocnaZostava_Nove" or "KoncorocnaZostava_Nove_E", while
                                // the location stays the same for both.
                                callaza_i_sNameRpt = "KoncorocnaZostava_Nove" + callaza_i_sTypVystupu;
                                callaza_i_sLocation = "KoncorocnaZostava_Nove";

                                callaza_i_htParams = hashtable;

                                // The report runs on its own STA thread so the viewer gets the
                                // single-threaded apartment it needs, and this handler returns at
                                // once. The thread reads callaza_i_sNameRpt, callaza_i_sLocation
                                // and callaza_i_htParams when it starts, so these fields must be
                                // fully set before Start and must not be changed while the report
                                // may still be loading.
                                Thread thread = new Thread(CALLAZA_m_ThreadTlac);
                                thread.SetApartmentState(ApartmentState.STA);
                                thread.Start();

                            }
                            break;

                    }//switch (CALLAZA_p_TlacZostavy)

                }//else
            }// try
            catch (Exception by)
            {
                // Errors raised while building parameters or starting the thread are shown here.
                // Errors inside the report thread are shown by CALLAZA_m_ThreadTlac itself.
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_TlacKoncorocnyVykaz: " + by.Message, 1, "", "", "");
            }//catch (Exception by)
        }//CALLAZA_m_TlacKoncorocnyVykaz
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Tlačí výkaz súčastí majetku
        /// </summary>
        private void CALLAZA_m_TlacVykazSucastiMajetku()
        {
            try
            {
                // Uses the same empty-date guard and the same "_02" message as the other reports.
                String  callaza_l_sDatumOd      = CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                String  callaza_l_sDatumDo      = CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;

                if (callaza_l_sDatumOd == "" || callaza_l_sDatumDo == "")
                {
                    callaza_i_sErrMsg   = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Tlac_02");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }//if (callaza_l_sDatumOd == "" || callaza_l_sDatumDo == "")
                else
                {
                    // This report takes only the date range: no branch, grouping or language
                    // parameter, and the output suffix is ignored, so name and location are the
                    // same string.
                    Hashtable hashtable = new Hashtable();

                    hashtable.Add("@p_DatumOD", callaza_l_sDatumOd);
                    hashtable.Add("@p_DatumDO", callaza_l_sDatumDo);

                    callaza_i_sNameRpt = "VykazSucastiMajetku";
                    callaza_i_sLocation = "VykazSucastiMajetku";

                    callaza_i_htParams = hashtable;

                    // Started the same way as the year-end report. The three shared fields set
                    // above must not change until the thread has read them.
                    Thread thread = new Thread(CALLAZA_m_ThreadTlac);
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();

                }//else
            }// try
            catch (Exception by)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_TlacVykazSucastiMajetku: " + by.Message, 1, "", "", "");
            }//catch (Exception by)
        }//CALLAZA_m_TlacVykazSucastiMajetku
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Tlačí odpisový plan
        /// </summary>
        private void CALLAZA_m_TlacOdpisovyPlan()
        {
            try
            {
                String  callaza_l_sDatumOd      = CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted;
                String  callaza_l_sDatumDo      = CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted;

                if (callaza_l_sDatumOd == "" || callaza_l_sDatumDo == "")
                {
                    callaza_i_sErrMsg   = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Tlac_02");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }//if (callaza_l_sDatumOd == "" || callaza_l_sDatumDo == "")
                else
                {
                    // Starts true, so printing goes ahead whenever the pro-rata check is off or
                    // cannot be completed. Only a period end earlier than the chosen end date sets
                    // it to false.
                    bool    callaza_l_bTest = true;

                    // The period-end check runs only when pro-rata depreciation (CALLAZA_HODPP) is
                    // "Y". The procedure gets the start date and "1" as its arguments.
                    if (CALLAZA_p_Items["CALLAZA_HODPP"].CALLAZA_p_ValueConverted== "Y")
                    {
                        ArrayList callaza_l_List = new ArrayList();
                        callaza_l_List.Add(CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_ValueConverted);
                        callaza_l_List.Add("1");

                        // The procedure name is built from "sp_", the add-on prefix namespace, the
                        // add-on code and "_DajUdaje". Only the DatumKonObdobia column of its
                        // first result row is used.
                        CALLAZA_ResultSP   callaza_l_clsResSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DajUdaje", callaza_l_List);

                        // On an error or an empty result, the comparison is skipped and the error
                        // description is shown, but callaza_l_bTest stays true, so the report is
                        // still started below.
                        if (! callaza_l_clsResSP.CALLAZA_p_IsError && ! callaza_l_clsResSP.CALLAZA_p_IsResultTableNullRows)
                        {
                            DateTime    callaza_l_dtDatumKonca = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime(callaza_l_clsResSP.CALLAZA_p_ResultTable.Rows[0]["DatumKonObdobia"].ToString());

                            // Example: if the procedure returns period end D and CALLAZA_EDO is D
                            // plus one day, message "_01" is shown and nothing prints. An end date
                            // equal to D passes.
                            if (CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime(CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted) > callaza_l_dtDatumKonca)
                            {
                                CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacOdpisovyPlan_01"), 1, "", "", "");
                                callaza_l_bTest = false;

                            } //if (CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime(CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_ValueConverted) > callaza_l_dtDatumKonca)
                        } //if (! callaza_l_clsResSP.CALLAZA_p_IsError && ! callaza_l_clsResSP.CALLAZA_p_IsResultTableNullRows)
                        else              
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsResSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    } //if (CALLAZA_p_Items["CALLAZA_HODPP"].CALLAZA_p_ValueConverted== "Y")

                    if (callaza_l_bTest)
                    {
                        Hashtable hashtable = new Hashtable();

                        hashtable.Add("@p_datDolny", callaza_l_sDatumOd);
                        hashtable.Add("@p_datHorny", callaza_l_sDatumDo);

                        hashtable.Add("@Zoskupenie", CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_Value);

                        // @p_Odpisy carries the raw view value and @p_Pomerne the pro-rata
                        // checkbox. The checkbox value is sent even when CALLAZA_m_HandleCODPIS
                        // has locked it for views "3" and "4", because locking does not reset its
                        // value.
                        hashtable.Add("@p_Odpisy", CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value);
                        hashtable.Add("@p_Pomerne", CALLAZA_p_Items["CALLAZA_HODPP"].CALLAZA_p_ValueConverted);
                        hashtable.Add("@p_Pobocka", CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);

                        hashtable.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);

                        // The view value picks the report. "4" uses OdpisovyPlan_UM without
                        // @Detail, and "1" uses OdpisovyPlan without @Detail. Any other value,
                        // such as "2" or "3", uses OdpisovyPlan_Detail and adds @Detail from
                        // CALLAZA_HODPD.
                        if(CALLAZA_p_ZobrazOdpisy=="4")
                        {
                            callaza_i_sNameRpt = "OdpisovyPlan_UM";
                            callaza_i_sLocation = "OdpisovyPlan_UM";

                        }
                        else if (CALLAZA_p_ZobrazOdpisy != "1")
                        {
                            hashtable.Add("@Detail", CALLAZA_p_Items["CALLAZA_HODPD"].CALLAZA_p_ValueConverted);

                            callaza_i_sNameRpt = "OdpisovyPlan_Detail";
                            callaza_i_sLocation = "OdpisovyPlan_Detail";
                        }
                        else
                        {
                            
                            callaza_i_sNameRpt = "OdpisovyPlan";
                            callaza_i_sLocation = "OdpisovyPlan";

                        }
                        // The parameter table is assigned just before the thread starts, so the
                        // thread sees the table that matches the report name chosen above.
                        callaza_i_htParams = hashtable;

                        Thread thread = new Thread(CALLAZA_m_ThreadTlac);
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();
                    }//if (callaza_l_bTest)
                }//else
            }// try
            catch (Exception by)
            {
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_TlacOdpisovyPlan: " + by.Message, 1, "", "", "");
            }//catch (Exception by)
        }//CALLAZA_m_TlacOdpisovyPlan
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Thread
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            // Runs on the STA worker thread started by a print method. It reads the three shared
            // report fields and hands them to a new CALLAZA_ReportView.
            try
            {
                CALLAZA_ReportView  callaza_l_clsReportView = new CALLAZA_ReportView(CALLAZA_p_AddOn);
                callaza_l_clsReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt,callaza_i_sLocation, callaza_i_htParams);
            }// try
            catch (Exception by)
            {
                // Exceptions on this worker thread have to be caught here, since an unhandled
                // exception on a .NET thread ends the process. The message box is raised from this
                // worker thread.
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + by.Message, 1, "", "", "");
            }//catch (Exception by)
        }//CALLAZA_m_ThreadTlac
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Handluje CODPIS
        /// </summary>
        private void CALLAZA_m_HandleCODPIS()
        {
            // Resulting states by view: "1" sets detail to "N" and locks it, leaving pro-rata
            // editable; "2" leaves both editable; "3" leaves detail editable and locks pro-rata;
            // "4" locks both, with detail set to "N".
            try
            {
                // Values "1" and "4" force the detail checkbox to "N" and lock it, which matches
                // the report choice in CALLAZA_m_TlacOdpisovyPlan, where only the other values use
                // @Detail. Values "3" and "4" lock the pro-rata checkbox.
                if ((CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "1") || (CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "4"))
                {
                    CALLAZA_p_Items["CALLAZA_HODPD"].CALLAZA_p_Value = "N";
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HODPD", false);
                }
                else
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HODPD", true);
                }//if ((CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "1") || (CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "4"))

                if((CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "3") || (CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "4"))
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HODPP", false);
                }
                else
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_HODPP", true);
                }//if ((CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "3") || (CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_Value == "4"))


            }// try
            catch (Exception by)
            {
                // Errors are rethrown with the form and method name in front, so
                // CALLAZA_m_LoadForm and the combo handler pass them on to their own callers.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleCODPIS :: " + by.Message);
            }//catch (Exception by)
        }// CALLAZA_m_HandleCODPIS

        //-------------------------------------------------------------------------------
        /// <summary>
        /// Menenie labelov a titulky
        /// </summary>
        public void CALLAZA_m_Upravy()
        {
            try
            {
             
                // First pass hides the items the report type does not use.
                // callaza_e_EvidenciaCenin and callaza_e_VykazSucastiMajetku lose grouping,
                // asset-kind and depreciation controls. The year-end report loses only the
                // depreciation controls, and the depreciation plan loses the asset-kind items.
                switch (CALLAZA_p_TlacZostavy)
                {
                    case CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin:
                    case CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku:
                        CALLAZA_p_Items["CALLAZA_LORD"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items["CALLAZA_LVM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_CVM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items["CALLAZA_LDRM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_LODPIS"].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_HODPD"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_HODPP"].CALLAZA_p_SboItem.Visible = false;

                        break;//CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin


                    case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:

                        CALLAZA_p_Items["CALLAZA_LODPIS"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_CODPIS"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_HODPD"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_HODPP"].CALLAZA_p_SboItem.Visible = false;

                        break;//CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove

                    case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                        CALLAZA_p_Items["CALLAZA_LVM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_CVM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_HZCV"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_LDRM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_SboItem.Visible = false;

                        break;//CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan

                    default:
                        // For any other type, an entry with an empty value is added to
                        // CALLAZA_CDRM, described by whatever text callaza_i_sErrMsg holds at that
                        // moment.
                        CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_SboComboBox.ValidValues.Add("", callaza_i_sErrMsg);
                        break;//default

                }//switch (CALLAZA_p_TlacZostavy)


                // The title comes from language keys "_01" to "_04", one per handled type. Any
                // other type keeps its current title.
                switch (CALLAZA_p_TlacZostavy)
                {
                    case CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin:
                        CALLAZA_p_SboForm.Title = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Upravy_01");
                        break;
                    case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                        CALLAZA_p_SboForm.Title = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Upravy_02");
                        break;
                    case CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku:
                        CALLAZA_p_SboForm.Title = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Upravy_03");
                        break;
                    case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                        CALLAZA_p_SboForm.Title = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_Upravy_04");
                        break;

                }//switch (CALLAZA_p_TlacZostavy)

                switch (CALLAZA_p_TlacZostavy)
                {

                    // Grouping options: the year-end report drops value "10", and the depreciation
                    // plan keeps both. Every other type drops "10" and "11", including the two
                    // whose grouping combo is already hidden.
                    case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                        ((ValidValues)CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_SboComboBox.ValidValues).Remove("10", BoSearchKey.psk_ByValue);
                        break;//CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove

                    case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                        break;//CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan

                    default:
                        ((ValidValues)CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_SboComboBox.ValidValues).Remove("10", BoSearchKey.psk_ByValue);
                        ((ValidValues)CALLAZA_p_Items["CALLAZA_CORD"].CALLAZA_p_SboComboBox.ValidValues).Remove("11", BoSearchKey.psk_ByValue);
                        break;//default

                }//switch (CALLAZA_p_TlacZostavy)


                switch (CALLAZA_p_TlacZostavy)
                {
                    case CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin:
                    case CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku:
                    case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:
                        // The output radio buttons stay visible only for
                        // callaza_e_KoncorocnyVykaz_nove, the one report whose file name uses the
                        // "_E" suffix.
                        CALLAZA_p_Items["CALLAZA_LTVN"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_OTVT"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_OTVE"].CALLAZA_p_SboItem.Visible = false;
                        break;


                }//switch (CALLAZA_p_TlacZostavy)


                switch (CALLAZA_p_TlacZostavy)
                {
                    case CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin:
                    case CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove:
                    case CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan:

                        // The branch combo is shown and filled from query 2 only when branches are
                        // enabled. callaza_e_VykazSucastiMajetku and any other type never show it.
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
                        }//if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    
                        break;//switch CALLAZA_e_TlacZostavy


                        default:
                        CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
                        break;

                }//switch (CALLAZA_p_TlacZostavy)


                // Runs for every type after any database values have been loaded, so "-1" always
                // exists and starts selected. The print methods read "-1" from CALLAZA_CBPL unless
                // the user picks a branch.
                CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.ValidValues.Add("-1", callaza_i_sErrMsg);
                CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox.Select("-1", BoSearchKey.psk_ByValue);

            }// try
            catch (Exception by)
            {
                // Errors are shown rather than rethrown. Any hiding, title or combo changes made
                // before the failure stay applied.
                CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_Upravy: " + by.Message, 1, "", "", "");
            }//catch (Exception by)
        }// CALLAZA_m_Upravy
        #endregion
    }// CALLAZA_FDTC
}// CALLAZA
