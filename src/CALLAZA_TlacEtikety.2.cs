/*
 * Builds label output from the rows of a DataTable in one of two ways. In the first way
 * (CALLAZA_m_TlacEtiketuP and CALLAZA_m_TlacEtiketyP), the user picks a printer. A text template
 * is read, and its %Column% placeholders are filled from each row. Each filled text is saved under
 * the reports directory and sent raw to that printer. In the second way (CALLAZA_m_TlacEtiketuH
 * and CALLAZA_m_TlacEtiketyH), the rows are copied into a schema-based DataSet after any blank
 * leading rows. A separate STA thread running CALLAZA_m_ThreadTlac then shows a report over it.
 * The caller sets the shared fields callaza_i_dsData, callaza_i_sNameRpt and callaza_i_sFilePath
 * before starting that thread, and the thread reads them.
 */
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using SAPbouiCOM;
using System;
using System.Collections;
using System.Data.OleDb;
using System.IO;
using System.Threading;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Each instance keeps one DataSet and one report name and path at a time, so a later call
    /// overwrites what an earlier one stored.
    /// </summary>
    public class CALLAZA_TlacEtikety
    {
        #region Instance
        /// <summary>
        /// Created and filled by the H methods and read by CALLAZA_m_ThreadTlac, so it must be
        /// assigned before the thread starts. The H methods dispose it in their finally blocks.
        /// </summary>
        private System.Data.DataSet callaza_i_dsData;
        /// <summary>
        /// Source of every directory path, the SBO application used for message boxes, and the
        /// recoding, path and dialog helpers.
        /// </summary>
        private CALLAZA_Bussiness callaza_i_clsBusiness;
        #endregion

        #region Init
        /// <summary>
        /// Prefix for error messages, which read as "CALLAZA_TlacEtikety.Method :: message".
        /// </summary>
        private string callaza_i_sClassName = "CALLAZA_TlacEtikety";
        /// <summary>
        /// Konštruktor tlačových výstupov
        /// </summary>
        /// <param name="callaza_a_clsBusiness">Inštancia triedy CALLAZA_Bussiness</param>
        public CALLAZA_TlacEtikety(CALLAZA_Bussiness callaza_a_clsBusiness)
        {
            // No null check is made, so a null argument fails with a NullReferenceException on the
            // first call that uses the property.
            callaza_i_clsBusiness = callaza_a_clsBusiness;
        }
        /// <summary>
        /// Returns the same instance stored in callaza_i_clsBusiness, so the methods use the field
        /// and the property interchangeably.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return callaza_i_clsBusiness;
            }
        }



        #endregion

        #region Metody
        #region Majetok
        /// <summary>
        /// Metoda, ktorá slúži na tlač etikiet pre prestuvu.
        /// </summary>
        /// <param name="callaza_a_sInputFilePath">Vstupná cesta k súboru s etiketou.</param>
        /// <param name="callaza_a_sInputFileName">Vstupný názov súboru s etiketou.</param>
        /// <param name="callaza_a_sFileType">Typ súboru s etiketou (txt, ...).</param>
        /// <param name="callaza_a_dtHodnoty">DataTable s hodnotami pre etiketu.</param>
        /// <param name="callaza_a_sboParentForm">Formulár</param>
        public void CALLAZA_m_TlacEtiketuP(string callaza_a_sInputFilePath, string callaza_a_sInputFileName, string callaza_a_sFileType, System.Data.DataTable callaza_a_dtHodnoty, Form callaza_a_sboParentForm)
        {
            // Any exception from recoding, reading, saving or printing ends up here and is shown
            // to the user, not passed to the caller.
            try
            {
                // Recoding happens before substitution, so the printed values are the recoded
                // ones. The caller's table object is changed in place.
                CALLAZA_m_OdstranDiakritiku(ref callaza_a_dtHodnoty);
                // An empty string from the dialog means no printer was chosen, and nothing is
                // read, written or printed.
                string callaza_l_sPrinter = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_m_PrintBrowserDialog(callaza_a_sboParentForm);
                if (callaza_l_sPrinter != "")
                {
                    // The template is read once for all rows. An empty input path falls back to
                    // the templates directory, and the file name is name plus dot plus type, so
                    // "A" and "txt" look for "A.txt". If nothing matches, the template is empty
                    // and so is every output file.
                    string callaza_l_sTemplateString = CALLAZA_m_GetTemplateString(callaza_a_sInputFileName + "." + callaza_a_sFileType, callaza_a_sInputFilePath == "" ? CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath : callaza_a_sInputFilePath);
                    string callaza_l_sTemString, callaza_l_sFileName;
                    bool callaza_l_bFirstLabel = true;
                    foreach (System.Data.DataRow callaza_l_dtRow in callaza_a_dtHodnoty.Rows)
                    {
                        // Start each row from the unfilled template so values from the previous
                        // row never remain in the text.
                        callaza_l_sTemString = callaza_l_sTemplateString;
                        foreach (System.Data.DataColumn callaza_l_dtColumn in callaza_a_dtHodnoty.Columns)
                        {
                            // The placeholder is the column name between percent signs. For
                            // example, a column Kod holding 12 turns every "%Kod%" into "12".
                            // Replace is case-sensitive, and placeholders with no matching column
                            // stay in the text.
                            callaza_l_sTemString = callaza_l_sTemString.Replace("%" + callaza_l_dtColumn.ColumnName + "%", callaza_l_dtRow[callaza_l_dtColumn.ColumnName].ToString());
                        }
                        // The reports directory and the input name are joined with no separator
                        // added, so the directory value must supply its own trailing separator.
                        callaza_l_sFileName = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + callaza_a_sInputFileName;
                        // The prefix ends with an underscore. The name returned by SetPath is used
                        // for both saving and printing.
                        callaza_l_sFileName = CALLAZA_p_Bussiness.CALLAZA_m_SetPath(callaza_l_sFileName + "_", callaza_a_sFileType);
                        // Saving overwrites any existing file of that name.
                        CALLAZA_m_SaveTemplateString(callaza_l_sTemString, callaza_l_sFileName);
                        // The flag is never set to false inside the loop, so each row's file is
                        // sent to the printer.
                        if (callaza_l_bFirstLabel)
                        {
                            // A null file name is passed as an empty string.
                            CALLAZA_RawPrinterHelper.SendFileToPrinter(callaza_l_sPrinter, callaza_l_sFileName ?? "");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CALLAZA_p_Bussiness.CALLAZA_p_SboApplication.MessageBox(callaza_i_sClassName + ".CALLAZA_m_TlacEtiketuP :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }

        }
        /// <summary>
        /// Metoda, ktorá slúži na tlač etikiet pre historiu majetku.
        /// </summary>
        /// <param name="callaza_a_sInputFilePath">Vstupná cesta k súboru s etiketou.</param>
        /// <param name="callaza_a_sInputFileName">Vstupný názov súboru s etiketou.</param>
        /// <param name="callaza_a_sFileType">Typ súboru s etiketou (txt, ...).</param>
        /// <param name="callaza_a_dtHodnoty">DataTable s hodnotami pre etiketu.</param>
        /// <param name="callaza_a_sboParentForm">Formulár</param>
        /// <param name="callaza_a_iPocetVynechanych">Počet vynechaných etikiet</param>
        public void CALLAZA_m_TlacEtiketuH(string callaza_a_sInputFilePath, string callaza_a_sInputFileName, string callaza_a_sFileType, System.Data.DataTable callaza_a_dtHodnoty, Form callaza_a_sboParentForm, int callaza_a_iPocetVynechanych)
        {
            // The schema file is "InventuraEtikety" plus the configured schema extension, read
            // from the schema directory.
            string callaza_l_sSchemeName = "InventuraEtikety" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
            try
            {
                callaza_i_dsData = new System.Data.DataSet();
                callaza_i_dsData.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemeName);
                // With constraints off, rows that would break schema constraints, such as the
                // blank ones below, can still be added.
                callaza_i_dsData.EnforceConstraints = false;

                System.Data.DataRow callaza_l_drRow;
                // For a count of 2, table Karty gets two rows with every input column set to an
                // empty string, so the first data row becomes the third label. Karty must have a
                // column for each input column name, or the assignment throws and the error is
                // shown.
                for (int i = 1; i <= callaza_a_iPocetVynechanych; i++)
                {
                    callaza_l_drRow = callaza_i_dsData.Tables["Karty"].NewRow();
                    foreach (System.Data.DataColumn callaza_l_dcColumn in callaza_a_dtHodnoty.Columns)
                    {
                        callaza_l_drRow[callaza_l_dcColumn.ColumnName] = "";
                    }
                    callaza_i_dsData.Tables["Karty"].Rows.Add(callaza_l_drRow);
                }
                // Values are copied by column name as they are. Unlike the P methods, no recoding
                // is done here.
                foreach (System.Data.DataRow callaza_l_drDataRow in callaza_a_dtHodnoty.Rows)
                {
                    callaza_l_drRow = callaza_i_dsData.Tables["Karty"].NewRow();
                    foreach (System.Data.DataColumn callaza_l_dcColumn in callaza_a_dtHodnoty.Columns)
                    {
                        callaza_l_drRow[callaza_l_dcColumn.ColumnName] = callaza_l_drDataRow[callaza_l_dcColumn.ColumnName];
                    }
                    callaza_i_dsData.Tables["Karty"].Rows.Add(callaza_l_drRow);
                }

                // These fields are set before the thread starts so that CALLAZA_m_ThreadTlac sees
                // this call's report name and path.
                this.callaza_i_sNameRpt = callaza_a_sInputFileName;
                this.callaza_i_sFilePath = callaza_a_sInputFilePath;

                // The report runs on its own STA thread. This method returns without waiting, and
                // exceptions on that thread are handled inside CALLAZA_m_ThreadTlac.
                System.Threading.Thread thrTlac = new System.Threading.Thread(new System.Threading.ThreadStart(CALLAZA_m_ThreadTlac));
                thrTlac.SetApartmentState(System.Threading.ApartmentState.STA);
                thrTlac.Start();
            }
            catch (Exception ex)
            {
                // Failures from reading the schema, filling Karty or starting the thread are shown
                // in a message box.
                CALLAZA_p_Bussiness.CALLAZA_p_SboApplication.MessageBox(callaza_i_sClassName + ".CALLAZA_m_TlacEtiketuH :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");
            }
            finally
            {
                if (callaza_i_dsData != null)
                {
                    callaza_i_dsData.Dispose();
                }
            }
        }
        #endregion

        #region IT
        /// <summary>
        /// Metoda, ktorá slúži na tlač etikiet pre Prestuvu v Modulé IT
        /// </summary>
        /// <param name="callaza_a_sInputFilePath">Vstupná cesta k súboru s etiketou.</param>
        /// <param name="callaza_a_sInputFileName">Vstupný názov súboru s etiketou.</param>
        /// <param name="callaza_a_sFileType">Typ súboru s etiketou (txt, ...).</param>
        /// <param name="callaza_a_dtHodnoty">DataTable s hodnotami pre etiketu.</param>
        /// <param name="callaza_a_sboParentForm">Formulár</param>
        public void CALLAZA_m_TlacEtiketyP(string callaza_a_sInputFilePath, string callaza_a_sInputFileName, string callaza_a_sFileType, System.Data.DataTable callaza_a_dtHodnoty, Form callaza_a_sboParentForm)
        {
            try
            {
                // Same flow as CALLAZA_m_TlacEtiketuP, with the differences noted below.
                CALLAZA_m_OdstranDiakritiku(ref callaza_a_dtHodnoty);
                string callaza_l_sPrinter = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_m_PrintBrowserDialog(callaza_a_sboParentForm);
                if (callaza_l_sPrinter != "")
                {
                    string callaza_l_sTemString, callaza_l_sFileName;
                    bool callaza_l_bFirstLabel = true;
                    foreach (System.Data.DataRow callaza_l_dtRow in callaza_a_dtHodnoty.Rows)
                    {
                        // Here the template file is read again for every row, so each row costs
                        // one directory search and one file read.
                        callaza_l_sTemString = CALLAZA_m_GetTemplateString(callaza_a_sInputFileName + "." + callaza_a_sFileType, callaza_a_sInputFilePath == "" ? CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_TemplatesDirectoryPath : callaza_a_sInputFilePath);
                        foreach (System.Data.DataColumn callaza_l_dtColumn in callaza_a_dtHodnoty.Columns)
                        {
                            callaza_l_sTemString = callaza_l_sTemString.Replace("%" + callaza_l_dtColumn.ColumnName + "%", callaza_l_dtRow[callaza_l_dtColumn.ColumnName].ToString());
                        }
                        callaza_l_sFileName = CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_ReportsDirectoryPath + callaza_a_sInputFileName;
                        // This variant passes an extra argument 4 to SetPath, so its file names
                        // can differ from those built by CALLAZA_m_TlacEtiketuP.
                        callaza_l_sFileName = CALLAZA_p_Bussiness.CALLAZA_m_SetPath(callaza_l_sFileName + "_", callaza_a_sFileType, 4);
                        // Overwrites any existing file with the name returned by SetPath.
                        CALLAZA_m_SaveTemplateString(callaza_l_sTemString, callaza_l_sFileName);

                        // As in CALLAZA_m_TlacEtiketuP, the flag stays true, so each row's file is
                        // printed.
                        if (callaza_l_bFirstLabel)
                        {
                            CALLAZA_RawPrinterHelper.SendFileToPrinter(callaza_l_sPrinter, callaza_l_sFileName ?? "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CALLAZA_p_Bussiness.CALLAZA_p_SboApplication.MessageBox(callaza_i_sClassName + ".CALLAZA_m_TlacEtiketyP :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");

            }
        }

        /// <summary>
        /// Metoda, ktorá slúži na tlač etikiet pre historiu majetku.
        /// </summary>
        /// <param name="callaza_a_sInputFilePath">Vstupná cesta k súboru s etiketou.</param>
        /// <param name="callaza_a_sInputFileName">Vstupný názov súboru s etiketou.</param>
        /// <param name="callaza_a_sFileType">Typ súboru s etiketou (txt, ...).</param>
        /// <param name="callaza_a_dtHodnoty">DataTable s hodnotami pre etiketu.</param>
        /// <param name="callaza_a_sboParentForm">Formulár</param>
        /// <param name="callaza_a_iPocetVynechanych">Počet vynechaných etikiet</param>
        public void CALLAZA_m_TlacEtiketyH(string callaza_a_sInputFilePath, string callaza_a_sInputFileName, string callaza_a_sFileType, System.Data.DataTable callaza_a_dtHodnoty, Form callaza_a_sboParentForm, int callaza_a_iPocetVynechanych)
        {
            try
            {
                // In this variant the schema name is built inside the try, so a failure while
                // building it is also shown to the user.
                string callaza_l_sSchemeName = "InventuraEtikety" + CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaExtension;
                callaza_i_dsData = new System.Data.DataSet();
                callaza_i_dsData.ReadXmlSchema(callaza_i_clsBusiness.CALLAZA_p_AddOn.CALLAZA_p_SchemaDirectoryPath + callaza_l_sSchemeName);
                callaza_i_dsData.EnforceConstraints = false;

                System.Data.DataRow callaza_l_drRow;
                // Blank leading labels are added as in CALLAZA_m_TlacEtiketuH. Zero or a negative
                // count adds none.
                for (int i = 1; i <= callaza_a_iPocetVynechanych; i++)
                {
                    callaza_l_drRow = callaza_i_dsData.Tables["Karty"].NewRow();
                    foreach (System.Data.DataColumn callaza_l_dcColumn in callaza_a_dtHodnoty.Columns)
                    {
                        callaza_l_drRow[callaza_l_dcColumn.ColumnName] = "";
                    }
                    callaza_i_dsData.Tables["Karty"].Rows.Add(callaza_l_drRow);
                }
                // Rows are copied by column name after the blank leading rows, as in
                // CALLAZA_m_TlacEtiketuH.
                foreach (System.Data.DataRow callaza_l_drDataRow in callaza_a_dtHodnoty.Rows)
                {
                    callaza_l_drRow = callaza_i_dsData.Tables["Karty"].NewRow();
                    foreach (System.Data.DataColumn callaza_l_dcColumn in callaza_a_dtHodnoty.Columns)
                    {
                        callaza_l_drRow[callaza_l_dcColumn.ColumnName] = callaza_l_drDataRow[callaza_l_dcColumn.ColumnName];
                    }
                    callaza_i_dsData.Tables["Karty"].Rows.Add(callaza_l_drRow);
                }

                // Set before the thread starts, as in CALLAZA_m_TlacEtiketuH.
                this.callaza_i_sNameRpt = callaza_a_sInputFileName;
                this.callaza_i_sFilePath = callaza_a_sInputFilePath;

                System.Threading.Thread thrTlac = new System.Threading.Thread(new System.Threading.ThreadStart(CALLAZA_m_ThreadTlac));
                thrTlac.SetApartmentState(System.Threading.ApartmentState.STA);
                thrTlac.Start();


            }
            catch (Exception ex)
            {
                CALLAZA_p_Bussiness.CALLAZA_p_SboApplication.MessageBox(callaza_i_sClassName + ".CALLAZA_m_TlacEtiketyH :: " + ex.Message, 1, CALLAZA_p_Bussiness.CALLAZA_p_MessageCancel, "", "");

            }
            finally
            {
                if (callaza_i_dsData != null)
                {
                    callaza_i_dsData.Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Metóda načíta šablónu do premennej.
        /// </summary>
        /// <param name="callaza_a_sTemplateName">Názov šablóny</param>
        /// <param name="callaza_a_sTemplateDirPath">Cesta k šablóne</param>
        /// <returns>Obsah šablóny</returns>
        private string CALLAZA_m_GetTemplateString(string callaza_a_sTemplateName, string callaza_a_sTemplateDirPath)
        {
            // Stays empty when no file matches, and the callers then work with an empty template.
            string callaza_l_sTemplateString = string.Empty;
            System.IO.StreamReader callaza_l_srReader = null;
            try
            {
                // The template name is used as a search pattern, so wildcards in it could match
                // several files, and only the first match is read. A missing directory throws, and
                // the error is rewrapped below.
                string[] callaza_l_sTemplates = System.IO.Directory.GetFiles(callaza_a_sTemplateDirPath, callaza_a_sTemplateName);
                if (callaza_l_sTemplates.Length != 0)
                {
                    callaza_l_srReader = new System.IO.StreamReader(callaza_l_sTemplates[0]);
                    // StreamReader with only a path detects a byte order mark and otherwise reads
                    // the file as UTF-8.
                    callaza_l_sTemplateString = callaza_l_srReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // The rethrown exception keeps only the message with a "GetTemplateString :: "
                // prefix. The original exception type is lost.
                throw new Exception("GetTemplateString :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_srReader != null)
                {
                    // The reader is closed whether or not the read succeeded.
                    callaza_l_srReader.Close();
                }
            }
            return callaza_l_sTemplateString;
        }
        /// <summary>
        /// Metóda uloží šablónu.
        /// </summary>
        /// <param name="callaza_a_sTemplateString">Obsah šablóny</param>
        /// <param name="callaza_a_sFileNamePath">Subor šablóny na uloženie</param>
        private void CALLAZA_m_SaveTemplateString(string callaza_a_sTemplateString, string callaza_a_sFileNamePath)
        {
            System.IO.StreamWriter callaza_l_swWriter = null;
            try
            {
                // With append set to false, the file is created or overwritten. The writer's
                // default encoding is UTF-8 without a byte order mark.
                callaza_l_swWriter = new System.IO.StreamWriter(callaza_a_sFileNamePath, false);
                callaza_l_swWriter.Write(callaza_a_sTemplateString);
            }
            catch (Exception ex)
            {
                // As with reading, only the message survives, prefixed with "SaveTemplateString ::
                // ".
                throw new Exception("SaveTemplateString :: " + ex.Message);
            }
            finally
            {
                if (callaza_l_swWriter != null)
                {
                    // Closing also flushes the written text to the file.
                    callaza_l_swWriter.Close();
                }
            }
        }

        /// <summary>
        /// Recodes every cell of every row to a string through CALLAZA_m_PrekodujRetazec and writes
        /// it back into the same table. Non-string columns receive the recoded text, which must
        /// convert to the column type.
        /// </summary>
        private void CALLAZA_m_OdstranDiakritiku(ref System.Data.DataTable callaza_a_dtTemp)
        {
            try
            {
                // A DBNull cell turns into an empty string through ToString before recoding.
                foreach (System.Data.DataRow callaza_l_drRow in callaza_a_dtTemp.Rows)
                {
                    foreach (System.Data.DataColumn callaza_l_dcCol in callaza_a_dtTemp.Columns)
                    {
                        callaza_l_drRow[callaza_l_dcCol] = CALLAZA_p_Bussiness.CALLAZA_m_PrekodujRetazec(callaza_l_drRow[callaza_l_dcCol].ToString(), "", false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors reach the P methods, which show them in a message box.
                throw ex;
            }

        }
        /// <summary>
        /// Set by the H methods just before the report thread starts, and empty until then.
        /// </summary>
        private string callaza_i_sNameRpt = "";
        private string callaza_i_sFilePath = "";

        /// <summary>
        /// Entry point of the report thread. It builds a report viewer from the add-on object and
        /// shows the report named by callaza_i_sNameRpt over callaza_i_dsData, using
        /// callaza_i_sFilePath. The null hashtable and the false and true flags are passed to
        /// CALLAZA_m_ShowReport as they are.
        /// </summary>
        private void CALLAZA_m_ThreadTlac()
        {
            try
            {
                CALLAZA_ReportView callaza_l_ReportView = new CALLAZA_ReportView(callaza_i_clsBusiness.CALLAZA_p_AddOn);
                callaza_l_ReportView.CALLAZA_m_ShowReport(callaza_i_sNameRpt, "", (System.Collections.Hashtable)null, callaza_i_dsData, false, true, callaza_i_sFilePath);
            }
            catch (Exception ex)
            {
                // Errors on this thread are shown here, because the thread that started it has
                // already returned.
                callaza_i_clsBusiness.CALLAZA_p_SboApplication.MessageBox(callaza_i_sClassName+ ".CALLAZA_m_ThreadTlac: " + ex.Message, 1, "", "", "");
            }
        }
        #endregion
    }
}
