/*
 * Tree node for one composite outlet structure, sitting at the root of its branch. It reads and
 * writes the composite's data through fields of the support element manager. At construction it
 * caches the "Label" and "OutletStructureList" fields and gets the list manager that holds the
 * composite's outlet structures. HasChildren reads that list, and Commit writes it back. GetLabel
 * builds a default name for a new child of a given type from the type's text and the number of
 * existing children of that type. Removal and commit both go through undoable actions on the
 * project's undo manager.
 */
using Syrofen.Domain;

using Syrofen.Domain.StormSewer;

using Syrofen.Framework.Adapting;

using Syrofen.Framework.Application;

using Syrofen.Framework.Support;

using Syrofen.Framework.Manager;

using Syrofen.Support.Support;

using Syrofen.Support.Library;



namespace Syrofen.StormSewer.EditorModel.Components.Hydraulics

{
    public abstract class CompositeStructureRootNodeModelBase : StructureTreeNodeModelBase, ICompositeOutletStructureTreeNodeModel

    {

        IDomainApplicationModel m_applicationModel;



        Syrofen.Domain.ISupportElementManager m_compositeOutletStructureManager;

        IDomainProject m_project;



        IEditField m_fieldLabel;

        IEditField m_fieldCOS;



        ICollectionFieldListManager m_cflm;



        NumericPresentationManager m_npm;





        /// <summary>
        /// Order matters here. The manager is stored before the field properties read it, and
        /// m_fieldCOS is set before OutletStructureListField is read. Project is not set until the
        /// end, so the numeric presentation manager is taken from the parameter.
        /// </summary>
        public CompositeStructureRootNodeModelBase(int type, object identifier, IStructureTreeNodeModel parent, Syrofen.Domain.ISupportElementManager compositeOutletStructureManager, IDomainApplicationModel aapplicationModel, IDomainProject project, bool isPondMaker, IPondMakerHandler pondMakerHandler)

            :base(type, identifier, parent, isPondMaker, pondMakerHandler)

        {

            m_compositeOutletStructureManager = compositeOutletStructureManager;



            // With "as", either field becomes null if the manager's field does not implement
            // IEditField.
            m_fieldLabel = CompositeOutletStructureManager.ModelingElementField("Label") as IEditField;

            m_fieldCOS = CompositeOutletStructureManager.SupportElementField("OutletStructureList") as IEditField;

            

            m_cflm = (ICollectionFieldListManager)OutletStructureListField.GetValue(CompositeOutletStructureID);

            

            m_npm = project.NumericPresentationManager;



            m_applicationModel = aapplicationModel;

            m_project = project;



        }



        public override bool AllowNew()

        {

            return true;

        }



        /// <summary>
        /// Counts the children whose OutletStructureType equals type and uses that count plus one.
        /// For example, with two weirs already present, the label is the weir text combined with 3.
        /// A type the switch does not list returns an empty string.
        /// </summary>
        protected string GetLabel(int type)

        {

            IField field = OutletStructureCollection.Field("OutletStructureType");

            FilterContextCollection filterContext = new FilterContextCollection();

            filterContext.Add(field, ComparisonOperator.EqualTo, type );



            HmIDCollection ids = (HmIDCollection)((ISelectableManager)OutletStructureCollection).SelectElementIDs(new SortContextCollection(), filterContext);



            try

            {

                string typeLabel = string.Empty;



                switch ((OutletStructureType)type)

                {

                    case OutletStructureType.Culvert:

                        {

                            typeLabel = Syrofen.Support.Support.TextManager.Current["outletstructuretype_culverttype"];

                            break;

                        }



                    case OutletStructureType.Orifice:

                        {

                            typeLabel = Syrofen.Support.Support.TextManager.Current["outletstructuretype_orificetype"];

                            break;

                        }



                    case OutletStructureType.RatingTable:

                        {

                            typeLabel = Syrofen.Support.Support.TextManager.Current["outletstructuretype_ratingtabletype"];

                            break;

                        }



                    case OutletStructureType.Riser:

                        {

                            typeLabel = Syrofen.Support.Support.TextManager.Current["outletstructuretype_risertype"];

                            break;

                        }



                    case OutletStructureType.Weir:

                        {

                            typeLabel = Syrofen.Support.Support.TextManager.Current["outletstructuretype_weirtype"];

                            break;

                        }



                    case OutletStructureType.VortexValve:

                        {

                            typeLabel = Syrofen.Support.Support.TextManager.Current["outletstructuretype_vortexvalvetype"];

                            break;

                        }

                }



                if (typeLabel != string.Empty)

                    return Syrofen.Support.Support.TextManager.Current["OutletStructureTypeLabel", new string[] { typeLabel, (ids.Count + 1).ToString() }];

                else

                    return string.Empty;



            }

            finally

            {

                // The finally block disposes the id collection on every path, including the early
                // returns.
                DisposeLibrary.SafeDispose(ref ids);

            }







        }







        public override bool AllowEdit()

        {

            return true;

        }



        public override bool AllowLabelEdit()

        {

            return true;

        }



        public override bool AllowRemove()

        {

            return true;

        }



        /// <summary>
        /// Removes this composite by its id through an undoable action that also uses the
        /// application model's event channel.
        /// </summary>
        public override void RemoveElement()

        {

            UndoableDomainElementRemoveAction action = new UndoableDomainElementRemoveAction(2, CompositeOutletStructureManager, ApplicationModel.SupportElementEventChannel, Project, new HmIDCollection(new int[] { CompositeOutletStructureID }));



            action.DoAction(Project.UndoManager);

        }



        public override bool HasChildren()

        {

            return OutletStructureCollection.Count > 0;

        }



        public override ITreeNodeModel[] GetNodeModelPathBasic()

        {

            // A root has no ancestors, so its path is just itself.
            return new ITreeNodeModel[] { this };

        }





        /// <summary>
        /// Children commit first so that their edits are in the list before the whole collection is
        /// written into the composite's list field as one undoable change.
        /// </summary>
        public override void Commit()

        {



            ITreeNodeModel[] children = GetChildTreeNodeModels();



            foreach (IStructureTreeNodeModel child in children)

            {

                child.Commit();

            }

            



            UndoableSupportFieldModifiedAction action = new UndoableSupportFieldModifiedAction(2, CompositeOutletStructureID, OutletStructureListField, OutletStructureCollection, Project.DomainDataSet);



            action.DoAction(Project.UndoManager);

        }





        /// <summary>
        /// Any new label is accepted for a composite root.
        /// </summary>
        public override bool IsValidOutletID(string value)

        {

            return true;

        }



        public override ITreeNodeModel DuplicateElement()

        {
            return null;
        }



        public int CompositeOutletStructureID

        {

            // Identifier must be a boxed int, or the cast throws.
            get { return (int)Identifier; }

        }



        /// <summary>
        /// Reads and writes straight through the label field keyed by this composite's id, with no
        /// undo step of its own.
        /// </summary>
        public override string Label

        {

            get

            {

                object tmp = LabelField.GetValue(CompositeOutletStructureID);

                return (string)tmp;

            }

            set

            {

                LabelField.SetValue(CompositeOutletStructureID, value);

            }

        }





        /// <summary>
        /// Replacing the collection changes what HasChildren, GetLabel and Commit use.
        /// </summary>
        public override ICollectionFieldListManager OutletStructureCollection

        {

            get { return m_cflm; }



            set { m_cflm = value; }

        }





        public NumericPresentationManager NumericPresentationManager

        {

            get { return m_npm; }

        }



        public IDomainDataSet DomainDataSet

        {

            get { return Project.DomainDataSet; }

        }



        public Syrofen.Framework.Application.IDomainApplicationModel DomainApplicationModel

        {

            // Taken from the project manager with "as", so it is null when the application model
            // is not an IDomainApplicationModel. It is separate from the ApplicationModel passed
            // to the constructor.
            get { return Project.ProjectManager.ApplicationModel as Syrofen.Framework.Application.IDomainApplicationModel; }

        }



        protected Syrofen.Domain.ISupportElementManager CompositeOutletStructureManager

        {

            get { return m_compositeOutletStructureManager; }

        }



        protected IEditField OutletStructureListField

        {

            get { return m_fieldCOS; }

        }



        protected IEditField LabelField

        {

            get { return m_fieldLabel; }

        }



        protected IDomainApplicationModel ApplicationModel

        {

            get { return m_applicationModel; }

        }



        protected IDomainProject Project

        {

            get { return m_project; }

        }

    }

}
