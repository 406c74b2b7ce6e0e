<%@ Page Language="C#" Inherits="Welririx.Billing.AlertDefinitionChangeAlertType" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
  <form id="form1" runat="server">
    <p>Alert Code <w:EditBox ID="ebAlertCode" runat="server" ReadOnly="true" Member="AlertDefinition.Code" /></p>
    <p>Alert Type
      <w:DropDownBox ID="ddAlertType" runat="server" Member="AlertDefinition.Type">
        <asp:ListItem Value="AddPayment" Text="Add Payment" />
        <asp:ListItem Value="AddPaymentAuthorizationRequired" Text="Authorization for Payment" />
        <asp:ListItem Value="BatchPaymentPosting" Text="Batch Payment Posting" />
        <asp:ListItem Value="LoadAccount" Text="Load Account" />
      </w:DropDownBox>
    </p>
    <w:Button ID="button1" runat="server" Text="Save" Command="DefaultSaveRule" />
    <w:Button ID="button2" runat="server" Text="Cancel" Command="Cancel" />
  </form>
</body>
</html>
