/*
 * Reacts to edits on a storm sewer element's fields. When a material, culvert inlet choice,
 * conduit type or other controlling field is set, the handlers read a library or support-element
 * record, write the derived coefficients or shape into sibling fields of the same element, and
 * then call Commit. Most of them share the m_boolIsCommitting flag as a reentrancy guard: it is
 * raised before writing and cleared afterward, so a handler that runs while it is set does
 * nothing. Other handlers reset the solver cache on project, scenario or element changes, cache
 * SCADA signal lists, format a target attribute's value and decide whether TC applies.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

using Syrofen.StormSewer;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.EditorModel.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

using Syrofen.StormSewerProduct.EditorModel.Domain;

using Syrofen.Framework.Windows.Forms;
using Syrofen.Water.Forms;
using Syrofen.Water.Forms.Library;
using Syrofen.Water.Forms.Support.Actions;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    public abstract partial class GenericStormSewerDomainElementEditorModelBase : 
        SelectableDomainElementTableEditorModelBase, INetworkSelectableTableEditorModel, IReportEditorModelEx, IReportEditorModel, INamable, IDisposable, Syrofen.StormSewer.EditorModel.Domain.IGlobalEditableEditorModel, IFlexTableWrapperedEditorModel
    {

        #region Events

        //Culverts
        void ConduitDownstream_CulvertInletSupportElem_ValueSet(Object sender, EventArgs e)
        {
            // This is the shared reentrancy guard: if this handler is reached while any guarded
            // handler in this class is writing fields or committing, it returns without touching
            // CulvertKr.
            if (!m_boolIsCommitting)
            {
                // The flag is raised before the field is read, so any ValueSet raised by the
                // SetValue or Commit below returns at the check above. The finally clause clears
                // it even if the lookup or the conversion throws.
                m_boolIsCommitting = true;
                try
                {

                // The culvert inlet choice may come back as a string, so it is converted to an int
                // id first; a non-numeric string makes Convert.ToInt32 throw out of this handler.
                Object test = ((IDomainFieldDefinition)sender).GetValue(this.ElementId);
                if (test != null && test is string)
                {
                    test = System.Convert.ToInt32((string)test);
                }
                // A null value, or any type other than int or a numeric string, leaves CulvertKr
                // unchanged and commits nothing.
                if ((test != null) && (test is int))
                {
                    int culvertId = (int)test;

                    // The chosen value is used as the id of a record in the culvert inlet
                    // coefficients support table. Only that record's Kr coefficient is read here;
                    // Ke is handled by the upstream handler.
                    ISupportElementManager culvSup = this.Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CulvertInletCoefficients);
                    IUnitizedField kr = (IUnitizedField)culvSup.SupportElementField("CulvertInletCoefficients_CulvertKr");

                    // The coefficient is read as a double through the unitized field and written
                    // unchanged into the element's own CulvertKr field.
                    double Kr = kr.GetDoubleValue(culvertId);

                    ((IDomainFieldDefinition)this.FieldDefinitionNamed("CulvertKr")).SetValue(this.ElementId, Kr);
                    // Commit runs while the flag is still raised, so guarded handlers reached
                    // during the commit skip their work.
                    this.Commit();
                }
                }
                finally
                {
                    m_boolIsCommitting = false;
                }
            }
        }

        //Culverts
        void ConduitUpstream_CulvertInletSupportElem_ValueSet(Object sender, EventArgs e)
        {
            // Mirrors the downstream handler, but copies the Ke coefficient of the chosen culvert
            // inlet record into CulvertKe. It uses the same guard, the same string-to-int
            // conversion and the same null handling.
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;
                try
                {

                Object test = ((IDomainFieldDefinition)sender).GetValue(this.ElementId);
                if (test != null && test is string)
                {
                    // A non-numeric string makes Convert.ToInt32 throw out of this handler; the
                    // finally clause still lowers the guard flag.
                    test = System.Convert.ToInt32((string)test);
                }
                if ((test != null) && (test is int))
                {
                    int culvertId = (int)test;

                    // The value is taken from the same support table as in the downstream handler,
                    // but from its Ke column.
                    ISupportElementManager culvSup = this.Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CulvertInletCoefficients);
                    IUnitizedField ke = (IUnitizedField)culvSup.SupportElementField("CulvertInletCoefficients_CulvertKe");

                    double Ke = ke.GetDoubleValue(culvertId);

                    ((IDomainFieldDefinition)this.FieldDefinitionNamed("CulvertKe")).SetValue(this.ElementId, Ke);
                    this.Commit();
                }
                }
                finally
                {
                    m_boolIsCommitting = false;
                }
            }
        }

        /// <summary>
        /// Copies the Manning's n of the material chosen for the lateral into
        /// Physical_LateralManningsN and commits. The other roughness values are not touched.
        /// </summary>
        void LateralMaterial_ValueSet(Object sender, EventArgs e)
        {
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;
                IDomainFieldDefinition ifd =(IDomainFieldDefinition)sender;
                // The cast expects the chosen material to be stored as a string, which is then
                // used as the key into LibraryMap.
                String fieldValue = (String)ifd.GetValue(this.ElementId);
                // If the lookup yields null, nothing is written or committed, and the flag is
                // simply lowered again.
                MaterialRoughnesses MRs = (MaterialRoughnesses)LibraryMap[fieldValue];
                if (MRs != null)
                {
                    IDomainFieldDefinition defMan = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_LateralManningsN");
                    defMan.SetValue(this.ElementId, MRs.ManningsN);

                    this.Commit();
                }
                // The flag is lowered here so that later edits are handled again.
                m_boolIsCommitting = false;
            }
        }
        /// <summary>
        /// When the element's conduit type is a pipe, copies all four roughness values of the
        /// chosen material into the physical fields and commits: Manning's n, Kutter's n,
        /// Hazen-Williams C and Darcy-Weisbach e.
        /// </summary>
        void PhysicalMaterial_ValueSet(Object sender, EventArgs e)
        {
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;
                IDomainFieldDefinition cType = (IDomainFieldDefinition)this.FieldDefinitionNamed("ConduitType");
                // For any other conduit type the roughness fields are left untouched, although the
                // guard flag is still raised and lowered.
                if ((int)cType.GetValue(this.ElementId) == (int)ConduitTypeEnum.ConduitPipe)
                {
                    IDomainFieldDefinition ifd = (IDomainFieldDefinition)sender;
                    String fieldValue = (String)ifd.GetValue(this.ElementId);
                    // A material name without a LibraryMap entry yields null, and then none of the
                    // four fields is written.
                    MaterialRoughnesses MRs = (MaterialRoughnesses)LibraryMap[fieldValue];
                    if (MRs != null)
                    {
                        IDomainFieldDefinition defMan = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_ManningsN");
                        defMan.SetValue(this.ElementId, MRs.ManningsN);

                        IDomainFieldDefinition defKutter = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_KuttersN");
                        defKutter.SetValue(this.ElementId, MRs.KuttersN);

                        IDomainFieldDefinition defHW = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_HazenWilliamsC");
                        defHW.SetValue(this.ElementId, MRs.HazenWilliamsC);

                        IUnitizedFieldDefinition defDarcy = (IUnitizedFieldDefinition)this.FieldDefinitionNamed("Physical_DarcyWeisbachE");
                        // The Darcy-Weisbach field is unitized, so its current display unit is
                        // saved here and restored in the finally clause after the write.
                        Unit dangUnit = defDarcy.NumericFormatterEditorModel().NumericFormatter.DisplayUnit;

                        try
                        {
                            // The value is written while the display unit is feet, so
                            // MRs.DarcyWeisbachE is interpreted in feet rather than in whatever
                            // unit the user has chosen for this field.
                            defDarcy.NumericFormatterEditorModel().NumericFormatter.DisplayUnit = Syrofen.Support.Units.Unit.Feet;
                            ((IDomainFieldDefinition)defDarcy).SetValue(this.ElementId, MRs.DarcyWeisbachE);
                        }
                        finally
                        {
                            // Restores the user's display unit even if SetValue throws, so the
                            // temporary switch to feet is never visible afterward.
                            defDarcy.NumericFormatterEditorModel().NumericFormatter.DisplayUnit = dangUnit;
                        }

                        // Commit runs only after all four fields are set, so the element is
                        // committed with a consistent set of roughness values.
                        this.Commit();
                    }
                }
                m_boolIsCommitting = false;
            }
        }
        /// <summary>
        /// Performs the same four-value copy as PhysicalMaterial_ValueSet, but decides whether to
        /// copy from the CrossSectionType field instead of ConduitType.
        /// </summary>
        void PhysicalCxMaterial_ValueSet(Object sender, EventArgs e)
        {
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;
                IDomainFieldDefinition cType = (IDomainFieldDefinition)this.FieldDefinitionNamed("CrossSectionType");
                // The copy happens only when the cross-section type's integer value equals that of
                // ConduitTypeEnum.ConduitPipe; any other value skips it.
                if ((int)cType.GetValue(this.ElementId) == (int)ConduitTypeEnum.ConduitPipe)
                {
                    IDomainFieldDefinition ifd = (IDomainFieldDefinition)sender;
                    String fieldValue = (String)ifd.GetValue(this.ElementId);
                    MaterialRoughnesses MRs = (MaterialRoughnesses)LibraryMap[fieldValue];
                    if (MRs != null)
                    {
                        IDomainFieldDefinition defMan = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_ManningsN");
                        defMan.SetValue(this.ElementId, MRs.ManningsN);

                        IDomainFieldDefinition defKutter = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_KuttersN");
                        defKutter.SetValue(this.ElementId, MRs.KuttersN);

                        IDomainFieldDefinition defHW = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_HazenWilliamsC");
                        defHW.SetValue(this.ElementId, MRs.HazenWilliamsC);

                        IUnitizedFieldDefinition defDarcy = (IUnitizedFieldDefinition)this.FieldDefinitionNamed("Physical_DarcyWeisbachE");
                        // As in the conduit handler, the display unit is saved so that the
                        // Darcy-Weisbach value can be written in feet and the unit restored
                        // afterward.
                        Unit dangUnit = defDarcy.NumericFormatterEditorModel().NumericFormatter.DisplayUnit;

                        try
                        {
                            defDarcy.NumericFormatterEditorModel().NumericFormatter.DisplayUnit = Syrofen.Support.Units.Unit.Feet;
                            ((IDomainFieldDefinition)defDarcy).SetValue(this.ElementId, MRs.DarcyWeisbachE);
                        }
                        finally
                        {
                            defDarcy.NumericFormatterEditorModel().NumericFormatter.DisplayUnit = dangUnit;
                        }

                        this.Commit();
                    }
                }
                m_boolIsCommitting = false;
            }
        }

        /// <summary>
        /// Copies all four roughness values for a pressure pipe without checking any type field, so
        /// any material found in LibraryMap is applied.
        /// </summary>
        void PressurePipeMaterial_ValueSet(Object sender, EventArgs e)
        {
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;
                IDomainFieldDefinition ifd = (IDomainFieldDefinition)sender;
                String fieldValue = (String)ifd.GetValue(this.ElementId);
                MaterialRoughnesses MRs = (MaterialRoughnesses)LibraryMap[fieldValue];
                if (MRs != null)
                {
                    IDomainFieldDefinition defMan = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_ManningsN");
                    defMan.SetValue(this.ElementId, MRs.ManningsN);

                    IDomainFieldDefinition defKutter = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_KuttersN");
                    defKutter.SetValue(this.ElementId, MRs.KuttersN);

                    IDomainFieldDefinition defHW = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_HazenWilliamsC");
                    defHW.SetValue(this.ElementId, MRs.HazenWilliamsC);

                    IUnitizedFieldDefinition defDarcy = (IUnitizedFieldDefinition)this.FieldDefinitionNamed("Physical_DarcyWeisbachE");
                    // This uses the same save, switch to feet and restore sequence as
                    // PhysicalMaterial_ValueSet, so the library value is read as feet.
                    Unit dangUnit = defDarcy.NumericFormatterEditorModel().NumericFormatter.DisplayUnit;

                    try
                    {
                        defDarcy.NumericFormatterEditorModel().NumericFormatter.DisplayUnit = Syrofen.Support.Units.Unit.Feet;
                        ((IDomainFieldDefinition)defDarcy).SetValue(this.ElementId, MRs.DarcyWeisbachE);
                    }
                    finally
                    {
                        defDarcy.NumericFormatterEditorModel().NumericFormatter.DisplayUnit = dangUnit;
                    }

                    this.Commit();
                }
                m_boolIsCommitting = false;
            }
        }
        /// <summary>
        /// Copies only Manning's n into Physical_GutterManningsN, and only when the gutter type is
        /// not Type2.
        /// </summary>
        void PhysicalGutterMaterial_ValueSet(Object sender, EventArgs e)
        {
            if (!m_boolIsCommitting)
            {
                IDomainFieldDefinition GutterLinkMethod = (IDomainFieldDefinition)this.FieldDefinitionNamed("GutterLinkGutterType");
                // The gutter type is checked before the flag is raised. For a Type2 gutter the
                // flag stays lowered and choosing a material does not change the gutter roughness.
                if ((GutterLinkGutterType)GutterLinkMethod.GetValue(this.ElementId) != GutterLinkGutterType.Type2)
                {
                    // The flag is raised only on the path that writes, and the finally clause
                    // below always lowers it.
                    m_boolIsCommitting = true;

                    try
                    {
                        IDomainFieldDefinition ifd = (IDomainFieldDefinition)sender;
                        String fieldValue = (String)ifd.GetValue(this.ElementId);
                        MaterialRoughnesses MRs = (MaterialRoughnesses)LibraryMap[fieldValue];
                        if (MRs != null)
                        {
                            IDomainFieldDefinition defMan = (IDomainFieldDefinition)this.FieldDefinitionNamed("Physical_GutterManningsN");
                            defMan.SetValue(this.ElementId, MRs.ManningsN);
                            this.Commit();
                        }
                    }
                    finally
                    {
                        m_boolIsCommitting = false;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the section size of a conduit of this type and reports the field as read-only.
        /// </summary>
        private bool HandleSectionSizeReadOnly(IFieldDefinition fd, int id)
        {
            // The conduit type is read for the given id, not for this.ElementId, so the check
            // follows the row being asked about.
            IDomainFieldDefinition ct = (IDomainFieldDefinition)this.FieldDefinitionNamed("ConduitType");
            ConduitTypeEnum conDitType = (ConduitTypeEnum)ct.GetValue(id);
            // A pipe conduit makes the size field read-only (true is returned), and a nonzero
            // stored size is replaced with DBNull. Other types return false and keep their value.
            if (conDitType == ConduitTypeEnum.ConduitPipe)
            {
                // Make sure the section size is cleared out...
                if (!m_boolIsCommitting)
                {
                    // The flag is raised around the clear so that guarded handlers reached by the
                    // write skip their work. If a commit is already under way, the clear is
                    // skipped but true is still returned.
                    m_boolIsCommitting = true;
                    try
                    {
                        // The stored value is cast to int, so the field is expected to hold an
                        // integer; zero counts as already clear and is not rewritten.
                        if (((int)((IDomainFieldDefinition)fd).GetValue(id)) != 0)
                        {
                            ((IDomainFieldDefinition)fd).SetValue(id, DBNull.Value);
                        }
                    }
                    finally
                    {
                        m_boolIsCommitting = false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Clears the section size of a cross section of this type and reports the field as read-only.
        /// </summary>
        private bool HandleXSectionSizeReadOnly(IFieldDefinition fd, int id)
        {
            // Works like HandleSectionSizeReadOnly, but is keyed on the CrossSectionType field and
            // CrossSectionTypeEnum.PipeType.
            IDomainFieldDefinition ct = (IDomainFieldDefinition)this.FieldDefinitionNamed("CrossSectionType");
            CrossSectionTypeEnum conDitType = (CrossSectionTypeEnum)ct.GetValue(id);
            if (conDitType == CrossSectionTypeEnum.PipeType)
            {
                // Make sure the section size is cleared out...
                if (!m_boolIsCommitting)
                {
                    m_boolIsCommitting = true;
                    try
                    {
                        if (((int)((IDomainFieldDefinition)fd).GetValue(id)) != 0)
                        {
                            ((IDomainFieldDefinition)fd).SetValue(id, DBNull.Value);
                        }
                    }
                    finally
                    {
                        m_boolIsCommitting = false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Keeps ConduitShape consistent with the new conduit type, marks the shape label as
        /// changed and commits. The shape writes happen before the guard check, so they run even
        /// while a commit is under way.
        /// </summary>
        void ConduitType_ValueSet(Object sender, EventArgs e)
        {

            IDomainFieldDefinition ct = (IDomainFieldDefinition)this.FieldDefinitionNamed("ConduitType");
            // Builds the shape choices currently offered for the active solver; the loop below
            // only asks whether DropShape is among them.
            IList shapesList = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)this.EditableDomainElementField("ConduitShape", FieldCategoryEnum.Physical), true, this.ActiveSolver);
            bool hasDropShape = false;
            IEditField iefield;

            for (int i = 0; i < shapesList.Count; i++)
            {
                DictionaryEntryEx de = (DictionaryEntryEx)shapesList[i];
                if ((int)de.Value == (int)ConduitShapeEnum.DropShape)
                {
                    hasDropShape = true;
                    break;
                }
            }

            if ((ct != null))
            {
                // For a pipe, when DropShape is not offered, a DropShape value becomes
                // CircularConduitType. When it is offered, a DropShape value becomes BridgeType.
                // Any other shape is kept.
                if ((int)ct.GetValue(this.ElementId) == (int)ConduitTypeEnum.ConduitPipe)
                {
                    IDomainFieldDefinition conShapeField = (IDomainFieldDefinition)this.FieldDefinitionNamed("ConduitShape");
                    if (!hasDropShape)
                    {
                        if ((int)conShapeField.GetValue(this.ElementId) == (int)ConduitShapeEnum.DropShape)
                        {
                            conShapeField.SetValue(this.ElementId, (int)ConduitShapeEnum.CircularConduitType);
                        }
                    }
                    else
                    {
                        if ((ConduitShapeEnum)conShapeField.GetValue(this.ElementId) == ConduitShapeEnum.DropShape)
                        {
                            conShapeField.SetValue(this.ElementId, (int)ConduitShapeEnum.BridgeType);
                        }
                    }
                }
                else
                {
                    // For any other conduit type, when DropShape is not offered, the shape is
                    // forced to BridgeType whatever it was. When it is offered, the shape is left
                    // as is.
                    if (!hasDropShape)
                    {
                        IDomainFieldDefinition conShapeField = (IDomainFieldDefinition)this.FieldDefinitionNamed("ConduitShape");
                        conShapeField.SetValue(this.ElementId, (int)ConduitShapeEnum.BridgeType);
                    }
                    
                }
            }
            else
            {
                // With no ConduitType field, the same rule applies as for a non-pipe type.
                if (!hasDropShape)
                {
                    IDomainFieldDefinition conShapeField = (IDomainFieldDefinition)this.FieldDefinitionNamed("ConduitShape");
                    conShapeField.SetValue(this.ElementId, (int)ConduitShapeEnum.BridgeType);
                }
            }

            // This flag is set to true on every call, whichever branch ran above.
            iefield = (EditableDomainElementField("Physical_HasConduitShapeLabelChanged", FieldCategoryEnum.Physical));
            iefield.SetValue(this.ElementId, true);

            // Only the commit is guarded, so a handler reached during it skips its own work.
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;
                try
                {
                    this.Commit();
                }
                finally
                {
                    m_boolIsCommitting = false;
                }
            }
        }
        

        /// <summary>
        /// Commits the edited values when a controlling field changes.
        /// </summary>
        /// <param name="sender">The <see cref="IDomainFieldDefinition"/> that is providing the controls source data.</param>
        /// <param name="e">The contents of the this event.</param>
        void ControllingField_ValueSet(object sender, EventArgs e)
        {
            // Property grid models skip the commit here. Every other model commits on each change
            // of a controlling field, unless a commit is already under way.
            if (this is IPropertyGridEditorModel == false)
            {
                if (!m_boolIsCommitting)
                {
                    m_boolIsCommitting = true;

                    try
                    {
                        Commit(); // Keep me in sync.
                    }
                    finally
                    {
                        m_boolIsCommitting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the ItemsChanged event from a Flex Table Editor Model, and resets the solver cache.
        /// </summary>
        /// <param name="aobject">The object.</param>
        /// <param name="e">The contents of the event.</param>
        private void FlexTableEditorModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            // Only a full reset of the table's items clears the solver cache; other change types
            // leave it.
            if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemsReset)
            {
                ResetSolverCache(this.Project.DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
        }

        private void ModelingElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (!(this is Syrofen.Framework.Adapting.ITableEditorModel)) { return; } //We only want to handle this event for flexgrids

            if (e.Project != this.Project) { return; } //This event happened in another project.

            // We only care about network element changes.
            if (e.ElementTypeID != (int)DomainElementTypeConstants.NetworkElement)
            {
                return;
            }

            // If this particular item was not added and does not have attributes changed, then
            // we will not be changing our list, so just ignore it.
            if (e.AttributeIds.Count == 0)
            {
                return;
            }

            // Act on the action
            bool reset = false;
            // Searches the changed attribute ids for the active solver field; one match is enough
            // to trigger the reset.
            for (int i = 0; i < e.AttributeIds.Count; i++)
            {
                if (e.AttributeIds[i] == ActiveSolverField.Id)
                {
                    reset = true;
                    break;
                }
            }
            if (reset)
            {
                // resetting the solver cache resets the cached calculated fields too.
                ResetSolverCache(this.Project.DomainDataSet.ScenarioManager.ActiveScenarioID);
                // Raises ItemsReset with an empty item list, so the table is signalled as changed
                // as a whole rather than row by row.
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
            }
        }

        private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            // The event is ignored unless this model's project is the current project of its
            // project manager.
            if (this.Project.ProjectManager.CurrentProject != this.Project) return;
            switch (e.ScenarioChangeType)
            {
                // Only making a scenario current resets the cache. It uses the scenario id carried
                // by the event rather than the active scenario id; other change types are ignored.
                case ScenarioChangeType.SetCurrent:
                    ResetSolverCache(e.ScenarioId);
                    break;
                default:
                    break;
            }
        }


        private void ProjectManager_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            // All of these conditions must hold before the active scenario id is read through the
            // project's data set: both projects are non-null, they are the same project, and it is
            // open.
            if (apea.Project != null && this.Project != null
                && apea.Project == this.Project
                && this.Project.IsOpen)
            {
                ResetSolverCache(this.Project.DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
        }

        /// <summary>
        /// Handles when the infiltration unit list.
        /// </summary>
        /// <param name="fd">The fd.</param>
        /// <param name="id">The id.</param>
        private IList HandleInfiltrationUnitList(IFieldDefinition fd, int id)
        {
            // A property grid shows one element, so the list is narrowed to the units of the
            // dimension implied by its infiltration load type. For example, ConduitSurfaceAreaType
            // yields area units and LinkLengthType yields length units.
            if (this is IPropertyGridEditorModel)
            {
                IField infiltrationField = DomainElementField("InfiltrationLoadType",
                    FieldCategoryEnum.InfiltrationAndInflow);

                switch ((InfiltrationLoadTypeEnum)infiltrationField.GetValue(id))
                {
                    case InfiltrationLoadTypeEnum.LinkLengthType:
                        return UnitLibrary.DimensionListToDictionary(Dimension.Length.AvailableUnitsSorted);
                    case InfiltrationLoadTypeEnum.ConduitRiseLengthType:
                        return UnitLibrary.DimensionListToDictionary(Dimension.DiameterLength.AvailableUnitsSorted);
                    case InfiltrationLoadTypeEnum.ConduitSurfaceAreaType:
                        return UnitLibrary.DimensionListToDictionary(Dimension.Area.AvailableUnitsSorted);
                    default:
                        // Any other load type gets an empty list, so no unit can be chosen.
                        return new ArrayList();
                }
            }
            else
            {

                // Other models get length, diameter-length and area units joined in that order, so
                // a unit matching any load type can be picked.
                ArrayList infiltrationList = new ArrayList();

                infiltrationList.AddRange(UnitLibrary.DimensionListToDictionary(Dimension.Length.AvailableUnitsSorted));
                infiltrationList.AddRange(UnitLibrary.DimensionListToDictionary(Dimension.DiameterLength.AvailableUnitsSorted));
                infiltrationList.AddRange(UnitLibrary.DimensionListToDictionary(Dimension.Area.AvailableUnitsSorted));

                return infiltrationList;
            }
        }

        #endregion

        #region Target Element Stuff

        /// <summary>
        /// For a prototype manager, choices come from the field's enumerated attribute with the
        /// fixed arguments -1 and 0. Otherwise they come from this element's target element through
        /// the library.
        /// </summary>
        IList GetTargetAttributeChoices(IFieldDefinition fd, int id)
        {
            if (Manager is IPrototypeDomainElementManager)
            {
                return WaterScadaElementLibrary.GetAttributeChoicesForElementType(-1,
                    this.Manager.DomainDataSet, (IEnumeratedField)((DomainFieldDefinition)fd).GetAttribute(),
                    0);
            }
            else
            {
                return WaterScadaElementLibrary.GetTargetElementAvailableAttributes(this.Manager, this, fd, id);
            }
        }

        void TargetAttribute_ValueSet(object sender, EventArgs e)
        {
            // Returns at once during a commit or for a prototype manager. Otherwise the library
            // applies the target attribute change while the guard is raised, and the finally
            // clause lowers it again.
            if (m_boolIsCommitting) { return; }

            // Is this a prototype manager?
            if (this.Manager is IPrototypeDomainElementManager)
            {
                return;
            }

            m_boolIsCommitting = true;
            try
            {
                WaterScadaElementLibrary.TargetElementAttribute_ValueSet(this.Manager.DomainDataSet, this, this.ElementId);
            }
            finally
            {
                m_boolIsCommitting = false;
            }
        }

        /// <summary>
        /// Formats the value of the result field behind fd in the display unit of the chosen target
        /// attribute, or returns the not-available text.
        /// </summary>
        private object GetTargetElementValue(IFieldDefinition fd, int id)
        {
            // The base field we're resolved to...
            IUnitizedField baseField = ((ResultFieldDefinitionBase)fd).GetResultField() as IUnitizedField;

            // Get our target element...
            IDomainFieldDefinition referenceName = FieldDefinitionNamed("Scada_TargetElement") as IDomainFieldDefinition;

            // Get our target attribute...
            IDomainFieldDefinition attributeDef = FieldDefinitionNamed("TargetAttribute") as IDomainFieldDefinition;
            IDomainFieldDefinition elementTypeDef = FieldDefinitionNamed("ScadaTargetElementType") as IDomainFieldDefinition;
            // Both values are cast to int, so the target attribute and the target element type
            // must be set for this id.
            int targetAttrib = (int)attributeDef.GetValue(id);
            int targetElemType = (int)elementTypeDef.GetValue(id);
            // The attribute id and element type select the field whose numeric formatter supplies
            // the display unit. If no such field is found, the not-available text is returned.
            IUnitizedField attribField = WaterScadaElementLibrary.GetIFieldForAttribute(this.Manager.DomainDataSet, targetAttrib, targetElemType) as IUnitizedField;
            if (attribField != null)
            {
                // Get the unitizer for the attribute field...
                NumericFormatter unitizer = NumericPresentationManager[(attribField as IDomainField).FieldType.NumericFormatterName];
                // Now make a fake unitizer to convert stuff back to our base unit...
                NumericConversionHandler nch = new NumericConversionHandler(unitizer.DisplayUnit, unitizer);

                // Get our double value...
                double rawValue = baseField.GetDoubleValue(id);
                // A NaN raw value also falls through to the not-available text instead of being
                // formatted.
                if (!Double.IsNaN(rawValue))
                {

                    return nch.ViewStringFromStorageDouble(rawValue);
                }
            }

            // The not-available text is looked up under its key in the current text manager.
            return Syrofen.Support.Support.TextManager.Current["notAvailable_short"];
        }

        #endregion

        #region Event Stuff for Hist/Realtime

        /// <summary>
        /// Removing a SCADA signal or data source in this project drops both cached signal lists
        /// and resets the table, so the next list request rebuilds them. Additions and other
        /// changes keep the caches.
        /// </summary>
        private void SupportElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (e.Project == this.Project)
            {
                if (e.ElementTypeID == (int)SupportElementType.ScadaSignal
                    || e.ElementTypeID == (int)SupportElementType.ScadaDataSource)
                {
                    switch (e.ElementChangeType)
                    {
                        case ElementChangeType.ElementsRemoved:
                            {
                                m_historicalSignals = null;
                                m_realTimeSignals = null;
                                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// The list is built on first use and cached until
        /// SupportElementEventChannel_ElementsChanged clears it. The project's element identifier
        /// format shapes the entries.
        /// </summary>
        private IList GetHistoricalSignals(IFieldDefinition aifd, int aintIdOrPosition)
        {
            if (m_historicalSignals == null)
            {
                m_historicalSignals = WaterScadaElementLibrary.GetHistoricalSignals(
                   this.Manager.DomainDataSet, this.Project.Options.ElementIdentifierFormat);
            }
            return m_historicalSignals;
        }

        /// <summary>
        /// Follows the same lazy caching as GetHistoricalSignals, but for signals from sources that
        /// support real-time data.
        /// </summary>
        private IList GetRealTimeSignals(IFieldDefinition aifd, int aintIdOrPosition)
        {
            if(m_realTimeSignals == null)
            {
                m_realTimeSignals = WaterScadaElementLibrary.GetRealtimeSignals(
                    this.Manager.DomainDataSet, this.Project.Options.ElementIdentifierFormat);
            }
            return m_realTimeSignals;
        }

        /// <summary>
        /// Runs the SCADA signal search limited to sources with historical data. A result of zero
        /// or below is treated as no selection and changes nothing.
        /// </summary>
        private void FindHistoricalSignal()
        {
            int signalId = (ApplicationModel.GetActionFactory<WaterActionFactory>().GetSCADASignalSearchAction(
                "ScadaDataSource_SupportsHistoricalData")).Execute();
            if (signalId > 0)
            {
                ((IDomainFieldDefinition)FieldDefinitionNamed("Scada_SignalHistorical")).SetValue(this.ElementId, signalId);
                Commit();
            }
        }

        /// <summary>
        /// This is the real-time counterpart of FindHistoricalSignal; a positive signal id is
        /// written to Scada_SignalRealtime and committed.
        /// </summary>
        private void FindRealtimeSignal()
        {
            int signalId = (ApplicationModel.GetActionFactory<WaterActionFactory>().GetSCADASignalSearchAction(
                "ScadaDataSource_SupportsRealtimeData")).Execute();
            if (signalId > 0)
            {
                ((IDomainFieldDefinition)FieldDefinitionNamed("Scada_SignalRealtime")).SetValue(this.ElementId, signalId);
                Commit();
            }
        }

        #endregion

        /// <summary>
        /// Decides whether TC can be used for the element with this id. The answer depends on its
        /// runoff method and, for some methods, on further hydrologic fields.
        /// </summary>
        bool TcItemCheck(int id)
        {
            bool retVal = false;
            Syrofen.Domain.StormSewer.RunoffMethodTypeEnum rmte = this.DomVal<Syrofen.Domain.StormSewer.RunoffMethodTypeEnum>("RunoffMethodType", FieldCategoryEnum.Hydrologic, id);
            // Rational, modified rational and SCS curve number always allow it. A unit hydrograph
            // allows it only when the SCS unit hydrograph is selected.
            switch (rmte)
            {
                case Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.Rational:
                case Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.ModifiedRational:
                case Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.ScsCurveNumber:
                    return true;
                case Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.Unit_Hydrograph:
                    UnitHydrographMethodTypeEnum uhmte = this.DomVal<UnitHydrographMethodTypeEnum>("UnitHydrographMethodType", FieldCategoryEnum.Hydrologic, id);
                    return uhmte == UnitHydrographMethodTypeEnum.ScsUnitHydrographType;
                case Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.Time_Area_Method:
                    TimeAreaMethodEnum tame = this.DomVal<TimeAreaMethodEnum>("TimeAreaMethodType", FieldCategoryEnum.Hydrologic, id);
                    // For the time-area method, Fixed gives false. Variable gives true unless the
                    // loss method is one of the three listed, in which case the area definition
                    // must be Effective; for example, Variable with KinematicWave and a
                    // non-effective area gives false.
                    if (tame == TimeAreaMethodEnum.Fixed)
                    {
                        // You can't turn TC on for fix time areas.
                        retVal = false;
                    }
                    else
                    {
                        // For variable time areas, if the area most report effective area, you can turn this on:
                        LossMethodTypeEnum lmte = this.DomVal<LossMethodTypeEnum>("LossMethodType", FieldCategoryEnum.Hydrologic, id);
                        if (lmte == LossMethodTypeEnum.ScsCnType ||
                            lmte == LossMethodTypeEnum.KinematicWave ||
                            lmte == LossMethodTypeEnum.NRCSCNEffectivePrecip)
                        {
                            AreaDefinitionTypeEnum adte = this.DomVal<AreaDefinitionTypeEnum>("AreaDefinitionType", FieldCategoryEnum.Hydrologic, id);
                            if (adte == AreaDefinitionTypeEnum.Effective)
                            {
                                retVal = true;
                            }
                            else
                            {
                                retVal = false;
                            }
                        }
                        else
                        {
                            retVal = true;
                        }
                    }
                    break;
                case Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.ModifiedRational_DEPRECATED:
                case Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.Unknown:
                default:
                    // The deprecated method, Unknown and any other value all give false.
                    return false;
            }
            return retVal;

        }
        
    }
}
