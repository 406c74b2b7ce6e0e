// Stand-in for the Welririx framework (the maker's, which can't be had): results, conversions,
// the string table and the component list, with only the members this project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Welririx.Core
{
    /// <summary> How bad a result is; Warning and Error are failures. </summary>
    public enum ResultSeverity
    {
        Success,
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// The outcome of a call. Adding two results keeps the first failure.
    /// </summary>
    public class Result
    {
        /// <summary> A successful result. </summary>
        public static readonly Result Success = new Result(null, 0, ResultSeverity.Success, string.Empty);

        public Result(object p_Source, long p_lCode, ResultSeverity p_Severity, string p_sMessage)
        {
            Source = p_Source;
            Code = p_lCode;
            Severity = p_Severity;
            Message = p_sMessage;
        }

        public object Source { get; private set; }
        public long Code { get; private set; }
        public ResultSeverity Severity { get; private set; }
        public string Message { get; private set; }

        public bool HasFailed
        {
            get { return Severity == ResultSeverity.Warning || Severity == ResultSeverity.Error; }
        }

        public bool IsSuccess
        {
            get { return !HasFailed; }
        }

        public static Result operator +(Result p_First, Result p_Second)
        {
            return p_First.HasFailed ? p_First : p_Second;
        }
    }

    /// <summary> Default values for missing data. </summary>
    public static class NullDefault
    {
        public const string StringDefault = "";
    }

    /// <summary> Conversions that treat null as the default value. </summary>
    public static class Converter
    {
        public static string CastToString(object p_Value)
        {
            return p_Value == null ? NullDefault.StringDefault : Convert.ToString(p_Value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary> String helpers. </summary>
    public static class StringExtensions
    {
        public static bool IsNullOrWhitespace(this string p_sValue)
        {
            return string.IsNullOrWhiteSpace(p_sValue);
        }
    }

    /// <summary> Localized strings from the resources of the owner's type. </summary>
    public class StringTable
    {
        /// <summary>
        /// Puts the string p_sId of p_Owner's resources into p_sText; an unknown id leaves it.
        /// </summary>
        public Result LoadLocalString(ref string p_sText, object p_Owner, string p_sId)
        {
            try
            {
                string l_sText = new ResourceManager(p_Owner.GetType()).GetString(p_sId, CultureInfo.CurrentUICulture);
                if (l_sText != null)
                    p_sText = l_sText;
            }
            catch (MissingManifestResourceException)
            {
            }
            return Result.Success;
        }
    }

    /// <summary> The application's shared services. </summary>
    public static class ServerApplication
    {
        public static readonly StringTable Strings = new StringTable();

        /// <summary> Writes a failed result to the server's error output. </summary>
        public static void LogEntry(string p_sWhere, Result p_Result)
        {
            Console.Error.WriteLine("{0}: {1} ({2})", p_sWhere, p_Result.Message, p_Result.Code);
        }
    }
}

namespace Welririx.Core.Collections
{
    /// <summary> The business components of an applet, by ID. </summary>
    public class ComponentList
    {
        private readonly Dictionary<string, object> m_Components = new Dictionary<string, object>();

        public void Add(object p_Component, string p_sId)
        {
            m_Components[p_sId] = p_Component;
        }

        /// <summary> The component with that ID, or null. </summary>
        public object GetByID(string p_sId)
        {
            object l_Component;
            m_Components.TryGetValue(p_sId, out l_Component);
            return l_Component;
        }
    }
}

namespace Welririx.Security
{
    /// <summary> Sign-in stand-in: the user of every session is this plain user. </summary>
    public class WebUser
    {
    }
}
