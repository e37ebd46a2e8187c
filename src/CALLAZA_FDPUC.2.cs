/*
 * Runs a posting dialog opened from one of five parent movement forms. It identifies the parent by
 * its runtime type, picks the matching settings query and the series query from the SQL source
 * file, and fills its own fields from the parent and from the settings result. When the date in
 * CALLAZA_EDU changes, the series combo is refilled for that date, keeping the earlier choice if
 * it is still offered. Pressing CALLAZA_BZAU checks mandatory fields, asks for confirmation, hands
 * the options, memo, series, date and reversal flag to the parent's CALLAZA_m_SpracujZauctovanie,
 * reports the outcome and closes the dialog.
 */
using System;
using System.Windows.Forms;

using SAPbouiCOM;

using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Holds at most one typed reference to its parent form, set in the constructor. Every later
    /// step (load, posting) branches on whichever of those five references is non-null.
    /// </summary>
    public class CALLAZA_FDPUC : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// The order of steps matters here. The add-on is stored before
        /// CALLAZA_m_SettingFormSelects runs, because that method reaches the business layer
        /// through CALLAZA_p_Bussiness, which reads callaza_i_clsAddOn. The parent is typed before
        /// the queries are chosen, because the query step dereferences the typed parent field.
        /// </summary>
        public CALLAZA_FDPUC(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Reused as a scratch buffer for every message text this form shows, not only for
            // errors.
            callaza_i_sErrMsg = String.Empty;
            // Stays true until CALLAZA_m_LoadForm finishes. While it is true, a date validation
            // refills the series but does not click the combo.
            callaza_i_bLoadForm = true;
            callaza_i_sSelectNastaveniaPohybu = "";
            callaza_i_sSelectSeries = "";
            // Must be assigned before the next two calls; see the constructor comment.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.CALLAZA_m_SettingParentForms();
            this.CALLAZA_m_SettingFormSelects();
        }

        /// <summary>
        /// Casts the generic parent object to the one typed field that matches it. A null parent,
        /// or a parent of any other type, leaves all five fields null.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                // The match is on the exact runtime type name. A subclass of one of these forms
                // reports its own name, so it falls into the default branch.
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":
                        callaza_i_clsFDPDMO = (CALLAZA_FDPDMO)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
                        callaza_i_clsFDPDMZ = (CALLAZA_FDPDMZ)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
                        callaza_i_clsFDPDMT = (CALLAZA_FDPDMT)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":
                        callaza_i_clsFDPDMI = (CALLAZA_FDPDMI)this.CALLAZA_p_ParentObject;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":
                        callaza_i_clsFDPDMD = (CALLAZA_FDPDMD)this.CALLAZA_p_ParentObject;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Chooses the numbered entry of the SQL source file by parent type, 1 through 5, and
        /// always loads entry 6 as the series query. Both texts keep their "callaza_parameter"
        /// placeholder, which is replaced later by CALLAZA_m_LoadForm and
        /// CALLAZA_m_NacitanieSeries.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (this.CALLAZA_p_ParentObject != null)
            {
                int iSelectNumber = 0;
                string sParentDatumPohybu = "";

                // Uses the same type names as CALLAZA_m_SettingParentForms. Whichever case
                // matches, that method has already set the typed field read here, so the field is
                // not null. For an unlisted parent type, iSelectNumber stays 0 and entry 0 is
                // requested.
                switch (this.CALLAZA_p_ParentObject.GetType().FullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":
                        iSelectNumber = 1;
                        sParentDatumPohybu = callaza_i_clsFDPDMO.CALLAZA_p_DatumPohybu;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
                        iSelectNumber = 2;
                        sParentDatumPohybu = callaza_i_clsFDPDMZ.CALLAZA_p_DatumPohybu;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
                        iSelectNumber = 3;
                        sParentDatumPohybu = callaza_i_clsFDPDMT.CALLAZA_p_DatumPohybu;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":
                        iSelectNumber = 4;
                        sParentDatumPohybu = callaza_i_clsFDPDMI.CALLAZA_p_DatumPohybu;
                        break;
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":
                        iSelectNumber = 5;
                        sParentDatumPohybu = callaza_i_clsFDPDMD.CALLAZA_p_DatumPohybu;
                        break;
                }
                // Queries are read once per form instance and cached in fields, so later loads and
                // date changes don't go back to the file.
                callaza_i_sSelectNastaveniaPohybu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, iSelectNumber);
                callaza_i_sSelectSeries = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 6);
            }
        }

        #region Properties

        /// <summary>
        /// Returns the add-on passed to the constructor.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }
        /// <summary>
        /// Goes through the add-on on every call rather than caching a business instance, so it
        /// reflects whatever the add-on currently holds.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return callaza_i_clsAddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// Write-only. Posting does not read it back but uses the callaza_i_bStorno field directly,
        /// which is what reaches the parent as the reversal argument.
        /// </summary>
        public bool CALLAZA_p_Storno
        {
            set
            {
                // Setting the reversal flag also stores it in CALLAZA_HST. When it is true, the
                // localized reversal prefix goes in front of the current CALLAZA_TP text, so set
                // it only once and only after the form has loaded, or the prefix is added twice or
                // overwritten.
                callaza_i_bStorno = value;
                this.CALLAZA_p_Items["CALLAZA_HST"].CALLAZA_p_Value = callaza_i_bStorno.ToString();
                if (callaza_i_bStorno)
                {
                    string sStorno = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                        this.CALLAZA_p_FormName, "CALLAZA_p_Storno_01");
                    sStorno += this.CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value;
                    this.CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = sStorno;
                }
            }
        }

        /// <summary>
        /// Exposes the typed parent fields. At most one of the five is non-null, so callers can
        /// test them in any order to find the parent.
        /// </summary>
        public CALLAZA_FDPDMO CALLAZA_p_ParentFormFDPDMO
        {
            get
            {
                return callaza_i_clsFDPDMO;
            }
        }
        public CALLAZA_FDPDMZ CALLAZA_p_ParentFormFDPDMZ
        {
            get
            {
                return callaza_i_clsFDPDMZ;
            }
        }
        public CALLAZA_FDPDMT CALLAZA_p_ParentFormFDPDMT
        {
            get
            {
                return callaza_i_clsFDPDMT;
            }
        }
        public CALLAZA_FDPDMI CALLAZA_p_ParentFormFDPDMI
        {
            get
            {
                return callaza_i_clsFDPDMI;
            }
        }
        public CALLAZA_FDPDMD CALLAZA_p_ParentFormFDPDMD
        {
            get
            {
                return callaza_i_clsFDPDMD;
            }
        }
        #endregion

        /// <summary>
        /// Fills the form before the base load handler runs, so the base sees the populated values.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        /// <summary>
        /// Posting happens inside the before-action phase of the press. The base handler is called
        /// afterwards on every path, and it is what assigns BubbleEvent.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_BZAU")
            {
                // The mandatory check writes its error text into callaza_i_sErrMsg. That text is
                // shown only when the check fails, and posting is then not attempted.
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_i_sErrMsg))
                {
                    this.CALLAZA_m_ZauctujPohyb();
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                }
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// Reacts only to a real change of the date field, after validation. The series list
        /// depends on that date, so it is rebuilt here.
        /// </summary>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_EDU" && pVal.ItemChanged)
            {
                this.CALLAZA_m_NacitanieSeries();
                // The combo is clicked only after loading has finished and only when it offers
                // more than one entry. With zero or one entry, or during the initial load, nothing
                // is clicked.
                if (!callaza_i_bLoadForm && this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues.Count > 1)
                    this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_m_Click();
            }

            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        //Metody
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply clsDatasupply = null;
            string sSelect = "";
            try
            {
                //Ovladanie toobar ikon
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // With no parent, nothing is filled, but the finally block still clears the
                // loading flag.
                if (this.CALLAZA_p_ParentObject != null)
                {
                    //Doplnenie hodnot do nadchadzajucej vytvarovanej formy CALLAZA_FDPUC
                    if (this.CALLAZA_p_ParentFormFDPDMO != null)
                    {
                        // The parent's first foreign key goes into the settings query with single
                        // quotes doubled. The dialog's fields are then filled from the parent, and
                        // CALLAZA_TP starts as the parent's memo followed by CALLAZA_EIC.
                        sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter", this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value.Replace("'", "''"));
                        this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_MemoJE + this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_Value;
                    }
                    else if (this.CALLAZA_p_ParentFormFDPDMZ != null)
                    {
                        // Same steps as the first branch. The date for CALLAZA_EDU comes from each
                        // parent's own date item: CALLAZA_EDOM, CALLAZA_EDZM or CALLAZA_EDPOH,
                        // depending on the parent.
                        sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter", this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value.Replace("'", "''"));
                        this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_MemoJE + this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_Value;
                    }
                    else if (this.CALLAZA_p_ParentFormFDPDMT != null)
                    {
                        sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter", this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value.Replace("'", "''"));
                        this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_MemoJE + this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_Value;
                    }
                    else if (this.CALLAZA_p_ParentFormFDPDMI != null)
                    {
                        sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter", this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value.Replace("'", "''"));
                        this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_MemoJE + this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_Value;
                    }
                    else if (this.CALLAZA_p_ParentFormFDPDMD != null)
                    {
                        sSelect = callaza_i_sSelectNastaveniaPohybu.Replace("callaza_parameter", this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value.Replace("'", "''"));
                        this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_ED1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_TP"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_MemoJE + this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_Value;
                    }

                    //Doplnenie hodnot formy CALLAZA_FDPUC
                    this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSelect);
                    // With no value in CALLAZA_ESTR, the two options tied to it are cleared and
                    // locked, so they can't be sent to posting.
                    if (this.CALLAZA_p_Items["CALLAZA_ESTR"].CALLAZA_p_Value == "")
                    {
                        this.CALLAZA_p_Items["CALLAZA_HSM"].CALLAZA_p_Value = false.ToString();
                        this.CALLAZA_p_Items["CALLAZA_HSD"].CALLAZA_p_Value = false.ToString();
                        this.CALLAZA_p_Items["CALLAZA_HSM"].CALLAZA_p_SboItem.Enabled = false;
                        this.CALLAZA_p_Items["CALLAZA_HSD"].CALLAZA_p_SboItem.Enabled = false;
                    }
                    // The same holds for CALLAZA_EPRJ and its two options.
                    if (this.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value == "")
                    {
                        this.CALLAZA_p_Items["CALLAZA_HPM"].CALLAZA_p_Value = false.ToString();
                        this.CALLAZA_p_Items["CALLAZA_HPD"].CALLAZA_p_Value = false.ToString();
                        this.CALLAZA_p_Items["CALLAZA_HPM"].CALLAZA_p_SboItem.Enabled = false;
                        this.CALLAZA_p_Items["CALLAZA_HPD"].CALLAZA_p_SboItem.Enabled = false;
                    }
                    // Loads the series for the date just copied from the parent, then keeps the
                    // series value from the settings only if the list offers it. For example, a
                    // stored "15" stays when 15 is in the list; otherwise the combo is set to "0".
                    this.CALLAZA_m_NacitanieSeries();
                    string uniqueId = "0";
                    foreach (ValidValue item in this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                    {
                        if (item.Value == this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value)
                            uniqueId = this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;
                    }
                    this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = uniqueId;

                    //Branches
                    if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                    {
                        this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                        this.CALLAZA_p_Items["CALLAZA_EBPL"].CALLAZA_p_SboItem.Visible = true;
                    }
                    else
                    {
                        this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_p_Items["CALLAZA_EBPL"].CALLAZA_p_SboItem.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs even when loading throws, so later date changes are never stuck in the
                // loading state.
                callaza_i_bLoadForm = false;
                if (clsDatasupply != null)
                {
                    clsDatasupply.Dispose();
                }
            }
        }
        /// <summary>
        /// Confirms and performs the posting through the parent. The form is closed in every
        /// outcome, including a No answer, a failure, an exception or a missing parent.
        /// </summary>
        private void CALLAZA_m_ZauctujPohyb()
        {
            try
            {
                if (this.CALLAZA_p_ParentObject != null)
                {
                    //Zaúčtovať pohyb (informácia) 
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                        this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01");

                    // The localized text is split from the end on '%': the last segment is the No
                    // button caption, the one before it the Yes caption, and the rest is the
                    // question. For example "Post?%Yes%No" gives Yes="Yes", No="No", question
                    // "Post?". '#' in a caption becomes '&', so the mnemonic marker can live in
                    // the text. The text must hold at least two '%' signs, or Substring gets -1
                    // and throws.
                    string sZauctujPohybNO = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
                    string sZauctujPohybYES = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
                    callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

                    // The Yes caption is passed as the first button and No as the second, and only
                    // a return of 1 (the first button) goes on to post, so the button order and
                    // this test must change together.
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, sZauctujPohybYES, sZauctujPohybNO, "") == 1)
                    {
                        // Each option counts as set only when its item holds exactly "Y". Any
                        // other value, including the "False" written during load for blank
                        // dimensions, leaves it false.
                        bool bHSM = false;
                        bool bHSD = false;
                        bool bHPM = false;
                        bool bHPD = false;
                        int iCislo_radu = 0;

                        if (this.CALLAZA_p_Items["CALLAZA_HSM"].CALLAZA_p_Value == "Y")
                            bHSM = true;
                        if (this.CALLAZA_p_Items["CALLAZA_HSD"].CALLAZA_p_Value == "Y")
                            bHSD = true;
                        if (this.CALLAZA_p_Items["CALLAZA_HPM"].CALLAZA_p_Value == "Y")
                            bHPM = true;
                        if (this.CALLAZA_p_Items["CALLAZA_HPD"].CALLAZA_p_Value == "Y")
                            bHPD = true;
                        // With no series chosen, the series number passed on stays 0. Otherwise
                        // the converted combo value is parsed.
                        if (this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted != "")
                            iCislo_radu = this.CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_ValueConverted);
                        // The memo comes from CALLAZA_ER1 and the third reference from
                        // CALLAZA_ER3, not from CALLAZA_TP.
                        string sMemo = this.CALLAZA_p_Items["CALLAZA_ER1"].CALLAZA_p_Value;
                        string sReference3 = this.CALLAZA_p_Items["CALLAZA_ER3"].CALLAZA_p_Value;

                        bool bresult = false;
                        // Exactly one branch runs, because the constructor sets at most one parent
                        // field. The same arguments go to every parent type. With no matching
                        // parent, bresult stays false and the failure message is shown.
                        if (this.CALLAZA_p_ParentFormFDPDMO != null)
                            bresult = this.CALLAZA_p_ParentFormFDPDMO.CALLAZA_m_SpracujZauctovanie(bHSM, bHSD, bHPM, bHPD,
                                sMemo, callaza_i_bStorno, iCislo_radu,
                                this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true), sReference3);
                        else if (this.CALLAZA_p_ParentFormFDPDMZ != null)
                            bresult = this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_SpracujZauctovanie(bHSM, bHSD, bHPM, bHPD,
                                sMemo, callaza_i_bStorno, iCislo_radu,
                                this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true), sReference3);
                        else if (this.CALLAZA_p_ParentFormFDPDMT != null)
                            bresult = this.CALLAZA_p_ParentFormFDPDMT.CALLAZA_m_SpracujZauctovanie(bHSM, bHSD, bHPM, bHPD,
                                sMemo, callaza_i_bStorno, iCislo_radu,
                                this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true), sReference3);
                        else if (this.CALLAZA_p_ParentFormFDPDMI != null)
                            bresult = this.CALLAZA_p_ParentFormFDPDMI.CALLAZA_m_SpracujZauctovanie(bHSM, bHSD, bHPM, bHPD,
                                sMemo, callaza_i_bStorno, iCislo_radu,
                                this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true), sReference3);
                        else if (this.CALLAZA_p_ParentFormFDPDMD != null)
                            bresult = this.CALLAZA_p_ParentFormFDPDMD.CALLAZA_m_SpracujZauctovanie(bHSM, bHSD, bHPM, bHPD,
                                sMemo, callaza_i_bStorno, iCislo_radu,
                                this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_m_ValueDateConverted(true), sReference3);

                        // Message 02 reports success and 03 reports failure. A returned false
                        // shows 03 alone.
                        if (bresult)
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                            this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_02");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                            this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_03");
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception shows message 03 with the exception text appended, instead of
                // propagating.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                    this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_03");
                callaza_i_sErrMsg += ex.Message;
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
            finally
            {
                // Closing happens in finally, so the dialog never stays open after a CALLAZA_BZAU
                // press that passed the mandatory check.
                this.CALLAZA_p_SboForm.Close();

            }
        }

        /// <summary>
        /// Refills the series combo from query 6, with the converted date in CALLAZA_EDU
        /// substituted and its single quotes doubled. It first remembers the current series, then
        /// restores it if the new list still contains it, or sets "0" otherwise. For example, a
        /// series of "7" survives a date change only if the new date's list still offers 7.
        /// </summary>
        private void CALLAZA_m_NacitanieSeries()
        {
            try
            {
                string uniqueId = this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value;
                string sSelect = callaza_i_sSelectSeries.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EDU"].CALLAZA_p_ValueConverted.Replace("'", "''"));
                // The combo's existing entries are replaced by the query result before the old
                // selection is checked against them.
                this.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox, sSelect, true);
                string sSelectedId = "0";
                foreach (ValidValue item in this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_SboComboBox.ValidValues)
                {
                    if (item.Value == uniqueId)
                        sSelectedId = uniqueId;
                }
                this.CALLAZA_p_Items["CALLAZA_CSER"].CALLAZA_p_Value = sSelectedId;
            }
            catch (System.Exception ex)
            {
                // Wraps any failure with the form name and this method's name as a prefix. Only
                // the message text is kept, not the original exception object.
                throw (new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_NacitanieSeries :: " + ex.Message));
            }
        }
    }
}
