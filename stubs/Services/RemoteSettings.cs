// Stand-in for Unity's RemoteSettings (values from the analytics server): there is no server, so every value is its
// default and Updated never fires.
namespace UnityEngine
{
	public static class RemoteSettings
	{
		public delegate void UpdatedEventHandler();

		public static event UpdatedEventHandler Updated;

		public static int GetInt(string key, int default_value)
		{
			return default_value;
		}

		internal static void ResetState()
		{
			Updated = null;
		}
	}
}
