// Stand-in for the Xamarin.Forms platform (the Android/iOS renderers), which no registry serves here:
// it plays the platform's part so that PingNet's pages run in a console.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using PingNet;

namespace Host
{
    public class Platform : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        Page home;
        string alert;

        static void Main()
        {
            var platform = new Platform();
            var main = (NavigationPage)platform.Start();
            Console.WriteLine(main.CurrentPage.Title);
            Console.WriteLine(main.CurrentPage.FindByName<Entry>("inputHost").Text);
            string line;
            while ((line = Console.ReadLine()) != null)
                Console.WriteLine(platform.Ping(line));
        }

        public Page Start()
        {
            Services.MainThread = this;
            Device.PlatformServices = DispatchProxy.Create<IPlatformServices, Services>();
            SetSynchronizationContext(this);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => alert = args.Message);
            var main = App.GetMainPage();
            home = ((NavigationPage)main).CurrentPage;
            home.IsPlatformEnabled = true;
            return main;
        }

        public string Ping(string host)
        {
            alert = null;
            var stack = home.FindByName<StackLayout>("stack");
            home.FindByName<Entry>("inputHost").Text = host;
            ((Button)stack.Children[0]).SendClicked();
            while (!stack.IsVisible || queue.Count > 0)
            {
                var (callback, state) = queue.Take();
                callback(state);
            }
            return alert != null ? "Alert: " + alert : home.FindByName<Label>("textStatus").Text;
        }

        public override void Post(SendOrPostCallback callback, object state) => queue.Add((callback, state));
    }

    // Device.PlatformServices: plays the members that PingNet reaches; the others throw.
    public class Services : DispatchProxy
    {
        internal static Platform MainThread;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                case "GetAssemblies": return AppDomain.CurrentDomain.GetAssemblies();
                // Every NamedSize gives 14 in this stub, whereas the Xamarin.Forms platform
                // services return a size that depends on the requested NamedSize and the device.
                case "GetNamedSize": return 14.0;
                case "BeginInvokeOnMainThread": MainThread.Post(_ => ((Action)args[0])(), null); return null;
                // Any other platform-service member throws here, where the Xamarin.Forms platforms
                // implement it.
                default: throw new NotSupportedException(method.Name);
            }
        }
    }
}
