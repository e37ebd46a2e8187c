namespace CALLAZA.Base.BaseForm
{
    /// <summary>
    /// Zaklad WinForms okien add-onu (dialogy mimo SAP klienta).
    /// </summary>
    public class CALLAZA_BaseForm : System.Windows.Forms.Form
    {
        public CALLAZA_BaseForm()
        {
        }
    }
}
