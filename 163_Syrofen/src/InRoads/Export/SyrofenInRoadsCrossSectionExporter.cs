namespace Syrofen.InRoads.Export
{
	using Syrofen.Domain;
	using Syrofen.Domain.DaoInterop;
	using Syrofen.StormSewer.Support.InRoads.Data;
	using Syrofen.StormSewer.Support.InRoads.Export;
	using Syrofen.StormSewer.Support.InRoads;
	
	/// <summary>
	/// <para>Exports cross sections data to InRoads.</para>
	/// </summary>
	/// <remarks>
	/// <para>Creates <see cref="InRoadsCrossSection"/> elements and registers them in the project data.</para>
	/// </remarks>
	public class SyrofenInRoadsCrossSectionExporter : InRoadsDomainElementExporter
	{
		#region Constructors (1) 

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="SyrofenInRoadsCrossSectionExporter"/> class 
        /// given the parent project, processor, dataSet, and syncMode objects.</para>
		/// </summary>
        /// <param name="proj">
        /// <para>The InRoads project being exported.</para>
		/// </param>
        /// <param name="processor">
        /// <para>The processor to use.</para>
        /// </param>
        /// <param name="dataSet">
        /// <para>The dataSet to use.</para>
        /// <seealso cref="IDomainDataSet"/>
        /// </param>
        /// <param name="syncMode">
        /// <para>Whether or not the elements should be synchronized directly.</para>
		/// </param>
		public SyrofenInRoadsCrossSectionExporter( InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, bool syncMode )
            : base( proj, processor, dataSet, syncMode )
		{
		}
		#endregion Constructors 


		#region Methods (2) 

		// Abstract Methods (2) 
		/// <summary>
		/// <para>Creates a cross section with the given label and adds it to the project's cross section map.</para>
		/// </summary>
		/// <returns>
        /// <para>The new <see cref="InRoadsCrossSection"/>.</para>
		/// </returns>
		protected override InRoadsElement CreateElement( string label )
		{
            InRoadsCrossSection x = new InRoadsCrossSection();
            // The name must be set before registering, because the next line reads the map key
            // from Name; swapping the two lines would register the element under an unset name.
            x.Name = label;
            // Registered under its label so that later lookups in the project data by that label
            // find this same instance that the method returns.
            ProjectData.CrossSectionMap.Add( x.Name, x );
			return x;
		}

		/// <summary>
		/// <para>Returns the main element type created by this class.</para>
		/// </summary>
		/// <returns>
		/// <para>The domain element type of cross sections.</para>
		/// </returns>
		protected override DomainElementType GetDomainElementType()
		{
			// Tells the base exporter that this exporter's elements are cross sections of the
			// domain data set.
			return DomainElementType.CrossSectionNodeElementManager;
		}
		// End of Abstract Methods 
		
		#region Virtual Methods (2) 
		/// <summary>
		/// <para>Gets the name of the table where this element is stored in the database.</para>
		/// </summary>
		/// <returns>
		/// <para>The table name.</para>
		/// </returns>
		protected override string GetElementTable()
		{
            return "Manholes";
		}


		/// <summary>
		/// <para>Performs the actual exporting of the data into the Design Data database.</para>
		/// </summary>
		/// <param name="db">
		/// <para>An open database with the appropriate schema, already setup to be used.</para>
		/// </param>
		protected override void ExportDesignData( DaoDatabase db )
		{

			// Nothing specific to cross sections is written here; the design-data export is
			// entirely the base exporter's.
			base.ExportDesignData( db );
		}

		
		// End of Virtual Methods (2) 
		#endregion Virtual Methods 
		#endregion Methods 
	}
}
