/*
 * Extends a mapping project with its drawing, drawing options, background layer and folder
 * managers, Bing Maps background definition and decoration symbols. It also reports database and
 * drawing open counts, whether the drawing needs import or synchronization, and whether element
 * type IDs changed. Only NeedDrawingImport can be set.
 */
using Syrofen.Mapping.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public interface IGraphicalProject : IMappingProject
    {
        Drawing Drawing { get;}

        DrawingOptions DrawingOptions { get;}

        BackgroundLayerDefinitionManager BackgroundLayerManager { get;}

        BackgroundLayerFolderDefinitionManager BackgroundLayerFolderManager { get;}

        IBackgroundLayerBingMapsDefinitionData BingMapsBackgroundDefinition { get;}

        bool NeedDrawingImport { get;set;}
        
        bool NeedDrawingSynchronization { get;}

        uint DatabaseTotalNumberOfOpens { get;}

        uint DrawingTotalNumberOfOpens { get;}

        bool ElementTypeIDsWereChanged { get;}

        void SynchronizeTotalNumberOfOpens();

        DrawingSymbol[] AllDecorationSymbols { get;}
    }
}
