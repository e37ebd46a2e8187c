/*
 * Builds, checks and removes an add-on's menu entries in the SAP Business One client and routes
 * clicks on those entries to forms. A language-filtered XML menu file is flattened, one top-level
 * row at a time, into ten-slot node lists. Each list is stored in callaza_i_htMenus under the
 * add-on's main menu UID. The create, exist and delete routines walk those lists against the live
 * menu tree below callaza_i_sboModuleMenuItem. Which nodes are built depends on whether the add-on
 * is active, on the info groups filled by CALLAZA_m_SetMenuInfoGroups, and on module permissions
 * or demo flags. Clicks run settings and licence checks, may store a select and title on this
 * object for generic code-list forms, then open a form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;

using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using CALLAZA.Base.Menu;
using CALLAZA.Base.DataSupply;

using SAPbouiCOM;

namespace CALLAZA.MAJETOK
{
	public partial class CALLAZA_SAPMENU : CALLAZA_Menu
	{
		/// <summary>
		/// SQL statement 1 is the add-on check for CALLAZA_m_KontrolyOstatne. Statement 2 is the
		/// alternative account-basis query for the accounting-classes menu. Both are read once from
		/// this form's SQL file at construction.
		/// </summary>
		public CALLAZA_SAPMENU(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sMenuName) : base(callaza_a_clsAddOn, callaza_a_sMenuName)
		{
			// The form name is also the base name of the SQL file read below. It is also the form
			// key used in localized message lookups in CALLAZA_m_EnabledMenuItem,
			// CALLAZA_m_KontrolyOstatne and the menu handler.
			callaza_i_sFormName = "CALLAZA_SAPMENU";

			callaza_i_sErrMsg = string.Empty;
			// Filled by CALLAZA_m_LoadCallazaMenu: each key is a main menu UID and each value is
			// that row's flattened ten-slot list. It starts empty, so CALLAZA_m_ExistMenus returns
			// false until the first load.
			callaza_i_htMenus = new Hashtable();
			// The three info groups stay empty until CALLAZA_m_SetMenuInfoGroups runs. Until then
			// the group checks in the create and delete routines match nothing, and the active
			// branch of CALLAZA_m_CreateMenus adds no items.
			callaza_i_alInfoNormal = new ArrayList();
			callaza_i_alInfoExtended = new ArrayList();
			callaza_i_alInfoUpgrade = new ArrayList();
			callaza_i_sKodCiselnika = "";
			callaza_i_sNazovCiselnika = "";
			callaza_i_sSelectZCiselnika = "";

			callaza_i_sSelectKontrolaAddonuPreMaj = "";
			callaza_i_sSelectInaUctovaOsnova = "";

			// Must be assigned before the two reads below, because CALLAZA_p_Bussiness and
			// CALLAZA_p_AddOn both read through this field and would fail on a null add-on.
			callaza_i_clsAddOn = callaza_a_clsAddOn;

			// The path is SQL directory + form name + SQL extension, and the second argument picks
			// the numbered statement in that file. Both selects are read once here and reused on
			// every menu click.
			callaza_i_sSelectKontrolaAddonuPreMaj =
				CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
			callaza_i_sSelectInaUctovaOsnova =
				CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 2);
		}


		public CALLAZA_AddOn CALLAZA_p_AddOn { get { return callaza_i_clsAddOn; } }

		/// <summary>
		/// Read through the add-on on each access, not cached here, so it always returns the
		/// business object the add-on holds at that moment.
		/// </summary>
		public CALLAZA_Bussiness CALLAZA_p_Bussiness { get { return callaza_i_clsAddOn.CALLAZA_p_Bussiness; } }

		/// <summary>
		/// Backing flag for CALLAZA_m_ExistMenusExtended. CALLAZA_m_CreateMenusExtended sets it
		/// true as soon as it processes any Extended or LicenceExtended node, and
		/// CALLAZA_m_DeleteMenusExtended sets it false.
		/// </summary>
		public bool CALLAZA_p_MenuUserExtended { get { return callaza_i_bMenuUserExtended; } set { callaza_i_bMenuUserExtended = value; } }

		public string CALLAZA_p_KodCiselnika { get { return callaza_i_sKodCiselnika; } }

		/// <summary>
		/// The title and the select are set by the menu handler just before it creates a generic
		/// code-list form with this object as owner. That form can then read them back through
		/// these two properties.
		/// </summary>
		public string CALLAZA_p_NazovCiselnika { get { return callaza_i_sNazovCiselnika; } }

		public string CALLAZA_p_SelectZCiselnika { get { return callaza_i_sSelectZCiselnika; } }


		/// <summary>
		/// Fills the three info groups used when building and removing menus. Normal gets Normal
		/// and Licence, Extended gets Extended and LicenceExtended, and Upgrade gets only Upgrade.
		/// The lists are appended to and never cleared here, so a second call adds duplicates; the
		/// Contains checks that use them give the same result either way.
		/// </summary>
		public override void CALLAZA_m_SetMenuInfoGroups()
		{
			try
			{
				callaza_i_alInfoNormal.Add(CALLAZA_e_MenuInfo.Normal);
				callaza_i_alInfoNormal.Add(CALLAZA_e_MenuInfo.Licence);

				callaza_i_alInfoExtended.Add(CALLAZA_e_MenuInfo.Extended);
				callaza_i_alInfoExtended.Add(CALLAZA_e_MenuInfo.LicenceExtended);

				callaza_i_alInfoUpgrade.Add(CALLAZA_e_MenuInfo.Upgrade);
			}
			catch (Exception)
			{
				// A plain rethrow keeps the original exception and stack trace. The try/catch
				// blocks of this shape in this class add no handling of their own.
				throw;
			}
		}

		/// <summary>
		/// Builds the base menu: the client menus are frozen, the module menu item is refreshed,
		/// the XML description is reloaded, and menus are created only when no entry's main item is
		/// already found in the live tree.
		/// </summary>
		public override void CALLAZA_m_LoadCallazaMenu()
		{
			try
			{
				// Freezing groups the many menu changes into one update. The finally block
				// unfreezes in every case, also when an exception is rethrown.
				CALLAZA_m_FreezeMenu(true);

				// Refreshed on every load and unload, because every exist, create and delete
				// routine starts its walk from this field.
				callaza_i_sboModuleMenuItem = CALLAZA_m_GetModuleMenu();

				// The menu tree is re-read from the XML on each load. CALLAZA_m_UnLoadCallazaMenu
				// clears it, so a later load always uses the current file and language.
				callaza_i_htMenus = CALLAZA_m_GetMenusDescription(CALLAZA_p_MenuFileName, CALLAZA_p_MenuSchema, CALLAZA_Lang.CALLAZA_p_MessagesLng);

				// Skipping creation when any entry's main item already exists keeps a repeated
				// load from building the same items a second time.
				if (!CALLAZA_m_ExistMenus())
				{
					CALLAZA_m_CreateMenus();
				}
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				CALLAZA_m_FreezeMenu(false);
			}
		}

		/// <summary>
		/// Removes the add-on's menus using the description kept from the last
		/// CALLAZA_m_LoadCallazaMenu. The delete walk follows the UIDs in callaza_i_htMenus, so it
		/// finds nothing to remove if no load has run.
		/// </summary>
		public override void CALLAZA_m_UnLoadCallazaMenu()
		{
			try
			{
				CALLAZA_m_FreezeMenu(true);

				callaza_i_sboModuleMenuItem = CALLAZA_m_GetModuleMenu();

				// Deletion must run before the Clear below, because CALLAZA_m_DeleteMenus iterates
				// the same table to know which UIDs to remove.
				CALLAZA_m_DeleteMenus();

				// Clearing the table makes the next CALLAZA_m_ExistMenus return false until the
				// description is loaded again.
				callaza_i_htMenus.Clear();
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				CALLAZA_m_FreezeMenu(false);
			}
		}

		/// <summary>
		/// Adds the Extended and LicenceExtended items on top of the base menu. It can be called on
		/// its own, but it does nothing unless CALLAZA_m_LoadCallazaMenu has already built the base
		/// menu.
		/// </summary>
		public override void CALLAZA_m_LoadCallazaExtendedMenu()
		{
			try
			{
				CALLAZA_m_FreezeMenu(true);

				callaza_i_sboModuleMenuItem = CALLAZA_m_GetModuleMenu();

				// Extended items are added only under an existing base menu, and only once. The
				// flag is set by CALLAZA_m_CreateMenusExtended and cleared by
				// CALLAZA_m_DeleteMenusExtended.
				if(CALLAZA_m_ExistMenus() && !CALLAZA_m_ExistMenusExtended())
				{
					CALLAZA_m_CreateMenusExtended();
				}
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				CALLAZA_m_FreezeMenu(false);
			}
		}

		/// <summary>
		/// Removes only the extended items and resets the extended flag. The base menu and the
		/// loaded description stay in place, so the extended items can be loaded again later.
		/// </summary>
		public override void CALLAZA_m_UnLoadCallazaExtendedMenu()
		{
			try
			{
				CALLAZA_m_FreezeMenu(true);

				callaza_i_sboModuleMenuItem = CALLAZA_m_GetModuleMenu();

				CALLAZA_m_DeleteMenusExtended();
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				CALLAZA_m_FreezeMenu(false);
			}
		}


		/// <summary>
		/// Loads the menu XML and its schema into a DataSet, selects the level1 rows for the given
		/// language ordered by id, and flattens each row into a list keyed by its main add-on menu
		/// UID. When the add-on's CALLAZA_p_Sec flag is set, the file is first decrypted into
		/// memory.
		/// </summary>
		private Hashtable CALLAZA_m_GetMenusDescription(string callaza_a_sXmlFilePath, string callaza_a_sXmlSchemaPath, string callaza_a_sLng)
		{
			Hashtable htMenus = new Hashtable();
			string sTableName = "level1";
			DataSet dsTemp = null;
			ArrayList arrMenus = new ArrayList();

			try
			{
				dsTemp = new DataSet();

				try
				{
					if (this.CALLAZA_p_AddOn.CALLAZA_p_Sec)
					{
						// In the encrypted mode the file is handed to the decryptor as a stream,
						// and the data is then parsed from the returned string instead of from the
						// file path.
						FileStream fsTemp = new FileStream(callaza_a_sXmlFilePath, FileMode.Open, FileAccess.Read);
						string sTemp =
							this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_p_GlobalCrypting.CALLAZA_m_DecryptDataG("A", fsTemp);
						fsTemp.Close();

						// The schema is read before the data in both modes. This gives the tables,
						// the column types and the parent-child relations used by GetChildRows
						// from the schema rather than from inference.
						dsTemp.ReadXmlSchema(callaza_a_sXmlSchemaPath);

						StringReader strreadTemp = new StringReader(sTemp);
						// With a schema already loaded, XmlReadMode.Auto reads the data against
						// that schema instead of inferring a new one.
						dsTemp.ReadXml(strreadTemp, XmlReadMode.Auto);
						strreadTemp.Close();
					}
					else
					{
						dsTemp.ReadXmlSchema(callaza_a_sXmlSchemaPath);
						dsTemp.ReadXml(callaza_a_sXmlFilePath);
					}
				}
				catch
				{
					// Any failure while reading is replaced by one exception that names both
					// paths. This covers a missing file, bad XML or a decryption error, and the
					// original exception and its message are not kept.
					throw new Exception("Menu File or Schema not found: " + callaza_a_sXmlFilePath + " / " + callaza_a_sXmlSchemaPath);
				}

				// A missing "level1" table or an unknown language only shows a message and returns
				// an empty table. With no entries, CALLAZA_m_ExistMenus returns false and
				// CALLAZA_m_CreateMenus adds nothing.
				if (dsTemp.Tables.Contains(sTableName))
				{
					string sMainAddOnMenu = "";
					// The filter keeps rows whose lng column equals the language code, and the
					// sort by id sets the order in which rows are flattened. The Hashtable they
					// are stored in does not keep that order for the later walks.
					DataRow[] drsTemp = dsTemp.Tables[sTableName].Select("lng='" + callaza_a_sLng + "'", "id");

					if (drsTemp.Length > 0)
					{
						foreach (DataRow dr1 in drsTemp)
						{
							arrMenus = this.CALLAZA_m_GetMenuDescription(dr1, callaza_a_sLng, out sMainAddOnMenu);

							// Hashtable.Add throws on a duplicate key. Two top-level rows that
							// yield the same main menu UID therefore abort the load, and so do two
							// rows that both lack any UID with the add-on prefix.
							htMenus.Add(sMainAddOnMenu, arrMenus);
						}
					}
					else
					{
						this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox("Selected Language not found in Menu File!");
					}
				}
				else
				{
					this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox("Invalid Menu File!");
				}
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				// Disposal runs on success and on failure. The returned lists hold values read
				// from the rows, not the rows themselves, so they stay usable after the DataSet is
				// gone.
				dsTemp?.Dispose();
			}

			return htMenus;
		}

		/// <summary>
		/// Flattens one top-level row and all its descendants, depth first, into a single list with
		/// ten slots per node. The slots are: 0 level ("1".."6"), 1 type, 2 item UID, 3 text, 4
		/// CALLAZA_e_MenuInfo, 5 image file, 6 UID of the item to insert after, 7 module, 8
		/// submodule, 9 demo flag. For example, a top node with two leaves gives 30 entries, with
		/// levels "1","2","2" at indexes 0, 10 and 20. Every consumer steps by 10 and reads these
		/// offsets, so the order of the Add calls below must not change.
		/// </summary>
		private ArrayList CALLAZA_m_GetMenuDescription(DataRow dr1, string callaza_a_sLng, out string callaza_a_sMainMenu)
		{
			ArrayList arrMenu = new ArrayList();
			// The key stays empty until the first UID, in depth-first order, that starts with
			// namespace prefix + add-on code. Later matches do not replace it. The exist and
			// delete walks look for that UID in the live menu.
			callaza_a_sMainMenu = "";

			int iLevel = 1;
			int iLevel0;
			string sTableName1 = "level1";
			string sTableName2 = "level2";
			string sTableName3 = "level3";
			string sTableName4 = "level4";
			string sTableName5 = "level5";
			string sTableName6 = "level6";
			string sTemp = "";

			try
			{
				// iLevel0 is the depth being written. It is raised before a node's children are
				// added and lowered after them, so it is back to 1 when the method returns.
				iLevel0 = iLevel;

				arrMenu.Add(iLevel0.ToString());
				// par is a placeholder type. The typing pass replaces it with POPUP or STRING once
				// the node's child rows are known.
				arrMenu.Add("par");

				// Columns are found by name and their values read through ItemArray. A column
				// missing from the schema makes Columns[name] return null, and the Ordinal access
				// then throws.
				sTemp = dr1.ItemArray.GetValue(dr1.Table.Columns["item"].Ordinal).ToString();
				callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sTemp.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sTemp : callaza_a_sMainMenu;
				arrMenu.Add(sTemp);

				arrMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["txt"].Ordinal));

				// Only the first character of the info text is used; it is cast to
				// CALLAZA_e_MenuInfo by CALLAZA_m_ConvertStringToMenuInfo.
				arrMenu.Add(CALLAZA_m_ConvertStringToMenuInfo(dr1.ItemArray.GetValue(dr1.Table.Columns["info"].Ordinal).ToString()));

				arrMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["img"].Ordinal));

				// beforeitem goes into slot 6. CALLAZA_m_CreateMenus uses it as the UID of the
				// sibling after which the new item is inserted.
				arrMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["beforeitem"].Ordinal));

				arrMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["modul"].Ordinal));
				arrMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["submodul"].Ordinal));

				arrMenu.Add(dr1.ItemArray.GetValue(dr1.Table.Columns["demo"].Ordinal));


				// Child rows are reached through the schema relation named level1_level2. The same
				// naming links each level to the next, down to level5_level6.
				DataRow[] drsLevel2 = dr1.GetChildRows(sTableName1 + "_" + sTableName2);

				// Typing pass: it scans the whole list in steps of 10 and retypes every entry at
				// the current depth that is still marked par. Earlier nodes at this depth were
				// typed when their own children were fetched, so only the node just added changes.
				// Example: a top node with one child is marked POPUP, and that child, having no
				// children, is later marked STRING.
				if (drsLevel2.Length == 0)
				{
					for (int i = 0; i < arrMenu.Count; i += 10)
					{
						if ((arrMenu[i].ToString() == iLevel0.ToString()) &
							(arrMenu[i + 1].ToString() == "par"))
						{
							arrMenu[i + 1] = "STRING";
						}
					}
				}
				else
				{
					for (int i = 0; i < arrMenu.Count; i += 10)
					{
						if ((arrMenu[i].ToString() == iLevel0.ToString()) &
							(arrMenu[i + 1].ToString() == "par"))
						{
							arrMenu[i + 1] = "POPUP";
						}
					}
				}

				// The children of this node are written one level deeper.
				iLevel0++;

				foreach (DataRow dr2 in drsLevel2)
				{
					arrMenu.Add(iLevel0.ToString());
					arrMenu.Add("par");

					sTemp = dr2.ItemArray.GetValue(dr2.Table.Columns["item"].Ordinal).ToString();
					callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sTemp.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sTemp : callaza_a_sMainMenu;
					arrMenu.Add(sTemp);

					arrMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["txt"].Ordinal));

					arrMenu.Add(CALLAZA_m_ConvertStringToMenuInfo(dr2.ItemArray.GetValue(dr2.Table.Columns["info"].Ordinal).ToString()));

					arrMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["img"].Ordinal));

					arrMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["beforeitem"].Ordinal));

					arrMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["modul"].Ordinal));
					arrMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["submodul"].Ordinal));

					arrMenu.Add(dr2.ItemArray.GetValue(dr2.Table.Columns["demo"].Ordinal));

					// Same pattern as level 2: add the node's ten slots, fetch its level3
					// children, type the node, then descend and come back.
					DataRow[] drsLevel3 = dr2.GetChildRows(sTableName2 + "_" + sTableName3);

					if (drsLevel3.Length == 0)
					{
						for (int i = 0; i < arrMenu.Count; i += 10)
						{
							if ((arrMenu[i].ToString() == iLevel0.ToString()) &
								(arrMenu[i + 1].ToString() == "par"))
							{
								arrMenu[i + 1] = "STRING";
							}
						}
					}
					else
					{
						for (int i = 0; i < arrMenu.Count; i += 10)
						{
							if ((arrMenu[i].ToString() == iLevel0.ToString()) &
								(arrMenu[i + 1].ToString() == "par"))
							{
								arrMenu[i + 1] = "POPUP";
							}
						}
					}

					iLevel0++;

					foreach (DataRow dr3 in drsLevel3)
					{
						arrMenu.Add(iLevel0.ToString());
						arrMenu.Add("par");

						sTemp = dr3.ItemArray.GetValue(dr3.Table.Columns["item"].Ordinal).ToString();
						callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sTemp.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sTemp : callaza_a_sMainMenu;
						arrMenu.Add(sTemp);

						arrMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["txt"].Ordinal));

						arrMenu.Add(CALLAZA_m_ConvertStringToMenuInfo(dr3.ItemArray.GetValue(dr3.Table.Columns["info"].Ordinal).ToString()));

						arrMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["img"].Ordinal));

						arrMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["beforeitem"].Ordinal));

						arrMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["modul"].Ordinal));
						arrMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["submodul"].Ordinal));

						arrMenu.Add(dr3.ItemArray.GetValue(dr3.Table.Columns["demo"].Ordinal));

						DataRow[] drsLevel4 = dr3.GetChildRows(sTableName3 + "_" + sTableName4);

						if (drsLevel4.Length == 0)
						{
							for (int i = 0; i < arrMenu.Count; i += 10)
							{
								if ((arrMenu[i].ToString() == iLevel0.ToString()) &
									(arrMenu[i + 1].ToString() == "par"))
								{
									arrMenu[i + 1] = "STRING";
								}
							}
						}
						else
						{
							for (int i = 0; i < arrMenu.Count; i += 10)
							{
								if ((arrMenu[i].ToString() == iLevel0.ToString()) &
									(arrMenu[i + 1].ToString() == "par"))
								{
									arrMenu[i + 1] = "POPUP";
								}
							}
						}

						iLevel0++;

						foreach (DataRow dr4 in drsLevel4)
						{
							arrMenu.Add(iLevel0.ToString());
							arrMenu.Add("par");

							sTemp = dr4.ItemArray.GetValue(dr4.Table.Columns["item"].Ordinal).ToString();
							callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sTemp.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sTemp : callaza_a_sMainMenu;
							arrMenu.Add(sTemp);

							arrMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["txt"].Ordinal));

							arrMenu.Add(CALLAZA_m_ConvertStringToMenuInfo(dr4.ItemArray.GetValue(dr4.Table.Columns["info"].Ordinal).ToString()));

							arrMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["img"].Ordinal));

							arrMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["beforeitem"].Ordinal));

							arrMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["modul"].Ordinal));
							arrMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["submodul"].Ordinal));

							arrMenu.Add(dr4.ItemArray.GetValue(dr4.Table.Columns["demo"].Ordinal));

							DataRow[] drsLevel5 = dr4.GetChildRows(sTableName4 + "_" + sTableName5);

							if (drsLevel5.Length == 0)
							{
								for (int i = 0; i < arrMenu.Count; i += 10)
								{
									if ((arrMenu[i].ToString() == iLevel0.ToString()) &
										(arrMenu[i + 1].ToString() == "par"))
									{
										arrMenu[i + 1] = "STRING";
									}
								}
							}
							else
							{
								for (int i = 0; i < arrMenu.Count; i += 10)
								{
									if ((arrMenu[i].ToString() == iLevel0.ToString()) &
										(arrMenu[i + 1].ToString() == "par"))
									{
										arrMenu[i + 1] = "POPUP";
									}
								}
							}

							iLevel0++;

							foreach (DataRow dr5 in drsLevel5)
							{
								arrMenu.Add(iLevel0.ToString());
								arrMenu.Add("par");

								sTemp = dr5.ItemArray.GetValue(dr5.Table.Columns["item"].Ordinal).ToString();
								callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sTemp.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sTemp : callaza_a_sMainMenu;
								arrMenu.Add(sTemp);

								arrMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["txt"].Ordinal));

								arrMenu.Add(CALLAZA_m_ConvertStringToMenuInfo(dr5.ItemArray.GetValue(dr5.Table.Columns["info"].Ordinal).ToString()));

								arrMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["img"].Ordinal));

								arrMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["beforeitem"].Ordinal));

								arrMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["modul"].Ordinal));
								arrMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["submodul"].Ordinal));

								arrMenu.Add(dr5.ItemArray.GetValue(dr5.Table.Columns["demo"].Ordinal));

								DataRow[] drsLevel6 = dr5.GetChildRows(sTableName5 + "_" + sTableName6);

								if (drsLevel6.Length == 0)
								{
									for (int i = 0; i < arrMenu.Count; i += 10)
									{
										if ((arrMenu[i].ToString() == iLevel0.ToString()) &
											(arrMenu[i + 1].ToString() == "par"))
										{
											arrMenu[i + 1] = "STRING";
										}
									}
								}
								else
								{
									for (int i = 0; i < arrMenu.Count; i += 10)
									{
										if ((arrMenu[i].ToString() == iLevel0.ToString()) &
											(arrMenu[i + 1].ToString() == "par"))
										{
											arrMenu[i + 1] = "POPUP";
										}
									}
								}

								iLevel0++;

								// No relation below level6 is read, so the nodes of this level are
								// written as STRING directly and skip the typing pass.
								foreach (DataRow dr6 in drsLevel6)
								{
									arrMenu.Add(iLevel0.ToString());
									arrMenu.Add("STRING");

									sTemp = dr6.ItemArray.GetValue(dr6.Table.Columns["item"].Ordinal).ToString();
									callaza_a_sMainMenu = ((callaza_a_sMainMenu == "") && (sTemp.StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))) ? sTemp : callaza_a_sMainMenu;
									arrMenu.Add(sTemp);

									arrMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["txt"].Ordinal));

									arrMenu.Add(CALLAZA_m_ConvertStringToMenuInfo(dr6.ItemArray.GetValue(dr6.Table.Columns["info"].Ordinal).ToString()));

									arrMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["img"].Ordinal));

									arrMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["beforeitem"].Ordinal));

									arrMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["modul"].Ordinal));
									arrMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["submodul"].Ordinal));

									arrMenu.Add(dr6.ItemArray.GetValue(dr6.Table.Columns["demo"].Ordinal));
								}

								// Back to the level-5 depth before the next level-5 sibling is
								// added.
								iLevel0--;
							}

							iLevel0--;
						}

						iLevel0--;
					}

					iLevel0--;
				}

				iLevel0--;
			}
			catch (Exception)
			{
				throw;
			}

			return arrMenu;
		}

		/// <summary>
		/// Casts the first character's code to the enum, giving the member whose numeric value
		/// equals that code. An empty info string throws IndexOutOfRangeException, which aborts the
		/// whole menu load.
		/// </summary>
		private CALLAZA_e_MenuInfo CALLAZA_m_ConvertStringToMenuInfo(string callaza_a_sString)
		{
			return (CALLAZA_e_MenuInfo)callaza_a_sString.ToCharArray()[0];
		}


		/// <summary>
		/// Returns true when at least one entry's main item is found under the module menu. The
		/// search follows only popups whose UIDs appear in that entry's list.
		/// </summary>
		private bool CALLAZA_m_ExistMenus()
		{
			bool bExistMenus = false;
			int iPoc = 0;

			try
			{
				foreach (DictionaryEntry de in callaza_i_htMenus)
				{
					bExistMenus = CALLAZA_m_ExistSelectedChilds(callaza_i_sboModuleMenuItem, de);
					iPoc += (bExistMenus ? 1 : 0);
				}
			}
			catch
			{ }

			// An exception during the walk is swallowed. The entries counted before it still
			// decide the result.
			bExistMenus = (iPoc > 0);

			return bExistMenus;
		}

		private bool CALLAZA_m_ExistMenusExtended()
		{
			return this.CALLAZA_p_MenuUserExtended;
		}

		/// <summary>
		/// Depth-first search for the entry's main item. At each level it looks only at sub-items
		/// whose UID is in the entry's list, returns true at the first UID that starts with the
		/// key, and otherwise descends into the listed popups. Example: with key X under client
		/// popup P under the module menu, P is listed but does not start with X, so it is queued,
		/// and one level down X is found.
		/// </summary>
		private bool CALLAZA_m_ExistSelectedChilds(MenuItem callaza_a_sboParentMenuItem, DictionaryEntry callaza_a_deMenu)
		{
			bool bResultMenu = false;
			string sKeyMenu = callaza_a_deMenu.Key.ToString();
			ArrayList arrValueMenu = (ArrayList)callaza_a_deMenu.Value;
			string sParentMenuUID = callaza_a_sboParentMenuItem.UID;
			ArrayList arrChildMenu = new ArrayList();

			foreach (MenuItem sboMenuItemTemp in callaza_a_sboParentMenuItem.SubMenus)
			{
				string sMenuUID = sboMenuItemTemp.UID;

				if (arrValueMenu.Contains(sMenuUID))
				{
					if (sboMenuItemTemp.UID.IndexOf(sKeyMenu, 0) == 0)
					{
						return true;
					}

					if (sboMenuItemTemp.Type == BoMenuType.mt_POPUP)
					{
						arrChildMenu.Add(sboMenuItemTemp);
					}
				}
			}

			// Descent starts only after all siblings at this level are checked, so a main item at
			// this level is found before any deeper search.
			foreach (MenuItem sboMenuItemTemp in arrChildMenu)
			{
				if (CALLAZA_m_ExistSelectedChilds(sboMenuItemTemp, callaza_a_deMenu))
				{
					return true;
				}
			}

			return bResultMenu;
		}


		/// <summary>
		/// Removes every add-on tree found under the module menu. Client-owned popups listed in the
		/// XML (UIDs without the prefix) are only walked through, never removed, because only UIDs
		/// starting with the entry key reach CALLAZA_m_DeleteMenuTree.
		/// </summary>
		private void CALLAZA_m_DeleteMenus()
		{
			try
			{
				foreach (DictionaryEntry de in callaza_i_htMenus)
				{
					CALLAZA_m_DeleteSelectedChilds(callaza_i_sboModuleMenuItem, de);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Removes only the Extended and LicenceExtended items of each entry. The flag is reset
		/// afterwards so that the next CALLAZA_m_LoadCallazaExtendedMenu rebuilds them.
		/// </summary>
		private void CALLAZA_m_DeleteMenusExtended()
		{
			try
			{
				foreach (DictionaryEntry de in callaza_i_htMenus)
				{
					CALLAZA_m_DeleteSelectedMenu(callaza_i_sboModuleMenuItem, de, callaza_i_alInfoExtended);
				}

				this.CALLAZA_p_MenuUserExtended = false;
			}
			catch (Exception)
			{
				throw;
			}
		}


		/// <summary>
		/// Removes an item and its whole subtree, children first. Any exception while reading
		/// SubMenus is treated as no submenus, and the item is then removed directly from its
		/// parent.
		/// </summary>
		private void CALLAZA_m_DeleteMenuTree(MenuItem callaza_a_sboParentMenuItem, MenuItem callaza_a_sboMenuItem)
		{
			Menus sboMenusChild = null;

			try
			{
				sboMenusChild = callaza_a_sboMenuItem.SubMenus;
			}
			catch { }

			if (sboMenusChild != null)
			{
				// Walking from the last index down keeps the remaining indexes valid while items
				// are removed.
				for (int i = sboMenusChild.Count - 1; i > -1; i--)
				{
					MenuItem sboMenuItemTemp = sboMenusChild.Item(i);

					CALLAZA_m_DeleteMenuTree(callaza_a_sboMenuItem, sboMenuItemTemp);
				}

				callaza_a_sboParentMenuItem.SubMenus.Remove(callaza_a_sboMenuItem);
			}
			else
			{
				callaza_a_sboParentMenuItem.SubMenus.Remove(callaza_a_sboMenuItem);
			}
		}

		/// <summary>
		/// Collects the UIDs of nodes whose info is in callaza_a_alInfo. It then removes those of
		/// them found directly under the entry's top item or one level below.
		/// </summary>
		private void CALLAZA_m_DeleteSelectedMenu(MenuItem callaza_a_sboParentMenuItem, DictionaryEntry callaza_a_deMenu, ArrayList callaza_a_alInfo)
		{
			CALLAZA_e_MenuInfo eMenuInfoTemp;
			ArrayList arrMenuTemp = new ArrayList();
			ArrayList arrMenuSelected = new ArrayList();
			string sKeyMenu = callaza_a_deMenu.Key.ToString();

			arrMenuTemp = (ArrayList)callaza_a_deMenu.Value;

			for (int i = 0; i < arrMenuTemp.Count; i += 10)
			{
				eMenuInfoTemp = (CALLAZA_e_MenuInfo)arrMenuTemp[i + 4];

				if (callaza_a_alInfo.Contains(eMenuInfoTemp))
				{
					arrMenuSelected.Add(arrMenuTemp[i + 2]);
				}
			}

			if (arrMenuSelected.Count > 0)
			{
				// The main item is looked up by key directly under the given parent. Only main
				// items that sit right below that parent are reached, here the module menu.
				MenuItem sboMenuItem = callaza_a_sboParentMenuItem.SubMenus.Item(sKeyMenu);
				Menus sboMenusChild = sboMenuItem.SubMenus;

				if (sboMenusChild != null)
				{
					for (int i = sboMenusChild.Count - 1; i > -1; i--)
					{
						MenuItem sboMenuItemTemp = sboMenusChild.Item(i);

						// A selected popup is removed together with its subtree, and a selected
						// string item is removed by UID. An unselected child gets its own children
						// checked one level further by CALLAZA_m_DeleteSelectedSubmenu.
						if (arrMenuSelected.Contains(sboMenuItemTemp.UID))
						{
							if (sboMenuItemTemp.Type == BoMenuType.mt_POPUP)
							{
								CALLAZA_m_DeleteMenuTree(sboMenuItem, sboMenuItemTemp);
							}
							else
							{
								sboMenuItem.SubMenus.RemoveEx(sboMenuItemTemp.UID);
							}
						}
						else
						{
							CALLAZA_m_DeleteSelectedSubmenu(sboMenuItem, sboMenuItemTemp, arrMenuSelected);
						}
					}
				}
				else
				{
					if (arrMenuSelected.Contains(sboMenuItem.UID))
					{
						callaza_a_sboParentMenuItem.SubMenus.Remove(sboMenuItem);
					}
				}
			}
		}

		/// <summary>
		/// Removes the selected direct children of one item: popups with their subtrees, strings by
		/// UID. It does not go deeper than these children.
		/// </summary>
		private void CALLAZA_m_DeleteSelectedSubmenu(MenuItem callaza_a_sboParentMenuItem, MenuItem callaza_a_sboMenuItem, ArrayList callaza_a_alMenuSelected)
		{
			Menus sboMenusChild = callaza_a_sboMenuItem.SubMenus;

			if (sboMenusChild != null)
			{
				for (int i = sboMenusChild.Count - 1; i > -1; i--)
				{
					MenuItem sboMenuItemTemp = sboMenusChild.Item(i);

					if (callaza_a_alMenuSelected.Contains(sboMenuItemTemp.UID))
					{
						if (sboMenuItemTemp.Type == BoMenuType.mt_POPUP)
						{
							CALLAZA_m_DeleteMenuTree(callaza_a_sboMenuItem, sboMenuItemTemp);
						}
						else
						{
							callaza_a_sboMenuItem.SubMenus.RemoveEx(sboMenuItemTemp.UID);
						}
					}
				}
			}
			else
			{
				if (callaza_a_alMenuSelected.Contains(callaza_a_sboMenuItem.UID))
				{
					callaza_a_sboParentMenuItem.SubMenus.Remove(callaza_a_sboMenuItem);
				}
			}
		}

		/// <summary>
		/// Recursive counterpart of CALLAZA_m_ExistSelectedChilds. It removes the add-on's own top
		/// items wherever they sit under listed client popups.
		/// </summary>
		private void CALLAZA_m_DeleteSelectedChilds(MenuItem callaza_a_sboParentMenuItem, DictionaryEntry callaza_a_deMenu)
		{
			string sKeyMenu = callaza_a_deMenu.Key.ToString();
			ArrayList arrValueMenu = (ArrayList)callaza_a_deMenu.Value;
			string sParentMenuUID = callaza_a_sboParentMenuItem.UID;
			ArrayList arrChildMenu = new ArrayList();

			if (callaza_a_sboParentMenuItem.SubMenus.Count > 0)
			{
				foreach (MenuItem sboMenuItemTemp in callaza_a_sboParentMenuItem.SubMenus)
				{
					string sMenuUID = sboMenuItemTemp.UID;

					if (arrValueMenu.Contains(sMenuUID))
					{
						// A UID that starts with the key is the add-on's own subtree and is
						// removed whole. Any other listed popup belongs to the client and is only
						// searched further.
						if (sboMenuItemTemp.UID.IndexOf(sKeyMenu, 0) == 0)
						{
							CALLAZA_m_DeleteMenuTree(callaza_a_sboParentMenuItem, sboMenuItemTemp);
						}
						else if (sboMenuItemTemp.Type == BoMenuType.mt_POPUP)
						{
							arrChildMenu.Add(sboMenuItemTemp);
						}
					}
				}
			}

			foreach (MenuItem sboMenuItemTemp in arrChildMenu)
			{
				this.CALLAZA_m_DeleteSelectedChilds(sboMenuItemTemp, callaza_a_deMenu);
			}
		}


		/// <summary>
		/// Builds the base menu from each entry's flattened list. If the add-on is active, each
		/// Normal-group node that passes the module or demo check is created, or an existing client
		/// item is reused. If it is not active, the entry is built only when it holds Upgrade
		/// nodes: the top item and the Upgrade nodes are built, and any missing ancestors are
		/// rebuilt on demand.
		/// </summary>
		private void CALLAZA_m_CreateMenus()
		{
			try
			{
				// One variable per depth holds the last item built or fetched there: sboLevel0SPE
				// for level 1, sboLevel1SPE for level 2, and so on. The lists are depth first, so
				// that item is the parent for the nodes that follow.
				MenuItem sboLevel0SPE = null;
				MenuItem sboLevel1SPE = null;
				MenuItem sboLevel2SPE = null;
				MenuItem sboLevel3SPE = null;
				MenuItem sboLevel4SPE = null;
				MenuItem sboLevel5SPE = null;
				ArrayList arrMenu = new ArrayList();
				int iMenuPosition = 0;
				string sMenuTitle = "";
				bool bEnabled = true;
				CALLAZA_e_MenuInfo eMenuInfoTemp;

				foreach (DictionaryEntry de in callaza_i_htMenus)
				{
					arrMenu = (ArrayList)de.Value;

					if (callaza_i_clsAddOn.CALLAZA_p_AddOnActive)
					{
						for (int i = 0; i < arrMenu.Count; i += 10)
						{
							eMenuInfoTemp = (CALLAZA_e_MenuInfo)arrMenu[i + 4];

							if (callaza_i_alInfoNormal.Contains(eMenuInfoTemp))
							{
								// CALLAZA_m_IsPermittedMenuItem applies the demo flag or the
								// module registration check. A node that fails is not built, but
								// the loop still visits its children.
								bEnabled = this.CALLAZA_m_IsPermittedMenuItem(ref arrMenu, i);

								switch (arrMenu[i].ToString())
								{
									case "1":

										if (bEnabled)
										{
											// Own items, whose UIDs start with namespace prefix +
											// add-on code, are always added. A foreign UID is
											// added only when the parent lacks it; otherwise the
											// client's existing item is fetched and used as the
											// parent.
											if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) || !callaza_i_sboModuleMenuItem.SubMenus.Exists(arrMenu[i + 2].ToString()))
											{
												// An empty beforeitem appends the item at the end.
												// Otherwise it goes right after the named sibling,
												// or at the end when that sibling is not found.
												// Example: with five siblings and the named one at
												// index 2, the position is 3; if it is not found,
												// the position is 5.
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = callaza_i_sboModuleMenuItem.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(callaza_i_sboModuleMenuItem, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? callaza_i_sboModuleMenuItem.SubMenus.Count : iMenuPosition;
												}

												// The title is the XML text, with " (demo)" appended
												// in demo mode for nodes whose demo slot is Y.
												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel0SPE = callaza_i_sboModuleMenuItem.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel0SPE = callaza_i_sboModuleMenuItem.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												// The image is set only when slot 5 names a file
												// that exists in the main add-on's images directory.
												this.CALLAZA_m_SetMenuItemImage(sboLevel0SPE, arrMenu, i);
											}
											else
											{
												sboLevel0SPE = callaza_i_sboModuleMenuItem.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}

										break;
									case "2":

										if (bEnabled)
										{
											if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) || !sboLevel0SPE.SubMenus.Exists(arrMenu[i + 2].ToString()))
											{
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel0SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel0SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel0SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												this.CALLAZA_m_SetMenuItemImage(sboLevel1SPE, arrMenu, i);
											}
											else
											{
												sboLevel1SPE = sboLevel0SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}

										break;
									case "3":

										if (bEnabled)
										{
											if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) || !sboLevel1SPE.SubMenus.Exists(arrMenu[i + 2].ToString()))
											{
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel1SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel1SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel1SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												this.CALLAZA_m_SetMenuItemImage(sboLevel2SPE, arrMenu, i);
											}
											else
											{
												sboLevel2SPE = sboLevel1SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}

										break;
									case "4":

										if (bEnabled)
										{
											if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) || !sboLevel2SPE.SubMenus.Exists(arrMenu[i + 2].ToString()))
											{
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel2SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel2SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel2SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel3SPE = sboLevel2SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel3SPE = sboLevel2SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												this.CALLAZA_m_SetMenuItemImage(sboLevel3SPE, arrMenu, i);
											}
											else
											{
												sboLevel3SPE = sboLevel2SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}

										break;
									case "5":

										if (bEnabled)
										{
											if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) || !sboLevel3SPE.SubMenus.Exists(arrMenu[i + 2].ToString()))
											{
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel3SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel3SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel3SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel4SPE = sboLevel3SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel4SPE = sboLevel3SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												this.CALLAZA_m_SetMenuItemImage(sboLevel4SPE, arrMenu, i);
											}
											else
											{
												sboLevel4SPE = sboLevel3SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}

										break;
									case "6":

										// Level 6 has no reuse check: the item is always added
										// under the last level-5 item.
										if (bEnabled)
										{
											if (arrMenu[i + 6].ToString() == "")
											{
												iMenuPosition = sboLevel4SPE.SubMenus.Count;
											}
											else
											{
												iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel4SPE, arrMenu[i + 6].ToString());
												iMenuPosition = (iMenuPosition < 0) ? sboLevel4SPE.SubMenus.Count : iMenuPosition;
											}

											sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

											if (arrMenu[i + 1].ToString() == "POPUP")
											{
												sboLevel5SPE = sboLevel4SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
											}
											else
											{
												sboLevel5SPE = sboLevel4SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
											}

											this.CALLAZA_m_SetMenuItemImage(sboLevel5SPE, arrMenu, i);
										}

										break;
								}
							}
						}  // for (int i = 0; i < arrMenu.Count; i += 10)
					}  // if (callaza_i_AddOn.CALLAZA_p_AddOnActive)
					else
					{
						// Addon je neplatny
						int iIndexLevel0, iIndexLevel1, iIndexLevel2, iIndexLevel3, iIndexLevel4, iIndexLevel5, iIndexLevel6;
						// Width of each key part in the lookup tables built by
						// CALLAZA_m_GetMenuStructure. The substring offsets used to find ancestors
						// below depend on it.
						int iMenuLength = 3;

						Hashtable htMenu1 = new Hashtable();
						Hashtable htMenu2 = new Hashtable();

						// bEnabled is reused here to mean the entry holds at least one Upgrade
						// node. Without one, nothing of this entry is built.
						bEnabled = this.CALLAZA_m_GetMenuStructure(ref htMenu1, ref htMenu2, arrMenu, 10, iMenuLength, callaza_i_alInfoUpgrade);

						if (bEnabled)
						{
							string sKey;

							for (int i = 0; i < arrMenu.Count; i += 10)
							{
								eMenuInfoTemp = (CALLAZA_e_MenuInfo)arrMenu[i + 4];

								switch (arrMenu[i].ToString())
								{
									case "1":

										// The top item is created only when it is the add-on's
										// own. A client top item is fetched instead and must
										// already exist.
										if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
										{
											if (arrMenu[i + 6].ToString() == "")
											{
												iMenuPosition = callaza_i_sboModuleMenuItem.SubMenus.Count;
											}
											else
											{
												iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(callaza_i_sboModuleMenuItem, arrMenu[i + 6].ToString());
												iMenuPosition = (iMenuPosition < 0) ? callaza_i_sboModuleMenuItem.SubMenus.Count : iMenuPosition;
											}

											sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

											if (arrMenu[i + 1].ToString() == "POPUP")
											{
												sboLevel0SPE = callaza_i_sboModuleMenuItem.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
											}
											else
											{
												sboLevel0SPE = callaza_i_sboModuleMenuItem.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
											}

											this.CALLAZA_m_SetMenuItemImage(sboLevel0SPE, arrMenu, i);
										}
										else
										{
											sboLevel0SPE = callaza_i_sboModuleMenuItem.SubMenus.Item(arrMenu[i + 2].ToString());
										}

										break;
									case "2":

										// Below level 1, only Upgrade-group nodes are built in
										// this branch.
										if (callaza_i_alInfoUpgrade.Contains(eMenuInfoTemp))
										{
											if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
											{
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel0SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel0SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel0SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												this.CALLAZA_m_SetMenuItemImage(sboLevel1SPE, arrMenu, i);
											}
											else
											{
												sboLevel1SPE = sboLevel0SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
										else
										{
											// A non-Upgrade level-2 node clears the variables for
											// levels 2 to 6. Upgrade nodes further down then see
											// their ancestors as not built and rebuild them from
											// the lookup tables.
											sboLevel2SPE = null;
											sboLevel3SPE = null;
											sboLevel4SPE = null;
											sboLevel5SPE = null;
											sboLevel1SPE = null;
										}

										break;
									case "3":

										if (callaza_i_alInfoUpgrade.Contains(eMenuInfoTemp))
										{
											if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
											{
												// The level-2 parent was not built, so it is rebuilt
												// here from the lookup tables before this node is
												// added.
												if (sboLevel1SPE == null)
												{
													if (htMenu2.ContainsKey(i))
													{
														// Each key has three parts, count, level digit and
														// position, each iMenuLength characters wide, so the
														// position part starts at offset iMenuLength + 1.
														// That position is used as the count of a level-2
														// key whose own position is 1. Example, writing keys
														// as (count, level, position): a node keyed (3,3,2)
														// looks up (2,2,1).
														sKey = htMenu2[i].ToString();
														sKey = sKey.Substring(iMenuLength + 1, iMenuLength) + "2" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
														iIndexLevel0 = Int32.Parse(htMenu1[sKey].ToString());

														// Ancestors rebuilt here are created when their UID
														// starts with the namespace prefix alone, without
														// the add-on code, and are fetched otherwise.
														if (arrMenu[iIndexLevel0 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
														{
															if (arrMenu[iIndexLevel0 + 6].ToString() == "")
															{
																iMenuPosition = sboLevel0SPE.SubMenus.Count;
															}
															else
															{
																iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel0SPE, arrMenu[iIndexLevel0 + 6].ToString());
																iMenuPosition = (iMenuPosition < 0) ? sboLevel0SPE.SubMenus.Count : iMenuPosition;
															}

															sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[iIndexLevel0 + 2].ToString(), arrMenu[iIndexLevel0 + 3].ToString(), arrMenu[iIndexLevel0 + 9].ToString());

															if (arrMenu[iIndexLevel0 + 1].ToString() == "POPUP")
															{
																sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[iIndexLevel0 + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
															}
															else
															{
																sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[iIndexLevel0 + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
															}

															this.CALLAZA_m_SetMenuItemImage(sboLevel1SPE, arrMenu, iIndexLevel0);
														}
														else
														{
															sboLevel1SPE = sboLevel0SPE.SubMenus.Item(arrMenu[iIndexLevel0 + 2].ToString());
														}
													}
												}

												// With the parent in place, the node itself is
												// positioned and added in the same way as in the
												// active branch.
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel1SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel1SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel1SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												this.CALLAZA_m_SetMenuItemImage(sboLevel2SPE, arrMenu, i);
											}
											else
											{
												sboLevel2SPE = sboLevel1SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
										else
										{
											sboLevel3SPE = null;
											sboLevel4SPE = null;
											sboLevel5SPE = null;
											sboLevel2SPE = null;
										}

										break;
									case "4":

										if (callaza_i_alInfoUpgrade.Contains(eMenuInfoTemp))
										{
											if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
											{
												// Two ancestors may be missing here. The level-3
												// parent is found from this node's key, the level-2
												// one from the level-3 key if that one is also
												// unbuilt, and both are then built top down.
												if (sboLevel2SPE == null)
												{
													if (htMenu2.ContainsKey(i))
													{
														sKey = htMenu2[i].ToString();
														sKey = sKey.Substring(iMenuLength + 1, iMenuLength) + "3" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
														iIndexLevel1 = Int32.Parse(htMenu1[sKey].ToString());

														// sboLevel1SPE holds the level-2 item, so this step
														// runs only when level 2 was also cleared by a
														// non-Upgrade node.
														if (sboLevel1SPE == null)
														{
															if (htMenu2.ContainsKey(iIndexLevel1))
															{
																sKey = htMenu2[iIndexLevel1].ToString();
																sKey = sKey.Substring(iMenuLength + 1, iMenuLength) + "2" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
																iIndexLevel0 = Int32.Parse(htMenu1[sKey].ToString());

																if (arrMenu[iIndexLevel0 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
																{
																	if (arrMenu[iIndexLevel0 + 6].ToString() == "")
																	{
																		iMenuPosition = sboLevel0SPE.SubMenus.Count;
																	}
																	else
																	{
																		iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel0SPE, arrMenu[iIndexLevel0 + 6].ToString());
																		iMenuPosition = (iMenuPosition < 0) ? sboLevel0SPE.SubMenus.Count : iMenuPosition;
																	}

																	sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[iIndexLevel0 + 2].ToString(), arrMenu[iIndexLevel0 + 3].ToString(), arrMenu[iIndexLevel0 + 9].ToString());

																	if (arrMenu[iIndexLevel0 + 1].ToString() == "POPUP")
																	{
																		sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[iIndexLevel0 + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
																	}
																	else
																	{
																		sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[iIndexLevel0 + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
																	}

																	this.CALLAZA_m_SetMenuItemImage(sboLevel1SPE, arrMenu, iIndexLevel0);
																}
																else
																{
																	sboLevel1SPE = sboLevel0SPE.SubMenus.Item(arrMenu[iIndexLevel0 + 2].ToString());
																}
															}
														}

														if (arrMenu[iIndexLevel1 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
														{
															if (arrMenu[iIndexLevel1 + 6].ToString() == "")
															{
																iMenuPosition = sboLevel1SPE.SubMenus.Count;
															}
															else
															{
																iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel1SPE, arrMenu[iIndexLevel1 + 6].ToString());
																iMenuPosition = (iMenuPosition < 0) ? sboLevel1SPE.SubMenus.Count : iMenuPosition;
															}

															sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[iIndexLevel1 + 2].ToString(), arrMenu[iIndexLevel1 + 3].ToString(), arrMenu[iIndexLevel1 + 9].ToString());

															if (arrMenu[iIndexLevel1 + 1].ToString() == "POPUP")
															{
																sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[iIndexLevel1 + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
															}
															else
															{
																sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[iIndexLevel1 + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
															}

															this.CALLAZA_m_SetMenuItemImage(sboLevel2SPE, arrMenu, iIndexLevel1);
														}
														else
														{
															sboLevel2SPE = sboLevel1SPE.SubMenus.Item(arrMenu[iIndexLevel1 + 2].ToString());
														}
													}
												}

												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel2SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel2SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel2SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel3SPE = sboLevel2SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel3SPE = sboLevel2SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												this.CALLAZA_m_SetMenuItemImage(sboLevel3SPE, arrMenu, i);
											}
											else
											{
												sboLevel3SPE = sboLevel2SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
										else
										{
											sboLevel4SPE = null;
											sboLevel5SPE = null;
											sboLevel3SPE = null;
										}

										break;
									case "5":

										if (callaza_i_alInfoUpgrade.Contains(eMenuInfoTemp))
										{
											if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode))
											{
												if (sboLevel3SPE == null)
												{
													if (htMenu2.ContainsKey(i))
													{
														sKey = htMenu2[i].ToString();
														sKey = sKey.Substring(iMenuLength + 1, iMenuLength) + "4" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
														iIndexLevel2 = Int32.Parse(htMenu1[sKey].ToString());

														// Each further step up is taken only while that
														// ancestor's variable is still null, so ancestors
														// already built are reused.
														if ((sboLevel2SPE == null) && htMenu2.ContainsKey(iIndexLevel2))
														{
															sKey = htMenu2[iIndexLevel2].ToString();
															sKey = sKey.Substring(iMenuLength + 1, iMenuLength) + "3" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
															iIndexLevel1 = Int32.Parse(htMenu1[sKey].ToString());

															if (sboLevel1SPE == null)
															{
																if (htMenu2.ContainsKey(iIndexLevel1))
																{
																	sKey = htMenu2[iIndexLevel1].ToString();
																	sKey = sKey.Substring(iMenuLength + 1, iMenuLength) + "2" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
																	iIndexLevel0 = Int32.Parse(htMenu1[sKey].ToString());

																	if (arrMenu[iIndexLevel0 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
																	{
																		if (arrMenu[iIndexLevel0 + 6].ToString() == "")
																		{
																			iMenuPosition = sboLevel0SPE.SubMenus.Count;
																		}
																		else
																		{
																			iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel0SPE, arrMenu[iIndexLevel0 + 6].ToString());
																			iMenuPosition = (iMenuPosition < 0) ? sboLevel0SPE.SubMenus.Count : iMenuPosition;
																		}

																		sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[iIndexLevel0 + 2].ToString(), arrMenu[iIndexLevel0 + 3].ToString(), arrMenu[iIndexLevel0 + 9].ToString());

																		if (arrMenu[iIndexLevel0 + 1].ToString() == "POPUP")
																		{
																			sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[iIndexLevel0 + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
																		}
																		else
																		{
																			sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[iIndexLevel0 + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
																		}

																		this.CALLAZA_m_SetMenuItemImage(sboLevel1SPE, arrMenu, iIndexLevel0);
																	}
																	else
																	{
																		sboLevel1SPE = sboLevel0SPE.SubMenus.Item(arrMenu[iIndexLevel0 + 2].ToString());
																	}
																}
															}

															if (arrMenu[iIndexLevel1 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
															{
																if (arrMenu[iIndexLevel1 + 6].ToString() == "")
																{
																	iMenuPosition = sboLevel1SPE.SubMenus.Count;
																}
																else
																{
																	iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel1SPE, arrMenu[iIndexLevel1 + 6].ToString());
																	iMenuPosition = (iMenuPosition < 0) ? sboLevel1SPE.SubMenus.Count : iMenuPosition;
																}

																sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[iIndexLevel1 + 2].ToString(), arrMenu[iIndexLevel1 + 3].ToString(), arrMenu[iIndexLevel1 + 9].ToString());

																if (arrMenu[iIndexLevel1 + 1].ToString() == "POPUP")
																{
																	sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[iIndexLevel1 + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
																}
																else
																{
																	sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[iIndexLevel1 + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
																}

																this.CALLAZA_m_SetMenuItemImage(sboLevel2SPE, arrMenu, iIndexLevel1);
															}
															else
															{
																sboLevel2SPE = sboLevel1SPE.SubMenus.Item(arrMenu[iIndexLevel1 + 2].ToString());
															}
														}

														if (arrMenu[iIndexLevel2 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
														{
															if (arrMenu[iIndexLevel2 + 6].ToString() == "")
															{
																iMenuPosition = sboLevel2SPE.SubMenus.Count;
															}
															else
															{
																iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel2SPE, arrMenu[iIndexLevel2 + 6].ToString());
																iMenuPosition = (iMenuPosition < 0) ? sboLevel2SPE.SubMenus.Count : iMenuPosition;
															}

															sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[iIndexLevel2 + 2].ToString(), arrMenu[iIndexLevel2 + 3].ToString(), arrMenu[iIndexLevel2 + 9].ToString());

															if (arrMenu[iIndexLevel2 + 1].ToString() == "POPUP")
															{
																sboLevel3SPE = sboLevel2SPE.SubMenus.Add(arrMenu[iIndexLevel2 + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
															}
															else
															{
																sboLevel3SPE = sboLevel2SPE.SubMenus.Add(arrMenu[iIndexLevel2 + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
															}

															this.CALLAZA_m_SetMenuItemImage(sboLevel3SPE, arrMenu, iIndexLevel2);
														}
														else
														{
															sboLevel3SPE = sboLevel2SPE.SubMenus.Item(arrMenu[iIndexLevel2 + 2].ToString());
														}
													}
												}

												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel3SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel3SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel3SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel4SPE = sboLevel3SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel4SPE = sboLevel3SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												this.CALLAZA_m_SetMenuItemImage(sboLevel4SPE, arrMenu, i);
											}
											else
											{
												sboLevel4SPE = sboLevel3SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
										else
										{
											sboLevel5SPE = null;
											sboLevel4SPE = null;
										}

										break;
									case "6":

										if (callaza_i_alInfoUpgrade.Contains(eMenuInfoTemp))
										{
											// A level-6 node can need up to four missing
											// ancestors. They are found by walking the keys upward
											// and rebuilt from level 2 down to level 5.
											if (sboLevel4SPE == null)
											{
												if (htMenu2.ContainsKey(i))
												{
													sKey = htMenu2[i].ToString();
													sKey = sKey.Substring(iMenuLength + 1, iMenuLength) + "5" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
													iIndexLevel3 = Int32.Parse(htMenu1[sKey].ToString());

													if ((sboLevel3SPE == null) && htMenu2.ContainsKey(iIndexLevel3))
													{
														sKey = htMenu2[iIndexLevel3].ToString();
														sKey = sKey.Substring(iMenuLength + 1, iMenuLength) + "4" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
														iIndexLevel2 = Int32.Parse(htMenu1[sKey].ToString());

														if ((sboLevel2SPE == null) && htMenu2.ContainsKey(iIndexLevel2))
														{
															sKey = htMenu2[iIndexLevel2].ToString();
															sKey = sKey.Substring(iMenuLength + 1, iMenuLength) + "3" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
															iIndexLevel1 = Int32.Parse(htMenu1[sKey].ToString());

															if (sboLevel1SPE == null)
															{
																if (htMenu2.ContainsKey(iIndexLevel1))
																{
																	sKey = htMenu2[iIndexLevel1].ToString();
																	sKey = sKey.Substring(iMenuLength + 1, iMenuLength) + "2" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, iMenuLength);
																	iIndexLevel0 = Int32.Parse(htMenu1[sKey].ToString());

																	if (arrMenu[iIndexLevel0 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
																	{
																		if (arrMenu[iIndexLevel0 + 6].ToString() == "")
																		{
																			iMenuPosition = sboLevel0SPE.SubMenus.Count;
																		}
																		else
																		{
																			iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel0SPE, arrMenu[iIndexLevel0 + 6].ToString());
																			iMenuPosition = (iMenuPosition < 0) ? sboLevel0SPE.SubMenus.Count : iMenuPosition;
																		}

																		sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[iIndexLevel0 + 2].ToString(), arrMenu[iIndexLevel0 + 3].ToString(), arrMenu[iIndexLevel0 + 9].ToString());

																		if (arrMenu[iIndexLevel0 + 1].ToString() == "POPUP")
																		{
																			sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[iIndexLevel0 + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
																		}
																		else
																		{
																			sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[iIndexLevel0 + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
																		}

																		this.CALLAZA_m_SetMenuItemImage(sboLevel1SPE, arrMenu, iIndexLevel0);
																	}
																	else
																	{
																		sboLevel1SPE = sboLevel0SPE.SubMenus.Item(arrMenu[iIndexLevel0 + 2].ToString());
																	}
																}
															}

															if (arrMenu[iIndexLevel1 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
															{
																if (arrMenu[iIndexLevel1 + 6].ToString() == "")
																{
																	iMenuPosition = sboLevel1SPE.SubMenus.Count;
																}
																else
																{
																	iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel1SPE, arrMenu[iIndexLevel1 + 6].ToString());
																	iMenuPosition = (iMenuPosition < 0) ? sboLevel1SPE.SubMenus.Count : iMenuPosition;
																}

																sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[iIndexLevel1 + 2].ToString(), arrMenu[iIndexLevel1 + 3].ToString(), arrMenu[iIndexLevel1 + 9].ToString());

																if (arrMenu[iIndexLevel1 + 1].ToString() == "POPUP")
																{
																	sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[iIndexLevel1 + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
																}
																else
																{
																	sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[iIndexLevel1 + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
																}

																this.CALLAZA_m_SetMenuItemImage(sboLevel2SPE, arrMenu, iIndexLevel1);
															}
															else
															{
																sboLevel2SPE = sboLevel1SPE.SubMenus.Item(arrMenu[iIndexLevel1 + 2].ToString());
															}
														}

														if (arrMenu[iIndexLevel2 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
														{
															if (arrMenu[iIndexLevel2 + 6].ToString() == "")
															{
																iMenuPosition = sboLevel2SPE.SubMenus.Count;
															}
															else
															{
																iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel2SPE, arrMenu[iIndexLevel2 + 6].ToString());
																iMenuPosition = (iMenuPosition < 0) ? sboLevel2SPE.SubMenus.Count : iMenuPosition;
															}

															sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[iIndexLevel2 + 2].ToString(), arrMenu[iIndexLevel2 + 3].ToString(), arrMenu[iIndexLevel2 + 9].ToString());

															if (arrMenu[iIndexLevel2 + 1].ToString() == "POPUP")
															{
																sboLevel3SPE = sboLevel2SPE.SubMenus.Add(arrMenu[iIndexLevel2 + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
															}
															else
															{
																sboLevel3SPE = sboLevel2SPE.SubMenus.Add(arrMenu[iIndexLevel2 + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
															}

															this.CALLAZA_m_SetMenuItemImage(sboLevel3SPE, arrMenu, iIndexLevel2);
														}
														else
														{
															sboLevel3SPE = sboLevel2SPE.SubMenus.Item(arrMenu[iIndexLevel2 + 2].ToString());
														}
													}

													if (arrMenu[iIndexLevel3 + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace))
													{
														if (arrMenu[iIndexLevel3 + 6].ToString() == "")
														{
															iMenuPosition = sboLevel3SPE.SubMenus.Count;
														}
														else
														{
															iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel3SPE, arrMenu[iIndexLevel3 + 6].ToString());
															iMenuPosition = (iMenuPosition < 0) ? sboLevel3SPE.SubMenus.Count : iMenuPosition;
														}

														sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[iIndexLevel3 + 2].ToString(), arrMenu[iIndexLevel3 + 3].ToString(), arrMenu[iIndexLevel3 + 9].ToString());

														if (arrMenu[iIndexLevel3 + 1].ToString() == "POPUP")
														{
															sboLevel4SPE = sboLevel3SPE.SubMenus.Add(arrMenu[iIndexLevel3 + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
														}
														else
														{
															sboLevel4SPE = sboLevel3SPE.SubMenus.Add(arrMenu[iIndexLevel3 + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
														}

														this.CALLAZA_m_SetMenuItemImage(sboLevel4SPE, arrMenu, iIndexLevel3);
													}
													else
													{
														sboLevel4SPE = sboLevel3SPE.SubMenus.Item(arrMenu[iIndexLevel3 + 2].ToString());
													}
												}
											}

											if (arrMenu[i + 6].ToString() == "")
											{
												iMenuPosition = sboLevel4SPE.SubMenus.Count;
											}
											else
											{
												iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel4SPE, arrMenu[i + 6].ToString());
												iMenuPosition = (iMenuPosition < 0) ? sboLevel4SPE.SubMenus.Count : iMenuPosition;
											}

											sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

											if (arrMenu[i + 1].ToString() == "POPUP")
											{
												sboLevel5SPE = sboLevel4SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
											}
											else
											{
												sboLevel5SPE = sboLevel4SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
											}

											this.CALLAZA_m_SetMenuItemImage(sboLevel5SPE, arrMenu, i);
										}
										else
										{
											sboLevel5SPE = null;
										}

										break;
								}
							}
						}  // if (bEnabled)
					}  // else
				}  // foreach (DictionaryEntry de in callaza_i_htMenus)
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Adds the Extended-group nodes to the menu built by CALLAZA_m_CreateMenus, and only when
		/// the add-on is active. It walks every node: Extended nodes are created if missing and
		/// reused if present, and other non-Upgrade nodes are fetched as parents, so they must
		/// already exist. Upgrade nodes are passed over and leave the parent variables unchanged.
		/// </summary>
		private void CALLAZA_m_CreateMenusExtended()
		{
			try
			{
				MenuItem sboLevel0SPE = null;
				MenuItem sboLevel1SPE = null;
				MenuItem sboLevel2SPE = null;
				MenuItem sboLevel3SPE = null;
				MenuItem sboLevel4SPE = null;
				MenuItem sboLevel5SPE = null;
				ArrayList arrMenu = new ArrayList();
				int iMenuPosition = 0;
				string sMenuTitle = "";
				bool bEnabled = true;
				CALLAZA_e_MenuInfo eMenuInfoTemp;

				foreach (DictionaryEntry de in callaza_i_htMenus)
				{
					arrMenu = (ArrayList)de.Value;

					// An inactive add-on gets no extended items, and CALLAZA_p_MenuUserExtended
					// keeps its previous value.
					if (callaza_i_clsAddOn.CALLAZA_p_AddOnActive)
					{
						for (int i = 0; i < arrMenu.Count; i += 10)
						{
							eMenuInfoTemp = (CALLAZA_e_MenuInfo)arrMenu[i + 4];

							// Unlike CALLAZA_m_CreateMenus, this loop runs the permission check
							// for nodes of every group, not only for Normal nodes.
							bEnabled = this.CALLAZA_m_IsPermittedMenuItem(ref arrMenu, i);

							switch (arrMenu[i].ToString())
							{
								case "1":

									if (bEnabled)
									{
										// Unlike in CALLAZA_m_CreateMenus, a top item is created
										// here only when it is the add-on's own item and still
										// missing. Otherwise the existing one is fetched, which
										// throws if it does not exist.
										if (arrMenu[i + 2].ToString().StartsWith(this.CALLAZA_p_AddOn.CALLAZA_p_PrefixNamespace + this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode) && !callaza_i_sboModuleMenuItem.SubMenus.Exists(arrMenu[i + 2].ToString()))
										{
											if (arrMenu[i + 6].ToString() == "")
											{
												iMenuPosition = callaza_i_sboModuleMenuItem.SubMenus.Count;
											}
											else
											{
												iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(callaza_i_sboModuleMenuItem, arrMenu[i + 6].ToString());
												iMenuPosition = (iMenuPosition < 0) ? callaza_i_sboModuleMenuItem.SubMenus.Count : iMenuPosition;
											}

											sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

											if (arrMenu[i + 1].ToString() == "POPUP")
											{
												sboLevel0SPE = callaza_i_sboModuleMenuItem.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
											}
											else
											{
												sboLevel0SPE = callaza_i_sboModuleMenuItem.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
											}

											this.CALLAZA_m_SetMenuItemImage(sboLevel0SPE, arrMenu, i);
										}
										else
										{
											sboLevel0SPE = callaza_i_sboModuleMenuItem.SubMenus.Item(arrMenu[i + 2].ToString());
										}
									}

									break;
								case "2":

									if (bEnabled)
									{
										if (callaza_i_alInfoExtended.Contains(eMenuInfoTemp))
										{
											// Set as soon as one extended node is seen.
											// CALLAZA_m_LoadCallazaExtendedMenu then treats the
											// extended menu as present.
											this.CALLAZA_p_MenuUserExtended = true;

											// The item is added only when the parent does not
											// already have it, so a second run reuses the existing
											// item. The flag above is set in both cases.
											if (!sboLevel0SPE.SubMenus.Exists(arrMenu[i + 2].ToString()))
											{
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel0SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel0SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel0SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel1SPE = sboLevel0SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												this.CALLAZA_m_SetMenuItemImage(sboLevel1SPE, arrMenu, i);
											}
											else
											{
												sboLevel1SPE = sboLevel0SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
										else
										{
											// Nodes in neither the Extended nor the Upgrade group
											// are only fetched as parents, never created here.
											// Upgrade nodes are skipped, so the variable keeps the
											// previous item.
											if (!callaza_i_alInfoUpgrade.Contains(eMenuInfoTemp))
											{
												sboLevel1SPE = sboLevel0SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
									}

									break;
								case "3":

									if (bEnabled)
									{
										if (callaza_i_alInfoExtended.Contains(eMenuInfoTemp))
										{
											this.CALLAZA_p_MenuUserExtended = true;

											if (!sboLevel1SPE.SubMenus.Exists(arrMenu[i + 2].ToString()))
											{
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel1SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel1SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel1SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel2SPE = sboLevel1SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												this.CALLAZA_m_SetMenuItemImage(sboLevel2SPE, arrMenu, i);
											}
											else
											{
												sboLevel2SPE = sboLevel1SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
										else
										{
											if (!callaza_i_alInfoUpgrade.Contains(eMenuInfoTemp))
											{
												sboLevel2SPE = sboLevel1SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
									}

									break;
								case "4":

									if (bEnabled)
									{
										if (callaza_i_alInfoExtended.Contains(eMenuInfoTemp))
										{
											this.CALLAZA_p_MenuUserExtended = true;

											if (!sboLevel2SPE.SubMenus.Exists(arrMenu[i + 2].ToString()))
											{
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel2SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel2SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel2SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel3SPE = sboLevel2SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel3SPE = sboLevel2SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												CALLAZA_m_SetMenuItemImage(sboLevel3SPE, arrMenu, i);
											}
											else
											{
												sboLevel3SPE = sboLevel2SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
										else
										{
											if (!callaza_i_alInfoUpgrade.Contains(eMenuInfoTemp))
											{
												sboLevel3SPE = sboLevel2SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
									}

									break;
								case "5":

									if (bEnabled)
									{
										if (callaza_i_alInfoExtended.Contains(eMenuInfoTemp))
										{
											this.CALLAZA_p_MenuUserExtended = true;

											if (!sboLevel3SPE.SubMenus.Exists(arrMenu[i + 2].ToString()))
											{
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel3SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel3SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel3SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel4SPE = sboLevel3SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel4SPE = sboLevel3SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												CALLAZA_m_SetMenuItemImage(sboLevel4SPE, arrMenu, i);
											}
											else
											{
												sboLevel4SPE = sboLevel3SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
										else
										{
											if (!callaza_i_alInfoUpgrade.Contains(eMenuInfoTemp))
											{
												sboLevel4SPE = sboLevel3SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
									}

									break;
								case "6":
									// Level-6 extended items get the same existence check as the
									// other levels, unlike level 6 in CALLAZA_m_CreateMenus.
									if (bEnabled)
									{
										if (callaza_i_alInfoExtended.Contains(eMenuInfoTemp))
										{
											this.CALLAZA_p_MenuUserExtended = true;

											if (!sboLevel4SPE.SubMenus.Exists(arrMenu[i + 2].ToString()))
											{
												if (arrMenu[i + 6].ToString() == "")
												{
													iMenuPosition = sboLevel4SPE.SubMenus.Count;
												}
												else
												{
													iMenuPosition = this.CALLAZA_m_GetMenuItemPosition(sboLevel4SPE, arrMenu[i + 6].ToString());
													iMenuPosition = (iMenuPosition < 0) ? sboLevel4SPE.SubMenus.Count : iMenuPosition;
												}

												sMenuTitle = this.CALLAZA_m_SetMenuItemTxt(arrMenu[i + 2].ToString(), arrMenu[i + 3].ToString(), arrMenu[i + 9].ToString());

												if (arrMenu[i + 1].ToString() == "POPUP")
												{
													sboLevel5SPE = sboLevel4SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_POPUP, iMenuPosition);
												}
												else
												{
													sboLevel5SPE = sboLevel4SPE.SubMenus.Add(arrMenu[i + 2].ToString(), sMenuTitle, BoMenuType.mt_STRING, iMenuPosition);
												}

												CALLAZA_m_SetMenuItemImage(sboLevel5SPE, arrMenu, i);
											}
											else
											{
												sboLevel5SPE = sboLevel4SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
										else
										{
											if (!callaza_i_alInfoUpgrade.Contains(eMenuInfoTemp))
											{
												sboLevel5SPE = sboLevel4SPE.SubMenus.Item(arrMenu[i + 2].ToString());
											}
										}
									}

									break;
							}
						}  // for (int i = 0; i < arrMenu.Count; i += 10)
					}
				}  // foreach (DictionaryEntry de in callaza_i_htMenus)
			}
			catch (Exception)
			{
				throw;
			}
		}


		/// <summary>
		/// Builds two lookup tables over the flattened list. htMenu1 maps a key to the list index;
		/// htMenu2 is its inverse, mapping list index to key. Each key has three parts: a running
		/// count of nodes at that level, the level digit, and a parent-position value. Returns true
		/// when any node's info is in callaza_a_alInfo.
		/// </summary>
		private bool CALLAZA_m_GetMenuStructure(ref Hashtable callaza_a_htMenu1, ref Hashtable callaza_a_htMenu2, ArrayList callaza_a_alMenu, int callaza_a_iItems, int callaza_a_iMenuLength, ArrayList callaza_a_alInfo)
		{
			bool bContainInfo = false;

			callaza_a_htMenu1.Clear();
			callaza_a_htMenu2.Clear();

			// iIndexLevelN counts the nodes seen at each level. iMenuPozitionN carries the
			// position value written into the keys of the level below. iMenuLevel stays 1, so
			// every level-2 key has position 1.
			int iIndexLevel0 = 0, iIndexLevel1 = 0, iIndexLevel2 = 0, iIndexLevel3 = 0, iIndexLevel4 = 0, iIndexLevel5 = 0, iIndexLevel6 = 0;
			int iMenuLevel = 1, iMenuPozition1 = 0, iMenuPozition2 = 0, iMenuPozition3 = 0, iMenuPozition4 = 0, iMenuPozition5 = 0, iMenuPozition6 = 0;
			int iLastLevel = 0;
			string sKeyTemp;
			int iIndexTemp;
			CALLAZA_e_MenuInfo eMenuInfoTemp;

			// Seeds the position counters from the level of the first node. Lists from
			// CALLAZA_m_GetMenuDescription start at level 1, which leaves every counter at 0.
			switch (callaza_a_alMenu[0].ToString())
			{
				case "1":
					iLastLevel = 0;
					break;
				case "2":
					iLastLevel = 1;
					break;
				case "3":
					iMenuPozition1 = 1;
					iLastLevel = 2;
					break;
				case "4":
					iMenuPozition1 = 1;
					iMenuPozition2 = 1;
					iLastLevel = 3;
					break;
				case "5":
					iMenuPozition1 = 1;
					iMenuPozition2 = 1;
					iMenuPozition3 = 1;
					iLastLevel = 4;
					break;
				case "6":
					iMenuPozition1 = 1;
					iMenuPozition2 = 1;
					iMenuPozition3 = 1;
					iMenuPozition4 = 1;
					iLastLevel = 5;
					break;
			}

			for (int i = 0; i < callaza_a_alMenu.Count; i += callaza_a_iItems)
			{
				eMenuInfoTemp = (CALLAZA_e_MenuInfo)callaza_a_alMenu[i + 4];
				// Set by the first matching node and kept true for the rest of the walk.
				bContainInfo |= callaza_a_alInfo.Contains(eMenuInfoTemp);

				switch (callaza_a_alMenu[i].ToString())
				{
					case "1":
						iLastLevel = 1;

						iIndexLevel0++;

						// Every level-1 key ends in the position value 1. Lookups for level-2
						// parents in CALLAZA_m_CreateMenus build the same suffix.
						sKeyTemp = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iIndexLevel0, callaza_a_iMenuLength) + "1" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(1, callaza_a_iMenuLength);

						callaza_a_htMenu1.Add(sKeyTemp, i);

						break;
					case "2":

						// A level-2 node that follows a deeper node raises the position counter;
						// otherwise the counter is reset to iMenuLevel. Example with nodes L1,
						// L2a, L3a, L3b, L2b, L3c, writing keys as (count, level, position): the
						// level-2 keys are (1,2,1) and (2,2,1), and the level-3 keys are (1,3,1),
						// (2,3,1) and (3,3,2).
						if (iLastLevel > 2)
						{
							iMenuPozition1++;
						}
						else
						{
							iMenuPozition1 = iMenuLevel;
						}

						iLastLevel = 2;
						iIndexLevel1++;

						sKeyTemp = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iIndexLevel1, callaza_a_iMenuLength) + "2" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iMenuLevel, callaza_a_iMenuLength);

						callaza_a_htMenu1.Add(sKeyTemp, i);

						break;
					case "3":

						// Same rule one level down. The level-3 key carries iMenuPozition1, and
						// iMenuPozition2 becomes the position written into level-4 keys.
						if (iLastLevel > 3)
						{
							iMenuPozition2++;
						}
						else
						{
							iMenuPozition2 = iMenuPozition1;
						}

						iLastLevel = 3;

						iIndexLevel2++;

						sKeyTemp = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iIndexLevel2, callaza_a_iMenuLength) + "3" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iMenuPozition1, callaza_a_iMenuLength);

						callaza_a_htMenu1.Add(sKeyTemp, i);

						break;
					case "4":

						if (iLastLevel > 4)
						{
							iMenuPozition3++;
						}
						else
						{
							iMenuPozition3 = iMenuPozition2;
						}

						iLastLevel = 4;

						iIndexLevel3++;

						sKeyTemp = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iIndexLevel3, callaza_a_iMenuLength) + "4" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iMenuPozition2, callaza_a_iMenuLength);

						callaza_a_htMenu1.Add(sKeyTemp, i);

						break;
					case "5":

						if (iLastLevel > 5)
						{
							iMenuPozition4++;
						}
						else
						{
							iMenuPozition4 = iMenuPozition3;
						}

						iLastLevel = 5;

						iIndexLevel4++;

						sKeyTemp = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iIndexLevel4, callaza_a_iMenuLength) + "5" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iMenuPozition3, callaza_a_iMenuLength);

						callaza_a_htMenu1.Add(sKeyTemp, i);

						break;
					case "6":

						// Level 6 is the deepest level, so no counter is kept for a level below
						// it.
						iLastLevel = 6;

						iIndexLevel5++;

						sKeyTemp = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iIndexLevel5, callaza_a_iMenuLength) + "6" + this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_DoplnNaPocetZnakov(iMenuPozition4, callaza_a_iMenuLength);

						callaza_a_htMenu1.Add(sKeyTemp, i);

						break;
				}
			}

			// Builds the inverse table, from list index to key. List indexes are distinct, so no
			// Add here can collide.
			foreach (object deTemp in callaza_a_htMenu1.Keys)
			{
				sKeyTemp = deTemp.ToString();
				iIndexTemp = Int32.Parse(callaza_a_htMenu1[sKeyTemp].ToString());

				callaza_a_htMenu2.Add(iIndexTemp, sKeyTemp);
			}

			return bContainInfo;
		}

		/// <summary>
		/// Returns one past the index of the sibling with the given UID, so a new item lands right
		/// after it, or -1 when the UID is absent. Example: for siblings A, B, C and UID B, the
		/// result is 2. The loop does not stop at a match, so a UID that appears twice gives the
		/// later position.
		/// </summary>
		private int CALLAZA_m_GetMenuItemPosition(MenuItem callaza_a_sboMenuItem, string callaza_a_sMenuUID)
		{
			int iResultPosition = -1;

			Menus sboMenusTemp = callaza_a_sboMenuItem.SubMenus;

			for (int i = 0; i < sboMenusTemp.Count; i++)
			{
				if (sboMenusTemp.Item(i).UID == callaza_a_sMenuUID)
				{
					iResultPosition = (i + 1);
				}
			}

			return iResultPosition;
		}

		private string CALLAZA_m_SetMenuItemTxt(string callaza_a_sMenuItem, string callaza_a_sMenuTxt, string callaza_a_sDemo)
		{
			string sResultMenuTitle = callaza_a_sMenuTxt;

			// Demo labelling applies only when CALLAZA_DEMO.CALLAZA_p_UseDemo is on, and only the
			// exact value Y in the demo slot counts.
			if (CALLAZA_DEMO.CALLAZA_p_UseDemo)
			{
				if (callaza_a_sDemo == "Y")
				{
					sResultMenuTitle += " (demo)";
				}
			}

			return sResultMenuTitle;
		}

		private void CALLAZA_m_SetMenuItemImage(MenuItem callaza_a_sboMenuItem, ArrayList callaza_a_alMenu, int callaza_a_iPoc)
		{
			if (callaza_a_alMenu[callaza_a_iPoc + 5].ToString() != "")
			{
				string sImagePath = this.CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_ImagesDirectoryPath + callaza_a_alMenu[callaza_a_iPoc + 5].ToString();

				if (File.Exists(sImagePath))
				{
					callaza_a_sboMenuItem.Image = sImagePath;
				}
			}
		}


		/// <summary>
		/// Check run before every menu action. It returns the add-on's CALLAZA_p_AddOnWasAllOK
		/// state and, when that is false, shows a message box first.
		/// </summary>
		private bool CALLAZA_m_EnabledMenuItem()
		{
			bool bMenuEnabled = false;

			try
			{
				bMenuEnabled = this.CALLAZA_p_AddOn.CALLAZA_p_AddOnWasAllOK;

				if (!bMenuEnabled)
				{
					// The message is looked up by add-on code, form name and method key, and
					// %par1% is replaced by the main add-on name.
					callaza_i_sErrMsg = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_EnabledMenuItem_01");
					callaza_i_sErrMsg = callaza_i_sErrMsg.Replace("%par1%", this.CALLAZA_p_AddOn.CALLAZA_p_MainAddOn.CALLAZA_p_AddOnName);

					this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
				}
			}
			catch (Exception)
			{
				throw;
			}

			return bMenuEnabled;
		}

		/// <summary>
		/// In demo mode, a node is enabled when it names no module or has the demo flag Y. Outside
		/// demo mode, a node without a module code is enabled, and one with a code needs that
		/// module and its submodule from slot 8 to be registered. Example: demo mode on, module
		/// set, demo flag N gives disabled.
		/// </summary>
		private bool CALLAZA_m_IsPermittedMenuItem(ref ArrayList callaza_a_alMenu, int callaza_a_iPoc)
		{
			bool bMenuEnabled = true;

			try
			{
				string sModuleCode = callaza_a_alMenu[callaza_a_iPoc + 7].ToString();

				if (CALLAZA_DEMO.CALLAZA_p_UseDemo)
				{
					bMenuEnabled = ((sModuleCode == "") || (callaza_a_alMenu[callaza_a_iPoc + 9].ToString() == "Y"));
				}
				else
				{
					if (sModuleCode != "")
					{
						bMenuEnabled = this.CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_IsRegisteredModul(sModuleCode, callaza_a_alMenu[callaza_a_iPoc + 8].ToString());
					}
				}
			}
			catch (Exception)
			{
				throw;
			}

			return bMenuEnabled;
		}


		/// <summary>
		/// Handles clicks on the add-on's menu UIDs before the client acts on them. Each case
		/// checks CALLAZA_m_EnabledMenuItem and, where needed, the settings, the accounting rules
		/// or the PREMAJ module, then creates a form with this object as owner. UIDs not listed
		/// fall through without action.
		/// </summary>
		protected override void CALLAZA_m_MenuEvent_BeforeActionTRUE(ref MenuEvent pVal, out bool BubbleEvent)
		{
			try
			{
				string sErr = "";

				switch (pVal.MenuUID)
				{
					case "CALLAZA_MJ_NastaveniaS":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDMJNAS", this);
						}

						break;
					case "CALLAZA_MJ_UserCLCeniny":

						// The select and title are stored on this object before the form is
						// created. The generic code-list forms read them through
						// CALLAZA_p_SelectZCiselnika and CALLAZA_p_NazovCiselnika.
						if ((CALLAZA_m_EnabledMenuItem()) && (CALLAZA_m_KontrolaNastavenia("")))
						{
							// The code-list form lists statement 10 of the shared CALLAZA_CLSQL
							// file, under a localized title read from this form's message table.
							this.callaza_i_sSelectZCiselnika = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 10);
							this.callaza_i_sNazovCiselnika = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_02");

							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCEN", this);
						}

						break;
					case "CALLAZA_MJ_UserCLUmiestnenieMajetku":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZUMG", this);
						}

						break;
					case "CALLAZA_MJ_UserCLZodpovedneOsoby":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZOZ", this);
						}

						break;
					case "CALLAZA_MJ_SystCLUctovnyPlan":

						if (CALLAZA_m_EnabledMenuItem())
						{
							this.callaza_i_sSelectZCiselnika = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 9);
							this.callaza_i_sNazovCiselnika = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_03");

							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}

						break;
					case "CALLAZA_MJ_SystCLTriedyUctovania":

						if (CALLAZA_m_EnabledMenuItem())
						{
							// The alternative account-basis query decides which code-list form
							// opens. A single row with IUO = "Y", or enabled account segmentation,
							// selects CALLAZA_FZMTUE.
							CALLAZA_DataSupply TDSIUO = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(this.callaza_i_sSelectInaUctovaOsnova);

							bool idsIUO = false;

							// IUO is read only from the first row, and no rows leave the flag
							// false.
							if (TDSIUO.CALLAZA_p_Rows.Count > 0 && TDSIUO.CALLAZA_p_Rows[0].CALLAZA_p_Columns["IUO"].CALLAZA_p_Value == "Y")
							{
								idsIUO = true;
							}

							TDSIUO.Dispose();


							// The non-short-circuit | evaluates both operands. Both are plain
							// bools here, so the result is the same as with ||.
							if (CALLAZA_p_AddOn.CALLAZA_p_EnableAccountSegmentation | idsIUO)
							{
								CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMTUE", this);
							}
							else
							{
								this.callaza_i_sSelectZCiselnika = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 7);
								this.callaza_i_sNazovCiselnika = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_04");

								CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMTU", this);
							}
						}

						break;
					case "CALLAZA_MJ_SystCLOdpisoveSkupiny":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMOS", this);
						}

						break;
					case "CALLAZA_MJ_SystCLMaticaVypOdp":

						if (CALLAZA_m_EnabledMenuItem())
						{
							this.callaza_i_sSelectZCiselnika = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 5);
							this.callaza_i_sNazovCiselnika = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_05");

							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZMVO", this);
						}

						break;
					case "CALLAZA_MJ_SystCLSposob":

						if (CALLAZA_m_EnabledMenuItem())
						{
							this.callaza_i_sSelectZCiselnika = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 4);
							this.callaza_i_sNazovCiselnika = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_06");

							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}

						break;
					case "CALLAZA_MJ_SystCLSposobVyrMaj":

						if (CALLAZA_m_EnabledMenuItem())
						{
							this.callaza_i_sSelectZCiselnika = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 3);
							this.callaza_i_sNazovCiselnika = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_07");

							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}

						break;
					case "CALLAZA_MJ_SystCLSposobObstMaj":

						if (CALLAZA_m_EnabledMenuItem())
						{
							this.callaza_i_sSelectZCiselnika = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
							this.callaza_i_sNazovCiselnika = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_08");

							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}

						break;
					case "CALLAZA_MJ_SystCLSposobOvplyvOdp":

						if (CALLAZA_m_EnabledMenuItem())
						{
							this.callaza_i_sSelectZCiselnika = CALLAZA_p_Bussiness.CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + "CALLAZA_CLSQL" + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 2);
							this.callaza_i_sNazovCiselnika = CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(this.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, this.callaza_i_sFormName, "CALLAZA_m_MenuEvent_BeforeActionTRUE_09");

							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZCIS", this);
						}

						break;
					case "CALLAZA_MJ_KartaDM":

						// All three checks must pass. && stops at the first one that fails, so
						// only the checks reached can show their message or activate a settings
						// menu item.
						if ((CALLAZA_m_EnabledMenuItem()) && (CALLAZA_m_KontrolaNastavenia("")) && (CALLAZA_m_KontrolaUctPredpisov()))
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPDM", this);
						}

						break;
					case "CALLAZA_MJ_EvidenciaKM":

						if ((CALLAZA_m_EnabledMenuItem()) && (CALLAZA_m_KontrolaNastavenia("")))
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPKM", this);
						}

						break;
					case "CALLAZA_MJ_EvidenciaCenin":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZPC", this);
						}

						break;
					case "CALLAZA_MJ_TlacEvidencieKM":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDVKM", this);
						}

						break;
					case "CALLAZA_MJ_TlacEvidencieCenin":

						// The report type must be set on the new CALLAZA_FDTC before
						// CALLAZA_m_Upravy runs. The second cast reads CALLAZA_p_Form and relies
						// on it being the form just created.
						if (CALLAZA_m_EnabledMenuItem())
						{
							((CALLAZA_FDTC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDTC", this)).CALLAZA_p_TlacZostavy = CALLAZA_FDTC.CALLAZA_e_TlacZostavy.callaza_e_EvidenciaCenin;
							((CALLAZA_FDTC)CALLAZA_p_AddOn.CALLAZA_p_Form).CALLAZA_m_Upravy();
						}

						break;
					case "CALLAZA_MJ_TlacKoncorocnehoVykazu_nove":

						if (CALLAZA_m_EnabledMenuItem())
						{
							((CALLAZA_FDTC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDTC", this)).CALLAZA_p_TlacZostavy = CALLAZA_FDTC.CALLAZA_e_TlacZostavy.callaza_e_KoncorocnyVykaz_nove;
							((CALLAZA_FDTC)CALLAZA_p_AddOn.CALLAZA_p_Form).CALLAZA_m_Upravy();
						}

						break;
					case "CALLAZA_MJ_TlacSZDMPrirastkyUbytky":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDSZPU", this);
						}

						break;
					case "CALLAZA_MJ_SpravaOdpisov":

						if ((CALLAZA_m_EnabledMenuItem()) && (CALLAZA_m_KontrolaNastavenia("")) && (CALLAZA_m_KontrolaUctPredpisov()))
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDSO", this);
						}

						break;
					case "CALLAZA_MJ_NastaveniaPreMaj":

						if (CALLAZA_m_EnabledMenuItem())
						{
							if (CALLAZA_m_KontrolyOstatne(1))
							{
								// The form opens only when the PREMAJ check above passed and
								// CALLAZA_DEMO.CALLAZA_m_CheckDemo returns true.
								bool bDemo = CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out sErr);

								if (bDemo)
								{
									CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZNVLA", this);
								}
							}
							else
							{
								this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErr);
							}
						}

						break;
					case "CALLAZA_MJ_PrenajomMajetku":

						if (CALLAZA_m_EnabledMenuItem())
						{
							if (CALLAZA_m_KontrolyOstatne(1))
							{
								bool bDemo = CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out sErr);

								// Besides the demo check, the PREMAJ settings check must also pass
								// before this form opens.
								if ((bDemo) && (CALLAZA_m_KontrolaNastavenia("PREMAJ")))
								{
									CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDPPM", this);
								}
							}
							else
							{
								this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErr);
							}
						}

						break;
					case "CALLAZA_MJ_ZaradeniePreMaj":

						if (CALLAZA_m_EnabledMenuItem())
						{
							if (CALLAZA_m_KontrolyOstatne(1))
							{
								bool bDemo = CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out sErr);

								if ((bDemo) && (CALLAZA_m_KontrolaNastavenia("PREMAJ")))
								{
									CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVPM", this);
								}
							}
							else
							{
								this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErr);
							}
						}

						break;
					case "CALLAZA_MJ_HromadneVyradeniePreMaj":

						if (CALLAZA_m_EnabledMenuItem())
						{
							if (CALLAZA_m_KontrolyOstatne(1))
							{
								bool bDemo = CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out sErr);

								if ((bDemo) && (CALLAZA_m_KontrolaNastavenia("PREMAJ")))
								{
									CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVPPMCV", this);
								}
							}
							else
							{
								this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErr);
							}
						}

						break;
					case "CALLAZA_MJ_NastavenieUctovania":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDMNUC", this);
						}

						break;
					case "CALLAZA_MJ_TlacVykazDM_nove":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDVDM", this);
							// The form just created is fetched back through CALLAZA_p_Form so its
							// properties can be set.
							CALLAZA_FDVDM F = (CALLAZA_FDVDM)CALLAZA_p_AddOn.CALLAZA_p_Form;
							// The report form needs the menu UID before CALLAZA_m_Upravy runs.
							F.CALLAZA_p_MenuUID = pVal.MenuUID;
							F.CALLAZA_m_Upravy();
						}

						break;
					case "CALLAZA_MJ_TlacVykazSucastiMajetku":

						if (CALLAZA_m_EnabledMenuItem())
						{
							if (CALLAZA_m_KontrolyOstatne(1))
							{
								bool bDemo = CALLAZA_DEMO.CALLAZA_m_CheckDemo(this, CALLAZA_p_Bussiness, out sErr);

								if ((bDemo) && (CALLAZA_m_KontrolaNastavenia("PREMAJ")))
								{
									((CALLAZA_FDTC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDTC", this)).CALLAZA_p_TlacZostavy = CALLAZA_FDTC.CALLAZA_e_TlacZostavy.callaza_e_VykazSucastiMajetku;
									((CALLAZA_FDTC)CALLAZA_p_AddOn.CALLAZA_p_Form).CALLAZA_m_Upravy();
								}
							}
							else
							{
								this.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(sErr);
							}
						}

						break;
					case "CALLAZA_MJ_TlacOdpisovyPlan":

						if (CALLAZA_m_EnabledMenuItem())
						{
							((CALLAZA_FDTC)CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FDTC", this)).CALLAZA_p_TlacZostavy = CALLAZA_FDTC.CALLAZA_e_TlacZostavy.callaza_e_TlacOdpisovyPlan;
							((CALLAZA_FDTC)CALLAZA_p_AddOn.CALLAZA_p_Form).CALLAZA_m_Upravy();
						}

						break;
					case "CALLAZA_MJ_InventarnyZoznam":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVINVZ", this);
						}

						break;
					case "CALLAZA_MJ_NastaveniaPopisov":

						if (CALLAZA_m_EnabledMenuItem())
						{
							// The user-defined table's menu item is found by caption text and
							// activated, just as if the user had clicked it.
							string sMenu = CALLAZA_m_GetUserDefinedTablesMenuUID("CALLAZA_MNASP");
							CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem(sMenu);
						}

						break;
					case "CALLAZA_MJ_InventuraImport":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVINVIMP", this);
						}
						break;
					case "CALLAZA_MJ_InventuraZoznam":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZINV", this);
						}

						break;
					case "CALLAZA_MJ_TlacEtikiet":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVTE", this);
						}

						break;
					case "CALLAZA_MJ_ZoznamKarietDM":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVTZKM", this);
						}

						break;
					case "CALLAZA_MJ_ImportMajetku":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVIMPMJ", this);
						}

						break;

					case "CALLAZA_MJ_FZDKM2015SK":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FZDKM2015SK", this);
						}

						break;

					case "CALLAZA_MJ_SKPrepocetDO2020":

						// The general settings check and the dated check for type 1 must both pass
						// before the form opens.
						if ((CALLAZA_m_EnabledMenuItem())
							&& CALLAZA_m_KontrolaNastavenia("")
							&& CALLAZA_m_KontrolaNastavenia("1", "20200101"))
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVSKPDO20", this);
						}

						break;

					case "CALLAZA_MJ_PriradenieNaPobocku":

						if (CALLAZA_m_EnabledMenuItem())
						{
							CALLAZA_p_AddOn.CALLAZA_m_CreateForm("CALLAZA_FVPOB", this);
						}

						break;

				}
			}
			catch (Exception)
			{
			}

			// Runs after the switch in every case, also after an exception in a handler, because
			// the empty catch above discards it. BubbleEvent is assigned only by this base call.
			base.CALLAZA_m_MenuEvent_BeforeActionTRUE(ref pVal, out BubbleEvent);
		}

		/// <summary>
		/// Wraps the business settings check. An exception turns into false: its message is shown
		/// and the menu item CALLAZA_MJ_NastaveniaS is activated, a UID this handler maps to the
		/// CALLAZA_FDMJNAS form.
		/// </summary>
		private bool CALLAZA_m_KontrolaNastavenia(string callaza_a_sTyp)
		{
			bool bResult = true;

			try
			{
				bResult = CALLAZA_p_Bussiness.CALLAZA_m_KontrolaNastavenia(callaza_a_sTyp);
			}
			catch (Exception ex)
			{
				bResult = false;
				this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message);
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("CALLAZA_MJ_NastaveniaS");
			}

			return bResult;
		}

		/// <summary>
		/// Same pattern for the accounting-rules check. On an exception the message is shown and
		/// CALLAZA_MJ_NastavenieUctovania is activated, a UID this handler maps to the
		/// CALLAZA_FDMNUC form.
		/// </summary>
		private bool CALLAZA_m_KontrolaUctPredpisov()
		{
			bool bResult = true;

			try
			{
				bResult = CALLAZA_p_Bussiness.CALLAZA_m_KontrolaUctPredpisov();
			}
			catch (Exception ex)
			{
				bResult = false;
				this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message);
				CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("CALLAZA_MJ_NastavenieUctovania");
			}

			return bResult;
		}

		/// <summary>
		/// For type 1, runs statement 1 of this form's SQL file when the PREMAJ module is
		/// permitted. A first-row Pocet of zero or less raises a localized error, which the catch
		/// turns into a message box and false. No rows, any other type, or a module that is not
		/// permitted all pass.
		/// </summary>
		private bool CALLAZA_m_KontrolyOstatne(int callaza_a_iTyp)
		{
			bool bResult = true;
			CALLAZA_DataSupply DST = null;
			string sSql = "";

			try
			{
				if (callaza_a_iTyp == 1) // Kontrola pre "Majetok"
				{
					if (CALLAZA_p_Bussiness.CALLAZA_m_IsPermittedModul("PREMAJ", CALLAZA_DEMO.CALLAZA_p_UseDemo, false))
					{
						sSql = this.callaza_i_sSelectKontrolaAddonuPreMaj;
						DST = CALLAZA_p_Bussiness.CALLAZA_m_GetDataSupply(sSql);

						// Pocet is parsed as an int. A non-numeric value makes Int32.Parse throw,
						// and that also ends in the catch and returns false.
						if ((DST.CALLAZA_p_Rows.Count > 0) && (Int32.Parse(DST.CALLAZA_p_Rows[0].CALLAZA_p_Columns["Pocet"].CALLAZA_p_Value) <= 0))
						{
							throw new Exception(CALLAZA_Lang.CALLAZA_m_GetErrMsgMenu(CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_KontrolyOstatne_01"));
						}
					}
				}

				bResult = true;
			}
			catch (Exception ex)
			{
				bResult = false;
				this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(ex.Message);
			}
			finally
			{
				// The data supply is disposed whether the check passes or fails.
				if (DST != null)
				{
					DST.Dispose();
				}
			}

			return bResult;
		}

		/// <summary>
		/// Scans the submenus of the fixed menu UID 51200 for the first caption that contains the
		/// given text. It returns that item's UID, or an empty string when none matches.
		/// </summary>
		private string CALLAZA_m_GetUserDefinedTablesMenuUID(string callaza_a_sTableName)
		{
			string sResultUDT = string.Empty;
			string sTemp = string.Empty;

			SAPbouiCOM.Menus ocMenus = null;
			SAPbouiCOM.MenuItem oMenu = null;

			try
			{
				oMenu = this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.Menus.Item("51200");  // 51200 Menu na formulare
				ocMenus = oMenu.SubMenus;

				foreach (SAPbouiCOM.MenuItem oUTableMenuItem in ocMenus)
				{
					// The match is a case-sensitive substring test on the caption, and the first
					// match ends the scan.
					if (oUTableMenuItem.String.IndexOf(callaza_a_sTableName) != -1)
					{
						sResultUDT = oUTableMenuItem.UID;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// The runtime wrappers for both COM menu objects are released whether or not the
				// search succeeds.
				if (ocMenus != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(ocMenus);
					ocMenus = null;
				}

				if (oMenu != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(oMenu);
					oMenu = null;
				}
			}

			return sResultUDT;
		}

		/// <summary>
		/// Dated check for type 1: CALLAZA_m_KontrolaDatumu validates the given movement date and
		/// writes its message into the shared callaza_i_sErrMsg. On failure that message is shown
		/// and the settings menu item is activated. Any other type returns true without a check.
		/// </summary>
		private bool CALLAZA_m_KontrolaNastavenia(string callaza_a_sTyp, string callaza_a_sDatumPohybu)
		{
			bool bResult = true;

			try
			{
				if (callaza_a_sTyp == "1")   // DM + IFRS DM
				{
					// V tejto funkcii spracuvam datumovu udalost
					bResult = CALLAZA_p_Bussiness.CALLAZA_m_KontrolaDatumu(out callaza_i_sErrMsg, 1, callaza_a_sDatumPohybu);

					if (!bResult)
					{
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
						CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("CALLAZA_MJ_NastaveniaS");
					}
				}
			}
			catch (Exception ex)
			{
				bResult = false;
				// Exceptions are reported with the form and method name in front of the message,
				// and the business object's cancel caption as the only button.
				this.callaza_i_clsAddOn.CALLAZA_p_SboApplication.MessageBox(this.callaza_i_sFormName + ".CALLAZA_m_KontrolaNastavenia :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel);
			}

			return bResult;
		}
	}
}
