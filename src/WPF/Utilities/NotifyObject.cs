using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Utilities
{
    /// <summary>
    /// Base of view models: raises PropertyChanged with the name of the property the lambda reads,
    /// so RaisePropertyChanged(() => CustomerId) raises "CustomerId".
    /// </summary>
    public abstract class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(GetPropertyName(property)));
        }

        public static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            var member = property.Body as MemberExpression;
            if (member == null)
                throw new ArgumentException("The expression must read a property.", "property");
            return member.Member.Name;
        }
    }
}
