/*
 * Wraps one preset memory slot. The base class holds the PresetDataObj that DataStatic returns for
 * the given memory number, and this class exposes it together with the number and a grid position.
 * Col and Row lay out the 1-based numbers in columns of eight. NameText reads and writes the name
 * directly on that data object.
 */
using System;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.ConfigCtrl
{
    /// <summary>
    /// プリセットViewModel
    /// </summary>
    public class PresetItemViewModel : DataViewModelBase
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PresetItemViewModel(int nMemoryNo)
            : base(DataStatic.Instance.GetPresetDataObj(nMemoryNo, true))
        {
            try
            {
                // Set after the base constructor has already fetched the data object for this
                // number.
                MemoryNo = nMemoryNo;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }//PresetItemViewModel()

        /// <summary>
        /// 列を保持するプロパティです。
        /// </summary>
        public int Col
        {
            get
            {
                // Example: MemoryNo 1 and 8 give column 0, and 9 gives column 1; numbering is
                // treated as starting at 1.
                return (MemoryNo - 1) / 8;
            }
        }//Col

        //// <summary>
        /// 行を保持するプロパティです。
        /// </summary>
        public int Row
        {
            get
            {
                // Example: MemoryNo 9 gives row 0 and 16 gives row 7, so each column holds eight
                // slots.
                return (MemoryNo - 1) % 8;
            }
        }//Row

        /// <summary>
        /// メモリーNoを保持するプロパティです。
        /// </summary>
        public int MemoryNo
        {
            get;
            private set;
        }//MemoryNo

        /// <summary>
        /// データオブジェクトのプリセットデータオブジェクトを取得するプロパティです。
        /// </summary>
        public PresetDataObj DataObj
        {
            get
            {
                // The as-cast yields null if the base data is not a PresetDataObj, and NameText
                // would then throw.
                return _data as PresetDataObj;
            }
        }//DataObj

        /// <summary>
        /// メモリーNoを表示するテキストを取得するプロパティです。
        /// </summary>
        public string MemoryNoText
        {
            get
            {
                return MemoryNo.ToString();
            }
        }//MemoryNoText
        
        /// <summary>
        /// 名称を保持するプロパティです。
        /// </summary>
        public string NameText
        {
            get
            {
                return DataObj.NameText;
            }
            set
            {
                // Writes straight into the data object without raising PropertyChanged, so other
                // bindings to NameText are not refreshed by this setter.
                DataObj.NameText = value;
            }
        }//NameText

        /// <summary>
        /// ユニットからデータを取得します。
        /// </summary>
        public void OKExecute()
        {
        }//OKExecute()

    }//PresetItemViewModel
}//namespace MELDARIA.A5000.ConfigCtrl
