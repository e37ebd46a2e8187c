namespace CALLAZA.Base.Menu
{
    /// <summary>
    /// Druh polozky menu: hodnota je kod prveho znaku stlpca "info" suboru menu
    /// (N normal, L licencia, E rozsirene menu, X licencia rozsireneho menu, U upgrade).
    /// </summary>
    public enum CALLAZA_e_MenuInfo
    {
        Normal = 'N',
        Licence = 'L',
        Extended = 'E',
        LicenceExtended = 'X',
        Upgrade = 'U'
    }
}
