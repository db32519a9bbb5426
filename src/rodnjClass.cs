using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace MelraRen
{
    class ustLang
    {
        /// <summary>        
        /// <param name="sKodLan">Код</param>
        /// <param name="sTipLan">Тип языка</param>
        public string uLang(string sKodLan, string sTipLan)
        {
            string sPutBaza = Path.Combine(Application.StartupPath, "seans_lang.db3");
            // Only the trimmed code is compared when rows are matched below; the query itself also
            // sends the trimmed code, so a row whose stored Kod has surrounding spaces is still
            // accepted only if the SQL equality already matched it.
            string sKodl = sKodLan.Trim();
            // Both values pass through sqlText, so a quote inside a code or language name is
            // doubled and stays inside the literal instead of ending it.
            string sSql = "SELECT * FROM langtext WHERE Kod = '" + sqlText(sKodLan.Trim()) + "' AND Tip = '" + sqlText(sTipLan.Trim()) + "'";
            string sNameUlg = "";
            mydb = new sqliteclass();
            DataRow[] dr = mydb.drExecute(sPutBaza, sSql);
            if (dr != null)
            {
                foreach (DataRow row in dr)
                {
                    // The first row whose trimmed Tip and Kod both match wins; later duplicates
                    // for the same code and language are never read.
                    if (row["Tip"].ToString().Trim() == sTipLan.Trim() && row["Kod"].ToString().Trim() == sKodl.Trim())
                    {
                        sNameUlg = row["Name"].ToString().Trim();
                        mydb = null; return sNameUlg;
                    }
                }
            }
            // When no row matches, or drExecute returns null, the result is an empty string, so
            // callers build messages with an empty text rather than failing.
            mydb = null; return sNameUlg;            
        }

        // Экранирование значения для строкового литерала SQL
        private static string sqlText(string s)
        {
            // Doubling each single quote is the SQL rule for a quote inside a string literal, for
            // example O'Neil becomes O''Neil.
            return s.Replace("'", "''");
        }

        sqliteclass mydb = null;
    }

    /// <summary>
    /// All state lives in instance fields shared between the public methods and the helpers, so the
    /// helpers report their results through ssPar1, ssPar2, ssSex, ssTemp and sKodSemja rather than
    /// return values; one instance must not be used from two calls at once.
    /// </summary>
    class rodnjClass
    {
        // ЗАПИСЬ РОДства (РебенокОтец|РебенокМать) или БРАКа Мужа|Жены!
        // ЗАПИСЬ Отец|Мать или Мужа|Жены ПРИ ПРОВЕРКЕ !!!

        // *************** БЛОК Инициализации Переменных *****************
        string sPutBaza = string.Empty;
        string sSql = string.Empty;
        string sNzvBaza = string.Empty;
        string sTekBaza = string.Empty;
        ustLang ulg = null;
        string sTekKodLang = string.Empty;
        string sTekLang = string.Empty;
        // *************** /БЛОК Переменных *******************************
        public rodnjClass()
        {
        }
        
        // ************************** ДОБАВЛЕНИЕ РОДства----ДО!!!!! *************** 
        // Tip=1 Родство с Отцом, Tip=2 с Матерью, Tip=3 Дети - Мужа, Tip=4 Дети - Жены, Tip=5 Брак только+родители, Tip=6 БРАК только
        // Tip=7 Обнуление родство,
        // Tip=8 переделка родства - используется для ЗАНЯТИЯ ЧУЖОГО МЕСТА пересадкой сначала во временную пару солнца 8888888
        
        string sKodAbon = "";
        string sKodAbonNew = "";

        string sKodSemja = "";
        private int ikodSemja = 0;
        string sSexNew = "";

        string ssSoob = "";        

        /// <summary>
        /// Set only when a couple is found by proverkaSEMJA with two arguments, holding the Sex
        /// value of each partner.
        /// </summary>
        string sPolH = "0";
        string sPolW = "0";

        /// <summary>
        /// Scratch outputs overwritten by whichever helper ran last: proverkaPERSON puts father and
        /// mother codes here, proverkaSEMJA with one argument puts family codes, poiskiSEMJA puts
        /// husband and wife codes. Read them immediately after the call that filled them.
        /// </summary>
        string ssPar1 = "";
        string ssPar2 = "";
        string ssSex = "";
        string stSex = "";
        string ssOtec = "";
        string ssMat = "";
        string sOtecNew = "";
        string sMatNew = "";
        /// <summary>
        /// Holds the "|Kod#Hs|Kod#Wf" list built by proverkaSEMJA, or the failed SQL text after a
        /// failed semjaUPDATE.
        /// </summary>
        string ssTemp = "";
        string sDopKodPolz = "";

        /// <summary>        
        /// Прверка данным, если ошибка - СТОП!
        /// </summary>
        /// <param name="sPutBaz">Путь к базе!</param>
        /// <param name="KodAbon">Код персоны с которой истема или Отец при рождении</param>
        /// <param name="Tip">      1.Родство с Отцом,   </summary>
        /// <returns>1 - OK, 0 - Кривые данные</returns>
        public int RodnjProvData(string sPutBaz, string KodAbon, int Tip)
        {
            // The database path is kept in a field because every helper reads sPutBaza instead of
            // taking it as an argument.
            sPutBaza = sPutBaz;
            sKodAbon = KodAbon;
            bool Flag = false;
            int iTip = Tip;
            sTekKodLang = smenaClass.gKodLang; // "rus";
            ssSoob = "Ok";
            int i = 0;
            // The loop runs once; each break jumps to the common exit that publishes ssSoob and
            // returns 0 or 1.
            while (i < 1)
            {
                if (iTip == 7) {   // обнуление
                    break;                }

                // ПРОВЕРКА Персоны
                if ( proverkaPERSON(sKodAbon) == 0) {
                    Flag = true; ssSoob = "1." + sUlg("214") + " : " + sKodAbon;
                    break;
                }
                ssOtec = ssPar1;
                ssMat = ssPar2;
                stSex = ssSex;

                // A "0" father code means the slot is empty; any other value means the person
                // already has a father and Tip 1 is refused.
                if (iTip == 1 && ssOtec != "0") { // ПРОВЕРКА родства с Отцом или Мужем -  занято !
                    // The message shows the code of the father already recorded; Tip 2 shows
                    // the mother's.
                    Flag = true; ssSoob = "2." + sUlg("208") + " : " + ssOtec;
                    break;
                }
                
                if (iTip == 2 && ssMat != "0") { // ПРОВЕРКА родства с Матерью или Женой -  занята !! СМЕНА ДЕТЯМ Мамы
                    Flag = true; ssSoob ="3."+ sUlg("209") + " : " + ssMat;
                    break;
                }

                // For Tip 5 and 6 the person must already have at least one parent recorded,
                // otherwise the check fails.
                if (iTip == 5 || iTip == 6) {  // ПРОВЕРКА не бракосочитались ли ОБА ранее с кем-нибудь
                    if (ssOtec == "0" && ssMat == "0") {
                        Flag = true; ssSoob ="4."+ sUlg("210") + " : " + sKodAbon;
                        break;
                    }
                }
                // ПРОВЕРКА !!!!
                break;
            }
            // The message is published globally even on success, where it is "Ok".
            smenaClass.gSoob = ssSoob;
            if (Flag) {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        // Данные прверены до!
        /// <summary>        
        /// Перепись данных форма ДО или ПОСЛЕ сохранения
        /// </summary>
        /// <param name="sPutBaz">Путь к базе!</param>
        /// <param name="KodAbon">Уже есть в таблице - Выбирается или идет смена родства</summary>
        /// <param name="KodAbonNew">ВСЕГО ДА ОДИН НОВЫЙ</param>
        /// <param name="sKodBrak">Могут быть бракосочетания как усыновления
        /// <param name="Tip">
        /// Tip=1 Родство с Отцом 
        /// Tip=2 с Матерью 
        /// Tip=3 Дети - Мужа 
        /// Tip=4 Дети - Жены 
        /// Tip=5 Брак только+родители 
        /// Tip=6 БРАК только
        /// Tip=7 Обнуление родство,
        /// Tip=8 переделка родства - используется для ЗАНЯТИЯ ЧУЖОГО МЕСТА пересадкой сначала во временную пару солнца 8888888
        /// </params>   
        /// <returns>1 - OK, 0 - Кривые данные</returns>
        public int RodnjFormData(string sPutBaz, string KodAbon, string KodAbonNew, string sKodBrak, int Tip) {
            sPutBaza = sPutBaz;
            sKodAbon = KodAbon;
            sKodAbonNew = KodAbonNew;
            sTekKodLang = smenaClass.gKodLang;
            bool Flag = false;
            ssSoob = "Ok";
            int iTip = Tip;

            int i = 0;
            while (i < 1)
            {
                // обработка возможных ошибок до записи в таблицу родства
                // нумерация для новых семей в случае создания - если дети с отцом и матерью то будет 3 новых и общей семьи отцу - как временной 

                if (iTip == 7)
                    return 1;  // УДАЛЕНИе, возврат пока - не отлажен

                // The free family code is taken before any check, so it reflects the table as it
                // is now; if several inserts happen in one call they would all use this same code.
                int iKodSem = nomerIdKod("semja");

                // The new person is looked up first, then the existing one; the second lookup
                // overwrites ssPar1, ssPar2 and ssSex, which is why each result is copied before
                // the next call.
                if (proverkaPERSON(sKodAbonNew) == 0) {
                    Flag = true; ssSoob = "15." + sUlg("451");
                    break;
                }
                sOtecNew = ssPar1;
                sMatNew = ssPar2;
                sSexNew = ssSex; // МОЖЕТ НЕ нужно пока!

                // ПРОВЕРКА Персоны
                if (proverkaPERSON(sKodAbon) == 0)  {
                    Flag = true; ssSoob = "16." + sUlg("451");
                    break;
                }
                ssOtec = ssPar1;
                ssMat = ssPar2;
                stSex = ssSex;//////!!МОЖЕТ НЕ нужно пока!

                // Начинать со сброса женщины отца или детей - продолжение - общего брака отца с матерью
                if (iTip < 3) {
                    string sTmp = ssMat;
                    if (iTip == 2)
                        sTmp = ssOtec;
                    if (sTmp.Trim() != "0") {  // ЕСТЬ сбрасываемая семья - ее надо скоректировать своим именем
                        // The one-argument proverkaSEMJA also sets sKodSemja to the last family
                        // found, which the single-family branch below uses.
                        int iPrSem = proverkaSEMJA(sTmp);  // участник сброшен - будет =0
                        string sOt = ssPar1;
                        string sMa = ssPar2;
                        // With more than one family the caller's sKodBrak chooses the family to
                        // change, and processing continues as if only that one existed.
                        if (iPrSem > 1)  {   // еще многосемейная - теперь это выбор другой с родством с Ребенком - Отец или Мать
                            sKodSemja = sKodBrak; // код новой семьи нам подсказали из задачи куда Ребенка добавить
                            iPrSem = 1;
                        }

                        // Сброшенная стала сновой
                        if (iPrSem == 1)
                        {    /// СМЕНА МЕСТ в СЕМЬЕ на новое имя
                            // An empty or "0" family code here means no family could be chosen, so
                            // nothing is updated.
                            if (sKodSemja == "0" || sKodSemja == string.Empty)
                            {
                                Flag = true; ssSoob = "20." + sUlg("202") + " : " + sKodSemja;
                                break;
                            }

                            if (iTip == 1)  
                                ssOtec = sKodAbonNew;
                            else
                                ssMat = sKodAbonNew;
                            string sSlugKod = sKodSemja;

                            // Par 0 rewrites both Husb and Wife of the chosen family with the new
                            // pair.
                            if (semjaUPDATE(ssOtec, ssMat, sKodSemja, 0) == 0) 
                            { Flag = true; ssSoob = "21." + sUlg("202") + " : " + sSlugKod;break; }
                        }

                        // Новое место сброшенному - добавление новой семьи
                        if (iPrSem == 0)
                        {
                            if (iTip == 1)  
                                ssOtec = sKodAbonNew;
                            else  
                                ssMat = sKodAbonNew;
                            // No family had the other parent, so a new one is created with the
                            // pair and the precomputed code.
                            if (semjaINSERT(ssOtec, ssMat, iKodSem) == 0)
                            {
                                Flag = true; ssSoob = "22." + sUlg("202") + " : " + iKodSem.ToString();
                                break;
                            }
                        }
                    }
                    else // вставка одного, нет сброшенного
                    {
                        // With no other parent recorded, the person gets only the new parent and
                        // the other slot is reset to "0".
                        if (iTip == 1) { ssOtec = sKodAbonNew; ssMat = "0"; }
                        else { ssOtec = "0"; ssMat = sKodAbonNew; }
                    }

                    // The person row is updated after the family row, so a failure here leaves the
                    // family change in place.
                    if (personUPDATE(ssOtec, ssMat, sKodAbon) == 0)  {
                        Flag = true; ssSoob = "24." + sUlg("111") + " : " + sKodAbonNew;
                        break;
                    }
                    // A lone parent needs no couple check, so processing stops here with success.
                    if (sTmp.Trim() == "0")
                        break;  // сброшен, а временная семья - вставлена.
                    // Confirms that a family for exactly this pair now exists; this also refreshes
                    // sKodSemja.
                    if (proverkaSEMJA(ssOtec, ssMat) == 0) {  // ПРОВЕРКА полнсотью  -Брака
                        Flag = true; ssSoob = "25." + sUlg("202") + " : " + sKodSemja;
                        break;
                    }
                }

                // Родство с детьми
                if (iTip == 3 || iTip == 4)  {
                    // Gives 1 for Tip 3 and 2 for Tip 4.
                    int iTipRod = iTip - 2;     // с отцом или с матерью родство
                    string sOt = "0";
                    string sMa = "0";
                    // Counts the families where sKodAbon is husband or wife and leaves the last
                    // family code in sKodSemja.
                    int iPrSem = proverkaSEMJA(sKodAbon); // Child
                    if (iPrSem > 1)  {   // еще многосемейная - теперь это выбор другой с родством с Ребенком - Отец или Мать
                            if (sKodBrak == "0" || sKodBrak == string.Empty)
                            {
                                Flag = true; ssSoob = "37." + sUlg("223") + " : " + iPrSem.ToString();
                                break;
                            }
                            sKodSemja = sKodBrak;       // код новой семьи нам подсказали из задачи куда Ребенка добавить
                            iPrSem = 1;
                    }

                    // добавление новой семьи
                    if (iPrSem == 0)  {
                        // Sex "M" puts the person in the husband slot; any other value, including
                        // "0" for an unknown person, puts them in the wife slot.
                        if (stSex.Trim() == "M") 
                            sOt = sKodAbon; 
                        else 
                            sMa = sKodAbon;
                        if (semjaINSERT(sOt, sMa, iKodSem) == 0)
                        {
                            Flag = true; ssSoob = "31." + sUlg("200") + " : " + iKodSem.ToString();
                            break;
                        }
                    }

                    // Корекция имеющейся семьи
                    if (iPrSem == 1) {
                        // poiskiSEMJA loads the chosen family's husband and wife into ssPar1 and
                        // ssPar2, which become the child's parents.
                        if (poiskiSEMJA(sKodSemja) == 0)  {
                            Flag = true; ssSoob = "32." + sUlg("201") + " : " + sKodSemja;
                            break;
                        }                        
                        sOt = ssPar1;
                        sMa = ssPar2;
                        // A family with both slots "0" cannot give the child a parent.
                        if (sOt.Trim() == "0" && sMa.Trim() == "0")  {     // может быть и если не было записей !!
                            Flag = true; ssSoob = "33." + sUlg("210") + " : " + sKodAbon;
                            break;
                        }
                        // The family is written back with its own husband and wife, so its content
                        // stays the same and only sKodSemja is reset to this code.
                        if (semjaUPDATE(sOt, sMa, sKodSemja, 0) == 0)
                        {
                            Flag = true; ssSoob = "34." + sUlg("202") + " : " + sKodSemja; 
                            break;
                        }
                    }
                    

                    // ПЕРВЫЙ РОДИТЕЛЬ ДОБАВЛЕНИЕ
                    if (personUPDATE(sOt, sMa, sKodAbonNew) == 0)
                    {
                        Flag = true; ssSoob = "35." + sUlg("111") + " : " + sKodAbonNew;   
                        break;
                    }
                    // If no family exists for this exact pair, it is created with the same iKodSem
                    // used earlier in this call.
                    if (proverkaSEMJA(sOt, sMa) == 0)  // ПРОВЕРКА неполнсотью - Без Брака
                    {
                        if (semjaINSERT(sOt, sMa, iKodSem) == 0)
                        {
                            Flag = true; ssSoob = "36." + sUlg("200") + " : " + iKodSem.ToString();
                            break;
                        }
                        // Called again only so sKodSemja and the partner sex fields reflect the
                        // inserted row; the return value is ignored.
                        proverkaSEMJA(sOt, sMa);  // перезагрузка после вставки
                    }
                }

                // Брак с родителями или только брак
                if (iTip == 5 || iTip == 6) {
                    int iTipRod = iTip - 4;     // с отцом или с матерью 

                    // ПРОВЕРКА не неполнсотью - Без Брака т.е. оба =0 - повтор результата выше!!!
                    if (ssOtec.Trim() == "0" && ssMat.Trim() == "0")
                    {
                        Flag = true; ssSoob = "40." + sUlg("210") + " : " + sKodAbon; // должны есть оба либо один, после обработки выше идет сброс
                        break;
                    }


                    // The new person gets exactly the father and mother read from sKodAbon at the
                    // start.
                    if (personUPDATE(ssOtec, ssMat, sKodAbonNew) == 0)  {
                        Flag = true; ssSoob = "41." + sUlg("111") + " : " + sKodAbonNew;
                        break;
                    }

                    if (proverkaSEMJA(ssOtec, ssMat) == 0)  {// ПРОВЕРКА полнсотью  -Брака
                        if (semjaINSERT(ssOtec, ssMat, iKodSem) == 0)
                        {
                            Flag = true; ssSoob = "42." + sUlg("202") + " : "+iKodSem.ToString();
                            break;
                        }
                        proverkaSEMJA(ssOtec, ssMat);  // перезагрузка после вставки
                    }
                }
                // ПРОВЕРКА !!!!
                break;
            }
            smenaClass.gSoob = ssSoob;
            if (Flag) {
                return 0;
            }
            else
            {
                // On success the final message replaces "Ok" with the success text and the new
                // person's code.
                smenaClass.gSoob = "23."+sUlg("112") + " : " + sKodAbonNew;
                return 1;
            }
        }

        /// <summary>
        /// Смена родства (НЕ рождение)
        /// <param name="PersNew">НОВАЯ Персона - всегда ОДНА !</param>
        /// <param name="Pers">Выбранная пара - другую - Отца или Мать по значению Par надо выбирать сначала у БД по выбранному родству, и ставить на их место новую персону РебенокОтец|РебенокМать</param>
        /// <param name="Part">Семья, сменяемая на новую - ОЧИСТИТЬ у ней выбранную женщину от мужчины ее семьи и запихнуть туда персону - новый ОТЕЦ</param>
        /// <param name="Par">=1 - Семья выбор может быть только с Отцом, =2 с Матерью !</param>
        public int smenaRoditelj(string sLokBaza, string PersNew, string Pers, string Part, int Par)
        {
            int iTip = Par;
            bool Flag = false;
            // Only for Par 3 or 4 are the path and language taken from the arguments; for Par 1 or
            // 2 the fields from an earlier call on this instance are used.
            if (Par > 2 )
            {
                iTip = Par - 2;
                sPutBaza = sLokBaza;
                sTekKodLang = smenaClass.gKodLang;
            }
            // When no partner exists yet the couple is created directly; 2 reports a failure in
            // this case so the caller can tell it apart from failure 0 below.
            if (Pers.Trim() == "0") {   // персон еще - 1 первый ставится
                if (RodnjSozdBrak(sLokBaza, Part, PersNew, 7) == 0) return 2; else return 1;
            }

            // A partner with no families is handled as a fresh couple, with the same result.
            if (proverkaSEMJA(Pers.Trim()) == 0)  {  // поиск и загрузка семей персоны - мужик или баба ищутся там в одной !
                if (RodnjSozdBrak(sLokBaza, Part, PersNew, 7) == 0) return 0; else return 1;
            }
            string[] arr;

            string[] arrPers2;
            // ssTemp starts with "0", so the leading part is skipped; each other part looks like
            // "12#Hs", family code then role.
            arr = ssTemp.Split('|');
            foreach (string str in arr) {
                if (str.Trim() == "0") continue;
                arrPers2 = str.Split('#');
                // Split always returns at least one element, so this test never skips; a part
                // without "#" would fail on index 1.
                if (arrPers2.Length <= 0) continue;

                int iSem = 0;
                // The role decides which slot gets PersNew: Hs replaces the husband, Wf the wife.
                if (arrPers2[1] == "Hs") iSem = 1;
                if (arrPers2[1] == "Wf") iSem = 2;
                if (iSem == 0) continue;
                // Every family of the partner is changed, not just one; a failure stops the loop
                // and earlier updates stay written.
                if (semjaUPDATE(PersNew, Pers, arrPers2[0].Trim(), iSem) == 0)
                {
                    Flag = true; smenaClass.gSoob = "71."+ sUlg("202") + " : "+ arrPers2[0] +" "+ssTemp; break;
                }
            }
            if (Flag) return 0; else return 1;
        }


        /// <summary>
        /// ЗАБРАКОВКА - ВНИМАНИЕ! : Kod!=id !!!01
        /// <param name="KodAbon">Выбранный родитель (как правило отец для матери пока - а для него мать при таком выборе получится</param>
        /// <param name="KodAbonNew">Присоединить - стала причиной и бывшей семьи из КОД=> тот id!!</param>
        public int RodnjSozdBrak(string sPutBaz, string KodAbon, string KodAbonNew, int Tip)
        {
            // KodAbon is the person already shown and KodAbonNew the person joined to them; both
            // must exist in persona.
            sPutBaza = sPutBaz;
            sKodAbon = KodAbon;             // персона на сбрасывание с родства - будет отец или мать - Показанный - направление у таблицы
            sKodAbonNew = KodAbonNew;       // персона новая с входом к показанному
            sTekKodLang = smenaClass.gKodLang;
            int iTip = Tip;
            bool Flag = false;
            ssSoob = "Ok";

            string sH = "0";
            string sW = "0";

            int i = 0;
            while (i < 1)
            {                
                // The default message is set first, so if the checks all pass it tells the user
                // that the family follows the marriage records.
                ssSoob = sUlg("355");  // Семья согласно брачных свидетельств
                int iKodSem = nomerIdKod("semja");

                // ПРОВЕРКА введенной Персоны
                if (proverkaPERSON(sKodAbonNew) == 0) {
                    Flag = true; ssSoob = " 51."+sUlg("451") + " Kod : " + sKodAbonNew; break;
                }
                 sOtecNew = ssPar1;
                 sMatNew = ssPar2;
                 sSexNew = ssSex;

                // ПРОВЕРКА Персоны на какой вход смотреть на таблицу
                if (proverkaPERSON(sKodAbon) == 0)
                {
                    Flag = true; ssSoob = "52."+ sUlg("451") + " Kod : " + sKodAbon; break;
                }
                ssOtec = ssPar1;
                ssMat = ssPar2;
                stSex = ssSex;

                // Only Tip 7 and 8 create a couple; lower Tip values pass the lookups and return
                // success without writing anything.
                if (iTip > 6) {

                    // НЕЛЬЗЯ БРАКОСОЧЕТАТЬ С РОДИТЕЛЕМ
                    if (sKodAbon.Trim() == sOtecNew.Trim()) {
                        Flag = true; ssSoob = "55." + sUlg("219") + " Kod : " + sKodAbon + " => " + sOtecNew; break;
                    }
                    if (sKodAbon.Trim() == sMatNew.Trim()) {
                        Flag = true; ssSoob = "56." + sUlg("219") + " Kod : " + sKodAbon + " => " + sMatNew; break;
                    }
                    if (sKodAbonNew.Trim() == ssOtec.Trim()) {
                        Flag = true; ssSoob = "57." + sUlg("219") + " Kod : " + sKodAbonNew + " => " + ssOtec; break;
                    }
                    if (sKodAbonNew.Trim() == ssMat.Trim()) {
                        Flag = true; ssSoob = "58." + sUlg("219") + " Kod : " + sKodAbonNew + " => " + ssMat; break;
                    }
                    int iH = 1;
                    int iW = 1;
                    // The person shown decides the slots: "M" puts them as husband and the new
                    // person as wife, otherwise the other way round.
                    if (stSex == "M"){
                        sH = sKodAbon;
                        sW = sKodAbonNew;
                        iH = 2;
                    }
                    else{ sH = sKodAbonNew; sW = sKodAbon; }
  
                    // ПРОВЕРКА - пара мужчины с женщиной может быть только одна
                    if (proverkaSEMJA(sH, sW) == 0) {  // вставка так как есть только одна----
                        if (semjaINSERT(sH, sW, iKodSem) == 0)  {
                            Flag = true; ssSoob = "53."+ sUlg("202") + " : " + iKodSem.ToString();
                            break;
                        }
                        if (iTip == 8)
                            ssSoob = sUlg("371");  // Перепись - ошибочная семья на правильную (возможно было обнаружено несколько-->Нужно вручную проверить поиском)";
                    }
                    else {
                        Flag = true; ssSoob = "59."+ sUlg("216") + " : " + sKodSemja.Trim(); break;
                     }
                    // Two partners of the same sex are still saved, and a note is added to the
                    // message; iH is set but never read.
                    if (stSex.Trim() == sSexNew.Trim() && stSex.Trim() == "M")  iW = 2;
                    if (stSex.Trim() == sSexNew.Trim() && stSex.Trim() == "F")  iW = 3;
                    if (iW == 2)  ssSoob = ssSoob + " (" + sUlg("319") + ")";
                    if (iW == 3)  ssSoob = ssSoob + " (" + sUlg("320") +")";  // " - ДВОЕ МУЖЕЙ ИЛИ ЖЕН !";
                }
                break;
            }
            smenaClass.gSoob = ssSoob;
            if ( Flag )            {
                return 0;
            }
            else
            {
                smenaClass.gSoob = ssSoob + " : " + sKodAbonNew;
                return 1;
            }
        }

        //*********************************************************///  БЛОК Внутренних методов
        private string sUlg(string sbKod) {
            string strRet = "";
            // A new ustLang is created for each message, so each text reopens the language
            // database.
            ulg = new ustLang();
            strRet = ulg.uLang(sbKod.Trim(), sTekKodLang).Trim();
            ulg = null;
            return strRet;
        }

        // Экранирование значения для строкового литерала SQL
        private static string sqlText(string s)
        {
            // Doubling each single quote keeps the value inside the SQL string literal.
            return s.Replace("'", "''");
        }

        // =================
        // Получить первый согответствующий id-Kod для таблиц и родства
        private int nomerIdKod(string sTablica)
        {
            sqliteclass in_adm = new sqliteclass();
            int ids = 0;
            int iTek = 0;

            // Any table name other than "persona" reads the semja table.
            sSql = "SELECT id,Kod FROM semja ORDER BY Kod;";
            if (sTablica.Trim() == "persona") sSql = "SELECT id,Kod FROM persona ORDER BY Kod;";
            DataRow[] dr = in_adm.drExecute(sPutBaza, sSql);
            in_adm = null;
            // Returns the first gap in the sorted codes, counting from 1. For codes 1, 2, 4 it
            // returns 3; for 1, 2, 3 it returns 4.
            foreach (DataRow row in dr)
            {
                // Kod must hold a whole number; text that is not a number throws here.
                iTek = Convert.ToInt32(row["Kod"].ToString().Trim());
                if ((ids + 1) < iTek)
                {
                    return ids + 1;
                }
                ids = Convert.ToInt32(row["Kod"].ToString().Trim());
            }
            // When the table is empty iTek stays 0, so the first code is 1.
            return iTek + 1;
        }

        // Получить первый согответствующий id-Kod для таблиц и родства - DEVOLPER
        private int nomerIdKodStar(string sTablica)
        {
            sqliteclass in_adm = new sqliteclass();
            int ids = 0;
            bool Flag = true;
            // Starts from the AUTOINCREMENT counter that SQLite keeps in sqlite_sequence, then
            // moves up past codes already used.
            sSql = "SELECT name,seq FROM  sqlite_sequence WHERE name = '" + sqlText(sTablica.Trim()) + "'";
            DataRow[] dr = in_adm.drExecute(sPutBaza, sSql);
            foreach (DataRow row in dr)
            {
                ids = Convert.ToInt32(row["seq"]);
                break;
            }
            ids++;
            // At most 10000 candidates are tried; if all are taken the result is 0.
            for (int i = 0; i < 10000; i++)
            {
                int iTek = ids + i;
                Flag = true;
                // The table name is put into the SQL text as it is, without quoting.
                sSql = "SELECT Kod FROM " + sTablica + " WHERE Kod = '" + iTek.ToString().Trim() + "'";
                DataRow[] drs = in_adm.drExecute(sPutBaza, sSql);
                foreach (DataRow row in drs)
                {
                    if (row["Kod"].ToString().Trim() == iTek.ToString().Trim())
                    {
                        Flag = false;
                        break;
                    }
                }

                if (Flag)
                {
                    ids = iTek; 
                    in_adm = null;
                    return ids;
                }
            }
            in_adm = null;
            return 0;
        }

        // Начало работы с БАЗОЙ
        // ======================  замена родителя
        // перегонка для нового значения родства
        private int personUPDATE(string Otec, string Mat, string sKodPers)
        {
            bool Flag = false; 
            sqliteclass in_adm = new sqliteclass();
            // The person must exist before updating; a missing person returns 0 without writing
            // anything.
            sSql = "SELECT Kod FROM persona WHERE Kod = '" + sqlText(sKodPers.Trim()) + "'";
            DataRow[] dr = in_adm.drExecute(sPutBaza, sSql);
            foreach (DataRow row in dr)                {
                if (row["Kod"].ToString().Trim() == sKodPers.Trim()) {
                    Flag = true; 
                    break;
                }
            }
            if ( Flag ) {
                sSql = "UPDATE persona SET id_Otec = '" + sqlText(Otec.Trim()) + "', id_Mat = '" + sqlText(Mat.Trim()) + "' WHERE Kod ='" + sqlText(sKodPers.Trim()) + "';";
                if (in_adm.iExecuteNonQuery(sPutBaza, sSql,1) == 0) {
                        in_adm = null; return 0;
                    }                   
            }
            in_adm = null; 
            if ( !Flag) return 0;
            return 1;
        }
        /// <summary>
        ///  При ошибке записи - обнулить
        /// </summary>
        /// <param name="Husb"> или Otec</param>
        /// <param name="Wife"> к ним надо приставить потомка - в зависямости от требуемой записи - если LT то ненадо</param>
        
        // Добавление одной семьи - НЕ проверка ранее в среде ОДНОГО ЧЕЛОВЕКА С ДРУГОГО СТОРОНЫ - многоженство!!!
        private int semjaINSERT(string Husb, string Wife, int iKD)
        {
            // A family with neither partner is refused.
            if (Husb.Trim() == "0" && Wife.Trim() == "0")  return 0;
            sqliteclass in_adm = new sqliteclass();            
            
            // Reset first, so after a failed insert sKodSemja reads "0".
            sKodSemja = "0";

            // Создание дополнительного поля
            string KOD = smenaClass.gsKodPolz.Trim();
            string hs = "old";
            string wf = "old";

            // Признак любого правка для семьи |_НомерКолонкиПРАВИМОЙ_!!!!!!!!!!!!!_|мужикФ_|мужикИ_|женаФ_|женаИ_|КодОбнов_|
            #region Признак 9.Июня.2017г/21:52 - _СЕМЬЯ
            poiskFIO(Husb.Trim());
            // poiskFIO leaves the Vibor value with a leading "|" in sDopKodPolz; if it contains
            // the current user code between bars, that partner is marked "new".
            if (sDopKodPolz.Trim().IndexOf("|" + KOD.Trim() + "|") >= 0)
                hs = "new";
            poiskFIO(Wife.Trim());
            if (sDopKodPolz.Trim().IndexOf("|" + KOD.Trim() + "|") >= 0)
                wf = "new";
            // Builds the Vibor text, for example "|5|old|9|new|12|" followed by the user code.
            string vStr = "|" + Husb.Trim() + "|" + hs.Trim() + "|" +Wife.Trim() + "|" + wf.Trim() + "|" + iKD.ToString().Trim() + "|" + KOD.Trim();
            #endregion

            // ПРИНУДИТЕЛЬНОЕ id-КОДИРОВАНИЕ - вторая функия
            sSql = "INSERT INTO semja (Kod,Husb,Wife,Vibor) values ('" + iKD.ToString().Trim() + "','" + sqlText(Husb.Trim()) + "','" + sqlText(Wife.Trim()) + "','"+sqlText(vStr.Trim())+"');";

            if (in_adm.iExecuteNonQuery(sPutBaza, sSql, 1) == 0) {
                in_adm = null; return 0;
            }
            else {
                  in_adm = null;
                  // Only a successful insert publishes the new family code.
                  sKodSemja = iKD.ToString().Trim(); // разделители!
                  return 1;
            }
        }

        // РОДСТВО
        // ======================  замена родителя
        // По Kod=id Ключу
        /// ВО ВСЕХ ВЫЗОВАХ ИДЕТ ЗАМЕНА ПАРЫ СЕМЬИ СРЕДИ СУЩЕСТВУЮЩИХ или НОВАЯ - ПАРА 0 - когда усыновление (родство от единственного родителя?)
        private int semjaUPDATE(string Pers1, string Pers2, string sKD, int Par)  {
            // Reset first, so a failed update leaves sKodSemja as "0" and the SQL text in ssTemp.
            sKodSemja = "0";// ИСКУССТВЕННЫЙ ФЛАГ ненайденности !!! даже старой данной
            sqliteclass in_adm = new sqliteclass();
            if (Par == 0)  
                // Par == 0 нужно корекция Semja.Husb.Wife у имеющейся семьи
                sSql = "UPDATE semja SET Husb = '" + sqlText(Pers1.Trim()) + "', Wife = '" + sqlText(Pers2.Trim()) + "' WHERE Kod = '"  + sqlText(sKD.Trim()) + "'";
            else{
                // Par 1 writes Pers1 into Husb, any other non-zero value writes Pers1 into Wife;
                // Pers2 is used only with Par 0.
                if (Par == 1) // при Par == 1 только Husb, иначе только Wife
                    sSql = "UPDATE semja SET Husb = '" + sqlText(Pers1.Trim()) + "' WHERE Kod = '" + sqlText(sKD.Trim()) + "'";
                else
                    sSql = "UPDATE semja SET Wife = '" + sqlText(Pers1.Trim()) + "' WHERE Kod = '" + sqlText(sKD.Trim()) + "'";
            }
            if (in_adm.iExecuteNonQuery(sPutBaza, sSql, 1) == 0) {
                in_adm = null; ssTemp = sSql; return 0;
            }
            sKodSemja = sKD.Trim();
            in_adm = null;
            return 1;
        }

        private int proverkaPERSON(string kodPers)
        {
            // ssSex is "0" for a missing person, so callers that check for "M" treat that person
            // as not male.
            ssSex = "0";
            // Code "0" stands for "no person" and is never looked up.
            if (kodPers.Trim() == "0") // пол нужен
            {
                return 0;
            }
            sqliteclass in_adm = new sqliteclass();
            sSql = "SELECT Kod,Fam,Imj,id_Otec,id_Mat,Sex FROM persona WHERE Kod = '" + sqlText(kodPers.Trim()) + "';";
            DataRow[] dr = in_adm.drExecute(sPutBaza, sSql);
            foreach (DataRow row in dr)
            {
                if (row["Kod"].ToString().Trim() == kodPers.Trim())
                {
                    ssPar1 = row["id_Otec"].ToString().Trim();
                    ssPar2 = row["id_Mat"].ToString().Trim();
                    ssSex = row["Sex"].ToString().Trim();
                    return 1;
                }
            }
            in_adm = null; return 0;
        }

        // Поиск в таблице семей, где персона муж или жена
        private int proverkaSEMJA(string kodPers)
        {
            sqliteclass in_adm = new sqliteclass();
            // The list starts with "0", and each family adds "|Kod#Hs" or "|Kod#Wf"; a family
            // where the person is both husband and wife adds both.
            ssTemp = "0";
            string sKodH = "0";
            string sKodW = "0";
            string sSemja = "0";

            int iTek = 0;
            string sSqlPar = "SELECT Kod,Husb,Wife FROM semja WHERE Husb = '" + sqlText(kodPers.Trim()) + "' OR Wife = '" + sqlText(kodPers.Trim()) + "'";
            DataRow[] drPar = in_adm.drExecute(sPutBaza, sSqlPar);
            foreach (DataRow row in drPar)
            {
                if (row["Husb"].ToString().Trim() == kodPers.Trim()) {// Семьи - Муж
                    sKodH = row["Kod"].ToString().Trim();
                    ssTemp = ssTemp + "|" + sKodH.Trim()+ "#Hs"; 
                } // Семьи - Жена
                if (row["Wife"].ToString().Trim() == kodPers.Trim()) {
                    sKodW = row["Kod"].ToString().Trim();
                    ssTemp = ssTemp + "|" + sKodW.Trim()+ "#Wf"; 
                }
                sSemja = row["Kod"].ToString().Trim();
                iTek++;
            }
            // Only the last matching husband family and wife family are kept here; the full list
            // stays in ssTemp.
            ssPar1 = sKodH.Trim();
            ssPar2 = sKodW.Trim();
            sKodSemja = sSemja.Trim();
            in_adm = null;
            // The count is of matching rows, so 0 means the person is in no family.
            return iTek;
        }
        // ***** Поиск в таблице семьи с обоими супругами
        private int proverkaSEMJA(string kodOtec, string kodMat) // в семье обоих !
        {
            sqliteclass in_adm = new sqliteclass();

            // Finds the family with exactly this husband and wife; a "0" partner matches
            // single-parent families.
            string sSqlPar = "SELECT Kod,Husb,Wife FROM semja WHERE Husb = '" + sqlText(kodOtec.Trim()) + "' AND Wife = '" + sqlText(kodMat.Trim()) + "'";
            DataRow[] drPar = in_adm.drExecute(sPutBaza, sSqlPar);
            foreach (DataRow row in drPar)        // Должна всегда быть только одна
            {
                if (row["Husb"].ToString().Trim() == kodOtec.Trim() && row["Wife"].ToString().Trim() == kodMat.Trim()) // Найдена семья ( одна )!
                {
                    sKodSemja = row["Kod"].ToString().Trim();
                    ikodSemja = Convert.ToInt32(row["Kod"].ToString().Trim());
                    // These lookups overwrite ssPar1, ssPar2 and ssSex with the wife's data, which
                    // later callers must keep in mind.
                    proverkaPERSON(kodOtec.Trim());
                    sPolH = ssSex;
                    proverkaPERSON(kodMat.Trim());
                    sPolW = ssSex;
                    in_adm = null;
                    return 1;
                }
            }
            in_adm = null;
            return 0;
        }

        // поиск в Таблице семей по коду - Муж и Жена
        private int poiskiSEMJA(string kodSem)
        {
            // Both partners reset to "0" so a missing family gives empty slots.
            ssPar1 = "0";
            ssPar2 = "0";

            sqliteclass in_adm = new sqliteclass();
            string sSqlPar = "SELECT Kod,Husb,Wife FROM semja WHERE Kod = '" + sqlText(kodSem.Trim()) + "'";
            DataRow[] drPar = in_adm.drExecute(sPutBaza, sSqlPar);
            foreach (DataRow row in drPar)        // Должна всегда быть только одна
            {
                if (row["Kod"].ToString().Trim() == kodSem.Trim()) // Найдена семья ( одна )!
                {
                    ssPar1 = row["Husb"].ToString().Trim();
                    ssPar2 = row["Wife"].ToString().Trim();
                    in_adm = null;
                    return 1;
                }
            }
            in_adm = null;
            return 0;
        }
        
        // Поиск ФИО и признака правки персоны
        private string poiskFIO(string sKodAb)
        {
            string sRez = "";
            sDopKodPolz = "";
            sSql = "SELECT Kod,Fam,Imj,Vibor FROM persona WHERE Kod = '" + sqlText(sKodAb.Trim()) + "';";
            sqliteclass in_adm = new sqliteclass();
            DataRow[] dr = in_adm.drExecute(sPutBaza, sSql);
            foreach (DataRow row2 in dr) {
                if (row2["Kod"].ToString().Trim() == sKodAb.Trim()) {
                    // The leading "|" lets semjaINSERT find a user code even when it starts the
                    // stored Vibor text.
                    in_adm = null; sDopKodPolz = "|" + row2["Vibor"].ToString().Trim();
                    return row2["Fam"].ToString().Trim() + " " + row2["Imj"].ToString().Trim();                                        
                }
            }
            in_adm = null;
            return sRez;
        }
        //*********************************************************///
    }
}
