#pragma warning disable 1591

namespace RenneBex {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        private bool _contentLoaded;
        
        
        protected override void OnStartup(System.Windows.StartupEventArgs e) {
            try {
                System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                System.Diagnostics.Process[] processesByName = System.Diagnostics.Process.GetProcessesByName(currentProcess.ProcessName);
                if ((processesByName.Length > 1)) {
                    if (CefSharp.Cef.IsInitialized) {
                        CefSharp.Cef.Shutdown();
                    }
                    System.Windows.Application.Current.Shutdown();
                    return;
                }
                base.OnStartup(e);
                System.Windows.SplashScreen sp = new System.Windows.SplashScreen("Images/SplashScreen.png");
                sp.Show(true);
                Bootstrapper bootStrapper = new Bootstrapper();
                bootStrapper.Run();
            }
            catch (System.Exception ex) {
                string spFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                string file = System.IO.Path.Combine(spFolder, @"PortfolioProjectSolo", @"log.txt");
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                string message = ((((System.DateTime.Now.ToString() + System.Environment.NewLine) 
                            + ("Exception : " + (ex.ToString() + System.Environment.NewLine))) 
                            + (ex.StackTrace + System.Environment.NewLine)) 
                            + ex.InnerException);
                if ((System.IO.File.Exists(file) == false)) {
                    System.IO.File.WriteAllText(file, message);
                }
                else {
                    System.IO.File.AppendAllText(file, (System.Environment.NewLine + "---------------------------------"
                                    + (System.Environment.NewLine + message)));
                }
                System.Windows.Window mainWindow = System.Windows.Application.Current.MainWindow;
                if (((mainWindow == null) || (mainWindow.IsVisible == false))) {
                    System.Windows.MessageBox.Show("The application could not start." + System.Environment.NewLine + ex.Message, "RenneBex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    System.Windows.Application.Current.Shutdown();
                }
            }
        }
        
        protected override void OnExit(System.Windows.ExitEventArgs e) {
            if (CefSharp.Cef.IsInitialized) {
                CefSharp.Cef.Shutdown();
            }
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/RenneBex;component/app.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\App.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.STAThreadAttribute()]
        public static void Main() {
            RenneBex.App app = new RenneBex.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}

#pragma warning restore 1591
