/*
 * Coclass interface of the random generator: IRnd's GUID, created as RndClass.
 */
namespace ShredderCOM.net
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("6F61FBEB-5087-4C7B-98A8-290F9C65D301"), CoClass(typeof(RndClass))]
    public interface Rnd : IRnd
    {
    }
}
