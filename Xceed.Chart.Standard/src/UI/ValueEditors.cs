/*
 * Three modal type editors edit a PointF, SizeF or RectangleF. Each unpacks the value's components
 * into a float array and shows them in a small dialog with one labelled numeric field per
 * component. A new value is then built from the returned array. The dialog returns null on Cancel,
 * and in that case each editor hands back the value it was given.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Xceed.Chart.GraphicsCore
{
	/// <summary>
	/// A small dialog with one numeric field per component of a point, size or rectangle.
	/// </summary>
	internal class ValueFieldsForm : Form
	{
		internal NumericUpDown[] m_arrFields;

		internal ValueFieldsForm( string sCaption, string[] arrNames, float[] arrValues )
		{
			Text = sCaption;
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			// Each field takes a 28-pixel row, plus 40 pixels for the buttons: two names give a
			// height of 96, with the buttons at y = 66.
			ClientSize = new Size( 200, 40 + arrNames.Length * 28 );

			m_arrFields = new NumericUpDown[arrNames.Length];
			for( int i = 0; i < arrNames.Length; i++ )
			{
				Label label = new Label();
				label.Text = arrNames[i];
				label.SetBounds( 8, 10 + i * 28, 60, 20 );
				Controls.Add( label );

				NumericUpDown field = new NumericUpDown();
				field.DecimalPlaces = 2;
				field.Minimum = -100000;
				field.Maximum = 100000;
				// arrValues needs at least as many entries as arrNames. A value beyond ±100000
				// makes the NumericUpDown.Value setter throw ArgumentOutOfRangeException, and
				// values are shown with two decimals.
				field.Value = (decimal)arrValues[i];
				field.SetBounds( 70, 8 + i * 28, 120, 20 );
				Controls.Add( field );
				m_arrFields[i] = field;
			}

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds( 30, 10 + arrNames.Length * 28, 75, 23 );
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds( 115, 10 + arrNames.Length * 28, 75, 23 );
			Controls.Add( ok );
			Controls.Add( cancel );
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// Shows the dialog; returns the edited values, or null on Cancel.
		/// </summary>
		internal static float[] Edit( string sCaption, string[] arrNames, float[] arrValues )
		{
			ValueFieldsForm form = new ValueFieldsForm( sCaption, arrNames, arrValues );
			float[] arrResult = null;

			// Values are read before Dispose. Any result other than OK, including closing the
			// window, gives null.
			if( form.ShowDialog() == DialogResult.OK )
			{
				arrResult = new float[arrNames.Length];
				for( int i = 0; i < arrResult.Length; i++ )
					arrResult[i] = (float)form.m_arrFields[i].Value;
			}

			form.Dispose();
			return arrResult;
		}
	}

	/// <summary>
	/// Edits a PointF property in a dialog.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class PointEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			// The value must be a boxed PointF, or the cast throws.
			PointF pt = (PointF)value;
			float[] arr = ValueFieldsForm.Edit( "Point Editor", new string[] { "X", "Y" }, new float[] { pt.X, pt.Y } );

			// Returning the original object on Cancel leaves the property unchanged.
			if( arr == null )
				return value;
			return new PointF( arr[0], arr[1] );
		}
	}

	/// <summary>
	/// Edits a SizeF property in a dialog.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class SizeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			// The value must be a boxed SizeF; Width and Height go to positions 0 and 1.
			SizeF size = (SizeF)value;
			float[] arr = ValueFieldsForm.Edit( "Size Editor", new string[] { "Width", "Height" }, new float[] { size.Width, size.Height } );

			if( arr == null )
				return value;
			return new SizeF( arr[0], arr[1] );
		}
	}

	/// <summary>
	/// Edits a RectangleF property in a dialog.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class RectangleEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			RectangleF rc = (RectangleF)value;
			// Array positions 0 to 3 carry X, Y, Width and Height, and are read back in the same
			// order.
			float[] arr = ValueFieldsForm.Edit( "Rectangle Editor", new string[] { "Left", "Top", "Width", "Height" }, new float[] { rc.X, rc.Y, rc.Width, rc.Height } );

			if( arr == null )
				return value;
			return new RectangleF( arr[0], arr[1], arr[2], arr[3] );
		}
	}
}
