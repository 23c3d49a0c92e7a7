/*
 * Builds a circular busy indicator by placing ten ellipses evenly on a circle on the control's
 * canvas, with opacity decreasing in order.
 */
using System;
using System.Windows;
using System.Windows.Controls;

//自作
using System.Windows.Shapes;
using System.Windows.Media.Animation;

namespace MELDARIA.A5000.Manager
{
	/// <summary>
	/// RoundProgressCtrl.xaml の相互作用ロジック
	/// </summary>
	public partial class RoundProgressCtrl : UserControl
	{
        /// <summary>
        /// The ellipses are added after InitializeComponent because m_canvas comes from the XAML.
        /// </summary>
        public RoundProgressCtrl()
		{
			this.InitializeComponent();

            // 円要素の生成
            CreateCircleItem();

		}
		/// <summary>
		/// 円の要素
		/// </summary>
		private void CreateCircleItem()
		{
			// Ellipses sit at angle π + num·(2π/10) on a circle of radius 30 around (45, 45). For
			// num 1, the angle is 1.2π, giving Left ≈ 45 − 17.6 = 27.4 and Top ≈ 45 − 24.3 = 20.7.
			// Opacity runs 0.9, 0.8 … down to 0 for num 10, which lands at (45, 15).
			int count = 10;
			double angleStep = Math.PI * 2 / count;
			double offset = Math.PI;
			double radius = 30;
			double leftPoint = 45;
			double topPoint = 45;
			for (int num = 1; num <= count; num++)
			{
				Ellipse el = new Ellipse();
				el.SetValue(Canvas.LeftProperty, leftPoint + (Math.Sin((offset + num * angleStep)) * radius));
				el.SetValue(Canvas.TopProperty, topPoint + (Math.Cos((offset + num * angleStep)) * radius));
				el.Opacity = 1 - ((1.0 / count) * (num));
				m_canvas.Children.Add(el);
			}
		}
	}
}
