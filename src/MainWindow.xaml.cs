/*
 * Turns left-button presses and drags inside the window into X and Y axis values for vJoy device
 * 1, drawing a knob and a line from the pad's center. The constructor checks the driver, inspects
 * device 1 and builds a status report. Only if it acquires the device does it show the report,
 * center every axis and start a 10 ms timer. The mouse down, move and up handlers share two flags
 * plus the static joystick and id: down captures the mouse, move feeds the axes while the down
 * flag is set, and up releases the capture and recenters everything. The timer only refreshes
 * cursor text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using vJoyInterfaceWrap;
using System.Windows.Threading;


namespace MouseJoy
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Starts at 2. The constructor sets it to 1 when the driver is enabled, and every mouse
        /// handler sends its axis values to whatever device number it holds.
        /// </summary>
        public static uint id = 2;
        //public static方式に変更 ヘルパーメソッドをどこからでも呼び出せる
        public static vJoy joystick;//javistick object
        public static vJoy.JoystickState iReport;//joystick state
        //public static方式に変更 ヘルパーメソッドをどこからでも呼び出せる
        Boolean joyTest = false;//使わないかも
        
        double doubleX;
        /// <summary>
        /// Last X axis value sent, in 0..32768, where 16384 is center; intY is the same for Y.
        /// </summary>
        int intX;
        double doubleY;
        int intY;
        /// <summary>
        /// Set by button-down and cleared by button-up; MouseMove drives the axes only while it is
        /// true.
        /// </summary>
        Boolean mouseLeftButtonDownFlag = false;//マウスのクリック状態：マウスのタッチした状態
        /// <summary>
        /// Set by the first MouseMove while the button is held and cleared only by button-up; while
        /// it is true, a new button-down does not reposition the knob.
        /// </summary>
        Boolean mouseLeftButtonDragFlag = false; //マウスのクリック状態：マウスの移動しながら、表示範囲外から戻ってくるにも影響される       
        /// <summary>
        /// Accumulates the driver and device report, which is shown in a message box only after the
        /// device is acquired.
        /// </summary>
        String initialMessage;//vJoyの初期化のメッセージ
        Vector m_vtJoystickPos = new Vector();


        public MainWindow()
        {
            InitializeComponent();
            joystick = new vJoy();
            iReport = new vJoy.JoystickState();
            // True when the driver is not enabled.
            joyTest = !joystick.vJoyEnabled();
            //1.vJoy driver Enable or not
            //2.Get the driver attributes (Vendor ID, Product ID, Version Number)
            if (!joystick.vJoyEnabled())
            {
                initialMessage = "vJoy driver not enabled: Failed Getting vJoy attributes.\n";
            }
            
            else//OK!OK!
            {   //Get the driver attributes (Vendor ID, Product ID, Version Number)は成功したら次行ける
                initialMessage =  "Vendor: " + joystick.GetvJoyManufacturerString() + "\n" +
                "Product :" + joystick.GetvJoyProductString() + "\n" +
                "Version Number:" + joystick.GetvJoySerialNumberString() + "\n";
                // This first read uses the initial id of 2; the loop below replaces it with device
                // 1's status before the status is used.
                VjdStat status = joystick.GetVJDStatus(id);
                //Check which vJoy devices are free //OwnedByUs=0, Free=01, BusyByOther=2,Missing=3, Unknown=4
                id = 1u;
                // Runs exactly once, for device 1. A busy, missing or unknown status returns from
                // the constructor here, so the report is never shown and no timer starts. After
                // the loop id is 2, hence the reset to 1 below.
                for (; id <= 1; id++)
                {
                    status = joystick.GetVJDStatus(id);
                    switch (status)
                    {
                        case VjdStat.VJD_STAT_OWN:
                            initialMessage += string.Format("vJoy Device {0} is already owned by this feeder\n", id);
                            break;
                        case VjdStat.VJD_STAT_FREE:
                            initialMessage += string.Format("vJoy Device {0} is free\n", id);
                            break;
                        case VjdStat.VJD_STAT_BUSY:
                            // Only the busy case also writes to the on-screen vJoyInfo text before
                            // returning.
                            initialMessage += string.Format("vJoy Device #{0}は他アプリが使用なので終了してください\n", id);
                            vJoyInfo.Text += string.Format("vJoy Device #{0}は他アプリが使用なので終了してください\n", id);
                            return;
                        case VjdStat.VJD_STAT_MISS:
                            initialMessage += string.Format("vJoy Device {0} is not installed or disabled\nCannot continue\n", id);
                            return;
                        default:
                            initialMessage += string.Format("vJoy Device {0} general error\nCannot continue\n", id);
                            return;
                    }
                }
                //Check the number of buttons per vJoy Device //Device ID=1が使用可能な状態
                id = 1u;

                //AXIS_ID{X=0x30, Y=0x31, Z=0x32, RX=0x33, RY=0x34, RZ=0x35, SL0=0x36, SL1=0x37, WHL=0x38, POV=0x39 
                //vJoy Device properties
                bool AxisX = joystick.GetVJDAxisExist(id, HID_USAGES.HID_USAGE_X);//Axisxが存在してるか
                bool AxisY = joystick.GetVJDAxisExist(id, HID_USAGES.HID_USAGE_Y);
                bool AxisZ = joystick.GetVJDAxisExist(id, HID_USAGES.HID_USAGE_Z);
                bool AxisRX = joystick.GetVJDAxisExist(id, HID_USAGES.HID_USAGE_RX);
                bool AxisRZ = joystick.GetVJDAxisExist(id, HID_USAGES.HID_USAGE_RZ);
                // Get the number of buttons and POV Hat switchs
                Int32 nButtons = joystick.GetVJDButtonNumber(id);//ボタンの数を表示するやつ
                Int32 ContPovNumber = joystick.GetVJDContPovNumber(id);
                Int32 DiscPovNumber = joystick.GetVJDDiscPovNumber(id);
                //Print results/Device ID=id, Number of Buttons, Number of continuous POV hat switch, Number of Discrete POV hat switch
                initialMessage += string.Format("\nvJoy Device {0} capabilities:\n", id);
                initialMessage += string.Format("Numner of buttons\t\t{0}\n", nButtons);
                initialMessage += string.Format("Numner of Continuous POVs\t{0}\n", ContPovNumber);
                initialMessage += string.Format("Numner of Descrete POVs\t\t{0}\n", DiscPovNumber);
                UInt32 DllVer = 0, DrvVer = 0;
                // DriverMatch fills both version numbers through ref, and they are printed in hex.
                bool match = joystick.DriverMatch(ref DllVer, ref DrvVer);
                if (match)
                    initialMessage += string.Format("Version of Driver Matches DLL Version ({0:X})\n", DllVer);
                else
                    initialMessage +=  string.Format("Version of Driver ({0:X}) does NOT match DLL Version ({1:X})\n", DrvVer, DllVer);


                //AcquireVJD attempt to acquire the target vJoy device
                if (status == VjdStat.VJD_STAT_OWN ||
                (status == VjdStat.VJD_STAT_FREE && !joystick.AcquireVJD(id)))
                {
                    // Reached when device 1 was already owned, or was free but AcquireVJD failed;
                    // in either case nothing is shown and no timer starts.
                    initialMessage += string.Format("Failed to acquire vJoy device number {0}.\n", id);
                }
                else
                {
                    initialMessage +=  string.Format("Acquired: vJoy device number {0}.\n", id);
                    
                    initialMessage += "このアプリはvJoy Device #1を使用します\n";
                    vJoyInfo.Text = "vJoy Device #1使用中\n";
                    
                    // The message box is modal, so the axes are centered and the timer started
                    // only after it is dismissed.
                    System.Windows.MessageBox.Show(initialMessage);

                    // Reset all axis
                    //全部の軸をゼロに戻す 最初はゼロにした
                    myVJoyAxisResetAll(id);

                    // A DispatcherTimer ticks on the UI thread, so Tick can touch controls
                    // directly. Attaching the handler after Start still precedes the first tick,
                    // because ticks are queued on this same thread.
                    DispatcherTimer Timer = new DispatcherTimer(DispatcherPriority.Normal);
                    Timer.Interval = new TimeSpan(0, 0, 0, 0, 10); //10 mSで呼出し
                    Timer.Start();
                    Timer.Tick += new EventHandler(Timer_Tick); //Eventhandlerを登録
                    }
            }



        }//MainWindow

        //時間ごとの更新
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Desktop coordinates come from the Windows Forms cursor, so they update even when WPF
            // delivers no mouse events to this window.
            MouseCursorPostion.Text = "Desktop: " + System.Windows.Forms.Cursor.Position.ToString();
            //マウスが範囲外なら表示を消去
            if (IsMouseOver == false)
            {
                // MouseMove overwrites label1 whenever the pointer is inside, so this text remains
                // only while the pointer is outside.
                label1.Text = "MainWindow範囲外";
            }
        }
        /// <summary>
        /// Writes 16384, the midpoint of the 0..32768 range the mouse mapping uses, to each of ten
        /// axis usages of device rID, ignoring the returned success flags.
        /// </summary>
        private void myVJoyAxisResetAll(uint rID)
        {
            //AXIS_ID{X=0x30, Y=0x31, Z=0x32, RX=0x33, RY=0x34, RZ=0x35, SL0=0x36, SL1=0x37, WHL=0x38, POV=0x39 
            //全部の軸をゼロに戻す 最初はゼロにした
            //If axis doens't exist, this fuction will do nothing and return false
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_X);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_Y);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_Z);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_RX);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_RY);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_RZ);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_SL0);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_SL1);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_WHL);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_POV);

        }
        /// <summary>
        /// Writes 16384 to Z, RX, RY, RZ, SL0, SL1 and POV on device rID; X and Y are not written.
        /// </summary>
        private void myVJoyAxisResetExceptXY(uint rID)
        {
            
            //AXIS_ID{X=0x30, Y=0x31, Z=0x32, RX=0x33, RY=0x34, RZ=0x35, SL0=0x36, SL1=0x37, WHL=0x38, POV=0x39 
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_Z);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_RX);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_RY);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_RZ);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_SL0);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_SL1);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_SL1);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_POV);

        }
        /// <summary>
        /// Writes 16384 to X, Y, RX, RY, SL0, SL1 and POV on device rID; Z and RZ are not written.
        /// </summary>
        private void myVJoyAxisResetExceptZRZ(uint rID)
        {
          
            //AXIS_ID{X=0x30, Y=0x31, Z=0x32, RX=0x33, RY=0x34, RZ=0x35, SL0=0x36, SL1=0x37, WHL=0x38, POV=0x39 
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_X);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_Y);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_RX);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_RY);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_SL0);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_SL1);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_SL1);
            joystick.SetAxis(16384, rID, HID_USAGES.HID_USAGE_POV);

        }
        private void MainWindow_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            mouseLeftButtonDownFlag = true;
            this.CaptureMouse();//ウィンドウ外でボタンを離してもMouseLeftButtonUpを受け取る
            // Skipped while a drag is still flagged, so only a fresh press makes the knob jump to
            // the click point.
            if (mouseLeftButtonDragFlag == false)
            {
                label5.Text = "マウスカーソル状態：クリック中";

                //マウスのドラッグ中のPosition
                Point pt = e.GetPosition(JoystickArea);

                // The same 10 offset gives the 90,90 rest position used on release, which
                // corresponds to pad center 100,100.
                Canvas.SetLeft(JoystickCircle, pt.X - 10);
                Canvas.SetTop(JoystickCircle, pt.Y - 10);

                //ジョイスティックのマウスドロップ位置からvJoyの16384に合わせる
                intX = Math.Min(32768, Math.Max(0, 16384 + (int)(((pt.X - 100) / 100) * 16384))); //LeftRight
                // Both axes map the pad coordinate linearly around center 100. For example, pt 150
                // gives 16384 + 0.5*16384 = 24576, and pt 250 gives 40960, which Math.Min clamps
                // to 32768. At the low end, pt -20 gives 16384 - 19660 = -3276, which Math.Max
                // raises to 0. The int cast truncates toward zero.
                intY = Math.Min(32768, Math.Max(0, 16384 + (int)(((pt.Y - 100) / 100) * 16384))); //UpDown
                label4.Text = "vJoy: (" + intX + " , " + intY + "))))))";
                joystick.SetAxis(intX, id, HID_USAGES.HID_USAGE_X);//X:Rollを使う
                joystick.SetAxis(intY, id, HID_USAGES.HID_USAGE_Y);//Y:Pitchを使う
                //Z:Zは使用しない

                //ジョイスティックのLine
                JoystickLine.Stroke = System.Windows.Media.Brushes.DarkOrange;
                JoystickLine.Opacity = 0.75;
                // The line is as thick as the knob, so it draws a bar from the pad center to the
                // knob.
                JoystickLine.StrokeThickness = JoystickCircle.Width;

                // 100,100 is the pad center that the axis mapping treats as 16384.
                JoystickLine.X1 = 100;
                JoystickLine.Y1 = 100;
                JoystickLine.X2 = pt.X;
                JoystickLine.Y2 = pt.Y;

            }
            // Marks the event handled so it stops routing further.
            e.Handled = true;
        }

        private void MainWindow_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            mouseLeftButtonDownFlag = false;
            mouseLeftButtonDragFlag = false;
            // Releases the capture taken on button-down, which let this handler receive the
            // release even outside the window.
            this.ReleaseMouseCapture();
            label5.Text = "マウスカーソル状態：";

            //全部の軸をゼロに戻す
            myVJoyAxisResetAll(id);

            //ジョイスティック(中心90, 90へ移動）
            Canvas.SetLeft(JoystickCircle, 90);
            Canvas.SetTop(JoystickCircle, 90); 
            label4.Text = "vJoy:(16384, 16384)";

            //ジョイスティックのLine
            JoystickLine.Stroke = System.Windows.Media.Brushes.DarkOrange;
            JoystickLine.Opacity = 0.75;
            JoystickLine.StrokeThickness = JoystickCircle.Width;

            JoystickLine.X1 = 100;
            JoystickLine.Y1 = 100;
            // With both ends at the center, the line collapses to a point, matching the centered
            // axes.
            JoystickLine.X2 = 100;
            JoystickLine.Y2 = 100;

            e.Handled = true;
        }
        private void MainWindow_MouseMove(object sender, MouseEventArgs e)
        {
            //マウスのドラッグ中のPosition
            Point pt = e.GetPosition(JoystickArea);

            //MainWindow画面のマウスの移動中の位置の表示
            label1.Text = "MainWindow: " + this.ActualWidth + "*" + this.ActualHeight + " (" + e.GetPosition(this).X + " , " + e.GetPosition(this).Y + ")";

            //ViewBoxArea画面のマウスの移動中の表示
            label2.Text = "ViewBoxArea: " + ViewBoxArea.ActualWidth + "*" + ViewBoxArea.ActualHeight + " (" + e.GetPosition(ViewBoxArea).X + " , " + e.GetPosition(ViewBoxArea).Y + ")";

            //JoystickArea画面のマウスの移動中の表示
            label3.Text = "JoystickArea: " + JoystickArea.ActualWidth + "*" + JoystickArea.ActualHeight + " (" + e.GetPosition(JoystickArea).X + " , " + e.GetPosition(JoystickArea).Y + ")";

            //マウスのドラッグ中の処理
            if (mouseLeftButtonDownFlag == true)
            {
                // Checked before the flag is set below, so the first move after a press leaves the
                // status text unchanged; the dragging text appears from the second move on.
                if (mouseLeftButtonDragFlag == true)
                {
                    label5.Text = "マウスカーソル状態：ドラッグ中";
                }
                mouseLeftButtonDragFlag = true;
                //JoyStickの移動と表示

                //現在transformを使ってないので、Left,Topに同じ値で変更するといいとのこと
                Canvas.SetLeft(JoystickCircle, pt.X - 10);
                Canvas.SetTop(JoystickCircle, pt.Y - 10);


                //ジョイスティックのマウス位置からvJoyの16384に合わせる
                intX = Math.Min(32768, Math.Max(0, 16384 + (int)(((pt.X - 100) / 100) * 16384))); //LeftRight
                // Same mapping and clamp as on button-down. While the mouse is captured, moves
                // beyond the window still arrive and pin the axes at 0 or 32768.
                intY = Math.Min(32768, Math.Max(0, 16384 + (int)(((pt.Y - 100) / 100) * 16384))); //UpDown
                label4.Text = "vJoy: (" + intX + " , " + intY + ")";

                joystick.SetAxis(intX, id, HID_USAGES.HID_USAGE_X);//Axis X:Roll
                //Z:Zは使用しない
                joystick.SetAxis(intY, id, HID_USAGES.HID_USAGE_Y);//Axis Y:Pitch

                //ジョイスティックのLine
                JoystickLine.Stroke = System.Windows.Media.Brushes.DarkOrange;
                JoystickLine.Opacity = 0.75;
                JoystickLine.StrokeThickness = JoystickCircle.Width;

                // The line is redrawn from the pad center to the pointer on every move while the
                // button is held.
                JoystickLine.X1 = 100;
                JoystickLine.Y1 = 100;
                JoystickLine.X2 = pt.X;
                JoystickLine.Y2 = pt.Y;
            }
            e.Handled = true;
        }

        private void ViewBoxArea_MouseMove(object sender, MouseEventArgs e)
        {

        }

        private void JoystickArea_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {

        }

        private void JoystickArea_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {

        }

        private void JoystickArea_MouseMove(object sender, MouseEventArgs e)
        {

        }

        private void Ellipse_MouseMove(object sender, MouseEventArgs e)
        {

            // Shows the position relative to the window. Once the timer runs, Timer_Tick
            // overwrites this same text with desktop coordinates every 10 ms.
            Point pt = e.GetPosition(this);
            MouseCursorPostion.Text = "X=" + pt.X.ToString() + ", Y=" + pt.Y.ToString();
        }

        private void UpdateKnobPosition()
        {
        }
    }
}
