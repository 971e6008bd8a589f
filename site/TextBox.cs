using System.Web.UI;

/// <summary>
/// The site's text box (web.config maps asp:TextBox to it): Mono's writer indents the text of a
/// multi-line box, full page or partial update alike, so every save would add tabs to it.
/// </summary>
public class SiteTextBox : System.Web.UI.WebControls.TextBox
{
    protected override void Render(HtmlTextWriter writer)
    {
        int indent = writer.Indent;
        writer.Indent = 0;
        base.Render(writer);
        writer.Indent = indent;
    }
}
