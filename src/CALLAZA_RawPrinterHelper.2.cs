using System; 
using System.Drawing.Printing; 
using System.Runtime.InteropServices; 
using System.IO; 

namespace CALLAZA.MAJETOK
{
	/// <summary>
	/// Sends raw bytes to a Windows printer through the spooler, so the printer gets the data with
	/// no driver rendering. Every method is static and keeps no state between calls.
	/// </summary>
	public class CALLAZA_RawPrinterHelper 
	{ 
		// Structure and API declarions: 
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)] 
		public class DOCINFOA 
		{ 
			/// <summary>
			/// All three strings go out as ANSI pointers, which matches the "A" entry points used
			/// below.
			/// </summary>
			[MarshalAs(UnmanagedType.LPStr)] 
			public string pDocName; 
			[MarshalAs(UnmanagedType.LPStr)] 
			public string pOutputFile; 
			[MarshalAs(UnmanagedType.LPStr)] 
			public string pDataType; 
		} 

		#region DLL Imports 
		/// <summary>
		/// OPENPRINTER
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint="OpenPrinterA", SetLastError=true, CharSet=CharSet.Ansi, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)] 
		public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd); 

		/// <summary>
		/// CLOSEPRINTER
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint="ClosePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)] 
		public static extern bool ClosePrinter(IntPtr hPrinter); 

		/// <summary>
		/// STARTDOCPRINTER
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint="StartDocPrinterA", SetLastError=true, CharSet=CharSet.Ansi, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)] 
		public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di); 

		/// <summary>
		/// ENDDOCPRINTER
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint="EndDocPrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)] 
		public static extern bool EndDocPrinter(IntPtr hPrinter); 

		/// <summary>
		/// STARTPAGEPRINTER
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint="StartPagePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)] 
		public static extern bool StartPagePrinter(IntPtr hPrinter); 

		/// <summary>
		/// ENDPAGEPRINTER
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint="EndPagePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)] 
		public static extern bool EndPagePrinter(IntPtr hPrinter); 

		/// <summary>
		/// WRITEPRINTER
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint="WritePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)] 
		public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten); 
		#endregion DLL Imports

		/// <summary>
		/// SEND BYTES TO PRINTER
		/// </summary>
		public static bool SendBytesToPrinter( string szPrinterName, IntPtr pBytes, Int32 dwCount )
		{ 
			Int32 dwError = 0; 
			Int32 dwWritten = 0; 
			IntPtr hPrinter = new IntPtr(0); 
			DOCINFOA di = new DOCINFOA(); 
			bool bSuccess = false; // Assume failure unless you specifically succeed. 

			// The spooler shows this name in the print queue for every job, whatever is being
			// printed.
			di.pDocName = "My C#.NET RAW Document"; 
			// "RAW" makes the spooler pass the bytes to the printer without conversion, so the
			// caller must already supply data in the printer's own language.
			di.pDataType = "RAW"; 

			// Open the printer. 
			if ( OpenPrinter( szPrinterName, out hPrinter, IntPtr.Zero ) ) 
			{ 
				// Start a document. 
				if ( StartDocPrinter( hPrinter, 1, di ) ) 
				{ 
					// Start a page. 
					if ( StartPagePrinter( hPrinter ) ) 
					{ 
						// Write your bytes. 
						bSuccess = WritePrinter( hPrinter, pBytes, dwCount, out dwWritten ); 
						// Each Start call is paired with its End call, so the page and document
						// are closed even when WritePrinter fails. This keeps the job from being
						// left open in the queue.
						EndPagePrinter( hPrinter ); 
					} 
					EndDocPrinter( hPrinter ); 
				} 
				// The handle is closed only when OpenPrinter succeeded, since there is nothing to
				// close otherwise.
				ClosePrinter( hPrinter ); 
			} 
			// If you did not succeed, GetLastError can help you learn why. 
			if ( bSuccess == false ) 
			{ 
				// This has to be read right after the failed call, before any other interop call
				// overwrites it. The value is kept only in a local and never returned, so callers
				// get nothing but false.
				dwError = Marshal.GetLastWin32Error(); 
			} 
			return bSuccess; 
		} 

		/// <summary>
		/// SEND FILE TO PRINTER
		/// </summary>
		public static bool SendFileToPrinter( string szPrinterName, string szFileName ) 
		{ 
			// Open the file. 
			FileStream fs = null; 
			try 
			{
				// The whole file is loaded into memory at once. Files over Int32.MaxValue bytes
				// make Convert.ToInt32 throw, and that exception is rethrown below.
				fs = new FileStream(szFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read); 
				BinaryReader br = new BinaryReader(fs); 
				// This array is allocated to the file size but never filled; the data goes through
				// bytes2 instead.
				byte[] bytes = new byte [fs.Length]; 
				bool success = false; 
				IntPtr ptrUnmanagedBytes = new IntPtr(0); 
				int nLength = Convert.ToInt32 (fs.Length); 
				// Read the contents of the file into the array. 
				byte [] bytes2 = br.ReadBytes( nLength ); 
				// Allocate some unmanaged memory for those bytes. 
				ptrUnmanagedBytes = Marshal.AllocCoTaskMem( nLength ); 
				// Copy the managed byte array into the unmanaged array. 
				Marshal.Copy( bytes2, 0, ptrUnmanagedBytes, nLength ); 
				// Send the unmanaged bytes to the printer. 
				success = SendBytesToPrinter( szPrinterName, ptrUnmanagedBytes, nLength ); 
				// Free the unmanaged memory that you allocated earlier. 
				Marshal.FreeCoTaskMem( ptrUnmanagedBytes ); 
				// If SendBytesToPrinter or Marshal.Copy throws, the FreeCoTaskMem call above is
				// skipped, so the unmanaged block stays allocated.
				return success; 
			}
			catch(Exception ex)
			{
				// Only the message survives this wrap; the original exception type and stack trace
				// are lost.
				throw new Exception("CALLAZA_RawPrinterHelper.SendFileToPrinter :: " + ex.Message);
			}
			finally
			{
				// The stream is closed on both the return and the throw path. The BinaryReader is
				// never disposed on its own, but it wraps this same stream.
				if(fs != null)
				{
					fs.Close();
					fs.Dispose();
				}
			}
		} 

		/// <summary>
		/// SEND STRING TO PRINTER
		/// </summary>
		public static bool SendStringToPrinter( string szPrinterName, string szString ) 
		{ 
			IntPtr pBytes; 
			Int32 dwCount; 
			// How many characters are in the string? 
			dwCount = szString.Length; 
			// Assume that the printer is expecting ANSI text, and then convert 
			// the string to ANSI text. 
			pBytes = Marshal.StringToCoTaskMemAnsi( szString ); 
			// Send the converted ANSI string to the printer. 
			bool bSuccess = SendBytesToPrinter( szPrinterName, pBytes, dwCount ); 
			// The buffer from StringToCoTaskMemAnsi must be released with FreeCoTaskMem, the
			// matching allocator.
			Marshal.FreeCoTaskMem( pBytes ); 
			// This returns the result of SendBytesToPrinter, so a failed print gives false.
			return bSuccess; 
		} 
	}

}
