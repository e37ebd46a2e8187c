/*
 * This code drives a card form for one record: it prints labels and reports, calls stored
 * procedures, runs checks, fills the form's movement and depreciation matrices, and saves the
 * card. Label printing picks a template path by template type. The change-protocol report is
 * handed to a worker thread through instance fields. Stored procedures are named from the add-on's
 * prefix namespace and add-on code. The checks and matrix loads read select templates, with the
 * current primary key put in place of "callaza_parameter". Saving uses callaza_i_bUpdateOK and
 * CALLAZA_p_AdditiveValues as shared state, and an update can archive the changed fields first
 * inside a company transaction.
 */
using System;
using System.Collections;
using System.Data;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Form;
using CALLAZA.Base.Record;
using CALLAZA.Base.StoredProcs;
using System.Threading;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// formulář pro zobrazení a editaci karty majetku
    /// </summary>
    public partial class CALLAZA_FDPDM : CALLAZA_Form
	{
        #region CALLAZA_m_Functions

        /// <summary>
        /// tisk etikety majetku
        /// </summary>
        private void CALLAZA_m_TlacEtiketu()
		{
            try
            {
                // Template type "1" prints through CALLAZA_m_TlacEtiketuP with the templates
                // directory. Type "2" prints through CALLAZA_m_TlacEtiketuH with the report
                // directory and the CALLAZA_EPV value. Any other type prints nothing.
                string callaza_loc_sTypSablony = CALLAZA_p_AddOn.CALLAZA_p_TypSablonyTCK;
				//maximální počet znaků výsledného názvu
				int callaza_loc_iMaxLenghtOfNazevKarty = 36;

				//předání hodnot do datové tabulky
				callaza_i_dtTlacHodnoty.Clear();

				// The table is cleared first so that it holds exactly one row, built from the
				// card's CALLAZA_EIC, CALLAZA_ENM and CALLAZA_ECK values. The printing helper gets
				// the whole table.
				DataRow callaza_loc_drNewRow = callaza_i_dtTlacHodnoty.NewRow();

				callaza_loc_drNewRow["IDkarty"] = base.CALLAZA_p_Items.Item("CALLAZA_EIC").CALLAZA_p_Value;
				// maximální počet znaků názvu karty na etiketě je 36
				string callaza_loc_sNazOfKarty = base.CALLAZA_p_Items.Item("CALLAZA_ENM").CALLAZA_p_Value;
				// Example: a 50-character name becomes its first 36 characters, and a name of 36
				// characters or fewer goes through unchanged.
				callaza_loc_drNewRow["NazKarty"] = callaza_loc_sNazOfKarty.Length > callaza_loc_iMaxLenghtOfNazevKarty ? callaza_loc_sNazOfKarty.Substring(0, callaza_loc_iMaxLenghtOfNazevKarty) : callaza_loc_sNazOfKarty;

				callaza_loc_drNewRow["CKkartyDM"] = base.CALLAZA_p_Items.Item("CALLAZA_ECK").CALLAZA_p_Value;

				callaza_i_dtTlacHodnoty.Rows.Add(callaza_loc_drNewRow);

				if(callaza_i_dtTlacHodnoty.Rows.Count > 0)
				{
					string callaza_loc_sFileFullPath = "";
					string callaza_loc_sFileDirectory = "";
					switch (callaza_loc_sTypSablony)
                    {
						case "1":
							callaza_loc_sFileDirectory = CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath;
							if (CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK == "")
                            {
								// If no label is configured, the fixed name INVCSV_S001 is used,
								// looked up in the templates directory.
								callaza_loc_sFileFullPath = "INVCSV_S001";
							}
							else
                            {
								// A configured value that contains a backslash is split into a
								// directory and a file name. The directory is everything up to and
								// including the last backslash, the name is the rest, and the "."
								// plus callaza_i_sFileTypeEtiketyP part is then removed from the
								// name. Example: D:\lbl\card.X with extension field X gives
								// directory D:\lbl\ and name card.
								if (CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK != "" && CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.IndexOf("\\") >= 0)
								{
									callaza_loc_sFileDirectory = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Substring(0, CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.LastIndexOf("\\") + 1);
									callaza_loc_sFileFullPath = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Replace(callaza_loc_sFileDirectory, "");
									callaza_loc_sFileFullPath = callaza_loc_sFileFullPath.Replace("." + callaza_i_sFileTypeEtiketyP, "");
								}
								else
								{
									// Without a backslash the configured value is used as it is,
									// as a file name inside the templates directory.
									callaza_loc_sFileFullPath = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK;
								}
							}
							// A new printing helper is made for each print. It gets the directory,
							// the name without the extension, the extension, the one-row table and
							// the form.
							new CALLAZA_TlacEtikety(CALLAZA_p_Bussiness).CALLAZA_m_TlacEtiketuP(callaza_loc_sFileDirectory, callaza_loc_sFileFullPath, callaza_i_sFileTypeEtiketyP, callaza_i_dtTlacHodnoty, CALLAZA_p_SboForm);
							break;
						case "2":
							callaza_loc_sFileDirectory = CALLAZA_p_AddOn.CALLAZA_p_RptDirectoryPath;
							if (CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK == "")
							{
								// If no label is configured, the fixed name InventuraEtikety is
								// used, looked up in the report directory.
								callaza_loc_sFileFullPath = "InventuraEtikety";
							}
							else
                            {
								if (CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK != "" && CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.IndexOf("\\") >= 0)
								{
									// This is the same split as for type "1", but it removes the
									// callaza_i_sFileTypeEtiketyH extension instead.
									callaza_loc_sFileDirectory = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Substring(0, CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.LastIndexOf("\\") + 1);
									callaza_loc_sFileFullPath = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK.Replace(callaza_loc_sFileDirectory, "");
									callaza_loc_sFileFullPath = callaza_loc_sFileFullPath.Replace("." + callaza_i_sFileTypeEtiketyH, "");
								}
								else
								{
									callaza_loc_sFileFullPath = CALLAZA_p_AddOn.CALLAZA_p_EtiketaPreTCK;
								}
							}
							// CALLAZA_EPV is parsed with CALLAZA_m_ParseInt and passed as the last
							// argument, which only the type "2" path takes.
							new CALLAZA_TlacEtikety(CALLAZA_p_Bussiness).CALLAZA_m_TlacEtiketuH(callaza_loc_sFileDirectory, callaza_loc_sFileFullPath, callaza_i_sFileTypeEtiketyH, callaza_i_dtTlacHodnoty, CALLAZA_p_SboForm, CALLAZA_m_ParseInt(base.CALLAZA_p_Items.Item("CALLAZA_EPV").CALLAZA_p_Value));
							break;
					}
				}
			}
            catch (Exception ex)
            {
                // Any exception here, such as a missing item or a printing failure, is shown in a
                // message box that starts with the form and method name. It is not rethrown.
                base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_TlacEtiketu :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
			{
				// The status bar is cleared in finally, so it is reset after both success and
				// failure.
				base.CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
			}
        }

		/// <summary>
		/// tisk změnového protokolu
		/// </summary>
		private void CALLAZA_m_TlacZmenovyProtokol()
		{
			try
			{
				// The report name, location and parameters are kept in instance fields because the
				// thread entry CALLAZA_m_ThreadTlac takes no arguments and reads them from there.
				// They must stay unchanged until that thread has read them.
				callaza_i_sNameRpt = "InventuraZmenovyProtokol";
				callaza_i_sLocation = "InventuraZmenovyProtokol";

				// A new Hashtable is made on each call, because Hashtable.Add throws on a key that
				// is already present.
				callaza_i_htParams = new Hashtable();

				//@EM		int Požadované id majetku
				callaza_i_htParams.Add("@EM", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				//@Jazyk	nvarchar(2) NULL
				callaza_i_htParams.Add("@Jazyk", CALLAZA_Lang.CALLAZA_p_MessagesLng);

				// "Schema@" carries the database name of the connected SBO company.
				callaza_i_htParams.Add("Schema@", CALLAZA_p_AddOn.CALLAZA_p_SboCompany.CompanyDB);

				Thread CALLAZA_thThread = new Thread(CALLAZA_m_ThreadTlac);
				// SetApartmentState must be called before Start, or it throws. The report is shown
				// on this single-threaded apartment thread, and this method returns right after
				// Start, so the form keeps responding.
				CALLAZA_thThread.SetApartmentState(ApartmentState.STA);
				CALLAZA_thThread.Start();
			}
			catch (Exception e)
			{
				// This catch covers only the setup. Errors raised while the report is shown are
				// caught on the worker thread.
				base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_TlacZmenovyProtokol: " + e.Message, 1, "", "", "");
			}
		}

		/// <summary>
		/// metoda pre thread tlače dokladu
		/// </summary>
		private void CALLAZA_m_ThreadTlac()
		{
			try
			{
				// This runs on the thread started by CALLAZA_m_TlacZmenovyProtokol and reads the
				// three fields it set.
				CALLAZA_ReportView CALLAZA_SkladoveReportView = new CALLAZA_ReportView(CALLAZA_p_AddOn);
				CALLAZA_SkladoveReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt, callaza_i_sLocation, callaza_i_htParams);
			}
			catch (Exception e)
			{
				// The exception must be caught here, because an unhandled exception on a worker
				// thread ends the whole process.
				base.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_ThreadTlac: " + e.Message, 1, "", "", "");
			}
		}

		/// <summary>
		/// tlač plánu odpisovania
		/// </summary>
		private void CALLAZA_m_TlacOdpisovyPlan()
		{
			try
			{
				// A warning from the language resources stays in the status bar while the plan is
				// being produced.
				CALLAZA_p_SboApplication.StatusBar.SetText(CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(base.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_TlacKartaDlhodobehoMajetku_01"), BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);
				CALLAZA_TlacKartaDlhodobehoMajetku tlacKartaMajetku = new CALLAZA_TlacKartaDlhodobehoMajetku(CALLAZA_p_Bussiness);

				// The depreciation kind is "D" when CALLAZA_OTOPD is "1" and "U" for any other
				// value.
				tlacKartaMajetku.CALLAZA_m_TlacKartaOdpisovyPlan(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, callaza_i_sMajetok_Flag, (CALLAZA_p_Items.Item("CALLAZA_OTOPD").CALLAZA_p_Value == "1" ? "D" : "U"));
			}
			catch (Exception e)
			{
				// Unlike the other print methods, errors here go back to the caller without a
				// message box. The status bar is still cleared in finally.
				throw e;
			}
			finally
			{
				CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);
			}
		}

		/// <summary>
		/// vráti inventárne číslo do propojenych formulářů
		/// </summary>
		/// <param name="callaza_a_sDM_Flag">Flag dlhodobeho majetku</param>
		/// <returns>string</returns>
		private string CALLAZA_m_GetInventarneCislo(string callaza_a_sDM_Flag)
		{
			// The result stays empty when the procedure reports an error or returns no rows.
			string callaza_loc_sInventarneCislo = "";

			try
			{
				ArrayList callaza_loc_alParams = new ArrayList();
				callaza_loc_alParams.Add(callaza_a_sDM_Flag);

				// The procedure name is "sp_" plus the prefix namespace plus the add-on code plus
				// "_GetINVCislo". The flag is its only parameter.
				CALLAZA_ResultSP callaza_loc_ret = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetINVCislo", callaza_loc_alParams);

				// Only the third column of the first row is read. Both the error case and the
				// empty-result case fall through to the same message box.
				if (!callaza_loc_ret.CALLAZA_p_IsError && !callaza_loc_ret.CALLAZA_p_IsResultTableNullRows)
				{
					//Definovanie cislovania obstaravania
					callaza_loc_sInventarneCislo = callaza_loc_ret.CALLAZA_p_ResultTable.Rows[0][2].ToString();
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_ret.CALLAZA_p_ErrorDescription, 1, "", "", "");
				}
			}
			catch (Exception e)
			{
				throw e;
			}

			return callaza_loc_sInventarneCislo;
		}

		/// <summary>
		/// Aktivuje importovaný majetok do dlhodobého majetku
		/// </summary>
		/// <param name="callaza_a_sMajetokID">Id majetku</param>
		private void CALLAZA_m_AktivaciaImportMajetku(string callaza_a_sMajetokID)
		{
			try
			{
				// The resource text holds the message, then the first button text, then the second
				// button text, separated by %. It is split from the right: after the last % is the
				// second button text, after the next % from the right is the first button text,
				// and what is left is the message. In both button texts, # becomes &. Example:
				// Go?%Y#es%No gives the message Go?, buttons Y&es and No. Text with no % makes
				// Substring throw, and that exception is rethrown.
				callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_01");
				string callaza_loc_sCaption = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
				callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
				string callaza_loc_sTitle = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
				callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

				// MessageBox returns 1 when the first button is chosen. Only then is the
				// activation procedure called.
				if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_loc_sTitle, callaza_loc_sCaption, "") == 1)
				{
					ArrayList callaza_loc_alParams = new ArrayList();
					// The parameters are the card id and then the add-on code, in that order.
					callaza_loc_alParams.Add(callaza_a_sMajetokID);
					callaza_loc_alParams.Add(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode);

					CALLAZA_ResultSP callaza_loc_ret = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_AktivaciaImportMajetku", callaza_loc_alParams);

					if (callaza_loc_ret.CALLAZA_p_IsError)
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_ret.CALLAZA_p_ErrorDescription, 1, "", "", "");
					}
					else
					{
						// The form is refreshed before the success message so that the message
						// appears over updated data.
						CALLAZA_m_RefreshForm();

						callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_AktivaciaImportMajetku_02");
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
					}
				}

			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Vymaže kartu dlhodobého majetku
		/// </summary>
		/// <param name="callaza_a_sMajetokID">Id majetku</param>
		/// <param name="callaza_a_sLevel">Úroveň majetku</param>
		/// <param name="callaza_loc_sFK">Cudzí kľúč na vyšší level majetku</param>
		/// <returns>Text opravy</returns>
		private string CALLAZA_m_VymazKartuMajetku(int callaza_a_sMajetokID, string callaza_a_sLevel, int callaza_loc_sFK)
		{
			// The method returns the success text from the resources, or an empty string when the
			// procedure reports an error. CALLAZA_m_VymazanieKartyMajetku uses the empty string to
			// detect failure.
			string callaza_loc_sOpravaText = "";

			try
			{
				ArrayList callaza_loc_alParams = new ArrayList();
				callaza_loc_alParams.Add(callaza_a_sMajetokID);
				callaza_loc_alParams.Add(callaza_a_sLevel);
				callaza_loc_alParams.Add(callaza_loc_sFK);
				// The fourth procedure parameter is always an empty string.
				callaza_loc_alParams.Add("");

				CALLAZA_ResultSP callaza_loc_ret = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_DeleteKartaMajetku", callaza_loc_alParams);

				if (!callaza_loc_ret.CALLAZA_p_IsError)
				{
					callaza_loc_sOpravaText = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VymazKartuMajetku_01");
				}
				else
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_ret.CALLAZA_p_ErrorDescription, 1, "", "", "");
				}
			}
			catch (Exception e)
			{
				throw e;
			}

			return callaza_loc_sOpravaText;
		}

		/// <summary>
		/// PRepocita zakladne hodnoty do stapca v matici
		/// </summary>
		/// <param name="callaza_a_sMajetokID">Id dokumetu v matici pohyby</param>
		private void CALLAZA_m_PrepocetCien(string callaza_a_sMajetokID)
		{
			try
			{
				ArrayList callaza_loc_alParams = new ArrayList();
				callaza_loc_alParams.Add(callaza_a_sMajetokID);

				// The procedure's result table is not read here. Only the error flag decides
				// whether a message is shown.
				CALLAZA_ResultSP callaza_loc_ret = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetCenyDM", callaza_loc_alParams);

				if (callaza_loc_ret.CALLAZA_p_IsError)
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_ret.CALLAZA_p_ErrorDescription, 1, "", "", "");
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Vymaže ef. aktiváciu vyzdvihnutú z matice
		/// </summary>
		private void CALLAZA_m_VymazanieKartyMajetku()
		{
			string callaza_loc_sErrorMessage = "";

			// A card without a primary key is not deleted, and the reason from
			// CALLAZA_m_ExistPrimaryKey is shown instead.
			if (CALLAZA_m_ExistPrimaryKey(out callaza_loc_sErrorMessage))
			{
				// This is the same select as in CALLAZA_m_ExistPohybObstaranie. Deletion goes on
				// only when its first value is exactly "0". Any other value, including no rows or
				// an empty string, leads to the _02 message.
				string callaza_loc_sSelect = callaza_i_sDM_SelectAktivaciaObstarania.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				string callaza_loc_sResult = CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_loc_sSelect);

				if (callaza_loc_sResult == "0")
				{
					// The message and the two button texts are split from the resource text in the
					// same way as in CALLAZA_m_AktivaciaImportMajetku.
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VymazanieKartyMajetku_01");
					string callaza_loc_sCaption = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
					callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));
					string callaza_loc_sTitle = callaza_i_sErrMsg.Substring(callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
					callaza_i_sErrMsg = callaza_i_sErrMsg.Substring(0, callaza_i_sErrMsg.LastIndexOf("%"));

					if (CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, callaza_loc_sTitle, callaza_loc_sCaption, "") == 1)
					{
						
						// The card is deleted at level "1" with foreign key 0, and its id is
						// parsed from the primary key item.
						string callaza_loc_sOpravaText = CALLAZA_m_VymazKartuMajetku(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value), "1", 0);
						// An empty text means the procedure failed and its error has already been
						// shown, so the form is left unchanged.
						if (callaza_loc_sOpravaText == "")
						{
							return;
						}

						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sOpravaText, 1, "", "", "");

						// The data supply is reloaded and the matrices are reset before moving to
						// another record, so the deleted card is no longer shown in them.
						base.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
						
						CALLAZA_m_ResetMatrixes();
						
						// The form stays frozen until the later Freeze(false). That covers the
						// click, the move back and the item changes.
						base.CALLAZA_p_SboForm.Freeze(true);
						
						CALLAZA_p_Items.Item("CALLAZA_FO").CALLAZA_m_Click();

						//zmazemu hlavny kluc takze sa posuniem o 1 dozadu
						base.CALLAZA_p_FormDataSupply.CALLAZA_m_MovePrevious();
						
						base.CALLAZA_p_SboForm.Update();
						
						// Items "5" and "CALLAZA_BKK" are enabled again after moving.
						base.CALLAZA_m_SwitchItemEnable("5", true);
						base.CALLAZA_m_SwitchItemEnable("CALLAZA_BKK", true);

						// The label is shown only when CALLAZA_EDVM has a converted value for the
						// record now displayed.
						CALLAZA_p_Items.Item("CALLAZA_LVK").CALLAZA_p_SboItem.Visible = (CALLAZA_p_Items.Item("CALLAZA_EDVM").CALLAZA_p_ValueConverted != "" ? true: false);
						
						base.CALLAZA_p_SboForm.Freeze(false);
					}

				}
				else
				{
					// This message blocks deletion whenever the count is not "0".
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_VymazanieKartyMajetku_02");
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 1, "", "", "");
				}
			}
			else
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorMessage, 1, "", "", "");
			}
		}
		#endregion

		#region CALLAZA_m_Check

		/// <summary>
		/// skontroluje, či existuje hlavička obstarania
		/// </summary>
		/// <param name="callaza_a_sErrorMessage"></param>
		/// <returns></returns>
		private bool CALLAZA_m_ExistHeader(out string callaza_a_sErrorMessage)
		{
			bool callaza_loc_bExistHeader = false;

			callaza_a_sErrorMessage = "";
			// The first column of the first row is a code. "0" gives message _01 and false, "1"
			// gives true, and any other value gives message _02 and false.
			string callaza_loc_sSelect = callaza_i_sDM_SelectHeader.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			CALLAZA_DataSupply callaza_loc_dsResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);

			// With no rows the result is false and the error message stays empty.
			if (callaza_loc_dsResult.CALLAZA_p_Rows.Count > 0)
			{
				string callaza_loc_sResult = callaza_loc_dsResult.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;

				if (callaza_loc_sResult == "0")
				{
					callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ExistHeader_01");
				}
				else if (callaza_loc_sResult == "1")
				{
					callaza_loc_bExistHeader = true;
				}
				else if (callaza_loc_sResult != "1" || callaza_loc_sResult != "0")
				{
					callaza_a_sErrorMessage = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, base.CALLAZA_p_FormName, "CALLAZA_m_ExistHeader_02");
				}
			}

			// The data supply is disposed after its value has been read. This happens on each path
			// that returns normally.
			callaza_loc_dsResult.Dispose();

			return callaza_loc_bExistHeader;
		}

		/// <summary>
		/// Overí, či nejaký pohyb nezasiahol na stranu obstarania v určitom období
		/// </summary>
		private bool CALLAZA_m_ExistPohybObstaranie()
		{
			// The result is true when the first value is anything other than "0", including an
			// empty string. No rows gives false.
			bool callaza_loc_bExistPohyb = false;
			string callaza_loc_sSelect = callaza_i_sDM_SelectAktivaciaObstarania.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			CALLAZA_DataSupply callaza_loc_dsResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);

			if (callaza_loc_dsResult.CALLAZA_p_Rows.Count > 0)
			{
				if (callaza_loc_dsResult.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
				{
					callaza_loc_bExistPohyb = true;
				}
			}

			callaza_loc_dsResult.Dispose();

			return callaza_loc_bExistPohyb;
		}

		/// <summary>
		/// Overí, či nejaký pohyb nezasiahol na stranu zaradenia v určitom období
		/// </summary>
		private bool CALLAZA_m_ExistPohybZaradenie()
		{
			bool callaza_loc_bExistPohyb = false;
			// This follows the same rule as CALLAZA_m_ExistPohybObstaranie, using the
			// callaza_i_sDM_SelectAktivaciaZaradenia select.
			string callaza_loc_sSelect = callaza_i_sDM_SelectAktivaciaZaradenia.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			CALLAZA_DataSupply callaza_loc_dsResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);

			if (callaza_loc_dsResult.CALLAZA_p_Rows.Count > 0)
			{
				if (callaza_loc_dsResult.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
				{
					callaza_loc_bExistPohyb = true;
				}
			}

			callaza_loc_dsResult.Dispose();

			return callaza_loc_bExistPohyb;
		}

		/// <summary>
		/// Overí, či nejaký pohyb nezasiahol na stranu vyradenia v určitom období
		/// </summary>
		private bool CALLAZA_m_ExistPohybVyradenie()
		{
			bool callaza_loc_bExistPohyb = false;
			// This follows the same rule as CALLAZA_m_ExistPohybObstaranie, using the
			// callaza_i_sDM_SelectAktivaciaVyradenia select.
			string callaza_loc_sSelect = callaza_i_sDM_SelectAktivaciaVyradenia.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			CALLAZA_DataSupply callaza_loc_dsResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);

			if (callaza_loc_dsResult.CALLAZA_p_Rows.Count > 0)
			{
				if (callaza_loc_dsResult.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value != "0")
				{
					callaza_loc_bExistPohyb = true;
				}
			}

			callaza_loc_dsResult.Dispose();

			return callaza_loc_bExistPohyb;
		}

		/// <summary>
		/// Overí, či existuje zaúčtovanie pohybu na strane zaradenia
		/// </summary>
		private bool CALLAZA_m_ExistZauctovaneZaradenie()
		{
			bool callaza_loc_bExist = false;
			// The variable starts as null so that finally can tell whether the data supply was
			// ever created before disposing it.
			CALLAZA_DataSupply callaza_loc_dsResult = null;

			try
			{
				string callaza_loc_sSelect = callaza_i_sDM_SelectZauctovaneZaradenie.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				callaza_loc_dsResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);

				if (callaza_loc_dsResult.CALLAZA_p_Rows.Count > 0)
				{
					// Only the exact value "1" counts as posted. For example, "2" or no rows gives
					// false.
					if (callaza_loc_dsResult.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
					{
						callaza_loc_bExist = true;
					}
				}
			}
			catch(Exception e)
            {
				throw e;
            }
			finally
            {
				if (callaza_loc_dsResult != null)
				{
					callaza_loc_dsResult.Dispose();
				}
			}
			return callaza_loc_bExist;
		}

		/// <summary>
		/// Overí, či existuje zaúčtovanie pohybu na strane vyradenia
		/// </summary>
		private bool CALLAZA_m_ExistZauctovaneVyradenie()
		{
			bool callaza_loc_bExist = false;
			// The variable starts as null so that finally disposes the data supply only if the
			// query returned one.
			CALLAZA_DataSupply callaza_loc_dsResult = null;

			try
			{
				string callaza_loc_sSelect = callaza_i_sDM_SelectZauctovaneVyradenie.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				callaza_loc_dsResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);

				if (callaza_loc_dsResult.CALLAZA_p_Rows.Count > 0)
				{
					// Only the exact value "1" counts as posted, as in
					// CALLAZA_m_ExistZauctovaneZaradenie.
					if (callaza_loc_dsResult.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
					{
						callaza_loc_bExist = true;
					}
				}
			}
			catch(Exception e)
            {
				throw e;
            }
			finally
            {
				if (callaza_loc_dsResult != null)
				{
					callaza_loc_dsResult.Dispose();
				}
			}
			return callaza_loc_bExist;
		}

		/// <summary>
		/// Overí, či je daný pohyb na karte zaúčtovaný
		/// </summary>
		private bool CALLAZA_m_ExistZauctovanyPohyb(string callaza_a_sPohybID)
		{
			bool callaza_loc_bExist = false;
			CALLAZA_DataSupply callaza_loc_dsResult = null;

			try
			{
				// This select has two placeholders: callaza_parameter1 takes the card id and
				// callaza_parameter2 takes the movement id.
				string callaza_loc_sSelect = callaza_i_sSelectZauctovanyPohyb.Replace("callaza_parameter1", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				callaza_loc_sSelect = callaza_loc_sSelect.Replace("callaza_parameter2", callaza_a_sPohybID);
				callaza_loc_dsResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);

				if (callaza_loc_dsResult.CALLAZA_p_Rows.Count > 0)
				{
					// The result is true only for the exact value "1". Disposal in finally also
					// runs when the query throws.
					if (callaza_loc_dsResult.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value == "1")
					{
						callaza_loc_bExist = true;
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (callaza_loc_dsResult != null)
				{
					callaza_loc_dsResult.Dispose();
				}
			}
			return callaza_loc_bExist;
		}

		/// <summary>
		/// Zistí zostavajúcu ne zaúčtovanú obstaravaciu cenu v om. a aktivná strane
		/// </summary>
		private float CALLAZA_m_GetObstaravaciaCena()
		{
			// The result stays 0 when the select returns no rows.
			float callaza_loc_fObstaravaciaCena = 0;
			CALLAZA_DataSupply callaza_loc_dsResult = null;

			try
			{
				string callaza_loc_sSelect = callaza_i_sDM_SelectObstaravaciaCena.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				
				callaza_loc_dsResult = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_loc_sSelect);

				if (callaza_loc_dsResult.CALLAZA_p_Rows.Count > 0)
				{
					string callaza_loc_sResult = callaza_loc_dsResult.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
					// The value is returned as a float, which keeps about seven significant
					// digits. For example, 1234567.89 is stored as 1234567.875.
					callaza_loc_fObstaravaciaCena = CALLAZA_m_ParseFloat(callaza_loc_sResult);
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				if (callaza_loc_dsResult != null)
				{
					callaza_loc_dsResult.Dispose();
				}
			}
			return callaza_loc_fObstaravaciaCena;
		}

		#endregion

		#region CALLAZA_m_TabPohybyNaKarte

		/// <summary>
		/// Načita všetko ohľadom pohybov na karte
		/// </summary>
		private void CALLAZA_m_HandlePohybyNaKarte()
		{
			// Nothing is loaded for a card whose primary key is still empty.
			if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
			{
				CALLAZA_Matrix callaza_loc_cMatrixPohyb = CALLAZA_p_Matrixes.Item(callaza_i_sMatrixPOH);
				// The matrix is cleared and its enabled state is set before the rows are reloaded
				// from the select.
				callaza_loc_cMatrixPohyb.CALLAZA_m_Clear();
				CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_cMatrixPohyb);

				CALLAZA_p_SboForm.Freeze(true);

				string callaza_loc_sSelect = callaza_i_sDM_SelectPohybyNaKarte.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				callaza_loc_cMatrixPohyb.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_sSelect);

				// Currency code columns are added after the data has been loaded. The call gets
				// the shared column array callaza_i_aCols by ref, so it can replace that array,
				// along with the accuracy and the currency-position settings.
				CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns(callaza_i_sMatrixPOH, CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

				callaza_loc_cMatrixPohyb.CALLAZA_m_SelectionModeAuto();
				callaza_loc_cMatrixPohyb.CALLAZA_m_Update();
				CALLAZA_p_SboForm.Freeze(false);
			}
		}

		#endregion

		#region CALLAZA_m_TabDanoveOdpisy

		/// <summary>
		/// This takes the same steps as CALLAZA_m_HandlePohybyNaKarte, for matrix
		/// callaza_i_sMatrixPUDO with the callaza_i_sDM_SelectDanoveOdpisy select. Nothing is
		/// loaded while the primary key is empty.
		/// </summary>
		private void CALLAZA_m_HandleDanoveOdpisy()
		{
			if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
			{
				CALLAZA_Matrix callaza_loc_cMatrix = CALLAZA_p_Matrixes.Item(callaza_i_sMatrixPUDO);
				callaza_loc_cMatrix.CALLAZA_m_Clear();
				CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_cMatrix);

				CALLAZA_p_SboForm.Freeze(true);

				string callaza_loc_sSelect = callaza_i_sDM_SelectDanoveOdpisy.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				callaza_loc_cMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_sSelect);

				CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns(callaza_i_sMatrixPUDO, CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

				callaza_loc_cMatrix.CALLAZA_m_SelectionModeAuto();
				callaza_loc_cMatrix.CALLAZA_m_Update();
				CALLAZA_p_SboForm.Freeze(false);
			}
		}

		#endregion

		#region CALLAZA_m_TabUtvarovyOdpisy

		/// <summary>
		/// This takes the same steps as CALLAZA_m_HandlePohybyNaKarte, for matrix
		/// callaza_i_sMatrixPUUO with the callaza_i_sDM_SelectUctovneOdpisy select.
		/// </summary>
		private void CALLAZA_m_HandleUctovneOdpisy()
		{
			if (CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value != "")
			{
				CALLAZA_Matrix callaza_loc_cMatrix = CALLAZA_p_Matrixes.Item(callaza_i_sMatrixPUUO);
				callaza_loc_cMatrix.CALLAZA_m_Clear();
				CALLAZA_p_Matrixes.CALLAZA_m_SwitchMatrixEnable(callaza_loc_cMatrix);

				CALLAZA_p_SboForm.Freeze(true);

				string callaza_loc_sSelect = callaza_i_sDM_SelectUctovneOdpisy.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
				callaza_loc_cMatrix.CALLAZA_m_SetMatrixFromDataSupply(callaza_loc_sSelect);

				CALLAZA_p_Bussiness.CALLAZA_m_PridajKodMenyColumns(callaza_i_sMatrixPUUO, CALLAZA_p_Matrixes, ref callaza_i_aCols, callaza_i_iAccuracy, callaza_i_bDisplayCurrencyontheRight);

				callaza_loc_cMatrix.CALLAZA_m_SelectionModeAuto();
				callaza_loc_cMatrix.CALLAZA_m_Update();
				CALLAZA_p_SboForm.Freeze(false);
			}
		}
        #endregion

        #region CALLAZA_m_FormProcessing

        /// <summary>
        /// aktualizuje kartu majetku
        /// </summary>
        private void CALLAZA_m_AktualizujKartuMajetku()
		{
			// callaza_i_bUpdateOK is reset at entry and set to true only after the record update
			// call, so a caller reading it sees false after a validation failure, an archive error
			// or an exception.
			try
			{
                callaza_i_bUpdateOK = false;

                string callaza_loc_sErrorText = "";

				// Mandatory items are tested first. If any is missing, its text is shown and
				// nothing is archived or saved.
				if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_loc_sErrorText))
                {
                    bool hasError = false;
                    // When change recording is on, a change to CALLAZA_EKUM or CALLAZA_EKOZ is
                    // archived before the card is saved; the flag is 1 for CALLAZA_EKUM only, 2
                    // for CALLAZA_EKOZ only and 3 for both.
                    if (CALLAZA_p_AddOn.CALLAZA_p_ZaznamenavatZmeny)
                    {
                        string priznZmeny = "";
                        if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKUM") && CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKOZ"))
                            priznZmeny = "3";
                        else if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKOZ"))
                            priznZmeny = "2";
                        else if (CALLAZA_p_ItemsChanged.CALLAZA_m_Contains("CALLAZA_EKUM"))
                            priznZmeny = "1";

                        if (priznZmeny != "")
                        {                         
                            ArrayList pars = new ArrayList();
                            // The card id is parsed to an int, as the archive procedure's first
                            // parameter.
                            pars.Add(CALLAZA_m_ParseInt(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value));
                            pars.Add("1");  //1-editacia, 2-blok
                            pars.Add("");
                            // This parameter is the current user's signature followed by two
                            // column names, all comma-separated.
                            pars.Add(CALLAZA_p_SboCompany.UserSignature.ToString() + ",U_CALLAZA_POH,U_CALLAZA_PPRIZN");
                            // The additive values are cleared and then hold only the change flag
                            // U_CALLAZA_IAKC, so the flag is written by the record update below.
                            CALLAZA_p_AdditiveValues.Clear();                            
                            CALLAZA_p_AdditiveValues.CALLAZA_m_Add("U_CALLAZA_IAKC", callaza_i_sUserTableName, "U_CALLAZA_IAKC", priznZmeny);
                            
                            // The transaction is opened only when there is a change to archive, so
                            // the archive and the update are committed together. When there is
                            // nothing to archive, the update runs outside a transaction.
                            CALLAZA_p_SboCompany.StartTransaction();
                            CALLAZA_ResultSP ret = CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_Archivacia", pars);
                            if (ret.CALLAZA_p_IsError)
                            {
                                hasError = true;
                                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ret.CALLAZA_p_ErrorDescription, 1, "", "", "");
                            }
                        }
                    }

                    // If archiving failed, the card is not updated and callaza_i_bUpdateOK stays
                    // false, so an edit is never saved without its archive record.
                    if (!hasError)
                    {
                        // Only the changed items and the additive values are written, keyed by the
                        // current primary key.
                        CALLAZA_RecordResult callaza_loc_rr = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);
                        if (callaza_loc_rr.CALLAZA_p_IsError)
                        {
                            hasError = true;
                            CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_rr.CALLAZA_p_ErrorDescription, 1, "", "", "");
                        }
                        else
                            callaza_i_bUpdateOK = true;
                    }

                    // The commit happens only if a transaction is open and both steps succeeded.
                    // On any error the transaction is still open, and the finally block rolls it
                    // back.
                    if (CALLAZA_p_SboCompany.InTransaction && !hasError)
                        CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);

                    if (!hasError)
                    {
                        // After a successful save, the data supply and the current item values are
                        // reloaded, and all toolbar icons are enabled.
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
                        CALLAZA_p_SboForm.Freeze(true);
                        CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshCurrentItemsValues();
                        CALLAZA_p_SboForm.Freeze(false);
                        CALLAZA_p_SboForm.Update();
                        CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
                    }
                }
                else
                {
                    CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorText, 1, "", "", "");
                }
			}
			catch (Exception e)
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(base.CALLAZA_p_FormName + ".CALLAZA_m_AktualizujKartuMajetku():: " + e.Message, 1, "", "", "");
			}
            finally
            {
                //nastalo vynimka a robi sa transaction, tak sa to rozbije
                if (CALLAZA_p_SboCompany.InTransaction)
                    CALLAZA_p_SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
            }
        }

		/// <summary>
		/// Pridá kartu majetku s ašpoň jedným pohybom
		/// </summary>
		private void CALLAZA_m_PridajKartuMajetku()
		{
			// Unlike the update, this method has no try/catch, so exceptions from the save reach
			// the caller with callaza_i_bUpdateOK still false.
			callaza_i_bUpdateOK = false;
			string callaza_loc_sErrorText = "";

			if (CALLAZA_p_FormDataProcess.CALLAZA_m_TestMandatoryItems(out callaza_loc_sErrorText))
			{
				// CALLAZA_EOCM is read here only for its conversion; the result is discarded.
				_ = CALLAZA_p_Items.Item("CALLAZA_EOCM").CALLAZA_p_ValueConverted;

				// A new card is always saved with U_CALLAZA_STAT set to "1".
				CALLAZA_p_AdditiveValues.CALLAZA_m_Add("CALLAZA_STAT", callaza_i_sUserTableName, "U_CALLAZA_STAT", "1");
				// Items changed come from CALLAZA_p_Items, and the additive values include the
				// status set just above.
				CALLAZA_RecordResult callaza_loc_rr = CALLAZA_p_FormDataProcess.CALLAZA_m_RecordUpdate(callaza_i_sUserTableName, CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value, CALLAZA_p_Items.CALLAZA_p_ItemsChanged, CALLAZA_p_AdditiveValues);

				if (callaza_loc_rr.CALLAZA_p_IsError)
				{
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_rr.CALLAZA_p_ErrorDescription, 1, "", "", "");
				}
				else
				{
					callaza_i_bUpdateOK = true;

					// The additive values are cleared after a successful save so that the status
					// value is not sent again with a later save.
					CALLAZA_p_AdditiveValues.Clear();

					// The form switches to OK mode before it reloads and moves to the last record
					// of the data supply.
					CALLAZA_m_ModeOk();
					CALLAZA_m_SwitchToolBarIcons(true, true, true, true, true, true, true);
					CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshDataSupply();
					CALLAZA_p_SboForm.Freeze(true);
					CALLAZA_p_FormDataSupply.CALLAZA_m_MoveLast();
					CALLAZA_p_SboForm.Freeze(false);
					CALLAZA_p_SboForm.Update();
				}
			}
			else
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_loc_sErrorText, 1, "", "", "");
			}
		}

		#endregion
	}
}
