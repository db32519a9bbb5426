using System;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelraRen.Tests
{
    /// <summary>
    /// Test bases beside the test runner (Application.StartupPath), made from src/baza.sql.
    /// </summary>
    static class Baza
    {
        public static string Put(string sNazv)
        {
            return Path.Combine(Application.StartupPath, sNazv + ".db3");
        }

        // A new base NAME.db3 from baza.sql, then the given statements
        public static string Sozdat(string sNazv, string sSql)
        {
            smenaClass.gKodLang = "rus";
            string sPut = Put(sNazv);
            if (File.Exists(sPut)) File.Delete(sPut);
            Vipolnit(sPut, File.ReadAllText(Path.Combine(Application.StartupPath, "baza.sql")) + sSql);
            return sPut;
        }

        public static void Vipolnit(string sPut, string sSql)
        {
            using (SQLiteConnection con = new SQLiteConnection("Data Source=" + sPut))
            {
                con.Open();
                new SQLiteCommand(sSql, con).ExecuteNonQuery();
            }
        }

        // The first column of the first row as text, "" when there is none
        public static string Znach(string sPut, string sSql)
        {
            using (SQLiteConnection con = new SQLiteConnection("Data Source=" + sPut + ";FailIfMissing=True"))
            {
                con.Open();
                object o = new SQLiteCommand(sSql, con).ExecuteScalar();
                return o == null ? "" : o.ToString();
            }
        }
    }
}
