/*
 * Renders and manages per-field notes and file attachments on a configurable surface form. Active
 * fields of the notes and file-upload types are matched to "fNotes"/"vNotes" and
 * "fAttachments"/"vAttachments" containers in pnlSurfaceForm, which are filled with HTML built
 * from oNote and oAttachment records. Click handlers store the pressed button's ID in hidden
 * fields and open modals, and the upload and save handlers then write records keyed by module,
 * entity and that field name. An unsaved item is stored first, and ViewState["newNote"] carries a
 * note created by an upload until the note is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using framework_library;
using framework_business;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Text;
using Telerik.Web.UI;
using System.Configuration;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

public partial class controls_surface_custom_SurgicalNotes_form : ISurfaceBase
{
    /// <summary>
    /// Reloads the "notes" child control for the clicked field and item, then opens this app's
    /// notes modal; nothing happens unless a non-zero item id is found.
    /// </summary>
    protected void btnNotes_Click(object sender, EventArgs e)
    {
        //this is the glue needed to make the custom data collection and other operations occur.
        if (SurfaceApp != null)
        {
            oSurfaceFieldData fieldData = new oSurfaceFieldData();
            int _itemId = 0;
            int _fieldDataId = 0;
            // The field id is read from the link's ID after this prefix, e.g. ID "lnkNote_42"
            // gives 42; a non-numeric suffix leaves 0 through TryParse.
            string _idPrefix = "lnkNote_";
            // This is an exact type match, so any other sender leaves both ids at 0 and only the
            // fallback below can supply an item id.
            if (sender.GetType() == typeof(LinkButton))
            {
                // CommandArgument carries the item id; an empty or non-numeric argument leaves 0.
                int.TryParse(((LinkButton)sender).CommandArgument, out _itemId);
                int.TryParse(((LinkButton)sender).ID.Substring(_idPrefix.Length), out _fieldDataId);
            }

            // Falls back to the form's current item when the link supplied none, e.g. argument ""
            // with SurfaceAppItemId 17 gives 17; if both are 0 the modal is not opened.
            if (_itemId == 0)
            {
                if (SurfaceAppItemId > 0)
                    _itemId = SurfaceAppItemId;
            }

            // Fills the field, item and surface ids on the new record that the notes control is
            // reloaded with.
            if (fieldData.surfaceFieldID == 0)
            {
                fieldData.surfaceFieldID = _fieldDataId;
                fieldData.surfaceItemId = _itemId;
                fieldData.surfaceId = SurfaceApp.recId;
            }

            if (_itemId > 0)
            {
                // dynamic lets ReloadControl be called without a shared interface, but the call is
                // bound at run time, so a control without a matching
                // ReloadControl(oSurfaceFieldData) throws here.
                dynamic ctrl = FindControl("notes");
                if (ctrl != null)
                {
                    ctrl.ReloadControl(fieldData);
                    // The modal id includes the app name, so each surface form on a page opens its
                    // own modal; the key keeps the script to one registration per request.
                    ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(),
                                    "myNotesModal",
                                    "$('#modNotes" + SurfaceApp.name + "').modal();", true);
                }
            }
        }
    }

    /// <summary>
    /// Opens the files modal for the item behind the clicked link, handing the context to the
    /// "files" control through session keys.
    /// </summary>
    protected void btnAttachments_Click(object sender, EventArgs e)
    {
        if (SurfaceApp != null)
        {
            int _itemId = 0;
            string _onClickAction = String.Empty;
            if (sender.GetType() == typeof(LinkButton))
            {
                int.TryParse(((LinkButton)sender).CommandArgument, out _itemId);
                // The link ID is kept as the field name, so the files control gets the same value
                // the add-file flow uses as fieldName.
                _onClickAction = ((LinkButton)sender).ID;
            }

            if (_itemId == 0)
            {
                if (SurfaceAppItemId > 0)
                    _itemId = SurfaceAppItemId;
            }

            if (_itemId > 0)
            {
                // These three session values are set before ReloadControl, so they are in place
                // when the files control rebuilds; they stay in session after this request.
                Session["moduleId"] = (int)framework_business.pNums.Module.SurfaceForm;
                Session["entityId"] = _itemId;
                Session["fieldNameFile"] = _onClickAction;

                // Cast to IControlBase rather than dynamic, so the control found under "files"
                // must implement that interface or the cast throws.
                IControlBase _files = (IControlBase)FindControl("files");
                _files.ReloadControl();
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(),
                                "myModalFiles",
                                "$('#modFiles" + SurfaceApp.name + "').modal();", true);
            }
        }
    }
    /// <summary>
    /// Refills each notes container for the given item: edit mode looks up field name + "fNotes",
    /// view mode field name + "vNotes"; fields without a matching container are skipped.
    /// </summary>
    private void BindSurfaceNotes(int itemId, bool isView)
    {
        try
        {
            // Criteria pair by position with the comma-separated values: surfaceId = this app,
            // isActive = 1, surfaceFieldTypeId = the notes type, ordered by sequence.
            ArrayList list =
                xData.GetTypedByCriteriaSpecific(
                "recId",
                typeof(oSurfaceField),
                "surfaceId,isActive,surfaceFieldTypeId",
                SurfaceApp.recId.ToString() + ",1," + ((int)pNums.SurfaceFieldType.pal_notes).ToString(),
                "sequence", "pal_", false);
            foreach (oSurfaceField field in list)
            {
                if (!isView)
                {
                    HtmlGenericControl _c = (HtmlGenericControl)pnlSurfaceForm.FindControl(field.surfaceFieldName + "fNotes");
                    if (_c != null)
                        BindNotes(itemId, _c);
                }
                else
                {
                    HtmlGenericControl _c = (HtmlGenericControl)pnlSurfaceForm.FindControl(field.surfaceFieldName + "vNotes");
                    if(_c != null)
                        BindNotes(itemId, _c);
                }
            }
        }
        catch (Exception ex)
        {
            // Redirect with false does not end the response, so the rest of the page life cycle
            // still runs before the browser follows it.
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);

            Response.Redirect("/error", false);
        }
    }
    /// <summary>
    /// Same walk as BindSurfaceNotes over file-upload fields and their
    /// "fAttachments"/"vAttachments" containers, passing the field name so each container lists
    /// only that field's files.
    /// </summary>
    private void BindSurfaceAttachments(int itemId, bool isView)
    {
        try
        {
            ArrayList list =
                xData.GetTypedByCriteriaSpecific(
                "recId",
                typeof(oSurfaceField),
                "surfaceId,isActive,surfaceFieldTypeId",
                SurfaceApp.recId.ToString() + ",1," + ((int)pNums.SurfaceFieldType.file_upload).ToString(),
                "sequence", "pal_", false);
            foreach (oSurfaceField field in list)
            {
                if (!isView)
                {
                //add file
                    HtmlGenericControl _c = (HtmlGenericControl)pnlSurfaceForm.FindControl(field.surfaceFieldName + "fAttachments");
                    if (_c != null)
                        BindAttachments(itemId, _c, field.surfaceFieldName);
                }
                else
                {
                    //view file
                    HtmlGenericControl _c = (HtmlGenericControl)pnlSurfaceForm.FindControl(field.surfaceFieldName + "vAttachments");
                    if (_c != null)
                        BindAttachments(itemId, _c, field.surfaceFieldName);
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);

            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Returns an img src for a file: the server's associated icon for the path as a PNG data URI,
    /// or "/images/doc.png" when the icon isn't found or any exception is thrown, such as for a
    /// path that doesn't exist.
    /// </summary>
    private string GetFileTypeImage(string fileLocation)
    {
        string _image = "/images/doc.png";
        try
        {
            System.Drawing.Icon a = System.Drawing.Icon.ExtractAssociatedIcon(fileLocation);
            if (a != null)
            {
                System.Drawing.Image i = a.ToBitmap();
                byte[] _bytes = new byte[0];

                using (MemoryStream ms = new MemoryStream())
                {
                    // MemoryStream.ToArray still returns the written bytes after Close, so closing
                    // first does not lose the image.
                    i.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    ms.Close();
                    _bytes = ms.ToArray();
                }
                string base64Str = Convert.ToBase64String(_bytes);
                // The result has the form "data:image/png;base64," followed by the encoded bytes,
                // so the browser needs no separate request for the icon.
                _image = string.Format("data:image/png;base64,{0}", base64Str);
            }
        }
        catch { }

        return _image;
    }

    /// <summary>
    /// Replaces parentControl's HTML with a list-group of this field's attachments, newest first;
    /// files open in a new tab and images open the shared "#image-preview" modal through data
    /// attributes.
    /// </summary>
    private void BindAttachments(int itemId, HtmlGenericControl parentControl, string fieldName)
    {
        try
        {
            oSetup _setup = handler.ReturnSetup(false);

            StringBuilder _sb = new StringBuilder();

            // Filters on moduleId = SurfaceForm, entityId = itemId and fieldName, the same three
            // values radUpload_FileUploaded writes, so an upload only shows under the field whose
            // button started it.
            var dataTable = xData.GetDynamicByCriteriaSpecific("recId", typeof(oAttachment),
                       "moduleId,entityId,fieldName",
                       ((int)framework_business.pNums.Module.SurfaceForm).ToString() + "," + 
                                                            itemId.ToString() + "," + fieldName, "dateSaved DESC", "pal_", null, false);

            // With no rows nothing is appended, and the assignment at the end empties the
            // container.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                _sb.AppendLine("<div class=\"list-group\">");
                foreach (DataRow dr in dataTable.Rows)
                {
                    // One user lookup per row; the first match's name is used, and the name stays
                    // empty if none matches.
                    string _user = "";
                    //get the users name
                    foreach (ovUserShared _ovUser in xData.GetTypedByCriteriaSpecific("recId", typeof(ovUserShared),
                                                    "recId", dr["userIdSaved"].ToString(), "", "pal_", false))
                    { _user = _ovUser.name; break; }

                    // Caption shown in the image preview, in the form "(name - date)" with the
                    // date formatted by utils.fixDate.
                    string _info = "(" + _user + " - " + (utils.fixDate(dr["dateSaved"].ToString())) + ")";
                    string _fileLocation = "";
                    string _url = "";
                    string _content = "";

                    // typeId is compared as text because it comes from a DataRow; any type other
                    // than file is rendered as an image.
                    if (dr["typeId"].ToString() == ((int)pNums.AttachmentType.file).ToString())
                    {
                        // The physical path is only used to find the icon; the link itself uses
                        // the URL built from sourcePath.
                        _fileLocation = Server.MapPath("~/upload/" + dr["folderName"].ToString() + "/file/" + dr["fileName"].ToString());
                        _url = dr["sourcePath"].ToString() + "/upload/" + dr["folderName"].ToString() + "/file/" + dr["fileName"].ToString();
                        
                        // When the file isn't in the "file" subfolder, both paths drop every
                        // "/file" segment, e.g. "upload/surface/12/file/12_x.pdf" becomes
                        // "upload/surface/12/12_x.pdf".
                        if (!System.IO.File.Exists(_fileLocation))
                        {
                            _fileLocation = _fileLocation.Replace("/file", "");
                            _url = _url.Replace("/file", "");
                        }


                        // Display text is HTML-encoded; the URL and the icon source are inserted
                        // as they are.
                        _content = "<a class=\"list-group-item\" href=\"" + _url + "\" target=\"_blank\"><img  height=\"20px\" width=\"20px\" src=\"" + GetFileTypeImage(_fileLocation) + "\" />" + Server.HtmlEncode(dr["display"].ToString()) + " </a>";
                    }
                    else
                    {
                        _fileLocation = Server.MapPath("~/upload/" + dr["folderName"].ToString() + "/image/" + dr["fileName"].ToString());
                        _url = dr["sourcePath"].ToString() + "/upload/" + dr["folderName"].ToString() + "/image/" + dr["fileName"].ToString();
                        // Image links carry title, caption and image URL in data attributes for
                        // the preview modal, with href "#" so the click itself doesn't navigate.
                        _content = "<a class=\"palette-preview list-group-item\" href=\"#\" data-toggle=\"modal\" data-title=\"" + Server.HtmlEncode(dr["display"].ToString()) + "\" data-caption=\"" + _info + "\" data-target=\"#image-preview\" data-image=\"" + _url + "\"><img  height=\"20px\" width=\"20px\" src=\"" + GetFileTypeImage(_fileLocation) + "\" />" + Server.HtmlEncode(dr["display"].ToString()) + "</a>";
                    }

                    _sb.AppendLine(_content);
                }
                _sb.AppendLine("</div>");
            }

            // Assigned even when empty, so a field with no attachments shows nothing instead of
            // keeping earlier markup.
            parentControl.InnerHtml = _sb.ToString();
        }
        catch (Exception ex)
        {
            exception.HandleException("Task:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);

            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Renders the field's general notes as collapsible Bootstrap panels, newest first, with each
    /// note's own attachments listed inside its body.
    /// </summary>
    private void BindNotes(int itemId, HtmlGenericControl parentControl)
    {
        try
        {
            // Cleared first so a field with no notes ends up empty, since InnerHtml is only set
            // again when notes exist.
            parentControl.InnerHtml = "";
            ArrayList _notes = new ArrayList();
            string _fieldName = "";
            // Recovers the field name from the container ID: an ID containing "LabelfNotes" after
            // its first character loses that whole suffix, otherwise "fNotes" and "vNotes" are
            // removed, e.g. "DiagnosisfNotes" gives "Diagnosis".
            if (parentControl.ID.IndexOf("LabelfNotes") > 0)
                _fieldName = parentControl.ID.Replace("LabelfNotes", "");
            else
                _fieldName = parentControl.ID.Replace("fNotes", "").Replace("vNotes", "");

            // Matches notes written by btnSaveNote_Click and radUploadNotes_FileUploaded: module
            // SurfaceForm, this item, the general note type and the field name taken from
            // hfFieldNameNote.
            foreach (oNote _note in xData.GetTypedByCriteriaSpecific("recId", typeof(oNote),
                  "moduleId,entityId,typeId,fieldName",
                  ((int)pNums.Module.SurfaceForm).ToString() + "," +
                      itemId.ToString() + "," + ((int)pNums.NoteType.general).ToString() + "," + _fieldName, "", "pal_", false))
            {
                _notes.Add(_note);
            }

            if (_notes != null && _notes.Count > 0)
            {
                // Sorted in memory by dateSaved, because the query passes no order.
                oNote[] _allNotes =
                    _notes.OfType<oNote>()
                    .OrderByDescending(n => n.dateSaved).ToArray();
                StringBuilder _sb = new StringBuilder();
                bool _isFirst = true;

                foreach (oNote n in _allNotes)
                {
                    // The panel, toggle and body ids all use the note's recId, so "#tog" plus
                    // recId ties each heading link to its own body.
                    _sb.Append("<div style=\"margin-bottom:5px\" class=\"panel panel-success\" runat=\"server\" id=\"divfNote" + n.recId.ToString() + "\" > ");
                    _sb.AppendLine("<div style=\"padding:0px 0px 0px 5px\" class=\"panel-heading\">");
                    _sb.AppendLine(Server.HtmlEncode(n.title));
                    _sb.AppendLine("<a role=\"button\" data-toggle=\"collapse\" class=\"pull-right\" data-parent=\"#accordion\" ");
                    _sb.AppendLine(" href=\"#tog" + n.recId.ToString() + "\" aria-expanded=\"true\" aria-controls=\"tog" + n.recId.ToString() + "\">");
                    _sb.AppendLine("<span class=\"glyphicon glyphicon-resize-vertical\" aria-hidden=\"true\"></span>");
                    _sb.AppendLine("</a>");
                    _sb.AppendLine("</div>");
                    // Only the newest note starts expanded ("collapse in"); every older one starts
                    // collapsed.
                    if (_isFirst)
                    {
                        _sb.AppendLine("<div id=\"tog" + n.recId.ToString() + "\" class=\"panel-collapse collapse in\" role=\"tabpanel\" aria-labelledby=\"headingOne\">");
                        _isFirst = false;
                    }
                    else
                    {
                        _sb.AppendLine("<div id=\"tog" + n.recId.ToString() + "\" class=\"panel-collapse collapse\" role=\"tabpanel\" aria-labelledby=\"headingOne\">");
                    }

                    _sb.AppendLine("<div class=\"panel-body\">");
                    _sb.AppendLine("<div class=\"row\">"); //start row for each user logged note
                        _sb.AppendLine("<div class=\"col-md-12\">"); //start column wrapper for both notes and icons
                            _sb.AppendLine("<div class=\"form-horizontal\">"); // this divider was added to get rid of the weird padding on the left & right sides which made it impossibe int get the display:inline alignment.
                                _sb.AppendLine("<div class=\"row\">");
                                    // The custom row appears only when customValue isn't the empty
                                    // string, labelled with the customItem of each note type whose
                                    // recId equals the note's typeId.
                                    if (n.customValue != string.Empty)
                                    {
                                        _sb.AppendLine("<div style=\"padding:0px 0px 0px 10px\">");
                                        foreach (oNoteType _type in xData.GetTypedByCriteriaSpecific("recId", typeof(oNoteType),
                                                            "recId", n.typeId.ToString(), "", "pal_", false))
                                        {
                                            _sb.AppendLine("<b>" + _type.customItem + ": ");
                                        }
                                        _sb.AppendLine(Server.HtmlEncode(n.customValue) + "</b></div>");
                                    }

                                    // The caption comes from the rich text editor as HTML, so it
                                    // is sanitized to keep allowed formatting, while the title and
                                    // custom value are encoded instead.
                                    _sb.AppendLine("<div style=\"padding:0px 0px 0px 10px\">" + new Ganss.Xss.HtmlSanitizer().Sanitize(n.caption) + "</div>");
                                    //before rendering out the notes div, look for attachments that belong to these notes.
                                    ArrayList _noteAttachmentAr = xData.GetTypedByCriteriaSpecific("recId", typeof(oAttachment),
                                        "moduleId,entityId", ((int)pNums.Module.SurfaceNoteAttachment).ToString() + "," + n.recId.ToString(), "", "pal_", false);

                                    #region render note attachments

                                    // Note attachments are those radUploadNotes_FileUploaded saves
                                    // under module SurfaceNoteAttachment with entityId equal to
                                    // this note's recId; the rendering repeats BindAttachments
                                    // using typed fields instead of DataRow values.
                                    if (_noteAttachmentAr.Count > 0) // notes may not have attachments.
                                    {
                                        _sb.AppendLine("<div class=\"list-group\">");
                                        foreach (oAttachment _oAtt in _noteAttachmentAr)
                                        {
                                            string _user = "";
                                            //get the users name
                                            foreach (ovUserShared _ovUser in xData.GetTypedByCriteriaSpecific("recId", typeof(ovUserShared),
                                                "recId", _oAtt.userIdSaved.ToString(), "", "pal_", false))
                                            { _user = _ovUser.name; break; }

                                            // utils.fixDate is given the saved date directly here,
                                            // whereas BindAttachments passes the row value as a
                                            // string.
                                            string _info = "(" + _user + " - " + (utils.fixDate(_oAtt.dateSaved)) + ")";
                                            string _fileLocation = ""; //full server path to the file name
                                            string _url = ""; //the full url to the file name
                                            string _content = ""; //the display for the given link.

                                            // Same file/image split as BindAttachments: only the
                                            // file type gets a new-tab link, anything else the
                                            // preview modal.
                                            if (_oAtt.typeId == ((int)pNums.AttachmentType.file))
                                            {
                                                _fileLocation = Server.MapPath("~/upload/" + _oAtt.folderName + "/file/" + _oAtt.fileName);
                                                _url = _oAtt.sourcePath + "/upload/" + _oAtt.folderName + "/file/" + _oAtt.fileName;
                                                // Same fallback as in BindAttachments: when the file
                                                // isn't under "file", every "/file" segment is
                                                // dropped from both paths.
                                                if (!System.IO.File.Exists(_fileLocation))
                                                {
                                                    _fileLocation = _fileLocation.Replace("/file", "");
                                                    _url = _url.Replace("/file", "");
                                                }
                                                _content = "<a class=\"list-group-item\" href=\"" + _url + "\" target=\"_blank\"><img  height=\"20px\" width=\"20px\" src=\"" + GetFileTypeImage(_fileLocation) + "\" />" + Server.HtmlEncode(_oAtt.display) + "</a>";
                                            }
                                            else
                                            {
                                                _fileLocation = Server.MapPath("~/upload/" + _oAtt.folderName + "/image/" + _oAtt.fileName);
                                                _url = _oAtt.sourcePath + "/upload/" + _oAtt.folderName + "/image/" + _oAtt.fileName;
                                                _content = "<a class=\"palette-preview list-group-item\" href=\"#\" data-toggle=\"modal\" data-title=\"" + Server.HtmlEncode(_oAtt.display) + "\" data-caption=\"" + _info + "\" data-target=\"#image-preview\" data-image=\"" + _url + "\"><img  height=\"20px\" width=\"20px\" src=\"" + GetFileTypeImage(_fileLocation) + "\" />" + Server.HtmlEncode(_oAtt.display) + "</a>";
                                            }

                                            _sb.AppendLine(_content);
                                        }
                                        _sb.AppendLine("</div>");
                                    }
                                    #endregion
                                // These seven closing tags match, in reverse, the row,
                                // form-horizontal, column, row, panel-body, collapse and panel
                                // divs opened above; changing that structure needs this count kept
                                // in step.
                                _sb.AppendLine("</div>");
                            _sb.AppendLine("</div>");
                        _sb.AppendLine("</div>"); //close out the column wrapper 
                    _sb.AppendLine("</div>");
                    _sb.AppendLine("</div>");
                    _sb.AppendLine("</div>");
                    _sb.AppendLine("</div>");
                }
                
                // Only assigned when notes exist; otherwise the value cleared at the start stays.
                parentControl.InnerHtml = _sb.ToString();
            }

        }
        catch (Exception ex)
        {
            exception.HandleException("Task:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);

            Response.Redirect("/error", false);
        }
    }

    #region Attachments

    /// <summary>
    /// Remembers which field's add-file button was clicked and opens this app's add-file modal.
    /// </summary>
    protected void btnfAddFile_Click(object sender, EventArgs e)
    {
        string _onClickAction = ((LinkButton)sender).ID;
        // The hidden field keeps the button ID across the upload postback; radUpload_FileUploaded
        // writes it as fieldName and BindAttachments matches it against surfaceFieldName, so the
        // two must agree.
        hfFieldNameFile.Value = _onClickAction;

        // Both child-modal containers are scrolled to the top so the new modal is in view; a
        // container not on the page is just an empty jQuery selection.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(),
                                                "myfFileModalScroll",
                                                " $(\"#modChildApp\").scrollTop(0);", true);

        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(),
                                                "myfFileModalScrollSub",
                                                " $(\"#modChildAppSub\").scrollTop(0);", true);

        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(),
                                                "myfFileModal",
                                                "$('#modAddFile" + SurfaceApp.name + "').modal();", true);

        // Refreshes the add-file update panel so the new hidden field value reaches the client in
        // a partial postback.
        upAddFile.Update();
    }

    /// <summary>
    /// Works like btnfAddFile_Click for notes, first clearing the editor, custom label and custom
    /// panel so each new note starts empty.
    /// </summary>
    protected void btnfAddNotes_Click(object sender, EventArgs e)
    {
        //reset the new notes pane
        lblNoteTypeCustom.Text = string.Empty;
        divNoteCustom.Visible = false;
        radNewNote.Content = "";

        string _onClickAction = ((LinkButton)sender).ID;
        // Becomes the note's fieldName in btnSaveNote_Click and radUploadNotes_FileUploaded, which
        // BindNotes matches against the name taken from the container ID.
        hfFieldNameNote.Value = _onClickAction;

        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(),
                                                "myfNoteModalScroll",
                                                " $(\"#modChildApp\").scrollTop(0);", true);

        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(),
                                                "myfNoteModalScrollSub",
                                                " $(\"#modChildAppSub\").scrollTop(0);", true);

        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(),
                                                "myfNoteModal",
                                                "$('#modAddNote" + SurfaceApp.name + "').modal();", true);

        // Refreshes the add-note update panel so the cleared editor and the new hidden field value
        // reach the client.
        upAddNote.Update();
    }

    /// <summary>
    /// Stores one uploaded file for the current field: makes sure the item exists, builds an
    /// oAttachment, writes the file to disk, then inserts or updates the record.
    /// </summary>
    protected void radUpload_FileUploaded(object sender, FileUploadedEventArgs e)
    {
        oAttachment _oItem = new oAttachment();
        try
        {
            oUser _user = new oUser();
            // Without a logged-in user nothing is stored and the browser shows an alert.
            if (utils.verifySession("user"))
                _user = (oUser)Session["user"];
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "userAlert", "alert('No user login detected. Operation aborted.');", true);
                return;
            }

            // An unsaved item has id 0; it is saved first so the attachment can point at it, and
            // if that save returns false the upload is dropped.
            if (SurfaceAppItemId == 0)
            {
                //this will trigger a save of the surface item
                if (!PerformSave(false, false, false))
                    return;
            }

            int _itemId = SurfaceAppItemId;

            _oItem.entityId = _itemId;
            _oItem.fieldName = hfFieldNameFile.Value;
            _oItem.moduleId = ((int)framework_business.pNums.Module.SurfaceForm);
            _oItem.isActive = true;
            // ContentType picks the type, e.g. "image/jpeg" becomes an image and "application/pdf"
            // a file.
            _oItem.typeId = e.File.ContentType.StartsWith("image") ? ((int)framework_business.pNums.AttachmentType.image) : ((int)framework_business.pNums.AttachmentType.file);

            // Files live under surface/ plus the item id, e.g. item 12 gives "surface/12", the
            // folderName read back when links are built.
            string folder = "surface/";
            folder += _itemId.ToString();
            _oItem.folderName = folder;

            int _userId = _user.recId;

            // Fills the updated stamps for an existing record and the saved stamps otherwise; the
            // list caption uses the saved pair.
            if (_oItem.recId > 0)
            {
                _oItem.userIdUpdated = _userId;
                _oItem.dateUpdated = DateTime.Now;
            }
            else
            {
                _oItem.userIdSaved = _userId;
                _oItem.dateSaved = DateTime.Now;
            }

            // display is the name without its last extension, and fileName is the item id, "_",
            // nine random characters and that extension, e.g. "scan.v2.pdf" on item 12 gives
            // display "scan.v2" and "12_" plus nine characters plus ".pdf", so same-named uploads
            // don't collide.
            _oItem.display = e.File.FileName.Remove(e.File.FileName.LastIndexOf("."));
            _oItem.fileName = _oItem.entityId.ToString() + "_" + utils.RandomString(9, true) + e.File.FileName.Substring(e.File.FileName.LastIndexOf("."));

            string img = Server.MapPath("~/upload/" + _oItem.folderName + "/image/");
            string thumb = Server.MapPath("~/upload/" + _oItem.folderName + "/thumb/");
            string temp = Server.MapPath("~/upload/" + _oItem.folderName + "/temp/");
            string file = Server.MapPath("~/upload/" + _oItem.folderName + "/file/");

            // All four subfolders are ensured for every upload, whatever its type.
            utils.validateFolder(img);
            utils.validateFolder(thumb);
            utils.validateFolder(temp);
            utils.validateFolder(file);

            // sourcePath is the base URL links are later built from, taken from app settings at
            // upload time.
            _oItem.sourcePath = ConfigurationManager.AppSettings["WebAddy"];
            if (_oItem.typeId == ((int)pNums.AttachmentType.image))
            {
                // Images are written to temp first; both the cropped thumbnail and the copy in the
                // image folder, which the list links point at, are made from that temp file.
                e.File.SaveAs(temp + _oItem.fileName);
                utils.ResizeCropImagePrecise(temp + _oItem.fileName, thumb, _oItem.fileName, 383, 264, false);
                utils.ResizeImage(temp + _oItem.fileName, img, _oItem.fileName, 400, true, true);
            }
            else
            {
                // Other files go straight into the file folder, the first place the list looks for
                // them.
                e.File.SaveAs(file + _oItem.fileName);
            }

            // In the insert branch the value returned by SaveTyped becomes the record's recId.
            if (_oItem.recId > 0)
            {
                //this is an update
                xData.UpdateTyped("recId", _oItem.recId.ToString(), typeof(oAttachment), _oItem, "pal_", false);
                utils.disposeSession("Attachment");
            }
            else
            {
                //this is a save
                _oItem.recId = xData.SaveTyped("recId", typeof(oAttachment), _oItem, "pal_", false);
            }

        }
        catch (Exception ex)
        {
            exception.HandleException("Attachments:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["attachment"], true);

            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// This event is fired from the parent App_Modal_Child.ascx this is a back door so i can bind the attachments
    /// while the form is showing again.
    /// </summary>
    protected void btnCloseFileModal_Click(object sender, EventArgs e)
    {
        // Rebinds only the edit-mode containers, and only once the item has an id.
        if (SurfaceAppItemId != 0)
        {
            BindSurfaceAttachments(SurfaceAppItemId, false);
            //this is the last event to fire and it will trigger postback after the modal is closed with the refreshed data.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "forceFileRefresh",
                                                "forcePostBack('" + pnlSurfaceForm.ClientID + "');", true);
        }
    }
    #endregion

    #region Notes
    /// <summary>
    /// Stores a file attached to a note that may not exist yet: the first upload creates the note
    /// from the editor's current content and caches it, and later uploads reuse the cached note.
    /// </summary>
    protected void radUploadNotes_FileUploaded(object sender, FileUploadedEventArgs e)
    {
        oAttachment _oItem = new oAttachment();
        try
        {
            oUser _user = new oUser();
            if (utils.verifySession("user"))
                _user = (oUser)Session["user"];
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "userAlert", "alert('No user login detected. Operation aborted.');", true);
                return;
            }

            //this is here if the user does not save the note, but adds the attachment - there is no note for this set of attachments
            oNote note = new oNote();
            int _itemId;
            // ViewState keeps the cached note across upload postbacks, so oNote must be
            // serializable for ViewState to hold it.
            if (ViewState["newNote"] == null)
            {
                // Same save-first rule as radUpload_FileUploaded: an item with id 0 is stored
                // before the note, and a failed save drops the upload.
                if (SurfaceAppItemId == 0)
                {
                    //this will trigger a save of the surface item
                    if (!PerformSave(false, false, false))
                        return;
                }

                _itemId = SurfaceAppItemId;
                note.caption = radNewNote.Content;
                note.dateSaved = DateTime.Now;
                note.entityId = _itemId;
                note.isActive = true;
                note.moduleId = (int)framework_business.pNums.Module.SurfaceForm;
                // The title is the user's name followed by the current date formatted by
                // utils.fixDate in brackets.
                note.title = _user.name + " (" + utils.fixDate(DateTime.Now) + ")";
                note.fieldName = hfFieldNameNote.Value;
                note.typeId = ((int)framework_business.pNums.NoteType.general);
                note.userIdSaved = _user.recId;
                // The custom value is looked up from the dropdown's selected text; with no
                // selection it keeps its default.
                if (ddNoteCustom.SelectedItem != null)
                    note.customValue = FindNoteCustomValue(ddNoteCustom.SelectedItem.Text);

                note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);
                // Cached so btnSaveNote_Click can tell that a note already exists and does not
                // store a second one.
                ViewState["newNote"] = note; // set the view state to this note for the remaining attachments
            }
            else
            {
                note = (oNote)ViewState["newNote"];
            }

            // The attachment belongs to the note, not the item: entityId is the note's recId and
            // the module is SurfaceNoteAttachment, which is what BindNotes queries for each note.
            _oItem.entityId = note.recId;
            _oItem.fieldName = hfFieldNameNote.Value;
            _oItem.moduleId = ((int)framework_business.pNums.Module.SurfaceNoteAttachment);
            _oItem.isActive = true;
            _oItem.typeId = e.File.ContentType.StartsWith("image") ? ((int)framework_business.pNums.AttachmentType.image) : ((int)framework_business.pNums.AttachmentType.file);

            string folder = "surface/";
            // The folder is still the item's, e.g. "surface/12", so note files sit beside the
            // field attachments.
            folder += SurfaceAppItem.recId.ToString();
            _oItem.folderName = folder;

            int _userId = _user.recId;

            if (_oItem.recId > 0)
            {
                _oItem.userIdUpdated = _userId;
                _oItem.dateUpdated = DateTime.Now;
            }
            else
            {
                _oItem.userIdSaved = _userId;
                _oItem.dateSaved = DateTime.Now;
            }

            _oItem.display = e.File.FileName.Remove(e.File.FileName.LastIndexOf("."));
            _oItem.fileName = _oItem.entityId.ToString() + "_" + utils.RandomString(9, true) + e.File.FileName.Substring(e.File.FileName.LastIndexOf("."));

            string img = Server.MapPath("~/upload/" + _oItem.folderName + "/image/");
            string thumb = Server.MapPath("~/upload/" + _oItem.folderName + "/thumb/");
            string temp = Server.MapPath("~/upload/" + _oItem.folderName + "/temp/");
            string file = Server.MapPath("~/upload/" + _oItem.folderName + "/file/");

            utils.validateFolder(img);
            utils.validateFolder(thumb);
            utils.validateFolder(temp);
            utils.validateFolder(file);

            _oItem.sourcePath = ConfigurationManager.AppSettings["WebAddy"];
            if (_oItem.typeId == ((int)pNums.AttachmentType.image))
            {
                e.File.SaveAs(temp + _oItem.fileName);
                // Here the image is resized into the image folder first and the thumbnail is
                // cropped from that resized copy, the opposite order to radUpload_FileUploaded.
                utils.ResizeImage(temp + _oItem.fileName, img, _oItem.fileName, 400, true);
                utils.ResizeCropImagePrecise(img + _oItem.fileName, thumb, _oItem.fileName, 383, 264, false);
            }
            else
            {
                e.File.SaveAs(file + _oItem.fileName);
            }

            if (_oItem.recId > 0)
            {
                //this is an update
                xData.UpdateTyped("recId", _oItem.recId.ToString(), typeof(oAttachment), _oItem, "pal_", false);
                utils.disposeSession("Attachment");
            }
            else
            {
                //this is a save
                _oItem.recId = xData.SaveTyped("recId", typeof(oAttachment), _oItem, "pal_", false);
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["attachment"], true);

            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Re-renders the edit-mode notes so anything stored while the modal was open is shown.
    /// </summary>
    protected void btnCancelNote_Click(object sender, EventArgs e)
    {
        if (SurfaceAppItemId != 0)
        {
            BindSurfaceNotes(SurfaceAppItemId, false);
        }
        
    }

    /// <summary>
    /// Stores the note from the editor unless an upload already created it, then rebinds the notes
    /// and forces a panel postback.
    /// </summary>
    protected void btnSaveNote_Click(object sender, EventArgs e)
    {
        try
        {
            oUser _user = new oUser();
            if (utils.verifySession("user"))
            {
                _user = (oUser)Session["user"];
            }
            else
            {

                // Without a session user it redirects home; false does not end the response, and
                // the return skips the rest of this handler.
                Response.Redirect("/home", false);
                return;
            }

            //this is here if the user has added an attachment and then attempted to save the note as a seperate process - there is a note here.
            if (ViewState["newNote"] == null)
            {
                // Same save-first rule: an item with id 0 is stored before the note, and a failed
                // save ends the handler.
                if (SurfaceAppItemId == 0)
                {
                    //this will trigger a save of the surface item
                    if (!PerformSave(false, false, false))
                        return;
                }

                int _itemId = SurfaceAppItemId;
                oNote note = new oNote();
                note.caption = radNewNote.Content;
                note.dateSaved = DateTime.Now;
                note.entityId = _itemId;
                note.isActive = true;
                note.moduleId = (int)framework_business.pNums.Module.SurfaceForm;
                note.title = _user.name + " (" + utils.fixDate(DateTime.Now) + ")";
                note.fieldName = hfFieldNameNote.Value;
                note.typeId = ((int)framework_business.pNums.NoteType.general);
                note.userIdSaved = _user.recId;
                // The custom value comes from the dropdown's selected text, as in the upload
                // handler; with no selection it keeps its default.
                if (ddNoteCustom.SelectedItem != null)
                    note.customValue = FindNoteCustomValue(ddNoteCustom.SelectedItem.Text);

                note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);
            }
            else
                ViewState["newNote"] = null;

            // When an upload already made the note, only the cache is cleared, so that note keeps
            // the caption the editor held at the first upload and the next upload starts a new
            // note.
            BindSurfaceNotes(SurfaceAppItemId, false);
            //this is the last event to fire and it will trigger postback after the modal is closed with the refreshed data.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "forceFileRefresh",
                                                "forcePostBack('" + pnlSurfaceForm.ClientID + "');", true);
        }

        catch (Exception ex)
        {
            exception.HandleException("Attachments:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["attachment"], true);

            Response.Redirect("/error", false);
        }
    }

    #endregion

    /// <summary>
    /// Shows or hides the inline design controls: the toolbar buttons and, for each active field,
    /// the edit, add, delete and move links and the inline panel, found by prefix plus field name;
    /// with the default false everything is hidden.
    /// </summary>
    private void EnableInlineButtons(bool show = false)
    {
        try
        {
            if (SurfaceApp != null)
            {
                btnNewField.Visible = show;
                btnManagePicklists.Visible = show;
                btnGrid.Visible = show;
                lblPipe1.Visible = show;
                lblPipe2.Visible = show;
                btnLookCat.Visible = show;

                // All active fields of any type are fetched, since any of them can carry inline
                // controls.
                ArrayList fields =
                xData.GetTypedByCriteriaSpecific(
                "recId",
                typeof(oSurfaceField),
                "surfaceId,isActive",
                SurfaceApp.recId.ToString() + ",1",
                "sequence", "pal_", false);
                foreach (oSurfaceField field in fields)
                {
                    // Each lookup is checked for null, so fields that lack one of these controls
                    // are skipped.
                    LinkButton _lnkEdit = (LinkButton)pnlSurfaceForm.FindControl("lnkInEd" + field.surfaceFieldName);
                    if (_lnkEdit != null)
                        _lnkEdit.Visible = show;

                    LinkButton _lnkAdd = (LinkButton)pnlSurfaceForm.FindControl("lnkInAd" + field.surfaceFieldName);
                    if (_lnkAdd != null)
                        _lnkAdd.Visible = show;

                    LinkButton _lnkDel = (LinkButton)pnlSurfaceForm.FindControl("lnkInDel" + field.surfaceFieldName);
                    if (_lnkDel != null)
                        _lnkDel.Visible = show;

                    HtmlAnchor _lnkMove = (HtmlAnchor)pnlSurfaceForm.FindControl("lnkInMove" + field.surfaceFieldName);
                    if (_lnkMove != null)
                        _lnkMove.Visible = show;

                    Panel _pnl = (Panel)pnlSurfaceForm.FindControl("pnlInline" + field.surfaceFieldName);
                    if (_pnl != null)
                        _pnl.Visible = show;
                }

                // The current app is stored under "InlineApp" on every call, whether the controls
                // are shown or hidden.
                Session["InlineApp"] = SurfaceApp;
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);

            Response.Redirect("/error", false);
        }
    }
}
