using System;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// Formats the numeric values shown in labels and legends (in the general format).
	/// </summary>
	[Serializable]
	public class ValueFormatting
	{
		public ValueFormatting()
		{
		}

		public string FormatValue( double val )
		{
			// ToString uses the current culture, so the decimal separator follows it.
			return val.ToString();
		}
	}
}
