using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using SAPbobsCOM;
using SAPbouiCOM;
using CALLAZA.Base;
using CALLAZA.Base.Form;
using CALLAZA.Base.DataSupply;
using CALLAZA.Base.DataSupply.Casting;
using CALLAZA.Base.StoredProcs;
using CALLAZA.Base.Matrix;
using CALLAZA.Base.Matrix.Casting;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Trieda pre ovladanie uzivatelskeho formulara otvorenych danovych odpisov
	/// </summary>
	public partial class CALLAZA_FZDO : CALLAZA_Form
	{
		#region Constructor
		/// <summary>
		/// Hlavny konstruktor pre vytvorenie instancie uzivatelskeho formulara otvorenych danovych odpisov
		/// </summary>
		/// <param name="callaza_a_clsAddOn">add-on v kontexte ktoreho sa formular spusta</param>
		/// <param name="callaza_a_sFormName">nazov triedy formulara</param>
		/// <param name="callaza_a_ParentObject">rodicovsky objekt (mozny null)</param>
		public CALLAZA_FZDO(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			this.callaza_i_sErrMsg = String.Empty;

			this.callaza_i_sSelectOtvoreneDanoveOdpisy = "";
			this.callaza_i_sSelectUzavreteDanoveOdpisy = "";
			this.callaza_i_sUpdateDanoveOdpisy = "";

			this.callaza_i_clsAddOn = callaza_a_clsAddOn;

			this.CALLAZA_m_SettingParentForms();
			this.CALLAZA_m_SettingFormSelects();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Vlastnost pre ziskanie majetokoveho add-onu(aplikacie) v kontexte ktoreho sa formular spusta
		/// </summary>
		public CALLAZA_AddOn CALLAZA_p_AddOn { get { return (CALLAZA_AddOn)this.callaza_i_clsAddOn; } }

		/// <summary>
		/// Vlastnost pre ziskanie technickej triedy obsahujucej vsetku podnikovu logiku add-onu(aplikacie)
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness; } }

		/// <summary>
		/// Vlastnost pre ziskanie rodicovskeho formulara CALLAZA_FDSO
		/// </summary>
		public CALLAZA_FDSO CALLAZA_p_ParentFormFDSO { get { return this.callaza_i_clsFDSO; } }
		#endregion

		#region Event's Methods
		/// <summary>
		/// Event, ktory sa spusta po zobrazeni uzivatelskeho formulara otvorenych danovych odpisov
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent()
		{
			this.CALLAZA_m_LoadForm();

			//-- Zavolanie udalosti foundy aplikacie
			base.CALLAZA_m_FormLoadEvent();
		}
		/// <summary>
		/// Event vstupu do objektu (buttonu, comba, matice, atd.) uzivatelskeho formulara otvorenych danovych odpisov
		/// </summary>
		/// <param name="pVal">zdrojovy SBO  objekt - parameter na zachytenie a spracovanie udalosti</param>
		/// <param name="BubbleEvent">parameter na indikaciu, ci SBO oficiálne zachytenie a spracovanie udalosti ma zmysel alebo je uz nepotrebne</param>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
		{
			try
			{
				switch (pVal.ItemUID)
				{
					//-- Kliknutie na tlacidlo Uzavriet ostatny
					case "CALLAZA_BZO":
						//-- Kontrola aktualizacie odpisov
						if (this.CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_RowsCount() <= 0) break;
						this.CALLAZA_m_HandleUzavretieOdpisov();
						break;
					//-- Kliknutie na checkbox Uzavrete odpisy
					case "CALLAZA_HPZAU":
						this.CALLAZA_m_HandleDanoveOdpisy(pVal.ItemUID);
						break;
				}
			}
			catch (Exception ex)
			{
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message, 1, "", "", "");
			}

			base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}
		#endregion

		#region Class Methods
		/// <summary>
		/// Metoda na nastavenie rodicovskeho formulara CALLAZA_FDSO
		/// </summary>
		private void CALLAZA_m_SettingParentForms()
		{
			// The parent is matched by full type name; when the form is opened from anything else,
			// FDSO stays null and the load and list methods do nothing.
			if (this.CALLAZA_p_ParentObject != null && this.CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDSO")
				this.callaza_i_clsFDSO = (CALLAZA_FDSO)this.CALLAZA_p_ParentObject;
		}
		/// <summary>
		/// Metoda na nacitanie selectov formulara
		/// </summary>
		private void CALLAZA_m_SettingFormSelects()
		{
			if (this.CALLAZA_p_ParentObject != null && this.CALLAZA_p_ParentObject.GetType().FullName == "CALLAZA.MAJETOK.CALLAZA_FDSO")
			{
				// Query text is read only when the parent is FDSO; otherwise all three statements
				// stay empty strings. Indexes 1, 2 and 3 are the open list, the closed list and
				// the closing update.
				this.callaza_i_sSelectOtvoreneDanoveOdpisy = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
				this.callaza_i_sSelectUzavreteDanoveOdpisy = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 2);
				this.callaza_i_sUpdateDanoveOdpisy = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 3);
			}
		}
		/// <summary>
		/// Metoda na vypocet ceny majetku
		/// </summary>
		/// <param name="callaza_a_sMajetokID">id majetku v danovej oblasti</param>
		private void CALLAZA_m_PrepocetCien(string callaza_a_sMajetokID)
		{
			try
			{
				ArrayList callaza_parameters = new ArrayList();
				callaza_parameters.Add(callaza_a_sMajetokID);
				CALLAZA_ResultSP callaza_result_sp = this.CALLAZA_p_Bussiness.CALLAZA_m_RunStoredProcedure("sp_" + this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode + "_GetCenyDM", callaza_parameters);
				// A stored-procedure error is only shown; it does not stop the loop over the
				// remaining assets.
				if (callaza_result_sp.CALLAZA_p_IsError == true) this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_result_sp.CALLAZA_p_ErrorDescription, 1, "", "", "");
			}
			catch (Exception ex) { throw ex; }
		}
		/// <summary>
		/// Metoda na uzavretie danovych odpisov
		/// </summary>
		private void CALLAZA_m_HandleUzavretieOdpisov()
		{
			try
			{
				//-- Kontrola ci checkox Otvorene odpisy je zaskrknuty
				if ((bool)this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_HPZAU") == false)
				{
					this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieOdpisov_01");
					// The language text carries two button captions after its last two percent
					// signs; each is cut off in turn and its hash signs become ampersands for the
					// message box. Text without percent signs makes LastIndexOf return -1 and
					// Substring throw.
					String callaza_sbutton2 = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
					this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));
					String callaza_sbutton1 = this.callaza_i_sErrMsg.Substring(this.callaza_i_sErrMsg.LastIndexOf("%") + 1).Replace("#", "&");
					this.callaza_i_sErrMsg = this.callaza_i_sErrMsg.Substring(0, this.callaza_i_sErrMsg.LastIndexOf("%"));

					// Result 1 is the first button; any other choice leaves the entries open and
					// shows no message.
					if (this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 2, callaza_sbutton1, callaza_sbutton2, "") == 1)
					{
						//-- Spustenie procesu
						this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieOdpisov_05");
						this.CALLAZA_m_LoadingBegin(this.callaza_i_sErrMsg);

						//-- Zacat transakciu
						this.CALLAZA_p_SboCompany.StartTransaction();

						//-- Update odpisov
						this.callaza_i_sUpdateDanoveOdpisy = this.callaza_i_sUpdateDanoveOdpisy.Replace("callaza_majetok", this.CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
						// The update runs between StartTransaction and the commit; any exception
						// before the commit reaches the catch, where an open transaction is rolled
						// back.
						this.CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sUpdateDanoveOdpisy);

						//-- Potvrdenie transakcie
						this.CALLAZA_p_AddOn.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);

						//-- Prepocet cien majetku
						System.Data.DataTable callaza_pomTable = this.CALLAZA_p_Matrixes["CALLAZA_MCIS"].CALLAZA_m_GetRecords();
						if (callaza_pomTable.Rows.Count > 0)
						{
							foreach (DataRow callaza_item in callaza_pomTable.Rows)
							{
								string callaza_sMajetokID = callaza_item[1].ToString();
								this.CALLAZA_m_PrepocetCien(callaza_sMajetokID);
							}
						}

						//-- Znovunacitanie Majetku
						this.CALLAZA_p_Items["CALLAZA_HPZAU"].CALLAZA_m_Click();

						this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieOdpisov_02");
						this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
					}
				}
				else
				{
					this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieOdpisov_03");
					this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg, 1, "", "", "");
				}
			}
			catch (Exception ex)
			{
				this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_HandleUzavretieOdpisov_04");
				this.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sErrMsg + ex.Message, 1, "", "", "");

				//-- Ukoncenie transakcie ak nastala chyba
				if (this.CALLAZA_p_SboCompany.InTransaction == true) this.CALLAZA_p_SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
			}
			finally
			{
				//-- Zatvorenie okna hlasenia loading screen
				this.CALLAZA_m_LoadingEnd();
			}
		}
		/// <summary>
		/// Metoda na nacitanie a zobrazenie otvorenych alebo uzavretych danovych odpisov
		/// </summary>
		/// <param name="callaza_a_sboItemUID">SBO UID item</param>
		private void CALLAZA_m_HandleDanoveOdpisy(string callaza_a_sboItemUID)
		{
			string callaza_sSelect = "";

			//-- Priprava
			bool callaza_bUzavrete = (bool)this.CALLAZA_p_Bussiness.CALLAZA_m_GetItemValue(this.CALLAZA_p_SboForm, callaza_a_sboItemUID);

			//-- Zobrazenie odpisov
			if (this.CALLAZA_p_ParentFormFDSO != null)
			{
				this.CALLAZA_p_SboForm.Freeze(true);

				//-- Vymaz matice
				this.CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(this.CALLAZA_p_SboForm, "CALLAZA_MCIS");

				//-- Load odpisov
				if (callaza_bUzavrete == true) callaza_sSelect = this.callaza_i_sSelectUzavreteDanoveOdpisy;//-- Load ukoncenych odpisov
				else callaza_sSelect = this.callaza_i_sSelectOtvoreneDanoveOdpisy;//-- Load otvorenych odpisov
				// The asset kind from the parent form replaces the placeholder in a local copy, so
				// the stored queries keep it for the next reload.
				callaza_sSelect = callaza_sSelect.Replace("callaza_majetok", this.CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku.ToString());
				this.CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixFromDataSupply(this.CALLAZA_p_SboForm, "CALLAZA_MCIS", callaza_sSelect);

				this.CALLAZA_p_SboForm.Freeze(false);
				this.CALLAZA_p_SboForm.Update();
			}
		}
		/// <summary>
		/// Metoda pre nacitanie formulara otvorenych odpisov
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{
			try
			{
				if (this.CALLAZA_p_ParentFormFDSO != null)
				{
					//-- Vymaz matice
					this.CALLAZA_p_Bussiness.CALLAZA_m_SetMatrixClear(this.CALLAZA_p_SboForm, "CALLAZA_MCIS");
					// Freeze is set after clearing the matrix; finally always unfreezes, so a
					// thrown error never leaves the form frozen.
					this.CALLAZA_p_SboForm.Freeze(true);

					//-- Nazov formulara
					this.callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgForm(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.CALLAZA_p_FormName, "CALLAZA_m_LoadForm_01");
					// The language text is appended, so the base title is kept.
					this.CALLAZA_p_SboForm.Title += this.callaza_i_sErrMsg;

					//-- Naplnenie controlov zo parent formulara
					this.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDSO.CALLAZA_p_Items["CALLAZA_EOD"].CALLAZA_p_Value;
					this.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value = this.CALLAZA_p_ParentFormFDSO.CALLAZA_p_Items["CALLAZA_EDO"].CALLAZA_p_Value;

					//-- Nastavenie checkboxu Uzavrete odpisy
					this.CALLAZA_m_HandleDanoveOdpisy("CALLAZA_HPZAU");

					//-- Nastavenie checkboxu podla zaradenia Majetku a Danovych predpisov
					if (this.CALLAZA_p_ParentFormFDSO.CALLAZA_p_DruhMajetku == 'D') this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_ODM", "Y");
					else this.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(this.CALLAZA_p_SboForm, "CALLAZA_OPM", "Y");

					//-- Povolenie PREMAJ modulu
					if (this.CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ", false, false) == false)
					{
						this.CALLAZA_p_Items["CALLAZA_LM"].CALLAZA_p_SboItem.Visible = false;
						this.CALLAZA_p_Items["CALLAZA_ODM"].CALLAZA_p_SboItem.Visible = false;
						this.CALLAZA_p_Items["CALLAZA_OPM"].CALLAZA_p_SboItem.Visible = false;
					}
				}
			}
			catch (Exception ex) { throw ex; }
			finally
			{
				this.CALLAZA_p_SboForm.Freeze(false);
				this.CALLAZA_p_SboForm.Update();
			}
		}
		#endregion
	}
}
