// Stand-in for PreviewLabs.PlayerPrefs: a second preference store kept in its own file; DeleteAll clears it.
using System.IO;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		public static string path = "PreviewLabs.json.prefs";
		public static void DeleteAll() => File.Delete(path);
	}
}
