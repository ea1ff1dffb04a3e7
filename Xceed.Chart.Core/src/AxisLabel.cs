/*
 * Describes a custom axis label: text placed at a value on an axis, moved by an offset and angle,
 * with its own text styling and connection line. Rebinding and cloning go through
 * ReflectorReplicator, and the parent link is kept out of serialization. AxisLabelCollection holds
 * the labels, and its editor and form let the designer add, name and delete them.
 */
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Xceed.Chart.Standard;
using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Xceed.Chart.Core
{
    /// <summary>
    /// An axis label.
    /// </summary>
    [ClassInterface( ClassInterfaceType.AutoDual )]
    [Serializable]
    public class AxisLabel : ICloneable, IRebindable
    {
        /// <summary>
        /// The text starts empty and the value at 0. Offset and angle are not set here and keep
        /// their zero defaults.
        /// </summary>
        public AxisLabel()
        {
            m_LineProps = new LineProperties();
            m_TextProps = new ChartText();

            this.m_sText = "";
            this.m_dValue = 0;

            this.CreateNonSerializedObjects();
        }

        #region IRebindable Members

        [EditorBrowsable( EditorBrowsableState.Never )]
        public void UpdateBackpointers( IRebindableParent parent )
        {
            // Stores the parent in m_Parent first, then hands the rest of the rebinding to the
            // replicator.
            m_Parent = parent;

            ReflectorReplicator r = new ReflectorReplicator();
            r.UpdateBackpointers( this, parent );
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public void ClearBackpointers()
        {
            // Clears this label's own parent link as well as whatever the replicator clears.
            m_Parent = null;

            ReflectorReplicator r = new ReflectorReplicator();
            r.ClearBackpointers( this );
        }
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void CreateNonSerializedObjects()
        {
            ReflectorReplicator r = new ReflectorReplicator();
            r.CreateNonSerializedObjects( this );
        }
        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual IRebindableParent GetParent()
        {
            return m_Parent;
        }
        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void SetParent( IRebindableParent parent )
        {
            m_Parent = parent;
        }
        #endregion

        /// <summary>
        /// Builds a copy with the replicator and rebinds it to this label's parent by calling the
        /// replicator directly, not copy.UpdateBackpointers.
        /// </summary>
        public object Clone()
        {
            ReflectorReplicator r = new ReflectorReplicator();
            AxisLabel copy = (AxisLabel)r.Replicate( this );
            r.UpdateBackpointers( copy, m_Parent );
            return copy;
        }

        /// <summary>
        /// The value of the axis label.
        /// </summary>
        [Category( "General" )]
        [Description( "The value of the axis label" )]
        [DefaultValue( 0.0 )]
        public double Value
        {
            get
            {
                return m_dValue;
            }
            set
            {
                m_dValue = value;
            }
        }

        /// <summary>
        /// The text of the axis label.
        /// </summary>
        [Category( "General" )]
        [Description( "The text of the axis label" )]
        [DefaultValue( "" )]
        public string Text
        {
            get
            {
                return m_sText;
            }
            set
            {
                m_sText = value;
            }
        }

        /// <summary>
        /// Offset of the label from the original position.
        /// </summary>
        [Category( "General" )]
        [Description( "Offset of the label from the original position" )]
        [DefaultValue( 0f )]
        public float Offset
        {
            get
            {
                return m_fOffset;
            }
            set
            {
                m_fOffset = value;
            }
        }

        /// <summary>
        /// Angle of the offset from the original position.
        /// </summary>
        [Category( "General" )]
        [Description( "Angle of the offset from the original position" )]
        [DefaultValue( 0 )]
        public int Angle
        {
            get
            {
                return m_nAngle;
            }
            set
            {
                m_nAngle = value;
            }
        }

        /// <summary>
        /// Gives you access to the text properties applied on the label.
        /// </summary>
        [Category( "Appearance" )]
        [Description( "Gives you access to the text properties applied on the label" )]
        public ChartText TextProps
        {
            get
            {
                return m_TextProps;
            }
            set
            {
                m_TextProps = value;
            }
        }

        /// <summary>
        /// Controls the appearance of the axis connection line.
        /// </summary>
        [Category( "Appearance" )]
        [Description( "Controls the appearance of the axis connection line" )]
        public LineProperties LineProps
        {
            get
            {
                return m_LineProps;
            }
            set
            {
                m_LineProps = value;
            }
        }

        // Members
        internal double m_dValue;
        internal string m_sText;
        internal float m_fOffset;
        internal int m_nAngle;

        /// <summary>
        /// Unlike the value fields, these are private, so other code reaches them only through
        /// TextProps and LineProps.
        /// </summary>
        private LineProperties m_LineProps;
        private ChartText m_TextProps;

        /// <summary>
        /// Not serialized; it is set through UpdateBackpointers or SetParent.
        /// </summary>
        [NonSerialized]
        internal IRebindableParent m_Parent;
    }


    [ClassInterface( ClassInterfaceType.AutoDual )]
    [Editor( typeof( AxisLabelCollectionEditor ), typeof( UITypeEditor ) )]
    [Serializable]
    public class AxisLabelCollection : RebindableArrayList
    {
        [EditorBrowsable( EditorBrowsableState.Never )]
        public AxisLabelCollection()
            : base( typeof( AxisLabel ) )
        {
        }

        /// <summary>
        /// Creates a default label, appends it through the base Add and returns the stored object.
        /// Unlike AxisConstLineCollection.Add, it does not call UpdateBackpointers on the new item.
        /// </summary>
        public AxisLabel Add()
        {
            AxisLabel new_lab = new AxisLabel();
            Add( new_lab );
            return new_lab;
        }

        public AxisLabel this[ int index ]
        {
            // This is equivalent to creating a new get/set with a cast
            // Declared here as a "new" method to make the intellisense list easier to distinguish
            get
            {
                // The cast means any element that is not an AxisLabel raises InvalidCastException.
                return (AxisLabel)base[ index ];
            }
            set
            {
                base[ index ] = value;
            }
        }
    }


    /// <summary>
    /// The UI editor used for properties of type AxisLabelCollection.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    internal class AxisLabelCollectionEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
        {
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// Cancel returns the collection unchanged, and any other dialog result returns the form's
        /// output collection.
        /// </summary>
        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object inObj )
        {
            AxisLabelCollectionForm dlg = new AxisLabelCollectionForm( true );
            dlg.m_CollectionIn = (AxisLabelCollection)inObj;
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();
            dlg.Dispose();
            if( result == System.Windows.Forms.DialogResult.Cancel )
                return inObj;
            else
                return dlg.m_CollectionOut;
        }

        public AxisLabelCollectionEditor()
        {
        }
    }


    [EditorBrowsable( EditorBrowsableState.Never )]
    internal class AxisLabelCollectionForm : CollectionForm
    {
        public AxisLabelCollectionForm( bool bTopLevel )
            : base( "Axis Label Collection Editor", bTopLevel )
        {
            m_sAddButtonTooltip = "Add Label";
            m_sDeleteButtonTooltip = "Delete Label";
        }

        protected override object OnAddButtonClicked() // virtual
        {
            // Hands a new default label back to the base form.
            return new AxisLabel();
        }

        protected override object CreateCollection()
        {
            return new AxisLabelCollection();
        }

        protected override string GetObjectName( object obj, int index )
        {
            // Names follow list position, so index 0 shows as Label - 0 and names shift when
            // earlier labels are removed.
            return "Label - " + index.ToString();
        }

        protected override int GetImageIndex( object obj, int index )
        {
            // Every label uses the same icon.
            return (int)CollectionFormIcons.AxisLabel;
        }
    }
}
