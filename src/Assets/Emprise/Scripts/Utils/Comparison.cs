/*
 * Turns EComparison values into operator symbols and applies them to int or float pairs, so an
 * operator can be stored as data and evaluated later.
 */
using UnityEngine;

public static class Comparison
{
	#region Public methods

	public static string ToString(EComparison i_comparison )
	{
		switch( i_comparison )
		{
		case EComparison.Equals:			return "==";
		case EComparison.Greater:			return ">";
		case EComparison.GreaterEquals:		return ">=";
		case EComparison.Lesser:			return "<";
		case EComparison.LesserEquals:		return "<=";
		case EComparison.NotEquals:			return "!=";
		// Values outside the six named cases give the text "null", not a null reference.
		default :							return "null";
		}
	}
	#endregion

	#region Default comparison method
	#region Int

	/// <summary>
	/// Evaluates i_left against i_right with the chosen operator, e.g. (3, GreaterEquals, 1) is
	/// true; unknown operators give false.
	/// </summary>
	internal static bool CompareInts(int i_left, EComparison i_comparison, int i_right )
	{
		switch( i_comparison )
		{
		case EComparison.Equals:			return ( i_left == i_right );
		case EComparison.Greater:			return ( i_left >  i_right );
		case EComparison.GreaterEquals:		return ( i_left >= i_right );
		case EComparison.Lesser:			return ( i_left <  i_right );
		case EComparison.LesserEquals:		return ( i_left <= i_right );
		case EComparison.NotEquals:			return ( i_left != i_right );
		default:							return false;
		}
	}

	#endregion

	#region Float

	/// <summary>
	/// Uses exact float equality, so NaN on either side makes every case false except NotEquals,
	/// which is true.
	/// </summary>
	internal static bool CompareFloats(float i_left, EComparison i_comparison, float i_right )
	{
		switch( i_comparison )
		{
		case EComparison.Equals:			return ( i_left == i_right );
		case EComparison.Greater:			return ( i_left >  i_right );
		case EComparison.GreaterEquals:		return ( i_left >= i_right );
		case EComparison.Lesser:			return ( i_left <  i_right );
		case EComparison.LesserEquals:		return ( i_left <= i_right );
		case EComparison.NotEquals:			return ( i_left != i_right );
		default:							return false;
		}
	}
	#endregion
	#endregion
}
