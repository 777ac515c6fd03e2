/*
 * Row type for the BoxReward_Temp table: readImpl takes the ID and then the raw RewardInfo text,
 * in that column order, while createBean and GetFilename let the generic loader build rows and
 * find the file.
 */
namespace LocalModels.Bean
{
    public class BoxReward_Temp : LocalBean 
    {
        public static readonly string data_file = "BoxReward_Temp";

        public int ID { get; set; }
        public string RewardInfo { get; set; }
        /// <summary>
        /// RewardInfo is "type,id,num,weight", parsed by BoxRewardDataTemp.
        /// </summary>
        protected override bool readImpl()
        {
            ID = readInt();
            RewardInfo = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new BoxReward_Temp();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
