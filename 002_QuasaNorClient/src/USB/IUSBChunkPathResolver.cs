/*
 * Maps one path string to another through a single method.
 */
namespace QuasaNor.Client.USB
{
    public interface IUSBChunkPathResolver
    {
        string ResolvePath(string path);
    }
}
