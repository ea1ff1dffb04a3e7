// Part of the SQL Server stand-in (see SqlClient.cs): takes T-SQL as SQL Server would and hands SQLite its own form.
// General rewrites only: table hints "(nolock)" dropped; the bare first argument of DATEADD/DATEPART/CONVERT
// (a datepart or a type name) quoted; ISNULL( called as IFNULL(; a CHECKPOINT statement run as a WAL checkpoint.
// DATEADD, DATEPART and CONVERT themselves are SQLite functions defined here; several statements in one command
// are run one after another by SQLite.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Rewrites T-SQL text for SQLite in ToSqlite. Once RegisterFunctions has registered the scalar
    /// functions below, SQLite uses them to answer the quoted DATEADD, DATEPART and CONVERT calls
    /// that the rewrite produces.
    /// </summary>
    internal static class TSql
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.FFF";

        private static readonly Regex m_NoLock = new Regex(@"(\bwith\s*)?\(\s*nolock\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex m_BareArgument = new Regex(@"\b(dateadd|datepart|convert)\s*\(\s*([a-z_]\w*(\s*\(\s*\d+\s*\))?)\s*,", RegexOptions.IgnoreCase);
        private static readonly Regex m_IsNull = new Regex(@"\bisnull\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex m_Checkpoint = new Regex(@"(^|;)\s*checkpoint\s*(?=;|$)", RegexOptions.IgnoreCase);

        public static string ToSqlite(string strSql)
        {
            strSql = m_NoLock.Replace(strSql, " ");
            strSql = m_BareArgument.Replace(strSql, "$1('$2',");
            strSql = m_IsNull.Replace(strSql, "ifnull(");
            return m_Checkpoint.Replace(strSql, "$1 PRAGMA wal_checkpoint");
        }

        public static void RegisterFunctions()
        {
            SqliteFunction.RegisterFunction(typeof(DateAddFunction));
            SqliteFunction.RegisterFunction(typeof(DatePartFunction));
            SqliteFunction.RegisterFunction(typeof(ConvertFunction));
        }

        private static DateTime ToDateTime(object value)
        {
            if (value is DateTime)
                return (DateTime)value;
            return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        [SqliteFunction(Name = "dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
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
                    case "year": case "yy": case "yyyy": oDate = oDate.AddYears(iNumber); break;
                    case "quarter": case "qq": case "q": oDate = oDate.AddMonths(3 * iNumber); break;
                    case "month": case "mm": case "m": oDate = oDate.AddMonths(iNumber); break;
                    case "dayofyear": case "dy": case "y":
                    case "day": case "dd": case "d":
                    case "weekday": case "dw": case "w": oDate = oDate.AddDays(iNumber); break;
                    case "week": case "wk": case "ww": oDate = oDate.AddDays(7 * iNumber); break;
                    case "hour": case "hh": oDate = oDate.AddHours(iNumber); break;
                    case "minute": case "mi": case "n": oDate = oDate.AddMinutes(iNumber); break;
                    case "second": case "ss": case "s": oDate = oDate.AddSeconds(iNumber); break;
                    case "millisecond": case "ms": oDate = oDate.AddMilliseconds(iNumber); break;
                    default: throw new ArgumentException("Invalid parameter 1 specified for dateadd: " + args[0]);
                }
                // Unlike SQL Server, whose DATEADD returns a date type, this returns text in
                // DateFormat.
                return oDate.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
        }

        [SqliteFunction(Name = "datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class DatePartFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[1] is DBNull)
                    return DBNull.Value;
                DateTime oDate = ToDateTime(args[1]);
                switch (Convert.ToString(args[0]).ToLowerInvariant())
                {
                    case "year": case "yy": case "yyyy": return oDate.Year;
                    case "quarter": case "qq": case "q": return (oDate.Month + 2) / 3;
                    case "month": case "mm": case "m": return oDate.Month;
                    case "dayofyear": case "dy": case "y": return oDate.DayOfYear;
                    case "day": case "dd": case "d": return oDate.Day;
                    // Sunday is always 1 here, while SQL Server numbers weekdays by its SET
                    // DATEFIRST setting.
                    case "weekday": case "dw": case "w": return (int)oDate.DayOfWeek + 1;
                    case "hour": case "hh": return oDate.Hour;
                    case "minute": case "mi": case "n": return oDate.Minute;
                    case "second": case "ss": case "s": return oDate.Second;
                    case "millisecond": case "ms": return oDate.Millisecond;
                    default: throw new ArgumentException("Invalid parameter 1 specified for datepart: " + args[0]);
                }
            }
        }

        // CONVERT(type, value): whole numbers, decimals, strings and dates; a style argument is not taken.
        [SqliteFunction(Name = "convert", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class ConvertFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                object oValue = args[1];
                if (oValue is DBNull)
                    return DBNull.Value;
                // A length such as varchar(5) is cut off and ignored, so values are not truncated
                // as they would be in SQL Server.
                string strType = Regex.Replace(Convert.ToString(args[0]).ToLowerInvariant(), @"\W.*", "");
                switch (strType)
                {
                    case "int": case "bigint": case "smallint": case "tinyint": case "bit":
                        // Doubles round to the nearest even whole number here (2.5 gives 2, 1.9
                        // gives 2), and bit keeps any number; SQL Server truncates, and maps any
                        // nonzero bit to 1.
                        return Convert.ToInt64(oValue is string ? ((string)oValue).Trim() : oValue, CultureInfo.InvariantCulture);
                    case "float": case "real": case "decimal": case "numeric": case "money":
                        return Convert.ToDouble(oValue, CultureInfo.InvariantCulture);
                    case "datetime": case "date": case "smalldatetime": case "datetime2":
                        return ToDateTime(oValue).ToString(DateFormat, CultureInfo.InvariantCulture);
                    case "varchar": case "nvarchar": case "char": case "nchar": case "text": case "ntext":
                        return Convert.ToString(oValue, CultureInfo.InvariantCulture);
                    default: throw new ArgumentException("Type " + args[0] + " is not a defined system type.");
                }
            }
        }
    }
}
