// Part of the Access (Jet) stand-in (see OleDb.cs): takes Jet SQL as Jet would and hands SQLite its own form, and opens
// an .mdb as Jet does: Data Source is a Windows path, and the tables linked from other files are seen as the .mdb's own.
// General rewrites only: a statement wrapped whole in parentheses is unwrapped; a UNION member with its own ORDER BY
// becomes a subquery; a bracketed qualified name [A.b] is read as [A].[b]; the VBA functions Jet offers are SQLite
// functions named jet_<name> (DateAdd, Second, IsNull, CStr; IIf is SQLite's own iif); parameter markers (? and @name)
// are numbered in order, since OleDb binds parameters by position.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class Jet
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.FFFFFFF";

        private static readonly Regex m_Union = new Regex(@"\bunion(\s+all)?\b", RegexOptions.IgnoreCase);
        private static readonly Regex m_OrderBy = new Regex(@"\border\s+by\b", RegexOptions.IgnoreCase);
        private static readonly Regex m_QualifiedBracket = new Regex(@"\[([^\[\].]+)\.([^\[\]]+)\]");
        private static readonly Regex m_Functions = new Regex(@"\b(dateadd|second|isnull|cstr)\s*\(", RegexOptions.IgnoreCase);

        // "C:\Data\FlexReport.mdb" -> "/Data/FlexReport.mdb", as Mono's MONO_IOMAP maps the drive and the separators.
        public static string MapPath(string strPath)
        {
            if (strPath.Length > 1 && strPath[1] == ':')
                strPath = strPath.Substring(2);
            return strPath.Replace('\\', '/');
        }

        // Access keeps its linked tables in MSysObjects (Type 6, Database = the file that holds them): those files are
        // attached, so their tables answer to their names through this connection. A relative Database is taken from
        // the folder of the .mdb. Attached files are put in write-ahead logging, as the .mdb itself.
        public static void Prepare(SqliteConnection oConn, string strFile)
        {
            if (Convert.ToInt32(Execute(oConn, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='MSysObjects'", null)) == 0)
                return;
            List<string> oFiles = new List<string>();
            using (SqliteCommand oCmd = new SqliteCommand("SELECT DISTINCT Database FROM MSysObjects WHERE Type=6", oConn))
            using (SqliteDataReader oReader = oCmd.ExecuteReader())
            {
                while (oReader.Read())
                    oFiles.Add(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(strFile)), MapPath(oReader.GetString(0))));
            }
            for (int i = 0; i < oFiles.Count; i++)
            {
                if (!File.Exists(oFiles[i]))
                    continue;
                Execute(oConn, "ATTACH DATABASE @file AS linked" + i, oFiles[i]);
                Execute(oConn, "PRAGMA linked" + i + ".journal_mode=WAL", null);
            }
        }

        private static object Execute(SqliteConnection oConn, string strSql, string strFile)
        {
            using (SqliteCommand oCmd = new SqliteCommand(strSql, oConn))
            {
                if (strFile != null)
                    oCmd.Parameters.Add(new SqliteParameter("@file", strFile));
                return oCmd.ExecuteScalar();
            }
        }

        public static string ToSqlite(string strSql, out int iMarkers)
        {
            strSql = strSql.Trim();
            int[] iDepths = Depths(strSql);
            while (strSql.StartsWith("(") && strSql.EndsWith(")") && Array.IndexOf(iDepths, 0, 1, strSql.Length - 2) < 0)
            {
                strSql = strSql.Substring(1, strSql.Length - 2).Trim();
                iDepths = Depths(strSql);
            }

            StringBuilder oSql = new StringBuilder();
            int iStart = 0;
            foreach (Match oUnion in m_Union.Matches(strSql))
            {
                if (iDepths[oUnion.Index] != 0)
                    continue;
                string strMember = strSql.Substring(iStart, oUnion.Index - iStart);
                foreach (Match oOrderBy in m_OrderBy.Matches(strMember))
                {
                    if (iDepths[iStart + oOrderBy.Index] == 0)
                    {
                        strMember = "SELECT * FROM (" + strMember + ") ";
                        break;
                    }
                }
                oSql.Append(strMember).Append(oUnion.Value);
                iStart = oUnion.Index + oUnion.Length;
            }
            strSql = oSql.Append(strSql.Substring(iStart)).ToString();

            strSql = m_QualifiedBracket.Replace(strSql, "[$1].[$2]");
            strSql = m_Functions.Replace(strSql, "jet_$1(");

            oSql.Length = 0;
            iMarkers = 0;
            iDepths = Depths(strSql);
            for (int i = 0; i < strSql.Length; i++)
            {
                if (iDepths[i] >= 0 && (strSql[i] == '?' || strSql[i] == '@'))
                {
                    oSql.Append("@p").Append(iMarkers++);
                    if (strSql[i] == '@')
                    {
                        while (i + 1 < strSql.Length && (char.IsLetterOrDigit(strSql[i + 1]) || strSql[i + 1] == '_'))
                            i++;
                    }
                }
                else
                    oSql.Append(strSql[i]);
            }
            return oSql.ToString();
        }

        // For each character: -1 inside a literal ('...', "...") or a bracketed name, else its depth of parentheses.
        private static int[] Depths(string strSql)
        {
            int[] iDepths = new int[strSql.Length];
            int iDepth = 0;
            char cClose = '\0';
            for (int i = 0; i < strSql.Length; i++)
            {
                char c = strSql[i];
                if (cClose != '\0')
                {
                    iDepths[i] = -1;
                    if (c == cClose)
                        cClose = '\0';
                    continue;
                }
                if (c == '\'' || c == '"' || c == '[')
                {
                    cClose = c == '[' ? ']' : c;
                    iDepths[i] = -1;
                    continue;
                }
                if (c == ')')
                    iDepth--;
                iDepths[i] = iDepth;
                if (c == '(')
                    iDepth++;
            }
            return iDepths;
        }

        public static void RegisterFunctions()
        {
            SqliteFunction.RegisterFunction(typeof(DateAddFunction));
            SqliteFunction.RegisterFunction(typeof(SecondFunction));
            SqliteFunction.RegisterFunction(typeof(IsNullFunction));
            SqliteFunction.RegisterFunction(typeof(CStrFunction));
        }

        private static DateTime ToDateTime(object value)
        {
            if (value is DateTime)
                return (DateTime)value;
            return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        // DateAdd(interval, number, date) with Jet's intervals.
        [SqliteFunction(Name = "jet_dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateAddFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[1] is DBNull || args[2] is DBNull)
                    return DBNull.Value;
                DateTime oDate = ToDateTime(args[2]);
                int iNumber = Convert.ToInt32(args[1], CultureInfo.InvariantCulture);
                switch (Convert.ToString(args[0]).ToLowerInvariant())
                {
                    case "yyyy": oDate = oDate.AddYears(iNumber); break;
                    case "q": oDate = oDate.AddMonths(3 * iNumber); break;
                    case "m": oDate = oDate.AddMonths(iNumber); break;
                    case "y": case "d": case "w": oDate = oDate.AddDays(iNumber); break;
                    case "ww": oDate = oDate.AddDays(7 * iNumber); break;
                    case "h": oDate = oDate.AddHours(iNumber); break;
                    case "n": oDate = oDate.AddMinutes(iNumber); break;
                    case "s": oDate = oDate.AddSeconds(iNumber); break;
                    default: throw new ArgumentException("Invalid procedure call or argument: DateAdd interval " + args[0]);
                }
                return oDate.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
        }

        [SqliteFunction(Name = "jet_second", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class SecondFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0] is DBNull ? (object)DBNull.Value : ToDateTime(args[0]).Second;
            }
        }

        // Jet's True is -1.
        [SqliteFunction(Name = "jet_isnull", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class IsNullFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0] is DBNull ? -1 : 0;
            }
        }

        [SqliteFunction(Name = "jet_cstr", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class CStrFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0] is DBNull ? (object)DBNull.Value : Convert.ToString(args[0], CultureInfo.InvariantCulture);
            }
        }
    }
}
