using System;
using System.Windows.Forms;

using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;

using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZMVO : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// KONŠTRUKTOR triedy CALLAZA_FZMVO
        /// </summary>
        /// <param name="callaza_a_clsAddOn">implicitný parameter je objekt triedy CALLAZA_AddOn</param>
        /// <param name="callaza_a_sFormName">SKutočný názov formulára (cez funkciu CALLAZA_m_GetFormTypeName(callaza_a_iFormType))</param>
        /// <param name="callaza_a_ParentObject">CALLAZA_MENU</param>
        public CALLAZA_FZMVO (CALLAZA_AddOn callaza_a_clsAddOn, String callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // The add-on is stored before the parent is checked, because later property reads go
            // through it.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // This must run in the constructor, because the form load reads the parent it sets.
            CALLAZA_m_SettingParentObjects (); // check netrieda potomka
        }

        /// <summary>
        /// POMOCNÁ procedúra pre nastavenie KLON objektov (check netrieda potomka)
        /// </summary>
        private void CALLAZA_m_SettingParentObjects (){
                // The parent is kept only when it is a CALLAZA_SAPMENU. With any other parent, the
                // property below stays null.
                if (CALLAZA_p_ParentObject != null){
                        // The check compares the full type name, so a class derived from
                        // CALLAZA_SAPMENU does not match.
                        if (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_SAPMENU") {
                                callaza_i_clsSAPMENU = (CALLAZA.MAJETOK.CALLAZA_SAPMENU)CALLAZA_p_ParentObject; // parent potomka je SAPMENU
                        }
                }
        }
        
        /// <summary>
        /// IMPLICITNÝ parameter je objekt triedy CALLAZA_AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn {
            get {return callaza_i_clsAddOn;}
        }

        /// <summary>
        /// Objekt triedy CALLAZA_Bussiness
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness {
            get {return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;}
        }

        /// <summary>
        /// Objekt triedy CALLAZA_SAPMENU
        /// </summary>
        public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU {
                get {return callaza_i_clsSAPMENU;}
        }

        /// <summary>
        /// ÚVODNÉ procedúry formulára pre INIŠIALIZÁCIU premenných, objektu a pod., spúšťa sa pri stlačení FORM_LOAD
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent ()
        {
            CALLAZA_m_LoadForm (); // naplnenie combov v paneli
            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// ACTIVATE procedúra pred SAP akciou a zároveň pred všetkými inými procedúrami
        /// </summary>
        /// <param name="pVal">vracia udalosť</param>
        /// <param name="BubbleEvent">vracia bool hodnotu</param>
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE (ref SAPbouiCOM.ItemEvent pVal, out Boolean BubbleEvent){
            // Nothing is added here. The base handles activation.
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// FORM CLOSE procedúra pred SAP akciou a zároveň pred všetkými inými procedúrami
        /// </summary>
        /// <param name="pVal">vracia udalosť</param>
        /// <param name="BubbleEvent">vracia bool hodnotu</param>
        protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE (ref SAPbouiCOM.ItemEvent pVal, out Boolean BubbleEvent){
            // Nothing is added here. The base handles closing.
            base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// DOUBLE CLICK procedúra pred SAP akciou a zároveň pred všetkými inými procedúrami
        /// </summary>
        /// <param name="pVal">vracia udalosť</param>
        /// <param name="BubbleEvent">vracia bool hodnotu</param>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE (ref SAPbouiCOM.ItemEvent pVal, out Boolean BubbleEvent)
        {
            // Unlike the settings screen, a double click here loads no values into fields.
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// POMOCNÁ procedúra pre nastavenie FORM COMBO-INPUT-TEXT ..., naplnenia, atď.
        /// </summary>
        private void CALLAZA_m_LoadForm ()
        {
            try
            {
                // Without a CALLAZA_SAPMENU parent, the name field and grid stay empty.
                if (CALLAZA_p_ParentObjectSAPMENU != null)
                {
                    // The name of the chosen code list comes from the parent menu object.
                    CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ENAZ", CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_NazovCiselnika);
                    // The grid is filled with the query the parent menu provides for that code
                    // list.
                    CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_SboForm, "CALLAZA_MMVO", CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_SelectZCiselnika);
                }
            } catch (Exception ex) { throw ex; }            
        }
    }
}
