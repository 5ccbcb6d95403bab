/*
 * Abstract base that keeps the control whose look a derived manager restores through
 * RestoreSchema.
 */
using System.Runtime.InteropServices;

namespace Selledor.Baseline.GUI.Common.LookAndFeel
{
	[ComVisible(false)]
	public abstract class GenericLookAndFeelManager<T> where T: GenericBaselineGraphicControl
    {
		protected T _control;

        public abstract void RestoreSchema();

		public GenericLookAndFeelManager(T control)
		{
			_control = control;
		}

		/// <summary>
		/// Division is done on integers before conversion. For example, 60 gives 60/25 = 2, plus 1
		/// = 3, and -30 gives 0.
		/// </summary>
		protected float ConvertToPixels(sbyte p)
		{
			return (p / 25) + 1;
		}
    }
}
