/*
 * Code-behind for a surface view that renders and accepts notes and file attachments.
 * BindSurfaceAttachments finds each attachment field's container and has BindAttachments write an
 * HTML list into it, while BindNotes writes collapsible note panels, each with its own
 * attachments. The modal handlers remember which field was clicked in hidden fields. The upload
 * handlers and btnSaveNote_Click then use that field name to store files and notes through xData.
 * ViewState["newNote"] carries a note created during an upload so that later uploads and the save
 * click reuse it. Several ViewState-backed properties cache surface metadata and fall back to
 * fresh queries when nothing is cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.IO;
using Telerik.Web.UI;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_view : framework_business.ISurfaceBase
{
    private bool mailSent = false;

    #region Surface Primitives

    /// <summary>
    /// Looks up every active field of the current surface whose type is Attachments, in sequence
    /// order, and fills its matching container. The criteria values are one comma-joined string
    /// matched by position to the comma-joined column names, so
    /// "surfaceId,isActive,surfaceFieldTypeId" pairs with "&lt;id&gt;,1,&lt;type&gt;". Any failure
    /// is logged and the response is redirected to /error without ending it.
    /// </summary>
    private void BindSurfaceAttachments(int itemId, bool isView)
    {
        try {
            ArrayList aFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId", SurfaceApp.recId.ToString() + ",1," + ((int)SurfaceFieldType.Attachments).ToString(), "sequence", "pal_", false);

            foreach (oSurfaceField sfield in aFields)
            {
                // Containers follow the naming rule field name plus "vAttachments", so a field
                // named "Consent" is looked up as "ConsentvAttachments". Fields without such a
                // control inside pnlSurfaceView are skipped.
                HtmlGenericControl parentControl = (HtmlGenericControl)(pnlSurfaceView.FindControl(sfield.surfaceFieldName + "vAttachments"));
                if (parentControl != null)
                    BindAttachments(itemId, parentControl, sfield.surfaceFieldName);
            }
        } catch (Exception exc) { exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true); Response.Redirect("/error", false); }
    }

    /// <summary>
    /// Returns a 20px icon source for the attachment list. This is either the file's associated
    /// system icon as an inline PNG data URI or the default /images/doc.png.
    /// </summary>
    private string GetFileTypeImage(string fileLocation)
    {
        string image = @"/images/doc.png";
        // Any exception is swallowed and the default image is returned, for example when the path
        // does not exist.
        try {
            Icon ico = Icon.ExtractAssociatedIcon(fileLocation);
            if (ico != null)
            {
                System.Drawing.Image img = ico.ToBitmap();
                byte[] imageBytes = new byte[0];
                using (MemoryStream ms = new MemoryStream())
                {
                    // MemoryStream.ToArray still returns the buffer after Close, so reading the
                    // bytes after closing the stream is valid.
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    ms.Close();
                    imageBytes = ms.ToArray();
                }
                string base64String = Convert.ToBase64String(imageBytes);
                image = string.Format("data:image/png;base64,{0}", base64String);
            }
        }
        catch
        { }
        return image;
    }

    /// <summary>
    /// Renders the attachments stored for one field of one surface item as a Bootstrap list-group,
    /// newest first. The list is written into parentControl. When there are no attachments the
    /// container is set to an empty string, which clears anything rendered earlier.
    /// </summary>
    private void BindAttachments(int itemId, HtmlGenericControl parentControl, string fieldName)
    {
        try
        {
            oSetup set = handler.ReturnSetup();

            StringBuilder sb = new StringBuilder();
            // Attachments are keyed by module (Surface), the item id and the field name. The same
            // field name on another item therefore never shows here.
            ArrayList aAttachments = xData.GetTypedByCriteriaSpecific("recId", typeof(oAttachment), "moduleId,entityId,fieldName", ((int)SurfaceModule.Surface).ToString() + "," + itemId.ToString() + "," + fieldName, "dateSaved DESC", "pal_", false);

            if (aAttachments.Count > 0)
            {
                sb.AppendLine("<div class=\"list-group\">");

                foreach (oAttachment att in aAttachments)
                {
                    string userName = "";
                    // Only the first matching user record is used. If none is found, userName
                    // stays empty and the caption reads "( - date)".
                    foreach (ovUserShared user in xData.GetTypedByCriteriaSpecific("recId", typeof(ovUserShared), "recId", att.userIdSaved.ToString(), "", "pal_", false))
                    {
                        userName = user.name;
                        break;
                    }
                    // The caption, such as "(Jane Doe - <fixed date>)", is shown only by the image
                    // preview modal through data-caption.
                    string attachmentCaption = "(" + userName + " - " + utils.fixDate(att.dateSaved) + ")";
                    string filePath = "";
                    string webPath = "";
                    string attachmentElement = "";
                    switch (att.typeId)
                    {
                        // Files open in a new tab through a direct link built from the stored
                        // sourcePath, the folder and the file name.
                        case (int)FileType.File: //file
                            filePath = Server.MapPath("~/upload/" + att.folderName + "/file/" + att.fileName);
                            webPath = att.sourcePath+"/upload/" + att.folderName + "/file/" + att.fileName;
                            // When the file is not under the file subfolder, each "/file"
                            // substring is removed from both the physical and the web path before
                            // they are used.
                            if (!File.Exists(filePath))
                            {
                                filePath = filePath.Replace("/file", "");
                                webPath = webPath.Replace("/file", "");
                            }
                            // All user-supplied text is HTML- or attribute-encoded before it is
                            // concatenated into the markup.
                            attachmentElement = "<a class=\"list-group-item\" href=\"" + HttpUtility.HtmlAttributeEncode(webPath) + "\" target=\"_blank\"><img  height=\"20px\" width=\"20px\" src=\"" + GetFileTypeImage(filePath) + "\" />" + HttpUtility.HtmlEncode(att.display) + "</a>";
                            break;
                        // Any type other than File is treated as an image. Its link opens the
                        // #image-preview modal and passes the title, caption and image URL in data
                        // attributes instead of navigating.
                        default: //image
                            filePath = Server.MapPath("~/upload/" + att.folderName + "/image/" + att.fileName);
                            webPath = att.sourcePath+"/upload/" + att.folderName + "/image/" + att.fileName;
                            attachmentElement = "<a class=\"palette-preview list-group-item\" href=\"#\" data-toggle=\"modal\" data-title=\"" + HttpUtility.HtmlAttributeEncode(att.display) + "\" data-caption=\"" + HttpUtility.HtmlAttributeEncode(attachmentCaption) + "\" data-target=\"#image-preview\" data-image=\"" + HttpUtility.HtmlAttributeEncode(webPath) + "\"><img  height=\"20px\" width=\"20px\" src=\"" + GetFileTypeImage(filePath) + "\" />" + HttpUtility.HtmlEncode(att.display) + "</a>";
                            break;
                    }
                    sb.AppendLine(attachmentElement);
                }
                sb.AppendLine("</div>");
            }

            parentControl.InnerHtml = sb.ToString();
        }
        catch (Exception exc) { exception.HandleException("Task:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true); Response.Redirect("/error", false); }
    }

    /// <summary>
    /// Rebuilds the note panels for one field of a surface item. The container is cleared first, so
    /// it stays empty if there are no notes or the query returns nothing.
    /// </summary>
    protected override void BindNotes(int itemId, HtmlGenericControl parentControl)
    {
        try
        {
            parentControl.InnerHtml = "";
            ArrayList aNotes = new ArrayList();
            string tempId;
            // The field name comes from the container ID. An ID containing "LabelfNotes" after its
            // first character loses that suffix, so "DiagnosisLabelfNotes" gives "Diagnosis". Any
            // other ID loses "fNotes" and "vNotes", so "DiagnosisvNotes" also gives "Diagnosis".
            if (parentControl.ID.IndexOf("LabelfNotes") > 0)
            {
                tempId = parentControl.ID.Replace("LabelfNotes", "");
            }
            else
            {
                tempId = parentControl.ID.Replace("fNotes", "").Replace("vNotes", "");
            }
            // Only notes of type CRMNote.Note saved against this item and field are loaded.
            foreach (oNote anote in xData.GetTypedByCriteriaSpecific("recId", typeof(oNote), "moduleId,entityId,typeId,fieldName", ((int)SurfaceModule.Surface).ToString() + "," + itemId + "," + ((int)CRMNote.Note).ToString() + "," + tempId, "", "pal_", false))
            {
                aNotes.Add(anote);
            }
            if (aNotes == null || aNotes.Count <= 0)
                return;

            //Build a new list ordered by date desc
            oNote[] aNotes2 = aNotes.OfType<oNote>().OrderByDescending(n => n.dateSaved).ToArray();

            StringBuilder sb = new StringBuilder();
            bool firstOne = true;
            foreach (oNote f in aNotes2)
            {
                // Each note becomes a Bootstrap panel whose heading toggles a collapsible body
                // with id "tog" plus the note recId.
                sb.Append ("<div style=\"margin-bottom:5px\" class=\"panel panel-success\" runat=\"server\" id=\"divfNote" + f.recId.ToString() + "\" > ");
                sb.AppendLine("<div style=\"padding:0px 0px 0px 5px\" class=\"panel-heading\">");
                sb.AppendLine(HttpUtility.HtmlEncode(f.title));
                sb.AppendLine("<a role=\"button\" data-toggle=\"collapse\" class=\"pull-right\" data-parent=\"#accordion\" ");
                sb.AppendLine(" href=\"#tog" + f.recId.ToString() + "\" aria-expanded=\"true\" aria-controls=\"tog" + f.recId.ToString() + "\">");
                sb.AppendLine("<span class=\"glyphicon glyphicon-resize-vertical\" aria-hidden=\"true\"></span>");
                sb.AppendLine("</a>");
                sb.AppendLine("</div>");
                // Only the newest note renders expanded ("collapse in"); every older note starts
                // collapsed.
                if (firstOne)
                { 
                    sb.AppendLine("<div id=\"tog" + f.recId.ToString() + "\" class=\"panel-collapse collapse in\" role=\"tabpanel\" aria-labelledby=\"headingOne\">");
                    firstOne = false;
                }
                else
                {
                    sb.AppendLine("<div id=\"tog" + f.recId.ToString() + "\" class=\"panel-collapse collapse\" role=\"tabpanel\" aria-labelledby=\"headingOne\">");
                }
                sb.AppendLine("<div class=\"panel-body\">");
                sb.AppendLine("<div class=\"row\">");
                sb.AppendLine("<div class=\"col-md-12\">");
                sb.AppendLine("<div class=\"form-horizontal\">");
                sb.AppendLine("<div class=\"row\">");
                // When the note carries a custom value, it is prefixed with the customItem label
                // of the note type looked up by the note's typeId. Because the query above filters
                // on CRMNote.Note, that is the Note type's label.
                if (f.customValue!=string.Empty){
                    sb.AppendLine("<div style=\"padding:0px 0px 0px 10px\">");
                    foreach (oNoteType a in xData.GetTypedByCriteriaSpecific("recId", typeof(oNoteType), "recId", f.typeId.ToString(), "", "pal_", false))
                    {
                        sb.AppendLine("<b>" + HttpUtility.HtmlEncode(a.customItem) + ": ");
                    }
                    sb.AppendLine(HttpUtility.HtmlEncode(f.customValue)+"</b></div>");
                }
                    // The caption holds rich HTML from the editor, so it is passed through
                    // HtmlSanitizer rather than encoded, which keeps allowed formatting and strips
                    // disallowed markup.
                    sb.AppendLine("<div style=\"padding:0px 0px 0px 10px\">"+new Ganss.Xss.HtmlSanitizer().Sanitize(f.caption)+"</div>");
                    // Note attachments are keyed by the Notes module and the note's recId, not by
                    // the surface item or field.
                    ArrayList arrNAttachments = xData.GetTypedByCriteriaSpecific("recId", typeof(oAttachment), "moduleId,entityId", ((int)SurfaceModule.Notes).ToString() + "," + f.recId.ToString(), "", "pal_", false);

                    if (arrNAttachments.Count > 0)
                    {
                        sb.AppendLine("<div class=\"list-group\">");

                        foreach (oAttachment att in arrNAttachments)
                        {
                            string userName = "";
                            foreach (ovUserShared user in xData.GetTypedByCriteriaSpecific("recId", typeof(ovUserShared), "recId", att.userIdSaved.ToString(), "", "pal_", false))
                            {
                                userName = user.name;
                                break;
                            }
                            string attachmentCaption = "(" + userName + " - " + utils.fixDate(att.dateSaved) + ")";
                            string filePath = "";
                            string webPath = "";
                            string attachmentElement = "";
                            // Same file/image rendering as BindAttachments, including the fallback
                            // that drops "/file" from both paths.
                            switch (att.typeId)
                            {
                                case (int)FileType.File: //file
                                    filePath = Server.MapPath("~/upload/" + att.folderName + "/file/" + att.fileName);
                                    webPath = att.sourcePath+"/upload/" + att.folderName + "/file/" + att.fileName;
                                    if (!File.Exists(filePath))
                                    {
                                        filePath = filePath.Replace("/file", "");
                                        webPath = webPath.Replace("/file", "");
                                    }
                                    attachmentElement = "<a class=\"list-group-item\" href=\"" + HttpUtility.HtmlAttributeEncode(webPath) + "\" target=\"_blank\"><img  height=\"20px\" width=\"20px\" src=\"" + GetFileTypeImage(filePath) + "\" />" + HttpUtility.HtmlEncode(att.display) + "</a>";
                                    break;
                                default: //image
                                    filePath = Server.MapPath("~/upload/" + att.folderName + "/image/" + att.fileName);
                                    webPath = att.sourcePath+"/upload/" + att.folderName + "/image/" + att.fileName;
                                    attachmentElement = "<a class=\"palette-preview list-group-item\" href=\"#\" data-toggle=\"modal\" data-title=\"" + HttpUtility.HtmlAttributeEncode(att.display) + "\" data-caption=\"" + HttpUtility.HtmlAttributeEncode(attachmentCaption) + "\" data-target=\"#image-preview\" data-image=\"" + HttpUtility.HtmlAttributeEncode(webPath) + "\"><img  height=\"20px\" width=\"20px\" src=\"" + GetFileTypeImage(filePath) + "\" />" + HttpUtility.HtmlEncode(att.display) + "</a>";
                                    break;
                            }
                            sb.AppendLine(attachmentElement);
                        }
                        sb.AppendLine("</div>");
                    }
                // These seven closings balance the panel, collapse, body, row, column,
                // form-horizontal and inner row divs opened for the note.
                sb.AppendLine("</div>");
                sb.AppendLine("</div>");
                sb.AppendLine("</div>");
                sb.AppendLine("</div>");
                sb.AppendLine("</div>");
                sb.AppendLine("</div>");
                sb.AppendLine("</div>");
            }
            parentControl.InnerHtml = sb.ToString();
        }
        catch (Exception exc) { exception.HandleException("Task:", MethodInfo.GetCurrentMethod().Name, exc, Session["user"], true); Response.Redirect("/error", false); }
    }
    #endregion

    #region Surface EventHandlers

    #region FileModal

    /// <summary>
    /// Opens the add-file modal for the attachment field whose button was clicked. The button ID is
    /// stored in hfFieldNameFile, and radUpload_FileUploaded later saves it as the attachment's
    /// fieldName.
    /// </summary>
    protected void btnfAddFile_Click(object sender, EventArgs e)
    {
        string fieldName = ((LinkButton)sender).ID;
        hfFieldNameFile.Value = fieldName;
        // Both child modal containers are scrolled to the top before the file modal, named after
        // SurfaceApp.name, is shown.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myvFileModalScroll", " $(\"#modChildApp\").scrollTop(0);", true);
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myvFileModalScrollSub", " $(\"#modChildAppSub\").scrollTop(0);", true);
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myvFileModal", "$('#modAddFile" + SurfaceApp.name + "').modal();", true);
        // Refreshing the update panel sends the new hidden field value to the client so it returns
        // on the upload postback.
        upAddFile.Update();
    }

    /// <summary>
    /// Resets the note editor, the custom label and the custom section, then opens the add-note
    /// modal. The clicked button's ID is kept in hfFieldNameNote as the note's field name.
    /// </summary>
    protected void btnfAddNotes_Click(object sender, EventArgs e)
    {
        lblNoteTypeCustom.Text = string.Empty;
        divNoteCustom.Visible = false;
        radNewNote.Content = "";
        string fieldName = ((LinkButton)sender).ID;
        hfFieldNameNote.Value = fieldName; ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myfNoteModalScroll", " $(\"#modChildApp\").scrollTop(0);", true);
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myfNoteModalScrollSub", " $(\"#modChildAppSub\").scrollTop(0);", true);
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myfNoteModal", "$('#modAddNote" + SurfaceApp.name + "').modal();", true);
        upAddNote.Update();
    }

    /// <summary>
    /// Stores one uploaded file as an attachment of the current surface item under the field chosen
    /// in btnfAddFile_Click. Without a logged-in user, an alert is shown and nothing is saved. With
    /// no item id above zero, the file is ignored.
    /// </summary>
    protected void radUpload_FileUploaded(object sender, FileUploadedEventArgs e)
    {
        oAttachment attachment = new oAttachment();
        try
        {
            oUser user = new oUser();

            if (utils.verifySession("user"))
                user = (oUser)Session["user"];
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "userAlert", "alert('No user login detected. Operation aborted.');", true);
                return;
            }

            if (SurfaceAppItemId > 0)
            {
                int itemId = SurfaceAppItemId;
                attachment.entityId = itemId;
                attachment.fieldName = hfFieldNameFile.Value;
                attachment.moduleId = (int)SurfaceModule.Surface;
                attachment.isActive = true;
                // The type comes from the MIME type: "image/png" is stored as an image, while
                // "application/pdf" is stored as a file.
                attachment.typeId = (e.File.ContentType.StartsWith("image") ? (int)FileType.Image : (int)FileType.File);
                string folderName = "surface/";
                folderName += itemId.ToString();
                attachment.folderName = folderName;
                int userIdNo = user.recId;
                if (attachment.recId > 0)
                {
                    attachment.userIdUpdated = userIdNo;
                    attachment.dateUpdated = DateTime.Now;
                }
                else
                {
                    attachment.userIdSaved = userIdNo;
                    attachment.dateSaved = DateTime.Now;
                }
                // The display name is the original name without its last extension, and the stored
                // name is the item id, an underscore, nine random characters and that extension.
                // For example, "scan.final.pdf" on item 42 becomes display "scan.final" and a name
                // like "42_abcdefghi.pdf". A name with no dot makes LastIndexOf return -1, so
                // Remove throws and the request goes to /error.
                attachment.display = e.File.FileName.Remove(e.File.FileName.LastIndexOf("."));
                attachment.fileName = attachment.entityId.ToString() + "_" + utils.RandomString(9, true) + e.File.FileName.Substring(e.File.FileName.LastIndexOf("."));
                string sfolderName = Server.MapPath("~/upload/" + attachment.folderName + "/image/");
                string sfolderNameThumb = Server.MapPath("~/upload/" + attachment.folderName + "/thumb/");
                string stempfolderName = Server.MapPath("~/upload/" + attachment.folderName + "/temp/");
                string fileTypefolderName = Server.MapPath("~/upload/" + attachment.folderName + "/file/");

                // All four folders under upload/surface/<itemId> are created as needed before any
                // file is written.
                utils.validateFolder(sfolderName);
                utils.validateFolder(sfolderNameThumb);
                utils.validateFolder(stempfolderName);
                utils.validateFolder(fileTypefolderName);
                // The WebAddy setting is stored with the record and later prefixes the web path
                // that BindAttachments builds.
                attachment.sourcePath = ConfigurationManager.AppSettings["WebAddy"];
                // Images are first saved to temp, then a 383x264 cropped thumbnail goes to thumb
                // and a copy resized to 400 goes to image. The image copy is the one
                // BindAttachments links to.
                if (attachment.typeId == (int)FileType.Image)
                {
                    e.File.SaveAs(stempfolderName + attachment.fileName);
                    utils.ResizeCropImagePrecise(stempfolderName + attachment.fileName, sfolderNameThumb, attachment.fileName, 383, 264, false);
                    utils.ResizeImage(stempfolderName + attachment.fileName, sfolderName, attachment.fileName, 400, true, true);
                }
                else
                {
                    e.File.SaveAs(fileTypefolderName + attachment.fileName);
                }
                // This is the only point that writes the record. It updates when the attachment
                // already has a recId and otherwise inserts and keeps the new id.
                if (attachment.recId > 0)
                {
                    xData.UpdateTyped("recId", attachment.recId.ToString(), typeof(oAttachment), attachment, "pal_", false);
                    utils.disposeSession("Attachment");
                }
                else
                {
                    attachment.recId = xData.SaveTyped("recId", typeof(oAttachment), attachment, "pal_", false);
                }
            }
        }
        catch (Exception exc) { exception.HandleException("Attachments:", MethodInfo.GetCurrentMethod().Name, exc, Session["attachment"], true); Response.Redirect("/error", false); }
    }

    protected void btnCloseFileModal_Click(object sender, EventArgs e)
    {
        if (SurfaceAppItemId != 0)
        {
            BindSurfaceAttachments(SurfaceAppItemId, pnlSurfaceView.Visible);
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "forceFileRefresh", "forcePostBack('" + pnlSurfaceView.ClientID + "');", true);
        }
    }
    #endregion

    #region NoteModal

    //used for save notes part

    protected void radUploadNotes_FileUploaded(object sender, FileUploadedEventArgs e)
    {
        oAttachment attachment = new oAttachment();
        try
        {
            oUser user = new oUser();

            if (utils.verifySession("user"))
                user = (oUser)Session["user"];
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "userAlert", "alert('No user login detected. Operation aborted.');", true);
                return;
            }
            oNote note = new oNote();
            if (ViewState["newNote"] == null)
            {

                if (SurfaceAppItemId > 0)
                {
                    int itemId = SurfaceAppItemId;
                    //save the note
                    note.caption = radNewNote.Content;
                    note.dateSaved = DateTime.Now;
                    note.entityId = itemId;
                    note.fieldName = hfFieldNameNote.Value;
                    note.isActive = true;
                    note.moduleId = (int)SurfaceModule.Surface;
                    note.title = user.name + " (" + utils.fixDate(DateTime.Now) + ")";
                    note.typeId = (int)CRMNote.Note;
                    note.userIdSaved = user.recId;
                    // The selected custom dropdown text becomes the note's custom value, which
                    // BindNotes shows with the note type's label.
                    if (ddNoteCustom.SelectedItem!=null)
                        note.customValue = ddNoteCustom.SelectedItem.Text;
                    note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);
                    ViewState["newNote"] = note;
                }
            }
            else
            {
                // Later uploads reuse the cached note, so its recId links every attachment to the
                // same note.
                note = (oNote)ViewState["newNote"];
            }
            attachment.entityId = note.recId;            
            attachment.fieldName = hfFieldNameNote.Value;
            // Note attachments use the Notes module and the note's recId. This matches the lookup
            // BindNotes performs for each panel.
            attachment.moduleId = (int)SurfaceModule.Notes;
            attachment.isActive = true;
            attachment.typeId = (e.File.ContentType.StartsWith("image") ? (int)FileType.Image : (int)FileType.File);
            string folderName = "surface/";
            // Files still go under the surface item's folder, keyed by SurfaceAppItem.recId,
            // alongside the item's own attachments.
            folderName += SurfaceAppItem.recId.ToString();
            attachment.folderName = folderName;
            int userIdNo = user.recId;
            if (attachment.recId > 0)
            {
                attachment.userIdUpdated = userIdNo;
                attachment.dateUpdated = DateTime.Now;
            }
            else
            {
                attachment.userIdSaved = userIdNo;
                attachment.dateSaved = DateTime.Now;
            }
            attachment.display = e.File.FileName.Remove(e.File.FileName.LastIndexOf("."));
            attachment.fileName = attachment.entityId.ToString() + "_" + utils.RandomString(9, true) + e.File.FileName.Substring(e.File.FileName.LastIndexOf("."));
            string sfolderName = Server.MapPath("~/upload/" + attachment.folderName + "/image/");
            string sfolderNameThumb = Server.MapPath("~/upload/" + attachment.folderName + "/thumb/");
            string stempfolderName = Server.MapPath("~/upload/" + attachment.folderName + "/temp/");
            string fileTypefolderName = Server.MapPath("~/upload/" + attachment.folderName + "/file/");

            utils.validateFolder(sfolderName);
            utils.validateFolder(sfolderNameThumb);
            utils.validateFolder(stempfolderName);
            utils.validateFolder(fileTypefolderName);
            attachment.sourcePath = ConfigurationManager.AppSettings["WebAddy"];
            // Here the image is resized first and the thumbnail is cropped from the resized copy
            // in the image folder, rather than from the temp original.
            if (attachment.typeId == (int)FileType.Image)
            {
                e.File.SaveAs(stempfolderName + attachment.fileName);
                utils.ResizeImage(stempfolderName + attachment.fileName, sfolderName, attachment.fileName, 400,true);
                utils.ResizeCropImagePrecise(sfolderName + attachment.fileName, sfolderNameThumb, attachment.fileName, 383, 264, false);
            }
            else
            {
                e.File.SaveAs(fileTypefolderName + attachment.fileName);
            }
            if (attachment.recId > 0)
            {
                xData.UpdateTyped("recId", attachment.recId.ToString(), typeof(oAttachment), attachment, "pal_", false);
                utils.disposeSession("Attachment");
            }
            else
            {
                attachment.recId = xData.SaveTyped("recId", typeof(oAttachment), attachment, "pal_", false);
            }
        }
        catch (Exception exc) { exception.HandleException("surface:", MethodInfo.GetCurrentMethod().Name, exc, Session["attachment"], true); Response.Redirect("/error", false); }
    }

    /// <summary>
    /// Cancelling only redraws the item's notes, so notes already created by uploads still appear.
    /// </summary>
    protected void btnCancelNote_Click(object sender, EventArgs e)
    {
        if (SurfaceAppItemId != 0)
        {
            BindSurfaceNotes(SurfaceAppItemId, true);
        }
    }

    /// <summary>
    /// Finishes adding a note. If no upload created one, a new note is saved from the editor. If an
    /// upload did, the note already exists, and the ViewState cache is cleared so the next note
    /// starts fresh.
    /// </summary>
    protected void btnSaveNote_Click(object sender, EventArgs e)
    {
        try
        {
            oUser user = new oUser();

            // Without a session user, the response is redirected to /home and nothing is saved.
            if (utils.verifySession("user"))
            {
                user = (oUser)Session["user"];
            }
            else
            {
                Response.Redirect("/home", false); return;
            }
            if (ViewState["newNote"] == null)
            {
                if (SurfaceAppItemId > 0)
                {
                    int itemId = SurfaceAppItemId;
                    //save the note
                    oNote c = new oNote();
                    c.caption = radNewNote.Content;
                    c.dateSaved = DateTime.Now;
                    c.entityId = itemId;
                    c.isActive = true;
                    c.moduleId = (int)SurfaceModule.Surface;
                    c.title = user.name + " (" + utils.fixDate(DateTime.Now) + ")";
                    c.fieldName = hfFieldNameNote.Value;
                    c.typeId = (int)CRMNote.Note;
                    c.userIdSaved = user.recId;
                    if (ddNoteCustom.SelectedItem!=null)
                        c.customValue = ddNoteCustom.SelectedItem.Text;
                    c.recId = xData.SaveTyped("recId", typeof(oNote), c, "pal_", false);
                }
            }
            else
                ViewState["newNote"] = null;
            // Notes are redrawn and the view panel is forced to post back so the new note shows at
            // once.
            BindSurfaceNotes(SurfaceAppItemId, true);
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "forceFileRefresh", "forcePostBack('" + pnlSurfaceView.ClientID + "');", true);

        }
        catch (Exception exc) { exception.HandleException("Attachments:", MethodInfo.GetCurrentMethod().Name, exc, Session["attachment"], true); Response.Redirect("/error", false); }
    }
    #endregion

    #endregion

    /// <summary>
    /// Column totals are kept in ViewState. With nothing stored, a new empty dictionary is returned
    /// but not saved, so changes to it are lost unless it is assigned back through the setter.
    /// </summary>
    public Dictionary<string, decimal> SurfaceGridTotals
    {
        get
        {
            if (ViewState["totalsDictionary"] == null)
                return new Dictionary<string, decimal>();
            else
                return (Dictionary<string, decimal>)ViewState["totalsDictionary"];
        }
        set { ViewState["totalsDictionary"] = value; }
    }

    /// <summary>
    /// Same ViewState pattern as SurfaceGridTotals, under the averagesDictionary key.
    /// </summary>
    public Dictionary<string, decimal> SurfaceGridAverages
    {
        get
        {
            if (ViewState["averagesDictionary"] == null)
                return new Dictionary<string, decimal>();
            else
                return (Dictionary<string, decimal>)ViewState["averagesDictionary"];
        }
        set { ViewState["averagesDictionary"] = value; }
    }

    /// <summary>
    /// Without a cached value, this queries the grid options for the current surface. If several
    /// rows match, the last one wins; if none match, a default object is returned. The result is
    /// not cached by the getter.
    /// </summary>
    public oSurfaceGridOptions MainGridOptions
    {
        get
        {
            if (ViewState["mainGridOptions"] == null)
            {
                oSurfaceGridOptions rValue = new oSurfaceGridOptions();
                foreach (oSurfaceGridOptions option in xData.GetTypedByCriteriaSpecific("redId", typeof(oSurfaceGridOptions), "surfaceId", SurfaceApp.recId.ToString(), "", "pal_", false))
                { rValue = option; }
                return rValue;
            }
            else
                return (oSurfaceGridOptions)ViewState["mainGridOptions"];
        }
        set { ViewState["mainGridOptions"] = value; }
    }

    /// <summary>
    /// Returns the cached surface list when one is in ViewState. Otherwise it queries the surface
    /// by SurfaceApp.recId on every read.
    /// </summary>
    public ArrayList MainSurface
    {
        get
        {
            if (ViewState["mainSurface"] == null)
                return xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", SurfaceApp.recId.ToString(), "", "pal_", false);
            else
                return (ArrayList)ViewState["mainSurface"];
        }
    }

    /// <summary>
    /// Active fields of the current surface in sequence order, as a DataTable. It is queried on
    /// each read until a table is assigned.
    /// </summary>
    public DataTable MainFieldTable
    {
        get
        {
            if (ViewState["mainFieldTable"] == null)
                return xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId,isActive", SurfaceApp.recId.ToString() + ",1", "sequence", "pal_", false);
            else
                return (DataTable)ViewState["mainFieldTable"];
        }
        set { ViewState["mainFieldTable"] = value; }
    }

    /// <summary>
    /// Same as MainFieldTable but for the surface identified by ParentSurfaceId.
    /// </summary>
    public DataTable ChildFieldTable
    {
        get
        {
            if (ViewState["childFieldTable"] == null)
                return xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId,isActive", ParentSurfaceId.ToString() + ",1", "sequence", "pal_", false);
            else
                return (DataTable)ViewState["childFieldTable"];
        }
        set { ViewState["childFieldTable"] = value; }
    }

    /// <summary>
    /// Finds the active lookup category named "Suburbs" and returns its active lookups. When
    /// several categories match, the last one's table is kept; when none match, an empty DataTable
    /// is returned.
    /// </summary>
    public DataTable SuburbTable
    {
        get
        {
            if (ViewState["suburbTable"] == null)
            {
                DataTable retVal = new DataTable();
                foreach (oSurfaceLookupCategory cat in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookupCategory), "lookupCategory,isActive", "Suburbs,1", "", "pal_", false))
                {
                    retVal = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceLookup), "categoryId,isActive", cat.recId.ToString() + ",1", "", "pal_", false);
                }
                return retVal;
            }
            else
                return (DataTable)ViewState["suburbTable"];
        }
    }

    /// <summary>
    /// Reading goes through handler.ReturnUser, while assigning writes Session["user"] directly.
    /// </summary>
    public oUser User
    {
        get
        {
            return handler.ReturnUser();
        }
        set { Session["user"] = value; }
    }

}
