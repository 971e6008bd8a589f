// The framework's enums; the numbers are those stored in the rows (field types, modules, note types, actions ...).
namespace framework_business
{
    /// <summary>
    /// Nested inside pNums, so these enums are reached as pNums.X and do not clash with the
    /// top-level enums of the same names in framework_business.
    /// </summary>
    public static class pNums
    {
        /// <summary>
        /// Many names share one number, so an int cast to FieldType maps back to the same value
        /// whatever spelling was meant. ToString on a shared value returns one of its names with no
        /// defined choice, so compare enum values or numbers, never names. Names that differ only
        /// in case are each defined separately, so a case-sensitive Enum.Parse of any of these
        /// spellings succeeds. A number with no name casts without error and is simply unnamed.
        /// </summary>
        public enum FieldType
        {
            Tab = 1, TabControl = 1, TabStrip = 1, sectionHeader = 1, TabStripChild = 2, Char = 3, InputControl = 3, Letters = 3, Name = 3, ShortText = 3,
            String = 3, TEXTBOX = 3, TextBox = 3, TextField = 3, Textbox = 3, textBox = 3, textbox = 3, Int = 4, Integer = 4, NUMBER = 4, Number = 4,
            NumberField = 4, NumberInt = 4, NumberTextbox = 4, Numbers = 4, Numeric = 4, number = 4, numeric = 4, CURRENCY = 5, Currency = 5, CurrencyTextbox = 5,
            Decimal = 5, Decimals = 5, MoneyField = 5, NumberDecimal = 5, NumericValue = 5, TextBoxDecimal = 5, currency = 5, money = 5, textboxCurrency = 5,
            DROPDOWN = 6, DropDown = 6, Dropdown = 6, LookupField = 6, LookupWCookies = 6, MultipleDropDown = 6, SelectList = 6, dropDownList = 6, dropdown = 6,
            CALENDAR = 7, Date = 7, DateField = 7, DateOnly = 7, DatePicker = 7, MaskControlDate = 7, TextBoxDate = 7, calendar = 7, date = 7,
            dateTextValidation = 7, Boolean = 8, CHECKBOX = 8, CheckBox = 8, Checkbox = 8, CheckboxField = 8, SingleCheckBox = 8, checkBox = 8, checkbox = 8,
            RadioButtonList = 9, SelectRadio = 9, radioButton = 9, radioButtonList = 9, Children = 11, Grid = 11, RelationControl = 11, Surface = 11,
            SurfaceControl = 11, PARAGRAPH = 12, FILEBROWSER = 14, UploadAttachment = 14, IMAGE = 17, Image = 17, ImageUpload = 17, Photo = 17, UploadImage = 17,
            image = 17, StaticHTML = 18, subSurface = 18, CharTextArea = 20, HtmlEditor_WithPlugInButtons = 20, LongText = 20, TEXTAREA = 20, TextArea = 20,
            TextAreaEditor = 20, textarea = 20, Note = 21, NoteTitleLabel = 21, PatientName = 21, composite = 24, Address = 25, AddressField = 25,
            CheckBoxListText = 25, address = 25, multiple_TextBox = 25, multitext = 25, CHECKBOXLIST = 26, CheckBoxList = 26, CheckListField = 26,
            MultiCheckboxQuestions = 26, MultipleCheckBox = 26, MultipleSelectCheckboxes = 26, checkBoxList = 26, checkbox_list = 26, multiCheckBox = 26,
            multiple_CheckBox = 26, CheckBoxGroup = 28, Control = 28, checkboxGroup = 28, childDataShoppingList = 28, CalculateField = 29, Calculated = 29,
            Calculation = 29, TEXTREADONLY = 29, TextBoxLabel = 29, displayText = 29, labelDyn = 29, LISTBOX = 30, ListBox = 30, LookupMulti = 30,
            MultiSelectList = 30, MultipleLookup = 30, MultipleSelectQueryOptionListBox = 30, listBox = 30, listbox = 30, Attachment = 100, AutoNumber = 101,
            Blank = 102, Bulleted = 103, Button = 104, button = 104, CONTROLUPDATE = 105, Carousel = 106, Code = 107, Compound = 108, ConfirmPassword = 109,
            DeliveryType = 110, Diary = 111, DocPage = 112, Dummy = 113, EmailField = 114, ExpandingTextbox = 115, ExternalProcedure = 116, File = 117, file = 117,
            FormSection = 118, GroupShow = 119, HIDDEN = 120, Hidden = 120, HTML = 121, html = 121, HTMLLabel = 122, HTMLTag = 123, Header = 124, Heading = 125,
            heading = 125, HiddenField = 126, HotSpotText = 127, HtmlText = 128, Hyperlink = 129, InfoIcon = 130, LINK = 131, Link = 131, LabelHeading = 132,
            LabelHeading2 = 133, LinkedSurface = 134, List = 135, MultiFileField = 136, MultiSelectGroup = 137, Nested = 138, NextPagingButton = 139,
            PageBreak = 140, Panel = 141, Phone = 142, PhoneNumber = 143, Plain_Text = 144, RelationalSurface = 145, ReportPage = 146, Section = 147,
            SignaturePad_CaptureSignature = 148, Site = 149, SmartSearch = 150, StaffList = 151, StudentList = 152, SurgeonName = 153, Table = 154,
            TableData = 155, Time = 156, time = 156, TimeField = 157, ValueSlider = 158, Video = 159, WebService = 160, age = 161, barCode = 162,
            displayHref = 163, editorScript = 164, editorScriptTemplateId = 165, editorTemplator = 166, email = 167, logo = 168, relationalList = 169,
            relationalLookUp = 170, seperator = 171, spacer = 172, span = 173, specTemplate = 174, subHeading = 175, textboxTime = 176, toggle = 177,
            webParts = 178, xSchemaEntity = 179, xSchemaEntityViewer = 180, DateTime = 181, calculatedCurrency = 182, LookupLocation = 183,
            DropDownSelectLookup = 184, Text = 185, text = 185, HTMLTextArea = 186, droplink = 187, Lookup = 188, lookup = 188, RichText = 189, richtext = 189,
            SingleCheckBoxControl = 190, StringArray = 191, InputControlLookupView = 192, MultipleSelectQueryCheckboxes = 193,
            MultipleSelectCheckboxesWithReasons = 194, checkbox_inline = 195, RADIO = 196, Radio = 196, radio = 196, Label = 197, label = 197, corporateList = 198,
            dateText = 199, dateOfBirth = 200, textBoxValidation = 201, MultiSelect = 202, multiselect = 202, CheckboxLookup = 203, FileUpload = 204,
            fileupload = 204
        }
        /// <summary>
        /// These small enums define only the members listed, and several repeat a number under
        /// other names. Casting a stored number that is not listed gives an unnamed value rather
        /// than an exception.
        /// </summary>
        public enum ActionType { ExamNumber = 4 }
        public enum AttachmentType { image = 1, File = 2, file = 2, Note = 3 }
        public enum DateType { Year = 3 }
        public enum DateTypes { UserEntered = 1 }
        public enum GridEditor { Tab = 5 }
        /// <summary>
        /// Surface and SurfaceForm share 10, and BodyMap and SurfaceDrawing share 38, so each pair
        /// is interchangeable in comparisons.
        /// </summary>
        public enum Module { Surface = 10, SurfaceForm = 10, SurfaceNoteAttachment = 17, BodyMap = 38, SurfaceDrawing = 38, Note = 40, File = 41, AttachmentNotes = 42 }
        public enum NoteType { General = 1, general = 1, SurfaceItemEdit = 5, System = 6 }
        public enum PatientType { OPD = 1, IPD = 2 }
        /// <summary>
        /// Calculation and Arithmetic both equal 1, and Code, StoreValueInCookie and Procedure all
        /// equal 4. A switch over this enum can therefore use only one name per number, or the case
        /// labels would be duplicates.
        /// </summary>
        public enum SurfaceActionType { Calculation = 1, Arithmetic = 1, Visibility = 3, Code = 4, StoreValueInCookie = 4, Procedure = 4, Aggregation = 6 }
        public enum SurfaceActionTypes { Calculate = 1, AggregateData = 6 }
        public enum SurfaceDateType { DateYear = 3, YEAR = 3, yearOnly = 3, MONTH = 2, monthAndYear = 2 }
        public enum SurfaceEditType { Batch = 3 }
        /// <summary>
        /// pal_notes (21) is the field type BindSurfaceNotes filters on; it has the same number as
        /// FieldType.Note.
        /// </summary>
        public enum SurfaceFieldType { Tab = 1, file_upload = 14, pal_notes = 21, Standard = 28 }
        /// <summary>
        /// EditSurface and EditChild branch on this enum. 1 opens the form, 2 edits one row inline,
        /// 3 edits the whole grid inline, and 4 has no branch of its own in either method.
        /// </summary>
        public enum SurfaceGridEditType { Form = 1, NavigateEntireForm = 1, Unique_Form = 1, GridRow = 2, InlineCurrentRow = 2, Edit_Row_In_Grid = 2, Grid = 3, InlineEntireGrid = 3, Always_Show_Form_In_Grid = 3, ChildApp = 4, SEMI_AUTOMATIC = 4 }
        /// <summary>
        /// SurfaceUser, Registered and patient are all 1, so a user of type 1 compares equal to any
        /// of them.
        /// </summary>
        public enum UserType { SurfaceUser = 1, Registered = 1, patient = 1, Medic = 2, Researcher = 3, Developer = 4 }
    }
}
