/*
 * Singleton created eagerly that keeps two independent selections, one for non-meter boxes and one
 * for meter boxes, each with the box selected before it. ChangeAciveTargetBox routes a box by its
 * IsMeter flag and stores clones. It raises NotifyTargetBoxChangedEvent only when the box differs
 * from the current one of that kind. InitializeTargetBox must run first: the change path clones
 * the current box, so a null current box throws NullReferenceException. The public handler field
 * feeds box-selection notifications into the same change path.
 */
using System;
using System.Windows;
using MELDARIA.A5000.Data;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.MonitorView;

namespace MELDARIA.A5000.Manager
{
    /// <summary>選択状態を管理するシングルトンクラス</summary>
    public sealed class TargetBoxManager
    {
        #region << Declaration >>

        /// <summary>選択中のボックスに変更があったときに通知するイベント</summary>
        public event EventHandler<NotifyTargetBoxChangedEventArgs> NotifyTargetBoxChangedEvent;

        /// <summary>
        /// A public field, not an event, so any holder can invoke it to push a selection; the
        /// constructor wires it to the private handler.
        /// </summary>
        public EventHandler<NotifyBoxSelectedEventArgs> _NotifyBoxSelectedEventHandler;

        #endregion

        #region << Property >>

        /// <summary>シングルトンインスタンス</summary>
        public static TargetBoxManager Instance
        {
            // Set by the static field initializer; this getter never constructs.
            get { return _Instance; }
        }

        /// <summary>現在選択しているマトリクスEQのBoxEntity</summary>
        public BoxEntity ActiveTargetBox { get; private set; }

        /// <summary>直前まで選択していたマトリクスEQのBoxEntity</summary>
        public BoxEntity PreTargetBox { get; private set; }

        /// <summary>現在選択しているメーターのBoxEntity</summary>
        public BoxEntity ActiveMeterBox { get; private set; }

        /// <summary>直前まで選択していたメーターのBoxEntity</summary>
        public BoxEntity PreMeterBox { get; private set; }

        #endregion

        #region << Constructor >>

        /// <summary>コンストラクタ</summary>
        private TargetBoxManager()
        {
            try
            {
                this._NotifyBoxSelectedEventHandler += objState_NotifyBoxSelectEvent;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        #endregion

        #region << Method >>

        /// <summary>
        /// Errors during the switch, including exceptions from NotifyTargetBoxChangedEvent
        /// subscribers, are logged and swallowed here. Direct calls to ChangeAciveTargetBox let
        /// them propagate.
        /// </summary>
        private void objState_NotifyBoxSelectEvent(object sender,NotifyBoxSelectedEventArgs e)
        {
            try
            {
                ChangeAciveTargetBox(e.EntBox, e.OpenView);
            }
            catch (Exception excep)
            {
                LoggingHelper.ErrorLog(excep);
            }
        }

        /// <summary>選択中のボックスを初期化</summary>
        public void InitializeTargetBox()
        {
            // A placeholder box is set only when nothing is selected yet, so the switch below has
            // a current box to clone into PreTargetBox. On a later call the existing selection is
            // kept and becomes the previous box if it differs.
            if (this.ActiveTargetBox == null)
            {
                this.ActiveTargetBox = BoxEntity.GetBoxEntity(ChKind.None, 0, BoxType.NONE);
            }
            // False means no view is opened for the default selection; the event still fires if
            // the box changes.
            this.ChangeAciveTargetBox(BoxEntity.GetBoxEntity(ChKind.Input, 0, BoxType.IN_FILTER), false);

            if (this.ActiveMeterBox == null)
            {
                this.ActiveMeterBox = BoxEntity.GetBoxEntity(ChKind.None, 0, BoxType.NONE);
            }
            // Same default step for the meter selection, which the switch routes by IsMeter.
            this.ChangeAciveTargetBox(BoxEntity.GetBoxEntity(ChKind.Input, 0, BoxType.METER), false);
        }

        /// <summary>選択中のボックスを切替える</summary>
        /// <remarks>変更があった場合はNotifyTargetBoxChangedEventを発生する</remarks>
        /// <returns>ボックスの切替に成功したらtrue,失敗したらfalse</returns>
        public bool ChangeAciveTargetBox(BoxEntity boxTarget, bool bOpenView)
        {
            // Null returns false without raising anything.
            if (boxTarget != null)
            {
                // Equality is the entity's Equals, so a box equal to the current one of its kind
                // returns false and raises nothing. A non-meter box never touches the meter
                // selection, and a meter box never touches the other.
                if (!boxTarget.IsMeter && !boxTarget.Equals(this.ActiveTargetBox))
                {
                    // The previous box is taken before the active one is overwritten; in the other
                    // order both would hold the new box.
                    this.PreTargetBox = this.ActiveTargetBox.Clone() as BoxEntity;
                    this.ActiveTargetBox = boxTarget.Clone() as BoxEntity;

                    //--------------------------------
                    // 選択中ボックスを切替える必要があるので処理追加 2014/07/17
                    //--------------------------------

                    if (this.NotifyTargetBoxChangedEvent != null)
                    {
                        // Handlers run synchronously before true is returned and receive the
                        // stored clones, not the caller's object.
                        this.NotifyTargetBoxChangedEvent(this, new NotifyTargetBoxChangedEventArgs(this.ActiveTargetBox, this.PreTargetBox, bOpenView));
                    }
                    return true;

                }
                else if (boxTarget.IsMeter && !boxTarget.Equals(this.ActiveMeterBox))
                {
                    this.PreMeterBox = this.ActiveMeterBox.Clone() as BoxEntity;
                    this.ActiveMeterBox = boxTarget.Clone() as BoxEntity;

                    //--------------------------------
                    // 選択中ボックスを切替える必要があるので処理追加 2014/07/17
                    //--------------------------------

                    if (this.NotifyTargetBoxChangedEvent != null)
                    {
                        this.NotifyTargetBoxChangedEvent(this, new NotifyTargetBoxChangedEventArgs(this.ActiveMeterBox, this.PreMeterBox, bOpenView));
                    }
                    return true;
                }
            }
            // Also reached when the box equals the current selection of its kind.
            return false;
        }
        #endregion

        #region << Variable >>

        /// <summary>TargetBoxManagerクラスの唯一のインスタンス</summary>
        private static TargetBoxManager _Instance = new TargetBoxManager();

        #endregion

    }
}
