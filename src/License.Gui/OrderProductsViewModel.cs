/*
 * Holds what a price-quote form edits: the ordered items and four free-text contact fields. Each
 * text setter stores the value first and then calls RaisePropertyChanged, so listeners that read
 * the property see the new value. A notification is sent even when the value has not changed.
 */
using System.Collections.Generic;
using Utilities;

namespace License.Gui
{
    /// <summary>
    /// The price-quote form: the contact details, a comment and the products with the amount asked
    /// for each.
    /// </summary>
    public class OrderProductsViewModel : NotifyObject
    {
        public OrderProductsViewModel(IEnumerable<OrderItem> items)
        {
            // The List constructor copies the sequence, so later changes to the caller's
            // collection do not reach Items, though the OrderItem objects themselves are shared; a
            // null argument throws ArgumentNullException.
            Items = new List<OrderItem>(items);
        }

        public List<OrderItem> Items { get; private set; }

        string _contactPersonName;
        public string ContactPersonName
        {
            get { return _contactPersonName; }
            set { _contactPersonName = value; RaisePropertyChanged(() => ContactPersonName); }
        }

        string _email;
        public string Email
        {
            get { return _email; }
            set { _email = value; RaisePropertyChanged(() => Email); }
        }

        string _phone;
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; RaisePropertyChanged(() => Phone); }
        }

        string _comment;
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; RaisePropertyChanged(() => Comment); }
        }
    }
}
