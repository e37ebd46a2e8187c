/*
 * Shows the price entries of the code list held by the CALLAZA_SAPMENU parent and lets the user
 * delete selected entries from user table CALLAZA_MCEN. The parent's name and query fill the form
 * on load. Deletion removes each selected record by key and then reloads the list through the
 * public CALLAZA_m_Refresh.
 */
using System;

using System.Data;

using CALLAZA.Base;

using CALLAZA.Base.Form;
using CALLAZA.Base.UserTable;


namespace CALLAZA.MAJETOK
{
   public partial class CALLAZA_FZCEN : CALLAZA_Form
   {
      /// <summary>
      /// Form listing price entries of the code list chosen in the menu object; the selected
      /// entries can be deleted from the CALLAZA_MCEN user table.
      /// </summary>
      public CALLAZA_FZCEN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
      {
         // Table from which CALLAZA_m_DeleteSelectedCeniny deletes records.
         callaza_i_sUserTableName = "CALLAZA_MCEN";
         callaza_i_clsAddOn = callaza_a_clsAddOn;

         CALLAZA_m_SettingParentObjects();
      }

      private void CALLAZA_m_SettingParentObjects()
      {

         // The parent is taken only when its full type name matches exactly. Otherwise
         // callaza_i_clsSAPMENU stays unset and the form loads empty.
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

      protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
      {

         switch (pVal.ItemUID)
         {

            // Button "6" opens form CALLAZA_FDCEN with this form as parent.
            case "6" :

               CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDCEN", this);

               break;


            // Button "5" deletes the selected rows before the press is processed.
            case "5" :

               CALLAZA_m_DeleteSelectedCeniny();

               break;

         }

         base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);

      }

      private void CALLAZA_m_LoadForm()
      {

         // All six toolbar icons are switched off.
         base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

         if (CALLAZA_p_ParentObjectSAPMENU != null)
         {

            base.CALLAZA_p_Items.Item("CALLAZA_ENAZ").CALLAZA_p_Value = CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_NazovCiselnika;

            CALLAZA_m_Refresh();

         }

      }

      private void CALLAZA_m_DeleteSelectedCeniny()
      {
         try
         {

            // Deletes the record for each selected matrix row. If no row is selected, nothing is
            // deleted and the list is not reloaded.
            CALLAZA_Matrix callaza_l_clsMatrix = base.CALLAZA_p_Matrixes.Item("CALLAZA_MCEN");

            //  Vyselektújem ID kliknutých riadkov
            System.Collections.ArrayList callaza_l_arrClicked = (System.Collections.ArrayList)
                                                              (callaza_l_clsMatrix.CALLAZA_m_GetSelectedRows());

            //  Ak je selektnutych aspon jeden riadok, zistim si jeho number
            if ((callaza_l_arrClicked.Count > 0))
            {

               // Fetches only the records of the selected rows.
               DataTable callaza_l_Records = callaza_l_clsMatrix.CALLAZA_m_GetRecords(callaza_l_arrClicked);

               foreach (DataRow callaza_l_Row in callaza_l_Records.Rows)
               {

                  //   Zadaný ciselnik
                  string CIS_CISL = ((DataRow)callaza_l_Row)["Col1"].ToString();
                  // The Col1 value is brought to 8 characters before being used as the record key.
                  CIS_CISL = CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(CIS_CISL, 8);

                  //   Vymažem hlavicku ciselnika
                  CALLAZA.Base.Record.CALLAZA_RecordResult callaza_l_clsResultHeader = (CALLAZA.Base.Record.CALLAZA_RecordResult)(base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete
                                                                                                                       (callaza_i_sUserTableName,
                                                                                                                         CIS_CISL));
                  // A failed delete shows its error and the loop continues with the next row.
                  if (callaza_l_clsResultHeader.CALLAZA_p_IsError == true)
                  {
                     CALLAZA_p_AddOn.CALLAZA_p_SboApplication.
                        MessageBox(callaza_l_clsResultHeader.CALLAZA_p_ErrorDescription, 1, "", "", "");
                  }

               }

               //  Obnovím zoznam v maticovom okne
               this.CALLAZA_m_Refresh();

            }

         }
         catch (Exception Ex)
         {
            throw Ex;
         }

      }

      #region Obnovenie definicie v parent okne

      /// <summary>
      /// Clears the matrix and refills it from the parent menu's query, so it needs that parent to
      /// be set.
      /// </summary>
      public void CALLAZA_m_Refresh()
      {

         try
         {

            CALLAZA_Matrix callaza_lm_Zoznam = base.CALLAZA_p_Matrixes.Item("CALLAZA_MCEN");

            base.CALLAZA_p_SboForm.Freeze(true);

            callaza_lm_Zoznam.CALLAZA_m_Clear();
            callaza_lm_Zoznam.CALLAZA_m_SetMatrixFromDataSupply(CALLAZA_p_ParentObjectSAPMENU.CALLAZA_p_SelectZCiselnika);

            // Automatic selection mode lets rows be selected, which the delete button relies on.
            callaza_lm_Zoznam.CALLAZA_m_SelectionModeAuto();

            callaza_lm_Zoznam.CALLAZA_m_Update();

            base.CALLAZA_p_SboForm.Freeze(false);

         }
         catch (Exception Ex)
         {
            throw Ex;
         }

      }

      #endregion

   }
}
