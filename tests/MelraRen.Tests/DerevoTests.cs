/*
 * Tests tree building and the main window against fresh bases made by Baza.Sozdat. The tests check
 * node keys, node texts and the families that tree building writes. They then drive Derevo the way
 * a user would: selecting a node, filling the boxes and clicking buttons, with results checked in
 * the base and in labelSoob.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace MelraRen.Tests
{
    public class DerevoTests
    {
        // Ivan + Anna, their son Petr + Olga, their son Oleg; Egor alone. No family records yet.
        const string Semja3 =
            "INSERT INTO persona (Kod,id_Otec,id_Mat,Fam,Imj,Sex,Datar,Datas) VALUES " +
            "(1,0,0,'Orlov','Ivan','M','1850','1920'),(2,0,0,'Orlova','Anna','F','1855',''),(3,1,2,'Orlov','Petr','M','1880','')," +
            "(4,0,0,'Orlova','Olga','F','1882',''),(5,3,4,'Orlov','Oleg','M','1910',''),(6,0,0,'Orlov','Egor','M','','');";

        /// <summary>
        /// Searches nested controls too, because the boxes sit inside panel1; it throws if no
        /// control has that name.
        /// </summary>
        static Control Najti(Form f, string sName)
        {
            return f.Controls.Find(sName, true)[0];
        }

        [Fact]
        public void Drevo_bazy()
        {
            // Sozdat deletes any earlier file, so each run starts from exactly the Semja3 people.
            string b = Baza.Sozdat("drevo", Semja3);
            TreeView tv = new formirDerevaClass().formirovanTreeView(b, null, 0, 0, 0);
            // The families that the parent pairs lacked are inserted
            Assert.Equal("1:1+2 2:3+4", Baza.Znach(b, "SELECT group_concat(Kod||':'||Husb||'+'||Wife, ' ') FROM semja ORDER BY Kod"));

            // Only Ivan is a root: Egor, with no parents or family, gets no node.
            TreeNode n = Assert.Single(tv.Nodes.Cast<TreeNode>());
            Assert.Equal("1", n.ImageKey);
            Assert.Equal("2", n.SelectedImageKey);
            Assert.StartsWith("1.Orlov Ivan", n.Text);
            Assert.Contains("1850 ->1920", n.Text);
            n = Assert.Single(n.Nodes.Cast<TreeNode>());
            Assert.Equal("3/4", n.ImageKey + "/" + n.SelectedImageKey);
            n = Assert.Single(n.Nodes.Cast<TreeNode>());
            // Oleg has no family, so his partner key is "0".
            Assert.Equal("5/0", n.ImageKey + "/" + n.SelectedImageKey);

            // Without codes in the texts; a year limit leaves out those born later
            tv = new formirDerevaClass().formirovanTreeView(b, null, 0, 10000, 0);
            // Without codes the text starts directly with the surname instead of "1.".
            Assert.StartsWith("Orlov Ivan", tv.Nodes[0].Text);
            tv = new formirDerevaClass().formirovanTreeView(b, null, 0, 0, 1900);
            // Oleg, born 1910, is left out: one family is too short a branch to be shown
            Assert.Empty(tv.Nodes);
            // Likewise with his birth year marked approximate
            Baza.Vipolnit(b, "UPDATE persona SET Datar = '1910??' WHERE Kod = 5;");
            Assert.Empty(new formirDerevaClass().formirovanTreeView(b, null, 0, 0, 1900).Nodes);
        }

        [Fact]
        public void Drevo_so_mnogimi_rodonachalnikami()
        {
            // 1 + 2 with 260 sons, each married to a wife without parents; the last son's grandson
            // 2001 marries 2002, whose father 2003 starts a branch of his own
            StringBuilder s = new StringBuilder("INSERT INTO persona (Kod,id_Otec,id_Mat,Fam,Sex) VALUES (1,0,0,'Orlov','M'),(2,0,0,'Orlova','F')");
            // Son 10's family is written here and sons 11 to 269 are appended in the loop, giving
            // all 260 sons one family each with wife i+1000.
            StringBuilder f = new StringBuilder("INSERT INTO semja (Kod,Husb,Wife) VALUES (10,10,1010)");
            for (int i = 10; i < 270; i++)
            {
                s.Append(",(" + i + ",1,2,'Orlov','M'),(" + (i + 1000) + ",0,0,'Orlova','F')");
                if (i > 10) f.Append(",(" + i + "," + i + "," + (i + 1000) + ")");
            }
            s.Append(",(2000,269,1269,'Orlov','M'),(2001,2000,0,'Orlov','M'),(2002,2003,0,'Lvova','F'),(2003,0,0,'Lvov','M'),(2004,2001,2002,'Orlov','M')");
            string b = Baza.Sozdat("drevo_mnogo", s + ";" + f + ";");
            TreeView tv = new formirDerevaClass().formirovanTreeView(b, null, 0, 0, 0);
            // 2003 becomes a second root because his daughter 2002 married into Ivan's line.
            Assert.Equal("1 2003", string.Join(" ", tv.Nodes.Cast<TreeNode>().Select(u => u.ImageKey)));
            TreeNode n = Assert.Single(tv.Nodes[1].Nodes.Cast<TreeNode>());
            // Under 2003's branch his daughter 2002 is the ImageKey and her husband 2001 the
            // partner key.
            Assert.Equal("2002/2001", n.ImageKey + "/" + n.SelectedImageKey);
            Assert.Equal("2004", Assert.Single(n.Nodes.Cast<TreeNode>()).ImageKey);
        }

        [Fact]
        public void Teksti_na_dvuh_jazikah()
        {
            ustLang ul = new ustLang();
            // The key is trimmed by uLang itself, and an unknown language yields an empty string
            // rather than an error.
            Assert.Equal("Отец уже указан", ul.uLang("208", "rus"));
            Assert.Equal("Father already set", ul.uLang(" 208 ", "eng"));
            Assert.Equal("", ul.uLang("208", "fra"));
        }

        [Fact]
        public void Glavnoe_okno_drevo_i_rodstvo()
        {
            Baza.Sozdat("okno", Semja3);
            // Set after Sozdat, which resets the language to "rus", and before the form is
            // constructed, which copies the language code.
            smenaClass.gKodLang = "eng";
            using (Derevo f = new Derevo("okno"))
            {
                // Show raises Load, which sets the texts and builds the first tree.
                f.Show();
                Assert.Equal("Family tree : okno", f.Text);
                TreeView tv = (TreeView)Najti(f, "treeView1");
                Assert.Equal("1", tv.Nodes[0].ImageKey);
                // Setting SelectedNode raises AfterSelect, which copies the node's ImageKey into
                // KodAbon.
                tv.SelectedNode = tv.Nodes[0].Nodes[0];
                Assert.Equal("3", Najti(f, "KodAbon").Text);

                // Egor's father is Oleg
                Najti(f, "KodAbon").Text = "6";
                Najti(f, "KodAbonNew").Text = "5";
                // Type 1 with this order of codes makes KodAbonNew the father of KodAbon.
                Najti(f, "Tip").Text = "1";
                ((Button)Najti(f, "buttonRodnj")).PerformClick();
                Assert.Equal("5", Baza.Znach(Baza.Put("okno"), "SELECT id_Otec FROM persona WHERE Kod = 6"));
                Assert.Equal("23.Relationship recorded : 5", Najti(f, "labelSoob").Text);
                // The tree is looked up again because the click replaced the control; Egor now
                // sits at the fourth level under Oleg.
                Assert.Equal("6", ((TreeView)Najti(f, "treeView1")).Nodes[0].Nodes[0].Nodes[0].Nodes[0].ImageKey);

                Najti(f, "KodAbon").Text = "";
                ((Button)Najti(f, "buttonRodnj")).PerformClick();
                // With an empty code the check refuses and the message ends with the empty code.
                Assert.Equal("1.Person not found : ", Najti(f, "labelSoob").Text);
                f.Close();
            }
        }
    }
}
