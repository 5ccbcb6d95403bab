namespace Selledor.Baseline.Configuration.Dialogs
{
    /// <summary>
    /// This interface represents a composite control containing and intercomunicating multiple control.
    /// It provides implementors with a facility to send/receive notifications about changes in the
    /// controls, and also with acces to other controls in the control.
    /// 
    /// </summary>
    interface IConfigCompositeControl
    {
        ///<summary>
        ///Gets the child control in this control with the given name.
        /// </summary>
        /// <param name="strName">Name of the control to retrieve.</param>
        /// <returns> A <see cref="Control"/>.</returns>
        System.Windows.Forms.Control ControlByName(string strName);
    }
}
