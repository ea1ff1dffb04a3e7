using System;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// Formats the numeric values shown in labels and legends.
	/// </summary>
	[Serializable]
	public class ValueFormatting
	{
		internal string m_sFormat;

		public ValueFormatting()
		{
			m_sFormat = "";
		}

		/// <summary>
		/// Gets or sets the .NET numeric format string applied to the values (empty: general format).
		/// </summary>
		public string Format
		{
			get { return m_sFormat; }
			set { m_sFormat = value; }
		}

		public string FormatValue( double val )
		{
			if ( m_sFormat == null || m_sFormat.Length == 0 )
				return val.ToString();

			return val.ToString( m_sFormat );
		}
	}
}
