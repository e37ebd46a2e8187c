// Stand-in for the SAP Business One client UI API (SAPbouiCOM): connection (SboGuiApi), the Application
// with its events, status bar, message box, the client's company and the event argument objects.
// No GUI: what the client would show is written to standard output, one tagged line each.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace SAPbouiCOM
{
    #region | Delegates (the public event shapes of the UI API) |
    public delegate void _IApplicationEvents_ItemEventEventHandler(string FormUID, ref ItemEvent pVal, out bool BubbleEvent);
    public delegate void _IApplicationEvents_MenuEventEventHandler(ref MenuEvent pVal, out bool BubbleEvent);
    public delegate void _IApplicationEvents_AppEventEventHandler(BoAppEventTypes EventType);
    public delegate void _IApplicationEvents_RightClickEventEventHandler(ref ContextMenuInfo eventInfo, out bool BubbleEvent);
    public delegate void _IApplicationEvents_FormDataEventEventHandler(ref BusinessObjectInfo BusinessObjectInfo, out bool BubbleEvent);
    #endregion

    #region | SboGuiApi |
    public class SboGuiApi
    {
        /// <summary>Stand-in only: when true (default), Connect starts reading typed lines from stdin
        /// (background thread + WinForms timer on the connecting thread). Tests set it false and call Application.RunLine.</summary>
        public static bool ReadConsole = true;

        private Application callaza_i_Application;

        /// <summary>
        /// The ConnectionString argument is ignored here, while the real SboGuiApi uses it to
        /// attach to a running client. Connect always succeeds and only creates a fresh
        /// Application.
        /// </summary>
        public void Connect(string ConnectionString)
        {
            callaza_i_Application = new Application();
            if (ReadConsole) { callaza_i_Application.callaza_m_StartConsole(); }
        }

        /// <summary>
        /// ConnectionId is ignored in this stub. Before Connect it throws
        /// InvalidOperationException, and after Connect it always returns the one Application that
        /// Connect created.
        /// </summary>
        public Application GetApplication(int ConnectionId = -1)
        {
            if (callaza_i_Application == null) { throw new InvalidOperationException("Not connected to the SAP Business One client"); }
            return callaza_i_Application;
        }
    }
    #endregion

    #region | Application |
    public partial class Application
    {
        public event _IApplicationEvents_ItemEventEventHandler ItemEvent;
        public event _IApplicationEvents_MenuEventEventHandler MenuEvent;
        public event _IApplicationEvents_AppEventEventHandler AppEvent;
        public event _IApplicationEvents_RightClickEventEventHandler RightClickEvent;
#pragma warning disable CS0067 // the client raises form data events for business-object forms only; the add-on's forms are none
        public event _IApplicationEvents_FormDataEventEventHandler FormDataEvent;
#pragma warning restore CS0067

        internal readonly List<Form> callaza_i_Forms = new List<Form>();
        internal Form callaza_i_ActiveForm;
        internal readonly Dictionary<string, MenuItem> callaza_i_MenuIndex = new Dictionary<string, MenuItem>();
        private int callaza_i_FormCounter;
        private System.Windows.Forms.Timer callaza_i_Timer;
        private readonly ConcurrentQueue<string> callaza_i_Lines = new ConcurrentQueue<string>();

        public Forms Forms { get; }
        public Menus Menus { get; }
        public StatusBar StatusBar { get; }
        public Company Company { get; }
        public BoLanguages Language { get; set; } = BoLanguages.ln_English;
        public int FontHeight { get; set; } = 10;

        internal Application()
        {
            Forms = new Forms(this);
            Menus = new Menus(this, null);
            StatusBar = new StatusBar();
            Company = new Company();
            callaza_m_StandardMenus();
        }

        #region | Messages |
        internal static void callaza_m_Print(string callaza_a_sLine)
        {
            Console.Out.WriteLine(callaza_a_sLine.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
            Console.Out.Flush();
        }

        /// <summary>Stand-in only: the button the next message box returns (typed `answer N`); 0 = its default button.</summary>
        private int callaza_i_iAnswer;
        /// <summary>Stand-in only: the buttons of the message boxes after the next one (typed `answer N M ...`), in order.</summary>
        private readonly Queue<int> callaza_i_qAnswers = new Queue<int>();

        /// <summary>
        /// The real MessageBox shows a modal dialog and returns the button the user clicks. This
        /// stub never waits. It prints one line and returns the answer typed beforehand, or
        /// DefaultBtn when none was typed. That answer is used once, and the next queued answer, or
        /// 0, takes its place.
        /// </summary>
        public int MessageBox(string Text, int DefaultBtn = 1, string Btn1Caption = "Ok", string Btn2Caption = "", string Btn3Caption = "")
        {
            var callaza_loc_Buttons = new List<string>();
            foreach (string callaza_loc_s in new[] { Btn1Caption, Btn2Caption, Btn3Caption })
            {
                if (!string.IsNullOrEmpty(callaza_loc_s)) { callaza_loc_Buttons.Add(callaza_loc_s); }
            }
            int callaza_loc_iButton = callaza_i_iAnswer > 0 ? callaza_i_iAnswer : DefaultBtn;
            callaza_i_iAnswer = callaza_i_qAnswers.Count > 0 ? callaza_i_qAnswers.Dequeue() : 0;
            callaza_m_Print("msgbox: " + Text + " [" + string.Join(", ", callaza_loc_Buttons) + "] -> " + callaza_loc_iButton);
            return callaza_loc_iButton;
        }

        /// <summary>
        /// Seconds is ignored here, and the text is printed rather than shown in a status bar. A
        /// false IsError is always reported as a warning.
        /// </summary>
        public void SetStatusBarMessage(string Text, BoMessageTime Seconds = BoMessageTime.bmt_Medium, bool IsError = true)
        {
            StatusBar.SetText(Text, Seconds, IsError ? BoStatusBarMessageType.smt_Error : BoStatusBarMessageType.smt_Warning);
        }
        #endregion

        /// <summary>
        /// Only these three creatable types are supported. Every other type throws
        /// NotSupportedException, unlike the real Application, which also creates types such as
        /// form creation parameters.
        /// </summary>
        public object CreateObject(BoCreatableObjectType Object)
        {
            switch (Object)
            {
                case BoCreatableObjectType.cot_MenuCreationParams: return new MenuCreationParams();
                case BoCreatableObjectType.cot_ChooseFromListCreationParams: return new ChooseFromListCreationParams();
                case BoCreatableObjectType.cot_Conditions: return new Conditions();
            }
            throw new NotSupportedException(Object.ToString());
        }

        public void ActivateMenuItem(string MenuUID)
        {
            if (!callaza_i_MenuIndex.ContainsKey(MenuUID)) { throw new InvalidOperationException("Menu - Not found: " + MenuUID); }
            callaza_m_MenuAction(MenuUID);
        }

        #region | Raising events |
        internal static void callaza_m_Error(Exception callaza_a_ex)
        {
            Exception callaza_loc_ex = callaza_a_ex is System.Reflection.TargetInvocationException && callaza_a_ex.InnerException != null ? callaza_a_ex.InnerException : callaza_a_ex;
            callaza_m_Print("error: " + callaza_loc_ex.Message);
        }

        /// <summary>Raises the item event to every handler; false when a handler set BubbleEvent to false.</summary>
        internal bool callaza_m_RaiseItemEvent(SAPbouiCOM.ItemEvent callaza_a_pVal)
        {
            bool callaza_loc_bBubble = true;
            if (ItemEvent == null) { return true; }
            foreach (_IApplicationEvents_ItemEventEventHandler callaza_loc_h in ItemEvent.GetInvocationList())
            {
                bool callaza_loc_b = true;
                try { callaza_loc_h(callaza_a_pVal.FormUID, ref callaza_a_pVal, out callaza_loc_b); }
                catch (Exception callaza_loc_ex) { callaza_m_Error(callaza_loc_ex); callaza_loc_b = true; }
                callaza_loc_bBubble &= callaza_loc_b;
            }
            return callaza_loc_bBubble;
        }

        internal bool callaza_m_RaiseMenuEvent(SAPbouiCOM.MenuEvent callaza_a_pVal)
        {
            bool callaza_loc_bBubble = true;
            if (MenuEvent == null) { return true; }
            foreach (_IApplicationEvents_MenuEventEventHandler callaza_loc_h in MenuEvent.GetInvocationList())
            {
                bool callaza_loc_b = true;
                try { callaza_loc_h(ref callaza_a_pVal, out callaza_loc_b); }
                catch (Exception callaza_loc_ex) { callaza_m_Error(callaza_loc_ex); callaza_loc_b = true; }
                callaza_loc_bBubble &= callaza_loc_b;
            }
            return callaza_loc_bBubble;
        }

        internal bool callaza_m_RaiseRightClickEvent(ContextMenuInfo callaza_a_Info)
        {
            bool callaza_loc_bBubble = true;
            if (RightClickEvent == null) { return true; }
            foreach (_IApplicationEvents_RightClickEventEventHandler callaza_loc_h in RightClickEvent.GetInvocationList())
            {
                bool callaza_loc_b = true;
                try { callaza_loc_h(ref callaza_a_Info, out callaza_loc_b); }
                catch (Exception callaza_loc_ex) { callaza_m_Error(callaza_loc_ex); callaza_loc_b = true; }
                callaza_loc_bBubble &= callaza_loc_b;
            }
            return callaza_loc_bBubble;
        }

        internal void callaza_m_RaiseAppEvent(BoAppEventTypes callaza_a_Type)
        {
            if (AppEvent == null) { return; }
            foreach (_IApplicationEvents_AppEventEventHandler callaza_loc_h in AppEvent.GetInvocationList())
            {
                try { callaza_loc_h(callaza_a_Type); }
                catch (Exception callaza_loc_ex) { callaza_m_Error(callaza_loc_ex); }
            }
        }

        /// <summary>Builds an item event of a form (FormMode, FormType ... filled from the form).</summary>
        internal SAPbouiCOM.ItemEvent callaza_m_NewItemEvent(Form callaza_a_Form, BoEventTypes callaza_a_Type, bool callaza_a_bBefore, string callaza_a_sItemUID = "", string callaza_a_sColUID = "", int callaza_a_iRow = -1)
        {
            int callaza_loc_iType;
            int.TryParse(callaza_a_Form.TypeEx, out callaza_loc_iType);
            return new SAPbouiCOM.ItemEvent
            {
                FormUID = callaza_a_Form.UniqueID, FormTypeEx = callaza_a_Form.TypeEx, FormType = callaza_loc_iType,
                FormTypeCount = callaza_a_Form.TypeCount, FormMode = (int)callaza_a_Form.Mode, EventType = callaza_a_Type,
                BeforeAction = callaza_a_bBefore, ActionSuccess = !callaza_a_bBefore, ItemUID = callaza_a_sItemUID ?? "",
                ColUID = callaza_a_sColUID ?? "", Row = callaza_a_iRow
            };
        }
        #endregion

        #region | Console input (stdin read on a background thread, lines run on the UI thread) |
        internal void callaza_m_StartConsole()
        {
            callaza_i_Timer = new System.Windows.Forms.Timer { Interval = 50 };
            callaza_i_Timer.Tick += callaza_m_TimerTick;
            callaza_i_Timer.Start();
            var callaza_loc_Reader = new Thread(() =>
            {
                string callaza_loc_sLine;
                while ((callaza_loc_sLine = Console.In.ReadLine()) != null) { callaza_i_Lines.Enqueue(callaza_loc_sLine); }
                callaza_i_Lines.Enqueue("quit");
            }) { IsBackground = true, Name = "SAPbouiCOM stdin" };
            callaza_loc_Reader.Start();
        }

        private bool callaza_i_bMenusShown;

        private void callaza_m_PrintMenus(Menus callaza_a_Menus, string callaza_a_sIndent)
        {
            foreach (MenuItem callaza_loc_Item in callaza_a_Menus)
            {
                callaza_m_Print("menu: " + callaza_a_sIndent + callaza_loc_Item.UID + " " + callaza_loc_Item.String);
                callaza_m_PrintMenus(callaza_loc_Item.SubMenus, callaza_a_sIndent + "  ");
            }
        }

        private void callaza_m_TimerTick(object sender, EventArgs e)
        {
            callaza_i_Timer.Stop();
            // the client shows its modules menu, with what the add-on put there, once the add-on's loop runs
            if (!callaza_i_bMenusShown) { callaza_i_bMenusShown = true; callaza_m_PrintMenus(Menus.Item("43520").SubMenus, ""); }
            string callaza_loc_sLine;
            bool callaza_loc_bQuit = false;
            while (!callaza_loc_bQuit && callaza_i_Lines.TryDequeue(out callaza_loc_sLine))
            {
                callaza_loc_bQuit = callaza_loc_sLine.Trim() == "quit";
                RunLine(callaza_loc_sLine);
            }
            if (!callaza_loc_bQuit) { callaza_i_Timer.Start(); }
            // the client ends the add-on's session at shutdown, also for an add-on that handles no app event
            else { System.Windows.Forms.Application.Exit(); }
        }
        #endregion
    }
    #endregion

    #region | Company (the company the client is logged on to) |
    public class Company
    {
        /// <summary>The first user of the company database (OUSR), else SAP's default super user.</summary>
        public string UserName
        {
            get
            {
                try
                {
                    System.Data.DataTable callaza_loc_dt = callaza_Database.CALLAZA_m_Query("SELECT \"USER_CODE\" FROM \"OUSR\" ORDER BY \"USERID\"", null);
                    if (callaza_loc_dt.Rows.Count > 0) { return Convert.ToString(callaza_loc_dt.Rows[0][0]); }
                }
                catch (Exception) { }
                return "manager";
            }
        }
        public string DatabaseName => System.IO.Path.GetFileNameWithoutExtension(callaza_Database.CALLAZA_p_Path);
        /// <summary>
        /// The server name is fixed here, while the real client reports the server it is connected
        /// to.
        /// </summary>
        public string ServerName => "localhost";

        public string Name
        {
            get
            {
                try
                {
                    System.Data.DataTable callaza_loc_dt = callaza_Database.CALLAZA_m_Query("SELECT \"CompnyName\" FROM \"OADM\"", null);
                    if (callaza_loc_dt.Rows.Count > 0) { return Convert.ToString(callaza_loc_dt.Rows[0][0]); }
                }
                catch (Exception) { }
                return DatabaseName;
            }
        }
    }
    #endregion

    #region | StatusBar |
    public class StatusBar
    {
        /// <summary>
        /// Seconds is ignored in this stub, and nothing is shown. One "status:" line is printed
        /// with the type name after its four-character prefix, for example "[Error]".
        /// </summary>
        public void SetText(string Text, BoMessageTime Seconds = BoMessageTime.bmt_Medium, BoStatusBarMessageType Type = BoStatusBarMessageType.smt_Error)
        {
            Application.callaza_m_Print("status: [" + Type.ToString().Substring(4) + "] " + Text);
        }
    }
    #endregion

    #region | Event arguments |
    public interface IChooseFromListEvent
    {
        string ChooseFromListUID { get; }
        DataTable SelectedObjects { get; }
    }

    public class ItemEvent
    {
        public string FormUID { get; set; } = "";
        public string FormTypeEx { get; set; } = "";
        public int FormType { get; set; }
        public int FormTypeCount { get; set; }
        public int FormMode { get; set; }
        public BoEventTypes EventType { get; set; }
        public bool BeforeAction { get; set; }
        public bool ActionSuccess { get; set; }
        public bool InnerEvent { get; set; }
        public string ItemUID { get; set; } = "";
        public string ColUID { get; set; } = "";
        public int Row { get; set; } = -1;
        public bool ItemChanged { get; set; }
        public int CharPressed { get; set; }
        public BoModifiersEnum Modifiers { get; set; }
        public bool PopUpIndicator { get; set; }
        /// <summary>The chosen rows of a choose-from-list event (null for other events).</summary>
        public DataTable SelectedObjects { get; set; }
    }

    public class ChooseFromListEvent : ItemEvent, IChooseFromListEvent
    {
        public string ChooseFromListUID { get; set; } = "";
    }

    public class MenuEvent
    {
        public string MenuUID { get; set; } = "";
        public bool BeforeAction { get; set; }
        public bool InnerEvent { get; set; }
    }

    public class ContextMenuInfo
    {
        public string FormUID { get; set; } = "";
        public string ItemUID { get; set; } = "";
        public string ColUID { get; set; } = "";
        public int Row { get; set; } = -1;
        public bool BeforeAction { get; set; }
        public bool ActionSuccess { get; set; }
        public BoEventTypes EventType { get; set; } = BoEventTypes.et_RIGHT_CLICK;
    }

    public class BusinessObjectInfo
    {
        public string FormUID { get; set; } = "";
        public string FormTypeEx { get; set; } = "";
        public BoEventTypes EventType { get; set; }
        public bool BeforeAction { get; set; }
        public bool ActionSuccess { get; set; }
        public string ObjectKey { get; set; } = "";
        public string Type { get; set; } = "";
    }
    #endregion
}
