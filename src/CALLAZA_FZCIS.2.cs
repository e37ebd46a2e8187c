/*
 * Shows, read-only, the code list held by the CALLAZA_SAPMENU parent object: its name in
 * CALLAZA_ENAZ and its rows in matrix CALLAZA_MCIS. Nothing happens on load when the parent is of
 * any other type.
 */
using System;


using CALLAZA.Base;

using CALLAZA.Base.Form;
using CALLAZA.Base.UserTable;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FZCIS : CALLAZA_Form
    {
       public CALLAZA_FZCIS(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
           callaza_i_clsAddOn = callaza_a_clsAddOn;

           CALLAZA_m_SettingParentObjects();
        }

        private void CALLAZA_m_SettingParentObjects()
        {

           // The parent is accepted only when its full type name matches exactly.
           if ((base.CALLAZA_p_ParentObject != null) && (base.CALLAZA_p_ParentObject.GetType().FullName
                                                     == "CALLAZA.MAJETOK.CALLAZA_SAPMENU"))
           {
              callaza_i_clsSAPMENU = (CALLAZA_SAPMENU)CALLAZA_p_ParentObject;
           }

        }

        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
           get { return callaza_i_clsAddOn; }
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
           get { return CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        public CALLAZA_SAPMENU CALLAZA_p_ParentObjectSAPMENU
        {
           get { return callaza_i_clsSAPMENU; }
        }

        protected override void CALLAZA_m_FormLoadEvent()
        {
           CALLAZA_m_LoadForm();

           base.CALLAZA_m_FormLoadEvent();

        }

        //--------------------------------------------------------------------
        private void CALLAZA_m_LoadForm()
        {
           try
           {

              // Without a menu parent, the name field and matrix stay empty.
              if (CALLAZA_p_ParentObjectSAPMENU != null)
              {

                 base.CALLAZA_p_Items.Item("CALLAZA_ENAZ").CALLAZA_p_Value = CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_NazovCiselnika;

                 CALLAZA_Matrix callaza_l_clsMatrix = base.CALLAZA_p_Matrixes.Item("CALLAZA_MCIS");

                 base.CALLAZA_p_SboForm.Freeze(true);

                 callaza_l_clsMatrix.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_SelectZCiselnika);
                 // Row selection is turned off, so the list only displays the rows.
                 callaza_l_clsMatrix.CALLAZA_m_SelectionModeNone();

                 callaza_l_clsMatrix.CALLAZA_m_Update();

                 base.CALLAZA_p_SboForm.Freeze(false);

              }

           }
           catch (Exception Ex)
           {
              throw Ex;
           }

        }

    }
}
