/*
 * Runs the branch-merge form through its real controls in xUnit tests. Baza builds throwaway
 * SQLite bases under the startup folder, and seans_tek.db3 lists which bases count as branches.
 * Sovmestit fills the form, clicks its merge button and returns the status label. A timer closes
 * every message box the merge raises and counts them in okna. The tests check the form's look, a
 * full merge of persons, family, photo and text rows and files, and rejected input.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MelraRen.Tests
{
    public class SovmestitVetviTests
    {
        /// <summary>
        /// Joins the parts under the startup folder and creates that folder if missing, so it can
        /// be written to at once; ("vetvi1","foto") gives StartupPath\vetvi1\foto.
        /// </summary>
        static string Papka(params string[] chasti)
        {
            string p = Path.Combine(Application.StartupPath, Path.Combine(chasti));
            Directory.CreateDirectory(p);
            return p;
        }

        /// <summary>
        /// Searches child controls at every depth and takes the first match; a name that is not
        /// found throws instead of returning null.
        /// </summary>
        static Control Najti(Form f, string sName)
        {
            return f.Controls.Find(sName, true)[0];
        }

        // MessageBoxes that the last merge opened
        static int okna = 0;

        // The merge form as Derevo opens it, its boxes filled and button1 clicked; returns label2
        static string Sovmestit(string sTek, string sNov, string sStarKod, string sNovKod)
        {
            // The field is static, so it is reset here or counts from an earlier merge would be
            // added in.
            okna = 0;
            using (SovmestitVetvi f = new SovmestitVetvi(sTek, sTek))
            {
                f.Show();
                Najti(f, "NovName").Text = sNov;
                Najti(f, "starKodPers").Text = sStarKod;
                Najti(f, "novKodPers").Text = sNovKod;
                // Closes the MessageBoxes that the merge opens
                Timer t = new Timer();
                // PerformClick runs the merge synchronously, so the timer can only tick while a
                // MessageBox's modal loop pumps messages; each tick closes every open form except
                // the merge form.
                t.Interval = 200;
                t.Tick += delegate
                {
                    // The open-forms collection is copied first because closing a form changes it
                    // during the loop.
                    foreach (Form o in new System.Collections.ArrayList(Application.OpenForms))
                        if (o != f) { okna++; o.Close(); }
                };
                t.Start();
                ((Button)Najti(f, "button1")).PerformClick();
                // Stopped right after the click so it cannot close forms the test opens later.
                t.Stop();
                string s = Najti(f, "label2").Text;
                f.Close();
                return s;
            }
        }

        [Fact]
        public void Forma_s_kartinkami()
        {
            // The language code is set before the form is built so its title can be checked
            // against the Russian text.
            smenaClass.gKodLang = "rus";
            using (SovmestitVetvi f = new SovmestitVetvi("tekbaza", "tekbaza"))
            {
                f.Show();
                Assert.NotNull(((Button)Najti(f, "button1")).Image);
                Assert.NotNull(((Button)Najti(f, "button4")).Image);
                Assert.NotNull(((Button)Najti(f, "button14")).Image);
                Assert.Equal("Совмещение ветвей", f.Text);
                f.Close();
            }
        }

        [Fact]
        public void Vetv_sovmeshena()
        {
            // Branch: 1 Pavel (the merge person), his father 2 and mother 3, his son 4; family 1 of 2 and 3
            Baza.Sozdat("vetvi1",
                "INSERT INTO persona (Kod,id_Otec,id_Mat,Fam,Imj,Sex) VALUES (1,2,3,'Lvov','Pavel','M'),(2,0,0,'Lvov','Ilja','M')," +
                "(3,0,0,'Lvova','Vera','F'),(4,1,0,'Lvov','Kirill','M');" +
                "INSERT INTO semja (Kod,Husb,Wife,Place) VALUES (1,2,3,'Tula');" +
                "INSERT INTO foto (Persona,Semja,Nom,Tip,Titl,Data,Place,Tekst) VALUES (4,0,1,0,'Portret','1931','Tula','Na dache');" +
                "INSERT INTO tekst (Persona,Semja,Tip,Nom,Titl,Tekst,Blob) VALUES (4,0,30,1,'Pismo','Tekst pisma','Soderzhanie');");
            // Photo and text files are named base_person-number, so these are branch person 4's
            // first items.
            File.WriteAllText(Path.Combine(Papka("vetvi1", "foto"), "vetvi1_4-1.jpg"), "jpg");
            File.WriteAllText(Path.Combine(Papka("vetvi1", "tekst"), "vetvi1_4-1.txt"), "txt");
            // Current base: 1 Pavel with his father 2 Lev
            string b = Baza.Sozdat("tekbaza",
                "INSERT INTO persona (Kod,id_Otec,Fam,Imj,Sex) VALUES (1,2,'Lvov','Pavel','M'),(2,0,'Lvov','Lev','M');");
            string sFoto = Papka("tekbaza", "foto"), sTekst = Papka("tekbaza", "tekst");
            // Files left from earlier runs are removed, so the existence checks below can only
            // pass on files the merge copied.
            foreach (string s in Directory.GetFiles(sFoto)) File.Delete(s);
            foreach (string s in Directory.GetFiles(sTekst)) File.Delete(s);
            string t = Path.Combine(Application.StartupPath, "seans_tek.db3");
            // Lists vetvi1 with tip 1, which the merge accepts as a branch, unlike tip 5 in
            // Proverki_vvoda.
            Baza.Vipolnit(t, "DELETE FROM seans_tek; INSERT INTO seans_tek (kod,tip) VALUES ('vetvi1',1);");

            Assert.Equal("Ok", Sovmestit("tekbaza", "vetvi1", "1", "1"));
            // The father that the current base had is kept and reported
            Assert.Equal(1, okna);

            // Branch persons other than the matched one take codes after the current maximum 2, in
            // order: 2→3, 3→4, 4→5. Pavel keeps father 2 and gets mother 4, and Kirill, now 5,
            // points to 1.
            Assert.Equal("1:2|4 2:0|0 3:0|0 4:0|0 5:1|0", Baza.Znach(b,
                "SELECT group_concat(Kod||':'||id_Otec||'|'||id_Mat, ' ') FROM (SELECT * FROM persona ORDER BY Kod)"));
            Assert.Equal("Lvov Ilja,Lvova Vera,Lvov Kirill", Baza.Znach(b,
                "SELECT group_concat(Fam||' '||Imj) FROM (SELECT * FROM persona WHERE Kod > 2 ORDER BY Kod)"));
            // Family 1 now joins Ilja and Vera under their new codes 3 and 4.
            Assert.Equal("1:3+4 Tula", Baza.Znach(b, "SELECT Kod||':'||Husb||'+'||Wife||' '||Place FROM semja"));
            // The copied file takes the current base's name and the person's new code, 4 → 5.
            Assert.True(File.Exists(Path.Combine(sFoto, "tekbaza_5-1.jpg")));
            Assert.True(File.Exists(Path.Combine(sTekst, "tekbaza_5-1.txt")));
            Assert.Equal("5|0|1|0|Portret|1931|Tula|Na dache", Baza.Znach(b,
                "SELECT Persona||'|'||Semja||'|'||Nom||'|'||Tip||'|'||Titl||'|'||Data||'|'||Place||'|'||Tekst FROM foto"));
            Assert.Equal("5|0|30|1|Pismo|Tekst pisma|Soderzhanie", Baza.Znach(b,
                "SELECT Persona||'|'||Semja||'|'||Tip||'|'||Nom||'|'||Titl||'|'||Tekst||'|'||Blob FROM tekst"));
        }

        [Fact]
        public void Proverki_vvoda()
        {
            Baza.Sozdat("vetvi2", "INSERT INTO persona (Kod,Fam) VALUES (1,'Lvov'),(2,'Lvova');");
            string b = Baza.Sozdat("tekbaza2", "INSERT INTO persona (Kod,Fam) VALUES (1,'Lvov');");
            string t = Path.Combine(Application.StartupPath, "seans_tek.db3");
            Baza.Vipolnit(t, "DELETE FROM seans_tek; INSERT INTO seans_tek (kod,tip) VALUES ('vetvi2',5);");

            // "vet" has 3 characters, under the five-character minimum.
            Assert.Equal("Имя базы ветви короче 5 знаков", Sovmestit("tekbaza2", "vet", "1", "1"));
            // A non-numeric code and a zero code are both rejected with the same text.
            Assert.Equal("Код персоны должен быть числом больше 0", Sovmestit("tekbaza2", "vetvi2", "1", "x1"));
            Assert.Equal("Код персоны должен быть числом больше 0", Sovmestit("tekbaza2", "vetvi2", "0", "1"));
            // Listed with tip 5: not a branch to merge
            Assert.Equal("База ветви не найдена в списке баз", Sovmestit("tekbaza2", "vetvi2", "1", "1"));
            // None of the rejected merges changed the current base.
            Assert.Equal("1", Baza.Znach(b, "SELECT COUNT(*) FROM persona"));
        }
    }
}
