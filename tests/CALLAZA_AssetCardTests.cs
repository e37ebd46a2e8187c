/*
 * Drives the asset card form and the forms it opens by typed client lines, then checks both the
 * printed output and the rows in the company database. Every call goes through the class fixture:
 * CALLAZA_m_Run returns only what was printed during that call, and CALLAZA_m_Value reads the
 * first column of a query's first row, or "" for none. Helpers type the menu's settings once per
 * company, add or find the shared card I9-A, and wait for output printed by a dialog's own thread.
 * Cards added by one test stay in the company for the next, and tests that change company settings
 * reset them in finally blocks.
 */
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>
    /// The long-term asset card (menu CALLAZA_MJ_KartaDM, form FDPDM) and the forms it opens,
    /// driven by typed lines; the menu's guards (settings, posting rules) are met through the settings forms.
    /// </summary>
    [Collection("AddOn")]
    public class CALLAZA_AssetCardTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        /// <summary>
        /// One fixture instance serves every test of this class, so rows written and forms left
        /// open by one test carry over into the next.
        /// </summary>
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        /// <summary>
        /// xUnit passes in the class fixture, which it creates once before the first test of the
        /// class.
        /// </summary>
        public CALLAZA_AssetCardTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        #region Helpers

        /// <summary>
        /// Returns only the text printed while these lines ran, because the fixture clears its
        /// buffer under its lock before running them.
        /// </summary>
        private string CALLAZA_m_Run(params string[] callaza_a_asLines)
        {
            return callaza_i_clsFixture.CALLAZA_m_Run(callaza_a_asLines);
        }

        /// <summary>The menu's guards: add-on settings (period) and posting rules, typed into their forms.</summary>
        private void CALLAZA_m_Nastavenia()
        {
            // Only the row count of @CALLAZA_MNUC is checked, and it comes back as text; while it
            // is nonzero neither settings form is typed again, including the period form.
            if (callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MNUC\"") == "0")
            {
                // Each form is saved with its button "1" and then closed; the period is typed as
                // yyyyMMdd, 20260101 to 20261231.
                CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101", "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                    , "click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS"
                    , "menu CALLAZA_MJ_NastavenieUctovania", "set CALLAZA_FDMNUC CALLAZA_E1D 321000", "set CALLAZA_FDMNUC CALLAZA_E2D 042000"
                    , "click CALLAZA_FDMNUC 1", "close CALLAZA_FDMNUC");
            }
        }

        /// <summary>Opens the card form and adds a card (add mode, demo check, "1"); the form stays open on it.</summary>
        private string CALLAZA_m_NovaKarta(string callaza_a_sIC, string callaza_a_sNazov)
        {
            // The guard helper runs before every new card and costs only one query once the
            // settings exist.
            CALLAZA_m_Nastavenia();
            // Menu 1282 puts the card form in add mode before the fields are typed; the returned
            // text lets callers inspect the messages printed while saving.
            return CALLAZA_m_Run("menu CALLAZA_MJ_KartaDM", "menu 1282", "set CALLAZA_FDPDM CALLAZA_EIC " + callaza_a_sIC
                , "set CALLAZA_FDPDM CALLAZA_ENM " + callaza_a_sNazov, "click CALLAZA_FDPDM 1");
        }

        /// <summary>The card the tests share (I9-A, no movements): added the first time, else found; the form stays open on it.</summary>
        private void CALLAZA_m_Karta()
        {
            // An empty Code means no card has inventory number I9-A yet, so the first test that
            // needs it adds the card and later ones find it.
            if (CALLAZA_m_KodKarty("I9-A") == "")
            {
                // The output of the add is not needed here; the card form stays open on the new
                // card.
                CALLAZA_m_NovaKarta("I9-A", "Stol");
            }
            else
            {
                // Menu 1281 is find mode: combo choice 1, the typed number and Enter fill the
                // match list, and BFIND loads the selected match into the card form.
                CALLAZA_m_Run("menu CALLAZA_MJ_KartaDM", "menu 1281", "select CALLAZA_FIND CALLAZA_CFIND 1", "set CALLAZA_FIND CALLAZA_EFIND I9-A"
                    , "key CALLAZA_FIND CALLAZA_EFIND 13", "click CALLAZA_FIND CALLAZA_BFIND");
            }
        }

        /// <summary>
        /// Runs the lines and waits (up to 20 s) until the condition holds on what the client printed: the
        /// attachment dialog (FZPR BA) runs on a thread of its own, which goes on after the lines are done.
        /// </summary>
        private string CALLAZA_m_RunAndWait(System.Func<string, bool> callaza_a_Done, params string[] callaza_a_asLines)
        {
            // TextWriter.Synchronized makes each write lock the returned wrapper, which is why the
            // reads below lock that same object before reading the StringWriter beneath it.
            System.IO.StringWriter callaza_loc_sw = new System.IO.StringWriter();
            System.IO.TextWriter callaza_loc_twSync = System.IO.TextWriter.Synchronized(callaza_loc_sw);
            // The fixture's writer is kept so it can be put back in finally.
            System.IO.TextWriter callaza_loc_twOld = System.Console.Out;
            System.Console.SetOut(callaza_loc_twSync);
            try
            {
                // The fixture's returned text is ignored: the console now points at the local
                // writer, so the fixture's buffer receives none of these lines.
                CALLAZA_m_Run(callaza_a_asLines);
                // SpinUntil gives up after 20000 ms without throwing; the method then returns
                // whatever was printed and leaves the verdict to the caller's asserts.
                System.Threading.SpinWait.SpinUntil(() => { lock (callaza_loc_twSync) return callaza_a_Done(callaza_loc_sw.ToString()); }, 20000);
                // The final read holds the same lock, so a write in progress from the dialog
                // thread is not cut in half.
                lock (callaza_loc_twSync) return callaza_loc_sw.ToString();
            }
            finally
            {
                // Putting the fixture's writer back in finally keeps later runs printing into the
                // fixture's buffer even when a line throws.
                System.Console.SetOut(callaza_loc_twOld);
            }
        }

        /// <summary>
        /// Returns the Code of the card with this inventory number, or "" when no card has it; the
        /// number is placed inside single quotes in the SQL text.
        /// </summary>
        private string CALLAZA_m_KodKarty(string callaza_a_sIC)
        {
            return callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"Code\" FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" = '" + callaza_a_sIC + "'");
        }

        #endregion

        [Fact]
        public void CALLAZA_m_CardSaveStopsOnAnEmptyNameThenWritesTheCard()
        {
            CALLAZA_m_Nastavenia();
            // Only the inventory number is typed, so the save meets an empty name.
            string callaza_loc_sOut = CALLAZA_m_Run("menu CALLAZA_MJ_KartaDM", "menu 1282", "set CALLAZA_FDPDM CALLAZA_EIC I9-SAVE", "click CALLAZA_FDPDM 1");
            // the inventory number comes from a stored procedure the stand-in database has not
            Assert.Contains("msgbox: sp_CALLAZA_MJ_GetINVCislo", callaza_loc_sOut);
            Assert.Contains("msgbox: Fill in the mandatory fields: Nazov majetku", callaza_loc_sOut);
            // While the name is missing, no card with number I9-SAVE is written.
            Assert.Equal("", CALLAZA_m_KodKarty("I9-SAVE"));

            // The form is still in add mode with the number typed, so filling the name and
            // pressing "1" again adds the card.
            CALLAZA_m_Run("set CALLAZA_FDPDM CALLAZA_ENM Notebook", "click CALLAZA_FDPDM 1", "close CALLAZA_FDPDM");
            // One concatenated value checks three fields at once; D and 1 are the values the card
            // holds without those fields being typed here.
            Assert.Equal("Notebook|D|1", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_NM\" || '|' || \"U_CALLAZA_PEM\" || '|' || \"U_CALLAZA_STAT\" FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" = 'I9-SAVE'"));
        }

        [Fact]
        public void CALLAZA_m_FindStepsThroughTheMatchesAndLoadsTheChosenCard()
        {
            // Both numbers share the prefix I9-F, so one search finds two matches.
            CALLAZA_m_NovaKarta("I9-F1", "Lavica");
            CALLAZA_m_Run("close CALLAZA_FDPDM");
            CALLAZA_m_NovaKarta("I9-F2", "Lampa");
            // The lowercase search text must still match both numbers; each "show CALLAZA_FIND"
            // prints the match rows with an asterisk on the selected one.
            string callaza_loc_sOut = CALLAZA_m_Run("close CALLAZA_FDPDM", "menu CALLAZA_MJ_KartaDM", "menu 1281"
                , "select CALLAZA_FIND CALLAZA_CFIND 1", "set CALLAZA_FIND CALLAZA_EFIND i9-f", "key CALLAZA_FIND CALLAZA_EFIND 13"
                , "click CALLAZA_FIND CALLAZA_BNX", "show CALLAZA_FIND", "click CALLAZA_FIND CALLAZA_BPR", "show CALLAZA_FIND"
                , "click CALLAZA_FIND CALLAZA_BFIND", "show CALLAZA_FDPDM", "close CALLAZA_FDPDM");
            // Enter selects the first match, BNX the next, BPR the one before it
            Assert.Matches(@"\d+\*: Col1=\d+ \| Col2=I9-F2 [\s\S]*\d+\*: Col1=\d+ \| Col2=I9-F1 ", callaza_loc_sOut);
            // BFIND closes the find dialog after loading the card.
            Assert.Contains("form closed: CALLAZA_FIND", callaza_loc_sOut);
            // Enter, BNX and BPR end with the selection back on I9-F1, so that is the card the
            // form loads.
            Assert.Contains("CALLAZA_EIC EDIT = I9-F1", callaza_loc_sOut);
        }

        [Fact]
        public void CALLAZA_m_DeleteAndImportActivationAskThenEndInTheMissingProcedures()
        {
            CALLAZA_m_Karta();
            // An answer line serves the next message box, not the one just shown: the first delete
            // prompt gets 2, the second gets the 1 typed between the clicks, and the last answer
            // goes to the activation prompt.
            string callaza_loc_sOut = CALLAZA_m_Run("click CALLAZA_FDPDM 5", "answer 1", "click CALLAZA_FDPDM 5"
                , "answer 1", "click CALLAZA_FDPDM CALLAZA_BAIM", "close CALLAZA_FDPDM");
            Assert.Contains("msgbox: Delete this asset card? [&Yes, &No] -> 2", callaza_loc_sOut);
            Assert.Contains("msgbox: Delete this asset card? [&Yes, &No] -> 1", callaza_loc_sOut);
            // activating an imported card is the procedure's work alone
            Assert.Contains("msgbox: Activate the imported asset card? [&Yes, &No] -> 1", callaza_loc_sOut);
            // The activation's Yes reaches the procedure call, whose error message names the
            // procedure.
            Assert.Contains("msgbox: sp_CALLAZA_MJ_AktivaciaImportMajetku", callaza_loc_sOut);
            // sp_CALLAZA_MJ_DeleteKartaMajetku does not exist: its error is shown (no empty message) and the card stays
            Assert.Contains("msgbox: sp_CALLAZA_MJ_DeleteKartaMajetku", callaza_loc_sOut);
            // An error message box with empty text would print two spaces before [Ok]; this proves
            // the error came with text.
            Assert.DoesNotContain("msgbox:  [Ok]", callaza_loc_sOut);
            // I9-A still has a Code, so the refused delete removed nothing.
            Assert.NotEqual("", CALLAZA_m_KodKarty("I9-A"));
        }

        [Fact]
        public void CALLAZA_m_CopyMakesANewCardWithTheCopiedValues()
        {
            CALLAZA_m_Karta();
            // The answer is typed before BKK because it serves the prompt BKK raises; the copy
            // gets a new number and is added, then menu 1287 duplicates it and that duplicate is
            // added as I9-KOP3.
            string callaza_loc_sOut = CALLAZA_m_Run("answer 1", "click CALLAZA_FDPDM CALLAZA_BKK", "set CALLAZA_FDPDM CALLAZA_EIC I9-KOP2"
                , "click CALLAZA_FDPDM 1", "menu 1287", "set CALLAZA_FDPDM CALLAZA_EIC I9-KOP3", "click CALLAZA_FDPDM 1", "close CALLAZA_FDPDM");
            Assert.Contains("msgbox: Create a copy of this asset card? [&Yes, &No] -> 1", callaza_loc_sOut);
            // The name "Stol" is I9-A's own, carried into the copy.
            Assert.Equal("Stol", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_NM\" FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" = 'I9-KOP2'"));
            // Ctrl+D (1287) on the copy: one more card with the same values
            Assert.Equal("Stol", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_NM\" FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" = 'I9-KOP3'"));
            // the source card keeps its own number: the copy was saved under the new card's key
            Assert.NotEqual("", CALLAZA_m_KodKarty("I9-A"));
            // Different Codes show that the copy was written as a row of its own instead of over
            // I9-A's row.
            Assert.NotEqual(CALLAZA_m_KodKarty("I9-A"), CALLAZA_m_KodKarty("I9-KOP2"));
        }

        [Fact]
        public void CALLAZA_m_LookupOfResponsiblePersonFillsTheCard()
        {
            CALLAZA_m_Karta();
            // BOZ opens list FZOZ and B6 its entry form FDOZ, where a new person is saved; row 1
            // of the list is then picked, a date typed and B1 carries both back to the card, which
            // "1" saves; later the link NKOZ reopens the list.
            string callaza_loc_sOut = CALLAZA_m_Run("click CALLAZA_FDPDM CALLAZA_BOZ", "click CALLAZA_FZOZ CALLAZA_B6"
                , "set CALLAZA_FDOZ CALLAZA_EKOZ 000I9", "set CALLAZA_FDOZ CALLAZA_ENOZ Jan Novak", "click CALLAZA_FDOZ 1"
                , "click CALLAZA_FZOZ CALLAZA_MMOZ 1 Col1", "set CALLAZA_FZOZ CALLAZA_EIADZ 20260115", "click CALLAZA_FZOZ CALLAZA_B1"
                , "click CALLAZA_FDPDM 1", "click CALLAZA_FDPDM CALLAZA_BKST", "click CALLAZA_FDPDM CALLAZA_NKOZ", "show CALLAZA_FZOZ", "close CALLAZA_FZOZ"
                , "close CALLAZA_FDPDM");
            // The list was closed by B1 before the card was saved.
            Assert.Contains("form closed: CALLAZA_FZOZ", callaza_loc_sOut);
            // one cost-centre dimension in the company: the cost-centre picker stays disabled
            Assert.Contains("error: item CALLAZA_BKST is disabled", callaza_loc_sOut);
            // the link beside the person opens the list on the card's person
            Assert.Contains("1*: Col1=000I9 | Col2=Jan Novak", callaza_loc_sOut);
            // The date field is cast to text so it compares with the yyyyMMdd string; all three
            // fields come back in one row.
            Assert.Equal("000I9|Jan Novak|20260115", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_KOZ\" || '|' || \"U_CALLAZA_OZM\" || '|' || CAST(\"U_CALLAZA_IADZ\" AS TEXT) FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" = 'I9-A'"));
        }

        [Fact]
        public void CALLAZA_m_LocationLookupFillsTheCardAndTheLinkSelectsIt()
        {
            // the column captions of FZUMG, typed into the client's user-defined table window of CALLAZA_MNASP
            string callaza_loc_sMenu = callaza_i_clsFixture.CALLAZA_m_UserTableMenu("CALLAZA_MNASP");
            System.Collections.Generic.List<string> callaza_loc_Lines = new System.Collections.Generic.List<string> { "menu " + callaza_loc_sMenu };
            // Seven column ids; Col7 is not among them, so it gets no row in the table.
            string[] callaza_loc_asCols = { "Col1", "Col2", "Col3", "Col4", "Col5", "Col6", "Col8" };
            // Each cell typed into the last matrix row makes the window append the next empty row,
            // so when the table starts with no rows, row i+1 exists by the time its cells are
            // typed.
            for (int i = 0; i < callaza_loc_asCols.Length; i++)
            {
                // {0} is the matrix column and {1} the value; for i = 0 the Code line reads "cell
                // UDT_CALLAZA_MNASP 0_U_G Code 1 I9Col1".
                string callaza_loc_sCell = "cell UDT_CALLAZA_MNASP 0_U_G {0} " + (i + 1) + " {1}";
                // Code and Name both take I9 plus the column id, which keeps each row's Code
                // unique; the other user fields tie the row to form CALLAZA_FZUMG, item
                // CALLAZA_GMTU and one column, with the text "Title <id>".
                foreach (string[] callaza_loc_Pair in new[] { new[] { "Code", "I9" + callaza_loc_asCols[i] }, new[] { "Name", "I9" + callaza_loc_asCols[i] }
                    , new[] { "U_CALLAZA_FRM", "CALLAZA_FZUMG" }, new[] { "U_CALLAZA_ITM", "CALLAZA_GMTU" }, new[] { "U_CALLAZA_COL", callaza_loc_asCols[i] }
                    , new[] { "U_CALLAZA_LNG", "EN" }, new[] { "U_CALLAZA_OBS", "Title " + callaza_loc_asCols[i] } })
                {
                    callaza_loc_Lines.Add(string.Format(callaza_loc_sCell, callaza_loc_Pair[0], callaza_loc_Pair[1]));
                }
            }
            // Button "1" writes each matrix row that has a Code as insert-or-replace; the empty
            // last row is skipped because its Code is empty.
            callaza_loc_Lines.AddRange(new[] { "click UDT_CALLAZA_MNASP 1", "close UDT_CALLAZA_MNASP" });
            // All window lines run in one call, so the window is open from the menu line until the
            // close.
            CALLAZA_m_Run(callaza_loc_Lines.ToArray());

            CALLAZA_m_Karta();
            // Two locations are added through FDUM; the first B1 comes before any row is picked
            // and raises the prompt asserted below, then row 1 of GMTU is picked with a date, B1
            // takes both to the card and "1" saves it.
            string callaza_loc_sOut = CALLAZA_m_Run("click CALLAZA_FDPDM CALLAZA_BUM"
                , "click CALLAZA_FZUMG CALLAZA_B6", "set CALLAZA_FDUM CALLAZA_EKUM L01", "set CALLAZA_FDUM CALLAZA_ENUM Sklad", "click CALLAZA_FDUM 1"
                , "click CALLAZA_FZUMG CALLAZA_B6", "set CALLAZA_FDUM CALLAZA_EKUM L02", "set CALLAZA_FDUM CALLAZA_ENUM Kancelaria", "click CALLAZA_FDUM 1"
                , "click CALLAZA_FZUMG CALLAZA_B1", "click CALLAZA_FZUMG CALLAZA_GMTU 1", "set CALLAZA_FZUMG CALLAZA_EIADZ 20260120"
                , "click CALLAZA_FZUMG CALLAZA_B1", "click CALLAZA_FDPDM 1");
            Assert.Contains("msgbox: Select a location first.", callaza_loc_sOut);
            // Row 1 of the list held L02, which the card stored along with the typed date.
            Assert.Equal("L02|20260120", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_KUM\" || '|' || CAST(\"U_CALLAZA_IADZ\" AS TEXT) FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" = 'I9-A'"));
            // the link beside the location opens the list on the card's location
            callaza_loc_sOut = CALLAZA_m_Run("show CALLAZA_FDPDM", "click CALLAZA_FDPDM CALLAZA_NKUM", "show CALLAZA_FZUMG", "close CALLAZA_FZUMG", "show CALLAZA_FDPDM", "close CALLAZA_FDPDM");
            // The list reopened by NKUM has row 1 selected, and that row holds L02.
            Assert.Contains("1*: Col1=L02 ", callaza_loc_sOut);
        }

        [Fact]
        public void CALLAZA_m_ChangeHistoryOpensForTheCard()
        {
            CALLAZA_m_Karta();
            string callaza_loc_sOut = CALLAZA_m_Run("click CALLAZA_FDPDM CALLAZA_BIAZZ", "show CALLAZA_FZIAZZ", "close CALLAZA_FZIAZZ", "close CALLAZA_FDPDM");
            // Zero rows is asserted for the history matrix opened from I9-A.
            Assert.Contains("CALLAZA_MZZ MATRIX 0 rows", callaza_loc_sOut);
        }

        [Fact]
        public void CALLAZA_m_CostCentresOfTheDimensionsFillTheCard()
        {
            // several dimensions in the company (SAP's own settings): the card's cost-centre picker is enabled
            callaza_i_clsFixture.CALLAZA_m_Value("UPDATE \"OADM\" SET \"UseMltDims\" = 'Y'");
            // CALLAZA_m_Value also runs UPDATE statements; a query that returns no rows gives "",
            // which is ignored here.
            callaza_i_clsFixture.CALLAZA_m_Value("UPDATE \"ODIM\" SET \"DimActive\" = 'Y' WHERE \"DimCode\" = 2");
            // The rest sits in try so the company goes back to a single dimension even when an
            // assert fails; the person test asserts the picker disabled in that state.
            try
            {
                CALLAZA_m_Karta();
                // Col3 of matrix rows 1 and 2 takes the codes, S200 for the first row and S100 for
                // the second.
                string callaza_loc_sOut = CALLAZA_m_Run("click CALLAZA_FDPDM CALLAZA_BKST", "cell CALLAZA_FZSODIM CALLAZA_MODIM Col3 1 S200"
                    , "cell CALLAZA_FZSODIM CALLAZA_MODIM Col3 2 S100", "click CALLAZA_FZSODIM 1", "close CALLAZA_FZSODIM"
                    , "show CALLAZA_FDPDM", "click CALLAZA_FDPDM 1", "close CALLAZA_FDPDM");
                // one row a dimension (the active ones of ODIM); the codes go back to the card split by dimension
                Assert.Contains("form opened: CALLAZA_FZSODIM", callaza_loc_sOut);
                // The card's field joins the codes with a semicolon in row order.
                Assert.Contains("CALLAZA_EKST EDIT = S200;S100", callaza_loc_sOut);
                // Saved split by row: the first row's code goes to U_CALLAZA_KST, the second's to
                // U_CALLAZA_KST2.
                Assert.Equal("S200|S100", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_KST\" || '|' || \"U_CALLAZA_KST2\" FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" = 'I9-A'"));
            }
            finally
            {
                // Dimension 2 is turned off again, then the multi-dimension flag, in the reverse
                // order of the setup.
                callaza_i_clsFixture.CALLAZA_m_Value("UPDATE \"ODIM\" SET \"DimActive\" = 'N' WHERE \"DimCode\" = 2");
                callaza_i_clsFixture.CALLAZA_m_Value("UPDATE \"OADM\" SET \"UseMltDims\" = 'N'");
            }
        }

        [Fact]
        public void CALLAZA_m_AttachmentsAreAddedFromTheCompanyFolderAndDeleted()
        {
            // A unique folder under the temp path, ending in a slash because file names are
            // appended to it by plain concatenation below.
            string callaza_loc_sDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "majetok-i9-" + System.Guid.NewGuid().ToString("N")) + "/";
            CALLAZA_m_Karta();
            // The card's Code is read now to filter the attachment rows at the end.
            string callaza_loc_sEM = CALLAZA_m_KodKarty("I9-A");
            // the company's attachments folder (SAP's own general settings) is not there yet
            callaza_i_clsFixture.CALLAZA_m_Value("UPDATE \"OADP\" SET \"AttachPath\" = '" + callaza_loc_sDir + "'");
            try
            {
                // The clicks and the right-click menu CALLAZA_1292 on matrix CALLAZA_MPR open form
                // FZPR; BA starts the dialog thread, and the wait ends as soon as the output
                // contains "does not exist".
                string callaza_loc_sOut = CALLAZA_m_RunAndWait(callaza_loc_s => callaza_loc_s.Contains("does not exist")
                    , "click CALLAZA_FDPDM CALLAZA_FS", "click CALLAZA_FDPDM CALLAZA_OPR", "rclick CALLAZA_FDPDM CALLAZA_MPR 0 PRCol0 menu CALLAZA_1292"
                    , "click CALLAZA_FZPR CALLAZA_BA");
                Assert.Contains("msgbox: The directory " + callaza_loc_sDir + " does not exist.", callaza_loc_sOut);

                // two files chosen in the dialog: each is written to the card's attachments, then the lists are read again
                System.IO.Directory.CreateDirectory(callaza_loc_sDir);
                // Files are handled one at a time; each gets its own dialog run and its own wait.
                foreach (string callaza_loc_sFile in new[] { "zmluva.pdf", "foto.jpg" })
                {
                    // The file's content is just its name; only its presence in the folder
                    // matters.
                    System.IO.File.WriteAllText(callaza_loc_sDir + callaza_loc_sFile, callaza_loc_sFile);
                    // The variable holds the bare file name before BA starts the dialog.
                    System.Environment.SetEnvironmentVariable("MAJETOK_DIALOG_PATH", callaza_loc_sFile);
                    // the thread's last step (after the row is written and the list read again) clears the card's tab choice
                    CALLAZA_m_RunAndWait(callaza_loc_s => !((SAPbouiCOM.OptionBtn)callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetForm("CALLAZA_FDPDM", 0).Items.Item("CALLAZA_OPR").Specific).Selected
                        , "click CALLAZA_FDPDM CALLAZA_OPR", "click CALLAZA_FZPR CALLAZA_BA");
                }
                // Row 1 of FZPR's matrix is picked and BD deletes it; the first show prints the
                // list before the delete.
                callaza_loc_sOut = CALLAZA_m_Run("show CALLAZA_FZPR", "click CALLAZA_FZPR CALLAZA_MPR 1 PRCol0", "click CALLAZA_FZPR CALLAZA_BD"
                    , "show CALLAZA_FZPR", "close CALLAZA_FZPR", "close CALLAZA_FDPDM");
                // The caption names the card by its inventory number.
                Assert.Contains("CALLAZA_ENAZ EDIT = Attachments of card I9-A", callaza_loc_sOut);
                // Before the delete both files are listed.
                Assert.Contains("CALLAZA_MPR MATRIX 2 rows", callaza_loc_sOut);
                // Only foto.jpg is left for the card, so row 1, zmluva.pdf, was the deleted one;
                // the stored path is the folder followed by the file name.
                Assert.Equal(callaza_loc_sDir + "foto.jpg", callaza_i_clsFixture.CALLAZA_m_Value("SELECT GROUP_CONCAT(\"U_CALLAZA_SUBOR\") FROM \"@CALLAZA_MPR\" WHERE \"U_CALLAZA_EM\" = '" + callaza_loc_sEM + "'"));
            }
            finally
            {
                // Setting the variable to null removes it, so later dialogs do not pick up this
                // file name.
                System.Environment.SetEnvironmentVariable("MAJETOK_DIALOG_PATH", null);
                callaza_i_clsFixture.CALLAZA_m_Value("UPDATE \"OADP\" SET \"AttachPath\" = ''");
            }
        }

        [Fact]
        public void CALLAZA_m_MovementRowOffersTransferListAndJournalLink()
        {
            CALLAZA_m_NovaKarta("I9-POH", "Server");
            // The card gets combo choices COS 1 and COM R and is saved; BAO opens FDPDMO, where a
            // movement dated 20260110 of 1200 with choice A and accounts 042000 and 321000 is
            // added; menu 1299 on movement row 1 opens FZPP, and a click on PCol16 follows the
            // journal link.
            string callaza_loc_sOut = CALLAZA_m_Run("select CALLAZA_FDPDM CALLAZA_COS 1", "select CALLAZA_FDPDM CALLAZA_COM R", "click CALLAZA_FDPDM 1"
                , "click CALLAZA_FDPDM CALLAZA_BAO", "set CALLAZA_FDPDMO CALLAZA_EDOM 20260110", "select CALLAZA_FDPDMO CALLAZA_CSOM A"
                , "set CALLAZA_FDPDMO CALLAZA_EOCM 1200", "set CALLAZA_FDPDMO CALLAZA_EMD 042000", "set CALLAZA_FDPDMO CALLAZA_EDAL 321000"
                , "click CALLAZA_FDPDMO 1", "close CALLAZA_FDPDMO", "click CALLAZA_FDPDM CALLAZA_FS", "click CALLAZA_FDPDM CALLAZA_OP"
                , "rclick CALLAZA_FDPDM CALLAZA_MPOH 1 PCol0 menu 1299", "show CALLAZA_FZPP", "close CALLAZA_FZPP"
                , "click CALLAZA_FDPDM CALLAZA_MPOH 1 PCol16", "close CALLAZA_FDPDM");
            // an acquisition ("O") gets the transfer list (1299) but no transfer entry (CALLAZA_1294: Z, T, I, D, W only)
            Assert.DoesNotContain("context: CALLAZA_1294", callaza_loc_sOut);
            // The context menu 1299 did open the list form.
            Assert.Contains("form opened: CALLAZA_FZPP", callaza_loc_sOut);
            // The printed list carries this exact title text for the movement.
            Assert.Contains("Zoznam preradeni pohybu Obstaranie", callaza_loc_sOut);
            // the link to the journal entry of an acquisition without posting ("A")
            Assert.Contains("msgbox: The row is not posted; there is no journal entry to open.", callaza_loc_sOut);
        }

        [Fact]
        public void CALLAZA_m_DocumentsTabListsTheInvoicesOfTheAcquisition()
        {
            CALLAZA_m_NovaKarta("I9-D", "Notebook");
            // The same card and movement setup as the previous test, on its own card I9-D.
            CALLAZA_m_Run("select CALLAZA_FDPDM CALLAZA_COS 1", "select CALLAZA_FDPDM CALLAZA_COM R", "click CALLAZA_FDPDM 1"
                , "click CALLAZA_FDPDM CALLAZA_BAO", "set CALLAZA_FDPDMO CALLAZA_EDOM 20260110", "select CALLAZA_FDPDMO CALLAZA_CSOM A"
                , "set CALLAZA_FDPDMO CALLAZA_EOCM 1200", "set CALLAZA_FDPDMO CALLAZA_EMD 042000", "set CALLAZA_FDPDMO CALLAZA_EDAL 321000"
                , "click CALLAZA_FDPDMO 1", "close CALLAZA_FDPDMO");
            // the acquisition's A/P invoice (stand-in company: OPCH 1 of 20240115), picked in FZDOK
            string callaza_loc_sOut = CALLAZA_m_Run("click CALLAZA_FDPDM CALLAZA_FS", "click CALLAZA_FDPDM CALLAZA_OP", "click CALLAZA_FDPDM CALLAZA_MPOH 1 PCol0"
                , "dblclick CALLAZA_FDPDM CALLAZA_MPOH 1 PCol0", "click CALLAZA_FDPDMO CALLAZA_BPD", "set CALLAZA_FZDOK CALLAZA_EDUOD 20240101"
                , "set CALLAZA_FZDOK CALLAZA_EDUDO 20241231", "click CALLAZA_FZDOK CALLAZA_BAZ", "click CALLAZA_FZDOK CALLAZA_MDOK 1 Col0", "click CALLAZA_FZDOK 1"
                , "close CALLAZA_FDPDMO", "click CALLAZA_FDPDM CALLAZA_OD", "show CALLAZA_FDPDM", "close CALLAZA_FDPDM");
            // The date range 20240101 to 20241231 finds exactly one document row.
            Assert.Contains("CALLAZA_MDOK MATRIX 1 rows", callaza_loc_sOut);
            // The documents tab row must show these exact cells: DCol0 empty, then 18, 1, the date
            // 20240115 and 1200.
            Assert.Contains("1: DCol0= | DCol1=18 | DCol2=1 | DCol3=20240115 | DCol7=1200 ", callaza_loc_sOut);
        }

        [Fact]
        public void CALLAZA_m_MainMenuFormRefreshesTheUserName()
        {
            // The name is blanked first so the assert proves the form event wrote it again.
            callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_UserName = "";
            // Activating form 169 and closing it is the only step between the blanking and the
            // asserts.
            CALLAZA_m_Run("activate 169", "close 169");
            Assert.Equal(callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Company.UserName, callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_UserName);
            // A non-empty value rules out both sides being equal only because both are empty.
            Assert.NotEqual("", callaza_i_clsFixture.CALLAZA_p_AddOn.CALLAZA_p_UserName);
        }

        [Fact]
        public void CALLAZA_m_SupplierAndManufacturerArePickedFromTheBusinessPartners()
        {
            CALLAZA_m_Karta();
            // Three picks: D002 into EDM, then O001 and X999 into EVM, so the last pick meets a
            // code that is no business partner.
            string callaza_loc_sOut = CALLAZA_m_Run("choose CALLAZA_FDPDM CALLAZA_EDM D002", "choose CALLAZA_FDPDM CALLAZA_EVM O001"
                , "choose CALLAZA_FDPDM CALLAZA_EVM X999", "click CALLAZA_FDPDM 1", "close CALLAZA_FDPDM");
            // a code that is no business partner picks nothing: the manufacturer picked before stays
            Assert.Contains("choose: CALLAZA_EVM CALLAZA_EVM (OCRD) nothing picked", callaza_loc_sOut);
            // The saved manufacturer is O001, the pick made before X999.
            Assert.Equal("D002|O001", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_DM\" || '|' || \"U_CALLAZA_VM\" FROM \"@CALLAZA_MEM\" WHERE \"U_CALLAZA_IC\" = 'I9-A'"));
        }

        [Fact]
        public void CALLAZA_m_FoundCardShowsItsEmptyCombosEmpty()
        {
            // a card without group and method, then one with them: finding the first shows its combos empty
            CALLAZA_m_NovaKarta("I9-CB2", "Skrina");
            // After I9-CB2 is added without combos, menu 1282 starts I9-CB1 with both combos set;
            // finding I9-CB2 next must clear the combos instead of keeping I9-CB1's choices.
            string callaza_loc_sOut = CALLAZA_m_Run("menu 1282", "set CALLAZA_FDPDM CALLAZA_EIC I9-CB1", "set CALLAZA_FDPDM CALLAZA_ENM Polica"
                , "select CALLAZA_FDPDM CALLAZA_COS 1", "select CALLAZA_FDPDM CALLAZA_COM R", "click CALLAZA_FDPDM 1"
                , "menu 1281", "select CALLAZA_FIND CALLAZA_CFIND 1", "set CALLAZA_FIND CALLAZA_EFIND I9-CB2", "key CALLAZA_FIND CALLAZA_EFIND 13"
                , "click CALLAZA_FIND CALLAZA_BFIND", "show CALLAZA_FDPDM", "close CALLAZA_FDPDM");
            // The find loaded I9-CB2 into the card form.
            Assert.Contains("CALLAZA_EIC EDIT = I9-CB2", callaza_loc_sOut);
            // Each combo line ends right after "= ", meaning an empty value, with either line
            // ending allowed.
            Assert.Matches(@"CALLAZA_COS COMBO_BOX = \r?\n[\s\S]*CALLAZA_COM COMBO_BOX = \r?\n", callaza_loc_sOut);
        }

        [Fact]
        public void CALLAZA_m_CloseAfterAddAndMoveKeepsTheSavedCards()
        {
            CALLAZA_m_Karta();
            CALLAZA_m_Run("close CALLAZA_FDPDM");
            // Only cards with a name count, so any empty card the Add steps create is left out of
            // the comparison.
            string callaza_loc_sSelect = "SELECT COUNT(*) FROM \"@CALLAZA_MEM\" WHERE COALESCE(\"U_CALLAZA_NM\", '') <> ''";
            // The count is taken after I9-A is ensured and its form closed, so that card is
            // already included.
            string callaza_loc_sPocet = callaza_i_clsFixture.CALLAZA_m_Value(callaza_loc_sSelect);
            // Add establishes an empty card; after a move to the first card the close deletes no card
            CALLAZA_m_Run("menu CALLAZA_MJ_KartaDM", "menu 1282", "answer 1", "menu 1290", "close CALLAZA_FDPDM"
                , "menu CALLAZA_MJ_EvidenciaKM", "menu 1282", "answer 1", "menu 1290", "close CALLAZA_FDPKM");
            // Equal counts: closing either form after Add and menu 1290 removed no named card, for
            // FDPDM as well as FDPKM.
            Assert.Equal(callaza_loc_sPocet, callaza_i_clsFixture.CALLAZA_m_Value(callaza_loc_sSelect));
        }
    }
}
