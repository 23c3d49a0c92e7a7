using System;
using System.ComponentModel;
namespace MELDARIA.A5000.Data {
    /// <summary>
    /// グルーピングデータのインタフェース
    /// </summary>
    public interface IGroupingData : INotifyPropertyChanged {
        /// <summary>
        /// グルーピング番号
        /// </summary>
        int GroupingNo { get; set; }

        /// <summary>
        /// 可能な最大のグルーピング番号
        /// </summary>
        int MaxGroupingNo { get; }

        /// <summary>
        /// やりとりしているボックスのエンティティを参照する
        /// </summary>
        BoxEntity BoxEntity { get; }

        /// <summary>
        /// グループ番号変更要求イベントが発生したイベント
        /// </summary>
        event EventHandler<RequestGroupingNoChangedEventArgs> RequestGroupingNoChangedEvent;

        /// <summary>
        /// グループ番号によるデータパラメータ変更が必要になったときに発生するイベント
        /// </summary>
        event EventHandler<RequestGroupingDataParamChangedEventArgs> RequestGroupingDataParamChangedEvent;

        /// <summary>
        /// 指定したグルーピングデータの変更をする
        /// </summary>
        /// <param name="objGroupingData">変更参照データ</param>
        void ChangeGroupingDataParam(IGroupingData objGroupingData);
    }
}
