/*
 * Edits the width, height and a two-byte mode flag stored in a binary Option.mco file. At
 * initialization the window fills the resolution list and loads the file from a ressystem folder
 * under the current directory. Read keeps the bytes before and after the two dimensions so that
 * Write can rebuild the file around the newly chosen values. Save deletes and rewrites the file,
 * then reads it again so the labels and the confirmation message show what is now on disk. The
 * remaining handlers swap button images on hover and minimize the window or end the process.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Resolution_Editor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Order matters: the list is filled before any save can read the selection, and
        /// IsArgumentStartup is set before OpenFile so that a failed first read ends the process
        /// instead of leaving an empty editor.
        /// </summary>
        private void Window_Initialized(object Sender, EventArgs Args)
        {
            AddResolutions();
            IsArgumentStartup = true;
            OpenPath = Environment.CurrentDirectory + "/ressystem/Option.mco";
            OpenFile();
        }

        #region Variable
        string Mode = string.Empty;
        /// <summary>
        /// Bytes 0 to 38 of the file, kept as read so Write can reproduce them unchanged.
        /// </summary>
        byte[] PadFront = new byte[0];
        int FileHeight = 0;
        int FileWidth = 0;
        /// <summary>
        /// Bytes 47 to 55 as read; the first two of them are the mode flag, which Write overwrites
        /// after writing this array.
        /// </summary>
        byte[] PadBack = new byte[0];
        /// <summary>
        /// True only until the first successful read; while it is set, a read failure exits the
        /// process.
        /// </summary>
        bool IsArgumentStartup = false;
        /// <summary>
        /// Gates Save; set by OpenFile and cleared when a read fails.
        /// </summary>
        bool IsOpen = false;
        string OpenPath = string.Empty;
        #endregion
        #region Event
        public MainWindow()
        {
            InitializeComponent();
        }
        #region Main
        /// <summary>
        /// Each resolution appears plain and with a "(Wide)" suffix. Write parses these strings, so
        /// new entries must keep the "WxH" form with an optional space-separated suffix. Selecting
        /// index 0 means SelectedItem is set when Write runs.
        /// </summary>
        private void AddResolutions()
        {
            Resolutions.Items.Clear();
            Resolutions.Items.Add("1024x768");
            Resolutions.Items.Add("1024x768 (Wide)");
            Resolutions.Items.Add("1152x864");
            Resolutions.Items.Add("1152x864 (Wide)");
            Resolutions.Items.Add("1280x720");
            Resolutions.Items.Add("1280x720 (Wide)");
            Resolutions.Items.Add("1280x768");
            Resolutions.Items.Add("1280x768 (Wide)");
            Resolutions.Items.Add("1280x800");
            Resolutions.Items.Add("1280x800 (Wide)");
            Resolutions.Items.Add("1280x960");
            Resolutions.Items.Add("1280x960 (Wide)");
            Resolutions.Items.Add("1280x1024");
            Resolutions.Items.Add("1280x1024 (Wide)");
            Resolutions.Items.Add("1360x768");
            Resolutions.Items.Add("1360x768 (Wide)");
            Resolutions.Items.Add("1366x768");
            Resolutions.Items.Add("1366x768 (Wide)");
            Resolutions.Items.Add("1600x900");
            Resolutions.Items.Add("1600x900 (Wide)");
            Resolutions.Items.Add("1600x900");
            Resolutions.Items.Add("1600x900 (Wide)");
            Resolutions.Items.Add("1600x1024");
            Resolutions.Items.Add("1600x1024 (Wide)");
            Resolutions.Items.Add("1680x1050");
            Resolutions.Items.Add("1680x1050 (Wide)");
            Resolutions.Items.Add("1920x1080");
            Resolutions.Items.Add("1920x1080 (Wide)");
            Resolutions.SelectedIndex = 0;
        }
        /// <summary>
        /// Rebuilds the file as PadFront, then width and height as 4-byte unsigned values, then
        /// PadBack, and finally rewrites the mode flag. For "1280x720 (Wide)" the space split gives
        /// "1280x720" and the 'x' split gives "1280" and "720", so 1280 lands at offset 39, 720 at
        /// offset 43, and the flag is 1, which Read reports as "Full Screen".
        /// </summary>
        private void Write()
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(OpenPath)))
            {
                string[] FirstSplit = Convert.ToString(Resolutions.SelectedItem).Split(' ');
                string[] MinorSplit = FirstSplit[0].Split('x');
                writer.Write(PadFront);
                writer.Write(Convert.ToUInt32(MinorSplit[0]));
                writer.Write(Convert.ToUInt32(MinorSplit[1]));
                writer.Write(PadBack);
                // 39 + 4 + 4 = 47, so this seeks back to the start of PadBack; the flag replaces
                // its first two bytes instead of extending the file.
                writer.BaseStream.Seek(47, SeekOrigin.Begin);
                if (Convert.ToString(Resolutions.SelectedItem).Contains("(Wide)"))
                {
                    writer.Write((Int16)1);
                }
                else
                {
                    writer.Write((Int16)0);
                }
            }
        }
        /// <summary>
        /// Expects 39 leading bytes, the width at offset 39 and the height at 43 as little-endian
        /// 32-bit integers, and a 16-bit mode flag at offset 47 that also lies inside the 9 bytes
        /// kept as PadBack. Any exception, such as a missing file or one too short for the
        /// integers, falls to the catch block.
        /// </summary>
        private void Read()
        {
            try
            {
                using (BinaryReader reader = new BinaryReader(File.Open(OpenPath, FileMode.Open)))
                {
                    PadFront = reader.ReadBytes(39);
                    FileWidth = reader.ReadInt32();
                    FileHeight = reader.ReadInt32();
                    PadBack = reader.ReadBytes(9);
                    // Rewinds over the first two PadBack bytes to read them as the flag; zero
                    // means windowed and any other value full screen.
                    reader.BaseStream.Seek(47, SeekOrigin.Begin);
                    Int16 Result = reader.ReadInt16();
                    if (Result == 0)
                    {
                        Mode = "Window";
                    }
                    else
                    {
                        Mode = "Full Screen";
                    }
                    CurrentHeight_Value.Content = Convert.ToString(FileHeight);
                    CurrentWidth_Value.Content = Convert.ToString(FileWidth);
                    CurrentMode_Value.Content = Mode;
                }
                // Once a read succeeds, later failures, such as the re-read after a save, no
                // longer exit the process.
                if (IsArgumentStartup)
                {
                    IsArgumentStartup = false;
                }
            }
            catch
            {
                App.Message("This File Cannot Be Read!");
                // During the initial load a failed read terminates the application with code 0;
                // afterwards it only marks the file closed so Save refuses to write.
                if (IsArgumentStartup)
                {
                    Environment.Exit(0);
                }
                else
                {
                    IsOpen = false;
                    CurrentMode_Value.Content = "Unknown";
                    CurrentHeight_Value.Content = "Unknown";
                    CurrentWidth_Value.Content = "Unknown";
                }
            }
        }
        private void OpenFile()
        {
            // Set before Read so that Read can clear it again on failure.
            IsOpen = true;
            Read();
        }
        #endregion
        #region Resource
        /// <summary>
        /// Loads a PNG packaged under Resources by relative URI and wraps the decoded frame in a
        /// brush; the handlers pass a base name such as "Save" or its hover variant "HSave".
        /// </summary>
        private ImageBrush ResourceBrush(string RName)
        {
            Uri uri = new Uri(string.Format("Resources/{0}.png", RName), UriKind.Relative);
            System.Windows.Resources.StreamResourceInfo info = Application.GetResourceStream(uri);
            BitmapFrame frame = BitmapFrame.Create(info.Stream);
            ImageBrush brush = new ImageBrush();
            brush.ImageSource = frame;
            return brush;
        }
        #endregion
        #region Buttons
        private void Save_MouseEnter(object Sender, MouseEventArgs Args)
        {
            // Queued on the dispatcher, so the background changes after this handler returns
            // rather than immediately.
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                Save.Background = ResourceBrush("HSave");
            }));
        }
        private void Save_MouseLeave(object Sender, MouseEventArgs Args)
        {
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                Save.Background = ResourceBrush("Save");
            }));
        }
        private void Save_MouseLeftButtonUp(object Sender, MouseButtonEventArgs Args)
        {
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                // Re-applies the hover image after the click.
                Save.Background = ResourceBrush("HSave");
            }));
            if (!IsOpen) 
            {
                App.Message("Please Open Option.mco!");
            }
            else
            {
                try
                {
                    // Delete, Write and the re-read run in this order inside one try, so a failure
                    // in any of them is reported by the single message below.
                    File.Delete(OpenPath);
                    Write();
                    // Re-reading refreshes the labels from disk, so the message shows the values
                    // actually stored rather than the list selection.
                    OpenFile();
                    App.Message("Mco Saved{0}Path -> {1}{0}Mode -> {2}{0}Height -> {3}{0}Width -> {4}", Environment.NewLine, OpenPath, CurrentMode_Value.Content, CurrentHeight_Value.Content, CurrentWidth_Value.Content);
                }
                catch
                {
                    App.Message("Could not save Mco file.");
                }
            }
        }
        private void Exit_MouseEnter(object Sender, MouseEventArgs Args)
        {
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                Exit.Background = ResourceBrush("HExit");
            }));
        }
        private void Exit_MouseLeave(object Sender, MouseEventArgs Args)
        {
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                Exit.Background = ResourceBrush("Exit");
            }));
        }
        private void Exit_MouseLeftButtonUp(object Sender, MouseButtonEventArgs Args)
        {
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                Exit.Background = ResourceBrush("HExit");
            }));
            // Ends the whole process at once with exit code -1 rather than closing the window
            // normally.
            Environment.Exit(-1);
        }
        private void Minimize_MouseEnter(object Sender, MouseEventArgs Args)
        {
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                Minimize.Background = ResourceBrush("HMinimize");
            }));
        }
        private void Minimize_MouseLeave(object Sender, MouseEventArgs Args)
        {
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                Minimize.Background = ResourceBrush("Minimize");
            }));
        }
        private void Minimize_MouseLeftButtonUp(object Sender, MouseButtonEventArgs Args)
        {
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                Minimize.Background = ResourceBrush("HMinimize");
            }));
            // Minimizes this window only; the process keeps running.
            WindowState = WindowState.Minimized;
        }
        #endregion
        #endregion
    }
}
