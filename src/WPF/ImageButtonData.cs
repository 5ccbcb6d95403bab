using System.Windows.Controls;

namespace WPF
{
    /// <summary>
    /// A button's caption; an underscore marks the access key, so "_OK" answers to Alt+O.
    /// </summary>
    public class ImageButtonData : AccessText
    {
    }
}
