/*
 * Row type for the ColorGroup_Item table: an integer ID followed by twelve colour strings for the
 * walls, the background, four cannon kinds, the track, gold, ice, box and actor. readImpl reads
 * them through LocalBean's column cursor, so the order of reads must match the column order of the
 * data file; swapping two reads silently swaps those colours instead of failing, as each of them
 * is plain text.
 */
namespace LocalModels.Bean
{
    public class ColorGroup_Item : LocalBean 
    {
        public static readonly string data_file = "ColorGroup_Item";

        public int ID { get; set; }
        public string LeftWallColor { get; set; }
        public string RightWallColor { get; set; }
        public string BgBeforeColor { get; set; }
        public string CannonFixed { get; set; }
        public string CannonAuto { get; set; }
        public string CannonMobile { get; set; }
        public string CannonRotation { get; set; }
        public string TrackColor { get; set; }
        public string GoldColor { get; set; }
        public string IceColor { get; set; }
        public string BoxColor { get; set; }
        public string ActorColor { get; set; }
        /// <summary>
        /// Colours are RRGGBBAA text, read as strings; GameTool.HexToColor parses them when applied.
        /// </summary>
        protected override bool readImpl()
        {
            // Only ID is parsed as a number, so a non-numeric first column throws.
            ID = readInt();
            LeftWallColor = readLocalString();
            RightWallColor = readLocalString();
            BgBeforeColor = readLocalString();
            CannonFixed = readLocalString();
            CannonAuto = readLocalString();
            CannonMobile = readLocalString();
            CannonRotation = readLocalString();
            TrackColor = readLocalString();
            GoldColor = readLocalString();
            IceColor = readLocalString();
            BoxColor = readLocalString();
            ActorColor = readLocalString();
            return true;
        }

        public override LocalBean createBean()
        {
            return new ColorGroup_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
