using System.Collections.Generic;
using System.ComponentModel;
using NordeRix.Wpf.Extensions.Base;

namespace NordeRix.CommonControls.LoadFamilies
{
    public class MultiSelectItemsWithColumnCaptions<T> : BindableBase
    {
        /// <summary>
        /// The captions raise no change notification, so a bound view will not see later changes.
        /// </summary>
        public string SelectColumnCaption { get; set; }
        public string SelectWebColumnCaption { get; set; }
        public string DisplayColumnCaption { get; set; }

        private List<MultiSelectItemModel<T>> _items = new List<MultiSelectItemModel<T>>();

        public List<MultiSelectItemModel<T>> Items
        {
            get => _items;
            set
            {
                // Only replacing the whole list notifies. Adding to or removing from it does not.
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public new event PropertyChangedEventHandler PropertyChanged;
    }
}
