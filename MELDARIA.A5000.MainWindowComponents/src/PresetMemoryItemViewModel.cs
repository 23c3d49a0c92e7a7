/*
 * Wraps the preset data object for one memory number, fetched from DataStatic, and exposes its
 * name plus a grid position for laying items out. The position places memories in four rows,
 * filled column by column. Data-model property changes pass through an override that adds one
 * extra notification before the base handling.
 */
using System;
using System.ComponentModel;

using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.MainWindowComponents
{
    public class PresetMemoryItemViewModel : DataViewModelBase
    {
        public PresetMemoryItemViewModel(int nMemoryNo)
            : base(DataStatic.Instance.GetPresetDataObj(nMemoryNo, false))
        {
            try
            {
                this.MemoryNo = nMemoryNo;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #region Properties
        public int MemoryNo { get; private set; }
        public PresetDataObj DataObj
        {
            get
            {
                // Yields null if the wrapped object is not a PresetDataObj; NameText then
                // dereferences it directly.
                return this._data as PresetDataObj;
            }
        }
        public string MemoryNoText
        {
            get { return this.MemoryNo.ToString(); }
        }
        public string NameText
        {
            get
            {
                return this.DataObj.NameText;
            }
            set
            {
                // Writes straight through to the data object; no notification is raised in this
                // class.
                this.DataObj.NameText = value;
            }
        }
        public int Row
        {
            get
            {
                // Four rows per column: memory 1 gives row 0, memory 4 row 3, memory 5 row 0
                // again. A number below 1 gives a negative row, since C# remainder keeps the sign
                // of the dividend.
                return (this.MemoryNo-1) %  4;
            }
        }
        public int Col
        {
            get
            {
                // Moves to the next column every four memories: memories 1 to 4 give column 0, 5
                // to 8 column 1; memory 7 gives row 2, column 1.
                return (this.MemoryNo-1) / 4;
            }
        }
        #endregion

        #region Command Methods
        #endregion

        #region Event Handler
        
        public override void  DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // A CrossFadeTime change is announced as FadeTimeText, and the base handler then
                // still runs for the original name; errors are logged and swallowed.
                if (e.PropertyName == "CrossFadeTime")
                    {
                        this.OnPropertyChanged("FadeTimeText");
                    }
                base.DataModel_NotifyPropertyChanged(sender, e);
                }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region Private methods
        #endregion

    }
}
