/*
 * Runs a game launcher. The constructor shows a splash window for four seconds, reads the local
 * version file and starts fetching the server's version file. Comparing the two versions sets the
 * main button to Update or Launch. The server file also supplies the archive name, the launcher's
 * own version and name, the recommended free space and the game executable name, which later steps
 * read from fields. Update downloads the archive into Assets, then a background worker unpacks it
 * into Game, records the new local version and starts the game. A five-second timer watches the
 * started process id to switch the button between Launch and Launched.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.ComponentModel;
using System.Threading.Tasks;
using Ionic.Zip;
using System.Net.Http;
using System.Text;
using System.Windows.Threading;
using System.Diagnostics;
using System.IO;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Media;

namespace EvroVex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Two-component version such as "1.2", compared with the server's launcherver in
        /// LaucherVersion.
        /// </summary>
        readonly string launchercurver = Assembly.GetEntryAssembly().GetName().Version.ToString(2);
        /// <summary>
        /// Image name used by taskkill and ren in the self-update command.
        /// </summary>
        readonly string launchername = AppDomain.CurrentDomain.FriendlyName + ".exe";
        /// <summary>
        /// Full path of the running launcher; also gives the drive root for the free-space check in
        /// ButtonUpdate.
        /// </summary>
        readonly string launcherpath = AppDomain.CurrentDomain.BaseDirectory + AppDomain.CurrentDomain.FriendlyName + ".exe";
        string launcherserver = "";
        string launchersserverlink = "";
        string serverstatus = "";
        /// <summary>
        /// Local version record; its absence means the game counts as not installed.
        /// </summary>
        readonly string xmlFile = @"Assets/version.xml";
        /// <summary>
        /// Downloaded copy of the server's version file; deleted once ServerVersionXML has parsed
        /// it.
        /// </summary>
        readonly string ServerXMlFile = @"Assets/versionServer.xml";
        /// <summary>
        /// Recommended free space in gigabytes from the server's recmemoryGb element.
        /// </summary>
        private int recmemoryGb;
        /// <summary>
        /// Both versions default to "0.0" so Version.Parse succeeds before any file is read; with
        /// no local file, any server version above 0.0 offers Update.
        /// </summary>
        public string _stateLocateVersionXML = "0.0";
        public string _stateServerVersionXML = "0.0";
        /// <summary>
        /// Full archive address, built from the server's ZipFileName element.
        /// </summary>
        private string f_link = "";
        /// <summary>
        /// Downloaded archive; removed at startup, after a successful unpack and on exit.
        /// </summary>
        private readonly string zipPath = @"Assets/Game.zip";
        /// <summary>
        /// Game executable path relative to the Game folder, from the server's custompath element;
        /// empty until the server file has been read.
        /// </summary>
        private string ExeFileName = "";
        /// <summary>
        /// True only while the download loop runs; the exit button then requests a stop.
        /// </summary>
        private bool Downloading;
        /// <summary>
        /// Polled by the download progress callback; returning it as true makes Download throw
        /// OperationCanceledException.
        /// </summary>
        private bool mustStop;
        private DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Id of the last game process started here; 0 means none, and the timer check skips.
        /// </summary>
        private int idProccessApp;
        private bool AppStarted;
        public DispatcherTimer timer;
        private BackgroundWorker extractFile;
        /// <summary>
        /// fileSize is the archive length, extractedSizeTotal the compressed bytes of finished
        /// entries, compressedSize the current entry's compressed size, and totalProgress the
        /// computed bar value.
        /// </summary>
        private Int64 fileSize, extractedSizeTotal, compressedSize, totalProgress;
        /// <summary>
        /// Unpacking progress is scaled to this value, and the bar's Maximum is set to it before
        /// extraction starts.
        /// </summary>
        private int progressMaximum = Int32.MaxValue;
        public static HttpClient client;
        public FileStream fileStream;
        /// <summary>
        /// Set by the worker on any unpacking exception, cleared before each extraction, and read
        /// by the completion handler and CreateAssetsXMLFile.
        /// </summary>
        private bool error_unzip = false;
        public MainWindow()
        {
            InitializeComponent();
            // Makes the relative Assets and Game paths resolve against the program folder whatever
            // the starting directory was.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            this.Hide();
            Preview previewScreen = new Preview();
            previewScreen.Show();
            // Not awaited: it runs up to its first await, then the constructor continues, and the
            // rest finishes later on the UI thread.
            DownloadGameVersionFileAsync();
            myMediaElement.Position = new TimeSpan(0, 0, 1);
            myMediaElement.Play();
            LocateVersionXML();
            CheckExeFile();
            CheckAppisStarting();
            // The continuation runs on the UI thread, which is required before it can show or
            // close windows.
            Task.Delay(4000).ContinueWith(_ =>
            {
                this.Show();
                previewScreen.Close();
            }, TaskScheduler.FromCurrentSynchronizationContext());


            //Extract File
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            // BackgroundWorker raises ProgressChanged and RunWorkerCompleted on the UI thread it
            // was started from. ReportProgress throws unless WorkerReportsProgress is true.
            extractFile = new BackgroundWorker();
            extractFile.DoWork += ExtractFile_DoWork;
            extractFile.ProgressChanged += ExtractFile_ProgressChanged;
            extractFile.RunWorkerCompleted += ExtractFile_RunWorkerCompleted;
            extractFile.WorkerReportsProgress = true;
            // Removes an archive left over from an interrupted run.
            DeletingTemporaryFiles();
        }

        //*Download version.xml from server*
        public async Task DownloadGameVersionFileAsync()
        {
            // The file is later opened with FileMode.CreateNew, which throws if it exists.
            if (File.Exists(ServerXMlFile))
            {
                File.Delete(ServerXMlFile);
            }
            try
            {
                using (var serverClient = new HttpClient())
                {
                    // A first request checks the status and a second fetches the body. Any
                    // exception, including one from parsing in ServerVersionXML, ends in the
                    // offline state below.
                    var responseS = await serverClient.GetAsync(new Uri(@"https://files.example/launcher/s_version.xml"));
                    if (responseS.IsSuccessStatusCode)
                    {
                        using (var stream = await serverClient.GetStreamAsync((new Uri(@"https://files.example/launcher/s_version.xml"))))
                        using (var file = new FileStream(ServerXMlFile, FileMode.CreateNew))
                        {
                            await stream.CopyToAsync(file);
                        }
                        serverstatus = "Server online!";
                        ServerConnecting.Text = "Server online!";
                        await ServerVersionXML();
                    }
                    else
                    {
                        serverstatus = "Server offline!";
                        ServerConnecting.Text = "Server offline!";
                        UpdButton.IsEnabled = false;
                    }
                }
            }
            catch
            {
                serverstatus = "Server offline!";
                ServerConnecting.Text = "Server offline!";
                UpdButton.IsEnabled = false;
            }
        }

        //How to read the Xml
        public void LocateVersionXML()
        {
            if (File.Exists(xmlFile))
            {
                // Scans every element; on each Main it takes the text of the next version element.
                // For example, <XMLFILE><Main><version>1.4</version></Main></XMLFILE>, the shape
                // CreateAssetsXMLFile writes, gives "1.4".
                var textReader = XmlReader.Create(xmlFile);
                while (textReader.Read())
                {
                    if (textReader.NodeType == XmlNodeType.Element)
                    {
                        if (textReader.Name == "Main")
                        {
                            textReader.ReadToFollowing("version");
                            this._stateLocateVersionXML = textReader.ReadElementContentAsString();
                        }
                    }
                }
                this._textCurrentVersion.Text = "Current version: " + this._stateLocateVersionXML;
                textReader.Close();
            }
            else
            {
                _textCurrentVersion.Text = "Current version: not installed";
                // Creates the hidden Assets folder so later downloads and writes have a place to
                // go.
                if (!Directory.Exists("Assets"))
                {
                    DirectoryInfo di = Directory.CreateDirectory("Assets");
                    di.Attributes = FileAttributes.Hidden | FileAttributes.Directory;
                }
            }
        }

        //Create version.xml
        public void CreateAssetsXMLFile(string version)
        {
            // Skipped after a failed unpack, so the recorded version stays old and CheckUpdate
            // offers Update again on the next start.
            if(!error_unzip)
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);
                XmlElement root = xmlDoc.CreateElement("XMLFILE");
                xmlDoc.AppendChild(root);
                XmlElement main = xmlDoc.CreateElement("Main");
                root.AppendChild(main);
                XmlElement Node = xmlDoc.CreateElement("version");
                Node.InnerText = version;
                main.AppendChild(Node);
                xmlDoc.Save(xmlFile);
            }
        }

        //Optional function
        private async void CompleteDownloadVersionXMLServer(object sender, AsyncCompletedEventArgs e)
        {
            // On error or cancellation it shows a message and stops; otherwise it parses the
            // server file.
            if (e.Error != null || e.Cancelled)
            {
                MessageBox.Show("Download error: " + e.Error);
                return;
            }
            await ServerVersionXML();
        }

        //*Reading From Server Xml File*
        public async Task ServerVersionXML()
        {
            // ReadToFollowing only moves forward, so under Main the elements must appear in this
            // order: version, upd, ZipFileName, launcherver, launcherName, recmemoryGb,
            // custompath.
            var textReader = new XmlTextReader(ServerXMlFile);
            while (textReader.Read())
            {
                if (textReader.NodeType == XmlNodeType.Element)
                {
                    if (textReader.Name == "Main")
                    {
                        textReader.ReadToFollowing("version");
                        this._stateServerVersionXML = textReader.ReadElementContentAsString();
                        textReader.ReadToFollowing("upd");
                        var update = textReader.ReadElementContentAsString();
                        // Any upd value other than "updated" disables the button. CheckUpdate also
                        // reads this status text to keep the button disabled.
                        if (update != "updated")
                        {
                            ServerConnecting.Text = "Server updating";
                            UpdButton.IsEnabled = false;
                        }
                        textReader.ReadToFollowing("ZipFileName");
                        f_link = "https://files.example/launcher/" + textReader.ReadElementContentAsString();
                        textReader.ReadToFollowing("launcherver");
                        this.launcherserver = textReader.ReadElementContentAsString();
                        textReader.ReadToFollowing("launcherName");
                        this.launchersserverlink = "https://files.example/launcher/" + textReader.ReadElementContentAsString();
                        textReader.ReadToFollowing("recmemoryGb");
                        // Int32.Parse throws on a non-integer value, and the exception reaches the
                        // offline handling in DownloadGameVersionFileAsync.
                        this.recmemoryGb = Int32.Parse(textReader.ReadElementContentAsString());
                        textReader.ReadToFollowing("custompath");
                        this.ExeFileName = textReader.ReadElementContentAsString();
                    }
                }
            }
            textReader.Close();
            _textServerVersion.Text = "Server version: " + this._stateServerVersionXML;
            // Sets the button state first, then checks the launcher's own version, then deletes
            // the parsed file.
            await CheckUpdate();
            await LaucherVersion();
            await Task.Delay(500);
            if (File.Exists(ServerXMlFile))
            {
                File.Delete(ServerXMlFile);
            }
        }

        //*******Download&Unzip*******
        public async Task Download(string downloadUrl, string destinationFilePath, Func<long?, long, double?, bool> progressChanged)
        {
            using var httpClient = new HttpClient();
            // ResponseHeadersRead returns once the headers arrive, so the body streams to disk
            // instead of being buffered. ContentLength may be null, which makes the percentage
            // null.
            using var response = await httpClient.GetAsync(downloadUrl, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            var totalBytes = response.Content.Headers.ContentLength;
            using var contentStream = await response.Content.ReadAsStreamAsync();
            var totalBytesRead = 0L;
            var readCount = 0L;
            var buffer = new byte[8192];
            var isMoreToRead = true;
            // FileMode.Create overwrites a partial archive from an earlier attempt.
            using var fileStream = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true);
            do
            {
                var bytesRead = await contentStream.ReadAsync(buffer);
                // End of stream: one last callback reports the final total before the loop exits.
                if (bytesRead == 0)
                {
                    isMoreToRead = false;
                    if (progressChanged(totalBytes, totalBytesRead, CalculatePercent(totalBytes, totalBytesRead)))
                    {
                        throw new OperationCanceledException();
                    }
                    continue;
                }
                await fileStream.WriteAsync(buffer.AsMemory(0, bytesRead));
                totalBytesRead += bytesRead;
                readCount += 1;
                // For example, 536870912 bytes read gives 0.5 Gb. The total shows 0 when the
                // server sends no length.
                GbCount.Text = Math.Round(totalBytesRead / 1073741824.0, 2) + " Gb / " + Math.Round((totalBytes ?? 0) / 1073741824.0, 2) + " Gb";
                // The callback runs on every 100th read, at most 819,200 bytes apart with full
                // buffers. When it returns true the exception is thrown, and ButtonUpdate stays
                // silent because mustStop is set.
                if (readCount % 100 == 0 && progressChanged(totalBytes, totalBytesRead, CalculatePercent(totalBytes, totalBytesRead)))
                {
                    throw new OperationCanceledException();
                }
            }
            while (isMoreToRead);
            // Removes the previous Game folder recursively; if the delete throws, the folder is
            // created instead.
            try
            {
                Directory.Delete("Game", true);
            }
            catch
            {
                Directory.CreateDirectory("Game");
            }
            DownloadAppState.Text = "Unpacking...";
            GbCount.Text = "";
            Percent.Text = "";
            // From here the exit button is blocked by extractFile.IsBusy rather than by this flag.
            Downloading = false;
            error_unzip = false;
            ProgressBarExtractFile.Value = 0;
            ProgressBarExtractFile.Maximum = progressMaximum;
            // RunWorkerAsync throws InvalidOperationException if the worker is already busy.
            extractFile.RunWorkerAsync();
        }

        //After extract complete
        private void ExtractFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork ends, whether it succeeded or caught an error.
            if (error_unzip)
            {
                DownloadAppState.Text = "Unpacking failed";
                UpdButton.Content = "Update";
                return;
            }
            ProgressBarExtractFile.Value = progressMaximum;
            UpdButton.Content = "Launch";
            DownloadAppState.Text = "Build ready";
            Percent.Text = "";
            _textCurrentVersion.Text = "Current version: " + _stateServerVersionXML;
            // The local version is recorded only here, after a successful unpack.
            CreateAssetsXMLFile(_stateServerVersionXML);
            UpdButton.IsEnabled = true;
            DeletingTemporaryFiles();
            var startGame = new ProcessStartInfo();
            // Resolved against the program folder set in the constructor.
            startGame.FileName = @"Game\" + ExeFileName;
            var proc = new Process();
            proc.StartInfo = startGame;
            proc.Start();

            // The timer check watches this id to switch between Launch and Launched.
            idProccessApp = proc.Id;
            UpdButton.Content = "Launched";
        }

        //Progress
        private void ExtractFile_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Adds finished entries to the current entry's fraction, in compressed bytes, scaled
            // to progressMaximum. Example: fileSize 1000, finished 400, current entry 200 and half
            // done (percentage progressMaximum/2) gives (pm/2·200 + 400·pm)/1000 = 0.5·pm.
            totalProgress = (e.ProgressPercentage * compressedSize + extractedSizeTotal * progressMaximum) / fileSize;
            // Clamps, because compressed sizes need not add up exactly to the archive length.
            if (totalProgress > progressMaximum) totalProgress = progressMaximum;
            ProgressBarExtractFile.Value = (int)totalProgress;
        }

        //Extract file logic
        private void ExtractFile_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string extractPath = @".\Game\";
                FileInfo zipInfo = new FileInfo(zipPath);
                // Archive length, used as the denominator of overall progress.
                fileSize = zipInfo.Length;

                using (ZipFile zipToUnpack = ZipFile.Read(zipPath))
                {
                    extractedSizeTotal = 0;
                    zipToUnpack.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(Zip_ExtractProgress);

                    foreach (ZipEntry entry in zipToUnpack)
                    {
                        // Set before Extract so that progress events during this entry weigh it by
                        // its own size.
                        compressedSize = entry.CompressedSize;
                        entry.Extract(extractPath, ExtractExistingFileAction.OverwriteSilently);
                        // Added only after the entry completes, so it is not counted twice with
                        // the in-entry fraction.
                        extractedSizeTotal += compressedSize;
                    }
                }
            }
            catch (Exception error)
            {
                // Any failure marks the whole unpack as failed; the completion handler then shows
                // "Unpacking failed".
                error_unzip = true;
                MessageBox.Show(error.ToString());
            }
        }

        //Counting the progress
        private void Zip_ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            // TotalBytesToTransfer is 0 for events that carry no byte counts, and the guard avoids
            // dividing by zero. Example: 50 of 200 bytes reports progressMaximum/4.
            if (e.TotalBytesToTransfer > 0)
            {
                extractFile.ReportProgress((int)((e.BytesTransferred * progressMaximum) / e.TotalBytesToTransfer));
            }
        }

        //******Update-Funcs***************
        public async Task LaucherVersion()
        {
            using (var client = new HttpClient())
            {
                // Version.Parse throws on an empty or malformed value; through ServerVersionXML
                // this ends in the offline state.
                Version serverVersion = Version.Parse(launcherserver);
                Version currentVersion = Version.Parse(launchercurver);

                // Short-circuits, so the prompt appears only when the server version is newer,
                // e.g. 1.3 over 1.2.
                if (serverVersion > currentVersion && UpdLaucnherWindow.ShowBox("A new critical version of the launcher is available. Need to update!") == "Yes")
                {
                    // new.exe is opened with CreateNew, which throws if a copy already exists.
                    using (var stream = await client.GetStreamAsync(launchersserverlink))
                    using (var file = new FileStream("new.exe", FileMode.CreateNew))
                    {
                        await stream.CopyToAsync(file);
                    }
                    // The chain force-kills processes with the launcher's image name, this one
                    // included, waits a second, deletes the old executable, renames new.exe and
                    // starts it. && stops the chain at the first failing step.
                    Cmd($"taskkill /f /im \"{launchername}\" && timeout /t 1 && del \"{launcherpath}\" && ren new.exe \"{launchername}\" && \"{launcherpath}\" && cmd /c");
                }
            }
        }
        public static void Cmd(string line)
        {
            // Runs the line through a hidden cmd /c without waiting for it.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = "cmd",
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                Arguments = "/c " + line,
                UseShellExecute = false, CreateNoWindow = true
            });
        }
        //Button update
        public async void ButtonUpdate(object sender, RoutedEventArgs rea)
        {
            // The button's caption doubles as state; only Update, Cancel and Launch act, so clicks
            // on Waiting or Launched do nothing.
            switch ((sender as Button).Content)
            {
                case "Update":

                    DriveInfo info = new DriveInfo(System.IO.Directory.GetDirectoryRoot(this.launcherpath));
                    long freeBytes = info.AvailableFreeSpace;
                    // Example: recmemoryGb 20 needs 21,474,836,480 bytes. The long cast keeps the
                    // product from overflowing int.
                    var recBytes = (long)1073741824 * recmemoryGb;
                    if (freeBytes < recBytes)
                    {
                        NotEnoughSpaceWindow notEnoughSpaceWindow = new NotEnoughSpaceWindow(recmemoryGb.ToString());
                        notEnoughSpaceWindow.Show();
                        break;
                    }

                    DownloadAppState.Text = "Downloading...";
                    this.Downloading = true;
                    mustStop = false;
                    UpdButton.Content = "Waiting";
                    // Ignores the sizes, shows the percentage and returns mustStop to request
                    // cancellation.
                    Func<long?, long, double?, bool> progressChanged = (__, _, progressPercentage) =>
                    {
                        if (progressPercentage != null)
                        {
                            ProgressBarExtractFile.Value = (double)progressPercentage;
                            Percent.Text = Math.Round((double)progressPercentage, 2) + " %";
                        }
                        return mustStop;
                    };

                    // Started without awaiting; the caption stays Waiting for one second, ignoring
                    // clicks, before Cancel becomes available.
                    var download = Download(f_link, zipPath, progressChanged);

                    await Task.Delay(1000);

                    UpdButton.Content = "Cancel";
                    try
                    {
                        await download;
                    }
                    catch (Exception error)
                    {
                        // Failures caused by a requested cancel are silent; the Cancel branch has
                        // already reset the UI.
                        if (!mustStop)
                        {
                            DownloadAppState.Text = "Download error";
                            UpdButton.Content = "Update";
                            MessageBox.Show("Download error: " + error.Message);
                        }
                    }
                    break;

                case "Cancel":
                    // The download throws at its next callback, up to 100 reads later, and
                    // ButtonUpdate's catch then ignores it.
                    mustStop = true;
                    this.Downloading = false;
                    DownloadAppState.Text = "Canceled";
                    await Task.Delay(1000);
                    Percent.Text = "";
                    GbCount.Text = "";
                    ProgressBarExtractFile.Value = 0;
                    UpdButton.Content = "Update";
                    break;

                case "Launch":
                    var startGame = new ProcessStartInfo();
                    startGame.FileName = @"Game\" + ExeFileName;
                    var proc = new Process();
                    proc.StartInfo = startGame;
                    proc.Start();

                    idProccessApp = proc.Id;
                    UpdButton.Content = "Launched";
                    break;

            }
        }

        //Close Window
        private async void Button_Exit(object sender, RoutedEventArgs rea)
        {
            // Refuses to exit while unpacking, so the archive and the Game folder are not left
            // half-written.
            if (extractFile.IsBusy)
            {
                MessageBox.Show("Please wait until the game is ready.");
                return;
            }
            if (this.Downloading)
            {
                mustStop = true;
            }
            // Short pause so a running download can see mustStop before the archive is deleted.
            await Task.Delay(100);
            DeletingTemporaryFiles();
            System.Diagnostics.Process.GetCurrentProcess().Kill(); //Kill process in close button event
            this.Close();
        }

        //Minimize Button
        private void Button_Min(object sender, RoutedEventArgs rea)
        {
            this.WindowState = WindowState.Minimized;
        }


        //Colors-Section
        private void Button_Exit_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover colours for the title buttons; the leave handlers restore the dark background.
            ExitButton.Background = new SolidColorBrush(Color.FromArgb(45, 45, 45, 100));
        }

        private void Button_Exit_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ExitButton.Background = new SolidColorBrush(Color.FromArgb(12, 12, 13, 100));
        }

        private void Button_Min_Enter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MinButton.Background = new SolidColorBrush(Color.FromArgb(45, 45, 45, 100));
        }

        private void Button_Mon_Leave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MinButton.Background = new SolidColorBrush(Color.FromArgb(12, 12, 13, 100));
        }

        private void Button_Main_Enter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            UpdButton.Background = new SolidColorBrush(Color.FromArgb(60, 60, 60, 50));
        }

        private void Button_Main_Leave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            UpdButton.Background = new SolidColorBrush(Color.FromArgb(12, 12, 13, 50));
        }

        //Check Update
        public async Task CheckUpdate()
        {
            // Version.Parse throws on a malformed value. Example: local "0.0" and server "1.0"
            // gives Update.
            Version serverVersion = Version.Parse(_stateServerVersionXML);
            Version localVersion = Version.Parse(this._stateLocateVersionXML);
            if (serverVersion > localVersion)
            {
                UpdButton.Content = "Update";
            }
            else
            {
                UpdButton.Content = "Launch";
                DownloadAppState.Text = "Build ready";
            }
            // Stays disabled while ServerVersionXML has marked the server as updating.
            UpdButton.IsEnabled = ServerConnecting.Text != "Server updating";
        }
        public void CheckExeFile()
        {
            // Chooses Launch when the executable exists in the Game folder and Update otherwise.
            if (File.Exists(@"Game/" + ExeFileName))
            {
                UpdButton.Content = "Launch";
                DownloadAppState.Text = "Build ready";
            }
            else
            {
                UpdButton.Content = "Update";
            }
            UpdButton.IsEnabled = true;
        }

        public void DeletingTemporaryFiles()
        {
            if (File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }
        }

        private void myMediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Loops the background video from the one-second mark, matching the constructor's
            // start.
            myMediaElement.Position = new System.TimeSpan(0, 0, 1);
            myMediaElement.Play();
        }

        private void CheckAppisStarting()
        {
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(AppTimerCheckMethod);
            // Checks the game process every five seconds on the UI thread.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 5);
            dispatcherTimer.Start();

        }

        public void AppTimerCheckMethod(Object sender, EventArgs ea)
        {
            if (idProccessApp != 0)
            {
                // AppStarted ends true only when the id is found, because the loop breaks there;
                // otherwise the last process compared leaves it false.
                foreach (var process in Process.GetProcesses())
                {
                    if (process.Id == idProccessApp)
                    {
                        AppStarted = true;
                        break;
                    }
                    else if (process.Id != idProccessApp) { AppStarted = false; }
                }
                // The caption changes only in the Build ready state, so downloads and unpacking
                // are not affected.
                if (DownloadAppState.Text == "Build ready")
                {
                    if (AppStarted)
                    {
                        UpdButton.Content = "Launched";
                    }
                    else
                    {
                        UpdButton.Content = "Launch";
                    }
                }
            }
        }

        internal static double? CalculatePercent(long? totalDownloadSize, long totalBytesRead)
        {
            if (totalDownloadSize is null)
                return null;

            // Example: 250 of 1000 bytes gives 25.0. A null total returns null, and the callback
            // then leaves the bar unchanged.
            return Math.Round((double)totalBytesRead / (long)totalDownloadSize * 100, 2);
        }

        private void ToolBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // Lets the window be dragged by holding the left button on the toolbar.
                DragMove();
            }
        }
    }
}
