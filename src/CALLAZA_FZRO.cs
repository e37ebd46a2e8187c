using System;
using System.Collections;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Formulář Ruční účetní odpisy
    /// </summary>
    public class CALLAZA_FZRO : CALLAZA.Base.Form.CALLAZA_Form
    {
        #region Deklarace atributů
        private CALLAZA_FDPDMZ callaza_i_clsFDPDMZ;
        private CALLAZA_AddOn callaza_i_clsAddOn;
        private string callaza_i_sSelectRucneOdpisy = "";
        #endregion

        #region Inicializace
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="callaza_a_clsAddOn">Addon</param>
        /// <param name="callaza_a_sFormName">Název formuláře</param>
        /// <param name="callaza_a_ParentObject">Nadřízený formulář</param>
        public CALLAZA_FZRO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
        : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            callaza_i_clsAddOn = callaza_a_clsAddOn;
            //nastaveni atributu
            this.CALLAZA_m_SettingParentForms();
            // Must run after the add-on is stored, because the select is fetched through
            // CALLAZA_p_Bussiness, which reads it.
            this.CALLAZA_m_SettingFormSelects();
        }

        /// <summary>
        /// Funkce provede nastavení parent formulářů pro interní potřeby
        /// </summary>
        private void CALLAZA_m_SettingParentForms()
        {
            //nabindovani odkazu na form nadrizeny
            if (this.CALLAZA_p_ParentObject != null)
            {
                string callaza_l_sFullNameOfParentClass = this.CALLAZA_p_ParentObject.GetType().FullName;
                switch (callaza_l_sFullNameOfParentClass)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
                        this.callaza_i_clsFDPDMZ = (CALLAZA_FDPDMZ)this.CALLAZA_p_ParentObject;
                        break;
                }
            }
        }

        /// <summary>
        /// Funkce provede zjištění selectů od parent formulářů pro interní potřeby
        /// </summary>
        private void CALLAZA_m_SettingFormSelects()
        {
            //nabindovani parent formu 
            if (this.CALLAZA_p_ParentObject != null)
            {
                string callaza_l_sFullNameOfParentClass = this.CALLAZA_p_ParentObject.GetType().FullName;
                switch (callaza_l_sFullNameOfParentClass)
                {
                    case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
                        // Query 1 from the form's SQL source file lists the manual schemes; it is
                        // loaded once here and reused on every refresh.
                        this.callaza_i_sSelectRucneOdpisy = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                        break;
                }
            }
        }
        #endregion

        #region Property
        /// <summary>
        /// Property vrací referenci na AddOn
        /// </summary>
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return this.callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Property vrací referenci na třídu s obchodní logikou
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        /// <summary>
        /// Property vrací referenci na rodičovský formulář
        /// </summary>
        public CALLAZA_FDPDMZ CALLAZA_p_ParentFormFDPDMZ
        {
            get
            {
                return this.callaza_i_clsFDPDMZ;
            }
        }
        #endregion

        #region Vlastní funkce

        #region Virtuální/Overrides
        /// <summary>
        /// Funkce pro navázání událostí objektu formuláře
        /// </summary>
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The matrix is filled before the base load runs.
            this.CALLAZA_m_LoadForm();

            base.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Reakce na výskyt událostí typu SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK po jejich přednostním zpracování metodou CALLAZA_m_BeforeAction v FALSE
        /// </summary>
        /// <param name="pVal">Informace o SAP události</param>
        /// <param name="BubbleEvent">Předává informaci do SAP o zrušení zpracování události po skončení zpracování událostí doplňující aplikací</param>
        protected override void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            base.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Reakce na výskyt událostí typu SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED po jejich přednostním zpracování metodou CALLAZA_m_BeforeAction v TRUE
        /// </summary>
        /// <param name="pVal">Informace o SAP události</param>
        /// <param name="BubbleEvent">Předává informaci do SAP o zrušení zpracování události po skončení zpracování událostí doplňující aplikací</param>
        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "1":
                    // The selection is handed back only in OK mode; in other form modes the press
                    // falls through to the base handling without touching the asset form.
                    if (pVal.FormMode == (int)SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    {
                        this.CALLAZA_m_HandleButton1();
                    }
                    break;
                case "5":
                    this.CALLAZA_m_RefreshMatrix();
                    break;
                case "6":
                    // Finds the menu entry by the table name CALLAZA_MRO, and activating it opens the
                    // table where the schemes are defined.
                    string callaza_l_sUIDMenuItem = this.CALLAZA_m_GetUserDefinedTablesMenuUID("CALLAZA_MRO");
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem(callaza_l_sUIDMenuItem);
                    break;
            }

            // Runs after the custom handling, so BubbleEvent is set only by the base class.
            base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
        }
        #endregion

        /// <summary>
        /// Funkce do formuláře načte informace o účetních odpisech
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                //vypnuti vsech ikon z tlacitek
                this.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

                if (this.CALLAZA_p_ParentObject != null)
                {
                    string callaza_l_sFullNameOfParentClass = this.CALLAZA_p_ParentObject.GetType().FullName;
                    switch (callaza_l_sFullNameOfParentClass)
                    {
                        // The list is filled on load only for the asset form parent, which also
                        // handles preselecting its current value.
                        case "CALLAZA.MAJETOK.CALLAZA_FDPDMZ":
                            //mam pozadavek na refresh matrixu od parent formu
                            this.CALLAZA_m_RefreshMatrix();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }
        }

        /// <summary>
        /// Funkce provede refresh obsahu matrixu
        /// </summary>
        public void CALLAZA_m_RefreshMatrix()
        {
            CALLAZA.Base.Form.CALLAZA_Matrix callaza_l_clsMatrixRO = this.CALLAZA_p_Matrixes["CALLAZA_MRO"];
            // Freezing stops the form redrawing while the matrix is cleared and refilled; a throw
            // before Freeze(false) leaves the form frozen.
            this.CALLAZA_p_SboForm.Freeze(true);
            callaza_l_clsMatrixRO.CALLAZA_m_Clear();
            // Fills from the select loaded in the constructor; when the parent is not the asset
            // form that select stays empty.
            callaza_l_clsMatrixRO.CALLAZA_m_SetMatrixFromDataSupply(this.callaza_i_sSelectRucneOdpisy);
            callaza_l_clsMatrixRO.CALLAZA_m_SelectionModeAuto();
            callaza_l_clsMatrixRO.CALLAZA_m_Update();
            this.CALLAZA_p_SboForm.Freeze(false);
            //Pokud je naplnen atribut callaza_i_sValueRucneOdpisy - tak se ziskal zaznam na nadrazeném formu do atributu 
            //A je nutne jej vyhledat v matrixu pomoci typu a pokud existuje tak se provede jeho oznaceni
            //a smaze se atribut callaza_i_sValueRucneOdpisy
            if (this.CALLAZA_p_ParentFormFDPDMZ != null && this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueRucneOdpisy != "")
            {
                // Marks the matrix rows whose Col1 equals the value held on the asset form, so the
                // scheme already chosen there shows as selected.
                callaza_l_clsMatrixRO.CALLAZA_m_SelectRowsEqualValue("Col1", this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueRucneOdpisy);
                this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_ValueRucneOdpisy = "";
            }
        }

        /// <summary>
        /// Funkce provede zpracování stisknutí tlačítka OK - potvrzení formuláře - pokud je zpracováváno kliknutí z formuláře na použití rážných odpisů
        /// </summary>
        private void CALLAZA_m_HandleButton1()
        {
            //po stisknuti tlacitka na parent formu tyto odchyty jsou vykonavány
            //musi nejprve stisknout tlacitko na parent formu
            if ((this.CALLAZA_p_ParentFormFDPDMZ != null && this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedRucneOdpisy == true))
            {
                // Resets the parent's flag before anything else, so a second OK press does nothing
                // until the asset form sets it again.
                this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_PressedRucneOdpisy = false;
                CALLAZA.Base.Form.CALLAZA_Matrix callaza_l_clsMatrixRO = this.CALLAZA_p_Matrixes["CALLAZA_MRO"];
                ArrayList callaza_l_clsRows = callaza_l_clsMatrixRO.CALLAZA_m_GetSelectedRows();
                if (callaza_l_clsRows.Count > 0)
                {
                    //test na to zda bylo vyplněno
                    int callaza_l_iRow = (int)callaza_l_clsRows[0];
                    string value = callaza_l_clsMatrixRO.CALLAZA_m_GetCellValue("Col1", callaza_l_iRow);
                    this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_m_NastavItemValueANDChanged(@"CALLAZA_EKRO", value, true);
                }
                else
                {
                    //pokud neni vybrana zadna hodnota - bylo zavolano tlacitko OK - v tomto pripade je nutne smazat to co je dosud vyplneno v poli callaza_EKRO
                    if (callaza_l_clsMatrixRO.CALLAZA_m_RowsCount() == 0)
                    {
                        this.CALLAZA_p_ParentFormFDPDMZ.CALLAZA_p_Items[@"CALLAZA_EKRO"].CALLAZA_p_Value = "";
                    }
                }
            }
        }

        /// <summary>
        /// Funkce vrací UID menu do uživatelské tabulky
        /// </summary>
        /// <param name="callaza_a_sTableName">Název uživatelské tabulky</param>
        /// <returns>UID položky menu</returns>
        private string CALLAZA_m_GetUserDefinedTablesMenuUID(string callaza_a_sTableName)
        {
            string callaza_l_sResult = String.Empty;

            SAPbouiCOM.Menus callaza_l_clsSBOMenus = null;
            SAPbouiCOM.MenuItem callaza_l_clsSBOMenuItem_Tools = null;

            try
            {
                // Načítám uživatelské definované tabulky v menu Personalizace
                callaza_l_clsSBOMenuItem_Tools = callaza_i_clsAddOn.CALLAZA_p_SboApplication.Menus.Item("51200");
                callaza_l_clsSBOMenus = callaza_l_clsSBOMenuItem_Tools.SubMenus;

                // Procházím menu <i>Personalizace</i>
                foreach (SAPbouiCOM.MenuItem callaza_l_clsMenuItem in callaza_l_clsSBOMenus)
                {
                    // Matches on a substring of the menu caption, so the first submenu whose
                    // caption contains the table name wins; if none matches, an empty UID is
                    // returned.
                    if (callaza_l_clsMenuItem.String.IndexOf(callaza_a_sTableName) != -1)
                    {
                        callaza_l_sResult = callaza_l_clsMenuItem.UID;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The COM wrappers are released in finally so they are freed whether or not the
                // lookup throws; each is released only if it was obtained.
                if (callaza_l_clsSBOMenus != null)
                {
                    Marshal.ReleaseComObject(callaza_l_clsSBOMenus);
                    callaza_l_clsSBOMenus = null;
                }
                if (callaza_l_clsSBOMenuItem_Tools != null)
                {
                    Marshal.ReleaseComObject(callaza_l_clsSBOMenuItem_Tools);
                    callaza_l_clsSBOMenuItem_Tools = null;
                }
            }

            // Vrací výsledek
            return callaza_l_sResult;
        }
        #endregion
    }
}
