using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using System;
using SAPbobsCOM;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
  /// <summary>
  /// Dialog that adds one new value to the price list after checking the value is not already
  /// stored.
  /// </summary>
  public class CALLAZA_FDCEN : CALLAZA_Form
  {
    #region "DEFINITION"

    /// <summary>
    /// Názov MD tabuľky ktorá sa používa vo formulári ak existuje záložka databázy (bez
    /// prefixu @)
    /// </summary>
    protected string callaza_i_sUserTableName;

    /// <summary>
    /// SQL dotaz na načítanie cenín pre nový cenník
    /// </summary>
    protected string callaza_i_sSelectCeniny;

    /// <summary>
    /// AddOn objekt
    /// </summary>
    protected new CALLAZA_AddOn callaza_i_clsAddOn;

    /// <summary>
    /// DFXFZCEN objekt
    /// </summary>
    protected CALLAZA_FZCEN callaza_i_clsFZCEN;

    #endregion

    #region "INITIALIZE CLASS"

    /// <summary>
    /// Konštruktor formulára CALLAZA_FDCEN
    /// </summary>
    /// <param name="callaza_a_clsAddOn">AddOn objekt</param>
    /// <param name="callaza_a_sFormName">Názov formulára</param>
    /// <param name="callaza_a_ParentObject"></param>
    public CALLAZA_FDCEN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
      : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
    {
      //Identifikácia formulára
      callaza_i_sUserTableName = "CALLAZA_MCEN";
      callaza_i_sErrMsg = string.Empty;
      callaza_i_sSelectCeniny = "";
      callaza_i_clsAddOn = callaza_a_clsAddOn;

      //Nastavenie parent formulárov
      CALLAZA_m_SettingParentForms();

      //Nastavenie formulárových select dotazov
      CALLAZA_m_SettingFormSelects();
    }

    /// <summary>
    /// Nastavenie parent formulárov
    /// </summary>
    private void CALLAZA_m_SettingParentForms()
    {
      if (this.CALLAZA_p_ParentObject != null)
      {
        // The parent is matched by its full type name; for any other parent the reference stays
        // null and the lookup query stays empty.
        if (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FZCEN")
          callaza_i_clsFZCEN = (CALLAZA_FZCEN)CALLAZA_p_ParentObject;
      }
    }

    /// <summary>
    /// Nastavenie formulárových select dotazov
    /// </summary>
    private void CALLAZA_m_SettingFormSelects()
    {
      if (this.CALLAZA_p_ParentObject != null)
      {
        if (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FZCEN")
          callaza_i_sSelectCeniny = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(base.CALLAZA_p_SqlSourceFileName, 1);
      }
    }
    #endregion
    #region "PROPERTIES"

    /// <summary>
    /// AddOn
    /// </summary>
    public CALLAZA_AddOn CALLAZA_p_AddOn
    {
      get { return callaza_i_clsAddOn; }
    }

    /// <summary>
    /// Business
    /// </summary>
    public CALLAZA_Bussiness CALLAZA_p_Bussiness
    {
      get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
    }

    /// <summary>
    /// Parent formulár FZCEN
    /// </summary>
    public CALLAZA_FZCEN CALLAZA_p_ParentFormFZCEN
    {
      get { return callaza_i_clsFZCEN; }
    }

    #endregion

    #region "EVENTS"

    /// <summary>
    /// Form Load
    /// </summary>
    protected override void CALLAZA_m_FormLoadEvent()
    {
      CALLAZA_m_LoadForm();

      base.CALLAZA_m_FormLoadEvent();
    }

    /// <summary>
    /// Vyvolá sa ak nastane zmena obsahu položky v re objektu Text Edit (pred vykonaním
    /// programu)
    /// </summary>
    /// <param name="pVal">Udalostný objekt</param>
    /// <param name="BubbleEvent"></param>
    protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
    {
      // Marking the item as changed puts it in the set of changed items written on insert.
      CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
      base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
    }

    /// <summary>
    /// Vyvolá sa pri kliknutí myšou (po vykonaní programu)
    /// </summary>
    /// <param name="pVal">Udalostný objekt</param>
    /// <param name="BubbleEvent"></param>
    protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
    {
      // Mode 3 is add mode; the insert runs before the system handles the button, so this form
      // does the save.
      if (pVal.ItemUID == "1" && pVal.FormMode == 3) //Pridávanie záznamu
      {
        CALLAZA_m_PridajPolozkuCeniny();
      }

      base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
    }

    #endregion

    #region "METHODS"

    /// <summary>
    /// Načítanie formulára
    /// </summary>
    private void CALLAZA_m_LoadForm()
    {
      try
      {
        //Nastavenie stavových tlačidiel
        CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

        //Nastavenie OK/Add módu
        CALLAZA_m_ModeAdd();
      }
      catch (Exception) { throw; }
    }

    /// <summary>
    /// Pridá novú položku cenníka
    /// </summary>
    private void CALLAZA_m_PridajPolozkuCeniny()
    {
      string sErrMsg = "";
      CALLAZA_DataSupply clsDataSupply = null;

      try
      {
        // Mandatory fields are checked first; on failure the returned message is shown and nothing
        // is queried.
        if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out sErrMsg))
        {
          string sNewCeninaValue = (CALLAZA_p_Items["CALLAZA_EKCEN"].CALLAZA_p_Value);
          // An empty value is skipped silently, with no message.
          if (sNewCeninaValue != "")
          {

            // Single quotes are doubled before the value goes into the SQL text, so a value such
            // as O'Neil stays one string literal.
            string sSelectCeniny = callaza_i_sSelectCeniny.Replace("callaza_parameter", sNewCeninaValue.Replace("'", "''"));
            clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelectCeniny);
            // The query's first cell is read as a count of matching values; only "0" allows the
            // insert, any other result is treated as a duplicate.
            if (clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "0")//Nová hodnota cenníka
            {
              string sNewSignaKey;
              var results = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordInsert(callaza_i_sUserTableName, out sNewSignaKey, CALLAZA_p_ItemsChanged);
              if (!(results.CALLAZA_p_IsError))
              {
                //Nastavenie hodnoty primárneho kľúča
                CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sNewSignaKey;
                // This assumes the dialog was opened from the price-list form; with another parent
                // the reference is null.
                CALLAZA_p_ParentFormFZCEN.CALLAZA_m_Refresh();
                CALLAZA_p_SboForm.Close();
              }
              else
              {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(results.CALLAZA_p_ErrorDescription);
              }
            }
            else//Nová hodnota už existuje
            {
              callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_PridajPolozkuCeniny_01");
              // %par1% in the message is replaced by the rejected value so the user sees which
              // entry already exists.
              callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", sNewCeninaValue);
              CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
          }
        }
        else
        {
          CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErrMsg);
        }
      }
      catch (Exception)
      {
        throw;
      }
      finally
      {
        // The data supply is disposed on every path, including when the query or insert throws.
        if (clsDataSupply != null)
          clsDataSupply.Dispose();
      }
    }
    #endregion
  }
}
