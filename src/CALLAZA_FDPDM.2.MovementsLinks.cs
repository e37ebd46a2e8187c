/*
 * Asset-card actions that check the card's state and then open a movement form or a linked form,
 * plus the refresh and reset steps for the card itself. Each action method follows the same path.
 * CALLAZA_m_ExistPrimaryKey runs first, then any further checks, which may be queries whose SQL
 * templates get the escaped key in place of the text callaza_parameter. On success the method
 * writes shared instance fields (the key, the CALLAZA_EIC value, a pressed flag or a linked value)
 * and only then calls CALLAZA_p_AddOn.CALLAZA_m_CreateForm with this form as the second argument.
 * On failure it shows a localized message box instead. CALLAZA_m_RefreshForm reloads the data
 * supply and item values and resets the movement matrix through CALLAZA_m_ResetMatrixes.
 */
using System;
using System.Windows.Forms;
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Matrix;
using CALLAZA.Base.Cell;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Karta majetku.
    /// </summary> 	
    public class CALLAZA_FDPDM : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// Fills the CALLAZA_MDOK matrix with the rows of the callaza_i_sDM_SelectDoklady query for
        /// the current key. When the key is empty nothing happens at all, so the matrix keeps
        /// whatever rows it already showed.
        /// </summary>
        private void CALLAZA_m_HandleDoklady()
        {
            if (this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
            {
                CALLAZA_Matrix callaza_lboMatrix = this.CALLAZA_p_Matrixes["CALLAZA_MDOK"];
                callaza_lboMatrix.CALLAZA_m_Clear();
                this.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_lboMatrix);
                // Freezing stops the form from redrawing while rows and currency columns are
                // added, so it is drawn once after the unfreeze at the end of this block. The
                // freeze and unfreeze must stay paired.
                this.CALLAZA_p_SboForm.Freeze(true);
                // Single quotes in the key are doubled before the key replaces the
                // callaza_parameter text, because doubling is how a quote is written inside an SQL
                // string literal. For example, key AB'1 goes into the query as AB''1.
                string callaza_lsSQL = callaza_i_sDM_SelectDoklady.Replace("callaza_parameter", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value.Replace("'", "''"));
                callaza_lboMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_lsSQL);
                // The currency code columns are added after the data is loaded, and this call may
                // change callaza_i_aCols.
                this.CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns("CALLAZA_MDOK", this.CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);
                // Selection mode and the matrix update run after the currency columns are added,
                // so both take the final column set into account.
                callaza_lboMatrix.CALLAZA_m_SelectionModeAuto();
                callaza_lboMatrix.CALLAZA_m_Update();
                this.CALLAZA_p_SboForm.Freeze(false);
            }
        }


        /// <summary>
        /// Opens the movement form that matches the CALLAZA_COO type, but only after the key check
        /// and the CALLAZA_m_PovolitTechnickeZhodnotenie check pass. Otherwise the collected
        /// message is shown.
        /// </summary>
        private void CALLAZA_m_PridajTechnickeZhodnotenie()
        {
            // The empty start value is always overwritten, because each check method assigns its
            // out parameter on every path.
            string callaza_lsErrorMessage = "";
            // prebehne pre type formulara add aj ok
            if (CALLAZA_m_ExistPrimaryKey(out callaza_lsErrorMessage))
            {
                // The same variable receives this check's message. The message box in the else
                // branch shows the text from CALLAZA_m_PovolitTechnickeZhodnotenie, which already
                // carries the common prefix that method adds.
                if (this.CALLAZA_m_PovolitTechnickeZhodnotenie(out callaza_lsErrorMessage))
                {
                    // The pressed flag, key and CALLAZA_EIC value are stored before
                    // CALLAZA_m_CreateForm is called, so they are already set while the child form
                    // is being created with this form as its caller.
                    callaza_i_bPressed_Pridaj = true;
                    callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                    callaza_i_sInventarneCislo = this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                    // Each letter in CALLAZA_COO selects one of five form types. Any other value
                    // opens nothing and shows no message, even though the flag and fields above
                    // have already been set.
                    switch (this.CALLAZA_p_Items["CALLAZA_COO"].CALLAZA_p_Value)
                    {
                        case "T":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMT", this);
                            break;
                        case "I":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMI", this);
                            break;
                        case "D":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMD", this);
                            break;
                        case "N":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMN", this);
                            break;
                        case "A":
                            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMDDO", this);
                            break;
                        default:
                            // nie je mozne
                            break;
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_lsErrorMessage, 1, "", "", "");
                    return;
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_lsErrorMessage, 1, "", "", "");
                return;
            }
        }


        /// <summary>
        /// Decides whether the movement chosen in CALLAZA_COO may be started. Returns true only on
        /// the allowing branches; every other path leaves it false, with or without a message. The
        /// checks are chained: each query runs only when the one before returned the value that
        /// lets evaluation go on.
        /// </summary>
        private bool CALLAZA_m_PovolitTechnickeZhodnotenie(out string callaza_a_sErrorMessage)
        {
            // The result starts as false, and only five assignments set it to true. Any path that
            // runs out of rows or meets an unexpected value returns false.
            bool callaza_lbPovolitTechnickeZhodnotenie = false;
            // The message starts empty, so a path that sets no text returns false with an empty
            // message. The caller then shows that empty text in its message box.
            callaza_a_sErrorMessage = "";

            // The key is escaped once and reused for all five templates. Doubling the quotes keeps
            // a quote in the key inside an SQL string literal.
            string callaza_lsPrimaryKey = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value.Replace("'", "''");
            // All five SQL strings are built up front, but each runs only if the branch that needs
            // it is reached. Most calls run two to four of them.
            string callaza_lsSQL = callaza_i_sDM_SelectExistObstaranieZaradenie.Replace("callaza_parameter", callaza_lsPrimaryKey);
            string callaza_lsSQL01 = callaza_i_sDM_SelectExistVyradenie.Replace("callaza_parameter", callaza_lsPrimaryKey);
            string callaza_lsSQL02 = callaza_i_sDM_SelectZauctovaneZaradenie.Replace("callaza_parameter", callaza_lsPrimaryKey);
            string callaza_lsSQL03 = callaza_i_sDM_SelectTechZhodUzavretyRok.Replace("callaza_parameter", callaza_lsPrimaryKey);
            string callaza_lsSQL04 = callaza_i_sDM_SelectPrerusOdpisyNo.Replace("callaza_parameter", callaza_lsPrimaryKey);

            // Exist Obstaranie resp. Zaradenie
            CALLAZA_DataSupply callaza_lboDS = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_lsSQL);

            // When the first query returns no rows, the method goes straight to the end, with no
            // message and a false result.
            if (callaza_lboDS.CALLAZA_p_Rows.Count > 0)
            {
                // The first column of the first row is compared as text with "0", "1" and "2". A
                // different value, such as "3" or an empty string, matches no branch, so the
                // method returns false with no message.
                string callaza_lsVal = callaza_lboDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                if (callaza_lsVal == "0")
                {
                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_01");
                }
                else
                {
                    if (callaza_lsVal == "1")
                    {
                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_02");
                    }
                    else
                    {
                        if (callaza_lsVal == "2")
                        {
                            // Exist Vyradenie
                            callaza_lboDS = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_lsSQL01);
                            if (callaza_lboDS.CALLAZA_p_Rows.Count > 0)
                            {
                                callaza_lsVal = callaza_lboDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                                // Here "1" blocks the action with message 03, and "0" moves on to
                                // the third query. Any other value ends the chain silently.
                                if (callaza_lsVal == "1")
                                {
                                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_03");
                                }
                                else
                                {
                                    if (callaza_lsVal == "0")
                                    {
                                        // Zauctovane zaradenie
                                        callaza_lboDS = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_lsSQL02);
                                        if (callaza_lboDS.CALLAZA_p_Rows.Count > 0)
                                        {
                                            callaza_lsVal = callaza_lboDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                                            // Only "1" from this query lets the chain go on. The
                                            // CALLAZA_COO value then chooses between the query
                                            // that reads the counts and sums of closed years and
                                            // the query that checks for stopped write-offs, which
                                            // is used only when CALLAZA_COO is "N".
                                            if (callaza_lsVal == "0")
                                            {
                                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_04");
                                            }
                                            else
                                            {
                                                if (callaza_lsVal == "1")
                                                {
                                                    // kontrolovat uz aj technicke zhodnotenie v nasledujucich roch, ak je zauctovane zaradenie
                                                    if (this.CALLAZA_p_Items["CALLAZA_COO"].CALLAZA_p_Value != "N")
                                                    {
                                                        // The closed-years query is read by column name from
                                                        // row 0 only. Later branches use
                                                        // PocetDanovychZnizeni, Pocet, ZostCenaUct,
                                                        // PocetDanovychOdpisov and
                                                        // PocetDanovychOdpisovNezauct, so the query must
                                                        // return every column that its branch reads. No rows
                                                        // means false with no message.
                                                        callaza_lboDS = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_lsSQL03);
                                                        if (callaza_lboDS.CALLAZA_p_Rows.Count > 0)
                                                        {
                                                            // When CALLAZA_COO is "A", the else branch runs the
                                                            // CALLAZA_COM and CALLAZA_CUP checks. Every other
                                                            // CALLAZA_COO value except "N" takes this branch.
                                                            if (this.CALLAZA_p_Items["CALLAZA_COO"].CALLAZA_p_Value != "A")
                                                            {
                                                                // ak neexistuju neuzavrete roky, a ak vsetky uzavrete roky NEMAJU nejaku zmenu v
                                                                // - danovych odpisoch
                                                                // - danovych znizeniach

                                                                // ak existuje zauctovanie v uzavretych rokoch technického zhodnotenia
                                                                callaza_lsVal = callaza_lboDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetDanovychZnizeni"].CALLAZA_p_Value;
                                                                // Only the exact text "0" lets the check go on, so
                                                                // an empty PocetDanovychZnizeni blocks with message
                                                                // 15. The Pocet check below treats an empty value
                                                                // like zero.
                                                                if (callaza_lsVal != "0")
                                                                {
                                                                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_15");
                                                                    callaza_lbPovolitTechnickeZhodnotenie = false;
                                                                }
                                                                else
                                                                {
                                                                    // ak neexistuju odpisy v uzavretych rokoch alebo existuju zauctovane v uzavretych rokoch
                                                                    callaza_lsVal = callaza_lboDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Pocet"].CALLAZA_p_Value;
                                                                    // A Pocet of "0" or "" leads to the remaining-price
                                                                    // checks. Any other count, for example "3", allows
                                                                    // the action at once without them.
                                                                    if (callaza_lsVal == "0" || callaza_lsVal == "")
                                                                    {
                                                                        // When CALLAZA_CUP is "5" the action is allowed
                                                                        // without reading ZostCenaUct. Otherwise the
                                                                        // ZostCenaUct sum, parsed by CALLAZA_m_ParseDecimal,
                                                                        // must equal zero, or message 05 is returned.
                                                                        if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value != "5" /*5 = Registrovany komodita na sklade vedena v evidencnej cene*/)
                                                                        {
                                                                            // suma zostatkovej ceny v uzavretych rokoch
                                                                            if (this.CALLAZA_m_ParseDecimal(callaza_lboDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["ZostCenaUct"].CALLAZA_p_Value) == 0)
                                                                            {
                                                                                // ak je technicke zhodnotenie, tak je mozne
                                                                                if (this.CALLAZA_p_Items["CALLAZA_COO"].CALLAZA_p_Value == "T")
                                                                                {
                                                                                    // With a zero remaining-price sum, only CALLAZA_COO
                                                                                    // "T" is allowed. Another value such as "I" or "D"
                                                                                    // gets message 10.
                                                                                    callaza_lbPovolitTechnickeZhodnotenie = true;
                                                                                }
                                                                                else
                                                                                {
                                                                                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_10");
                                                                                    callaza_lbPovolitTechnickeZhodnotenie = false;
                                                                                }

                                                                            }
                                                                            else
                                                                            {
                                                                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_05");
                                                                                callaza_lbPovolitTechnickeZhodnotenie = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // CALLAZA_CUP "5" skips the remaining-price check
                                                                            // and allows the action.
                                                                            callaza_lbPovolitTechnickeZhodnotenie = true;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // A non-zero, non-empty Pocet allows the action for
                                                                        // any CALLAZA_COO value that reached this branch.
                                                                        callaza_lbPovolitTechnickeZhodnotenie = true;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // For CALLAZA_COO "A", CALLAZA_COM must be one of R,
                                                                // A, B or E. Any other value, including an empty
                                                                // one, gets message 16.
                                                                if (this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value != "R" &&
                                                                    this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value != "A" &&
                                                                    this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value != "B" &&
                                                                    this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value != "E")
                                                                {
                                                                    // The form name is written out here instead of using
                                                                    // CALLAZA_p_FormName, so the text is looked up under
                                                                    // CALLAZA_FDPDM even when the runtime form name is
                                                                    // different.
                                                                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPDM", "CALLAZA_m_PovolitTechnickeZhodnotenie_16");
                                                                }
                                                                else
                                                                {
                                                                    // CALLAZA_CUP "2" gets message 11. Like message 16,
                                                                    // it is looked up under the fixed form name
                                                                    // CALLAZA_FDPDM rather than CALLAZA_p_FormName.
                                                                    if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_Value != "2")
                                                                    {
                                                                        // nebol zauctovany typ postupu pre odpisovanie (2=Nepouziva sa na ceny)

                                                                        // zauctovane zaradenie
                                                                        // aktualizacny (technicke zhodnotenie)
                                                                        // musi existovat zaradenie automatika (alebo manualne) z obstarania a zaradenia musel byt zauctovany
                                                                        // akcia moze prebehnut, ak majetok nemal ziadny zauctovany odpis. resp ak je nulova zostatkova cena aj pocet priebeznych odpisov (v minulosti, v buducnosti nie je overenie ake su)
                                                                        callaza_lsVal = callaza_lboDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetDanovychOdpisov"].CALLAZA_p_Value;
                                                                        // The next three checks run in order, and each one
                                                                        // stops the chain with its own message.
                                                                        // PocetDanovychOdpisov must be non-zero and
                                                                        // non-empty (else message 12), then
                                                                        // PocetDanovychOdpisovNezauct must be too (else
                                                                        // message 13). Last, PocetDanovychZnizeni must be
                                                                        // exactly "0" (else message 14).
                                                                        if (callaza_lsVal == "0" || callaza_lsVal == "")
                                                                        {
                                                                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_12");
                                                                        }
                                                                        else
                                                                        {
                                                                            callaza_lsVal = callaza_lboDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetDanovychOdpisovNezauct"].CALLAZA_p_Value;
                                                                            if (callaza_lsVal == "0" || callaza_lsVal == "")
                                                                            {
                                                                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_13");
                                                                            }
                                                                            else
                                                                            {
                                                                                /////////////////////////////////////////////////////////////////////////////////////////////////////
                                                                                // pri aktualizacnom znizeni overit znizenia na nulovej zostkovej cene 
                                                                                // ak existuje aktualizacne znizenie, tak sa aktualizacne znizenie NEMOZE vykonat (ani keby neexistoval odpis s nenulovym zauctovanim)
                                                                                // ak existuje znizenie hocijakej zo zostavajucich ak.znizeni cena (.9-,10-,11.), aktualizacne zhodnotenie by nemalo existovat a naopak
                                                                                callaza_lsVal = callaza_lboDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetDanovychZnizeni"].CALLAZA_p_Value;
                                                                                // As in the other branch, only the exact text "0"
                                                                                // counts as no reductions, so an empty value gives
                                                                                // message 14.
                                                                                if (callaza_lsVal != "0")
                                                                                {
                                                                                    callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_14");
                                                                                }
                                                                                else
                                                                                {
                                                                                    // This is the only allowing branch for CALLAZA_COO
                                                                                    // "A".
                                                                                    callaza_lbPovolitTechnickeZhodnotenie = true;
                                                                                }

                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPDM", "CALLAZA_m_PovolitTechnickeZhodnotenie_11");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // overit, ci nie je zastaveny odpis (zauctovane zaradenie, ale nie je zauctovane obstaranie a nemalo by policka zostatkovej ceny - spracovane zo Stredisk)
                                                        callaza_lboDS = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_lsSQL04);
                                                        if (callaza_lboDS.CALLAZA_p_Rows.Count > 0)
                                                        {
                                                            callaza_lsVal = callaza_lboDS.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                                                            // "1" blocks with message 06. Any other first-column
                                                            // value, including an empty one, allows the action.
                                                            if (callaza_lsVal == "1")
                                                            {
                                                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_06");
                                                            }
                                                            else
                                                            {
                                                                callaza_lbPovolitTechnickeZhodnotenie = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The message-07 text is put in front of any specific message, so the caller shows the
            // 07 text followed by, say, the 03 text. An empty message stays empty and gets no
            // prefix.
            if (callaza_a_sErrorMessage != "")
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_PovolitTechnickeZhodnotenie_07") + callaza_a_sErrorMessage;
            }
            // Only the data supply held in the variable at this point is disposed, which is the
            // one from the last query that ran.
            callaza_lboDS.Dispose();
            return callaza_lbPovolitTechnickeZhodnotenie;
        }


        /// <summary>
        /// Three checks run in order: the key exists, CALLAZA_m_ExistHeader passes, and no movement
        /// has yet been found by CALLAZA_m_ExistPohybObstaranie. Only when all pass are the flag
        /// and fields set and the CALLAZA_FDPDMO form opened.
        /// </summary>
        private void CALLAZA_m_AktivujObstaranie()
        {
            string callaza_lsErrorMessage = "";
            // prebehne pre type formulara ok
            if (CALLAZA_m_ExistPrimaryKey(out callaza_lsErrorMessage))
            {
                if (this.CALLAZA_m_ExistHeader(out callaza_lsErrorMessage))
                {
                    // This requires the opposite of the other actions: the
                    // CALLAZA_m_ExistPohybObstaranie movement must not exist yet. If it already
                    // exists, message 01 is shown.
                    if (CALLAZA_m_ExistPohybObstaranie() == false)
                    {
                        callaza_i_bPressed_AktivujPohybObstaranie = true;
                        callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                        callaza_i_sInventarneCislo = this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMO", this);
                    }
                    else
                    {
                        // This message goes into the shared field callaza_i_sErrMsg, replacing any
                        // text it held. The key and header failures use the local variable
                        // instead.
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujObstaranie_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        return;
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_lsErrorMessage, 1, "", "", "");
                    return;
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_lsErrorMessage, 1, "", "", "");
                return;
            }
        }


        /// <summary>
        /// Unlike the other action methods it is public, but it uses the same pattern. A
        /// CALLAZA_m_ExistPohybObstaranie movement must exist and a CALLAZA_m_ExistPohybZaradenie
        /// movement must not, before the flag and fields are set and CALLAZA_FDPDMZ is opened.
        /// </summary>
        public void CALLAZA_m_AktivujZaradenie()
        {
            string callaza_lsErrorMessage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_lsErrorMessage))
            {
                if (this.CALLAZA_m_ExistPohybObstaranie())
                {
                    // CALLAZA_m_GetObstaravaciaCena runs before the CALLAZA_m_ExistPohybZaradenie
                    // check, so it also runs when that check then fails and message 01 is shown.
                    CALLAZA_m_GetObstaravaciaCena();
                    if (CALLAZA_m_ExistPohybZaradenie() == false)
                    {
                        callaza_i_bPressed_AktivujPohybZaradenie = true;
                        callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                        callaza_i_sInventarneCislo = this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                        CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMZ", this);
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujZaradenie_01");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        return;
                    }
                }
                else
                {

                    // Message 03 is shown when CALLAZA_m_ExistPohybObstaranie returns false.
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujZaradenie_03");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    return;
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_lsErrorMessage, 1, "", "", "");
                return;
            }
        }


        /// <summary>
        /// Opens CALLAZA_FDPDMP for the movement selected in the movement matrix. The selected
        /// movement must be one that CALLAZA_m_ExistZauctovanyPohyb accepts. No pressed flag is set
        /// here, unlike in the other action methods.
        /// </summary>
        private void CALLAZA_m_AktivujPreradenie()
        {
            // The error text goes into the shared field callaza_i_sErrMsg, not into a local
            // variable, so it replaces whatever message that field held before.
            if (CALLAZA_m_ExistPrimaryKey(out callaza_i_sErrMsg))
            {
                // The key is stored before the CALLAZA_m_StrediskoJePPR check because that check
                // receives it as its argument.
                callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                // Message 02 is shown only when CALLAZA_m_StrediskoJePPR returns true and
                // callaza_i_sTypPohybu contains a 'Z' or 'W' character. For example, a true result
                // with type "T" goes on, but the same result with type "W" is stopped. IndexOfAny
                // needs callaza_i_sTypPohybu to be non-null whenever the first test is true.
                if (
                    this.CALLAZA_p_Bussiness.CALLAZA_m_StrediskoJePPR(callaza_i_sIDMajetok) == false
                    || callaza_i_sTypPohybu.IndexOfAny(new char[] { 'Z', 'W' }) < 0
                    )
                {
                    // The movement ID is read from column PCol1 of the row remembered in
                    // callaza_i_iMatrixRowPOH, so a row must already be selected in the movement
                    // matrix.
                    callaza_i_sIDPohyb = this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_i_sboMatrixPOH, "PCol1", callaza_i_iMatrixRowPOH);
                    // The check uses the movement ID taken from PCol1. If it fails, message 01 is
                    // shown with that row's PCol4 value inserted.
                    if (CALLAZA_m_ExistZauctovanyPohyb(callaza_i_sIDPohyb))
                    {
                        // The cases Z, T, I, D and W all do the same thing: store CALLAZA_EIC and
                        // open CALLAZA_FDPDMP. Any other type opens nothing and shows no message.
                        switch (callaza_i_sTypPohybu)
                        {
                            case "Z":
                                {
                                    callaza_i_sInventarneCislo = this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMP", this);
                                    break;
                                }
                            case "T":
                                {
                                    callaza_i_sInventarneCislo = this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMP", this);
                                    break;
                                }
                            case "I":
                                {
                                    callaza_i_sInventarneCislo = this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMP", this);
                                    break;
                                }
                            case "D":
                                {
                                    callaza_i_sInventarneCislo = this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMP", this);
                                    break;
                                }
                            case "W":
                                {
                                    callaza_i_sInventarneCislo = this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                                    CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMP", this);
                                    break;
                                }
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujPreradenie_01");
                        // The %par1% placeholder in message 01 is replaced by the PCol4 cell of
                        // the same remembered row.
                        callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_i_sboMatrixPOH, "PCol4", callaza_i_iMatrixRowPOH));
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    }
                }
                else
                {
                    // The message text is looked up and shown directly, without being stored in
                    // callaza_i_sErrMsg.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujPreradenie_02"), 1, "", "", "");
                }
            }
            else
            {
                // callaza_i_sErrMsg now holds the text set by CALLAZA_m_ExistPrimaryKey.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
            }
        }


        /// <summary>
        /// Four checks run in a fixed order, and the first failure shows its own message: 04 when
        /// CALLAZA_m_ExistPohybObstaranie returns false, 03 for CALLAZA_m_ExistPohybZaradenie, and
        /// 02 for CALLAZA_m_ExistZauctovaneZaradenie. Message 01 is shown when
        /// CALLAZA_m_ExistPohybVyradenie returns true. Only when all pass are the flag and fields
        /// set and CALLAZA_FDPDMV opened.
        /// </summary>
        private void CALLAZA_m_AktivujVyradenie()
        {
            string callaza_lsErrorMessage = "";
            if (CALLAZA_m_ExistPrimaryKey(out callaza_lsErrorMessage))
            {
                if (CALLAZA_m_ExistPohybObstaranie())
                {
                    if (CALLAZA_m_ExistPohybZaradenie())
                    {
                        if (CALLAZA_m_ExistZauctovaneZaradenie())
                        {
                            // Here the check must return false; the three checks before it must
                            // return true.
                            if (CALLAZA_m_ExistPohybVyradenie() == false)
                            {
                                callaza_i_bPressed_AktivujPohybVyradenie = true;
                                callaza_i_sIDMajetok = this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                callaza_i_sInventarneCislo = this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value;
                                CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMV", this);
                            }
                            else
                            {
                                callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_01");
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                return;
                            }
                        }
                        else
                        {
                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_02");
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                            return;
                        }
                    }
                    else
                    {
                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_03");
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                        return;
                    }
                }
                else
                {
                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_AktivujVyradenie_04");
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                    return;
                }
            }
            else
            {
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_lsErrorMessage, 1, "", "", "");
                return;
            }
        }


        /// <summary>
        /// Opens system form type 134 for the code held in the field that the clicked link item
        /// points to. The code is stored in callaza_i_sValueOfLinkedTo, and the form's item 1 is
        /// clicked with that code in its item 5.
        /// </summary>
        private void CALLAZA_m_HandleLinkVyrobcaDodavatel(string callaza_a_sItemUID)
        {
            // The form sets itself as its own caller before the system form is opened.
            this.CALLAZA_p_CallerForm = this;
            string callaza_lsKartaUcet = null;

            // The link item's CALLAZA_p_LinkTo must name an existing item in CALLAZA_p_Items,
            // because the next line looks that name up.
            callaza_lsKartaUcet = this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;
            // CALLAZA_p_LinkTo names the field that holds the code, so the value is read from that
            // field and not from the link item itself.
            callaza_i_sValueOfLinkedTo = this.CALLAZA_p_Items[callaza_lsKartaUcet].CALLAZA_p_Value;

            // The menu item opens system form type 134. The linked value is written into its item
            // 5 and item 1 is clicked, so the form must be the first instance of that type, with
            // count 1.
            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("2561");
            this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(134, 1, "5", callaza_i_sValueOfLinkedTo);
            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(134, 1).Items.Item("1").Click(BoCellClickType.ct_Regular);
        }


        /// <summary>
        /// Reads the value of the field that the link item points to into the shared
        /// callaza_i_sValueOfLinkedTo, then opens CALLAZA_FZUMG with this form as caller. The value
        /// is set before the form is created.
        /// </summary>
        private void CALLAZA_m_HandleLinkUmiestnenie(string callaza_a_sItemUID)
        {
            string callaza_lsKartaUcet = null;

            callaza_lsKartaUcet = this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;

            callaza_i_sValueOfLinkedTo = this.CALLAZA_p_Items[callaza_lsKartaUcet].CALLAZA_p_Value;

            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }


        /// <summary>
        /// Same steps as the CALLAZA_FZUMG link, for CALLAZA_FZOZ. The shared
        /// callaza_i_sValueOfLinkedTo is overwritten with the linked field's value before the form
        /// is created.
        /// </summary>
        private void CALLAZA_m_HandleLinkZodpovednaOsoba(string callaza_a_sItemUID)
        {
            string callaza_lsKartaUcet = null;

            callaza_lsKartaUcet = this.CALLAZA_p_Items[callaza_a_sItemUID].CALLAZA_p_LinkTo;

            callaza_i_sValueOfLinkedTo = this.CALLAZA_p_Items[callaza_lsKartaUcet].CALLAZA_p_Value;

            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }


        /// <summary>
        /// Opens CALLAZA_FZUMG without updating callaza_i_sValueOfLinkedTo, so that field keeps
        /// whatever value an earlier link handler stored.
        /// </summary>
        private void CALLAZA_m_HandleUmiestnenie()
        {
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
        }


        /// <summary>
        /// Opens CALLAZA_FZOZ without updating callaza_i_sValueOfLinkedTo, so that field keeps its
        /// earlier value.
        /// </summary>
        private void CALLAZA_m_HandleZodpovednaOsoba()
        {
            CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
        }


        /// <summary>
        /// Empties five display items and clears the movement matrix named by callaza_i_sMatrixPOH,
        /// then calls CALLAZA_m_SwitchMatrixEnable on it. The CALLAZA_MDOK matrix is not touched
        /// here.
        /// </summary>
        public void CALLAZA_m_ResetMatrixes()
        {
            this.CALLAZA_p_Items["CALLAZA_OP"].CALLAZA_p_Value = "";
            this.CALLAZA_p_Items["CALLAZA_OPDO"].CALLAZA_p_Value = "";
            this.CALLAZA_p_Items["CALLAZA_OPUO"].CALLAZA_p_Value = "";
            this.CALLAZA_p_Items["CALLAZA_OD"].CALLAZA_p_Value = "";
            this.CALLAZA_p_Items["CALLAZA_OPR"].CALLAZA_p_Value = "";

            this.CALLAZA_p_Matrixes[callaza_i_sMatrixPOH].CALLAZA_m_Clear();

            this.CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_i_sMatrixPOH);
        }


        /// <summary>
        /// The order matters. The data supply is refreshed first so that the item values reloaded
        /// later come from fresh data. The matrix reset runs before the freeze. Currency items,
        /// CALLAZA_m_HandleStrediska(false), CALLAZA_m_DobaOdpisovania and the CALLAZA_LVK
        /// visibility run inside the freeze, after the item values are loaded, because they rely on
        /// those values.
        /// </summary>
        public void CALLAZA_m_RefreshForm()
        {
            this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

            this.CALLAZA_m_ResetMatrixes();

            this.CALLAZA_p_SboForm.Freeze(true);

            this.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
            this.CALLAZA_m_PridajKodMenyItems();

            this.CALLAZA_m_HandleStrediska(false);
            this.CALLAZA_m_DobaOdpisovania();
            // The CALLAZA_LVK item is shown only when CALLAZA_EDVM has a non-empty converted
            // value.
            this.CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = this.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "";
            this.CALLAZA_p_SboForm.Freeze(false);
            // Update runs after the unfreeze, so the changes made while the form was frozen are
            // drawn.
            this.CALLAZA_p_SboForm.Update();
        }


        // checks :: ExistPrimaryKey
        private bool CALLAZA_m_ExistPrimaryKey(out string callaza_a_sErrorMessage)
        {
            // Only an empty string counts as a missing key, so a key made only of spaces passes.
            // The out message is set on both paths: message 01 for an empty key, an empty string
            // otherwise.
            bool callaza_lbExistPrimaryKey = false;
            if (this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value == "")
            {
                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_ExistPrimaryKey_01");
            }
            else
            {
                callaza_lbExistPrimaryKey = true;
                callaza_a_sErrorMessage = "";
            }
            return callaza_lbExistPrimaryKey;
        }
    }
}
