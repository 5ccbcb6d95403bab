using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace SelleDor.Components.WinForms.SliderControl{
	#region Delegates

	/// <summary>
	/// Delegate, que permite capturar el evento lanzado por un cuadradito del <see cref="SliderControl"/> cuando se desplaza
	/// </summary>
	/// <param name="sender">cuadradito sobe el que se lanzó el evento</param>
	/// <param name="e">argumento que contiene la información del movimiento que se hizo</param>
	public delegate void SlideEventHandler(object sender, SlideEventArgs e);

	#endregion Delegate

	 
}
