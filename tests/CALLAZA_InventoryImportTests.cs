/*
 * Runs the add-on's import forms through the shared fixture on files in the Data folder beside the
 * test binaries: asset cards from XML, then a count from a CSV, then the count form's actions and
 * the count list. The imports run on their own thread, so each step is followed by polling with
 * CALLAZA_m_Wait on the database or on the form's printout. Rejections and failures are checked in
 * the log file whose path the client prints after 'in the file '. Card imports add to a database
 * shared with other tests, so card counts are compared as differences.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>
    /// Asset import (FVIMPMJ), count import (FVINVIMP), count list (FZINV) and count (FDINV),
    /// driven by typed lines on input files of tests/Data.
    /// </summary>
    [Collection("AddOn")]
    public class CALLAZA_InventoryImportTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;
        /// <summary>
        /// The path is resolved from the test binaries' directory, so the data files must be copied
        /// next to them.
        /// </summary>
        private static readonly string callaza_i_sData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");

        public CALLAZA_InventoryImportTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        /// <summary>The import runs on its own thread: waits until the condition holds (at most 20 s).</summary>
        private void CALLAZA_m_Wait(Func<bool> callaza_a_fDone)
        {
            // The wait returns quietly after 200 tries of 100 ms; a condition that is still false
            // then shows only as a failing assertion afterwards.
            for (int i = 0; i < 200 && !callaza_a_fDone(); i++) Thread.Sleep(100);
        }

        /// <summary>Asset cards INV-001..003 through the add-on's asset import (XML of tests/Data); returns the cards' count.</summary>
        private int CALLAZA_m_ImportCards()
        {
            // Cards left by other tests stay, so the count before the import is kept and only the
            // difference matters.
            int callaza_loc_iBefore = int.Parse(callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MEM\""));
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_ImportMajetku"
                , "set CALLAZA_FVIMPMJ CALLAZA_EDXML " + callaza_i_sData + Path.DirectorySeparatorChar
                , "set CALLAZA_FVIMPMJ CALLAZA_EFXML ImportMajetku.xml"
                , "click CALLAZA_FVIMPMJ CALLAZA_FS"
                , "click CALLAZA_FVIMPMJ CALLAZA_BIMP");
            // The wait goes on until the three new cards are in the table.
            CALLAZA_m_Wait(() => int.Parse(callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MEM\"")) >= callaza_loc_iBefore + 3);
            // The BIMP button printing its label 'Import do kariet' again, followed by a line end,
            // is taken as the end of the run.
            CALLAZA_m_Wait(() => callaza_i_clsFixture.CALLAZA_m_Run("show CALLAZA_FVIMPMJ").Contains("CALLAZA_BIMP BUTTON \"Import do kariet\"\n"));
            return int.Parse(callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MEM\"")) - callaza_loc_iBefore;
        }

        /// <summary>Count callaza_a_sKod of tests/Data/Inventura.csv (template CK of the settings); returns what the client printed.</summary>
        private string CALLAZA_m_ImportCount(string callaza_a_sKod)
        {
            // The settings period and HPCK are set on every call, since other tests may have
            // changed the period.
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101", "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "set CALLAZA_FDMJNAS CALLAZA_HPCK Y", "click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS");
            // BIMP is clicked once before anything is filled in, which gives the mandatory-field
            // message. The second click runs the import with the code, the date 20271231, template
            // CK and the CSV, and then the count form is shown.
            return callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_InventuraImport"
                , "click CALLAZA_FVINVIMP CALLAZA_BIMP"
                , "set CALLAZA_FVINVIMP CALLAZA_EKOD " + callaza_a_sKod
                , "set CALLAZA_FVINVIMP CALLAZA_EDATUM 20271231"
                , "select CALLAZA_FVINVIMP CALLAZA_CINVS CK"
                , "set CALLAZA_FVINVIMP CALLAZA_EFILE " + Path.Combine(callaza_i_sData, "Inventura.csv")
                , "click CALLAZA_FVINVIMP CALLAZA_BIMP"
                , "show CALLAZA_FDINV");
        }

        [Fact]
        public void CALLAZA_m_AssetImportWritesCardsAndExcelStepEndsInOdbcError()
        {
            Assert.Equal(3, CALLAZA_m_ImportCards());
            // The import also wrote an MPOH row of 500 for card INV-003.
            Assert.NotEqual("0", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MPOH\" P JOIN \"@CALLAZA_MEM\" M ON M.\"Code\" = P.\"U_CALLAZA_EM\" WHERE M.\"U_CALLAZA_IC\" = 'INV-003' AND P.\"U_CALLAZA_SUMA\" = 500"));
            // FE switches to the Excel source, and BLEXC starts the load whose printed end is
            // checked next.
            callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FVIMPMJ CALLAZA_FE"
                , "set CALLAZA_FVIMPMJ CALLAZA_EDEXC " + callaza_i_sData + Path.DirectorySeparatorChar
                , "set CALLAZA_FVIMPMJ CALLAZA_EFXLS ImportMajetku.xlsm"
                , "click CALLAZA_FVIMPMJ CALLAZA_BLEXC");
            string callaza_loc_sShow = "";
            // The lambda keeps the last printout, so the assert reads exactly the text that ended
            // the wait.
            CALLAZA_m_Wait(() => (callaza_loc_sShow = callaza_i_clsFixture.CALLAZA_m_Run("show CALLAZA_FVIMPMJ")).Contains("LoadExcelData ::"));
            Assert.Contains("LoadXlsFile :: (CALLAZA_MEM)", callaza_loc_sShow);
            callaza_i_clsFixture.CALLAZA_m_Run("close CALLAZA_FVIMPMJ");
        }

        [Fact]
        public void CALLAZA_m_CountImportWritesLinesRejectsUnknownCardAndOpensCount()
        {
            CALLAZA_m_ImportCards();
            callaza_i_clsFixture.CALLAZA_m_Run("close CALLAZA_FVIMPMJ");
            string callaza_loc_sOut = CALLAZA_m_ImportCount("T14IMP");
            Assert.Contains("Fill in the mandatory fields", callaza_loc_sOut);
            // the short line INV-003;K1 is rejected, the lines after it are still written
            Assert.Contains("Lines handled: 4, written: 2, rejected: 2.", callaza_loc_sOut);
            Assert.Contains("Col1=INV-002 | Col2=Printer | Col3=K1 | Col3I=K2", callaza_loc_sOut);
            Assert.Contains("Col7=Other location | Col5=1", callaza_loc_sOut);
            // The log path is cut from the text after 'in the file ' (12 characters) up to and
            // including '.txt'.
            string callaza_loc_sLog = callaza_loc_sOut.Substring(callaza_loc_sOut.IndexOf("in the file ") + 12);
            // Each rejected line is logged as it appears in the file, then a tab and the reason.
            Assert.Contains("INV-009;K1;P1\tNo asset card has this inventory number.", File.ReadAllText(callaza_loc_sLog.Substring(0, callaza_loc_sLog.IndexOf(".txt") + 4)));
            Assert.Contains("INV-003;K1\tThe number of columns of the file does not match the template.", File.ReadAllText(callaza_loc_sLog.Substring(0, callaza_loc_sLog.IndexOf(".txt") + 4)));
            callaza_i_clsFixture.CALLAZA_m_Run("close CALLAZA_FDINV", "close CALLAZA_FVINVIMP");
        }

        [Fact]
        public void CALLAZA_m_CountSavesActionAndRunsActionsToTheirErrors()
        {
            CALLAZA_m_ImportCards();
            callaza_i_clsFixture.CALLAZA_m_Run("close CALLAZA_FVIMPMJ");
            CALLAZA_m_ImportCount("T14AKC");
            // Cell Col5 of row 1 is set to 2 and BAKT saves it; then row 2 is picked through its
            // Col8 cell and BAKC runs the actions.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("cell CALLAZA_FDINV CALLAZA_MINVR Col5 1 2", "click CALLAZA_FDINV CALLAZA_BAKT"
                , "click CALLAZA_FDINV CALLAZA_MINVR 2 Col8", "click CALLAZA_FDINV CALLAZA_BAKC");
            Assert.Contains("Changed lines: 1, saved: 1, failed: 0.", callaza_loc_sOut);
            // The saved value 2 lands on INV-001's line of count T14AKC.
            Assert.Equal("2", callaza_i_clsFixture.CALLAZA_m_Value("SELECT R.\"U_CALLAZA_AKC\" FROM \"@CALLAZA_MINVR\" R JOIN \"@CALLAZA_MINVH\" H ON H.\"Code\" = R.\"U_CALLAZA_INVH\" WHERE H.\"U_CALLAZA_KOD\" = 'T14AKC' AND R.\"U_CALLAZA_IC\" = 'INV-001'"));
            // line 2: location K2 is no code of the location list; the lines of cards the count missed: provisional disposal ends in the archive procedure
            Assert.Contains(", done: 0, failed: ", callaza_loc_sOut);
            string callaza_loc_sLog = callaza_loc_sOut.Substring(callaza_loc_sOut.IndexOf("in the file ") + 12);
            string callaza_loc_sText = File.ReadAllText(callaza_loc_sLog.Substring(0, callaza_loc_sLog.IndexOf(".txt") + 4));
            Assert.Contains("IC=INV-002 KUM:K2\tThe location does not exist.", callaza_loc_sText);
            Assert.Contains("sp_CALLAZA_MJ_Archivacia", callaza_loc_sText);
            callaza_i_clsFixture.CALLAZA_m_Run("close CALLAZA_FDINV", "close CALLAZA_FVINVIMP");
        }

        [Fact]
        public void CALLAZA_m_CountListOpensCountAndDeletesUnlockedCount()
        {
            CALLAZA_m_ImportCards();
            callaza_i_clsFixture.CALLAZA_m_Run("close CALLAZA_FVIMPMJ");
            CALLAZA_m_ImportCount("T14DEL");
            callaza_i_clsFixture.CALLAZA_m_Run("close CALLAZA_FDINV", "close CALLAZA_FVINVIMP");
            // This is the Code of the count's header row.
            string callaza_loc_sCode = callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"Code\" FROM \"@CALLAZA_MINVH\" WHERE \"U_CALLAZA_KOD\" = 'T14DEL'");
            // The count's row in the list is taken as its rank by Code, so the test reads the list
            // as ordered by Code.
            string callaza_loc_sRow = callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MINVH\" WHERE \"Code\" <= '" + callaza_loc_sCode + "'");
            // The double click opens the count in FDINV. The right click on the same row asks for
            // CALLAZA_1293, after which the count's lines and header must be gone.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_InventuraZoznam", "dblclick CALLAZA_FZINV CALLAZA_MINVH " + callaza_loc_sRow + " Col1"
                , "show CALLAZA_FDINV", "close CALLAZA_FDINV", "rclick CALLAZA_FZINV CALLAZA_MINVH " + callaza_loc_sRow + " Col0 menu CALLAZA_1293", "close CALLAZA_FZINV");
            Assert.Contains("CALLAZA_EKOD EDIT = T14DEL", callaza_loc_sOut);
            Assert.Equal("0", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MINVR\" WHERE \"U_CALLAZA_INVH\" = '" + callaza_loc_sCode + "'"));
            // With no row found, CALLAZA_m_Value gives an empty string.
            Assert.Equal("", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"Code\" FROM \"@CALLAZA_MINVH\" WHERE \"U_CALLAZA_KOD\" = 'T14DEL'"));
        }

        [Fact]
        public void CALLAZA_m_AssetImportEndsInTheDiErrorOnAnInvalidDate()
        {
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_ImportMajetku"
                , "set CALLAZA_FVIMPMJ CALLAZA_EDXML " + callaza_i_sData + Path.DirectorySeparatorChar
                , "set CALLAZA_FVIMPMJ CALLAZA_EFXML ImportMajetkuChyba.xml"
                , "click CALLAZA_FVIMPMJ CALLAZA_FS"
                , "click CALLAZA_FVIMPMJ CALLAZA_BIMP");
            string callaza_loc_sShow = "";
            // The wait lasts until the XML insert's error text appears in the form's printout.
            CALLAZA_m_Wait(() => (callaza_loc_sShow = callaza_i_clsFixture.CALLAZA_m_Run("show CALLAZA_FVIMPMJ")).Contains("InsertXmlToSQL ::"));
            callaza_i_clsFixture.CALLAZA_m_Run("close CALLAZA_FVIMPMJ");
            // the DI API refuses the card with the date 31.02.2026; the import stops there, the next card is not written either
            Assert.Contains("Invalid date value '31.02.2026' [@CALLAZA_MEM.U_CALLAZA_DOM]", callaza_loc_sShow);
            // INV-BAD% covers every card of that file, the ones after the refused card included.
            Assert.Equal("0", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" LIKE 'INV-BAD%'"));
        }
    }
}
