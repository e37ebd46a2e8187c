using System;
using System.Globalization;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Prevody textovych hodnot formy: cisla (s bodkou alebo ciarkou) a datumy ("yyyyMMdd" a bezne tvary).
    /// </summary>
    internal static class CALLAZA_Values
    {
        private static readonly string[] callaza_i_aDateFormats = new string[]
        {
            "yyyyMMdd", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss",
            "yyyy.MM.dd", "dd.MM.yyyy", "d.M.yyyy", "dd.MM.yy", "dd.MM.yyyy HH:mm:ss", "d.M.yyyy H:mm:ss", "yyyyMMdd HH:mm:ss"
        };

        /// <summary>
        /// Cislo z textu: medzery sa vynechaju; ak su v texte ciarka aj bodka, desatinny je posledny z nich
        /// ("1.234,5" aj "1,234.5" = 1234.5), inak je ciarka desatinna ciarka.
        /// </summary>
        internal static bool CALLAZA_m_TryDecimal(string callaza_a_sValue, out decimal callaza_a_dResult)
        {
            string callaza_loc_sValue = (callaza_a_sValue ?? "").Replace(" ", "").Replace("\u00A0", "").Trim();
            if (callaza_loc_sValue.LastIndexOf(',') > callaza_loc_sValue.LastIndexOf('.'))
                callaza_loc_sValue = callaza_loc_sValue.Replace(".", "").Replace(",", ".");
            else
                callaza_loc_sValue = callaza_loc_sValue.Replace(",", "");
            return decimal.TryParse(callaza_loc_sValue, NumberStyles.Float, CultureInfo.InvariantCulture, out callaza_a_dResult);
        }

        internal static bool CALLAZA_m_TryDate(string callaza_a_sValue, out DateTime callaza_a_dtResult)
        {
            string callaza_loc_sValue = (callaza_a_sValue ?? "").Trim();
            if (DateTime.TryParseExact(callaza_loc_sValue, callaza_i_aDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out callaza_a_dtResult))
                return true;
            return DateTime.TryParse(callaza_loc_sValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out callaza_a_dtResult);
        }

        /// <summary>
        /// Datum v tvare datovych zdrojov SAP ("yyyyMMdd"); co nie je datum, ostava ako je.
        /// </summary>
        internal static string CALLAZA_m_ToSboDate(string callaza_a_sValue)
        {
            DateTime callaza_loc_dtValue;
            if (string.IsNullOrEmpty(callaza_a_sValue) || !CALLAZA_m_TryDate(callaza_a_sValue, out callaza_loc_dtValue))
                return callaza_a_sValue ?? "";
            return callaza_loc_dtValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Cislo s bodkou ako desatinnou ciarkou; co nie je cislo, ostava ako je.
        /// </summary>
        internal static string CALLAZA_m_ToSboNumber(string callaza_a_sValue)
        {
            decimal callaza_loc_dValue;
            if (string.IsNullOrEmpty(callaza_a_sValue) || !CALLAZA_m_TryDecimal(callaza_a_sValue, out callaza_loc_dValue))
                return callaza_a_sValue ?? "";
            return callaza_loc_dValue.ToString(CultureInfo.InvariantCulture);
        }
    }
}
