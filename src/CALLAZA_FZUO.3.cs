/*
 * Lets a user pick an account from matrix CALLAZA_MCIS and writes it back into whichever form
 * opened the dialog. In the constructor it works out which of nine parent form types it has,
 * keeping at most one typed reference. It then loads from the add-on's SQL source, by index, the
 * query texts that parent needs. On form load, CALLAZA_m_LoadForm clears the matrix, runs the
 * query chosen by the parent's pressed flag (and, for some parents, by movement type or
 * acquisition method), and pre-selects the row matching the account the parent already holds.
 * Confirming with item 1 in OK mode, or double-clicking the matrix, copies the first selected
 * row's Col01 into the parent field for that flag, clears the flag and refreshes the parent.
 * Closing without a choice clears the flag instead, so the parent's pressed flags are the state
 * shared across all of these steps.
 */
using System;
using System.Collections;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// A dialog that lists accounts in matrix CALLAZA_MCIS for the form that opened it. The chosen
    /// account goes back into the parent's debit (MD) or credit (DAL) field. Which field gets it
    /// depends on which Pressed flag the parent has set.
    /// </summary>
    public class CALLAZA_FZUO : CALLAZA_Form
    {
        // Deklaracie
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Typed references to the parent, one per supported form type.
        /// CALLAZA_m_SettingParentForms sets at most one of them, because a runtime type name can
        /// match only one case. That is why the chains of null checks in the write-back, load and
        /// close code behave as a switch on the parent's type. All of them stay null when the
        /// parent is null or its type name is not in that list.
        /// </summary>
        private CALLAZA_FDPDMZ callaza_i_clsFDPDMZ;
        private CALLAZA_FDPDMP callaza_i_clsFDPDMP;
        private CALLAZA_FDPDMV callaza_i_clsFDPDMV;
        private CALLAZA_FDPDMO callaza_i_clsFDPDMO;
        private CALLAZA_FDPDMT callaza_i_clsFDPDMT;
        private CALLAZA_FDPDMI callaza_i_clsFDPDMI;
        private CALLAZA_FDPDMD callaza_i_clsFDPDMD;
        private CALLAZA_FDVDM callaza_i_clsFDVDM;
        private CALLAZA_FDPDMCV callaza_i_clsFDPDMCV;

        /// <summary>
        /// Receives the two queries loaded for an FDVDM parent, from indexes 7 and 8, at slots 0
        /// and 1. The array is created with null elements, so for any other parent both slots stay
        /// null rather than becoming empty strings.
        /// </summary>
        private string[] callaza_i_sSelect;

        /// <summary>
        /// Query 1 text, shared by the FDPDMZ, FDPDMV and FDPDMCV branches and by the default
        /// FDPDMP branch of CALLAZA_m_LoadForm. It is never run as stored, only as a copy in which
        /// the parent's account value has replaced the placeholder.
        /// </summary>
        private string callaza_i_sDM_SelectUctovnaOsnova;
        /// <summary>
        /// Debit-side query for an FDPDMO parent, loaded from index 2. It is used for every
        /// acquisition method, while the credit side comes from one of the four fields that follow.
        /// </summary>
        private string callaza_i_sDM_SelectUOObstaranieMD;
        /// <summary>
        /// Credit-side queries for an FDPDMO parent, one per acquisition method: B comes from index
        /// 9, C from index 4, D from index 10 and E from index 11. CALLAZA_m_LoadForm runs only the
        /// one that matches the parent's method at load time.
        /// </summary>
        private string callaza_i_sDM_SelectUOObstaranieBDAL;
        private string callaza_i_sDM_SelectUOObstaranieCDAL;
        private string callaza_i_sDM_SelectUOObstaranieDDAL;
        private string callaza_i_sDM_SelectUOObstaranieEDAL;
        private string callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD;
        private string callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL;

        /// <summary>
        /// The same add-on object is passed on twice. The base constructor receives it cast to the
        /// base add-on type, and callaza_i_clsAddOn keeps it as the derived type that
        /// CALLAZA_p_Bussiness reads.
        /// </summary>
        public CALLAZA_FZUO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base((CALLAZA.Base.AddOn.CALLAZA_AddOn) callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must exist before CALLAZA_m_SettingFormSelects runs, because that method writes to
            // both slots.
            callaza_i_sSelect = new string[2];

            // Each query field starts as an empty string. A field that the parent's case does not
            // load is therefore "" rather than null, and String.Replace on it returns "" instead
            // of throwing.
            callaza_i_sDM_SelectUctovnaOsnova = "";
            callaza_i_sDM_SelectUOObstaranieMD = "";
            callaza_i_sDM_SelectUOObstaranieBDAL = "";
            callaza_i_sDM_SelectUOObstaranieCDAL = "";
            callaza_i_sDM_SelectUOObstaranieDDAL = "";
            callaza_i_sDM_SelectUOObstaranieEDAL = "";
            callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = "";
            callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = "";

            // Must be assigned before CALLAZA_m_SettingFormSelects runs. Each
            // CALLAZA_m_GetSelectFromXml call there goes through CALLAZA_p_Bussiness, which
            // reaches the add-on through this field; a null field would make that chain fail.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // The order matters. The typed parent fields are read inside
            // CALLAZA_m_SettingFormSelects, for example callaza_i_clsFDPDMP to pick queries by
            // movement type, so they must be set first.
            CALLAZA_m_SettingParentForms();
            // Both setup methods run only here, so the typed parent and the loaded query texts
            // stay fixed for the life of the dialog. Parent state that can change later, such as
            // the movement type, is read again only in CALLAZA_m_LoadForm.
            CALLAZA_m_SettingFormSelects();
        }

        #region Setting form selects

        /// <summary>
        /// Casts the parent to its concrete type by comparing the full name of its runtime type
        /// against fixed strings. The match is exact, so an object whose class derives from one of
        /// these forms has a different full name, falls through the switch, and leaves every typed
        /// field null.
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            if (CALLAZA_p_ParentObject != null)
            {
                string callaza_l_sParentFormFullName = CALLAZA_p_ParentObject.GetType().FullName;

                // There is no default case. An unlisted parent type leaves the dialog without a
                // typed parent. Load then only clears the matrix, and write-back and close find
                // nothing to act on.
                switch (callaza_l_sParentFormFullName)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":

                        callaza_i_clsFDPDMZ = (CALLAZA_FDPDMZ)CALLAZA_p_ParentObject;

                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMP":

                        callaza_i_clsFDPDMP = (CALLAZA_FDPDMP)CALLAZA_p_ParentObject;

                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":

                        callaza_i_clsFDPDMV = (CALLAZA_FDPDMV)CALLAZA_p_ParentObject;

                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":

                        callaza_i_clsFDPDMO = (CALLAZA_FDPDMO)CALLAZA_p_ParentObject;

                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":

                        callaza_i_clsFDPDMT = (CALLAZA_FDPDMT)CALLAZA_p_ParentObject;

                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":

                        callaza_i_clsFDPDMI = (CALLAZA_FDPDMI)CALLAZA_p_ParentObject;

                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":

                        callaza_i_clsFDPDMD = (CALLAZA_FDPDMD)CALLAZA_p_ParentObject;

                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDVDM":

                        callaza_i_clsFDVDM = (CALLAZA_FDVDM)CALLAZA_p_ParentObject;

                        break;

                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":

                        callaza_i_clsFDPDMCV = (CALLAZA_FDPDMCV)CALLAZA_p_ParentObject;

                        break;
                }
            }
        }

        /// <summary>
        /// Loads the SQL text for the parent's operation from CALLAZA_p_SqlSourceFileName by query
        /// index. Fields that are not loaded stay as empty strings.
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            // Same null guard as CALLAZA_m_SettingParentForms. With no parent, every named query
            // field keeps its empty-string value and both slots of callaza_i_sSelect stay null.
            if (CALLAZA_p_ParentObject != null)
            {
                // Switches on the same full type names as CALLAZA_m_SettingParentForms, but groups
                // several parents under one case label where they need the same queries.
                string callaza_l_sParentFormFullName = CALLAZA_p_ParentObject.GetType().FullName;

                switch (callaza_l_sParentFormFullName)
                {
                    // These four parents all receive query 1. Only FDPDMP also loads indexes 5 and
                    // 6, and which of them goes into the debit field and which into the credit
                    // field depends on its movement type.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMV":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMP":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMCV":

                        // Query 1 is a template containing the token "callaza_parameter".
                        // CALLAZA_m_LoadForm fills in that token before running the query.
                        callaza_i_sDM_SelectUctovnaOsnova = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 1);

                        // The FDPDMP case only has a typed parent once
                        // CALLAZA_m_SettingParentForms has run. With the other three parents in
                        // this group, this check is false.
                        if (callaza_i_clsFDPDMP != null)
                        {
                            switch (callaza_i_clsFDPDMP.CALLAZA_p_TypPohybu)
                            {
                                case "T":

                                    callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);

                                    callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);

                                    break;

                                case "I":

                                    callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);

                                    callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);

                                    break;

                                // D reverses the pairing. For example, with movement type D the
                                // debit field receives index 6 and the credit field index 5, the
                                // same swap applied to an FDPDMD parent further down.
                                case "D":

                                    callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);

                                    callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);

                                    break;
                            }
                        }

                        break;

                    // Each acquisition method (B, C, D, E) has its own credit-side query.
                    // CALLAZA_m_LoadForm picks one by callaza_p_sSetSposobObstarania. Any other
                    // method leaves the matrix empty.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMO":

                        // All five FDPDMO queries are loaded whatever flag or method the parent
                        // shows at this point. The choice among them is made only when
                        // CALLAZA_m_LoadForm runs.
                        callaza_i_sDM_SelectUOObstaranieMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 2);

                        callaza_i_sDM_SelectUOObstaranieBDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 9);

                        callaza_i_sDM_SelectUOObstaranieCDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 4);

                        callaza_i_sDM_SelectUOObstaranieDDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 10);

                        callaza_i_sDM_SelectUOObstaranieEDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 11);

                        break;

                    // FDPDMT and FDPDMI take index 5 as debit and index 6 as credit, the same
                    // mapping as an FDPDMP parent with movement type T or I.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMT":
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMI":

                        callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);

                        callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);

                        break;

                    // FDPDMD uses the FDPDMT/FDPDMI mapping with the indexes swapped: debit gets 6
                    // and credit gets 5. Its branch in CALLAZA_m_LoadForm can then read the two
                    // fields in the same way as theirs.
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMD":

                        callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 6);

                        callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 5);

                        break;

                    // These two queries are stored in callaza_i_sSelect, not in the named fields.
                    // CALLAZA_m_LoadForm has no branch for an FDVDM parent, so with that parent
                    // the matrix is only cleared there.
                    case "CALLAZA.MAJETOK.CALLAZA_FDVDM":
                        
                        callaza_i_sSelect[0] = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 7);

                        callaza_i_sSelect[1] = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_SqlSourceFileName, 8);
                        
                        break;
                }
            }
        }

        #endregion

        #region Design propetries

        /// <summary>
        /// Returns the add-on as the derived type stored by the constructor. It is null until the
        /// constructor body has assigned it.
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Not cached: each read goes back through CALLAZA_p_AddOn to the add-on's business object.
        /// That is why the constructor must set callaza_i_clsAddOn before any query is loaded.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// Typed parent accessors. Each returns null unless the parent's runtime type name matched
        /// that type. The write-back, load and close methods test these.
        /// CALLAZA_m_SettingFormSelects and the FDPDMP branch of CALLAZA_m_LoadForm read
        /// callaza_i_clsFDPDMP directly, and it holds the same reference.
        /// </summary>
        public CALLAZA_FDPDMO CALLAZA_p_ParentFormFDPDMO
        {
            get { return callaza_i_clsFDPDMO; }
        }

        public CALLAZA_FDPDMZ CALLAZA_p_ParentFormFDPDMZ
        {
            get { return callaza_i_clsFDPDMZ; }
        }

        public CALLAZA_FDPDMP CALLAZA_p_ParentFormFDPDMP
        {
            get { return callaza_i_clsFDPDMP; }
        }

        public CALLAZA_FDPDMV CALLAZA_p_ParentFormFDPDMV
        {
            get { return callaza_i_clsFDPDMV; }
        }

        public CALLAZA_FDPDMT CALLAZA_p_ParentFormFDPDMT
        {
            get { return callaza_i_clsFDPDMT; }
        }

        public CALLAZA_FDPDMI CALLAZA_p_ParentFormFDPDMI
        {
            get { return callaza_i_clsFDPDMI; }
        }

        public CALLAZA_FDPDMD CALLAZA_p_ParentFormFDPDMD
        {
            get { return callaza_i_clsFDPDMD; }
        }

        public CALLAZA_FDPDMCV CALLAZA_p_ParentFormFDPDMCV
        {
            get { return callaza_i_clsFDPDMCV; }
        }

        #endregion

        #region -------------------------------------------------START FORM--------------------------------------------

        /// <summary>
        /// CALLAZA_m_LoadForm runs before the base load handler. If it throws, the exception leaves
        /// this method and the base call is skipped.
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // In SAP Business One, item "1" is the form's standard OK button. Only when the form
            // is in OK mode does pressing it count as a choice; in any other mode no write-back
            // happens. The write-back runs before the event is passed on, while the matrix
            // selection can still be read.
            if (pVal.ItemUID == "1" && pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
            {
                CALLAZA_m_NastavUcet();
            }
        
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Any double-click inside CALLAZA_MCIS counts as a choice. The value written back is
            // the Col01 of the first row in the current selection, read by CALLAZA_m_GetUcet01.
            if (pVal.ItemUID == "CALLAZA_MCIS")
            {
                CALLAZA_m_NastavUcet();

                // Closing raises the form-close event. By then CALLAZA_m_NastavUcet has already
                // cleared the Pressed flag, so the close handler finds nothing left to reset.
                CALLAZA_p_SboForm.Close();
            }

            // BubbleEvent is assigned only by this base call, which comes after Close has been
            // requested.
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Clears at most one pressed flag on the parent: the first one found true, checked in the
        /// fixed order for that parent type. Without this, a dialog dismissed without a choice
        /// would leave the flag set. The next CALLAZA_m_LoadForm or CALLAZA_m_NastavUcet for that
        /// parent would then still branch on it and write into the wrong field.
        /// </summary>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_p_ParentFormFDPDMZ != null)
            {
                // Example: if PressedZaradenieUctujMD and PressedZaradenieUctujDAL were both true,
                // only the MD flag is cleared here and the DAL flag stays true. The same
                // debit-before-credit order is used in every branch below.
                if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD = false;
                }
                else
                {
                    if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL)
                    {
                        CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL = false;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD)
                        {
                            CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD = false;
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL)
                            {
                                CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // This chain checks both Pohyb flags and the two Odpisy flags.
                if (CALLAZA_p_ParentFormFDPDMP != null)
                {
                    if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD)
                    {
                        CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD = false;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
                        {
                            CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL = false;
                        }
                        else if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD)
                        {
                            CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD = false;
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL)
                            {
                                CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL = false;
                            }
                        }
                    }
                }
                else
                {
                    // FDPDMV has four flags, like FDPDMZ and FDPDMP, with Vyradenie flags as the
                    // first pair and Odpisy flags as the second.
                    if (CALLAZA_p_ParentFormFDPDMV != null)
                    {
                        if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD)
                        {
                            CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD = false;
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL)
                            {
                                CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL = false;
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD)
                                {
                                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD = false;
                                }
                                else
                                {
                                    if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL)
                                    {
                                        CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL = false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // FDPDMO, FDPDMT, FDPDMI and FDPDMD each have just one MD/DAL flag pair,
                        // so their chains end after two checks.
                        if (CALLAZA_p_ParentFormFDPDMO != null)
                        {
                            if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD)
                            {
                                CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD = false;
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL)
                                {
                                    CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL = false;
                                }
                            }
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPDMT != null)
                            {
                                if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD)
                                {
                                    CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD = false;
                                }
                                else
                                {
                                    if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL)
                                    {
                                        CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL = false;
                                    }
                                }
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPDMI != null)
                                {
                                    if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD)
                                    {
                                        CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD = false;
                                    }
                                    else
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL)
                                        {
                                            CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL = false;
                                        }
                                    }
                                }
                                else
                                {
                                    if (CALLAZA_p_ParentFormFDPDMD != null)
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD)
                                        {
                                            CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD = false;
                                        }
                                        else
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL)
                                            {
                                                CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // FDPDMCV uses the same four flag names as FDPDMV, checked
                                        // in the same order.
                                        if (CALLAZA_p_ParentFormFDPDMCV != null)
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD)
                                            {
                                                CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD = false;
                                            }
                                            else
                                            {
                                                if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL)
                                                {
                                                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL = false;
                                                }
                                                else
                                                {
                                                    if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD)
                                                    {
                                                        CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD = false;
                                                    }
                                                    else
                                                    {
                                                        if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL)
                                                        {
                                                            CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Reached for every parent type, and also when there is no typed parent, after at most
            // one flag has been reset.
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

     
        #endregion

        #region -----------------------------------PRIVATE----------------------------------------------------------

        /// <summary>
        /// Writes the chosen account into the parent field that matches the first set pressed flag,
        /// clears that flag, and refreshes the parent form. Example: with an FDPDMV parent whose
        /// PressedOdpisyUctujDAL is true and a selected row whose Col01 is 311, both Vyradenie
        /// checks and the Odpisy MD check fail. Then 311 goes into CALLAZA_EPDL, the flag becomes
        /// false, and the parent is refreshed.
        /// </summary>
        private void CALLAZA_m_NastavUcet()
        {
            // CALLAZA_m_GetUcet01 returns "" when no row is selected. That empty value still
            // overwrites the target field.
            string callaza_l_sUcet = CALLAZA_m_GetUcet01();

            // The null checks follow the same order as CALLAZA_m_FORM_CLOSE_BeforeActionFALSE.
            // Only one typed parent is ever non-null, so the order picks just the branch to run.
            if (CALLAZA_p_ParentFormFDPDMZ != null)
            {
                // For FDPDMZ the four flags map, in priority order, to CALLAZA_EMD, CALLAZA_EDAL,
                // CALLAZA_EMDO and CALLAZA_EDO. Only the first true flag is written and cleared;
                // any later true flag stays set.
                if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD)
                {
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_l_sUcet;
                    CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD = false;
                }
                else
                {
                    if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL)
                    {
                        CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_l_sUcet;
                        CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL = false;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD)
                        {
                            CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value = callaza_l_sUcet;
                            CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD = false;
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL)
                            {
                                CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = callaza_l_sUcet;
                                CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL = false;
                            }
                        }
                    }
                }

                // The parent is refreshed even when no flag was set and nothing was written, so
                // each call refreshes whichever parent exists exactly once.
                CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_SboForm.Refresh();
            }
            else
            {
                // FDPDMP writes to the same four fields as FDPDMZ, with Pohyb flags in place of
                // the Zaradenie flags as the first pair.
                if (CALLAZA_p_ParentFormFDPDMP != null)
                {
                    if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD)
                    {
                        CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_l_sUcet;
                        CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD = false;
                    }
                    else
                    {
                        if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
                        {
                            CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_l_sUcet;
                            CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL = false;
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD)
                            {
                                CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value = callaza_l_sUcet;
                                CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD = false;
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL)
                                {
                                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = callaza_l_sUcet;
                                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL = false;
                                }
                            }
                        }
                    }

                    CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_SboForm.Refresh();
                }
                else
                {
                    // For FDPDMV the first pair, the Vyradenie flags, goes to CALLAZA_EMD and
                    // CALLAZA_EDAL.
                    if (CALLAZA_p_ParentFormFDPDMV != null)
                    {
                        if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD)
                        {
                            CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_l_sUcet;
                            CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD = false;
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL)
                            {
                                CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_l_sUcet;
                                CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL = false;
                            }
                            else
                            {
                                // Write-off accounts for FDPDMV and FDPDMCV go to CALLAZA_EPMD and
                                // CALLAZA_EPDL. For FDPDMZ and FDPDMP they go to CALLAZA_EMDO and
                                // CALLAZA_EDO.
                                if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD)
                                {
                                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value = callaza_l_sUcet;
                                    CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD = false;
                                }
                                else
                                {
                                    if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL)
                                    {
                                        CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value = callaza_l_sUcet;
                                        CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL = false;
                                    }
                                }
                            }
                        }

                        CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_SboForm.Refresh();
                    }
                    else
                    {
                        // The next four parent types have two targets each: the MD flag writes
                        // CALLAZA_EMD and the DAL flag writes CALLAZA_EDAL.
                        if (CALLAZA_p_ParentFormFDPDMO != null)
                        {
                            if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD)
                            {
                                CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_l_sUcet;
                                CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD = false;
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL)
                                {
                                    CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_l_sUcet;
                                    CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL = false;
                                }
                            }

                            CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_SboForm.Refresh();
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPDMT != null)
                            {
                                if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD)
                                {
                                    CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_l_sUcet;
                                    CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD = false;
                                }
                                else
                                {
                                    if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL)
                                    {
                                        CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_l_sUcet;
                                        CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL = false;
                                    }
                                }

                                CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_SboForm.Refresh();
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPDMI != null)
                                {
                                    if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD)
                                    {
                                        CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_l_sUcet;
                                        CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD = false;
                                    }
                                    else
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL)
                                        {
                                            CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_l_sUcet;
                                            CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL = false;
                                        }
                                    }

                                    CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_SboForm.Refresh();
                                }
                                else
                                {
                                    if (CALLAZA_p_ParentFormFDPDMD != null)
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD)
                                        {
                                            CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_l_sUcet;
                                            CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD = false;
                                        }
                                        else
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL)
                                            {
                                                CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_l_sUcet;
                                                CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL = false;
                                            }
                                        }

                                        CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_SboForm.Refresh();
                                    }
                                    else
                                    {
                                        // Mirrors the FDPDMV branch flag for flag, including the
                                        // field each flag writes to.
                                        if (CALLAZA_p_ParentFormFDPDMCV != null)
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD)
                                            {
                                                CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = callaza_l_sUcet;
                                                CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD = false;
                                            }
                                            else
                                            {
                                                if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL)
                                                {
                                                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value =
                                                        callaza_l_sUcet;
                                                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL = false;
                                                }
                                                else
                                                {
                                                    if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD)
                                                    {
                                                        CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value =
                                                            callaza_l_sUcet;
                                                        CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD = false;
                                                    }
                                                    else
                                                    {
                                                        if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL)
                                                        {
                                                            CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value = callaza_l_sUcet;
                                                            CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL = false;
                                                        }
                                                    }
                                                }
                                            }

                                            CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_SboForm.Refresh();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads column Col1. CALLAZA_m_GetUcet01 reads Col01, and that is the value used for both
        /// write-back and pre-selection.
        /// </summary>
        private string CALLAZA_m_GetUcet()
        {
            string callaza_l_sSelectedRowCol1Value = "";

            // Same first-selected-row rule as CALLAZA_m_GetUcet01, but reading column Col1.
            ArrayList callaza_l_arrSelectedRows = CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_GetSelectedRows();
            if (callaza_l_arrSelectedRows.Count > 0)
            {
                int callaza_l_iSelectedRowNumber = (int)callaza_l_arrSelectedRows[0];

                callaza_l_sSelectedRowCol1Value = CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_GetCellValue("Col1", callaza_l_iSelectedRowNumber);
            }

            return callaza_l_sSelectedRowCol1Value;
        }

        /// <summary>
        /// Returns the Col01 cell of the first selected row of CALLAZA_MCIS, or "" when nothing is
        /// selected.
        /// </summary>
        private string CALLAZA_m_GetUcet01()
        {
            string callaza_l_sSelectedRowCol01Value = "";

            // The selection is read at call time. The result therefore reflects what the user has
            // selected when confirming, not the pre-selection made by CALLAZA_m_LoadForm.
            ArrayList callaza_l_arrSelectedRows = CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_GetSelectedRows();
            if (callaza_l_arrSelectedRows.Count > 0)
            {
                // Only index 0 is used. If several rows are selected, for example after
                // CALLAZA_m_SelectRowsEqualValue matched more than one, the first in the list
                // wins. The cast unboxes the element, so the list has to hold boxed int values.
                int callaza_l_iSelectedRowNumber = (int)callaza_l_arrSelectedRows[0];

                callaza_l_sSelectedRowCol01Value = CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_GetCellValue("Col01", callaza_l_iSelectedRowNumber);
            }

            return callaza_l_sSelectedRowCol01Value;
        }
        
        /// <summary>
        /// Builds the dialog's contents. It clears the matrix, runs one query chosen by the parent
        /// type and its pressed flag, then pre-selects the row whose Col01 equals the account
        /// already in the matching parent field. FDPDMZ, FDPDMP, FDPDMV and FDPDMCV load only when
        /// the parent's CALLAZA_p_ValueOfAccount is non-empty and fall back to that value for
        /// pre-selection. The other parents load whenever a flag is set and have no such fallback.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            // Account to pre-select. It stays "" unless a branch below finds a non-empty value.
            string callaza_l_sUcet = "";

            try
            {
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                // CALLAZA_ENAZ gets a text looked up by add-on code, form name and the key
                // "CALLAZA_m_LoadForm_01", so its content comes from the language resources for
                // this form.
                CALLAZA_p_Items["CALLAZA_ENAZ"].CALLAZA_p_Value = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                  CALLAZA_p_FormName,
                                                                                  "CALLAZA_m_LoadForm_01");

                CALLAZA_Matrix callaza_l_clsMatrix = CALLAZA_p_Matrixes["CALLAZA_MCIS"];
                // Cleared first, so a branch that loads nothing leaves an empty matrix instead of
                // rows from before. That covers an empty CALLAZA_p_ValueOfAccount, no set flag, or
                // an FDVDM parent.
                callaza_l_clsMatrix.CALLAZA_m_Clear();

                if (CALLAZA_p_ParentFormFDPDMZ != null)
                {
                    // An empty CALLAZA_p_ValueOfAccount skips the whole branch: no query, no
                    // pre-selection, and the value is not reset on the parent.
                    if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount != string.Empty)
                    {
                        // Freeze(true) suspends redrawing while the matrix is refilled. It is
                        // released before the pre-selection below, so the selection is made on a
                        // form that redraws normally.
                        CALLAZA_p_SboForm.Freeze(true);

                        // The account value is spliced into the query text by replacing the token
                        // "callaza_parameter". It goes through CALLAZA_m_EscapeSqlLiteral first,
                        // so a quote in the value cannot end the literal early.
                        string callaza_l_sSelectUctovnaOsnova = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_EscapeSqlLiteral(CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount));

                        callaza_l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelectUctovnaOsnova);
                        callaza_l_clsMatrix.CALLAZA_m_SelectionModeAuto();
                        callaza_l_clsMatrix.CALLAZA_m_Update();

                        CALLAZA_p_SboForm.Freeze(false);

                        // Finds the parent field for the set flag, in the same order and with the
                        // same field names as CALLAZA_m_NastavUcet. The row pre-selected is
                        // therefore the account the write-back would overwrite.
                        if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujMD)
                        {
                            if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                            {
                                callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                            }
                        }
                        else
                        {
                            if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedZaradenieUctujDAL)
                            {
                                if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                {
                                    callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                }
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujMD)
                                {
                                    if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value != string.Empty)
                                    {
                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value;
                                    }
                                }
                                else
                                {
                                    if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedOdpisyUctujDAL)
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value != string.Empty)
                                        {
                                            callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value;
                                        }
                                    }
                                }
                            }
                        }

                        // Falls back to the parent's CALLAZA_p_ValueOfAccount when the target
                        // field is empty or no flag was set. Example: CALLAZA_EMD is empty and
                        // CALLAZA_p_ValueOfAccount is 311, so the row with Col01 311 is
                        // pre-selected.
                        if (callaza_l_sUcet == string.Empty)
                        {
                            callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount;
                        }

                        callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", callaza_l_sUcet);

                        // Reset after use, so the next time this dialog opens from the same
                        // parent, this branch is skipped until the parent supplies a value again.
                        CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueOfAccount = string.Empty;
                    }
                }
                else
                {
                    if (CALLAZA_p_ParentFormFDPDMP != null)
                    {
                        if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount != string.Empty)
                        {
                            string callaza_l_sSelectUctovnaOsnova = "";

                            // This switch reads callaza_i_clsFDPDMP directly. That field is the
                            // same object as CALLAZA_p_ParentFormFDPDMP, set in
                            // CALLAZA_m_SettingParentForms.
                            switch (callaza_i_clsFDPDMP.CALLAZA_p_TypPohybu)
                            {
                                case "T":
                                case "I":
                                case "D":

                                    if (callaza_i_clsFDPDMP.CALLAZA_p_PressedPohybUctujMD)
                                    {
                                        CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, callaza_l_clsMatrix);
                                    }
                                    else
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
                                        {
                                            CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, callaza_l_clsMatrix);
                                        }
                                    }

                                    break;

                                // Any other movement type uses query 1 with the parent's account
                                // value spliced in, as the FDPDMZ branch does. Here
                                // CALLAZA_m_GetUctovnaOsnova does the freeze, load and update.
                                default:

                                    callaza_l_sSelectUctovnaOsnova = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_EscapeSqlLiteral(CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount));

                                    CALLAZA_m_GetUctovnaOsnova(callaza_l_sSelectUctovnaOsnova, callaza_l_clsMatrix);

                                    break;
                            }

                            // Same flag-to-field lookup as the FDPDMZ branch: CALLAZA_EMD,
                            // CALLAZA_EDAL, CALLAZA_EMDO, then CALLAZA_EDO.
                            if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujMD)
                            {
                                if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                                {
                                    callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                                }
                            }
                            else
                            {
                                if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedPohybUctujDAL)
                                {
                                    if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                    {
                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                    }
                                }
                                else
                                {
                                    if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujMD)
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value != string.Empty)
                                        {
                                            callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Value;
                                        }
                                    }
                                    else
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_PressedOdpisyUctujDAL)
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value != string.Empty)
                                            {
                                                callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value;
                                            }
                                        }
                                    }
                                }
                            }

                            if (callaza_l_sUcet == string.Empty)
                            {
                                callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount;
                            }

                            callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", callaza_l_sUcet);

                            CALLAZA_p_ParentFormFDPDMP.CALLAZA_p_ValueOfAccount = string.Empty;
                        }
                    }
                    else
                    {
                        // Follows the FDPDMZ branch step for step. Only the two Odpisy target
                        // fields differ, here CALLAZA_EPMD and CALLAZA_EPDL.
                        if (CALLAZA_p_ParentFormFDPDMV != null)
                        {
                            if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount != string.Empty)
                            {
                                CALLAZA_p_SboForm.Freeze(true);

                                string callaza_l_sSelectUctovnaOsnova = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_EscapeSqlLiteral(CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount));

                                callaza_l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelectUctovnaOsnova);
                                callaza_l_clsMatrix.CALLAZA_m_SelectionModeAuto();
                                callaza_l_clsMatrix.CALLAZA_m_Update();

                                CALLAZA_p_SboForm.Freeze(false);

                                if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujMD)
                                {
                                    if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                                    {
                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                                    }
                                }
                                else
                                {
                                    if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedVyradenieUctujDAL)
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                        {
                                            callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                        }
                                    }
                                    else
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujMD)
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value != string.Empty)
                                            {
                                                callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value;
                                            }
                                        }
                                        else
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_PressedOdpisyUctujDAL)
                                            {
                                                if (CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value != string.Empty)
                                                {
                                                    callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (callaza_l_sUcet == string.Empty)
                                {
                                    callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount;
                                }

                                callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", callaza_l_sUcet);

                                CALLAZA_p_ParentFormFDPDMV.CALLAZA_p_ValueOfAccount = string.Empty;
                            }
                        }
                        else
                        {
                            // Identical to the FDPDMV branch, including the field each flag reads
                            // for pre-selection.
                            if (CALLAZA_p_ParentFormFDPDMCV != null)
                            {
                                if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount != string.Empty)
                                {
                                    CALLAZA_p_SboForm.Freeze(true);

                                    string callaza_l_sSelectUctovnaOsnova = callaza_i_sDM_SelectUctovnaOsnova.Replace("callaza_parameter", CALLAZA_m_EscapeSqlLiteral(CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount));

                                    callaza_l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sSelectUctovnaOsnova);
                                    callaza_l_clsMatrix.CALLAZA_m_SelectionModeAuto();
                                    callaza_l_clsMatrix.CALLAZA_m_Update();

                                    CALLAZA_p_SboForm.Freeze(false);

                                    if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujMD)
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                                        {
                                            callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                                        }
                                    }
                                    else
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedVyradenieUctujDAL)
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                            {
                                                callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                            }
                                        }
                                        else
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujMD)
                                            {
                                                if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value != string.Empty)
                                                {
                                                    callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPMD"].CALLAZA_p_Value;
                                                }
                                            }
                                            else
                                            {
                                                if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_PressedOdpisyUctujDAL)
                                                {
                                                    if (CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value != string.Empty)
                                                    {
                                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_Items["CALLAZA_EPDL"].CALLAZA_p_Value;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (callaza_l_sUcet == string.Empty)
                                    {
                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount;
                                    }

                                    callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", callaza_l_sUcet);

                                    CALLAZA_p_ParentFormFDPDMCV.CALLAZA_p_ValueOfAccount = string.Empty;
                                }
                            }
                            else
                            {
                                // From here on, parents do not need CALLAZA_p_ValueOfAccount. The
                                // query is chosen from the pressed flag alone, and pre-selection
                                // uses only the target field's value, with no fallback.
                                if (CALLAZA_p_ParentFormFDPDMO != null)
                                {
                                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujMD)
                                    {
                                        // The same debit query runs for every acquisition method;
                                        // only the credit side varies.
                                        CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectUOObstaranieMD, callaza_l_clsMatrix);

                                        if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                                        {
                                            callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                                        }
                                    }
                                    else
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_PressedObstaranieUctujDAL)
                                        {
                                            // The method is read from
                                            // callaza_p_sSetSposobObstarania at load time and
                                            // picks one of the four credit queries loaded at
                                            // construction. Example: method C runs the index-4
                                            // query and, if CALLAZA_EDAL holds a value,
                                            // pre-selects that value.
                                            switch (CALLAZA_p_ParentFormFDPDMO.callaza_p_sSetSposobObstarania)
                                            {
                                                case "B":

                                                    CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectUOObstaranieBDAL, callaza_l_clsMatrix);

                                                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                                    {
                                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                                    }

                                                    break;

                                                case "C":

                                                    CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectUOObstaranieCDAL, callaza_l_clsMatrix);

                                                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                                    {
                                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                                    }

                                                    break;

                                                case "D":

                                                    CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectUOObstaranieDDAL, callaza_l_clsMatrix);

                                                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                                    {
                                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                                    }

                                                    break;

                                                case "E":

                                                    CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectUOObstaranieEDAL, callaza_l_clsMatrix);

                                                    if (CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                                    {
                                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMO.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                                    }

                                                    break;
                                            }
                                        }
                                    }

                                    // If callaza_l_sUcet is still empty, this is asked to match an
                                    // empty Col01, so no account from the parent is pre-selected.
                                    callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", callaza_l_sUcet);
                                }
                                else
                                {
                                    // FDPDMT, FDPDMI and FDPDMD all follow one pattern: run the MD
                                    // or DAL query for the set flag, take the target field's value
                                    // if it is non-empty, then pre-select.
                                    if (CALLAZA_p_ParentFormFDPDMT != null)
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujMD)
                                        {
                                            CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, callaza_l_clsMatrix);

                                            if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                                            {
                                                callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                                            }
                                        }
                                        else
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_PressedTechZhodnotenieUctujDAL)
                                            {
                                                CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, callaza_l_clsMatrix);

                                                if (CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                                {
                                                    callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMT.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                                }
                                            }
                                        }

                                        // Called even when neither flag was set. callaza_l_sUcet
                                        // is then "" and the matrix is still empty from the clear
                                        // above.
                                        callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", callaza_l_sUcet);
                                    }
                                    else
                                    {
                                        if (CALLAZA_p_ParentFormFDPDMI != null)
                                        {
                                            if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujMD)
                                            {
                                                CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, callaza_l_clsMatrix);

                                                if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                                                {
                                                    callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                                                }
                                            }
                                            else
                                            {
                                                if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_PressedZvysenieCenyUctujDAL)
                                                {
                                                    CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, callaza_l_clsMatrix);

                                                    if (CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                                    {
                                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMI.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                                    }
                                                }
                                            }

                                            callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", callaza_l_sUcet);
                                        }
                                        else
                                        {
                                            // For FDPDMD the MD field already holds index 6 and
                                            // the DAL field index 5. The swap was done at
                                            // construction, so this branch reads the same as the
                                            // FDPDMT one.
                                            if (CALLAZA_p_ParentFormFDPDMD != null)
                                            {
                                                if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujMD)
                                                {
                                                    CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaMD, callaza_l_clsMatrix);

                                                    if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value != string.Empty)
                                                    {
                                                        callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value;
                                                    }
                                                }
                                                else
                                                {
                                                    if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_PressedZnizenieCenyUctujDAL)
                                                    {
                                                        CALLAZA_m_GetUctovnaOsnova(callaza_i_sDM_SelectZauctovanieTechZhodnoteniaDAL, callaza_l_clsMatrix);

                                                        if (CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value != string.Empty)
                                                        {
                                                            callaza_l_sUcet = CALLAZA_p_ParentFormFDPDMD.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value;
                                                        }
                                                    }
                                                }

                                                callaza_l_clsMatrix.CALLAZA_m_SelectRowsEqualValue("Col01", callaza_l_sUcet);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Passes the exception on to CALLAZA_m_FormLoadEvent, which then skips its base
                // call.
                throw (exc);
            }
        }

        /// <summary>
        /// Runs one query into the given matrix with redrawing suspended. It sets the data supply
        /// first, then the selection mode, then updates, and only then unfreezes the form. The
        /// FDPDMP, FDPDMO, FDPDMT, FDPDMI and FDPDMD branches use it, while the FDPDMZ, FDPDMV and
        /// FDPDMCV branches repeat these steps inline.
        /// </summary>
        private void CALLAZA_m_GetUctovnaOsnova(string callaza_a_sSelectUctovnaOsnova, CALLAZA_Matrix callaza_a_clsMatrix)
        {
            CALLAZA_p_SboForm.Freeze(true);

            callaza_a_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_a_sSelectUctovnaOsnova);
            callaza_a_clsMatrix.CALLAZA_m_SelectionModeAuto();
            callaza_a_clsMatrix.CALLAZA_m_Update();

            CALLAZA_p_SboForm.Freeze(false);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL string literal when
        /// it replaces "callaza_parameter". For example, O'Brien becomes O''Brien. A null input
        /// returns null, and String.Replace then leaves the placeholder text as it was.
        /// </summary>
        private static string CALLAZA_m_EscapeSqlLiteral(string callaza_a_sValue)
        {
            // Only the single quote is changed; every other character passes through as it is.
            // Example: 12'3 becomes 12''3, which stays one value inside the quoted literal.
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }
        #endregion
    }
}
