using System;
using System.Collections.Generic;
using Welririx.Core;

namespace Welririx.Resources
{
    /// <summary>
    /// The payment and account screens that show an alert. The names are the type nodes' IDs in
    /// the setup tree.
    /// </summary>
    public enum AlertDefinitionType
    {
        AddPayment,
        AddPaymentAuthorizationRequired,
        BatchPaymentPosting,
        LoadAccount
    }

    /// <summary>
    /// One alert definition: a unique code under one type, with the text shown while it is in
    /// effect.
    /// </summary>
    public interface IAlertDefinition
    {
        int AlertDefnKey { get; set; }
        string Code { get; set; }
        AlertDefinitionType Type { get; set; }
        string Description { get; set; }
        DateTime EffectiveDate { get; set; }
        /// <summary> Null when the alert does not expire. </summary>
        DateTime? ExpireDate { get; set; }
        bool Cashiering { get; set; }
        string HtmlText { get; set; }

        Result Clear();
        Result Add();
        Result Update();
        Result ChangeType(AlertDefinitionType p_Type);
        Result LoadByKey();
        Result LoadByID();
        Result Load();
    }

    /// <summary> The alert definitions of one type, ordered by code. </summary>
    public interface IAlertDefinitionCollection : IEnumerable<IAlertDefinition>
    {
        int Count { get; }

        Result Clear();
        Result LoadByType(AlertDefinitionType p_Type);
        Result LoadByTypeAndStringContainedInCode(AlertDefinitionType p_Type, string p_sText);
    }
}
