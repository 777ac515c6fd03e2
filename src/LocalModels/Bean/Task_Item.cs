/*
 * Describes one task record: name, type, target total, description, reward kind and reward value.
 * readImpl fills these in a fixed order, and createBean and GetFilename follow the other bean
 * types.
 */
namespace LocalModels.Bean
{
    public class Task_Item : LocalBean 
    {
        public static readonly string data_file = "Task_Item";

        public int ID { get; set; }
        public string TaskName { get; set; }
        public int Type { get; set; }
        public int Total { get; set; }
        public string Des { get; set; }
        public int RewardType { get; set; }
        public string RewardValue { get; set; }
        protected override bool readImpl()
        {
            ID = readInt();
            TaskName = readLocalString();
            Type = readInt();
            Total = readInt();
            Des = readLocalString();
            // The property is a plain int, not the RewardType enum; "this." makes clear that the
            // property is the one being assigned.
            this.RewardType = readInt();
            RewardValue = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new Task_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
