// Stand-in for the SAP Business One DI API (SAPbobsCOM): the public enums the add-on and its framework use.
namespace SAPbobsCOM
{
    /// <summary>
    /// Only the members this program uses are declared; the DI API's BoObjectTypes and BoSuppLangs
    /// have many more.
    /// </summary>
    public enum BoObjectTypes
    {
        oJournalEntries = 30,
        oInventoryGenExit = 60,
        oUserFields = 152,
        oUserTables = 153,
        oItemProperties = 188,
        oUserObjectsMD = 206,
        BoRecordset = 300,
        BoBridge = 305
    }

    public enum BoFieldTypes { db_Alpha = 0, db_Memo = 1, db_Numeric = 2, db_Date = 3, db_Float = 4 }

    public enum BoFldSubTypes
    {
        st_None = 0, st_Phone = 35, st_Percentage = 37, st_Address = 63, st_Link = 66, st_Image = 73,
        st_Measurement = 77, st_Price = 80, st_Quantity = 81, st_Rate = 82, st_Sum = 83, st_Time = 84
    }

    public enum BoUTBTableType
    {
        bott_NoObject = 0, bott_MasterData = 1, bott_MasterDataLines = 2, bott_Document = 3,
        bott_DocumentLines = 4, bott_NoObjectAutoIncrement = 5
    }

    public enum BoUDOObjType { boud_MasterData = 1, boud_Document = 3 }

    public enum BoYesNoEnum { tNO = 0, tYES = 1 }

    public enum BoWfTransOpt { wf_RollBack = 0, wf_Commit = 1 }

    public enum BoDataServerTypes
    {
        dst_MSSQL = 1, dst_DB_2 = 2, dst_SYBASE = 3, dst_MSSQL2005 = 4, dst_MAXDB = 5, dst_MSSQL2008 = 6,
        dst_MSSQL2012 = 7, dst_MSSQL2014 = 8, dst_HANADB = 9, dst_MSSQL2016 = 10, dst_MSSQL2017 = 11, dst_MSSQL2019 = 15
    }

    public enum BoSuppLangs { ln_English = 3, ln_German = 9, ln_Czech_Cz = 26, ln_Slovak_Sk = 27 }

    public enum BoGLMethods { glm_WarehouseLevel = 0, glm_ItemClassLevel = 1, glm_ItemLevel = 2 }
}
