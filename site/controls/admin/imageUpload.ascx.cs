/*
 * Handles the image upload dialog. Page_Load makes the upload button do a full postback. The click
 * reads the item and field ids that the caller put in the session and saves the file under a new
 * unique name. It then writes the relative path into the single field-data row for that item and
 * field, updating the row if it exists and inserting it if not.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using framework_business;
using framework_library;

// Body of the #modImageUpload dialog: stores an image for Session["surfaceImageItemId"] / ["surfaceImageFieldId"] under ~/upload/surface/{itemId}/ and keeps "{itemId}/{file}" in the field's surfaceFieldValueChar.
public partial class controls_admin_imageUpload : UserControl
{
    protected FileUpload fuImage;
    protected Button btnUploadImage;
    protected Label lblImageResult;

    protected void Page_Load(object sender, EventArgs e)
    {
        ScriptManager sm = ScriptManager.GetCurrent(Page);
        // File inputs are not sent by partial postbacks, so the button must post the whole page
        // for fuImage to receive the file.
        if (sm != null) sm.RegisterPostBackControl(btnUploadImage);
    }

    protected void btnUploadImage_Click(object sender, EventArgs e)
    {
        try
        {
            int itemId = 0, fieldId = 0;
            // TryParse leaves 0 when the session value is missing or not a number, and the check
            // below rejects 0.
            int.TryParse(Convert.ToString(Session["surfaceImageItemId"]), out itemId);
            int.TryParse(Convert.ToString(Session["surfaceImageFieldId"]), out fieldId);
            // ContentType is the type the browser sent with the file.
            if (itemId <= 0 || fieldId <= 0 || !fuImage.HasFile || !fuImage.PostedFile.ContentType.StartsWith("image/"))
            {
                lblImageResult.Text = "Please choose an image file.";
                // Reopens the dialog after the postback, so the message is shown in it.
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "modImageUpload", "$('#modImageUpload').modal();", true);
                return;
            }

            // "N" gives 32 hex digits with no dashes. Only the lowered extension of the client's
            // file name is kept, so "Scan.PNG" becomes "{guid}.png".
            string fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(fuImage.FileName).ToLowerInvariant();
            string folder = Server.MapPath("~/upload/surface/" + itemId + "/");
            utils.validateFolder(folder);
            fuImage.SaveAs(folder + fileName);

            oSurfaceFieldData data = new oSurfaceFieldData();
            // If several rows match, the last one wins. If none match, data keeps recId 0 and is
            // inserted below.
            foreach (oSurfaceFieldData row in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceFieldData), "surfaceItemId,surfaceFieldID", itemId + "," + fieldId, "", "pal_", false))
                data = row;
            // The surface id is taken from the field definition. If no field matches, it keeps its
            // default.
            foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", fieldId.ToString(), "", "pal_", false))
                data.surfaceId = field.surfaceId;
            data.surfaceItemId = itemId;
            data.surfaceFieldID = fieldId;
            // For item 42 the value is "42/{guid}.png", relative to ~/upload/surface/.
            data.surfaceFieldValueChar = itemId + "/" + fileName;
            if (data.recId > 0)
                xData.UpdateTyped("recId", data.recId.ToString(), typeof(oSurfaceFieldData), data, "pal_", false);
            else
                data.recId = xData.SaveTyped("recId", typeof(oSurfaceFieldData), data, "pal_", false);
            lblImageResult.Text = "The image was saved.";
        }
        catch (Exception ex)
        {
            exception.HandleException("imageUpload:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
            Response.Redirect("/error", false);
        }
    }
}
