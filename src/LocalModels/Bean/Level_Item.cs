/*
 * Describes one level record: its id, index and prerequisite level id, its name and map strings, a
 * colour group number and a key flag. readImpl fills these through the LocalBean reader calls in a
 * fixed order, and createBean and GetFilename follow the Enemy_Item pattern.
 */
namespace LocalModels.Bean
{
    public class Level_Item : LocalBean 
    {
        public static readonly string data_file = "Level_Item";

        public int ID { get; set; }
        public int Index { get; set; }
        public int PreconditionID { get; set; }
        public string Name { get; set; }
        public string MapID { get; set; }
        public string StartAndEndMap { get; set; }
        public int ColorGroup { get; set; }
        public string IsKey { get; set; }
        /// <summary>
        /// IsKey is read as a string, not a bool, so callers must interpret its text themselves.
        /// Always returns true.
        /// </summary>
        protected override bool readImpl()
        {
            ID = readInt();
            Index = readInt();
            PreconditionID = readInt();
            Name = readLocalString();
            MapID = readLocalString();
            StartAndEndMap = readLocalString();
            ColorGroup = readInt();
            IsKey = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new Level_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
