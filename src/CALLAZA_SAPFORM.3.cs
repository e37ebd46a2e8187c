using System;
using System.Windows.Forms;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Form;
using CALLAZA.Base.Bussiness;

using SAPbouiCOM;


namespace CALLAZA.MAJETOK
{
    /// ********************************************************************************************************* ///
    /// PRAVIDLA A KONVENCIA NAZVOV PRE FILE NA UKLADANIE SOURCE KODU
    /// ********************************************************************************************************* ///
    /// 
    /// PREFIXY :
    /// callaza_i_ - INSTANCIA
    /// callaza_e_ - XML ELEMENT
    /// callaza_a_ - ARGUMENT METODY
    /// callaza_m_ - METODA
    /// callaza_p_ - PROPERTY
    /// callaza_t_ - THREAD
    /// callaza_ - FIELD

    // Formulár - predok formularov pluginu Majetok
    public class CALLAZA_SAPFORM : CALLAZA_Form
    {
        ////////////
        // KONSTRUKTOR

        #region CALLAZA_SAPFORM
        public CALLAZA_SAPFORM(CALLAZA_AddOn callaza_a_clsAddOn, String callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // The form name is fixed here, and it serves as the language-table key for this form's
            // error messages.
            callaza_i_sFormName = "CALLAZA_SAPFORM";
            callaza_i_sErrMsg = "";
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
        }
        #endregion


        ////////////
        // PROPERTIES

        #region CALLAZA_p_AddOn
        public new CALLAZA_AddOn CALLAZA_p_AddOn
        {
            // Hides the base property with "new", so a caller that holds this object as the base
            // CALLAZA_Form gets the base member, not this one.
            get { return this.callaza_i_clsAddOn; }
        }
        #endregion

        #region CALLAZA_p_Bussiness
        /// <summary>
        /// Always goes through the add-on's business object, so it fails if the add-on passed to
        /// the constructor was null.
        /// </summary>
        public new CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.callaza_i_clsAddOn.CALLAZA_p_Bussiness; }
        }
        #endregion


        ////////////
        // METODS

        #region CALLAZA_m_FORM_ACTIVATE
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out Boolean BubbleEvent)
        {
            //user name nastaveny pre logovanie sa natahuje pri aktivacii MENU, ale manual (event FORM_ACTIVE) sa uklada ako SYSTEM

            // user name je natahovany len pri FORM_ACTIVATE event alebo FORM_ACTIVATE_with_menu_navigate hoci by fungoval, ale maximalizacia formulara sposobi FORM_ACTIVATE event a tým neaktivitu zmeny dátumu
            // pridanov novy typ formu pre aktivaciu ->form z menu
            if (pVal.FormType == 169)
            {
                // The user name is refreshed only for form type 169. Other activations, such as
                // maximizing a form, keep the last stored name.
                this.CALLAZA_p_AddOn.CALLAZA_p_UserName = CALLAZA_p_Bussiness.CALLAZA_m_GetUserName();
            }

            // The base handler runs last, so it already sees the updated user name, and it is what
            // sets BubbleEvent.
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }
        #endregion

        #region CALLAZA_m_ITEM_PRESSED
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out Boolean BubbleEvent)
        {
            switch (pVal.FormType)
            {
                case 134:
                    CALLAZA_m_HandleForm134(pVal);
                    break;
            }

            // Form 134 is handled before the base call, so the caller form is filled and the
            // caller reference is cleared before the base logic runs.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion

        // Metoda pre povolenie/zablokovanie Action event
        private Boolean CALLAZA_m_EnabledAction(Boolean callaza_a_bMessageBox)
        {
            // Returns true only when the add-on is active and reported all OK. When it is inactive
            // the result is false and no message is shown.
            Boolean bResult = false;

            try
            {
                if (this.CALLAZA_p_AddOn.CALLAZA_p_AddOnActive && this.CALLAZA_p_AddOn.CALLAZA_p_AddOnWasAllOK == true)
                {
                    bResult = true;
                }
                else if (this.CALLAZA_p_AddOn.CALLAZA_p_AddOnActive && this.CALLAZA_p_AddOn.CALLAZA_p_AddOnWasAllOK == false)
                {
                    // Majetok '%par1%' je nedostupný.
                    if (callaza_a_bMessageBox == true)
                    {
                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.callaza_i_clsAddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_EnabledAction_01");
                        // The message text comes from the language table under key
                        // CALLAZA_m_EnabledAction_01, and %par1% is replaced with the main
                        // add-on's name.
                        this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnName);
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
            }
            catch (System.Exception callaza_a_Error)
            {
                // Rethrowing with "throw callaza_a_Error" resets the exception's stack trace to
                // this method.
                throw callaza_a_Error;
            }

            return bResult;
        }

        #region CALLAZA_m_HandleForm134
        /// <summary>
        /// Runs on the Choose press of a type-134 form, before the platform acts. It acts only when
        /// a caller form is set and the form is in OK mode, and it is otherwise a no-op.
        /// </summary>
        private void CALLAZA_m_HandleForm134(ItemEvent pVal)
        {
            if (this.CALLAZA_p_CallerForm != null)
            {
                switch (pVal.ItemUID)
                {
                    case "1": // Pressed Choose button

                        if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                        {
                            // Na formulári položky
                            if (this.CALLAZA_p_CallerForm.CALLAZA_p_FormName == "CALLAZA_FDPKM")
                            {
                                // The cast relies on CALLAZA_p_FormName matching the runtime type;
                                // if the names and types drift apart, this throws
                                // InvalidCastException.
                                CALLAZA_FDPKM callazaForm = (CALLAZA_FDPKM)this.CALLAZA_p_CallerForm;

                                // Vyrobca is checked before Dodavatel, so if both flags are set
                                // only the EVM field is filled and the Dodavatel flag stays set.
                                if (callazaForm.CALLAZA_p_PressedVyrobca == true)
                                {
                                    // The code is read from item "5" of the pressed form, found by
                                    // FormType and FormTypeCount, so the right instance is used
                                    // when several are open.
                                    String sCardCode = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "5").ToString();
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callazaForm.CALLAZA_p_SboForm, "CALLAZA_EVM", sCardCode);
                                    callazaForm.CALLAZA_p_SboForm.Refresh();
                                    // Clearing the flag makes one later Choose fill nothing unless
                                    // the caller sets a flag again.
                                    callazaForm.CALLAZA_p_PressedVyrobca = false;
                                }
                                else if (callazaForm.CALLAZA_p_PressedDodavatel == true)
                                {
                                    String sCardCode = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "5").ToString();
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callazaForm.CALLAZA_p_SboForm, "CALLAZA_EDM", sCardCode);
                                    callazaForm.CALLAZA_p_SboForm.Refresh();
                                    callazaForm.CALLAZA_p_PressedDodavatel = false;
                                }
                            }
                            else if (this.CALLAZA_p_CallerForm.CALLAZA_p_FormName == "CALLAZA_FDPDM")
                            {
                                CALLAZA_FDPDM callazaForm = (CALLAZA_FDPDM)this.CALLAZA_p_CallerForm;

                                if (callazaForm.CALLAZA_p_PressedVyrobca == true)
                                {
                                    String sCardCode = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "5").ToString();
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callazaForm.CALLAZA_p_SboForm, "CALLAZA_EVM", sCardCode);
                                    callazaForm.CALLAZA_p_SboForm.Refresh();
                                    callazaForm.CALLAZA_p_PressedVyrobca = false;
                                }
                                else if (callazaForm.CALLAZA_p_PressedDodavatel == true)
                                {
                                    String sCardCode = CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(pVal.FormType, pVal.FormTypeCount, "5").ToString();
                                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callazaForm.CALLAZA_p_SboForm, "CALLAZA_EDM", sCardCode);
                                    callazaForm.CALLAZA_p_SboForm.Refresh();
                                    callazaForm.CALLAZA_p_PressedDodavatel = false;
                                }
                            }

                            // The caller is dropped after any OK-mode Choose, even when neither
                            // flag was set or the name matched neither form. Caller names other
                            // than CALLAZA_FDPKM and CALLAZA_FDPDM are ignored here.
                            this.CALLAZA_p_CallerForm = null;
                        }

                        break;
                }
            }
        }
        #endregion
    }
}
