/*
 * Drives the repeaters and link buttons that list the child records of the current surface item.
 * On bind, it shows or hides the header and footer action cells from the child surface's grid
 * options and the user's level. On click, it switches between grid and compare panels, and it
 * creates, opens, edits, clones, saves, cancels or soft-deletes child items. Handlers find their
 * target in one of three places: by rewriting the clicked button's ID into a sibling control ID,
 * from its CommandArgument, or from a compare dropdown. They then look up records through xData
 * and either act in place (row or grid edit toggles, BindChildGrid rebinds) or put an
 * oSurfaceControlParcel and the child name into Session and redirect to the same page with
 * ?mode=form or ?mode=view. Handlers wrapped in try log failures and send the user to /error.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Xml.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Reflection;

using Telerik.Web.UI;
using framework_business;
using framework_library;


public partial class controls_surface_custom_SurgicalNotes_form : framework_business.ISurfaceBase
{
    #region child surface events

    /// <summary>
    /// Fires for every repeater item, but acts only on the header and footer items, where the th*
    /// and tf* action cells are shown or hidden; data rows pass through untouched.
    /// </summary>
    protected void rptSurfaceChildGrid_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {

        try
        {
            Repeater rpt = (Repeater)sender;
            // The hidden field is searched for under the repeater's first control (the header
            // item) and that item's first child. The header template must therefore hold
            // hfChildSurfaceId, or reading its Value when the options must be loaded throws and
            // the catch redirects to /error.
            HiddenField hfChildSurfaceId = (HiddenField)rpt.Controls[0].Controls[0].FindControl("hfChildSurfaceId");
            oUser User = handler.ReturnUser();

            if (e.Item.ItemType == ListItemType.Header)
            {
                DataTable dtChildGridButtons = new DataTable();
                // The grid options table is kept under the single Session key "childButtons". When
                // utils.verifySession reports it present, the cached table is reused and no lookup
                // by surfaceId is made.
                if (utils.verifySession("childButtons"))
                {
                    dtChildGridButtons = (DataTable)Session["childButtons"];
                }
                else
                {
                    dtChildGridButtons = xData.GetTypedByCriteriaSpecificTable("redId", typeof(oSurfaceGridOptions), "surfaceId", hfChildSurfaceId.Value.ToString(), "", "pal_");
                    Session["childButtons"] = dtChildGridButtons;
                }

                // Only the first options row is read, because the loop ends with break. An empty
                // table leaves every cell at its template visibility.
                if (dtChildGridButtons.Rows.Count > 0)
                {
                    foreach (DataRow row in dtChildGridButtons.Rows)
                    {
                        // TryParse leaves 0 when the text is empty or not a number, so a missing
                        // access level becomes a threshold of 0. Unparsable allow flags become
                        // false, which hides the matching cell.
                        int editType = 0;
                        int.TryParse(row["editAccessType"].ToString(), out editType);

                        int viewType = 0;
                        int.TryParse(row["viewAccessType"].ToString(), out viewType);

                        int removeType = 0;
                        int.TryParse(row["removeAccessType"].ToString(), out removeType);

                        int cloneType = 0;
                        int.TryParse(row["cloneAccessType"].ToString(), out cloneType);

                        bool showWizard = false;
                        bool.TryParse(row["showWizardStatus"].ToString(), out showWizard);

                        bool allowEdit = false;
                        bool.TryParse(row["allowEdit"].ToString(), out allowEdit);

                        bool allowView = false;
                        bool.TryParse(row["allowView"].ToString(), out allowView);

                        bool allowRemove = false;
                        bool.TryParse(row["allowRemove"].ToString(), out allowRemove);

                        bool allowClone = false;
                        bool.TryParse(row["allowClone"].ToString(), out allowClone);

                        // Each cell is optional in the template; a missing cell is skipped instead
                        // of throwing on the cast.
                        if (e.Item.FindControl("thStatus") != null)
                        {
                            HtmlTableCell thStatus = (HtmlTableCell)e.Item.FindControl("thStatus");
                            // The status column follows showWizardStatus alone, with no user-level
                            // check.
                            thStatus.Visible = showWizard;
                        }

                        if (e.Item.FindControl("thEdit") != null)
                        {
                            HtmlTableCell thEdit = (HtmlTableCell)e.Item.FindControl("thEdit");
                            // A cell shows only when its allow flag is true and the user's level
                            // reaches the access threshold; when userType is 5, mimicUserType is
                            // compared instead. Example: editAccessType 3 and userType 4 shows the
                            // cell, while userType 5 with mimicUserType 2 hides it because 2 is
                            // below 3.
                            thEdit.Visible = allowEdit && ((User.userType >= editType && User.userType != 5) || (User.mimicUserType >= editType && User.userType == 5));
                        }

                        if (e.Item.FindControl("thView") != null)
                        {
                            HtmlTableCell thView = (HtmlTableCell)e.Item.FindControl("thView");
                            thView.Visible = allowView && ((User.userType >= viewType && User.userType != 5) || (User.mimicUserType >= viewType && User.userType == 5));
                        }

                        if (e.Item.FindControl("thRemove") != null)
                        {
                            HtmlTableCell thRemove = (HtmlTableCell)e.Item.FindControl("thRemove");
                            thRemove.Visible = allowRemove && ((User.userType >= removeType && User.userType != 5) || (User.mimicUserType >= removeType && User.userType == 5));
                        }

                        if (e.Item.FindControl("thClone") != null)
                        {
                            HtmlTableCell thClone = (HtmlTableCell)e.Item.FindControl("thClone");
                            thClone.Visible = allowClone && ((User.userType >= cloneType && User.userType != 5) || (User.mimicUserType >= cloneType && User.userType == 5));
                        }

                        // Stops after the first options row, so any further rows never affect
                        // visibility.
                        break;
                    }
                }
            }

            // The footer repeats the header's lookup and rules on the tf* cells, so the footer
            // columns stay aligned with the header columns above them.
            if (e.Item.ItemType == ListItemType.Footer)
            {
                DataTable dtChildGridButtons = new DataTable();
                if (utils.verifySession("childButtons"))
                {
                    dtChildGridButtons = (DataTable)Session["childButtons"];
                }
                else
                {
                    dtChildGridButtons = xData.GetTypedByCriteriaSpecificTable("redId", typeof(oSurfaceGridOptions), "surfaceId", hfChildSurfaceId.Value.ToString(), "", "pal_");
                    Session["childButtons"] = dtChildGridButtons;
                }

                if (dtChildGridButtons.Rows.Count > 0)
                {
                    foreach (DataRow row in dtChildGridButtons.Rows)
                    {
                        int editType = 0;
                        int.TryParse(row["editAccessType"].ToString(), out editType);

                        int viewType = 0;
                        int.TryParse(row["viewAccessType"].ToString(), out viewType);

                        int removeType = 0;
                        int.TryParse(row["removeAccessType"].ToString(), out removeType);

                        int cloneType = 0;
                        int.TryParse(row["cloneAccessType"].ToString(), out cloneType);

                        bool showWizard = false;
                        bool.TryParse(row["showWizardStatus"].ToString(), out showWizard);

                        bool allowEdit = false;
                        bool.TryParse(row["allowEdit"].ToString(), out allowEdit);

                        bool allowView = false;
                        bool.TryParse(row["allowView"].ToString(), out allowView);

                        bool allowRemove = false;
                        bool.TryParse(row["allowRemove"].ToString(), out allowRemove);

                        bool allowClone = false;
                        bool.TryParse(row["allowClone"].ToString(), out allowClone);

                        if (e.Item.FindControl("tfStatus") != null)
                        {
                            HtmlTableCell tfStatus = (HtmlTableCell)e.Item.FindControl("tfStatus");
                            tfStatus.Visible = showWizard;
                        }

                        if (e.Item.FindControl("tfEdit") != null)
                        {
                            HtmlTableCell tfEdit = (HtmlTableCell)e.Item.FindControl("tfEdit");
                            tfEdit.Visible = allowEdit && ((User.userType >= editType && User.userType != 5) || (User.mimicUserType >= editType && User.userType == 5));
                        }

                        if (e.Item.FindControl("tfView") != null)
                        {
                            HtmlTableCell tfView = (HtmlTableCell)e.Item.FindControl("tfView");
                            tfView.Visible = allowView && ((User.userType >= viewType && User.userType != 5) || (User.mimicUserType >= viewType && User.userType == 5));
                        }

                        if (e.Item.FindControl("tfRemove") != null)
                        {
                            HtmlTableCell tfRemove = (HtmlTableCell)e.Item.FindControl("tfRemove");
                            tfRemove.Visible = allowRemove && ((User.userType >= removeType && User.userType != 5) || (User.mimicUserType >= removeType && User.userType == 5));
                        }

                        if (e.Item.FindControl("tfClone") != null)
                        {
                            HtmlTableCell tfClone = (HtmlTableCell)e.Item.FindControl("tfClone");
                            tfClone.Visible = allowClone && ((User.userType >= cloneType && User.userType != 5) || (User.mimicUserType >= cloneType && User.userType == 5));
                        }

                        break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Logs through exception.HandleException with the method name and session user. The
            // redirect passes false for endResponse, so the request is not aborted and the rest of
            // the page lifecycle still runs.
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }

    }

    protected void rptSurfaceChildGrid_PreRender(object sender, EventArgs e) {
    }

    /// <summary>
    /// Shows the grid panel and hides the compare panel for one child by swapping the button's ID
    /// prefix. Example: btnGridViewChild_12_0 targets pnlSurfaceGrid_12_0 and
    /// pnlSurfaceCompare_12_0 inside pnlSurfaceForm.
    /// </summary>
    protected void btnGridViewChild_Click(object sender, EventArgs e)
    {
        try
        {
            // This is an exact type comparison, so a control derived from LinkButton would fall
            // through and do nothing.
            if (sender.GetType() == typeof(LinkButton))
            {
                LinkButton lnk = (LinkButton)sender;
                string currPnlSurfaceGridId = lnk.ID.Replace("btnGridViewChild_", "pnlSurfaceGrid_");
                string currPnlSurfaceCompareId = lnk.ID.Replace("btnGridViewChild_", "pnlSurfaceCompare_");

                // A missing panel is skipped; a control found under that ID must be a Panel, or
                // the cast throws into the catch.
                if (pnlSurfaceForm.FindControl(currPnlSurfaceGridId) != null)
                    ((Panel)pnlSurfaceForm.FindControl(currPnlSurfaceGridId)).Visible = true;

                if (pnlSurfaceForm.FindControl(currPnlSurfaceCompareId) != null)
                    ((Panel)pnlSurfaceForm.FindControl(currPnlSurfaceCompareId)).Visible = false;
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Mirror of btnGridViewChild_Click: hides the grid panel and shows the compare panel named by
    /// the same ID suffix.
    /// </summary>
    protected void btnCompareViewChild_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                LinkButton lnk = (LinkButton)sender;
                string currPnlSurfaceGridId = lnk.ID.Replace("btnCompareViewChild_", "pnlSurfaceGrid_");
                string currPnlSurfaceCompareId = lnk.ID.Replace("btnCompareViewChild_", "pnlSurfaceCompare_");

                if (pnlSurfaceForm.FindControl(currPnlSurfaceGridId) != null)
                    ((Panel)pnlSurfaceForm.FindControl(currPnlSurfaceGridId)).Visible = false;

                if (pnlSurfaceForm.FindControl(currPnlSurfaceCompareId) != null)
                    ((Panel)pnlSurfaceForm.FindControl(currPnlSurfaceCompareId)).Visible = true;
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }


    /// <summary>
    /// Starts a new child item of the surface encoded in the button ID. Depending on the child's
    /// grid options, the item is either created at once inside the grid or handed to the form page
    /// through Session and a redirect.
    /// </summary>
    protected void btnNewChild_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {

                // A published parent is saved first so the child work starts from stored parent
                // data.
                if (SurfaceApp.isPublished)
                    PerformSave(false, false, true);

                int currSurfaceId = 0;
                LinkButton lnk = (LinkButton)sender;
                string theButtonId_temp;
                // The surface id is decoded from the ID. Example: btnNewChild_Form12_3 becomes
                // "12_3" after the prefix is removed, and cutting at the first underscore leaves
                // "12", so currSurfaceId is 12. Plain btnNewChild_12_0 gives 12 the same way.
                if (lnk.ID.Contains("btnNewChild_Compare"))
                    theButtonId_temp = lnk.ID.Replace("btnNewChild_Compare", "");
                else if (lnk.ID.Contains("btnNewChild_Form"))
                    theButtonId_temp = lnk.ID.Replace("btnNewChild_Form", "");
                else
                    theButtonId_temp = lnk.ID.Replace("btnNewChild_", "");

                // If no underscore remains, IndexOf returns -1 and Remove throws
                // ArgumentOutOfRangeException, which ends in the catch.
                theButtonId_temp = theButtonId_temp.Remove(theButtonId_temp.IndexOf("_"));
                int.TryParse(theButtonId_temp, out currSurfaceId);


                // A child needs a stored parent item id. While SurfaceAppItemId is still 0, the
                // parent is saved, and nothing else happens if that save fails.
                if (SurfaceAppItemId == 0)
                {
                    if (!PerformSave(false, false, true))
                        return;
                }

                if (currSurfaceId > 0)
                {
                    bool AlwaysShowFormControls = false;
                    // The flag is overwritten on each options row, so the last row returned
                    // decides the mode.
                    foreach (oSurfaceGridOptions aO in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", currSurfaceId.ToString(), "", "pal_"))
                    {
                        AlwaysShowFormControls = aO.surfaceGridEditTypeId == 3;
                    }

                    // Inline mode creates and saves the child straight away, with no trip to the
                    // form page.
                    if (AlwaysShowFormControls)
                    {
                        foreach (oSurface childRecord in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", currSurfaceId.ToString(), "", "pal_"))
                        {
                            // For btnNewChild_12_0 this leaves "0", so for a child named Notes the
                            // repeater searched for is rptNotesChild00.
                            string theButtonId = lnk.ID.Replace("btnNewChild_" + currSurfaceId.ToString() + "_", "");

                            int num = 0;

                            string rptCurrSurfaceGridId = "rpt" + childRecord.name + "Child" + num.ToString() + theButtonId;
                            // The item is created only when that repeater exists on the form;
                            // otherwise the click does nothing for this record.
                            if (pnlSurfaceForm.FindControl(rptCurrSurfaceGridId) != null && pnlSurfaceForm.FindControl(rptCurrSurfaceGridId) is Repeater)
                            {

                                //create new surface item for child surface
                                oSurfaceItem sItem = new oSurfaceItem();
                                sItem.createdBy = this.User.recId;
                                sItem.dateCreated = DateTime.Now;
                                sItem.isActive = true;
                                sItem.isDeleted = false;
                                sItem.isWizardCompleted = false;
                                sItem.lastTabCompleted = 0;
                                sItem.surfaceId = currSurfaceId;
                                // SaveTyped returns the new item's recId, which the field-data
                                // rows below need, so the item must be stored first.
                                int theNewSurfaceItemId = xData.SaveTyped("recId", typeof(oSurfaceItem), sItem, "pal_");

                                //save foreign key to parent record id in form controls
                                //insert query data item for child surface
                                DataTable fieldTable = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceField), "surfaceId", currSurfaceId.ToString(), "sequence", "pal_");
                                DataTable fieldDataTable = xData.GetTypedByCriteriaSpecificTable("recId", typeof(oSurfaceFieldData), "surfaceId", currSurfaceId.ToString(), "", "pal_");

                                EnumerableRowCollection<DataRow> fieldDataTable_linq = fieldTable.AsEnumerable();
                                EnumerableRowCollection<DataRow> queryFieldDataResults_linq = fieldDataTable.AsEnumerable();

                                // Only fields named ParentSurfaceItemId are picked out. Each one
                                // gets a field-data row whose numeric value is the parent's item
                                // id, and that is what links the child to this parent. A child
                                // surface with no such field gets an item with no parent link.
                                var grdFields_linq =
                                fieldDataTable_linq.Where(grdFields => grdFields.Field<string>("surfaceFieldName").Equals("ParentSurfaceItemId"));

                                foreach (DataRow parentFieldIdRow in grdFields_linq.ToList())
                                {
                                    //add parentitem ID field
                                    oSurfaceFieldData queryFieldDataItem = new oSurfaceFieldData();
                                    queryFieldDataItem.surfaceId = currSurfaceId;
                                    queryFieldDataItem.surfaceItemId = theNewSurfaceItemId;
                                    queryFieldDataItem.surfaceFieldValueNum = SurfaceAppItemId;
                                    queryFieldDataItem.surfaceFieldID = int.Parse(parentFieldIdRow["recId"].ToString());

                                    xData.SaveTyped("recId", typeof(oSurfaceFieldData), queryFieldDataItem, "pal_");
                                }

                                //save child query item in view
                                xData.SaveSurfaceItemToQueryTable(currSurfaceId, theNewSurfaceItemId);

                                //save child surface data
                                SaveChildSurfaceData(SurfaceAppItemId, false, currSurfaceId);


                            }
                        }

                    }
                    else
                    {


                        // Form mode: a blank item for the child surface is packed into a parcel
                        // and the user is sent to the form page to fill it in.
                        foreach (oSurface childRecord in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", currSurfaceId.ToString(), "", "pal_"))
                        {

                            oSurfaceItem sItem = new oSurfaceItem();
                            sItem.surfaceId = currSurfaceId;

                            // If the generated _form.ascx for the child is missing under
                            // surfacePath, BuildControl runs first so the form page has a control
                            // to load.
                            if (!File.Exists(Server.MapPath(surfacePath + childRecord.name + "_form.ascx")))
                            {
                                BuildControl(childRecord);
                            }

                            oSurfaceControlParcel parms = new oSurfaceControlParcel();
                            parms.SurfaceApp = childRecord;
                            parms.SurfaceAppItem = sItem;

                            // When this form is itself a child, the parcel also carries this
                            // form's own parent as ChildParentSurfaceId and
                            // ChildParentSurfaceItemId, and IsSubChildSurface is set. At top level
                            // those ids are 0 and the flag is false.
                            if (IsChildSurface)
                            {
                                parms.ParentSurfaceId = SurfaceApp.recId;
                                parms.ParentSurfaceItemId = SurfaceAppItemId;
                                parms.ChildParentSurfaceId = ParentSurfaceId;
                                parms.ChildParentSurfaceItemId = base.ParentSurfaceItemId;
                                parms.IsChildSurface = true;
                                parms.IsSubChildSurface = true;
                                parms.IsClone = false;
                            }
                            else
                            {
                                parms.ParentSurfaceId = SurfaceApp.recId;
                                parms.ParentSurfaceItemId = SurfaceAppItemId;
                                parms.ChildParentSurfaceId = 0;
                                parms.ChildParentSurfaceItemId = 0;
                                parms.IsChildSurface = true;
                                parms.IsSubChildSurface = false;
                                parms.IsClone = false;

                            }
                            // Session carries the parcel and child name across the redirect.
                            // Split('?')[0] drops the current query string so that only mode=form
                            // remains.
                            Session["SurfaceControlParcel"] = parms;
                            Session["childAppName"] = childRecord.name;
                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }

    }

    /// <summary>
    /// Opens an existing child item read-only. The CommandArgument is a surface item recId: the
    /// item is loaded, then its surface, and both go into the parcel before redirecting with
    /// mode=view.
    /// </summary>
    protected void lnkViewChild_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                // int.Parse throws on an empty or non-numeric CommandArgument, which is handled by
                // the catch.
                int currSurfaceId = int.Parse(((LinkButton)sender).CommandArgument);
                if (currSurfaceId > 0)
                {
                    foreach (oSurfaceItem surfaceItem in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", currSurfaceId.ToString(), "", "pal_"))
                    {
                        foreach (oSurface childRecord in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", surfaceItem.surfaceId.ToString(), "", "pal_"))
                        {

                            // Same on-demand generation as the form route, but it checks for the
                            // _view.ascx control.
                            if (!File.Exists(Server.MapPath(surfacePath + childRecord.name + "_view.ascx")))
                            {
                                BuildControl(childRecord);
                            }

                            oSurfaceControlParcel parms = new oSurfaceControlParcel();
                            parms.SurfaceApp = childRecord;
                            parms.SurfaceAppItem = surfaceItem;

                            if (IsChildSurface)
                            {
                                parms.ParentSurfaceId = SurfaceApp.recId;
                                parms.ParentSurfaceItemId = SurfaceAppItemId;
                                parms.ChildParentSurfaceId = ParentSurfaceId;
                                parms.ChildParentSurfaceItemId = base.ParentSurfaceItemId;
                                parms.IsChildSurface = true;
                                parms.IsSubChildSurface = true;
                                parms.IsClone = false;
                            }
                            else
                            {
                                parms.ParentSurfaceId = SurfaceApp.recId;
                                parms.ParentSurfaceItemId = SurfaceAppItemId;
                                parms.ChildParentSurfaceId = 0;
                                parms.ChildParentSurfaceItemId = 0;
                                parms.IsChildSurface = true;
                                parms.IsSubChildSurface = false;
                                parms.IsClone = false;

                            }
                            Session["SurfaceControlParcel"] = parms;
                            Session["childAppName"] = childRecord.name;
                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=view", false);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }

    }

    /// <summary>
    /// Edits the item picked in the matching compare dropdown, found by rewriting lnkEdit to
    /// ddlCompare in the button ID. No repeater row is passed, so EditChild acts only when the
    /// child's grid edit type is Unique_Form.
    /// </summary>
    protected void lnkEditCompareChild_Click(object sender, EventArgs e)
    {
        LinkButton lnk = (LinkButton)sender;
        string ddlCompareId = lnk.ID.Replace("lnkEdit", "ddlCompare");

        if (pnlSurfaceForm.FindControl(ddlCompareId) != null)
        {
            DropDownList ddl = (DropDownList)pnlSurfaceForm.FindControl(ddlCompareId);
            // The dropdown's selected value is the surface item recId; an empty selection makes
            // Convert.ToInt32 throw FormatException.
            int _itemId = Convert.ToInt32(ddl.SelectedValue);
            EditChild(_itemId);
        }
    }

    /// <summary>
    /// Same dropdown lookup as lnkEditCompareChild_Click, but the selected item goes to
    /// EditSurface.
    /// </summary>
    protected void lnkEditCompare_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                LinkButton lnk = (LinkButton)sender;
                string ddlCompareId = lnk.ID.Replace("lnkEdit", "ddlCompare");
                if (pnlSurfaceForm.FindControl(ddlCompareId) != null)
                {
                    DropDownList ddl = (DropDownList)pnlSurfaceForm.FindControl(ddlCompareId);
                    int _itemId = Convert.ToInt32(ddl.SelectedValue);
                    EditSurface(_itemId);
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Finds the compare dropdown by rewriting lnkClone to ddlCompare and passes the selected item
    /// id to CloneSurface.
    /// </summary>
    protected void lnkCloneCompare_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                LinkButton lnk = (LinkButton)sender;
                string ddlCompareId = lnk.ID.Replace("lnkClone", "ddlCompare");
                if (pnlSurfaceForm.FindControl(ddlCompareId) != null)
                {
                    DropDownList ddl = (DropDownList)pnlSurfaceForm.FindControl(ddlCompareId);
                    int _itemId = Convert.ToInt32(ddl.SelectedValue);
                    CloneSurface(_itemId);
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Clone from a compare dropdown: EditChild runs with no row and isClone true, so only a
    /// Unique_Form child reaches the form page, flagged as a clone.
    /// </summary>
    protected void lnkCloneCompareChild_Click(object sender, EventArgs e)
    {
        LinkButton lnk = (LinkButton)sender;
        string ddlCompareId = lnk.ID.Replace("lnkClone", "ddlCompare");

        if (pnlSurfaceForm.FindControl(ddlCompareId) != null)
        {
            DropDownList ddl = (DropDownList)pnlSurfaceForm.FindControl(ddlCompareId);
            int _itemId = Convert.ToInt32(ddl.SelectedValue);
            EditChild(_itemId, null, true);
        }
    }

    /// <summary>
    /// Edits a child from its grid row. The CommandArgument holds the item recId, and the row is
    /// passed on so the in-grid edit modes can act.
    /// </summary>
    protected void lnkEditChild_Click(object sender, EventArgs e)
    {

        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                int currSurfaceId = int.Parse(((LinkButton)sender).CommandArgument);
                if (currSurfaceId > 0)
                {
                    // The button must sit one container below the RepeaterItem, because
                    // Parent.Parent is cast to RepeaterItem and any other layout throws
                    // InvalidCastException.
                    RepeaterItem rptItem = (RepeaterItem)((LinkButton)sender).Parent.Parent;
                    EditChild(currSurfaceId, rptItem);
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }
    /// <summary>
    /// Loads the item, reads its surface's grid options and dispatches on the edit type.
    /// Unique_Form redirects to the form page, while the two in-grid types need rptItem and do
    /// nothing without it. isClone is passed only into the parcel.
    /// </summary>
    private void EditChild(int itemId, RepeaterItem rptItem = null, bool isClone = false)
    {

        foreach (oSurfaceItem sItem in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", itemId.ToString(), "", "pal_"))
        {
            foreach (oSurfaceGridOptions sGridAttr in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", sItem.surfaceId.ToString(), "", "pal_"))
            {

                // Enum.ToObject accepts any integer, so an id that matches no case falls through
                // the switch and nothing happens.
                framework_business.pNums.SurfaceGridEditType editType = (framework_business.pNums.SurfaceGridEditType)Enum.ToObject(typeof(framework_business.pNums.SurfaceGridEditType), sGridAttr.surfaceGridEditTypeId);
                switch (editType)
                {
                    case framework_business.pNums.SurfaceGridEditType.Unique_Form:

                        foreach (oSurface childRecord in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", sItem.surfaceId.ToString(), "", "pal_"))
                        {
                            // The form control is generated on demand, as in btnNewChild_Click.
                            if (!File.Exists(Server.MapPath(surfacePath + childRecord.name + "_form.ascx")))
                            {
                                BuildControl(childRecord);
                            }

                            oSurfaceControlParcel parms = new oSurfaceControlParcel();
                            parms.SurfaceApp = childRecord;
                            parms.SurfaceAppItem = sItem;

                            if (IsChildSurface)
                            {
                                parms.ParentSurfaceId = SurfaceApp.recId;
                                parms.ParentSurfaceItemId = SurfaceAppItemId;
                                parms.ChildParentSurfaceId = ParentSurfaceId;
                                parms.ChildParentSurfaceItemId = base.ParentSurfaceItemId;
                                parms.IsChildSurface = true;
                                parms.IsSubChildSurface = true;
                                // The clone flag travels in the parcel; this method itself copies
                                // no data.
                                parms.IsClone = isClone;
                            }
                            else
                            {
                                parms.ParentSurfaceId = SurfaceApp.recId;
                                parms.ParentSurfaceItemId = SurfaceAppItemId;
                                parms.ChildParentSurfaceId = 0;
                                parms.ChildParentSurfaceItemId = 0;
                                parms.IsChildSurface = true;
                                parms.IsSubChildSurface = false;
                                parms.IsClone = isClone;

                            }
                            Session["SurfaceControlParcel"] = parms;
                            Session["childAppName"] = childRecord.name;
                            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
                        }
                        break;
                    // Edit_Row_In_Grid switches only this row into edit mode.
                    case framework_business.pNums.SurfaceGridEditType.Edit_Row_In_Grid:
                        if (rptItem != null)
                        {
                            ToggleRowEdit(itemId, sItem, true, rptItem);
                        }
                        break;
                    // Always_Show_Form_In_Grid hands the whole grid to ToggleGridEdit; a
                    // RepeaterItem's Parent is its Repeater.
                    case framework_business.pNums.SurfaceGridEditType.Always_Show_Form_In_Grid:
                        if (rptItem != null)
                        {
                            ToggleGridEdit(true, (Repeater)rptItem.Parent, itemId, sItem.surfaceId);
                        }
                        break;
                }
            }
        }
    }


    /// <summary>
    /// Clones a child from its grid row. Here the sender's direct Parent is cast to RepeaterItem,
    /// so the clone link must sit directly in the item.
    /// </summary>
    protected void lnkCloneChild_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                int currSurfaceId = int.Parse(((LinkButton)sender).CommandArgument);
                if (currSurfaceId > 0)
                {
                    RepeaterItem rptItem = (RepeaterItem)((LinkButton)sender).Parent;
                    EditChild(currSurfaceId, rptItem, true);
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }

    }

    /// <summary>
    /// Soft-deletes a child item: isDeleted is set and saved, and the record is not removed from
    /// its own table.
    /// </summary>
    protected void lnkRemoveChild_Click(object sender, EventArgs e)
    {
        try
        {
            if (sender.GetType() == typeof(LinkButton))
            {
                int currSurfaceId = int.Parse(((LinkButton)sender).CommandArgument);
                foreach (oSurfaceItem sItem in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", currSurfaceId.ToString(), "", "pal_"))
                {

                    //delete
                    sItem.isDeleted = true;
                    // The query-table and published-copy deletions, the rebind and the message all
                    // happen only when the update reports success.
                    if (xData.UpdateTyped("recId", sItem.recId.ToString(), typeof(oSurfaceItem), sItem, "pal_"))
                    {
                        //delete draft item
                        xData.DeleteSurfaceItemFromQueryTable(sItem.surfaceId, sItem.recId);

                        //delete published item
                        xData.DeletePublishedSurfaceItem(sItem.surfaceId, sItem.recId);

                        // Rebinding the child's grid drops the deleted row from the list.
                        foreach (oSurface currSurface in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", sItem.surfaceId.ToString(), "", "pal_"))
                        {
                            BindChildGrid(currSurface);
                        }

                        // The message appears only when an item matched and was updated; an
                        // unknown recId leaves the page unchanged.
                        pnlResult.Visible = true;
                        lblResult.Text = "the selected item was deleted successfully.";

                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }

    }

    /// <summary>
    /// Saves a child row being edited in the grid. A whole-grid form (edit type id 3) is saved in
    /// one pass; any other type saves just this row and switches it back to read mode. The grid is
    /// then rebound.
    /// </summary>
    protected void lnkSaveRowChild_Click(object sender, EventArgs e)
    {
        try
        {

            if (sender.GetType() == typeof(LinkButton))
            {

                LinkButton lnk = (LinkButton)sender;
                // Parent.Parent must be the RepeaterItem, as in lnkEditChild_Click.
                RepeaterItem rptItem = (RepeaterItem)lnk.Parent.Parent;
                oSurfaceItem sItem = new oSurfaceItem();
                int recId = int.Parse(((LinkButton)sender).CommandArgument);
                if (recId > 0)
                {
                    // Takes the first item with that recId. If none matches, sItem stays the empty
                    // object created above.
                    foreach (oSurfaceItem i in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", recId.ToString(), "", "pal_"))
                    {
                        sItem = i;
                        break;
                    }



                    foreach (oSurfaceGridOptions aO in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", sItem.surfaceId.ToString(), "", "pal_"))
                    {
                        if (aO.surfaceGridEditTypeId == 3)
                        {
                            // With edit type id 3 every row is in edit mode, so SaveSurfaceGrid
                            // saves the whole repeater, not just this row.
                            SaveSurfaceGrid((Repeater)rptItem.Parent, sItem.surfaceId, true, 0);
                        }
                        else
                        {
                            ArrayList allControls = new ArrayList();
                            // SaveSurfaceRow fills sItem and collects the row's field-data objects
                            // into allControls through the ref parameters.
                            SaveSurfaceRow(ref sItem, ref allControls, rptItem);
                            // The field data, the query-table entry and the switch back to read
                            // mode all depend on the item update succeeding, so a failed update
                            // leaves the row in edit mode.
                            if (xData.UpdateTyped("recId", sItem.recId.ToString(), typeof(oSurfaceItem), sItem, "pal_"))
                            {

                                xData.UpdateTypedCollection("recId", typeof(oSurfaceFieldData), allControls, "pal_");

                                xData.SaveSurfaceItemToQueryTable(sItem.surfaceId, sItem.recId);

                                ToggleRowEdit(sItem.recId, sItem, false, rptItem);

                            }
                        }
                        //rebind and/or back-end
                        foreach (oSurface ss in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", sItem.surfaceId.ToString(), "", "pal_"))
                        {
                            // The rebind runs for every options row, whichever branch was taken,
                            // so the grid reflects what was stored.
                            BindChildGrid(ss);
                        }

                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }

    /// <summary>
    /// Leaves edit mode without saving. A whole-grid form is rebound from stored data, which drops
    /// unsaved input; otherwise only this row is toggled back.
    /// </summary>
    protected void lnkCancelChild_Click(object sender, EventArgs e)
    {
        try
        {

            if (sender.GetType() == typeof(LinkButton))
            {
                oSurfaceItem sItem = new oSurfaceItem();
                int recId = int.Parse(((LinkButton)sender).CommandArgument);
                if (recId > 0)
                {
                    // Takes the first matching item; when none matches, the empty sItem keeps
                    // recId at its default and the toggle below is skipped.
                    foreach (oSurfaceItem i in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", recId.ToString(), "", "pal_"))
                    {
                        sItem = i;
                        break;
                    }

                    foreach (oSurfaceGridOptions aO in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", sItem.surfaceId.ToString(), "", "pal_"))
                    {
                        if (aO.surfaceGridEditTypeId == 3)
                        {
                            foreach (oSurface ss in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", sItem.surfaceId.ToString(), "", "pal_"))
                            {
                                BindChildGrid(ss);
                            }
                        }
                        else
                        {
                            LinkButton lnk = (LinkButton)sender;
                            // Parent.Parent must be the RepeaterItem holding the row's edit
                            // controls.
                            RepeaterItem rptItem = (RepeaterItem)lnk.Parent.Parent;
                            ArrayList allControls = new ArrayList();
                            if (sItem.recId > 0)
                            {
                                // The toggle runs only for a loaded item with a positive recId.
                                ToggleRowEdit(sItem.recId, sItem, false, rptItem);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            Response.Redirect("/error", false);
        }
    }





    #endregion
}
