/*
 * Attached string property through which XAML bindings feed content to a WebBrowser. Each change
 * runs a callback that loads the new string into the browser.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SystemMechanic.Dashboard
{
    public static class WebBrowserUtility
    {
        /// <summary>
        /// The default value is null, so the callback first runs when a value is actually set.
        /// </summary>
        public static readonly DependencyProperty BindableSourceProperty =
          DependencyProperty.RegisterAttached(new string(new char[] { 'I', 'm',
            'a', 'g', 'e',
            'S', 'o', 'u', 'r', 'c', 'e', 'P', 'a', 't', 'h' }, 0, 15), typeof(string),
            typeof(WebBrowserUtility), new UIPropertyMetadata(null,
            BindableSourcePropertyChanged));

        public static string GetBindableSource(DependencyObject obj)
        {
            return (string)obj.GetValue(BindableSourceProperty);
        }

        public static void SetBindableSource(DependencyObject obj, string value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        /// <summary>
        /// Targets that are not a WebBrowser are ignored, as are null or empty values, so clearing
        /// the property leaves the previous content displayed. NavigateToString loads the string
        /// itself as an HTML document rather than fetching it as an address.
        /// </summary>
        public static void BindableSourcePropertyChanged(
          DependencyObject o, DependencyPropertyChangedEventArgs e)
        {

            var bws = o as WebBrowser;

            if (bws != null)
            {
                string uri = e.NewValue as string;

                if (!string.IsNullOrEmpty(uri))
                {
                    try
                    {
                        bws.NavigateToString(uri);
                    }
                    catch (Exception)
                    {

                    }

                }
            }
        }

    }
}
