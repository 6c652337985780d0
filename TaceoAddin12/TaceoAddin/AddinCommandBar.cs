/*
 * Builds and removes a toolbar on one Outlook inspector. The constructor calls CreateBar, which
 * deletes any bar of the same name in the inspector's CommandBars, adds a new one at the top and
 * hands it to PopulateBar. PopulateBar adds six buttons, each styled by AddinButtons, plus a help
 * popup whose menu comes from an AddinHelp built on first use. The controls are kept in fields
 * that read-only properties expose. DestroyBar gives the buttons back to AddinButtons and releases
 * the help menu.
 */
using System;

using Microsoft.Office;
using Microsoft.Office.Core;
using Microsoft.Office.Interop;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Word;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Forms;
using TELVILIO.Interop.Win32;

namespace TaceoAddin
{
    public class AddinCommandBar
    {
        #region Member Variables
        /// <summary>
        /// Inspector whose CommandBars hold the toolbar; its IsWordMail result decides whether the
        /// bar and its controls are added as temporary.
        /// </summary>
        private Inspector mInspector = null;
        private CommandBarComboBox mRightsTemplateComboBox = null;
        private CommandBar mCommandBar = null;
        private CommandBarButton mTimingRightsButton = null;
        private CommandBarButton mSendMailButton = null;
        private CommandBarButton mViewRightsButton = null;
        private CommandBarButton mPrintRightsButton = null;
        private CommandBarButton mExtractRightsButton = null;
        private CommandBarButton mEncryptMessageBodyButton = null;
        private CommandBarPopup mHelpMenu = null;

        /// <summary>
        /// Built on the first read of TaceoHelp and reused after that, so DestroyBar releases the
        /// same menu that PopulateBar initialized.
        /// </summary>
        private AddinHelp m_objHelpMenu = null;
        /// <summary>
        /// Owner window for the help menu; CaptureParentWindow sets it once and it is kept from
        /// then on.
        /// </summary>
        private IWin32Window m_HWNDParent = null;
        #endregion

        #region Constructors/Destructors
        /// <summary>
        /// The bar is built here, so every control property is set by the time construction
        /// returns.
        /// </summary>
        public AddinCommandBar(Inspector inspector)
        {
            this.mInspector = inspector;
            this.CreateBar();
        }
        #endregion

        #region Properties
        public CommandBar CommandBar
        {
            get { return mCommandBar; }
        }

        public CommandBarButton TimingRightsButton
        {
            get { return mTimingRightsButton; }
        }

        public CommandBarButton SendMailButton
        {
            get { return mSendMailButton; }
        }

        public CommandBarButton ViewRightsButton
        {
            get { return mViewRightsButton; }
        }

        public CommandBarButton PrintRightsButton
        {
            get { return mPrintRightsButton; }
        }

        public CommandBarButton ExtractRightsButton
        {
            get { return mExtractRightsButton; }
        }

        public CommandBarButton EncryptMessageBodyButton
        {
            get { return mEncryptMessageBodyButton; }
        }

        public CommandBarPopup HelpMenu
        {
            get { return mHelpMenu; }
        }

        public int RightsTemplate
        {
            // The bar holds no combo box (its buttons choose the rights), so like the setter the
            // getter then answers 0, the index of no item.
            get { return mRightsTemplateComboBox != null ? mRightsTemplateComboBox.ListIndex : 0; }
            set
            {
                if( this.mRightsTemplateComboBox != null )
                {
                    mRightsTemplateComboBox.ListIndex = value;
                }
            }
        }

        /// <summary>
        /// Lazy: the first read captures the parent window, then builds AddinHelp around HelpMenu.
        /// So mHelpMenu must be set before that first read, as PopulateBar does.
        /// </summary>
        private AddinHelp TaceoHelp
        {
            get
            {
                if( m_objHelpMenu == null )
                {
                    this.CaptureParentWindow();
                    m_objHelpMenu = new AddinHelp(m_HWNDParent, HelpMenu, !this.mInspector.IsWordMail());
                }
                return m_objHelpMenu;
            }
        }
        #endregion

        /// <summary>
        /// Adds the controls in bar order: send, message body, view, print, extract, timing, then
        /// the help popup. Each Controls.Add passes the negation of IsWordMail as its Temporary
        /// argument, so the controls are temporary unless the inspector uses Word as its editor.
        /// </summary>
        private void PopulateBar(CommandBar bar)
        {
            CommandBarButton tempButton;
            CommandBarPopup tempPopup;

            tempButton = (CommandBarButton)bar.Controls.Add(MsoControlType.msoControlButton,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                System.Reflection.Missing.Value, !this.mInspector.IsWordMail());

            AddinButtons.CreateButton(tempButton, AddinButtonTypes.SEND);
            this.mSendMailButton = tempButton;

            tempButton = (CommandBarButton)bar.Controls.Add(MsoControlType.msoControlButton,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                System.Reflection.Missing.Value, !this.mInspector.IsWordMail());
            AddinButtons.CreateButton(tempButton, AddinButtonTypes.MESSAGE_BODY);
            this.mEncryptMessageBodyButton = tempButton;

            tempButton = (CommandBarButton)bar.Controls.Add(MsoControlType.msoControlButton,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                System.Reflection.Missing.Value, !this.mInspector.IsWordMail());
            AddinButtons.CreateButton(tempButton, AddinButtonTypes.VIEW);
            this.mViewRightsButton = tempButton;

            tempButton = (CommandBarButton)bar.Controls.Add(MsoControlType.msoControlButton,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                System.Reflection.Missing.Value, !this.mInspector.IsWordMail());
            AddinButtons.CreateButton(tempButton, AddinButtonTypes.PRINT);
            this.mPrintRightsButton = tempButton;

            tempButton = (CommandBarButton)bar.Controls.Add(MsoControlType.msoControlButton,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                System.Reflection.Missing.Value, !this.mInspector.IsWordMail());
            AddinButtons.CreateButton(tempButton, AddinButtonTypes.EXTRACT);
            this.mExtractRightsButton = tempButton;

            tempButton = (CommandBarButton)bar.Controls.Add(MsoControlType.msoControlButton,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                System.Reflection.Missing.Value, !this.mInspector.IsWordMail());
            AddinButtons.CreateButton(tempButton, AddinButtonTypes.TIMING);
            this.mTimingRightsButton = tempButton;

            tempPopup = (CommandBarPopup)bar.Controls.Add(Microsoft.Office.Core.MsoControlType.msoControlPopup,
                Missing.Value, Missing.Value, Missing.Value, !this.mInspector.IsWordMail());
            tempPopup.Caption = ZalraRio.Blather.String("MenuHelp");
            tempPopup.TooltipText = "Taceo Help";
            // The popup must be stored before TaceoHelp is first read, because the AddinHelp
            // constructor takes HelpMenu; with these two steps swapped it would receive null.
            this.mHelpMenu = tempPopup;
            TaceoHelp.InitializeAddinMenu();
        }

        public void CreateBar()
        {
            CommandBar bar = null;

            // Searches by name so that, after the delete and Add below, at most one bar with this
            // name stays on the inspector.
            foreach (CommandBar mBar in mInspector.CommandBars)
            {
                if (mBar.Name == mToolbarName)
                {
                    bar = mBar;
                    break;
                }
            }

            if (bar != null)
            {
                // delete the toolbar received from the inspector
                bar.Delete();
            }

            // The bar follows the same Temporary rule as its controls: it is temporary when the
            // inspector is not Word mail.
            bar = mInspector.CommandBars.Add(mToolbarName,
                Microsoft.Office.Core.MsoBarPosition.msoBarTop,
                System.Reflection.Missing.Value, !this.mInspector.IsWordMail());
            PopulateBar(bar);

            // mCommandBar is assigned only after PopulateBar, so the CommandBar property keeps its
            // earlier value while the controls are being added.
            bar.Visible = true;
            bar.Enabled = true;
            this.mCommandBar = bar;
        }

        /// <summary>
        /// Each button goes back to AddinButtons with the type it was created with.
        /// ReleaseAddinMenu is reached through TaceoHelp, which builds a new AddinHelp first if
        /// none exists yet.
        /// </summary>
        public void DestroyBar()
        {
            AddinButtons.DestroyButton(this.mSendMailButton, AddinButtonTypes.SEND);
            AddinButtons.DestroyButton(this.mViewRightsButton, AddinButtonTypes.VIEW);
            AddinButtons.DestroyButton(this.mPrintRightsButton, AddinButtonTypes.PRINT);
            AddinButtons.DestroyButton(this.mExtractRightsButton, AddinButtonTypes.EXTRACT);
            AddinButtons.DestroyButton(this.mEncryptMessageBodyButton, AddinButtonTypes.MESSAGE_BODY);
            AddinButtons.DestroyButton(this.mTimingRightsButton, AddinButtonTypes.TIMING);
            TaceoHelp.ReleaseAddinMenu();

            this.mSendMailButton = null;
            this.mRightsTemplateComboBox = null;
            this.mTimingRightsButton = null;
        }

        /// <summary>
        /// Wraps whichever window is in the foreground at the first call as an IWin32Window; later
        /// calls keep that first handle.
        /// </summary>
        private void CaptureParentWindow()
        {
            if( this.m_HWNDParent == null )
            {
                IntPtr hForegroundWnd = User32.GetForegroundWindow();
                TELVILIO.Win32Window mainWindow = new TELVILIO.Win32Window(hForegroundWnd);
                this.m_HWNDParent = (IWin32Window)mainWindow;
            }
        }

        /// <summary>
        /// Static, so the name is looked up once when the type is initialized, before any
        /// constructor runs CreateBar.
        /// </summary>
        private static string mToolbarName = ZalraRio.Blather.String("OLToolbarName");
    }
}
