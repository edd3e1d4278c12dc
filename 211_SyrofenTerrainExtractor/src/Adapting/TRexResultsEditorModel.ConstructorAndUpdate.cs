using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Adapting
{
	public partial class TRexResultsEditorModel
	{
		/// <summary>
		/// Edits the results data; the elevations go to the named field of the given alternative type
		/// of the project's elements.
		/// </summary>
		public TRexResultsEditorModel(TRexResultsData data, IDomainProject project, string elevationFieldName, int elevationAlternative)
			: base("TRexResultsEditorModel", data)
		{
			m_Project = project;
			m_ElevationFieldName = elevationFieldName;
			m_ElevationFieldAlternativeType = elevationAlternative;
		}

		/// <summary>
		/// Writes the results into the physical alternative chosen: a new one, made under the chosen
		/// parent and named as the user gave, or an existing one.
		/// </summary>
		public void UpdateModelElevations(IProgressIndicator progress)
		{
			TRexResultsData data = (TRexResultsData)this.Element;
			int alternativeIDToWriteTo = data.WriteAlternativeType == WriteAlternativeType.New
				? CreatePhysicalAlternative(data.NewPhysicalAlternativeName, data.PhysicalParentAlternative)
				: data.PhysicalAlternative;
			UpdateElevations(alternativeIDToWriteTo, progress);
		}
	}
}
