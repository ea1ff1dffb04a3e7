/*
 * Describes a constant line drawn at a value on an axis, in line or rectangle style. It has an
 * optional begin and end range measured on another axis, plus line and fill appearance. Copying
 * and parent rebinding are delegated to ReflectorReplicator, and the parent link is kept out of
 * serialization. AxisConstLineCollection holds these lines, and its editor and form let the
 * designer add, name and delete them. AxisConverter is a separate type converter that exposes the
 * browsable properties of the edited instance that carry at least one requested attribute.
 */
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Utilities;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Xceed.Chart.Standard;
using System;
using Xceed.Chart.GraphicsGL;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Xceed.Chart.Core
{
    /// <summary>
    /// An object representing an axis constant line.
    /// </summary>
    [ClassInterface( ClassInterfaceType.AutoDual )]
    [Serializable]
    public class AxisConstLine : ICloneable, IRebindable
    {
        // Constructors and destructor
        public AxisConstLine()
        {
            // Defaults are a plain line at value 0, with the begin/end range switched off and its
            // axis set to the primary X axis.
            this.m_ConstLineStyle = ConstLineStyle.Line;
            this.m_dValue = 0;

            this.m_dBeginValue = 0;
            this.m_dEndValue = 0;
            this.m_BeginEndAxisId = (int)StandardAxis.PrimaryX;
            this.m_bEnableBeginEnd = false;

            // Each new const line starts with its own freshly created line and fill objects.
            this.m_LineProps = new LineProperties();
            this.m_FillEffect = new FillEffect();

            // Non-serialized members are created after all serialized fields have been set.
            CreateNonSerializedObjects();
        }

        // Methods

        #region IRebindable Members

        [EditorBrowsable( EditorBrowsableState.Never )]
        public void UpdateBackpointers( IRebindableParent parent )
        {
            // Rebinding is left entirely to the replicator; unlike AxisLabel.UpdateBackpointers,
            // this method does not assign m_Parent itself.
            ReflectorReplicator r = new ReflectorReplicator();
            r.UpdateBackpointers( this, parent );
        }
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void ClearBackpointers()
        {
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
        /// Builds a copy with the replicator, then rebinds the copy to this line's parent so the
        /// clone hangs under the same parent as the original.
        /// </summary>
        public object Clone()
        {
            ReflectorReplicator r = new ReflectorReplicator();
            AxisConstLine copy = (AxisConstLine)r.Replicate( this );
            copy.UpdateBackpointers( m_Parent );
            return copy;
        }

        /// <summary>
        /// The constant line is displayed at this value on the corresponding axis.
        /// </summary>
        [Category( "General" )]
        [Description( "The line is displayed at this value on the corresponding axis" )]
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
        /// Specifies the constant line style - line or rectangle.
        /// </summary>
        [Category( "Appearance" )]
        [Description( "The line is displayed at this value on the corresponding axis" )]
        [DefaultValue( ConstLineStyle.Line )]
        public ConstLineStyle Style
        {
            get
            {
                return m_ConstLineStyle;
            }
            set
            {
                m_ConstLineStyle = value;
            }
        }

        /// <summary>
        /// Begin value for the const line
        /// </summary>
        [Category( "General" )]
        [Description( "Begin value for the const line" )]
        [DefaultValue( 0.0 )]
        public double BeginValue
        {
            get
            {
                return m_dBeginValue;
            }
            set
            {
                m_dBeginValue = value;
            }
        }

        /// <summary>
        /// End value for the const line
        /// </summary>
        [Category( "General" )]
        [Description( "End value for the const line" )]
        [DefaultValue( 0.0 )]
        public double EndValue
        {
            get
            {
                return m_dEndValue;
            }
            set
            {
                m_dEndValue = value;
            }
        }

        /// <summary>
        /// Specifies the axis on which the Begin and End values are mapped.<BR />
        /// Use the Axis.AxisId property to get the axis.
        /// </summary>
        [Category( "General" )]
        [Description( "Specifies the axis on which the Begin and End values are mapped" )]
        public int BeginEndAxis
        {
            // Holds an axis id, not a list index. Unlike the other value properties it has no
            // DefaultValue attribute, and the constructor starts it at the primary X axis id.
            get
            {
                return m_BeginEndAxisId;
            }
            set
            {
                m_BeginEndAxisId = value;
            }
        }

        /// <summary>
        /// Specifies whether to use the specified starting and ending values of the const line.
        /// </summary>
        [Category( "General" )]
        [Description( "Specifies whether to use the specified starting and ending values of the const line" )]
        [DefaultValue( false )]
        public bool EnableBeginEnd
        {
            get
            {
                return m_bEnableBeginEnd;
            }
            set
            {
                m_bEnableBeginEnd = value;
            }
        }

        /// <summary>
        /// Gives you access to the line properties applied on the constant line.
        /// </summary>
        [Category( "Appearance" )]
        [Description( "Gives you access to the line properties applied on the constant line" )]
        public LineProperties LineProperties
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

        /// <summary>
        /// Gives you access to the FillEffect applied on the constant line.
        /// </summary>
        [Category( "Appearance" )]
        [Description( "Gives you access to the FillEffect applied on the constant line" )]
        public FillEffect FillEffect
        {
            get
            {
                return m_FillEffect;
            }
            set
            {
                m_FillEffect = value;
            }
        }

        // Members

        internal double m_dValue;
        internal double m_dBeginValue, m_dEndValue;
        internal int m_BeginEndAxisId;
        internal bool m_bEnableBeginEnd;

        internal ConstLineStyle m_ConstLineStyle;

        internal LineProperties m_LineProps;
        internal FillEffect m_FillEffect;
        /// <summary>
        /// The parent link is not serialized, so after deserialization it has to be restored
        /// through UpdateBackpointers or SetParent.
        /// </summary>
        [NonSerialized]
        internal IRebindableParent m_Parent;
    }


    [ClassInterface( ClassInterfaceType.AutoDual )]
    [Editor( typeof( AxisConstLineCollectionEditor ), typeof( UITypeEditor ) )]
    [Serializable]
    public class AxisConstLineCollection : RebindableArrayList
    {
        [EditorBrowsable( EditorBrowsableState.Never )]
        public AxisConstLineCollection()
            : base( typeof( AxisConstLine ) )
        {
            // Empty
        }

        /// <summary>
        /// Creates a const line, points its backpointers at this collection and appends it. The
        /// returned object is the one stored, so callers can configure it after the call.
        /// </summary>
        public AxisConstLine Add()
        {
            AxisConstLine new_line = new AxisConstLine();
            new_line.UpdateBackpointers( this );
            Add( new_line );
            return new_line;
        }

        /// <summary>
        /// Typed view of the base indexer. The getter casts, so an element that is not an
        /// AxisConstLine raises InvalidCastException, and the setter passes the value straight to
        /// the base.
        /// </summary>
        public AxisConstLine this[ int index ]
        {
            // This is equivalent to creating a new get/set with a cast
            // Declared here as a "new" method to make the intellisense list easier to distinguish
            get
            {
                return (AxisConstLine)base[ index ];
            }
            set
            {
                base[ index ] = value;
            }
        }
    }


    /// <summary>
    /// The UI editor used for properties of type AxisConstLineCollection.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    internal class AxisConstLineCollectionEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
        {
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// Same modal flow as the axis editor: Cancel keeps the original collection, and any other
        /// result returns the form's output collection.
        /// </summary>
        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object inObj )
        {
            AxisConstLineCollectionForm dlg = new AxisConstLineCollectionForm( true );
            dlg.m_CollectionIn = (AxisConstLineCollection)inObj;
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();
            dlg.Dispose();
            if( result == System.Windows.Forms.DialogResult.Cancel )
                return inObj;
            else
                return dlg.m_CollectionOut;
        }

        public AxisConstLineCollectionEditor()
        {
        }
    }


    [EditorBrowsable( EditorBrowsableState.Never )]
    internal class AxisConstLineCollectionForm : Xceed.Chart.Standard.CollectionForm
    {
        public AxisConstLineCollectionForm( bool bTopLevel )
            : base( "Axis Const Line Collection Editor", bTopLevel )
        {
            m_sAddButtonTooltip = "Add Const Line";
            m_sDeleteButtonTooltip = "Delete Const Line";
        }

        /// <summary>
        /// Hands a fresh default const line back to the base form, unlike the axis form, which adds
        /// its item itself and returns null.
        /// </summary>
        protected override object OnAddButtonClicked() // virtual
        {
            return new AxisConstLine();
        }

        protected override object CreateCollection()
        {
            return new AxisConstLineCollection();
        }

        protected override string GetObjectName( object obj, int index )
        {
            // Names depend only on list position; for example, index 2 shows as Const Line - 2.
            return "Const Line - " + index.ToString();
        }

        protected override int GetImageIndex( object obj, int index )
        {
            return (int)CollectionFormIcons.AxisConstLine;
        }
    }


    /// <summary>
    /// Type converter whose property list applies a browsable filter first and then an
    /// any-of-the-given-attributes filter.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    internal class AxisConverter : TypeConverter
    {
        public AxisConverter() { }
        /// <summary>
        /// Returning true lets a property grid expand the value and call GetProperties.
        /// </summary>
        public override bool GetPropertiesSupported( ITypeDescriptorContext context ) { return true; }
        public override PropertyDescriptorCollection GetProperties( ITypeDescriptorContext context, object value, Attribute[] attributes )
        {
            // Without a context there is nothing to inspect, so null is returned. Properties are
            // read from context.Instance, not from the value argument.
            if( context == null )
                return null;

            object instance = context.Instance;

            // Only the browsable properties of the instance are considered
            Attribute[] browsableFilter = new Attribute[ 1 ];
            // First filter: only properties marked as browsable are considered.
            browsableFilter[ 0 ] = new BrowsableAttribute( true );
            PropertyDescriptorCollection allProps = TypeDescriptor.GetProperties( instance, browsableFilter );
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection( null );

            for( int i = 0; i < allProps.Count; i++ )
            {
                try
                {
                    PropertyDescriptor prop = allProps[ i ];
                    bool bMatches = false;
                    // Second filter: a property stays if it carries any one of the requested
                    // attributes, with Contains comparing by attribute type and value. An empty
                    // attributes array therefore yields an empty result.
                    foreach( Attribute attr in attributes )
                    {
                        if( prop.Attributes.Contains( attr ) )
                        {
                            bMatches = true;
                            break;
                        }
                    }

                    if( bMatches )
                        pdc.Add( prop );
                }
                catch( Exception ex )
                {
                    // A failure on one property is reported in a message box and that property is
                    // left out. The loop then goes on with the remaining properties.
                    MessageBox.Show( ex.Message );
                }
            }

            return pdc;
        }
    }
}
