// Stand-in for the native share plugin (NativeShare): nothing leaves the device; the shared text is logged and kept.
using UnityEngine;

public class NativeShare
{
	internal static NativeShare g_instance;

	/// <summary>Stand-in only: the text of the last share, null before any.</summary>
	public string lastSharedText;

	public static NativeShare GetInstance()
	{
		if (g_instance == null) g_instance = new NativeShare();
		return g_instance;
	}

	public void Init()
	{
		Debug.Log("NativeShare: ready");
	}

	public void ShareScreenshotWithText(string text)
	{
		lastSharedText = text;
		Debug.Log("NativeShare: screenshot shared with text: " + text);
	}
}
