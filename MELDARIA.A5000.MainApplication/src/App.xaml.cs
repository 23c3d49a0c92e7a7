/*
 * Shows the main window at startup and, when a command-line argument is present, runs the startup
 * file-open command on the first argument against that window; startup errors are logged instead
 * of propagating. ChangeTheme loads a theme XAML by name into one merged resource dictionary.
 */
namespace MELDARIA.A5000.MainApplication
{
    using System;
    using System.Windows;
    using MELDARIA.A5000.Data;
    using MELDARIA.WPFHelper;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                MainWindow wndMain = new MainWindow();
                wndMain.Show();

                if (e.Args.Length > 0)
                {
                    M864DCommand.FileOpenAtStartup.Execute(e.Args[0], this.MainWindow);
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private ResourceDictionary dict;

        public void ChangeTheme(string themeName)
        {
            // The dictionary is created and merged only once; later calls only reset Source, so
            // for themeName "Dark" it loads /Themes/Dark.xaml and replaces the previous theme
            // instead of stacking another.
            if (dict == null)
            {
                dict = new System.Windows.ResourceDictionary();
                Application.Current.Resources.MergedDictionaries.Add(dict);
            }

            string uri = string.Format("pack://application:,,,/Themes/{0}.xaml", themeName);
            dict.Source = new Uri(uri);
        }

    }
}
