/*
 * Lists the time modes that the value handlers switch on when they format calendar values.
 */
using Selledor.Utils.Time;
using System.Windows.Forms;
using Aga.Controls;
using Aga.Controls.Tree;
using Selledor.Baseline.Risk.Result;

using Selledor.Baseline.GUI.Common.ValueHandlers;


namespace Selledor.Baseline.GUI.Common
{
	public enum TimeMode
	{ 
		WorkingDays,
		Duration,
		Finalization,
		None,
		TimeOnly,
		Hours
	};
}
