/*
 * Drives the add-on through the shared fixture. Each test feeds typed command lines to
 * CALLAZA_m_Run, searches the text it returns, and checks the stored rows with single-value SQL
 * through CALLAZA_m_Value. The fixture and its database are shared by the class and by the whole
 * "AddOn" collection, so rows left by one test are seen by the next; every test therefore starts
 * by setting the settings period. Helpers set the settings and the leased-asset property. The
 * tests cover valuables receipts and issues, short-term asset cards and their documents,
 * leased-asset cards, their assignment and bulk disposal, responsible persons, and the demo card
 * limit.
 */
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>
    /// Valuables, short-term asset card, leased assets - each job driven by typed lines from the menu.
    /// </summary>
    [Collection("AddOn")]
    public class CALLAZA_ShortTermLeasedValuablesTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        /// <summary>
        /// One fixture instance serves every test of the class, so its add-on session and database
        /// state carry over from test to test.
        /// </summary>
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        public CALLAZA_ShortTermLeasedValuablesTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        #region Helpers
        /// <summary>
        /// Sets the settings period to the whole year and confirms it; every test calls this first,
        /// so each test starts from the same settings whatever ran before it.
        /// </summary>
        private void CALLAZA_m_Nastavenia()
        {
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS"
                , "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "click CALLAZA_FDMJNAS 1"
                , "close CALLAZA_FDMJNAS");
        }

        /// <summary>Property 1 of the items is a leased-asset property (FZNVLA).</summary>
        private void CALLAZA_m_VlastnostPrenajatehoMajetku()
        {
            // Writes row 1 of the MVLA matrix one column at a time, then confirms and closes; the
            // assignment and disposal tests call this before they need property 1 to be set.
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaPreMaj", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_MJK 1 Y", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_OS 1 24"
                , "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_KST 1 S100", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UZA1 1 022000", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UO1 1 082000"
                , "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UOD1 1 551000", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UOP1 1 082000", "click CALLAZA_FZNVLA 1", "close CALLAZA_FZNVLA");
        }

        #endregion

        [Fact]
        public void CALLAZA_m_CeninyPrijemVydajVymazanie()
        {
            CALLAZA_m_Nastavenia();
            // The valuable kind I11 is created in its code list first, so the receipt and issue
            // forms can select it.
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_UserCLCeniny", "click CALLAZA_FZCEN 6"
                , "set CALLAZA_FDCEN CALLAZA_EKCEN I11", "set CALLAZA_FDCEN CALLAZA_EPCEN Test cenina", "click CALLAZA_FDCEN 1", "close CALLAZA_FZCEN");
            // One script runs a receipt of 150 on FDPCP, then an issue on FDPCV tried first with 0
            // and then with 40, and finally prints the register grid with show so the balance line
            // can be asserted.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_EvidenciaCenin", "dblclick CALLAZA_FZPC CALLAZA_MPC 0 Col1"
                , "click CALLAZA_FZPC CALLAZA_BP", "menu 1282", "select CALLAZA_FDPCP CALLAZA_CKCEN I11", "set CALLAZA_FDPCP CALLAZA_EDOM 20260310"
                , "set CALLAZA_FDPCP CALLAZA_EOCM 150", "click CALLAZA_FDPCP 1", "close CALLAZA_FDPCP"
                , "click CALLAZA_FZPC CALLAZA_BV", "menu 1282", "select CALLAZA_FDPCV CALLAZA_CKCEN I11", "set CALLAZA_FDPCV CALLAZA_EDOM 20260315"
                , "set CALLAZA_FDPCV CALLAZA_ECMDO 0", "click CALLAZA_FDPCV 1"
                , "set CALLAZA_FDPCV CALLAZA_ECMDO 40", "click CALLAZA_FDPCV 1", "close CALLAZA_FDPCV", "show CALLAZA_FZPC");
            // a double click with no row selected does nothing
            Assert.DoesNotContain("Index was out of range", callaza_loc_sOut);
            // The detail form's name must not appear in the output, because the double click
            // opened nothing.
            Assert.DoesNotContain("(CALLAZA_FDPC)", callaza_loc_sOut);
            // the issue of 0 is refused, 40 is taken: balance 150 - 40
            Assert.Contains("Enter an issue amount greater than 0.", callaza_loc_sOut);
            Assert.Contains("Col1=I11 | Col2=Test cenina | Col3=150 | Col4=40 | Col5=110", callaza_loc_sOut);
            // FDPC (double click on the kind's row) deletes the selected issue (row 2: receipt 10.3., issue 15.3.)
            string callaza_loc_sRiadok = System.Text.RegularExpressions.Regex.Match(callaza_loc_sOut, @"(\d+): Col1=I11 ").Groups[1].Value;
            // The row is clicked before the double click so that, unlike the first try, a row is
            // selected; in FDPC the second movement row is selected and button 5 pressed, and the
            // register is then printed again.
            callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FZPC CALLAZA_MPC " + callaza_loc_sRiadok + " Col1", "dblclick CALLAZA_FZPC CALLAZA_MPC " + callaza_loc_sRiadok + " Col1"
                , "click CALLAZA_FDPC CALLAZA_MPSC 2 Col1", "click CALLAZA_FDPC 5", "close CALLAZA_FDPC", "show CALLAZA_FZPC", "close CALLAZA_FZPC");
            // With the issue gone, the issued total drops to 0 and the balance returns to the full
            // 150.
            Assert.Contains("Col1=I11 | Col2=Test cenina | Col3=150 | Col4=0 | Col5=150", callaza_loc_sOut);
            // The database agrees: no rows for I11 marked 'V' remain.
            Assert.Equal("0", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_KCEN\" = 'I11' AND \"U_CALLAZA_PVP\" = 'V'"));
        }

        [Fact]
        public void CALLAZA_m_KartaKMPridanieKopiaZoznam()
        {
            CALLAZA_m_Nastavenia();
            // a negative price is refused, the card is saved once it is fixed; a second card is copied from it
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_EvidenciaKM", "menu 1282"
                , "set CALLAZA_FDPKM CALLAZA_ENM I11-KM Stolicka", "set CALLAZA_FDPKM CALLAZA_EDOM 20260305", "set CALLAZA_FDPKM CALLAZA_EOCM -5"
                , "click CALLAZA_FDPKM 1", "set CALLAZA_FDPKM CALLAZA_EOCM 120", "click CALLAZA_FDPKM 1"
                , "answer 1", "click CALLAZA_FDPKM CALLAZA_BKK", "set CALLAZA_FDPKM CALLAZA_ENM I11-KM Kopia", "set CALLAZA_FDPKM CALLAZA_EMNOZ 3", "click CALLAZA_FDPKM 1"
                , "click CALLAZA_FDPKM CALLAZA_FZ", "click CALLAZA_FDPKM CALLAZA_OPMX", "show CALLAZA_FDPKM", "close CALLAZA_FDPKM");
            // Raised by the first save, made with the price -5.
            Assert.Contains("The acquisition price must not be negative.", callaza_loc_sOut);
            // The original card with price 120 and quantity 1, as listed after FZ and OPMX were
            // pressed.
            Assert.Contains("Col2=I11-KM Stolicka | Col3=20260305 | Col4=120 | Col5=1", callaza_loc_sOut);
            // The copy keeps the date and price of the original but has its own name and quantity
            // 3.
            Assert.Contains("Col2=I11-KM Kopia | Col3=20260305 | Col4=120 | Col5=3", callaza_loc_sOut);
            // Both cards are stored with kind 'K' and status '1'; the LIKE pattern limits the
            // count to this test's names.
            Assert.Equal("2", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_PEM\" = 'K' AND \"U_CALLAZA_STAT\" = '1' AND \"U_CALLAZA_NM\" LIKE 'I11-KM %'"));
        }

        [Fact]
        public void CALLAZA_m_DokladyKartyKM()
        {
            CALLAZA_m_Nastavenia();
            // The acquisition date set here is the one the later document search matches.
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_EvidenciaKM", "menu 1282"
                , "set CALLAZA_FDPKM CALLAZA_ENM I11-KMD Tlaciaren", "set CALLAZA_FDPKM CALLAZA_EDOM 20240115", "set CALLAZA_FDPKM CALLAZA_EOCM 1000", "click CALLAZA_FDPKM 1");
            // The card's Code is read back so the stored document links can be counted for this
            // card only.
            string callaza_loc_sID = callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"Code\" FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_NM\" = 'I11-KMD Tlaciaren'");
            // the card's documents: the purchase invoices of the acquisition date, the first one assigned
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FDPKM CALLAZA_FD", "click CALLAZA_FDPKM CALLAZA_BCDO", "click CALLAZA_FDPKMD CALLAZA_BPD", "click CALLAZA_FZDOK CALLAZA_BAZ"
                , "click CALLAZA_FZDOK CALLAZA_MDOK 1 Col3", "click CALLAZA_FZDOK 1", "show CALLAZA_FDPKMD", "close CALLAZA_FDPKMD", "close CALLAZA_FDPKM");
            // The first offered document is assigned, and its columns, including the acquisition
            // date and D001, must appear as row 1 of FDPKMD.
            Assert.Contains("1: Col1=18 | Col2=1 | Col3=1 | Col4=20240115 | Col5=D001", callaza_loc_sOut);
            // Exactly one link row points at the card.
            Assert.Equal("1", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MHD\" WHERE \"U_CALLAZA_EM\" = '" + callaza_loc_sID + "'"));
        }

        [Fact]
        public void CALLAZA_m_KartaPrenajatehoMajetku()
        {
            CALLAZA_m_Nastavenia();
            // without an inventory number (the numbering procedure is missing) the card is refused
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_PrenajomMajetku", "menu 1282"
                , "set CALLAZA_FDPPM CALLAZA_ENM I11-PM Lesenie", "click CALLAZA_FDPPM 1", "set CALLAZA_FDPPM CALLAZA_EIC I11-PM1", "click CALLAZA_FDPPM 1"
                , "menu 1282", "set CALLAZA_FDPPM CALLAZA_ENM I11-PM Bager", "set CALLAZA_FDPPM CALLAZA_EIC I11-PM2", "click CALLAZA_FDPPM 1"
                , "menu 1281", "show CALLAZA_FIND", "close CALLAZA_FIND", "close CALLAZA_FDPPM");
            // Raised by the first save, before EIC is filled; the second save of the same card
            // then succeeds.
            Assert.Contains("Fill in the mandatory fields: Inventarne cislo", callaza_loc_sOut);
            // The FIND list shown after the last save contains the second card with its inventory
            // number and name.
            Assert.Contains("Col2=I11-PM2 | Col3=I11-PM Bager", callaza_loc_sOut);
            // Both leased cards are stored with kind 'P' and status '1'.
            Assert.Equal("2", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_PEM\" = 'P' AND \"U_CALLAZA_STAT\" = '1' AND \"U_CALLAZA_IC\" LIKE 'I11-PM%'"));
        }

        [Fact]
        public void CALLAZA_m_ZaradeniePrenajatehoMajetkuVyhladanieVydajok()
        {
            CALLAZA_m_Nastavenia();
            // the goods issues of February are looked up
            CALLAZA_m_VlastnostPrenajatehoMajetku();
            // BV is pressed once with no dates to get the refusal, then again after the February
            // dates are set; BVP then starts the creation.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_ZaradeniePreMaj", "click CALLAZA_FVPM CALLAZA_BV"
                , "set CALLAZA_FVPM CALLAZA_EOD 20260201", "set CALLAZA_FVPM CALLAZA_EDO 20260228", "click CALLAZA_FVPM CALLAZA_BV", "show CALLAZA_FVPM"
                , "click CALLAZA_FVPM CALLAZA_BVP", "close CALLAZA_FVPM");
            Assert.Contains("Fill in the mandatory fields: Dátum od Dátum do", callaza_loc_sOut);
            Assert.Contains("CALLAZA_VID=1 | CALLAZA_VLAS=Vlastnosť 1 | CALLAZA_LN=1 | CALLAZA_MAT=M002", callaza_loc_sOut);
            // Issue number 2 with its date is listed under property 1.
            Assert.Contains("CALLAZA_CISV=2 | CALLAZA_DD=20260215 | CALLAZA_VID=1", callaza_loc_sOut);
            // a line without the property (M003) makes the creation ask first; the default answer (No) creates nothing
            Assert.Contains("Some goods issue lines have no leased-asset property and will be skipped. Continue?", callaza_loc_sOut);
            // No component rows were written, so the table stays empty.
            Assert.Equal("0", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MSUCA\""));
        }

        [Fact]
        public void CALLAZA_m_HromadneVyradeniePrenajatehoMajetku()
        {
            CALLAZA_m_Nastavenia();
            // no stock card yet: nothing to propose; the picker needs its period first
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_HromadneVyradeniePreMaj", "click CALLAZA_FVPPMCV CALLAZA_BNKM"
                , "click CALLAZA_FVPPMCV CALLAZA_BVSK", "click CALLAZA_FVPPMVSK CALLAZA_BN", "set CALLAZA_FVPPMVSK CALLAZA_EDOD 20260201", "set CALLAZA_FVPPMVSK CALLAZA_EDDO 20260228"
                , "select CALLAZA_FVPPMVSK CALLAZA_CTZ A", "click CALLAZA_FVPPMVSK CALLAZA_BN", "cell CALLAZA_FVPPMVSK CALLAZA_MSK CALLAZA_V 1 Y", "cell CALLAZA_FVPPMVSK CALLAZA_MSK CALLAZA_V 2 Y"
                , "click CALLAZA_FVPPMVSK 1", "click CALLAZA_FVPPMVSK 2", "click CALLAZA_FVPPMCV CALLAZA_BNKM", "click CALLAZA_FVPPMCV CALLAZA_BVCV", "show CALLAZA_FVPPMCV", "close CALLAZA_FVPPMCV");
            // Pressing BNKM before any stock card is picked gives this message.
            Assert.Contains("Enter at least one stock card to dispose of.", callaza_loc_sOut);
            // The stock card picker FVPPMVSK refuses BN until both dates are set.
            Assert.Contains("Fill in the mandatory fields: Dátum od Dátum do", callaza_loc_sOut);
            // the two issued items taken over with their issued quantities (10 + 4 frames, 5 floors)
            Assert.Contains("1: CALLAZA_IC=M001 | CALLAZA_IN=Lešenie - rám | CALLAZA_MNV=14", callaza_loc_sOut);
            Assert.Contains("2: CALLAZA_IC=M002 | CALLAZA_IN=Lešenie - podlaha | CALLAZA_MNV=5", callaza_loc_sOut);
            // EC1 shows 19.00, which equals 14 + 5, the two quantities taken over.
            Assert.Contains("CALLAZA_EC1 EDIT = 19.00", callaza_loc_sOut);
            // no leased card has these items as components: nothing proposed, no partial disposal
            Assert.Contains("CALLAZA_MMJK MATRIX 0 rows", callaza_loc_sOut);
            // The summary after BVCV reports zero cards, zero created and zero not created.
            Assert.Contains("Cards: 0, partial disposals created: 0, not created: 0.", callaza_loc_sOut);

            // a leased card with 14 frames is proposed; a marked row with quantity 0 or amount 0 is refused, a good row goes on
            CALLAZA_m_VlastnostPrenajatehoMajetku();
            // A leased card of kind 'P' valued 700 is written straight to the table, with one
            // component row for 14 units of M001 at 700, so the proposal has a card to offer.
            callaza_i_clsFixture.CALLAZA_m_Value("INSERT INTO \"@CALLAZA_MEM\" (\"Code\", \"Name\", \"U_CALLAZA_PEM\", \"U_CALLAZA_IC\", \"U_CALLAZA_DOM\", \"U_CALLAZA_OCM\") VALUES ('90000001', '90000001', 'P', 'P-1', 20260201, 700)");
            callaza_i_clsFixture.CALLAZA_m_Value("INSERT INTO \"@CALLAZA_MSUCA\" (\"Code\", \"Name\", \"U_CALLAZA_EM\", \"U_CALLAZA_KOD\", \"U_CALLAZA_MNZA\", \"U_CALLAZA_SUMA\") VALUES ('90000001', '90000001', '90000001', 'M001', 14, 700)");
            // Quantity 0, then amount 0, then amount 250 are tried on the proposed row, with one
            // BVCV press each.
            callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_HromadneVyradeniePreMaj", "click CALLAZA_FVPPMCV CALLAZA_BVSK", "set CALLAZA_FVPPMVSK CALLAZA_EDOD 20260201"
                , "set CALLAZA_FVPPMVSK CALLAZA_EDDO 20260228", "select CALLAZA_FVPPMVSK CALLAZA_CTZ A", "click CALLAZA_FVPPMVSK CALLAZA_BN", "cell CALLAZA_FVPPMVSK CALLAZA_MSK CALLAZA_V 1 Y"
                , "click CALLAZA_FVPPMVSK 1", "click CALLAZA_FVPPMCV CALLAZA_BNKM", "cell CALLAZA_FVPPMCV CALLAZA_MMJK CALLAZA_V 1 Y", "cell CALLAZA_FVPPMCV CALLAZA_MMJK CALLAZA_MNV2 1 0"
                , "click CALLAZA_FVPPMCV CALLAZA_BVCV", "cell CALLAZA_FVPPMCV CALLAZA_MMJK CALLAZA_MNV2 1 5", "cell CALLAZA_FVPPMCV CALLAZA_MMJK CALLAZA_SUMV 1 0", "click CALLAZA_FVPPMCV CALLAZA_BVCV"
                , "cell CALLAZA_FVPPMCV CALLAZA_MMJK CALLAZA_SUMV 1 250", "click CALLAZA_FVPPMCV CALLAZA_BVCV", "close CALLAZA_FVPPMCV");
            // The inserted rows are removed before the asserts, so a failed assert does not leave
            // the card behind for later tests.
            callaza_i_clsFixture.CALLAZA_m_Value("DELETE FROM \"@CALLAZA_MSUCA\" WHERE \"Code\" = '90000001'");
            callaza_i_clsFixture.CALLAZA_m_Value("DELETE FROM \"@CALLAZA_MEM\" WHERE \"Code\" = '90000001'");
            // The three refusals match the three tries: quantity 0, amount 0, and finally the
            // disposal date, which was never set.
            Assert.Contains("Stock card M001: enter the quantity to dispose of on the selected cards.", callaza_loc_sOut);
            Assert.Contains("Stock card M001: enter the amount to dispose of on the selected cards.", callaza_loc_sOut);
            Assert.Contains("Stock card M001: enter the disposal date on the selected cards.", callaza_loc_sOut);
        }

        [Fact]
        public void CALLAZA_m_KartaKMZodpovednaOsobaPrilohy()
        {
            CALLAZA_m_Nastavenia();
            // The card is saved first so the person is attached to a stored card.
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_EvidenciaKM", "menu 1282", "set CALLAZA_FDPKM CALLAZA_ENM I11-KMO Skrina"
                , "set CALLAZA_FDPKM CALLAZA_EDOM 20260305", "set CALLAZA_FDPKM CALLAZA_EOCM 80", "click CALLAZA_FDPKM 1");
            // the responsible person is entered in its code list and picked for the card, which is saved with it
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FDPKM CALLAZA_BOZ", "click CALLAZA_FZOZ CALLAZA_B6"
                , "set CALLAZA_FDOZ CALLAZA_EKOZ 00I11", "set CALLAZA_FDOZ CALLAZA_ENOZ Eva Mala", "click CALLAZA_FDOZ 1"
                , "click CALLAZA_FZOZ CALLAZA_MMOZ 1 Col1", "set CALLAZA_FZOZ CALLAZA_EIADZ 20260310", "click CALLAZA_FZOZ CALLAZA_B1", "click CALLAZA_FDPKM 1"
                , "click CALLAZA_FDPKM CALLAZA_FPR", "rclick CALLAZA_FDPKM CALLAZA_MPR 0 PRCol0 menu CALLAZA_1292", "show CALLAZA_FZPR", "close CALLAZA_FZPR", "close CALLAZA_FDPKM");
            // The right-click menu on the attachments matrix opens the attachment form FZPR.
            Assert.Contains("form opened: CALLAZA_FZPR", callaza_loc_sOut);
            // Code, name and date are joined with '|' into one value so a single query checks all
            // three; the date is cast to text for the join.
            Assert.Equal("00I11|Eva Mala|20260310", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_KOZ\" || '|' || \"U_CALLAZA_OZM\" || '|' || CAST(\"U_CALLAZA_IADZ\" AS TEXT) FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_NM\" = 'I11-KMO Skrina'"));
        }

        [Fact]
        public void CALLAZA_m_PrenajatyMajetokNaHraniciDemaUkazeSpravuDema()
        {
            CALLAZA_m_Nastavenia();
            // leased cards are added up to the demo limit; the leased-asset menus then show the demo refusal
            int callaza_loc_iPocet = int.Parse(callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MEM\""));
            // The finally removes the DEMO-PM cards even when an assert fails, so later tests do
            // not start at the limit.
            try
            {
                callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_PrenajomMajetku");
                // Cards are added from the current count of all cards, which includes those of
                // earlier tests, up to CALLAZA_c_iMaxKarty; with 7 cards present and a limit of
                // 20, 13 more are saved.
                for (int i = callaza_loc_iPocet; i < CALLAZA.CALLAZA_DEMO.CALLAZA_c_iMaxKarty; i++)
                    callaza_i_clsFixture.CALLAZA_m_Run("menu 1282", "set CALLAZA_FDPPM CALLAZA_ENM DEMO-PM " + i, "set CALLAZA_FDPPM CALLAZA_EIC DEMO-PM" + i, "click CALLAZA_FDPPM 1");
                callaza_i_clsFixture.CALLAZA_m_Run("close CALLAZA_FDPPM");
                // Both menus are tried once the limit is reached.
                string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaPreMaj", "menu CALLAZA_MJ_PrenajomMajetku");
                // One demo message per menu, hence two.
                Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(callaza_loc_sOut, "msgbox: MAJETOK in demo mode: the register can hold at most 20 asset cards.").Count);
                Assert.DoesNotContain("form opened", callaza_loc_sOut);
            }
            finally
            {
                callaza_i_clsFixture.CALLAZA_m_Value("DELETE FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" LIKE 'DEMO-PM%'");
            }
        }

        [Fact]
        public void CALLAZA_m_KartaPrenajatehoMajetkuZodpovednaOsoba()
        {
            CALLAZA_m_Nastavenia();
            // the person entered in FZOZ and picked there is written into the leased-asset card, which saves it
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_PrenajomMajetku", "menu 1282", "set CALLAZA_FDPPM CALLAZA_ENM PMO Lesenie"
                , "set CALLAZA_FDPPM CALLAZA_EIC PMO1", "click CALLAZA_FDPPM CALLAZA_BOZ", "click CALLAZA_FZOZ CALLAZA_B6"
                , "set CALLAZA_FDOZ CALLAZA_EKOZ 00PMO", "set CALLAZA_FDOZ CALLAZA_ENOZ Jan Novy", "click CALLAZA_FDOZ 1", "show CALLAZA_FZOZ");
            // The person's row is looked up by its code, since the code list also holds persons
            // entered by other tests.
            string callaza_loc_sRiadok = System.Text.RegularExpressions.Regex.Match(callaza_loc_sOut, @"(\d+): Col1=00PMO ").Groups[1].Value;
            // Picking the row and pressing B1 returns the person to FDPPM, whose save then stores
            // it.
            callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FZOZ CALLAZA_MMOZ " + callaza_loc_sRiadok + " Col1", "click CALLAZA_FZOZ CALLAZA_B1", "click CALLAZA_FDPPM 1", "close CALLAZA_FDPPM");
            // Code and name, joined with '|', are checked on the card found by its inventory
            // number.
            Assert.Equal("00PMO|Jan Novy", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_KOZ\" || '|' || \"U_CALLAZA_OZM\" FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" = 'PMO1'"));
        }
    }
}
