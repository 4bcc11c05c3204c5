// Stand-in for the effects toolkit, which no registry serves here. The effect is routed by name; with
// no renderer to resolve it, it does nothing, as on a platform that lacks it.
using Xamarin.Forms;

namespace Xamarin.Toolkit.Effects
{
    public class EntryCapitalizeKeyboard : RoutingEffect
    {
        public EntryCapitalizeKeyboard() : base("Xamarin.Toolkit.Effects.EntryCapitalizeKeyboard")
        {
        }
    }
}
