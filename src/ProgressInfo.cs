/*
 * Coclass interface of the progress record: IProgressInfo's GUID, created as ProgressInfoClass.
 */
namespace ShredderCOM.net
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("4CCA39CA-61D0-4DEC-A798-242380C2BC09"), CoClass(typeof(ProgressInfoClass))]
    public interface ProgressInfo : IProgressInfo
    {
    }
}
