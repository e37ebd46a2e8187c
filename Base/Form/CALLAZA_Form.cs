/*
 * Opens a SAP Business One UI form from a definition file under a unique UID, after reading and
 * stripping the framework's item attributes, and wraps every item and matrix together with its
 * mapping, key and mandatory settings. CALLAZA_AddOn forwards item, menu and right-click events to
 * the internal On* methods, which pick one overridable method per event and phase; every default
 * lets the event continue. When no definition file exists, the SBO form stays null and the object
 * serves event handling. Shared helpers cover modes, toolbar and item enabling, save prompts,
 * parsing, choose-from-list setup, combo values from SQL and context menus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using SAPbouiCOM;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Zaklad formularov add-onu: nacita SBO formu z definicie (AddOn/Forms/&lt;nazov&gt;.srf), obali jej polozky
    /// a matice, rozdeluje udalosti SAP na virtualne metody (CALLAZA_m_&lt;UDALOST&gt;_BeforeActionTRUE/FALSE,
    /// menu Record*/Row*, RIGHT_CLICK) a poskytuje pomocne metody formularov.
    /// Forma bez definicie (CALLAZA_SAPFORM) nema vlastnu SBO formu: spracuva udalosti systemovych foriem.
    /// </summary>
    public class CALLAZA_Form
    {
        #region | Fields |

        /// <summary>
        /// Shared by all instances and only ever incremented, so each loaded definition gets a new
        /// suffix: two open copies of form "X" get the UIDs "X_1" and "X_2".
        /// </summary>
        private static int callaza_i_iFormCounter;

        private readonly CALLAZA_AddOn callaza_i_clsAddOn;
        private readonly string callaza_i_sFormName;
        /// <summary>
        /// Returned unchanged by CALLAZA_p_ParentObject.
        /// </summary>
        private readonly object callaza_i_oParentObject;
        /// <summary>
        /// Null when no definition file was found; of the handlers here, only the Add menu handler
        /// checks for that before using it.
        /// </summary>
        private SAPbouiCOM.Form callaza_i_sboForm;
        /// <summary>
        /// Starts as the form name and can be pointed at another SQL source through the property.
        /// </summary>
        private string callaza_i_sSqlSourceFileName;
        /// <summary>
        /// These collections are created once and never replaced; loading only adds to them, so
        /// references taken early stay valid.
        /// </summary>
        private readonly CALLAZA_Items callaza_i_clsItems = new CALLAZA_Items();
        private readonly CALLAZA_Matrixes callaza_i_clsMatrixes = new CALLAZA_Matrixes();
        private readonly CALLAZA_ForeignKeys callaza_i_clsForeignKeys = new CALLAZA_ForeignKeys();
        /// <summary>
        /// Stays null when no item is marked primary; when several items are marked, the last one
        /// in the definition wins.
        /// </summary>
        private CALLAZA_Item callaza_i_clsPrimaryKeyItem;
        private readonly CALLAZA_AdditiveValues callaza_i_clsAdditiveValues;
        private readonly CALLAZA_FormDataProcess callaza_i_clsFormDataProcess;
        private readonly CALLAZA_FormDataSupply callaza_i_clsFormDataSupply;
        // Volajuca forma je spolocna pre vsetky formy: nastavi ju forma pred otvorenim dalsej (aj systemovej) formy.
        private static CALLAZA_Form callaza_i_clsCallerForm;
        private CALLAZA_Item callaza_i_clsFocusedItem;
        /// <summary>
        /// UIDs of context menu items this form added itself. Only these are removed again, so
        /// system menus that were only enabled or disabled survive.
        /// </summary>
        private readonly List<string> callaza_i_lContextMenus = new List<string>();

        #endregion

        #region | Constructor |

        /// <summary>
        /// Nacita SBO formu z &lt;FormsDirectoryPath&gt;/&lt;formName&gt;.srf (s novym jedinecnym UID) a obali jej polozky.
        /// </summary>
        public CALLAZA_Form(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
        {
            this.callaza_i_clsAddOn = callaza_a_clsAddOn;
            this.callaza_i_sFormName = callaza_a_sFormName;
            this.callaza_i_oParentObject = callaza_a_ParentObject;
            this.callaza_i_sSqlSourceFileName = callaza_a_sFormName;
            // The helper objects get this form before the definition is loaded, so while they are
            // being constructed the form has a null SBO form and empty item lists.
            this.callaza_i_clsAdditiveValues = new CALLAZA_AdditiveValues(this);
            this.callaza_i_clsFormDataProcess = new CALLAZA_FormDataProcess(this);
            this.callaza_i_clsFormDataSupply = new CALLAZA_FormDataSupply(this);

            // The path is the folder plus the form name plus the add-on's extension, so the form
            // name must match the definition file's base name.
            string callaza_loc_sPath = Path.Combine(callaza_a_clsAddOn.CALLAZA_p_FormsDirectoryPath, callaza_a_sFormName + callaza_a_clsAddOn.CALLAZA_p_FormExtension);
            // A missing file is not an error: no SBO form is created, and the item, matrix and key
            // collections stay empty.
            if (File.Exists(callaza_loc_sPath))
                this.CALLAZA_m_LoadSboForm(callaza_loc_sPath);
        }

        #endregion

        #region | Properties |

        public string CALLAZA_p_FormName
        {
            get { return this.callaza_i_sFormName; }
        }

        public SAPbouiCOM.Form CALLAZA_p_SboForm
        {
            get { return this.callaza_i_sboForm; }
        }

        /// <summary>
        /// Both come from the add-on, so every form shares one application and one company
        /// connection.
        /// </summary>
        public SAPbouiCOM.Application CALLAZA_p_SboApplication
        {
            get { return this.callaza_i_clsAddOn.CALLAZA_p_SboApplication; }
        }

        public SAPbobsCOM.Company CALLAZA_p_SboCompany
        {
            get { return this.callaza_i_clsAddOn.CALLAZA_p_SboCompany; }
        }

        /// <summary>
        /// Nazov zdroja SQL prikazov formy (AddOn/Sql/&lt;nazov&gt;.xml), standardne nazov formy.
        /// </summary>
        public string CALLAZA_p_SqlSourceFileName
        {
            get { return this.callaza_i_sSqlSourceFileName; }
            set { this.callaza_i_sSqlSourceFileName = value; }
        }

        public object CALLAZA_p_ParentObject
        {
            get { return this.callaza_i_oParentObject; }
        }

        public CALLAZA_Form CALLAZA_p_CallerForm
        {
            // Backed by the static field, so setting it on any form changes what every other form
            // reads.
            get { return callaza_i_clsCallerForm; }
            set { callaza_i_clsCallerForm = value; }
        }

        public CALLAZA_Item CALLAZA_p_FocusedItem
        {
            get { return this.callaza_i_clsFocusedItem; }
            set { this.callaza_i_clsFocusedItem = value; }
        }

        public CALLAZA_Items CALLAZA_p_Items
        {
            get { return this.callaza_i_clsItems; }
        }

        public CALLAZA_Items CALLAZA_p_ItemsChanged
        {
            get { return this.callaza_i_clsItems.CALLAZA_p_ItemsChanged; }
        }

        public CALLAZA_Matrixes CALLAZA_p_Matrixes
        {
            get { return this.callaza_i_clsMatrixes; }
        }

        public CALLAZA_Item CALLAZA_p_PrimaryKeyItem
        {
            get { return this.callaza_i_clsPrimaryKeyItem; }
        }

        public CALLAZA_ForeignKeys CALLAZA_p_ForeignKeysItems
        {
            get { return this.callaza_i_clsForeignKeys; }
        }

        public CALLAZA_AdditiveValues CALLAZA_p_AdditiveValues
        {
            get { return this.callaza_i_clsAdditiveValues; }
        }

        public CALLAZA_FormDataProcess CALLAZA_p_FormDataProcess
        {
            get { return this.callaza_i_clsFormDataProcess; }
        }

        public CALLAZA_FormDataSupply CALLAZA_p_FormDataSupply
        {
            get { return this.callaza_i_clsFormDataSupply; }
        }

        #endregion

        #region | Loading of the SBO form |

        /// <summary>
        /// Z definicie formy precita atributy frameworku poloziek (callaza_map, callaza_key, callaza_mandatory),
        /// odstrani ich, formu nacita cez LoadBatchActions a obali jej polozky a matice.
        /// </summary>
        private void CALLAZA_m_LoadSboForm(string callaza_a_sPath)
        {
            // The definition is read as XML so that the framework attributes can be pulled out
            // before SAP receives it.
            XmlDocument callaza_loc_xmlDoc = new XmlDocument();
            callaza_loc_xmlDoc.Load(callaza_a_sPath);
            // Takes the first form element anywhere in the document; a definition without one
            // fails with InvalidOperationException naming the path.
            XmlElement callaza_loc_xmlForm = (XmlElement)callaza_loc_xmlDoc.SelectSingleNode("//form");
            if (callaza_loc_xmlForm == null)
                throw new InvalidOperationException(callaza_a_sPath + ": no <form> element.");

            // The pre-increment makes the first UID end in _1, and the invariant culture keeps the
            // suffix as plain digits.
            string callaza_loc_sUID = this.callaza_i_sFormName + "_" + (++callaza_i_iFormCounter).ToString(CultureInfo.InvariantCulture);
            callaza_loc_xmlForm.SetAttribute("uid", callaza_loc_sUID);
            // FormType is the form name for every instance, so copies share the type while their
            // UIDs differ.
            callaza_loc_xmlForm.SetAttribute("FormType", this.callaza_i_sFormName);

            List<string[]> callaza_loc_lMeta = new List<string[]>();
            // Only items under items/action are read. GetAttribute returns "" for a missing
            // attribute, so the array always holds four strings, in the order UID, map, key,
            // mandatory.
            foreach (XmlElement callaza_loc_xmlItem in callaza_loc_xmlForm.SelectNodes(".//items/action/item"))
            {
                string[] callaza_loc_aMeta = new string[]
                {
                    callaza_loc_xmlItem.GetAttribute("uid"),
                    callaza_loc_xmlItem.GetAttribute("callaza_map"),
                    callaza_loc_xmlItem.GetAttribute("callaza_key"),
                    callaza_loc_xmlItem.GetAttribute("callaza_mandatory")
                };
                // The attributes are removed from the XML so that only the form's own attributes
                // reach LoadBatchActions; their values live on in the metadata list.
                callaza_loc_xmlItem.RemoveAttribute("callaza_map");
                callaza_loc_xmlItem.RemoveAttribute("callaza_key");
                callaza_loc_xmlItem.RemoveAttribute("callaza_mandatory");
                callaza_loc_lMeta.Add(callaza_loc_aMeta);
            }

            // OuterXml now holds the changed UID and FormType and no longer has the stripped
            // attributes.
            string callaza_loc_sXml = callaza_loc_xmlDoc.OuterXml;
            // The XML is passed by ref as the API requires. The form is then fetched by the UID
            // written above, which is why that UID must be unique.
            this.CALLAZA_p_SboApplication.LoadBatchActions(ref callaza_loc_sXml);
            this.callaza_i_sboForm = this.CALLAZA_p_SboApplication.Forms.Item(callaza_loc_sUID);

            for (int i = 0; i < this.callaza_i_sboForm.Items.Count; i++)
            {
                // Items are read by index in the order the SBO form reports them, which sets the
                // order of the item and matrix collections.
                SAPbouiCOM.Item callaza_loc_sboItem = this.callaza_i_sboForm.Items.Item(i);
                this.callaza_i_clsItems.CALLAZA_m_Add(new CALLAZA_Item(this, callaza_loc_sboItem));
                // Every item gets a wrapper; a matrix item also gets a matrix wrapper, so it
                // appears in both collections.
                if (callaza_loc_sboItem.Type == BoFormItemTypes.it_MATRIX)
                    this.callaza_i_clsMatrixes.CALLAZA_m_Add(new CALLAZA_Matrix(this, callaza_loc_sboItem));
            }

            foreach (string[] callaza_loc_aMeta in callaza_loc_lMeta)
            {
                // Metadata for an item UID that is not on the loaded form is skipped without
                // error.
                if (!this.callaza_i_clsItems.CALLAZA_m_Contains(callaza_loc_aMeta[0]))
                    continue;
                // The lookup goes through the wrapper collection, so the mapping, key and
                // mandatory settings land on the same wrapper objects that callers get from
                // CALLAZA_p_Items.
                CALLAZA_Item callaza_loc_Item = this.callaza_i_clsItems[callaza_loc_aMeta[0]];
                // callaza_map lists table.field pairs separated by semicolons, and empty entries
                // are dropped. "@TAB1.Code; @TAB2.U_Name" adds (TAB1, Code) and (TAB2, U_Name)
                // after trimming spaces and the leading @.
                foreach (string callaza_loc_sMap in callaza_loc_aMeta[1].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int callaza_loc_iDot = callaza_loc_sMap.IndexOf('.');
                    // The dot must come after at least one character, so entries like "Code" or
                    // ".Code" are ignored. Only the first dot splits, so "T.a.b" gives table T and
                    // field a.b.
                    if (callaza_loc_iDot > 0)
                        callaza_loc_Item.CALLAZA_p_Mapping.CALLAZA_m_Add(callaza_loc_sMap.Substring(0, callaza_loc_iDot).Trim().TrimStart('@'), callaza_loc_sMap.Substring(callaza_loc_iDot + 1).Trim());
                }
                // Key values are compared exactly and case-sensitively: "primary" replaces any
                // earlier primary key item, "foreign" appends in definition order, and anything
                // else marks nothing.
                if (callaza_loc_aMeta[2] == "primary")
                    this.callaza_i_clsPrimaryKeyItem = callaza_loc_Item;
                else if (callaza_loc_aMeta[2] == "foreign")
                    this.callaza_i_clsForeignKeys.CALLAZA_m_Add(callaza_loc_Item);
                // Only the exact string "1" makes an item mandatory; an empty or missing
                // attribute, "true" or "yes" all leave it optional.
                callaza_loc_Item.CALLAZA_p_Mandatory = callaza_loc_aMeta[3] == "1";
            }
        }

        #endregion

        #region | Modes, toolbar, items |

        public void CALLAZA_m_ModeOk()
        {
            // The mode setters write straight to the SBO form, so they need a form that was loaded
            // from a definition.
            this.callaza_i_sboForm.Mode = BoFormMode.fm_OK_MODE;
        }

        public void CALLAZA_m_ModeUpdate()
        {
            this.callaza_i_sboForm.Mode = BoFormMode.fm_UPDATE_MODE;
        }

        public void CALLAZA_m_ModeAdd()
        {
            this.callaza_i_sboForm.Mode = BoFormMode.fm_ADD_MODE;
        }

        /// <summary>
        /// Povoli/zakaze ikony panela nastrojov formy: hladat (1281), pridat (1282), prvy (1290), predosly (1289),
        /// dalsi (1288), posledny (1291).
        /// </summary>
        public void CALLAZA_m_SwitchToolBarIcons(bool callaza_a_bFind, bool callaza_a_bAdd, bool callaza_a_bFirst, bool callaza_a_bPrevious, bool callaza_a_bNext, bool callaza_a_bLast)
        {
            this.callaza_i_sboForm.EnableMenu("1281", callaza_a_bFind);
            this.callaza_i_sboForm.EnableMenu("1282", callaza_a_bAdd);
            this.callaza_i_sboForm.EnableMenu("1290", callaza_a_bFirst);
            this.callaza_i_sboForm.EnableMenu("1289", callaza_a_bPrevious);
            this.callaza_i_sboForm.EnableMenu("1288", callaza_a_bNext);
            this.callaza_i_sboForm.EnableMenu("1291", callaza_a_bLast);
        }

        /// <summary>
        /// Ako predosla metoda, navyse obnovenie zaznamu (1304).
        /// </summary>
        public void CALLAZA_m_SwitchToolBarIcons(bool callaza_a_bFind, bool callaza_a_bAdd, bool callaza_a_bFirst, bool callaza_a_bPrevious, bool callaza_a_bNext, bool callaza_a_bLast, bool callaza_a_bRefresh)
        {
            // The six base icons are set first, then refresh; the extra flag touches nothing else.
            this.CALLAZA_m_SwitchToolBarIcons(callaza_a_bFind, callaza_a_bAdd, callaza_a_bFirst, callaza_a_bPrevious, callaza_a_bNext, callaza_a_bLast);
            this.callaza_i_sboForm.EnableMenu("1304", callaza_a_bRefresh);
        }

        public void CALLAZA_m_SwitchItemEnable(string callaza_a_sItemUID, bool callaza_a_bEnable)
        {
            // The UID is resolved by the SBO form, not through the wrapper collection, so this
            // works for any item on the form.
            this.callaza_i_sboForm.Items.Item(callaza_a_sItemUID).Enabled = callaza_a_bEnable;
        }

        /// <summary>
        /// Povoli/zakaze polozky so zadanymi UID.
        /// </summary>
        public void CALLAZA_m_SwitchItemsEnable(ArrayList callaza_a_alItemUIDs, bool callaza_a_bEnable)
        {
            foreach (object callaza_loc_oItemUID in callaza_a_alItemUIDs)
                this.CALLAZA_m_SwitchItemEnable(callaza_loc_oItemUID.ToString(), callaza_a_bEnable);
        }

        /// <summary>
        /// Zaciatok dlhsej akcie: sprava v stavovom riadku a zmrazenie formy do CALLAZA_m_LoadingEnd.
        /// </summary>
        public void CALLAZA_m_LoadingBegin(string callaza_a_sMessage)
        {
            // The message stays in the status bar as a long warning; LoadingEnd only unfreezes the
            // form and leaves the message.
            this.CALLAZA_p_SboApplication.StatusBar.SetText(callaza_a_sMessage, BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Warning);
            // Every call must be paired with CALLAZA_m_LoadingEnd, for example in a finally block,
            // or the form stays frozen after an exception.
            this.callaza_i_sboForm.Freeze(true);
        }

        public void CALLAZA_m_LoadingEnd()
        {
            // Unfreezing lets the form redraw once with all the changes made since LoadingBegin.
            this.callaza_i_sboForm.Freeze(false);
        }

        #endregion

        #region | Tests before leaving the record |

        /// <summary>
        /// Pred zatvorenim formy: v rezime pridavania/aktualizacie sa opyta na ulozenie zmien.
        /// 1 = ano (ulozit), 2 = nie alebo nic nezmenene, 3 = zrusit zatvorenie.
        /// </summary>
        public int CALLAZA_m_TestDataBeforeClose()
        {
            // Any mode other than add or update returns 2 without asking; otherwise the number of
            // the pressed button is returned as is.
            if (this.callaza_i_sboForm.Mode != BoFormMode.fm_ADD_MODE && this.callaza_i_sboForm.Mode != BoFormMode.fm_UPDATE_MODE)
                return 2;
            return this.CALLAZA_m_Question("CALLAZA_m_TestDataBeforeClose_01");
        }

        /// <summary>
        /// Pred presunom na iny zaznam: v rezime pridavania/aktualizacie sa opyta, ci zahodit zmeny (1. tlacidlo = ano).
        /// </summary>
        public bool CALLAZA_m_TestDataBeforeMoveRecord()
        {
            if (this.callaza_i_sboForm.Mode != BoFormMode.fm_ADD_MODE && this.callaza_i_sboForm.Mode != BoFormMode.fm_UPDATE_MODE)
                return true;
            // Only button 1 counts as yes; buttons 2 and 3 both keep the user on the current
            // record.
            return this.CALLAZA_m_Question("CALLAZA_m_TestDataBeforeMoveRecord_01") == 1;
        }

        /// <summary>
        /// Otazka zo sprav zakladu (formular "CALLAZA_Form") v tvare "otazka%tlacidlo1%tlacidlo2[%tlacidlo3]";
        /// vrati cislo stlaceneho tlacidla.
        /// </summary>
        private int CALLAZA_m_Question(string callaza_a_sMsgID)
        {
            // The message text "Save?%Yes%No%Cancel" gives the question "Save?" and the buttons
            // Yes, No and Cancel; a text without % shows a single Ok button.
            string[] callaza_loc_aParts = CALLAZA_Lang.CALLAZA_m_GetErrMsgBaseBusiness("CALLAZA_Form", callaza_a_sMsgID).Split('%');
            // Button 1 is the default; captions missing from the text are passed as empty strings.
            return this.CALLAZA_p_SboApplication.MessageBox(callaza_loc_aParts[0], 1,
                callaza_loc_aParts.Length > 1 ? callaza_loc_aParts[1] : "Ok",
                callaza_loc_aParts.Length > 2 ? callaza_loc_aParts[2] : "",
                callaza_loc_aParts.Length > 3 ? callaza_loc_aParts[3] : "");
        }

        #endregion

        #region | Parsing |

        /// <summary>
        /// Cele cislo z textu (aj "12.0" alebo "12,0"); prazdne alebo neplatne = 0.
        /// </summary>
        public int CALLAZA_m_ParseInt(string callaza_a_sValue)
        {
            decimal callaza_loc_dValue;
            // The cast truncates the decimal toward zero, so "12.7" gives 12 and "-3.9" gives -3;
            // a value beyond the int range throws OverflowException instead of returning 0.
            return CALLAZA_Values.CALLAZA_m_TryDecimal(callaza_a_sValue, out callaza_loc_dValue) ? (int)callaza_loc_dValue : 0;
        }

        /// <summary>
        /// Desatinne cislo s bodkou alebo ciarkou; prazdne alebo neplatne = 0.
        /// </summary>
        public decimal CALLAZA_m_ParseDecimal(string callaza_a_sValue)
        {
            decimal callaza_loc_dValue;
            // TryDecimal decides which separators and formats are valid. Anything it rejects,
            // including empty text, returns 0m, so a real 0 cannot be told apart from invalid
            // input.
            return CALLAZA_Values.CALLAZA_m_TryDecimal(callaza_a_sValue, out callaza_loc_dValue) ? callaza_loc_dValue : 0m;
        }

        public double CALLAZA_m_ParseDouble(string callaza_a_sValue)
        {
            // Goes through decimal, so empty or invalid text gives 0 here as well.
            return (double)this.CALLAZA_m_ParseDecimal(callaza_a_sValue);
        }

        public float CALLAZA_m_ParseFloat(string callaza_a_sValue)
        {
            // float keeps only about seven significant digits, so long decimals lose precision in
            // this conversion.
            return (float)this.CALLAZA_m_ParseDecimal(callaza_a_sValue);
        }

        /// <summary>
        /// Datum z textu ("yyyyMMdd", "yyyy-MM-dd[ HH:mm:ss]", "dd.MM.yyyy" ...); prazdny alebo neplatny = DateTime.MinValue.
        /// </summary>
        public DateTime CALLAZA_m_ParseDateTime(string callaza_a_sValue)
        {
            DateTime callaza_loc_dtValue;
            // DateTime.MinValue serves as the empty value; callers must test for it before using
            // the date.
            return CALLAZA_Values.CALLAZA_m_TryDate(callaza_a_sValue, out callaza_loc_dtValue) ? callaza_loc_dtValue : DateTime.MinValue;
        }

        #endregion

        #region | Choose from list, valid values |

        /// <summary>
        /// Pripoji k edit textu zoznam na vyber (objekt SAP, vracane pole) s jednou podmienkou.
        /// Prazdny alias podmienky = vracane pole.
        /// </summary>
        public ChooseFromList CALLAZA_m_SetCFL_Item(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sItemUID, string callaza_a_sCflUID, string callaza_a_sObjectType,
            string callaza_a_sAlias, BoConditionOperation callaza_a_eOperation, string callaza_a_sCondAlias, string callaza_a_sCondVal = "")
        {
            // An existing list with this UID is reused, so its object type stays as first created,
            // while its conditions are replaced on every call.
            ChooseFromList callaza_loc_sboCFL = this.CALLAZA_m_GetCFL(callaza_a_sboForm, callaza_a_sCflUID, callaza_a_sObjectType);
            callaza_loc_sboCFL.SetConditions(this.CALLAZA_m_Conditions(callaza_a_sAlias, callaza_a_eOperation, callaza_a_sCondAlias, callaza_a_sCondVal));
            // The item's Specific must be an edit text for this cast.
            EditText callaza_loc_sboEdit = (EditText)callaza_a_sboForm.Items.Item(callaza_a_sItemUID).Specific;
            // The edit text gets the list UID and the returned alias; the same alias is the
            // condition field when no condition alias is given.
            callaza_loc_sboEdit.ChooseFromListUID = callaza_a_sCflUID;
            callaza_loc_sboEdit.ChooseFromListAlias = callaza_a_sAlias;
            return callaza_loc_sboCFL;
        }

        /// <summary>
        /// Pripoji k stlpcu matice zoznam na vyber s jednou podmienkou.
        /// </summary>
        public ChooseFromList CALLAZA_m_SetCFL_Column(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrixUID, string callaza_a_sColumnUID, string callaza_a_sCflUID,
            string callaza_a_sObjectType, string callaza_a_sAlias, BoConditionOperation callaza_a_eOperation, string callaza_a_sCondAlias, string callaza_a_sCondVal = "")
        {
            ChooseFromList callaza_loc_sboCFL = this.CALLAZA_m_GetCFL(callaza_a_sboForm, callaza_a_sCflUID, callaza_a_sObjectType);
            callaza_loc_sboCFL.SetConditions(this.CALLAZA_m_Conditions(callaza_a_sAlias, callaza_a_eOperation, callaza_a_sCondAlias, callaza_a_sCondVal));
            // Binding comes after the conditions, so the column only ever points at a list that
            // already has its condition.
            this.CALLAZA_m_BindCFLColumn(callaza_a_sboForm, callaza_a_sMatrixUID, callaza_a_sColumnUID, callaza_a_sCflUID, callaza_a_sAlias);
            return callaza_loc_sboCFL;
        }

        /// <summary>
        /// Pripoji k stlpcu matice zoznam na vyber s podmienkami zo zoznamov (operacia, alias, hodnota, vztah k dalsej).
        /// </summary>
        public ChooseFromList CALLAZA_m_SetCFL_Column(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrixUID, string callaza_a_sColumnUID, string callaza_a_sCflUID,
            string callaza_a_sObjectType, string callaza_a_sAlias, ref ArrayList callaza_a_alOperations, ref ArrayList callaza_a_alCondAliases, ref ArrayList callaza_a_alCondVals,
            ref ArrayList callaza_a_alRelationships)
        {
            // Reuses or creates the list the same way as the single-condition overloads; only the
            // condition set differs.
            ChooseFromList callaza_loc_sboCFL = this.CALLAZA_m_GetCFL(callaza_a_sboForm, callaza_a_sCflUID, callaza_a_sObjectType);
            // Conditions is created directly, and each Add returns the next empty condition to
            // fill.
            Conditions callaza_loc_sboConditions = new Conditions();
            // The alias list drives the loop, so operations and values need at least as many
            // entries or the ArrayList indexer throws; any extra entries are ignored.
            for (int i = 0; i < callaza_a_alCondAliases.Count; i++)
            {
                Condition callaza_loc_sboCondition = callaza_loc_sboConditions.Add();
                callaza_loc_sboCondition.Alias = callaza_a_alCondAliases[i].ToString();
                callaza_loc_sboCondition.Operation = (BoConditionOperation)callaza_a_alOperations[i];
                callaza_loc_sboCondition.CondVal = callaza_a_alCondVals[i].ToString();
                // The last condition never gets a relationship. Aliases A, B, C with relationships
                // AND, OR give A AND B OR C; with only AND supplied, B is left without one.
                if (i < callaza_a_alRelationships.Count && i < callaza_a_alCondAliases.Count - 1)
                    callaza_loc_sboCondition.Relationship = (BoConditionRelationship)callaza_a_alRelationships[i];
            }
            callaza_loc_sboCFL.SetConditions(callaza_loc_sboConditions);
            this.CALLAZA_m_BindCFLColumn(callaza_a_sboForm, callaza_a_sMatrixUID, callaza_a_sColumnUID, callaza_a_sCflUID, callaza_a_sAlias);
            return callaza_loc_sboCFL;
        }

        private ChooseFromList CALLAZA_m_GetCFL(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sCflUID, string callaza_a_sObjectType)
        {
            // Linear search by UniqueID, so repeated calls with the same ID reuse the form's list
            // instead of adding a second one.
            for (int i = 0; i < callaza_a_sboForm.ChooseFromLists.Count; i++)
                if (callaza_a_sboForm.ChooseFromLists.Item(i).UniqueID == callaza_a_sCflUID)
                    return callaza_a_sboForm.ChooseFromLists.Item(i);

            ChooseFromListCreationParams callaza_loc_sboParams = (ChooseFromListCreationParams)this.CALLAZA_p_SboApplication.CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams);
            callaza_loc_sboParams.UniqueID = callaza_a_sCflUID;
            callaza_loc_sboParams.ObjectType = callaza_a_sObjectType;
            // New lists always allow a single selection only.
            callaza_loc_sboParams.MultiSelection = false;
            // The new list is added to the form given as argument, which may differ from this
            // object's own SBO form.
            return callaza_a_sboForm.ChooseFromLists.Add(callaza_loc_sboParams);
        }

        private Conditions CALLAZA_m_Conditions(string callaza_a_sAlias, BoConditionOperation callaza_a_eOperation, string callaza_a_sCondAlias, string callaza_a_sCondVal)
        {
            Conditions callaza_loc_sboConditions = new Conditions();
            Condition callaza_loc_sboCondition = callaza_loc_sboConditions.Add();
            // An empty or null condition alias falls back to the returned alias, so alias Code
            // with no condition alias filters on Code.
            callaza_loc_sboCondition.Alias = string.IsNullOrEmpty(callaza_a_sCondAlias) ? callaza_a_sAlias : callaza_a_sCondAlias;
            callaza_loc_sboCondition.Operation = callaza_a_eOperation;
            // A null value becomes an empty string, the same as the optional parameter's default.
            callaza_loc_sboCondition.CondVal = callaza_a_sCondVal ?? "";
            return callaza_loc_sboConditions;
        }

        private void CALLAZA_m_BindCFLColumn(SAPbouiCOM.Form callaza_a_sboForm, string callaza_a_sMatrixUID, string callaza_a_sColumnUID, string callaza_a_sCflUID, string callaza_a_sAlias)
        {
            // The matrix item's Specific must be a matrix for this cast, and the column is found
            // by its UID.
            Column callaza_loc_sboColumn = ((Matrix)callaza_a_sboForm.Items.Item(callaza_a_sMatrixUID).Specific).Columns.Item(callaza_a_sColumnUID);
            callaza_loc_sboColumn.ChooseFromListUID = callaza_a_sCflUID;
            callaza_loc_sboColumn.ChooseFromListAlias = callaza_a_sAlias;
        }

        /// <summary>
        /// Naplni hodnoty comba z databazy (stlpec 0 = hodnota, stlpec 1 = popis); true = predtym vymaze stare hodnoty.
        /// </summary>
        public void CALLAZA_m_SetItemValidValuesDB(ComboBox callaza_a_sboComboBox, string callaza_a_sSelect, bool callaza_a_bClear)
        {
            // Shares CALLAZA_m_FillValidValues with the column versions, so combos and matrix
            // columns are filled the same way.
            this.CALLAZA_m_FillValidValues(callaza_a_sboComboBox.ValidValues, callaza_a_sSelect, callaza_a_bClear);
        }

        /// <summary>
        /// Naplni hodnoty stlpca matice z databazy (stlpec 0 = hodnota, stlpec 1 = popis); true = predtym vymaze stare hodnoty.
        /// </summary>
        public void CALLAZA_m_SetColumnValidValuesDB(Matrix callaza_a_sboMatrix, string callaza_a_sColumnUID, string callaza_a_sSelect, bool callaza_a_bClear)
        {
            // The column is found by UID on the given matrix, and its ValidValues object is filled
            // exactly like a combo's.
            this.CALLAZA_m_FillValidValues(callaza_a_sboMatrix.Columns.Item(callaza_a_sColumnUID).ValidValues, callaza_a_sSelect, callaza_a_bClear);
        }

        /// <summary>
        /// Ako predosla metoda; select sa vezme zo zdroja SQL &lt;nazov&gt; (AddOn/Sql), z elementu
        /// &lt;validvalues id="&lt;matica&gt;.&lt;stlpec&gt;"&gt;.
        /// </summary>
        public void CALLAZA_m_SetColumnValidValuesDB(Matrix callaza_a_sboMatrix, string callaza_a_sColumnUID, string callaza_a_sSqlSourceName, string callaza_a_sMatrixUID, bool callaza_a_bClear)
        {
            // The select is read from the SQL source named by the argument, not from
            // CALLAZA_p_SqlSourceFileName; matrix UID "mtx" with column "col" looks for id
            // "mtx.col".
            string callaza_loc_sPath = Path.Combine(this.callaza_i_clsAddOn.CALLAZA_p_SqlSourceDirectoryPath, callaza_a_sSqlSourceName + this.callaza_i_clsAddOn.CALLAZA_p_SqlSourceExtension);
            XmlDocument callaza_loc_xmlDoc = new XmlDocument();
            callaza_loc_xmlDoc.Load(callaza_loc_sPath);
            string callaza_loc_sId = callaza_a_sMatrixUID + "." + callaza_a_sColumnUID;
            foreach (XmlElement callaza_loc_xmlSelect in callaza_loc_xmlDoc.SelectNodes("//validvalues"))
            {
                // The first matching element wins; its inner text is the select, which is passed
                // to the select-based overload.
                if (callaza_loc_xmlSelect.GetAttribute("id") == callaza_loc_sId)
                {
                    this.CALLAZA_m_SetColumnValidValuesDB(callaza_a_sboMatrix, callaza_a_sColumnUID, callaza_loc_xmlSelect.InnerText, callaza_a_bClear);
                    return;
                }
            }
            // Reached only when no element matched; a missing file fails earlier, inside
            // XmlDocument.Load.
            throw new InvalidOperationException(callaza_loc_sPath + ": no validvalues with id '" + callaza_loc_sId + "'.");
        }

        /// <summary>
        /// Clearing happens before the query, and each row adds one entry in the select's row
        /// order.
        /// </summary>
        private void CALLAZA_m_FillValidValues(ValidValues callaza_a_sboValidValues, string callaza_a_sSelect, bool callaza_a_bClear)
        {
            if (callaza_a_bClear)
            {
                // Removing index 0 until the count reaches 0 empties the list whatever its size.
                while (callaza_a_sboValidValues.Count > 0)
                    callaza_a_sboValidValues.Remove(0, BoSearchKey.psk_Index);
            }
            // The query runs in this constructor, after any clearing and before the try, so a
            // failing select leaves an empty list when clearing was requested.
            CALLAZA_DataSupply callaza_loc_clsDS = new CALLAZA_DataSupply(this.CALLAZA_p_SboCompany, callaza_a_sSelect);
            try
            {
                foreach (CALLAZA_Row callaza_loc_Row in callaza_loc_clsDS.CALLAZA_p_Rows)
                {
                    // Values are the texts from CALLAZA_DataSupply, so dates arrive as yyyyMMdd
                    // and numbers with a dot.
                    string callaza_loc_sValue = callaza_loc_Row.CALLAZA_p_Columns[0].CALLAZA_p_Value;
                    // A one-column select uses the value as its own description.
                    string callaza_loc_sDescription = callaza_loc_Row.CALLAZA_p_Columns.Count > 1 ? callaza_loc_Row.CALLAZA_p_Columns[1].CALLAZA_p_Value : callaza_loc_sValue;
                    callaza_a_sboValidValues.Add(callaza_loc_sValue, callaza_loc_sDescription);
                }
            }
            finally
            {
                // Disposed even when adding a value throws.
                callaza_loc_clsDS.Dispose();
            }
        }

        #endregion

        #region | Context menu |

        /// <summary>
        /// Prida polozku do kontextoveho menu (pod menu SAP "1280"); polozku, ktora uz existuje (aj systemovu,
        /// napr. "1299"), len povoli/zakaze.
        /// </summary>
        public void CALLAZA_m_CreateContextMenu(string callaza_a_sMenuUID, string callaza_a_sCaption, bool callaza_a_bEnabled = true)
        {
            Menus callaza_loc_sboMenus = this.CALLAZA_p_SboApplication.Menus;
            // Existence is checked across the whole application's menus, so a UID that is already
            // there, from SAP or from another form, is neither added nor recorded.
            if (!callaza_loc_sboMenus.Exists(callaza_a_sMenuUID))
            {
                Menus callaza_loc_sboSubMenus = callaza_loc_sboMenus.Item("1280").SubMenus;
                // New items go under 1280 at position Count, that is, after the existing entries.
                callaza_loc_sboSubMenus.Add(callaza_a_sMenuUID, callaza_a_sCaption, BoMenuType.mt_STRING, callaza_loc_sboSubMenus.Count);
                // Recording the UID here is what lets RemoveContextMenu and form closing delete
                // the item later.
                this.callaza_i_lContextMenus.Add(callaza_a_sMenuUID);
            }
            // Runs for both new and existing menus, so calling again with false disables an item
            // without removing it.
            callaza_loc_sboMenus.Item(callaza_a_sMenuUID).Enabled = callaza_a_bEnabled;
        }

        /// <summary>
        /// Odstrani polozku kontextoveho menu, ktoru pridala tato forma (systemove menu SAP ostava).
        /// </summary>
        public void CALLAZA_m_RemoveContextMenu(string callaza_a_sMenuUID)
        {
            // List.Remove returns false for UIDs this form never added, so those menus are left
            // alone.
            if (!this.callaza_i_lContextMenus.Remove(callaza_a_sMenuUID))
                return;
            Menus callaza_loc_sboMenus = this.CALLAZA_p_SboApplication.Menus;
            // Checked again because the menu may no longer exist in the application.
            if (callaza_loc_sboMenus.Exists(callaza_a_sMenuUID))
                callaza_loc_sboMenus.RemoveEx(callaza_a_sMenuUID);
        }

        #endregion

        #region | Dispatch of SAP events (called by CALLAZA_AddOn) |

        internal void CALLAZA_m_OnFormLoad()
        {
            // Only forwards to the overridable load hook; the constructor has already built the
            // wrappers when this runs.
            this.CALLAZA_m_FormLoadEvent();
        }

        /// <summary>
        /// Rozdeli udalost polozky podla typu a BeforeAction na virtualne metody.
        /// </summary>
        internal void CALLAZA_m_OnItemEvent(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Defaults to true, so event types without a case pass on to SAP unchanged.
            BubbleEvent = true;
            bool callaza_loc_bBefore = pVal.BeforeAction;
            // Each case calls the BeforeActionTRUE handler in the before phase and the FALSE
            // handler in the after phase, and the handler decides BubbleEvent.
            switch (pVal.EventType)
            {
                case BoEventTypes.et_ITEM_PRESSED:
                    if (callaza_loc_bBefore) this.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case BoEventTypes.et_CLICK:
                    if (callaza_loc_bBefore) this.CALLAZA_m_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case BoEventTypes.et_DOUBLE_CLICK:
                    if (callaza_loc_bBefore) this.CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case BoEventTypes.et_COMBO_SELECT:
                    if (callaza_loc_bBefore) this.CALLAZA_m_COMBO_SELECT_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case BoEventTypes.et_VALIDATE:
                    if (callaza_loc_bBefore) this.CALLAZA_m_VALIDATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case BoEventTypes.et_GOT_FOCUS:
                    if (callaza_loc_bBefore) this.CALLAZA_m_GOT_FOCUS_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case BoEventTypes.et_KEY_DOWN:
                    if (callaza_loc_bBefore) this.CALLAZA_m_KEY_DOWN_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case BoEventTypes.et_MATRIX_LINK_PRESSED:
                    if (callaza_loc_bBefore) this.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case BoEventTypes.et_CHOOSE_FROM_LIST:
                    if (callaza_loc_bBefore) this.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case BoEventTypes.et_FORM_ACTIVATE:
                    if (callaza_loc_bBefore) this.CALLAZA_m_FORM_ACTIVATE_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                // Both close phases are dispatched; the after phase runs the base cleanup below
                // unless an override leaves out the base call.
                case BoEventTypes.et_FORM_CLOSE:
                    if (callaza_loc_bBefore) this.CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
            }
        }

        /// <summary>
        /// Rozdeli udalost menu (aj polozky kontextoveho menu "CALLAZA_12xx") na virtualne metody.
        /// </summary>
        internal void CALLAZA_m_OnMenuEvent(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            bool callaza_loc_bBefore = pVal.BeforeAction;
            // Handlers for the close, duplicate, row and sort menus get this local copy by ref, so
            // reassigning it in a handler does not replace the stored SBO form.
            SAPbouiCOM.Form callaza_loc_sboForm = this.callaza_i_sboForm;
            string callaza_loc_sMenuUID = pVal.MenuUID;
            // The prefix is stripped so that a context menu item created as "CALLAZA_1292" reaches
            // the same row-add handler as SAP's own 1292.
            if (callaza_loc_sMenuUID.StartsWith("CALLAZA_"))
                callaza_loc_sMenuUID = callaza_loc_sMenuUID.Substring("CALLAZA_".Length);

            // Menu IDs without a case, including other context menu items, are ignored, and
            // BubbleEvent stays true.
            switch (callaza_loc_sMenuUID)
            {
                case "1281":
                    if (callaza_loc_bBefore) this.CALLAZA_m_RecordFind_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_RecordFind_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case "1282":
                    if (callaza_loc_bBefore) this.CALLAZA_m_RecordAdd_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_RecordAdd_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case "1288":
                    if (callaza_loc_bBefore) this.CALLAZA_m_RecordNext_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_RecordNext_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case "1289":
                    if (callaza_loc_bBefore) this.CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_RecordPrevious_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case "1290":
                    if (callaza_loc_bBefore) this.CALLAZA_m_RecordFirst_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_RecordFirst_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case "1291":
                    if (callaza_loc_bBefore) this.CALLAZA_m_RecordLast_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_RecordLast_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                case "1304":
                    if (callaza_loc_bBefore) this.CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_RefreshRecord_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    break;
                // Close, duplicate, row and sort menus use handlers that also receive the form,
                // unlike the record navigation menus above.
                case "1286":
                    if (callaza_loc_bBefore) this.CALLAZA_m_Close_BeforeActionTRUE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_Close_BeforeActionFALSE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    break;
                case "1287":
                    if (callaza_loc_bBefore) this.CALLAZA_m_Duplicate_BeforeActionTRUE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_Duplicate_BeforeActionFALSE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    break;
                case "1292":
                    if (callaza_loc_bBefore) this.CALLAZA_m_RowAdd_BeforeActionTRUE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_RowAdd_BeforeActionFALSE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    break;
                case "1293":
                    if (callaza_loc_bBefore) this.CALLAZA_m_RowDelete_BeforeActionTRUE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_RowDelete_BeforeActionFALSE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    break;
                case "1294":
                    if (callaza_loc_bBefore) this.CALLAZA_m_RowDuplicate_BeforeActionTRUE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_RowDuplicate_BeforeActionFALSE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    break;
                case "1299":
                    if (callaza_loc_bBefore) this.CALLAZA_m_CloseRow_BeforeActionTRUE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_CloseRow_BeforeActionFALSE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    break;
                case "4869":
                    if (callaza_loc_bBefore) this.CALLAZA_m_SortTable_BeforeActionTRUE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    else this.CALLAZA_m_SortTable_BeforeActionFALSE(ref callaza_loc_sboForm, ref pVal, out BubbleEvent);
                    break;
            }
        }

        internal void CALLAZA_m_OnRightClickEvent(ref ContextMenuInfo eventInfo, out bool BubbleEvent)
        {
            // The before phase goes to the TRUE handler and the after phase to the FALSE handler;
            // each must assign BubbleEvent because it is an out parameter.
            if (eventInfo.BeforeAction)
                this.CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref eventInfo, out BubbleEvent);
            else
                this.CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref eventInfo, out BubbleEvent);
        }

        #endregion

        #region | Form load |

        /// <summary>
        /// Volane po vytvoreni formy (CALLAZA_AddOn.CALLAZA_m_CreateForm).
        /// </summary>
        protected virtual void CALLAZA_m_FormLoadEvent()
        {
        }

        #endregion

        #region | Item events |

        /// <summary>
        /// Every default handler only lets the event continue. An override can set BubbleEvent to
        /// false in a BeforeActionTRUE handler to stop SAP from carrying out the action.
        /// </summary>
        protected virtual void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_DOUBLE_CLICK_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_DOUBLE_CLICK_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_COMBO_SELECT_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_VALIDATE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_GOT_FOCUS_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_GOT_FOCUS_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_KEY_DOWN_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_KEY_DOWN_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_CHOOSE_FROM_LIST_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_FORM_ACTIVATE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        /// <summary>
        /// The before phase of closing does nothing by default; an override can call
        /// CALLAZA_m_TestDataBeforeClose here and set BubbleEvent to false on result 3 to keep the
        /// form open.
        /// </summary>
        protected virtual void CALLAZA_m_FORM_CLOSE_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }

        /// <summary>
        /// Po zatvoreni formy: odstrani polozky kontextoveho menu, ktore forma pridala, a uvolni data supply.
        /// </summary>
        protected virtual void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            // Iterates over a copy because RemoveContextMenu removes from the list, and changing a
            // List during foreach throws InvalidOperationException.
            foreach (string callaza_loc_sMenuUID in this.callaza_i_lContextMenus.ToArray())
                this.CALLAZA_m_RemoveContextMenu(callaza_loc_sMenuUID);
            // The null check covers a form whose data supply property is still null; an override
            // that leaves out the base call also leaves out this cleanup.
            if (this.callaza_i_clsFormDataSupply.CALLAZA_p_DataSupply != null)
                this.callaza_i_clsFormDataSupply.CALLAZA_p_DataSupply.Dispose();
        }

        #endregion

        #region | Menu events |

        protected virtual void CALLAZA_m_RecordFind_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordFind_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordAdd_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }

        /// <summary>
        /// Po prikaze Pridat: forma prejde do rezimu pridavania.
        /// </summary>
        protected virtual void CALLAZA_m_RecordAdd_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            // A form without a definition file has no SBO form, so the mode is only set when one
            // exists.
            if (this.callaza_i_sboForm != null)
                this.CALLAZA_m_ModeAdd();
        }

        /// <summary>
        /// Record navigation overrides can call CALLAZA_m_TestDataBeforeMoveRecord in the before
        /// phase and stop the move when it returns false.
        /// </summary>
        protected virtual void CALLAZA_m_RecordNext_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordNext_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordPrevious_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordPrevious_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordFirst_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordFirst_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordLast_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RecordLast_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RefreshRecord_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RefreshRecord_BeforeActionFALSE(ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }

        /// <summary>
        /// These handlers receive the dispatcher's local copy of the SBO form, which is null for a
        /// form without a definition file.
        /// </summary>
        protected virtual void CALLAZA_m_Close_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_Close_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_Duplicate_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_Duplicate_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RowAdd_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RowAdd_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RowDelete_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RowDelete_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RowDuplicate_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RowDuplicate_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_CloseRow_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_CloseRow_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_SortTable_BeforeActionTRUE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_SortTable_BeforeActionFALSE(ref SAPbouiCOM.Form callaza_a_sboForm, ref MenuEvent pVal, out bool BubbleEvent) { BubbleEvent = true; }

        #endregion

        #region | Right click |

        /// <summary>
        /// Overrides can add or enable items with CALLAZA_m_CreateContextMenu; the defaults only
        /// let the event continue.
        /// </summary>
        protected virtual void CALLAZA_m_RIGHT_CLICK_BeforeActionTRUE(ref ContextMenuInfo eventInfo, out bool BubbleEvent) { BubbleEvent = true; }
        protected virtual void CALLAZA_m_RIGHT_CLICK_BeforeActionFALSE(ref ContextMenuInfo eventInfo, out bool BubbleEvent) { BubbleEvent = true; }

        #endregion
    }
}
