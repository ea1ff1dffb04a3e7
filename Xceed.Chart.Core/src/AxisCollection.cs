/*
 * Holds a chart's axes as one list: the first seven slots are fixed standard axes and later slots
 * are user-added custom axes. The file also supplies the design-time editor and dialog for that
 * list. The constructor fills slots 0 to 6, and GetAxis, PrepareForRender, Render and Render2D
 * rely on each standard axis's list index being equal to its id. Custom axes get ids from a
 * counter that starts at the first custom index and only grows, so RemoveCustomAxis never frees an
 * id for reuse. AddCustomAxis needs the collection to be attached to a chart parent, because it
 * reads the chart style to set titles.
 */
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using System;
using Xceed.Chart.GraphicsGL;
using Xceed.Chart.Standard;

namespace Xceed.Chart.Core
{
    /// <summary>
    /// A collection of Axis objects.
    /// </summary>
    [ClassInterface( ClassInterfaceType.AutoDual )]
    [Editor( typeof( AxisCollectionEditor ), typeof( UITypeEditor ) )]
    [Serializable]
    public class AxisCollection : RebindableArrayList
    {
        // Constructors and destructor
        [EditorBrowsable( EditorBrowsableState.Never )]
        public AxisCollection()
            : base( typeof( Axis ) )
        {
            // Custom ids start right after the standard ones, at 7, the same value as the first
            // custom list index. The counter is a serialized field, so a reloaded collection keeps
            // issuing fresh ids.
            m_nAxisIdCounter = GetFirstCustomAxisIndex();

            // Initialize the default axes
            Axis axis = new VerticalAxis();
            axis.m_nAxisId = (int)StandardAxis.PrimaryY;
            axis.m_bVisible = true;
            axis.m_arrMajorLineWalls.Add( ChartWallType.Left );
            axis.m_arrMajorLineWalls.Add( ChartWallType.Back );
            AddNoRebind( axis );

            // The secondary Y and X axes start hidden, at the BackRight and BackTop positions.
            axis = new VerticalAxis();
            axis.m_nAxisId = (int)StandardAxis.SecondaryY;
            axis.m_bVisible = false;
            axis.m_PredefinedPos = AxisPredefinedPosition.BackRight;
            AddNoRebind( axis );

            axis = new HorizontalAxis();
            axis.m_nAxisId = (int)StandardAxis.PrimaryX;
            axis.m_bVisible = true;
            axis.m_PredefinedPos = AxisPredefinedPosition.FrontBottom;
            // The primary X axis draws its major grid lines on the floor only.
            axis.m_arrMajorLineWalls.Add( ChartWallType.Floor );
            AddNoRebind( axis );

            axis = new HorizontalAxis();
            axis.m_nAxisId = (int)StandardAxis.SecondaryX;
            axis.m_bVisible = false;
            axis.m_PredefinedPos = AxisPredefinedPosition.BackTop;
            AddNoRebind( axis );

            axis = new DepthAxis();
            axis.m_nAxisId = (int)StandardAxis.Depth;
            axis.m_bVisible = true;
            axis.m_PredefinedPos = AxisPredefinedPosition.BottomRight;
            AddNoRebind( axis );

            // The radar and polar axes are created like the others, but the index-based loops in
            // PrepareForRender, Render and Render2D skip them.
            axis = new RadarAxis();
            axis.m_nAxisId = (int)StandardAxis.RadarAxis;
            axis.m_bVisible = true;
            AddNoRebind( axis );

            axis = new PolarAxis();
            axis.m_nAxisId = (int)StandardAxis.PolarAxis;
            axis.m_bVisible = true;
            AddNoRebind( axis );

            // Common properties are initialized only after all seven standard axes are in the
            // list.
            foreach( Axis ax in this )
                ax.InitCommonProperties();

            this.CreateNonSerializedObjects();
        }

        // Methods

        // IRebindable method
        [EditorBrowsable( EditorBrowsableState.Never )]
        public override void UpdateBackpointers( IRebindableParent parent )
        {
            // The chart reference is cached from m_Parent after the base update. With no parent it
            // is set to null rather than left pointing at an earlier chart.
            base.UpdateBackpointers( parent );
            this.m_Chart = m_Parent == null ? null : (Chart)m_Parent.ConvertTo( typeof( Chart ) );
        }


        /// <summary>
        /// Creates a vertical or horizontal custom axis, appends it and gives it the next id. Depth
        /// and any other orientation throw ArgumentException before anything is added. Example: on
        /// a fresh collection the first call yields id 7 at list index 7, and the next call yields
        /// id 8.
        /// </summary>
        public Axis AddCustomAxis( AxisOrientation orientation,
			AxisPredefinedPosition pos )
        {
            Axis new_axis;
            switch( orientation )
            {
                case AxisOrientation.Depth:
                    throw new ArgumentException( "Cannot add custom depth axis" );
                case AxisOrientation.Vertical:
                    new_axis = new VerticalAxis();
                    break;
                case AxisOrientation.Horizontal:
                    new_axis = new HorizontalAxis();
                    break;
                default:
                    throw new ArgumentException();
            }
            Add( new_axis );
            new_axis.PredefinedPosition = pos;
            new_axis.m_bVisible = true;
            // Post-increment: the axis takes the current counter value and the counter moves on,
            // so the counter holds the next id to hand out.
            new_axis.m_nAxisId = this.m_nAxisIdCounter++;
            new_axis.InitCommonProperties();

            // Requires a parent that converts to a Chart. The new axis's titles and texts follow
            // that chart's current PredefinedChartStyle.
            Chart chart = (Chart)GetParent().ConvertTo( typeof( Chart ) );
            new_axis.InitTitlesAndTexts( chart.PredefinedChartStyle );

            return new_axis;
        }

        /// <summary>
        /// Removes the custom axis with the given id by a linear search over the custom slots only.
        /// An id that no custom axis has is ignored without error, while standard ids throw
        /// ArgumentException.
        /// </summary>
        public void RemoveCustomAxis( int nAxisId )
        {
            // Cannot remove standard axes
            if( IsStandardAxisId( nAxisId ) )
                throw new ArgumentException( "The specified axis is not a custom axis and cannot be removed" );

            for( int i = GetFirstCustomAxisIndex(); i < this.Count; i++ )
            {
                Axis current_axis = (Axis)this[ i ];
                if( current_axis.AxisId == nAxisId )
                {
                    this.RemoveAt( i );
                    return;
                }
            }
        }

        /// <summary>
        /// Standard ids are looked up by direct index, and custom ids by scanning from index 7. An
        /// unknown custom id returns null, so callers have to check the result.
        /// </summary>
        public Axis GetAxis( int nAxisId )
        {
            if( IsStandardAxisId( nAxisId ) )
                return (Axis)base[ nAxisId ];

            // Standard axis not found, so search in the custom indices
            for( int i = GetFirstCustomAxisIndex(); i < this.Count; i++ )
            {
                if( ( (Axis)base[ i ] ).AxisId == nAxisId )
                    return (Axis)base[ i ];
            }

            return null;
        }

        internal void PrepareForRender()
        {
            // The polar (6) and radar (5) axes are skipped
            int i;
            // Every eligible axis gets CalculateScaleAndRuler in this loop before any axis gets
            // CalculateCenterAndDimensions in the next. The filter compares list index i with
            // standard ids, which works because standard axes sit at their id's index; custom axes
            // at 7 and above are always processed.
            for( i = 0; i < this.Count; i++ )
            {
                if( i != (int)StandardAxis.PolarAxis && i != (int)StandardAxis.RadarAxis )
                    ( (Axis)this[ i ] ).CalculateScaleAndRuler();
            }

            for( i = 0; i < this.Count; i++ )
            {
                if( i != (int)StandardAxis.PolarAxis && i != (int)StandardAxis.RadarAxis )
                    ( (Axis)this[ i ] ).CalculateCenterAndDimensions();
            }
        }

        /// <summary>
        /// Fills arrSeries with the ids of every series reachable from the given axis. These are
        /// its own series plus all series of any other axis of the same concrete type that shares
        /// at least one id already collected, repeated until a full pass adds nothing. Example: the
        /// axis has {1}, axis B has {1,2} and axis C has {2,3}. B contributes 2, then C shares 2
        /// and contributes 3, and a final pass finds nothing new and stops.
        /// </summary>
        internal void GetAllSeriesForAxis( int nAxisId,
			ref TypedArrayList arrSeries )
        {
            TypedArrayList arrNewSeries =
				new TypedArrayList( typeof( int ) );
            // The caller's list is emptied first, so its earlier contents never end up in the
            // result.
            arrSeries.Clear();
            Axis axis = this.GetAxis( nAxisId );
            axis.GetDirectSeries( ref arrSeries );

            // Get any other axes and see if they are interconnected with this one
            bool bChanged = true;
            // The loop ends because bChanged is set only when a new id is appended, and the series
            // ids are finite.
            while( bChanged )
            {
                bChanged = false;
                for( int i = 0; i < this.Count; i++ )
                {
                    Axis NewAxis = (Axis)this[ i ];
                    // Only axes of exactly the same runtime type are compared, so a vertical axis
                    // never pulls in series from a horizontal one.
                    if( NewAxis.GetType() == axis.GetType() &&
						NewAxis.AxisId != nAxisId )
                    {
                        NewAxis.GetDirectSeries( ref arrNewSeries );
                        for( int j = 0; j < arrSeries.Count; j++ )
                        {
                            if( arrNewSeries.FindInt( (int)arrSeries[ j ] )
								!= -1 )
                            {
                                for( int k = 0; k < arrNewSeries.Count; k++ )
                                {
                                    if( arrSeries.FindInt(
                                        (int)arrNewSeries[ k ] ) == -1 )
                                    {
                                        arrSeries.Add(
                                            (int)arrNewSeries[ k ] );
                                        bChanged = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For the three handled styles, repositions the primary Y, secondary Y and depth axes and
        /// moves the primary Y grid lines between the left and right walls. Any other style returns
        /// before titles are touched.
        /// </summary>
        internal void InitFromChartStyle( PredefinedChartStyle style )
        {
            Axis VertAxis = this.GetAxis( (int)StandardAxis.PrimaryY );
            Axis VertMirrorAxis = this.GetAxis( (int)StandardAxis.SecondaryY );
            Axis DepthAxis = this.GetAxis( (int)StandardAxis.Depth );
			
            switch( style )
            {
                case PredefinedChartStyle.Vertical:
                    VertAxis.SetMajorShowAtWall( ChartWallType.Right, false );
                    VertAxis.SetMinorShowAtWall( ChartWallType.Right, false );
                    VertAxis.SetMajorShowAtWall( ChartWallType.Left, true );
                    VertAxis.m_PredefinedPos = AxisPredefinedPosition.FrontLeft;
                    VertMirrorAxis.m_PredefinedPos = AxisPredefinedPosition.BackRight;
                    DepthAxis.m_PredefinedPos = AxisPredefinedPosition.BottomRight;                    
                    break;
                case PredefinedChartStyle.HorizontalRight:
                    VertAxis.SetMajorShowAtWall( ChartWallType.Right, false );
                    VertAxis.SetMinorShowAtWall( ChartWallType.Right, false );
                    VertAxis.SetMajorShowAtWall( ChartWallType.Left, true );
                    VertAxis.m_PredefinedPos = AxisPredefinedPosition.FrontLeft;
                    VertMirrorAxis.m_PredefinedPos = AxisPredefinedPosition.BackRight;
                    DepthAxis.m_PredefinedPos = AxisPredefinedPosition.TopLeft;
                    break;
                // HorizontalLeft moves the primary Y axis to the right wall at FrontRight and puts
                // the secondary Y axis at FrontLeft.
                case PredefinedChartStyle.HorizontalLeft:
                    VertAxis.SetMajorShowAtWall( ChartWallType.Left, false );
                    VertAxis.SetMinorShowAtWall( ChartWallType.Left, false );
                    VertAxis.SetMajorShowAtWall( ChartWallType.Right, true );
                    VertAxis.m_PredefinedPos = AxisPredefinedPosition.FrontRight;
                    VertMirrorAxis.m_PredefinedPos = AxisPredefinedPosition.FrontLeft;
                    DepthAxis.m_PredefinedPos = AxisPredefinedPosition.TopRight;
                    break;
                default:
                    return;
            }
			
            // Titles and texts of every axis, custom ones included, are reset for the new style.
            foreach( Axis axis in this )
                axis.InitTitlesAndTexts( style );
        }

        // Indices into the array of the standard axis objects
        internal bool IsStandardAxisId( int nAxisId )
        {
            // Any id at or below the polar axis id counts as standard.
            return( nAxisId <= (int)StandardAxis.PolarAxis );
        }

        // Returns the first index in the array of custom axis
        internal int GetFirstCustomAxisIndex()
        {
            // Seven standard axes occupy indices 0 to 6, so custom axes start at 7. This value has
            // to match the number of axes the constructor adds.
            return 7;
        }

        internal void Render( SceneGL scene, RenderPass rp )
        {
            for( int i = 0; i < this.Count; i++ )
            {
                if( i != (int)StandardAxis.PolarAxis && 
					i != (int)StandardAxis.RadarAxis )
                {
                    ( (Axis)this[ i ] ).Render( scene, rp );
                }
            }
        }

        /// <summary>
        /// Same index filter as Render, drawing into the GDI scene instead.
        /// </summary>
        internal void Render2D( SceneGDI scene, RenderPass rp )
        {
            for( int i = 0; i < this.Count; i++ )
            {
                if( i != (int)StandardAxis.PolarAxis && 
					i != (int)StandardAxis.RadarAxis )
                {
                    ((Axis)this[ i ]).Render2D( scene, rp );
                }
            }
        }


        // Members
        private int m_nAxisIdCounter;
        /// <summary>
        /// Cached owning chart, refreshed by UpdateBackpointers and not serialized.
        /// </summary>
        [NonSerialized]
        internal Chart m_Chart;
    }


    /// <summary>
    /// The UI editor used for properties of type AxisCollection.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    internal class AxisCollectionEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
        {
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// Shows the collection dialog modally. Cancel returns the original collection, and any
        /// other result returns the dialog's output collection, which is still read after Dispose.
        /// </summary>
        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object inObj )
        {
            AxisCollectionForm dlg = new AxisCollectionForm( true );
            dlg.m_CollectionIn = (AxisCollection)inObj;
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();
            dlg.Dispose();
            if( result == System.Windows.Forms.DialogResult.Cancel )
                return inObj;
            else
                return dlg.m_CollectionOut;
        }

        public AxisCollectionEditor()
        {
        }
    }


    [EditorBrowsable( EditorBrowsableState.Never )]
    internal class AxisCollectionForm : Xceed.Chart.Standard.CollectionForm
    {
        public AxisCollectionForm( bool bTopLevel )
            : base( "Axis Collection Editor", bTopLevel )
        {
            m_sAddButtonTooltip = "Add Custom Axis";
            m_sDeleteButtonTooltip = "Delete Custom Axis";
        }

        /// <summary>
        /// Asks for orientation and position in a separate dialog and maps combo indices to enums.
        /// Orientation 0 is vertical (FrontLeft, FrontRight, BackRight) and 1 is horizontal
        /// (FrontBottom, FrontTop, BackTop). Example: orientation 1 with position 2 adds a
        /// horizontal axis at BackTop. Indices outside these cases keep the Vertical and FrontLeft
        /// defaults.
        /// </summary>
        protected override object OnAddButtonClicked() // virtual
        {
            AddAxisForm dlg = new AddAxisForm();
            if( dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel )
            {
                dlg.Dispose();
                return null;
            }

            AxisOrientation ao = AxisOrientation.Vertical;
            AxisPredefinedPosition pos = AxisPredefinedPosition.FrontLeft;
            switch( dlg.OrientationComboBox.SelectedIndex )
            {
                case 0:
                    ao = AxisOrientation.Vertical;
                    switch( dlg.PositionComboBox.SelectedIndex )
                    {
                        case 0:
                            pos = AxisPredefinedPosition.FrontLeft;
                            break;
                        case 1:
                            pos = AxisPredefinedPosition.FrontRight;
                            break;
                        case 2:
                            pos = AxisPredefinedPosition.BackRight;
                            break;
                    }
                    break;
                case 1:
                    ao = AxisOrientation.Horizontal;
                    switch( dlg.PositionComboBox.SelectedIndex )
                    {
                        case 0:
                            pos = AxisPredefinedPosition.FrontBottom;
                            break;
                        case 1:
                            pos = AxisPredefinedPosition.FrontTop;
                            break;
                        case 2:
                            pos = AxisPredefinedPosition.BackTop;
                            break;
                    }
                    break;
            }
            dlg.Dispose();

            ( (AxisCollection)m_Collection ).AddCustomAxis( ao, pos );

            // The axis was added through AddCustomAxis so it gets a custom id. The view is then
            // rebuilt, the new last item is selected, and null is returned instead of a new
            // object.
            RebuildView();
            SelectObject( m_Collection.Count - 1 );

            return null;
        }

        protected override object CreateCollection()
        {
            return new AxisCollection();
        }

        protected override string GetObjectName( object obj, int index )
        {
            return ( (Axis)obj ).GetName(); // virtual
        }

        protected override int GetImageIndex( object obj, int index )
        {
            // Picks the icon by offsetting the HorzAxis icon index by the orientation's integer
            // value, so the icon list has to follow the AxisOrientation order.
            return (int)CollectionFormIcons.HorzAxis + (int)( (Axis)obj ).m_AxisOrientation;
        }

        /// <summary>
        /// Only custom slots can be deleted, since indices 0 to 6 hold the standard axes.
        /// </summary>
        protected override bool CanDeleteAtIndex( int nIndex )
        {
            // Is this a standard or custom axis?
            if( nIndex >= ( (AxisCollection)m_Collection ).GetFirstCustomAxisIndex() )
                return true;
            else
                return false;
        }
    }
}
