namespace WebApplication1
{
    public partial class _Default
    {
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
