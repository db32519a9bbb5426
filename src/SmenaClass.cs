using System;

namespace MelraRen
{
    /// <summary>
    /// Static holder for values shared between forms; every field is process-wide, so a value set
    /// by one screen stays visible to all others until something overwrites it.
    /// </summary>
    class smenaClass
    {
        /// <summary>
        /// Instances carry no state; the fields are reached through the class name.
        /// </summary>
        public smenaClass()
        {
        }

        public static String gNazv = String.Empty;   //Имя файла для формы смена

        public static String gName = String.Empty;   //Имя параметра
        public static String gSoob = String.Empty;   //Задаваемое значение
        public static String gLang = String.Empty;   //Язык римский или кириллица
        /// <summary>
        /// Kept as a string, so callers compare against text codes rather than numbers.
        /// </summary>
        public static String gKodLang = String.Empty;   //Язык английски/русский где 0 - французский 1 - русский 2 - грузинский
        public static String gsLang = String.Empty;   //Язык английски/русский где 0 - французский 1 - русский 2 - грузинский
        public static String gsText = String.Empty;   //Текст параметра из соответствующего файла
        public static String gsKod = String.Empty;   //Код оработчика команды
        public static String gsGrup = String.Empty;
        public static String gsPar1 = String.Empty,   //параметр  1 передачи
                             gsPar2 = String.Empty,   //параметр  2 передачи
                             gsPar3 = String.Empty,   //параметр  3 передачи
                             gsPar4 = String.Empty;   //параметр  4 передачи

        public static String gsKodPolz = String.Empty;   //Код полз
        
        public static String gsStop = string.Empty;
        public static int giStop = 0;

        public static int giKod = 0;    // Код документа
        public static int gFlag = 0;
        public static int flFoto = 0;
        public static int gFlagRaz = 0;
        public static int gFlagRaz1 = 0;

        /// <summary>
        /// Starts at 100 until a screen assigns the measured resolution.
        /// </summary>
        public static int giEkran = 100;    //разрешающая способность экрана
	
    }
}
