/*
 * Shows a topmost dialog with no control box that reports the progress of a long task. It has a
 * title, a sub-task line, a current-activity line, two progress bars, a time label, three picture
 * boxes (source, direction, destination) and up to three buttons. Callers begin with a StartTask
 * overload, advance the main bar with StartSubTask or SetSubArgs, and finish with EndTask or
 * HideMe. Most public methods check InvokeRequired and re-run themselves on the UI thread; the
 * StartTask overloads do not, so they must be called on the UI thread. SetMode maps each
 * Progressmode to images and control visibility.
 */
#region  single
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Timers;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using AltaNex.NET;
using System.Security.Principal;

namespace AltaNex.NET
{
    /// <summary>
    /// The form is hidden and shown again rather than closed, so one instance can report several
    /// tasks in turn; its controls keep their values between tasks unless a StartTask overload or a
    /// mode resets them.
    /// </summary>
    public class SingleProgressBarCompact: Form
    {
        /// <summary>
        /// Event data for Button3Clicked; its Message is a plain settable string, set to "Button3"
        /// by the click handler.
        /// </summary>
        public class MyEventArgs : EventArgs
        {
            private string message;
            public string Message
            {
                set { message = value; }
                get { return message; }
            }
        }
        /// <summary>
        /// Raised through eventRaiser when button3 is clicked; handlers run on the UI thread
        /// because the click comes from the form itself.
        /// </summary>
        public event EventHandler<MyEventArgs> Button3Clicked;
        private ProgressBar taskProgressBar;
        private Label subTaskLbl;
        private Label currentActivityLbl;
        private Button button1;
        private Button button2;
        private Button button3;
        private PictureBox pictureBoxInfo;
        private PictureBox pictureBoxTo;
        private PictureBox pictureBoxProgress;


        /// <summary>
        /// Builds the controls and then resets them through StartTask with an empty title and mode
        /// None, leaving the form hidden until ShowMe or another Show call.
        /// </summary>
        public SingleProgressBarCompact()
        {
            InitializeComponent();
            StartTask("", Progressmode.None);

        }
        /// <summary>
        /// Same as the default constructor but with a caller-chosen title and mode; the form is
        /// still not shown by this path.
        /// </summary>
        public SingleProgressBarCompact(String taskArg,Progressmode Mode)
        {
            InitializeComponent();
            StartTask(taskArg, Mode);
        }
        /// <summary>
        /// Marshals to the UI thread, clears the title, collapses the main bar's range to zero and
        /// hides the form; a later StartTask sets a new range before reuse.
        /// </summary>
        public void EndTask()
        {
          if (this.InvokeRequired)
            {
                MethodInvoker del = delegate
                {
                    this.EndTask();
                };
                this.Invoke(del);
                return;
            }
            Text = String.Empty;
            
            // Setting Maximum to 0 also lowers Value to 0, because a ProgressBar keeps Value
            // within Minimum..Maximum.
            taskProgressBar.Maximum = 0;
            
            this.Hide();
        }
        /// <summary>
        /// Unlike the other StartTask overloads, this one calls Show, so it is the overload that
        /// makes the form appear; the sub-task count becomes the main bar's Maximum, so each
        /// StartSubTask step fills 1/numberOfSubTasks of it.
        /// </summary>
        public void StartTask(String taskArg, int numberOfSubTasks)
        {
            
            Text = taskArg;
            taskProgressBar.Maximum = numberOfSubTasks;
            this.Show();
         
        }
        /// <summary>
        /// Shows the form first and applies the mode afterwards, so a mode such as None, which sets
        /// Maximum to 100, replaces the count just passed in.
        /// </summary>
        public void StartTask(String taskArg, int numberOfSubTasks,Progressmode mode)
        {
           
            StartTask(taskArg, numberOfSubTasks);
            SetMode(mode);
            this.Refresh();
            
        }
        /// <summary>
        /// Clears both labels before SetMode so that modes which leave the labels alone still start
        /// empty.
        /// </summary>
        public void StartTask(String taskArg,  Progressmode Mode)
        {
            Text = taskArg;
            subTaskLbl.Text = "";
            currentActivityLbl.Text = "";
            SetMode(Mode);
            // Runs after SetMode on purpose: mode None sets Maximum to 100, and these two lines
            // then force a 10-step bar at zero. Ten StartSubTask calls therefore fill it.
            taskProgressBar.Maximum = 10;
            taskProgressBar.Value = 0;
            this.Refresh();
            
        }
        /// <summary>
        /// Applies the mode, shows the sub-task text and advances the main bar by one step, never
        /// beyond Maximum.
        /// </summary>
        public void StartSubTask(String subTaskArg, Progressmode Mode)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = delegate
                {
                    this.StartSubTask(subTaskArg,Mode);
                };
                this.Invoke(del);
                return;
            }
            SetMode(Mode);
            subTaskLbl.Text = subTaskArg;
            // Caps the increment: with Maximum 10 and Value 10, an eleventh sub-task leaves the
            // bar at 10 instead of throwing.
            if (taskProgressBar.Value < taskProgressBar.Maximum)
                taskProgressBar.Value = taskProgressBar.Value + 1;
            this.BringToFront();
            this.Refresh();
        }
        /// <summary>
        /// Starts a fresh sub-range: the bar is made visible and reset to 0..Maximum, after which
        /// SetSubArgs(string,int) or progressBarFileUpdate can move it to absolute values.
        /// </summary>
        public void StartSubTask(String subTaskArg, Progressmode Mode, int Maximum)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = delegate
                {
                    this.StartSubTask(subTaskArg, Mode, Maximum);
                };
                this.Invoke(del);
                return;
            }
            SetMode(Mode);
            subTaskLbl.Text = subTaskArg;
            taskProgressBar.Maximum = Maximum;
            taskProgressBar.Minimum = 0;
            taskProgressBar.Value = 0;
            taskProgressBar.Visible = true;
            this.BringToFront();
            this.Refresh();
        }
        /// <summary>
        /// Like the mode overload but keeps the current mode's images and visibility; it only
        /// changes the text and steps the bar by one.
        /// </summary>
        public void StartSubTask(String subTaskArg)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = delegate
                {
                    this.StartSubTask(subTaskArg);
                };
                this.Invoke(del);
                return;
            }
            subTaskLbl.Text = subTaskArg;
            if (taskProgressBar.Value < taskProgressBar.Maximum)
                taskProgressBar.Value = taskProgressBar.Value + 1;
            this.BringToFront();
            this.Refresh();
        }
        /// <summary>
        /// Updates the sub-task text and switches mode without touching the progress value.
        /// </summary>
        public void SetSubArgs(String subTaskArg,Progressmode mode)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = delegate
                {
                    this.SetSubArgs(subTaskArg,mode);
                };
                this.Invoke(del);
                return;
            }
            
            subTaskLbl.Text = subTaskArg;
            SetMode(mode);
            this.Refresh();
        }
        /// <summary>
        /// Sets the current-activity text and an absolute bar position; both controls are refreshed
        /// at once so the change is painted even while the UI thread is busy.
        /// </summary>
        public void SetSubArgs(String ActivityArg,int ProgressValue )
        {
          if (this.InvokeRequired)
            {
                MethodInvoker del = delegate
                {
                    this.SetSubArgs(ActivityArg, ProgressValue);
                };
                this.Invoke(del);
                return;
            }
     
            currentActivityLbl.Text = ActivityArg;
            currentActivityLbl.Refresh();
            // A value above Maximum is ignored and the bar keeps its old position; for example,
            // with Maximum 10, 12 leaves it unchanged while 7 moves it to 7.
            if (ProgressValue <= taskProgressBar.Maximum)
                taskProgressBar.Value = ProgressValue;
            taskProgressBar.Refresh();
            this.Refresh();
          
        }
        /// <summary>
        /// Marshals a plain Hide to the UI thread; unlike EndTask it keeps the title and bar range,
        /// so ShowMe shows the same state again.
        /// </summary>
        public void HideMe()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = delegate
                {
                    this.Hide();
                };
                this.Invoke(del);
                return;
            }
            this.Hide();
        }
        /// <summary>
        /// Counterpart of HideMe: shows the form on the UI thread without changing any text or
        /// progress value.
        /// </summary>
        public void ShowMe()
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = delegate
                {
                    this.Show();
                };
                this.Invoke(del);
                return;
            }
            this.Show();
        }
        /// <summary>
        /// Changes the form's title, the sub-task text and the mode in one marshalled call.
        /// </summary>
        public void SetSubArgs(String subTaskArg,String taskArg, Progressmode mode)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = delegate
                {
                    this.SetSubArgs(subTaskArg,taskArg,mode);
                };
                this.Invoke(del);
                return;
            }
            Text = taskArg;
            subTaskLbl.Text = subTaskArg;
            SetMode(mode);
            this.Refresh();
        }
        /// <summary>
        /// Updates only the current-activity label, leaving the bars and mode as they are.
        /// </summary>
        public void SetCurrentActivity(String activityArg)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker del = delegate
                {
                   this.SetCurrentActivity(activityArg);
                };
                this.Invoke(del);
                return;
            }
            currentActivityLbl.Text = activityArg;
            this.Refresh();
        }
        /// <summary>
        /// Apart from None, each case changes only the controls it names, and the cases with empty
        /// bodies change nothing, so images, buttons and visibility set by an earlier mode carry
        /// over. Callers must run it on the UI thread; every caller shown here does so.
        /// </summary>
        private void SetMode(Progressmode modeArg)
        {
            switch (modeArg)
            {
                // Full reset: clears all images and labels, hides both bars, the time label and
                // all buttons, and restores both bars to zero with a step of 1.
                case Progressmode.None:
                    pictureBoxInfo.Image = null;
                    pictureBoxProgress.Image = null;
                    pictureBoxTo.Image = null;
                    subTaskLbl.Text = "";
                    currentActivityLbl.Text = "";
                    taskProgressBar.Visible = false;
                    // The main bar returns to a 0..100 range while the zip bar below returns to
                    // 0..10.
                    taskProgressBar.Maximum = 100;
                    taskProgressBar.Value = 0;
                    taskProgressBar.Step = 1;
                    taskProgressBar.Style = ProgressBarStyle.Continuous;

                    ZipProgressBar.Visible = false;
                    ZipProgressBar.Maximum = 10;
                    ZipProgressBar.Value = 0;
                    ZipProgressBar.Step = 1;
                    ZipProgressBar.Style = ProgressBarStyle.Continuous;


                    labelTime.Visible = false;
                    button1.Visible = false;
                    button2.Visible = false;
                    button3.Visible = false;
                    break;
                // Both client-retrieval modes set the same three images; visibility is left as the
                // previous mode set it.
                case Progressmode.GetDeviceFromClient:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.QuabezoCloud128;
                    pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressSendTo;
                    pictureBoxTo.Image = KMD_Create.Properties.Resources.QUABEZO;
                    break;
                case Progressmode.GetDocumentFromClient:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.QuabezoCloud128;
                    pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressSendTo;
                    pictureBoxTo.Image = KMD_Create.Properties.Resources.QUABEZO;
                    break;
                // The three USB-stick modes share the source and arrow images and differ only in
                // the destination image chosen by the inner switch; they show both bars, the time
                // label and the activity label.
                case Progressmode.CopyZipToUsbStickGreen:
                case Progressmode.CopyZipToUsbStickBlue:
                case Progressmode.CopyZipToUsbStickBlack:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.QUABEZO;
                    pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressSendTo;
                    switch (modeArg)
                    {
                        case Progressmode.CopyZipToUsbStickBlue:
                            pictureBoxTo.Image = KMD_Create.Properties.Resources.USB_BLUE;
                            break;
                        case Progressmode.CopyZipToUsbStickGreen:
                        case Progressmode.CopyZipToUsbStickBlack:
                            pictureBoxTo.Image = KMD_Create.Properties.Resources.USB_GREEN;
                            break;

                    }
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = true;
                    pictureBoxTo.Visible = true;
                    taskProgressBar.Visible = true;
                    ZipProgressBar.Visible = true;
                    labelTime.Visible = true;
                    currentActivityLbl.Visible = true;
                    break;
                // These empty cases keep every image and control exactly as the previous mode left
                // them.
                case Progressmode.CopyZipToFTP:
                    break;
                case Progressmode.CopyZipToMicro:
                case Progressmode.CopyZioToT3:
                case Progressmode.SendToT3ToGo:
                        pictureBoxInfo.Image=  KMD_Create.Properties.Resources.QUABEZO;
                        pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressSendTo;
                        pictureBoxTo.Image = KMD_Create.Properties.Resources.USB_GREEN;
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = true;
                    pictureBoxTo.Visible = true;
                    button1.Visible = false;
                    button2.Visible = false;
                    button3.Visible = false;
                    break;
                // Hides both bars, the time label and the activity label but keeps the current
                // images.
                case Progressmode.CopyZipMoveFile:
                    taskProgressBar.Visible = false;
                    ZipProgressBar.Visible = false;
                    labelTime.Visible = false;
                    currentActivityLbl.Visible = false;
                    break;
                // The message-style modes put an icon in the first picture box, clear the other
                // two and show button2 as "OK"; clicking it hides the form through button2_Click.
                case Progressmode.Exclamation:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.Exclamation;
                    pictureBoxProgress.Image = null;
                    pictureBoxTo.Image = null;
                    button2.Text = "OK";
                    button2.Visible = true;
                    break;
                case Progressmode.Information:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.Information;
                    pictureBoxProgress.Image = null;
                    pictureBoxTo.Image = null;
                    button2.Text = "OK";
                    button2.Visible = true;

                    break;
                case Progressmode.InfoMessage:
                    break;
                case Progressmode.Message:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.Information;
                    pictureBoxProgress.Image = null;
                    pictureBoxTo.Image = null;
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = false;
                    pictureBoxTo.Visible = false;
                    button1.Visible = false;
                    button2.Visible = false;
                    button3.Visible = false;
                    break;
                case Progressmode.Prepare:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.QUABEZO;
                    pictureBoxProgress.Image = null;
                    pictureBoxTo.Image = KMD_Create.Properties.Resources.ProgresRound;
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = false;
                    pictureBoxTo.Visible = true;
                    button1.Visible = false;
                    button2.Visible = false;
                    button3.Visible = false;
                    break;
                case Progressmode.SaveToDisk:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.QUABEZO;
                    pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressSendTo;
                    pictureBoxTo.Image = KMD_Create.Properties.Resources.HardDisk;
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = true;
                    pictureBoxTo.Visible = true;
                    button1.Visible = false;
                    button2.Visible = false;
                    button3.Visible = false;
                    break;
                case Progressmode.SaveToFtp:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.QUABEZO;
                    pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressSendTo;
                    pictureBoxTo.Image = KMD_Create.Properties.Resources.QuabezoCloud128;
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = true;
                    pictureBoxTo.Visible = true;
                    button1.Visible = false;
                    button2.Visible = false;
                    button3.Visible = false;
                    break;
                // Also clears the activity line so that only the sub-task text and the error icon
                // remain.
                case Progressmode.Error:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.Error2;
                    pictureBoxProgress.Image = null;
                    pictureBoxTo.Image = null;
                    currentActivityLbl.Text = "";
                    button2.Text = "OK";
                    button2.Visible = true;
                    break;
                case Progressmode.TransferError:
                    break;
                case Progressmode.TranferOk:
                    break;
                case Progressmode.ToGoBoot:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.QUABEZO;
                    pictureBoxTo.Visible = false;
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = false;
                    pictureBoxTo.Visible = true;
                    button1.Visible = false;
                    button2.Visible = false;
                    button3.Visible = false;
                    taskProgressBar.Visible = true;
                    break;
                case Progressmode.ConvertDeviceType:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.QUABEZO;
                    pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressSendTo;
                    pictureBoxTo.Image = KMD_Create.Properties.Resources.QUABEZO;
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = true;
                    pictureBoxTo.Visible = true;
                    taskProgressBar.Visible = true;
                    ZipProgressBar.Visible = true;
                    labelTime.Visible = true;
                    currentActivityLbl.Visible = true;
                    break;
                case Progressmode.SymbolStixInit:
                    // Builds a 128x128 bitmap from an icon resource; the Icon constructor chooses
                    // the closest size that the icon contains.
                    pictureBoxInfo.Image = new Icon(KMD_Create.Properties.Resources.IconElementType_PictureFromDatabaseN2Y, 128, 128).ToBitmap();
                    pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressSendTo;
                    pictureBoxTo.Image = KMD_Create.Properties.Resources.ProgresRound;
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = true;
                    pictureBoxTo.Visible = true;
                    button1.Visible = false;
                    button2.Visible = false;
                    button3.Visible = false;
                    taskProgressBar.Visible = true;
                    break;
                
                case Progressmode.GetDeviceFromManager:
                    break;
                case Progressmode.GetDocumentFromManager:
                    break;
                case Progressmode.ReadFromManagerDevice:
                case Progressmode.ReadFromManagerProject:
                case Progressmode.ReadFromHdDevice:
                case Progressmode.ReadFromHdProject:
                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.HardDisk;
                    pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressGetFrom;
                    pictureBoxTo.Image = KMD_Create.Properties.Resources.QUABEZO;
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = true;
                    pictureBoxTo.Visible = true;
                    button1.Visible = false;
                    button2.Visible = false;
                    button3.Visible = false;
                    break;
                case Progressmode.SendDeviceToClient:
                    break;
                case Progressmode.SendDocumentToClient:
                    break;
                case Progressmode.SendToT3:
                    break;
                case Progressmode.SendToT3Micro:
                    break;

                // Mirror of the copy-to-stick cases: the source image and the "get from" arrow are
                // fixed, and the inner switch picks the stick image for the destination.
                case Progressmode.CopyUsbStickGreenTo:
                case Progressmode.CopyUsbStickBlueTo:
                case Progressmode.CopyUsbStickBlackTo:

                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.HardDisk;
                    pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressGetFrom;
                    switch (modeArg)
                    {
                        case Progressmode.CopyUsbStickBlueTo:
                            pictureBoxTo.Image = KMD_Create.Properties.Resources.USB_BLUE;
                            break;
                        case Progressmode.CopyUsbStickGreenTo:
                        case Progressmode.CopyUsbStickBlackTo:
                            pictureBoxTo.Image = KMD_Create.Properties.Resources.USB_GREEN;
                            break;

                    }
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = true;
                    pictureBoxTo.Visible = true;
                    taskProgressBar.Visible = true;
                    ZipProgressBar.Visible = true;
                    labelTime.Visible = true;
                    currentActivityLbl.Visible = true;

                    break;
                case Progressmode.ToGoBackupFotoVideo:

                    pictureBoxInfo.Image = KMD_Create.Properties.Resources.HardDisk;
                    pictureBoxProgress.Image = KMD_Create.Properties.Resources.ProgressSendTo;
                    
                    pictureBoxTo.Image = KMD_Create.Properties.Resources.USB_BLUE;
                    pictureBoxInfo.Visible = true;
                    pictureBoxProgress.Visible = true;
                    pictureBoxTo.Visible = true;
                    taskProgressBar.Visible = true;
                    ZipProgressBar.Visible = true;
                    labelTime.Visible = true;
                    currentActivityLbl.Visible = true;

                    break;
            }
        }
        #region Methods
        /// <summary>
        /// Only button2 is wired to this handler, so the OK button of the message modes dismisses
        /// the dialog by hiding it rather than closing it.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.Hide();
        }
        /// <summary>
        /// Wraps the click in MyEventArgs and passes it to eventRaiser, which invokes any
        /// Button3Clicked handlers.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            MyEventArgs args = new MyEventArgs();
            args.Message = "Button3";
            eventRaiser(args);
        }

        /// <summary>
        /// Uses BeginInvoke, so a worker thread queues the update and continues without waiting;
        /// the update is applied later on the UI thread in the order queued.
        /// </summary>
        public void progressBarFileUpdate(int Value, int Maximum)
        {

            // If it's read of different thread, InvokeRequired becomes true. 
            if (taskProgressBar.InvokeRequired)
            {
                // Begin the write operation on the correct thread. 
                taskProgressBar.BeginInvoke(new MethodInvoker(() => progressBarFileUpdate(Value, Maximum)));
            }
            else
            {
                // If program continues to here that means control is in right thread so continue as normally. 
                taskProgressBar.Maximum = Maximum;
                // Maximum is set before Value so that a jump such as 0/10 to 150/200 does not
                // fail: assigning 150 while Maximum is still 10 would be out of range.
                taskProgressBar.Value = Value;
                taskProgressBar.Refresh();
            }
        }
        /// <summary>
        /// Sets the time label's text asynchronously from any thread, in the same way as the two
        /// bar updaters.
        /// </summary>
        public void labelzipUpdate(string Text)
        {

            // If it's read of different thread, InvokeRequired becomes true. 
            if (labelTime.InvokeRequired)
            {
                // Begin the write operation on the correct thread. 
                labelTime.BeginInvoke(new MethodInvoker(() => labelzipUpdate(Text)));
            }
            else
            {
                // If program continues to here that means control is in right thread so continue as normally. 
                labelTime.Text = Text;
                labelTime.Refresh();
            }
        }
        /// <summary>
        /// Drives the second bar with the same pattern as progressBarFileUpdate: it is queued with
        /// BeginInvoke off the UI thread, and Maximum is set before Value.
        /// </summary>
        public void progressBarZipUpdate(int Value, int Maximum)
        {
            // If it's read of different thread, InvokeRequired becomes true. 
            if (ZipProgressBar.InvokeRequired)
            {
                // Begin the write operation on the correct thread. 
                ZipProgressBar.BeginInvoke(new MethodInvoker(() => progressBarZipUpdate(Value, Maximum)));
            }
            else
            {
                // If program continues to here that means control is in right thread so continue as normally. 
                ZipProgressBar.Maximum = Maximum;
                ZipProgressBar.Value = Value;
                ZipProgressBar.Refresh();
            }
        }
        #endregion

        #region Fields;
        public static int SaveDocumentSteps = 3;
        #endregion
        /// <summary>
        /// When there are no subscribers the event is null and the click is silently ignored.
        /// </summary>
        private void eventRaiser(MyEventArgs e)
        {
            if (Button3Clicked != null)
                Button3Clicked(this, e);
        }
        #region Designer Code;
        /// <summary>
        /// Second progress bar, below the main one; SetMode shows it for the copy and convert modes
        /// and progressBarZipUpdate moves it.
        /// </summary>
        private ProgressBar ZipProgressBar;
        /// <summary>
        /// Text line between the two bars; its text is set only by labelzipUpdate, and only some
        /// modes make it visible.
        /// </summary>
        private Label labelTime;

        /// <summary>
        /// Creates and places every control. The bars, the time label and all buttons start hidden,
        /// so nothing appears until SetMode or StartSubTask makes them visible. The form is a
        /// centred, topmost fixed dialog with no control box, so it can only be dismissed through
        /// its own buttons or code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleProgressBarCompact));
            this.taskProgressBar = new System.Windows.Forms.ProgressBar();
            this.subTaskLbl = new System.Windows.Forms.Label();
            this.currentActivityLbl = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.pictureBoxProgress = new System.Windows.Forms.PictureBox();
            this.pictureBoxTo = new System.Windows.Forms.PictureBox();
            this.pictureBoxInfo = new System.Windows.Forms.PictureBox();
            this.ZipProgressBar = new System.Windows.Forms.ProgressBar();
            this.labelTime = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // taskProgressBar
            // 
            this.taskProgressBar.Location = new System.Drawing.Point(2, 214);
            this.taskProgressBar.Margin = new System.Windows.Forms.Padding(4);
            this.taskProgressBar.Name = "taskProgressBar";
            this.taskProgressBar.Size = new System.Drawing.Size(495, 28);
            this.taskProgressBar.Step = 1;
            this.taskProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.taskProgressBar.TabIndex = 0;
            this.taskProgressBar.Value = 15;
            this.taskProgressBar.Visible = false;
            // 
            // subTaskLbl
            // 
            this.subTaskLbl.AutoSize = true;
            this.subTaskLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.subTaskLbl.Location = new System.Drawing.Point(-1, 9);
            this.subTaskLbl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.subTaskLbl.Name = "subTaskLbl";
            this.subTaskLbl.Size = new System.Drawing.Size(243, 16);
            this.subTaskLbl.TabIndex = 2;
            this.subTaskLbl.Text = "SubTask                                                            ";
            // 
            // currentActivityLbl
            // 
            this.currentActivityLbl.AutoSize = true;
            this.currentActivityLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.currentActivityLbl.Location = new System.Drawing.Point(-1, 194);
            this.currentActivityLbl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.currentActivityLbl.Name = "currentActivityLbl";
            this.currentActivityLbl.Size = new System.Drawing.Size(248, 16);
            this.currentActivityLbl.TabIndex = 3;
            this.currentActivityLbl.Text = "Current Activity                                                   ";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(2, 306);
            this.button1.Margin = new System.Windows.Forms.Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(128, 31);
            this.button1.TabIndex = 4;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(178, 306);
            this.button2.Margin = new System.Windows.Forms.Padding(4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(128, 31);
            this.button2.TabIndex = 5;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(372, 306);
            this.button3.Margin = new System.Windows.Forms.Padding(2);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(128, 31);
            this.button3.TabIndex = 6;
            this.button3.Text = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Visible = false;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // pictureBoxProgress
            // 
            this.pictureBoxProgress.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBoxProgress.Location = new System.Drawing.Point(59, 102);
            this.pictureBoxProgress.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxProgress.Name = "pictureBoxProgress";
            this.pictureBoxProgress.Size = new System.Drawing.Size(384, 44);
            this.pictureBoxProgress.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxProgress.TabIndex = 9;
            this.pictureBoxProgress.TabStop = false;
            // 
            // pictureBoxTo
            // 
            this.pictureBoxTo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBoxTo.Location = new System.Drawing.Point(372, 58);
            this.pictureBoxTo.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBoxTo.Name = "pictureBoxTo";
            this.pictureBoxTo.Size = new System.Drawing.Size(128, 128);
            this.pictureBoxTo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTo.TabIndex = 8;
            this.pictureBoxTo.TabStop = false;
            // 
            // pictureBoxInfo
            // 
            this.pictureBoxInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBoxInfo.Image = global::KMD_Create.Properties.Resources.QUABEZO;
            this.pictureBoxInfo.Location = new System.Drawing.Point(2, 58);
            this.pictureBoxInfo.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBoxInfo.Name = "pictureBoxInfo";
            this.pictureBoxInfo.Size = new System.Drawing.Size(128, 128);
            this.pictureBoxInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxInfo.TabIndex = 7;
            this.pictureBoxInfo.TabStop = false;
            // 
            // ZipProgressBar
            // 
            this.ZipProgressBar.Location = new System.Drawing.Point(2, 270);
            this.ZipProgressBar.Margin = new System.Windows.Forms.Padding(4);
            this.ZipProgressBar.Name = "ZipProgressBar";
            this.ZipProgressBar.Size = new System.Drawing.Size(495, 28);
            this.ZipProgressBar.Step = 1;
            this.ZipProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.ZipProgressBar.TabIndex = 10;
            this.ZipProgressBar.Value = 10;
            this.ZipProgressBar.Visible = false;
            // 
            // labelTime
            // 
            this.labelTime.AutoSize = true;
            this.labelTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTime.Location = new System.Drawing.Point(-1, 250);
            this.labelTime.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(248, 16);
            this.labelTime.TabIndex = 11;
            this.labelTime.Text = "Current Activity                                                   ";
            this.labelTime.Visible = false;
            // 
            // SingleProgressBarCompact
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(503, 350);
            this.ControlBox = false;
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.ZipProgressBar);
            this.Controls.Add(this.pictureBoxTo);
            this.Controls.Add(this.pictureBoxInfo);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.currentActivityLbl);
            this.Controls.Add(this.subTaskLbl);
            this.Controls.Add(this.taskProgressBar);
            this.Controls.Add(this.pictureBoxProgress);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SingleProgressBarCompact";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Voortgang";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
#endregion
