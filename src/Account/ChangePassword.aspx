<%@ Page Title="Change Password" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="ChangePassword.aspx.cs" Inherits="WebApplication1.Account.ChangePassword" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <%-- Mono's control cancels to ContinueDestinationPageUrl, .NET's to CancelDestinationPageUrl. --%>
    <asp:ChangePassword ID="ChangeUserPassword" runat="server" OnChangedPassword="ChangeUserPassword_ChangedPassword"
        SuccessPageUrl="~/Account/ChangePasswordSuccess.aspx" CancelDestinationPageUrl="~/" ContinueDestinationPageUrl="~/" />
</asp:Content>
