namespace Ralnero.Web.Services
{
    public partial class DefaultPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
