/*
 * Column definitions for table sections. SwmmField holds only a column label, and
 * SwmmUnitizedField adds the pair of units a value is written in for US customary output and for
 * SI output. Table sections store one of these per column, and SwmmInputRow.SetValue reads the
 * unit pair to convert a number before storing it.
 */
namespace Syrofen.SwmmInputBuilder
{
    public class SwmmField
    {
        #region Fields

        private readonly string m_stringName;

        #endregion Fields

        #region Constructors

        public SwmmField(string name)
        {
            m_stringName = name;
        }

        #endregion Constructors

        #region Properties

        public string Name
        {
            get
            {
                return m_stringName;
            }
        }

        #endregion Properties
    }

    public class SwmmUnitizedField : SwmmField
    {
        #region Fields

        private readonly Support.Units.Unit m_usUnit;
        private readonly Support.Units.Unit m_siUnit;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The units arrive here as US then SI. SwmmInputTableSection.AddField receives them as SI
        /// then US and swaps them when it calls this constructor.
        /// </summary>
        public SwmmUnitizedField(string name, Support.Units.Unit usUnit, Support.Units.Unit siUnit) 
            : base(name)
        {
            m_usUnit = usUnit;
            m_siUnit = siUnit;
        }

        #endregion Constructors

        #region Properties

        public Support.Units.Unit UsUnit
        {
            get
            {
                return m_usUnit;
            }
        }

        public Support.Units.Unit SiUnit
        {
            get
            {
                return m_siUnit;
            }
        }

        #endregion Properties
    }
}
