/*
 * Builds a grid's columns from three fixed base columns (id, label and element type) plus the
 * result columns registered under whichever category is current. Subclasses register result fields
 * through AddCategorizedUnitFieldDefinition, and the visible columns are rebuilt only when
 * SetCurrentCategory runs. The constructor selects the first entry of the abstract Categories
 * list.
 */
namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
  using System.Collections.Generic;
  using System.Linq;

  using Syrofen.Domain;
  using Syrofen.Framework.Adapting;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Support;
  using Syrofen.Support.Support;

  public abstract class CategorizedFlexGridControlEditorModel : SwmmElementSummaryTableEditorModelBase
  {
    /// <summary>
    /// Pairs each category with one column, kept in the order they were added, and the same
    /// category can appear many times.
    /// </summary>
    private List<GenericPair<string, ColumnDefinition>> _CategorizedColumnDefs = new List<GenericPair<string, ColumnDefinition>>();

    private string _CurrentCategory;

    public CategorizedFlexGridControlEditorModel(string editorModelName, DomainElementType elementType, IModelingElementManager manager, NumericPresentationManager npm,
                                                 DomainElementEventChannel channel, UndoManager aundoManager, IDomainProject project)
      : base(editorModelName, elementType, manager, npm, channel, aundoManager, project)
    {
      // Categories is read here, during construction and before any subclass constructor body
      // runs, so the override must not rely on subclass state, and an empty array throws.
      SetCurrentCategory(Categories[0]);
    }

    public void SetCurrentCategory(string category)
    {
      _CurrentCategory = category;
      // Replaces ColumnDefinitions completely, so columns registered afterwards only appear after
      // another call.
      UpdateColumnDefs();
    }

    private void UpdateColumnDefs()
    {
      // Matches categories by exact string equality, so a category name with no registered columns
      // gives only the three base columns.
      IEnumerable<ColumnDefinition> categorizedColumnDefs =
        _CategorizedColumnDefs.Where(pair => pair.First == _CurrentCategory).Select(pair => pair.Second);

      List<ColumnDefinition> columnDefs = GetBaseColumnDefintions();
      columnDefs.AddRange(categorizedColumnDefs);

      ColumnDefinitions = columnDefs;
    }

    private List<ColumnDefinition> GetBaseColumnDefintions()
    {
      var baseColDefs = new List<ColumnDefinition>();
      // Every column, base or categorized, is 15 wide.
      baseColDefs.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 15));
      baseColDefs.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
      baseColDefs.Add(new ColumnDefinition(FieldDefinitionNamed("SummaryElementTypeField"), 15));
      return baseColDefs;
    }

    /// <summary>
    /// Registers the unitized result field and caches its column under the category, without
    /// updating the current columns.
    /// </summary>
    protected void AddCategorizedUnitFieldDefinition(string resultFieldName, string resultRecordName, string category)
    {
      IFieldDefinition fieldDef = AddUnitizedResultFieldDefinition(resultFieldName, resultRecordName);
      CacheColumnDefitionFromFieldDefition(category, fieldDef);
    }

    private void CacheColumnDefitionFromFieldDefition(string category, IFieldDefinition fieldDef)
    {
      var columnDef = new ColumnDefinition(fieldDef, 15);
      _CategorizedColumnDefs.Add(new GenericPair<string, ColumnDefinition>(category, columnDef));
    }

    public abstract string[] Categories { get; }
  }
}
