// The framework's entities (rows of pal_SurfaceGridOptions, pal_SurfaceGridAggregate, pal_SurfaceItemCode).
using System;

namespace framework_business
{
    /// <summary>
    /// Edit, view, remove and clone each pair an allow flag with an access-type int, while add has
    /// only addAccessType; all flags start false and all ints 0, so a row with DBNull columns
    /// allows none of the four.
    /// </summary>
    [Serializable]
    public class oSurfaceGridOptions
    {
        public int recId { get; set; }
        public int surfaceId { get; set; }
        public int surfaceGridEditTypeId { get; set; }
        /// <summary>
        /// pagingCount starts at 0 and nothing here sets a minimum.
        /// </summary>
        public int pagingCount { get; set; }
        public int addAccessType { get; set; }
        public int editAccessType { get; set; }
        public int viewAccessType { get; set; }
        public int removeAccessType { get; set; }
        public int cloneAccessType { get; set; }
        public bool allowEdit { get; set; }
        public bool allowView { get; set; }
        public bool allowRemove { get; set; }
        public bool allowClone { get; set; }
        public bool allowFilter { get; set; }
        public bool showAggregate { get; set; }
        public bool showWizardStatus { get; set; }
        public bool isTabbed { get; set; }
        /// <summary>
        /// defaultSort starts as "", not null, so it can be tested with a plain length check.
        /// </summary>
        public string defaultSort { get; set; } = "";
    }

    [Serializable]
    public class oSurfaceGridAggregate
    {
        public int recId { get; set; }
        public int surfaceId { get; set; }
        public int surfaceFieldId { get; set; }
    }

    [Serializable]
    public class oSurfaceItemCode
    {
        public int recId { get; set; }
        public int userId { get; set; }
        public int lastUsed { get; set; }
        public string status { get; set; } = "";
    }
}
