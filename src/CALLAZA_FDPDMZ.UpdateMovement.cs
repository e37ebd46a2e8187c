/*
 * Saves an edited movement of this form into two user tables and, when the edit affects
 * depreciation, checks it against the database, optionally archives, and recalculates the card.
 * CALLAZA_m_AktualizujPohyb chooses one of two paths from a status read for the primary key. The
 * first path runs a chain of validations and then writes the record together with queued extra
 * column values. The second path compares three groups of tracked items with stored snapshots,
 * checks each changed group with database queries, may archive, then writes the record. Both paths
 * share one SBO company transaction that is committed only on full success and rolled back in
 * finally otherwise; CALLAZA_m_KontrolaDatumuZaradenia supplies the date checks and reports
 * failure through an out message.
 */
namespace CALLAZA.MAJETOK
{
    using CALLAZA.Base;
    using CALLAZA.Base.DataSupply;
    using CALLAZA.Base.Form;
    using CALLAZA.Base.Record;
    using SAPbobsCOM;
    using SAPbouiCOM;
    using System;
    using System.Threading;

    public partial class CALLAZA_FDPDMZ : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary> funkcia aktualizuje pohyb v databáze </summary>
        /// <returns>True | False</returns>
        private bool CALLAZA_m_AktualizujPohyb()
        {
            // Stays false unless a write path reaches its success point. The finally block can
            // reset it to false, and because the return comes after the try statement, that reset
            // is what the caller receives.
            bool callaza_z_bResult = false;
            // Declared outside try so finally can dispose it. The update path may assign it up to
            // three times, once per group check, and finally disposes whichever object it holds
            // last.
            CALLAZA_DataSupply callaza_z_DataSupply = null;
            try
            {
                // Holds the result of the most recent table write; both paths read its error flag
                // and description after their retry loops and again after the foreign-table write.
                CALLAZA_RecordResult callaza_z_RecordResult = null;
                // Shared out/ref target for the validation calls: each failing check leaves its
                // text here, and the matching else branch shows it in a message box.
                string callaza_z_ErrorMessage = "";
                
                // The returned status picks the path below: the value "N" runs the
                // validation-and-write branch, and any other value runs the update branch.
                string callaza_z_PoziadavkaNaData = this.CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                bool callaza_z_DelejArchivaciu = true;
                
                // Local copy of EPAR1. It is edited in step with the HCZ1 item and written back to
                // the item only when it actually changes.
                string callaza_z_Doplnkove24b = this.CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_Value;
                
                // When HCZ1 is "Y", the value in callaza_i_sHodnotaPreHCZ1 is added to EPAR1 if
                // missing; otherwise it is taken out if present. Either edit sets ValueChanged,
                // which the update branch later reads as a reason to recalculate.
                if (this.CALLAZA_p_Items["CALLAZA_HCZ1"].CALLAZA_p_Value == "Y")
                {
                    // Adding only when IndexOf finds nothing keeps repeated saves from adding the
                    // same value twice.
                    if (callaza_z_Doplnkove24b.IndexOf(callaza_i_sHodnotaPreHCZ1) == -1)
                    {
                        callaza_z_Doplnkove24b = callaza_z_Doplnkove24b + callaza_i_sHodnotaPreHCZ1;
                        // Appending can put two separators side by side. For example, "A;" plus a
                        // value beginning with ";" gives "A;;…", and this Replace turns the pair
                        // into one.
                        callaza_z_Doplnkove24b = callaza_z_Doplnkove24b.Replace(";;", ";");
                        this.CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_Value = callaza_z_Doplnkove24b;
                        // The flag marks EPAR1 as edited even though the user did not type into
                        // it, so the recalculation condition on the update path sees it as a
                        // change.
                        this.CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_ValueChanged = true;
                    }
                }
                else
                {
                    // The presence test uses the whole value, but the removal below uses only its
                    // inner part.
                    if (callaza_z_Doplnkove24b.IndexOf(callaza_i_sHodnotaPreHCZ1) > -1)
                    {
                        // Substring(1, Length - 2) drops the first and last characters. For a
                        // five-character value it removes only the middle three, so the
                        // surrounding separators stay and the doubled one is collapsed on the next
                        // line.
                        callaza_z_Doplnkove24b = callaza_z_Doplnkove24b.Replace(callaza_i_sHodnotaPreHCZ1.Substring(1, callaza_i_sHodnotaPreHCZ1.Length - 2), "");
                        callaza_z_Doplnkove24b = callaza_z_Doplnkove24b.Replace(";;", ";");
                        this.CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_Value = callaza_z_Doplnkove24b;
                        this.CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_ValueChanged = true;
                    }
                }
                
                // When CUP's converted value is "2", HPUOU receives the current HPUO value.
                if (this.CALLAZA_p_Items["CALLAZA_CUP"].CALLAZA_p_ValueConverted == "2")
                {
                    this.CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value;
                }
                
                // When COM's converted value is "U", HPUO is overwritten from HPUOU. The order
                // matters: if both conditions hold, HPUOU first takes HPUO and then hands the same
                // value back, so both end up with the original HPUO.
                if (this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_ValueConverted == "U")
                {
                    this.CALLAZA_p_Items["CALLAZA_HPUO"].CALLAZA_p_Value = this.CALLAZA_p_Items["CALLAZA_HPUOU"].CALLAZA_p_Value;
                }
                
                // Account setup must succeed before either path runs. On failure, its message is
                // shown by the outer else and nothing is written, leaving the result false.
                if (this.CALLAZA_m_NastavenieUctov(out callaza_z_ErrorMessage))
                {
                    // Validation-and-write branch: each check runs only if the previous one
                    // passed, and the first failure shows its message and skips the write.
                    if(callaza_z_PoziadavkaNaData == "N")
                    {
                        // Called with false right before the mandatory-item test; only this branch
                        // makes this call.
                        this.CALLAZA_m_UctyMandatory(false);
        
                        // TestMandatoryItems fills the error text by ref when a required item is
                        // empty; its failure is shown by the else branch further down.
                        if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_z_ErrorMessage))
                        {
                            // There is no else here, so when CALLAZA_m_TestPercentaRocnehoOdpisu
                            // returns false this method shows nothing itself and returns false.
                            if (this.CALLAZA_m_TestPercentaRocnehoOdpisu())
                            {
                                // Date check type 1 runs first, then type 3. A failing call leaves
                                // its message for the matching else branch; a type-1 or type-2
                                // query that returns no rows fails with an empty message.
                                if (this.CALLAZA_m_KontrolaDatumuZaradenia(out callaza_z_ErrorMessage, 1))
                                {
                                    if (this.CALLAZA_m_KontrolaDatumuZaradenia(out callaza_z_ErrorMessage, 3))
                                    {
                                        // Both recalculation flags must be set before the data
                                        // test runs; otherwise the message keyed
                                        // CALLAZA_m_AktualizujPohyb_01 is shown.
                                        if (this.callaza_i_bPrepocetCasovehoPlanuUct && this.callaza_i_bPrepocetCasovehoPlanuDan)
                                        {
                                            // ------------------------------------------------------------------------------------ //
                                            // --- Kontrola spravnosti zadanych udajov pre zaradenie                             --- //
                                            // ------------------------------------------------------------------------------------ //
                                            if (this.CALLAZA_m_TestUdajovNaZaradeni(callaza_z_PoziadavkaNaData))
                                            {
                                                // Writing is the default once the data test passes;
                                                // only the prompt below can turn it off.
                                                callaza_z_DelejArchivaciu = true;
                                            
                                                // ********************************************************** //
                                                // *  moznost prepocitat odpisy pri UPDATE bez prepoctu     * //
                                                // ********************************************************** //
                                                if (this.CALLAZA_p_BezPrepoctuOdpisov == true)
                                                {
                                                    // When CALLAZA_p_BezPrepoctuOdpisov is true, the
                                                    // user is asked with message _06. MessageBox returns
                                                    // the 1-based index of the pressed button, so 1 (the
                                                    // Yes button) continues, while No skips the whole
                                                    // write and leaves the result false.
                                                    if (1 == this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, 
                                                                                                                               this.CALLAZA_p_FormName,
                                                                                                                               "CALLAZA_m_AktualizujPohyb_06"),
                                                                                                  2,
                                                                                                  CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,
                                                                                                  CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, ""))
                                                    {    
                                                        callaza_z_DelejArchivaciu = true;
                                                    }
                                                    else
                                                    {
                                                        callaza_z_DelejArchivaciu = false;
                                                    }                                                
                                                }
                                                
                                                // When the write is skipped, no transaction is
                                                // opened, so neither the commit nor the rollback at
                                                // the end has anything to do.
                                                if (callaza_z_DelejArchivaciu)
                                                {    
                                                    // The transaction opened here covers the main write,
                                                    // the foreign-table write and the card
                                                    // recalculation. It is committed near the end only
                                                    // if the result is true.
                                                    this.CALLAZA_p_SboCompany.StartTransaction();
                                        
                                                    // nastavenie stavu PPOH na Zaradene - hodnota Z  
                                                    this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", this.callaza_i_sUserTableName, "U_CALLAZA_PPOH", "Z");
                                                    
                                                    // When CALLAZA_m_JeZauctovanieZaradenie returns
                                                    // false, U_CALLAZA_PZAU and U_CALLAZA_LOCK are also
                                                    // queued as "N". These additive values, and
                                                    // U_CALLAZA_PPOH "Z" queued just above, go only into
                                                    // the main-table update below.
                                                    if (!this.CALLAZA_m_JeZauctovanieZaradenie(out callaza_z_ErrorMessage))
                                                    {
                                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", this.callaza_i_sUserTableName, "U_CALLAZA_PZAU", "N");
                                                        this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", this.callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                                                    }

                                                    // **************************************** //
                                                    // * Zapis udajov na zaradeni do db       //

                                                    int callaza_z_iPokusy = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;

                                                    // Retry loop starting with CALLAZA_p_OpakujPar
                                                    // attempts. An error whose description contains
                                                    // "-2039" uses up one attempt and waits before
                                                    // trying again; success or any other error ends the
                                                    // loop at once.
                                                    while (callaza_z_iPokusy > 0)
                                                    {
                                                        // Opens a new transaction if none is active at the
                                                        // start of an attempt, so every write attempt runs
                                                        // inside a transaction.
                                                        if (this.CALLAZA_p_SboCompany.InTransaction == false)
                                                            this.CALLAZA_p_SboCompany.StartTransaction();

                                                        callaza_z_RecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_Items, this.CALLAZA_p_AdditiveValues);
                                                        
                                                        if (callaza_z_RecordResult.CALLAZA_p_IsError && callaza_z_RecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                                        {
                                                            callaza_z_iPokusy--;
                                                            // The wait grows with each failed attempt. With
                                                            // OpakujPar 3, the first retry sleeps (3 - 2) * 2000
                                                            // = 2000 ms and the second 4000 ms. After the third
                                                            // failure the count reaches 0 and the loop exits
                                                            // with the error still in the result.
                                                            Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - callaza_z_iPokusy) * 2000); 
                                                        }
                                                        else
                                                        {
                                                            callaza_z_iPokusy = 0;
                                                        }    
                                                    }

                                                    // Cleared whether or not the write succeeded, so
                                                    // queued column values never carry over into a later
                                                    // save.
                                                    this.CALLAZA_p_AdditiveValues.Clear();
            
                                                    // The "MPOH::" marker identifies the main-table
                                                    // write. The transaction is left open here and is
                                                    // rolled back in finally.
                                                    if (callaza_z_RecordResult.CALLAZA_p_IsError)
                                                    {
                                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + callaza_z_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");                                       
                                                    }
                                                    else
                                                    {
                                                        // *************************************** //
                                                        // * Zapis do foreign table               //
                                                        
                                                        callaza_z_RecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameForeign, 
                                                                                                                           this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, 
                                                                                                                           this.CALLAZA_p_ItemsChanged, 
                                                                                                                           null);
                                                        // The foreign-table write above uses the first
                                                        // foreign key item and sends only
                                                        // CALLAZA_p_ItemsChanged, with no additive values.
                                                        // An error, tagged "MEM::", leaves the result false,
                                                        // so finally rolls back the main write too.
                                                        if (callaza_z_RecordResult.CALLAZA_p_IsError)
                                                        {
                                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MEM:: " + callaza_z_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");                                       
                                                        }
                                                        else
                                                        {
                                                            // Success is set before the recalculation so the
                                                            // parent refresh below can run; a failed
                                                            // recalculation sets it back to false.
                                                            callaza_z_bResult = true;
                                                            
                                                            // ********************************************** //
                                                            // * moznost prepocitat odpisy pri UPDATE       //
                                                            // * bez prepoctu                               //
                                                            if (this.CALLAZA_p_BezPrepoctuOdpisov == false)
                                                            {    
                                                                // Runs only when CALLAZA_p_BezPrepoctuOdpisov is
                                                                // false. The card of the parsed first foreign key is
                                                                // recalculated with "Y" and an empty third argument,
                                                                // whereas the update path may pass a number there.
                                                                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_z_result_sp = this.CALLAZA_m_VypocetNaKarte(base.CALLAZA_m_ParseInt(base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y", "");
                                                                if (callaza_z_result_sp.CALLAZA_p_IsError)
                                                                {
                                                                    callaza_z_bResult = false;
                                                                    // The explicit rollback undoes both table writes
                                                                    // when the recalculation fails; finally then finds
                                                                    // no open transaction.
                                                                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_z_result_sp.CALLAZA_p_ErrorDescription, 1, "", "", "");        
                                                                }
                                                            }
                                                            
                                                            // Only one parent form is refreshed, with FDPDM
                                                            // taking precedence over FDPPM, and only after full
                                                            // success.
                                                            if ((this.CALLAZA_p_ParentFormFDPDM != null) && (callaza_z_bResult == true))
                                                            {
                                                                this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                                            }
                                                            else if ((this.CALLAZA_p_ParentFormFDPPM != null) && (callaza_z_bResult == true))
                                                            {
                                                                this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                                            }
                                                        }
                                                    }
                                                }   
                                            }
                                        }
                                        else
                                        {
                                            // Reached when either recalculation flag is false; the
                                            // same message key _01 is used by the update path for
                                            // the same condition.
                                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, 
                                                                                               this.CALLAZA_p_FormName,
                                                                                               "CALLAZA_m_AktualizujPohyb_01");
                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", ""); 
                                        }
                                    }
                                    else
                                    {
                                        // Shows the text left by the type-3 date check.
                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_z_ErrorMessage, 1, "", "", "");
                                    }   
                                }
                                else
                                {
                                    // Shows the text left by the type-1 date check.
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_z_ErrorMessage, 1, "", "", "");
                                }   
                            }
                        }
                        else
                        {
                            // Shows the list of missing mandatory items reported by
                            // TestMandatoryItems.
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_z_ErrorMessage, 1, "", "", "");
                        }
                    }
                    // update
                    else
                    {
                        // Update branch: after the mandatory test, three item groups are examined
                        // in order. Each later group is looked at only when the earlier enabled
                        // groups allow the write.
                        if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_z_ErrorMessage))
                        {
                            // Evidenciu turns true when a changed group passes its database check
                            // and therefore needs archiving. The PDM, PPM and DanOdpis flags say
                            // whether each group allows the write because it is disabled,
                            // unchanged or accepted, and the Zmeny flags record which groups
                            // actually changed.
                            bool callaza_z_DelajEvidenciu = false;
                            bool callaza_z_DelajArchivaciu = false;
                            bool callaza_z_DelajPDM = false;
                            bool callaza_z_DelajPPM = false;
                            bool callaza_z_DelajDanOdpis = false;
                            bool callaza_z_DelajZmeny = false;
                            bool callaza_z_ZmenyPolKPaOS = false;
                            bool callaza_z_ZmenyDanOdpis = false;
                            
                            // ************************************************************************************************ //
                            // üčtovný plán odpisu
                            if (this.callaza_i_bPovolitUctPlan)
                            {
                                // Compares each tracked item's current value with its snapshot;
                                // one difference is enough to mark the group changed. A listed
                                // item with no snapshot key makes the Hashtable return null, and
                                // ToString then throws into the outer catch.
                                for (int cSID = 0; cSID < this.callaza_i_alPovolitUctPlanItemsChange.Count; cSID++)
                                {
                                    string callaza_z_sID = this.callaza_i_alPovolitUctPlanItemsChange[cSID].ToString();
                                    if (this.CALLAZA_p_Items[callaza_z_sID].CALLAZA_p_Value != this.callaza_i_htPovolitUctPlanItemsPovodneHodnoty[callaza_z_sID].ToString())
                                    {
                                        callaza_z_DelajZmeny = true;
                                    }
                                }
                                
                                if (callaza_z_DelajZmeny)
                                {
                                    // A changed plan is accepted only when
                                    // callaza_i_bPrepocetCasovehoPlanuUct is set; otherwise
                                    // message _01 is shown and DelajPDM stays false, blocking the
                                    // write.
                                    if (this.callaza_i_bPrepocetCasovehoPlanuUct) 
                                    {
                                        // Date check type 2 must pass before the movement count is
                                        // queried; its failure text is shown by the else branch.
                                        if (this.CALLAZA_m_KontrolaDatumuZaradenia(out callaza_z_ErrorMessage, 2))
                                        {
                                            // Replaces callaza_parameter1 with the first foreign
                                            // key and stores the result back into the field
                                            // itself, so from then on the field holds the
                                            // completed query.
                                            this.callaza_i_sDM_SelectKontrolaPreZapisanieZmenyUctovnehoPlanu = this.callaza_i_sDM_SelectKontrolaPreZapisanieZmenyUctovnehoPlanu.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                                            callaza_z_DataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sDM_SelectKontrolaPreZapisanieZmenyUctovnehoPlanu);
                                            // The change is accepted only when the query returns a
                                            // row whose PocetPohybov column is "0". Any other
                                            // count shows message _02, and an empty result shows
                                            // nothing; both leave the group blocking.
                                            if (callaza_z_DataSupply.CALLAZA_p_Rows.Count > 0)
                                            {
                                                if (callaza_z_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetPohybov"].CALLAZA_p_Value == "0")
                                                {
                                                    callaza_z_DelajEvidenciu = true;
                                                    callaza_z_DelajPDM = true;
                                                }
                                                else
                                                {
                                                    this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                                       this.CALLAZA_p_FormName,
                                                                                                       "CALLAZA_m_AktualizujPohyb_02");
                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_z_ErrorMessage, 1, "", "", "");
                                        }
                                    }
                                    else
                                    {
                                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, 
                                                                                           this.CALLAZA_p_FormName,
                                                                                           "CALLAZA_m_AktualizujPohyb_01");
                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                    }
                                }
                                else
                                {
                                    // An enabled but unchanged plan group allows the write without
                                    // asking for archiving.
                                    callaza_z_DelajPDM = true;
                                }
                            }
                            else
                            {
                                // A disabled plan group never blocks the write.
                                callaza_z_DelajPDM = true;
                            }
                            
                            // ************************************************************************************************ //
                            // politika kúpy a osobitný odpisový režim
                            if (this.callaza_i_bPovolitPolKPaOS)
                            {
                                // This group is examined only when the plan group is disabled or
                                // has allowed the write. Otherwise DelajPPM stays false and the
                                // write is blocked without a message from this block.
                                if ((!this.callaza_i_bPovolitUctPlan) || ((this.callaza_i_bPovolitUctPlan) && (callaza_z_DelajPDM)))
                                {
                                    for (int cSID = 0; cSID < this.callaza_i_alPovolitPolKPaOSItemsChange.Count; cSID++)
                                    {
                                        string callaza_z_sID = this.callaza_i_alPovolitPolKPaOSItemsChange[cSID].ToString();
                                        if (this.CALLAZA_p_Items[callaza_z_sID].CALLAZA_p_Value != this.callaza_i_htPovolitPolKPaOSItemsPovodneHodnoty[callaza_z_sID].ToString())
                                        {
                                            callaza_z_ZmenyPolKPaOS = true;
                                        }
                                    }
                                    
                                    if (callaza_z_ZmenyPolKPaOS)
                                    {    
                                        if (this.callaza_i_bPrepocetCasovehoPlanuDan) 
                                        {
                                            if (this.CALLAZA_m_KontrolaDatumuZaradenia(out callaza_z_ErrorMessage, 2))
                                            {
                                                // The new depreciation group is taken from COS's
                                                // converted value and compared below with the group
                                                // stored in callaza_i_sOdpisovaSkupinaPovodna.
                                                string callaza_z_OdpisovaSkupina = this.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_ValueConverted;

                                                bool callaza_z_PovolitPPM = false;

                                                // With no original group stored, the change is
                                                // allowed without comparing anything.
                                                if (this.callaza_i_sOdpisovaSkupinaPovodna == "")
                                                {
                                                    callaza_z_PovolitPPM = true;
                                                }
                                                else
                                                {
                                                    // An empty new group is also allowed without
                                                    // comparison.
                                                    if (callaza_z_OdpisovaSkupina != "")
                                                    {
                                                        // The duration query template gets COM's raw value
                                                        // for callaza_OdpisSposob, and on the next line the
                                                        // new group for callaza_OdpisSkupina.
                                                        string callaza_z_sSelectDobaOdpisovania = this.callaza_i_sSelectDobaOdpisovaniaRoky.Replace("callaza_OdpisSposob", this.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value);
                                                        
                                                        string callaza_z_sDobaOdpisovania = this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_z_sSelectDobaOdpisovania.Replace("callaza_OdpisSkupina", callaza_z_OdpisovaSkupina));
                                                        
                                                        // If an original duration is stored, it is compared
                                                        // with the duration just read for the new group;
                                                        // otherwise the two group codes are parsed and
                                                        // compared directly. Any non-numeric text makes
                                                        // int.Parse throw into the outer catch.
                                                        int callaza_z_iPovodnaHodnota = (this.callaza_i_sDobaOdpisovaniaPovodna  != "" ? int.Parse(this.callaza_i_sDobaOdpisovaniaPovodna) : int.Parse(this.callaza_i_sOdpisovaSkupinaPovodna));
                                                        int callaza_z_iNovaHodnota = (this.callaza_i_sDobaOdpisovaniaPovodna  != "" ? int.Parse(callaza_z_sDobaOdpisovania) : int.Parse(callaza_z_OdpisovaSkupina));


                                                        // A value that stays the same or decreases passes
                                                        // silently. An increase needs confirmation: for
                                                        // example, original group "2" and new group "3" with
                                                        // no stored duration gives 2 >= 3, which is false,
                                                        // so message _04 asks the user.
                                                        if (callaza_z_iPovodnaHodnota >= callaza_z_iNovaHodnota)
                                                        {
                                                            callaza_z_PovolitPPM = true;
                                                        }
                                                        else
                                                        {
                                                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                                               this.CALLAZA_p_FormName,
                                                                                                               "CALLAZA_m_AktualizujPohyb_04");
                                                            // Answering No leaves callaza_z_PovolitPPM false, so
                                                            // the group blocks the write without a further
                                                            // message.
                                                            if (this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,
                                                                                                     CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                                                            {
                                                                callaza_z_PovolitPPM = true;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        callaza_z_PovolitPPM = true;
                                                    }    
                                                }
                                                
                                                if (callaza_z_PovolitPPM)
                                                {
                                                    // Same substitution as for the plan query:
                                                    // callaza_parameter1 becomes the first foreign key,
                                                    // and the completed query is stored back into the
                                                    // field.
                                                    this.callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS = this.callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                                                    callaza_z_DataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS);
                                                    // The change is accepted only when PocetPohybov is
                                                    // "0"; any other count shows message _03, and an
                                                    // empty result shows nothing.
                                                    if (callaza_z_DataSupply.CALLAZA_p_Rows.Count > 0)
                                                    {
                                                        if (callaza_z_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetPohybov"].CALLAZA_p_Value == "0")
                                                        {
                                                            callaza_z_DelajEvidenciu = true;
                                                            callaza_z_DelajPPM = true;
                                                        }
                                                        else
                                                        {
                                                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                                               this.CALLAZA_p_FormName,
                                                                                                               "CALLAZA_m_AktualizujPohyb_03");
                                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                                        }
                                                    
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_z_ErrorMessage, 1, "", "", "");
                                            }
                                        }
                                        else
                                        {
                                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, 
                                                                                               this.CALLAZA_p_FormName,
                                                                                               "CALLAZA_m_AktualizujPohyb_01");
                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", ""); 
                                        }
                                    }
                                    else
                                    {
                                        // An enabled but unchanged purchase-policy group allows
                                        // the write without archiving.
                                        callaza_z_DelajPPM = true;
                                    }
                                }
                            }
                            else
                            {
                                // A disabled purchase-policy group never blocks the write.
                                callaza_z_DelajPPM = true;
                            }

                            // ************************************************************************************************ //
                            // daňové odpisy
                            if (this.callaza_i_bPovolitDanOdpis)
                            {
                                // Tax depreciation is examined only when both earlier groups are
                                // either disabled or have allowed the write; otherwise
                                // DelajDanOdpis stays false.
                                if ( ((!this.callaza_i_bPovolitUctPlan) || ((this.callaza_i_bPovolitUctPlan) && (callaza_z_DelajPDM))) && 
                                     ((!this.callaza_i_bPovolitPolKPaOS) || ((this.callaza_i_bPovolitPolKPaOS) && (callaza_z_DelajPPM))) )
                                {
                                    for (int cSID = 0; cSID < this.callaza_i_alPovolitDanOdpisItemsChange.Count; cSID++)
                                    {
                                        string callaza_z_sID = this.callaza_i_alPovolitDanOdpisItemsChange[cSID].ToString();
                                        if (this.CALLAZA_p_Items[callaza_z_sID].CALLAZA_p_Value != this.callaza_i_htPovolitDanOdpisItemsPovodneHodnoty[callaza_z_sID].ToString())
                                        {
                                            callaza_z_ZmenyDanOdpis = true;
                                        }
                                    }
                                    
                                    // A changed tax group needs
                                    // callaza_i_bPrepocetCasovehoPlanuDan, the same flag the
                                    // purchase-policy group checks, and then a passing type-2 date
                                    // check.
                                    if (callaza_z_ZmenyDanOdpis)
                                    {    
                                        if (this.callaza_i_bPrepocetCasovehoPlanuDan) 
                                        {
                                            if (this.CALLAZA_m_KontrolaDatumuZaradenia(out callaza_z_ErrorMessage, 2))
                                            {
                                                // Runs the same query field as the purchase-policy
                                                // check. It accepts on a PocetPohybov of "0" and
                                                // otherwise shows its own message _07.
                                                this.callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS = this.callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);

                                                callaza_z_DataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sDM_SelectKontrolaPreZapisanieZmenyPolKPaOS);
                                                if (callaza_z_DataSupply.CALLAZA_p_Rows.Count > 0)
                                                {
                                                    if (callaza_z_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PocetPohybov"].CALLAZA_p_Value == "0")
                                                    {
                                                        callaza_z_DelajEvidenciu = true;
                                                        callaza_z_DelajDanOdpis = true;
                                                    }
                                                    else
                                                    {
                                                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                                           this.CALLAZA_p_FormName,
                                                                                                           "CALLAZA_m_AktualizujPohyb_07");
                                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_z_ErrorMessage, 1, "", "", "");
                                            }
                                        }
                                        else
                                        {
                                            this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, 
                                                                                               this.CALLAZA_p_FormName,
                                                                                               "CALLAZA_m_AktualizujPohyb_01");
                                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", ""); 
                                        }
                                    }
                                    else
                                    {
                                        // An enabled but unchanged tax group allows the write
                                        // without archiving.
                                        callaza_z_DelajDanOdpis = true;
                                    }
                                }
                            }
                            else
                            {
                                // A disabled tax group never blocks the write.
                                callaza_z_DelajDanOdpis = true;
                            }

                            // Archiving is considered only when at least one group changed and was
                            // accepted, and no group blocks the write.
                            if (callaza_z_DelajEvidenciu && callaza_z_DelajPDM && callaza_z_DelajPPM && callaza_z_DelajDanOdpis)
                            {
                                // When callaza_i_bDoodpisNevyrad is true, the write continues
                                // without any question to the user.
                                bool callaza_z_Pokracuj = callaza_i_bDoodpisNevyrad;
                                
                                if (callaza_i_bDoodpisNevyrad == false)
                                {
                                    if (this.CALLAZA_p_BezPrepoctuOdpisov == true)
                                    {
                                        // With CALLAZA_p_BezPrepoctuOdpisov set, message _06 is
                                        // asked; otherwise message _05 is asked. In both cases
                                        // only the first button continues, and No leaves nothing
                                        // archived and nothing written.
                                        if (1 == this.CALLAZA_p_SboApplication.MessageBox(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, 
                                                                                                                   this.CALLAZA_p_FormName, "CALLAZA_m_AktualizujPohyb_06"),
                                                                                      2,
                                                                                      CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,
                                                                                      CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, ""))
                                        {
                                            callaza_z_Pokracuj = true;
                                        }
                                    }
                                    else
                                    {    
                                        this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                           this.CALLAZA_p_FormName,
                                                                                           "CALLAZA_m_AktualizujPohyb_05");
                                        if (this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageYes,
                                                                                 CALLAZA_p_Bussiness.CALLAZA_p_MessageNo, "") == 1)
                                        {
                                            callaza_z_Pokracuj = true;
                                        }
                                    }
                                }

                                if (callaza_z_Pokracuj)
                                {
                                    // The transaction is opened before archiving, so the archive
                                    // and both table writes are committed or rolled back together.
                                    // The archiving result decides whether the write below runs.
                                    this.CALLAZA_p_SboCompany.StartTransaction();
                                    callaza_z_DelajArchivaciu = this.CALLAZA_m_ArchivaciaUdajov();
                                }
                            }
                            
                            // ***********************
                            //  UPDATE evidencie 
                            // ***********************
                            if (callaza_z_DelajArchivaciu || (callaza_z_DelajPDM && callaza_z_DelajPPM && callaza_z_DelajDanOdpis && !callaza_z_DelajEvidenciu))
                            {
                                // Update udajov v karte

                                int callaza_z_iPokusy = CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;

                                // The loop is reached either after successful archiving, or when
                                // every group allows the write and none changed. For example, a
                                // save where only EPAR1 changed takes the second case with no
                                // transaction open yet, and the first attempt opens one.
                                while (callaza_z_iPokusy > 0)
                                {
                                    // If no transaction is active at the start of an attempt, one
                                    // is opened. When this save needs archiving, archiving is
                                    // repeated inside the new transaction, and a failed archive
                                    // ends the loop.
                                    if (this.CALLAZA_p_SboCompany.InTransaction == false)
                                    {
                                        this.CALLAZA_p_SboCompany.StartTransaction();
                                        if ((callaza_z_DelajEvidenciu && callaza_z_DelajPDM && callaza_z_DelajPPM && callaza_z_DelajDanOdpis))
                                        {
                                            if (this.CALLAZA_m_ArchivaciaUdajov() == false)
                                                break;
                                        }
                                    }
                                    
                                    // Unlike the first branch, no additive values are passed; only
                                    // the form items go into the main-table update.
                                    callaza_z_RecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, this.CALLAZA_p_Items, null);

                                    // Same retry rule and growing wait as the first branch: only a
                                    // "-2039" error is retried, up to CALLAZA_p_OpakujPar
                                    // attempts.
                                    if (callaza_z_RecordResult.CALLAZA_p_IsError && callaza_z_RecordResult.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                    {
                                        callaza_z_iPokusy--;
                                        Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - callaza_z_iPokusy) * 2000); 
                                    }
                                    else
                                    {
                                        callaza_z_iPokusy = 0;
                                    }    
                                }

                                // Clears any additive values queued earlier so none carry into the
                                // next save.
                                this.CALLAZA_p_AdditiveValues.Clear();

                                if (callaza_z_RecordResult.CALLAZA_p_IsError)
                                {
                                    // The "[2]" in the message separates this path's main-table
                                    // error from the first branch's; the open transaction is
                                    // rolled back in finally.
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb[2] MPOH:: " + callaza_z_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");                                       
                                }
                                else
                                {
                                    // *************************************** //
                                    // * Zapis do foreign table               //
                                    
                                    callaza_z_RecordResult = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(this.callaza_i_sUserTableNameForeign, 
                                                                                                       this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value, 
                                                                                                       this.CALLAZA_p_ItemsChanged, 
                                                                                                       null);
                                    if (callaza_z_RecordResult.CALLAZA_p_IsError)
                                    {
                                        // A foreign-table error leaves the result false, so
                                        // finally rolls back the archive and the main write.
                                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb[2] MEM:: " + callaza_z_RecordResult.CALLAZA_p_ErrorDescription, 1, "", "", "");                                       
                                    }
                                    else
                                    {
                                        string callaza_z_sID = "";

                                        // Set before the snapshot refresh and recalculation; a
                                        // failed recalculation below sets it back to false.
                                        callaza_z_bResult = true;
                                        
                                        // Snapshots of all three lists are refreshed to the saved
                                        // values, so a second save with no edits finds no changes
                                        // and skips the checks and archiving.
                                        for (int cSID = 0; cSID < this.callaza_i_alPovolitUctPlanItemsChange.Count; cSID++)
                                        {
                                            callaza_z_sID = this.callaza_i_alPovolitUctPlanItemsChange[cSID].ToString();
                                            this.callaza_i_htPovolitUctPlanItemsPovodneHodnoty[callaza_z_sID] = this.CALLAZA_p_Items[callaza_z_sID].CALLAZA_p_Value;
                                        }
                                        
                                        for (int cSID = 0; cSID < this.callaza_i_alPovolitPolKPaOSItemsChange.Count; cSID++)
                                        {
                                            callaza_z_sID = this.callaza_i_alPovolitPolKPaOSItemsChange[cSID].ToString();
                                            this.callaza_i_htPovolitPolKPaOSItemsPovodneHodnoty[callaza_z_sID] = this.CALLAZA_p_Items[callaza_z_sID].CALLAZA_p_Value;
                                        }

                                        for (int cSID = 0; cSID < this.callaza_i_alPovolitDanOdpisItemsChange.Count; cSID++)
                                        {
                                            callaza_z_sID = this.callaza_i_alPovolitDanOdpisItemsChange[cSID].ToString();
                                            this.callaza_i_htPovolitDanOdpisItemsPovodneHodnoty[callaza_z_sID] = this.CALLAZA_p_Items[callaza_z_sID].CALLAZA_p_Value;
                                        }

                                        // A recalculation is considered when EPAR1 was marked
                                        // changed, any group changed, or
                                        // callaza_i_bVypocetNevyhnutny is set.
                                        if (this.CALLAZA_p_Items["CALLAZA_EPAR1"].CALLAZA_p_ValueChanged || callaza_z_DelajZmeny || callaza_z_ZmenyPolKPaOS || callaza_i_bVypocetNevyhnutny || callaza_z_ZmenyDanOdpis) 
                                        {
                                            // Skipped when callaza_i_bDoodpisNevyrad is set or
                                            // CALLAZA_p_BezPrepoctuOdpisov is true; the write is
                                            // then committed without a recalculation.
                                            if (!callaza_i_bDoodpisNevyrad && this.CALLAZA_p_BezPrepoctuOdpisov == false)
                                            {    
                                                // The start value is the largest of EUPOD, EOSOD and
                                                // EOMOD among the groups that changed, with 0 for
                                                // unchanged ones. For example, plan changed with
                                                // EUPOD "3", purchase policy unchanged and tax
                                                // changed with EOMOD "5" gives Max(3, Max(0, 5)) =
                                                // 5.
                                                int callaza_z_iPrepocitatOd = Math.Max( (    (callaza_z_DelajZmeny ? int.Parse(this.CALLAZA_p_Items["CALLAZA_EUPOD"].CALLAZA_p_ValueConverted) : 0)),
                                                                                  Math.Max( (    (callaza_z_ZmenyPolKPaOS ? int.Parse(this.CALLAZA_p_Items["CALLAZA_EOSOD"].CALLAZA_p_ValueConverted) : 0)),
                                                                                            ((callaza_z_ZmenyDanOdpis ? int.Parse(this.CALLAZA_p_Items["CALLAZA_EOMOD"].CALLAZA_p_ValueConverted) : 0))));

                                                // A start of 0, which happens when only EPAR1 or
                                                // callaza_i_bVypocetNevyhnutny triggered the
                                                // recalculation, is passed as an empty string
                                                // instead of "0".
                                                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP callaza_z_result_sp = this.CALLAZA_m_VypocetNaKarte(base.CALLAZA_m_ParseInt(base.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value), "Y", (callaza_z_iPrepocitatOd != 0 ? callaza_z_iPrepocitatOd.ToString() : ""));
                                                if (callaza_z_result_sp.CALLAZA_p_IsError)
                                                {
                                                    callaza_z_bResult = false;
                                                    // A failed recalculation rolls back the archive and
                                                    // both writes before showing the procedure's error
                                                    // text.
                                                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_z_result_sp.CALLAZA_p_ErrorDescription, 1, "", "", "");        
                                                }
                                            }
                                        }
                                        
                                        // Refreshes the FDPDM parent if one is set, otherwise the
                                        // FDPPM parent; only one of them is refreshed.
                                        if (this.CALLAZA_p_ParentFormFDPDM != null)
                                        {
                                            this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                                        }
                                        else if (this.CALLAZA_p_ParentFormFDPPM != null)
                                        {
                                            this.CALLAZA_p_ParentFormFDPPM.CALLAZA_m_RefreshForm();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Shows the missing mandatory items; nothing is checked or written on
                            // this path.
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_z_ErrorMessage, 1, "", "", "");
                        }
                    }
                }
                else
                {
                    // Shows the account setup error.
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_z_ErrorMessage, 1, "", "", "");
                }
                
                // Commits only when a transaction is open and the result is true; an open
                // transaction with a false result is left for finally to roll back.
                if ((this.CALLAZA_p_SboCompany.InTransaction) && (callaza_z_bResult))
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                }
            }
            catch (Exception callaza_z_exc)
            {
                // Any exception is shown with the method name. Whatever the transaction held is
                // rolled back in finally, and the result is forced to false there if a transaction
                // was still open.
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb: " + callaza_z_exc.Message, 1, "", "", "");                                       
            }
            finally
            {
                // A transaction still open here means the save did not complete: for example, a
                // parent refresh that throws after the result was set to true. The transaction is
                // rolled back and the result becomes false.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    callaza_z_bResult = false;
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }

                if(callaza_z_DataSupply != null)
                {
                    // Disposes only the data supply assigned last; this covers both a normal exit
                    // and an exception.
                    callaza_z_DataSupply.Dispose();
                }
            }
            
            // Returns true only when a path succeeded and its transaction was committed or never
            // needed.
            return callaza_z_bResult;
        }

        /// <summary>kontrola terminu zaradenia - nesmie byt dalsi pohyb s neskorsim datumom a kazdy pohyb musi byt
        ///          ukoncany zaradenim - nemozu byt po datume zaradenia ziadne pohyby</summary>
        /// <param name="callaza_a_sErrorMessage">chybove hlasenie</param>
        /// <param name="callaza_a_iTypKontroly">1 - kontrola voči OM, 2 - kontrola voči OK a delimit,
        ///                                  3 - porovnanie pohybov v FDPPM s datumom v FDPDM ktory sa aktualizuje</param>
        private bool CALLAZA_m_KontrolaDatumuZaradenia(out string callaza_a_sErrorMessage, int callaza_a_iTypKontroly)
        {
            // Stays false unless the chosen check confirms the date; a type code other than 1, 2
            // or 3 falls through the switch and returns false with an empty message.
            bool callaza_z_bResult = false;
            string callaza_z_sSQLprikaz = "";

            // The out parameter must be assigned on every path. It stays empty unless a check
            // fails with data or an exception is caught.
            callaza_a_sErrorMessage = "";

            // Declared outside try so finally can dispose it; only types 1 and 2 assign it.
            CALLAZA_DataSupply callaza_z_DataSupply = null;

            try
            {
                // The type code picks the query template and the message key: type 1 uses _01,
                // type 2 uses _02 and type 3 uses _03.
                switch (callaza_a_iTypKontroly)
                {
                    case 1:
                        // Type 1 puts EDZM's converted value into the callaza_parameter
                        // placeholder of callaza_i_sDM_KontrolaDatumuZaradenia.
                        callaza_z_sSQLprikaz = this.callaza_i_sDM_KontrolaDatumuZaradenia.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted);
                        callaza_z_DataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_z_sSQLprikaz);
                        // With no rows returned, the result stays false and the message stays
                        // empty, so a caller shows an empty message box.
                        if (callaza_z_DataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            // Only the text "1" in the first column of the first row passes; any
                            // other value sets message _01.
                            if (callaza_z_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                            {
                                callaza_z_bResult = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                    this.CALLAZA_p_FormName,
                                                                                    "CALLAZA_m_KontrolaDatumuZaradenia_01");
                            }
                        }
                        break;
                    
                    case 2:
                        // Type 2 uses callaza_i_sDM_SelectKontrola2DatumuZaradenia with the same
                        // EDZM substitution and the same "1" rule, failing with message _02.
                        callaza_z_sSQLprikaz = this.callaza_i_sDM_SelectKontrola2DatumuZaradenia.Replace("callaza_parameter", this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted);
                        callaza_z_DataSupply = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_z_sSQLprikaz);
                        if (callaza_z_DataSupply.CALLAZA_p_Rows.Count > 0)
                        {
                            if (callaza_z_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
                            {
                                callaza_z_bResult = true;
                            }
                            else
                            {
                                callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                    this.CALLAZA_p_FormName,
                                                                                    "CALLAZA_m_KontrolaDatumuZaradenia_02");
                            }
                        }
                        break;

                    case 3:
                        // Type 3 fills three placeholders in turn: the first foreign key, the
                        // primary key and EDZM's converted value.
                        callaza_z_sSQLprikaz = this.callaza_i_sDM_SelectPohybySNeskorsimDatumom.Replace("callaza_parameter1", this.CALLAZA_p_ForeignKeysItems[0].CALLAZA_p_Value);
                        callaza_z_sSQLprikaz = callaza_z_sSQLprikaz.Replace("callaza_parameter2", this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
                        callaza_z_sSQLprikaz = callaza_z_sSQLprikaz.Replace("callaza_parameter3", this.CALLAZA_p_Items["CALLAZA_EDZM"].CALLAZA_p_ValueConverted);
                        // Passes only when the first value read is exactly "0"; any other result,
                        // including an empty one, sets message _03.
                        if (this.CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_z_sSQLprikaz) == "0")
                        {
                            callaza_z_bResult = true;
                        }
                        else
                        {
                            callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode,
                                                                                this.CALLAZA_p_FormName,
                                                                                "CALLAZA_m_KontrolaDatumuZaradenia_03");
                        }
                        break;
                }
            }
            catch (Exception callaza_z_exc)
            {
                // An exception is turned into a false result and a message prefixed with the form
                // and method name, so callers handle it like any failed check.
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuZaradenia: " + callaza_z_exc.Message;
            }
            finally
            {
                // Type 3 reads through CALLAZA_m_GetFirstValueFromRecord and never assigns the
                // data supply, so there is nothing to dispose on that path.
                if (callaza_z_DataSupply != null)
                {
                    callaza_z_DataSupply.Dispose();
                }
            }
            
            // True only when the selected query confirmed the date; when it is false, the caller
            // shows the out message.
            return callaza_z_bResult;
        }
    }
}
