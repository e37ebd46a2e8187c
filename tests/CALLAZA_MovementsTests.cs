/*
 * Checks the movement forms opened from a long-term asset card by sending typed command lines to
 * the shared fixture and asserting on the transcript it returns. Each test first builds its card,
 * either through CALLAZA_m_NovaKarta or through its own settings lines, and the card form FDPDM is
 * left open. The next batch then clicks a movement button on that form, fills the movement form,
 * saves or posts it, and closes both forms. CALLAZA_m_Value queries on the journal tables (OJDT,
 * JDT1) and the add-on tables read back what the saves left. Every test uses its own inventory
 * number, so its queries match only its own rows.
 */
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>
    /// Movement forms opened from a long-term asset card and their posting. Disposal (FDPDMV) and partial disposal
    /// (FDPDMCV) open only for a card with a posted placement into use (BAV, BCV) or from a saved disposal row.
    /// </summary>
    [Collection("AddOn")]
    public class CALLAZA_MovementsTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        /// <summary>
        /// One fixture instance is shared by every test in this class. Settings, cards and journal
        /// entries left by one test stay visible to the others.
        /// </summary>
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        /// <summary>
        /// xUnit passes the class fixture into each test instance, and the constructor only keeps
        /// it.
        /// </summary>
        public CALLAZA_MovementsTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        #region Helpers

        /// <summary>Settings, posting settings and a new card with the given inventory number, as a person types them; the card stays open.</summary>
        private void CALLAZA_m_NovaKarta(string callaza_a_sIC)
        {
            // The settings period 20260101–20261231 is saved before the card, so the movement
            // dates the tests use (March to May 2026) fall inside it. The batch stops after saving
            // the card and leaves FDPDM open, so the caller's next lines continue on the same
            // card.
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS"
                , "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "click CALLAZA_FDMJNAS 1"
                , "close CALLAZA_FDMJNAS"
                , "menu CALLAZA_MJ_NastavenieUctovania"
                , "set CALLAZA_FDMNUC CALLAZA_H1SM Y"
                , "click CALLAZA_FDMNUC 1"
                , "close CALLAZA_FDMNUC"
                , "menu CALLAZA_MJ_KartaDM"
                , "menu 1282"
                , "set CALLAZA_FDPDM CALLAZA_EIC " + callaza_a_sIC
                , "set CALLAZA_FDPDM CALLAZA_ENM Notebook " + callaza_a_sIC
                , "select CALLAZA_FDPDM CALLAZA_COS 2"
                , "select CALLAZA_FDPDM CALLAZA_COM R"
                , "click CALLAZA_FDPDM 1");
        }

        #endregion

        /// <summary>
        /// Covers an acquisition that is refused without accounts, then completed through the
        /// account picker, saved and posted. A reversal is then attempted on the posted
        /// acquisition.
        /// </summary>
        [Fact]
        public void CALLAZA_m_AcquisitionSavedPostedIntoJournalEntry()
        {
            CALLAZA_m_NovaKarta("INV10O");
            // The first save has no accounts and is refused. The debit account then comes from the
            // first row of the FZUO picker, and the credit account is typed. Each "answer 1" is
            // queued before the click that raises a question. A "show" runs between posting and
            // reversal, so the posted check box is captured while the posting still stands.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FDPDM CALLAZA_BAO"
                , "set CALLAZA_FDPDMO CALLAZA_EDOM 20260315"
                , "select CALLAZA_FDPDMO CALLAZA_CSOM B"
                , "set CALLAZA_FDPDMO CALLAZA_EOCM 1500"
                , "click CALLAZA_FDPDMO 1"                       // accounts missing
                , "click CALLAZA_FDPDMO CALLAZA_BMD"             // picker FZUO: the acquisition account
                , "click CALLAZA_FZUO CALLAZA_MCIS 1 Col0"
                , "click CALLAZA_FZUO 1"
                , "set CALLAZA_FDPDMO CALLAZA_EDAL 321000"
                , "click CALLAZA_FDPDMO 1"
                , "click CALLAZA_FDPDMO CALLAZA_BZP"
                , "answer 1"
                , "click CALLAZA_FDPUC CALLAZA_BZAU"
                , "show CALLAZA_FDPDMO"
                , "click CALLAZA_FDPDMO CALLAZA_BSP"             // reversal: its card procedure is absent on the stand-in
                , "answer 1"
                , "click CALLAZA_FDPUC CALLAZA_BZAU"
                , "close CALLAZA_FDPDMO"
                , "close CALLAZA_FDPDM");
            // The refusal lists both account fields in one message.
            Assert.Contains("Fill in the mandatory fields: Účet MD Účet DAL", callaza_loc_sOut);
            // The reversal ends in a message box raised by the reversal procedure. The later
            // asserts show that the posting stays in place.
            Assert.Contains("msgbox: sp_CALLAZA_MJ_StornoKartaMajetku:", callaza_loc_sOut);
            Assert.Contains("CALLAZA_HPZAU CHECK_BOX = Y", callaza_loc_sOut);
            // The posting writes a journal entry whose memo ends with the inventory number, and
            // this lookup uses that memo to find the entry's TransId.
            string callaza_loc_sTrans = callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"TransId\" FROM \"OJDT\" WHERE \"Memo\" = 'Obstaranie majetku INV10O'");
            // The picker's first row gave 042000. Both sides of the entry carry the typed 1500:
            // 1500 debit on 042000 and 1500 credit on 321000.
            Assert.Equal("1500", callaza_i_clsFixture.CALLAZA_m_Value("SELECT CAST(\"Debit\" AS INT) FROM \"JDT1\" WHERE \"TransId\" = " + callaza_loc_sTrans + " AND \"Account\" = '042000'"));
            Assert.Equal("1500", callaza_i_clsFixture.CALLAZA_m_Value("SELECT CAST(\"Credit\" AS INT) FROM \"JDT1\" WHERE \"TransId\" = " + callaza_loc_sTrans + " AND \"Account\" = '321000'"));
            // The acquisition movement row (type O) is joined to its card through U_CALLAZA_EM =
            // card Code, and it stays flagged as posted.
            Assert.Equal("Y", callaza_i_clsFixture.CALLAZA_m_Value("SELECT P.\"U_CALLAZA_PZAU\" FROM \"@CALLAZA_MPOH\" P JOIN \"@CALLAZA_MEM\" E ON E.\"Code\" = P.\"U_CALLAZA_EM\" WHERE E.\"U_CALLAZA_IC\" = 'INV10O' AND P.\"U_CALLAZA_PPOH\" = 'O'"));
        }

        /// <summary>
        /// Covers an acquisition whose price comes from a picked document rather than being typed.
        /// </summary>
        [Fact]
        public void CALLAZA_m_AcquisitionDocumentsGiveThePrice()
        {
            CALLAZA_m_NovaKarta("INV10D");
            // "answer 2" is queued before the first save, so the zero-price question is answered
            // No and nothing is saved. "answer 1" then lets the second save through at price 0. In
            // the FZDOK picker, the first OK is clicked with no row marked. The second OK is
            // clicked after the first row's Col1 is clicked, and that document sets the price.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FDPDM CALLAZA_BAO"
                , "set CALLAZA_FDPDMO CALLAZA_EDOM 20260315"
                , "select CALLAZA_FDPDMO CALLAZA_CSOM A"
                , "answer 2"
                , "click CALLAZA_FDPDMO 1"                       // price 0: the user declines to save
                , "answer 1"
                , "click CALLAZA_FDPDMO 1"
                , "click CALLAZA_FDPDMO CALLAZA_BPD"
                , "set CALLAZA_FZDOK CALLAZA_EDUOD 20240101"
                , "click CALLAZA_FZDOK CALLAZA_BAZ"
                , "click CALLAZA_FZDOK 1"                        // no document selected
                , "click CALLAZA_FDPDMO CALLAZA_BPD"
                , "set CALLAZA_FZDOK CALLAZA_EDUOD 20240101"
                , "click CALLAZA_FZDOK CALLAZA_BAZ"
                , "click CALLAZA_FZDOK CALLAZA_MDOK 1 Col1"
                , "click CALLAZA_FZDOK 1"
                , "show CALLAZA_FDPDMO"
                , "close CALLAZA_FDPDMO"
                , "close CALLAZA_FDPDM");
            // The transcript records both the question and the queued answer that declined it.
            Assert.Contains("The acquisition price is 0. Save the acquisition anyway? [&Yes, &No] -> 2", callaza_loc_sOut);
            Assert.Contains("msgbox: Select the document the marked items belong to.", callaza_loc_sOut);
            // Clicking OK in the picker with no row marked must give the message above and must
            // not raise an index error.
            Assert.DoesNotContain("Index was out of range", callaza_loc_sOut);
            // The picked document's price, 1200, appears on the open form and is also stored on
            // the card.
            Assert.Contains("CALLAZA_EOCM EDIT = 1200", callaza_loc_sOut);
            Assert.Equal("1200", callaza_i_clsFixture.CALLAZA_m_Value("SELECT CAST(E.\"U_CALLAZA_OCM\" AS INT) FROM \"@CALLAZA_MEM\" E WHERE E.\"U_CALLAZA_IC\" = 'INV10D'"));
            // The card gets exactly one document link row in @CALLAZA_MHD, from the one picked
            // document.
            Assert.Equal("1", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MHD\" H JOIN \"@CALLAZA_MEM\" E ON E.\"Code\" = H.\"U_CALLAZA_EM\" WHERE E.\"U_CALLAZA_IC\" = 'INV10D'"));
        }

        /// <summary>
        /// Covers an acquisition saved with typed accounts, a delete that fails, and a placement
        /// that is refused and then rolled back.
        /// </summary>
        [Fact]
        public void CALLAZA_m_PlacementSaveEndsInTheMissingProcedure()
        {
            CALLAZA_m_NovaKarta("INV10Z");
            // The delete with BVP fails, and the "forms" line then shows that FDPDMO is still
            // open. The placement form opened by BAZ is saved once without an accounting method.
            // It is then filled with method 1, rate 25 and four accounts, and saved again.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FDPDM CALLAZA_BAO"
                , "set CALLAZA_FDPDMO CALLAZA_EDOM 20260315"
                , "select CALLAZA_FDPDMO CALLAZA_CSOM B"
                , "set CALLAZA_FDPDMO CALLAZA_EOCM 900"
                , "set CALLAZA_FDPDMO CALLAZA_EMD 022000"
                , "set CALLAZA_FDPDMO CALLAZA_EDAL 321000"
                , "click CALLAZA_FDPDMO 1"
                , "answer 1"
                , "click CALLAZA_FDPDMO CALLAZA_BVP"             // delete: its procedure is absent on the stand-in
                , "forms"
                , "close CALLAZA_FDPDMO"
                , "click CALLAZA_FDPDM CALLAZA_BAZ"
                , "set CALLAZA_FDPDMZ CALLAZA_EDZM 20260401"
                , "select CALLAZA_FDPDMZ CALLAZA_COM R"
                , "select CALLAZA_FDPDMZ CALLAZA_COS 2"
                , "click CALLAZA_FDPDMZ 1"                       // accounting method missing
                , "select CALLAZA_FDPDMZ CALLAZA_CUP 1"
                , "set CALLAZA_FDPDMZ CALLAZA_EPDR 25"
                , "set CALLAZA_FDPDMZ CALLAZA_EMD 022000"
                , "set CALLAZA_FDPDMZ CALLAZA_EDAL 042000"
                , "set CALLAZA_FDPDMZ CALLAZA_EMDO 551000"
                , "set CALLAZA_FDPDMZ CALLAZA_EDO 082000"
                , "click CALLAZA_FDPDMZ 1"
                , "show CALLAZA_FDPDMZ"
                , "close CALLAZA_FDPDMZ"
                , "close CALLAZA_FDPDM");
            // The delete stops at a message box raised by the delete procedure.
            Assert.Contains("msgbox: sp_CALLAZA_MJ_DeleteObstaranieDM:", callaza_loc_sOut);
            // The open form's id carries a numeric suffix, so only the prefix and the digits are
            // matched.
            Assert.Matches(@"forms: CALLAZA_FDPDMO_\d+ ", callaza_loc_sOut);
            Assert.Contains("Fill in the mandatory fields: Spôsob účtovného odpisovania", callaza_loc_sOut);
            // The placement form shows COS 2, the value selected on it before the save.
            Assert.Contains("CALLAZA_COS COMBO_BOX = 2", callaza_loc_sOut);
            // the save runs sp_CALLAZA_MJ_VypocetNaKarte in its transaction: absent on the stand-in, so it is rolled back
            Assert.Contains("msgbox: sp_CALLAZA_MJ_VypocetNaKarte:", callaza_loc_sOut);
            // After the rollback the form stays in update mode, so the typed values are kept for
            // another save.
            Assert.Contains("[fm_UPDATE_MODE", callaza_loc_sOut);
            // The rolled-back save leaves no placement row (type Z) for the card.
            Assert.Equal("0", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MPOH\" P JOIN \"@CALLAZA_MEM\" E ON E.\"Code\" = P.\"U_CALLAZA_EM\" WHERE E.\"U_CALLAZA_IC\" = 'INV10Z' AND P.\"U_CALLAZA_PPOH\" = 'Z'"));
            // The acquisition row (type O) is still there, because the delete never went through.
            Assert.Equal("1", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MPOH\" P JOIN \"@CALLAZA_MEM\" E ON E.\"Code\" = P.\"U_CALLAZA_EM\" WHERE E.\"U_CALLAZA_IC\" = 'INV10Z' AND P.\"U_CALLAZA_PPOH\" = 'O'"));
        }

        /// <summary>
        /// Disposal and partial disposal must both be refused for a card that has no acquisition.
        /// </summary>
        [Fact]
        public void CALLAZA_m_DisposalRefusedWithoutPostedPlacement()
        {
            // This test does not call CALLAZA_m_NovaKarta. It saves the period and the E5D/E6D
            // posting settings, and the card is created below without any movement.
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS"
                , "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "click CALLAZA_FDMJNAS 1"
                , "close CALLAZA_FDMJNAS"
                , "menu CALLAZA_MJ_NastavenieUctovania"
                , "set CALLAZA_FDMNUC CALLAZA_E5D 022"
                , "set CALLAZA_FDMNUC CALLAZA_E6D 541"
                , "click CALLAZA_FDMNUC 1"
                , "close CALLAZA_FDMNUC");
            // The card is saved, and then both disposal buttons are clicked. The "forms" line
            // lists every open form, which the negative asserts below rely on.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_KartaDM"
                , "menu 1282"
                , "set CALLAZA_FDPDM CALLAZA_EIC INV10V"
                , "set CALLAZA_FDPDM CALLAZA_ENM Lis INV10V"
                , "select CALLAZA_FDPDM CALLAZA_COS 2"
                , "select CALLAZA_FDPDM CALLAZA_COM R"
                , "click CALLAZA_FDPDM 1"
                , "click CALLAZA_FDPDM CALLAZA_BAV"             // disposal: no acquisition yet
                , "click CALLAZA_FDPDM CALLAZA_BCV"             // partial disposal: the same check, its own text
                , "forms"
                , "close CALLAZA_FDPDM");

            Assert.Contains("msgbox: The card has no acquisition movement yet.", callaza_loc_sOut);
            Assert.Contains("msgbox: Partial disposal cannot be added:the card has no acquisition movement.", callaza_loc_sOut);
            // The disposal form types never appear in the "forms" listing, so neither form was
            // opened.
            Assert.DoesNotContain("(CALLAZA_FDPDMV)", callaza_loc_sOut);
            Assert.DoesNotContain("(CALLAZA_FDPDMCV)", callaza_loc_sOut);
            // Both refusals are message boxes, and no error is raised.
            Assert.DoesNotContain("error:", callaza_loc_sOut);
        }

        [Fact]
        public void CALLAZA_m_SavedDisposalPostedIntoJournalEntries()
        {
            // posting settings (disposal and residual value accounts), a posting class typed in its code list (opened for another
            // chart of accounts), a card in that class
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101", "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "set CALLAZA_FDMJNAS CALLAZA_HIUO Y", "click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS"
                , "menu CALLAZA_MJ_SystCLTriedyUctovania", "set CALLAZA_FZMTUE CALLAZA_EC3 T10", "set CALLAZA_FZMTUE CALLAZA_EC4 Stroje", "set CALLAZA_FZMTUE CALLAZA_EC5 082000"
                , "set CALLAZA_FZMTUE CALLAZA_EC6 551000", "click CALLAZA_FZMTUE CALLAZA_BPR", "close CALLAZA_FZMTUE"
                , "menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_HIUO N", "click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS"
                , "menu CALLAZA_MJ_NastavenieUctovania", "set CALLAZA_FDMNUC CALLAZA_E5D 022", "set CALLAZA_FDMNUC CALLAZA_E6D 541", "click CALLAZA_FDMNUC 1", "close CALLAZA_FDMNUC");
            // HIUO was set back to N before this card is made. The class T10 typed while HIUO was
            // Y can still be selected for the card on the next line.
            CALLAZA_m_NovaKarta("INV10VZ");
            callaza_i_clsFixture.CALLAZA_m_Run("select CALLAZA_FDPDM CALLAZA_CTU T10", "click CALLAZA_FDPDM 1");
            // the posted placement and the saved disposal (20.5.2026, liquidation) as their saves leave them: both saves end in the card
            // procedure sp_CALLAZA_MJ_VypocetNaKarte, absent on the stand-in
            string callaza_loc_sPoh = "INSERT INTO \"@CALLAZA_MPOH\" (\"Code\", \"Name\", \"U_CALLAZA_POH\", \"U_CALLAZA_EM\", \"U_CALLAZA_DPOH\", \"U_CALLAZA_PPOH\", \"U_CALLAZA_SUMA\", \"U_CALLAZA_SVCM\""
                + ", \"U_CALLAZA_MENA\", \"U_CALLAZA_PZAU\", \"U_CALLAZA_MD\", \"U_CALLAZA_DAL\", \"U_CALLAZA_MDO\", \"U_CALLAZA_DO\") SELECT K.C, K.C, K.C, E.\"Code\", {0}, 1500, 1500, 'EUR', {1}"
                + " FROM \"@CALLAZA_MEM\" E, (SELECT printf('%08d', MAX(CAST(\"Code\" AS INT)) + 1) AS C FROM \"@CALLAZA_MPOH\") K WHERE E.\"U_CALLAZA_IC\" = 'INV10VZ'";
            // In the insert template, {0} receives the date and the movement type, and {1}
            // receives the posted flag and four accounts. The next Code is the highest existing
            // Code plus 1, zero-padded to 8 digits with printf. For example, if the highest Code
            // is 00000007, the new row gets 00000008 as its Code, Name and U_CALLAZA_POH. This row
            // is the posted placement.
            callaza_i_clsFixture.CALLAZA_m_Value(string.Format(callaza_loc_sPoh, "'20260401', 'Z'", "'Y', '022000', '042000', '551000', '082000'"));
            // The disposal row is saved but not posted. Its accounts are MD 082000, DAL 022000,
            // MDO 541000 and DO 082000.
            callaza_i_clsFixture.CALLAZA_m_Value(string.Format(callaza_loc_sPoh, "'20260520', 'V'", "'N', '082000', '022000', '541000', '082000'"));
            // The card's price fields are set to the same 1500 as the movement rows.
            callaza_i_clsFixture.CALLAZA_m_Value("UPDATE \"@CALLAZA_MEM\" SET \"U_CALLAZA_CM\" = 1500, \"U_CALLAZA_ZCM\" = 1500, \"U_CALLAZA_SVM\" = 'F' WHERE \"U_CALLAZA_IC\" = 'INV10VZ'");
            // OP opens the card's movement list. The second grid row, the disposal inserted
            // second, is clicked and then double-clicked to open FDPDMV. BZP starts the posting,
            // the question is answered Yes, and BZAU in FDPUCV posts it.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FDPDM CALLAZA_OP", "click CALLAZA_FDPDM CALLAZA_MPOH 2 PCol1", "dblclick CALLAZA_FDPDM CALLAZA_MPOH 2 PCol1"
                , "click CALLAZA_FDPDMV CALLAZA_BZP", "answer 1", "click CALLAZA_FDPUCV CALLAZA_BZAU", "close CALLAZA_FDPDMV", "close CALLAZA_FDPDM");
            Assert.Contains("msgbox: The disposal was posted.", callaza_loc_sOut);
            // Each line is shown as its account and its debit minus credit, so a positive value is
            // a debit. The four lines are the disposal row's two account pairs, each balanced at
            // 1500: 082000/022000 and 541000/082000. The memo LIKE pattern accepts any text
            // between the prefix and the inventory number.
            Assert.Equal("082000 1500|022000 -1500|541000 1500|082000 -1500", callaza_i_clsFixture.CALLAZA_m_Value("SELECT GROUP_CONCAT(L.\"Account\" || ' ' || CAST(L.\"Debit\" - L.\"Credit\" AS INT), '|')"
                + " FROM \"JDT1\" L JOIN \"OJDT\" J ON J.\"TransId\" = L.\"TransId\" WHERE J.\"Memo\" LIKE 'Vyradenie majetku%INV10VZ'"));
        }
    }
}
