/*
 * Drives a SAP Business One form that edits one CALLAZA_MPOH record of the asset shown in a parent
 * CALLAZA_FDPDM form: its amounts in local and system currency, an account pair, the dates that
 * feed depreciation, and the documents attached to it. The event overrides send presses,
 * validations and combo choices to private handlers. Those handlers check the input with SQL texts
 * loaded in the constructor and with prefixed stored procedures. They then update the record, post
 * or reverse a two-line journal entry, recalculate the asset card, or delete the record.
 * Transactions are often started in one method and ended in another, so the order of calls decides
 * what commits together.
 */
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using System;
using System.Threading;
using System.Collections;
using System.Data;
using CALLAZA.Base.JournalEntries;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using SAPbobsCOM;
using SAPbouiCOM;
using DataTable = System.Data.DataTable;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMT : CALLAZA_Form
    {
        /// <summary>
        /// Builds the form through the base class, then gives every state field a defined starting
        /// value before any event handler can read it. Text fields start as empty strings, so the
        /// later comparisons against "" and the Replace calls on them work on a known value. The
        /// select texts are filled afterwards only when the parent object is a CALLAZA_FDPDM form.
        /// </summary>
        public CALLAZA_FDPDMT(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Every record establish, update and delete in this class targets this user table, and
            // every additive value written to a column names it as well.
            callaza_i_sUserTableName = "CALLAZA_MPOH";
            callaza_i_sErrMsg        = string.Empty;
            //S..standardny doklad, I..interny doklad
            callaza_i_sMajetok_Flag            = "I";
            // Filled by CALLAZA_m_ZauctujJournalEntries with the number returned by the stored
            // procedure, written to U_CALLAZA_IDOK by CALLAZA_m_NastavPriznakZauctovania, and then
            // reset to empty so the next posting has to fetch a new one.
            callaza_i_sInternyDoklad           = "";
            // Holds the Col3 value of the last clicked CALLAZA_MDOK row. CALLAZA_m_VymazDoklad
            // does nothing while it is empty and clears it after each delete, so each delete needs
            // a fresh click on a row.
            callaza_i_sIdentifikatorMDOK       = "";
            callaza_i_sIDMajetok               = "";
            // The key of the edited record. It is empty for a record that is not saved yet, and
            // CALLAZA_m_OverenieDatumovPohybov then substitutes -1 in its query. It is set from
            // the parent at load, and from the primary key after a successful update or when
            // documents are added.
            callaza_i_sIDPohyb                 = "";
            // Written through the write-only CALLAZA_p_IDDokladu setter.
            // CALLAZA_m_RefreshSumaPohybu("P") reads it to add that document's sum and then clears
            // it.
            callaza_i_sIDDokladu               = "";
            // The four account values stay empty unless the account query in CALLAZA_m_LoadForm
            // returns exactly one row. CALLAZA_m_HandleComboCPSP copies them into the account
            // fields when the user changes the CALLAZA_CPSP combo.
            callaza_i_sZaradenieMD             = "";
            callaza_i_sZaradenieMDFormat       = "";
            callaza_i_sZaradenieDAL            = "";
            callaza_i_sZaradenieDALFormat      = "";
            // Carries the result of the save attempt from the before-action handler of item "1" to
            // its after-action handler. The two handlers run for the same press, so this field is
            // the only link between them.
            callaza_i_bBubbleEvent             = true;
            // Each row names a matrix, two of its columns and two further values. The array is
            // passed by ref to CALLAZA_m_PridajKodMenyColumns and
            // CALLAZA_m_NastavViditelnostStlpcov, so those calls can change it for later calls.
            callaza_i_aCols                    = new string[,] {{ "CALLAZA_MDOK", "Col92", "Col93", "S", "" },
                                                            { "CALLAZA_MDOK", "Col102", "Col103", "S", "" },
                                                            { "CALLAZA_MDOKP", "Col192", "Col193", "S", "" } };
            //zaciatok pouzivane SQL selecty
            callaza_i_sDM_SelectTechZhodnotenie                    = "";
            // All the select texts stay empty when the form has no CALLAZA_FDPDM parent. A Replace
            // on an empty text yields an empty text, so every query built from them is empty in
            // that case too.
            callaza_i_sDM_SelectSatusTechZhodnotenie               = "";
            callaza_i_sDM_SelectDoklady                            = "";
            callaza_i_sDM_SelectPolozky                            = "";
            callaza_i_sDM_SelectSumaDokladu                        = "";
            callaza_i_sDM_SelectPorovnanieCeny                     = "";
            callaza_i_sDM_SelectOverenieDatumu                     = "";
            callaza_i_sDM_SelectHranicaTechZhodnotenia             = "";
            callaza_i_sDM_SelectKontrolaTechZhodnotenia            = "";
            callaza_i_sDM_SelectKontrolaZauctovaniaTechZhodnotenia = "";
            callaza_i_sDM_SelectMaximalnyDatumPohybov              = "";
            callaza_i_sDM_SelectPohybySNeskorsimDatumom            = "";
            callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom  = "";
            callaza_i_sDM_SelectAcctCodePreSegmentovane            = "";
            callaza_i_sDM_SelectUdajeKarty                         = "";
            callaza_i_sSelectPocetObdobiZostavajucich              = "";
            callaza_i_sSelectKontrolaDanovychOdpisov               = "";
            callaza_i_sSelectKontrolaUctovnychOdpisov              = "";
            callaza_i_sSelectZaradenieUcty                         = "";
            //koniec pouzivane SQL selecty
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The memo text is looked up once per form and becomes the fixed middle part of every
            // journal entry memo and line memo built by CALLAZA_m_ZauctujJournalEntries.
            callaza_i_sMemoJE  = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMT_01");
            // Both setup methods test the same parent type, so the parent reference and the select
            // texts are either both set or both left at their defaults.
            CALLAZA_m_SettingParentForms();
            CALLAZA_m_SettingFormSelects();

            string callaza_l_sAccuracy = "";

            // The admin value is parsed with int.Parse, so a value that is empty or not numeric
            // throws a FormatException out of the constructor and the form is not built.
            CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref callaza_l_sAccuracy);
            callaza_i_iRateAccuracy = int.Parse(callaza_l_sAccuracy);

            // callaza_i_iAccuracy is the number of decimals used by CALLAZA_m_VypocitajCenu when
            // rounding converted sums. It is also passed, together with the currency position
            // flag, whenever currency columns are added to the matrices.
            callaza_i_bDisplayCurrencyontheRight = CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
            callaza_i_iAccuracy = CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
        } //CALLAZA_FDPDMT

        //zaciatok funkcie (CALLAZA_m_SettingParentForms)
        private void CALLAZA_m_SettingParentForms()
        {
            // The full type name is compared as a string, so only that exact class matches. A
            // subclass of CALLAZA_FDPDM, or any other parent object, leaves callaza_i_clsFDPDM
            // null.
            if ((CALLAZA_p_ParentObject != null) && (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM"))
            {
                callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
            }
        } //koniec funkcie (CALLAZA_m_SettingParentForms)

        //zaciatok funkcie (CALLAZA_m_SettingFormSelects)
        private void CALLAZA_m_SettingFormSelects()
        {
            if ((CALLAZA_p_ParentObject != null) && (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM"))
            {
                // Each text is read by its index from CALLAZA_p_SqlSourceFileName and keeps
                // placeholder tokens such as callaza_parameter1. Most callers replace these in a
                // local copy, but CALLAZA_m_LoadForm and CALLAZA_m_NastavenieUctov replace them in
                // the field itself, so those fields keep the finished query for the rest of the
                // form's life.
                callaza_i_sDM_SelectTechZhodnotenie = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                callaza_i_sDM_SelectSatusTechZhodnotenie =
                    CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 3);
                callaza_i_sDM_SelectDoklady                            = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
                callaza_i_sDM_SelectPolozky                            = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                callaza_i_sDM_SelectSumaDokladu                        = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 17);
                callaza_i_sDM_SelectPorovnanieCeny                     = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
                callaza_i_sDM_SelectOverenieDatumu                     = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
                callaza_i_sDM_SelectHranicaTechZhodnotenia             = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                callaza_i_sDM_SelectKontrolaTechZhodnotenia            = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
                callaza_i_sDM_SelectKontrolaZauctovaniaTechZhodnotenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
                callaza_i_sDM_SelectMaximalnyDatumPohybov              = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 12);
                callaza_i_sDM_SelectPohybySNeskorsimDatumom =
                    CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 13);
                callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom =
                    CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 14);
                callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 15);
                callaza_i_sDM_SelectUdajeKarty              = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 16);
                callaza_i_sSelectPocetObdobiZostavajucich   = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 18);
                callaza_i_sSelectKontrolaDanovychOdpisov =
                    CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 19);
                callaza_i_sSelectKontrolaUctovnychOdpisov =
                    CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 20);
                callaza_i_sSelectZaradenieUcty =
                    CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 21);
            }
        } //koniec funkcie (CALLAZA_m_SettingFormSelects)

        /// <summary>
        /// Hides the base property with the add-on instance passed to the constructor. It returns
        /// null until the constructor has assigned callaza_i_clsAddOn.
        /// </summary>
        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public new CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
        {
            get { return callaza_i_clsFDPDM; }
        }

        /// <summary>
        /// CALLAZA_m_PridajDoklad sets this to true before it opens CALLAZA_FZDOK with this
        /// instance as parent. No code in this class sets it back to false.
        /// </summary>
        public bool CALLAZA_p_PressedPridajDoklad
        {
            set { callaza_i_bPressedPridajDoklad = value; }
            get { return callaza_i_bPressedPridajDoklad; }
        }

        public string CALLAZA_p_IDMajetok
        {
            set { callaza_i_sIDMajetok = value; }
            get { return callaza_i_sIDMajetok; }
        }

        public string CALLAZA_p_IDPohyb
        {
            set { callaza_i_sIDPohyb = value; }
            get { return callaza_i_sIDPohyb; }
        }

        /// <summary>
        /// Write-only. The value is read back only inside CALLAZA_m_RefreshSumaPohybu, which also
        /// clears it through this setter.
        /// </summary>
        public string CALLAZA_p_IDDokladu
        {
            set { callaza_i_sIDDokladu = value; }
        }

        /// <summary>
        /// CALLAZA_m_HandleUctovnictvo sets one of these two flags before it opens CALLAZA_FZUO
        /// with this form as parent. Both are public so that form can tell which button opened it.
        /// No code here resets them.
        /// </summary>
        public bool CALLAZA_p_PressedTechZhodnotenieUctujMD
        {
            set { callaza_i_bPressed_TechZhodnotenieUctujMD = value; }
            get { return callaza_i_bPressed_TechZhodnotenieUctujMD; }
        }

        public bool CALLAZA_p_PressedTechZhodnotenieUctujDAL
        {
            set { callaza_i_bPressed_TechZhodnotenieUctujDAL = value; }
            get { return callaza_i_bPressed_TechZhodnotenieUctujDAL; }
        }

        public string CALLAZA_p_MemoJE
        {
            get { return callaza_i_sMemoJE; }
        }

        /// <summary>
        /// The converted value of CALLAZA_EDPOH. The date checks pass it through
        /// CALLAZA_m_ConvertDateSqlToDateTime_orig before they compare it, and
        /// CALLAZA_m_OvereniePlatnostiDatumu puts it straight into its SQL text.
        /// </summary>
        public string CALLAZA_p_DatumPohybu
        {
            get { return CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted; }
        }

        /// <summary>
        /// The value of CALLAZA_EDPOH2, which CALLAZA_m_NastavDatumUplatnenia fills in its "D"
        /// branch. CALLAZA_m_KontrolaDatumuOdpisov takes its first four characters as the year and
        /// the next two as the month.
        /// </summary>
        public string CALLAZA_p_DatumUplatnenia
        {
            get { return CALLAZA_p_Items.Item("CALLAZA_EDPOH2").CALLAZA_p_ValueConverted; }
        }

        /// <summary>
        /// The value of CALLAZA_EUPOD. It is written by the "U" branch of
        /// CALLAZA_m_NastavDatumUplatnenia, and by the "D" branch when CALLAZA_CUP is not "3" and
        /// the form is not loading.
        /// </summary>
        public string CALLAZA_p_DatumUplatneniaUOdpisy
        {
            get { return CALLAZA_p_Items.Item("CALLAZA_EUPOD").CALLAZA_p_ValueConverted; }
        }


        /// <summary>
        /// Nacitanie formulara
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The items are filled and the record is established before the base handler runs its
            // own load handling.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        } //koniec CALLAZA_m_FormLoadEvent


        /// <summary>
        /// Zatvaranie formulara
        /// </summary>
        /// <param name="pVal">Struktura s parametrami o vyvolanej udalosti.</param>
        /// <param name="BubbleEvent">Bublina udalosti.</param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The established record comes from CALLAZA_m_RecordEstablish in the new-entry branch
            // of CALLAZA_m_LoadForm. Its key sits in the primary key item, so the record is
            // deleted by that key.
            if (CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
            {
                //Vymazanie natvrdo zalozenych uzivatelskych udajov, aby nezostali "visiet" vo formulari bez zaujmu
                CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            }
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        } //koniec CALLAZA_m_FORM_CLOSE_BeforeActionFALSE


        /// <summary>
        /// Stlacanie buniek formulara
        /// </summary>
        /// <param name="pVal">Struktura s parametrami o vyvolanej udalosti.</param>
        /// <param name="BubbleEvent">Bublina udalosti.</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // The flag is reset on every press, so a false left over from an earlier failed save
            // cannot block the after-action handling of a later press.
            callaza_i_bBubbleEvent = true;
            try
            {
                switch (pVal.ItemUID)
                {
                    case "1":
                        // A failed update leaves the flag false;
                        // CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE reads it for the same press to
                        // keep the form in update mode.
                        if (pVal.FormMode == (int) SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                        {
                            if (!CALLAZA_m_AktualizujPohyb())
                            {
                                callaza_i_bBubbleEvent = false;
                            }
                        }

                        // Both tests read the mode captured in pVal when the event fired. A press
                        // in update mode therefore never also runs the price comparison, even
                        // after a successful save.
                        if (pVal.FormMode == (int) SAPbouiCOM.BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_PorovnajCenu();
                        }
                        break;
                    case "CALLAZA_BVP":
                        CALLAZA_m_VymazPohyb();
                        break;
                    case "CALLAZA_BPD":
                        CALLAZA_m_PridajDoklad();
                        break;
                    case "CALLAZA_BVD":
                        CALLAZA_m_VymazDoklad();
                        break;
                    case "CALLAZA_BMD":
                    // Both buttons open the same account form with a different pressed flag set.
                    // Putting the form into update mode afterwards means the next press of "1"
                    // goes through the save path.
                    case "CALLAZA_BDAL":
                        CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
                        CALLAZA_m_ModeUpdate();
                        break;
                    case "CALLAZA_BZP":
                        // Posting, and the depreciation recalculation below, are allowed only in
                        // OK mode, that is, with no edits waiting to be saved. Otherwise a
                        // language message is shown instead.
                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_ZauctujPohyb();
                        }
                        else
                        {
                            CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        }
                        break;
                    case "CALLAZA_BSP":
                        CALLAZA_m_StornoPohybu();
                        break;
                    case "CALLAZA_BPO":
                        if (pVal.FormMode == (int) BoFormMode.fm_OK_MODE)
                        {
                            CALLAZA_m_PrepocetOdpisov();
                        }
                        else
                        {
                            CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                        }

                        break;
                }
            }

            catch (Exception e)
            {
                // This override never assigns BubbleEvent itself. The base call in the finally
                // block sets it, so its value is the result even when a handler above throws.
                throw e;
            }

            finally
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
        } //koniec CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE


        /// <summary>
        /// Stlacanie buniek formulara
        /// </summary>
        /// <param name="pVal">Struktura s parametrami o vyvolanej udalosti.</param>
        /// <param name="BubbleEvent">Bublina udalosti.</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            switch (pVal.ItemUID)
            {
                // Toggling CALLAZA_HZPO enables or resets the period count field before the item
                // is marked as changed for the next update.
                case "CALLAZA_HZPO":
                    CALLAZA_m_SetItemsEnablePocetObdobi();
                    CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
                    break;
                case "CALLAZA_HPUO":
                    // Recomputes the "D" date from CALLAZA_EDPOH. Unless CALLAZA_CUP is "3", the
                    // checkbox value is mirrored into CALLAZA_HPUOU and the "U" date is recomputed
                    // too, so both dates move together. With "3" the two checkboxes stay
                    // independent.
                    CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", false, "D");
                    CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

                    if (CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value == "3") break;
                    CALLAZA_p_Items.Item("CALLAZA_HPUOU").CALLAZA_p_Value = CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_Value;
                    CALLAZA_p_Items.Item("CALLAZA_HPUOU").CALLAZA_p_ValueChanged = true;
                    CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", false, "U");
                    break;
                case "CALLAZA_HPUOU":
                    CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", false, "U");
                    CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
                    break;
                case "1":
                    // When the save in the before-action handler failed and the form reports OK
                    // mode, the base after-action handler is skipped and the form is put back into
                    // update mode. This keeps the user's unsaved edits pending.
                    if (callaza_i_bBubbleEvent == false && pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        BubbleEvent = false;
                        CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
                    }
                    break;
            }

            // The base handler runs only when this override did not stop the event.
            if (BubbleEvent == true)
            {
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        } //CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE


        /// <summary>
        /// Kliknutie mysou na bunky formulara
        /// </summary>
        /// <param name="pVal">Struktura s parametrami o vyvolanej udalosti.</param>
        /// <param name="BubbleEvent">Bublina udalosti.</param>
        protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Rows are numbered from 1, so a click on a row value of 0 or less does not load
            // document items.
            if (pVal.ItemUID == "CALLAZA_MDOK" && pVal.Row > 0)
            {
                CALLAZA_Matrix callaza_l_MDOKP = CALLAZA_p_Matrixes.Item("CALLAZA_MDOKP");
                callaza_l_MDOKP.CALLAZA_m_Clear();

                CALLAZA_p_SboForm.Freeze(true);

                // The identifier is kept in a field because CALLAZA_m_VymazDoklad uses it later,
                // when the delete button is pressed.
                callaza_i_sIdentifikatorMDOK = CALLAZA_p_Matrixes.Item("CALLAZA_MDOK").CALLAZA_m_GetCellValue("Col3", pVal.Row);
                // parameter1 receives the clicked document identifier and parameter2 the record's
                // ID. The items matrix is cleared first, so it only ever shows the clicked
                // document.
                string callaza_l_sSelect = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", callaza_i_sIdentifikatorMDOK);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_IDPohyb);

                callaza_l_MDOKP.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);
                // Adds the currency code columns described by the CALLAZA_MDOKP rows of
                // callaza_i_aCols, formatted with the totals accuracy and the currency position.
                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", CALLAZA_p_Matrixes, ref callaza_i_aCols,
                    callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

                callaza_l_MDOKP.CALLAZA_m_SelectionModeAuto();
                callaza_l_MDOKP.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
            base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        } //koniec CALLAZA_m_CLICK_BeforeActionFALSE


        /// <summary>
        /// Validacia buniek formulara
        /// </summary>
        /// <param name="pVal">Struktura s parametrami o vyvolanej udalosti.</param>
        /// <param name="BubbleEvent">Bublina udalosti.</param>
        protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_ESUMA":
                    // Each amount field recomputes the other currency only when its value actually
                    // changed, so tabbing through a field leaves both sums untouched.
                    if (!pVal.ItemChanged) break;
                    CALLAZA_m_VypocitajCenu("FM");
                    break;
                case "CALLAZA_ESUMSM":
                    if (!pVal.ItemChanged) break;
                    CALLAZA_m_VypocitajCenu("SM");
                    break;
                case "CALLAZA_EDPOH":
                    if (!pVal.ItemChanged) break;
                    // For the CZ setting with CALLAZA_CDRM "2", both checkboxes are forced to "Y"
                    // before the dates are derived. Both derived dates then move one month
                    // forward.
                    if ((CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ") && (CALLAZA_p_Items.Item("CALLAZA_CDRM").CALLAZA_p_Value == "2"))
                    {
                        CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_Value  = "Y";
                        CALLAZA_p_Items.Item("CALLAZA_HPUOU").CALLAZA_p_Value = "Y";
                    }

                    CALLAZA_m_NastavDatumUplatnenia(pVal.ItemUID, false, "D");
                    // With plan "3" the "U" date follows the new movement date as well. The time
                    // plan is then recalculated with true, which lets
                    // CALLAZA_m_PrepocetCasovehoPlanu take the new date as its start when the card
                    // qualifies.
                    if(CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value == "3")
                    {
                        CALLAZA_m_NastavDatumUplatnenia(pVal.ItemUID, false, "U");
                        CALLAZA_m_PrepocetCasovehoPlanu("U", true);
                    }  
                    break;
                case "CALLAZA_EUPR2":
                    if (!pVal.ItemChanged) break;
                    // A changed period count recalculates the plan without a date change, so the
                    // start stays at the current CALLAZA_ECOOD value.
                    CALLAZA_m_PrepocetCasovehoPlanu("U", false);
                    break;
            }

            // Every validated item is marked as changed, even when pVal.ItemChanged is false, so
            // it is included in CALLAZA_p_ItemsChanged at the next record update.
            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        } //koniec CALLAZA_m_VALIDATE_BeforeActionFALSE


        /// <summary>
        /// Vyber z COMBO boxu na formulari
        /// </summary>
        /// <param name="pVal">Struktura s parametrami o vyvolanej udalosti.</param>
        /// <param name="BubbleEvent">Bublina udalosti.</param>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_CPSP")
            {
                // Called with the event's change flag, so the account fields are cleared and
                // prefilled only for a real change of the combo.
                CALLAZA_m_HandleComboCPSP(pVal.ItemUID, pVal.ItemChanged);
            }

            CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        } //koniec CALLAZA_m_COMBO_SELECT_BeforeActionFALSE


        /// <summary>
        /// Udalost ked je aktivna bunka formulara
        /// </summary>
        /// <param name="pVal">Struktura s parametrami o vyvolanej udalosti.</param>
        /// <param name="BubbleEvent">Bublina udalosti.</param>
        protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Skips the lookup while the item collection is still empty, so CALLAZA_p_FocusedItem
            // is only set to an existing wrapper.
            if (CALLAZA_p_Items.Count > 0)
            {
                CALLAZA_p_FocusedItem = CALLAZA_p_Items.Item(pVal.ItemUID);
            }
            base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
        } //koniec CALLAZA_m_GOT_FOCUS_BeforeActionFALSE


        /// <summary>
        /// Nacitanie formulara
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // All six toolbar icons are switched off for this form.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    // The placeholder is replaced in the field itself. CALLAZA_m_ZmenaUdajov later
                    // runs the same finished query again to read fresh card data after an update.
                    callaza_i_sDM_SelectUdajeKarty = callaza_i_sDM_SelectUdajeKarty.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
                    callaza_i_dtUdajeKarty         = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sDM_SelectUdajeKarty);

                    // In the new-entry branch the parent's values are copied in, the local
                    // currency and the card's rate are filled, and a blank record is created at
                    // once.
                    if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value   = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                        CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value   = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value   = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EUPR").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EUPR").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_ECODO").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_ECODO").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_CDRM").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CDRM").CALLAZA_p_Value;
                        CALLAZA_p_Items.Item("CALLAZA_EMNS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                        // The rate is taken from the card only when the query returned a row.
                        // Otherwise CALLAZA_EKURZ keeps its value and CALLAZA_m_VypocitajCenu may
                        // see a rate of 0.
                        if (callaza_i_dtUdajeKarty.Rows.Count > 0) CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted = callaza_i_dtUdajeKarty.Rows[0]["CALLAZA_EKURZ"].ToString();

                        string callaza_l_ERROR = "";
                        // On success the out string, despite its name, holds the key of the new
                        // record. It becomes the primary key value that later updates and the
                        // close handler use.
                        CALLAZA_RecordResult callaza_p_Result = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_ERROR);
                        if (!callaza_p_Result.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_ERROR;
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_p_Result.CALLAZA_p_ErrorDescription);
                        }
                        // Resetting the parent's flag makes the next opening from the parent take
                        // the existing-record branch, unless the parent sets the flag again.
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov = false;
                    }
                    else
                    {
                        // In the existing-record branch the items are filled from the record
                        // selected by its ID and the asset ID. The combo, documents, enablement
                        // and dates are then rebuilt from those values.
                        CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
                        string callaza_l_sSelect = callaza_i_sDM_SelectTechZhodnotenie.Replace("callaza_parameter1", CALLAZA_p_IDPohyb);
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
                        CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sSelect);

                        // The change flag is false, so the account fields keep their stored
                        // values. The account values, which are only read further down, are not
                        // used here.
                        CALLAZA_m_HandleComboCPSP("CALLAZA_CPSP",false);
                        CALLAZA_m_RefreshDoklady();
                        CALLAZA_m_SetItemsEnableTypTZ();
                        CALLAZA_m_SetItemsEnableZauctovane();
                        // With load set to true the "D" branch does not overwrite CALLAZA_EUPOD.
                        // The "U" call then recomputes CALLAZA_EUPOD from the movement date and
                        // the CALLAZA_HPUOU checkbox.
                        CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", true, "D");
                        CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", true, "U");
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_HPUOU", false);
                    }

                    // The system-currency controls are shown only when the local and system
                    // currencies differ and evidence in the system currency is enabled. The matrix
                    // column visibility follows the same test through callaza_i_aCols.
                    if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency &&
                        CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_LSUMSM").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_EMNSS").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Items.Item("CALLAZA_EMNSS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                        CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_SboItem.Visible = true;
                        CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 80);
                    }
                    else
                    {
                        CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
                    }

                    CALLAZA_m_SetItemsEnablePocetObdobi();
                    bool callaza_l_bCPVisible = false;
                    // Only plan "3" shows the period and time-plan controls. For any other value
                    // they stay hidden, although their values are still loaded and saved.
                    if (CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value == "3")
                    {
                        callaza_l_bCPVisible = true;
                    }


                    CALLAZA_p_Items.Item("CALLAZA_LUP").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LUPR").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LCOD").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LCDO").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_ECODO").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_LUPOD").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_EUPOD").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;
                    CALLAZA_p_Items.Item("CALLAZA_HPUOU").CALLAZA_p_SboItem.Visible = callaza_l_bCPVisible;

                    // The form ends in OK mode, which the posting and recalculation buttons
                    // require. It stays there until the user edits something.
                    CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                }
                // The asset ID comes from the first foreign key item even when there is no parent
                // form. The three selects below depend on it.
                this.callaza_i_sIDMajetok = CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value;
                // Replaced in the fields themselves, so the depreciation checks and the account
                // query are fixed to this asset for the life of the form.
                callaza_i_sSelectKontrolaDanovychOdpisov =
                    callaza_i_sSelectKontrolaDanovychOdpisov.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                callaza_i_sSelectKontrolaUctovnychOdpisov =
                    callaza_i_sSelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1", callaza_i_sIDMajetok);

                callaza_i_sSelectZaradenieUcty = callaza_i_sSelectZaradenieUcty.Replace("callaza_parameter1", callaza_i_sIDMajetok);
                DataTable callaza_l_dtZaradenieUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectZaradenieUcty);

                // Exactly one row is required. With none or with several rows, the account values
                // stay empty and a combo change then fills empty accounts.
                if (callaza_l_dtZaradenieUcty.Rows.Count == 1)
                {
                    callaza_i_sZaradenieMD = callaza_l_dtZaradenieUcty.Rows[0]["U_CALLAZA_MD"].ToString();
                    callaza_i_sZaradenieMDFormat = callaza_l_dtZaradenieUcty.Rows[0]["U_CALLAZA_MD_Format"].ToString();
                    callaza_i_sZaradenieDAL= callaza_l_dtZaradenieUcty.Rows[0]["U_CALLAZA_DAL"].ToString();
                    callaza_i_sZaradenieDALFormat = callaza_l_dtZaradenieUcty.Rows[0]["U_CALLAZA_DAL_Format"].ToString();
                }
                

            }
            catch (Exception e)
            {
                // Any failure is rethrown as a new exception whose message is prefixed with the
                // form and method name. The original exception object is not attached.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + e.Message);
            }
        }

        /// <summary>
        /// Asks the _GetINVCislo stored procedure for a new number, using the given flag as its
        /// only parameter. The value is taken from the third column of the first row.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string callaza_l_sRetVal = "";

            try
            {
                ArrayList callaza_l_aParam = new ArrayList();
                callaza_l_aParam.Add(callaza_a_sDM_Flag);

                CALLAZA_ResultSP callaza_a_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo",
                    callaza_l_aParam);

                // A procedure error, or a result with no rows, shows the error description and
                // returns an empty string. The journal entry is then built with an empty second
                // reference.
                if ((!callaza_a_clsSPResult.CALLAZA_p_IsError) && (!callaza_a_clsSPResult.CALLAZA_p_IsResultTableNullRows))
                {
                    callaza_l_sRetVal = callaza_a_clsSPResult.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsSPResult.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + e.Message);
            }

            return callaza_l_sRetVal;
        }

        /// <summary>
        /// Set by CALLAZA_m_DeleteTechnickeZhodnotenie and read by CALLAZA_m_SpracujZauctovanie to
        /// learn whether the delete and the recalculation were committed.
        /// </summary>
        private bool callaza_i_bZhodnotenieVymazane;

        /// <summary>
        /// Deletes the record through _DeleteZhodnotenieDM, with the given flag as the third
        /// parameter ("V" from the delete button, "S" from a reversal), then recalculates the card.
        /// Both steps run in one transaction, which is committed only when both succeed.
        /// </summary>
        private void CALLAZA_m_DeleteTechnickeZhodnotenie(int callaza_a_iPohybID, int callaza_a_iMajetokID, string callaza_a_sPriznak)
        {
            try
            {
                callaza_i_bZhodnotenieVymazane = false;
                ArrayList callaza_l_aParam = new ArrayList();
                callaza_l_aParam.Add(callaza_a_iPohybID);
                callaza_l_aParam.Add(callaza_a_iMajetokID);
                callaza_l_aParam.Add(callaza_a_sPriznak);

                // Joins a transaction the caller already opened. In the reversal path this means
                // the journal entry and the copy made earlier are committed or rolled back
                // together with this delete.
                if (!CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.StartTransaction();
                }

                CALLAZA_ResultSP callaza_a_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZhodnotenieDM",
                    callaza_l_aParam);

                if (callaza_a_clsSPResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsSPResult.CALLAZA_p_ErrorDescription);
                }
                else
                {
                    // The card is recalculated with "Y" inside the same transaction, so a failed
                    // recalculation also undoes the delete.
                    callaza_a_clsSPResult = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");
                    if (callaza_a_clsSPResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsSPResult.CALLAZA_p_ErrorDescription);
                    }
                    else
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        callaza_i_bZhodnotenieVymazane = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteTechnickeZhodnotenie :: " + e.Message);
            }
            finally
            {
                // Reached with an open transaction when the delete procedure failed or an
                // exception occurred. Both the caller's work and this delete are rolled back, and
                // the flag stays false.
                if (CALLAZA_p_SboCompany.InTransaction == true)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
        }

        /// <summary>
        /// Deletes one attached document through _DeleteKartaMajetku. The document's sum is read
        /// first so CALLAZA_m_RefreshSumaPohybu("V") can subtract it afterwards. The caller must
        /// already have a transaction open.
        /// </summary>
        private void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID)
        {
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                // The sum is read before the delete because the document row will be gone
                // afterwards. When no row comes back, callaza_i_dZmenaSumyPohybu keeps whatever
                // value it had before.
                string callaza_l_sSelect = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", CALLAZA_p_Items.Item("CALLAZA_EPOH@").CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_a_iDokladID.ToString());

                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_i_dZmenaSumyPohybu =
                        CALLAZA_m_ParseDecimal(callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                }


                ArrayList callaza_l_aParam = new ArrayList();
                callaza_l_aParam.Add(callaza_a_iMajetokID);
                // The procedure gets the asset ID, the literal "3", the document ID and an empty
                // string, in that order.
                callaza_l_aParam.Add("3");
                callaza_l_aParam.Add(callaza_a_iDokladID);
                callaza_l_aParam.Add("");

                CALLAZA_ResultSP callaza_a_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku",
                    callaza_l_aParam);

                // On an error the caller's transaction is rolled back. CALLAZA_m_VymazDoklad then
                // finds no open transaction and skips the sum update.
                if (callaza_a_clsSPResult.CALLAZA_p_IsError)
                {
                    if (CALLAZA_p_SboCompany.InTransaction)
                    {
                        CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                    }
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsSPResult.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + e.Message);
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }
        }

        //zaciatok funkcie CALLAZA_m_KopirujDoStornovanych - kopirovanie zaznamu pri stornovani
        private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            // Copies the record through _StornoKartaMajetku with the asset ID, the literal "2",
            // the record ID and the current user's signature. It reports success or failure as a
            // bool, and any exception is rethrown with the method name.
            bool callaza_l_bRetVal = false;

            try
            {
                ArrayList callaza_l_aParam = new ArrayList();
                callaza_l_aParam.Add(callaza_a_iMajetokID);
                callaza_l_aParam.Add("2");
                callaza_l_aParam.Add(callaza_a_iPohybID);
                callaza_l_aParam.Add(CALLAZA_p_SboCompany.UserSignature);

                CALLAZA_ResultSP callaza_a_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku",
                    callaza_l_aParam);

                if (callaza_a_clsSPResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_clsSPResult.CALLAZA_p_ErrorDescription);
                }
                else
                {
                    callaza_l_bRetVal = true;
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + e.Message);
            }

            return callaza_l_bRetVal;
        } //koniec funkcie CALLAZA_m_KopirujDoStornovanych - kopirovanie zaznamu pri stornovani

        //zaciatok funkcie CALLAZA_m_VypocetNaKarte - prepocet odpisov
        private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
        {
            // Runs _VypocetNaKarte for the asset and returns its result. Exceptions are caught and
            // returned inside a new result object carrying the message, so callers only inspect
            // the result.
            CALLAZA_ResultSP callaza_l_clsSPResult;

            try
            {
                // A transaction is opened here when none is active and is left open. Every caller
                // must commit or roll it back; the callers in this class do that right after
                // checking the result.
                if (!CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
                }

                ArrayList callaza_l_aParam = new ArrayList();
                callaza_l_aParam.Add(callaza_a_iMajetokID);
                callaza_l_aParam.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                // The two converted dates are joined with no separator into one parameter. An
                // empty date simply shortens the string.
                callaza_l_aParam.Add(CALLAZA_p_DatumUplatnenia+CALLAZA_p_DatumUplatneniaUOdpisy);
                callaza_l_aParam.Add(callaza_a_sPrepocetOdpisov);
                // The last parameter is this record's key, parsed to an int.
                callaza_l_aParam.Add(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));


                callaza_l_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                    "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte",
                    callaza_l_aParam);
            }
            catch (Exception e)
            {
                callaza_l_clsSPResult = new CALLAZA_ResultSP();
                callaza_l_clsSPResult.CALLAZA_p_ErrorMsg = e.Message;
            }

            return callaza_l_clsSPResult;
        } //koniec funkcie CALLAZA_m_VypocetNaKarte - prepocet odpisov

        //zaciatok funkcie CALLAZA_m_GetStatusPohybu - zistenie statusu pohybu
        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            // Returns the first column of the first row of the status query for the given key, or
            // an empty string when no row matches. CALLAZA_m_PridajDoklad treats "" as a record
            // that does not exist.
            string callaza_l_sRetVal = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                string callaza_l_sSelect =
                    callaza_i_sDM_SelectSatusTechZhodnotenie.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_l_sRetVal = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + e.Message);
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_sRetVal;
        } //koniec funkcie CALLAZA_m_GetStatusPohybu - zistenie statusu pohybu

        //zaciatok funkcie CALLAZA_m_AktualizujPohyb
        private bool CALLAZA_m_AktualizujPohyb()
        {
            // Saves the edited record. It runs the checks in a fixed order and stops at the first
            // failure with its message. It then archives card data, updates the record with
            // retries, applies card changes, recalculates and commits. It returns true only when
            // the work was committed.
            bool callaza_l_bRetVal = false;
            string callaza_l_sErrorMessage = "";
            try
            {
                // The check order matters: the accounts are resolved into the hidden account
                // fields before the date checks. Those hidden fields are only written to the
                // record by the update that follows.
                if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_l_sErrorMessage))
                {
                    if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_l_sErrorMessage))
                    {
                        if (CALLAZA_m_NastavenieUctov(out callaza_l_sErrorMessage))
                        {
                            // Passing true also enforces the upper bound from the DatumPohybu
                            // column of the movements query.
                            if (CALLAZA_m_OverenieDatumovPohybov(out callaza_l_sErrorMessage, true))
                            {
                                if (CALLAZA_m_OverenieDatumuNaRokObstarania(out callaza_l_sErrorMessage))
                                {
                                    if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_l_sErrorMessage))
                                    {
                                        if (CALLAZA_m_OverenieRozne(out callaza_l_sErrorMessage, "PocetObdobiZostavajucich"))
                                        {
                                            // A failed amount threshold check only shows a
                                            // warning; the save continues regardless.
                                            if (!CALLAZA_m_KontrolaHraniceTechZhodnotenia(out callaza_l_sErrorMessage))
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                                            }

                                            // The transaction is opened unconditionally here, and
                                            // the archive, the update, the card change and the
                                            // recalculation all join it.
                                            CALLAZA_p_SboCompany.StartTransaction();

                                            // When archiving returns false, nothing further
                                            // happens inside this block. The finally block then
                                            // rolls back and the method returns false with no
                                            // further message.
                                            if (CALLAZA_m_ArchivaciaUdajov())
                                            {
                                                CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName,
                                                    "U_CALLAZA_PPOH", "T");
                                                // The posted and lock columns are written as "N"
                                                // only while the record is not yet posted, so a
                                                // posted record keeps its stored flags.
                                                if (!CALLAZA_m_JeZauctovanieTechZhodnotenie(out callaza_l_sErrorMessage))
                                                {
                                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU",
                                                        "N");
                                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK",
                                                        "N");
                                                }

                                                // The update is retried only when its error
                                                // description contains "-2039", with a growing pause
                                                // between tries. With CALLAZA_p_OpakujPar set to 3:
                                                // after the 1st failure the counter is 2 and the
                                                // pause is 2000 ms, after the 2nd it is 1 and 4000
                                                // ms, after the 3rd it is 0 and 6000 ms, and the
                                                // loop ends with the last result.
                                                int callaza_l_iCounter = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                                CALLAZA_RecordResult callaza_l_clsForm_RecordResult = null;
                                                while (callaza_l_iCounter > 0)
                                                {
                                                    callaza_l_clsForm_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(
                                                        callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value,
                                                        CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                                                    if (callaza_l_clsForm_RecordResult.CALLAZA_p_IsError && callaza_l_clsForm_RecordResult
                                                        .CALLAZA_p_ErrorDescription.Contains("-2039"))
                                                    {
                                                        callaza_l_iCounter--;
                                                        System.Threading.Thread.Sleep(
                                                            (CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - callaza_l_iCounter) * 2000);
                                                    }
                                                    else
                                                    {
                                                        callaza_l_iCounter = 0;
                                                    }
                                                }

                                                // The additive values are cleared whatever the
                                                // result, so flags from this attempt cannot leak
                                                // into the next update.
                                                CALLAZA_p_AdditiveValues.Clear();

                                                if (callaza_l_clsForm_RecordResult.CALLAZA_p_IsError)
                                                {
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                                        CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " +
                                                        callaza_l_clsForm_RecordResult.CALLAZA_p_ErrorDescription);
                                                }
                                                else
                                                {
                                                    callaza_l_bRetVal = true;
                                                    callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                                                    CALLAZA_m_SwitchItemEnable("CALLAZA_HPUOU", false);
                                                    // When the card change reports false, nothing is
                                                    // committed here. The parent is still refreshed
                                                    // below, but the finally block then rolls back
                                                    // everything and turns the result into false.
                                                    if (CALLAZA_m_ZmenaUdajov())
                                                    {
                                                        // The new period count becomes the baseline.
                                                        // CALLAZA_m_ArchivaciaUdajov and
                                                        // CALLAZA_m_ZmenaUdajov then see equal values and no
                                                        // longer treat the count as changed.
                                                        CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value;
                                                        if (!CALLAZA_m_JeZauctovanieTechZhodnotenie(out callaza_l_sErrorMessage))
                                                        {
                                                            // The card is recalculated only for a record that is
                                                            // not yet posted. A posted record is committed
                                                            // without a recalculation.
                                                            CALLAZA_ResultSP callaza_l_clsSPResult = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");
                                                            if (callaza_l_clsSPResult.CALLAZA_p_IsError)
                                                            {
                                                                callaza_l_bRetVal = false;
                                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsSPResult.CALLAZA_p_ErrorDescription);
                                                            }
                                                            else
                                                            {
                                                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                            }
                                                       
                                                        }
                                                        else
                                                        {
                                                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                                        }
                                                    }
                                                    // The parent is refreshed before the finally block.
                                                    // In the case where no commit happened, it therefore
                                                    // refreshes before the rollback.
                                                    if (callaza_l_bRetVal)
                                                    {
                                                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();   
                                                    }
                                                } 
                                            }
                                        }
                                        else
                                        {
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                                        }
                                    }
                                    else
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                                    }
                                }
                                else
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                                }
                            }
                            else
                            {
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
                }
            }
            catch (Exception e)
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + e.Message);
            }
            finally
            {
                // Any transaction still open here, from an early failure, an exception or a card
                // change that returned false, is rolled back, and the method reports false.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    callaza_l_bRetVal = false;
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }
            return callaza_l_bRetVal;
        } //koniec funkcie CALLAZA_m_AktualizujPohyb

        //zaciatok funkcie CALLAZA_m_VymazPohyb
        private void CALLAZA_m_VymazPohyb()
        {
            // Only a record whose status is "N" can be deleted. Any other status, including "" for
            // a key that does not exist, shows the language message instead.
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
                if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg))
                {
                    // Passing false skips the upper-bound check, so only the lower bound from
                    // later movements applies when deleting.
                    if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false))
                    {
                        if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg))
                        {
                            // The delete runs in its own transaction. The parent is refreshed and
                            // this form is closed afterwards whatever the outcome; a failure is
                            // reported only through the message box shown by the delete.
                            CALLAZA_m_DeleteTechnickeZhodnotenie(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value),
                                CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "V");
                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                    "CALLAZA_m_VymazPohyb_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        } //koniec funkcie CALLAZA_m_VymazPohyb

        //zaciatok funkcie CALLAZA_m_StornoPohybu
        private void CALLAZA_m_StornoPohybu()
        {
            string callaza_l_sError = "";
            string callaza_l_sSelect = "";

            try
            {
                // A reversal needs a posted record, a valid movement date, no later movement and
                // no later posted depreciation. Each failed condition shows its own message, and
                // only when all pass is the posting form opened.
                if (CALLAZA_m_JeZauctovanieTechZhodnotenie(out callaza_l_sError))
                {
                    if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_l_sError))
                    {
                        callaza_l_sSelect =
                            callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1",
                                CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        // The first query counts the asset's movements later than this one. Any
                        // count other than "0" blocks the reversal.
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
                        {
                            callaza_l_sSelect =
                                callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2",
                                    CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                            // The same later-depreciation query is used by
                            // CALLAZA_m_PrepocetOdpisov, which puts "7" in place of
                            // callaza_parameter4 where this method puts "5". Only
                            // callaza_parameter2 is replaced here.
                            callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter4", "5");
                            if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
                            {
                                if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                                {
                                    CALLAZA_p_SboForm.Freeze(true);
                                    // The form is frozen before CALLAZA_FDPUC is created with this
                                    // form as parent. The storno flag is set right after creation,
                                    // and the finally block unfreezes this form.
                                    callaza_i_clsFDPUC = (CALLAZA_FDPUC) CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                                    callaza_i_clsFDPUC.CALLAZA_p_Storno = true;
                                }
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, 
                                    "CALLAZA_m_StornoPohybu_02");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                                "CALLAZA_m_StornoPohybu_01");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sError);
                        return;
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                        "CALLAZA_m_StornoPohybu_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + e.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        } //koniec funkcie CALLAZA_m_StornoPohybu

        //zaciatok funkcie CALLAZA_m_PridajDoklad
        private void CALLAZA_m_PridajDoklad()
        {
            // Any non-empty status means the record exists in the table. Documents can only be
            // attached to a saved record, and an unsaved one shows the language message.
            if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) != "")
            {
                callaza_i_bPressedPridajDoklad = true;
                callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, 
                    "CALLAZA_m_PridajDoklad_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        } //koniec funkcie CALLAZA_m_PridajDoklad

        //zaciatok funkcie CALLAZA_m_VymazDoklad
        private void CALLAZA_m_VymazDoklad()
        {
            try
            {
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    if (callaza_i_sIdentifikatorMDOK != "")
                    {
                        // The transaction covers both the document delete and the sum update.
                        // CALLAZA_m_RefreshSumaPohybu commits or rolls it back, and its finally
                        // block commits anything still open.
                        CALLAZA_p_SboCompany.StartTransaction();

                        CALLAZA_m_DeleteDoklad(
                            CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value),
                            CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));

                        // An open transaction here means CALLAZA_m_DeleteDoklad succeeded, because
                        // its error path rolls back. Only then is the stored sum subtracted.
                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_m_RefreshSumaPohybu("V");
                        }
                        // The identifier is cleared and both matrices are reloaded, so a second
                        // press without a new row click does nothing.
                        callaza_i_sIdentifikatorMDOK = "";
                        CALLAZA_m_RefreshDoklady();
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VymazDoklad :: " + e.Message);
            }
        } //koniec funkcie CALLAZA_m_VymazDoklad

        //zaciatok funkcie CALLAZA_m_PorovnajCenu
        private void CALLAZA_m_PorovnajCenu()
        {
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                // The query sums the attached documents for this record, and the form amount is
                // subtracted from that sum.
                string callaza_l_sSelect = callaza_i_sDM_SelectPorovnanieCeny.Replace("callaza_parameter1", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sSumaDokladov = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    float callaza_l_fSumaDokladov = CALLAZA_m_ParseFloat(callaza_l_sSumaDokladov);

                    string callaza_l_sSumaPohybu = CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted;
                    float callaza_l_fSumaPohybu = CALLAZA_m_ParseFloat(callaza_l_sSumaPohybu);

                    // For example, documents totalling 1200 against a form amount of 1000 give a
                    // difference of 200. It is converted to the SAP number format and put into the
                    // message. Because the values are float, any difference other than exactly
                    // zero is reported.
                    float callaza_l_fRozdiel = callaza_l_fSumaDokladov - callaza_l_fSumaPohybu;
                    string callaza_l_sRozidel = callaza_l_fRozdiel.ToString();
                    callaza_l_sRozidel = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSap(callaza_l_sRozidel);

                    if (callaza_l_fRozdiel != 0)
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                            "CALLAZA_m_PorovnajCenu_01");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_sRozidel);
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PorovnajCenu :: " + e.Message);
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }
        } //koniec funkcie CALLAZA_m_PorovnajCenu

        //zaciatok funkcie CALLAZA_m_OvereniePlatnostiDatumu
        private bool CALLAZA_m_OvereniePlatnostiDatumu(out string callaza_a_sErrorMessage)
        {
            // Returns true only when the validity query for the movement date returns "1". A "0"
            // sets the language message; any other value or no row returns false with an empty
            // message; an exception returns false with the exception text.
            bool callaza_l_bRetVal = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                // The converted date is put straight into the SQL text in place of
                // callaza_parameter.
                string callaza_l_sDate = CALLAZA_p_DatumPohybu;
                string callaza_l_sSelect = callaza_i_sDM_SelectOverenieDatumu.Replace("callaza_parameter", callaza_l_sDate);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sJeDatumPlatny = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    if (callaza_l_sJeDatumPlatny == "0")
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                            "CALLAZA_m_OvereniePlatnostiDatumu_01");
                    }
                    else if (callaza_l_sJeDatumPlatny == "1")
                    {
                        callaza_l_bRetVal = true;
                    }
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu :: " + e.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bRetVal;
        }

        //zaciatok funkcie CALLAZA_m_OverenieDatumovPohybov
        private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu)
        {
            // Checks the movement date against the asset's other movements. The date must not be
            // earlier than MaxDatum and, when the flag is set and the DatumPohybu column is not
            // empty, must not be later than that value. A query with no row returns false with an
            // empty message.
            bool callaza_l_bRetVal = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                string callaza_l_sDatum = CALLAZA_p_DatumPohybu;
                // The parent form supplies the asset ID, so this check needs a CALLAZA_FDPDM
                // parent.
                string callaza_l_sSelect = callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok.ToString());
                // A record without an ID yet sends -1 as its ID, so the query can run for a new
                // record.
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", (callaza_i_sIDPohyb.ToString() != "") ? callaza_i_sIDPohyb.ToString() : "-1");
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    DateTime callaza_l_dMojDat = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatum));
                    DateTime callaza_l_dDatPoh = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));
                    string callaza_l_sDatumPohybu = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;

                    // For example, with MaxDatum on the 10th of a month, a movement on the 9th
                    // fails with message 01. A movement on the 10th passes when the flag is off or
                    // DatumPohybu is empty. With DatumPohybu on the 20th it passes up to and
                    // including the 20th and fails from the 21st with message 02.
                    if (callaza_l_dMojDat >= callaza_l_dDatPoh)
                    {
                        if (callaza_l_sDatumPohybu != "" & callaza_a_bOverDatumPohybu)
                        {
                            DateTime callaza_l_dMaxDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumPohybu));
                            if (callaza_l_dMojDat <= callaza_l_dMaxDatumPohybu)
                            {
                                callaza_l_bRetVal = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                                    "CALLAZA_m_OverenieDatumovPohybov_02");
                            }
                        }
                        else
                        {
                            callaza_l_bRetVal = true;
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, 
                            "CALLAZA_m_OverenieDatumovPohybov_01");
                    }
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + e.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bRetVal;
        }

        //zaciatok funkcie CALLAZA_m_OverenieDatumuNaRokObstarania
        private bool CALLAZA_m_OverenieDatumuNaRokObstarania(out string callaza_a_sErrorMessage)
        {
            // Checks the movement date against the acquisition date CALLAZA_EDOM in the parent
            // form and against DatumKonObdobia, which _DajUdaje returns for the acquisition date
            // and "1". Which side of that bound is allowed depends on the CALLAZA_CPSP value.
            bool callaza_l_bRetVal = false;
            try
            {
                callaza_a_sErrorMessage = "";
                string callaza_l_sDatumObstarania = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EDOM").CALLAZA_p_ValueConverted;

                DateTime callaza_l_dDatumObstarania =
                    CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_sDatumObstarania));
                DateTime callaza_l_dDatumPochybu =
                    CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(CALLAZA_p_DatumPohybu));
                DateTime callaza_l_dVysledok;
               

                string callaza_l_sT3Uctovnictvo = CALLAZA_p_Items.Item("CALLAZA_CPSP").CALLAZA_p_Value;
                ArrayList callaza_l_aParam = new ArrayList();
                callaza_l_aParam.Add(callaza_l_sDatumObstarania);
                callaza_l_aParam.Add("1");
                CALLAZA_ResultSP callaza_l_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DajUdaje", callaza_l_aParam);
                if ((!callaza_l_clsSPResult.CALLAZA_p_IsError) && (!callaza_l_clsSPResult.CALLAZA_p_IsResultTableNullRows))
                {
                    callaza_l_dVysledok = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(callaza_l_clsSPResult.CALLAZA_p_ResultTable.Rows[0]["DatumKonObdobia"].ToString()));
                    // A date before acquisition always fails. A date after DatumKonObdobia passes
                    // only for "K" or "L"; a date on or before it passes only for "U" or "K". So
                    // "K" passes on both sides, "L" only after and "U" only up to the bound, and
                    // any other value always fails.
                    if (callaza_l_dDatumPochybu < callaza_l_dDatumObstarania)
                    {
                        callaza_a_sErrorMessage = (CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_03"));
                    }
                    else if (callaza_l_dDatumPochybu > callaza_l_dVysledok)
                    {
                        if (callaza_l_sT3Uctovnictvo == "K" || callaza_l_sT3Uctovnictvo == "L")
                        {
                            callaza_l_bRetVal = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = (CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_01"));
                        }
                    }
                    else if (callaza_l_dDatumPochybu <= callaza_l_dVysledok)
                    {
                        if (callaza_l_sT3Uctovnictvo == "U" || callaza_l_sT3Uctovnictvo == "K")
                        {
                            callaza_l_bRetVal = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = (CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_02"));
                        }
                    }
                }
                else
                {
                    // A procedure error or an empty result shows the error description at once and
                    // returns false with an empty message, so the caller then shows a second,
                    // empty message box.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsSPResult.CALLAZA_p_ErrorDescription);
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumuNaRokObstarania :: " + e.Message;
            }

            return callaza_l_bRetVal;
        }

        //zaciatok funkcie CALLAZA_m_Overenie rozne - zatial len overenie poctu zostavajucich obdobi 
        private bool CALLAZA_m_OverenieRozne(out string callaza_a_sErrorMessage, string callaza_a_sTyp)
        {
            // Only the "PocetObdobiZostavajucich" check exists. Any other type string returns
            // false, and so does a query with no row.
            bool callaza_l_bRetVal = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                if (callaza_a_sTyp == "PocetObdobiZostavajucich")
                {
                    // The check applies only while the period count may be changed. With
                    // CALLAZA_HZPO not "Y", the method returns true.
                    if (CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_Value == "Y")
                    {
                        string callaza_l_sSelect = callaza_i_sSelectPocetObdobiZostavajucich.Replace(
                            "callaza_parameter1",
                            CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_ValueConverted);
                        callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(
                            callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_DatumUplatneniaUOdpisy));

                        if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            // The new period count may not be lower than the remaining periods
                            // from the query. For example, with PocetObdobiZost 24, a
                            // CALLAZA_EUPR2 of 20 fails and the message names 24, while 24 or more
                            // passes.
                            if (CALLAZA_m_ParseInt(CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_ValueConverted) <
                                CALLAZA_m_ParseInt(
                                    callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value))
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                        CALLAZA_p_FormName, "CALLAZA_m_OverenieRozne_01");
                                callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%",
                                    callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value);
                            }
                            else
                            {
                                callaza_l_bRetVal = true;
                            }
                        }
                    }
                    else
                    {
                        callaza_l_bRetVal = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_OverenieRozne :: " + e.Message);
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bRetVal;
        } //koniec funkcie CALLAZA_m_Overenie rozne - zatial len overenie poctu zostavajucich obdobi

        //zaciatok funkcie CALLAZA_m_KontrolaHraniceTechZhodnotenia
        private bool CALLAZA_m_KontrolaHraniceTechZhodnotenia(out string callaza_a_sErrorMessage)
        {
            bool callaza_l_bRetVal = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                // The combo value and the amount are read from the SAP form through
                // CALLAZA_m_GetItemValue rather than through the item wrappers. The amount is
                // converted from SAP to SQL number format before it is parsed.
                string callaza_l_s_t3_Uctovnictvo =
                    CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_CPSP").ToString();

                // The threshold query has no placeholders and is run as loaded. Only the first
                // column of its first row is used.
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectHranicaTechZhodnotenia);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sHranicaTechZhodnotenia =
                        callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    float callaza_l_fHranicaTechZhodnotenia = CALLAZA_m_ParseFloat(callaza_l_sHranicaTechZhodnotenia);


                    string callaza_l_sSuma =
                        CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(CALLAZA_p_SboForm, "CALLAZA_ESUMA").ToString();
                    callaza_l_sSuma = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSapToSql(callaza_l_sSuma);
                    float callaza_l_fSuma = CALLAZA_m_ParseFloat(callaza_l_sSuma);

                    // With a threshold of 1000, an amount of exactly 1000 fails for "L" or "U",
                    // which need a larger amount, and passes for "K", which needs an amount at or
                    // below it. Any other combo value, or no threshold row, returns false with an
                    // empty message, which only leads to a warning.
                    if (callaza_l_s_t3_Uctovnictvo == "L" || callaza_l_s_t3_Uctovnictvo == "U")
                    {
                        if (callaza_l_fSuma <= callaza_l_fHranicaTechZhodnotenia)
                        {
                            callaza_a_sErrorMessage =
                                CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                                    "CALLAZA_m_KontrolaHraniceTechZhodnotenia_01");
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", callaza_l_sHranicaTechZhodnotenia);
                        }
                        else
                        {
                            callaza_l_bRetVal = true;
                        }
                    }
                    else if (callaza_l_s_t3_Uctovnictvo == "K")
                    {
                        if (callaza_l_fSuma > callaza_l_fHranicaTechZhodnotenia)
                        {
                            callaza_a_sErrorMessage =
                                CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                                    "CALLAZA_m_KontrolaHraniceTechZhodnotenia_02");
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", callaza_l_sHranicaTechZhodnotenia);
                        }
                        else
                        {
                            callaza_l_bRetVal = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_KontrolaHraniceTechZhodnotenia :: " + e.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bRetVal;
        }

        //zaciatok funkcie CALLAZA_m_ArchivaciaUdajov
        private bool CALLAZA_m_ArchivaciaUdajov()
        {
            // Runs _Archivacia only when the card from the load-time query meets one of three
            // conditions. Otherwise it returns true without archiving. It returns false when the
            // card query had no rows or the procedure failed.
            bool callaza_l_bRetVal = false;

            try
            {
                if (callaza_i_dtUdajeKarty.Rows.Count > 0)
                {
                    
                    // Archiving runs in three cases: for SK when ZostCenaUct is 0 and SposobOdpisu
                    // is "C" or UctPlan is "3"; for CZ when SposobOdpisu "C" or UctPlan "3" is
                    // paired with a movement date after the matching Doodpis date; or when plan
                    // "3" with a changeable period count has CALLAZA_EUPR1 different from
                    // CALLAZA_EUPR2.
                    if ((CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "SK" &&
                          CALLAZA_m_ParseDecimal(callaza_i_dtUdajeKarty.Rows[0]["ZostCenaUct"].ToString()) == 0 &&
                        (callaza_i_dtUdajeKarty.Rows[0]["SposobOdpisu"].ToString() == "C" || 
                                      callaza_i_dtUdajeKarty.Rows[0]["UctPlan"].ToString() == "3"))
                      || (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ" && 
                          ((callaza_i_dtUdajeKarty.Rows[0]["SposobOdpisu"].ToString() == "C" && CALLAZA_m_KontrolaDoodpisovania(callaza_i_dtUdajeKarty.Rows[0]["DatumDoodpisDan"].ToString()))
                                      || (callaza_i_dtUdajeKarty.Rows[0]["UctPlan"].ToString() == "3" && CALLAZA_m_KontrolaDoodpisovania(callaza_i_dtUdajeKarty.Rows[0]["DatumDoodpisUct"].ToString()))))
                          || (CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value == "3" &&
                              CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_Value == "Y" &&
                              CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_Value != CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value))
                    {
                        ArrayList callaza_l_aParam = new ArrayList();

                        callaza_l_aParam.Add(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value));
                        callaza_l_aParam.Add("1");
                        callaza_l_aParam.Add("");

                        // The fourth parameter packs the user signature, this record's key and the
                        // literal ''A'' into one comma-separated string, in that order.
                        callaza_l_aParam.Add(CALLAZA_p_SboCompany.UserSignature + "," + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ",''A''");

                        CALLAZA_ResultSP callaza_l_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                            "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode +
                            "_Archivacia", callaza_l_aParam);

                        if (callaza_l_clsSPResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsSPResult.CALLAZA_p_ErrorDescription);
                        }
                        else
                        {
                            callaza_l_bRetVal = true;
                        }
                    }
                    else
                    {
                        callaza_l_bRetVal = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ArchivaciaUdajov :: " + e.Message);
            }
            return callaza_l_bRetVal;
        }

        //zaciatok funkcie CALLAZA_m_ZmenaUdajov
        private bool CALLAZA_m_ZmenaUdajov()
        {
            // After the record update, sends the changed period count and dates to _ZmenUdaje.
            // Mode "1" is used for the card conditions also tested by CALLAZA_m_ArchivaciaUdajov,
            // and mode "2" for a plain period-count change. It returns false only when the card
            // query had no rows or the procedure failed.
            bool callaza_l_bRetVal = false;
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                // The card query runs again here, so SK and the SposobOdpisu and UctPlan tests see
                // the state after the update. The two Doodpis dates in the CZ test still come from
                // the table loaded at form open.
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectUdajeKarty);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    ArrayList callaza_l_aParam = new ArrayList();

                    callaza_l_aParam.Add(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value));
                    callaza_l_aParam.Add("1");
                    callaza_l_aParam.Add(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                    if (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "SK" &&
                        CALLAZA_m_ParseDecimal(callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ZostCenaUct"].CALLAZA_p_Value) == 0 &&
                        (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SposobOdpisu"].CALLAZA_p_Value == "C" || 
                         callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["UctPlan"].CALLAZA_p_Value == "3")
                        || (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ" &&
                          ((callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["SposobOdpisu"].CALLAZA_p_Value == "C" && 
                            CALLAZA_m_KontrolaDoodpisovania(callaza_i_dtUdajeKarty.Rows[0]["DatumDoodpisDan"].ToString()))
                                      || (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["UctPlan"].CALLAZA_p_Value == "3" && 
                                          CALLAZA_m_KontrolaDoodpisovania(callaza_i_dtUdajeKarty.Rows[0]["DatumDoodpisUct"].ToString())))))
                    {
                        callaza_l_aParam.Add("1");
                        // The last parameter joins the new period count, the CALLAZA_EUPOD date,
                        // the record key and "A" with semicolons. Mode "2" below builds the same
                        // string.
                        callaza_l_aParam.Add(CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_ValueConverted + ";" + CALLAZA_p_Items.Item("CALLAZA_EUPOD").CALLAZA_p_ValueConverted + ";" + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ";A");

                        CALLAZA_ResultSP callaza_l_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                            "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode +
                            "_ZmenUdaje", callaza_l_aParam);
                        if (callaza_l_clsSPResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsSPResult.CALLAZA_p_ErrorDescription);
                        }
                        else
                        {
                            callaza_l_bRetVal = true;
                        }
                    }
                    else if (CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value == "3" &&
                             CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_Value == "Y" &&
                             CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_Value != CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value)
                    {
                            callaza_l_aParam.Add("2");
                        callaza_l_aParam.Add(CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_ValueConverted + ";" + CALLAZA_p_Items.Item("CALLAZA_EUPOD").CALLAZA_p_ValueConverted + ";" + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ";A");


                        CALLAZA_ResultSP callaza_l_clsSPResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure(
                            "sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode +
                            "_ZmenUdaje", callaza_l_aParam);
                        if (callaza_l_clsSPResult.CALLAZA_p_IsError)
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsSPResult.CALLAZA_p_ErrorDescription);
                        }
                        else
                            callaza_l_bRetVal = true;
                    }
                    else
                    {
                        callaza_l_bRetVal = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZmenaUdajov :: " + e.Message);
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bRetVal;
        }

        //zaciatok funkcie CALLAZA_m_HandleComboCPSP
        private void CALLAZA_m_HandleComboCPSP(string callaza_a_sItemUID, bool callaza_a_bItemChanged)
        {
            try
            {
                // The form stays frozen while fields and buttons change, and the finally block
                // unfreezes and redraws it even after an exception.
                CALLAZA_p_SboForm.Freeze(true);

                string callaza_l_sItemValue = CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_Value;

                if (callaza_a_bItemChanged)
                {
                    // A real change first clears both formatted account fields, so the accounts of
                    // a previous choice never stay behind.
                    CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Value  = String.Empty;
                    CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value = String.Empty;
                }

                // "L" and "U" make both accounts mandatory and enable the two account buttons and
                // the posting button. On a real change the accounts are prefilled from the values
                // loaded in CALLAZA_m_LoadForm. Any other value, "K" included, reverses all of
                // this.
                if (callaza_l_sItemValue == "L" || callaza_l_sItemValue == "U")
                {
                    CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Mandatory  = true;
                    CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Mandatory = true;
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", true);

                    if (callaza_a_bItemChanged)
                    {
                        CALLAZA_p_Items.Item("CALLAZA_EMD1").CALLAZA_p_Value   = callaza_i_sZaradenieMD;
                        CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Value    = callaza_i_sZaradenieMDFormat;
                        CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value  = callaza_i_sZaradenieDAL;
                        CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Value   = callaza_i_sZaradenieDALFormat;
                    }

                }
                else
                {
                    CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Mandatory = false;
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleComboCPSP :: " + e.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        } //koniec funkcie CALLAZA_m_HandleComboCPSP

        //zaciatok funkcie CALLAZA_m_HandleUctovnictvo
        private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID)
        {
            // The account form opens only after a CALLAZA_CPSP value is chosen, and the matching
            // pressed flag is set before the form is created. With no value a language message is
            // shown instead.
            if (CALLAZA_p_Items.Item("CALLAZA_CPSP").CALLAZA_p_Value != string.Empty)
            {
                switch (callaza_a_sItemUID)
                {
                    case "CALLAZA_BMD":
                        callaza_i_bPressed_TechZhodnotenieUctujMD = true;
                        break;
                    case "CALLAZA_BDAL":
                        callaza_i_bPressed_TechZhodnotenieUctujDAL = true;
                        break;
                }

                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
                CALLAZA_p_SboForm.Freeze(false);
            }
            else
            {
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, 
                    "CALLAZA_m_HandleUctovnictvo_01");
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        } //koniec funkcie CALLAZA_m_HandleUctovnictvo

        /// <summary>
        /// Posts or reverses the record. The accounts are resolved first and a transaction is
        /// opened; both journal lines are then added, and the record is either flagged as posted or
        /// copied for reversal and deleted. Any failure leaves a transaction that the finally block
        /// rolls back, and the method returns false.
        /// </summary>
        public bool CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, 
                         bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, string callaza_a_sDatum, 
            string callaza_a_sRef3)
        {
            bool callaza_l_bRetVal = false;
            
            try
            {
                if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg))
                {
                    CALLAZA_p_SboCompany.StartTransaction();

                    // The journal entry joins the transaction opened on the line above, so a later
                    // failure also undoes the entry.
                    CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD, callaza_a_bCostingCodeDAL, callaza_a_bProjectCodeMD,
                        callaza_a_bProjectCodeDAL, callaza_a_sRef1, callaza_a_bStorno, callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);

                    if (!callaza_a_bStorno)
                    {
                        CALLAZA_m_NastavPriznakZauctovania();

                        // CALLAZA_m_NastavPriznakZauctovania rolls back when its update fails. A
                        // transaction that is no longer open means the entry was undone, and false
                        // is returned.
                        if (!CALLAZA_p_SboCompany.InTransaction)
                        {
                            return callaza_l_bRetVal;
                        }

                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        }

                        callaza_l_bRetVal = true;

                        // The posted field is set from true.ToString() and the enablement is
                        // reapplied. The form then goes to OK mode and the parent reloads.
                        CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value = true.ToString();
                        CALLAZA_m_SetItemsEnableZauctovane();

                        CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                    }

                    else if (CALLAZA_m_KopirujDoStornovanych(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value),
                        CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value)))
                    {
                        // CALLAZA_m_DeleteTechnickeZhodnotenie joins the open transaction and
                        // commits the journal entry, the copy and the delete together. The commit
                        // below only runs if a transaction is somehow still open.
                        CALLAZA_m_DeleteTechnickeZhodnotenie(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value),
                            CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "S");

                        // When the delete or the recalculation failed, the shared transaction has
                        // already been rolled back, so the journal entry and the copy are gone too
                        // and false is returned.
                        if (!callaza_i_bZhodnotenieVymazane)
                        {
                            return callaza_l_bRetVal;
                        }

                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                        }

                        callaza_l_bRetVal = true;

                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                        CALLAZA_p_SboForm.Close();
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + e.Message);
            }

            finally
            {
                // Catches every path that left the transaction open, including a failed copy
                // before any delete, and rolls back the journal entry.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }


            return callaza_l_bRetVal;
        }

        //zaciatok funkcie CALLAZA_m_ZauctujPohyb
        private void CALLAZA_m_ZauctujPohyb()
        {
            string callaza_l_sError = "";
            try
            {
                // CALLAZA_TPOZN is clicked before the form is frozen and before the checks run.
                CALLAZA_p_Items.Item("CALLAZA_TPOZN").CALLAZA_m_Click();
                CALLAZA_p_SboForm.Freeze(true);
                // Posting needs a record for the asset that is not yet posted. When editing in the
                // system currency is blocked while evidence in that currency is enabled, only a
                // message is shown. Otherwise the journal-entry permission check decides whether
                // the posting form opens.
                if (CALLAZA_m_ExistPohybTechZhodnotenie(out callaza_l_sError))
                {
                    if (!CALLAZA_m_JeZauctovanieTechZhodnotenie(out callaza_l_sError))
                    {
                        if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing)
                        {
                            CALLAZA_p_SboApplication.MessageBox(
                                CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, 
                                    "CALLAZA_m_ZauctujPohyb_01"));
                        }
                        else if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                        {
                            // The extra true argument is passed to CALLAZA_m_CreateForm only here,
                            // not in the reversal path.
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this,true);
                        }
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sError);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sError);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + e.Message);
            }
            finally
            {
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();
            }
        } //koniec funkcie CALLAZA_m_ZauctujPohyb

        //zaciatok funkcie CALLAZA_m_NastavPriznakZauctovania - ak je tech zhodnotenie zauctovane kvoli validacii/zakazu zmeny parametrov
        private void CALLAZA_m_NastavPriznakZauctovania()
        {
            // The posted and lock columns are set to "Y" and the new number is written to
            // U_CALLAZA_IDOK. Passing null as the changed items means only these additive values
            // are written.
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");
            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", callaza_i_sUserTableName, "U_CALLAZA_IDOK", callaza_i_sInternyDoklad);
            CALLAZA_RecordResult callaza_l_clsForm_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName,
                CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);
            CALLAZA_p_AdditiveValues.Clear();
            // The number is cleared whether or not the update succeeds, so each posting fetches
            // its own number.
            callaza_i_sInternyDoklad = "";

            if (callaza_l_clsForm_RecordResult.CALLAZA_p_IsError)
            {
                // On failure the caller's open transaction is rolled back.
                // CALLAZA_m_SpracujZauctovanie detects this through InTransaction and returns
                // false.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsForm_RecordResult.CALLAZA_p_ErrorDescription);
            }
        } //koniec funkcie CALLAZA_m_NastavPriznakZauctovania

        //zaciatok funkcie CALLAZA_m_ZauctujJournalEntries
        private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD,
                         bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, 
            ref string callaza_a_sRef3)
        {
            //ziskanie noveho v.c. dokladu
            callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);

            //pridanie memo do JE
            string callaza_l_sMemoJE = "";

            //pridanie default hodnot
            double callaza_l_dSumaMD = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted);
            // Both amounts are read from the converted field values, so both currencies are posted
            // exactly as shown on the form.
            double callaza_l_dSumaSM = CALLAZA_m_ParseDouble(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted);

            // A reversal negates both amounts and adds a language prefix to all memos. For
            // example, an amount of 500 posts -500 as the debit on the CALLAZA_EMD1 account and
            // -500 as the credit on the CALLAZA_EDAL1 account.
            if (callaza_a_bStorno)
            {
                callaza_l_dSumaMD = -1 * callaza_l_dSumaMD;
                callaza_l_dSumaSM = -1 * callaza_l_dSumaSM;
                callaza_l_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, 
                    "CALLAZA_m_ZauctujJournalEntries_01");
            }


            // prvy riadok do journalEntries
            CALLAZA_JournalEntriesLine callaza_l_clsJE_MD_Line =
                new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);

            // Each line names the other line's account as its contra account, so the debit and
            // credit lines point at each other.
            callaza_l_clsJE_MD_Line.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EMD1").CALLAZA_p_Value;
            callaza_l_clsJE_MD_Line.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value;
            callaza_l_clsJE_MD_Line.CALLAZA_p_Debit = callaza_l_dSumaMD;
            // System-currency amounts are set only when evidence in the system currency is
            // enabled. Otherwise the lines carry only the local amount.
            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                callaza_l_clsJE_MD_Line.CALLAZA_p_DebitSys = callaza_l_dSumaSM;
            }
            // The five cost codes are copied from the parent form's CALLAZA_EKST1 to CALLAZA_EKST5
            // when the caller asks for them. Otherwise they are set to empty strings.
            if (callaza_a_bCostingCodeMD)
            {
                callaza_l_clsJE_MD_Line.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;
                callaza_l_clsJE_MD_Line.CALLAZA_p_CostingCode2 =
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;
                callaza_l_clsJE_MD_Line.CALLAZA_p_CostingCode3 =
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;
                callaza_l_clsJE_MD_Line.CALLAZA_p_CostingCode4 =
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;
                callaza_l_clsJE_MD_Line.CALLAZA_p_CostingCode5 =
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
            }
            else
            {
                callaza_l_clsJE_MD_Line.CALLAZA_p_CostingCode = "";
                callaza_l_clsJE_MD_Line.CALLAZA_p_CostingCode2 = "";
                callaza_l_clsJE_MD_Line.CALLAZA_p_CostingCode3 = "";
                callaza_l_clsJE_MD_Line.CALLAZA_p_CostingCode4 = "";
                callaza_l_clsJE_MD_Line.CALLAZA_p_CostingCode5 = "";
            }

            if (callaza_a_bProjectCodeMD)
            {
                callaza_l_clsJE_MD_Line.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
            }
            else
            {
                callaza_l_clsJE_MD_Line.CALLAZA_p_ProjectCode = "";
            }

            // Both lines carry the same three references as the header: the given Ref1, the new
            // number as the second reference, and the given Ref3 as the additional reference.
            callaza_l_clsJE_MD_Line.CALLAZA_p_Reference1 = callaza_a_sRef1;
            callaza_l_clsJE_MD_Line.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            callaza_l_clsJE_MD_Line.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            // The memo joins the reversal prefix, the memo text loaded in the constructor and the
            // CALLAZA_EIC value with no separators.
            callaza_l_clsJE_MD_Line.CALLAZA_p_LineMemo =
                callaza_l_sMemoJE + callaza_i_sMemoJE + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;

            //pre viac-prevadzkove
            if ((CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches()) && CALLAZA_p_ParentFormFDPDM != null)
            {
                // The branch ID is taken from the parent's CALLAZA_CBPL combo, and only when
                // branches are enabled.
                callaza_l_clsJE_MD_Line.CALLAZA_p_BPLID =
                    CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
            }

            // druhy riadok do journalEntries
            CALLAZA_JournalEntriesLine callaza_l_clsJE_DAL_Line =
                new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);

            callaza_l_clsJE_DAL_Line.CALLAZA_p_ShortName = CALLAZA_p_Items.Item("CALLAZA_EDAL1").CALLAZA_p_Value;
            callaza_l_clsJE_DAL_Line.CALLAZA_p_ContraAccount = CALLAZA_p_Items.Item("CALLAZA_EMD1").CALLAZA_p_Value;
            callaza_l_clsJE_DAL_Line.CALLAZA_p_Credit = callaza_l_dSumaMD;
            if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
            {
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CreditSys = callaza_l_dSumaSM;
            }

            // The credit line uses the same parent cost codes as the debit line, but under its own
            // flag, so the two lines can differ.
            if (callaza_a_bCostingCodeDAL)
            {
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CostingCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST1").CALLAZA_p_Value;
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CostingCode2 =
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST2").CALLAZA_p_Value;
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CostingCode3 =
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST3").CALLAZA_p_Value;
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CostingCode4 =
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST4").CALLAZA_p_Value;
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CostingCode5 =
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EKST5").CALLAZA_p_Value;
            }
            else
            {
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CostingCode = "";
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CostingCode2 = "";
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CostingCode3 = "";
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CostingCode4 = "";
                callaza_l_clsJE_DAL_Line.CALLAZA_p_CostingCode5 = "";
            }

            if (callaza_a_bProjectCodeDAL)
            {
                callaza_l_clsJE_DAL_Line.CALLAZA_p_ProjectCode =
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
            }
            else
            {
                callaza_l_clsJE_DAL_Line.CALLAZA_p_ProjectCode = "";
            }

            callaza_l_clsJE_DAL_Line.CALLAZA_p_Reference1 = callaza_a_sRef1;
            callaza_l_clsJE_DAL_Line.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            callaza_l_clsJE_DAL_Line.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
            callaza_l_clsJE_DAL_Line.CALLAZA_p_LineMemo =
                callaza_l_sMemoJE + callaza_i_sMemoJE + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;

            //pre viac prevadzkove
            if ((CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches()) && CALLAZA_p_ParentFormFDPDM != null)
            {
                callaza_l_clsJE_DAL_Line.CALLAZA_p_BPLID =
                    CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value);
            }

            // The header gets the given date as both the reference date and the tax date, then the
            // references and the memo. Both lines are added before the entry is added through the
            // same company object.
            CALLAZA_JournalEntries callaza_l_JE = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);

            callaza_l_JE.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
            callaza_l_JE.CALLAZA_p_TaxDate = callaza_l_JE.CALLAZA_p_ReferenceDate;

            // A series of 0 leaves the series unset, so the default series applies.
            if (callaza_a_iSeries != 0)
            {
                callaza_l_JE.CALLAZA_p_Series = callaza_a_iSeries;
            }

            callaza_l_JE.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
            // The header gets the parent's project code when either line uses a project code.
            if (callaza_a_bProjectCodeMD | callaza_a_bProjectCodeDAL)
            {
                callaza_l_JE.CALLAZA_p_ProjectCode = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.Item("CALLAZA_EPRJ").CALLAZA_p_Value;
            }
            else
            {
                callaza_l_JE.CALLAZA_p_ProjectCode = "";
            }

            callaza_l_JE.CALLAZA_p_Reference = callaza_a_sRef1;
            callaza_l_JE.CALLAZA_p_Reference3 = callaza_a_sRef3;
            callaza_l_JE.CALLAZA_p_Memo = callaza_l_sMemoJE + callaza_i_sMemoJE + CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
            callaza_l_JE.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJE_MD_Line);
            callaza_l_JE.CALLAZA_m_JournalEntriesLineAdd(callaza_l_clsJE_DAL_Line);
            // The entry is added inside the transaction the caller opened, so the caller's
            // rollback also removes it.
            callaza_l_JE.CALLAZA_m_JournalEntriesAdd(callaza_l_JE);
        } //koniec funkcie CALLAZA_m_ZauctujJournalEntries

        //zaciatok funkcie CALLAZA_m_ExistPohybTechZhodnotenie
        private bool CALLAZA_m_ExistPohybTechZhodnotenie(out string callaza_a_sErrorMessage)
        {
            // Returns true when the first column of the asset query is anything other than "0". A
            // "0" sets the language message, and no row or an exception returns false.
            bool callaza_l_bRetVal = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                string callaza_l_sSelect = callaza_i_sDM_SelectKontrolaTechZhodnotenia.Replace("callaza_parameter",CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
                    {
                        callaza_l_bRetVal = true;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, 
                            CALLAZA_p_FormName, "CALLAZA_m_ExistPohybTechZhodnotenie_01");
                    }
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybTechZhodnotenie :: " + e.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bRetVal;
        } //koniec funkcie CALLAZA_m_ExistPohybTechZhodnotenie

        //zaciatok funkcie CALLAZA_m_JeZauctovanieTechZhodnotenie
        private bool CALLAZA_m_JeZauctovanieTechZhodnotenie(out string callaza_a_sErrorMessage)
        {
            // The result starts as true and becomes false only when the query returns "0". No row,
            // any other value or an exception all report the record as posted, which blocks
            // editing, posting and document sum changes.
            bool callaza_l_bRetVal = true;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;

            try
            {
                string callaza_l_sSelect =
                    callaza_i_sDM_SelectKontrolaZauctovaniaTechZhodnotenia.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    if (callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
                    {
                        callaza_l_bRetVal = false;
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                            "CALLAZA_m_JeZauctovanieTechZhodnotenie_01");
                    }
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieTechZhodnotenie :: " + e.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }
            return callaza_l_bRetVal;
        } //koniec funkcie CALLAZA_m_JeZauctovanieTechZhodnotenie


        //zaciatok funkcie CALLAZA_m_SetItemsEnableZauctovane
        private void CALLAZA_m_SetItemsEnableZauctovane()
        {
            // Only "Y" disables these controls. This method never enables anything again, so the
            // controls stay disabled until the form is reloaded.
            if (CALLAZA_p_Items.Item("CALLAZA_HPZAU").CALLAZA_p_Value == "Y")
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_CPSP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EDPOH", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMA", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMSM", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_HPUOU", false);
            }
        } //koniec funkcie CALLAZA_m_SetItemsEnableZauctovane

        //zaciatok funkcie CALLAZA_m_SetItemsEnableTypTZ
        private void CALLAZA_m_SetItemsEnableTypTZ()
        {
            // Only "K" disables the account and posting buttons and makes the accounts optional.
            // It repeats at load what CALLAZA_m_HandleComboCPSP does for that value.
            if (CALLAZA_p_Items.Item("CALLAZA_CPSP").CALLAZA_p_Value == "K")
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                CALLAZA_p_Items.Item("CALLAZA_EMD").CALLAZA_p_Mandatory  = false;
                CALLAZA_p_Items.Item("CALLAZA_EDAL").CALLAZA_p_Mandatory = false;
            }
        }

        //zaciatok funkcie CALLAZA_m_NastavenieUctov
        private bool CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage)
        {
            // Fills the hidden account fields CALLAZA_EMD1 and CALLAZA_EDAL1 from their formatted
            // counterparts before posting or saving. With account segmentation, the account codes
            // are looked up by query; without it, the values are copied. It returns true when
            // nothing is mandatory.
            bool callaza_l_bRetVal = false;
            callaza_a_sErrorMessage = "";
            string[,] callaza_a_sItems = { { "CALLAZA_EMD1", "CALLAZA_EMD" }, { "CALLAZA_EDAL1", "CALLAZA_EDAL" } };
            Hashtable callaza_l_h_Hodnota = new Hashtable(); 

            try
            {
                // Length of the 2x2 array is 4, so Length / 2 gives the 2 account pairs. Both
                // hidden fields are emptied before anything is resolved.
                for (int i = 0; i < callaza_a_sItems.Length / 2; i++)
                {
                    CALLAZA_p_Items.Item(callaza_a_sItems[i, 0]).CALLAZA_p_Value = "";
                    if (CALLAZA_p_Items.Item(callaza_a_sItems[i, 1]).CALLAZA_p_Mandatory)
                    {
                        callaza_l_h_Hodnota.Add(callaza_a_sItems[i, 1], "");
                    }
                }

                if (callaza_l_h_Hodnota.Count > 0)
                {
                    if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation)
                    {
                        // The separator token is replaced in the field itself, so after the first
                        // call the field already holds the separator and later Replace calls find
                        // no token.
                        callaza_i_sDM_SelectAcctCodePreSegmentovane = callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);
                        string callaza_l_sSelect = "";
                        string callaza_l_sSelectPridane = "";
                        string callaza_l_sUnion = "";
                        for (int i = 0; i < callaza_a_sItems.Length / 2; i++)
                        {
                            if (callaza_l_h_Hodnota.ContainsKey(callaza_a_sItems[i, 1]))
                            {
                                // One query part is built for each mandatory pair, and the parts
                                // are joined with UNION. Single quotes in the user's value are
                                // doubled before it goes into the SQL text, and each part is
                                // tagged with its hidden field's ID so the result rows can be
                                // matched back.
                                callaza_l_sSelectPridane = callaza_l_sUnion + callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ItemINValue", CALLAZA_p_Items.Item(callaza_a_sItems[i, 1]).CALLAZA_p_Value.Replace("'", "''"));
                                callaza_l_sSelectPridane = callaza_l_sSelectPridane.Replace("callaza_ItemUIDOut", callaza_a_sItems[i, 0]);
                                callaza_l_sSelect += callaza_l_sSelectPridane;
                                callaza_l_sUnion = " UNION ";
                            }
                        }

                        DataTable callaza_l_dtUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);
                        if (callaza_l_dtUcty != null)
                        {
                            // Every mandatory account has to resolve to exactly one row. If one
                            // account is not found, there are fewer rows than mandatory fields,
                            // the message is set and nothing is written.
                            if (callaza_l_dtUcty.Rows.Count == callaza_l_h_Hodnota.Count)
                            {
                                for (int i = 0; i < callaza_a_sItems.Length / 2; i++)
                                {
                                    if (callaza_l_h_Hodnota.ContainsKey(callaza_a_sItems[i, 1]))
                                    {
                                        // Each hidden field takes the AcctCode of the row tagged
                                        // with its own ID.
                                        CALLAZA_p_Items.Item(callaza_a_sItems[i, 0]).CALLAZA_p_Value =
                                            callaza_l_dtUcty.Select("ItemUID='" + callaza_a_sItems[i, 0] + "'")[0]["AcctCode"].ToString();
                                    }
                                }

                                callaza_l_bRetVal = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, 
                                    CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                            }
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, 
                                CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                        }
                    }
                    else
                    {
                        // Without segmentation both pairs are copied, even a pair that is not
                        // mandatory.
                        for (int i = 0; i < callaza_a_sItems.Length / 2; i++)
                        {
                            CALLAZA_p_Items.Item(callaza_a_sItems[i, 0]).CALLAZA_p_Value =
                                CALLAZA_p_Items.Item(callaza_a_sItems[i, 1]).CALLAZA_p_Value;
                        }

                        callaza_l_bRetVal = true;
                    }
                }
                else
                {
                    callaza_l_bRetVal = true;
                }
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov :: " + e.Message;
            }

            return callaza_l_bRetVal;
        } //koniec funkcie CALLAZA_m_NastavenieUctov

        //zaciatok funkcie CALLAZA_m_RefreshDoklady
        public void CALLAZA_m_RefreshDoklady()
        {
            // Reloads the documents matrix for the record and clears the items matrix, since the
            // previously clicked document may no longer be shown. It does nothing without a parent
            // or before the record has an ID.
            if ((CALLAZA_p_ParentFormFDPDM != null) && (CALLAZA_p_IDPohyb != ""))
            {
                CALLAZA_Matrix callaza_l_MDOK = CALLAZA_p_Matrixes.Item("CALLAZA_MDOK");
                CALLAZA_Matrix callaza_l_MDOKP = CALLAZA_p_Matrixes.Item("CALLAZA_MDOKP");

                CALLAZA_p_SboForm.Freeze(true);

                callaza_l_MDOKP.CALLAZA_m_Clear();
                callaza_l_MDOK.CALLAZA_m_Clear();

                // Only the record ID goes into the select, and the currency columns for
                // CALLAZA_MDOK are added after the data is loaded.
                string callaza_l_sSelect = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", CALLAZA_p_IDPohyb);

                callaza_l_MDOK.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelect);

                CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy,
                    callaza_i_bDisplayCurrencyontheRight);


                callaza_l_MDOK.CALLAZA_m_SelectionModeAuto();
                callaza_l_MDOK.CALLAZA_m_Update();



                CALLAZA_p_SboForm.Freeze(false);
            }
        } //koniec funkcie CALLAZA_m_RefreshDoklady

        //zaciatok funkcie CALLAZA_m_Oznam
        private void CALLAZA_m_Oznam(string callaza_a_sMsg)
        {
            try
            {
                // Looks up the language text for the given key under this form's name and shows
                // it. The text is also left in callaza_i_sErrMsg.
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, callaza_a_sMsg);
                CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + e.Message);
            }
        } //koniec funkcie CALLAZA_m_Oznam

        //zaciatok funkcie CALLAZA_m_NastavDatumUplatnenia
        private void CALLAZA_m_NastavDatumUplatnenia(string callaza_a_sItemUID, bool callaza_a_bLoad, string callaza_a_sOdpisy)
        {
            try
            {
                // An empty source date leaves both target fields untouched.
                if (CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted != "")
                {
                    DateTime callaza_l_dDatumUplatnenia =
                        CALLAZA_m_ParseDateTime(
                            CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(
                                CALLAZA_p_Items.Item(callaza_a_sItemUID).CALLAZA_p_ValueConverted));

                    switch (callaza_a_sOdpisy)
                    {
                        case "D":
                            // A checked box moves the date one month forward. For example, the
                            // 15th of one month becomes the 15th of the next, and the result is
                            // written to CALLAZA_EDPOH2 in SAP format.
                            if (CALLAZA_p_Items.Item("CALLAZA_HPUO").CALLAZA_p_Value == "Y")
                            {
                                callaza_l_dDatumUplatnenia = callaza_l_dDatumUplatnenia.AddMonths(1); 
                            }   
                            CALLAZA_p_Items.Item("CALLAZA_EDPOH2").CALLAZA_p_Value =
                                    CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSap(callaza_l_dDatumUplatnenia);
                            // Outside loading, and unless the plan is "3", the depreciation date
                            // CALLAZA_EUPOD simply copies CALLAZA_EDPOH2. Plan "3" sets it only
                            // through the "U" branch.
                            if (!callaza_a_bLoad)
                            {
                                if (CALLAZA_p_Items.Item("CALLAZA_CUP").CALLAZA_p_Value != "3")
                                {
                                    CALLAZA_p_Items.Item("CALLAZA_EUPOD").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_EDPOH2").CALLAZA_p_Value;
                                }
                            }

                            break;
                        case "U":
                            // The "U" branch uses the separate CALLAZA_HPUOU checkbox and writes
                            // only CALLAZA_EUPOD.
                            if (CALLAZA_p_Items.Item("CALLAZA_HPUOU").CALLAZA_p_Value == "Y")
                            {
                                callaza_l_dDatumUplatnenia = callaza_l_dDatumUplatnenia.AddMonths(1); 
                            }   
                            CALLAZA_p_Items.Item("CALLAZA_EUPOD").CALLAZA_p_Value = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSap(callaza_l_dDatumUplatnenia);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_NastavDatumUplatnenia :: " + e.Message);
            }
        } //koniec funkcie CALLAZA_m_NastavDatumUplatnenia

        //zaciatok funkcie CALLAZA_m_SetItemsEnablePocetObdobi - nastavenie polozky umozniacej zmenu poctu obdobi
        private void CALLAZA_m_SetItemsEnablePocetObdobi()
        {
            // Unchecking discards a changed period count by restoring CALLAZA_EUPR2 from
            // CALLAZA_EUPR1, then disables the field.
            if (CALLAZA_p_Items.Item("CALLAZA_HZPO").CALLAZA_p_Value == "Y")
            {
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", true);
            }
            else
            {
                CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value = CALLAZA_p_Items.Item("CALLAZA_EUPR1").CALLAZA_p_Value;
                CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
            }
        } //koniec funkcie CALLAZA_m_SetItemsEnablePocetObdobi - nastavenie polozky umozniacej zmenu poctu obdobi

        //zaciatok funkcie CALLAZA_m_PrepocetCasovehoPlanu - prepocitanie noveho casoveho planu pri zmene poctu obdobi
        private void CALLAZA_m_PrepocetCasovehoPlanu(string callaza_a_sOdpisy, bool callaza_a_bZmenaDatumuPohybu)//posledny parameter znamena ze valueChangnul sa este DatPohybu
        {
            // Derives the plan start CALLAZA_ECOOD and end CALLAZA_ECODO from the period count
            // through CALLAZA_m_SetDateTo, then puts the form into update mode. It needs a start
            // date and a count at or above the minimum; otherwise it shows a message and changes
            // nothing.
            string callaza_l_sPocetObdobi = "";
            string callaza_l_sDatumPoslednehoObdoba = "";
            try
            {
                callaza_l_sDatumPoslednehoObdoba = CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_ValueConverted;
                if (callaza_l_sDatumPoslednehoObdoba != string.Empty)
                {

                    if (callaza_a_sOdpisy == "U")
                    {
                        callaza_l_sPocetObdobi = CALLAZA_p_Items.Item("CALLAZA_EUPR2").CALLAZA_p_Value;
                        if (callaza_a_bZmenaDatumuPohybu)
                        {
                            if (CALLAZA_p_DatumUplatnenia != string.Empty)
                            {
                                // After a movement date change, the start is replaced by the new
                                // CALLAZA_EDPOH2 date only for a card with UctPlan "3" that also
                                // meets its country condition. For SK that is a ZostCenaUct of 0;
                                // for CZ it is a movement date after DatumDoodpisUct.
                                if ((CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "SK" &&
                                 CALLAZA_m_ParseDecimal(callaza_i_dtUdajeKarty.Rows[0]["ZostCenaUct"].ToString()) == 0)
                                 || (CALLAZA_p_AddOn.CALLAZA_p_CLCReq == "CZ" && CALLAZA_m_KontrolaDoodpisovania(callaza_i_dtUdajeKarty.Rows[0]["DatumDoodpisUct"].ToString())))
                                {

                                    if (callaza_i_dtUdajeKarty.Rows[0]["UctPlan"].ToString() == "3")
                                    {
                                        callaza_l_sDatumPoslednehoObdoba = CALLAZA_p_DatumUplatnenia;
                                    }
                                }
                            }
                        }
                    }

                    int callaza_l_iPocetObdobi;
                    try
                    {
                        // A count that fails to parse shows message 01 and leaves the form
                        // unchanged.
                        callaza_l_iPocetObdobi = CALLAZA_m_ParseInt(callaza_l_sPocetObdobi);
                    }
                    catch
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                            CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                                "CALLAZA_m_PrepocetCasovehoPlanu_01"));
                        return;
                    }

                    // The minimum is 1 period for "U" and 12 otherwise. For example, a count of 0
                    // with "U" shows message 02 with the text "1".
                    int callaza_l_iMinOpakovani = callaza_a_sOdpisy == "U" ? 1 : 12;
                    if (callaza_l_iPocetObdobi >= callaza_l_iMinOpakovani)
                    {
                        string callaza_l_sDatumKoncaObdobia = "";
                        if (callaza_a_sOdpisy == "U")
                        {
                            // The end is derived from the current start and the full count. The
                            // new start is derived from the current start with a count of 1, and
                            // only then is the start field overwritten.
                            callaza_l_sDatumKoncaObdobia = CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(callaza_l_sDatumPoslednehoObdoba,
                                callaza_l_iPocetObdobi,false);
                            callaza_l_sDatumPoslednehoObdoba = CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(callaza_l_sDatumPoslednehoObdoba, 1, false);
                            CALLAZA_p_Items.Item("CALLAZA_ECOOD").CALLAZA_p_ValueConverted = callaza_l_sDatumPoslednehoObdoba;
                            CALLAZA_p_Items.Item("CALLAZA_ECODO").CALLAZA_p_ValueConverted = callaza_l_sDatumKoncaObdobia;

                        };

                        // Update mode is set for any count at or above the minimum, even when the
                        // type is not "U" and no date was changed.
                        CALLAZA_m_ModeUpdate();
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, 
                            "CALLAZA_m_PrepocetCasovehoPlanu_02");
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_iMinOpakovani.ToString());
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                        CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                            "CALLAZA_m_PrepocetCasovehoPlanu_03"));
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PrepocetCasovehoPlanu :: " + e.Message);
            }
        } //koniec funkcie CALLAZA_m_PrepocetCasovehoPlanu - prepocitanie noveho casoveho planu pri zmene poctu obdobi

        //zaciatok funkcie CALLAZA_m_PrepocetOdpisov
        private void CALLAZA_m_PrepocetOdpisov()
        {
            // Recalculates the card on request once the movement date is valid, no later movement
            // exists and no later depreciation is posted. The user confirms first. The finally
            // block always unfreezes the form and shows a success message or a cancel-style
            // message.
            string callaza_l_sSelect = "";
            bool callaza_l_bPrepocitalo = false;
            bool callaza_l_bOdpisovPreskocilo = false;

            try
            {
                if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg))
                {
                    callaza_l_sSelect =
                        callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1",
                            CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value);
                    callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
                    {
                        callaza_l_sSelect =
                            callaza_i_sDM_SelectZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2",
                                CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter4", "7");
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                                "CALLAZA_m_PrepocetOdpisov_03");

                            // The message box returns 1 for the first button, "Yes"; "No" only
                            // marks the run as skipped so no closing message appears.
                            if (1 == CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2,
                                    "&" + CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, "&" + CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, ""))
                            {
                                // The transaction is opened here, so the recalculation joins it,
                                // and it is committed or rolled back immediately from the result.
                                CALLAZA_p_SboCompany.StartTransaction();
                                CALLAZA_ResultSP callaza_l_clsSPResult = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");
                                if (callaza_l_clsSPResult.CALLAZA_p_IsError)
                                {
                                    callaza_l_bPrepocitalo = false;
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsSPResult.CALLAZA_p_ErrorDescription);
                                }
                                else
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                    callaza_l_bPrepocitalo = true;
                                }

                                if (CALLAZA_p_ParentFormFDPDM != null & callaza_l_bPrepocitalo)
                                {
                                    CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                }
                            }
                            else
                            {
                                callaza_l_bOdpisovPreskocilo = true;
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                                "CALLAZA_m_PrepocetOdpisov_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                            "CALLAZA_m_PrepocetOdpisov_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PrepocetOdpisov :: " + e.Message);
            }
            finally
            {
                // An exception that leaves a transaction open is rolled back here and counted as a
                // failed run.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    callaza_l_bPrepocitalo = false;
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                CALLAZA_p_SboForm.Freeze(false);
                CALLAZA_p_SboForm.Update();

                // Every run that was not skipped gets a closing message. Message 04 follows a
                // commit; any earlier failure, including a failed check that already showed its
                // own message, also gets message 05.
                if (callaza_l_bPrepocitalo)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                        "CALLAZA_m_PrepocetOdpisov_04"));
                }
                else
                {
                    if (!callaza_l_bOdpisovPreskocilo)
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                            "CALLAZA_m_PrepocetOdpisov_05"), 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel,"");
                    }
                }

            }
        } //koniec funkcie CALLAZA_m_PrepocetOdpisov

        //zaciatok funkcie CALLAZA_m_VypocitajCenu
        private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena)
        {
            try
            {
                // Converts between the two sums using the rate in CALLAZA_EKURZ, rounding to
                // callaza_i_iAccuracy decimals. "FM" computes the system sum from the form sum,
                // and "SM" computes the reverse.
                decimal callaza_l_dKurz = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted);
                decimal callaza_l_dSumaFM = 0;
                decimal callaza_l_dSumaSM = 0;
                switch (callaza_a_sVstupnaCena)
                {
                    case "FM":
                        callaza_l_dSumaFM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted);
                        // For example, 1000 with a rate of 25 gives 40. A rate of 0 skips the
                        // division and writes 0 as the system sum instead of failing.
                        if (callaza_l_dKurz != 0)
                        {
                            callaza_l_dSumaSM = callaza_l_dSumaFM / callaza_l_dKurz;
                            callaza_l_dSumaSM = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dSumaSM, callaza_i_iAccuracy);
                        }
                        CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted = callaza_l_dSumaSM.ToString();
                        break;
                    case "SM":
                        callaza_l_dSumaSM = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted);
                        // The reverse direction multiplies, so 40 with a rate of 25 gives 1000. A
                        // rate of 0 gives 0.
                        callaza_l_dSumaFM =callaza_l_dSumaSM * callaza_l_dKurz;
                        callaza_l_dSumaFM = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(callaza_l_dSumaFM, callaza_i_iAccuracy);

                        CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = callaza_l_dSumaFM.ToString();
                        break;
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " +e.Message);
            }
        }

        /// <summary>
        /// Kontrola datumu odpisov. Za uctovne iba mesiace za poslednym poslednym mesiacom uctovania, ktore nie su za obdobie
        /// Za danove iba mesiace za poslednym poslednym mesiacom uctovania, ktore nie su za posledny rok. V mesiaci zauctovania je to mozne.
        /// </summary>
        /// <param name="callaza_a_sErrorMessage">Chybova sprava sa vracia ako parameter</param>
        /// <returns>Ci je pohyb v poriadku</returns>
        private bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage)
        {
            // Allows the movement only when its month falls after the last posted depreciation
            // month for both the accounting and the tax depreciation. Both messages are collected,
            // joined with a blank line between them, so the user sees every failing side at once.
            bool callaza_l_bRetVal = false;
            bool callaza_l_bRetValT2 = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            string callaza_l_sMsgText = "";
            string callaza_l_sMsgTextSep = "";
            try
            {
                string callaza_l_sDatumPohybuRok = CALLAZA_p_DatumUplatnenia.Substring(0, 4);
                string callaza_l_sDatumPohybuMesiac = CALLAZA_p_DatumUplatnenia.Substring(4, 2);
                // A month with a leading zero loses it, so "05" becomes "5" and matches the
                // message text. "10" keeps its zero because its last zero is not at index 0.
                if (callaza_l_sDatumPohybuMesiac.LastIndexOf("0") == 0) callaza_l_sDatumPohybuMesiac = callaza_l_sDatumPohybuMesiac.Replace("0", "");
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaUctovnychOdpisov);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sRokPoslUcto = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslUcto"].CALLAZA_p_Value;
                    string callaza_l_sMesiacPoslUcto = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslUcto"].CALLAZA_p_Value;

                    if (callaza_l_sMesiacPoslUcto != "" && callaza_l_sMesiacPoslUcto != "0" && callaza_l_sRokPoslUcto != "" && callaza_l_sRokPoslUcto != "0")
                    {

                        // For example, with the last accounting month 11 of the same year, month
                        // 12 passes and month 11 fails. Any month of a later year passes. An empty
                        // or zero month or year means nothing is posted yet, and the check passes.
                        if ((callaza_l_sRokPoslUcto == callaza_l_sDatumPohybuRok && Convert.ToInt16(callaza_l_sMesiacPoslUcto) < Convert.ToInt16(callaza_l_sDatumPohybuMesiac) ) 
                            || Convert.ToInt16(callaza_l_sRokPoslUcto) < Convert.ToInt16(callaza_l_sDatumPohybuRok))
                        {
                            callaza_l_bRetVal = true;
                        }
                        else
                        {
                            callaza_l_sMsgText =
                                CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                                        "CALLAZA_m_KontrolaDatumuOdpisov_01");
                            callaza_l_sMsgText = callaza_l_sMsgText.Replace("%par1%", callaza_l_sDatumPohybuMesiac);
                            callaza_l_sMsgText = callaza_l_sMsgText.Replace("%par2%", callaza_l_sDatumPohybuRok);
                            callaza_l_sMsgText = callaza_l_sMsgText.Replace("%par3%", callaza_l_sMesiacPoslUcto);
                            callaza_l_sMsgText = callaza_l_sMsgText.Replace("%par4%", callaza_l_sRokPoslUcto);
                            callaza_a_sErrorMessage += callaza_l_sMsgTextSep + callaza_l_sMsgText;
                            callaza_l_sMsgTextSep = "\r\n\r\n";
                        }
                    }
                    else
                    {
                        callaza_l_bRetVal = true;
                    }
                }
                
                // The tax check uses the same month rule. When either query returns no row, its
                // flag stays false and the method returns false, possibly with an empty message.
                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDanovychOdpisov);

                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string callaza_l_sRokPoslDan = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslDan"].CALLAZA_p_Value;
                    string callaza_l_sMesiacPoslDan = callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslDan"].CALLAZA_p_Value;

                    if (callaza_l_sMesiacPoslDan != "" && callaza_l_sMesiacPoslDan != "0" && callaza_l_sRokPoslDan != "" && callaza_l_sRokPoslDan != "0")
                    {

                        if ((callaza_l_sRokPoslDan == callaza_l_sDatumPohybuRok && Convert.ToInt16(callaza_l_sMesiacPoslDan) < Convert.ToInt16(callaza_l_sDatumPohybuMesiac))
                            || Convert.ToInt16(callaza_l_sRokPoslDan) < Convert.ToInt16(callaza_l_sDatumPohybuRok))
                        {
                            callaza_l_bRetValT2 = true;
                        }
                        else
                        {
                            callaza_l_sMsgText =
                                CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                                        "CALLAZA_m_KontrolaDatumuOdpisov_02");
                            callaza_l_sMsgText = callaza_l_sMsgText.Replace("%par1%", callaza_l_sDatumPohybuMesiac);
                            callaza_l_sMsgText = callaza_l_sMsgText.Replace("%par2%", callaza_l_sDatumPohybuRok);
                            callaza_l_sMsgText = callaza_l_sMsgText.Replace("%par3%", callaza_l_sMesiacPoslDan);
                            callaza_l_sMsgText = callaza_l_sMsgText.Replace("%par4%", callaza_l_sRokPoslDan);
                            callaza_a_sErrorMessage += callaza_l_sMsgTextSep + callaza_l_sMsgText;
                            callaza_l_sMsgTextSep = "\r\n\r\n";
                        }
                    }
                    else
                    {
                        callaza_l_bRetValT2 = true;
                    }

                }
               
                
            }
            catch (Exception e)
            {
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov :: " + e.Message;
            }
            finally
            {
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }

            return callaza_l_bRetVal && callaza_l_bRetValT2;
        } //koniec funkcie CALLAZA_m_KontrolaDatumuOdpisov

        //zaciatok funkcie CALLAZA_m_RefreshSumaPohybu
        public void CALLAZA_m_RefreshSumaPohybu(string callaza_a_sZmena)
        {
            // Corrects the record's sum after a document change: "P" adds the sum of the document
            // in callaza_i_sIDDokladu, and "V" subtracts the sum stored by CALLAZA_m_DeleteDoklad.
            // It then saves both sums and recalculates the card, ending the transaction either
            // way.
            CALLAZA_DataSupply callaza_l_clsDataSupply = null;
            decimal callaza_l_dSuma = 0;

            try
            {
                // A posted record keeps its sum, and the stored deletion sum is reset to 0
                // instead.
                if (!CALLAZA_m_JeZauctovanieTechZhodnotenie(out callaza_i_sErrMsg))
                {
                    switch (callaza_a_sZmena)
                    {
                        case "P":
                            // Without a parent, a record ID and a document ID, the sum stays 0.
                            // The document ID is cleared either way, and a sum of 0 leads to the
                            // rollback and message below.
                            if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_IDPohyb != "" && callaza_i_sIDDokladu != "")
                            {
                                string callaza_l_sSelect = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", callaza_i_sIDPohyb);
                                callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_i_sIDDokladu);

                                callaza_l_clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);

                                if (callaza_l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
                                {
                                    //pripocitat sumu dokladu k sume technickeho zhodnotenia
                                    callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) +
                                            CALLAZA_m_ParseDecimal(callaza_l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);

                                    if (callaza_l_dSuma > 0)
                                    {
                                        CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = callaza_l_dSuma.ToString();
                                        CALLAZA_m_VypocitajCenu("FM");
                                    }
                                }
                            }

                            CALLAZA_p_IDDokladu = "";

                            break;
                        case "V":
                            // For example, a sum of 1000 with a deleted document of 300 becomes
                            // 700 and is saved. If the deleted document was 1000, the result is 0,
                            // so nothing is saved and the transaction, including the document
                            // delete, is rolled back.
                            callaza_l_dSuma = CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted) - callaza_i_dZmenaSumyPohybu;
                            if (callaza_l_dSuma > 0)
                            {
                                CALLAZA_p_Items.Item("CALLAZA_ESUMA").CALLAZA_p_ValueConverted = callaza_l_dSuma.ToString();
                                CALLAZA_m_VypocitajCenu("FM");
                            }
                            break;
                    }

                    // Only a positive sum is written. Both sums go in as additive values with null
                    // changed items, so no other field of the form is saved.
                    if (callaza_l_dSuma > 0)
                    {
                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMA", callaza_i_sUserTableName, "U_CALLAZA_SUMA", callaza_l_dSuma.ToString());
                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMSM", callaza_i_sUserTableName, "U_CALLAZA_SUMSM",
                            CALLAZA_m_ParseDecimal(CALLAZA_p_Items.Item("CALLAZA_ESUMSM").CALLAZA_p_ValueConverted).ToString());

                        CALLAZA_RecordResult callaza_l_clsForm_RecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, CALLAZA_p_AdditiveValues);
                        CALLAZA_p_AdditiveValues.Clear();

                        if (callaza_l_clsForm_RecordResult.CALLAZA_p_IsError)
                        {
                            if (CALLAZA_p_SboCompany.InTransaction)
                            {
                                CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                            }
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsForm_RecordResult.CALLAZA_p_ErrorDescription);
                        }
                        else
                        {
                            // The card recalculation joins an open transaction or opens one, and
                            // its result decides whether it is committed or rolled back.
                            CALLAZA_ResultSP callaza_l_clsSPResult = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "Y");
                            if (callaza_l_clsSPResult.CALLAZA_p_IsError)
                            {
                                if (CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                }
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_clsSPResult.CALLAZA_p_ErrorDescription);
                            }
                            else
                            {
                                if (CALLAZA_p_SboCompany.InTransaction)
                                {
                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                }                                
                            }
                        }

                        // The form returns to OK mode after the save attempt, whether the save
                        // succeeded or failed.
                        CALLAZA_m_ModeOk();
                    }
                    else
                    {
                        if (CALLAZA_p_SboCompany.InTransaction)
                        {
                            CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                        }
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName,
                                "CALLAZA_m_RefreshSumaPohybu_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
                else
                {
                    // The stored deletion sum is cleared so a later call cannot subtract it again.
                    callaza_i_dZmenaSumyPohybu = 0;
                }
            }
            catch (Exception e)
            {
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu :: " + e.Message);
            }
            finally
            {
                // Any transaction still open here is committed, not rolled back, so this method
                // always ends the transaction it joined.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }
                if (callaza_l_clsDataSupply != null)
                {
                    callaza_l_clsDataSupply.Dispose();
                }
            }
        }

        private bool CALLAZA_m_KontrolaDoodpisovania(string callaza_a_DatumDoodpisovania)
        {
            // An empty date returns false. Otherwise the method returns true only when the
            // movement date is strictly later than the given date, so the same day returns false.
            bool callaza_l_bRetVal = false;
            try
            {
                if (callaza_a_DatumDoodpisovania == "")
                {
                    callaza_l_bRetVal = false;
                }
                else
                {
                    if (CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime(CALLAZA_p_DatumPohybu) >
                        CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime(callaza_a_DatumDoodpisovania))
                    {
                        callaza_l_bRetVal = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDoodpisovania :: " + e.Message);
            }
            return callaza_l_bRetVal;
        }
    }
}
