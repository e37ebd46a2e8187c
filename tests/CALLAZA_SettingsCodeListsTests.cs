/*
 * Checks the add-on's settings windows and code lists by sending typed command lines to the shared
 * fixture, then reading back its transcript and the add-on's tables. CALLAZA_m_Settings re-saves
 * the settings with the test period plus one extra field. Tests that switch HIUO to Y to open the
 * editable posting classes switch it back to N afterwards. Code list tests add rows through an add
 * button and a detail form, sort them through a sort dialog, edit or delete one, and check what is
 * left with GROUP_CONCAT. Some tests first fill a client user-defined table window, whose menu id
 * the fixture looks up by table name.
 */
using System.Linq;
using Xunit;

namespace CALLAZA.MAJETOK.Tests
{
    /// <summary>Settings and code lists, driven by typed lines from the program's start.</summary>
    [Collection("AddOn")]
    public class CALLAZA_SettingsCodeListsTests : IClassFixture<CALLAZA_AddOnFixture>
    {
        /// <summary>
        /// The fixture is shared by every test in this class, and its saved settings carry over
        /// between them.
        /// </summary>
        private readonly CALLAZA_AddOnFixture callaza_i_clsFixture;

        /// <summary>
        /// xUnit passes the class fixture into each test instance, and the constructor only keeps
        /// it.
        /// </summary>
        public CALLAZA_SettingsCodeListsTests(CALLAZA_AddOnFixture callaza_a_clsFixture)
        {
            callaza_i_clsFixture = callaza_a_clsFixture;
        }

        #region | Helpers |

        /// <summary>Saves the add-on settings (period of the other tests) with one more check box value.</summary>
        private void CALLAZA_m_Settings(string callaza_a_sItem, string callaza_a_sValue)
        {
            // The period 20260101–20261231 is typed on every call, so saving one extra field also
            // keeps the period other tests rely on. The item and its value go into one "set" line.
            // This works for check boxes (HIUO Y) and edits alike. It also works when the item is
            // the period field itself, as EOD is in CALLAZA_m_ValuablesAddAndDelete.
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS"
                , "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "set CALLAZA_FDMJNAS " + callaza_a_sItem + " " + callaza_a_sValue
                , "click CALLAZA_FDMJNAS 1"
                , "close CALLAZA_FDMJNAS");
        }

        #endregion

        #region | FDMJNAS |

        [Fact]
        public void CALLAZA_m_SettingsRefuseNegativeLimitThenSaveOneMandatoryRowPerField()
        {
            // A negative limit is refused on save, and the form stays open. The next batch
            // therefore keeps working on the same FDMJNAS without opening the menu again.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS"
                , "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231"
                , "set CALLAZA_FDMJNAS CALLAZA_EHDM -1700"
                , "click CALLAZA_FDMJNAS 1");
            Assert.Contains("must not be negative", callaza_loc_sOut);

            // The corrected limit and the HDKUM check box are saved together in one save.
            callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("set CALLAZA_FDMJNAS CALLAZA_EHDM 1700"
                , "set CALLAZA_FDMJNAS CALLAZA_HDKUM Y"
                , "click CALLAZA_FDMJNAS 1"
                , "close CALLAZA_FDMJNAS");
            // The corrected save raises no message box at all.
            Assert.DoesNotContain("msgbox", callaza_loc_sOut);
            // The value is cast to TEXT so that the result compares as the string "1700".
            Assert.Equal("1700", callaza_i_clsFixture.CALLAZA_m_Value("SELECT CAST(\"U_CALLAZA_HDM\" AS TEXT) FROM \"@CALLAZA_MNAS\""));
            // After the save there are exactly 19 MANDATORY rows in @CALLAZA_MKONF.
            Assert.Equal("19", callaza_i_clsFixture.CALLAZA_m_Value("SELECT COUNT(*) FROM \"@CALLAZA_MKONF\" WHERE \"U_CALLAZA_PAR\" = 'MANDATORY'"));
            // The check box is stored in U_CALLAZA_HOD as its field name and value, A_HDKUM:Y.
            Assert.Equal("A_HDKUM:Y", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_HOD\" FROM \"@CALLAZA_MKONF\" WHERE \"U_CALLAZA_HOD\" LIKE 'A_HDKUM:%'"));
        }

        [Fact]
        public void CALLAZA_m_SettingsSaveTheFoldersPickedInTheDialogs()
        {
            // The folder lives under the system temp path, so the test writes nothing inside the
            // project.
            string callaza_loc_sDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "majetok_i8_out");
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaS", "set CALLAZA_FDMJNAS CALLAZA_EOD 20260101"
                , "set CALLAZA_FDMJNAS CALLAZA_EDO 20261231", "select CALLAZA_FDMJNAS CALLAZA_CTSCK 1");
            // the dialogs run on their own thread: wait for the picked path as a person would
            foreach (string callaza_loc_sButton in new[] { "CALLAZA_BOUT", "CALLAZA_BTCKE" })
            {
                // The dialog's result is set through MAJETOK_DIALOG_PATH: the folder alone for
                // BOUT, and a file inside it for BTCKE.
                System.Environment.SetEnvironmentVariable("MAJETOK_DIALOG_PATH", callaza_loc_sDir + (callaza_loc_sButton == "CALLAZA_BOUT" ? "" : "/etiketa.prn"));
                callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FDMJNAS " + callaza_loc_sButton);
                // The field name is taken from the button name. "CALLAZA_BOUT".Substring(9) gives
                // "OUT", so the field is EOUT, and BTCKE gives ETCKE. The loop polls up to 50
                // times at 100 ms, about 5 seconds. It does not fail when time runs out; the
                // assert below catches a path that never arrived.
                for (int i = 0; i < 50 && !callaza_i_clsFixture.CALLAZA_m_Run("show CALLAZA_FDMJNAS").Contains("E" + callaza_loc_sButton.Substring(9) + " EDIT = " + callaza_loc_sDir); i++)
                    System.Threading.Thread.Sleep(100);
            }
            // The variable is cleared so that later dialogs get no preset path.
            System.Environment.SetEnvironmentVariable("MAJETOK_DIALOG_PATH", null);
            callaza_i_clsFixture.CALLAZA_m_Run("click CALLAZA_FDMJNAS 1", "close CALLAZA_FDMJNAS");
            // The stored values are the folder, the TSCK combo value 1 selected at the start, and
            // the file path.
            Assert.Equal(callaza_loc_sDir + "|1|" + callaza_loc_sDir + "/etiketa.prn", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_OUT\" || '|' || \"U_CALLAZA_TSCK\" || '|' || \"U_CALLAZA_TCKE\" FROM \"@CALLAZA_MNAS\""));
        }

        #endregion

        #region | FDMNUC |

        [Fact]
        public void CALLAZA_m_PostingSettingsSaveThenLockTheDescription()
        {
            // H8SM is clicked rather than set, so the click is what turns the check box to Y.
            callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastavenieUctovania"
                , "set CALLAZA_FDMNUC CALLAZA_E8D Vyradenie"
                , "click CALLAZA_FDMNUC CALLAZA_H8SM"
                , "click CALLAZA_FDMNUC 1"
                , "close CALLAZA_FDMNUC");
            // The description and the check box are stored together in @CALLAZA_MNUC.
            Assert.Equal("Vyradenie|Y", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_8D\" || '|' || \"U_CALLAZA_8SM\" FROM \"@CALLAZA_MNUC\""));

            // a saved description can no longer be changed
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastavenieUctovania"
                , "set CALLAZA_FDMNUC CALLAZA_E8D Iny"
                , "close CALLAZA_FDMNUC");
            // The set line reports that the field is disabled, and the window is closed without
            // saving.
            Assert.Contains("CALLAZA_E8D is disabled", callaza_loc_sOut);
        }

        #endregion

        #region | Code lists |

        [Fact]
        public void CALLAZA_m_PostingClassesAddClearAndDeleteRow()
        {
            // another chart of accounts (settings) opens the editable posting classes
            CALLAZA_m_Settings("CALLAZA_HIUO", "Y");
            // The first BPR has only a name and is refused, because the class is mandatory. After
            // T21 is added with accounts, BVH clears the entry fields, so T22 is added with empty
            // accounts. The first grid row, T21, is then clicked and deleted with BZM.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_SystCLTriedyUctovania"
                , "set CALLAZA_FZMTUE CALLAZA_EC4 Budovy"
                , "click CALLAZA_FZMTUE CALLAZA_BPR"
                , "set CALLAZA_FZMTUE CALLAZA_EC3 T21"
                , "set CALLAZA_FZMTUE CALLAZA_EC5 021000"
                , "set CALLAZA_FZMTUE CALLAZA_EC6 081000"
                , "click CALLAZA_FZMTUE CALLAZA_BPR"
                , "click CALLAZA_FZMTUE CALLAZA_BVH"
                , "set CALLAZA_FZMTUE CALLAZA_EC3 T22"
                , "set CALLAZA_FZMTUE CALLAZA_EC4 Stroje"
                , "click CALLAZA_FZMTUE CALLAZA_BPR"
                , "click CALLAZA_FZMTUE CALLAZA_MMTU 1 Col3"
                , "click CALLAZA_FZMTUE CALLAZA_BZM"
                , "show CALLAZA_FZMTUE"
                , "close CALLAZA_FZMTUE");
            // HIUO is restored before the asserts, so a failing assert below cannot leave it at Y.
            CALLAZA_m_Settings("CALLAZA_HIUO", "N");
            Assert.Contains("Fill in the mandatory fields: Trieda", callaza_loc_sOut);
            // T22 has empty Col5/Col6, which shows the clear step removed T21's accounts.
            Assert.Contains("Col3=T22 | Col4=Stroje | Col5= | Col6=", callaza_loc_sOut);
            // Only T22 is left in @CALLAZA_MTU after T21 is deleted.
            Assert.Equal("T22", callaza_i_clsFixture.CALLAZA_m_Value("SELECT GROUP_CONCAT(\"U_CALLAZA_KTU\") FROM \"@CALLAZA_MTU\""));
        }

        [Fact]
        public void CALLAZA_m_SystemCodeListsShowTheirRowsAndAskForARow()
        {
            // a new company has no rows in the system code lists: two disposal methods entered in the client's user table window
            string callaza_loc_sMenu = callaza_i_clsFixture.CALLAZA_m_UserTableMenu("CALLAZA_MSVM");
            System.Collections.Generic.List<string> callaza_loc_Lines = new System.Collections.Generic.List<string> { "menu " + callaza_loc_sMenu };
            foreach (string callaza_loc_sRow in new[] { "1 V1 Predaj", "2 V2 Likvidacia" })
            {
                string[] callaza_loc_as = callaza_loc_sRow.Split(' ');
                // For a row such as "2 V2 Likvidacia", grid row 2 gets V2 in Code, Name and
                // U_CALLAZA_KSVM. The next line puts Likvidacia into U_CALLAZA_PSVM.
                foreach (string callaza_loc_sCol in new[] { "Code", "Name", "U_CALLAZA_KSVM" }) { callaza_loc_Lines.Add("cell UDT_CALLAZA_MSVM 0_U_G " + callaza_loc_sCol + " " + callaza_loc_as[0] + " " + callaza_loc_as[1]); }
                callaza_loc_Lines.Add("cell UDT_CALLAZA_MSVM 0_U_G U_CALLAZA_PSVM " + callaza_loc_as[0] + " " + callaza_loc_as[2]);
            }
            // The single OK saves every typed row, and the window is then closed.
            callaza_loc_Lines.AddRange(new[] { "click UDT_CALLAZA_MSVM 1", "close UDT_CALLAZA_MSVM" });
            callaza_i_clsFixture.CALLAZA_m_Run(callaza_loc_Lines.ToArray());

            // Two lists are only shown and closed. The last window gets OK clicked with no row
            // selected.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_SystCLSposobVyrMaj", "show CALLAZA_FZCIS", "close CALLAZA_FZCIS"
                , "menu CALLAZA_MJ_SystCLMaticaVypOdp", "show CALLAZA_FZMVO", "close CALLAZA_FZMVO"
                , "menu CALLAZA_MJ_SystCLOdpisoveSkupiny", "click CALLAZA_FZMOS 1");
            Assert.Contains("CALLAZA_ENAZ EDIT = Asset disposal methods", callaza_loc_sOut);
            // Each grid row appears in the transcript as its own "show:" line, with row 1 before
            // row 2.
            Assert.Matches("1: Col1=V1 \\| Col2=Predaj\\s+show:\\s+2: Col1=V2 \\| Col2=Likvidacia", callaza_loc_sOut);
            Assert.Contains("CALLAZA_ENAZ EDIT = Depreciation calculation matrix", callaza_loc_sOut);
            Assert.Contains("msgbox: Select a row first.", callaza_loc_sOut);
        }

        [Fact]
        public void CALLAZA_m_PersonsAddSortAndDelete()
        {
            // The first OK has only the code P01 and is refused, because the name is mandatory.
            // The FD996 dialog then sorts on Col1 with the value 2 in its second column. After
            // sorting, grid row 1 (P02) is clicked and deleted with B5.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_UserCLZodpovedneOsoby"
                , "click CALLAZA_FZOZ CALLAZA_B6", "set CALLAZA_FDOZ CALLAZA_EKOZ P01", "click CALLAZA_FDOZ 1"
                , "set CALLAZA_FDOZ CALLAZA_ENOZ Novak", "click CALLAZA_FDOZ 1"
                , "click CALLAZA_FZOZ CALLAZA_B6", "set CALLAZA_FDOZ CALLAZA_EKOZ P02", "set CALLAZA_FDOZ CALLAZA_ENOZ Kral", "click CALLAZA_FDOZ 1"
                , "menu 4869", "cell CALLAZA_FD996 CALLAZA_M3 Col1 1 Col1", "cell CALLAZA_FD996 CALLAZA_M3 Col2 1 2", "click CALLAZA_FD996 5"
                , "close CALLAZA_FD996", "show CALLAZA_FZOZ"
                , "click CALLAZA_FZOZ CALLAZA_MMOZ 1 Col1", "click CALLAZA_FZOZ CALLAZA_B5", "close CALLAZA_FZOZ");
            Assert.Contains("Fill in the mandatory fields: Meno", callaza_loc_sOut);
            // sorted by the code, descending
            Assert.Matches("1: Col1=P02 [^\\n]*\\n[^\\n]*2: Col1=P01", callaza_loc_sOut);
            // Only P01 Novak is left, so the delete removed the row that sorted to the top.
            Assert.Equal("P01 Novak", callaza_i_clsFixture.CALLAZA_m_Value("SELECT GROUP_CONCAT(\"U_CALLAZA_KOZ\" || ' ' || \"U_CALLAZA_NOZ\") FROM \"@CALLAZA_MOZ\" WHERE \"U_CALLAZA_KOZ\" LIKE 'P0%'"));
        }

        [Fact]
        public void CALLAZA_m_ValuablesAddAndDelete()
        {
            // The item passed is EOD itself, so the settings are saved with nothing but the
            // period.
            CALLAZA_m_Settings("CALLAZA_EOD", "20260101");
            // FZCEN button 6 adds a row and button 5 deletes one. The first OK has only the name
            // and is refused. ST is added second, then grid row 1 is clicked at Col2 and deleted.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_UserCLCeniny"
                , "click CALLAZA_FZCEN 6", "set CALLAZA_FDCEN CALLAZA_EPCEN Znamky", "click CALLAZA_FDCEN 1"
                , "set CALLAZA_FDCEN CALLAZA_EKCEN ZN", "click CALLAZA_FDCEN 1"
                , "click CALLAZA_FZCEN 6", "set CALLAZA_FDCEN CALLAZA_EKCEN ST", "set CALLAZA_FDCEN CALLAZA_EPCEN Stravenky", "click CALLAZA_FDCEN 1"
                , "click CALLAZA_FZCEN CALLAZA_MCEN 1 Col2", "click CALLAZA_FZCEN 5", "close CALLAZA_FZCEN");
            Assert.Contains("Fill in the mandatory fields: Druh ceniny", callaza_loc_sOut);
            // Only ZN Znamky is left, so the row clicked at 1 was ST.
            Assert.Equal("ZN Znamky", callaza_i_clsFixture.CALLAZA_m_Value("SELECT GROUP_CONCAT(\"U_CALLAZA_KCEN\" || ' ' || \"U_CALLAZA_PCEN\") FROM \"@CALLAZA_MCEN\""));
        }

        [Fact]
        public void CALLAZA_m_LeasedAssetAccountsAskBeforeSavingGapsThenWriteItemProperties()
        {
            // The first OK is clicked when row 1 has only its flag set. The question it raises is
            // answered No, so the gaps are not saved. Both rows are then filled completely and
            // saved.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_NastaveniaPreMaj"
                , "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_MJK 1 Y", "click CALLAZA_FZNVLA 1"
                , "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_OS 1 12", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_KST 1 S100"
                , "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UZA1 1 022000", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UO1 1 082000"
                , "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UOD1 1 551000", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UOP1 1 641000"
                , "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_MJK 2 Y", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_OS 2 24"
                , "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_KST 2 S200", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UZA1 2 021000"
                , "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UO1 2 081000", "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UOD1 2 551000"
                , "cell CALLAZA_FZNVLA CALLAZA_MVLA CALLAZA_UOP1 2 641000", "click CALLAZA_FZNVLA 1", "close CALLAZA_FZNVLA");
            Assert.Contains("Save anyway? [Yes, No] -> 2", callaza_loc_sOut);
            // The values for the two flagged rows are written into the item properties table OITG
            // as properties, in grid order.
            Assert.Equal("12 S100 022000 082000 551000 641000,24 S200 021000 081000 551000 641000", callaza_i_clsFixture.CALLAZA_m_Value(
                "SELECT GROUP_CONCAT(\"U_CALLAZA_OS\" || ' ' || \"U_CALLAZA_KST\" || ' ' || \"U_CALLAZA_UZA\" || ' ' || \"U_CALLAZA_UO\" || ' ' || \"U_CALLAZA_UOD\" || ' ' || \"U_CALLAZA_UOP\") FROM \"OITG\" WHERE \"U_CALLAZA_MJK\" = 'Y'"));
        }

        #endregion

        #region | Locations |

        [Fact]
        public void CALLAZA_m_LocationsWithCaptionsAddSortEditAndDelete()
        {
            // the column captions of FZUMG, entered in the client's user-defined table window of CALLAZA_MNASP
            string callaza_loc_sMenu = callaza_i_clsFixture.CALLAZA_m_UserTableMenu("CALLAZA_MNASP");
            System.Collections.Generic.List<string> callaza_loc_Lines = new System.Collections.Generic.List<string> { "menu " + callaza_loc_sMenu };
            // The captions cover these columns only; this list has no Col7.
            string[] callaza_loc_asCols = { "Col1", "Col2", "Col3", "Col4", "Col5", "Col6", "Col8" };
            for (int i = 0; i < callaza_loc_asCols.Length; i++)
            {
                // The grid row number is padded with spaces for the cell line; i = 0 gives " 1 ".
                string callaza_loc_sRow = " " + (i + 1) + " ";
                // Code and Name both get the form and column key. For i = 6, row 7 gets FZUMGCol8,
                // COL Col8 and caption "Title Col8".
                callaza_loc_Lines.AddRange(new[] { "Code", "Name" }.Select(c => "cell UDT_CALLAZA_MNASP 0_U_G " + c + callaza_loc_sRow + "FZUMG" + callaza_loc_asCols[i]));
                callaza_loc_Lines.Add("cell UDT_CALLAZA_MNASP 0_U_G U_CALLAZA_FRM" + callaza_loc_sRow + "CALLAZA_FZUMG");
                callaza_loc_Lines.Add("cell UDT_CALLAZA_MNASP 0_U_G U_CALLAZA_ITM" + callaza_loc_sRow + "CALLAZA_GMTU");
                callaza_loc_Lines.Add("cell UDT_CALLAZA_MNASP 0_U_G U_CALLAZA_COL" + callaza_loc_sRow + callaza_loc_asCols[i]);
                callaza_loc_Lines.Add("cell UDT_CALLAZA_MNASP 0_U_G U_CALLAZA_LNG" + callaza_loc_sRow + "EN");
                callaza_loc_Lines.Add("cell UDT_CALLAZA_MNASP 0_U_G U_CALLAZA_OBS" + callaza_loc_sRow + "Title " + callaza_loc_asCols[i]);
            }
            callaza_loc_Lines.AddRange(new[] { "click UDT_CALLAZA_MNASP 1", "close UDT_CALLAZA_MNASP" });
            callaza_i_clsFixture.CALLAZA_m_Run(callaza_loc_Lines.ToArray());

            // The first OK has only the name and is refused, because the code is mandatory. The
            // sort dialog sorts on Col2 only. Row 0 (L02 after the sort) is double-clicked and
            // given MIE 12. Row 1 (L01) is then deleted.
            string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_UserCLUmiestnenieMajetku"
                , "click CALLAZA_FZUMG CALLAZA_B6", "set CALLAZA_FDUM CALLAZA_ENUM Sklad", "click CALLAZA_FDUM 1"
                , "set CALLAZA_FDUM CALLAZA_EKUM L01", "click CALLAZA_FDUM 1"
                , "click CALLAZA_FZUMG CALLAZA_B6", "set CALLAZA_FDUM CALLAZA_EKUM L02", "set CALLAZA_FDUM CALLAZA_ENUM Kancelaria", "click CALLAZA_FDUM 1"
                , "menu 4869", "cell CALLAZA_FD996 CALLAZA_M3 Col1 1 Col2", "click CALLAZA_FD996 5", "close CALLAZA_FD996"
                , "show CALLAZA_FZUMG"
                , "dblclick CALLAZA_FZUMG CALLAZA_GMTU 0", "set CALLAZA_FDUM CALLAZA_EMIE 12", "click CALLAZA_FDUM 1"
                , "click CALLAZA_FZUMG CALLAZA_GMTU 1", "click CALLAZA_FZUMG CALLAZA_B5", "close CALLAZA_FZUMG");
            Assert.Contains("Fill in the mandatory fields: K", callaza_loc_sOut);
            // sorted by the name, ascending: Kancelaria before Sklad
            Assert.Matches("0: Col1=L02 [^\\n]*\\n[^\\n]*1: Col1=L01", callaza_loc_sOut);
            // Only L02 is left, carrying the 12 from the edit.
            Assert.Equal("L02 Kancelaria 12", callaza_i_clsFixture.CALLAZA_m_Value("SELECT GROUP_CONCAT(\"U_CALLAZA_KUM\" || ' ' || \"U_CALLAZA_NUM\" || ' ' || \"U_CALLAZA_MIE\") FROM \"@CALLAZA_MUM\""));
        }

        #endregion

        [Fact]
        public void CALLAZA_m_PostingClassAccountsArePickedFromTheChartOfAccounts()
        {
            CALLAZA_m_Settings("CALLAZA_HIUO", "Y");
            // The finally block removes class 013000 and restores HIUO even when an assert fails.
            try
            {
                // "choose" picks each value through the field's choose-from-list over the chart of
                // accounts. 999999 picks nothing, and 551000 is then chosen in its place.
                string callaza_loc_sOut = callaza_i_clsFixture.CALLAZA_m_Run("menu CALLAZA_MJ_SystCLTriedyUctovania"
                    , "choose CALLAZA_FZMTUE CALLAZA_EC3 013000", "set CALLAZA_FZMTUE CALLAZA_EC4 Softver", "choose CALLAZA_FZMTUE CALLAZA_EC5 073000"
                    , "choose CALLAZA_FZMTUE CALLAZA_EC6 999999", "choose CALLAZA_FZMTUE CALLAZA_EC6 551000", "click CALLAZA_FZMTUE CALLAZA_BPR", "close CALLAZA_FZMTUE");
                // an account the chart has not picks nothing
                Assert.Contains("choose: CALLAZA_EC6 CFL6 (OACT) nothing picked", callaza_loc_sOut);
                // The account chosen in EC5 is stored as U_CALLAZA_UOP, and the one chosen in EC6
                // as U_CALLAZA_UOD.
                Assert.Equal("073000|551000", callaza_i_clsFixture.CALLAZA_m_Value("SELECT \"U_CALLAZA_UOP\" || '|' || \"U_CALLAZA_UOD\" FROM \"@CALLAZA_MTU\" WHERE \"U_CALLAZA_KTU\" = '013000'"));
            }
            finally
            {
                callaza_i_clsFixture.CALLAZA_m_Value("DELETE FROM \"@CALLAZA_MTU\" WHERE \"U_CALLAZA_KTU\" = '013000'");
                CALLAZA_m_Settings("CALLAZA_HIUO", "N");
            }
        }
    }
}
