/*
 * Supplies the choice lists for one editor model's grid dropdowns: gutter shapes, conduit shapes,
 * gutter materials, pressure pipe and cross-section materials, and culvert inlet coefficient
 * elements. It also keeps a gutter's shape and material in step with its referenced catalog
 * gutter. The value-set handlers and the list builders share the m_boolIsCommitting flag. While a
 * handler holds that flag, the list builders return their cached lists, or an empty list, instead
 * of rebuilding them. The cached lists stay until they are set to null, and the material builders
 * also refill the shared LibraryMap of label to roughness values whenever they rebuild their full
 * material list.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Syrofen.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Windows.Forms.Components;
using DrawingActions = Syrofen.Drawing.Control.Support.Actions;
using ConduitShape = ConduitShapeEnum;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.Support.EditorModel.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using System.Data;
using Syrofen.StormSewerProduct.Support.Actions;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    #region GenericStormSewerDomainElementEditorModelBase

    /// <summary>
    /// Abstract base class for all hydraulic model element editor models
    /// </summary>
    public abstract partial class GenericStormSewerDomainElementEditorModelBase : SelectableDomainElementTableEditorModelBase, 
        INetworkSelectableTableEditorModel, IReportEditorModelEx, IReportEditorModel, IGlobalEditableEditorModel
    {
        /// <summary>
        /// Returns the GutterShape choices for row id, filtered by the active solver. Only when the
        /// row's inlet gutter type is CatalogGutter does the list also get a leading "none" entry
        /// with value -1, the value the value-set handlers write when the referenced catalog gutter
        /// no longer exists.
        /// </summary>
        IList HandleCrossSectionGutterShapeList(IFieldDefinition fd, int id)
        {
            int id_ = id;
            IDomainFieldDefinition inletGutterTypeFD = FieldDefinitionNamed("InletGutterType") as IDomainFieldDefinition;
            // The raw value is cast straight to the enum here, with none of the null check that
            // HandleInletGutterType_ValueSet applies to the same field.
            InletGutterTypeEnum gutterType = (InletGutterTypeEnum)inletGutterTypeFD.GetValue(id_);

            if(gutterType == InletGutterTypeEnum.CatalogGutter)
            {
                IList crossSectionList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)EditableDomainElementField("GutterShape", "Physical"), true, ActiveSolver);
                // Index 0 puts the "none" entry above every factory entry, so a shape of -1 shows
                // as a readable choice rather than an unmatched value.
                crossSectionList.Insert(0, new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1, DictionaryEntryExStringType.Key));
                return crossSectionList;
            }
            else
            {
                // Non-catalog inlet gutters get the factory list unchanged, with no -1 entry.
                return ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)EditableDomainElementField("GutterShape", "Physical"), true, ActiveSolver);
            }
        }

        #region Private Methods

        /// <summary>
        /// Commits a new catalog gutter type ID to the catalog gutter type element. Sets the has gutter catalog changed flag. Resets the
        /// current list of materials. This will force a new list of materials to be created corresponding to the new catalog gutter type.
        /// </summary>
        /// <param name="sender">Not Used.</param>
        /// <param name="e">Not Used.</param>
        private void HandleCatalogGutterID_ValueSet(object sender, EventArgs e)
        {
            // Any handler of this class that runs while the flag is set, including a re-entrant
            // call to this one, skips its work. The material list builders instead return their
            // cached lists.
            if(!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;
                // Commit runs with the flag already set, so list builders called during it return
                // the cached lists rather than rebuilding them.
                Commit();
                IEditField catalogChangedField = EditableDomainElementField("Physical_HasGutterCatalogChanged", "Physical");
                catalogChangedField.SetValue(ElementId, true);

                // HandleGutterMaterialList rebuilds the full library list only when it is null, so
                // nulling it here forces a fresh read. While the flag is set, the builder returns
                // an empty list for either cache that is null.
                m_listGutterAllMaterials = null;
                m_listGutterMaterials = null;

                // The flag is cleared before the action runs and the event is raised, so any
                // handlers or list builders they trigger do their normal work.
                m_boolIsCommitting = false;

                ApplicationModel.GetActionFactory<Syrofen.StormSewer.Support.Actions.StormSewerActionFactory>().
                    GetUpdateGutterDescriptionsAction(ElementTypeID).Execute();

                // Only the row at Position is reported as modified, so only that grid row is
                // refreshed.
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new System.Collections.ArrayList(new int[] { Position })));
            }
        }

        /// <summary>
        /// For a gutter link whose gutter type is set to CatalogGutter, this validates the catalog
        /// gutter reference and copies the catalog gutter's shape into GutterShape. It clears the
        /// reference to 0 and the shape to -1 when the id is not positive or no longer exists.
        /// Other gutter types leave both fields untouched. Writes go through the field definitions,
        /// and the m_boolIsCommitting flag keeps nested value-set events from re-running this
        /// logic.
        /// </summary>
        private void HandleGutterLinkGutterType_ValueSet(object sender, EventArgs e)
        {
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;

                IDomainFieldDefinition gutterFieldDef = FieldDefinitionNamed("GutterLinkGutterType") as IDomainFieldDefinition;
                IDomainFieldDefinition shapeFieldDef = FieldDefinitionNamed("GutterShape") as IDomainFieldDefinition;
                // A null gutter type becomes the enum's default (zero) value and is then compared
                // like any other value. GetValue is called twice here, once for the test and once
                // for the cast.
                GutterLinkGutterType gutterType = gutterFieldDef.GetValue(ElementId) == null ? default(GutterLinkGutterType) : (GutterLinkGutterType)gutterFieldDef.GetValue(ElementId);
                if(gutterType == GutterLinkGutterType.CatalogGutter)
                {
                    DomainReferenceField aRef = new DomainReferenceField(
                        (IEditField)DomainElementField("CatalogGutterType_CatalogGutterID", "Physical"));
                    // Example: a reference of 0 or of an id missing from the domain data set takes
                    // the reset branch. An existing id such as 57 takes the copy branch, reading
                    // GutterShape from catalog gutter 57.
                    int iCatGutID = (int)aRef.GetValue(ElementId);
                    //Check with ProdLib to make sure that the id still exists.
                    if ((iCatGutID <= 0) || (!Manager.DomainDataSet.Exists(iCatGutID)))
                    {
                        // Writing 0 clears the reference, and -1 matches the "none" entry that
                        // HandleCrossSectionGutterShapeList inserts for catalog gutters.
                        aRef.SetValue(ElementId, 0);
                        shapeFieldDef.SetValue(ElementId, -1);
                    }
                    else
                    {
                        //Set the shape to match the catalog gutter.
                        IField catGutFld = Project.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogGutter).SupportElementField("GutterShape");
                        // The shape value is read from the CatalogGutter support element field by
                        // catalog id and written without conversion.
                        shapeFieldDef.SetValue(ElementId, catGutFld.GetValue(iCatGutID));  
                    }
                }

                // The flag is cleared only after both writes, so value-set events raised by those
                // writes find it set and do nothing.
                m_boolIsCommitting = false;
            }
        }

        /// <summary>
        /// Keeps the gutter shape in step with the referenced catalog gutter when the inlet gutter type is a catalog gutter.
        /// Clears the reference and the shape if the catalog gutter no longer exists.
        /// </summary>
        /// <param name="sender">Not Used.</param>
        /// <param name="e">Not Used.</param>
        private void HandleInletGutterType_ValueSet(object sender, EventArgs e)
        {
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;

                IDomainFieldDefinition gutterFieldDef = FieldDefinitionNamed("InletGutterType") as IDomainFieldDefinition;
                // Unlike the gutter link handler, the shape is written through the Physical domain
                // element field rather than through the GutterShape field definition.
                IEditField shapeFieldDef = (IEditField)DomainElementField("GutterShape", "Physical");
                // As in the gutter link handler, a null inlet gutter type falls back to the enum's
                // default value before the CatalogGutter test.
                InletGutterTypeEnum gutterType = gutterFieldDef.GetValue(ElementId) == null ? default(InletGutterTypeEnum) : (InletGutterTypeEnum)gutterFieldDef.GetValue(ElementId);
                if (gutterType == InletGutterTypeEnum.CatalogGutter)
                {
                    DomainReferenceField aRef = new DomainReferenceField(
                        (IEditField)DomainElementField("CatalogGutterType_CatalogGutterID", "Physical"));
                    // The reference is unboxed directly to int, so the branch test below sees the
                    // stored catalog id, with 0 or less meaning no usable catalog gutter.
                    int iCatGutID = (int)aRef.GetValue(ElementId);
                    //Check with ProdLib to make sure that the id still exists.
                    if ((iCatGutID <= 0) || (!Manager.DomainDataSet.Exists(iCatGutID)))
                    {
                        aRef.SetValue(ElementId, 0);
                        // -1 is the shape value that the "none" entry of
                        // HandleCrossSectionGutterShapeList represents for catalog inlet gutters.
                        shapeFieldDef.SetValue(ElementId, -1);
                    }
                    else
                    {
                        //Set the shape to match the catalog gutter.
                        IField catGutFld = Project.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogGutter).SupportElementField("GutterShape");
                        // Copies the catalog gutter's GutterShape value by catalog id, so the
                        // inlet's shape follows whichever catalog gutter it references.
                        shapeFieldDef.SetValue(ElementId, catGutFld.GetValue(iCatGutID));  
                    }
                }
                // Reset only after the reference and shape writes, so nested value-set events
                // raised by them skip their work.
                m_boolIsCommitting = false;
            }
        }

        /// <summary>
        /// Builds the ConduitShape choices for row id from the solver-filtered factory list, shaped
        /// by the row's ConduitType. UserDefined removes entries that belong to catalogs.
        /// CatalogConduit offers only the shapes actually present in the conduit catalog, headed by
        /// a "none" entry of -1. Any other conduit type gets an empty list.
        /// </summary>
        IList HandleConduitShapeList(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition conduitType = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitType");
            IList retList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)EditableDomainElementField("ConduitShape", "Physical"), true, ActiveSolver);

            bool bAllowIrregular = false;
            bool bUseCustomCxCatalog = false;

            // This first pass records whether the active solver's list contains the irregular
            // culvert and custom cross-section catalog entries. Those flags later decide which of
            // the two entries are removed or offered.
            for (int i = 0; i < retList.Count; i++)
            {
                DictionaryEntryEx d2 = (DictionaryEntryEx)retList[i];
                if ((int)d2.Value == (int)ConduitShape.IrregularCulvert)
                {
                    bAllowIrregular = true;
                }
                if ((int)d2.Value == (int)ConduitShape.CustomCxShapeCatalog)
                {
                    bUseCustomCxCatalog = true;
                }                
            }

            // The switch below works on the conduit type stored for row id.
            ConduitTypeEnum cnduitTypeEnumValue = (ConduitTypeEnum)conduitType.GetValue(id);
            //the below code is executed for the column in a grid of the editor model
            switch (cnduitTypeEnumValue)
            {
                case ConduitTypeEnum.UserDefined:
                    {
                        // Indices are collected first and removed afterwards, so the scan never
                        // changes the list it is walking.
                        List<int> lIndexToBeRemove = new List<int>();
                        //search for cartridge and irregular entries in the conduit shape list.
                        for (int i = 0; i < retList.Count; i++)
                        {
                            DictionaryEntryEx d2 = (DictionaryEntryEx)retList[i];
                            // Cartridge catalog shapes are dropped for user-defined conduits
                            // whatever the solver allows.
                            if ((int)d2.Value == (int)ConduitShape.CartridgeCatalog)
                            {
                                lIndexToBeRemove.Add(i);
                            }
                            if (bUseCustomCxCatalog && !bAllowIrregular && (int)d2.Value == (int)ConduitShape.IrregularCulvert)
                            {
                                lIndexToBeRemove.Add(i);
                            }
                            if (!bUseCustomCxCatalog & bAllowIrregular && (int)d2.Value == (int)ConduitShape.CustomCxShapeCatalog)
                            {
                                lIndexToBeRemove.Add(i);
                            }
                            // Irregular culvert entries are also collected here on their own,
                            // whatever the two flags hold.
                            if ((int)d2.Value == (int)ConduitShape.IrregularCulvert)
                            {
                                lIndexToBeRemove.Add(i);
                            }
                        }
                        if (lIndexToBeRemove.Count > 0)
                        {
                            // Removing from the last collected index back to the first keeps
                            // earlier indices valid. Example: with indices [2, 5], position 5 goes
                            // first, and position 2 still points at the same entry.
                            for (int i = lIndexToBeRemove.Count - 1; i > -1; i--)
                            {
                                retList.RemoveAt(lIndexToBeRemove[i]);
                            }
                        }
                        return retList;
                    }
                case ConduitTypeEnum.CatalogConduit:
                    {
                        // fd is treated as the ConduitShape definition of row id. A shape of
                        // CustomCxShapeCatalog is reset to -1 when the solver list has no
                        // irregular culvert entry.
                        if (!bAllowIrregular && ((int)((DomainFieldDefinition)fd).GetValue(id) == (int)ConduitShape.CustomCxShapeCatalog))
                        {
                            int iValue = (int)((DomainFieldDefinition)fd).GetValue(id);
                            if (iValue != -1)
                            {
                                ((DomainFieldDefinition)fd).SetValue(id, -1);
                            }
                        }

                        IList woCustList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(
                            (IEnumeratedField)Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager)
                            .SupportElementField("CatalogConduitShape"));

                        IDomainField catConduitShapeFld = (IDomainField)Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager)
                            .SupportElementField("CatalogConduitShape");

                        // GetUniqueValues yields each catalog conduit shape present in the catalog
                        // once. The result list is built in this order, not in enum order.
                        int[] arrAvailShapeFld = (int[])catConduitShapeFld.GetUniqueValues();
                        IList retList2 = new System.Collections.ArrayList(retList.Count);
                        // An empty conduit catalog offers only "none" and forces the row's shape
                        // to -1, so a catalog conduit cannot keep a shape that has no catalog
                        // entries.
                        if (arrAvailShapeFld.Length == 0)
                        {
                            woCustList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)DomainElementField("ConduitShape", "Physical"), true);
                            IList noneList = new System.Collections.ArrayList(woCustList.Count);
                            noneList.Add(new DictionaryEntryEx(TextManager.Current["hfm.None"], -1, DictionaryEntryExStringType.Key));
                            int iValue = (int)((IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape")).GetValue(id);
                            if (iValue != -1)
                            {
                                ((IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape")).SetValue(id, -1);
                            }
                            return noneList;
                        }
                        // Each catalog shape is translated into its ConduitShape counterpart, and
                        // GetEntry's result for that value from the solver-filtered list is added.
                        // Example: a catalog holding CircularPipe and Arch yields [none,
                        // CircularCatalog entry, ArchCatalog entry].
                        for (int i = 0; i < arrAvailShapeFld.Length; i++)
                        {
                            switch ((CatalogConduitShapeEnum)arrAvailShapeFld[i])
                            {
                                default:
                                    // Catalog shapes with no case here are skipped, so they never
                                    // appear as choices.
                                    continue;
                                case CatalogConduitShapeEnum.SmallBox:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.SmallBoxCatalog));
                                    break;
                                case CatalogConduitShapeEnum.ReinforcedConcreteBox:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.ReinforcedConcreteBCatalog));
                                    break;
                                case CatalogConduitShapeEnum.RectangularBox:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.RectangularBoxCatalog));
                                    break;
                                case CatalogConduitShapeEnum.MetalBox:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.MetalBoxCatalog));
                                    break;
                                case CatalogConduitShapeEnum.CircularPipe:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.CircularCatalog));
                                    break;
                                case CatalogConduitShapeEnum.Elliptical:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.EllipticalCatalog));
                                    break;
                                case CatalogConduitShapeEnum.GothicArch:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.GothicArchCatalog));
                                    break;
                                case CatalogConduitShapeEnum.HorizontalElliptical:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.HorizontalEllipticalCatalog));
                                    break;
                                case CatalogConduitShapeEnum.Arch:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.ArchCatalog));
                                    break;
                                case CatalogConduitShapeEnum.LowProfileArch:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.LowProfileArchCatalog));
                                    break;
                                case CatalogConduitShapeEnum.PipeArch:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.PipeArchCatalog));
                                    break;
                                case CatalogConduitShapeEnum.SemiCircular:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.SemicircularCatalog));
                                    break;
                                case CatalogConduitShapeEnum.Trapezoidal:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.TrapezoidalCatalog));
                                    break;
                                case CatalogConduitShapeEnum.VerticalElliptical:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.VerticalEllipticalCatalog));
                                    break;
                                case CatalogConduitShapeEnum.Quadrilateral:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.QuadrilateralCatalog));
                                    break;
                                case CatalogConduitShapeEnum.Trapezoidal2:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.TrapezoidalCatalog2));
                                    break;
                                case CatalogConduitShapeEnum.Modified_Circular3:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.ModCircular3Catalog));
                                    break;
                                case CatalogConduitShapeEnum.Modified_Circular5:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.ModCircular5Catalog));
                                    break;
                                case CatalogConduitShapeEnum.Modified_Circular6:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.ModCircular6Catalog));
                                    break;
                                case CatalogConduitShapeEnum.Irregular:
                                    // Irregular catalog conduits are offered only when the solver
                                    // list contained the irregular culvert entry.
                                    if (bAllowIrregular)
                                    {
                                        retList2.Add(GetEntry(retList, (int)ConduitShape.IrregularCulvert));
                                    }
                                    break;
                                case CatalogConduitShapeEnum.ModifiedCircular1:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.ModCircular1Catalog));
                                    break;
                                case CatalogConduitShapeEnum.ModifiedCircular2:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.ModCircular2Catalog));
                                    break;
                                case CatalogConduitShapeEnum.ModifiedCircular3:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.ModCircular3Catalog));
                                    break;
                                case CatalogConduitShapeEnum.ModifiedCircular4:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.ModCircular4Catalog));
                                    break;
                                case CatalogConduitShapeEnum.Modified_Circular4:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.ModCircular4Catalog));
                                    break;
                                case CatalogConduitShapeEnum.Power:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.Power));
                                    break;
                                case CatalogConduitShapeEnum.City:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.TS1Catalog));
                                    break;
                                case CatalogConduitShapeEnum.PointGrey:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.TS2Catalog));
                                    break;
                                case CatalogConduitShapeEnum.Kleinstadt:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.TS3Catalog));
                                    break;
                                case CatalogConduitShapeEnum.Snow:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.TS4Catalog));
                                    break;
                                case CatalogConduitShapeEnum.BattleGround:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.TS5Catalog));
                                    break;
                                case CatalogConduitShapeEnum.BourbonStreet:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.TS6Catalog));
                                    break;
                                case CatalogConduitShapeEnum.TorontoWaterfront:
                                    retList2.Add(GetEntry(retList, (int)ConduitShape.TS7Catalog));
                                    break;
                            }
                        }
                        // "none" goes first with value -1, the value written elsewhere in this
                        // method when a shape has to be cleared.
                        retList2.Insert(0, new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1, DictionaryEntryExStringType.Key));
                        return retList2;
                    }
                default:
                    // Conduit types other than UserDefined and CatalogConduit get no shape choices
                    // at all.
                    return new ArrayList();
            }
        }

        /// <summary>
        /// Returns the gutter material choices for row id. For a catalog gutter link the list holds
        /// "none" plus the catalog gutter's own material, and building it also writes that material
        /// into Physical_GutterMaterial. For other gutter types it is every distinct label in the
        /// material libraries. While the commit flag is set, the matching cached list, or an empty
        /// one, is returned without rebuilding.
        /// </summary>
        IList HandleGutterMaterialList(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition gutterLinkType = (IDomainFieldDefinition)FieldDefinitionNamed("GutterLinkGutterType");
            if (m_boolIsCommitting)
            {
                // While committing, the cache is chosen by the row's current gutter link type.
                // Both caches are nulled by HandleCatalogGutterID_ValueSet, which then yields an
                // empty list here.
                if ((GutterLinkGutterType)gutterLinkType.GetValue(id) == GutterLinkGutterType.CatalogGutter)
                {
                    if (m_listGutterMaterials == null)
                    {
                        IList retList = new ArrayList();
                        return retList;
                    }
                    return m_listGutterMaterials;
                }
                else
                {
                    if (m_listGutterAllMaterials == null)
                    {
                        IList retList = new ArrayList();
                        return retList;
                    }
                    return m_listGutterAllMaterials;
                }
            }

            if ((GutterLinkGutterType)gutterLinkType.GetValue(id) == GutterLinkGutterType.CatalogGutter)
            {
                ISupportElementManager mm = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogGutter);
                IField catGutMatFld = mm.SupportElementField("CatalogGutter_Material");

                // The catalog list is rebuilt on every call outside a commit, with capacity for
                // its "none" entry and at most one material.
                m_listGutterMaterials = new ArrayList(2);

                // Here "none" uses its display text as its value, not -1 as the shape lists do.
                m_listGutterMaterials.Add(new DictionaryEntryEx(TextManager.Current["hfm.None"], TextManager.Current["hfm.None"],DictionaryEntryExStringType.Key));

                ReferenceField catGutRef = new ReferenceField(EditableDomainElementField("CatalogGutterType_CatalogGutterID", "Physical"));
                int iCatGutID = (int)catGutRef.GetValue(id);
                // With no positive, existing catalog id, the list holds only "none" and the stored
                // gutter material is left as it was.
                if ((iCatGutID > 0) && (Project.DomainDataSet.Exists(iCatGutID)))
                {
                    string strGutMat = (string)catGutMatFld.GetValue(iCatGutID);
                    m_listGutterMaterials.Add(new DictionaryEntryEx(strGutMat, strGutMat, DictionaryEntryExStringType.Key));
                    IEditField materialFld = EditableDomainElementField("Physical_GutterMaterial", "Physical");
                    // Building the list has a side effect: the row's gutter material is set to the
                    // catalog gutter's material.
                    materialFld.SetValue(id, strGutMat);
                }
                return m_listGutterMaterials;
            }
            else
            {
                // The full library list is built once and reused until
                // HandleCatalogGutterID_ValueSet sets it to null.
                if (m_listGutterAllMaterials == null)
                {
                    // LibraryMap is shared with the pressure pipe and cross-section builders. It
                    // is cleared here, so after this call it holds all four roughness values for
                    // each label.
                    LibraryMap.Clear();
                    EngineeringLibraryCollection m_erroroughnessCoefficient_cols = EngineeringLibraryService.EngineeringLibraries("MaterialLibrary", (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                    m_listGutterAllMaterials = new ArrayList();
                    for (int i = 0; i < m_erroroughnessCoefficient_cols.Count; i++)
                    {
                        IEngineeringLibrary library = m_erroroughnessCoefficient_cols[i];
                        IField field = library.EngineeringLibraryField("Label");
                        HmIDCollection hmid_col = library.ElementIDs();
                        for (int j = 0; j < hmid_col.Count; j++)
                        {
                            string value = (string)field.GetValue(hmid_col[j]);
                            // Labels are deduplicated across all libraries. The first library
                            // holding a label supplies its list entry and its four roughness
                            // values, and later copies are skipped. Example: if two libraries both
                            // define the same label, only the first library's coefficients are
                            // stored.
                            if (!LibraryMap.Contains(value))
                            {
                                m_listGutterAllMaterials.Add(new DictionaryEntryEx(value, value, DictionaryEntryExStringType.Key));

                                IField mannField = library.EngineeringLibraryField("MaterialLibraryManningsCoefficient");
                                IField kuttersField = library.EngineeringLibraryField("MaterialLibraryKuttersNCoefficient");
                                IField roughnessField = library.EngineeringLibraryField("MaterialLibraryRoughnessHeight");
                                IField hazenWilliamsField = library.EngineeringLibraryField("MaterialLibraryHazenWilliamsCCoefficient");
                                MaterialRoughnesses roughness = new MaterialRoughnesses();
                                roughness.ManningsN = ((IUnitizedField)mannField).GetDoubleValue(hmid_col[j]);
                                roughness.KuttersN = ((IUnitizedField)kuttersField).GetDoubleValue(hmid_col[j]);
                                roughness.DarcyWeisbachE = ((IUnitizedField)roughnessField).GetDoubleValue(hmid_col[j]);
                                roughness.HazenWilliamsC = ((IUnitizedField)hazenWilliamsField).GetDoubleValue(hmid_col[j]);
                                LibraryMap.Add(value, roughness);
                            }
                        }
                    }
                }
                return m_listGutterAllMaterials;
            }
        }

        /// <summary>
        /// Builds, once, the list of every distinct material label in the product's material
        /// libraries and stores each label's four roughness values in LibraryMap. It returns the
        /// cached list afterwards. The cache is the same m_listAllMaterials that
        /// HandleCrossSectionMaterialList uses for non-pipe cross-sections, so whichever runs first
        /// builds it for both.
        /// </summary>
        IList HandlePressurePipeMaterialList(IFieldDefinition  fd,int id)
        {
            if (m_listAllMaterials == null)
            {
                // Both material builders query the same MaterialLibrary collection, so the map
                // holds the same labels whichever of them last rebuilt it.
                LibraryMap.Clear();
                EngineeringLibraryCollection m_colErroneousRoughnessCoefficients = EngineeringLibraryService.EngineeringLibraries("MaterialLibrary", (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                m_listAllMaterials = new ArrayList();
                for (int i = 0; i < m_colErroneousRoughnessCoefficients.Count; i++)
                {
                    IEngineeringLibrary library = m_colErroneousRoughnessCoefficients[i];
                    IField field = library.EngineeringLibraryField("Label");
                    HmIDCollection hmid_col = library.ElementIDs();
                    for (int j = 0; j < hmid_col.Count; j++)
                    {
                        string value = (string)field.GetValue(hmid_col[j]);
                        // As in the gutter builder, the first library holding a label wins, and
                        // duplicate labels in later libraries are ignored.
                        if (!LibraryMap.Contains(value))
                        {
                            m_listAllMaterials.Add(new DictionaryEntryEx(value, value, DictionaryEntryExStringType.Key));

                            IField mannField = library.EngineeringLibraryField("MaterialLibraryManningsCoefficient");
                            IField kuttersField = library.EngineeringLibraryField("MaterialLibraryKuttersNCoefficient");
                            IField roughnessField = library.EngineeringLibraryField("MaterialLibraryRoughnessHeight");
                            IField hazenWilliamsField = library.EngineeringLibraryField("MaterialLibraryHazenWilliamsCCoefficient");

                            MaterialRoughnesses roughness = new MaterialRoughnesses();
                            roughness.ManningsN     = ((IUnitizedField)mannField).GetDoubleValue(hmid_col[j]);
                            roughness.KuttersN      = ((IUnitizedField)kuttersField).GetDoubleValue(hmid_col[j]);
                            roughness.DarcyWeisbachE = ((IUnitizedField)roughnessField).GetDoubleValue(hmid_col[j]);
                            roughness.HazenWilliamsC = ((IUnitizedField)hazenWilliamsField).GetDoubleValue(hmid_col[j]);



                            LibraryMap.Add(value, roughness);
                        }
                    }
                }
            }
            return m_listAllMaterials;
        }

        /// <summary>
        /// Returns material choices for row id's cross-section. A pipe-type cross-section gets
        /// "none" plus the distinct materials of catalog conduits whose shape matches its data
        /// type. Any other cross-section gets the shared full library list, built once. While
        /// committing, the cached list for the row's cross-section type, or an empty list, is
        /// returned.
        /// </summary>
        IList HandleCrossSectionMaterialList(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition cxOwnerTypeFD = (IDomainFieldDefinition)FieldDefinitionNamed("CrossSectionType");
            IDomainFieldDefinition cxDataEnumFD;
            CxDataTypeEnum cxDataEnum;

            if (m_boolIsCommitting) //we only care before an edit occurs.
            {
                if ((int)cxOwnerTypeFD.GetValue(id) == (int)Syrofen.StormSewer.CrossSectionTypeEnum.PipeType)
                {
                    if (m_listCxMaterials == null)
                    {
                        IList retList = new ArrayList();
                        return retList;
                    }
                    return m_listCxMaterials;
                }
                else
                {
                    if (m_listAllMaterials == null)
                    {
                        IList retList = new ArrayList();
                        return retList;
                    }
                    return m_listAllMaterials;
                }
            }

            cxDataEnumFD = (IDomainFieldDefinition)FieldDefinitionNamed("CxDataType");
            // The data type is read only outside a commit, because it is used only to choose the
            // catalog shape filter below.
            cxDataEnum = (CxDataTypeEnum)cxDataEnumFD.GetValue(id);

            //Build the list from the catalog if we're editing a conduit type cxn
            if ((int)cxOwnerTypeFD.GetValue(id) == (int)Syrofen.StormSewer.CrossSectionTypeEnum.PipeType)
            {
                int iCatCondShp;
                // Circular maps to catalog CircularPipe and MetaCulvert to catalog Arch. Every
                // other data type maps to -1, which means no shape filter.
                switch (cxDataEnum)
                {
                    case CxDataTypeEnum.Circular:
                        iCatCondShp = (int)CatalogConduitShapeEnum.CircularPipe;
                        break;
                    case CxDataTypeEnum.MetaCulvert:
                        iCatCondShp = (int)CatalogConduitShapeEnum.Arch;
                        break;
                    default:
                        iCatCondShp = -1;
                        break;
                }

                //Get the ids of the catalog entries with the matching shape:
                FilterContextCollection catCondFilter = new FilterContextCollection();
                ISupportElementManager mm = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
                IField catCondShpFld = mm.SupportElementField("CatalogConduitShape");
                // With -1 no filter is added, and the selection is passed an empty filter
                // collection.
                if (iCatCondShp != -1)
                {
                    catCondFilter.Add(catCondShpFld, ComparisonOperator.EqualTo, iCatCondShp);
                }
                HmIDCollection condIDs = (HmIDCollection)mm.SelectElementIDs(new SortContextCollection(), catCondFilter);

                IField materialFld = mm.SupportElementField("CatalogConduit_Material");
                IHmIDToObjectDictionary materialObjs = (IHmIDToObjectDictionary)materialFld.GetValues(condIDs);
                // The pipe-type list is rebuilt on every call outside a commit, and the committing
                // path returns this last-built list.
                m_listCxMaterials = new ArrayList(materialObjs.Count);
                m_listCxMaterials.Add(new DictionaryEntryEx(TextManager.Current["hfm.None"], TextManager.Current["hfm.None"], DictionaryEntryExStringType.Key));

                //Add unique materials to the list:
                IDictionary materialMap = new Hashtable();
                for (int i = 0; i < condIDs.Count; i++)
                {
                    // Materials keep the order of condIDs. A material shared by several catalog
                    // conduits is listed once, at its first occurrence.
                    string condMaterial = (string)materialObjs[condIDs[i]];
                    if (!materialMap.Contains(condMaterial))
                    {
                        m_listCxMaterials.Add(new DictionaryEntryEx(condMaterial, condMaterial, DictionaryEntryExStringType.Key));
                        materialMap.Add(condMaterial, true);
                    }
                }
                return m_listCxMaterials;
            }
            else
            {
                if (m_listAllMaterials == null)
                {
                    LibraryMap.Clear();
                    EngineeringLibraryCollection erroroughnessCoefficient_cols = EngineeringLibraryService.EngineeringLibraries("MaterialLibrary", (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                    m_listAllMaterials = new ArrayList();
                    for (int i = 0; i < erroroughnessCoefficient_cols.Count; i++)
                    {
                        IEngineeringLibrary library = erroroughnessCoefficient_cols[i];
                        IField field = library.EngineeringLibraryField("Label");
                        HmIDCollection hmid_col = library.ElementIDs();
                        for (int j = 0; j < hmid_col.Count; j++)
                        {
                            string value = (string)field.GetValue(hmid_col[j]);
                            if (!LibraryMap.Contains(value))
                            {
                                m_listAllMaterials.Add(new DictionaryEntryEx(value, value, DictionaryEntryExStringType.Key));

                                IField mannField = library.EngineeringLibraryField("MaterialLibraryManningsCoefficient");
                                IField kuttersField = library.EngineeringLibraryField("MaterialLibraryKuttersNCoefficient");
                                IField roughnessField = library.EngineeringLibraryField("MaterialLibraryRoughnessHeight");
                                IField hazenWilliamsField = library.EngineeringLibraryField("MaterialLibraryHazenWilliamsCCoefficient");

                                MaterialRoughnesses roughness = new MaterialRoughnesses();
                                roughness.ManningsN = ((IUnitizedField)mannField).GetDoubleValue(hmid_col[j]);
                                roughness.KuttersN = ((IUnitizedField)kuttersField).GetDoubleValue(hmid_col[j]);
                                roughness.DarcyWeisbachE = ((IUnitizedField)roughnessField).GetDoubleValue(hmid_col[j]);
                                roughness.HazenWilliamsC = ((IUnitizedField)hazenWilliamsField).GetDoubleValue(hmid_col[j]);



                                LibraryMap.Add(value, roughness);
                            }
                        }
                    }
                }
                return m_listAllMaterials;
            }
        }

        //Builds the list of conduit/culvert inlet coefficient elements.
        IList HandleConduitCulvertInletSupportElemList(IFieldDefinition fd, int id)
        {
            if (m_boolIsCommitting) //we only care before an edit occurs.
            {
                // Until a non-committing call has built the list, a committing call gets a fresh
                // empty list.
                if (m_listAllConduitCulvertInletCoeffElements == null)
                {
                    IList retList = new ArrayList();
                    return retList;
                }
                return m_listAllConduitCulvertInletCoeffElements;
            }
            // No filter is added, so the selection is passed an empty filter collection and no
            // sort contexts.
            FilterContextCollection catCondFilter = new FilterContextCollection();
            ISupportElementManager mm = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CulvertInletCoefficients);
            HmIDCollection  condIDs = (HmIDCollection )mm.SelectElementIDs(new SortContextCollection(), catCondFilter);
            m_listConduitCulvertInletCoeffElements = new ArrayList(condIDs.Count);

            IField materialFld = mm.ModelingElementField("Label");
            IHmIDToObjectDictionary materialObjs = (IHmIDToObjectDictionary)materialFld.GetValues(condIDs);
            // "none" carries the string "0" as its value, while each later entry carries its
            // element's HmID from condIDs.
            m_listConduitCulvertInletCoeffElements.Add(new DictionaryEntryEx(TextManager.Current["hfm.None"], "0", DictionaryEntryExStringType.Key));

            //Add unique labels to the list:
            IDictionary materialMap = new Hashtable();
            for (int i = 0; i < condIDs.Count; i++)
            {
                string condMaterial = (string)materialObjs[condIDs[i]];
                // Labels are deduplicated, so of several elements sharing a label only the first
                // in condIDs can be chosen.
                if (!materialMap.Contains(condMaterial))
                {
                    m_listConduitCulvertInletCoeffElements.Add(new DictionaryEntryEx(condMaterial, condIDs[i], DictionaryEntryExStringType.Key));
                    materialMap.Add(condMaterial, true);
                }
            }

            // Both fields end up referring to the same list object, which the committing path
            // returns until the next non-committing call rebuilds it.
            m_listAllConduitCulvertInletCoeffElements = m_listConduitCulvertInletCoeffElements;
            return m_listConduitCulvertInletCoeffElements;
        }
        #endregion
    }

    #endregion GenericStormSewerDomainElementEditorModelBase
}
