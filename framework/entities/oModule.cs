// The framework's entities (pal_Module, pal_Content, pal_Canvas, pal_Composite, pal_Template, pal_ImageMap) and the procedure parameter.
using System;

namespace framework_business
{
    /// <summary>
    /// Every string property starts as "", so a row read through utils.ConvertDataTableToList keeps
    /// "" instead of null when its column is DBNull, because that method skips DBNull cells and
    /// leaves initializer values in place.
    /// </summary>
    [Serializable]
    public class oModule
    {
        public int recId { get; set; }
        public string module { get; set; } = "";
        public string objectName { get; set; } = "";
        public string control { get; set; } = "";
        /// <summary>
        /// When filled from a text or number column by utils.ConvertDataTableToList, only "1" or
        /// "true" in any case become true; anything else, such as "yes", gives false.
        /// </summary>
        public bool isActive { get; set; }
        public bool isPicklist { get; set; }
    }

    [Serializable]
    public class oContent
    {
        public int recId { get; set; }
        public string title { get; set; } = "";
        public string contentHTML { get; set; } = "";
        public bool isActive { get; set; }
    }

    [Serializable]
    public class oCanvas
    {
        public int recId { get; set; }
        public string name { get; set; } = "";
        public string display { get; set; } = "";
    }

    [Serializable]
    public class oComposite
    {
        public int recId { get; set; }
        public string composite { get; set; } = "";
        public int canvasId { get; set; }
    }

    [Serializable]
    public class oTemplate
    {
        public int recId { get; set; }
        public int templateTypeId { get; set; }
        public string templateName { get; set; } = "";
        public string templateContent { get; set; } = "";
    }

    [Serializable]
    public class oImageMap
    {
        public int recId { get; set; }
        public int surfaceFieldId { get; set; }
        public int surfaceItemId { get; set; }
        public bool isActive { get; set; }
    }

    [Serializable]
    public class oDynamicParam
    {
        public string paramDisplayName { get; set; } = "";
        /// <summary>
        /// The one property in these types with no initializer, so it stays null until set; it is
        /// typed object, so the reader must cast it.
        /// </summary>
        public object paramObject { get; set; }
    }
}
