using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NordeRix.Wpf.Extensions.Base
{
    /// <summary>
    /// Raises PropertyChanged for the bound views; derived classes call OnPropertyChanged from their setters.
    /// </summary>
    public class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
