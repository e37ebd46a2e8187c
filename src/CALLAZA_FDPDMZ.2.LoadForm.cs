/*
 * Prepares a form for one record of the user table named by callaza_i_sUserTableName when it is
 * opened from one of two parent forms, CALLAZA_p_ParentFormFDPDM or CALLAZA_p_ParentFormFDPPM
 * (FDPDM is checked first). CALLAZA_m_LoadForm is the entry point. If the parent's
 * CALLAZA_p_AktivujPohybZaradenie flag is set, it creates a new record through
 * CALLAZA_m_LoadAktivaciaZaradenie. Otherwise it loads the existing one through
 * CALLAZA_m_LoadZaradenie and then runs CALLAZA_m_SetItemsEnableZauctovane and
 * CALLAZA_m_SetItemsEnableTrue, in that order. The helpers fill SQL templates by replacing
 * "callaza_parameter" markers, or call stored procedures named "sp_" + prefix namespace + add-on
 * code + suffix. They share instance fields such as callaza_i_bVypocetNevyhnutny, the
 * callaza_i_bPovolit… flags and their original-value collections, and
 * callaza_loc_bPonechajAktualizacia.
 */
using System;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.MAJETOK
{
  public partial class CALLAZA_FDPDMZ : CALLAZA_Form
  {
    /// <summary>
    /// Runs the whole load with the form frozen, so intermediate item changes are not drawn. Any
    /// exception is rethrown as a new Exception carrying only the form name, method name and
    /// original message. The finally block unfreezes and updates the form on success and on
    /// failure, so the form never stays frozen.
    /// </summary>
    private void CALLAZA_m_LoadForm()
    {
      try
      {
        // Passes false for all six toolbar switches, so none of those icons is active while this
        // form is loaded.
        CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

        // Must stay paired with Freeze(false) in the finally block; an unmatched freeze would
        // leave the form unresponsive to redraws.
        CALLAZA_p_SboForm.Freeze(true);

        // If neither parent form is set, the flag stays false, so the existing-record branch runs,
        // and callaza_i_sDruhMajetku keeps whatever value it already held.
        bool callaza_loc_bAktivujPohybZaradenie = false;
        if (this.CALLAZA_p_ParentFormFDPDM != null)
        {
          callaza_i_sDruhMajetku = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items.get_Item("CALLAZA_CDRM").CALLAZA_p_Value;
          callaza_loc_bAktivujPohybZaradenie = this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybZaradenie;
        }
        else if (this.CALLAZA_p_ParentFormFDPPM != null)
        {
          callaza_i_sDruhMajetku = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items.get_Item("CALLAZA_CDRM").CALLAZA_p_Value;
          callaza_loc_bAktivujPohybZaradenie = this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybZaradenie;
        }

        // CALLAZA_HZPO starts disabled and hidden on both branches; only later steps may change
        // it.
        CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);
        this.CALLAZA_p_Items.get_Item("CALLAZA_HZPO").CALLAZA_p_SboItem.Visible = false;

        // Creation path. The parent's flag is reset right after use, so it acts once: the next
        // load from the same parent takes the existing-record branch unless the flag is set again.
        // Recalculation is marked as needed because the record was just created.
        if (callaza_loc_bAktivujPohybZaradenie)
        {
          CALLAZA_m_LoadAktivaciaZaradenie();
          if (this.CALLAZA_p_ParentFormFDPDM != null)
            this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybZaradenie = false;
          else if (this.CALLAZA_p_ParentFormFDPPM != null)
            this.CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybZaradenie = false;
          callaza_i_bVypocetNevyhnutny = true;
        }
        else
        {
          // Existing-record path. The record is loaded first, so that CALLAZA_HPZAU, CALLAZA_COS,
          // CALLAZA_EDOR and CALLAZA_COM hold stored values before the enabling rules and the
          // original-value snapshot read them.
          CALLAZA_m_LoadZaradenie();

          CALLAZA_m_SetItemsEnableZauctovane();

          // Captured after the load but before CALLAZA_m_OdpisoveSkupiny and
          // CALLAZA_m_SetItemsEnableTrue run, so these hold the values as read from the record.
          callaza_i_sOdpisovaSkupinaPovodna = this.CALLAZA_p_Items.get_Item("CALLAZA_COS").CALLAZA_p_ValueConverted;
          callaza_i_sDobaOdpisovaniaPovodna = this.CALLAZA_p_Items.get_Item("CALLAZA_EDOR").CALLAZA_p_Value;

          // IndexOfAny matches if the CALLAZA_COM value contains any listed letter anywhere. For
          // example, "R" matches, while "N" or an empty value returns -1 and skips
          // CALLAZA_m_OdpisoveSkupiny.
          if (this.CALLAZA_p_Items.get_Item("CALLAZA_COM").CALLAZA_p_Value.IndexOfAny(new char[] { 'R', 'Z', 'A', 'B', 'E', 'F', 'G', 'H', 'J' }) >= 0)
            CALLAZA_m_OdpisoveSkupiny();

          CALLAZA_m_SetItemsEnableTrue(true, true);
        }

        // The second-currency items are shown only when the local and system currencies differ and
        // the add-on's EnableEvidenciaSM switch is on. In every other case they keep their
        // designed visibility. CALLAZA_EMNDS and CALLAZA_EMNUS then display the system currency
        // code.
        if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM))
        {
          this.CALLAZA_p_Items.get_Item("CALLAZA_LVCDS").CALLAZA_p_SboItem.Visible = true;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EVCDS").CALLAZA_p_SboItem.Visible = true;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EMNDS").CALLAZA_p_SboItem.Visible = true;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EMNDS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
          this.CALLAZA_p_Items.get_Item("CALLAZA_LOCSM").CALLAZA_p_SboItem.Visible = true;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EOCSM").CALLAZA_p_SboItem.Visible = true;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EMNUS").CALLAZA_p_SboItem.Visible = true;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EMNUS").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EKURZ").CALLAZA_p_SboItem.Visible = true;
        }

        // Runs on both branches. It reads foreign key item 0, so it depends on the key already set
        // by the load or the creation step.
        CALLAZA_m_GetObstaravaciaCena();

        this.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items.get_Item("CALLAZA_CTU").CALLAZA_p_SboComboBox, callaza_i_sDM_SelectCTUValidValuesDB, true);

        // Only the exact code "CZ" takes this branch. Any other value, including an empty one,
        // shows the CALLAZA_EDOR group and hides CALLAZA_HCZ1.
        if (callaza_i_sKodStatu == "CZ")
        {
          this.CALLAZA_p_Items.get_Item("CALLAZA_HCZ1").CALLAZA_p_SboItem.Visible = true;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EDOR").CALLAZA_p_SboItem.Visible = false;
          this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR").CALLAZA_p_SboItem.Visible = false;
          this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR2").CALLAZA_p_SboItem.Visible = false;
          this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR3").CALLAZA_p_SboItem.Visible = false;
          CALLAZA_m_HandleHCZ1(true);
        }
        else
        {
          this.CALLAZA_p_Items.get_Item("CALLAZA_HCZ1").CALLAZA_p_SboItem.Visible = false;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EDOR").CALLAZA_p_SboItem.Visible = true;
          this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR").CALLAZA_p_SboItem.Visible = true;
          this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR2").CALLAZA_p_SboItem.Visible = true;
          // The OR of the three bytes of Color.Red is 255 | 0 | 0 = 255, which is the integer
          // assigned as the label colour.
          this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR2").CALLAZA_p_SboItem.ForeColor = System.Drawing.Color.Red.R | System.Drawing.Color.Red.G | System.Drawing.Color.Red.B;
          this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR2").CALLAZA_p_SboItem.TextStyle = (int)BoTextStyle.ts_BOLD;
          // The font size is twice the application's FontHeight; for example, a FontHeight of 10
          // gives 20.
          this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR2").CALLAZA_p_SboItem.FontSize = 2 * CALLAZA_p_SboApplication.FontHeight;
          this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR3").CALLAZA_p_SboItem.Visible = true;
          this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR3").CALLAZA_p_SboItem.ForeColor = System.Drawing.Color.Red.R | System.Drawing.Color.Red.G | System.Drawing.Color.Red.B;
        }

        // callaza_loc_bPonechajAktualizacia can be set by CALLAZA_m_SetItemsEnableTrue in the SK
        // case. When it is true, the form keeps its current mode instead of being switched to OK.
        if (!callaza_loc_bPonechajAktualizacia)
          CALLAZA_m_ModeOk();

        //ak je otvoreny pohyb na kopirovanie tak sme v OK rezime toKopia = true, prepneme do UPDATE rezimu aby bol viditelny BUTTON_FINISH a vypocet bol povoleny (callaza_i_bVypocetNevyhnutny = true)
        if (this.CALLAZA_p_ParentFormFDPDM != null
            && this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
        {
          // Cleared only after CALLAZA_m_LoadAktivaciaZaradenie has read CALLAZA_p_Kopia, so the
          // copy branch there still sees it. Clearing it makes the copy handling happen once per
          // parent flag.
          this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia = false;
          CALLAZA_m_ModeUpdate();
        }
      }
      catch (System.Exception callaza_loc_Exception)
      {
        // Only the message is carried into the new exception; the original exception object and
        // its stack trace are not attached.
        throw new System.Exception(CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + callaza_loc_Exception.Message);
      }
      finally
      {
        CALLAZA_p_SboForm.Freeze(false);
        CALLAZA_p_SboForm.Update();
      }
    }

    /// <summary>
    /// Creates the record instead of loading it. It copies the two identifiers from the parent,
    /// establishes a row with U_CALLAZA_LOCK = "N", and on success puts the new key into the
    /// primary key item. It then fills prices from the parent's record and, when the parent is
    /// copying, fills the rest of the form from the source record.
    /// </summary>
    private void CALLAZA_m_LoadAktivaciaZaradenie()
    {
      string callaza_loc_sSqlCmd = "";
      CALLAZA_DataSupply callaza_loc_oDataSupply = null;

      try
      {
        if (this.CALLAZA_p_ParentFormFDPDM != null)
        {
          this.CALLAZA_p_Items.get_Item("CALLAZA_EEM").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_InventarneCislo;
        }
        else if (this.CALLAZA_p_ParentFormFDPPM != null)
        {
          this.CALLAZA_p_Items.get_Item("CALLAZA_EEM").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok;
          this.CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_InventarneCislo;
        }

        // The LOCK value goes through CALLAZA_p_AdditiveValues only for this one
        // CALLAZA_m_RecordEstablish call. The list is cleared right after, so the entry is not
        // reused by later record operations on this form.
        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
        this.CALLAZA_p_Items.get_Item("CALLAZA_EMND").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
        this.CALLAZA_p_Items.get_Item("CALLAZA_EMNU").CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

        string callaza_loc_sPrimaryKeyValue = "";
        // On success the out key becomes the form's primary key item value.
        // CALLAZA_m_VypocetNaKarte later parses that value to an int for its stored procedure.
        CALLAZA_RecordResult callaza_loc_oRecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_loc_sPrimaryKeyValue, null, this.CALLAZA_p_AdditiveValues);
        this.CALLAZA_p_AdditiveValues.Clear();

        if (!callaza_loc_oRecordResult.CALLAZA_p_IsError)
        {
          this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_loc_sPrimaryKeyValue;

          // This method runs only when the activation flag came from a parent, so one of these two
          // branches normally supplies the SQL.
          if (this.CALLAZA_p_ParentFormFDPDM != null)
            callaza_loc_sSqlCmd = callaza_i_sDM_SelectCeny.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
          else if (this.CALLAZA_p_ParentFormFDPPM != null)
            callaza_loc_sSqlCmd = callaza_i_sDM_SelectCeny.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);

          callaza_loc_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSqlCmd);
          // Only the first row is used, and its columns are read by name. With no rows, the five
          // price items keep their current values.
          if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count > 0)
          {
            this.CALLAZA_p_Items.get_Item("CALLAZA_EVCMD").CALLAZA_p_ValueConverted = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["U_CALLAZA_VCMD"].CALLAZA_p_Value;
            this.CALLAZA_p_Items.get_Item("CALLAZA_EOCM").CALLAZA_p_ValueConverted = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["U_CALLAZA_OCM"].CALLAZA_p_Value;

            this.CALLAZA_p_Items.get_Item("CALLAZA_EVCDS").CALLAZA_p_ValueConverted = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EVCDS"].CALLAZA_p_Value;
            this.CALLAZA_p_Items.get_Item("CALLAZA_EOCSM").CALLAZA_p_ValueConverted = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EOCSM"].CALLAZA_p_Value;
            this.CALLAZA_p_Items.get_Item("CALLAZA_EKURZ").CALLAZA_p_ValueConverted = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
          }

          // Applies only for country "CZ" with CALLAZA_CDRM value "2". CALLAZA_COM is then
          // preselected by its value "N", not by its position.
          if (callaza_i_sKodStatu == "CZ" && callaza_i_sDruhMajetku == "2")
          {
            ((ComboBox)this.CALLAZA_p_Items.get_Item("CALLAZA_COM").CALLAZA_p_SboComboBox).Select("N", BoSearchKey.psk_ByValue);
          }

          // Copy path: both identifiers of the source record come from the parent form, and
          // "callaza_parameter1" is replaced before "callaza_parameter2".
          if (this.CALLAZA_p_ParentFormFDPDM != null
              && this.CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
          {
            // nacitanie zaradenia do wizarda - len ak ide o kopiu (zo stavu Vyraden WIZARD neobsahuje data zaradenia)
            callaza_loc_sSqlCmd = callaza_i_sDM_SelectZaradenieKopia.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_KopiaIDPohybZaradenie);
            callaza_loc_sSqlCmd = callaza_loc_sSqlCmd.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_KopiaIDMajetok);
            // Overwrites the mapped items with the source record's values, which is why the CTU
            // and CUP combos are handled again right after.
            this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_loc_sSqlCmd);

            // hodnota combo vo formulari je ziskana DataSupplyom - naloadovanim z DB, preto je v cykle prva podmienka znepristupnena
            this.CALLAZA_m_HandleComboCTU(true);
            CALLAZA_m_VyplnSablonuPredkontacie(this.CALLAZA_p_Items.get_Item("CALLAZA_CTU").CALLAZA_p_Value);
            this.CALLAZA_m_HandleComboCUPLoad();

            // Every item mapped to either user table, except CALLAZA_EPOH@, is flagged as changed.
            // The copied values are then treated as edits rather than as values loaded unchanged.
            foreach (CALLAZA_Item callaza_loc_oItem in this.CALLAZA_p_Items)
            {
              if (callaza_loc_oItem.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableName)
                  || callaza_loc_oItem.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableNameForeign))
              {
                // odstranenie polozky poznacky k pohybu
                if (callaza_loc_oItem.CALLAZA_p_ItemUID != "CALLAZA_EPOH@")
                  callaza_loc_oItem.CALLAZA_p_ValueChanged = true;
              }
            }

            // nastavenie prislusnych poli vo formulari podla druhu zaradenia
            this.CALLAZA_m_HandleComboCOM("CALLAZA_COM", true);
          }
        }
        else
          CALLAZA_p_SboApplication.MessageBox(callaza_loc_oRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
      }
      catch (Exception e)
      {
        throw e;
      }
      finally
      {
        // The data supply is created only in the success path, hence the null check before
        // disposing it.
        if (callaza_loc_oDataSupply != null)
          callaza_loc_oDataSupply.Dispose();
      }
    }

    /// <summary>
    /// Loads an existing record into the form through the SQL template with the two identifiers
    /// from whichever parent form is set. It then handles the combos in this order: CTU first, then
    /// the posting template from CTU's loaded value, then CUP.
    /// </summary>
    private void CALLAZA_m_LoadZaradenie()
    {
      string callaza_loc_sSqlCmd = "";
      if (this.CALLAZA_p_ParentFormFDPDM != null)
      {
        callaza_loc_sSqlCmd = callaza_i_sDM_SelectZaradenie.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb);
        callaza_loc_sSqlCmd = callaza_loc_sSqlCmd.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
      }
      else if (this.CALLAZA_p_ParentFormFDPPM != null)
      {
        callaza_loc_sSqlCmd = callaza_i_sDM_SelectZaradenie.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDPohyb);
        callaza_loc_sSqlCmd = callaza_loc_sSqlCmd.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
      }

      this.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_loc_sSqlCmd);

      // hodnota combo vo formulari je ziskana DataSupplyom - naloadovanim z DB, preto je v cykle prva podmienka znepristupnena
      this.CALLAZA_m_HandleComboCTU(true);

      // Must run after CALLAZA_m_HandleComboCTU, because it reads the CTU value that the load just
      // put into the combo.
      CALLAZA_m_VyplnSablonuPredkontacie(this.CALLAZA_p_Items.get_Item("CALLAZA_CTU").CALLAZA_p_Value);

      this.CALLAZA_m_HandleComboCUPLoad();
    }

    /// <summary>
    /// Runs the delete procedure with parameters in the order movement ID, then asset ID. A
    /// transaction is started only when none is open, but it is always ended here: committed on
    /// success, rolled back on a procedure error. A transaction the caller opened is therefore
    /// ended as well. The finally block rolls back anything still open, for example after an
    /// exception.
    /// </summary>
    private void CALLAZA_m_DeleteZaradenieDM(int callaza_a_iPohybID, int callaza_a_iMajetokID)
    {
      try
      {
        if (!CALLAZA_p_SboCompany.InTransaction)
          CALLAZA_p_SboCompany.StartTransaction();

        CALLAZA_StoredProc callaza_loc_oStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
        System.Collections.ArrayList callaza_loc_alInputParameters = new System.Collections.ArrayList();
        callaza_loc_alInputParameters.Add(callaza_a_iPohybID);
        callaza_loc_alInputParameters.Add(callaza_a_iMajetokID);
        CALLAZA_ResultSP callaza_loc_oResultSP = callaza_loc_oStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZaradenieDM", callaza_loc_alInputParameters);

        if (callaza_loc_oResultSP.CALLAZA_p_IsError)
        {
          CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
          CALLAZA_p_SboApplication.MessageBox(callaza_loc_oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
        }
        else
          CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
      }
      catch (Exception e)
      {
        throw e;
      }
      finally
      {
        if (CALLAZA_p_SboCompany.InTransaction)
          CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
      }
    }

    /// <summary>
    /// Returns the value in the third column (index 2) of the first result row. On a procedure
    /// error or an empty result, it shows the error description and returns "".
    /// </summary>
    private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
    {
      string callaza_loc_sInvCislo = "";
      try
      {
        CALLAZA_StoredProc callaza_loc_oStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
        System.Collections.ArrayList callaza_loc_alInputParameters = new System.Collections.ArrayList();
        callaza_loc_alInputParameters.Add(callaza_a_sDM_Flag);
        CALLAZA_ResultSP callaza_loc_oResultSP = callaza_loc_oStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_loc_alInputParameters);

        if (!callaza_loc_oResultSP.CALLAZA_p_IsError && !callaza_loc_oResultSP.CALLAZA_p_IsResultTableNullRows)
        {
          callaza_loc_sInvCislo = callaza_loc_oResultSP.CALLAZA_p_ResultTable.Rows[0][2].ToString();
        }
        else
          CALLAZA_p_SboApplication.MessageBox(callaza_loc_oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
      }
      catch (Exception e)
      {
        throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + e.Message);
      }
      return callaza_loc_sInvCislo;
    }

    /// <summary>
    /// Returns true when the procedure reports no error. On an error it shows the description and
    /// returns false. The parameter order is asset ID, the fixed string "2", movement ID, then the
    /// current user's signature. This call goes through CALLAZA_p_Bussiness instead of a new
    /// CALLAZA_StoredProc.
    /// </summary>
    private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
    {
      bool callaza_loc_bIsError = false;
      try
      {
        System.Collections.ArrayList callaza_loc_alInputParameters = new System.Collections.ArrayList();
        callaza_loc_alInputParameters.Add(callaza_a_iMajetokID);
        callaza_loc_alInputParameters.Add("2");
        callaza_loc_alInputParameters.Add(callaza_a_iPohybID);
        callaza_loc_alInputParameters.Add(CALLAZA_p_SboCompany.UserSignature);

        CALLAZA_ResultSP callaza_loc_oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", callaza_loc_alInputParameters);

        if (callaza_loc_oResultSP.CALLAZA_p_IsError)
          CALLAZA_p_SboApplication.MessageBox(callaza_loc_oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
        else
          callaza_loc_bIsError = true;
      }
      catch (Exception e)
      {
        throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + e.Message);
      }
      return callaza_loc_bIsError;
    }

    /// <summary>
    /// Parameters are passed in the order asset ID, add-on code, recalculate-from value,
    /// recalculation option, then this form's primary key parsed to an int. Exceptions never leave
    /// this method: they become a new CALLAZA_ResultSP whose CALLAZA_p_ErrorMsg holds the message.
    /// A procedure error is shown in a message box and the result is still returned.
    /// </summary>
    private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov, string callaza_a_sPrepocitatOd)
    {
      CALLAZA_ResultSP callaza_loc_oResultSP;
      try
      {
        CALLAZA_StoredProc callaza_loc_oStoredProc = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
        System.Collections.ArrayList callaza_loc_alInputParameters = new System.Collections.ArrayList();
        callaza_loc_alInputParameters.Add(callaza_a_iMajetokID);
        callaza_loc_alInputParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
        callaza_loc_alInputParameters.Add(callaza_a_sPrepocitatOd);
        callaza_loc_alInputParameters.Add(callaza_a_sPrepocetOdpisov);
        callaza_loc_alInputParameters.Add(CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
        callaza_loc_oResultSP = callaza_loc_oStoredProc.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", callaza_loc_alInputParameters);
        if (callaza_loc_oResultSP.CALLAZA_p_IsError)
          CALLAZA_p_SboApplication.MessageBox(callaza_loc_oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
      }
      catch (Exception e)
      {
        callaza_loc_oResultSP = new CALLAZA_ResultSP();
        callaza_loc_oResultSP.CALLAZA_p_ErrorMsg = e.Message;
      }
      return callaza_loc_oResultSP;
    }

    /// <summary>
    /// Disables CALLAZA_EIC and enables the listed fields and buttons. The two lists share no item,
    /// so the order of the two switch calls does not change the outcome.
    /// </summary>
    private void CALLAZA_m_SetEnabledAddMode()
    {
      System.Collections.ArrayList callaza_loc_alListEnable = new System.Collections.ArrayList();
      System.Collections.ArrayList callaza_loc_alListReadOnly = new System.Collections.ArrayList();

      callaza_loc_alListEnable.Add("CALLAZA_ENM");
      callaza_loc_alListEnable.Add("CALLAZA_EVCM");
      callaza_loc_alListEnable.Add("CALLAZA_ERVM");

      callaza_loc_alListEnable.Add("CALLAZA_BVM");
      callaza_loc_alListEnable.Add("CALLAZA_BDM");
      callaza_loc_alListEnable.Add("CALLAZA_TPPM");

      callaza_loc_alListEnable.Add("CALLAZA_BUM");
      callaza_loc_alListEnable.Add("CALLAZA_CKST");

      callaza_loc_alListReadOnly.Add("CALLAZA_EIC");

      this.CALLAZA_m_SwitchItemsEnable(callaza_loc_alListReadOnly, false);
      this.CALLAZA_m_SwitchItemsEnable(callaza_loc_alListEnable, true);
    }

    /// <summary>
    /// Returns the first column of the first row, or "" when the query returns no rows. Exceptions
    /// are rethrown with the form and method name prefixed to the message.
    /// </summary>
    private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
    {
      string callaza_loc_sStatus = "";
      CALLAZA_DataSupply callaza_loc_oDataSupply = null;
      try
      {
        string callaza_loc_sSqlCmd = callaza_i_sDM_SelectSatusZaradenie.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
        callaza_loc_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSqlCmd);
        if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count > 0)
          callaza_loc_sStatus = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
      }
      catch (Exception e)
      {
        throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + e.Message);
      }
      finally
      {
        if (callaza_loc_oDataSupply != null)
          callaza_loc_oDataSupply.Dispose();
      }
      return callaza_loc_sStatus;
    }

    private void CALLAZA_m_SetItemsEnableZauctovane()
    {
      try
      {
        // A posted entry ("Y") locks the document fields and turns off recalculation; later
        // unlocking of allowed fields happens in CALLAZA_m_SetItemsEnableTrue, which must run
        // after this.
        if (this.CALLAZA_p_Items.get_Item("CALLAZA_HPZAU").CALLAZA_p_Value == "Y") // je uz zauctovane a hlada sa Kodov resp. DPH - nie je mozne menyt nic v doklade
        {
          CALLAZA_m_SwitchItemEnable("CALLAZA_EDZM", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_CTU", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_EPOS", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_EKPOS", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_BPOS", false);

          CALLAZA_m_SwitchItemEnable("CALLAZA_COM", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_COS", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_CUP", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_EPDR", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_BPCP", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_EDPR", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_BDPCP", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_BRO", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_EPV", false);

          CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_HPUOU", false);

          CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
          // The mandatory flag is dropped together with the disabled button, so the locked
          // CALLAZA_EMD and CALLAZA_EDAL fields are not demanded as input.
          this.CALLAZA_p_Items.get_Item("CALLAZA_EMD").CALLAZA_p_Mandatory = false;
          CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
          this.CALLAZA_p_Items.get_Item("CALLAZA_EDAL").CALLAZA_p_Mandatory = false;
          CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_BVP", false);

          CALLAZA_m_SwitchItemEnable("CALLAZA_EVCMD", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_EVCDS", false);
          CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);

          callaza_i_bVypocetNevyhnutny = false;
        }
        else
          callaza_i_bVypocetNevyhnutny = true; // inak je potrebne povolit vypocet aj keby nasledne nastal stav callaza_i_sPohybStatus == "2" (stornovany)
      }
      catch
      { }
    }

    /// <summary>
    /// Acts only on posted records (CALLAZA_HPZAU = "Y"). Two independent checks, each run only
    /// when its argument is true, decide whether the chart-of-accounts fields and the depreciation
    /// fields may be unlocked again. Each passed check sets its callaza_i_bPovolit… flag and
    /// records the items' current values. Any exception is swallowed by the empty catch. A failure
    /// partway therefore leaves the earlier switches in place and skips the final
    /// CALLAZA_m_HandleComboCOM call.
    /// </summary>
    private void CALLAZA_m_SetItemsEnableTrue(bool callaza_a_bPovolitUctPlan, bool callaza_a_bPovolitPolKPaOS)
    {
      CALLAZA_DataSupply callaza_loc_oDataSupply = null;
      string callaza_loc_sSqlQuery;
      try
      {
        if (this.CALLAZA_p_Items.get_Item("CALLAZA_HPZAU").CALLAZA_p_Value == "Y") // je uz zauctovane a hlada sa Kod resp. DPH - nie je mozne menyt nic v doklade
        {
          if (callaza_a_bPovolitUctPlan)
          {
            // The parameter is substituted into a local copy, so the template field keeps its
            // "callaza_parameter1" marker for later calls.
            callaza_loc_sSqlQuery = callaza_i_sDM_SelectKontrolaPrePovolenieZmenyUctovnehoPlanu.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems.get_Item(0).CALLAZA_p_Value);
            callaza_loc_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSqlQuery);
            // All four values are compared as strings. For example, PocetNeZauctUPU "0",
            // PocetZauctUPU "0", Vyradeny "N" and NulovaUZC "N" unlock the group, while a count of
            // "1" or Vyradeny "Y" leaves it locked.
            if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count > 0
                && callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetNeZauctUPU"].CALLAZA_p_Value == "0"
                && callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetZauctUPU"].CALLAZA_p_Value == "0"
                && callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Vyradeny"].CALLAZA_p_Value == "N"
                && callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["NulovaUZC"].CALLAZA_p_Value == "N")
            {
              callaza_i_bPovolitUctPlan = true;

              CALLAZA_m_SwitchItemEnable("CALLAZA_CUP", true);
              CALLAZA_m_SwitchItemEnable("CALLAZA_EPDR", true);
              CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR", true);
              CALLAZA_m_SwitchItemEnable("CALLAZA_BPCP", true);
              CALLAZA_m_SwitchItemEnable("CALLAZA_BRO", true);
              CALLAZA_m_SwitchItemEnable("CALLAZA_EPV", true);

              // CALLAZA_m_SetHZPO(true) is called only when the date check with mode 1 fails and
              // CALLAZA_CUP is "3". The check writes its message into callaza_i_sErrMsg.
              if (!CALLAZA_m_KontrolaDatumuZaradenia(out callaza_i_sErrMsg, 1)
                  && this.CALLAZA_p_Items.get_Item("CALLAZA_CUP").CALLAZA_p_Value == "3")
              {
                CALLAZA_m_SetHZPO(true);
              }

              string callaza_loc_sItemUID;
              // Stores the current value of each listed item under its UID in
              // callaza_i_htPovolitUctPlanItemsPovodneHodnoty.
              for (int i = 0; i < this.callaza_i_alPovolitUctPlanItemsChange.Count; i++)
              {
                callaza_loc_sItemUID = this.callaza_i_alPovolitUctPlanItemsChange[i].ToString();
                this.callaza_i_htPovolitUctPlanItemsPovodneHodnoty.Add(callaza_loc_sItemUID, this.CALLAZA_p_Items.get_Item(callaza_loc_sItemUID).CALLAZA_p_Value);
              }
            }
          }

          if (callaza_a_bPovolitPolKPaOS)
          {
            // Same as the chart-of-accounts query: the parameter is substituted into a local copy.
            callaza_loc_sSqlQuery = callaza_i_sDM_SelectKontrolaPrePovolenieZmenyPolKPaOS.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems.get_Item(0).CALLAZA_p_Value);
            // Disposes the first query's data supply before the variable is reused, so only the
            // second one is left for the finally block.
            if (callaza_loc_oDataSupply != null)
              callaza_loc_oDataSupply.Dispose();
            callaza_loc_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSqlQuery);
            if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count > 0)
            {
              // This flag is only ever set to true here, never reset, so a true value from an
              // earlier call also satisfies the OR condition below.
              if (callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Vyradeny"].CALLAZA_p_Value == "N" && callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["NulovaDZC"].CALLAZA_p_Value == "Y")
                callaza_i_bDoodpisNevyrad = true;

              // The first three counts must all be "0". After that, either PocetNeZauctUPU must
              // parse above 0 or UctovnyPlan must differ from "2", together with Vyradeny "N" and
              // NulovaDZC "N". For example, UctovnyPlan "2" with PocetNeZauctUPU "0" fails unless
              // callaza_i_bDoodpisNevyrad is true. int.Parse runs only after the three "0" checks
              // pass.
              if (callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetNeUzavrUPDDo"].CALLAZA_p_Value == "0"
                  && callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetUzavrUPD"].CALLAZA_p_Value == "0"
                  && callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetNeZauctUPUDo"].CALLAZA_p_Value == "0"
                  && ((int.Parse(callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetNeZauctUPU"].CALLAZA_p_Value) > 0 || callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["UctovnyPlan"].CALLAZA_p_Value != "2")
                      && callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Vyradeny"].CALLAZA_p_Value == "N" && callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["NulovaDZC"].CALLAZA_p_Value == "N")
                  || callaza_i_bDoodpisNevyrad)
              {
                callaza_i_bPovolitPolKPaOS = true;

                CALLAZA_m_SwitchItemEnable("CALLAZA_BPOS", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EKPOS", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_EPOS", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_COS", true);

                // Read before CALLAZA_COM may be unlocked. The snapshot loop stores this value for
                // CALLAZA_COS instead of re-reading the item.
                string callaza_loc_sOdpisovaSkupina = this.CALLAZA_p_Items.get_Item("CALLAZA_COS").CALLAZA_p_Value;

                // Applies only for country "SK" when the CALLAZA_LDOR2 caption contains '!' or
                // '?'. CALLAZA_COM is unlocked if its value contains 'Z' or 'C', and it is added
                // to the change list before the snapshot loop, so its original value is recorded
                // too.
                if (callaza_i_sKodStatu == "SK" && this.CALLAZA_p_Items.get_Item("CALLAZA_LDOR2").CALLAZA_p_SboStaticText.Caption.IndexOfAny(new char[] { '!', '?' }) >= 0)
                {
                  if (this.CALLAZA_p_Items.get_Item("CALLAZA_COM").CALLAZA_p_Value.IndexOfAny(new char[] { 'Z', 'C' }) >= 0)
                  {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_COM", true);
                    callaza_i_alPovolitPolKPaOSItemsChange.Add("CALLAZA_COM");
                  }

                  // Any CALLAZA_COM value other than "C" sets the field that makes
                  // CALLAZA_m_LoadForm skip switching the form to OK mode.
                  if (this.CALLAZA_p_Items.get_Item("CALLAZA_COM").CALLAZA_p_Value != "C")
                    callaza_loc_bPonechajAktualizacia = true;
                }

                string callaza_loc_sItemUID;
                for (int i = 0; i < this.callaza_i_alPovolitPolKPaOSItemsChange.Count; i++)
                {
                  callaza_loc_sItemUID = this.callaza_i_alPovolitPolKPaOSItemsChange[i].ToString();
                  if (callaza_loc_sItemUID == "CALLAZA_COS")
                    this.callaza_i_htPovolitPolKPaOSItemsPovodneHodnoty.Add(callaza_loc_sItemUID, callaza_loc_sOdpisovaSkupina);
                  else
                    this.callaza_i_htPovolitPolKPaOSItemsPovodneHodnoty.Add(callaza_loc_sItemUID, this.CALLAZA_p_Items.get_Item(callaza_loc_sItemUID).CALLAZA_p_Value);
                }

                // Tax depreciation is unlocked only for "SK", when the form was opened from
                // CALLAZA_p_ParentFormFDPPM, CALLAZA_COM is "C" and CALLAZA_EDPR is currently
                // enabled.
                if (callaza_i_sKodStatu == "SK" && this.CALLAZA_p_ParentFormFDPPM != null && this.CALLAZA_p_Items.get_Item("CALLAZA_COM").CALLAZA_p_Value == "C" && this.CALLAZA_p_Items.get_Item("CALLAZA_EDPR").CALLAZA_p_SboItem.Enabled)
                {
                  callaza_i_bPovolitDanOdpis = true;

                  for (int i = 0; i < this.callaza_i_alPovolitDanOdpisItemsChange.Count; i++)
                  {
                    callaza_loc_sItemUID = this.callaza_i_alPovolitDanOdpisItemsChange[i].ToString();
                    this.callaza_i_htPovolitDanOdpisItemsPovodneHodnoty.Add(callaza_loc_sItemUID, this.CALLAZA_p_Items.get_Item(callaza_loc_sItemUID).CALLAZA_p_Value);
                  }
                  CALLAZA_m_SetHZPOD(true);
                }
              }
            }
          }
        }

        //renew rezim - prepocet nakladov ak bola zmenena sposobilost na odpisy
        this.CALLAZA_m_HandleComboCOM("CALLAZA_COM", true);
      }
      catch
      { }
      finally
      {
        if (callaza_loc_oDataSupply != null)
          callaza_loc_oDataSupply.Dispose();
      }
    }

    /// <summary>
    /// Stores the first column of the first row, looked up by foreign key item 0, in
    /// callaza_i_sDM_ObstaravaciaCena. When there are no rows, the field keeps its previous value.
    /// </summary>
    private void CALLAZA_m_GetObstaravaciaCena()
    {
      CALLAZA_DataSupply callaza_loc_oDataSupply = null;

      try
      {
        string callaza_loc_sSqlCmd = callaza_i_sDM_SelectObstaravaciaCena.Replace("callaza_parameter", this.CALLAZA_p_ForeignKeysItems.get_Item(0).CALLAZA_p_Value);
        callaza_loc_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSqlCmd);

        if (callaza_loc_oDataSupply.CALLAZA_p_Rows.Count > 0)
          callaza_i_sDM_ObstaravaciaCena = callaza_loc_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
      }
      catch (Exception callaza_loc_oException)
      { 
        throw callaza_loc_oException;
      }
      finally
      {
        if (callaza_loc_oDataSupply != null)
          callaza_loc_oDataSupply.Dispose();
      }    
    }
  }
}
