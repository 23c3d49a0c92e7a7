/*
 * Stores a 20-character name as 20 UTF-16 code units padded with zeros. The name moves between a
 * string form, a 40-byte static-data record and edit messages for the device. Name and NameText
 * are two views of the same array, and every path that replaces or refills the array raises
 * notifications for both. PresetDataObj reuses this storage for preset memories. It adds a memory
 * number that goes in front of the name in edit messages and sets the default name.
 */
using System;
using System.Collections.Generic;
using MELDARIA.MVVMHelper;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// 内面フレームで表示する名前データ
    /// </summary>
    [Serializable()]
    public class NameDataObj : DataModelBase, IStaticData, IConfigDialogData, System.ICloneable
    {
        /// <summary>
        /// 名前データQ
        /// </summary>
        ushort[] _unName = new ushort[20];

        /// <summary>
        /// Returns and takes the array itself without copying, so a caller that edits the returned
        /// array changes this object without any notification.
        /// </summary>
        public ushort[] Name
        {
            get
            {
                return this._unName;
            }
            set
            {
                this._unName = value;
                this.OnNotifyPropertyChanged("Name");
                this.OnNotifyPropertyChanged("NameText");
            }
        }

        public string NameText
        {
            get { return GetNameString(this.Name); }
            // Goes through Name, so both notifications fire. A string longer than 20 characters is
            // cut to 20.
            set { Name = GetNameArray(value); }
        }

        /// <summary>
        /// Leaves all 20 code units zero, so NameText starts as an empty string.
        /// </summary>
        public NameDataObj()
        {

        }

        /// <summary>
        /// 名前付きの初期コンストラクタ
        /// </summary>
        /// <param name="strName">名前文字列</param>
        public NameDataObj(string strName)
        {
            try
            {
                this.NameText = strName;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="org"></param>
        private NameDataObj(NameDataObj org)
        {
            try
            {
                this.NameText = org.NameText;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// 文字列からUINT配列に変換
        /// 20文字分なので, 20文字を超える文字列は20文字までの文字列で切り捨てる。
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public static ushort[] GetNameArray(string sName)
        {
            char[] ary = new char[20];
            // For example, 'Mic' copies three chars and leaves the other 17 as NUL, and a
            // 25-character string keeps only its first 20. A null argument makes ToCharArray
            // throw.
            char[] subary = sName.ToCharArray(0, sName.Length <= 20 ? sName.Length : 20);
            subary.CopyTo(ary, 0);

            ushort[] aryTextBuffer = new ushort[20];
            for (int i = 0; i < aryTextBuffer.Length; i++)
            {
                aryTextBuffer[i] = ary[i];//20文字分
            }

            return aryTextBuffer;

        }

        public static string GetNameString(ushort[] aryTextBuffer)
        {
            // The char buffer is fixed at 20, so input with more than 20 elements throws on
            // indexing, and shorter input leaves the rest as NUL. Only trailing NULs are removed
            // below; a NUL in the middle stays in the string.
            char[] ary = new char[20];
            for (int i = 0; i < aryTextBuffer.Length; i++)
            {
                ary[i] = Convert.ToChar(aryTextBuffer[i]);
            }
            string sRet = new string(ary);
            // NULL文字で埋められているので除去
            return sRet.TrimEnd('\0');
        }

        #region IStaticData メンバー

        /// <summary>
        /// Reads 20 UInt16 values (40 bytes) into the existing array in place, so anything holding
        /// that array sees the new name.
        /// </summary>
        public void Read(Stream ms, uint nFileVersion)
        {
            BinaryReader br = new BinaryReader(ms);

            for (int i = 0; i < this._unName.Length; i++)
            {
                this._unName[i] = br.ReadUInt16();
            }

            this.OnNotifyPropertyChanged("Name");
            this.OnNotifyPropertyChanged("NameText");
        }

        /// <summary>
        /// Writes the same 40 bytes in the order Read expects, in little-endian order as
        /// BinaryWriter does.
        /// </summary>
        public void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);

            foreach (var ch in this._unName)
            {
                bw.Write((UInt16)ch);
            }
        }

        /// <summary>
        /// Virtual so PresetDataObj can substitute a default name for the all-zero one. Like Read,
        /// it clears the array in place.
        /// </summary>
        public virtual void InitializeData()
        {
            for (int i = 0; i < this._unName.Length; i++)
            {
                this._unName[i] = 0;
            }

            this.OnNotifyPropertyChanged("Name");
            this.OnNotifyPropertyChanged("NameText");
        }

        #endregion
        #region IConfigDialogData メンバー

        /// <summary>
        /// Wraps the name bytes from StaticDataParser.ParseNAME as the only entry of the list.
        /// </summary>
        public List<byte[]> CreateSendEditData()
        {
            List<byte[]> data = new List<byte[]>();
            byte[] aryData = StaticDataParser.ParseNAME(this._unName);

            data.Add(aryData);

            return data;
        }

        public List<byte[]> CreateSendEditData(int TAGET)
        {
            List<byte[]> data = new List<byte[]>();

            //チャンネル番号 + 名前配列のbyte配列を作る。
            //1(ch No) + 20 * UInt16(2Byte) = 41byte
            byte[] ary = new byte[41];
            byte[] aryname = StaticDataParser.ParseNAME(this._unName);

            // Byte 0 holds the target, and Convert.ToByte throws for values outside 0 to 255. The
            // name bytes follow from byte 1.
            ary[0] = Convert.ToByte(TAGET);
            Array.Copy(aryname, 0, ary, 1, aryname.Length);

            data.Add(ary);

            return data;
        }

        public byte[] CreateSendEditDataArray()
        {
            return StaticDataParser.ParseNAME(this._unName);
        }

        /// <summary>
        /// Replaces the array with the one ParseNAME builds instead of filling the current one, so
        /// earlier holders of Name keep the old array.
        /// </summary>
        public void ApplyEditData(List<byte[]> data)
        {
            this._unName = StaticDataParser.ParseNAME(data);
            this.OnNotifyPropertyChanged("Name");
            this.OnNotifyPropertyChanged("NameText");
        }

        public void ApplyEditData(byte[] aryData)
        {
            this._unName = StaticDataParser.ParseNAME(aryData);
            this.OnNotifyPropertyChanged("Name");
            this.OnNotifyPropertyChanged("NameText");
        }

        /// <summary>
        /// Does nothing when the source is not a NameDataObj.
        /// </summary>
        public virtual void PasteAllParameters(IConfigDialogData objConfigData)
        {
            if (objConfigData is NameDataObj)
            {
                // Copies the source's array, so later in-place edits to one do not show in the other.
                this.Name = (ushort[])(objConfigData as NameDataObj).Name.Clone();
            }
        }

        #endregion

        #region ICloneable メンバー

        /// <summary>
        /// The copy constructor copies through NameText, so the clone gets its own padded
        /// 20-element array.
        /// </summary>
        public object Clone()
        {
            return new NameDataObj(this);
        }

        #endregion
    }

    /// <summary>
    /// プリセットデータ（メモリーごとの名前データ）
    /// </summary>
    public class PresetDataObj : NameDataObj, IStaticData, IConfigDialogData, System.ICloneable
    {
        public int MemoryNo { get; private set; }

        /// <summary>
        /// After the base constructor, InitializeData runs the override, so a new preset with
        /// memory number 3 is named 'Memory 3'.
        /// </summary>
        public PresetDataObj(int nMemoryNo)
        {
            try
            {
                this.MemoryNo = nMemoryNo;
                this.InitializeData();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="org"></param>
        private PresetDataObj(PresetDataObj org) : base(org.NameText)
        {
            try
            {
                // The base string constructor has already copied the name, so only the memory
                // number is added here.
                this.MemoryNo = org.MemoryNo;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        #region IStaticData メンバー

        /// <summary>
        /// Uses the same 40-byte layout as the base; the memory number is not stored.
        /// </summary>
        public new void Read(Stream ms, uint nFileVersion)
        {
            base.Read(ms, nFileVersion);
        }

        public new void Write(Stream ms)
        {
            base.Write(ms);
        }

        /// <summary>
        /// Replaces the all-zero reset with the default name and raises notifications through
        /// NameText.
        /// </summary>
        public override void InitializeData()
        {
            this.NameText = "Memory " + MemoryNo.ToString();
        }

        #endregion
        #region IConfigDialogData メンバー

        public List<byte[]> CreateSendEditData(int PRESETNO)
        {
            return new List<byte[]>() { CreateSendEditDataArray(PRESETNO) };
        }

        /// <summary>
        /// Builds the same 41-byte layout as the base CreateSendEditData(int): byte 0 is the preset
        /// number and bytes 1 to 40 are the name.
        /// </summary>
        public byte[] CreateSendEditDataArray(int PRESETNO)
        {
            byte[] ary = new byte[41];
           //チャンネル番号 + 名前配列のbyte配列を作る。
            //1(ch No) + 20 * UInt16(2Byte) = 41byte
            ary[0] = Convert.ToByte(PRESETNO);

            byte[] aryname = this.CreateSendEditDataArray();
            Array.Copy(aryname, 0, ary, 1, aryname.Length);

            return ary;
        }

        public void ApplyEditData(List<byte[]> data)
        {
            byte[] aryData = data[0];
            this.ApplyEditDataArray(aryData);
        }

        /// <summary>
        /// Expects at least 41 bytes. Byte 0 is skipped, so incoming data never changes MemoryNo,
        /// and bytes 1 to 40 are the name. The call below resolves to the base byte[] overload,
        /// because the List overload declared here cannot take an array.
        /// </summary>
        public void ApplyEditDataArray(byte[] aryData)
        {
            byte[] aryNameData = new byte[40];
            Array.Copy(aryData, 1, aryNameData, 0, aryNameData.Length);

            this.ApplyEditData(aryNameData);
        }

        /// <summary>
        /// Copies only the name, into a fresh array; MemoryNo keeps its value.
        /// </summary>
        public void PasteAllParameters(PresetDataObj objData)
        {
            this.Name = (ushort[])objData.Name.Clone();
        }

        #endregion
        #region ICloneable メンバー

        /// <summary>
        /// Copies both the memory number and the name.
        /// </summary>
        public new object Clone()
        {
            return new PresetDataObj(this);
        }

        #endregion
    }
}
