/*
 * Edits and deletes one depreciation-pausing movement row of an asset in CALLAZA_MPOH, based on an
 * asset and movement taken from a CALLAZA_FDPDM parent form. The constructor finds that parent and
 * loads five SQL templates from the form's XML source. At load the form either reserves a new row
 * or fills its items from the existing one. Saving and deleting pass through the same three date
 * checks, then change the row and run the card recalculation procedure inside one company
 * transaction. The transaction is committed only when the recalculation succeeds; every other path
 * rolls it back in a finally block.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using SAPbouiCOM;
using SAPbobsCOM;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Form for one depreciation-pausing movement of an asset, stored in CALLAZA_MPOH. It is opened
	/// only from a CALLAZA_FDPDM parent, which it refreshes after every successful save or delete.
	/// </summary>
	public class CALLAZA_FDPDMN : CALLAZA_Form
	{
		#region "Private property"
		private CALLAZA_AddOn callaza_i_clsAddOn;
		private CALLAZA_FDPDM callaza_i_clsFDPDM;
        private string callaza_i_sUserTableName;
		private string callaza_i_sErrMsg;
		private string callaza_i_sPrepocitatOd;
		private string callaza_i_sIDMajetok;
        /// <summary>
        /// Holds the movement's key once it is known; it stays empty for a new movement until the
        /// first save. The movement-date check sends "-1" in its place while it is empty.
        /// </summary>
        private string callaza_i_sIDPohyb;
		/// <summary>
		/// Carries the outcome of a save from the before-action press handler to the after-action
		/// one, which uses it to keep the form in update mode.
		/// </summary>
		private bool callaza_i_bBubbleEvent;
        /// <summary>
        /// The select fields hold SQL templates loaded by index in CALLAZA_m_SettingFormSelects.
        /// Their callaza_parameter placeholders are replaced with string Replace before each query
        /// runs.
        /// </summary>
        private string callaza_i_sDM_SelectNeodpisovat;
        private string callaza_i_sDM_SelectSatusNeodpisovat;
        private string callaza_i_sDM_SelectOverenieDatumu;
		private string callaza_i_sDM_SelectMaximalnyDatumPohybov;
		/// <summary>
		/// Unlike the other templates, this one has its placeholder replaced in the field itself
		/// during load, with the asset key.
		/// </summary>
		private string callaza_i_sSelectKontrolaDanovychOdpisov;
		#endregion

		#region "Constructors"
		public CALLAZA_FDPDMN(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
			: base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
            this.callaza_i_sUserTableName = "CALLAZA_MPOH";

			this.callaza_i_sErrMsg = String.Empty;
			this.callaza_i_sPrepocitatOd = String.Empty;
			this.callaza_i_sIDMajetok = "";
            this.callaza_i_sIDPohyb = "";
			this.callaza_i_bBubbleEvent = true;
            this.callaza_i_sDM_SelectNeodpisovat = "";
            this.callaza_i_sDM_SelectSatusNeodpisovat = "";
            this.callaza_i_sDM_SelectOverenieDatumu = "";
			this.callaza_i_sDM_SelectMaximalnyDatumPohybov = "";
			this.callaza_i_sSelectKontrolaDanovychOdpisov = "";

			// CALLAZA_p_Bussiness reads this field through CALLAZA_p_AddOn, so it must be set
			// before CALLAZA_m_SettingFormSelects runs on the next lines.
			callaza_i_clsAddOn = callaza_a_clsAddOn;

			// Both calls read CALLAZA_p_ParentObject, which the base constructor sets. With no
			// parent, or a parent of another type, the parent field stays null and every select
			// stays empty.
			CALLAZA_m_SettingParentForms();
			CALLAZA_m_SettingFormSelects();
		}
		#endregion

		#region "Private subprocedures and functions"
		private void CALLAZA_m_SettingParentForms()
		{
			//Nastavenie nadradenho formulara.
			if (CALLAZA_p_ParentObject != null)
			{
				// The parent is matched by its full type name. Any other parent leaves
				// callaza_i_clsFDPDM null and the selects below empty.
				if (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
					callaza_i_clsFDPDM = (CALLAZA_FDPDM)CALLAZA_p_ParentObject;
			}
		}

		private void CALLAZA_m_SettingFormSelects()
		{
			//Nastavenie selectov pouzitych vo formulari.
			if (CALLAZA_p_ParentObject != null)
			{
                if (CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDPDM")
                {
                    // Index order: 0 loads the movement's values, 1 reads its status, 2 checks the
                    // date's period, 3 gives the neighbouring movement dates, and 4 gives the last
                    // tax depreciation period.
                    this.callaza_i_sDM_SelectNeodpisovat = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 0);
                    this.callaza_i_sDM_SelectSatusNeodpisovat = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
                    this.callaza_i_sDM_SelectOverenieDatumu = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
                    this.callaza_i_sDM_SelectMaximalnyDatumPohybov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
                    this.callaza_i_sSelectKontrolaDanovychOdpisov = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 4);
                }
			}
		}
		#endregion

		#region "Propreties"
		public CALLAZA_AddOn CALLAZA_p_AddOn
		{
			get { return this.callaza_i_clsAddOn; }
		}

		public CALLAZA_Bussiness CALLAZA_p_Bussiness
		{
			get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; }
		}

		/// <summary>
		/// Null when the parent is not a CALLAZA_FDPDM. CALLAZA_m_LoadForm skips its parent-based
		/// setup in that case.
		/// </summary>
		public CALLAZA_FDPDM CALLAZA_p_ParentFormFDPDM
		{
            get { return this.callaza_i_clsFDPDM; }
		}
		#endregion

		#region "File events procedures"
        protected override void CALLAZA_m_FormLoadEvent()
        {
            CALLAZA_m_LoadForm();
            // The form's own items are filled before the base load handler runs.
            base.CALLAZA_m_FormLoadEvent();
        }

		protected override void CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			// A row reserved by CALLAZA_m_RecordEstablish at load but never saved is deleted on
			// close, so an abandoned new movement leaves no row in CALLAZA_MPOH.
			if (this.CALLAZA_p_FormDataProcess.CALLAZA_p_RecordOnlyEstablished)
			{
				this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordDelete(this.callaza_i_sUserTableName, this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			}

			base.CALLAZA_m_FORM_CLOSE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			// Reset on every press so that a failure from an earlier save does not block a later
			// one.
			callaza_i_bBubbleEvent = true;

			try
			{
				switch (pVal.ItemUID)
				{
					case "1":		// OK
						// The save runs only in update mode. In OK mode nothing has changed, and
						// the press goes on to the base handler unchanged.
						if (pVal.FormMode == Convert.ToInt32(BoFormMode.fm_UPDATE_MODE))
						{
                            if (!CALLAZA_m_AktualizujPohyb())
                                callaza_i_bBubbleEvent = false;
						}
						break;

					case "CALLAZA_BVP":		// Vymazat pohyb
						CALLAZA_m_VymazPohyb();
						break;
				}
			}
			catch (System.Exception SysErr)
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(SysErr.Message);
			}
			finally
			{
				// Calling the base in finally ensures the out parameter BubbleEvent is always
				// assigned, even after an exception has been shown.
				base.CALLAZA_m_ITEM_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
			}
		}

        protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;

            // After a failed save the form comes back here in OK mode. Stopping the event and
            // switching back to update mode leaves the user's edits pending so they can be
            // corrected and saved again.
            if ((pVal.ItemUID == "1") && (!callaza_i_bBubbleEvent) && (pVal.FormMode == Convert.ToInt32(BoFormMode.fm_OK_MODE)))
            {
                BubbleEvent = false;
                this.CALLAZA_p_SboForm.Mode = BoFormMode.fm_UPDATE_MODE;
            }

            if (BubbleEvent)
                base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
        }

		protected override void CALLAZA_m_VALIDATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			// Marking the item as changed puts it into CALLAZA_p_ItemsChanged, which is the set of
			// values the update writes.
			this.CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
			base.CALLAZA_m_VALIDATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		protected override void CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			this.CALLAZA_p_Items.Item(pVal.ItemUID).CALLAZA_p_ValueChanged = true;
			base.CALLAZA_m_COMBO_SELECT_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		#endregion

		#region "File procedures and functions"
		private void CALLAZA_m_LoadForm()
		{
			try
			{
                // All six toolbar icons are switched off, so the movement can be saved or deleted
                // only through this form's own buttons.
                base.CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);

				if (CALLAZA_p_ParentFormFDPDM != null)
				{
					// The parent's flag marks a new movement. The asset key and inventory number
					// are copied in, and a new primary key is reserved in CALLAZA_MPOH.
					if (CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov)
					{
						this.CALLAZA_p_Items.Item("CALLAZA_EEM").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok;
						this.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_InventarneCislo;
                        string callaza_sPrimaryKey = "";

                        CALLAZA_RecordResult Result = this.CALLAZA_p_FormDataProcess.CALLAZA_m_RecordEstablish(callaza_i_sUserTableName, out callaza_sPrimaryKey);
                        if (!Result.CALLAZA_p_IsError)
                        {
                            this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value = callaza_sPrimaryKey;
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(Result.CALLAZA_p_ErrorDescription);
                        }

                        // Clearing the parent's flag makes the next form opened from that parent
                        // load an existing movement instead of reserving a new one.
                        CALLAZA_p_ParentFormFDPDM.CALLAZA_p_PridajOvplyvnenieOdpisov = false;
					}
					else
					{
                        callaza_i_sIDPohyb = CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb;
						// parameter1 is replaced before parameter2. The movement key fills
						// parameter1 and the asset key fills parameter2.
						string sSelect = callaza_i_sDM_SelectNeodpisovat.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDPohyb);
						sSelect = sSelect.Replace("callaza_parameter2", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok);

						base.CALLAZA_p_FormDataSupply.CALLAZA_m_SetItemsValuesFromRecord(sSelect);
					}

					// The mode is set after the items are filled, so the form starts in OK mode. A
					// save through the press handler then happens only after the form enters
					// update mode.
					this.CALLAZA_p_SboForm.Mode = BoFormMode.fm_OK_MODE;
				}

				// The first foreign-key item holds the asset key in both cases, either copied in
				// at 194 or loaded from the row at 216.
				callaza_i_sIDMajetok = this.CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value;
				callaza_i_sSelectKontrolaDanovychOdpisov = callaza_i_sSelectKontrolaDanovychOdpisov.Replace("callaza_parameter1", callaza_i_sIDMajetok);
			}
			catch (Exception SysErr)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + SysErr.Message);
			}
		}

		private void CALLAZA_m_DeleteNeodpisuj(int callaza_a_iPohybID, int callaza_a_iMajetokID)
		{
			try
			{
				// A transaction that is already open is joined rather than started again.
				if (!this.CALLAZA_p_SboCompany.InTransaction)
				{
					this.CALLAZA_p_SboCompany.StartTransaction();
				}

				CALLAZA.Base.StoredProcs.CALLAZA_StoredProc clsStoredProc = new CALLAZA.Base.StoredProcs.CALLAZA_StoredProc(this.CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

				ArrayList alARGSpohyb = new System.Collections.ArrayList();
				alARGSpohyb.Add(callaza_a_iPohybID);
				alARGSpohyb.Add(callaza_a_iMajetokID);
				alARGSpohyb.Add("");

				// The procedure name is built from "sp_", the add-on's namespace prefix, its
				// add-on code and a fixed suffix. Its arguments are the movement key, the asset
				// key and an empty string.
				CALLAZA.Base.StoredProcs.CALLAZA_ResultSP ResultSPpohyb = clsStoredProc.CALLAZA_m_RunSP("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteZhodnotenieDM", alARGSpohyb);

				if (ResultSPpohyb.CALLAZA_p_IsError)
				{
					this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ResultSPpohyb.CALLAZA_p_ErrorDescription);
				}
				else
				{
					// The asset is recalculated in the same transaction, so the deletion is
					// committed only if the recalculation also succeeds.
					if (CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "YN"))
					{
						CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();

						if (this.CALLAZA_p_SboCompany.InTransaction)
						{
							this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
						}
					}
				}
			}
			catch (Exception SysErr)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_DeleteNeodpisuj :: " + SysErr.Message);
			}
			finally
			{
				// Every path that has not committed leaves the transaction open: a procedure
				// error, a failed recalculation or an exception. Each of those ends in a rollback
				// here. On an exception the rollback runs before the wrapped exception leaves the
				// method.
				if (this.CALLAZA_p_SboCompany.InTransaction)
				{
					this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
				}
			}
		}

		/// <summary>
		/// This runs the card recalculation procedure. It returns false and shows the procedure's
		/// error when that procedure reports one, and throws on an exception.
		/// callaza_i_sPrepocitatOd is the date set by the last successful period check.
		/// </summary>
		private bool CALLAZA_m_VypocetNaKarte(int callaza_a_iMajetokID, string callaza_a_sPrepocetOdpisov)
		{
			bool bOK = false;

			try
			{
				CALLAZA.Base.StoredProcs.CALLAZA_StoredProc clsStoredProc = new CALLAZA.Base.StoredProcs.CALLAZA_StoredProc(this.CALLAZA_p_AddOn, this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany);

				ArrayList alARGSpohyb = new System.Collections.ArrayList();
				// Argument order for the recalculation procedure: asset key, add-on code, the
				// recalculation start read by CALLAZA_m_OvereniePlatnostiDatumu, the mode string
				// ("YN" in both callers), and this form's primary key as an integer.
				alARGSpohyb.Add(callaza_a_iMajetokID);
                alARGSpohyb.Add(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);
				alARGSpohyb.Add(callaza_i_sPrepocitatOd);
                alARGSpohyb.Add(callaza_a_sPrepocetOdpisov);
                alARGSpohyb.Add(CALLAZA_m_ParseInt(base.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));

                CALLAZA.Base.StoredProcs.CALLAZA_ResultSP ResultSPpohyb = clsStoredProc.CALLAZA_m_RunSP("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_VypocetNaKarte", alARGSpohyb);

				if (ResultSPpohyb.CALLAZA_p_IsError)
				{
					this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ResultSPpohyb.CALLAZA_p_ErrorDescription);
				}
				else
				{
					bOK = true;
				}
			}
			catch (Exception SysErr)
			{
				throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_VypocetNaKarte :: " + SysErr.Message);
			}

			return bOK;
		}

        private string CALLAZA_m_GetStatusPohybu(string callaza_a_sUserTablePrimaryKey)
        {
            string UStavNeodpisovania = "";
            CALLAZA_DataSupply clsDataSupply = null;

            try
            {
                // The template's single callaza_parameter placeholder takes the movement's primary
                // key.
                string sSelect = callaza_i_sDM_SelectSatusNeodpisovat.Replace("callaza_parameter", callaza_a_sUserTablePrimaryKey);
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                
                // With no row the status stays empty. CALLAZA_m_VymazPohyb then treats the
                // movement as not "N" and refuses to delete it.
                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                    UStavNeodpisovania = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
            }
            catch (Exception SysErr)
            {
                throw new Exception(this.CALLAZA_p_FormName + ".CALLAZA_m_GetStatusPohybu :: " + SysErr.Message);
            }
            finally
            {
                if (clsDataSupply != null)
                clsDataSupply.Dispose();
            }

            return UStavNeodpisovania;

        }

        private bool CALLAZA_m_AktualizujPohyb()
        {
            bool callaza_bResult = false;
            string callaza_sErrorMessage = "";

            try
            {
                // The checks run in order, and the first one that fails shows its message and
                // stops the save. The mandatory-items check fills its message by ref; the three
                // date checks use out.
                if (this.CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(ref callaza_sErrorMessage))
                {
                    if (this.CALLAZA_m_OvereniePlatnostiDatumu(out callaza_sErrorMessage))
                    {
                        if (this.CALLAZA_m_OverenieDatumovPohybov(out callaza_sErrorMessage, true))
                        {
                            if (this.CALLAZA_m_KontrolaDatumuOdpisov(out callaza_sErrorMessage))
                            {
                                // The row update and the recalculation share this transaction. The
                                // finally block rolls it back unless the commit below has run.
                                if (!this.CALLAZA_p_SboCompany.InTransaction)
                                {
                                    this.CALLAZA_p_SboCompany.StartTransaction();
                                }

                                //Pridanie dopočítaných hodnôt do AdditiveValues a následne pre ich uloženie do tabuľky CALLAZA_MPOH
                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PPOH", "CALLAZA_MPOH", "U_CALLAZA_PPOH", "N");
                                // These "N" values are written with the changed items into the
                                // same CALLAZA_MPOH row.
                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_PZAU", "CALLAZA_MPOH", "U_CALLAZA_PZAU", "N");
                                this.CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_LOCK", "CALLAZA_MPOH", "U_CALLAZA_LOCK", "N");

                                // Retry loop. Only an error whose description contains "-2039" is
                                // retried, up to CALLAZA_p_OpakujPar attempts in all. Result is
                                // set only when CALLAZA_p_OpakujPar is at least one.
                                int i=CALLAZA_p_AddOn.CALLAZA_p_OpakujPar;
                                CALLAZA_RecordResult Result=null;

                                while (i > 0)
                                {
                                    Result = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                                    
                                    if (Result.CALLAZA_p_IsError && Result.CALLAZA_p_ErrorDescription.Contains("-2039"))
                                    {
                                        i--;
                                        // The wait grows by two seconds with each failure. With
                                        // CALLAZA_p_OpakujPar = 3: the first failure sets i to 2
                                        // and sleeps 2000 ms, the second sets i to 1 and sleeps
                                        // 4000 ms, and the third sets i to 0 and sleeps 6000 ms.
                                        // The loop then ends holding the third error.
                                        System.Threading.Thread.Sleep((CALLAZA_p_AddOn.CALLAZA_p_OpakujPar - i) * 2000);
                                    }
                                    else
                                        i=0;
                                }

                                // Cleared after each attempt so the three values are not added
                                // again on top of themselves at the next save.
                                this.CALLAZA_p_AdditiveValues.Clear();                                

                                if (Result.CALLAZA_p_IsError)
                                {
                                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb MPOH:: " + Result.CALLAZA_p_ErrorDescription);
                                }
                                else
                                {
                                    //ostala len kalkulácia na karte majetku
                                    callaza_i_sIDPohyb = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
                                    // Storing the key first makes later movement-date checks use
                                    // this movement's key instead of "-1". The method returns true
                                    // only after the recalculation succeeds and the commit has
                                    // run.
                                    if (CALLAZA_m_VypocetNaKarte(CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value), "YN"))
                                    {
                                        CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();

                                        if (this.CALLAZA_p_SboCompany.InTransaction)
                                        {
                                            this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
                                        }
                                        callaza_bResult = true;
                                    }
                                }
                            }
                            else
                            {
                                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_sErrorMessage);
                            }
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_sErrorMessage);
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_sErrorMessage);
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_sErrorMessage);
                }
            }

            catch (Exception SysErr)
            {
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujPohyb: " + SysErr.Message);
            }

            finally
            {
                if (this.CALLAZA_p_SboCompany.InTransaction)
                {
                    this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
                }
            }

            return callaza_bResult;
        }

        private void CALLAZA_m_VymazPohyb()
        {
            // Deletion is allowed only when the status query returns exactly "N". Any other value,
            // including an empty result, shows the _01 message.
            if (CALLAZA_m_GetStatusPohybu(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value) == "N")
            {
               if (this.CALLAZA_m_OvereniePlatnostiDatumu(out this.callaza_i_sErrMsg))
                {
                    // false skips the comparison with the next movement's date, which matters only
                    // when saving a date.
                    if (this.CALLAZA_m_OverenieDatumovPohybov(out this.callaza_i_sErrMsg,false))
                    {
                        if (this.CALLAZA_m_KontrolaDatumuOdpisov(out this.callaza_i_sErrMsg))
                        {
                            // CALLAZA_m_DeleteNeodpisuj shows its own procedure errors and returns
                            // nothing, so the refresh and close follow any normal return from it.
                            // An exception skips them and reaches the catch in the press handler.
                            CALLAZA_m_DeleteNeodpisuj(CALLAZA_m_ParseInt(this.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), CALLAZA_m_ParseInt(this.CALLAZA_p_ForeignKeysItems.Item(0).CALLAZA_p_Value));
                            this.CALLAZA_p_ParentFormFDPDM.CALLAZA_m_RefreshForm();
                            this.CALLAZA_p_SboForm.Close();
                        }
                        else
                        {
                            this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                        }
                    }
                    else
                    {
                        this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                    }
                }
                else
                {
                    this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
                } 
            }
            else
            {
                this.callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_VymazPohyb_01");
                this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg);
            }
        }
      
        private bool CALLAZA_m_OvereniePlatnostiDatumu(out string callaza_a_sErrorMessage)
        {
            bool callaza_bResult = false;
            callaza_a_sErrorMessage = "";
            CALLAZA_DataSupply clsDataSupply = null;

            try
            {
                // The converted value is the date in the SQL form the templates expect.
                // CALLAZA_m_KontrolaDatumuOdpisov reads its first four characters as the year and
                // the next two as the month.
                string sDatumPohybu = this.CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;
                string sSelect = callaza_i_sDM_SelectOverenieDatumu.Replace("callaza_parameter", sDatumPohybu);
                clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);
                if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
                {
                    string sOverenieDatumu = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Pocet"].CALLAZA_p_Value;

                    // "Pocet" decides the result: "0" gives the _01 message and "1" passes. Any
                    // other value, or no row at all, returns false with an empty message.
                    if (sOverenieDatumu == "0")
                    {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OvereniePlatnostiDatumu_01");
                    }
                    else
                        if (sOverenieDatumu == "1")
                        {
                            callaza_bResult = true;
                            // The recalculation start date is kept only on success.
                            // CALLAZA_m_VypocetNaKarte later passes it to the card procedure.
                            callaza_i_sPrepocitatOd = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["PrepocitatOd"].CALLAZA_p_Value;
                        }
                }
            }

            catch (Exception SysErr)
            {
                // Exceptions are not rethrown. They become the error message, and the method
                // returns false.
                callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OvereniePlatnostiDatumu :: " + SysErr.Message;
            }
            
            finally
            {
                if (clsDataSupply != null)
                clsDataSupply.Dispose();
            }

            return callaza_bResult;
        }

		private bool CALLAZA_m_OverenieDatumovPohybov(out string callaza_a_sErrorMessage, bool callaza_a_bOverDatumPohybu)
		{
			bool callaza_bResult = false;
			callaza_a_sErrorMessage = "";
			CALLAZA_DataSupply clsDataSupply = null;

			try
			{
                string sDatumPohybu = this.CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;
                // This reads the asset key from the parent form, not from the form's foreign-key
                // item. When the movement key is still empty, "-1" is sent in its place.
                string sSelect = callaza_i_sDM_SelectMaximalnyDatumPohybov.Replace("callaza_parameter1", CALLAZA_p_ParentFormFDPDM.CALLAZA_p_IDMajetok.ToString());
                sSelect = sSelect.Replace("callaza_parameter2", (callaza_i_sIDPohyb != "") ? callaza_i_sIDPohyb : "-1");
				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSelect);

				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
                    DateTime dtDatumPohybu = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(sDatumPohybu));
                    DateTime dtMaxDatum = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MaxDatum"].CALLAZA_p_Value));
                    string sNasledujuciPohybDatum=clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value;

                    // The movement date must not be earlier than MaxDatum; a date equal to
                    // MaxDatum passes. An earlier date gives the _01 message.
                    if (dtDatumPohybu >= dtMaxDatum)
                    {
                        // The upper bound applies only when the query returned a next movement
                        // date and the caller asked for it. The movement date may then equal that
                        // date but not fall after it (message _02).
                        if (sNasledujuciPohybDatum!="" & callaza_a_bOverDatumPohybu)
                        {
                            DateTime dtNasledujuciPohybDatum = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToDateTime_orig(clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["DatumPohybu"].CALLAZA_p_Value));
                            if (dtDatumPohybu <= dtNasledujuciPohybDatum)
                            {
                                callaza_bResult = true;
                            }
                            else
					        {
						        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_02");
					        }
                        }
                        else
                        {
                            callaza_bResult = true;
                        }
                    }
                    else
                    {
                        callaza_a_sErrorMessage = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_OverenieDatumovPohybov_01");
                    }
                }
            }

			catch (Exception SysErr)
			{
				callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_OverenieDatumovPohybov :: " + SysErr.Message;
			}
			
			finally
			{
                if (clsDataSupply != null)

                clsDataSupply.Dispose();
			}

			return callaza_bResult;
		}

		private bool CALLAZA_m_KontrolaDatumuOdpisov(out string callaza_a_sErrorMessage)
		{
			bool callaza_bResult = false;
			callaza_a_sErrorMessage = "";
			CALLAZA_DataSupply clsDataSupply = null;
			string sErrText = "";
			string sSeparator = "";

			try
			{
				string sDatumPohybu = this.CALLAZA_p_Items.Item("CALLAZA_EDPOH").CALLAZA_p_ValueConverted;
				// The month's leading zero is removed only when the sole "0" is its first
				// character: "07" becomes "7". "10" and "00" are left as they are. The month text
				// is then put into the error message.
				string sRokPohybu = sDatumPohybu.Substring(0, 4);
				string sMesiacPohybu = sDatumPohybu.Substring(4, 2);
				if (sMesiacPohybu.LastIndexOf("0")==0)
				{
					sMesiacPohybu = sMesiacPohybu.Replace("0","");
				}

				// The template's asset placeholder was already filled during load. With no row
				// returned, the method gives false and an empty message.
				clsDataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectKontrolaDanovychOdpisov);
				if (clsDataSupply.CALLAZA_p_Rows.Count > 0)
				{
					string sRokPoslOdp = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["RokPoslDan"].CALLAZA_p_Value;
					string sMesiacPoslOdp = clsDataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["MesiacPoslDan"].CALLAZA_p_Value;

                    // An empty or "0" month or year counts as no tax depreciation booked yet, and
                    // the check passes.
                    if (((sMesiacPoslOdp != "") && (sMesiacPoslOdp != "0")) && ((sRokPoslOdp != "") && (sRokPoslOdp != "0")))
                    {
                        // The movement must fall after the last depreciated period. If month 5 of
                        // a year is the last one, a movement in month 6 of that year or in any
                        // later year passes, and month 5 or earlier of that year fails. A
                        // non-numeric value makes Convert.ToInt16 throw, and the catch turns that
                        // into the error message.
                        if (((sRokPoslOdp == sRokPohybu) && (Convert.ToInt16(sMesiacPoslOdp) < Convert.ToInt16(sMesiacPohybu))) || (Convert.ToInt16(sRokPoslOdp) < Convert.ToInt16(sRokPohybu)))
                        {
                            callaza_bResult = true;
                        }
                        else
                        {
                            // Placeholders %par1% to %par4% take the movement's month and year,
                            // then the last depreciated month and year.
                            sErrText = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_KontrolaDatumuOdpisov_02");
                            sErrText = sErrText.Replace("%par1%", sMesiacPohybu);
                            sErrText = sErrText.Replace("%par2%", sRokPohybu);
                            sErrText = sErrText.Replace("%par3%", sMesiacPoslOdp);
                            sErrText = sErrText.Replace("%par4%", sRokPoslOdp);
                            // sSeparator is empty on the first message, so it is added only
                            // before any later one.
                            callaza_a_sErrorMessage = callaza_a_sErrorMessage + sSeparator + sErrText;
                            sSeparator = "\r\n\r\n";
                        }
                    }
                    else
                        callaza_bResult = true;
				}
			}

			catch (Exception SysErr)
			{
				callaza_a_sErrorMessage = this.CALLAZA_p_FormName + ".CALLAZA_m_KontrolaDatumuOdpisov: " + SysErr.Message;
			}
			
			finally
			{
                if (clsDataSupply != null)
                clsDataSupply.Dispose();
            }

			return callaza_bResult;
		}

		#endregion
    }
}
