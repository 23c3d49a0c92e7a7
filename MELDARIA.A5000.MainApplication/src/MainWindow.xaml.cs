/*
 * Main ribbon window that connects application commands and document, network and target-box
 * events to handlers, all of which work on the one shared A5000Document. The constructor registers
 * command bindings, loads the app settings, subscribes to network, maintenance and target-box
 * events, creates two dispatcher timers, and then creates the document and sets the DataContext to
 * the director's main view model. When the window loads, its size, position and state are bound
 * two-way to that view model. New, open, close and exit share one sequence: QueryEditEnd, then
 * CanClose, then Close(true), then the next step, and a refusal at any step stops the rest. Most
 * event and command handlers catch exceptions and log them through LoggingHelper.ErrorLog instead
 * of letting them escape.
 */
#region using

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Controls.Ribbon;

using MELDARIA.A5000.ConfigCtrl;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.Data.Properties;
using MELDARIA.A5000.Manager;
using MELDARIA.A5000.Network;
using MELDARIA.A5000.SubViewCtrl;

using MELDARIA.WPFHelper;

using MessageBox = System.Windows.Forms.MessageBox;

#endregion

namespace MELDARIA.A5000.MainApplication
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : System.Windows.Controls.Ribbon.RibbonWindow
	{
		#region member valiables

		/// <summary>
		/// The timer runs at normal DispatcherTimer priority, while each tick queues the actual
		/// requery at SystemIdle.
		/// </summary>
		private DispatcherTimer _UpdateCommandUITimer;
		/// <summary>
		/// Used as a one-shot delay: cmdBindNew_Executed starts it, and its first tick stops it
		/// again, so each Start gives one deferred unit view refresh.
		/// </summary>
		private DispatcherTimer _UpdateUnitViewTimer;
		/// <summary>
		/// Kept so that a second Maintenance click shows the same non-modal window again instead of
		/// opening another one; MaintenanceWindow_Closed sets it back to null.
		/// </summary>
		private System.Windows.Window _MaintenanceWindow;
		/// <summary>
		/// Created once in CreateSettingViewModel and reused for every maintenance window,
		/// including one rebuilt after an earlier window closed, so its state outlives any single
		/// window.
		/// </summary>
		private MaintenanceSettingViewModel _MaintenanceViewModel;
        /// <summary>
        /// Null while no level monitor is open; set when a meter box becomes the target, and closed
        /// when the edit port disconnects.
        /// </summary>
        private System.Windows.Window _LevelMonitroWindow;

		#endregion

		#region constructor

		/// <summary>
		/// Initializes a new instance of the MainWindow class.
		/// </summary>
		public MainWindow()
		{
			// Any exception during construction is logged and then rethrown, so a failed setup
			// stops the window from being created, unlike the handlers below, which only log.
			try
			{
				// Builds the XAML tree, including m_ccPopup, which MainWindow_PreviewKeyDown
				// reads.
				InitializeComponent();

				// GUIイベントハンドラ追加
				this.CommandBindings.Add(new CommandBinding(MELDARIA.A5000.Data.M864DCommand.VersionInfo, cmdVersionInfo_Executed));

				// cmdCut_CanExecute always reports false, so Cut stays disabled for this window.
				CommandBinding cmdCut = new CommandBinding(ApplicationCommands.Cut, cmdCut_Executed, cmdCut_CanExecute);
				this.CommandBindings.Add(cmdCut);

				// Copy and Paste reuse the built-in application commands but act on the active
				// target box's data through ICopyPasteData, not on text.
				CommandBinding cmdCopy = new CommandBinding(ApplicationCommands.Copy, cmdCopy_Executed, cmdCopy_CanExecute);
				this.CommandBindings.Add(cmdCopy);

				CommandBinding cmdPaste = new CommandBinding(ApplicationCommands.Paste, cmdPaste_Executed, cmdPaste_CanExecute);
				this.CommandBindings.Add(cmdPaste);

				// BoxClear clears the active target box's data unless that box is HPFB or
				// protected.
				CommandBinding cmdClear = new CommandBinding(MELDARIA.A5000.Data.M864DCommand.BoxClear, cmdClear_Executed, cmdClear_CanExecute);
				this.CommandBindings.Add(cmdClear);

                // This binding has no CanExecute handler, so WPF treats the command as executable;
                // its parameter is the path of the file to open.
                CommandBinding cmdFileOpenAtStartup = new CommandBinding(MELDARIA.A5000.Data.M864DCommand.FileOpenAtStartup, cmdFileOpenAtStartup_Executed);
				this.CommandBindings.Add(cmdFileOpenAtStartup);

				// Loaded before the document exists; MainWindow_Closing saves it only after the
				// document has closed.
				AppSettings.Load();


				// The Loaded handler binds window geometry to the DataContext, which is assigned
				// later in this constructor, so it depends on that assignment having happened
				// first.
				this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
				this.Closing += new CancelEventHandler(MainWindow_Closing);
				this.PreviewKeyDown += new KeyEventHandler(MainWindow_PreviewKeyDown);

				// DragEnter always refuses, DragOver then decides as the pointer moves whether one
				// existing file may be dropped, and Drop opens it.
				this.DragOver += new System.Windows.DragEventHandler(MainWindow_DragOver);
				this.Drop += new System.Windows.DragEventHandler(MainWindow_Drop);
				this.DragEnter += new System.Windows.DragEventHandler(MainWindow_DragEnter);

				// These three events report the edit port closing or disconnecting and a data
				// download finishing.
				TcpNetworkManager tcpManager = TcpNetworkManager.GetInstance();
				tcpManager.NotifyCloseEditPort += new System.EventHandler<NotifyDataEditEventArgs>(tcpManager_NotifyCloseEditPort);
				tcpManager.NotifyDisconnectEditPort += new System.EventHandler<NotifyDataEditEventArgs>(tcpManager_NotifyDisconnectEditPort);
				tcpManager.NotifyDownloadDataComplete += new System.EventHandler<System.EventArgs>(tcpManager_NotifyDownloadDataComplete);

				// LogRecieveRequested is accessed through the type name, so a request raised from
				// any MaintenanceSettingViewModel instance reaches this handler.
				MaintenanceSettingViewModel.LogRecieveRequested += new System.EventHandler<NotifyRealTimeLogDataRequestEventArgs>(Maintenance_LogFileRecieveRequested);

                // A change of target box can open the level monitor window.
                TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += new EventHandler<NotifyTargetBoxChangedEventArgs>(TargetBoxManager_NotifyTargetBoxChangedEvent);

				// Created here but not started; cmdBindNew_Executed starts it after building a new
				// unit.
				if (_UpdateUnitViewTimer == null)
				{
					// With SystemIdle priority and a 3-second interval, one Start gives a single
					// tick about 3 s later, run once the dispatcher has nothing more urgent to do.
					_UpdateUnitViewTimer = new DispatcherTimer(DispatcherPriority.SystemIdle);
					_UpdateUnitViewTimer.Interval = new TimeSpan(0, 0, 3);
					_UpdateUnitViewTimer.Tick += new EventHandler(UpdateUnitViewTimer_Tick);
				}

				if (_UpdateCommandUITimer == null)
				{
					// Requeries the commands once a second, since connection state changes on
					// network threads do not make WPF re-run CanExecute; stopped in Closing.
					_UpdateCommandUITimer = new DispatcherTimer();
					_UpdateCommandUITimer.Interval = new TimeSpan(0, 0, 1);
					_UpdateCommandUITimer.Tick += new EventHandler(UpdateCommandUITimer_Tick);
					// Started at once, unlike the unit view timer, and it keeps ticking for the
					// life of the window.
					_UpdateCommandUITimer.Start();
				}

                // runParts chooses between normal startup and PartsTestMethod; with false, the
                // document, its FileLoaded handler and the DataContext are set up.
                bool runParts = false;

                if( !runParts)
                {
                    // CreateDocument receives this window; after it, GetDocument returns the
                    // shared instance that every handler below uses, and FileLoaded triggers auto
                    // connect.
                    A5000Document.CreateDocument(this);
                    A5000Document.GetDocument().FileLoaded += Document_FileLoaded;

                    // MainWindow_Loaded binds geometry to this view model's RectDataobj and
                    // StateDataObj.
                    this.DataContext = A5000Director.Instance.MainWndViewModel;
                }
                else
                {
                    PartsTestMethod();
                }
                
                this.Focus();
			}
			catch (Exception e)
			{
				// Logged first so the failure is recorded even if the caller does not catch the
				// rethrown exception.
				LoggingHelper.ErrorLog(e);
				throw e;
			}
		}

        /// <summary>
        /// コントロール単体テスト
        /// </summary>
        private void PartsTestMethod()
        {
            // testId selects a single case: 18 replaces the window content with the panel from
            // CreateSPVManagers, and an id with no case leaves the content unchanged.
            int testId = 18;

            switch( testId )
            {
                case 9://spEQ view
                    {
                        // Shows the speaker EQ control for input channel 0's SP_FILTER box as the
                        // whole window content.
                        SPEQChnlDataObj data = new SPEQChnlDataObj(BoxEntity.GetBoxEntity(ChKind.Input, 0, BoxType.SP_FILTER));

                        this.Content = new MELDARIA.A5000.SPEQCtrl.SPEQCtrlViewModel(new EQCtrl.GraphMinMaxDataObj(GraphTypeMode.SPEAKEREQ, false),
                            data, new EQCtrl.GraphLineInfoDataObj(1));
                    }
                    break;
                    
                case 11:// PeQ setting window
                    {
                        // Opens the primary preset setting dialog modally, so ShowDialog blocks
                        // until it closes.
                        ISettingViewModel viewModel = new MELDARIA.A5000.ConfigCtrl.PrimaryPresetSettingViewModel();
                        if (viewModel != null)
                        {
                            MELDARIA.A5000.SubViewCtrl.SettingWindow settingWindow = 
                                new SubViewCtrl.SettingWindow(new SubViewCtrl.SettingDialogViewModel(viewModel));
                            if (settingWindow != null)
                            {
                                settingWindow.ShowDialog();
                            }
                        }
                    }
                    break;
                    
                case 12:
                    {
                        // Point 0 of input channel 0's IN_FILTER box; FilterKind is set to PEQ
                        // before the popup view model is built from this data.
                        EQPointDataObj data = new EQPointDataObj(BoxEntity.GetBoxEntity(ChKind.Input, 0, BoxType.IN_FILTER), 0);
                        data.FilterKind = FILTERKIND.PEQ;
                        this.Content = new MELDARIA.A5000.EQCtrl.QPopupMenuViewModel(data);
                    }
                    break;

                case 18:
                    CreateSPVManagers();
                    break;

                case 19:
				    // Creates the document, as normal startup also does, and then runs the network
				    // setting.
				    A5000Document.CreateDocument(this);
                    Network.Network.Setting();
                    break;

                case 20:
                    {
                        // Shows the maintenance view non-modally and then runs
                        // DataLog.Instance.TestMethod while it is open.
                        ISettingViewModel viewModel = new MaintenanceSettingViewModel();
                        if (viewModel != null)
                        {
                            MELDARIA.A5000.SubViewCtrl.ViewWindow viewWindow =
                                new SubViewCtrl.ViewWindow(new SubViewCtrl.ManagedViewWindowViewModel(ManagedViewKind.MaintenanceWindow, viewModel));
                            if (viewWindow != null)
                            {
                                viewWindow.Show();
                                DataLog.Instance.TestMethod();
                            }
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Replaces the window content with a vertical StackPanel holding two presenters: c1 stays
        /// empty, and c2 hosts the PEQ sub-view for input channel 0's IN_FILTER box.
        /// </summary>
        private void CreateSPVManagers()
        {
            this.Content = null;
            ContentPresenter c1 = new ContentPresenter();
            ContentPresenter c2 = new ContentPresenter();

            PEQChnlDataObj data = new PEQChnlDataObj(BoxEntity.GetBoxEntity(ChKind.Input, 0, BoxType.IN_FILTER));
            c2.Content = new MELDARIA.A5000.PEQCtrl.PEQSubViewModel(data, new MELDARIA.A5000.EQCtrl.GraphMinMaxDataObj(GraphTypeMode.IN_EQ, true),
                    new EQCtrl.GraphLineInfoDataObj(1));

            StackPanel sp = new StackPanel();
            sp.Children.Add(c1);
            sp.Children.Add(c2);

            this.Content = sp;
        }

		#endregion

		#region method

		/// <summary>
		/// Main Window Loaded Event.
		/// "Loaded" EVENT
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				Binding bind;

				// Setting size, position and window state.
				bind = new Binding("RectDataobj.Height");
				// TwoWay lets the user's moves and resizes flow back into the view model; Source
				// is set explicitly to the DataContext object present when the window loads.
				bind.Mode = BindingMode.TwoWay;
				bind.Source = this.DataContext;
				BindingOperations.SetBinding(this, HeightProperty, bind);

				bind = new Binding("RectDataobj.Width");
				bind.Mode = BindingMode.TwoWay;
				bind.Source = this.DataContext;
				BindingOperations.SetBinding(this, WidthProperty, bind);

				bind = new Binding("RectDataobj.Left");
				bind.Mode = BindingMode.TwoWay;
				bind.Source = this.DataContext;
				BindingOperations.SetBinding(this, LeftProperty, bind);

				bind = new Binding("RectDataobj.Top");
				bind.Mode = BindingMode.TwoWay;
				bind.Source = this.DataContext;
				BindingOperations.SetBinding(this, TopProperty, bind);

				// Maximized or minimized state comes from a separate StateDataObj, not from the
				// RectDataobj used for the rectangle.
				bind = new Binding("StateDataObj.WindowState");
				bind.Mode = BindingMode.TwoWay;
				bind.Source = this.DataContext;
				BindingOperations.SetBinding(this, WindowStateProperty, bind);
			}
			catch (Exception e1)
			{
				// Bindings set before a failure stay in place; later ones are skipped, and only
				// the error is logged.
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// Main Window Closing Event.
		/// "Closing" EVENT
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void MainWindow_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				// With no document, the close goes ahead and also skips AppSettings.Save and the
				// timer stop below.
				if (document == null)
				{
					return;
				}

				// A Cancel answer to the pending-edit prompt keeps the window open, because
				// e.Cancel stops WPF from closing it.
				if (document.QueryEditEnd() == EditEndResult.Cancel)
				{
					e.Cancel = true;
					return;
				}

				if (!document.CanClose())
				{
					e.Cancel = true;
					return;
				}

				// Close(true) runs before AppSettings.Save, so settings are written only once the
				// document has actually closed.
				document.Close(true);
				AppSettings.Save();

				if (_UpdateCommandUITimer != null)
				{
					_UpdateCommandUITimer.Stop();
					_UpdateCommandUITimer = null;
				}

				this.DataContext = null;
			}
			catch (Exception e1)
			{
				// An exception is logged and the window still closes, because no path that throws
				// has set e.Cancel.
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// Main Window PreviewKeyDown Event.
		/// "PreviewKeyDown" EVENT
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Runs only while m_ccPopup is shown; then F10 or either Alt key is marked handled
				// before the window processes it.
				if (m_ccPopup.Visibility == Visibility.Visible)
				{
					// Keyboard.IsKeyDown reads the live key state rather than e.Key, so any key
					// pressed while Alt or F10 is held down is also swallowed.
					if (Keyboard.IsKeyDown(Key.F10) ||
					(Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)))
					{
						// ポップアップにメニューがある場合のF10とALTキー処理対策
						e.Handled = true;
					}
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// Drag Over Event on MainWindow
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void MainWindow_DragOver(object sender, System.Windows.DragEventArgs e)
		{
			try
			{
				// Copy is offered only for exactly one existing file, while offline and with no
				// network transfer running; in every other case the cursor shows no-drop.
				string filePath = GetDragSourceSingleFile(e);
				if (filePath != null && !A5000Document.GetDocument().Connected && !TcpNetworkManager.GetInstance().IsWorking)
				{
					e.Effects = DragDropEffects.Copy;
				}
				else
				{
					e.Effects = DragDropEffects.None;
				}

				e.Handled = true;
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// Drop Event on MainWindow
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void MainWindow_Drop(object sender, System.Windows.DragEventArgs e)
		{
			try
			{
				string filePath = GetDragSourceSingleFile(e);
				// The same conditions are checked again, because the connection or network state
				// may have changed between DragOver and the drop.
				if (filePath != null && !A5000Document.GetDocument().Connected && !TcpNetworkManager.GetInstance().IsWorking)
				{
					// BeginInvoke queues the open, so Drop returns before the edit-end and close
					// prompts in OpenFile run, and errors from OpenFile are caught in
					// OpenFileAsync rather than here.
					Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action<string>(OpenFileAsync), DispatcherPriority.Normal, filePath);
				}
			}
			catch (InvalidFileFormatException e1)
			{
				// The exception's message is shown in an information box titled with the full
				// product name.
				System.Windows.MessageBox.Show(this, e1.Message, MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
			catch (Exception e2)
			{
				LoggingHelper.ErrorLog(e2);
			}
		}

		/// <summary>
		/// Drag Enter Event on MainWindow
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void MainWindow_DragEnter(object sender, System.Windows.DragEventArgs e)
		{
			try
			{
				// The effect shown while the pointer moves comes from DragOver, which runs after
				// this and replaces None when the drop is allowed.
				e.Effects = DragDropEffects.None;
				e.Handled = true;
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// Command UI Update Event on timer.
		/// "Tick" EVENT
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void UpdateCommandUITimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// The tick only queues InvalidateRequerySuggested at SystemIdle, so every
				// CanExecute handler below runs again roughly once a second while the UI is
				// otherwise idle.
				System.Action procPerform = delegate
				{
					System.Windows.Input.CommandManager.InvalidateRequerySuggested();
				};

				this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, procPerform);
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void UpdateUnitViewTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// Stopped first so the timer acts as a one-shot: each Start from
				// cmdBindNew_Executed produces exactly one refresh, even if a later step throws.
				_UpdateUnitViewTimer.Stop();

				// Closes the wait dialog shown while CreateUnit ran, shows the initial-operation
				// button again after cmdBindNew_Executed hid it, and rebuilds the unit views.
				A5000Document.GetDocument().CloseWaitForFinishDlg();
				A5000Director.Instance.MainWndViewModel.InitialOpeViewModel.IsInitOpeBtnVisible = true;
				A5000Director.Instance.NotifyUnitViewSetupChanged();
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// notify disconnect edit port.
		/// "NotifyDisconnectEditPort" EVENT
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void tcpManager_NotifyDisconnectEditPort(object sender, NotifyDataEditEventArgs e)
        {
            try
            {
                // Only a visible monitor is closed; closing it raises LevelMonitorWindow_Closed,
                // which clears the field so the next meter selection builds a new window.
                if (_LevelMonitroWindow != null && _LevelMonitroWindow.IsVisible)
                {
                    _LevelMonitroWindow.Close();
                }

                // Requeries at once, so commands that depend on the connection are checked again
                // without waiting for the next timer tick.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// notify close edit port.
		/// "NotifyCloseEditPort" EVENT
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void tcpManager_NotifyCloseEditPort(object sender, NotifyDataEditEventArgs e)
		{
			try
			{
				// isNotify stays true unless the event carries a DataEditManager that reports
				// IsDisconnected; a null or different DataEditState still shows the prompt.
				bool isNotify = true;

				DataEditManager editManager = e.DataEditState as DataEditManager;
				if (editManager != null)
				{
					if (editManager.IsDisconnected)
					{
						isNotify = false;
					}
				}

				if (isNotify)
				{
					// Set to Error before the modal prompt, so the connection state already reads
					// Error while the user decides.
					DataDynamic.Instance.SetConnectState(ConnectState.Error);

                    // The prompt is owned by the application's main window; Yes queues a
                    // reconnect, and No ends the session and closes the status port.
                    MessageBoxResult mbResult = System.Windows.MessageBox.Show(
					System.Windows.Application.Current.MainWindow,
					string.Format("{0}\r\n{1}", MELDARIA.A5000.Data.Properties.Resources.NETWORK_MES_CONNECTIONCLOSED, MELDARIA.A5000.Data.Properties.Resources.NETWORK_MES_RECONNECT_Q),
					MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
					MessageBoxButton.YesNo,
					MessageBoxImage.Exclamation);
					switch (mbResult)
					{
						case MessageBoxResult.Yes:
							// Connect is queued at Normal priority instead of being called inline,
							// so it starts after this handler returns; its bool? result is not
							// used.
							Dispatcher.CurrentDispatcher.BeginInvoke(
								DispatcherPriority.Normal,
								new Func<bool?>(Network.Network.Connect));
							break;

						case MessageBoxResult.No:
							// Ends the document's connection and closes the status port, then
							// requeries so that commands depending on the connection update.
							A5000Document.GetDocument().EndConnect();
							TcpNetworkManager.GetInstance().CloseStatusPort();
							System.Windows.Input.CommandManager.InvalidateRequerySuggested();
							break;

						default:
							// do noting
							break;
					}
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// notify download data complete.
		/// "NotifyDownloadDataComplete" EVENT
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void tcpManager_NotifyDownloadDataComplete(object sender, EventArgs e)
		{
			try
			{
				// A finished download only triggers a rebuild of the unit views from the current
				// setup.
				A5000Director.Instance.NotifyUnitViewSetupChanged();
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// logfile recieve request.
		/// "LogRecieveRequested" EVENT
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void Maintenance_LogFileRecieveRequested(object sender, NotifyRealTimeLogDataRequestEventArgs e)
		{
			try
			{
				// Only a request to switch on starts receiving the log file; a request with IsOn
				// false is ignored here.
				if (e.IsOn)
				{
					TcpNetworkManager tcp = TcpNetworkManager.GetInstance();
					tcp.BeginReceiveLogFile();
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// notify maintenance window closed.
		/// "Closed" EVENT
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event argument</param>
		private void MaintenanceWindow_Closed(object sender, EventArgs e)
		{
			try
			{
				// Removing the handler and nulling the field lets the next Maintenance click build
				// a new window, while _MaintenanceViewModel is kept and reused.
				if (_MaintenanceWindow != null)
				{
					_MaintenanceWindow.Closed -= new EventHandler(MaintenanceWindow_Closed);
					_MaintenanceWindow = null;
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

        private void TargetBoxManager_NotifyTargetBoxChangedEvent(object sender, NotifyTargetBoxChangedEventArgs e)
        {
            try
            {
                // Opens a monitor only when a view is requested for an active meter box; other
                // boxes, or changes without OpenView, leave any open monitor as it is.
                if (e.ActiveBox != null && e.OpenView)
                {
                    if (e.ActiveBox.IsMeter)
                    {
                        // Created once and shown again on later meter selections; it is rebuilt
                        // only after LevelMonitorWindow_Closed has set the field back to null.
                        if (_LevelMonitroWindow == null)
                        {
                            _LevelMonitroWindow =
                                    new SubViewCtrl.ViewWindow(new SubViewCtrl.ManagedViewWindowViewModel(ManagedViewKind.LevelMonitor,
                                    A5000Director.Instance.LevelMonitorViewModel));
                            _LevelMonitroWindow.Closed += new EventHandler(LevelMonitorWindow_Closed);
                        }
                        _LevelMonitroWindow.Show();
                    }
                }
            }
            catch (Exception e1)
            {
                LoggingHelper.ErrorLog(e1);
            }
        }

        private void LevelMonitorWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                if (_LevelMonitroWindow != null)
                {
                    // Removing the handler before nulling the field keeps this window's later
                    // events from reaching the handler.
                    _LevelMonitroWindow.Closed -= new EventHandler(LevelMonitorWindow_Closed);
                    _LevelMonitroWindow = null;
                }
            }
            catch (Exception e1)
            {
                LoggingHelper.ErrorLog(e1);
            }
        }

		/// <summary>
		/// Entry point for deferred opens from Drop and FileOpenAtStartup; it catches and logs
		/// everything, so an InvalidFileFormatException thrown by OpenFile is logged here rather
		/// than shown.
		/// </summary>
		private void OpenFileAsync(string sFilePath)
		{
			try
			{
				OpenFile(sFilePath);
			}
			catch (Exception e2)
			{
				LoggingHelper.ErrorLog(e2);
			}
		}

		/// <summary>
		/// Order matters: a pending edit or a refused close aborts before the current document is
		/// closed, and the file is opened only after the close. Auto connect runs once the file has
		/// loaded (Document_FileLoaded).
		/// </summary>
		private void OpenFile(string sFilePath)
		{
			A5000Document doc = A5000Document.GetDocument();

			// The wait cursor stays for the whole sequence, including any prompts from
			// QueryEditEnd and CanClose, and is restored when the using block is left by any
			// return.
			using (new ChangeCursor(Cursors.Wait))
			{
				if (doc.QueryEditEnd() == EditEndResult.Cancel)
				{
					return;
				}

				if (!doc.CanClose())
				{
					return;
				}

				doc.Close(true);

				// When OpenFile returns false, the method returns with the earlier document
				// already closed.
				if (!doc.OpenFile(sFilePath))
				{
					return;
				}
			}
		}

		/// <summary>
		/// The file loads in the background after OpenFile has returned, so its auto connect
		/// setting is read here.
		/// </summary>
		private void Document_FileLoaded(object sender, EventArgs e)
		{
			// Any FileLoaded the document raises with AutoConnect set starts a connection,
			// whichever path loaded the file.
			if (A5000Document.GetDocument().AutoConnect)
			{
				Network.Network.Connect();
			}
		}

        /// <summary>
        /// Returns the path only when the drag data holds exactly one entry and that entry is an
        /// existing file; two files, a folder, or data that is not a file drop all give null.
        /// </summary>
        private string GetDragSourceSingleFile(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                string[] fileOrFolder = (string[])e.Data.GetData(DataFormats.FileDrop, true);
                if ((fileOrFolder.Length == 1) &&
                    System.IO.File.Exists(fileOrFolder[0]))
                {
                    return fileOrFolder[0];
                }
            }
            return null;
        }

        /// <summary>
        /// VersionDlg receives this as a callback; when offline it asks for a folder and saves the
        /// log there, and while connected, or if the dialog is cancelled, it does nothing.
        /// </summary>
        private void SaveErrorLog()
        {
            A5000Document document = A5000Document.GetDocument();
            if (!document.Connected)
            {
                System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
                folder.Description = "Save Log-File";
                System.Windows.Forms.DialogResult res = folder.ShowDialog();

                if (res == System.Windows.Forms.DialogResult.OK)
                {
                    LoggingHelper.SaveLog(folder.SelectedPath);
                }
            }
        }

        /// <summary>
        /// The document runs this later as the deferred disconnect; it ends the document connection
        /// and then closes the edit port and the status port, in that order.
        /// </summary>
        private void EndConnectAsync(bool withoutConfirm)
        {
            try
            {
                A5000Document.GetDocument().EndConnect();
                //ネットワーク切断
                TcpNetworkManager.GetInstance().CloseEditPort();
                TcpNetworkManager.GetInstance().CloseStatusPort();
            }
            catch (Exception e1)
            {
                LoggingHelper.ErrorLog(e1);
            }
        }
		
		#endregion

		#region command

        /// <summary>
        /// Runs close, New, a view refresh, then CreateUnit under a wait cursor; the unit view
        /// timer later closes the wait dialog and shows again the initial-operation button hidden
        /// here.
        /// </summary>
        private void cmdBindNew_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                A5000Document document = A5000Document.GetDocument();
                // A Cancel answer skips everything except the final Focus; e.Handled is set only
                // when CanClose refuses.
                if (document.QueryEditEnd() != EditEndResult.Cancel)
                {
                    if (document.CanClose())
                    {
                        document.Close(true);
                        document.New();
                        A5000Director.Instance.NotifyUnitViewSetupChanged();
                        A5000Director.Instance.MainWndViewModel.InitialOpeViewModel.IsInitOpeBtnVisible = false;
                        this.Focus();

                        using (new MELDARIA.WPFHelper.ChangeCursor(Cursors.Wait))
                        {
                            document.CreateUnit(UnitCreatePurpose.New);
                        }
                        _UpdateUnitViewTimer.Start();
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
                this.Focus();
            }
            catch (Exception e1)
            {
                LoggingHelper.ErrorLog(e1);
            }
        }

		private void cmdBindNew_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				e.CanExecute = true;
				
				A5000Document document = A5000Document.GetDocument();
				
				// Disabled while connected or while DataParam reports an edit in progress.
				if (document.Connected || DataParam.Instance.IsEditing)
				{
					e.CanExecute = false;
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindOpen_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				if (document.QueryEditEnd() != EditEndResult.Cancel)
				{
					// The pending-edit prompt runs before the file dialog; once a file is chosen,
					// OpenFile repeats that check and then runs CanClose, the close and the open,
					// synchronously, unlike the drop path.
					string filePath = document.FileOpenWithDialog();
					if (filePath != null)
					{
						OpenFile(filePath);
					}
				}
				this.Focus();
			}
			catch (InvalidFileFormatException e1)
			{
				// An invalid file is reported in a box titled with the short product name, whereas
				// the drop path uses the full name.
				System.Windows.MessageBox.Show(this, e1.Message, MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT, MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
			catch (Exception e2)
			{
				LoggingHelper.ErrorLog(e2);
			}
		}

		private void cmdBindOpen_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				e.CanExecute = true;
				A5000Document document = A5000Document.GetDocument();

				// Unlike New, an edit in progress does not disable Open; Executed handles it
				// through QueryEditEnd.
				if (document.Connected)
				{
					e.CanExecute = false;
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}
		
		private void cmdBindSave_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				A5000Document.GetDocument().FileSave();
				this.Focus();
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindSave_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();

				// Save and Save As need a valid unit but, unlike Open, stay enabled while
				// connected.
				if (!document.HasValidUnit)
				{
					e.CanExecute = false;
					return;
				}

				e.CanExecute = true;
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}
		private void cmdBindSaveAs_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				A5000Document.GetDocument().FileSaveWithDialog();
				this.Focus();
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindSaveAs_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();

				if (!document.HasValidUnit)
				{
					e.CanExecute = false;
					return;
				}

				e.CanExecute = true;
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindClose_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				if (document.QueryEditEnd() == EditEndResult.Cancel)
				{
					return;
				}

				if (!document.CanClose())
				{
					return;
				}

				// Same sequence as Closing, but the window stays open and the unit views are
				// rebuilt for the now empty document.
				document.Close(true);

				A5000Director.Instance.NotifyUnitViewSetupChanged();
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindClose_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				e.CanExecute = true;
				A5000Document document = A5000Document.GetDocument();

				// Disabled while connected or without a valid unit; Exit has no such check.
				if (document.Connected || !document.HasValidUnit)
				{
					e.CanExecute = false;
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdVersionInfo_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
                A5000Document document = A5000Document.GetDocument();
                // VersionDlg receives SaveErrorLog as its log-save action, plus the connected and
                // valid-unit flags read once when the dialog opens.
                VersionDlg dialog = new VersionDlg(SaveErrorLog, document.Connected, document.HasValidUnit);
				dialog.ShowDialog();
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindExit_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				if (document.QueryEditEnd() == EditEndResult.Cancel)
				{
					return;
				}

				if (!document.CanClose())
				{
					return;
				}

				// Close raises MainWindow_Closing, which asks QueryEditEnd and CanClose again
				// before closing the document and saving settings.
				this.Close();
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindExit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void cmdCut_Executed(object sender, ExecutedRoutedEventArgs e)
		{

		}

		private void cmdCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
		}

		private void cmdCopy_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				BoxEntity ent = TargetBoxManager.Instance.ActiveTargetBox;
				ICopyPasteData copyData = A5000Document.GetDocument().Unit.GetBoxDataObj(ent) as ICopyPasteData;
				if (copyData != null)
				{
					// The clipboard format name comes from the box type, so Paste finds the data
					// by name only on a target box whose type maps to the same name.
					string name = DataConst.GetBoxDataFormats(ent.BoxType);
					System.Windows.Clipboard.SetData(name, copyData);
                    System.Console.WriteLine(ent.BoxType.ToString() + " CopyToClipboard");
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();

				if (document.HasValidUnit)
				{
					BoxEntity ent = TargetBoxManager.Instance.ActiveTargetBox;
					// Copy needs a valid unit, a box type that IsEnableCopyPasteBox allows, and a
					// data object that implements ICopyPasteData; every other case sets false.
					if (IsEnableCopyPasteBox(ent))
					{
						ICopyPasteData copyData = document.Unit.GetBoxDataObj(ent) as ICopyPasteData;
						
						if (copyData != null)
						{
							e.CanExecute = true;
							return;
						}
					}
				}

				e.CanExecute = false;
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdPaste_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				BoxEntity ent = TargetBoxManager.Instance.ActiveTargetBox;
				ICopyPasteData copyData = A5000Document.GetDocument().Unit.GetBoxDataObj(ent) as ICopyPasteData;
				if (copyData != null)
				{
					System.Windows.IDataObject dataObj = System.Windows.Clipboard.GetDataObject();
					if (dataObj != null)
					{
						// Pastes only when the target accepts the clipboard contents, the format
						// for this box type is present, and the stored data is not null.
						if (copyData.IsEnablePaste(dataObj))
						{
							string name = DataConst.GetBoxDataFormats(ent.BoxType);

							if (dataObj.GetDataPresent(name))
							{
								object data = dataObj.GetData(name);
								if (data != null)
								{
									copyData.PasteData(data);
                                    System.Console.WriteLine(ent.BoxType.ToString() + " Paste");
                                }
							}
						}
					}
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();

				if (document.HasValidUnit)
				{
					BoxEntity ent = TargetBoxManager.Instance.ActiveTargetBox;
					if (IsEnableCopyPasteBox(ent))
					{
						ICopyPasteData copyData = document.Unit.GetBoxDataObj(ent) as ICopyPasteData;

						if (copyData != null)
						{
							// The clipboard is read on every requery, so Paste enables once
							// matching data is copied; when an earlier check fails, nothing is
							// assigned and CanExecute keeps its default false.
							System.Windows.IDataObject dataObj = System.Windows.Clipboard.GetDataObject();
							e.CanExecute = copyData.IsEnablePaste(dataObj);
						}
					}
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdClear_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				BoxEntity ent = TargetBoxManager.Instance.ActiveTargetBox;
				ICopyPasteData copyData = A5000Document.GetDocument().Unit.GetBoxDataObj(ent) as ICopyPasteData;
				if (copyData != null)
				{
					copyData.ClearData();
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}
		
		private void cmdClear_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				if (document.HasValidUnit)
				{
					BoxEntity ent = TargetBoxManager.Instance.ActiveTargetBox;
					ICopyPasteData copyData = document.Unit.GetBoxDataObj(ent) as ICopyPasteData;
					if (copyData != null)
					{
						// HPFB boxes can never be cleared; any other box can be cleared unless its
						// data reports IsProtected.
						if (ent.BoxType == BoxType.HPFB)
						{
							e.CanExecute = false;
						}
						else
						{
							e.CanExecute = !copyData.IsProtected;
						}
					}
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		/// <summary>
		/// Returns false for SDelay, MDelay, HPFB and Mix and true for every other type; the Copy
		/// and Paste CanExecute checks call it.
		/// </summary>
		private bool IsEnableCopyPasteBox(BoxEntity entBox)
		{
			switch (entBox.BoxType)
			{
				case BoxType.SDelay:
				case BoxType.MDelay:
				case BoxType.HPFB:
				case BoxType.Mix:
					return false;
				default:
					break;
			}

			return true;
		}

		private void cmdBindConnect_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				// After Connect, the views are rebuilt, and then the old-version correction and
				// FinishingFileLoad run on the document, in that order.
				Network.Network.Connect();
				A5000Director.Instance.NotifyUnitViewSetupChanged();

				A5000Document document = A5000Document.GetDocument();
				if (document != null)
				{
					document.CorrespondOldVersionData();
					document.FinishingFileLoad();
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindConnect_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				e.CanExecute = false;
				// Needs all four conditions: offline, NewConnectionReady, a valid unit and no edit
				// in progress; for example, an edit in progress keeps Connect disabled even with a
				// ready unit.
				if (!document.Connected && document.NewConnectionReady && document.HasValidUnit && !DataParam.Instance.IsEditing)
				{
					e.CanExecute = true;
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindDisconnect_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				// Store or Trash hands EndConnectAsync to PrepareToPendingEndConnect instead of
				// disconnecting here; Nocare disconnects at once; any other answer, such as
				// Cancel, leaves the connection up.
				switch (document.QueryEditEnd())
				{
					case EditEndResult.Store:
					case EditEndResult.Trash:
						{
							document.PrepareToPendingEndConnect((Action<bool>)EndConnectAsync, false);
							break;
						}
					case EditEndResult.Nocare:
						{
							document.EndConnect();

							//ネットワーク切断
							TcpNetworkManager.GetInstance().CloseEditPort();
							TcpNetworkManager.GetInstance().CloseStatusPort();
							break;
						}
					default:
						{
							//何もしない.
							break;
						}
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindDisconnect_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				if (document.Connected)
				{
					e.CanExecute = true;
				}
				else
				{
					e.CanExecute = false;
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdNetworkSetting_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				Network.Network.Setting();
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}
		private void cmdNetworkSetting_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();

				// Network settings can be changed only offline and with a valid unit.
				if (document.HasValidUnit && !document.Connected)
				{
					e.CanExecute = true;
				}
				else
				{
					e.CanExecute = false;
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdAutoConnect_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();

				// Toggles AutoConnect and marks the document modified; Document_FileLoaded reads
				// this flag on later loads.
				if (document.AutoConnect)
				{
					document.AutoConnect = false;
				}
				else
				{
					document.AutoConnect = true;
				}

				// データ変更フラグの設定
				document.IsModified = true;
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdAutoConnectx_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				// Toggling is allowed only offline and with a valid unit, the same rule as network
				// settings.
				if (!document.Connected && document.HasValidUnit)
				{
					e.CanExecute = true;
				}
				else
				{
					e.CanExecute = false;
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBulkRx_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				// On success, views are rebuilt and the old-version correction applied; on
				// failure, any unit present is closed and views rebuilt; FinishingFileLoad runs in
				// both cases.
				bool result = Network.Network.BulkReceive();
				A5000Document document = A5000Document.GetDocument();
				// Closes the preparation message that CreateUnit(BulkReceive) showed.
				document.CloseWaitForFinishDlg();

				if (result)
				{
					A5000Director.Instance.NotifyUnitViewSetupChanged();
					//データファイル以外からの読み込みは旧バージョン対応を行える.
					document.CorrespondOldVersionData();
				}
				else
				{
					if (document.Unit != null)
					{
						document.Close(true);
					}
					A5000Director.Instance.NotifyUnitViewSetupChanged();
				}
				document.FinishingFileLoad();
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBulkRx_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				// Enabled only on an empty offline document: no valid unit and no connection.
				if (!document.HasValidUnit && !document.Connected)
				{
					e.CanExecute = true;
				}
				else
				{
					e.CanExecute = false;
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindPresetPanelOpenClose_Executed(object sender, ExecutedRoutedEventArgs e)
		{

		}

		private void cmdBindPresetPanelOpenClose_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				A5000Document document = A5000Document.GetDocument();
				e.CanExecute = false;
				if (document.HasValidUnit)
				{
					e.CanExecute = true;
				}
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindPresetChange_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
                // Convert.ToInt32 turns the parameter into the memory number, and a null parameter
                // becomes memory 0; the live IsEditing flag is passed on to ChangeMemory.
                A5000Document.GetDocument().ChangeMemory(System.Convert.ToInt32(e.Parameter), DataParam.Instance.IsEditing, false, true);
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindPresetChange_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				bool isValid = true;
				A5000Document document = A5000Document.GetDocument();

				// Choosing the current memory is allowed only while editing; for example, with
				// current memory 3, parameter 3 and no edit in progress, the command is disabled.
				if (e.Parameter != null)
				{
					if (DataStatic.CurrentMemoryNo == System.Convert.ToInt32(e.Parameter))
					{
						if (!DataParam.Instance.IsEditing)
						{
							isValid = false;
						}
					}
				}

				e.CanExecute = isValid;
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindPresetStore_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				bool isEdit;
				int memoryNo;
				isEdit = DataParam.Instance.IsEditing;

				// Parameter 0 means the current memory, with isEdit forced false; another number
				// forces true; the same number keeps IsEditing. With current memory 2: 0 gives
				// Store(2,false), 5 gives Store(5,true), 2 gives Store(2,IsEditing).
				memoryNo = System.Convert.ToInt32(e.Parameter);
				if (memoryNo == 0)
				{
					memoryNo = DataStatic.CurrentMemoryNo;
					isEdit = false;
				}
				else if (memoryNo != DataStatic.CurrentMemoryNo)
				{
					isEdit = true;
				}
                A5000Document.GetDocument().StoreToMemory(memoryNo, isEdit);
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindPresetStore_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				bool isValid = true;
				A5000Document document = A5000Document.GetDocument();
				if (!document.HasValidUnit)
				{
					isValid = false;
				}
				else if (e.Parameter != null)
				{
					// Storing to the current memory or to 0 needs an edit in progress; any other
					// number is allowed whenever the unit is valid.
					if ((DataStatic.CurrentMemoryNo == System.Convert.ToInt32(e.Parameter)) || (System.Convert.ToInt32(e.Parameter) == 0))
					{
						if (!DataParam.Instance.IsEditing)
						{
							isValid = false;
						}
					}
				}


				e.CanExecute = isValid;
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindPresetTrash_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
                // Selects the current memory again with the same arguments a preset change uses;
                // CanExecute enables it only while editing.
                A5000Document.GetDocument().ChangeMemory(DataStatic.CurrentMemoryNo, DataParam.Instance.IsEditing, false, true);
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}

		private void cmdBindPresetTrash_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				bool isValid = true;

				if (!DataParam.Instance.IsEditing)
				{
					isValid = false;
				}

				e.CanExecute = isValid;
			}
			catch (Exception e1)
			{
				LoggingHelper.ErrorLog(e1);
			}
		}


		private void cmdRibbonBtnClick_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// e.Parameter is cast directly, so it must be a boxed MenuKind; Maintenance shows one
			// shared non-modal window, other kinds a modal SettingWindow, and kinds with no view
			// model do nothing.
			MenuKind kind = (MenuKind)e.Parameter;
			if (kind == MenuKind.Maintenance)
			{
                if (_MaintenanceWindow == null)
                {
                    ISettingViewModel viewModel = CreateSettingViewModel(kind);
                    _MaintenanceWindow =
                            new SubViewCtrl.ViewWindow(new SubViewCtrl.ManagedViewWindowViewModel(ManagedViewKind.MaintenanceWindow, viewModel));
                    _MaintenanceWindow.Closed += new EventHandler(MaintenanceWindow_Closed);
                }
				_MaintenanceWindow.Show();
			}
			else
			{
				ISettingViewModel viewModel = CreateSettingViewModel(kind);
				if (viewModel != null)
				{
					SubViewCtrl.SettingWindow settingWindow = new SubViewCtrl.SettingWindow(new SubViewCtrl.SettingDialogViewModel(viewModel));
					if (settingWindow != null)
					{
						settingWindow.ShowDialog();
					}
				}
			}
		}

		private ISettingViewModel CreateSettingViewModel(MenuKind nMenuKind)
		{
			// Port, unit name and preset settings get a new view model on every call, Maintenance
			// returns the cached one, and any other kind returns null.
			if (nMenuKind == MenuKind.PortSetting)
			{
				return new PortSettingViewModel();
			}
			else if (nMenuKind == MenuKind.UnitNameSetting)
			{
				return new UnitNameSettingViewModel();
			}
			else if (nMenuKind == MenuKind.PresetSetting)
			{
				return new PresetSettingViewModel();
			}
			else if (nMenuKind == MenuKind.Maintenance)
			{
				if (_MaintenanceViewModel == null)
				{
					_MaintenanceViewModel = new MaintenanceSettingViewModel();
				}
				return _MaintenanceViewModel;
			}

			return null;
		}

		private void cmdRibbonBtnClick_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			A5000Document document = A5000Document.GetDocument();
			// Ribbon buttons are enabled only with a valid unit; this handler has no try/catch.
			if (document.HasValidUnit)
			{
				e.CanExecute = true;
			}
		}

		private void cmdFileOpenAtStartup_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				// A parameter that is not a string is ignored; a path is opened through the same
				// deferred OpenFileAsync route that a drop uses.
				string filePath = e.Parameter as string;
				if (filePath != null)
				{
                    if (filePath != null)
					    Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action<string>(OpenFileAsync), DispatcherPriority.Normal, filePath);
				}
			}
			catch (Exception e2)
			{
				LoggingHelper.ErrorLog(e2);
			}
		}

		private void cmdChangeTheme_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Spaces are removed from the parameter's text before it is passed to App.ChangeTheme;
			// for example, "Dark Blue" becomes "DarkBlue".
			string theme = e.Parameter.ToString().Replace(" ", "");
			((App)(System.Windows.Application.Current)).ChangeTheme(theme);
		}



		#endregion
	}
}
