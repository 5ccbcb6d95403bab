/*
 * Declares a delegate for a call that takes nothing and returns an object.
 */
namespace Selledor.Utils
{
	public delegate object MethodWithNoArgsDelegate();
}
