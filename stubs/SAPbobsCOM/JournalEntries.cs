// Stand-in for the SAP Business One DI API (SAPbobsCOM): JournalEntries and JournalEntries_Lines.
// Add writes the entry to OJDT and its lines to JDT1 (an unbalanced entry or an unknown account is refused
// as SAP refuses it); GetNewObjectKey then gives the new TransId. Cancel posts the reversing entry.
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    public class JournalEntries
    {
        private readonly Company callaza_i_oCompany;

        internal JournalEntries(Company callaza_a_oCompany)
        {
            callaza_i_oCompany = callaza_a_oCompany;
            Lines = new JournalEntries_Lines();
        }

        #region | Properties |

        public int JdtNum { get; private set; }
        public DateTime ReferenceDate { get; set; } = DateTime.Today;
        public DateTime DueDate { get; set; } = DateTime.Today;
        public DateTime TaxDate { get; set; } = DateTime.Today;
        public string Memo { get; set; } = "";
        public string Reference { get; set; } = "";
        public string Reference2 { get; set; } = "";
        public string Reference3 { get; set; } = "";
        public string ProjectCode { get; set; } = "";
        public int Series { get; set; }
        public string TransactionCode { get; set; } = "";
        public JournalEntries_Lines Lines { get; private set; }

        #endregion

        #region | Methods |

        public int Add()
        {
            int callaza_loc_iResult = callaza_i_oCompany.CALLAZA_m_Run(() => CALLAZA_m_Insert(0));
            if (callaza_loc_iResult == 0) callaza_i_oCompany.CALLAZA_m_SetNewObjectKey(JdtNum);
            return callaza_loc_iResult;
        }

        /// <summary>Loads the entry with its lines.</summary>
        public bool GetByKey(int JdtNum)
        {
            using (SqliteCommand callaza_loc_oCommand = callaza_i_oCompany.CALLAZA_m_Command("SELECT RefDate, DueDate, TaxDate, Memo, Ref1, Ref2, Ref3, Project, Series, TransCode FROM OJDT WHERE TransId = @p0", JdtNum))
            using (SqliteDataReader r = callaza_loc_oCommand.ExecuteReader())
            {
                if (!r.Read())
                {
                    callaza_i_oCompany.CALLAZA_m_SetError(-2028, "No matching records found");
                    return false;
                }
                this.JdtNum = JdtNum;
                ReferenceDate = (DateTime)Recordset.CALLAZA_m_Value(r, 0);
                DueDate = (DateTime)Recordset.CALLAZA_m_Value(r, 1);
                TaxDate = (DateTime)Recordset.CALLAZA_m_Value(r, 2);
                Memo = (string)Recordset.CALLAZA_m_Value(r, 3);
                Reference = (string)Recordset.CALLAZA_m_Value(r, 4);
                Reference2 = (string)Recordset.CALLAZA_m_Value(r, 5);
                Reference3 = (string)Recordset.CALLAZA_m_Value(r, 6);
                ProjectCode = (string)Recordset.CALLAZA_m_Value(r, 7);
                Series = (int)Recordset.CALLAZA_m_Value(r, 8);
                TransactionCode = (string)Recordset.CALLAZA_m_Value(r, 9);
            }
            Lines = new JournalEntries_Lines();
            using (SqliteCommand callaza_loc_oCommand = callaza_i_oCompany.CALLAZA_m_Command("SELECT Account, ShortName, ContraAct, Debit, Credit, SYSDeb, SYSCred, FCDebit, FCCredit, FCCurrency, LineMemo, Ref1, Ref2, Ref3Line, Project, ProfitCode, OcrCode2, OcrCode3, OcrCode4, OcrCode5, BPLId FROM JDT1 WHERE TransId = @p0 ORDER BY Line_ID", JdtNum))
            using (SqliteDataReader r = callaza_loc_oCommand.ExecuteReader())
                for (int i = 0; r.Read(); i++)
                {
                    if (i > 0) Lines.Add();
                    object[] v = new object[r.FieldCount];
                    for (int c = 0; c < v.Length; c++) v[c] = Recordset.CALLAZA_m_Value(r, c);
                    Lines.AccountCode = (string)v[0]; Lines.ShortName = (string)v[1]; Lines.ContraAccount = (string)v[2];
                    Lines.Debit = Convert.ToDouble(v[3]); Lines.Credit = Convert.ToDouble(v[4]); Lines.DebitSys = Convert.ToDouble(v[5]); Lines.CreditSys = Convert.ToDouble(v[6]);
                    Lines.FCDebit = Convert.ToDouble(v[7]); Lines.FCCredit = Convert.ToDouble(v[8]); Lines.FCCurrency = (string)v[9];
                    Lines.LineMemo = (string)v[10]; Lines.Reference1 = (string)v[11]; Lines.Reference2 = (string)v[12]; Lines.AdditionalReference = (string)v[13];
                    Lines.ProjectCode = (string)v[14]; Lines.CostingCode = (string)v[15]; Lines.CostingCode2 = (string)v[16]; Lines.CostingCode3 = (string)v[17];
                    Lines.CostingCode4 = (string)v[18]; Lines.CostingCode5 = (string)v[19]; Lines.BPLID = (int)v[20];
                }
            Lines.SetCurrentLine(0);
            callaza_i_oCompany.CALLAZA_m_SetError(0, "");
            return true;
        }

        /// <summary>Posts the reversing entry of the loaded one (debit and credit swapped, StornoToTr = its TransId).</summary>
        public int Cancel()
        {
            int callaza_loc_iOriginal = JdtNum;
            if (callaza_loc_iOriginal == 0) return callaza_i_oCompany.CALLAZA_m_SetError(-2028, "No matching records found");
            int callaza_loc_iResult = callaza_i_oCompany.CALLAZA_m_Run(() =>
            {
                if (callaza_i_oCompany.CALLAZA_m_Scalar("SELECT 1 FROM OJDT WHERE StornoToTr = @p0", callaza_loc_iOriginal) != null)
                    return callaza_i_oCompany.CALLAZA_m_SetError(-5002, "Journal entry " + callaza_loc_iOriginal + " is already reversed");
                foreach (JournalEntries_Lines.CALLAZA_Line l in Lines.callaza_i_lLines)
                {
                    double d = l.Debit; l.Debit = l.Credit; l.Credit = d;
                    d = l.DebitSys; l.DebitSys = l.CreditSys; l.CreditSys = d;
                    d = l.FCDebit; l.FCDebit = l.FCCredit; l.FCCredit = d;
                }
                return CALLAZA_m_Insert(callaza_loc_iOriginal);
            });
            if (callaza_loc_iResult == 0) callaza_i_oCompany.CALLAZA_m_SetNewObjectKey(JdtNum);
            return callaza_loc_iResult;
        }

        #endregion

        #region | Writing |

        private int CALLAZA_m_Insert(int callaza_a_iStornoToTr)
        {
            List<JournalEntries_Lines.CALLAZA_Line> callaza_loc_lLines = new List<JournalEntries_Lines.CALLAZA_Line>();
            double callaza_loc_dDebit = 0, callaza_loc_dCredit = 0, callaza_loc_dDebitSys = 0, callaza_loc_dCreditSys = 0;
            foreach (JournalEntries_Lines.CALLAZA_Line l in Lines.callaza_i_lLines)
            {
                // A line without an account (the empty last line) is not posted; system amounts default to the
                // local ones (the system currency is the local currency).
                if (l.AccountCode == "" && l.ShortName == "") continue;
                JournalEntries_Lines.CALLAZA_Line p = l.MemberwiseCloneLine();
                // A line with only ShortName set takes it as its account, and that account must
                // then be a postable account in OACT. SAP instead accepts a business partner code
                // in ShortName and posts to that partner's control account. This stub refuses such
                // a line as an invalid account code.
                if (p.AccountCode == "") p.AccountCode = p.ShortName;
                if (p.ShortName == "") p.ShortName = p.AccountCode;
                if (p.DebitSys == 0 && p.CreditSys == 0) { p.DebitSys = p.Debit; p.CreditSys = p.Credit; }
                if (callaza_i_oCompany.CALLAZA_m_Scalar("SELECT 1 FROM OACT WHERE AcctCode = @p0 AND Postable = 'Y'", p.AccountCode) == null)
                    return callaza_i_oCompany.CALLAZA_m_SetError(-5002, "Invalid account code '" + p.AccountCode + "' [JDT1.Account][line: " + (callaza_loc_lLines.Count + 1) + "]");
                callaza_loc_dDebit += p.Debit; callaza_loc_dCredit += p.Credit;
                callaza_loc_dDebitSys += p.DebitSys; callaza_loc_dCreditSys += p.CreditSys;
                callaza_loc_lLines.Add(p);
            }
            if (callaza_loc_lLines.Count < 2)
                return callaza_i_oCompany.CALLAZA_m_SetError(-5002, "A journal entry needs at least two lines");
            if (Math.Round(callaza_loc_dDebit - callaza_loc_dCredit, 2) != 0 || Math.Round(callaza_loc_dDebitSys - callaza_loc_dCreditSys, 2) != 0)
                return callaza_i_oCompany.CALLAZA_m_SetError(-5002, "Unbalanced transaction");

            JdtNum = Convert.ToInt32(callaza_i_oCompany.CALLAZA_m_Scalar("SELECT IFNULL(MAX(TransId), 0) + 1 FROM OJDT"));
            long callaza_loc_lRefDate = CALLAZA_TSql.CALLAZA_m_DateValue(ReferenceDate), callaza_loc_lDueDate = CALLAZA_TSql.CALLAZA_m_DateValue(DueDate), callaza_loc_lTaxDate = CALLAZA_TSql.CALLAZA_m_DateValue(TaxDate);
            // Number is always written equal to the new TransId, and Series is only stored, so no
            // series numbering happens in this stub. SAP instead takes the entry number from the
            // chosen series.
            callaza_i_oCompany.CALLAZA_m_Execute(
                "INSERT INTO OJDT (TransId, Number, TransType, RefDate, DueDate, TaxDate, Memo, Ref1, Ref2, Ref3, Project, Series, TransCode, LocTotal, SysTotal, StornoToTr, UserSign, CreateDate) " +
                "VALUES (@p0, @p0, '30', @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)",
                JdtNum, callaza_loc_lRefDate, callaza_loc_lDueDate, callaza_loc_lTaxDate, Memo, Reference, Reference2, Reference3, ProjectCode, Series, TransactionCode,
                callaza_loc_dDebit, callaza_loc_dDebitSys, callaza_a_iStornoToTr == 0 ? null : (object)callaza_a_iStornoToTr, callaza_i_oCompany.UserSignature, CALLAZA_TSql.CALLAZA_m_DateValue(DateTime.Today));
            for (int i = 0; i < callaza_loc_lLines.Count; i++)
            {
                JournalEntries_Lines.CALLAZA_Line l = callaza_loc_lLines[i];
                callaza_i_oCompany.CALLAZA_m_Execute(
                    "INSERT INTO JDT1 (TransId, Line_ID, TransType, Account, ShortName, ContraAct, Debit, Credit, SYSDeb, SYSCred, FCDebit, FCCredit, FCCurrency, LineMemo, Ref1, Ref2, Ref3Line, " +
                    "Project, ProfitCode, OcrCode2, OcrCode3, OcrCode4, OcrCode5, BPLId, RefDate, DueDate, TaxDate) " +
                    "VALUES (@p0, @p1, '30', @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25)",
                    JdtNum, i, l.AccountCode, l.ShortName, l.ContraAccount, l.Debit, l.Credit, l.DebitSys, l.CreditSys, l.FCDebit, l.FCCredit, l.FCCurrency, l.LineMemo, l.Reference1, l.Reference2,
                    l.AdditionalReference, l.ProjectCode, l.CostingCode, l.CostingCode2, l.CostingCode3, l.CostingCode4, l.CostingCode5, l.BPLID == 0 ? null : (object)l.BPLID,
                    callaza_loc_lRefDate, callaza_loc_lDueDate, callaza_loc_lTaxDate);
            }
            return 0;
        }

        #endregion
    }

    /// <summary>The lines of a journal entry: there is always a current line; Add() opens the next one.</summary>
    public class JournalEntries_Lines
    {
        internal class CALLAZA_Line
        {
            internal string AccountCode = "", ShortName = "", ContraAccount = "", FCCurrency = "", LineMemo = "", Reference1 = "", Reference2 = "", AdditionalReference = "";
            internal string ProjectCode = "", CostingCode = "", CostingCode2 = "", CostingCode3 = "", CostingCode4 = "", CostingCode5 = "";
            internal double Debit, Credit, DebitSys, CreditSys, FCDebit, FCCredit;
            internal int BPLID;
            internal CALLAZA_Line MemberwiseCloneLine() { return (CALLAZA_Line)MemberwiseClone(); }
        }

        internal readonly List<CALLAZA_Line> callaza_i_lLines = new List<CALLAZA_Line> { new CALLAZA_Line() };
        private CALLAZA_Line c;

        internal JournalEntries_Lines() { c = callaza_i_lLines[0]; }

        public int Count { get { return callaza_i_lLines.Count; } }

        public void Add()
        {
            callaza_i_lLines.Add(new CALLAZA_Line());
            c = callaza_i_lLines[callaza_i_lLines.Count - 1];
        }

        public void SetCurrentLine(int LineNum) { c = callaza_i_lLines[LineNum]; }

        public string AccountCode { get { return c.AccountCode; } set { c.AccountCode = value ?? ""; } }
        public string ShortName { get { return c.ShortName; } set { c.ShortName = value ?? ""; } }
        public string ContraAccount { get { return c.ContraAccount; } set { c.ContraAccount = value ?? ""; } }
        public double Debit { get { return c.Debit; } set { c.Debit = value; } }
        public double Credit { get { return c.Credit; } set { c.Credit = value; } }
        public double DebitSys { get { return c.DebitSys; } set { c.DebitSys = value; } }
        public double CreditSys { get { return c.CreditSys; } set { c.CreditSys = value; } }
        public double FCDebit { get { return c.FCDebit; } set { c.FCDebit = value; } }
        public double FCCredit { get { return c.FCCredit; } set { c.FCCredit = value; } }
        public string FCCurrency { get { return c.FCCurrency; } set { c.FCCurrency = value ?? ""; } }
        public string LineMemo { get { return c.LineMemo; } set { c.LineMemo = value ?? ""; } }
        public string Reference1 { get { return c.Reference1; } set { c.Reference1 = value ?? ""; } }
        public string Reference2 { get { return c.Reference2; } set { c.Reference2 = value ?? ""; } }
        public string AdditionalReference { get { return c.AdditionalReference; } set { c.AdditionalReference = value ?? ""; } }
        public string ProjectCode { get { return c.ProjectCode; } set { c.ProjectCode = value ?? ""; } }
        public string CostingCode { get { return c.CostingCode; } set { c.CostingCode = value ?? ""; } }
        public string CostingCode2 { get { return c.CostingCode2; } set { c.CostingCode2 = value ?? ""; } }
        public string CostingCode3 { get { return c.CostingCode3; } set { c.CostingCode3 = value ?? ""; } }
        public string CostingCode4 { get { return c.CostingCode4; } set { c.CostingCode4 = value ?? ""; } }
        public string CostingCode5 { get { return c.CostingCode5; } set { c.CostingCode5 = value ?? ""; } }
        public int BPLID { get { return c.BPLID; } set { c.BPLID = value; } }
    }
}
