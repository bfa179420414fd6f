/*
 * Builds the root page, a NavigationPage wrapping a new HomePage.
 */
using Xamarin.Forms;

namespace PingNet
{
	public class App
	{
        public App ()
		{

		}

        public static Page GetMainPage ()
		{
            return new NavigationPage(new HomePage());
		}
	}
}
