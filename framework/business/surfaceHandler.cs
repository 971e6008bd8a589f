// The framework's surface builder: puts a surface's control file in place from its module's template control.
using System.IO;
using System.Web.Hosting;

namespace framework_business
{
    public static class surfaceHandler
    {
        public static void BuildSurfaceAppTemplate(oSurface surface, string templatePath, string surfacePath, bool overwrite)
        {
            string source = HostingEnvironment.MapPath(templatePath);
            string target = HostingEnvironment.MapPath(surfacePath + surface.name + ".ascx");
            if (source == null || target == null || !File.Exists(source) || source == target || (File.Exists(target) && !overwrite)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
        }
    }
}
