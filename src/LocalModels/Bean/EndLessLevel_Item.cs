namespace LocalModels.Bean
{
    public class EndLessLevel_Item : LocalBean 
    {
        public static readonly string data_file = "EndLessLevel_Item";

        public int ID { get; set; }
        public string GroupID { get; set; }
        public float Scoure { get; set; }
        /// <summary>
        /// GroupID is a comma list of EndLessLevel_Group ids, parsed by EndlessLevelItemData. Scoure multiplies the group score.
        /// </summary>
        protected override bool readImpl()
        {
            ID = readInt();
            GroupID = readLocalString();
            Scoure = readFloat();
            return true;
        }

        public override LocalBean createBean()
        {
            return new EndLessLevel_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
