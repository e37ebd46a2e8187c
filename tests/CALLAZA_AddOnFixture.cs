using System;
using System.IO;
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>
    /// Starts the add-on, as Program does, on the stand-in client and a fresh stand-in company database;
    /// the tests then drive it with typed lines.
    /// </summary>
    public class CALLAZA_AddOnFixture : IDisposable
    {
        private readonly StringWriter callaza_i_swOutput = new StringWriter();
        private readonly TextWriter callaza_i_twConsole = Console.Out;

        public CALLAZA_AddOnFixture()
        {
            string callaza_loc_sDb = Path.Combine(Path.GetTempPath(), "majetok-test-" + Guid.NewGuid().ToString("N") + ".db");
            Environment.SetEnvironmentVariable("MAJETOK_COMPANY_DB", callaza_loc_sDb);
            SAPbouiCOM.SboGuiApi.ReadConsole = false;
            Console.SetOut(callaza_i_swOutput);
            // the first start creates the add-on's tables in the new company and asks for a restart
            CALLAZA_p_FirstStartActive = Program.CALLAZA_m_Start(new[] { "0030002C0030002C00530041005000420044" }).CALLAZA_p_AddOnActive;
            CALLAZA_p_AddOn = Program.CALLAZA_m_Start(new[] { "0030002C0030002C00530041005000420044" });
        }

        public CALLAZA_AddOn CALLAZA_p_AddOn { get; private set; }

        /// <summary>Runs typed lines on the stand-in client and returns what the client printed meanwhile.</summary>
        public string CALLAZA_m_Run(params string[] callaza_a_asLines)
        {
            lock (this)
            {
                callaza_i_swOutput.GetStringBuilder().Clear();
                foreach (string callaza_loc_sLine in callaza_a_asLines)
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.RunLine(callaza_loc_sLine);
                return callaza_i_swOutput.ToString();
            }
        }

        public bool CALLAZA_p_FirstStartActive { get; private set; }

        /// <summary>The first column of the first row a query gives on the company database ("" when it gives no row).</summary>
        public string CALLAZA_m_Value(string callaza_a_sSql)
        {
            SAPbobsCOM.Recordset callaza_loc_rs = (SAPbobsCOM.Recordset)CALLAZA_p_AddOn.CALLAZA_p_SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
            callaza_loc_rs.DoQuery(callaza_a_sSql);
            return callaza_loc_rs.EoF ? "" : Convert.ToString(callaza_loc_rs.Fields.Item(0).Value);
        }

        /// <summary>The client's menu entry (under 51200) that opens the user-defined table window of the table.</summary>
        public string CALLAZA_m_UserTableMenu(string callaza_a_sTable)
        {
            foreach (SAPbouiCOM.MenuItem callaza_loc_Menu in CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Menus.Item("51200").SubMenus)
            {
                if (callaza_loc_Menu.String.StartsWith(callaza_a_sTable + " ")) { return callaza_loc_Menu.UID; }
            }
            return null;
        }

        public void Dispose()
        {
            Console.SetOut(callaza_i_twConsole);
        }
    }

    /// <summary>The test classes run one after another (the client's output is the process' console); each class
    /// gets its own add-on on its own new company (IClassFixture).</summary>
    [CollectionDefinition("AddOn")]
    public class CALLAZA_AddOnCollection { }
}
