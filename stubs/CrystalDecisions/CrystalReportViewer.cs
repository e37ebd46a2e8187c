// Stand-in for Crystal Reports (CrystalDecisions.Windows.Forms): the report viewer control.
// No renderer: the viewer is a UserControl holding one Label that shows the text
// ReportDocument writes for its export (report file name, parameters, tables and rows), filled
// when the control loads or when ReportSource is set afterwards. ReportSource takes a
// ReportDocument or a report file name. An exception while filling it raises Error; when no
// handler sets Handled, the Label shows the exception's message.
// Like the stand-in client's message boxes, the window is answered at once: what the viewer shows
// is written to the console, one line each prefixed "viewer: ", and the window that holds the
// viewer is closed once it has been shown (a modal window left open on the add-on's print thread
// would keep the program from ending at quit). One viewer at a time: from its construction to its
// disposal a viewer holds a lock that the next one waits for, since Mono's WinForms is not safe with
// modal windows on several print threads at once.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public enum ToolPanelViewType { None }

    public delegate void ExceptionEventHandler(object source, ExceptionEventArgs e);

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception callaza_a_Exception)
        {
            Exception = callaza_a_Exception;
        }

        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }

    public class CrystalReportViewer : UserControl
    {
        // a Label, not a scrolling TextBox: Mono's X11 scrolling waits for X events, which the
        // client's thread can take first (the viewer runs on the add-on's print thread)
        private readonly Label callaza_i_lblText = new Label();
        private object callaza_i_oReportSource;
        private static readonly SemaphoreSlim callaza_i_semOne = new SemaphoreSlim(1);
        private bool callaza_i_bHeld;

        public CrystalReportViewer()
        {
            callaza_i_semOne.Wait();
            callaza_i_bHeld = true;
            callaza_i_lblText.AutoSize = false;
            callaza_i_lblText.Font = new Font(FontFamily.GenericMonospace, 9f);
            callaza_i_lblText.Dock = DockStyle.Fill;
            Controls.Add(callaza_i_lblText);
        }

        public event ExceptionEventHandler Error;

        public bool ShowRefreshButton { get; set; }
        public ToolPanelViewType ToolPanelView { get; set; }
        public int ActiveViewIndex { get; set; }

        public object ReportSource
        {
            get { return callaza_i_oReportSource; }
            set
            {
                callaza_i_oReportSource = value;
                if (IsHandleCreated)
                {
                    CALLAZA_m_ShowReport();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (callaza_i_bHeld)
            {
                callaza_i_bHeld = false;
                callaza_i_semOne.Release();
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CALLAZA_m_ShowReport();
            Form callaza_loc_Form = ParentForm;
            if (callaza_loc_Form != null)
            {
                Console.Out.Write("viewer: " + callaza_loc_Form.Text + Environment.NewLine + "viewer: "
                    + callaza_i_lblText.Text.TrimEnd('\r', '\n').Replace(Environment.NewLine, Environment.NewLine + "viewer: ") + Environment.NewLine);
                Console.Out.Flush();
                callaza_loc_Form.Shown += (callaza_loc_o, callaza_loc_e) => callaza_loc_Form.Close();
            }
        }

        private void CALLAZA_m_ShowReport()
        {
            try
            {
                ReportDocument callaza_loc_Report = callaza_i_oReportSource as ReportDocument;
                if (callaza_loc_Report == null && callaza_i_oReportSource is string)
                {
                    callaza_loc_Report = new ReportDocument();
                    callaza_loc_Report.Load((string)callaza_i_oReportSource);
                }
                callaza_i_lblText.Text = callaza_loc_Report == null ? string.Empty
                    : callaza_loc_Report.CALLAZA_m_GetText().Replace("\n", Environment.NewLine);
            }
            catch (Exception callaza_loc_e)
            {
                ExceptionEventArgs callaza_loc_Args = new ExceptionEventArgs(callaza_loc_e);
                Error?.Invoke(this, callaza_loc_Args);
                if (!callaza_loc_Args.Handled)
                {
                    callaza_i_lblText.Text = callaza_loc_e.Message;
                }
            }
        }
    }
}
