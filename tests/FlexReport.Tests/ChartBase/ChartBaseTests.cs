/*
 * Checks that the library's chart property objects keep every setting through cloning, Init-from
 * copies and binary serialization, and that their predefined styles and geometry give the expected
 * values. Describe turns an object and its nested library objects into one string. A test takes
 * that string, makes copies and compares their strings to it. It then changes the copies' nested
 * parts and checks that the original's string has not moved, which shows the nested objects are
 * not shared. MakeText supplies a text whose settings all differ from a new one.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xceed.Chart.Graphics2D;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Standard;
using Xunit;
using View = Xceed.Chart.Standard.View;

namespace FlexReport.Tests.ChartBase
{
	// The library's property objects (texts, labels, shadows, frames, views, watermarks) through their public calls.
	public class ChartBaseTests
	{
		// every public setting of a library object, nested ones included
		static string Describe( object o )
		{
			// A missing nested object prints as "null", so two copies compare equal only if both
			// lack it.
			if( o == null )
				return "null";
			// Fonts are reduced to name, size and style, and string formats to their two
			// alignments, so only these settings take part in comparisons.
			if( o is Font f )
				return f.Name + " " + f.Size + " " + f.Style;
			if( o is StringFormat sf )
				return sf.Alignment + "/" + sf.LineAlignment;
			Type t = o.GetType();
			// Only types from assemblies whose name starts with "Xceed." are walked into. Colors,
			// points, sizes and enums stop the recursion and print through ToString.
			if( !t.Assembly.GetName().Name.StartsWith( "Xceed." ) )
				return o.ToString();
			// Indexed properties are skipped because GetValue with no index arguments cannot read
			// them. The other property values are described recursively and joined with semicolons
			// inside braces.
			return "{" + string.Join( ";", t.GetProperties().Where( p => p.GetIndexParameters().Length == 0 )
				.Select( p => p.Name + "=" + Describe( p.GetValue( o ) ) ) ) + "}";
		}

		/// <summary>
		/// Each value here differs from a new ChartText's, including nested border, shadow, fill
		/// and backplane settings, so a copy that fell back to a default would show a different
		/// string.
		/// </summary>
		static ChartText MakeText()
		{
			ChartText text = new ChartText();
			text.Font = new Font( "Arial", 14, FontStyle.Bold );
			text.Orientation = 30;
			text.Offset = new PointF( 2, 3 );
			text.HorzAlign = HorzAlign.Right;
			text.VertAlign = VertAlign.Bottom;
			text.TabSizeInSpaces = 5;
			text.ReplaceTabsWithSpaces = false;
			text.TextOverlapsImage = false;
			text.FillEffect.Diffuse = Color.Red;
			text.Border.Width = 2;
			text.Border.Color = Color.Blue;
			text.Shadow.Type = ShadowType.stRegular;
			text.Shadow.Color = Color.Green;
			text.Backplane.Visible = true;
			text.Backplane.Inflate = new SizeF( 4, 5 );
			return text;
		}

		[Fact]
		public void ChartTextKeepsItsSettingsThroughCloneInitFromTextAndSerialization()
		{
			ChartText text = MakeText();
			string sSettings = Describe( text );
			// Guards the test: if the settings matched the defaults, equal strings below would
			// prove nothing.
			Assert.NotEqual( Describe( new ChartText() ), sSettings );

			ChartText clone = ( ChartText )text.Clone();
			ChartText copy = new ChartText();
			copy.InitFromText( text );

			ChartText serialized;
			using( MemoryStream stream = new MemoryStream() )
			{
				new BinaryFormatter().Serialize( stream, text );
				// Rewinds the stream so Deserialize reads from the first byte written.
				stream.Position = 0;
				serialized = ( ChartText )new BinaryFormatter().Deserialize( stream );
			}

			foreach( ChartText other in new[] { clone, copy, serialized } )
			{
				// The copy must describe exactly like the original before any change.
				Assert.Equal( sSettings, Describe( other ) );

				other.Border.Width = 9;
				other.Shadow.Color = Color.Pink;
				other.FillEffect.Diffuse = Color.Pink;
				other.Backplane.Inflate = new SizeF( 9, 9 );
				other.HorzAlign = HorzAlign.Left;
			}
			// The nested objects changed in the loop left the original untouched, so clone,
			// InitFromText and deserialization each made their own nested objects.
			Assert.Equal( sSettings, Describe( text ) );
		}

		[Fact]
		public void ChartTextOutlineIsTheMeasuredBoxTurnedByTheOrientation()
		{
			PreviewSceneGDI device = new PreviewSceneGDI();
			ChartText text = new ChartText();
			text.HorzAlign = HorzAlign.Left;
			text.VertAlign = VertAlign.Top;
			// A one-line word measures wider than tall, and its height must be positive for the
			// box checks to mean anything.
			SizeF size = text.MeasureString( device, "Outline" );
			Assert.True( size.Width > size.Height && size.Height > 0 );

			PointF[] box = text.GetOutlinePoints( device, new PointF( 100, 100 ), "Outline" );
			// With left and top alignment and no orientation, the corners run top-left, top-right,
			// bottom-right, bottom-left from the position (100,100).
			Assert.Equal( new[] { new PointF( 100, 100 ), new PointF( 100 + size.Width, 100 ), new PointF( 100 + size.Width, 100 + size.Height ), new PointF( 100, 100 + size.Height ) }, box );

			// 90 degrees: the text runs upwards from its position; then the offset moves the whole outline
			text.Orientation = 90;
			text.Offset = new PointF( 5, -5 );
			box = text.GetOutlinePoints( device, new PointF( 100, 100 ), "Outline" );
			// The position (100,100) plus the offset (5,-5) gives the first corner (105,95). The
			// width then runs up to 95 - width and the height runs right to 105 + height.
			PointF[] expected = { new PointF( 105, 95 ), new PointF( 105, 95 - size.Width ), new PointF( 105 + size.Height, 95 - size.Width ), new PointF( 105 + size.Height, 95 ) };
			// Compared to three decimals, since turning the box goes through floating-point
			// trigonometry.
			for( int i = 0; i < 4; i++ )
			{
				Assert.Equal( expected[i].X, box[i].X, 3 );
				Assert.Equal( expected[i].Y, box[i].Y, 3 );
			}

			// centred text turns around its centre
			text.Offset = PointF.Empty;
			text.HorzAlign = HorzAlign.Center;
			text.VertAlign = VertAlign.Center;
			box = text.GetOutlinePoints( device, new PointF( 50, 50 ), "Outline" );
			// The unturned corner lies (-width/2, -height/2) from the centre, and a 90-degree turn
			// carries it to (-height/2, +width/2).
			Assert.Equal( 50 - size.Height / 2, box[0].X, 3 );
			Assert.Equal( 50 + size.Width / 2, box[0].Y, 3 );
		}

		[Fact]
		public void ChartLabelCollectionPlacesHeadersAndFooters()
		{
			ChartLabelCollection labels = new ChartLabelCollection();
			ChartLabel header = labels.AddHeader( "Title" );
			ChartLabel footer = labels.AddFooter( "Notes" );

			// The collection yields its labels in the order they were added.
			Assert.Equal( new[] { header, footer }, labels.Cast<ChartLabel>() );
			Assert.Same( labels, header.GetParent() );
			// A watermark is refused with ArgumentException.
			Assert.Throws<ArgumentException>( () => labels.Add( new Watermark() ) );
			Assert.Equal( "Title", header.Text );
			foreach( ChartLabel label in labels )
			{
				bool bHeader = label == header;
				Assert.Equal( 50f, label.HorizontalMargin );
				// Both labels sit at horizontal margin 50; the header is at vertical margin 6 and
				// the footer at 94.
				Assert.Equal( bHeader ? 6f : 94f, label.VerticalMargin );
				Assert.Equal( HorzAlign.Center, label.TextProps.HorzAlign );
				Assert.Equal( bHeader ? VertAlign.Top : VertAlign.Bottom, label.TextProps.VertAlign );
				Assert.Equal( "12 Bold", label.TextProps.Font.Size + " " + label.TextProps.Font.Style );
			}

			ChartLabel clone = ( ChartLabel )header.Clone();
			Assert.Equal( Describe( header ), Describe( clone ) );
			clone.TextProps.Font = new Font( "Arial", 8 );
			// Giving the clone a new font leaves the header at size 12.
			Assert.Equal( 12, header.TextProps.Font.Size );
		}

		[Fact]
		public void ShadowKeepsItsSettingsThroughCloneAndInitFromShadow()
		{
			Shadow shadow = new Shadow();
			shadow.Type = ShadowType.stRegular;
			shadow.Color = Color.Teal;
			shadow.Offset = new PointF( 4, 6 );
			shadow.FadeArea = 8;
			string sSettings = Describe( shadow );

			Shadow clone = ( Shadow )shadow.Clone();
			Shadow copy = new Shadow();
			copy.InitFromShadow( shadow );
			foreach( Shadow other in new[] { clone, copy } )
			{
				Assert.Equal( sSettings, Describe( other ) );
				other.Offset = new PointF( 1, 1 );
				other.FadeArea = 1;
			}
			// Changing offset and fade area on either copy leaves the original's string unchanged.
			Assert.Equal( sSettings, Describe( shadow ) );
		}

		[Fact]
		public void FramesKeepTheirSettingsThroughCloneAndTakePredefinedStyles()
		{
			StandardFrame frame = new StandardFrame();
			frame.SetPredefinedFrameStyle( PredefinedStandardFrame.SunkenRaised );
			frame.BevelDistance = 3;
			frame.InnerLight = Color.Yellow;
			frame.Border.Color = Color.Red;
			ImageFrame image = new ImageFrame();
			image.SetPredefinedFrameStyle( PredefinedImageFrame.Thin );
			image.BackgroundColor = Color.Olive;
			image.Shadow.Type = ShadowType.stRegular;

			foreach( object original in new object[] { frame, image } )
			{
				string sSettings = Describe( original );
				object clone = ( ( ICloneable )original ).Clone();
				Assert.Equal( sSettings, Describe( clone ) );
				( ( clone as StandardFrame )?.Border ?? ( ( ImageFrame )clone ).Border ).Width = 7;
				// Widening the copy's border to 7 left the original alone, so clones do not share
				// their border.
				Assert.Equal( sSettings, Describe( original ) );
			}

			// SunkenRaised gives a sunken outer bevel, a raised inner bevel, bevel width 2 and
			// border width 0. The BevelDistance and InnerLight set afterwards do not alter these.
			Assert.Equal( "Sunken Raised 2 0", $"{frame.OuterStyle} {frame.InnerStyle} {frame.BevelWidth} {frame.Border.Width}" );
			frame.SetPredefinedFrameStyle( PredefinedStandardFrame.SingleFixed );
			// SingleFixed drops both bevels and uses a black border of width 1.
			Assert.Equal( "None None 1 Black", $"{frame.OuterStyle} {frame.InnerStyle} {frame.Border.Width} {frame.Border.Color.Name}" );
			frame.SetPredefinedFrameStyle( PredefinedStandardFrame.Raised );
			Assert.Equal( "Raised Raised 1 0", $"{frame.OuterStyle} {frame.InnerStyle} {frame.BevelWidth} {frame.Border.Width}" );

			Assert.Equal( "ftCommon 5 10 2 40", $"{image.Type} {image.LeftTubeSize} {image.TopCornersHeight} {image.LightEffectSize} {image.OuterEdgePercent}" );
			image.SetPredefinedFrameStyle( PredefinedImageFrame.OpenRight );
			// OpenRight changes the type and the sizes, sets border width 1, and turns off the
			// shadow set at the start.
			Assert.Equal( "ftOpenRight 10 30 4 1 True", $"{image.Type} {image.LeftTubeSize} {image.TopCornersHeight} {image.LightEffectSize} {image.Border.Width} {image.Shadow.Type == ShadowType.stNone}" );
		}

		[Fact]
		public void ViewKeepsItsSettingsAndTakesPredefinedProjections()
		{
			View view = new View();
			view.Elevation = 12;
			view.Rotation = -33;
			view.Zoom = 80;
			view.Projection = ProjectionType.Orthogonal;
			view.PerspectiveAngle = 45;
			view.ViewerRotation = 5;
			view.XDepth = 0.5f;
			view.YDepth = 0.1f;
			string sSettings = Describe( view );

			View clone = ( View )view.Clone();
			View copy = new View();
			copy.InitFromView( view );
			foreach( View other in new[] { clone, copy } )
			{
				Assert.Equal( sSettings, Describe( other ) );
				other.SetPredefinedProjection( PredefinedProjection.Perspective );
			}
			// The original still has its orthogonal settings after both copies became Perspective,
			// so InitFromView copied values, not the view itself.
			Assert.Equal( sSettings, Describe( view ) );

			// the settings each name says; the zoom is not a projection's
			foreach( PredefinedProjection projection in Enum.GetValues( typeof( PredefinedProjection ) ) )
			{
				string sName = projection.ToString();
				view.SetPredefinedProjection( projection );
				Assert.Equal( sName.StartsWith( "Orthogonal" ) ? ProjectionType.Orthogonal : ProjectionType.Perspective, view.Projection );
				// Each expected number is read from the name's start and end. A name starting with
				// Perspective and ending with Rotated expects viewer rotation 0, elevation 15 and
				// rotation -45.
				Assert.Equal( sName.EndsWith( "HorizontalLeft" ) ? 90 : sName.EndsWith( "HorizontalRight" ) ? 270 : sName.EndsWith( "Tilted" ) ? 15 : 0, view.ViewerRotation );
				Assert.Equal( sName.EndsWith( "Top" ) ? 90 : sName.EndsWith( "Elevated" ) ? ( sName.StartsWith( "Perspective" ) ? 40 : 20 ) : sName.StartsWith( "Perspective" ) ? 15 : 0, view.Elevation );
				Assert.Equal( sName.EndsWith( "Rotated" ) ? ( sName.StartsWith( "Perspective" ) ? -45 : -20 ) : sName.StartsWith( "Perspective" ) ? -20 : 0, view.Rotation );
				// XDepth is checked only for orthogonal projections: 0.25 when the name contains
				// Half, else 0.
				if( view.Projection == ProjectionType.Orthogonal )
					Assert.Equal( sName.Contains( "Half" ) ? 0.25f : 0, view.XDepth );
				// The zoom of 80 set at the start survives every projection.
				Assert.Equal( 80, view.Zoom );
			}
		}

		[Fact]
		public void WatermarkKeepsItsSettingsThroughClone()
		{
			Watermark watermark = new Watermark();
			watermark.HorzAlign = HorzAlign.Right;
			watermark.VertAlign = VertAlign.Top;
			watermark.HorizontalMargin = 90;
			watermark.UseCustomSize = true;
			watermark.CustomSize = new SizeF( 20, 10 );
			watermark.AlwaysOnTop = false;
			watermark.FillEffect.Diffuse = Color.Navy;
			// The frame is replaced by a new one before its style is set, so the clone check
			// covers a frame the watermark did not create.
			watermark.StandardFrame = new StandardFrame();
			watermark.StandardFrame.SetPredefinedFrameStyle( PredefinedStandardFrame.Raised );
			watermark.Interactivity.Tooltip = "mark";
			string sSettings = Describe( watermark );

			Watermark clone = ( Watermark )watermark.Clone();
			Assert.Equal( sSettings, Describe( clone ) );
			clone.StandardFrame.InnerStyle = FrameBevelStyle.Sunken;
			clone.FillEffect.Diffuse = Color.Pink;
			clone.Interactivity.Tooltip = "";
			// The clone's frame bevel, fill color and tooltip changes did not reach the original.
			Assert.Equal( sSettings, Describe( watermark ) );
		}
	}
}
