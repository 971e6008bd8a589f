// The framework's entities (rows of pal_SurfaceField, pal_SurfaceFieldData, pal_SurfaceFieldType).
using System;

namespace framework_business
{
    /// <summary>
    /// Columns fill these properties by name, ignoring case, through utils.ConvertDataTableToList;
    /// a column with no matching property is dropped and a property with no column keeps its
    /// initializer, so renaming a property silently stops it being filled.
    /// </summary>
    [Serializable]
    public class oSurfaceField
    {
        public int recId { get; set; }
        public int surfaceId { get; set; }
        public int parentId { get; set; }
        public int sequence { get; set; }
        public int surfaceFieldTypeId { get; set; }
        public string surfaceFieldName { get; set; } = "";
        public string surfaceFieldDisplay { get; set; } = "";
        public string placeholder { get; set; } = "";
        public string controlText { get; set; } = "";
        public string defaultValue { get; set; } = "";
        public int accessLevel { get; set; }
        public int length { get; set; }
        public int lookupCategory { get; set; }
        public int contentId { get; set; }
        public int surfaceDateTypeId { get; set; }
        public int actionType { get; set; }
        public int action { get; set; }
        public int actionSource { get; set; }
        public string actionValue { get; set; } = "";
        public string relationalObject { get; set; } = "";
        public string relationalSurface { get; set; } = "";
        public string relationalFields { get; set; } = "";
        public string relationalValues { get; set; } = "";
        public string controlledValue { get; set; } = "";
        public bool isActive { get; set; }
        public bool isGrid { get; set; }
        public bool isFilter { get; set; }
        public bool isComparable { get; set; }
        public bool isReadOnly { get; set; }
        public bool isHidden { get; set; }
        public bool isHiddenFromWizzard { get; set; }
        public bool isHiddenFromForm { get; set; }
        public bool isHiddenFromView { get; set; }
        public bool isUnique { get; set; }
        public bool isCurrency { get; set; }
        public bool isCustomSource { get; set; }
        public bool isAutoPostback { get; set; }
        public bool isControlled { get; set; }
        public bool alternateView { get; set; }
        public bool defaultToCurrent { get; set; }
        public bool required { get; set; }
        public bool enableBulkUpdate { get; set; }
    }

    /// <summary>
    /// Keeps one value in separate typed slots; the slots a value does not use keep their defaults
    /// of "", 0, 0m, false or 1900-01-01.
    /// </summary>
    [Serializable]
    public class oSurfaceFieldData
    {
        public int recId { get; set; }
        public int surfaceId { get; set; }
        public int surfaceItemId { get; set; }
        /// <summary>
        /// Spelled with ID in capitals, unlike the other types, but because matching ignores case a
        /// column named surfaceFieldId still fills it.
        /// </summary>
        public int surfaceFieldID { get; set; }
        public string surfaceFieldValueChar { get; set; } = "";
        public int surfaceFieldValueNum { get; set; }
        /// <summary>
        /// Converted with the invariant culture when the cell is not already decimal, so a text
        /// cell needs a dot as the decimal separator, as in "12.50".
        /// </summary>
        public decimal surfaceFieldValueDecimal { get; set; }
        public DateTime surfaceFieldValueDate { get; set; } = new DateTime(1900, 1, 1);
        public bool surfaceFieldValueBool { get; set; }
        /// <summary>
        /// A time is held in a full DateTime whose value starts at 1900-01-01, so compare only its
        /// time part.
        /// </summary>
        public DateTime surfaceFieldValueTime { get; set; } = new DateTime(1900, 1, 1);
        public int surfaceFieldLookupID { get; set; }
    }

    [Serializable]
    public class oSurfaceFieldType
    {
        public int recId { get; set; }
        public string surfaceFieldType { get; set; } = "";
        public bool isActive { get; set; }
    }
}
