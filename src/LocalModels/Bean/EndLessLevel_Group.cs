namespace LocalModels.Bean
{
    public class EndLessLevel_Group : LocalBean 
    {
        public static readonly string data_file = "EndLessLevel_Group";

        public int ID { get; set; }
        public string MapID { get; set; }
        public int Score { get; set; }
        /// <summary>
        /// MapID is a comma list of map prefab names, one of which is drawn per run.
        /// </summary>
        protected override bool readImpl()
        {
            ID = readInt();
            MapID = readLocalString();
            Score = readInt();
            return true;
        }

        public override LocalBean createBean()
        {
            return new EndLessLevel_Group();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
