/*
 * Opens a file stream; Truncate on a missing file falls back to OpenOrCreate, which creates it.
 */
using System.IO;

public static class IOUtil
{
  public static FileStream TruncateOpen(string path, FileMode mode)
  {
    if (mode == FileMode.Truncate && !File.Exists(path))
    {
      return new FileStream(path, FileMode.OpenOrCreate);
    }
    else
    {
      return new FileStream(path, mode);
    }
  }
}
