// The framework's entities (rows of pal_Note, pal_NoteType, pal_Attachment).
using System;

namespace framework_business
{
    /// <summary>
    /// The int keys default to 0, and utils.ConvertDataTableToList also gives 0 for an empty-string
    /// cell, so 0 is what a missing id looks like here.
    /// </summary>
    [Serializable]
    public class oNote
    {
        public int recId { get; set; }
        public int moduleId { get; set; }
        public int typeId { get; set; }
        public int entityId { get; set; }
        public int userIdSaved { get; set; }
        public string title { get; set; } = "";
        public string caption { get; set; } = "";
        public string fieldName { get; set; } = "";
        public string customValue { get; set; } = "";
        /// <summary>
        /// 1900-01-01 is the same date utils.formatStringToDate returns for empty or unreadable
        /// text, so both paths mark an unset date the same way.
        /// </summary>
        public DateTime dateSaved { get; set; } = new DateTime(1900, 1, 1);
        public bool isActive { get; set; }
    }

    [Serializable]
    public class oNoteType
    {
        public int recId { get; set; }
        public string customItem { get; set; } = "";
    }

    [Serializable]
    public class oAttachment
    {
        public int recId { get; set; }
        public int moduleId { get; set; }
        public int typeId { get; set; }
        public int entityId { get; set; }
        public int userIdSaved { get; set; }
        public int userIdUpdated { get; set; }
        public string fieldName { get; set; } = "";
        public string display { get; set; } = "";
        public string fileName { get; set; } = "";
        public string folderName { get; set; } = "";
        public string sourcePath { get; set; } = "";
        public DateTime dateSaved { get; set; } = new DateTime(1900, 1, 1);
        /// <summary>
        /// Both dates of an attachment start at 1900-01-01, and a DBNull column leaves that value
        /// in place, so check for it before showing or comparing dates.
        /// </summary>
        public DateTime dateUpdated { get; set; } = new DateTime(1900, 1, 1);
        public bool isActive { get; set; }
    }
}
