/*
 * Drives the alert definition setup page. The page has a tree whose root holds four alert-type
 * nodes, each listing its definitions by key and code. A detail area swaps between blank, grid and
 * single-definition views, and modal pages create, modify or change the type of a definition.
 * SetDefaultValues creates one shared definition and one shared collection, and every other method
 * fetches them from CompList by id. Context menus on tree nodes call the Show...Window methods,
 * which load the definition, store "SelectedNodeId" and "Action" in applet state and open a modal
 * page. DefaultSaveRule later reads that state to choose add, modify or change-type, then closes
 * the modal with a refresh command.
 */
using System;
using System.Globalization;
using System.Web;
using System.Security;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Collections;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;

namespace Welririx.Billing
{
    /// <summary>
    /// Methods collect every outcome into a Result with += and gate later steps on IsSuccess.
    /// Reported failures carry one of the ResultCodesApplet codes or the literal 1980000.
    /// </summary>
    public class AlertDefinitionApplet : VisualApplet
    {
        #region Constants   
        /// <summary>
        /// Id of the tree control. Node ids in it are "Root", the four AlertDefinitionType member
        /// names, or a definition's numeric AlertDefnKey as text. Every handler reads the node the
        /// user acted on from this control as a TreeSelectionState.
        /// </summary>
        private const string m_sTreeId = "trAlertDefs";
        /// <summary>
        /// Label and container ids for the comments area. SetCommentsLabel passes the container id
        /// through GetDecoratedName before swapping its view.
        /// </summary>
        private const string m_sCOMMENTSLabel = "lblAddViewComments";
        private const string m_sCOMMENTSUserContainer = "uccComments";
        /// <summary>
        /// CompList id and creation moniker for the single shared definition that the create,
        /// modify, change-type and save paths all work on.
        /// </summary>
        private const string m_sComponent = "AlertDefinition";
        private const string m_sComponentMoniker = "Welririx.Resources.AlertDefinition";

        /// <summary>
        /// CompList id and moniker for the shared collection that grid loads, lazy child loads and
        /// CheckforChildren all fill.
        /// </summary>
        private const string m_sComponentCollection = "AlertDefinitionCollection";
        private const string m_sComponentCollectionMoniker = "Welririx.Resources.AlertDefinitionCollection";

        private const string m_ALERT_DEFINITION_COMMENTSPage = "AlertDefinitionComments.ascx";
        private const string m_ALERT_DEFINITION_BLANKPage = "AlertDefinitionBlank.ascx";

        #endregion Constants

        #region Enumerated Types
        /// <summary>
        /// Result codes this applet attaches to failures it detects itself. Failures to parse a key
        /// use the literal 1980000 instead of a member here.
        /// </summary>
        public struct ResultCodesApplet
        {
            /// <summary> No Alert Definition </summary>
            public const long NOAlertDefinition = 1980002;
            public const long DUPLICATEAlertCode = 1980003;
            public const long FAILOperation = 1980004;
            public const long NOAlertDefinitionCollection = 1980005;
            public const long INVALIDOperation = 1980006;
            public const long NOAlertCodeSelected = 1980007;
            public const long NORefresh = 1980008;

        }//End of Result Code Values
        #endregion Enumerated Types

        #region Properties
        /// <summary>
        /// Built on PagePath at each call. InitView hands it to SetViewPage as the applet's main
        /// page.
        /// </summary>
        protected override string PageUrl
        {
            //From WebVisualApplet.
            get { return PagePath + "/AlertDefinitionSetup.aspx"; }
        }//End of property PageUrl       
        #endregion Properties

        /// <summary>
        /// Drops the two state values the modal workflow depends on, so a later load starts with no
        /// pending Action and no selected node. The base class then clears its own settings.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            ClearStateValue("SelectedNodeId");
            ClearStateValue("Action");

            base.CleanUpStateSettings();

        }//End of CleanUpStateSettings
        #region Rules


        /// <summary>
        /// Action in state decides what gets set up: "Add" unlocks the code edit box, and an empty
        /// or whitespace Action builds the tree's type nodes.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result l_Result = Result.Success;
            l_Result += base.InitialLoad();

            EditBox l_EditBox = FindControl("ebAlertCode") as EditBox;

            l_Result += SetViewTabTitle("Alert");
            string strAction = Converter.CastToString(GetStateValue("Action")).Trim();
            // The code can only be typed when creating a definition. On Modify or ChangeType the
            // box keeps whatever enabled state the page gives it.
            if (l_EditBox != null && strAction.Equals("Add"))
            {
                l_EditBox.Enabled = true;
                
            }


            // While a modal workflow has an Action stored, the tree is not rebuilt. After
            // CleanUpStateSettings or DefaultSearchRule clears Action, the four type nodes are
            // added again.
            if (l_Result.IsSuccess && strAction.IsNullOrWhitespace())
                l_Result += LoadAlertTypeNodes();

            return l_Result;

        }//End of InitialLoad
        public override Result InitView()
        {
            Result l_Result = Result.Success;
            // The view page containing contained controls for this applet.
            l_Result += SetViewPage(PageUrl);

            return l_Result;

        }//End of InitView
        /// <summary>
        /// Creates the two business objects for CurrentUser and registers them in CompList. Every
        /// other method retrieves them by id and casts with as, so a missing or wrong-typed entry
        /// shows up later as a NOAlertDefinition or NOAlertDefinitionCollection result.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result l_Result = base.SetDefaultValues();

            if (l_Result.IsSuccess)
            {
                //Initialize the business objects
                IAlertDefinition l_IAlertDefinition = NewComponent(m_sComponentMoniker, CurrentUser)
                    as IAlertDefinition;
                CompList.Add(l_IAlertDefinition, m_sComponent);

                IAlertDefinitionCollection l_IAlertDefinitionCollection =
                    NewComponent(m_sComponentCollectionMoniker, CurrentUser)
                    as IAlertDefinitionCollection;
                CompList.Add(l_IAlertDefinitionCollection, m_sComponentCollection);


            }
            return l_Result;

        }//End of SetDefaultValues
        /// <summary>
        /// Runs when a modal page saves. Action and SelectedNodeId were stored by the Show...Window
        /// method that opened the modal. Any Action other than "Add", "Modify" or "ChangeType"
        /// gives an INVALIDOperation error.
        /// </summary>
        public override Result DefaultSaveRule()
        {
            Result l_Result = Result.Success;
            IAlertDefinition l_IAlertDefinition = CompList.GetByID(m_sComponent) as IAlertDefinition;
            if (l_IAlertDefinition != null)
            {
                // SelectedNodeId is the node the menu was used on: a type name for Add, such as
                // "LoadAccount", or a numeric key for Modify and ChangeType. Enum.Parse accepts
                // both. "LoadAccount" gives that member, and "42" gives the value 42 cast to the
                // enum. A string that is neither makes Enum.Parse throw ArgumentException. The
                // parsed type is used only by the Add branch.
                string strNewNodeId = GetStateValue("SelectedNodeId").ToString().Trim();
                AlertDefinitionType selectedType =
                    (AlertDefinitionType)Enum.Parse(typeof(AlertDefinitionType), strNewNodeId);
                string SaveAction = GetStateValue("Action").ToString();
                //Determine what type of save we are doing, either Modify or Add.
                if (SaveAction.Equals("Add"))
                {
                    // The new definition takes the type of the node its create menu was opened
                    // from.
                    l_IAlertDefinition.Type = selectedType;
                    // If page validation fails, nothing is saved and the modal is not closed. This
                    // method adds no result of its own in that case.
                    if (ValidatePageControls())
                    {
                        // Codes are saved upper-case before Add(); for example, "late" is stored
                        // as "LATE".
                        l_IAlertDefinition.Code = l_IAlertDefinition.Code.ToUpper();
                        l_Result += l_IAlertDefinition.Add();
                        if (l_Result.IsSuccess)
                        {
                            // On success the modal closes and passes "RefreshTree", the name of
                            // the public method below that blanks the details and rebuilds the
                            // type nodes.
                            if (l_Result.IsSuccess)
                                l_Result += CloseModalView("RefreshTree");
                        }
                        else if (l_Result.Code == AlertDefinition.DUPLICATECode)
                        {

                            // On a duplicate code from Add(), the failed result is replaced
                            // by the message-box result. The window stays open and shows the
                            // localized "DUPLICATEAlertCode" text.
                            l_Result = DisplayMessage("DUPLICATEAlertCode",CmdShowMessageBox.MessageBoxType.Error);


                        }

                    }



                }
                else if (SaveAction.Equals("Modify"))
                {
                    // Saves the definition loaded when the window opened. It then closes with
                    // "RefreshSwapView", which reloads just that definition into the detail area
                    // instead of rebuilding the whole tree.
                    l_Result += l_IAlertDefinition.Update();
                    if (l_Result.IsSuccess)
                        l_Result += CloseModalView("RefreshSwapView");
                }
                else if (SaveAction.Equals("ChangeType"))
                {
                    // Passes the object's current Type to ChangeType. The tree is then refreshed,
                    // because the definition belongs under a different type node.
                    l_Result += l_IAlertDefinition.ChangeType(l_IAlertDefinition.Type);
                    if (l_Result.IsSuccess)
                        l_Result += CloseModalView("RefreshTree");
                }
                else
                    l_Result += new Result(this, ResultCodesApplet.INVALIDOperation, ResultSeverity.Error,
                        "Invalid operation.");
            }//End of if l_IAlertDefinition != null
            else
                l_Result += new Result(this, ResultCodesApplet.NOAlertDefinition, ResultSeverity.Error,
                    "Unable to load AlertDefinition business object.");
            return l_Result;

        }//End of DefaultSaveRule


        /// <summary>
        /// Clears Action first. AddAlertTypeNode then sees no Action and applies the ebKeyword
        /// filter while RefreshTree rebuilds the type nodes.
        /// </summary>
        public override Result DefaultSearchRule()
        {
            Result l_Result = Result.Success;
            ClearStateValue("Action");

            l_Result += RefreshTree();

            return l_Result;

        }//End of DefaultSearchRule

        /// <summary>
        /// Fills the detail area for the clicked node. A type node loads the collection by type,
        /// using LoadByTypeAndStringContainedInCode when the ebKeyword box holds text, and shows
        /// the grid. Any other node id is parsed as an AlertDefnKey, loaded by key and shown in the
        /// information view. Clicking "Root" changes no view and returns success. A missing tree
        /// selection gives NOAlertCodeSelected.
        /// </summary>
        public Result OnClickNode()
        {
            Result l_Result = Result.Success;
            // Set only after a single definition is loaded. It selects the information view over
            // the grid.
            bool loadAlertDef = false;

            TreeSelectionState treeSelectedControl = GetControlValue(m_sTreeId) as TreeSelectionState;
            if (treeSelectedControl != null)
            {
                IAlertDefinitionCollection l_IAlertDefinitionCollection =
                    CompList.GetByID(m_sComponentCollection) as IAlertDefinitionCollection;

                if (l_IAlertDefinitionCollection != null)
                {
                    // The collection is cleared on every click that gets this far, including
                    // clicks on "Root".
                    l_Result += l_IAlertDefinitionCollection.Clear();

                    string l_strAlertCode = treeSelectedControl.ActionNodeId.ToString().Trim();
                    if (!l_strAlertCode.Equals("Root"))
                    {
                        if (l_strAlertCode == null)
                        {
                            l_strAlertCode = string.Empty;
                        }
                        if (!l_strAlertCode.Equals(string.Empty))
                        {
                            //Needs to check if is a AlertTypeNode.
                            if (l_strAlertCode.Equals("AddPayment") ||
                               l_strAlertCode.Equals("AddPaymentAuthorizationRequired") ||
                                l_strAlertCode.Equals("BatchPaymentPosting") ||
                                l_strAlertCode.Equals("LoadAccount"))
                            {
                                AlertDefinitionType alertTypeValue =
                                    (AlertDefinitionType)Enum.Parse(typeof(AlertDefinitionType), l_strAlertCode);
                                // The keyword is read fresh on each click. An empty box loads all
                                // definitions of the type; text such as "LATE" is passed as the
                                // filter string instead.
                                string alertDefnCode = GetControlValue("ebKeyword").ToString().Trim();
                                if (alertDefnCode.Equals(string.Empty))
                                {
                                    l_Result += l_IAlertDefinitionCollection.LoadByType(alertTypeValue);
                                }
                                else
                                {
                                    l_Result += l_IAlertDefinitionCollection.LoadByTypeAndStringContainedInCode(alertTypeValue, alertDefnCode);
                                }

                            }
                            else//it's not an AlertTypeNode, Load just one AlertDefinition.
                            {
                                IAlertDefinition l_IAlertDefinition = CompList.GetByID(m_sComponent) as IAlertDefinition;
                                if (l_IAlertDefinition != null)
                                {
                                    double key;
                                    // Definition node ids are keys, so "42" parses to 42.0 and
                                    // becomes key 42. NumberStyles.Integer allows only digits, a
                                    // sign and surrounding whitespace, so "4.2" or a code string
                                    // fails. A number outside the int range still parses as a
                                    // double, but then Convert.ToInt32 throws OverflowException.
                                    if (Double.TryParse(l_strAlertCode, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out key))
                                    {
                                        l_IAlertDefinition.AlertDefnKey = Convert.ToInt32(key);
                                    }
                                    else
                                    {
                                        // A parse failure is reported with Warning severity.
                                        // LoadByKey and the view choice below are still gated on
                                        // IsSuccess.
                                        l_Result += new Result(this, 1980000, ResultSeverity.Warning,
                                            "AlertDefnKey is required for a valid Alert Code details.");
                                    }

                                    if (l_Result.IsSuccess)
                                    {
                                        l_Result += l_IAlertDefinition.LoadByKey();
                                        // The flag is set even if LoadByKey fails. The view choice
                                        // checks IsSuccess first, so a failed load still ends on
                                        // the blank page.
                                        loadAlertDef = true;
                                    }
                                }//End of if l_IAlertDefinition != null
                                else
                                    l_Result += new Result(this, ResultCodesApplet.NOAlertDefinition, ResultSeverity.Error,
                                        "Unable to load Alert Definition business object in OnClickNode.");
                            }//End of IF AlertTypeNode.
                        }//End of if !strAlertCode.Equals(String.Empty)
                        else
                        {
                            l_Result += new Result(this, ResultCodesApplet.NOAlertCodeSelected, ResultSeverity.Error,
                                "Alert Code is not selected.");
                        }

                        // A failure anywhere above swaps in the blank page, so details from an
                        // earlier click are not left showing next to an error.
                        if (l_Result.IsSuccess)
                        {
                            if (loadAlertDef)
                                l_Result += SwapView("uccDetailInfo", PagePath + "/AlertDefinitionInformation.ascx");
                            else
                                l_Result += SwapView("uccDetailInfo", PagePath + "/AlertDefinitionGrid.ascx");

                        }
                        else
                        {
                            l_Result += SwapView("uccDetailInfo", PagePath + "/AlertDefinitionBlank.ascx");
                        }//End of if l_Result.IsSuccess, SwapView.
                    }//End of if !l_strAlertCode.Equals("Root".
                }//End of if l_IAlertDefinitionCollection != null.
                else
                {
                    // A missing collection is only a Warning here, while the same condition is an
                    // Error in the load helpers below.
                    l_Result += new Result(this, ResultCodesApplet.NOAlertDefinitionCollection, ResultSeverity.Warning,
                        "Unable to load Alert Definition Collection business object in OnClickNode.");
                }//End of if l_IAlertDefinitionCollection != null.
            }//End of if treeSelectedControl != null
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOAlertCodeSelected, ResultSeverity.Error,
                    "Alert Code is not selected.");
            }//End of if treeSelectedControl != null

            return l_Result;

        }//End of OnClickNode

        /// <summary>
        /// Target of the "RefreshSwapView" close after a Modify save. It reloads the shared
        /// definition, which still holds the edited record, with LoadByID, then shows the
        /// information view.
        /// </summary>
        public Result RefreshSwapView()
        {
            Result l_Result = Result.Success;
            IAlertDefinition l_IAlertDefinition = CompList.GetByID(m_sComponent) as IAlertDefinition;
            if (l_IAlertDefinition != null)
            {
                l_Result += l_IAlertDefinition.LoadByID();
                l_Result += SwapView("uccDetailInfo", PagePath + "/AlertDefinitionInformation.ascx");
            }//End of if l_IAlertDefinition != null
            else
                l_Result += new Result(this, ResultCodesApplet.NOAlertDefinition, ResultSeverity.Error,
                    "Unable to load AlertDefinition business object in RefreshSwapView.");

            return l_Result;

        }//End of RefreshSwapView

        /// <summary>
        /// Blanks the detail view and queues a reset for the "AddPayment" node and its siblings,
        /// which are the four type nodes. It then re-adds those nodes. If either queued step fails,
        /// the nodes are not re-added and NORefresh is appended.
        /// </summary>
        public Result RefreshTree()
        {
            Result l_Result = Result.Success;
            l_Result += SwapView("uccDetailInfo", PagePath + "/AlertDefinitionBlank.ascx");
            l_Result += Page.AddCommand(new CmdResetNodeAndSiblings(m_sTreeId, "AddPayment"));
            if (l_Result.IsSuccess)
            {
                l_Result += LoadAlertTypeNodes();
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NORefresh, ResultSeverity.Error,
                    "Unable to generate Alert Definitions in RefreshTree.");
            }

            return l_Result;
        }



        #endregion Rules

        #region Command implmentors

        /// <summary>
        /// Opened from a type node's create menu. It clears the shared definition so the create
        /// page starts empty. It then saves the node id as SelectedNodeId and "Add" as Action, for
        /// InitialLoad and DefaultSaveRule to read.
        /// </summary>
        public Result ShowCreateAlertWindow()
        {
            Result l_Result = Result.Success;

            TreeSelectionState selectedNode = GetControlValue(m_sTreeId) as TreeSelectionState;
            if (selectedNode != null)
            {
                IAlertDefinition l_IAlertDefinition = CompList.GetByID(m_sComponent) as IAlertDefinition;
                if (l_IAlertDefinition != null)
                {
                    // This is an assignment, not +=, so the result becomes exactly what Clear()
                    // returned.
                    l_Result = l_IAlertDefinition.Clear();

                    if (l_Result.IsSuccess)
                    {
                        SaveStateValue("SelectedNodeId", selectedNode.ActionNodeId);
                        SaveStateValue("Action", "Add");
                       String wndTitle = "CREATEAlertDefinition";
                        // wndTitle starts as the resource key, and LoadLocalString writes the
                        // localized title into it by reference before the modal opens.
                        l_Result += LoadLocalString(ref wndTitle, "CREATEAlertDefinition");
                        l_Result += OpenModalWindow(PagePath + "/AlertDefinitionCreateModify.aspx", 660, 655, wndTitle);
                    }
                }//End of if l_IAlertDefinition != null
                else
                    l_Result += new Result(this, ResultCodesApplet.NOAlertDefinition, ResultSeverity.Error,
                        "Unable to load AlertDefinition business object in ShowCreateAlertWindow.");
            }//End of if selectedNode != null
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOAlertCodeSelected, ResultSeverity.Error,
                    "Alert Code is not selected in ShowCreateAlertWindow.");
            }

            return l_Result;
        }//End of ShowCreateAlertWindow


        /// <summary>
        /// Sets the comments label text for a mode, matched through ToUpper so that "add" and "ADD"
        /// both give "Add Comments". An unknown mode leaves the text as it was. If the label is
        /// missing, FAILOperation is appended as a warning. If the result is still success, the
        /// decorated comments container is swapped to the blank page.
        /// </summary>
        private Result SetCommentsLabel(string p_strMode)
        {
            Result l_Result = Result.Success;

            Label l_lblControl = FindControl(m_sCOMMENTSLabel) as Label;
            if (l_lblControl != null)
            {
                switch (p_strMode.ToUpper())
                {
                    case "ADD":
                        {
                            l_lblControl.Text = "Add Comments";
                            break;
                        }
                    case "VIEW":
                        {
                            l_lblControl.Text = "View Comments";
                            break;
                        }
                    case "MOD":
                        {
                            l_lblControl.Text = "Update Comments";
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }//End of switch p_strMode.ToUpper
            }//End of if l_lblControl != null
            else
            {
                l_Result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Warning,
                    "lblAddViewComments is not found in SetCommentsLabel in SetCommentsLabel");
            }

            if (l_Result.IsSuccess)
            {
                l_Result += SwapView(GetDecoratedName(m_sCOMMENTSUserContainer), PagePath + "/AlertDefinitionBlank.ascx");
            }



            return l_Result;


        }//End of SetCommentsLabel


        /// <summary>
        /// Can be opened from a definition node, whose id is the key, or from a type node. For a
        /// type node, the key comes from the selected row of the grid whose control id contains
        /// "gdAlertCodes". The definition is loaded by key before the modal opens, and Action
        /// becomes "Modify".
        /// </summary>
        public Result ShowModifyAlertWindow()
        {
            Result l_Result = Result.Success;

            TreeSelectionState selectedNodeControl = GetControlValue(m_sTreeId) as TreeSelectionState;
            if (selectedNodeControl != null)
            {

                IAlertDefinition l_IAlertDefinition = CompList.GetByID(m_sComponent) as IAlertDefinition;
                if (l_IAlertDefinition != null)
                {
                    string selectedAlert = selectedNodeControl.ActionNodeId.ToString().Trim();
                    if (selectedAlert.Equals("AddPayment") || 
                        selectedAlert.Equals("AddPaymentAuthorizationRequired") || 
                        selectedAlert.Equals("BatchPaymentPosting") || 
                        selectedAlert.Equals("LoadAccount"))
                    {
                        // When no grid state is found, no key is assigned here, and LoadByKey runs
                        // with whatever key the shared object already holds.
                        GridState l_GridState = GetControlValueContaining("gdAlertCodes") as GridState;
                        if (l_GridState != null)
                        {
                            double key;
                            // The grid key is parsed with the same integer-only rules as node ids;
                            // for example, "17" gives key 17 and "abc" gives a 1980000 error.
                            if (Double.TryParse(l_GridState.SelectedKey.ToString().Trim(), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out key))
                            {
                                l_IAlertDefinition.AlertDefnKey = Convert.ToInt32(key);
                            }
                            else
                            {
                                l_Result += new Result(this, 1980000, ResultSeverity.Error,
                                    "AlertDefnKey is required for a valid Alert Code details in ShowModifyAlertWindow.");
                            }
                        }
                    }
                    else
                    {
                        double key;
                        if (Double.TryParse(selectedAlert, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out key))
                        {
                            l_IAlertDefinition.AlertDefnKey = Convert.ToInt32(key);
                        }
                        else
                        {
                            l_Result += new Result(this, 1980000, ResultSeverity.Error,
                                "AlertDefnKey is required for a valid Alert Code details in ShowModifyAlertWindow.");
                        }
                    }//End of if alert isn't a type node


                    if (l_Result.IsSuccess)
                    {
                        l_Result += l_IAlertDefinition.LoadByKey();
                    }

                    if (l_Result.IsSuccess)
                    {
                        // When opened from the grid, the stored node id is a type name rather than
                        // a key. DefaultSaveRule parses it either way but uses the type only for
                        // Add.
                        SaveStateValue("SelectedNodeId", selectedNodeControl.ActionNodeId);
                        SaveStateValue("Action", "Modify");
                        String wndTitle = "MODIFYAlertDefinition";
                        l_Result += LoadLocalString(ref wndTitle, "MODIFYAlertDefinition");
                        l_Result += OpenModalWindow(PagePath + "/AlertDefinitionCreateModify.aspx", 660, 655, wndTitle);

                    }
                }//End of if l_IAlertDefinition != null
                else
                    l_Result += new Result(this, ResultCodesApplet.NOAlertDefinition, ResultSeverity.Error,
                        "Unable to load AlertDefinition business object in ShowModifyAlertWindow.");
            }//End of if selectedNode != null
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOAlertCodeSelected, ResultSeverity.Error,
                    "Alert Code is not selected in ShowModifyAlertWindow.");
            }

            return l_Result;
        }//End of ShowModifyAlertWindow

        /// <summary>
        /// Only definition nodes carry a numeric id. A type node id such as "AddPayment" fails the
        /// parse, and no window opens. Otherwise the definition is loaded by key, Action becomes
        /// "ChangeType", and the smaller change-type page opens.
        /// </summary>
        public Result ShowChangeAlertTypeWindow()
        {
            Result l_Result = Result.Success;

            TreeSelectionState selectedNodeControl = GetControlValue(m_sTreeId) as TreeSelectionState;
            if (selectedNodeControl != null)
            {
                string alertDefId = selectedNodeControl.ActionNodeId;
                IAlertDefinition l_IAlertDefinition = CompList.GetByID(m_sComponent) as IAlertDefinition;
                if (l_IAlertDefinition != null)
                {
                    double key;

                    if (Double.TryParse(alertDefId, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out key))
                    {
                        l_IAlertDefinition.AlertDefnKey = Convert.ToInt32(key);
                    }
                    else
                    {
                        l_Result += new Result(this, 1980000, ResultSeverity.Error,
                            "AlertDefnKey is required for a valid Alert Code details in ShowChangeAlertTypeWindow.");
                    }

                    if (l_Result.IsSuccess)
                    {
                        l_Result += l_IAlertDefinition.LoadByKey();
                    }

                    if (l_Result.IsSuccess)
                    {
                        SaveStateValue("Action", "ChangeType");
                        SaveStateValue("SelectedNodeId", selectedNodeControl.ActionNodeId);

                        String wndTitle = "CHANGEAlertDefinition";
                        l_Result += LoadLocalString(ref wndTitle, "CHANGEAlertDefinition");
                        l_Result += OpenModalWindow(PagePath + "/AlertDefinitionChangeAlertType.aspx", 350, 211, wndTitle);

                    }
                }//End of if l_IAlertDefinition != null
                else
                    l_Result += new Result(this, ResultCodesApplet.NOAlertDefinition, ResultSeverity.Error,
                        "Unable to load AlertDefinition business object in ShowChangeAlertTypeWindow.");
            }//End of if selectedNode != null
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOAlertCodeSelected, ResultSeverity.Error,
                    "Alert Code is not selected in ShowChangeAlertTypeWindow.");
            }

            return l_Result;
        }//End of ShowChangeAlertTypeWindow

        #endregion Command implmentors

        #region Support Methods


        /// <summary>
        /// Fills in the children of the tree's action node, which must be a type node: Enum.Parse
        /// turns its id back into an AlertDefinitionType and throws for ids such as "Root" or a
        /// key. Each definition of that type is loaded and added beneath the node. The loop stops
        /// at the first failure, and nodes already added stay in the tree.
        /// </summary>
        public Result LoadChildrenRule()
        {
            Result l_Result = Result.Success;


            TreeSelectionState treeSelectedControl = GetControlValue(m_sTreeId) as TreeSelectionState;
            if (treeSelectedControl != null)
            {
                string strAlertTypeNodeId = treeSelectedControl.ActionNodeId;
                IAlertDefinitionCollection l_IAlertDefinitionCollection =
                    CompList.GetByID(m_sComponentCollection) as IAlertDefinitionCollection;

                if (l_IAlertDefinitionCollection != null)
                {

                    AlertDefinitionType selectedType =
                        (AlertDefinitionType)Enum.Parse(typeof(AlertDefinitionType), strAlertTypeNodeId);

                    l_Result += l_IAlertDefinitionCollection.Clear();
                    l_Result += l_IAlertDefinitionCollection.LoadByType(selectedType);
                }//End of if l_IAlertDefinitionCollection != null.
                else
                {
                    l_Result += new Result(this, ResultCodesApplet.NOAlertDefinitionCollection, ResultSeverity.Error,
                        "Unable to load AlertDefinition Collection business object in LoadChildrenRule.");
                }//End of l_IAlertDefinitionCollection != null.
                if (l_Result.IsSuccess)
                {
                    foreach (IAlertDefinition l_IAlertDefinition in l_IAlertDefinitionCollection)
                    {
                        // Load() runs for each item before its key and code are read to build the
                        // node.
                        l_Result += l_IAlertDefinition.Load();
                        if (l_Result.IsSuccess)
                        {
                            l_Result += AddAlertCodeNode(l_IAlertDefinition, strAlertTypeNodeId);
                        }
                        if (l_Result.HasFailed)
                            break;
                    }
                }
            }//End of if treeSelectedControl != null.
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOAlertCodeSelected, ResultSeverity.Error,
                    "Alert Code is not selected in LoadChildrenRule.");
            }//End of if treeSelectedControl != null.

            return l_Result;


        }
        /// <summary>
        /// Used by AddAlertTypeNode while the tree is built with a keyword. It loads definitions of
        /// the given type filtered by the code text and adds them under the type node, whose id is
        /// the enum name, such as "BatchPaymentPosting". Like the public overload, it stops at the
        /// first failed item.
        /// </summary>
        private Result LoadChildrenRule(AlertDefinitionType p_AlertTypeValue, string p_AlertCode)
        {
            Result l_Result = Result.Success;

            IAlertDefinitionCollection l_IAlertDefinitionCollection =
                CompList.GetByID(m_sComponentCollection) as IAlertDefinitionCollection;

            if (l_IAlertDefinitionCollection != null)
            {

                l_Result += l_IAlertDefinitionCollection.LoadByTypeAndStringContainedInCode(p_AlertTypeValue,p_AlertCode);
            }//End of if l_IAlertDefinitionCollection != null.
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOAlertDefinitionCollection, ResultSeverity.Error,
                    "Unable to load AlertDefinition Collection business object in LoadChildrenRule.");
            }//End of l_IAlertDefinitionCollection != null.
            if (l_Result.IsSuccess)
            {
                foreach (IAlertDefinition l_IAlertDefinition in l_IAlertDefinitionCollection)
                {
                    l_Result += l_IAlertDefinition.Load();
                    if (l_Result.IsSuccess)
                    {
                        l_Result += AddAlertCodeNode(l_IAlertDefinition, p_AlertTypeValue.ToString());
                    }
                    if (l_Result.HasFailed)
                        break;
                }
            }


            return l_Result;


        }

        
        /// <summary>
        /// Loads the Correct Alert Types nodes.
        /// </summary>
        private Result LoadAlertTypeValue(string p_AlertTypeValue)
        {
            Result l_Result = Result.Success;

            // Parses p_AlertTypeValue as an AlertDefinitionType name and loads that type, filtered
            // by the ebKeyword text when the box is not empty. It adds each loaded definition as a
            // code node. A failed Load() on an item appends NOAlertDefinition, and the loop stops
            // there.
            string AlertDefnCode = GetControlValue("ebKeyword").ToString().Trim();
            IAlertDefinitionCollection l_IAlertDefinitionCollection =
                CompList.GetByID(m_sComponentCollection) as IAlertDefinitionCollection;

            if (l_IAlertDefinitionCollection != null)
            {
                AlertDefinitionType alertTypeValue =
                    (AlertDefinitionType)Enum.Parse(typeof(AlertDefinitionType), p_AlertTypeValue);
                if (AlertDefnCode.Length > 0)//If filtering by code content is requested.
                {
                    l_Result += l_IAlertDefinitionCollection.LoadByTypeAndStringContainedInCode(alertTypeValue,AlertDefnCode);
                }
                else
                {
                    l_Result += l_IAlertDefinitionCollection.LoadByType(alertTypeValue);
                }
            }//End of if l_IAlertDefinitionCollection != null.
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOAlertDefinitionCollection, ResultSeverity.Error,
                    "Unable to load AlertDefinition Collection business object in LoadAlertTypeValue.");
            }//End of l_IAlertDefinitionCollection != null.
            if (l_Result.IsSuccess)
            {
                foreach (IAlertDefinition l_IAlertDefinition in l_IAlertDefinitionCollection)
                {
                    l_Result += l_IAlertDefinition.Load();
                    if (l_Result.IsSuccess)
                    {
                        l_Result += AddAlertCodeNode(l_IAlertDefinition, AlertDefnCode);
                    }
                    else
                    {
                        l_Result += new Result(this, ResultCodesApplet.NOAlertDefinition, ResultSeverity.Error,
                            "Unable to load AlertDefinition business object in LoadAlertTypeValue.");
                    }
                    if (l_Result.HasFailed)
                        break;
                }
            }
            return l_Result;
        }//End of LoadAlertTypeValue.


        /// <summary>
        /// Adds a particular Alert Code under a specified Alert Type, not root node but a Alert Type.
        /// </summary>
        private Result AddAlertCodeNode(IAlertDefinition p_AlertDef, string p_AlertTypeNodeId)
        {
            Result l_Result = Result.Success;

            // The node id is the numeric AlertDefnKey as text and its label is the code. For
            // example, key 42 with code "LATE" gives node "42" shown as "LATE". This is why the
            // click and menu handlers parse ActionNodeId as an integer.
            TreeNodeWeb l_AlertDefNode =
                new TreeNodeWeb(p_AlertDef.AlertDefnKey.ToString(), p_AlertDef.Code);
            l_AlertDefNode.IconUrl = "page";
            // Code nodes are leaves and are never expanded.
            l_AlertDefNode.MightHaveChildren = false;

            l_Result += Page.AddCommand(new CmdAddTreeNode(m_sTreeId, p_AlertTypeNodeId, l_AlertDefNode));

            if (l_Result.IsSuccess)
            {
                // Both menu entries name public methods of this applet, ShowModifyAlertWindow and
                // ShowChangeAlertTypeWindow. Those methods read this node back from the tree as
                // its action node.
                string l_ModifyMenuLabel = "MENUModifyAlert";
                l_Result += LoadLocalString(ref l_ModifyMenuLabel, "MENUModifyAlert");
                MenuCommand l_MenuModify =
                    new MenuCommand(l_ModifyMenuLabel, "ShowModifyAlertWindow");
                if (l_MenuModify != null)
                {
                    // Both code-node entries share this ViewAccessId, which differs from the 8652
                    // on the type nodes' create entry.
                    l_MenuModify.ViewAccessId = 8653;
                    l_AlertDefNode.ContextMenu.Add(l_MenuModify);
                }
                string l_ChangeMenuLabel = "MENUChangeAlert";
                l_Result += LoadLocalString(ref l_ChangeMenuLabel, "MENUChangeAlert");
                MenuCommand l_MenuChange =
                    new MenuCommand(l_ChangeMenuLabel, "ShowChangeAlertTypeWindow");
                if (l_MenuChange != null)
                {
                    l_MenuChange.ViewAccessId = 8653;
                    l_AlertDefNode.ContextMenu.Add(l_MenuChange);
                }

            }
            return l_Result;
        }
        /// <summary>
        /// Adds an Alert Type node under the root node.
        /// Will try to add children for that node also.
        /// </summary>
        private Result AddAlertTypeNode(string p_NodeId, string p_NodeName, AlertDefinitionType p_AlertType)
        {
            Result l_Result = Result.Success;

            // Each type node gets a create entry that calls ShowCreateAlertWindow with that node
            // selected.
            TreeNodeWeb l_AlertTypeNode = new TreeNodeWeb(p_NodeId, p_NodeName);
            String l_sMenuLabel = "MENUCreateAlert";
            l_Result += LoadLocalString(ref l_sMenuLabel, "MENUCreateAlert");
            MenuCommand l_MenuRoot = new MenuCommand(l_sMenuLabel, "ShowCreateAlertWindow");
            l_MenuRoot.ViewAccessId = 8652;
            l_AlertTypeNode.ContextMenu.Add(l_MenuRoot);
            // CheckforChildren fails when the type has no definitions, so a type with none is
            // marked as having no children. It also fills the shared collection with that type's
            // definitions as a side effect.
            if (CheckforChildren(p_AlertType).IsSuccess)
            {
                l_AlertTypeNode.MightHaveChildren = true;

            }
            else
            {
                l_AlertTypeNode.MightHaveChildren = false;
            }
            l_Result += Page.AddCommand(new CmdAddTreeNode(m_sTreeId, "Root", l_AlertTypeNode));

            if(l_Result.IsSuccess && l_AlertTypeNode.MightHaveChildren)
            {
                // With no Action in state, as on the first build or after DefaultSearchRule, and
                // with a keyword entered, the filtered codes are added at once. The node is then
                // marked as having no more children. During a modal workflow, or without a
                // keyword, no children are added here.
                object actionSearch = GetStateValue("Action");
                if(actionSearch == null)
                {
                   string alertDefnCode = GetControlValue("ebKeyword").ToString().Trim();
                   if(alertDefnCode.Length > 0)
                   {
                       l_AlertTypeNode.MightHaveChildren = false;
                       l_Result += LoadChildrenRule(p_AlertType, alertDefnCode);
                   }
                }
            }


            return l_Result;
        }
        /// <summary>
        /// Success means LoadByType found at least one definition of the type. A count of zero or
        /// less appends NOAlertDefinition, which its caller treats only as a no-children answer.
        /// </summary>
        private Result CheckforChildren(AlertDefinitionType p_AlertType)
        {
            Result l_Result = Result.Success;
            IAlertDefinitionCollection l_IAlertDefinitionCollection = CompList.GetByID(m_sComponentCollection) as IAlertDefinitionCollection;
            if (l_IAlertDefinitionCollection != null)
            {
                l_Result += l_IAlertDefinitionCollection.LoadByType(p_AlertType);
                if (l_Result.IsSuccess)
                {
                    if (l_IAlertDefinitionCollection.Count <= 0)
                    {
                        l_Result += new Result(this, ResultCodesApplet.NOAlertDefinition, ResultSeverity.Error,
                            "Unable to load AlertDefinition business object in CheckforChildren.");
                    }
                }

            }//End of if l_IAlertDefinitionCollection != null.
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOAlertDefinitionCollection, ResultSeverity.Error,
                    "Unable to load AlertDefinition Collection business object in CheckforChildren.");
            }//End of l_IAlertDefinitionCollection != null.


            return l_Result;

        }

        /// <summary>
        /// Adds the four type nodes under "Root" in a fixed order with display names; their ids are
        /// the enum member names. It stops at the first failed add, so the types after it are left
        /// out.
        /// </summary>
        private Result LoadAlertTypeNodes()
        {
            Result l_Result = Result.Success;
            l_Result += AddAlertTypeNode(AlertDefinitionType.AddPayment.ToString(), "Add Payment",
                AlertDefinitionType.AddPayment);
            if (l_Result.IsSuccess)
            {
                l_Result += AddAlertTypeNode(AlertDefinitionType.AddPaymentAuthorizationRequired.ToString(),
                    "Authorization for Payment", AlertDefinitionType.AddPaymentAuthorizationRequired);
            }
            if (l_Result.IsSuccess)
            {
                l_Result += AddAlertTypeNode(AlertDefinitionType.BatchPaymentPosting.ToString(),
                    "Batch Payment Posting", AlertDefinitionType.BatchPaymentPosting);
            }
            if (l_Result.IsSuccess)
            {
                l_Result += AddAlertTypeNode(AlertDefinitionType.LoadAccount.ToString(), "Load Account",
                    AlertDefinitionType.LoadAccount);
            }


            return l_Result;

        }

        /// <summary>
        /// Shows a message box with the localized text for p_sMsgID. When no string table is
        /// available, the id itself is shown, such as "DUPLICATEAlertCode". If the box cannot be
        /// opened, the failure is logged and also returned.
        /// </summary>
        private Result DisplayMessage(string p_sMsgID, CmdShowMessageBox.MessageBoxType p_msgType)
        {
            Result l_Result = Result.Success;
            string l_sMessage = p_sMsgID;
            if (ServerApplication.Strings != null)
            {
                ServerApplication.Strings.LoadLocalString(ref l_sMessage, this, p_sMsgID);
            }

            l_Result += OpenMessageBox(l_sMessage, p_msgType);
            if (!l_Result.IsSuccess)
            {
                ServerApplication.LogEntry("Display Message", l_Result);
            }

            return l_Result;
        }
        #endregion Support Methods

        #region Helper Methods

        /// <summary>
        /// Display the comments view window
        /// </summary>
        private Result ShowComments(bool p_bUseDecoratorId, string p_strControlId, string p_strUccId, string p_sDecoratedId)
        {
            Result l_Result = Result.Success;

            // Toggles the comments area, using the text of the control whose id contains
            // p_strControlId as its state: "Hide Comments" means the area is open. Closing
            // relabels that control "Add Comments" in Add mode or "Update Comments" otherwise, and
            // swaps in the blank page. Opening relabels it "Hide Comments" and swaps in the
            // comments page.
            object ctrl = GetControlValueContaining(p_strControlId);
            string sHide = NullDefault.StringDefault;
            if (ctrl != null)
            {
                sHide = Converter.CastToString(ctrl);
            }
            if (sHide.Equals("Hide Comments"))
            {
                object objActionMode = GetStateValue("Action");
                string strActionMode = NullDefault.StringDefault;
                if (objActionMode != null)
                {
                    strActionMode = Converter.CastToString(objActionMode);
                }
                if (strActionMode.Equals("Add"))
                {
                    l_Result += SetControlValueContaining(p_strControlId, "Add Comments");
                }
                else
                {
                    l_Result += SetControlValueContaining(p_strControlId, "Update Comments");
                }
                if (p_bUseDecoratorId)
                {
                    // When p_bUseDecoratorId is set, the container id is prefixed with
                    // p_sDecoratedId before the swap.
                    l_Result += SwapView(p_sDecoratedId + p_strUccId, PagePath + "/AlertDefinitionBlank.ascx");
                }
                else
                {
                    l_Result += SwapView(p_strUccId, PagePath + "/AlertDefinitionBlank.ascx");
                }
            }
            else
            {
                l_Result += SetControlValueContaining(p_strControlId, "Hide Comments");
                if (p_bUseDecoratorId)
                {
                    l_Result += SwapView(p_sDecoratedId + p_strUccId, PagePath + "/AlertDefinitionComments.ascx");
                    // In the decorated layout the comments edit box is made read-only. In the
                    // plain layout below it is made editable.
                    EditBox ebCommentsControl = FindControl("ebComments") as EditBox;
                    if (ebCommentsControl != null)
                        ebCommentsControl.Enabled = false;
                }
                else
                {
                    l_Result += SwapView(p_strUccId, PagePath + "/AlertDefinitionComments.ascx");
                    EditBox ebCommentsControl = FindControl("ebComments") as EditBox;
                    if (ebCommentsControl != null)
                        ebCommentsControl.Enabled = true;
                }
            }

            return l_Result;
        }

        #endregion
    }
}
