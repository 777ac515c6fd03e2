using System.Globalization;

namespace LocalModels.Bean
{
    /// <summary>
    /// 表格一行的基类。Read 把一行的各列交给 readImpl，readInt/readFloat/readLocalString 每次取下一列，
    /// 所以读的顺序就是数据文件的列顺序。
    /// </summary>
    public abstract class LocalBean
    {
        private string[] columns;
        private int columnIndex;

        /// <summary>
        /// A missing column or a cell that is not a number throws.
        /// </summary>
        public bool Read(string[] columns)
        {
            this.columns = columns;
            columnIndex = 0;
            return readImpl();
        }

        protected abstract bool readImpl();

        public abstract LocalBean createBean();

        public abstract string GetFilename();

        protected int readInt()
        {
            return int.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
        }

        protected float readFloat()
        {
            return float.Parse(columns[columnIndex++], CultureInfo.InvariantCulture);
        }

        protected string readLocalString()
        {
            return columns[columnIndex++];
        }
    }
}
