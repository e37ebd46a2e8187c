/*
 * Shows a list of accounts loaded by SQL in the matrix CALLAZA_MCIS and writes the Col01 value of
 * the chosen row into one edit field of the parent form that opened this form. The constructor
 * stores the parent in a typed field chosen by its exact runtime type name. It then loads, by
 * index from the XML source, the query texts that parent needs. On load, CALLAZA_m_LoadForm picks
 * a query from the parent type and the parent's Pressed flags, fills the matrix and preselects the
 * row that matches the field's current value. Pressing item 1 in OK mode, or double-clicking the
 * matrix, calls CALLAZA_m_NastavUcet, which writes the code into the field tied to the first true
 * flag, clears that flag and refreshes the parent. The parent's Pressed flags and
 * CALLAZA_p_ValueOfAccount are state shared with the parent: this form reads them and resets them.
 */
using System;
using CALLAZA.Base;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZUO : Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Builds the form through the base class, then sets every query field, resolves the parent
        /// and loads its queries. By the end of construction, every field that CALLAZA_m_LoadForm
        /// reads has a value.
        /// </summary>
        public CALLAZA_FZUO(CALLAZA.MAJETOK.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Two slots, filled only for a CALLAZA_FDVDM parent, with queries 7 and 8.
            callaza_i_sSelect = new string[2];

            // Starting from empty strings rather than null lets CALLAZA_m_LoadForm call Replace on
            // callaza_i_sDM_SelectUctovnaOsnova, and pass the other fields to
            // CALLAZA_m_GetUctovnaOsnova, with no null check. Fields the parent type does not need
            // stay empty. For example, a CALLAZA_FDPDMO parent leaves
            // callaza_i_sDM_SelectUctovnaOsnova and both ZauctovanieTechZhodnotenia fields empty.
            callaza_i_sDM_SelectUctovnaOsnova = "";
            callaza_i_sDM_SelectUOObstaranieMD = "";
            callaza_i_sDM_SelectUOObstaranieBDAL = "";
            callaza_i_sDM_SelectUOObstaranieCDAL = "";
            callaza_i_sDM_SelectUOObstaranieDDAL = "";
            callaza_i_sDM_SelectUOObstaranieEDAL = "";
            callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = "";
            callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = "";

            // Kept as the concrete CALLAZA_AddOn type. Through it the form reaches
            // CALLAZA_p_Bussiness for the XML queries and CALLAZA_p_AddOnCode for the text lookup
            // in CALLAZA_m_LoadForm.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // This must run before CALLAZA_m_SettingFormSelects. That method reads
            // callaza_i_clsFDPDMP to pick the movement queries, and the field is only assigned
            // here.
            CALLAZA_m_SettingParentForms();
            // The movement type of a CALLAZA_FDPDMP parent is read once, here at construction, to
            // choose its queries. CALLAZA_m_LoadForm later reads the type again only to decide
            // which of the already loaded fields to use.
            CALLAZA_m_SettingFormSelects();
        }

        #region CALLAZA_m_SettingParentForms
        /// <summary>
        /// Casts the parent to one of nine known form types and stores it in the matching field.
        /// The switch assigns at most one field. That lets the handlers below test the parent
        /// fields in an else-if chain in any order, because one branch or none can match.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            // With no parent, all nine typed fields stay null. CALLAZA_m_LoadForm then shows an
            // empty matrix, and CALLAZA_m_NastavUcet writes nothing.
            if (CALLAZA_p_ParentObject != null)
            {
                // FullName is compared as an exact string. A subclass of one of these forms, or
                // any other type, matches no case and leaves every typed field null.
                string lsRetFirst = CALLAZA_p_ParentObject.GetType().FullName;
                switch (lsRetFirst)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ": { callaza_i_clsFDPDMZ = (CALLAZA.MAJETOK.CALLAZA_FDPDMZ)CALLAZA_p_ParentObject; break; }
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMP": { callaza_i_clsFDPDMP = (CALLAZA.MAJETOK.CALLAZA_FDPDMP)CALLAZA_p_ParentObject; break; }
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV": { callaza_i_clsFDPDMV = (CALLAZA.MAJETOK.CALLAZA_FDPDMV)CALLAZA_p_ParentObject; break; }
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO": { callaza_i_clsFDPDMO = (CALLAZA.MAJETOK.CALLAZA_FDPDMO)CALLAZA_p_ParentObject; break; }
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT": { callaza_i_clsFDPDMT = (CALLAZA.MAJETOK.CALLAZA_FDPDMT)CALLAZA_p_ParentObject; break; }
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI": { callaza_i_clsFDPDMI = (CALLAZA.MAJETOK.CALLAZA_FDPDMI)CALLAZA_p_ParentObject; break; }
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD": { callaza_i_clsFDPDMD = (CALLAZA.MAJETOK.CALLAZA_FDPDMD)CALLAZA_p_ParentObject; break; }
                    // A CALLAZA_FDVDM parent is stored but has no ParentForm property. The
                    // write-back and close handlers test only those properties, so they do nothing
                    // for this parent.
                    case "CALLAZA.MAJETOK.CALLAZA_FDVDM": { callaza_i_clsFDVDM = (CALLAZA.MAJETOK.CALLAZA_FDVDM)CALLAZA_p_ParentObject; break; }
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV": { callaza_i_clsFDPDMCV = (CALLAZA.MAJETOK.CALLAZA_FDPDMCV)CALLAZA_p_ParentObject; break; }
                }
            }
        }
        #endregion CALLAZA_m_SettingParentForms

        #region CALLAZA_m_SettingFormSelects
        /// <summary>
        /// Loads query texts by number through CALLAZA_m_GetSelectFromXml into the fields
        /// CALLAZA_m_LoadForm reads for this parent. A parent type not listed in the switch, or a
        /// null parent, leaves every query field at the empty string set in the constructor.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                // This uses the same exact type-name match as CALLAZA_m_SettingParentForms, so the
                // two switches must list the same names.
                string lsRetFirst = CALLAZA_p_ParentObject.GetType().FullName;
                switch (lsRetFirst)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMP":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":
                        {
                            // Query 1 holds the literal token "callaza_parameter".
                            // CALLAZA_m_LoadForm replaces it with the parent's escaped
                            // CALLAZA_p_ValueOfAccount.
                            callaza_i_sDM_SelectUctovnaOsnova = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);

                            // Only the movement form has a movement type, and the other three
                            // parents in this case leave this field null. The null check relies on
                            // CALLAZA_m_SettingParentForms having run already.
                            if(callaza_i_clsFDPDMP != null)
                            {
                                string lsTypPohybu = callaza_i_clsFDPDMP.CALLAZA_p_TypPohybu;

                                // For types "T" and "I", the debit side gets query 5 and the
                                // credit side gets query 6, the same as a CALLAZA_FDPDMT or
                                // CALLAZA_FDPDMI parent.
                                if (lsTypPohybu == "T" || lsTypPohybu == "I")
                                {
                                    callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                                    callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
                                }
                                else if (lsTypPohybu == "D")
                                {
                                    // For type "D" the pair is swapped: debit gets query 6 and
                                    // credit gets query 5, the same as a CALLAZA_FDPDMD parent.
                                    // The field names keep their MD and DAL meaning, and only the
                                    // query behind them changes.
                                    callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
                                    callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                                }
                            }
                            break;
                        }
                    // Query 2 serves the debit button. Queries 9, 4, 10 and 11 serve the credit
                    // button for acquisition methods B, C, D and E, in that order, matching how
                    // the switch on callaza_p_sSetSposobObstarania in CALLAZA_m_LoadForm pairs
                    // them.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":
                        {
                            callaza_i_sDM_SelectUOObstaranieMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);
                            callaza_i_sDM_SelectUOObstaranieBDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);
                            callaza_i_sDM_SelectUOObstaranieCDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);
                            callaza_i_sDM_SelectUOObstaranieDDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);
                            callaza_i_sDM_SelectUOObstaranieEDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);
                            break;
                        }
                    // Both parents get the same pair: debit query 5 and credit query 6.
                    // CALLAZA_m_LoadForm reads these two fields the same way for each of them.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":
                        {
                            callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                            callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
                            break;
                        }
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":
                        {
                            // Price decrease swaps them: debit 6, credit 5. CALLAZA_m_LoadForm
                            // reads the same two fields for every parent, so the swap has to
                            // happen here.
                            callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);
                            callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);
                            break;
                        }
                    case "CALLAZA.MAJETOK.CALLAZA_FDVDM":
                        {
                            // For this parent the queries go into callaza_i_sSelect rather than
                            // into the named fields. CALLAZA_m_LoadForm has no branch for this
                            // parent type.
                            callaza_i_sSelect[0] = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);
                            callaza_i_sSelect[1] = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                            break;
                        }
                }
            }
        }
        #endregion CALLAZA_m_SettingFormSelects


        /// <summary>
        /// Returns the add-on stored by the constructor. It is null only if the constructor was
        /// given null, and then CALLAZA_p_Bussiness throws on first use.
        /// </summary>
        public CALLAZA.MAJETOK.CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        public CALLAZA.MAJETOK.CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            // This reads the add-on's business object on every access, so it needs
            // callaza_i_clsAddOn set. The constructor assigns it before calling
            // CALLAZA_m_SettingFormSelects, which is the first use.
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// Each ParentForm property returns the field set by CALLAZA_m_SettingParentForms. At most
        /// one of the eight returns non-null.
        /// </summary>
        public CALLAZA.MAJETOK.CALLAZA_FDPDMO CALLAZA_p_ParentFormFDPDMO
        {
            get { return callaza_i_clsFDPDMO; }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMZ CALLAZA_p_ParentFormFDPDMZ
        {
            get { return callaza_i_clsFDPDMZ; }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMP CALLAZA_p_ParentFormFDPDMP
        {
            get { return callaza_i_clsFDPDMP; }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMV CALLAZA_p_ParentFormFDPDMV
        {
            get { return callaza_i_clsFDPDMV; }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMT CALLAZA_p_ParentFormFDPDMT
        {
            get { return callaza_i_clsFDPDMT; }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMI CALLAZA_p_ParentFormFDPDMI
        {
            get { return callaza_i_clsFDPDMI; }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMD CALLAZA_p_ParentFormFDPDMD
        {
            get { return callaza_i_clsFDPDMD; }
        }

        public CALLAZA.MAJETOK.CALLAZA_FDPDMCV CALLAZA_p_ParentFormFDPDMCV
        {
            get { return callaza_i_clsFDPDMCV; }
        }



        /// <summary>
        /// Clears, fills and preselects the matrix first, then passes control to the base load
        /// handling.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Item "1" is the form's standard OK button. Only in OK mode, and before the action is
        /// processed, is the selected account written back. In any other mode the press goes
        /// straight to the base handler.
        /// </summary>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "1" && pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
            {
                CALLAZA_m_NastavUcet();
            }

            // BubbleEvent is an out parameter assigned only by the base call, so whether the press
            // goes on is decided there.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Handles a double click only on the account matrix, after the click has been processed.
        /// Other items pass straight to the base handler.
        /// </summary>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (pVal.ItemUID == "CALLAZA_MCIS")
            {
                CALLAZA_m_NastavUcet();
                // The write-back clears the flag it used before Close runs. If the close handler
                // is then raised, it finds that flag already false.
                CALLAZA_p_SboForm.Close();
            }
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Each parent flag records which account field opened the picker. Clearing it here on
        /// close stops a later pick from being routed to that same field. Only the first flag set
        /// is cleared, in the same order as CALLAZA_m_NastavUcet, so at most one flag per parent is
        /// expected to be true.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_ParentFormFDPDMZ != null)
            {
                if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD) { CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL) { CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL = false; }
                else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD) { CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL) { CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL = false; }
            }
            else
            if (CALLAZA_p_ParentFormFDPDMP != null)
            {
                if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD) { CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL) { CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL = false; }
                else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD) { CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL) { CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL = false; }
            }
            else
            if (CALLAZA_p_ParentFormFDPDMV != null)
            {
                if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD) { CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL) { CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL = false; }
                else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD) { CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL) { CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL = false; }
            }
            else
            if (CALLAZA_p_ParentFormFDPDMO != null)
            {
                if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD) { CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL) { CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL = false; }
            }
            else
            if (CALLAZA_p_ParentFormFDPDMT != null)
            {
                if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD) { CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL) { CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL = false; }
            }
            else
            if (CALLAZA_p_ParentFormFDPDMI != null)
            {
                if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD) { CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL) { CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL = false; }
            }
            else
            if (CALLAZA_p_ParentFormFDPDMD != null)
            {
                if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD) { CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL) { CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL = false; }
            }
            else
            if (CALLAZA_p_ParentFormFDPDMCV != null)
            {
                if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD) { CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL) { CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL = false; }
                else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD) { CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD = false; }
                else if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL) { CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL = false; }
            }

            // The base close handling runs after the flag reset and supplies BubbleEvent.
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        /// <summary>
        /// Writes the Col01 value of the first selected row into one edit field of the parent. The
        /// field is chosen by the first true Pressed flag, in a fixed order for each parent type.
        /// The method then clears that flag and refreshes the parent's SBO form. Example: a
        /// CALLAZA_FDPDMZ parent with only PressedOdpisyUctujMD true, and a selected row holding
        /// 501000 in Col01, gets 501000 in CALLAZA_EMDO.
        /// </summary>
        private void CALLAZA_m_NastavUcet()
        {
            // Read once, before the branches. With no row selected it is an empty string, and that
            // empty string is still written into the chosen parent field.
            string lsValue = CALLAZA_m_GetUcet01();

            if (CALLAZA_p_ParentFormFDPDMZ != null)
            {
                if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD)
                {
                    // Clearing the flag right after the write means that pressing item 1 again
                    // writes nothing more to the parent, unless another flag of that parent is
                    // still true.
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL = false;
                }

                // Refresh runs even when no flag was set and nothing was written.
                CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_SboForm.Refresh();
            }
            else
            if (CALLAZA_p_ParentFormFDPDMP != null)
            {
                if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD)
                {
                    // The depreciation flags of the movement parent write to CALLAZA_EMDO and
                    // CALLAZA_EDO, the same item IDs the CALLAZA_FDPDMZ branch uses.
                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL = false;
                }

                CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_SboForm.Refresh();
            }
            else
            if (CALLAZA_p_ParentFormFDPDMV != null)
            {
                if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD)
                {
                    // For this parent the depreciation fields are CALLAZA_EPMD and CALLAZA_EPDL,
                    // not CALLAZA_EMDO and CALLAZA_EDO. CALLAZA_m_LoadForm reads the same two IDs
                    // when preselecting.
                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL = false;
                }

                CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_SboForm.Refresh();
            }
            else
            if (CALLAZA_p_ParentFormFDPDMO != null)
            {
                // This parent has only two flags, so a pick made while neither is set changes
                // nothing except the refresh.
                if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL = false;
                }

                CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_SboForm.Refresh();
            }
            else
            if (CALLAZA_p_ParentFormFDPDMT != null)
            {
                if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL = false;
                }

                CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_SboForm.Refresh();
            }
            else
            if (CALLAZA_p_ParentFormFDPDMI != null)
            {
                if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL = false;
                }

                CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_SboForm.Refresh();
            }
            else
            if (CALLAZA_p_ParentFormFDPDMD != null)
            {
                if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL = false;
                }

                CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_SboForm.Refresh();
            }
            else
            if (CALLAZA_p_ParentFormFDPDMCV != null)
            {
                // CALLAZA_FDPDMCV mirrors the CALLAZA_FDPDMV branch, with the same flag names,
                // flag order and four item IDs.
                if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD = false;
                }
                else
                if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL)
                {
                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value = lsValue;
                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL = false;
                }

                CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_SboForm.Refresh();
            }
        }

        private string CALLAZA_m_GetUcet()
        {
            string lsRetVal = "";

            System.Collections.ArrayList loIndexes = CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_GetSelectedRows();

            if (loIndexes.Count > 0)
            {
                int liIndexSelectedRow = (int)loIndexes[0];
                lsRetVal = CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_GetCellValue("Col1", liIndexSelectedRow);
            }

            return lsRetVal;
        }

        /// <summary>
        /// Uses only the first index the matrix reports as selected, so if several rows are
        /// selected the rest are ignored. If none is selected it returns an empty string. The
        /// ArrayList element is unboxed to int before the cell is read.
        /// </summary>
        private string CALLAZA_m_GetUcet01()
        {
            string lsRetVal = "";

            System.Collections.ArrayList loIndexes = CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_GetSelectedRows();

            if (loIndexes.Count > 0)
            {
                int liIndexSelectedRow = (int)loIndexes[0];
                // The account code is read from "Col01", the same column
                // CALLAZA_m_SelectRowsEqualValue matches when preselecting.
                lsRetVal = CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_GetCellValue("Col01", liIndexSelectedRow);
            }

            return lsRetVal;
        }

        /// <summary>
        /// Doubles every single quote, which is how SQL writes a quote inside a quoted string. For
        /// example, a'b becomes a''b. A null value passes through as null, and string.Replace with
        /// a null replacement removes the callaza_parameter token from the query.
        /// </summary>
        private static string CALLAZA_m_EscapeSqlValue(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }

        /// <summary>
        /// Clears the account matrix, fills it from the query that fits the parent and the pressed
        /// button, and preselects the row whose Col01 equals the account to show. CALLAZA_FDPDMZ,
        /// CALLAZA_FDPDMP, CALLAZA_FDPDMV and CALLAZA_FDPDMCV need a non-empty
        /// CALLAZA_p_ValueOfAccount and fall back to it for the preselection. The other four
        /// parents use only the edit field tied to the pressed flag.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // Stays empty unless a branch finds a value. In the CALLAZA_FDPDMO, CALLAZA_FDPDMT,
            // CALLAZA_FDPDMI and CALLAZA_FDPDMD branches, an empty value is still passed to
            // CALLAZA_m_SelectRowsEqualValue.
            string lsValue = "";

            try
            {
                // Passes false for all six toolbar icon switches while this form is loaded.
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // CALLAZA_ENAZ gets a text looked up by the add-on code, this form's name and the
                // key CALLAZA_m_LoadForm_01.
                CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");

                CALLAZA.Base.Form.CALLAZA_Matrix loMatrix = CALLAZA_p_Matrixes["CALLAZA_MCIS"];
                // Clearing first means that a parent matching no branch, or a branch whose guard
                // fails, leaves the matrix empty rather than showing rows from an earlier load.
                loMatrix.CALLAZA_m_Clear();

                if (CALLAZA_p_ParentFormFDPDMZ != null)
                {
                    // The parent must supply CALLAZA_p_ValueOfAccount to load anything here. If it
                    // is empty, this branch shows an empty list.
                    if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount != string.Empty)
                    {
                        // Freeze brackets the fill so the form is not redrawn during it. These
                        // inline steps match CALLAZA_m_GetUctovnaOsnova, except that the token is
                        // replaced first.
                        CALLAZA_p_SboForm.Freeze(true);
                        // Example: with CALLAZA_p_ValueOfAccount equal to 0'1, every
                        // callaza_parameter in query 1 becomes 0''1.
                        string lsSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount));
                        loMatrix.CALLAZA_m_SetMatrixFromDataSupply(lsSelect);
                        loMatrix.CALLAZA_m_SelectionModeAuto();
                        loMatrix.CALLAZA_m_Update();
                        CALLAZA_p_SboForm.Freeze(false);

                        // The flag chain mirrors CALLAZA_m_NastavUcet, so the preselected row
                        // comes from the same field the pick will be written to.
                        if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD)
                        {
                            if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL)
                        {
                            if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD)
                        {
                            if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL)
                        {
                            if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value; }
                        }

                        // Worked case: if CALLAZA_EMD is empty and CALLAZA_p_ValueOfAccount is
                        // 012, the row whose Col01 is 012 is preselected. If CALLAZA_EMD holds
                        // 0121, that row is preselected instead.
                        if (lsValue == string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount; }

                        loMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", lsValue);
                        // Reset after use. The next load through this parent shows an empty matrix
                        // unless CALLAZA_p_ValueOfAccount is set again.
                        CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount = string.Empty;
                    }
                }
                else
                if (CALLAZA_p_ParentFormFDPDMP != null)
                {
                    if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount != string.Empty)
                    {
                        string lsSelect;
                        string lsTypPohybu = callaza_i_clsFDPDMP.CALLAZA_p_TypPohybu;

                        // For these types, CALLAZA_p_ValueOfAccount only guards the branch and
                        // supplies the fallback preselection, because the queries get no token
                        // replacement. If neither movement flag is set, for example when a
                        // depreciation flag is, nothing is loaded and the cleared matrix stays
                        // empty.
                        if (lsTypPohybu == "T" || lsTypPohybu == "I" || lsTypPohybu == "D")
                        {
                            if (callaza_i_clsFDPDMP.CALLAZA_p_PressedPohybUctujMD)
                            {
                                CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, loMatrix);
                            }
                            else
                            if(CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
                            {
                                CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, loMatrix);
                            }
                        }
                        else
                        {
                            // Any other movement type, including an empty one, uses query 1 with
                            // the parent's account substituted, as the CALLAZA_FDPDMZ branch does.
                            lsSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount));
                            CALLAZA_m_GetUctovnaOsnova(lsSelect, loMatrix);
                        }

                        // Preselection uses the field tied to the first set flag among all four,
                        // in the same order that CALLAZA_m_NastavUcet writes them.
                        if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD)
                        {
                            if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
                        {
                            if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD)
                        {
                            if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL)
                        {
                            if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value; }
                        }

                        if (lsValue == string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount; }

                        loMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", lsValue);
                        // Cleared only after preselection has used it as the fallback value.
                        CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount = string.Empty;
                    }
                }
                else
                if (CALLAZA_p_ParentFormFDPDMV != null)
                {
                    if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount != string.Empty)
                    {
                        CALLAZA_p_SboForm.Freeze(true);
                        string lsSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount));
                        loMatrix.CALLAZA_m_SetMatrixFromDataSupply(lsSelect);
                        loMatrix.CALLAZA_m_SelectionModeAuto();
                        loMatrix.CALLAZA_m_Update();
                        CALLAZA_p_SboForm.Freeze(false);

                        // The disposal parent uses the same chain as CALLAZA_m_NastavUcet, so the
                        // preselected field is the one that will receive the pick.
                        if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD)
                        {
                            if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL)
                        {
                            if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD)
                        {
                            if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL)
                        {
                            if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value; }
                        }

                        if (lsValue == string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount; }

                        loMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", lsValue);
                        CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount = string.Empty;
                    }
                }
                else
                if (CALLAZA_p_ParentFormFDPDMCV != null)
                {
                    // CALLAZA_FDPDMCV follows the CALLAZA_FDPDMV branch step for step, with the
                    // same item IDs and flag order.
                    if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount != string.Empty)
                    {
                        CALLAZA_p_SboForm.Freeze(true);
                        string lsSelect = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_EscapeSqlValue(CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount));
                        loMatrix.CALLAZA_m_SetMatrixFromDataSupply(lsSelect);
                        loMatrix.CALLAZA_m_SelectionModeAuto();
                        loMatrix.CALLAZA_m_Update();
                        CALLAZA_p_SboForm.Freeze(false);

                        if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD)
                        {
                            if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL)
                        {
                            if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD)
                        {
                            if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value; }
                        }
                        else
                        if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL)
                        {
                            if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value != string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value; }
                        }

                        if (lsValue == string.Empty) { lsValue = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount; }

                        loMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", lsValue);
                        CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount = string.Empty;
                    }
                }
                else
                if (CALLAZA_p_ParentFormFDPDMO != null)
                {
                    // Acquisition does not use CALLAZA_p_ValueOfAccount. The list depends only on
                    // which button was pressed and, for credit, on the acquisition method.
                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD)
                    {
                        // Debit always uses query 2. The current CALLAZA_EMD value, if any, picks
                        // the row.
                        CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectUOObstaranieMD, loMatrix);
                        if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                        { lsValue = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value; }
                    }
                    else
                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL)
                    {
                        // Only B, C, D and E have a case. Any other value, including an empty one,
                        // loads no rows and leaves lsValue empty.
                        string lsSposobObstarania = CALLAZA_p_ParentFormFDPDMO.callaza_p_sSetSposobObstarania;

                        switch (lsSposobObstarania)
                        {
                            case "B":
                                {
                                    CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectUOObstaranieBDAL, loMatrix);
                                    // Each method reads the same CALLAZA_EDAL field, and only the
                                    // query differs.
                                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                    { lsValue = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }

                                    break;
                                }
                            case "C":
                                {
                                    CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectUOObstaranieCDAL, loMatrix);
                                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                    { lsValue = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }

                                    break;
                                }
                            case "D":
                                {
                                    CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectUOObstaranieDDAL, loMatrix);
                                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                    { lsValue = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }

                                    break;
                                }
                            case "E":
                                {
                                    CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectUOObstaranieEDAL, loMatrix);
                                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                    { lsValue = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }

                                    break;
                                }
                        }
                    }

                    // Runs on every CALLAZA_FDPDMO load, even when neither flag was set and the
                    // matrix is empty.
                    loMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", lsValue);
                }
                else
                if (CALLAZA_p_ParentFormFDPDMT != null)
                {
                    // CALLAZA_FDPDMT and CALLAZA_FDPDMI read the same MD and DAL query fields,
                    // debit 5 and credit 6, and preselect from CALLAZA_EMD or CALLAZA_EDAL. Unlike
                    // the branches that replace the token, they neither need nor clear
                    // CALLAZA_p_ValueOfAccount.
                    if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD)
                    {
                        CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, loMatrix);
                        if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                        { lsValue = CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value; }
                    }
                    else
                    if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL)
                    {
                        CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, loMatrix);
                        if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                        { lsValue = CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }
                    }

                    loMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", lsValue);
                }
                else
                if (CALLAZA_p_ParentFormFDPDMI != null)
                {
                    if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD)
                    {
                        CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, loMatrix);
                        if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                        { lsValue = CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value; }
                    }
                    else
                    if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL)
                    {
                        CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, loMatrix);
                        if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                        { lsValue = CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }
                    }

                    loMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", lsValue);
                }
                else
                if (CALLAZA_p_ParentFormFDPDMD != null)
                {
                    if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD)
                    {
                        // For price decrease, the MD field holds query 6 and the DAL field holds
                        // query 5, swapped in CALLAZA_m_SettingFormSelects.
                        CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, loMatrix);
                        if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                        { lsValue = CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value; }
                    }
                    else
                    if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL)
                    {
                        CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, loMatrix);
                        if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                        { lsValue = CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value; }
                    }

                    loMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", lsValue);
                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Shared fill for queries that need no replacement. It freezes the form, loads rows for
        /// the given query text, applies the update and unfreezes. The caller has already cleared
        /// the matrix and handles preselection afterwards. An empty query string is passed through
        /// as it is.
        /// </summary>
        private void CALLAZA_m_GetUctovnaOsnova(string callaza_a_sSelectUctovnaOsnova, CALLAZA.Base.Form.CALLAZA_Matrix callaza_a_clsMatrix)
        {
            CALLAZA_p_SboForm.Freeze(true);
            callaza_a_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_a_sSelectUctovnaOsnova);
            // Auto selection mode is set after the rows are loaded, before CALLAZA_m_Update.
            callaza_a_clsMatrix.CALLAZA_m_SelectionModeAuto();
            callaza_a_clsMatrix.CALLAZA_m_Update();
            CALLAZA_p_SboForm.Freeze(false);
        }
    }
}
