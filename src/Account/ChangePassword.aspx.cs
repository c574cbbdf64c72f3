using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebApplication1.Account
{
    public partial class ChangePassword : Page
    {
        /// <summary>
        /// Nothing runs on load; the ChangePassword control declared on the page does the work.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
