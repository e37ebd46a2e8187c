/*
 * Saves edits to an asset movement record held by the form and, where needed, starts a write-off
 * recalculation for the asset card. CALLAZA_m_AktualizujPohyb is the entry point. It first aligns
 * several form fields and checks the account setup. It then takes one of two paths depending on
 * the movement's status, calling CALLAZA_m_KontrolaDatumuZaradenia for date checks and
 * CALLAZA_m_UctyMandatory to relax required fields. Changes are found by comparing form items
 * against hashtables of original values, which are reset after a successful save. Writes made
 * inside a company transaction are committed at the end only on success and are otherwise rolled
 * back in the finally block.
 */
using System;
using System.Collections;
using System.Threading;

using SAPbouiCOM;
using SAPbobsCOM;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Record;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA_Form
    {
        /// <summary>
        /// Clears the required flag on the four listed items, but only when called with false and
        /// the value in callaza_i_sDM_ObstaravaciaCena parses to 0. With true, or with a nonzero
        /// value, the flags stay as they are, so this method never makes an item mandatory.
        /// </summary>
        private void CALLAZA_m_UctyMandatory(bool callaza_a_bMandatory)
        {
            try
            {
                if (!callaza_a_bMandatory && CALLAZA_m_ParseDecimal(callaza_i_sDM_ObstaravaciaCena) == 0)
                {
                    CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EMDO"].CALLAZA_p_Mandatory = false;
                    CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Mandatory = false;
                }
            }
            catch (Exception callaza_a_oException)
            {
                // Any exception goes to the caller. CALLAZA_m_AktualizujPohyb calls this inside
                // its own try, so the exception ends up in that method's catch and is shown there.
                throw callaza_a_oException;
            }
        }

        /// <summary>
        /// Prepares a value for use inside a single-quoted SQL literal by doubling each apostrophe,
        /// so "a'b" becomes "a''b". Null is returned as null, and String.Replace treats a null
        /// replacement as removing the placeholder.
        /// </summary>
        private static string CALLAZA_m_SqlText(string callaza_a_sValue)
        {
            return callaza_a_sValue == null ? null : callaza_a_sValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns true when the movement row and the asset card row were both written and any
        /// recalculation that ran reported no error; otherwise it returns false. Failures are
        /// reported in message boxes. The "N" status path checks dates and both time-plan flags
        /// before saving. Every other status goes through three change-gated groups (accounting
        /// plan, category, tax write-off) before archiving and saving.
        /// </summary>
        private bool CALLAZA_m_AktualizujPohyb()
        {
            bool callaza_a_bUpdate = false;
            // Declared outside the try so that the finally block can dispose the data supply held
            // by this variable.
            CALLAZA_DataSupply callaza_a_oDataSupply = null;
            try
            {
                CALLAZA_RecordResult callaza_a_oRecordResult = null;
                string callaza_a_sErrorMessage = "";
                // The status read for the current primary key picks the branch below. "N" takes
                // the path with the full date and time-plan checks, and any other value takes the
                // change-gated path.
                string callaza_a_sStatusPohybu = CALLAZA_m_GetStatusPohybu(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                // Starts as true. The "N" path sets it again before its optional confirmation, and
                // the category check clears it before its own test, so each gate decides it
                // afresh.
                bool callaza_a_bUpdateRecord = true;

                //Doplnovanie HCZ1
                string callaza_a_sParameter1 = CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_Value;
                if (CALLAZA_p_Items["CALLAZA_HCZ1"].CALLAZA_p_Value == "Y")
                {
                    // The marker is appended only when it is absent, so repeated saves do not add
                    // it twice. Collapsing ";;" to ";" afterwards removes a doubled separator
                    // created at the join.
                    if (callaza_a_sParameter1.IndexOf(callaza_i_sHodnotaPreHCZ1) == -1)
                    {
                        callaza_a_sParameter1 += callaza_i_sHodnotaPreHCZ1;
                        callaza_a_sParameter1 = callaza_a_sParameter1.Replace(";;", ";");
                        CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_Value = callaza_a_sParameter1;
                        // Marking EPAR1 as changed matters later: in the non-"N" path, a changed
                        // EPAR1 is one of the triggers that recalculates the card.
                        CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_ValueChanged = true;
                    }
                }
                else
                {
                    if (callaza_a_sParameter1.IndexOf(callaza_i_sHodnotaPreHCZ1) > -1)
                    {
                        // Removal uses the marker without its first and last character, so the
                        // characters at both ends of the marker stay in the list. Any ";;" left
                        // behind is then collapsed to a single ";".
                        callaza_a_sParameter1 = callaza_a_sParameter1.Replace(callaza_i_sHodnotaPreHCZ1.Substring(1, callaza_i_sHodnotaPreHCZ1.Length - 2), "");
                        callaza_a_sParameter1 = callaza_a_sParameter1.Replace(";;", ";");
                        CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_Value = callaza_a_sParameter1;
                        CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_ValueChanged = true;
                    }
                }

                // These two copies keep HPUO and HPUOU aligned. If CUP converts to "2" and COM to
                // "U", HPUOU first takes HPUO's value and HPUO then takes that same value back, so
                // HPUO's starting value wins.
                if (CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_ValueConverted == "2")
                {
                    CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value;
                }
                if (CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_ValueConverted == "U")
                {
                    CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value = CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_Value;
                }
                // The account setup must succeed before either path runs. Its error text is shown
                // in the else at the end of this if.
                if (CALLAZA_m_NastavenieUctov(out callaza_a_sErrorMessage))
                {
                    if (callaza_a_sStatusPohybu == "N")
                    {
                        // Called with false, so the four account items lose their required flag
                        // only when the acquisition value parses to 0, and this happens before the
                        // mandatory test below reads the flags.
                        CALLAZA_m_UctyMandatory(false);
                        if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_a_sErrorMessage))
                        {
                            // When this test fails, no message is shown here and nothing is
                            // written.
                            if (CALLAZA_m_TestPercentaRocnehoOdpisu())
                            {
                                // The type 1 check on the EDZM date runs first, then the type 3
                                // check against other movements. Each failure shows the message
                                // that CALLAZA_m_KontrolaDatumuZaradenia filled in.
                                if (CALLAZA_m_KontrolaDatumuZaradenia(out callaza_a_sErrorMessage, 1))
                                {
                                    if (CALLAZA_m_KontrolaDatumuZaradenia(out callaza_a_sErrorMessage, 3))
                                    {
                                        // Both the accounting and the tax time-plan recalculation
                                        // flags must be set. Otherwise message _01 is shown and
                                        // nothing is saved.
                                        if (callaza_i_bPrepocetCasovehoPlanuUct && callaza_i_bPrepocetCasovehoPlanuDan)
                                        {
                                            if (CALLAZA_m_TestUdajovNaZaradeni(callaza_a_sStatusPohybu))
                                            {
                                                callaza_a_bUpdateRecord = true;
                                                // When write-offs are not to be recalculated, the
                                                // user must confirm. MessageBox returns 1 for the
                                                // first button, which carries the Yes caption, so
                                                // any other answer cancels the save.
                                                if (CALLAZA_p_BezPrepoctuOdpisov)
                                                {
                                                    if (CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_06"), 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                                                    {
                                                        callaza_a_bUpdateRecord = true;
                                                    }
                                                    else
                                                    {
                                                        callaza_a_bUpdateRecord = false;
                                                    }
                                                }
                                                if (callaza_a_bUpdateRecord)
                                                {
                                                    // The transaction opened here covers the movement
                                                    // update, the card update and the recalculation. It
                                                    // is committed after the outer if when the update
                                                    // succeeded, and rolled back in finally otherwise.
                                                    CALLAZA_p_SboCompany.StartTransaction();
                                                    // Additive values are extra column writes passed
                                                    // along with the next movement update. PPOH is set
                                                    // to "Z" on every save here, while PZAU and LOCK are
                                                    // reset to "N" only when
                                                    // CALLAZA_m_JeZauctovanieZaradenie returns false.
                                                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", callaza_i_sUserTableName, "U_CALLAZA_PPOH", "Z");

                                                    if (!CALLAZA_m_JeZauctovanieZaradenie(out callaza_a_sErrorMessage))
                                                    {
                                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
                                                        CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                                                    }

                                                    // Retries the movement update while it fails with an
                                                    // error text containing "-2039", waiting longer each
                                                    // time. With CALLAZA_p_OpakujPar = 3, the three
                                                    // failures wait 2000, 4000 and 6000 ms; after the
                                                    // third, the counter reaches 0 and the last result
                                                    // is kept. Success or any other error ends the loop
                                                    // at once.
                                                    for (int callaza_a_iNumber = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar; callaza_a_iNumber > 0; )
                                                    {
                                                        callaza_a_oRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items, CALLAZA_p_AdditiveValues);
                                                        if (callaza_a_oRecordResult.CALLAZA_p_IsError && callaza_a_oRecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                                        {
                                                            callaza_a_iNumber--;
                                                            Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - callaza_a_iNumber) * 2000);
                                                        }
                                                        else
                                                        {
                                                            callaza_a_iNumber = 0;
                                                        }
                                                    }

                                                    // Cleared right after use so that these additive
                                                    // values are not carried into a later update on this
                                                    // form.
                                                    CALLAZA_p_AdditiveValues.Clear();
                                                    // A failed movement update skips the card update.
                                                    // The open transaction is then rolled back in
                                                    // finally.
                                                    if (callaza_a_oRecordResult.CALLAZA_p_IsError)
                                                    {
                                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + callaza_a_oRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                    }
                                                    else
                                                    {
                                                        // The asset card row, keyed by the first foreign
                                                        // key, is written only after the movement row
                                                        // succeeded, and only from the changed items.
                                                        callaza_a_oRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameForeign, CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, CALLAZA_p_ItemsChanged);
                                                        if (callaza_a_oRecordResult.CALLAZA_p_IsError)
                                                        {
                                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MEM:: " + callaza_a_oRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                        }
                                                        else
                                                        {
                                                            // Set before the recalculation so that an error
                                                            // there can turn it back to false.
                                                            callaza_a_bUpdate = true;
                                                            // Recalculation runs only when write-offs are to be
                                                            // recalculated. On error, the transaction is rolled
                                                            // back here, so the InTransaction test after the
                                                            // outer if skips the commit.
                                                            if (!CALLAZA_p_BezPrepoctuOdpisov)
                                                            {
                                                                //Prepocet dokladov
                                                                CALLAZA_ResultSP callaza_a_oResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y", "");
                                                                if (callaza_a_oResultSP.CALLAZA_p_IsError)
                                                                {
                                                                    callaza_a_bUpdate = false;
                                                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                                }
                                                            }
                                                            // Only one parent form is refreshed, with FDPDM
                                                            // taking precedence over FDPPM, and only after a
                                                            // successful update.
                                                            if (CALLAZA_p_ParentFormFDPDM != null && callaza_a_bUpdate == true)
                                                            {
                                                                CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                                            }
                                                            else if (CALLAZA_p_ParentFormFDPPM != null && callaza_a_bUpdate == true)
                                                            {
                                                                CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Message _01 is also used by the three change groups
                                            // in the other path when their time-plan flag is off.
                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_01");
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                        }
                                    }
                                    else
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_sErrorMessage, 1, "", "", "");
                                    }
                                }
                                else
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_sErrorMessage, 1, "", "", "");
                                }
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_sErrorMessage, 1, "", "", "");
                        }
                    }
                    else
                    {
                        // For statuses other than "N", the mandatory test runs without first
                        // relaxing the account items.
                        if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_a_sErrorMessage))
                        {
                            // callaza_a_bPrepocet records that at least one group changed and
                            // passed its check, which requires archiving. Each of the three
                            // "Uctova" flags records that its group is cleared: it is disabled, it
                            // is unchanged, or it passed its check.
                            bool callaza_a_bPrepocet = false;
                            bool callaza_a_bArchivaciaUspesna = false;
                            bool callaza_a_bUctovaNaktaZaradena = false;
                            bool callaza_a_bUctovaUcetOsStrPolKPaOS = false;
                            bool callaza_a_bUctovaDanOdpis = false;

                            #region uct

                            // A group counts as changed when any listed item's current value
                            // differs from the value stored for it in the group's original-values
                            // hashtable. The loop keeps going after the first difference, but the
                            // flag stays true once set.
                            bool callaza_a_bUctovaPredKategorizaciouZmena = false;
                            if (callaza_i_bPovolitUctPlan)
                            {
                                #region "callaza_formular"
                                string callaza_a_sPovolitUctPlanItems;
                                for (int callaza_a_iNumber = 0; callaza_a_iNumber < callaza_i_alPovolitUctPlanItemsChange.Count; callaza_a_iNumber++)
                                {
                                    callaza_a_sPovolitUctPlanItems = callaza_i_alPovolitUctPlanItemsChange[callaza_a_iNumber].ToString();
                                    if (CALLAZA_p_Items[callaza_a_sPovolitUctPlanItems].CALLAZA_p_Value != callaza_i_htPovolitUctPlanItemsPovodneHodnoty[callaza_a_sPovolitUctPlanItems].ToString())
                                    {
                                        callaza_a_bUctovaPredKategorizaciouZmena = true;
                                    }
                                }
                                #endregion

                                if (callaza_a_bUctovaPredKategorizaciouZmena)
                                {
                                    if (callaza_i_bPrepocetCasovehoPlanuUct)
                                    {
                                        // A changed accounting plan is accepted only when the
                                        // time-plan flag is set, the type 2 date check passes, and
                                        // the first row of the count query has "PocetPohybov"
                                        // equal to "0". With no rows, neither flag is set and no
                                        // message appears, so the save at the end does not happen.
                                        if (CALLAZA_m_KontrolaDatumuZaradenia(out callaza_a_sErrorMessage, 2))
                                        {
                                            // The substitution is stored back into the instance
                                            // field rather than into a local variable.
                                            callaza_i_sDM_SelectKontrolaPreZapisanieZmenyUctovnehoPlanu = callaza_i_sDM_SelectKontrolaPreZapisanieZmenyUctovnehoPlanu.Replace("callaza_parameter1", CALLAZA_m_SqlText(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                                            callaza_a_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectKontrolaPreZapisanieZmenyUctovnehoPlanu);
                                            if (callaza_a_oDataSupply.CALLAZA_p_Rows.Count > 0)
                                            {
                                                if (callaza_a_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetPohybov"].CALLAZA_p_Value == "0")
                                                {
                                                    callaza_a_bPrepocet = true;
                                                    callaza_a_bUctovaNaktaZaradena = true;
                                                }
                                                else
                                                {
                                                    // Message _02 is shown when the count is not zero.
                                                    // The group then stays uncleared, which stops the
                                                    // save further down.
                                                    callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_02");
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_sErrorMessage, 1, "", "", "");
                                        }
                                    }
                                    else
                                    {
                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_01");
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                    }
                                }
                                else
                                {
                                    // No listed item changed, so the accounting plan group is
                                    // cleared without running any query.
                                    callaza_a_bUctovaNaktaZaradena = true;
                                }

                            }
                            else
                            {
                                // With the accounting plan group disabled, it is treated as
                                // cleared.
                                callaza_a_bUctovaNaktaZaradena = true;
                            }
                            #endregion

                            #region ucet os. v str. pol. kat. PaOS
                            bool callaza_a_bPredKategorizaciouZmena = false;
                            if (callaza_i_bPovolitPolKPaOS)
                            {
                                // The category group is examined only if the accounting plan group
                                // is disabled or was cleared. Otherwise its cleared flag stays
                                // false, which skips both archiving and the save.
                                if (!callaza_i_bPovolitUctPlan || (callaza_i_bPovolitUctPlan && callaza_a_bUctovaNaktaZaradena))
                                {
                                    #region "callaza_formular"
                                    string callaza_a_sPovolitPolKPaOSItems;
                                    for (int callaza_a_iNumber = 0; callaza_a_iNumber < callaza_i_alPovolitPolKPaOSItemsChange.Count; callaza_a_iNumber++)
                                    {
                                        callaza_a_sPovolitPolKPaOSItems = callaza_i_alPovolitPolKPaOSItemsChange[callaza_a_iNumber].ToString();
                                        if (CALLAZA_p_Items[callaza_a_sPovolitPolKPaOSItems].CALLAZA_p_Value != callaza_i_htPovolitPolKPaOSItemsPovodneHodnoty[callaza_a_sPovolitPolKPaOSItems].ToString())
                                        {
                                            callaza_a_bPredKategorizaciouZmena = true;
                                        }
                                    }
                                    #endregion

                                    if (callaza_a_bPredKategorizaciouZmena)
                                    {
                                        if (callaza_i_bPrepocetCasovehoPlanuDan)
                                        {
                                            if (CALLAZA_m_KontrolaDatumuZaradenia(out callaza_a_sErrorMessage, 2))
                                            {
                                                // Reset to false so that a category change must be
                                                // approved in the kontrola region before the count
                                                // query runs.
                                                callaza_a_bUpdateRecord = false;
                                                #region kontrola
                                                string callaza_a_sKategoriaMajetku = CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_ValueConverted;
                                                // An empty original write-off group is accepted
                                                // without any comparison.
                                                if (callaza_i_sOdpisovaSkupinaPovodna == "")
                                                {
                                                    //novy zadny neodpisovany
                                                    callaza_a_bUpdateRecord = true;
                                                }
                                                else
                                                {
                                                    // With no category selected, the change is accepted.
                                                    if (callaza_a_sKategoriaMajetku != "")
                                                    {
                                                        string callaza_a_sSQL = callaza_i_sSelectDobaOdpisovaniaRoky.Replace("callaza_OdpisSposob", CALLAZA_m_SqlText(CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value));
                                                        string callaza_a_sDobaOdpisovaniaRoky = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_a_sSQL.Replace("callaza_OdpisSkupina", CALLAZA_m_SqlText(callaza_a_sKategoriaMajetku)));
                                                        // When an original write-off period is known, it is
                                                        // compared with the years returned by the period
                                                        // query for the chosen method and the new category.
                                                        // Otherwise the original group and the new category
                                                        // are compared as numbers. For example, an original
                                                        // period of "4" against a query result of "6" gives
                                                        // 4 >= 6, which is false, so the user is asked to
                                                        // confirm with message _04. Int32.Parse throws on
                                                        // empty or non-numeric text, and that exception ends
                                                        // in the outer catch.
                                                        int callaza_a_iPovodna = callaza_i_sDobaOdpisovaniaPovodna != "" ? Int32.Parse(callaza_i_sDobaOdpisovaniaPovodna) : Int32.Parse(callaza_i_sOdpisovaSkupinaPovodna);
                                                        int callaza_a_iNova = callaza_i_sDobaOdpisovaniaPovodna != "" ? Int32.Parse(callaza_a_sDobaOdpisovaniaRoky) : Int32.Parse(callaza_a_sKategoriaMajetku);

                                                        if (callaza_a_iPovodna >= callaza_a_iNova)
                                                        {
                                                            callaza_a_bUpdateRecord = true;
                                                        }
                                                        else
                                                        {
                                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_04");
                                                            if (CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                                                            {
                                                                callaza_a_bUpdateRecord = true;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        callaza_a_bUpdateRecord = true;
                                                    }
                                                }
                                                #endregion kontrola
                                                // The count query guards the category change in the
                                                // same way as the accounting plan group, with
                                                // message _03 when the count is not zero.
                                                if (callaza_a_bUpdateRecord)
                                                {
                                                    callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS = callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS.Replace("callaza_parameter1", CALLAZA_m_SqlText(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                                                    callaza_a_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS);
                                                    if (callaza_a_oDataSupply.CALLAZA_p_Rows.Count > 0)
                                                    {
                                                        if (callaza_a_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetPohybov"].CALLAZA_p_Value == "0")
                                                        {
                                                            callaza_a_bPrepocet = true;
                                                            callaza_a_bUctovaUcetOsStrPolKPaOS = true;
                                                        }
                                                        else
                                                        {
                                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_03");
                                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_sErrorMessage, 1, "", "", "");
                                            }
                                        }
                                        else
                                        {
                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_01");
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                        }

                                    }
                                    else
                                    {
                                        // No category item changed, so this group is cleared
                                        // without any query.
                                        callaza_a_bUctovaUcetOsStrPolKPaOS = true;
                                    }
                                }

                            }
                            else
                            {
                                // With the category group disabled, it is treated as cleared.
                                callaza_a_bUctovaUcetOsStrPolKPaOS = true;
                            }

                            #endregion

                            #region danovy odpis
                            bool callaza_a_bPredKategorizaciouZmenaDan = false;
                            if (callaza_i_bPovolitDanOdpis)
                            {
                                // The tax write-off group is examined only when both earlier
                                // groups are disabled or cleared.
                                if ((!callaza_i_bPovolitUctPlan || (callaza_i_bPovolitUctPlan && callaza_a_bUctovaNaktaZaradena)) && (!callaza_i_bPovolitPolKPaOS || (callaza_i_bPovolitPolKPaOS && callaza_a_bUctovaUcetOsStrPolKPaOS)))
                                {
                                    #region "callaza_formular"
                                    string callaza_a_sPovolitUctPlanItems;
                                    for (int callaza_a_iNumber = 0; callaza_a_iNumber < callaza_i_alPovolitDanOdpisItemsChange.Count; callaza_a_iNumber++)
                                    {
                                        callaza_a_sPovolitUctPlanItems = callaza_i_alPovolitDanOdpisItemsChange[callaza_a_iNumber].ToString();
                                        if (CALLAZA_p_Items[callaza_a_sPovolitUctPlanItems].CALLAZA_p_Value != callaza_i_htPovolitDanOdpisItemsPovodneHodnoty[callaza_a_sPovolitUctPlanItems].ToString())
                                        {
                                            callaza_a_bPredKategorizaciouZmenaDan = true;
                                        }
                                    }
                                    #endregion

                                    if (callaza_a_bPredKategorizaciouZmenaDan)
                                    {
                                        if (callaza_i_bPrepocetCasovehoPlanuDan)
                                        {
                                            if (CALLAZA_m_KontrolaDatumuZaradenia(out callaza_a_sErrorMessage, 2))
                                            {
                                                // The same count-query field used by the category
                                                // group supplies the check here, with message _07
                                                // when the count is not zero.
                                                callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS = callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS.Replace("callaza_parameter1", CALLAZA_m_SqlText(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                                                callaza_a_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS);
                                                if (callaza_a_oDataSupply.CALLAZA_p_Rows.Count > 0)
                                                {
                                                    if (callaza_a_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetPohybov"].CALLAZA_p_Value == "0")
                                                    {
                                                        callaza_a_bPrepocet = true;
                                                        callaza_a_bUctovaDanOdpis = true;
                                                    }
                                                    else
                                                    {
                                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_07");
                                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_sErrorMessage, 1, "", "", "");
                                            }
                                        }
                                        else
                                        {
                                            callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_01");
                                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
                                        }

                                    }
                                    else
                                    {
                                        // No tax item changed, so the tax group is cleared without
                                        // any query.
                                        callaza_a_bUctovaDanOdpis = true;
                                    }
                                }

                            }
                            else
                            {
                                // With the tax group disabled, it is treated as cleared.
                                callaza_a_bUctovaDanOdpis = true;
                            }
                            #endregion

                            // Archiving is considered only when some group changed and was
                            // accepted, and none of the three groups was blocked.
                            if (callaza_a_bPrepocet && callaza_a_bUctovaNaktaZaradena && callaza_a_bUctovaUcetOsStrPolKPaOS && callaza_a_bUctovaDanOdpis)
                            {
                                #region Doodpisovanie
                                // When callaza_i_bDoodpisNevyrad is set, no confirmation is asked.
                                // Otherwise the user confirms with message _06 when write-offs are
                                // not recalculated, or with message _05 when they are. Any answer
                                // but the first button leaves both records unwritten.
                                callaza_a_bUpdateRecord = callaza_i_bDoodpisNevyrad;
                                if (!callaza_a_bUpdateRecord)
                                {
                                    if (CALLAZA_p_BezPrepoctuOdpisov)
                                    {
                                        if (CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_06"), 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                                        {
                                            callaza_a_bUpdateRecord = true;
                                        }
                                    }
                                    else
                                    {
                                        callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_05");
                                        if (CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes, CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                                        {
                                            callaza_a_bUpdateRecord = true;
                                        }
                                    }
                                }
                                #endregion

                                if (callaza_a_bUpdateRecord)
                                {
                                    // This transaction spans the archive procedure, both record
                                    // updates and the recalculation. The commit after the outer if
                                    // happens only when callaza_a_bUpdate ends as true.
                                    CALLAZA_p_SboCompany.StartTransaction();
                                    //Stored Procedure Doodpisovania
                                    ArrayList callaza_a_alParametre = new ArrayList();
                                    // The parameters are passed in this order: the card key as an
                                    // int, the type, the report, and a text joining the user
                                    // signature, the movement key and ''U'' with commas. For
                                    // example, signature 5 and key 12 give 5,12,''U''. The
                                    // procedure name is built from the add-on prefix and code plus
                                    // "_Archivacia".
                                    callaza_a_alParametre.Add(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                                    callaza_a_alParametre.Add("1");//typ = Update
                                    callaza_a_alParametre.Add("");//vykaz = Organizacia
                                    callaza_a_alParametre.Add(CALLAZA_p_SboCompany.UserSignature.ToString() + "," + CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value + ",''U''");
                                    CALLAZA_ResultSP callaza_a_oResultSP = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", callaza_a_alParametre);
                                    if (callaza_a_oResultSP.CALLAZA_p_IsError)
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                    }
                                    else
                                    {
                                        // When a change was accepted, only a successful archive
                                        // lets the records below be written.
                                        callaza_a_bArchivaciaUspesna = true;
                                    }
                                }

                            }
                            // The records are written when archiving succeeded, or when all three
                            // groups were cleared without any accepted change. If a change was
                            // accepted but archiving was declined or failed, nothing is written.
                            // In the no-change case no transaction is open, so the two updates
                            // below are not wrapped in one.
                            if (callaza_a_bArchivaciaUspesna || (callaza_a_bUctovaNaktaZaradena && callaza_a_bUctovaUcetOsStrPolKPaOS && callaza_a_bUctovaDanOdpis && !callaza_a_bPrepocet))
                            {
                                // Unlike the "N" path, this update passes no additive values, and
                                // the clear that follows discards anything left in the collection.
                                callaza_a_oRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items);
                                CALLAZA_p_AdditiveValues.Clear();
                                if (callaza_a_oRecordResult.CALLAZA_p_IsError)
                                {
                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_oRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                }
                                else
                                {
                                    // The card row is written from the changed items, and only
                                    // after the movement row succeeded.
                                    callaza_a_oRecordResult = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableNameForeign, CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, CALLAZA_p_ItemsChanged);
                                    if (callaza_a_oRecordResult.CALLAZA_p_IsError)
                                    {
                                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_oRecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                    }
                                    else
                                    {
                                        // Set before the recalculation so that an error there can
                                        // turn it back to false.
                                        callaza_a_bUpdate = true;
                                        string callaza_a_sParameName;
                                        // After a successful save the original values are
                                        // refreshed so the next save only detects new edits. The
                                        // accounting-plan, category and tax groups are all
                                        // refreshed.
                                        for (int callaza_a_iNumber = 0; callaza_a_iNumber < callaza_i_alPovolitUctPlanItemsChange.Count; callaza_a_iNumber++)
                                        {
                                            callaza_a_sParameName = callaza_i_alPovolitUctPlanItemsChange[callaza_a_iNumber].ToString();
                                            callaza_i_htPovolitUctPlanItemsPovodneHodnoty[callaza_a_sParameName] = CALLAZA_p_Items[callaza_a_sParameName].CALLAZA_p_Value;
                                        }
                                        for (int callaza_a_iNumber = 0; callaza_a_iNumber < callaza_i_alPovolitPolKPaOSItemsChange.Count; callaza_a_iNumber++)
                                        {
                                            callaza_a_sParameName = callaza_i_alPovolitPolKPaOSItemsChange[callaza_a_iNumber].ToString();
                                            callaza_i_htPovolitPolKPaOSItemsPovodneHodnoty[callaza_a_sParameName] = CALLAZA_p_Items[callaza_a_sParameName].CALLAZA_p_Value;
                                        }
                                        for (int callaza_a_iNumber = 0; callaza_a_iNumber < callaza_i_alPovolitDanOdpisItemsChange.Count; callaza_a_iNumber++)
                                        {
                                            callaza_a_sParameName = callaza_i_alPovolitDanOdpisItemsChange[callaza_a_iNumber].ToString();
                                            callaza_i_htPovolitDanOdpisItemsPovodneHodnoty[callaza_a_sParameName] = CALLAZA_p_Items[callaza_a_sParameName].CALLAZA_p_Value;
                                        }
                                        // Recalculation is triggered by an EPAR1 edit, by any of
                                        // the three accepted group changes, or by
                                        // callaza_i_bVypocetNevyhnutny. It is skipped when
                                        // callaza_i_bDoodpisNevyrad or
                                        // CALLAZA_p_BezPrepoctuOdpisov is set.
                                        if ((CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_ValueChanged ||
                                            callaza_a_bUctovaPredKategorizaciouZmena ||
                                            callaza_a_bPredKategorizaciouZmena ||
                                            callaza_i_bVypocetNevyhnutny) ||
                                            callaza_a_bPredKategorizaciouZmenaDan)
                                        {
                                            if (!callaza_i_bDoodpisNevyrad && !CALLAZA_p_BezPrepoctuOdpisov)
                                            {
                                                // The start value is the largest of EUPOD, EOSOD and
                                                // EOMOD, each counted only if its group changed and
                                                // taken as 0 otherwise. For example, a changed
                                                // accounting plan with EUPOD 3, an unchanged
                                                // category, and a changed tax group with EOMOD 5
                                                // give max(3, 0) = 3, then max(3, 5) = 5, passed as
                                                // "5". A result of 0 is passed as "". Int32.Parse
                                                // throws if a counted item is empty.
                                                int callaza_a_iFrom = Math.Max((callaza_a_bUctovaPredKategorizaciouZmena ? Int32.Parse(CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_ValueConverted) : 0), (callaza_a_bPredKategorizaciouZmena ? Int32.Parse(CALLAZA_p_Items["CALLAZA_EOSOD"].CALLAZA_p_ValueConverted) : 0));
                                                callaza_a_iFrom = Math.Max(callaza_a_iFrom, (callaza_a_bPredKategorizaciouZmenaDan ? Int32.Parse(CALLAZA_p_Items["CALLAZA_EOMOD"].CALLAZA_p_ValueConverted) : 0));

                                                //Prepocet dokladov
                                                CALLAZA_ResultSP callaza_a_oResultSP = CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y", (callaza_a_iFrom != 0 ? callaza_a_iFrom.ToString() : ""));
                                                // On error, the result is set to false and the
                                                // transaction is rolled back before the message is
                                                // shown.
                                                if (callaza_a_oResultSP.CALLAZA_p_IsError)
                                                {
                                                    callaza_a_bUpdate = false;
                                                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_oResultSP.CALLAZA_p_ErrorDescription, 1, "", "", "");
                                                }
                                            }
                                        }
                                        // FDPDM takes precedence when both parent forms are set.
                                        if (CALLAZA_p_ParentFormFDPDM != null)
                                        {
                                            CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                        }
                                        else if (CALLAZA_p_ParentFormFDPPM != null)
                                        {
                                            CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_sErrorMessage, 1, "", "", "");
                        }
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_a_sErrorMessage, 1, "", "", "");
                }
                // This is the only commit, and it happens only for a successful update. Any
                // transaction still open after this point is rolled back in finally.
                if (CALLAZA_p_SboCompany.InTransaction && callaza_a_bUpdate)
                {
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }
            }
            catch (Exception callaza_a_oException)
            {
                // Exceptions from any step, including Int32.Parse and those passed on by
                // CALLAZA_m_UctyMandatory, are shown with the form and method name.
                // callaza_a_bUpdate keeps its last value unless a transaction is still open.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb: " + callaza_a_oException.Message, 1, "", "", "");
            }
            finally
            {
                // Rolling back here covers every path that opened a transaction but did not
                // commit, and it also forces the result to false.
                if (CALLAZA_p_SboCompany.InTransaction)
                {
                    callaza_a_bUpdate = false;
                    CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
                // Disposes the data supply held by the variable, if one was assigned.
                if (callaza_a_oDataSupply != null)
                {
                    callaza_a_oDataSupply.Dispose();
                }
            }
            return callaza_a_bUpdate;
        }

        /// <summary>
        /// Runs one of three date checks chosen by callaza_a_iTypKontroly and returns true only
        /// when that check passes. Types 1 and 2 put the EDZM value into their templates and pass
        /// when the first column of the first row is "1". Type 3 puts in the card key, the movement
        /// key and EDZM, and passes when the first value is "0". An empty result for types 1 and 2,
        /// or any other type number, returns false with an empty message.
        /// </summary>
        private bool CALLAZA_m_KontrolaDatumuZaradenia(out string callaza_a_sErrorMessage, int callaza_a_iTypKontroly)
        {
            bool callaza_a_bCorrectDate = false;
            string callaza_a_sSQL = "";
            // The out parameter is set at the start so it has a value on every return path,
            // including the catch.
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply callaza_a_oDataSupply = null;
            try
            {
                switch (callaza_a_iTypKontroly)
                {
                    case 1: //Pocet dni zaradenia dnes
                        callaza_a_sSQL = callaza_i_sDM_KontrolaDatumuZaradenia.Replace("callaza_parameter", CALLAZA_m_SqlText(CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted));
                        callaza_a_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_a_sSQL);
                        // With no rows, the result stays false and the message stays empty.
                        if (callaza_a_oDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            if (callaza_a_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                            {
                                callaza_a_bCorrectDate = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuZaradenia_01");
                            }
                        }
                        break;
                    case 2: //Pocet dni zaradenia nie pozdejsie ak dnes
                        callaza_a_sSQL = callaza_i_sDM_SelectKontrola2DatumuZaradenia.Replace("callaza_parameter", CALLAZA_m_SqlText(CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted));
                        callaza_a_oDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_a_sSQL);
                        if (callaza_a_oDataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            if (callaza_a_oDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                            {
                                callaza_a_bCorrectDate = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuZaradenia_02");
                            }
                        }
                        break;
                    case 3: //Existencia pohybov s neskorsim datumom
                        // Each placeholder is replaced by its full name, so "callaza_parameter1",
                        // "callaza_parameter2" and "callaza_parameter3" each receive their own
                        // value.
                        callaza_a_sSQL = callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1", CALLAZA_m_SqlText(CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value));
                        callaza_a_sSQL = callaza_a_sSQL.Replace("callaza_parameter2", CALLAZA_m_SqlText(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                        callaza_a_sSQL = callaza_a_sSQL.Replace("callaza_parameter3", CALLAZA_m_SqlText(CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted));
                        // CALLAZA_m_GetFirstValueFromRecord is used here, so no data supply is
                        // created and the finally has nothing to dispose for this type.
                        if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_a_sSQL) == "0")
                        {
                            callaza_a_bCorrectDate = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuZaradenia_03");
                        }
                        break;
                }
            }
            catch (Exception callaza_a_oException)
            {
                // The exception is turned into the message instead of being thrown, so the caller
                // shows it like a failed check and gets false back.
                callaza_a_sErrorMessage = CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuZaradenia: " + callaza_a_oException.Message;
            }
            finally
            {
                // Types 1 and 2 create a data supply, which is released here whether or not the
                // query succeeded.
                if (callaza_a_oDataSupply != null)
                {
                    callaza_a_oDataSupply.Dispose();
                }
            }
            return callaza_a_bCorrectDate;
        }

    }
}
