using System;
using System.Collections;
using System.Reflection;

namespace Xceed.Chart.Utilities
{
	// Holds the history stub of a nested object (a ChartText, a Shadow...): the path of fields that leads
	// from the history target (the outermost parent) down to the object. The stub itself is not serialized:
	// RecreateStub makes it again from the object's parent.
	[Serializable]
	public class NestedObjectHistoryStubHolder
	{
		public string[] m_NestedObjectPath;

		[NonSerialized]
		public NestedObjectHistoryStub m_Stub;

		public NestedObjectHistoryStubHolder()
		{
			// An empty path makes the stub address the history target itself.
			m_NestedObjectPath = new string[0];
		}

		public bool IsStubValid
		{
			get { return m_Stub != null && m_Stub.GetNestedObject() != null; }
		}

		public void RecreateStub( IRebindableParent parent )
		{
			m_Stub = null;

			object target = parent;
			// Climbs to the outermost parent; the path is relative to it.
			while( target is IRebindable && ( ( IRebindable )target ).GetParent() != null )
				target = ( ( IRebindable )target ).GetParent();

			// With no parent the stub stays null, and IsStubValid is false.
			if( target != null )
				m_Stub = new NestedObjectHistoryStub( target, m_NestedObjectPath );
		}
	}

	// Records the changes made to a nested object of the history target: the fields' former values
	// (RecordField), whole former states (RecordState) and how deep the target is in a change.
	public class NestedObjectHistoryStub
	{
		public object m_HistoryTarget;
		public string[] m_NestedObjectPath;
		public ArrayList m_arrRecords;
		public int m_nChangeLevel;

		public NestedObjectHistoryStub( object historyTarget, string[] nestedObjectPath )
		{
			m_HistoryTarget = historyTarget;
			m_NestedObjectPath = nestedObjectPath;
			m_arrRecords = new ArrayList();
		}

		// the nested object reached from the target by the path, null when the path is broken
		public object GetNestedObject()
		{
			object obj = m_HistoryTarget;

			foreach( string sField in m_NestedObjectPath )
			{
				// Any null step, or a field name not found, breaks the path and gives null.
				if( obj == null )
					return null;

				FieldInfo field = FindField( obj.GetType(), sField );
				obj = field != null ? field.GetValue( obj ) : null;
			}

			return obj;
		}

		public void RecordField( string sFieldName )
		{
			object obj = GetNestedObject();
			FieldInfo field = obj != null ? FindField( obj.GetType(), sFieldName ) : null;

			if( field != null )
				m_arrRecords.Add( new DictionaryEntry( sFieldName, new ReflectorReplicator().Replicate( field.GetValue( obj ) ) ) );
		}

		public void RecordState()
		{
			object obj = GetNestedObject();

			if( obj != null )
				m_arrRecords.Add( new DictionaryEntry( null, new ReflectorReplicator().Replicate( obj ) ) );
		}

		public void NotifyTargetBeforeChange()
		{
			m_nChangeLevel++;
		}

		public void NotifyTargetAfterChange()
		{
			// Unbalanced after-calls never take the level below zero.
			if( m_nChangeLevel > 0 )
				m_nChangeLevel--;
		}

		private static FieldInfo FindField( Type type, string sName )
		{
			// Walks the base types because a DeclaredOnly lookup misses private fields of base
			// classes. The most derived match wins.
			for( Type t = type; t != null; t = t.BaseType )
			{
				FieldInfo field = t.GetField( sName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
				if( field != null )
					return field;
			}

			return null;
		}
	}
}
