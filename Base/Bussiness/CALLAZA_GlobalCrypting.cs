using System;
using System.IO;

namespace CALLAZA.Base.Bussiness
{
    /// <summary>
    /// Sifrovanie zdrojov a hesiel produktu. Nepodporovane: add-on bezi v nezabezpecenom rezime
    /// (CALLAZA_m_SetSecurity(false)), zasifrovane zdroje sa necitaju;
    /// prazdne data daju prazdnu hodnotu.
    /// </summary>
    public class CALLAZA_GlobalCrypting
    {
        public string CALLAZA_m_DecryptDataG(string callaza_a_sKey, Stream callaza_a_Stream)
        {
            throw new NotSupportedException("CALLAZA_m_DecryptDataG: encrypted data are not supported.");
        }

        public string CALLAZA_m_DecryptDataG(string callaza_a_sKey, string callaza_a_sData)
        {
            // prazdne data nic neskryvaju (napr. neulozene heslo zostav)
            if (string.IsNullOrEmpty(callaza_a_sData))
                return "";
            throw new NotSupportedException("CALLAZA_m_DecryptDataG: encrypted data are not supported.");
        }
    }
}
