namespace License.Gui
{
    /// <summary>
    /// One product on the price-quote form: the licences held now and the number the user asks a
    /// price for.
    /// </summary>
    public class OrderItem
    {
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public int LicenseCount { get; set; }
        public int OrderAmount { get; set; }
    }
}
