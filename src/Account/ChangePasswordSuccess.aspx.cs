/*
 * Code-behind for the password-changed page; loading it runs no code.
 */
using System;
using System.Web.UI;

namespace WebApplication1.Account
{
    public partial class ChangePasswordSuccess : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
