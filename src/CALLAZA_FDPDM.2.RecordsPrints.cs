/*
 * Drives a form over a fixed-asset record in a user table: it creates new records, moves between
 * records, opens a search list, prepares the form's items when it loads and starts printouts for
 * the current record. Every handler works on the shared item collection CALLAZA_p_Items and the
 * data source CALLAZA_p_FormDataSupply, and reads the record flag callaza_i_sMajetok_Flag. The add
 * and navigation handlers freeze the form, rebuild its state and then hand the event to the base
 * class only if their checks pass. CALLAZA_m_LoadForm caches the matrix handles; in the shown code
 * it is the only place that assigns callaza_i_sboMatrixPOH, which the partial-disposal print
 * reads, so it must run first.
 */
using System;
using System.Collections;
using System.Data;
using CALLAZA.Base.DataBase;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Each override stops the event by setting BubbleEvent to false. Otherwise it passes the event
    /// to the matching base handler, which then sets BubbleEvent itself.
    /// </summary>
    public class CALLAZA_FDPDM : CALLAZA_Form
    {
        /// <summary>
        /// Metóda abstraktnej triedy handle-ujúca udalosť pridania nového záznamu primárneho objektu, definuje zobrazenie formy
        /// </summary>
        /// <param name="pVal">Objekt udalosti typu MenuEvent</param>
        /// <param name="BubbleEvent">Príznak preposlania udalosti ďalším handlerom</param>
        protected override void CALLAZA_m_RecordAdd_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // The out parameter is set at the start. The demo branch depends on it staying true
            // until the base call below.
            BubbleEvent = true;
            string sWarningMessage = "";

            try
            {
                // When the demo check refuses, it fills sWarningMessage, and the else branch shows
                // that text.
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out sWarningMessage))
                {
                    // The form stays frozen until the finally block. That block unfreezes it on
                    // every path.
                    CALLAZA_p_SboForm.Freeze(true);
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    // Items "5" and CALLAZA_BKK stay disabled while the new record is being set
                    // up. The navigation and refresh handlers enable them again.
                    CALLAZA_m_SwitchItemEnable("5", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", false);
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);

                    // Every item is blanked, so the new record starts empty except for the values
                    // set below.
                    foreach (CALLAZA_Item oItem in CALLAZA_p_Items)
                    {
                        oItem.CALLAZA_p_Value = "";
                    }

                    // The changed flags are reset after the blanking and before EIC and ECK are
                    // filled. The write below takes its form values from CALLAZA_p_ItemsChanged.
                    CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
                    CALLAZA_m_ResetMatrixes();

                    // The inventory number is generated from the record flag. When CK support is
                    // on, the same number is also copied into CALLAZA_ECK.
                    string sInvCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);

                    CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value = sInvCislo;

                    if (CALLAZA_p_AddOn.CALLAZA_p_PodporaCK)
                    {
                        CALLAZA_p_Items.get_Item("CALLAZA_ECK").CALLAZA_p_Value = sInvCislo;
                    }

                    // These two columns go into the write alongside the form items. U_CALLAZA_PEM
                    // gets the record flag and U_CALLAZA_STAT gets "0".
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableName, "U_CALLAZA_PEM", callaza_i_sMajetok_Flag);
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");

                    // CALLAZA_m_RecordEstablish fills sDocEntry with the key of the new row. On
                    // success, that key is placed in the primary-key item.
                    string sDocEntry = "";
                    // Zápis
                    CALLAZA_RecordResult oResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out sDocEntry, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                    // On success, the additive values are cleared, the data source is re-read so
                    // it holds the new row, and folder CALLAZA_FO is selected. On failure, the
                    // error text is shown and the items keep their values.
                    if (!oResult.CALLAZA_p_IsError)
                    {
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = sDocEntry;
                        CALLAZA_p_AdditiveValues.Clear();
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(oResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                    }

                    // The CALLAZA_LVK label shows only when CALLAZA_EDVM has a non-empty converted
                    // value. It is recomputed here because the record has just changed.
                    CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false;
                    BubbleEvent = true;
                }
                else
                {
                    // When the demo check refuses, the event is stopped. The toolbar icons come
                    // back with the second flag off, and the form returns to OK mode before the
                    // warning is shown.
                    BubbleEvent = false;
                    CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sWarningMessage, 1, "", "", "");
                }

                // The base add handler runs only on the demo-allowed path.
                if (BubbleEvent)
                {
                    base.CALLAZA_m_RecordAdd_BeforeActionTRUE(ref pVal, out BubbleEvent);
                }
            }
            catch (Exception Ex)
            {
                // The exception is rethrown with the form name and method name put in front of its
                // message. Only the message text is carried over.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_RecordAdd_BeforeActionTRUE :: " + Ex.Message);
            }
            finally
            {
                // Runs even when the demo check refused, in which case the form was never frozen.
                CALLAZA_p_SboForm.Freeze(false);
            }
        }

        /// <summary>
        /// Metóda obsluhujúca udalosť skoku na prvý záznam v rámci štandardného toolbaru
        /// </summary>
        /// <param name="pVal">Objekt udalosti typu MenuEvent</param>
        /// <param name="BubbleEvent">Príznak preposlania udalosti ďalším handlerom</param>
        protected override void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // The move goes ahead only if CALLAZA_m_TestDataBeforeMoveRecord allows it; otherwise
            // the event is stopped. The matrices are reset and folder CALLAZA_FO is selected
            // before the data source moves. The currency, cost-centre and depreciation-period
            // items are then rebuilt for the record that is now current.
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();

                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveFirst();
                CALLAZA_m_PridajKodMenyItems();
                CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_DobaOdpisovania();

                // The form is set to OK mode and redrawn only after the data source has moved and
                // the dependent items have been rebuilt.
                base.CALLAZA_m_ModeOk();
                base.CALLAZA_p_SboForm.Update();
        
                // This undoes the disabling done by the add handler, because a saved record is now
                // shown.
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false;

                // The form is unfrozen before the base handler runs, so the base handler works on
                // a form that is drawn normally.
                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Metóda obsluhujúca udalosť skoku na predchádzajúci záznam v rámci štandardného toolbaru
        /// </summary>
        /// <param name="pVal">Objekt udalosti typu MenuEvent</param>
        /// <param name="BubbleEvent">Príznak preposlania udalosti ďalším handlerom</param>
        protected override void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click(); 

                // Same sequence as the first-record handler, except that the data source steps
                // back one record.
                CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
                CALLAZA_m_PridajKodMenyItems();
                CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_DobaOdpisovania();

                base.CALLAZA_m_ModeOk();
                base.CALLAZA_p_SboForm.Update();

                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false;

                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                // When the move check fails, the event is stopped and the form is left unchanged.
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Metóda obsluhujúca udalosť skoku na nasledujúci záznam v rámci štandardného toolbaru
        /// </summary>
        /// <param name="pVal">Objekt udalosti typu MenuEvent</param>
        /// <param name="BubbleEvent">Príznak preposlania udalosti ďalším handlerom</param>
        protected override void CALLAZA_m_RecordNext_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_m_ResetMatrixes(); 
                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click(); 

                // Same sequence as the first-record handler, except that the data source steps
                // forward one record.
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveNext();
                CALLAZA_m_PridajKodMenyItems();
                CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_DobaOdpisovania();

                base.CALLAZA_m_ModeOk();
                base.CALLAZA_p_SboForm.Update();
       
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false;

                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Metóda obsluhujúca udalosť skoku na posledný záznam v rámci štandardného toolbaru
        /// </summary>
        /// <param name="pVal">Objekt udalosti typu MenuEvent</param>
        /// <param name="BubbleEvent">Príznak preposlania udalosti ďalším handlerom</param>
        protected override void CALLAZA_m_RecordLast_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                CALLAZA_p_SboForm.Freeze(true);
                CALLAZA_m_ResetMatrixes();
                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();

                // Same sequence as the first-record handler, except that the data source jumps to
                // the last record.
                CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
                CALLAZA_m_PridajKodMenyItems();
                CALLAZA_m_HandleStrediska(false);
                CALLAZA_m_DobaOdpisovania();

                base.CALLAZA_m_ModeOk();
                base.CALLAZA_p_SboForm.Update();
            
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false;

                CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
            }
            else
            {
                BubbleEvent = false;
            }
        }

        /// <summary>
        /// Metóda abstraktnej triedy handle-ujúca udalosť prepnutia formy do režimu Vyhľadať,
        /// otvorí vyhľadávací formulár CALLAZA_FIND
        /// </summary>
        /// <param name="pVal">Objekt udalosti typu MenuEvent</param>
        /// <param name="BubbleEvent">Príznak preposlania udalosti ďalším handlerom</param>
        protected override void CALLAZA_m_RecordFind_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // The form goes back to OK mode before the search form opens, because this handler
            // runs after the find menu action.
            CALLAZA_m_ModeOk();

            // The search form is created with this form as its second argument and cast to
            // CALLAZA_FIND. Its properties must all be set before it loads its records.
            CALLAZA_FIND oFindCatalog = (CALLAZA_FIND)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FIND", this);

            // Headers and mappings pair up by number. For example, header 2 ("Inv.Cislo") shows
            // the column U_CALLAZA_IC, and header 5 shows U_CALLAZA_PPM.
            oFindCatalog.CALLAZA_p_fndColNamePrimaryKey = "ID";
            oFindCatalog.CALLAZA_p_fndColName2 = "Inv.Cislo";
            oFindCatalog.CALLAZA_p_fndColName3 = "Nazov majetku";
            oFindCatalog.CALLAZA_p_fndColName4 = "Inter. inv. cislo";
            oFindCatalog.CALLAZA_p_fndColName5 = "Popis majetku";

            oFindCatalog.CALLAZA_p_fndColPrimaryKey = "Col1";
            oFindCatalog.CALLAZA_p_fndColMappingPrimaryKey = "U_CALLAZA_EM";
            oFindCatalog.CALLAZA_p_fndColMapping2 = "U_CALLAZA_IC";
            oFindCatalog.CALLAZA_p_fndColMapping3 = "U_CALLAZA_NM";
            oFindCatalog.CALLAZA_p_fndColMapping4 = "U_CALLAZA_IIC";
            oFindCatalog.CALLAZA_p_fndColMapping5 = "U_CALLAZA_PPM";
            oFindCatalog.CALLAZA_p_fndTableName = "@CALLAZA_MEM";
            oFindCatalog.CALLAZA_p_fndConditionField = "U_CALLAZA_PEM";
            // The search lists only rows of @CALLAZA_MEM whose U_CALLAZA_PEM equals "D". Column
            // Col1 maps to U_CALLAZA_EM, which is the key passed back to this form.
            oFindCatalog.CALLAZA_p_fndConditionValue = "D";

            // Called last, so the table name, columns and condition set above are all in place
            // when it loads.
            oFindCatalog.CALLAZA_m_fndLoadRecords();

            base.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Metóda obsluhujúca udalosť obnovy formy v rámci štandardného toolbaru
        /// </summary>
        /// <param name="pVal">Objekt udalosti typu MenuEvent</param>
        /// <param name="BubbleEvent">Príznak preposlania udalosti ďalším handlerom</param>
        protected override void CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            // Uses the same unsaved-data check as record navigation. If the check fails, the
            // refresh does not happen.
            if (CALLAZA_m_TestDataBeforeMoveRecord())
            {
                // After the reload, the form is set to OK mode and items "5" and CALLAZA_BKK are
                // enabled again.
                CALLAZA_m_RefreshForm();
                CALLAZA_m_ModeOk();
                CALLAZA_m_SwitchItemEnable("5", true);
                CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);
            }
            else
            {
                BubbleEvent = false;
                return;
            }

            // The base handler is called only when the check passes. It assigns BubbleEvent
            // itself.
            base.CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Prepares the form: it caches the matrices, loads data, sets which items are visible and
        /// which are mandatory for the company settings, and ends in OK mode.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                // The matrix handles are kept in fields for later handlers; the partial-disposal
                // print reads callaza_i_sboMatrixPOH.
                callaza_i_sboMatrixPUDO = (Matrix)CALLAZA_p_SboForm.Items.Item(callaza_i_sMatrixPUDO).Specific;
                callaza_i_sboMatrixPUUO = (Matrix)CALLAZA_p_SboForm.Items.Item(callaza_i_sMatrixPUUO).Specific;
                callaza_i_sboMatrixPOH = (Matrix)CALLAZA_p_SboForm.Items.Item(callaza_i_sMatrixPOH).Specific;

                // All seven toolbar icons are enabled, unlike in the add handler, which turns them
                // all off.
                CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                CALLAZA_m_ResetMatrixes();
                // The placeholder callaza_parameter2 is removed from the select text, so the data
                // source is loaded with no extra condition in its place.
                CALLAZA_p_FormDataSupply.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectKartaMajetku.Replace("callaza_parameter2", ""));
                // Fills the CALLAZA_CTU combo box from the database query
                // callaza_i_sDM_SelectCTUValidValuesDB.
                CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items.get_Item("CALLAZA_CTU").CALLAZA_p_SboComboBox, callaza_i_sDM_SelectCTUValidValuesDB, true);

                // For the country code "CZ", CALLAZA_HCZ1 is shown. For every other country,
                // CALLAZA_LDOR is shown instead, in bold red text two points larger than the
                // application font.
                if (callaza_i_sKodStatu == "CZ")
                {
                    CALLAZA_p_Items.get_Item("CALLAZA_HCZ1").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LDOR").CALLAZA_p_SboItem.Visible = false;
                }
                else
                {
                    CALLAZA_p_Items.get_Item("CALLAZA_HCZ1").CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items.get_Item("CALLAZA_LDOR").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LDOR").CALLAZA_p_SboItem.ForeColor = System.Drawing.Color.Red.R |
                                                                               System.Drawing.Color.Red.G |
                                                                               System.Drawing.Color.Red.B;
                    CALLAZA_p_Items.get_Item("CALLAZA_LDOR").CALLAZA_p_SboItem.TextStyle = 1;
                    CALLAZA_p_Items.get_Item("CALLAZA_LDOR").CALLAZA_p_SboItem.FontSize = CALLAZA_p_SboApplication.FontHeight + 2;
                }

                // Folder CALLAZA_FO is selected before the currency-dependent items are shown or
                // hidden.
                CALLAZA_p_Items.get_Item("CALLAZA_FO").CALLAZA_m_Click();
                // The system-currency items are shown only when the local and system currencies
                // differ and CALLAZA_p_EnableEvidenciaSM is on. If either condition fails, they
                // keep their default visibility.
                if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                            
                    CALLAZA_p_Items.get_Item("CALLAZA_LOCMS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LCMSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LZCMS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LOCMS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LVCMDS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LOCM2S").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LVHMS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LPCMS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LVHCVS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LOUPS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LZCSM").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LTZDS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LUPUS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_LZCUS").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_EKURZ").CALLAZA_p_SboItem.Visible = true;

                    // callaza_i_aItems is a two-dimensional array with three columns, so Length
                    // counts every cell and Length / 3 is the row count. For example, 12 rows give
                    // Length 36 and the loop runs 12 times. Column 1 holds the item name and
                    // column 2 the marker; only rows marked "S" are shown.
                    for (int i = 0; i < callaza_i_aItems.Length / 3; i++)
                    {
                        if (callaza_i_aItems[i, 2] == "S")
                        {
                            CALLAZA_p_Items.get_Item(callaza_i_aItems[i, 1]).CALLAZA_p_SboItem.Visible = true;
                        }
                    }

                    // Matrix column visibility follows the same condition. The true branch passes
                    // true and 70, and the else branch passes false and 0.
                    CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, true, 70);
                }
                else
                {
                    CALLAZA_p_Bussiness.CALLAZA_m_NastavViditelnostStlpcov(CALLAZA_p_Matrixes, ref callaza_i_aCols, false, 0);
                }

                // Returns the form to its first pane after the folder click above.
                CALLAZA_p_SboForm.PaneLevel = 1;
                // The bitmap name is joined directly onto the images directory path, with nothing
                // added between them.
                CALLAZA_p_Items.get_Item("CALLAZA_BKST").CALLAZA_p_SboButton.Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

                // kontrola viacerých stredísk
                string sUseMltDims = CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims");

                // The company's UseMltDims setting decides the cost-centre layout. "N" keeps the
                // single cost-centre handling and disables the CALLAZA_BKST button. "Y" keeps the
                // button enabled. Any other value, including an empty one, switches the handling
                // off and disables the button.
                switch (sUseMltDims)
                {
                    case "N":
                        CALLAZA_m_HandleStredisko(true);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                    case "Y":
                        CALLAZA_m_HandleStredisko(true);
                        break;
                    default:
                        CALLAZA_m_HandleStredisko(false);
                        CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                }

                // When CK support is on, CALLAZA_ECK and CALLAZA_BTET are enabled. That matches
                // the add handler, which copies the inventory number into CALLAZA_ECK only when CK
                // support is on.
                if (CALLAZA_p_AddOn.CALLAZA_p_PodporaCK)
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ECK", true);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BTET", true);
                }
                else
                {
                    CALLAZA_m_SwitchItemEnable("CALLAZA_ECK", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BTET", false);
                }

                // The same handler is applied to the two items CALLAZA_EDM and CALLAZA_EVM.
                CALLAZA_m_HandleDodavatelVyrobca("CALLAZA_EDM");
                CALLAZA_m_HandleDodavatelVyrobca("CALLAZA_EVM");

                // Sets up a choose-from-list on CALLAZA_EPRJ. It passes object type "63" and a
                // not-equal condition on PrjCode against an empty value.
                CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");

                // The depreciation-years table is loaded once here and kept in a field.
                callaza_i_dtDobaOdpisovaniaRoky = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectDobaOdpisovaniaRoky);

                // povinné polia nastaví so štandardnými Labelmi
                DataTable dtKartaDMPovinnePoliaZoznam = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_i_sSelectKartaDMPovinnePoliaZoznam);

                bool bMandatory = false;
                string sItemName = "";
                string sCaption = "";
                // Each row lists an item name and a Value flag. Only rows whose flag parses to
                // true change the form.
                foreach (DataRow oRow in dtKartaDMPovinnePoliaZoznam.Rows)
                {
                    // bool.Parse accepts only "True" or "False", in any letter case and with
                    // surrounding spaces, and throws for anything else. A malformed Value
                    // therefore stops the whole load.
                    bMandatory = bool.Parse(oRow["Value"].ToString());

                    if (bMandatory)
                    {
                        sItemName = oRow["Item"].ToString();
                        // The label of a mandatory edit field is found by replacing the
                        // "CALLAZA_E" prefix with "CALLAZA_L", so "CALLAZA_EIC" maps to
                        // "CALLAZA_LIC". Every edit field listed as mandatory must therefore have
                        // a label item named this way, or get_Item fails for that row.
                        sCaption = CALLAZA_p_Items.get_Item(sItemName.Replace("CALLAZA_E", "CALLAZA_L")).CALLAZA_p_SboStaticText.Caption;
                        // The error message is built from the caption read before the asterisk is
                        // added. A label "Názov" gives the message "Názov:" and the label
                        // "Názov*".
                        CALLAZA_p_Items.get_Item(sItemName).CALLAZA_p_Mandatory = bMandatory;
                        CALLAZA_p_Items.get_Item(sItemName).CALLAZA_p_MandatoryErrMsg = sCaption + ":";
                        CALLAZA_p_Items.get_Item(sItemName.Replace("CALLAZA_E", "CALLAZA_L")).CALLAZA_p_SboStaticText.Caption = sCaption + "*";
                    }
                }
                        
                // viditelnost a povinnosť pobočky v hlavičke
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    // When branches are enabled, the branch label and combo are shown, and the
                    // combo is filled from the branch list query.
                    CALLAZA_p_Items.get_Item("CALLAZA_LBPL").CALLAZA_p_SboItem.Visible = true;
                    CALLAZA_p_Items.get_Item("CALLAZA_CBPL").CALLAZA_p_SboItem.Visible = true;

                    CALLAZA_m_SetItemValidValuesDB(CALLAZA_p_Items.get_Item("CALLAZA_CBPL").CALLAZA_p_SboComboBox, callaza_i_sSelectZoznamPobociek, false);
                }
                else
                {
                    CALLAZA_p_Items.get_Item("CALLAZA_LBPL").CALLAZA_p_SboItem.Visible = false;
                    CALLAZA_p_Items.get_Item("CALLAZA_CBPL").CALLAZA_p_SboItem.Visible = false;
                    // When branches are disabled, the hidden combo also loses its mandatory flag
                    // and message. These are reset here no matter what the mandatory-field list
                    // set earlier.
                    CALLAZA_p_Items.get_Item("CALLAZA_CBPL").CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items.get_Item("CALLAZA_CBPL").CALLAZA_p_MandatoryErrMsg = "";
                }

                // The same colour arithmetic as above gives 255, a red label. It is shown only
                // when CALLAZA_EDVM has a converted value.
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.ForeColor = System.Drawing.Color.Red.R | System.Drawing.Color.Red.G | System.Drawing.Color.Red.B;
                CALLAZA_p_Items.get_Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = CALLAZA_p_Items.get_Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false;

                CALLAZA_m_ModeOk();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// Prints the asset card for the record in the primary-key item, using the record flag. A
        /// status-bar message is shown while it runs.
        /// </summary>
        private void CALLAZA_m_TlacKartaDlhodobehoMajetku()
        {
            try
        {
                CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacKartaDlhodobehoMajetku_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

                // A new printer object is built for each print from the form's business object.
                CALLAZA_TlacKartaDlhodobehoMajetku oTlac = new CALLAZA_TlacKartaDlhodobehoMajetku(this.CALLAZA_p_Bussiness);
                oTlac.CALLAZA_m_TlacKartuDlhodobehoMajetku(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, callaza_i_sMajetok_Flag);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                // Clears the status bar whether the print succeeded or threw.
                CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }

        /// <summary>
        /// Prints the protocol for the current record, with the record flag. It uses the same
        /// status-bar message key and clean-up as the card print.
        /// </summary>
        private void CALLAZA_m_TlacZaradovaciProtokolDM()
        {
            try
            {
                CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacKartaDlhodobehoMajetku_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

                CALLAZA_TlacZaradovaciProtokolDM oTlac = new CALLAZA_TlacZaradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                oTlac.CALLAZA_m_TlacZaradovaciProtokolDM(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, callaza_i_sMajetok_Flag);
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }

        /// <summary>
        /// Prints the disposal protocol for the current record. An empty string is passed where the
        /// partial print passes a row value.
        /// </summary>
        private void CALLAZA_m_TlacVyradovaciProtokolDM()
        {
            try
            {
                CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacKartaDlhodobehoMajetku_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

                CALLAZA_TlacVyradovaciProtokolDM oTlac = new CALLAZA_TlacVyradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                oTlac.CALLAZA_m_TlacVyradovaciProtokolDM(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, "");
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }

        /// <summary>
        /// Prints one disposal protocol for each selected row of the callaza_i_sboMatrixPOH matrix
        /// whose PCol12 value is "W" or "C".
        /// </summary>
        private void CALLAZA_m_TlacProtokolCiastocVyradenia()
        {
            try
            {
                // The partial-disposal protocol is printed only when option CALLAZA_OP is "1".
                // Otherwise nothing is printed.
                if (CALLAZA_p_Items.get_Item("CALLAZA_OP").CALLAZA_p_Value == "1")
                {
                    // Cell values come back in the order the columns are listed, so index 0 is
                    // PCol1 and index 1 is PCol12.
                    ArrayList aColumns = new ArrayList();

                    aColumns.Add("PCol1");
                    aColumns.Add("PCol12");

                    // Starts the walk over the selected rows. A result of -1 means there are no
                    // more selected rows and ends the loop.
                    int iRow = callaza_i_sboMatrixPOH.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

                    while (iRow > -1)
                    {
                        ArrayList aStlpceRiadka = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellsValues(CALLAZA_p_SboForm, callaza_i_sboMatrixPOH, aColumns, iRow);

                        // Rows with any other PCol12 value are skipped. A qualifying row passes
                        // its PCol1 value as the second print argument.
                        if (aStlpceRiadka[1].ToString() == "W" || aStlpceRiadka[1].ToString() == "C")
                        {
                            CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_TlacKartaDlhodobehoMajetku_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

                            CALLAZA_TlacVyradovaciProtokolDM oTlac = new CALLAZA_TlacVyradovaciProtokolDM(this.CALLAZA_p_Bussiness);
                            oTlac.CALLAZA_m_TlacVyradovaciProtokolDM(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, aStlpceRiadka[0].ToString());
                        }

                        // Continues from the current row to the next selected row, in row order.
                        iRow = callaza_i_sboMatrixPOH.GetNextSelectedRow(iRow, BoOrderType.ot_RowOrder);
                    }
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                // The status bar is cleared once, after all selected rows have been printed or an
                // exception has occurred.
                CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
            }
        }
    }
}
