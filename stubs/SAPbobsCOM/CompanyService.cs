// Stand-in for the SAP Business One DI API (SAPbobsCOM): CompanyService with AdminInfo (company details,
// table OADM) and PathAdmin (the company's folders, table OADP).
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public interface ICompanyService
    {
        AdminInfo GetAdminInfo();
        PathAdmin GetPathAdmin();
    }

    public class CompanyService : ICompanyService
    {
        private readonly Company callaza_i_oCompany;

        internal CompanyService(Company callaza_a_oCompany) { callaza_i_oCompany = callaza_a_oCompany; }

        public AdminInfo GetAdminInfo()
        {
            using (SqliteCommand callaza_loc_oCommand = callaza_i_oCompany.CALLAZA_m_Command(
                "SELECT CompnyName, CompnyAddr, MainCurncy, SysCurrncy, QtyDec, MeasureDec, PercentDec, PriceDec, RateDec, SumDec, TaxIdNum, Phone1, Fax, Manager, " +
                "TaxIdNum2, AddIdNum, TaxOffice, DfltVatItm, GLMethod, SegSep, BlkSysCur, CurOnRight FROM OADM"))
            using (SqliteDataReader r = callaza_loc_oCommand.ExecuteReader())
            {
                r.Read();
                object[] v = new object[r.FieldCount];
                for (int i = 0; i < v.Length; i++) v[i] = Recordset.CALLAZA_m_Value(r, i);
                return new AdminInfo
                {
                    CompanyName = (string)v[0], Address = (string)v[1], LocalCurrency = (string)v[2], SystemCurrency = (string)v[3],
                    AccuracyofQuantities = (int)v[4], MeasuringAccuracy = (int)v[5], PercentageAccuracy = (int)v[6], PriceAccuracy = (int)v[7],
                    RateAccuracy = (int)v[8], TotalsAccuracy = (int)v[9], FederalTaxID = (string)v[10], PhoneNumber1 = (string)v[11], FaxNumber = (string)v[12],
                    ManagingDirector = (string)v[13], FederalTaxID2 = (string)v[14], AdditionalIdNumber = (string)v[15], TaxOffice = (string)v[16],
                    TaxDefinitionforVatitem = (string)v[17], GLMethod = (string)v[18] == "C" ? BoGLMethods.glm_ItemClassLevel : (string)v[18] == "L" ? BoGLMethods.glm_ItemLevel : BoGLMethods.glm_WarehouseLevel,
                    AccountSegmentsSeparator = (string)v[19], BlockSystemCurrencyEditing = (string)v[20] == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO,
                    DisplayCurrencyontheRight = (string)v[21] == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO
                };
            }
        }

        public PathAdmin GetPathAdmin()
        {
            // Only the attachments folder is filled in here; the DI API's PathAdmin also carries
            // other company folder paths.
            return new PathAdmin { AttachmentsFolderPath = (callaza_i_oCompany.CALLAZA_m_Scalar("SELECT AttachPath FROM OADP") ?? "").ToString() };
        }
    }

    public class AdminInfo
    {
        public string CompanyName { get; set; }
        public string Address { get; set; }
        public string LocalCurrency { get; set; }
        public string SystemCurrency { get; set; }
        public int AccuracyofQuantities { get; set; }
        public int MeasuringAccuracy { get; set; }
        public int PercentageAccuracy { get; set; }
        public int PriceAccuracy { get; set; }
        public int RateAccuracy { get; set; }
        public int TotalsAccuracy { get; set; }
        public string FederalTaxID { get; set; }
        public string PhoneNumber1 { get; set; }
        public string FaxNumber { get; set; }
        public string ManagingDirector { get; set; }
        public string FederalTaxID2 { get; set; }
        public string AdditionalIdNumber { get; set; }
        public string TaxOffice { get; set; }
        public string TaxDefinitionforVatitem { get; set; }
        public BoGLMethods GLMethod { get; set; }
        public string AccountSegmentsSeparator { get; set; }
        public BoYesNoEnum BlockSystemCurrencyEditing { get; set; }
        public BoYesNoEnum DisplayCurrencyontheRight { get; set; }
    }

    public class PathAdmin
    {
        public string AttachmentsFolderPath { get; set; }
    }
}
