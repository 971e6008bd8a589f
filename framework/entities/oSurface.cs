// The framework's entities (rows of pal_Surface, pal_SurfaceItem) and the session parcel.
using System;

namespace framework_business
{
    /// <summary>
    /// The flags default to false and columnCount and surfaceActionId to 0; nothing in this type
    /// checks their ranges or how the flags combine.
    /// </summary>
    [Serializable]
    public class oSurface
    {
        public int recId { get; set; }
        public string name { get; set; } = "";
        public string surface { get; set; } = "";
        public bool isActive { get; set; }
        public bool isPublished { get; set; }
        public bool isWizzard { get; set; }
        public bool isModal { get; set; }
        public bool linkUser { get; set; }
        public bool isComparable { get; set; }
        public bool isDefaultToForm { get; set; }
        public bool isDisableRequired { get; set; }
        public int columnCount { get; set; }
        public int surfaceActionId { get; set; }
    }

    [Serializable]
    public class oSurfaceItem
    {
        public int recId { get; set; }
        public int surfaceId { get; set; }
        public int createdBy { get; set; }
        public int updatedBy { get; set; }
        public int userLink { get; set; }
        public int lastTabCompleted { get; set; }
        /// <summary>
        /// The two dates start at 1900-01-01, the value utils treats as not set, so an item read
        /// with DBNull dates still carries that marker.
        /// </summary>
        public DateTime dateCreated { get; set; } = new DateTime(1900, 1, 1);
        public DateTime dateUpdated { get; set; } = new DateTime(1900, 1, 1);
        public bool isActive { get; set; }
        public bool isDeleted { get; set; }
        public bool isWizardCompleted { get; set; }
    }

    /// <summary>
    /// Its two object properties start null while its ids start at 0, so readers must check
    /// SurfaceApp and SurfaceAppItem before use; oSurface and oSurfaceItem are marked
    /// [Serializable] as well, which serializing the whole parcel needs.
    /// </summary>
    [Serializable]
    public class oSurfaceControlParcel
    {
        public oSurface SurfaceApp { get; set; }
        public oSurfaceItem SurfaceAppItem { get; set; }
        public int ParentSurfaceId { get; set; }
        public int ParentSurfaceItemId { get; set; }
        public int ChildParentSurfaceId { get; set; }
        public int ChildParentSurfaceItemId { get; set; }
        public bool IsChildSurface { get; set; }
        public bool IsSubChildSurface { get; set; }
        public bool IsClone { get; set; }
    }
}
