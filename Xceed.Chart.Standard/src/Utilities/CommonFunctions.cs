using System;

namespace Xceed.Chart.Utilities
{
	public class CommonFunctions
	{
		// the value of a data series' element as a double; DBNull and null give 0
		public static double ToDouble( object value )
		{
			if( value == null || value == DBNull.Value )
				return 0;

			// The invariant culture makes a string such as "1.5" parse the same under every
			// locale.
			return Convert.ToDouble( value, System.Globalization.CultureInfo.InvariantCulture );
		}

		// rounds to the nearest whole pixel
		public static float Round( float fValue )
		{
			// Halves round up: 2.5 gives 3 and -2.5 gives -2.
			return ( float )Math.Floor( fValue + 0.5f );
		}
	}
}
