/*
 * Lists fixed-asset cards in one of two tabbed matrices and prints the cards the user ticks. Pane
 * 1 works with flag "D" and matrix CALLAZA_MKMD, and pane 2 works with flag "K" and matrix
 * CALLAZA_MKMK. The tab buttons switch the pane and retarget callaza_i_clsMatrix, so every later
 * click, fill and print acts on that tab's matrix. Filling builds SQL from queries read in the
 * constructor, adding an optional inventory-number range (callaza_i_sEMOD, callaza_i_sEMDO) and an
 * optional branch from the CALLAZA_CBPL combo. Printing collects column Col2 of the ticked rows
 * and passes it to a print class chosen by the flag.
 */
using System;

using SAPbouiCOM;
using System.Data;
using System.Collections;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.AddOn;

using CALLAZA.MAJETOK;

namespace CALLAZA.MAJETOK
{
   public partial class CALLAZA_FVTZKM : CALLAZA_Form
   {
      /// <summary>
      /// Starts with an empty range, "x" as the stored select-all state and flag "D". It then reads
      /// the three queries through the add-on's business object, so that object must already be
      /// usable when the form is built.
      /// </summary>
      public CALLAZA_FVTZKM(CALLAZA_AddOn callaza_a_clsAddOn, 
                        string callaza_a_sFormName, 
                        object callaza_a_ParentObject)
               : base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn, 
                      callaza_a_sFormName,
                      callaza_a_ParentObject)
      {
         callaza_i_sErrMsg = string.Empty;

         callaza_i_sEMOD = "";
         callaza_i_sEMDO = "";

         // This is the stored state for the Col1 header toggle. CALLAZA_m_OznacenieVsetkychKariet
         // flips it before writing, so with "x" still stored the first header click clears every
         // row. After each fill it is reset to "", so the next header click ticks every row.
         callaza_i_sZnakStlpecX = "x";

         // "D" belongs to pane 1, and this value is the first thing CALLAZA_m_MatrixNaplnenie
         // substitutes for callaza_majetok.
         callaza_i_sMajetok_Flag = "D";

         callaza_i_sSelectZoznamKariet = "";
         callaza_i_sSelectZoznamPobociek = "";
         callaza_i_sSelectZoznamKarietKM = "";

         callaza_i_clsAddOn = callaza_a_clsAddOn;

         // Queries 1, 2 and 3 from the form's SQL source file are the card list, the branch list
         // and the small-value card list; the list queries carry callaza_parameter placeholders
         // filled in just before loading.
         callaza_i_sSelectZoznamKariet = CALLAZA_p_Bussiness.
                                        CALLAZA_m_GetSelectFromXml
                                        (
                                           this.CALLAZA_p_SqlSourceFileName, 1
                                        );

         callaza_i_sSelectZoznamPobociek = CALLAZA_p_Bussiness.
                                          CALLAZA_m_GetSelectFromXml
                                          (
                                             this.CALLAZA_p_SqlSourceFileName, 2
                                          );

         callaza_i_sSelectZoznamKarietKM = CALLAZA_p_Bussiness.
                                          CALLAZA_m_GetSelectFromXml
                                          (
                                             this.CALLAZA_p_SqlSourceFileName, 3
                                          );

      }

      //--------------------------------------------------------------------
      #region ------------------------ Properties ------------------------

      //--------------------------------------------------------------------
      public CALLAZA_AddOn CALLAZA_p_AddOn
      {
         get { return callaza_i_clsAddOn; }
      }

      //--------------------------------------------------------------------
      public CALLAZA_Bussiness CALLAZA_p_Bussiness
      {
         // Read through the add-on on every access rather than cached on the form.
         get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
      }

      //--------------------------------------------------------------------
      public string CALLAZA_p_Majetok_Flag
      {
         get { return this.callaza_i_sMajetok_Flag; }
      }

      //--------------------------------------------------------------------
      public bool CALLAZA_p_PressedICOD
      {
         // Only one of the two pressed flags is true after a range button press, which records
         // which bound the opened form was started for.
         set { callaza_i_bPressedICOD = value; }
         get { return callaza_i_bPressedICOD; }
      }

      //--------------------------------------------------------------------
      public bool CALLAZA_p_PressedICDO
      {
         set { callaza_i_bPressedICDO = value; }
         get { return callaza_i_bPressedICDO; }
      }

      //--------------------------------------------------------------------
      public string CALLAZA_p_EMOD
      {
         // Lower bound of the inventory-number range. The range filter is used only when this
         // bound and callaza_i_sEMDO are both non-empty.
         set { callaza_i_sEMOD = value; }
         get { return callaza_i_sEMOD; }
      }

      //--------------------------------------------------------------------
      public string CALLAZA_p_EMDO
      {
         set { callaza_i_sEMDO = value; }
         get { return callaza_i_sEMDO; }
      }

      //--------------------------------------------------------------------
      #endregion ---------------------- Properties ------------------------
      
      //--------------------------------------------------------------------
      protected override void CALLAZA_m_FormLoadEvent()
      {

         // The form's own setup (matrix choice, branch combo) runs first, and the base load
         // handling runs afterwards.
         CALLAZA_m_LoadForm();

         base.CALLAZA_m_FormLoadEvent();

      }

      //--------------------------------------------------------------------
      protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
      {
         
         // Flags the validated item as changed before the base validation handling runs.
         base.CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;

         base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);

      }

      //--------------------------------------------------------------------
      protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
      {

         // These cases run before the press is processed, so the pane and matrix switch is done
         // before anything else reacts to the tab button.
         switch (pVal.ItemUID)
         {

            // Clears the other flag before setting its own, so the two flags never both read true
            // after a press.
            case "CALLAZA_BICOD" :
               callaza_i_bPressedICDO = false;
               callaza_i_bPressedICOD = true;
               CALLAZA_m_HandleKarty();
               break;

            case "CALLAZA_BICDO" :
               callaza_i_bPressedICOD = false;
               callaza_i_bPressedICDO = true;
               CALLAZA_m_HandleKarty();
               break;

            // Switching to the "D" tab clears both range bounds and their edit fields, so a range
            // typed on the other tab does not filter this list.
            case "CALLAZA_FDM" :

               base.CALLAZA_p_SboForm.PaneLevel = 1;

               callaza_i_sMajetok_Flag = "D";

               callaza_i_clsMatrix = base.CALLAZA_p_Matrixes.Item("CALLAZA_MKMD");
               
               callaza_i_sEMOD = "";
               callaza_i_sEMDO = "";
               base.CALLAZA_p_Items.Item("CALLAZA_EICOD").CALLAZA_p_Value = "";
               base.CALLAZA_p_Items.Item("CALLAZA_EICDO").CALLAZA_p_Value = "";

               break;

            // Besides the range, this tab resets the branch combo to "-1", which means no branch
            // filter when the list is next filled.
            case "CALLAZA_FKM" :

               base.CALLAZA_p_SboForm.PaneLevel = 2;

               callaza_i_sMajetok_Flag = "K";

               callaza_i_clsMatrix = base.CALLAZA_p_Matrixes.Item("CALLAZA_MKMK");

               base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox.
                  Select("-1", BoSearchKey.psk_ByValue);
      
               callaza_i_sEMOD = "";
               callaza_i_sEMDO = "";
               base.CALLAZA_p_Items.Item("CALLAZA_EICOD").CALLAZA_p_Value = "";
               base.CALLAZA_p_Items.Item("CALLAZA_EICDO").CALLAZA_p_Value = "";

               break;
 
         }

         base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);

      }

      //--------------------------------------------------------------------
      protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
      {

         // These cases run after the press is processed: CALLAZA_BNK fills the current matrix and
         // CALLAZA_BT prints its ticked cards.
         switch (pVal.ItemUID)
         {

            case "CALLAZA_BNK" :
                  CALLAZA_m_MatrixNaplnenie();
                  break;

            case "CALLAZA_BT" :
                  CALLAZA_m_TlacKarty();
                  break;
 
         }

         base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);

      }

      //--------------------------------------------------------------------
      protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
      {
  
         switch (pVal.ItemUID)
         {
            // Both matrices share one handler. The cell reads and writes go to
            // callaza_i_clsMatrix, which the tab buttons point at the visible matrix.
            case "CALLAZA_MKMD" :
            case "CALLAZA_MKMK" :
               // A click on a data row in Col1 toggles that row between "x" and "". It also resets
               // the select-all state to "", so the next header click ticks every row.
               if (pVal.ColUID == "Col1" && pVal.Row > 0)
               {
                  callaza_i_sZnakStlpecX = "";

                  if (callaza_i_clsMatrix.CALLAZA_m_GetCellValue("Col1", pVal.Row) != "x")
                  {
                     callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "x");
                  }
                  else
                  {
                     callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1", pVal.Row, "");
                  }
               }
               else if (pVal.ColUID == "Col1" && pVal.Row == 0)
               {
                  CALLAZA_m_OznacenieVsetkychKariet();
               }
               break;
         } 

         base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);

      }

      //--------------------------------------------------------------------
      private void CALLAZA_m_LoadForm()
      {

         try
         {

            // Picks the matrix for the pane the form opens on. A pane level other than 1 or 2
            // leaves callaza_i_clsMatrix as it was.
            switch (base.CALLAZA_p_SboForm.PaneLevel)
            {
               case 1 :
                  callaza_i_clsMatrix = base.CALLAZA_p_Matrixes.Item("CALLAZA_MKMD");
                  break;

               case 2 :
                  callaza_i_clsMatrix = base.CALLAZA_p_Matrixes.Item("CALLAZA_MKMK");
                  break;
            }

            // This text becomes the caption of the "-1" combo entry added below.
            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                        CALLAZA_p_FormName,
                                                                        "CALLAZA_m_LoadForm_01");

            //--------------------------------
            //Viacpobockovost
            if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
            {
               // When branches are enabled, the label and combo are shown and the combo is filled
               // from query 2.
               base.CALLAZA_p_Items.Item("CALLAZA_LBPL").CALLAZA_p_SboItem.Visible = true;
               base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboItem.Visible = true;

               base.CALLAZA_m_SetItemValidValuesDB(base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox,
                                                              callaza_i_sSelectZoznamPobociek,
                                                              false);
            }
            else
            {
               // Without branches, the combo is disabled and hidden with its label, so its value
               // stays at "-1".
               base.CALLAZA_p_Items.Item("CALLAZA_LBPL").CALLAZA_p_SboItem.Visible = false;
               base.CALLAZA_m_SwitchItemEnable("CALLAZA_CBPL", false);
               base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboItem.Visible = false;
            }

            // The "-1" entry is added in both cases and then selected. CALLAZA_m_MatrixNaplnenie
            // reads "-1" as no branch filter.
            base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox.
            ValidValues.Add("-1", callaza_i_sErrMsg);

            base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox.
               Select("-1", BoSearchKey.psk_ByValue);

         }
         catch (Exception Ex)
         {
            throw Ex;
         }

      }

      //--------------------------------------------------------------------
      private void CALLAZA_m_HandleKarty()
      {

         // Opens form CALLAZA_FZKM with this form as its parent object. Which bound it serves can
         // be read from the pressed flags and properties above.
         CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZKM", this, true);

      }

      //--------------------------------------------------------------------
      private void CALLAZA_m_MatrixNaplnenie()
      {


         // Builds the card query by replacing placeholders, then reloads the current matrix with
         // the form frozen. A failure shows a message box instead of throwing, and the finally
         // block always clears the status bar and unfreezes the form.
         string callaza_l_CurSelect;
         string callaza_l_Branch;

         try
         {
            //------------------------------------
            if (callaza_i_sMajetok_Flag != "K")
            {
               // For the "D" tab, query 1 receives the flag in place of callaza_majetok.
               callaza_l_CurSelect = callaza_i_sSelectZoznamKariet.Replace("callaza_majetok", callaza_i_sMajetok_Flag);
            }
            else
            {
               // The "K" tab uses query 3, which contains no callaza_majetok placeholder.
               callaza_l_CurSelect = callaza_i_sSelectZoznamKarietKM;
            }

            //------------------------------------
            if (callaza_i_sEMOD != "" && callaza_i_sEMDO != "")
            {
               // With both bounds set, callaza_parameter10 is removed so its query line stays
               // active. The bounds go into parameters 11 and 12 with single quotes doubled for
               // SQL string literals, so a bound of O'K becomes O''K.
               callaza_l_CurSelect = callaza_l_CurSelect.Replace("callaza_parameter10", "");
               callaza_l_CurSelect = callaza_l_CurSelect.Replace("callaza_parameter11", callaza_i_sEMOD.Replace("'", "''"));
               callaza_l_CurSelect = callaza_l_CurSelect.Replace("callaza_parameter12", callaza_i_sEMDO.Replace("'", "''"));
            }
            else
            {
               // If either bound is empty, say "100" and "", callaza_parameter10 becomes "--".
               // That comments out the rest of its query line in SQL, so no range filter applies.
               callaza_l_CurSelect = callaza_l_CurSelect.Replace("callaza_parameter10", "--");
            }

            //------------------------------------
            callaza_l_Branch = base.CALLAZA_p_Items.Item("CALLAZA_CBPL").CALLAZA_p_Value;

            // A real branch value keeps the branch line (parameter40 removed) and puts the value,
            // with quotes doubled, in parameter41. An empty value or "-1" comments that line out.
            if (callaza_l_Branch != "" && callaza_l_Branch != "-1")
            {
               callaza_l_CurSelect = callaza_l_CurSelect.Replace("callaza_parameter40", "");
               callaza_l_CurSelect = callaza_l_CurSelect.Replace("callaza_parameter41", callaza_l_Branch.Replace("'", "''"));
            }
            else
            {
               callaza_l_CurSelect = callaza_l_CurSelect.Replace("callaza_parameter40", "--");
            }

            //------------------------------------
            callaza_i_clsMatrix.CALLAZA_m_Clear();

            // Freezes the form so the matrix does not repaint for each loaded row.
            base.CALLAZA_p_SboForm.Freeze(true);

            base.CALLAZA_p_SboApplication.StatusBar.
               SetText(CALLAZA.Base.CALLAZA_Lang.
                           CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                               "CALLAZA_LOAD",
                                               "CALLAZA_m_LoadingBegin_01"),
                                               BoMessageTime.bmt_Medium,
                                               BoStatusBarMessageType.smt_Warning);

            // Fills the matrix from the built query.
            callaza_i_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_CurSelect);

            // Freshly loaded rows are unticked, so the select-all state is reset to make the next
            // header click tick all of them.
            callaza_i_sZnakStlpecX = "";

            callaza_i_clsMatrix.CALLAZA_m_Update();

         }
         catch (Exception Ex)
         {
            // Shows the error in a message box instead of letting it propagate.
            base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + 
                                                 ".CALLAZA_m_MatrixNaplnenie :: " + 
                                                 Ex.Message, 1,
                                                 CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel,
                                                 "", "");

         }
         finally
         {
            // Runs on success and on failure, so the loading text never stays on the status bar
            // and the form is always unfrozen.
            base.CALLAZA_p_SboApplication.StatusBar.
               SetText("", BoMessageTime.bmt_Short,
                           BoStatusBarMessageType.smt_None);
            
            base.CALLAZA_p_SboForm.Freeze(false);
         }
      }

      //--------------------------------------------------------------------
      private void CALLAZA_m_OznacenieVsetkychKariet()
      {

         // Ticks or clears Col1 in every row of the current matrix, depending on the flipped
         // select-all state.
         string callaza_l_Zoznam;

         try
         {

            base.CALLAZA_p_SboForm.Freeze(true);

            // The stored state flips first and rows get the new state: with "" stored every row is
            // ticked, with "x" stored every row is cleared.
            callaza_i_sZnakStlpecX = (callaza_i_sZnakStlpecX == ""? "x" : "");
            callaza_l_Zoznam = callaza_i_sZnakStlpecX;

            // When the matrix returns no table, no cell is changed, but the matrix is still
            // updated.
            DataTable callaza_l_dtRadky = callaza_i_clsMatrix.CALLAZA_m_GetRecords();

            if (callaza_l_dtRadky != null)
            {
               foreach (DataRow callaza_l_dtRow in callaza_l_dtRadky.Rows)
               {
                  // Col0 of each record is used as the row number to write. A non-numeric value
                  // throws, and the catch below shows a message box.
                  callaza_i_clsMatrix.CALLAZA_m_SetCellValue("Col1",
                                                     Convert.
                                                             ToInt32(callaza_l_dtRow["Col0"].ToString()),
                                                             callaza_l_Zoznam);
               }
            }

            callaza_i_clsMatrix.CALLAZA_m_Update();

         }
         catch (Exception Ex)
         {
            base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + 
                                                 ".CALLAZA_m_OznacenieVsetkychKariet :: " + 
                                                 Ex.Message, 1,
                                                 CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel,
                                                 "", "");

         }
         finally
         {
            base.CALLAZA_p_SboForm.Freeze(false);
         }

      }

      //--------------------------------------------------------------------
      private void CALLAZA_m_TlacKarty()
      {

         //  Data
         DataTable callaza_l_Zoznam;

         // Asks the user to confirm printing the ticked cards, then prints them using the class
         // for the current tab. An empty matrix or no ticked rows only shows message _02.
         ArrayList callaza_l_RadkyZoznam = new ArrayList();

         int callaza_l_iPocetRadkov = 0;
         int callaza_l_iPocetSpravne = 0;

         try
         {

            // The matrix must have rows. Otherwise the same message as for nothing ticked is
            // shown.
            if (callaza_i_clsMatrix.CALLAZA_m_RowsCount() > 0)
            {

               base.CALLAZA_p_SboApplication.StatusBar.
                  SetText(CALLAZA.Base.CALLAZA_Lang.
                              CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                  "CALLAZA_LOAD",
                                                  "CALLAZA_m_LoadingBegin_01"),
                                                  BoMessageTime.bmt_Medium,
                                                  BoStatusBarMessageType.smt_Warning);

               callaza_l_Zoznam = callaza_i_clsMatrix.CALLAZA_m_GetRecords();
               base.CALLAZA_p_SboApplication.StatusBar.
                  SetText("", BoMessageTime.bmt_Short,
                              BoStatusBarMessageType.smt_None);

               // Counts the rows whose Col1 is "x". For example, 5 rows with 2 ticked give 2.
               callaza_l_iPocetRadkov = callaza_l_Zoznam.Select("Col1='x'").GetLength(0);

               callaza_l_iPocetSpravne = Convert.ToInt32(callaza_l_iPocetRadkov.ToString());

               if (callaza_l_iPocetSpravne > 0)
               {

                  // The confirmation text depends on the tab: _01 for "D" and _04 for "K".
                  switch (callaza_i_sMajetok_Flag)
                  {
                     case "D" :
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                    CALLAZA_p_FormName,
                                                                                    "CALLAZA_m_TlacKarty_01");
                        break;

                     case "K" :
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                    CALLAZA_p_FormName,
                                                                                    "CALLAZA_m_TlacKarty_04");
                        break;
                  }

                  // %par1% in the text becomes the ticked count, for example "2".
                  callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", callaza_l_iPocetSpravne.ToString());

                  // Printing continues only when the first button (OK) is chosen, which makes the
                  // call return 1.
                  if (base.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1,
                                                            CALLAZA_p_Bussiness.CALLAZA_p_MessageOK,
                                                            CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                  {

                     // Collects the Col2 value of each ticked row, in table order, as the list
                     // handed to the printer.
                     foreach (DataRow callaza_l_tblRadok in callaza_l_Zoznam.Select("Col1='x'"))
                     {
                        callaza_l_RadkyZoznam.Add(callaza_l_tblRadok["Col2"].ToString());
                     }

                     if (callaza_l_RadkyZoznam.Count > 0)
                     {
                        switch (callaza_i_sMajetok_Flag)
                        {
                           case "D" :

                              base.CALLAZA_p_SboApplication.StatusBar.
                                    SetText(CALLAZA.Base.CALLAZA_Lang.
                                                CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                    CALLAZA_p_FormName,
                                                                    "CALLAZA_m_TlacKarty_03"),
                                                                    BoMessageTime.bmt_Medium,
                                                                    BoStatusBarMessageType.smt_Warning);

                              // The "D" print class also receives the flag, while the "K" class
                              // below receives only the list.
                              CALLAZA_TlacKartaDlhodobehoMajetku callaza_l_clsTlacKarta = new CALLAZA_TlacKartaDlhodobehoMajetku(CALLAZA_p_Bussiness);

                              callaza_l_clsTlacKarta.CALLAZA_m_TlacKartyDlhodobehoMajetku(callaza_l_RadkyZoznam,
                                                                                  callaza_i_sMajetok_Flag);
                              break;

                           case "K" :

                              base.CALLAZA_p_SboApplication.StatusBar.
                                    SetText(CALLAZA.Base.CALLAZA_Lang.
                                                CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                    CALLAZA_p_FormName,
                                                                    "CALLAZA_m_TlacKarty_03"),
                                                                    BoMessageTime.bmt_Medium,
                                                                    BoStatusBarMessageType.smt_Warning);

                              // Cards of the "K" tab are printed by CALLAZA_TlacKartaKM.
                              CALLAZA_TlacKartaKM callaza_l_clsTlacKartaKM = new CALLAZA_TlacKartaKM(CALLAZA_p_Bussiness);

                              callaza_l_clsTlacKartaKM.CALLAZA_m_TlacKartyKM(callaza_l_RadkyZoznam);
                              break;
                        }
                     }
                  }
               }
               else
               {
                  // Nothing is ticked, so nothing is printed.
                  base.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.
                                                               CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                           CALLAZA_p_FormName,
                                                                                           "CALLAZA_m_TlacKarty_02"),
                                                                                           1,
                                                       CALLAZA_p_Bussiness.CALLAZA_p_MessageOK,
                                                       CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "");

               } 
            }
            else
            {
               base.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.
                                                               CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                           CALLAZA_p_FormName,
                                                                                           "CALLAZA_m_TlacKarty_02"),
                                                                                           1,
                                                       CALLAZA_p_Bussiness.CALLAZA_p_MessageOK,
                                                       CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "");
            }   

         }
         catch (Exception Ex)
         {
            base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + 
                                                 ".CALLAZA_m_TlacKarty :: " + 
                                                 Ex.Message, 1,
                                                 CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel,
                                                 "", "");

         }
         finally
         {
            // Clears the status bar text set during loading and printing, even after an error.
            base.CALLAZA_p_SboApplication.StatusBar.
               SetText("", BoMessageTime.bmt_Short,
                           BoStatusBarMessageType.smt_None);

         }

      }
   }
}
