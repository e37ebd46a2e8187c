using System;
using SAPbouiCOM;
using SAPbouiCOM.Framework;
using CALLAZA.Base;
using CALLAZA.Base.Bussiness;
using CALLAZA.Base.Form;
using CALLAZA.Base.AddOn;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// This form reacts to events from system windows 169 and 134. When window 134 confirms, the
    /// chosen value is written back into the asset form that opened it.
    /// </summary>
    public class CALLAZA_SAPFORM : CALLAZA_Form
    {
        #region === CONSTRUCTOR ===
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="callaza_a_clsAddOn">referencia na AddOn</param>
        /// <param name="callaza_a_sFormName">nazov SAP Formulara; tento sa potom bude da otvorit pomocou SAP teraz uz AddOn-u;
        /// nazov musi byt unikatny ...</param>
        /// <param name="callaza_a_ParentObject">rodic formulara</param>
        public CALLAZA_SAPFORM(CALLAZA_AddOn callaza_a_clsAddOn,
              string callaza_a_sFormName, object callaza_a_ParentObject) :
                       base((CALLAZA.Base.AddOn.CALLAZA_AddOn)callaza_a_clsAddOn,
                            callaza_a_sFormName,
                            callaza_a_ParentObject )
        {
         // The form name is overwritten with a fixed value whatever name the caller passed. The
         // error-text lookup in CALLAZA_m_EnabledAction keys on this name.
         callaza_i_sFormName = "CALLAZA_SAPFORM";    // nazov formulara
         // The error message starts empty and is filled only when a message box is to be shown.
         callaza_i_sErrMsg   = string.Empty;     // chybova sprava
         // referencie ...
         callaza_i_clsAddOn = callaza_a_clsAddOn;   // na AddOn    
        }
        #endregion
        #region === PROPERTIES ===
       /// <summary>
       /// vrati referenciu na AddOTon
       /// </summary>
       public new CALLAZA_AddOn CALLAZA_p_AddOn
            {
                // This property hides the base property with new, so code holding a base-typed
                // reference gets the base version.
                get
                {
              // This returns the derived add-on reference set in the constructor rather than the
              // base class's typed one.
              return callaza_i_clsAddOn;
                }
            }
       /// <summary>
       /// vrati referenciu na Businnes
       /// </summary>
       public new CALLAZA_Bussiness CALLAZA_p_Bussiness
            {
                // The cast assumes the add-on's business object is a CALLAZA_Bussiness. Any other
                // type throws InvalidCastException here.
                get { return (CALLAZA_Bussiness)callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
            } 
        #endregion
        /// <summary>
        /// vstupny po FORM_ACTIVATE
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(
                            ref ItemEvent pVal,out bool BubbleEvent)
        {
            // Only an activation of form type 169 refreshes the cached user name. Other form types
            // go straight to the base handler.
            if (pVal.FormType == 169)
            {
                // The user name is read again on each such activation so the add-on's copy follows
                // the user currently logged on.
                CALLAZA_p_AddOn.CALLAZA_p_UserName = CALLAZA_p_Bussiness.CALLAZA_m_GetUserName();
            }
            // base
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        /// <summary>
        /// stlaceni tlacitek po akcii = TRUE
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="BubbleEvent"></param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(
                             ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Only form type 134 is handled here. This runs before the system acts on the press,
            // so item values on the window are still readable.
            if (pVal.FormType == 134)
            {
                // The handler only reads values and writes them to the caller form. BubbleEvent is
                // set by the base call below, so the press still goes on.
                CALLAZA_m_HandleForm134(pVal);
            }
            // base
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #region === Metody ===============================================
         #region === SAP Metody ============================================
           /// <summary>
           /// kontrola AddOnu pre to, aby sa dal pracovat ...
           /// </summary>
           /// <param name="callaza_a_bMessageBox"></param>
           /// <returns></returns>
           private bool CALLAZA_m_EnabledAction(Boolean callaza_a_bMessageBox)
           {
               // The result stays false unless the add-on is both active and was initialised
               // without error.
               bool callaza_l_bRetVal = false;              // navratova hodnota
               try
               {
                   // prisun na AddOn ???
                   if (CALLAZA_p_AddOn.CALLAZA_p_AddOnActive &&
                       CALLAZA_p_AddOn.CALLAZA_p_AddOnWasAllOK)
                   {
                       // mozem pracovat ...
                       callaza_l_bRetVal = true;
                   }
                   else
                   {
                       // A message is shown only when the add-on is active but initialisation
                       // failed. An inactive add-on returns false without any message.
                       if (CALLAZA_p_AddOn.CALLAZA_p_AddOnActive && 
                          !CALLAZA_p_AddOn.CALLAZA_p_AddOnWasAllOK)
                       {
                           // AddOn nebol spravne inicializovany ...
                           // je to variant pre Premium AddOn ktory sa
                           // nepodari z nejakeho dovodu nakonektovat ...
                           if (callaza_a_bMessageBox)
                           {
                               // sprava ....
                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(
                                                callaza_i_clsAddOn.CALLAZA_p_AddOnCode,
                                                callaza_i_sFormName,
                                                "CALLAZA_m_EnabledAction_01");
                // The %par1% placeholder in the language text is replaced with the main add-on's
                // name. If the text has no placeholder, it is left unchanged.
                callaza_i_sErrMsg = callaza_i_sErrMsg.Replace(
                                            "%par1%" ,
                                            CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnName);
                               // podmienim ... co bude ...
                               CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(
                                                                callaza_i_sErrMsg,
                                                                1,
                                                                "",
                                                                "",
                                                                "");
                           }
                       }
                   }
               }
               catch (Exception callaza_a_excp)
               {
                   // pre dalsie osetrovanie
                   throw callaza_a_excp;
               }
               // The result is true only when both CALLAZA_p_AddOnActive and
               // CALLAZA_p_AddOnWasAllOK are true.
               return callaza_l_bRetVal;
           }
           #endregion
           #region === CALLAZA Metody ============================================
           /// <summary>
           /// metody pre obsulhu formulara
           /// </summary>
           /// <param name="pVal"></param>
           private void CALLAZA_m_HandleForm134(ItemEvent pVal)
           {
               // 28.11.2013
               // (1) == potvrdenie okna
               if (CALLAZA_p_CallerForm != null &&
                   pVal.ItemUID == "1" &&
                   pVal.FormMode == 1)
               {
                    // Only a caller of type CALLAZA_FDPKM or CALLAZA_FDPDM is handled. Both
                    // branches copy item "5" of this window into CALLAZA_EVM when the manufacturer
                    // flag is set, otherwise into CALLAZA_EDM when the supplier flag is set. Any
                    // change to one branch must be repeated in the other.
                    if (CALLAZA_p_CallerForm.CALLAZA_p_FormName == "CALLAZA_FDPKM")
                    {
                        // -----------------------------------------
                        // sem som sa dostal z CALLAZA_FDPKM-ka odtial
                        // vraciam sa spat na harmonogram aj s touto
                        // udajou ... teda formular CALLAZA_FDPKM ...
                        // thats all ... :)
                        // -----------------------------------------
                        CALLAZA_FDPKM callaza_l_clsForm = (CALLAZA_FDPKM)CALLAZA_p_CallerForm;
                        // **************************************************
                        // pozrieme sa ci bola stlacena vyrobca ...
                        // **************************************************
                        if (callaza_l_clsForm.CALLAZA_p_PressedVyrobca)
                        {
                           // rieknem si premennu
                           String callaza_l_sVyrobca = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(
                                                   pVal.FormType, pVal.FormTypeCount, "5").ToString();
                                  // synchronizca hodnot
                                  CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(
                                                  callaza_l_clsForm.CALLAZA_p_SboForm,
                                                  "CALLAZA_EVM",
                                                  callaza_l_sVyrobca);
                                   // The caller form is refreshed so the copied value shows at
                                   // once, before the flag below is cleared.
                                   callaza_l_clsForm.CALLAZA_p_SboForm.Refresh();
                                  // ---> hodnotu som si prekopiroval ...
                                   callaza_l_clsForm.CALLAZA_p_PressedVyrobca = false;
                        }
                        // **************************************************
                        // pozrieme sa ci bol stlaceny dodavatel ...
                        // **************************************************
                        else if (callaza_l_clsForm.CALLAZA_p_PressedDodavatel)
                        {
                            // rieknem si premennu
                            String callaza_l_sVMustra = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(
                                                      pVal.FormType, pVal.FormTypeCount, "5").ToString();
                                // synchronizca hodnot
                                CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(
                                                callaza_l_clsForm.CALLAZA_p_SboForm,
                                                "CALLAZA_EDM",
                                                callaza_l_sVMustra);
                                // The refresh makes the supplier value visible on the caller form.
                                // Clearing the flag then stops a later confirmation from
                                // overwriting the field again.
                                callaza_l_clsForm.CALLAZA_p_SboForm.Refresh();
                                // ---> hodnotu som si prekopiroval ...
                                callaza_l_clsForm.CALLAZA_p_PressedDodavatel = false;
                        }
                    } // if (CALLAZA_p_CallerForm.CALLAZA_p_FormName == "CALLAZA_FDPKM")
                    else if (CALLAZA_p_CallerForm.CALLAZA_p_FormName == "CALLAZA_FDPDM")
                    {
                        // -----------------------------------------
                        // sem som sa dostal z CALLAZA_FDPDM-ka odtial
                        // vraciam sa spat na harmonogram aj s touto
                        // udajou ... teda formular CALLAZA_FDPDM ...
                        // thats all ... :)
                        // -----------------------------------------
                        CALLAZA_FDPDM callaza_l_clsForm = (CALLAZA_FDPDM)CALLAZA_p_CallerForm;
                        // **************************************************
                        // pozrieme sa ci bola stlacena vyrobca ...
                        // **************************************************
                        if (callaza_l_clsForm.CALLAZA_p_PressedVyrobca)
                        {
                           // rieknem si premennu
                           String callaza_l_sVyrobca = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(
                                                   pVal.FormType, pVal.FormTypeCount, "5").ToString();
                                  // synchronizca hodnot
                                  CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(
                                                  callaza_l_clsForm.CALLAZA_p_SboForm,
                                                  "CALLAZA_EVM",
                                                  callaza_l_sVyrobca);
                                 // This is the same refresh as in the CALLAZA_FDPKM branch, and
                                 // the flag reset that follows keeps the copy one-shot.
                                 callaza_l_clsForm.CALLAZA_p_SboForm.Refresh();
                                  // ---> hodnotu som si prekopiroval ...
                                  callaza_l_clsForm.CALLAZA_p_PressedVyrobca = false;
                        }
                        // **************************************************
                        // pozrieme sa ci bol stlaceny dodavatel ...
                        // **************************************************
                        else if (callaza_l_clsForm.CALLAZA_p_PressedDodavatel)
                        {
                            // rieknem si premennu
                            String callaza_l_sVMustra = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(
                                                      pVal.FormType, pVal.FormTypeCount, "5").ToString();
                                   // synchronizca hodnot
                                   CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(
                                                   callaza_l_clsForm.CALLAZA_p_SboForm,
                                                   "CALLAZA_EDM",
                                                   callaza_l_sVMustra);
                                  // The refresh and flag reset here match the CALLAZA_FDPKM
                                  // supplier branch.
                                  callaza_l_clsForm.CALLAZA_p_SboForm.Refresh();
                                   // ---> hodnotu som si prekopiroval ...
                                   callaza_l_clsForm.CALLAZA_p_PressedDodavatel = false;
                        }
                    } // if (CALLAZA_p_CallerForm.CALLAZA_p_FormName == "CALLAZA_FDPDM")
                    // 28.11.2013 ==> uvolnenie formulara
                    CALLAZA_p_CallerForm = null;
               }
           }
          #endregion
        #endregion
    }
}
