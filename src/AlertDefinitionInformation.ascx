<%@ Control Language="C#" Inherits="Welririx.Billing.AlertDefinitionInformation" %>
<p>Alert Code <w:EditBox ID="ebAlertCode" runat="server" ReadOnly="true" Member="AlertDefinition.Code" /></p>
<p>Description <w:EditBox ID="ebDescription" runat="server" ReadOnly="true" Member="AlertDefinition.Description" /></p>
<p>Effective Date <w:EditBox ID="ebEffectiveDate" runat="server" ReadOnly="true" Member="AlertDefinition.EffectiveDate" /></p>
<p>Expire Date <w:EditBox ID="ebExpireDate" runat="server" ReadOnly="true" Member="AlertDefinition.ExpireDate" /></p>
<p><w:CheckBox ID="cbCashiering" runat="server" Text="Cashiering" Enabled="false" Member="AlertDefinition.Cashiering" /></p>
<p>HTML Text <w:HTMLComments ID="htmlText" runat="server" TextMode="MultiLine" ReadOnly="true" Member="AlertDefinition.HtmlText" /></p>
