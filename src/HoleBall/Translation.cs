/*
 * One spreadsheet row of translations: a key plus one string per language, read by the Excel
 * serializer through the column names given in DisplayName, with the id kept out of the sheet.
 */
using Gravity.ExcelSerializer;

namespace HoleBall
{
    public class Translation
    {
        /// <summary>
        /// Not read from or written to the sheet.
        /// </summary>
        [ExcelIgnore]
        public int id;

        [DisplayName("Key")]
        public string key;

        [DisplayName("Chinese (Simplified)")]
        public string chs;

        [DisplayName("English")]
        public string enu;

        [DisplayName("Chinese (Traditional)")]
        public string cht;

        [DisplayName("Japanese")]
        public string jpn;

        [DisplayName("French")]
        public string fra;

        [DisplayName("German")]
        public string deu;

        [DisplayName("Spanish")]
        public string spa;

        [DisplayName("Portuguese")]
        public string por;

        /// <summary>
        /// Maps a Language to its column field; any value outside the eight cases yields null.
        /// </summary>
        public string this[Language lan]
        {
            get
            {
                string trans = null;
                switch (lan)
                {
                    case Language.ENU: trans = this.enu; break;
                    case Language.CHS: trans = this.chs; break;
                    case Language.CHT: trans = this.cht; break;
                    case Language.FRA: trans = this.fra; break;
                    case Language.JPN: trans = this.jpn; break;
                    case Language.DEU: trans = this.deu; break;
                    case Language.SPA: trans = this.spa; break;
                    case Language.POR: trans = this.por; break;
                }
                return trans;
            }
        }
    }
}
