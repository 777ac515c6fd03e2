namespace LocalModels.Bean
{
    public class BoxReward_Item : LocalBean 
    {
        public static readonly string data_file = "BoxReward_Item";

        public int ID { get; set; }
        public string RewardId { get; set; }
        public int BestRewardId { get; set; }
        /// <summary>
        /// RewardId is a comma list of BoxReward_Temp ids; BestRewardId is the one the chest screen previews.
        /// </summary>
        protected override bool readImpl()
        {
            ID = readInt();
            RewardId = readLocalString();
            BestRewardId = readInt();
            return true;
        }

        public override LocalBean createBean()
        {
            return new BoxReward_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
