using System;
using System.Collections;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public abstract partial class DomainEngineAdapterImplBase
	{
		/// <summary>
		/// Loads the scenario of a data set into the engine. The arguments come by position, as
		/// EngineAdapter lays them out: data set, load feedback, engine input, report file, output
		/// file, validating flag.
		/// </summary>
		public override void Open(params object[] @params)
		{
			m_domainDataSet = (IDomainDataSet)@params[0];
			m_engineLoadFeedback = (IEngineLoadFeedback)@params[1];
			m_engineInput = (INumericalEngineInput)@params[2];
			m_isValidating = (bool)@params[5];
			m_validationUserNotifications = new ArrayList();

			InitializeLoadingProgress();
			TestEngineErrorCode(AllocateModelingElementArrays());
			BeforeLoadingModelingElements();
			LoadModelingElementIDs();
			LoadEngineOptions();
			LoadModelingElements();
			if (GetShouldLoadSimpleControls())
				TestEngineErrorCode(LoadControls());
			AfterLoadingModelingElements();
		}

		/// <summary>
		/// Loads the simple controls; nonzero names the first control that failed.
		/// </summary>
		protected virtual int LoadControls()
		{
			return 0;
		}
	}
}
