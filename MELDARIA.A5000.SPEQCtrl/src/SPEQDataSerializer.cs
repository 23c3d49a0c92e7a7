/*
 * Lazily created singleton that moves SPEQ filter data between SPEQChData objects and XML files
 * chosen through Windows Forms file dialogs. Import asks for a file with FileOpenWithDialog, then
 * deserializes it with DTD processing prohibited and no resolver. Export asks for a target with a
 * save dialog and serializes to UTF-8 without a byte-order mark. Both dialogs start in a shared
 * application data folder, which GetSPEQDataFolder creates when it is missing. Errors are logged
 * and shown in a message box, and they reach the caller as null or false return values rather than
 * exceptions.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace MELDARIA.A5000.SPEQCtrl
{
    /// <summary>
    /// SPEQデータの書き出しと読込を行うためのクラス。
    /// </summary>
    public class SPEQDataSerializer
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        private SPEQDataSerializer()
        {
            // 何もしない
        }     // SPEQDataSerializer

        /// <summary>
        /// SPEQデータの書き出し・取り込みオブジェクト。
        /// </summary>
        public static SPEQDataSerializer Instance
        {
            get
            {
                // Created on the first read of Instance and reused afterwards; the private
                // constructor leaves this property as the only way to get one.
                if (_Instance == null)
                {
                    _Instance = new SPEQDataSerializer();
                }     // if
                return _Instance;
            }     // get
        }     // Instance



        /// <summary>
        /// SPEQデータを XML ファイルから読み取ります。
        /// </summary>
        public SPEQChData ImportSPEQData()
        {
            try
            {
                string filePath = FileOpenWithDialog();
                // An empty path means the dialog was cancelled, and null tells the caller that
                // nothing was imported, without any message.
                if (String.IsNullOrEmpty(filePath))
                {
                    return null;
                }     // if
                // A path that does not exist also yields null silently.
                if (!File.Exists(filePath))
                {
                    return null;
                }     // if
                SPEQChData dataSPEQ;
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SPEQChData));
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // With DTDs prohibited and no resolver set, the reader expands no entities and
                    // fetches no external resources. A file containing a DTD throws, and the catch
                    // below reports it.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(fs, settings))
                    {
                        // Deserialization throws on malformed XML or on a root element other than
                        // SPEQList, and the catch turns that into an error message and a null
                        // result.
                        dataSPEQ = (SPEQChData)serializer.Deserialize(reader);
                    }     // using ( XmlReader reader = ... )
                }     // using ( FileStream fs = ... )
                return dataSPEQ;
            }
            catch (Exception ex)
            {
                // The message appends the exception text to the resource string, so the user sees
                // the reader's reason.
                LoggingHelper.ErrorLog(ex);
                MessageBox.Show(Application.Current.MainWindow,
                    String.Format("{0}\n{1}", MELDARIA.A5000.Data.Properties.Resources.SPEQ_ERROR_XMLFILE_IMPORT, ex.Message.ToString()),
                    MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return null;
            }     // try-catch
        }     // ImportSPEQData

        /// <summary>
        /// SPEQデータを XML ファイルに書き出します。
        /// </summary>
        public bool? ExportSPEQData(SPEQChData dataSPEQ)
        {
            try
            {
                SaveFileDialog dlgSave = new SaveFileDialog();
                // Builds a filter from the resource title and extension: a title T and extension x
                // give "T Files (*.x)|*.x".
                string filter = String.Format("{0} Files (*.{1})|*.{2}",
                    MELDARIA.A5000.Data.Properties.Resources.FILE_TITLE_SPEQ, MELDARIA.A5000.Data.Properties.Resources.FILE_EXTENTION_SPEQ, MELDARIA.A5000.Data.Properties.Resources.FILE_EXTENTION_SPEQ);
                string defaultExt = MELDARIA.A5000.Data.Properties.Resources.FILE_EXTENTION_SPEQ;
                dlgSave.Filter = filter;
                dlgSave.DefaultExt = defaultExt;
                dlgSave.InitialDirectory = GetSPEQDataFolder();
                dlgSave.FilterIndex = 0;
                dlgSave.FileName = @"ExportedData";
                dlgSave.Title = MELDARIA.A5000.Data.Properties.Resources.SPEQ_EXPORT_TITLE;
                // RestoreDirectory restores the process's current directory after the dialog
                // closes, and OverwritePrompt asks before an existing file is replaced.
                dlgSave.RestoreDirectory = true;
                dlgSave.OverwritePrompt = true;
                dlgSave.CheckPathExists = true;
                if (dlgSave.ShowDialog() == DialogResult.OK)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SPEQChData));
                    // The writer truncates any existing file (append false) and writes UTF-8
                    // without a BOM.
                    using(StreamWriter sw =new StreamWriter(dlgSave.FileName, false, new System.Text.UTF8Encoding(false)))
                    {
                        serializer.Serialize(sw, dataSPEQ);
                        sw.Close();
                        // True is returned only after Serialize completes. A cancelled dialog
                        // falls through to null, and any exception returns false after the
                        // message.
                        return true;
                    }     // using sw = new StreamWriter
                }     // if
                return null;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                MessageBox.Show(Application.Current.MainWindow,
                    String.Format("{0}\n{1}", MELDARIA.A5000.Data.Properties.Resources.SPEQ_ERROR_XMLFILE_EXPORT, ex.Message.ToString()),
                    MELDARIA.A5000.Data.Properties.Resources.PRODUCT_NAME_SHORT,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }     // try-catch
        }     // ExportSPEQData


        #region -> private Methods

        /// <summary>
        /// フォルダおよびファイルの選択。
        /// </summary>
        /// <returns></returns>
        private string FileOpenWithDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            string filter = String.Format("{0} Files (*.{1})|*.{2}",
                MELDARIA.A5000.Data.Properties.Resources.FILE_TITLE_SPEQ, MELDARIA.A5000.Data.Properties.Resources.FILE_EXTENTION_SPEQ, MELDARIA.A5000.Data.Properties.Resources.FILE_EXTENTION_SPEQ);
            string defaultExt = MELDARIA.A5000.Data.Properties.Resources.FILE_EXTENTION_SPEQ;
            dlg.Filter = filter;
            dlg.DefaultExt = defaultExt;
            dlg.InitialDirectory = GetSPEQDataFolder();
            dlg.FilterIndex = 0;
            dlg.Title = MELDARIA.A5000.Data.Properties.Resources.SPEQ_IMPORT_TITLE;
            // Only one file can be picked, and the read-only checkbox is hidden.
            dlg.Multiselect = false;
            dlg.ReadOnlyChecked = false;
            dlg.ShowReadOnly = false;
            // DialogResult.OK returns the selected path; any other result returns an empty string,
            // which ImportSPEQData treats as a cancel.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.FileName;
            }     // if
            else
            {
                return String.Empty;
            }     // if
        }     // FileOpenWithDialog

        /// <summary>
        /// SPEQ書込データ格納フォルダを取得します。
        /// </summary>
        /// <returns></returns>
        private static string GetSPEQDataFolder()
        {
            // Files go under the shared application data folder, in MELDARIA\A5000\SPEQ.
            string strSPEQFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            string strCompanyName = String.Format(@"{0}\{1}\SPEQ", "MELDARIA", "A5000");
            // Example: "C:\ProgramData" gives "C:\ProgramData\MELDARIA\A5000\SPEQ\".
            string strFilepath = string.Format(@"{0}\{1}\", strSPEQFolderPath, strCompanyName);

            // 指定したフォルダーが存在するか
            if (!Directory.Exists(strFilepath))
            {
                // フォルダーの作成
                DirectoryInfo di = new DirectoryInfo(strSPEQFolderPath);
                if (di != null)
                {
                    // CreateSubdirectory creates every missing level of the relative path. If this
                    // throws, the exception leaves the method and the callers' try blocks report
                    // it as an import or export error.
                    di.CreateSubdirectory(strCompanyName);
                }     // if
                // フォルダーの再チェック
                if (!Directory.Exists(strFilepath))
                {
                    // If the folder still does not exist, an empty string is returned and the
                    // dialog gets an empty InitialDirectory.
                    return "";
                }     // if
            }     // if
            return strFilepath;
        }     // GetSPEQDataFolder

        #endregion
        #region << Private Fields >>
        /// <summary>
        /// Holds the singleton created by Instance; it is null until the first access.
        /// </summary>
        private static SPEQDataSerializer _Instance;
        #endregion
    }     // SPEQDataSerializer
}     // MELDARIA.A5000.SPEQCtrl
