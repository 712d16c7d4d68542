/*
 * Subclasses Entry without adding members, so it acts as a plain Entry.
 */
using Xamarin.Forms;

namespace QuabeLio.Controls
{
    public class XEntry : Entry
    {
    }
}
