/*
 * Keeps surface-grid state in ViewState, renders the notes and file attachments stored for a
 * surface item as Bootstrap HTML, and handles the buttons and upload events that create them. The
 * add-file and add-note buttons store their own control ID in a hidden field and open a modal. The
 * upload and save handlers then read that hidden field as the fieldName stamped on each attachment
 * or note, which is the key BindAttachments and BindNotes filter on when rendering. A note and its
 * files share state through ViewState["newNote"]: the first note upload saves the note and caches
 * it, and btnSaveNote_Click either saves the note itself or clears that cache. The binding, upload
 * and save methods log any exception and redirect to /error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using Telerik.Web.UI;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_grid : ISurfaceBase
{
    #region Properties

    /// <summary>
    /// Per-key totals kept in ViewState across postbacks. When nothing is stored, the getter
    /// returns a fresh empty dictionary without saving it, so entries added to that instance are
    /// lost unless the dictionary is assigned back through the setter.
    /// </summary>
    public Dictionary<string, decimal> SurfaceGridTotals
    {
        get
        {
            if (this.ViewState["totalsDictionary"] == null)
            {
                return new Dictionary<string, decimal>();
            }
            else
            {
                return (Dictionary<string, decimal>)this.ViewState["totalsDictionary"];
            }
        }

        set { this.ViewState["totalsDictionary"] = value; }
    }

    /// <summary>
    /// Same pattern as SurfaceGridTotals, for averages: a missing ViewState entry yields a new
    /// empty dictionary that is not stored.
    /// </summary>
    public Dictionary<string, decimal> SurfaceGridAverages
    {
        get
        {
            if (this.ViewState["averagesDictionary"] == null)
            {
                return new Dictionary<string, decimal>();
            }
            else
            {
                return (Dictionary<string, decimal>)this.ViewState["averagesDictionary"];
            }
        }

        set { this.ViewState["averagesDictionary"] = value; }
    }

    /// <summary>
    /// This property just calls a base utility method with the correct parameters.
    /// </summary>
    public oSurfaceGridOptions MainGridOptions
    {
        // When ViewState has no options, every read runs the query for options whose surfaceId
        // matches this surface's recId. If several records match, the loop keeps the last one; if
        // none match, a new default oSurfaceGridOptions is returned. The result is not written to
        // ViewState here, so only an assignment through the setter stops later reads from querying
        // again.
        get
        {
            if (this.ViewState["mainGridOptions"] == null)
            {
                oSurfaceGridOptions returnOptions = new oSurfaceGridOptions();


                foreach (oSurfaceGridOptions tOptions in xData.GetTypedByCriteriaSpecific("redId", 
                                                                                          typeof(oSurfaceGridOptions), 
                                                                                          "surfaceId", 
                                                                                          this.SurfaceApp.recId.ToString(), 
                                                                                          "", 
                                                                                          "pal_", false))
                {
                    returnOptions = tOptions;
                }

                return returnOptions;
            }
            else
                return (oSurfaceGridOptions)this.ViewState["mainGridOptions"];
        }

        set { this.ViewState["mainGridOptions"] = value; }
    }

    /// <summary>
    /// Read-only. It returns the cached list only if ViewState["mainSurface"] was stored elsewhere;
    /// otherwise it queries the oSurface records whose recId equals this surface's recId on every
    /// access.
    /// </summary>
    public ArrayList MainSurface
    {
        get
        {
            if (this.ViewState["mainSurface"] == null)
                return xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", this.SurfaceApp.recId.ToString(), "", "pal_", false);
            else
                return (ArrayList)this.ViewState["mainSurface"];
        }
    }

    /// <summary>
    /// Criteria names and values are parallel comma-separated lists, so "surfaceId,isActive" pairs
    /// with this surface's recId and 0. With nothing in ViewState the table is queried again on
    /// each read, sorted by surfaceId.
    /// </summary>
    public DataTable MainFieldTable
    {
        get
        {
            if (this.ViewState["mainFieldTable"] == null)
                return xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId,isActive", this.SurfaceApp.recId.ToString() + ",0", "surfaceId", "pal_", false);
            else
                return (DataTable)this.ViewState["mainFieldTable"];
        }

        set { this.ViewState["mainFieldTable"] = value; }
    }

    /// <summary>
    /// Same lookup as MainFieldTable, but keyed by ParentSurfaceId, with isActive paired to 1 and
    /// rows sorted by sequence. Assigning through the setter caches the table for later reads.
    /// </summary>
    public DataTable ChildFieldTable
    {
        get
        {
            if (this.ViewState["childFieldTable"] == null)
                return xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId,isActive", this.ParentSurfaceId.ToString() + ",1", "sequence", "pal_", false);
            else
                return (DataTable)this.ViewState["childFieldTable"];
        }

        set { this.ViewState["childFieldTable"] = value; }
    }

    /// <summary>
    /// Finds the active lookup category named Suburbs and returns its active lookup rows as a
    /// table. If no category matches, an empty DataTable with no columns is returned. If several
    /// match, each iteration replaces tdtb, so only the last category's rows are kept.
    /// </summary>
    public DataTable SuburbTable
    {
        get
        {
            if (this.ViewState["suburbTable"] == null)
            {
                DataTable tdtb = new DataTable();

                foreach (oSurfaceLookupCategory tCat in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookupCategory), "lookupCategory,isActive", "Suburbs,1", "", "pal_", false))
                {
                    tdtb = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceLookup), "categoryId,isActive", tCat.recId.ToString() + ",1", "", "pal_", false);
                }

                return tdtb;
            }
            else
            {
                return (DataTable)this.ViewState["suburbTable"];
            }
        }
    }

    /// <summary>
    /// Reads delegate to handler.ReturnUser(). The setter stores the value in Session["user"], the
    /// same session key the upload and save handlers cast to oUser.
    /// </summary>
    public oUser User
    {
        get
        {
            return handler.ReturnUser();
        }

        set { this.Session["user"] = (oUser)value; }
    }

    private bool mailSent = false;
    #endregion

    #region User Defined

    #region Attachments

    /// <summary>
    /// Renders every attachment saved for this item and field (moduleId Surface, entityId itemId,
    /// fieldName) as a Bootstrap list group into parentControl.InnerHtml, ordered by dateSaved
    /// descending. With no matches the control's HTML becomes an empty string, which replaces
    /// anything shown before.
    /// </summary>
    private void BindAttachments(int itemId, HtmlGenericControl parentControl, string fieldName)
    {
        try
        {
            oSetup setup = handler.ReturnSetup(false);

            StringBuilder builder = new StringBuilder();

            ArrayList attachments = xData.GetTypedByCriteriaSpecific("recId", typeof(oAttachment),
                                                                        "moduleId,entityId,fieldName",
                                                                        ((int)pNums.Module.Surface).ToString() + "," + itemId.ToString() + "," + fieldName, "dateSaved DESC", "pal_", false);

            if (attachments.Count > 0)
            {
                builder.AppendLine("<div class=\"list-group\">");
                foreach (oAttachment attachment in attachments)
                {


                    string userNameSaved = "";

                    // Resolves the saving user's display name. Only the first match is used, and
                    // the name stays empty when the user id matches no record.
                    foreach (ovUserShared user in xData.GetTypedByCriteriaSpecific("recId",
                                                                          typeof(ovUserShared),
                                                                          "recId",
                                                                          attachment.userIdSaved.ToString(),
                                                                          "", "pal_", false))
                    {
                        userNameSaved = user.name;
                        break;

                    }

                    // Caption text for the preview modal, in the form "(user name - fixDate
                    // output)".
                    string info = "(" + userNameSaved + " - " + utils.fixDate(attachment.dateSaved) + ")";

                    string fullImagePath = "";
                    string imagePath = "";
                    string _htmlAnchor = "";

                    if (attachment.typeId == 2)
                    {
                        fullImagePath = Server.MapPath("~/upload/" + attachment.folderName + "/file/" + attachment.fileName);
                        imagePath = attachment.sourcePath + "/upload/" + attachment.folderName + "/file/" + attachment.fileName;

                        // The file subfolder is tried first. When the file is not there, "/file"
                        // is removed from both the disk path and the URL, so
                        // ~/upload/surface/12/file/12_ab.pdf falls back to
                        // ~/upload/surface/12/12_ab.pdf.
                        if (!File.Exists(fullImagePath))
                        {
                            fullImagePath = fullImagePath.Replace("/file", "");
                            imagePath = imagePath.Replace("/file", "");
                        }

                        // The physical path only feeds GetFileTypeImage, whose result becomes the
                        // 20px icon's src. The browser link uses the sourcePath-based URL and
                        // opens in a new tab. Record text and the URL are HTML-encoded before
                        // being concatenated.
                        _htmlAnchor = "<a class=\"list-group-item\" href=\"" + HttpUtility.HtmlAttributeEncode(imagePath) + "\" target=\"_blank\">" +
                                                "<img  height=\"20px\" width=\"20px\" src=\"" + this.GetFileTypeImage(fullImagePath) + "\" />" + HttpUtility.HtmlEncode(attachment.display) + "</a>";

                    }
                    else
                    {
                        // Any typeId other than 2 is read from the image subfolder, which is where
                        // the upload handlers write the resized main image.
                        fullImagePath = Server.MapPath("~/upload/" + attachment.folderName + "/image/" + attachment.fileName);
                        imagePath = attachment.sourcePath + "/upload/" + attachment.folderName + "/image/" + attachment.fileName;

                        // The anchor itself points nowhere (href #). data-target, data-title,
                        // data-caption and data-image carry the modal id, the title, the info
                        // caption and the image URL for client-side script to show the preview.
                        _htmlAnchor = "<a class=\"palette-preview list-group-item\" href=\"#\" data-toggle=\"modal\" data-title=\"" + HttpUtility.HtmlAttributeEncode(attachment.display) + "\"" +
                         " data-caption=\"" + HttpUtility.HtmlAttributeEncode(info) + "\" data-target=\"#image-preview\" data-image=\"" + HttpUtility.HtmlAttributeEncode(imagePath) + "\">" +
                                                    "<img  height=\"20px\" width=\"20px\" src=\"" + this.GetFileTypeImage(fullImagePath) + "\" />" + HttpUtility.HtmlEncode(attachment.display) + "</a>";

                    }

                    builder.AppendLine(_htmlAnchor);

                }

                builder.AppendLine("</div>");
            }

            parentControl.InnerHtml = builder.ToString();
        }
        catch (Exception ex)
        {
            // Logs under the "Task:" label with the session user. Passing false to Redirect leaves
            // the response running instead of aborting the thread, so the method simply returns
            // afterwards.
            exception.HandleException("Task:", System.Reflection.MethodBase.GetCurrentMethod().Name,
                                       ex, this.Session["user"], true);

            Response.Redirect("/error", false);
        }
    }

    #endregion

    #region Notes
    /// <summary>
    /// Renders the general-type notes for this item, and for the field encoded in parentControl's
    /// ID, as collapsible Bootstrap panels with the newest first. Each panel has its own attachment
    /// list, found by the note's recId. The field name comes from stripping a suffix:
    /// "ProcedureLabelfNotes", "ProcedurefNotes" and "ProcedurevNotes" all give "Procedure". An ID
    /// that begins with "LabelfNotes" has IndexOf 0, fails the &gt; 0 test and falls to the second
    /// branch, which gives "Label".
    /// </summary>
    private void BindNotes(int itemId, HtmlGenericControl parentControl)
    {
        try
        {
            // Cleared first so that an item with no notes shows nothing: the early return below
            // leaves this empty value in place.
            parentControl.InnerHtml = "";
            ArrayList notes = new ArrayList();

            string tfieldName = "";

            if (parentControl.ID.IndexOf("LabelfNotes") > 0)
                tfieldName = parentControl.ID.Replace("LabelfNotes", "");
            else
                tfieldName = parentControl.ID.Replace("fNotes", "").Replace("vNotes", "");


            foreach (oNote note in xData.GetTypedByCriteriaSpecific("recId", typeof(oNote),
                                                        "moduleId,entityId,typeId,fieldName",
                                                        ((int)pNums.Module.Surface).ToString() + "," + itemId.ToString() + "," + ((int)pNums.NoteType.general).ToString() + "," + tfieldName,
                                                        "", "pal_", false))
            {
                notes.Add(note);
            }

            if (notes == null || notes.Count <= 0)
                return;

            // Sorted in memory because the query passes no order. Sorting by dateSaved descending
            // puts the newest note at index 0.
            oNote[] tNotes = notes.OfType<oNote>().OrderByDescending(n => n.dateSaved).ToArray();

            StringBuilder builder = new StringBuilder();
            // Only the first, newest, note body gets the "collapse in" class and renders expanded;
            // every later body starts collapsed. The tog plus recId id ties each toggle link in
            // the heading to its own body.
            bool first = true;

            foreach (oNote note in tNotes)
            {
                builder.Append("<div style=\"margin-bottom:5px\" class=\"panel panel-success\" runat=\"server\" id=\"divfNote" + note.recId + "\" > ");
                builder.AppendLine("<div style=\"padding:0px 0px 0px 5px\" class=\"panel-heading\">");
                // The title, which the save paths build from the user's name and a date, is
                // HTML-encoded as the panel heading text.
                builder.AppendLine(HttpUtility.HtmlEncode(note.title));
                builder.AppendLine("<a role=\"button\" data-toggle=\"collapse\" class=\"pull-right\" data-parent=\"#accordion\" ");
                builder.AppendLine(" href=\"#tog" + note.recId + "\" aria-expanded=\"true\" aria-controls=\"tog" + note.recId + "\">");
                builder.AppendLine("<span class=\"glyphicon glyphicon-resize-vertical\" aria-hidden=\"true\"></span>");
                builder.AppendLine("</a>");
                builder.AppendLine("</div>");

                if (first)
                {
                    builder.AppendLine("<div id=\"tog" + note.recId + "\" class=\"panel-collapse collapse in\" role=\"tabpanel\" aria-labelledby=\"headingOne\">");
                    first = false;
                }
                else
                {
                    builder.AppendLine("<div id=\"tog" + note.recId + "\" class=\"panel-collapse collapse\" role=\"tabpanel\" aria-labelledby=\"headingOne\">");
                }

                builder.AppendLine("<div class=\"panel-body\">");
                builder.AppendLine("<div class=\"row\">");
                builder.AppendLine("<div class=\"col-md-12\">");
                builder.AppendLine("<div class=\"form-horizontal\">");
                builder.AppendLine("<div class=\"row\">");

                // The custom-value line appears only when customValue differs from the empty
                // string. It prefixes the value with customItem from each oNoteType whose recId
                // equals the note's typeId, and closes a single bold tag after the value.
                if (note.customValue != string.Empty)
                {
                    builder.AppendLine("<div style=\"padding:0px 0px 0px 10px\">");
                    foreach (oNoteType nType in xData.GetTypedByCriteriaSpecific("recId", typeof(oNoteType),
                                                                    "recId", note.typeId.ToString(),
                                                                    "", "pal_", false))
                                                                
                    {
                        builder.AppendLine("<b>" + nType.customItem + ": " );
                    }

                    builder.AppendLine(HttpUtility.HtmlEncode(note.customValue) + "</b></div>");
                }
                // The caption holds radNewNote.Content in the save paths. It is run through
                // HtmlSanitizer instead of being encoded, so its markup is rendered after
                // sanitizing, while the title above is shown as plain text.
                builder.AppendLine("<div style=\"padding:0px 0px 0px 10px\">" + new Ganss.Xss.HtmlSanitizer().Sanitize(note.caption) + "</div>");

                                                    
                // Note attachments are keyed by the SurfaceNoteAttachment module and the note's
                // recId, which is exactly what radUploadNotes_FileUploaded writes. There is no
                // fieldName filter and no ordering here.
                ArrayList attachments = xData.GetTypedByCriteriaSpecific("recId", typeof(oAttachment),
                                                                            "moduleId,entityId",
                                                                            ((int)pNums.Module.SurfaceNoteAttachment).ToString() + "," + note.recId.ToString(), "", "pal_", false);

                if (attachments.Count > 0)
                {
                    builder.AppendLine("<div class=\"list-group\">");
                    // Same rendering as BindAttachments, including the first-match user name, the
                    // fallback from the file subfolder and the modal preview attributes.
                    foreach (oAttachment attachment in attachments)
                    {


                        string userNameSaved = "";

                        foreach (ovUserShared user in xData.GetTypedByCriteriaSpecific("recId",
                                                                              typeof(ovUserShared),
                                                                              "recId",
                                                                              attachment.userIdSaved.ToString(),
                                                                              "", "pal_", false))
                        {
                            userNameSaved = user.name;
                            break;

                        }

                        string info = "(" + userNameSaved + " - " + utils.fixDate(attachment.dateSaved) + ")";

                        string fullImagePath = "";
                        string imagePath = "";
                        string _htmlAnchor = "";

                        if (attachment.typeId == 2)
                        {
                            fullImagePath = Server.MapPath("~/upload/" + attachment.folderName + "/file/" + attachment.fileName);
                            imagePath = attachment.sourcePath + "/upload/" + attachment.folderName + "/file/" + attachment.fileName;

                            if (!File.Exists(fullImagePath))
                            {
                                fullImagePath = fullImagePath.Replace("/file", "");
                                imagePath = imagePath.Replace("/file", "");
                            }

                            _htmlAnchor = "<a class=\"list-group-item\" href=\"" + HttpUtility.HtmlAttributeEncode(imagePath) + "\" target=\"_blank\">" +
                                                    "<img  height=\"20px\" width=\"20px\" src=\"" + this.GetFileTypeImage(fullImagePath) + "\" />" + HttpUtility.HtmlEncode(attachment.display) + "</a>";

                        }
                        else
                        {
                            fullImagePath = Server.MapPath("~/upload/" + attachment.folderName + "/image/" + attachment.fileName);
                            imagePath = attachment.sourcePath + "/upload/" + attachment.folderName + "/image/" + attachment.fileName;

                            _htmlAnchor = "<a class=\"palette-preview list-group-item\" href=\"#\" data-toggle=\"modal\" data-title=\"" + HttpUtility.HtmlAttributeEncode(attachment.display) + "\"" +
                             " data-caption=\"" + HttpUtility.HtmlAttributeEncode(info) + "\" data-target=\"#image-preview\" data-image=\"" + HttpUtility.HtmlAttributeEncode(imagePath) + "\">" +
                                                        "<img  height=\"20px\" width=\"20px\" src=\"" + this.GetFileTypeImage(fullImagePath) + "\" />" + HttpUtility.HtmlEncode(attachment.display) + "</a>";

                        }

                        builder.AppendLine(_htmlAnchor);

                    }

                    builder.AppendLine("</div>");
                }

                // These seven closing tags balance the outer panel, the collapse body, panel-body,
                // row, col-md-12, form-horizontal and the inner row opened above. The heading,
                // custom-value, caption and list-group divs are already closed.
                builder.AppendLine("</div>");
                builder.AppendLine("</div>");
                builder.AppendLine("</div>");
                builder.AppendLine("</div>");
                builder.AppendLine("</div>");
                builder.AppendLine("</div>");
                builder.AppendLine("</div>");


            }

            parentControl.InnerHtml = builder.ToString();


        }
        catch (Exception ex)
        {
            exception.HandleException("Task:", System.Reflection.MethodBase.GetCurrentMethod().Name,
                                       ex, this.Session["user"], true);

            Response.Redirect("/error", false);
        }
    }
    #endregion

    #endregion

    #region Event Handlers

    /// <summary>
    /// The clicked LinkButton's ID is kept in hfFieldNameFile and becomes attachment.fieldName in
    /// radUpload_FileUploaded. Attachments uploaded after this click are therefore found only when
    /// BindAttachments is given that same ID as fieldName. Each startup script has its own key,
    /// because ScriptManager ignores a second registration with the same type and key.
    /// </summary>
    protected void btnfAddFile_Click(object sender, EventArgs e)
    {
        string fieldName = ((LinkButton)sender).ID;
        hfFieldNameFile.Value = fieldName;

        // reset the model window scroll bars, cannot call get functions during click event but we need to scroll to top when the form is activated.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myfFileModalScroll",
         " $(\"#modChildApp\").scrollTop(0);", true);

        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myfFileModalScrollSub",
          " $(\"#modChildAppSub\").scrollTop(0);", true);

        // show the model for the child window
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myfFileModal",
         "$('#modAddFile" + this.SurfaceApp.name + "').modal();", true);

        // Asks the upAddFile update panel to re-render in this partial postback.
        upAddFile.Update();
    }

    /// <summary>
    /// Resets the note dialog before it is shown: the custom note-type label is emptied, its
    /// container hidden and the editor content cleared, so nothing from an earlier note carries
    /// over. The button ID goes to hfFieldNameNote, which both the note upload handler and the save
    /// handler copy into fieldName.
    /// </summary>
    protected void btnfAddNotes_Click(object sender, EventArgs e)
    {

        lblNoteTypeCustom.Text = string.Empty;
        divNoteCustom.Visible = false;

        radNewNote.Content = "";
        string fieldName = ((LinkButton)sender).ID;
        hfFieldNameNote.Value = fieldName;

        // reset the model window scroll bars, cannot call get functions during click event but we need to scroll to top when the form is activated.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myfNoteModalScroll",
         " $(\"#modChildApp\").scrollTop(0);", true);

        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myfNoteModalScrollSub",
          " $(\"#modChildAppSub\").scrollTop(0);", true);

        // show the model for the child window
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myfNoteModal",
         "$('#modAddNote" + this.SurfaceApp.name + "').modal();", true);

        upAddNote.Update();
    }

    #region Attachments
    /// <summary>
    /// Saves one uploaded file as an attachment of the current surface item and field. If there is
    /// no session user, the method shows a browser alert and returns without writing anything. The
    /// stored name is entityId, an underscore, nine characters from utils.RandomString and the
    /// original extension: item 42 with "scan.v2.pdf" gives display "scan.v2" and a fileName of 42_
    /// plus nine characters plus ".pdf". A name without a dot makes LastIndexOf return -1, Remove
    /// throws, and the catch logs and redirects.
    /// </summary>
    protected void radUpload_FileUploaded(object sender, Telerik.Web.UI.FileUploadedEventArgs e)
    {
        oAttachment attachment = new oAttachment();

        try
        {
            oUser user = new oUser();

            if (utils.verifySession("user"))
                user = (oUser)this.Session["user"];
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "userAlert",
               "alert('No user login detected. Operation aborted.');", true);

                return;
            }


            int itemId = this.SurfaceAppItemId;
            attachment.entityId = itemId;
            attachment.fieldName = hfFieldNameFile.Value;
            attachment.moduleId = (int)pNums.Module.Surface;
            attachment.isActive = true;
            // Any content type starting with "image" gets the image attachment type and everything
            // else the file type. The typeId == 1 test below decides which save path runs.
            attachment.typeId = e.File.ContentType.StartsWith("image") ? (int)pNums.AttachmentType.image : (int)pNums.AttachmentType.file;

            // Files live under upload/surface/itemId, which is split into image, thumb, temp and
            // file subfolders.
            string tpath = "surface/";
            tpath += itemId.ToString();
            attachment.folderName = tpath;

            int tUserId = user.recId;

            // Only a positive recId is treated as an update, which stamps the updated user and
            // date. Otherwise the saved user and date are set, and BindAttachments shows these in
            // its caption.
            if (attachment.recId > 0)
            {
                attachment.userIdUpdated = tUserId;
                attachment.dateUpdated = DateTime.Now;
            }
            else
            {
                attachment.userIdSaved = tUserId;
                attachment.dateSaved = DateTime.Now;
            }

            attachment.display = e.File.FileName.Remove(e.File.FileName.LastIndexOf("."));
            attachment.fileName = attachment.entityId.ToString() + "_" + utils.RandomString(9, true) + e.File.FileName.Substring(e.File.FileName.LastIndexOf("."));

            string mainImageFolder = Server.MapPath("~/upload/" + attachment.folderName + "/image/");
            string thumbImageFolder = Server.MapPath("~/upload/" + attachment.folderName + "/thumb/");
            string tempImageFolder = Server.MapPath("~/upload/" + attachment.folderName + "/temp/");
            string fileFolder = Server.MapPath("~/upload/" + attachment.folderName + "/file/");

            // All four folders go through utils.validateFolder before any SaveAs, since either
            // branch below writes into one of them.
            utils.validateFolder(mainImageFolder);
            utils.validateFolder(thumbImageFolder);
            utils.validateFolder(tempImageFolder);
            utils.validateFolder(fileFolder);

            // sourcePath is the WebAddy app setting; BindAttachments puts it in front of the
            // upload path to build the link URL.
            attachment.sourcePath = ConfigurationManager.AppSettings["WebAddy"];

            // A type 1 upload is saved to temp and then processed twice from that temp copy: a
            // resize-and-crop into thumb and a resize into image, both under the generated file
            // name. Any other upload is saved unchanged into the file folder.
            if (attachment.typeId == 1)
            {
                e.File.SaveAs(tempImageFolder + attachment.fileName);
                utils.ResizeCropImagePrecise(tempImageFolder + attachment.fileName, thumbImageFolder, attachment.fileName, 383, 264, false);
                utils.ResizeImage(tempImageFolder + attachment.fileName, mainImageFolder, attachment.fileName, 400, true, true);
            }
            else
            {
                e.File.SaveAs(fileFolder + attachment.fileName);
            }


            if (attachment.recId > 0)
            {
                xData.UpdateTyped("recId", attachment.recId.ToString(), typeof(oAttachment),
                                    attachment, "pal_", false);

                utils.disposeSession("Attachment");
            }
            else
            {
                // The value SaveTyped returns is kept as the new record's recId.
                attachment.recId = xData.SaveTyped("recId", typeof(oAttachment), attachment, "pal_", false);
            }


        }
        catch (Exception ex)
        {
            // The context handed to the logger here is Session["attachment"], not the user.
            exception.HandleException("Attachments:", System.Reflection.MethodBase.GetCurrentMethod().Name,
                                       ex, this.Session["attachment"], true);

            Response.Redirect("/error", false);
        }
    }
    #endregion

    #region Notes

    /// <summary>
    /// Attaches an uploaded file to the note being written in the add-note dialog. The first upload
    /// saves the note itself from the editor content, the hidden field name and the selected custom
    /// value, then caches it in ViewState["newNote"]. Later uploads reuse the cached note, so all
    /// of its files share one note recId. The attachment is keyed by that recId under the
    /// SurfaceNoteAttachment module, but the file is stored in the surface item's folder.
    /// </summary>
    protected void radUploadNotes_FileUploaded(object sender, Telerik.Web.UI.FileUploadedEventArgs e)
    {
        oAttachment attachment = new oAttachment();

        try
        {
            oUser user = new oUser();

            if (utils.verifySession("user"))
                user = (oUser)this.Session["user"];
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "userAlert",
               "alert('No user login detected. Operation aborted.');", true);

                return;
            }

            oNote note = new oNote();
            int itemId;

            if (this.ViewState["newNote"] == null)
            {
                itemId = this.SurfaceAppItemId;
                note.caption = radNewNote.Content;
                note.dateSaved = DateTime.Now;
                note.entityId = itemId;
                note.fieldName = hfFieldNameNote.Value;
                note.isActive = true;
                note.moduleId = (int)pNums.Module.Surface;
                // The title is the user's name followed by fixDate of the current time in
                // brackets; BindNotes shows it encoded as the panel heading.
                note.title = user.name + " (" + utils.fixDate(DateTime.Now) + ")";
                note.typeId = (int)pNums.NoteType.general;
                note.userIdSaved = user.recId;
                // customValue is set only when the dropdown has a selected item, and it holds that
                // item's text, not its value.
                if (ddNoteCustom.SelectedItem != null)
                    note.customValue = ddNoteCustom.SelectedItem.Text;
                note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);
                this.ViewState["newNote"] = note;
            }
            else
            {
                note = (oNote)this.ViewState["newNote"];
            }


            attachment.entityId = note.recId;
            attachment.fieldName = hfFieldNameNote.Value;
            attachment.moduleId = (int)pNums.Module.SurfaceNoteAttachment;
            attachment.isActive = true;
            attachment.typeId = e.File.ContentType.StartsWith("image") ? (int)pNums.AttachmentType.image : (int)pNums.AttachmentType.file;

            string tpath = "surface/";
            tpath += this.SurfaceAppItemId.ToString();
            attachment.folderName = tpath;

            int tUserId = user.recId;

            if (attachment.recId > 0)
            {
                attachment.userIdUpdated = tUserId;
                attachment.dateUpdated = DateTime.Now;
            }
            else
            {
                attachment.userIdSaved = tUserId;
                attachment.dateSaved = DateTime.Now;
            }

            attachment.display = e.File.FileName.Remove(e.File.FileName.LastIndexOf("."));
            attachment.fileName = attachment.entityId.ToString() + "_" + utils.RandomString(9, true) + e.File.FileName.Substring(e.File.FileName.LastIndexOf("."));

            string mainImageFolder = Server.MapPath("~/upload/" + attachment.folderName + "/image/");
            string thumbImageFolder = Server.MapPath("~/upload/" + attachment.folderName + "/thumb/");
            string tempImageFolder = Server.MapPath("~/upload/" + attachment.folderName + "/temp/");
            string fileFolder = Server.MapPath("~/upload/" + attachment.folderName + "/file/");

            utils.validateFolder(mainImageFolder);
            utils.validateFolder(thumbImageFolder);
            utils.validateFolder(tempImageFolder);
            utils.validateFolder(fileFolder);

            attachment.sourcePath = ConfigurationManager.AppSettings["WebAddy"];

            // The order matters here. The main image is resized from temp first, and the thumbnail
            // is then cropped from that main image file, so swapping these two calls would read a
            // main image that has not been written yet.
            if (attachment.typeId == 1)
            {
                e.File.SaveAs(tempImageFolder + attachment.fileName);
                utils.ResizeImage(tempImageFolder + attachment.fileName, mainImageFolder, attachment.fileName, 400, true);
                utils.ResizeCropImagePrecise(mainImageFolder + attachment.fileName, thumbImageFolder, attachment.fileName, 383, 264, false);
            }
            else
            {
                e.File.SaveAs(fileFolder + attachment.fileName);
            }


            if (attachment.recId > 0)
            {
                xData.UpdateTyped("recId", attachment.recId.ToString(), typeof(oAttachment),
                                    attachment, "pal_", false);

                utils.disposeSession("Attachment");
            }
            else
            {
                attachment.recId = xData.SaveTyped("recId", typeof(oAttachment), attachment, "pal_", false);
            }


        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name,
                                       ex, this.Session["attachment"], true);

            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Does nothing on the server; in particular ViewState["newNote"] is not cleared here.
    /// </summary>
    protected void btnCancelNote_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Finishes the add-note dialog. When no upload has created the note, it is built and saved
    /// here with the same fields the upload handler sets. When an upload has created it, the cache
    /// is cleared so the next dialog starts a new note. A missing session user redirects to /home
    /// instead of showing an alert.
    /// </summary>
    protected void btnSaveNote_Click(object sender, EventArgs e)
    {
        // Note: we actualy save the note with the file upload call. 
        try
        {
            oUser user = new oUser();

            if (utils.verifySession("user"))
            {
                user = (oUser)this.Session["user"];
            }
            else
            {
                Response.Redirect("/home", false);
                return;
            }

            // we will get a value for teh note if a file was attached first.
            if (this.ViewState["newNote"] == null)
            {

                int itemId = this.SurfaceAppItemId;
                oNote note = new oNote();
                note.caption = radNewNote.Content;
                note.dateSaved = DateTime.Now;
                note.entityId = itemId;
                note.isActive = true;
                note.moduleId = (int)pNums.Module.Surface;
                note.title = user.name + " (" + utils.fixDate(DateTime.Now) + ")";
                note.fieldName = hfFieldNameNote.Value;
                note.typeId = (int)pNums.NoteType.general;
                note.userIdSaved = user.recId;
                if (ddNoteCustom.SelectedItem != null)
                    note.customValue = ddNoteCustom.SelectedItem.Text;
                // The new recId is not put in ViewState, so a later upload starts a separate note.
                note.recId = xData.SaveTyped("recId", typeof(oNote), note, "pal_", false);

               
            }
            else
                this.ViewState["newNote"] = null;



        }
        catch (Exception ex)
        {
            exception.HandleException("Attachments:", System.Reflection.MethodBase.GetCurrentMethod().Name,
                                       ex, this.Session["attachment"], true);

            Response.Redirect("/error", false);
        }
    }
    #endregion

    #endregion
}
