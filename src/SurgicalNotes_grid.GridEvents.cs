/*
 * Handles the events of a grid control for surface items, and all handlers share the page's
 * SurfaceApp, SurfaceAppItem and SurfaceAppItemId state. While the repeater binds, ItemDataBound
 * hides header, footer and row cells using one access rule: a userType of 5 is judged by
 * mimicUserType, and any other value by userType itself. It also colours two status buttons from
 * the item's query row. Save and cancel find the repeater row as the clicked button's grandparent,
 * save or discard either the whole grid or one row depending on SurfaceAppGridEditTypeId, and then
 * rebind using the paging values held in page controls. The remaining handlers either store values
 * in Session and redirect, or reload a child control and open a client modal through a startup
 * script.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using framework_business;
using framework_library;

public partial class controls_surface_custom_SurgicalNotes_grid : framework_business.ISurfaceBase
{
	// SURFACE CUSTOM CONTROL

	#region events

	#region repeater events
	protected void rptSurfaceGrid_ItemDataBound(Object sender, RepeaterItemEventArgs e)
	{
		// Any failure while binding an item is logged and sent to /error; endResponse is false, so
		// the handler returns normally instead of aborting the thread.
		try
		{
			// The event fires once for the header, the footer and every row, so the user is
			// fetched again for each of them.
			oUser objUser = handler.ReturnUser();

			#region header
			if (e.Item.ItemType == ListItemType.Header)
			{
				if (e.Item.FindControl("thUserLink") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("thUserLink");
					// The user link column is shown only when the app links users and userType is
					// exactly 4; the footer and each row apply the same test, which keeps the
					// columns aligned.
					tcHeader.Visible = (SurfaceApp.linkUser && objUser.userType == 4);
				}

				// The DataTable filter string becomes "surfaceFieldTypeId=22". Each matching row
				// is cast to oSurfaceField, and its header cell id is "th" plus the field name;
				// fields whose cell is not in the template are skipped.
				foreach (oSurfaceField s in MainFieldTable.Select("surfaceFieldTypeId=" + 22).AsEnumerable().Cast<oSurfaceField>())
				{
					if (e.Item.FindControl("th" + s.surfaceFieldName) != null)
					{
						HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("th" + s.surfaceFieldName);
						// Example of the access rule: with accessLevel 3, a user with userType 5
						// and mimicUserType 4 sees the cell, while a user with userType 2 does
						// not.
						tcHeader.Visible = (((objUser.userType >= s.accessLevel && objUser.userType != 5) || (objUser.mimicUserType >= s.accessLevel && objUser.userType == 5)));
					}
				}

				if (e.Item.FindControl("thStatus") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("thStatus");
					// The status column depends only on the grid option and has no access check.
					tcHeader.Visible = (MainGridOptions.showWizardStatus);
				}

				if (e.Item.FindControl("thEdit") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("thEdit");
					// Edit, view, remove and clone each need their allow flag and also the access
					// rule, checked against that action's own access type.
					tcHeader.Visible = (MainGridOptions.allowEdit && ((objUser.userType >= MainGridOptions.editAccessType && objUser.userType != 5) || (objUser.mimicUserType >= MainGridOptions.editAccessType && objUser.userType == 5)));
				}
				if (e.Item.FindControl("thView") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("thView");
					tcHeader.Visible = (MainGridOptions.allowView && ((objUser.userType >= MainGridOptions.viewAccessType && objUser.userType != 5) || (objUser.mimicUserType >= MainGridOptions.viewAccessType && objUser.userType == 5)));
				}
				if (e.Item.FindControl("thRemove") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("thRemove");
					tcHeader.Visible = (MainGridOptions.allowRemove && ((objUser.userType >= MainGridOptions.removeAccessType && objUser.userType != 5) || (objUser.mimicUserType >= MainGridOptions.removeAccessType && objUser.userType == 5)));
				}
				if (e.Item.FindControl("thClone") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("thClone");
					tcHeader.Visible = (MainGridOptions.allowClone && ((objUser.userType >= MainGridOptions.cloneAccessType && objUser.userType != 5) || (objUser.mimicUserType >= MainGridOptions.cloneAccessType && objUser.userType == 5)));
				}
			}
			#endregion

			#region footer
			// The footer repeats the header logic using the "tf" prefix, so any change to one must
			// be made to the other or the columns will no longer line up.
			if (e.Item.ItemType == ListItemType.Footer)
			{
				if (e.Item.FindControl("tfUserLink") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("tfUserLink");
					tcHeader.Visible = (SurfaceApp.linkUser && objUser.userType == 4);
				}

				foreach (oSurfaceField s in MainFieldTable.Select("surfaceFieldTypeId=" + 22).AsEnumerable().Cast<oSurfaceField>())
				{
					if (e.Item.FindControl("tf" + s.surfaceFieldName) != null)
					{
						HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("tf" + s.surfaceFieldName);
						tcHeader.Visible = (((objUser.userType >= s.accessLevel && objUser.userType != 5) || (objUser.mimicUserType >= s.accessLevel && objUser.userType == 5)));
					}
				}

				if (e.Item.FindControl("tfStatus") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("tfStatus");
					tcHeader.Visible = (MainGridOptions.showWizardStatus);
				}

				if (e.Item.FindControl("tfEdit") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("tfEdit");
					tcHeader.Visible = (MainGridOptions.allowEdit && ((objUser.userType >= MainGridOptions.editAccessType && objUser.userType != 5) || (objUser.mimicUserType >= MainGridOptions.editAccessType && objUser.userType == 5)));
				}
				if (e.Item.FindControl("tfView") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("tfView");
					tcHeader.Visible = (MainGridOptions.allowView && ((objUser.userType >= MainGridOptions.viewAccessType && objUser.userType != 5) || (objUser.mimicUserType >= MainGridOptions.viewAccessType && objUser.userType == 5)));
				}
				if (e.Item.FindControl("tfRemove") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("tfRemove");
					tcHeader.Visible = (MainGridOptions.allowRemove && ((objUser.userType >= MainGridOptions.removeAccessType && objUser.userType != 5) || (objUser.mimicUserType >= MainGridOptions.removeAccessType && objUser.userType == 5)));
				}
				if (e.Item.FindControl("tfClone") != null)
				{
					HtmlTableCell tcHeader = (HtmlTableCell)e.Item.FindControl("tfClone");
					tcHeader.Visible = (MainGridOptions.allowClone && ((objUser.userType >= MainGridOptions.cloneAccessType && objUser.userType != 5) || (objUser.mimicUserType >= MainGridOptions.cloneAccessType && objUser.userType == 5)));
				}
			}
			#endregion
			#region items
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				// The row link is handled only when linkUser is set and the button exists; the
				// code then expects tdUserLink to be present in the same template.
				if (SurfaceApp.linkUser && e.Item.FindControl("lnkUserLink") != null)
				{
					HtmlTableCell tdLink = (HtmlTableCell)e.Item.FindControl("tdUserLink");
					tdLink.Visible = (objUser.userType == 4);
					LinkButton lnkLink = (LinkButton)e.Item.FindControl("lnkUserLink");
					// CommandArgument holds the item recId; a non-numeric value throws and goes to
					// the catch.
					int itemId = Convert.ToInt32(lnkLink.CommandArgument.ToString());

					// For each item found, the title is removed first, so the tooltip reflects
					// only this lookup of the linked user record by userLink.
					foreach (oSurfaceItem linkItem in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", itemId.ToString(), "", "pal_", false))
					{
						bool usrFound = false;
						//change tooltip to mail address
						lnkLink.Attributes.Remove("title");
						foreach (ovUserShared usrPecos in xData.GetTypedByCriteriaSpecific("recId", typeof(ovUserShared), "recId", linkItem.userLink.ToString(), "", "pal_", false))
						{
							usrFound = true;
							lnkLink.Attributes.Add("title", usrPecos.email);
						}

						// When no user record matches, the tooltip reads "no link found" and
						// CssClass is replaced outright, which drops any classes set earlier.
						if (!usrFound)
						{
							lnkLink.Attributes.Add("title", "no link found");
							lnkLink.CssClass = "fa fa-users palette-remove";
						}
					}
				}
				// The is-check is false when the control is absent, so templates without this
				// column skip the block.
				if (e.Item.FindControl("PatientInformation_PatientDetails_Dictated") is LinkButton)
				{
					LinkButton ControlButton = e.Item.FindControl("PatientInformation_PatientDetails_Dictated") as LinkButton;
					// Rows[0] throws when the query table holds no row for this item, and the
					// catch then redirects to /error.
					DataTable dt = xData.GetSurfaceQueryItemData(SurfaceApp.recId, Convert.ToInt32(ControlButton.CommandArgument.ToString()), false);
					DataRow dr = dt.Rows[0];

					// The text is blanked so only the colour shows. btn-danger is removed first so
					// it is not added twice on a rebind, and it is added back only when the flag
					// is not "1".
					ControlButton.Text = " ";
					ControlButton.AddCssClass("padding12");
					ControlButton.RemoveCssClass("btn-danger");
					// The flag is compared as the string "1", so a value such as DBNull or "True"
					// renders as btn-danger.
					if (dr["PatientProfileHeader_Dictated"].ToString() == "1")
					{
						ControlButton.AddCssClass("btn-success");
					}
					else
					{
						ControlButton.AddCssClass("btn-danger");
					}
				}
				// This is the same rendering as the Dictated button, driven by the Sent flag.
				if (e.Item.FindControl("PatientInformation_PatientDetails_Sent") is LinkButton)
				{
					LinkButton ControlButton = e.Item.FindControl("PatientInformation_PatientDetails_Sent") as LinkButton;
					DataTable dt = xData.GetSurfaceQueryItemData(SurfaceApp.recId, Convert.ToInt32(ControlButton.CommandArgument.ToString()), false);
					DataRow dr = dt.Rows[0];

					ControlButton.Text = " ";
					ControlButton.AddCssClass("padding12");
					ControlButton.RemoveCssClass("btn-danger");
					if (dr["PatientProfileHeader_Sent"].ToString() == "1")
					{
						ControlButton.AddCssClass("btn-success");
					}
					else
					{
						ControlButton.AddCssClass("btn-danger");
					}
				}
			}
			#endregion
		}
		catch (Exception ex)
		{
			exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
	}

	protected void rptSurfaceGrid_PreRender(Object sender, EventArgs e)
	{

	}
	#endregion

	#region save/cancel
	protected void lnkSaveRow_Click(Object sender, EventArgs e)
	{
		try
		{
			if (sender.GetType() == typeof(LinkButton))
			{
				LinkButton btnSave = (LinkButton)sender;
				// The save button is expected to sit two levels below its RepeaterItem; a change
				// to the template nesting breaks this cast.
				RepeaterItem RI = (RepeaterItem)btnSave.Parent.Parent;
				oSurfaceItem i = new oSurfaceItem();
				ArrayList fd = new ArrayList();

				if (SurfaceApp != null)
				{
					// Edit type 3 saves every row of the repeater in one call; any other value
					// saves only the row held in SurfaceAppItem.
					if (SurfaceAppGridEditTypeId == 3)
					{
						//one big save
						SaveSurfaceGrid((Repeater)RI.Parent, SurfaceApp.recId, 0);
					}
					else
					{
						//single save
						oSurface s = SurfaceApp;
						if (SurfaceAppItem != null)
						{
							i = SurfaceAppItem;

							//save
							SaveSurfaceRow(ref i, ref fd, RI);

							// The field data and the query table are written only when the item
							// update succeeds. The order is item, then field data, then the query
							// table that GetSurfaceQueryItemData reads during binding.
							if (xData.UpdateTyped("recId", i.recId.ToString(), typeof(oSurfaceItem), i, "pal_", false))
							{
								#region create query for saved data
								xData.UpdateTypedCollection("recId", typeof(oSurfaceFieldData), fd, "pal_", false);
								xData.SaveSurfaceItemToQueryTable(i.surfaceId, i.recId, true, false);

								#endregion

								// The stored item and its id are refreshed before the row is
								// switched back to read mode.
								SurfaceAppItem = i;
								SurfaceAppItemId = i.recId;
								ToggleRowEdit(i.recId, i, false, RI);
							}
						}
					}

					//keep selected settings on tabs
					if (RI.Parent != null)
					{
						if (RI.Parent.GetType() == typeof(Repeater))
						{
							// The selected tab is captured from the repeater before the rebind
							// below replaces its items.
							KeepSelectedGridTab((Repeater)RI.Parent);
						}
					}

					//get viewstate values
					int pageNr = 0;
					// A missing or bad page number falls back to 0, but a non-numeric entries
					// value makes int.Parse throw, which lands in the catch.
					int.TryParse(txbPageNumber.Value, out pageNr);
					int entries = int.Parse(ddSurfaceEntries.SelectedValue);

					BindSurfaceGrid(pageNr, entries);
					// The column filters are rebuilt after the grid so they match the freshly
					// bound rows.
					BindSurfaceGridColumnFilters(true);
				}
			}
		}
		catch (Exception ex)
		{
			exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
	}

	protected void lnkCancel_Click(Object sender, EventArgs e)
	{
		try
		{
			if (sender.GetType() == typeof(LinkButton))
			{
				// In whole-grid mode, cancel just rebinds at the current page, which discards
				// every edit in the grid.
				if (SurfaceAppGridEditTypeId == 3)
				{
					//toggling  entire grid
					//get viewstate values
					int pageNr = 0;
					int.TryParse(txbPageNumber.Value, out pageNr);
					int entries = int.Parse(ddSurfaceEntries.SelectedValue);

					BindSurfaceGrid(pageNr, entries);
				}
				else
				{
					LinkButton btnSave = (LinkButton)sender;
					RepeaterItem RI = (RepeaterItem)btnSave.Parent.Parent;
					oSurfaceItem i = new oSurfaceItem();
					ArrayList fd = new ArrayList();

					if (SurfaceApp != null)
					{
						oSurface s = SurfaceApp;
						if (SurfaceAppItem != null)
						{
							i = SurfaceAppItem;
							// The row is switched back to read mode before the rebind further
							// down.
							ToggleRowEdit(i.recId, i, false, RI);
						}
					}

					//keep selected settings on tabs
					if (RI.Parent.GetType() == typeof(Repeater))
					{
						KeepSelectedGridTab((Repeater)RI.Parent);
					}

					// Rebound so the row shows its stored values again, not the ones typed before the cancel.
					BindSurfaceGrid(0, int.Parse(ddSurfaceEntries.SelectedValue));
				}
			}
		}
		catch (Exception ex)
		{
			exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
	}
	#endregion
	#region button events
	protected void ddlCompare_SelectedIndexChanged(object sender, EventArgs e)
	{
		try
		{
			DropDownList ddlCompare = (DropDownList)sender;
			// The level is the single character after the first underscore; for "ddlCompare_2__x"
			// it is 2. Removing "__" from that id shortens it by 2, which is not more than 2, so
			// idSuffix stays empty.
			int compareLevel = Convert.ToInt32(ddlCompare.ID.Substring(ddlCompare.ID.IndexOf('_') + 1, 1));
			string id = ddlCompare.SelectedValue;
			string idSuffix = "";
			if (ddlCompare.ID.Length - ddlCompare.ID.Replace("__", "").Length > 2)
			{
				idSuffix = ddlCompare.ID.Substring(ddlCompare.ID.LastIndexOf("__") + 2);
			}

			foreach (oSurfaceItem c in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", id,"","pal_",false))
			{
				break;
			}

		}
		catch (Exception ex)
		{
			exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
	}

	protected void btnMediswitch_Click(Object sender, EventArgs e)
	{
		// Opens the modal whose element id is "modMediSwitchMSV" followed by the app name.
		ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "modMediSwitchMSV", "$('#modMediSwitchMSV" + SurfaceApp.name + "').modal();", true);

	}

	protected void btnDebtors_Click(Object sender, EventArgs e)
	{
		if (SurfaceApp != null)
		{
			// The argument is parsed with int.Parse outside any try, so a non-numeric value throws
			// an unhandled exception.
			int recid = int.Parse(((LinkButton)sender).CommandArgument);
			oUser user = new oUser();
			// Without a verified session user, a new empty oUser is passed to SetAccountItem.
			if (utils.verifySession("user"))
			{
				user = (oUser)Session["user"];
			}
			string field = "";
			// The criteria pass the columns and their values as matching comma-separated lists;
			// the first active field of type 21 on this surface is taken, and field stays "" when
			// none is found.
			foreach (oSurfaceField f in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,surfaceFieldTypeId,isActive", SurfaceApp.recId + "," + 21 + ",1", "","pal_",false))
			{
				field = f.surfaceFieldName;
				break;
			}

			Session["noteSurfaceFieldName"] = field;
			Session["account"] = xDebtors.SetAccountItem(recid, SurfaceApp.recId, user);
			Session["loadType"] = "Redirected";
			Response.Redirect("/pages/enquiry", false);
		}
	}

	protected void btnComposite_Click(Object sender, EventArgs e)
	{
		if (SurfaceApp != null)
		{
			int recid = int.Parse(((LinkButton)sender).CommandArgument);
			string canvasname = string.Empty;

			// Finds the fields whose name equals the button ID, then the canvas whose recId is the
			// field's contentId; when several match, the last name found is kept.
			foreach (oSurfaceField sf in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceFieldName", ((LinkButton)sender).ID, "","pal_",false))
			{
				foreach (oCanvas c in xData.GetTypedByCriteriaSpecific("recId", typeof(oCanvas), "recId", sf.contentId.ToString(),"","pal_",false))
				{
					canvasname = c.name;
				}
			}
			Session["surfaceItemId"] = recid;
			// surfaceItemId is stored even when no canvas is found, in which case no redirect
			// happens.
			if (canvasname != string.Empty) Response.Redirect("/pages/" + canvasname, false);
		}
	}

	protected void btnClose_Click(Object sender, EventArgs e)
	{
		try
		{
			// Redirects to the current URL with its query string removed, which reloads the page
			// without parameters.
			Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0], false);
		}
		catch (Exception ex)
		{
			exception.HandleException("Master:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
	}


	protected void btnSales_Click(Object sender, EventArgs e)
	{
		if (SurfaceApp != null)
		{
			// An empty argument is skipped, but a non-numeric one still throws because this
			// handler has no try.
			if (((LinkButton)sender).CommandArgument != "")
			{
				int recid = int.Parse(((LinkButton)sender).CommandArgument);
				Session["sales"] = xSales.SetSalesContact(recid);
				Response.Redirect("/pages/sales", false);
			}
		}
	}

	protected void lnkGridView_Click(Object sender, EventArgs e)
	{
		TogglePanels("pnlSurfaceGrid");
		lnkCompareView.Visible = true;
		lnkGridView.Visible = false;

        //close modal
        if (SurfaceApp.isModal) ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "hideSurfaceModal", "CloseAllModals();", true);
    }

	protected void lnkCompareView_Click(Object sender, EventArgs e)
	{
		TogglePanels("pnlSurfaceCompare");
		lnkCompareView.Visible = false;
		lnkGridView.Visible = true;

		if (SurfaceApp != null)
		{
			// The compare dropdowns are bound only after switching panels, and only when an app is
			// loaded.
			BindCompareDropdowns(SurfaceApp, "");
		}
	}

	#endregion


	#endregion

	#region ontrol handlers
	protected void CheckBox_FixAutoPostBack_OnPreRender(object sender, EventArgs e)
	{
		CheckBox cbX = (CheckBox)sender;
		Panel pnlItemRow = (Panel)cbX.Parent;
		// Clicking anywhere in the parent panel posts back with the checkbox as the target.
		// setTimeout 0 defers the postback until the click has finished, and UniqueID supplies the
		// postback name; the parent must be a Panel or the cast throws.
		pnlItemRow.Attributes.Add("onclick", "javascript:setTimeout('__doPostBack(\\'" + cbX.UniqueID + "\\',\\'\\')', 0)");
	}

	protected void lnkEditCompare_Click(object sender, EventArgs e)
	{
		try
		{
			if (sender.GetType() == typeof(LinkButton))
			{
				LinkButton lnk = (LinkButton)sender;
				// The dropdown id comes from swapping the prefix, so "lnkEdit_1" maps to
				// "ddlCompare_1"; its selected value becomes the item id passed to EditSurface.
				String id = lnk.ID.Replace("lnkEdit", "ddlCompare");
				if (pnlSurfaceCompare.FindControl(id) != null)
				{
					DropDownList ddi = (DropDownList)pnlSurfaceCompare.FindControl(id);
					int itemId = Convert.ToInt32(ddi.SelectedValue);
					EditSurface(itemId, null);
				}
			}
		}
		catch (Exception ex)
		{
			exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
	}

	protected void lnkCloneCompare_Click(object sender, EventArgs e)
	{
		try
		{
			if (sender.GetType() == typeof(LinkButton))
			{
				LinkButton lnk = (LinkButton)sender;
				// Uses the same id mapping as edit, for example "lnkClone_1" to "ddlCompare_1",
				// and the selected item is cloned.
				String id = lnk.ID.Replace("lnkClone", "ddlCompare");
				if (pnlSurfaceCompare.FindControl(id) != null)
				{
					DropDownList ddi = (DropDownList)pnlSurfaceCompare.FindControl(id);
					int itemId = Convert.ToInt32(ddi.SelectedValue);
					CloneSurface(itemId);
				}
			}
		}
		catch (Exception ex)
		{
			exception.HandleException("surface:", MethodBase.GetCurrentMethod().Name, ex, Session["user"], true);
			Response.Redirect("/error", false);
		}
	}

	protected void lnkCloneCompareChild_Click(object sender, EventArgs e)
	{

		LinkButton lnk = (LinkButton)sender;
		String id = lnk.ID.Replace("lnkClone", "ddlCompare");
		if (pnlSurfaceCompare.FindControl(id) != null)
		{
			DropDownList ddi = (DropDownList)pnlSurfaceCompare.FindControl(id);
			int itemId = Convert.ToInt32(ddi.SelectedValue);
		}
	}

	protected void btnNotes_Click(Object sender, EventArgs e)
	{
		if (SurfaceApp != null)
		{
			oSurfaceFieldData fd = new oSurfaceFieldData();
			int itemRecid = 0;
			int fieldRecid = 0;
			string prefix = "lnkNote_";

			if (sender.GetType() == typeof(LinkButton))
			{
				int.TryParse(((LinkButton)sender).CommandArgument, out itemRecid);
				// The field id is the rest of the button ID after "lnkNote_", so "lnkNote_57"
				// gives 57; a non-numeric rest leaves it at 0.
				int.TryParse(((LinkButton)sender).ID.Substring(prefix.Length), out fieldRecid);
			}

			// An item id of 0 falls back to the stored SurfaceAppItemId; a nonzero id is stored
			// instead, so later postbacks reuse it.
			if (itemRecid == 0) { if (SurfaceAppItemId > 0) itemRecid = SurfaceAppItemId; } else SurfaceAppItemId = itemRecid;

			//set fd settings if its new
			if (fd.surfaceFieldID == 0) { fd.surfaceFieldID = fieldRecid; fd.surfaceItemId = itemRecid; fd.surfaceId = SurfaceApp.recId; }

			//reload control
			if (itemRecid > 0)
			{
				//set the control myself
				dynamic noteControl = this.FindControl("notes");
				// The control is typed dynamic, so ReloadControl is bound at run time; if that
				// method is missing, a binder exception is thrown and nothing here catches it.
				if (noteControl != null)
				{
					noteControl.ReloadControl(fd);

					//activate modal
					ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myNotesModal", "$('#modNotes" + SurfaceApp.name + "').modal();", true);
				}
			}
		}
	}

	protected void btnAttachments_Click(Object sender, EventArgs e)
	{
		if (SurfaceApp != null)
		{
			int itemRecid = 0;
			string fieldName = string.Empty;

			if (sender.GetType() == typeof(LinkButton))
			{
				int.TryParse(((LinkButton)sender).CommandArgument, out itemRecid);
				fieldName = ((LinkButton)sender).ID;
			}

			// Uses the same fallback between the button's item id and SurfaceAppItemId as the
			// notes handler.
			if (itemRecid == 0) { if (SurfaceAppItemId > 0) itemRecid = SurfaceAppItemId; } else SurfaceAppItemId = itemRecid;

			//reload control
			if (itemRecid > 0)
			{
				// These Session values are set before the files control reloads, and the field
				// name is the button ID.
				Session["moduleId"] = 10;
				Session["entityId"] = itemRecid;
				Session["fieldNameFile"] = fieldName;

				// If "files" is not found, the cast yields null and the next call throws a
				// NullReferenceException, which this handler does not catch.
				IControlBase FilesControl = (IControlBase)this.FindControl("files");
				FilesControl.ReloadControl();

				ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myModalFiles", "$('#modFiles" + SurfaceApp.name + "').modal();", true);
			}
		}
	}
	#endregion

	/// <summary>
	/// Returns a PNG data URI of the icon that the system associates with the file, or the default
	/// image path if anything fails.
	/// </summary>
	private string GetFileTypeImage(string fileLocation)
	{
		string default_pic = "/images/doc.png";
		try
		{
			// ExtractAssociatedIcon throws for a missing file; the empty catch swallows that, so
			// the default path is returned.
			System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(fileLocation);
			if (icon != null)
			{
				System.Drawing.Image img = icon.ToBitmap();
				byte[] imageBytes = new byte[0];

				using (MemoryStream ms = new MemoryStream())
				{
					img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
					ms.Close();
					// MemoryStream.ToArray still returns the written bytes after Close, so reading
					// them here works.
					imageBytes = ms.ToArray();
				}

				string base64String = Convert.ToBase64String(imageBytes);
				default_pic = string.Format("data:image/png;base64,{0}", base64String);

			}
		}
		catch { }
		return default_pic;
	}
}
