/*
 * Exports a Crystal report to a numbered PDF file in a given folder and opens it with AcroRd32.exe
 * or, failing that, Acrobat.exe. CALLAZA_m_CreatePDFAndSave loads the .rpt, binds a DataSet and
 * sets A4 paper and margins. It then calls CALLAZA_m_Export, which derives the output name from
 * the report file name and gets a free numbered path from CALLAZA_m_SetPath. A DataSet named "PM"
 * sets instance state that CALLAZA_m_Export later reads to rename two reports.
 * CALLAZA_m_CreateDataSetFromXSDSchema builds an empty DataSet from a schema for callers to fill
 * before export.
 */
using System; 
using System.Data; 
using System.IO; 
using CrystalDecisions.CrystalReports.Engine; 
using CrystalDecisions.Shared; 
using System.Diagnostics; 
using SAPbouiCOM;
using SAPbobsCOM;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// CALLAZA_ReportPDF
	/// </summary>
	public class CALLAZA_ReportPDF
	{
		/// <summary>
		/// Used only to reach the add-on, for localized error text and the message box shown when
		/// no PDF viewer starts.
		/// </summary>
		private CALLAZA_Bussiness callaza_i_clsBusiness = null;
		/// <summary>
		/// Key passed to the language lookup so this class's error messages can be found.
		/// </summary>
		private string callaza_i_sReportName = "CALLAZA_ReportPDF";
		private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// CALLAZA_m_CreatePDFAndSave sets this to "PM" when the DataSet is named "PM", and
        /// CALLAZA_m_Export reads it. Nothing here clears it, so it stays set for later exports on
        /// the same instance.
        /// </summary>
        private string callaza_i_sDruhMajetku = "";

		public CALLAZA_ReportPDF(CALLAZA_Bussiness callaza_a_clsBusiness)
		{
			callaza_i_clsBusiness = callaza_a_clsBusiness;
		}

        // ----------------------------------------------

#region Property

        /// <summary>
        /// CALLAZA_p_Bussiness
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsBusiness; }
        }

#endregion

        // ----------------------------------------------

#region Public Methods

        // ------------------------------------------------------------
        // Export reportu do pdf formatu
        // param:
        // 1. typ formatu vystupu
        // 2. rdReport - objekt reportdocument
        // 3. a_sPathtoPdf - cesta na ulozenie pdf docu
        // ------------------------------------------------------------

        /// <summary>
        /// CALLAZA_m_Export
        /// </summary>
        public string CALLAZA_m_Export(FileType callaza_a_ftOutput, ReportDocument callaza_a_rdReport, string callaza_a_sPathToPdf)
        {
            int nStart, nLength;
            string sName, sFileName;
            FileInfo fiInfo;
            try
            {
                // The base name is the report file name without folder or extension. For example,
                // FilePath C:\Rpt\ZaradovaciProtokolDM.rpt puts nStart just after the last
                // separator and nLength up to the last dot, giving sName ZaradovaciProtokolDM.
                nStart = callaza_a_rdReport.FilePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
                nLength = callaza_a_rdReport.FilePath.LastIndexOf(".") - nStart;
                sName = callaza_a_rdReport.FilePath.Substring(nStart, nLength);

                // The folder is joined by plain concatenation, so callaza_a_sPathToPdf must end
                // with a directory separator.
                sFileName = callaza_a_sPathToPdf + sName;

                // In the "PM" case only these two report names get a different output name; every
                // other report keeps its own base name.
                if (callaza_i_sDruhMajetku == "PM")
                {
                    switch (sName)
                    {
                        case "KartaDlhodobehoMajetku":
                            sFileName = callaza_a_sPathToPdf + "KartaPrenajatehoMajetku";
                            break;
                        case "ZaradovaciProtokolDM":
                            sFileName = callaza_a_sPathToPdf + "ZaradovaciProtokolPM";
                            break;
                    }
                }


                DiskFileDestinationOptions crDiskFileDestinationOptions = new DiskFileDestinationOptions();

                // Only pdf is exported. For htm or doc nothing is written, and the returned name
                // is the bare base name with no number or extension.
                if (callaza_a_ftOutput == FileType.pdf)
                {
                    // A free numbered path is picked before export so an existing PDF with the
                    // same base name is not overwritten, e.g. ...ZaradovaciProtokolPM003.pdf.
                    sFileName = CALLAZA_m_SetPath(sFileName, callaza_a_ftOutput);
                    callaza_a_rdReport.ExportOptions.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
                    callaza_a_rdReport.ExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
                    crDiskFileDestinationOptions.DiskFileName = sFileName;
                    callaza_a_rdReport.ExportOptions.DestinationOptions = crDiskFileDestinationOptions;
                    callaza_a_rdReport.Export();
                }
                fiInfo = new FileInfo(sFileName);
            }
            catch (Exception callaza_a_e)
            {
                throw callaza_a_e;
            }
            // Returns only the file name, not the folder; CALLAZA_m_CreatePDFAndSave joins it to
            // the folder again to open the file.
            return fiInfo.Name;
        }

        // ------------------------------------------------------------
        /// <summary>
        /// CALLAZA_m_SetPath
        /// </summary>
        private string CALLAZA_m_SetPath(string callaza_a_sFile, FileType callaza_a_ftOutput)
        {
            string sExport, sFullPathToPdf; 
            
            try
            {
                // The extension comes from the enum member name, so FileType.pdf gives ".pdf".
                sExport = "." + callaza_a_ftOutput.ToString();
                sFullPathToPdf = "";

                int nCnt = 0;

                // Tries suffixes 000 to 100, zero padded to three digits (7 gives 007, 42 gives
                // 042), and stops at the first name with no existing file.
                for (nCnt = 0; nCnt <= 100; nCnt++)
                {
                    if (nCnt < 100)
                    {
                        if (nCnt < 10)
                        {
                            sFullPathToPdf = callaza_a_sFile + "00" + nCnt.ToString() + sExport;
                        }
                        else
                        {
                            sFullPathToPdf = callaza_a_sFile + "0" + nCnt.ToString() + sExport;
                        }
                    }
                    else
                    {
                        sFullPathToPdf = callaza_a_sFile + nCnt.ToString() + sExport;
                    }

                    if (!File.Exists(sFullPathToPdf))
                    {
                        // When 050 is the first free slot, files 091 to 100 are deleted, so the
                        // top numbers are emptied before the sequence reaches them.
                        if (nCnt == 50)
                        {
                            string sFileTest = "";
                            // nCnt2 runs from 91 to 100; values below 100 need only one leading
                            // zero, e.g. 091.
                            for (int nCnt2 = (nCnt + 41); nCnt2 <= 100; nCnt2++)
                            {
                                if (nCnt2 < 100)
                                {
                                    sFileTest = callaza_a_sFile + "0" + nCnt2.ToString() + sExport;
                                }
                                else
                                {
                                    sFileTest = callaza_a_sFile + nCnt2.ToString() + sExport;
                                }

                                if (File.Exists(sFileTest))
                                {
                                    File.Delete(sFileTest);
                                }
                            }
                        }

                        break;
                    }
                }

                // nCnt ends at 100 only when 000 to 099 all exist and 100 is free. In that case
                // 000 to 090 are deleted and the 000 name is returned instead of 100. Later calls
                // then return 001, 002 and so on, and on reaching 050 they clear 091 to 100 again,
                // so the numbering cycles.
                if (nCnt == 100)
                {
                    // premazanie nepriliz vela stlacajucich
                    nCnt = 0;

                    for (nCnt = 0; nCnt <= 90; nCnt++)
                    {
                        if (nCnt < 10)
                        {
                            sFullPathToPdf = callaza_a_sFile + "00" + nCnt.ToString() + sExport;
                        }
                        else
                        {
                            sFullPathToPdf = callaza_a_sFile + "0" + nCnt.ToString() + sExport;
                        }

                        if (File.Exists(sFullPathToPdf))
                        {
                            File.Delete(sFullPathToPdf);
                        }
                    }

                    sFullPathToPdf = callaza_a_sFile + "000" + sExport;
                }
            }
            catch (Exception callaza_a_e)
            {
                throw callaza_a_e;
            }

            return sFullPathToPdf;        
            
        }

        // ------------------------------------------------------------

        /// <summary>
        /// CALLAZA_m_CreateDataSetFromXSDSchema
        /// </summary>
        public DataSet CALLAZA_m_CreateDataSetFromXSDSchema(string callaza_a_sPathToXSD)
        {
            DataSet dsData = null;
            try
            {
                dsData = new DataSet();
                dsData.ReadXmlSchema(callaza_a_sPathToXSD);
                // The DataSet gets tables and columns from the XSD but no rows. Constraints are
                // switched off so rows added later are not checked against the schema's keys and
                // relations.
                dsData.EnforceConstraints = false;
            }
            catch (Exception callaza_a_e)
            {
                throw callaza_a_e;
            }
            return dsData;
        }

        // ------------------------------------------------------------

        /// <summary>
        /// CALLAZA_m_CreatePDFAndSave
        /// </summary>
        public void CALLAZA_m_CreatePDFAndSave(DataSet callaza_a_dsDataSet, string callaza_a_sPathToRpt, string callaza_a_sPathToPdf)
        {
            // Created outside the try so the finally can close and dispose it whether loading,
            // export or opening the file fails.
            ReportDocument rd = new ReportDocument();
            try
            {

                rd.Load(callaza_a_sPathToRpt);
                rd.SetDataSource(callaza_a_dsDataSet);

                // The DataSet name is the only thing that turns on the "PM" output names used by
                // CALLAZA_m_Export.
                if (callaza_a_dsDataSet.DataSetName == "PM")
                {
                    callaza_i_sDruhMajetku = "PM";
                }


                rd.PrintOptions.PaperSize = CrystalDecisions.Shared.PaperSize.PaperA4;

                PageMargins pmPageMargins = rd.PrintOptions.PageMargins;
                pmPageMargins.topMargin = 800;
                pmPageMargins.leftMargin = 200;
                pmPageMargins.bottomMargin = 180;

                // The changed margins take effect on the report only through ApplyPageMargins.
                rd.PrintOptions.ApplyPageMargins(pmPageMargins);

                // Export runs after paper size and margins are set, so the PDF uses them.
                string sfile = CALLAZA_m_Export(FileType.pdf, rd, callaza_a_sPathToPdf);

                callaza_a_sPathToPdf = callaza_a_sPathToPdf + sfile;

                // The path is quoted so folders with spaces reach the viewer as one argument. If
                // neither program starts, the user gets a localized message and the exported file
                // stays on disk.
                try
                {
                    Process.Start("AcroRd32.exe", "\"" + callaza_a_sPathToPdf + "\"");
                }
                catch
                {
                    try
                    {
                        Process.Start("Acrobat.exe", "\"" + callaza_a_sPathToPdf + "\"");
                    }
                    catch
                    {
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sReportName, "CALLAZA_m_CreatePDFAndSave_01");
                        CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
            }
            catch (Exception callaza_a_e)
            {
                throw callaza_a_e;
            }
            finally
            {
                rd.Close();
                rd.Dispose();
            }
        }
#endregion
        // --------------------------------------------		
#region Enum

        public enum FileType
        {
            /// <summary>
            /// CALLAZA_m_SetPath uses the lower-case member names directly as file extensions.
            /// </summary>
            pdf, htm, doc
        }

#endregion

    }

}
