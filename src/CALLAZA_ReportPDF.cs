/*
 * Loads a report file, binds a DataSet to it, exports it as a PDF under a numbered file name and
 * opens the result in a PDF reader. CALLAZA_m_CreatePDFAndSave drives the flow. It sets paper and
 * margins, then calls CALLAZA_m_Export, which derives the base name from the report file and asks
 * CALLAZA_m_SetPath for a free numbered name, and finally starts the reader. A DataSet named "PM"
 * switches this instance to leased-asset names for this export and all later ones.
 * CALLAZA_m_CreateDataSetFromXSDSchema builds an empty DataSet from a schema for callers to fill.
 */
using System;
using System.Data;
using System.IO;
using System.Diagnostics;
using SAPbouiCOM;

using CALLAZA.Base;
using CALLAZA.Base.BaseForm;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Summary description for CALLAZA_ReportPDF.
	/// </summary>
	public partial class CALLAZA_ReportPDF
	{
		private	string				callaza_i_sReportName;
		private	string				callaza_i_sErrMsg;
		/// <summary>
		/// Set to "PM" only by CALLAZA_m_CreatePDFAndSave, and never reset. Once set, every later
		/// export on this instance uses the leased-asset file names.
		/// </summary>
		private string              callaza_i_sDruhMajetku;

		/// <summary>
		/// Only pdf leads to an actual export in CALLAZA_m_Export; htm and doc skip it and just
		/// return the unnumbered base name without extension.
		/// </summary>
		public enum FileType { pdf, htm, doc };

		public CALLAZA_ReportPDF(CALLAZA_Bussiness callaza_a_clsBusiness)
		{
			callaza_i_sReportName		= "CALLAZA_ReportPDF";
			callaza_i_sErrMsg			= string.Empty;
            callaza_i_sDruhMajetku = "";

            // Kept for CALLAZA_p_Bussiness, through which CALLAZA_m_CreatePDFAndSave reaches the
            // add-on for the error text and the message box.
            callaza_i_clsBusiness = callaza_a_clsBusiness;
		}

        #region CALLAZA_p_Bussiness
        public CALLAZA_Bussiness  CALLAZA_p_Bussiness
		{ 
			get
			{ 
				return callaza_i_clsBusiness; 
			} 
		}
		#endregion

		/// <summary>
		/// Names the output after the report file and returns the name only, without the directory.
		/// callaza_a_sPathToPdf is concatenated directly, so it must end with a separator. Example:
		/// FilePath C:\Rpt\ZaradovaciProtokolDM.rpt and path D:\Out\ give
		/// D:\Out\ZaradovaciProtokolDM, which CALLAZA_m_SetPath numbers to something like
		/// ZaradovaciProtokolDM003.pdf.
		/// </summary>
		public string CALLAZA_m_Export(FileType callaza_a_ftOutput, ReportDocument callaza_a_rdReport, string callaza_a_sPathToPdf)
		{
            int iStart;
            int iLength;
            string sFileNameWithoutExtension;
            string sFinalFile;
            FileInfo fileFinalPdf;


            try
            {
                // With no backslash in FilePath, LastIndexOf gives -1 and the name starts at index
                // 0. The last dot must come after the last backslash, or Substring throws on a
                // negative length.
                iStart = (callaza_a_rdReport.FilePath.LastIndexOf(@"\")+1);
                iLength = callaza_a_rdReport.FilePath.LastIndexOf(".") - iStart;
				
                sFileNameWithoutExtension = callaza_a_rdReport.FilePath.Substring(iStart, iLength);
                sFinalFile = callaza_a_sPathToPdf + sFileNameWithoutExtension;

                // Only these two report names are replaced; any other report keeps its own name
                // even in "PM" mode.
                if (callaza_i_sDruhMajetku == "PM")
                {
                    switch (sFileNameWithoutExtension)
                    {
                        case "KartaDlhodobehoMajetku": sFinalFile = callaza_a_sPathToPdf + "KartaPrenajatehoMajetku"; break;
                        case "ZaradovaciProtokolDM": sFinalFile = callaza_a_sPathToPdf + "ZaradovaciProtokolPM"; break;
                    }
                }
			
                DiskFileDestinationOptions cfdoDiskOptions = new DiskFileDestinationOptions();
						
				if(callaza_a_ftOutput == FileType.pdf)
				{
					
                    // Turns the base path into a full numbered file name with ".pdf", which is
                    // both the export target and what FileInfo later reduces to the returned name.
                    sFinalFile = CALLAZA_m_SetPath(sFinalFile, callaza_a_ftOutput);
										
					callaza_a_rdReport.ExportOptions.ExportFormatType		= ExportFormatType.PortableDocFormat;
					callaza_a_rdReport.ExportOptions.ExportDestinationType	= ExportDestinationType.DiskFile;
								
					cfdoDiskOptions.DiskFileName						= sFinalFile;
					callaza_a_rdReport.ExportOptions.DestinationOptions	= cfdoDiskOptions;
					callaza_a_rdReport.Export();
				}

                fileFinalPdf = new FileInfo(sFinalFile);
			}
			catch (System.Exception exc)
			{			
                throw exc;
			}
            return fileFinalPdf.Name;

		}

		/// <summary>
		/// Returns the first unused name of the form base + three digits + extension, counting from
		/// 000 to 100. When the first free number is 50, it deletes 091 to 100. When it is 100, it
		/// deletes 000 to 090 and returns 000. Example: with 000 to 049 present, the result is
		/// base050.pdf and 091 to 100 are removed. If all 101 names exist, the loop ends at 101,
		/// nothing is deleted and the name ending in 100 is returned.
		/// </summary>
		private string CALLAZA_m_SetPath(string callaza_a_sFile, FileType callaza_a_ftOutput)
		{
			string sCallazaExtension;
			string sCallazaFile;
			int iCallazaIterator;

			try
			{
				sCallazaExtension	= "." + callaza_a_ftOutput.ToString();
				sCallazaFile		= "";

				for(iCallazaIterator = 0; iCallazaIterator <= (int) 100; iCallazaIterator++)
				{
					if(iCallazaIterator < 100)
					{
						if(iCallazaIterator < 10)
						{
                            sCallazaFile = callaza_a_sFile + "00" +  iCallazaIterator.ToString() + sCallazaExtension;
						}
						else
						{
                            sCallazaFile = callaza_a_sFile + "0" +  iCallazaIterator.ToString() + sCallazaExtension;
						}
					}
					else
					{
                        sCallazaFile = callaza_a_sFile +  iCallazaIterator.ToString() + sCallazaExtension;
					}

					if(!File.Exists(sCallazaFile))
					{
						if(iCallazaIterator == 50)
						{
							string sCallazaHelpFile;

							sCallazaHelpFile = "";
							for(int iCallazaRemoveFile = 0 + 91; iCallazaRemoveFile <= (int) 100; iCallazaRemoveFile++)
							{
								if(iCallazaRemoveFile < 100)
								{
                                    sCallazaHelpFile = callaza_a_sFile + "0" +  iCallazaRemoveFile.ToString() + sCallazaExtension;
								}
								else
								{
                                    sCallazaHelpFile = callaza_a_sFile +  iCallazaRemoveFile.ToString() + sCallazaExtension;
								}

								if(File.Exists(sCallazaHelpFile))
								{
									File.Delete(sCallazaHelpFile);
								}
							}
						}
						break;
					}
				}
				// Reached only when 000 to 099 all exist and 100 does not. Here 091 to 099 are
				// left in place; they are cleared when numbering next reaches slot 50.
				if(iCallazaIterator == (int) 100)
				{
					{
						for(iCallazaIterator = 0; iCallazaIterator <= (int) 90; iCallazaIterator++)
						{
							if(iCallazaIterator < 10)
							{
                                sCallazaFile = callaza_a_sFile + "00" +  iCallazaIterator.ToString() + sCallazaExtension;
							}
							else
							{
                                sCallazaFile = callaza_a_sFile + "0" +  iCallazaIterator.ToString() + sCallazaExtension;
							}

							if(File.Exists(sCallazaFile))
							{
								File.Delete(sCallazaFile);								
							}
						}
                    sCallazaFile = callaza_a_sFile + "000" + sCallazaExtension; 
					}
				}

			}
			catch (System.Exception e)
			{
				throw e;
			}
			return sCallazaFile;
		}

		/// <summary>
		/// Only the schema is read, so the tables start empty. With constraints off, rows added
		/// later are not checked against the schema's keys or relations.
		/// </summary>
		public DataSet CALLAZA_m_CreateDataSetFromXSDSchema(string callaza_a_sPathToXSD)
		{
			DataSet	Data = null;
			try
			{
                Data = new DataSet();
				Data.ReadXmlSchema(callaza_a_sPathToXSD);
				Data.EnforceConstraints = false;
			}
			catch (Exception exc)
			{
				throw exc;
			}
			return Data;
		}

		/// <summary>
		/// Loads the report, binds the data, exports a numbered PDF into callaza_a_sPathToPdf and
		/// opens it.
		/// </summary>
		public void CALLAZA_m_CreatePDFAndSave(DataSet callaza_a_dsDataSet, string callaza_a_sPathToRpt, string callaza_a_sPathToPdf)
		{
			// Created outside the try so the finally can close and dispose it in every case,
			// including when Load throws.
			ReportDocument	rdReport = new ReportDocument();
			try
			{
		
				rdReport.Load(callaza_a_sPathToRpt);
				rdReport.SetDataSource(callaza_a_dsDataSet);

                // Must run before CALLAZA_m_Export, which picks the leased-asset file names from
                // this value.
                if (callaza_a_dsDataSet.DataSetName == "PM")
                {
                    callaza_i_sDruhMajetku = "PM";
                }

				// The right margin is not touched and keeps the value read from the report; the
				// other three are overwritten before being applied.
				rdReport.PrintOptions.PaperSize = PaperSize.PaperA4;

				PageMargins myPageMargins = rdReport.PrintOptions.PageMargins;		
				myPageMargins.topMargin   = 800;
				myPageMargins.leftMargin  = 200;
				myPageMargins.bottomMargin = 180;
				rdReport.PrintOptions.ApplyPageMargins(myPageMargins);

                string FileName = this.CALLAZA_m_Export(CALLAZA_ReportPDF.FileType.pdf, rdReport, callaza_a_sPathToPdf);
                // CALLAZA_m_Export returns only the file name, so the directory is prepended again
                // to get the full path for the reader.
                callaza_a_sPathToPdf = callaza_a_sPathToPdf + FileName;


                try
                {
                    // The quotes keep a path with spaces as one argument. If the first reader
                    // cannot be started, the second is tried; if that also fails, a localized
                    // message is shown instead of an exception.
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
                        callaza_i_sErrMsg = CALLAZA.Base.CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_AddOnCode, callaza_i_sReportName, "CALLAZA_m_CreatePDFAndSave_01");
                        this.CALLAZA_p_Bussiness.CALLAZA_p_AddOn.CALLAZA_p_SboApplication.MessageBox(callaza_i_sErrMsg);
                    }
                }
				
            }
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				rdReport.Close();
				rdReport.Dispose();
			}
		}
	}
}
