// Stand-in for "FENROTOR FlexReport Compact MDB.exe", the product's program (not in this repo) that compacts the Access
// database whose path it is given; the Sampling Service starts it (Service1.CallDoWork_CompactMDB). The .mdb is a SQLite
// file here (see stubs/OleDb), so it is compacted by SQLite's VACUUM.
using System;
using System.Data.OleDb;
using System.IO;
using Mono.Data.Sqlite;

namespace CompactMDB
{
    static class Program
    {
        // The service passes the .mdb's Windows path.
        static int Main(string[] args)
        {
            string strPath = Jet.MapPath(args[0]);
            long lBefore = new FileInfo(strPath).Length;
            using (SqliteConnection oConn = new SqliteConnection("Data Source=" + strPath + ";FailIfMissing=True"))
            {
                oConn.Open();
                using (SqliteCommand oCmd = new SqliteCommand("VACUUM", oConn))
                    oCmd.ExecuteNonQuery();
            }
            Console.WriteLine("Compacted " + strPath + ": " + lBefore + " -> " + new FileInfo(strPath).Length + " bytes");
            return 0;
        }
    }
}
