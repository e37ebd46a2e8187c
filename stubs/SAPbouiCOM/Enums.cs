// Stand-in for the SAP Business One client UI API (SAPbouiCOM): the enumerations the add-on uses,
// with the public names and numbers of the real UI API.
namespace SAPbouiCOM
{
    /// <summary>
    /// Only some of the UI API's event types are defined here. The real BoEventTypes has further
    /// members, such as et_GRID_SORT, and a number cast from one of those comes out here as a value
    /// with no name.
    /// </summary>
    public enum BoEventTypes
    {
        et_ALL_EVENTS = 0, et_ITEM_PRESSED = 1, et_KEY_DOWN = 2, et_GOT_FOCUS = 3, et_LOST_FOCUS = 4,
        et_COMBO_SELECT = 5, et_CLICK = 6, et_DOUBLE_CLICK = 7, et_MATRIX_LINK_PRESSED = 8,
        et_MATRIX_COLLAPSE_PRESSED = 9, et_VALIDATE = 10, et_MATRIX_LOAD = 11, et_DATASOURCE_LOAD = 12,
        et_FORM_LOAD = 16, et_FORM_UNLOAD = 17, et_FORM_ACTIVATE = 18, et_FORM_DEACTIVATE = 19,
        et_FORM_CLOSE = 20, et_FORM_RESIZE = 21, et_FORM_KEY_DOWN = 22, et_FORM_MENU_HILIGHT = 23,
        et_PRINT = 24, et_PRINT_DATA = 25, et_CHOOSE_FROM_LIST = 27, et_RIGHT_CLICK = 28,
        et_MENU_CLICK = 32, et_FORM_DATA_ADD = 33, et_FORM_DATA_UPDATE = 34, et_FORM_DATA_DELETE = 35,
        et_FORM_DATA_LOAD = 36
    }

    public enum BoAppEventTypes { aet_ShutDown = 64, aet_CompanyChanged = 65, aet_LanguageChanged = 66, aet_ServerTerminition = 67, aet_FontChanged = 129 }

    public enum BoFormMode { fm_FIND_MODE = 0, fm_OK_MODE = 1, fm_UPDATE_MODE = 2, fm_ADD_MODE = 3, fm_VIEW_MODE = 4, fm_PRINT_MODE = 5 }

    public enum BoFormItemTypes
    {
        it_BUTTON = 4, it_STATIC = 8, it_EDIT = 16, it_FOLDER = 99, it_RECTANGLE = 100, it_COMBO_BOX = 113,
        it_LINKED_BUTTON = 116, it_PICTURE = 117, it_EXTEDIT = 118, it_CHECK_BOX = 121, it_OPTION_BUTTON = 122,
        it_MATRIX = 127, it_GRID = 128
    }

    public enum BoMenuType { mt_STRING = 1, mt_POPUP = 2, mt_SEPERATOR = 3 }

    public enum BoDataType
    {
        dt_LONG_NUMBER = 0, dt_SHORT_NUMBER = 1, dt_QUANTITY = 2, dt_PRICE = 3, dt_RATE = 4, dt_MEASURE = 5,
        dt_SUM = 6, dt_PERCENT = 7, dt_LONG_TEXT = 8, dt_SHORT_TEXT = 9, dt_DATE = 10
    }

    public enum BoFieldsType
    {
        ft_NotDefined = 0, ft_AlphaNumeric = 1, ft_Integer = 2, ft_Text = 3, ft_Date = 4, ft_Float = 5,
        ft_ShortNumber = 6, ft_Quantity = 7, ft_Price = 8, ft_Rate = 9, ft_Measure = 10, ft_Sum = 11, ft_Percent = 12
    }

    public enum BoModifiersEnum { mt_None = 0, mt_SHIFT = 1, mt_CTRL = 2, mt_ALT = 4 }

    public enum BoLanguages
    {
        ln_Hebrew = 1, ln_English = 3, ln_Polish = 5, ln_English_Gb = 8, ln_German = 9, ln_Hungarian = 14,
        ln_French = 22, ln_Spanish = 23, ln_Russian = 24, ln_Czech_Cz = 26, ln_Slovak_Sk = 27
    }

    public enum BoCellClickType { ct_Regular = 1, ct_Double = 2, ct_Linked = 3 }

    public enum BoConditionOperation
    {
        co_NONE = 0, co_EQUAL = 1, co_GRATER_THAN = 2, co_LESS_THAN = 3, co_GRATER_EQUAL = 4, co_LESS_EQUAL = 5,
        co_NOT_EQUAL = 6, co_CONTAIN = 7, co_NOT_CONTAIN = 8, co_START = 9, co_END = 10, co_BETWEEN = 11,
        co_NOT_BETWEEN = 12, co_IS_NULL = 13, co_NOT_NULL = 14
    }

    public enum BoConditionRelationship { cr_NONE = 0, cr_AND = 1, cr_OR = 2 }

    public enum BoExpandType { et_ValueOnly = 0, et_DescriptionOnly = 1, et_ValueDescription = 2 }

    public enum BoFontStyle { fs_Plain = 0, fs_Bold = 1, fs_Italic = 2, fs_Underline = 4, fs_Strikeout = 8 }

    public enum BoGridSortType { gst_None = 0, gst_Ascending = 1, gst_Descending = 2 }

    public enum BoMatrixSelect { ms_None = 0, ms_Single = 1, ms_Auto = 2 }

    public enum BoMessageTime { bmt_Short = 0, bmt_Medium = 1, bmt_Long = 2 }

    public enum BoOrderType { ot_SelectionOrder = 0, ot_RowOrder = 1 }

    public enum BoSearchKey { psk_Index = 0, psk_ByValue = 1, psk_ByDescription = 2 }

    public enum BoStatusBarMessageType { smt_None = 0, smt_Warning = 1, smt_Error = 2, smt_Success = 3 }

    public enum BoCreatableObjectType { cot_MenuCreationParams = 1, cot_ChooseFromListCreationParams = 3, cot_Conditions = 4 }
}
