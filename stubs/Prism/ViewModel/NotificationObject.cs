// Stand-in for Prism 4 (Microsoft.Practices.Prism.ViewModel, not served by any registry):
// INotifyPropertyChanged base with the property-expression form the callers use.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Microsoft.Practices.Prism.ViewModel
{
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // A field passes here; Prism 4 requires a property.
            MemberExpression member = propertyExpression.Body as MemberExpression;
            if (member == null)
                throw new ArgumentException("The expression is not a member access expression.", nameof(propertyExpression));
            RaisePropertyChanged(member.Member.Name);
        }
    }
}
