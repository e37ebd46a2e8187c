/*
 * Prepares the movement form when it opens and supplies the database helpers it relies on.
 * CALLAZA_m_LoadForm creates a new CALLAZA_MPOH record through CALLAZA_m_LoadAktivaciaZaradenie
 * when the parent form asks for activation. Otherwise it loads the existing movement through
 * CALLAZA_m_LoadZaradenie and locks it if posted. It then adjusts currency, country-specific and
 * mode settings while the form is frozen. Both load paths fill items from SQL texts prepared at
 * construction and refresh the posting-type, template and accounting-period combos in the same
 * order. The other helpers call stored procedures named "sp_" plus the add-on prefix, add-on code
 * and a fixed suffix, passing parameters positionally in an ArrayList.
 */
using System;
using System.Collections;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.StoredProcs;

namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDMZ : CALLAZA.Base.Form.CALLAZA_Form
    {
        /// <summary>
        /// CALLAZA_HBPO is written here as "Y" and "N", the same text CALLAZA_p_BezPrepoctuOdpisov
        /// tests for.
        /// </summary>
        protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
        {
            switch (pVal.ItemUID)
            {
                case "CALLAZA_CTU":
                    CALLAZA_m_HandleComboCTU(false);
                    break;
                case "CALLAZA_CUP":
                    string callaza_loc_sDruhUctovnejPredkontacie = base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_Value;
                    CALLAZA_m_HandleComboCUP(callaza_loc_sDruhUctovnejPredkontacie);
                    break;
                case "CALLAZA_COM":
                    // Unchanged selections of CALLAZA_COM are ignored, while CALLAZA_CTU and
                    // CALLAZA_CUP are handled even when the selection did not change.
                    if (!pVal.ItemChanged) break;
                    CALLAZA_m_HandleComboCOM(pVal.ItemUID, false);
                    break;
                case "CALLAZA_COS":
                    if (pVal.ItemChanged)
                    {
                        // Resets CALLAZA_EOSOD to the fiscal-year start before
                        // CALLAZA_m_DobaOdpisovania(false) runs.
                        CALLAZA_m_NastavItemValue("CALLAZA_EOSOD", this.callaza_i_sDatumZaciatkuFiskalnehoRoka, false, out callaza_i_sErrMsg);
                        CALLAZA_m_DobaOdpisovania(false);
                    }
                    break;
            }

            // A change to any combo other than the posting-type, depreciation-method and
            // depreciation-group combos and the chart-of-accounts items listed in
            // callaza_i_alPovolitUctPlanItemsChange, on a posted record with no pending recalculation,
            // only enables and ticks CALLAZA_HBPO unless callaza_i_bDoodpisNevyrad is set; it does not
            // force a recalculation.
            if (pVal.ItemChanged && !callaza_i_bVypocetNevyhnutny && !callaza_i_alPovolitUctPlanItemsChange.Contains(pVal.ItemUID) && !(pVal.ItemUID == "CALLAZA_COM") && !(pVal.ItemUID == "CALLAZA_COS") && base.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
            {
                if (!callaza_i_bDoodpisNevyrad)
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", true);
                    base.CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = "Y";
                }
            }
            else if (pVal.ItemChanged && !callaza_i_bVypocetNevyhnutny && base.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
            {
                // A depreciation-group change forces recalculation only for country code CZ;
                // elsewhere CALLAZA_COS on a posted record changes nothing here.
                if (pVal.ItemUID != "CALLAZA_COS" || (pVal.ItemUID == "CALLAZA_COS" && callaza_i_sKodStatu == "CZ"))
                {
                    callaza_i_bVypocetNevyhnutny = true;
                    base.CALLAZA_p_Items["CALLAZA_HBPO"].CALLAZA_p_Value = "N";
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HBPO", false);
                }
            }

            // Flagged changed for every combo event, whichever branch ran.
            base.CALLAZA_p_Items[pVal.ItemUID].CALLAZA_p_ValueChanged = true;
            base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

        /// <summary>
        /// Freezes the form for the whole load. The finally block thaws and redraws it even when
        /// loading fails, and any exception is rethrown with the form and method name prefixed to
        /// its message.
        /// </summary>
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                base.CALLAZA_p_SboForm.Freeze(true);

                bool callaza_loc_bAktivujPohybZaradenie = false;
                // CALLAZA_FDPDM is checked first. The parent supplies the asset kind
                // (CALLAZA_CDRM) and whether a new placement movement is to be activated. With
                // neither parent, the asset kind stays empty and no activation happens.
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    callaza_i_sDruhMajetku = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_Value;
                    callaza_loc_bAktivujPohybZaradenie = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybZaradenie;
                }
                else if (CALLAZA_p_ParentFormFDPPM != null)
                {
                    callaza_i_sDruhMajetku = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_Items["CALLAZA_CDRM"].CALLAZA_p_Value;
                    callaza_loc_bAktivujPohybZaradenie = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybZaradenie;
                }

                // CALLAZA_HZPO starts disabled and hidden on both load paths.
                base.CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);
                base.CALLAZA_p_Items["CALLAZA_HZPO"].CALLAZA_p_SboItem.Visible = false;

                if (callaza_loc_bAktivujPohybZaradenie)
                {
                    // Activation path: a new record is established, then the parent's request flag
                    // is cleared. The next open from that parent therefore loads the existing
                    // movement unless the flag is set again. A new movement always starts with
                    // recalculation required.
                    CALLAZA_m_LoadAktivaciaZaradenie();
                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_p_AktivujPohybZaradenie = false;
                    }
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        CALLAZA_p_ParentFormFDPPM.CALLAZA_p_AktivujPohybZaradenie = false;
                    }
                    callaza_i_bVypocetNevyhnutny = true;
                }
                else
                {
                    // Existing-movement path: values are loaded first, a posted record is locked,
                    // and then the loaded depreciation group and period are stored as the original
                    // values.
                    CALLAZA_m_LoadZaradenie();
                    CALLAZA_m_SetItemsEnableZauctovane();
                    callaza_i_sOdpisovaSkupinaPovodna = base.CALLAZA_p_Items["CALLAZA_COS"].CALLAZA_p_ValueConverted;
                    callaza_i_sDobaOdpisovaniaPovodna = base.CALLAZA_p_Items["CALLAZA_EDOR"].CALLAZA_p_Value;

                    // IndexOfAny matches if the tax-method value contains any listed letter
                    // anywhere. Example: "Z" or "R" loads the depreciation-group list through
                    // CALLAZA_m_OdpisoveSkupiny, while "N" or "C" does not.
                    if (base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_Value.IndexOfAny(new char[] { 'R', 'Z', 'A', 'B', 'E', 'F', 'G', 'H', 'J' }) >= 0)
                    {
                        CALLAZA_m_OdpisoveSkupiny();
                    }
                    CALLAZA_m_SetItemsEnableTrue(true, true);
                }

                // The system-currency fields appear only when local and system currency differ and
                // CALLAZA_p_EnableEvidenciaSM is true; both currency labels then show the system
                // currency code.
                if (CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency != CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency && CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
                {
                    base.CALLAZA_p_Items["CALLAZA_LVCDS"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items["CALLAZA_EMNDS"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items["CALLAZA_EMNDS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;

                    base.CALLAZA_p_Items["CALLAZA_LOCSM"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items["CALLAZA_EMNUS"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items["CALLAZA_EMNUS"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_SystemCurrency;
                    base.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_SboItem.Visible = true;
                }

                // Runs on both paths after the items are filled; the valid values of CALLAZA_CTU
                // are then refilled from the database.
                CALLAZA_m_GetObstaravaciaCena();
                base.CALLAZA_m_SetItemValidValuesDB(base.CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_SboComboBox, callaza_i_sDM_SelectCTUValidValuesDB, true);

                // For "CZ", the year-based period item and its labels are hidden and CALLAZA_HCZ1
                // is shown and handled with true. For any other code it is the reverse, and
                // CALLAZA_LDOR2 gets red colour, text style 1 and twice the application font
                // height.
                if (callaza_i_sKodStatu == "CZ")
                {
                    base.CALLAZA_p_Items["CALLAZA_HCZ1"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items["CALLAZA_EDOR"].CALLAZA_p_SboItem.Visible = false;
                    base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboItem.Visible = false;
                    base.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboItem.Visible = false;
                    base.CALLAZA_p_Items["CALLAZA_LDOR3"].CALLAZA_p_SboItem.Visible = false;
                    this.CALLAZA_m_HandleHCZ1(true);
                }
                else
                {
                    base.CALLAZA_p_Items["CALLAZA_HCZ1"].CALLAZA_p_SboItem.Visible = false;
                    base.CALLAZA_p_Items["CALLAZA_EDOR"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items["CALLAZA_LDOR"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboItem.Visible = true;
                    // The colour is packed with red in the low byte, green shifted by 8 and blue
                    // by 16; Color.Red (255, 0, 0) gives 255.
                    base.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboItem.ForeColor = System.Drawing.Color.Red.R | (System.Drawing.Color.Red.G << 8) | (System.Drawing.Color.Red.B << 16);
                    base.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboItem.TextStyle = 1;
                    base.CALLAZA_p_Items["CALLAZA_LDOR2"].CALLAZA_p_SboItem.FontSize = 2 * base.CALLAZA_p_SboApplication.FontHeight;
                    base.CALLAZA_p_Items["CALLAZA_LDOR3"].CALLAZA_p_SboItem.Visible = true;
                    base.CALLAZA_p_Items["CALLAZA_LDOR3"].CALLAZA_p_SboItem.ForeColor = System.Drawing.Color.Red.R | (System.Drawing.Color.Red.G << 8) | (System.Drawing.Color.Red.B << 16);
                }

                // Unless callaza_i_bPonechajAktualizacia is set, loading ends in OK mode, with no
                // pending changes.
                if (!callaza_i_bPonechajAktualizacia)
                {
                    base.CALLAZA_m_ModeOk();
                }

                // A copy overrides that: the parent's copy flag is cleared and the form is put in
                // update mode, which follows ModeOk and so wins when both run.
                if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
                {
                    CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia = false;
                    base.CALLAZA_m_ModeUpdate();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message);
            }
            finally
            {
                base.CALLAZA_p_SboForm.Freeze(false);
                base.CALLAZA_p_SboForm.Update();
            }
        }

        /// <summary>
        /// The price query and the copy run only after the establish call succeeds, so the new
        /// record exists before any of its data is read.
        /// </summary>
        private void CALLAZA_m_LoadAktivaciaZaradenie()
        {
            string callaza_loc_sSQLString = "";
            CALLAZA_DataSupply callaza_loc_DA_query = null;

            try
            {
                if (CALLAZA_p_ParentFormFDPDM != null)
                {
                    base.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
                    base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_InventarneCislo;
                }
                else if (CALLAZA_p_ParentFormFDPPM != null)
                {
                    base.CALLAZA_p_Items["CALLAZA_EEM"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok;
                    base.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = CALLAZA_p_ParentFormFDPPM.CALLAZA_p_InventarneCislo;
                }

                // The additive value sets U_CALLAZA_LOCK to "N" on the new CALLAZA_MPOH row. The
                // collection is cleared right after establishing, so later record operations on
                // this form start without it.
                base.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("LOCK", this.callaza_i_sUserTableName, "U_CALLAZA_LOCK", "N");
                base.CALLAZA_p_Items["CALLAZA_EMND"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;
                base.CALLAZA_p_Items["CALLAZA_EMNU"].CALLAZA_p_Value = CALLAZA_p_AddOn.CALLAZA_p_LocalCurrency;

                string callaza_loc_sNewPrimaryKey = "";
                // On success, the new primary key comes back through the out parameter and becomes
                // the value of the form's key item.
                CALLAZA.Base.Record.CALLAZA_RecordResult callaza_loc_oRecordsResult = base.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(this.callaza_i_sUserTableName, out callaza_loc_sNewPrimaryKey, null, base.CALLAZA_p_AdditiveValues);

                base.CALLAZA_p_AdditiveValues.Clear();

                if (!callaza_loc_oRecordsResult.CALLAZA_p_IsError)
                {
                    base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_loc_sNewPrimaryKey;

                    if (CALLAZA_p_ParentFormFDPDM != null)
                    {
                        // callaza_parameter is replaced by the asset ID. Only the first returned
                        // row is used, and with no rows the price items keep their current values.
                        callaza_loc_sSQLString = callaza_i_sDM_SelectCeny.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
                    }
                    else if (CALLAZA_p_ParentFormFDPPM != null)
                    {
                        callaza_loc_sSQLString = callaza_i_sDM_SelectCeny.Replace("callaza_parameter", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
                    }

                    callaza_loc_DA_query = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSQLString);
                    if (callaza_loc_DA_query.CALLAZA_p_Rows.Count > 0)
                    {
                        base.CALLAZA_p_Items["CALLAZA_EVCMD"].CALLAZA_p_ValueConverted = callaza_loc_DA_query.CALLAZA_p_Rows[0].CALLAZA_p_Columns["U_CALLAZA_VCMD"].CALLAZA_p_Value;
                        base.CALLAZA_p_Items["CALLAZA_EOCM"].CALLAZA_p_ValueConverted = callaza_loc_DA_query.CALLAZA_p_Rows[0].CALLAZA_p_Columns["U_CALLAZA_OCM"].CALLAZA_p_Value;
                        // The remaining columns are read under item-UID names (CALLAZA_EVCDS,
                        // CALLAZA_EOCSM, CALLAZA_EKURZ), so the price query must return its
                        // columns under those names.
                        base.CALLAZA_p_Items["CALLAZA_EVCDS"].CALLAZA_p_ValueConverted = callaza_loc_DA_query.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EVCDS"].CALLAZA_p_Value;
                        base.CALLAZA_p_Items["CALLAZA_EOCSM"].CALLAZA_p_ValueConverted = callaza_loc_DA_query.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EOCSM"].CALLAZA_p_Value;
                        base.CALLAZA_p_Items["CALLAZA_EKURZ"].CALLAZA_p_ValueConverted = callaza_loc_DA_query.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_EKURZ"].CALLAZA_p_Value;
                    }

                    // For country "CZ" and asset kind "2", the tax-method combo is set to "N" by
                    // value.
                    if (callaza_i_sKodStatu == "CZ" && callaza_i_sDruhMajetku == "2")
                    {
                        base.CALLAZA_p_Items["CALLAZA_COM"].CALLAZA_p_SboComboBox.Select("N", SAPbouiCOM.BoSearchKey.psk_ByValue);
                    }

                    if (CALLAZA_p_ParentFormFDPDM != null && CALLAZA_p_ParentFormFDPDM.CALLAZA_p_Kopia)
                    {
                        // Copy mode fills items from another movement: callaza_parameter1 takes
                        // the source movement ID and callaza_parameter2 the source asset ID. The
                        // same three combo steps as in CALLAZA_m_LoadZaradenie then run in the
                        // same order.
                        callaza_loc_sSQLString = callaza_i_sDM_SelectZaradenieKopia.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_KopiaIDPohybZaradenie);
                        callaza_loc_sSQLString = callaza_loc_sSQLString.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_KopiaIDMajetok);

                        base.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_loc_sSQLString);

                        CALLAZA_m_HandleComboCTU(true);
                        CALLAZA_m_VyplnSablonuPredkontacie(base.CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_Value);
                        CALLAZA_m_HandleComboCUPLoad();

                        // After copying, every field mapped to either table is flagged changed so
                        // the save writes the copied values; CALLAZA_EPOH@ is excluded and keeps its
                        // own state.
                        foreach (CALLAZA.Base.Form.CALLAZA_Item callaza_loc_Item in base.CALLAZA_p_Items)
                        {
                            if (callaza_loc_Item.CALLAZA_p_Mapping.CALLAZA_m_Contains(this.callaza_i_sUserTableName) || callaza_loc_Item.CALLAZA_p_Mapping.CALLAZA_m_Contains(this.callaza_i_sUserTableNameForeign))
                            {
                                if (callaza_loc_Item.CALLAZA_p_ItemUID != "CALLAZA_EPOH@")
                                {
                                    callaza_loc_Item.CALLAZA_p_ValueChanged = true;
                                }
                            }
                        }
                        // CALLAZA_COM is processed after the changed flags are set, passing true,
                        // whereas the interactive combo handler passes false.
                        CALLAZA_m_HandleComboCOM("CALLAZA_COM", true);
                    }
                }
                else
                {
                    // On failure, the error description is shown and the method returns normally.
                    // The key item is not set and no prices are read.
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_oRecordsResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The query object is disposed whether the price lookup found rows, found none or
                // threw.
                if (callaza_loc_DA_query != null)
                {
                    callaza_loc_DA_query.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills items for an existing movement: callaza_parameter1 gets the parent's movement ID
        /// and callaza_parameter2 its asset ID. The posting-type combo, template and
        /// accounting-period combo are then refreshed in that order, and the template uses the
        /// CALLAZA_CTU value just loaded.
        /// </summary>
        private void CALLAZA_m_LoadZaradenie()
        {
            string callaza_loc_sSQLString = "";

            if (CALLAZA_p_ParentFormFDPDM != null)
            {
                callaza_loc_sSQLString = callaza_i_sDM_SelectZaradenie.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb);
                callaza_loc_sSQLString = callaza_loc_sSQLString.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);
            }
            else if (CALLAZA_p_ParentFormFDPPM != null)
            {
                callaza_loc_sSQLString = callaza_i_sDM_SelectZaradenie.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDPohyb);
                callaza_loc_sSQLString = callaza_loc_sSQLString.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPPM.CALLAZA_p_IDMajetok);
            }

            base.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_loc_sSQLString);

            CALLAZA_m_HandleComboCTU(true);
            CALLAZA_m_VyplnSablonuPredkontacie(base.CALLAZA_p_Items["CALLAZA_CTU"].CALLAZA_p_Value);
            CALLAZA_m_HandleComboCUPLoad();
        }

        private void CALLAZA_m_DeleteZaradenieDM(int callaza_a_iPohybID, int callaza_a_iMajetokID)
        {
            try
            {
                // A transaction is started only if none is open. Both outcomes below end the
                // transaction, so one the caller opened beforehand is also committed or rolled
                // back here.
                if (!this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.StartTransaction();
                }

                CALLAZA_StoredProc callaza_loc_oSP = new CALLAZA_StoredProc(CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_loc_alParameters = new ArrayList();
                // The movement ID goes first and the asset ID second, the reverse of the order
                // used for the storno procedure.
                callaza_loc_alParameters.Add(callaza_a_iPohybID);
                callaza_loc_alParameters.Add(callaza_a_iMajetokID);

                CALLAZA_ResultSP callaza_loc_oResult = callaza_loc_oSP.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZaradenieDM", callaza_loc_alParameters);

                // After an error result, the method rolls back, shows the description and returns
                // normally, as the success path does.
                if (callaza_loc_oResult.CALLAZA_p_IsError)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_oResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Reached after an exception: any transaction still open is rolled back before the
                // exception propagates.
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
        }

        /// <summary>
        /// Returns the value in the third column (index 2) of the first result row. On an error, or
        /// when the result table has no rows, it shows the error description and returns an empty
        /// string.
        /// </summary>
        private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
        {
            string callaza_loc_sINVCislo = "";

            try
            {
                CALLAZA_StoredProc callaza_loc_oSP = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_loc_alParameters = new ArrayList();
                callaza_loc_alParameters.Add(callaza_a_sDM_Flag);

                CALLAZA_ResultSP callaza_loc_oResult = callaza_loc_oSP.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_loc_alParameters);

                if (!callaza_loc_oResult.CALLAZA_p_IsError && !callaza_loc_oResult.CALLAZA_p_IsResultTableNullRows)
                {
                    callaza_loc_sINVCislo = callaza_loc_oResult.CALLAZA_p_ResultTable.Rows[0][2].ToString();
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_oResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_GetInventarneCislo :: " + ex.Message);
            }

            return callaza_loc_sINVCislo;
        }

        /// <summary>
        /// Returns true only when the storno procedure reports no error. Parameters are positional:
        /// asset ID, the fixed text "2", movement ID and the signature of the current company user.
        /// This procedure runs through the business layer rather than a direct CALLAZA_StoredProc
        /// instance.
        /// </summary>
        private bool CALLAZA_m_KopirujDoStornovanych(int callaza_a_iMajetokID, int callaza_a_iPohybID)
        {
            bool callaza_loc_bAkcia = false;

            try
            {
                ArrayList callaza_loc_alParameters = new ArrayList();
                callaza_loc_alParameters.Add(callaza_a_iMajetokID);
                callaza_loc_alParameters.Add("2");
                callaza_loc_alParameters.Add(callaza_a_iPohybID);
                callaza_loc_alParameters.Add(this.CALLAZA_p_SboCompany.UserSignature);

                CALLAZA_ResultSP callaza_loc_oResult = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_StornoKartaMajetku", callaza_loc_alParameters);

                if (callaza_loc_oResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_oResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
                else
                {
                    callaza_loc_bAkcia = true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_KopirujDoStornovanych :: " + ex.Message);
            }

            return callaza_loc_bAkcia;
        }

        /// <summary>
        /// Never throws: an exception becomes a fresh result carrying its message in
        /// CALLAZA_p_ErrorMsg, and only a procedure-reported error is shown to the user, so callers
        /// must inspect the returned object. The procedure receives the recalculate-from value
        /// before the recalculation flag, the reverse of this method's argument order.
        /// </summary>
        private CALLAZA_ResultSP CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov, string callaza_a_sPrepocitatOd)
        {
            CALLAZA_ResultSP callaza_loc_oResult;
            try
            {
                CALLAZA_StoredProc callaza_loc_oSP = new CALLAZA_StoredProc(CALLAZA_p_AddOn, CALLAZA_p_AddOn.CALLAZA_p_SboCompany);
                ArrayList callaza_loc_alParameters = new ArrayList();
                callaza_loc_alParameters.Add(callaza_a_iMajetokID);
                callaza_loc_alParameters.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
                callaza_loc_alParameters.Add(callaza_a_sPrepocitatOd);
                callaza_loc_alParameters.Add(callaza_a_sPrepocetOdpisov);
                // The current record key goes as an int; CALLAZA_m_ParseInt decides what an empty key
                // becomes.
                callaza_loc_alParameters.Add(base.CALLAZA_m_ParseInt(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));

                callaza_loc_oResult = callaza_loc_oSP.CALLAZA_m_RunSP("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", callaza_loc_alParameters);

                if (callaza_loc_oResult.CALLAZA_p_IsError)
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_oResult.CALLAZA_p_ErrorDescription, 1, "", "", "");
                }
            }
            catch (Exception ex)
            {
                callaza_loc_oResult = new CALLAZA_ResultSP();
                callaza_loc_oResult.CALLAZA_p_ErrorMsg = ex.Message;
            }

            return callaza_loc_oResult;
        }

        /// <summary>
        /// Disables CALLAZA_EIC and enables the listed add-mode items, switching off before on.
        /// </summary>
        private void CALLAZA_m_SetEnabledAddMode()
        {
            ArrayList callaza_loc_alEnableOn = new ArrayList();
            ArrayList callaza_loc_alEnableOff = new ArrayList();

            callaza_loc_alEnableOn.Add("CALLAZA_ENM");
            callaza_loc_alEnableOn.Add("CALLAZA_EVCM");
            callaza_loc_alEnableOn.Add("CALLAZA_ERVM");
            callaza_loc_alEnableOn.Add("CALLAZA_BVM");
            callaza_loc_alEnableOn.Add("CALLAZA_BDM");
            callaza_loc_alEnableOn.Add("CALLAZA_TPPM");
            callaza_loc_alEnableOn.Add("CALLAZA_BUM");
            callaza_loc_alEnableOn.Add("CALLAZA_CKST");

            callaza_loc_alEnableOff.Add("CALLAZA_EIC");

            base.CALLAZA_m_SwitchItemsEnable(callaza_loc_alEnableOff, false);
            base.CALLAZA_m_SwitchItemsEnable(callaza_loc_alEnableOn, true);
        }

        /// <summary>
        /// Fills callaza_parameter with the given key and returns the first column of the first
        /// row, or an empty string when the query returns no rows. The query object is disposed in
        /// every case.
        /// </summary>
        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string callaza_loc_sResult = "";
            CALLAZA_DataSupply callaza_loc_DA_query = null;

            try
            {
                string callaza_loc_sSQLString = callaza_i_sDM_SelectSatusZaradenie.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);

                callaza_loc_DA_query = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSQLString);

                if (callaza_loc_DA_query.CALLAZA_p_Rows.Count > 0)
                {
                    callaza_loc_sResult = callaza_loc_DA_query.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(base.CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + ex.Message);
            }
            finally
            {
                if (callaza_loc_DA_query != null)
                {
                    callaza_loc_DA_query.Dispose();
                }
            }

            return callaza_loc_sResult;
        }

        /// <summary>
        /// A posted record (CALLAZA_HPZAU = "Y") locks its posting, method, group and price fields and
        /// drops the mandatory flags that could no longer be met. It starts with no recalculation
        /// pending. An unposted record always requires recalculation.
        /// </summary>
        private void CALLAZA_m_SetItemsEnableZauctovane()
        {
            // Any exception while switching items is swallowed. Items after the failing one keep
            // their state, and callaza_i_bVypocetNevyhnutny keeps its previous value.
            try
            {
                if (base.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_p_Value == "Y")
                {
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_EDZM", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_CTU", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_EPOS", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_EKPOS", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BPOS", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_COM", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_COS", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_CUP", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_EPDR", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_EUPR", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BPCP", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_EDPR", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BDPCP", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BRO", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_EPV", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HPUO", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HPUOU", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BMD", false);
                    base.CALLAZA_p_Items["CALLAZA_EMD"].CALLAZA_p_Mandatory = false;
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BDAL", false);
                    base.CALLAZA_p_Items["CALLAZA_EDAL"].CALLAZA_p_Mandatory = false;
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BZP", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_BVP", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_EVCMD", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_EVCDS", false);
                    base.CALLAZA_m_SwitchItemEnable("CALLAZA_HZPO", false);

                    callaza_i_bVypocetNevyhnutny = false;
                }
                else
                {
                    callaza_i_bVypocetNevyhnutny = true;
                }
            }
            catch
            {
            }
        }
    }
}
