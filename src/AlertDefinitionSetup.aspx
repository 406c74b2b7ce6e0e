<%@ Page Language="C#" Inherits="Welririx.Billing.AlertDefinitionSetup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
  <form id="form1" runat="server">
    <w:EditBox ID="ebKeyword" runat="server" />
    <w:Button ID="button1" runat="server" Text="Search" Command="DefaultSearchRule" />
    <w:Tree ID="trAlertDefs" runat="server">
      <w:TreeNodeWeb NodeId="Root" Text="Root" />
    </w:Tree>
    <w:UserControlContainer ID="uccDetailInfo" runat="server" />
  </form>
</body>
</html>
