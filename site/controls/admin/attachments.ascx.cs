/*
 * Lists the attachments of one module, entity and optionally one field, newest first, and deletes
 * them on request. ReloadControl copies the caller's session keys into ViewState and binds, and
 * every later bind (after a remove) reads only ViewState. BindFiles turns the stored keys into the
 * comma-separated criteria and value lists that xData expects, then projects each row to the
 * fields the repeater shows. FileUrl is public and static, so the notes control uses it to link a
 * note's files.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

// Lists the oAttachment rows of Session["moduleId"], ["entityId"], ["fieldNameFile"] (set by the caller before ReloadControl) with a remove link.
public partial class controls_admin_attachments : UserControl, IControlBase
{
    protected UpdatePanel upFiles;
    protected Repeater rptFiles;
    protected Label lblNoFiles;

    public void ReloadControl()
    {
        // Copied into ViewState so that a remove postback rebinds the same set even after the
        // caller has changed or cleared these session keys.
        ViewState["moduleId"] = Session["moduleId"] == null ? "" : Session["moduleId"].ToString();
        ViewState["entityId"] = Session["entityId"] == null ? "" : Session["entityId"].ToString();
        ViewState["fieldName"] = Session["fieldNameFile"] == null ? "" : Session["fieldNameFile"].ToString();
        BindFiles();
        upFiles.Update();
    }

    private void BindFiles()
    {
        string fieldName = (string)ViewState["fieldName"];
        // With fieldName "photo" the criteria are "moduleId,entityId,fieldName" and the values
        // "12,40,photo". With an empty fieldName the field criterion is left out, so rows of every
        // field of the entity are listed.
        string criteria = "moduleId,entityId" + (fieldName != "" ? ",fieldName" : "");
        string values = ViewState["moduleId"] + "," + ViewState["entityId"] + (fieldName != "" ? "," + fieldName : "");
        var files = xData.GetTypedByCriteriaSpecific("recId", typeof(oAttachment), criteria, values, "dateSaved DESC", "pal_", false)
            .OfType<oAttachment>()
            .Select(a => new { a.recId, a.display, url = FileUrl(this, a), icon = IsImage(a.fileName) ? "glyphicon-picture" : "glyphicon-file", info = utils.fixDate(a.dateSaved) })
            .ToList();
        rptFiles.DataSource = files;
        rptFiles.DataBind();
        lblNoFiles.Visible = files.Count == 0;
    }

    private static bool IsImage(string fileName)
    {
        // Path.GetExtension keeps the dot, so ".JPG" lowers to ".jpg" and matches. A name with no
        // extension gives "", which gets the file icon.
        return new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }.Contains(Path.GetExtension(fileName).ToLowerInvariant());
    }

    public static string FileUrl(Control control, oAttachment a)
    {
        // Checked in this order: image folder, file folder, then the folder itself. The first file
        // that exists on disk wins.
        foreach (string sub in new[] { "/image/", "/file/", "/" })
        {
            string url = "~/upload/" + a.folderName + sub + a.fileName;
            if (File.Exists(HttpContext.Current.Server.MapPath(url))) return control.ResolveUrl(url);
        }
        // When no copy exists, the URL still points at the /file/ location.
        return control.ResolveUrl("~/upload/" + a.folderName + "/file/" + a.fileName);
    }

    protected void rptFiles_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        try
        {
            if (e.CommandName == "remove")
            {
                // Parsing the argument as an int means a non-numeric command argument throws and
                // goes to the catch.
                xData.DeleteTyped("recId", int.Parse(e.CommandArgument.ToString()).ToString(), typeof(oAttachment), "pal_", false);
                BindFiles();
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("attachments:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            // Passing false does not end the response at this point, so code after the redirect
            // still runs.
            Response.Redirect("/error", false);
        }
    }
}
