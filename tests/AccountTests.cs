/*
 * xUnit tests that drive the running site's account pages through Browser: registering, logging
 * in, and changing a password after a redirect to login, plus the private static IsLocalUrl of
 * Account.Register, called by reflection. Accounts made by one test stay for the others while the
 * site runs, so each test registers a fresh user name.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace WebApplication1.Tests
{
    /// <summary>
    /// The "site" collection shares one SiteFixture with the other classes, and xUnit does not run
    /// its tests in parallel.
    /// </summary>
    [Collection("site")]
    public class AccountTests
    {
        private static Browser Register(Browser browser, string userName, string password)
        {
            // Fields are named by their endings, which Browser.Field resolves. The button's name
            // and value are posted so that the page knows which button submitted, and the email
            // comes from the user name, so it is unique too.
            return browser.Submit("$UserName", userName, "$Password", password, "$ConfirmPassword", password,
                "$Email", userName + "@example.com", "$StepNextButtonButton", "Create User");
        }

        private static string NewUserName()
        {
            // A name is "u" plus 8 hex digits of a new GUID, 9 characters in all.
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static Browser LogIn(string userName, string password)
        {
            // Each call uses a fresh Browser with no cookies, and the ReturnUrl sends a successful
            // login to /About.aspx.
            return new Browser().Open("/Account/Login.aspx?ReturnUrl=%2fAbout.aspx")
                .Submit("$UserName", userName, "$Password", password, "$LoginButton", "Log In");
        }

        [Fact]
        public void RegisteringSignsInAndGoesOnToTheLocalReturnUrl()
        {
            string userName = NewUserName();
            Browser browser = Register(new Browser().Open("/Account/Register.aspx?ReturnUrl=%2fAbout.aspx"), userName, "secret1");

            // HttpClient follows the redirect, so Url is the page it ends on.
            Assert.Equal("/About.aspx", browser.Url.AbsolutePath);
            Assert.True(browser.SignedIn);
            // After sign-in, the page shows the user name in a span followed by a Log Out link.
            Assert.Matches("<span>" + userName + "</span>\\s*<a[^>]*>Log Out</a>", browser.Html);
        }

        [Fact]
        public void LogInNeedsTheRightPassword()
        {
            string userName = NewUserName();
            Register(new Browser().Open("/Account/Register.aspx"), userName, "secret1");

            Browser wrong = LogIn(userName, "secret2");
            Assert.Contains("Your login attempt was not successful.", wrong.Html);
            Assert.False(wrong.SignedIn);
            Browser right = LogIn(userName, "secret1");
            Assert.Equal("/About.aspx", right.Url.AbsolutePath);
            Assert.True(right.SignedIn);
        }

        [Fact]
        public void ChangePasswordAsksAnonymousVisitorsToLogInThenChangesThePassword()
        {
            string userName = NewUserName();
            Browser browser = new Browser().Open("/Account/ChangePassword.aspx");
            // An anonymous visitor is redirected to the login page, whose Register link carries
            // the ReturnUrl forward.
            Assert.Equal("/Account/Login.aspx", browser.Url.AbsolutePath);
            string register = Regex.Match(browser.Html, "href=\"(Register.aspx[^\"]*)\">Register</a>").Groups[1].Value;
            Assert.Equal("Register.aspx?ReturnUrl=%2fAccount%2fChangePassword.aspx", register);

            // The relative link resolves against /Account/Login.aspx, so this opens
            // /Account/Register.aspx.
            Register(browser.Open(register), userName, "secret1");
            Assert.Equal("/Account/ChangePassword.aspx", browser.Url.AbsolutePath);
            browser.Submit("$CurrentPassword", "secret1", "$NewPassword", "secret2", "$ConfirmNewPassword", "secret2",
                "$ChangePasswordPushButton", "Change Password");

            Assert.Equal("/Account/ChangePasswordSuccess.aspx", browser.Url.AbsolutePath);
            Assert.False(LogIn(userName, "secret1").SignedIn);
            Assert.True(LogIn(userName, "secret2").SignedIn);
        }

        /// <summary>
        /// "~/" and single-slash paths count as local. "//a", a slash followed by a backslash,
        /// absolute URLs, empty and null do not.
        /// </summary>
        [Theory]
        [InlineData("~/a", true)]
        [InlineData("/", true)]
        [InlineData("/a", true)]
        [InlineData("//a", false)]
        [InlineData("/\\a", false)]
        [InlineData("http://a", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void OnlyLocalUrlsAreContinuedTo(string url, bool local)
        {
            // If the method is renamed or made public, GetMethod gives null and the Invoke below
            // throws.
            MethodInfo isLocalUrl = typeof(Account.Register).GetMethod("IsLocalUrl", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(local, isLocalUrl.Invoke(null, new object[] { url }));
        }
    }
}
