using System;
using System.Runtime.InteropServices;
using System.IO; 

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Summary description for RawPrinterHelper.
	/// </summary>
	public class CALLAZA_RawPrinterHelper
	{
		#region peita 
		// Structure and API declarions:
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]public class DOCINFOA
		{
			/// <summary>
			/// Field order and ANSI marshalling must match the native DOC_INFO_1A layout that
			/// StartDocPrinterA reads at level 1. Reordering the fields corrupts the call.
			/// </summary>
			[MarshalAs(UnmanagedType.LPStr)] public string pDocName;
			[MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
			[MarshalAs(UnmanagedType.LPStr)] public string pDataType;
		}
		#endregion
        
		#region peita 
		#region EXTERNAL METODS OPENPRINTER
		// Externalized metods that are used inside of the current class
		[DllImport("winspool.Drv", EntryPoint="OpenPrinterA", SetLastError=true, CharSet=CharSet.Ansi, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

		[DllImport("winspool.Drv", EntryPoint="ClosePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool ClosePrinter(IntPtr hPrinter);
		#endregion

		#region EXTERNAL METODS STARTDOCPRINTER
		/// <summary>
		/// The ANSI entry point is bound by exact name, so DOCINFOA has to stay CharSet.Ansi to
		/// match it.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint="StartDocPrinterA", SetLastError=true, CharSet=CharSet.Ansi, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

		[DllImport("winspool.Drv", EntryPoint="EndDocPrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool EndDocPrinter(IntPtr hPrinter);
		#endregion

		#region EXTERNAL METODS STARTPAGEPRINTER
		[DllImport("winspool.Drv", EntryPoint="StartPagePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool StartPagePrinter(IntPtr hPrinter);

		[DllImport("winspool.Drv", EntryPoint="EndPagePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool EndPagePrinter(IntPtr hPrinter);
		#endregion

		#region EXTERNAL METODS WRITEPRINTER
		[DllImport("winspool.Drv", EntryPoint="WritePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);
		#endregion


		// SendBytesToPrinter()
		// When the function is given a printer name and an unmanaged array  
		// of bytes, the function sends those bytes to the print queue.
		// Returns true on success, false on failure.
		public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, Int32 dwCount)
		{
			Int32      dwError = 0, dwWritten = 0;
			IntPtr    hPrinter = new IntPtr(0);
			DOCINFOA di = new DOCINFOA();
			bool bSuccess = false; // Assume failure unless you specifically succeed.

			di.pDocName = "My C#.NET RAW Document";
			// With the RAW data type the spooler passes the bytes to the printer unrendered, so
			// callers must supply data already in the printer's own language.
			di.pDataType = "RAW";

			// Open the printer.
			if (OpenPrinter(szPrinterName, out hPrinter, IntPtr.Zero))
			{
				// Start a document.
				if (StartDocPrinter(hPrinter, 1, di))
				{
					// Start a page.
					if (StartPagePrinter(hPrinter))
					{
						// Write your bytes.
						bSuccess = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);
						// Each End or Close call pairs with the Start or Open that succeeded above
						// it, so a failure at any step still releases what was already opened. The
						// result reflects only WritePrinter.
						EndPagePrinter(hPrinter);
					}
					EndDocPrinter(hPrinter);
				}
				ClosePrinter(hPrinter);
			}
			// If you did not succeed, GetLastError may give you a clue as to why.
			if (bSuccess == false)
			{
				dwError = Marshal.GetLastWin32Error();
			}
			return bSuccess;
		}

		// SendFileToPrinter()
		// When the function is given a file name and a printer name,
		// the function reads the contents of the file and sends the
		// contents to the printer.
		// 
		// Presumes that the file contains printer-ready data.
		// 
		// Returns true on success, false on failure.
		public static bool SendFileToPrinter(string szPrinterName, string szFileName)
		{
			FileStream fs = null;
			try
			{
				// Open the file.
				fs = new FileStream(szFileName, FileMode.Open, FileAccess.Read);
				// Create a BinaryReader on the file.
				BinaryReader br = new BinaryReader(fs);
				Byte[] bytes = new Byte[fs.Length];
				bool success = false;
				// Unmanaged pointer.
				IntPtr ptrUnmanagedBytes = new IntPtr(0);
				// Convert.ToInt32 throws OverflowException for files of 2 GB or more. The whole
				// file is held twice, once in the managed array and once in unmanaged memory.
				int nLength = Convert.ToInt32(fs.Length);
				// Read contents of the file into the array.
				bytes = br.ReadBytes( nLength );
				// Allocate some unmanaged memory for those bytes.
				ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLength);
				// Copy the managed byte array into the unmanaged array.
				Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLength);
				// Send the unmanaged bytes to the printer.
				success = SendBytesToPrinter(szPrinterName, ptrUnmanagedBytes, nLength);
				// Free the unmanaged memory that you allocated earlier.
				Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
				return success;
			}
			catch (Exception ex)
			{
				// Any failure (missing file, oversized length, allocation) reaches callers as a
				// plain Exception that carries this prefix and the original message, but not the
				// original type.
				throw new Exception("CALLAZA_RawPrinterHelper.SendFileToPrinter :: "  +  ex.Message);
			}
			finally
			{
				// fs is non-null only if the FileStream constructor succeeded.
				if (fs != null)
				{
					fs.Close();
					fs.Dispose();
				}
			}
		}

		// When the function is given a string and a printer name,
		// the function sends the string to the printer as raw bytes.
		public static bool SendStringToPrinter(string szPrinterName, string szString)
		{
			IntPtr pBytes;
			Int32 dwCount;
			// How many characters are in the string?
			dwCount = szString.Length;
			// Assume that the printer is expecting ANSI text, and then convert
			// the string to ANSI text.
			pBytes = Marshal.StringToCoTaskMemAnsi(szString);
			// Send the converted ANSI string to the printer.
			bool success = SendBytesToPrinter(szPrinterName, pBytes, dwCount);
			Marshal.FreeCoTaskMem(pBytes);
			return success;
		}
		#endregion
	}
}
