// Stand-in for Telerik UI for ASP.NET AJAX, which can't be had here. It holds only the controls
// and members the SurgicalNotes code uses, as plain working Web controls: RadAsyncUpload posts a
// real <input type="file"> and raises FileUploaded for each file, RadEditor edits its Content in a
// <textarea>, RadProgressManager renders nothing.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class UploadedFile
    {
        private readonly HttpPostedFile posted;
        public UploadedFile(HttpPostedFile file) { posted = file; }
        public string FileName { get { return Path.GetFileName(posted.FileName); } }
        public string ContentType { get { return posted.ContentType; } }
        public long ContentLength { get { return posted.ContentLength; } }
        public Stream InputStream { get { return posted.InputStream; } }
        public string GetExtension() { return Path.GetExtension(FileName); }
        public void SaveAs(string fileName) { posted.SaveAs(fileName); }
    }

    public class FileUploadedEventArgs : EventArgs
    {
        public FileUploadedEventArgs(UploadedFile file) { File = file; }
        public UploadedFile File { get; private set; }
        /// <summary>
        /// Telerik skips saving a file to TargetFolder when a FileUploaded handler sets IsValid to
        /// false. In this stub nothing reads IsValid, so setting it has no effect.
        /// </summary>
        public bool IsValid { get; set; } = true;
    }

    public delegate void FileUploadedEventHandler(object sender, FileUploadedEventArgs e);

    public class RadAsyncUpload : WebControl, IPostBackDataHandler
    {
        public RadAsyncUpload() : base(HtmlTextWriterTag.Input) { }
        public event FileUploadedEventHandler FileUploaded;
        public List<UploadedFile> UploadedFiles { get; } = new List<UploadedFile>();
        public bool MultipleFileSelection { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
            if (Page.Form != null) Page.Form.Enctype = "multipart/form-data";
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (MultipleFileSelection) writer.AddAttribute("multiple", "multiple");
            base.AddAttributesToRender(writer);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            UploadedFiles.Clear();
            HttpFileCollection files = Context.Request.Files;
            for (int i = 0; i < files.Count; i++)
                if (files.AllKeys[i] == UniqueID && files[i] != null && files[i].ContentLength > 0)
                    UploadedFiles.Add(new UploadedFile(files[i]));
            return UploadedFiles.Count > 0;
        }

        public void RaisePostDataChangedEvent()
        {
            if (FileUploaded == null) return;
            foreach (UploadedFile f in UploadedFiles) FileUploaded(this, new FileUploadedEventArgs(f));
        }
    }

    public class RadProgressManager : Control { }

    public class RadEditor : WebControl, IPostBackDataHandler
    {
        public RadEditor() : base(HtmlTextWriterTag.Textarea) { }
        public string Content
        {
            get { return (string)ViewState["Content"] ?? ""; }
            set { ViewState["Content"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer) { writer.WriteEncodedText(Content); }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Content) return false;
            Content = posted;
            return true;
        }

        /// <summary>
        /// Telerik's RadEditor can also raise a TextChanged event. This stub raises no change
        /// event, even though LoadPostData reports a change.
        /// </summary>
        public void RaisePostDataChangedEvent() { }
    }
}
