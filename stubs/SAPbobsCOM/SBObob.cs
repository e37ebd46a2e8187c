// Stand-in for the SAP Business One DI API (SAPbobsCOM): SBObob (the "bridge" object with helper queries).
namespace SAPbobsCOM
{
    public class SBObob
    {
        private readonly Company callaza_i_oCompany;

        internal SBObob(Company callaza_a_oCompany) { callaza_i_oCompany = callaza_a_oCompany; }

        /// <summary>
        /// The current user's permission for the object as a one-row recordset: 'Y' when the user is a superuser
        /// or has full authorization (USR3.Permission 'F') for the object type, otherwise 'N'.
        /// </summary>
        public Recordset GetObjectPermission(BoObjectTypes Object)
        {
            Recordset callaza_loc_oRecordset = new Recordset(callaza_i_oCompany);
            callaza_loc_oRecordset.CALLAZA_m_DoQuery("SELECT CASE WHEN u.SUPERUSER = 'Y' OR EXISTS (SELECT 1 FROM USR3 p WHERE p.UserLink = u.USERID AND p.PermId = @p0 AND p.Permission = 'F') THEN 'Y' ELSE 'N' END FROM OUSR u WHERE u.USERID = @p1",
                ((int)Object).ToString(), callaza_i_oCompany.UserSignature);
            return callaza_loc_oRecordset;
        }
    }
}
