using Syrofen.Support.Storage;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Class to represent a one or two feature classes to be accessed in an AutoCAD DXF files.
	/// </summary>
	public class HmAutoCADExternalTableLink : HmExternalTableLink
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="HmAutoCADExternalTableLink"/> class.
        /// </summary>
        /// <param name="atablename">The table to link to in the AutoCAD file.</param>
		public HmAutoCADExternalTableLink(string atablename) : base(atablename)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="HmAutoCADExternalTableLink"/> class.
        /// </summary>
        /// <param name="featureName">The name of the Feature type that will be linked to.</param>
        /// <param name="atablename">The table in the AutoCAD file.</param>
        /// <param name="cadLayerName">Name of the AutoCAD layer.</param>
		public HmAutoCADExternalTableLink(string featureName, string atablename, string cadLayerName) : this(atablename)
        {
            // FeatureName is the CAD layer name used to filter rows; CADLayerName is one of the
            // fixed point, line or area names that choose the entity type.
            this.CADLayerName = cadLayerName;
            this.FeatureName = featureName;
        }

        #region HmAutoCADExternalTableLink Members

        /// <summary>
        /// Gets or sets the name of the AutoCAD layer.
        /// </summary>
        /// <value>The name of the AutoCAD layer.</value>
        public string CADLayerName
        {
            get { return m_CADLayerName; }
            set { m_CADLayerName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the Feature type that will be linked to in this table.
        /// </summary>
        /// <value>The name of the Feature.</value>
        public string FeatureName
        {
            get { return m_FeatureName; }
            set { m_FeatureName = value; }
        }

        #endregion

        #region Overrides

        public override string Name
        {
            // Fixed storage name for this link type, which persisted projects depend on.
            get { return "AutoCADExternalTableLink"; }
        }

        #endregion

        #region Storage

        protected override void WriteFields(IStorageWriteStream stream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)stream;

            // Both attributes are written before the base fields, and ReadFields reads them in the
            // same order, so the two methods must stay in step.
            xmlStream.WriteAttribute("CADLayerName", m_CADLayerName);
            xmlStream.WriteAttribute("FeatureName", m_FeatureName);
                     
            base.WriteFields(stream);
        }

        protected override void ReadFields(IStorageReadStream stream, int version)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;

            m_CADLayerName              = xmlStream.ReadStringAttribute("CADLayerName");
            m_FeatureName               = xmlStream.ReadStringAttribute("FeatureName");
            
            base.ReadFields(stream, version);
        }

        #endregion

        #region member variables
        /// <summary>
        /// Empty defaults mean a link made with the one-argument constructor matches no layer type
        /// and gives empty geometry maps.
        /// </summary>
        private string m_CADLayerName = string.Empty;
        private string m_FeatureName = string.Empty;

        #endregion


    }
}
