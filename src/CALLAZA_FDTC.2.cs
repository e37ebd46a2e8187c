/*
 * Runs a report-parameter dialog for an SAP Business One add-on, where the user sets a date range
 * and options and then prints one of four reports chosen by CALLAZA_p_TlacZostavy. The constructor
 * reads two SQL statements from the form's XML source. CALLAZA_m_Upravy shapes the layout, title
 * and combo values for the chosen report, and the load event fills default dates and option
 * states. Pressing item "5" sends control to one print method. Three of these methods fill the
 * shared fields callaza_i_sNameRpt, callaza_i_sLocation and callaza_i_htParams, then start an STA
 * thread that reads those fields and shows the report. The fourth prints directly on the calling
 * thread. The VALIDATE handler and callaza_i_htValueOld together restore the last accepted date
 * when an entry is rejected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;

using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.AddOn;
using CALLAZA.MAJETOK.base1;
using CALLAZA.Base.MatrixConnection;
using CALLAZA.Base.DataSupply;
using CALLAZA.MAJETOK;

using MAJETOK.DatabaseConnect;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDTC : CALLAZA_Form
    {
        #region constructor

        /// <summary>
        /// Sets every instance field to a known empty state, then loads two SELECT statements from
        /// the form's SQL source file by index. Statement 1 is the add-on settings query that
        /// CALLAZA_m_LoadForm reads for default dates. Statement 2 is the branch list that
        /// CALLAZA_m_Upravy uses to fill the CALLAZA_CBPL combo.
        /// </summary>
        public CALLAZA_FDTC( CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject )
            : base( callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject )
            
        {
            // callaza_i_sErrMsg is a shared holder for every localized text the form loads: error
            // messages, the loading caption, and the captions later given to the added combo
            // entries.
            callaza_i_sErrMsg = string.Empty;

            callaza_i_sNameRpt = "";
            callaza_i_sLocation = "";
            callaza_i_htParams = new Hashtable();
            callaza_i_sTypVystupu = "";

            // Maps a date item UID to its last accepted converted value. The VALIDATE handler
            // writes back into the item from here when a new entry fails the date check.
            callaza_i_htValueOld = new Hashtable();

            callaza_i_sSelectNastaveniaAddOnu = "";
            callaza_i_sSelectZoznamPobociek = "";

            // This must be assigned before the two lookups below. CALLAZA_p_Bussiness reaches the
            // business object through CALLAZA_p_AddOn, which returns this field, so a null here
            // would make those calls fail.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            callaza_i_sSelectNastaveniaAddOnu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( base.CALLAZA_p_SqlSourceFileName, 1 );
            callaza_i_sSelectZoznamPobociek = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml( base.CALLAZA_p_SqlSourceFileName, 2 );
        }

        #endregion

        #region public properties

        /// <summary>
        /// citam volbu tlacenej zostavy z private property preberanej od zdrojoveho formulara
        /// </summary>
        public CALLAZA_e_TlacZostavy CALLAZA_p_TlacZostavy
        {
            get
            {
                return callaza_i_eTlacZostavy;
            }

            // Set this before CALLAZA_m_Upravy runs and before the user presses item "5". Both
            // switch on this value, and a value that matches no case leaves the print button doing
            // nothing.
            set
            {
                callaza_i_eTlacZostavy = value;
            }
        }

        /// <summary>
        /// cita uloha addonu
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// This is resolved again on each access through the add-on object and is not cached on the
        /// form.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// cita zobrazovanie odpisov pri odpisovom pline majetk
        /// </summary>
        public string CALLAZA_p_ZobrazOdpisy
        {
            get
            {
                // Returns the raw combo value, not the converted one. CALLAZA_m_HandleCODPIS
                // compares it with "1", "3" and "4", and CALLAZA_m_TlacOdpisovyPlan picks the
                // report layout from it.
                return base.CALLAZA_p_Items[ "CALLAZA_CODPIS" ].CALLAZA_p_Value;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// load form CALLAZA_FDTC
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // Starts as null so that the finally block disposes the data object only when the
            // query actually produced one.
            CALLAZA_DataSupply callaza_l_clsData = null;

            try
            {
                // The text is only stored in the shared field here and is not shown by this
                // method. It is the value that later captions get if nothing overwrites it in
                // between.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01" );

                // Runs settings statement 1. Only the first row is read, from its columns DatumOd,
                // DatumDo and CALLAZA_HZCV. Any further rows are ignored.
                callaza_l_clsData = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply( callaza_i_sSelectNastaveniaAddOnu );
                
                // When the settings query returns no row, the dates default to the first and last
                // day of the current year, and CALLAZA_HZCV is left as it was.
                if  ( callaza_l_clsData.CALLAZA_p_Rows.Count > 0 )
                {
                    base.CALLAZA_p_Items[ "CALLAZA_EOD" ].CALLAZA_p_ValueConverted = callaza_l_clsData.CALLAZA_p_Rows[ 0 ].CALLAZA_p_Columns[ "DatumOd" ].CALLAZA_p_Value;
                    base.CALLAZA_p_Items[ "CALLAZA_EDO" ].CALLAZA_p_ValueConverted = callaza_l_clsData.CALLAZA_p_Rows[ 0 ].CALLAZA_p_Columns[ "DatumDo" ].CALLAZA_p_Value;
                    base.CALLAZA_p_Items[ "CALLAZA_HZCV" ].CALLAZA_p_ValueConverted = callaza_l_clsData.CALLAZA_p_Rows[ 0 ].CALLAZA_p_Columns[ "CALLAZA_HZCV" ].CALLAZA_p_Value;
                }
                else
                {
                    this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EOD", CALLAZA_p_Bussiness.CALLAZA_m_VratPrvyDenVRoku() );
                    this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EDO", CALLAZA_p_Bussiness.CALLAZA_m_VratPoslednyDenVRoku() );
                }

                // Forces the depreciation display option to "1" and applies its rules at once.
                // Traced through CALLAZA_m_HandleCODPIS, "1" matches the first test, so
                // CALLAZA_HODPD becomes "N" and is disabled. It fails the second test ("3" or
                // "4"), so CALLAZA_HODPP stays enabled.
                base.CALLAZA_p_Items[ "CALLAZA_CODPIS" ].CALLAZA_p_Value = "1";
                this.CALLAZA_m_HandleCODPIS();

                // Takes a snapshot of both dates after the defaults are applied, so the VALIDATE
                // handler has a value to roll back to. Without these keys, the Hashtable indexer
                // would return null on the first rejected entry, and ToString on it would throw.
                callaza_i_htValueOld[ "CALLAZA_EOD" ] = base.CALLAZA_p_Items[ "CALLAZA_EOD" ].CALLAZA_p_ValueConverted;
                callaza_i_htValueOld[ "CALLAZA_EDO" ] = base.CALLAZA_p_Items[ "CALLAZA_EDO" ].CALLAZA_p_ValueConverted;
            }
            catch( Exception e )
            {
                throw e;
            }
            finally
            {
                // Runs on success and on failure alike, so the data object from the settings query
                // is disposed even when filling an item throws.
                if( callaza_l_clsData != null )
                {
                    callaza_l_clsData.Dispose();
                }
            }
        }
        #endregion

        #region protected methods

        /// <summary>
        /// event LOAD
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's own fields and defaults are filled before the base class's load handling
            // runs.
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// ITEM_PRESSED
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE( ref ItemEvent pVal, out Boolean BubbleEvent )
        {
            // The report is started in the before-action phase of the press on item "5". Control
            // returns here only after a print method returns, which means after any synchronous
            // print has finished or after a print thread has been started.
            if ( pVal.ItemUID == "5" )
            {
                switch( CALLAZA_p_TlacZostavy )
                {
                    case ( CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin ):
                    {
                        this.CALLAZA_m_TlacEvidencieCenin();
                        break;
                    }

                    case ( CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove ):
                    {
                        this.CALLAZA_m_TlacKoncorocnyVykaz();
                        break;
                    }

                    case ( CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku ):
                    {
                        this.CALLAZA_m_TlacVykazSucastiMajetku();
                        break;
                    }

                    case ( CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan ):
                    {
                        this.CALLAZA_m_TlacOdpisovyPlan();
                        break;
                    }

                    // No report type other than these four is printed, and no message tells the
                    // user so.
                    default:
                    {
                        break;
                    }
                }
            }

            // The base handler assigns BubbleEvent only after the print method has already run.
            // Its decision therefore cannot stop a report that was started above.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE( ref pVal, out BubbleEvent );
        }

        /// <summary>
        /// ITEM_PRESSED
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE( ref ItemEvent pVal, out Boolean BubbleEvent )
        {
            // The two radio buttons only set the suffix for the year-end report name. The suffix
            // is read later, when that report is printed.
            switch( pVal.ItemUID )
            {
                case "CALLAZA_OTVT":
                    // Only the year-end statement uses this suffix. Both radio buttons are hidden
                    // for the other three reports in CALLAZA_m_Upravy, so there the suffix stays
                    // "".
                    callaza_i_sTypVystupu = "";
                    break;

                case "CALLAZA_OTVE":
                    // With this suffix the year-end report name becomes
                    // "KoncorocnaZostava_Nove_E", while its location keeps the name without the
                    // suffix.
                    callaza_i_sTypVystupu = "_E";
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE( ref pVal, out BubbleEvent );
        }

        /// <summary>
        /// COMBO_SELECT
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE( ref ItemEvent pVal, out Boolean BubbleEvent )
        {
            // ItemChanged filters out selections that keep the current value, so the enable rules
            // are applied again only on a real change.
            if( pVal.ItemChanged )
            {
                switch( pVal.ItemUID )
                {
                    case( "CALLAZA_CODPIS" ):
                    {
                        this.CALLAZA_m_HandleCODPIS();
                        break;
                    }

                    default:
                    {
                        break;
                    }
                }
            }

            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE( ref pVal, out BubbleEvent );
        }

        /// <summary>
        /// VALIDATE
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE( ref ItemEvent pVal, out Boolean BubbleEvent )
        {
            // Both date fields share one validation path. The item UID is also the key into
            // callaza_i_htValueOld, so each field rolls back to its own last accepted value.
            switch( pVal.ItemUID )
            {
                case ( "CALLAZA_EDO" ) :
                case ( "CALLAZA_EOD" ) :
                {
                    if( pVal.ItemChanged ) 
                    {
                        // Checks the converted value as an SQL date. The check also puts its
                        // message into the shared callaza_i_sErrMsg, which replaces any text
                        // stored there earlier.
                        if( CALLAZA_p_Bussiness.m_VerifySqlDateTime( base.CALLAZA_p_Items[ pVal.ItemUID ].CALLAZA_p_ValueConverted, out callaza_i_sErrMsg ) == false )
                        {
                            // A failed check with an empty message still rolls the value back, but
                            // shows no message box.
                            if( callaza_i_sErrMsg != "" ) 
                            {
                                CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( callaza_i_sErrMsg, 1, "", "", "" );
                            }

                            // Puts back the value stored at load or after the last accepted edit,
                            // so the field never keeps a value that failed the check.
                            base.CALLAZA_p_Items[ pVal.ItemUID ].CALLAZA_p_ValueConverted = callaza_i_htValueOld[ pVal.ItemUID ].ToString();
                        }
                        else
                        {
                            // An accepted value becomes the new rollback point for later failed
                            // edits of the same field.
                            callaza_i_htValueOld[ pVal.ItemUID ] = base.CALLAZA_p_Items[ pVal.ItemUID ].CALLAZA_p_ValueConverted;
                        }
                    }

                    break;
                }

                default:
                {
                    break;
                }
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE( ref pVal, out BubbleEvent );
        }
        #endregion

        #region callaza_form_procedures

        /// <summary>
        /// Prints the valuables register on the calling thread, using a dedicated printing class
        /// rather than the report thread. Unlike the other three prints, it reads the dates with
        /// CALLAZA_m_GetItemValue from the SBO form and wraps the work in the base loading
        /// indicator.
        /// </summary>
        private void CALLAZA_m_TlacEvidencieCenin()
        {
            try
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Tlac_01" );

                // The loading indicator shows text Tlac_01. LoadingEnd in the finally block closes
                // it after a printout, after the empty-date message, or after an exception.
                base.CALLAZA_m_LoadingBegin( callaza_i_sErrMsg );

                CALLAZA_TlacEvidenciaCenin callaza_l_clsEvCenin = new CALLAZA_TlacEvidenciaCenin( CALLAZA_p_Bussiness );

                String callaza_l_sDatOd = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EOD" ).ToString();
                String callaza_l_sDatDo = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue( base.CALLAZA_p_SboForm, "CALLAZA_EDO" ).ToString();

                // If either date is empty, the print stops with message Tlac_02, and the loading
                // indicator is still closed in the finally block.
                if( callaza_l_sDatOd == "" || callaza_l_sDatDo == "" )
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Tlac_02" );

                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( callaza_i_sErrMsg, 1, "", "", "" );
                }
                else
                {
                    // The branch combo value is parsed as an int. "-1" is the entry added and
                    // selected in CALLAZA_m_Upravy, so it parses even when the branch list is
                    // hidden.
                    callaza_l_clsEvCenin.CALLAZA_m_TlacEvidenciaCenin( callaza_l_sDatOd, callaza_l_sDatDo, int.Parse( base.CALLAZA_p_Items[ "CALLAZA_CBPL" ].CALLAZA_p_Value ) );
                }
            }
            catch( Exception e )
            {
                // An exception is shown to the user with the form and method name as a prefix and
                // is not passed to the caller, so the event handler carries on normally.
                base.CALLAZA_p_SboApplication.MessageBox( base.CALLAZA_p_FormName + ".CALLAZA_m_TlacEvidencieCenin: " + e.Message, 1, "", "", "" );
            }
            finally
            {
                base.CALLAZA_m_LoadingEnd();
            }
        }

        /// <summary>
        /// Builds the year-end report request and hands it to the print thread. The three shared
        /// report fields are cleared first, so values from a previous print never stay partly set.
        /// </summary>
        private void CALLAZA_m_TlacKoncorocnyVykaz()
        {
            try
            {
                callaza_i_sNameRpt = "";
                callaza_i_sLocation = "";
                callaza_i_htParams = new Hashtable();

                String callaza_l_sDatOd = CALLAZA_p_Items[ "CALLAZA_EOD" ].CALLAZA_p_ValueConverted;
                String callaza_l_sDatDo = CALLAZA_p_Items[ "CALLAZA_EDO" ].CALLAZA_p_ValueConverted;

                if( callaza_l_sDatOd == "" || callaza_l_sDatDo == "" )
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Tlac_02" );

                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( callaza_i_sErrMsg, 1, "", "", "" );
                }
                else
                {
                    // Only the _nove variant builds parameters. For any other value this method
                    // finishes silently, without starting a thread.
                    if( CALLAZA_p_TlacZostavy == CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove )
                    {
                        Hashtable callaza_l_htParams = new Hashtable();
                        // The key "Schema@" carries the company database name. The other keys are
                        // report parameter names. Dates come from the converted values, and every
                        // combo and the CALLAZA_HZCV check box pass their raw CALLAZA_p_Value.
                        callaza_l_htParams.Add( "Schema@", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB );
                        callaza_l_htParams.Add( "@p_datDolny", callaza_l_sDatOd );
                        callaza_l_htParams.Add( "@p_datHorny", callaza_l_sDatDo );
                        callaza_l_htParams.Add( "@p_DruhMajetku", CALLAZA_p_Items[ "CALLAZA_CVM" ].CALLAZA_p_Value );
                        callaza_l_htParams.Add( "@Zoskupenie", CALLAZA_p_Items[ "CALLAZA_CORD" ].CALLAZA_p_Value );
                        callaza_l_htParams.Add( "@p_BezZostCenaVyradeneho", CALLAZA_p_Items[ "CALLAZA_HZCV" ].CALLAZA_p_Value );
                        callaza_l_htParams.Add( "@p_DruhMajetkuHN", CALLAZA_p_Items[ "CALLAZA_CDRM" ].CALLAZA_p_Value );
                        // The branch value is always present, because CALLAZA_m_Upravy adds and
                        // selects the "-1" entry.
                        callaza_l_htParams.Add( "@p_Pobocka", CALLAZA_p_Items[ "CALLAZA_CBPL" ].CALLAZA_p_Value );
                        callaza_l_htParams.Add( "@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng );

                        // The output-type suffix chosen with CALLAZA_OTVT or CALLAZA_OTVE goes on
                        // the report name only, not the location. So "KoncorocnaZostava_Nove_E" is
                        // looked up in the "KoncorocnaZostava_Nove" folder.
                        callaza_i_sNameRpt = "KoncorocnaZostava_Nove" + callaza_i_sTypVystupu;
                        callaza_i_sLocation = "KoncorocnaZostava_Nove";
                        callaza_i_htParams = callaza_l_htParams;

                        // The thread gets no arguments. CALLAZA_m_ThreadTlac reads the three
                        // shared fields set just above. The apartment state has to be set before
                        // Start, because SetApartmentState throws once the thread is running.
                        Thread threadTlac = new Thread( CALLAZA_m_ThreadTlac );
                        threadTlac.SetApartmentState( ApartmentState.STA );
                        threadTlac.Start();
                    }
                }
            }
            catch( Exception e )
            {
                base.CALLAZA_p_SboApplication.MessageBox( base.CALLAZA_p_FormName + ".CALLAZA_m_TlacKoncorocnyVykaz: " + e.Message, 1, "", "", "" );
            }
            finally
            {
            }
        }

        /// <summary>
        /// Builds the asset components report, which takes only the company schema and the date
        /// range. Its report name and location are the same string.
        /// </summary>
        private void CALLAZA_m_TlacVykazSucastiMajetku()
        {
            try
            {
                String callaza_l_sDatOd = CALLAZA_p_Items[ "CALLAZA_EOD" ].CALLAZA_p_ValueConverted;
                String callaza_l_sDatDo = CALLAZA_p_Items[ "CALLAZA_EDO" ].CALLAZA_p_ValueConverted;

                if( callaza_l_sDatOd == "" || callaza_l_sDatDo == "" )
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Tlac_02" );

                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( callaza_i_sErrMsg, 1, "", "", "" );
                }
                else
                {
                    // This report gets no branch, grouping or asset-kind parameter, which matches
                    // the items that CALLAZA_m_Upravy hides for it.
                    Hashtable callaza_l_htParams = new Hashtable();
                    callaza_l_htParams.Add( "Schema@", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB );
                    callaza_l_htParams.Add( "@p_DatumOD", callaza_l_sDatOd );
                    callaza_l_htParams.Add( "@p_DatumDO", callaza_l_sDatDo );

                    callaza_i_sNameRpt = "VykazSucastiMajetku";
                    callaza_i_sLocation = "VykazSucastiMajetku";
                    callaza_i_htParams = callaza_l_htParams;

                    // The report runs on the same kind of STA thread as the year-end report and
                    // reads the shared fields set above. No loading indicator is used here.
                    Thread threadTlac = new Thread( CALLAZA_m_ThreadTlac );
                    threadTlac.SetApartmentState( ApartmentState.STA );
                    threadTlac.Start();
                }
            }
            catch( Exception e )
            {
                base.CALLAZA_p_SboApplication.MessageBox( base.CALLAZA_p_FormName + ".CALLAZA_m_TlacVykazSucastiMajetku: " + e.Message, 1, "", "", "" );
            }
            finally
            {
            }
        }

        /// <summary>
        /// Builds the depreciation plan request. When proportional depreciation (CALLAZA_HODPP =
        /// "Y") is checked, the end date is first compared with a period end taken from the
        /// database. A later end date blocks printing.
        /// </summary>
        private void CALLAZA_m_TlacOdpisovyPlan()
        {
            try
            {
                String callaza_l_sDatOd = CALLAZA_p_Items[ "CALLAZA_EOD" ].CALLAZA_p_ValueConverted;
                String callaza_l_sDatDo = CALLAZA_p_Items[ "CALLAZA_EDO" ].CALLAZA_p_ValueConverted;

                if( callaza_l_sDatOd == "" || callaza_l_sDatDo == "" )
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Tlac_02" );

                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( callaza_i_sErrMsg, 1, "", "", "" );
                }
                else
                {
                    // This flag becomes false only when the end date is past the period end, so
                    // every other path still allows printing.
                    Boolean callaza_l_bDovolitTlac = true;

                    if( CALLAZA_p_Items[ "CALLAZA_HODPP" ].CALLAZA_p_ValueConverted == "Y" )
                    {
                        // The stored procedure receives the start date and the fixed value "1", in
                        // that order. Its name is built as "sp_" + namespace prefix + add-on code
                        // + "_DajUdaje".
                        ArrayList callaza_l_clsHodnotyParametrov = new ArrayList();
                        callaza_l_clsHodnotyParametrov.Add( CALLAZA_p_Items[ "CALLAZA_EOD" ].CALLAZA_p_ValueConverted );
                        callaza_l_clsHodnotyParametrov.Add( "1" );

                        CALLAZA_ResultSP CALLAZA_l_clsVysledokUlohySP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure( "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DajUdaje", callaza_l_clsHodnotyParametrov );
                        
                        // Only a successful call that returns rows is checked, and only
                        // DatumKonObdobia in the first row is read. Both values are turned into
                        // DateTime before they are compared.
                        if( CALLAZA_l_clsVysledokUlohySP.CALLAZA_p_IsError == false && CALLAZA_l_clsVysledokUlohySP.CALLAZA_p_IsResultTableNullRows == false )
                        {
                            DateTime callaza_l_datKoniecObdobia = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime( CALLAZA_l_clsVysledokUlohySP.CALLAZA_p_ResultTable.Rows[ 0 ][ "DatumKonObdobia" ].ToString() );

                            // The test is strictly greater than, so an end date equal to the
                            // period end still prints. A date one day later shows message
                            // TlacOdpisovyPlan_01 and prints nothing.
                            if( CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime( CALLAZA_p_Items[ "CALLAZA_EDO" ].CALLAZA_p_ValueConverted ) > callaza_l_datKoniecObdobia )
                            {
                                CALLAZA_p_SboApplication.MessageBox( CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_TlacOdpisovyPlan_01" ), 1, "", "", "" );
                                callaza_l_bDovolitTlac = false;
                            }
                        }
                        else
                        {
                            // An error or an empty result shows the procedure's error description.
                            // The flag is not cleared here, so the plan is still printed without
                            // the period check.
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox( CALLAZA_l_clsVysledokUlohySP.CALLAZA_p_ErrorDescription, 1, "", "", "" );
                        }
                    }

                    if( callaza_l_bDovolitTlac )
                    {
                        Hashtable callaza_l_htParams = new Hashtable();
                        callaza_l_htParams.Add( "Schema@", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB );
                        // @p_Vystup is always passed as an empty string.
                        callaza_l_htParams.Add( "@p_Vystup", "" );
                        callaza_l_htParams.Add( "@p_datDolny", callaza_l_sDatOd );
                        callaza_l_htParams.Add( "@p_datHorny", callaza_l_sDatDo );
                        callaza_l_htParams.Add( "@Zoskupenie", CALLAZA_p_Items[ "CALLAZA_CORD" ].CALLAZA_p_Value );
                        callaza_l_htParams.Add( "@p_Odpisy", CALLAZA_p_Items[ "CALLAZA_CODPIS" ].CALLAZA_p_Value );
                        // Proportional mode is passed as the converted check-box value, the same
                        // "Y" test used above. Disabling CALLAZA_HODPP in CALLAZA_m_HandleCODPIS
                        // does not change this value.
                        callaza_l_htParams.Add( "@p_Pomerne", CALLAZA_p_Items[ "CALLAZA_HODPP" ].CALLAZA_p_ValueConverted );
                        callaza_l_htParams.Add( "@p_Pobocka", CALLAZA_p_Items[ "CALLAZA_CBPL" ].CALLAZA_p_Value );
                        callaza_l_htParams.Add( "@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng );

                        // The value of CALLAZA_CODPIS picks the report. "4" gives the _UM layout,
                        // "1" the plain plan, and any other value the _Detail layout. Only _Detail
                        // gets the extra @Detail parameter.
                        if( CALLAZA_p_ZobrazOdpisy == "4" )
                        {
                            callaza_i_sNameRpt = "OdpisovyPlan_UM";
                            callaza_i_sLocation = "OdpisovyPlan_UM";
                        }
                        else if ( CALLAZA_p_ZobrazOdpisy != "1" )
                        {
                            callaza_l_htParams.Add( "@Detail", CALLAZA_p_Items[ "CALLAZA_HODPD" ].CALLAZA_p_ValueConverted );
                            callaza_i_sNameRpt = "OdpisovyPlan_Detail";
                            callaza_i_sLocation = "OdpisovyPlan_Detail";
                        }
                        else
                        {
                            callaza_i_sNameRpt = "OdpisovyPlan";
                            callaza_i_sLocation = "OdpisovyPlan";
                        }

                        // The parameter table is published only after any @Detail entry has been
                        // added, so the thread sees the complete set.
                        callaza_i_htParams = callaza_l_htParams;

                        Thread threadTlac = new Thread( CALLAZA_m_ThreadTlac );
                        threadTlac.SetApartmentState( ApartmentState.STA );
                        threadTlac.Start();
                    }
                }
            }
            catch( Exception e )
            {
                base.CALLAZA_p_SboApplication.MessageBox( base.CALLAZA_p_FormName + ".CALLAZA_m_TlacOdpisovyPlan: " + e.Message, 1, "", "", "" );
            }
        }

        /// <summary>
        /// Runs on the print thread and creates a new report view for each print, reading the name,
        /// location and parameters from the shared fields. A failure is caught and shown in a
        /// message box, because an unhandled exception on a worker thread would end the process.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView callaza_l_clsView = new CALLAZA_ReportView( CALLAZA_p_AddOn );
                callaza_l_clsView.CALLAZA_m_ShowReport( callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams );
            }
            catch( Exception e )
            {
                base.CALLAZA_p_SboApplication.MessageBox( base.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + e.Message, 1, "", "", "" );
            }
        }

        /// <summary>
        /// metoda spravuje enable & disable itemov podla obsahu itemu CALLAZA_CODPIS
        /// </summary>
        private void CALLAZA_m_HandleCODPIS()
        {
            // Rules for each value of CALLAZA_CODPIS. "1" sets CALLAZA_HODPD to "N" and disables
            // it, and enables CALLAZA_HODPP. "3" enables CALLAZA_HODPD and disables CALLAZA_HODPP.
            // "4" sets CALLAZA_HODPD to "N" and disables both. Any other value enables both.
            try
            {
                if( base.CALLAZA_p_Items[ "CALLAZA_CODPIS" ].CALLAZA_p_Value == "1" || base.CALLAZA_p_Items[ "CALLAZA_CODPIS" ].CALLAZA_p_Value == "4" )
                {
                    base.CALLAZA_p_Items[ "CALLAZA_HODPD" ].CALLAZA_p_Value = "N";
                    base.CALLAZA_m_SwitchItemEnable( "CALLAZA_HODPD", false );
                }
                else
                {
                    base.CALLAZA_m_SwitchItemEnable( "CALLAZA_HODPD", true );
                }

                // Disabling CALLAZA_HODPP does not reset its value. A "Y" left from before still
                // reaches @p_Pomerne and still triggers the period check in the plan print.
                if( base.CALLAZA_p_Items[ "CALLAZA_CODPIS" ].CALLAZA_p_Value == "3" || base.CALLAZA_p_Items[ "CALLAZA_CODPIS" ].CALLAZA_p_Value == "4" )
                {
                    base.CALLAZA_m_SwitchItemEnable( "CALLAZA_HODPP", false );
                }
                else
                {
                    base.CALLAZA_m_SwitchItemEnable( "CALLAZA_HODPP", true );
                }
            }
            catch( Exception e )
            {
                // The exception is wrapped with the form and method name. During load it reaches
                // CALLAZA_m_LoadForm, which passes it on to its caller.
                throw new Exception( base.CALLAZA_p_FormName + ".CALLAZA_m_HandleCODPIS :: " + e.Message );
            }
        }

        #endregion

        #region main procedure

        /// <summary>
        /// procedura upravi visual formu
        /// </summary>
        public void CALLAZA_m_Upravy()
        {
            // Shapes the form for the report in CALLAZA_p_TlacZostavy through a chain of
            // independent switches. In order they set item visibility, set the window title, prune
            // the grouping values, hide the output-type radio buttons, set up the branch combo,
            // and finally add and select the "-1" branch entry.
            try
            {
                //nastevenie viditelnosti itemov podla regiony
                switch( CALLAZA_p_TlacZostavy )
                {
                    case( CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin ):
                    case( CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku ) :
                    {
                        // The valuables register and the components report hide grouping, asset
                        // kind, the CALLAZA_HZCV check box and every depreciation option. Only the
                        // date range and, for the register, the branch remain for them.
                        base.CALLAZA_p_Items[ "CALLAZA_LORD" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_CORD" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_LVM" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_CVM" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_HZCV" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_LDRM" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_CDRM" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_LODPIS" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_CODPIS" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_HODPD" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_HODPP" ].CALLAZA_p_SboItem.Visible = false;
                        break;
                    }

                    case( CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove ):
                    {
                        // The year-end report hides only the depreciation options, which it never
                        // passes as parameters.
                        base.CALLAZA_p_Items[ "CALLAZA_LODPIS" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_CODPIS" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_HODPD" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_HODPP" ].CALLAZA_p_SboItem.Visible = false;
                        break;
                    }

                    case( CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan ):
                    {
                        // The depreciation plan hides the two asset-kind fields and CALLAZA_HZCV,
                        // which its parameter set does not use.
                        base.CALLAZA_p_Items[ "CALLAZA_LVM" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_CVM" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_HZCV" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_LDRM" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_CDRM" ].CALLAZA_p_SboItem.Visible = false;
                        break;
                    }

                    default:
                    {
                        // Here callaza_i_sErrMsg holds the last text loaded in CALLAZA_m_LoadForm,
                        // and it becomes the caption of the empty entry.
                        base.CALLAZA_p_Items[ "CALLAZA_CDRM" ].CALLAZA_p_SboComboBox.ValidValues.Add( "", callaza_i_sErrMsg );
                        break;
                    }
                }

                // uprava nazvu okna
                switch( CALLAZA_p_TlacZostavy )
                {
                    case( CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin ):
                    {
                        // The window title is set straight from language key Upravy_01 to
                        // Upravy_04. These lookups do not change callaza_i_sErrMsg, so the combo
                        // captions added later still use its earlier text.
                        base.CALLAZA_p_SboForm.Title = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Upravy_01" );
                        break;
                    }

                    case( CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove ):
                    {
                        base.CALLAZA_p_SboForm.Title = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Upravy_02" );
                        break;
                    }

                    case( CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku ):
                    {
                        base.CALLAZA_p_SboForm.Title = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Upravy_03" );
                        break;
                    }

                    case( CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan ):
                    {
                        base.CALLAZA_p_SboForm.Title = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm( CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_Upravy_04" );
                        break;
                    }

                    default:
                    {
                        break;
                    }
                }

                //uprava validValues
                switch( CALLAZA_p_TlacZostavy )
                {
                    case( CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove ):
                    {
                        // Grouping values differ by report. The year-end report loses "10", the
                        // depreciation plan keeps every value, and every other type loses both
                        // "10" and "11".
                        base.CALLAZA_p_Items[ "CALLAZA_CORD" ].CALLAZA_p_SboComboBox.ValidValues.Remove( "10", BoSearchKey.psk_ByValue );
                        break;
                    }

                    case( CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan ):
                    {
                        break;
                    }

                    default:
                    {
                        base.CALLAZA_p_Items[ "CALLAZA_CORD" ].CALLAZA_p_SboComboBox.ValidValues.Remove( "10", BoSearchKey.psk_ByValue );
                        base.CALLAZA_p_Items[ "CALLAZA_CORD" ].CALLAZA_p_SboComboBox.ValidValues.Remove( "11", BoSearchKey.psk_ByValue );
                        break;
                    }
                }

                switch( CALLAZA_p_TlacZostavy )
                {
                    case( CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin ) :
                    case( CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku ) :
                    case( CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan ) :
                    {
                        // The output-type radio buttons are hidden for every report except the
                        // year-end report, which is the only one that reads callaza_i_sTypVystupu.
                        base.CALLAZA_p_Items[ "CALLAZA_LTVN" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_OTVT" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_OTVE" ].CALLAZA_p_SboItem.Visible = false;
                        break;
                    }
                }

                switch( CALLAZA_p_TlacZostavy )
                {
                    case( CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin ):
                    case( CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove ):
                    case( CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan ):
                    {
                        // The branch list is shown and filled from statement 2 only when branches
                        // are enabled and the report is not the components report. Otherwise both
                        // the label and the combo stay hidden.
                        if( this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() == true )
                        {
                            base.CALLAZA_p_Items[ "CALLAZA_LBPL" ].CALLAZA_p_SboItem.Visible = true;
                            base.CALLAZA_p_Items[ "CALLAZA_CBPL" ].CALLAZA_p_SboItem.Visible = true;
                            base.CALLAZA_m_SetItemValidValuesDB( base.CALLAZA_p_Items[ "CALLAZA_CBPL" ].CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false );
                        }
                        else
                        {
                            base.CALLAZA_p_Items[ "CALLAZA_LBPL" ].CALLAZA_p_SboItem.Visible = false;
                            base.CALLAZA_p_Items[ "CALLAZA_CBPL" ].CALLAZA_p_SboItem.Visible = false;
                        }

                        break;
                    }

                    default:
                    {
                        base.CALLAZA_p_Items[ "CALLAZA_LBPL" ].CALLAZA_p_SboItem.Visible = false;
                        base.CALLAZA_p_Items[ "CALLAZA_CBPL" ].CALLAZA_p_SboItem.Visible = false;
                        break;
                    }
                }

                // The "-1" entry is added and selected for every report type. This keeps a valid
                // CALLAZA_CBPL value for int.Parse and for the @p_Pobocka parameter, even when the
                // combo is hidden.
                base.CALLAZA_p_Items[ "CALLAZA_CBPL" ].CALLAZA_p_SboComboBox.ValidValues.Add( "-1", callaza_i_sErrMsg );
                base.CALLAZA_p_Items[ "CALLAZA_CBPL" ].CALLAZA_p_SboComboBox.Select( "-1", BoSearchKey.psk_ByValue );
            }
            catch( Exception e )
            {
                // Errors are shown and not rethrown. Any layout steps completed before the failure
                // stay applied, and the steps after it are skipped.
                base.CALLAZA_p_SboApplication.MessageBox( base.CALLAZA_p_FormName + ".CALLAZA_m_Upravy: " + e.Message, 1, "", "", "" );
            }
        }
        #endregion
    }
}
