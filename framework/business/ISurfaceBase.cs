// The framework's surface user-control base: state kept in ViewState, the overridable reload/save, and the members the three controls share.
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using framework_library;

namespace framework_business
{
    /// <summary>
    /// Every property below keeps its value in ViewState, so it lasts across postbacks of the same
    /// page but not across the redirect made by OpenForm. The form page gets its state from the
    /// parcel that OpenForm puts in the session instead.
    /// </summary>
    public abstract class ISurfaceBase : UserControl
    {
        /// <summary>
        /// Returns default(T) when the key is missing, so an unset int reads 0, a bool false and an
        /// object null. A stored value must be exactly of type T, because unboxing a boxed int as
        /// another type throws InvalidCastException.
        /// </summary>
        private T Get<T>(string key) { object o = ViewState[key]; return o == null ? default(T) : (T)o; }
        // Marked dirty so values set before the control joins the page (LoadControl, then set, then add) are saved too.
        private void Set(string key, object value) { ViewState[key] = value; if (value != null) ViewState.SetItemDirty(key, true); }

        /// <summary>
        /// SurfaceApp is dereferenced by most methods below (recId, isPublished, name), so it must
        /// be set before they run. Inside their try blocks a null here ends in Fail.
        /// </summary>
        public oSurface SurfaceApp { get { return Get<oSurface>("SurfaceApp"); } set { Set("SurfaceApp", value); } }
        public oSurfaceItem SurfaceAppItem { get { return Get<oSurfaceItem>("SurfaceAppItem"); } set { Set("SurfaceAppItem", value); } }
        public int SurfaceAppItemId { get { return Get<int>("SurfaceAppItemId"); } set { Set("SurfaceAppItemId", value); } }
        /// <summary>
        /// ParentSurfaceId and ParentSurfaceItemId are copied into every parcel built by Parcel. In
        /// EditChild they are passed on as the child's ChildParent ids when this control is itself
        /// a child surface.
        /// </summary>
        public int ParentSurfaceId { get { return Get<int>("ParentSurfaceId"); } set { Set("ParentSurfaceId", value); } }
        public int ParentSurfaceItemId { get { return Get<int>("ParentSurfaceItemId"); } set { Set("ParentSurfaceItemId", value); } }
        public int ChildParentSurfaceId { get { return Get<int>("ChildParentSurfaceId"); } set { Set("ChildParentSurfaceId", value); } }
        public int ChildParentSurfaceItemId { get { return Get<int>("ChildParentSurfaceItemId"); } set { Set("ChildParentSurfaceItemId", value); } }
        public oSurfaceItem ChildAppItem { get { return Get<oSurfaceItem>("ChildAppItem"); } set { Set("ChildAppItem", value); } }
        public bool ChildIsNew { get { return Get<bool>("ChildIsNew"); } set { Set("ChildIsNew", value); } }
        public bool ChildIsView { get { return Get<bool>("ChildIsView"); } set { Set("ChildIsView", value); } }
        public bool ChildIsClone { get { return Get<bool>("ChildIsClone"); } set { Set("ChildIsClone", value); } }
        /// <summary>
        /// Never returns null: an unset or null value reads as string.Empty.
        /// </summary>
        public string ActiveTabPanel { get { return Get<string>("ActiveTabPanel") ?? string.Empty; } set { Set("ActiveTabPanel", value); } }
        public bool IsClone { get { return Get<bool>("IsClone"); } set { Set("IsClone", value); } }
        public bool IsChildSurface { get { return Get<bool>("IsChildSurface"); } set { Set("IsChildSurface", value); } }
        public bool IsSubChildSurface { get { return Get<bool>("IsSubChildSurface"); } set { Set("IsSubChildSurface", value); } }
        /// <summary>
        /// Read by EditSurface as a pNums.SurfaceGridEditType. When it is left unset it reads 0,
        /// which matches neither inline branch, so the full form opens.
        /// </summary>
        public int SurfaceAppGridEditTypeId { get { return Get<int>("SurfaceAppGridEditTypeId"); } set { Set("SurfaceAppGridEditTypeId", value); } }
        public int RowLimit { get { return Get<int>("RowLimit"); } set { Set("RowLimit", value); } }
        /// <summary>
        /// Reads ViewState without a cast or default, so callers cast the object themselves and get
        /// null when it is unset.
        /// </summary>
        public object Entity { get { return ViewState["Entity"]; } set { Set("Entity", value); } }

        /// <summary>
        /// The base versions of ReloadControl and SaveControl do nothing; a derived surface control
        /// overrides them with its own load and save.
        /// </summary>
        public virtual void ReloadControl(oSurfaceItem item, bool isView, bool isNew, bool isPersisting = false) { }
        public virtual void SaveControl(bool finish, bool draft, bool closing) { }

        // Embedded module controls (notes, drawing, image map ...) load and save their own field value.
        public void ReloadControl(Control control, oSurfaceFieldData data, bool alternateView) { ((dynamic)control).ReloadControl(data, alternateView); }
        /// <summary>
        /// Both helpers bind through dynamic, so the control must expose a public
        /// ReloadControl(oSurfaceFieldData, bool) or SaveControlData(ref oSurfaceFieldData). If it
        /// does not, a RuntimeBinderException is thrown at the call. Through the ref the control
        /// can replace the data object it was given.
        /// </summary>
        public void SaveControlData(Control control, ref oSurfaceFieldData data) { ((dynamic)control).SaveControlData(ref data); }

        /// <summary>
        /// StackFrame(1) names the method that called Fail (for example EditSurface) in the log
        /// entry. Redirect with false does not end the response, so the page lifecycle carries on
        /// after the redirect is set.
        /// </summary>
        private void Fail(Exception ex) { exception.HandleException("surface:", new System.Diagnostics.StackFrame(1).GetMethod().Name, ex, Session["user"], true); Response.Redirect("/error", false); }

        /// <summary>
        /// Fills only the surface, the item, the parent ids and the two flags from this control's
        /// state; the child ids and flags stay at their defaults.
        /// </summary>
        protected oSurfaceControlParcel Parcel(oSurface surface, oSurfaceItem item)
        {
            oSurfaceControlParcel parcel = new oSurfaceControlParcel();
            parcel.SurfaceApp = surface;
            parcel.SurfaceAppItem = item;
            parcel.ParentSurfaceId = ParentSurfaceId;
            parcel.ParentSurfaceItemId = ParentSurfaceItemId;
            parcel.IsChildSurface = IsChildSurface;
            parcel.IsClone = IsClone;
            return parcel;
        }

        /// <summary>
        /// The parcel must be in the session before the redirect, since the form page reads it from
        /// there. Split('?')[0] drops the current query string, so a URL ending …/page?id=4 becomes
        /// …/page?mode=form.
        /// </summary>
        protected void OpenForm(oSurfaceControlParcel parcel)
        {
            Session["SurfaceControlParcel"] = parcel;
            Response.Redirect(Request.Url.AbsoluteUri.Split('?')[0] + "?mode=form", false);
        }

        // Binds the notes of every active note field of the surface into its "<field>fNotes" / "<field>vNotes" holder.
        protected virtual void BindSurfaceNotes(int itemId, bool isView)
        {
            try
            {
                // Criteria values are comma-joined in the order of the column list. For surface 12
                // the filter reads "12,1,21": that surface, active fields only, and the notes
                // field type.
                foreach (oSurfaceField field in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId,isActive,surfaceFieldTypeId",
                    SurfaceApp.recId + ",1," + (int)pNums.SurfaceFieldType.pal_notes, "sequence", "pal_", false))
                {
                    // For a field named Intake the holder looked up is "IntakevNotes" in view mode
                    // and "IntakefNotes" otherwise. A field with no such holder in this control is
                    // skipped.
                    HtmlGenericControl holder = FindControl(field.surfaceFieldName + (isView ? "vNotes" : "fNotes")) as HtmlGenericControl;
                    if (holder != null) BindNotes(itemId, holder);
                }
            }
            catch (Exception ex) { Fail(ex); }
        }

        /// <summary>
        /// Does nothing in the base class; BindSurfaceNotes calls it once for each holder it finds.
        /// </summary>
        protected virtual void BindNotes(int itemId, HtmlGenericControl parentControl) { }

        /// <summary>
        /// Receives the row's editors and an ArrayList by ref for the derived control to fill; the
        /// base version does nothing.
        /// </summary>
        protected virtual void SetRowMode(RepeaterItem repeaterItem, oSurfaceItem surfaceItem, bool editMode, ref ArrayList surfaceData) { }

        protected virtual void ToggleRowEdit(int itemId, oSurfaceItem item, bool editMode, RepeaterItem rptItem)
        {
            try
            {
                // An empty list handed to SetRowMode by ref; it is discarded when the method
                // returns.
                ArrayList fields = new ArrayList();
                LinkButton lnkEdit = (LinkButton)rptItem.FindControl("lnkEdit");
                // Only the row whose lnkEdit CommandArgument equals itemId is switched. A
                // non-numeric argument or a missing lnkEdit throws, and the exception ends in
                // Fail.
                if (int.Parse(lnkEdit.CommandArgument) == itemId) SetRowMode(rptItem, item, editMode, ref fields);
            }
            catch (Exception ex) { Fail(ex); }
        }

        // Switches every row of a child grid between its labels and its inline editors.
        protected virtual void ToggleGridEdit(bool editMode, Repeater rptEdit, int itemID, int surfaceId)
        {
            try
            {
                // Loads all fields of the surface, active or not; the loop below filters them.
                ArrayList fields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", surfaceId.ToString(), "sequence", "pal_", false);
                if (rptEdit.Controls.Count > 0 && rptEdit.Controls[0].Controls.Count > 0)
                {
                    // The header captions are reached through the first child of the repeater's
                    // first control, and each is changed only if it is found. In edit mode the
                    // Edit column reads "Save" and the Delete column reads "Cancel".
                    HtmlTableCell thEdit = rptEdit.Controls[0].Controls[0].FindControl("thEdit") as HtmlTableCell;
                    HtmlTableCell thRemove = rptEdit.Controls[0].Controls[0].FindControl("thRemove") as HtmlTableCell;
                    if (thEdit != null) thEdit.InnerText = editMode ? "Save" : "Edit";
                    if (thRemove != null) thRemove.InnerText = editMode ? "Cancel" : "Delete";
                }
                foreach (RepeaterItem row in rptEdit.Items)
                {
                    // The row's view links are hidden while its save and cancel links are shown,
                    // and the other way round when leaving edit mode.
                    foreach (string id in new[] { "lnkEdit", "lnkRemove", "lnkView" }) Show(row.FindControl(id), !editMode);
                    foreach (string id in new[] { "lnkSaveRow", "lnkCancel" }) Show(row.FindControl(id), editMode);
                    foreach (oSurfaceField f in fields)
                    {
                        // Only active grid fields are switched, plus ParentSurfaceItemId whatever
                        // its flags.
                        if (!(f.isGrid && f.isActive) && f.surfaceFieldName != "ParentSurfaceItemId") continue;
                        Show(row.FindControl("lbl" + f.surfaceFieldName), !editMode);
                        Show(row.FindControl(f.surfaceFieldName), editMode);
                        HtmlTableCell td = row.FindControl("td" + f.surfaceFieldName) as HtmlTableCell;
                        // Leaving edit mode removes the whole class attribute of the cell, not
                        // just "noPad".
                        if (td != null) { if (editMode) td.Attributes["class"] = "noPad"; else td.Attributes.Remove("class"); }
                    }
                }
            }
            catch (Exception ex) { Fail(ex); }
        }

        /// <summary>
        /// Null controls and controls that are neither WebControl nor HtmlControl are left
        /// untouched. For an HtmlControl the class list gets a trailing space before "noShow " is
        /// stripped. So "a noShow" becomes "a" when shown, and "a" becomes "a noShow" when hidden.
        /// </summary>
        private static void Show(Control c, bool show)
        {
            WebControl w = c as WebControl;
            if (w != null) { if (show) w.RemoveCssClass("noShow"); else w.AddCssClass("noShow"); }
            else if (c is HtmlControl) { HtmlControl h = (HtmlControl)c; string css = ((h.Attributes["class"] ?? "") + " ").Replace("noShow ", "").Trim(); h.Attributes["class"] = show ? css : (css + " noShow").Trim(); }
        }

        // Opens the item for editing as the surface's grid options say: the full form, one row inline, or the whole grid inline.
        protected virtual void EditSurface(int itemId, RepeaterItem rptItem = null)
        {
            try
            {
                // The lookup by recId yields at most one useful item; the break after the first
                // match stops the loop. If no item matches, nothing changes.
                foreach (oSurfaceItem item in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", itemId.ToString(), "", "pal_", false))
                {
                    SurfaceAppItem = item;
                    SurfaceAppItemId = item.recId;
                    // Cleared so the form opens on its first tab rather than the tab that was last
                    // active.
                    ActiveTabPanel = string.Empty;
                    pNums.SurfaceGridEditType editType = (pNums.SurfaceGridEditType)SurfaceAppGridEditTypeId;
                    // Inline editing needs an unpublished surface and a grid row. With GridRow (2)
                    // one row switches, with Grid (3) the whole repeater switches, and every other
                    // case, including 0, opens the full form.
                    if (!SurfaceApp.isPublished && rptItem != null && editType == pNums.SurfaceGridEditType.GridRow)
                        ToggleRowEdit(itemId, item, true, rptItem);
                    else if (!SurfaceApp.isPublished && rptItem != null && editType == pNums.SurfaceGridEditType.Grid)
                        ToggleGridEdit(true, (Repeater)rptItem.Parent, itemId, item.surfaceId);
                    else
                        OpenForm(Parcel(SurfaceApp, item));
                    break;
                }
            }
            catch (Exception ex) { Fail(ex); }
        }

        // Opens a clone of the item in the form.
        protected virtual void CloneSurface(int itemId)
        {
            try
            {
                // Unlike Parcel, this parcel carries no parent ids or child flag, only the
                // surface, the item and IsClone. IsClone is also set on this control's own state.
                foreach (oSurfaceItem item in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", itemId.ToString(), "", "pal_", false))
                {
                    IsClone = true;
                    oSurfaceControlParcel parcel = new oSurfaceControlParcel();
                    parcel.SurfaceApp = SurfaceApp;
                    parcel.SurfaceAppItem = item;
                    parcel.IsClone = true;
                    OpenForm(parcel);
                    break;
                }
            }
            catch (Exception ex) { Fail(ex); }
        }

        // Edits a child item as its own surface's grid options say: its own form, one row inline, or the whole grid inline.
        protected virtual void EditChild(int itemId, RepeaterItem rptItem = null, bool isClone = false)
        {
            // This method has no try block, so lookup exceptions reach the caller. Each
            // grid-options row of the child's surface acts in turn. A value of 4 (ChildApp)
            // matches no case and does nothing.
            foreach (oSurfaceItem item in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", itemId.ToString(), "", "pal_", false))
                foreach (oSurfaceGridOptions options in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", item.surfaceId.ToString(), "", "pal_", false))
                    switch ((pNums.SurfaceGridEditType)options.surfaceGridEditTypeId)
                    {
                        case pNums.SurfaceGridEditType.Unique_Form:
                            foreach (oSurface child in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "recId", item.surfaceId.ToString(), "", "pal_", false))
                            {
                                oSurfaceControlParcel parcel = new oSurfaceControlParcel();
                                parcel.SurfaceApp = child;
                                parcel.SurfaceAppItem = item;
                                parcel.ParentSurfaceId = SurfaceApp.recId;
                                parcel.ParentSurfaceItemId = SurfaceAppItemId;
                                // When this control is itself a child, its own parent ids travel
                                // as the child's ChildParent ids and IsSubChildSurface is set. At
                                // top level both ids are 0.
                                parcel.ChildParentSurfaceId = IsChildSurface ? ParentSurfaceId : 0;
                                parcel.ChildParentSurfaceItemId = IsChildSurface ? ParentSurfaceItemId : 0;
                                parcel.IsChildSurface = true;
                                parcel.IsSubChildSurface = IsChildSurface;
                                parcel.IsClone = isClone;
                                // The child surface's name is kept in the session under
                                // childAppName next to the parcel.
                                Session["childAppName"] = child.name;
                                OpenForm(parcel);
                            }
                            break;
                        case pNums.SurfaceGridEditType.Edit_Row_In_Grid:
                            // Without a grid row the inline cases do nothing.
                            if (rptItem != null) ToggleRowEdit(itemId, item, true, rptItem);
                            break;
                        case pNums.SurfaceGridEditType.Always_Show_Form_In_Grid:
                            if (rptItem != null) ToggleGridEdit(true, (Repeater)rptItem.Parent, itemId, item.surfaceId);
                            break;
                    }
        }

        /// <summary>
        /// Does nothing in the base class; ddlCompare_SelectedIndexChanged calls it with the column
        /// number and parent field it takes from the drop-down ID.
        /// </summary>
        protected virtual void PopulateSurfaceCompareView(oSurfaceItem _surfaceItem, int colNum, string parentSurfaceField = "") { }

        // A compare drop-down "ddlCompare_<column>[__<parent field>]" fills its column from the chosen item.
        protected virtual void ddlCompare_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                DropDownList ddl = (DropDownList)sender;
                // Reads exactly one character after the first underscore, so columns 0 to 9 only:
                // "ddlCompare_3" gives 3. A non-digit there throws, and the exception ends in
                // Fail.
                int colNum = Convert.ToInt32(ddl.ID.Substring(ddl.ID.IndexOf('_') + 1, 1));
                // The parent field is the text after the last "__" only when removing the "__"
                // pairs shortens the ID by more than 2 characters, that is, when at least two
                // pairs occur. "ddlCompare_3__a__b" gives "b", while "ddlCompare_3__b" gives "".
                string parentField = ddl.ID.Length - ddl.ID.Replace("__", "").Length > 2 ? ddl.ID.Substring(ddl.ID.LastIndexOf("__") + 2) : "";
                foreach (oSurfaceItem item in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceItem), "recId", ddl.SelectedValue, "", "pal_", false))
                {
                    PopulateSurfaceCompareView(item, colNum, parentField);
                    break;
                }
            }
            catch (Exception ex) { Fail(ex); }
        }
    }
}
