/*
 * Makes the callback delegates usable in every file without a using.
 */
global using CallBack;

namespace CallBack
{
	public delegate void CallBack_Void();

	public delegate void CallBack_Void_B(bool param1);

	public delegate void CallBack_Void_BII(bool isOk, int param2, int param3);
}

public delegate void Callback();
