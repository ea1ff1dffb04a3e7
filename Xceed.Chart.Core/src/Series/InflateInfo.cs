using System;

namespace Xceed.Chart.Core
{
	/// <summary>
	/// What a series asks an axis to add, in model units, before its minimum and after its maximum
	/// so that its drawings fit in the chart area.
	/// </summary>
	public class InflateInfo
	{
		internal float m_fMinInflate;
		internal float m_fMaxInflate;

		public InflateInfo()
		{
		}

		internal void Reset()
		{
			// Must run before a new round of requests, since Inflate only ever keeps the larger
			// value.
			m_fMinInflate = 0;
			m_fMaxInflate = 0;
		}

		internal void InflateWithSizeWidth( Axis axis, float fSize )
		{
			// Each of these methods acts only for its own kind of axis, so a series can call all
			// three with the same axis.
			if ( axis is HorizontalAxis )
				Inflate( fSize );
		}

		internal void InflateWithSizeHeight( Axis axis, float fSize )
		{
			if ( axis is VerticalAxis )
				Inflate( fSize );
		}

		internal void InflateWithSizeDepth( Axis axis, float fSize )
		{
			if ( axis is DepthAxis )
				Inflate( fSize );
		}

		// an item of the given size centred on a value reaches half its size past it on either side
		private void Inflate( float fSize )
		{
			// The largest request wins: sizes 4 then 2 leave an inflate of 2 on each side.
			m_fMinInflate = Math.Max( m_fMinInflate, fSize / 2 );
			m_fMaxInflate = Math.Max( m_fMaxInflate, fSize / 2 );
		}
	}
}
