/*
 * Gives the network element input lazily created, reloadable input objects for pressure junctions,
 * pressure pipes and junction chambers. Each public accessor checks whether its cached input is
 * missing or disposed and, if so, calls Initialize with the matching DomainElementType. Initialize
 * creates a fresh input object and loads it from DomainDataSet. DisposeElementInput releases one
 * cached input by element type id, and Dispose releases all three before disposing the base.
 * Element types not handled here fall through to the base implementation.
 */
using System;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	public class IxsalioDomainNetworkElementInput : DomainNetworkElementInput
	{
        /// <summary>
        /// IxsalioDomainNetworkElementInput constructor.
        /// </summary>
		public IxsalioDomainNetworkElementInput(Syrofen.Domain.IDomainDataSet dataset)
			: base(dataset)
		{
		}

		public override void Dispose()
		{

			// A field is null only until its accessor first runs, so inputs that were never
			// requested are skipped.
			if (m_inputPressureJunction != null)
			{
				this.PressureJunctionInput.Dispose();
			}
			if (m_inputPressurePipe != null)
			{
				this.PressurePipeInput.Dispose();
			}
			if (m_inputJunctionChamber != null)
			{
				this.JunctionChamberInput.Dispose();
			}

			// The type-specific inputs are released first, and then the base releases its own.
			base.Dispose();
		}

		public override void DisposeElementInput(int elementTypeId)
		{
			// d stays null for unhandled type ids, which are passed to the base instead, and also
			// for inputs never created, so nothing is disposed here in those cases.
			System.IDisposable d = null;
			switch (elementTypeId)
			{
				case (int)Syrofen.Domain.DomainElementType.PressurePipeElementManager:
					d = this.m_inputPressurePipe;
					break;
				case (int)Syrofen.Domain.DomainElementType.PressureJunctionElementManager:
					d = this.m_inputPressureJunction;
					break;
				case (int)Syrofen.Domain.DomainElementType.JunctionChamberElementManager:
					d = this.m_inputJunctionChamber;
					break;	
				default:
					base.DisposeElementInput(elementTypeId);
					break;
			}

			if (d != null)
			{
				d.Dispose();
			}
		}

		public PressureJunctionElementInput PressureJunctionElementInput()
		{
            // A disposed input is not reused, because its Dispose nulls its dictionaries and
            // readers; Initialize replaces the field with a new, loaded instance.
            if (m_inputPressureJunction == null || (m_inputPressureJunction != null && m_inputPressureJunction.IsDisposed))
            {
                this.Initialize(Syrofen.Domain.DomainElementType.PressureJunctionElementManager);
            }

			return this.PressureJunctionInput;
		}

		public PressurePipeElementInput PressurePipeElementInput()
		{
            if (m_inputPressurePipe == null || (m_inputPressurePipe != null && m_inputPressurePipe.IsDisposed))
            {
                this.Initialize(Syrofen.Domain.DomainElementType.PressurePipeElementManager);
            }

			return this.PressurePipeInput;
		}

		public JunctionChamberElementInput JunctionChamberElementInput()
		{
            if (m_inputJunctionChamber == null || (m_inputJunctionChamber != null && m_inputJunctionChamber.IsDisposed))
            {
                this.Initialize(Syrofen.Domain.DomainElementType.JunctionChamberElementManager);
            }

			return this.JunctionChamberInput;
		}

		/// <summary>
		/// Every call builds a new object and overwrites the field, even when a live one exists, so
		/// callers go through the accessors to avoid reloading.
		/// </summary>
		protected override void Initialize(Syrofen.Domain.DomainElementType atypeDomain)
		{
			switch (atypeDomain)
			{
				case Syrofen.Domain.DomainElementType.PressureJunctionElementManager:
					m_inputPressureJunction = new PressureJunctionElementInput();
					this.PressureJunctionInput.Initialize(this.DomainDataSet);
					break;
				case Syrofen.Domain.DomainElementType.PressurePipeElementManager:
					m_inputPressurePipe = new PressurePipeElementInput();
					this.PressurePipeInput.Initialize(this.DomainDataSet);
					break;
				case Syrofen.Domain.DomainElementType.JunctionChamberElementManager:
					m_inputJunctionChamber = new JunctionChamberElementInput();
					this.JunctionChamberInput.Initialize(this.DomainDataSet);
					break;
				default:
					base.Initialize(atypeDomain);
					break;
			}
		}

		#region Properties
		private JunctionChamberElementInput JunctionChamberInput
		{
			get
			{
				return this.m_inputJunctionChamber;
			}
		}

		private PressurePipeElementInput PressurePipeInput
		{
			get
			{
				return this.m_inputPressurePipe;
			}
		}

		private PressureJunctionElementInput PressureJunctionInput
		{
			get
			{
				return this.m_inputPressureJunction;
			}
		}
        #endregion Properties

        #region Fields
		private JunctionChamberElementInput m_inputJunctionChamber;
		private PressurePipeElementInput m_inputPressurePipe;
		private PressureJunctionElementInput m_inputPressureJunction;
        #endregion Fields
    }
}
