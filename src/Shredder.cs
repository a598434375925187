/*
 * Coclass interface of the erasure engine: it carries IShredder's GUID and names ShredderClass as its
 * CoClass, so new Shredder() creates a ShredderClass, whose events come through IShredderEvt_Event.
 */
namespace ShredderCOM.net
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("5438407B-6963-4562-9978-1CD3C19243F8"), CoClass(typeof(ShredderClass))]
    public interface Shredder : IShredder, IShredderEvt_Event
    {
    }
}
