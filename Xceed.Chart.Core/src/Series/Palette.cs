using System;
using System.Collections;
using System.Drawing;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// Value to colour entries, kept in ascending order of value; two neighbouring entries bound a zone.
	/// </summary>
	[Serializable]
	public class Palette
	{
		internal ArrayList m_arrValues;
		internal ArrayList m_arrColors;

		public Palette()
		{
			m_arrValues = new ArrayList();
			m_arrColors = new ArrayList();
		}

		public int Count
		{
			get { return m_arrValues.Count; }
		}

		public void Add( double value, Color color )
		{
			int i = 0;
			// "<=" puts a new entry after any of equal value, so equal values keep the order they
			// were added in. Values and colours are inserted at the same index and stay paired.
			while ( i < m_arrValues.Count && (double) m_arrValues[ i ] <= value )
				i++;

			m_arrValues.Insert( i, value );
			m_arrColors.Insert( i, color );
		}

		public void Clear()
		{
			// Both lists are cleared together so they keep the same length.
			m_arrValues.Clear();
			m_arrColors.Clear();
		}

		public double ValueByIndex( int index )
		{
			return (double) m_arrValues[ index ];
		}

		public Color ColorByIndex( int index )
		{
			return (Color) m_arrColors[ index ];
		}
	}
}
