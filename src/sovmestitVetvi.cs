/*
 * Merges a person tree from a second SQLite genealogy base into the current base. button1_Click
 * checks the inputs and confirms the second base in the seans_tek session table. It then gives
 * every persona of the second base a code that is free in the current base, except the chosen
 * joining person, who maps onto an existing person. Next it inserts the people and their semja
 * families with remapped parent and spouse codes. Last, it copies each person's photo, blob/text
 * records and numbered text files. The kodS/kodV arrays built in that handler carry the code
 * mapping that every later step reads through poiskKod.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace MelraRen
{
    /// <summary>
    /// All visible strings come from sUlg keys, so labels and messages follow the language code
    /// held in sTekKodLang.
    /// </summary>
    public class SovmestitVetvi : Form
    {
        private System.ComponentModel.IContainer components = null;
        #region Объявить классы и переменные
        /// <summary>
        /// Created just before each query block and set back to null after it, so each method that
        /// touches a database makes its own instance.
        /// </summary>
        sqliteclass
        mydb = null;
        ustLang
        ulg = null;
        /// <summary>
        /// The sPut* and sTekBaza paths point at the current base and are set in the constructor.
        /// The sNov* paths point at the base being merged and are set in button1_Click before the
        /// file helpers read them.
        /// </summary>
        string
        sTekKodLang = String.Empty,
        sTekLang = String.Empty,
        sPath = String.Empty,
        sSql = String.Empty,
        sNzvBaza = string.Empty,
        sTekBaza = string.Empty,
        sPutBaza = string.Empty,
        sPutArxiv = string.Empty,
        sPutImage = String.Empty,
        sPutTekst = String.Empty,
        sNovBaza = string.Empty,
        sNovArxiv = string.Empty,
        sNovImage = String.Empty,
        sNovTekst = String.Empty;
        /// <summary>
        /// Holds the Nom of the tekst row ZapisBlob is copying; VvodBLOB passes it to
        /// FileTekstUPDATE, so it must be set before each VvodBLOB call.
        /// </summary>
        int nomerTEXT = 0;
        /// <summary>
        /// Receives the result of FileTekstUPDATE in VvodBLOB.
        /// </summary>
        int viborKod = 0;
        int nomerAbonTEXT = 10000000;
        #endregion
        //---
        private Button button14;
        private Button button4;
        private Button button1;
        private ToolTip Hint;
        private HelpProvider helpProvider1;
        private Label label2;
        //---
        //---
        //---
        #region Блок КОНСТРУКТОР ФОРМЫ
        public SovmestitVetvi(string sNazvBaza, string NameBaza)
        {
            // Controls must exist before the Load handler fills their texts.
            InitializeComponent();

            sNzvBaza = sNazvBaza;
            // Session table file that lists the known bases; button1_Click checks the merge source
            // against it.
            sTekBaza = Path.Combine(Application.StartupPath, "seans_tek.db3");     // 
            // All base files sit under the startup folder and are named from the trimmed base
            // name, e.g. base "rod" gives StartupPath\rod.db3, with photos in
            // StartupPath\rod\foto\ and text files in StartupPath\rod\tekst\.
            sPutBaza = Path.Combine(Application.StartupPath, sNzvBaza.Trim() + ".db3");
            sPutArxiv = Path.Combine(Application.StartupPath, sNzvBaza.Trim() + "\\arxiv\\");
            sPutImage = Path.Combine(Application.StartupPath, sNzvBaza.Trim() + "\\foto\\");
            sPutTekst = Path.Combine(Application.StartupPath, sNzvBaza.Trim() + "\\tekst\\");

            // Language code is read once here; every later sUlg lookup uses this value.
            sTekKodLang = smenaClass.gKodLang;
        }
        #endregion
        //---
        #region Событие LOAD ФОРМЫ
        private void SovmestitVetvi_Load(object sender, EventArgs e)
        {
            // Tooltip texts are looked up by key in the current language.
            Hint.SetToolTip(button1, sUlg("1"));
            Hint.SetToolTip(button4, sUlg("4"));
            Hint.SetToolTip(button14, sUlg("2"));

            // label1 shows the raw current base name; the other labels are localized.
            label1.Text = sNzvBaza;
            label3.Text = sUlg("116");
            label4.Text = sUlg("116");
            label5.Text = sUlg("435");
            label6.Text = sUlg("114");
            label7.Text = sUlg("115");
            groupBox1.Text = sUlg("120");
            groupBox2.Text = sUlg("121");
            this.Text = sUlg("127");
        }
        #endregion

        private Label label1;
        //--



        #region Блок КНОПКИ
        private void button1_Click(object sender, EventArgs e)
        {
            // label2 is the status line; "=>" marks a run in progress and is replaced by an error
            // text or "Ok".
            label2.Text = "=>";
            // A source base name shorter than five characters is rejected before any database
            // access.
            if (NovName.Text.Trim().Length < 5)
            {
                label2.Text = sUlg("324");
                return;
            }

            // proverkaNaCifru turns any non-digit entry into "0", so Convert.ToInt32 gets digits
            // and "0" falls into the less-than-1 error branch.
            starKodPers.Text = proverkaNaCifru(starKodPers.Text.Trim());
            if (Convert.ToInt32(starKodPers.Text.Trim()) < 1)
            {
                label2.Text = sUlg("123");
                return;
            }

            // The code in the source base must also be 1 or greater; it names the person whose
            // tree is attached.
            novKodPers.Text = proverkaNaCifru(novKodPers.Text.Trim());
            if (Convert.ToInt32(novKodPers.Text.Trim()) < 1)
            {
                label2.Text = sUlg("123");
                return;
            }

            //---
            //---
            #region СУЩЕСТВУЕТ ЛИ СОВМЕЩАЕМАЯ БАЗА ?

            bool bNovba = false;
            // Looks the source name up in the session table with tip below 5; the loop below also
            // requires an exact trimmed match of kod.
            mydb = new sqliteclass();
            sSql = "select kod,tip from  seans_tek WHERE kod = '" + sqlTekst(NovName.Text.Trim()) + "'" + " AND tip < 5";
            DataRow[] dr = mydb.drExecute(sTekBaza, sSql);
            if (dr != null)
            {
                foreach (DataRow row in dr)
                {
                    if (row["kod"].ToString().Trim() == NovName.Text.Trim())
                    {
                        bNovba = true;
                        break;
                    }
                }
            }
            mydb = null;

            // Nothing is read from the source base unless it is listed in the session table.
            if (!bNovba)
            {
                label2.Text = sUlg("126");
                return;
            }

            // Paths for the source base follow the same layout as the constructor's current-base
            // paths.
            sNovBaza = Path.Combine(Application.StartupPath, NovName.Text.Trim() + ".db3");     //
            sNovArxiv = Path.Combine(Application.StartupPath, NovName.Text.Trim() + "\\arxiv\\");
            sNovImage = Path.Combine(Application.StartupPath, NovName.Text.Trim() + "\\foto\\");
            sNovTekst = Path.Combine(Application.StartupPath, NovName.Text.Trim() + "\\tekst\\");

            mydb = new sqliteclass();
            // First pass over all source persona rows only counts them so the two mapping arrays
            // can be sized.
            sSql = "SELECT id,Kod FROM persona";
            int kolN = 0;
            int nkodN = 1;
            DataRow[] iRow = mydb.drExecute(sNovBaza, sSql);
            foreach (DataRow row in iRow)
            {
                kolN++;
            }
            // Parallel arrays: kodS[i] is a source persona code and kodV[i] is the code that
            // person gets in the current base.
            int[] kodV = new int[kolN];
            int[] kodS = new int[kolN];
            int jj = 0;
            // skod is the joining person's code in the source base.
            int skod = Convert.ToInt32(novKodPers.Text.Trim());
            bool fPoisk;
            string sqlP;
            DataRow[] dP;
            foreach (DataRow row in iRow)
            {
                kodS[jj] = Convert.ToInt32(row["Kod"].ToString().Trim());
                // The joining person does not get a new code; it maps to the existing person typed
                // in starKodPers.
                if (kodS[jj] == skod)
                {
                    kodV[jj] = Convert.ToInt32(starKodPers.Text.Trim());
                }
                else
                {
                    // Finds the smallest code from nkodN upward that no persona in the current
                    // base uses. Example: current codes 1,2,3,5 and nkodN 1 give 4, and nkodN then
                    // moves to 5.
                    fPoisk = true;
                    while (fPoisk)
                    {
                        bool fBaz = true;
                        sqlP = "SELECT id,Kod FROM persona  WHERE kod = '" + nkodN.ToString().Trim() + "'";
                        dP = mydb.drExecute(sPutBaza, sqlP);
                        foreach (DataRow rP in dP)
                        {
                            if (Convert.ToInt32(rP["Kod"].ToString().Trim()) == nkodN)
                            {
                                fBaz = false;
                                break;
                            }
                        }
                        if (fBaz)
                        {
                            fPoisk = false;
                            break;
                        }
                        nkodN++;
                    }
                    kodV[jj] = nkodN;

                    // Moving nkodN past the assigned code keeps codes from this pass distinct,
                    // even though none of them is inserted yet.
                    nkodN++;
                }

                jj++;
                // Stops once every array slot is filled, as a guard for the fixed array size.
                if (jj >= kolN) break;
            }
            iRow = null;

            //---

            for (int k0 = 0; k0 < kolN; k0++)
            {
                // Second pass: each source person is copied or merged under its mapped code.
                int kv = kodV[k0];
                int ks = kodS[k0];

                // ---
                string sqlL;
                DataRow[] dL;
                // Reads the full source row so every column can be copied.
                sqlL = "SELECT * FROM persona WHERE kod = '" + ks.ToString().Trim() + "'";
                dL = mydb.drExecute(sNovBaza, sqlL);

                if (dL != null)
                {
                    foreach (DataRow rL in dL)
                    {
                        int iKodL = Convert.ToInt32(rL["Kod"].ToString().Trim());
                        int jKodL = 0;
                        int iKodOtec = Convert.ToInt32(rL["id_Otec"].ToString().Trim());
                        int iKodMat = Convert.ToInt32(rL["id_Mat"].ToString().Trim());

                        // Re-checks the code, because the query compares Kod as quoted text.
                        if (ks == iKodL)
                        {
                            // The joining person already exists in the current base, so no row is
                            // inserted; only parent links that are empty there get filled.
                            if (iKodL == skod)
                            {
                                int otec = 0;
                                int mat = 0;
                                int scotec = 0;
                                int scmat = 0;
                                // For the joining person this yields the starKodPers value through
                                // the mapping.
                                int iKodStar = poiskKod(iKodL, kolN, kodS, kodV);
                                if (iKodStar > 0)
                                {
                                    this.Text = "persona = " + iKodStar.ToString() + " <= " + iKodL.ToString();
                                    // Source parents are translated to their new codes; a parent
                                    // missing from the source table becomes 0.
                                    otec = poiskKod(iKodOtec, kolN, kodS, kodV);
                                    mat = poiskKod(iKodMat, kolN, kodS, kodV);
                                    //---
                                    string sqlS = "SELECT * FROM persona WHERE Kod = '" + iKodStar.ToString().Trim() + "';";
                                    // Reads the existing person's current parent codes from the
                                    // current base.
                                    DataRow[] dS = mydb.drExecute(sPutBaza, sqlS);
                                    if (dS != null)
                                    {
                                        foreach (DataRow rS in dS)
                                        {
                                            int id = Convert.ToInt32(rS["Kod"].ToString().Trim());
                                            if (id == iKodStar)
                                            {
                                                scotec = Convert.ToInt32(rS["id_Otec"].ToString().Trim());
                                                scmat = Convert.ToInt32(rS["id_Mat"].ToString().Trim());
                                                break;
                                            }
                                        }
                                    }

                                    // Cases: current father 0 and mapped father 12 updates to 12.
                                    // Current 5 and mapped 5 does nothing. Current 5 and mapped 0,
                                    // or current 5 and mapped 7, shows the message for key 208.
                                    if ((scotec == 0) && (otec > 0))
                                    {
                                        string uotec = "UPDATE persona SET id_Otec = '" + otec.ToString().Trim() +
                                                        "' WHERE Kod ='" + iKodStar.ToString().Trim() + "';";
                                        // A result of 0 from iExecuteNonQuery is treated as a
                                        // failed update and shown in the status line.
                                        if (mydb.iExecuteNonQuery(sPutBaza, uotec, 1) == 0)
                                        {
                                            label2.Text = "ERROR : " + uotec;
                                        }
                                    }
                                    else
                                    {
                                        if (scotec != otec)
                                            MessageBox.Show("ERROR : " + scotec.ToString() + "." + sUlg("208").Trim());
                                    }

                                    // Same rule for the mother, with the message for key 209.
                                    if ((scmat == 0) && (mat > 0))
                                    {
                                        string umat = "UPDATE persona SET id_Mat = '" + mat.ToString().Trim() +
                                                        "' WHERE Kod ='" + iKodStar.ToString().Trim() + "';";
                                        if (mydb.iExecuteNonQuery(sPutBaza, umat, 1) == 0)
                                        {
                                            label2.Text = "ERROR : " + umat;
                                        }
                                    }
                                    else
                                    {
                                        if (scmat != mat)
                                            MessageBox.Show("ERROR : " + scmat.ToString() + "." + sUlg("209").Trim());
                                    }
                                    //---
                                }
                            }
                            else
                            {
                                // Any other person gets the code assigned in the first pass.
                                for (int i = 0; i < kolN; i++)
                                {
                                    if (kodS[i] == iKodL)
                                    {
                                        jKodL = kodV[i];
                                        this.Text = "vvod = " + jKodL.ToString() + " <= " + iKodL.ToString();

                                        //---
                                        int otec = 0;
                                        int mat = 0;
                                        // A parent that is the joining person maps to the
                                        // starKodPers code, which links the new branch to the
                                        // existing person.
                                        otec = poiskKod(iKodOtec, kolN, kodS, kodV);
                                        mat = poiskKod(iKodMat, kolN, kodS, kodV);
                                        //---

                                        string q = "INSERT INTO persona (Kod,id_Otec,id_Mat,Fam,Imj,Otch,Placer,Places,Nick,Sex,Pref,Datar,Datas,Text,Vibor) " +
                                                    "values('" + jKodL.ToString().Trim() + "','" + otec.ToString().Trim() + "','" + mat.ToString().Trim() +
                                                    "','" + sqlTekst(rL["Fam"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Imj"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Otch"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Placer"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Places"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Nick"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Sex"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Pref"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Datar"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Datas"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Text"].ToString().Trim()) +
                                                    "','" + sqlTekst(rL["Vibor"].ToString().Trim()) + "');";
                                        // A failed insert shows the name in the status line and
                                        // the full statement in a message box, then moves on to
                                        // the next person.
                                        if (mydb.iExecuteNonQuery(sPutBaza, q, 1) == 0)
                                        {
                                            label2.Text = sUlg("451") + " : " + rL["Fam"].ToString().Trim() + " " + rL["Imj"].ToString().Trim();
                                            MessageBox.Show("ERROR : " + q.Trim());
                                        }
                                        // Each source code sits at one index, so the search stops
                                        // at the first match.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // ----- семья 
            string sF = "SELECT * FROM semja";
            // Every family of the source base is copied, with husband and wife codes remapped
            // through the same arrays.
            DataRow[] dF = mydb.drExecute(sNovBaza, sF);
            foreach (DataRow rF in dF)
            {
                int iKodHusb = Convert.ToInt32(rF["Husb"].ToString().Trim());
                int iKodWife = Convert.ToInt32(rF["Wife"].ToString().Trim());
                int husb = 0;
                int wife = 0;
                // A spouse outside the source persona table becomes 0.
                husb = poiskKod(iKodHusb, kolN, kodS, kodV);
                wife = poiskKod(iKodWife, kolN, kodS, kodV);
                // The free-code search restarts at 1 for each family; the previous insert has
                // already taken its code, so the next search skips it.
                int k = 1;
                fPoisk = true;
                while (fPoisk)
                {
                    bool fBaz = true;
                    sqlP = "SELECT id,Kod FROM semja WHERE kod = '" + k.ToString().Trim() + "'";
                    dP = mydb.drExecute(sPutBaza, sqlP);
                    foreach (DataRow rP in dP)
                    {
                        if (Convert.ToInt32(rP["Kod"].ToString().Trim()) == k)
                        {
                            fBaz = false;
                            break;
                        }
                    }
                    if (fBaz)
                    {
                        fPoisk = false;
                        break;
                    }
                    k++;
                }
                //---
                this.Text = "family = " + k.ToString() + " <= FAM";
                // Place, date, text and Vibor are copied with quotes doubled.
                string q = "INSERT INTO semja (Kod,Husb,Wife,Place,Datab,Text,Vibor) " +
                            "values('" + k.ToString().Trim() + "','" + husb.ToString().Trim() + "','" + wife.ToString().Trim() +
                            "','" + sqlTekst(rF["Place"].ToString().Trim()) +
                            "','" + sqlTekst(rF["Datab"].ToString().Trim()) +
                            "','" + sqlTekst(rF["Text"].ToString().Trim()) +
                            "','" + sqlTekst(rF["Vibor"].ToString().Trim()) + "');";
                if (mydb.iExecuteNonQuery(sPutBaza, q, 1) == 0)
                {
                    label2.Text = sUlg("451") + " FAMILY : " + iKodHusb.ToString().Trim() + " + " + iKodWife.ToString().Trim();
                    MessageBox.Show("ERROR : " + q.Trim());
                }
                k++;
            }
            // Database work is finished; each helper below opens its own connection objects.
            mydb = null;

            // Attachments are copied only after all persona rows exist, for every mapped pair
            // including the joining person.
            for (int k0 = 0; k0 < kolN; k0++)
            {
                int kv = kodV[k0];
                int ks = kodS[k0];
                this.Text = "foto = " + kv.ToString() + " <= " + ks.ToString();

                // Order per person is photos, then tekst table records, then numbered text files;
                // the family arguments are 0, so only persona attachments are copied.
                ZapisFOTO(ks, kv, 0, 0);

                this.Text = "blob = " + kv.ToString() + " <= " + ks.ToString();
                ZapisBlob(ks, kv, 0, 0);

                this.Text = "text = " + kv.ToString() + " <= " + ks.ToString();
                ZapisTEXT(ks, kv, 0, 0);
            }
            label2.Text = "Ok";
            #endregion
        }
        #endregion

        #region ВЫПОЛНИТЬ ЗАПИСЬ
        //---
        void VvodBLOB(int KodAbon, int tipKolonki, int VidZap, int Grup, string sText)
        {
            // Empty or blank text writes nothing.
            if (sText.Trim() == String.Empty) return;
            int Kabon = KodAbon, Ksem = 0;
            int k = tipKolonki;
            // Group 2 clears the person code; Ksem is always 0 here, so a zero person code always
            // forces column type 42.
            if (Grup == 2)
            {
                Kabon = 0; //--
                Ksem = 0;
            }
            if (Kabon == 0 && Ksem == 0) k = 42;
            //---
            viborKod = 0;
            // Clamps the column type. Examples: 35 becomes 30, 41 and 42 stay as they are, 45
            // becomes 41.
            if (k > 30 && k < 41) k = 30;
            if (k > 42) k = 41;
            //---
            string sKab = Kabon.ToString().Trim(), sKsm = Ksem.ToString().Trim();
            failbazaClass nFileT = new failbazaClass();
            // Writes into the current base using the Nom the caller stored in nomerTEXT.
            viborKod = nFileT.FileTekstUPDATE(sPutBaza, sKab, sKsm, sText, VidZap, k, nomerTEXT);
            nFileT = null;
        }
        //---
        void ZapisBlob(int OTKUDApersona, int KUDApersona, int OTKUDAsemja, int KUDAsemja)
        {
            // Nothing is copied when neither target code is positive.
            if ((KUDApersona < 1) && (KUDAsemja < 1)) return;
            string KUDApers = KUDApersona.ToString().Trim(), OTKUDApers = OTKUDApersona.ToString().Trim(), OTKUDsem = "0";
            //---
            mydb = new sqliteclass();
            // Reads only the source person's own tekst rows (Semja 0); the loop re-checks both
            // values as trimmed strings.
            sSql = "SELECT * FROM tekst WHERE Persona = '" + OTKUDApers.Trim() + "' AND Semja = '0';";
            DataRow[] dr = mydb.drExecute(sNovBaza, sSql);
            mydb = null;

            foreach (DataRow row in dr)
            {
                if ((row["Persona"].ToString().Trim() == OTKUDApers.Trim()) && (row["Semja"].ToString().Trim() == OTKUDsem.Trim()))
                {
                    int k = Convert.ToInt32(row["Tip"].ToString().Trim());
                    // nomerTEXT must be set before any VvodBLOB call for this row.
                    nomerTEXT = Convert.ToInt32(row["Nom"].ToString().Trim());
                    // Only rows with Tip 30 or higher are copied.
                    if (k > 29)
                    {
                        string sTi = row["Titl"].ToString().Trim();
                        string st = row["Tekst"].ToString().Trim();
                        // A blob longer than 3 characters is written first (kind 9), then its
                        // title (6), author (7), edition (8) and date (2), each only if longer
                        // than 3 characters.
                        if (row["Blob"].ToString().Trim().Length > 3)
                        {
                            VvodBLOB(KUDApersona, k, 9, 1, row["Blob"].ToString().Trim()); //(9)
                            string sA = row["Avtor"].ToString().Trim();
                            string sI = row["Izdanie"].ToString().Trim();
                            string sD = row["Data"].ToString().Trim();
                            //---
                            if (sTi.Length > 3) VvodBLOB(KUDApersona, k, 6, 1, sTi); //(6)
                            if (sA.Length > 3) VvodBLOB(KUDApersona, k, 7, 1, sA); //(7)
                            if (sI.Length > 3) VvodBLOB(KUDApersona, k, 8, 1, sI); //(8)
                            if (sD.Length > 3) VvodBLOB(KUDApersona, k, 2, 1, sD); //(2)
                        }

                        this.Text = "text tekst = " + KUDApersona.ToString() + " <= " + OTKUDApers;
                        // The row's text (kind 4) is copied whether or not the row has a blob.
                        if (st.Length > 3) VvodBLOB(KUDApersona, k, 4, 1, st);//(4)
                    }
                }
            }
        }
        //---
        void ZapisTEXT(int OTKUDApersona, int KUDApersona, int OTKUDAsemja, int KUDAsemja)
        {
            // Same guard as the other copy helpers.
            if ((KUDApersona < 1) && (KUDAsemja < 1)) return;
            string KUDApers = KUDApersona.ToString().Trim(), OTKUDApers = OTKUDApersona.ToString().Trim();
            // Family files use the code with an "_sm" suffix in their names.
            if (OTKUDAsemja > 0)
            {
                KUDApers = KUDAsemja.ToString().Trim() + "_sm";
                OTKUDApers = OTKUDAsemja.ToString().Trim() + "_sm";
            }

            // Text files are numbered 1 to 9 per person.
            for (int ii = 1; ii < 10; ii++)
            {
                bool fZap = false;
                // Example: source base "vetka", source code 7 and ii 1 read
                // StartupPath\vetka\tekst\vetka_7-1.txt. Current base "rod" and new code 4 write
                // StartupPath\rod\tekst\rod_4-1.txt.
                string FileTXT = sNovTekst + NovName.Text.Trim() + "_" + OTKUDApers.Trim() + "-" + ii.ToString().Trim() + ".txt";
                string FileZAP = sPutTekst + sNzvBaza + "_" + KUDApers.Trim() + "-" + ii.ToString().Trim() + ".txt";
                #region ФОТО выбранного ABON
                // Copies only when the source exists and the target does not, so files already in
                // the current base are kept.
                if (File.Exists(FileTXT))
                {
                    if (!File.Exists(FileZAP))
                    {
                        fZap = true;
                    }
                }
                #endregion

                if (fZap)
                {
                    // The overwrite flag is false; fZap has already confirmed the target is
                    // absent.
                    File.Copy(FileTXT, FileZAP, false);
                }
            }
        }
        //---
        //---
        int ZapisGlFoto(string KodAbg, string KodSemg, string Textg, int VidZap, int Tip, int Nom)
        {
            // Returns FileFotoUPDATE's result for one photo record of the current base; the local
            // viborKod hides the field of the same name.
            failbazaClass NFile = new failbazaClass();
            int viborKod = NFile.FileFotoUPDATE(sPutBaza, KodAbg, KodSemg, Textg, VidZap, Tip, Nom);
            NFile = null;
            return viborKod;
        }
        //---
        //---
        void ZapisFOTO(int OTKUDApersona, int KUDApersona, int OTKUDAsemja, int KUDAsemja)
        {
            // Same guard as the other copy helpers.
            if ((KUDApersona < 1) && (KUDAsemja < 1)) return;
            // yesGlav is passed as the photo Tip: 0 for the first photo found, then 1. b counts
            // consecutive missing photo numbers.
            int yesGlav = 0; int b = 0;
            string KUDApers = KUDApersona.ToString().Trim(), OTKUDApers = OTKUDApersona.ToString().Trim();
            if (OTKUDAsemja > 0)
            {
                KUDApers = KUDAsemja.ToString().Trim() + "_sm";
                OTKUDApers = OTKUDAsemja.ToString().Trim() + "_sm";
            }

            // Photo numbers 1 to 29 are tried, but the miss counter can end the loop early.
            for (int ii = 1; ii < 30; ii++)
            {
                bool fZap = false;
                // Photo names follow the text-file pattern with .jpg, in the foto folders of the
                // two bases.
                string FileJPG = sNovImage + NovName.Text.Trim() + "_" + OTKUDApers.Trim() + "-" + ii.ToString().Trim() + ".jpg";
                string FileZAP = sPutImage + sNzvBaza + "_" + KUDApers.Trim() + "-" + ii.ToString().Trim() + ".jpg";
                #region ФОТО выбранного ABON
                if (File.Exists(FileJPG))
                {
                    #region ЕСТЬ ФОТО
                    // A found photo resets the miss counter. It always gets a record with text
                    // "Ok" and kind 5, even when the image file is already present in the current
                    // base.
                    b = 0;
                    if (!File.Exists(FileZAP))
                    {
                        fZap = true;
                    }
                    //---
                    int vc = ZapisGlFoto(KUDApersona.ToString().Trim(), KUDAsemja.ToString().Trim(), "Ok", 5, yesGlav, ii);
                    //---
                    mydb = new sqliteclass();
                    // Reads the source photo's captions by person, family and number.
                    string sqlF = "SELECT * FROM foto WHERE Persona = '" + OTKUDApers.Trim() +
                                            "' AND Semja = '" + OTKUDAsemja.ToString().Trim() +
                                            "' AND Nom = '" + ii.ToString().Trim() + "';";
                    DataRow[] dr = mydb.drExecute(sNovBaza, sqlF);
                    mydb = null;
                    //---
                    foreach (DataRow row in dr)
                    {
                        int iP = Convert.ToInt32(row["Persona"].ToString().Trim());
                        int iS = Convert.ToInt32(row["Semja"].ToString().Trim());
                        string sTi = row["Titl"].ToString().Trim();
                        string sD = row["Data"].ToString().Trim();
                        string sP = row["Place"].ToString().Trim();
                        string st = row["Tekst"].ToString().Trim();
                        //---
                        if (iP > 0 && iS == 0)
                        {
                            if (sTi.Length > 3) vc = ZapisGlFoto(KUDApersona.ToString().Trim(), KUDAsemja.ToString().Trim(), sTi, 1, yesGlav, ii);
                            if (sD.Length > 3) vc = ZapisGlFoto(KUDApersona.ToString().Trim(), KUDAsemja.ToString().Trim(), sD, 2, yesGlav, ii);
                            if (sP.Length > 3) vc = ZapisGlFoto(KUDApersona.ToString().Trim(), KUDAsemja.ToString().Trim(), sP, 3, yesGlav, ii);
                            if (st.Length > 3) vc = ZapisGlFoto(KUDApersona.ToString().Trim(), KUDAsemja.ToString().Trim(), st, 4, yesGlav, ii);
                        }
                    }
                    //---
                    yesGlav = 1;
                    #endregion
                }
                else
                {
                    // Four missing numbers in a row end the method. Example: photos 1 and 2 exist
                    // and 3 to 6 are missing; the method returns at 6, so photo 7 is never read.
                    b++;
                    if (b > 3) return;
                }
                #endregion

                if (fZap)
                {
                    // Reached only for a found photo whose target file is missing.
                    File.Copy(FileJPG, FileZAP, false);
                }
            }
        }
        //---
        #endregion
        //---


        #region ПРОЧИЕ ФУНКЦИИ ФОРМЫ
        private int poiskKod(int iKod, int kolNovPerson, int[] kodNovTb, int[] kodStarTb)
        {
            // Maps a source code to its new code through the parallel arrays. Example: kodS {7,9}
            // and kodV {4,2} give 9 to 2 and 8 to 0. Codes below 1 always give 0.
            if (iKod < 1)
                return 0;

            for (int i = 0; i < kolNovPerson; i++)
            {
                if (kodNovTb[i] == iKod)
                {
                    return kodStarTb[i];
                }
            }
            return 0;
        }
        //---
        string sqlTekst(string s)
        {
            // Doubles single quotes so text fits inside a quoted SQL literal, e.g. O'Hara becomes
            // O''Hara.
            return s.Replace("'", "''");
        }
        //---
        #region Билингвальность
        string sUlg(string sbKod)
        {
            // Builds a fresh ustLang per lookup and returns the trimmed text for the key in the
            // current language.
            string znak = "";
            ulg = new ustLang();
            //---
            znak = ulg.uLang(sbKod.Trim(), sTekKodLang).Trim();
            //---
            //---
            ulg = null;
            return znak;
        }
        #endregion
        //---
        //--
        public string proverkaNaCifru(string s)
        {
            // Returns s unchanged when the whole string matches ^\d*$, otherwise "0". Examples:
            // "12" gives "12", "12a" gives "0", and an empty string gives "0".
            if (s == String.Empty)
                return "0";

            // Anchored at both ends, so one match means the entire string is made of digits.
            Regex regx = new Regex("^\\d*$");
            bool res = false;

            foreach (Match mat in regx.Matches(s))
                res = true;

            if (res)
                return s;
            else
                return "0";
        }
        #endregion
        //---


        private void button4_Click(object sender, EventArgs e)
        {

            // Opens topic 16 of the help file.
            Help.ShowHelp(this, "MelraRen.chm", HelpNavigator.TopicId, "16");

        }


        private Label label3;
        private Label label4;
        private Label label5;

        private Label label6;
        private Label label7;
        //--
        //---
        //--
        #region Кнопка ВЫХОД
        private void button14_Click(object sender, EventArgs e)
        {
            // Closes the form without undoing anything already merged.
            this.Close();
        }
        #endregion
        //---
        //---
        //---
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container, which owns the tooltip component.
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
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(SovmestitVetvi));
            this.button14 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.Hint = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.starKodPers = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.NovName = new System.Windows.Forms.TextBox();
            this.novKodPers = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // button14
            // 
            this.button14.Image = global::MelraRen.Properties.Resources.vixod2;
            this.button14.Location = new System.Drawing.Point(4, 12);
            this.button14.Name = "button14";
            this.button14.Size = new System.Drawing.Size(50, 50);
            this.button14.TabIndex = 17;
            this.button14.Text = "\r\n";
            this.button14.UseVisualStyleBackColor = true;
            this.button14.Click += new System.EventHandler(this.button14_Click);
            // 
            // button4
            // 
            this.button4.AccessibleDescription = "";
            this.button4.AccessibleName = "";
            this.button4.Image = ((System.Drawing.Image)(resources.GetObject("button4.Image")));
            this.button4.Location = new System.Drawing.Point(58, 11);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(50, 50);
            this.button4.TabIndex = 16;
            this.button4.Tag = "";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button1
            // 
            this.button1.AccessibleDescription = "";
            this.button1.AccessibleName = "";
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Location = new System.Drawing.Point(110, 11);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(50, 50);
            this.button1.TabIndex = 15;
            this.button1.Tag = "";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // Hint
            // 
            this.Hint.ShowAlways = true;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "MelraRen.chm";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(4, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 20);
            this.label2.TabIndex = 81;
            this.label2.Text = "...";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.starKodPers);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox1.ForeColor = System.Drawing.Color.Maroon;
            this.groupBox1.Location = new System.Drawing.Point(25, 203);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(233, 100);
            this.groupBox1.TabIndex = 84;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.label3.Location = new System.Drawing.Point(11, 62);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 20);
            this.label3.TabIndex = 84;
            this.label3.Text = "label3";
            // 
            // starKodPers
            // 
            this.starKodPers.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.starKodPers.ForeColor = System.Drawing.Color.Crimson;
            this.starKodPers.Location = new System.Drawing.Point(183, 62);
            this.starKodPers.Name = "starKodPers";
            this.starKodPers.Size = new System.Drawing.Size(40, 26);
            this.starKodPers.TabIndex = 83;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.label1.Location = new System.Drawing.Point(11, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 20);
            this.label1.TabIndex = 81;
            this.label1.Text = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.NovName);
            this.groupBox2.Controls.Add(this.novKodPers);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox2.ForeColor = System.Drawing.Color.Maroon;
            this.groupBox2.Location = new System.Drawing.Point(271, 204);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(295, 100);
            this.groupBox2.TabIndex = 85;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "groupBox2";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.label5.Location = new System.Drawing.Point(10, 26);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(57, 20);
            this.label5.TabIndex = 87;
            this.label5.Text = "label5";
            // 
            // NovName
            // 
            this.NovName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.NovName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.NovName.Location = new System.Drawing.Point(149, 23);
            this.NovName.Name = "NovName";
            this.NovName.Size = new System.Drawing.Size(133, 26);
            this.NovName.TabIndex = 86;
            // 
            // novKodPers
            // 
            this.novKodPers.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.novKodPers.ForeColor = System.Drawing.Color.Crimson;
            this.novKodPers.Location = new System.Drawing.Point(239, 56);
            this.novKodPers.Name = "novKodPers";
            this.novKodPers.Size = new System.Drawing.Size(40, 26);
            this.novKodPers.TabIndex = 85;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.label4.Location = new System.Drawing.Point(11, 62);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 20);
            this.label4.TabIndex = 84;
            this.label4.Text = "label4";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label6.ForeColor = System.Drawing.Color.Maroon;
            this.label6.Location = new System.Drawing.Point(21, 118);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(46, 17);
            this.label6.TabIndex = 86;
            this.label6.Text = "label6";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label7.ForeColor = System.Drawing.Color.Red;
            this.label7.Location = new System.Drawing.Point(22, 143);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(46, 17);
            this.label7.TabIndex = 87;
            this.label7.Text = "label7";
            // 
            // SovmestitVetvi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(746, 321);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button14);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button1);
            this.Name = "SovmestitVetvi";
            this.Text = "SovmestitVetvi";
            this.Load += new System.EventHandler(this.SovmestitVetvi_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //-
        private TextBox starKodPers;
        /// <summary>
        /// Holds label1 (current base name), label3 and starKodPers, the existing person in the
        /// current base.
        /// </summary>
        private GroupBox groupBox1;
        /// <summary>
        /// Holds label5, NovName (source base name), label4 and novKodPers, the joining person in
        /// the source base.
        /// </summary>
        private GroupBox groupBox2;
        private TextBox NovName;
        private TextBox novKodPers;
    }
}
