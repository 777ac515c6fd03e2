/*
 * Describes one enemy configuration record: combat, sight, hearing and movement numbers, a reward
 * string and animation names. readImpl fills the properties through the LocalBean reader calls,
 * one call per property in a fixed order. createBean gives a fresh instance of the same type, and
 * GetFilename returns the record's data name.
 */
namespace LocalModels.Bean
{
    public class Enemy_Item : LocalBean 
    {
        /// <summary>
        /// Returned unchanged by GetFilename.
        /// </summary>
        public static readonly string data_file = "Enemy_Item";

        public int ID { get; set; }
        public int Type { get; set; }
        public float AttackAngle { get; set; }
        public float AttackDistance { get; set; }
        public float VisualAngle { get; set; }
        public float VisualDistance { get; set; }
        public float VisualDistance1 { get; set; }
        public float VisualDistance2 { get; set; }
        public float ListenRangeA { get; set; }
        public float ListenRangeB { get; set; }
        public int Hp { get; set; }
        public float MoveSpeed { get; set; }
        public float SearchSpeed { get; set; }
        public float VigilanceMoveSpeed { get; set; }
        public float PreDistance { get; set; }
        public int AttackDamage { get; set; }
        public float AttackCD { get; set; }
        public string Reward { get; set; }
        public string IdleAni { get; set; }
        public string MoveAni { get; set; }
        public string AttackAni { get; set; }
        /// <summary>
        /// Each property is filled by the next read call in sequence, so swapping two lines assigns
        /// values to the wrong properties. Always returns true.
        /// </summary>
        protected override bool readImpl()
        {
            ID = readInt();
            Type = readInt();
            AttackAngle = readFloat();
            AttackDistance = readFloat();
            VisualAngle = readFloat();
            VisualDistance = readFloat();
            VisualDistance1 = readFloat();
            VisualDistance2 = readFloat();
            ListenRangeA = readFloat();
            ListenRangeB = readFloat();
            Hp = readInt();
            MoveSpeed = readFloat();
            SearchSpeed = readFloat();
            VigilanceMoveSpeed = readFloat();
            PreDistance = readFloat();
            AttackDamage = readInt();
            AttackCD = readFloat();
            Reward = readLocalString();
            IdleAni = readLocalString();
            MoveAni = readLocalString();
            AttackAni = readLocalString();
            return true;
        }

        /// <summary>
        /// Returns a new, unread Enemy_Item rather than this instance, so filling the returned bean
        /// leaves this one unchanged.
        /// </summary>
        public override LocalBean createBean()
        {
            return new Enemy_Item();
        }

        /// <summary>
        /// Gives the constant name "Enemy_Item".
        /// </summary>
        public override string GetFilename()
        {
            return data_file;
        }
    }
}
