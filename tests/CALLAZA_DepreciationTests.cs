/*
 * Drives the asset add-on end to end through the shared fixture. CALLAZA_m_Run feeds typed client
 * commands (menu, set, select, click, show, answer, close) and returns everything the client
 * printed, which the tests match as text or by regex. CALLAZA_m_Value runs SQL on the company
 * database for setup, cleanup and checks. CALLAZA_m_Karty puts the settings and posting rules in
 * place once and then adds cards through the card form; each test uses its own inventory number
 * prefix. Rows and settings outlive a test, so whatever a test switches on or inserts is undone in
 * finally or before its assertions.
 */
using System.Linq;
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>
    /// Depreciation and batch runs (FVPOB, FZDKM2015SK, FDSO -> FZSO / FZDO, FDSTO, FVSKPDO20), driven by typed lines;
    /// the cards they work on are added through the card form (FDPDM) after the settings forms.
    /// </summary>
    [Collection("AddOn")]
    public class CALLAZA_DepreciationTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        /// <summary>
        /// There is one fixture instance per class, and its database carries over between the tests
        /// of this class.
        /// </summary>
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        public CALLAZA_DepreciationTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        #region Helpers

        private string CALLAZA_m_Run(params string[] callaza_a_asLines)
        {
            return callaza_i_clsFixture.CALLAZA_m_Run(callaza_a_asLines);
        }

        /// <summary>Settings (period) and posting rules typed into their forms, then one card a name added through FDPDM.</summary>
        private void CALLAZA_m_Karty(params string[] callaza_a_asIC)
        {
            // Settings and posting rules are typed only while @CALLAZA_MNUC is empty. After the
            // first call the period stays whatever the last test left, which is why tests that
            // change it put 20260101-20261231 back.
            if (callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MNUC\"") == "0")
            {
                CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101", "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                    , "click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS"
                    , "menu CALLAZA_MJ_NastavenieUctovania", "set CALLAZA_FDMNUC CALLAZA_E1D 321000", "set CALLAZA_FDMNUC CALLAZA_E2D 042000"
                    , "click CALLAZA_FDMNUC 1", "close CALLAZA_FDMNUC");
            }
            // The card form is opened once. Each card is a new record with the given inventory
            // number and the name 'Karta ' plus that number, which later assertions match, saved
            // with button 1.
            CALLAZA_m_Run("menu CALLAZA_MJ_KartaDM");
            foreach (string callaza_loc_sIC in callaza_a_asIC)
                CALLAZA_m_Run("menu 1282", "set CALLAZA_FDPDM CALLAZA_EIC " + callaza_loc_sIC, "set CALLAZA_FDPDM CALLAZA_ENM Karta " + callaza_loc_sIC, "click CALLAZA_FDPDM 1");
            // With no numbers given, the call still opens and closes the card form and only makes
            // sure the settings exist.
            CALLAZA_m_Run("close CALLAZA_FDPDM");
        }

        #endregion

        [Fact]
        public void CALLAZA_m_BranchIsAssignedToTheCardsWithout()
        {
            CALLAZA_m_Karty("I12-POB1", "I12-POB2");
            // branches are switched on in the company (SAP's own setting), so the add-on adds its branch menu
            callaza_i_clsFixture.CALLAZA_m_Value("UPDATE \"OADM\" SET \"MltpBrnchs\" = 'Y'");
            try
            {
                // The branch menu entry is added when the extended menu loads, so the menu is
                // loaded again after the flag changes; before that, the menu line would have no
                // entry to open.
                callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_Menu.CALLAZA_m_LoadCallazaExtendedMenu();
                string callaza_loc_sOut = CALLAZA_m_Run("menu CALLAZA_MJ_PriradenieNaPobocku", "show CALLAZA_FVPOB", "select CALLAZA_FVPOB CALLAZA_CBPL 2"
                    , "click CALLAZA_FVPOB CALLAZA_BA", "close CALLAZA_FVPOB");
                // This show runs before the select, so it prints the combo's starting value 1
                // (Centrála).
                Assert.Contains("CALLAZA_CBPL COMBO_BOX = 1 (Centrála)", callaza_loc_sOut);
                Assert.Contains("msgbox: The branch was assigned to the asset cards without a branch.", callaza_loc_sOut);
                // MIN skips NULLs, so this asserts that at least one I12-POB card now carries
                // branch 2 and none carries a lower one.
                Assert.Equal("2", callaza_i_clsFixture.CALLAZA_m_Value("SELECT MIN(\"U_CALLAZA_BPL\") FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" LIKE 'I12-POB%'"));
            }
            finally
            {
                callaza_i_clsFixture.CALLAZA_m_Value("UPDATE \"OADM\" SET \"MltpBrnchs\" = 'N'");
            }
        }
    
        [Fact]
        public void CALLAZA_m_AssetListRefreshesAndLinksToTheCard()
        {
            CALLAZA_m_Karty("I12-ZK1");
            // The list is opened while only I12-ZK1 exists, so I12-ZK2, added next, can reach it
            // only through the refresh button BOBN.
            string callaza_loc_sOut = CALLAZA_m_Run("menu CALLAZA_MJ_FZDKM2015SK");
            CALLAZA_m_Karty("I12-ZK2");
            callaza_loc_sOut = CALLAZA_m_Run("click CALLAZA_FZDKM2015SK CALLAZA_BOBN", "show CALLAZA_FZDKM2015SK");
            Assert.Contains("Inventárne číslo=I12-ZK1", callaza_loc_sOut);
            // the card added after the list was opened is there after the refresh
            System.Text.RegularExpressions.Match callaza_loc_m = System.Text.RegularExpressions.Regex.Match(callaza_loc_sOut, @"show:\s+(\d+): Typ=D \| EEM=\d+ \| Inventárne číslo=I12-ZK2 ");
            Assert.True(callaza_loc_m.Success);
            // Group 1 is the row number of the I12-ZK2 line in the show output. Clicking its EEM
            // cell opens that card in FDPDM, whose EIC field is checked next.
            callaza_loc_sOut = CALLAZA_m_Run("click CALLAZA_FZDKM2015SK CALLAZA_G1 " + callaza_loc_m.Groups[1].Value + " EEM", "show CALLAZA_FDPDM"
                , "close CALLAZA_FDPDM", "close CALLAZA_FZDKM2015SK");
            Assert.Contains("CALLAZA_EIC EDIT = I12-ZK2", callaza_loc_sOut);
        }
    
        [Fact]
        public void CALLAZA_m_DepreciationRunChecksThePeriodThenListsAndPrints()
        {
            CALLAZA_m_Karty("I12-SO1", "I12-SO2");
            // BV pressed before any period is chosen must stop at the mandatory-field message
            // without opening FZSO.
            string callaza_loc_sOut = CALLAZA_m_Run("menu CALLAZA_MJ_SpravaOdpisov", "click CALLAZA_FDSO CALLAZA_BV");
            // the period to run is not chosen yet
            Assert.Contains("msgbox: Fill in the mandatory fields: Spracovať obdobie", callaza_loc_sOut);
            Assert.DoesNotContain("form opened: CALLAZA_FZSO", callaza_loc_sOut);
            // The interval, period 1 and year 2026 are chosen, OV2 switches from all cards to
            // marked ones, and I12-SO2 is marked through EIC and BIC. BV then opens FZSO and BTP
            // prints.
            callaza_loc_sOut = CALLAZA_m_Run("select CALLAZA_FDSO CALLAZA_CM 1", "select CALLAZA_FDSO CALLAZA_CAPA 1", "select CALLAZA_FDSO CALLAZA_CARA 2026"
                , "click CALLAZA_FDSO CALLAZA_OV2", "set CALLAZA_FDSO CALLAZA_EIC I12-SO2", "click CALLAZA_FDSO CALLAZA_BIC", "show CALLAZA_FDSO"
                , "click CALLAZA_FDSO CALLAZA_BV", "show CALLAZA_FZSO", "click CALLAZA_FZSO CALLAZA_BTP", "close CALLAZA_FZSO", "close CALLAZA_FDSO");
            // The marked card's row shows x in the first column and the card's inventory number in
            // the third.
            Assert.Matches(@"Col1=x \| Col2=\d+ \| Col3=I12-SO2", callaza_loc_sOut);
            Assert.Contains("Spracovanie účtovných odpisov - monthly run", callaza_loc_sOut);
            // the cards have no depreciation rows: only the placement into use computes them, in a stored procedure
            Assert.Contains("CALLAZA_MDOK MATRIX 0 rows", callaza_loc_sOut);
            // The newest matching PDF in the reports directory is taken. First throws if there is
            // none, and the one-minute window keeps a report from an earlier run from passing.
            System.IO.FileInfo callaza_loc_fiReport = new System.IO.DirectoryInfo(callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath)
                .GetFiles("SpracovanieUctOdpisov*.pdf").OrderByDescending(callaza_loc_fi => callaza_loc_fi.LastWriteTimeUtc).First();
            Assert.True(callaza_loc_fiReport.LastWriteTimeUtc > System.DateTime.UtcNow.AddMinutes(-1));
            // This is period 1 and year 2026 as chosen above, followed by a tab and EUR.
            Assert.Contains("1 - 2026\tEUR", System.IO.File.ReadAllText(callaza_loc_fiReport.FullName));
        }
    
        [Fact]
        public void CALLAZA_m_TaxDepreciationCloseOpensOnlyForAllCards()
        {
            CALLAZA_m_Karty("I12-DO1", "I12-DO2");
            // OV2 limits the run to chosen cards, which the tax close refuses.
            string callaza_loc_sOut = CALLAZA_m_Run("menu CALLAZA_MJ_SpravaOdpisov", "click CALLAZA_FDSO CALLAZA_OV2", "click CALLAZA_FDSO CALLAZA_BUDO");
            Assert.Contains("msgbox: Tax depreciation is closed for all cards at once: choose All cards.", callaza_loc_sOut);
            Assert.DoesNotContain("form opened: CALLAZA_FZDO", callaza_loc_sOut);
            // OV1 covers all cards, so BUDO now opens FZDO, whose start date is taken from the
            // settings period.
            callaza_loc_sOut = CALLAZA_m_Run("click CALLAZA_FDSO CALLAZA_OV1", "click CALLAZA_FDSO CALLAZA_BUDO", "click CALLAZA_FZDO CALLAZA_HPZAU", "show CALLAZA_FZDO"
                , "close CALLAZA_FZDO", "close CALLAZA_FDSO");
            Assert.Contains("Uzavretie daňových odpisov - fiscal year of the settings", callaza_loc_sOut);
            Assert.Contains("CALLAZA_EOD EDIT = 20260101", callaza_loc_sOut);
            // no tax depreciation rows on the stand-in (they come from the placement's stored procedure): nothing to close
            Assert.Contains("CALLAZA_MCIS MATRIX 0 rows", callaza_loc_sOut);
            // The whole table is empty, which holds only because the tests that insert rows here
            // delete them again.
            Assert.Equal("0", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MODP\""));
        }
    
        [Fact]
        public void CALLAZA_m_ReversalIsOfferedOnlyOnADepreciationRow()
        {
            CALLAZA_m_Karty("I12-ST1");
            // After FT and OPUO, the right click asks for CALLAZA_1293 on row 1 of MPUUO. 'forms'
            // then lists the open forms, so a form opened by that entry would appear in the
            // output.
            string callaza_loc_sOut = CALLAZA_m_Run("menu CALLAZA_MJ_KartaDM", "menu 1291", "click CALLAZA_FDPDM CALLAZA_FT", "click CALLAZA_FDPDM CALLAZA_OPUO"
                , "show CALLAZA_FDPDM", "rclick CALLAZA_FDPDM CALLAZA_MPUUO 1 UOCol0 menu CALLAZA_1293", "forms", "close CALLAZA_FDPDM");
            Assert.Contains("CALLAZA_EIC EDIT = I12-ST1", callaza_loc_sOut);
            // the card has no accounting depreciation rows (the placement's stored procedure computes them), so no reversal entry and no FDSTO
            Assert.Contains("CALLAZA_MPUUO MATRIX 0 rows", callaza_loc_sOut);
            Assert.DoesNotContain("context: CALLAZA_1293", callaza_loc_sOut);
            Assert.DoesNotContain("CALLAZA_FDSTO", callaza_loc_sOut);
        }
    
        [Fact]
        public void CALLAZA_m_Recalculation2020NeedsThePeriodThenLogsTheMarkedCards()
        {
            CALLAZA_m_Karty("I12-SK1", "I12-SK2");
            // The second line closes the settings form that the menu opens instead.
            string callaza_loc_sOut = CALLAZA_m_Run("menu CALLAZA_MJ_SKPrepocetDO2020", "close CALLAZA_FDMJNAS");
            // the settings period (2026) does not hold 1 Jan 2020: the menu opens the settings instead
            Assert.Contains("msgbox: The date 20200101 is outside the open accounting period of the add-on.", callaza_loc_sOut);
            Assert.DoesNotContain("form opened: CALLAZA_FVSKPDO20", callaza_loc_sOut);
            // From here the settings period is 2020. The finally block puts 2026 back, since
            // CALLAZA_m_Karty no longer types it once posting rules exist.
            CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_EOD 20200101", "set CALLAZA_FDMJNAS CALLAZA_EDO 20201231", "click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS");
            try
            {
                // The start is taken a second early so a log written at once still passes the >=
                // filter below.
                System.DateTime callaza_loc_dtStart = System.DateTime.UtcNow.AddSeconds(-1);
                // BP first runs with nothing marked. After BNK and marking I12-SK2, the answers
                // are queued ahead of the BP click whose message boxes they answer.
                callaza_loc_sOut = CALLAZA_m_Run("menu CALLAZA_MJ_SKPrepocetDO2020", "click CALLAZA_FVSKPDO20 CALLAZA_BP", "click CALLAZA_FVSKPDO20 CALLAZA_BNK"
                    , "set CALLAZA_FVSKPDO20 CALLAZA_EIC I12-SK2", "click CALLAZA_FVSKPDO20 CALLAZA_BIC", "show CALLAZA_FVSKPDO20", "answer 1 1 1 1", "click CALLAZA_FVSKPDO20 CALLAZA_BP");
                Assert.Contains("msgbox: No card is marked.", callaza_loc_sOut);
                Assert.Matches(@"Col1=x \| Col2=\d+ \| Col3=I12-SK2", callaza_loc_sOut);
                Assert.Contains("msgbox: Cards marked: 1. Continue?", callaza_loc_sOut);
                // the recalculation runs in its own thread; its log names the card and the missing procedure
                System.IO.FileInfo callaza_loc_fiLog = null;
                // Polls at most 100 times at 100 ms, about 10 s, for a non-empty log written since
                // the start; logs of earlier runs are skipped.
                for (int i = 0; i < 100 && callaza_loc_fiLog == null; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    callaza_loc_fiLog = new System.IO.DirectoryInfo(callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath).GetFiles("CALLAZA_FVSKPDO20_Prepocet_*.txt")
                        .Where(callaza_loc_fi => callaza_loc_fi.LastWriteTimeUtc >= callaza_loc_dtStart && callaza_loc_fi.Length > 0).FirstOrDefault();
                }
                Assert.NotNull(callaza_loc_fiLog);
                // A short pause lets the thread finish writing the line before the file is read.
                System.Threading.Thread.Sleep(200);
                // The line is tab-separated: a number, Err, the inventory number, the card name,
                // the date 20200101, then text naming the procedure.
                Assert.Matches(@"\d+\tErr\tI12-SK2\tKarta I12-SK2\t20200101\t.*sp_CALLAZA_MJ_VypocetOdpisyDanove", System.IO.File.ReadAllText(callaza_loc_fiLog.FullName));
                CALLAZA_m_Run("close CALLAZA_FVSKPDO20");
            }
            finally
            {
                CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101", "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231", "click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS");
            }
        }

        [Fact]
        public void CALLAZA_m_ProportionalPostingSplitsTheCardsOverTheCostCentresOnce()
        {
            // No new cards are added; only the settings and posting rules are ensured.
            CALLAZA_m_Karty();
            // Every switch line ends in ' Y', so the finally block can turn the same list off by
            // swapping that ending for ' N'.
            string[] callaza_loc_asPrepni = { "menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_HSMD Y", "click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS"
                , "menu CALLAZA_MJ_NastavenieUctovania", "set CALLAZA_FDMNUC CALLAZA_HPUS Y", "set CALLAZA_FDMNUC CALLAZA_H3SM Y", "set CALLAZA_FDMNUC CALLAZA_H3SD Y"
                , "click CALLAZA_FDMNUC 1", "close CALLAZA_FDMNUC" };
            CALLAZA_m_Run(callaza_loc_asPrepni);
            // Both cards get S12 in EKST, the distribution rule the split is checked against.
            CALLAZA_m_Run("menu CALLAZA_MJ_KartaDM", "menu 1282", "set CALLAZA_FDPDM CALLAZA_EIC I12-PO1", "set CALLAZA_FDPDM CALLAZA_ENM Karta I12-PO1", "set CALLAZA_FDPDM CALLAZA_EKST S12"
                , "click CALLAZA_FDPDM 1", "menu 1282", "set CALLAZA_FDPDM CALLAZA_EIC I12-PO2", "set CALLAZA_FDPDM CALLAZA_ENM Karta I12-PO2", "set CALLAZA_FDPDM CALLAZA_EKST S12"
                , "click CALLAZA_FDPDM 1", "close CALLAZA_FDPDM");
            // The subquery of both cards' codes is reused in every IN clause, so the checks and
            // the cleanup see only these cards.
            const string callaza_loc_sKarty = "(SELECT \"Code\" FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" LIKE 'I12-PO%')";
            try
            {
                // January's accounting depreciation as the card calculation procedure (absent on the stand-in) leaves it: unposted, with its accounts;
                // both cards are on the stand-in company's distribution rule S12 (S100 60, S200 40)
                callaza_i_clsFixture.CALLAZA_m_Value("INSERT INTO \"@CALLAZA_MODP\" (\"Code\", \"Name\", \"U_CALLAZA_EM\", \"U_CALLAZA_OD\", \"U_CALLAZA_TYPD\", \"U_CALLAZA_DO\", \"U_CALLAZA_SUMA\", \"U_CALLAZA_SUMSM\", \"U_CALLAZA_PZAU\", \"U_CALLAZA_MD\", \"U_CALLAZA_DAL\")"
                    + " SELECT 'PO' || \"Code\", 'PO' || \"Code\", \"Code\", '1', 'U', 20260131, CASE \"U_CALLAZA_IC\" WHEN 'I12-PO1' THEN 100 ELSE 33.33 END, 0, 'N', '551000', '082000' FROM \"@CALLAZA_MEM\" WHERE \"Code\" IN " + callaza_loc_sKarty);
                // This is the highest journal TransId before the run, or 0 on an empty table, so
                // the checks below see only entries made by this test.
                string callaza_loc_sPrvy = callaza_i_clsFixture.CALLAZA_m_Value("SELECT IFNULL(MAX(\"TransId\"), 0) FROM \"OJDT\"");
                // BV first runs with nothing marked to get the message, then both cards are
                // marked. 'answer 1' comes before BZO so the confirmation that BZO raises is
                // answered.
                string[] callaza_loc_asSpracuj = { "menu CALLAZA_MJ_SpravaOdpisov", "select CALLAZA_FDSO CALLAZA_CM 1", "select CALLAZA_FDSO CALLAZA_CAPA 1", "select CALLAZA_FDSO CALLAZA_CARA 2026"
                    , "click CALLAZA_FDSO CALLAZA_OV2", "click CALLAZA_FDSO CALLAZA_BV", "set CALLAZA_FDSO CALLAZA_EIC I12-PO1", "click CALLAZA_FDSO CALLAZA_BIC"
                    , "set CALLAZA_FDSO CALLAZA_EIC I12-PO2", "click CALLAZA_FDSO CALLAZA_BIC", "click CALLAZA_FDSO CALLAZA_BV", "show CALLAZA_FZSO", "answer 1", "click CALLAZA_FZSO CALLAZA_BZO"
                    , "close CALLAZA_FZSO", "close CALLAZA_FDSO" };
                string callaza_loc_sOut = CALLAZA_m_Run(callaza_loc_asSpracuj);
                Assert.Contains("msgbox: No asset card is marked.", callaza_loc_sOut);
                Assert.Contains("msgbox: The depreciation was posted.", callaza_loc_sOut);
                // one balanced entry a card: the card's total credited on its rule, the debit split over the rule's cost centres (cents)
                Assert.Equal("S12:0/10000 S100:6000/0 S200:4000/0 S12:0/3333 S100:2000/0 S200:1333/0", callaza_i_clsFixture.CALLAZA_m_Value("SELECT GROUP_CONCAT(L, ' ') FROM (SELECT \"ProfitCode\" || ':'"
                    + " || CAST(ROUND(\"Debit\" * 100) AS INT) || '/' || CAST(ROUND(\"Credit\" * 100) AS INT) AS L FROM \"JDT1\" WHERE \"TransId\" > " + callaza_loc_sPrvy + " ORDER BY \"TransId\", \"Line_ID\")"));
                // Both inserted rows are marked as posted after the run.
                Assert.Equal("Y Y", callaza_i_clsFixture.CALLAZA_m_Value("SELECT GROUP_CONCAT(\"U_CALLAZA_PZAU\", ' ') FROM \"@CALLAZA_MODP\" WHERE \"U_CALLAZA_EM\" IN " + callaza_loc_sKarty));
                // The rows per cost centre for period 1 carry the same split as the debit lines.
                Assert.Equal("S100:6000 S200:4000 S100:2000 S200:1333", callaza_i_clsFixture.CALLAZA_m_Value("SELECT GROUP_CONCAT(L, ' ') FROM (SELECT \"U_CALLAZA_STR\" || ':' || CAST(ROUND(\"U_CALLAZA_SUMA\" * 100) AS INT) AS L"
                    + " FROM \"@CALLAZA_MRSO\" WHERE \"U_CALLAZA_OD\" = '1' AND \"U_CALLAZA_EM\" IN " + callaza_loc_sKarty + " ORDER BY \"U_CALLAZA_EM\", \"U_CALLAZA_STR\")"));
                // the same period again: nothing left to post
                callaza_loc_sOut = CALLAZA_m_Run(callaza_loc_asSpracuj);
                // Only unposted rows are listed, so the second run finds none.
                Assert.Contains("CALLAZA_MDOK MATRIX 0 rows", callaza_loc_sOut);
                // There are still only the six lines of the first run, two entries of three lines
                // each, so the repeat added nothing.
                Assert.Equal("6", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"JDT1\" WHERE \"TransId\" > " + callaza_loc_sPrvy));
            }
            finally
            {
                // The inserted rows are removed and the switches turned off even when an assertion
                // failed.
                callaza_i_clsFixture.CALLAZA_m_Value("DELETE FROM \"@CALLAZA_MODP\" WHERE \"U_CALLAZA_EM\" IN " + callaza_loc_sKarty);
                CALLAZA_m_Run(callaza_loc_asPrepni.Select(callaza_loc_s => callaza_loc_s.EndsWith(" Y") ? callaza_loc_s.Replace(" Y", " N") : callaza_loc_s).ToArray());
            }
        }

        [Fact]
        public void CALLAZA_m_DepreciationRunTakesThePreselectedInterval()
        {
            CALLAZA_m_Karty("I12-PI1", "I12-PI2");
            // The card's Code is the key that the depreciation row and the list's first column
            // use.
            string callaza_loc_sEM = callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"Code\" FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" = 'I12-PI2'");
            // One row with date value 20260531 and amount 42, inside period 5 chosen below.
            callaza_i_clsFixture.CALLAZA_m_Value("INSERT INTO \"@CALLAZA_MODP\" (\"Code\", \"Name\", \"U_CALLAZA_EM\", \"U_CALLAZA_TYPD\", \"U_CALLAZA_DO\", \"U_CALLAZA_SUMA\") VALUES ('PI2', 'PI2', '" + callaza_loc_sEM + "', 'U', 20260531, 42)");
            // the interval combo is preselected by the form (monthly); only the period is chosen
            string callaza_loc_sOut = CALLAZA_m_Run("menu CALLAZA_MJ_SpravaOdpisov", "select CALLAZA_FDSO CALLAZA_CAPA 5", "select CALLAZA_FDSO CALLAZA_CARA 2026"
                , "click CALLAZA_FDSO CALLAZA_BV", "show CALLAZA_FZSO", "close CALLAZA_FZSO", "close CALLAZA_FDSO");
            // The row is deleted before the assertions so a failing match does not leave it for
            // the tests that count @CALLAZA_MODP.
            callaza_i_clsFixture.CALLAZA_m_Value("DELETE FROM \"@CALLAZA_MODP\" WHERE \"Code\" = 'PI2'");
            Assert.Contains("Spracovanie účtovných odpisov - monthly run", callaza_loc_sOut);
            // Col18=42 is the inserted amount; the row shows that the run used the preselected
            // interval although CM was never chosen.
            Assert.Matches(@"Col1=" + callaza_loc_sEM + @" \| Col2=I12-PI2 \| Col3=Karta I12-PI2 \| Col4=20260531 .*\| Col18=42 ", callaza_loc_sOut);
        }
    }
}
