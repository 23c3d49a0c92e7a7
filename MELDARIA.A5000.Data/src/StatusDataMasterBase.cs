/*
 * Decodes binary status records into named parameter values and hands them to a subclass. The
 * subclass supplies the record layout through GetStatusParams. ApplyStatusData reads each
 * non-empty byte array as one record through ApplyStatusParam. ApplyStatusParam reads the key
 * fields into dicWhere and the value fields into a second dictionary, then calls the virtual
 * SetInt32Values. Field sizes follow each parameter's TypeCode: one byte for Byte, two for 16-bit
 * types and four for 32-bit types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Collections.Concurrent;
using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// StatusData를 일괄 수신해서 처리하고 필요 데이터를 상태를 복제해서 별도로 보관하는
    /// 데이터 처리를 위한 MasterData 클래스
    /// </summary>
    public abstract class StatusDataMasterBase : DataMasterBase
    {

        #region [ abstarct Methods region ]

        /// <summary>
        /// Status Parameter List를 리턴한다.
        /// </summary>
        public abstract List<DataParamType> GetStatusParams();

        #endregion [ abstarct Methods region ]

        #region [ protected methods ]

        /// <summary>
        /// Paramter 길이 만큼의 바이너리 Stream을 읽어 값을 배정한다.
        /// </summary>
        protected void ApplyStatusParam(BinaryReader br, List<DataParamType> lstStatusParam, Dictionary<String, Object> dicWhere)
        {
            try
            {
                // 1. 기준값 추출
                var dicMatchingParam = new Dictionary<String, Object>();
                // All key fields are read before any value field, whatever their order in the
                // list. With a null dicWhere no key bytes are consumed, and value reading starts
                // at offset 0.
                if (dicWhere != null)
                {
                    foreach (DataParamType nParamType in lstStatusParam)
                    {
                        if (nParamType.IsKeyParam == false) continue;

                        // Multi-byte fields pass through EndianHelper.Change after reading. Type
                        // codes other than these five read nothing and add no entry.
                        switch (nParamType.TypeCode)
                        {
                            case System.TypeCode.Byte: dicWhere[nParamType.Name] = br.ReadByte(); break;
                            case System.TypeCode.Int16: dicWhere[nParamType.Name] = EndianHelper.Change(br.ReadInt16()); break;
                            case System.TypeCode.UInt16: dicWhere[nParamType.Name] = EndianHelper.Change(br.ReadUInt16()); break;
                            case System.TypeCode.Int32: dicWhere[nParamType.Name] = EndianHelper.Change(br.ReadInt32()); break;
                            case System.TypeCode.UInt32: dicWhere[nParamType.Name] = EndianHelper.Change(br.ReadUInt32()); break;
                        }


                    }
                }

                // 2. 실제 값 추출
                dicMatchingParam = new Dictionary<String, Object>();
                foreach (DataParamType nParamType in lstStatusParam)
                {
                    if (nParamType.IsKeyParam) continue;

                    switch (nParamType.TypeCode)
                    {
                        case System.TypeCode.Byte: dicMatchingParam[nParamType.Name] = br.ReadByte(); break;
                        case System.TypeCode.Int16: dicMatchingParam[nParamType.Name] = EndianHelper.Change(br.ReadInt16()); break;
                        case System.TypeCode.UInt16: dicMatchingParam[nParamType.Name] = EndianHelper.Change(br.ReadUInt16()); break;
                        case System.TypeCode.Int32: dicMatchingParam[nParamType.Name] = EndianHelper.Change(br.ReadInt32()); break;
                        case System.TypeCode.UInt32: dicMatchingParam[nParamType.Name] = EndianHelper.Change(br.ReadUInt32()); break;
                    }

                }

                // 3. 수치를 복제 데이터에 배정
                SetInt32Values(dicMatchingParam, dicWhere);
            }
            catch (Exception ex)
            {
                // A record shorter than its layout makes BinaryReader throw EndOfStreamException.
                // The exception is logged and passed up, which stops ApplyStatusData at that
                // record.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 내려온 데이터를 배정한다.
        /// </summary>
        public void ApplyStatusData(List<Byte[]> lstData)
        {
            var lstStatusParam = GetStatusParams();
            foreach (Byte[] byTemp in lstData)
            {
                // Empty arrays are skipped. Each array is read from offset 0, and bytes past the
                // layout length are ignored.
                if (byTemp.Length <= 0) continue;

                BinaryReader br = new BinaryReader(new MemoryStream(byTemp));
                // A fresh dictionary for each record keeps one record's key values from carrying
                // over into the next.
                this.ApplyStatusParam(br, lstStatusParam, new Dictionary<String, Object>());
            }
        }


        /// <summary>
        /// Does nothing by default, so decoded values are discarded unless a subclass overrides it.
        /// </summary>
        public virtual void SetInt32Values(Dictionary<String, Object> dicParam, Dictionary<String, Object> dicWhere)
        {

        }
        #endregion [ protected methods ]

        #region [ Private Methods ]

        /// <summary>
        /// Status Array의 길이를 리턴한다.
        /// </summary>
        private static Int32 GetStatusParamLength(List<DataParamType> lstStatusParam)
        {
            // Adds 1, 2 or 4 bytes per parameter; the level layout of two Byte keys and one UInt16
            // gives 4.
            var cbStatusMsgSize = 0;
            foreach (DataParamType nParameter in lstStatusParam)
            {
                switch (nParameter.TypeCode)
                {
                    case TypeCode.Byte: cbStatusMsgSize += 1; break;
                    case TypeCode.Int16:
                    case TypeCode.UInt16: cbStatusMsgSize += 2; break;
                    case TypeCode.Int32:
                    case TypeCode.UInt32: cbStatusMsgSize += 4; break;
                }
            }

            return cbStatusMsgSize;
        }

        public static Single ConvertNetInt32ToLocalSingle(Object obj)
        {
            // An Int32 is reinterpreted with an unchecked cast, so negative inputs keep their
            // bits; other types go through Convert.ToUInt32, which throws OverflowException for
            // negative values.
            var u32Data = obj is Int32 ? unchecked((UInt32)(Int32)obj) : Convert.ToUInt32(obj);
            var byteArr = BitConverter.GetBytes(u32Data);
            // GetBytes and ToSingle use the same machine byte order, so the 32 bits are read back
            // unchanged as a float: 0x3F800000 gives 1.0.
            return BitConverter.ToSingle(byteArr, 0);
        }

        #endregion [ Private Methods ]
    }
}
