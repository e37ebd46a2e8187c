/*
 * A SAP Business One add-on form that is opened from a parent form of type CALLAZA_FDPDMV or
 * CALLAZA_FDPDMCV, copies values from that parent, and loads further item values through SQL
 * templates read from the form's XML source. The constructor resolves which parent opened it and
 * reads the templates. The load event fills the items and sets visibility. Pressing CALLAZA_BZAU
 * gathers checkbox flags, a series number, codes and a date, and hands them back to the parent's
 * CALLAZA_m_SpracujZauctovanie. The parent references, the three select templates and the
 * callaza_i_bLoadForm flag are shared by these steps, so the constructor must run fully before the
 * form loads.
 */
using System;
using System.Windows.Forms;

using CrystalDecisions.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Keeps one typed reference for each possible parent; at most one of them is non-null, because
    /// the parent's runtime type can match only one case.
    /// </summary>
    public class CALLAZA_FDPUCV : CALLAZA_Form
    {
        #region konstruktor
        /// <summary>
        /// The two helpers rely on CALLAZA_p_ParentObject already being set by the base
        /// constructor, and they must run in this order so the parent type is known before selects
        /// are read.
        /// </summary>
        public CALLAZA_FDPUCV(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must be assigned before CALLAZA_m_SettingFormSelects runs, because
            // CALLAZA_p_Bussiness reads through this field and would throw a
            // NullReferenceException while it is still null.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            this.CALLAZA_m_SettingParentForms();
            this.CALLAZA_m_SettingFormSelects();
        }
        /// <summary>
        /// Matches on the exact full type name, so a subclass of either parent type matches neither
        /// case. A null parent or any other type leaves both references null, and
        /// CALLAZA_m_LoadForm then copies nothing from a parent.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
                        callaza_i_clsFDPDMV = (CALLAZA_FDPDMV)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":
                        callaza_i_clsFDPDMCV = (CALLAZA_FDPDMCV)this.CALLAZA_p_ParentObject;
                        break;
                }
            }
        }
        /// <summary>
        /// Reads SQL texts from the form's XML source by index: 1 and 2 for the templates loaded
        /// from the parent's key, and 9 for the series list. Both parent cases read the same
        /// indexes. For a parent of any other type, only index 9 is read and the other two stay
        /// empty strings.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
                        // Each template contains the token "callaza_parameter", which
                        // CALLAZA_m_LoadForm replaces with the parent's first foreign key.
                        callaza_i_sSelectNastaveniaPohybuCelk = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                        callaza_i_sSelectNastaveniaPohybuZostat = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":
                        callaza_i_sSelectNastaveniaPohybuCelk = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                        callaza_i_sSelectNastaveniaPohybuZostat = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
                        break;
                }

                // Read for any non-null parent, whatever its type. With a null parent it stays the
                // empty string.
                callaza_i_sSelectSeries = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
            }
        }
        #endregion

        #region vlastnosti
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }
        public CALLAZA_FDPDMV CALLAZA_p_ParentFormFDPDMV
        {
            get { return callaza_i_clsFDPDMV; }
        }
        public CALLAZA_FDPDMCV CALLAZA_p_ParentFormFDPDMCV
        {
            get { return callaza_i_clsFDPDMCV; }
        }
        /// <summary>
        /// Write-only property. It stores the flag, mirrors it into CALLAZA_HST as "True" or
        /// "False", and when true prefixes a localized text to both CALLAZA_TP and CALLAZA_TVP. It
        /// must be set after the form has loaded, because CALLAZA_m_LoadForm assigns CALLAZA_TP and
        /// CALLAZA_TVP afresh and would drop the prefix. Setting it to true twice prefixes the text
        /// twice.
        /// </summary>
        public bool CALLAZA_p_Storno
        {
            set 
            { 
                callaza_i_bStorno = value;
                // bool.ToString yields "True" or "False", not "Y" or "N".
                CALLAZA_p_Items["CALLAZA_HST"].CALLAZA_p_Value = callaza_i_bStorno.ToString();
                if (callaza_i_bStorno)
                {
                    string sStornoText = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_p_Storno_01");
                    CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = sStornoText + CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value;
                    CALLAZA_p_Items["CALLAZA_TVP"].CALLAZA_p_Value = sStornoText + CALLAZA_p_Items["CALLAZA_TVP"].CALLAZA_p_Value;
                }
            }
        }
        
        #endregion

        #region premenne
        /// <summary>
        /// Stays false unless CALLAZA_m_LoadForm finds the multi-dimension setting "N" and the
        /// PomerneUctovanieSTR setting "Y".
        /// </summary>
        public bool CALLAZA_p_StrediskoJePPR
        {
            get { return callaza_i_bStrediskoJePPR; }
        }
        #endregion

        #region udalosti

        /// <summary>
        /// The items are filled before the base load handler runs.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }
        /// <summary>
        /// For CALLAZA_BZAU, the mandatory-item check fills callaza_i_sErrMsg on failure, and that
        /// text is shown in a one-button box. The base handler is called in every case, so
        /// BubbleEvent is whatever the base sets.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_BZAU")
            {
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_i_sErrMsg))
                {
                    this.CALLAZA_m_ZauctujPohyb();
                }
                else
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Only a changed value in CALLAZA_EDU reloads the series combo. The combo is opened for
        /// the user only when more than one choice exists and loading has finished.
        /// callaza_i_bLoadForm stays true until CALLAZA_m_LoadForm's finally block, so no click
        /// happens for changes made during loading.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_EDU" && pVal.ItemChanged)
            {
                this.CALLAZA_m_NacitanieSeries();

                if (!callaza_i_bLoadForm && CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues.Count > 1)
                    this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_m_Click();
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        #endregion
        
        #region procedury

        /// <summary>
        /// Turns all toolbar icons off. When there is a parent, it copies the parent's values,
        /// loads the two records, and disables checkbox groups whose code is empty. It then
        /// rebuilds the series combo and sets which items are visible from add-on settings. The
        /// finally block clears the load flag whether loading succeeded or threw.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA_DataSupply clsDataSupply = null;
            string sSelectUpravyPohybu = "";
            string sSelectUpravyPohybuZostatkova = "";
            string sForeignKey = "";

            try
            {
                // All six toolbar flags are false, so no toolbar icon is enabled for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false); //toolbar icony

                if (this.CALLAZA_p_ParentObject != null)
                {
                    if (this.CALLAZA_p_ParentFormFDPDMV != null)
                    {                        
                        // The parent's first foreign key item supplies the key. String.Replace
                        // substitutes it for every occurrence of the token, so "WHERE k =
                        // 'callaza_parameter'" with key "A1" becomes "WHERE k = 'A1'".
                        sForeignKey = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;

                        sSelectUpravyPohybu = callaza_i_sSelectNastaveniaPohybuCelk.Replace("callaza_parameter", sForeignKey);
                        sSelectUpravyPohybuZostatkova = callaza_i_sSelectNastaveniaPohybuZostat.Replace("callaza_parameter", sForeignKey);

                        CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        // Plain concatenation with no separator: a MemoJE1 of "Memo " and a
                        // CALLAZA_EIC of "123" give "Memo 123".
                        CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_MemoJE1 + CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                        CALLAZA_p_Items["CALLAZA_EMD2"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_TVP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_MemoJE2 + CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                        // Only a CALLAZA_FDPDMV parent supplies this value. With a CALLAZA_FDPDMCV
                        // parent the field keeps its initial true, so the CALLAZA_RZC section
                        // stays visible.
                        callaza_i_bZauctujZostatkovuCenu = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ZauctujZostatkovuCenu;

                        // The series combo is rebuilt from this value later in this method.
                        CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_Value;
                    }

                    if (this.CALLAZA_p_ParentFormFDPDMCV != null)
                    {                        
                        sForeignKey = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;

                        // Only a CALLAZA_FDPDMCV parent replaces the form title and the
                        // CALLAZA_LEV and CALLAZA_LZC captions with localized texts. A
                        // CALLAZA_FDPDMV parent keeps the default captions.
                        string sNazovFormulara = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");
                        CALLAZA_p_SboForm.Title = sNazovFormulara;

                        sNazovFormulara = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_02");
                        CALLAZA_p_Items["CALLAZA_LEV"].CALLAZA_p_SboStaticText.Caption = sNazovFormulara;

                        sNazovFormulara = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_03");
                        CALLAZA_p_Items["CALLAZA_LZC"].CALLAZA_p_SboStaticText.Caption = sNazovFormulara;

                        sSelectUpravyPohybu = callaza_i_sSelectNastaveniaPohybuCelk.Replace("callaza_parameter", sForeignKey);
                        sSelectUpravyPohybuZostatkova = callaza_i_sSelectNastaveniaPohybuZostat.Replace("callaza_parameter", sForeignKey);

                        CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_MemoJE1 + CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                        CALLAZA_p_Items["CALLAZA_EMD2"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value;
                        CALLAZA_p_Items["CALLAZA_TVP"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_MemoJE2 + CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;

                        CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_Value;
                    }

                    //natiahnutie zadany
                    CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSelectUpravyPohybu);
                    // The two records are applied in turn, so an item filled by both selects ends
                    // with the value from the second.
                    CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSelectUpravyPohybuZostatkova);

                    //ak nie je zauctovane v operacnom stredisku tak checkboxy do DB
                    if (CALLAZA_p_Items["CALLAZA_ESTR"].CALLAZA_p_Value == "")
                    {
                        // "False" is not "Y", so these groups count as unchecked in
                        // CALLAZA_m_ZauctujPohyb. They are also disabled, so the user cannot check
                        // them again.
                        CALLAZA_p_Items["CALLAZA_HSM"].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items["CALLAZA_HSD"].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items["CALLAZA_HSM"].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items["CALLAZA_HSD"].CALLAZA_p_SboItem.Enabled = false;

                        CALLAZA_p_Items["CALLAZA_HVSM"].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items["CALLAZA_HVSD"].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items["CALLAZA_HVSM"].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items["CALLAZA_HVSD"].CALLAZA_p_SboItem.Enabled = false;
                    }

                    if (CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value == "")
                    {
                        // The same rule applies to the project groups when CALLAZA_EPRJ is empty.
                        CALLAZA_p_Items["CALLAZA_HPM"].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items["CALLAZA_HPD"].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items["CALLAZA_HPM"].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items["CALLAZA_HPD"].CALLAZA_p_SboItem.Enabled = false;

                        CALLAZA_p_Items["CALLAZA_HVPM"].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items["CALLAZA_HVPD"].CALLAZA_p_Value = false.ToString();
                        CALLAZA_p_Items["CALLAZA_HVPM"].CALLAZA_p_SboItem.Enabled = false;
                        CALLAZA_p_Items["CALLAZA_HVPD"].CALLAZA_p_SboItem.Enabled = false;
                    }

                    //doplnenie comba s nasledujucimi cislami pohybov
                    this.CALLAZA_m_NacitanieSeries();
                    // Keeps the combo's current value only if it is one of the valid values, and
                    // otherwise sets "0". For example, a value of "5" with choices "3" and "7"
                    // becomes "0".
                    string sSerieValue = "0";
                    foreach (ValidValue oValidValue in CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                        if (oValidValue.Value == CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value)
                            sSerieValue = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;

                    CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = sSerieValue;

                    //!!!ak je aktivovana PPR a je stredisko drzitela PPR, tak pridaju na form radiobuttony
                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims") == "N" &&
                        CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaUctovania("PomerneUctovanieSTR") == "Y")
                    {
                        // Uses the foreign key of whichever parent was loaded. When the result is
                        // true, CALLAZA_LSTR is swapped for CALLAZA_LSTR2, CALLAZA_LPUS and
                        // CALLAZA_LPUS2 are shown, and the CALLAZA_HVSM checkbox takes
                        // CALLAZA_LVSM's caption.
                        callaza_i_bStrediskoJePPR = CALLAZA_p_Bussiness.CALLAZA_m_StrediskoJePPR(sForeignKey);

                        if (callaza_i_bStrediskoJePPR)
                        {
                            CALLAZA_p_Items["CALLAZA_LSTR"].CALLAZA_p_SboItem.Visible = false;
                            CALLAZA_p_Items["CALLAZA_LSTR2"].CALLAZA_p_SboItem.Visible = true;
                            CALLAZA_p_Items["CALLAZA_LPUS"].CALLAZA_p_SboItem.Visible = true;
                            CALLAZA_p_Items["CALLAZA_HVSM"].CALLAZA_p_SboCheckBox.Caption = CALLAZA_p_Items["CALLAZA_LVSM"].CALLAZA_p_SboStaticText.Caption;
                            // The hiding block below runs after this one, so CALLAZA_LPUS2 is
                            // hidden again whenever callaza_i_bZauctujZostatkovuCenu is false.
                            CALLAZA_p_Items["CALLAZA_LPUS2"].CALLAZA_p_SboItem.Visible = true;
                        }
                    }

                    //ak v CALLAZA_FMU sa zauctovava zostatkova cena tak zobrazi na forme ineformacie o operacii zostatkovej ceny
                    if (!callaza_i_bZauctujZostatkovuCenu)
                    {
                        // Hides the whole CALLAZA_RZC section, including the CALLAZA_HVSM,
                        // CALLAZA_HVSD, CALLAZA_HVPM and CALLAZA_HVPD checkboxes. Hidden
                        // checkboxes keep their loaded values, and those values are still read
                        // into the flags in CALLAZA_m_ZauctujPohyb.
                        CALLAZA_p_SboForm.Items.Item("CALLAZA_RZC").Visible = false;
                        CALLAZA_p_SboForm.Items.Item("CALLAZA_RZCMD").Visible = false;
                        CALLAZA_p_SboForm.Items.Item("CALLAZA_RZCD").Visible = false;
                        CALLAZA_p_Items["CALLAZA_LZC"].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items["CALLAZA_LVR1"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_EVR1"].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items["CALLAZA_LVR2"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_EVR2"].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items["CALLAZA_LVP"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_TVP"].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items["CALLAZA_LVUP"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_LVUHK"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_LVMD"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_LVUP"].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items["CALLAZA_HVSM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_LVSM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_LPUS2"].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items["CALLAZA_HVPM"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_EMD2"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_LVDAL"].CALLAZA_p_SboItem.Visible = false;

                        CALLAZA_p_Items["CALLAZA_HVSD"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_HVPD"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_ED2"].CALLAZA_p_SboItem.Visible = false;
                    }

                    //casti/branches start
                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        // The branch label and its edit field are shown only when
                        // CALLAZA_m_EnableBranches returns true, and hidden otherwise.
                        CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items["CALLAZA_EBPL"].CALLAZA_p_SboItem.Visible = true;
                    }
                    else
                    {
                        CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                        CALLAZA_p_Items["CALLAZA_EBPL"].CALLAZA_p_SboItem.Visible = false;
                    }
                    //casti/branches end
                }

                return;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Clearing the flag lets later CALLAZA_EDU validations open the series combo.
                callaza_i_bLoadForm = false;

                if (clsDataSupply != null)
                    clsDataSupply.Dispose();
            }
        }
        /// <summary>
        /// Asks for confirmation. On the first button it gathers eight checkbox flags, the series
        /// number, three codes and the CALLAZA_EDU date, then passes them to the parent's
        /// CALLAZA_m_SpracujZauctovanie and reports the outcome. The finally block always closes
        /// this form, even after "No" or an error. With storno set it also closes the parent form.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        {
            try
            {
                if (this.CALLAZA_p_ParentObject != null)
                {
                    //confirm messagebox
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01");

                    // The localized text ends in two '%'-separated segments: the last becomes the
                    // No caption and the one before it the Yes caption, with '#' turned into '&'.
                    // For example, "Continue?%#Yes%#No" gives "&No", then "&Yes", leaving the
                    // message "Continue?". A text with fewer than two '%' makes Substring throw,
                    // and the catch block reports that as a failure.
                    String sButtonNo = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    String sButtonYes = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    // SAP's MessageBox returns the 1-based index of the pressed button. 1 means
                    // sButtonYes was pressed, and the second button, No, is the default.
                    if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sButtonYes, sButtonNo, "") == 1)
                    {
                        //spracujem
                        bool bSkupinaME = false;
                        bool bSkupinaMN = false;
                        bool bSkupinaUME = false;
                        bool bSkupinaUMN = false;
                        bool bSkupinaVSME = false;
                        bool bSkupinaVSMN = false;                        
                        bool bSkupinaVPME = false;
                        bool bSkupinaVPMN = false;
                            int iSerieCislovania = 0;

                        // A flag is true only for the exact value "Y". Any other value, including
                        // "False" written during loading, leaves it false.
                        if (CALLAZA_p_Items["CALLAZA_HSM"].CALLAZA_p_Value == "Y")
                            bSkupinaME = true;
                        if (CALLAZA_p_Items["CALLAZA_HSD"].CALLAZA_p_Value == "Y")
                            bSkupinaMN = true;
                        if (CALLAZA_p_Items["CALLAZA_HPM"].CALLAZA_p_Value == "Y")
                            bSkupinaUME = true;
                        if (CALLAZA_p_Items["CALLAZA_HPD"].CALLAZA_p_Value == "Y")
                            bSkupinaUMN = true;
                        if (CALLAZA_p_Items["CALLAZA_HVSM"].CALLAZA_p_Value == "Y")
                            bSkupinaVSME = true;
                        if (CALLAZA_p_Items["CALLAZA_HVSD"].CALLAZA_p_Value == "Y")
                            bSkupinaVSMN = true;
                        if (CALLAZA_p_Items["CALLAZA_HVPM"].CALLAZA_p_Value == "Y")
                            bSkupinaVPME = true;
                        if (CALLAZA_p_Items["CALLAZA_HVPD"].CALLAZA_p_Value == "Y")
                            bSkupinaVPMN = true;

                        // An empty series leaves 0, the same value the combo falls back to when
                        // the previous choice is gone.
                        if (CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted != "")
                            iSerieCislovania = CALLAZA_m_ParseInt(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted);

                        string sKod = CALLAZA_p_Items["CALLAZA_ER1"].CALLAZA_p_Value;
                        string sKodUP = CALLAZA_p_Items["CALLAZA_EVR1"].CALLAZA_p_Value;
                        string sPRJCode = CALLAZA_p_Items["CALLAZA_ER3"].CALLAZA_p_Value;

                        bool bZauctovane = false;

                        // Both parents get the same argument list. The date is CALLAZA_EDU's value
                        // from CALLAZA_m_ValueDateConverted(true).
                        if (CALLAZA_p_ParentFormFDPDMV != null)
                        {
                            bZauctovane = CALLAZA_p_ParentFormFDPDMV.CALLAZA_m_SpracujZauctovanie(
                                bSkupinaME, bSkupinaMN,
                                bSkupinaUME, bSkupinaUMN, sKod,
                                bSkupinaVSME, bSkupinaVSMN, bSkupinaVPME, bSkupinaVPMN, sKodUP,
                                callaza_i_bStorno, iSerieCislovania, CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true), sPRJCode);
                        }
                        else if (CALLAZA_p_ParentFormFDPDMCV != null)
                        {
                            bZauctovane = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_m_SpracujZauctovanie(
                                bSkupinaME, bSkupinaMN,
                                bSkupinaUME, bSkupinaUMN, sKod,
                                bSkupinaVSME, bSkupinaVSMN, bSkupinaVPME, bSkupinaVPMN, sKodUP,
                                callaza_i_bStorno, iSerieCislovania, CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true), sPRJCode);
                        }

                        // A false result and an exception both show the "_03" text; the exception
                        // path appends ex.Message.
                        if (bZauctovane)
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_03");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_03");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + ex.Message, 1, "", "", "");
                return;
            }
            finally
            {
                // Runs on every path: cancel, success, failure or exception.
                this.CALLAZA_p_SboForm.Close();
                if (callaza_i_bStorno)
                {
                    if (CALLAZA_p_ParentFormFDPDMV != null)
                    {
                        CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_SboForm.Close();
                    }
                    else if (CALLAZA_p_ParentFormFDPDMCV != null)
                    {
                        CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_SboForm.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Remembers the combo's current value, rebuilds its valid values from the series select
        /// with CALLAZA_EDU's converted value substituted, and restores the remembered value if it
        /// is still offered, otherwise "0". Errors are rethrown as a plain Exception whose message
        /// has the form "&lt;form name&gt;.CALLAZA_m_NacitanieSeries :: &lt;message&gt;".
        /// </summary>
        private void CALLAZA_m_NacitanieSeries()
        {
            try
            {
                // Must be read before the valid values are replaced, because rebuilding the list
                // may change the current value.
                string sValue = CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;
                string sSelect = callaza_i_sSelectSeries.Replace("callaza_parameter", CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted);

                this.CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox, sSelect, true);

                string sSerieValue = "0";
                foreach (ValidValue oValidValue in CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                    if (oValidValue.Value == sValue)
                        sSerieValue = sValue;

                CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = sSerieValue;
            }
            catch (Exception ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + ex.Message);
            }
        }
        #endregion

        #region premenne
        /// <summary>
        /// Set once in the constructor; CALLAZA_p_Bussiness and all localized texts go through it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        private CALLAZA_FDPDMV callaza_i_clsFDPDMV;
        private CALLAZA_FDPDMCV callaza_i_clsFDPDMCV;

        /// <summary>
        /// Shared buffer: the mandatory-item check and CALLAZA_m_ZauctujPohyb both overwrite it
        /// before showing it.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        private bool callaza_i_bStorno;
        private bool callaza_i_bStrediskoJePPR;
        /// <summary>
        /// True by default; only loading from a CALLAZA_FDPDMV parent overwrites it.
        /// </summary>
        private bool callaza_i_bZauctujZostatkovuCenu = true;
        /// <summary>
        /// True from construction until CALLAZA_m_LoadForm's finally block, and never set back to
        /// true.
        /// </summary>
        private bool callaza_i_bLoadForm = true;

        /// <summary>
        /// Templates hold the token "callaza_parameter" and stay empty when no parent of a known
        /// type is present.
        /// </summary>
        private string callaza_i_sSelectNastaveniaPohybuCelk = "";
        private string callaza_i_sSelectNastaveniaPohybuZostat = "";
        private string callaza_i_sSelectSeries = "";
        #endregion
    }
}
