<%@ Control Language="C#" %>
<w:Grid ID="gdAlertCodes" runat="server" Member="AlertDefinitionCollection" KeyMember="AlertDefnKey" Columns="Code,Description" />
<w:Button ID="button1" runat="server" Text="Modify" Command="ShowModifyAlertWindow" />
