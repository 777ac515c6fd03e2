namespace LocalModels.Bean
{
    public class Language_Item : LocalBean 
    {
        public static readonly string data_file = "Language_Item";

        public int id { get; set; }
        public string english { get; set; }
        public string chinese { get; set; }
        /// <summary>
        /// One text per language; the lowercase names are the ones the language module reads.
        /// </summary>
        protected override bool readImpl()
        {
            id = readInt();
            english = readLocalString();
            chinese = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new Language_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
