/*
 * Supports a card form: it formats amounts with a currency code, splits and joins a ";"-separated
 * cost-centre list, sets choose-from-list filters, lists attachments and opens them in a desktop
 * program, checks the depreciation period, and duplicates or copies a card into a new record.
 * Several methods store values in instance fields such as callaza_i_sIDMajetok and then open a
 * child form with CALLAZA_m_CreateForm, passing this form. Most methods catch any exception and
 * throw a new one whose message starts with the form name and method name.
 * CALLAZA_m_DobaOdpisovania shows a message box instead, and CALLAZA_m_ZoznamPreradeni and
 * CALLAZA_m_HandlePrilohy have no handler at all.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

using SAPbouiCOM;

using CALLAZA_MAJETOK_Base = CALLAZA.Base;



namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDM : CALLAZA_MAJETOK_Base.Form.CALLAZA_Form
    {
        //**********************************************************************
        public void CALLAZA_m_PridajKodMenyItems()
        {
            try
            {
                string callaza_l_sValueTmp;
                // The CALLAZA_EMENA value is read once, before the loop, and every "F" row reuses
                // it.
                string callaza_l_sValueTmp1 = CALLAZA_p_Items.Item("CALLAZA_EMENA").CALLAZA_p_Value;
                string callaza_l_sTmp = "";
                // callaza_i_aItems is a three-column table, so Length / 3 is its row count. Each
                // row holds the source item, the target item and a currency kind ("F" or "S").
                for (int i = 0; i < callaza_i_aItems.Length / 3; i++)
                {
                    // Rounding and padding to callaza_i_iAccuracy decimals must come before the
                    // thousands separator is added, because the rounding works on the SQL-style
                    // number.
                    callaza_l_sValueTmp = CALLAZA_p_Bussiness.CALLAZA_m_ZaokruhliADoplnDesatinneMiesta(CALLAZA_p_Items.Item(callaza_i_aItems[i, 0]).CALLAZA_p_ValueConverted, callaza_i_iAccuracy);
                    callaza_l_sValueTmp = CALLAZA_p_Bussiness.CALLAZA_m_ConvertNumberSqlToSapOddelovacTisicov(callaza_l_sValueTmp);
                    // "F" takes the currency entered on the form (CALLAZA_EMENA), and "S" takes
                    // the system currency. Any other kind keeps the code left by the previous row,
                    // or "" on the first row.
                    switch (callaza_i_aItems[i, 2])
                    {
                        case "F":
                            callaza_l_sTmp = callaza_l_sValueTmp1;
                            break;
                        case "S":
                            callaza_l_sTmp = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                            break;
                    }

                    // Priečinok Ostatné/Kurzový rozdiel/Parametre: Displej meny je vpravo, alebo vľavo
                    if (callaza_i_bDisplayCurrencyontheRight)
                    {
                        // With value V and code C this gives "V C". If the code is still "" (for
                        // example, only unknown kinds so far), the result keeps a trailing space.
                        callaza_l_sValueTmp = callaza_l_sValueTmp + " " + callaza_l_sTmp;
                    }
                    else
                    {
                        // The mirror case gives "C V", and an empty code leaves a leading space.
                        callaza_l_sValueTmp = callaza_l_sTmp + " " + callaza_l_sValueTmp;
                    }

                    // Naplň item hodnotou
                    CALLAZA_p_Items.Item(callaza_i_aItems[i, 1]).CALLAZA_p_Value = callaza_l_sValueTmp;
                }
            }
            catch (Exception Ex)
            {
                // Only the message goes into the new exception, so the original exception type and
                // stack trace do not reach the caller.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PridajKodMenyItems:: " + Ex.Message);
            }
        }
        //**********************************************************************
        private void CALLAZA_m_HandleStredisko(bool callaza_a_bActive)
        {
            try
            {
                // The item is enabled in both branches, before its choose-from-list filter is
                // replaced.
                CALLAZA_m_SwitchItemEnable("CALLAZA_EKST", true);
                if (callaza_a_bActive)
                {
                    // Active cards narrow the list to cost centres whose Active field is "Y".
                    CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_EQUAL, "Active", "Y");
                }
                else
                {
                    // This branch puts its condition on OcrCode itself rather than on Active, so
                    // the Active flag is not used to narrow the list.
                    CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, "CALLAZA_EKST", "CALLAZA_EKST", "62", "OcrCode", BoConditionOperation.co_NOT_EQUAL, "OcrCode", "");
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStredisko:: " + Ex.Message);
            }
        }
        //**********************************************************************
        public void CALLAZA_m_HandleStrediska(bool callaza_a_sRozdelenie)
        {
            try
            {
                string strTmp = "";
                // m is a signed byte that numbers the items CALLAZA_EKST1, CALLAZA_EKST2 and so
                // on. Both loops stop at the first number with no matching item.
                sbyte m;
                if (callaza_a_sRozdelenie)
                {//Rozdielenie stringu strediek na jednotlive Itemy
                    strTmp = CALLAZA_p_Items.Item("CALLAZA_EKST").CALLAZA_p_Value;
                    // This splits the ";"-joined CALLAZA_EKST value over CALLAZA_EKST1,
                    // CALLAZA_EKST2 and so on, for as long as such items exist. For example, "A;B"
                    // over three items gives A, B and "". Segments beyond the last item are
                    // dropped.
                    for (m = 1; CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + m); m++)
                    {
                        // Trace for "A;B": position 1 gives "A", and the remainder ";B" loses its
                        // leading ";". Next, no ";" is found, so the whole "B" is taken and the
                        // remainder becomes "".
                        int position = strTmp.IndexOf(";");
                        // The last segment has no ";" after it, so the rest of the string is taken
                        // as it stands.
                        if (position < 0) position = strTmp.Length;
                        CALLAZA_p_Items.Item("CALLAZA_EKST" + m).CALLAZA_p_Value = (strTmp.Substring(0, position));
                        strTmp = strTmp.Remove(0, position);
                        // After the last segment the string is empty, and Remove(0, 1) on "" would
                        // throw ArgumentOutOfRangeException.
                        if (strTmp != "")
                        {
                            strTmp = strTmp.Remove(0, 1);
                        }
                    }
                }
                else
                {// Poskladanie Itemov do stringu So strediskami
                    // Each item value gets a ";" after it. Items "A", "" and "C" give "A;;C;", so
                    // an empty item in the middle keeps its place.
                    for (m = 1; CALLAZA_p_Items.CALLAZA_m_Contains("CALLAZA_EKST" + m); m++)
                    {
                        strTmp = strTmp + CALLAZA_p_Items.Item("CALLAZA_EKST" + m).CALLAZA_p_Value + ";";
                    }
                    //Posledny item obsahuje stredisko s ";" kum je odstraneny
                    CALLAZA_p_Items.Item("CALLAZA_EKST").CALLAZA_p_Value = strTmp.TrimEnd(';');
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleStrediska:: " + Ex.Message);
            }
        }
        //**********************************************************************
        private void CALLAZA_m_ZoznamPreradeni()
        {
            // CALLAZA_m_ExistPrimaryKey returns the message through callaza_i_sErrMsg, and the
            // else branch shows that message.
            if (CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
            {
                // The movement ID (PCol1) and date (PCol3) are read from row
                // callaza_i_iMatrixRowPOH of the movement matrix. That row must already point at a
                // valid row.
                callaza_i_sIDPohyb = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_i_sboMatrixPOH, "PCol1", callaza_i_iMatrixRowPOH);
                callaza_i_sDatumPohybu = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_i_sboMatrixPOH, "PCol3", callaza_i_iMatrixRowPOH);
                callaza_i_sIDMajetok = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                callaza_i_sInventarneCislo = CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
                // All four fields are filled before the child form is created with this form as
                // its parent.
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPP", this);
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
            }
        }
        //**********************************************************************
        private void CALLAZA_m_DeleteRozpisUctovaniaNaStrediska()
        {
            try
            {
                string callaza_l_sQuery = "";
                // The card ID and the depreciation ID are put into the query text as placeholders.
                // callaza_i_sIDMajetok and callaza_i_sIDOdpis must be set before this call.
                callaza_l_sQuery = callaza_i_sDeleteRozpisUctovaniaNaStrediska.Replace("callaza_IdKarty", callaza_i_sIDMajetok);
                callaza_l_sQuery = callaza_l_sQuery.Replace("callaza_IdOdpisu", callaza_i_sIDOdpis);
                // Replace substitutes every occurrence of each placeholder, and the resulting text
                // is run as one SQL command.
                CALLAZA_p_Bussiness.CALLAZA_m_ExecSQLCommand(callaza_l_sQuery);
            }
            catch (Exception Ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DeleteRozpisUctovaniaNaStrediska :: " + Ex.Message);
            }
        }
        //**********************************************************************
        private void CALLAZA_m_HandleDodavatelVyrobca(string callaza_a_sItem)
        {
            try
            {
                // The same UID is passed for both the item and the choose-from-list argument, with
                // a filter on CardType.
                CALLAZA_m_SetCFL_Item(CALLAZA_p_SboForm, callaza_a_sItem, callaza_a_sItem, "2", "CardCode", BoConditionOperation.co_NOT_NULL, "CardType", "S");
            }
            catch (Exception Ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_HandleDodavatelVyrobca:: " + Ex.Message);
            }
        }
        //**********************************************************************
        private void CALLAZA_m_HandlePrilohy()
        {
            // Without a primary key (a card that is not saved yet) the method does nothing, and
            // the attachment matrix keeps its old rows.
            if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_MAJETOK_Base.Form.CALLAZA_Matrix callaza_l_Matrix_PR = CALLAZA_p_Matrixes.Item("CALLAZA_MPR");

                // The old rows are cleared and the matrix enable state is switched before the form
                // is frozen.
                callaza_l_Matrix_PR.CALLAZA_m_Clear();
                CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_l_Matrix_PR);

                // Freeze stops the form from redrawing while rows load. It is released only after
                // Update.
                CALLAZA_p_SboForm.Freeze(true);

                // The card's primary key replaces "callaza_parameter" in the attachment query.
                string callaza_l_sQuery = callaza_i_sSelectPrilohy.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

                callaza_l_Matrix_PR.CALLAZA_m_SetMatrixFromDataSupply(callaza_l_sQuery);

                // The selection mode is set after the data load, on the rows that now exist.
                callaza_l_Matrix_PR.CALLAZA_m_SelectionModeAuto();

                callaza_l_Matrix_PR.CALLAZA_m_Update();

                CALLAZA_p_SboForm.Freeze(false);
            }
        }
        //**********************************************************************
        private void CALLAZA_m_PridajPrilohu()
        {
            try
            {
                // The card ID is stored first so that it holds the current key when the attachment
                // form is created.
                callaza_i_sIDMajetok = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPR", this);
            }
            catch (Exception Ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_PridajPrilohu :: " + Ex.Message);
            }
        }
        //**********************************************************************
        private void CALLAZA_m_OtvorPrilohu(int callaza_a_iRow)
        {
            try
            {
                CALLAZA_MAJETOK_Base.Form.CALLAZA_Matrix callaza_m_Matrix = CALLAZA_p_Matrixes.Item("CALLAZA_MPR");

                // PRCol4 holds the file path that is passed to the program. PRCol5 holds the type,
                // which picks the program.
                string callaza_l_sSubor = callaza_m_Matrix.CALLAZA_m_GetCellValue("PRCol4", callaza_a_iRow);
                // ToUpper makes the type match regardless of case, so "pdf" and "Pdf" both reach
                // the "PDF" case.
                string callaza_l_sTyp = callaza_m_Matrix.CALLAZA_m_GetCellValue("PRCol5", callaza_a_iRow).ToUpper();

                // Each known type maps to one program. A failed Process.Start (for example, the
                // program is not found) is caught inside its case and shown as a message built
                // from a case-specific key (_01 to _05), so the error is not rethrown.
                switch (callaza_l_sTyp)
                {
                    case "PDF":
                        try
                        {
                            // The path is wrapped in quotes so that a path with spaces reaches the
                            // program as one argument.
                            Process.Start("AcroRd32.exe", "\"" + callaza_l_sSubor + "\"");
                        }
                        catch
                        {
                            try
                            {
                                // If AcroRd32.exe cannot be started, Acrobat.exe is tried next.
                                // The _01 message appears only when both fail.
                                Process.Start("Acrobat.exe", "\"" + callaza_l_sSubor + "\"");
                            }
                            catch
                            {
                                callaza_i_sErrMsg = CALLAZA_MAJETOK_Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_01");
                                CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                            }
                        }
                        break;

                    case "XLS":
                    case "XLSX":
                        try
                        {
                            Process.Start("EXCEL.exe", "\"" + callaza_l_sSubor + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_MAJETOK_Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_02");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;

                    case "TXT":
                        try
                        {
                            Process.Start("notepad.exe", "\"" + callaza_l_sSubor + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_MAJETOK_Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_03");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;

                    case "JPG":
                    case "JPEG":
                    case "GIF":
                    case "BMP":
                    case "PNG":
                    case "TIF":
                        try
                        {
                            Process.Start("mspaint.exe", "\"" + callaza_l_sSubor + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_MAJETOK_Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_04");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;

                    case "DOC":
                    case "DOCX":
                        try
                        {
                            Process.Start("WINWORD.exe", "\"" + callaza_l_sSubor + "\"");
                        }
                        catch
                        {
                            callaza_i_sErrMsg = CALLAZA_MAJETOK_Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_05");
                            CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        }
                        break;

                    // An unknown or empty type shows the _06 message without starting any program.
                    default:
                        callaza_i_sErrMsg = CALLAZA_MAJETOK_Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "OpenFile", "CALLAZA_m_OtvorPrilohu_06");
                        CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                        break;
                }
            }
            catch (Exception Ex)
            {
                // This handler sees only failures outside the per-case catches, such as reading
                // the matrix cells.
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_OtvorPrilohu:: " + Ex.Message);
            }
        }
        //**********************************************************************
        public void CALLAZA_m_DobaOdpisovania()
        {
            try
            {
                // The depreciation period is checked only for Slovakia and only on a card with an
                // inventory number. The CALLAZA_LDOR label shows "?" when no statutory period is
                // known, "!" when the entered years differ from the table, and "" when they match.
                if (callaza_i_sKodStatu == "SK"
                    && CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value != "")
                {
                    // CALLAZA_COS gives the group and CALLAZA_COM gives the method, and both are
                    // used to look up the statutory period.
                    string callaza_l_sSkupina = CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_Value;
                    string callaza_l_sSpusob = CALLAZA_p_Items.Item("CALLAZA_COM").CALLAZA_p_Value;
                    // For method "C" the label is set only when CALLAZA_CDRM is "1". Otherwise the
                    // label keeps whatever it showed before.
                    if (callaza_l_sSpusob == "C")
                    {
                        if (CALLAZA_p_Items.Item("CALLAZA_CDRM").CALLAZA_p_Value == "1")
                        {
                            CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboStaticText.Caption = "?";
                            CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboItem.Description = CALLAZA_MAJETOK_Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_02");
                        }
                    }
                    else if (callaza_l_sSkupina == "")
                    {
                        CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboStaticText.Caption = "";
                        CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboItem.Description = "";
                    }
                    else
                    {
                        string callaza_l_sDobaOdpisovalaRoky = "";
                        // The DataTable filter is built from the method and the group. When
                        // several rows match, the loop keeps the last one's DobaOdpisovaniaR.
                        foreach (System.Data.DataRow dr in callaza_i_dtDobaOdpisovaniaRoky.Select("OdpisSposob='" + callaza_l_sSpusob + "' AND OdpisSkupina='" + CALLAZA_p_Items.Item("CALLAZA_COS").CALLAZA_p_Value + "'"))
                        {
                            callaza_l_sDobaOdpisovalaRoky = dr["DobaOdpisovaniaR"].ToString();
                        }
                        // "?" is shown both when no row matches and when the matching row's value
                        // is empty.
                        if (callaza_l_sDobaOdpisovalaRoky == "")
                        {
                            CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboStaticText.Caption = "?";
                            CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboItem.Description = CALLAZA_MAJETOK_Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_02");
                        }
                        else if (CALLAZA_p_Items.Item("CALLAZA_EDOR").CALLAZA_p_Value != callaza_l_sDobaOdpisovalaRoky)
                        {
                            // The comparison is on strings, so "4" and "04" count as different and
                            // show "!".
                            CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboStaticText.Caption = "!";
                            CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboItem.Description = CALLAZA_MAJETOK_Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_DobaOdpisovania_01");
                        }
                        else
                        {
                            CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboStaticText.Caption = "";
                            CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboItem.Description = "";
                        }
                    }
                }
                else if (callaza_i_sKodStatu == "SK")
                {
                    CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboStaticText.Caption = "";
                    CALLAZA_p_Items.Item("CALLAZA_LDOR").CALLAZA_p_SboItem.Description = "";
                }
            }
            catch (Exception Ex)
            {
                // The error is shown here rather than rethrown, so the caller goes on after a
                // failure.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_DobaOdpisovania():: " + Ex.Message);
            }
        }
        //**********************************************************************
        private bool CALLAZA_m_DuplikaciaKopia(bool callaza_a_bKopia)
        {
            // The result is true whenever the demo check passes, even when creating the record
            // fails. It is false only when the demo check refuses.
            bool callaza_l_ItemsWrite = false;

            string callaza_l_sErrMsg = "";
            string callaza_l_sQuery = "";

            CALLAZA_MAJETOK_Base.DataSupply.CALLAZA_DataSupply callaza_l_dataSupply = null;

            try
            {
                // When the check fails, the else branch restores the toolbar, returns the form to
                // OK mode and shows callaza_l_sErrMsg.
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out callaza_l_sErrMsg))
                {
                    CALLAZA_p_SboForm.Freeze(true);

                    // The form moves to the first pane, items "5" and CALLAZA_BKK are disabled and
                    // every toolbar icon is turned off while the new card is built.
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    CALLAZA_m_SwitchItemEnable("5", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", false);
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);

                    // The source card's ID is taken before the items are blanked below, because it
                    // is needed later to reload the source values.
                    string callaza_l_sIDMajetok = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    // Only a copy records the source ID and the first row's POHO and POHZ movement
                    // IDs. A plain duplicate leaves those three fields as they were.
                    if (callaza_a_bKopia)
                    {// Ak je to KOPIA, naplniť premenné IDMajetok, POHO-IDPohybObstaranie a POHZ-IDPohybZaradenie
                        callaza_i_sKopiaIDMajetok = callaza_l_sIDMajetok;
                        callaza_l_sQuery = callaza_i_sSelectKopiaPohyby.Replace("callaza_parameter1", callaza_i_sKopiaIDMajetok);
                        callaza_l_dataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sQuery);
                        // When the query returns no rows, both movement IDs are set to "" so that
                        // values from an earlier copy are not kept.
                        if (callaza_l_dataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_i_sKopiaIDPohybObstaranie = callaza_l_dataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["POHO"].CALLAZA_p_Value;
                            callaza_i_sKopiaIDPohybZaradenie = callaza_l_dataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["POHZ"].CALLAZA_p_Value;
                        }
                        else
                        {
                            callaza_i_sKopiaIDPohybObstaranie = "";
                            callaza_i_sKopiaIDPohybZaradenie = "";
                        }
                    }

                    // Vynuluj hodnoty itemov hlavnej karty
                    foreach (CALLAZA_MAJETOK_Base.Form.CALLAZA_Item callaza_l_Item in CALLAZA_p_Items)
                    {
                        // Every value is blanked and every changed flag is reset, so the new
                        // record gets only the values that are set after this point.
                        callaza_l_Item.CALLAZA_p_Value = "";
                    }
                    CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
                    CALLAZA_m_ResetMatrixes();

                    //Nastav inventarne cislo
                    string callaza_l_sInventarneCislo = CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
                    CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value = callaza_l_sInventarneCislo;
                    if (CALLAZA_p_AddOn.CALLAZA_p_PodporaCK)
                    {
                        // When CK support is on, CALLAZA_ECK starts with the same number as
                        // CALLAZA_EIC.
                        CALLAZA_p_Items.Item("CALLAZA_ECK").CALLAZA_p_Value = callaza_l_sInventarneCislo; //inicializovat hodnotu CK vstupu GLOBÁLNEHO
                    }

                    // These additive values are written alongside the changed items when the
                    // record is created. U_CALLAZA_STAT starts at "0".
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableName, "U_CALLAZA_PEM", callaza_i_sMajetok_Flag);
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");

                    string callaza_l_sIdRecord = "";
                    // The new record is created from the few items changed so far plus the
                    // additive values, and its ID comes back in callaza_l_sIdRecord.
                    CALLAZA_MAJETOK_Base.Record.CALLAZA_RecordResult callaza_l_recordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_sIdRecord, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                    if (!callaza_l_recordResult.CALLAZA_p_IsError)
                    {
                        // From here on the form points at the new record, not the source card.
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sIdRecord;

                        // The additive values are cleared so that they are not applied again to a
                        // later write.
                        CALLAZA_p_AdditiveValues.Clear();

                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                        //naplnenie itemov z povodnej karty
                        callaza_l_sQuery = callaza_i_sDM_SelectKartaMajetku.Replace("callaza_parameter2", callaza_l_sIDMajetok);
                        CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sQuery);

                        // The split cost-centre items are joined back into CALLAZA_EKST so that
                        // the joined value is what gets saved.
                        CALLAZA_m_HandleStrediska(false);

                        // Every item mapped to the user table is marked changed, so the next save
                        // writes the copied values. The exceptions are CALLAZA_EEM@ and the new
                        // inventory number.
                        foreach (CALLAZA_MAJETOK_Base.Form.CALLAZA_Item callaza_l_Item in CALLAZA_p_Items)
                        {
                            if (callaza_l_Item.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableName)
                                && callaza_l_Item.CALLAZA_p_ItemUID != "CALLAZA_EEM@"
                                && callaza_l_Item.CALLAZA_p_ItemUID != "CALLAZA_EIC")
                            {
                                callaza_l_Item.CALLAZA_p_ValueChanged = true;
                            }
                        }

                        // After the changed flags are set, the form switches to add mode and
                        // CALLAZA_FO is clicked.
                        CALLAZA_m_ModeAdd();

                        CALLAZA_p_Items.Item("CALLAZA_FO").CALLAZA_m_Click();
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_recordResult.CALLAZA_p_ErrorDescription);
                    }

                    //Visible LVK Item
                    CALLAZA_p_Items.Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true : false);

                    callaza_l_ItemsWrite = true;
                }
                else
                {
                    callaza_l_ItemsWrite = false;
                    CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrMsg);
                }
            }
            catch (Exception Ex)
            {
                throw new Exception(CALLAZA_p_FormName + ".CALLAZA_m_DuplikaciaKopia:: " + Ex.Message);
            }
            finally
            {
                // The data supply exists only on the copy path. It is disposed here on both
                // success and failure.
                if (callaza_l_dataSupply != null) callaza_l_dataSupply.Dispose();
            }

            return callaza_l_ItemsWrite;
        }
    }
}
