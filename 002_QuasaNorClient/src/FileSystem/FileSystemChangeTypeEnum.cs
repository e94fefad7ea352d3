/*
 * Names four kinds of file system change: create, rename, delete and change.
 */
namespace QuasaNor.Client.FileSystem
{
    public enum FileSystemChangeTypeEnum
    {
        Created,
        Renamed,
        Deleted,
        Changed
    }
}
