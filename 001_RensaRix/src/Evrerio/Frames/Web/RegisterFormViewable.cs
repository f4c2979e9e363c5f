/*
 * Shows either a sign-in form or an account-creation form, built from native Windows Forms
 * controls inside a scrolling panel under a header image. The newRegister flag passed to the
 * constructor decides which controls join the panel and which validators count. Each text change
 * reruns one validator, ticks the matching read-only checkbox, and rechecks the whole form to
 * enable or disable the right menu. Pressing that menu copies the field values into a
 * RegisterAgent and runs it on a new thread; on success the agent swaps the viewer to
 * MainDecViewable on the UI thread. On the PPC platform a soft input panel shrinks the scrolling
 * area while it is shown.
 */
using System;
using RensaRix;
using System.Windows.Forms;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using RensaRix.UI;
using System.Drawing;
using Evrerio;

namespace Evrerio.Frames.Web
{
    class RegisterFormViewable : ViewableContainer
    {

        private ImageViewable header;

        /// <summary>
        /// Computed once, when the type is first used. For a current year Y, the year list runs
        /// from Y-150 to Y+150, which is 301 entries.
        /// </summary>
        private static readonly Int32 FIRST_YEAR = DateTime.Now.Year - 150, LAST_YEAR = DateTime.Now.Year + 150;
        /// <summary>
        /// The default birth year is Y-21, which always lies inside that range.
        /// </summary>
        private const int ADULT_YEAR = 21;
        /// <summary>
        /// Gender codes passed to the server. tryRegistering sends 0 when neither box is ticked.
        /// </summary>
        private const sbyte MALE = 1;
        private const sbyte FEMALE = 2;
        #region Attributs
        private static readonly int V_PADDING = Sizes.cmToPx(0.1f);
        private static readonly int H_PADDING = Sizes.cmToPx(0.1f);
        private static readonly int LABEL_HEIGHT = Sizes.cmToPx(0.5f);
        /// <summary>
        /// Static initializers run in textual order, so LABEL_HEIGHT must stay above this line and
        /// this line above LABEL_FONT; moved below, the value would be read as 0. The font is sized
        /// from 90% of the label height.
        /// </summary>
        private static readonly int LABEL_FONT_HEIGHT = TextViewable.FontHeightPixel((int)(LABEL_HEIGHT * 0.9f), FontFamily.GenericSansSerif, FontStyle.Regular);
        private static readonly System.Drawing.Font LABEL_FONT = new System.Drawing.Font(FontFamily.GenericSansSerif, LABEL_FONT_HEIGHT, FontStyle.Regular);

        private System.Windows.Forms.Label emailLabel;
        private System.Windows.Forms.TextBox emailField;
        private System.Windows.Forms.Label firstNamelabel;
        private System.Windows.Forms.TextBox firstNameField;
        private System.Windows.Forms.Label lastNameLabel;
        private System.Windows.Forms.TextBox lastNameField;
        private System.Windows.Forms.Label passLabel;
        private System.Windows.Forms.TextBox passField;
        private System.Windows.Forms.Label confirmPassLabel;
        private System.Windows.Forms.TextBox confirmPassField;
        private System.Windows.Forms.Label birthdateLabel;
        private System.Windows.Forms.CheckBox maleSelection;
        private System.Windows.Forms.CheckBox femaleSelection;
        private System.Windows.Forms.ComboBox yearPicker;
        /// <summary>
        /// Read-only indicators, one per text field, ticked while that field passes its validator.
        /// </summary>
        private System.Windows.Forms.CheckBox emailCheck;
        private System.Windows.Forms.CheckBox firstCheck;
        private System.Windows.Forms.CheckBox lastCheck;
        private System.Windows.Forms.CheckBox passCheck;
        private System.Windows.Forms.CheckBox confirmCheck;

        /// <summary>
        /// The soft keyboard is created only on the PPC platform, so every use checks it for null.
        /// </summary>
        private Microsoft.WindowsCE.Forms.InputPanel sip;
        /// <summary>
        /// Wraps the scrolling Panel that holds all the form controls. arrange sizes it to fill the
        /// area below the header.
        /// </summary>
        private NativeWrapper wrapperPanel;
        /// <summary>
        /// The viewable that the Back menu returns to.
        /// </summary>
        private IViewable backViewable;

        /// <summary>
        /// True for account creation, which uses every field; false for sign-in, which uses only
        /// email and password.
        /// </summary>
        private bool newRegister;
        #endregion 
        
        public RegisterFormViewable(IViewable backViewable, bool newRegister)
            : base()
        {
            this.header = new ImageViewable(UI.LoadedResources.BMP_HEADER, true);
            this.header.Size = Sizes.HEADER_DEFAULT_SIZE;

            this.newRegister = newRegister;
            this.backViewable = backViewable;
            IStringProvider sp = StringProvider.instance();
            this.emailLabel = new System.Windows.Forms.Label();
            this.emailField = new System.Windows.Forms.TextBox();
            this.firstNamelabel = new System.Windows.Forms.Label();
            this.firstNameField = new System.Windows.Forms.TextBox();
            this.lastNameLabel = new System.Windows.Forms.Label();
            this.lastNameField = new System.Windows.Forms.TextBox();
            this.passLabel = new System.Windows.Forms.Label();
            this.passField = new System.Windows.Forms.TextBox();
            this.confirmPassLabel = new System.Windows.Forms.Label();
            this.confirmPassField = new System.Windows.Forms.TextBox();
            this.birthdateLabel = new System.Windows.Forms.Label();
            this.maleSelection = new System.Windows.Forms.CheckBox();
            this.femaleSelection = new System.Windows.Forms.CheckBox();
            this.yearPicker = new System.Windows.Forms.ComboBox();
            this.emailCheck = new System.Windows.Forms.CheckBox();
            this.firstCheck = new System.Windows.Forms.CheckBox();
            this.lastCheck = new System.Windows.Forms.CheckBox();
            this.passCheck = new System.Windows.Forms.CheckBox();
            this.confirmCheck = new System.Windows.Forms.CheckBox();

            if (Evrerio_DOTNET_WM.wm.com.evrerio.trax.client.dotnet.wm.DevInfo.CheckWinCEPlatform() == Evrerio_DOTNET_WM.wm.com.evrerio.trax.client.dotnet.wm.DevInfo.Platform.PPC)
            {
                this.sip = new Microsoft.WindowsCE.Forms.InputPanel();
                this.sip.EnabledChanged += new EventHandler(sip_EnabledChanged);
            }

            this.emailLabel.Text = sp.getString(IStringProvider_Fields.STRING_EMAIL_ADDRESS);
            this.firstNamelabel.Text = sp.getString(IStringProvider_Fields.STRING_FIRST_NAME);
            this.lastNameLabel.Text = sp.getString(IStringProvider_Fields.STRING_FAMILY_NAME);
            this.passLabel.Text = sp.getString(IStringProvider_Fields.STRING_PASSWORD);
            this.confirmPassLabel.Text = sp.getString(IStringProvider_Fields.STRING_CONFIRM_PASSWORD);
            this.birthdateLabel.Text = sp.getString(IStringProvider_Fields.STRING_YEAR_OF_BIRTH);
            this.maleSelection.Text = sp.getString(IStringProvider_Fields.STRING_MALE);
            this.femaleSelection.Text = sp.getString(IStringProvider_Fields.STRING_FEMALE);

            ComboBox.ObjectCollection yearsCollection = this.yearPicker.Items;
            // The items are boxed Int32 values. tryRegistering unboxes SelectedItem back to Int32,
            // so only ints may be added here.
            for (int n = FIRST_YEAR; n <= LAST_YEAR; n++)
            {
                yearsCollection.Add(n);
            }
            // A boxed int matches an item by value, so this selects Y-21.
            this.yearPicker.SelectedItem = DateTime.Now.Year - ADULT_YEAR;

            this.emailLabel.Font = LABEL_FONT;
            this.firstNamelabel.Font = LABEL_FONT;
            this.lastNameLabel.Font = LABEL_FONT;
            this.passLabel.Font = LABEL_FONT;
            this.confirmPassLabel.Font = LABEL_FONT;
            this.birthdateLabel.Font = LABEL_FONT;
            this.maleSelection.Font = LABEL_FONT;
            this.femaleSelection.Font = LABEL_FONT;
            this.yearPicker.Font = LABEL_FONT;
            this.emailField.Font = LABEL_FONT;
            this.firstNameField.Font = LABEL_FONT;
            this.lastNameField.Font = LABEL_FONT;
            this.passField.Font = LABEL_FONT;
            this.confirmPassField.Font = LABEL_FONT;

            // Disabled so the user cannot tick them; only the validators in the TextChanged
            // handlers set them.
            this.emailCheck.Enabled = false;
            this.firstCheck.Enabled = false;
            this.lastCheck.Enabled = false;
            this.passCheck.Enabled = false;
            this.confirmCheck.Enabled = false;

            // Tab order runs down the text fields, then the year picker, then male, then female.
            this.emailField.TabIndex = 0;
            this.firstNameField.TabIndex = 1;
            this.lastNameField.TabIndex = 2;
            this.passField.TabIndex = 3;
            this.confirmPassField.TabIndex = 4;
            this.femaleSelection.TabIndex = 7;
            this.maleSelection.TabIndex = 6;
            this.yearPicker.TabIndex = 5;

            // These handlers are hooked before the default is set, so the exclusion logic already
            // runs for the initial tick.
            this.femaleSelection.CheckStateChanged += new EventHandler(this.CheckedChanged);
            this.maleSelection.CheckStateChanged += new EventHandler(this.CheckedChanged);
            this.maleSelection.Checked = true;

            this.emailField.TextChanged += new EventHandler(this.emailField_TextChanged);
            this.firstNameField.TextChanged += new EventHandler(this.firstNameField_TextChanged);
            this.lastNameField.TextChanged += new EventHandler(this.lastNameField_TextChanged);
            this.passField.TextChanged += new EventHandler(this.passField_TextChanged);
            this.confirmPassField.TextChanged += new EventHandler(this.confirmPassField_TextChanged);

            this.passField.PasswordChar = '*';
            this.confirmPassField.PasswordChar = '*';
            // AutoScroll lets the form overflow the visible area, which happens when the soft
            // keyboard shrinks the panel.
            Panel panel = new Panel();
            panel.AutoScroll = true;
            this.wrapperPanel = new NativeWrapper(panel);

            Viewables tmp_items = Items;
            tmp_items.Add(this.header);

            // The wrapper was just built from a Panel, so this cast always succeeds.
            Control.ControlCollection panelControlCollection = ((this.wrapperPanel.Control as Panel).Controls);
            panelControlCollection.Add(this.emailLabel);
            panelControlCollection.Add(this.emailField);
            panelControlCollection.Add(this.emailCheck);
            panelControlCollection.Add(this.passLabel);
            panelControlCollection.Add(this.passField);
            panelControlCollection.Add(this.passCheck);

            // In sign-in mode the extra controls are created but never added, so they stay hidden;
            // arrange likewise lays out only the controls in use.
            if (newRegister)
            {
                panelControlCollection.Add(this.firstNamelabel);
                panelControlCollection.Add(this.firstNameField);
                panelControlCollection.Add(this.lastNameLabel);
                panelControlCollection.Add(this.lastNameField);
                panelControlCollection.Add(this.confirmPassLabel);
                panelControlCollection.Add(this.confirmPassField);
                panelControlCollection.Add(this.birthdateLabel);
                panelControlCollection.Add(this.maleSelection);
                panelControlCollection.Add(this.femaleSelection);
                panelControlCollection.Add(this.yearPicker);
                panelControlCollection.Add(this.firstCheck);
                panelControlCollection.Add(this.lastCheck);
                panelControlCollection.Add(this.confirmCheck);
            }
            tmp_items.Add(this.wrapperPanel);
            this.LeftMenu = new ViewableMenuItem();
            this.LeftMenu.Title = sp.getString(IStringProvider_Fields.STRING_MENU_BACK);
            this.LeftMenu.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(this.LeftMenu_MENU_TRIGGERED);

            RightMenu = new ViewableMenuItem();
            // OK starts disabled; after that, tryToEnableAheadButton toggles it through the
            // viewer.
            RightMenu.Enabled = false;
            RightMenu.Title = sp.getString(IStringProvider_Fields.STRING_OK);
            RightMenu.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(this.RightMenu_MENU_TRIGGERED);
        }

        /// <summary>
        /// While the keyboard is shown, the panel loses the keyboard's height. For example, a
        /// 300-pixel view with a 40-pixel header gives a 260-pixel panel, and an 80-pixel keyboard
        /// leaves 180. Hiding the keyboard recomputes 300-40 = 260 from the view size rather than
        /// adding the keyboard height back.
        /// </summary>
        private void sip_EnabledChanged(object sender, System.EventArgs e)
        {
            if (this.sip.Enabled)
            {
                Size x = this.wrapperPanel.Size;
                this.wrapperPanel.Size = new System.Drawing.Size(x.Width, x.Height - this.sip.Bounds.Height);
            }
            else
            {
                this.wrapperPanel.Size = new System.Drawing.Size(this.wrapperPanel.Size.Width, base.Size.Height - Sizes.HEADER_HEIGHT);
            }
        }

        private void RightMenu_MENU_TRIGGERED(ViewableMenuItem item)
        {
            this.tryRegistering();
        }

        private void LeftMenu_MENU_TRIGGERED(ViewableMenuItem item)
        {
            // Back shows the viewable passed to the constructor and sends nothing.
            base.Viewer.Viewable = this.backViewable;
        }
        public override void activate()
        {
            base.activate();
            // Focus goes to the email field and the soft keyboard is raised. The GotFocus hook
            // raises the keyboard again whenever the email field regains focus.
            this.emailField.GotFocus += new EventHandler(this.emailField_GotFocus);
            this.emailField.Focus();
            if (this.sip != null)
            {
                this.sip.Enabled = true;
            }
        }
        private void emailField_GotFocus(object sender, System.EventArgs e)
        {
            if (this.sip != null)
            {
                this.sip.Enabled = true;
            }
        }
        public override void dispose()
        {
            // Lowers the soft keyboard before the form is torn down.
            if (this.sip != null)
            {
                this.sip.Enabled = false;
            }

            base.dispose();
        }
        public override System.Drawing.Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // Every resize reruns arrange, the only place where the header, panel and form
                // controls get their bounds.
                base.Size = value;
                this.arrange();
            }
        }
        private void arrange()
        {
            // Centres the header horizontally, rounding up when the spare width is odd.
            this.header.Location = new System.Drawing.Point((int)Math.Ceiling((float)(base.Size.Width - this.header.Size.Width) / 2f), 0);
            this.wrapperPanel.Bounds = new System.Drawing.Rectangle(0, Sizes.HEADER_HEIGHT, base.Size.Width, base.Size.Height - Sizes.HEADER_HEIGHT);


            // n is the top of the next row in panel coordinates; num is the inner width after
            // padding on both sides.
            int n = RegisterFormViewable.V_PADDING;
            int num = base.Size.Width - 2 * RegisterFormViewable.H_PADDING;

            System.Windows.Forms.Control[] controls = null;

            // The arrays hold (label, checkbox, field) triples in exactly this order. The loop
            // below reads them as 3*i, 3*i+1 and 3*i+2, so any new row must add all three.
            if (newRegister)
            {
                controls = new System.Windows.Forms.Control[] { 
                    this.emailLabel,this.emailCheck, this.emailField, this.firstNamelabel, this.firstCheck, this.firstNameField,  
                this.lastNameLabel, this.lastCheck, this.lastNameField, this.passLabel, this.passCheck, this.passField, 
                this.confirmPassLabel, this.confirmCheck, this.confirmPassField };
            }
            else
            {
                controls = new System.Windows.Forms.Control[] { 
                    this.emailLabel,this.emailCheck, this.emailField, this.passLabel, this.passCheck, this.passField
                };
            }
            // Each row places the label on the left, a square indicator of LABEL_HEIGHT at the
            // right edge, and the field on the next line at full width. Example with padding 4,
            // LABEL_HEIGHT 20 and width 240, so num is 232: label (4,4,212,20), check
            // (216,4,20,20), field (4,28,232,20), and the next n is 4+40+8 = 52. The horizontal
            // padding also serves as the vertical gap.
            for (int i = 0; i < controls.Length / 3; i++)
            {
                controls[3 * i].Bounds = new Rectangle(RegisterFormViewable.H_PADDING, n, num - RegisterFormViewable.LABEL_HEIGHT, RegisterFormViewable.LABEL_HEIGHT);
                controls[3 * i + 1].Bounds = new Rectangle(RegisterFormViewable.H_PADDING + num - RegisterFormViewable.LABEL_HEIGHT, n, RegisterFormViewable.LABEL_HEIGHT, RegisterFormViewable.LABEL_HEIGHT);
                controls[3 * i + 2].Bounds = new Rectangle(RegisterFormViewable.H_PADDING, n + RegisterFormViewable.LABEL_HEIGHT + RegisterFormViewable.H_PADDING, num, RegisterFormViewable.LABEL_HEIGHT);
                n = n + 2 * RegisterFormViewable.LABEL_HEIGHT + 2 * RegisterFormViewable.H_PADDING;
            }
            if (newRegister)
            {
                // The birth-year label and picker follow the last text row; the two gender boxes
                // go below them.
                this.birthdateLabel.Bounds = new Rectangle(RegisterFormViewable.H_PADDING, n, num, RegisterFormViewable.LABEL_HEIGHT);
                this.yearPicker.Bounds = new Rectangle(RegisterFormViewable.H_PADDING, n + RegisterFormViewable.LABEL_HEIGHT + RegisterFormViewable.H_PADDING, num, RegisterFormViewable.LABEL_HEIGHT);
                n = n + 2 * RegisterFormViewable.LABEL_HEIGHT + 2 * RegisterFormViewable.H_PADDING;

                // Each gender box gets half the inner width, side by side.
                int width = (int)((float)num / 2f);

                this.maleSelection.Bounds = new Rectangle(RegisterFormViewable.H_PADDING, n, width, RegisterFormViewable.LABEL_HEIGHT);
                this.femaleSelection.Bounds = new Rectangle(RegisterFormViewable.H_PADDING + width, n, width, RegisterFormViewable.LABEL_HEIGHT);
            }               
        }

        private void confirmPassField_TextChanged(object sender, EventArgs e)
        {
            this.confirmCheck.Checked = this.checkPasswordConfirmationValid();
            this.tryToEnableAheadButton();
        }

        private void passField_TextChanged(object sender, EventArgs e)
        {
            this.passCheck.Checked = this.checkPasswordValid();
            this.tryToEnableAheadButton();
        }

        private void lastNameField_TextChanged(object sender, EventArgs e)
        {
            this.lastCheck.Checked = this.familyNameValid();
            this.tryToEnableAheadButton();
        }

        private void firstNameField_TextChanged(object sender, EventArgs e)
        {
            this.firstCheck.Checked = this.firstNameValid();
            this.tryToEnableAheadButton();
        }

        private void emailField_TextChanged(object sender, EventArgs e)
        {
            this.emailCheck.Checked = this.checkEmailValid();
            this.tryToEnableAheadButton();
        }

        /// <summary>
        /// Makes the two gender boxes exclusive, like radio buttons. Only a tick acts, so clearing
        /// the ticked box leaves both clear and tryRegistering sends gender 0.
        /// </summary>
        private void CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            if (!checkbox.Checked)
            {
                return;
            }
            if (checkbox == this.maleSelection)
            {
                this.femaleSelection.Checked = false;
                return;
            }
            this.maleSelection.Checked = false;
        }

        #region Methodes



        /// <summary>
        /// Every control value is read here on the UI thread before the worker starts, so the agent
        /// never touches the controls. Only the email is trimmed; the names and password are sent
        /// as typed.
        /// </summary>
        protected void tryRegistering()
        {
            Cursor.Current = Cursors.WaitCursor;
            // The agent's stopWait turns the menu bar back on.
            this.Viewer.disableMenuBar();
            // Unboxes the selected year and relies on an item being selected, which the
            // constructor sets up.
            int birthYear = (Int32)this.yearPicker.SelectedItem;
            sbyte gender = 0;
            if (this.maleSelection.Checked)
            {
                gender = MALE;
            }
            else if (this.femaleSelection.Checked)
            {
                gender = FEMALE;
            }

            // The seven-argument agent creates an account; the three-argument one only signs in.
            System.Threading.ThreadStart starter = newRegister ?
                new System.Threading.ThreadStart(new RegisterAgent(this.emailField.Text.Trim(), this.passField.Text, this.firstNameField.Text, this.lastNameField.Text,
                birthYear, gender, this.Viewer).run) :
                new System.Threading.ThreadStart(new RegisterAgent(this.emailField.Text.Trim(), this.passField.Text, this.Viewer).run);

            new System.Threading.Thread(starter).Start();
        }

        private bool checkOverallValidity()
        {
            // In sign-in mode only email and password count; the name and confirmation validators
            // also return true by themselves in that mode.
            return this.checkEmailValid() && this.checkPasswordValid() && (!newRegister || (this.firstNameValid() && this.familyNameValid() && this.checkPasswordConfirmationValid()));
        }

        private void tryToEnableAheadButton()
        {
            if (this.checkOverallValidity())
            {
                this.Viewer.enableRightMenu();
                return;
            }
            // Any invalid field disables OK again, so editing a valid form can turn it off.
            this.Viewer.disableRightMenu();
        }

        private bool familyNameValid()
        {
            if (!newRegister)
                return true;
            // Requires at least two characters and does not trim, so two spaces pass.
            bool valid = lastNameField.Text.Length > 1;                        
            return valid;
        }

        private bool firstNameValid()
        {
            if (!newRegister)
                return true;
            bool valid = firstNameField.Text.Length > 1;              
            return valid;
        }

        private bool checkPasswordConfirmationValid()
        {
            if (!newRegister)
                return true;
            // Requires a valid password and an exact, case-sensitive match with it.
            bool valid = checkPasswordValid() && this.confirmPassField.Text.Equals(this.passField.Text);            
            return valid;
        }
        private bool checkPasswordValid()
        {            
            bool valid = this.passField.Text.Length > 1;                        
            return valid;
        }
       
        private bool checkEmailValid()
        {
            string email = this.emailField.Text.Trim();            
            int amp = email.IndexOf('@');
            bool valid = amp > 0 && email.IndexOf('.', amp + 1) > 0
                && email.IndexOf('.', amp + 1) < email.Length - 2
                && email.Length - amp > 3;                        
            return valid;
        }

        /// <summary>
        /// Carries a snapshot of the form values to a worker thread and makes one server call.
        /// </summary>
        private class RegisterAgent
        {

            private string emailString;

            private string password;

            /// <summary>
            /// Set by the constructor used: false for sign-in, true for account creation.
            /// </summary>
            private bool createAccount;

            private string firstName;

            private string familyName;

            private Int32 birthyear;

            private sbyte gender;

            private IViewer viewer;

            public RegisterAgent(string emailString, string password, IViewer viewer)
            {
                this.viewer = viewer;
                this.emailString = emailString;
                this.password = password;
                createAccount = false;
            }

            public RegisterAgent(string emailString, string password, string firstName, string familyName, Int32 birthyear, sbyte gender, IViewer viewer)
            {
                this.viewer = viewer;
                this.emailString = emailString;
                this.password = password;
                this.firstName = firstName;
                this.familyName = familyName;
                this.birthyear = birthyear;
                this.gender = gender;
                this.createAccount = true;
            }

            public void run()
            {
                string errorMessage = string.Empty;
                if (this.createAccount)
                {
                    errorMessage = PushPluginController.instance().registerCreateAccount(emailString, password, firstName, familyName, gender, birthyear);
                }
                else
                {
                    errorMessage = PushPluginController.instance().registerLogin(emailString, password);
                }
                // A null result means success. Any other string, even an empty one, is shown as
                // the error, and the user stays on the form with the menu bar enabled again.
                if (errorMessage != null)
                {
                    System.Windows.Forms.MessageBox.Show(errorMessage, StringProvider.instance().getString(IStringProvider_Fields.STRING_ERROR));
                    this.stopWait();
                    viewer.hideWait();
                    return;
                }
                System.Windows.Forms.MessageBox.Show(StringProvider.instance().getString(IStringProvider_Fields.STRING_REGISTER_COMPLETE), StringProvider.instance().getString(IStringProvider_Fields.STRING_REGISTER_SUCCESS));
                this.stopWait(); // before the swap: the panel disabled while waiting cannot take back the focus the form's fields had, so the arrow keys were lost
                // Built on the UI thread: the deck keeps the thread it is made on and sets its priority later.
                NativeWrapper.useEventThread(delegate { this.viewer.Viewable = new MainDecViewable(); }, this.viewer);
            }
            public void stopWait()
            {
                // Undoes the disableMenuBar call made in tryRegistering.
                this.viewer.enableMenuBar();
            }
        }

        #endregion
      
    }
}
