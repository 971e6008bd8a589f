// The framework's entities (rows of pal_SurfaceLookup, pal_SurfaceLookupCategory, pal_SurfaceAction, pal_SurfaceActionType).
using System;

namespace framework_business
{
    [Serializable]
    public class oSurfaceLookup
    {
        public int recId { get; set; }
        /// <summary>
        /// categoryId is a plain int defaulting to 0; this type holds no reference to an
        /// oSurfaceLookupCategory object, and customCode starts as "" rather than null.
        /// </summary>
        public int categoryId { get; set; }
        public string display { get; set; } = "";
        public string customCode { get; set; } = "";
        public bool isActive { get; set; }
    }

    [Serializable]
    public class oSurfaceLookupCategory
    {
        public int recId { get; set; }
        public string lookupCategory { get; set; } = "";
        public bool isActive { get; set; }
    }

    [Serializable]
    public class oSurfaceAction
    {
        public int recId { get; set; }
        public int actionType { get; set; }
        /// <summary>
        /// Here action is text, while oSurfaceField has an int action and an int actionType, so the
        /// two types do not share a representation for it.
        /// </summary>
        public string action { get; set; } = "";
        public bool isActive { get; set; }
    }

    [Serializable]
    public class oSurfaceActionType
    {
        public int recId { get; set; }
        public string actionType { get; set; } = "";
        public bool isActive { get; set; }
    }
}
