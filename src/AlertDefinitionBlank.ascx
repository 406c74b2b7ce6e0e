<%@ Control Language="C#" Inherits="Welririx.Billing.AlertDefinitionBlank" %>
