/*
 * Bundles a Revit category id, family id and type id with a preview bitmap and a NoImage flag into
 * one mutable object; every value can be replaced after construction through its property.
 */
using Autodesk.Revit.DB;
using System.Drawing;

namespace NordeRix.Revit.Extentions.Common.Controls
{
    public class TreeNodeTagInfo
    {

        private ElementId _categoryId;
        private System.Drawing.Bitmap _previewImage;
        private ElementId _typeId;
        private ElementId _familyId;

        /// <summary>
        /// Neither constructor sets this, so it is false until a caller assigns it.
        /// </summary>
        public bool NoImage { get; set; }

        /// <summary>
        /// Leaves the family id null, so callers reading FamilyId must allow for that.
        /// </summary>
        public TreeNodeTagInfo(ElementId catId, ElementId typeId, Bitmap image)
        {
            _categoryId = catId;
            _typeId = typeId;
            _previewImage = image;
        }

        public TreeNodeTagInfo(ElementId catId, ElementId famId, ElementId typeId, Bitmap image)
        {
            _categoryId = catId;
            _typeId = typeId;
            _familyId = famId;
            _previewImage = image;
        }

        public ElementId TypeId { get { return _typeId; } set { _typeId = value; } }

        public ElementId FamilyId { get { return _familyId; } set { _familyId = value; } }

        public Bitmap PreviewImage { get { return _previewImage; } set { _previewImage = value; } }

        public ElementId CategoryId { get { return _categoryId; } set { _categoryId = value; } }
    }
}
