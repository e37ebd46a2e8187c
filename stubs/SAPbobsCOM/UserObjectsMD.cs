// Stand-in for the SAP Business One DI API (SAPbobsCOM): UserObjectsMD, the registration of a user-defined
// object over a user table; Add records it in OUDO.
namespace SAPbobsCOM
{
    public class UserObjectsMD
    {
        private readonly Company callaza_i_oCompany;

        internal UserObjectsMD(Company callaza_a_oCompany) { callaza_i_oCompany = callaza_a_oCompany; }

        #region | Properties |

        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public string TableName { get; set; } = "";
        public BoUDOObjType ObjectType { get; set; } = BoUDOObjType.boud_MasterData;
        public BoYesNoEnum CanDelete { get; set; } = BoYesNoEnum.tYES;
        public BoYesNoEnum CanCancel { get; set; } = BoYesNoEnum.tNO;
        public BoYesNoEnum CanClose { get; set; } = BoYesNoEnum.tNO;
        public BoYesNoEnum CanFind { get; set; } = BoYesNoEnum.tNO;
        public BoYesNoEnum CanLog { get; set; } = BoYesNoEnum.tNO;
        public BoYesNoEnum CanYearTransfer { get; set; } = BoYesNoEnum.tNO;
        public BoYesNoEnum ManageSeries { get; set; } = BoYesNoEnum.tNO;

        #endregion

        public bool GetByKey(string Code)
        {
            object callaza_loc_oName = callaza_i_oCompany.CALLAZA_m_Scalar("SELECT Name FROM OUDO WHERE Code = @p0", Code);
            if (callaza_loc_oName == null)
            {
                callaza_i_oCompany.CALLAZA_m_SetError(-2028, "No matching records found");
                return false;
            }
            this.Code = Code;
            // Only Code, Name and TableName are read back; ObjectType and the Can… and
            // ManageSeries flags keep whatever values this object held before. SAP loads them with
            // the rest of the definition.
            Name = callaza_loc_oName.ToString();
            TableName = callaza_i_oCompany.CALLAZA_m_Scalar("SELECT TableName FROM OUDO WHERE Code = @p0", Code).ToString();
            return true;
        }

        public int Add()
        {
            return callaza_i_oCompany.CALLAZA_m_Run(() =>
            {
                if (callaza_i_oCompany.CALLAZA_m_Scalar("SELECT 1 FROM OUTB WHERE TableName = @p0", TableName) == null)
                    return callaza_i_oCompany.CALLAZA_m_SetError(-5002, "Table '@" + TableName + "' is not a user table");
                if (callaza_i_oCompany.CALLAZA_m_Scalar("SELECT 1 FROM OUDO WHERE Code = @p0", Code) != null)
                    return callaza_i_oCompany.CALLAZA_m_SetError(-2035, "This entry already exists in the following tables: '" + Code + "' (OUDO)");
                callaza_i_oCompany.CALLAZA_m_Execute("INSERT INTO OUDO (Code, Name, TableName, TYPE, CanDelete, CanCancel, CanClose, CanFind, CanLog, CanYrTrnsf, MngSeries) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                    Code, Name, TableName, (int)ObjectType, CALLAZA_m_YN(CanDelete), CALLAZA_m_YN(CanCancel), CALLAZA_m_YN(CanClose), CALLAZA_m_YN(CanFind), CALLAZA_m_YN(CanLog), CALLAZA_m_YN(CanYearTransfer), CALLAZA_m_YN(ManageSeries));
                return 0;
            });
        }

        public int Remove()
        {
            return callaza_i_oCompany.CALLAZA_m_Run(() =>
                callaza_i_oCompany.CALLAZA_m_Execute("DELETE FROM OUDO WHERE Code = @p0", Code) == 0 ? callaza_i_oCompany.CALLAZA_m_SetError(-2028, "No matching records found") : 0);
        }

        private static string CALLAZA_m_YN(BoYesNoEnum callaza_a_eValue) { return callaza_a_eValue == BoYesNoEnum.tYES ? "Y" : "N"; }
    }
}
