using System.IO;
using Xunit;

namespace MelraRen.Tests
{
    public class SqliteTests
    {
        [Fact]
        public void Oshibki_zaprosov()
        {
            string b = Baza.Sozdat("sql_oshibki", "INSERT INTO persona (Kod) VALUES (1);");
            sqliteclass sq = new sqliteclass();
            Assert.Single(sq.drExecute(b, "SELECT Kod FROM persona"));
            Assert.Empty(sq.drExecute(b, "SELECT Kod FROM persona WHERE Kod = 2"));
            Assert.Null(sq.drExecute(b, "SELECT * FROM persona WHERE Persona = 1"));
            // A mistyped base name is an error and leaves no empty file behind
            string net = Baza.Put("sql_netbazy");
            Assert.Null(sq.drExecute(net, "SELECT Kod FROM persona"));
            Assert.Equal(0, sq.iExecuteNonQuery(net, "CREATE TABLE t (a)", 0));
            Assert.False(File.Exists(net));
            // An update of a family that does not exist is not done
            Assert.Equal(0, sq.iExecuteNonQuery(b, "UPDATE semja SET Husb = 1 WHERE Kod = 5", 1));
            Assert.Equal(1, sq.iExecuteNonQuery(b, "UPDATE persona SET Fam = 'Lvov' WHERE Kod = 1", 1));
        }
    }
}
