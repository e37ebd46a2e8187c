using System;
using System.IO;
using CALLAZA.Base.MainAddOn;

namespace CALLAZA.MAJETOK
{
    /// <summary>
    /// Start of the add-on: the SAP client starts it with its connection string as the first argument.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] callaza_a_args)
        {
            CALLAZA_m_Start(callaza_a_args);
            // message loop until the client's shutdown event
            System.Windows.Forms.Application.Run();
        }

        public static CALLAZA_AddOn CALLAZA_m_Start(string[] callaza_a_args)
        {
            CALLAZA_MainAddOn callaza_loc_clsMainAddOn = new CALLAZA_MainAddOn(callaza_a_args.Length > 0 ? callaza_a_args[0] : "");
            string callaza_loc_sStartUpPath = AppDomain.CurrentDomain.BaseDirectory;
            return new CALLAZA_AddOn("MAJETOK", callaza_loc_clsMainAddOn, "MAJETOK", "CALLAZA_", "", callaza_loc_sStartUpPath
                , Path.Combine("AddOn", "Forms"), Path.Combine("AddOn", "Menu"), Path.Combine("AddOn", "CodeList")
                , Path.Combine("AddOn", "Help"), Path.Combine("AddOn", "Messages"), Path.Combine("AddOn", "Reports")
                , Path.Combine("AddOn", "Rpt"), Path.Combine("AddOn", "Schema"), Path.Combine("AddOn", "Sql")
                , Path.Combine("AddOn", "Images"), Path.Combine("AddOn", "Templates"), "CALLAZA_", "MJ", 0);
        }
    }
}
