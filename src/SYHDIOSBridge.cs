/*
 * Starts SYHD login on iOS; Login initializes the native SDK immediately before each native login
 * call.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SYHDIOSBridge
{
    [DllImport("__Internal")]
    private static extern void _SdkInit();

    [DllImport("__Internal")]
    private static extern void _Login();

    [DllImport("__Internal")]
    private static extern void _PlayAnimation();

    public static void Login()
    {
        _SdkInit();
        _Login();
    }
}
