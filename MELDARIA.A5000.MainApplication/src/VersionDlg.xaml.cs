/*
 * Shows a version dialog over the main window with a banner, the PC application version and, when
 * online, the CPU and DSP versions read from DataDynamic. Clicking the banner while holding Shift
 * and Ctrl on one side drives a shared click counter: three clicks before the one-shot timer fires
 * either run the hidden callback (left side) or redisplay all versions with their fourth part
 * (right side). The timer resets the counter, and closing the dialog unhooks handlers, clears the
 * texts and shuts the timer down.
 */
namespace MELDARIA.A5000.MainApplication
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Input;
    using MELDARIA.A5000.Data;
    using MELDARIA.WPFHelper;

    /// <summary>
    /// VersionDlg.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class VersionDlg : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Counts banner clicks for both gestures; zero means no click window is running, and the
        /// timer callback sets it back to zero.
        /// </summary>
        private int m_nClickCount = 0;
        private TimerHelper m_thClick = new TimerHelper();
        /// <summary>
        /// Run by the left-side gesture; when null, that gesture only resets the counter.
        /// </summary>
        private Action m_dlgHiddenFunction = null;
        private bool _bOnLine;
        private bool _bHasValidUnit;

        public event PropertyChangedEventHandler PropertyChanged;

        public VersionDlg(Action dlgHiddenFunction, bool bOnLine, bool bHasValidUnit)
        {
            try
            {
                InitializeComponent();

                //Click Dlg.
                m_dlgHiddenFunction = dlgHiddenFunction;

                //Online Offline Toggle.
                _bOnLine = bOnLine;
                _bHasValidUnit = bHasValidUnit;

                m_imgBanner.Source = ImageHelper.ConvertToBitmapSource(MELDARIA.A5000.MainApplication.Properties.Resources.Banner);
                Title = MELDARIA.A5000.Data.Properties.Resources.MENU_APP_VERSION_TITLE;
                RefreshVersionText(false, _bOnLine);

                m_thClick.RegisterTimer(1, OnTimerClick);

                this.Closed += VersionDlg_Closed;

                //Dialog must over to Window.
                this.Owner                = App.Current.MainWindow;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                this.DataContext = this;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnNotifyPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate even if a subscriber detaches in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void VersionDlg_Closed(object sender, EventArgs e)
        {
            try
            {
                // Dropping these references lets the dialog, its banner image and the caller's
                // callback be collected; after this m_thClick is null.
                this.Closed -= VersionDlg_Closed;
                m_dlgHiddenFunction = null;

                m_imgBanner.Source = null;

                m_txtPCVersion.Text  = null;
                m_txtCPUVersion.Text = null;
                m_txtDSPVersion.Text = null;

                m_thClick.Close();
                m_thClick = null;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// MainApplication 버전 다이얼로그 숨기기
        /// L-Shift + Lctrl 을 누른 상태에서 3회연속 Click 하세요.
        /// 5초 안에 3회 연속으로 Click 해야 합니다.
        /// 보안 기능은 없으므로 유출조심!
        /// </summary>
        private void m_imgBanner_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // With both left keys held, click one sets the count to 1 and starts timer 1 for
                // 5000, click two makes 2, and click three makes 3, which stops the timer, resets
                // to 0 and runs the callback; if the timer fires first, counting restarts at 1.
                if (Keyboard.IsKeyDown(Key.LeftShift) && Keyboard.IsKeyDown (Key.LeftCtrl) )
                {
                    if (m_nClickCount < 1)
                    {
                        m_nClickCount = 1;
                        m_thClick.Start(1, 5000);
                    }
                    else
                    {
                        ++m_nClickCount;
                        if (m_nClickCount >= 3)
                        {
                            m_thClick.StopAll();
                            m_nClickCount = 0;
                            if (m_dlgHiddenFunction != null)
                            {
                                m_dlgHiddenFunction();
                            }
                        }
                    }
                }
                else if (Keyboard.IsKeyDown(Key.RightShift) && Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    if (m_nClickCount < 1)
                    {
                        m_nClickCount = 1;
                        m_thClick.Start(1, 5000);
                    }
                    else
                    {
                        ++m_nClickCount;
                        if (m_nClickCount >= 3)
                        {
                            m_thClick.StopAll();
                            m_nClickCount = 0;
                            RefreshVersionText(true, _bOnLine);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Fires when the click window ends without a third click and discards the partial count.
        /// </summary>
        private void OnTimerClick(object sender, EventArgs e)
        {
            try
            {
                m_thClick.StopAll();
                m_nClickCount = 0;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void RefreshVersionText(bool bFull, bool bOnLine)
        {
            FileVersionInfo fvi = VersionHelper.GetFileVersion();
            m_txtPCVersion.Text = GetVersionString(fvi.FileMajorPart, fvi.FileMinorPart, fvi.FileBuildPart, fvi.FilePrivatePart, bFull);

            if (bOnLine)
            {
                // The CPU version is read from index 0 and the DSP version from index 1, each with
                // at least four bytes taken as major, minor, build and private.
                List<byte[]> lstCPUDSPVer = DataDynamic.Instance.GetVersion();
                byte[] arrCPU = lstCPUDSPVer[0];
                byte[] arrDSP = lstCPUDSPVer[1];

                m_txtCPUVersion.Text = GetVersionString(arrCPU[0], arrCPU[1], arrCPU[2], arrCPU[3], bFull);
                m_txtDSPVersion.Text = GetVersionString(arrDSP[0], arrDSP[1], arrDSP[2], arrDSP[3], bFull);
            }
            else
            {
                // When offline, the CPU and DSP rows are collapsed rather than left blank, so only
                // the PC version shows.
                m_txtCPUTitle.Visibility = Visibility.Collapsed;
                m_txtDSPTitle.Visibility = Visibility.Collapsed;
                m_txtCPUVersion.Visibility = Visibility.Collapsed;
                m_txtDSPVersion.Visibility = Visibility.Collapsed;
            }
        }

        private static string GetVersionString(int nMajor, int nMinor, int nBuild, int nPrivate, bool bFull)
        {
            if (bFull)
            {
                return string.Format("Version {0}.{1}.{2}.{3}", nMajor, nMinor, nBuild, nPrivate);
            }
            else
            {
                return string.Format("Version {0}.{1}.{2}", nMajor, nMinor, nBuild);
            }
        }
    }
}
