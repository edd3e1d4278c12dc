/*
 * Base for load-build engines. Run calls InitializeEngine, which wraps InitializeEngineImp in a
 * one-step progress task, then RunImpl, then ProcessResultsImpl. Only when both of the last two
 * return true is the result marked successful. The engine's own success flag is recorded in a
 * finally block. The progress helpers act only if InitializeUserNotifications has supplied an
 * indicator. GetUniqueTypes turns a field's distinct values into demand type names.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Domain;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;


namespace Syrofen.LoadBuilder.Calculations
{
	public abstract class LoadBuildEngineMethodBase : IDisposable,
		ILoadBuildEngineMethod
	{
		public virtual void Dispose()
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected abstract bool RunImpl ( LoadBuildResult pResult );
		
		public LoadBuildEngineMethodBase()
		{
			m_runSuccessful = false;
		}

		/// <summary>
		/// Only the progress indicator is stored. Without a call to this method, all progress
		/// helpers do nothing and cancellation is never signalled.
		/// </summary>
		public virtual void InitializeUserNotifications ( IMessageHandler pUserNotification, IProgressIndicator pProgressIndicator )
		{
			m_pProgressIndicator	= pProgressIndicator;
		}
		
		public virtual void Run ( LoadBuildResult pResult )
		{
			// The flag starts false, so an exception thrown from any step leaves m_runSuccessful
			// false through the finally block.
			bool runSuccessful  = false;
			
			try
			{
				InitializeEngine();
				runSuccessful = RunImpl ( pResult ) ;
				if ( runSuccessful )
				{
					runSuccessful = ProcessResults ( pResult );
				
					if ( runSuccessful )
					{
						// Runs only after both RunImpl and ProcessResults return true.
						pResult.MakeRunSuccessful();
					}
				}
			}
			finally
			{
				m_runSuccessful = runSuccessful;
 			}
		}
		
		public virtual LengthUnit LengthUnitToUse
		{
			get
			{
				return m_LengthUnit;
			}
			set
			{
				m_LengthUnit = value;
			}
		}

		public virtual bool IsRunSuccessful
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_runSuccessful;
			}
		}

		// Indicators - support methods to easily implement indicator usage
		protected void CalculationStarted ( int steps )
		{
			if ( null != m_pProgressIndicator )
			{
				m_pProgressIndicator.AddTask ( TextManager.Current["hlc.info.Computing"] );
				m_pProgressIndicator.IncrementTask();
				m_pProgressIndicator.BeginTask ( steps );
			}
		}
		/// <summary>
		/// The method sets cancel to true when the indicator reports an abort and never resets it,
		/// so callers pass in false. It still advances one step even on abort.
		/// </summary>
		protected void CalculationUpdateStep ( ref bool cancel )
		{
			IProgressIndicator pCalcIndicator = m_pProgressIndicator;
			if ( null != pCalcIndicator )
			{
				if ( pCalcIndicator.IsAborted ) cancel = true;

				m_pProgressIndicator.IncrementStep();
			}
		}
		protected void CalculationFinished (  )
		{
			IProgressIndicator pCalcIndicator = m_pProgressIndicator;
			if ( pCalcIndicator != null ) pCalcIndicator.EndTask();
		}

		/// <summary>
		/// Works like CalculationStarted, except the task label comes from the caller's text key.
		/// </summary>
		protected void ProgressIndicatorStarted ( String taskLabel, int steps )
		{
			if ( null != m_pProgressIndicator )
			{
				m_pProgressIndicator.AddTask ( TextManager.Current[taskLabel] );
				m_pProgressIndicator.IncrementTask();
				m_pProgressIndicator.BeginTask ( steps );
			}
		}
		protected void ProgressIndicatorUpdateStep ( ref bool cancel )
		{
			IProgressIndicator pCalcIndicator = m_pProgressIndicator;
			if ( null != pCalcIndicator )
			{
				if ( pCalcIndicator.IsAborted ) cancel = true;

				m_pProgressIndicator.IncrementStep();
			}
		}
		protected void ProgressIndicatorFinished (  )
		{
			IProgressIndicator pCalcIndicator = m_pProgressIndicator;
			if ( pCalcIndicator != null ) pCalcIndicator.EndTask();
		}

		/// <summary>
		/// A null or empty field name, or a field with no unique values, gives a one-entry array
		/// holding the default type name. More than 100 values throws. Non-string values become
		/// their ToString text and null becomes an empty string. Example: {1, "A", null} yields
		/// {"1", "A", ""}.
		/// </summary>
		protected String[]	GetUniqueTypes ( IDataLayer layer, String fieldName )
		{
			Object[] pResults = fieldName != null && !fieldName.Equals(String.Empty) ? layer.GetUniqueValues ( fieldName ) : null;
      
			if ( pResults == null || pResults.Length == 0 )
			{
				pResults = new Object[1] {  TextManager.Current["hlc.info.DefaultDemandTypeName"]}; // Typically go into this if we are using a non-active shapefile field or there are no unique types
			}
			else if ( pResults.Length > 100 )
				throw new ApplicationException(TextManager.Current["hlc.warning.DemandTypeMayBeWrong"]); 


			String[] strResults = new String[pResults.Length];
			for ( int nIndex = 0; nIndex < pResults.Length; nIndex++ )
			{
				Object pObject =  pResults[nIndex] ;
				strResults[nIndex] = pObject is string ? pObject as string : pResults[nIndex] != null ? pObject.ToString() : String.Empty; 
			}
      
			return strResults ;
		}

		protected void InitializeEngineStarted ( )
		{
			if ( null != m_pProgressIndicator )
			{
				m_pProgressIndicator.AddTask ( TextManager.Current["hlc.info.InitializeEngine"] );
				m_pProgressIndicator.IncrementTask();
				// The single step begun here is the one that InitializeEngineFinished increments
				// before ending the task.
				m_pProgressIndicator.BeginTask ( 1 );
    		} 
		}

		protected void InitializeEngineFinished ( )
		{
			IProgressIndicator pProgressIndicator = m_pProgressIndicator;
			if ( null != pProgressIndicator )
			{
				pProgressIndicator.IncrementStep();
				m_pProgressIndicator.EndTask();
    		} 
		}

		/// <summary>
		/// This order keeps the initialization progress task open while the engine-specific
		/// preparation runs.
		/// </summary>
		protected void InitializeEngine ( )
		{
			InitializeEngineStarted();
			InitializeEngineImp();
			InitializeEngineFinished();
		}

		protected virtual void InitializeEngineImp ( )
		{
		}
		[return: MarshalAs(UnmanagedType.U1)]
		protected virtual bool ProcessResultsImpl ( LoadBuildResult pResults )
		{
			return true;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		private bool ProcessResults ( LoadBuildResult pResult )
		{
			return ProcessResultsImpl ( pResult );
		}
		
		protected bool m_runSuccessful;
		private IProgressIndicator m_pProgressIndicator;
		private Syrofen.Support.Units.LengthUnit m_LengthUnit;
	}
}
