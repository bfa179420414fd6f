/*
 * Drives the PingNet start page through the console Platform host. One test checks the page title
 * and the default host field. The other pings a local HttpListener and reads back the status text,
 * its color, or the alert the page raised.
 */
using System.Net;
using System.Threading.Tasks;
using Host;
using Xamarin.Forms;
using Xunit;

public class HomePageTests
{
    [Fact]
    public void MainPageOpens()
    {
        var main = (NavigationPage)new Platform().Start();
        Assert.Equal("PingNet", main.CurrentPage.Title);
        Assert.Equal("google.com", main.CurrentPage.FindByName<Entry>("inputHost").Text);
    }

    [Fact]
    public void PingShowsResult()
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:8731/");
        listener.Start();
        Task.Run(() =>
        {
            // Serves exactly three requests, one for each localhost ping below, and then the task
            // ends.
            for (var i = 0; i < 3; i++)
            {
                var context = listener.GetContext();
                var path = context.Request.Url.AbsolutePath;
                context.Response.StatusCode = path == "/missing" ? 404 : 200;
                if (path != "/empty")
                    context.Response.OutputStream.Write("ok"u8);
                context.Response.Close();
            }
        });
        var platform = new Platform();
        var label = ((NavigationPage)platform.Start()).CurrentPage.FindByName<Label>("textStatus");

        Assert.Equal("Ping Succeeded", platform.Ping("localhost:8731"));
        Assert.Equal(Color.Green, label.TextColor);
        // A 200 response with an empty body still counts as a failure and turns the label red.
        Assert.Equal("Ping Failed", platform.Ping("localhost:8731/empty"));
        Assert.Equal(Color.Red, label.TextColor);
        Assert.Equal("Ping Failed", platform.Ping("localhost:8731/missing"));
        // The alert message, prefixed by Ping, takes the place of the status text in the result.
        Assert.Equal("Alert: Invalid host", platform.Ping("bad host"));
        listener.Stop();
    }
}
