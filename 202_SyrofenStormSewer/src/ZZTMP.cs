// TEMPORARY placeholders for the shell-cycle work branch only (never merged as is): the catalog group replaces them with the real classes.
namespace Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses { public class CatalogConduitClassTreeEditorModel { public CatalogConduitClassTreeEditorModel(params object[] a){} } }
namespace Syrofen.StormSewer.Components.CatalogConduitClasses { public enum RoughnessType { Flow, Normal, LogLaw, PowerLaw } }
