// Stand-in for the Umeng analytics SDK: accepts the start call and does nothing (records nothing, prints nothing).
namespace Umeng
{
	public static class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { }
	}
}
