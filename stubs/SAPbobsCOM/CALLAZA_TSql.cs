// Stand-in for the SAP Business One DI API (SAPbobsCOM): the company database of the real API is SQL Server,
// the stand-in's is SQLite. This file lets the SQLite engine take common T-SQL in a small, general way:
// a few rewrites of the statement text and T-SQL functions registered as SQLite functions.
// Dates are stored as yyyyMMdd in DATETIME columns (what SQLite's numeric affinity makes of '20240131').
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    internal static class CALLAZA_TSql
    {
        internal const int E_FAIL = unchecked((int)0x80004005);
        private static bool callaza_i_bRegistered;
        private static readonly CultureInfo callaza_i_oInv = CultureInfo.InvariantCulture;

        #region | Statement text |

        /// <summary>[db].dbo. and dbo. prefixes, N'..', ISNULL( LEFT( RIGHT( (keywords in SQLite) as IFNULL( T_LEFT( T_RIGHT(, WITH (NOLOCK), type names in CONVERT, date parts in DATEADD/DATEDIFF, SELECT TOP n.</summary>
        internal static string CALLAZA_m_Rewrite(string callaza_a_sSql)
        {
            // Only the text outside the string literals is rewritten (odd parts of the split are the literals).
            string[] callaza_loc_aParts = Regex.Split(callaza_a_sSql, "('(?:[^']|'')*')");
            for (int p = 0; p < callaza_loc_aParts.Length; p += 2)
            {
                string t = Regex.Replace(callaza_loc_aParts[p], @"((\[[^\]]+\]|\b\w+)\.)?(\[dbo\]|\bdbo)\.", "", RegexOptions.IgnoreCase);
                if (p + 1 < callaza_loc_aParts.Length) t = Regex.Replace(t, @"(?<!\w)N$", "");
                t = Regex.Replace(t, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
                t = Regex.Replace(t, @"\b(LEFT|RIGHT)\s*\(", "T_$1(", RegexOptions.IgnoreCase);
                t = Regex.Replace(t, @"\bWITH\s*\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
                t = Regex.Replace(t, @"\bCONVERT\s*\(\s*(\w+)\s*(\(\s*(\d+|MAX)\s*(,\s*\d+\s*)?\))?\s*,", "CONVERT('$1',", RegexOptions.IgnoreCase);
                callaza_loc_aParts[p] = Regex.Replace(t, @"\b(DATEADD|DATEDIFF)\s*\(\s*(\w+)\s*,", "$1('$2',", RegexOptions.IgnoreCase);
            }
            string s = string.Concat(callaza_loc_aParts);
            Match m;
            while ((m = Regex.Match(s, @"\bSELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase)).Success)
            {
                // The SELECT ends at the ')' closing the bracket it stands in, or at ';' / the end of the text.
                int callaza_loc_iDepth = 0, i = m.Index + m.Length;
                for (; i < s.Length; i++)
                {
                    char c = s[i];
                    if (c == '\'' || c == '"' || c == '[') { char e = c == '[' ? ']' : c; i = s.IndexOf(e, i + 1); if (i < 0) { i = s.Length; break; } }
                    else if (c == '(') callaza_loc_iDepth++;
                    else if (c == ')' && callaza_loc_iDepth-- == 0) break;
                    else if (c == ';' && callaza_loc_iDepth == 0) break;
                }
                s = s.Substring(0, m.Index) + "SELECT " + m.Groups[1].Value + s.Substring(m.Index + m.Length, i - m.Index - m.Length) + " LIMIT " + m.Groups[2].Value + s.Substring(i);
            }
            return s;
        }

        #endregion

        #region | Values |

        /// <summary>A date from yyyyMMdd (text or number), ISO text or a DateTime; null when it is none.</summary>
        internal static object CALLAZA_m_ToDate(object v)
        {
            if (v is DateTime) return v;
            string t = Convert.ToString(v, callaza_i_oInv);
            DateTime d;
            if (DateTime.TryParseExact(t, new[] { "yyyyMMdd", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "dd.MM.yyyy" }, callaza_i_oInv, DateTimeStyles.None, out d)) return d;
            return null;
        }

        internal static long CALLAZA_m_DateValue(DateTime d) { return long.Parse(d.ToString("yyyyMMdd", callaza_i_oInv), callaza_i_oInv); }

        private static string CALLAZA_m_Style(int callaza_a_iStyle)
        {
            switch (callaza_a_iStyle)
            {
                case 101: return "MM/dd/yyyy";
                case 102: return "yyyy.MM.dd";
                case 103: return "dd/MM/yyyy";
                case 104: return "dd.MM.yyyy";
                case 108: return "HH:mm:ss";
                case 112: return "yyyyMMdd";
                case 120: return "yyyy-MM-dd HH:mm:ss";
                case 121: return "yyyy-MM-dd HH:mm:ss.fff";
                // Any style not listed, 0 among them, formats as yyyy-MM-dd, while SQL Server's
                // default style 0 gives the mon dd yyyy hh:miAM form.
                default: return "yyyy-MM-dd";
            }
        }

        /// <summary>CONVERT(type, value[, style]) for text, whole-number, decimal and date types.</summary>
        internal static object CALLAZA_m_Convert(object[] a)
        {
            string callaza_loc_sType = Convert.ToString(a[0]).ToUpperInvariant();
            object v = a[1];
            if (v == null || v is DBNull) return null;
            if (callaza_loc_sType.Contains("CHAR") || callaza_loc_sType.Contains("TEXT"))
            {
                object d = a.Length > 2 ? CALLAZA_m_ToDate(v) : null;
                return d != null ? ((DateTime)d).ToString(CALLAZA_m_Style(Convert.ToInt32(a[2])), callaza_i_oInv) : Convert.ToString(v, callaza_i_oInv);
            }
            if (callaza_loc_sType.StartsWith("DATE")) { object d = CALLAZA_m_ToDate(v); return d == null ? null : (object)CALLAZA_m_DateValue((DateTime)d); }
            if (callaza_loc_sType.Contains("INT")) return Convert.ToInt64(Convert.ToDecimal(v, callaza_i_oInv));
            return Convert.ToDouble(v, callaza_i_oInv);
        }

        #endregion

        #region | Functions |

        internal static void CALLAZA_m_Register()
        {
            if (callaza_i_bRegistered) return;
            callaza_i_bRegistered = true;
            foreach (Type t in typeof(CALLAZA_TSql).GetNestedTypes(System.Reflection.BindingFlags.NonPublic))
                if (t.IsSubclassOf(typeof(SqliteFunction))) SqliteFunction.RegisterFunction(t);
        }

        private static bool N(object v) { return v == null || v is DBNull; }

        /// <summary>
        /// Only the date is returned, as a yyyyMMdd number, so the time of day is lost, unlike SQL
        /// Server's GETDATE, which returns a datetime with the time.
        /// </summary>
        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        private class F_GETDATE : SqliteFunction { public override object Invoke(object[] a) { return CALLAZA_m_DateValue(DateTime.Now); } }

        [SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class F_LEN : SqliteFunction { public override object Invoke(object[] a) { return N(a[0]) ? null : (object)Convert.ToString(a[0], callaza_i_oInv).TrimEnd(' ').Length; } }

        /// <summary>
        /// A negative length gives an empty string here, where SQL Server's LEFT raises an error;
        /// T_RIGHT below does the same.
        /// </summary>
        [SqliteFunction(Name = "T_LEFT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class F_LEFT : SqliteFunction { public override object Invoke(object[] a) { if (N(a[0])) return null; string s = Convert.ToString(a[0], callaza_i_oInv); return s.Substring(0, Math.Max(0, Math.Min(s.Length, Convert.ToInt32(a[1])))); } }

        [SqliteFunction(Name = "T_RIGHT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class F_RIGHT : SqliteFunction { public override object Invoke(object[] a) { if (N(a[0])) return null; string s = Convert.ToString(a[0], callaza_i_oInv); int n = Math.Max(0, Math.Min(s.Length, Convert.ToInt32(a[1]))); return s.Substring(s.Length - n); } }

        /// <summary>
        /// The search is always case-insensitive and takes no third start-position argument,
        /// whereas in SQL Server case follows the collation and CHARINDEX accepts a start position.
        /// </summary>
        [SqliteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class F_CHARINDEX : SqliteFunction { public override object Invoke(object[] a) { return N(a[1]) ? null : (object)(Convert.ToString(a[1], callaza_i_oInv).IndexOf(Convert.ToString(a[0], callaza_i_oInv), StringComparison.OrdinalIgnoreCase) + 1); } }

        [SqliteFunction(Name = "CONCAT", Arguments = -1, FuncType = FunctionType.Scalar)]
        private class F_CONCAT : SqliteFunction { public override object Invoke(object[] a) { string s = ""; foreach (object v in a) s += N(v) ? "" : Convert.ToString(v, callaza_i_oInv); return s; } }

        [SqliteFunction(Name = "CONVERT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class F_CONVERT2 : SqliteFunction { public override object Invoke(object[] a) { return CALLAZA_m_Convert(a); } }

        [SqliteFunction(Name = "CONVERT", Arguments = 3, FuncType = FunctionType.Scalar)]
        private class F_CONVERT3 : SqliteFunction { public override object Invoke(object[] a) { return CALLAZA_m_Convert(a); } }

        [SqliteFunction(Name = "YEAR", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class F_YEAR : SqliteFunction { public override object Invoke(object[] a) { object d = CALLAZA_m_ToDate(a[0]); return d == null ? null : (object)((DateTime)d).Year; } }

        [SqliteFunction(Name = "MONTH", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class F_MONTH : SqliteFunction { public override object Invoke(object[] a) { object d = CALLAZA_m_ToDate(a[0]); return d == null ? null : (object)((DateTime)d).Month; } }

        [SqliteFunction(Name = "DAY", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class F_DAY : SqliteFunction { public override object Invoke(object[] a) { object d = CALLAZA_m_ToDate(a[0]); return d == null ? null : (object)((DateTime)d).Day; } }

        [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
        private class F_DATEADD : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                object d = CALLAZA_m_ToDate(a[2]);
                if (d == null) return null;
                int n = Convert.ToInt32(a[1]);
                switch (Convert.ToString(a[0]).ToLowerInvariant())
                {
                    case "year": case "yy": case "yyyy": return CALLAZA_m_DateValue(((DateTime)d).AddYears(n));
                    case "month": case "mm": case "m": return CALLAZA_m_DateValue(((DateTime)d).AddMonths(n));
                    // Every date part other than year and month adds days, so week, hour or minute
                    // add n days rather than n weeks, hours or minutes as in SQL Server.
                    default: return CALLAZA_m_DateValue(((DateTime)d).AddDays(n));
                }
            }
        }

        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        private class F_DATEDIFF : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                object d1 = CALLAZA_m_ToDate(a[1]), d2 = CALLAZA_m_ToDate(a[2]);
                if (d1 == null || d2 == null) return null;
                DateTime x = (DateTime)d1, y = (DateTime)d2;
                switch (Convert.ToString(a[0]).ToLowerInvariant())
                {
                    case "year": case "yy": case "yyyy": return y.Year - x.Year;
                    case "month": case "mm": case "m": return (y.Year - x.Year) * 12 + y.Month - x.Month;
                    // Any other date part counts days here, so week, hour or minute differences
                    // come out as day counts, unlike SQL Server, which counts boundaries of that
                    // part.
                    default: return (int)(y.Date - x.Date).TotalDays;
                }
            }
        }

        #endregion
    }
}
