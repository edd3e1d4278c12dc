/*
 * Exposes one slotted-drain-inlet-in-sag worksheet record, identified by Id, as typed properties
 * whose values live in fields owned by SlotInletInSagWorksheetElementManager. Input properties
 * read and write those fields directly. Derived ones (Spread, SlotLength, Depth, the two
 * depressions and OpenSlotArea) are computed on first read by the hydraulic calculators, cached in
 * a NaN-initialized member and written back to the manager field. Getters fetch their own
 * dependencies, so reading Depth triggers SlotLength and OpenSlotArea. WorksheetSolveFor decides
 * whether Spread or SlotLength is computed or taken as entered, and Solve only reads each derived
 * property to force this chain.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.Inlets
{
	public class SlotInletInSagWorksheetElement : WorksheetElement
    {
        #region Fields

		/// <summary>
		/// Backing store for SelectedFrictionMethod; the setter below never stores anything but
		/// Mannings.
		/// </summary>
		SelectedFrictionMethod m_SelectedFrictionMethod;

		/// <summary>
		/// NaN means "not yet computed or loaded" for each cached value below. These members are
		/// private and only assigned inside this class, so nothing here resets them once set.
		/// </summary>
		double m_Spread = double.NaN;
		double m_SlotWidth = double.NaN;

		double m_SlotLength = double.NaN;
		double m_Depth = double.NaN;
		double m_GutterDepression = double.NaN;
		double m_TotalDepression = double.NaN;
		double m_OpenSlotArea = double.NaN;

        /// <summary>
        /// Shared list returned by RatingTableSetupCollection; every read clears and refills this
        /// same instance.
        /// </summary>
        ArrayList m_RatingTableSetupCollection = new ArrayList();
        /// <summary>
        /// Calculators held per element; the derived-value getters call them with values read from
        /// the manager's fields.
        /// </summary>
        Syrofen.Hydraulics.InletElements.SlottedDrainInletInSag m_SlotInletInSagCalculator = 
            new Syrofen.Hydraulics.InletElements.SlottedDrainInletInSag();
        Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection m_GutterCalculator =
            new Syrofen.Hydraulics.UniformFlowSections.ConventionalGutterSection();
		#endregion
		
		#region Constructors
		public SlotInletInSagWorksheetElement(int id, IModelingElementManager manager,
			ISupportElementManagerDataBroker dataBroker) : base (id, manager, dataBroker)
		{
        }
		#endregion
		
		#region Algorithms
		/// <summary>
		/// Solve computes nothing itself: reading each derived getter fills its cache and writes
		/// the result to the manager field. Order is not load-bearing, since each getter fetches
		/// what it needs; reading Spread while solving for Spread already pulls Depth, which pulls
		/// SlotLength and OpenSlotArea, and OpenSlotArea reads SlotWidth, so its gutter-width check
		/// always runs.
		/// </summary>
		public override void Solve()
		{
			double dummy = 0;
			// The assignments exist only for the getters' side effects; the value is discarded.
			dummy = Spread;
			dummy = SlotLength;
			dummy = Depth;
			dummy = GutterDepression;
			dummy = TotalDepression;
			dummy = OpenSlotArea;
        }
		#endregion 
		
		#region Properties
		/// <summary>
		/// Plain pass-through to this Id's value in the manager field, not cached, so each read
		/// goes to the field; the cast assumes a boxed double is stored.
		/// </summary>
		public double Discharge 
		{ 
			get
			{
				return (double)((SlotInletInSagWorksheetElementManager)Manager).DischargeField.GetValue(Id);
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).DischargeField.SetValue(Id, value);
			}
		}
		public double Spread 
		{ 
            get
            {
				// Once m_Spread is set, later reads return it without going back to SpreadField.
				if (double.IsNaN(m_Spread)) {
					// When Spread is the unknown, inputs are checked in this order and the first
					// non-positive one throws; otherwise the entered value is loaded from the
					// field.
					if (WorksheetSolveFor == WorksheetSolveFor.Spread) {
						if (Discharge <= 0) {
							throw new Exception("Discharge must be greater than zero.");
						} else if (GutterWidth <= 0) {
							throw new Exception("Gutter Width must be greater than zero.");
						} else if (RoadCrossSlope <= 0) {
							throw new Exception("Road Cross Slope must be greater than zero.");
						} else if (SlotWidth <= 0) {
							throw new Exception(TextManager.Current["fmSlotWidthMustBeGreaterThanZero"]);
						} else if (SlotLength <= 0) {
							throw new Exception(TextManager.Current["fmSlotLengthMustBeGreaterThanZero"]);
						}
						// Spread comes from Depth (itself computed from Discharge and the slot
						// geometry) plus the depression and slope inputs; assigning through the
						// property persists the result to SpreadField.
						m_Spread = m_GutterCalculator.CalculateSpreadUsingDepth(Depth, LocalDepression, LocalDepressionWidth,
							GutterCrossSlope, RoadCrossSlope, GutterWidth);
						Spread = m_Spread;
					} else {
						m_Spread = (double)((SlotInletInSagWorksheetElementManager)Manager).SpreadField.GetValue(Id);
					}
				}
				return m_Spread;
            }
            set
            {
				((SlotInletInSagWorksheetElementManager)Manager).SpreadField.SetValue(Id, value);
            }
		}
		/// <summary>
		/// GutterWidth, GutterCrossSlope and RoadCrossSlope are uncached pass-throughs; GutterWidth
		/// also bounds SlotWidth and must be positive when Spread or SlotLength is solved.
		/// </summary>
		public double GutterWidth
		{
			get
			{
				return (double)((SlotInletInSagWorksheetElementManager)Manager).GutterWidthField.GetValue(Id);
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).GutterWidthField.SetValue(Id, value);
			}
		}
		public double GutterCrossSlope
		{
			get
			{
				return (double)((SlotInletInSagWorksheetElementManager)Manager).GutterCrossSlopeField.GetValue(Id);
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).GutterCrossSlopeField.SetValue(Id, value);
			}
		}
		public double RoadCrossSlope
		{
			get
			{
				return (double)((SlotInletInSagWorksheetElementManager)Manager).RoadCrossSlopeField.GetValue(Id);
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).RoadCrossSlopeField.SetValue(Id, value);
			}
		}
		public double SlotWidth
		{
			get
			{
				if (double.IsNaN(m_SlotWidth))
				{
					// The field value is cached and written back to the same field. If it is wider
					// than the gutter, it throws and nothing is cached, so every read checks again.
					double slotWidth = (double)((SlotInletInSagWorksheetElementManager)Manager).SlotWidthField.GetValue(Id);
					if (slotWidth > GutterWidth)
					{
						throw new Exception(TextManager.Current["fmSlotWidthExceedsGutterWidth"]);
					}
					SlotWidth = m_SlotWidth = slotWidth;
				}
				return m_SlotWidth;
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).SlotWidthField.SetValue(Id, value);
			}
		}
		public double SlotLength
		{
			get
			{
				if (double.IsNaN(m_SlotLength))
				{
					// Mirrors Spread: computed only when it is the unknown, else loaded from the
					// field. While solving for SlotLength, Spread's getter reads its field, so the
					// two getters never call each other in a loop.
					if (WorksheetSolveFor == WorksheetSolveFor.SlotLength) {
						if (Discharge <= 0) {
							throw new Exception("Discharge must be greater than zero.");
						} else if (GutterWidth <= 0) {
							throw new Exception("Gutter Width must be greater than zero.");
						} else if (RoadCrossSlope <= 0) {
							throw new Exception("Road Cross Slope must be greater than zero.");
						}
                        // SlotWidth is the last argument evaluated, so a slot wider than the
                        // gutter throws before CalculateLength runs.
                        m_SlotLength = m_SlotInletInSagCalculator.CalculateLength(Spread, Discharge, LocalDepression, 
                            LocalDepressionWidth, GutterWidth, RoadCrossSlope, GutterCrossSlope, SlotWidth);
						SlotLength = m_SlotLength;
					} else {
						m_SlotLength = (double)((SlotInletInSagWorksheetElementManager)Manager).SlotLengthField.GetValue(Id);
					}
				}
				return m_SlotLength;
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).SlotLengthField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// LocalDepression and LocalDepressionWidth are uncached pass-throughs used by the Spread,
		/// SlotLength, Depth and TotalDepression calculations.
		/// </summary>
		public double LocalDepression
		{
			get
			{
				return (double)((SlotInletInSagWorksheetElementManager)Manager).LocalDepressionField.GetValue(Id);
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).LocalDepressionField.SetValue(Id, value);
			}
		}
		public double LocalDepressionWidth
		{
			get
			{
				return (double)((SlotInletInSagWorksheetElementManager)Manager).LocalDepressionWidthField.GetValue(Id);
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).LocalDepressionWidthField.SetValue(Id, value);
			}
		}
		public double Depth
		{
			get
			{
				// First read computes from Discharge, LocalDepression, SlotLength and OpenSlotArea
				// and stores the result in both the member and DepthField; later reads take the
				// else branch and reload DepthField, which then holds that computed value unless
				// something else wrote to it.
				if (double.IsNaN(m_Depth))
				{
                    Depth = m_Depth = m_SlotInletInSagCalculator.CalculateDepth(Discharge, LocalDepression, SlotLength, OpenSlotArea);
				}
				else
				{
					m_Depth = (double)((SlotInletInSagWorksheetElementManager)Manager).DepthField.GetValue(Id);
				}
				return m_Depth;
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).DepthField.SetValue(Id, value);
			}
		}
		public double GutterDepression
		{
			get
			{
				// Depends only on the two cross slopes and GutterWidth; same
				// compute-once-then-reload-field pattern as Depth.
				if (double.IsNaN(m_GutterDepression))
				{
                    GutterDepression = m_GutterDepression = 
                        m_SlotInletInSagCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
				}
				else
				{
					m_GutterDepression = (double)((SlotInletInSagWorksheetElementManager)Manager).GutterDepressionField.GetValue(Id);
				}
				return m_GutterDepression;
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).GutterDepressionField.SetValue(Id, value);
			}
		}
		public double TotalDepression
		{
			get
			{
				// Reads GutterDepression, so an uncached gutter depression is calculated first.
				if (double.IsNaN(m_TotalDepression))
				{
                    TotalDepression = m_TotalDepression = 
                        m_SlotInletInSagCalculator.CalculateTotalDepression(LocalDepression, GutterDepression);
				}
				else
				{
					m_TotalDepression = (double)((SlotInletInSagWorksheetElementManager)Manager).TotalDepressionField.GetValue(Id);
				}
				return m_TotalDepression;
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).TotalDepressionField.SetValue(Id, value);
			}
		}
		public double OpenSlotArea
		{
			get
			{
				// Uses SlotLength and SlotWidth, so reading this can trigger the SlotLength solve
				// and the SlotWidth gutter check.
				if (double.IsNaN(m_OpenSlotArea))
				{
                    OpenSlotArea = m_OpenSlotArea =
                        m_SlotInletInSagCalculator.CalculateOpenSlotArea(GutterWidth, SlotLength, SlotWidth);
				}
				else
				{
					m_OpenSlotArea = (double)((SlotInletInSagWorksheetElementManager)Manager).OpenSlotAreaField.GetValue(Id);
				}
				return m_OpenSlotArea;
			}
			set
			{
				((SlotInletInSagWorksheetElementManager)Manager).OpenSlotAreaField.SetValue(Id, value);
			}
		}
		/// <summary>
		/// Each read rebuilds RatingTableSetupElement rows from the collection-valued field,
		/// copying FieldID, Minimum, Maximum and Increment per row index; an empty field list gives
		/// an empty list. The returned object is the shared member, so a list obtained earlier
		/// changes on the next read.
		/// </summary>
		public override ArrayList RatingTableSetupCollection
		{
			get
			{
				m_RatingTableSetupCollection.Clear();
				ICollectionFieldListManager fieldList = (ICollectionFieldListManager)((SlotInletInSagWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
				for(int i=0; i<fieldList.Count; i++)
				{
					RatingTableSetupElement curRow = new RatingTableSetupElement();
					curRow.FieldID = (double)fieldList.Field("FieldID").GetValue(i);
					curRow.Minimum = (double)fieldList.Field("Minimum").GetValue(i);
					curRow.Maximum = (double)fieldList.Field("Maximum").GetValue(i);
					curRow.Increment = (double)fieldList.Field("Increment").GetValue(i);
					m_RatingTableSetupCollection.Add(curRow);
				}
				return m_RatingTableSetupCollection;
			}
			set
			{
				// The passed list becomes the backing member, so a later read clears and refills
				// the caller's own list instance.
				m_RatingTableSetupCollection = value;
				ICollectionFieldListManager fieldList = (ICollectionFieldListManager)((SlotInletInSagWorksheetElementManager)Manager).RatingTableSetupField.GetValue(Id);
				// Existing rows are removed by deleting index 0 until none remain, then one row is
				// appended per element; three elements give three new rows, each written at the
				// index Add returns. Every element must be a RatingTableSetupElement or the cast
				// throws.
				while (fieldList.Count != 0)
					fieldList.Delete(0);
				IEditField FieldID = (IEditField)fieldList.Field("FieldID");
				IEditField Minimum = (IEditField)fieldList.Field("Minimum");
				IEditField Maximum = (IEditField)fieldList.Field("Maximum");
				IEditField Increment = (IEditField)fieldList.Field("Increment");			
				for(int i=0; i<m_RatingTableSetupCollection.Count; i++)
				{
					int newRow = fieldList.Add();
					FieldID.SetValue(newRow, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).FieldID);
					Minimum.SetValue(newRow, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Minimum);
					Maximum.SetValue(newRow, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Maximum);
					Increment.SetValue(newRow, ((RatingTableSetupElement)m_RatingTableSetupCollection[i]).Increment);
				}
				((SlotInletInSagWorksheetElementManager)Manager).RatingTableSetupField.SetValue(Id, fieldList);
			}
		}
		/// <summary>
		/// The setter ignores the incoming value and stores Mannings; until it runs, the getter
		/// returns the enum's default value.
		/// </summary>
		public override SelectedFrictionMethod SelectedFrictionMethod {
			get { return m_SelectedFrictionMethod; }
			set { m_SelectedFrictionMethod = SelectedFrictionMethod.Mannings; }
		}
		#endregion
		/// <summary>
		/// New worksheets of this type solve for Spread unless another target is chosen.
		/// </summary>
		protected override WorksheetSolveFor DefaultworksheetSolveFor {
			get { return WorksheetSolveFor.Spread; }
		}
    }
}
