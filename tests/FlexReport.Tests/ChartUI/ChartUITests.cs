/*
 * Drives the chart library's modal editors and a colour button as a user would, then checks the
 * edited objects. Each test first registers a handler with WhenShown and then calls the method
 * that opens a modal form. That form's modal loop raises Application.Idle, so the handler finds
 * the form, changes its property grid or clicks its buttons, and closing the form lets the test's
 * assertions run. Find, Click and ClickTool locate controls by walking the form's control tree.
 * ClickEditButtonInGrid opens a property's editor the way a property grid's ellipsis button does.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using Xceed.Chart.Core;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Standard;
using Xunit;
using View = Xceed.Chart.Standard.View;

namespace FlexReport.Tests.ChartUI
{
	// The library's editors and controls, driven under Xvfb: each modal form is worked and closed from
	// Application.Idle, the way a user would click it.
	public class ChartUITests
	{
		// runs act on the next shown modal form of type T, inside its modal loop
		static void WhenShown<T>( Action<T> act ) where T : Form
		{
			// The handler refers to itself so it can unsubscribe, and it is declared as null first
			// because an anonymous method cannot use a variable in that variable's own
			// initializer.
			EventHandler h = null;
			h = delegate
			{
				// Idle fires repeatedly, also before the expected form is visible; forms that are
				// hidden or not modal are skipped, and the handler stays registered for the next
				// Idle.
				foreach( Form f in Application.OpenForms )
				{
					if( f is T && f.Visible && f.Modal )
					{
						// Unsubscribing before act runs matters when act opens a nested modal
						// form: Idle fires in the nested loop too, the outer form is still visible
						// and modal, and act would otherwise run again recursively.
						Application.Idle -= h;
						act( (T)f );
						return;
					}
				}
			};
			// Registration must come before the call that shows the form, because that call blocks
			// in the modal loop until act closes the form.
			Application.Idle += h;
		}

		/// <summary>
		/// Depth-first search: a control of type T that fails match is still searched inside, so
		/// nested matches are found. The first hit in Controls order wins, and null is returned
		/// when nothing matches.
		/// </summary>
		static T Find<T>( Control parent, Func<T, bool> match = null ) where T : Control
		{
			foreach( Control c in parent.Controls )
			{
				T found = c as T;
				if( found == null || ( match != null && !match( found ) ) )
					found = Find<T>( c, match );
				if( found != null )
					return found;
			}
			return null;
		}

		static void Click( Form f, string sButton )
		{
			// Buttons are matched by their visible text, so the captions must read exactly "OK" or
			// "Cancel"; with no match, Find returns null and this call throws.
			Find<Button>( f, b => b.Text == sButton ).PerformClick();
		}

		static void ClickTool( Form f, string sButton )
		{
			// Only the form's direct children are checked for tool strips, and every item with the
			// given text is clicked, not just the first.
			foreach( Control c in f.Controls )
				if( c is ToolStrip )
					foreach( ToolStripItem item in ((ToolStrip)c).Items )
						if( item.Text == sButton )
							item.PerformClick();
		}

		// edits the object shown in the form's property grid, then presses OK or Cancel
		static void EditInGrid<T>( bool bOK, Action<T> change )
		{
			// Any modal Form qualifies here; the grid's SelectedObject is cast to T, so the object
			// shown must be of that type.
			WhenShown<Form>( f =>
			{
				change( (T)Find<PropertyGrid>( f ).SelectedObject );
				Click( f, bOK ? "OK" : "Cancel" );
			} );
		}

		static object EditWithTypeEditor( object value )
		{
			// Asks the component model for the UITypeEditor registered for the value's type and
			// calls it with no context or provider; a WhenShown handler registered beforehand
			// closes the form it opens.
			UITypeEditor editor = (UITypeEditor)TypeDescriptor.GetEditor( value, typeof( UITypeEditor ) );
			return editor.EditValue( null, null, value );
		}

		// shows obj in a property grid and clicks the "..." button of its property sName
		static void ClickEditButtonInGrid( object obj, string sName )
		{
			// The host is shown so the grid creates its handle and rows; disposing the host at the
			// end of the using block closes it.
			using( Form host = new Form() )
			{
				PropertyGrid grid = new PropertyGrid();
				host.Controls.Add( grid );
				grid.SelectedObject = obj;
				host.Show();

				// SelectedGridItem starts on some row, so walking up its parents reaches the root,
				// and every property row can be searched from there.
				GridItem root = grid.SelectedGridItem;
				while( root.Parent != null )
					root = root.Parent;
				grid.SelectedGridItem = FindGridItem( root, sName );

				// PropertyGridView is the grid's internal child that owns the ellipsis button; its
				// non-public DialogButtonClicked is invoked by reflection, as a click would, and
				// opens the property's editor modally.
				Control view = Find<Control>( grid, c => c.GetType().Name == "PropertyGridView" );
				view.GetType().GetMethod( "DialogButtonClicked", BindingFlags.NonPublic | BindingFlags.Instance )
					.Invoke( view, new object[] { view, EventArgs.Empty } );
			}
		}

		/// <summary>
		/// Depth-first by label: the first row whose Label equals sName wins, category rows
		/// included, and null is returned when none does.
		/// </summary>
		static GridItem FindGridItem( GridItem parent, string sName )
		{
			foreach( GridItem item in parent.GridItems )
			{
				GridItem found = item.Label == sName ? item : FindGridItem( item, sName );
				if( found != null )
					return found;
			}
			return null;
		}

		[Fact]
		public void ShadowEditor_HandsBackOnOK_KeepsOnCancel()
		{
			// With Cancel, ShowEditor returns false and the change made in the grid does not reach
			// the shadow.
			Shadow shadow = new Shadow();
			EditInGrid<Shadow>( false, s => s.Offset = new PointF( 9, 9 ) );
			Assert.False( shadow.ShowEditor() );
			Assert.NotEqual( new PointF( 9, 9 ), shadow.Offset );

			// OK hands back both the offset and the colour; colours are compared by ARGB because
			// Color equality also compares whether the colour is named.
			EditInGrid<Shadow>( true, s => { s.Offset = new PointF( 7, 3 ); s.Color = Color.Red; } );
			Assert.True( shadow.ShowEditor() );
			Assert.Equal( new PointF( 7, 3 ), shadow.Offset );
			Assert.Equal( Color.Red.ToArgb(), shadow.Color.ToArgb() );
		}

		[Fact]
		public void FrameEditors_EditACopyInTheFrameControl()
		{
			StandardFrame frame = new StandardFrame();
			EditInGrid<StandardFrame>( true, f => f.OuterStyle = FrameBevelStyle.Raised );
			Assert.True( frame.ShowEditor() );
			Assert.Equal( FrameBevelStyle.Raised, frame.OuterStyle );

			EditInGrid<StandardFrame>( false, f => f.OuterStyle = FrameBevelStyle.Sunken );
			Assert.False( frame.ShowEditor() );
			Assert.Equal( FrameBevelStyle.Raised, frame.OuterStyle );

			// the frame control shown with no frame hands back no frame
			using( ImageAndStandardFramePropertiesUC control = new ImageAndStandardFramePropertiesUC() )
			{
				// result starts as the frame, so the Null assertion shows that UpdateObject
				// overwrote it.
				object result = frame;
				control.UpdateFromObject( null );
				control.UpdateObject( ref result );
				Assert.Null( result );
			}

			ImageFrame image = new ImageFrame();
			WhenShown<Form>( f =>
			{
				Assert.Equal( "Image Frame Editor", f.Text );
				((ImageFrame)Find<PropertyGrid>( f ).SelectedObject).BackgroundColor = Color.Navy;
				Click( f, "OK" );
			} );
			Assert.True( image.ShowEditor() );
			Assert.Equal( Color.Navy.ToArgb(), image.BackgroundColor.ToArgb() );

			// a new watermark's frame editor opens on its standard frame and hands the edited frame back
			Watermark watermark = new Watermark();
			WhenShown<Form>( f =>
			{
				((StandardFrame)Find<PropertyGrid>( f ).SelectedObject).OuterStyle = FrameBevelStyle.Sunken;
				Click( f, "OK" );
			} );
			ClickEditButtonInGrid( watermark, "StandardFrame" );
			Assert.Equal( FrameBevelStyle.Sunken, watermark.StandardFrame.OuterStyle );
		}

		[Fact]
		public void ViewEditor_PredefinedProjectionChangesTheView()
		{
			View view = new View();
			// Orthogonal gives a known starting projection to compare against.
			view.SetPredefinedProjection( PredefinedProjection.Orthogonal );
			ProjectionType before = view.Projection;

			WhenShown<Form>( f =>
			{
				// The combo box is found by its item count, and its index is set from the enum
				// value, so this relies on the list following PredefinedProjection's order.
				Find<ComboBox>( f, c => c.Items.Count == 16 ).SelectedIndex = (int)PredefinedProjection.PerspectiveElevated;
				Click( f, "Cancel" );
			} );
			Assert.False( view.ShowEditor() );
			Assert.Equal( before, view.Projection );

			WhenShown<Form>( f =>
			{
				Find<ComboBox>( f, c => c.Items.Count == 16 ).SelectedIndex = (int)PredefinedProjection.PerspectiveElevated;
				Click( f, "OK" );
			} );
			Assert.True( view.ShowEditor() );

			// The expected projection comes from the view itself rather than being written out, so
			// the test does not depend on the projection's fields.
			View expected = new View();
			expected.SetPredefinedProjection( PredefinedProjection.PerspectiveElevated );
			Assert.Equal( expected.Projection, view.Projection );
			Assert.NotEqual( before, view.Projection );
		}

		[Fact]
		public void WatermarkCollectionEditor_AddsToACopy()
		{
			WatermarkCollection marks = new WatermarkCollection();
			marks.Add( new Watermark() );

			// After Add and then Cancel, the editor returns the same collection object, which
			// still holds one watermark.
			WhenShown<CollectionForm>( f => { ClickTool( f, "Add" ); Click( f, "Cancel" ); } );
			Assert.Same( marks, EditWithTypeEditor( marks ) );
			Assert.Single( marks );

			// Two adds and one delete on the copy of one item leave two. result[0] being a
			// different object, and marks still holding one item, show that the editor worked on a
			// copy.
			WhenShown<CollectionForm>( f => { ClickTool( f, "Add" ); ClickTool( f, "Add" ); ClickTool( f, "Delete" ); Click( f, "OK" ); } );
			WatermarkCollection result = (WatermarkCollection)EditWithTypeEditor( marks );
			Assert.Equal( 2, result.Count );
			Assert.NotSame( marks[0], result[0] );
			Assert.Single( marks );
		}

		[Fact]
		public void AxisEditors_AddCustomAxisConstLineAndLabel()
		{
			Chart chart = new Chart();
			new ChartControlBase().Charts.Add( chart );
			int nAxes = chart.Axes.Count;

			WhenShown<CollectionForm>( f =>
			{
				// standard axes can be neither deleted nor moved
				ClickTool( f, "Delete" );
				// Registered inside the outer handler and before Add, because Add opens
				// AddAxisForm in a second modal loop; the outer handler has already unsubscribed,
				// so it does not run there.
				WhenShown<AddAxisForm>( dlg =>
				{
					// Index 1 in each combo box yields the horizontal, front-top axis that is
					// asserted below.
					dlg.OrientationComboBox.SelectedIndex = 1;
					dlg.PositionComboBox.SelectedIndex = 1;
					Click( dlg, "OK" );
				} );
				ClickTool( f, "Add" );
				Click( f, "OK" );
			} );
			Assert.True( chart.ShowAxesEditor() );
			Assert.Equal( nAxes + 1, chart.Axes.Count );
			// The new axis is appended after the existing ones, at index nAxes.
			Axis custom = (Axis)chart.Axes[nAxes];
			Assert.IsType<HorizontalAxis>( custom );
			Assert.Equal( AxisPredefinedPosition.FrontTop, custom.PredefinedPosition );

			// in a property grid the editors' result goes to the axis on OK; Cancel leaves the axis as it was
			Axis axis = chart.Axis( StandardAxis.PrimaryY );
			// One line with Value 42 is added and confirmed with OK; Assert.Single then checks
			// that exactly one line reached the axis.
			WhenShown<CollectionForm>( f => { ClickTool( f, "Add" ); ((AxisConstLine)Find<PropertyGrid>( f ).SelectedObject).Value = 42; Click( f, "OK" ); } );
			ClickEditButtonInGrid( axis, "ConstLines" );
			Assert.Equal( 42, ((AxisConstLine)Assert.Single( axis.ConstLines )).Value );

			WhenShown<CollectionForm>( f => { ClickTool( f, "Add" ); ((AxisLabel)Find<PropertyGrid>( f ).SelectedObject).Text = "limit"; Click( f, "OK" ); } );
			ClickEditButtonInGrid( axis, "Labels" );
			AxisLabelCollection labels = axis.Labels;
			Assert.Equal( "limit", ((AxisLabel)Assert.Single( labels )).Text );

			// After Cancel, the axis keeps the same label collection object with its single label.
			WhenShown<CollectionForm>( f => { ClickTool( f, "Add" ); Click( f, "Cancel" ); } );
			ClickEditButtonInGrid( axis, "Labels" );
			Assert.Same( labels, axis.Labels );
			Assert.Single( axis.Labels );
		}

		[Fact]
		public void ColorButton_ClickShowsPopup_PickSetsColor()
		{
			Form host = new Form();
			ColorButton button = new ColorButton();
			host.Controls.Add( button );
			host.Show();
			int nChanged = 0;
			button.ColorChanged += delegate { nChanged++; };

			// PerformClick opens the popup without blocking, so the popup can be looked up in
			// OpenForms right away.
			button.PerformClick();
			Form popup = null;
			// The last open ColorPopupWindow is kept; if none is open, popup stays null and the
			// Visible check throws.
			foreach( Form f in Application.OpenForms )
				if( f is Xceed.Chart.UIControls.ColorPopupWindow )
					popup = f;
			Assert.True( popup.Visible );

			// a click on the second cell of the grid (Brown)
			typeof( Control ).GetMethod( "OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance )
				.Invoke( popup, new object[] { new MouseEventArgs( MouseButtons.Left, 1, 2 + 18 + 9, 2 + 9, 0 ) } );

			// Picking a cell sets the colour, raises ColorChanged exactly once and hides the
			// popup.
			Assert.Equal( Color.Brown, button.Color );
			Assert.Equal( 1, nChanged );
			Assert.False( popup.Visible );
			host.Dispose();
		}
	}
}
