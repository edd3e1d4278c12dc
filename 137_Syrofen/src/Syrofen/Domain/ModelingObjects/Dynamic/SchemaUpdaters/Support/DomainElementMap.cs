/*
 * Base for maps that move one domain element type's data into another during a schema update.
 * RunPreUpdate records the source element IDs, builds the alternators, reads their data and then
 * renames fields. RunPostUpdate has each alternator write the stored data back. Subclasses fill
 * FieldRenamers and Alternators through the two abstract methods.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
  /// <summary>
  /// Maps one domain element type onto another through alternators and field renamers
  /// </summary>
  public abstract class DomainElementMap : ElementMap
  {
    private List<DomainElementFieldRenamer> _FieldRenamers = new List<DomainElementFieldRenamer>();
    private List<DynamicAlternator> _Alternators = new List<DynamicAlternator>();
    private IDomainDataSetType _DataSetType;
    private IProgressIndicator _ProgressIndicator;
    private IDomainDataSet _OldDataSet;

    /// <summary>
    /// Used for cases where the field name changed from the old schema to the new schema.
    /// </summary>
    protected abstract void InitializeFieldRenamers();
    protected abstract void InitializeAlternators();


    /// <summary>
    /// InitializeFieldRenamers runs here, before any derived constructor body, so overrides can use
    /// only what base constructors have set.
    /// </summary>
    public DomainElementMap(int sourceElementType,
      int elementType,
      IDomainDataSetType dataSetType,
      IProgressIndicator progressIndicator)
      : base(sourceElementType, elementType)
    {
      _ProgressIndicator = progressIndicator;
      _DataSetType = dataSetType;
      InitializeFieldRenamers();
    }

    public DomainElementMap(int sourceElementType,
      int elementType,
      IDomainDataSetType dataSetType,
      IProgressIndicator progressIndicator,
      IDomainDataSet oldDataSet)
      : this(sourceElementType, elementType, dataSetType, progressIndicator)
    {
      _OldDataSet = oldDataSet;
    }

    /// <summary>
    /// Order matters: DataSet must be set before InitializeSourceIds and InitializeAlternators,
    /// which read it, and field types are renamed only after the alternators have read data under
    /// the old names.
    /// </summary>
    public override void RunPreUpdate(IDomainDataSet dataSet)
    {
      DataSet = dataSet;
      InitializeSourceIds(dataSet);
      InitializeAlternators();
      RunFieldMapsPreUpdate();
      RunAlternatorsGetData();
      RunFieldRenamers();
    }

    private void RunAlternatorsGetData()
    {
      foreach (var alternator in _Alternators)
      {
        alternator.GetData(SourceElementType, SourceIDs);
      }
    }

    private void RunFieldRenamers()
    {
      foreach (var renamer in _FieldRenamers)
      {
        renamer.Update(_DataSetType);
      }
    }

    public override void RunPostUpdate(IDomainDataSet dataSet)
    {
      DataSet = dataSet;
      RunAlternatorsSetData();
    }

    private void RunAlternatorsSetData()
    {
      foreach (var alternator in _Alternators)
      {
        alternator.SetData(SourceIDs, ElementType, SourceIDs);
      }
    }

    protected override void InitializeSourceIds(IDomainDataSet dataSet)
    {
      // Reads the DataSet property rather than the argument; RunPreUpdate assigns it first, so
      // both are the same.
      SourceIDs = DataSet.DomainElementManager(SourceElementType).ElementIDs();
    }

    protected List<DomainElementFieldRenamer> FieldRenamers
    {
      get { return _FieldRenamers; }
    }

    protected List<DynamicAlternator> Alternators
    {
      get { return _Alternators; }
    }

    protected Syrofen.Support.User.IProgressIndicator ProgressIndicator
    {
      get { return _ProgressIndicator; }
    }

    protected IDomainDataSet OldDataSet
    {
      get { return _OldDataSet; }
    }
  }
}
