/*
 * Duplicates the asset record shown on the form. After a demo-licence check, it blanks the form
 * and gets a new inventory number. It then inserts a new row with fixed PEM and STAT values and
 * refills the fields from the source record, so the copy can be edited in add mode. In copy mode
 * it also stores the source key and its POHO and POHZ movement IDs in form fields shared with
 * other members. Errors are rethrown with the form and method name prefixed, and the movement data
 * supply is disposed on every exit.
 */
using System;
using System.Windows.Forms;

using SAPbouiCOM;
using CrystalDecisions.CrystalReports.Engine;

using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.Log;
using CALLAZA.Base.Tool;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Record;
using CALLAZA.Base.Addition;
using CALLAZA.MAJETOK;


namespace CALLAZA.MAJETOK
{
    public partial class CALLAZA_FDPDM : CALLAZA_Form
    {
       
        /// <summary>
        /// Returns true whenever the demo check passes, even when the insert fails and only a
        /// message box is shown. Returns false after re-enabling the toolbar icons and switching to
        /// OK mode when the check fails.
        /// </summary>
        private bool CALLAZA_m_DuplikaciaKopia(bool callaza_a_bKopia)
        {
            bool callaza_l_bReturnValue = false;
            string callaza_l_sErrorDescription = "";
            CALLAZA_DataSupply callaza_l_oDSPohyby = null;

            try
            {
                #region Press
                if (CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out callaza_l_sErrorDescription))
                {
                    // The form is frozen and set to pane 1 while it is rebuilt, and item "5",
                    // CALLAZA_BKK and every toolbar icon are disabled.
                    CALLAZA_p_SboForm.Freeze(true);
                    CALLAZA_p_SboForm.PaneLevel = 1;
                    CALLAZA_m_SwitchItemEnable("5", false);
                    CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", false);
                    CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false, false);


                    string callaza_l_sPK = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;

                    string callaza_l_sQuery = "";

                    if (callaza_a_bKopia)
                    {
                        callaza_i_sKopiaIDMajetok = callaza_l_sPK;

                        // Single quotes are doubled so the key can sit inside the SQL literal, and
                        // a null key becomes an empty string.
                        callaza_l_sQuery = callaza_i_sSelectKopiaPohyby.Replace("callaza_parameter1", (callaza_i_sKopiaIDMajetok ?? "").Replace("'", "''"));

                        callaza_l_oDSPohyby = this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sQuery);

                        // Only the first row is used. With no rows, both movement IDs are set to
                        // empty strings so no earlier copy's values remain.
                        if (callaza_l_oDSPohyby.CALLAZA_p_Rows.Count > 0)
                        {
                            callaza_i_sKopiaIDPohybObstaranie = callaza_l_oDSPohyby.CALLAZA_p_Rows[0].CALLAZA_p_Columns["POHO"].CALLAZA_p_Value;
                            callaza_i_sKopiaIDPohybZaradenie = callaza_l_oDSPohyby.CALLAZA_p_Rows[0].CALLAZA_p_Columns["POHZ"].CALLAZA_p_Value;
                        }
                        else
                        {
                            callaza_i_sKopiaIDPohybObstaranie = "";
                            callaza_i_sKopiaIDPohybZaradenie = "";
                        }
                    }

                    // Every item is blanked and the change flags and matrices are reset, so the
                    // insert is built from the new inventory number items and the additive values.
                    foreach (CALLAZA_Item callaza_l_oItem in CALLAZA_p_Items)
                    {
                        callaza_l_oItem.CALLAZA_p_Value = "";
                    }
                    CALLAZA_p_Items.CALLAZA_m_ResetItemsChangedProperty();
                    CALLAZA_m_ResetMatrixes();

                    string callaza_l_sInventarneCislo = this.CALLAZA_m_GetInventarneCislo(callaza_i_sMajetok_Flag);
                    // The same generated number also fills CALLAZA_ECK when the add-on has CK
                    // support enabled.
                    this.CALLAZA_p_Items["CALLAZA_EIC"].CALLAZA_p_Value = callaza_l_sInventarneCislo;
                    if (this.CALLAZA_p_AddOn.CALLAZA_p_PodporaCK)
                        this.CALLAZA_p_Items["CALLAZA_ECK"].CALLAZA_p_Value = callaza_l_sInventarneCislo;

                    // PEM is taken from the asset flag and STAT is forced to "0" as extra column
                    // values for the new row.
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PEM", callaza_i_sUserTableName, "U_CALLAZA_PEM", callaza_i_sMajetok_Flag);
                    CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "0");

                    string callaza_l_sPK_Result = "";
                    CALLAZA_RecordResult callaza_l_oRecordResult = CALLAZA_p_FormDataProcess.
                        CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_l_sPK_Result, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

                    if (!callaza_l_oRecordResult.CALLAZA_p_IsError)
                    {
                        // Additive values are cleared after success so they are not reused. The
                        // form then loads the source record by its old key, not by the new one.
                        CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_l_sPK_Result;
                        CALLAZA_p_AdditiveValues.Clear();

                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();

                        callaza_l_sQuery = callaza_i_sDM_SelectKartaMajetku.Replace("callaza_parameter2", (callaza_l_sPK ?? "").Replace("'", "''"));

                        CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(callaza_l_sQuery);
                        CALLAZA_m_HandleStrediska(false);

                        foreach (CALLAZA_Item callaza_l_oItem in CALLAZA_p_Items)
                        {
                            // Every item mapped to the user table except CALLAZA_EEM@ and
                            // CALLAZA_EIC is flagged as changed, so the copied values count as
                            // edits while the new inventory number is kept.
                            if (callaza_l_oItem.CALLAZA_p_Mapping.CALLAZA_m_Contains(callaza_i_sUserTableName) && callaza_l_oItem.CALLAZA_p_ItemUID != "CALLAZA_EEM@" && callaza_l_oItem.CALLAZA_p_ItemUID != "CALLAZA_EIC")
                                callaza_l_oItem.CALLAZA_p_ValueChanged = true;
                        }

                        this.CALLAZA_m_ModeAdd();
                        this.CALLAZA_p_Items["CALLAZA_FO"].CALLAZA_m_Click();
                    }
                    else
                    {
                        CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_oRecordResult.CALLAZA_p_ErrorDescription);
                    }

                    // Runs after both success and failure: CALLAZA_LVK is shown only when
                    // CALLAZA_EDVM has a non-empty converted value.
                    CALLAZA_p_Items["CALLAZA_LVK"].CALLAZA_p_SboItem.Visible = this.CALLAZA_p_Items["CALLAZA_EDVM"].CALLAZA_p_ValueConverted != "" ? true : false;

                    callaza_l_bReturnValue = true;
                }
                else
                {
                    callaza_l_bReturnValue = false;
                    CALLAZA_m_SwitchToolBarIcons(true, false, true, true, true, true, true);
                    CALLAZA_m_ModeOk();
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorDescription);
                }
                #endregion Press
            }
            catch (Exception callaza_l_exc)
            {
                // Only the message is carried over, prefixed with the form name and method name;
                // the inner exception is not attached.
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DuplikaciaKopia:: " + callaza_l_exc.Message);
            }
            finally
            {
                if (callaza_l_oDSPohyby != null) callaza_l_oDSPohyby.Dispose();
            }

            return callaza_l_bReturnValue;
        }

    }
}
