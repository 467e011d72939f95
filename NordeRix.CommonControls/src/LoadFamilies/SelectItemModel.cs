using System.ComponentModel;

namespace NordeRix.CommonControls.LoadFamilies
{
    /// <summary>
    /// Wraps an item with two selection flags, for local and for web loading. At most one of them
    /// is ever true.
    /// </summary>
    public class SelectItemModel<T> : INotifyPropertyChanged
    {
        private T _item;
        private bool _isSelectedLoad;
        private bool _isSelectedWebLoad;
        public SelectItemModel()
        {
        }

        public bool IsSelectedLoad
        {
            get => _isSelectedLoad;
            set
            {
                // Setting true clears the web flag. Setting false leaves the web flag unchanged.
                if (value)
                {
                    _isSelectedLoad = value;
                    _isSelectedWebLoad = false;
                }
                else
                {
                    _isSelectedLoad = value;
                }
                // Both names are raised because either setter can change the other flag, so bound
                // checkboxes stay in sync.
                OnPropertyChanged(nameof(IsSelectedLoad));
                OnPropertyChanged(nameof(IsSelectedWebLoad));
            }
        }
        public bool IsSelectedWebLoad
        {
            get => _isSelectedWebLoad;
            set
            {
                if (value)
                {
                    _isSelectedLoad = false;
                    _isSelectedWebLoad = value;
                }
                else
                {
                    _isSelectedWebLoad = value;
                }
                OnPropertyChanged(nameof(IsSelectedLoad));
                OnPropertyChanged(nameof(IsSelectedWebLoad));
            }
        }
        public T Item 
        { 
            get => _item;
            set => _item = value;
        }
        public SelectItemModel(T item, bool isSelectedLoad, bool isSelectedWebLoad)
        {
            // Order matters here. If both arguments are true, the web assignment comes second and
            // wins, so the item ends up web-only.
            IsSelectedLoad = isSelectedLoad;
            IsSelectedWebLoad = isSelectedWebLoad;
            Item = item;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
