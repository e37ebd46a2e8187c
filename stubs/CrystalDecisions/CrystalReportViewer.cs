// Stand-in for Crystal Reports (CrystalDecisions.Windows.Forms): the report viewer control.
// No renderer: the viewer is a UserControl holding one read-only TextBox that shows the text
// ReportDocument writes for its export (report file name, parameters, tables and rows), filled
// when the control loads or when ReportSource is set afterwards. ReportSource takes a
// ReportDocument or a report file name. An exception while filling it raises Error; when no
// handler sets Handled, the TextBox shows the exception's message.
using System;
using System.Drawing;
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
        private readonly TextBox callaza_i_tbText = new TextBox();
        private object callaza_i_oReportSource;

        public CrystalReportViewer()
        {
            callaza_i_tbText.Multiline = true;
            callaza_i_tbText.ReadOnly = true;
            callaza_i_tbText.WordWrap = false;
            callaza_i_tbText.ScrollBars = ScrollBars.Both;
            callaza_i_tbText.Font = new Font(FontFamily.GenericMonospace, 9f);
            callaza_i_tbText.Dock = DockStyle.Fill;
            Controls.Add(callaza_i_tbText);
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

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CALLAZA_m_ShowReport();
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
                callaza_i_tbText.Text = callaza_loc_Report == null ? string.Empty
                    : callaza_loc_Report.CALLAZA_m_GetText().Replace("\n", Environment.NewLine);
            }
            catch (Exception callaza_loc_e)
            {
                ExceptionEventArgs callaza_loc_Args = new ExceptionEventArgs(callaza_loc_e);
                Error?.Invoke(this, callaza_loc_Args);
                if (!callaza_loc_Args.Handled)
                {
                    callaza_i_tbText.Text = callaza_loc_e.Message;
                }
            }
        }
    }
}
