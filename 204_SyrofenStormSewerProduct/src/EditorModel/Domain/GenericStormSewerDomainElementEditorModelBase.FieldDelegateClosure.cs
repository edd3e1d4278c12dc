/*
 * Answers per-element questions an editor asks about one field: whether to hide it, whether it is
 * read-only, whether to return null when read-only, and which loss-method choices to offer. Every
 * method takes a field definition and an element id and reads its data through the captured owner.
 * The hide tests clear two maps that live on the owner, then combine exclusion, enumerated-field,
 * custom and active-solver filters. The catalog-inlet tests look up the support-library inlet type
 * of the inlet that the element references. The read-only tests either check boundary and pond
 * values or pass the captured field to the owner's generic helpers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.Support;
using SupportInletTypeEnum = Syrofen.Domain.LibraryObjects.InletType;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    public abstract partial class GenericStormSewerDomainElementEditorModelBase
    {
        /// <summary>
        /// Holds the owner editor model and one field for the methods below. Each method returns
        /// true to hide or to make read-only. The owner is dereferenced on every path except the
        /// alternative-table early return, so it must be set before any method is called.
        /// </summary>
        private sealed class FieldDelegateClosure
        {
            /// <summary>
            /// Editor model whose field lookups, shared maps, exclusions, filters, project and
            /// active solver every method reads.
            /// </summary>
            public GenericStormSewerDomainElementEditorModelBase owner;
            /// <summary>
            /// Passed to ApplyCustomFilter only for non-enumerated domain fields and to the owner's
            /// generic read-only helpers. The other methods work from the attribute of the field
            /// definition they receive.
            /// </summary>
            public IField field;

            /// <summary>
            /// Returns true to hide. The result is the inverse of a visible flag that starts from
            /// the exclusion list and is then narrowed by the owner's filters.
            /// </summary>
            internal bool IsFieldHidden(IFieldDefinition fd, int id)
            {
                // These maps are shared state on the owner, so each call empties whatever an
                // earlier field's evaluation left before the filters below run.
                owner.FieldNameToEnumValueMap.Clear();
                owner.SubEnumFieldNameIsVisibleMap.Clear();

                // The cast requires a DomainFieldDefinition and throws InvalidCastException for
                // any other implementation.
                IField attribute = ((DomainFieldDefinition)fd).GetAttribute();
                // Attributes that are not editable are hidden at once. This includes a null
                // attribute, because an is-test on null is false.
                if (!(attribute is IEditField))
                    return true;

                // For example, a name present as a key in ExcludedFields starts as not visible.
                bool visible = !owner.ExcludedFields.ContainsKey(fd.Name);
                IDomainField domainField = attribute as IDomainField;
                if (domainField != null)
                {
                    if (domainField.FieldType.IsEnumeratedMemberField || domainField.FieldType.IsSharedEnumeratedMemberField)
                    {
                        // For enumerated member fields the current flag is handed to
                        // FilterEnumeratedField even when it is already false. Because of &&,
                        // ApplyCustomFilter runs only when FilterEnumeratedField returns true.
                        // Each filter call gets its own fresh empty dictionary.
                        visible = owner.FilterEnumeratedField(visible, domainField, id, false, new Dictionary<string, bool>(), -1)
                            && owner.ApplyCustomFilter(domainField, id, false, new Dictionary<string, bool>());
                    }
                    else if (visible)
                    {
                        // Other domain fields are filtered only while still visible, and this
                        // branch passes the captured field, not the domain field taken from fd.
                        visible = owner.ApplyCustomFilter(field, id, false, new Dictionary<string, bool>());
                    }
                }
                else if (visible)
                {
                    // Editable attributes that are not domain fields pass their own attribute to
                    // the custom filter.
                    visible = owner.ApplyCustomFilter(attribute, id, false, new Dictionary<string, bool>());
                }
                // Inverts, so a visible field yields false (shown).
                return !visible;
            }

            /// <summary>
            /// Shows the field only when the element's InletType is Catalog and its
            /// CatalogInletType_InletID names an existing element whose support-library inlet type
            /// is Ditch. Every other path returns true.
            /// </summary>
            internal bool IsHiddenUnlessDitch(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                // A non-catalog inlet skips the lookup below and falls through to hidden.
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    // The stored value is unboxed straight to int.
                    int catalogInletID = (int)catalogField.GetValue(id);
                    // An id of 0 or less is rejected before Exists is called, so the data set is
                    // queried only for positive ids.
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        // The inlet type is read for the catalog element id, not for the element
                        // being edited.
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        if ((SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID) == SupportInletTypeEnum.Ditch)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Applies the same test as IsHiddenUnlessDitch: shown only for a catalog inlet whose
            /// existing catalog entry is of type Ditch.
            /// </summary>
            internal bool IsHiddenUnlessDitchSecondary(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        if ((SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID) == SupportInletTypeEnum.Ditch)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Shows the field only when the element is a catalog inlet whose existing catalog
            /// entry is Grate, Slot or Combination. In every other case it returns true.
            /// </summary>
            internal bool IsHiddenUnlessGrateLike(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        // The support inlet type is read once into a local, so the three
                        // comparisons below query the field only once.
                        SupportInletTypeEnum supportInletType = (SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID);
                        if (supportInletType == SupportInletTypeEnum.Grate || supportInletType == SupportInletTypeEnum.Slot || supportInletType == SupportInletTypeEnum.Combination)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Applies the same test as IsHiddenUnlessGrateLike: shown for catalog entries of type
            /// Grate, Slot or Combination.
            /// </summary>
            internal bool IsHiddenUnlessGrateLikeSecondary(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        SupportInletTypeEnum supportInletType = (SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID);
                        if (supportInletType == SupportInletTypeEnum.Grate || supportInletType == SupportInletTypeEnum.Slot || supportInletType == SupportInletTypeEnum.Combination)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Shows the field only when the element is a catalog inlet whose existing catalog
            /// entry is Curb or Combination. Combination also passes the grate tests, so a
            /// combination catalog inlet shows both groups of fields.
            /// </summary>
            internal bool IsHiddenUnlessCurbLike(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        SupportInletTypeEnum supportInletType = (SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID);
                        // For example, a Grate catalog entry fails here and the method returns
                        // true (hidden).
                        if (supportInletType == SupportInletTypeEnum.Curb || supportInletType == SupportInletTypeEnum.Combination)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Applies the same test as IsHiddenUnlessCurbLike: shown for catalog entries of type
            /// Curb or Combination.
            /// </summary>
            internal bool IsHiddenUnlessCurbLikeSecondary(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        SupportInletTypeEnum supportInletType = (SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID);
                        if (supportInletType == SupportInletTypeEnum.Curb || supportInletType == SupportInletTypeEnum.Combination)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Accepts the same three support inlet types as IsHiddenUnlessGrateLike, Slot,
            /// Combination and Grate, listed in a different order.
            /// </summary>
            internal bool IsHiddenUnlessGrateOrSlot(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        SupportInletTypeEnum supportInletType = (SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID);
                        if (supportInletType == SupportInletTypeEnum.Slot || supportInletType == SupportInletTypeEnum.Combination || supportInletType == SupportInletTypeEnum.Grate)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Applies the same test as IsHiddenUnlessGrateOrSlot.
            /// </summary>
            internal bool IsHiddenUnlessGrateOrSlotSecondary(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        SupportInletTypeEnum supportInletType = (SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID);
                        if (supportInletType == SupportInletTypeEnum.Slot || supportInletType == SupportInletTypeEnum.Combination || supportInletType == SupportInletTypeEnum.Grate)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Shows the field only when the element is a catalog inlet whose existing catalog
            /// entry is GenericRating or Generic.
            /// </summary>
            internal bool IsHiddenUnlessGeneric(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        SupportInletTypeEnum supportInletType = (SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID);
                        if (supportInletType == SupportInletTypeEnum.GenericRating || supportInletType == SupportInletTypeEnum.Generic)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Applies the same test as IsHiddenUnlessGeneric.
            /// </summary>
            internal bool IsHiddenUnlessGenericSecondary(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        SupportInletTypeEnum supportInletType = (SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID);
                        if (supportInletType == SupportInletTypeEnum.GenericRating || supportInletType == SupportInletTypeEnum.Generic)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Narrower than IsHiddenUnlessGeneric: only a GenericRating catalog entry shows the
            /// field, so a plain Generic entry leaves it hidden.
            /// </summary>
            internal bool IsHiddenUnlessGenericRating(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        if ((SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID) == SupportInletTypeEnum.GenericRating)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Applies the same test as IsHiddenUnlessGenericRating.
            /// </summary>
            internal bool IsHiddenUnlessGenericRatingSecondary(IFieldDefinition fd, int id)
            {
                IDomainFieldDefinition inletTypeField = owner.FieldDefinitionNamed("InletType") as IDomainFieldDefinition;
                if ((InletTypeEnum)inletTypeField.GetValue(id) == InletTypeEnum.Catalog)
                {
                    IDomainFieldDefinition catalogField = owner.FieldDefinitionNamed("CatalogInletType_InletID") as IDomainFieldDefinition;
                    int catalogInletID = (int)catalogField.GetValue(id);
                    if (catalogInletID > 0 && owner.Project.DomainDataSet.Exists(catalogInletID))
                    {
                        IField supportInletTypeField = owner.Project.DomainDataSet.FieldManager.SupportElementField("InletType", "Inlet");
                        if ((SupportInletTypeEnum)supportInletTypeField.GetValue(catalogInletID) == SupportInletTypeEnum.GenericRating)
                            return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Builds the loss-method choice list for the element. The RtkInitialAbstraction entry
            /// is dropped unless the element's Hydrologic RunoffMethodType is RtkUnitHydrograph, so
            /// that loss method is offered only together with that runoff method.
            /// </summary>
            internal IList GetLossMethodChoices(IFieldDefinition fd, int id)
            {
                // The as-cast gives null when the attribute is not an enumerated field, and that
                // value goes to the factory as it is.
                IEnumeratedField enumeratedField = ((DomainFieldDefinition)fd).GetAttribute() as IEnumeratedField;
                IList choices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(enumeratedField, true, owner.ActiveSolver);
                IField runoffMethodField = owner.DomainElementField("RunoffMethodType", "Hydrologic");
                // For example, any runoff method other than RtkUnitHydrograph enters this block
                // and removes the entry.
                if ((RunoffMethodTypeEnum)runoffMethodField.GetValue(id) != RunoffMethodTypeEnum.RtkUnitHydrograph)
                {
                    // -1 marks "not found". Index 0 is a valid position, so the sentinel must lie
                    // outside the list's range.
                    int removeIndex = -1;
                    for (int i = 0; i < choices.Count; i++)
                    {
                        // Each entry is cast to DictionaryEntryEx and its Value is unboxed as a
                        // loss method. The loop stops at the first match, so only one such entry
                        // is removed.
                        if ((LossMethodTypeEnum)((DictionaryEntryEx)choices[i]).Value == LossMethodTypeEnum.RtkInitialAbstraction)
                        {
                            removeIndex = i;
                            break;
                        }
                    }
                    // When no entry matched, the list is returned unchanged.
                    if (removeIndex > -1)
                        choices.RemoveAt(removeIndex);
                }
                return choices;
            }

            /// <summary>
            /// Follows the same steps as IsFieldHidden, but each branch also requires
            /// ApplyActiveSolver to accept the field. Evaluation stops at the first filter that
            /// returns false.
            /// </summary>
            internal bool IsSolverFieldHidden(IFieldDefinition fd, int id)
            {
                owner.FieldNameToEnumValueMap.Clear();
                owner.SubEnumFieldNameIsVisibleMap.Clear();

                IField attribute = ((DomainFieldDefinition)fd).GetAttribute();
                if (!(attribute is IEditField))
                    return true;

                bool visible = !owner.ExcludedFields.ContainsKey(fd.Name);
                IDomainField domainField = attribute as IDomainField;
                if (domainField != null)
                {
                    if (domainField.FieldType.IsEnumeratedMemberField || domainField.FieldType.IsSharedEnumeratedMemberField)
                    {
                        visible = owner.FilterEnumeratedField(visible, domainField, id, false, new Dictionary<string, bool>(), -1)
                            && owner.ApplyCustomFilter(domainField, id, false, new Dictionary<string, bool>())
                            && owner.ApplyActiveSolver(domainField);
                    }
                    else if (visible)
                    {
                        visible = owner.ApplyCustomFilter(field, id, false, new Dictionary<string, bool>())
                            && owner.ApplyActiveSolver(domainField);
                    }
                }
                else if (visible)
                {
                    visible = owner.ApplyCustomFilter(attribute, id, false, new Dictionary<string, bool>())
                        && owner.ApplyActiveSolver(domainField);
                }

                // Adds a rule for the GutterShape field on element type 10: it is hidden when the
                // active numerical engine of the active scenario is GVFPressureEngine.
                if (fd.Name == "GutterShape" && owner.ElementTypeID == 10)
                {
                    // The engine name is fetched only while the field is still visible, and it is
                    // read through owner.Manager's data set for the active scenario id.
                    if (visible && ActiveEngineLibrary.GetActiveNumericalEngineName(owner.Manager.DomainDataSet, owner.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID) == "GVFPressureEngine")
                        visible = false;
                }
                // Returns the inverted flag, so true means hidden.
                return !visible;
            }

            /// <summary>
            /// Same as IsSolverFieldHidden, except that attributes which are not editable but whose
            /// data type is Collection are shown instead of hidden.
            /// </summary>
            internal bool IsSolverFieldHiddenShowingCollections(IFieldDefinition fd, int id)
            {
                owner.FieldNameToEnumValueMap.Clear();
                owner.SubEnumFieldNameIsVisibleMap.Clear();

                IField attribute = ((DomainFieldDefinition)fd).GetAttribute();
                // This test must come before the general non-editable check below. If the two were
                // swapped, collection attributes would be hidden like every other non-editable
                // one.
                if (!(attribute is IEditField) && attribute.FieldDataType == FieldDataType.Collection)
                    return false;
                if (!(attribute is IEditField))
                    return true;

                // From here on, the logic matches IsSolverFieldHidden, including the GutterShape
                // rule.
                bool visible = !owner.ExcludedFields.ContainsKey(fd.Name);
                IDomainField domainField = attribute as IDomainField;
                if (domainField != null)
                {
                    if (domainField.FieldType.IsEnumeratedMemberField || domainField.FieldType.IsSharedEnumeratedMemberField)
                    {
                        visible = owner.FilterEnumeratedField(visible, domainField, id, false, new Dictionary<string, bool>(), -1)
                            && owner.ApplyCustomFilter(domainField, id, false, new Dictionary<string, bool>())
                            && owner.ApplyActiveSolver(domainField);
                    }
                    else if (visible)
                    {
                        visible = owner.ApplyCustomFilter(field, id, false, new Dictionary<string, bool>())
                            && owner.ApplyActiveSolver(domainField);
                    }
                }
                else if (visible)
                {
                    visible = owner.ApplyCustomFilter(attribute, id, false, new Dictionary<string, bool>())
                        && owner.ApplyActiveSolver(domainField);
                }

                if (fd.Name == "GutterShape" && owner.ElementTypeID == 10)
                {
                    if (visible && ActiveEngineLibrary.GetActiveNumericalEngineName(owner.Manager.DomainDataSet, owner.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID) == "GVFPressureEngine")
                        visible = false;
                }
                return !visible;
            }

            /// <summary>
            /// Read-only exactly when the element's BoundaryConditionType is BoundaryElementType.
            /// An alternative-table owner always gets false, and so does a model with no
            /// BoundaryConditionType field.
            /// </summary>
            internal bool IsBoundaryElementReadOnly(IFieldDefinition fieldDef, int id)
            {
                // This check runs before any field lookup, so alternative tables never read the
                // boundary value.
                if (owner is IAlternativeTableEditorModel)
                    return false;

                IDomainFieldDefinition boundaryTypeField = owner.FieldDefinitionNamed("BoundaryConditionType") as IDomainFieldDefinition;
                if (boundaryTypeField == null)
                    return false;

                // For example, any boundary condition type other than BoundaryElementType gives
                // false (editable).
                return (BoundaryConditionTypeEnum)boundaryTypeField.GetValue(id) == BoundaryConditionTypeEnum.BoundaryElementType;
            }

            /// <summary>
            /// Passes the captured field, the definition and the element id to the owner's shared
            /// read-only rule.
            /// </summary>
            internal bool IsGenericReadOnly(IFieldDefinition fd, int id)
            {
                return owner.GetGenericReadOnlyState(field, fd, id);
            }

            /// <summary>
            /// Passes the captured field to the owner, which decides whether a null value is
            /// returned while the field is read-only.
            /// </summary>
            internal bool ReturnNullWhenReadOnly(IFieldDefinition fd, int id)
            {
                return owner.GetGenericReturnNullvalueWhenReadOnly(field, fd, id);
            }

            /// <summary>
            /// Same delegation as IsGenericReadOnly, with the parameter named fieldDef.
            /// </summary>
            internal bool IsGenericReadOnlySecond(IFieldDefinition fieldDef, int id)
            {
                return owner.GetGenericReadOnlyState(field, fieldDef, id);
            }

            /// <summary>
            /// Same delegation as IsGenericReadOnly.
            /// </summary>
            internal bool IsGenericReadOnlyThird(IFieldDefinition fd, int id)
            {
                return owner.GetGenericReadOnlyState(field, fd, id);
            }

            /// <summary>
            /// Same delegation as ReturnNullWhenReadOnly.
            /// </summary>
            internal bool ReturnNullWhenReadOnlySecond(IFieldDefinition fd, int id)
            {
                return owner.GetGenericReturnNullvalueWhenReadOnly(field, fd, id);
            }

            /// <summary>
            /// Decides whether the pond connection is read-only. With no BoundaryConditionType
            /// field it is editable. In an alternative table it is read-only unless the type is
            /// BoundaryElementType. Otherwise it is read-only when an upstream pond is set or the
            /// type is not BoundaryElementType.
            /// </summary>
            internal bool IsPondConnectionReadOnly(IFieldDefinition fieldDef, int id)
            {
                IDomainFieldDefinition boundaryTypeField = owner.FieldDefinitionNamed("BoundaryConditionType") as IDomainFieldDefinition;
                if (boundaryTypeField == null)
                    return false;

                // Here the result is the opposite of IsBoundaryElementReadOnly's outcome for the
                // same value, and the pond field is not consulted.
                if (owner is IAlternativeTableEditorModel)
                    return (BoundaryConditionTypeEnum)boundaryTypeField.GetValue(id) != BoundaryConditionTypeEnum.BoundaryElementType;

                IDomainFieldDefinition pondField = owner.FieldDefinitionNamed("Physical_UpstreamPondID") as IDomainFieldDefinition;
                // A model without the upstream pond field is treated as editable.
                if (pondField == null)
                    return false;

                BoundaryConditionTypeEnum boundaryType = (BoundaryConditionTypeEnum)boundaryTypeField.GetValue(id);
                // The pond value stays boxed: the is-int test treats null or a non-int value as
                // "no pond" instead of failing on unboxing.
                object pondID = pondField.GetValue(id);
                // For example, with BoundaryElementType and pond id 0 the result is false
                // (editable); a pond id of 7 makes it read-only.
                return (pondID is int && (int)pondID > 0) || boundaryType != BoundaryConditionTypeEnum.BoundaryElementType;
            }

            /// <summary>
            /// Same delegation as IsGenericReadOnly.
            /// </summary>
            internal bool IsGenericReadOnlyFourth(IFieldDefinition fd, int id)
            {
                return owner.GetGenericReadOnlyState(field, fd, id);
            }

            /// <summary>
            /// Same delegation as ReturnNullWhenReadOnly.
            /// </summary>
            internal bool ReturnNullWhenReadOnlyThird(IFieldDefinition fd, int id)
            {
                return owner.GetGenericReturnNullvalueWhenReadOnly(field, fd, id);
            }

            /// <summary>
            /// Same delegation as IsGenericReadOnly.
            /// </summary>
            internal bool IsGenericReadOnlyFifth(IFieldDefinition fd, int id)
            {
                return owner.GetGenericReadOnlyState(field, fd, id);
            }

            /// <summary>
            /// Same delegation as ReturnNullWhenReadOnly.
            /// </summary>
            internal bool ReturnNullWhenReadOnlyFourth(IFieldDefinition fd, int id)
            {
                return owner.GetGenericReturnNullvalueWhenReadOnly(field, fd, id);
            }
        }
    }
}
