namespace LocalModels.Bean
{
    public class BoxReward_Reward : LocalBean 
    {
        public static readonly string data_file = "BoxReward_Reward";

        public int ID { get; set; }
        public string RewardItemPool { get; set; }
        /// <summary>
        /// RewardItemPool is a comma list of actor ids that a skin reward is drawn from.
        /// </summary>
        protected override bool readImpl()
        {
            ID = readInt();
            RewardItemPool = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new BoxReward_Reward();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
