<%@ Page Language="C#" Inherits="Welririx.Billing.AlertDefinitionCreateModify" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
  <form id="form1" runat="server">
    <p>Alert Code <w:EditBox ID="ebAlertCode" runat="server" Enabled="false" Required="true" Member="AlertDefinition.Code" /></p>
    <p>Description <w:EditBox ID="ebDescription" runat="server" Member="AlertDefinition.Description" /></p>
    <p>Effective Date <w:EditBox ID="ebEffectiveDate" runat="server" Member="AlertDefinition.EffectiveDate" /></p>
    <p>Expire Date <w:EditBox ID="ebExpireDate" runat="server" Member="AlertDefinition.ExpireDate" /></p>
    <p><w:CheckBox ID="cbCashiering" runat="server" Text="Cashiering" Member="AlertDefinition.Cashiering" /></p>
    <p>HTML Text <w:HTMLComments ID="htmlText" runat="server" TextMode="MultiLine" Member="AlertDefinition.HtmlText" /></p>
    <w:Button ID="button1" runat="server" Text="Save" Command="DefaultSaveRule" />
    <w:Button ID="button2" runat="server" Text="Cancel" Command="Cancel" />
  </form>
</body>
</html>
