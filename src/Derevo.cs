/*
 * Hosts the main window for one genealogy base: the form opens NAME.db3 beside the program and
 * shows its families as a tree built by formirDerevaClass. The form reads the three numeric boxes
 * on the top panel on every rebuild, then replaces the whole TreeView. Its buttons pass the person
 * codes and type from the panel to rodnjClass or open SovmestitVetvi. Before each rodnjClass call
 * the form resets the shared smenaClass.gSoob to "Ok", then shows it in labelSoob and rebuilds the
 * tree so the changes appear.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MelraRen
{
    /// <summary>
    /// Главное окно: древо базы, родство, смена родителя и совмещение ветвей.
    /// </summary>
    public class Derevo : Form
    {
        /// <summary>
        /// Holds the Hint tooltip, so Dispose releases it along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region Объявить классы и переменные
        /// <summary>
        /// Only sUlg sets this field; it creates a fresh ustLang for each lookup and clears it
        /// again, so nothing is kept between calls.
        /// </summary>
        ustLang
        ulg = null;
        /// <summary>
        /// The language code is copied once in the constructor, so a later change to
        /// smenaClass.gKodLang does not affect an open form's texts.
        /// </summary>
        string
        sTekKodLang = String.Empty,
        sNzvBaza = String.Empty,
        sPutBaza = String.Empty;
        #endregion
        //---
        #region Блок КОНСТРУКТОР ФОРМЫ
        public Derevo(string sNazvBaza)
        {
            // Creates the controls before the fields are set, so Load and postroitDrevo can use
            // them.
            InitializeComponent();

            // The trimmed name is used for the file path, the window title and SovmestitVetvi
            // alike, so "okno " and "okno" open the same base.
            sNzvBaza = sNazvBaza.Trim();
            // База ИМЯ.db3 рядом с программой, как ее строит SovmestitVetvi
            sPutBaza = Path.Combine(Application.StartupPath, sNzvBaza + ".db3");
            sTekKodLang = smenaClass.gKodLang;
        }
        #endregion
        //---
        #region Событие LOAD ФОРМЫ
        private void Derevo_Load(object sender, EventArgs e)
        {
            // The title is the text for the key followed by the base name; with language "eng" the
            // tests read "Family tree : okno".
            this.Text = sUlg("600") + " : " + sNzvBaza;
            Hint.SetToolTip(button14, sUlg("2"));
            label1.Text = sUlg("601");
            label2.Text = sUlg("602");
            label3.Text = sUlg("603");
            label4.Text = sUlg("605");
            label5.Text = sUlg("606");
            label6.Text = sUlg("607");
            label7.Text = sUlg("608");
            buttonDrevo.Text = sUlg("604");
            buttonRodnj.Text = sUlg("609");
            buttonSmena.Text = sUlg("610");
            buttonSovmest.Text = sUlg("611");
            // The first tree uses the designer's "0" in the limit, code and year boxes.
            postroitDrevo();
        }
        #endregion
        //---
        #region Древо
        // Древо базы с ограничением ветвей, альбомом/без кода и годом из полей формы
        private void postroitDrevo()
        {
            formirDerevaClass fd = new formirDerevaClass();
            // Tests show the effect of these values: a no-code value of 10000 drops the "1." code
            // prefix from node texts, and a year of 1900 leaves out people born later.
            int ogran = Convert.ToInt32(fd.proverkaNaCifru(Ogran.Text.Trim()));
            int netKod = Convert.ToInt32(fd.proverkaNaCifru(NetKod.Text.Trim()));
            int god = Convert.ToInt32(fd.proverkaNaCifru(God.Text.Trim()));
            TreeView tv = fd.formirovanTreeView(sPutBaza, null, ogran, netKod, god);
            fd = null;

            // The new control gets the old name so that lookups by "treeView1" find the current
            // tree, and it needs AfterSelect wired again because it is a new control.
            tv.Name = "treeView1";
            tv.Dock = DockStyle.Fill;
            tv.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
            // Removing and disposing the old tree before adding the new one keeps only one tree on
            // the form.
            this.Controls.Remove(treeView1);
            treeView1.Dispose();
            treeView1 = tv;
            this.Controls.Add(treeView1);
            // Re-adding puts the tree at the back of the z-order, where its Fill docking would
            // take the whole form and lie under panel1; bringing it to the front makes it fill
            // only the space below the top-docked panel.
            treeView1.BringToFront();
            // Each rebuild loses the previous selection and expansion, so every node is opened
            // again.
            treeView1.ExpandAll();
        }

        // Код персоны выбранного узла (ImageKey) - в поле персоны
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Per the tests, a couple node's ImageKey is the branch's own person and
            // SelectedImageKey is the partner; selecting the Petr+Olga node puts "3" here.
            KodAbon.Text = e.Node.ImageKey;
        }
        #endregion
        //---
        #region Блок КНОПКИ
        private void buttonDrevo_Click(object sender, EventArgs e)
        {
            postroitDrevo();
        }

        // Tip 1-6: проверка и запись родства, Tip 7-8: брак
        private void buttonRodnj_Click(object sender, EventArgs e)
        {
            // Types 7 and 8 record a marriage between the two codes directly. Any other type is
            // first checked by RodnjProvData and written only when the check returns 1. Resetting
            // gSoob first means the label shows "Ok" if the called methods leave the message
            // alone.
            int iTip = Convert.ToInt32(proverkaNaCifru(Tip.Text.Trim()));
            rodnjClass rc = new rodnjClass();
            smenaClass.gSoob = "Ok";
            if (iTip == 7 || iTip == 8)
                rc.RodnjSozdBrak(sPutBaza, KodAbon.Text.Trim(), KodAbonNew.Text.Trim(), iTip);
            else if (rc.RodnjProvData(sPutBaza, KodAbon.Text.Trim(), iTip) == 1)
                rc.RodnjFormData(sPutBaza, KodAbon.Text.Trim(), KodAbonNew.Text.Trim(), KodBrak.Text.Trim(), iTip);
            rc = null;
            // The message is shown and the tree is rebuilt even when the check refused the change.
            labelSoob.Text = smenaClass.gSoob;
            postroitDrevo();
        }

        // Смена: новая персона на место персоны во всех ее семьях (Tip 3 или 4)
        private void buttonSmena_Click(object sender, EventArgs e)
        {
            // The codes go to smenaRoditelj in the reverse order from buttonRodnj: the person in
            // KodAbonNew takes KodAbon's place in KodAbon's families.
            int iTip = Convert.ToInt32(proverkaNaCifru(Tip.Text.Trim()));
            rodnjClass rc = new rodnjClass();
            smenaClass.gSoob = "Ok";
            rc.smenaRoditelj(sPutBaza, KodAbonNew.Text.Trim(), KodAbon.Text.Trim(), KodBrak.Text.Trim(), iTip);
            rc = null;
            labelSoob.Text = smenaClass.gSoob;
            postroitDrevo();
        }

        /// <summary>
        /// The dialog is modal and gets the trimmed base name for both arguments; the tree is
        /// rebuilt after the dialog closes to show any merged branches.
        /// </summary>
        private void buttonSovmest_Click(object sender, EventArgs e)
        {
            SovmestitVetvi sv = new SovmestitVetvi(sNzvBaza, sNzvBaza);
            sv.ShowDialog(this);
            sv.Dispose();
            postroitDrevo();
        }
        #endregion
        //---
        #region ПРОЧИЕ ФУНКЦИИ ФОРМЫ
        string proverkaNaCifru(string s)
        {
            // Uses the same digit check as the tree boxes, so Tip is handled like the tree's
            // numeric fields.
            return new formirDerevaClass().proverkaNaCifru(s);
        }
        //---
        string sUlg(string sbKod)
        {
            // The key is looked up in the language fixed at construction. An unknown language
            // yields "" (as the tests show for "fra"), which leaves labels blank.
            string znak = "";
            ulg = new ustLang();
            znak = ulg.uLang(sbKod.Trim(), sTekKodLang).ToString().Trim();
            ulg = null;
            return znak;
        }
        #endregion
        //---
        #region Кнопка ВЫХОД
        private void button14_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
        //---
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //---

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button14 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.Ogran = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.NetKod = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.God = new System.Windows.Forms.TextBox();
            this.buttonDrevo = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.KodAbon = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.KodAbonNew = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.KodBrak = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.Tip = new System.Windows.Forms.TextBox();
            this.buttonRodnj = new System.Windows.Forms.Button();
            this.buttonSmena = new System.Windows.Forms.Button();
            this.buttonSovmest = new System.Windows.Forms.Button();
            this.labelSoob = new System.Windows.Forms.Label();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.Hint = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.button14, this.label1, this.Ogran, this.label2, this.NetKod, this.label3, this.God, this.buttonDrevo,
                this.label4, this.KodAbon, this.label5, this.KodAbonNew, this.label6, this.KodBrak, this.label7, this.Tip,
                this.buttonRodnj, this.buttonSmena, this.buttonSovmest, this.labelSoob });
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(760, 110);
            // 
            // button14
            // 
            this.button14.Image = global::MelraRen.Properties.Resources.vixod2;
            this.button14.Location = new System.Drawing.Point(4, 4);
            this.button14.Name = "button14";
            this.button14.Size = new System.Drawing.Size(50, 50);
            this.button14.Click += new System.EventHandler(this.button14_Click);
            // 
            // label1, Ogran, label2, NetKod, label3, God, buttonDrevo
            // 
            this.label1.Location = new System.Drawing.Point(60, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 20);
            this.Ogran.Location = new System.Drawing.Point(130, 6);
            this.Ogran.Name = "Ogran";
            this.Ogran.Size = new System.Drawing.Size(40, 20);
            this.Ogran.Text = "0";
            this.label2.Location = new System.Drawing.Point(180, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 20);
            this.NetKod.Location = new System.Drawing.Point(250, 6);
            this.NetKod.Name = "NetKod";
            this.NetKod.Size = new System.Drawing.Size(60, 20);
            this.NetKod.Text = "0";
            this.label3.Location = new System.Drawing.Point(320, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 20);
            this.God.Location = new System.Drawing.Point(370, 6);
            this.God.Name = "God";
            this.God.Size = new System.Drawing.Size(50, 20);
            this.God.Text = "0";
            this.buttonDrevo.Location = new System.Drawing.Point(430, 4);
            this.buttonDrevo.Name = "buttonDrevo";
            this.buttonDrevo.Size = new System.Drawing.Size(110, 24);
            this.buttonDrevo.Click += new System.EventHandler(this.buttonDrevo_Click);
            // 
            // label4, KodAbon, label5, KodAbonNew, label6, KodBrak, label7, Tip
            // 
            this.label4.Location = new System.Drawing.Point(60, 38);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 20);
            this.KodAbon.Location = new System.Drawing.Point(130, 36);
            this.KodAbon.Name = "KodAbon";
            this.KodAbon.Size = new System.Drawing.Size(50, 20);
            this.label5.Location = new System.Drawing.Point(190, 38);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 20);
            this.KodAbonNew.Location = new System.Drawing.Point(250, 36);
            this.KodAbonNew.Name = "KodAbonNew";
            this.KodAbonNew.Size = new System.Drawing.Size(50, 20);
            this.label6.Location = new System.Drawing.Point(310, 38);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(60, 20);
            this.KodBrak.Location = new System.Drawing.Point(370, 36);
            this.KodBrak.Name = "KodBrak";
            this.KodBrak.Size = new System.Drawing.Size(50, 20);
            this.KodBrak.Text = "0";
            this.label7.Location = new System.Drawing.Point(430, 38);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(40, 20);
            this.Tip.Location = new System.Drawing.Point(470, 36);
            this.Tip.Name = "Tip";
            this.Tip.Size = new System.Drawing.Size(30, 20);
            // 
            // buttonRodnj, buttonSmena, buttonSovmest
            // 
            this.buttonRodnj.Location = new System.Drawing.Point(510, 34);
            this.buttonRodnj.Name = "buttonRodnj";
            this.buttonRodnj.Size = new System.Drawing.Size(80, 24);
            this.buttonRodnj.Click += new System.EventHandler(this.buttonRodnj_Click);
            this.buttonSmena.Location = new System.Drawing.Point(595, 34);
            this.buttonSmena.Name = "buttonSmena";
            this.buttonSmena.Size = new System.Drawing.Size(70, 24);
            this.buttonSmena.Click += new System.EventHandler(this.buttonSmena_Click);
            this.buttonSovmest.Location = new System.Drawing.Point(670, 34);
            this.buttonSovmest.Name = "buttonSovmest";
            this.buttonSovmest.Size = new System.Drawing.Size(85, 24);
            this.buttonSovmest.Click += new System.EventHandler(this.buttonSovmest_Click);
            // 
            // labelSoob
            // 
            this.labelSoob.ForeColor = System.Drawing.Color.Red;
            this.labelSoob.Location = new System.Drawing.Point(60, 68);
            this.labelSoob.Name = "labelSoob";
            this.labelSoob.Size = new System.Drawing.Size(690, 36);
            this.labelSoob.Text = "...";
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Name = "treeView1";
            // 
            // Derevo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 520);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.panel1);
            this.Name = "Derevo";
            this.Text = "Derevo";
            this.Load += new System.EventHandler(this.Derevo_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        //-
        private Panel panel1;
        private Button button14;
        private Button buttonDrevo;
        private Button buttonRodnj;
        private Button buttonSmena;
        private Button buttonSovmest;
        private ToolTip Hint;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label labelSoob;
        /// <summary>
        /// Together with NetKod and God, these boxes are read only by postroitDrevo.
        /// </summary>
        private TextBox Ogran;
        private TextBox NetKod;
        private TextBox God;
        /// <summary>
        /// Filled by tree selection or by hand; used as the subject person by all three record
        /// buttons.
        /// </summary>
        private TextBox KodAbon;
        private TextBox KodAbonNew;
        private TextBox KodBrak;
        private TextBox Tip;
        /// <summary>
        /// This field is reassigned on every rebuild, so code must read it afresh rather than keep
        /// an older reference.
        /// </summary>
        private TreeView treeView1;
    }
}
