/*
 * Builds a Qqp template from a support element that holds five Tc values, read in hours, and a
 * table with a Ttc column and five Qqp columns, one per Tc. ReadDataImpl creates the template, and
 * LoadQqpTemplate validates the table and fills the template with a shared Ttc list and one curve
 * per defined Tc. Validation problems are posted as user notifications and never stop the load, so
 * curves are still built from a table that failed a check. ValidateImpl only re-reads, so the
 * notifications of the read are the validation result.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.Rational;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.Rational
{
	public class QqpTemplateDataLoader : HHDomainElementLoaderBase
	{
		#region Private Members

		/// <summary>
		/// Tables with fewer rows than this get an error and skip the sort check and the Qqp
		/// checks.
		/// </summary>
		private const int MINIMUMROWCOUNT = 3;
		/// <summary>
		/// Tc values above this many hours count as set when deciding which Qqp columns to check.
		/// </summary>
		private const double SMALLVALUE = 0.00001;

		#endregion

		#region Constructors

		/// <summary>
		/// The id is passed to the base as both the owner id and the element id.
		/// </summary>
		public QqpTemplateDataLoader(int id,
			IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput,
			IDataLoaderCache dataLoaderCache)
			:base(id, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		#endregion

		#region overridable methods
		public override CalculationType GetCalculationType()
		{
			return CalculationType.Hydrograph;
		}

		/// <summary>
		/// Counts this loader under hydrograph calculations in the configuration.
		/// </summary>
		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
		    configuration.IncrementCountFor(CalculationType.Hydrograph);
		}
		#endregion

		#region Main data read method

		protected override IHHElement ReadDataImpl(params object[] args)
		{
            IQqpTemplate qqpTemplate = new QqpTemplate(this.ID);
		    qqpTemplate.Label = this.Label;

			LoadQqpTemplate(ID, qqpTemplate);

			return qqpTemplate;
		}

		#endregion

		#region Qqp template specific methods
		private void LoadQqpTemplate(int id, IQqpTemplate qqpTemplate)
		{
			// Read Tc data from qqp template
			double tc1 = this.GetSupportElementDoubleValue("QqpTemplate", "QqpTemplate_Tc1", id, UnitConversionManager.UnitIndex.Hours);
			double tc2 = this.GetSupportElementDoubleValue("QqpTemplate", "QqpTemplate_Tc2", id, UnitConversionManager.UnitIndex.Hours);
			double tc3 = this.GetSupportElementDoubleValue("QqpTemplate", "QqpTemplate_Tc3", id, UnitConversionManager.UnitIndex.Hours);
			double tc4 = this.GetSupportElementDoubleValue("QqpTemplate", "QqpTemplate_Tc4", id, UnitConversionManager.UnitIndex.Hours);
			double tc5 = this.GetSupportElementDoubleValue("QqpTemplate", "QqpTemplate_Tc5", id, UnitConversionManager.UnitIndex.Hours);
			// Slots 2 to 6 hold Tc1 to Tc5 so that they line up with qqpFields. Slots 0 and 1 are
			// never read by the curve loop, and slot 7 holds 0.0, so it never yields a curve.
			double[] tc = new double[8] { double.NaN, double.NaN, tc1, tc2, tc3, tc4, tc5, 0.0};

			ICollectionFieldListManager cflm = (ICollectionFieldListManager)this.GetSupportElementValue("QqpTemplate", "QqpTemplateCollection", id);
			IUnitizedField ttcField = cflm.Field("QqpTemplateCollection_Ttc") as IUnitizedField;
			IUnitizedField qqp1Field = cflm.Field("QqpTemplateCollection_Qqp1") as IUnitizedField;
			IUnitizedField qqp2Field = cflm.Field("QqpTemplateCollection_Qqp2") as IUnitizedField;
			IUnitizedField qqp3Field = cflm.Field("QqpTemplateCollection_Qqp3") as IUnitizedField;
			IUnitizedField qqp4Field = cflm.Field("QqpTemplateCollection_Qqp4") as IUnitizedField;
			IUnitizedField qqp5Field = cflm.Field("QqpTemplateCollection_Qqp5") as IUnitizedField;
			// Index i here is the Qqp column for tc[i]; slot 7 is null but is never reached
			// because tc[7] is 0.0.
			IUnitizedField[] qqpFields = new IUnitizedField[8] { null, ttcField, qqp1Field, qqp2Field, qqp3Field, qqp4Field, qqp5Field, null};

            // The checks form an else-if chain, so only the first failing one is reported.
            if (cflm.Count < MINIMUMROWCOUNT)
            {
                AddUserNotification(118, 
                                    NotificationLevel.Error,
                                    HHLoadingMessages.TABLENOTENOUGHITEMS,
                                    PreCalculationSource, 
                                    this.ID, 
                                    this.DomainDataSet.ScenarioManager.ActiveScenarioID, 
                                    new object[] { MINIMUMROWCOUNT }, 
                                    new Unit[1] { Unit.None },
                                    new string[1],
                                    -1);
            }
			else if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(cflm, ttcField, null))
			{
				AddUserNotification(118,
				                    NotificationLevel.Error,
				                    HHLoadingMessages.TABLENOTSORTED, 
				                    PreCalculationSource,
                    				this.ID, 
				                    this.DomainDataSet.ScenarioManager.ActiveScenarioID, 
            				        new object[] { ttcField.Label.ToLower() }, 
    					            new Unit[1] { Unit.None },
				                    new string[1],
				                    -1);
            }
            else
			{
				if (tc1 > SMALLVALUE)
				{
					ValidateQQpValueNotLargerThan1ForOneCurve(cflm, qqp1Field);
				}
				if (tc2 > SMALLVALUE)
				{
					ValidateQQpValueNotLargerThan1ForOneCurve(cflm, qqp2Field);
				}
				if (tc3 > SMALLVALUE)
				{
					ValidateQQpValueNotLargerThan1ForOneCurve(cflm, qqp3Field);
				}
				if (tc4 > SMALLVALUE)
				{
					ValidateQQpValueNotLargerThan1ForOneCurve(cflm, qqp4Field);
				}
				if (tc5 > SMALLVALUE)
				{
					ValidateQQpValueNotLargerThan1ForOneCurve(cflm, qqp5Field);
				}
			}

            // The first curve is added even when Tc1 is zero, while later ones need a positive Tc.
            // For example, Tc values of 0.5, 0, 1.0, 0, 0 build curves at slots 2 and 4.
            for (int i = 2; i < tc.Length; ++i)
			{
				if (i == 2 || tc[i] > 0)
				{
					IQqpCurve curve = qqpTemplate.AddQqpCurveAt(i, tc[i]);

					if (curve != null)
					{
						for (int j = 0; j < cflm.Count; ++j)
						{
							// Ttc is filled only while the first curve is built, giving one entry
							// per table row that all curves share.
							if (i == 2)
							{
								double ttc = ttcField.GetDoubleValue(j);
								qqpTemplate.Ttc.Add(ttc);
							}
							double qqp = qqpFields[i].GetDoubleValue(j);
							curve.Add(qqp);
						}
					}
				}
			}
		}

		/// <summary>
		/// Stops at the first row whose value exceeds 1.00001 and returns its zero-based index;
		/// when no row does, it returns true and index 0. For values 0.2, 1.2, 1.5 it returns false
		/// and index 1.
		/// </summary>
		private void ValidateQQpValueNotLargerThan1(ICollectionFieldListManager cflm, IField qqpTemplateCollectionField, out bool valueNotLargerThan1, out int index)
		{
			for (int i = 0; i < cflm.Count; ++i)
			{
				double qqp = (double)qqpTemplateCollectionField.GetValue(i);
				if (qqp > 1.00001)
				{
					valueNotLargerThan1 = false;
					index = i;
					return;
				}
			}
			index = 0;
			valueNotLargerThan1 = true;
		}
		
		private void ValidateQQpValueNotLargerThan1ForOneCurve(ICollectionFieldListManager cflm, IField qqpTemplateCollectionField)
		{
			bool valueNotLargerThan1;
    		int indexLargerThan1;
			ValidateQQpValueNotLargerThan1(cflm, qqpTemplateCollectionField, out valueNotLargerThan1, out indexLargerThan1);
            if (!valueNotLargerThan1)
			{
				// The row is reported one-based, so index 1 appears as row 2.
				AddUserNotification(118, 
				                    NotificationLevel.Error,
				                    HHLoadingMessages.QQPVALUELARGERTHAN1, 
				                    PreCalculationSource,
				                    this.ID, 
				                    this.DomainDataSet.ScenarioManager.ActiveScenarioID, 
				                    new object[] {indexLargerThan1+1});
			}
		}
		#endregion

		#region Validation

		protected override void ValidateImpl(bool isComputing)
		{
			ReadData();
		}

		#endregion
	}
}
