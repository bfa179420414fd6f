/*
 * Tests whether a host answers an HTTP request and shows a success or failure label. The button
 * handler builds an http URL, defaulting to Google when the field is empty, validates it, and
 * starts PingTest. PingTest shows the indicator instead of the stack while RestSharp waits, then
 * hands the outcome to sucess or fail.
 */
using System;
using System.Net;
using Xamarin.Forms;
using RestSharp;
using System.Threading.Tasks;

namespace PingNet
{
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }

        void OnButtonPingClicked(object sender, EventArgs e)
        {
            string hosthttp = string.Empty;

            if (string.IsNullOrEmpty(inputHost.Text))
            {
                hosthttp = "http://www.google.com";
            }
            else
            {
                hosthttp = "http://" + inputHost.Text;
            }

            if (Uri.IsWellFormedUriString(hosthttp, UriKind.Absolute))
            {
                // PingTest is started without awaiting, so the handler returns while the request
                // is still running.
                PingTest(hosthttp);
            }
            else
            {
                DisplayAlert("Alert", "Invalid host", "OK");
            }
        }

        async Task PingTest(string host)
        {
            try
            {
                var client = new RestClient(host);
                RestRequest request = new RestRequest();

                request.RequestFormat = DataFormat.Json;

                indicator.IsVisible = true;
                indicator.IsRunning = true;
                stack.IsVisible = false;

                var response = await client.ExecuteTaskAsync(request);

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                stack.IsVisible = true;

                // An empty or whitespace body counts as failure even with a 200 status, and any
                // status other than 200 fails whatever the body holds.
                if (string.IsNullOrWhiteSpace(response.Content) || response.StatusCode != HttpStatusCode.OK)
                {
                    fail();
                }
                else
                {
                    sucess();
                }
            }
            catch (Exception)
            {
                // Any exception thrown while building or sending the request restores the page and
                // reports failure in the same way.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                stack.IsVisible = true;
                fail();
            }
        }

        void sucess()
        {
            textStatus.Text = "Ping Succeeded";
            textStatus.TextColor = Color.Green;
            textStatus.IsVisible = true;
        }

        void fail()
        {
            textStatus.Text = "Ping Failed";
            textStatus.TextColor = Color.Red;
            textStatus.IsVisible = true;
        }
    }
}
