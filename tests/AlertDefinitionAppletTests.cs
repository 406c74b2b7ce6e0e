/*
 * Runs AlertDefinitionApplet the way the page would, through VisualApplet.Start and then one
 * ProcessRequest per simulated request, and checks the tree, the detail view, the window URLs and
 * the stored rows. Each test gets a new temporary folder as DataDirectory, so the rows it seeds
 * and the rows the applet reads share one empty store. Request posts the keyword, runs one command
 * and replays the page's queued TreeCommands onto m_Tree, which keeps the tree across requests the
 * way a browser would. Click sets the tree selection first, so the command knows its target node.
 * Most tests begin with a GET that draws the type nodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welririx.Billing;
using Welririx.Core;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>
    /// The jobs of the alert definition setup, through the applet as the framework starts it and
    /// runs its commands, on a new SQLite file for each test.
    /// </summary>
    public class AlertDefinitionAppletTests
    {
        /// <summary>
        /// One applet serves the whole test, so its state, components and Views carry from one
        /// request to the next, like a session.
        /// </summary>
        private readonly VisualApplet m_Applet;
        /// <summary>
        /// Holds the tree as the client sees it: a single root, with type nodes below it and code
        /// nodes below those.
        /// </summary>
        private readonly List<TreeNodeWeb> m_Tree = new List<TreeNodeWeb> { new TreeNodeWeb("Root", "Root") };
        /// <summary>
        /// Posted as ebKeyword on every request; the tests expect an empty keyword to filter
        /// nothing.
        /// </summary>
        private string m_sKeyword = string.Empty;

        public AlertDefinitionAppletTests()
        {
            string l_sFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(l_sFolder);
            // Set before Start, so the applet and every Seed call use this test's own folder from
            // the first step on.
            AppDomain.CurrentDomain.SetData("DataDirectory", l_sFolder);
            m_Applet = VisualApplet.Start(typeof(AlertDefinitionApplet).FullName);
        }

        /// <summary>
        /// The component the applet registered as "AlertDefinition"; tests set its fields directly
        /// in place of the window's inputs.
        /// </summary>
        private IAlertDefinition Definition
        {
            get { return (IAlertDefinition)m_Applet.CompList.GetByID("AlertDefinition"); }
        }

        /// <summary>
        /// Adds a row without going through the applet and returns the key that Add assigned; the
        /// assert stops a failed seed from showing up later as a confusing failure.
        /// </summary>
        private static int Seed(string p_sCode, AlertDefinitionType p_Type)
        {
            AlertDefinition l_Definition = new AlertDefinition { Code = p_sCode, Type = p_Type };
            Assert.True(l_Definition.Add().IsSuccess);
            return l_Definition.AlertDefnKey;
        }

        /// <summary> One request: the setup page's keyword is posted, the tree draws the queued commands. </summary>
        private Result Request(bool p_bPostBack, string p_sCommand, Page p_Page = null)
        {
            // A new Page unless the test passes one, such as the window page that holds a required
            // ebAlertCode.
            m_Applet.Page = p_Page ?? new Page();
            // Cleared so that afterwards null means this request sent the browser nowhere.
            m_Applet.NextUrl = null;
            // Stored under the plain ID; GetDecoratedName matches any key that contains the ID, so
            // the applet's lookups still find it.
            m_Applet.ControlValues["ebKeyword"] = m_sKeyword;
            // A GET clears Views and runs InitialLoad before the command. The command must be a
            // public parameterless method that returns Result; any other name gives a failed
            // Result.
            Result l_Result = m_Applet.ProcessRequest(p_bPostBack, p_sCommand);
            // Replayed in queue order, as the browser would apply them.
            foreach (TreeCommand l_Command in m_Applet.Page.Commands)
                l_Command.Apply(m_Tree);
            return l_Result;
        }

        private Result Click(string p_sCommand, object p_NodeId)
        {
            // Type nodes are addressed by their enum name, such as "AddPayment", and code nodes by
            // their key as text, so key 1 becomes "1".
            m_Applet.ControlValues["trAlertDefs"] = new TreeSelectionState { ActionNodeId = p_NodeId.ToString() };
            // Clicks are always postbacks, so the views shown so far are kept.
            return Request(true, p_sCommand);
        }

        private TreeNodeWeb Node(string p_sId)
        {
            // Searches two levels, the type nodes and their children; Single fails the test when
            // no node, or more than one, has that ID.
            return m_Tree[0].Children.SelectMany(t => new[] { t }.Concat(t.Children)).Single(n => n.NodeId == p_sId);
        }

        private static AlertDefinition Stored(int p_iKey)
        {
            // Reads a new object by key, so the checks see what was saved and not the applet's
            // in-memory component.
            AlertDefinition l_Definition = new AlertDefinition { AlertDefnKey = p_iKey };
            Assert.True(l_Definition.LoadByKey().IsSuccess);
            return l_Definition;
        }

        [Fact]
        public void OpenSetupScreenListsTheFourTypesAndOnlyTypesWithCodesExpand()
        {
            // Only LoadAccount has a code, so it is the one type that may expand.
            Seed("LATE", AlertDefinitionType.LoadAccount);

            Assert.True(Request(false, null).IsSuccess);

            Assert.Equal(new[] { "Add Payment", "Authorization for Payment", "Batch Payment Posting", "Load Account" },
                m_Tree[0].Children.Select(n => n.Text));
            Assert.All(m_Tree[0].Children, n => Assert.Equal("ShowCreateAlertWindow", n.ContextMenu.Single().Command));
            Assert.Equal("Create", Node("AddPayment").ContextMenu[0].Label);
            Assert.False(Node("AddPayment").MightHaveChildren);
            Assert.True(Node("LoadAccount").MightHaveChildren);
            // Marked as expandable but still empty: codes arrive only when LoadChildrenRule runs.
            Assert.Empty(Node("LoadAccount").Children);
        }

        [Fact]
        public void ExpandTypeListsItsCodesInOrderWithTheirMenus()
        {
            // B2 is added before A1, so the expected order A1, B2 shows that children are sorted
            // by code rather than by insertion.
            int l_iKey = Seed("B2", AlertDefinitionType.AddPayment);
            Seed("A1", AlertDefinitionType.AddPayment);
            Seed("C3", AlertDefinitionType.LoadAccount);
            Request(false, null);

            Assert.True(Click("LoadChildrenRule", "AddPayment").IsSuccess);

            Assert.Equal(new[] { "A1", "B2" }, Node("AddPayment").Children.Select(n => n.Text));
            Assert.Equal(new[] { "ShowModifyAlertWindow", "ShowChangeAlertTypeWindow" },
                Node(l_iKey.ToString()).ContextMenu.Select(m => m.Command));
            Assert.Empty(Node("LoadAccount").Children);
        }

        [Fact]
        public void ClickTypeShowsItsCodesInTheGridFilteredByTheKeyword()
        {
            Seed("PAYLATE", AlertDefinitionType.AddPayment);
            Seed("PAYSOON", AlertDefinitionType.AddPayment);
            Seed("LATE", AlertDefinitionType.LoadAccount);
            Request(false, null);
            // Taken once before the clicks; the second check expects this same collection to have
            // been reloaded in place.
            IEnumerable<IAlertDefinition> l_Grid = (IEnumerable<IAlertDefinition>)m_Applet.CompList.GetByID("AlertDefinitionCollection");

            Click("OnClickNode", "AddPayment");
            Assert.Equal("~/AlertDefinitionGrid.ascx", m_Applet.Views["uccDetailInfo"]);
            Assert.Equal(new[] { "PAYLATE", "PAYSOON" }, l_Grid.Select(d => d.Code));

            // Lower case still matches PAYLATE, so the filter is expected to ignore case.
            m_sKeyword = "late";
            Click("OnClickNode", "AddPayment");
            Assert.Equal(new[] { "PAYLATE" }, l_Grid.Select(d => d.Code));
        }

        [Fact]
        public void ClickCodeShowsItsDetailsAndAMissingKeyShowsTheBlankView()
        {
            int l_iKey = Seed("LATE", AlertDefinitionType.LoadAccount);
            Request(false, null);

            Assert.True(Click("OnClickNode", l_iKey).IsSuccess);
            Assert.Equal("~/AlertDefinitionInformation.ascx", m_Applet.Views["uccDetailInfo"]);
            Assert.Equal("LATE", Definition.Code);

            // Only one row exists, so l_iKey + 1 names no row; the command fails and the blank
            // view is shown.
            Assert.True(Click("OnClickNode", l_iKey + 1).HasFailed);
            Assert.Equal("~/AlertDefinitionBlank.ascx", m_Applet.Views["uccDetailInfo"]);
        }

        [Fact]
        public void SearchRebuildsTheTreeWithOnlyTheCodesContainingTheKeyword()
        {
            Seed("PAYLATE", AlertDefinitionType.AddPayment);
            Seed("PAYSOON", AlertDefinitionType.AddPayment);
            Seed("LATEFEE", AlertDefinitionType.BatchPaymentPosting);
            Request(false, null);

            // "Late" matches PAYLATE and LATEFEE but not PAYSOON; LoadAccount has no codes at all.
            m_sKeyword = "Late";
            Assert.True(Request(true, "DefaultSearchRule").IsSuccess);

            // All four type nodes stay, even those with no match.
            Assert.Equal(4, m_Tree[0].Children.Count);
            Assert.Equal(new[] { "PAYLATE" }, Node("AddPayment").Children.Select(n => n.Text));
            Assert.Equal(new[] { "LATEFEE" }, Node("BatchPaymentPosting").Children.Select(n => n.Text));
            Assert.False(Node("AddPayment").MightHaveChildren);
            Assert.Equal("~/AlertDefinitionBlank.ascx", m_Applet.Views["uccDetailInfo"]);
        }

        [Fact]
        public void CreateStoresTheCodeUpperCasedUnderTheTypeAndRefreshesTheTree()
        {
            Request(false, null);

            Assert.True(Click("ShowCreateAlertWindow", "BatchPaymentPosting").IsSuccess);
            Assert.Equal("~/AlertDefinitionCreateModify.aspx", m_Applet.NextUrl);
            Assert.Equal("Create Alert Definition", m_Applet.WindowTitle);
            // Entered in lower case; the check below expects "LATE".
            Definition.Code = "late";
            Definition.Description = "Late payment";
            Assert.True(Request(true, "DefaultSaveRule").IsSuccess);

            // CloseModalView builds ViewPage + "?cmd=" + the command, so the setup page refreshes
            // its tree.
            Assert.Equal("~/AlertDefinitionSetup.aspx?cmd=RefreshTree", m_Applet.NextUrl);
            AlertDefinition l_Stored = Stored(Definition.AlertDefnKey);
            Assert.Equal("LATE", l_Stored.Code);
            Assert.Equal(AlertDefinitionType.BatchPaymentPosting, l_Stored.Type);
            Assert.Equal("Late payment", l_Stored.Description);
            // Cleared by CleanUpStateSettings, which CloseModalView runs before it navigates.
            Assert.Null(m_Applet.WindowTitle);

            // Run as a GET, so Views are cleared and InitialLoad runs before RefreshTree.
            Request(false, "RefreshTree");
            Assert.True(Node("BatchPaymentPosting").MightHaveChildren);
        }

        [Fact]
        public void CreateOfAnExistingCodeShowsTheDuplicateMessageAndKeepsTheWindow()
        {
            // The existing LATE is under AddPayment, and the new "Late" goes under LoadAccount, so
            // codes are expected to be unique across all types and regardless of case.
            Seed("LATE", AlertDefinitionType.AddPayment);
            Request(false, null);
            Click("ShowCreateAlertWindow", "LoadAccount");
            m_Applet.NextUrl = null;
            Definition.Code = "Late";

            Request(true, "DefaultSaveRule");

            Assert.Equal("This alert code already exists. Enter another code.", m_Applet.Message);
            Assert.Null(m_Applet.NextUrl);
            AlertDefinitionCollection l_All = new AlertDefinitionCollection();
            l_All.LoadByType(AlertDefinitionType.LoadAccount);
            // Nothing was stored under the target type.
            Assert.Equal(0, l_All.Count);
        }

        [Fact]
        public void CreateOfAnEmptyCodeIsRefused()
        {
            Request(false, null);
            Click("ShowCreateAlertWindow", "AddPayment");
            Page l_Window = new Page();
            // The EditBox has no text, so ValidatePageControls rejects it and builds the message
            // from its ID.
            l_Window.Controls.Add(new EditBox { ID = "ebAlertCode", Required = true });

            Request(true, "DefaultSaveRule", l_Window);

            Assert.Equal("ebAlertCode is required.", m_Applet.Message);
            Assert.Null(m_Applet.NextUrl);
            // A key of 0 means Add never ran.
            Assert.Equal(0, Definition.AlertDefnKey);
        }

        [Fact]
        public void ModifySavesTheEditedFieldsAndShowsTheRefreshedDetails()
        {
            int l_iKey = Seed("LATE", AlertDefinitionType.AddPayment);
            Request(false, null);

            Assert.True(Click("ShowModifyAlertWindow", l_iKey).IsSuccess);
            Assert.Equal("~/AlertDefinitionCreateModify.aspx", m_Applet.NextUrl);
            Assert.Equal("LATE", Definition.Code);
            Definition.Description = "Paid late";
            Definition.ExpireDate = new DateTime(2027, 1, 31);
            Definition.Cashiering = true;
            Assert.True(Request(true, "DefaultSaveRule").IsSuccess);
            Assert.Equal("~/AlertDefinitionSetup.aspx?cmd=RefreshSwapView", m_Applet.NextUrl);
            // Cleared in memory, so the check after RefreshSwapView proves the value was read back
            // from the store.
            Definition.Description = null;

            Assert.True(Request(false, "RefreshSwapView").IsSuccess);
            Assert.Equal("~/AlertDefinitionInformation.ascx", m_Applet.Views["uccDetailInfo"]);
            Assert.Equal("Paid late", Definition.Description);
            AlertDefinition l_Stored = Stored(l_iKey);
            Assert.Equal(new DateTime(2027, 1, 31), l_Stored.ExpireDate);
            Assert.True(l_Stored.Cashiering);
        }

        [Fact]
        public void ModifyFromATypeNodeTakesTheSelectedGridRow()
        {
            Seed("EARLY", AlertDefinitionType.AddPayment);
            int l_iKey = Seed("LATE", AlertDefinitionType.AddPayment);
            Request(false, null);
            Click("OnClickNode", "AddPayment");
            // The grid's selection under its decorated name; from a type node, Modify edits the
            // selected row.
            m_Applet.ControlValues["uccDetailInfoView$gdAlertCodes"] = new GridState { SelectedKey = l_iKey.ToString() };

            Assert.True(Click("ShowModifyAlertWindow", "AddPayment").IsSuccess);

            Assert.Equal("LATE", Definition.Code);
            Assert.Equal("~/AlertDefinitionCreateModify.aspx", m_Applet.NextUrl);
        }

        [Fact]
        public void ChangeTypeMovesTheCodeAndIsRefusedFromATypeNode()
        {
            int l_iKey = Seed("LATE", AlertDefinitionType.AddPayment);
            Request(false, null);

            // Changing the type needs a code node; from a type node it fails and opens no window.
            Assert.True(Click("ShowChangeAlertTypeWindow", "AddPayment").HasFailed);
            Assert.Null(m_Applet.NextUrl);

            Assert.True(Click("ShowChangeAlertTypeWindow", l_iKey).IsSuccess);
            Assert.Equal("~/AlertDefinitionChangeAlertType.aspx", m_Applet.NextUrl);
            Definition.Type = AlertDefinitionType.LoadAccount;
            Assert.True(Request(true, "DefaultSaveRule").IsSuccess);

            Assert.Equal("~/AlertDefinitionSetup.aspx?cmd=RefreshTree", m_Applet.NextUrl);
            Assert.Equal(AlertDefinitionType.LoadAccount, Stored(l_iKey).Type);
            Request(false, "RefreshTree");
            // The only code has moved away, so AddPayment no longer expands.
            Assert.False(Node("AddPayment").MightHaveChildren);
            Assert.True(Node("LoadAccount").MightHaveChildren);
        }

        [Fact]
        public void CancelClosesTheWindowAndTheSetupScreenBrowsesAgain()
        {
            Request(false, null);
            Click("ShowCreateAlertWindow", "AddPayment");

            // VisualApplet's own command calls CloseModalView(null), which goes back to ViewPage
            // with no query.
            Request(true, "Cancel");

            Assert.Equal("~/AlertDefinitionSetup.aspx", m_Applet.NextUrl);
            // Emptied so the count below proves the GET draws the type nodes again.
            m_Tree[0].Children.Clear();
            Request(false, null);
            Assert.Equal(4, m_Tree[0].Children.Count);
        }
    }
}
