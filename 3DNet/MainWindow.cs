/*
 * Runs the main window of a WPF 3D viewer around one shared SimpleSurface, ss1, which holds the
 * geometry, the view flags, the scale factors and the camera. The constructor reads the
 * command-line arguments into ss1, creates a text file under the data path, hooks the mouse and
 * key handlers, builds the first surface and applies a uniform scale of 1.5. Each view handler
 * sets ss1's flags (sValue, isFloor, isMesh, isUntergeschoss) first and then calls
 * CreateSurface(zPos), so the rebuild sees the new flags; only after that does it set a new
 * Transform on geomod and spaceLines1–3. Scaling, slider rotation and animation all assign those
 * same Transform properties, so the last assignment wins and effects do not combine. Camera
 * rotation goes separately through ss1.cam.Transform.
 */
#pragma warning disable 1591

namespace _3DNet {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window {
        
        /// <summary>
        /// Switches scaling to uniform mode. It becomes true while LeftCtrl is pressed, and the key
        /// handler also forces it on in floor view. In that mode the plus and minus keys scale all
        /// three axes through scaleAll instead of only Z. Any KeyUp clears it.
        /// </summary>
        public bool bGlobal = false;
        /// <summary>
        /// Set by any mouse press and cleared on release; MouseMoveEv rotates the camera only while
        /// it is true.
        /// </summary>
        public bool isDownButton = false;
        
        /// <summary>
        /// Index that goes into the result file name built by the Up and Down keys. It is 0 in "X"
        /// mode; otherwise it is parsed from argument 5 and then stepped by those keys.
        /// </summary>
        private int iCurrentLC = 0;
        
        private SimpleSurface ss1 = new SimpleSurface();
        
        private System.Random rand = new System.Random();
        
        /// <summary>
        /// Count handed to every CreateSurface call. It is 1 for a single position, and after a
        /// multi-selection in ShowOnClick it is the number of chosen positions, capped at 10.
        /// </summary>
        private int zPos = 1;
        
        public int xStart = 0;
        
        public int yStart = 0;
        
        /// <summary>
        /// Mouse position at the previous press or move event, taken relative to ss1.viewport3d.
        /// MouseMoveEv overwrites it on each event, so direction tests compare against the last
        /// event and not against where the drag started.
        /// </summary>
        private System.Windows.Point ptMouseStart;
        
        public float scale = 1;
        
        /// <summary>
        /// Uniform scale factor. It starts at 1, becomes 1.5 in the constructor, and is then
        /// multiplied by 1.05 or 0.95 per key press and by 1.15 or 0.85 per wheel event in uniform
        /// mode. For example, one wheel step up from the start gives 1.5 * 1.15 = 1.725.
        /// </summary>
        public float scaleAll = 1;
        
        /// <summary>
        /// Copy of the constructor's 1.5. The floor-view handlers build their transform from this
        /// value while storing the current scaleAll into ss1's scale fields, so the screen returns
        /// to the start zoom while those fields keep the zoomed value.
        /// </summary>
        public float scaleAllAtStart = 1;
        
        /// <summary>
        /// w1, w2 and w3 are the X, Y and Z components of the drag-rotation axis, each either 0 or
        /// 1. With an axis key held, exactly one of them is 1; in uniform mode they are never
        /// cleared, so bits from earlier moves stay set, for example (1, 0, 1).
        /// </summary>
        private double w1;
        
        private double w2;
        
        private double w3;
        
        /// <summary>
        /// Drag rotation angle in degrees, since AxisAngleRotation3D takes degrees. It starts at 5
        /// and changes by 0.02 * 100 = 2 degrees on each qualifying move event, no matter how far
        /// the mouse moved.
        /// </summary>
        private double _value = 5.0;
        
        /// <summary>
        /// isXKey, isYKey and isZKey are set one at a time by the X, Y and Z keys and are all
        /// cleared on any KeyUp. The held one picks the drag-rotation axis.
        /// </summary>
        private bool isXKey = false;
        
        private bool isYKey = false;
        
        private bool isZKey = false;
        
        /// <summary>
        /// Set once AnimationOnClick has started the Z animation. The next switch to floor view
        /// then only installs a static scale transform and the flags, without a rebuild, and clears
        /// this field.
        /// </summary>
        private bool wasAnimation = false;
        
        /// <summary>
        /// Path of the text file the constructor creates: data path + "SDIR" + position +
        /// "\3DNET1.TXT".
        /// </summary>
        private string filename;
        
        /// <summary>
        /// Expects the arguments at indexes 1 to 6, since index 0 of GetCommandLineArgs is the
        /// program path: 1 is the position, 2 the data path, 3 sValue, 4 sSatz, 5 sLF and 6 sScale.
        /// </summary>
        public MainWindow() {
            int iArgs = 0;
            this.zPos = 1;
            this.InitializeComponent();
            // Copies every argument into ss1.sArg in order and leaves the number of arguments in
            // iArgs.
            foreach (string i in System.Environment.GetCommandLineArgs()) {
                this.ss1.sArg[iArgs] = i;
                iArgs = (iArgs + 1);
            }
            this.ss1.iArgs = iArgs;
            // Both position slots start from argument 1, so a single-position view has sPos[1]
            // equal to sPos[2].
            this.ss1.sPos[1] = this.ss1.sArg[1];
            this.ss1.sPos[2] = this.ss1.sArg[1];
            this.ss1.sPos[1].Remove((this.ss1.sPos[1].Length - 1));
            // Trim removes the surrounding whitespace; sPos[1] is used as text in every file path
            // and window title built later.
            this.ss1.sPos[1] = this.ss1.sPos[1].Trim();
            this.ss1.sPos[2].Remove((this.ss1.sPos[2].Length - 1));
            this.ss1.sPos[2] = this.ss1.sPos[2].Trim();
            // The data path is trimmed and gets a trailing backslash, so the "SDIR" literal
            // appended later lands inside it. For example, " D:\data " becomes "D:\data\".
            this.ss1.sDatenpfad = this.ss1.sArg[2];
            this.ss1.sDatenpfad = this.ss1.sDatenpfad.Trim();
            this.ss1.sDatenpfad = (this.ss1.sDatenpfad + "\\");
            this.ss1.sValue = this.ss1.sArg[3];
            this.ss1.sSatz = this.ss1.sArg[4];
            this.ss1.sLF = this.ss1.sArg[5];
            this.ss1.sScale = this.ss1.sArg[6];
            // sValue "X" starts in floor view with index 0. Any other value starts in mesh view
            // and parses argument 5 as the index; Convert.ToInt32 throws FormatException if that
            // argument is not an integer.
            if ((this.ss1.sValue == "X")) {
                this.ss1.isMesh = true;
                this.ss1.isFloor = true;
                this.ss1.isMeshIsDefault = false;
                this.iCurrentLC = 0;
            }
            else {
                this.ss1.isMesh = true;
                this.ss1.isFloor = false;
                this.ss1.isMeshIsDefault = false;
                this.iCurrentLC = System.Convert.ToInt32(this.ss1.sArg[5]);
            }
            // With data path "D:\data\" and position "12", the file is
            // "D:\data\SDIR12\3DNET1.TXT". File.CreateText overwrites an existing file and throws
            // if the SDIR folder does not exist.
            this.filename = ((this.ss1.sDatenpfad + "SDIR") 
                        + (this.ss1.sPos[1] + "\\3DNET1.TXT"));
            // Create a file to write to. 
            using (System.IO.StreamWriter sw1 = System.IO.File.CreateText(this.filename)) {
                sw1.WriteLine("Modell");
                // Writing "\n" with WriteLine puts an empty line plus a line terminator after
                // "Modell".
                sw1.WriteLine("\n");
                sw1.Close();
            }
            // The handlers are attached to the window itself, so routed mouse and key events from
            // the controls inside it also reach them.
            this.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.Dock1_MouseWheel);
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.MouseDownEv);
            this.MouseUp += new System.Windows.Input.MouseButtonEventHandler(this.MouseUpEv);
            this.MouseMove += new System.Windows.Input.MouseEventHandler(this.MouseMoveEv);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(this.FH_KeyDown);
            this.KeyUp += new System.Windows.Input.KeyEventHandler(this.FH_KeyUp);
            // The XAML viewport is given to ss1 before the first CreateSurface call.
            this.ss1.Viewport3d = this.viewport1;
            this.ss1.CreateSurface(this.zPos);
            this.ss1.sTitel = ("Position " + this.ss1.sPos[1]);
            this.Title = this.ss1.sTitel;
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
            // Sets the start zoom: 1 * 1.5 = 1.5 on all axes, saved as scaleAllAtStart. One
            // ScaleTransform3D object is shared by the model and all three line sets.
            this.scaleAll = (this.scaleAll * 1.5f);
            this.scaleAllAtStart = this.scaleAll;
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.scaleAll);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
        }
        
        /// <summary>
        /// Each recognised key runs exactly one action and returns; other keys only have the
        /// uniform-mode update made on the first line.
        /// </summary>
        void FH_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // In floor view uniform mode is forced on, so plus and minus scale all axes there. The
            // value stays set until the next KeyUp.
            this.bGlobal = (this.bGlobal || this.ss1.isFloor);
            if (((e.Key == System.Windows.Input.Key.Escape) 
                        || (e.Key == System.Windows.Input.Key.Space))) {
                this.Close();
                return;
            }
            // LeftCtrl only turns uniform mode on. Because KeyUp of any key clears it, it lasts
            // until a key is released.
            if ((e.Key == System.Windows.Input.Key.LeftCtrl)) {
                this.bGlobal = true;
                return;
            }
            // Plus key. In uniform mode scaleAll grows by 5% on all axes, for example 1.5 to
            // 1.575. Otherwise only ss1.scaleZ grows by 5% and spaceLines2 keeps its previous
            // transform.
            if (((e.Key == System.Windows.Input.Key.OemPlus) 
                        || (e.Key == System.Windows.Input.Key.Add))) {
                System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
                if ((this.bGlobal == true)) {
                    this.scaleAll = (this.scaleAll * 1.05f);
                    this.ss1.scaleZ = this.scaleAll;
                    this.ss1.scaleX = this.ss1.scaleZ;
                    this.ss1.scaleY = this.ss1.scaleX;
                    myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, this.ss1.scaleZ);
                    this.ss1.geomod.Transform = myscaleTransformation;
                    this.ss1.spaceLines1.Transform = myscaleTransformation;
                    this.ss1.spaceLines2.Transform = myscaleTransformation;
                    this.ss1.spaceLines3.Transform = myscaleTransformation;
                    return;
                }
                // The Z-only step reuses the stored scaleX and scaleY, so those axes keep whatever
                // value the last uniform change or view switch left in them.
                this.ss1.scaleZ = (this.ss1.scaleZ * 1.05F);
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, this.ss1.scaleZ);
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines3.Transform = myscaleTransformation;
                return;
            }
            // Minus key, mirroring plus with a factor of 0.95. The two factors are not exact
            // inverses: 1.5 * 1.05 * 0.95 = 1.49625.
            if (((e.Key == System.Windows.Input.Key.OemMinus) 
                        || (e.Key == System.Windows.Input.Key.Subtract))) {
                System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
                if ((this.bGlobal == true)) {
                    this.scaleAll = (this.scaleAll * 0.95f);
                    this.ss1.scaleZ = this.scaleAll;
                    this.ss1.scaleX = this.ss1.scaleZ;
                    this.ss1.scaleY = this.ss1.scaleX;
                    myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, this.ss1.scaleZ);
                    this.ss1.geomod.Transform = myscaleTransformation;
                    this.ss1.spaceLines1.Transform = myscaleTransformation;
                    this.ss1.spaceLines2.Transform = myscaleTransformation;
                    this.ss1.spaceLines3.Transform = myscaleTransformation;
                    return;
                }
                this.ss1.scaleZ = (this.ss1.scaleZ * 0.95F);
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, this.ss1.scaleZ);
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines3.Transform = myscaleTransformation;
                return;
            }
            // Up key: steps to the next index and checks that its result file exists before
            // rebuilding. If the file is missing, it shows a message and restores both the index
            // and sLF, so the view stays as it was.
            if ((e.Key == System.Windows.Input.Key.Up)) {
                this.iCurrentLC = (this.iCurrentLC + 1);
                string filename;
                this.ss1.sLF = this.iCurrentLC.ToString();
                // With data path "D:\data\", position "12", sSatz "3" and index 4, the path is
                // "D:\data\SDIR12\W304.12".
                filename = ((((((this.ss1.sDatenpfad + "SDIR") 
                            + (this.ss1.sPos[1] + "\\W")) 
                            + (this.ss1.sSatz + "0"))) 
                            + (this.ss1.sLF + ".")) 
                            + (this.ss1.sPos[1] + ""));
                System.IO.FileInfo f = new System.IO.FileInfo(filename);
                if ((f.Exists == false)) {
                    System.Windows.MessageBox.Show("Ergebnisse für den LF " + this.ss1.sLF + " fehlen!");
                    this.iCurrentLC = (this.iCurrentLC - 1);
                    this.ss1.sLF = this.iCurrentLC.ToString();
                    return;
                }
                // ss1.sLF already holds the new index when the rebuild runs; the title is then
                // read back from ss1.sTitel.
                this.ss1.CreateSurface(this.zPos);
                this.Title = this.ss1.sTitel;
                return;
            }
            // Down key: acts only while the index is above 1, so 1 is the lowest value it reaches
            // and an index of 0 ("X" mode) is left alone. A missing file undoes the step, just as
            // for Up.
            if ((e.Key == System.Windows.Input.Key.Down)) {
                string filename;
                if ((this.iCurrentLC > 1)) {
                    this.iCurrentLC = (this.iCurrentLC - 1);
                    this.ss1.sLF = this.iCurrentLC.ToString();
                    filename = ((((((this.ss1.sDatenpfad + "SDIR") 
                                + (this.ss1.sPos[1] + "\\W")) 
                                + (this.ss1.sSatz + "0"))) 
                                + (this.ss1.sLF + ".")) 
                                + (this.ss1.sPos[1] + ""));
                    System.IO.FileInfo f = new System.IO.FileInfo(filename);
                    if ((f.Exists == false)) {
                        System.Windows.MessageBox.Show("Ergebnisse für den LF " + this.ss1.sLF + " fehlen!");
                        this.iCurrentLC = (this.iCurrentLC + 1);
                        this.ss1.sLF = this.iCurrentLC.ToString();
                        return;
                    }
                    this.ss1.sLF = this.iCurrentLC.ToString();
                    this.ss1.CreateSurface(this.zPos);
                    this.Title = this.ss1.sTitel;
                }
                return;
            }
            // The X, Y and Z keys are mutually exclusive; each one clears the other two before
            // MouseMoveEv reads them.
            if ((e.Key == System.Windows.Input.Key.X)) {
                this.isXKey = true;
                this.isYKey = false;
                this.isZKey = false;
                return;
            }
            if ((e.Key == System.Windows.Input.Key.Y)) {
                this.isYKey = true;
                this.isXKey = false;
                this.isZKey = false;
                return;
            }
            if ((e.Key == System.Windows.Input.Key.Z)) {
                this.isZKey = true;
                this.isXKey = false;
                this.isYKey = false;
                return;
            }
        }
        
        /// <summary>
        /// Releasing any key ends axis selection and uniform mode. For example, releasing plus
        /// while LeftCtrl is still held leaves uniform mode off until the next KeyDown.
        /// </summary>
        void FH_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            this.isZKey = false;
            this.isXKey = false;
            this.isYKey = false;
            this.bGlobal = false;
        }
        
        /// <summary>
        /// Each wheel event scales by a fixed 15% step whatever the size of Delta; a Delta of 0
        /// counts as scrolling down.
        /// </summary>
        private void Dock1_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e) {
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
            // In uniform mode or floor view all three axes follow scaleAll and all four transforms
            // are replaced, for example 1.5 to 1.725.
            if ((this.bGlobal || this.ss1.isFloor)) {
                if ((e.Delta > 0)) {
                    this.scaleAll = (this.scaleAll * 1.15f);
                }
                else {
                    this.scaleAll = (this.scaleAll * 0.85f);
                }
                this.ss1.scaleZ = this.scaleAll;
                this.ss1.scaleX = this.ss1.scaleZ;
                this.ss1.scaleY = this.ss1.scaleX;
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, this.ss1.scaleZ);
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines2.Transform = myscaleTransformation;
                this.ss1.spaceLines3.Transform = myscaleTransformation;
                return;
            }
            if (this.ss1.isFloor) {
                return;
            }
            // Mesh view without Ctrl: only ss1.scaleZ changes, for example 1.5 to 1.725, and
            // spaceLines2 is not touched.
            if ((e.Delta > 0)) {
                this.ss1.scaleZ = (this.ss1.scaleZ * 1.15F);
            }
            else {
                this.ss1.scaleZ = (this.ss1.scaleZ * 0.85F);
            }
            myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, this.ss1.scaleZ);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
        }
        
        /// <summary>
        /// Prints the viewport. Its current size is saved first because Measure and Arrange are
        /// called with the page size and must be undone afterwards.
        /// </summary>
        private void PrintOnClick(object sender, System.Windows.RoutedEventArgs args) {
            double old_width;
            double old_height;
            old_width = this.ss1.Viewport3d.ActualWidth;
            old_height = this.ss1.Viewport3d.ActualHeight;
            System.Windows.Controls.PrintDialog pd = new System.Windows.Controls.PrintDialog();
            if ((pd.ShowDialog() == true)) {
                // Leaves a 5-unit margin on each side and 10 extra units at the bottom. For
                // example, a printable area of 800 x 1100 gives 790 x 1080, arranged at (5, 5).
                System.Windows.Size pageSize = new System.Windows.Size((pd.PrintableAreaWidth - 10), (pd.PrintableAreaHeight - 20));
                // The print is rebuilt without the mesh; isMesh is turned back on afterwards only
                // when ss1.isMeshIsDefault is true, otherwise the view stays without mesh.
                this.ss1.isMesh = false;
                this.ss1.CreateSurface(this.zPos);
                this.viewport1.Measure(pageSize);
                this.viewport1.Arrange(new System.Windows.Rect(5, 5, pageSize.Width, pageSize.Height));
                pd.PrintVisual(this.viewport1, this.ss1.sTitel);
                if (this.ss1.isMeshIsDefault) {
                    this.ss1.isMesh = true;
                }
                // Rearranges the viewport to its saved size at the origin and rebuilds, so the
                // screen shows the surface again after printing.
                this.viewport1.Arrange(new System.Windows.Rect(0, 0, old_width, old_height));
                this.ss1.CreateSurface(this.zPos);
            }
        }
        
        /// <summary>
        /// Switches to floor view. Right after an animation it only installs a static scale from
        /// ss1's fields and sets the flags, with no rebuild. That replaces the animated transform,
        /// leaves spaceLines2 unchanged, and the next call then does the full path.
        /// </summary>
        private void StockwerkOnClick(object sender, System.Windows.RoutedEventArgs args) {
            this.Title = ("Position " + this.ss1.sPos[1]);
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
            if ((this.wasAnimation == true)) {
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, this.ss1.scaleZ);
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines3.Transform = myscaleTransformation;
                this.wasAnimation = false;
                this.ss1.isFloor = true;
                this.ss1.isMesh = false;
                this.ss1.isUntergeschoss = false;
                return;
            }
            this.ss1.isFloor = true;
            this.ss1.isMesh = false;
            this.ss1.isUntergeschoss = false;
            // Full path: rebuild first, then store scaleAll in ss1's fields, but draw with
            // scaleAllAtStart. For example, after zooming to 1.725 the view shows 1.5 while
            // ss1.scaleX still holds 1.725.
            this.ss1.CreateSurface(this.zPos);
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAllAtStart, this.scaleAllAtStart, this.scaleAllAtStart);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
        }
        
        /// <summary>
        /// Switches to the Untergeschoss view unless ss1.isBodenplatte is set. It keeps floor mode
        /// on, adds the isUntergeschoss flag, rebuilds, and applies the current scaleAll uniformly.
        /// </summary>
        private void UntergeschossOnClick(object sender, System.Windows.RoutedEventArgs args) {
            if (this.ss1.isBodenplatte) {
                return;
            }
            this.Title = ("Untergeschoss Position " + this.ss1.sPos[1]);
            this.ss1.isFloor = true;
            this.ss1.isUntergeschoss = true;
            this.ss1.isMesh = false;
            this.ss1.CreateSurface(this.zPos);
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.scaleAll);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
        }
        
        /// <summary>
        /// Does nothing in "X" mode. Otherwise it sets sValue to "W", switches to mesh view,
        /// rebuilds, and resets every axis to scaleAll, which drops any earlier Z-only scaling.
        /// </summary>
        private void wOnClick(object sender, System.Windows.RoutedEventArgs args) {
            if ((this.ss1.sValue == "X")) {
                return;
            }
            this.ss1.sValue = "W";
            this.ss1.isFloor = false;
            this.ss1.isUntergeschoss = false;
            this.ss1.isMesh = true;
            this.ss1.CreateSurface(this.zPos);
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.scaleAll);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
            this.Title = this.ss1.sTitel;
        }
        
        /// <summary>
        /// Does nothing in "X" mode. When leaving "W", it first applies a Z scale of 10% of
        /// ss1.scaleZ; that transform is replaced by the uniform scaleAll transform at the end of
        /// this same handler. Then it selects "MXX", rebuilds in mesh view and resets all axes to
        /// scaleAll.
        /// </summary>
        private void mxxOnClick(object sender, System.Windows.RoutedEventArgs args) {
            if ((this.ss1.sValue == "X")) {
                return;
            }
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
            if ((this.ss1.sValue == "W")) {
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, (this.ss1.scaleZ * 0.1F));
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines2.Transform = myscaleTransformation;
                this.ss1.spaceLines3.Transform = myscaleTransformation;
            }
            this.ss1.sValue = "MXX";
            this.ss1.isFloor = false;
            this.ss1.isUntergeschoss = false;
            this.ss1.isMesh = true;
            this.ss1.CreateSurface(this.zPos);
            // The stored scale fields are reset after the rebuild. For example, scaleZ 2.0 with
            // scaleAll 1.5 ends as 1.5 on every axis.
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.scaleAll);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
            this.Title = this.ss1.sTitel;
        }
        
        /// <summary>
        /// Same sequence as mxxOnClick with sValue "MYY"; its 10% step when leaving "W" sets only
        /// geomod, spaceLines1 and spaceLines2.
        /// </summary>
        private void myyOnClick(object sender, System.Windows.RoutedEventArgs args) {
            if ((this.ss1.sValue == "X")) {
                return;
            }
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
            if ((this.ss1.sValue == "W")) {
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, (this.ss1.scaleZ * 0.1F));
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines2.Transform = myscaleTransformation;
            }
            this.ss1.sValue = "MYY";
            this.ss1.isFloor = false;
            this.ss1.isUntergeschoss = false;
            this.ss1.isMesh = true;
            this.ss1.CreateSurface(this.zPos);
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.scaleAll);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
            this.Title = this.ss1.sTitel;
        }
        
        /// <summary>
        /// Same sequence as mxxOnClick with sValue "MXY"; its 10% step when leaving "W" leaves
        /// spaceLines3 unchanged, as in myyOnClick.
        /// </summary>
        private void mxyOnClick(object sender, System.Windows.RoutedEventArgs args) {
            if ((this.ss1.sValue == "X")) {
                return;
            }
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
            if ((this.ss1.sValue == "W")) {
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, (this.ss1.scaleZ * 0.1F));
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines2.Transform = myscaleTransformation;
            }
            this.ss1.sValue = "MXY";
            this.ss1.isFloor = false;
            this.ss1.isUntergeschoss = false;
            this.ss1.isMesh = true;
            this.ss1.CreateSurface(this.zPos);
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.scaleAll);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
            this.Title = this.ss1.sTitel;
        }
        
        /// <summary>
        /// Same sequence as mxxOnClick with sValue "QX", including spaceLines3 in the step when
        /// leaving "W".
        /// </summary>
        private void qxOnClick(object sender, System.Windows.RoutedEventArgs args) {
            if ((this.ss1.sValue == "X")) {
                return;
            }
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
            if ((this.ss1.sValue == "W")) {
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, (this.ss1.scaleZ * 0.1F));
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines2.Transform = myscaleTransformation;
                this.ss1.spaceLines3.Transform = myscaleTransformation;
            }
            this.ss1.sValue = "QX";
            this.ss1.isFloor = false;
            this.ss1.isUntergeschoss = false;
            this.ss1.isMesh = true;
            this.ss1.CreateSurface(this.zPos);
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.scaleAll);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
            this.Title = this.ss1.sTitel;
        }
        
        /// <summary>
        /// Same sequence as mxxOnClick with sValue "QY".
        /// </summary>
        private void qyOnClick(object sender, System.Windows.RoutedEventArgs args) {
            if ((this.ss1.sValue == "X")) {
                return;
            }
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
            if ((this.ss1.sValue == "W")) {
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, (this.ss1.scaleZ * 0.1F));
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines2.Transform = myscaleTransformation;
                this.ss1.spaceLines3.Transform = myscaleTransformation;
            }
            this.ss1.sValue = "QY";
            this.ss1.isFloor = false;
            this.ss1.isUntergeschoss = false;
            this.ss1.isMesh = true;
            this.ss1.CreateSurface(this.zPos);
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.scaleAll);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
            this.Title = this.ss1.sTitel;
        }
        
        /// <summary>
        /// Same sequence as mxxOnClick with sValue "QN".
        /// </summary>
        private void qnOnClick(object sender, System.Windows.RoutedEventArgs args) {
            if ((this.ss1.sValue == "X")) {
                return;
            }
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
            if ((this.ss1.sValue == "W")) {
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, (this.ss1.scaleZ * 0.1F));
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines2.Transform = myscaleTransformation;
                this.ss1.spaceLines3.Transform = myscaleTransformation;
            }
            this.ss1.sValue = "QN";
            this.ss1.isFloor = false;
            this.ss1.isUntergeschoss = false;
            this.ss1.isMesh = true;
            this.ss1.CreateSurface(this.zPos);
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.scaleAll);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
            this.Title = this.ss1.sTitel;
        }
        
        /// <summary>
        /// Animates the Z scale of the mesh view. It is refused in "X" mode and in floor or
        /// Untergeschoss view. The current ss1.scaleZ is saved before the rebuild and restored
        /// after it, so the animation runs up to the user's own Z scale.
        /// </summary>
        private void AnimationOnClick(object sender, System.Windows.RoutedEventArgs args) {
            double sZ;
            if ((this.ss1.sValue == "X")) {
                return;
            }
            sZ = this.ss1.scaleZ;
            if (((this.ss1.isFloor == true) 
                        || (this.ss1.isUntergeschoss == true))) {
                return;
            }
            this.ss1.isFloor = false;
            this.ss1.isUntergeschoss = false;
            this.ss1.isMesh = true;
            this.ss1.CreateSurface(this.zPos);
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = sZ;
            // The window title is set to the Z scale value itself, for example "1.725", instead of
            // a position.
            this.Title = System.Convert.ToString(this.ss1.scaleZ);
            // One transform object is shared by geomod, spaceLines1 and spaceLines3, so all three
            // animate together; spaceLines2 keeps its old transform.
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.ss1.scaleZ);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
            System.Windows.Media.Animation.DoubleAnimation myDoubleAnimationx = new System.Windows.Media.Animation.DoubleAnimation();
            if ((this.ss1.sValue == "W")) {
                myDoubleAnimationx.From = 0;
                myDoubleAnimationx.To = this.ss1.scaleZ;
            }
            else {
                myDoubleAnimationx.From = 0;
                myDoubleAnimationx.To = this.ss1.scaleZ;
            }
            // Each run rises from 0 to scaleZ over 1 second and falls back over 1 second. A
            // RepeatBehavior of 3.5 iterations gives about 7 seconds in total.
            myDoubleAnimationx.Duration = new System.Windows.Duration(System.TimeSpan.FromSeconds(1));
            myDoubleAnimationx.RepeatBehavior = new System.Windows.Media.Animation.RepeatBehavior(3.5);
            myDoubleAnimationx.AutoReverse = true;
            myscaleTransformation.BeginAnimation(System.Windows.Media.Media3D.ScaleTransform3D.ScaleZProperty, myDoubleAnimationx);
            // The animation is left running on its transform. The floor-view handlers check this
            // field to install a static transform in its place.
            this.wasAnimation = true;
        }
        
        /// <summary>
        /// Starts HTMLTEXT.EXE from the application's base folder with "3DNET.HTM" as its argument.
        /// If the executable is not there, a message box shows the full path instead.
        /// </summary>
        private void HilfeOnClick(object sender, System.Windows.RoutedEventArgs args) {
            string currentdir = System.AppDomain.CurrentDomain.BaseDirectory;
            currentdir = (currentdir + "HTMLTEXT.EXE");
            System.IO.FileInfo f = new System.IO.FileInfo(currentdir);
            if ((f.Exists == false)) {
                System.Windows.MessageBox.Show("Das Programm " + currentdir + " fehlt!");
                return;
            }
            System.Diagnostics.Process programm1;
            programm1 = new System.Diagnostics.Process();
            programm1.StartInfo.FileName = currentdir;
            programm1.StartInfo.Arguments = "3DNET.HTM";
            programm1.Start();
            // Dispose releases only this Process object; the started program keeps running.
            programm1.Dispose();
        }
        
        /// <summary>
        /// Opens the position dialog modally, passing the data path and current position. Its
        /// result decides whether one position or several are drawn. After that the handler
        /// switches to floor view exactly like StockwerkOnClick.
        /// </summary>
        private void ShowOnClick(object sender, System.Windows.RoutedEventArgs args) {
            Window1 ShowDirDialog = new Window1();
            ShowDirDialog.SetDatenpfad(this.ss1.sDatenpfad);
            ShowDirDialog.SetCurrentPosition(this.ss1.sPos[1]);
            ShowDirDialog.ShowDir();
            ShowDirDialog.ShowDialog();
            int i;
            // iButton 1 means a single position. The first 4 characters of GetPos's result are cut
            // off, for example "ABCD12" becomes "12"; Substring throws if the string is shorter
            // than 4.
            if ((ShowDirDialog.iButton == 1)) {
                this.ss1.sPos[1] = ShowDirDialog.GetPos();
                this.ss1.sPos[1] = this.ss1.sPos[1].Substring(4);
                this.ss1.sPos[2] = this.ss1.sPos[1];
                this.zPos = 1;
            }
            else {
                // Any other button loads the dialog's positions 1..iPositions into sPos[1..10],
                // each cut by 4 characters. Entries after the tenth are skipped, and with no
                // positions zPos stays 0.
                this.zPos = 0;
                for (i = 1; (i <= ShowDirDialog.iPositions); i = (i + 1)) {
                    if ((this.zPos < 10)) {
                        this.zPos = (this.zPos + 1);
                        this.ss1.sPos[this.zPos] = ShowDirDialog.sPos[i];
                        this.ss1.sPos[this.zPos] = this.ss1.sPos[this.zPos].Substring(4);
                    }
                }
            }
            this.Title = ("Position " + this.ss1.sPos[1]);
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
            if ((this.wasAnimation == true)) {
                myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, this.ss1.scaleZ);
                this.ss1.geomod.Transform = myscaleTransformation;
                this.ss1.spaceLines1.Transform = myscaleTransformation;
                this.ss1.spaceLines3.Transform = myscaleTransformation;
                this.wasAnimation = false;
                this.ss1.isFloor = true;
                this.ss1.isMesh = false;
                this.ss1.isUntergeschoss = false;
                return;
            }
            this.ss1.isFloor = true;
            this.ss1.isMesh = false;
            this.ss1.isUntergeschoss = false;
            this.ss1.CreateSurface(this.zPos);
            this.ss1.scaleX = this.scaleAll;
            this.ss1.scaleY = this.scaleAll;
            this.ss1.scaleZ = this.scaleAll;
            myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAllAtStart, this.scaleAllAtStart, this.scaleAllAtStart);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
        }
        
        /// <summary>
        /// Rotates the model about its X axis by the slider value in radians, because Math.Cos and
        /// Math.Sin take radians. With dery fixed at 0 the rows are (1,0,0), (0,cos s,-sin s) and
        /// (0,sin s,cos s); for s = π/2 the point (0,1,0) maps to (0,0,-1). This matrix replaces
        /// any scale transform on the model and line sets.
        /// </summary>
        public void ScrollBarOnValueChangedX(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> args) {
            double sliderValue = args.NewValue;
            System.Windows.Media.Media3D.MatrixTransform3D myMatrixTransformation;
            double dery = 0;
            double up1 = System.Math.Cos(dery);
            double up2 = -System.Math.Sin(dery);
            double up3 = 0;
            double vpn1 = (System.Math.Cos(sliderValue) * System.Math.Sin(dery));
            double vpn2 = (System.Math.Cos(sliderValue) * System.Math.Cos(dery));
            double vpn3 = -System.Math.Sin(sliderValue);
            double n1 = (System.Math.Sin(sliderValue) * System.Math.Sin(dery));
            double n2 = (System.Math.Sin(sliderValue) * System.Math.Cos(dery));
            double n3 = System.Math.Cos(sliderValue);
            myMatrixTransformation = new System.Windows.Media.Media3D.MatrixTransform3D(new System.Windows.Media.Media3D.Matrix3D(up1, up2, up3, 0, vpn1, vpn2, vpn3, 0, n1, n2, n3, 0, 0, 0, 0, 1));
            this.ss1.geomod.Transform = myMatrixTransformation;
            this.ss1.spaceLines1.Transform = myMatrixTransformation;
            this.ss1.spaceLines2.Transform = myMatrixTransformation;
            this.ss1.spaceLines3.Transform = myMatrixTransformation;
        }
        
        /// <summary>
        /// Uses the same matrix with the first angle fixed at 0. The third row stays (0,0,1), so
        /// the slider value d turns X and Y within their plane, a rotation about Z; for d = π/2 the
        /// point (1,0,0) maps to (0,-1,0).
        /// </summary>
        public void ScrollBarOnValueChangedY(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> args) {
            System.Windows.Media.Media3D.MatrixTransform3D myMatrixTransformation;
            double sliderValue = 0;
            double dery = args.NewValue;
            double up1 = System.Math.Cos(dery);
            double up2 = -System.Math.Sin(dery);
            double up3 = 0;
            double vpn1 = (System.Math.Cos(sliderValue) * System.Math.Sin(dery));
            double vpn2 = (System.Math.Cos(sliderValue) * System.Math.Cos(dery));
            double vpn3 = -System.Math.Sin(sliderValue);
            double n1 = (System.Math.Sin(sliderValue) * System.Math.Sin(dery));
            double n2 = (System.Math.Sin(sliderValue) * System.Math.Cos(dery));
            double n3 = System.Math.Cos(sliderValue);
            myMatrixTransformation = new System.Windows.Media.Media3D.MatrixTransform3D(new System.Windows.Media.Media3D.Matrix3D(up1, up2, up3, 0, vpn1, vpn2, vpn3, 0, n1, n2, n3, 0, 0, 0, 0, 1));
            this.ss1.geomod.Transform = myMatrixTransformation;
            this.ss1.spaceLines1.Transform = myMatrixTransformation;
            this.ss1.spaceLines2.Transform = myMatrixTransformation;
            this.ss1.spaceLines3.Transform = myMatrixTransformation;
        }
        
        /// <summary>
        /// Sets the Z scale directly to the slider value, keeping the stored X and Y scales, and
        /// applies it to all four transforms.
        /// </summary>
        public void ScrollBarOnValueChangedZ(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> args) {
            double sliderValue = args.NewValue;
            this.ss1.scaleZ = sliderValue;
            System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, sliderValue);
            this.ss1.geomod.Transform = myscaleTransformation;
            this.ss1.spaceLines1.Transform = myscaleTransformation;
            this.ss1.spaceLines2.Transform = myscaleTransformation;
            this.ss1.spaceLines3.Transform = myscaleTransformation;
        }
        
        /// <summary>
        /// Rotates the camera about X by the slider value in degrees. The camera transform is
        /// replaced outright, so the rotation from the other camera slider or a mouse drag is
        /// discarded.
        /// </summary>
        public void ScrollBarOnValueChangedRotX(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> args) {
            double sliderValue = args.NewValue;
            this.ss1.RrotX = new System.Windows.Media.Media3D.AxisAngleRotation3D(new System.Windows.Media.Media3D.Vector3D(1, 0, 0), sliderValue);
            this.ss1.Rxxx = new System.Windows.Media.Media3D.RotateTransform3D(this.ss1.RrotX);
            this.ss1.cam.Transform = this.ss1.Rxxx;
        }
        
        /// <summary>
        /// Camera rotation about Y in degrees, replacing any other camera rotation in the same way.
        /// </summary>
        public void ScrollBarOnValueChangedRotY(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> args) {
            double sliderValue = args.NewValue;
            this.ss1.RrotY = new System.Windows.Media.Media3D.AxisAngleRotation3D(new System.Windows.Media.Media3D.Vector3D(0, 1, 0), sliderValue);
            this.ss1.Ryyy = new System.Windows.Media.Media3D.RotateTransform3D(this.ss1.RrotY);
            this.ss1.cam.Transform = this.ss1.Ryyy;
        }
        
        /// <summary>
        /// Camera rotation about Z in degrees. RrotZ and Rzzz are also overwritten by mouse drags,
        /// so whichever runs last sets the camera.
        /// </summary>
        public void ScrollBarOnValueChangedRotZ(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> args) {
            double sliderValue = args.NewValue;
            this.ss1.RrotZ = new System.Windows.Media.Media3D.AxisAngleRotation3D(new System.Windows.Media.Media3D.Vector3D(0, 0, 1), sliderValue);
            this.ss1.Rzzz = new System.Windows.Media.Media3D.RotateTransform3D(this.ss1.RrotZ);
            this.ss1.cam.Transform = this.ss1.Rzzz;
        }
        
        /// <summary>
        /// Every press records the start point for dragging. XButton1 closes the window. The right
        /// button toggles between floor view and the Untergeschoss view; in mesh view it only
        /// records the start point.
        /// </summary>
        public void MouseDownEv(object sender, System.Windows.Input.MouseEventArgs e) {
            this.isDownButton = true;
            this.ptMouseStart = e.GetPosition(this.ss1.viewport3d);
            if ((e.XButton1 == System.Windows.Input.MouseButtonState.Pressed)) {
                this.Close();
            }
            if ((e.RightButton == System.Windows.Input.MouseButtonState.Pressed)) {
                // Right click in the Untergeschoss view goes back to floor view with the same
                // steps as StockwerkOnClick, including the no-rebuild path after an animation.
                if ((this.ss1.isUntergeschoss == true)) {
                    if ((this.ss1.sValue == "X")) {
                        this.Close();
                    }
                    this.Title = ("Position " + this.ss1.sPos[1]);
                    System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation;
                    if ((this.wasAnimation == true)) {
                        myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.ss1.scaleX, this.ss1.scaleY, this.ss1.scaleZ);
                        this.ss1.geomod.Transform = myscaleTransformation;
                        this.ss1.spaceLines1.Transform = myscaleTransformation;
                        this.ss1.spaceLines3.Transform = myscaleTransformation;
                        this.wasAnimation = false;
                        this.ss1.isFloor = true;
                        this.ss1.isMesh = false;
                        this.ss1.isUntergeschoss = false;
                        return;
                    }
                    this.ss1.isFloor = true;
                    this.ss1.isMesh = false;
                    this.ss1.isUntergeschoss = false;
                    this.ss1.CreateSurface(this.zPos);
                    this.ss1.scaleX = this.scaleAll;
                    this.ss1.scaleY = this.scaleAll;
                    this.ss1.scaleZ = this.scaleAll;
                    myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAllAtStart, this.scaleAllAtStart, this.scaleAllAtStart);
                    this.ss1.geomod.Transform = myscaleTransformation;
                    this.ss1.spaceLines1.Transform = myscaleTransformation;
                    this.ss1.spaceLines2.Transform = myscaleTransformation;
                    this.ss1.spaceLines3.Transform = myscaleTransformation;
                    return;
                }
                // Right click in floor view opens the Untergeschoss view with the same steps as
                // UntergeschossOnClick, including the isBodenplatte guard.
                if ((this.ss1.isFloor == true)) {
                    if ((this.ss1.isBodenplatte == true)) {
                        return;
                    }
                    this.Title = ("Untergeschoss Position " + this.ss1.sPos[1]);
                    this.ss1.isFloor = true;
                    this.ss1.isUntergeschoss = true;
                    this.ss1.isMesh = false;
                    this.ss1.CreateSurface(this.zPos);
                    this.ss1.scaleX = this.scaleAll;
                    this.ss1.scaleY = this.scaleAll;
                    this.ss1.scaleZ = this.scaleAll;
                    System.Windows.Media.Media3D.ScaleTransform3D myscaleTransformation = new System.Windows.Media.Media3D.ScaleTransform3D(this.scaleAll, this.scaleAll, this.scaleAll);
                    this.ss1.geomod.Transform = myscaleTransformation;
                    this.ss1.spaceLines1.Transform = myscaleTransformation;
                    this.ss1.spaceLines2.Transform = myscaleTransformation;
                    this.ss1.spaceLines3.Transform = myscaleTransformation;
                }
            }
        }
        
        public void MouseUpEv(object sender, System.Windows.Input.MouseEventArgs e) {
            this.isDownButton = false;
        }
        
        /// <summary>
        /// While a button is held, each move event turns the camera by 2 degrees about the axis
        /// chosen by the held key. Without an axis key and outside uniform mode the angle and axis
        /// stay the same, but the rotation is still reapplied.
        /// </summary>
        public void MouseMoveEv(object sender, System.Windows.Input.MouseEventArgs e) {
            if ((this.isDownButton == true)) {
                System.Windows.Point mouseposition = e.GetPosition(this.ss1.viewport3d);
                double diff = (this.ptMouseStart.X - mouseposition.X);
                double diffh = (this.ptMouseStart.Y - mouseposition.Y);
                double dep = 100;
                // With X held, moving left or up lowers the angle and any other move raises it;
                // the axis becomes (1,0,0), or stays that way if w1 was already 1.
                if ((this.isXKey == true)) {
                    if (((this.ptMouseStart.X > mouseposition.X) 
                                || (this.ptMouseStart.Y > mouseposition.Y))) {
                        this._value = (this._value - (0.02 * dep));
                    }
                    else {
                        this._value = (this._value + (0.02 * dep));
                    }
                    if ((this.w1 == 0)) {
                        this.w1 = 1;
                    }
                    this.w2 = 0;
                    this.w3 = 0;
                }
                else {
                    // With Y or Z held only the horizontal direction counts: moving left lowers
                    // the angle and moving right or straight up or down raises it.
                    if ((this.isYKey == true)) {
                        if ((this.ptMouseStart.X > mouseposition.X)) {
                            this._value = (this._value - (0.02 * dep));
                        }
                        else {
                            this._value = (this._value + (0.02 * dep));
                        }
                        if ((this.w2 == 0)) {
                            this.w2 = 1;
                        }
                        this.w1 = 0;
                        this.w3 = 0;
                    }
                    else {
                        if ((this.isZKey == true)) {
                            if ((this.ptMouseStart.X > mouseposition.X)) {
                                this._value = (this._value - (0.02 * dep));
                            }
                            else {
                                this._value = (this._value + (0.02 * dep));
                            }
                            if ((this.w3 == 0)) {
                                this.w3 = 1;
                            }
                            this.w1 = 0;
                            this.w2 = 0;
                        }
                        else {
                            // In uniform mode the drag direction sets axis bits without clearing
                            // the others. Mostly horizontal with under 1 pixel vertical sets Z.
                            // Mostly vertical with under 50 pixels horizontal sets X. Equal
                            // movement under 50 pixels sets Y.
                            if ((this.bGlobal == true)) {
                                if (((System.Math.Abs(diff) > System.Math.Abs(diffh)) 
                                            && (System.Math.Abs(diffh) < 1))) {
                                    if ((this.ptMouseStart.X > mouseposition.X)) {
                                        this._value = (this._value - (0.02 * dep));
                                    }
                                    else {
                                        this._value = (this._value + (0.02 * dep));
                                    }
                                    if ((this.w3 == 0)) {
                                        this.w3 = 1;
                                    }
                                }
                                if (((System.Math.Abs(diffh) > System.Math.Abs(diff)) 
                                            && (System.Math.Abs(diff) < 50))) {
                                    if ((this.ptMouseStart.Y > mouseposition.Y)) {
                                        this._value = (this._value - (0.02 * dep));
                                    }
                                    else {
                                        this._value = (this._value + (0.02 * dep));
                                    }
                                    if ((this.w1 == 0)) {
                                        this.w1 = 1;
                                    }
                                }
                                if (((System.Math.Abs(diffh) == System.Math.Abs(diff)) 
                                            && (System.Math.Abs(diff) < 50))) {
                                    if ((this.ptMouseStart.Y > mouseposition.Y)) {
                                        this._value = (this._value - (0.02 * dep));
                                    }
                                    else {
                                        this._value = (this._value + (0.02 * dep));
                                    }
                                    if ((this.w2 == 0)) {
                                        this.w2 = 1;
                                    }
                                }
                            }
                        }
                    }
                }
                // Storing this position makes the next event compare against it, so the 2-degree
                // step happens once per move event.
                this.ptMouseStart = e.GetPosition(this.ss1.viewport3d);
                // The drag rotation replaces the camera transform, including any rotation set by
                // the camera sliders.
                this.ss1.RrotZ = new System.Windows.Media.Media3D.AxisAngleRotation3D(new System.Windows.Media.Media3D.Vector3D(this.w1, this.w2, this.w3), this._value);
                this.ss1.Rzzz = new System.Windows.Media.Media3D.RotateTransform3D(this.ss1.RrotZ);
                this.ss1.cam.Transform = this.ss1.Rzzz;
            }
        }
    }
}

#pragma warning restore 1591
