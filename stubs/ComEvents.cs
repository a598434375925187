/*
 * Stands in for the runtime's part of ComEventInterface, which Mono lacks (DESIGN.md, fact 4): it
 * creates the event provider that IShredderEvt_Event names for a created engine, as the CLR does on
 * the first subscription. Subscribe and unsubscribe through the one object it returns.
 */
namespace ShredderCOM.net
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    public static class ComEvents
    {
        public static IShredderEvt_Event For(object source)
        {
            ComEventInterfaceAttribute events = (ComEventInterfaceAttribute) typeof(IShredderEvt_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
            return (IShredderEvt_Event) Activator.CreateInstance(events.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { source }, null);
        }
    }
}
