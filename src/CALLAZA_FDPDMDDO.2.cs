/*
 * Edits or deletes one movement record of an asset in the user table CALLAZA_MPOH, opened from a
 * CALLAZA_FDPDM parent form whose asset id, movement id and flags it reads. On load it either
 * creates a new record pre-filled from the asset card, when the parent's PridajOvplyvnenieOdpisov
 * flag is set, or fills the items from the existing movement, substituting ids into SQL texts read
 * from the XML source at construction. Pressing button 1 in update mode runs a chain of checks,
 * then updates the record with retries and recalculates the asset card inside one company
 * transaction. Button CALLAZA_BVP deletes a movement whose status is N after the date checks. On
 * validation the amount items are kept in step through the exchange rate, and a record that is
 * still only established is deleted when the form closes.
 */
using System;
using System.Collections;
using System.Threading;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMDDO : CALLAZA_Form
    {
        /// <summary>
        /// Every query string starts empty because CALLAZA_m_SettingFormSelects fills them only
        /// when the parent is a CALLAZA_FDPDM; with another parent they stay empty, and every later
        /// Replace on them yields an empty query. Nothing here is wrapped in try, so an exception,
        /// for example from int.Parse, reaches whoever creates the form.
        /// </summary>
        public CALLAZA_FDPDMDDO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            //User table name
            callaza_i_sUserTableName = "CALLAZA_MPOH";

            callaza_i_sErrMsg = string.Empty;

            callaza_i_sPrepocitatOd = string.Empty;
            callaza_i_sIDMajetok = "";
            callaza_i_sIDPohyb = "";
            callaza_i_bBubbleEvent = true;

            callaza_i_sSelectPohyb = "";
            callaza_i_sSelectStatusPohybu = "";
            callaza_i_sSelectOverenieDatumu = "";
            callaza_i_sSelectKontrolaZnizenia = "";
            callaza_i_sSelectMaximalnyDatumPohybov = "";
            callaza_i_sSelectUdajeKarty = "";
            callaza_i_sSelectKontrolaDanovychOdpisov = "";
            callaza_i_sSelectKontrolaUctovnychOdpisov = "";
            // Must be assigned before the calls below, because CALLAZA_p_AddOn and
            // CALLAZA_p_Bussiness both read this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // Text read from the add-on's language resources under key CALLAZA_FDPDMDDO_01 and
            // returned unchanged by CALLAZA_p_MemoJE.
            callaza_i_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMDDO_01");

            // Both methods test the parent's type by its full name and do nothing for any other
            // parent.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();
            string sValue = "";

            // RateAccuracy comes back as text; int.Parse throws a FormatException if it is empty
            // or not an integer, and the constructor does not catch it.
            CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", out sValue);
            callaza_i_iRateAccuracy = int.Parse(sValue);

            // Both values are copied once. callaza_i_iAccuracy is the number of decimals
            // CALLAZA_m_VypocitajCenu rounds converted amounts to.
            callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        }
        //******************************************************************

        //************************
        // Parent forms
        //************************
        private void CALLAZA_m_SettingParentForms()
        {
            // Compares the full type name as a string, so only an exact CALLAZA_FDPDM matches. A
            // subclass or any other parent leaves callaza_i_clsFDPDM unassigned here, while
            // several methods call members of CALLAZA_p_ParentFormFDPDM without a null check.
            if(CALLAZA_p_ParentObject != null)
            {
                if(CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
                {
                    callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
                }
            }
        }


        //************************
        // Form selects
        //************************
        private void CALLAZA_m_SettingFormSelects()
        {
            if(CALLAZA_p_ParentObject != null)
            {
                if(CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
                {
                    // The second argument selects which statement of the SQL source file is
                    // returned. Users: Pohyb in CALLAZA_m_LoadForm, StatusPohybu in
                    // CALLAZA_m_GetStatusPohybu, OverenieDatumu in
                    // CALLAZA_m_OvereniePlatnostiDatumu, KontrolaZnizenia in
                    // CALLAZA_m_ExistPohybZnizenie, MaximalnyDatumPohybov in
                    // CALLAZA_m_OverenieDatumovPohybov, UdajeKarty in CALLAZA_m_LoadForm, and the
                    // two depreciation queries in CALLAZA_m_LoadForm and then
                    // CALLAZA_m_KontrolaDatumuOdpisov.
                    callaza_i_sSelectPohyb = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                    callaza_i_sSelectStatusPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                    callaza_i_sSelectOverenieDatumu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
                    callaza_i_sSelectKontrolaZnizenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                    callaza_i_sSelectMaximalnyDatumPohybov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
                    callaza_i_sSelectUdajeKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
                    callaza_i_sSelectKontrolaDanovychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 17);
                    callaza_i_sSelectKontrolaUctovnychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
                }
            }
        }

        //************************
        // Hodnota do SQL retazca
        //************************
        private static string CALLAZA_m_EscapeSqlValue(string callaza_a_sValue)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: a'b
            // becomes a''b. Every placeholder substitution in this form passes through here. Null
            // returns null, and string.Replace with a null replacement removes the placeholder
            // entirely.
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }



        //******************************************************************
		//Zmena pohybu
		//******************************************************************

        //******************************************************************
        /// <summary>
		///  Property pre vrátenie triedy "CALLAZA_Addon"
        /// </summary>
		//******************************************************************
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }


        //******************************************************************
        ///<summary>
		///  Property pre vrátenie triedy "CALLAZA_Bussiness"
		///</summary>
		///******************************************************************
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                // Resolves through CALLAZA_p_AddOn on every access, so it works only after the
                // constructor has set callaza_i_clsAddOn.
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }


        //******************************************************************
        /// <summary>
		///  Property pre vrátenie triedy "CALLAZA_FDPDM"
		/// </summary>
		//******************************************************************
        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get
            {
                // Holds whatever CALLAZA_m_SettingParentForms assigned. CALLAZA_m_LoadForm checks
                // it for null, but the update, delete and date-check methods call into it
                // directly.
                return callaza_i_clsFDPDM;
            }
        }


        //******************************************************************
        /// <summary>
		///  Property ID Majetku
		/// </summary>
		//******************************************************************
        public string CALLAZA_p_IDMajetok
        {
            // CALLAZA_m_LoadForm overwrites the backing field with the value of the first
            // foreign-key item, so a value set here before the form loads is replaced.
            set
            {
                callaza_i_sIDMajetok = value;
            }
            get
            {
                return callaza_i_sIDMajetok;
            }
        }

        //******************************************************************
        /// <summary>
		///  Property ID Pohybu
		/// </summary>
		//******************************************************************
        public string CALLAZA_p_IDPohyb
        {
            // Set by CALLAZA_m_LoadForm on the change path and again after a successful update.
            // CALLAZA_m_OverenieDatumovPohybov leaves this movement out of its date query and
            // sends -1 when the value is empty.
            set
            {
                callaza_i_sIDPohyb = value;
            }
            get
            {
                return callaza_i_sIDPohyb;
            }
        }

        //******************************************************************
        /// <summary>
		///  Property Chyba JE
		/// </summary>
		//******************************************************************
        public string CALLAZA_p_MemoJE
        {
            get
            {
                // Read-only; the value is fixed when the form is constructed.
                return callaza_i_sMemoJE;
            }

        }

        //******************************************************************
        /// <summary>
		///  Property DatumPohybu
		/// </summary>
		//******************************************************************
        public string CALLAZA_p_DatumPohybu
        {
            get
            {
                // Returns the converted text of the date item that all date checks read.
                // CALLAZA_m_KontrolaDatumuOdpisov takes its first four characters as the year and
                // the next two as the month.
                return CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;
            }
        }



        //******************************************************************
        /// <summary>
		/// Loading form
		/// </summary>
		//******************************************************************
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form's own loading runs before the base handler, so items, primary key and mode
            // are already set when the base load logic executes.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        //******************************************************************
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            //If in add mode and everything ok delete temporal record
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                // CALLAZA_m_LoadForm creates a record through CALLAZA_m_RecordEstablish on the add
                // path. While the base still reports that record as only established, closing
                // deletes it by the primary key so no row remains in CALLAZA_MPOH.
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }

            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        //******************************************************************


        #region ButtonClick
        //******************************************************************
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
                // Reset on every press, so a failed save from an earlier click does not carry over
                // into the after-action handler.
                callaza_i_bBubbleEvent = true;
                
                try
                {
                    switch (pVal.ItemUID)
                    {
                        case "1": 
                            // Only update mode triggers the save. A failed save clears the flag,
                            // which the after-action handler reads; in any other mode the press
                            // goes straight to the base.
                            if (pVal.FormMode == (int)BoFormMode.fm_UPDATE_MODE)
                            {
                                if (!CALLAZA_m_AktualizujPohyb())
                                {
                                    callaza_i_bBubbleEvent = false;
                                }
                            }
                            break;
                        case ("CALLAZA_BVP"):
                           // Deletion runs whatever the form mode is; CALLAZA_m_VymazPohyb shows
                           // its own messages.
                           CALLAZA_m_VymazPohyb();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the save or the delete are shown as a message instead of
                    // propagating. The base handler still runs in finally, so the out BubbleEvent
                    // comes from the base, not from callaza_i_bBubbleEvent.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
                }
                finally
                {
                    base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
                }
        }

        //******************************************************************
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            // After the base processed a press of button 1 whose save failed, the form can already
            // be in OK mode. The event is then stopped and the form is put back into update mode,
            // so the user's edits stay pending and can be corrected. A successful save, or a
            // failure in any other mode, passes through.
            if ((pVal.ItemUID == "1") && (!callaza_i_bBubbleEvent) && (pVal.FormMode == (int)BoFormMode.fm_OK_MODE))
            {
                BubbleEvent = false;
                this.CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
            }

            // The base after-action handler is skipped when the event was stopped above.
            if (BubbleEvent) base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        //******************************************************************
        #endregion

        //******************************************************************
        /// <summary>
        /// VALIDATE - Before Action False
        /// </summary>
		//******************************************************************

        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {

            // CALLAZA_ESUMA and CALLAZA_ESUMSM are two amounts kept in step through the rate in
            // CALLAZA_EKURZ. An edit of either one recomputes the other.
            switch (pVal.ItemUID)
            {
                case "CALLAZA_ESUMA":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("FM", "CALLAZA_ESUMA", "CALLAZA_ESUMSM");
                        // A directly edited amount no longer matches a percentage, so
                        // CALLAZA_EPERC is reset to 0 after the counterpart is recomputed.
                        CALLAZA_p_Items.Item("CALLAZA_EPERC").CALLAZA_p_ValueConverted = "0";
                    }
                    break;

                case "CALLAZA_ESUMSM":
                    if (pVal.ItemChanged)
                    {
                        CALLAZA_m_VypocitajCenu("SM", "CALLAZA_ESUMSM", "CALLAZA_ESUMA");
                        CALLAZA_p_Items.Item("CALLAZA_EPERC").CALLAZA_p_ValueConverted = "0";
                    }
                    break;

                case "CALLAZA_EPERC":
                    if (pVal.ItemChanged)
                    {
                        // Order matters: the percentage writes CALLAZA_ESUMA first, and
                        // CALLAZA_ESUMSM is then derived from that new value. Example with
                        // CALLAZA_EPSUMA 12000, 25 % and rate 2: CALLAZA_ESUMA becomes 3000 and
                        // CALLAZA_ESUMSM becomes 1500.
                        CALLAZA_m_VypocitajCenuPercento();
                        CALLAZA_m_VypocitajCenu("FM", "CALLAZA_ESUMA", "CALLAZA_ESUMSM");
                    }
                    break;
            }


            // Marks the item as changed so it is part of CALLAZA_p_ItemsChanged when the record is
            // updated.
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        //******************************************************************
        //******************************************************************
        //******************************************************************

        //******************************************************************
        /// <summary>
        /// Got focus event - Before Action False
        /// </summary>
        /// <param name="pVal"> udalost </param>
		//******************************************************************
        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Skipped while the items collection is empty, so an early focus event does not look
            // up an item that is not yet registered.
            if (CALLAZA_p_Items.Count > 0)
            {
                CALLAZA_p_FocusedItem = CALLAZA_p_Items.Item(pVal.ItemUID);
            }

            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        //******************************************************************
		//VLASTNE METODY FORMULARA
        //******************************************************************

        //******************************************************************
        /// <summary>
        /// Loading form
        /// </summary>
		//******************************************************************

        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // Passes false for all six toolbar switches before any data is loaded.
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                //pridat Majetok - zmena, vyradenie
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    // This query uses only the bare placeholder. The asset id comes from the
                    // parent and is escaped first.
                    callaza_i_sSelectUdajeKarty = callaza_i_sSelectUdajeKarty.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok));

                    // The card data is read only on the add path below, and it is disposed in
                    // finally, so it cannot be used after loading.
                    callaza_i_clsUdajeKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectUdajeKarty);

                    //pridavanie ovplyvnania odpisov
                    if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov)
                    {
                        // Add path: the new record takes the asset id and CALLAZA_EIC from the
                        // parent, and both currency label items get the local currency.
                        CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                        CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EMNS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        CALLAZA_p_Items.Item("CALLAZA_EPMNS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                        //kurz, SUMA, Datum obdobia
                        if (callaza_i_clsUdajeKarty.CALLAZA_p_Rows.Count > 0)
                        {
                            // Rate, previous amounts and date are copied from the first card row
                            // when the card query returns one. Without a row these items keep
                            // their current values.
                            this.CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted = callaza_i_clsUdajeKarty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
                            this.CALLAZA_p_Items.Item("CALLAZA_EPSUMA").CALLAZA_p_ValueConverted = callaza_i_clsUdajeKarty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPSUMA"].CALLAZA_p_Value;
                            this.CALLAZA_p_Items.Item("CALLAZA_EPSUMS").CALLAZA_p_ValueConverted = callaza_i_clsUdajeKarty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EPSUMS"].CALLAZA_p_Value;
                            this.CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted = callaza_i_clsUdajeKarty.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EDPOH"].CALLAZA_p_Value;
                        }
                        //priradenie ID Pohybu na update - temporal
                        string sValue = "";
                        // The record is created at once, so it has a primary key while the user
                        // edits. If the form closes while the record is still only established,
                        // the close handler deletes it.
                        CALLAZA_RecordResult callaza_a_clsXRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sValue);
                        if (!(callaza_a_clsXRecordResult.CALLAZA_p_IsError))
                        {
                            this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sValue;
                        }
                        else
                        {
                            // The error is shown, but loading continues.
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsXRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }

                        // The parent's flag is cleared, so the next opening of this form from that
                        // parent takes the change path unless the flag is set again.
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov = false;
                    }
                    else
                    {
                        //zmena pohybu
                        CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
                        // The placeholders are numbered. Replacing the bare "callaza_parameter" in
                        // this query would also change the numbered ones.
                        callaza_i_sSelectPohyb = callaza_i_sSelectPohyb.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlValue(CALLAZA_p_IDPohyb));
                        // Both numbered placeholders must be filled before
                        // CALLAZA_m_SetItemsValuesFromRecord runs the query and copies its result
                        // into the form items.
                        callaza_i_sSelectPohyb = callaza_i_sSelectPohyb.Replace("callaza_parameter2", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok));
                        CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_i_sSelectPohyb);
                    }

                    // The system-currency items stay hidden unless the two currencies differ and
                    // the add-on enables the second-currency records. When they are shown, their
                    // currency labels are filled with the system currency.
                    if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_LSUMSM").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_EMNSS").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_EMNSS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                        CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_LPSUMS").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_EPSUMS").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_EPMNSS").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_EPMNSS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    }
                    // The form is left in OK mode after loading. The save in
                    // CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE runs only in update mode.
                    this.CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                }

                //priradenie ID Majetku na update - Kontrola prepojenia majetku v otvorenom obdobi
                callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value;
                // Filled once at load with the asset id. CALLAZA_m_KontrolaDatumuOdpisov later
                // runs these queries without further substitution.
                callaza_i_sSelectKontrolaDanovychOdpisov = callaza_i_sSelectKontrolaDanovychOdpisov.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlValue(callaza_i_sIDMajetok));
                callaza_i_sSelectKontrolaUctovnychOdpisov = callaza_i_sSelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlValue(callaza_i_sIDMajetok));
            }
            catch (Exception ex)
            {
                // Any failure during loading is rethrown with the form and method name in front,
                // and only the message of the first exception is kept.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message);
            }
            finally
            {
                // Disposed on every exit, including failures; the field still refers to the
                // disposed object afterwards.
                if (callaza_i_clsUdajeKarty != null) callaza_i_clsUdajeKarty.Dispose();
            }
        }


        //******************************************************************
        /// <summary>
        /// Vypocet hospodarskeho cisla ZĽ
        /// </summary>
        /// <param name="callaza_a_sDM_Flag"> DM, ZL </param>
		//******************************************************************
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            // Returns an empty string when the procedure fails or returns no rows, after showing
            // the procedure's error description.
            string sReturnValue = "";

            try
            {
                ArrayList alParameters = new ArrayList();
                alParameters.Add(callaza_a_sDM_Flag);
                // The procedure name is built as sp_ plus the namespace prefix, the add-on code
                // and a suffix. Every procedure call in this form uses the same pattern.
                CALLAZA_ResultSP callaza_a_clsResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", alParameters);

                if (!callaza_a_clsResult.CALLAZA_p_IsError && !callaza_a_clsResult.CALLAZA_p_IsResultTableNullRows)
                {
                    // The number is read from the third column of the first result row.
                    sReturnValue = callaza_a_clsResult.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + ex.Message);
            }
            return sReturnValue;
        }


        //******************************************************************
        /// <summary>
		/// Vymaz pohyb 
		/// </summary>
        //******************************************************************
        private void CALLAZA_m_DeletePohyb(int callaza_a_iPohybID, int callaza_a_iMajetokID, string callaza_a_sPriznak)
        {

            try
            {
                // Parameter order is movement id, asset id, flag. CALLAZA_m_KopirujDoStornovanych
                // passes the asset id first, so the two orders must not be mixed up.
                ArrayList alParameters = new ArrayList();
                alParameters.Add(callaza_a_iPohybID);
                alParameters.Add(callaza_a_iMajetokID);
                alParameters.Add(callaza_a_sPriznak);

                // An already open transaction is reused. Either way this method ends it, by commit
                // on success or by rollback in finally.
                if (!CALLAZA_p_SboCompany.InTransaction) CALLAZA_p_SboCompany.StartTransaction();

                CALLAZA_ResultSP callaza_a_clsResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZhodnotenieDM", alParameters);

                if (callaza_a_clsResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    // The card is recalculated only after the delete procedure succeeded. The
                    // recalculation reads callaza_i_sPrepocitatOd, which CALLAZA_m_VymazPohyb sets
                    // by running the date validity check first.
                    if (CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y"))
                    {
                        // The parent is refreshed before the commit, while the transaction is
                        // still open.
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        if (this.CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeletePohyb :: " + ex.Message);
            }
            finally
            {
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    // Any path that did not commit, whether a procedure error, a failed
                    // recalculation or an exception, leaves the transaction open, and it is rolled
                    // back here. For an exception this runs after the catch has rethrown it.
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
        }


        //******************************************************************
        /// <summary>
		/// Kopiruj pokus o vymaz pohybu (pred jeho vymazom)
		/// do tabulky vymazanych pohybov
		/// </summary>
		//******************************************************************
        private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            // Returns true only when the procedure reports no error. An error is shown and gives
            // false; exceptions are rethrown with the method name.
            bool bReturnValue = false;
            try
            {
                ArrayList alParameters = new ArrayList();
                alParameters.Add(callaza_a_iMajetokID);
                alParameters.Add("2");
                alParameters.Add(callaza_a_iPohybID);
                // The signature of the current company user is passed as the last parameter.
                alParameters.Add(CALLAZA_p_SboCompany.UserSignature);

                CALLAZA_ResultSP callaza_a_clsResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", alParameters);

                if (callaza_a_clsResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    bReturnValue = true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + ex.Message);
            }
            return bReturnValue;
        }



        //******************************************************************
        /// <summary>
		/// Vypocet na karte 
		/// </summary>
		//******************************************************************
        private bool CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            bool bReturnValue = false;
            try
            {
                // Runs through a new CALLAZA_StoredProc on the add-on's company, not through
                // CALLAZA_m_RunStoredProcedure as the other calls do.
                CALLAZA_StoredProc clsStoredProcedures= new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

                ArrayList alParameters = new ArrayList();
                alParameters.Add(callaza_a_iMajetokID);
                alParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                // Empty until CALLAZA_m_OvereniePlatnostiDatumu has succeeded once. The delete and
                // update paths both run that check first.
                alParameters.Add(callaza_i_sPrepocitatOd);
                // Both callers here pass Y.
                alParameters.Add(callaza_a_sPrepocetOdpisov);
                // The fifth parameter is always sent empty.
                alParameters.Add("");

                CALLAZA_ResultSP callaza_a_clsResult = clsStoredProcedures.CALLAZA_m_RunSP("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", alParameters);

                if (callaza_a_clsResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    bReturnValue = true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocetNaKarte :: " + ex.Message);
            }

            return bReturnValue;
        }


        //******************************************************************
        /// <summary>
		/// Met - vrati status pohybu 
		/// </summary>
		//******************************************************************
        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string sReturnValue = "";

            CALLAZA_DataSupply clsStatusPohybu = null;
            try
            {

                // The escaped key replaces every bare placeholder in the status query.
                string sSelect = callaza_i_sSelectStatusPohybu.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(callaza_a_sUserTablePrimaryKey));

                clsStatusPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

                // Without a row the status is an empty string, which CALLAZA_m_VymazPohyb treats
                // like any status other than N.
                if (clsStatusPohybu.CALLAZA_p_Rows.Count > 0)
                {
                    sReturnValue = clsStatusPohybu.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + ex.Message);
            }
            finally
            {
                if (clsStatusPohybu != null) clsStatusPohybu.Dispose();
            }
            return sReturnValue;
        }


        //******************************************************************
        /// <summary>
        /// Aktualizuj pohyb  -
        /// </summary>
		//******************************************************************

        private bool CALLAZA_m_AktualizujPohyb()
        {
            // Stays false unless every check passes, the update succeeds, the card is recalculated
            // and the transaction is committed. Whenever a transaction is still open, finally
            // forces the result back to false.
            bool bReturnValue = false;

            try
            {
                string sErrRetval;

                // The checks run in this order and stop at the first failure, whose message the
                // matching else shows. The order is: mandatory items, amount, date validity (which
                // also sets callaza_i_sPrepocitatOd), dates of the other movements including the
                // upper limit, acquisition period, and last depreciation periods.
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrRetval))
                {
                    if (CALLAZA_m_KontrolaSumy(out sErrRetval))
                    {
                        if (CALLAZA_m_OvereniePlatnostiDatumu(out sErrRetval))
                        {
                            if (CALLAZA_m_OverenieDatumovPohybov(out sErrRetval, true))
                            {
                                if (CALLAZA_m_OverenieDatumuNaRokObstarania(out sErrRetval))
                                {
                                    if (CALLAZA_m_KontrolaDatumuOdpisov(out sErrRetval))
                                    {
                                        // Unlike CALLAZA_m_DeletePohyb, this starts the
                                        // transaction without checking whether one is already
                                        // open.
                                        CALLAZA_p_SboCompany.StartTransaction();

                                        // Extra column values written with the update:
                                        // U_CALLAZA_PPOH gets A, and U_CALLAZA_PZAU and
                                        // U_CALLAZA_LOCK get N.
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName, "U_CALLAZA_PPOH", "A");
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");

                                        int iPocetOpakovani = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;

                                        CALLAZA_RecordResult callazaRR = null;
                                        // Retries the update only when the error text contains
                                        // "-2039". Every other result, success included, ends the
                                        // loop. The wait grows with each attempt. Example: with
                                        // OpakujPar = 3, three failures wait 2 s, 4 s and 6 s,
                                        // then the last result is kept. OpakujPar must be at least
                                        // 1, otherwise callazaRR is still null when it is read
                                        // below.
                                        while (iPocetOpakovani > 0)
                                        {
                                            callazaRR = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                                            if (callazaRR.CALLAZA_p_IsError && callazaRR.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                            {
                                                iPocetOpakovani--;
                                                Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - iPocetOpakovani) * 2000);
                                            }
                                            else
                                            {
                                                iPocetOpakovani = 0;
                                            }
                                        }
                                        // Cleared right after the loop, whatever the result, so
                                        // these extra values do not carry over to a later save.
                                        CALLAZA_p_AdditiveValues.Clear();

                                        if (callazaRR.CALLAZA_p_IsError)
                                        {
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + @".CALLAZA_m_AktualizujPohyb MPOH:: " + callazaRR.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                        }
                                        else
                                        {
                                            // This true is provisional. If the recalculation below
                                            // fails, the transaction is still open, and finally
                                            // resets the result to false and rolls back the
                                            // update.
                                            bReturnValue = true;

                                            // The saved key becomes the current movement id, so
                                            // later date checks leave this movement out of their
                                            // query.
                                            callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                                            // The card is recalculated from the date stored in
                                            // callaza_i_sPrepocitatOd. That value is set only by
                                            // CALLAZA_m_OvereniePlatnostiDatumu, which is why the
                                            // date check must run before this point.
                                            if (CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y"))
                                            {
                                                // The parent is refreshed inside the transaction,
                                                // before the commit.
                                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                                
                                                if (this.CALLAZA_p_SboCompany.InTransaction)
                                                {
                                                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                                }
                                                bReturnValue = true;
                                            }
                                        }
                                    }
                                    else
                                    {                                        
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrRetval, 1, "", "", "");
                                    }
                                }
                                else
                                {                                    
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrRetval, 1, "", "", "");
                                }
                            }
                            else
                            {                                
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrRetval, 1, "", "", "");
                            }
                        }
                        else
                        {                            
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrRetval, 1, "", "", "");
                        }
                    }
                    else
                    {
                        
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrRetval, 1, "", "", "");
                    }
                }
                else
                {
                    
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrRetval, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown, not rethrown; the result stays false and finally rolls
                // back any open transaction.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    bReturnValue = false;
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
            return bReturnValue;

        }

        //******************************************************************
        /// <summary>
        /// Vymaz pohyb
        /// </summary>
		//******************************************************************

        private void CALLAZA_m_VymazPohyb()
        {
            //callaza_a_iPohybID.ToString() musi nastat vzdy ,
            //kedze je pophyb zalozeny vzdy ked nieco aktualizujem

            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                // The date validity check runs first, so callaza_i_sPrepocitatOd is current when
                // CALLAZA_m_DeletePohyb recalculates the card.
                if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg))
                {
                    // With false, the upper limit from DatumPohybu is not checked; the only rule
                    // left is that the date is not before the latest other movement.
                    if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false))
                    {
                        // Messages from these checks go into callaza_i_sErrMsg, so the field keeps
                        // the last message after the method returns. Deletion runs neither the
                        // amount check nor the acquisition period check.
                        if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg))
                        {
                            // CALLAZA_m_DeletePohyb returns nothing and reports its own errors.
                            // The parent refresh and the close below run in every case where it
                            // does not throw.
                            CALLAZA_m_DeletePohyb(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "V");

                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();

                            CALLAZA_p_SboForm.Close();

                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                    else
                    {
                        
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
                // Any status other than N, including an empty one when no row was found, is
                // refused with the language message CALLAZA_m_VymazPohyb_01.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }





        //******************************************************************
        /// <summary>
        /// Overenie platnosti datumu v ktorom je mozne vyrobit pohyb a pri stornovani zmazat pohyb
        /// </summary>
		//******************************************************************
        private bool CALLAZA_m_OvereniePlatnostiDatumu(out string callaza_a_sErrorMessage)
        {
            // Returns true only when the first column of the query is exactly 1. A value of 0 sets
            // a language message; no row or any other value returns false with an empty message,
            // and an exception puts its text into the message instead of being thrown.
            bool bReturnValue = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsOveritDatum = null;

            try
            {
                string sDatum = CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;
                // The escaped converted date replaces every bare placeholder in the date query.
                string sSelect = callaza_i_sSelectOverenieDatumu.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(sDatum));

                clsOveritDatum = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

                if (clsOveritDatum.CALLAZA_p_Rows.Count > 0)
                {
                    string sDatumPlatny = clsOveritDatum.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    if ((sDatumPlatny == "0"))
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OvereniePlatnostiDatumu_01");
                    }
                    else if ((sDatumPlatny == "1"))
                    {
                        bReturnValue = true;
                        // Keeps the date from which the card is recalculated.
                        // CALLAZA_m_VypocetNaKarte reads it later, so this check must run before
                        // any recalculation.
                        callaza_i_sPrepocitatOd = clsOveritDatum.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PrepocitatOd"].CALLAZA_p_Value;
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu :: " + ex.Message;
            }
            finally
            {
                if (clsOveritDatum != null) clsOveritDatum.Dispose();
            }
            return bReturnValue;
        }


        //******************************************************************
        /// <summary>
        /// Overenie platnosti datumu pohybu
        /// </summary>
		//******************************************************************
        private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu)
        {
            // Passes when the query returns a row and the chosen date is on or after MaxDatum.
            // When callaza_a_bOverDatumPohybu is true and DatumPohybu is not empty, the date must
            // also be on or before DatumPohybu. No row gives false with an empty message.
            bool bReturnValue = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDatumPohybu = null;

            try
            {
                string sDatum = CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;
                // The asset id comes from the parent form, so this check needs a CALLAZA_FDPDM
                // parent.
                string sSelect = callaza_i_sSelectMaximalnyDatumPohybov.Replace("callaza_parameter1", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok.ToString()));
                sSelect = sSelect.Replace("callaza_parameter2", CALLAZA_m_EscapeSqlValue(callaza_i_sIDPohyb.ToString() != "" ? callaza_i_sIDPohyb.ToString() : "-1"));//pri aktualizacii pohybu , samotny pohyb neuvazuj

                clsDatumPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

                if (clsDatumPohybu.CALLAZA_p_Rows.Count > 0)
                {
                    // Both values go through the SQL-to-DateTime conversion and
                    // CALLAZA_m_ParseDateTime, so the comparison is between DateTime values, not
                    // strings.
                    DateTime dSelectedDate = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatum));
                    DateTime dMaximalnyDatumPohybov = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(clsDatumPohybu.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));
                    string sDatumPohybu = clsDatumPohybu.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;

                    // Example: with MaxDatum on day 10 of a month, a movement dated day 10 or
                    // later passes this step, and day 9 fails with message 01.
                    if (dSelectedDate >= dMaximalnyDatumPohybov)
                    {
                        //ak je nastrelovany pohyb starsi pohyb ako vybrany datum pohybu

                        if (sDatumPohybu != "" && callaza_a_bOverDatumPohybu)
                        {
                            DateTime dDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumPohybu));

                            // Example: with DatumPohybu on day 20 and MaxDatum on day 10, chosen
                            // dates from day 10 to day 20 pass, and day 21 fails with message 02.
                            if (dSelectedDate <= dDatumPohybu)
                                bReturnValue = true;
                            else
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_02");
                        }
                        else
                        {
                            bReturnValue = true;
                        }

                    }
                    else
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_01");

                }
            }
            catch (Exception ex)
            {
                // Any exception is turned into the message text and gives false.
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + ex.Message;
            }
            finally
            {
                if (clsDatumPohybu != null) clsDatumPohybu.Dispose();
            }
            return bReturnValue;
        }




        //******************************************************************
        /// <summary>
        /// Owerenie platnosti datumu v ktorom je mozne vyrobit pohyb a pri stornovani zmazat pohyb
        /// </summary>
		//******************************************************************

        private bool CALLAZA_m_OverenieDatumuNaRokObstarania(out string callaza_a_sErrorMessage)
        {
            // Passes when the movement date is not before the asset's period date CALLAZA_EDOM,
            // taken from the parent form. The procedure must also succeed with a row; otherwise
            // its error is shown here and false returns with an empty message. Exceptions are
            // rethrown here, unlike in the other date checks.
            bool bReturnValue = false;

            try
            {
                callaza_a_sErrorMessage = "";

                //DatumObdobia majetku
                string sDatumObdobiaMajetku = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EDOM").CALLAZA_p_ValueConverted;
                string sDatum = CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;

                DateTime dDatumObdobia = this.CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumObdobiaMajetku));
                DateTime dSelectedDate = this.CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatum));


                ArrayList alParameters = new ArrayList();
                alParameters.Add(sDatumObdobiaMajetku);
                alParameters.Add("1");
                // Sends the period date and 1; the DatumKonObdobia column is then read from the
                // first result row.
                CALLAZA_ResultSP callaza_a_clsResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DajUdaje", alParameters);

                if (!callaza_a_clsResult.CALLAZA_p_IsError && !callaza_a_clsResult.CALLAZA_p_IsResultTableNullRows)
                {
                    DateTime dDatumKonObdobia =
                    this.CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_a_clsResult.CALLAZA_p_ResultTable.Rows[0]["DatumKonObdobia"].ToString()));
                    // Example: with the period date on day 1 of a month, a movement on the last
                    // day of the month before fails with message 03, and a movement on day 1
                    // passes.
                    if (dSelectedDate < dDatumObdobia)
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_03");
                    }
                    else
                    {
                        bReturnValue = true;
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumuNaRokObstarania :: " + ex.Message);
            }
            return bReturnValue;
        }




 

        //******************************************************************
        /// <summary>
        /// Kontrola existencie pohybu znizenie
        /// </summary>
		//******************************************************************
        private bool CALLAZA_m_ExistPohybZnizenie(out string callaza_a_sErrorMessage)
        {
            // True only when a row exists and its first column is not 0. A value of 0 gives a
            // language message, no row gives false with an empty message, and exceptions become
            // the message.
            bool bReturnValue = false;
            callaza_a_sErrorMessage = "";

            CALLAZA_DataSupply clsExistPohybZnizenie = null;
            try
            {

                // The escaped value of the first foreign-key item, the asset id, replaces the bare
                // placeholder.
                string sSelect = callaza_i_sSelectKontrolaZnizenia.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value));
                clsExistPohybZnizenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                if (clsExistPohybZnizenie.CALLAZA_p_Rows.Count > 0)
                {
                    if (clsExistPohybZnizenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ExistPohybZnizenie_01");
                    }
                    else
                    {
                        bReturnValue = true;
                    }
                }
            }
            catch (Exception ex)
            {
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybZnizenie :: " + ex.Message;
            }
            finally
            {
                if (clsExistPohybZnizenie != null) clsExistPohybZnizenie.Dispose();
            }
            return bReturnValue;
        }


        //******************************************************************
        /// <summary>
        /// Vypocet ceny - percenta
        /// </summary>
		//******************************************************************
        private void CALLAZA_m_VypocitajCenuPercento()
        {
            try
            {
                // The percentage entered in CALLAZA_EPERC.
                decimal dCena = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EPERC").CALLAZA_p_ValueConverted); ;
                decimal dVysledok = 0;

                // The percentage applies to the amount in CALLAZA_EPSUMA and is rounded to whole
                // units. Example: 25 % of 12000 gives 3000; 1.5 % of 1000 gives 15.
                dVysledok = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EPSUMA").CALLAZA_p_ValueConverted) * (dCena / new decimal(100));
                // Rounded to 0 decimals regardless of callaza_i_iAccuracy, unlike the currency
                // conversion.
                dVysledok = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(dVysledok, 0);
                CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = dVysledok.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenuPercento :: " + ex.Message);
            }

        }




        //******************************************************************
        /// <summary>
        /// Prepocet cien na karte
        /// </summary>
        /// <param name="callaza_a_sVstupnaCena">na urcenie , ktora cena sa prepocitava : FM alebo SM </param>
		//******************************************************************
        private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena, string callaza_a_sItemIn, string callaza_a_sItemOut)
        {
            {
                try
                {
                    // The rate is read on every call. Changing CALLAZA_EKURZ alone does not
                    // recompute anything, because only edits of the two amounts or the percentage
                    // call this method.
                    decimal dKurz = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted);
                    decimal dCenaIn = 0;
                    decimal dCenaOut = 0;

                    // Any flag other than FM or SM leaves both items unchanged.
                    switch (callaza_a_sVstupnaCena)
                    {
                        case "FM":

                            dCenaIn = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item(callaza_a_sItemIn).CALLAZA_p_ValueConverted);
                            // A zero rate skips the division and writes 0 to the output item, so
                            // no DivideByZeroException is thrown.
                            if (!(dKurz == 0))
                            {
                                // Example: 300 with rate 1.2 gives 250, rounded to
                                // callaza_i_iAccuracy decimals.
                                dCenaOut = dCenaIn / dKurz;
                                dCenaOut = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(dCenaOut, this.callaza_i_iAccuracy);
                            }
                            CALLAZA_p_Items.Item(callaza_a_sItemOut).CALLAZA_p_ValueConverted = dCenaOut.ToString();
                            break;

                        case "SM":
                            dCenaIn = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item(callaza_a_sItemIn).CALLAZA_p_ValueConverted);
                            // Example: 250 with rate 1.2 gives 300. A zero rate gives 0.
                            dCenaOut = dCenaIn * dKurz;
                            dCenaOut = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(dCenaOut, this.callaza_i_iAccuracy);

                            CALLAZA_p_Items.Item(callaza_a_sItemOut).CALLAZA_p_ValueConverted = dCenaOut.ToString();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + ex.Message);
                }
            }
        }

        //******************************************************************
        /// <summary>
        /// Kontrola datumu odpisov v majetku
        /// </summary>
		//******************************************************************
        private bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage)
        {
            // Each flag stays false if its query returns no row, so a missing row fails the check
            // without adding a message.
            bool bReturnValuePoslUcto = false;
            bool bReturnValuePoslDan = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsKontrola = null;
            string sLast = "";
            string sPrefix = "";
            
            try
            {
                // Assumes the converted date starts with four year digits followed by two month
                // digits. A shorter value makes Substring throw, and the catch turns that into the
                // message.
                string sDatumPohybu = CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;

                string sRokPohybu = sDatumPohybu.Substring(0, 4);
                string sMesiacPohybu = sDatumPohybu.Substring(4, 2);

                // Strips the leading zero only when it is the only zero: 05 becomes 5, while 10
                // keeps its zero because LastIndexOf finds it at position 1.
                if (sMesiacPohybu.LastIndexOf("0") == 0)
                {
                    sMesiacPohybu = sMesiacPohybu.Replace("0", "");
                }

                
                // The accounting query already got the asset id at load time and runs unchanged.
                clsKontrola = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaUctovnychOdpisov);
                if (clsKontrola.CALLAZA_p_Rows.Count > 0)
                {
                    //kontrola poslednej odpisovej doby 
                    string sRokPoslOdpisovejDoby = clsKontrola.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslUcto"].CALLAZA_p_Value;
                    string sMesiacPoslOdpisovejDoby = clsKontrola.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslUcto"].CALLAZA_p_Value;
                    
                    // An empty or 0 year or month lets this part pass.
                    if (sMesiacPoslOdpisovejDoby != "" && sMesiacPoslOdpisovejDoby != "0" && sRokPoslOdpisovejDoby != "" && sRokPoslOdpisovejDoby != "0")
                    {
                        // Passes only when the last period is strictly earlier than the movement's
                        // month. Example: a last period in month 5 of year Y passes a movement in
                        // month 6 of Y or in any month of Y+1, and fails one in month 5 of Y. Year
                        // equality is compared as strings; the other comparisons go through
                        // Convert.ToInt16.
                        if (((sRokPoslOdpisovejDoby == sRokPohybu) && (Convert.ToInt16(sMesiacPoslOdpisovejDoby) < Convert.ToInt16(sMesiacPohybu))) || (Convert.ToInt16(sRokPoslOdpisovejDoby) < Convert.ToInt16(sRokPohybu)))
                        {
                            bReturnValuePoslUcto = true;
                        }
                        else
                        {
                            // The template gets the movement month and year and the last period's
                            // month and year through %par1% to %par4%.
                            sLast = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
                            sLast = sLast.Replace("%par1%", sMesiacPohybu);
                            sLast = sLast.Replace("%par2%", sRokPohybu);
                            sLast = sLast.Replace("%par3%", sMesiacPoslOdpisovejDoby);
                            sLast = sLast.Replace("%par4%", sRokPoslOdpisovejDoby);

                            // Messages are joined with a blank line, so both failures can be
                            // reported together; sPrefix is empty before the first message.
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + sPrefix + sLast;
                            sPrefix = "\r\n\r\n";
                        }
                    }
                    else
                        bReturnValuePoslUcto = true;
                }


                // The tax check runs even when the accounting check failed, with the same rules
                // applied to the RokPoslDan and MesiacPoslDan columns.
                clsKontrola = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDanovychOdpisov);
                if (clsKontrola.CALLAZA_p_Rows.Count > 0)
                {
                    //kontrola poslednej odpisovej doby 
                    string sRokPoslOdpisovejDoby = clsKontrola.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslDan"].CALLAZA_p_Value;
                    string sMesiacPoslOdpisovejDoby = clsKontrola.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslDan"].CALLAZA_p_Value;

                    if (sMesiacPoslOdpisovejDoby != "" && sMesiacPoslOdpisovejDoby != "0" && sRokPoslOdpisovejDoby != "" && sRokPoslOdpisovejDoby != "0")
                    {
                        if (((sRokPoslOdpisovejDoby == sRokPohybu) && (Convert.ToInt16(sMesiacPoslOdpisovejDoby) < Convert.ToInt16(sMesiacPohybu))) || (Convert.ToInt16(sRokPoslOdpisovejDoby) < Convert.ToInt16(sRokPohybu)))
                        {
                            bReturnValuePoslDan = true;
                        }
                        else
                        {
                            sLast = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
                            sLast = sLast.Replace("%par1%", sMesiacPohybu);
                            sLast = sLast.Replace("%par2%", sRokPohybu);
                            sLast = sLast.Replace("%par3%", sMesiacPoslOdpisovejDoby);
                            sLast = sLast.Replace("%par4%", sRokPoslOdpisovejDoby);

                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + sPrefix + sLast;
                            sPrefix = "\r\n\r\n";
                        }
                    }
                    else
                        bReturnValuePoslDan = true;
                }

                

            }
            catch (Exception ex)
            {
                // An exception replaces any message gathered so far.
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov :: " + ex.Message;
            }
            finally
            {
                if (clsKontrola != null) clsKontrola.Dispose();
            }
            // Both parts must pass.
            return bReturnValuePoslUcto && bReturnValuePoslDan;
        }


        //******************************************************************
        /// <summary>
        /// Kontrola sumy - pri znizeni
        /// </summary>
		//******************************************************************
        private bool CALLAZA_m_KontrolaSumy(out string callaza_a_sErrorMessage)
        {
            // Reads only form items and catches nothing, so any exception from parsing them
            // reaches CALLAZA_m_AktualizujPohyb, which shows it.
            bool bReturnValue = false;
            callaza_a_sErrorMessage = "";
            decimal dKZC;
            dKZC = 0;

            dKZC = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EPSUMA").CALLAZA_p_ValueConverted);
            // The reduction must be strictly less than the amount in CALLAZA_EPSUMA. Example: 999
            // against 1000 passes, while 1000 against 1000 is rejected.
            if ((CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) >= dKZC))
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaSumy_01");
            }
            else
            {
                dKZC = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EPSUMA").CALLAZA_p_ValueConverted);
                if ((CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) >= dKZC))
                {
                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaSumy_01");

                }
                else
                {
                    bReturnValue = true;
                }
            }
            return bReturnValue;
        }
    }
}
