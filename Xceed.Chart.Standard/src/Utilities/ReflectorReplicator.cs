using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;

namespace Xceed.Chart.Utilities
{
	// Walks the chart's object trees by reflection.
	// Replicate: a deep copy of what serialization would keep ([NonSerialized] fields stay empty in the copy and
	// are made again by CreateNonSerializedObjects). UpdateBackpointers, ClearBackpointers and
	// CreateNonSerializedObjects: hand the call down to the IRebindable children of an object.
	public class ReflectorReplicator
	{
		/// <summary>
		/// Both tables live as long as the instance: a second Replicate of the same object returns
		/// the first copy, and a walk skips objects an earlier walk entered. The callers shown make
		/// a new instance per call.
		/// </summary>
		private Hashtable m_Copies;
		private Hashtable m_Visited;

		public ReflectorReplicator()
		{
			// Keyed by reference, not by Equals: two distinct but Equal objects get a copy each,
			// and an object reached twice is copied or visited once.
			m_Copies = new Hashtable( new IdentityComparer() );
			m_Visited = new Hashtable( new IdentityComparer() );
		}

		public object Replicate( object obj )
		{
			object copy = Copy( obj );

			// A rebindable root makes its own [NonSerialized] objects; a root of the library's
			// other types gets the reflective walk instead.
			IRebindable rebindable = copy as IRebindable;
			if( rebindable != null )
				rebindable.CreateNonSerializedObjects();
			else if( copy != null && IsOwnType( copy.GetType() ) )
				CreateNonSerializedObjects( copy );

			return copy;
		}

		// gives parent to the rebindable children of obj (obj's own back pointers are set by obj)
		public void UpdateBackpointers( object obj, IRebindableParent parent )
		{
			if( Enter( obj ) )
				WalkChildren( obj, child => UpdateBackpointers( child, parent ), rebindable => rebindable.UpdateBackpointers( parent ) );
		}

		public void ClearBackpointers( object obj )
		{
			if( Enter( obj ) )
				WalkChildren( obj, ClearBackpointers, rebindable => rebindable.ClearBackpointers() );
		}

		// makes the missing [NonSerialized, ChildField] children of obj and of its descendants
		public void CreateNonSerializedObjects( object obj )
		{
			if( !Enter( obj ) )
				return;

			foreach( FieldInfo field in GetFields( obj.GetType() ) )
			{
				// A field already set is kept. Abstract and interface field types are skipped
				// because Activator cannot create them.
				if( field.IsNotSerialized && IsChildField( field ) && field.GetValue( obj ) == null
					&& !field.FieldType.IsAbstract && !field.FieldType.IsInterface )
				{
					// true lets a non-public parameterless constructor be used; a type with none
					// makes this throw.
					field.SetValue( obj, Activator.CreateInstance( field.FieldType, true ) );
				}
			}

			// Runs after the fields are filled, so the children just created are walked too.
			WalkChildren( obj, CreateNonSerializedObjects, rebindable => rebindable.CreateNonSerializedObjects() );
		}

		// hands a call down to the children of obj: walk for the plain ones, call for the rebindable ones (once each)
		private void WalkChildren( object obj, Action<object> walk, Action<IRebindable> call )
		{
			foreach( object child in GetChildren( obj ) )
			{
				IRebindable rebindable = child as IRebindable;
				// A rebindable child is called, not walked: it hands the call on to its own
				// children. Enter comes first so a child reached twice is called once.
				if( rebindable == null )
					walk( child );
				else if( Enter( child ) )
					call( rebindable );
			}
		}

		private bool Enter( object obj )
		{
			if( obj == null || m_Visited.ContainsKey( obj ) )
				return false;

			m_Visited[obj] = obj;
			return true;
		}

		// the child objects of obj: the values of its serialized and ChildField fields and the items of the
		// lists among them, of the library's own types only
		private ArrayList GetChildren( object obj )
		{
			ArrayList arrChildren = new ArrayList();

			foreach( FieldInfo field in GetFields( obj.GetType() ) )
			{
				if( field.IsNotSerialized && !IsChildField( field ) )
					continue;

				object value = field.GetValue( obj );

				// A framework list (ArrayList, arrays) is opened and its items taken; a list of
				// the library's own type is taken whole as one child.
				if( value is IList && !IsOwnType( value.GetType() ) )
				{
					foreach( object item in ( IList )value )
						AddChild( arrChildren, item );
				}
				else
				{
					AddChild( arrChildren, value );
				}
			}

			return arrChildren;
		}

		private void AddChild( ArrayList arrChildren, object child )
		{
			if( child == null || child.GetType().IsValueType || !IsOwnType( child.GetType() ) )
				return;

			if( !arrChildren.Contains( child ) )
				arrChildren.Add( child );
		}

		private object Copy( object obj )
		{
			if( obj == null )
				return null;

			Type type = obj.GetType();

			// Immutable or shared values go into the copy as they are.
			if( type.IsPrimitive || type.IsEnum || obj is string || obj is decimal || obj is Type
				|| obj is Delegate || obj is DBNull || obj is MemberInfo )
			{
				return obj;
			}

			// Framework structs (Color, SizeF) are values: storing them in the copy's field
			// already copies them.
			if( type.IsValueType && !IsOwnType( type ) )
				return obj;

			// Only references are looked up, since a boxed struct has no identity worth keeping.
			if( !type.IsValueType && m_Copies.ContainsKey( obj ) )
				return m_Copies[obj];

			if( type.IsArray )
			{
				Array source = ( Array )obj;
				// Clone keeps rank and bounds; for primitive elements this shallow copy is the
				// whole copy.
				Array target = ( Array )source.Clone();
				// Registered before the elements are copied, so an element that leads back to this
				// array gets the new one.
				m_Copies[obj] = target;

				if( !type.GetElementType().IsPrimitive )
				{
					int[] arrIndex = new int[source.Rank];
					CopyArray( source, target, arrIndex, 0 );
				}

				return target;
			}

			// Framework types that are not serializable, or that serialize themselves, are not
			// taken apart field by field.
			if( !IsOwnType( type ) && ( !type.IsSerializable || obj is ISerializable ) )
			{
				// Font, StringFormat, Image...: their own copy, or shared when they have none
				ICloneable cloneable = obj as ICloneable;
				object clone = cloneable != null ? cloneable.Clone() : obj;
				m_Copies[obj] = clone;
				return clone;
			}

			// No constructor runs, so [NonSerialized] fields of the copy stay null or zero until
			// CreateNonSerializedObjects. An own struct's fields are set on the box obj itself.
			object copy = type.IsValueType ? obj : FormatterServices.GetUninitializedObject( type );
			// Registered before the fields are copied, so a field that leads back to obj gets this
			// copy and the walk ends.
			if( !type.IsValueType )
				m_Copies[obj] = copy;

			foreach( FieldInfo field in GetFields( type ) )
			{
				// Delegate fields stay null: the copy has none of the original's event handlers.
				if( field.IsNotSerialized || typeof( Delegate ).IsAssignableFrom( field.FieldType ) )
					continue;

				field.SetValue( copy, Copy( field.GetValue( obj ) ) );
			}

			return copy;
		}

		private void CopyArray( Array source, Array target, int[] arrIndex, int nDimension )
		{
			for( int i = source.GetLowerBound( nDimension ); i <= source.GetUpperBound( nDimension ); i++ )
			{
				arrIndex[nDimension] = i;

				if( nDimension < source.Rank - 1 )
					CopyArray( source, target, arrIndex, nDimension + 1 );
				else
					target.SetValue( Copy( source.GetValue( arrIndex ) ), arrIndex );
			}
		}

		// the instance fields of type and of its bases, private ones included
		private static ArrayList GetFields( Type type )
		{
			ArrayList arrFields = new ArrayList();

			// DeclaredOnly with the walk up the bases lists each field once, private fields of the
			// bases included.
			for( Type t = type; t != null && t != typeof( object ); t = t.BaseType )
			{
				arrFields.AddRange( t.GetFields( BindingFlags.Instance | BindingFlags.Public
					| BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) );
			}

			return arrFields;
		}

		private static bool IsChildField( FieldInfo field )
		{
			return field.IsDefined( typeof( ChildFieldAttribute ), false );
		}

		// the chart library's types (walked field by field) as against the framework's
		private static bool IsOwnType( Type type )
		{
			string sAssembly = type.Assembly.GetName().Name;

			return sAssembly.StartsWith( "Xceed." );
		}

		private class IdentityComparer : IEqualityComparer
		{
			public new bool Equals( object x, object y )
			{
				return ReferenceEquals( x, y );
			}

			public int GetHashCode( object obj )
			{
				// Ignores any GetHashCode override, to match ReferenceEquals.
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode( obj );
			}
		}
	}
}
