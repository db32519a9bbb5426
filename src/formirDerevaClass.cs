/*
 * Builds a WinForms TreeView of family branches from an SQLite genealogy database with persona
 * (people) and semja (families) tables. FormirovanieDreva loads every person and may insert
 * missing family rows for parent pairs. It expands each person into one working row per family,
 * then walks the relationship graph with explicit array stacks: first to assign generation ranks,
 * then to number rows, mark founders and link children to their parents' family.
 * formirovanTreeView takes that table, picks founder rows as roots and attaches descendants
 * recursively through formirSubNodes, using strNodeFIO and poiskFIO to build '$'-separated node
 * texts. Many results pass between methods through instance fields such as stekAb, tekStek, sDataR
 * and flagEnd, so the call order shown matters and one instance holds the state of one build at a
 * time.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Resources;
using Ionic.Zip;
using System.Text.RegularExpressions;
using System.Drawing;

namespace MelraRen
{
    /// <summary>
    /// The public entry points are formirovanTreeView, FormirovanieDreva and proverkaNaCifru; the
    /// other members are helpers that pass results to each other through the fields below.
    /// </summary>
    class formirDerevaClass
    {
        /// <summary>
        /// Database path passed to every sqliteclass call; formirovanTreeView and FormirovanieDreva
        /// both set it, so the query helpers must run after one of them.
        /// </summary>
        private string sPutBaza = string.Empty;
        private string sTekBaza = string.Empty;
        /// <summary>
        /// Shared SQL text buffer: each query helper overwrites it just before its own call, so its
        /// value only means something inside that helper.
        /// </summary>
        private string sSql = string.Empty;
        private string sNzvBaza = string.Empty;
        /// <summary>
        /// Translator object created and dropped inside each sUlg call.
        /// </summary>
        private ustLang ulg = null;
        /// <summary>
        /// Language code for sUlg, copied from smenaClass.gKodLang by FormirovanieDreva.
        /// </summary>
        private string sTekKodLang = string.Empty;
        private string sTekLang = string.Empty;
        /// <summary>
        /// Birth and death years of the last person found by poiskFIO, as produced by stringDate
        /// ('0' when unknown); strNodeFIO reads them right after each lookup.
        /// </summary>
        private string sDataR = "0";
        private string sDataS = "0";
        /// <summary>
        /// Date range text built by poiskFIO, for example '1850 -&gt;1900'; cleared at the start of
        /// each lookup.
        /// </summary>
        private string sDataRS = "";
        /// <summary>
        /// Info text put after 'END  ' in smenaClass.gSoob when gFlagRaz is 1; formirovanTreeView
        /// clears it.
        /// </summary>
        private string sss = "";
        /// <summary>
        /// '|' followed by the person's Vibor field, set by poiskFIO and read by semjaINSERT to
        /// choose 'new' or 'old'.
        /// </summary>
        private string sDopKodPolz = "";

        /// <summary>
        /// Upper bound for tekStek; every push onto stekAb checks tekStek &lt; kolStek first.
        /// FormirovanieDreva sets it to iOffs - 1 = 999 at the start of each pass.
        /// </summary>
        private int kolStek = 1000;
        /// <summary>
        /// Number of used entries in stekAb; the top is stekAb[tekStek - 1]. poiskSemja and the
        /// graph walk both push here.
        /// </summary>
        private int tekStek = 0;
        /// <summary>
        /// Number of used entries in stekRodonachal.
        /// </summary>
        private int tekRodonachalnik = 0;
        // OTEC
        private int iOtec = 0;
        /// <summary>
        /// This field and iOtec above receive the father and mother codes of each person poiskFIO
        /// finds.
        /// </summary>
        private int iMat = 0;

        /// <summary>
        /// Work stack of person codes for the graph walk. poiskSemja also uses it as an output list
        /// of husband, wife pairs, which FormirovanieDreva reads by index right after the call.
        /// </summary>
        private int[] stekAb = new int[1000];
        /// <summary>
        /// Second stack of person codes that start new walks once stekAb is empty: spouses gathered
        /// in pass 1, then parentless persons in pass 2.
        /// </summary>
        private int[] stekRodonachal = new int[1000];

        /// <summary>
        /// Count of nodes added under the current root by formirSubNodes, at any depth; a root
        /// joins the TreeView only when this exceeds 1.
        /// </summary>
        private int kolDetokVetka = 0;
        /// <summary>
        /// Nonzero hides the 'code.' prefix that poiskFIO puts before surnames.
        /// </summary>
        private int gBezKoda = 0;
        /// <summary>
        /// Filter mode read by poiskFIO and strNodeFIO: 1 hides persons with '!' in Nick and adds
        /// extra markers, 2 hides persons with ':' in Nick.
        /// </summary>
        private int gOgranKorotkVetv = 0;
        /// <summary>
        /// nomer of the row where formirSubNodes met a junction; formirovanTreeView builds an extra
        /// root from that row.
        /// </summary>
        private int gNomer = 0;
        /// <summary>
        /// Album number: 1 to 9 filters persons by album in poiskFIO, 11 turns on duplicate-couple
        /// stopping in formirSubNodes.
        /// </summary>
        private int nomAlbom = 0;
        /// <summary>
        /// Kod of the last family inserted by semjaINSERT; '0' before the insert and after a failed
        /// one.
        /// </summary>
        private string sKodSemja = "0";
        /// <summary>
        /// Set by formirSubNodes when a call arrives with flStop true, meaning some branch was cut.
        /// </summary>
        private bool flagEnd = false;
        /// <summary>
        /// Set together with flStop1 when a junction marker appears in a node text; with flagEnd it
        /// triggers the extra root in formirovanTreeView.
        /// </summary>
        private bool flBlokEnd = false;
        private DataView dvKorr = null;
        /// <summary>
        /// View that poiskKorrFIO searches by Kod for names.
        /// </summary>
        private DataView dvFIO = null;
        /// <summary>
        /// Cleared by formirovanTreeView; its value plus 2 is reported in smenaClass.gFlagRaz1.
        /// </summary>
        private int iKolLevel=0;

        /// <summary>
        /// Year limit: when above 800, poiskFIO hides anyone born after it.
        /// </summary>
        private int godStop = 0;

        /// <summary>
        /// Colon-separated 'spouse.pers' pairs already shown in the current root's branch, used
        /// only when nomAlbom is 11.
        /// </summary>
        private string sBlPovtor = "";
        /// <summary>
        /// Set by poiskFIO when the person's Nick contains '&gt;'; poiskSemja uses it to move that
        /// partner's families to the end.
        /// </summary>
        private bool flPosled = false;

        /// <summary>
        /// Running node number written into each node's Tag and finally into smenaClass.giKod.
        /// </summary>
        private int nomerPP;


        // ФОРМИРОВАНИЕ ДЕРЕВА
        public TreeView formirovanTreeView(string sPutBaz, DataTable dtTab, int ogranKorotkVetv,int netKod, int nmGod)
        {
            // netKod packs two values: netKod 10003 gives gBezKoda = 1 and nomAlbom = 3, while 3
            // gives gBezKoda = 0 and nomAlbom = 3.
            sss = "";  // ИНФО

            gBezKoda = netKod / 10000; // убрать из показа код Кода

            godStop = nmGod; // останов показа по условию года (больше)

            nomAlbom = netKod - gBezKoda * 10000;// выбор альбома (по умолчанию 0)
            // A negative netKod leaves a negative remainder (for -5, gBezKoda is 0 and the
            // remainder -5), which is clamped to album 0.
            if (nomAlbom < 0) nomAlbom = 0;

            // Status values for the caller are cleared first and filled in at the end of the
            // method.
            smenaClass.gFlagRaz = 0;
            smenaClass.gFlagRaz1 = 0;
            iKolLevel = 0;
                gOgranKorotkVetv = ogranKorotkVetv;
                TreeView tv = new TreeView();
                sPutBaza = sPutBaz.Trim();
                
                // Prg 2 runs both passes, so rows come back with visit order in nomer, founder
                // marks in priz and parent-family codes in rod.
                DataView dv = FormirovanieDreva(sPutBaza, dtTab, ogranKorotkVetv, 2);
                
                // Copying to a table lets two views sort the same rows: dv1 by rod to find the
                // children of a family, dv2 by nomer to find a row by its visit number.
                DataTable dtt = dv.ToTable();
                dv = null;

                DataView dv1 = new DataView(dtt, "", "rod", DataViewRowState.CurrentRows);
                DataView dv2 = new DataView(dtt, "", "nomer", DataViewRowState.CurrentRows);
                dtt = null;
                TreeNode tnAdd;
                bool flStop = false;

                tv.Nodes.Clear();
                nomerPP = 0;
                DataRowView[] drv;
                // Rows with rod 0 were never linked as a child in pass 2, so they are the
                // candidate roots.
                drv = dv1.FindRows("0");
                if (drv.Length > 0)
                {
                    foreach (DataRowView dr in drv)
                    {
                        if (dr["rod"].ToString().Trim() != "0") continue;
                        // priz 99999 is set in pass 2 on a row whose children were linked to it,
                        // so only rows with linked children can become roots.
                        if (dr["priz"].ToString().Trim() != "99999") // значит родоначальник
                        { continue; } // пусто в цикле

                        if (dr["ranzir"].ToString().Trim() == "0") continue;
                        int iNomer = Convert.ToInt32(dr["nomer"].ToString().Trim());
                        int iKodProv = Convert.ToInt32(proverkaNaCifru(dr["pers"].ToString().Trim()));

                        // Rows with a zero rank or a nomer of 10000000 or more start no tree.
                        if (iNomer >= 10000000) continue;
                         nomerPP++;

                        // With a filter mode set, a founder whom poiskFIO hides (the '!' result)
                        // starts no tree.
                        if (ogranKorotkVetv > 0)
                        {
                            if (poiskFIO(iKodProv.ToString()).IndexOf("!") >= 0) continue;
                        }

                        string[] sForming; 
                        // strNodeFIO returns display$details$pers$partner$0$marker; fewer than
                        // four parts means the bare '!' of a hidden person.
                        sForming = strNodeFIO(dr).Trim().Split('$');

                        sBlPovtor = "";
                        if (sForming.Length > 3)
                        {
                            // Name holds the '|' details, ImageKey the person's code and
                            // SelectedImageKey the partner code; Text is then set to the display
                            // part and Tag to the running number.
                            tnAdd = new TreeNode(sUlg("88") + " " + sForming[0].Trim(), 0, 0);
                            tnAdd.Tag = "" + nomerPP;
                            tnAdd.Name = sForming[1].Trim();
                            tnAdd.ImageKey = sForming[2].Trim();
                            tnAdd.SelectedImageKey = sForming[3].Trim();
                            tnAdd.Text = sForming[0].Trim();

                            // These per-root counters and flags are cleared before each descent
                            // because formirSubNodes only ever sets them.
                            kolDetokVetka = 0;
                            flStop = false;

                            flagEnd = false;
                            flBlokEnd = false;
                            formirSubNodes(tnAdd, dr["semja"].ToString().Trim(), flStop, dv1);
                            // A founder with fewer than two nodes under it is built but not shown;
                            // its numbers in nomerPP stay used.
                            if (kolDetokVetka > 1)
                            {
                                tv.Nodes.Add(tnAdd);
                            }
                            // если обнаружено сращение - повторить добавление
                            if ((flagEnd) && (flBlokEnd))
                            {
                                // A junction cut the branch: the row whose visit number is gNomer
                                // is looked up in dv2 and built as one extra root, kept under the
                                // same more-than-one-node rule.
                                flBlokEnd = false;

                                // Reusing drv here doesn't disturb the outer foreach, which keeps
                                // enumerating the array it started with.
                                drv = dv2.FindRows("" + gNomer);
                                if (drv.Length > 0)
                                {
                                    foreach (DataRowView drk2 in drv)
                                    {
                                        iNomer = Convert.ToInt32(drk2["nomer"].ToString().Trim());
                                        if (iNomer != gNomer) continue;

                                        if (iNomer >= 10000000) continue;
                                        nomerPP++;

                                        sForming = strNodeFIO(drk2).Trim().Split('$');

                                        if (sForming.Length > 3)
                                        {
                                            tnAdd = new TreeNode(sUlg("88") + " " + sForming[0].Trim(), 0, 0);
                                            tnAdd.Tag = "" + nomerPP;
                                            tnAdd.Name = sForming[1].Trim();
                                            tnAdd.ImageKey = sForming[2].Trim();
                                            tnAdd.SelectedImageKey = sForming[3].Trim();
                                            tnAdd.Text = sForming[0].Trim();


                                            kolDetokVetka = 0;
                                            flStop = false;
                                            flagEnd = false;
                                            flBlokEnd = false;
                                            formirSubNodes(tnAdd, drk2["semja"].ToString().Trim(), flStop, dv1);
                                            if (kolDetokVetka > 1)
                                            {

                                                tv.Nodes.Add(tnAdd);
                                            }

                                        }
                                    }
                                }
                            }
                            // Cleared so the next founder starts without a leftover stop or
                            // duplicate list.
                            flagEnd = false;
                            flStop = false;
                            sBlPovtor = "";
                        }
                    }
                }
                if (flStop==true) smenaClass.gFlagRaz = 1;
                if (smenaClass.gFlagRaz == 1) smenaClass.gSoob = "END  " + sss;
                // giKod reports how many node numbers were handed out, including those of rows
                // that were hidden or of roots later dropped.
                smenaClass.giKod = nomerPP;
                smenaClass.gFlagRaz1 = iKolLevel + 2; // ПРИБАВИЛ ДВА УРОВНЯ

                return tv;
        }
        //
        // ФОРМИРОВАНИЕ УЗЛА ДЕРЕВА
        private int formirSubNodes(System.Windows.Forms.TreeNode nodeToAddTo, string sNode,bool flStop, DataView dv1)
        {
            // Adds under nodeToAddTo one node per row whose rod equals sNode (a family code), then
            // recurses with that row's own semja, so a branch descends family by family. Once
            // flStop1 turns true, later siblings are still added but their recursive calls return
            // at once, which sets flagEnd. Returns 0 only when called with flStop true; an
            // exception is shown in a message box and the branch keeps what was added so far.
            try
            {
                if (flStop==true) { flagEnd = flStop; return 0;}

                TreeNode tnAdd;

                // A local copy, so a stop found here cuts this call's later siblings and their
                // subtrees but not the caller's remaining loop.
                bool flStop1 = flStop;

                DataView dv = dv1;
                DataRowView[] drv;
                
                int nKodProv;
                string str;
                string[] sForming;
                int Cross;

                // dv1 is sorted by rod, so this finds the child rows linked to family sNode.
                drv = dv.FindRows(sNode.Trim());
                if (drv.Length > 0)
                {
                   foreach (DataRowView dr in drv)
                   {
                      // Family code 0 means no family; rows with rod 0 are the unlinked ones and
                      // are never children.
                      if (sNode.Trim() == "0") continue;

                      if (sNode.Trim() != dr["rod"].ToString().Trim()) continue;

                      nKodProv = Convert.ToInt32(proverkaNaCifru(dr["pers"].ToString().Trim()));
                      // nomerPP counts every row reached, even one strNodeFIO then hides.
                      nomerPP++;
                      str = strNodeFIO(dr);
                      sForming = str.Trim().Split('$');

                       if (sForming.Length > 3)
                       {
                           if (sForming[3].Trim() != "0")
                           {
                               // In album 11 the list stores 'spouse.pers' but searches
                               // 'pers.spouse', so a hit means the couple was already shown from
                               // the other partner's row. Example: pers 12 with spouse 15 adds
                               // '15.12:'; a later row with pers 15 and spouse 12 searches
                               // '15.12', finds it and stops the rest of the level.
                               if (nomAlbom == 11)
                               {
                                   if (sBlPovtor.IndexOf(sForming[2].Trim() + "." + sForming[3].Trim()) >= 0)
                                   { flStop1 = true; }
                                   sBlPovtor = sBlPovtor + sForming[3].Trim() + "." + sForming[2].Trim() + ":";
                               }
                           }

                      
                           // cross is 1 when pass 1 found that the partner has a family and both
                           // parents; such nodes are drawn in red.
                           Cross = Convert.ToInt32(dr["cross"].ToString().Trim());

                           tnAdd = new TreeNode(sForming[0].Trim(), 0, 0);
                           tnAdd.Tag = "" + nomerPP;

                           tnAdd.Name = sForming[1].Trim();
                           tnAdd.ImageKey = sForming[2].Trim();
                           tnAdd.SelectedImageKey = sForming[3].Trim();
                           tnAdd.Text = sForming[0].Trim();
                         
                           if (Cross > 0) tnAdd.ForeColor = System.Drawing.Color.Red;

                           kolDetokVetka++;

                           // остановка если сращение
                           if (str.IndexOf("$;") > 0) 
                           {
                                // A '$;' ending comes from a name ending in ';' (see poiskFIO) and
                                // marks a junction: this node's subtree and later siblings'
                                // subtrees are cut, and the row's nomer is kept so
                                // formirovanTreeView builds a root from this row.
                                flStop1 = true;
                                flBlokEnd = true; // показ всего дерева С НАЧАЛА
                                sBlPovtor = "";
                                gNomer = Convert.ToInt32(proverkaNaCifru(dr["nomer"].ToString().Trim()));
                           }

                           // The child's subtree is filled before the child is attached to its
                           // parent node.
                           formirSubNodes(tnAdd, dr["semja"].ToString().Trim(), flStop1, dv1);
                           nodeToAddTo.Nodes.Add(tnAdd);
                       }
                     }
                 }
            }
            catch (System.Exception ex)
            {   
                MessageBox.Show("Error =" + ex.Message);
            }


         return 1;
        }




        //
        // ФИО и ДАТЫ РОЖДЕНИЯ И СМЕРТИ
        private string strNodeFIO(System.Data.DataRowView dr)
        {
            // Builds the '$'-separated text for one working row and returns '!' when poiskFIO
            // hides the husband, wife or single person.
            string stZamk = "";

            string Wife;
            string Husb;
            string Fin;
            string RetW;
            string RetH;
            string dtRodWif = string.Empty;
            string dtSmertWif = string.Empty;

            // A name with ';' after its first character (poiskFIO's marker) turns stZamk into the
            // junction marker.
            Wife = poiskFIO(dr["wife"].ToString());
            if (Wife.IndexOf(";") >0) stZamk =";";


            string Wife1 = Wife + " " + sDataRS;

             // poiskFIO overwrites the date fields, so the wife's dates are copied here, before
             // the husband's lookup replaces them.
             dtRodWif = sDataR;
             dtSmertWif = sDataS;

            Husb = poiskFIO(dr["husb"].ToString());
            if (Husb.IndexOf(";") > 0) stZamk = ";";

            string Husb1 = Husb + " " + sDataRS;

            // Details order: husband|wife|husband birth|husband death|wife birth|wife death.
            RetH = Husb + "|" + Wife + "|" + sDataR + "|" + sDataS + "|" + dtRodWif + "|" + dtSmertWif;

            // A hidden person comes back as the bare '!', which is shorter than 3 characters.
            if (Husb.Length < 3)
                if (Husb.IndexOf("!") >= 0) return "!";

            if (Wife.Length < 3)
                if (Wife.IndexOf("!") >= 0) return "!";

            // When the row belongs to the wife, she is listed first in both texts, so each node
            // leads with its own person.
            if (dr["pers"].ToString().Trim() == dr["wife"].ToString().Trim()) // меняем местами
            {
                RetW = Wife1 + " + " + Husb1;
 
                RetH = Wife + "|" + Husb + "|" + dtRodWif + "|" + dtSmertWif + "|" + sDataR + "|" + sDataS;
            }
            else  // без изменений
            {
                RetW = Husb1 + " + " + Wife1;
            }



            // A row without a partner shows only the pers person; its details hold a blank partner
            // name and zero partner dates.
            if (dr["husb"].ToString().Trim() == "0" || dr["wife"].ToString().Trim() == "0") 
            {
                Husb = poiskFIO(dr["pers"].ToString());
                if (Husb.IndexOf("!") >= 0) return "!";

                RetW = Husb + " " + sDataRS;
                RetH = Husb + "| |" + sDataR + "|" + sDataS + " |0|0 ";
            }

           
            // For pers 12 with husband 12 and wife 15 the result has the shape '<husband> <dates>
            // + <wife> <dates>$<details>$12$15$0$', with ';' after the last '$' for a junction.
            Fin = RetW.Trim() + "$" + RetH + "$";
            Fin = Fin + dr["pers"].ToString().Trim() + "$";




            // The fourth part is the partner of pers: the wife when pers is the husband, otherwise
            // the husband, which is 0 in a single row.
            if (dr["pers"].ToString().Trim() == dr["husb"].ToString().Trim())
                Fin = Fin + dr["wife"].ToString().Trim() + "$0";
            else
                Fin = Fin + dr["husb"].ToString().Trim() + "$0";

            // stZamk is never '0', so a trailing '$' is always added and ';' follows it only for a
            // junction.
            if (stZamk.Trim() != "0") Fin = Fin + "$" + stZamk;

            return Fin;
        }
        //
        // проверка и подготовка ДАТЫ
        private string stringDate(string tDate)
        {
            // Returns the first run of four digits in a date text, prefixed with '~' when the text
            // contains '??', or '0' when there is none, which includes any text shorter than 4.
            // Examples: '12.03.1850' gives '1850'; '??.05.1901' gives '~1901'.
            string str11 = "";
            if (tDate.IndexOf("??") >= 0) { str11 = "~"; }

            for (int i = 0; i < tDate.Length - 3; i++)
            {
                bool isNumeric = false;
                string strTDat = tDate.Substring(i, 4);
                // With ^ and $ the pattern matches only when all four characters are digits, so
                // any match means a year.
                Regex number = new Regex(@"^\d*$");
                foreach (Match match in number.Matches(strTDat))
                {
                    isNumeric = true;
                }
              
                if (isNumeric)
                {
                    return str11 + strTDat;
                }
            }
            return "0";
        }

        //
        // ПРОВЕРКА НА ЦИФРУ
        public string proverkaNaCifru(string s)
        {
            // Returns s unchanged when every character is a digit and '0' for empty or any other
            // text: '12' stays '12', while ' 12' or '-3' give '0', so callers trim first.
            if (s == string.Empty) return "0";

            Regex number = new Regex(@"^\d*$");
            bool isNumeric = false;
            foreach (Match match in number.Matches(s))
            {
                isNumeric = true;
            }

            if (isNumeric) return s;
            return "0";
        }

        //
        // ФОРМИРОВАНИЕ ДЕРЕВА
        public DataView FormirovanieDreva(string sPutBaz, DataTable dtTbl, int korrAdmin, int Prg)
        {
            // Builds the working table and ranks it with up to two walks over the family graph
            // (Prg 1 or 2), then returns a view sorted by nomer and sets smenaClass.giKod. Besides
            // reading, it can insert semja rows through poiskBrak.
            sPutBaza = sPutBaz;
            sTekKodLang = smenaClass.gKodLang;
            // выбор варианта формирования
            int sel = Prg;
            	
            // Only person and parent codes are needed here; names come later through poiskFIO.
            sSql = "SELECT id,Kod,id_Otec,id_Mat,Nick FROM persona";
           
            sqliteclass sq = new sqliteclass();

            DataSet ds = sq.iSQLiteTabData(sPutBaza, sSql, "persona");


            //--- создаем таблицу для формирования рабочего массива с нужными колонками
            int minRanzir = 0;
            // One row per person per family: pers is the person, husb and wife the couple, semja
            // the family Kod; ranzir is the rank, priz the founder mark, rod the parent-family
            // link, vibr the last walk that handled the row, nomer the visit order and cross the
            // partner-with-parents mark.
            DataTable tblNew = new DataTable();
            tblNew.Columns.Add("ranzir", typeof(int));	//0
            tblNew.Columns.Add("pers", typeof(int));	//1
            tblNew.Columns.Add("husb", typeof(int));	//2
            tblNew.Columns.Add("wife", typeof(int));	//3
            tblNew.Columns.Add("priz", typeof(int));	//4
            tblNew.Columns.Add("semja", typeof(int));	//5
            tblNew.Columns.Add("rod", typeof(int));		//6
            tblNew.Columns.Add("vibr", typeof(int));		//7
            tblNew.Columns.Add("otec", typeof(int));		//8
            tblNew.Columns.Add("mat", typeof(int));		//9
            tblNew.Columns.Add("nomer", typeof(int));		//10
            tblNew.Columns.Add("cross", typeof(int));		//11

            //...ЗАПОЛНЕНИЕ ТАБЛИЦЫ общего вида  
            int iKod;
            // These locals hide the iOtec and iMat fields, so the poiskFIO calls made inside
            // poiskBrak don't change them.
            int iOtec;
            int iMat;
            bool flag = true;
            foreach (DataRow dr in ds.Tables["persona"].Rows)
            {
                iKod = Convert.ToInt32(proverkaNaCifru(dr["Kod"].ToString().Trim()));
                iOtec = Convert.ToInt32(proverkaNaCifru(dr["id_Otec"].ToString().Trim()));
                iMat = Convert.ToInt32(proverkaNaCifru(dr["id_Mat"].ToString().Trim()));

                flag = true; // для формирования одиноких

                int ii = 0;
                // Runs first so that missing family rows for this person's children exist before
                // poiskSemja reads the semja table.
                poiskBrak(dr["Kod"].ToString().Trim());


                // poiskSemja returns '0|kod*0|...' and leaves each family's husband and wife in
                // stekAb in the same order, so entry k after the leading '0' uses stekAb[2k-2] and
                // stekAb[2k-1]; ii follows that pair.
                string[] arr1 = poiskSemja(dr["Kod"].ToString().Trim(), 0).Split('|');
                foreach (string sms in arr1)
                {
                    if (sms.Trim() == "0") continue;

                    string[] arr = sms.Split('*');

                    if (stekAb[ii] == 0 && stekAb[ii+1] == 0) continue;
                  
                    // 5000 and 100000 are starting values: pass 1 overwrites ranzir for the rows
                    // it reaches and pass 2 replaces nomer 100000 with the visit order.
                    tblNew.Rows.Add(
                         new object[] { 
						    5000,
						    iKod,
						    stekAb[ii],
						    stekAb[ii + 1],
						    0,
						    Convert.ToInt32(arr[0].Trim()),
						    0,
						    0,
						    iOtec,
						    iMat,
                            100000, 
                            0 });

                    ii = ii + 2;
                    flag = false;

                }

                    // A person for whom no family row was added still gets one row with zero
                    // partners and family.
                    if (flag) tblNew.Rows.Add(
                        new object[] { 
						5000,
						iKod,
						0,
						0,
						0,
						0,
						0,
						0,
						iOtec,
						iMat,
                        100000, 
                        0 });
                }
            //
            ds = null;


            //формируем таблицу PERS-WIFE (iF)
            // сортируем таблицу по-PERS (в iF)



            DataView dv = new DataView(tblNew, "", "pers", DataViewRowState.CurrentRows);
            tblNew = null;





            // вспомогательные переменные
            int iRet;
            int iMin;
            int iMax;
            int iFlag;
            int iLevel;
            int iLevel1;
            int iStop;
            int iOffs;
            int iXz;
            int kolZap;
            int iNomer;
            int Cross;
            int[] arrMax;
            int[] arrNum;

            // итд
            iRet = 0;
            iMin = 0;
            iMax = 0;
            iFlag = 1;
            iLevel = 0;
            iLevel1 = 0;
            // iStop sizes the parentless-person arrays arrMax and arrNum at 500 used slots; iOffs
            // caps stekRodonachal at 1000 entries and sets kolStek to 999.
            iStop = 500;
            iOffs = 1000;
            tekRodonachalnik = 0;
            arrMax = new int[iStop + 2];
            arrNum = new int[iStop + 2];
            int iKod1 = 0;
            int iKod2 = 0;
            // Pass 1 (iLevel 1) sets ranks: the first person gets 500, spouses the same rank,
            // parents one less, children one more. Pass 2 (iLevel 2) restarts from each parentless
            // person, lowest rank first, to number rows and link children to families. sel limits
            // how many passes run.
            for (int i = 0; i < 3; i++)  //FOR по кругам сначала и по ветвям справа (2)
            {
                iLevel++;

                if (iLevel > sel) { break; }

                // итд: по умолчанию
                iKod1 = 500; // стартовый ранжир
                iRet = 0;
                iMin = 9000;
                iMax = 0;
                iNomer = 0;
                tekStek = 0;
                kolStek = iOffs - 1;
                // стек ветвей разрывов графа
                tekRodonachalnik = 0;


                // восстановление стека разрывов графа, для расчета с левой ветви
                if (iLevel == 2)
                {
                    // The parentless persons collected in pass 1 are copied from the end of
                    // arrNum, so arrNum[0], the lowest rank, lands on top and is popped first.
                    // This has to come before the reset loop below, which clears arrNum.
                    for (int l = 0; l < iStop; l++)
                    {
                        if (arrNum[iStop - 1 - l] < 1) { continue; }
                        stekRodonachal[tekRodonachalnik] = arrNum[iStop - 1 - l];
                        tekRodonachalnik++;
                    }
                }
                // итд: инициализация
                for (int l = 0; l < iStop + 2; l++)
                {
                    // 100000 marks an empty slot; it is larger than the ranks the walk assigns, so
                    // the insertion below stops at it.
                    arrMax[l] = 100000;
                    arrNum[l] = 0;
                }

                // flags turns false once the stack loop starts and the next ind iteration then
                // breaks, so only the first row in pers order starts a walk. flags1 stays true
                // until a person other than that row's pers is popped.
                bool flags = true;
                bool flags1 = true;
                iLevel1 = iLevel;
                DataRowView[] drv;

                kolZap = dv.Count;
                for (int ind = 0; ind < kolZap; ind++)
                {
                    string strSemja;
                    string strOtec;
                    string strMat;
                    int iPersP;
                    


                    strSemja = string.Empty;
                    strOtec = string.Empty;
                    strMat = string.Empty;

                    

                    string strPers = dv[ind]["pers"].ToString();

                    iPersP = Convert.ToInt32(strPers.Trim());


                    // для формирования стэка старта = родоначальник
                    if (iLevel == 1)
                    {
                        // Pass 1 seeds the stack with this row's person.
                        if (tekStek < kolStek)
                        {
                            stekAb[tekStek] = Convert.ToInt32(dv[ind]["pers"].ToString().Trim());
                            tekStek++;
                        }

                    }

                    iXz = iKod1;
                    if (flags == false)
                    {
                        break;
                    }


                    // по извлечению конкретной персоны
                   while (tekStek < kolStek)
                    {
                        flags = false;
                        // When stekAb is empty, the next person from stekRodonachal starts a new
                        // walk. In pass 2 each such start raises iXz, the rank written to rows,
                        // and iLevel1, so rows handled in an earlier walk (vibr below the new
                        // iLevel1) can be handled again. Example: the first start gives rank 501
                        // and iLevel1 3.
                        if (tekStek < 1) // так как новый родоначальник
                        {
                            if (tekRodonachalnik > 0)
                            {
                                tekRodonachalnik--;
                                stekAb[0] = stekRodonachal[tekRodonachalnik];
                                tekStek = 1;
                                // определялось ранее...
                                if (iLevel == 2)
                                {
                                    iXz++;
                                    iLevel1++;
                                }
                            }
                        }
                        // Both stacks are empty, so the walk ends.
                        if (tekStek < 1) break;

                        tekStek--;
                        strSemja = "0";
                        strOtec = "0";
                        strMat = "0";
                        
                        string str;
                        str = stekAb[tekStek].ToString().Trim();
                        iFlag = 1;
                        Cross = 0;
    

                        if (str.Trim() != strPers.Trim()) flags1 = false;

                        // dv is sorted by pers, so this returns every family row of the popped
                        // person.
                        drv = dv.FindRows(str);
                        if (drv.Length < 1) continue;
              

                        // обработка собственно записи
                        foreach (DataRowView drk in drv)
                        {
                            // vibr at or above iLevel1 means the row was already handled in this
                            // walk.
                            if (Convert.ToInt32(drk["vibr"].ToString().Trim()) >= iLevel1) continue;



                            // ИТД: прекращение формирования !!!
                            if (str.Trim() != drk["pers"].ToString().Trim()) continue;




                            strSemja = drk["semja"].ToString().Trim();
                            strOtec = drk["otec"].ToString().Trim();
                            strMat = drk["mat"].ToString().Trim();
                            //
                            drk["vibr"] = iLevel1.ToString().Trim();
                            iNomer++;

                            // контроль ПЕРВИЧНОСТИ
                            iKod2 = Convert.ToInt32(drk["nomer"].ToString().Trim());
                            if (iLevel == 2)
                            {
                                if (iKod2 == 100000) drk["nomer"] = iNomer.ToString().Trim();
                                drk["ranzir"] = iXz.ToString().Trim();
                            }





                            // СБОР ИНФОРМАЦИИ - ЦЕНТРАЛЬНЫЙ БЛОК

                            // по новой выбираем муж-жена и др. из уже сформированной таблицы (та ещё возня...)
                            string strWivesHusb;
                            
                            strWivesHusb = drk["wife"].ToString().Trim();

                            // меняем супругов местами, чтобы не было перекоса в пользу мужа...
                            if (str.Trim() == drk["wife"].ToString().Trim()) strWivesHusb = drk["husb"].ToString().Trim();

                            


                            // формирование массива ранжиров вправо от старта (iLevel = 1)
                            if (iLevel == 1)
                            {
                                // In pass 1 a row's rank comes from what a relative wrote into
                                // ranzir earlier (5000 if nobody did); the first person is pinned
                                // to 500.
                                iXz = Convert.ToInt32(drk["ranzir"].ToString().Trim());
                                if (flags1) // синхронизируем старт
                                {
                                    iXz = iKod1;
                                    drk["ranzir"] = iXz.ToString().Trim();
                                }




                                if (iXz > 0)
                                {
                                    if (iXz < iMin) iMin = iXz;
                                    if (iXz > iMax) iMax = iXz;
                                }

                                if (strWivesHusb.Trim() != "0")
                                {
                                    // Only spouse rows never handled in any pass (vibr 0) are
                                    // taken: they get the same rank, the spouse is pushed once
                                    // onto stekAb and also recorded in stekRodonachal for a later
                                    // walk. Both rows get cross 1 when that spouse has a family
                                    // and both parents.
                                    if (tekStek < kolStek)
                                    {
                                        DataRowView[] drv1;
                                        drv1 = dv.FindRows(strWivesHusb);
                                        if (drv1.Length > 0)
                                        {
                                            bool flag1 = true;
                                            foreach (DataRowView drk1 in drv1)
                                            {
                                                if (drk1["vibr"].ToString().Trim() != "0") continue;

                                                if (strWivesHusb.Trim() != drk1["pers"].ToString().Trim()) continue;
                                                iPersP = Convert.ToInt32(strWivesHusb.Trim());
                                                //
                                                Cross = Convert.ToInt32(drk1["semja"].ToString().Trim());
                                                if (drk1["otec"].ToString().Trim() == "0" || drk1["mat"].ToString().Trim() == "0") Cross = 0;
                                                if (Cross > 0)
                                                {
                                                    drk1["cross"] = iFlag.ToString().Trim();
                                                    drk["cross"] = iFlag.ToString().Trim();
                                                }
                                                drk1["ranzir"] = iXz.ToString().Trim();
                                                //
                                                if (tekStek < kolStek && flag1 == true)
                                                {
                                                    stekAb[tekStek] = iPersP;
                                                    tekStek++;

                                                    // для формирования стэка старта = родоначальник
                                                    if (tekRodonachalnik < iOffs)
                                                    {
                                                        stekRodonachal[tekRodonachalnik] = iPersP;
                                                        tekRodonachalnik++;
                                                    }
                                                    //
                                                }
                                                // для синхронизации отсечки старта
                                                flag1 = false;
                                            }
                                        }
                                    }
                                }


                                // сравнение корректировочной (double) и нонимального ранжира = коррект. флага
                                if (strOtec.Trim() == "0" && strMat.Trim() == "0")
                                {
                                    // A parentless person whose rank is not above iMax is inserted
                                    // into arrMax and arrNum, kept ascending by rank: slots l to
                                    // 498 shift right by one and the new entry goes to slot l.
                                    // Example: ranks [498, 500, 100000, ...] and a new 499 give
                                    // [498, 499, 500, 100000, ...]; the value in slot 499 is
                                    // overwritten.
                                    int iiR = iMax - iXz;
                                    if (iiR >= 0)
                                    {
                                        int ii5 = 0;
                                        for (int l = 0; l < iStop; l++)
                                        {
                                            if (iXz < arrMax[l])
                                            {
                                                for (int m = 0; m < iStop - 1; m++)
                                                {
                                                    ii5 = (iStop - 2) - m;
                                                    if (ii5 < l) break;
                                                    arrMax[(iStop - 1) - m] = arrMax[ii5];
                                                    arrNum[(iStop - 1) - m] = arrNum[ii5];
                                                }

                                                arrMax[l] = iXz;
                                                arrNum[l] = Convert.ToInt32(str.Trim());
                                                break;
                                            }
                                        }
                                    }
                                }

                     

 

                                // Mother: each of her unhandled rows gets rank iXz - 1 and she is
                                // pushed once; the father block below does the same with the same
                                // rank.
                                if (strMat.Trim() != "0")
                                {
                                    DataRowView[] drv1;
                                    drv1 = dv.FindRows(strMat.Trim());
                                    if (drv1.Length > 0)
                                    {
                                        bool flag1 = true;
                                        foreach (DataRowView drk1 in drv1)
                                        {
                                            int iVibr = Convert.ToInt32(drk1["vibr"].ToString().Trim());

                                            if (iVibr >= iLevel1) continue;
                                            if (tekStek < kolStek && flag1 == true)
                                            {
                                                stekAb[tekStek] = Convert.ToInt32(drk1["pers"].ToString().Trim());
                                                tekStek++;
                                            }

                                            iKod2 = iXz - 1;



                                            flag1 = false;
                                            if (iKod2 < iMin) iMin = iKod2;
                                            drk1["ranzir"] = iKod2.ToString().Trim();
                                        }
                                    }
                                }



                                if (strOtec.Trim() != "0")
                                {
                                    DataRowView[] drv1;
                                    drv1 = dv.FindRows(strOtec.Trim());
                                    if (drv1.Length > 0)
                                    {
                                        bool flag1 = true;
                                        foreach (DataRowView drk1 in drv1)
                                        {
                                            int iVibr = Convert.ToInt32(drk1["vibr"].ToString().Trim());

                                            if (iVibr >= iLevel1) continue;
                                            if (tekStek < kolStek && flag1 == true)
                                            {
                                                stekAb[tekStek] = Convert.ToInt32(drk1["pers"].ToString().Trim());
                                                tekStek++;
                                            }

                                            iKod2 = iXz - 1;
                                            flag1 = false;
                                            if (iKod2 < iMin) iMin = iKod2;
                                            drk1["ranzir"] = iKod2.ToString().Trim();
                                        }
                                    }
                                }
                            }
                            //
                            // добавляем детей-потомков уровня ни +1, если производился показ этой ветви, выводим (iFlag = 1) в противном случае (iFlag = 0)

                            int ik1 = 0;
                            // Children common to this row's husband and wife, handled in both
                            // passes; the leading '0' of the returned list is skipped.
                            string strOtc = poiskDety(drk["husb"].ToString().Trim(), drk["wife"].ToString().Trim()); //выбираем деток



                            string[] arr = strOtc.Split('|'); 
                            foreach (string str1  in arr) //формиуем общий список потомков, который выбран = iFlag
                            {
                                if (str1.Trim() == "0") continue;

                                DataRowView[] drv1;
                                drv1 = dv.FindRows(str1);
                                if (drv1.Length > 0)
                                {
                                    bool flag1 = true;
                                    foreach (DataRowView drk1 in drv1)
                                    {
                                        int iVibr = Convert.ToInt32(drk1["vibr"].ToString().Trim());

                                        if (iVibr >= iLevel1) continue;
                                        // For each unhandled row of a child: pass 1 gives it rank
                                        // iXz + 1; pass 2 links it to this family by setting its
                                        // rod to strSemja and marks this row as a founder with
                                        // priz 99999, but only if the child had no link yet, so
                                        // the first family to reach a child keeps it.
                                        if (tekStek < kolStek)
                                        {
                                            drk["vibr"] = iLevel1.ToString().Trim();

                                            //привязка к формированию массива ранжиров
                                            if (iLevel == 1)
                                            {
                                                iKod2 = iXz + 1;
                                                if (iKod2 > iMax) iMax = iKod2;
                                                ik1++;
                                                drk1["ranzir"] = iKod2.ToString().Trim();
                                            }

                                            // формирование первоочередности
                                            if (iLevel == 2)
                                            {
                                                if (drk1["rod"].ToString().Trim() == "0")
                                                {
                                                    drk["priz"] = "99999";
                                                    drk1["rod"] = strSemja.Trim();
                                                }
                                            }

                                           

                                            if (tekStek < kolStek && flag1 == true)
                                            {
                                                stekAb[tekStek] = Convert.ToInt32(drk1["pers"].ToString().Trim());
                                                tekStek++;
                                            }

                                            // iRet counts child rows, not child persons: a child
                                            // with two family rows counts twice.
                                            iRet++;
                                            flag1 = false;
                                        }
                                    }
                                }

                            }

                        } // из цикла дата-вывод

                    } // из цикла стека

                    // minRanzir keeps the smallest rank from the last walk; the caller reads it, or the
                    // child count iRet when sel is 1.
                    minRanzir = iMin;
                    iMin = 1000;
                    iMax = 0;
                    tekStek = 0;
                }// формируем таблицу PERS-WIFE - цикл
            }// FOR-по кругам и по ветвям - закрываем цикл

            smenaClass.giKod = minRanzir;
            if (sel == 1)
            {
                smenaClass.giKod = iRet;
            }



            // The returned view is ordered by visit number; rows never numbered in pass 2 keep
            // 100000.
            dv.Sort = "nomer";
           
            sq = null;

            return dv;


        }



        // пополняем кеш фамилии
        private string poiskKorrFIO(string sKodAb, int Par)
        {

            // Returns the FIO of the first dvFIO row with this Kod and Tip '0', or an empty string
            // for Kod '0' or no match. With Par 1 that row's Tip becomes '1', so the same row is
            // not returned again.
            string strNick = "";
            if (sKodAb.Trim() == "0") return strNick;

            DataRowView[] drv;
            drv = dvFIO.FindRows(sKodAb.Trim());
            if (drv.Length > 0)
            {
                foreach (DataRowView drk1 in drv)
                {
                    if (drk1["Kod"].ToString().Trim() == sKodAb.Trim())
                    {
                        if (drk1["Tip"].ToString().Trim() == "0" )
                        {
                            if (Par == 1) drk1["Tip"] = "1";
                            strNick = drk1["FIO"].ToString().Trim();
                            break;
                        }
                    }
                }
            }

            return strNick;
        }



        //
        // ПОИСК ФИО
        private string poiskFIO(string sKodAb)
        {
            // Looks up one person and returns 'Kod.Surname Name Patronymic[markers', '!' when a
            // filter hides the person, or '???' when no row matches. It also sets flPosled, iOtec,
            // iMat, sDataR, sDataS, sDataRS and sDopKodPolz, which callers read right after the
            // call.
            flPosled = false;

            string strRet = "???";
            sDataRS = "";
            sDopKodPolz = "";

            // The code goes into a quoted literal after ekranSql doubles any single quotes.
            sSql =
               "SELECT Kod,id_Otec,id_Mat,Fam,Imj,Otch,Datar,Datas,Nick,Text,Vibor FROM persona WHERE Kod = '" + ekranSql(sKodAb.Trim()) + "';";

  
            sqliteclass sq = new sqliteclass();
            DataRow[] dr = sq.drExecute(sPutBaza, sSql);
            sq = null;

            string strSob1;
            string strOtch;
            string strSob2;
            int iG;


            foreach(DataRow drr in dr)
            {
                if (drr["Kod"].ToString().Trim() == sKodAb.Trim())
                {

                    strOtch = drr["Otch"].ToString().Trim();
                    strSob2 = drr["Nick"].ToString().Trim();
                    // flPosled is set before any filter return, so it holds even for a hidden
                    // partner.
                    if (strSob2.IndexOf(">") >= 0) flPosled = true;


                    if(drr["Otch"].ToString().Trim().IndexOf("NULL") >=0) strOtch="";

                    //
                    // не пускаем этих личностей
                    if (gOgranKorotkVetv == 1)
                        if (strSob2.IndexOf("!") >= 0) return "!";
                    //


                    if(gOgranKorotkVetv == 2)
                        // не пускаем всех родственников личностей
                        if (strSob2.IndexOf(":") >= 0) return "!";
     
 
                    // Albums 1 to 9: a person whose Nick has '@' is hidden unless the Nick also
                    // contains the album digit.
                    if (nomAlbom > 0 && nomAlbom <10)
                    {
                        // не пускаем чужие альбомы
                        if (drr["Nick"].ToString().Trim().IndexOf("@") >= 0)
                            if (drr["Nick"].ToString().Trim().IndexOf(nomAlbom.ToString().Trim()) < 0) return "!";
                    }

                    // выводим кусочек отчества
                    if (strOtch.Length < 3) strOtch = "";

                    iOtec = Convert.ToInt32(proverkaNaCifru(drr["id_Otec"].ToString().Trim()));
                    iMat = Convert.ToInt32(proverkaNaCifru(drr["id_Mat"].ToString().Trim()));

                    sDataR = stringDate(drr["Datar"].ToString().Trim());

                    // отбор личностей, родившихся позже заданного года
                    if (godStop > 800)
                    { 
                        // The '~' of an approximate year is removed first; an unknown year '0'
                        // never exceeds godStop, so undated persons stay.
                        iG = Convert.ToInt32(proverkaNaCifru(sDataR.Replace("~", ""))); 
                        if (iG > godStop) return "!";
                    }

                    sDataS = stringDate(drr["Datas"].ToString().Trim());

                    // доп информация разрешения изменений в FIO, Nick др.
                    sDopKodPolz = "|"+drr["Vibor"].ToString().Trim();




                    string str;
                    // Examples: birth '1850' without death gives '1850 ->'; no birth with death
                    // '1900' gives ' ->1900'; both give '1850 ->1900'; neither leaves it empty.
                    if (sDataR.Trim() == "0")
                    {
                        if (sDataS.Trim() != "0")
                        {
                            sDataRS = " ->" + sDataS;
                        }
                    }
                    else
                    {
                        sDataRS = sDataR + " ->";

                        if (sDataS.Trim() != "0")
                        {
                            sDataRS += sDataS;
                        }
                    }

                    // '[' always follows the name; markers after it are '*' for a Text over 10
                    // characters (mode 1 only), '^' for '*' in Nick, ':' for '#' and ']' for ']'.
                    // A Nick with '#' gives 'Name Patronymic[:'.
                    str = "[";
                    strSob1 = drr["Fam"].ToString().Trim();
                    if(strSob1.Trim().Length <2)strSob1="...";

                    if (gOgranKorotkVetv == 1)
                        if (drr["Text"].ToString().Length > 10) str = str + "*";

                    if (strSob2.IndexOf("*") >= 0) str = str + "^";
                    if (strSob2.IndexOf("#") >= 0) str = str + ":";
                    if (strSob2.IndexOf("]") >= 0) str = str + "]";

                    strSob2 = drr["Imj"].ToString().Trim() + " " + strOtch.Trim() + str;
                    if (strSob2.Trim().Length < 2) strSob2 = "...";

                    // если надо убрать из показа код = loginName
                    if (gBezKoda == 0) 
                        strSob1 = sKodAb.Trim()+"."+strSob1;

                    // In mode 1 a Nick with '^' ends the name with ';', which strNodeFIO turns
                    // into the junction marker that stops a branch.
                    if (gOgranKorotkVetv == 1)
                    {
                        if (drr["Nick"].ToString().Trim().IndexOf("^") >= 0)
                            return strSob1 + " " + strSob2 + ";";
                    }
                  
                    return strSob1 + " " + strSob2;

                }

            }

            // No row with this Kod was found.
            return strRet;
        }





        // семьи-потомки формирование на каждый Kod
        private string  poiskSemja(string sKodAb,int iFl)
        {
            // Returns the person's families as '0|kod*0|kod*0', each Kod once, and pushes each
            // listed family's husband and wife onto stekAb in the same order. Families whose
            // partner has '>' in Nick (flPosled) wait for the second loop, so they come last. iFl
            // 0 empties the stack first, which FormirovanieDreva's index pairing needs.
            string strRet = "0";
            if (iFl == 0) tekStek = 0;

            sqliteclass sq = new sqliteclass();


            sSql =
               "SELECT id,Kod,Husb,Wife FROM semja WHERE Husb = '" + ekranSql(sKodAb.Trim()) + "' OR Wife = '" + ekranSql(sKodAb.Trim()) + "';";

            DataRow[] dr = sq.drExecute(sPutBaza, sSql);
            

             
             foreach (DataRow drr in dr)
             {
                if (drr["Husb"].ToString().Trim() == sKodAb.Trim() || drr["Wife"].ToString().Trim() == sKodAb.Trim())
                {
                    flPosled = false;

                    string ss = drr["Wife"].ToString().Trim();
                    if (sKodAb.Trim() == drr["Wife"].ToString().Trim()) ss = drr["Husb"].ToString().Trim();
                    // Called only for the flPosled it sets; the returned name is not used.
                    poiskFIO(ss);

                    // The '|' and '*' around the Kod keep 1 from matching 11.
                    if(strRet.Trim().IndexOf("|"+drr["Kod"].ToString().Trim()+"*") >=0) continue;
 
                    if (flPosled == false)
                    {
                        strRet = strRet + "|" + drr["Kod"].ToString().Trim() + "*0";
        
                        
                        if (tekStek < kolStek)
                        {
                            stekAb[tekStek] = Convert.ToInt32(drr["Husb"].ToString().Trim());
                            tekStek++;
                        }
                     
       


                        if (tekStek < kolStek)
                        {
                            stekAb[tekStek] = Convert.ToInt32(drr["Wife"].ToString().Trim());
                            tekStek++;
                        }
                    }
                }
             }


             foreach (DataRow drr in dr)
             {
                 if (drr["Husb"].ToString().Trim() == sKodAb.Trim() || drr["Wife"].ToString().Trim() == sKodAb.Trim())
                 {

                     if (strRet.Trim().IndexOf("|" + drr["Kod"].ToString().Trim() + "*") >= 0) continue;


                     strRet = strRet + "|"+drr["Kod"].ToString().Trim()+"*0";


                     if (tekStek < kolStek)
                     {
                         stekAb[tekStek] = Convert.ToInt32(drr["Husb"].ToString().Trim());
                         tekStek++;
                     }
                     
       


                     if (tekStek < kolStek)
                     {
                         stekAb[tekStek] = Convert.ToInt32(drr["Wife"].ToString().Trim());
                         tekStek++;
                     }
                 }
             }


            sq = null;
            return strRet;
        }






        //поиск и пополнение Семья для conflict Родитель без семьи
        private int poiskBrak(string sKodAb)
       {

            // For every person whose father or mother is sKodAb, looks in semja for a row with
            // exactly that husband and wife and inserts one under the next free Kod when none
            // exists. The table is queried again for each child, so a second child of the same
            // pair finds a row inserted for the first. Returns 1 when at least one insert was
            // attempted, else 0.
            int iRetIns = 0;

            sqliteclass sq = new sqliteclass();

            sSql =
                "SELECT id,Kod,id_Otec,id_Mat FROM persona WHERE id_Otec = '" + ekranSql(sKodAb.Trim()) + "' OR id_Mat = '" + ekranSql(sKodAb.Trim()) + "';";

            DataRow[] dr = sq.drExecute(sPutBaza, sSql);

            foreach (DataRow drr in dr)
            {
                bool flag = true;

                sSql =
                   "SELECT * FROM semja WHERE Husb = '" + ekranSql(drr["id_Otec"].ToString().Trim()) + "' AND Wife = '" + ekranSql(drr["id_Mat"].ToString().Trim()) + "';";

                DataRow[] dr1 = sq.drExecute(sPutBaza, sSql);

                foreach (DataRow drr1 in dr1)
                {
                    if (drr1["Husb"].ToString().Trim() == drr["id_Otec"].ToString().Trim() && drr1["Wife"].ToString().Trim() == drr["id_Mat"].ToString().Trim())
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    // nomerIdKod runs before each insert, so the new Kod accounts for rows added
                    // in earlier iterations.
                    int iKodSem = nomerIdKod("semja");
                    iRetIns = 1;
                    semjaINSERT(drr["id_Otec"].ToString().Trim(), drr["id_Mat"].ToString().Trim(), iKodSem);
                }
            }
            sq = null;
            return iRetIns;
        }



        // INSERT-семья самостоятельно
        private int semjaINSERT(string Husb,string Wife, int iKD)
        {
            // Nothing is inserted when both partners are '0'; a single missing partner is allowed.
            if(Husb.Trim() == "0" && Wife.Trim() =="0") return 0;
 
            sqliteclass sq = new sqliteclass();

            sKodSemja = "0";

            // Vibor layout is '|husb|old or new|wife|old or new|Kod|user'; a partner is 'new' when
            // that partner's own Vibor contains '|user|'. Example: husband 12, wife 15, Kod 7,
            // user 3, and only the husband's Vibor containing '|3|', give '|12|new|15|old|7|3'.
            string strCreate = "|";

            strCreate = strCreate + Husb.Trim() + "|"; 
            string strHver = "old";

            string strPolz = smenaClass.gsKodPolz.Trim();

            // poiskFIO runs here for the sDopKodPolz value it sets for this partner.
            poiskFIO(Husb.Trim() );
            if (sDopKodPolz.Trim().IndexOf("|" + strPolz.Trim() + "|") >= 0) strHver = "new";

            strCreate = strCreate + strHver.Trim() + "|";
            string strWver = "old";

            strCreate = strCreate + Wife.Trim() + "|";

            poiskFIO(Wife.Trim());
            if (sDopKodPolz.Trim().IndexOf("|" + strPolz.Trim() + "|") >= 0) strWver = "new";

            strCreate = strCreate + strWver.Trim() + "|";
            strCreate = strCreate + iKD.ToString().Trim() + "|";
       

            strCreate = strCreate + strPolz.Trim();


 
            sSql = "INSERT INTO semja (Kod,Husb,Wife,Vibor) values ('" +
                             iKD.ToString().Trim() + "','" +
							 ekranSql(Husb.Trim()) + "','" +
							 ekranSql(Wife.Trim()) + "','" +
                             ekranSql(strCreate.Trim()) + "');";
            
            // A zero result counts as failure: sKodSemja stays '0' and 0 is returned.
            if (sq.iExecuteNonQuery(sPutBaza, sSql, 1) == 0)
            {
                sq = null;
                return 0;
            }

           

            sq = null;
            sKodSemja = "" + iKD.ToString().Trim();
            return 1;
        }



        //
        // СОСТАВЛЕНИЕ НОМЕРА КОДА доступного (если он кем-то занят в таблице)
        private int nomerIdKod(string sTablica)
        {
            // Returns the smallest positive Kod not used in semja, or in persona when sTablica is
            // 'persona', scanning codes in query order. Examples: 1, 2, 4 give 3; 1, 2, 3 give 4;
            // an empty table gives 1; a first code of 3 gives 1.
            sqliteclass sq = new sqliteclass();

            int ii = 0;

            int iKod = 0;
            sSql ="SELECT id,Kod FROM semja ORDER BY Kod;";

            if(sTablica.Trim() == "persona") sSql ="SELECT id,Kod FROM persona ORDER BY Kod;";

            DataRow[] dr = sq.drExecute(sPutBaza, sSql);
            sq = null;

            foreach (DataRow drr in dr)
            {

                iKod = Convert.ToInt32(drr["Kod"].ToString().Trim());
                // A code more than one above the previous one marks a gap; equal codes in a row
                // leave ii unchanged and create none.
                if (ii + 1 < iKod)
                {
                    return (ii + 1);
                }
                ii = Convert.ToInt32(drr["Kod"].ToString().Trim());
            }

            return (iKod + 1);
        }

        //
        // ПОИСК ДЕТЕЙ ОБЩИХ
        private string poiskDety(string sHsb,string sWif)
        {
            // Returns a couple's shared children as '0|kod|kod', or '0' when both codes are '0'.
            // At most one child whose Nick contains '<' is included, and it comes first; all
            // children without '<' follow in query order.
            string strRet = "0";

            if (sHsb.Trim() == "0" && sWif.Trim() == "0") return strRet;

            sqliteclass sq = new sqliteclass();

            sSql ="SELECT id,Kod,id_Otec,id_Mat,Nick FROM persona WHERE id_Otec = '"+ekranSql(sHsb.Trim())+"' AND id_Mat = '"+ekranSql(sWif.Trim()) +"';";
            
            DataRow[] dr = sq.drExecute(sPutBaza, sSql);
            
            foreach (DataRow drr in dr)
            {
                if (drr["Nick"].ToString().Trim().IndexOf("<") >= 0)
                {
                   strRet = strRet +"|"+ drr["Kod"].ToString().Trim();
                    break;
                }
            }

            foreach (DataRow drr in dr)
            {
                if (drr["Nick"].ToString().Trim().IndexOf("<") < 0) strRet = strRet + "|" + drr["Kod"].ToString().Trim();
            }

            sq = null;
            return strRet;
        }



        //
        // ЭКРАНИРОВАНИЕ КАВЫЧЕК ДЛЯ SQL
        private string ekranSql(string s)
        {
            // Doubles single quotes so a value stays inside a '...' SQL literal: ab'c becomes
            // ab''c.
            return s.Replace("'", "''");
        }



        //
        // ПЕРЕВОД СЛОВ *************************
        private string sUlg(string sbKod)
        {
            // Looks up the text for a phrase code in the language sTekKodLang, which
            // FormirovanieDreva sets, so it is called after that method; a new ustLang is created
            // for each call.
            string strRet = string.Empty;
            ulg = new ustLang();
            strRet = ulg.uLang(sbKod.Trim(), sTekKodLang).Trim();
            ulg = null;
            return strRet;
        }
    }

}
