/*
 * Tests rodnjClass directly: recording fathers, mothers and children, marriages and their
 * refusals, and replacing a partner in every family. Each refusal is checked by the numbered
 * prefix of smenaClass.gSoob. The messages are in Russian because Baza.Sozdat sets the language to
 * "rus".
 */
using Xunit;

namespace MelraRen.Tests
{
    public class RodnjTests
    {
        // 1 Ivan and 2 Anna; 3 Petr, son of Ivan; 4 Oleg and 5 Egor with no parents
        const string Lyudi =
            "INSERT INTO persona (Kod,id_Otec,Fam,Imj,Sex) VALUES (1,0,'Orlov','Ivan','M'),(2,0,'Orlova','Anna','F')," +
            "(3,1,'Orlov','Petr','M'),(4,0,'Orlov','Oleg','M'),(5,0,'Orlov','Egor','M');";

        [Fact]
        public void Otec_zapisan_i_vtoroj_otkazan()
        {
            string b = Baza.Sozdat("rodnj_otec", Lyudi);
            rodnjClass rc = new rodnjClass();
            // For types 1 and 2 the first code is the child and the second the parent.
            Assert.Equal(1, rc.RodnjProvData(b, "4", 1));
            Assert.Equal(1, rc.RodnjFormData(b, "4", "1", "0", 1));
            Assert.Equal("1", Baza.Znach(b, "SELECT id_Otec FROM persona WHERE Kod = 4"));

            // A second father for Oleg is refused by the check itself, before anything is written.
            Assert.Equal(0, new rodnjClass().RodnjProvData(b, "4", 1));
            Assert.StartsWith("2.", smenaClass.gSoob);
            Assert.Contains("Отец уже указан", smenaClass.gSoob);
        }

        [Fact]
        public void Mat_i_rebenok_zapisani_v_semju()
        {
            string b = Baza.Sozdat("rodnj_mat", Lyudi);
            rodnjClass rc = new rodnjClass();
            // Petr's mother: the family of his father Ivan with Anna is made
            Assert.Equal(1, rc.RodnjProvData(b, "3", 2));
            // Recording a mother for a child who already has a father also creates the family of
            // that father and mother.
            Assert.Equal(1, rc.RodnjFormData(b, "3", "2", "0", 2));
            Assert.Equal("1|2", Baza.Znach(b, "SELECT id_Otec||'|'||id_Mat FROM persona WHERE Kod = 3"));
            Assert.Equal("1+2", Baza.Znach(b, "SELECT group_concat(Husb||'+'||Wife) FROM semja"));

            // Oleg as a child of Ivan gets Ivan's family: father and mother
            Assert.Equal(1, rc.RodnjProvData(b, "1", 3));
            Assert.Equal(1, rc.RodnjFormData(b, "1", "4", "0", 3));
            Assert.Equal("1|2", Baza.Znach(b, "SELECT id_Otec||'|'||id_Mat FROM persona WHERE Kod = 4"));
            Assert.StartsWith("23.", smenaClass.gSoob);
        }

        [Fact]
        public void Brak_i_otkaz_s_roditelem()
        {
            string b = Baza.Sozdat("rodnj_brak", Lyudi);
            // Although Anna's code comes first, the family is stored with Oleg as Husb and Anna as
            // Wife.
            Assert.Equal(1, new rodnjClass().RodnjSozdBrak(b, "2", "4", 7));
            Assert.Equal("4+2", Baza.Znach(b, "SELECT group_concat(Husb||'+'||Wife) FROM semja"));
            Assert.StartsWith("Семья согласно брачных свидетельств", smenaClass.gSoob);

            // Ivan is Petr's father
            Assert.Equal(0, new rodnjClass().RodnjSozdBrak(b, "1", "3", 7));
            Assert.StartsWith("55.", smenaClass.gSoob);
            Baza.Vipolnit(b, "UPDATE persona SET id_Mat = 2 WHERE Kod = 3;");
            Assert.Equal(0, new rodnjClass().RodnjSozdBrak(b, "3", "2", 7));
            Assert.StartsWith("58.", smenaClass.gSoob);
            // The same pair again
            Assert.Equal(0, new rodnjClass().RodnjSozdBrak(b, "4", "2", 7));
            Assert.StartsWith("59.", smenaClass.gSoob);
            Assert.Equal("1", Baza.Znach(b, "SELECT COUNT(*) FROM semja"));
        }

        [Fact]
        public void Smena_partnera_vo_vseh_semjah()
        {
            string b = Baza.Sozdat("rodnj_smena", Lyudi +
                "INSERT INTO semja (Kod,Husb,Wife) VALUES (1,1,2),(2,4,2),(3,4,0);");
            // Egor replaces Anna as Wife in both of her families, while family 3, which has no
            // wife, stays as it was.
            Assert.Equal(1, new rodnjClass().smenaRoditelj(b, "5", "2", "0", 4));
            Assert.Equal("1+5 4+5 4+0", Baza.Znach(b, "SELECT group_concat(Husb||'+'||Wife, ' ') FROM semja ORDER BY Kod"));
        }

        [Fact]
        public void Proverka_otkazivaet()
        {
            string b = Baza.Sozdat("rodnj_prov", Lyudi + "UPDATE persona SET id_Mat = 2 WHERE Kod = 3;" +
                "INSERT INTO semja (Kod,Husb,Wife) VALUES (1,1,2),(2,1,0);");
            // An unknown code is refused with message 1, which names the code.
            Assert.Equal(0, new rodnjClass().RodnjProvData(b, "9", 1));
            Assert.StartsWith("1.Персона не найдена : 9", smenaClass.gSoob);
            // Petr already has a mother, so type 2 for him is refused with message 3.
            Assert.Equal(0, new rodnjClass().RodnjProvData(b, "3", 2));
            Assert.StartsWith("3.", smenaClass.gSoob);
            Assert.Equal(0, new rodnjClass().RodnjProvData(b, "4", 5));
            Assert.StartsWith("4.", smenaClass.gSoob);
            // Ivan has two families: a child needs the family code
            Assert.Equal(0, new rodnjClass().RodnjFormData(b, "1", "4", "0", 3));
            Assert.StartsWith("37.", smenaClass.gSoob);
            Assert.Equal(1, new rodnjClass().RodnjFormData(b, "1", "4", "2", 3));
            Assert.Equal("1|0", Baza.Znach(b, "SELECT id_Otec||'|'||id_Mat FROM persona WHERE Kod = 4"));
        }
    }
}
