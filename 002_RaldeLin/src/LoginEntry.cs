/*
 * An Entry subclass that adds no members and has an empty constructor.
 */
using Xamarin.Forms;

namespace RaldeLin
{
    public class LoginEntry : Entry
    {
        public LoginEntry()
        {
        }
    }
}
