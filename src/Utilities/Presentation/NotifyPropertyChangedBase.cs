using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DeepL.Utilities.Presentation
{
    /// <summary>
    /// Base for bindable objects. Values are compared with object.Equals, so a new instance that
    /// only implements IEquatable as equal still counts as a change.
    /// </summary>
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetAndRaisePropertyChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
