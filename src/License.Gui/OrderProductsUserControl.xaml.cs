namespace License.Gui
{
    /// <summary>
    /// The price-quote form the overview's Order command shows in a dialog.
    /// </summary>
    public partial class OrderProductsUserControl
    {
        public OrderProductsViewModel ViewModel
        {
            get { return DataContext as OrderProductsViewModel; }
            set { DataContext = value; }
        }

        public OrderProductsUserControl()
        {
            InitializeComponent();
        }
    }
}
