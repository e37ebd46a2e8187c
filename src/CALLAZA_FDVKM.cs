/*
 * This add-on form collects filter values for a report and passes them to CALLAZA_TlacEvidenciaKM:
 * a date range, cost center code, project, location, responsible person, type, order and branch.
 * The constructor reads four SQL statements from the form's XML source. CALLAZA_m_LoadForm uses
 * them at form load to fill default dates and the combo boxes, and it sets up the cost center and
 * project choose-from-lists. Combo events store the type and order in fields, and choose-from-list
 * events write the chosen code into its edit field. Pressing item "5" prints, and pressing
 * CALLAZA_BKST opens CALLAZA_FZSODIM with this form as its parent.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using System.Xml.Serialization;

using SAPbouiCOM;
using SAPbobsCOM;

using CrystalDecisions.Shared;

namespace CALLAZA.MAJETOK
{
    public class CALLAZA_FDVKM : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Add-on passed to the constructor; CALLAZA_p_AddOn and CALLAZA_p_Bussiness both read
        /// through this field.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// Stored in callaza_i_eKratkodobyMajetok and exposed through CALLAZA_p_KratkodobyMajetok;
        /// nothing else in this class reads it.
        /// </summary>
        public enum CALLAZA_e_KratkodobyMajetok { callaza_e_None, callaza_e_Stredisko, callaza_e_Projekt };
        /// <summary>
        /// Defaults to the first member, callaza_e_None.
        /// </summary>
        private CALLAZA_FDVKM.CALLAZA_e_KratkodobyMajetok callaza_i_eKratkodobyMajetok = new CALLAZA_FDVKM.CALLAZA_e_KratkodobyMajetok();

        /// <summary>
        /// Text loaded in CALLAZA_m_LoadForm under the key "CALLAZA_m_LoadForm_01" and used as the
        /// description of the blank and "-1" combo entries.
        /// </summary>
        private string callaza_i_sErrMsg = string.Empty;
        /// <summary>
        /// Both dates are copied from the edit fields in CALLAZA_m_TlacVKM only after the
        /// mandatory-item check passes.
        /// </summary>
        private string callaza_i_sDatumOd = "";
        private string callaza_i_sDatumDo = "";
        /// <summary>
        /// Stays empty until the user changes the CALLAZA_CVM combo, and is passed to the print as
        /// it is.
        /// </summary>
        private string callaza_i_sTypM = "";
        /// <summary>
        /// Defaults to "1" until the user changes the CALLAZA_CORD combo.
        /// </summary>
        private string callaza_i_sOrder = "1";
        /// <summary>
        /// Set when CALLAZA_BKST is pressed, before CALLAZA_FZSODIM is created, so that form can
        /// read it through CALLAZA_p_ItemKST.
        /// </summary>
        private string callaza_i_sItemKST = string.Empty;

        /// <summary>
        /// SQL text for settings, branches, locations and responsible persons, read by index 1 to 4
        /// in the constructor.
        /// </summary>
        private string callaza_i_sSelectNastaveniaAddOnu = "";
        private string callaza_i_sSelectZoznamPobociek = "";
        private string callaza_i_sSelectZoznamUmiestneni = "";
        private string callaza_i_sSelectZoznamZodpOsob = "";

        /// <summary>
        /// konstruktor
        /// </summary>
        /// <param name="callaza_a_clsAddOn"></param>
        /// <param name="callaza_a_sFormName"></param>
        /// <param name="callaza_a_ParentObject"></param>
        public CALLAZA_FDVKM(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, Object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // Must come before the lines below, because CALLAZA_p_Bussiness reaches the business
            // layer through this field.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            // The queries are loaded here because CALLAZA_m_LoadForm runs them at form load.
            this.callaza_i_sSelectNastaveniaAddOnu = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
            this.callaza_i_sSelectZoznamPobociek = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
            this.callaza_i_sSelectZoznamUmiestneni = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
            this.callaza_i_sSelectZoznamZodpOsob = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
        }

        /// <summary>
        /// property
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// property Bussiness Layer
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
        }

        /// <summary>
        /// property
        /// </summary>
        public CALLAZA_FDVKM.CALLAZA_e_KratkodobyMajetok CALLAZA_p_KratkodobyMajetok
        {
            get { return callaza_i_eKratkodobyMajetok; }
            set { callaza_i_eKratkodobyMajetok = value; }
        }

        public string CALLAZA_p_ItemKST
        {
            get { return this.callaza_i_sItemKST; }
        }
       
        
        /// <summary>
        /// Fills defaults and lists on the form and sets which items are enabled and visible; any
        /// failure is passed on to CALLAZA_m_FormLoadEvent.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            CALLAZA.Base.DataSupply.CALLAZA_DataSupply callaza_l_DtsSS = null;

            try
            {
                
                //Nacitanie nastavení AddOnu
                callaza_l_DtsSS = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectNastaveniaAddOnu);
                // Defaults are set only when the settings query returns a row, and only the first
                // row is used.
                if (callaza_l_DtsSS.CALLAZA_p_Rows.Count > 0)
                {
                    this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted = callaza_l_DtsSS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumOd"].CALLAZA_p_Value;
                    this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted = callaza_l_DtsSS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumDo"].CALLAZA_p_Value;
                }
                            
                // Loaded before any combo entry that uses it as its description.
                callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");
                ((SAPbouiCOM.Button)this.CALLAZA_p_Items["CALLAZA_BKST"].CALLAZA_p_SboButton).Image = CALLAZA_p_AddOn.CALLAZA_p_ImagesDirectoryPath + "CFL.bmp";

                // With "N", the cost center list shows only rows whose Active is "Y" and the
                // button is disabled. With "Y", the same filter is used and the button is left as
                // it is. Any other value drops the Active filter and disables the button.
                switch (this.CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims"))
                {
                    case "N":
                        this.CALLAZA_m_HandleStredisko(true);
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                    case "Y":
                        this.CALLAZA_m_HandleStredisko(true);
                        break;
                    default:
                        this.CALLAZA_m_HandleStredisko(false);
                        this.CALLAZA_m_SwitchItemEnable("CALLAZA_BKST", false);
                        break;
                }

                // Locations and responsible persons of the company, then the empty entry (all of them).
                this.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectZoznamUmiestneni, false);
                // The blank entries added below come after the rows from the database.
                this.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectZoznamZodpOsob, false);
                ((SAPbouiCOM.ComboBox)this.CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_SboComboBox).ValidValues.Add("", this.callaza_i_sErrMsg);
                ((SAPbouiCOM.ComboBox)this.CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_SboComboBox).ValidValues.Add("", this.callaza_i_sErrMsg);

                // The condition PrjCode not equal to "" leaves out rows with an empty project
                // code.
                this.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EPRJ", "CALLAZA_EPRJ", "63", "PrjCode", BoConditionOperation.co_NOT_EQUAL, "PrjCode", "");


                //Nastavenie Pobočiek
                if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches())
                {
                    this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = true;
                    this.CALLAZA_m_SetItemValidValuesDB(this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox, this.callaza_i_sSelectZoznamPobociek, false);
                }
                else
                {
                    this.CALLAZA_p_Items["CALLAZA_LBPL"].CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboItem.Visible = false;
                }

                //Vytvorenie zvolenej pobočky prázdnou pre jednoduchšíe spracovanie v source code-u
                ((SAPbouiCOM.ComboBox)this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).ValidValues.Add("-1", this.callaza_i_sErrMsg);
                ((SAPbouiCOM.ComboBox)this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_SboComboBox).Select("-1", BoSearchKey.psk_ByValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure; the null check covers a failure before the query
                // result was assigned.
                if (callaza_l_DtsSS != null) callaza_l_DtsSS.Dispose(); 
            }
       
        }


        /// <summary>
        /// CALLAZA_m_FormLoadEvent
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent() 
        {
            // The form's own setup runs before the base load handling.
            this.CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }

        

        /// <summary>
        /// COMBO Select po BUBBLE = FALSE
        /// </summary>
        /// <param name="pVal"></param>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            
            // Values are cached only when the selection actually changed, read back from the form
            // with CALLAZA_m_GetItemValue.
            if (pVal.ItemChanged)
            {
                switch (pVal.ItemUID) 	
                {
                    case "CALLAZA_CVM": this.callaza_i_sTypM = this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_CVM").ToString(); break;
                    case "CALLAZA_CORD": this.callaza_i_sOrder = this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_CORD").ToString(); break;
                }
            }
            
            // The base handler runs for every combo select, whether or not the item matched.
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }


        
        /// <summary>
        /// ITEM_PRESSED po BUBBLE = TRUE
        /// </summary>
        /// <param name="pVal"></param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                // Item "5" starts the print through CALLAZA_m_TlacVKM.
                case "5": this.CALLAZA_m_TlacVKM(); break;
                case "CALLAZA_BKST":
                    // Stores the name of the matching edit field ("CALLAZA_BKST" becomes
                    // "CALLAZA_EKST") so the opened form can read CALLAZA_p_ItemKST and know which
                    // field to fill.
                    this.callaza_i_sItemKST = pVal.ItemUID.Replace("CALLAZA_B", "CALLAZA_E");
                    // Passes this form as the parent of the new form.
                    this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZSODIM", this);
                    break;
            }

            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }


        /// <summary>
        /// CHOOSE FROM LIST po Bubble = FALSE
        /// </summary>
        /// <param name="pVal"></param>
        protected override void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {

            // The item event is cast to its choose-from-list view to get the list ID and the
            // selected rows.
            IChooseFromListEvent oCFLEvento = (IChooseFromListEvent)pVal;
            string sCFL_ID = oCFLEvento.ChooseFromListUID;
            SAPbouiCOM.DataTable oDataTable = oCFLEvento.SelectedObjects;

            try
            {
                switch (sCFL_ID)
                {
                    // The case labels match the IDs given to CALLAZA_m_SetCFL_Item in
                    // CALLAZA_m_HandleStredisko and CALLAZA_m_LoadForm.
                    case "CALLAZA_EKST":

                        if (oDataTable != null)
                        {
                            try
                            {
                                // Takes OcrCode from the first selected row only; if reading or
                                // writing fails, the error is swallowed and the field is left
                                // unchanged.
                                this.CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value = oDataTable.GetValue("OcrCode", 0).ToString();
                            }
                            catch { }
                        }
                        break;

                    case "CALLAZA_EPRJ":
                        if (oDataTable != null)
                        {
                            try
                            {
                                this.CALLAZA_p_Items[sCFL_ID].CALLAZA_p_Value = oDataTable.GetValue("PrjCode", 0).ToString();
                                // After a project is chosen while the form is in OK mode,
                                // CALLAZA_m_ModeUpdate is called; the cost center case does not do
                                // this.
                                if (pVal.FormMode == Convert.ToInt32(BoFormMode.fm_OK_MODE)) { this.CALLAZA_m_ModeUpdate(); }
                            }
                            catch { }
                        }
                        break;
                    default: break;
                }
            }
            catch { }

            // Reached even when the handling above failed, because every error is swallowed.
            base.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }                                                    



        /// <summary>
        /// Spusťí tlac
        /// </summary> 
        private void CALLAZA_m_TlacVKM()
        {
            try
            {
                string callaza_l_sList = "";

                // Called before the mandatory check.
                this.CALLAZA_m_ModeUpdate();
                // When the check fails, the text returned through callaza_l_sList is shown in a
                // message box and nothing is printed.
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_l_sList))
                {
                    this.callaza_i_sDatumOd = this.CALLAZA_p_Items["CALLAZA_EDOD"].CALLAZA_p_ValueConverted;
                    this.callaza_i_sDatumDo = this.CALLAZA_p_Items["CALLAZA_EDDO"].CALLAZA_p_ValueConverted;

                    CALLAZA.MAJETOK.CALLAZA_TlacEvidenciaKM callaza_l_TEKM = new CALLAZA_TlacEvidenciaKM(this.CALLAZA_p_Bussiness);

                    // Cost center, project, location, responsible person and the CALLAZA_HORD
                    // value are passed as raw item values. The branch value is parsed to int, so
                    // the "-1" entry from CALLAZA_m_LoadForm becomes -1.
                    callaza_l_TEKM.CALLAZA_m_TlacEvidenciaKM(this.callaza_i_sDatumOd, this.callaza_i_sDatumDo,
                                                     this.CALLAZA_p_Items["CALLAZA_EKST"].CALLAZA_p_Value,
                                                     this.CALLAZA_p_Items["CALLAZA_EPRJ"].CALLAZA_p_Value,
                                                     this.CALLAZA_p_Items["CALLAZA_CKUM"].CALLAZA_p_Value,
                                                     this.CALLAZA_p_Items["CALLAZA_CKOZ"].CALLAZA_p_Value,  
                                                     this.callaza_i_sTypM, this.callaza_i_sOrder,
                                                     this.CALLAZA_p_Items["CALLAZA_HORD"].CALLAZA_p_Value,
                                                     int.Parse(this.CALLAZA_p_Items["CALLAZA_CBPL"].CALLAZA_p_Value));

                     
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sList, 1, "", "", "");
                }

           }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after a print, after a failed check and after an exception.
                this.CALLAZA_m_LoadingEnd();
            }
        }



        #region "   Udalosti polozky "

        /// <summary>
        /// Povoli/Umasknuti polozku pro stredisko
        /// </summary>
        /// <param name="callaza_a_bActive"></param>
        private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
        {
            // Always enables CALLAZA_EKST. When the flag is true, the cost center list shows only
            // rows whose Active is "Y". When it is false, the list shows rows whose OcrCode is not
            // empty.
            try
            {
                this.CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true); 

                if (callaza_a_bActive)
                    this.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_EQUAL, "Active", "Y");
                else
                    this.CALLAZA_m_SetCFL_Item(this.CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
            
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception whose message is prefixed with the form name and
                // method name; only the inner message text is kept.
                throw new System.Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + ex.Message);
            }
        }





        #endregion



    }
}
