/*
 * Holds fixed tables, one per channel kind, that map a box's position order to its BoxType, and
 * answers lookups in both directions. Single lookups go through the static GetBoxType and
 * GetBoxOrder. The three enumeration methods list one kind's box types, either complete, without
 * NAMELABEL, or without NAMELABEL and METER. The shared Instance is created the first time the
 * property is read and reused after that.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data.Properties;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// BoxSearchHelper
    /// </summary>
    public sealed class BoxSearchHelper
    {
        #region [ constructor region ]

        /// <summary>
        /// 생성자
        /// </summary>
        private BoxSearchHelper()
        {

        }
        #endregion

        #region [ property region ]


        /// <summary>
        /// Instance
        /// </summary>
        private static BoxSearchHelper _Instance = null;
        /// <summary>
        /// Instance 프로퍼티
        /// </summary>
        public static BoxSearchHelper Instance
        {
            get
            {
                // The first read creates the object; later reads return that same object.
                if (_Instance == null)
                    _Instance = new BoxSearchHelper();

                return _Instance;
            }
        }
        #endregion

        #region [ method region ]

        
        /// <summary>
        /// 지정한 박스 다음의 Box Entity를 리턴한다.
        /// </summary>
        public BoxEntity GetNextOrder(BoxEntity boxTarget)
        {
            return null;
        }

        /// <summary>
        /// 지정한 박스이전의 Box Entity를 리턴한다.
        /// </summary>
        public BoxEntity GetPreviousOrder(BoxEntity boxTarget)
        {
            return null;
        }


        
        /// <summary>
        /// 다음 채널의 동일 순서 Box Entity를 리턴한다.
        /// </summary>
        public BoxEntity GetNextChannel(BoxEntity boxTarget)
        {
            return null;
        }


        
        /// <summary>
        /// 이전 채널의 동일 순서 Box Entity를 리턴한다.
        /// </summary>
        public BoxEntity GetPreviousChannel(BoxEntity boxTarget)
        {
            return null;
        }


        
        #region [ Static Methods ]

        /// <summary>
        /// 주어진 Order에 해당하는 BoxType을 구한다.
        /// </summary>
        public static BoxType GetBoxType(ChKind nChKind, Int32 nBoxOrder)
        {
            // Both levels are checked, so an unknown kind or order gives BoxType.NONE instead of a
            // KeyNotFoundException; for example Input order 3 gives COMP, while Output order 0
            // gives NONE because Output numbering starts at 1.
            if (_dicBoxType.ContainsKey(nChKind) && _dicBoxType[nChKind].ContainsKey(nBoxOrder))
            {
                return _dicBoxType[nChKind][nBoxOrder];
            }
            return BoxType.NONE;
        }

        /// <summary>
        /// 주어진 BoxType에 해당하거나 위치 순서 값을 리턴한다.
        /// </summary>
        public static Int32 GetBoxOrder(ChKind nChKind, BoxType nBoxType)
        {
            // The reverse lookup stays within one kind because VOLUME appears in both tables:
            // Input VOLUME gives 7 and Output VOLUME gives 3. A type absent from that kind, or an
            // unknown kind, gives -1.
            if (_dicBoxType.ContainsKey(nChKind) && _dicBoxType[nChKind].ContainsValue(nBoxType))
            {
                // Each type occurs once per table, so FirstOrDefault finds exactly one matching
                // entry here.
                return _dicBoxType[nChKind].FirstOrDefault(x => x.Value == nBoxType).Key;
            }
            return -1;
        }
        
        #endregion [ Static Methods ]

        #region [ Enumeration Methods ]

        /// <summary>
        /// Yields the kind's box types in the table's enumeration order, skipping NAMELABEL; an
        /// unknown kind yields an empty sequence. For Output the types are OUT_FILTER, SP_FILTER,
        /// VOLUME, MASTER_VOLUME and METER.
        /// </summary>
        public static IEnumerable<BoxType> FlowViewModuleBoxTypeEnumeration(ChKind nChKind)
        {
            if (_dicBoxType.ContainsKey(nChKind) == false) yield break;

            foreach (var nBoxOrder in _dicBoxType[nChKind].Keys)
            {
                if (_dicBoxType[nChKind][nBoxOrder] == BoxType.NAMELABEL) continue;

                yield return _dicBoxType[nChKind][nBoxOrder];
            }
        }

        /// <summary>
        /// Like the flow view enumeration but also skips METER, so Input yields IN_FILTER, COMP,
        /// GATE, FBS, MUTE and VOLUME.
        /// </summary>
        public static IEnumerable<BoxType> SPBoxTypeEnumeration(ChKind nChKind)
        {
            if (_dicBoxType.ContainsKey(nChKind) == false) yield break;

            foreach (var nBoxOrder in _dicBoxType[nChKind].Keys)
            {
                if (_dicBoxType[nChKind][nBoxOrder] == BoxType.METER || _dicBoxType[nChKind][nBoxOrder] == BoxType.NAMELABEL) continue;
                yield return _dicBoxType[nChKind][nBoxOrder];
            }
        }

        /// <summary>
        /// Yields every box type of the kind unfiltered: eight for Input and six for Output.
        /// </summary>
        public static IEnumerable<BoxType> BoxTypeEnumeration(ChKind nChKind)
        {
            if (_dicBoxType.ContainsKey(nChKind) == false) yield break;

            foreach (var nBoxType in _dicBoxType[nChKind].Values)
            {
                yield return nBoxType;
            }
        }

        #endregion

        #endregion [ method region ]

        #region [ Static Originals ]

        /// <summary>
        /// Position order to box type for Input channels, orders 0 to 7.
        /// </summary>
        private static readonly Dictionary<Int32, BoxType> _dicMonoInput = new Dictionary<Int32, BoxType>() {
            { 0, BoxType.NAMELABEL       }, 
            { 1, BoxType.METER           }, 
            { 2, BoxType.IN_FILTER       }, 
            { 3, BoxType.COMP            }, 
            { 4, BoxType.GATE            }, 
            { 5, BoxType.FBS             },
            { 6, BoxType.MUTE            }, 
            { 7, BoxType.VOLUME          } };
        /// <summary>
        /// Output boxes are numbered 1 to 6; there is no order 0 entry.
        /// </summary>
        private static readonly Dictionary<Int32, BoxType> _dicMonoOutput = new Dictionary<Int32, BoxType>() {
            { 1, BoxType.OUT_FILTER      }, 
            { 2, BoxType.SP_FILTER       }, 
            { 3, BoxType.VOLUME          }, 
            { 4, BoxType.MASTER_VOLUME   }, 
            { 5, BoxType.METER           }, 
            { 6, BoxType.NAMELABEL       } };

        /// <summary>
        /// Static field initializers run in text order, so the two tables above must stay declared
        /// before this one, or it would be built from null references. Only the Input and Output
        /// kinds have entries.
        /// </summary>
        private static readonly Dictionary<ChKind, Dictionary<Int32, BoxType>> _dicBoxType = new Dictionary<ChKind, Dictionary<Int32, BoxType>>() {
            { ChKind.Input , _dicMonoInput }, { ChKind.Output, _dicMonoOutput } };

        #endregion [ Input Box Order/Type Dictionary ]
    }

}
