/*
 * Turns a WPF button into a drag source and drop target for box data supplied by its view model.
 * When the DataContext becomes an IBoxViewModel that is not a MeterBoxViewModelBase, the control
 * copies the box type and three delegates, fixes its size and hooks its mouse and drag events. A
 * left press arms a flag, and while it is armed a cursor query near or past the edge starts a drag
 * carrying serialized data under a format chosen by the box type. A drop is accepted only when the
 * paste predicate approves the data, which is then read in that same format and handed to the
 * paste action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.WPFHelper;
using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.PartsCtrl
{
    public class BoxViewBase : Button
    {
        static BoxViewBase()
        {
            // Makes the theme look up a style keyed on BoxViewBase rather than reusing Button's
            // default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BoxViewBase), new FrameworkPropertyMetadata(typeof(BoxViewBase)));
        }


        public BoxViewBase()
        {
            this.DataContextChanged += (s, e) =>
            {
                // Meter view models return here first, so they get no delegates, size or handlers
                // even if they would also pass the next check.
                if (e.NewValue is MeterBoxViewModelBase) return;
                if (e.NewValue is IBoxViewModel)
                {
                    var item = (IBoxViewModel)e.NewValue;
                    this.BoxType = item.BoxType;
                    this.IsEnablePasteFunc = item.IsEnablePasteFunc;
                    this.SerializeDataFunc = item.SerializeDataFunc;
                    this.PasteDataAction = item.PasteDataAction;

                    InitBoxViewSize();

                    // Handlers are added on every qualifying DataContext change, so a second box
                    // model assigned later subscribes each handler again.
                    this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(BoxViewBase_PreviewMouseLeftButtonDown);
                    this.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(BoxViewBase_PreviewMouseLeftButtonUp);
                    this.MouseLeave += new MouseEventHandler(BoxViewBase_MouseLeave);
                    this.QueryCursor += new QueryCursorEventHandler(BoxViewBase_QueryCursor);
                    this.DragEnter += new DragEventHandler(BoxViewBase_DragEnter);
                    this.DragLeave += new DragEventHandler(BoxViewBase_DragLeave);
                    this.DragOver += new DragEventHandler(BoxViewBase_DragOver);
                    this.Drop += new DragEventHandler(BoxViewBase_Drop);
                }
            };
        }

        ~BoxViewBase()
        {
            this.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(BoxViewBase_PreviewMouseLeftButtonDown);
            this.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(BoxViewBase_PreviewMouseLeftButtonUp);
            this.MouseLeave -= new MouseEventHandler(BoxViewBase_MouseLeave);
            this.QueryCursor -= new QueryCursorEventHandler(BoxViewBase_QueryCursor);
            this.DragEnter -= new DragEventHandler(BoxViewBase_DragEnter);
            this.DragLeave -= new DragEventHandler(BoxViewBase_DragLeave);
            this.DragOver -= new DragEventHandler(BoxViewBase_DragOver);
            this.Drop -= new DragEventHandler(BoxViewBase_Drop);
        }

        /// <summary>
        /// The box type selects the data format used both when dragging out and when reading a
        /// drop.
        /// </summary>
        public BoxType BoxType { get; private set; }

        #region Event Handlers

        /// <summary>
        /// When null, DragOver and Drop reject everything, while DragEnter and DragLeave leave the
        /// effects as they arrived.
        /// </summary>
        private Func<IDataObject, bool> IsEnablePasteFunc;

        private Func<object> SerializeDataFunc;

        private Action<object> PasteDataAction;

        /// <summary>
        /// Set by a left press and cleared by release or by leaving the control; only QueryCursor
        /// reads it, to decide whether a drag should begin.
        /// </summary>
        private bool _bMouseDown;

        private void BoxViewBase_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _bMouseDown = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void BoxViewBase_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _bMouseDown = false;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void BoxViewBase_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                _bMouseDown = false;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void BoxViewBase_QueryCursor(object sender, QueryCursorEventArgs e)
        {
            try
            {
                // QueryCursor fires as the pointer moves, so it serves as the movement check that
                // starts a drag once the pointer reaches the edge while pressed.
                if (_bMouseDown)
                {
                    var pt = e.GetPosition(this);
                    if (IsOutOfThisBox(pt))
                    {
                        DoBoxDrag();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void BoxViewBase_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // Effects are forced to None only when a predicate exists and refuses the data;
                // otherwise they stay as supplied.
                if (IsEnablePasteFunc != null && !IsEnablePasteFunc(e.Data))
                {
                    e.Effects = DragDropEffects.None;
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void BoxViewBase_DragLeave(object sender, DragEventArgs e)
        {
            try
            {
                if (IsEnablePasteFunc != null && !IsEnablePasteFunc(e.Data))
                {
                    e.Effects = DragDropEffects.None;
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void BoxViewBase_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                // Copy is shown only when a predicate exists and accepts the data; a missing
                // predicate falls to None.
                if (IsEnablePasteFunc != null && IsEnablePasteFunc(e.Data))
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void BoxViewBase_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // Detaching the cursor handler during the paste keeps cursor queries raised
                // meanwhile from starting a drag, and the finally block reattaches it even if the
                // paste throws; removal with a fresh delegate works because delegates compare by
                // target and method.
                this.QueryCursor -= new QueryCursorEventHandler(BoxViewBase_QueryCursor);
                if (IsEnablePasteFunc != null && IsEnablePasteFunc(e.Data))
                {
                    // DoBoxDrop checks the predicate again, and its true or false result is not
                    // used here.
                    DoBoxDrop(e.Data);
                }


                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
            finally
            {
                this.QueryCursor += new QueryCursorEventHandler(BoxViewBase_QueryCursor);
            }
        }
        #endregion

        #region Function

        private void InitBoxViewSize()
        {
            // The 55 by 55 size sits inside the 2 to 57 bounds tested by IsOutOfThisBox.
            this.Width = 55;
            this.Height = 55;
        }

        private void DoBoxDrag()
        {
            try
            {
                var obj = new DataObject();
                if (SerializeDataFunc != null)
                {
                    var data = SerializeDataFunc();
                    // A null result from the serializer starts no drag.
                    if (data != null)
                    {
                        obj.SetData(DataConst.GetBoxDataFormats(this.BoxType), data);
                        // DoDragDrop blocks until the drag ends, so the console line is written
                        // after the drop or cancel.
                        DragDrop.DoDragDrop(this, obj, DragDropEffects.Copy);
                        Console.WriteLine(this.BoxType.ToString() + " Drag");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private bool DoBoxDrop(IDataObject objData)
        {
            if ((IsEnablePasteFunc != null) && IsEnablePasteFunc(objData))
            {
                // The data is read under the format this box's own type maps to, so data stored
                // under any other format comes back null and nothing is pasted.
                object data = objData.GetData(DataConst.GetBoxDataFormats(this.BoxType));
                if (data != null && PasteDataAction != null)
                {
                    PasteDataAction(data);
                    Console.WriteLine(this.BoxType.ToString() + " Drop");
                    return true;
                }
            }

            return false;
        }

        private bool IsOutOfThisBox(Point pt)
        {
            // The point is in this control's coordinates; it counts as inside only when X and Y
            // are both strictly between 2 and 57, so (30, 30) stays inside while (30, 1) is out
            // because Y is at most 2.
            if (pt.X <= 2 || pt.X >= 57 || pt.Y <= 2 || pt.Y >= 57)
            {
                return true;
            }

            return false;
        }
        #endregion
    }


}
