using System;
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
	/// Trieda pre ovladanie formulara pre Zoznam odpisovanych kariet
	/// </summary>
	public partial class CALLAZA_FZDKM2015SK : CALLAZA_Form
	{
		#region Constructor
		/// <summary>
		/// Hlavny konstruktor pre vytvorenie instancie formulara Zoznam odpisovanych kariet
		/// </summary>
		/// <param name="callaza_a_clsAddOn">add-on v kontexte ktoreho sa formular spusta</param>
		/// <param name="callaza_a_sFormName">nazov triedy formulara</param>
		/// <param name="callaza_a_ParentObject">rodicovsky objekt (mozny null)</param>
		public CALLAZA_FZDKM2015SK(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject) : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
		{
			this.callaza_i_sErrMsg = String.Empty;
			this.callaza_i_sGridName = "CALLAZA_G1";
			this.callaza_i_sPrimaryKey = String.Empty;

			this.callaza_i_sSelectZoznamKariet = "";

			this.callaza_i_clsAddOn = callaza_a_clsAddOn;

			this.callaza_i_sSelectZoznamKariet = this.CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(this.CALLAZA_p_SqlSourceFileName, 1);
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
		#endregion

		#region Event's Methods
		/// <summary>
		/// Event, ktory sa spusta po zobrazeni uzivatelskeho formulara so zoznamom odpisovanych kariet
		/// </summary>
		protected override void CALLAZA_m_FormLoadEvent()
		{
			this.CALLAZA_m_LoadForm();

			//-- Zavolanie udalosti foundy formularu
			base.CALLAZA_m_FormLoadEvent();
		}
		/// <summary>
		/// Event vstupu do objektu (buttonu, comba, matice, atd.) uzivatelskeho formulara so zoznamom odpisovanych kariet
		/// </summary>
		/// <param name="pVal">zdrojovy SBO  objekt - parameter na zachytenie a spracovanie udalosti</param>
		/// <param name="BubbleEvent">parameter na indikaciu, ci SBO oficiálne zachytenie a spracovanie udalosti ma zmysel alebo je uz nepotrebne</param>
		protected override void CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			//-- Kliknutie na button Obnovit
			if (pVal.ItemUID == "CALLAZA_BOBN") this.CALLAZA_m_RefreshForm(false);

			//-- Zavolanie udalosti foundy formularu
			base.CALLAZA_m_ITEM_PRESSED_BeforeActionFALSE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// Event pre odchytenie kliknutia na odkaz v matici (udalost sa spusta pred vykonanim samotnej akcie)
		/// </summary>
		/// <param name="pVal">zdrojovy SBO objekt - parameter na zachytenie a spracovanie udalosti</param>
		/// <param name="BubbleEvent">parameter na indikaciu, Ci SBO oficialne zachytenie a spracovanie udalosti ma zmysel alebo je uz nepotrebne</param>
		protected override void CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionTRUE(ref SAPbouiCOM.ItemEvent pVal, out bool BubbleEvent)
		{
			// BubbleEvent starts false, so the base handler and the default link action never run
			// here; the linked card opens only through the FDPDM form handled below.
			BubbleEvent = false;
			this.CALLAZA_m_HandleMATRIX_LINK_PRESSED(pVal);

			//-- Zavolanie udalosti foundy formularu
			if(BubbleEvent) base.CALLAZA_m_MATRIX_LINK_PRESSED_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}
		#endregion

		#region Class Methods
		/// <summary>
		/// Metoda na zobrazenie uzivatelskeho formulara so zoznamom odpisovanych kariet
		/// </summary>
		private void CALLAZA_m_LoadForm()
		{
			bool vrati_true = false;

			try
			{
				this.CALLAZA_m_RefreshForm(true);
			}
			catch (Exception ex)
			{
				// Any load error shows the message and then closes the form in finally, so no
				// half-filled list stays open.
				vrati_true = true;
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_LoadForm :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
			}
			finally
			{
				//-- Zatvori okno ak nastane chyba
				if(vrati_true) this.CALLAZA_p_SboForm.Close();
			}
		}
		/// <summary>
		/// Metoda na obnovenie zobrazeneho formulara so zoznamom odpisovanych kariet
		/// </summary>
		/// <param name="callaza_a_bLoad">true - pri nacitavani formulara / false - pri jeho obnoveni</param>
		private void CALLAZA_m_RefreshForm(bool callaza_a_bLoad)
		{
			Item callaza_sbo_item = null;
			Grid callaza_sbo_grid = null;

			try
			{
				this.CALLAZA_p_SboForm.Freeze(true);
				callaza_sbo_item = this.CALLAZA_p_SboForm.Items.Item(this.callaza_i_sGridName);
				callaza_sbo_grid = (Grid)((dynamic)callaza_sbo_item).Specific;
				// The data table is added only on the first load; adding the same name again on
				// refresh would fail, so refresh reuses the existing table.
				if (callaza_a_bLoad == true) this.CALLAZA_p_SboForm.DataSources.DataTables.Add(this.callaza_i_sGridName);
				this.CALLAZA_p_SboForm.DataSources.DataTables.Item(this.callaza_i_sGridName).ExecuteQuery(this.callaza_i_sSelectZoznamKariet);
				callaza_sbo_grid.DataTable = this.CALLAZA_p_SboForm.DataSources.DataTables.Item(this.callaza_i_sGridName);
				// Column positions are fixed by the query text: the first and last columns are
				// hidden, the two before the last are right-justified, and column 1 links to
				// object type 1.
				callaza_sbo_grid.Columns.Item(0).Visible = false;
				callaza_sbo_grid.Columns.Item(callaza_sbo_grid.Columns.Count - 1).Visible = false;
				callaza_sbo_grid.Columns.Item(callaza_sbo_grid.Columns.Count - 2).RightJustified = true;
				callaza_sbo_grid.Columns.Item(callaza_sbo_grid.Columns.Count - 3).RightJustified = true;
				((EditTextColumn)callaza_sbo_grid.Columns.Item(1)).LinkedObjectType = "1";
				this.CALLAZA_p_SboForm.Freeze(false);
				this.CALLAZA_p_SboForm.Update();
			}
			catch (Exception ex) { throw ex; }
		}
		/// <summary>
		/// Metoda pre otvorenie uzivatelskeho formulara odpisovanej karty
		/// </summary>
		/// <param name="pVal">udaje udalosti, ktora nastala</param>
		private void CALLAZA_m_HandleMATRIX_LINK_PRESSED(ItemEvent pVal)
		{
			try
			{
				// The FDPDM form is created or reused only when both setting checks pass;
				// otherwise the code still reads the key but updates only an FDPDM form that
				// already exists.
				if (this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaNastavenia("") && this.CALLAZA_p_Bussiness.CALLAZA_m_KontrolaUctPredpisov() == true)
				{
					if (this.callaza_i_clsFDPDM == null)
					{
						this.callaza_i_clsFDPDM = (CALLAZA_FDPDM)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDM", this);
					}
					else
					{
						bool z_existuje = true;
						// Clicking an item on a form that was closed throws, so a failed click is
						// taken to mean the stored FDPDM instance is stale and a new form is
						// created in its place.
						try { this.callaza_i_clsFDPDM.CALLAZA_p_Items["CALLAZA_ENM"].CALLAZA_m_Click(); } catch { z_existuje = false; }
						if (z_existuje == false) this.callaza_i_clsFDPDM = (CALLAZA_FDPDM)this.CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDM", this);
					}
				}

				// The key is read from the EEM column of the clicked grid row, not from the
				// visible linked column, and is matched below against the FDPDM primary key item
				// as a string.
				this.callaza_i_sPrimaryKey = this.CALLAZA_p_SboForm.DataSources.DataTables.Item(pVal.ItemUID).GetValue("EEM", pVal.Row).ToString();

				if (this.callaza_i_clsFDPDM != null && this.callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply != null)
				{
					foreach (CALLAZA_Row pom in this.callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_p_DataSupply.CALLAZA_p_Rows)
					{
						// Only the first row whose key matches is loaded; the loop always breaks
						// after it, whether or not the form was already selected.
						if (pom.CALLAZA_p_Columns[this.callaza_i_clsFDPDM.CALLAZA_p_PrimaryKeyItem.CALLAZA_p_ItemUID].CALLAZA_p_Value == this.callaza_i_sPrimaryKey)
						{
							// The form stays frozen while values, currency codes, cost centres,
							// depreciation period and matrices are refreshed, so the user sees
							// only the final state.
							this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Freeze(true);
							this.callaza_i_clsFDPDM.CALLAZA_p_FormDataSupply.CALLAZA_m_RefreshItemsValues(pom.CALLAZA_p_Index);
							//-- Pridanie kodov mien formulara FDPDM
							this.callaza_i_clsFDPDM.CALLAZA_m_PridajKodMenyItems();
							//-- Dohodenie strediskovych jednotiek do ceho uctuje dany majetok
							this.callaza_i_clsFDPDM.CALLAZA_m_HandleStrediska(false);
							//-- Urcenie doby odpisovania
							this.callaza_i_clsFDPDM.CALLAZA_m_DobaOdpisovania();
							this.callaza_i_clsFDPDM.CALLAZA_m_ResetMatrixes();
							this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Freeze(false);
							this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Update();

							//-- Zamerat okno otvoreneho FDPDM formulara ak nebolo zamerane
							if (this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Selected == true) break;
							else
							{
								this.callaza_i_clsFDPDM.CALLAZA_p_SboForm.Select();
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.CALLAZA_p_SboApplication.MessageBox(this.CALLAZA_p_FormName + ".CALLAZA_m_HandleMATRIX_LINK_PRESSED :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
			}
		}
		#endregion
	}
}
