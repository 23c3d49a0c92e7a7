/*
 * Chooses the item template for a meter by its channel kind. The template is looked up by resource
 * key, starting from the container and moving up through the resource tree.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.A5000.Data;

namespace MELDARIA.A5000.MonitorView
{
    /// <summary>
    /// 미터의 채널 종류(입력/출력)에 따라 DataTemplate 을 결정하는 Template Selector
    /// </summary>
	public class MeterTemplateSelector : DataTemplateSelector
	{
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;

            if (element != null && item != null && item is MeterBoxViewModelBase)
            {
                MeterBoxViewModelBase meter = item as MeterBoxViewModelBase;

                if (meter != null)
                {
                    switch (meter.BoxEntity.ChKind)
                    {
                        case ChKind.Input:
                            // FindResource throws if no reachable dictionary has the key. The as
                            // cast yields null if the resource is not a DataTemplate.
                            return element.FindResource("InputMeter_DataTemplate") as DataTemplate;

                        case ChKind.Output:
                            return element.FindResource("OutputMeter_DataTemplate") as DataTemplate;
                    }
                }
            }

            // Reached for non-meter items, for containers that are not a FrameworkElement and for
            // any other channel kind. WPF then falls back to its default template handling.
            return null;
        }
	}
}
