/*
 * Declares generic delegates for callbacks taking two or three arguments and returning nothing.
 */
namespace Selledor.Baseline.GUI.Common
{
	public delegate void Action2<T, R>(T obj1, R obj2);
	public delegate void Action3<T, R, S>(T obj1, R obj2, S obj3);
}
