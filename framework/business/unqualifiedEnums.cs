// Enums that some src/ files name bare (reached through `using framework_business;`); numbers as the rows store them, as in pNums.
namespace framework_business
{
    public enum SurfaceModule { Surface = 10, Notes = 17 }
    public enum CRMNote { Note = 1 }
    public enum FileType { Image = 1, File = 2 }
    public enum SurfaceFieldType { Attachments = 14 }
    public enum UserType { User = 5 }
    public enum ModuleType { SurgicalNotes = 10 }
    public enum ActionType { pNum = 4 }
    public enum surfaceFieldTypeEnum { yesno = 8, note = 21 }
    public static class PageNums { public enum Section { surface } }
    public static class Surface { public enum FieldType { SurfaceControl = 11 } public enum GridEditType { EditAsForm = 3 } }
}
