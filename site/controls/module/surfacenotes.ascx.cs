using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

// Notes of a surface item (the item of the last ReloadControl; general oNote rows of module SurfaceForm, entity = item), newest first, each with its files (module SurfaceNoteAttachment); an entry box adds one on save, filed under the field's name.
public partial class controls_module_surfacenotes : UserControl
{
    protected UpdatePanel upNotes;
    protected Repeater rptNotes;
    protected Label lblNoNotes;
    protected Panel pnlNewNote;
    protected TextBox txtNewNote;

    /// <summary>When set, only the notes the current user wrote are listed.</summary>
    public bool Confidential
    {
        get { return ViewState["confidential"] != null && (bool)ViewState["confidential"]; }
        set { ViewState["confidential"] = value; }
    }

    public void ReloadControl(oSurfaceFieldData data)
    {
        ReloadControl(data, false, true);
    }

    /// <summary>The view's copies are named {field}View and show read-only.</summary>
    public void ReloadControl(oSurfaceFieldData data, bool alternateView)
    {
        ReloadControl(data, alternateView, ID != null && ID.EndsWith("View"));
    }

    public void ReloadControl(oSurfaceFieldData data, bool alternateView, bool isView)
    {
        pnlNewNote.Visible = !isView;
        ViewState["itemId"] = data.surfaceItemId;
        // Mono's UpdatePanel throws when a nested panel is updated with its parent, so only a control outside other panels updates its own.
        Control p = Parent;
        while (p != null && !(p is UpdatePanel)) p = p.Parent;
        if (p == null) upNotes.Update();
    }

    public void SaveControlData(ref oSurfaceFieldData data)
    {
        string text = txtNewNote.Text.Trim();
        string fieldName = FieldName(data.surfaceFieldID);
        if (text != "" && data.surfaceItemId > 0)
        {
            oUser user = handler.ReturnUser();
            oNote note = new oNote();
            note.moduleId = (int)pNums.Module.SurfaceForm;
            note.typeId = (int)pNums.NoteType.general;
            note.entityId = data.surfaceItemId;
            note.fieldName = fieldName;
            note.title = user.name + " (" + utils.fixDate(DateTime.Now) + ")";
            note.caption = HttpUtility.HtmlEncode(text).Replace("\n", "<br />");
            note.dateSaved = DateTime.Now;
            note.userIdSaved = user.recId;
            note.isActive = true;
            note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);
            data.surfaceFieldValueChar = text;
            txtNewNote.Text = "";
        }
        ViewState["itemId"] = data.surfaceItemId;
    }

    // Bound on every request, so a note saved by the page (the add-note modal) is listed at once.
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        if (ViewState["itemId"] != null && (int)ViewState["itemId"] > 0) BindNotes((int)ViewState["itemId"]);
    }

    private static string FieldName(int fieldId)
    {
        foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", fieldId.ToString(), "", "pal_", false))
            return field.surfaceFieldName;
        return "";
    }

    private void BindNotes(int itemId)
    {
        var notes = xData.GetTypedByCriteriaSpecific("recId", typeof(oNote), "moduleId,entityId,typeId", ((int)pNums.Module.SurfaceForm) + "," + itemId + "," + (int)pNums.NoteType.general, "", "pal_", false)
            .OfType<oNote>()
            .Where(n => n.isActive)
            .OrderByDescending(n => n.dateSaved).ThenByDescending(n => n.recId)
            .ToList();
        if (Confidential)
        {
            int userId = handler.ReturnUser().recId;
            notes = notes.Where(n => n.userIdSaved == userId).ToList();
        }
        rptNotes.DataSource = notes;
        rptNotes.DataBind();
        lblNoNotes.Visible = notes.Count == 0;
    }

    protected string NoteFiles(object noteId)
    {
        string links = "";
        foreach (oAttachment a in xData.GetTypedByCriteriaSpecific("recId", typeof(oAttachment), "moduleId,entityId", (int)pNums.Module.SurfaceNoteAttachment + "," + noteId, "", "pal_", false))
            links += "<a class=\"list-group-item\" target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode(controls_admin_attachments.FileUrl(this, a)) + "\">" + HttpUtility.HtmlEncode(a.display) + "</a>";
        return links == "" ? "" : "<div class=\"list-group\">" + links + "</div>";
    }
}
