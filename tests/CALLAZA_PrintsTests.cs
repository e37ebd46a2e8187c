using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>Prints and reports (through the Crystal stand-in): print jobs started from their forms.</summary>
    [Collection("AddOn")]
    public class CALLAZA_PrintsTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        public CALLAZA_PrintsTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        /// <summary>The newest report file of that name in the add-on's reports folder (text of the Crystal stand-in).</summary>
        private string CALLAZA_m_NewestReport(string callaza_a_sPattern)
        {
            FileInfo callaza_loc_fi = new DirectoryInfo(callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath)
                .GetFiles(callaza_a_sPattern).OrderByDescending(callaza_loc_f => callaza_loc_f.LastWriteTimeUtc).ThenByDescending(callaza_loc_f => callaza_loc_f.Name).FirstOrDefault();
            return callaza_loc_fi == null ? "" : File.ReadAllText(callaza_loc_fi.FullName);
        }

        /// <summary>
        /// Runs the lines and waits (up to 20 s) until the client printed the text: the prints that go through
        /// CALLAZA_ReportView run on their own thread, which prints after the lines are done.
        /// </summary>
        private string CALLAZA_m_RunAndWait(string callaza_a_sWaitFor, params string[] callaza_a_asLines)
        {
            StringBuilder callaza_loc_sb = new StringBuilder();
            TextWriter callaza_loc_twOld = Console.Out;
            Console.SetOut(new CALLAZA_Tee(callaza_loc_twOld, callaza_loc_sb));
            try
            {
                callaza_i_clsFixture.CALLAZA_m_Run(callaza_a_asLines);
                for (int callaza_loc_i = 0; callaza_loc_i < 200 && !CALLAZA_m_Text(callaza_loc_sb).Contains(callaza_a_sWaitFor); callaza_loc_i++)
                    Thread.Sleep(100);
                return CALLAZA_m_Text(callaza_loc_sb);
            }
            finally
            {
                Console.SetOut(callaza_loc_twOld);
            }
        }

        private static string CALLAZA_m_Text(StringBuilder callaza_a_sb)
        {
            lock (callaza_a_sb) return callaza_a_sb.ToString();
        }

        /// <summary>Writes to the fixture's writer and to a buffer of the test.</summary>
        private class CALLAZA_Tee : TextWriter
        {
            private readonly TextWriter callaza_i_tw;
            private readonly StringBuilder callaza_i_sb;
            public CALLAZA_Tee(TextWriter callaza_a_tw, StringBuilder callaza_a_sb) { callaza_i_tw = callaza_a_tw; callaza_i_sb = callaza_a_sb; }
            public override Encoding Encoding { get { return Encoding.UTF8; } }
            public override void Write(char callaza_a_c) { callaza_i_tw.Write(callaza_a_c); lock (callaza_i_sb) callaza_i_sb.Append(callaza_a_c); }
            public override void Write(string callaza_a_s) { callaza_i_tw.Write(callaza_a_s); lock (callaza_i_sb) callaza_i_sb.Append(callaza_a_s); }
            public override void WriteLine(string callaza_a_s) { Write(callaza_a_s + "\n"); }
        }

        /// <summary>The settings row the print forms read, entered through the settings form.</summary>
        private void CALLAZA_m_Settings()
        {
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS"
                , "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "click CALLAZA_FDMJNAS 1"
                , "close CALLAZA_FDMJNAS");
        }

        /// <summary>The settings row and its integrated security for reports (U_CALLAZA_RPTIS), typed into the client's
        /// user-defined table window of CALLAZA_MNAS (no form of the add-on holds it); no report user is set.</summary>
        private void CALLAZA_m_ReportLogon(string callaza_a_sIntegratedSecurity)
        {
            CALLAZA_m_Settings();
            string callaza_loc_sMenu = callaza_i_clsFixture.CALLAZA_m_UserTableMenu("CALLAZA_MNAS");
            callaza_i_clsFixture.CALLAZA_m_Run("menu " + callaza_loc_sMenu, "cell UDT_CALLAZA_MNAS 0_U_G U_CALLAZA_RPTIS 1 " + callaza_a_sIntegratedSecurity
                , "click UDT_CALLAZA_MNAS 1", "close UDT_CALLAZA_MNAS");
        }

        /// <summary>Posting rules (the card menu asks for them) and two long-term cards, entered through their forms.</summary>
        private void CALLAZA_m_Cards(string callaza_a_sIC1, string callaza_a_sName1, string callaza_a_sIC2, string callaza_a_sName2)
        {
            CALLAZA_m_Settings();
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastavenieUctovania", "click CALLAZA_FDMNUC CALLAZA_H1SM", "click CALLAZA_FDMNUC 1", "close CALLAZA_FDMNUC"
                , "menu CALLAZA_MJ_KartaDM", "menu 1282", "set CALLAZA_FDPDM CALLAZA_EIC " + callaza_a_sIC1, "set CALLAZA_FDPDM CALLAZA_ENM " + callaza_a_sName1, "click CALLAZA_FDPDM 1"
                , "menu 1282", "set CALLAZA_FDPDM CALLAZA_EIC " + callaza_a_sIC2, "set CALLAZA_FDPDM CALLAZA_ENM " + callaza_a_sName2, "click CALLAZA_FDPDM 1", "close CALLAZA_FDPDM");
        }

        [Fact]
        public void CALLAZA_m_FDVKM_ShortTermRegisterEndsInProcedureError()
        {
            CALLAZA_m_Settings();
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_TlacEvidencieKM"
                , "set CALLAZA_FDVKM CALLAZA_EDOD "
                , "click CALLAZA_FDVKM 5"
                , "set CALLAZA_FDVKM CALLAZA_EDOD 20260101"
                , "select CALLAZA_FDVKM CALLAZA_CORD 2"
                , "click CALLAZA_FDVKM 5"
                , "close CALLAZA_FDVKM");
            Assert.Contains("msgbox: Fill in the mandatory fields: Dátum od", callaza_loc_sOut);
            // the register's rows come from a stored procedure, which the stand-in database has not
            Assert.Contains("msgbox: sp_CALLAZA_MJ_EvidenciaKM: ", callaza_loc_sOut);
        }
    
        [Fact]
        public void CALLAZA_m_FVTE_LabelsGoToReportsFolderAndSpooler()
        {
            string callaza_loc_sSpool = Path.Combine(Path.GetTempPath(), "majetok-spool-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(callaza_loc_sSpool);
            // the stand-ins' printer: the label printer's name and the spooler's folder
            Environment.SetEnvironmentVariable("MAJETOK_PRINTER", "Etikety");
            Environment.SetEnvironmentVariable("MAJETOK_SPOOL_DIR", callaza_loc_sSpool);
            // label template type 1 (print file .prn) in the settings, two long-term cards
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231", "select CALLAZA_FDMJNAS CALLAZA_CTSCK 1", "click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS");
            CALLAZA_m_Cards("LBL-001", "Stôl pracovný", "LBL-002", "Skriňa");
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_TlacEtikiet"
                , "click CALLAZA_FVTE CALLAZA_BT"
                , "click CALLAZA_FVTE CALLAZA_BNK"
                , "click CALLAZA_FVTE CALLAZA_MKM 0 Col1"
                , "click CALLAZA_FVTE CALLAZA_BT"
                , "close CALLAZA_FVTE");
            Assert.Contains("msgbox: No card is marked.", callaza_loc_sOut);
            // after a fill the first header click marks every row
            Assert.Contains("msgbox: Print labels for the marked cards (", callaza_loc_sOut);
            // one label file a card from template INVCSV_S001.prn (diacritics removed), each sent to the printer
            Assert.Contains("LBL-002;Skrina;", string.Concat(Directory.GetFiles(callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath, "INVCSV_S001_*.prn").Select(File.ReadAllText)));
            string callaza_loc_sPrinted = File.ReadAllText(Path.Combine(callaza_loc_sSpool, "Etikety.prn"));
            Assert.Contains("LBL-001;Stol pracovny;", callaza_loc_sPrinted);
            Assert.Contains("LBL-002;Skrina;", callaza_loc_sPrinted);
        }
    
        [Fact]
        public void CALLAZA_m_FDSZPU_SummaryWithoutReportLogonStops()
        {
            CALLAZA_m_ReportLogon("");
            string callaza_loc_sOut = CALLAZA_m_RunAndWait("The report cannot be opened", "menu CALLAZA_MJ_TlacSZDMPrirastkyUbytky"
                , "set CALLAZA_FDSZPU CALLAZA_EOD 20260101"
                , "set CALLAZA_FDSZPU CALLAZA_EDO 10000101"
                , "click CALLAZA_FDSZPU CALLAZA_OTVE"
                , "select CALLAZA_FDSZPU CALLAZA_CORD 2"
                , "click CALLAZA_FDSZPU CALLAZA_BTL"
                , "close CALLAZA_FDSZPU");
            Assert.Contains("msgbox: Invalid date.", callaza_loc_sOut);
            // neither a report user nor integrated security: the report view says so instead of opening the report
            Assert.Contains("msgbox: The report cannot be opened: the settings hold neither a report user nor integrated security.", callaza_loc_sOut);
        }
    
        [Fact]
        public void CALLAZA_m_FVINVZ_InventoryListReachesViewer()
        {
            CALLAZA_m_ReportLogon("Y");
            string callaza_loc_sOut = CALLAZA_m_RunAndWait("viewer: parameter: @p_Triedenie", "menu CALLAZA_MJ_InventarnyZoznam"
                , "set CALLAZA_FVINVZ CALLAZA_EDAT "
                , "click CALLAZA_FVINVZ CALLAZA_BT"
                , "set CALLAZA_FVINVZ CALLAZA_EDAT 20261231"
                , "click CALLAZA_FVINVZ CALLAZA_FDM"
                , "select CALLAZA_FVINVZ CALLAZA_CORD11 2"
                , "click CALLAZA_FVINVZ CALLAZA_BT");
            callaza_i_clsFixture.CALLAZA_m_Run("close CALLAZA_FVINVZ");
            Assert.Contains("msgbox: Fill in the mandatory fields: K dátumu", callaza_loc_sOut);
            // the long-term tab's list without barcode support, the date as year, the order combos as "2-"
            Assert.Contains("viewer: InventurnyZoznamDM_bezCK\n", callaza_loc_sOut);
            Assert.Contains("viewer: parameter: @p_AktRok = 20261231\n", callaza_loc_sOut);
            Assert.Contains("viewer: parameter: @p_Triedenie = 2-\n", callaza_loc_sOut);
        }
    
        [Fact]
        public void CALLAZA_m_FVTZKM_MarkedCardsPrintedToReportsFolder()
        {
            CALLAZA_m_Cards("KRT-001", "Auto Škoda", "KRT-002", "Vozík");
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_ZoznamKarietDM"
                , "click CALLAZA_FVTZKM CALLAZA_BNK"
                , "click CALLAZA_FVTZKM CALLAZA_BT"
                , "click CALLAZA_FVTZKM CALLAZA_MKMD 0 Col1"
                , "click CALLAZA_FVTZKM CALLAZA_BT"
                , "close CALLAZA_FVTZKM");
            Assert.Contains("msgbox: No card is marked.", callaza_loc_sOut);
            Assert.Contains("msgbox: Print the long-term asset cards (", callaza_loc_sOut);
            // all marked cards in one report (stand-in text of table Majetok)
            string callaza_loc_sReport = CALLAZA_m_NewestReport("KartaDlhodobehoMajetku*.pdf");
            Assert.Contains("KRT-001\tAuto Škoda", callaza_loc_sReport);
            Assert.Contains("KRT-002\tVozík", callaza_loc_sReport);
        }
    
        [Fact]
        public void CALLAZA_m_FDPDM_CardPrintsWriteReports()
        {
            string callaza_loc_sSpool = Path.Combine(Path.GetTempPath(), "majetok-spool-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(callaza_loc_sSpool);
            Environment.SetEnvironmentVariable("MAJETOK_PRINTER", "Etikety");
            Environment.SetEnvironmentVariable("MAJETOK_SPOOL_DIR", callaza_loc_sSpool);
            CALLAZA_m_Cards("PRT-001", "Regál", "PRT-002", "Lis hydraulický");
            // barcode support on (the card's label button) and label template type 1 (.prn)
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_HPCK Y", "select CALLAZA_FDMJNAS CALLAZA_CTSCK 1"
                , "click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS");
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_KartaDM"
                , "menu 1291"
                , "click CALLAZA_FDPDM CALLAZA_BTET"
                , "click CALLAZA_FDPDM CALLAZA_BZP"
                , "click CALLAZA_FDPDM CALLAZA_BVP"
                , "click CALLAZA_FDPDM CALLAZA_BKDM"
                , "click CALLAZA_FDPDM CALLAZA_BTOP"
                , "close CALLAZA_FDPDM");
            Assert.DoesNotContain("CALLAZA_FDPDM.CALLAZA_m_", callaza_loc_sOut);
            // the last card (PRT-002): put-in-use and disposal protocols, the card, its depreciation plan
            Assert.Contains("PRT-002\tLis hydraulický", CALLAZA_m_NewestReport("ZaradovaciProtokolDM*.pdf"));
            Assert.Contains("PRT-002\tLis hydraulický", CALLAZA_m_NewestReport("VyradovaciProtokolDM*.pdf"));
            Assert.Contains("PRT-002\tLis hydraulický", CALLAZA_m_NewestReport("KartaDlhodobehoMajetku*.pdf"));
            Assert.Contains("PRT-002\tLis hydraulický", CALLAZA_m_NewestReport("KartaDM_OdpisovyPlan*.pdf"));
            // its label through the raw printer path
            Assert.Contains("PRT-002;Lis hydraulicky;", File.ReadAllText(Path.Combine(callaza_loc_sSpool, "Etikety.prn")));
        }

        [Fact]
        public void CALLAZA_m_FDVDM_StatementReachesViewerWithItsParameters()
        {
            CALLAZA_m_ReportLogon("Y");
            string callaza_loc_sOut = CALLAZA_m_RunAndWait("viewer: parameter: @p_AktMes", "menu CALLAZA_MJ_TlacVykazDM_nove"
                , "click CALLAZA_FDVDM 5"
                , "select CALLAZA_FDVDM CALLAZA_CAPA 1"
                , "select CALLAZA_FDVDM CALLAZA_CAPD 3"
                , "select CALLAZA_FDVDM CALLAZA_CARA 2026"
                , "click CALLAZA_FDVDM 5"
                , "close CALLAZA_FDVDM");
            // without period and year the mandatory check stops the print
            Assert.Contains("msgbox: Fill in the mandatory fields: Obdobie od Obdobie do Rok", callaza_loc_sOut);
            // with integrated security the report view opens the statement in the viewer: months 1 to 3 of 2026
            Assert.Contains("viewer: VykazDM_Nove\n", callaza_loc_sOut);
            Assert.Contains("viewer: parameter: @p_AktMes = 1-3\n", callaza_loc_sOut);
            Assert.Contains("viewer: parameter: @p_AktRok = 2026\n", callaza_loc_sOut);
        }

        [Fact]
        public void CALLAZA_m_FDTC_ValuablesRegisterCarriesCompanyName()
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
            // header row: the company's printing header, its address, the period
            Assert.Contains("Vzorová firma s.r.o.\tHlavná 1, 811 01 Bratislava\t2025/03/01\t2025/03/31", CALLAZA_m_NewestReport("TlacEvidenciaCenin*.pdf"));
        }
    }
}
