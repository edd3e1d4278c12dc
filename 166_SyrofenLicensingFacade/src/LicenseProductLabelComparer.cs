/*
 * Orders License objects for sorting through the non-generic IComparer: by product label, then by
 * feature string with every digit removed, then by enabled size, smallest first. Dispose does no
 * work beyond calling an empty release method and suppressing finalization.
 */
using System ;
using System.Collections ;
using System.Text.RegularExpressions;

namespace Syrofen.LicensingFacade
{
	public class LicenseProductLabelComparer : IComparer, IDisposable
	{
		public LicenseProductLabelComparer ()
		{
		}

		#region IDisposable Members and Destructor

		protected virtual void Dispose ( bool disposing )
		{
			if ( disposing )
			{
				ReleaseUnmanagedResources ();
			}
		}

		public void Dispose ()
		{
			this.Dispose ( true );
			GC.SuppressFinalize ( this );
		}


		private void ReleaseUnmanagedResources ()
		{
		}

		#endregion //IDisposable Members and Destructor

		#region IComparer Members

		public virtual int Compare ( object x,  object y )
		{
			License license1 = null;
			License license2 = null;

			// An argument that is not a License throws InvalidCastException here.
			license1 = ( License ) x;
			license2 = ( License ) y;

			// sort alphabetically by product name
			// then by Feature String - removing digits
			// then by the smallest size

			int ret=0;
			string productLabels ;
			string productLabelToleranceNumbers ;

			productLabels = null;
			productLabelToleranceNumbers = null;

            // Each match is one digit, so replacing matches with an empty string strips them all;
            // for example, "XM12A3" becomes "XMA".
            Regex replaceRegEx = new Regex("(?<digit>[0-9])");

			if( String.Compare(license1.Product.Label , license2.Product.Label) == 0)
			{
				productLabels = license1.FeatureString;
				productLabelToleranceNumbers = license2.FeatureString;
				productLabels = replaceRegEx.Replace(productLabels, "");
				productLabelToleranceNumbers = replaceRegEx.Replace(productLabelToleranceNumbers, "");
				
				if (String.Compare(productLabels, productLabelToleranceNumbers) == 0)
				{
					// Equal sizes also give 1, so this step never returns 0; sizes 5 and 10 give
					// -1.
					ret = (license1.SizeEnabled < license2.SizeEnabled) ? -1 : 1;
				}
				else
				{
					ret = String.Compare(productLabels, productLabelToleranceNumbers);
				}
			}
			else
			{
				ret =  String.Compare(license1.Product.Label , license2.Product.Label);
			}

			return ret;
		}

		#endregion
	}
}
