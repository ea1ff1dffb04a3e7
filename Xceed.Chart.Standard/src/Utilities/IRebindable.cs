using System;

namespace Xceed.Chart.Utilities
{
	// An object of the chart's tree that keeps back pointers to its parent (not serialized, not copied):
	// they are set again after a copy or a deserialization.
	public interface IRebindable
	{
		/// <summary>
		/// Sets the parent and, as RebindableArrayList does, passes itself down to its children.
		/// SetParent sets only the parent.
		/// </summary>
		void UpdateBackpointers( IRebindableParent parent );
		void ClearBackpointers();
		void CreateNonSerializedObjects();
		IRebindableParent GetParent();
		void SetParent( IRebindableParent parent );
	}

	// A parent of rebindable objects: answers for itself or its own parents.
	public interface IRebindableParent
	{
		bool CanConvertTo( Type parentType );
		/// <summary>
		/// Gives null when neither this object nor any parent is of the type.
		/// </summary>
		object ConvertTo( Type parentType );
	}

	// Marks a non-serialized field that holds a child object (not a back pointer): it is created again
	// by CreateNonSerializedObjects and its back pointers are set by UpdateBackpointers.
	[AttributeUsage( AttributeTargets.Field )]
	public class ChildFieldAttribute : Attribute
	{
	}
}
