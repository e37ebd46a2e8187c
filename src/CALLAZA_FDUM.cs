/*
 * Edits one record in the user table CALLAZA_MUM, adding a new row in add mode or updating an
 * existing one in update mode, and can be opened from a CALLAZA_FZUMG parent form. The constructor
 * stores the add-on, picks up the parent when it is a CALLAZA_FZUMG and loads two SQL statements.
 * On form load the cost-centre picker is set up, then the parent's CALLAZA_p_Aktualizuj flag
 * chooses between loading an existing record and starting in add mode. Pressing button "1" inserts
 * or updates according to the form mode and closes the form on success. CALLAZA_m_HandleStrediska
 * keeps the combined cost-centre text in CALLAZA_EKST in step with the numbered fields
 * CALLAZA_EKST1, CALLAZA_EKST2 and so on.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.DataSupply;


namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FDUM : CALLAZA_Form
    {
        #region Private variables
        /// <summary>
        /// Parent form, or null when the form was opened from any other parent; load and insert
        /// check it for null before using it.
        /// </summary>
        private CALLAZA_FZUMG callaza_i_clsFZUMG;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Table name passed to both CALLAZA_m_RecordInsert and CALLAZA_m_RecordUpdate.
        /// </summary>
        private string callaza_i_sUserTableName = "CALLAZA_MUM";
        /// <summary>
        /// Shared message buffer, filled by the code check on CALLAZA_EKUM and by the
        /// duplicate-code message during insert.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// UID of the edit field that the cost-centre picker targets; empty until the picker button
        /// is pressed, and exposed through CALLAZA_p_ItemKST.
        /// </summary>
        private string callaza_i_sItemKST = string.Empty;
        /// <summary>
        /// ID of the record to load, copied from the parent at load time and substituted into
        /// statement 2.
        /// </summary>
        private string callaza_i_sIDUmiestnenia = string.Empty;

        /// <summary>
        /// SQL dotaz pre atribút callaza_i_sSelectKontrolaKodu - 1
        /// </summary>
        private string callaza_i_sSelectKontrolaKodu = "";
        /// <summary>
        /// SQL dotaz pre atribút callaza_i_sSelectUmiestnenieMajetku - 2
        /// </summary>
        private string callaza_i_sSelectUmiestnenieMajetku = "";
        #endregion

        #region Private methods

        /// <summary>
        /// Metoda, ktora nacita parent formu
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            // With no parent the field stays null and the form runs standalone.
            if (CALLAZA_p_ParentObject != null)
            {
                string typeForm = CALLAZA_p_ParentObject.GetType().FullName;
         
                // The check compares the exact full type name, so only an object whose runtime
                // type is exactly CALLAZA_FZUMG is taken as the parent.
                if (typeForm == "CALLAZA.MAJETOK.CALLAZA_FZUMG")
                {
                    this.callaza_i_clsFZUMG = (CALLAZA_FZUMG)CALLAZA_p_ParentObject;
                }
            }
        }

        /// <summary>
        /// Nacitava SQL z FMB suboru pre konkretny formular
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            // Statement 1 counts existing rows with the typed code. Statement 2 loads one location
            // by its ID. Both use the text callaza_parameter as the placeholder that gets
            // replaced.
            this.callaza_i_sSelectKontrolaKodu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectUmiestnenieMajetku = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
        }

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
            // Resolves through callaza_i_clsAddOn on every read, so it works only after the
            // constructor has stored the add-on.
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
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
        public CALLAZA_FDUM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must come before CALLAZA_m_SettingFormSelects, which reaches the business object
            // through this field.
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The parent has to be resolved here, before form load, because CALLAZA_m_LoadForm and
            // the insert read callaza_i_clsFZUMG.
            this.CALLAZA_m_SettingParentForms();
            this.CALLAZA_m_SettingFormSelects();
        }
        #endregion

        #region Override methods
        /// <summary>
        /// FormLoad Event
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // This form's own setup runs first, then the base load handling.
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// VALIDATE_BeforeActionFALSE Event
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent )
        {
            // Flags whichever item is being validated as changed, before the switch looks at which
            // item it is.
            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

            switch (pVal.ItemUID)
            {
                case "CALLAZA_EKST":
                        // Only a successful validation of a value that was actually edited splits
                        // the cost-centre text into the numbered fields.
                        if (pVal.ActionSuccess && pVal.ItemChanged)
                        {
                            CALLAZA_m_HandleStrediska(true);
                        }
                    break;
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// ITEM_PRESSED_BeforeActionTRUE Event
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE( ref ItemEvent pVal, out bool BubbleEvent )
        {
            switch (pVal.ItemUID)
            {
                case "1": //tlačidlo NEW a OK
                    // The form mode chooses the action: add mode inserts, update mode writes
                    // changes, and any other mode only passes the event on to the base handler.
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_ADD_MODE)
                    {
                        CALLAZA_m_InsertUmiestnenieMajetku();
                    }
                    else if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                    {
                        CALLAZA_m_AktualizujUmiestnenieMajetku();
                    }
		            break;
                case "CALLAZA_BKST":    //tlačidlo SO / Stredisko
                    // Remembers the target edit field, here CALLAZA_EKST, so the cost centre
                    // picker knows where to write its result.
                    callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");

                    //Vytvorenie formulara/CFL
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this, true);

                    break;
            }

            // The base handler still runs after an insert or update, including one that has just
            // closed the form.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// CHOOSE_FROM_LIST_BeforeActionFALSE Event
        /// </summary>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE( ref ItemEvent pVal, out bool BubbleEvent )
        {
            // The event is cast to the choose-from-list interface to read the list ID and the
            // selected rows.
            IChooseFromListEvent oCFLEvento = ( (IChooseFromListEvent)( pVal ) );
            string sCFL_ID = oCFLEvento.ChooseFromListUID;
            DataTable oDataTable = oCFLEvento.SelectedObjects;

            try
            {
                // The list ID is the same as the field UID; a null table means nothing was chosen,
                // and the field is left unchanged.
                if ((sCFL_ID == "CALLAZA_EKST") && oDataTable != null)
                {
                    try
                    {
                        // Only the OcrCode column of the first selected row is used; it is then
                        // split into the numbered fields.
                        CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = oDataTable.GetValue("OcrCode", 0).ToString();
                        CALLAZA_m_HandleStrediska(true);

                        // A form in OK mode is switched to update mode, so button "1" takes the
                        // update path and saves the new cost centre.
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ModeUpdate();
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            // Reached even when reading the selection throws, because both catch blocks discard
            // the exception.
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE( ref pVal, out BubbleEvent );
        }

        /// <summary>
        /// VALIDATE_BeforeActionTRUE Event
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionTRUE( ref ItemEvent pVal, out bool BubbleEvent )
        {
            // Starts true, so the base handler runs unless the code check below rejects the value.
            BubbleEvent = true;

            #region CK
            // The code check on CALLAZA_EKUM runs only while the add-on's CALLAZA_p_PodporaCK flag
            // is on.
            if (this.CALLAZA_p_AddOn.CALLAZA_p_PodporaCK)
            {
                switch(pVal.ItemUID)
                {
                    case "CALLAZA_EKUM":
                        string f_sPattern = "";
                        // CALLAZA_m_AlphaNum returns false together with a message for a value it
                        // rejects; otherwise f_sPattern holds the normalised text.
                        if (!CALLAZA_p_Bussiness.CALLAZA_m_AlphaNum(CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value, out f_sPattern, out callaza_i_sErrMsg))
                        {
                            //hlaska ze je zadana nepovolena hodnota
                            BubbleEvent = false;
                            // A rejected code is cleared and the event is stopped, so the field is
                            // left empty rather than holding the rejected text.
                            CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = "";
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        else
                        {
                            // Writes back only when the normalised text differs from what was
                            // typed, so an unchanged value is not set a second time.
                            if (CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value != f_sPattern)
                            {
                                CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value = f_sPattern;
                            }
                        }
                    break;
                }
            }
            #endregion

            // When the check fails the base handler is skipped and BubbleEvent stays false.
            if (BubbleEvent)
            {
                base.CALLAZA_m_VALIDATE_BeforeActionTRUE( ref pVal, out BubbleEvent );
            }
        }

        #endregion

        #region CALLAZA metody
        /// <summary>
        /// CALLAZA_m_LoadForm
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // The image path is the add-on's image directory joined directly to the file name,
                // so that directory value must end with a path separator.
                CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

                #region Záznam strediska podľa usemdelem
                // "N" and "Y" both limit the cost-centre list to rows with Active equal to "Y",
                // but only "Y" leaves the picker button enabled; any other value lists every
                // non-empty code and disables the button.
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

                if (callaza_i_clsFZUMG != null)
                {
                    // The parent's flag decides whether an existing record is loaded for update or
                    // the form starts empty in add mode.
                    if (callaza_i_clsFZUMG.CALLAZA_p_Aktualizuj)
                    {
                        if (this.CALLAZA_m_LoadUmiestnenie())
                        {
                            this.CALLAZA_m_ModeUpdate();
                            // In update mode the code field CALLAZA_EKUM is disabled, so an
                            // existing record keeps its code.
                            CALLAZA_m_SwitchItemEnable("CALLAZA_EKUM", false);
                        }
                        else
                        {
                            // Closes the form when loading failed; CALLAZA_m_LoadUmiestnenie has
                            // already shown the error.
                            CALLAZA_p_SboForm.Close();
                        }
                    }
                    else
                    {
                        this.CALLAZA_m_ModeAdd();
                    }

                    // The flag is reset after every open, so the next form opened from this parent
                    // starts in add mode unless the parent sets the flag again.
                    callaza_i_clsFZUMG.CALLAZA_p_Aktualizuj = false;
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// CALLAZA_m_LoadUmiestnenie
        /// </summary>
        private bool CALLAZA_m_LoadUmiestnenie()
        {
            // Stays false if any step throws, and the caller then closes the form.
            bool f_blnSuccess = false;

            try
            {
                // Freezing stops redraws while many items are filled; the finally block unfreezes
                // the form even after an error.
                CALLAZA_p_SboForm.Freeze(true);

                if (callaza_i_clsFZUMG != null)
                {
                    // Without a parent the ID keeps its previous value, which is empty at first.
                    callaza_i_sIDUmiestnenia = callaza_i_clsFZUMG.CALLAZA_p_IDUmiestnenia;
                }

                // Single quotes in the ID are doubled before substitution, for example A'1 becomes
                // A''1, and a null ID is treated as empty.
                CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(this.callaza_i_sSelectUmiestnenieMajetku.Replace("callaza_parameter", (callaza_i_sIDUmiestnenia ?? "").Replace("'", "''")));

                f_blnSuccess = true;
            }
            catch (Exception ex)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_LoadUmiestnenie: " + ex.Message, 1, "", "", "");
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
            }

            return f_blnSuccess;
        }

        /// <summary>
        /// CALLAZA_m_InsertUmiestnenieMajetku
        /// </summary>
        private void CALLAZA_m_InsertUmiestnenieMajetku()
        {
            string errorMessage = "";
            // Created by the duplicate check and disposed in the finally block.
            CALLAZA_DataSupply f_DataSupply = null;

            try
            {
                // Mandatory fields are checked first; when the check fails, errorMessage holds the
                // text shown in the else branch.
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref errorMessage))
                {
                    string f_sItemValue = CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value;

                    if (f_sItemValue != null)
                    {
                        // The typed code is substituted with its quotes doubled, for example AB'C
                        // becomes AB''C.
                        string f_sSelectKontrolaKodu = this.callaza_i_sSelectKontrolaKodu.Replace("callaza_parameter", f_sItemValue.Replace("'", "''"));

                        f_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(f_sSelectKontrolaKodu);

                        // The first column of the first row must be exactly the text "0"; any
                        // other count means the code already exists, and the duplicate message is
                        // shown instead.
                        if (f_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                        {
                            string f_sUniqueKey = "";
                            // Only changed items are written, and the new record's key comes back
                            // by ref in f_sUniqueKey.
                            CALLAZA_RecordResult resultInsert = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(this.callaza_i_sUserTableName, ref f_sUniqueKey, this.CALLAZA_p_ItemsChanged);

                            if (!resultInsert.CALLAZA_p_IsError)
                            {
                                // The new key is stored in the primary-key item before the form
                                // closes.
                                CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = f_sUniqueKey;

                                // The parent is told to reload its grid only when one exists, and
                                // this happens before the form is closed.
                                if (callaza_i_clsFZUMG != null)
                                {
                                    callaza_i_clsFZUMG.CALLAZA_m_NaplnGrid(false);
                                }

                                CALLAZA_p_SboForm.Close();
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(resultInsert.CALLAZA_p_ErrorDescription, 1, "", "", "");
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_InsertUmiestnenieMajetku_01");
                            // %par1% is replaced by the typed code, so the message names the
                            // duplicate.
                            callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", f_sItemValue);
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errorMessage, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Disposed whether the check passed, failed or threw.
                if (f_DataSupply != null)
                {
                    f_DataSupply.Dispose();
                }
            }
        }

        /// <summary>
        /// CALLAZA_m_AktualizujUmiestnenieMajetku
        /// </summary>
        private void CALLAZA_m_AktualizujUmiestnenieMajetku()
        {
            string errorMessage = "";

            try
            {
                // Same mandatory check as the insert; there is no duplicate-code check here, since
                // load disables CALLAZA_EKUM in update mode.
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref errorMessage))
                {
                    if (CALLAZA_p_Items["CALLAZA_EKUM"].CALLAZA_p_Value != null)
                    {
                        // The update is keyed by the primary-key item filled during load, and it
                        // also passes CALLAZA_p_AdditiveValues along with the changed items.
                        CALLAZA_RecordResult resultUpdate = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                        if (!resultUpdate.CALLAZA_p_IsError)
                        {
                            callaza_i_clsFZUMG.CALLAZA_m_NaplnGrid(false);
                            CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(resultUpdate.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(errorMessage, 1, "", "", "");
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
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
                // The field is enabled in both branches; only the picker's filter changes.
                CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);

                if (callaza_a_bActive)
                {
                    // Active filter: the picker lists only rows whose Active column equals "Y".
                    base.CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_EQUAL, "Active", "Y");
                }
                else
                {
                    // Inactive filter: OcrCode not equal to an empty string, which admits every
                    // code that has a value.
                    base.CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + ex.Message);
            }
        }

        /// <summary>
        /// Manipulacia so strediskami
        /// </summary>
        /// <param name="callaza_a_sRozdelenie">Rozdeli / zjednoti vkladane SO</param>
        public void CALLAZA_m_HandleStrediska(bool callaza_a_sRozdelenie)
        {
            // Split mode copies parts of the combined text into CALLAZA_EKST1, CALLAZA_EKST2 and
            // so on. Join mode builds the combined text from those fields.
            try
            {
                string lsVstupnaHodnota = "";
                // Number of the field being filled or read, starting at CALLAZA_EKST1.
                SByte lnIndex = 1;

                if (callaza_a_sRozdelenie)
                {
                    #region Rozdelenie
                    lsVstupnaHodnota = CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value;
                    lnIndex = 1;

                    // Runs while the next numbered field exists, so the form's fields decide the
                    // number of parts; any extra parts in the text are dropped.
                    while (CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + lnIndex.ToString()))
                    {
                        // Example with "A;B" and three fields: EKST1 gets "A" and the rest ";B"
                        // becomes "B"; EKST2 gets "B" and the rest becomes ""; EKST3 gets "",
                        // because IndexOf on "" returns -1 and nPos becomes 0.
                        Int32 nPos = lsVstupnaHodnota.IndexOf(";");
                        nPos = (nPos < 0) ? lsVstupnaHodnota.Length : nPos;

                        CALLAZA_p_Items["CALLAZA_EKST" + lnIndex.ToString()].CALLAZA_p_Value = lsVstupnaHodnota.Substring(0, nPos);
                        lsVstupnaHodnota = lsVstupnaHodnota.Remove(0, nPos);
                        if (lsVstupnaHodnota != "")
                        {
                            // Drops the ";" separator itself; it is skipped only when text
                            // remains.
                            lsVstupnaHodnota = lsVstupnaHodnota.Remove(0, 1);
                        }

                        lnIndex += 1;
                    }
                    #endregion
                }
                else
                {
                    #region Zjednotenie
                    lsVstupnaHodnota = "";
                    lnIndex = 1;

                    while (CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + lnIndex.ToString()))
                    {
                        // Each value is followed by ";", then every trailing ";" is trimmed; for
                        // example "A", "", "" gives "A;;;" and then "A", while "", "B" gives ";B".
                        lsVstupnaHodnota += CALLAZA_p_Items["CALLAZA_EKST" + lnIndex.ToString()].CALLAZA_p_Value + ";";

                        lnIndex += 1;
                    }
                    CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = lsVstupnaHodnota.TrimEnd(';');
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the form and method name added before the message.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStrediska:: " + ex.Message);
            }
        }

        #endregion
    }
}
