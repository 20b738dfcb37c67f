/*
 * Runs the main window of a tray-resident YouTube downloader. It watches the Windows clipboard
 * through the clipboard viewer chain, and when copied or typed text looks like a YouTube watch
 * link, it resolves the highest-resolution MP4 stream and downloads it into the save folder.
 * Settings for the save folder, language, clipboard watching and startup come from the registry
 * through RegistryTools before the language file labels the controls. Each download is an entry in
 * the items collection bound to the list view, with its own web client whose progress and
 * completion events update the entry and finally remove it. Closing only hides the window unless
 * cmClose_Click has set needClose, in which case the window leaves the clipboard chain, disposes
 * the tray icon and cancels downloads.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using System.ComponentModel;
using H.NotifyIcon;
using System.Windows.Media.Imaging;
using System.Security.Principal;
using System.Text;
using System.Linq;
using YoutubeProject.Splash;
using YoutubeProject.Messages;
using Microsoft.Win32;
using YoutubeProject.youtube;
using YoutubeProject;
namespace YoutubeProject {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        #region Variables

        /// <summary>
        /// Global definition to add the handle to the Pinvoke help funcs.
        /// </summary>
        private const int WM_DRAWCLIPBOARD = 0x0308;
        /// <summary>
        /// Win32 message sent to the windows in the clipboard viewer chain when a viewer joins or
        /// leaves. Together with WM_DRAWCLIPBOARD above, these are the two messages hwndSourceHook
        /// handles.
        /// </summary>
        private const int WM_CHANGECBCHAIN = 0x030D;

        /// <summary>
        /// Used to detect if user is closing the app.
        /// </summary>
        private bool needClose = false;

        /// <summary>
        /// Status for StartUp settings.
        /// </summary>
        private bool runAtStartUp = true;

        /// <summary>
        /// List where lies all the downloads and youtube files to convert.
        /// </summary>
        private ObservableCollection<YoutubeItem> items = new ObservableCollection<YoutubeItem>();

        /// <summary>
        /// Default path to save all files.
        /// </summary>
        private string saveTo = string.Empty;

        /// <summary>
        /// Default tools to deal with windows registry.
        /// </summary>
        private RegistryTools regTools = new RegistryTools();

        /// <summary>
        /// Default language to be show on the app.
        /// </summary>
        private string language = "english";

        /// <summary>
        /// When false, clipboard changes are ignored. It is set from the "Clipboard" registry value
        /// at startup and again after the settings dialog closes.
        /// </summary>
        private bool readClipboard = true;
        /// <summary>
        /// Next window in the clipboard viewer chain, as returned by SetClipboardViewer. Messages
        /// are forwarded to it, and it is replaced when WM_CHANGECBCHAIN reports that it left. Zero
        /// means this window is the last viewer.
        /// </summary>
        private IntPtr viewerHandle = IntPtr.Zero;
        /// <summary>
        /// This window's own HWND, kept so the window can leave the chain later with
        /// ChangeClipboardChain.
        /// </summary>
        private IntPtr installedHandle = IntPtr.Zero;

        //Taskbar icon
        TaskbarIcon tb;
        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here. tb is fetched before LoadSettings, which reads its context menu, and
        /// settings are loaded before LoadLanguage so that the stored language is the one applied.
        /// </summary>
        public MainWindow() {
            InitializeComponent();
            //Find the TaskbarIcon for closing it later
            tb = (TaskbarIcon)this.FindResource("MyNotifyIcon");
            // A resource never joins the visual tree, so the icon is put in the tray here.
            tb.ForceCreate(false);
            //Start downloads list
            this.listViewDownloads.ItemsSource = items;
            // Folder of the application assembly, with a trailing backslash so file names can be
            // appended directly.
            String programPath = System.IO.Path.GetDirectoryName(Application.ResourceAssembly.Location) + "\\";
            // When reading AutoUpdate fails, either through a null value whose ToString throws or
            // through an exception from Read, the catch starts the updater with "true" appended in
            // place of the stored flag.
            try {
                //Lauch Update app to check for new update
                Process.Start(programPath+"UpdateApp.exe", "\"Renvovo YouTube to iPhone Converter\" \"3\" \"" + "2.1.0" + "\" \"" + "vendor.example" + "\" " + "\"false\"" + regTools.Read("AutoUpdate").ToString().ToLower());        
        } catch (Exception){
                Process.Start(programPath + "UpdateApp.exe", "\"Renvovo YouTube to iPhone Converter\" \"3\" \"" + "2.1.0" + "\" \"" + "vendor.example" + "\" " + "\"false\"" +"true");
            }
            this.Width = 530;

            //Load settings
            this.LoadSettings();
            //Load languages
            this.LoadLanguage(this.language);

            //Check if its already registered and disable try and buy posibilities
            Registration registration = new Registration();
            // A missing key becomes the empty string, so IsValid receives a string rather than
            // null.
            String key = regTools.Read("key")!=null ? regTools.Read("key").ToString() : "";
            // The registration dialog is modal, so construction waits for it. GlobalClass.isTrial
            // is cleared only when the stored key passes IsValid.
            if (!registration.IsValid(key)) {
                registration.ShowDialog();
            } else
                GlobalClass.isTrial = false;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Reads the persisted settings into fields. Each value has its own fallback, so one bad
        /// value does not stop the others from loading.
        /// </summary>
        private void LoadSettings() {
            try {
                // A missing or unreadable SaveTo value falls back to the My Documents path from
                // RegistryTools.
                this.saveTo = regTools.Read("SaveTo").ToString();
            } catch (Exception) {
                this.saveTo = regTools.GetMyDocs();
            }
            try {
                // If this read fails, language keeps its initial value "english".
                this.language = regTools.Read("Language").ToString();
            } catch {
            }
            this.runAtStartUp = regTools.RunAtStartUpStatus();
            // The startup item is found by its header text, so its check mark follows the registry
            // only while that header is exactly "Run at StartUp".
            foreach (MenuItem item in this.tb.ContextMenu.Items) {
                if (item.Header.ToString() == "Run at StartUp")
                {
                    item.IsChecked = this.runAtStartUp;
                }
            }
           
            try {
                // Convert.ToBoolean accepts "True" or "False" in any case. Any other text throws,
                // and readClipboard keeps its initial value of true.
                readClipboard = Convert.ToBoolean(regTools.Read("Clipboard").ToString());
            } catch {
            }
            
        }

         #endregion

        #region Events

        /// <summary>
        /// The HWND exists only once the source is initialized, which is why joining the clipboard
        /// chain happens here rather than in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e){
            base.OnSourceInitialized(e);
            //Clipboard view handling...Get the windows handle to help setup of a clipboard viewer.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            //If we cant find it, then just ignore the msgs
            if(source != null) {
                // SetClipboardViewer returns the window that headed the chain before this one
                // joined. It is stored in viewerHandle so that notifications can be passed on to
                // it.
                this.installedHandle = source.Handle;

                //Now register this form to recieve the callbacks
                this.viewerHandle = SetClipboardViewer(this.installedHandle);

                //Now add our handler to the processing so we can do the magic
                source.AddHook(hwndSourceHook);
            }
        }

        /// <summary>
        /// Runs on the UI thread for every window message. It always returns zero and never sets
        /// handled, so WPF still processes each message itself.
        /// </summary>
        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
            switch (msg) {
                //Handle Draw Clipboard
                case WM_DRAWCLIPBOARD:
                    OnClipboardChanged(new EventArgs());

                    // Each viewer must forward WM_DRAWCLIPBOARD to the next one; otherwise viewers
                    // registered earlier stop hearing about clipboard changes.
                    if (this.viewerHandle != IntPtr.Zero){
                        SendMessage(this.viewerHandle, msg, wParam, lParam);
                    }
                    break;

                //handle the ChangeChain Clipboard - basically when others register and we need to adjust appropriately.
                case WM_CHANGECBCHAIN:
                    //re-register the 'next' handle only when the window leaving (wParam) is our next one.
                    if (wParam == this.viewerHandle) {
                        // The departing window's successor (lParam) becomes this window's next
                        // viewer, and the message goes no further.
                        this.viewerHandle = lParam;
                    }
                    //otherwise call the viewer if needed to pass up the call.
                    else if (this.viewerHandle != IntPtr.Zero){
                        // The next viewer receives the same message so the rest of the chain is
                        // updated too.
                        SendMessage(this.viewerHandle, msg, wParam, lParam);
                    }
                    break;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Offers a download when the clipboard holds a YouTube watch link and clipboard watching
        /// is on. Any exception is swallowed so a single change cannot break message handling,
        /// including the one thrown when another process holds the clipboard open.
        /// </summary>
        private void OnClipboardChanged(EventArgs clipChange) {
            try {
                if (Clipboard.ContainsData(DataFormats.Text) && this.readClipboard) {
                    string url = (string)Clipboard.GetData(DataFormats.Text);
                    int checkForWeb = -1;

                    try {
                        // IndexOf on a null string throws; checkForWeb then stays -1 and the text
                        // is rejected.
                        checkForWeb = url.IndexOf("youtube.com");
                    } catch {
                    }
                    if (checkForWeb >= 0 && checkForWeb >= 11 && url.Contains(@"watch?v=")) {
                        // The DownloadFile dialog is modal, and the URL is added only when its
                        // downloadFile flag is set.
                        DownloadFile file = new DownloadFile(); file.ShowDialog();
                        if (file.downloadFile) {
                            AddYoutubeFile(url);
                        }
                    }
                }
            } catch {
            }

        }

        /// <summary>
        /// Only on a real exit (needClose) does the window remove itself from the clipboard chain,
        /// naming viewerHandle as its successor, and dispose the tray icon. A non-zero last Win32
        /// error then keeps the window open. base.OnClosing raises the Closing event afterwards,
        /// carrying the Cancel value set here.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            if (needClose) {
                ChangeClipboardChain(this.installedHandle, this.viewerHandle);
                int err = Marshal.GetLastWin32Error();
                tb.Dispose();
                e.Cancel = (err != 0);
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Clean up the Windows handles        
        /// </summary>
        protected override void OnClosed(EventArgs e) {
            // Zero marks both handles as unused; hwndSourceHook treats a zero viewerHandle as the
            // end of the chain.
            this.viewerHandle = IntPtr.Zero;
            this.installedHandle = IntPtr.Zero;
            base.OnClosed(e);
        }

        /// <summary>
        /// Just basic arg wrapper calls for the Pinvoke
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr SetClipboardViewer(IntPtr hWnd);

        /// <summary>
        /// Removes hWnd from the chain. hWndNext is the window that followed it, which the
        /// remaining viewers need in order to relink.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int ChangeClipboardChain(IntPtr hWnd, IntPtr hWndNext);

        /// <summary>
        /// A synchronous send, so each forwarded message is handled by the next viewer before the
        /// hook returns.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);   
   
        /// <summary>
        /// When the main windows gets close it will cancel downloads and exit from app.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e) {
            // Without needClose, closing becomes hiding: the app keeps running in the tray with
            // its downloads and clipboard watching still active.
            if (!needClose) {
                e.Cancel = true;
                this.Visibility = Visibility.Hidden;
            }
            else { 
                // On a real exit, CancelAsync requests cancellation of every listed download
                // before the close proceeds.
                foreach (YoutubeItem item in items)
                    item.Client.CancelAsync();
                e.Cancel = false;
            }
        }

        private void cmRunAtStartUp_Click(object sender, RoutedEventArgs e) {
            // The field is toggled first, and then the new state is written to the registry
            // through RunAtStartUp.
            runAtStartUp = !runAtStartUp;
            RunAtStartUp(runAtStartUp);
        }

        private void cmShow_Click(object sender, RoutedEventArgs e) {
            // Brings back a window that Window_Closing hid.
            this.Visibility = System.Windows.Visibility.Visible;
        }

        private void cmClose_Click(object sender, RoutedEventArgs e) {
            // needClose must be set before Close so that OnClosing and Window_Closing take the
            // exit path instead of hiding.
            needClose = true;
            this.Close();
        }

        private void imgDelete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (MessageBox.Show("Are you sure you want to remove this file?",
                "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
                try {
                    // Cancels the selected download; its completion handler then deletes the
                    // partial file and removes the entry. With nothing selected, SelectedIndex is
                    // -1, ElementAt throws and the catch ignores it.
                    items.ElementAt<YoutubeItem>(listViewDownloads.SelectedIndex).Client.CancelAsync();
                } catch {
                }
            }
        }

        /// <summary>
        /// Start app with the Windows startup registry.
        /// </summary>
        /// <param name="runAtStartUp"></param>
        private void RunAtStartUp(bool runAtStartUp) {
            if (runAtStartUp) regTools.AddRunAtStartUp();
            else regTools.DeleteRunAtStartUp();
        }

        /// <summary>
        /// Test if youtube file already exist on the the downloads list if not then start download.
        /// </summary>
        /// <param name="url">Url of youtube file to convert.</param>
        private void AddYoutubeFile(string url) {
            #region var
            YoutubeItem yItem = null;
            try {
                // First throws when no entry has this BasicURL, leaving yItem null. A null here
                // therefore means the URL is not yet in the list.
                yItem = items.First<YoutubeItem>(info => info.BasicURL == url);
            } catch {
            }
            #endregion
            if (yItem==null) {
                // In trial mode, a new download is refused while any entry is listed. Entries
                // leave the list when their download completes, fails or is cancelled.
                if (GlobalClass.isTrial && items.Count>0) {
                    MessageBox.Show("The trial version you are using only allows one download at a time; if you want to enjoy multiple simultaneous downloads, upgrade to the Pro version.", "Renvovo YouTube to iPhone Converter", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // The how-to text over the empty list is hidden as soon as a download is accepted.
                this.textBlockHowTo.Visibility = System.Windows.Visibility.Hidden;

                #region Load download operation
                BackgroundWorker bw = new BackgroundWorker();
                // The splash stays up while DoWork resolves the stream off the UI thread.
                // RunWorkerCompleted closes it whether DoWork succeeded or threw.
                Splasher.Splash = new YoutubeProject.Splash.SplashScreen();
                Splasher.ShowSplash();
                bw.DoWork += delegate(object s, DoWorkEventArgs o) {
                    // The network lookup of the available streams runs on the worker thread so the
                    // window keeps responding.
                    IEnumerable<VideoInfo> downloadUrls = DownloadUrlResolver.GetDownloadUrls(url);
                    // Picks the MP4 with the highest resolution. First throws when the video has
                    // no MP4 stream; the exception ends DoWork and goes to RunWorkerCompleted,
                    // which closes the splash and shows the error, so nothing is added.
                    VideoInfo video = downloadUrls.Where(info => info.VideoType == VideoType.Mp4)
                        .OrderByDescending(info => info.Resolution).First();
                    
                    // The title becomes the file name, so characters that are illegal in file
                    // names are replaced first.
                    video.Title = ToFileName(video.Title);
                    
                    // File checks, dialogs, the web client and the bound ObservableCollection are
                    // used on the UI thread. Invoke is synchronous, so the worker, and with it the
                    // splash, waits until this step finishes, including any FileAlreadyExists
                    // dialog.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate() {
                        CheckFromFolder();
                        // CheckFromFile may change video.Title. The YoutubeItem, the target path
                        // and the completion popup are all built afterwards from that same object,
                        // so they agree on the final name. A false result adds nothing.
                        bool ok = CheckFromFile(ref video);

                        if (ok) {
                            // The client carries the page URL, which the completion handler uses
                            // to find this client's entry again.
                            YoutubeProject.youtube.MyWebClient client = new YoutubeProject.youtube.MyWebClient(url);
                            #region Youtube create object definition
                            YoutubeItem youtubeItem = new YoutubeItem(video.Title, video.DownloadUrl, "Preparing", client,url,video.VideoExtension);
                            #endregion

                            #region Add to download list
                            client.DownloadFileCompleted += (object s1, AsyncCompletedEventArgs e) => {
                                // The entry is looked up by the sender's basicURL rather than
                                // taken from the enclosing scope. The duplicate check in
                                // AddYoutubeFile allows at most one entry per URL.
                                YoutubeItem youtubeRemovingItem = items.First<YoutubeItem>(info => info.BasicURL == ((YoutubeProject.youtube.MyWebClient)s1).basicURL);
                                if (e.Cancelled || e.Error != null) {
                                    // A cancelled or failed download leaves a partial file, which
                                    // is deleted; its path is built the same way as the target
                                    // passed to DownloadFileAsync.
                                    File.Delete(this.saveTo + youtubeRemovingItem.Name + youtubeRemovingItem.Extension);
                                    // Only failures show a message; a cancel by the user is
                                    // silent.
                                    if (!e.Cancelled) MessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                else {
                                    // On success, the tray icon shows a custom balloon naming the
                                    // file and folder for 10000 ms.
                                    PopUpWindowNotification popup = new PopUpWindowNotification(video.Title, this.saveTo);
                                    this.tb.ShowCustomBalloon(popup, System.Windows.Controls.Primitives.PopupAnimation.Slide, 10000);
                                }
                                // Removal happens on success, failure and cancel; the how-to text
                                // returns once the list is empty.
                                items.Remove(youtubeRemovingItem);
                                if (items.Count <= 0) { this.textBlockHowTo.Visibility = System.Windows.Visibility.Visible; }
                            };

                            #region Progress changed
                            client.DownloadProgressChanged+=(object s1, System.Net.DownloadProgressChangedEventArgs e)=>{
                                // Example: 5,242,880 of 10,485,760 bytes gives 50, shown as "50%".
                                // A value of 49.9 is truncated to "49%", so 100% appears only once
                                // every byte has arrived.
                                double bytesIn = double.Parse(e.BytesReceived.ToString());
                                double totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
                                double percentage = bytesIn / totalBytes * 100;
                                youtubeItem.Progress = Math.Truncate(percentage).ToString() + "%";
                            };

                            #endregion

                            // The entry is added before the download starts, so the progress and
                            // completion events always find it in the list.
                            items.Add(youtubeItem);
                            #endregion

                            #region Start download
                            // The target path is saveTo, then the title, then the extension,
                            // joined by plain concatenation. saveTo must therefore end with a path
                            // separator, which imgSettings_MouseLeftButtonUp appends.
                            client.DownloadFileAsync(new Uri(video.DownloadUrl), this.saveTo +
                                video.Title + video.VideoExtension);
                            #endregion
                        }
                    }));
                };
             
                bw.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs o) {
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                        delegate() {
                            Splasher.CloseSplash();
                            // o.Error holds any exception from DoWork, such as the one thrown when
                            // no MP4 stream is found. It is shown only after the splash closes.
                            if (o.Error != null) MessageBox.Show(o.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }));
                };
                bw.RunWorkerAsync();
                #endregion

               
            }
            else {
                // A URL that is already listed is refused, so it is not downloaded twice.
                MessageBox.Show("File already exist on list!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Test if file already exist in folder (file is munually copy to folder by user).
        /// </summary>
        /// <param name="item">YouTube Item to be included in item list.</param>
        /// <returns>Item can be include in to download list.</returns>
        private bool CheckFromFile(ref VideoInfo item) {
            // Returns true when the download may write to saveTo + Title + extension. Example:
            // with "Song.mp4" present, the user may replace it (true), cancel (false) or type
            // "Song 2". If "Song 2" is also taken, the dialog reopens; typing "Song 3", which is
            // free, returns true with Title set to "Song 3".
            if (File.Exists(this.saveTo + item.Title + item.VideoExtension)) {
                FileAlreadyExists fileNamed = new FileAlreadyExists(item.Title);
                fileNamed.ShowDialog();
                // A false doModification means the first dialog was dismissed without a choice, so
                // nothing is downloaded.
                if (fileNamed.doModification) {
                    if (fileNamed.replace) return true;
                    // Repeats for each typed name that is still taken. Cancelling a reopened
                    // dialog ends the loop with false, and choosing replace returns true.
                    while (fileNamed.doModification) {
                        if (!fileNamed.replace) {
                            // Typed names pass through ToFileName just like the original title.
                            item.Title = ToFileName(fileNamed.NameFile);
                        }
                        else return true;
                        if (File.Exists(this.saveTo + item.Title + item.VideoExtension)) {
                            item.Title = ToFileName(fileNamed.NameFile);
                            fileNamed = new FileAlreadyExists(item.Title);
                            fileNamed.ShowDialog();
                        }
                        else return true;
                    }
                    return false;
                }
                else {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Replace characters that are not allowed in a file name.
        /// </summary>
        private static string ToFileName(string name) {
            // Null input becomes an empty string instead of throwing.
            if (name == null) return string.Empty;
            char[] invalid = System.IO.Path.GetInvalidFileNameChars();
            StringBuilder sb = new StringBuilder(name.Length);
            foreach (char c in name) {
                // Each invalid character is replaced one for one, so the length is kept: "AC/DC:
                // Live?" becomes "AC_DC_ Live_".
                sb.Append(Array.IndexOf(invalid, c) >= 0 ? '_' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Create folder if this doesnt exist.
        /// </summary>
        private void CheckFromFolder() {
            // CreateDirectory also makes any missing parent folders, so a nested save path can be
            // created in one call.
            if (!Directory.Exists(this.saveTo)) {
                Directory.CreateDirectory(this.saveTo);
            }
        }

        /// <summary>
        /// Load xml file language to change all the words in app.
        /// </summary>
        /// <param name="language">Language selected by the user.</param>
        private void LoadLanguage(string language) {
            XmlDocument doc = new XmlDocument();
            // A null XmlResolver stops the document from fetching external DTDs or entities that
            // the file refers to.
            doc.XmlResolver = null;
            // Language files are found under the app data folder as lang\<language>.xml, for
            // example lang\english.xml for the default language.
            string xmlFileName = this.regTools.GetMyAppData();
            try {
                // The first attempt lets XmlDocument detect the encoding from the file itself.
                doc.Load(xmlFileName+"lang\\"+language+".xml");
            }
            catch (Exception) {
                // Second attempt reads the file as ISO-8859-1 text; if this fails too, the error
                // is shown and the labels keep their text.
                try {
                    Encoding to = Encoding.GetEncoding("iso-8859-1");
                    using (StreamReader sr = new StreamReader(this.regTools.GetMyAppData() + "lang/" + language + ".xml", to)) {
                        string contents = sr.ReadToEnd();
                        doc.LoadXml(contents);
                    }
                }catch (Exception ex)
                { MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error); return; }
               
               
            }
            // Each lookup takes the first matching element. If a tag is absent, nodes[0] is null
            // and reading InnerText throws, leaving later controls with their previous text.
            XmlNodeList nodes = doc.GetElementsByTagName("imgOpenFolder");
            this.imgOpenFolder.ToolTip = nodes[0].InnerText;

            nodes = doc.GetElementsByTagName("settings");
            this.imgSettings.ToolTip = nodes[0].InnerText;

            nodes = doc.GetElementsByTagName("imgHelp");
            this.imgHelp.ToolTip = nodes[0].InnerText;

            nodes = doc.GetElementsByTagName("imgDownload");
            this.imgDownload.ToolTip = nodes[0].InnerText;

            nodes = doc.GetElementsByTagName("labelFollow");
            // A single labelFollow text prefixes all four social-site tooltips, with the site name
            // appended to each.
            this.imgFacebook.ToolTip = nodes[0].InnerText + " Facebook"; this.imgTwitter.ToolTip = nodes[0].InnerText + " Twitter";
            this.imgGooglePlus.ToolTip = nodes[0].InnerText + " GooglePlus"; this.imgYoutube.ToolTip = nodes[0].InnerText + " Youtube";


            nodes = doc.GetElementsByTagName("imgAbout");
            this.imgContactUS.ToolTip = nodes[0].InnerText;

            nodes = doc.GetElementsByTagName("labelListView");
            // The how-to block is built from five entries separated by blank lines; the last entry
            // has no trailing newlines.
            this.textBlockHowTo.Text = nodes[0].InnerText + Environment.NewLine + Environment.NewLine;

            nodes = doc.GetElementsByTagName("labelListView1");
            this.textBlockHowTo.Text += nodes[0].InnerText + Environment.NewLine + Environment.NewLine;

            nodes = doc.GetElementsByTagName("labelListView2");
            this.textBlockHowTo.Text += nodes[0].InnerText + Environment.NewLine + Environment.NewLine;

            nodes = doc.GetElementsByTagName("labelListView3");
            this.textBlockHowTo.Text += nodes[0].InnerText + Environment.NewLine + Environment.NewLine;

            nodes = doc.GetElementsByTagName("labelListView4");
            this.textBlockHowTo.Text += nodes[0].InnerText;


        }
        #endregion
        #region Image Events

        private void imgOpenFolder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            try {
                // Starting a folder path opens it in the shell. Failures, such as a missing
                // folder, are ignored.
                Process.Start(this.saveTo);
            }
            catch {
            }
        }

        private void imgSettings_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            SettingsWindow settings = new SettingsWindow();
            settings.ShowDialog();
            // SettingsWindow is modal, so SavePath is read back only after it closes. A backslash
            // is added because file paths are formed by concatenation: "D:\Media" becomes
            // "D:\Media\", giving "D:\Media\Song.mp4".
            this.saveTo = settings.SavePath + "\\";
            // The chosen language is stored in the field and applied at once.
            this.LoadLanguage(this.language = settings.language);
            try {
                // Convert.ToBoolean on a null object gives false, so here a missing Clipboard
                // value turns watching off, whereas LoadSettings leaves it on.
                readClipboard = Convert.ToBoolean(this.regTools.Read("Clipboard"));
            } catch { }
        }

        private void imgHelp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Help is one compiled help file per language in the app data folder, for example
                // help_english.chm. If it cannot be started, the user sees "File not found!".
                String helpPath = this.regTools.GetMyAppData() + "help_" + language + ".chm";
                    Process.Start(helpPath);
            }
            catch (Exception) {
                MessageBox.Show("File not found!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void imgDownload_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // Uses the same YouTube-link test as OnClipboardChanged, but a typed URL is added
            // without the DownloadFile prompt. Text that fails the test is ignored without a
            // message.
            string url = this.textBoxURL.Text;
            int checkForWeb = -1;

            try {
                checkForWeb = url.IndexOf("youtube.com");
            }
            catch {
            }
            if (checkForWeb >= 0 && checkForWeb >= 11 && url.Contains(@"watch?v=")) {
                AddYoutubeFile(url);
            }
       
        }

        private void imgContactUS_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            ContactUS contact = new ContactUS();
            // The contact dialog is modal and returns nothing that this window reads.
            contact.ShowDialog();
        }

        private void imgYoutube_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // Opens the page with the shell's default browser. If that start throws, it retries by
            // launching Internet Explorer by name. The three link handlers below follow the same
            // pattern.
            try {
                Process.Start("http://www.vendor.example/youtube");
            }
            catch (Exception) {
                String site = "http://www.vendor.example/youtube";
                Process.Start(new ProcessStartInfo("iexplore", site));
            }
        }

        /// <summary>
        /// This handler reacts on mouse button down, while the other link images react on button
        /// up.
        /// </summary>
        private void imgGooglePlus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            try {
                Process.Start("https://www.vendor.example/googleplus");
            }
            catch (Exception) {
                String site = "https://www.vendor.example/googleplus";
                Process.Start(new ProcessStartInfo("iexplore", site));
            }
        }

        private void imgTwitter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            try {
                Process.Start("https://www.vendor.example/twitter");
            }
            catch (Exception) {
                String site = "https://www.vendor.example/twitter";
                Process.Start(new ProcessStartInfo("iexplore", site));
            }
        }

        private void imgFacebook_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            try {
                Process.Start("http://www.vendor.example/facebook");
            }
            catch (Exception) {
                String site = "http://www.vendor.example/facebook";
                Process.Start(new ProcessStartInfo("iexplore", site));
            }
        }

        private void imgOpenFolder_MouseEnter(object sender, MouseEventArgs e) {
                // Hovering swaps in the "on" PNG, loaded from the assembly's resources through a
                // pack URI built from the executing assembly's name. A new decoder is created on
                // every event, and its first frame becomes the image source.
                this.imgOpenFolder.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/open-folder-on-50x50.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgOpenFolder_MouseLeave(object sender, MouseEventArgs e) {
            // Leaving restores the matching "off" PNG. Each image below has the same pair of
            // handlers with its own file names.
            this.imgOpenFolder.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/open-folder-off-50x50.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgSettings_MouseEnter(object sender, MouseEventArgs e) {
            this.imgSettings.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/settings-on-50x50.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgSettings_MouseLeave(object sender, MouseEventArgs e) {
            this.imgSettings.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/settings-off-50x50.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgHelp_MouseEnter(object sender, MouseEventArgs e) {
            this.imgHelp.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/help-on-100x100.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgHelp_MouseLeave(object sender, MouseEventArgs e) {
            this.imgHelp.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/help-off-100x100.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgDownload_MouseEnter(object sender, MouseEventArgs e) {
            this.imgDownload.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/download-on-150x150.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgDownload_MouseLeave(object sender, MouseEventArgs e) {
            this.imgDownload.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/download-off-150x150.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgFacebook_MouseEnter(object sender, MouseEventArgs e) {
            this.imgFacebook.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/facebook-100x100-on.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgFacebook_MouseLeave(object sender, MouseEventArgs e) {
            this.imgFacebook.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/facebook-100x100-off.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgTwitter_MouseEnter(object sender, MouseEventArgs e) {
            this.imgTwitter.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/twitter-100x100-on.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgTwitter_MouseLeave(object sender, MouseEventArgs e) {
            this.imgTwitter.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/twitter-100x100-off.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgGooglePlus_MouseEnter(object sender, MouseEventArgs e) {
            this.imgGooglePlus.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/google-plus-100x100-on.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgGooglePlus_MouseLeave(object sender, MouseEventArgs e) {
            this.imgGooglePlus.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/google-plus-100x100-off.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgYoutube_MouseEnter(object sender, MouseEventArgs e) {
            this.imgYoutube.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/youtube-100x100-on.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgYoutube_MouseLeave(object sender, MouseEventArgs e) {
            this.imgYoutube.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/youtube-100x100-off.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgContactUS_MouseEnter(object sender, MouseEventArgs e) {
            this.imgContactUS.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/contact-100x100-on.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgContactUS_MouseLeave(object sender, MouseEventArgs e) {
            this.imgContactUS.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/contact-100x100-off.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgReg_MouseEnter(object sender, MouseEventArgs e)
        {
            // The buy image uses the same on/off hover swap as the other images.
            this.imgReg.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/buy-on-150x150.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgReg_MouseLeave(object sender, MouseEventArgs e)
        {
            this.imgReg.Source = new PngBitmapDecoder(
                new Uri(@"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name
                    + ";component/" + "images/buy-off-150x150.png", UriKind.Absolute),
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.Default).Frames[0];
        }

        private void imgReg_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Shows, modally and on demand, the same registration dialog that the constructor
            // opens when the stored key is not valid.
            Registration registration = new Registration();
            registration.ShowDialog();
        }

        #endregion

      
    }

}
