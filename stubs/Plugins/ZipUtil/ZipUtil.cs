// Stand-in for the ZipUtil native unzip plugin: extracts a zip file into a folder with System.IO.Compression.
using System.IO;
using System.IO.Compression;

public static class ZipUtil
{
	public static void Unzip(string zipFilePath, string location)
	{
		Directory.CreateDirectory(location);
		ZipFile.ExtractToDirectory(zipFilePath, location, true);
	}
}
