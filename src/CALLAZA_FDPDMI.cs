/*
 * Drives a SAP Business One form that edits one record of the user table CALLAZA_MPOH, opened from
 * a CALLAZA_FDPDM parent form. It lets the user attach and detach documents shown in two matrices,
 * checks dates, accounts and period counts before saving, and posts or reverses a two-line journal
 * entry for the record's amount. The constructor resolves the parent and loads numbered SQL texts
 * from the form's XML source. CALLAZA_m_LoadForm fills some of those texts once, then either
 * establishes a new record or loads the existing one. Button handlers each run a chain of checks,
 * open a company transaction, call stored procedures named "sp_" + prefix + add-on code + suffix,
 * and recalculate through _VypocetNaKarte before committing. Child forms are created with this
 * instance as parent; the public flags, IDs, memo and public methods are what this class exposes
 * to other code.
 */
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace CALLAZA.MAJETOK {
   /// <summary>
   /// Form class built on CALLAZA_Form. All database work goes through CALLAZA_p_Bussiness,
   /// CALLAZA_p_FormDataProcess and the SAP company object, and every multi-step write is wrapped
   /// in a company transaction that the method itself opens and closes.
   /// </summary>
   public class CALLAZA_FDPDMI :  CALLAZA.Base.Form.CALLAZA_Form {
      #region PRIVATE ATRIBUTES
      /// <summary>
      /// Name of the user table that holds the edited record. It is passed to every establish,
      /// update and delete call and to each additive value, so all writes go to the same table.
      /// </summary>
      string callaza_i_sUserTableName = "CALLAZA_MPOH";
      string callaza_i_sErrMsg = string.Empty;
      /// <summary>
      /// Flag passed to CALLAZA_m_GetInventarneCislo whenever a journal entry is built. No code in
      /// this class changes it.
      /// </summary>
      string callaza_i_sMajetok_Flag = "I";
      /// <summary>
      /// Carries the number returned by the _GetINVCislo procedure from journal-entry creation to
      /// the posting flag. CALLAZA_m_ZauctujJournalEntries sets it and writes it into Reference2.
      /// CALLAZA_m_NastavPriznakZauctovania or CALLAZA_m_UpdatePriznakZauctovania then store it on
      /// the record and reset it to empty.
      /// </summary>
      string callaza_i_sInternyDoklad = "";
      /// <summary>
      /// Memo text read from the language resources in the constructor. It is placed between the
      /// optional reversal prefix and the CALLAZA_EIC value in the header memo and in both line
      /// memos of the journal entry.
      /// </summary>
      string callaza_i_sMemoJE = "";
      /// <summary>
      /// Value of column Col3 from the row last clicked in matrix CALLAZA_MDOK. It filters the rows
      /// loaded into CALLAZA_MDOKP and is the document ID that CALLAZA_m_VymazDoklad detaches.
      /// Empty means no row is selected, and the detach button then does nothing.
      /// </summary>
      string callaza_i_sIdentifikatorMDOK = "";
      /// <summary>
      /// Set in CALLAZA_m_LoadForm from the first foreign-key item. It is substituted into the two
      /// depreciation-check queries and the account query at load time.
      /// </summary>
      string callaza_i_sIDMajetok = "";
      /// <summary>
      /// Primary key of the saved record. It is empty for a record that has not been saved yet.
      /// CALLAZA_m_OverenieDatumovPohybov substitutes -1 when it is empty, and
      /// CALLAZA_m_AktualizujPohyb and CALLAZA_m_PridajDoklad set it from the primary-key item.
      /// </summary>
      string callaza_i_sIDPohyb = "";
      /// <summary>
      /// Document ID written only through the set-only property CALLAZA_p_IDDokladu.
      /// CALLAZA_m_RefreshSumaPohybu("P") reads it to look up the document sum and then resets it
      /// to empty, so each set value is used at most once.
      /// </summary>
      string callaza_i_sIDDokladu = "";
      /// <summary>
      /// The four values below come from the single row of the account query run in
      /// CALLAZA_m_LoadForm. If that query does not return exactly one row they stay empty, and
      /// CALLAZA_m_HandleComboCPSP then writes empty strings into the account items.
      /// </summary>
      string callaza_i_sZaradenieMD = "";
      string callaza_i_sZaradenieMDFormat = "";
      string callaza_i_sZaradenieDAL = "";
      string callaza_i_sZaradenieDALFormat = "";
      /// <summary>
      /// Outcome of the save attempted when item 1 is pressed in update mode. The after-action
      /// handler reads it to cancel the event and put the form back into update mode. It is reset
      /// to true at the start of every before-action press.
      /// </summary>
      bool callaza_i_bBubbleEvent = true;
      /// <summary>
      /// Set when a document is being attached. It is exposed read/write through
      /// CALLAZA_p_PressedPridajDoklad so other code can read and reset it.
      /// </summary>
      bool callaza_i_bPressedPridajDoklad = false;
      /// <summary>
      /// The two flags record whether the CALLAZA_BMD or the CALLAZA_BDAL button opened
      /// CALLAZA_FZUO. This class only sets them to true; clearing them is left to whatever uses
      /// the public properties.
      /// </summary>
      bool callaza_i_bPressed_ZvysenieCenyUctujMD = false;
      bool callaza_i_bPressed_ZvysenieCenyUctujDAL = false;
      /// <summary>
      /// Sum of the document being detached, read by CALLAZA_m_DeleteDoklad.
      /// CALLAZA_m_RefreshSumaPohybu("V") subtracts it from CALLAZA_ESUMA, and resets it to zero
      /// when the record is already posted.
      /// </summary>
      decimal callaza_i_dZmenaSumyPohybu = 0;
      /// <summary>
      /// Number of rows the card query returned at load time. CALLAZA_m_ArchivaciaUdajov returns
      /// false when it is zero, which stops the save in CALLAZA_m_AktualizujPohyb.
      /// </summary>
      int callaza_i_iUdajeKartyCount = 0;
      /// <summary>
      /// Reference to the CALLAZA_FDPUC form created for a reversal, kept after its
      /// CALLAZA_p_Storno flag is set.
      /// </summary>
      CALLAZA_FDPUC callaza_i_clsFDPUC = null;
      int callaza_i_iRateAccuracy = 0;
      /// <summary>
      /// The next two values are copied from the add-on in the constructor. They are handed to the
      /// helpers that add currency columns to the matrices, and the accuracy also sets the rounding
      /// in CALLAZA_m_VypocitajCenu.
      /// </summary>
      bool callaza_i_bDisplayCurrencyontheRight = false;
      int callaza_i_iAccuracy = 0;
      /// <summary>
      /// Table of matrix ID, two column IDs and two further settings for each matrix. It is passed
      /// by ref to CALLAZA_m_PridajKodMenyColumns and CALLAZA_m_NastavViditelnostStlpcov, so those
      /// helpers may change its contents between calls.
      /// </summary>
      string[,] callaza_i_aCols = new string[,] {
                                                {"CALLAZA_MDOK", "Col92", "Col93", "S", ""},
                                                {"CALLAZA_MDOK", "Col102", "Col103", "S", ""},
                                                {"CALLAZA_MDOKP", "Col192", "Col193", "S", ""}
                                            };

      #region FORM SELECT
      /// <summary>
      /// SQL texts loaded by CALLAZA_m_SettingFormSelects. Callers replace the placeholders
      /// callaza_parameter, callaza_parameter1 or callaza_parameter2 with plain string Replace, so
      /// values are spliced into the SQL text as they are. They stay empty when the parent is not a
      /// CALLAZA_FDPDM.
      /// </summary>
      string callaza_i_sDM_SelectZvysenieCeny = "";
      string callaza_i_sDM_SelectSatusZvysenieCeny = "";
      string callaza_i_sDM_SelectDoklady = "";
      string callaza_i_sDM_SelectPolozky = "";
      string callaza_i_sDM_SelectSumaDokladu = "";
      string callaza_i_sDM_SelectOverenieDatumu = "";
      string callaza_i_sDM_SelectKontrolaZvysenia = "";
      string callaza_i_sDM_SelectKontrolaZauctovaniaZvysenia = "";
      string callaza_i_sDM_SelectMaximalnyDatumPohybov = "";
      string callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = "";
      string callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = "";
      string callaza_i_sDM_SelectAcctCodePreSegmentovane = "";
      /// <summary>
      /// CALLAZA_m_LoadForm fills this text's placeholder in place, overwriting the field, so
      /// CALLAZA_m_ZmenaUdajov later runs the already-filled query for the same record.
      /// </summary>
      string callaza_i_sDM_SelectUdajeKarty = "";
      /// <summary>
      /// CALLAZA_m_LoadForm also fills the placeholders of these three texts in place. The checks
      /// that use them therefore need CALLAZA_m_LoadForm to have run first, and a second load would
      /// find no placeholder left to replace.
      /// </summary>
      string callaza_i_sSelectKontrolaDanovychOdpisov = "";
      string callaza_i_sSelectKontrolaUctovnychOdpisov = "";
      string callaza_i_sSelectZaradenieUcty = "";
      string callaza_i_sSelectPocetObdobiZostavajucich = "";
      /// <summary>
      /// Update statement that CALLAZA_m_UpdatePriznakZauctovania runs through
      /// CALLAZA_m_GetDataSupply when the add-on's CALLAZA_p_Riesenie2039 option is on.
      /// </summary>
      string callaza_i_sDM_UpdatePriznakZauctovania = "";
      #endregion
      #region PARENTFORMS MEMBERS REFERENCES
      /// <summary>
      /// Typed reference to the parent form. It stays null unless the parent's exact runtime type
      /// is CALLAZA_FDPDM, and many paths check or use it without further checks.
      /// </summary>
      CALLAZA_FDPDM callaza_i_clsFDPDM = null;

      /// <summary>
      /// Matches the parent by its full type name string, so only that exact class matches and a
      /// derived class would not. The cast is made only after the names match.
      /// </summary>
      void CALLAZA_m_SettingParentForms() {
         if (this.CALLAZA_p_ParentObject != null) {
            String l_sParentType = this.CALLAZA_p_ParentObject.GetType().FullName;
            switch (l_sParentType) {
               case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                  callaza_i_clsFDPDM = (CALLAZA_FDPDM)this.CALLAZA_p_ParentObject;
                  break;
            }
         }
      }
      #endregion
      #region FORMS SELECTS

      /// <summary>
      /// Loads every SQL text from CALLAZA_p_SqlSourceFileName by position. It uses the same
      /// parent-type test as CALLAZA_m_SettingParentForms, so both references and queries exist
      /// only for a CALLAZA_FDPDM parent.
      /// </summary>
      void CALLAZA_m_SettingFormSelects() {
         if (this.CALLAZA_p_ParentObject != null) {
            String l_sParentType = this.CALLAZA_p_ParentObject.GetType().FullName;
            switch (l_sParentType) {
               case "CALLAZA.MAJETOK.CALLAZA_FDPDM":
                  // The numbers are positions of statements in the form's XML SQL source. Each
                  // field must point at the statement its callers expect, so changing an index
                  // changes which query runs.
                  callaza_i_sDM_SelectZvysenieCeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
                  callaza_i_sDM_SelectSatusZvysenieCeny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
                  callaza_i_sDM_SelectDoklady = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
                  callaza_i_sDM_SelectPolozky = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 5);
                  callaza_i_sDM_SelectSumaDokladu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 16);
                  callaza_i_sDM_SelectOverenieDatumu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 7);
                  callaza_i_sDM_SelectKontrolaZvysenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 8);
                  callaza_i_sDM_SelectKontrolaZauctovaniaZvysenia = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 9);
                  callaza_i_sDM_SelectMaximalnyDatumPohybov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 11);
                  callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 12);
                  callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 13);
                  callaza_i_sDM_SelectAcctCodePreSegmentovane = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 14);
                  callaza_i_sDM_SelectUdajeKarty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 15);
                  callaza_i_sSelectKontrolaDanovychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 17);
                  callaza_i_sSelectKontrolaUctovnychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 18);
                  callaza_i_sSelectZaradenieUcty = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 19);
                  callaza_i_sSelectPocetObdobiZostavajucich = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 20);
                  callaza_i_sDM_UpdatePriznakZauctovania = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 21);
                  break;
            }
         }
      }
      #endregion
      #endregion

      #region CONSTRUCTOR - INICIALIZÁCIA ATRIBUTOV CALLAZA_TRZ
      /// <summary>
      /// Builds the form on top of the base class, then reads the journal memo text, the parent,
      /// the SQL texts and the rate and display settings.
      /// </summary>
      public CALLAZA_FDPDMI( CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
         : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject) {
         // Must be assigned before anything else here, because CALLAZA_p_AddOn and
         // CALLAZA_p_Bussiness both read this field and the calls below depend on them.
         callaza_i_clsAddOn = callaza_a_clsAddOn;

         // Looks up the message with key CALLAZA_FDPDMI_01 for this add-on and form name. It is
         // kept as the fixed memo part of every journal entry.
         this.callaza_i_sMemoJE = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_a_sFormName, "CALLAZA_FDPDMI_01");

         // The parent reference is resolved before the SQL texts are loaded. Each method repeats
         // its own parent-type test, so either can run without the other.
         this.CALLAZA_m_SettingParentForms();
         this.CALLAZA_m_SettingFormSelects();

         string l_sRateAccuracy = "";
         // Reads the RateAccuracy admin setting into a string. Int32.Parse throws FormatException
         // if the setting comes back empty or non-numeric, which aborts construction.
         this.CALLAZA_p_Bussiness.CALLAZA_m_GetAdminInfo("RateAccuracy", ref l_sRateAccuracy);
         this.callaza_i_iRateAccuracy = Int32.Parse(l_sRateAccuracy);
         this.callaza_i_bDisplayCurrencyontheRight = this.CALLAZA_p_AddOn.CALLAZA_p_DisplayCurrencyontheRight;
         this.callaza_i_iAccuracy = this.CALLAZA_p_AddOn.CALLAZA_p_TotalsAccuracy;
      }
      #endregion

      #region PRIVATE PROPERTIES MEMBERS
      /// <summary>
      /// Add-on instance given to the constructor. The public properties read it, and through it
      /// reach the business layer and the SAP application.
      /// </summary>
      CALLAZA_AddOn callaza_i_clsAddOn;
      #endregion

      #region PUBLIC PROPERTIES MEMBER
      public CALLAZA_AddOn CALLAZA_p_AddOn { get { return callaza_i_clsAddOn; } }

      /// <summary>
      /// Business helper reached through the add-on. Every query, stored-procedure call and date
      /// conversion in this class goes through it.
      /// </summary>
      public CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; } }

      public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM { get { return callaza_i_clsFDPDM; } }
      /// <summary>
      /// Read/write flag set by CALLAZA_m_PridajDoklad before it opens CALLAZA_FZDOK.
      /// </summary>
      public bool CALLAZA_p_PressedPridajDoklad {
         get { return callaza_i_bPressedPridajDoklad; }
         set { callaza_i_bPressedPridajDoklad = value; }
      }
      /// <summary>
      /// Read/write access to callaza_i_sIDMajetok. CALLAZA_m_LoadForm overwrites it from the first
      /// foreign-key item.
      /// </summary>
      public string CALLAZA_p_IDMajetok {
         get { return callaza_i_sIDMajetok; }
         set { callaza_i_sIDMajetok = value; }
      }
      /// <summary>
      /// Read/write access to callaza_i_sIDPohyb. CALLAZA_m_LoadForm copies it from the parent when
      /// an existing record is opened.
      /// </summary>
      public string CALLAZA_p_IDPohyb {
         get { return callaza_i_sIDPohyb; }
         set { callaza_i_sIDPohyb = value; }
      }
      /// <summary>
      /// Set-only, so the value can be handed in but not read back.
      /// CALLAZA_m_RefreshSumaPohybu("P") needs it to be non-empty to look up the document sum.
      /// </summary>
      public string CALLAZA_p_IDDokladu { set { callaza_i_sIDDokladu = value; } }
      public bool CALLAZA_p_PressedZvysenieCenyUctujMD {
         get { return callaza_i_bPressed_ZvysenieCenyUctujMD; }
         set { callaza_i_bPressed_ZvysenieCenyUctujMD = value; }
      }
      public bool CALLAZA_p_PressedZvysenieCenyUctujDAL {
         get { return callaza_i_bPressed_ZvysenieCenyUctujDAL; }
         set { callaza_i_bPressed_ZvysenieCenyUctujDAL = value; }
      }
      /// <summary>
      /// Read-only memo text for other code that builds its own texts from it.
      /// </summary>
      public string CALLAZA_p_MemoJE { get { return this.callaza_i_sMemoJE; } }
      /// <summary>
      /// Converted value of item CALLAZA_EDPOH. It is used as the date parameter of _VypocetNaKarte
      /// and in the remaining-periods query.
      /// </summary>
      public string CALLAZA_p_DatumPohybu { get { return this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted; } }
      #endregion
      #region HANDLE EVENTS
      /// <summary>
      /// Fills the form before the base load logic runs, so that logic sees the loaded item values
      /// and mode.
      /// </summary>
      protected override void CALLAZA_m_FormLoadEvent() {
         this.CALLAZA_m_LoadForm();

         base.CALLAZA_m_FormLoadEvent();
      }

      /// <summary>
      /// When the record was only established and never saved, closing the form deletes it by its
      /// primary key, so no empty row stays in CALLAZA_MPOH. The base handler then decides the
      /// event's outcome.
      /// </summary>
      protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
         if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished) {
            this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
         }
         base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }
      /// <summary>
      /// Routes button presses before SAP handles them. Any exception from a handler is shown in a
      /// message box instead of propagating. The base handler always runs in finally and alone sets
      /// BubbleEvent, so the press is never cancelled here.
      /// </summary>
      protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
         this.callaza_i_bBubbleEvent = true;
         try {
            switch (pVal.ItemUID) {
               // In update mode, item 1 first runs the whole validate-and-save chain. A failure is
               // only noted in callaza_i_bBubbleEvent and acted upon in the after-action handler.
               case "1":
                  if (pVal.FormMode == (int) SAPbouiCOM.BoFormMode.fm_UPDATE_MODE && !(this.CALLAZA_m_AktualizujPohyb())) {
                     this.callaza_i_bBubbleEvent = false;
                  }
                  break;
               // Deletes the record after its own checks.
               case "CALLAZA_BVP":
                  CALLAZA_m_VymazPohyb();
                  break;
               // Opens the attach-document form when the record exists in the database.
               case "CALLAZA_BPD":
                  CALLAZA_m_PridajDoklad();
                  break;
               // Detaches the document selected in CALLAZA_MDOK.
               case "CALLAZA_BVD":
                  CALLAZA_m_VymazDoklad();
                  break;
               // Both account buttons share one handler, and the form is switched to update mode
               // even when the handler only showed an error because CALLAZA_CPSP was empty.
               case "CALLAZA_BMD":
               case "CALLAZA_BDAL":
                  CALLAZA_m_HandleUctovnictvo(pVal.ItemUID);
                  base.CALLAZA_m_ModeUpdate();
                  break;
               // Posting is allowed only in OK mode, meaning no unsaved edits; otherwise message
               // CALLAZA_m_Oznam_01 is shown.
               case "CALLAZA_BZP":
                  if (pVal.FormMode == (int) SAPbouiCOM.BoFormMode.fm_OK_MODE) {
                     CALLAZA_m_ZauctujPohyb();
                  } else {
                     this.CALLAZA_m_Oznam("CALLAZA_m_Oznam_01");
                  }
                  break;
               // Starts the reversal of an already-posted record.
               case "CALLAZA_BSP":
                  CALLAZA_m_StornoPohybu();
                  break;
            }
         } catch (Exception ex) {
            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox((ex.Message), 1, "", "", "");
         } finally {
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
         }
      }

      /// <summary>
      /// Runs after SAP handled a press. BubbleEvent starts as true, and the base handler runs only
      /// while it is still true.
      /// </summary>
      protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
         BubbleEvent = true;
         switch (pVal.ItemUID) {
            // Toggling CALLAZA_HZPO enables or resets CALLAZA_EUPR2 and marks the checkbox as
            // changed so the next update writes it.
            case "CALLAZA_HZPO":
               this.CALLAZA_m_SetItemsEnablePocetObdobi();
               this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
               break;

            // When the save in the before-action step failed but SAP already moved the form to OK
            // mode, the event is cancelled and update mode is restored, so the edits stay pending
            // and can be saved again.
            case "1":
               if (!this.callaza_i_bBubbleEvent && pVal.FormMode==(int) SAPbouiCOM.BoFormMode.fm_OK_MODE) {
                  BubbleEvent = false;
                  this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
               }
               break;
         }
         if (BubbleEvent) {
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
         }
      }
      /// <summary>
      /// Handles clicks on the document matrix. The base handler runs for every click.
      /// </summary>
      protected override void CALLAZA_m_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
         switch (pVal.ItemUID) {
            case "CALLAZA_MDOK":
               // Clicks on a row number of zero or less are ignored.
               if (pVal.Row > 0) {
                  CALLAZA_Matrix l_clsMatrixDoklady = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                  CALLAZA_Matrix l_clsMatrixPolozky = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
                  // Clears the item matrix before the form is frozen, then keeps the form frozen
                  // while the rows for the clicked document are loaded.
                  l_clsMatrixPolozky.CALLAZA_m_Clear();
                  this.CALLAZA_p_SboForm.Freeze(true);
                  // Remembers the clicked document ID, which CALLAZA_m_VymazDoklad later needs.
                  callaza_i_sIdentifikatorMDOK = l_clsMatrixDoklady.CALLAZA_m_GetCellValue("Col3", pVal.Row);
                  // The item query is filtered by both the document ID and the current record's
                  // ID.
                  string l_sDM_SelectPolozky = callaza_i_sDM_SelectPolozky.Replace("callaza_parameter1", this.callaza_i_sIdentifikatorMDOK);
                  l_sDM_SelectPolozky = l_sDM_SelectPolozky.Replace("callaza_parameter2", this.CALLAZA_p_IDPohyb);
                  l_clsMatrixPolozky.CALLAZA_m_SetMatrixFromDataSupply(l_sDM_SelectPolozky);
                  // Adds the currency columns to CALLAZA_MDOKP using the current accuracy and the
                  // currency-position setting.
                  this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOKP", this.CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
                  l_clsMatrixPolozky.CALLAZA_m_SelectionModeAuto();
                  l_clsMatrixPolozky.CALLAZA_m_Update();
                  this.CALLAZA_p_SboForm.Freeze(false);
               }
               break;
         }
         base.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }
      /// <summary>
      /// Recalculates dependent fields when certain edit fields lose focus with a changed value.
      /// Every validated item is then marked as changed so the next record update includes it.
      /// </summary>
      protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
         switch (pVal.ItemUID) {
            // A changed CALLAZA_ESUMA recomputes CALLAZA_ESUMSM through the rate; a changed
            // CALLAZA_ESUMSM does the reverse.
            case "CALLAZA_ESUMA":
               if (pVal.ItemChanged) {
                  this.CALLAZA_m_VypocitajCenu("FM");
               }
               break;
            case "CALLAZA_ESUMSM":
               if (pVal.ItemChanged) {
                  this.CALLAZA_m_VypocitajCenu("SM");
               }
               break;
            // A changed CALLAZA_EDPOH copies the new date into CALLAZA_EUPOD. When CALLAZA_CUP
            // equals "3" it also reruns the schedule recalculation for "U".
            case "CALLAZA_EDPOH":
               if (pVal.ItemChanged) {
                  this.CALLAZA_m_NastavDatumUplatnenia(pVal.ItemUID, false);
                  if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3") {
                     this.CALLAZA_m_PrepocetCasovehoPlanu("U", true);
                  }
               }
               break;
            // A changed CALLAZA_EUPR2 reruns the schedule recalculation without the date-change
            // flag.
            case "CALLAZA_EUPR2":
               if (pVal.ItemChanged) {
                  this.CALLAZA_m_PrepocetCasovehoPlanu("U", false);
               }
               break;
         }
         // Marks the validated item whether or not it changed, so CALLAZA_p_ItemsChanged may list
         // items with unchanged values.
         this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
         base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }
      /// <summary>
      /// Selecting a value in CALLAZA_CPSP reloads the account items. Every combo selection is
      /// marked as changed for the next update.
      /// </summary>
      protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
         switch (pVal.ItemUID) {
            case "CALLAZA_CPSP":
               this.CALLAZA_m_HandleComboCPSP(pVal);             
               break;
         }

         this.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
         
         base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }
      /// <summary>
      /// Tracks the focused item. The Count check skips focus events that arrive while the item
      /// collection is still empty.
      /// </summary>
      protected override void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
         if (this.CALLAZA_p_Items.Count > 0) {
            this.CALLAZA_p_FocusedItem = this.CALLAZA_p_Items[pVal.ItemUID];
         }
         base.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }
      #endregion
   
      #region PRIVATE METHODS
      /// <summary>
      /// Sets up the form after it is created. With a CALLAZA_FDPDM parent it either establishes a
      /// new record or loads the existing one. It then sets currency and schedule visibility, fills
      /// the query placeholders that need the foreign key, and loads the default accounts. Errors
      /// are rethrown with the form and method name prefixed; the other methods use the same
      /// pattern, so the message shows the call path.
      /// </summary>
      private void CALLAZA_m_LoadForm() {
         CALLAZA_DataSupply l_clsDataSupply = null;
         try {
            // Turns off all six toolbar icons handled by the base class for this form.
            base.CALLAZA_m_SwitchToolBarIcons(false,
                                          false,
                                          false,
                                          false,
                                          false,
                                          false);
            if (this.CALLAZA_p_ParentFormFDPDM != null) {               
               // Overwrites the field with the filled query, so later calls to
               // CALLAZA_m_ZmenaUdajov read the same parent's rows.
               callaza_i_sDM_SelectUdajeKarty = callaza_i_sDM_SelectUdajeKarty.Replace("callaza_parameter", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
               l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectUdajeKarty);
               // Stores the row count that later decides whether CALLAZA_m_ArchivaciaUdajov allows
               // a save.
               this.callaza_i_iUdajeKartyCount = l_clsDataSupply.CALLAZA_p_Rows.Count;
               // The parent flag selects new-record mode. Values are copied from the parent's
               // items, with CALLAZA_EUPR going into both CALLAZA_EUPR1 and CALLAZA_EUPR2, so the
               // two start equal and no period change is seen yet.
               if (this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov) {
                  this.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                  this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                  this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value;
                  this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_Value;
                  this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EUPR"].CALLAZA_p_Value;
                  this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_Value;
                  this.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_Value;
                  this.CALLAZA_p_Items["CALLAZA_EMNS"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                  // The rate is taken from the first card row only when the card query returned
                  // rows; otherwise CALLAZA_EKURZ keeps its previous value.
                  if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0) {
                     this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted = l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
                  }

                  String l_sPrimaryKey = "";
                  // Establishes a record in CALLAZA_MPOH and writes the generated key into the
                  // primary-key item. On error the message is shown and the form stays open
                  // without a key.
                  CALLAZA_RecordResult l_clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out l_sPrimaryKey, null, null);
                  if (!l_clsRecordResult.CALLAZA_p_IsError) {
                     this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = l_sPrimaryKey;
                  } else {
                     this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                  }
                  // Clears the parent's flag so that the next time this form is opened from the
                  // parent, it loads an existing record instead of creating one.
                  this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov = false;
               } else {
                  // Existing-record mode fills the items from the record chosen by the parent's
                  // record ID and ID. It then reloads the document matrix, locks the fields if the
                  // record is posted, and runs the date step with load set, which only parses
                  // CALLAZA_EDPOH.
                  this.CALLAZA_p_IDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
                  string l_sDM_SelectZvysenieCeny = callaza_i_sDM_SelectZvysenieCeny.Replace("callaza_parameter1", this.CALLAZA_p_IDPohyb);
                  l_sDM_SelectZvysenieCeny = l_sDM_SelectZvysenieCeny.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
                  this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(l_sDM_SelectZvysenieCeny);
                  this.CALLAZA_m_RefreshDoklady();                                    
                  this.CALLAZA_m_SetItemsEnableZauctovane();
                  this.CALLAZA_m_NastavDatumUplatnenia("CALLAZA_EDPOH", true);
               }

               // The system-currency fields and matrix columns are shown only when local and
               // system currency differ and the add-on's CALLAZA_p_EnableEvidenciaSM option is on.
               // Otherwise the columns are hidden through the same helper.
               if (this.CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM) {
                  this.CALLAZA_p_Items["CALLAZA_LSUMSM"].CALLAZA_p_SboItem.Visible = true;
                  this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_SboItem.Visible = true;

                  this.CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_SboItem.Visible = true;
                  this.CALLAZA_p_Items["CALLAZA_EMNSS"].CALLAZA_p_Value = this.CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                  this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem.Visible = true;

                  this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 80);
               } else {
                  this.CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(this.CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
               }

               // Applies the CALLAZA_HZPO rule to CALLAZA_EUPR2 after the values are loaded.
               CALLAZA_m_SetItemsEnablePocetObdobi();

               bool l_bVisible = false;
               // The whole schedule group of labels and fields is visible only when CALLAZA_CUP
               // equals "3".
               if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3") {
                  l_bVisible = true;
               }

               this.CALLAZA_p_Items["CALLAZA_LUP"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_LUPR"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_LCOD"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_LCDO"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_LUPOD"].CALLAZA_p_SboItem.Visible = l_bVisible;
               this.CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_SboItem.Visible = l_bVisible;

               // Puts the form into OK mode once its items have been filled.
               this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
            }
            // Runs even without a CALLAZA_FDPDM parent and reads the first foreign-key item, which
            // must therefore exist.
            this.callaza_i_sIDMajetok = this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value;
            this.callaza_i_sSelectKontrolaDanovychOdpisov = this.callaza_i_sSelectKontrolaDanovychOdpisov.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
            this.callaza_i_sSelectKontrolaUctovnychOdpisov = this.callaza_i_sSelectKontrolaUctovnychOdpisov.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
            this.callaza_i_sSelectZaradenieUcty = this.callaza_i_sSelectZaradenieUcty.Replace("callaza_parameter1", this.callaza_i_sIDMajetok);
            DataTable l_clsDT = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectZaradenieUcty);
            // Default accounts are taken only when exactly one row is returned; no row or several
            // rows leave them empty.
            if (l_clsDT.Rows.Count == 1) {
               callaza_i_sZaradenieMD = l_clsDT.Rows[0]["U_CALLAZA_MD"].ToString();
               callaza_i_sZaradenieMDFormat = l_clsDT.Rows[0]["U_CALLAZA_MD_Format"].ToString();
               callaza_i_sZaradenieDAL = l_clsDT.Rows[0]["U_CALLAZA_DAL"].ToString();
               callaza_i_sZaradenieDALFormat = l_clsDT.Rows[0]["U_CALLAZA_DAL_Format"].ToString();
            }

            // Unless the add-on's CALLAZA_p_CLCReq value is "CZ", the value T is removed from the
            // CALLAZA_CPSP combo, so it cannot be chosen.
            if (this.CALLAZA_p_AddOn.CALLAZA_p_CLCReq != "CZ") {
               ((SAPbouiCOM.ComboBox)(this.CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_SboComboBox)).ValidValues.Remove("T", SAPbouiCOM.BoSearchKey.psk_ByValue);
            }
         } catch (Exception ex) {
            // Wraps the error with the form and method name. The finally block disposes the card
            // data supply whether or not an error occurred.
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message));
         } finally {
            if (l_clsDataSupply != null) {
               l_clsDataSupply.Dispose();
            }
         }
      }
      //Vráti inventárne číslo
      string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag) {
         // Runs the _GetINVCislo procedure with the given flag and returns the third column of the
         // first result row. On a procedure error or an empty result it shows the error
         // description and returns an empty string, which then goes into the journal references.
         string retVal = "";
         try {
            ArrayList param = new ArrayList();
            param.Add(callaza_a_sDM_Flag);

            // The procedure name is built from the add-on prefix and code, like every procedure
            // call in this class.
            CALLAZA_ResultSP l_clsRS = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", param);
            if (!l_clsRS.CALLAZA_p_IsError && !l_clsRS.CALLAZA_p_IsResultTableNullRows) {
               retVal = l_clsRS.CALLAZA_p_ResultTable.Rows[0][2].ToString();
            } else {
               this.CALLAZA_p_SboApplication.MessageBox(l_clsRS.CALLAZA_p_ErrorDescription, 1, "", "", "");
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + ex.Message));
         }
         return retVal;
      }

      /// <summary>
      /// Deletes the record through _DeleteZhodnotenieDM, passing the record ID, the foreign-key ID
      /// and a marker ("V" from delete, "S" from reversal). It then recalculates through
      /// _VypocetNaKarte and commits or rolls back. It always ends the transaction itself,
      /// including one a caller opened.
      /// </summary>
      void CALLAZA_m_DeleteZvysenieCeny(int callaza_a_iPohybID, int callaza_a_iMajetokID, string callaza_a_sPriznak) {
         try {
            ArrayList param = new ArrayList();
            param.Add(callaza_a_iPohybID);
            param.Add(callaza_a_iMajetokID);
            param.Add(callaza_a_sPriznak);

            // Joins a transaction the caller already opened, as CALLAZA_m_SpracujZauctovanie does,
            // and opens one only when none is active.
            if (!this.CALLAZA_p_SboCompany.InTransaction) {
               this.CALLAZA_p_SboCompany.StartTransaction();
            }
            CALLAZA_ResultSP l_clsRS = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZhodnotenieDM", param);
            if (l_clsRS.CALLAZA_p_IsError) {
               throw (new Exception(l_clsRS.CALLAZA_p_ErrorDescription));
            } else {
               // Recalculates with flag "Y" inside the same transaction. A failure rolls back the
               // delete as well and shows the message.
               l_clsRS = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");
               if (l_clsRS.CALLAZA_p_IsError) {
                  this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                  this.CALLAZA_p_SboApplication.MessageBox(l_clsRS.CALLAZA_p_ErrorDescription, 1, "", "", "");
               } else {
                  this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
               }
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteZvysenieCeny :: " + ex.Message));
         } finally {
            // Any transaction still open after an exception is rolled back before the wrapped
            // error propagates.
            if (this.CALLAZA_p_SboCompany.InTransaction)
               this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
         }
      }

      /// <summary>
      /// Reads the sum of the document being detached into callaza_i_dZmenaSumyPohybu, then removes
      /// it through _DeleteKartaMajetku. It neither opens nor ends a transaction, so the caller
      /// decides whether the delete is committed.
      /// </summary>
      void CALLAZA_m_DeleteDoklad(int callaza_a_iMajetokID, int callaza_a_iDokladID) {
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;
         try {
            // The sum query is filtered by item CALLAZA_EPOH@ and the document ID. With no row,
            // the previous value of callaza_i_dZmenaSumyPohybu is kept.
            string l_sSql = this.callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", this.CALLAZA_p_Items["CALLAZA_EPOH@"].CALLAZA_p_Value);
            l_sSql = l_sSql.Replace("callaza_parameter2", callaza_a_iDokladID.ToString());
            l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSql);
            if (l_clsDS.CALLAZA_p_Rows.Count > 0) {
               this.callaza_i_dZmenaSumyPohybu = CALLAZA_m_ParseDecimal(l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
            }

            // The procedure receives the foreign-key ID, the fixed value "3", the document ID and
            // an empty string. A reported error is thrown and rewrapped with the method name.
            ArrayList param = new ArrayList();
            param.Add(callaza_a_iMajetokID);
            param.Add("3");
            param.Add(callaza_a_iDokladID);
            param.Add("");

            CALLAZA_ResultSP l_clsRS = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", param);
            if (l_clsRS.CALLAZA_p_IsError) {
               throw (new Exception(l_clsRS.CALLAZA_p_ErrorDescription));
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteDoklad :: " + ex.Message));
         } finally {
            if (l_clsDS != null) {
               l_clsDS.Dispose();
            }
         }
      }

      /// <summary>
      /// Calls _StornoKartaMajetku with the foreign-key ID, the fixed value "2", the record ID and
      /// the current user's signature. On error it shows the message and returns false.
      /// </summary>
      private Boolean CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID) {
         Boolean retVal = false;
         try {
            ArrayList param = new ArrayList();
            param.Add(callaza_a_iMajetokID);
            param.Add("2");
            param.Add(callaza_a_iPohybID);
            param.Add(this.CALLAZA_p_SboCompany.UserSignature);

            CALLAZA_ResultSP l_clsRS = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", param);
            if (l_clsRS.CALLAZA_p_IsError) {
               this.CALLAZA_p_SboApplication.MessageBox(l_clsRS.CALLAZA_p_ErrorDescription, 1, "", "", "");
            } else {
               retVal = true;
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + ex.Message));
         }
         return retVal;
      }

      /// <summary>
      /// Runs _VypocetNaKarte with the foreign-key ID, the add-on code, the CALLAZA_EDPOH date, the
      /// given flag and the record's primary key. It leaves the transaction open for the caller to
      /// commit or roll back.
      /// </summary>
      CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, String callaza_a_sPrepocetOdpisov) {
         CALLAZA_ResultSP retVal;
         try {
            // Opens a transaction only when none is active, so the calculation joins the caller's
            // open work.
            if (!this.CALLAZA_p_SboCompany.InTransaction) this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.StartTransaction();
            ArrayList aParam = new ArrayList();
            aParam.Add(callaza_a_iMajetokID);
            aParam.Add(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
            aParam.Add(this.CALLAZA_p_DatumPohybu);
            aParam.Add(callaza_a_sPrepocetOdpisov);
            aParam.Add(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
            retVal = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte" ,aParam);
         } catch (Exception ex) {
            // Any exception becomes a fresh result object carrying the message, so callers receive
            // a result instead of an exception.
            retVal = new CALLAZA_ResultSP();
            retVal.CALLAZA_p_ErrorMsg = ex.Message;
         }
         return retVal;
      }

      /// <summary>
      /// Returns the first column of the first row of the status query for the given key, or an
      /// empty string when no row exists. CALLAZA_m_VymazPohyb requires "N" and
      /// CALLAZA_m_PridajDoklad requires any non-empty value.
      /// </summary>
      string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey) {
         string retVal = "";
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDS = null;
         try {
            string l_sSql = callaza_i_sDM_SelectSatusZvysenieCeny.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
            l_clsDS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSql);
            if (l_clsDS.CALLAZA_p_Rows.Count > 0) {
               retVal = l_clsDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + ex.Message));
         } finally {
            if (l_clsDS != null) {
               l_clsDS.Dispose();
            }
         }
         return retVal;
      }
      
      /// <summary>
      /// Saves the record when item 1 is pressed in update mode. It runs seven checks in a fixed
      /// order, stopping at the first failure with its message. It then archives, updates the row
      /// with retries and, if schedule data changed, recalculates and commits. It returns true only
      /// after a commit or after an update where nothing further was needed, and a transaction
      /// still open at the end is always rolled back with false.
      /// </summary>
      private bool CALLAZA_m_AktualizujPohyb()
      {
         bool retVal = false;
         try
         {
             string l_sErrMsg = "";
             // Checks run in this order: mandatory items, date validity, account resolution (which
             // also fills CALLAZA_EMD1 and CALLAZA_EDAL1), movement-date bounds with the upper
             // bound, acquisition-period rules, depreciation dates, and remaining periods.
             if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref l_sErrMsg)) {
              if (CALLAZA_m_OvereniePlatnostiDatumu(out l_sErrMsg)) {
                 if (CALLAZA_m_NastavenieUctov(out l_sErrMsg)) {
                    if (CALLAZA_m_OverenieDatumovPohybov(out l_sErrMsg, true)) {
                        if (CALLAZA_m_OverenieDatumuNaRokObstarania(out l_sErrMsg)) {
                           if (CALLAZA_m_KontrolaDatumuOdpisov(out l_sErrMsg)) {
                              if (CALLAZA_m_OverenieRozne(out l_sErrMsg, "PocetObdobiZostavajucich")) {
                                 // Opens the transaction used for archiving, the update and the
                                 // recalculation. When archiving returns false, nothing more
                                 // happens and the finally block rolls it back.
                                 this.CALLAZA_p_SboCompany.StartTransaction();
                                 if (CALLAZA_m_ArchivaciaUdajov()) {
                                    // Additive values are written along with the changed items.
                                    // U_CALLAZA_PPOH is always set to I, and U_CALLAZA_PZAU and
                                    // U_CALLAZA_LOCK are set to N only while the record is not yet
                                    // posted.
                                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", this.callaza_i_sUserTableName, "U_CALLAZA_PPOH", "I");
                                    if (!CALLAZA_m_JeZauctovanieZvysenie(out l_sErrMsg)) {
                                       this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", this.callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
                                       this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", this.callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                                    }                            

                                    // Retries the update up to CALLAZA_p_OpakujPar times while the
                                    // error description contains -2039. Any other outcome ends the
                                    // loop. If a failed update ended the transaction, the next
                                    // pass opens a new one and repeats archiving first.
                                    int l_iOpakovaciPar = this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                    CALLAZA_RecordResult l_clsRecordResult = null;
                                    while (l_iOpakovaciPar > 0) {
                                       if (!CALLAZA_p_SboCompany.InTransaction) {
                                          this.CALLAZA_p_SboCompany.StartTransaction();
                                          if (!CALLAZA_m_ArchivaciaUdajov()) break;
                                       }
                                       l_clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_Items.CALLAZA_p_ItemsChanged, this.CALLAZA_p_AdditiveValues);
                                       if (l_clsRecordResult.CALLAZA_p_IsError && l_clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039")) {
                                          l_iOpakovaciPar -= 1;
                                          // The wait grows with each failure. With
                                          // CALLAZA_p_OpakujPar 3 the waits are 2000, 4000 and
                                          // 6000 ms, and the loop ends after the third failure.
                                          System.Threading.Thread.Sleep(((this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - l_iOpakovaciPar) * 2000)); //postupne sa cas uspatia bude stale predlzovat
                                       } else {
                                          l_iOpakovaciPar = 0;
                                       }
                                    }

                                    // The additive values are cleared after the loop, so they are
                                    // not written again by a later update.
                                    this.CALLAZA_p_AdditiveValues.Clear();
                                    if (l_clsRecordResult.CALLAZA_p_IsError) {
                                       this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                    } else {
                                       retVal = true;
                                       // From here on the record counts as saved, so the date
                                       // checks exclude this record by its key.
                                       this.callaza_i_sIDPohyb = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                       // Ak v pohybe došlo ku zmene údajov, ktoré sú ovplyvňujúce odpisy, treba vykonať aj prepočet na karte
                                       if (CALLAZA_m_ZmenaUdajov()) {
                                          // After the schedule data changed, CALLAZA_EUPR1 takes
                                          // the new period count, so the next save compares
                                          // against it. The commit happens only on this branch; if
                                          // CALLAZA_m_ZmenaUdajov returns false, the finally block
                                          // rolls back and returns false.
                                          this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value;
                                          if (!CALLAZA_m_JeZauctovanieZvysenie(out l_sErrMsg)) {
                                             // A posted record is committed without recalculation;
                                             // otherwise a recalculation error rolls everything
                                             // back and returns false.
                                             CALLAZA_ResultSP l_clsRS = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");
                                             if (l_clsRS.CALLAZA_p_IsError) {
                                                retVal = false;
                                                this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                                                this.CALLAZA_p_SboApplication.MessageBox(l_clsRS.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                             } else {
                                                this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                             }
                                          } else {
                                             this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                                          }
                                       }
                                       // The parent form is refreshed only after a successful
                                       // commit.
                                       if (retVal) {
                                          this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                       }
                                    }
                                 }
                              } else {
                                 this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
                              }
                           } else {
                              this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
                           }
                        } else {
                           this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
                        }
                    } else {
                       this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
                    }
                 } else {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
                 }
              } else {
                 this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
              }
            } else {
               this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
            }
         }
         catch (Exception ex)
         {
             this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb :: " + ex.Message, 1, "", "", "");
         }
         finally
         {
            // Any transaction still open here means the work was not committed. It is rolled back
            // and the result forced to false.
            if (CALLAZA_p_SboCompany.InTransaction) {
               retVal = false;
               this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
            }
         }
         return retVal;
      }

      /// <summary>
      /// Deletes the record only when its status is "N" and the date, movement-date (without the
      /// upper bound) and depreciation checks pass. It then refreshes the parent and closes the
      /// form, even when the delete's recalculation was rolled back and reported.
      /// </summary>
      private void CALLAZA_m_VymazPohyb()
      {
         if (CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N") {
            if (CALLAZA_m_OvereniePlatnostiDatumu(out callaza_i_sErrMsg)) {
               if (CALLAZA_m_OverenieDatumovPohybov(out callaza_i_sErrMsg, false)) {
                  if (CALLAZA_m_KontrolaDatumuOdpisov(out callaza_i_sErrMsg)) {
                     CALLAZA_m_DeleteZvysenieCeny(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "V");
                     this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                     this.CALLAZA_p_SboForm.Close();
                  } else {
                     this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                  }
               } else {
                  this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
               }
            } else {
               this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
         } else {
            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");
            this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
         }
      }

      /// <summary>
      /// Starts a reversal of a posted record. It requires the record to be posted, a valid date,
      /// no later records and no later posted depreciation, plus journal-entry permission. It then
      /// opens CALLAZA_FDPUC with its reversal flag set. The finally block always unfreezes and
      /// updates the form.
      /// </summary>
      private void CALLAZA_m_StornoPohybu()
      {
         string l_sErrMsg = "";
         string C_DM_SelectDlhyOdpisSNeskorsimDat = "";

         try
         {
            // The reversal applies only to posted records; for others message
            // CALLAZA_m_StornoPohybu_03 is shown.
            if (CALLAZA_m_JeZauctovanieZvysenie(out l_sErrMsg))
            {
                if (CALLAZA_m_OvereniePlatnostiDatumu(out l_sErrMsg))
                {
                    // Counts later records for the same foreign key, excluding this record. The
                    // count must be "0".
                    C_DM_SelectDlhyOdpisSNeskorsimDat = callaza_i_sDM_SelectStornoPohybySNeskorsimDatumom.Replace("callaza_parameter1", CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                    C_DM_SelectDlhyOdpisSNeskorsimDat = C_DM_SelectDlhyOdpisSNeskorsimDat.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                    if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(C_DM_SelectDlhyOdpisSNeskorsimDat) == "0")
                    {
                       // Second count query, built from the later-posted-depreciation text with
                       // only callaza_parameter2 replaced. It must also return "0".
                       C_DM_SelectDlhyOdpisSNeskorsimDat = callaza_i_sDM_SelectStornoZauctovaneOdpisySNeskorsimDatumom.Replace("callaza_parameter2", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                       if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(C_DM_SelectDlhyOdpisSNeskorsimDat) == "0")
                       {   
                           if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
                           {
                               this.CALLAZA_p_SboForm.Freeze(true);
                               // Freezes the form, opens the posting form with this form as
                               // parent, and marks it as a reversal.
                               callaza_i_clsFDPUC = (CALLAZA_FDPUC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                               callaza_i_clsFDPUC.CALLAZA_p_Storno = true;
                           }
                       }
                       else
                       {
                          callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_02");
                          this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                       }

                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_01");
                       this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                   this.CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
                }
            }
            else
            {
               callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_StornoPohybu_03");
               this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
         } catch (Exception ex) {
            throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_StornoPohybu :: " + ex.Message);
         } finally {
            this.CALLAZA_p_SboForm.Freeze(false);
            this.CALLAZA_p_SboForm.Update();
         }
      }
      /// <summary>
      /// Opens CALLAZA_FZDOK only when the record exists in the database, shown by a non-empty
      /// status. It first sets the pressed flag and the record ID that other code reads through the
      /// public properties.
      /// </summary>
      private void CALLAZA_m_PridajDoklad() {
         if (CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) != "") {
            callaza_i_bPressedPridajDoklad = true;
            callaza_i_sIDPohyb = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDOK", this);
         } else {
            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PridajDoklad_01");
            this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
         }
      }

      /// <summary>
      /// Detaches the selected document inside a transaction. It deletes the document, lowers the
      /// record sum, clears the selection and reloads the matrix and the parent. On an exception
      /// the transaction is rolled back before the wrapped error is rethrown.
      /// </summary>
      private void CALLAZA_m_VymazDoklad() {
         try {
            // Does nothing without a CALLAZA_FDPDM parent or without a document row clicked in
            // CALLAZA_MDOK.
            if (CALLAZA_p_ParentFormFDPDM != null && callaza_i_sIdentifikatorMDOK != "") {
               this.CALLAZA_p_SboCompany.StartTransaction();
               CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(callaza_i_sIdentifikatorMDOK));
               // CALLAZA_m_RefreshSumaPohybu commits or rolls back the transaction opened here, so
               // no explicit commit follows.
               CALLAZA_m_RefreshSumaPohybu("V");
               callaza_i_sIdentifikatorMDOK = "";
               this.CALLAZA_m_RefreshDoklady();

               this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
            }
         } catch (Exception ex) {
            if (this.CALLAZA_p_SboCompany.InTransaction) {
               this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
            }
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VymazDoklad :: " + ex.Message));
         }
      }

      /// <summary>
      /// Runs the date-validity query for CALLAZA_EDPOH and passes only on the value "1". "0" sets
      /// message CALLAZA_m_OvereniePlatnostiDatumu_01; no row or any other value returns false with
      /// an empty message.
      /// </summary>
      private bool CALLAZA_m_OvereniePlatnostiDatumu(out string callaza_a_sErrorMessage) {
         bool retVal = false;
         callaza_a_sErrorMessage = "";
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDataSupply = null;
         try {
            string l_sDatumPohybu = this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
            string l_callazaSelect = callaza_i_sDM_SelectOverenieDatumu.Replace("callaza_parameter", l_sDatumPohybu);
            l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_callazaSelect);
            if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0) {
               string l_sHodnota = l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
               if (l_sHodnota == "0") {
                  callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OvereniePlatnostiDatumu_01");
               } else if (l_sHodnota == "1") {
                  retVal = true;
               }
            }
         }  catch (Exception ex) {
            callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu :: " + ex.Message;
         } finally {
            if (l_clsDataSupply != null) {
               l_clsDataSupply.Dispose();
            }
         }
         return retVal;
      }

      /// <summary>
      /// Reads the largest date (MaxDatum) and the DatumPohybu column for the same foreign key,
      /// excluding this record. The date in CALLAZA_EDPOH must be on or after MaxDatum. When
      /// DatumPohybu is non-empty and the upper-bound flag is set, the date must also be on or
      /// before DatumPohybu. No row returns false with an empty message.
      /// </summary>
      private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu) {
         bool retVal = false;
         callaza_a_sErrorMessage = "";
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDataSupply = null;
         try {
            string l_sDatumPohybu = this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
            string l_callazaSelect = callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace("callaza_parameter1", this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok.ToString());
            // An unsaved record passes -1 as its ID, so the query excludes no record and compares
            // against all existing ones.
            l_callazaSelect = l_callazaSelect.Replace("callaza_parameter2", (this.callaza_i_sIDPohyb.ToString() != "" ? this.callaza_i_sIDPohyb.ToString() : "-1"));
            l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_callazaSelect);
            if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0) {
               DateTime l_dtDatumPohybu = CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_sDatumPohybu));
               DateTime l_dtMaxDatum = CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));
               string l_sDatumPohybuMax = l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;
               // For example, MaxDatum in month 3 and DatumPohybu in month 8 accept a date in
               // month 5. Month 2 fails with message _01, and month 9 fails with message _02 when
               // the upper bound is checked.
               if (l_dtDatumPohybu >= l_dtMaxDatum) {
                  if (l_sDatumPohybuMax != "" && callaza_a_bOverDatumPohybu) {
                     DateTime l_dtDatumPohybuMax = CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_sDatumPohybuMax));
                     if (l_dtDatumPohybu <= l_dtDatumPohybuMax) {
                        retVal = true;
                     } else {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_02");
                     }
                  } else {
                     retVal = true;
                  }
               } else {
                  callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_01");
               }
            }

         } catch (Exception ex) {
            callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + ex.Message;
         } finally {
            if (l_clsDataSupply != null) {
               l_clsDataSupply.Dispose();
            }
         }
         return retVal;
      }

      /// <summary>
      /// Compares the CALLAZA_EDOM date from the parent and the CALLAZA_EDPOH date with
      /// DatumKonObdobia returned by _DajUdaje, and checks which CALLAZA_CPSP values are allowed in
      /// each case. If the procedure fails, its error is shown and false is returned with an empty
      /// message.
      /// </summary>
      private Boolean CALLAZA_m_OverenieDatumuNaRokObstarania(out string callaza_a_sErrorMessage)
      {
         Boolean retVal = false;
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDataSupply = null;
         try
         {
            callaza_a_sErrorMessage = "";
            // The parent's CALLAZA_EDOM value is passed to _DajUdaje as is, together with the
            // fixed value "1".
            string l_sDatumPoriadzovaniaNaKartu = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EDOM"].CALLAZA_p_ValueConverted;
            string l_sDatumPohybu = this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
            string l_sTypZvysenia = CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_Value;
            DateTime l_dtDatumPoriadzovaniaNaKartu = CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_sDatumPoriadzovaniaNaKartu));
            DateTime l_dtDatumPohybu = CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_sDatumPohybu));
            DateTime l_dtDatumKonObd = new DateTime();

            ArrayList param = new ArrayList();
            param.Add(l_sDatumPoriadzovaniaNaKartu);
            param.Add("1");
            CALLAZA_ResultSP l_clsRS = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DajUdaje", param);
            if (!l_clsRS.CALLAZA_p_IsError && !l_clsRS.CALLAZA_p_IsResultTableNullRows) {
               l_dtDatumKonObd = CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_clsRS.CALLAZA_p_ResultTable.Rows[0]["DatumKonObdobia"].ToString()));

               // A date in CALLAZA_EDPOH earlier than CALLAZA_EDOM is always rejected, whatever
               // the CALLAZA_CPSP value.
               if (l_dtDatumPohybu < l_dtDatumPoriadzovaniaNaKartu) {
                  callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_03");
               } else {
                  // A date in CALLAZA_EDPOH after DatumKonObdobia allows M, N and T without
                  // further checks. AB is checked against DatumPrvehoDan. Any other value,
                  // including empty, fails with message _01.
                  if (l_dtDatumPohybu > l_dtDatumKonObd) {
                     if (l_sTypZvysenia == "M" || l_sTypZvysenia == "N" || l_sTypZvysenia == "T") {
                        retVal = true;
                     } else if (l_sTypZvysenia == "AB") {
                        l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDanovychOdpisov);
                        if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0) {
                           if (l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPrvehoDan"].CALLAZA_p_Value != "") {
                              DateTime l_dtDatumPrvehoDan = CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPrvehoDan"].CALLAZA_p_Value));
                              if (l_dtDatumPohybu < l_dtDatumPrvehoDan) {
                                 retVal = true;
                              } else {
                                 callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_04");
                              }
                           } else {
                              // Pokial este neboli účtované žiadne daňové odpisy, nic nebrani zvýšeniu ceny.
                              retVal = true;
                           }
                        } else {
                           // Pokial este neboli účtované žiadne daňové odpisy, nic nebrani zvýšeniu ceny.
                           retVal = true;
                        }
                     } else {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_01");
                     }
                  } else if (l_dtDatumPohybu <= l_dtDatumKonObd) {
                     if (l_sTypZvysenia == "Q") {
                        retVal = true;
                     } else {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumuNaRokObstarania_02");
                     }
                  }
               }
            } else {
               this.CALLAZA_p_SboApplication.MessageBox(l_clsRS.CALLAZA_p_ErrorDescription, 1, "", "", "");
            }
         }  catch (Exception ex) {
            callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumuNaRokObstarania :: " + ex.Message;
         } finally {
             if (l_clsDataSupply != null)
             {
                 l_clsDataSupply.Dispose();
             }
         }
         return retVal;
      }

      /// <summary>
      /// Dispatches on a check name. Only "PocetObdobiZostavajucich" is handled, so any other name
      /// returns false with an empty message. Exceptions are rethrown, not returned as a message.
      /// </summary>
      private bool CALLAZA_m_OverenieRozne(out string callaza_a_sErrorMessage, string callaza_a_sTyp)
      {
         bool retVal = false;
         callaza_a_sErrorMessage = "";
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDataSupply = null;
         try
         {
            if (callaza_a_sTyp == "PocetObdobiZostavajucich") {
               // With CALLAZA_HZPO not equal to "Y" the check passes at once. Otherwise the query
               // gets CALLAZA_ECOOD and the CALLAZA_EDPOH date, and no returned row means false
               // with an empty message.
               if (this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y") {
                  string l_sSelectPocetObdobiZostavajucich = this.callaza_i_sSelectPocetObdobiZostavajucich.Replace("callaza_parameter1", this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted);
                  l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSelectPocetObdobiZostavajucich.Replace("callaza_parameter2", CALLAZA_p_DatumPohybu));
                  if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0) {
                     // CALLAZA_EUPR2 must be at least PocetObdobiZost. For example, 10 against 12
                     // fails and inserts 12 into %par1% of the message, while 12 against 12
                     // passes.
                     if (CALLAZA_m_ParseInt(this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_ValueConverted) < CALLAZA_m_ParseInt(l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value)) {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieRozne_01");
                        callaza_a_sErrorMessage = callaza_a_sErrorMessage.Replace("%par1%", l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetObdobiZost"].CALLAZA_p_Value);
                     } else {
                        retVal = true;
                     }
                  }
               } else {
                  retVal = true;
               }
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieRozne:: " + ex.Message));
         } finally {
            if (l_clsDataSupply != null) {
               l_clsDataSupply.Dispose();
            }
         }
         return retVal;
      }
                  
      /// <summary>
      /// Requires a CALLAZA_CPSP value. It records which account button was pressed and opens
      /// CALLAZA_FZUO with this form as parent, keeping the form frozen while the child is created.
      /// </summary>
      private void CALLAZA_m_HandleUctovnictvo(string callaza_a_sItemUID) {
         if (this.CALLAZA_p_Items["CALLAZA_CPSP"].CALLAZA_p_Value != string.Empty) {
            switch (callaza_a_sItemUID) {
               case "CALLAZA_BMD":
                  callaza_i_bPressed_ZvysenieCenyUctujMD = true;
                  break;
               case "CALLAZA_BDAL":
                  callaza_i_bPressed_ZvysenieCenyUctujDAL = true;
                  break;
            }
            this.CALLAZA_p_SboForm.Freeze(true);
            this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUO", this);
            this.CALLAZA_p_SboForm.Freeze(false);
         } else {
            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleUctovnictvo_01");
            this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
         }
      }
      
      /// <summary>
      /// Posts or reverses the record once the journal-entry parameters are known. It resolves the
      /// accounts and opens a transaction, then adds the journal entry. A posting then sets the
      /// posted flag; a reversal copies the record to the reversal table and deletes it. An
      /// exception or any path that leaves the transaction open rolls everything back in finally,
      /// including the journal entry.
      /// </summary>
      public bool CALLAZA_m_SpracujZauctovanie(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, string callaza_a_sDatum, string callaza_a_sRef3){
         bool retVal = false;
         try {
            // The final accounts are resolved again here, because the journal lines read
            // CALLAZA_EMD1 and CALLAZA_EDAL1, which this call fills.
            if (CALLAZA_m_NastavenieUctov(out callaza_i_sErrMsg)) {
               this.CALLAZA_p_SboCompany.StartTransaction();
               CALLAZA_m_ZauctujJournalEntries(callaza_a_bCostingCodeMD, callaza_a_bCostingCodeDAL, callaza_a_bProjectCodeMD, callaza_a_bProjectCodeDAL, callaza_a_sRef1, callaza_a_bStorno, callaza_a_iSeries, ref callaza_a_sDatum, ref callaza_a_sRef3);
               if (!callaza_a_bStorno) {
                  // The posted flag and document number go either through the update SQL text or
                  // through a record update with additive values, as chosen by the add-on's
                  // CALLAZA_p_Riesenie2039 option.
                  if (this.CALLAZA_p_AddOn.CALLAZA_p_Riesenie2039) {
                     this.CALLAZA_m_UpdatePriznakZauctovania();
                  } else {
                     this.CALLAZA_m_NastavPriznakZauctovania();
                  }

                  // Commits the journal entry and the flag together, then sets CALLAZA_HPZAU to Y
                  // and locks the posted fields.
                  if (this.CALLAZA_p_SboCompany.InTransaction) {
                     this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                  }

                  retVal = true;
                  this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value = "Y";
                  this.CALLAZA_m_SetItemsEnableZauctovane();
                  this.CALLAZA_p_SboForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                  this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
               } else {
                  // For a reversal, the delete runs only after the copy succeeds.
                  // CALLAZA_m_DeleteZvysenieCeny ends the shared transaction itself, so the
                  // InTransaction check after it is usually false.
                  if (CALLAZA_m_KopirujDoStornovanych(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value))) {
                     CALLAZA_m_DeleteZvysenieCeny(CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "S");
                     if (this.CALLAZA_p_SboCompany.InTransaction) {
                        this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                     }
                     retVal = true;
                     this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                     this.CALLAZA_p_SboForm.Close();
                  }
               }
            } else {
               this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_SpracujZauctovanie :: " + ex.Message));
         } finally {
            // Rolls back when the copy failed or an error occurred, which also removes the journal
            // entry added in this transaction.
            if (this.CALLAZA_p_SboCompany.InTransaction)
               this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
         }
         return retVal;
      }

      /// <summary>
      /// Posts only a record for which the KontrolaZvysenia query returns a value other than "0"
      /// and that is not yet posted. With system-currency records on and system-currency editing
      /// blocked, it shows message _01. Otherwise it opens CALLAZA_FDPUC when the user may create
      /// journal entries.
      /// </summary>
      private void CALLAZA_m_ZauctujPohyb() {
         string l_sErrMsg = "";
         
         try {
            // Clicks CALLAZA_TPOZN before freezing the form, so focus leaves the field being
            // edited.
            this.CALLAZA_p_Items["CALLAZA_TPOZN"].CALLAZA_m_Click();            
            this.CALLAZA_p_SboForm.Freeze(true);
            if (CALLAZA_m_ExistPohybZvysenie(out l_sErrMsg)) {
               if (!CALLAZA_m_JeZauctovanieZvysenie(out l_sErrMsg)) {
                  if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && this.CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing) {
                     this.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujPohyb_01"), 1, "", "", "");
                  } else if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true)) {
                     CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPUC", this);
                  }                     
               } else {
                  this.CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
               }
            } else {
               this.CALLAZA_p_SboApplication.MessageBox(l_sErrMsg, 1, "", "", "");
            }
         }  catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_ZauctujPohyb :: " + ex.Message));
         } finally {
            this.CALLAZA_p_SboForm.Freeze(false);
            this.CALLAZA_p_SboForm.Update();
         }
      }

      /// <summary>
      /// Writes Y to U_CALLAZA_PZAU and U_CALLAZA_LOCK and the document number to U_CALLAZA_IDOK
      /// through a record update with no changed items. The additive values and the number are
      /// cleared before any error is thrown.
      /// </summary>
      private void CALLAZA_m_NastavPriznakZauctovania() {
         CALLAZA_RecordResult l_clsRecordResult = null;
         this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("PZAU", this.callaza_i_sUserTableName, "U_CALLAZA_PZAU", "Y");
         this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", this.callaza_i_sUserTableName, "U_CALLAZA_LOCK", "Y");
         this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("IDOK", this.callaza_i_sUserTableName, "U_CALLAZA_IDOK", this.callaza_i_sInternyDoklad);
         // Passing null for the changed items writes only the additive values, so unsaved edits on
         // the form are not stored here.
         l_clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, this.CALLAZA_p_AdditiveValues);
         this.CALLAZA_p_AdditiveValues.Clear();
         callaza_i_sInternyDoklad = "";
         if (l_clsRecordResult.CALLAZA_p_IsError) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_NastavPriznakZauctovania MPOH:: " + l_clsRecordResult.CALLAZA_p_ErrorDescription));
         }
      }

      /// <summary>
      /// Alternative to CALLAZA_m_NastavPriznakZauctovania. It runs the stored update SQL with the
      /// record key and document number through CALLAZA_m_GetDataSupply, then clears the number.
      /// </summary>
      private void CALLAZA_m_UpdatePriznakZauctovania() {
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDataSupply = null;
         try {
            string l_sSql = callaza_i_sDM_UpdatePriznakZauctovania.Replace("callaza_parameter1", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            l_sSql = l_sSql.Replace("callaza_parameter2", callaza_i_sInternyDoklad);
            l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSql);
            callaza_i_sInternyDoklad = "";
         } catch (Exception ex) {
            throw (new Exception("CALLAZA_m_UpdatePriznakZauctovania :: " + ex.Message));
         } finally {
            if (l_clsDataSupply != null) {
               l_clsDataSupply.Dispose();
            }
         }
      }

      /// <summary>
      /// Builds and adds one journal entry with two lines of equal amount. The debit line is on
      /// CALLAZA_EMD1 against CALLAZA_EDAL1 and the credit line on CALLAZA_EDAL1 against
      /// CALLAZA_EMD1. Cost centres, project and branch come from the parent form, and the
      /// references come from the arguments and the new document number.
      /// </summary>
      private void CALLAZA_m_ZauctujJournalEntries(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, bool callaza_a_bStorno, int callaza_a_iSeries, ref string callaza_a_sDatum, ref string callaza_a_sRef3){
         // Fetches a new document number before building the lines; both lines and the header use
         // it as Reference2.
         callaza_i_sInternyDoklad = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
         string l_sStorno = "";
         double l_dSuma = CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);
         double l_dSumaSM = CALLAZA_m_ParseDouble(this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);
         // A reversal negates both amounts and puts the reversal text before the memo. For
         // example, CALLAZA_ESUMA 500 gives a debit of -500 and a credit of -500, so the reversal
         // offsets the original entry.
         if (callaza_a_bStorno) {
            l_dSuma = -1 * l_dSuma;
            l_dSumaSM = -1 * l_dSumaSM;
            l_sStorno = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ZauctujJournalEntries_01");
         }

         // The system-currency amount is set only when the add-on's CALLAZA_p_EnableEvidenciaSM
         // option is on; cost centres and project are copied from the parent only when the
         // matching flag is true and are set to empty otherwise.
         CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine l_sJournalEntriesLineMD = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Debit);
         l_sJournalEntriesLineMD.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
         l_sJournalEntriesLineMD.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
         l_sJournalEntriesLineMD.CALLAZA_p_Debit = l_dSuma;
         if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM) {
            l_sJournalEntriesLineMD.CALLAZA_p_DebitSys = l_dSumaSM;
         }
         if (callaza_a_bCostingCodeMD) {
            l_sJournalEntriesLineMD.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
            l_sJournalEntriesLineMD.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
            l_sJournalEntriesLineMD.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
            l_sJournalEntriesLineMD.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
            l_sJournalEntriesLineMD.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
         } else {
            l_sJournalEntriesLineMD.CALLAZA_p_CostingCode = "";
            l_sJournalEntriesLineMD.CALLAZA_p_CostingCode2 = "";
            l_sJournalEntriesLineMD.CALLAZA_p_CostingCode3 = "";
            l_sJournalEntriesLineMD.CALLAZA_p_CostingCode4 = "";
            l_sJournalEntriesLineMD.CALLAZA_p_CostingCode5 = "";
         }
         if (callaza_a_bProjectCodeMD) {
            l_sJournalEntriesLineMD.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
         } else {
            l_sJournalEntriesLineMD.CALLAZA_p_ProjectCode = "";
         }
         l_sJournalEntriesLineMD.CALLAZA_p_Reference1 = callaza_a_sRef1;
         l_sJournalEntriesLineMD.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
         l_sJournalEntriesLineMD.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
         l_sJournalEntriesLineMD.CALLAZA_p_LineMemo = l_sStorno + this.callaza_i_sMemoJE + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
         // The branch is set only when branches are enabled and a parent exists. It is parsed from
         // the parent's CALLAZA_CBPL combo value.
         if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() && CALLAZA_p_ParentFormFDPDM != null) {
            l_sJournalEntriesLineMD.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
         }


         // The credit line mirrors the debit line, with its own cost-centre and project flags.
         CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine l_sJournalEntriesLineDAL = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine(CALLAZA.Base.JournalEntries.CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.Credit);
         l_sJournalEntriesLineDAL.CALLAZA_p_ShortName = this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value;
         l_sJournalEntriesLineDAL.CALLAZA_p_ContraAccount = this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value;
         l_sJournalEntriesLineDAL.CALLAZA_p_Credit = l_dSuma;
         if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM) {
            l_sJournalEntriesLineDAL.CALLAZA_p_CreditSys = l_dSumaSM;
         }
         if (callaza_a_bCostingCodeDAL) {
            l_sJournalEntriesLineDAL.CALLAZA_p_CostingCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST1"].CALLAZA_p_Value;
            l_sJournalEntriesLineDAL.CALLAZA_p_CostingCode2 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST2"].CALLAZA_p_Value;
            l_sJournalEntriesLineDAL.CALLAZA_p_CostingCode3 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST3"].CALLAZA_p_Value;
            l_sJournalEntriesLineDAL.CALLAZA_p_CostingCode4 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST4"].CALLAZA_p_Value;
            l_sJournalEntriesLineDAL.CALLAZA_p_CostingCode5 = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EKST5"].CALLAZA_p_Value;
         } else {
            l_sJournalEntriesLineDAL.CALLAZA_p_CostingCode = "";
            l_sJournalEntriesLineDAL.CALLAZA_p_CostingCode2 = "";
            l_sJournalEntriesLineDAL.CALLAZA_p_CostingCode3 = "";
            l_sJournalEntriesLineDAL.CALLAZA_p_CostingCode4 = "";
            l_sJournalEntriesLineDAL.CALLAZA_p_CostingCode5 = "";
         }
         if (callaza_a_bProjectCodeDAL) {
            l_sJournalEntriesLineDAL.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
         } else {
            l_sJournalEntriesLineDAL.CALLAZA_p_ProjectCode = "";
         }
         l_sJournalEntriesLineDAL.CALLAZA_p_Reference1 = callaza_a_sRef1;
         l_sJournalEntriesLineDAL.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
         l_sJournalEntriesLineDAL.CALLAZA_p_AdditionalReference = callaza_a_sRef3;
         l_sJournalEntriesLineDAL.CALLAZA_p_LineMemo = l_sStorno + this.callaza_i_sMemoJE + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
         if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches() && CALLAZA_p_ParentFormFDPDM != null) {
            l_sJournalEntriesLineDAL.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value);
         }

         CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries l_sJournalEntries = new CALLAZA.Base.JournalEntries.CALLAZA_JournalEntries(this.CALLAZA_p_SboCompany);
         // The reference date and the tax date both come from the date argument; the series is set
         // only when the argument is not zero.
         l_sJournalEntries.CALLAZA_p_ReferenceDate = CALLAZA_m_ParseDateTime(callaza_a_sDatum);
         l_sJournalEntries.CALLAZA_p_TaxDate = l_sJournalEntries.CALLAZA_p_ReferenceDate;
         if (callaza_a_iSeries != 0) {
            l_sJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
         }
         l_sJournalEntries.CALLAZA_p_Reference2 = callaza_i_sInternyDoklad;
         if (callaza_a_bProjectCodeMD || callaza_a_bProjectCodeDAL) {
            l_sJournalEntries.CALLAZA_p_ProjectCode = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value;
         } else {
            l_sJournalEntries.CALLAZA_p_ProjectCode = "";
         }
         l_sJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
         l_sJournalEntries.CALLAZA_p_Reference3 = callaza_a_sRef3;
         l_sJournalEntries.CALLAZA_p_Memo = l_sStorno + this.callaza_i_sMemoJE + this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
         l_sJournalEntries.CALLAZA_m_JournalEntriesLineAdd(l_sJournalEntriesLineMD);
         l_sJournalEntries.CALLAZA_m_JournalEntriesLineAdd(l_sJournalEntriesLineDAL);

         // Adds the entry through the company object; any failure is expected to surface as an
         // exception, which lets CALLAZA_m_SpracujZauctovanie roll back.
         l_sJournalEntries.CALLAZA_m_JournalEntriesAdd(l_sJournalEntries);
      }

      /// <summary>
      /// Returns true when the KontrolaZvysenia query for the foreign key returns a first value
      /// other than "0". "0" sets message _01; no row or an exception returns false.
      /// </summary>
      private bool CALLAZA_m_ExistPohybZvysenie(out string callaza_a_sErrorMessage) {
         bool retVal = false;
         callaza_a_sErrorMessage = "";
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDataSupply = null;
         try {
            string l_callazaSelect = callaza_i_sDM_SelectKontrolaZvysenia.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
            l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_callazaSelect);
            if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0) {
               if (l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0") {
                  retVal = true;
               } else {
                  callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ExistPohybZvysenie_01");
               }
            }
         } catch (Exception ex) {
            callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_ExistPohybZvysenie :: " + ex.Message;
         } finally {
            if (l_clsDataSupply != null) {
               l_clsDataSupply.Dispose();
            }
         }
         return retVal;
      }

      /// <summary>
      /// Starts from true and returns false only when the posting query returns "0" for this
      /// record. With no row or on an exception it reports the record as posted, which blocks
      /// posting and recalculation but allows a reversal to be attempted.
      /// </summary>
      private bool CALLAZA_m_JeZauctovanieZvysenie(out string callaza_a_sErrorMessage) {
         bool retVal = true;
         callaza_a_sErrorMessage = "";
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDataSupply = null;
         try {
            string l_callazaSelect = callaza_i_sDM_SelectKontrolaZauctovaniaZvysenia.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
            l_callazaSelect = l_callazaSelect.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
            l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_callazaSelect);
            if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
            {
               if (l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")
               {
                  retVal = false;
               } else {
                 callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_JeZauctovanieZvysenie_01");
               }
            }
         } catch (Exception ex) {
            callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_JeZauctovanieZvysenie :: " + ex.Message;
         } finally {
            if (l_clsDataSupply != null) {
               l_clsDataSupply.Dispose();
            }
         }
         return retVal;
      }
      
      /// <summary>
      /// On a changed value it clears CALLAZA_EMD and CALLAZA_EDAL, then fills both account pairs
      /// from the values loaded in CALLAZA_m_LoadForm. A manual account choice is thus replaced
      /// whenever the value changes.
      /// </summary>
      private void CALLAZA_m_HandleComboCPSP(SAPbouiCOM.ItemEvent pVal) {
         try {
            this.CALLAZA_p_SboForm.Freeze(true);
            if (pVal.ItemChanged) {
               this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value = string.Empty;
               this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = string.Empty;
               this.CALLAZA_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value = callaza_i_sZaradenieMD;
               this.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Value =  callaza_i_sZaradenieMDFormat;
               this.CALLAZA_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value = callaza_i_sZaradenieDAL;
               this.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Value = callaza_i_sZaradenieDALFormat;
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleComboCPSP :: " + ex.Message));
         } finally {
            this.CALLAZA_p_SboForm.Freeze(false);
            this.CALLAZA_p_SboForm.Update();
         }
      }
      /// <summary>
      /// When CALLAZA_HPZAU is Y, it disables the type, date, amount, account, posting and period
      /// controls. It never re-enables them, so unlocking needs a form reload.
      /// </summary>
      private void CALLAZA_m_SetItemsEnableZauctovane() {
         if (this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y") {
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_CPSP", false);
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_EDPOH", false);
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMA", false);
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_ESUMSM", false);
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);
         }
      }

      //Refresh pripojených dokladov
      public void CALLAZA_m_RefreshDoklady() {
         // Reloads the document matrix for the current record and clears the item matrix, since no
         // document is selected afterwards. It does nothing for an unsaved record or without a
         // CALLAZA_FDPDM parent.
         if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_IDPohyb != "") {
            CALLAZA_Matrix l_clsMatrixDoklady = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
            CALLAZA_Matrix l_clsMatrixPolozky = this.CALLAZA_p_Matrixes["CALLAZA_MDOKP"];
            this.CALLAZA_p_SboForm.Freeze(true);
            l_clsMatrixPolozky.CALLAZA_m_Clear();

            l_clsMatrixDoklady.CALLAZA_m_Clear();
            string l_sDM_SelectDoklady = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", this.CALLAZA_p_IDPohyb);
            l_clsMatrixDoklady.CALLAZA_m_SetMatrixFromDataSupply(l_sDM_SelectDoklady);
            this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", this.CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
            l_clsMatrixDoklady.CALLAZA_m_SelectionModeAuto();
            l_clsMatrixDoklady.CALLAZA_m_Update();
            this.CALLAZA_p_SboForm.Freeze(false);
         }
      }

      /// <summary>
      /// Clears CALLAZA_EMD1 and CALLAZA_EDAL1, then fills them from the displayed accounts
      /// CALLAZA_EMD and CALLAZA_EDAL. With account segmentation, the code of each mandatory
      /// account is looked up by a query. With no mandatory account, both stay empty and the method
      /// returns true.
      /// </summary>
      private Boolean CALLAZA_m_NastavenieUctov(out string callaza_a_sErrorMessage) {
         // v tejto metode sa do callaza_p_Items["CALLAZA_EMD1"].CALLAZA_p_Value a callaza_p_Items["CALLAZA_EDAL1"].CALLAZA_p_Value 
         // priradi konečná hodnota SÚ, ktorá sa má naúčtovať
         Boolean retVal = false;
         callaza_a_sErrorMessage = "";

         System.Collections.Hashtable l_hAccts = new System.Collections.Hashtable();
         string[,] l_aFaktickeUcty = new string[,] { {"CALLAZA_EMD1", "CALLAZA_EMD"}, 
                                                              {"CALLAZA_EDAL1", "CALLAZA_EDAL"} };
         try {
            // Length of a 2 by 2 array is 4, so Length / 2 gives the two rows of pairs.
            for (int l_iIT = 0; l_iIT < (l_aFaktickeUcty.Length / 2); l_iIT++) {
               this.CALLAZA_p_Items[l_aFaktickeUcty[l_iIT, 0]].CALLAZA_p_Value = "";
               // Only mandatory display items are put into the hashtable. They decide which
               // accounts are looked up and how many rows the query must return.
               if (this.CALLAZA_p_Items[l_aFaktickeUcty[l_iIT, 1]].CALLAZA_p_Mandatory) {
                  l_hAccts.Add(l_aFaktickeUcty[l_iIT, 1], "");
               }
            }
            if (l_hAccts.Count>0) {
               if (this.CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation){
                  // Puts the add-on's segment separator into the query text before the per-item
                  // copies are made.
                  string l_sSelect = this.callaza_i_sDM_SelectAcctCodePreSegmentovane.Replace("callaza_ActSep", this.CALLAZA_p_AddOn.CALLAZA_p_AccountSegmentsSeparator);

                  string l_sSelectComplete = "";
                  string l_sSelectTemp = "";
                  string l_sUnion = "";
                  for (int l_iIT = 0; l_iIT < (l_aFaktickeUcty.Length / 2); l_iIT++) {
                     if (l_hAccts.ContainsKey(l_aFaktickeUcty[l_iIT, 1])) {
                        // One SELECT per mandatory item, joined with " UNION ". Single quotes in
                        // the displayed account are doubled and a null value is treated as empty.
                        // The output UID tags each row so it can be matched back.
                        l_sSelectTemp = l_sUnion + l_sSelect.Replace("callaza_ItemINValue", (this.CALLAZA_p_Items[l_aFaktickeUcty[l_iIT, 1]].CALLAZA_p_Value ?? "").Replace("'", "''"));
                        l_sSelectTemp = l_sSelectTemp.Replace("callaza_ItemUIDOut", l_aFaktickeUcty[l_iIT, 0]);
                        l_sSelectComplete = l_sSelectComplete + l_sSelectTemp;
                        l_sUnion = " UNION ";
                     }
                  }
                  
                  DataTable l_clsDataTable = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(l_sSelectComplete);

                  if (l_clsDataTable != null) {
                     // The row count must equal the number of mandatory items. For example, two
                     // mandatory accounts must yield two rows; one unknown account gives one row
                     // and fails with message _01.
                     if (l_clsDataTable.Rows.Count == l_hAccts.Count)
                     {
                        for (int l_iIT = 0; l_iIT < (l_aFaktickeUcty.Length / 2); l_iIT++) {
                           if (l_hAccts.ContainsKey(l_aFaktickeUcty[l_iIT, 1])) {
                              // Picks the row whose ItemUID matches the target item and writes its
                              // AcctCode into that item.
                              this.CALLAZA_p_Items[l_aFaktickeUcty[l_iIT, 0]].CALLAZA_p_Value = l_clsDataTable.Select("ItemUID='" + l_aFaktickeUcty[l_iIT, 0] + "'")[0]["AcctCode"].ToString();
                           }
                        }
                        retVal = true;
                    } else {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                     }
                  } else {
                     callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_NastavenieUctov_01");
                  }
               } else {
                  // Without segmentation both accounts are copied as displayed, whether or not
                  // they are mandatory.
                  for (int l_iIT = 0; l_iIT < (l_aFaktickeUcty.Length / 2); l_iIT++) {
                     this.CALLAZA_p_Items[l_aFaktickeUcty[l_iIT, 0]].CALLAZA_p_Value = this.CALLAZA_p_Items[l_aFaktickeUcty[l_iIT, 1]].CALLAZA_p_Value;
                  }
                  retVal = true;
               }
            } else {
               retVal = true;
            }
         } catch (Exception ex) {
            callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_NastavenieUctov :: " + ex.Message;
         }
         return retVal;
      }

      /// <summary>
      /// Shows the language message for the given key in a message box and keeps the text in
      /// callaza_i_sErrMsg.
      /// </summary>
      private void CALLAZA_m_Oznam(string callaza_a_sMsg) {
         try {
            callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, callaza_a_sMsg);
            this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
         }  catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_Oznam :: " + ex.Message));
         }
      }

      /// <summary>
      /// Parses the converted date of the given item, so an invalid date throws here. Unless called
      /// during load, it writes the same date into CALLAZA_EUPOD in SAP format. An empty item is
      /// skipped.
      /// </summary>
      private void CALLAZA_m_NastavDatumUplatnenia(string callaza_a_sItemUID, bool callaza_a_bLoad) {
         try {
            if (this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted != "") {
               DateTime l_datDatum = CALLAZA_m_ParseDateTime(this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_ValueConverted));
               if (!callaza_a_bLoad) {
                   this.CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_Value = this.CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateTimeToSap(l_datDatum);
               }
            }
         }  catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_NastavDatumUplatnenia :: " + ex.Message));
         }
      }

      /// <summary>
      /// With CALLAZA_HZPO set to Y, CALLAZA_EUPR2 can be edited. Otherwise it is reset to
      /// CALLAZA_EUPR1 and locked, so the two match and no period change reaches the save.
      /// </summary>
      private void CALLAZA_m_SetItemsEnablePocetObdobi() {
         if (this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y") {
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", true);
         } else {
            this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value;
            this.CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR2", false);
         }
      }

      /// <summary>
      /// Recomputes the schedule dates from CALLAZA_ECOOD and the count in CALLAZA_EUPR2. An empty
      /// CALLAZA_ECOOD, an unparsable count or a count below the minimum shows a message and
      /// changes nothing. Both callers pass "U" and never use the date-change flag.
      /// </summary>
      private void CALLAZA_m_PrepocetCasovehoPlanu(string callaza_a_sOdpisy, bool callaza_a_bZmenaDatumuPohybu) {
         // úprava koncoveho datumu odpisovania podla poctu mesiacov
         string l_sOchranovaciaLehota = "";
         string l_sDatumObstaranBezPostupnychOdpisov = "";
         try {
            // Both CALLAZA_m_SetDateTo calls receive the CALLAZA_ECOOD value read here, before the
            // item is overwritten.
            l_sDatumObstaranBezPostupnychOdpisov = this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted;
            if (l_sDatumObstaranBezPostupnychOdpisov != string.Empty) {
               Int32 l_iOchranovaciaLehota;
               try {
                  l_sOchranovaciaLehota = this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value;
                  l_iOchranovaciaLehota = CALLAZA_m_ParseInt(l_sOchranovaciaLehota);
               }
               catch {
                  this.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_01"), 1, "", "", "");
                  return;
               }

               // The minimum count is 1 for "U" and 12 for any other value; a count of 0 with "U"
               // inserts 1 into %par1% of message _02.
               Int32 l_iMinimalnaOchrLehota = (callaza_a_sOdpisy == "U" ? 1 : 12);

               if (l_iOchranovaciaLehota >= l_iMinimalnaOchrLehota) {
                  string l_sDatumObstaran = "";
                  if (callaza_a_sOdpisy == "U") {
                     // CALLAZA_ECODO is computed from the original CALLAZA_ECOOD with the full
                     // count, and CALLAZA_ECOOD is replaced by the result for a count of 1. The
                     // form is then switched to update mode.
                     l_sDatumObstaran = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(l_sDatumObstaranBezPostupnychOdpisov, l_iOchranovaciaLehota, false);
                     l_sDatumObstaranBezPostupnychOdpisov = this.CALLAZA_p_Bussiness.CALLAZA_m_SetDateTo(l_sDatumObstaranBezPostupnychOdpisov, 1, false);
                     this.CALLAZA_p_Items["CALLAZA_ECOOD"].CALLAZA_p_ValueConverted = l_sDatumObstaranBezPostupnychOdpisov;
                     this.CALLAZA_p_Items["CALLAZA_ECODO"].CALLAZA_p_ValueConverted = l_sDatumObstaran;
                  }
                  this.CALLAZA_m_ModeUpdate();
               } else {
                  this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_02");
                  this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", l_iMinimalnaOchrLehota.ToString());

                  this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
               }
            } else {
               this.CALLAZA_p_SboApplication.MessageBox(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PrepocetCasovehoPlanu_03"), 1, "", "", "");
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_PrepocetCasovehoPlanu :: " + ex.Message));
         }   
      }

      /// <summary>
      /// Compares the year and month of CALLAZA_EDPOH with the last posted accounting and tax
      /// depreciation from the two queries filled at load. It passes only when both are earlier.
      /// The messages of both failures are joined with a blank line between them.
      /// </summary>
      bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage) {
         bool l_bUctovnyOK = false;
         bool l_bDanovyOK = false;
         
         callaza_a_sErrorMessage = "";
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDataSupply = null;
         string l_sErrText = "";
         string l_sSeparator = "";
         try {
            string l_DatumPohybu = this.CALLAZA_p_Items["CALLAZA_EDPOH"].CALLAZA_p_ValueConverted;
            string l_rok, mesiac;

            // Assumes the converted date starts with four year digits followed by two month
            // digits.
            string l_sRok = l_DatumPohybu.Substring(0, 4);
            string l_sMesiac = l_DatumPohybu.Substring(4, 2);
            // A leading zero is removed only when it is the sole zero, so "05" becomes "5" and
            // "10" stays "10". Both are compared as numbers anyway.
            if (l_sMesiac.LastIndexOf("0") == 0) // if the first char is a 0 then delete 0
             {
               l_sMesiac = l_sMesiac.Replace("0", "");
            }

            // If either query returns no row, its flag stays false and the method returns false
            // without a message for that part.
            l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectKontrolaUctovnychOdpisov);
            if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
            {
               // Kontrola pre uctovny odpis
               l_rok = l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslUcto"].CALLAZA_p_Value;
               mesiac = l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslUcto"].CALLAZA_p_Value;

                // An empty or zero year or month from the query means nothing has been posted yet,
                // and that part passes.
                if (mesiac != "" && mesiac != "0" && l_rok != "" && l_rok != "0") {
                    // && binds tighter than ||, so the rule is: same year with an earlier month,
                    // or an earlier year. For example, in the same year, last month 5 passes for
                    // month 6, while last month 6 fails for month 6.
                    if (l_rok == l_sRok && System.Convert.ToInt16(mesiac) < System.Convert.ToInt16(l_sMesiac) || (System.Convert.ToInt16(l_rok) < System.Convert.ToInt16(l_sRok))) {
                        l_bUctovnyOK = true;
                    } else {
                        l_sErrText = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_01");
                        l_sErrText = l_sErrText.Replace("%par1%", l_sMesiac);
                        l_sErrText = l_sErrText.Replace("%par2%", l_sRok);
                        l_sErrText = l_sErrText.Replace("%par3%", mesiac);
                        l_sErrText = l_sErrText.Replace("%par4%", l_rok);
                        callaza_a_sErrorMessage = callaza_a_sErrorMessage + l_sSeparator + l_sErrText;
                        l_sSeparator = "\r\n\r\n";
                    }
                } else {
                    l_bUctovnyOK = true;
                }
            }
            l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectKontrolaDanovychOdpisov);
            if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0)
            {
               // kontrola pre danovy odpis
               l_rok = l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslDan"].CALLAZA_p_Value;
               mesiac = l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslDan"].CALLAZA_p_Value;

                if (mesiac != "" && mesiac != "0" && l_rok != "" && l_rok != "0") {
                    if (l_rok == l_sRok && System.Convert.ToInt16(mesiac) < System.Convert.ToInt16(l_sMesiac) || (System.Convert.ToInt16(l_rok) < System.Convert.ToInt16(l_sRok))) {
                        l_bDanovyOK = true;
                    } else {
                        l_sErrText = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
                        l_sErrText = l_sErrText.Replace("%par1%", l_sMesiac);
                        l_sErrText = l_sErrText.Replace("%par2%", l_sRok);
                        l_sErrText = l_sErrText.Replace("%par3%", mesiac);
                        l_sErrText = l_sErrText.Replace("%par4%", l_rok);
                        callaza_a_sErrorMessage = callaza_a_sErrorMessage + l_sSeparator + l_sErrText;
                        l_sSeparator = "\r\n\r\n";
                    }
               } else {
                 l_bDanovyOK = true;
               }
            }
            
         } catch (Exception ex) {
            callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov :: " + ex.Message;
         } finally {
            if (l_clsDataSupply != null) {
               l_clsDataSupply.Dispose();
            }
         }
         // Both parts must pass. An exception leaves its flag false and replaces the joined text
         // with the exception message.
         return (l_bUctovnyOK && l_bDanovyOK);
      }

      /// <summary>
      /// Returns false when the card query had no rows at load. Otherwise it archives through
      /// _Archivacia only when CALLAZA_CUP is "3", CALLAZA_HZPO is "Y" and the period count differs
      /// from CALLAZA_EUPR1, and returns true in every other case.
      /// </summary>
      private Boolean CALLAZA_m_ArchivaciaUdajov() {
         bool retVal = false;
         try {
            if (callaza_i_iUdajeKartyCount > 0) {      
               if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3" && this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y" && this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value != this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value) { 
                  ArrayList param = new ArrayList();
                  param.Add(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                  param.Add("1");
                  param.Add("");
                  // The fourth procedure argument is one string made of the user signature, the
                  // record key and ''A'', separated by commas.
                  param.Add(this.CALLAZA_p_SboCompany.UserSignature.ToString() + "," + this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ",''A''");
                  CALLAZA_ResultSP l_clsRS = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", param);
                  if (l_clsRS.CALLAZA_p_IsError) {
                     this.CALLAZA_p_SboApplication.MessageBox(l_clsRS.CALLAZA_p_ErrorDescription, 1, "", "", "");
                  } else {
                     retVal = true;
                  }
              } else {
                  retVal = true; 
              }
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_ArchivaciaUdajov :: " + ex.Message));
         }
         return retVal;
      }

      /// <summary>
      /// Runs the filled card query. When rows exist and the period count changed under the same
      /// three conditions as the archiving, it sends the new data through _ZmenUdaje. It returns
      /// false when no rows exist or the procedure fails, and true otherwise.
      /// </summary>
      private Boolean CALLAZA_m_ZmenaUdajov() {
         bool retVal = false;
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDataSupply = null;
         try {
            l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectUdajeKarty);
            if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0) {
                   ArrayList param = new ArrayList();
                   param.Add(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                   param.Add("1");
                   param.Add(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                  // The argument list is built first and completed only for a changed period
                  // count, so the procedure runs only in that case.
                  if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value == "3" && this.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_Value == "Y" && this.CALLAZA_p_Items["CALLAZA_EUPR1"].CALLAZA_p_Value != this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_Value) { 
                      param.Add("2");
                      // Packs the new count, CALLAZA_EUPOD, the record key and "A" into one
                      // semicolon-separated string. For example, count 36 and key 15 give
                      // "36;<CALLAZA_EUPOD>;15;A".
                      param.Add(this.CALLAZA_p_Items["CALLAZA_EUPR2"].CALLAZA_p_ValueConverted + ";" + this.CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_ValueConverted + ";" + this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ";A");
                      CALLAZA_ResultSP l_clsRS = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_ZmenUdaje", param);
                      if (l_clsRS.CALLAZA_p_IsError) {
                        this.CALLAZA_p_SboApplication.MessageBox(l_clsRS.CALLAZA_p_ErrorDescription, 1, "", "", "");
                      } else {
                        retVal = true; 
                      }
                  } else {
                      retVal = true; 
                  }
             }
          } catch (Exception ex) {
             throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_ZmenaUdajov :: " + ex.Message));
          } finally {
              if (l_clsDataSupply != null) {
              l_clsDataSupply.Dispose();
            }
         }
         return retVal;

      }

      /// <summary>
      /// Adjusts the record sum after a document is attached ("P") or detached ("V"). It saves the
      /// new sums, recalculates and commits. The record must not be posted, and the new sum must
      /// stay above zero, else the open transaction is rolled back and message _01 is shown. Any
      /// transaction still open at the end is committed in finally.
      /// </summary>
      public void CALLAZA_m_RefreshSumaPohybu(string callaza_a_sZmena) {
         CALLAZA.Base.DataSupply.CALLAZA_DataSupply l_clsDataSupply = null;
         decimal newVal = new decimal();

         try {
            // For a posted record the sum is left unchanged and only the stored detach amount is
            // reset. The finally block then commits any open transaction, so a detach started by
            // CALLAZA_m_VymazDoklad is kept without a sum change.
            if (!CALLAZA_m_JeZauctovanieZvysenie(out callaza_i_sErrMsg)) {
               switch (callaza_a_sZmena) {
                  case "P":
                     //** pridanie dokladu / k sume pohybu sa pripocita suma dokladu
                     if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_IDPohyb != "" && callaza_i_sIDDokladu != "") {
                        // "P" needs a parent, a saved record and a document ID. Without them, or
                        // without a sum row, newVal stays zero and the message for a non-positive
                        // sum is shown.
                        string l_sSql = callaza_i_sDM_SelectSumaDokladu.Replace("callaza_parameter1", callaza_i_sIDPohyb);
                        l_sSql = l_sSql.Replace("callaza_parameter2", callaza_i_sIDDokladu);
                        l_clsDataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(l_sSql);
                        if (l_clsDataSupply.CALLAZA_p_Rows.Count > 0) {
                           newVal = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) + CALLAZA_m_ParseDecimal(l_clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value);
                           // The sum is updated only when the result is positive, and
                           // CALLAZA_ESUMSM is then recomputed from it through the rate.
                           if (newVal > 0) {
                              this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = newVal.ToString();
                              this.CALLAZA_m_VypocitajCenu("FM");
                           }
                        }
                     }
                     // Clears the document ID so a later call cannot add the same document twice.
                     CALLAZA_p_IDDokladu = "";
                     break;
                  case "V":
                     //** uvolnenie dokladu / od sumy pohybu sa odcita suma uvolneneho dokladu
                     newVal = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted) - callaza_i_dZmenaSumyPohybu;
                     // For example, CALLAZA_ESUMA 1200 minus a 200 document gives 1000, which is
                     // saved. Removing a 1200 document gives 0, which is refused and rolls back
                     // the delete.
                     if (newVal > 0) {
                        this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = newVal.ToString();
                        this.CALLAZA_m_VypocitajCenu("FM");
                     }
                     break;
               }

               // Both sums are written as additive values, CALLAZA_ESUMSM as already recomputed,
               // with no changed items.
               if (newVal > 0) {
                  this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMA", callaza_i_sUserTableName, "U_CALLAZA_SUMA", newVal.ToString());
                  this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("SUMSM", callaza_i_sUserTableName, "U_CALLAZA_SUMSM", CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted).ToString());
                  CALLAZA_RecordResult l_clsRecordResult = null;
                  int l_iOpakovaciPar = this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;

                  // "P" updates once without retry; "V" uses the same -2039 retry loop as the
                  // save.
                  if (callaza_a_sZmena == "P") {
                     l_clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, this.CALLAZA_p_AdditiveValues);
                  }else {
                     while (l_iOpakovaciPar > 0) {
                        if (!CALLAZA_p_SboCompany.InTransaction) {
                           this.CALLAZA_p_SboCompany.StartTransaction();
                           // When a failed update ended the transaction, a new one is opened and
                           // the document delete is repeated, because the rollback undid it.
                           CALLAZA_m_DeleteDoklad(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), CALLAZA_m_ParseInt(this.callaza_i_sIdentifikatorMDOK));
                        }
                        l_clsRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, null, this.CALLAZA_p_AdditiveValues);
                        if (l_clsRecordResult.CALLAZA_p_IsError && l_clsRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039")) {
                           l_iOpakovaciPar -= 1;
                           System.Threading.Thread.Sleep(((this.CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - l_iOpakovaciPar) * 2000)); //postupne sa cas uspatia bude stale predlzovat
                        } else {
                           l_iOpakovaciPar = 0;
                        }
                     }
                  }
                  this.CALLAZA_p_AdditiveValues.Clear();
                  // An update error rolls back, which also undoes a detach delete. A successful
                  // update is followed by a recalculation, which decides between commit and
                  // rollback.
                  if (l_clsRecordResult.CALLAZA_p_IsError) {
                     if (this.CALLAZA_p_SboCompany.InTransaction) {
                        this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                     }
                     this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu MPOH:: " + l_clsRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                  } else {
                     CALLAZA_ResultSP l_clsRS = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y");
                     if (l_clsRS.CALLAZA_p_IsError) {
                        if (this.CALLAZA_p_SboCompany.InTransaction) {
                           this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                        }
                        this.CALLAZA_p_SboApplication.MessageBox(l_clsRS.CALLAZA_p_ErrorDescription, 1, "", "", "");
                     } else if (this.CALLAZA_p_SboCompany.InTransaction) {
                        this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                     }
                  }
                  // Puts the form back into OK mode after the update attempt, whether it succeeded
                  // or not.
                  this.CALLAZA_m_ModeOk();
               } else {
                  // A non-positive sum rolls back the open transaction, which undoes the document
                  // delete, and shows message _01.
                  if (this.CALLAZA_p_SboCompany.InTransaction) {
                     this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                  }
                  callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_RefreshSumaPohybu_01");
                  this.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
               }
            } else {
               this.callaza_i_dZmenaSumyPohybu = new decimal();
            }
         } catch (Exception ex) {
            if (this.CALLAZA_p_SboCompany.InTransaction) {
               this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
            }
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_RefreshSumaPohybu :: " + ex.Message));
         } finally {
            // Commits whatever transaction is still open, including the posted-record path where
            // nothing else ended it.
            if (this.CALLAZA_p_SboCompany.InTransaction) {
               this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
            }
            if (l_clsDataSupply != null) {
               l_clsDataSupply.Dispose();
            }
         }
      }
      
      /// <summary>
      /// Converts between CALLAZA_ESUMA and CALLAZA_ESUMSM with the rate in CALLAZA_EKURZ, rounding
      /// to callaza_i_iAccuracy places. "FM" starts from CALLAZA_ESUMA and "SM" from
      /// CALLAZA_ESUMSM; any other value changes nothing.
      /// </summary>
      private void CALLAZA_m_VypocitajCenu(string callaza_a_sVstupnaCena) {
         try {
            decimal l_dKurz = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted);
            decimal l_dSumaFM = new decimal();
            decimal l_dSumaSM = new decimal();

            switch (callaza_a_sVstupnaCena) {
               case "FM":
                  l_dSumaFM = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted);
                  // The system amount is the local amount divided by the rate; for example, 1000
                  // at rate 25 gives 40. A zero rate leaves the system amount at 0 instead of
                  // dividing.
                  if (l_dKurz != decimal.Zero) {
                     l_dSumaSM = l_dSumaFM / l_dKurz;
                     l_dSumaSM = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(l_dSumaSM, callaza_i_iAccuracy);
                  }
                  this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted = l_dSumaSM.ToString();
                  break;
               case "SM":
                  l_dSumaSM = CALLAZA_m_ParseDecimal(this.CALLAZA_p_Items["CALLAZA_ESUMSM"].CALLAZA_p_ValueConverted);
                  // The reverse path multiplies without a zero check, so a zero rate sets
                  // CALLAZA_ESUMA to 0.
                  l_dSumaFM = l_dSumaSM * l_dKurz;
                  l_dSumaFM = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliMatematicky(l_dSumaFM, callaza_i_iAccuracy);
                  this.CALLAZA_p_Items["CALLAZA_ESUMA"].CALLAZA_p_ValueConverted = l_dSumaFM.ToString();
                  break;
            }
         } catch (Exception ex) {
            throw (new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocitajCenu :: " + ex.Message));
         }   
      }

      #endregion
   }
}
