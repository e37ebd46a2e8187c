using System;
using System.Collections;
using System.Data;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using SAPbobsCOM;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Forma pre vytlačenie nových karty DM a KM.
    /// </summary>
    public class CALLAZA_FVTZKM : CALLAZA_Form
    {
        /// <summary>
        /// Created once in the constructor; the properties below read the add-on through it.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// True after the CALLAZA_BICOD button is pressed. The handler keeps it and
        /// CALLAZA_i_bPressedICDO from both being true at once.
        /// </summary>
        private bool callaza_i_bPressedICOD;
        private bool callaza_i_bPressedICDO;
        private CALLAZA_Matrix callaza_i_clsMatrix;
        private string callaza_i_sErrMsg = string.Empty;
        private string callaza_i_sEMOD = "";
        private string callaza_i_sEMDO = "";
        /// <summary>
        /// The mark that the last header click on Col1 wrote into every row. Each header click
        /// flips it first and then writes it. A single-row click or a matrix refill sets it to "".
        /// </summary>
        private string callaza_i_sZnakStlpecX = "x";
        /// <summary>
        /// "D" or "K". It picks the pane, the matrix, the SQL template and the print class. It
        /// starts as "D", which matches pane 1.
        /// </summary>
        private string callaza_i_sMajetok_Flag = "D";
        private string callaza_i_sSelectZoznamKariet = "";
        private string callaza_i_sSelectZoznamPobociek = "";
        private string callaza_i_sSelectZoznamKarietKM = "";

        public CALLAZA_FVTZKM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The select indexes 1, 2 and 3 in the form's XML source are the D card list, the
            // branch list and the K card list. The order must match the XML.
            this.callaza_i_sSelectZoznamKariet = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectZoznamPobociek = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sSelectZoznamKarietKM = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
        }
                
        #region Properties...
            public CALLAZA_AddOn CALLAZA_p_AddOn
            {
                get { return this.callaza_i_clsAddOn; }
            }

            public CALLAZA_Bussiness CALLAZA_p_Bussiness
            {
                get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
            }

            public string CALLAZA_p_Majetok_Flag
            {
                get { return this.callaza_i_sMajetok_Flag; }
            }

            public bool CALLAZA_p_PressedICOD
            {
                get { return callaza_i_bPressedICOD; }
                set { callaza_i_bPressedICOD = value; }
            }

            public bool CALLAZA_p_PressedICDO
            {
                get { return callaza_i_bPressedICDO; }
                set { callaza_i_bPressedICDO = value; }
            }

            public string CALLAZA_p_EMOD
            {
                get { return callaza_i_sEMOD; }
                set { callaza_i_sEMOD = value; }
            }

            public string CALLAZA_p_EMDO
            {
                get { return callaza_i_sEMDO; }
                set { callaza_i_sEMDO = value; }
            }
        #endregion

        #region Metody...
            /// <summary>
            /// Metodu zabezpecuje udalost pri nacitani formy.
            /// </summary>
            protected override void CALLAZA_m_FormLoadEvent()
            {
                this.CALLAZA_m_LoadForm();

                base.CALLAZA_m_FormLoadEvent();
            }

            /// <summary>
            /// Metodu zabezpecuje udalost pre touto forme kedy bol vykonany pokus o zmenu hodnoty v editovatelnej polozke, tato udalost
            /// nastane prave predtym ako sa hodnota v polozke zmeni.
            /// </summary>
            /// <param name="pVal">Parameter typu SAPbouiCOM.ItemEvent, ktory nesie informacie o tejto udalosti.</param>
            /// <param name="BubbleEvent">TRUE ak udalost bude propagovana dalej co davkove UI framework, inac FALSE.</param>
            protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
            {
                // Marks the item as changed before the base handler runs, so the base logic
                // already sees the flag.
                this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;

                base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }

            /// <summary>
            /// Metodu zabezpecuje udalost pre touto forme kedy bolo stlacene tlacitko v pred spracovani udalosti.
            /// </summary>
            /// <param name="pVal">Parameter typu SAPbouiCOM.ItemEvent, ktory nesie informacie o tejto udalosti.</param>
            /// <param name="BubbleEvent">TRUE ak udalost bude propagovana dalej co davkove UI framework, inac FALSE.</param>
            protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
            {
                switch (pVal.ItemUID)
                {
                    // Clears the other flag first, so only one of the two range buttons counts as
                    // pressed while the card form is open.
                    case "CALLAZA_BICOD":                        
                        this.callaza_i_bPressedICDO = false;
                        this.callaza_i_bPressedICOD = true;                        
                        this.CALLAZA_m_HandleKarty();
                        break;

                    case "CALLAZA_BICDO":
                        this.callaza_i_bPressedICOD = false;
                        this.callaza_i_bPressedICDO = true;
                        this.CALLAZA_m_HandleKarty();
                        break;

                    // Switching to pane 1 also switches the working matrix and the flag. The range
                    // fields and the stored range are cleared so a range from the other asset type
                    // is not reused.
                    case "CALLAZA_FDM":
                        ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).PaneLevel = 1;

                        this.callaza_i_sMajetok_Flag = "D";
                        this.callaza_i_clsMatrix = (CALLAZA_Matrix)this.CALLAZA_p_Matrixes["CALLAZA_MKMD"];

                        this.callaza_i_sEMOD = "";
                        this.callaza_i_sEMDO = "";
                        CALLAZA_p_Items["CALLAZA_EICOD"].CALLAZA_p_Value = "";
                        CALLAZA_p_Items["CALLAZA_EICDO"].CALLAZA_p_Value = "";
                        break;

                    // Pane 2 also resets the branch combo to its placeholder entry. The D case
                    // leaves it as it is.
                    case "CALLAZA_FKM":
                        ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).PaneLevel = 2;

                        this.callaza_i_sMajetok_Flag = "K";
                        this.callaza_i_clsMatrix = (CALLAZA_Matrix)this.CALLAZA_p_Matrixes["CALLAZA_MKMK"];

                        ((SAPbouiCOM.ComboBox)this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).Select("-1", BoSearchKey.psk_ByValue);
                        this.callaza_i_sEMOD = "";
                        this.callaza_i_sEMDO = "";
                        CALLAZA_p_Items["CALLAZA_EICOD"].CALLAZA_p_Value = "";
                        CALLAZA_p_Items["CALLAZA_EICDO"].CALLAZA_p_Value = "";
                        break;
                }

                base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }

            /// <summary>
            /// Metodu zabezpecuje udalost pre touto forme kedy bolo stlacene tlacitko v po spracovani udalosti.
            /// </summary>
            /// <param name="pVal">Parameter typu SAPbouiCOM.ItemEvent, ktory nesie informacie o tejto udalosti.</param>
            /// <param name="BubbleEvent">TRUE ak udalost bude propagovana dalej co davkove UI framework, inac FALSE.</param>
            protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
            {
                switch (pVal.ItemUID)
                {
                    // These run after the framework has handled the press. The range buttons above
                    // run before it.
                    case "CALLAZA_BNK":
                        this.CALLAZA_m_MatrixNaplnenie();
                        break;

                    case "CALLAZA_BT":
                        this.CALLAZA_m_TlacKarty();
                        break;
                }

                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }

            /// <summary>
            /// Metodu zabezpecuje udalost pre touto forme kedy bolo stlacene cokolvek v bunke matrixu po spracovani udalosti.
            /// </summary>
            /// <param name="pVal">Parameter typu SAPbouiCOM.ItemEvent, ktory nesie informacie o tejto udalosti.</param>
            /// <param name="BubbleEvent">TRUE ak udalost bude propagovana dalej co davkove UI framework, inac FALSE.</param>
            protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
            {
                switch (pVal.ItemUID)
                {
                    case "CALLAZA_MKMD":
                    case "CALLAZA_MKMK":
                        // Row 0 is the column header. A header click marks or unmarks all rows. A
                        // click on a data row toggles only that row between "x" and "".
                        if (pVal.ColUID == "Col1" && pVal.Row > 0)
                        {
                            // After a manual toggle the next header click writes "x" to every row.
                            this.callaza_i_sZnakStlpecX = "";
                            if (this.callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", pVal.Row) != "x")
                            {
                                this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "x");
                            }
                            else
                            {
                                this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "");
                            }
                        }
                        else if (pVal.ColUID == "Col1" && pVal.Row == 0)
                        {
                            this.CALLAZA_m_OznacenieVsetkychKariet();
                        }
                        break;
                }

                base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
            }
        #endregion

        #region Procedury...
            /// <summary>
            /// Procedura, ktora zabezpecuje nacitanie formy.
            /// </summary>
            private void CALLAZA_m_LoadForm()
            {
                try
                {
                    // The pane level at load picks the matrix. Any level other than 1 or 2 leaves
                    // CALLAZA_i_clsMatrix unset until a pane button is pressed.
                    switch (((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).PaneLevel)
                    {
                        case 1:
                            this.callaza_i_clsMatrix = (CALLAZA_Matrix)this.CALLAZA_p_Matrixes["CALLAZA_MKMD"];
                            break;

                        case 2:
                            this.callaza_i_clsMatrix = (CALLAZA_Matrix)this.CALLAZA_p_Matrixes["CALLAZA_MKMK"];
                            break;
                    }

                    // A localized text used as the caption of the "-1" placeholder entry added
                    // below.
                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");
                    if (this.CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() == true)
                    {
                        //Pobocky su zapnute
                        this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                        this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;
                        // The branch list is loaded only when branches are enabled. Otherwise the
                        // combo is disabled before it is hidden.
                        this.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectZoznamPobociek, false);
                    }
                    else
                    {
                        //Pobocky su vypnute                    
                        this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_CBPL", false);
                        this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
                    }
                    ((SAPbouiCOM.ComboBox)this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).ValidValues.Add("-1", this.callaza_i_sErrMsg);
                    ((SAPbouiCOM.ComboBox)this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).Select("-1", BoSearchKey.psk_ByValue);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            private void CALLAZA_m_HandleKarty()
            {
                bool lv_zobrazitFormu = true;
                this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZKM", this, lv_zobrazitFormu);
            }

            private static string CALLAZA_m_EscapeSqlText(string callaza_a_sValue)
            {
                // Doubles single quotes so the value stays inside an SQL string literal. For
                // example, O'B becomes O''B. A null value becomes an empty string.
                return (callaza_a_sValue ?? string.Empty).Replace("'", "''");
            }

            /// <summary>
            /// Builds the card-list SQL from a text template by replacing placeholder tokens, then
            /// loads the result into the current matrix.
            /// </summary>
            private void CALLAZA_m_MatrixNaplnenie()
            {
                try
                {
                    string lv_reselect;

                    // The D template takes the flag in place of callaza_majetok. The K template is
                    // a separate select and has no such token.
                    if (this.callaza_i_sMajetok_Flag != "K")
                    {
                        lv_reselect = this.callaza_i_sSelectZoznamKariet.Replace("callaza_majetok", this.callaza_i_sMajetok_Flag);
                    }
                    else
                    {
                        lv_reselect = this.callaza_i_sSelectZoznamKarietKM;
                    }

                    // The range filter applies only when both bounds are filled. An empty
                    // callaza_parameter10 leaves the range lines active. "--" turns them into SQL
                    // line comments, so a range with one empty bound lists all cards.
                    if ((this.callaza_i_sEMOD != "" && this.callaza_i_sEMDO != ""))
                    {
                        lv_reselect = lv_reselect.Replace("callaza_parameter10", "");
                        lv_reselect = lv_reselect.Replace("callaza_parameter11", CALLAZA_m_EscapeSqlText(this.callaza_i_sEMOD));
                        lv_reselect = lv_reselect.Replace("callaza_parameter12", CALLAZA_m_EscapeSqlText(this.callaza_i_sEMDO));
                    }
                    else
                    {
                        lv_reselect = lv_reselect.Replace("callaza_parameter10", "--");
                    }

                    string lv_value = this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value;
                    // An empty value or "-1" means no branch. callaza_parameter40 works the same
                    // way as callaza_parameter10.
                    if (lv_value != "" && lv_value != "-1")
                    {
                        lv_reselect = lv_reselect.Replace("callaza_parameter40", "");
                        lv_reselect = lv_reselect.Replace("callaza_parameter41", CALLAZA_m_EscapeSqlText(lv_value));
                    }
                    else
                    {
                        lv_reselect = lv_reselect.Replace("callaza_parameter40", "--");
                    }

                    // The finally block always unfreezes the form and clears the status bar, even
                    // when the load fails.
                    this.callaza_i_clsMatrix.CALLAZA_m_Clear();
                    ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).Freeze(true);
                    this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Warning);
                    this.callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(lv_reselect);

                    // After a refill the next header click writes "x".
                    this.callaza_i_sZnakStlpecX = "";
                    this.callaza_i_clsMatrix.CALLAZA_m_Update();
                }
                catch (Exception ex)
                {
                    this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_MatrixNaplnenie :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                }
                finally
                {
                    this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);
                    ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).Freeze(false);
                }
            }

            private void CALLAZA_m_OznacenieVsetkychKariet()
            {
                try
                {
                    ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).Freeze(true);
                    // The mark is flipped first and then applied. Two header clicks in a row
                    // therefore alternate between the two states.
                    this.callaza_i_sZnakStlpecX = (this.callaza_i_sZnakStlpecX == "") ? "x" : "";

                    string lv_value = this.callaza_i_sZnakStlpecX;

                    System.Data.DataTable lv_zoznamKariet = this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();
                    if (lv_zoznamKariet != null)
                    {
                        foreach (DataRow lv_row in lv_zoznamKariet.Rows)
                        {
                            // Col0 holds the matrix row number, which is used as the row index for
                            // CALLAZA_m_SetCellValue.
                            this.callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", Convert.ToInt32(lv_row["Col0"].ToString()), lv_value);
                        }
                    }

                    this.callaza_i_clsMatrix.CALLAZA_m_Update();
                }
                catch (Exception ex)
                {
                    this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_OznacenieVsetkychKariet :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                }
                finally
                {
                    ((SAPbouiCOM.Form)this.CALLAZA_p_SboForm).Freeze(false);
                }
            }

            /// <summary>
            /// Prints the rows marked "x" in Col1 after the user confirms. The marked count is
            /// shown in the confirmation text.
            /// </summary>
            private void CALLAZA_m_TlacKarty()
            {
                try
                {
                    if (this.callaza_i_clsMatrix.CALLAZA_m_RowsCount() > 0)
                    {
                        ArrayList lv_zoznamKariet = new ArrayList();

                        this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_LOAD", "CALLAZA_m_LoadingBegin_01"), BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Warning);
                        System.Data.DataTable lv_majetok = this.callaza_i_clsMatrix.CALLAZA_m_GetRecords();
                        this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);

                        // Counts the rows whose Col1 is exactly "x". For example, 3 marked rows
                        // out of 10 give 3.
                        int lv_pocet = lv_majetok.Select("Col1='x'").GetLength(0);
                        if (lv_pocet > 0)
                        {
                            switch (this.callaza_i_sMajetok_Flag)
                            {
                                case "D":
                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKarty_01");
                                    break;

                                case "K":
                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKarty_04");
                                    break;
                            }
                            // %par1% in the message becomes the count. For 3 marked rows the text
                            // reads as 3 cards.
                            this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", lv_pocet.ToString());

                            // MessageBox returns the 1-based number of the pressed button, so 1
                            // means the first (OK) button.
                            if (this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                            {
                                foreach (DataRow lv_row in lv_majetok.Select("Col1='x'"))
                                {
                                    // Col2 holds the card key passed to the print classes.
                                    lv_zoznamKariet.Add(lv_row["Col2"].ToString());
                                }

                                if (lv_zoznamKariet.Count > 0)
                                {
                                    switch (this.callaza_i_sMajetok_Flag)
                                    {
                                        case "D":
                                            this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKarty_03"), BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Warning);
                                            CALLAZA_TlacKartaDlhodobehoMajetku lv_TlacKarty = new CALLAZA_TlacKartaDlhodobehoMajetku(this.CALLAZA_p_Bussiness);
                                            // Only the D print call receives the flag. The K call
                                            // takes just the list.
                                            lv_TlacKarty.CALLAZA_m_TlacKartyDlhodobehoMajetku(lv_zoznamKariet, this.callaza_i_sMajetok_Flag);
                                            break;

                                        case "K":
                                            this.CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKarty_03"), BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Warning);
                                            CALLAZA_TlacKartaKM lv_TlacKartyKM = new CALLAZA_TlacKartaKM(this.CALLAZA_p_Bussiness);
                                            lv_TlacKartyKM.CALLAZA_m_TlacKartyKM(lv_zoznamKariet);
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The same message is shown for an empty matrix and for a matrix with
                            // no marked rows.
                            this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKarty_02"), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "");
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_TlacKarty_02"), 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "");
                    }
                }
                catch (Exception ex)
                {
                    this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_TlacKarty :: " + ex.Message, 1, this.CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
                }
                finally
                {
                    this.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_None);
                }
            }
        #endregion
    }
}
