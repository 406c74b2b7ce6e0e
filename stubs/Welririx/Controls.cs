// Stand-in for the Welririx framework (the maker's, which can't be had): the page that joins a
// browser's request to the session's applet, and the web controls of the screens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
    /// <summary>
    /// A page of an applet. The first request of a session starts the applet that the appSetting
    /// "Applet" names; each request then records the inputs, writes the bound inputs into their
    /// components, runs the request's command, and draws the tree commands, views, bindings and
    /// message.
    /// </summary>
    public class Page : System.Web.UI.Page
    {
        private const string m_sAppletKey = "Welririx.Applet";
        private readonly List<TreeCommand> m_Commands = new List<TreeCommand>();
        private string m_sCommand;

        /// <summary> The tree commands queued in this request. </summary>
        public List<TreeCommand> Commands
        {
            get { return m_Commands; }
        }

        public VisualApplet Applet { get; private set; }

        public Result AddCommand(TreeCommand p_Command)
        {
            m_Commands.Add(p_Command);
            return Result.Success;
        }

        /// <summary> Every control of the page, depth first. </summary>
        public IEnumerable<Control> AllControls()
        {
            return Descendants(this);
        }

        private static IEnumerable<Control> Descendants(Control p_Parent)
        {
            foreach (Control l_Control in p_Parent.Controls)
            {
                yield return l_Control;
                foreach (Control l_Child in Descendants(l_Control))
                    yield return l_Child;
            }
        }

        /// <summary> The control that raised the event gives its value and the command to run. </summary>
        internal void RaiseCommand(string p_sDecoratedName, object p_Value, string p_sCommand)
        {
            Applet.ControlValues[p_sDecoratedName] = p_Value;
            m_sCommand = p_sCommand;
        }

        internal void RenderPostBackLink(HtmlTextWriter p_Writer, Control p_Owner, string p_sText, string p_sArgument)
        {
            p_Writer.Write("<a href=\"{0}\">{1}</a> ",
                HttpUtility.HtmlAttributeEncode(ClientScript.GetPostBackClientHyperlink(p_Owner, p_sArgument)),
                HttpUtility.HtmlEncode(p_sText));
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Applet = Session[m_sAppletKey] as VisualApplet;
            if (Applet == null)
            {
                Applet = VisualApplet.Start(ConfigurationManager.AppSettings["Applet"]);
                Session[m_sAppletKey] = Applet;
            }
            Applet.Page = this;
            if (IsPostBack)
                ShowViews();
        }

        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);
            List<IBoundControl> l_Inputs = AllControls().OfType<IBoundControl>().Where(c => c.IsWritable).ToList();
            foreach (IBoundControl l_Input in l_Inputs)
                Applet.ControlValues[((Control)l_Input).UniqueID] = l_Input.Value;
            // Cancel saves nothing, so it writes nothing back.
            if (IsPostBack && m_sCommand != "Cancel")
            {
                foreach (IBoundControl l_Input in l_Inputs.Where(c => !string.IsNullOrEmpty(c.Member)))
                {
                    object l_Component;
                    PropertyInfo l_Property = BoundProperty(l_Input, out l_Component);
                    object l_Value = l_Input.Value;
                    try
                    {
                        if (l_Value != null && !l_Property.PropertyType.IsInstanceOfType(l_Value))
                            l_Value = TypeDescriptor.GetConverter(l_Property.PropertyType).ConvertFromInvariantString((string)l_Value);
                        l_Property.SetValue(l_Component, l_Value, null);
                    }
                    catch (Exception)
                    {
                        Applet.Message = ((Control)l_Input).ID + ": \"" + l_Value + "\" is not a valid value.";
                        m_sCommand = null;
                    }
                }
            }
            Applet.ProcessRequest(IsPostBack, IsPostBack ? m_sCommand : Request.QueryString["cmd"]);
            if (Applet.NextUrl != null)
            {
                string l_sUrl = Applet.NextUrl;
                Applet.NextUrl = null;
                Response.Redirect(l_sUrl);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            foreach (TreeCommand l_Command in m_Commands)
            {
                Tree l_Tree = AllControls().OfType<Tree>().FirstOrDefault(t => t.ID == l_Command.TreeId);
                if (l_Tree != null)
                    l_Command.Apply(l_Tree.Nodes);
            }
            ShowViews();
            foreach (IBoundControl l_Bound in AllControls().OfType<IBoundControl>().Where(c => !string.IsNullOrEmpty(c.Member)).ToList())
            {
                object l_Component;
                PropertyInfo l_Property = BoundProperty(l_Bound, out l_Component);
                l_Bound.Value = l_Property == null ? l_Component : l_Property.GetValue(l_Component, null);
            }
            Title = Applet.WindowTitle ?? Applet.TabTitle;
            if (Applet.Message != null)
            {
                ClientScript.RegisterStartupScript(GetType(), "message", "alert(" + HttpUtility.JavaScriptStringEncode(Applet.Message, true) + ");", true);
                Applet.Message = null;
            }
        }

        /// <summary> The property that p_Bound's Member names, or null when it names a whole component. </summary>
        private PropertyInfo BoundProperty(IBoundControl p_Bound, out object p_Component)
        {
            string[] l_Member = p_Bound.Member.Split('.');
            p_Component = Applet.CompList.GetByID(l_Member[0]);
            return l_Member.Length == 1 ? null : p_Component.GetType().GetProperty(l_Member[1]);
        }

        private void ShowViews()
        {
            foreach (UserControlContainer l_Container in AllControls().OfType<UserControlContainer>().ToList())
            {
                string l_sUrl;
                Applet.Views.TryGetValue(l_Container.ID, out l_sUrl);
                l_Container.Show(l_sUrl);
            }
        }
    }

    /// <summary> An input or display bound to "Component" or "Component.Property" by Member. </summary>
    public interface IBoundControl
    {
        string Member { get; }
        object Value { get; set; }
        /// <summary> Whether a post writes the value back into the component. </summary>
        bool IsWritable { get; }
    }

    public class EditBox : TextBox, IBoundControl
    {
        public string Member { get; set; }
        public bool Required { get; set; }

        public object Value
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : TypeDescriptor.GetConverter(value).ConvertToInvariantString(value); }
        }

        public bool IsWritable
        {
            get { return Enabled && !ReadOnly; }
        }
    }

    public class HTMLComments : EditBox
    {
    }

    public class CheckBox : System.Web.UI.WebControls.CheckBox, IBoundControl
    {
        public string Member { get; set; }

        public object Value
        {
            get { return Checked; }
            set { Checked = Equals(value, true); }
        }

        public bool IsWritable
        {
            get { return Enabled; }
        }
    }

    public class DropDownBox : DropDownList, IBoundControl
    {
        public string Member { get; set; }

        public object Value
        {
            get { return SelectedValue; }
            set { SelectedValue = Converter.CastToString(value); }
        }

        public bool IsWritable
        {
            get { return Enabled; }
        }
    }

    /// <summary> A button that runs the applet command named by Command. </summary>
    public class Button : System.Web.UI.WebControls.Button
    {
        public new string Command { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ((Page)Page).RaiseCommand(UniqueID, Text, Command);
        }
    }

    public class Label : System.Web.UI.WebControls.Label
    {
    }

    public class GroupArea : Panel
    {
    }

    public class GroupBox : Panel
    {
    }

    public class Splitter : Panel
    {
    }

    public class NavigationBar
    {
    }

    public class TextTemplate
    {
    }

    public class DropDownItem
    {
    }

    /// <summary> Shows the user control that the applet swapped into it. </summary>
    public class UserControlContainer : PlaceHolder
    {
        private string m_sUrl;

        internal void Show(string p_sUrl)
        {
            if (p_sUrl == m_sUrl)
                return;
            m_sUrl = p_sUrl;
            Controls.Clear();
            if (p_sUrl != null)
            {
                Control l_View = Page.LoadControl(p_sUrl);
                l_View.ID = ID + "View";
                Controls.Add(l_View);
            }
        }
    }

    public class MenuCommand
    {
        public MenuCommand(string p_sLabel, string p_sCommand)
        {
            Label = p_sLabel;
            Command = p_sCommand;
        }

        public string Label { get; set; }
        public string Command { get; set; }
        /// <summary> Kept, not enforced: the sign-in stand-in grants every view. </summary>
        public int ViewAccessId { get; set; }
    }

    public class TreeNodeWeb
    {
        public TreeNodeWeb() : this(null, null)
        {
        }

        public TreeNodeWeb(string p_sNodeId, string p_sText)
        {
            NodeId = p_sNodeId;
            Text = p_sText;
            ContextMenu = new List<MenuCommand>();
            Children = new List<TreeNodeWeb>();
        }

        public string NodeId { get; set; }
        public string Text { get; set; }
        public string IconUrl { get; set; }
        public bool MightHaveChildren { get; set; }
        public List<MenuCommand> ContextMenu { get; private set; }
        public List<TreeNodeWeb> Children { get; private set; }
    }

    /// <summary> The node the last tree event came from. </summary>
    public class TreeSelectionState
    {
        public string ActionNodeId { get; set; }
    }

    /// <summary> The row last selected in a grid. </summary>
    public class GridState
    {
        public object SelectedKey { get; set; }
    }

    /// <summary> A change to a tree, queued by Page.AddCommand and drawn with the page. </summary>
    public abstract class TreeCommand
    {
        protected TreeCommand(string p_sTreeId)
        {
            TreeId = p_sTreeId;
        }

        public string TreeId { get; private set; }

        public abstract void Apply(List<TreeNodeWeb> p_Nodes);

        /// <summary> The list of p_Nodes or their descendants that holds the node with that ID, or null. </summary>
        protected static List<TreeNodeWeb> FindSiblings(List<TreeNodeWeb> p_Nodes, string p_sNodeId)
        {
            if (p_Nodes.Any(n => n.NodeId == p_sNodeId))
                return p_Nodes;
            return p_Nodes.Select(n => FindSiblings(n.Children, p_sNodeId)).FirstOrDefault(l => l != null);
        }
    }

    /// <summary> Hangs the node under its parent; a node with the same ID is replaced. </summary>
    public class CmdAddTreeNode : TreeCommand
    {
        public CmdAddTreeNode(string p_sTreeId, string p_sParentId, TreeNodeWeb p_Node) : base(p_sTreeId)
        {
            ParentId = p_sParentId;
            Node = p_Node;
        }

        public string ParentId { get; private set; }
        public TreeNodeWeb Node { get; private set; }

        public override void Apply(List<TreeNodeWeb> p_Nodes)
        {
            List<TreeNodeWeb> l_Siblings = FindSiblings(p_Nodes, Node.NodeId);
            if (l_Siblings != null)
            {
                l_Siblings[l_Siblings.FindIndex(n => n.NodeId == Node.NodeId)] = Node;
                return;
            }
            l_Siblings = FindSiblings(p_Nodes, ParentId);
            if (l_Siblings != null)
                l_Siblings.First(n => n.NodeId == ParentId).Children.Add(Node);
        }
    }

    /// <summary> Removes the node and its siblings. </summary>
    public class CmdResetNodeAndSiblings : TreeCommand
    {
        public CmdResetNodeAndSiblings(string p_sTreeId, string p_sNodeId) : base(p_sTreeId)
        {
            NodeId = p_sNodeId;
        }

        public string NodeId { get; private set; }

        public override void Apply(List<TreeNodeWeb> p_Nodes)
        {
            List<TreeNodeWeb> l_Siblings = FindSiblings(p_Nodes, NodeId);
            if (l_Siblings != null)
                l_Siblings.Clear();
        }
    }

    public class CmdShowMessageBox
    {
        public enum MessageBoxType
        {
            Information,
            Warning,
            Error
        }
    }

    /// <summary>
    /// A tree kept for the session, starting from the nodes in its markup, drawn as nested lists
    /// of postback links.
    /// </summary>
    [ParseChildren(true, "Nodes")]
    public class Tree : WebControl, IPostBackEventHandler
    {
        public Tree() : base(HtmlTextWriterTag.Div)
        {
            Nodes = new List<TreeNodeWeb>();
        }

        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public List<TreeNodeWeb> Nodes { get; private set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            string l_sKey = "Welririx.Tree." + UniqueID;
            List<TreeNodeWeb> l_Kept = Page.Session[l_sKey] as List<TreeNodeWeb>;
            if (l_Kept != null)
                Nodes = l_Kept;
            else
                Page.Session[l_sKey] = Nodes;
        }

        /// <summary> p_sArgument is "Command|NodeId". </summary>
        public void RaisePostBackEvent(string p_sArgument)
        {
            string[] l_Parts = p_sArgument.Split('|');
            ((Page)Page).RaiseCommand(UniqueID, new TreeSelectionState { ActionNodeId = l_Parts[1] }, l_Parts[0]);
        }

        protected override void RenderContents(HtmlTextWriter p_Writer)
        {
            RenderNodes(p_Writer, Nodes);
        }

        private void RenderNodes(HtmlTextWriter p_Writer, List<TreeNodeWeb> p_Nodes)
        {
            if (p_Nodes.Count == 0)
                return;
            Page l_Page = (Page)Page;
            p_Writer.Write("<ul>");
            foreach (TreeNodeWeb l_Node in p_Nodes)
            {
                p_Writer.Write("<li>");
                if (l_Node.MightHaveChildren && l_Node.Children.Count == 0)
                    l_Page.RenderPostBackLink(p_Writer, this, "+", "LoadChildrenRule|" + l_Node.NodeId);
                l_Page.RenderPostBackLink(p_Writer, this, l_Node.Text, "OnClickNode|" + l_Node.NodeId);
                foreach (MenuCommand l_Menu in l_Node.ContextMenu)
                    l_Page.RenderPostBackLink(p_Writer, this, "[" + l_Menu.Label + "]", l_Menu.Command + "|" + l_Node.NodeId);
                RenderNodes(p_Writer, l_Node.Children);
                p_Writer.Write("</li>");
            }
            p_Writer.Write("</ul>");
        }
    }

    /// <summary>
    /// Rows of its bound collection, the Columns (comma-separated members) of each, and a link
    /// posting "Select|key" with the row's KeyMember.
    /// </summary>
    public class Grid : WebControl, IPostBackEventHandler, IBoundControl
    {
        private IEnumerable m_Rows;

        public Grid() : base(HtmlTextWriterTag.Div)
        {
        }

        public string Member { get; set; }
        public string KeyMember { get; set; }
        public string Columns { get; set; }

        public object Value
        {
            get { return m_Rows; }
            set { m_Rows = value as IEnumerable; }
        }

        public bool IsWritable
        {
            get { return false; }
        }

        public void RaisePostBackEvent(string p_sArgument)
        {
            ((Page)Page).RaiseCommand(UniqueID, new GridState { SelectedKey = p_sArgument.Split('|')[1] }, null);
        }

        protected override void RenderContents(HtmlTextWriter p_Writer)
        {
            Page l_Page = (Page)Page;
            object l_Selected;
            l_Page.Applet.ControlValues.TryGetValue(UniqueID, out l_Selected);
            string[] l_Columns = Columns.Split(',');
            p_Writer.Write("<table><tr><th></th>");
            foreach (string l_sColumn in l_Columns)
                p_Writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(l_sColumn));
            p_Writer.Write("</tr>");
            foreach (object l_Row in m_Rows ?? new object[0])
            {
                string l_sKey = Converter.CastToString(DataBinder.Eval(l_Row, KeyMember));
                bool l_bSelected = l_Selected is GridState && Equals(((GridState)l_Selected).SelectedKey, l_sKey);
                p_Writer.Write("<tr><td>");
                l_Page.RenderPostBackLink(p_Writer, this, l_bSelected ? "Selected" : "Select", "Select|" + l_sKey);
                p_Writer.Write("</td>");
                foreach (string l_sColumn in l_Columns)
                    p_Writer.Write("<td>{0}</td>", HttpUtility.HtmlEncode(Converter.CastToString(DataBinder.Eval(l_Row, l_sColumn))));
                p_Writer.Write("</tr>");
            }
            p_Writer.Write("</table>");
        }
    }
}
