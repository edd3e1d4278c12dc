using System;
using Syrofen.Support.Support;

using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using ModelingObjects = Syrofen.Domain.ModelingObjects;
using HHSolver = Syrofen.Calculations.HHSolver.Domain;
using Syrofen.LicensingFacade;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;



namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain
{
	/// <summary>
	/// One element of a hydraulic model: identity, owner, label, notes and tag, plus what is needed
	/// to build a data header for the calculation engine.
	/// </summary>
	public class HHModelingElement : IHHModelingElement
	{
		#region Constructors
		/// <summary>
		/// Passes id as both OwnerId and Id, so elements built this way always have equal owner and
		/// element ids.
		/// </summary>
		public HHModelingElement(int id, int elementTypeID, IModelingElementManager manager, string label, string notes, Syrofen.Calculations.HHSolver.Domain.DataType ftype)
			: this(ftype, manager, elementTypeID, id, id, label, notes) { }

		public HHModelingElement(Syrofen.Calculations.HHSolver.Domain.DataType fType, IModelingElementManager manager, int elementTypeID, int ownerId, 
			int id, string label, string notes)
		{
			this.fType = fType;
			this.Manager = manager;
			this.ElementTypeID = elementTypeID;
			this.OwnerId = ownerId;
			this.Id = id;
			this.Label = label;
			this.Notes = notes;
            // Tag starts empty rather than null and goes into every header, so the header gets a
            // string even when no tag is set.
            this.Tag = string.Empty;
            this.UseScenarioID = false;
            this.ScenarioID = 0;
		}
		#endregion

		/// <summary>
		/// Uses the manager's fields ie. the owner.
		/// </summary>
		public FieldCollection SupportedFields()
		{
			// Throws if Manager is null; the constructor does not check it.
			return Manager.SupportedFields();
		}

		/// <summary>
		/// Create a FieldTag header that can be used to delegate calls to DataSet from the calculation engine;
		/// 
		/// Always uses the Id field (not ownerId) as the ElementID because the design data store uses
		/// the model data store for it's fetch and save methods. The HHModelData store it uses Id.
		/// </summary>
		public virtual IDataHeader NewDataHeader()
		{
            // ModelingElementType is read through Manager.DomainDataSet on every call, so Manager
            // must be set and its data set available before a header is built.
            IDataHeader header = new DataHeader(fType, (int)ModelingElementType, ElementTypeID, OwnerId, Id, Label, Tag);

            // ScenarioID is copied to the header only when UseScenarioID is true; otherwise the
            // header keeps whatever scenario value DataHeader gives it, not the zero held here.
            if (UseScenarioID)
            {
                header.ScenarioID = ScenarioID;
            }

            return header;
		}

		#region IHHModelingElement Members

		/// <summary>
		/// The ElementTypeID is tied to the derived class. Use this id to build outputDataTypes.
		/// </summary>
		public int ElementTypeID
		{
			get;
			private set;
		}

		/// <summary>
		/// The Field Type (should only be Input or Analysis)
		/// </summary>
		public Syrofen.Calculations.HHSolver.Domain.DataType fType
		{
			get;
			private set;
		}

		/// <summary>
		/// The OwnerID is only diffrent from the ID for property based fields.
		/// </summary>
		public int OwnerId
		{
			get;
			private set;
		}

		/// <summary>
		/// The unique ID for this object type in the owning list manager.
		/// </summary>
		public int Id
		{
			get;
			private set;
		}


		/// <summary>
		/// The list manager that owns this element.
		/// </summary>
		public IModelingElementManager Manager
		{
			get;
			private set;
		}

		/// <summary>
		/// The type of modeling element
		/// </summary>
		public ModelingElementType ModelingElementType
		{
			// The lookup uses the absolute value of Id, so an element with a negative Id resolves
			// to the same type as its positive counterpart.
			get { return Manager.DomainDataSet.ModelingElementType(Math.Abs(Id)); }
		}
		#endregion

		#region IEditLabeled Members

		public string Label
		{
			get;
			set;
		}

		#endregion

		#region INotable Members

		public string Notes
		{
			get;
			set;
		}
		#endregion

		public String Tag
		{
			get;
			set;
		}

        /// <summary>
        /// Default value is false.
        /// </summary>
        public bool UseScenarioID
        {
            get;
            set;
        }

        /// <summary>
        /// Default value is zero.
        /// </summary>
        public int ScenarioID
        {
            get;
            set;
        }

    }
}
