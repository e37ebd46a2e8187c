using System.IO;
using System.Linq;
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>Issue 13 (prints and reports) and issue 5 (Crystal stand-in): print jobs started from their forms.</summary>
    [Collection("AddOn")]
    public class CALLAZA_Issue13Tests
    {
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        public CALLAZA_Issue13Tests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        /// <summary>The newest report file of that name in the add-on's reports folder (text of the Crystal stand-in).</summary>
        private string CALLAZA_m_NewestReport(string callaza_a_sPattern)
        {
            FileInfo callaza_loc_fi = new DirectoryInfo(callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath)
                .GetFiles(callaza_a_sPattern).OrderByDescending(callaza_loc_f => callaza_loc_f.LastWriteTimeUtc).FirstOrDefault();
            return callaza_loc_fi == null ? "" : File.ReadAllText(callaza_loc_fi.FullName);
        }

        [Fact]
        public void CALLAZA_m_FDTC_ValuablesRegisterWritesReport()
        {
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_TlacEvidencieCenin"
                , "set CALLAZA_FDTC CALLAZA_EOD 17000101"
                , "set CALLAZA_FDTC CALLAZA_EOD 20250301"
                , "set CALLAZA_FDTC CALLAZA_EDO 20250331"
                , "click CALLAZA_FDTC 5"
                , "close CALLAZA_FDTC");
            // a date before 1753 is refused and the field goes back
            Assert.Contains("msgbox: Invalid date.", callaza_loc_sOut);
            // the summary procedure does not exist on the stand-in: its DI error, then the report is still written
            Assert.Contains("EXEC", callaza_loc_sOut);
            string callaza_loc_sReport = CALLAZA_m_NewestReport("TlacEvidenciaCenin*.pdf");
            Assert.Contains("TlacEvidenciaCenin.rpt", callaza_loc_sReport);
            Assert.Contains("2025/03/01\t2025/03/31", callaza_loc_sReport);
        }
    }
}
