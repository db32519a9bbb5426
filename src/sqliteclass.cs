using System;
using System.Data;
using System.Data.SQLite;

namespace MelraRen
{
    /// <summary>
    /// Слой SQLite: каждый вызов открывает файл базы, выполняет запрос и закрывает его.
    /// Файл базы должен существовать (FailIfMissing): опечатка в имени базы не создает пустой файл.
    /// </summary>
    class sqliteclass
    {
        public sqliteclass()
        {
        }

        #region Соединение
        // Открытое соединение с существующим файлом базы
        public SQLiteConnection otkrit(string sPutBaza)
        {
            SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();
            sb.DataSource = sPutBaza;
            sb.FailIfMissing = true;
            SQLiteConnection con = new SQLiteConnection(sb.ToString());
            con.Open();
            return con;
        }
        #endregion

        #region Запросы
        // Строки запроса; пустой массив - строк нет, null - запрос не выполнен (нет файла, таблицы или колонки)
        public DataRow[] drExecute(string sPutBaza, string sSql)
        {
            try
            {
                DataTable dt = tablica(sPutBaza, sSql, "tab");
                return dt.Select();
            }
            catch (Exception)
            {
                return null;
            }
        }

        // 1 - выполнено и изменено не менее n строк, 0 - нет
        public int iExecuteNonQuery(string sPutBaza, string sSql, int n)
        {
            try
            {
                using (SQLiteConnection con = otkrit(sPutBaza))
                using (SQLiteCommand cmd = new SQLiteCommand(sSql, con))
                {
                    if (cmd.ExecuteNonQuery() >= n) return 1;
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        // Набор данных с таблицей sTab из строк запроса
        public DataSet iSQLiteTabData(string sPutBaza, string sSql, string sTab)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(tablica(sPutBaza, sSql, sTab));
            return ds;
        }
        #endregion

        #region Чтение в таблицу
        private DataTable tablica(string sPutBaza, string sSql, string sTab)
        {
            DataTable dt = new DataTable(sTab);
            using (SQLiteConnection con = otkrit(sPutBaza))
            using (SQLiteCommand cmd = new SQLiteCommand(sSql, con))
            using (SQLiteDataReader rd = cmd.ExecuteReader())
            {
                for (int i = 0; i < rd.FieldCount; i++)
                    dt.Columns.Add(rd.GetName(i), typeof(object));
                object[] zn = new object[rd.FieldCount];
                while (rd.Read())
                {
                    rd.GetValues(zn);
                    dt.Rows.Add(zn);
                }
            }
            return dt;
        }
        #endregion
    }
}
