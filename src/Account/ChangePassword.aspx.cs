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

        /// <summary>
        /// Goes on to SuccessPageUrl once the password is changed: Mono's ChangePassword control
        /// shows its own success view instead of redirecting there.
        /// </summary>
        protected void ChangeUserPassword_ChangedPassword(object sender, EventArgs e)
        {
            Response.Redirect(ChangeUserPassword.SuccessPageUrl);
        }
    }
}
