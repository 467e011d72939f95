using System;

namespace NordeRix.Wpf.Extensions.Base
{
    /// <summary>
    /// View model of a window: the window calls ViewLoaded once it is loaded, asks CanClose when it
    /// is closing, and closes itself with the dialog result raised through Close.
    /// </summary>
    public class ViewModelBase : BindableBase
    {
        public event Action<bool> Close;

        /// <summary>
        /// How the user left the view, for the caller to read after ShowDialog.
        /// </summary>
        public ViewModelResult VmResult { get; set; }

        public virtual void ViewLoaded()
        {
        }

        public virtual bool CanClose(object parameter = null)
        {
            return true;
        }

        /// <summary>
        /// Asks the subscribed view to close with the given dialog result.
        /// </summary>
        public void CloseView(bool result)
        {
            Close?.Invoke(result);
        }
    }
}
