/*
 * Hooks this add-on into events of SAP Business One forms. When a form of type 169 is activated,
 * it reloads the add-on's stored user name. When item "1" is pressed on a form of type 134 in OK
 * mode, it copies that form's item "5" into one of two fields on the caller form that opened it;
 * which field depends on which pressed flag the caller has set. Each handler does its own work
 * first and then calls the base handler, which sets BubbleEvent.
 */
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using SAPbobsCOM;
using System;

namespace CALLAZA.MAJETOK {
   public class CALLAZA_SAPFORM : CALLAZA_Form {

      /// <summary>
      /// The add-on given to the constructor; the properties below reach the business layer, the
      /// application and the add-on state through it.
      /// </summary>
      private CALLAZA_AddOn callaza_i_clsAddOn;
      /// <summary>
      /// Key for looking up this form's localized error texts.
      /// </summary>
      private string callaza_i_sFormName = "CALLAZA_SAPFORM";
      /// <summary>
      /// A field rather than a local, so it keeps the last message built.
      /// </summary>
      private string callaza_i_sErrMsg = string.Empty;

      public CALLAZA_SAPFORM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) :
         base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject) {
         callaza_i_clsAddOn = callaza_a_clsAddOn;
      }

      public CALLAZA_AddOn CALLAZA_p_AddOn {
         get {
            return callaza_i_clsAddOn;
         }
      }

      public CALLAZA_Bussiness CALLAZA_p_Bussiness {
         get {
            return ((CALLAZA_AddOn)callaza_i_clsAddOn).CALLAZA_p_Bussiness;
         }
      }

      /// <summary>
      /// BubbleEvent is an out parameter this override never assigns, so the base call is what sets
      /// it and must stay.
      /// </summary>
      protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
         if (pVal.FormType == 169) {
            // Runs on every activation of a type-169 form, so the stored name follows the current
            // user.
            CALLAZA_p_AddOn.CALLAZA_p_UserName = CALLAZA_p_Bussiness.CALLAZA_m_GetUserName();
         }
         base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
      }

      protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent) {
         switch (pVal.FormType) {
            case 134:
               CALLAZA_m_HandleForm134(pVal);
               break;
         }
         base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
      }

      /// <summary>
      /// Returns true only when the add-on is both active and all OK. If it is active but not OK,
      /// it returns false and, when asked, shows a localized message with %par1% replaced by the
      /// main add-on's name. If it is inactive, it returns false with no message.
      /// </summary>
      private bool CALLAZA_m_EnabledAction(bool callaza_a_bMessageBox) {
         bool callaza_lc_bAction = false;
         try {
            if (CALLAZA_p_AddOn.CALLAZA_p_AddOnActive && CALLAZA_p_AddOn.CALLAZA_p_AddOnWasAllOK) {
               callaza_lc_bAction = true;
            } else if (CALLAZA_p_AddOn.CALLAZA_p_AddOnActive && !CALLAZA_p_AddOn.CALLAZA_p_AddOnWasAllOK) {
               if (callaza_a_bMessageBox) {
                  callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_EnabledAction_01");
                  callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnName);
                  CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
               }
            }
         } catch (Exception err) {
            throw err;
         }
         return callaza_lc_bAction;
      }

      private void CALLAZA_m_HandleForm134(SAPbouiCOM.ItemEvent pVal) {
         if (CALLAZA_p_CallerForm != null) {
            string callaza_lc_sItemUID = pVal.ItemUID;
            // Acts only when item "1" is pressed in OK mode; FormType and FormTypeCount identify
            // the form instance that item "5" is read from.
            if (callaza_lc_sItemUID == "1" && pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE) {
               // The caller's form name picks the concrete class to cast to; a name that matches
               // neither branch copies nothing.
               if (CALLAZA_p_CallerForm.CALLAZA_p_FormName == "CALLAZA_FDPKM") {
                  CALLAZA_FDPKM callaza_lc_clsCallerForm = (CALLAZA_FDPKM)CALLAZA_p_CallerForm;
                  // The first flag is checked first, so if both are set only CALLAZA_EVM is
                  // written and the second flag stays set.
                  if (callaza_lc_clsCallerForm.CALLAZA_p_PressedVyrobca) {
                     string callaza_lc_sValue = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "5").ToString();
                     CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_lc_clsCallerForm.CALLAZA_p_SboForm, "CALLAZA_EVM", callaza_lc_sValue);
                     // Refresh makes the caller form show the value just written; clearing the
                     // flag afterward stops a later press from writing it again.
                     callaza_lc_clsCallerForm.CALLAZA_p_SboForm.Refresh();
                     callaza_lc_clsCallerForm.CALLAZA_p_PressedVyrobca = false;
                  } else if (callaza_lc_clsCallerForm.CALLAZA_p_PressedDodavatel) {
                     string callaza_lc_sValue = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "5").ToString();
                     CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_lc_clsCallerForm.CALLAZA_p_SboForm, "CALLAZA_EDM", callaza_lc_sValue);
                     callaza_lc_clsCallerForm.CALLAZA_p_SboForm.Refresh();
                     callaza_lc_clsCallerForm.CALLAZA_p_PressedDodavatel = false;
                  }
               } else if (CALLAZA_p_CallerForm.CALLAZA_p_FormName == "CALLAZA_FDPDM") {
                  CALLAZA_FDPDM callaza_lc_clsCallerForm = (CALLAZA_FDPDM)CALLAZA_p_CallerForm;
                  if (callaza_lc_clsCallerForm.CALLAZA_p_PressedVyrobca) {
                     string callaza_lc_sValue = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "5").ToString();
                     CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_lc_clsCallerForm.CALLAZA_p_SboForm, "CALLAZA_EVM", callaza_lc_sValue);
                     callaza_lc_clsCallerForm.CALLAZA_p_SboForm.Refresh();
                     callaza_lc_clsCallerForm.CALLAZA_p_PressedVyrobca = false;
                  } else if (callaza_lc_clsCallerForm.CALLAZA_p_PressedDodavatel) {
                     string callaza_lc_sValue = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "5").ToString();
                     CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_lc_clsCallerForm.CALLAZA_p_SboForm, "CALLAZA_EDM", callaza_lc_sValue);
                     callaza_lc_clsCallerForm.CALLAZA_p_SboForm.Refresh();
                     callaza_lc_clsCallerForm.CALLAZA_p_PressedDodavatel = false;
                  }
               }
               // Cleared after any OK-mode press of item "1", even when nothing was copied, so
               // each caller link is used at most once.
               CALLAZA_p_CallerForm = null;
            }
         }
      }

   }
}
