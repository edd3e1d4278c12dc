/*
 * Defines the table editor for a list of curve-number areas, with a description, a CN value, an
 * area and two impervious percentages per row. The description and CN columns both carry an extra
 * command that opens a selection action over the CnLibrary references. The chosen reference's CN
 * value and a built description are written into the current row, or into a newly added row when
 * none is current. GetDescription builds that description by walking the reference's parent chain.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    public class CnAreaListCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
    {
        #region Constructors...

        public CnAreaListCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }
        #endregion

        #region Overridden...

        protected override void InitializeFieldDefinitions()
        {
            // Clearing first keeps a repeated initialization from adding the five definitions
            // twice.
            FieldDefinitions.Clear();
            //Cn Description
            IEditField field = (IEditField)CollectionFieldListManager.Field("CnAreaList_CnDescription");
            // The description is a plain domain field with no numeric formatter. The next
            // statement attaches the CN selection command to it as the latest definition in the
            // list.
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands
                .Add(new CommandItem(TextManager.Current["SelectCn"], new SimpleCommand(SelectSoilCn)));

            //CN
            AddNewDomainFieldDefinition("CnAreaList_CN", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.NoDecimals)]);
            ((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands
                .Add(new CommandItem(TextManager.Current["SelectCn"], new SimpleCommand(SelectSoilCn)));

            //Area
            AddNewDomainFieldDefinition("CnAreaList_Area", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area)]);

            //Connected Impervious Percentage
            AddNewDomainFieldDefinition("CnAreaList_PercentConnectedImperviousArea", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IntegerPercent)]);

            //Unconnected Impervious Percentage
            AddNewDomainFieldDefinition("CnAreaList_PercentUnconnectedImperviousArea", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IntegerPercent)]);
        }

        protected override void InitializeColumnDefinitions()
        {
            // Each column binds to a definition by name, so these strings must match the names
            // used in InitializeFieldDefinitions.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CnAreaList_CnDescription"), 30));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CnAreaList_CN"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CnAreaList_Area"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CnAreaList_PercentConnectedImperviousArea"), 25));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("CnAreaList_PercentUnconnectedImperviousArea"), 25));
        }
        #endregion

        #region SewerOS
        /// <summary>
        /// Runs from either column's extra command. If the selection action returns null, nothing
        /// changes. Otherwise the target row is the current Position, or a row created by AddNew
        /// when Position is -1.
        /// </summary>
        void SelectSoilCn()
        {
            IEngineeringReference reference = CollectionArguments.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetSelectEngineeringReferenceAction(new[] { "CnLibrary" }).Execute();
            if (reference != null)
            {
                int index = -1;
                if (Position == -1)
                {
                    index = AddNew();
                }
                else
                {
                    index = Position;
                }

                // The CN is read from the reference's HmiCnLibrarySoilTypeValue field using the
                // reference's Id. It is written at the target row through the binding definition,
                // not the plain field definition.
                IField cnField = reference.EngineeringReferenceField("HmiCnLibrarySoilTypeValue");
                IPositioningFieldDefinition fieldDef = (IPositioningFieldDefinition)BindingFieldDefinitionNamed("CnAreaList_CN");
                IPositioningFieldDefinition fieldDef2 = (IPositioningFieldDefinition)BindingFieldDefinitionNamed("CnAreaList_CnDescription");

                fieldDef.SetValueAt(index, cnField.GetValue(reference.Id));
                string description = GetDescription(reference);
                fieldDef2.SetValueAt(index, description);

                //force the grid to refresh
                int pos = Position;
                Position = -1;
                Position = pos;
                Commit();
            }
        }
        #endregion
        /// <summary>
        /// Builds the description column text from the reference's ancestors. Example: a reference
        /// labelled Meadow under Group B under Soils gives parents [Soils, Group B] and the joined
        /// text "Soils - Group B".
        /// </summary>
        private string GetDescription(IEngineeringReference areference)
        {
            string parentItemDescription = areference.Label;
            IList parents = new ArrayList(10);

            // The walk stops when the parent id no longer exists in the manager or the element
            // there is not an ITreeElement.
            int parentId = areference.ParentID;
            //walk up the tree
            while (areference.Manager.Exists(parentId))
            {
                if (!(areference.Manager.Element(parentId) is ITreeElement))
                {
                    break;
                }
                ITreeElement parentitem = (ITreeElement)areference.Manager.Element(parentId);
                // Inserting at the front leaves the list ordered from the root down to the nearest
                // parent.
                parents.Insert(0, parentitem);
                parentId = parentitem.ParentID;
            }
            // With no parents, the reference's own label stays in parentItemDescription, so the
            // label is passed to the text format in both positions.
            if (parents.Count > 0)
            {
                parentItemDescription = string.Empty;
                for (int i = 0; i < parents.Count; i++)
                {
                    ITreeElement parentitem = (ITreeElement)parents[i];
                    parentItemDescription += parentitem.Label;
                    if (i < (parents.Count - 1))
                    {
                        parentItemDescription += " - ";
                    }
                }
            }
            // The final text comes from the localized format under this key, filled with the
            // joined parent labels and then the reference's label.
            return TextManager.Current["hmac.CnAreaListCollectionTableEditorModel.Description", parentItemDescription, areference.Label];
        }
    }
}
