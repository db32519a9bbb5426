using System;
using System.Data.SQLite;

namespace MelraRen
{
    /// <summary>
    /// Записи подписей фото (таблица foto) и текстов (таблица tekst) персоны или семьи.
    /// </summary>
    class failbazaClass
    {
        public failbazaClass()
        {
        }

        #region Текст
        /// <summary>
        /// Запись sText в колонку VidZap записи tekst (Persona, Semja, Tip, Nom); запись создается, если ее нет.
        /// </summary>
        /// <param name="VidZap">2 Data, 4 Tekst, 6 Titl, 7 Avtor, 8 Izdanie, 9 Blob</param>
        /// <returns>1 - записано, 0 - нет</returns>
        public int FileTekstUPDATE(string sPutBaza, string sPersona, string sSemja, string sText, int VidZap, int Tip, int Nom)
        {
            string sKol = "";
            switch (VidZap)
            {
                case 2: sKol = "Data"; break;
                case 4: sKol = "Tekst"; break;
                case 6: sKol = "Titl"; break;
                case 7: sKol = "Avtor"; break;
                case 8: sKol = "Izdanie"; break;
                case 9: sKol = "Blob"; break;
                default: return 0;
            }
            return zapis(sPutBaza, "tekst", "Persona = @p AND Semja = @s AND Tip = @t AND Nom = @n", sPersona, sSemja, Tip, Nom, sKol, sText);
        }
        #endregion

        #region Фото
        /// <summary>
        /// Запись sText в колонку VidZap записи foto (Persona, Semja, Nom); запись создается с типом Tip, если ее нет.
        /// </summary>
        /// <param name="VidZap">1 Titl, 2 Data, 3 Place, 4 Tekst, 5 - только наличие записи</param>
        /// <returns>1 - записано, 0 - нет</returns>
        public int FileFotoUPDATE(string sPutBaza, string sPersona, string sSemja, string sText, int VidZap, int Tip, int Nom)
        {
            string sKol = "";
            switch (VidZap)
            {
                case 1: sKol = "Titl"; break;
                case 2: sKol = "Data"; break;
                case 3: sKol = "Place"; break;
                case 4: sKol = "Tekst"; break;
                case 5: sKol = ""; break;
                default: return 0;
            }
            return zapis(sPutBaza, "foto", "Persona = @p AND Semja = @s AND Nom = @n", sPersona, sSemja, Tip, Nom, sKol, sText);
        }
        #endregion

        #region Запись
        // Поиск записи по sUsl, вставка при отсутствии, затем запись sText в колонку sKol (пустая - без записи)
        private int zapis(string sPutBaza, string sTab, string sUsl, string sPersona, string sSemja, int Tip, int Nom, string sKol, string sText)
        {
            try
            {
                using (SQLiteConnection con = new sqliteclass().otkrit(sPutBaza))
                {
                    SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM " + sTab + " WHERE " + sUsl, con);
                    cmd.Parameters.AddWithValue("@p", sPersona.Trim());
                    cmd.Parameters.AddWithValue("@s", sSemja.Trim());
                    cmd.Parameters.AddWithValue("@t", Tip);
                    cmd.Parameters.AddWithValue("@n", Nom);
                    cmd.Parameters.AddWithValue("@x", sText);
                    if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
                    {
                        cmd.CommandText = "INSERT INTO " + sTab + " (Persona, Semja, Tip, Nom) VALUES (@p, @s, @t, @n)";
                        if (cmd.ExecuteNonQuery() < 1) return 0;
                    }
                    if (sKol == "") return 1;
                    cmd.CommandText = "UPDATE " + sTab + " SET " + sKol + " = @x WHERE " + sUsl;
                    if (cmd.ExecuteNonQuery() < 1) return 0;
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion
    }
}
