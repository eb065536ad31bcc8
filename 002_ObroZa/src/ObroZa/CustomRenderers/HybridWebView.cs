/*
 * A WebView with a bindable Uri string and one string callback. RegisterAction replaces any
 * earlier callback and Cleanup drops it. InvokeAction forwards non-null data to it: directly on
 * iOS, on the main thread for Android, UWP and WPF, and not at all on any other platform.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ObroZa.CustomRenderers
{
    public class HybridWebView : WebView
    {
        Action<string> action;

        public static readonly BindableProperty UriProperty =BindableProperty.Create("Uri", typeof(string), typeof(HybridWebView));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void Cleanup()
        {
            action = null;
        }

        public void InvokeAction(string data)
        {
            if (action == null || data == null)
                return;

            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    action.Invoke(data);
                    break;
                case Device.Android:
                case Device.UWP:
                case Device.WPF:
                    if (MainThread.IsMainThread)
                    {
                        action.Invoke(data);
                    }
                    else
                    {
                        // The lambda reads the field again when it runs, so a Cleanup between
                        // queueing and execution turns the queued call into a no-op.
                        MainThread.BeginInvokeOnMainThread(() => { action?.Invoke(data); });
                    }

                    break;
            }
        }

    }
}
