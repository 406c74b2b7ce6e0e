// Stand-in for the Welririx framework (the maker's, which can't be had): the applet base class.
// It keeps the state, components and control values of one session and runs the commands of
// each request; Welririx.UI.Web.Controls.Page joins it to the browser.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Collections;
using Welririx.Security;
using Welririx.UI.Web.Controls;
using Control = System.Web.UI.Control;

namespace Welririx.UI.Web
{
    /// <summary>
    /// Base of the applets that drive a set of screens. Commands are the public parameterless
    /// methods that return a Result, called by name.
    /// </summary>
    public abstract class VisualApplet
    {
        private readonly Dictionary<string, object> m_State = new Dictionary<string, object>();
        private readonly ComponentList m_CompList = new ComponentList();
        private readonly WebUser m_CurrentUser = new WebUser();

        /// <summary> The values of the inputs and of the control that raised the last event, by decorated name. </summary>
        public readonly Dictionary<string, object> ControlValues = new Dictionary<string, object>();

        /// <summary> The user control each container shows, by container ID. </summary>
        public readonly Dictionary<string, string> Views = new Dictionary<string, string>();

        /// <summary> The page of the current request. </summary>
        public Page Page { get; set; }

        /// <summary> The page SetViewPage named; CloseModalView goes back to it. </summary>
        public string ViewPage { get; private set; }

        /// <summary> Where the browser goes after this request, or null. </summary>
        public string NextUrl { get; set; }

        /// <summary> The message for the next page drawn, or null. </summary>
        public string Message { get; set; }

        /// <summary> The title of the open window, or of the view when none is open. </summary>
        public string WindowTitle { get; private set; }
        public string TabTitle { get; private set; }

        public ComponentList CompList
        {
            get { return m_CompList; }
        }

        protected WebUser CurrentUser
        {
            get { return m_CurrentUser; }
        }

        protected string PagePath
        {
            get { return "~"; }
        }

        protected abstract string PageUrl { get; }

        /// <summary>
        /// Creates the applet of that type name, then runs InitView and SetDefaultValues.
        /// </summary>
        public static VisualApplet Start(string p_sTypeName)
        {
            VisualApplet l_Applet = (VisualApplet)Activator.CreateInstance(FindType(p_sTypeName));
            Result l_Result = l_Applet.InitView();
            l_Result += l_Applet.SetDefaultValues();
            if (l_Result.HasFailed)
                ServerApplication.LogEntry("Start", l_Result);
            return l_Applet;
        }

        /// <summary>
        /// One request: a GET drops the views and runs InitialLoad; then the command runs, if any.
        /// </summary>
        public Result ProcessRequest(bool p_bIsPostBack, string p_sCommand)
        {
            Result l_Result = Result.Success;
            if (!p_bIsPostBack)
            {
                Views.Clear();
                l_Result += InitialLoad();
            }
            if (!string.IsNullOrEmpty(p_sCommand))
            {
                MethodInfo l_Method = GetType().GetMethod(p_sCommand, BindingFlags.Public | BindingFlags.Instance,
                    null, Type.EmptyTypes, null);
                if (l_Method != null && l_Method.ReturnType == typeof(Result))
                    l_Result += (Result)l_Method.Invoke(this, null);
                else
                    l_Result += new Result(this, 1, ResultSeverity.Error, "Unknown command " + p_sCommand + ".");
            }
            if (l_Result.HasFailed)
                ServerApplication.LogEntry(p_sCommand ?? "InitialLoad", l_Result);
            return l_Result;
        }

        /// <summary> The framework's own command: closes the window without saving. </summary>
        public Result Cancel()
        {
            return CloseModalView(null);
        }

        public virtual Result InitView()
        {
            return Result.Success;
        }

        protected virtual Result SetDefaultValues()
        {
            return Result.Success;
        }

        protected virtual Result InitialLoad()
        {
            return Result.Success;
        }

        public virtual Result DefaultSaveRule()
        {
            return Result.Success;
        }

        public virtual Result DefaultSearchRule()
        {
            return Result.Success;
        }

        /// <summary> Closes the open window. </summary>
        protected virtual void CleanUpStateSettings()
        {
            WindowTitle = null;
        }

        protected void SaveStateValue(string p_sName, object p_Value)
        {
            m_State[p_sName] = p_Value;
        }

        /// <summary> The state value, or null when there is none. </summary>
        protected object GetStateValue(string p_sName)
        {
            object l_Value;
            m_State.TryGetValue(p_sName, out l_Value);
            return l_Value;
        }

        protected void ClearStateValue(string p_sName)
        {
            m_State.Remove(p_sName);
        }

        /// <summary> A new instance of the type with that full name in the loaded assemblies. </summary>
        protected object NewComponent(string p_sMoniker, WebUser p_User)
        {
            return Activator.CreateInstance(FindType(p_sMoniker));
        }

        private static Type FindType(string p_sName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(p_sName)).First(t => t != null);
        }

        /// <summary> The control value of that decorated name, or null. </summary>
        protected object GetControlValue(string p_sId)
        {
            object l_Value;
            ControlValues.TryGetValue(p_sId, out l_Value);
            return l_Value;
        }

        protected object GetControlValueContaining(string p_sId)
        {
            return GetControlValue(GetDecoratedName(p_sId));
        }

        protected Result SetControlValueContaining(string p_sId, object p_Value)
        {
            ControlValues[GetDecoratedName(p_sId)] = p_Value;
            return Result.Success;
        }

        /// <summary> The decorated name of a control value that contains p_sId, or p_sId. </summary>
        protected string GetDecoratedName(string p_sId)
        {
            return ControlValues.Keys.FirstOrDefault(k => k.Contains(p_sId)) ?? p_sId;
        }

        /// <summary> The control with that ID on the current page, or null. </summary>
        protected Control FindControl(string p_sId)
        {
            return Page == null ? null : Page.AllControls().FirstOrDefault(c => c.ID == p_sId);
        }

        /// <summary> Each Required EditBox of the current page must have text. </summary>
        protected bool ValidatePageControls()
        {
            EditBox l_Empty = Page == null ? null : Page.AllControls().OfType<EditBox>()
                .FirstOrDefault(e => e.Required && e.Text.Trim().Length == 0);
            if (l_Empty != null)
                OpenMessageBox(l_Empty.ID + " is required.", CmdShowMessageBox.MessageBoxType.Error);
            return l_Empty == null;
        }

        protected Result LoadLocalString(ref string p_sText, string p_sId)
        {
            return ServerApplication.Strings.LoadLocalString(ref p_sText, this, p_sId);
        }

        protected Result SetViewPage(string p_sUrl)
        {
            ViewPage = p_sUrl;
            return Result.Success;
        }

        protected Result SetViewTabTitle(string p_sTitle)
        {
            TabTitle = p_sTitle;
            return Result.Success;
        }

        /// <summary> The container shows the user control at p_sUrl. </summary>
        protected Result SwapView(string p_sContainerId, string p_sUrl)
        {
            Views[p_sContainerId] = p_sUrl;
            return Result.Success;
        }

        /// <summary> The browser goes to p_sUrl, titled p_sTitle. </summary>
        protected Result OpenModalWindow(string p_sUrl, int p_iWidth, int p_iHeight, string p_sTitle)
        {
            NextUrl = p_sUrl;
            WindowTitle = p_sTitle;
            return Result.Success;
        }

        /// <summary> Cleans up, then goes back to the view page, which runs p_sCommand. </summary>
        protected Result CloseModalView(string p_sCommand)
        {
            CleanUpStateSettings();
            NextUrl = p_sCommand == null ? ViewPage : ViewPage + "?cmd=" + p_sCommand;
            return Result.Success;
        }

        protected Result OpenMessageBox(string p_sText, CmdShowMessageBox.MessageBoxType p_Type)
        {
            Message = p_sText;
            return Result.Success;
        }
    }
}
