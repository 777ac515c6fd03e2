/*
 * Describes one record of the Actor_Item data and fills it field by field through read helpers
 * inherited from LocalBean, which also uses the factory and file-name overrides below.
 */
using System;

namespace  LocalModels.Bean
{
    public class Actor_Item : LocalBean 
    {  
        public static readonly string data_file = "Actor_Item";

        public int ID { get; set; }

        public int Name { get; set; }

        public int Des { get; set; }

        public string Attribute { get; set; }

        public int CurrencyType { get;set;  }

        public string CurrencyCost { get; set; }

        public string PrefabName { get; set; }

        public string ImageName { get; set; }


        protected override bool readImpl()
		{
			// Four ints and four strings are read in a fixed interleaved order; reordering, adding
			// or dropping a call shifts every later field, so the order must match the layout of
			// the stored data.
			ID = readInt();
            Name = readInt();
            Des = readInt();
            Attribute = readLocalString();
             this.CurrencyType = readInt();
            CurrencyCost = readLocalString();
            PrefabName = readLocalString();
            ImageName = readLocalString();

            return true;	
        }


        /// <summary>
        /// Returns a new, unfilled Actor_Item on each call instead of this instance.
        /// </summary>
        public override LocalBean createBean()
        {
            return new Actor_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
    }
}
