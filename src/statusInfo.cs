/*
 * Coclass interface of the status record: IStatusInfo's GUID, created as statusInfoClass.
 */
namespace ShredderCOM.net
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("7F83DAD3-F264-4A00-A9BC-1A50D8D09D9A"), CoClass(typeof(statusInfoClass))]
    public interface statusInfo : IStatusInfo
    {
    }
}
