/*
 * Reverses a posted depreciation row picked in one of two matrices on the asset form, and decides
 * whether a partial disposal form may be opened. The type is tax ("D", PUDO matrix) or accounting
 * ("U", PUUO matrix). The handler checks the row with templated queries, then asks the user to
 * confirm or posts a reversing journal entry. It then flags the row as not posted and may
 * recalculate prices, all inside one company transaction. It first stores the depreciation ID,
 * asset ID, column prefix and the cost-centre split table in instance fields, which the posting
 * method reads later. The partial disposal entry point runs a chain of query checks before it
 * stores the asset identity and opens its form.
 */
using System;
using SAPbouiCOM;
using SAPbobsCOM;
using System.Data;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.Utils;
using CALLAZA.Base.DataBinding;
using CALLAZA.Base.DataBinding.Interfaces;
using static CALLAZA.Base.CALLAZA_Lang;
using static CALLAZA.Base.CALLAZA_Utils;
using static CALLAZA.Base.DataBinding.CALLAZA_UDODFormTableRowBinder;
using CALLAZA.Base.JournalEntries;
using CrystalDecisions.CrystalReports.Engine;


namespace CALLAZA.MAJETOK {
    public partial class CALLAZA_FDPDM : CALLAZA_Form {
		/// <summary>
		/// The matrix is chosen by item UID. The type is "D" or "U". An empty posting date means
		/// the date is taken from the row, and a series of -1 means the configured series is used.
		/// The posting flag chooses between posting a journal entry and opening CALLAZA_FDSTO
		/// without posting.
		/// </summary>
		public void CALLAZA_m_HandleStornoOdpisu(string callaza_a_sItemUID, string callaza_a_sOdpisTyp, bool callaza_a_bPrepocetCien, string callaza_a_sDatumUctovania, int callaza_a_iSeries, bool callaza_a_bUctovat) {
			Matrix callaza_l_sboMatrix = null;	// An user table row compound as a Matrix row
			int callaza_l_iMatrixRow = 0;		// A matrix row to work with
			// The field is cleared on entry, so an early exit leaves no depreciation ID from an
			// earlier call in it.
			callaza_i_sIDOdpis = "";			// ID Odpisu pre Storno Odpisu
			DateTime callaza_l_dtDatumUctovania;							// datum uctovania storna
			string callaza_l_sDatumUctovania = "";
			string callaza_l_sSelect = "";
			System.Data.DataTable callaza_l_dtHodnoty = null;				// ucty a sumy odpisu
			string callaza_l_sPoznamka = "";
			CALLAZA_DataSupply callaza_l_DataSupply = null;						// parametre uctovania
			bool callaza_l_bCostingCodeMD = false;
			bool callaza_l_bCostingCodeDAL = false;
			bool callaza_l_bProjectCodeMD = false;
			bool callaza_l_bProjectCodeDAL = false;
			string callaza_l_sRef1 = "";
			int callaza_l_iSeries = 0;

			try {
				//Cielova matrix, ktora sa bude spracovavat
				callaza_i_sPrefix = "";
				switch (callaza_a_sItemUID) {
					case callaza_i_sMatrixPUDO:										// storno Dane
						callaza_l_sboMatrix = callaza_i_sboMatrixPUDO;
						callaza_l_iMatrixRow = callaza_i_iMatrixRowPUDO;
						callaza_i_sPrefix = "DO";
						break;
					case callaza_i_sMatrixPUUO:										// storno Ucto
						callaza_l_sboMatrix = callaza_i_sboMatrixPUUO;
						callaza_l_iMatrixRow = callaza_i_iMatrixRowPUUO;
						callaza_i_sPrefix = "UO";
						break;
				}
				// The stored row index is 0 when nothing is selected, and that is also reported
				// with message _02.
				if (callaza_l_iMatrixRow > 0) {										// ak je vybrany riadok...
					// An empty Col2 on the chosen row stops the reversal with the same message
					// _02.
					if (CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_l_sboMatrix, callaza_i_sPrefix + "Col2", callaza_l_iMatrixRow) != "") {								// ak je vyplnene INT_ID, ...
						// Col10 is compared after ToUpper, so "true" and "True" both count as
						// posted. Otherwise a type-specific message is shown: _08 for tax, _03 for
						// accounting.
						if (CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_l_sboMatrix, callaza_i_sPrefix + "Col10", callaza_l_iMatrixRow).ToUpper() == "TRUE") {	// ... ak je zaujúčtované...
							// Set only by the user's confirmation or by the posting flag; it
							// decides whether anything is written.
							bool callaza_l_bContinue = false;
							switch(callaza_a_sOdpisTyp) {
								case "D":
									callaza_i_sIDOdpis = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_l_sboMatrix, callaza_i_sPrefix + "Col1", callaza_l_iMatrixRow);				// poznačme si ID vybraného odpisu
									callaza_i_sIDMajetok = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;																			// ID Majetku

									// The placeholders are filled by plain string replacement:
									// parameter1 gets the asset ID and parameter2 gets the
									// depreciation ID.
									callaza_l_sSelect = callaza_i_sDM_SelectStornoDONasledujuce.Replace("callaza_parameter1", callaza_i_sIDMajetok);
									callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_i_sIDOdpis);
									// Only the exact result "0" lets the tax reversal go on. Any
									// other value, including an empty result, shows message _10.
									if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")										// ak to nie je posledný správny riadok
									{
										callaza_l_sSelect = callaza_i_sDM_SelectStornoDODatumOverenie.Replace("callaza_parameter1", callaza_i_sIDMajetok);
										callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_i_sIDOdpis);
										// The date check must return "1". Any other value shows
										// message _11 and nothing is changed.
										if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "1")										// ak je dátum overenia odpočítaný od posledného odpisu v tom istom roku, 1=nemá zmysel začínať
										{
											callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_01");
											// MessageBox returns 1 for the first button (OK), so
											// Cancel or closing the box leaves the row untouched.
											callaza_l_bContinue = (CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel) == 1);
											if (callaza_l_bContinue)
											{
												// A tax reversal posts no journal entry. The
												// transaction only groups the flag reset and the
												// optional price recalculation, so the catch block
												// can roll both back together.
												CALLAZA_p_SboCompany.StartTransaction();
												CALLAZA_m_NastavPriznakNEZauctovane(callaza_i_sIDMajetok, callaza_i_sIDOdpis, callaza_a_sOdpisTyp);			// nastav v odpisoch priznak NEZauctovane
												if (callaza_a_bPrepocetCien){									// ak je chceckbox z formulara dostupny a je nastaveny
													CALLAZA_m_PrepocetCien(callaza_i_sIDMajetok);					// vykonaj prepocet cien
												}
												CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
												callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_07");
												CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
												// The form is reloaded after the commit, so the
												// matrix shows the reset flag.
												CALLAZA_m_RefreshForm();	// refresh form (aby nebola vybrana posledna odpisana polozka)

											}
										}
										else
										{
											callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_11");
											CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
										}
									}
									else
									{
										callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_10");
										CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
									}
									break;
								// This guarded case must stay above the plain "U" case. When both
								// the system-currency record keeping and the editing block are
								// enabled, an accounting reversal is refused with message _12.
								case "U" when(CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM && CALLAZA_p_AddOn.CALLAZA_p_BlockSystemCurrencyEditing):
									CALLAZA_p_SboApplication.MessageBox(CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_12"));
									break;
								case "U":
									callaza_i_sIDOdpis = CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_l_sboMatrix, callaza_i_sPrefix + "Col1", callaza_l_iMatrixRow);				// poznačme si ID vybraného odpisu
									callaza_i_sIDMajetok = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;																			// ID Majetku

									// The row date in Col3 is converted from SAP to SQL format. A
									// passed date is used unchanged, so callers must already
									// supply it in that SQL format.
									if (callaza_a_sDatumUctovania == "") {				// datum uctovania z vybraneho riadku
										callaza_l_sDatumUctovania = CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSapToSql(CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_l_sboMatrix, callaza_i_sPrefix + "Col3", callaza_l_iMatrixRow), "", CALLAZA_p_SboCompany);
									} else {
										callaza_l_sDatumUctovania = callaza_a_sDatumUctovania;
									}
									// The SQL date is turned into its separated form before
									// parsing. The unparsed string is still needed later for the
									// cost-centre split query.
									callaza_l_dtDatumUctovania = CALLAZA_m_ParseDateTime(CALLAZA_p_Bussiness.CALLAZA_m_ConvertDateSqlToSqlSeparated(callaza_l_sDatumUctovania));

									callaza_l_sSelect = callaza_i_sDM_SelectStornoUONasledujuce.Replace("callaza_parameter1", callaza_i_sIDMajetok);
									callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_i_sIDOdpis);
									// These are the same checks as for tax, using the UO queries:
									// the first must give "0" (else _04) and the date check "1"
									// (else _05).
									if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "0")
									{
										callaza_l_sSelect = callaza_i_sDM_SelectStornoUODatumOverenie.Replace("callaza_parameter1", callaza_i_sIDMajetok);
										callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_i_sIDOdpis);
										if (CALLAZA_p_Bussiness.CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSelect) == "1")
										{
											// When the journal entry permission check returns
											// false, this method does nothing further except the
											// selection cleanup.
											if (CALLAZA_p_Bussiness.CALLAZA_m_ObjectPermission("oJournalEntries", true))
											{
												// The user is asked to confirm only when no journal
												// entry is to be posted. With posting enabled the
												// reversal continues without a prompt.
												if (!callaza_a_bUctovat)
												{
													callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_01");
													callaza_l_bContinue = (CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg, 2, CALLAZA_p_Bussiness.CALLAZA_p_MessageOK, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel) == 1);
												}
												else
												{
													callaza_l_bContinue = true;
												}
												if (callaza_l_bContinue && callaza_a_bUctovat)
												{
													callaza_l_sSelect = callaza_i_sDM_SelectStornoUOOdpisUcty.Replace("callaza_parameter1", callaza_i_sIDMajetok);
													callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_i_sIDOdpis);
													// Only Rows[0] of this table is used. An empty
													// result makes the Rows[0] access throw, which the
													// catch block reports as message _09 with a
													// rollback.
													callaza_l_dtHodnoty = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelect);

													// parametre uctovania
													callaza_l_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_i_sSelectParametreUctovania);
													// With no parameter row, all four dimension flags
													// stay false, Ref1 stays empty and the series stays
													// 0. In that case even an explicitly passed series
													// is ignored.
													if (callaza_l_DataSupply.CALLAZA_p_Rows.Count > 0)
													{
														if (callaza_l_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSM"].CALLAZA_p_Value == "Y") { callaza_l_bCostingCodeMD = true; }
														if (callaza_l_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HSD"].CALLAZA_p_Value == "Y") { callaza_l_bCostingCodeDAL = true; }
														if (callaza_l_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPM"].CALLAZA_p_Value == "Y") { callaza_l_bProjectCodeMD = true; }
														if (callaza_l_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_HPD"].CALLAZA_p_Value == "Y") { callaza_l_bProjectCodeDAL = true; }
														callaza_l_sRef1 = callaza_l_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["CALLAZA_ER1"].CALLAZA_p_Value;
														// Example: a series argument of -1 and "Seria" =
														// "12" give 12, while an argument of 5 gives 5
														// whatever the setting holds.
														if (callaza_a_iSeries == -1) {
															callaza_l_iSeries = CALLAZA_m_ParseInt(callaza_l_DataSupply.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Seria"].CALLAZA_p_Value);
														} else {
															callaza_l_iSeries = callaza_a_iSeries;
														}
													}

													// pomerne uctovanie na strediska
													callaza_i_bStrediskoJePPR = false;
													// Both fields are reset before every posting,
													// because the posting method reads them and must not
													// reuse a split table from an earlier asset.
													callaza_i_dtOdpisPomerny = null;
													// The split by cost centres is used only when
													// multiple dimensions are off ("N") and the posting
													// setting "PomerneUctovanieSTR" is "Y".
													if (CALLAZA_p_Bussiness.CALLAZA_m_GetOADM("UseMltDims") == "N" && CALLAZA_p_Bussiness.CALLAZA_m_GetNastaveniaUctovania("PomerneUctovanieSTR") == "Y")
													{
														callaza_i_bStrediskoJePPR = CALLAZA_p_Bussiness.CALLAZA_m_StrediskoJePPR(CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
														if (callaza_i_bStrediskoJePPR)
														{
															// The split query gets the depreciation ID, the
															// asset ID and the SQL posting date.
															string callaza_l_sSelectPomerny = callaza_i_sSelectOdpisPomerny.Replace("callaza_IdOdpisu", callaza_i_sIDOdpis);
															callaza_l_sSelectPomerny = callaza_l_sSelectPomerny.Replace("callaza_parameter", callaza_i_sIDMajetok);
															callaza_l_sSelectPomerny = callaza_l_sSelectPomerny.Replace("callaza_DatumUctovania", callaza_l_sDatumUctovania);
															callaza_i_dtOdpisPomerny = CALLAZA_p_Bussiness.CALLAZA_m_GetDataTable(callaza_l_sSelectPomerny);
														}
													}

													// The memo is the inventory number plus " - Storno:
													// " plus Col5 of the row. The posting method cuts it
													// to at most 50 characters.
													callaza_l_sPoznamka = CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value + " - Storno: " + CALLAZA_p_Bussiness.CALLAZA_m_GetMatrixCellValue(callaza_l_sboMatrix, callaza_i_sPrefix + "Col5", callaza_l_iMatrixRow);
													callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_06");
													// The warning stays in the status bar while posting
													// runs, and the finally block clears it.
													CALLAZA_p_SboApplication.StatusBar.SetText(callaza_i_sErrMsg, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Warning);

													// The order inside the transaction is: journal
													// entry, flag reset, price recalculation, deletion
													// of the cost-centre rows, then commit. An exception
													// at any step lands in the catch block, which rolls
													// the whole transaction back.
													CALLAZA_p_SboCompany.StartTransaction();
													CALLAZA_m_ZauctujJournalEntriesStorno(callaza_l_bCostingCodeMD, callaza_l_bCostingCodeDAL, callaza_l_bProjectCodeMD, callaza_l_bProjectCodeDAL, callaza_l_sRef1, callaza_l_dtHodnoty.Rows[0], callaza_l_dtDatumUctovania, callaza_l_sPoznamka, callaza_l_iSeries);
													CALLAZA_m_NastavPriznakNEZauctovane(callaza_i_sIDMajetok, callaza_i_sIDOdpis, callaza_a_sOdpisTyp);			// nastav v odpisoch priznak NEZauctovane
													if (callaza_a_bPrepocetCien){									// ak je chceckbox z formulara dostupny a je nastaveny
														CALLAZA_m_PrepocetCien(callaza_i_sIDMajetok);					// vykonaj prepocet cien
													}
													CALLAZA_m_DeleteRozpisUctovaniaNaStrediska();
													CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
													callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_07");
													CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
													CALLAZA_m_RefreshForm();	// refresh form (aby nebola vybrana posledna odpisana polozka)
												}
												else if (callaza_l_bContinue)
												{
													// Without posting, CALLAZA_FDSTO is opened with this
													// form passed in, and nothing is written here.
													CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDSTO", this, true);		// storno Odpisu bez účtovania
												}
											}
										}
										else
										{
											callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_05");
											CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
										}
									}
									else
									{
										callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_04");
										CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
									}
									break;
							};
						}
						else
						{
							switch(callaza_a_sOdpisTyp) {
								case "D":
									callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_08");
									break;
								case "U":
									callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_03");
									break;
							}
							CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
						}
					}
					else
					{
						callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_02");
						CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
					}
				}
				else
				{
					callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_02");
					CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
				}

				//  Vynulovanie vyberu vo formulari
				switch(callaza_a_sItemUID) {
					case callaza_i_sMatrixPUDO:		// storno Dane
						callaza_i_sboMatrixPUDO.ClearSelections();
						callaza_i_iMatrixRowPUDO = 0;
						break;
					case callaza_i_sMatrixPUUO when (callaza_a_bUctovat):     // storno Ucto
						callaza_i_sboMatrixPUUO.ClearSelections();
						callaza_i_iMatrixRowPUUO = 0;
						break;
					case callaza_i_sMatrixPUUO when (!callaza_a_bUctovat):     // storno Odpisu bez účtovania
						break;
				}
			}
			catch( Exception ex ) {
				// All failures end here: query errors, an empty value table and journal entry
				// errors. The message is _09 followed by the exception text.
				callaza_i_sErrMsg = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_HandleStornoOdpisu_09");
				CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg + ex.Message);
				// A rollback is done only if a transaction is open. Errors thrown before
				// StartTransaction therefore need no rollback.
				if( CALLAZA_p_SboCompany.InTransaction ) { CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack); }
			}
			finally {
				// Only the posting-parameter data supply is disposed here; it stays null on every
				// path that does not post.
				if( callaza_l_DataSupply != null )	 { callaza_l_DataSupply.Dispose();  }

				CALLAZA_p_SboApplication.StatusBar.SetText("", BoMessageTime.bmt_Short, BoStatusBarMessageType.smt_None);	

			}
		}

		/// <summary>
		/// Builds one reversing journal entry from the depreciation row. Debit lines go to MD with
		/// DAL as the contra account, and one credit line goes to DAL. All amounts are negated, so
		/// for Suma "100" the debit is -100 and the credit is -100. The method relies on
		/// callaza_i_bStrediskoJePPR and callaza_i_dtOdpisPomerny, which the handler sets just
		/// before calling it.
		/// </summary>
		private void CALLAZA_m_ZauctujJournalEntriesStorno(bool callaza_a_bCostingCodeMD, bool callaza_a_bCostingCodeDAL, bool callaza_a_bProjectCodeMD, bool callaza_a_bProjectCodeDAL, string callaza_a_sRef1, DataRow callaza_a_drHodnoty, DateTime callaza_a_dtDatumUctovania, string callaza_a_sPoznamka, int callaza_a_iSeries) {
			// Stays empty and is written as Reference2 on every line and on the header.
			string callaza_l_sRef2 = "";							// UID objektu evtl. updatnutá hodnota v
			string callaza_l_sDebitUcet = callaza_a_drHodnoty["MD"].ToString();     // debit ucet
			string callaza_l_sCreditUcet = callaza_a_drHodnoty["DAL"].ToString();   // credit ucet
			string callaza_l_sSuma = "";                              // suma odpisu
			double callaza_l_dSuma = 0;
			string callaza_l_sSumaSM = "";                              // suma odpisu
			double callaza_l_dSumaSM = 0;
			// The project code from the row is used only where the MD or DAL project flag allows
			// it.
			string callaza_l_sProjectCode = callaza_a_drHodnoty["ProjectCode"].ToString(); //Kod projektu z odpisov.

			var callaza_l_oJournalEntries = new CALLAZA_JournalEntries(CALLAZA_p_SboCompany);
			CALLAZA_JournalEntriesLine callaza_l_oJournalEntriesLineOrig = null;

			// The split path needs callaza_i_dtOdpisPomerny to be filled. The handler fills it
			// whenever it sets callaza_i_bStrediskoJePPR to true.
			if (callaza_i_bStrediskoJePPR && callaza_a_bCostingCodeMD) {   // ak je costing code DEBIT aj toto je PPR, tak treba spravit pomerny rozpis
				// One debit line is made per cost-centre row, with its own negated share. Example:
				// shares 60 and 40 give debit lines -60 and -40.
				foreach (DataRow callaza_l_dr in callaza_i_dtOdpisPomerny.Rows) {
					callaza_l_dSuma = -1 * CALLAZA_m_ParseDouble(callaza_l_dr["CiastkaOdpisu_STR"].ToString()); // % zo stredisk
					callaza_l_dSumaSM = -1 * CALLAZA_m_ParseDouble(callaza_l_dr["CiastkaOdpisuSM_STR"].ToString()); // % zo stredisk s SM currencies

					callaza_l_oJournalEntriesLineOrig = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.joeloDebit);
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_ShortName = callaza_l_sDebitUcet;
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_ContraAccount = callaza_l_sCreditUcet;
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_Debit = callaza_l_dSuma;
					if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
					{
						callaza_l_oJournalEntriesLineOrig.CALLAZA_p_DebitSys = callaza_l_dSumaSM;
					}
					// Only the first dimension is set here, from the row's STR column. The other
					// costing codes are left unset on split lines.
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode = callaza_l_dr["STR"].ToString();
					//Ak je projekt z majetku aktivny a zauctovanie predkontaciou sa ma uctovat s kodom projektu, doplnime ho do JE.
					if (callaza_a_bProjectCodeMD) {
						callaza_l_oJournalEntriesLineOrig.CALLAZA_p_ProjectCode = callaza_l_sProjectCode;
					} else {
						callaza_l_oJournalEntriesLineOrig.CALLAZA_p_ProjectCode = "";
					}
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_Reference1 = callaza_a_sRef1;
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_Reference2 = callaza_l_sRef2;
					// The memo is cut to 50 characters. A 70-character memo keeps its first 50,
					// and shorter memos are kept whole.
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_LineMemo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);
					// The branch ID comes from the row's BPL column only when branches are
					// enabled.
					if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches()) {
						callaza_l_oJournalEntriesLineOrig.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(callaza_a_drHodnoty["BPL"].ToString());
					}
					callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_oJournalEntriesLineOrig);
				}
				// The credit amount comes from the header Suma, not from the sum of the split
				// lines. With Suma 100 and shares 60 and 40, the credit is -100.
				callaza_l_sSuma = callaza_a_drHodnoty["Suma"].ToString();   // vypocitaj odpis z hlavickoveho stringu
				callaza_l_dSuma = -1 * CALLAZA_m_ParseDouble(callaza_l_sSuma);
				callaza_l_sSumaSM = callaza_a_drHodnoty["SumaSM"].ToString();   // vypocitaj odpis z hlavickoveho stringu
				callaza_l_dSumaSM = -1 * CALLAZA_m_ParseDouble(callaza_l_sSumaSM);
			} else {    // ak nie je costing code DEBIT alebo je to nie je PPR, tak spravim storno zo SUMY
				callaza_l_sSuma = callaza_a_drHodnoty["Suma"].ToString();   // vypocitaj odpis z hlavickoveho stringu
				callaza_l_dSuma = -1 * CALLAZA_m_ParseDouble(callaza_l_sSuma);
				callaza_l_sSumaSM = callaza_a_drHodnoty["SumaSM"].ToString();   // vypocitaj odpis z hlavickoveho stringu
				callaza_l_dSumaSM = -1 * CALLAZA_m_ParseDouble(callaza_l_sSumaSM);
				
				callaza_l_oJournalEntriesLineOrig = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.joeloDebit);
				callaza_l_oJournalEntriesLineOrig.CALLAZA_p_ShortName = callaza_l_sDebitUcet;
				callaza_l_oJournalEntriesLineOrig.CALLAZA_p_ContraAccount = callaza_l_sCreditUcet;
				callaza_l_oJournalEntriesLineOrig.CALLAZA_p_Debit = callaza_l_dSuma;
				// The system-currency amount is set only when that record keeping is enabled;
				// otherwise only the local amount is given.
				if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
				{
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_DebitSys = callaza_l_dSumaSM;
				}
				// With the MD costing flag, all five dimensions are copied from the row. Without
				// it, they are cleared to empty strings.
				if (callaza_a_bCostingCodeMD) { 
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode = callaza_a_drHodnoty["CostingCode"].ToString();
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode2 = callaza_a_drHodnoty["CostingCode2"].ToString();
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode3 = callaza_a_drHodnoty["CostingCode3"].ToString();
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode4 = callaza_a_drHodnoty["CostingCode4"].ToString();
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode5 = callaza_a_drHodnoty["CostingCode5"].ToString(); 
				} else {
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode = "";
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode2 = "";
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode3 = "";
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode4 = "";
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_CostingCode5 = "";
				}
				//Ak je projekt z majetku aktivny a zauctovanie predkontaciou sa ma uctovat s kodom projektu, doplnime ho do JE.
				if (callaza_a_bProjectCodeMD) {
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_ProjectCode = callaza_l_sProjectCode;
				} else {
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_ProjectCode = "";
				}
				callaza_l_oJournalEntriesLineOrig.CALLAZA_p_Reference1 = callaza_a_sRef1;
				callaza_l_oJournalEntriesLineOrig.CALLAZA_p_Reference2 = callaza_l_sRef2;
				callaza_l_oJournalEntriesLineOrig.CALLAZA_p_LineMemo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);
				if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches()) {
					callaza_l_oJournalEntriesLineOrig.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(callaza_a_drHodnoty["BPL"].ToString());
				}
				callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_oJournalEntriesLineOrig);
			}

			CALLAZA_JournalEntriesLine callaza_l_oJournalEntriesLineNew = null;

			// Spravime Credit riadok v oboch pripadoch
			callaza_l_oJournalEntriesLineNew = new CALLAZA_JournalEntriesLine(CALLAZA_JournalEntriesLine.callaza_enum_JournalEntriesLineOperation.joeloCredit);
			callaza_l_oJournalEntriesLineNew.CALLAZA_p_ShortName = callaza_l_sCreditUcet;
			callaza_l_oJournalEntriesLineNew.CALLAZA_p_ContraAccount = callaza_l_sDebitUcet;
			callaza_l_oJournalEntriesLineNew.CALLAZA_p_Credit = callaza_l_dSuma;
			if (CALLAZA_p_AddOn.CALLAZA_p_EnableEvidenciaSM)
			{
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CreditSys = callaza_l_dSumaSM;
			}
			// The DAL costing flag decides whether the five dimensions from the row are used on
			// the credit line.
			if (callaza_a_bCostingCodeDAL) {
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CostingCode = callaza_a_drHodnoty["CostingCode"].ToString();
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CostingCode2 = callaza_a_drHodnoty["CostingCode2"].ToString();
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CostingCode3 = callaza_a_drHodnoty["CostingCode3"].ToString();
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CostingCode4 = callaza_a_drHodnoty["CostingCode4"].ToString();
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CostingCode5 = callaza_a_drHodnoty["CostingCode5"].ToString();
			} else {
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CostingCode = "";
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CostingCode2 = "";
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CostingCode3 = "";
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CostingCode4 = "";
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_CostingCode5 = "";
			}
			//Ak je projekt z majetku aktivny a zauctovanie predkontaciou sa ma uctovat s kodom projektu, doplnime ho do JE.
			if (callaza_a_bProjectCodeDAL) {
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_ProjectCode = callaza_l_sProjectCode;
			} else {
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_ProjectCode = "";
			}
			callaza_l_oJournalEntriesLineNew.CALLAZA_p_Reference1 = callaza_a_sRef1;
			callaza_l_oJournalEntriesLineNew.CALLAZA_p_Reference2 = callaza_l_sRef2;
			callaza_l_oJournalEntriesLineNew.CALLAZA_p_LineMemo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);
			if (CALLAZA_p_Bussiness.CALLAZA_m_EnableBranches()) {
				callaza_l_oJournalEntriesLineNew.CALLAZA_p_BPLID = CALLAZA_m_ParseInt(callaza_a_drHodnoty["BPL"].ToString());
			}
			callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesLineAdd(callaza_l_oJournalEntriesLineNew);

			// Both the reference date and the tax date are the chosen posting date.
			callaza_l_oJournalEntries.CALLAZA_p_ReferenceDate = callaza_a_dtDatumUctovania;
			callaza_l_oJournalEntries.CALLAZA_p_TaxDate = callaza_l_oJournalEntries.CALLAZA_p_ReferenceDate;

			// A series of 0 (for example, when no posting parameters were found) leaves the series
			// unset.
			if (callaza_a_iSeries != 0) {
				callaza_l_oJournalEntries.CALLAZA_p_Series = callaza_a_iSeries;
			}

			callaza_l_oJournalEntries.CALLAZA_p_Reference2 = callaza_l_sRef2;
			// The header gets the project code if either the MD or DAL flag is set; if both are
			// off, it is cleared.
			callaza_l_oJournalEntries.CALLAZA_p_ProjectCode = callaza_l_sProjectCode; // Ak je project code vyplneny, doplnime ho do Hlavicky JE na vyplnanie POLIA HORE => huste efektovne, ah? :)
			if (!(callaza_a_bProjectCodeMD|callaza_a_bProjectCodeDAL)) {
				callaza_l_oJournalEntries.CALLAZA_p_ProjectCode = "";
			}
			callaza_l_oJournalEntries.CALLAZA_p_Reference = callaza_a_sRef1;
			// The header memo uses the same 50-character cut as the lines.
			callaza_l_oJournalEntries.CALLAZA_p_Memo = callaza_a_sPoznamka.Substring(0, callaza_a_sPoznamka.Length > 50 ? 50 : callaza_a_sPoznamka.Length);
			callaza_l_oJournalEntries.CALLAZA_m_JournalEntriesAdd(callaza_l_oJournalEntries);
		}


		/// <summary>
		/// Builds the type-specific statement from the "NastavNezauctovane" template with the asset
		/// and depreciation IDs, and runs it through GetDataSupply. Exceptions go back to the
		/// caller, so the handler's transaction is rolled back. A type other than "U" or "D" leaves
		/// the statement empty.
		/// </summary>
		private void CALLAZA_m_NastavPriznakNEZauctovane(string callaza_a_sMajetokID, string callaza_a_sOdpisID, string callaza_a_sOdpisTyp) {
			try {
				string callaza_l_sSelect = "";
				switch (callaza_a_sOdpisTyp) {
					case "U":
						callaza_l_sSelect = callaza_i_sDM_SelectStornoUONastavNezauctovane.Replace("callaza_parameter1", callaza_a_sMajetokID);
						callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_a_sOdpisID);
						break;
					case "D":
						callaza_l_sSelect = callaza_i_sDM_SelectStornoDONastavNezauctovane.Replace("callaza_parameter1", callaza_a_sMajetokID);
						callaza_l_sSelect = callaza_l_sSelect.Replace("callaza_parameter2", callaza_a_sOdpisID);
						break;
				}
				CALLAZA_DataSupply callaza_l_DataSupply = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sSelect);
			}
			catch (Exception ex) {
				throw ex;
			}
		}

		/// <summary>
		/// Decides whether a partial disposal is allowed by running up to three checks in sequence,
		/// each reading the first column of its first row. It returns true only on "2" from the
		/// placement query, "0" from the disposal query, "1" from the posting query, and passing
		/// the final value test.
		/// </summary>
		private bool CALLAZA_m_PovolitCiastocneVyradenie(out string callaza_a_sErrorMessage) {
			bool callaza_l_bPovolit = false;
			callaza_a_sErrorMessage = "";

			string callaza_l_sQueryZaradenie = callaza_i_sDM_SelectExistObstaranieZaradenie.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			string callaza_l_sQueryVyradene = callaza_i_sDM_SelectExistVyradenie.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			string callaza_l_sQueryUctovanieZaradenie = callaza_i_sDM_SelectZauctovaneZaradenie.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);
			string callaza_l_sQueryTechZhodUzavretyRok = callaza_i_sDM_SelectTechZhodUzavretyRok.Replace("callaza_parameter", CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value);

			CALLAZA_DataSupply callaza_l_DataSupplyZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sQueryZaradenie);
			// With no rows, the method returns false and gives an empty message.
			if (callaza_l_DataSupplyZaradenie.CALLAZA_p_Rows.Count > 0)
			{
				// "0" gives message _01, "1" gives message _02, and "2" goes on. Any other value
				// gives false without a message.
				string callaza_l_sRok = callaza_l_DataSupplyZaradenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
				if (callaza_l_sRok == "0")
				{
					callaza_a_sErrorMessage = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_01");
				}
				else
				{
					if (callaza_l_sRok == "1")
					{
						callaza_a_sErrorMessage = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_02");
					}
					else
					{
						if (callaza_l_sRok == "2")
						{
							callaza_l_DataSupplyZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sQueryVyradene);
							if (callaza_l_DataSupplyZaradenie.CALLAZA_p_Rows.Count > 0)
							{
								string callaza_l_sVyradeny = callaza_l_DataSupplyZaradenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
								// "1" gives message _03 and "0" goes on. Any other value stops
								// without a message.
								if (callaza_l_sVyradeny == "1")
								{
									callaza_a_sErrorMessage = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_03");
								}
								else
								{
									if (callaza_l_sVyradeny == "0")
									{
										callaza_l_DataSupplyZaradenie = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(callaza_l_sQueryUctovanieZaradenie);
										if (callaza_l_DataSupplyZaradenie.CALLAZA_p_Rows.Count > 0)
										{
											string callaza_l_sUctovany = callaza_l_DataSupplyZaradenie.CALLAZA_p_Rows[0].CALLAZA_p_Columns[0].CALLAZA_p_Value;
											// "0" gives message _04, and "1" goes on to the final
											// value test.
											if (callaza_l_sUctovany == "0")
											{
												callaza_a_sErrorMessage = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_04");
											}
											else
											{
												if (callaza_l_sUctovany == "1")
												{
													//Zakazat vyradovat ciastocne technicky zhodnoteny majetok ak zvysujuca cast ma nenulovu cislenu hodnotu a daavame na nulu alebo ju zvacsujeme
													if (CALLAZA_m_ParseDecimal(CALLAZA_p_Items.get_Item("CALLAZA_EZCM").CALLAZA_p_ValueConverted) != decimal.Zero && CALLAZA_p_Items.get_Item("CALLAZA_CUP").CALLAZA_p_Value == "2")
													{
														// Refused when EZCM converts to a nonzero decimal
														// and CUP is "2". This message is looked up under
														// the fixed form name CALLAZA_FDPDM.
														callaza_a_sErrorMessage = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, "CALLAZA_FDPDM", "CALLAZA_m_PovolitCiastocneVyradenie_05");
													}
													else
													{
														callaza_l_bPovolit = true;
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

			// Any non-empty reason is prefixed with the general message _07.
			if (callaza_a_sErrorMessage != "")
			{
				callaza_a_sErrorMessage = CALLAZA_m_GetErrMsgForm(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, CALLAZA_p_FormName, "CALLAZA_m_PovolitCiastocneVyradenie_07") + callaza_a_sErrorMessage;
			}

			callaza_l_DataSupplyZaradenie.Dispose();

			return callaza_l_bPovolit;
		}
		/// <summary>
		/// Opens the partial disposal form only after the asset's key exists and the allow checks
		/// pass. The pressed flag, asset ID and inventory number are stored before CALLAZA_FDPDMCV
		/// is created with this form passed in. Otherwise the message returned by the failing check
		/// is shown.
		/// </summary>
		private void CALLAZA_m_PridajCiastocneVyradenie() {
			string callaza_l_sErrorMessage = "";
			if(CALLAZA_m_ExistPrimaryKey(out callaza_l_sErrorMessage)) {
				if(CALLAZA_m_PovolitCiastocneVyradenie(out callaza_l_sErrorMessage)) {
					callaza_i_bPressed_PridajPohybCiastocneVyradenie = true;
					callaza_i_sIDMajetok = CALLAZA_p_PrimaryKeyItem.CALLAZA_p_Value;
					callaza_i_sInventarneCislo = CALLAZA_p_Items.get_Item("CALLAZA_EIC").CALLAZA_p_Value;
					CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDMCV", this);
				} else {
					CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
				}
			} else {
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_l_sErrorMessage);
			}
		}
	}
}
