using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using SAPbobsCOM;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
  /// <summary>
  /// Plain list form; every handler only passes the event on to the base form behaviour.
  /// </summary>
  public class CALLAZA_FDCS : CALLAZA_Form
  {
    #region "DEFINITION"

    /// <summary>
    /// AddOn objekt
    /// </summary>
    protected new CALLAZA_AddOn callaza_i_clsAddOn;

    #endregion

    #region "INITIALIZE CLASS"
    public CALLAZA_FDCS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
      : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
    {
      //Identifikácia formulára
      callaza_i_clsAddOn = callaza_a_clsAddOn;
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

    #endregion

    #region "EVENTS"

    /// <summary>
    /// Form Load
    /// </summary>
    protected override void CALLAZA_m_FormLoadEvent()
    {

      base.CALLAZA_m_FormLoadEvent();
    }

    /// <summary>
    /// Vyvolá sa ak nastane aktivácia objektu SAP Form (pred vykonaním programu)
    /// </summary>
    /// <param name="pVal">Udalostný objekt</param>
    /// <param name="BubbleEvent"></param>
    protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
    {
      base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
    }

    #region "ZATVORENIE FORMULÁRA"

    /// <summary>
    /// Vyvolá sa ak nastane zatvorenie objektu Form (pred vykonaním programu)
    /// </summary>
    /// <param name="pVal">Udalostný objekt</param>
    /// <param name="BubbleEvent"></param>
    protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
    {
      base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
    }

    #endregion

    #region "KLIK MYŠOU"

    /// <summary>
    /// Vyvolá sa pri kliknutí myšou (po vykonaní programu)
    /// </summary>
    /// <param name="pVal">Udalostný objekt</param>
    /// <param name="BubbleEvent"></param>
    protected override void CALLAZA_m_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
    {
      // The cases for the list matrix and item 5 do nothing extra, so clicks are handled by the
      // base class alone.
      switch (pVal.ItemUID)
      {
        case "CALLAZA_MCS":
          break;

        case "5": //Vynulovanie hodnôt
          break;

        default:
          break;
      }

      base.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
    }

    #endregion

    /// <summary>
    /// Vyvolá sa pri dvojkliku myšou (po vykonaní programu)
    /// </summary>
    /// <param name="pVal">Udalostný objekt</param>
    /// <param name="BubbleEvent"></param>
    protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
    {
      switch (pVal.ItemUID)
      {
        // Double clicks on the list matrix also get only the base handling.
        case "CALLAZA_MCS"://CS databáza
          break;

        default:
          break;
      }

      base.CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
    }
    #endregion
  }
}
