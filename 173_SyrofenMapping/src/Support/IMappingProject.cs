/*
 * Extends a labeled domain project with mapping state. This covers element symbology managers,
 * contour definitions, project tooltips, view associations and a post-calculation processor, plus
 * a default layer color and line width multiplier per element type id.
 */
using System.Drawing;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Adapting;

namespace Syrofen.Mapping.Support
{
    public interface IMappingProject : ILabeledElementDomainProject
    {
        ElementSymbologyManagerCollection ElementSymbologyManagerCollection { get; }

        ContourDefinitionManager ContourDefinitionManager { get; }

        IWorkspaceTooltipsManager TooltipsProjectWorkspaceManager { get; }

        ViewAssociationsManager ViewAssociationsManager { get; }
		
		Color GetDefaultLayerColor(int elementTypeId);

		double GetDefaultLayerLineWidthMultiplier( int elementTypeId );

        PostCalculationProcessorElement PostCalculationProcessor { get; }
   }
}
