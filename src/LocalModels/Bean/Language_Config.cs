/*
 * Row type for the Language_Config table: each row is two integer columns, the ID and then
 * EnumIndex, read in that order, and createBean and GetFilename let LocalModel build rows from the
 * file.
 */
namespace LocalModels.Bean
{
    public class Language_Config : LocalBean 
    {
        public static readonly string data_file = "Language_Config";

        public int ID { get; set; }
        public int EnumIndex { get; set; }
        /// <summary>
        /// EnumIndex is the LanguageType value of the row.
        /// </summary>
        protected override bool readImpl()
        {
            ID = readInt();
            EnumIndex = readInt();
            return true;
        }

        public override LocalBean createBean()
        {
            return new Language_Config();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
