/*
 * Keeps a list of pairs that link an inserted Revit element to a related element, adds pairs
 * through either AddItem overload and removes them by the inserted element's UniqueId.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using static NordeRix.ElementExtentions.StorageClasses.InsertedElementDataItem;

namespace NordeRix.ElementExtentions.StorageClasses
{
    public class InsertedElementData
    {
        /// <summary>
        /// This field is public and can be reassigned, so it may become null, which is why AddItem
        /// and Delete check for that.
        /// </summary>
        public List<InsertedElementDataItem> Items;
        public InsertedElementData()
        {
            Items = new List<InsertedElementDataItem>();
        }
        /// <summary>
        /// Goes through the other overload so a null list is recreated, and returns the new pair to
        /// the caller.
        /// </summary>
        public InsertedElementDataItem AddItem(Element RelatedElement, Element InsertedElement)
        {
            InsertedElementDataItem newItem = new InsertedElementDataItem();
            newItem.RelatedElement = RelatedElement;
            newItem.InsertedElement = InsertedElement;
            AddItem( newItem );
            return newItem;
        }
        public void AddItem(InsertedElementDataItem item)
        {
            if(Items == null)
            {
                Items = new List<InsertedElementDataItem>();
            }
            Items.Add( item );
        }
        /// <summary>
        /// Removes only the first pair whose inserted element has a matching UniqueId; a null list
        /// or no match leaves everything unchanged.
        /// </summary>
        public void Delete(Element Inserted)
        {
            if(Items!= null)
            {
                foreach (InsertedElementDataItem item in Items)
                {
                    if (item.InsertedElement.UniqueId == Inserted.UniqueId)
                    {
                        Items.Remove(item);
                        // Leaving right after Remove matters, because continuing a foreach over a
                        // list changed inside it throws InvalidOperationException.
                        break;
                    }
                }
            }
           
           
        }
    }
}
